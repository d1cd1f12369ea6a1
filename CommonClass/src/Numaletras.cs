/*
 * Spells an amount in Spanish words for invoices, e.g. "120,5" becomes "Ciento veinte 50/100
 * Bolivianos". ToCardinal parses the text and splits it into a whole part and cents. Letras spells
 * the whole part by recursing through millions, thousands, hundreds and tens. Apocope shortens a
 * trailing "uno" before "mil".
 */
using System;
using System.Globalization;

/// <summary>
/// Importe en letras: "Ciento veinte 50/100 Bolivianos". 008 la llama Numalet y 001 CommonClass.Numaletras.
/// </summary>
public class Numalet
{
    private static readonly string[] Unidades = { "", "uno", "dos", "tres", "cuatro", "cinco", "seis", "siete", "ocho", "nueve",
        "diez", "once", "doce", "trece", "catorce", "quince", "dieciseis", "diecisiete", "dieciocho", "diecinueve",
        "veinte", "veintiuno", "veintidos", "veintitres", "veinticuatro", "veinticinco", "veintiseis", "veintisiete", "veintiocho", "veintinueve" };
    /// <summary>
    /// Indices 0 to 2 stay empty because Letras only reads this table for 30 to 99.
    /// </summary>
    private static readonly string[] Decenas = { "", "", "", "treinta", "cuarenta", "cincuenta", "sesenta", "setenta", "ochenta", "noventa" };
    private static readonly string[] Centenas = { "", "ciento", "doscientos", "trescientos", "cuatrocientos", "quinientos", "seiscientos", "setecientos", "ochocientos", "novecientos" };

    public static string ToCardinal(string numero)
    {
        decimal importe = decimal.Parse(numero.Trim().Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture);
        // Rounding before splitting keeps centavos within 0 to 99. For example, 10.999 becomes
        // 11.00 and reads 00, rather than 99.9 rounding up to 100.
        importe = Math.Round(importe, 2);
        long entero = (long)Math.Truncate(importe);
        int centavos = (int)Math.Round((importe - entero) * 100);
        // Zero is caught here because Letras(0) returns an empty string, and letras[0] below would
        // then throw.
        string letras = entero == 0 ? "cero" : Letras(entero);
        return char.ToUpper(letras[0]) + letras.Substring(1) + " " + centavos.ToString("00") + "/100 Bolivianos";
    }

    private static string Letras(long n)
    {
        if (n >= 1000000)
        {
            long millones = n / 1000000;
            // Replace shortens a trailing uno, so 21000000 reads veintiun millones.
            string texto = millones == 1 ? "un millon" : Letras(millones).Replace("uno", "un") + " millones";
            return n % 1000000 == 0 ? texto : texto + " " + Letras(n % 1000000);
        }
        if (n >= 1000)
        {
            long miles = n / 1000;
            // Apocope gives veintiun mil for 21000 and treinta y un mil for 31000.
            string texto = miles == 1 ? "mil" : Apocope(Letras(miles)) + " mil";
            return n % 1000 == 0 ? texto : texto + " " + Letras(n % 1000);
        }
        if (n >= 100)
        {
            // Only exactly 100 is cien; 101 reads ciento uno.
            if (n == 100) return "cien";
            return n % 100 == 0 ? Centenas[n / 100] : Centenas[n / 100] + " " + Letras(n % 100);
        }
        if (n < 30) return Unidades[n];
        return n % 10 == 0 ? Decenas[n / 10] : Decenas[n / 10] + " y " + Unidades[n % 10];
    }

    private static string Apocope(string letras)
    {
        return letras.EndsWith("veintiuno") ? letras.Substring(0, letras.Length - 3) + "un"
            : letras.EndsWith("uno") ? letras.Substring(0, letras.Length - 1) : letras;
    }
}

namespace CommonClass
{
    /// <summary>
    /// El mismo Numalet con el nombre que usan las impresiones de CommonClass.
    /// </summary>
    public class Numaletras : Numalet
    {
    }
}

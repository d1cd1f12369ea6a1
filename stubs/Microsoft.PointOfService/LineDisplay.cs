// Stand-in for the POS for .NET customer pole display (Microsoft.PointOfService.LineDisplay,
// DisplayTextMode). There is no device here: the display keeps the text last shown in
// UltimoTexto and, when the setting VELLELIO_VISOR names a folder, also writes it to the file
// visor.txt in that folder, so a run can read what the customer would have seen.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.PointOfService
{
    public enum DisplayTextMode
    {
        Normal
    }

    public class LineDisplay
    {
        private readonly Dictionary<int, byte[]> glifos = new Dictionary<int, byte[]>();

        // The text on the display of the last LineDisplay written to; "" once cleared.
        public static string UltimoTexto { get; private set; } = "";

        public string Texto { get; private set; } = "";

        // A plain display has no custom glyphs.
        public bool CapCustomGlyph => false;
        public int GlyphWidth => 5;
        public int GlyphHeight => 7;

        public void DefineGlyph(int glyphCode, byte[] glyphDefinition)
        {
            glifos[glyphCode] = glyphDefinition;
        }

        public void ClearText()
        {
            Mostrar("");
        }

        public void DisplayText(string data, DisplayTextMode attribute)
        {
            Mostrar(Texto + data);
        }

        private void Mostrar(string texto)
        {
            Texto = texto;
            UltimoTexto = texto;
            string carpeta = Environment.GetEnvironmentVariable("VELLELIO_VISOR");
            if (!string.IsNullOrEmpty(carpeta))
            {
                Directory.CreateDirectory(carpeta);
                File.WriteAllText(Path.Combine(carpeta, "visor.txt"), texto);
            }
        }
    }
}

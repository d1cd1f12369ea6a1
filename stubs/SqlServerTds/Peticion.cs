// Stand-in for SQL Server: reads what SqlClient sends in a TDS request (ALL_HEADERS, SQL text, RPC name
// and parameters with their TYPE_INFO and values, transaction manager requests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerTds
{
    public class Parametro
    {
        public string Nombre;   // as sent, with its '@'
        public object Valor;    // .NET value, null for NULL
    }

    public class Peticion
    {
        private readonly byte[] d;
        private int p;

        public Peticion(byte[] datos) { d = datos; }

        public bool Fin => p >= d.Length;
        public byte Byte() => d[p++];
        public ushort UShort() { ushort v = BitConverter.ToUInt16(d, p); p += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(d, p); p += 4; return v; }
        public long Long() { long v = BitConverter.ToInt64(d, p); p += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(d, p, b, 0, n); p += n; return b; }
        public string Unicode(int caracteres) { string s = Encoding.Unicode.GetString(d, p, caracteres * 2); p += caracteres * 2; return s; }
        public string BVarchar() => Unicode(Byte());
        public string Resto() => Unicode((d.Length - p) / 2);

        /// <summary>Skips ALL_HEADERS (transaction descriptor, outstanding requests).</summary>
        public void SaltarCabeceras() { int total = BitConverter.ToInt32(d, p); p += total; }

        /// <summary>RPC: procedure name (or sp_executesql by id) and its parameters.</summary>
        public string LeerRpc(List<Parametro> parametros)
        {
            string nombre;
            ushort largo = UShort();
            if (largo == 0xFFFF)
            {
                ushort id = UShort();
                // Only the system procedure id of sp_executesql is accepted here and any other id
                // throws, whereas SQL Server also accepts the ids of its other system procedures.
                if (id != 10) throw new NotSupportedException($"Procedimiento de sistema {id} no soportado");
                nombre = "sp_executesql";
            }
            else nombre = Unicode(largo);
            UShort(); // option flags
            // Reading stops at the first batch separator, so only the first RPC of a batched
            // request is run, whereas SQL Server runs each RPC in the batch.
            while (!Fin && d[p] != 0xFF && d[p] != 0x80 && d[p] != 0xFE)
            {
                var par = new Parametro { Nombre = BVarchar() };
                Byte(); // status flags
                par.Valor = LeerValor();
                parametros.Add(par);
            }
            return nombre;
        }

        /// <summary>TYPE_INFO followed by the value, as SqlClient writes parameters.</summary>
        private object LeerValor()
        {
            byte tipo = Byte();
            switch (tipo)
            {
                // fixed length types
                case 0x30: return Byte();
                case 0x32: return Byte() != 0;
                case 0x34: return (short)UShort();
                case 0x38: return Int();
                case 0x7F: return Long();
                case 0x3B: { float f = BitConverter.ToSingle(d, p); p += 4; return f; }
                case 0x3E: { double f = BitConverter.ToDouble(d, p); p += 8; return f; }
                case 0x3D: return FechaHora(8);
                case 0x3A: return FechaHora(4);
                case 0x3C: return Dinero(8);
                case 0x7A: return Dinero(4);
                // nullable types with a length byte
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
                {
                    Byte();
                    int n = Byte();
                    if (n == 0) return null;
                    switch (tipo)
                    {
                        case 0x26: return n == 1 ? Byte() : n == 2 ? (short)UShort() : n == 4 ? Int() : (object)Long();
                        case 0x68: return Byte() != 0;
                        case 0x6D: return n == 4 ? BitConverter.ToSingle(Bytes(4), 0) : (object)BitConverter.ToDouble(Bytes(8), 0);
                        case 0x6F: return FechaHora(n);
                        case 0x6E: return Dinero(n);
                        default: return new Guid(Bytes(16));
                    }
                }
                case 0x6A: case 0x6C:
                {
                    Byte(); Byte(); byte escala = Byte();
                    int n = Byte();
                    if (n == 0) return null;
                    bool positivo = Byte() == 1;
                    var m = new BigInteger(Bytes(n - 1), isUnsigned: true);
                    decimal v = (decimal)m / (decimal)BigInteger.Pow(10, escala);
                    return positivo ? v : -v;
                }
                case 0x28: { int n = Byte(); return n == 0 ? null : (object)Dia(); }
                case 0x29: case 0x2A: case 0x2B:
                {
                    byte escala = Byte();
                    int n = Byte();
                    if (n == 0) return null;
                    int largoHora = escala <= 2 ? 3 : escala <= 4 ? 4 : 5;
                    byte[] b = new byte[8]; Array.Copy(Bytes(largoHora), b, largoHora);
                    var hora = new TimeSpan((long)(BitConverter.ToUInt64(b, 0) * Math.Pow(10, 7 - escala)));
                    if (tipo == 0x29) return hora;
                    DateTime fecha = Dia() + hora;
                    if (tipo == 0x2A) return fecha;
                    short minutos = (short)UShort();
                    return new DateTimeOffset(fecha.AddMinutes(minutos), TimeSpan.FromMinutes(minutos));
                }
                // strings and binaries
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                {
                    ushort maximo = UShort();
                    bool texto = tipo != 0xA5 && tipo != 0xAD;
                    // The collation is skipped and non-Unicode text below is read as Latin-1,
                    // whereas SQL Server decodes it with the code page of the collation that was
                    // sent.
                    if (texto) Bytes(5); // collation
                    byte[] b = maximo == 0xFFFF ? Plp() : Corto();
                    return b == null ? null : !texto ? b : tipo == 0xE7 || tipo == 0xEF ? Encoding.Unicode.GetString(b) : (object)Encoding.Latin1.GetString(b);
                }
                case 0x23: case 0x63: case 0x22:
                {
                    Int();
                    if (tipo != 0x22) Bytes(5);
                    int n = Int();
                    if (n < 0) return null;
                    byte[] b = Bytes(n);
                    return tipo == 0x22 ? b : tipo == 0x63 ? Encoding.Unicode.GetString(b) : (object)Encoding.Latin1.GetString(b);
                }
                // Types with no case here, such as xml, sql_variant and table-valued parameters,
                // throw, whereas SQL Server accepts them.
                default:
                    throw new NotSupportedException($"Tipo de parámetro TDS 0x{tipo:X2} no soportado");
            }
        }

        private byte[] Corto() { ushort n = UShort(); return n == 0xFFFF ? null : Bytes(n); }

        private byte[] Plp()
        {
            ulong total = (ulong)Long();
            if (total == ulong.MaxValue) return null;
            var b = new MemoryStream();
            for (int n = Int(); n != 0; n = Int()) b.Write(Bytes(n));
            return b.ToArray();
        }

        private DateTime FechaHora(int n)
        {
            if (n == 4) { ushort dias = UShort(); ushort minutos = UShort(); return new DateTime(1900, 1, 1).AddDays(dias).AddMinutes(minutos); }
            int d8 = Int(); uint tics = (uint)Int();
            return new DateTime(1900, 1, 1).AddDays(d8).AddTicks((long)Math.Round(tics * 10000m / 0.3m));
        }

        private decimal Dinero(int n)
        {
            long v = n == 4 ? Int() : ((long)Int() << 32) | (uint)Int();
            return v / 10000m;
        }

        private DateTime Dia() { int dias = d[p] | d[p + 1] << 8 | d[p + 2] << 16; p += 3; return new DateTime(1, 1, 1).AddDays(dias); }
    }
}

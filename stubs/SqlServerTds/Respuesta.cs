// Stand-in for SQL Server: builds the TDS token stream a SQL Server sends back (LOGINACK, ENVCHANGE,
// COLMETADATA/ROW with SQL Server types, DONE, RETURNSTATUS, ERROR).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerTds
{
    /// <summary>Column type as SQL Server sends it back.</summary>
    public enum TipoColumna { Int, BigInt, TinyInt, Bit, Decimal, Float, Real, DateTime, NVarChar, VarBinary }

    public class Columna
    {
        public string Nombre;
        public TipoColumna Tipo;
        public byte Escala;      // decimal
        public bool Largo;       // nvarchar(max) / varbinary(max): values go as PLP
    }

    public class Respuesta
    {
        public const ushort DONE_FINAL = 0x00, DONE_MORE = 0x01, DONE_ERROR = 0x02, DONE_COUNT = 0x10, DONE_ATTN = 0x20;
        public const ushort CMD_SELECT = 0xC1;
        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Colacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream ms = new MemoryStream();
        private readonly BinaryWriter w;

        public Respuesta() { w = new BinaryWriter(ms, Encoding.Unicode); }

        public byte[] Bytes() { w.Flush(); return ms.ToArray(); }

        private void BVarchar(string s) { s ??= ""; w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        private void UsVarchar(string s) { s ??= ""; w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        /// <summary>ENVCHANGE with text values (1 database, 4 packet size).</summary>
        public void EnvChange(byte tipo, string nuevo, string anterior)
        {
            var c = new Respuesta();
            c.w.Write(tipo); c.BVarchar(nuevo); c.BVarchar(anterior);
            Token(0xE3, c.Bytes());
        }

        /// <summary>ENVCHANGE with binary values (7 collation, 8/9/10 transaction, 18 reset).</summary>
        public void EnvChangeBinario(byte tipo, byte[] nuevo, byte[] anterior)
        {
            var c = new Respuesta();
            c.w.Write(tipo);
            c.w.Write((byte)nuevo.Length); c.w.Write(nuevo);
            c.w.Write((byte)anterior.Length); c.w.Write(anterior);
            Token(0xE3, c.Bytes());
        }

        public void LoginAck()
        {
            var c = new Respuesta();
            c.w.Write((byte)1);                              // SQL_TSQL
            c.w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            c.BVarchar("SqlServerTds");
            // The login answer carries a fixed program name and version, not those of a real SQL
            // Server.
            c.w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Token(0xAD, c.Bytes());
        }

        public void Error(int numero, byte clase, string mensaje, string procedimiento)
        {
            var c = new Respuesta();
            c.w.Write(numero); c.w.Write((byte)1); c.w.Write(clase);
            c.UsVarchar(mensaje); c.BVarchar("SqlServerTds"); c.BVarchar(procedimiento); c.w.Write(1);
            Token(0xAA, c.Bytes());
        }

        private void Token(byte token, byte[] datos)
        {
            w.Write(token); w.Write((ushort)datos.Length); w.Write(datos);
        }

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
        public void Done(byte token, ushort estado, ushort comando, long filas)
        {
            w.Write(token); w.Write(estado); w.Write(comando); w.Write(filas);
        }

        public void EstadoRetorno(int valor) { w.Write((byte)0x79); w.Write(valor); }

        /// <summary>COLMETADATA and one ROW per row; the caller writes the DONE that follows.</summary>
        public void Resultado(List<Columna> columnas, List<object[]> filas)
        {
            w.Write((byte)0x81);
            w.Write((ushort)columnas.Count);
            foreach (var c in columnas)
            {
                w.Write(0);                  // user type
                // Every column is declared nullable with user type 0, whatever the source column
                // allows, whereas SQL Server sends the real nullability.
                w.Write((ushort)0x0001);     // nullable
                switch (c.Tipo)
                {
                    case TipoColumna.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                    case TipoColumna.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                    case TipoColumna.TinyInt: w.Write((byte)0x26); w.Write((byte)1); break;
                    case TipoColumna.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                    // Decimal columns always go out with precision 38 and the scale found in the
                    // data, not the declared precision and scale of the column.
                    case TipoColumna.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(c.Escala); break;
                    case TipoColumna.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                    case TipoColumna.Real: w.Write((byte)0x6D); w.Write((byte)4); break;
                    case TipoColumna.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                    // Text columns that are not long are always declared with 8000 bytes, that is
                    // nvarchar(4000), instead of the column's declared length.
                    case TipoColumna.NVarChar: w.Write((byte)0xE7); w.Write(c.Largo ? (ushort)0xFFFF : (ushort)8000); w.Write(Colacion); break;
                    case TipoColumna.VarBinary: w.Write((byte)0xA5); w.Write(c.Largo ? (ushort)0xFFFF : (ushort)8000); break;
                }
                BVarchar(c.Nombre);
            }
            foreach (var fila in filas)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < columnas.Count; i++)
                    Valor(columnas[i], fila[i]);
            }
        }

        private void Valor(Columna c, object v)
        {
            bool nulo = v == null || v is DBNull;
            switch (c.Tipo)
            {
                case TipoColumna.Int: if (nulo) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToInt32(v)); } break;
                case TipoColumna.BigInt: if (nulo) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToInt64(v)); } break;
                case TipoColumna.TinyInt: if (nulo) w.Write((byte)0); else { w.Write((byte)1); w.Write(Convert.ToByte(v)); } break;
                case TipoColumna.Bit: if (nulo) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); } break;
                case TipoColumna.Float: if (nulo) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v)); } break;
                case TipoColumna.Real: if (nulo) w.Write((byte)0); else { w.Write((byte)4); w.Write(Convert.ToSingle(v)); } break;
                case TipoColumna.DateTime:
                    if (nulo) { w.Write((byte)0); break; }
                    DateTime f = (DateTime)v;
                    if (f.Kind == DateTimeKind.Utc) f = f.ToLocalTime();
                    int dias = (f.Date - new DateTime(1900, 1, 1)).Days;
                    long tics = (long)Math.Round(f.TimeOfDay.Ticks / 10000m * 0.3m);
                    if (tics >= 300L * 86400) { dias++; tics = 0; }
                    w.Write((byte)8); w.Write(dias); w.Write((uint)tics);
                    break;
                case TipoColumna.Decimal:
                    if (nulo) { w.Write((byte)0); break; }
                    decimal d = (decimal)v;
                    int[] partes = decimal.GetBits(d);
                    int escala = (partes[3] >> 16) & 0xFF;
                    var mantisa = (new BigInteger((uint)partes[2]) << 64) | (new BigInteger((uint)partes[1]) << 32) | new BigInteger((uint)partes[0]);
                    if (c.Escala >= escala) mantisa *= BigInteger.Pow(10, c.Escala - escala);
                    else mantisa = BigInteger.Divide(mantisa, BigInteger.Pow(10, escala - c.Escala));
                    byte[] b = mantisa.ToByteArray();
                    w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1));
                    for (int i = 0; i < 16; i++) w.Write(i < b.Length ? b[i] : (byte)0);
                    break;
                case TipoColumna.NVarChar:
                    Bytes(c.Largo, nulo ? null : Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)));
                    break;
                case TipoColumna.VarBinary:
                    Bytes(c.Largo, nulo ? null : (byte[])v);
                    break;
            }
        }

        private void Bytes(bool plp, byte[] datos)
        {
            if (!plp)
            {
                if (datos == null) w.Write((ushort)0xFFFF);
                else { w.Write((ushort)datos.Length); w.Write(datos); }
                return;
            }
            if (datos == null) { w.Write(ulong.MaxValue); return; }
            w.Write((ulong)datos.Length);
            if (datos.Length > 0) { w.Write(datos.Length); w.Write(datos); }
            w.Write(0);
        }
    }
}

// Stand-in for SQL Server: one client connection. Reads TDS packets (PRELOGIN, LOGIN7, SQL batch,
// RPC, transaction manager, ATTENTION), runs each call on its own PostgreSQL connection and sends
// back the results, row counts and errors as SQL Server would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServerTds
{
    public class Sesion
    {
        private const uint VOID = 2278, REFCURSOR = 1790;   // PostgreSQL type OIDs
        private const byte SQL_BATCH = 0x01, RPC = 0x03, ATTENTION = 0x06, TRANSACCION = 0x0E, LOGIN7 = 0x10, PRELOGIN = 0x12;

        private class Mensaje { public byte Tipo; public bool Reinicio; public byte[] Datos; }

        private readonly TcpClient cliente;
        private readonly NetworkStream red;
        private readonly string postgres;
        private readonly int spid;
        private int tamanoPaquete = 4096;
        private NpgsqlConnection conexion;
        private NpgsqlTransaction transaccion;
        private long idTransaccion;
        private volatile NpgsqlCommand enCurso;

        public Sesion(TcpClient cliente, string postgres, int spid)
        {
            this.cliente = cliente; red = cliente.GetStream(); this.postgres = postgres; this.spid = spid;
        }

        public async Task AtenderAsync()
        {
            try
            {
                if (!await IniciarAsync()) return;
                Task<Mensaje> lectura = LeerAsync();
                while (true)
                {
                    Mensaje m = await lectura;
                    if (m == null) break;
                    if (m.Tipo == ATTENTION) { await EnviarAsync(Atencion()); lectura = LeerAsync(); continue; }

                    // The call runs while the connection is still read, so that an ATTENTION cancels it.
                    Task<byte[]> trabajo = Task.Run(() => Procesar(m));
                    lectura = LeerAsync();
                    bool cancelado = false;
                    if (await Task.WhenAny(trabajo, lectura) == lectura)
                    {
                        Mensaje otro = await lectura;
                        if (otro == null) { enCurso?.Cancel(); await trabajo; break; }
                        if (otro.Tipo == ATTENTION) { cancelado = true; enCurso?.Cancel(); lectura = LeerAsync(); }
                    }
                    byte[] respuesta = await trabajo;
                    await EnviarAsync(cancelado ? Atencion() : respuesta);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) { }
            catch (Exception ex) { Console.WriteLine($"{DateTime.Now:HH:mm:ss} [{spid}] {ex}"); }
            finally
            {
                conexion?.Dispose();
                cliente.Dispose();
            }
        }

        private static byte[] Atencion()
        {
            var r = new Respuesta();
            r.Done(0xFD, Respuesta.DONE_ATTN, 0, 0);
            return r.Bytes();
        }

        // ---------- PRELOGIN and LOGIN7 ----------

        private async Task<bool> IniciarAsync()
        {
            Mensaje m = await LeerAsync();
            if (m == null || m.Tipo != PRELOGIN) return false;
            // VERSION 15.0.2000, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT ok, MARS off
            byte[] prelogin = {
                0x00, 0, 21, 0, 6,  0x01, 0, 27, 0, 1,  0x02, 0, 28, 0, 1,  0x04, 0, 29, 0, 1,  0xFF,
                15, 0, 0x07, 0xD0, 0, 0,  0x02,  0x00,  0x00 };
            await EnviarAsync(prelogin);

            m = await LeerAsync();
            if (m == null || m.Tipo != LOGIN7) return false;
            byte[] d = m.Datos;
            string Campo(int pos, bool clave = false)
            {
                int inicio = BitConverter.ToUInt16(d, pos), largo = BitConverter.ToUInt16(d, pos + 2) * 2;
                byte[] b = new byte[largo];
                Array.Copy(d, inicio, b, 0, largo);
                if (clave)
                    for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)(((x & 0x0F) << 4) | (x >> 4)); }
                return Encoding.Unicode.GetString(b);
            }
            int pedido = BitConverter.ToInt32(d, 8);
            if (pedido >= 512 && pedido <= 32767) tamanoPaquete = pedido;
            string usuario = Campo(40), clave = Campo(44, true), baseDatos = Campo(68);

            var r = new Respuesta();
            try
            {
                var cadena = new NpgsqlConnectionStringBuilder(postgres) { Username = usuario, Password = clave, Database = baseDatos.ToLowerInvariant() };
                conexion = new NpgsqlConnection(cadena.ConnectionString);
                conexion.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [{spid}] login {usuario}@{baseDatos}: {ex.Message}");
                // Failed logins carry the PostgreSQL reason in the message, whereas SQL Server
                // gives the client only the generic login failure text.
                r.Error(18456, 14, $"Login failed for user '{usuario}'. {ex.Message}", "");
                r.Done(0xFD, Respuesta.DONE_ERROR, 0, 0);
                await EnviarAsync(r.Bytes());
                return false;
            }
            r.EnvChange(1, baseDatos, "master");
            r.EnvChangeBinario(7, Respuesta.Colacion, new byte[0]);
            r.LoginAck();
            r.EnvChange(4, tamanoPaquete.ToString(), "4096");
            r.Done(0xFD, Respuesta.DONE_FINAL, 0, 0);
            await EnviarAsync(r.Bytes());
            return true;
        }

        // ---------- requests ----------

        private byte[] Procesar(Mensaje m)
        {
            var r = new Respuesta();
            if (m.Reinicio)
            {
                // The pool hands the connection to a new user: undo what the previous one left open.
                if (transaccion != null) { transaccion.Dispose(); transaccion = null; }
                // Only the open transaction is dropped, whereas SQL Server's connection reset also
                // clears other session state such as SET options and temporary tables.
                r.EnvChangeBinario(18, new byte[0], new byte[0]);
            }
            var lector = new Peticion(m.Datos);
            string procedimiento = "";
            byte fin = 0xFD;
            try
            {
                lector.SaltarCabeceras();
                switch (m.Tipo)
                {
                    case SQL_BATCH:
                        Ejecutar(r, Traduccion.Consulta(lector.Resto(), new Parametro[0]), false);
                        break;
                    case RPC:
                        fin = 0xFE;
                        var parametros = new List<Parametro>();
                        procedimiento = lector.LeerRpc(parametros);
                        Ejecutar(r, procedimiento == "sp_executesql"
                            ? Traduccion.Consulta((string)parametros[0].Valor, parametros.Skip(2))
                            : Traduccion.Procedimiento(procedimiento, parametros), true);
                        // The return status is always 0, whereas SQL Server sends the value the
                        // procedure returns.
                        r.EstadoRetorno(0);
                        break;
                    case TRANSACCION:
                        Transaccion(r, lector);
                        break;
                    default:
                        throw new NotSupportedException($"Paquete TDS 0x{m.Tipo:X2} no soportado");
                }
                r.Done(fin, Respuesta.DONE_FINAL, 0, 0);
            }
            catch (Exception ex)
            {
                string mensaje = ex is PostgresException pg ? pg.MessageText : ex.Message;
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [{spid}] {procedimiento}: {mensaje}");
                // Every failure is reported as error 50000 with severity 16, instead of the number
                // and severity SQL Server would give for that error.
                r.Error(50000, 16, mensaje, procedimiento);
                r.Done(fin, Respuesta.DONE_ERROR, 0, 0);
            }
            return r.Bytes();
        }

        /// <summary>
        /// Runs the command, inside a transaction of its own when none is open (a statement is
        /// atomic, as in SQL Server, and cursors live until it ends), and writes each result set.
        /// A function returning void gives no result set; one returning refcursor gives the rows of
        /// the cursor (a procedure that answers in several shapes).
        /// </summary>
        private void Ejecutar(Respuesta r, NpgsqlCommand cmd, bool enProcedimiento)
        {
            byte fin = enProcedimiento ? (byte)0xFF : (byte)0xFD;
            // When no transaction is open, the whole batch or call runs in one transaction, so a
            // later failure also undoes earlier statements, which SQL Server in autocommit mode
            // keeps.
            NpgsqlTransaction propia = transaccion == null ? conexion.BeginTransaction() : null;
            cmd.Connection = conexion;
            cmd.CommandTimeout = 0;
            enCurso = cmd;
            try
            {
                var cursores = new List<string>();
                int afectadas;
                using (var dr = cmd.ExecuteReader())
                {
                    do
                    {
                        uint tipo = dr.FieldCount == 1 ? dr.GetDataTypeOID(0) : 0;
                        if (tipo == VOID || tipo == REFCURSOR || dr.FieldCount == 0)
                        {
                            while (dr.Read())
                                if (tipo == REFCURSOR && !dr.IsDBNull(0)) cursores.Add(dr.GetString(0));
                            continue;
                        }
                        Resultado(r, dr, fin);
                    } while (dr.NextResult());
                    afectadas = dr.RecordsAffected;
                }
                foreach (string cursor in cursores)
                {
                    enCurso = new NpgsqlCommand($"FETCH ALL FROM \"{cursor.Replace("\"", "\"\"")}\"", conexion);
                    using var dr = enCurso.ExecuteReader();
                    Resultado(r, dr, fin);
                }
                // A single DONE carries the count of rows affected by the whole command, whereas
                // SQL Server sends one per statement.
                if (afectadas >= 0)
                    r.Done(fin, (ushort)(Respuesta.DONE_COUNT | Respuesta.DONE_MORE), 0, afectadas);
                propia?.Commit();
            }
            catch
            {
                propia?.Rollback();
                throw;
            }
            finally { enCurso = null; propia?.Dispose(); }
        }

        /// <summary>
        /// One result set with its columns typed as SQL Server types. Rows are read whole before they
        /// are sent, so that decimal scale and string length are known for the column metadata.
        /// </summary>
        private static void Resultado(Respuesta r, NpgsqlDataReader dr, byte fin)
        {
            var columnas = new List<Columna>();
            for (int i = 0; i < dr.FieldCount; i++)
                columnas.Add(new Columna { Nombre = dr.GetName(i), Tipo = Tipo(dr.GetFieldType(i)) });
            var filas = new List<object[]>();
            while (dr.Read())
            {
                var fila = new object[dr.FieldCount];
                for (int i = 0; i < fila.Length; i++)
                    fila[i] = dr.IsDBNull(i) ? null : dr.GetValue(i);
                filas.Add(fila);
            }
            foreach (var (c, i) in columnas.Select((c, i) => (c, i)))
            {
                var valores = filas.Select(f => f[i]).Where(v => v != null);
                if (c.Tipo == TipoColumna.Decimal)
                    c.Escala = (byte)valores.Select(v => (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();
                else if (c.Tipo == TipoColumna.NVarChar)
                    c.Largo = valores.Any(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).Length > 4000);
                else if (c.Tipo == TipoColumna.VarBinary)
                    c.Largo = valores.Any(v => ((byte[])v).Length > 8000);
                else if (c.Tipo == TipoColumna.TinyInt && valores.Any(v => (short)v < 0 || (short)v > 255))
                    throw new InvalidOperationException($"La columna {c.Nombre} (smallint) no cabe en tinyint");
            }
            r.Resultado(columnas, filas);
            r.Done(fin, (ushort)(Respuesta.DONE_COUNT | Respuesta.DONE_MORE), Respuesta.CMD_SELECT, filas.Count);
        }

        /// <summary>PostgreSQL has no tinyint: smallint goes back as tinyint (the program reads it with GetByte).</summary>
        private static TipoColumna Tipo(Type t) =>
            t == typeof(int) ? TipoColumna.Int : t == typeof(long) ? TipoColumna.BigInt : t == typeof(short) ? TipoColumna.TinyInt
            : t == typeof(bool) ? TipoColumna.Bit : t == typeof(decimal) ? TipoColumna.Decimal : t == typeof(double) ? TipoColumna.Float
            : t == typeof(float) ? TipoColumna.Real : t == typeof(DateTime) ? TipoColumna.DateTime : t == typeof(byte[]) ? TipoColumna.VarBinary
            : TipoColumna.NVarChar;

        /// <summary>Transaction manager request: begin (5), commit (7), rollback (8), save (9).</summary>
        private void Transaccion(Respuesta r, Peticion lector)
        {
            ushort pedido = lector.UShort();
            byte[] id = BitConverter.GetBytes(idTransaccion);
            switch (pedido)
            {
                case 5:
                    // The isolation level byte and the transaction name are read and ignored,
                    // whereas SQL Server applies the requested isolation level to the new
                    // transaction.
                    lector.Byte(); lector.BVarchar();
                    Comenzar(r);
                    break;
                case 7:
                case 8:
                    string nombre = lector.BVarchar();
                    byte opciones = lector.Fin ? (byte)0 : lector.Byte();
                    // A rollback with a name always goes to a savepoint of that name and leaves
                    // the transaction open, whereas SQL Server rolls back the whole transaction
                    // when the name is that of the transaction.
                    if (pedido == 8 && nombre.Length > 0) { transaccion.Rollback(nombre); break; }
                    if (transaccion == null) throw new InvalidOperationException("No hay una transacción abierta.");
                    if (pedido == 7) transaccion.Commit(); else transaccion.Rollback();
                    transaccion.Dispose(); transaccion = null;
                    r.EnvChangeBinario(pedido == 7 ? (byte)9 : (byte)10, new byte[0], id);
                    if ((opciones & 1) != 0) { lector.Byte(); lector.BVarchar(); Comenzar(r); }
                    break;
                case 9:
                    transaccion.Save(lector.BVarchar());
                    break;
                default:
                    throw new NotSupportedException($"Pedido de transacción {pedido} no soportado");
            }
        }

        private void Comenzar(Respuesta r)
        {
            transaccion = conexion.BeginTransaction();
            r.EnvChangeBinario(8, BitConverter.GetBytes(++idTransaccion), new byte[0]);
        }

        // ---------- packets ----------

        private async Task<Mensaje> LeerAsync()
        {
            var datos = new MemoryStream();
            var m = new Mensaje();
            byte[] cabecera = new byte[8];
            bool primero = true;
            while (true)
            {
                if (!await LeerExactoAsync(cabecera)) return null;
                if (primero) { m.Tipo = cabecera[0]; m.Reinicio = (cabecera[1] & 0x08) != 0; primero = false; }
                byte[] cuerpo = new byte[(cabecera[2] << 8 | cabecera[3]) - 8];
                if (!await LeerExactoAsync(cuerpo)) return null;
                datos.Write(cuerpo);
                if ((cabecera[1] & 0x01) != 0) break;
            }
            m.Datos = datos.ToArray();
            return m;
        }

        private async Task<bool> LeerExactoAsync(byte[] b)
        {
            for (int leido = 0; leido < b.Length;)
            {
                int n = await red.ReadAsync(b, leido, b.Length - leido);
                if (n == 0) return false;
                leido += n;
            }
            return true;
        }

        private async Task EnviarAsync(byte[] datos)
        {
            int maximo = tamanoPaquete - 8;
            byte numero = 1;
            int pos = 0;
            do
            {
                int n = Math.Min(maximo, datos.Length - pos);
                bool ultimo = pos + n >= datos.Length;
                byte[] paquete = new byte[n + 8];
                paquete[0] = 0x04; paquete[1] = (byte)(ultimo ? 1 : 0);
                paquete[2] = (byte)((n + 8) >> 8); paquete[3] = (byte)(n + 8);
                paquete[4] = (byte)(spid >> 8); paquete[5] = (byte)spid; paquete[6] = numero++;
                Array.Copy(datos, pos, paquete, 8, n);
                await red.WriteAsync(paquete);
                pos += n;
            } while (pos < datos.Length);
        }
    }
}

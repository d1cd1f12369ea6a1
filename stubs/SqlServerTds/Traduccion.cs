// Stand-in for SQL Server: turns what SqlClient asks for into PostgreSQL: [COI].[X] names into coi.x,
// a stored procedure call into SELECT * FROM coi.x(pa => $1, ...), and parameter values into
// Npgsql parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerTds
{
    public static class Traduccion
    {
        /// <summary>One name part: lower-cased, quoted only when it is not a plain identifier.</summary>
        public static string Identificador(string nombre)
        {
            string n = nombre.Trim().Trim('[', ']').ToLowerInvariant();
            bool simple = n.Length > 0 && (char.IsLetter(n[0]) || n[0] == '_') && n.All(c => char.IsLetterOrDigit(c) || c == '_');
            return simple ? n : "\"" + n.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>T-SQL text: bracketed names become PostgreSQL names; literals and comments stay as they are.</summary>
        public static string Texto(string sql)
        {
            var s = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                int fin;
                if (sql[i] == '\'')
                {
                    fin = i + 1;
                    while (fin < sql.Length && (sql[fin] != '\'' || (fin + 1 < sql.Length && sql[fin + 1] == '\'')))
                        fin += sql[fin] == '\'' ? 2 : 1;
                    fin = Math.Min(fin + 1, sql.Length);
                }
                else if (sql[i] == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                    fin = sql.IndexOf('\n', i) is int n && n >= 0 ? n : sql.Length;
                else if (sql[i] == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                    fin = sql.IndexOf("*/", i + 2) is int n && n >= 0 ? n + 2 : sql.Length;
                else if (sql[i] == '[' && sql.IndexOf(']', i) is int cierre && cierre > 0)
                {
                    s.Append(Identificador(sql.Substring(i + 1, cierre - i - 1)));
                    i = cierre + 1;
                    continue;
                }
                else fin = i + 1;
                s.Append(sql, i, fin - i);
                i = fin;
            }
            return s.ToString();
        }

        /// <summary>Stored procedure [COI].[X] with @pA, @pB: SELECT * FROM coi.x(pa => $1, pb => $2).</summary>
        public static NpgsqlCommand Procedimiento(string nombre, List<Parametro> parametros)
        {
            var partes = nombre.Split('.').Select(Identificador).ToArray();
            string funcion = string.Join(".", partes.Skip(Math.Max(0, partes.Length - 2)));
            var cmd = new NpgsqlCommand();
            var argumentos = new List<string>();
            foreach (var p in parametros)
            {
                string nom = p.Nombre.TrimStart('@');
                argumentos.Add((nom.Length > 0 ? Identificador(nom) + " => " : "") + "$" + (argumentos.Count + 1));
                cmd.Parameters.Add(Valor(null, p.Valor, false));
            }
            cmd.CommandText = $"SELECT * FROM {funcion}({string.Join(", ", argumentos)})";
            return cmd;
        }

        /// <summary>SQL text with @name parameters (a batch, or sp_executesql's @stmt and the parameters after @params).</summary>
        public static NpgsqlCommand Consulta(string sql, IEnumerable<Parametro> parametros)
        {
            var cmd = new NpgsqlCommand(Texto(sql));
            foreach (var p in parametros)
                cmd.Parameters.Add(Valor(p.Nombre.TrimStart('@'), p.Valor, true));
            return cmd;
        }

        /// <summary>
        /// Procedure arguments go as untyped text, so PostgreSQL gives each the type of the function
        /// argument it meets, as SQL Server converts implicitly (bit goes as 1/0, which booleans and
        /// integers both accept). In SQL text, numbers, dates, bits and binaries keep their type (so
        /// that "SELECT @p" answers with it); strings stay untyped there too.
        /// </summary>
        private static NpgsqlParameter Valor(string nombre, object v, bool tipado)
        {
            if (tipado && v != null && !(v is string))
                return new NpgsqlParameter(nombre, v is byte b1 ? (short)b1 : v);
            var inv = CultureInfo.InvariantCulture;
            object texto = v switch
            {
                null => DBNull.Value,
                string s => s,
                bool b => b ? "1" : "0",
                DateTime f => f.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", inv),
                DateTimeOffset f => f.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", inv),
                byte[] b => "\\x" + Convert.ToHexString(b),
                double x => x.ToString("R", inv),
                float x => x.ToString("R", inv),
                IFormattable x => x.ToString(null, inv),
                _ => v.ToString()
            };
            var p = new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = texto };
            if (nombre != null) p.ParameterName = nombre;
            return p;
        }
    }
}

// Stand-in for SQL Server: listens on 127.0.0.1 and speaks TDS 7.4 to System.Data.SqlClient;
// every call is handed on to PostgreSQL through Npgsql (see Sesion.cs).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace SqlServerTds
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            string archivo = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            var opciones = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
            using var ajustes = JsonDocument.Parse(File.ReadAllText(archivo), opciones);
            int puerto = ajustes.RootElement.GetProperty("Puerto").GetInt32();
            string postgres = ajustes.RootElement.GetProperty("PostgreSql").GetString();

            var escucha = new TcpListener(IPAddress.Loopback, puerto);
            escucha.Start();
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} SqlServerTds escuchando en 127.0.0.1:{puerto} -> {postgres}");
            int spid = 50;
            while (true)
            {
                TcpClient cliente = await escucha.AcceptTcpClientAsync();
                // Session ids start at 51 and only grow, whereas SQL Server reuses the ids of
                // closed sessions.
                var sesion = new Sesion(cliente, postgres, Interlocked.Increment(ref spid));
                _ = Task.Run(sesion.AtenderAsync);
            }
        }
    }
}

/*
 * Builds connection strings from appSettings keys, passing the stored user and password through
 * segNet.Decrypt before inserting them. Each public method reads its own keys through
 * ObtenerValorConfiguracion. If building the string throws, the method writes to the console and
 * returns an empty string.
 */
using System;
using System.Configuration;

namespace CommonClass
{
    public class ConexionBDCOI
    {
        /// <summary>
        /// A single Seguridad instance per object, reused by all three builders for their Decrypt
        /// calls.
        /// </summary>
        Seguridad segNet = new Seguridad();

        // Método para obtener el valor de una variable de configuración
        private string ObtenerValorConfiguracion(string clave)
        {
            try
            {
                // A missing key yields null from AppSettings rather than an exception, so only
                // configuration read errors reach the catch, which returns an empty string.
                return System.Configuration.ConfigurationManager.AppSettings[clave];
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error al obtener el valor de configuración: " + exc.Message);
                return string.Empty; // Retorna una cadena vacía en caso de error
            }
        }

        public string Cadena()
        {
            string cadenaConexion = "";
            string servidor = ObtenerValorConfiguracion("Server"); // "Server"
            string baseDatos = ObtenerValorConfiguracion("DataBase"); // "DataBase"
            string usuario = ObtenerValorConfiguracion("User"); // "User"
            string contrasena = ObtenerValorConfiguracion("Pass"); // "Pass"

            try
            {
                // Only this string adds Max Pool Size=100; a null or empty setting still produces
                // text such as "Server=;" rather than an error.
                cadenaConexion = $"Server={servidor};DataBase={baseDatos};User Id={segNet.Decrypt(usuario)};Password={segNet.Decrypt(contrasena)};Max Pool Size=100";
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error en la conexión: " + exc.Message);
            }
            return cadenaConexion;
        }
        /// <summary>
        /// Server and database come from the caller while credentials use the same User/Pass keys
        /// as Cadena, so CadenaCentral("srv2","db2") yields Server=srv2;DataBase=db2; with the
        /// shared login.
        /// </summary>
        public string CadenaCentral(string Servidor, string BaseDatos)
        {
            string cadenaConexion = "";
            string usuario = ObtenerValorConfiguracion("User"); // "User"
            string contrasena = ObtenerValorConfiguracion("Pass"); // "Pass"

            try
            {
                cadenaConexion = $"Server={Servidor};DataBase={BaseDatos};User Id={segNet.Decrypt(usuario)};Password={segNet.Decrypt(contrasena)};";
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error en la conexión: " + exc.Message);
            }
            return cadenaConexion;
        }
        public string CadenaWeb()
        {
            string cadenaConexion = "";
            // Uses a separate set of Web keys, so the web database can have its own server and
            // login.
            string servidorWeb = ObtenerValorConfiguracion("ServerWeb");
            string baseDatosWeb = ObtenerValorConfiguracion("DataBaseWeb");
            string usuarioWeb = ObtenerValorConfiguracion("UserWeb");
            string contrasenaWeb = ObtenerValorConfiguracion("PassWeb");

            try
            {
                cadenaConexion = $"Server={servidorWeb};DataBase={baseDatosWeb};User Id={segNet.Decrypt(usuarioWeb)};Password={segNet.Decrypt(contrasenaWeb)};";
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error en la conexión: " + exc.Message);
            }
            return cadenaConexion;
        }
    }
}

using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Hosting;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Serializacion de los documentos a XML UTF-8 y su verificacion contra el esquema XSD.
    /// </summary>
    public static class XmlUtils
    {
        public static string SerializacionXmlString(Type tipo, object objeto)
        {
            using (var escritor = new ExtentedStringWriter(new StringBuilder(), Encoding.UTF8))
            {
                new XmlSerializer(tipo).Serialize(escritor, objeto);
                return escritor.ToString();
            }
        }

        /// <summary>
        /// Devuelve false si el documento tiene algun error o advertencia frente al esquema.
        /// </summary>
        public static bool VerificacionEsquemaXSDString(string xml, string rutaXsd, IHostingEnvironment environment)
        {
            var configuracion = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            configuracion.Schemas.Add(null, rutaXsd.Replace('\\', Path.DirectorySeparatorChar));
            configuracion.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            var valido = true;
            configuracion.ValidationEventHandler += (sender, e) => valido = false;
            using (var lector = XmlReader.Create(new StringReader(xml), configuracion))
            {
                while (lector.Read()) { }
            }
            return valido;
        }
    }
}

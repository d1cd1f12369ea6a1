using System.IO;
using System.Text;
using FacturacionComun.Comun;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// A StringWriter that reports the chosen encoding, so an XmlWriter writes that encoding in the
    /// XML declaration instead of UTF-16.
    /// </summary>
    public class ExtentedStringWriter : StringWriter
    {
        private readonly Encoding stringWriterEncoding;

        /// <summary>
        /// The builder argument is not passed to the base class, so the writer uses its own
        /// internal buffer.
        /// </summary>
        public ExtentedStringWriter(StringBuilder builder,
            Encoding desiredEncoding)
        {
            this.stringWriterEncoding = desiredEncoding;
        }

        public override Encoding Encoding
        {
            get
            {
                return stringWriterEncoding;
            }
        }
    }
}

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
        /// The builder argument is passed to the base class, so the writer appends its output
        /// to that builder.
        /// </summary>
        public ExtentedStringWriter(StringBuilder builder,
            Encoding desiredEncoding)
            : base(builder)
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

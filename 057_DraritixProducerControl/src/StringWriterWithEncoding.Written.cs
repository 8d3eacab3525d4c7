using System.IO;
using System.Text;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// A string writer that reports a chosen encoding, as the XML of the uploads declares it (written from its caller,
    /// UdfExactOnline's upload of general ledger transaction lines; Draritix.Data's holds it for .NET only, not for the
    /// add-in's .NET Framework).
    /// </summary>
    internal sealed class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding => encoding;
    }
}

using Draritix.Data.Providers.Soap;
using System;
using System.Linq;

namespace Draritix.Data.Providers.Soap
{
    /// <summary>
    /// An error which occurred when making a SOAP web request.
    /// </summary>
    public class SoapError
    {
        /// <summary>
        /// The code received from the SOAP server providing more information on the error.
        /// </summary>
        public string FaultCode { get; set; }

        /// <summary>
        /// The message received from the SOAP server providing more information on the error.
        /// </summary>
        public string FaultMessage { get; set; }

        /// <summary>
        /// Possible extra detail information received from the SOAP server providing more information on the error.
        /// </summary>
        public string FaultDetail { get; set; }

        /// <summary>
        /// Identifier of the request which caused the error or a
        /// message with context information around the error.
        /// </summary>
        public string NaturalKey { get; set; }

        /// <summary>
        /// The kind of request which was made. This can be Request or Prefetch.
        /// </summary>
        public string KindRequest { get; set; }

        /// <summary>
        /// Indication whether the error was handled
        /// for example by prefetching or pagination.
        /// </summary>
        public bool IsHandled { get; set; }

        /// <summary>
        /// The moment this object was created.
        /// </summary>
        public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The moment the web request was started.
        /// </summary>
        public DateTime WebRequestStartUtc { get; set; }
    }
}

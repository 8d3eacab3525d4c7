using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Net;

namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>The exception that is thrown when the web service connection has been lost.</summary>
    [Serializable]
    [DefaultProperty("Message")]
    public class WebServiceDisconnectedException : WebException
    {
        /// <summary>Initializes a new instance of the <see cref="WebServiceDisconnectedException" /> class with the specified error message.</summary>
        /// <param name="msg">The error message.</param>
        public WebServiceDisconnectedException(string msg, Exception innerException = null)
            : base(msg, innerException)
        {
        }
    }
}

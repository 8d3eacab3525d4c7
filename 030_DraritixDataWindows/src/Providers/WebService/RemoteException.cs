using Draritix.Basics;
using Newtonsoft.Json.Linq;

using System;

namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// Indicates an exception occurred when calling the web request.
    /// </summary>
    [Serializable]
    public class RemoteException: Exception
    {
        /// <summary>
        /// Constructs a RemoteException based on the invocation error.
        /// </summary>
        /// <param name="innerException">The original error.</param>
        public RemoteException(Exception innerException)
            : base(string.Empty, innerException)
        {
        }
    }
}

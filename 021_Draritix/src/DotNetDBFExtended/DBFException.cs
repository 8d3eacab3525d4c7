using System;
using System.IO;

namespace DotNetDBFExtended
{
    /// <summary>
    /// Exception related to DBF processing
    /// </summary>
    public class DBFException : IOException
    {
        /// <summary>
        /// Derives from IOException, so existing catch (IOException) handlers also catch DBF
        /// failures.
        /// </summary>
        public DBFException() { }
        public DBFException(string msg) : base(msg) { }
        public DBFException(string msg, Exception internalException) : base(msg, internalException) { }
    }
}

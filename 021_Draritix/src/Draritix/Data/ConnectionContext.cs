using System;
using System.Runtime.CompilerServices;

namespace Draritix.Data
{
    /// <summary>
    /// Context for connections.
    /// </summary>
    public class ConnectionContext
    {
        /// <summary>
        /// Log of created connections.
        /// </summary>
        /// <param name="userLogOnCode">Log On User Code of internal Draritix Data Hub user.</param>
        /// <param name="naturalKey">Natural key of connection, e.g. the connection string.</param>
        /// <param name="method">Class method which created the connection.</param>
        /// <param name="lineNumber">Line number of creation in the source code.</param>
        public ConnectionContext(string userLogOnCode, string naturalKey, [CallerMemberName] string method = null, [CallerLineNumber] int lineNumber = default(int))
        {
            // Creation time is taken when the context is constructed, in UTC, so age stays
            // independent of local time zone changes.
            CreatedUtc = DateTime.UtcNow;
            ObsoletedUtc = null;
            // Method and line are filled in by the compiler at the call site unless the caller
            // passes them explicitly.
            Description = $"Method={method}, LineNumber={lineNumber}";
            UserLogOnCode = userLogOnCode;
            NaturalKey = naturalKey;
        }

        /// <summary>
        /// When was the connection created.
        /// </summary>
        public DateTime CreatedUtc { get; set; }

        /// <summary>
        /// When was the connection made unused.
        /// </summary>
        public DateTime? ObsoletedUtc { get; set; }
        
        /// <summary>
        /// Natural key of the connection, e.g. the connection string.
        /// </summary>
        public string NaturalKey { get; private set; }
        
        /// <summary>
        /// Description of the context.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Log On User  Code of the (Draritix Data Hub) user which uses the connection.
        /// </summary>
        public string UserLogOnCode { get; private set; }

        /// <summary>
        /// Convert to string.
        /// </summary>
        public override string ToString()
        {
            // Age is the time in use in milliseconds, e.g. created 10:00:00.000 and obsoleted
            // 10:00:01.500 gives 1500; while still in use it reads "notobsolete".
            string age = !ObsoletedUtc.HasValue ? "notobsolete" : $"{(ObsoletedUtc.Value - CreatedUtc).TotalMilliseconds}";

            // Values are inserted without escaping, so quotes or backslashes in the key or
            // description yield text that is not valid JSON. Null ObsoletedUtc renders as an empty
            // string.
            return $@"{{""Description"":""{Description}"",""UserLogOnCode"":""{UserLogOnCode}"",""CreatedUtc"":""{CreatedUtc}"",""ObsoletedUtc"":""{ObsoletedUtc}"",""Age"":""{age}"",""NaturalKey"":""{NaturalKey}""}}";
        }
    }
}

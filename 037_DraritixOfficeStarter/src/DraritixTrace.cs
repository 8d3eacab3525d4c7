using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Draritix.Office.Starter
{
    /// <summary>
    /// Implements tracing utilities.
    /// </summary>
    public static class DraritixTrace
    {
        /// <summary>
        /// Writes the specified message text ...
        /// </summary>
        /// <param name="msg">The message being traced.</param>
        /// <param name="messageCode">The message Cxxx in which this situation is described.</param>
        /// <param name="logTime">The moment of logging at most (or otherwise the trace moment is assumed).</param>
        /// <param name="nk">Natural key for grouping several log entries.</param>
        /// <param name="durationMs">Duration of operation.</param>
        /// <param name="quantity">When needed for grouping.</param>
        /// <param name="providerName">Name of low-level technology.</param>
        /// <param name="tableName">The table name or REST endpoint being accessed.</param>
        /// <param name="partitionCode">When table is partitioned: partition identification.</param>
        /// <param name="parameter1">The parameter of the command being executed.</param>
        /// <param name="parameter2">The parameter of the command being executed.</param>
        /// <param name="parameter3">The parameter of the command being executed.</param>
        /// <param name="parameter4">The parameter of the command being executed.</param>
        /// <param name="parameter5">The parameter of the command being executed.</param>
        [Conditional("TRACE")]
        [Localizable(false)]
        public static void WriteLine(
            string msg
            , string messageCode
            , DateTime? logTime = null
            , string nk = null
            , int? durationMs = null
            , long? quantity = null
            , string providerName = null
            , string tableName = null
            , string partitionCode = null
            , object parameter1 = null, object parameter2 = null, object parameter3 = null, object parameter4 = null, object parameter5 = null
            )
        {
            // Conditional("TRACE") removes calls, and the evaluation of their arguments, from
            // builds compiled without TRACE.
            new TraceContext(msg, messageCode, logTime, nk, durationMs, quantity, providerName, tableName, partitionCode, parameter1, parameter2, parameter3, parameter4, parameter5);
        }
    }
}

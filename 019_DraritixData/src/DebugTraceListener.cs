/*
 * Forwards text written through the diagnostics trace system to whatever handlers are attached to
 * one static delegate. Each message is wrapped with a "Debug:" prefix and the local time of day in
 * 24-hour hours:minutes:seconds.milliseconds form.
 */
namespace Draritix.Data {
    using System;
    using System.Diagnostics;
    using Draritix.Data.Embedded;

    public class TraceWrittenEventArgs : EventArgs
    {
        public TraceWrittenEventArgs(String message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }

    public class DebugTraceListener : TraceListener 
    {
        /// <summary>
        /// Shared by every instance of the listener; while it is null, writes are discarded.
        /// </summary>
        public static TraceWrittenEventHandler TraceWritten;

        public DebugTraceListener( )
        {
        }

        public override void Write( String message )
        {
            if ( TraceWritten != null )
                TraceWritten( this, new TraceWrittenEventArgs(string.Format(@"Debug:  {0} | {1}", DateTime.Now.ToString(@"HH:mm:ss.fff"), message) ) );
        }

        public override void WriteLine( String message )
        {
            if ( TraceWritten != null )
                TraceWritten(this, new TraceWrittenEventArgs(string.Format(@"Debug: {0} | {1}", DateTime.Now.ToString(@"HH:mm:ss.fff"), message)));
        }
    }
}

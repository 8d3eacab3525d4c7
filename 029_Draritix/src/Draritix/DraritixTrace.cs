/*
 * Static helpers that prefix each trace message with the local time to milliseconds and the
 * managed thread id, then pass it to System.Diagnostics.Trace. Calls to the public methods are
 * left out of any calling code compiled without the TRACE symbol.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix
{
    public static class DraritixTrace
    {
        const bool ENABLE_TRACE = true;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string GetPrefix()
        {
            // Gives hours, minutes, seconds and milliseconds, then a dash, the thread id, a colon
            // and a space.
            return string.Format("{0:HH:mm:ss.fff}-{1}: ", DateTime.Now, Thread.CurrentThread.ManagedThreadId);
        }

        [Conditional("TRACE")]
        public static void Write(object msg)
        {
            Trace.Write(GetPrefix() + msg);


        }

        [Conditional("TRACE")]
        public static void Write(string msg)
        {
            Trace.Write(GetPrefix() + msg);
        }

        [Conditional("TRACE")]
        public static void WriteLine(object msg)
        {
            Trace.WriteLine(GetPrefix() + msg);
        }

        [Conditional("TRACE")]
        public static void WriteLine(string msg)
        {
            
            Trace.WriteLine(GetPrefix() + msg);
        }

        [Conditional("TRACE")]
        public static void WriteLineIf(bool condition, string msg)
        {
            // The prefix is built even when the condition is false.
            var prefix = GetPrefix();
            Trace.WriteLineIf(condition, prefix + msg);
        }


    }
}

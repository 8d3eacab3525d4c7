/*
 * Forwards text written to this trace listener to subscribers of the TraceWritten event, tagging
 * every event with the GLOBAL_STATE_DEBUG state. Subscribers are kept in one delegate field, and
 * add and remove change it with lock-free compare-exchange loops. Write and WriteLine both pass
 * the text through Format; WriteLine adds Environment.NewLine as the line separator, while Write
 * sends null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data
{
    public
        class
        DebugTraceListener
        : TraceListener
    {
        /// <summary>
        /// State passed as the first argument of every TraceWrittenEventArgs that OnTraceWritten
        /// raises.
        /// </summary>
        static readonly private
            GlobalState
            GLOBAL_STATE_DEBUG =
                GlobalStates
                    .DRARITIX_DATA_DEBUG;

        static readonly private GlobalState
            GLOBAL_STATE_FRAMEWORK =
                GlobalStates
                    .DRARITIX_DATA_FRAMEWORK;

        /// <param name="owner">Responsible.</param>
        /// <param name="executionOptions">Options for the invocation.</param>
        public
        DebugTraceListener(
            GlobalState owner,
            ExecutionOptions executionOptions
        )
        {
        }

        /// <summary>
        /// Register Trace event. 
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private
        TraceWrittenEventHandler
        _TraceWritten
        =
            null;

        /// <summary>
        /// Subscription changes use compare-exchange loops, and raising the event reads the handler
        /// field only once.
        /// </summary>
        public override
            bool
            IsThreadSafe
            =>
            true;

        /// <summary>
        /// Event trace written.
        /// </summary>
        public
        event
            TraceWrittenEventHandler
            TraceWritten
        {
            add
            {
                TraceWrittenEventHandler prevHandler;
                TraceWrittenEventHandler curHandler = _TraceWritten;

                // Combines the current snapshot with the new handler and stores the result only if
                // the field still holds that snapshot. If another thread changed the field first,
                // CompareExchange returns the newer value and the loop retries with it, so neither
                // handler is lost.
                do
                {
                    prevHandler = curHandler;
                    TraceWrittenEventHandler newHandler =
                        (TraceWrittenEventHandler)
                        Delegate.Combine(prevHandler, value);

                    curHandler =
                        Interlocked.CompareExchange(
                            ref _TraceWritten,
                            newHandler,
                            prevHandler
                        );
                }
                while (!ReferenceEquals(curHandler, prevHandler));
            }

            remove
            {
                TraceWrittenEventHandler prevHandler;
                TraceWrittenEventHandler curHandler = _TraceWritten;

                // Same retry loop as add. Once the last handler is removed, Delegate.Remove
                // returns null, and OnTraceWritten then raises nothing.
                do
                {
                    prevHandler = curHandler;
                    TraceWrittenEventHandler newHandler =
                        (TraceWrittenEventHandler)
                        Delegate.Remove(
                            prevHandler, value);

                    curHandler =
                        Interlocked.CompareExchange(
                            ref _TraceWritten,
                            newHandler,
                            prevHandler
                        );
                }
                while (!ReferenceEquals(curHandler, prevHandler));
            }
        }

        /// <summary>
        /// Hands a part of a line to the subscribers; the next text continues the same line.
        /// </summary>
        public override void Write(string message)
        {
            // A null separator tells subscribers that the next text continues this line.
            OnTraceWritten(Format(message, false), null);
        }

        /// <summary>
        /// Hands a line to the subscribers.
        /// </summary>
        public override void WriteLine(string message)
        {
            OnTraceWritten(Format(message, false), Environment.NewLine);
        }

        private void OnTraceWritten(string message, string lineSeparator)
        {
            // The ?. reads the field once, so a removal on another thread between the check and
            // the call cannot cause a null invocation.
            _TraceWritten?.Invoke(this, new TraceWrittenEventArgs(GLOBAL_STATE_DEBUG, null, message, lineSeparator));
        }

        private
            string
            Format(
                string text,
                bool   isHeader
            )
        {
            // Non-header text is returned unchanged. A header gets a trailing newline, and null or
            // empty header text becomes just a newline; for example, "Start" becomes "Start"
            // followed by Environment.NewLine.
            if (!isHeader)
            {
                return text;
            }

            if (String.IsNullOrEmpty(text))
            {
                return Environment.NewLine;
            }

            return text + Environment.NewLine;
        }
    }
}

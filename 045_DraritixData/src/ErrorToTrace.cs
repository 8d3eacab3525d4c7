/*
 * Hooks the current AppDomain's unhandled-exception, first-chance-exception and assembly-resolve
 * events and the TaskScheduler's unobserved-task-exception event, then sets up debug tracing.
 * Initialize attaches the handlers once per process behind a lock and the
 * DraritixTrace.IsExceptionHandlerRegistered flag, registers the debug trace listener, and
 * initializes TraceUtility. Assembly-resolve requests are throttled, kept in a list with their
 * call stack, and written as diagnostic trace lines. The last first-chance exception is kept with
 * its UTC time and a running count, all updated together through one property setter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

using Draritix.Basics;

using Draritix.Data;
using DRABEDEX;

namespace Draritix.Data
{
    /// <summary>
    /// Registration of first chance exceptions and unhandled domain exceptions directed to stdout trace listeners, for otherwise invisible error messages.
    /// </summary>
    public static partial class ErrorToTrace
    {
        private static global::System.DateTime? lastReinitializeUtc;
        private static bool reinitializeInformationWritten;
        /// <summary>
        /// Hidden from debugger variable windows so only the public property shows; it is written
        /// only through the FirstChanceExceptionBeforeHandling setter.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static global::System.DateTime dateTimeFirstChanceExceptionBeforeHandlingUtc;
        /// <summary>
        /// Also hidden from the debugger; it grows by one on every assignment to
        /// FirstChanceExceptionBeforeHandling.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private static long numberFirstChanceExceptionsRegistered;
        /// <summary>
        /// Holds the exception last assigned through FirstChanceExceptionBeforeHandling, or
        /// whatever ResetFirstChanceException assigned.
        /// </summary>
        private static global::System.Exception firstChanceExceptionBeforeHandling;

        /// <summary>
        /// Locking object for initialization.
        /// </summary>
        private static readonly object initializationLock = new object();

        /// <summary>
        /// Locking object for event write.
        /// </summary>
        private static readonly object eventWriteLock = new object();

        /// <summary>
        /// General exceptions to stdout directed with!.
        /// </summary>
        private static readonly Draritix.Basics.GlobalState generalExceptionsOwner = Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(633244));

        /// <summary>
        /// General exceptions to stdout directed using this parameters.
        /// </summary>
        private static readonly Draritix.Basics.ExecutionOptions generalExceptionsExecutionOptions = Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(
                   Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(633244)),
                            DRABEDEX.GWJ.I
            );

        /// <summary>
        /// Avoid me sending a zillion assembly loads per second.
        /// </summary>
        private static List<AssemblyLoadEvent> assemblyLoadEvents = new List<AssemblyLoadEvent>();
        /// <summary>
        /// The most recent assembly-resolve event that was actually registered; skipped events
        /// never replace it, so throttling always compares against the last event that was kept.
        /// </summary>
        private static AssemblyLoadEvent lastAssemblyLoadEvent = null;
        /// <summary>
        /// Message to diagnostic listeners directed with!.
        /// </summary>
        private static readonly Draritix.Basics.GlobalState diagnosticMessageOwner = Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(633309));

        /// <summary>
        /// Message to diagnostic listeners directed using this parameters.
        /// </summary>
        private static readonly Draritix.Basics.ExecutionOptions diagnosticMessageExecutionOptions = Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(
                   Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(633309)),
                            DRABEDEX.GWJ.I
            );

        /// <summary>
        /// Registration where assemblies are loaded, which might be somewhat counter-intuitive.
        /// </summary>
        private static readonly Draritix.Basics.GlobalState assemblyLoadOwner = Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(633368));

        /// <summary>
        /// Registration where assemblies are loaded using this parameters.
        /// </summary>
        private static readonly Draritix.Basics.ExecutionOptions assemblyLoadExecutionOptions = DRABEDEX.CAJ.I;

        /// <summary>
        /// Registration before exceptions are handled!.
        /// </summary>
        private static readonly Draritix.Basics.GlobalState firstChanceExceptionOwner = Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(633437));

        /// <summary>
        /// Registration before exceptions are handled using this parameters.
        /// </summary>
        private static readonly Draritix.Basics.ExecutionOptions firstChanceExceptionExecutionOptions = DRABEDEX.CAJ.I;

        /// <summary>
        /// Registration where information about ... Reinitialize was written.
        /// </summary>
        private static readonly Draritix.Basics.GlobalState reinitializeOwner = Draritix.Basics.GlobalState.ForEvent(DRABEDEX.MVJ.J(630899));

        /// <summary>
        /// Registration where information about ... Reinitialize was written using this parameters.
        /// </summary>
        private static readonly Draritix.Basics.ExecutionOptions reinitializeExecutionOptions = DRABEDEX.CAJ.I;

        /// <summary>
        /// Gets the DateTimeFirstChanceExceptionBeforeHandlingUtc
        /// </summary>
        /// <value>
        /// The DateTimeFirstChanceExceptionBeforeHandlingUtc.
        /// </value>
        public static DateTime DateTimeFirstChanceExceptionBeforeHandlingUtc
        {
            get => dateTimeFirstChanceExceptionBeforeHandlingUtc;
            // The setter is private; its only caller here is the
            // FirstChanceExceptionBeforeHandling setter, which keeps the time in step with the
            // stored exception.
            private set => dateTimeFirstChanceExceptionBeforeHandlingUtc = value;
        }

        /// <summary>
        /// Gets the NumberFirstChanceExceptionsRegistered
        /// </summary>
        /// <value>
        /// The NumberFirstChanceExceptionsRegistered.
        /// </value>
        public static long NumberFirstChanceExceptionsRegistered { get => numberFirstChanceExceptionsRegistered; private set => numberFirstChanceExceptionsRegistered = value; }

        /// <summary>
        /// Gets the FirstChanceExceptionBeforeHandling
        /// </summary>
        /// <value>
        /// The FirstChanceExceptionBeforeHandling.
        /// </value>
        public static Exception FirstChanceExceptionBeforeHandling
        {
            get { return firstChanceExceptionBeforeHandling; }
            // Every assignment, including the one in ResetFirstChanceException, stores the value,
            // stamps the current UTC time and increments the counter, so the three never drift
            // apart.
            private set
            {
                firstChanceExceptionBeforeHandling = value;
                DateTimeFirstChanceExceptionBeforeHandlingUtc = System.DateTime.UtcNow;
                NumberFirstChanceExceptionsRegistered++;
            }
        }
        /// <summary>
        /// Initialization.
        /// </summary>
        public static void Initialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Safe to call repeatedly for the handlers, since registration checks a flag and
            // attaches them only once.
            RegisterExceptionHandlers(owner, executionOptions);
            // Registers the debug trace listener with the caller's owner and options;
            // ReinitializeDebugTraceListenerIsNeeded reports when this listener is not registered.
            DraritixTrace.RegisterDebugTraceListener(owner, executionOptions, TraceUtility.NR);
            // Starts as null and is passed by reference so IFJ.I can fill it; whatever it holds
            // afterward is handed on to TraceUtility.Initialize.
            bool? traceSetting = default;
            DRABEDEX.IFJ.I(ref traceSetting);
            // The first nullable argument is passed as null and the last as false, so only owner,
            // options and the trace setting come from the caller.
            TraceUtility.Initialize(
                owner,
                executionOptions,
                null, traceSetting, false);
        }

        /// <summary>
        /// Looks only at the debug trace listener flag; the exception-handler flag is not
        /// consulted, so this can be true while the handlers stay attached.
        /// </summary>
        public static bool ReinitializeDebugTraceListenerIsNeeded
        {
            get
            {
                return
                    !DraritixTrace.IsDebugTraceListenerRegistered;
            }
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once registration is done, and the
        /// inner test stops two threads that both passed the outer test from subscribing each
        /// handler twice, which would trace every event twice.
        /// </summary>
        private static void RegisterExceptionHandlers(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            if (!DraritixTrace.IsExceptionHandlerRegistered)
            {
                lock (initializationLock)
                {
                    if (!DraritixTrace.IsExceptionHandlerRegistered)
                    {
                        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                        AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
                        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                        TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
                        // Set only after all four subscriptions, so a caller entering the lock
                        // later skips the whole block.
                        DraritixTrace.IsExceptionHandlerRegistered = true;
                    }
                }
            }
        }

        /// <summary>
        /// Record of one assembly-resolve request, kept in assemblyLoadEvents and used for
        /// throttling through lastAssemblyLoadEvent.
        /// </summary>
        private class AssemblyLoadEvent
        {
            public string AssemblyName { get; set; }
            public DateTime OccurredUtc { get; set; }
            public string CallStack { get; set; }
            public string RequestingAssemblyLocation { get; set; }

            /// <summary>
            /// Leaves out CallStack, so the traced text carries only the name, UTC time and
            /// requesting location.
            /// </summary>
            public override string ToString()
            {
                return $@"Loading assembly '{AssemblyName}' at {OccurredUtc} (UTC) (requested by assembly '{RequestingAssemblyLocation}')";
            }
        }

        /// <summary>
        /// Runs when the runtime cannot find an assembly by itself; it only records and traces the
        /// request and returns GWJ.I as the resolve result.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(
           Object sender,
              ResolveEventArgs e)
        {
            // ResolveEventArgs.RequestingAssembly can be null, in which case KVJ.I is stored as
            // the location instead.
            var eventData = new AssemblyLoadEvent()
            {
                AssemblyName = e.Name,
                OccurredUtc = DateTime.UtcNow,
                RequestingAssemblyLocation = e.RequestingAssembly == null ? DRABEDEX.KVJ.I : e.RequestingAssembly.Location
            };

            bool mustRegister;
            // Throttling: only when a previous event exists and neither UAJ.I comparison holds for
            // name and location is the elapsed time checked; every other case registers. If HAJ.I
            // gives 10 ms, the event is dropped; at 30 ms it is kept, since the limit is above 25
            // ms.
            if (lastAssemblyLoadEvent != null
                && !DRABEDEX.UAJ.I(lastAssemblyLoadEvent.AssemblyName, eventData.AssemblyName)
                && !DRABEDEX.UAJ.I(lastAssemblyLoadEvent.RequestingAssemblyLocation, eventData.RequestingAssemblyLocation))
            {
                mustRegister = DRABEDEX.HAJ.I(lastAssemblyLoadEvent.OccurredUtc, eventData.OccurredUtc).TotalMilliseconds > 25;
            }
            else
            {
                mustRegister = true;
            }

            if (mustRegister)
            {
                // The call stack is computed only for kept events, so dropped requests cost no
                // stack capture.
                eventData.CallStack = ErrorConstants.GetEnvironmentStackTrace(true, DRABEDEX.KVJ.I);

                // Locked because resolve requests can arrive on several threads at once and List
                // is not thread-safe for concurrent Add.
                lock (assemblyLoadEvents)
                {
                    assemblyLoadEvents.Add(eventData);
                }

                lastAssemblyLoadEvent = eventData;

                var text = eventData.ToString();

                // Each of the three values starts as null and is passed by reference to its own
                // call before being handed to WriteLine.
                DateTime? eventDate = default;
                DRABEDEX.IAJ.I(ref eventDate);
                int? eventNumber = default;
                DRABEDEX.JAJ.I(ref eventNumber);
                long? eventDuration = default;
                DRABEDEX.XAJ.I(ref eventDuration);

                // Written with the diagnostic-message owner and options; every other optional
                // argument is null.
                DraritixTrace.WriteLine(diagnosticMessageOwner,
                    diagnosticMessageExecutionOptions,
                    text,
                    DRABEDEX.MVJ.J(632321),
                    eventDate,
                    null,
                    eventNumber,
                    eventDuration,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    DRABEDEX.NAJ.I);
            }

            return DRABEDEX.GWJ.I;
        }

        /// <summary>
        /// Reset the registered first chance exception.
        /// </summary>
        public static void ResetFirstChanceException()
        {
            // Going through the property setter means a reset also stamps the time and raises
            // NumberFirstChanceExceptionsRegistered by one.
            FirstChanceExceptionBeforeHandling = DRABEDEX.EFJ.I;
        }
    }
}

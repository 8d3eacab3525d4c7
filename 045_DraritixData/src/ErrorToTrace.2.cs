using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Registration of first chance exceptions, unhandled exceptions and assembly resolve requests,
    /// directed to the trace listeners, for otherwise invisible error messages. Written from its
    /// callers: ErrorToTrace.cs names its owners and message codes through hidden strings and stays
    /// out of the build.
    /// </summary>
    public static class ErrorToTrace
    {
        private static readonly object initializationLock = new object();

        private static readonly GlobalState eventOwner = GlobalState.ForEvent(nameof(ErrorToTrace));

        private static ExecutionOptions eventExecutionOptions;

        private static ExecutionOptions EventExecutionOptions
            => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(eventOwner, ref eventExecutionOptions, nameof(ErrorToTrace));

        /// <summary>
        /// Exception types that the code raises and handles itself, such as a parse failure; they
        /// are not registered as first chance exception.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, bool> selfHandledFirstChanceExceptionTypes = new ConcurrentDictionary<Type, bool>();

        private static readonly ConcurrentQueue<AssemblyLoadRequest> assemblyLoadRequests = new ConcurrentQueue<AssemblyLoadRequest>();

        /// <summary>
        /// At most this many assembly resolve requests are kept.
        /// </summary>
        private const int MaximumAssemblyLoadRequests = 1000;

        private static Exception firstChanceExceptionBeforeHandling;

        public static DateTime DateTimeFirstChanceExceptionBeforeHandlingUtc { get; private set; }

        public static long NumberFirstChanceExceptionsRegistered { get; private set; }

        /// <summary>
        /// The last exception raised before any handler saw it.
        /// </summary>
        public static Exception FirstChanceExceptionBeforeHandling
        {
            get => firstChanceExceptionBeforeHandling;
            private set
            {
                firstChanceExceptionBeforeHandling = value;
                DateTimeFirstChanceExceptionBeforeHandlingUtc = DateTime.UtcNow;
                NumberFirstChanceExceptionsRegistered++;
            }
        }

        /// <summary>
        /// A request of the runtime to resolve an assembly that it could not find itself.
        /// </summary>
        public sealed class AssemblyLoadRequest
        {
            public string AssemblyName { get; init; }
            public DateTime OccurredUtc { get; init; }
            public string RequestingAssemblyName { get; init; }
            public string RequestingAssemblyLocation { get; init; }

            public override string ToString()
                => $"Loading assembly '{AssemblyName}' at {OccurredUtc} (UTC) (requested by assembly '{RequestingAssemblyLocation}')";
        }

        /// <summary>
        /// Registers the handlers and the debug trace listener, and initializes the trace.
        /// </summary>
        /// <param name="nodeName">Name of the node in a cluster; null for none.</param>
        public static void Initialize(GlobalState owner, ExecutionOptions executionOptions, string nodeName = null)
        {
            RegisterExceptionHandlers();
            DraritixTrace.RegisterDebugTraceListener(owner, executionOptions);
            TraceUtility.Initialize(owner, executionOptions, null, nodeName);
        }

        /// <summary>
        /// True whenever no debug trace listener is currently registered.
        /// </summary>
        public static bool ReinitializeDebugTraceListenerIsNeeded => !DraritixTrace.IsDebugTraceListenerRegistered;

        /// <summary>
        /// Exceptions of this type are raised and handled by the code itself.
        /// </summary>
        public static void RegisterSelfHandledFirstChanceExceptionType(Type exceptionType)
        {
            selfHandledFirstChanceExceptionTypes[exceptionType] = true;
        }

        /// <summary>
        /// Reset the registered first chance exception.
        /// </summary>
        public static void ResetFirstChanceException(GlobalState owner, ExecutionOptions executionOptions)
        {
            FirstChanceExceptionBeforeHandling = null;
        }

        /// <summary>
        /// The recorded requests to resolve the assembly with simple name <paramref name="simpleName"/>.
        /// </summary>
        public static IReadOnlyList<AssemblyLoadRequest> RecordedLoadRequests(string simpleName)
        {
            return assemblyLoadRequests
                   .Where(_request => string.Equals(new AssemblyName(_request.AssemblyName).Name, simpleName, StringComparison.OrdinalIgnoreCase))
                   .ToList();
        }

        /// <summary>
        /// Subscribes the process-wide handlers at most once.
        /// </summary>
        private static void RegisterExceptionHandlers()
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

                        DraritixTrace.IsExceptionHandlerRegistered = true;
                    }
                }
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            DraritixTrace.WriteLine(eventOwner, EventExecutionOptions, $"Unhandled exception: {e.ExceptionObject}", "itgenett001", LoggingLevel.Failure);
            DraritixTrace.ForceFlush(eventOwner, EventExecutionOptions);
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            DraritixTrace.WriteLine(eventOwner, EventExecutionOptions, $"Unobserved task exception: {e.Exception}", "itgenett002", LoggingLevel.Error);
        }

        /// <summary>
        /// Records the exception; it is not traced here, since tracing can raise exceptions itself.
        /// </summary>
        private static void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            if (!selfHandledFirstChanceExceptionTypes.ContainsKey(e.Exception.GetType()))
            {
                FirstChanceExceptionBeforeHandling = e.Exception;
            }
        }

        /// <summary>
        /// Records and traces assembly resolve requests; it never loads anything itself.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs e)
        {
            var request = new AssemblyLoadRequest
            {
                AssemblyName               = e.Name,
                OccurredUtc                = DateTime.UtcNow,
                RequestingAssemblyName     = e.RequestingAssembly?.GetName().Name,
                RequestingAssemblyLocation = e.RequestingAssembly?.Location
            };

            assemblyLoadRequests.Enqueue(request);

            while (assemblyLoadRequests.Count > MaximumAssemblyLoadRequests && assemblyLoadRequests.TryDequeue(out _))
            {
            }

            DraritixTrace.WriteLine(eventOwner, EventExecutionOptions, request.ToString(), "itgenett003", LoggingLevel.Debug);

            return null;
        }
    }
}

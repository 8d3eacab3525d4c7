using System.Runtime.InteropServices;

using Draritix.Basics;

using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Stops a run in an orderly fashion when the console is asked to stop.
/// 
/// This handler requests cancellation on the execution options of the run
/// and waits for the run to report back that it has stopped.
/// 
/// When the run does not stop within the stop budget, the run is ended
/// with the exit code of the received signal on a watchdog thread instead.
/// </summary>
public static class ConsoleSignalHandler
{
    /// <summary>
    /// Grace in milliseconds the run gets to stop after a signal arrived,
    /// before it is ended with the exit code of the received signal.
    /// </summary>
    public const int STOP_BUDGET_MS = 4000;

    /// <summary>
    /// Window in milliseconds after the first signal within which a further
    /// signal ends the run right away without finishing the clean-up. Later
    /// signals are ignored.
    /// </summary>
    public const int SECOND_SIGNAL_WINDOW_MS = 10000;

    /// <summary>
    /// Window in milliseconds within which a signal that is reported a
    /// second time is recognized as the same interruption being reported
    /// again and not as a further request to stop.
    /// </summary>
    public const int SIGNAL_COALESCE_MS = 250;

    private static readonly object _lock = new();
    private static readonly ManualResetEvent _stopped = new(false);

    private static List<IDisposable> _registrations;
    private static bool _installed;

    private static GlobalState _owner;
    private static ExecutionOptions _executionOptions;
    private static CancellationTokenSource _signalCancellationTokenSource;

    private static DateTime? _firstSignalReceivedUtc;
    private static DateTime? _lastSignalReceivedUtc;
    private static int _signalCount;
    private static int? _exitCodeRequested;

    private static Action<GlobalState, ExecutionOptions, int> _hardExitAction;

    /// <summary>
    /// Indicates whether cancellation of the run has been requested through
    /// this handler.
    /// </summary>
    public static bool StopRequested => _signalCancellationTokenSource?.IsCancellationRequested == true;

    /// <summary>
    /// The exit code of the first received signal. <see langword="null"/>
    /// when no signal has been received through this handler.
    /// </summary>
    public static int? ExitCodeRequested => _exitCodeRequested;

    /// <summary>
    /// Token that cancels when the run is asked to stop by a signal.
    /// </summary>
    public static CancellationToken StopRequestedToken =>
        _signalCancellationTokenSource?.Token ?? CancellationToken.None;

    /// <summary>
    /// Installs the handling for the signals.
    /// </summary>
    public static void Install(GlobalState owner, ExecutionOptions executionOptions, Action<GlobalState, ExecutionOptions, int> hardExitAction)
    {
        lock (_lock)
        {
            if (_installed)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The signal handler is already installed; the second request is ignored.",
                    "itgensig014",
                    Basics.LoggingLevel.Debug);
                return;
            }

            _owner = owner;
            _executionOptions = executionOptions;
            _hardExitAction = hardExitAction;
            // The token source is created before any handler is registered; a signal that arrives
            // early is dropped by the null check in OnStopRequested until the owner is set.
            _signalCancellationTokenSource = new CancellationTokenSource();
            _registrations = new List<IDisposable>(5);

            // The run sees the stop through this token, so it replaces any token set earlier on
            // the execution options.
            executionOptions.CancellationToken = _signalCancellationTokenSource.Token;

            Console.CancelKeyPress += OnConsoleCancelKeyPress;

#if !NETFRAMEWORK
            // .NET Framework has no POSIX signal registration: there only Ctrl+C and Ctrl+Break stop the run.
            RegisterPosixSignal(owner, executionOptions, PosixSignal.SIGINT);
            RegisterPosixSignal(owner, executionOptions, PosixSignal.SIGTERM);
            RegisterPosixSignal(owner, executionOptions, PosixSignal.SIGQUIT);
            RegisterPosixSignal(owner, executionOptions, PosixSignal.SIGHUP);
#endif

            _installed = true;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Installed the signal handler with a stop budget of {STOP_BUDGET_MS:N0} ms and a second-signal window of {SECOND_SIGNAL_WINDOW_MS:N0} ms.",
                "itgensig001",
                Basics.LoggingLevel.Debug,
                durationMs: STOP_BUDGET_MS);
        }
    }

    /// <summary>
    /// Replaces the action that ends the run when it does not stop in time
    /// after a signal.
    /// </summary>
    public static void SetHardExit(GlobalState owner, ExecutionOptions executionOptions, Action<GlobalState, ExecutionOptions, int> hardExitAction)
    {
        lock (_lock)
        {
            _hardExitAction = hardExitAction;
        }
    }

#if !NETFRAMEWORK
    private static void RegisterPosixSignal(GlobalState owner, ExecutionOptions executionOptions, PosixSignal posixSignal)
    {
        try
        {
            // Each registration is kept in the list so it stays alive; if it were collected, the
            // runtime could drop the handler.
            _registrations?.Add(
                PosixSignalRegistration.Create(
                    posixSignal,
                    context => HandleReceivedPosixSignal(context)));
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Registration for the signal '{posixSignal}' failed with: {exception}. Continue without handling that signal on this platform.",
                "itgensig021",
                Basics.LoggingLevel.Debug,
                loggingTags: LoggingTags.ExceptionHandlingTags,
                addInfo: posixSignal.ToString());
        }
    }

#endif
    private static void OnConsoleCancelKeyPress(object sender, ConsoleCancelEventArgs eventArgs)
    {
        // Keep the process alive while the run stops.
        eventArgs.Cancel = true;

        // Ctrl+C maps to 130 and any other special key (Ctrl+Break) to 143, following the shell
        // convention of 128 plus the signal number: SIGINT is 2, giving 130, and SIGTERM is 15,
        // giving 143.
        var exitCode = eventArgs.SpecialKey == ConsoleSpecialKey.ControlC ? 130 : 143;

        OnStopRequested(
            eventArgs.SpecialKey.ToString(),
            exitCode,
            "itgensig006");
    }

#if !NETFRAMEWORK
    private static void HandleReceivedPosixSignal(PosixSignalContext posixSignalContext)
    {
        // Cancel the default termination; the run stops by itself or is
        // ended by the watchdog.
        posixSignalContext.Cancel = true;

        // SIGINT gives 130; SIGTERM, SIGQUIT and SIGHUP all give 143, so the exit code does not
        // tell those three apart.
        var exitCode = posixSignalContext.Signal == PosixSignal.SIGINT ? 130 : 143;

        OnStopRequested(
            posixSignalContext.Signal.ToString(),
            exitCode,
            "itgensig002");
    }

#endif
    private static void OnStopRequested(string signal, int exitCode, string reportingEventId)
    {
        GlobalState owner;
        ExecutionOptions executionOptions;
        int signalCount;
        bool stopAlreadyConfirmed;
        bool isCoalescedRepeat;

        lock (_lock)
        {
            owner = _owner;
            executionOptions = _executionOptions;

            // Signals before Install has set the owner are ignored, leaving the default
            // termination cancelled but without any stop.
            if (owner == null || executionOptions == null)
            {
                return;
            }

            var receivedUtc = DateTime.UtcNow;

            // A repeat within SIGNAL_COALESCE_MS of the previous signal does not count; on
            // platforms where Ctrl+C raises both the console event and SIGINT, one key press
            // arrives twice. Example: signals at 0 ms and 180 ms count once; at 0 ms and 300 ms
            // they count twice.
            isCoalescedRepeat =
                _lastSignalReceivedUtc.HasValue &&
                (receivedUtc - _lastSignalReceivedUtc.Value).TotalMilliseconds <= SIGNAL_COALESCE_MS;

            // The time is updated even for a coalesced repeat, so a steady stream of signals each
            // under 250 ms apart keeps being coalesced and never counts as a second request.
            _lastSignalReceivedUtc = receivedUtc;

            if (isCoalescedRepeat)
            {
                // One and the same interruption shows up more than once in
                // the short run; no second request.
                signalCount = _signalCount;

                stopAlreadyConfirmed = false;
            }
            else
            {
                _signalCount++;

                signalCount = _signalCount;

                if (signalCount == 1)
                {
                    _firstSignalReceivedUtc = receivedUtc;
                    // Only the first signal sets the exit code; a later SIGTERM after a Ctrl+C
                    // still ends the run with 130.
                    _exitCodeRequested = exitCode;

                    stopAlreadyConfirmed = false;
                }
                else
                {
                    // A second signal counts as confirmation only inside SECOND_SIGNAL_WINDOW_MS
                    // of the first. Example: first at 0 ms, second at 6,000 ms forces the exit; a
                    // second at 12,000 ms is ignored.
                    stopAlreadyConfirmed =
                        _firstSignalReceivedUtc.HasValue &&
                        (receivedUtc - _firstSignalReceivedUtc.Value).TotalMilliseconds <= SECOND_SIGNAL_WINDOW_MS;
                }
            }
        }

        // Logging and reporting happen outside the lock, so a slow trace or user report does not
        // block a concurrent signal from being counted.
        if (isCoalescedRepeat)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Received '{signal}' within {SIGNAL_COALESCE_MS:N0} ms of the previous signal; taken as the same interruption reported twice and not as a further request.",
                "itgensig004",
                Basics.LoggingLevel.Debug,
                counter: signalCount,
                elapsedMilliseconds: SIGNAL_COALESCE_MS,
                addInfo: signal);
            return;
        }

        if (signalCount == 1)
        {
            // Only the first counted signal starts the orderly stop, so cancellation, shutdown,
            // the watchdog and the killing of child processes each start once.
            WriteStopping(owner, executionOptions, signal, exitCode, reportingEventId);

            return;
        }

        if (stopAlreadyConfirmed)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Received '" + signal + "' while already stopping; end the run now without finishing the clean-up.",
                "itgensig003",
                Basics.LoggingLevel.Warning,
                counter: signalCount,
                addInfo: signal);

            Report(
                owner,
                executionOptions,
                DataContext.Current.Translations.fenladex_studio_sig013_msg,
                Basics.MessageType.Warning,
                "itgensig013");

            // Uses the exit code of the first signal; the current code serves only as a fallback
            // when none was recorded.
            ForceExit(owner, executionOptions, _exitCodeRequested.GetValueOrDefault(exitCode));

            return;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Received '{signal}' more than {SECOND_SIGNAL_WINDOW_MS:N0} ms after the first signal; the run is already stopping and the signal is ignored.",
            "itgensig020",
            Basics.LoggingLevel.Warning,
            counter: signalCount,
            elapsedMilliseconds: SECOND_SIGNAL_WINDOW_MS,
            addInfo: signal);
    }

    private static void WriteStopping(GlobalState owner, ExecutionOptions executionOptions, string signal, int exitCode, string reportingEventId)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Received '{signal}'; stop the run in an orderly fashion within {STOP_BUDGET_MS:N0} ms and end with exit code {exitCode:N0}.",
            reportingEventId,
            Basics.LoggingLevel.Warning,
            durationMs: STOP_BUDGET_MS,
            addInfo: signal,
            numericValue1: exitCode);

        Report(
            owner,
            executionOptions,
            DataContext.Current.Translations.fenladex_studio_sig012_msg,
            Basics.MessageType.Warning,
            "itgensig012");

        try
        {
            // Cancellation comes before the process-wide shutdown, so the run is already unwinding
            // when the shutdown starts.
            _signalCancellationTokenSource?.Cancel();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Requested cancellation on the execution options of the run.",
                "itgensig010",
                Basics.LoggingLevel.Debug);
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Requesting cancellation failed with: {exception}. Continue stopping; the run will be ended by the watchdog when it does not stop by itself.",
                "itgensig015",
                Basics.LoggingLevel.Warning,
                loggingTags: LoggingTags.ExceptionHandlingTags);
        }

        try
        {
            BaseSystemHelper.RequestShutdown(owner, executionOptions);
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Requesting the process-wide shutdown failed with: {exception}. Continue stopping; the run will be ended by the watchdog when it does not stop by itself.",
                "itgensig019",
                Basics.LoggingLevel.Warning,
                loggingTags: LoggingTags.ExceptionHandlingTags);
        }

        // The watchdog starts before the child processes are killed, because that killing may wait
        // up to 1,000 ms per call and must not delay the start of the budget.
        ForceExitOnWatchdogThread(owner, executionOptions, exitCode);

        try
        {
            // Returns the number of process trees ended; zero is not logged.
            var killedFamilyCount = BaseSystemHelper.KillRegisteredChildProcesses(
                owner,
                executionOptions,
                millisecondsExitTimeout: 1000);

            if (killedFamilyCount != 0)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Ended {killedFamilyCount:N0} child process trees started by the run.",
                    "itgensig009",
                    Basics.LoggingLevel.Warning,
                    count: killedFamilyCount);
            }
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Ending the child processes of the run failed with: {exception}. Continue stopping without them.",
                "itgensig016",
                Basics.LoggingLevel.Warning,
                loggingTags: LoggingTags.ExceptionHandlingTags);
        }
    }

    /// <summary>
    /// The task runs with CancellationToken.None and as LongRunning, giving it a dedicated thread,
    /// so neither the run's cancellation nor a busy thread pool keeps the watchdog from ending the
    /// process.
    /// </summary>
    private static void ForceExitOnWatchdogThread(GlobalState owner, ExecutionOptions executionOptions, int exitCode)
    {
        // Do not stop this thread with the run it gives the grace: it still
        // has to end the process when the run does not stop.
        Task.Factory.StartNew(
            delegate
            {
                // Waits at most STOP_BUDGET_MS, 4,000 ms, for ReportStopCompleted; if the event is
                // already set, it returns at once and nothing is ended.
                if (!_stopped.WaitOne(STOP_BUDGET_MS))
                {
                    try
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"The run did not stop within the budget of {STOP_BUDGET_MS:N0} ms after the signal; end it now with exit code {exitCode:N0}.",
                            "itgensig008",
                            Basics.LoggingLevel.Warning,
                            numericValue1: exitCode,
                            durationMs: STOP_BUDGET_MS);
                    }
                    catch (Exception)
                    {
                    }

                    ForceExit(owner, executionOptions, exitCode);
                }
            },
            CancellationToken.None,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
    }

    /// <summary>
    /// Called once the run has stopped after a signal, so that the watchdog
    /// no longer ends the run.
    /// </summary>
    public static void ReportStopCompleted(GlobalState owner, ExecutionOptions executionOptions)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "The run has stopped after the signal; continue with the clean-up.",
            "itgensig007",
            Basics.LoggingLevel.Warning);

        // Once set, the event is never reset, so any later ForceExit takes the direct
        // Environment.Exit branch.
        _stopped.Set();
    }

    private static void ForceExit(GlobalState owner, ExecutionOptions executionOptions, int exitCode)
    {
        try
        {
            // The trace is flushed before any exit path, because Environment.Exit or the host
            // action may end the process before buffered entries are written.
            DraritixTrace.ForceFlush(owner, executionOptions, true);
        }
        catch (Exception)
        {
        }

        // When the run has already reported its stop, the host action is bypassed and the process
        // ends directly.
        if (_stopped.WaitOne(0))
        {
            try
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The run was already closing down; end the process now with exit code {exitCode:N0} without finishing the clean-up.",
                    "itgensig011",
                    Basics.LoggingLevel.Warning,
                    numericValue1: exitCode);

                DraritixTrace.ForceFlush(owner, executionOptions, true);
            }
            catch (Exception)
            {
            }

            Environment.Exit(exitCode);
        }

        Action<GlobalState, ExecutionOptions, int> hardExitAction;

        lock (_lock)
        {
            // The action is read and cleared under the lock, so a second signal and the watchdog
            // racing each other call it at most once; the one that loses returns without ending
            // anything.
            hardExitAction = _hardExitAction;

            // The hook is called once at most.
            _hardExitAction = null;
        }

        // Without a host action, or when another caller has already taken it, this returns and the
        // process continues.
        if (hardExitAction == null)
        {
            return;
        }

        try
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"End the run with exit code {exitCode:N0}.",
                "itgensig022",
                Basics.LoggingLevel.Warning,
                numericValue1: exitCode);
        }
        catch (Exception)
        {
        }

        try
        {
            hardExitAction(owner, executionOptions, exitCode);
        }
        catch (Exception exception)
        {
            try
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Ending the run through the host failed with: {exception}. End the process directly instead.",
                    "itgensig017",
                    Basics.LoggingLevel.Error,
                    loggingTags: LoggingTags.ExceptionHandlingTags);
            }
            catch (Exception)
            {
            }

            // Only a failing host action falls back to Environment.Exit; if the action returns
            // normally, the process is left to it.
            Environment.Exit(exitCode);
        }
    }

    private static void Report(GlobalState owner, ExecutionOptions executionOptions, string message, Basics.MessageType messageType, string identification)
    {
        try
        {
            // Without a user-interaction layer, the message goes to standard error so that it does
            // not mix with standard output.
            if (GenericUIHelper.UserInteraction != null)
            {
                GenericUIHelper.UserInteraction.ReportMessage(owner, executionOptions, null, message, null, null, messageType, identification);
            }
            else
            {
                Console.Error.WriteLine(identification + ": " + message);
            }
        }
        catch (Exception exception)
        {
            // A failing report must not stop the shutdown, so the exception is only traced, and a
            // trace failure is itself swallowed.
            try
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Reporting the signal to the user failed with: {exception}. Continue stopping the run.",
                    "itgensig018",
                    Basics.LoggingLevel.Warning,
                    loggingTags: LoggingTags.ExceptionHandlingTags);
            }
            catch (Exception)
            {
            }
        }
    }
}

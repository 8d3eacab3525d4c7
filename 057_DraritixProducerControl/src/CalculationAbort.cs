using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Provides an abort of the calculation of Draritix formulas which is managed from outside the Draritix engine.
    /// </summary>
    /// <remarks>
    /// A watchdog watches the duration of the formula computation and a physical Escape key, and cancels the
    /// statement executions of the calculation. Retrievals which are in flight are requested to stop as well,
    /// through <see cref="Progress"/>.
    /// </remarks>
    public static class CalculationAbort
    {
        /// <summary>
        /// The gap in seconds between two observations after which the measured duration restarts.
        /// </summary>
        private const int ObservationGapSec = 5;

        /// <summary>
        /// The progress sink which controls the retrievals in flight of the current calculation.
        /// </summary>
        private static readonly Progress CalculationAbortProgress = new Progress();

        /// <summary>
        /// Synchronizes the access to the abort state.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Every tick field uses 0 as "not set" and is read or written through Interlocked, because
        /// a 64-bit field can tear when accessed plainly from a 32-bit process.
        /// </summary>
        private static volatile bool _isAbortRequested;
        private static CalculationAbortReason _reason = CalculationAbortReason.None;
        private static long _elapsedTicks;
        private static long _lastObservationTicks;
        private static long _retrievalStartedAtTicks;

        /// <summary>
        /// The cached budget for the duration of a formula calculation in seconds; &lt; 0 while not determined yet.
        /// </summary>
        private static int _maximumDurationSec = -1;

        /// <summary>
        /// The answer which is substituted for a formula when the calculation was ended.
        /// </summary>
        private static UdfCheckAnswer _abortAnswer;

        /// <summary>
        /// The progress sink which controls the retrievals in flight of the current calculation.
        /// </summary>
        internal static Progress Progress
        {
            get
            {
                return CalculationAbortProgress;
            }
        }

        /// <summary>
        /// Gets whether an abort of the current calculation was requested.
        /// </summary>
        public static bool IsAbortRequested
        {
            get
            {
                return _isAbortRequested;
            }
        }

        /// <summary>
        /// Gets the reason why the current calculation was ended; <see cref="CalculationAbortReason.None"/> when no
        /// abort was requested.
        /// </summary>
        public static CalculationAbortReason Reason
        {
            get
            {
                return _reason;
            }
        }

        /// <summary>
        /// The instant at which the retrieval of the current formula calculation started; <c>null</c> when no
        /// calculation is in flight.
        /// </summary>
        internal static DateTime? RetrievalStartedAt
        {
            get
            {
                long ticks = Interlocked.Read(ref _retrievalStartedAtTicks);

                // A value of 0 means no retrieval is running. The stored ticks are from
                // DateTime.UtcNow, so they are rebuilt as UTC.
                return ticks == 0 ? (DateTime?)null : new DateTime(ticks, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// The time which elapsed for the computation of formulas, including the running retrieval.
        /// </summary>
        internal static TimeSpan ElapsedCalculationDuration
        {
            get
            {
                TimeSpan result = TimeSpan.FromTicks(Interlocked.Read(ref _elapsedTicks));

                DateTime? last = RetrievalStartedAt;

                if (last != null)
                {
                    // This adds the time of the running retrieval to the time already accumulated.
                    // For example, 3 s accumulated plus a retrieval started 4 s ago gives 7 s.
                    result += (DateTime.UtcNow - last.Value);
                }

                return result;
            }
        }

        /// <summary>
        /// Requests an abort of the calculation of the Draritix formulas with the given reason.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        /// <param name="abortReason">
        /// Why the calculation is ended.
        /// </param>
        public static void RequestAbort(GlobalState owner, ExecutionOptions executionOptions, CalculationAbortReason abortReason)
        {
            lock (SyncRoot)
            {
                // The first request wins. Later requests keep the first reason and do not notify
                // the retrievals again until NoticeCalculationFinished resets the state.
                if (_isAbortRequested)
                {
                    return;
                }

                _isAbortRequested = true;
                _reason = abortReason;
                // The abort answer is built lazily in GetAbortAnswer so that it carries the reason
                // just set.
                _abortAnswer = null;
            }

            // Tracing and notifying happen outside the lock, so event handlers never run while
            // SyncRoot is held.
            DraritixTrace.WriteLine(owner, executionOptions, string.Format("Abort of the calculation of Draritix formulas requested with reason '{0}'.", abortReason), "itgencab001", null, null, null, null, LoggingLevel.Info, null, null, null, null, null, null, abortReason.ToString());

            try
            {
                // The handlers run synchronously on the calling thread, which may be the watchdog
                // thread.
                CalculationAbortProgress.NotifyAbort();
            }
            catch (Exception e)
            {
                // A handler that throws must not undo the request. The flag stays set and the
                // failure is only traced.
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("Requesting the retrieval in flight to stop failed with: {0}.", e), "itgencab002", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Notices that the calculation of the Draritix formulas was finished and that an abort request of it must
        /// not outlive it.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        public static void NoticeCalculationFinished(GlobalState owner, ExecutionOptions executionOptions)
        {
            bool wasAbortRequested;

            lock (SyncRoot)
            {
                wasAbortRequested = _isAbortRequested;

                _isAbortRequested = false;
                _reason = CalculationAbortReason.None;
                _abortAnswer = null;
                // Setting the budget to -1 makes the next calculation read it again from the
                // configuration.
                _maximumDurationSec = -1;
            }

            // The elapsed time restarts at zero, so the next calculation is measured on its own.
            Interlocked.Exchange(ref _elapsedTicks, 0);

            if (wasAbortRequested)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "The calculation of Draritix formulas has ended after an abort. The next calculation runs unhindered.", "itgencab003", null, null, null, null, LoggingLevel.Info, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Accumulates the duration of a retrieval of the calculation onto the duration of the calculation and
        /// checks the maximum duration of a formula calculation.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        /// <param name="timeSpan">
        /// The duration of the retrieval.
        /// </param>
        internal static void AccumulateCalculationDuration(GlobalState owner, ExecutionOptions executionOptions, TimeSpan timeSpan)
        {
            DateTime now = DateTime.UtcNow;

            // While the add-in is not working on a formula, nothing is counted. The last
            // observation is still stamped so that the gap check starts from this moment.
            if (!IsWorkingInAddIn(owner, executionOptions))
            {
                // The next calculation counts from zero.

                Interlocked.Exchange(ref _elapsedTicks, 0);
                Interlocked.Exchange(ref _lastObservationTicks, now.Ticks);

                return;
            }

            // This exchange hands back the previous observation and records the current one in a
            // single step. On the very first call the previous value is 0 and the gap check is
            // skipped.
            long previousTicks = Interlocked.Exchange(ref _lastObservationTicks, now.Ticks);

            // A gap longer than ObservationGapSec starts a new measurement. For example, a
            // previous observation at 10 s and this retrieval starting at 17 s is a 7 s gap, which exceeds 5 s,
            // so the elapsed time restarts before this retrieval is added.
            if (previousTicks != 0 && (now - timeSpan - new DateTime(previousTicks, DateTimeKind.Utc)) > TimeSpan.FromSeconds(ObservationGapSec))
            {
                // The previous observation lies considerably back in time: the measured duration restarts here.

                Interlocked.Exchange(ref _elapsedTicks, 0);
            }

            // This runs after any reset, so a retrieval that follows a gap counts only its own
            // duration.
            Interlocked.Add(ref _elapsedTicks, timeSpan.Ticks);

            CheckCalculationDuration(owner, executionOptions);
        }

        /// <summary>
        /// Requests an abort when the add-in is working on the calculation of a formula and the maximum duration of
        /// a formula calculation was exceeded.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        internal static void CheckCalculationDuration(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The unlocked read of the volatile flag is an early exit. RequestAbort checks the
            // flag again under the lock.
            if (_isAbortRequested)
            {
                return;
            }

            int maximumDurationSec = GetMaximumDurationSec(owner, executionOptions);

            // A budget of 0 or less disables the check. A failed configuration read also ends
            // here, because it is cached as 0.
            if (maximumDurationSec <= 0)
            {
                // No budget is set.

                return;
            }

            // When the add-in is not working on a formula, the budget does not apply.
            if (!IsWorkingInAddIn(owner, executionOptions))
            {
                return;
            }

            TimeSpan result = ElapsedCalculationDuration;

            // The comparison is strict. With a budget of 30 s, exactly 30.0 s passes and 30.1 s
            // aborts.
            if (result.TotalSeconds > maximumDurationSec)
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("The calculation of Draritix formulas consumed {0:N0} s, which exceeds the budget of {1:N0} s.", result.TotalSeconds, maximumDurationSec), "itgencab004", null, null, null, (long?)result.TotalSeconds, LoggingLevel.Warning, null, null, null, null, null, null);

                RequestAbort(owner, executionOptions, CalculationAbortReason.TimeBudgetExceeded);
            }
        }

        /// <summary>
        /// Gets whether the time budget applies, which is the case while the system is not currently working.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        private static bool IsWorkingInAddIn(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // This returns true only while the system is not currently working. That state is
                // taken to mean the add-in itself is computing formulas.
                return !Utility.Current.IsSystemCurrentlyWorking;
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("Could not determine whether the add-in is working: {0}. The time budget is not applied.", e), "itgencab005", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);

                // Returning false makes the budget check skip, and makes
                // AccumulateCalculationDuration reset the count.
                return false;
            }
        }

        /// <summary>
        /// Gets the budget for the duration of a formula calculation in seconds; 0 and lower when no budget is set.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        private static int GetMaximumDurationSec(GlobalState owner, ExecutionOptions executionOptions)
        {
            int maximumDurationSec = _maximumDurationSec;

            // A value of 0 or more is cached. Only the initial value or a reset value of -1
            // triggers a read from the configuration.
            if (maximumDurationSec >= 0)
            {
                return maximumDurationSec;
            }

            try
            {
                maximumDurationSec = Utility.Current.MaximumFormulaCalculationDurationSec;
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("Could not determine the maximum duration of a formula calculation: {0}. No budget is applied.", e), "itgencab006", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);

                // A failed read is cached as 0, meaning no budget, so the read is not retried
                // until NoticeCalculationFinished resets it.
                maximumDurationSec = 0;
            }

            _maximumDurationSec = maximumDurationSec;

            return maximumDurationSec;
        }

        /// <summary>
        /// Gets the answer which substitutes a formula when the calculation was ended; <c>null</c> when no abort is
        /// requested.
        /// </summary>
        internal static UdfCheckAnswer GetAbortAnswer()
        {
            // This fast path avoids taking the lock when no abort is requested or the answer
            // already exists.
            if (!_isAbortRequested)
            {
                return null;
            }

            UdfCheckAnswer answer = _abortAnswer;

            if (answer == null)
            {
                lock (SyncRoot)
                {
                    // The flag is checked again under the lock, because NoticeCalculationFinished
                    // may have reset the state after the unlocked check.
                    if (!_isAbortRequested)
                    {
                        return null;
                    }

                    answer = _abortAnswer;

                    if (answer == null)
                    {
                        // The answer is created once per abort and then shared by every formula
                        // that asks for it.
                        answer = _abortAnswer = new UdfCheckAnswer(false, "itgencab007", string.Format("The calculation was ended by the user or by the time budget, reason '{0}'.", _reason));
                    }
                }
            }

            return answer;
        }

        /// <summary>
        /// Executes the given work in a thread in which the given cancellation can interrupt the wait.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        /// <param name="work">
        /// The work to execute; receives the execution-options via which a retrieval in the work can be interrupted.
        /// </param>
        internal static T RunAbortable<T>(GlobalState owner, ExecutionOptions executionOptions, Func<ExecutionOptions, T> work) 
        {
            // A cloned set of options is used, so the cancellation attached by the scope applies
            // only to this work and not to the caller's options.
            ExecutionOptions executionOptionsFetch = executionOptions.Clone(owner, executionOptions, "RunAbortable");

            using (new QueryAbortScope(owner, executionOptionsFetch, CalculationAbortProgress))
            {
                // This token is both cancelled by the abort scope and used to interrupt the wait
                // below.
                CancellationToken cancellationToken = executionOptionsFetch.CancellationToken;

                // The start is stamped before the watchdog runs, so both the stop window delay and
                // the elapsed time count from here.
                Interlocked.Exchange(ref _retrievalStartedAtTicks, DateTime.UtcNow.Ticks);

                // The watchdog is started lazily on the first abortable retrieval. After a failed
                // start it is never retried.
                AbortWatchdog.EnsureStarted(owner, executionOptions);

                // The cultures are captured here because threads of the thread pool do not take
                // over the cultures of this thread.
                CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                CultureInfo uiCulture = System.Globalization.CultureInfo.CurrentUICulture;

                try
                {
                    // If the token is already cancelled before the task starts, the work never
                    // runs and the task ends as cancelled.
                    Task<T> task = Task.Run(delegate
                    {
                        // The work runs on a thread of the thread pool and takes over the cultures of this thread.

                        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = uiCulture;

                        return work(executionOptionsFetch);
                    }, cancellationToken);

                    // A retrieval which is no longer waited for may fail later on; the failure is observed here.

                    task.ContinueWith(
                        delegate(Task<T> completed)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, string.Format("A retrieval which is no longer waited for failed with: {0}.", completed.Exception), "itgencab008", null, null, null, null, LoggingLevel.Debug, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);
                        },
                        CancellationToken.None,
                        TaskContinuationOptions.OnlyOnFaulted,
                        TaskScheduler.Default);

                    try
                    {
                        // Wait interrupts on the cancellation which is notified by the watchdog and the
                        // statement executions.

                        task.Wait(cancellationToken);
                    }
                    catch (AggregateException)
                    {
                        // The failure is thrown again when the task result is asked for.
                    }

                    // GetAwaiter().GetResult() rethrows the first inner exception rather than an
                    // AggregateException. A cancelled task surfaces as an
                    // OperationCanceledException.
                    return task.GetAwaiter().GetResult();
                }
                catch (OperationCanceledException)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, string.Format("A retrieval for a formula was ended before it finished, reason '{0}'.", _reason), "itgencab009", null, null, null, null, LoggingLevel.Info, null, null, null, null, null, null, null);

                    throw;
                }
                finally
                {
                    // Clearing the start marks that no retrieval is in flight. The watchdog then
                    // hides the stop window, and the elapsed time stops including this retrieval.
                    Interlocked.Exchange(ref _retrievalStartedAtTicks, 0);
                }
            }
        }

        /// <summary>
        /// Gets whether the given exception states a cancellation of an abort.
        /// </summary>
        internal static bool IsAbortException(Exception e)
        {
            // This walks the chain of inner exceptions and also every inner exception of an
            // AggregateException, so a cancellation wrapped at any depth is recognised.
            while (e != null)
            {
                if (e is OperationCanceledException)
                {
                    return true;
                }

                AggregateException aggregate = e as AggregateException;

                if (aggregate != null)
                {
                    foreach (Exception inner in aggregate.InnerExceptions)
                    {
                        if (IsAbortException(inner))
                        {
                            return true;
                        }
                    }
                }

                e = e.InnerException;
            }

            return false;
        }
    }

    /// <summary>
    /// Provides a <see cref="Progress"/> through which an abort of the current calculation can stop retrievals in
    /// flight.
    /// </summary>
    internal sealed class Progress : IProgressNotifier, IDisposable
    {
        /// <summary>
        /// Notice that the calculation of the Draritix formulas was aborted.
        /// </summary>
        public event EventHandler Abort;

        /// <summary>
        /// Requests the registered retrievals in flight to stop.
        /// </summary>
        public void NotifyAbort()
        {
            // Without subscribers this does nothing. Subscribers are added by the abort scope of
            // each retrieval.
            Abort?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// These members satisfy IProgressNotifier. No progress is displayed through this sink,
        /// which only forwards aborts.
        /// </summary>
        public void Show(GlobalState owner, ExecutionOptions executionOptions, bool resume)
        {
        }

        public void Hide(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        public void SetProgressText(GlobalState owner, ExecutionOptions executionOptions, string text)
        {
        }

        public void SetProgressDetails(GlobalState owner, ExecutionOptions executionOptions, string details) 
        {
        }

        public void Dispose()
        {
        }
    }
    /// <summary>
    /// This class runs a background STA thread with its own message loop. It watches the elapsed
    /// time and the Escape key every 250 ms and owns the stop window.
    /// </summary>
    internal static class AbortWatchdog
    {
        /// <summary>
        /// Synchronizes the start of the watchdog.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// How often in milliseconds the watchdog checks the calculation and the state of the Escape key.
        /// </summary>
        private const int WatchdogIntervalMs = 250;

        /// <summary>
        /// The period in seconds after which the stop window is shown while a calculation still holds the add-in.
        /// </summary>
        private const int StopWindowDelaySec = 5;

        /// <summary>
        /// The virtual key code of the Escape key.
        /// </summary>
        private const int VirtualKeyCodeEscape = 0x1B;

        /// <summary>
        /// The flag of <c>GetAsyncKeyState</c> which indicates that the key is physically pressed.
        /// </summary>
        private const int KeyStateIsDownFlag = 0x8000;

        /// <summary>
        /// The watchdog thread; null when it was not started.
        /// </summary>
        private static Thread _watchdogThread;

        /// <summary>
        /// Whether the start of the watchdog failed; formulas keep running without the stop window then.
        /// </summary>
        private static bool _watchdogStartFailed;

        /// <summary>
        /// The identifier of the process which runs this add-in.
        /// </summary>
        private static int _processId;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int key);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processId);

        /// <summary>
        /// Starts the watchdog, when it is not running yet.
        /// </summary>
        /// <param name="owner">
        /// The end-user context.
        /// </param>
        /// <param name="executionOptions">
        /// The execution-options for the current processing.
        /// </param>
        internal static void EnsureStarted(GlobalState owner, ExecutionOptions executionOptions) 
        {
            // This unlocked check is the fast path. The check is repeated under the lock so that
            // at most one thread is ever started.
            if (_watchdogThread != null || _watchdogStartFailed)
            {
                return;
            }

            lock (SyncRoot)
            {
                if (_watchdogThread != null || _watchdogStartFailed)
                {
                    return;
                }

                try
                {
                    // The process identifier lets IsEscapePressed accept the Escape key only while
                    // a window of this process is in the foreground.
                    _processId = Process.GetCurrentProcess().Id;

                    void run()
                    {
                        RunMessageLoop(owner, executionOptions);
                    }

                    // A STA thread, for the stop window.

                    Thread thread = new Thread(run)
                    {
                        IsBackground = true,
                        Name = "Draritix Control calculation watchdog",
                    };

                    // The apartment state must be set before Start, otherwise setting it throws.
                    // The window needs an STA thread.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();

                    // The thread is published only after a successful start. If the start throws,
                    // the field stays null and the failure flag prevents any further attempt.
                    _watchdogThread = thread;

                    DraritixTrace.WriteLine(owner, executionOptions, "Started the watchdog which offers to end a lengthy calculation of Draritix formulas.", "itgencab010", null, null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null);
                }
                catch (Exception e)
                {
                    _watchdogStartFailed = true;

                    DraritixTrace.WriteLine(owner, executionOptions, string.Format("Could not start the watchdog for lengthy calculations: {0}. Formulas keep running; only the stop window and the Escape key are unavailable.", e), "itgencab011", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);
                }
            }
        }

        /// <summary>
        /// Drives the message loop of the watchdog.
        /// </summary>
        private static void RunMessageLoop(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                using (CalculationForm form = new CalculationForm(owner, executionOptions))
                {
                    using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
                    {
                        timer.Interval = WatchdogIntervalMs;
                        // A Windows Forms timer raises Tick on the watchdog thread, so the form is
                        // touched only from the thread that created it.
                        timer.Tick += delegate
                        {
                            Observe(owner, executionOptions, form);
                        };

                        timer.Start();

                        // This loop has no main form and runs for the life of the thread. Because
                        // the thread is a background thread, it does not keep the process alive.
                        System.Windows.Forms.Application.Run(new ApplicationContext());
                    }
                }
            }
            catch (Exception e)
            {
                // After the loop ends with an error, the thread field stays set and no new
                // watchdog is started.
                _watchdogStartFailed = true;

                DraritixTrace.WriteLine(owner, executionOptions, string.Format("The watchdog for lengthy calculations ended with: {0}. Formulas keep running; only the stop window and the Escape key are unavailable.", e), "itgencab012", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Observes the calculation and reacts when an abort is due.
        /// </summary>
        private static void Observe(GlobalState owner, ExecutionOptions executionOptions, CalculationForm stopForm)
        {
            try
            {
                DateTime? retrievalStartedAt = CalculationAbort.RetrievalStartedAt;

                // When no retrieval is in flight, or an abort is already requested, only the
                // window is hidden.
                if (retrievalStartedAt == null || CalculationAbort.IsAbortRequested)
                {
                    if (stopForm.Visible)
                    {
                        stopForm.Hide();
                    }

                    return;
                }

                // The budget is checked on every tick, so it also fires during one long retrieval
                // that has not yet been accumulated.
                CalculationAbort.CheckCalculationDuration(owner, executionOptions);

                // The Escape key is checked after the budget. If the budget already aborted the
                // calculation, RequestAbort keeps that first reason.
                if (IsEscapePressed())
                {
                    CalculationAbort.RequestAbort(owner, executionOptions, CalculationAbortReason.EscapePressed);

                    return;
                }

                // The delay counts from the start of the current retrieval only. The window
                // appears once a retrieval has lasted 5 s or more.
                if ((DateTime.UtcNow - retrievalStartedAt.Value).TotalSeconds >= StopWindowDelaySec)
                {
                    // The window shows the whole calculation's elapsed time, not only the time of
                    // this retrieval.
                    stopForm.UpdateWaitingSeconds(owner, executionOptions, CalculationAbort.ElapsedCalculationDuration);

                    if (!stopForm.Visible)
                    {
                        stopForm.Show();
                    }
                }
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format("An observation of the watchdog for lengthy calculations failed with: {0}.", e), "itgencab013", null, null, null, null, LoggingLevel.Debug, LoggingTags.ExceptionHandlingTags, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Gets whether the Escape key is physically pressed while a window of this process is in the foreground.
        /// </summary>
        private static bool IsEscapePressed()
        {
            // The high bit of the result marks the key as currently down, independent of which
            // window has the focus.
            if ((GetAsyncKeyState(VirtualKeyCodeEscape) & KeyStateIsDownFlag) == 0)
            {
                return false;
            }

            IntPtr foreground = GetForegroundWindow();

            // The foreground window can be zero, for example while focus is changing between
            // windows.
            if (foreground == IntPtr.Zero)
            {
                return false;
            }

            // The return value is ignored. The process identifier alone decides the result.
            GetWindowThreadProcessId(foreground, out int processId);

            // An Escape key pressed in another application does not abort the calculation.
            return processId == _processId;
        }
    }
}

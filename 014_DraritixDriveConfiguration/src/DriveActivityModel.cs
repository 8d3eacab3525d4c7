using Draritix.Drive.Repository;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// The activity shown in the tray and in its window: how busy the drive was of late and which
    /// statements it handled. It is handed the objects it needs: the engine, whether the drive runs
    /// and the invoking of an action on the presentation's own thread.
    /// </summary>
    /// <remarks>
    /// The dot and the window are measured apart. The dot takes the activity every second, which costs
    /// a few numbers; the window takes the statements too and only when it is shown.
    /// </remarks>
    public sealed class DriveActivityModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The pause between two checks of the activity while the window is open.
        /// </summary>
        public static readonly TimeSpan WindowOpenInterval = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// The pause between two checks of the activity while only the dot is shown.
        /// </summary>
        public static readonly TimeSpan DotOnlyInterval = TimeSpan.FromSeconds(1);

        // The most statements asked of the drive that have ended and that still run.
        private const int maxNotEnded = 300;
        private const int maxRunning = 2000;

        // How long one poll of the drive may take before it counts as failed.
        private static readonly TimeSpan engineResponseTimeout = TimeSpan.FromMilliseconds(800);

        private readonly IDriveEngine engine;
        private readonly Func<bool> isRunning;
        private readonly Action<Action> dispatch;
        private readonly EngineLife engineLife;

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        public DriveActivityModel(IDriveEngine engine, Func<bool> isRunning, Action<Action> dispatch, EngineLife engineLife = null)
        {
            this.engine = engine;
            this.isRunning = isRunning;
            this.dispatch = dispatch;
            // Without a given EngineLife, the model makes its own, so each model asks the engine
            // through one EngineLife only.
            this.engineLife = engineLife ?? new EngineLife();
            DriveTexts.Current.LanguageChanged += LanguagesChanged;
        }

        private void LanguagesChanged()
        {
            // The language can change on another thread, so the notice goes through dispatch; all
            // texts are taken again because each one is looked up in the current language.
            dispatch(() => RaiseChanged(string.Empty));
        }

        /// <summary>The statements to show, the busiest first.</summary>
        public ObservableCollection<DriveActivityRow> Rows { get; } = new();

        /// <summary>How many statements were left out of <see cref="Rows"/> for their number.</summary>
        public int NotShown
        {
            get;
            private set;
        }

        /// <summary>The last activity measured, or <c>null</c> when no drive answers.</summary>
        public DriveActivity? Activity
        {
            get;
            private set
            {
                field = value;
                // An empty property name tells the binding that every property may have changed,
                // since the band, colour, percentage and texts all derive from this one value.
                RaiseChanged(string.Empty);
            }
        }

        /// <summary>Whether the window is open; only then are the statements measured.</summary>
        /// <remarks>Every time the window opens what is there is taken again from the start: the table was not kept up to date while nobody looked at it.</remarks>
        public bool IsWindowOpen
        {
            get;
            set
            {
                field = value;
                if (value)
                {
                    // The statements were not kept up to date while nobody looked at them, so they are taken again from the start.
                    knownCallsChange = -1;
                }
            }
        }

        /// <summary>
        /// Whether a statement was still running the last time the list was measured. While one runs,
        /// the list is taken again every time instead of only when it changed.
        /// </summary>
        private volatile bool someStatementRuns;

        /// <summary>The change the engine is at; only a list that has changed since then is sent over.</summary>
        private long knownCallsChange = -1;

        /// <summary>Whether a drive answered the last measurement.</summary>
        public bool IsKnown => Activity is not null;

        /// <summary>The dot's band of activity.</summary>
        public string Band => Activity?.Band ?? "Unknown";

        /// <summary>The dot's colour.</summary>
        public (byte Red, byte Green, byte Blue) DotColour => Activity is { } activity
            ? (activity.Red, activity.Green, activity.Blue)
            : ((byte)154, (byte)154, (byte)154);

        /// <summary>The band of activity as the administrator reads it.</summary>
        public string BandText => Band switch
        {
            "Idle" => DriveTexts.Current.Get("fenladex_drv_activity_idle"),
            "Light" => DriveTexts.Current.Get("fenladex_drv_activity_light"),
            "Sustained" => DriveTexts.Current.Get("fenladex_drv_activity_sustained"),
            "Heavy" => DriveTexts.Current.Get("fenladex_drv_activity_heavy"),
            "Saturated" => DriveTexts.Current.Get("fenladex_drv_activity_saturated"),
            _ => DriveTexts.Current.Get("fenladex_drv_activity_unknown")
        };

        /// <summary>How busy the drive was, in percents, for the screen reader.</summary>
        public int Percentage => Activity is { } activity
            ? (int)Math.Round(activity.BusyRatio * 100, MidpointRounding.AwayFromZero)
            : 0;

        /// <summary>What is said about the dot, for the mouse pointer.</summary>
        public string Tooltip
        {
            get
            {
                if (Activity is not { } activity)
                {
                    return DriveTexts.Current.Get("fenladex_drv_activity_unknown");
                }

                // The percentage is rounded away from zero, so a busy ratio of 0.125 reads as 13
                // and 0.5 % rounds up to 1.
                string text = DriveTexts.Current.Format("fenladex_drv_activity_tooltip",
                    Percentage,
                    activity.WindowSeconds,
                    activity.InFlight);

                return string.IsNullOrEmpty(activity.BusiestDatabase)
                    ? text
                    : text + Environment.NewLine + DriveTexts.Current.Format("fenladex_drv_activity_busiest",
                        activity.BusiestDatabase,
                        (int)Math.Round(activity.BusiestRatio * 100, MidpointRounding.AwayFromZero));
            }
        }

        /// <summary>What is said in the window, for the screen reader.</summary>
        public string AutomationName => Activity is { } activity
            ? DriveTexts.Current.Format("fenladex_drv_activity_name", BandText, Percentage)
            : DriveTexts.Current.Get("fenladex_drv_activity_unknown");

        /// <summary>
        /// Asks the drive once what it has been doing and puts the answer to the question.
        /// </summary>
        public async Task PollOnceAsync(CancellationToken cancellationToken)
        {
            if (!isRunning())
            {
                // With the drive not running, the engine is not asked at all and the dot shows as
                // unknown straight away.
                dispatch(() => Activity = null);

                return;
            }

            // The engine may take at most the response timeout; a poll that gets no answer yields
            // null, and the dot then shows as unknown.
            DriveActivity? measured = await engineLife.AskAsync(token => engine.GetActivityAsync(engineResponseTimeout, token), cancellationToken);
            dispatch(() => Activity = measured);

            // A missing answer or a closed window skips the statements, so the table only costs
            // anything while someone looks at it.
            if (measured is null || !IsWindowOpen)
            {
                return;
            }

            // While a statement was still running, -1 is sent in place of the known change, so the
            // engine hands the whole list over again and the running rows stay up to date even
            // when nothing else changed.
            long knownChange = someStatementRuns ? -1 : knownCallsChange;
            DriveActivityCalls? calls = await engineLife.AskAsync(
                token => engine.GetCallsAsync(maxNotEnded, maxRunning, knownChange, engineResponseTimeout, token),
                cancellationToken);

            if (calls is null || calls.Unchanged)
            {
                // Unchanged means: the same list as the last time it was taken; rewriting it would only
                // make a row under the pointer flicker and its tooltip disappear.
                return;
            }

            // The marker is kept only for a list that was really sent; an unchanged or missing
            // answer leaves it as it was, so the next poll still asks relative to the last list
            // shown.
            knownCallsChange = calls.ChangeMarker;

            dispatch(() =>
            {
                // The rows are rewritten whole on the presentation's thread; the collection may
                // only be changed there, since it is bound to the window.
                Rows.Clear();

                foreach (DriveActivityCall call in calls.Calls)
                {
                    Rows.Add(new DriveActivityRow(call));
                }

                // This is set on the presentation's thread but read by the poll, which is why the
                // field is volatile; an empty list sets it to false.
                someStatementRuns = calls.Calls.Any(call => call.Running);
                // NotShown has no notice of its own in its setter, so it is raised here after the
                // rows are filled.
                NotShown = calls.NotShown;
                RaiseChanged(nameof(NotShown));
            });
        }

        /// <summary>
        /// Measures until asked to stop: often while the window is open, and less often while it is not.
        /// </summary>
        public async Task RunAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await PollOnceAsync(cancellationToken);

                    // The pause is chosen after each poll, so opening the window shortens the next
                    // wait to half a second, but not a wait already begun.
                    await Task.Delay(IsWindowOpen ? WindowOpenInterval : DotOnlyInterval, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception exception) when (exception is IOException or TimeoutException or InvalidOperationException)
                {
                    DriveTrace.Handled("itgendrv052", exception, "The engine answered badly to the poll of the activity; show the activity as unknown and poll again.");

                    // A failed poll leaves the dot unknown rather than showing the last activity
                    // as if it were current; the catch then waits the longer dot interval before
                    // trying again.
                    dispatch(() => Activity = null);

                    // This delay lies outside the try, so a cancellation here leaves the method as
                    // an OperationCanceledException instead of ending the loop through the break
                    // above.
                    await Task.Delay(DotOnlyInterval, cancellationToken);
                }
            }
        }

        private void RaiseChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

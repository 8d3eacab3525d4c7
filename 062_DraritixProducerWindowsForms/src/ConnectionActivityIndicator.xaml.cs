/*
 * Shows a coloured dot for the activity on the connections, refreshed from the tracker's monitor
 * by a background-priority timer every half second. Each refresh takes one sample, turns it into a
 * band and a tooltip text, repaints only when the band changes, and moves a Windows Forms overlay
 * onto the dot's screen rectangle in device pixels, passing the backdrop colour found under the
 * dot. Clicking, Enter or Space, the automation Invoke pattern and the overlay's callback all lead
 * to OpenWindow, which reuses one window instance. The timer follows visibility, and unloading
 * stops it and disposes the window and overlay.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draritix.Producer.Windows.Forms
{
    using Draritix.Basics;
    using Draritix.Producer.Data;
    using System.Windows.Controls;

    using ProducerDataContext = Draritix.Producer.Data.DataContext;

    /// <summary>
    /// Small dot which reflects the activity on the connections.
    ///
    /// Hovering the dot shows a tooltip with the figures, clicking it or pressing Enter or
    /// Space on it opens a window with the connection activity.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Design", "CA1001:Types that own disposable fields should be disposable", Justification = "An observer must not outlive its host")]
    public partial class ConnectionActivityIndicator : UserControlBase
    {
        /// <summary>
        /// How often the indication is refreshed.
        /// </summary>
        private const int TickIntervalMilliseconds = 500;

        private readonly GlobalState _owner;

        private readonly ExecutionOptions _executionOptions;

        private readonly ConnectionActivityTracker _tracker;

        private readonly DispatcherTimer _timer;

        /// <summary>
        /// Created once with the control and reused for every opening; it is disposed on unload.
        /// </summary>
        private readonly ConnectionActivityWindow _window = new ConnectionActivityWindow();

        /// <summary>
        /// Receives OpenWindow as a callback, so the overlay opens the same window as the dot.
        /// </summary>
        private readonly ConnectionActivityOverlay _overlay;

        /// <summary>
        /// Band last painted. It starts at the enum's default value, which is why the repaint check
        /// also looks for a missing fill.
        /// </summary>
        private ConnectionActivityBand _band;

        public ConnectionActivityIndicator(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker)
            : base(owner, executionOptions)
        {
            _owner            = owner;
            _executionOptions = executionOptions;
            _tracker = tracker;
            _overlay     = new ConnectionActivityOverlay(owner, executionOptions, tracker, OpenWindow);

            // Must run before UpdateIndication below, which paints the dot element created by the
            // markup.
            InitializeComponent();

            MouseLeftButtonUp += HandleMouseLeftButtonUp;

            // Without focus the control never receives the KeyDown used for Enter and Space.
            Focusable = true;
            KeyDown   += HandleKeyDown;

            AutomationProperties.SetName(this, ProducerDataContext.Current.Translations.fenladex_connection_activity_title);

            // Bound to the control's own dispatcher so Tick runs on the UI thread and may touch
            // the dot; background priority keeps it behind input and rendering.
            _timer          = new DispatcherTimer(DispatcherPriority.Background, Dispatcher);
            _timer.Interval = TimeSpan.FromMilliseconds(TickIntervalMilliseconds);
            _timer.Tick    += HandleTick;
            _timer.Start();

            // Paints once right away instead of leaving the dot blank until the first tick 500 ms
            // later.
            UpdateIndication();
        }

        private void UpdateIndication()
        {
            try
            {
                // One moment serves both the sample and the busy ratio, so band and percentage
                // describe the same instant.
                DateTime         moment = DateTime.UtcNow;
                ConnectionActivityBand band   = _tracker.Monitor.Sample(_owner, _executionOptions, moment);
                double           ratio  = _tracker.Monitor.GetBusyRatio(_owner, _executionOptions, moment);
                int              active = _tracker.Monitor.InFlightCount;

                // Idle gets a fixed text. Otherwise the ratio becomes a whole percentage, for
                // example 0.376 gives 38, shown with the rounded window length in seconds and the
                // in-flight count.
                String formatted = band == ConnectionActivityBand.Idle
                                       ? ProducerDataContext.Current.Translations.fenladex_connection_activity_idle
                                       : StringifyFormat.FormatSafe(
                                           ProducerDataContext.Current.Translations.fenladex_connection_activity_par3,
                                           (long)Math.Round(ratio * 100),
                                           (long)Math.Round((Double)_tracker.Monitor.WindowSeconds),
                                           active);

                ToolTip = formatted;
                // Tooltip and automation help text carry the same string, so screen readers hear
                // what mouse users see.
                AutomationProperties.SetHelpText(this, formatted);

                // Only repaint when the band changes or when no fill has been set yet.
                if (band != _band || dot.Fill == null)
                {
                    _band = band;
                    dot.Fill = AppTheme.ToBrush(ConnectionActivityPalette.GetColorOfBand(band));
                }

                PositionOverlay();
            }
            catch (System.Exception e)
            {
                // Failures are only logged; the timer keeps running, so the next tick tries again.
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Observing the activity on the connections failed with: {e}.", "itgenacm004", loggingTags: LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Moves the overlay to the current place of the dot on screen.
        ///
        /// Called on every tick, so the place of the dot is never taken for granted.
        ///
        /// Everything which cannot be turned into a place leaves the overlay where it is.
        /// </summary>
        private void PositionOverlay()
        {
            try
            {
                if (!IsVisible || ActualWidth <= 0 || ActualHeight <= 0)
                {
                    return;
                }

                PresentationSource source = PresentationSource.FromVisual(this);
                // Without a presentation source PointToScreen would throw, so this returns before
                // reaching it.
                if (source == null || source.CompositionTarget == null)
                {
                    return;
                }

                // ActualWidth and ActualHeight are in device independent pixels, which is not
                // what the Forms on the other side of the boundary work with: there only device
                // pixels exist. The composition target translates between the two.
                Matrix   transform = source.CompositionTarget.TransformToDevice;
                // PointToScreen already gives device pixels, so only the size is scaled: a 16 DIP
                // dot at 150% scaling has M11 = 1.5 and becomes 24 device pixels wide.
                Point    origin    = PointToScreen(new Point(0, 0));
                System.Drawing.Rectangle place     = new System.Drawing.Rectangle(
                    (int)Math.Round(origin.X),
                    (int)Math.Round(origin.Y),
                    (int)Math.Round(ActualWidth  * transform.M11),
                    (int)Math.Round(ActualHeight * transform.M22));

                // The backdrop colour is looked up on every call, so a background change under the
                // dot reaches the overlay on the next tick.
                _overlay.Reposition(place, true, GetBackdropColorUsedForBridgingDrawing());
            }
            catch (System.Exception)
            {
                // A place which cannot be determined leaves the overlay where it was and never
                // stops the refreshing of the dot.
            }
        }

        /// <summary>
        /// The colour the dot stands on: the first opaque solid background found walking up
        /// the visual tree, or the system control colour when none is found.
        /// </summary>
        private System.Drawing.Color GetBackdropColorUsedForBridgingDrawing()
        {
            for (DependencyObject current = this; current != null; current = VisualTreeHelper.GetParent(current))
            {
                // Only fully opaque solid brushes count. A semi-transparent one, such as alpha
                // 128, is skipped because its colour on screen depends on what lies beneath.
                if (current is Control control && control.Background is SolidColorBrush controlBrush && controlBrush.Color.A == 255)
                {
                    // Rebuilt from RGB alone, which loses nothing since alpha was checked to be
                    // 255.
                    return System.Drawing.Color.FromArgb(controlBrush.Color.R, controlBrush.Color.G, controlBrush.Color.B);
                }

                if (current is Panel panel && panel.Background is SolidColorBrush panelBrush && panelBrush.Color.A == 255)
                {
                    return System.Drawing.Color.FromArgb(panelBrush.Color.R, panelBrush.Color.G, panelBrush.Color.B);
                }
            }

            return System.Drawing.SystemColors.Control;
        }

        private void HandleTick(object sender, EventArgs e)
        {
            UpdateIndication();
        }

        private void HandleMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpenWindow();
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e != null && (e.Key == Key.Return || e.Key == Key.Space))
            {
                OpenWindow();
                // Marking the key handled stops it from routing further once it has opened the
                // window.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared by the click, key, automation and overlay paths. Its failures are logged and
        /// never thrown back to them.
        /// </summary>
        internal void OpenWindow()
        {
            try
            {
                // Stays null when MainModule or its file name is missing.
                System.Drawing.Icon icon = null;

                try
                {
                    string fileName = System.Diagnostics.Process.GetCurrentProcess().MainModule?.FileName;

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        icon = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                    }
                }
                catch (System.Exception)
                {
                    // The window is also shown without an icon.
                }

                _window.Show(_owner, _executionOptions, _tracker, icon);
            }
            catch (System.Exception e)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Opening the window of the connection activity failed with: {e}.", "itgenacm004", loggingTags: LoggingTags.ExceptionHandlingTags);
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ConnectionActivityIndicatorAutomationPeer(this);
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Any new value other than true, including a non-bool one, stops the timer, so a
                // hidden dot does no sampling.
                if (e.NewValue is bool b && b)
                {
                    _timer.Start();
                }
                else
                {
                    _timer.Stop();
                }
            }
            catch (System.Exception c)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Starting or stopping the observation of the connection activity failed with: {c}. The dot keeps whatever state it was in.", loggingTags: LoggingTags.ExceptionHandlingTags);
            }
        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            // Three separate try blocks, so a failure in one step does not skip disposing the
            // others.
            try
            {
                _timer.Stop();
                // Because the handler is removed as well, a later Start, for example from a
                // visibility change, can no longer reach UpdateIndication.
                _timer.Tick -= HandleTick;
            }
            catch (System.Exception ex)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Stopping the observation of the connection activity failed with: {ex}.", "itgenube399", loggingTags: LoggingTags.ExceptionHandlingTags);
            }

            try
            {
                _window.Dispose();
            }
            catch (System.Exception ex)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Closing the window of the connection activity failed with: {ex}.", "itgenube399", loggingTags: LoggingTags.ExceptionHandlingTags);
            }

            try
            {
                _overlay.Dispose();
            }
            catch (System.Exception ex)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Putting away the overlay of the connection activity failed with: {ex}.", "itgenube399", loggingTags: LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Presents the dot to accessibility tools as a button whose Invoke does the same as a
        /// click.
        /// </summary>
        private sealed class ConnectionActivityIndicatorAutomationPeer : UserControlAutomationPeer, IInvokeProvider
        {
            public ConnectionActivityIndicatorAutomationPeer(ConnectionActivityIndicator owner)
                : base(owner)
            {
            }

            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Button;
            }

            protected override string GetClassNameCore()
            {
                return nameof(ConnectionActivityIndicator);
            }

            public override object GetPattern(PatternInterface patternInterface)
            {
                // Returning itself for Invoke exposes the IInvokeProvider implementation; other
                // patterns fall back to the base peer.
                return patternInterface == PatternInterface.Invoke ? this : base.GetPattern(patternInterface);
            }

            public void Invoke()
            {
                ((ConnectionActivityIndicator)Owner).OpenWindow();
            }
        }
    }
}

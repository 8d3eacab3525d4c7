/*
 * A WPF window that shows a message, a cancel button and a result count refreshed each second from
 * Progress. The timer fires on a thread-pool thread, so its handler posts the update through the
 * Dispatcher. The cancel button stops the timer, runs the supplied callback and closes the window.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for ProgressDisplay.xaml
    /// </summary>
    public partial class ProgressDisplay : Window
    {
        private Int32 progress;

        private Action cancel;

        /// <summary>
        /// The message constructor replaces this timer before starting it. The parameterless
        /// constructor neither starts it nor calls InitializeComponent.
        /// </summary>
        System.Timers.Timer second = new System.Timers.Timer(1000);

        public ProgressDisplay()
            : base()
        {}

        public ProgressDisplay(string message, Action cancel)
        {

            second = new System.Timers.Timer(1000);

            this.InitializeComponent();
            
            this.message.Content = message;
            this.cancel          = cancel;

            this.cancelButton.Content = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cancel_button.Replace("&", string.Empty);

            this.second.Elapsed += new ElapsedEventHandler(second_Elapsed);
            this.second.Start();
        }
        public ProgressDisplay(string message, Action cancel, Visibility showResultCount)
            : this(message, cancel)
        {
            // Lets callers show or hide the count label.
            this.result.Visibility = showResultCount;
        }

        void second_Elapsed(object sender, ElapsedEventArgs e)
        {
            var op2 = this.Dispatcher.BeginInvoke(
                          new System.Threading.ThreadStart(() =>
                          {
                              this.result.Content = progress.ToString();
                          }));
        }

        public int Progress 
        {
            get { return this.progress; }

            // Only stores the value; the label picks it up at the next tick.
            set { this.progress = value; }
        }

        public void closeTimer()
        {
            second.Stop();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Stopped before closing so no further ticks post updates to the closed window.
            second.Stop();
            if (this.cancel != null)
                this.cancel();
            this.Close();
        }
    }
}

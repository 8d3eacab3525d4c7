using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    ///     A text box with delay and greyed-out "Search" displayed if empty.
    /// </summary>
    public class WpfSearchTextBox : TextBox
    {
        private DateTime startApplyAfter;
        private BackgroundWorker waitForApplyBackgroundWorker;
        private BackgroundWorker applyFilterBackgroundWorker;
        private bool needsRefetch;
        private string searchText;
        private string previousSearchText;
        private bool preventSearchTextBoxChangedEvent;

        /// <summary>
        /// Builds the two workers once. One waits out the typing pause, the other raises FetchData.
        /// Text is set to the placeholder last, after the workers exist.
        /// </summary>
        public WpfSearchTextBox()
        {
            // Search-part.
            applyFilterBackgroundWorker = new BackgroundWorker();
            applyFilterBackgroundWorker.DoWork += applyFilterBackgroundWorker_DoWork;
            applyFilterBackgroundWorker.RunWorkerCompleted += applyFilterBackgroundWorker_RunWorkerCompleted;
            waitForApplyBackgroundWorker = new BackgroundWorker();
            waitForApplyBackgroundWorker.DoWork += waitForApplyBackgroundWorker_DoWork;
            waitForApplyBackgroundWorker.RunWorkerCompleted += waitForApplyBackgroundWorker_RunWorkerCompleted;

            // The flag starts from embedded data. When it is non-zero, OnInitialized fetches the
            // first list right away.
            needsRefetch = EmbeddedDataReader.ReadInt32(85238) != 0;

        try
        {
                searchText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_search;
        }
        catch (Exception e)
        {
            UtilityBase.Current.HandleUnexpectedException(
                e,
                EmbeddedDataReader.ReadInt32(85242) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85246) != 0,
                string.Empty);
        }

            // Text starts as the placeholder, so FetchDataInternal reads it as an empty search
            // until the user types.
            Text = searchText;
        }

        public event FetchDataEventHandler FetchData;

        /// <summary>
        /// IsInitialized only turns true from here on. Before it does, ApplyFilter and
        /// WaitForApplyFilter start no worker, so a first fetch has to be asked for at this point.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

        try
        {
            if (needsRefetch)
            {
                // Fetch the initial list.
                ApplyFilter();
            }

            // Search-part.
            SetSearchText();
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85078) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85082) != 0,
                string.Empty);
        }
        }

        private void applyFilterBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        try
        {
            Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(14915)));
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85086) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85090) != 0,
                string.Empty);
        }
        }

        /// <summary>
        /// Runs on a pool thread. The fetch itself is posted back to the dispatcher, because
        /// FetchDataInternal reads Text and raises FetchData for UI code.
        /// </summary>
        private void applyFilterBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        try
        {
            if (IsInitialized)
            {
                if (Dispatcher.CheckAccess())
                {
                    // The flag is cleared before each fetch. If ApplyFilter sets it again while
                    // this worker is busy, the loop fetches once more, so a search typed mid-fetch
                    // is not lost.
                    do
                    {
                        needsRefetch = false;
                        FetchDataInternal();

                        if (needsRefetch)
                        {
                            Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(15299)));
                        }
                    } while (needsRefetch);
                }
                else
                {
                    // The fetch runs later on the UI thread. This DoWork usually returns first, so
                    // RunWorkerCompleted can fire before the fetch has finished.
                    Dispatcher.BeginInvoke((System.Windows.Forms.MethodInvoker)(() =>
                        {
                            do
                            {
                                needsRefetch = false;
                                FetchDataInternal();

                                if (needsRefetch)
                                {
                                    Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(15299)));
                                }
                            } while (needsRefetch);
                        }));
                }
            }
            else
            {
                // The control is not initialized yet, so the flag is reset from embedded data
                // instead of fetching.
                needsRefetch = EmbeddedDataReader.ReadInt32(85102) != 0;
            }
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85106) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85110) != 0,
                string.Empty);
        }
        }

        /// <summary>
        /// Each new keystroke pushes startApplyAfter further out. The worker keeps sleeping again
        /// until the deadline has passed, and only then applies the filter. Only one wait runs at a
        /// time.
        /// </summary>
        private void waitForApplyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        try
        {
            if ((DateTime.Now).CompareTo(startApplyAfter) >= 0)
            {
                Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(14954)));
                this.ApplyFilter();
            }
            else
            {
                Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(15013)));
                // Restarting from the completed handler is allowed, because IsBusy is already
                // false by then.
                waitForApplyBackgroundWorker.RunWorkerAsync();
            }
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85114) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85118) != 0,
                string.Empty);
        }
        }

        private void waitForApplyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(15266)));
                Thread.Sleep(EmbeddedDataReader.ReadInt32(85122));
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(
                    ex,
                    EmbeddedDataReader.ReadInt32(85126) != 0,
                    null,
                    EmbeddedDataReader.ReadInt32(85130) != 0,
                    string.Empty);
            }
        }

        /// <summary>
        /// The placeholder maps to an empty search. FetchData is raised only when the search
        /// differs from the last one sent, so repeat fetches are skipped.
        /// </summary>
        private void FetchDataInternal()
        {
        try
        {
            Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(15665)));

            if (FetchData != null)
            {
                string newSearchText = string.Equals(Text, searchText) ? string.Empty : Text;
                if (!string.Equals(previousSearchText, newSearchText))
                {
                    FetchData(this, new FetchDataEventArgs(newSearchText));
                }
            }

            // The raw Text is stored, so it can be the placeholder itself. Comparing that with the
            // empty string at 208 then counts as a change and triggers one more fetch.
            previousSearchText = Text;
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85134) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85138) != 0,
                string.Empty);
        }
        }

        /// <summary>
        /// Moves the deadline on every call. It starts the wait worker only when none is running,
        /// since the running loop picks up the new deadline anyway.
        /// </summary>
        private void WaitForApplyFilter()
        {
        try
        {
            this.startApplyAfter = DateTime.Now.AddSeconds(EmbeddedDataReader.ReadDouble(85142));

            if (!this.waitForApplyBackgroundWorker.IsBusy && IsInitialized)
            {
                this.waitForApplyBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(14811)));
            }
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85150) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85154) != 0,
                string.Empty);
        }
        }

        private void ApplyFilter()
        {
        try
        {
            // If a fetch is already running, the request is not dropped. needsRefetch makes the
            // DoWork loop run again.
            if (!this.applyFilterBackgroundWorker.IsBusy && IsInitialized)
            {
                this.applyFilterBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                Trace.WriteLine(string.Format(EmbeddedStringReader.ReadString(20179), DateTime.Now.ToString(EmbeddedStringReader.ReadString(14786)), EmbeddedStringReader.ReadString(14884)));

                // Next check afterwards.
                needsRefetch = true;
            }
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85162) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85166) != 0,
                string.Empty);
        }
        }

        /// <summary>
        /// The placeholder text and the repeat of the last search are both ignored here, so showing
        /// or hiding the placeholder never starts a fetch.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            try
            {
                try
                {
                    // Search-part.
                    this.SetSearchText();

                    // SetSearchText may have just put the placeholder into Text, so this check
                    // reads Text after that call.
                    if (!string.Equals(this.Text, this.searchText))
                    {
                        if (!string.Equals(this.Text, previousSearchText))
                        {
                            this.WaitForApplyFilter();
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityBase.Current.HandleUnexpectedException(
                        ex,
                        EmbeddedDataReader.ReadInt32(85170) != 0,
                        null,
                        EmbeddedDataReader.ReadInt32(85174) != 0,
                        string.Empty);
                }
            }
            catch (Exception ex)
            {
        UtilityBase.Current.HandleUnexpectedException(
            ex,
            EmbeddedDataReader.ReadInt32(85178) != 0,
            null,
            EmbeddedDataReader.ReadInt32(85182) != 0,
            string.Empty);
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            try
            {
                // Search-part.
                if (string.Equals(this.Text, this.searchText))
                {
                    // Setting Text fires OnTextChanged again. The flag makes SetSearchText skip
                    // that nested call, and the colours are then set here directly.
                    this.preventSearchTextBoxChangedEvent = true;

                    this.Text = string.Empty;
                    this.Foreground = new SolidColorBrush(Colors.Black);
                    this.FontStyle = FontStyles.Normal;

                    this.preventSearchTextBoxChangedEvent = false;
                }
            }
            catch (Exception ex)
            {
        UtilityBase.Current.HandleUnexpectedException(
            ex,
            EmbeddedDataReader.ReadInt32(85194) != 0,
            null,
            EmbeddedDataReader.ReadInt32(85198) != 0,
            string.Empty);
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
        try
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                // Same guard as on focus. Putting the placeholder back must not trigger the
                // text-changed restyling.
                this.preventSearchTextBoxChangedEvent = true;

                this.Text = searchText;
                this.Foreground = new SolidColorBrush(Colors.DarkGray);
                this.FontStyle = FontStyles.Italic;

                this.preventSearchTextBoxChangedEvent = false;
            }
        }
        catch (Exception ex)
        {
                UtilityBase.Current.HandleUnexpectedException(
                    ex,
                    EmbeddedDataReader.ReadInt32(85210) != 0,
                    null,
                    EmbeddedDataReader.ReadInt32(85214) != 0,
                    string.Empty);
            }
        }

        /// <summary>
        /// Shows the grey italic placeholder when the box is empty or already shows it and has no
        /// focus. Any other state gets normal black text.
        /// </summary>
        private void SetSearchText()
        {
        try
        {
            if (this.preventSearchTextBoxChangedEvent)
            {
                return;
            }

            // Assigning Text below re-enters OnTextChanged. The flag stops that inner call from
            // recursing here.
            this.preventSearchTextBoxChangedEvent = true;

            if ((string.IsNullOrEmpty(this.Text) || string.Equals(this.Text, searchText)) && !this.IsFocused)
            {
                this.Text = searchText;
                this.Foreground = new SolidColorBrush(Colors.DarkGray);
                this.FontStyle = FontStyles.Italic;
            }
            else
            {
                this.Foreground = new SolidColorBrush(Colors.Black);
                this.FontStyle = FontStyles.Normal;
            }

            this.preventSearchTextBoxChangedEvent = false;
        }
        catch (Exception ex)
        {
            UtilityBase.Current.HandleUnexpectedException(
                ex,
                EmbeddedDataReader.ReadInt32(85226) != 0,
                null,
                EmbeddedDataReader.ReadInt32(85230) != 0,
                string.Empty);
        }
        }
    }
}

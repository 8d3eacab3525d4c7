/*
 * A text box with a translated placeholder, a search/clear icon at its right edge and a debounced
 * FetchData event. Typing calls WaitForApplyFilter, which pushes a deadline 1.5 seconds ahead; one
 * worker wakes every 500 ms until the deadline has passed, then ApplyFilter starts a second worker
 * that marshals to the UI thread and raises FetchData. The needsRefetch flag keeps requests that
 * arrive during a running fetch or before the handle exists, and previousSearchText suppresses
 * repeats of an already reported text. Focus changes swap the placeholder in and out, with gray
 * italic or black regular styling.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Carries the text reported by FetchData; an empty string stands for the placeholder being
    /// shown, that is, no filter.
    /// </summary>
    public class FetchDataEventArgs : EventArgs
    {
        public FetchDataEventArgs()
          : base()
        {

        }

        /// <summary>
        /// Only this constructor sets SearchText; the parameterless one leaves it null.
        /// </summary>
        public FetchDataEventArgs(string searchText)
          : this()
        {
            SearchText = searchText;
        }


        public string SearchText { get; private set; }
    }


    public class SearchTextBox : TextBox
    {
        public event FetchDataEventHandler FetchData;

        /// <summary>
        /// Shows the magnifier while the box is empty or holds the placeholder, and an x that
        /// clears the text once real text is present.
        /// </summary>
        private PictureBox searchMagnifierPictureBox;
        /// <summary>
        /// Deadline for the debounce; each edit moves it, and the wait worker keeps polling until
        /// the clock reaches it.
        /// </summary>
        private DateTime startApplyAfter;
        private BackgroundWorker waitForApplyBackgroundWorker = null;
        private BackgroundWorker applyFilterBackgroundWorker = null;
        /// <summary>
        /// Set when ApplyFilter could not start a fetch; the fetch loop, the fetch worker's
        /// completion handler or OnHandleCreated reruns the fetch when they see it.
        /// </summary>
        private bool needsRefetch = false;

        /// <summary>
        /// The translated placeholder text; it stays null if the translation lookup throws.
        /// </summary>
        private string searchText = null;
        /// <summary>
        /// The Text seen at the end of the last FetchDataInternal, used to skip a fetch when
        /// nothing changed.
        /// </summary>
        private string previousSearchText = null;
        /// <summary>
        /// Re-entrancy guard: setting Text inside SetSearchText, OnEnter or OnLeave raises
        /// OnTextChanged again, and this flag makes the nested SetSearchText return at once.
        /// </summary>
        private bool preventSearchTextBoxChangedEvent = false;


        public SearchTextBox()
          : base()
        {
            applyFilterBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            applyFilterBackgroundWorker.DoWork += new DoWorkEventHandler(applyFilterBackgroundWorker_DoWork);
            applyFilterBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(applyFilterBackgroundWorker_RunWorkerCompleted);

            waitForApplyBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            waitForApplyBackgroundWorker.DoWork += new DoWorkEventHandler(waitForApplyBackgroundWorker_DoWork);
            waitForApplyBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(waitForApplyBackgroundWorker_RunWorkerCompleted);

            searchMagnifierPictureBox = new PictureBox();

            // Without this anchor is will not work. Change in Designer will delete it.
            searchMagnifierPictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            searchMagnifierPictureBox.Margin = new Padding(0);
            // Placed from the width at construction time; the anchor set above keeps the icon on
            // the right edge after resizes.
            searchMagnifierPictureBox.Location = new Point(this.Width - 18, 2);
            searchMagnifierPictureBox.Size = new Size(16, 16);
            searchMagnifierPictureBox.Image = Resources.search_magnifier_18;
            this.Controls.Add(searchMagnifierPictureBox);
            searchMagnifierPictureBox.Click += new EventHandler(searchMagnifierPictureBox_Click);
            searchMagnifierPictureBox.MouseHover += new EventHandler(searchMagnifierPictureBox_MouseHover);
            searchMagnifierPictureBox.MouseLeave += new EventHandler(searchMagnifierPictureBox_MouseLeave);


            // A failed translation lookup is reported without rethrowing, so the box still comes
            // up, just with a null placeholder.
            needsRefetch = false;

            try
            {
                searchText = DataContext.Current.Translations.fenladex_search;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }

            Text = searchText;
        }

        /// <summary>
        /// Keeps the base left, top and bottom padding but sets the right padding to 18, the width
        /// reserved for the 16-pixel icon placed 18 pixels from the right edge.
        /// </summary>
        protected override Padding DefaultPadding
        {
            get
            {
                Padding p = base.DefaultPadding;
                return new Padding(p.Left, base.DefaultPadding.Top, 18, base.DefaultPadding.Bottom);
            }
        }

        /// <summary>
        /// Requests made while no handle existed were only stored in needsRefetch by ApplyFilter,
        /// so they run here. Then the placeholder styling is applied for the first time.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            try
            {
                if (needsRefetch)
                {
                    ApplyFilter();
                }
                SetSearchText();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Runs on the UI thread after the fetch loop. An ApplyFilter call made after the loop
        /// ended but while IsBusy was still true only set needsRefetch, so the fetch is restarted
        /// here.
        /// </summary>
        private void applyFilterBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine(String.Format("{0}: {1}.applyFilterBackgroundWorker: http://stackoverflow.com/questions/578971", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));

                if (needsRefetch)
                {
                    ApplyFilter();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Runs on a pool thread but immediately uses Invoke, so FetchDataInternal and the
        /// FetchData handlers run on the UI thread. The flag is cleared before each pass, and the
        /// loop repeats only if it was set again during the pass.
        /// </summary>
        private void applyFilterBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (IsHandleCreated)
                {
                    Invoke((MethodInvoker)delegate
                        {
                            do
                            {
                                needsRefetch = false;

                                FetchDataInternal();

                                if (needsRefetch)
                                {
                                    System.Diagnostics.Trace.WriteLine(String.Format("{0}: needRefetch: searchText yet changed. Refetching.", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));
                                }
                            }
                            while (needsRefetch);
                        });
                }
                else
                {
                    // Without a handle Invoke cannot be used, so the pending request is dropped.
                    needsRefetch = false;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// The placeholder is reported as an empty string. Example: Text "abc" after
        /// previousSearchText null raises FetchData with "abc"; clearing the box while unfocused
        /// shows the placeholder, search becomes empty, differs from "abc", and FetchData is raised
        /// with an empty string.
        /// </summary>
        private void FetchDataInternal()
        {
            try
            {
                System.Diagnostics.Trace.WriteLine(String.Format("{0}: {1}.fetchDataThread", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));

                if (FetchData != null)
                {
                    String search = Text.Equals(searchText) ? String.Empty : Text;

                    if (!String.Equals(previousSearchText, search))
                    {
                        FetchData(this, new FetchDataEventArgs(search));
                    }
                }

                // Stores the raw Text, not search, and does so even when nobody subscribes to
                // FetchData.
                previousSearchText = Text;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Debounce entry point. Example: a keystroke at 0 s sets the deadline to 1.5 s; another at
        /// 0.8 s moves it to 2.3 s, so the 500 ms polls keep restarting until about 2.5 s, when
        /// ApplyFilter runs once.
        /// </summary>
        private void WaitForApplyFilter()
        {
            try
            {
                // Update the time. If an other thread already waits, it will honour the newly set time.
                startApplyAfter = DateTime.Now.AddSeconds(1.5);

                // Start a thread which applies the filter after a while.
                if (!waitForApplyBackgroundWorker.IsBusy && IsHandleCreated)
                {
                    waitForApplyBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("{0}: Not starting waitForApplyBackgroundWorker because busy ({1}).", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// If a fetch is already running or there is no handle yet, the request is remembered in
        /// needsRefetch instead. The running loop, the worker's completion handler, or
        /// OnHandleCreated then fetches again.
        /// </summary>
        private void ApplyFilter()
        {
            try
            {
                if (!applyFilterBackgroundWorker.IsBusy && IsHandleCreated)
                {
                    applyFilterBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("{0}: Not starting applyFilterBackgroundWorker because busy ({1})", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));
                    needsRefetch = true;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }


        /// <summary>
        /// SetSearchText runs first, so an empty box that lost focus already shows the placeholder
        /// here and neither the x icon nor a fetch is started.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            try
            {
                SetSearchText();

                if (!string.Equals(Text, searchText))
                {
                    if (!String.IsNullOrEmpty(Text))
                    {
                        searchMagnifierPictureBox.Image = Resources.x_18;
                    }
                    else
                    {
                        searchMagnifierPictureBox.Image = Resources.search_magnifier_18;
                    }

                    // The initial value triggers this method as well. Ignore that trigger.
                    // In addition, ignore when the value is unchanged.
                    // .. also thank you, http://stackoverflow.com/questions/7201702
                    if (!string.Equals(Text, previousSearchText))
                    {
                        WaitForApplyFilter();
                    }
                }
                else
                {
                    searchMagnifierPictureBox.Image = Resources.search_magnifier_18;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Shows the placeholder in gray italic only when the box is unfocused and empty or already
        /// shows it; otherwise the user's text gets black regular styling.
        /// </summary>
        private void SetSearchText()
        {
            try
            {
                // Prevent nested trigger by the setting the full/Empty content.
                if (preventSearchTextBoxChangedEvent)
                {
                    return;
                }

                preventSearchTextBoxChangedEvent = true;

                if ((String.IsNullOrEmpty(Text) || Text.Equals(searchText)) && !this.Focused)
                {
                    Text = searchText;
                    ForeColor = System.Drawing.Color.DarkGray;
                    Font = new Font(Font, FontStyle.Italic);
                }
                else
                {
                    ForeColor = System.Drawing.Color.Black;
                    Font = new Font(Font, FontStyle.Regular);
                }

                preventSearchTextBoxChangedEvent = false;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Clears the placeholder so the user starts typing into an empty box. The guard flag skips
        /// only SetSearchText; the rest of OnTextChanged still runs for the emptied text.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            try
            {
                if (Text.Equals(searchText))
                {
                    preventSearchTextBoxChangedEvent = true;

                    Text = String.Empty;
                    ForeColor = System.Drawing.Color.Black;
                    Font = new Font(Font, FontStyle.Regular);

                    preventSearchTextBoxChangedEvent = false;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Puts the placeholder back when the user leaves the box empty, mirroring OnEnter.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            try
            {
                if (String.IsNullOrEmpty(Text))
                {
                    preventSearchTextBoxChangedEvent = true;

                    Text = searchText;
                    ForeColor = System.Drawing.Color.DarkGray;
                    Font = new Font(Font, FontStyle.Italic);

                    preventSearchTextBoxChangedEvent = false;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Runs on the UI thread after each 500 ms sleep. It applies the filter once the deadline
        /// has passed; otherwise it starts another sleep, so edits in between only extend the wait.
        /// </summary>
        private void waitForApplyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (DateTime.Now >= startApplyAfter)
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("{0}: Starting ApplyFilter.", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));

                    ApplyFilter();
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("{0}: startApplyAfter not diminished yet. Restarting wait.", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));

                    waitForApplyBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// The only work is the sleep, which sets the polling interval for the deadline check.
        /// </summary>
        private void waitForApplyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine(String.Format("{0}: {1}.waitForApplyBackgroundWorker starting.", DateTime.Now.ToString("hh:mm:ss.ffff"), this.Name));
                Thread.Sleep(500);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Acts only while real text is shown. WaitForApplyFilter is called explicitly because,
        /// when the box is unfocused, clearing Text makes OnTextChanged show the placeholder and
        /// skip scheduling the fetch.
        /// </summary>
        private void searchMagnifierPictureBox_Click(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(Text))
                {
                    if (!Text.Equals(searchText))
                    {
                        Text = String.Empty;
                        searchMagnifierPictureBox.Image = Resources.search_magnifier_18;
                        WaitForApplyFilter();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Swaps in the hover version of the x and an arrow cursor, but only while the icon works
        /// as a clear button.
        /// </summary>
        private void searchMagnifierPictureBox_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(Text))
                {
                    if (!Text.Equals(searchText))
                    {
                        searchMagnifierPictureBox.Image = Resources.x_hover_18;
                        searchMagnifierPictureBox.Cursor = Cursors.Arrow;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }

        /// <summary>
        /// Restores the plain x and the default cursor under the same condition as the hover
        /// handler.
        /// </summary>
        private void searchMagnifierPictureBox_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(Text))
                {
                    if (!Text.Equals(searchText))
                    {
                        searchMagnifierPictureBox.Image = Resources.x_18;
                        searchMagnifierPictureBox.Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, String.Empty);
            }
        }
    }
}

/*
 * Shows a search box over a template list and lets the user pick one template. Each keystroke only
 * moves a deadline forward; a waiting worker sleeps in 75 ms steps until that deadline has passed,
 * then starts the filter worker. The filter worker hands the fetch to the UI thread through
 * Invoke, where FetchData queries with the search text and rebinds the list. The needsRefetch
 * flag, shared by ApplyFilter, the fetch loop and the completion handler, turns requests that
 * arrive during a fetch into a later fetch. Nothing loads until the window handle exists, and
 * choosing an item closes the dialog with OK so the caller can read SelectedTemplate.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Summary description for OpenTemplateFromDmsForm.
    /// </summary>
    public partial class OpenTemplateFromDmsForm : System.Windows.Forms.Form, 
                                                   IDocumentManager                                             
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public OpenTemplateFromDmsForm()
        {
            // Must run first, because the lines below set okButton text and wire
            // dmsTemplatesList1, both created inside InitializeComponent.
            this.InitializeComponent();

            this.Icon = UtilityBase.Current.ApplicationIcon;
            this.Text = string.Format(
                Resources.WindowNameFormat,
                UtilityBase.Current.ApplicationName,
                DataContext.Current.Translations.fenladex_open_template_from_dms_form);

            this.okButton.Text = DataContext.Current.Translations.fenladex_ok_button;

            // Two workers: applyFilterBackgroundWorker runs fetches, waitForApplyBackgroundWorker
            // only provides the typing pause; both are started solely by the methods below.
            this.applyFilterBackgroundWorker = new BackgroundWorker();
            this.applyFilterBackgroundWorker.DoWork += new DoWorkEventHandler(this.applyFilterBackgroundWorker_DoWork);
            this.applyFilterBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.applyFilterBackgroundWorker_RunWorkerCompleted);

            this.waitForApplyBackgroundWorker = new BackgroundWorker();
            this.waitForApplyBackgroundWorker.DoWork += new DoWorkEventHandler(this.waitForApplyBackgroundWorker_DoWork);
            this.waitForApplyBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.waitForApplyBackgroundWorker_RunWorkerCompleted);

            // The first fetch is started from HandleCreated, because ApplyFilter refuses to start
            // without a handle and Invoke in the fetch worker needs one.
            this.HandleCreated += new EventHandler(this.OpenTemplateFromDmsForm_HandleCreated);

            this.dmsTemplatesList1.ItemSelected += new ItemSelectedEventHandler<FenladexQuerytoolTemplatesREntity>(this.dmsTemplatesList1_ItemSelected);

            // The form passes itself, which is valid because it implements IDocumentManager.
            this.dmsTemplatesList1.Initialize(this);
        }
        #endregion // Constructors

        /// <summary>
        /// Raised by FetchData after every successful rebind of the list, on the UI thread.
        /// </summary>
        public event EventHandler NumberOfRecordsChanged;

        /// <summary>
        /// Retrieves the selected datarow.
        /// </summary>
        public FenladexQuerytoolTemplatesREntity SelectedTemplate
        {
            get
            {
                // Returns whatever row the list holds as selected; callers read it after
                // ShowDialog has returned OK.
                return this.dmsTemplatesList1.SelectedRow;
            }
        }

        private void dmsTemplatesList1_ItemSelected(
            object sender, ItemSelectedEventArgs<FenladexQuerytoolTemplatesREntity> e)
        {
            // Setting DialogResult before Close makes a modal ShowDialog return OK, the same
            // result the OK button gives.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void OpenTemplateFromDmsForm_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                // Binding an empty collection first gives the list a data source before Activate
                // and before the first fetch has finished.
                this.dmsTemplatesList1.SetDataSource(new FenladexQuerytoolTemplatesRCollection(), null);
                this.dmsTemplatesList1.Activate();

                // The search box is still empty here, so this first fetch adds no search
                // condition.
                this.ApplyFilter();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Debounce deadline: each keystroke sets it 75 ms ahead, and the wait loop applies the
        /// filter only once the current time has reached it.
        /// </summary>
        private System.DateTime startApplyAfter;

        private BackgroundWorker waitForApplyBackgroundWorker;
        private BackgroundWorker applyFilterBackgroundWorker;
        /// <summary>
        /// Set when a fetch is requested while another is running or no handle exists; cleared at
        /// the start of each pass of the fetch loop.
        /// </summary>
        private bool needsRefetch;

        private void WaitForApplyFilter()
        {
            try
            {
                // The deadline moves even when the wait worker is busy; that running wait then
                // finds the later deadline on completion and waits again, so only a pause in
                // typing triggers a fetch.
                this.startApplyAfter = DateTime.Now.AddMilliseconds(75);

                // If the wait thread isn't already busy, than wait in another thread.
                if (!this.waitForApplyBackgroundWorker.IsBusy && this.IsHandleCreated)
                {
                    this.waitForApplyBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} {1}: Wait background thread for filtering still busy on start new",
                                                  DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                                  this.Name));
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void ApplyFilter()
        {
            try
            {
                // If the filter thread isn't already busy, than apply the filter in another thread.
                if (!this.applyFilterBackgroundWorker.IsBusy && this.IsHandleCreated)
                {
                    // At most one run of the filter worker exists at a time; a second request is
                    // recorded in needsRefetch instead of starting another.
                    this.applyFilterBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} {1}: Filter background thread for filtering still busy on start new",
                                                  DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                                  this.Name));

                    // The running fetch loop, or the worker's completion handler, sees this flag
                    // and fetches again with the current search text, so text typed during a
                    // fetch is not lost.
                    this.needsRefetch = true;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void FetchData()
        {
            try
            {
                Trace.WriteLine(string.Format("{0} {1}: Fetching data start",
                                              DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                              this.Name));

                // Example: search text "ab<c" becomes the value "%ab_c%"; an empty box adds no
                // condition, so the query is unrestricted.
                var filter = new Draritix.Data.FilterObject();
                if (!string.IsNullOrEmpty(
                    this.dct_searchTextBox.Text))
                {
                    filter.Add(FenladexQuerytoolTemplatesRFields.Current.dct_search,
                               Draritix.Data.CompareOperator.Contains,
                               string.Format("%{0}%",
                                             this.dct_searchTextBox.Text.Replace('<', '_')),
                               null,
                               Draritix.Data.LogicalOperator.And,
                               Draritix.Data.EquationOperation.None);
                }

                // Only the fields the list reports as default are requested.
                filter.SelectFields = this.dmsTemplatesList1.GetDefaultFields();

                var results =
                    DataContext.Current
                               .FenladexQuerytoolTemplatesRFactory
                               .FetchMulti(filter,
                                           true,
                                           0,
                                           true);

                // The list's data source is replaced, not appended to, so rows from an earlier
                // search do not remain.
                this.dmsTemplatesList1.SetDataSource(results, null);

                if (this.NumberOfRecordsChanged != null)
                {
                    this.NumberOfRecordsChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // A failed fetch is reported and swallowed here, so the caller's loop still checks
                // needsRefetch and the worker completes normally.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void applyFilterBackgroundWorker_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Trace.WriteLine(
                    string.Format(
                        "{0} {1}: Background thread fetching data ended",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        this.Name));

                // This handler runs on the UI thread after the worker ends; a request that arrived
                // after the fetch loop exited starts a fresh run here.
                if (this.needsRefetch)
                {
                    this.ApplyFilter();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void applyFilterBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodInvoker actualInvoker = null;

            try
            {
                // DoWork runs on a worker thread, so anything touching controls must go through
                // Invoke, which needs the handle checked here.
                if (this.IsHandleCreated)
                {
                    if (actualInvoker == null)
                    {
                        actualInvoker = delegate
                                        {
                                            // Clearing the flag before each fetch means a request
                                            // recorded during that fetch causes one more pass with
                                            // the text current at that time.
                                            do
                                            {
                                                this.needsRefetch = false;

                                                this.FetchData();

                                                if (this.needsRefetch)
                                                {
                                                    Trace.WriteLine(
                                                        string.Format(
                                                            "{0} {1}: Refetching records in another run",
                                                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                                            this.Name));
                                                }
                                            } while (this.needsRefetch);
                                        };
                    }

                    // Invoke runs the loop on the UI thread and blocks this worker until it
                    // returns, so the worker stays busy for the whole loop.
                    object result = this.Invoke(actualInvoker);
                }
                else
                {
                    // With no handle nothing is fetched; the flag keeps the request for the
                    // completion handler.
                    this.needsRefetch = true;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void waitForApplyBackgroundWorker_RunWorkerCompleted(
            object sender,
            RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Example: a key at 0 ms sets the deadline to 75; another key at 50 ms moves it to
                // 125; the wait ending near 75 ms is early and restarts, and the one ending near
                // 150 ms applies the filter.
                if (DateTime.Now >= startApplyAfter)
                {
                    Trace.WriteLine(
                        string.Format(
                            "{0} {1}: Wait background thread for filtering pauze expired",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            this.Name));

                    ApplyFilter();
                }
                else
                {
                    Trace.WriteLine(
                        string.Format(
                            "{0} {1}: Wait background thread for filtering still waiting; starting new wait loop",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            this.Name));

                    // Restarting from the completion handler is allowed because the worker is no
                    // longer busy at this point.
                    this.waitForApplyBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void waitForApplyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Sleeping here, on the worker thread, keeps the UI responsive during the pause;
                // the 75 ms matches the step used for the deadline in WaitForApplyFilter.
                Trace.WriteLine(
                    string.Format(
                        "{0} {1}: Wait background thread for filtering",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        this.Name));

                // Wait a period in one go.
                System.Threading.Thread.Sleep(75);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void dct_searchTextBox_TextChanged(object sender, EventArgs e)
        {
            // Every change goes through the debounce instead of fetching directly, so fast typing
            // does not start one query per keystroke.
            this.WaitForApplyFilter();
        }

        #region IDocumentForm Members

        public System.Windows.Forms.StatusStrip StatusStrip
        {
            get
            {
                // The form has no status strip, so callers of this member receive null.
                return null;
            }
        }

        public System.Windows.Forms.ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                // Same panel as BottomToolStripPanel: the bottom strip of toolStripContainer1
                // serves as the default.
                return this.toolStripContainer1.BottomToolStripPanel;
            }
        }


        public System.Windows.Forms.ToolStripPanel BottomToolStripPanel
        {
            get
            {
                return this.toolStripContainer1.BottomToolStripPanel;
            }
        }

        public System.Windows.Forms.ToolStripPanel LeftToolStripPanel
        {
            get
            {
                return this.toolStripContainer1.LeftToolStripPanel;
            }
        }

        public System.Windows.Forms.ToolStripPanel RightToolStripPanel
        {
            get
            {
                return this.toolStripContainer1.RightToolStripPanel;
            }
        }

        public System.Windows.Forms.ToolStripPanel TopToolStripPanel
        {
            get
            {
                return this.toolStripContainer1.TopToolStripPanel;
            }
        }

        public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                // No content panel is exposed; callers receive null even though
                // toolStripContainer1 has one.
                return null;
            }
        }

        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

        /// <summary>
        /// Empty, and the GlobalState overload forwards here, so refresh requests leave the list as
        /// it is; only search text changes refetch data.
        /// </summary>
        public void RefreshContent()
        {
        }

        #endregion

    }
}

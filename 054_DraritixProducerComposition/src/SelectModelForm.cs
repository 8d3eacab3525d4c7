/*
 * Shows a searchable list of composition models and lets the user pick one, closing with an OK
 * result when a row is chosen in the list or the Select button is pressed. Typing in the search
 * box is debounced by a refresh worker that only sleeps. It then hands off to a repaint worker,
 * which marshals the actual query onto the UI thread. The query filters on the search text,
 * reloads the list and raises NumberOfRecordsChanged. Two shared fields, refreshTime and
 * doRepaint, coordinate the two workers so that requests arriving while one is busy are not lost.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// A form which allows the user to select a composition model.
    /// </summary>
    public partial class SelectModelForm : Form, Draritix.Producer.Windows.Forms.IDocumentManager
    {
        public SelectModelForm()
        {
            InitializeComponent();

            // The designer sets a fixed title and button caption; these lines replace them with
            // the application icon and translated texts at run time.
            this.Icon = Utility.Current.ApplicationIcon;
            this.Text = string.Format(
                Properties.Resources.WindowNameFormat,
                Utility.Current.ApplicationName,
                DataContext.Current.Translations.fenladex_composition_select_model_form);
            this.selectButton.Text = DataContext.Current.Translations.fenladex_ok_button;

            // Both workers are created here rather than in the designer, and their completion
            // handlers run back on the UI thread because the workers are started from it.
            backgroundWorkerRefresh = new BackgroundWorker();
            backgroundWorkerRefresh.DoWork += new DoWorkEventHandler(this.backgroundWorkerRefresh_DoWork);
            backgroundWorkerRefresh.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorkerRefresh_RunWorkerCompleted);

            backgroundWorkerRepaint = new BackgroundWorker();
            backgroundWorkerRepaint.DoWork += new DoWorkEventHandler(this.backgroundWorkerRepaint_DoWork);
            backgroundWorkerRepaint.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorkerRepaint_RunWorkerCompleted);

            this.HandleCreated += new EventHandler(this.WindowOnHandleCreated);
            this.selectableTableExplorer.ItemSelected += this.SelectableObjectList_OnSelected;

            // Perform after event handler has been set.
            this.selectableTableExplorer.Initialize(this);
        }

        /// <summary>
        /// Backing delegate for NumberOfRecordsChanged, updated only through the compare-and-swap
        /// loops in the event accessors.
        /// </summary>
        private EventHandler numberOfRecordsChanged;

        /// <summary>
        /// Earliest time at which the debounced refresh may run; each keystroke pushes it 500 ms
        /// past the moment of typing.
        /// </summary>
        private DateTime refreshTime;

        private BackgroundWorker backgroundWorkerRefresh;

        private BackgroundWorker backgroundWorkerRepaint;

        /// <summary>
        /// Set when a refresh was asked for but the repaint worker was busy or the handle did not
        /// exist yet, so that another pass is made later.
        /// </summary>
        private bool doRepaint;
        
        public event EventHandler NumberOfRecordsChanged 
        {
            add
            {
                // Lock-free add: combine into a new delegate and publish it only if the field
                // still holds the value read; if another thread changed it meanwhile,
                // CompareExchange returns that newer value and the loop retries on it.
                EventHandler numberOfRecordsChangedNew = this.numberOfRecordsChanged;
                EventHandler numberOfRecordsChangedBefore;

                do
                {
                    numberOfRecordsChangedBefore = numberOfRecordsChangedNew;
                    var numberOfRecordsChangedAfter = (EventHandler)Delegate.Combine(numberOfRecordsChangedBefore, value);
                    numberOfRecordsChangedNew       = System.Threading.Interlocked.CompareExchange(ref this.numberOfRecordsChanged, numberOfRecordsChangedAfter, numberOfRecordsChangedBefore);

                } while (numberOfRecordsChangedNew != numberOfRecordsChangedBefore);
            }
            remove
            {
                // Same retry pattern as add, using Delegate.Remove; removing a handler that is not
                // subscribed leaves the list unchanged and the loop ends after one pass.
                EventHandler numberOfRecordsChangedNew = this.numberOfRecordsChanged;
                EventHandler numberOfRecordsChangedBefore;

                do
                {
                    numberOfRecordsChangedBefore = numberOfRecordsChangedNew;
                    var numberOfRecordsChangedAfter = (EventHandler)Delegate.Remove(numberOfRecordsChangedBefore,value);
                    numberOfRecordsChangedNew       = System.Threading.Interlocked.CompareExchange(ref this.numberOfRecordsChanged, numberOfRecordsChangedAfter, numberOfRecordsChangedBefore);

                } while (numberOfRecordsChangedNew != numberOfRecordsChangedBefore);
            }
        }

        public FenladexCompositionModelsREntity SelectedModel
        {
            get
            {
                return this.selectableTableExplorer.SelectedRow;
            }
        }

        /// <summary>
        /// Choosing a row in the list has the same effect as the Select button: the form closes
        /// with OK and the caller reads SelectedModel.
        /// </summary>
        private void SelectableObjectList_OnSelected(object sender, ItemSelectedEventArgs<FenladexCompositionModelsREntity> e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        #region Form

        private void WindowOnHandleCreated(object sender, EventArgs e)
        {
            try
            {
                // An empty collection is bound first so the list has a data source before the
                // first real query replaces it.
                this.selectableTableExplorer.SetDataSource(new FenladexCompositionModelsRCollection(), null);
                this.selectableTableExplorer.Activate(); // To enable shortcut keys.

                this.RefreshCore();
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Debounce entry point. If the refresh worker is already sleeping, only refreshTime moves;
        /// the running worker's completion handler sees the later time and sleeps again instead of
        /// refreshing.
        /// </summary>
        private void RequestRefresh()
        {
            try
            {
                refreshTime = DateTime.Now.AddMilliseconds(500); // Wait some time for more keyboard entries.

                if (backgroundWorkerRefresh.IsBusy || !this.IsHandleCreated)
                {
                    Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Refresh still active."));
                    return;
                }

                backgroundWorkerRefresh.RunWorkerAsync();
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void RefreshCore()
        {
            try
            {
                // When a repaint is already under way, the request is recorded in doRepaint
                // instead of being dropped; the running pass or its completion handler picks it
                // up.
                if (backgroundWorkerRepaint.IsBusy || !this.IsHandleCreated)
                {
                    Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Repaint still active."));
                    this.doRepaint = true;
                    return;
                }

                this.backgroundWorkerRepaint.RunWorkerAsync();
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void PerformRefresh()
        {
            try
            {
                Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Starting refresh."));

                // Builds the query from scratch on every pass, so an empty search box yields an
                // unfiltered fetch.
                FilterObject filterObject = new FilterObject();

                if (!string.IsNullOrEmpty(searchTextBox.Text))
                {
                    // Wraps the text in SQL LIKE wildcards and treats * as a wildcard too, e.g.
                    // typing ab*c gives the pattern %ab%c%.
                    filterObject.Add(FenladexCompositionModelsRFields.Current.dct_search, CompareOperator.Like, string.Format("%{0}%", searchTextBox.Text.Replace('*', '%')));
                }

                // Restricts the fetched columns to the ones the list shows by default.
                filterObject.SelectFields = this.selectableTableExplorer.GetDefaultFields();

                FenladexCompositionModelsRCollection resultSet = DataContext.Current.FenladexCompositionModelsRFactory.FetchMulti(filterObject);
                this.selectableTableExplorer.SetDataSource(resultSet, null);

                // Raised after the list has been rebound, and on the UI thread, because
                // PerformRefresh runs inside the repaint worker's Invoke.
                if (this.numberOfRecordsChanged != null)
                {
                    this.numberOfRecordsChanged(this, EventArgs.Empty);
                }

            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void backgroundWorkerRepaint_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Background update completed."));

                // A request that arrived after the loop ended still needs a pass.
                if (this.doRepaint)
                {
                    this.RefreshCore();
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Runs on a worker thread but does no data work itself: it blocks until the UI thread has
        /// run the refresh loop through Invoke. If the handle is missing, Invoke cannot be used, so
        /// the request is only flagged for a later pass.
        /// </summary>
        private void backgroundWorkerRepaint_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodInvoker methodInvoker = null;

            try
            {
                if (this.IsHandleCreated)
                {
                    methodInvoker = delegate
                    {
                        // The flag is cleared before each pass so that a request recorded during
                        // PerformRefresh causes exactly one more pass instead of being lost.
                        do
                        {
                            this.doRepaint = false;

                            this.PerformRefresh();

                            if (this.doRepaint)
                            {
                                Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Doing another one."));
                            }

                        } while (this.doRepaint);
                    };

                    this.Invoke(methodInvoker);
                }
                else
                {
                    this.doRepaint = true;
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Finishes one debounce cycle. Example: a key at t=0 sets refreshTime to 0.5 s and the
        /// worker wakes at about 1.0 s, so the refresh runs. Another key at 0.8 s moves refreshTime
        /// to 1.3 s; at the 1.0 s wake-up it is too early, so the worker sleeps again and the
        /// refresh runs at about 2.0 s.
        /// </summary>
        private void backgroundWorkerRefresh_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (DateTime.Now >= refreshTime)
                {
                    Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Reexecuting refresh."));

                    this.RefreshCore();
                }
                else
                {
                    Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Sleeping to victim the miss."));

                    // Restarting the worker from its own completion handler is possible because
                    // IsBusy is already false at this point.
                    this.backgroundWorkerRefresh.RunWorkerAsync();
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void backgroundWorkerRefresh_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format(LoggerControl.TraceFormat, DateTime.Now.GetTimeWithMilliseconds(), this.Name, "Sleeping to capture miss or prepare update."));

                // Fixed one-second wait; the debounce delay therefore varies between about 1 and 2
                // seconds, depending on when the last key was pressed relative to the sleep.
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            this.RequestRefresh();
        }

        #endregion

        /// <summary>
        /// Enables the escape key to close the current form.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape closes without setting a dialog result, so the caller does not get the OK
            // result that the Select button or a chosen row produces; returning true stops further
            // key processing.
            switch (keyData)
            {
                case Keys.Escape:
                    this.Close();
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        #region IDocumentManager implementation

        /// <summary>
        /// This form has no status strip, so callers of the document manager interface get null
        /// here.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Tool strips added through the default panel are docked at the bottom of the container.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                return this.toolStripContainerMain.BottomToolStripPanel;
            }
        }

        public ToolStripPanel BottomToolStripPanel 
        { 
            get
            {
                return this.toolStripContainerMain.BottomToolStripPanel;
            }
        }
    
        public ToolStripPanel LeftToolStripPanel
        { 
            get
            {
                return this.toolStripContainerMain.LeftToolStripPanel;
            }
        }

        public ToolStripPanel RightToolStripPanel
        {
            get
            {
                return this.toolStripContainerMain.RightToolStripPanel;
            }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get
            {
                return this.toolStripContainerMain.TopToolStripPanel;
            }
        }

        /// <summary>
        /// Null even though the container has a content panel; callers get no content panel from
        /// this form.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                return null;
            }
        }

        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            try
            {
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        #endregion
    }
}

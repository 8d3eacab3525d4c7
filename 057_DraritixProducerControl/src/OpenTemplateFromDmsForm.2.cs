using System;
using System.ComponentModel;
using System.Windows.Forms;

using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Control.Properties;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Dialog to search and open a template from the document management system.
    /// </summary>
    public partial class OpenTemplateFromDmsForm : AdvancedForm, IDocumentManager
    {
        /// <summary>
        /// Indicates a refetch is needed.
        /// </summary>
        private bool needsRefetch;

        /// <summary>
        /// The menu name for the dialog.
        /// </summary>
        private const string CfaMenuName = "fenladex_control_open_template";

        /// <summary>
        /// Scheduled refresh time; refresh is needed until refresh begins.
        /// </summary>
        private DateTime scheduledRefreshTime;

        /// <summary>
        /// Background worker to enhance responsiveness.
        /// </summary>
        private BackgroundWorker loadWorker;

        /// <summary>
        /// Background worker to enhance responsiveness.
        /// </summary>
        private BackgroundWorker waitWorker;

        /// <summary>
        /// Handler for notification of changed data collections.
        /// </summary>
        public event EventHandler NumberOfRecordsChanged;


        /// <summary>
        /// Initializes a new instance of this object.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        public OpenTemplateFromDmsForm(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
            // Function access is checked first, before any control or worker is created.
            Utility.Current.CheckFormFunctionAccess(owner, executionOptions, CfaMenuName);

            InitializeComponent();

            Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

            Text = StringifyFormat.FormatSafe(Resources.WindowNameFormat, ApplicationHelper.GetApplicationName(owner, executionOptions), DataContext.Current.Translations.fenladex_open_template_from_dms_form);

            okButton.Text = DataContext.Current.Translations.fenladex_open;

            loadWorker = new BackgroundWorker();
            loadWorker.DoWork += loadWorker_DoWork;
            loadWorker.RunWorkerCompleted += loadWorker_RunWorkerCompleted;

            waitWorker = new BackgroundWorker();
            waitWorker.DoWork += waitWorker_DoWork;
            waitWorker.RunWorkerCompleted += waitWorker_RunWorkerCompleted;

            // The first load waits for the handle, because both DisplayTemplates and the load
            // worker need IsHandleCreated to be true.
            HandleCreated += DoSetupCollection;
            dmsTemplatesList1.ItemSelected += dmsTemplatesList1_ItemSelected;

            // The list is given this form as its document manager, so it can use the tool strip
            // panels exposed below.
            dmsTemplatesList1.Initialize(this);
        }

        /// <summary>
        /// Gets the selected template.
        /// </summary>
        public FenladexControlTemplatesREntity SelectedTemplate
        {
            // This reads the list's current row and keeps no copy of its own.
            get { return dmsTemplatesList1.SelectedRow; }
        }

        /// <summary>
        /// Opens the template.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void dmsTemplatesList1_ItemSelected(object sender, Draritix.Producer.Windows.Forms.ItemSelectedEventArgs<FenladexControlTemplatesREntity> e)
        {
            // DialogResult is set before Close so the caller sees OK. The selection stays readable
            // through SelectedTemplate after the dialog closes.
            DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// Fires when the control is shown for the first time, including handle creation.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void DoSetupCollection(object sender, EventArgs e)
        {
            try
            {
                // An empty collection gives the list a data source before it is activated and
                // before the first background fetch completes.
                dmsTemplatesList1.SetDataSource(new FenladexControlTemplatesRCollection(), null);

                dmsTemplatesList1.Activate();

                // This first call goes through the same worker path as later refreshes, so it also
                // has no filter while the search box is empty.
                DisplayTemplates();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Starts refresh of guide contents.
        /// </summary>
        private void RefreshProducerContentAsync()
        {
            try
            {
                // This moves the deadline forward even when a wait is already running, because the
                // running wait checks this value when it completes.
                scheduledRefreshTime = DateTime.UtcNow.AddMilliseconds(1000);

                // Only one wait runs at a time. Typing during a wait just pushes the deadline.
                if (!waitWorker.IsBusy && (IsHandleCreated))
                {
                    waitWorker.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{Name}: already waiting. Update timer.", "itgenotm009");
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Refreshes the collection of templates.
        /// </summary>
        private void DisplayTemplates()
        {
            try
            {
                if (!loadWorker.IsBusy && (IsHandleCreated))
                {
                    loadWorker.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Action skipped!"}", "itgenotm010");

                    // A load is already running, so the flag is set to make the running DoLoad
                    // loop fetch once more instead of starting a second worker.
                    needsRefetch = true;
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Loads the collection of templates.
        /// </summary>
        private void LoadTemplates(GlobalState gs, ExecutionOptions eo)
        {
            try
            {
                DraritixTrace.WriteLine(gs, eo, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Start fetch!"}", "itgenotm011");

                var fetchBundle = new QueryObject();

                // An empty search text adds no filter, so every template is fetched.
                if (!String.IsNullOrEmpty(dct_searchTextBox.Text))
                {
                    // Spaces become wildcards, so the words must appear in the given order with
                    // anything between them. Example: "tax form" becomes "%tax%form%", which
                    // matches "tax return form".
                    fetchBundle.AddFilter(gs, eo, FenladexControlTemplatesRFields.Current.dct_search, CompareOperator.Like, StringifyFormat.FormatSafe("%{0}%", dct_searchTextBox.Text.Replace(' ', '%')));
                }

                // Only the list's default fields are selected, which keeps the fetch limited to
                // what the list shows.
                fetchBundle.SelectFields = dmsTemplatesList1.GetDefaultFields();

                FenladexControlTemplatesRCollection result = DataContext.Current.FenladexControlTemplatesRFactory.FetchMulti(gs, eo, fetchBundle, false, 0, true);

                dmsTemplatesList1.SetDataSource(result, null);

                // Listeners are told only after the new data source is in place, so they see the
                // updated record count.
                if (NumberOfRecordsChanged != null) NumberOfRecordsChanged(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(gs, eo, null, e);
            }
        }

        /// <summary>
        /// Loads the templates, repeating while a refetch was requested meanwhile.
        /// </summary>
        private void DoLoad()
        {
            do
            {
                // The flag is cleared before each fetch, so only a request raised during this
                // fetch causes another pass.
                needsRefetch = false;

                LoadTemplates(owner, executionOptions);

                // If a load was requested while this one ran, the loop fetches again so the list
                // reflects the latest search text.
                if (needsRefetch)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Needs refetch..."}", "itgenotm013");
                }
            }
            while (needsRefetch);
        }

        /// <summary>
        /// Fires after loading is done in the background.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void loadWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Worker completed..."}", "itgenotm012");

                // A load requested after DoLoad returned is started here, once the worker is free.
                if (needsRefetch)
                {
                    DisplayTemplates();
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Must be done in background to hide progress dialog on screen
        /// which might be slow due to throttling.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void loadWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                if (IsHandleCreated)
                {
                    // The fetch and the list update run on the UI thread through Invoke. This
                    // worker thread only blocks until DoLoad returns. Invoke needs the window
                    // handle, hence the check above.
                    Invoke(new MethodInvoker(DoLoad));
                }
                else
                {
                    // Without a handle nothing can be marshalled to the UI thread, so the load is
                    // only recorded as still pending.
                    needsRefetch = true;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }


        /// <summary>
        /// Fires after waiting is done.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void waitWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The pause restarts on each keystroke: the wait loop fetches only once a full
                // second has passed since the last change. Example: keys at 0 ms and 600 ms set
                // the deadline to 1600 ms. The first sleep ends near 1000 ms, before the deadline,
                // so it waits again. The second ends near 2000 ms, past the deadline, so the fetch
                // starts.
                if (DateTime.UtcNow > scheduledRefreshTime)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Waiting done. Apply filter..."}", "itgenotm014");

                    DisplayTemplates();
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Waiting done. Keep waiting..."}", "itgenotm015");

                    // A BackgroundWorker is no longer busy once its completed handler runs, so it
                    // can be restarted here to sleep another second.
                    waitWorker.RunWorkerAsync();
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }


        /// <summary>
        /// Must be done in background to hide progress dialog on screen
        /// which might be slow due to throttling.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event parameters.</param>
        private void waitWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"{DateTime.UtcNow.ToString("hh:mm:ss.fff")} | {Name} | {"Start waiting..."}", "itgenotm016");

                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Handler for changed search text.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Argument with event information.</param>
        private void dct_searchTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshProducerContentAsync();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Statusstrip is not yet shown anywhere.
        /// </summary>
        /// <returns>null</returns>
        public StatusStrip StatusStrip
        {
            // No status strip exists, so callers get null.
            get { return null; }
        }

        /// <summary>
        /// Provides the default.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            // The default panel is the bottom panel of the container.
            get { return toolStripContainer1.BottomToolStripPanel; }
        }

        /// <summary>
        /// Provides the default.
        /// </summary>
        public ToolStripPanel BottomToolStripPanel
        {
            get { return toolStripContainer1.BottomToolStripPanel; }
        }

        /// <summary>
        /// Provides the default.
        /// </summary>
        public ToolStripPanel LeftToolStripPanel
        {
            get { return toolStripContainer1.LeftToolStripPanel; }
        }

        /// <summary>
        /// Provides the default.
        /// </summary>
        public ToolStripPanel RightToolStripPanel
        {
            get { return toolStripContainer1.RightToolStripPanel; }
        }

        /// <summary>
        /// Provides the default.
        /// </summary>
        public ToolStripPanel TopToolStripPanel
        {
            get { return toolStripContainer1.TopToolStripPanel; }
        }

        /// <summary>
        /// No content panel is provided.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            // The container's content panel holds the dialog's own controls and is not offered
            // here.
            get { return null; }
        }

        /// <summary>
        /// Dummy.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // nothing
        }
    }
}

/*
 * Shows a dialog that lists composition templates fetched from the DMS for the current
 * application, and narrows the list as the user types in the search box. Typing is debounced: each
 * change pushes a deadline 500 ms ahead, and a worker that only sleeps 200 ms keeps restarting
 * until that deadline has passed, then asks for a fetch. The fetch runs through a second worker
 * that marshals ReadData onto the UI thread with Invoke. A repeat flag makes the fetch run again
 * if another one was requested meanwhile. Selecting an item or pressing Open closes the dialog
 * with OK, and SelectedTemplate then gives the chosen row.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using Draritix.Producer.Composition.Properties;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// A dialog to search and open an item from the DMS.
    /// </summary>
    public partial class OpenTemplateFromDmsForm : Form, Draritix.Producer.Windows.Forms.IDocumentManager
    {
        /// <summary>
        /// Occurs when the search result has been loaded.
        /// </summary>
        public event EventHandler NumberOfRecordsChanged;

        /// <summary>
        /// Deadline for the debounce: the time of the latest search-text change plus 500 ms. The
        /// read worker keeps sleeping until this time has passed.
        /// </summary>
        private DateTime m_lastChangeTime;
        /// <summary>
        /// Its work is only a 200 ms sleep, so it serves as a polling timer for the debounce.
        /// </summary>
        private BackgroundWorker m_readDmsTimer;
        /// <summary>
        /// Worker that runs the actual DMS fetch, by invoking ReadData on the UI thread.
        /// </summary>
        private BackgroundWorker m_filterTimer;
        /// <summary>
        /// Set when a fetch is requested while the filter worker cannot start. The loop in OnDoWork
        /// checks it after each ReadData and fetches again while it is set.
        /// </summary>
        private bool m_repeatDefaultFilterTimerWorker;

        /// <summary>
        /// Record of the selected template.
        /// </summary>
        public FenladexCompositionTemplatesREntity SelectedTemplate
        {
            // Reads the list's current selection. Both the Open button and item selection close
            // the dialog with OK, so callers read this after ShowDialog returns OK.
            get
            {
                return m_dmsTemplatesList.SelectedRow;
            }
        }

        private void OnSelectedItemChanged(object sender, ItemSelectedEventArgs<FenladexCompositionTemplatesREntity> e)
        {
            // DialogResult is set before Close, so the caller of ShowDialog sees OK rather than
            // the result a plain close would give.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpenTemplateFromDmsForm()
        {
            InitializeComponent();

            Icon = Utility.Current.ApplicationIcon;
            // The window title is built from a resource format string, the application name and a
            // translated caption.
            Text = string.Format(Resources.WindowNameFormat, Utility.Current.ApplicationName, DataContext.Current.Translations.fenladex_open_template_from_dms_form);
            m_openButton.Text = DataContext.Current.Translations.fenladex_open;

            m_filterTimer = new BackgroundWorker();
            m_filterTimer.DoWork += OnDoWork;
            m_filterTimer.RunWorkerCompleted += OnRunWorkerCompleted;

            m_readDmsTimer = new BackgroundWorker();
            m_readDmsTimer.DoWork += OnReadDmsWork;
            m_readDmsTimer.RunWorkerCompleted += OnReadDmsRunWorkerCompleted;
            
            // The first fetch waits for handle creation because both ReadDmsData and OnDoWork
            // refuse to run until IsHandleCreated is true.
            HandleCreated += OnHandleCreated;

            m_dmsTemplatesList.ItemSelected += OnSelectedItemChanged;
            m_dmsTemplatesList.Initialize(this);
        }

        private void OnHandleCreated(object sender, EventArgs e)
        {
            try
            {
                // An empty collection is bound first, so the list has a data source before the
                // asynchronous fetch replaces it.
                m_dmsTemplatesList.SetDataSource(new FenladexCompositionTemplatesRCollection());
                m_dmsTemplatesList.Activate();
                // With the search box still empty, this first fetch lists every template filtered
                // only by application code.
                ReadDmsData();
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Starts the timer to read the DMS data.
        /// </summary>
        private void StartReadDmsTimer()
        {            
            try
            {
                // Update last change time.
                m_lastChangeTime = DateTime.Now.AddMilliseconds(500);
                
                // Only start worker if is not busy.
                if (!m_readDmsTimer.IsBusy && IsHandleCreated)
                {
                    m_readDmsTimer.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0}: [{1}] - Read DMS worker thread busy.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
                }
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }


        /// <summary>
        /// Read the DMS data.
        /// </summary>
        private void ReadDmsData()
        {
            try
            {
                // Only start if is not busy and handle is created.
                if (!m_filterTimer.IsBusy && IsHandleCreated)
                {
                    // Started from the UI thread, so its completion is raised back on the UI
                    // thread.
                    m_filterTimer.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0}: [{1}] - Default filter timer thread busy.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
                    // Records that a fetch is still owed. The loop in OnDoWork checks this flag
                    // after each ReadData.
                    m_repeatDefaultFilterTimerWorker = true;
                }
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Read the data from the DMS.
        /// </summary>
        private void ReadData()
        {
            try
            {
                Trace.WriteLine(string.Format("{0}: [{1}] - Started reading DMS data.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));

                FilterObject filter = new FilterObject();

                // Only templates whose application code equals the current VSTO application name
                // are fetched.
                filter.Add(FenladexCompositionTemplatesRFields.Current.content_appl_code,
                    CompareOperator.Equals,
                    Utility.Current.VstoApplicationName);

                if (!string.IsNullOrEmpty(m_searchTextBox.Text))
                {
                    // Spaces become pipes and the text is wrapped in "%|...|%". For example,
                    // "sales letter" gives "%|sales|letter|%".
                    filter.Add(FenladexCompositionTemplatesRFields.Current.dct_search,
                        CompareOperator.Contains,
                        string.Format("%|{0}|%",
                        m_searchTextBox.Text.Replace(' ', '|')));
                }

                // Only the fields the list displays by default are fetched.
                filter.SelectFields = m_dmsTemplatesList.GetDefaultFields();

                // Caching is disabled, so every search queries the DMS again.
                FenladexCompositionTemplatesRCollection results = DataContext.Current.FenladexCompositionTemplatesRFactory.FetchMulti(
                    filter,
                    false /* No Cache */,
                    0,
                    false);

                // Replaces the list's data with the new results.
                m_dmsTemplatesList.SetDataSource(results);

                // Raised only after the new results are bound. The null check skips raising the
                // event when nothing has subscribed.
                if (NumberOfRecordsChanged != null)
                {
                    NumberOfRecordsChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Only traces the completion, because the fetch itself already finished on the UI thread
        /// inside OnDoWork.
        /// </summary>
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format("{0}: [{1}] - Fetch DMS background thread completed.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread, but ReadData reads the search box and rebinds the list, so it
        /// must run on the UI thread. Invoke is synchronous, so the worker stays busy for the whole
        /// fetch. Any ReadDmsData call during that time sets the repeat flag instead of starting a
        /// second fetch.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            MethodInvoker invoker = null;
            
            try
            {
                if (IsHandleCreated)
                {
                    // Can only be called from UI thread.
                    invoker = delegate
                    {
                        // The flag is cleared before each ReadData, so only requests made during
                        // that fetch cause another pass. Each pass reads the current search text.
                        do
                        {
                            m_repeatDefaultFilterTimerWorker = false;
                            ReadData();

                            if (m_repeatDefaultFilterTimerWorker)
                            {
                                Trace.WriteLine(string.Format("{0}: [{1}] - Repeat reading DMS data.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
                            }
                        }
                        while (m_repeatDefaultFilterTimerWorker);
                    };
                    Invoke(invoker);
                }
                else
                {
                    // Without a window handle nothing can be invoked, so the request is only
                    // recorded in the flag.
                    m_repeatDefaultFilterTimerWorker = true;
                }
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Raised on the UI thread, because the worker was started there by StartReadDmsTimer or by
        /// this handler.
        /// </summary>
        private void OnReadDmsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (DateTime.Now < m_lastChangeTime)
                {
                    Trace.WriteLine(string.Format("{0}: [{1}] - Read DMS background thread completed, last change time requires restart delay.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
                    // Restarting here is allowed because the worker has finished and is no longer
                    // busy. The wait therefore continues in 200 ms steps until the deadline
                    // passes.
                    m_readDmsTimer.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0}: [{1}] - Read DMS background thread completed, starting fetch timer.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
                    // The deadline has passed, so the debounced fetch is requested.
                    ReadDmsData();
                }
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void OnReadDmsWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format("{0}: [{1}] - Sleep a while in DMS timer thread.", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name));
                // The 200 ms sleep is the step at which the debounce deadline is checked.
                System.Threading.Thread.Sleep(200);
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }
        
        private void OnSearchTextBoxTextChanged(object sender, EventArgs e)
        {
            // Every keystroke moves the debounce deadline. A fetch follows only after typing
            // pauses.
            StartReadDmsTimer();
        }

        /// <summary>
        /// Close form when escape key is hit.<br/>
        /// Make sure that the KeyPreview property is set to true.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch(keyData)
            {
                // Escape closes the dialog without setting DialogResult to OK.
                case Keys.Escape:
                    {
                        Close();
                        // Returning true marks the key as handled, so the base class does not
                        // process it.
                        return true;
                    }
            }
            // All other keys keep the standard dialog key handling.
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Reference to the status strip; this form has none.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Reference to the default tool strip panel.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                // The default panel is the bottom panel, the same object BottomToolStripPanel
                // returns, so tool strips added to the default appear below the list.
                return this.m_toolStripContainer.BottomToolStripPanel;
            }
        }

        /// <summary>
        /// Reference to the bottom tool strip panel.
        /// </summary>
        public ToolStripPanel BottomToolStripPanel
        {
            get
            {
                return this.m_toolStripContainer.BottomToolStripPanel;
            }
        }

        /// <summary>
        /// Reference to the left tool strip panel.
        /// </summary>
        public ToolStripPanel LeftToolStripPanel
        {
            get
            {
                return this.m_toolStripContainer.LeftToolStripPanel;
            }
        }

        /// <summary>
        /// Reference to the right tool strip panel.
        /// </summary>
        public ToolStripPanel RightToolStripPanel
        {
            get
            {
                return this.m_toolStripContainer.RightToolStripPanel;
            }
        }

        /// <summary>
        /// Reference to the top tool strip panel.
        /// </summary>
        public ToolStripPanel TopToolStripPanel
        {
            get
            {
                return this.m_toolStripContainer.TopToolStripPanel;
            }
        }

        /// <summary>
        /// Reference to the content tool strip panel; this form has none.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Refresh content of grid.
        /// </summary>
        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            try
            {
            }
            catch (Exception ex)
            {
                bool displayed = Utility.Current.HandleUnexpectedException(ex);
            }
        }
    }
}

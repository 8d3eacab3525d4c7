/*
 * Shows a searchable list of control templates loaded from the database and closes with OK once
 * the user picks one, which SelectedTemplate then returns. Typing in the search box starts a
 * debounce: a background worker sleeps in passes until a deadline, pushed forward by each
 * keystroke, has passed, and then starts the fetch worker. The fetch worker runs a loop on the UI
 * thread that builds a LIKE filter from the search text, loads the matching templates into the
 * list and raises NumberOfRecordsChanged. The loop repeats while a flag shows another fetch was
 * requested. Both workers start only once the window handle exists, and the first fetch runs as
 * soon as the handle is created.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using AboutDialogs;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Action = System.Action;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// A form to open a template from the database.
    /// </summary>
    public class OpenTemplateFromDmsForm : Form, Draritix.Windows.Forms.IDocumentManager
    {
        /// <summary>
        /// Debounce delay: each search keystroke sets the fetch deadline to now plus this many
        /// milliseconds. Loaded once when the type is initialized.
        /// </summary>
        private static readonly double refreshDataTimerInMs = AboutDialogs.ResourceBlob.ReadDouble(23592);
        /// <summary>
        /// Length of one sleep pass of the debounce worker. The deadline is checked only at the end
        /// of a pass, so a fetch can start up to one pass after the deadline.
        /// </summary>
        private static readonly int writeSleepTimerInMs = AboutDialogs.ResourceBlob.ReadInt32(23688);

        private DmsTemplatesList            _templateList;
        private Button                      _openButton;
        private ToolStripContainer          _toolStripContainer;
        private TextBox                     _searchBox;
        private PictureBox                  _searchPictureBox;

        /// <summary>
        /// Event triggered when the number of available templates are refreshed in the <see cref="DmsTemplatesList" />.
        /// </summary>
        public event EventHandler NumberOfRecordsChanged;

        /// <summary>
        /// Gets the selected template, if any.
        /// </summary>
        public FenladexControlTemplatesREntity SelectedTemplate
        {
            get
            {
                // Reads the list's current row, so it is meaningful after the form has closed with
                // OK following a selection.
                return _templateList.SelectedRow;
            }
        }

        /// <summary>
        /// Create an instance of the <see cref="OpenTemplateFromDmsForm" />.
        /// </summary>
        public OpenTemplateFromDmsForm()
        {
            // Must run first, because every control field used below is created here.
            InitializeComponent();
            this.Icon = Utility.Current.ApplicationIcon;

            Text = String.Format(Resources2.WindowNameFormat, Utility.Current.ApplicationName, DataContext.Current.Translations.fenladex_open_template_from_dms_form);

            _openButton.Text = DataContext.Current.Translations.fenladex_open;

            _readBackgroundWorker = new BackgroundWorker();
            // The worker stored as the read worker runs the sleep handler, and its completion
            // handler decides whether to fetch or sleep again.
            _readBackgroundWorker.DoWork += _writeBackgroundWorker_DoWork;
            _readBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_dataBackgroundWorker_RunWorkerCompleted);

            _writeBackgroundWorker = new BackgroundWorker();
            // The worker stored as the write worker runs the fetch loop, and its completion
            // handler restarts the fetch if a request is still pending.
            _writeBackgroundWorker.DoWork +=
                _dataBackgroundWorker_DoWork;
            _writeBackgroundWorker.RunWorkerCompleted += 
                new RunWorkerCompletedEventHandler(_writeBackgroundWorker_RunWorkerCompleted);

            // The first fetch waits for handle creation because both workers refuse to start, and
            // Invoke cannot marshal, until the handle exists.
            this.HandleCreated += new EventHandler(OpenXmlSheetFromDmsForm_HandleCreated);

            _templateList.ItemSelected += new Producer.Windows.Forms.ItemSelectedEventHandler<FenladexControlTemplatesREntity>(_templateList_ItemSelected);

            // Passes the form itself, which implements IDocumentManager and supplies the tool
            // strip panels below.
            _templateList.Initialize(this);
        }

        void _templateList_ItemSelected(object sender, ItemSelectedEventArgs<FenladexControlTemplatesREntity> e)
        {
            // Selecting an item ends the dialog with OK, the same result the Open button gives
            // through its designer-set DialogResult.
            DialogResult = DialogResult.OK;
            Close();
        }

        void OpenXmlSheetFromDmsForm_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                // Gives the list an empty source so it has data to show before the first fetch
                // completes.
                _templateList.SetDataSource(new FenladexControlTemplatesRCollection(), BusinessObjectManager.EmptyInstance);
                _templateList.Activate();

                StartWriteQueryTemplates();
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void RefreshReadData()
        {
            try
            {                             
                // Every keystroke moves the deadline, even when the worker is already sleeping.
                // With a delay D and a sleep pass S, typing at time 0 and again at 150 ms moves
                // the deadline to 150 + D, and the fetch starts at the end of the first sleep pass
                // after that.
                _refreshDataDateTimeAfter = DateTime.Now.AddMilliseconds(refreshDataTimerInMs);

                if (!_readBackgroundWorker.IsBusy && this.IsHandleCreated)
                {
                    // Starts one sleep pass. A keystroke during a pass only updates the deadline,
                    // which that pass's completion handler then reads.
                    _readBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0}: {1} busy background processing - refresh skipped", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void StartWriteQueryTemplates()
        {
            try
            {
                // When a fetch is already running, the request is recorded in the flag so that the
                // fetch loop or the write completion handler fetches again with the newer text.
                if (!_writeBackgroundWorker.IsBusy && this.IsHandleCreated)
                {
                    _writeBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0}: {1} busy background processing - refresh skipped", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));

                    _busyWriteQueriesTemplates = true;
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void DoWriteQueryTemplates()
        {
            try
            {
                Trace.WriteLine(string.Format("{0}: {1} retrieving data", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));

                FilterObject filterObject = new FilterObject();
                
                // Empty search text adds no condition, so every template is fetched.
                if (!string.IsNullOrEmpty(_searchBox.Text))
                {
                    // Spaces become wildcards, so "sales report" becomes "%sales%report%", which
                    // matches both words in that order with anything between them.
                    filterObject.Add(FenladexControlTemplatesRFields.Current.dct_search, CompareOperator.Like, string.Format("%{0}%", _searchBox.Text.Replace(' ', '%')));
                }

                filterObject.SelectFields = _templateList.GetDefaultFields();

                var templates = DataContext.Current.FenladexControlTemplatesRFactory.FetchMulti(filterObject);

                // Replaces the list's data with the fresh result, discarding the previous result.
                _templateList.SetDataSource(templates, Producer.BusinessObjectManager.EmptyInstance);

                if (NumberOfRecordsChanged != null)
                {
                    NumberOfRecordsChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void _writeBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format("{0}: {1} write background working completed.", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));

                // A request made after the fetch loop ended but before this completion still needs a fetch.
                if (_busyWriteQueriesTemplates)
                {
                    StartWriteQueryTemplates();
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void _dataBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodInvoker methodInvoker = () =>
            {
                do
                {
                    // Cleared before each pass so that only a request arriving during this pass
                    // causes another one.
                    _busyWriteQueriesTemplates = false;
                    
                    DoWriteQueryTemplates();

                    if (_busyWriteQueriesTemplates)
                    {
                        Trace.WriteLine(string.Format("{0}: {1} new query requested, retrieving data again", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));
                    }
                }
                while (_busyWriteQueriesTemplates);
            };

            try
            {
                // Invoke blocks the worker thread until the loop finishes on the UI thread, where
                // reading the search box and setting the list's data is allowed. Without a handle
                // the pending request is dropped.
                if (this.IsHandleCreated)
                    this.Invoke(methodInvoker);
                else
                    _busyWriteQueriesTemplates = false;
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void _dataBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The deadline has passed only if no keystroke arrived during the last debounce
                // interval.
                if (DateTime.Now > _refreshDataDateTimeAfter)
                {
                    Trace.WriteLine(string.Format("{0}: {1} background working completed, rerunning", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));

                    StartWriteQueryTemplates();
                }
                else
                {
                    Trace.WriteLine(string.Format("{0}: {1} background working completed; waiting for new data", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));

                    // No IsBusy check is needed, because the worker has finished its pass when
                    // this handler runs. Sleeping again lets later keystrokes keep delaying the
                    // fetch.
                    _readBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void _writeBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Trace.WriteLine(string.Format("{0}: {1} write sleep", DateTime.Now.ToString("HH:mm:ss.fff"), this.Name));

                // Runs on the worker thread, so the form keeps responding while it waits.
                Thread.Sleep(writeSleepTimerInMs);
            }
            catch (Exception exception)
            {
                Utility.Current.HandleUnexpectedException(exception);
            }
        }

        void _searchBox_TextChanged(object sender, EventArgs e)
        {
            RefreshReadData();
        }

        #region Overrides of ContainerControl

        protected override bool ProcessDialogKey(Keys keyData)
        {            
            // Escape closes the form, and returning true stops the key from being processed
            // further.
            if (keyData == Keys.Escape)
            {
                this.Close();

                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        #endregion


        /// <summary>
        /// Gets the <see cref="StatusStrip"/> of the document.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get
            {
                // The document has no status strip, so callers receive null.
                return null;
            }
        }

        /// <summary>
        /// Tool strips placed without a chosen side go to the bottom panel.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                return _toolStripContainer.BottomToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the bottom ToolStripPanel.
        /// </summary>
        public ToolStripPanel BottomToolStripPanel
        {
            get
            {
                return _toolStripContainer.BottomToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the left ToolStripPanel.
        /// </summary>
        public ToolStripPanel LeftToolStripPanel
        {
            get
            {
                return _toolStripContainer.LeftToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the right ToolStripPanel.
        /// </summary>
        public ToolStripPanel RightToolStripPanel
        {
            get
            {
                return _toolStripContainer.RightToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the top ToolStripPanel.
        /// </summary>
        public ToolStripPanel TopToolStripPanel
        {
            get
            {
                return _toolStripContainer.TopToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the <see cref="ToolStripContentPanel"/> of the document.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                // Content stays in the tool strip container's own content panel, which is not
                // exposed here, so callers receive null.
                return null;
            }
        }

        public void RefreshContent()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls and their layout. The search box TextChanged handler that drives the
        /// debounce is wired here, and so is the Open button's OK dialog result.
        /// </summary>
        private void InitializeComponent()
        {
            this._openButton = new System.Windows.Forms.Button();
            this._templateList = new Draritix.Producer.Control.DmsTemplatesList();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._searchPictureBox = new System.Windows.Forms.PictureBox();
            this._searchBox = new System.Windows.Forms.TextBox();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._searchPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _openButton
            // 
            this._openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._openButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._openButton.Location = new System.Drawing.Point(549, 879);
            this._openButton.Name = "_openButton";
            this._openButton.Size = new System.Drawing.Size(80, 24);
            this._openButton.TabIndex = 0;
            this._openButton.Text = "Open";
            this._openButton.UseVisualStyleBackColor = true;
            // 
            // _dmsTemplatesList
            // 
            this._templateList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._templateList.Location = new System.Drawing.Point(14, 31);
            this._templateList.Name = "_dmsTemplatesList";
            this._templateList.Size = new System.Drawing.Size(615, 840);
            this._templateList.TabIndex = 1;
            // 
            // _toolStripContainer
            // 
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._searchPictureBox);
            this._toolStripContainer.ContentPanel.Controls.Add(this._searchBox);
            this._toolStripContainer.ContentPanel.Controls.Add(this._openButton);
            this._toolStripContainer.ContentPanel.Controls.Add(this._templateList);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(639, 916);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(639, 916);
            this._toolStripContainer.TabIndex = 2;
            this._toolStripContainer.Text = "_toolStripContainer";
            // 
            // _searchPictureBox
            // 
            this._searchPictureBox.Image = global::AboutDialogs.Resources2.search_magnifier_18;
            this._searchPictureBox.Location = new System.Drawing.Point(17, 7);
            this._searchPictureBox.Name = "_searchPictureBox";
            this._searchPictureBox.Size = new System.Drawing.Size(15, 18);
            this._searchPictureBox.TabIndex = 3;
            this._searchPictureBox.TabStop = false;
            // 
            // _searchBox
            // 
            this._searchBox.Location = new System.Drawing.Point(48, 5);
            this._searchBox.Name = "_searchBox";
            this._searchBox.Size = new System.Drawing.Size(293, 20);
            this._searchBox.TabIndex = 2;
            this._searchBox.TextChanged += new System.EventHandler(this._searchBox_TextChanged);
            // 
            // OpenXmlSheetFromDmsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 916);
            this.Controls.Add(this._toolStripContainer);
            this.Name = "OpenXmlSheetFromDmsForm";
            this.Text = "Open template from database";
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._searchPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set when a fetch is requested while one is running. The fetch loop clears it before each
        /// pass, and the loop and the write completion handler check it afterwards to fetch again.
        /// </summary>
        private bool _busyWriteQueriesTemplates;
        /// <summary>
        /// Earliest time a debounced fetch may start. RefreshReadData sets it, and the read
        /// completion handler compares against it.
        /// </summary>
        private DateTime _refreshDataDateTimeAfter;
        /// <summary>
        /// Runs the sleep passes of the search debounce.
        /// </summary>
        private BackgroundWorker _readBackgroundWorker;
        /// <summary>
        /// Runs the fetch loop that loads templates into the list.
        /// </summary>
        private BackgroundWorker _writeBackgroundWorker;
    }
}

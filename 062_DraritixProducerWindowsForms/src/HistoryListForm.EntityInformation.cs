/*
 * Shows a collection as it stood at a reporting moment the user picks. The constructor checks
 * access to the history function and fails if it is denied, then builds the controls and sets the
 * icon, title and button text. SetDataSource stores the collection and a list control, then places
 * a fresh copy of that list in the panel showing the current collection. The fetch button clones
 * the collection's query, sets its point in time, fetches through the factory and loads the result
 * into that copy, so SetDataSource must run first. RefreshContent is passed to the original list
 * control, not to the copy on screen.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Specifies the history list form.
    /// </summary>
    public class HistoryListForm<C, E, F, EF, R, EI> : AdvancedForm, IDocumentManager
        where C : EntityCollectionBase<E>, new()
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<E>, new()
    {
        /// <summary>
        /// Collection whose query is cloned for each fetch, so the historical list uses the same
        /// query as the current one.
        /// </summary>
        private C m_collection;

        /// <summary>
        /// Source list; it supplies the fresh copy and receives RefreshContent calls, but is never
        /// added to this form.
        /// </summary>
        private ListBase<C, E, F, EF, R, EI> m_listBase;
        /// <summary>
        /// The copy shown in the panel; each fetch replaces its data source.
        /// </summary>
        private ListBase<C, E, F, EF, R, EI> m_historyListBase;

        /// <summary>
        /// Indicates the function identifier.
        /// </summary>
        private const string FUNCTION_CODE = "fenladex_history";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private AdvancedLabel chooseAPointInTimeLabel;
        private System.Windows.Forms.Panel historyListBasePanel;
        /// <summary>
        /// Holds the reporting moment, editable down to the second; a future value makes the fetch
        /// do nothing.
        /// </summary>
        private System.Windows.Forms.DateTimePicker pointInTimeDateTimePicker;
        private System.Windows.Forms.Button fetchDatePointInTimeButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryListForm"/> class.
        /// </summary>
        /// <param name="parentOwner">The parent owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        public HistoryListForm(GlobalState parentOwner, ExecutionOptions executionOptions)
            : base(parentOwner, executionOptions)
        {
            // access check (crash on error)
            UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, FUNCTION_CODE);

            // The controls must exist before the statements below overwrite designer defaults such
            // as the button text "<<get>>".
            InitializeComponent();

            // Specify icons and title.
            Icon = WindowsUIHelper.ConvertImageToIcon(
                owner,
                executionOptions,
                Resources.history_32,
                nameof(Resources.history_32));

            Text = GenericUIHelper.FormatWindowTitle(
                owner,
                executionOptions,
                DataContext.Current.Translations.fenladex_history_form);

            fetchDatePointInTimeButton.Text = DataContext.Current.Translations.fenladex_get_data;
        }

        /// <summary>
        /// Data source for the control.
        /// </summary>
        /// <param name="collection">Collection to show.</param>
        /// <param name="listBase">Control in which to show it.</param>
        public void SetDataSource(
            C collection,
            ListBase<C, E, F, EF, R, EI> listBase)
        {
            m_collection = collection;
            m_listBase   = listBase;
            // The title carries no entity or collection part and is formatted the same way as in
            // the constructor.
            Text = GenericUIHelper.FormatWindowTitle(
                owner,
                executionOptions,
                DataContext.Current.Translations.fenladex_history_form);

            // The current collection is shown at once, before any point in time has been fetched.
            UpdateListBasedOnPointInTime();
        }

        /// <summary>
        /// Redetermines the list based on the current point in time selected.
        /// </summary>
        private void UpdateListBasedOnPointInTime()
        {
            // The panel hosts a copy made by FreshCopy rather than the list passed in, which stays
            // with its own parent.
            ListBase<C, E, F, EF, R, EI> historyListBase =
                m_listBase
                    .FreshCopy();

            m_historyListBase = historyListBase;

            // Show detail page.
            historyListBase.Dock = System.Windows.Forms.DockStyle.Fill;

            // Clearing first means the panel holds only this copy when SetDataSource is called
            // again.
            historyListBasePanel.Controls.Clear();
            historyListBasePanel.Controls.Add(historyListBase);

            // Set before Initialize, which receives this form as the IDocumentManager that exposes
            // the tool strip panels below.
            historyListBase.PreventAddToolbars = true;

            // The order is data first, then initialize with this form as host, then activate.
            historyListBase.SetDataSource(m_collection, null);
            historyListBase.Initialize(this);
            historyListBase.Activate();
        }

        /// <summary>
        /// Handles retrieval of the point in time.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void HandleFetchPointInTimeButtonClick(
            object    sender,
            EventArgs e)
        {
            try
            {
                // The picker value is compared with local DateTime.Now; a future moment returns
                // without fetching.
                DateTime pointInTime = pointInTimeDateTimePicker.Value;

                if (pointInTime > DateTime.Now)
                {
                    return;
                }

                // Query the current collection as of the point in time.
                QueryObject queryObject = m_collection.QueryObject.Clone(owner, executionOptions);

                // PointInTime is set on the clone, so the shown collection's own query keeps its
                // value and every fetch starts from it.
                queryObject.PointInTime = pointInTime;

                // as C turns a result of another type into null, which is then passed on as the
                // list's data source.
                C fetchedCollection =
                    m_collection.Factory.FetchMulti(
                        owner, executionOptions, queryObject, false, 0, true) as C;

                // Only the copy's data changes; m_collection stays the current collection used as
                // the base for the next fetch.
                m_historyListBase.SetDataSource(fetchedCollection, null);
            }
            catch (Exception exc)
            {
                // Any failure in the fetch or the display goes to the central handler instead of
                // escaping the click event.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exc);
            }
        }

        #region IDocumentManager implementation

        /// <summary>
        /// Gets a System.Windows.Forms.ToolStripPanel positioned along the bottom
        /// edge of the system.Windows.Forms.ToolStripContainer.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel BottomToolStripPanel
        {
            get
            {
                return toolStripContainer1.BottomToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the default System.Windows.Forms.ToolStripPanel.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                // The default panel is the top one, read through the interface property.
                return ((IDocumentManager)this).TopToolStripPanel;
            }
        }

        /// <summary>
        /// Gets a System.Windows.Forms.ToolStripPanel positioned along the left edge
        /// of the system.Windows.Forms.ToolStripContainer.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel LeftToolStripPanel
        {
            get
            {
                return toolStripContainer1.LeftToolStripPanel;
            }
        }

        /// <summary>
        /// Refreshes the content.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Refresh current.
            m_listBase?.RefreshContent(owner, executionOptions);
        }


        /// <summary>
        /// Gets a System.Windows.Forms.ToolStripPanel positioned along the right
        /// edge of the system.Windows.Forms.ToolStripContainer.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel RightToolStripPanel
        {
            get
            {
                return toolStripContainer1.RightToolStripPanel;
            }
        }

        /// <summary>
        /// Gets the System.Windows.Forms.StatusStrip.
        /// </summary>
        public System.Windows.Forms.StatusStrip? StatusStrip
        {
            get
            {
                return statusStrip1;
            }
        }

        /// <summary>
        /// Gets the System.Windows.Forms.ToolStripContentPanel.
        /// </summary>
        public System.Windows.Forms.ToolStripContentPanel? ToolStripContentPanel
        {
            get
            {
                // No content panel is exposed, even though toolStripContainer1 has one; callers
                // get null.
                return null;
            }
        }

        /// <summary>
        /// Gets a System.Windows.Forms.ToolStripPanel positioned along the top edge
        /// of the system.Windows.Forms.ToolStripContainer.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel TopToolStripPanel
        {
            get
            {
                return toolStripContainer1.TopToolStripPanel;
            }
        }

        #endregion

        /// <summary>
        /// Releases resources.
        /// </summary>
        /// <param name="disposing">Indicates resources must be disposed by this invocation.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it exists; the base disposal
            // runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            fetchDatePointInTimeButton = new System.Windows.Forms.Button();
            pointInTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
            chooseAPointInTimeLabel = new AdvancedLabel();
            historyListBasePanel = new System.Windows.Forms.Panel();
            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            SuspendLayout();
            //
            // toolStripContainer1
            //
            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            toolStripContainer1.ContentPanel.Controls.Add(fetchDatePointInTimeButton);
            toolStripContainer1.ContentPanel.Controls.Add(pointInTimeDateTimePicker);
            toolStripContainer1.ContentPanel.Controls.Add(chooseAPointInTimeLabel);
            toolStripContainer1.ContentPanel.Controls.Add(historyListBasePanel);
            toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(842, 376);
            toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new System.Drawing.Size(842, 423);
            toolStripContainer1.TabIndex = 0;
            toolStripContainer1.Text = "toolStripContainer1";
            //
            // statusStrip1
            //
            statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            statusStrip1.Location = new System.Drawing.Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(842, 22);
            statusStrip1.TabIndex = 0;
            //
            // fetchDatePointInTimeButton
            //
            fetchDatePointInTimeButton.Location = new System.Drawing.Point(379, 4);
            fetchDatePointInTimeButton.Name = "fetchDatePointInTimeButton";
            fetchDatePointInTimeButton.Size = new System.Drawing.Size(150, 23);
            fetchDatePointInTimeButton.TabIndex = 3;
            fetchDatePointInTimeButton.Text = "<<get>>";
            fetchDatePointInTimeButton.UseVisualStyleBackColor = true;
            fetchDatePointInTimeButton.Click += HandleFetchPointInTimeButtonClick;
            //
            // pointInTimeDateTimePicker
            //
            pointInTimeDateTimePicker.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            pointInTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            pointInTimeDateTimePicker.Location = new System.Drawing.Point(229, 7);
            pointInTimeDateTimePicker.Name = "pointInTimeDateTimePicker";
            pointInTimeDateTimePicker.Size = new System.Drawing.Size(144, 20);
            pointInTimeDateTimePicker.TabIndex = 2;
            //
            // chooseAPointInTimeLabel
            //
            chooseAPointInTimeLabel.AutoSize = true;
            chooseAPointInTimeLabel.Location = new System.Drawing.Point(8, 12);
            chooseAPointInTimeLabel.Name = "chooseAPointInTimeLabel";
            chooseAPointInTimeLabel.Size = new System.Drawing.Size(129, 13);
            chooseAPointInTimeLabel.TabIndex = 1;
            chooseAPointInTimeLabel.Text = "{res:fenladex_reporting_date}";
            //
            // historyListBasePanel
            //
            historyListBasePanel.Anchor = System.Windows.Forms.AnchorStyles.Top
                                          | System.Windows.Forms.AnchorStyles.Bottom
                                          | System.Windows.Forms.AnchorStyles.Left
                                          | System.Windows.Forms.AnchorStyles.Right;
            historyListBasePanel.Location = new System.Drawing.Point(8, 46);
            historyListBasePanel.Name = "historyListBasePanel";
            historyListBasePanel.Size = new System.Drawing.Size(818, 298);
            historyListBasePanel.TabIndex = 0;
            //
            // HistoryListForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(842, 423);
            Controls.Add(toolStripContainer1);
            MinimumSize = new System.Drawing.Size(850, 450);
            Name = "HistoryListForm";
            Text = "HistoryListForm";
            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.ContentPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            ResumeLayout(false);
        }
    }
}

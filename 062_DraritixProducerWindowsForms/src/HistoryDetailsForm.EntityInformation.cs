/*
 * Shows one entity's data as it stood at a moment the user picks. The constructor checks access to
 * the history function and fails if it is denied, then builds the controls and sets the icon,
 * title and button text. Either public SetDataSource overload stores the entity and a source
 * control, adds the entity's natural key to the title, and puts a history control obtained from
 * that source into the panel, showing the current data. The fetch button queries the entity's
 * factory by primary key with a point in time and passes the result to that history control, so
 * SetDataSource must run first. The form also acts as the IDocumentManager for the hosted control,
 * exposing its tool strip panels and status strip.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Specifies the history details form.
    /// </summary>
    public class HistoryDetailsForm<C, E, F, EF, R, EI> : AdvancedForm, IDocumentManager
        where C : EntityCollectionBase<E>, new()
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<E>, new()
    {
        /// <summary>
        /// Entity passed to SetDataSource; the fetch handler reads its factory and its primary-key
        /// value from it.
        /// </summary>
        private E m_entity;
        /// <summary>
        /// Source control passed to SetDataSource; it is never placed in this form and only
        /// supplies the history control through RetrieveHistoryDetailsBase.
        /// </summary>
        private IHistoryDetailsControl<E> m_detailsBase;

        /// <summary>
        /// The history control now shown in the panel; each fetch replaces its data source with the
        /// entity read for the picked moment.
        /// </summary>
        private IHistoryDetailsControl<E> m_historyDetailsBase;

        /// <summary>
        /// Indicates the function identifier.
        /// </summary>
        private const string FUNCTION_CODE = "fenladex_history";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private AdvancedLabel chooseAPointInTimeLabel;
        private System.Windows.Forms.Panel historyDetailsBasePanel;
        /// <summary>
        /// Its value, read when the button is clicked, is the moment to query; the custom format
        /// lets the user edit it down to the second.
        /// </summary>
        private System.Windows.Forms.DateTimePicker pointInTimeDateTimePicker;
        private System.Windows.Forms.Button fetchDatePointInTimeButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryDetailsForm"/> class.
        /// </summary>
        /// <param name="parentOwner">The parent owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        public HistoryDetailsForm(GlobalState parentOwner, ExecutionOptions executionOptions)
            : base(parentOwner, executionOptions)
        {
            // access check (crash on error)
            UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, FUNCTION_CODE);

            // The controls must exist before the statements below, which replace designer defaults
            // such as the button text "<<get>>" with translated text.
            InitializeComponent();

            // Specify icons and title.
            Icon = WindowsUIHelper.ConvertImageToIcon(
                owner,
                executionOptions,
                Resources.history_32,
                nameof(Resources.history_32));

            // Title without an entity part; SetDataSource replaces it with one that adds the
            // entity's natural key value.
            Text = GenericUIHelper.FormatWindowTitle(
                owner,
                executionOptions,
                DataContext.Current.Translations.fenladex_history_form);

            fetchDatePointInTimeButton.Text = DataContext.Current.Translations.fenladex_get_data;
        }

        /// <summary>
        /// Data source for the control.
        /// </summary>
        /// <param name="entity">Entity to show.</param>
        /// <param name="detailsBase">Control in which to show it.</param>
        public void SetDataSource(
            E                                entity,
            DetailsBase<C, E, F, EF, R, EI> detailsBase)
        {
            // Both public overloads cast to IHistoryDetailsControl<E> so a single private method
            // serves details controls and property grids; the cast throws InvalidCastException if
            // the control does not implement that interface.
            SetDataSource(entity, (IHistoryDetailsControl<E>)detailsBase);
        }

        /// <summary>
        /// Data source for the control.
        /// </summary>
        /// <param name="entity">Entity to show.</param>
        /// <param name="propertyGrid">Control in which to show it.</param>
        public void SetDataSource(
            E                                      entity,
            PropertyGridBase<C, E, F, EF, R, EI> propertyGrid)
        {
            SetDataSource(entity, (IHistoryDetailsControl<E>)propertyGrid);
        }

        /// <summary>
        /// Data source for the control.
        /// </summary>
        /// <param name="entity">Entity to show.</param>
        /// <param name="detailsBase">Control in which to show it.</param>
        private void SetDataSource(
            E                         entity,
            IHistoryDetailsControl<E> detailsBase)
        {
            // Both fields are stored before the refresh below, which does nothing unless both are
            // set.
            m_entity     = entity;
            m_detailsBase = detailsBase;
            Text = GenericUIHelper.FormatWindowTitle(
                owner,
                executionOptions,
                DataContext.Current.Translations.fenladex_history_form,
                entity.GetNaturalKeyValue(owner, executionOptions));

            // The current data is shown at once, before any point in time has been fetched.
            UpdateDetailsBasedOnPointInTime();
        }

        /// <summary>
        /// Redetermines the history details or property grid based on the current point in time selected.
        /// </summary>
        private void UpdateDetailsBasedOnPointInTime()
        {
            if (m_entity == null || m_detailsBase == null)
            {
                return;
            }

            // A new history control is requested on every call and kept in m_historyDetailsBase,
            // so later fetches update the control that is actually on screen.
            IHistoryDetailsControl<E> historyDetailsBase =
                m_detailsBase
                    .RetrieveHistoryDetailsBase();

            m_historyDetailsBase = historyDetailsBase;

            // Show detail page.
            historyDetailsBase.Control.Dock = System.Windows.Forms.DockStyle.Fill;

            // Clearing first means the panel holds only this control when SetDataSource is called
            // again.
            historyDetailsBasePanel.Controls.Clear();
            historyDetailsBasePanel.Controls.Add(historyDetailsBase.Control);

            // Set before Initialize, which receives this form as the IDocumentManager that exposes
            // the tool strip panels below.
            historyDetailsBase.PreventAddToolbars = true;

            // The order is data first, then initialize with this form as host, then activate.
            historyDetailsBase.SetDataSource(m_entity);
            historyDetailsBase.Initialize(this);
            historyDetailsBase.Activate();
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
                // without querying or changing what is shown.
                DateTime pointInTime = pointInTimeDateTimePicker.Value;

                if (pointInTime > DateTime.Now)
                {
                    return;
                }

                // Query the current entity as of the point in time.
                QueryObject queryObject = new QueryObject();

                // The filter is primary key equals this entity's current key value, so the query
                // can match only this entity's record.
                queryObject.AddFilter(
                    owner,
                    executionOptions,
                    m_entity.Factory.EntityFields.GetPrimaryKeyField(owner, executionOptions),
                    CompareOperator.Equals,
                    m_entity.GetFieldValue(owner, executionOptions, m_entity.Factory.EntityFields.GetPrimaryKeyField(owner, executionOptions)));

                // PointInTime asks the factory for the record as of the picked moment rather than
                // its current state.
                queryObject.PointInTime = pointInTime;

                // as E yields null both when nothing is found and when the result is not an E.
                E? fetchedPITEntity = m_entity.Factory.FetchSingle(owner, executionOptions, queryObject) as E;

                // With no record at that moment, a new entity created for pointInTime is shown
                // instead of leaving the previous values on screen.
                if (fetchedPITEntity == null)
                {
                    // Return an empty entity.
                    fetchedPITEntity = 
                        m_entity.Factory.CreateEntity(
                            owner,
                            executionOptions,
                            pointInTime) as E;
                }

                // If CreateEntity also returns something that is not an E, the display stays
                // unchanged.
                if (fetchedPITEntity != null)
                {
                    // The ?. skips the update when no history control has been placed yet.
                    m_historyDetailsBase?.SetDataSource(fetchedPITEntity);
                }
            }
            catch (Exception exc)
            {
                // Any failure in the query or the display goes to the central handler instead of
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
            // Nothing to do.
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
            historyDetailsBasePanel = new System.Windows.Forms.Panel();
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
            toolStripContainer1.ContentPanel.Controls.Add(historyDetailsBasePanel);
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
            chooseAPointInTimeLabel.Size = new System.Drawing.Size(123, 13);
            chooseAPointInTimeLabel.TabIndex = 1;
            chooseAPointInTimeLabel.Text = "{res:fenladex_point_in_time}";
            //
            // historyDetailsBasePanel
            //
            historyDetailsBasePanel.Anchor = System.Windows.Forms.AnchorStyles.Top
                                             | System.Windows.Forms.AnchorStyles.Bottom
                                             | System.Windows.Forms.AnchorStyles.Left
                                             | System.Windows.Forms.AnchorStyles.Right;
            historyDetailsBasePanel.Location = new System.Drawing.Point(8, 46);
            historyDetailsBasePanel.Name = "historyDetailsBasePanel";
            historyDetailsBasePanel.Size = new System.Drawing.Size(818, 298);
            historyDetailsBasePanel.TabIndex = 0;
            //
            // HistoryDetailsForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(842, 423);
            Controls.Add(toolStripContainer1);
            MinimumSize = new System.Drawing.Size(850, 450);
            Name = "HistoryDetailsForm";
            Text = "AuditForm";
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

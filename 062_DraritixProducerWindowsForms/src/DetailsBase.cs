/*
 * Shows one data entity read-only as a grid of labelled fields, optionally split into expandable
 * group boxes, together with a toolbar of actions, and keeps that view refreshed. A data source
 * comes in through SetDataSource, SetDataSourceRelation or SetDataSourceObject, and the Item
 * property turns it into an entity on demand by building a filter and fetching through the
 * factory. Activate rebuilds every child control and the toolbar when the first activation or a
 * data source change calls for it, then places the toolbar in the document manager's panel.
 * Deactivate takes the toolbar away again and marks the view inactive. RefreshContent marks the
 * source changed and activates again. It is reached from the refresh menu, from a timed cycle of
 * two background workers that post the refresh to the UI thread, from a language change and from
 * an edit form closed with OK.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using Draritix.Windows.Forms;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Security;
using Infragistics.Win.Printing;
using Draritix.Producer.Windows.Forms.Properties;
using System.Linq;
using System.Diagnostics;
using Infragistics.Win;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class DetailsBase<C, E, F, EF, R> : AdvancedControl
        , IDataSourceEntity<C, E, F, EF, R>
        , Draritix.Windows.Forms.IDocument
        , IDetailsBase
        , IGenericUIComponent
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : Draritix.Data.FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
    {
        #region Member variables

        /// <summary>
        /// Holds, for each group that is actually rendered, a grid indexed by column slot and row
        /// that the Resize handlers set up in Activate fill with the current height of each value
        /// control. Activate replaces the whole array on every rebuild and sizes it by the count of
        /// all group definitions. Slots for groups skipped by their show check therefore stay null.
        /// </summary>
        private int[][,] heightInfo;

        /// <summary>
        /// Only initialize panel at first invocation.
        /// </summary>
        private bool shouldInitialize;

        /// <summary>
        /// Data source has changed.
        /// </summary>
        private bool datasourceChanged;

        /// <summary>
        /// At least one initial data source was set.
        /// </summary>
        private bool datasourceSet;

        /// <summary>
        /// Form is activated.
        /// </summary>
        private bool isActivated;

        /// <summary>
        /// Created on the first rebuild and reused after that, with its items cleared and refilled
        /// on each rebuild. While the view is active it sits in the document manager's default tool
        /// strip panel; Deactivate and the start of each rebuild take it out again.
        /// </summary>
        private ToolStrip toolStrip;

        /// <summary>
        /// A new one is made on every rebuild, after the two background workers are created.
        /// RefreshInterval touches the workers only when this is non-null, so a non-null button
        /// also means the workers exist.
        /// </summary>
        private ToolStripSplitButton refreshToolStripButton;

        /// <summary>
        /// Disposed and replaced on every rebuild in Activate, together with the shared tooltip
        /// below.
        /// </summary>
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;

        /// <summary>
        /// One tooltip shared by every documented label. Each hover hides it before filling in new
        /// text, so only one documentation tip shows at a time.
        /// </summary>
        private Infragistics.Win.ToolTip toolTip;

        #endregion Member variables
        
        #region Constructor

        /// <summary>
        /// Stores the layout definitions and the function code; nothing is rendered until Activate
        /// runs. A null definition collection leaves the field unset, and Activate,
        /// GetDefaultFields and GetKeywords all read that field, so those calls need a non-null
        /// collection.
        /// </summary>
        public DetailsBase(DetailsCellDefinitionCollection cellDefinitions, string function)
            : base()
        {
            // Forces the first Activate to build the controls, run InitializeDocument and raise
            // TitleChanged, even when no data source change is pending.
            this.shouldInitialize = true;

            if (cellDefinitions != null)
            {
                // The control keeps the result of Clone, not the caller's collection, and Activate
                // may shorten field Width values on the collection it holds.
                this.cellDefinitions = cellDefinitions.Clone();
            }
            
            this.function = function;
            // Starts empty; buttons placed here are appended to the toolbar on each rebuild.
            this.customToolStripButtons = new ToolStripButtonCollection();

            // A handle created later lets a refresh that ApplyRefresh had to skip for lack of a
            // handle run after all; see DetailsBase_HandleCreated.
            this.HandleCreated += DetailsBase_HandleCreated;
        }

        #endregion Constructor

        #region  Events

        /// <summary>
        /// Raised by RefreshTitle after the first build and after each language change, so hosts
        /// can read Title again. Dispose drops all subscribers.
        /// </summary>
        public event TitleChangedEventHandler TitleChanged;

        /// <summary>
        /// Occures when data source changed.
        /// </summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Handles the global status notices that Activate subscribes to. A LanguageChanging notice
        /// only arms the languageChanged flag. The LanguageChanged notice that follows schedules
        /// RefreshContent on the UI thread, and the rebuild it causes clears the custom toolbar
        /// buttons, runs InitializeDocument and RefreshTitle again and resets the flag. Every path
        /// returns true, the path for a disposed control included.
        /// </summary>
        private bool DataContextProvider_StatusChange(
            object sender
          , StatusChangeEventArgs e)
        {
            // A disposed control ignores the notice and touches none of its state.
            if (this.IsDisposed)
            {
                return true;
            }

            switch (e.EventType)
            {
                case Draritix.Data.EventType.LanguageChanging:
                {
                    this.languageChanged = true;
                    break;
                }

                // Only a LanguageChanging followed by a LanguageChanged leads to a rebuild; a
                // LanguageChanged arriving on its own does nothing.
                case Draritix.Data.EventType.LanguageChanged:
                {
                    if (this.languageChanged)
                    {
                        // BeginInvoke needs a handle. Without one, the rebuild is skipped and the
                        // flag is cleared at once. Otherwise the rebuild clears it.
                        if (this.IsHandleCreated)
                        {
                            // The rebuild is posted rather than run here, so it happens on the
                            // control's own thread after this handler has returned.
                            this.BeginInvoke(
                                (Action)
                                delegate
                                {
                                    this.RefreshContent();
                                }
                                );
                        }
                        else
                        {
                            this.languageChanged = false;
                        }
                    }

                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// On disposal the data source is emptied and listeners are told one last time before they
        /// are cut loose. The control also leaves the shared status event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.entity = null;
                this.dataItem = null;

                // Raised before the subscribers are cleared below, so listeners still receive this
                // final change and see DataItem as null.
                OnDataSourceChanged();

                this.DataSourceChanged = null;
                this.TitleChanged = null;

                // DataContextProvider.Current is shared, and its event keeps a reference to this
                // control's handler. Unsubscribing here lets the disposed control be released and
                // stops notices from reaching it.
                Draritix.Data.DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;
            }

            base.Dispose(disposing);
        }

        #endregion Events

        #region Properties

        private string function;
        /// <summary>
        /// The function code names this view for privilege checks, add-in events, the help topic,
        /// the audit form and the report menu lookup. A null or empty code adds no reports button.
        /// </summary>
        public string Function
        {
            get
            {
                return this.function;
            }
            protected set 
            {
                this.function = value;
            }
        }

        /// <summary>
        /// Returning null or empty, as here, leaves the open-web button out of the toolbar. A
        /// derived view supplies a URL to get the button, and the user also needs the
        /// OpenWebFunction privilege.
        /// </summary>
        public virtual string WebUrl
        {
            get
            {
                return null;
            }
        }

        protected ToolStrip DefaultToolStrip
        {
            get { return this.toolStrip; }
        }

        /// <summary>
        /// When true, Activate still builds the toolbar but never places it in the document
        /// manager's panel.
        /// </summary>
        [DefaultValue(false)]
        public bool PreventAddToolbars { get; set; }

        /// <summary>
        /// The default fields as the contract of the newer screens takes them.
        /// </summary>
        DatabaseColumnList IDetailsBase.GetDefaultFields() => new DatabaseColumnList(GetDefaultFields());

        /// <summary>
        /// Method for returning visible fields.
        /// </summary>
        /// <returns>Return visible fields.</returns>
        public virtual List<EntityField> GetDefaultFields()
        {
            // Each column of the definitions is cast to EntityField. Item uses this list as the
            // SelectFields of its fetch, so it decides which columns are loaded for the entity.
            return this.cellDefinitions.GetFields().ConvertAll(column => (EntityField)column);
        }

        #endregion Properties

        /// <summary>
        /// Puts an already loaded entity in place, so Item returns it without a fetch. The relation
        /// is cleared and dataItem only keeps the extra value. Both change flags are set, so the
        /// next Activate rebuilds, and a view that is already active is rebuilt right away.
        /// </summary>
        public void SetDataSource(E entity, object dataItem = null)
        {
            try
            {
                this.entity = entity;
                this.dataItem = dataItem;
                this.relation = null;

                this.datasourceChanged = true;
                // datasourceSet is the precondition Activate checks. None of the shown code resets
                // it once any of the three setters has run.
                this.datasourceSet = true;

                // Listeners hear of the change before any rebuild starts, so at that point the old
                // controls are still in place.
                OnDataSourceChanged();

                // Only an active view rebuilds now. An inactive one rebuilds on its next Activate
                // because datasourceChanged stays set until a full rebuild completes.
                if (this.isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                // Failures, including any thrown by the rebuild, go to HandleUnexpectedException
                // and are not rethrown, so the caller gets no sign of them.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Leaves the entity unloaded and records a related entity plus the relation. Item later
        /// builds a filter that matches this view's entity to the related one through the
        /// relation's paired fields. The related entity goes into dataItem and the optional extra
        /// value into dataItem2.
        /// </summary>
        public void SetDataSourceRelation(IEntity entity, EntityRelation relation, object dataItem = null)
        {
            try
            {
                this.entity = null;
                this.dataItem = entity;
                this.relation = relation;
                this.dataItem2 = dataItem;

                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                if (this.isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Stores an arbitrary source object that Item later turns into a filter through
        /// ConvertDataItemToEntity. By default that conversion uses reflection on a
        /// ConvertDataRowToEntity method of the derived class.
        /// </summary>
        protected void SetDataSourceObject(object dataItem, object dataItem2 = null)
        {
            try
            {
                this.entity = null;
                this.dataItem = dataItem;
                this.relation = null;
                this.dataItem2 = dataItem2;

                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                if (this.isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private F factory;
        /// <summary>
        /// Created on first use through the new() constraint and reused after that for fetching,
        /// the title, keywords and the audit form.
        /// </summary>
        public F Factory
        {
            get
            {
                if (this.factory == null)
                {
                    this.factory = new F();
                }

                return this.factory;
            }
        }

        private E entity;

        private object dataItem;
        /// <summary>
        /// The raw source object: the related entity after SetDataSourceRelation, the given object
        /// after SetDataSourceObject, or the extra value after SetDataSource.
        /// </summary>
        public object DataItem
        {
            get 
            {
                return this.dataItem;
            }
        }

        private object dataItem2;

        private EntityRelation relation;
        public EntityRelation Relation
        {
            get
            {
                return this.relation;
            }
        }

        /// <summary>
        /// Resolves the data source to an entity on demand and caches it in entity. A directly set
        /// entity is returned as it is. Otherwise a filter is built from the relation or, failing
        /// that, from ConvertDataItemToEntity, limited to the default fields and fetched through
        /// the factory. With neither entity nor dataItem the result is null, and a fetch that
        /// returns null is tried again on the next read.
        /// </summary>
        public E Item
        {
            get
            {
                if (this.entity == null)
                {
                    if (this.dataItem != null)
                    {
                        FilterObject filter;

                        if (this.relation != null)
                        {
                            // The relation filter needs the related item to be an IEntity so its
                            // field values can be read. Anything else falls back to the conversion
                            // below.
                            var entityObj = dataItem as IEntity;

                            if (entityObj != null)
                            {
                                var fieldsTarget = this.relation.Target.Fields;
                                var fieldsSource = this.relation.Source.Fields;

                                // A relation where either side has no fields also falls back to
                                // the conversion.
                                if (fieldsTarget != null && fieldsTarget.Length > 0
                                    && fieldsSource != null && fieldsSource.Length > 0)
                                {
                                    filter = new FilterObject();

                                    // Fields are paired by index: target field i must equal the
                                    // related entity's value of source field i. With source fields
                                    // [a, b] and target fields [x, y], the filter is x equal to
                                    // the value of a and y equal to the value of b. The loop runs
                                    // over the target list, so the source list needs at least as
                                    // many entries.
                                    for (int i = 0; i < fieldsTarget.Length; i += 1)
                                    {
                                        var entityField = fieldsSource[i];

                                        filter.Add(
                                             fieldsTarget[i]
                                            , CompareOperator.Equals
                                            , entityObj.GetField(entityField));
                                    }
                                }
                                else
                                {
                                    filter = null;
                                }
                            }
                            else
                            {
                                filter = null;
                            }
                        }
                        else
                        {
                            filter = null;
                        }

                        // Also covers a relation whose item or fields did not allow a filter to be
                        // built.
                        if (filter == null)
                        {
                            filter = ConvertDataItemToEntity(dataItem);
                        }

                        // Neither route produced a filter, so the data source cannot be mapped to
                        // this view's entity type. The message names the concrete view type.
                        if (filter == null)
                        {
                            throw new Exception(string.Format(DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_entity_on_db, this.GetType().ToString()));
                        }

                        // Only the default fields are loaded, the same list the layout is built
                        // from.
                        filter.SelectFields = GetDefaultFields();

                        // The fetched entity is cached, so later reads and every field shown by
                        // Activate share this single fetch until a setter clears entity again.
                        this.entity = this.Factory.FetchSingle(filter);
                    }
                }

                return this.entity;
            }
        }

        /// <summary>
        /// Looks up, by reflection on the runtime type of this view, a public method named
        /// ConvertDataRowToEntity that takes one parameter matching the data item's runtime type,
        /// and calls it. Returns null for a null item, when no such method exists, or when the
        /// method's result is not a FilterObject. Derived classes can also override this method
        /// directly.
        /// </summary>
        protected virtual FilterObject ConvertDataItemToEntity(object dataItem)
        {
            if (dataItem == null)
            {
                return null;
            }

            var thisType = this.GetType();

            var converter = thisType.GetMethod("ConvertDataRowToEntity"
              , new Type[] { dataItem.GetType() });

            if (converter == null)
            {
                return null;
            }

            return converter.Invoke(this, new object[] { dataItem }) as FilterObject;
        }

        private ToolStripButtonCollection customToolStripButtons;
        /// <summary>
        /// Buttons here are appended on each rebuild after the delete button and before the reports
        /// menu. A language change clears the collection and then runs InitializeDocument again.
        /// </summary>
        public ToolStripButtonCollection CustomToolStripButtons
        {
            get
            {
                return this.customToolStripButtons;
            }
        }

        private DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs inside Activate's rebuild after the controls are built, on the first build and
        /// after each language change. It comes before RefreshTitle and before the toolbar is
        /// filled, so buttons added to CustomToolStripButtons here appear on that same build.
        /// </summary>
        protected virtual void InitializeDocument()
        {
            // Enable override.
        }

        /// <summary>
        /// Shows the view. It renews the status subscription, checks the data source, rebuilds
        /// controls and toolbar when shouldInitialize or datasourceChanged is set, and places the
        /// toolbar in the document manager. Without either flag only the toolbar placement runs, so
        /// activating again is cheap. A missing data source or a null Item ends in
        /// HandleUnexpectedException, not in an exception for the caller.
        /// </summary>
        public virtual void Activate()
        {
            try
            {
                // Every activation that follows a Deactivate renews the subscription to status
                // changes.
                if (!isActivated)
                {
                    this.firstLoad = true;
                }

                if (this.firstLoad)
                {
                    // Removing before adding keeps the handler from being attached twice when the
                    // view is activated again after Deactivate, which leaves the subscription in
                    // place.
                    Draritix.Data.DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;
                    Draritix.Data.DataContextProvider.Current.StatusChange += DataContextProvider_StatusChange;
                    this.firstLoad = false;
                }

                // Reading Item here may fetch from the store. The exception thrown here is caught
                // by the outer handler and reported.
                if (!this.datasourceSet || this.Item == null)
                {
                    throw new Exception(string.Format(DataContext.Current.Translations.fenladex_datasource_not_set_on_detailspanebase, this.GetType().ToString()));
                }

                // Add-in events bracket the rebuild: AfterLoadBaseDocumentInformation and
                // BeforeUpdateControl come before the controls are rebuilt, AfterUpdateControl
                // after them, and AfterShowForm once the toolbar is built.
                if (this.shouldInitialize || this.datasourceChanged)
                {
                    UtilityBase.Current.RaiseAddInEvent(AddInEventLocations.AfterLoadBaseDocumentInformation, this.function, this, this.Item);
                    UtilityBase.Current.RaiseAddInEvent(AddInEventLocations.BeforeUpdateControl, this.function, this, this.Item);

                    try
                    {
                        // Layout and painting stay suspended for the whole rebuild and are resumed
                        // in the finally block, even when building fails halfway. Reading Handle
                        // creates the window handle if there is none yet.
                        this.SuspendLayout();
                        UtilityBase.Current.SuspendPainting(this.Handle);

                        // The children are copied to an array first because disposing a child
                        // removes it from Controls, which would disturb a live enumeration.
                        foreach (Control oldControl in this.Controls.Cast<Control>().ToArray())
                        {
                            oldControl.Dispose();
                        }

                        if (this.toolTipManager != null)
                        {
                            this.toolTipManager.Dispose();
                        }

                        if (this.toolTip != null)
                        {
                            this.toolTip.Dispose();
                        }

                        this.Controls.Clear();

                        // Both background workers are made afresh on every rebuild, and
                        // RefreshInterval, WaitForApplyRefresh and ApplyRefresh use whichever pair
                        // the fields hold at the time.
                        applyRefreshBackgroundWorker = new BackgroundWorker();
                        this.applyRefreshBackgroundWorker.DoWork += applyRefreshBackgroundWorker_DoWork;
                        this.applyRefreshBackgroundWorker.RunWorkerCompleted += applyRefreshBackgroundWorker_RunWorkerCompleted;

                        waitForApplyBackgroundWorker = new BackgroundWorker();
                        // Only the wait worker accepts cancellation, which RefreshInterval
                        // requests when the interval changes during a wait.
                        this.waitForApplyBackgroundWorker.WorkerSupportsCancellation = true;
                        this.waitForApplyBackgroundWorker.DoWork += waitForApplyBackgroundWorker_DoWork;
                        this.waitForApplyBackgroundWorker.RunWorkerCompleted += waitForApplyBackgroundWorker_RunWorkerCompleted;

                        var ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager();
                        ultraToolTipManager.ContainingControl = this;
                        this.toolTipManager = ultraToolTipManager;

                        var tipInfo = new Infragistics.Win.ToolTip(this);
                        tipInfo.ToolTipTextStyle = ToolTipTextStyle.Normal;
                        tipInfo.DisplayStyle = ToolTipDisplayStyle.Standard;
                        // The 200 pixel right margin is only a starting value; the hover handler
                        // below sets its own margins before each show.
                        tipInfo.RightMargin = 200;
                        this.toolTip = tipInfo;

                        // All content goes into one auto-scrolling panel that is anchored on all
                        // four sides, so it follows the view's size.
                        var pnlScrollableView = new Panel();
                        pnlScrollableView.Location = new Point(0, 0);
                        pnlScrollableView.Size = this.Size;
                        pnlScrollableView.Anchor = (AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Top);
                        pnlScrollableView.AutoScroll = true;

                        this.Controls.Add(pnlScrollableView);

                        var expandableControlStack = new Stack<UltraExpandableGroupBox>();
                        // One height grid slot per group definition, including groups that end up
                        // not shown.
                        this.heightInfo = new int [((Dictionary<string, DetailsGroupDefinition>)this.cellDefinitions).Count][,];

                        // Index of the next rendered group. It picks the heightInfo slot and is
                        // stored in each value control's Tag, and it only advances for groups that
                        // are actually built.
                        var gGroup = 0;

                        foreach (DetailsGroupDefinition detailsGroupDefinition in ((Dictionary<string, DetailsGroupDefinition>)this.cellDefinitions).Values)
                        {
                            // A group is skipped when it is the default group with no columns, or
                            // when its CheckGroupShow callback returns false.
                            if (!detailsGroupDefinition.IsDefault
                                || ((Dictionary<Int32, DetailsColumnDefinition>)detailsGroupDefinition).Count > 0) // Don't render empty default tab.
                            {
                                if (detailsGroupDefinition.CheckGroupShow == null
                                    || detailsGroupDefinition.CheckGroupShow(this, new CheckDetailsGroupShowEventArgs(this)))
                                {
                                    // Each rendered group gets its own table layout, which stays
                                    // suspended until all of its cells are added.
                                    var tableLayoutPanel = new DBLayoutPanel();
                                    tableLayoutPanel.SuspendLayout();
                                    tableLayoutPanel.AutoSize = false;

                                    UltraExpandableGroupBox expandableGroupBox = null;

                                    // Boxes are used only when the definitions hold more than one
                                    // group, counting groups that are skipped. With a single group
                                    // the table goes straight into the scroll panel at the origin.
                                    if (((Dictionary<string, DetailsGroupDefinition>)this.cellDefinitions).Count > 1)
                                    {
                                        expandableGroupBox = new UltraExpandableGroupBox();

                                        UltraExpandableGroupBoxPanel expandableControlBox = new UltraExpandableGroupBoxPanel();
                                        expandableGroupBox.Controls.Add(expandableControlBox);
                                        expandableControlBox.Dock = DockStyle.Top;

                                        expandableGroupBox.Text = DataContext.Current.GetTranslation(detailsGroupDefinition.Name);
                                        expandableGroupBox.Width = this.Width;
                                        expandableGroupBox.Dock = DockStyle.Top;

                                        // Boxes are gathered on a stack and placed in the scroll
                                        // panel only after all groups are built.
                                        expandableControlStack.Push(expandableGroupBox);
                                    }
                                    else
                                    {
                                        tableLayoutPanel.Location = new Point(0, 0);
                                        pnlScrollableView.Controls.Add(tableLayoutPanel);
                                    }

                                    // maxRows holds the number of column definitions in the group,
                                    // and each becomes a label and value column pair in the table.
                                    // Column positions index rowHeights, so they must lie between
                                    // 0 and this count minus one.
                                    var maxRows = ((Dictionary<Int32, DetailsColumnDefinition>)detailsGroupDefinition).Count;
                                    var rowHeights = new Dictionary<int, int>();

                                    // rowHeights maps each column position to the total height of
                                    // the fields stacked in it, each field counting its Height or
                                    // 1.
                                    for (int i = 0; i < maxRows; i += 1)
                                    {
                                        rowHeights.AddSafe(i, 0);
                                    }

                                    foreach (DetailsColumnDefinition detailsColumnDefinition in ((Dictionary<Int32, DetailsColumnDefinition>)detailsGroupDefinition).Values)
                                    {
                                        foreach (DetailsFieldDefinition detailsFieldDefinition in detailsColumnDefinition.Values)
                                        {
                                            // For example, a column holding fields of height 2,
                                            // unset and 1 adds up to 4.
                                            rowHeights[detailsColumnDefinition.Position] += detailsFieldDefinition.Height ?? 1;

                                            var i2 = detailsFieldDefinition.Width ?? 1;

                                            // A field wider than one column either has its Width
                                            // cut to the columns remaining from its position, or
                                            // adds its height to each column it spans. With 3
                                            // columns, a field at position 2 with width 2 is cut
                                            // to width 1. A field at position 0 with width 2 has
                                            // its height added to positions 0 and 1 by the loop,
                                            // on top of the addition above.
                                            if (i2 > 1)
                                            {
                                                if (i2 > (maxRows - detailsColumnDefinition.Position))
                                                {
                                                    detailsFieldDefinition.Width = (maxRows - detailsColumnDefinition.Position);
                                                }
                                                else
                                                {
                                                    for (int ic = 1; ic <= i2; ic += 1)
                                                    {
                                                        rowHeights[detailsColumnDefinition.Position + ic - 1] += detailsFieldDefinition.Height ?? 1;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // i3 becomes the largest column total, never less than 1, and
                                    // sets the number of table rows. For example, column totals 4,
                                    // 2 and 0 give 4 rows.
                                    var i3 = 1;

                                    foreach (var height in rowHeights.Values)
                                    {
                                        if (height > i3)
                                        {
                                            i3 = height;
                                        }
                                    }

                                    // rowCoverage marks which row cells of each column are already
                                    // taken, so fields placed later move down past cells claimed
                                    // by taller or wider fields before them.
                                    var rowCoverage = new bool[maxRows, i3];
                                    this.heightInfo[gGroup] = new int[maxRows, i3];

                                    // create columns
                                    for (int i = 0; i < maxRows; i += 1)
                                    {
                                        // Each column definition gets a 110 pixel label column and
                                        // an auto-sized value column, with a 10 pixel spacer
                                        // before every pair but the first. For 3 column
                                        // definitions the grid columns are label 0, value 1,
                                        // spacer 2, label 3, value 4, spacer 5, label 6, value 7.
                                        if (i > 0)
                                        {
                                            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));
                                        }

                                        tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
                                        tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                                    }

                                    // create max rows
                                    for (int i = 0; i < i3; i += 1)
                                    {
                                        // Every row sizes itself to its content.
                                        tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                                    }

                                    foreach (DetailsColumnDefinition detailsColumnDefinition in ((Dictionary<Int32, DetailsColumnDefinition>)detailsGroupDefinition).Values)
                                    {
                                        foreach (DetailsFieldDefinition detailsFieldDefinition in detailsColumnDefinition.Values)
                                        {
                                            // x is the table row the field lands on. The search
                                            // starts at the field's own Position and takes the
                                            // first free cell in its column. If every cell from
                                            // there down is taken, x stays 0.
                                            var x = 0;

                                            // For example, when rows 0 and 1 of a column are held
                                            // by a field of height 2, the next field with Position
                                            // 0 in that column lands on row 2.
                                            for (var y = detailsFieldDefinition.Position; y < i3; y++)
                                            {
                                                if (!rowCoverage[detailsColumnDefinition.Position, y])
                                                {
                                                    x = y;

                                                    var w = detailsFieldDefinition.Width ?? 1;
                                                    var h = detailsFieldDefinition.Height ?? 1;

                                                    // The claimed block is Width columns by Height rows
                                                    // starting at the free cell, so a wide field also
                                                    // reserves cells in the columns to its right.
                                                    for (int iw = 1; iw <= w; iw += 1)
                                                    {
                                                        for (int ih = 1; ih <= h; ih += 1)
                                                        {
                                                            rowCoverage[detailsColumnDefinition.Position + iw - 1, y + ih - 1] = true;
                                                        }
                                                    }

                                                    break;
                                                }
                                            }

                                            // colum, row
                                            var i4 = detailsColumnDefinition.Position * 3;
                                            // i4 is the label's grid column, three times the
                                            // column position, and i5 the value column just right
                                            // of it. Position 1 gives columns 3 and 4.
                                            var i5 = i4 + 1;

                                            var lblText = this.CreateLabelControl();

                                            // The label text is blank when there is no label or
                                            // the HideLabel option is set. The label control is
                                            // still added, so the cell stays occupied.
                                            if (string.IsNullOrEmpty(detailsFieldDefinition.Label)
                                                || (detailsFieldDefinition.Options & DetailsFieldOptions.HideLabel) != 0)
                                            {
                                                lblText.Text = string.Empty;
                                            }
                                            else
                                            {
                                                lblText.Text = DataContext.Current.GetTranslation(detailsFieldDefinition.Label);

                                                // GetTranslation handing back the key unchanged is
                                                // taken as a missing translation and written to the
                                                // trace output; the label then shows the key.
                                                Trace.WriteLineIf(string.Equals(lblText.Text, detailsFieldDefinition.Label), $"Label '{detailsFieldDefinition.Label}' is missing an translation.");
                                            }

                                            // With a prefix image, the label is wrapped by
                                            // CreateLabelWithImagePrefix and the wrapper takes the
                                            // cell. The events attached below stay on the inner
                                            // label.
                                            if (detailsFieldDefinition.LabelPrefixImageType != LabelPrefixImageType.None)
                                            {
                                                var prefixedLabel = UtilityBase.Current.CreateLabelWithImagePrefix(lblText, detailsFieldDefinition.LabelPrefixImageType);

                                                tableLayoutPanel.Controls.Add(prefixedLabel, i4, x);
                                            }
                                            else
                                            {
                                                tableLayoutPanel.Controls.Add(lblText, i4, x);
                                            }

                                            #region Pin down documentation

                                            // The label's Tag carries the database column, so the
                                            // hover handler finds the documentation text through
                                            // the sender alone.
                                            lblText.Tag = detailsFieldDefinition.DatabaseColumn;

                                            if (detailsFieldDefinition.DatabaseColumn != null)
                                            {
                                                if (!string.IsNullOrEmpty(detailsFieldDefinition.DatabaseColumn.Documentation))
                                                {
                                                    // Hovering shows the translated documentation after
                                                    // a translated heading and separator, with each
                                                    // double space turned into a line break. The margins
                                                    // end up as top 20, left 5 and right 400, because
                                                    // LeftMargin is written twice.
                                                    lblText.MouseHover += (sender, e) =>
                                                    {
                                                        tipInfo.Hide();

                                                        var entityField = (sender as AdvancedLabel).Tag as EntityField;

                                                        if (entityField != null)
                                                        {
                                                            tipInfo.ToolTipText = $"{DataContext.Current.Translations.fenladex_documentation}{ DataContext.Current.Translations.fenladex_colon_as_separator}{ DataContext.Current.GetTranslation(entityField.Documentation).Replace("  ", Environment.NewLine)}";
                                                            tipInfo.TopMargin = tipInfo.LeftMargin = 20;

                                                            tipInfo.LeftMargin = 5;
                                                            tipInfo.RightMargin = 400;

                                                            tipInfo.Show();
                                                        }
                                                    };
                                                    // Leaving the label hides the shared tooltip only
                                                    // while it is visible.
                                                    lblText.MouseLeave += (sender, e) =>
                                                    {
                                                        if (tipInfo != null && tipInfo.IsVisible)
                                                        {
                                                            tipInfo.Hide();
                                                        }
                                                    };
                                                }
                                            }

                                            #endregion

                                            // c2 selects the kind of value control in the switch
                                            // further down. The default of -1 and the value 99
                                            // match no case there, so such fields get a label but
                                            // no value control. c stays null unless GetContent
                                            // supplies a control.
                                            var c2 = -1;
                                            Control c = null;

                                            // Fields bound to a database column pick their control
                                            // kind from DisplayControl. Fields without a column
                                            // may supply a ready-made control through GetContent
                                            // instead.
                                            if (detailsFieldDefinition.DatabaseColumn != null)
                                            {
                                                switch (detailsFieldDefinition.DisplayControl)
                                                {
                                                    // A null or "None" display control, like any name
                                                    // not listed here, leaves c2 at -1.
                                                    case null:
                                                    case "None":
                                                    {
                                                        // No control.
                                                        break;
                                                    }
                                                    case "form.archive_url":
                                                    case "form.filesystem_entries.file_path":
                                                    case "form.draritix_integration_filter.full_path":
                                                    case "form.draritix_integration_filter.label":
                                                    case "form.draritix_integration_filter.directory":
                                                    case "form.draritix_integration_filter.file":
                                                    case "form.draritix_integration_filter.from_path":
                                                    case "form.draritix_integration_filter.from_filename":
                                                    case "form.draritix_integration_filter.from_extension":
                                                    case "form.draritix_integration_filter.to_path":
                                                    case "form.draritix_integration_filter.to_filename":
                                                    case "form.draritix_integration_filter.to_extension":
                                                    case "form.solutions.installation_mode":
                                                    case "form.solutions.install_state":
                                                    case "form.draritix_build_admin.ZipFileDestinationPath":
                                                    case "form.draritix_build_admin.TemporaryZipFilePath":
                                                    case "form.draritix_build_admin.TemporaryUnpackPath":
                                                    case "form.solution_library.last_error":
                                                    case "form.solution_library.root":
                                                    case "form.solution_library.root_normalized":
                                                    case "form.gettable.name":
                                                    case "form.gettable.group":
                                                    case "form.gettable.install_state":
                                                    {
                                                        c2 = 99;
                                                        break;
                                                    }
                                                    // Both numeric names use the formatted,
                                                    // right-aligned label of case 1.
                                                    case "INTEGER":
                                                    case "NUMBER":
                                                    {
                                                        c2 = 1;     // INT.
                                                        break;
                                                    }
                                                    // These names show the field's bytes as an image
                                                    // through case 18.
                                                    case "form.forms.icon_small":
                                                    case "form.menu.IconSmall":
                                                    case "form.solution_artifacts.Icon":
                                                    case "form.status_entries.msbitmap":
                                                    case "form.status_entries.failing_bitmap":
                                                    case "form.maintenanceplan.image":
                                                    {
                                                        c2 = 18;     // PICTURE.
                                                        break;
                                                    }
                                                    // These names load an image from the URL held in the
                                                    // field through case 19.
                                                    case "form.subscription.image_url":
                                                    case "form.archive.imageurl":
                                                    {
                                                        c2 = 19;
                                                        break;
                                                    }
                                                    case "form.form_management_console.jump_to_data_item":
                                                    case "form.campaign_parameters.parameter_value":
                                                    case "form.campaigns.wizardlink":
                                                    case "form.campaigns.parameterlink":
                                                    case "form.campaigns.itemslink":
                                                    case "form.events.subscription":
                                                    case "form.packages.text":
                                                    case "form.packages.document":
                                                    case "form.mergelink.selectionlink":
                                                    case "form.end_point_error.saved_file_async_on_error":
                                                    c2 = 99;
                                                    {
                                                        break;
                                                    }
                                                    case "form.maintenanceplan.periodinformation":
                                                    {
                                                        // Any standard text, multi-line.
                                                        c2 = 14;
                                                        break;
                                                    }
                                                    case "form.draritix_build_admin.Action":
                                                    {
                                                        c2 = 14; 
                                                        break;
                                                    }
                                                    case "form.filesystem_entries.size":
                                                    case "form.filesystem_entries.file_size":
                                                    case "form.draritix_integration_filter.max_size":
                                                    {
                                                        // Thousands separator, but no decimal positions.
                                                        c2 = 2;
                                                        break;
                                                    }
                                                    case "form.user_status.login_count":
                                                    {
                                                        // Integer with thousands separator.
                                                        c2 = 3;
                                                        break;
                                                    }
                                                    case "form.account_status.storage_size":
                                                    {
                                                        // Decimal.
                                                        c2 = 4;
                                                        break;
                                                    }
                                                    case "form.user_status.session_duration":
                                                    {
                                                        c2 = 5;
                                                        break;
                                                    }
                                                    case "form.user_status.digest_build_duration":
                                                    {
                                                        c2 = 6;
                                                        break;
                                                    }
                                                    case "form.user_status.output_rows_per_second":
                                                    {
                                                        c2 = 7; 
                                                        break;
                                                    }
                                                    case "form.solution_artifacts.Hint":
                                                    case "form.events.subscription_exceptions":
                                                    {
                                                        // Regular text but larger than regular box.
                                                        c2 = 13;
                                                        break;
                                                    }
                                                    case "email_link":
                                                    {
                                                        c2 = 16;    // e-mail.
                                                        break;
                                                    }
                                                    case "phone_link":
                                                    {
                                                        c2 = 17;
                                                        break;
                                                    }
                                                    case "url_link":
                                                    {
                                                        c2 = 15;
                                                        break;
                                                    }
                                                    default:
                                                        break;
                                                }
                                            }
                                            else if (detailsFieldDefinition.GetContent != null)
                                            {
                                                // GetContent is called with this view and an
                                                // argument of 0. A returned FlowLayoutPanel is
                                                // auto-sized and docked to the top so it grows with
                                                // its items; any other control fills its cell.
                                                c = detailsFieldDefinition.GetContent(this, new GetContentEventArgs(0));

                                                if (c != null)
                                                {
                                                    var flowLayoutPanel = c as FlowLayoutPanel;

                                                    if (flowLayoutPanel != null)
                                                    {
                                                        flowLayoutPanel.AutoSize = true;
                                                        c.Dock = DockStyle.Top;
                                                    }
                                                    else
                                                    {
                                                        c.Dock = DockStyle.Fill;
                                                    }
                                                }
                                            }

                                            // Builds the value control for the chosen kind. Every
                                            // kind reads through Item, so the entity cached there
                                            // serves all fields. Most kinds read the field value
                                            // once. The string kinds bind the text box to the
                                            // property named after the column with
                                            // DataSourceUpdateMode.OnPropertyChanged.
                                            switch (c2)
                                            {
                                                case 0:
                                                    {
                                                        // CHECK.
                                                        var c3 = this.CreateCheckBoxControl();
                                                        c = c3;

                                                        // A null value shows as unchecked. The box is also
                                                        // disabled, and with AutoCheck off it cannot be
                                                        // toggled.
                                                        c3.Checked = Item.GetField<bool?>(detailsFieldDefinition.DatabaseColumn) ?? false;
                                                        c3.Enabled = false;

                                                        break;
                                                    }
                                                case 1:
                                                case 2:
                                                    {
                                                        // INT.
                                                        var lblInt = this.CreateLabelControl(true);
                                                        c = lblInt;

                                                        // BigNumber turns IsCurrency off and sets no Format.
                                                        // Otherwise the format comes from the column's Scale
                                                        // and is replaced by the field's own Format when one
                                                        // is set.
                                                        if ((detailsFieldDefinition.Options & DetailsFieldOptions.BigNumber) != 0)
                                                        {
                                                            lblInt.IsCurrency = false;
                                                        }

                                                        else
                                                        {
                                                            // The format is built by putting the column's Scale
                                                            // into DecimalPlacesFormatStringPascal.
                                                            lblInt.Format = String.Format(UtilityBase.Current.DecimalPlacesFormatStringPascal, detailsFieldDefinition.DatabaseColumn.Scale);

                                                            if (!string.IsNullOrEmpty(detailsFieldDefinition.Format))
                                                            {
                                                                lblInt.Format = detailsFieldDefinition.Format;
                                                            }
                                                        }

                                                        // Convert.ToString turns a null field value into an
                                                        // empty string.
                                                        lblInt.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        break;
                                                    }
                                                case 3:
                                                    {
                                                        // LONG.
                                                        var lblLong = this.CreateLabelControl(true);
                                                        c = lblLong;

                                                        lblLong.Format = String.Format(UtilityBase.Current.DecimalPlacesFormatStringPascal, detailsFieldDefinition.DatabaseColumn.Scale);

                                                        if (!string.IsNullOrEmpty(detailsFieldDefinition.Format))
                                                        {
                                                            lblLong.Format = detailsFieldDefinition.Format;
                                                        }

                                                        lblLong.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        break;
                                                    }
                                                case 4:
                                                    {
                                                        // DECIMAL.
                                                        var lblDecimal = this.CreateLabelControl(true);
                                                        c = lblDecimal;

                                                        lblDecimal.Format = String.Format(UtilityBase.Current.DecimalPlacesFormatStringPascal, detailsFieldDefinition.DatabaseColumn.Scale);

                                                        if (!string.IsNullOrEmpty(detailsFieldDefinition.Format))
                                                        {
                                                            lblDecimal.Format = detailsFieldDefinition.Format;
                                                        }

                                                        lblDecimal.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        break;
                                                    }
                                                case 5:
                                                    {
                                                        // DATETIME.
                                                        var lblDateTime = this.CreateLabelControl();
                                                        c = lblDateTime;

                                                        if (!string.IsNullOrEmpty(detailsFieldDefinition.Format))
                                                        {
                                                            lblDateTime.Format = detailsFieldDefinition.Format;
                                                        }
                                                        else
                                                        {
                                                            lblDateTime.Format = UtilityBase.Current.DefaultDateTimeFormat;
                                                        }

                                                        lblDateTime.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        break;
                                                    }
                                                case 6:
                                                    {
                                                        // TIME.
                                                        var lblTime = this.CreateLabelControl();
                                                        c = lblTime;

                                                        if (!string.IsNullOrEmpty(detailsFieldDefinition.Format))
                                                        {
                                                            lblTime.Format = detailsFieldDefinition.Format;
                                                        }
                                                        else
                                                        {
                                                            lblTime.Format = UtilityBase.Current.DefaultTimeFormat;
                                                        }

                                                        lblTime.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        break;
                                                    }
                                                case 7:
                                                    {
                                                        // TIMESPAN.
                                                        var lblTimeSpan = this.CreateLabelControl();
                                                        c = lblTimeSpan;

                                                        if (!string.IsNullOrEmpty(detailsFieldDefinition.Format))
                                                        {
                                                            lblTimeSpan.Format = detailsFieldDefinition.Format;
                                                        }
                                                        else
                                                        {
                                                            lblTimeSpan.Format = UtilityBase.Current.DefaultTimeSpanFormat;
                                                        }

                                                        lblTimeSpan.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        break;
                                                    }
                                                case 8:
                                                case 9:
                                                case 10:
                                                case 11:
                                                case 12:
                                                    {
                                                        // STRING.
                                                        c = this.CreateTextBoxControl();

                                                        // Binding reads the property named after the column
                                                        // from Item, so the entity must expose a property
                                                        // with that name.
                                                        c.DataBindings.Add("Text"
                                                          , Item
                                                          , detailsFieldDefinition.DatabaseColumn.Name
                                                          , false
                                                          , DataSourceUpdateMode.OnPropertyChanged);

                                                        // This Tag is overwritten with the group index once
                                                        // the control is placed further down.
                                                        c.Tag = detailsFieldDefinition;

                                                        break;
                                                    }
                                                case 13:
                                                    {
                                                        // STRING (LONG).
                                                        c = this.CreateTextBoxControl(
                                                            detailsFieldDefinition.Height ?? 20);

                                                        c.DataBindings.Add("Text"
                                                          , Item
                                                          , detailsFieldDefinition.DatabaseColumn.Name
                                                          , false
                                                          , DataSourceUpdateMode.OnPropertyChanged);

                                                        c.Tag = detailsFieldDefinition;

                                                        break;
                                                    }
                                                case 14:
                                                    {
                                                        // STRING (Fixed104).
                                                        c = this.CreateTextBoxControl(
                                                            detailsFieldDefinition.Height ?? 20);

                                                        c.DataBindings.Add("Text"
                                                          , Item
                                                          , detailsFieldDefinition.DatabaseColumn.Name
                                                          , false
                                                          , DataSourceUpdateMode.OnPropertyChanged);

                                                        c.Tag = detailsFieldDefinition;
                                                        // Same as case 13, but in the generic monospace
                                                        // family at the inherited size.
                                                        c.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, c.Font.Size);

                                                        break;
                                                    }
                                                case 15:
                                                    {
                                                        // URL.
                                                        var lblUrl = this.CreateLinkLabelControl();
                                                        c = lblUrl;

                                                        c.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        // A click opens the label's current text as a URL;
                                                        // an empty text opens nothing.
                                                        lblUrl.Click += (sender2, e2) =>
                                                        {
                                                            var uriText = (sender2 as AdvancedLabel)?.Text;

                                                            if (!string.IsNullOrEmpty(uriText))
                                                            {
                                                                UtilityBase.Current.OpenUrl(uriText);
                                                            }
                                                        };

                                                        break;
                                                    }
                                                case 16:
                                                    {
                                                        // E-MAIL.
                                                        var lblEmail = this.CreateLinkLabelControl();
                                                        c = lblEmail;

                                                        c.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        lblEmail.Click += (sender2, e2) =>
                                                        {
                                                            var email = (sender2 as AdvancedLabel);

                                                            if (email != null)
                                                            {
                                                                UtilityBase.Current.CreateEmail(email.Text);
                                                            }
                                                        };

                                                        break;
                                                    }
                                                case 17:
                                                    {
                                                        // PHONE.
                                                        var lblPhone = this.CreateLinkLabelControl();
                                                        c = lblPhone;

                                                        c.Text = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        lblPhone.Click += (sender2, e2) =>
                                                        {
                                                            var phone = (sender2 as AdvancedLabel);

                                                            if (phone != null)
                                                            {
                                                                UtilityBase.Current.Call(phone.Text);
                                                            }
                                                        };

                                                        break;
                                                    }
                                                case 18:
                                                    {
                                                        // PICTURE.
                                                        Image imageFromField = null;
                                                        // The field value is converted to bytes. A null or
                                                        // empty array skips decoding and falls back to the
                                                        // field's EmptyImage, and when that is also null no
                                                        // control is made.
                                                        var byteArr = DataUtility.ConvertToByteArr(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        if (byteArr != null && byteArr.Length > 0)
                                                        {
                                                            // The stream stays open for the image's lifetime, as Image.FromStream requires.
                                                            var arrImage = new MemoryStream(byteArr);
                                                            imageFromField = Image.FromStream(arrImage);
                                                        }

                                                        if (imageFromField == null)
                                                        {
                                                            imageFromField = detailsFieldDefinition.EmptyImage;
                                                        }

                                                        if (imageFromField != null)
                                                        {
                                                            var panel = new System.Windows.Forms.Panel();

                                                            panel.Margin = new Padding(4);
                                                            panel.Dock = DockStyle.Top;
                                                            // The panel is fixed at the image size shrunk to fit
                                                            // within 96 by 68 pixels, which bounds every picture
                                                            // cell.
                                                            panel.MaximumSize = panel.MinimumSize = UtilityBase.Current.ShrinkToMaximumSize(imageFromField.Size, new Size(96, 68));

                                                            // Only a real image gets a border; the EmptyImage
                                                            // placeholder is shown as it is, compared by
                                                            // reference.
                                                            if (imageFromField != detailsFieldDefinition.EmptyImage)
                                                            {
                                                                imageFromField = UtilityBase.Current.AddBorderToImage(imageFromField, panel.Size);
                                                            }

                                                            var picture = new System.Windows.Forms.PictureBox
                                                            {
                                                                Image = imageFromField,
                                                                Dock = DockStyle.Top,
                                                                SizeMode = PictureBoxSizeMode.StretchImage
                                                            };

                                                            panel.Controls.Add(picture);

                                                            c = panel;
                                                        }

                                                        break;
                                                    }
                                                case 19:
                                                    {
                                                        // PICTURE (URL).
                                                        Image image = null;
                                                        var imageUrl = Convert.ToString(Item.GetField(detailsFieldDefinition.DatabaseColumn));

                                                        if (!string.IsNullOrEmpty(imageUrl))
                                                        {
                                                            // A download that yields no image falls back to
                                                            // EmptyImage. An empty URL skips both, so no control
                                                            // is made.
                                                            image = UtilityBase.Current.GetImageFromUrl(imageUrl, false, null);

                                                            if (image == null)
                                                            {
                                                                image = detailsFieldDefinition.EmptyImage;
                                                            }
                                                        }

                                                        if (image != null)
                                                        {
                                                            var panel = new System.Windows.Forms.Panel();

                                                            panel.Margin = new Padding(4);
                                                            panel.Dock = DockStyle.Top;
                                                            panel.MaximumSize = panel.MinimumSize = UtilityBase.Current.ShrinkToMaximumSize(image.Size, new Size(96, 68));

                                                            if (image != detailsFieldDefinition.EmptyImage)
                                                            {
                                                                image = UtilityBase.Current.AddBorderToImage(image, panel.Size);
                                                            }

                                                            var picture = new System.Windows.Forms.PictureBox
                                                            {
                                                                Image = image,
                                                                Margin = new Padding(10, 8, 10, 8),
                                                                Dock = DockStyle.Top,
                                                                SizeMode = PictureBoxSizeMode.StretchImage
                                                            };

                                                            panel.Controls.Add(picture);

                                                            c = panel;
                                                        }

                                                        break;
                                                    }
                                            }

                                            #region Add actual controlOnly when there is one

                                            // From here on every value control, whatever its kind,
                                            // may be paired with an image, is placed, is tagged
                                            // with its group and gets its spans.
                                            if (c != null)
                                            {
                                                // When GetImageForField returns an image, the value
                                                // control moves into a two-column table, with the
                                                // picture in an 80 pixel column on the left and the
                                                // value on the right. That table then takes the cell
                                                // instead.
                                                Image imgFromField = UtilityBase.Current.GetImageForField(detailsFieldDefinition.ImageEntityField, detailsFieldDefinition.DatabaseColumn, Item, detailsFieldDefinition.EmptyImage, null);

                                                if (imgFromField != null)
                                                {
                                                    var tbl = new TableLayoutPanel();

                                                    tbl.AutoSize = false;
                                                    tbl.Margin = new Padding(2);

                                                    var i4col0 = tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
                                                    var i4col1 = tbl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

                                                    var picture = new System.Windows.Forms.PictureBox
                                                    {
                                                        Anchor = AnchorStyles.Top | AnchorStyles.Left
                                                    };

                                                    if (detailsFieldDefinition.ImageEntityField.Name.Contains("active_bitmap")
                                                        || detailsFieldDefinition.ImageEntityField.Name.Contains("ball_type"))
                                                    {
                                                        picture.Image = UtilityBase.Current.AddBorderToImage(imgFromField);
                                                    }
                                                    else
                                                    {
                                                        picture.Image = imgFromField;
                                                    }

                                                    picture.MinimumSize = new Size(60, 48);
                                                    picture.MaximumSize = new Size(96, 68);
                                                    picture.Margin = new Padding(2);
                                                    picture.SizeMode = PictureBoxSizeMode.StretchImage;

                                                    tbl.Controls.Add(picture, 0, 0);

                                                    c.Dock = DockStyle.Top;
                                                    c.Margin = new Padding(2);

                                                    tbl.Controls.Add(c, 1, 0);

                                                    tbl.MinimumSize = new Size(tbl.MinimumSize.Width, picture.Height);
                                                    tbl.Dock = DockStyle.Top;

                                                    c = tbl;
                                                }

                                                tableLayoutPanel.Controls.Add(c, i5, x);

                                                // The Resize handler below casts Tag to int, so Tag
                                                // must hold the group index that picks the
                                                // heightInfo slot.
                                                c.Tag = gGroup;

                                                // On every resize the control records its height in
                                                // heightInfo for its group, at the slot and row of
                                                // its cell. The table used is the nearest
                                                // TableLayoutPanel from the parent upward, which for
                                                // a control wrapped with an image is the small
                                                // two-column table.
                                                c.Resize += (sender2, e2) =>
                                                {
                                                    var c3 = sender2 as Control;

                                                    if (c3 != null)
                                                    {
                                                        var i6 = (int)c3.Tag;
                                                        var tableLayoutPanel2 = UtilityBase.Current.FindParentOrSelf<TableLayoutPanel>(c3.Parent);

                                                        if (tableLayoutPanel2 != null)
                                                        {
                                                            var tableLayoutPanelCellPosition = tableLayoutPanel2.GetPositionFromControl(c3);

                                                            // Column positions are mapped to a slot with (Column
                                                            // - 1) / 3. For example, grid column 1 gives slot 0
                                                            // and grid column 4 gives slot 1.
                                                            heightInfo[i6][(tableLayoutPanelCellPosition.Column - 1) / 3, tableLayoutPanelCellPosition.Row] = c3.Height;
                                                        }
                                                    }
                                                };

                                                // Width spans the value column plus three grid
                                                // columns for each further column position: width 2
                                                // spans 5 grid columns and width 3 spans 8.
                                                var i2 = detailsFieldDefinition.Width ?? 1;

                                                if (i2 > 1)
                                                {
                                                    tableLayoutPanel.SetColumnSpan(c, 2 + ((i2 - 1) * 3));
                                                }

                                                // Height spans that many table rows, matching the
                                                // cells claimed in rowCoverage.
                                                var rowSpan = detailsFieldDefinition.Height ?? 1;

                                                if (rowSpan > 1)
                                                {
                                                    tableLayoutPanel.SetRowSpan(c, rowSpan);
                                                }
                                            }

                                            #endregion Add actual controlOnly when there is one
                                        }
                                    }

                                    // Inside a box, the table goes into the box panel and the box
                                    // client height is set to the table height plus 30 pixels. The
                                    // box starts expanded only when the group's Collapsed equals
                                    // false.
                                    if (expandableGroupBox != null)
                                    {
                                        expandableGroupBox.Panel.Controls.Add(tableLayoutPanel);
                                        expandableGroupBox.ClientSize = new Size(expandableGroupBox.ClientSize.Width, tableLayoutPanel.Height + 30);

                                        // The table's current size becomes its minimum before
                                        // docking, so docking cannot shrink it below its laid-out
                                        // size.
                                        tableLayoutPanel.MinimumSize = tableLayoutPanel.Size;
                                        tableLayoutPanel.Dock = DockStyle.Top;

                                        expandableGroupBox.Expanded = detailsGroupDefinition.Collapsed == false;
                                    }
                                    else
                                    {
                                        tableLayoutPanel.MinimumSize = tableLayoutPanel.Size;
                                        tableLayoutPanel.Dock = DockStyle.Top;
                                    }

                                    tableLayoutPanel.ResumeLayout();
                                    tableLayoutPanel.PerformLayout();

                                    gGroup++;
                                }
                            }
                        }

                        // Popping the stack reverses the order the boxes were made in before they
                        // are docked to the top of the scroll panel. Their summed height becomes
                        // the panel's minimum scroll size, so every group can be scrolled into
                        // view. For example, boxes of 120, 80 and 200 pixels give a scroll height
                        // of 400.
                        if (expandableControlStack.Count > 1)
                        {
                            var i7 = 0;
                            var iCount = expandableControlStack.Count;

                            for (int i = 0; i < iCount; i += 1)
                            {
                                var expandableControlBox = expandableControlStack.Pop();

                                i7 += expandableControlBox.Height;

                                expandableControlBox.Dock = DockStyle.Top;

                                pnlScrollableView.Controls.Add(expandableControlBox);
                            }

                            pnlScrollableView.AutoScrollMinSize = new Size(10, i7);
                        }

                        // After a language change the custom buttons are dropped before
                        // InitializeDocument runs again.
                        if (this.languageChanged)
                        {
                            this.CustomToolStripButtons.Clear();
                        }

                        // InitializeDocument and the title event run on the first build and after
                        // a language change, not on plain data refreshes.
                        if (this.shouldInitialize || this.languageChanged)
                        {
                            this.InitializeDocument();
                            this.RefreshTitle();
                        }

                        // Resetting here ends the language change that
                        // DataContextProvider_StatusChange started.
                        this.languageChanged = false;
                    }
                    catch (Exception ex)
                    {
                        UtilityBase.Current.HandleUnexpectedException(ex);
                    }
                    finally
                    {
                        // Runs even when the build above failed, so the view never stays with
                        // painting and layout suspended.
                        UtilityBase.Current.ResumePainting(this.Handle);
                        this.ResumeLayout();
                        this.PerformLayout();
                        this.Refresh();
                        
                    }

                    UtilityBase.Current.RaiseAddInEvent(AddInEventLocations.AfterUpdateControl, this.function, this, this.Item);

                    #region Assemble toolbar

                    // The toolbar is taken out of the panel while it is refilled and put back at
                    // the end of Activate.
                    if (this.documentManager != null)
                    {
                        if (this.documentManager.DefaultToolStripPanel != null && this.toolStrip != null)
                        {
                            this.documentManager.DefaultToolStripPanel.Controls.Remove(this.toolStrip);
                        }
                    }

                    if (this.toolStrip == null)
                    {
                        this.toolStrip = new ToolStrip();
                    }

                    this.toolStrip.Stretch = true;

                    // Items are rebuilt in this order: title, open web, open, edit, delete, custom
                    // buttons, reports, then refresh, audit, history and help.
                    this.toolStrip.Items.Clear();

                    // The title label uses Title as it reads during this build; it changes only on
                    // the next rebuild.
                    var titleLbl = this.toolStrip.Items.Add(new ToolStripLabel(this.Title));

                    if (!string.IsNullOrEmpty(WebUrl)
                        && UtilityBase.Current.IsUserPrivileged(UtilityBase.Current.OpenWebFunction))
                    {
                        var btnOpenWeb = new ToolStripButton(DataContext.Current.Translations.fenladex_open_web, Draritix.Producer.Windows.Forms.Properties.Resources.internet_16, (o, e) => { UtilityBase.Current.OpenWebUrl(WebUrl); });

                        var pos = this.toolStrip.Items.Add(btnOpenWeb);

                        UtilityBase.Current.AddSeperatorIfNeeded(this.toolStrip);
                    }


                    // The summary form is created here only to read its function code; the
                    // button's handler creates a fresh one for each click.
                    var summaryForm = CreateSummaryForm();

                    if (summaryForm != null)
                    {
                        if (UtilityBase.Current.IsUserPrivileged(summaryForm.FunctionCode))
                        {
                            var summaryBase = UtilityBase.Current.FindParentOrSelf<ISummaryBase>(this);

                            // The open button is shown when there is no ISummaryBase ancestor,
                            // when that ancestor has a function code different from this view's,
                            // when the ancestor's entity and this view's entity both have primary
                            // keys and they differ, or when the ancestor sets
                            // AlwaysShowOpenSelfButton. Because && binds tighter than ||, these
                            // are four separate alternatives, and the later ones only run once
                            // summaryBase is known to be non-null.
                            if (summaryBase == null
                                || !string.IsNullOrEmpty(summaryBase.FunctionCode) && !string.Equals(this.function, summaryBase.FunctionCode)
                                || summaryBase.Entity != null && summaryBase.Entity.PK.HasValue
                                    && this.entity != null && this.entity.PK.HasValue
                                    && summaryBase.Entity.PK != this.entity.PK
                                || summaryBase.AlwaysShowOpenSelfButton)
                            {
                                var btnOpen = new ToolStripButton(DataContext.Current.Translations.fenladex_open, null, (o, e) =>
                                {
                                    // A new summary form gets the item as its source. When that
                                    // form already exposes a DataItem, the item goes in as the
                                    // second argument with a null first one. Nothing opens when
                                    // Item is null or the form is not a Form.
                                    var UI = this.CreateSummaryForm();

                                    if (this.Item != null)
                                    {
                                        if (UI.DataItem != null)
                                        {
                                            UI.SetDataSource(null, this.Item);
                                        }
                                        else
                                        {
                                            UI.SetDataSource(this.Item);
                                        }

                                        var form = UI as Form;

                                        if (form != null)
                                        {
                                            form.Show();
                                        }
                                    }
                                });

                                var pos = this.toolStrip.Items.Add(btnOpen);
                            }
                        }
                    }

                    bool isDefaultFunction;

                    // The edit form is created here only to read its function code and icon. Each
                    // click creates a new one and hands it the item through
                    // EditFormCustomDataSource.
                    IDetailsEditBaseForm editForm = CreateEditForm();

                    if (editForm != null)
                    {
                        // The button needs the privilege on the edit form's function, and that
                        // function must be reported as the default one.
                        if (UtilityBase.Current.IsUserPrivileged(editForm.FunctionCode, out isDefaultFunction))
                        {
                            if (isDefaultFunction == true)
                            {
                                var btnEdit = new ToolStripButton(DataContext.Current.Translations.fenladex_edit_button, editForm.GetIconSmall(owner, executionOptions), (o, e) =>
                                {
                                    var detailsEditForm = CreateEditForm();

                                    EditFormCustomDataSource(detailsEditForm, this.Item);

                                    var form = detailsEditForm as Form;

                                    if (form != null)
                                    {
                                        // Closing the edit form with OK rebuilds this view from
                                        // refreshed data; any other result leaves the view as it
                                        // is.
                                        form.FormClosed += (sender1, e1) =>
                                        {
                                            try
                                            {
                                                if (form.DialogResult == DialogResult.OK)
                                                {
                                                    this.RefreshContent();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                UtilityBase.Current.HandleUnexpectedException(ex);
                                            }
                                        };

                                        form.Show();
                                    }
                                });
                                var pos = this.toolStrip.Items.Add(btnEdit);
                            }
                        }
                    }

                    #region Add delete to toolbar

                    // Delete is checked against this view's own function code, with the same
                    // default-function rule as edit.
                    if (UtilityBase.Current.IsUserPrivileged(this.Function, out isDefaultFunction))
                    {
                        if (isDefaultFunction == true)
                        {
                            var btnDelete = new ToolStripButton(DataContext.Current.Translations.fenladex_delete_label, Resources.delete_16, (o, e) =>
                            {
                                // The question defaults to No, so pressing Enter does not delete.
                                // On Yes the item is deleted and the hosting form, if there is
                                // one, is closed.
                                DialogResult dialogResult = MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_row, UtilityBase.Current.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                                if (dialogResult != DialogResult.Yes) return;
                                this.Item.Delete();
                                var frm = this.ParentForm;
                                if (frm != null)
                                {
                                    frm.Close();
                                }
                            });

                            var pos = this.toolStrip.Items.Add(btnDelete);
                        }
                    }

                    #endregion Add delete to toolbar

                    foreach (var btn in this.CustomToolStripButtons)
                    {
                        var pos = this.toolStrip.Items.Add (btn);
                    }
                    
                    // Report menus are looked up by function code; an empty code or an empty
                    // result adds no reports button.
                    if (!string.IsNullOrEmpty(this.function))
                    {
                        var reportMenuItems = UtilityBase.Current.GetMenusByFunction(this.function);

                        if (reportMenuItems != null && reportMenuItems.Count > 0)
                        {
                            UtilityBase.Current.AddSeperatorIfNeeded(this.toolStrip);

                            ToolStripDropDownButton reportButton = new ToolStripDropDownButton(DataContext.Current.Translations.fenladex_reports, Draritix.Producer.Windows.Forms.Properties.Resources.report_16);

                            var pos = this.toolStrip.Items.Add(reportButton);

                            // A null group starts the separator logic fresh at the top level of
                            // the menu.
                            CreateReportMenu(reportMenuItems, reportButton, null);
                        }
                    } 

                    #region Add buttons to toolbar

                    // The split button's main part sets RefreshInterval to 0, which refreshes once
                    // right away. Its drop-down offers once, every 20 minutes, every 5 minutes,
                    // every 120 seconds and every 60 seconds, each stored in seconds in the item's
                    // Tag.
                    this.refreshToolStripButton = new ToolStripSplitButton(DataContext.Current.Translations.fenladex_refresh_button, Draritix.Producer.Windows.Forms.Properties.Resources.Refresh);
                    this.refreshToolStripButton.Click += (sender, e) => { this.RefreshInterval = 0; };

                    CreateRefreshMenuItem(0);
                    CreateRefreshMenuItem(20 * 60);
                    CreateRefreshMenuItem(5 * 60);
                    CreateRefreshMenuItem(2 * 60);
                    CreateRefreshMenuItem(60);

                    // Marks the entry that matches the current interval, which keeps its value
                    // across rebuilds.
                    SwitchRefreshSelection();

                    var logsToolStripButton = new ToolStripButton(DataContext.Current.Translations.fenladex_audit, Draritix.Producer.Windows.Forms.Properties.Resources.agent);
                    logsToolStripButton.Click += (sender, e) =>
                    {
                        var form = new AuditForm();
                        // The audit form receives the item, the factory and the function code; the
                        // five false flags are passed through as they stand.
                        form.SetDataSource(Item, Factory, function, false, false, false, false, false);
                        form.Show();
                    };

                    var oldRecordsToolStripButton = new ToolStripButton(DataContext.Current.Translations.fenladex_history, Draritix.Producer.Windows.Forms.Properties.Resources.history_16);
                    oldRecordsToolStripButton.Click += (sender, e) =>
                    {
                        // The history form is typed with this view's own generic arguments and
                        // receives the view itself.
                        var form = new HistoryDetailsForm<C, E, F, EF, R>();
                        form.SetDataSource(Item, this);
                        form.Show();
                    };

                    UtilityBase.Current.AddSeperatorIfNeeded(this.toolStrip);

                    var pos2 = this.toolStrip.Items.Add(this.refreshToolStripButton);
                    var pos3 = this.toolStrip.Items.Add(logsToolStripButton);
                    var pos4 = this.toolStrip.Items.Add(oldRecordsToolStripButton);

                    UtilityBase.Current.CreateHelpToolstripButton(this.ParentForm, this.toolStrip, this.HelpTopic);

                    #endregion Add buttons to toolbar

                    // Clearing both flags last means a failure before this point leaves them set,
                    // so the next Activate tries the full rebuild again.
                    this.shouldInitialize = false;
                    this.datasourceChanged = false;

                    UtilityBase.Current.RaiseAddInEvent(AddInEventLocations.AfterShowForm, this.function, this, this.Item);

                    #endregion
                }

                // Runs on every activation. The toolbar is placed only if it is not in the panel
                // yet, exists, has items and PreventAddToolbars is off.
                if (this.documentManager != null)
                {
                    if (this.documentManager.DefaultToolStripPanel != null)
                    {
                        if (!this.documentManager.DefaultToolStripPanel.Controls.Contains(this.toolStrip) && this.toolStrip != null)
                        {
                            if (this.toolStrip.Items.Count > 0)
                            {
                                if (!this.PreventAddToolbars)
                                {
                                    this.documentManager.DefaultToolStripPanel.Controls.Add(this.toolStrip);
                                }
                            }
                        }
                    }
                }

                // Set only when activation got through without an exception. SetDataSource,
                // RefreshContent and the language rebuild rely on it to rebuild an active view at
                // once.
                this.isActivated = true;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Builds the read-only, bordered, multi-line text box used for string fields.
        /// MaximumLineCount is set to lineCount, while the maximum size is 600 by 40 pixels
        /// whatever the count.
        /// </summary>
        private Control CreateTextBoxControl(int lineCount = 1)
        {
            Control c = new AdvancedTextBox
            {
                AutoHeight = true,
                MaximumLineCount = lineCount,
                Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right),
                BorderStyle = BorderStyle.FixedSingle,
                MaximumSize = new Size(600, 40),
                Multiline = true,
                ReadOnly = true
            };

            return c;
        }

        /// <summary>
        /// Adds one drop-down entry to the refresh button and puts the interval in seconds into
        /// Tag, which the click handler and SwitchRefreshSelection read. For example, 300 shows the
        /// minutes text with 5, 60 the seconds text with 60, and 0 or any unlisted value the
        /// refresh-once text.
        /// </summary>
        private void CreateRefreshMenuItem(int refreshInterval)
        {
            ToolStripMenuItem toolStripMenuItem;

            switch (refreshInterval)
            {
                case 60:
                case 2 * 60:
                {
                    toolStripMenuItem = new ToolStripMenuItem(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_every_x_seconds, refreshInterval.ToString()));
                    break;
                }

                case 5 * 60:
                case 20 * 60:
                {
                    toolStripMenuItem = new ToolStripMenuItem(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_every_x_minutes, (refreshInterval / 60).ToString()));
                    break;
                }

                default:
                {
                    toolStripMenuItem = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_refresh_once);
                    break;
                }
            }

            toolStripMenuItem.Tag = refreshInterval;
            // Choosing an entry runs the RefreshInterval setter, which restarts or stops the timed
            // cycle.
            toolStripMenuItem.Click += (sender, e) =>
            {
                this.RefreshInterval = (int)((ToolStripMenuItem)sender).Tag;
            };

            var pos = this.refreshToolStripButton.DropDownItems.Add(toolStripMenuItem);
        }

        /// <summary>
        /// Right alignment adds 5 pixels of right padding; the numeric kinds use it.
        /// </summary>
        private AdvancedLabel CreateLabelControl(bool rightAlign = false)
        {
            var c = new AdvancedLabel
            {
                Padding = new Padding(0, 0, rightAlign ? 5 : 0, 0),
                Margin = new Padding(10, 4, 5, 0),
                TextAlign = rightAlign ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft,
                Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right)
            };

            return c;
        }

        /// <summary>
        /// Shown in blue and underlined. The label auto-sizes and docks left, and the click
        /// handlers attached in Activate read its Text.
        /// </summary>
        private AdvancedLabel CreateLinkLabelControl(bool rightAlign = false)
        {
            var c = new AdvancedLabel
            {
                AutoSize = true,
                Padding = new Padding(0, 0, rightAlign ? 5 : 0, 0),
                TextAlign = rightAlign ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft,
                Margin = new Padding(10, 4, 5, 0),
                Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
                Dock = DockStyle.Left,
                ForeColor = Color.Blue
            };

            c.Font = new Font(c.Font, FontStyle.Underline);

            return c;
        }

        /// <summary>
        /// With AutoCheck off, user clicks do not change the state; only code sets it.
        /// </summary>
        private CheckBox CreateCheckBoxControl()
        {
            var c = new CheckBox
            {
                AutoSize = true,
                Padding = new Padding(0, 0, 0, 0),
                Margin = new Padding(10, 4, 5, 0),
                Location = new Point(0, 0),
                AutoCheck = false,
                UseVisualStyleBackColor = true,
                Anchor = (AnchorStyles.Left | AnchorStyles.Top)
            };

            return c;
        }

        /// <summary>
        /// Builds the report menu recursively from the tree. A node with a Value becomes a menu
        /// item under button, and its children go under that item; a node without a Value adds
        /// nothing, and its children go straight under button. Children are sorted by Group, then
        /// SortingOrder, and a separator goes between neighbours whose groups differ. For example,
        /// children in groups A, A and B get one separator before the B item.
        /// </summary>
        private void CreateReportMenu(Tree<string, ReportingMenuItem> reportMenuItem, ToolStripDropDownItem button, string previousGroup)
        {
            // previousGroup is null for the first child at each level, so a separator never leads
            // a list.
            if (!string.IsNullOrEmpty(previousGroup))
            {
                if (!string.Equals(previousGroup, reportMenuItem.Value.Group))
                {
                    var separator = new ToolStripSeparator();
                    var pos = button.DropDownItems.Add(separator);
                }
            }

            if (reportMenuItem.Value != null)
            {
                var childButton = new ToolStripMenuItem(reportMenuItem.Value.Name);
                childButton.ToolTipText = reportMenuItem.Value.Name;
                childButton.Tag = reportMenuItem.Value;

                if (!string.IsNullOrEmpty(reportMenuItem.Value.IconUrl))
                {
                    childButton.Image = UtilityBase.Current.GetImageFromUrl(reportMenuItem.Value.IconUrl, false, null);
                }

                var pos = button.DropDownItems.Add(childButton);

                button = childButton;

                // Only leaf entries open a report; entries marked IsMenu act as submenus and get
                // no click handler.
                if (!reportMenuItem.Value.IsMenu)
                {
                    childButton.Click += new EventHandler(reportButton_Click);
                }
            }

            previousGroup = null;

            foreach (Tree<string, ReportingMenuItem> menus in reportMenuItem.Values.OrderBy(n => n.Value.Group).ThenBy(n => n.Value.SortingOrder))
            {
                this.CreateReportMenu(menus, button, previousGroup);

                previousGroup = menus.Value.Group;
            }
        }

        /// <summary>
        /// Opens the report stored in the clicked item's Tag for the current Item.
        /// </summary>
        private void reportButton_Click(object sender, EventArgs e)
        {
            try
            {
                var menuItem = sender as ToolStripMenuItem;

                if (menuItem != null)
                {
                    var reportMenuItem = menuItem.Tag as ReportingMenuItem;

                    if (reportMenuItem != null)
                    {
                        UtilityBase.Current.OpenReport(reportMenuItem, Item);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Lets hosts read Title again. Errors thrown by handlers are reported and swallowed, so a
        /// failing listener does not break the rebuild.
        /// </summary>
        protected void RefreshTitle()
        {
            try
            {
                if (this.TitleChanged != null)
                {
                    this.TitleChanged(this, new TitleChangedEventArgs(this));
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Errors thrown by listeners are reported and swallowed, so the setters and Dispose carry
        /// on.
        /// </summary>
        private void OnDataSourceChanged()
        {
            try
            {
                if (this.DataSourceChanged != null)
                {
                    this.DataSourceChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Takes the toolbar out of the panel and marks the view inactive; the controls and the
        /// status subscription remain. The next Activate renews the subscription and rebuilds only
        /// if a flag asks for it. The result is always true.
        /// </summary>
        public virtual bool Deactivate()
        {
            try
            {
                if (this.documentManager != null)
                {
                    if (this.documentManager.DefaultToolStripPanel != null && toolStrip != null)
                    {
                        this.documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
                    }
                }

                this.isActivated = false;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return true;
        }

        /// <summary>
        /// Document manager.
        /// </summary>
        private Draritix.Windows.Forms.IDocumentManager documentManager;

        /// <summary>
        /// The newer contract's document manager, handed on as the control library's.
        /// </summary>
        void IDetailsBase.Initialize(IDocumentManager documentManager)
        {
            // The newer manager is adapted by OlderScreenDocumentManager.For, so both contracts
            // end up in the same field.
            Initialize(OlderScreenDocumentManager.For(documentManager));
        }

        /// <summary>
        /// Without a document manager, Activate builds the toolbar but never places it.
        /// </summary>
        public virtual void Initialize(Draritix.Windows.Forms.IDocumentManager documentManager)
        {
            try
            {
                this.documentManager = documentManager;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        protected Draritix.Windows.Forms.IDocumentManager DocumentManager
        {
            get
            {
                return this.documentManager;
            }
        }

        /// <summary>
        /// Marks the source changed, notifies listeners, refreshes an entity that is already loaded
        /// and rebuilds an active view. An inactive view is rebuilt on its next Activate. When only
        /// a relation or object source exists and nothing has been fetched yet, entity is null and
        /// the rebuild fetches through Item instead.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                this.datasourceChanged = true;

                OnDataSourceChanged();

                if (this.entity != null)
                {
                    this.entity.Refresh();
                }

                if (this.isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        protected abstract IDetailsEditBaseForm CreateEditForm();

        protected abstract ISummaryBaseForm CreateSummaryForm();

        /// <summary>
        /// Activator.CreateInstance without arguments needs a public parameterless constructor on
        /// the derived type. The base constructor takes arguments, so a derived type without one
        /// fails here with MissingMethodException.
        /// </summary>
        internal DetailsBase<C, E, F, EF, R> CreateNew()
        {
            return (DetailsBase<C, E, F, EF, R>)Activator.CreateInstance(this.GetType());
        }

        /// <summary>
        /// Location for help on the web.
        /// </summary>
        public virtual string HelpTopic
        {
            get
            {
                // Derived from the function code; the help button built in Activate uses it.
                return UtilityBase.Current.GetHelpTopicFromFunction(this.function);
            }
        }

        /// <summary>
        /// Small icon for document.
        /// </summary>
        public virtual System.Drawing.Image IconSmall
        {
            get
            {
                return Draritix.Producer.Windows.Forms.Properties.Resources.new_16;
            }
        }

        /// <summary>
        /// Medium icon for document.
        /// </summary>
        public virtual System.Drawing.Image IconMedium
        {
            get
            {
                return Draritix.Producer.Windows.Forms.Properties.Resources.new_32;
            }
        }

        /// <summary>
        /// Large icon for document.
        /// </summary>
        public virtual System.Drawing.Image IconLarge
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Title for document. Should already be translated.
        /// </summary>
        public virtual string Title
        {
            // A relation whose source has a label names the view after that label; otherwise the
            // factory's singular entity label is used. Both go through GetTranslation.
            get
            {
                if (this.relation != null)
                {
                    if (!string.IsNullOrEmpty(relation.Source.Label))
                    {
                        return DataContext.Current.GetTranslation(relation.Source.Label);
                    }
                }

                return DataContext.Current.GetTranslation(this.Factory.EntityFields.LabelSingular);
            }
        }

        /// <summary>
        /// Changed data can be saved to database.
        /// </summary>
        public virtual bool IsEditControl
        {
            get
            {
                // The text boxes this base view creates are read-only as well.
                return false;
            }
        }

        /// <summary>
        /// Retrieve a list of keywords.
        /// </summary>
        /// <returns></returns>
        public List<string> GetKeywords()
        {
            // Collects search keywords: the translated plural label, the names of non-default
            // groups and every field label, each translated and added once by exact,
            // case-sensitive comparison. It skips the same empty default group as the layout but
            // does not consult CheckGroupShow, so groups hidden there still contribute keywords.
            var keywords = new List<string>();

            var lblText = DataContext.Current.GetTranslation(this.Factory.EntityFields.LabelPlural);

            if (!string.IsNullOrEmpty(lblText))
            {
                keywords.Add(lblText);
            }

            foreach (DetailsGroupDefinition detailsGroupDefinition in ((Dictionary<string, DetailsGroupDefinition>)this.cellDefinitions).Values)
            {
                if (!detailsGroupDefinition.IsDefault
                    || ((Dictionary<Int32, DetailsColumnDefinition>)detailsGroupDefinition).Count > 0) // Don't render empty default tab.
                {
                    if (!detailsGroupDefinition.IsDefault)
                    {
                        string keyword = DataContext.Current.GetTranslation(detailsGroupDefinition.Name);

                        if (!string.IsNullOrEmpty(keyword))
                        {
                            if (!keywords.Exists(element => element.Equals(keyword)))
                            {
                                keywords.Add(keyword);
                            }
                        }
                    }

                    foreach (DetailsColumnDefinition detailsColumnDefinition in ((Dictionary<Int32, DetailsColumnDefinition>)detailsGroupDefinition).Values)
                    {
                        foreach (DetailsFieldDefinition detailsFieldDefinition in detailsColumnDefinition.Values)
                        {
                            string keyword = DataContext.Current.GetTranslation(detailsFieldDefinition.Label);

                            if (!string.IsNullOrEmpty(keyword))
                            {
                                if (!keywords.Exists(element => element.Equals(keyword)))
                                {
                                    keywords.Add(keyword);
                                }
                            }
                        }
                    }
                }
            }

            return keywords;
        }

        IFactory IDetailsBase.Factory
        {
            get
            {
                return this.Factory;
            }
        }

        IEntity IDetailsBase.Item
        {
            get
            {
                return this.Item;
            }
        }

        /// <summary>
        /// True while a refresh runs through the refresh-once path of RefreshInterval or through
        /// the apply delegate, set and cleared around RefreshContent.
        /// </summary>
        private bool isRefreshing;
        /// <summary>
        /// If details base is refreshing.
        /// </summary>
        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            protected set { this.isRefreshing = value; }
        }

        int refreshInterval;
        /// <summary>
        /// Seconds between automatic refreshes, where 0 means refresh once now and stop. Setting it
        /// clears the deadline and updates the menu marks. Once a toolbar exists, it then either
        /// cancels a running wait, starts a wait that ends in a refresh after one cycle, or, for 0,
        /// refreshes on the spot. Negative values only change the marks.
        /// </summary>
        public int RefreshInterval
        {
            get
            {
                return refreshInterval;
            }
            set
            {
                this.refreshInterval = value;
                // With the deadline at DateTime.MinValue, the next completed wait cycle sees it as
                // passed and applies a refresh; see
                // waitForApplyBackgroundWorker_RunWorkerCompleted.
                this.startApplyAfter = DateTime.MinValue;

                try
                {
                    if (refreshToolStripButton != null)
                    {
                        SwitchRefreshSelection();

                        // A running wait is only asked to cancel. The new interval takes effect in
                        // its completion handler, which sees the cleared deadline and applies a
                        // refresh.
                        if (waitForApplyBackgroundWorker.IsBusy)
                        {
                            waitForApplyBackgroundWorker.CancelAsync();
                        }
                        else if (refreshInterval > 0)
                        {
                            waitForApplyBackgroundWorker.RunWorkerAsync();
                        }
                        else if (refreshInterval == 0)
                        {
                            // The refresh runs synchronously on the calling thread, and the
                            // finally block resets IsRefreshing even when it throws.
                            this.IsRefreshing = true;
                            try
                            {
                                RefreshContent();
                            }
                            finally
                            {
                                this.IsRefreshing = false;
                            }

                            // The button text goes back to its plain caption, dropping any
                            // countdown shown during a wait.
                            SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityBase.Current.HandleUnexpectedException(ex);
                }
            }
        }

        /// <summary>
        /// Every drop-down entry must carry an int Tag, as CreateRefreshMenuItem gives it, because
        /// the loop casts each item and its Tag.
        /// </summary>
        private void SwitchRefreshSelection()
        {
            foreach (ToolStripMenuItem i in refreshToolStripButton.DropDownItems)
            {
                if ((int)i.Tag == this.RefreshInterval)
                {
                    i.Image = Draritix.Producer.Windows.Forms.Properties.Resources.green_16;
                }
                else
                {
                    i.Image = null;
                }
            }
        }

        /// <summary>
        /// Deadline for the next automatic refresh. WaitForApplyRefresh sets it to now plus the
        /// interval, while RefreshInterval and a cancelled wait reset it to DateTime.MinValue,
        /// meaning due now.
        /// </summary>
        DateTime startApplyAfter;

        BackgroundWorker waitForApplyBackgroundWorker;

        BackgroundWorker applyRefreshBackgroundWorker;

        /// <summary>
        /// Set when a refresh was requested but could not start because the apply worker was busy
        /// or no handle existed. The apply delegate repeats its refresh while it is set, and
        /// HandleCreated starts a refresh for it. The worker clears it when the control is gone.
        /// </summary>
        bool needsRefetch;

        /// <summary>
        /// Starts the countdown to the next refresh: the deadline becomes now plus RefreshInterval
        /// seconds, and the wait worker starts unless it already runs or no handle exists. Each
        /// wait cycle sleeps 100 ms, so an interval of 120 seconds spans up to about 1200 cycles.
        /// </summary>
        public void WaitForApplyRefresh()
        {
            try
            {
                this.startApplyAfter = DateTime.Now.AddSeconds(this.RefreshInterval);

                if (!waitForApplyBackgroundWorker.IsBusy)
                {
                    if (this.IsHandleCreated)
                    {
                        waitForApplyBackgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        // A start skipped here is only traced; this method does not try it again.
                        System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Ignoring wait for apply as no handle currently.");
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Ignoring wait for apply as already busy.");
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        bool firstLoad;

        bool languageChanged;

        /// <summary>
        /// Starts the apply worker, which posts the actual refresh to the UI thread. When the
        /// worker is already busy or there is no handle, the request is kept in needsRefetch, which
        /// the apply delegate and DetailsBase_HandleCreated act on.
        /// </summary>
        private void ApplyRefresh()
        {
            try
            {
                if (!applyRefreshBackgroundWorker.IsBusy)
                {
                    if (this.IsHandleCreated)
                    {
                        applyRefreshBackgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Ignoring apply as no handle currently.");
                        this.needsRefetch = true;
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Ignoring apply as already busy.");
                    this.needsRefetch = true;
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Once an apply has been posted, a positive interval starts the next countdown, which
        /// makes the cycle repeat: wait, apply, wait. The posted refresh may still be pending on
        /// the UI thread when this runs, since the worker only posts it.
        /// </summary>
        private void applyRefreshBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Apply done.");

            if (this.RefreshInterval > 0)
            {
                if (!waitForApplyBackgroundWorker.IsBusy)
                {
                    WaitForApplyRefresh();
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. It only checks that the control still has a live handle and
        /// then posts the refresh loop with BeginInvoke, so the refresh itself runs on the UI
        /// thread. A missing handle, or a control that is disposed or disposing, drops the pending
        /// request by clearing needsRefetch.
        /// </summary>
        private void applyRefreshBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodInvoker del = null;

            try
            {
                if (this.IsHandleCreated)
                {
                    if (!this.IsDisposed)
                    {
                        if (!this.Disposing)
                        {
                            // The loop repeats RefreshContent as long as needsRefetch was set
                            // again during the refresh, so changes arriving mid-refresh are
                            // applied before the loop ends.
                            del = delegate
                            {
                                // Endless refresh of data as long as there are changes in between the fetch and apply.
                                do 
                                { 
                                    this.needsRefetch = false;
                                    this.IsRefreshing = true;
                                    RefreshContent();
                                    this.IsRefreshing = false;

                                    if (needsRefetch)
                                    {
                                        System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : During apply again one or more changes were detected.");
                                    }
                                }
                                while (needsRefetch); 
                            };

                            // BeginInvoke returns at once, so the worker completes right after
                            // posting, not after the refresh. The control can be disposed between
                            // the checks and this call; an ObjectDisposedException from that is
                            // ignored below.
                            IAsyncResult iar = this.BeginInvoke(del);
                        }
                        else
                        {
                            this.needsRefetch = false;
                        }
                    }
                    else
                    {
                        this.needsRefetch = false;
                    }
                }
                else
                {
                    this.needsRefetch = false;
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Catches up a refresh that ApplyRefresh skipped, as soon as a handle exists again.
        /// </summary>
        void DetailsBase_HandleCreated(object sender, EventArgs e)
        {
            if (this.needsRefetch)
            {
                ApplyRefresh();
            }
        }

        /// <summary>
        /// Runs after each 100 ms wait. A passed deadline triggers ApplyRefresh. Otherwise the
        /// button shows the remaining time, and another wait cycle starts if the worker is idle, a
        /// handle exists and the interval is still positive; if not, the countdown ends. For
        /// example, with 42.5 seconds left the button reads the refresh caption followed by the
        /// remaining TimeSpan in parentheses.
        /// </summary>
        private void waitForApplyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // A cancelled wait clears the deadline, so the check below applies the refresh at
                // once.
                startApplyAfter = DateTime.MinValue;
            }

            if (DateTime.Now > startApplyAfter)
            {
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Activating refresh directly.");

                ApplyRefresh();

                // With an interval of 0 this was a one-off refresh, so the caption goes back to
                // plain text.
                if (this.refreshInterval == 0)
                {
                    SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button);
                }
            }
            else
            {
                if (!this.IsDisposed && !this.Disposing)
                {
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Waiting done, still {(startApplyAfter - DateTime.Now).TotalSeconds} seconds left before refresh.");

                    SetTextThreadSave(string.Format("{0} ({1})", DataContext.Current.Translations.fenladex_refresh_button, (startApplyAfter - DateTime.Now)));

                    if (!waitForApplyBackgroundWorker.IsBusy)
                    {
                        if (this.IsHandleCreated)
                        {
                            if (this.RefreshInterval > 0)
                            {
                                System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Cycling wait.");
                                waitForApplyBackgroundWorker.RunWorkerAsync();
                                // Returning here skips the trace and caption reset below, which
                                // belong to the case where the countdown stops.
                                return;
                            }
                        }
                    }

                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Stop waiting endlessly.");

                    if (refreshInterval == 0)
                    {
                        SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button);
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : The control is disposed so no next wait.");
                }
            }
        }

        /// <summary>
        /// A single 100 ms sleep. The countdown is made of many such cycles chained in the
        /// completion handler, which is where the deadline is checked.
        /// </summary>
        private void waitForApplyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine($"{DateTime.Now.ToString("yyyyMMdd-hhmmss.ffff")} : {Title} : Start of wait cycle.");

            Thread.Sleep(100);
        }

        /// <summary>
        /// Sets the refresh button caption from any thread. Off the UI thread it calls itself again
        /// through a blocking Invoke; on the UI thread it writes the text. refreshToolStripButton
        /// must exist.
        /// </summary>
        private void SetTextThreadSave(string text)
        {
            MethodInvoker meth = null;

            if (this.InvokeRequired)
            {
                meth = delegate
                {
                    this.SetTextThreadSave(text);
                };

                Object synchronisationResult = this.Invoke(meth);
            }

            else
            {
                this.refreshToolStripButton.Text = text;
            }
        }

        /// <summary>
        /// The name of these details as the privileges know it: the function they were created for.
        /// </summary>
        protected string DetailsName
        {
            get { return this.function; }
        }

        /// <summary>
        /// Sets the data source of the edit form opened from these details.
        /// </summary>
        protected virtual void EditFormCustomDataSource(IDetailsEditBaseForm addEditForm, object attribute)
        {
            // Only an attribute of the entity type E is handed on; anything else, null included,
            // leaves the edit form without a source. A derived view can override this to pass
            // other values.
            if (attribute is E entity)
            {
                addEditForm.SetDataSource(entity);
            }
        }
    }
}

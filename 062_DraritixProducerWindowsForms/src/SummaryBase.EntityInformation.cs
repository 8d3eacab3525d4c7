using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Draritix.Data;
using Draritix.Data.PlugIns;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Authorization.PlugIns;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines a base summary control.
    /// </summary>
    /// <typeparam name="T0">DataSource type.</typeparam>
    /// <typeparam name="T1">Entity type.</typeparam>
    /// <typeparam name="T2">Entity factory type.</typeparam>
    /// <typeparam name="EF">Entity field collection type.</typeparam>
    /// <typeparam name="R">Relation collection type.</typeparam>
    /// <typeparam name="EI">Entity information type.</typeparam>
    public abstract partial class
        SummaryBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDocumentManager, IDocument, ISummaryBase,
            IEntityFetchCacheProvider
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
        #region Constructor/destructor

        /// <summary>
        /// This flag indicates if it is the first time the UI should be initialized.
        /// </summary>
        private bool FirstTime = true;

        /// <summary>
        /// Indicates that the data source must be loaded upon activation.
        /// </summary>
        private bool setDataSourceOnActivate;

        /// <summary>
        /// Indicates that a data source has been set.
        /// </summary>
        private bool dataSourceSet;

        /// <summary>
        /// Initializes a new instance of the SummaryBase class.
        /// </summary>
        /// <param name="dataSources">Collection of data source specifications.</param>
        public SummaryBase(DataSourceableCollection<T0, T1, T2, EF, R, EI> dataSources)
        {
            try
            {
                // The caller's collection is cloned so that later AddDetailsBase or AddListBase
                // calls on this summary never change the specification list the caller passed in,
                // and the caller's later edits never reach this summary.
                Datasources = dataSources.Clone();
                // The map of specification to created component starts empty; Activate fills it
                // again each time the data source is applied, and the icon and keyword lookups
                // read it.
                _controls = new Dictionary<DataSourceableEntity<T0, T1, T2, EF, R, EI>, IGenericUIComponent>();
            }
            catch (Exception e)
            {
                // The function code is attached to the exception data before reporting, so the
                // error report shows which summary failed.
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    e);

                // Unlike the other handlers in this class, the constructor rethrows, because a
                // half-built summary without specifications or a component map must not reach its
                // caller.
                throw;
            }
        }

        /// <summary>
        /// The cache usable during the processing. If the main summary has an explicit fetch cache, 
        /// that is used to allow all tabs to benefit from the cached rows.
        /// </summary>
        public EntityFetchCache EntityFetchCache { get; } = new EntityFetchCache();

        /// <summary>
        /// Executed when the handle is created.
        /// </summary>
        /// <param name="e">Ignored.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Following the connection status starts only once a window handle exists, because the
            // log-on handler marshals its work through BeginInvoke, which needs a handle.
            GuardLifecycleStep(
                () => { RegisterEventHandler(SubscribeConnectionStatusChange, UnsubscribeConnectionStatusChange); },
                "following the connection state");
        }

        /// <summary>
        /// Occurs when received a new connection manager status.
        /// </summary>
        private bool OnConnectionStatusChange(object sender, StatusChangeEventArgs e)
        {
            // Status events can still arrive after disposal; the handler then does nothing and
            // still returns true like every other path.
            if (this.IsDisposed)
            {
                return true;
            }

            if (e.EventType == EventType.LogOnSucceeded)
            {
                if (this.IsHandleCreated)
                {
                    // The refresh is posted to the UI thread with BeginInvoke, because the status
                    // event may be raised on another thread and RefreshContent touches controls.
                    // Without a handle nothing is posted and the refresh is skipped.
                    BeginInvoke(new Action(RefreshContentFromConnection));
                }
            }

            return true;
        }

        /// <summary>
        /// Releases all resources used by this Control.
        /// </summary>
        /// <param name="disposing">Also dispose managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // I have to empty the Draritix.Producer.DataSource object to prevent memory leaks, but I must
            // leave other objects untouched. The container will already have done this to all objects
            // it contains. The values that I change can only be my own.

            // These won't harm since we are going to set them to null
            // in a few moments. doing it explicitely allows garabage collector
            // to reclaim their memory faster.
            DocumentManager = null;

            // Only references owned by this summary are dropped here; the child controls are left
            // to the base class, which disposes what it contains.
            _entity = null;
            DataItem = null;
            base.Dispose(disposing);
        }

        #endregion

        #region Virtual functions

        /// <summary>
        /// Gets the default fields needed for the summary.
        /// </summary>
        /// <returns>Collection of fields needed for the summary.</returns>
        public virtual DatabaseColumnList GetDefaultFields()
        {
            // The default field list is empty with room for eight columns; summaries override this
            // to name the columns fetched for the entity.
            return new DatabaseColumnList(8);
        }

        #endregion

        #region Data source functions

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="entity">Entity to visualize.</param>
        /// <param name="dataItem">DataItem for the generic data source entity.</param>
        /// <param name="relation">Relation to get to the entity from a parent entity.</param>
        public void SetDataSource(
            T1 entity,
            object dataItem = null,
            EntityRelation relation = null)
        {
            try
            {
                // An entity passed as null is allowed; the Entity getter then fetches it lazily
                // from the data item.
                _entity = entity;
                DataItem = dataItem;
                Relation = relation;

                // Both flags are set: dataSourceSet lets Activate run at all, and
                // setDataSourceOnActivate makes the next Activate rebuild every tab.
                setDataSourceOnActivate = true;
                dataSourceSet = true;

                // An already active summary rebuilds at once; otherwise the rebuild waits until
                // the document manager activates it.
                if (IsActivated)
                {
                    Activate();
                }
            }
            catch (Exception e)
            {
                // Errors are reported but not rethrown, so a failing data source change leaves the
                // caller running with the summary possibly half updated.
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    e);
            }
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="dataItem">DataItem for the generic data source entity.</param>
        protected void SetDataSourceObject(
            object dataItem)
        {
            try
            {
                // The entity is cleared so that the Entity getter fetches it again from the new
                // data item, rather than keeping the one from an earlier data source.
                _entity = null;
                DataItem = dataItem;
                Relation = null;

                setDataSourceOnActivate = true;
                dataSourceSet = true;

                if (IsActivated)
                {
                    Activate();
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    e);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The factory for the entity type.
        /// </summary>
        private T2 _factory;

        /// <summary>
        /// The entity information for the entity type.
        /// </summary>
        private EI _entityInformation;

        /// <summary>
        /// The instance of the entity.
        /// </summary>
        private T1 _entity;

        /// <summary>
        /// Gets the factory for the entity type.
        /// </summary>
        public T2 Factory
        {
            get
            {
                if (_factory == null)
                {
                    // The factory is created lazily once per summary and then reused.
                    _factory = new T2();
                }

                return _factory;
            }
        }

        /// <summary>
        /// Gets the entity information for the entity type.
        /// </summary>
        public EI EntityInformation
        {
            get
            {
                if (_entityInformation == null)
                {
                    _entityInformation = new EI();
                    // The summary function code is applied at the moment the entity information is
                    // first created, which happens on the first read of EntityInformation or
                    // FunctionCode.
                    NameGuiAction(_entityInformation.SummaryFunction);
                }

                return _entityInformation;
            }
        }

        /// <summary>
        /// Gets and eventually fetches the instance of the entity.
        /// </summary>
        public T1 Entity
        {
            get
            {
                // The entity is fetched only once; a failed fetch that returns null is retried on
                // every read while a data item is set.
                if (_entity == null && DataItem != null)
                {
                    // A subclass conversion takes priority; the relation-based filter below is
                    // used only when ConvertDataItemToEntity returns null.
                    var qo = ConvertDataItemToEntity(DataItem);

                    if (qo == null && Relation != null && DataItem is IEntity dataItemEntity)
                    {
                        // Old mechanism.
                        var qSource = Relation.Target.Fields;
                        // Target fields of the relation are read from the data item, and the
                        // source fields become the filter columns on this entity, paired by
                        // position.
                        var qTarget = Relation.Source.Fields;

                        // If either side of the relation has no fields, no filter is built and the
                        // validation error below is raised.
                        if (qSource != null && qSource.Length > 0 && qTarget != null && qTarget.Length > 0)
                        {
                            // Might be composite.
                            qo = new QueryObject();

                            // One equality filter is added per field pair, so for a composite key
                            // of two columns both must match. The loop runs over the target field
                            // count and indexes the source list with the same position.
                            for (var i = 0; i < qSource.Length; i++)
                            {
                                var v = dataItemEntity.GetFieldValue(
                                    ownerClass,
                                    executionOptionsClass,
                                    qSource[i]);

                                qo
                                    .AddFilter(
                                        ownerClass,
                                        executionOptionsClass,
                                        qTarget[i],
                                        CompareOperator.Equals,
                                        v);
                            }
                        }
                    }

                    // Reached with no filter when neither the override nor the relation produced
                    // one, so the summary cannot know which row to show.
                    if (qo == null)
                    {
                        throw
                            new ValidationException(
                                ownerClass,
                                executionOptionsClass,
                                "itgensbe001",
                                DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_entity_on_sb.FormatSafe(
                                    GetType().ToString()));
                    }
                    
                    // Only the default fields of this summary are selected, which keeps the
                    // single-row fetch narrow.
                    qo.SelectFields = GetDefaultFields();

                    _entity = Factory.FetchSingle(ownerClass, executionOptionsClass, qo);
                }

                return _entity;
            }
        }

        /// <summary>
        /// Converts the data item to entity filters if possible.
        /// </summary>
        /// <param name="dataItem">Data item to convert.</param>
        /// <returns>Filters or null of the conversion cannot be done.</returns>
        protected virtual QueryObject ConvertDataItemToEntity(object dataItem)
        {
            // Customize in summaries. Before falling back to old way of hardcoded filters.
            return null;
        }

        /// <summary>
        /// Are the datasources to show.
        /// </summary>
        public DataSourceableCollection<T0, T1, T2, EF, R, EI> Datasources { get; private set; }

        /// <summary>
        /// Determines if the datasources should be serialized. In particular in the Visual Studio editor,
        /// this serialization is unwanted. In a GUI add-in where the user is asked to build datasources,
        /// serialization is wanted.
        /// </summary>
        /// <returns>Flag indicating if the data sources should be serialized.</returns>
        public bool ShouldSerializeDatasources()
        {
            // The data source specifications are never serialized, so the designer does not write
            // them into form code.
            return false;
        }

        /// <summary>
        /// Gets the function for this GUI module.
        /// </summary>
        public string FunctionCode => EntityInformation.SummaryFunction;

        /// <summary>
        /// Gets the MasterObject instance of the gui generator.
        /// </summary>
        public object DataItem { get; private set; }

        /// <summary>
        /// Determines if the DataItem should be serialized.
        /// </summary>
        /// <returns>Flag indicating if the DataItem should be serialized.</returns>
        public bool ShouldSerializeDataItem()
        {
            return false;
        }

        /// <summary>
        /// Gets the relation for the entity to show compared to a parent entity.
        /// </summary>
        public EntityRelation Relation { get; private set; }

        /// <summary>
        /// Determines if the Relation should be serialized.
        /// </summary>
        /// <returns>Flag indicating if the Relation should be serialized.</returns>
        public bool ShouldSerializeRelation()
        {
            return false;
        }

        /// <summary>
        /// Gets the tab control on which the controls are placed.
        /// </summary>
        public AdvancedTabControl TabControl { get;  private set; }

        /// <summary>
        /// Determines if the TabControl should be serialized.
        /// </summary>
        /// <returns>Flag indicating if the TabControl should be serialized.</returns>
        public bool ShouldSerializeTabControl()
        {
            return false;
        }

        /// <summary>
        /// Gets the tab control on which the controls are placed.
        /// </summary>
        TabControl ISummaryBase.TabControl => TabControl;

        /// <summary>
        /// Gets the desired size for the form holding the summary. Implements IAdvancedSummaryBase.
        /// </summary>
        public virtual Size DesiredSize
        {
            // The desired size comes from the shared AdvancedForm default rather than from this
            // summary's content, unless a subclass overrides it.
            get { return AdvancedForm.GetDesiredSizeStatic(ownerClass, executionOptionsClass); }
        }

        /// <summary>
        /// The description of the GUI module.
        /// </summary>
        public virtual string Title
        {
            get
            {
                var s = Helpers.Translations.GetTranslation(
                    ownerClass,
                    executionOptionsClass,
                    Factory.EntityFields.LabelSingular);

                // An empty or missing translation of the singular label falls back to the generic
                // "unknown" text, so the title is never empty.
                if (!string.IsNullOrEmpty(s))
                {
                    return s;
                }

                return DataContext.Current.Translations.fenladex_unknown;
            }
        }

        /// <summary>
        /// Gets the small icon for activities to be shown in the boxes.
        /// </summary>
        /// <param name="owner">Owner of the resources.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <returns>Icon.</returns>
        public virtual Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions)
        {
            var uiComponent = GetTabUiComponent();

            // Without any created tab component the fixed 16-pixel placeholder image is used.
            return uiComponent == null ? Properties.Resources.unknown_image_16 : uiComponent.GetIconSmall(owner, executionOptions);
        }

        /// <summary>
        /// Gets the medium icon for activities to be shown in the boxes.
        /// </summary>
        /// <param name="owner">Owner of the resources.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <returns>Icon.</returns>
        public virtual Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions)
        {
            var uiComponent = GetTabUiComponent();

            return uiComponent == null ? Properties.Resources.unknown_image_32 : uiComponent.GetIconMedium(owner, executionOptions);
        }

        /// <summary>
        /// Gets the large icon for activities to be shown in the boxes.
        /// </summary>
        /// <param name="owner">Owner of the resources.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <returns>Icon.</returns>
        public virtual Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions)
        {
            var uiComponent = GetTabUiComponent();

            return uiComponent == null ? Properties.Resources.unknown_image_64 : uiComponent.GetIconLarge(owner, executionOptions);
        }

        /// <summary>
        /// Picks the component whose icons and keywords represent the summary: the first non-null
        /// component of a default specification, otherwise the first component that was registered.
        /// </summary>
        private IGenericUIComponent GetTabUiComponent()
        {
            var firstEntry = new KeyValuePair<DataSourceableEntity<T0, T1, T2, EF, R, EI>, IGenericUIComponent>();

            if (_controls != null)
            {
                foreach (var pair in _controls)
                {
                    // The first non-null component is remembered while scanning, to be used as the
                    // fallback when no default specification has a component.
                    if (firstEntry.Value == null)
                    {
                        firstEntry = pair;
                    }

                    if (!pair.Key.IsDefault)
                    {
                        continue;
                    }

                    var result = pair.Value;
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            // Dictionary enumeration order is not guaranteed to match insertion order, so the
            // fallback is whichever entry was enumerated first.
            if (firstEntry.Value != null)
            {
                var result = firstEntry.Value;
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        private bool _activated;

        /// <summary>
        /// Is the document activated?
        /// </summary>
        public bool IsActivated
        {
            get => _activated;
            private set => _activated = value;
        }

        /// <summary>
        /// Determines if the IsActivated should be serialized.
        /// </summary>
        /// <returns>Flag indicating if the IsActivated should be serialized.</returns>
        public bool ShouldSerializeIsActivated()
        {
            return false;
        }

        private bool _alwaysShowOpenSelfButton;

        /// <summary>
        /// Indicates that the 'Open SELF' button should always be showing.
        /// </summary>
        public bool AlwaysShowOpenSelfButton {
            get => _alwaysShowOpenSelfButton;
            set => _alwaysShowOpenSelfButton = value;
        }

        /// <summary>
        /// Determines if AlwaysShowOpenSelfButton should be serialized.
        /// </summary>
        /// <returns>Flag indicating if the AlwaysShowOpenSelfButton should be serialized.</returns>
        public bool ShouldSerializeAlwaysShowOpenSelfButton()
        {
            return false;
        }

        /// <summary>
        /// Function to be implemented to extend functionality.
        /// </summary>
        protected virtual void InitializeDocument()
        {
        }

        #endregion

        #region Private functions

        internal SummaryBase<T0, T1, T2, EF, R, EI> CreateNewInstance()
        {
            // The copy is built through the parameterless constructor of the runtime type, so a
            // subclass without one makes this throw.
            var copy = Activator.CreateInstance(GetType());

            if (copy is SummaryBase<T0, T1, T2, EF, R, EI> result)
            {
                return result;
            }

            throw new DraritixSystemException(
                ownerClass,
                executionOptionsClass,
                "itgensbe011",
                "Summary could not be instantiated.");
        }

        /// <summary>
        /// Retrieves the list of keywords for external help.
        /// </summary>
        /// <param name="executionOptions">Execution options for the search.</param>
        /// <returns>List of keywords if available in the applications internal help.
        /// Null if a web search for help should be used. Implements IAdvancedSummaryBase.</returns>
        public List<string> GetKeywords(ExecutionOptions executionOptions)
        {
            try
            {
                DataSourceableEntity<T0, T1, T2, EF, R, EI> detailsInformationToShow = null;

                foreach (var ds in Datasources)
                {
                    // The first default specification wins; later default entries are ignored.
                    if (ds.IsDefault)
                    {
                        detailsInformationToShow = ds;
                        break;
                    }
                }

                // A specification list with no entries makes the indexer below throw, and that
                // exception is reported and null is returned.
                if (detailsInformationToShow == null)
                {
                    // Fall back to the first details/list to show.
                    detailsInformationToShow = Datasources[0];
                }

                // A specification without a created component, for example a tab hidden by rights,
                // returns null, which means a web search is used for help.
                if (_controls.TryGetValue(detailsInformationToShow, out var uiComponent))
                {
                    if (uiComponent != null)
                    {
                        return uiComponent.GetKeywords(executionOptions);
                    }
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptions,
                    "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptions,
                    null,
                    e);
            }

            return null;
        }

        /// <summary>
        /// Deactivates a document.
        /// </summary>
        /// <returns>Was the document de-activated.</returns>
        public virtual bool Deactivate()
        {
            try
            {
                var result = true;
                // Only the selected tab's component is asked, since only that one was activated.
                var selectedTab = TabControl?.SelectedTab;

                // ReSharper disable once PatternAlwaysMatches
                if (selectedTab != null && selectedTab.Controls.Count > 0 && selectedTab.Controls[0] is IDocument)
                {
                    // Currently documents don't notify if denied.
                    result = ((IDocument)selectedTab.Controls[0]).Deactivate();
                }

                // The top tool strip is removed only when the child accepted deactivation and a
                // manager panel exists; IsActivated is cleared whenever the child accepted.
                if (result && DocumentManager != null && DocumentManager.DefaultToolStripPanel != null &&
                    _topToolStrip != null)
                {
                    DocumentManager.DefaultToolStripPanel.Controls.Remove(_topToolStrip);
                }

                if (result)
                {
                    IsActivated = false;
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    e);
            }

            // The method always reports success, including when the child refused or an error
            // occurred.
            return true;
        }

        /// <summary>
        /// Initializes the document.
        /// </summary>
        /// <param name="documentManager">Document manager to use while processing the document.</param>
        public virtual void Initialize(IDocumentManager documentManager)
        {
            try
            {
                // A manager set here makes Activate place the tab control directly on this control
                // rather than inside its own tool strip container.
                DocumentManager = documentManager;
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                    "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    e);
            }
        }

        /// <summary>
        /// Gets the document manager.
        /// </summary>
        protected IDocumentManager DocumentManager { get; private set; }

        /// <summary>
        /// Loads the data source and updates the UI.
        /// </summary>
        /// <param name="owner">Owner to for notifications about resource usage.</param>
        /// <param name="executionOptions">How to call the source.</param>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Refresh content on summary with function '{0}'.".FormatSafe(FunctionCode),
                "itgensbe008",
                null,
                null,
                null,
                null,
                LoggingLevel.Debug);
            
            try
            {
                // This allows the summar to show update content immediately.
                _entity?.Refresh(owner, executionOptions);

                object tabUiPart = null;

                if (TabControl?.SelectedTab != null && TabControl.SelectedTab.Controls.Count > 0)
                {
                    // Only the selected tab is refreshed; the other tabs keep their data until the
                    // summary is activated again.
                    tabUiPart = TabControl.SelectedTab.Controls[0];

                    // WPF components sit inside an ElementHost, so the hosted child is what
                    // implements the list or details interface.
                    if (tabUiPart is ElementHost elementHost)
                    {
                        tabUiPart = elementHost.Child;
                    }
                }

                if (tabUiPart is IListBase list)
                {
                    list.RefreshContent(owner, executionOptions);
                }
                else if (tabUiPart is IDetailsBase details)
                {
                    details.RefreshContent(owner, executionOptions);
                }
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }
        }

        #region Visual U stribute for panels which can be used

        /// <summary>
        /// The status strip used when no document manager is present.
        /// </summary>
        private StatusStrip _status;

        /// <summary>
        /// Gets a <see cref="ToolStripPanel">ToolStripPanel for the bottom edge of the form</see>.
        /// </summary>
        public ToolStripPanel BottomToolStripPanel
        {
            get
            {
                // A document manager's panels take priority over the summary's own tool strip
                // container.
                if (DocumentManager != null)
                {
                    return DocumentManager.BottomToolStripPanel;
                }

                if (_standardHost != null)
                {
                    return _standardHost.BottomToolStripPanel;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a <see cref="ToolStripPanel">ToolStripPanel for the bottom edge of the form</see>.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                if (DocumentManager != null)
                {
                    return DocumentManager.DefaultToolStripPanel;
                }

                if (_standardHost != null)
                {
                    // Without a document manager the default panel is the bottom panel of the
                    // standard host.
                    return _standardHost.BottomToolStripPanel;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="ToolStripPanel">ToolStripPanel for the left edge of the form</see>.
        /// </summary>
        public ToolStripPanel LeftToolStripPanel
        {
            get
            {
                if (DocumentManager != null)
                {
                    return DocumentManager.LeftToolStripPanel;
                }

                if (_standardHost != null)
                {
                    return _standardHost.LeftToolStripPanel;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a <see cref="ToolStripPanel">ToolStripPanel for the right edge of the form</see>.
        /// </summary>
        public ToolStripPanel RightToolStripPanel
        {
            get
            {
                if (DocumentManager != null)
                {
                    return DocumentManager.RightToolStripPanel;
                }

                if (_standardHost != null)
                {
                    return _standardHost.RightToolStripPanel;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a <see cref="StatusStrip">StatusStrip that can be used as a common status bar</see>.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get
            {
                if (DocumentManager != null)
                {
                    return DocumentManager.StatusStrip;
                }

                // Without a document manager the summary creates its own status strip on first use
                // and keeps it.
                if (_status == null)
                {
                    _status = new StatusStrip();
                }

                return _status;
            }
        }

        /// <summary>
        /// Gets a <see cref="ToolStripContentPanel">ToolStripContentPanel</see> into which the various panels are rendered.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                if (DocumentManager != null)
                {
                    return DocumentManager.ToolStripContentPanel;
                }

                if (_standardHost != null)
                {
                    return _standardHost.ContentPanel;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a <see cref="ToolStripPanel">ToolStripPanel for the top edge of the form</see>.
        /// </summary>
        public ToolStripPanel TopToolStripPanel
        {
            get
            {
                if (DocumentManager != null)
                {
                    return DocumentManager.TopToolStripPanel;
                }

                if (_standardHost != null)
                {
                    return _standardHost.TopToolStripPanel;
                }

                return null;
            }
        }

        #endregion

        #region PlugIn interface members for documents

        /// <summary>
        /// The plug-in interface exposes the same lazily fetched entity as the public property, so
        /// reading it may start a database fetch.
        /// </summary>
        IEntity ISummaryBase.Entity => Entity;

        IFactory ISummaryBase.Factory => Factory;

        #endregion

        #endregion
    }
}

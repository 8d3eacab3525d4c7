/*
 * Shows one row of type T1 as a read-only details pane and builds the tool strip of actions for
 * it. The SetDataSource methods store an entity, a related entity or a GUI data item. The Item
 * getter turns that into a query, fetches the row through the document manager's cache and keeps
 * it. Activate then rebuilds the grouped table layout from the cell definitions and fills the
 * default tool strip, but only while m_refreshTitle or m_refreshContent is set. Automatic refresh
 * chains a one-second wait worker, polled until a deadline passes, with a refresher worker that
 * queues RefreshContent back onto the control's thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Details Base control
    /// </summary>
    public abstract partial class DetailsBase<T0, T1, T2, EF, R, EI>
        : AdvancedControl
        , IDataSourceEntity<T0, T1, T2, EF, R>
        , IGenericUIComponent
        , IEventHandlerHelper
        , IDocument
        , IDetailsBase
        , IEntityActionSource
        , IFactoryProvider<T1>
        , IChangeFunctionSource
        where T0 :
            EntityCollectionBase<T1>
            , new()
        where T1 :
            EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF :
            EntityFieldCollection
		where R :
			RelationCollection
		where EI :
            EntityInformation<T1>, new()
    {
		//////////////////////////////////////////////////////////////////////
		// LOCAL VARIABLES
		//////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Set when the title needs to be refreshed at the next activate.
        /// </summary>
        private bool m_refreshTitle = true;

        /// <summary>
        /// Set when the content of the form needs to be refreshed at the next activate.
        /// </summary>
        private bool m_refreshContent = false;

        /// <summary>
        /// Fill flag indicating that this control may be activated.
        /// </summary>
        private bool m_dataSourceSet = false;

        /// <summary>
        /// Whether the window is activated.
        /// </summary>
        private bool m_activated = false;

        /// <summary>
        /// The refresh button.
        /// </summary>
        private ToolStripSplitButton m_refreshButton;

        /// <summary>
        /// The next user refresh.
        /// </summary>
        private DateTime m_nextUserApplyRefresh = DateTime.MinValue;

        /// <summary>
        /// The custom refresh interval.
        /// </summary>
        private int m_refreshInterval;

        /// <summary>
        /// Background worker to refresh the content regularly.
        /// </summary>
        private BackgroundWorker m_backgroundWorkerRefresher;

        /// <summary>
        /// Background worker to wait for the user to stop interacting for a moment.
        /// </summary>
        private BackgroundWorker m_backgroundWorkerUserWait;

        /// <summary>
        /// Whether a (refetch) was skipped because the window was not yet (re)created.
        /// </summary>
        private bool m_refetchSkippedDueToInactive = false;

        /// <summary>
        /// Whether the language has been changed since the controls were last rebuilt.
        /// </summary>
        private bool m_languageSet;

        /// <summary>
        /// Whether refreshing is active.
        /// </summary>
        private bool m_refreshing;

        /// <summary>
        /// Collection of content for custom buttons on the drop down menu of splitter menu buttons.
        /// </summary>
        private ToolStripButtonCollection m_customToolStripButtons;

        /// <summary>
        /// Registered actions upon removal of event handlers.
        /// </summary>
        private List<Action> m_eventHandlerRemoveActions = new List<Action>();

        /// <summary>
        /// Thread-safe read-only and lazy instantiation cell definitions.
        /// </summary>
        private readonly Lazy<DetailsCellDefinitionCollection> m_cellDefinitions;

        /// <summary>
        /// Execution options with the gui action added.
        /// </summary>
        private ExecutionOptions m_executionOptionsWithGuiAction;

        /// <summary>
        /// The default tool strip.
        /// </summary>
        private ToolStrip m_defaultToolStrip;

        /// <summary>
        /// Whether to prevent adding the toolbars to the document manager.
        /// </summary>
        private bool m_preventAddToolbars;

        /// <summary>
        /// The factory.
        /// </summary>
        private T2 m_factory;

        /// <summary>
        /// The entity information.
        /// </summary>
        private EI m_entityInformation;

        /// <summary>
        /// The entity shown.
        /// </summary>
        private T1 m_entity;

        /// <summary>
        /// The data item.
        /// </summary>
        private object m_dataItem;

        /// <summary>
        /// The second data item.
        /// </summary>
        private object m_dataItem2;

        /// <summary>
        /// The relation through which the data item is reached.
        /// </summary>
        private EntityRelation m_relation;

        /// <summary>
        /// The document manager.
        /// </summary>
        private IDocumentManager m_documentManager;

        //////////////////////////////////////////////////////////////////////
        // DELEGATES
		//////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Title changed event handler.
        /// </summary>
        public event TitleChangedEventHandler TitleChanged;

        /// <summary>
        /// Data source changed event handler.
        /// </summary>
        public event EventHandler DataSourceChanged;

		//////////////////////////////////////////////////////////////////////
		// PUBLIC MEMBERS
		//////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Default constructor. Initializes custom tool strip buttons.
        /// </summary>
        public DetailsBase()
        {
            // The title flag starts set, so the first Activate that rebuilds also runs
            // InitializeDocument and raises TitleChanged. Later rebuilds do that only after this
            // flag is set again or the language changed.
            m_refreshTitle = true;
            
            // Dispose runs every action in this list and then sets the field to null. The list
            // therefore has to exist before anything adds a removal action to it.
            m_eventHandlerRemoveActions = new List<Action>();

            // GetCellDefinitions runs only when CellDefinitions is first read. A Lazy built from a
            // factory uses execution-and-publication thread safety, so the factory runs at most
            // once. An exception it throws is cached and rethrown on every later read.
            m_cellDefinitions = new Lazy<DetailsCellDefinitionCollection>(
                () =>
                {
                    return GetCellDefinitions();
                });

            // The collection gets this control as its owner. Activate clears it after a language
            // change, and HandleActivateFunctionDefinedActions appends its items to the default
            // tool strip after the edit actions.
            CustomToolStripButtons =
                new ToolStripButtonCollection(
                    this);
        }

        /// <summary>
        /// Provides the cell definitions of the details.
        /// </summary>
        protected abstract DetailsCellDefinitionCollection GetCellDefinitions();

        /// <summary>
        /// Called when the status of the provider changes.
        /// </summary>
        /// <param name="sender">Raising object.</param>
        /// <param name="statusChangeEventArgs">Description of the status. Use tracing to view the data.</param>
        private bool OnConnectionManagerStatusChange(object sender, StatusChangeEventArgs statusChangeEventArgs)
        {
            var se = statusChangeEventArgs;

            // A disposed pane ignores the notification but still answers true, as every other path
            // here does.
            if (IsDisposed)
            {
                return true;
            }

            // Someone is switching language to the transaction database!

            if (se.EventType == EventType.LanguageChanged)
            {
                // A language switch only sets the flag; nothing is rebuilt yet. Activate reads the
                // same flag to clear the custom buttons, rerun InitializeDocument and raise
                // TitleChanged, and then resets it.
                m_languageSet = true;
            }
            else if (se.EventType == EventType.LogOnSucceeded
                &&
                  m_languageSet)
            {
                // Reached only for a successful log-on that follows a language change, so the pane
                // rebuilds its content in the new language once the new session is usable.
                var owner= se.Owner;
                var executionOptions = se.ExecutionOptions;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Language has changed in function '{0}'.".FormatSafe(FunctionCode),
                    "itgendee024",
                    traceLevel: LoggingLevel.Debug);

                // Status changes may arrive on another thread, so the refresh is queued onto the
                // control's thread. It runs with the owner and options carried by the event, not
                // those of the pane.
                this.BeginInvokeIfRequired(
                    () =>
                    {
                        RefreshContent(se.Owner, se.ExecutionOptions);
                    });
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Automatic refresh is stopped before any handler is removed or field cleared. The
            // interval and both workers are passed by reference, so the call can change those
            // fields directly.
            StopAutomaticRefresh(ref m_refreshInterval, ref m_backgroundWorkerUserWait, ref m_backgroundWorkerRefresher);

            if (m_eventHandlerRemoveActions != null)
            {
                // Each stored removal action runs exactly once here. Nulling the list afterwards
                // makes a second Dispose call skip the loop.
                foreach (var action in m_eventHandlerRemoveActions)
                {
                    action();
                }

                m_eventHandlerRemoveActions = null;
            }

            // The document manager, entity and data item are released, and both event fields are
            // cleared so the pane no longer holds references to its subscribers.
            DocumentManager = null;
            m_entity = null;
            DataItem = null;
            DataSourceChanged = null;
            TitleChanged = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Detail Cell Definitions.
        /// 
        /// Each group has columns which occupy one or more rows in the layout.
        /// 
        /// - When no DBFunctionRecordGroup / ALTER FUNCTION FIELD_GROUP command is specified, all fields are shown ordered by display order from the mdsys.moesysrole_docfields table.
        /// - When no explicit CellValue is specified, the database field is shown. Otherwise it is evaluated (including REGEDIT and other specific syntax).
        /// </summary>
        public DetailsCellDefinitionCollection CellDefinitions
        {
            get
            {
                try
                {
                    // Reading Value runs GetCellDefinitions only on first access. A null result is
                    // stored as the value, so every later read reaches the exception below again.
                    var retval = m_cellDefinitions.Value;

                    if (retval == null)
                    {
                        throw new DraritixSystemException(
                            ownerClass,
                            executionOptionsClass,
                            "itgendee001",
                            DataContext.Current.Translations.fenladex_detailsbase_field_definitions_missing,
                            DataContext.Current.Translations.fenladex_contact_draritix_support);
                    }

                    return retval;
                }
                catch (Exception e)
                {
                    // The exception data gets the function code and, when a row is already held,
                    // its natural key. The bare throw then rethrows the same exception with its
                    // stack trace.
                    e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                    ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, e, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                    throw;
                }
            }
        }

        /// <summary>
        /// Function code as stored in MDSYS.MOESYSROLE_DOCUMENTS.
        /// </summary>
        public string FunctionCode
        {
            // EntityInformation creates EI on its first read, so even asking for the function code
            // instantiates it and names the GUI action.
            get { return EntityInformation.DetailsFunction; }
        }

        /// <summary>
        /// Execution options with the gui action added.
        /// </summary>
        protected ExecutionOptions ExecutionOptionsWithGuiAction
        {
            get
            {
                if (String.IsNullOrEmpty(FunctionCode))
                {
                    // Without a function code there is no GUI action to attach, so the class-level
                    // options are returned as they are.
                    return executionOptionsClass;
                }

                // The clone is cached and rebuilt only when it is missing or the class options now
                // carry another GUI language. For example, after a language switch the next read
                // clones again with the new language.
                if (m_executionOptionsWithGuiAction == null ||
                    m_executionOptionsWithGuiAction.GuiLanguage != executionOptionsClass.GuiLanguage)
                {
                    m_executionOptionsWithGuiAction =
                        executionOptionsClass.CloneWithGuiAction(
                            ownerClass,
                            executionOptionsClass,
                            FunctionCode,
                            "ExecutionOptionsWithGuiAction");
                }

                return m_executionOptionsWithGuiAction;
            }
        }

        /// <summary>
        /// Web Url of this function.
        /// </summary>
        public virtual string WebUrl
        {
            // The base pane has no web address. HandleActivateFunctionDefinedActions adds the
            // open-web button only when an override returns a non-empty value and the user holds
            // the open-web privilege.
            get { return null; }
        }

        /// <summary>
        /// The toolstrip forming the basis for this DetailsBase.
        /// </summary>
        protected ToolStrip DefaultToolStrip
        {
            get
            {
                // Double-checked creation: the unlocked test skips locking once the strip exists,
                // and the test inside the lock stops two threads from both creating one. The lock
                // object is static, so all panes share it.
                if (m_defaultToolStrip == null)
                {
                    lock (m_defaultToolStripLock)
                    {
                        if (m_defaultToolStrip == null)
                        {
                            m_defaultToolStrip = new ToolStrip();

                            // Registered with no add action and DefaultToolStripDispose as its
                            // removal action, so the strip's disposal is tied to the registered
                            // removal actions.
                            RegisterEventHandler(
                                null,
                                DefaultToolStripDispose);

                            // Reading DefaultToolStrip here re-enters the getter, which returns
                            // the field just assigned. The strip starts with a single title label,
                            // and HandleActivateFunctionDefinedActions reads a count of one as
                            // meaning no actions were added yet.
                            DefaultToolStrip.Stretch = true;
                            DefaultToolStrip.Items.Clear();
                            DefaultToolStrip.Items.Add(
                                new ToolStripLabel(Title));
                        }
                    }
                }

                return m_defaultToolStrip;
            }

            private set
            {
                m_defaultToolStrip = value;
            }
        }

        /// <summary>
        /// Whether to prevent this details control from adding its own toolbars to the owning
        /// document manager.
        /// </summary>
        [DefaultValue(false)]
        public bool PreventAddToolbars
        {
            // Activate adds the default tool strip to the document manager's panel only while this
            // is false.
            get { return m_preventAddToolbars; }
            set { m_preventAddToolbars = value; }
        }

        /// <summary>
        /// Provides a list of field names which need to be supplied by the query.
        /// </summary>
        public virtual DatabaseColumnList GetDefaultFields()
        {
            // The query built by Item selects exactly these fields, so the first fetch also
            // triggers GetCellDefinitions. Subclasses can override this to select more columns.
            return CellDefinitions.GetFields();
        }

        /// <summary>
        /// Sets the data source
        /// </summary>
        public void SetDataSource(T1 entity, Object dataItem = null)
        {
            try
            {
                // The entity is stored directly, so Item returns it without querying. DataItem is
                // kept only alongside it. Relation is cleared, so Title falls back to the
                // factory's singular label.
                m_entity = entity;
                DataItem = dataItem;
                Relation = null;

                // Both flags are needed: m_refreshContent makes the next Activate rebuild the
                // controls, and m_dataSourceSet lets Activate pass its data source check.
                m_refreshContent = true;
                m_dataSourceSet = true;

                // Subscribers are told before any rebuild. An active pane rebuilds at once; an
                // inactive one waits for its next Activate call.
                OnDataSourceChanged();

                if (m_activated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                // Failures are tagged with the function code and natural key and reported through
                // the application error handler rather than thrown to the caller.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Sets the data source
        /// </summary>
        public void SetDataSourceRelation(IEntity entity, EntityRelation relation, Object dataItem = null)
        {
            try
            {
                // Clearing the entity makes the next Item read resolve the row by querying through
                // the relation, using the given entity's source field values. The relation's
                // source label also becomes the pane title.
                m_entity = null;
                DataItem = entity;
                Relation = relation;
                // The optional extra item goes to DataItem2, because DataItem now holds the
                // related entity that drives the query.
                DataItem2 = dataItem;

                m_refreshContent = true;
                m_dataSourceSet = true;

                OnDataSourceChanged();

                if (m_activated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Sets the data source
        /// </summary>
        protected void SetDataSourceObject(Object dataItem, object dataItem2 = null)
        {
            try
            {
                // With no entity and no relation, Item falls back to ConvertDataItemToEntity. That
                // needs a public Convert method on the subclass that accepts this item's runtime
                // type.
                m_entity = null;
                DataItem = dataItem;
                Relation = null;
                // DataItem2 is stored beside the primary item but takes no part in resolving the
                // row here.
                DataItem2 = dataItem2;

                m_refreshContent = true;
                m_dataSourceSet = true;

                OnDataSourceChanged();

                if (m_activated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Entity accessor
        /// </summary>
        public T2 Factory
        {
            get
            {
                // The factory comes from the parameterless constructor on first use and is kept
                // for the pane's lifetime. FetchRow, Title, the audit form and the design button
                // all use this one instance.
                if (m_factory == null)
                {
                    m_factory = new T2();
                }

                return m_factory;
            }
        }

        /// <summary>
        /// Entity accessor
        /// </summary>
        public EI EntityInformation
        {
            get
            {
                // EI is created once per pane, and NameGuiAction is called only then, with the
                // details function of that instance.
                if (m_entityInformation == null)
                {
                    m_entityInformation = new EI();
                    NameGuiAction(m_entityInformation.DetailsFunction);
                }

                return m_entityInformation;
            }
        }

        /// <summary>
        /// Entity accessor
        /// </summary>
        public T1 Entity
        {
            get { return m_entity; }
        }

        /// <summary>
        /// Data item from which the entity is determined.
        /// </summary>
        public object DataItem
        {
            get { return m_dataItem; }
            private set { m_dataItem = value; }
        }

        /// <summary>
        /// Do not serialize the data item.
        /// </summary>
        public bool ShouldSerializeDataItem() => false;

        /// <summary>
        /// Second data item.
        /// </summary>
        public object DataItem2
        {
            get { return m_dataItem2; }
            private set { m_dataItem2 = value; }
        }

        /// <summary>
        /// Do not serialize the second data item.
        /// </summary>
        public bool ShouldSerializeDataItem2() => false;

        /// <summary>
        /// Relation through which the data item leads to the entity.
        /// </summary>
        public EntityRelation Relation
        {
            get { return m_relation; }
            private set { m_relation = value; }
        }

        /// <summary>
        /// Do not serialize the relation.
        /// </summary>
        public bool ShouldSerializeRelation() => false;

        /// <summary>
        /// Item accessor - from an entity or the data source, including any relation.
        /// </summary>
        public T1 Item
        {
            get
            {
                try
                {
                    // A row is resolved only while none is held and a data item exists. A found
                    // entity is cached in m_entity, but a null result is not, so each later read
                    // tries again.
                    if (m_entity == null &&
                        DataItem != null)
                    {
                        QueryObject query;

                        // The relation path needs an IEntity data item. Any other item, or a
                        // relation whose source or target field list is null or empty, falls
                        // through to ConvertDataItemToEntity.
                        if (Relation != null &&
                            DataItem is IEntity)
                        {
                            var entity = (IEntity) DataItem;

                            var targetColumns = Relation.Target.Fields;
                            var sourceColumns = Relation.Source.Fields;

                            if (targetColumns != null &&
                                targetColumns.Length > 0 &&
                                sourceColumns != null &&
                                sourceColumns.Length > 0)
                            {
                                query = new QueryObject();

                                // The i-th target field is filtered by the data item's value in
                                // the i-th source field. For example, target ORDER_ID with source
                                // ID and a data item whose ID is 42 gives ORDER_ID = 42.
                                for (int i = 0; i < targetColumns.Length; ++i)
                                {
                                    var targetColumn = targetColumns[i];
                                    var value = entity.GetFieldValue(ownerClass, executionOptionsClass, sourceColumns[i]);

                                    // An equality filter on null can never match a non-nullable
                                    // column, so the query is skipped and null is returned without
                                    // a database round trip.
                                    if (value == null &&
                                        targetColumn.Nullable == false)
                                    {
                                        DraritixTrace.WriteLine(
                                            ownerClass,
                                            executionOptionsClass,
                                            "Query for NULL in non-nullable '" + targetColumn.Name + "' will never retrieve data. Return no row.",
                                            "itgendee025",
                                            traceLevel: LoggingLevel.Debug);

                                        m_entity = null;
                                        return m_entity;
                                    }

                                    query.AddFilter(ownerClass, executionOptionsClass, targetColumn, CompareOperator.Equals, value);
                                }
                            }
                            else
                            {
                                query = null;
                            }
                        }
                        else
                        {
                            query = null;
                        }

                        // Reached both when no relation applied and when the relation had no
                        // usable field lists.
                        if (query == null)
                        {
                            query = ConvertDataItemToEntity(DataItem);
                        }

                        if (query == null)
                        {
                            // An item that cannot be converted leaves the entity null and only
                            // writes a warning to the trace. Activate then reports the data source
                            // as not set.
                            DraritixTrace.WriteLine(
                                ownerClass,
                                executionOptionsClass,
                                DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_entity_on_db.FormatSafe(GetType().ToString()),
                                "itgendee026",
                                traceLevel: LoggingLevel.Warning);

                            m_entity = null;
                        }
                        else
                        {
                            // Only the fields the cell definitions need are selected. FetchRow
                            // then returns a single entity or null.
                            query.SelectFields = GetDefaultFields();

                            m_entity = FetchRow(query);
                        }
                    }

                    return m_entity;
                }
                catch (Exception e)
                {
                    // The pane type and factory type are added to the exception data before the
                    // rethrow, so callers such as Activate report them with the error.
                    e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-detailsbase-type", GetType().Name);

                    if (Factory != null)
                    {
                        e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-detailsbase-factory-type", Factory.GetType().Name);
                    }

                    throw;
                }
            }
        }

        private EntityFetchCache EntityFetchCache
        {
            get
            {
                // Only a document manager that implements IEntityFetchCacheProvider supplies a
                // cache. Otherwise this is null and every fetch goes to the factory.
                return (DocumentManager as IEntityFetchCacheProvider)?.EntityFetchCache;
            }
        }

        /// <summary>
        /// Retrieves a single row from the source using the provided query.
        /// Uses <see cref="EntityFetchCache"/> if the manager supports it.
        /// </summary>
        /// <param name="query">What query.</param>
        /// <returns>A single entity or null.</returns>
        private T1 FetchRow(QueryObject query)
        {
            var cache = EntityFetchCache;
            // The key is derived from the factory's entity fields and the query, using the
            // GUI-action options. Without a cache the key stays null and both cache steps below
            // are skipped.
            var key = cache == null
                ? null
                : EntityFetchCache.BuildKey(
                    ownerClass,
                    ExecutionOptionsWithGuiAction,
                    Factory.EntityFields,
                    query);

            // On a hit the cached object is cast to T1, a trace line is written and no query runs.
            if (key != null &&
                cache.TryGetEntity(
                    ownerClass,
                    ExecutionOptionsWithGuiAction,
                    key,
                    out var cachedEntity))
            {
                DraritixTrace.WriteLine(
                    ownerClass,
                    ExecutionOptionsWithGuiAction,
                    "Row for function '{0}' taken from what this window already read.".FormatSafe(FunctionCode),
                    "itgendee051",
                    traceLevel: LoggingLevel.Debug);

                return (T1) cachedEntity;
            }

            // On a miss the row is read with the GUI-action options. The result is stored under
            // the key even when it is null. RefreshContent clears the cache, so a refresh reads
            // again.
            var fetchedEntity = Factory.FetchSingle(
                ownerClass,
                ExecutionOptionsWithGuiAction,
                query);

            if (key != null)
            {
                cache.SetEntity(key, fetchedEntity);
            }

            return fetchedEntity;
        }

        /// <summary>
        /// When the data source is eg a recordmbfunctionrecord, convert the data item to a query object.
        /// </summary>
        /// <param name="dataItem">The data in supported gui-specific form like a list view item.</param>
        /// <returns>Query object or null.</returns>
        protected virtual QueryObject ConvertDataItemToEntity(Object dataItem)
        {
            // A null item has no runtime type to pick a method by, so null is returned at once.
            if (dataItem is null)
            {
                return null;
            }

            // Reflection looks up a public method named Convert on the concrete subclass with one
            // parameter of the item's runtime type. A subclass supports an item kind by declaring
            // such a method.
            var convertMethod =
                GetType().GetMethod(
                    "Convert",
                    new[] { dataItem.GetType() });

            if (convertMethod is null)
            {
                return null;
            }

            // A return value that is not a QueryObject becomes null. An exception thrown inside
            // Convert arrives wrapped in a TargetInvocationException, as reflection invocation
            // does.
            return
                convertMethod.Invoke(
                       this,
                       new[] { dataItem }) as
                    QueryObject;
        }

        /// <summary>
        /// Custom tool strip buttons to add to the default tool strip.
        /// </summary>
        public ToolStripButtonCollection CustomToolStripButtons
        {
            get
            {
                return m_customToolStripButtons;
            }

            private set
            {
                m_customToolStripButtons = value;
            }
        }

        /// <summary>
        /// Do not serialize custom tool strip buttons elements.
        /// </summary>
        public bool ShouldSerializeCustomToolStripButtons() => false;

        /// <summary>
        /// Template method for children to adjust control-specific document properties.
        /// DO NOT CALL BASE METHOD. It doesn't do anything anyway, but it's not supposed to.
        /// </summary>
        protected virtual void InitializeDocument()
        {
        }

        /// <summary>
        /// Activates this control.
        /// </summary>
        public virtual void Activate()
        {
         	try
            {
                // Function access is checked first. The next test reads Item, so resolving the
                // row, and possibly querying it, happens here.
                UtilityBase.Current.CheckFormFunctionAccess(ownerClass, executionOptionsClass, FunctionCode);

                // Throws a validation exception when no SetDataSource method has run or the row
                // could not be resolved. The outer catch reports it, so Activate itself does not
                // throw.
                if (false == m_dataSourceSet ||
                    Item == null)
                {
                    throw new ValidationException(
                        ownerClass,
                        executionOptionsClass,
                        "itgendee014",
                        DataContext.Current.Translations.fenladex_datasource_not_set_on_detailspanebase.FormatSafe(GetType().ToString()));
                }

                // The control tree is rebuilt only while a title or content refresh is pending.
                // Later calls, for example when the window is merely reactivated, only make sure
                // the tool strip is added.
                if (m_refreshTitle ||
                    m_refreshContent)
                {
                    // Initialize.
                    UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "BEFORE_INITIALIZE", FunctionCode, this, Item, null);

                    // Both initialize events are raised back to back, before any control is
                    // created, with the current Item as argument.
                    UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "AFTER_INITIALIZE", FunctionCode, this, Item, null);

                    try
                    {
                        // Layout and painting stay suspended while the children are replaced. The
                        // finally block resumes both even when building fails.
                        SuspendLayout();
                        WindowsUIHelper.SuspendPainting(Handle);

                        // The children are copied to an array first, because disposing a child
                        // removes it from Controls. Enumerating the live collection would change
                        // it during the loop.
                        foreach (Control oldControl in Controls.Cast<Control>().ToArray())
                        {
                            oldControl.Dispose();
                        }

                        Controls.Clear();

                        // New workers are created on every rebuild. The refresher runs
                        // DoWorkRefreshStream. The wait worker sleeps one second per run and
                        // supports cancellation, which the RefreshInterval setter uses.
                        m_backgroundWorkerRefresher = new BackgroundWorker();
                        m_backgroundWorkerRefresher.DoWork += HandleDoWork;
                        m_backgroundWorkerRefresher.RunWorkerCompleted += HandleRunWorkerCompleted;

                        m_backgroundWorkerUserWait = new BackgroundWorker();
                        m_backgroundWorkerUserWait.WorkerSupportsCancellation = true;
                        m_backgroundWorkerUserWait.DoWork += HandleDoWorkUserWait;
                        m_backgroundWorkerUserWait.RunWorkerCompleted += HandleRunWorkerCompletedUserWait;

                        // One tooltip manager and one tooltip object are shared by every label
                        // hover handler created in this rebuild.
                        var ultraToolTipManager = new UltraToolTipManager(components);

                        ultraToolTipManager.ContainingControl = this;

                        var tipInfo = new Infragistics.Win.ToolTip(this);
                        tipInfo.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
                        tipInfo.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
                        tipInfo.RightMargin = 12;

                        // To combine multiple group layout panels in one scrollable container.

                        DBLayoutPanel dbLayoutPanelHead;

                        // With more than one group, each group becomes an expandable box in one
                        // scrolling head panel. With a single group its layout panel is added
                        // directly and scrolls by itself.
                        if (CellDefinitions.Count > 1)
                        {
                            dbLayoutPanelHead = new DBLayoutPanel();
                            dbLayoutPanelHead.Padding = new Padding(0, 0, 1, 0);
                            
                            dbLayoutPanelHead.Dock = DockStyle
                                .Fill;

                            dbLayoutPanelHead.AutoScroll = true;
                            Controls.Add(dbLayoutPanelHead);
                        }
                        else
                        {
                            dbLayoutPanelHead = null;
                        }

                        // groupPosition counts only the groups actually shown. It is the head
                        // panel row of each box and is also stored in each value control's Tag.
                        var groupPosition = 0;
                        foreach (var group in CellDefinitions.Values)
                        {
                            // An empty default group is skipped. So is any group whose
                            // CheckGroupShow callback returns false; both leave no gap row.
                            if (group.IsDefault &&
                                group.Count == 0)
                            {
                                continue;
                            }

                            if (group.CheckGroupShow != null &&
                                ! group.CheckGroupShow(
                                    this,
                                    new CheckDetailsGroupShowEventArgs(this)))
                            {
                                continue;
                            }

                            var dbLayoutPanel = new DBLayoutPanel();
                            // The group panel's layout stays suspended until all of its cells are
                            // placed, and resumes at the end of this group.
                            dbLayoutPanel.SuspendLayout();

                            dbLayoutPanel.AutoSize = true;
                            dbLayoutPanel.Dock = DockStyle.Fill;
                            
                            // Only the single-group panel scrolls by itself; in the multi-group
                            // case the head panel scrolls instead.
                            if (CellDefinitions.Count <= 1)
                            {
                                dbLayoutPanel.AutoScroll = true;
                            }

                            UltraExpandableGroupBox groupBox = null;

                            if (CellDefinitions.Count > 1)
                            {
                                groupBox = new UltraExpandableGroupBox();
                                groupBox.AutoSize = true;
                                groupBox.Dock = DockStyle.Fill;
                                // The box caption is the translated group name.
                                groupBox.Text = ((ITranslator)Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, group.Name);

                                // AutoSize follows the expanded state: true while expanded, false
                                // once collapsed, so a collapsed box no longer grows to fit the
                                // hidden panel.
                                EventHandler expandedStateChanged = 
                                    (h, e) =>
                                    {
                                        try
                                        {
                                            UltraExpandableGroupBox theSender = h as
                                                UltraExpandableGroupBox;

                                            groupBox.AutoSize = theSender.Expanded;
                                        }
                                        catch (Exception ex)
                                        {
                                            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
                                        }
                                    };

                                // The handler is attached through RegisterEventHandler, paired
                                // with an action that detaches it.
                                RegisterEventHandler(
                                    () =>
                                    {
                                        groupBox.ExpandedStateChanged += expandedStateChanged;
                                    },
                                    () =>
                                    {
                                        groupBox.ExpandedStateChanged -= expandedStateChanged;
                                    });
                                
                                // The initial state comes from the definition: a group marked
                                // Collapsed starts closed.
                                groupBox.Expanded = !group.Collapsed;

                                // Panel < Group < Panel < Columns

                                if (!WindowsUIHelper.IsInfragisticsStyleLoaded)
                                {
                                    // Without the loaded style, the layout panel goes into an
                                    // extra group-box panel added to the box's controls. With the
                                    // style, it goes straight into the box's own Panel.
                                    var panelForOldUgly = new UltraExpandableGroupBoxPanel();
                                    panelForOldUgly.Dock = DockStyle.Fill;
                                    panelForOldUgly.AutoSize = true;
                                    panelForOldUgly.Controls.Add(dbLayoutPanel);
                                    groupBox.Controls.Add(panelForOldUgly);
                                }
                                else
                                {
                                    groupBox.Panel.Controls.Add(dbLayoutPanel);
                                    groupBox.Panel.AutoSize = true;
                                }

                                // Each shown group adds one auto-size row to the head panel and is
                                // placed at that row.
                                dbLayoutPanelHead.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                                dbLayoutPanelHead.Controls.Add(
                                     groupBox,
                                     0,
                                     groupPosition);
                            }
                            else
                            {
                                // Single group: the layout panel itself scrolls.

                                Controls.Add(dbLayoutPanel);
                            }

                            // Determine column height.

                            var columnCount = group.Count;

                            // Max(x) across columns.

                            var heightPerColumn =
                                new Dictionary<int, int>(columnCount);

                            for (var i = 0; i < columnCount; ++i)
                            {
                                // Every column index gets a starting height of zero, so a column
                                // with no fields still has an entry for the maximum below.
                                heightPerColumn.AddSafe(
                                    ownerClass,
                                    executionOptionsClass,
                                    i,
                                    0);
                            }
                            
                            foreach (var column in group.Values)
                            {
                                foreach (var field in column.Values)
                                {
                                    // A column's height is the sum of its fields' heights, each
                                    // one row when unset.
                                    heightPerColumn[column.Position] += field.Height.GetValueOrDefault(1);

                                    var columnsSpan = field.Width.GetValueOrDefault(1);

                                    if (columnsSpan > 1)
                                    {
                                        // A field wider than the columns left from its position is
                                        // narrowed to them. For example, width 4 at position 1 of
                                        // 3 columns becomes 2.
                                        if (columnsSpan > (columnCount - column.Position))
                                        {
                                            field.Width = columnCount - column.Position;
                                        }
                                        else
                                        {
                                            for (int i = 2; i <= columnsSpan; ++i)
                                            {
                                                // Otherwise each further spanned column also gets
                                                // the field's height. For example, width 2 and
                                                // height 3 at column 0 add 3 to columns 0 and 1.
                                                heightPerColumn[column.Position + i - 1] += field.Height.GetValueOrDefault(1);

                                            }
                                        }
                                    }

                                }
                            }

                            // Max(y) for all x.

                            var heightAllColumns = 0;

                            foreach (var kvp in heightPerColumn)
                            {
                                // The grid height is the tallest column. For example, column
                                // heights 4, 2 and 5 give 5 rows.
                                if (kvp.Value > heightAllColumns)
                                {
                                    heightAllColumns = kvp.Value;
                                }
                            }

                            // One cell per column and grid row; a cell set to true is already
                            // taken by a placed field.
                            var vacant = new bool[columnCount,heightAllColumns];

                            // Create columns definition.

                            for (var k = 0; k < columnCount; k++)
                            {
                                if (k > 0)
                                {
                                    // Each group column takes three table columns: a 20-pixel
                                    // spacer before all but the first, a 200-pixel label column,
                                    // and a value column sharing the rest. So labels land at table
                                    // columns 0, 3 and 6.
                                    dbLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));
                                }

                                dbLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
                                dbLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                            }

                            // Create row default definition.
                            for (var r = 0; r < heightAllColumns; r++)
                            {
                                // Every grid row becomes an auto-size table row, so the row height
                                // follows its tallest control.
                                dbLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                            }

                            foreach (var column in group.Values)
                            {
                                foreach (var field in column.Values)
                                {
                                    // Determine row position.

                                    int rowPosition = -1;

                                    // The scan starts at the field's own Position row and takes
                                    // the first row whose cell in the field's column is free, then
                                    // marks the whole width-by-height block taken. If no row is
                                    // free, rowPosition stays -1, which lets the table layout
                                    // place the control itself.
                                    for (var b = field.Position; b < heightAllColumns; b++)
                                    {
                                        if (! vacant[column.Position, b])
                                        {
                                            rowPosition = b;

                                            var columnWidth = field.Width.GetValueOrDefault(1);
                                            var rowHeight = field.Height.GetValueOrDefault(1);

                                            for (var k = 1; k <= columnWidth; ++k)
                                            {
                                                for (var l = 1; l <= rowHeight; ++l)
                                                {
                                                    vacant[column.Position + k - 1, b + l - 1] = true;
                                                }
                                            }

                                            break;
                                        }
                                    }

                                    // Add controls.

                                    var tableLayoutPosition = column.Position * 3;

                                    // The value control sits one table column right of its label,
                                    // matching the column styles above.
                                    var tableLayoutPositionLabel =
                                        tableLayoutPosition + 1;

                                    var labelColumnLabel =
                                        CreateNewAdvancedLabel(false);

                                    // Only a non-empty label is translated. The translated text
                                    // also names the automation elements, even when the label
                                    // itself is hidden.
                                    var translatedLabel =
                                        !String.IsNullOrEmpty(field.Label) ?
                                        ((ITranslator)Helpers.Translations).GetTranslation(ownerClass, executionOptionsClass, field.Label)?.Trim() :
                                        null;
                                    
                                    // The label text is empty when there is no label or HideLabel
                                    // is set. The label control is still added, so the label cell
                                    // is never left without a control.
                                    if (String.IsNullOrEmpty(field.Label) ||
                                        (field.Options & DetailsFieldOptions.HideLabel) != 0)
                                    {
                                        labelColumnLabel.Text = String.Empty;
                                    }
                                    else
                                    {
                                        labelColumnLabel.Text = translatedLabel;
                                    }

                                    if (field.LabelPrefixImageType != LabelPrefixImageType.None)
                                    {
                                        // A prefix image wraps the label in another control, and
                                        // that wrapper is what gets named and added to the grid.
                                        var controlWithPrefix = WindowsUIHelper.CreateLabelWithImagePrefix(
                                                labelColumnLabel,
                                                field.LabelPrefixImageType);

                                        AutomationNaming.SetName(controlWithPrefix, translatedLabel);
                                        dbLayoutPanel.Controls.Add(controlWithPrefix, tableLayoutPosition, rowPosition);
                                    }
                                    else
                                    {
                                        dbLayoutPanel.Controls.Add(labelColumnLabel, tableLayoutPosition, rowPosition);
                                    }

                                    // To be used in evaluation.

                                    labelColumnLabel.Tag = field.DatabaseColumn;

                                    // Hover help is wired only for database columns that have
                                    // documentation. The handler reads the column back from the
                                    // label's Tag.
                                    if (field.DatabaseColumn != null &&
                                        !String.IsNullOrEmpty(field.DatabaseColumn.Documentation))
                                    {
                                        EventHandler mouseHoverEventHandler =
                                            (sender, e) =>
                                            {
                                                // The shared tooltip is hidden first, so a tip shown
                                                // for another label does not stay up.
                                                tipInfo.Hide();

                                                if (sender is Label theSender)
                                                {
                                                    if (theSender.Tag is DatabaseColumn databaseColumn)
                                                    {
                                                        // The documentation is translated and escaped for
                                                        // formatted tooltip text, and its line endings
                                                        // become formatted-text line breaks.
                                                        var text = WindowsUIHelper.EscapeFormattedText(
                                                                        ((ITranslator)Helpers.Translations).GetTranslation(this.ownerClass, this.executionOptionsClass, databaseColumn.Documentation)).
                                                                    ReplaceLineEndings("<br/>");

                                                        // The padding is 15 percent of the text length but
                                                        // at least five spaces, followed by a period. For
                                                        // example, 40 characters get 6 spaces and 10
                                                        // characters get 5.
                                                        var extraLength =
                                                            Math.Max((int)(text.Length * 0.15), 5);

                                                        tipInfo.ToolTipText = text.PadRight(text.Length + extraLength, ' ') + ".";
                                                        tipInfo.TopMargin = 3;
                                                        tipInfo.LeftMargin = 3;
                                                        tipInfo.RightMargin = 10;

                                                        tipInfo.Show();
                                                    }
                                                }
                                            };

                                        RegisterEventHandler(
                                            () =>
                                                {
                                                    labelColumnLabel.MouseHover += mouseHoverEventHandler;
                                                },
                                            () =>
                                            {
                                                labelColumnLabel.MouseHover -= mouseHoverEventHandler;
                                            });

                                        EventHandler mouseLeaveEventHandler =
                                            (sender, e) =>
                                            {
                                                // Leaving the label hides the tooltip only if it is
                                                // currently visible.
                                                if (tipInfo != null &&
                                                    tipInfo.IsVisible)
                                                {
                                                    tipInfo.Hide();
                                                }
                                            };

                                        RegisterEventHandler(
                                            () =>
                                            {
                                                labelColumnLabel.MouseLeave += mouseLeaveEventHandler;
                                            },
                                            () =>
                                            {
                                                labelColumnLabel.MouseLeave -= mouseLeaveEventHandler;
                                            });
                                    }

                                    Control control;

                                    // A database column gets a control chosen by its
                                    // DisplayControl. Without one, the GetContent callback
                                    // supplies the control. With neither, the value cell stays
                                    // empty.
                                    if (field.DatabaseColumn != null)
                                    {
                                        control = CreateControlForColumn(field);
                                    }
                                    else if (field.GetContent != null)
                                    {
                                        const int currentPurposeShowDatatypes = 78;

                                        // The callback receives the fixed purpose constant through
                                        // its event arguments.
                                        control= field.GetContent(this, new GetContentEventArgs(currentPurposeShowDatatypes));

                                        if (control != null)
                                        {
                                            // A flow panel from the callback fills and auto-sizes
                                            // its cell; any other control docks to the left.
                                            if (control is FlowLayoutPanel)
                                            {
                                                control.AutoSize = true;
                                                control.Dock = DockStyle.Fill;
                                            }
                                            else
                                            {
                                                control.Dock = DockStyle.Left;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        control = null;
                                    }

                                    AutomationNaming.SetValueName(control, translatedLabel);

                                    // A null control, from an unknown display kind, a missing
                                    // image or a callback returning null, leaves only the label in
                                    // that row.
                                    if (control != null)
                                    {
                                        // The image comes from the field's image field or column
                                        // for the current Item, with EmptyImage as fallback.
                                        // imageSource is an out value later used to name the
                                        // picture for automation.
                                        var image = WindowsUIHelper.GetImageForField(
                                            ownerClass,
                                            executionOptionsClass,
                                            field.ImageEntityField,
                                            field.DatabaseColumn,
                                            Item,
                                            field.EmptyImage,
                                            null,
                                            out var imageSource);
                                        
                                        if (image != null)
                                        {
                                            // With an image, the control is wrapped in a
                                            // two-column table: a 40-pixel picture column and the
                                            // control filling the rest. The wrapper then takes the
                                            // control's place.
                                            var imageThumbnailPanel =
                                                new TableLayoutPanel()
                                                {
                                                    AutoSize = true,
                                                    Margin = WindowsUIHelper.Padding0Around
                                                };

                                            imageThumbnailPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
                                            imageThumbnailPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

                                            var pictureBox = new PictureBox();
                                            pictureBox.Anchor = AnchorStyles.Top;
                                            var pictureSize = WindowsUIHelper.PictureBoxSize;
                                            pictureBox.MinimumSize = pictureSize;
                                            pictureBox.MaximumSize = pictureSize;
                                            pictureBox.Margin = WindowsUIHelper.Padding0Around;
                                            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

                                            // Fields whose image field name contains either
                                            // substring get a resized, bordered copy at the
                                            // picture box size. Any other image is shown as
                                            // returned.
                                            if (field.ImageEntityField.Name.Contains("pasfoto") ||
                                                field.ImageEntityField.Name.Contains("lvr_"))
                                            {
                                                pictureBox.Image = WindowsUIHelper.AddBorderToImage(ownerClass, executionOptionsClass,
                                                    ImageUtility.GetResizedImage(ownerClass, executionOptionsClass, DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass),
                                                        image,
                                                        pictureSize,
                                                        true,
                                                        true,
                                                        true,
                                                        true,
                                                        imageSource));
                                            }
                                            else
                                            {
                                                pictureBox.Image = image;
                                            }

                                             AutomationNaming.SetImageName(pictureBox, imageSource);
                                           
                                            imageThumbnailPanel.Controls.Add(
                                                pictureBox,
                                                0,
                                                0);

                                            control.Dock = DockStyle.Fill;
                                            control.Margin = WindowsUIHelper.Padding3Around;

                                            imageThumbnailPanel.Controls.Add(
                                                control,
                                                1,
                                                0);

                                            // The wrapper's minimum height follows the picture
                                            // box, so the row is at least as tall as the picture.
                                            imageThumbnailPanel.MinimumSize =
                                                new Size(
                                                    imageThumbnailPanel.MinimumSize.Width,
                                                    pictureBox.Height);

                                            imageThumbnailPanel.Dock = DockStyle.Fill;

                                            control = imageThumbnailPanel;
                                        }

                                        // The value goes one table column right of the label. Its
                                        // Tag is then set to the group index, replacing any Tag
                                        // the control got while being created.
                                        dbLayoutPanel.Controls.Add(control, tableLayoutPositionLabel, rowPosition);
                                        control.Tag = groupPosition;

                                        var columnSpan = field.Width.GetValueOrDefault(1);
                                        
                                        // One label column applies?
                                        if (columnSpan > 1)
                                        {
                                            // A value spanning n group columns covers 1 + (n - 1)
                                            // * 3 table columns. For example, width 2 from column
                                            // 0 spans table columns 1 through 4: its own value
                                            // column, the spacer, the next label column and the
                                            // next value column.
                                            dbLayoutPanel.SetColumnSpan(control, 1 + (columnSpan - 1) * 3);
                                        }

                                        var rowSpan = field.Height.GetValueOrDefault(1);

                                        if (rowSpan > 1)
                                        {
                                            // The row span is the field height whenever it is
                                            // above one, matching the block marked taken in the
                                            // grid.
                                            dbLayoutPanel.SetRowSpan(control, rowSpan);
                                        }
                                    }
                                }
                            }

                            // Each group panel resumes its own layout and lays out once after all
                            // of its cells are in place.
                            dbLayoutPanel.ResumeLayout();
                            dbLayoutPanel.PerformLayout();

                            groupPosition++;
                        }

                        if (m_languageSet)
                        {
                            // After a language change the custom buttons are cleared.
                            // m_languageSet is reset at the end of this block.
                            CustomToolStripButtons.Clear();
                        }

                        if (m_refreshTitle ||
                            m_languageSet)
                        {
                            // InitializeDocument runs before TitleChanged is raised, so subclass
                            // document settings are in place when title listeners react.
                            InitializeDocument();
                            RefreshTitle();
                        }

                        m_languageSet = false;
                    }
                    catch (Exception ex)
                    {
                        // Build failures are reported here, so the finally block still restores
                        // painting and the activate steps below still run.
                        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
                    }
                    finally

                    {
                        // Painting and layout resume in the opposite order of their suspension,
                        // then Refresh forces an immediate repaint.
                        WindowsUIHelper.ResumePainting(this.Handle);
                        ResumeLayout();
                        PerformLayout();
                        Refresh();
                    }

                    // Activate.
                    UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "BEFORE_ACTIVATE", FunctionCode, this, Item, null);

                    // Tool strip actions are built between the two activate events. The flags are
                    // reset only after this call, so an exception here leaves them set and the
                    // next Activate rebuilds again.
                    HandleActivateFunctionDefinedActions(ownerClass, executionOptionsClass);

                    // Reset refresh flags.
                    m_refreshTitle = false;
                    m_refreshContent = false;

                    UtilityBase.Current.RaiseAddInEvent(ownerClass, executionOptionsClass, "AFTER_ACTIVATE", FunctionCode, this, Item, null);
                }

                // Be nice to the user - add details tool bar if not detected earlier.
                if (DocumentManager != null &&
                    DocumentManager.DefaultToolStripPanel != null &&
                    !DocumentManager.DefaultToolStripPanel.Controls.Contains(DefaultToolStrip) &&
                    DefaultToolStrip != null &&
                    DefaultToolStrip.Items.Count > 0 &&
                    !PreventAddToolbars)
                {
                    // The strip is added only when the panel does not yet hold it, it has items
                    // and PreventAddToolbars is false. Deactivate removes it again.
                    DocumentManager.DefaultToolStripPanel.Controls.Add(DefaultToolStrip);
                }

                // The pane counts as active only when nothing escaped above. Only then do
                // SetDataSource and RefreshContent rebuild immediately.
                m_activated = true;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));
                // Failures are tagged with the function code, the natural key and the pane type,
                // then reported; callers of Activate never see an exception.
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-detailsbase-type", GetType().Name);

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void HandleActivateFunctionDefinedActions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Actions are added when the default strip still holds at most its title label, or
            // when there is no document manager or tool strip panel. A strip that already holds
            // actions is not filled again.
            if (DocumentManager == null ||
                DocumentManager.DefaultToolStripPanel == null ||
                DefaultToolStrip == null ||
                DefaultToolStrip.Items.Count <= 1)
            {
                // The open-web button needs both a non-empty WebUrl and the open-web privilege.
                if (!string.IsNullOrEmpty(WebUrl) &&
                    UtilityBase.Current.IsUserPrivileged(
                        owner,
                        executionOptions, UtilityBase.Current.OpenWebFunction))
                {
                    ToolStripButton openWebButton =
                        new ToolStripButton(
                            DataContext.Current.Translations.fenladex_open_web, Resources.internet_16);

                    openWebButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_web_supertip,
                                UtilityBase.Current.OpenWebFunction,
                                openWebButton);
                    
                    EventHandler openWebClick =
                        (sender, e) =>
                        {
                            try
                            {
                                // WebUrl is read again at click time, not captured when the button
                                // is built.
                                UtilityBase.Current.OpenWebUrl(owner, executionOptions, WebUrl);
                            }
                            catch (Exception ex)
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                            }
                        };

                    RegisterEventHandler(
                        () =>
                        {
                            openWebButton.Click += openWebClick;
                        },
                        () =>
                        {
                            openWebButton.Click -= openWebClick;
                        });

                    DefaultToolStrip.Items.Add(openWebButton);
                    WindowsUIHelper.AddSeperatorIfNeeded(DefaultToolStrip);
                }

                var summaryFunction = EntityInformation.SummaryFunction;

                // The open-summary button needs a summary function the user is privileged for.
                if (!String.IsNullOrEmpty(summaryFunction) &&
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, summaryFunction))
                {
                    var summaryForm =
                        WindowsUIHelper.FindParentOrSelf<ISummaryBase>(owner, executionOptions, this);

                    // The button appears when the pane is not inside a summary form, or that form
                    // has another function code, or both hold rows with non-null primary keys that
                    // compare unequal, or the form asks to always show it. A summary form showing
                    // this same row hides it.
                    if (summaryForm == null ||
                        (
                            !String.IsNullOrEmpty(summaryForm.FunctionCode) &&
                            !String.Equals(FunctionCode, summaryForm.FunctionCode) ||
                            (
                                summaryForm.Entity != null &&
                                summaryForm.Entity.GetPrimaryKeyValueNullable(owner, executionOptions) != null &&
                                m_entity != null &&
                                m_entity.GetPrimaryKeyValueNullable(owner, executionOptions) != null &&
                                summaryForm.Entity.GetPrimaryKeyValue(owner, executionOptions) != m_entity.GetPrimaryKeyValueNullable(owner, executionOptions)
                            ) ||
                            summaryForm.AlwaysShowOpenSelfButton)
                        )
                    {
                        var menuItem = new ToolStripButton(DataContext.Current.Translations.fenladex_open, null);

                        EventHandler menuItemClick = (v, w) =>
                        {
                            try
                            {
                                // Each click creates a new summary form. The row goes in as a data
                                // item when the new form already reports one, otherwise as its
                                // entity. Only a Form instance is shown.
                                var form =
                                    EntityInformation.CreateSummaryForm(
                                        owner,
                                        executionOptions);

                                if (Item != null)
                                {
                                    if (form.DataItem != null)
                                    {
                                        form.SetDataSource(null, Item);
                                    }
                                    else
                                    {
                                        form.SetDataSource(Item, null);
                                    }

                                    if (form is Form form1)
                                    {
                                        form1.Show();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                            }
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                menuItem.Click += menuItemClick;
                            },
                            () =>
                            {
                                menuItem.Click -= menuItemClick;
                            });

                        menuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_summary_supertip,
                                EntityInformation.DetailsFunction,
                                menuItem);
                    
                        DefaultToolStrip.Items.Add(menuItem);
                    }
                }

                // Edit, copy and delete appear only when an edit function exists, the user may
                // change it and an edit form can be created. Here that form only supplies the
                // icons.
                if (CanChangeItem(owner, executionOptions))
                {
                    var addEditForm = EntityInformation.CreateEditForm(
                                owner,
                                executionOptions);

                    if (addEditForm != null)
                    {
                        ToolStripButton editMenuItem =
                            new ToolStripButton(
                                DataContext.Current.Translations.fenladex_edit_button,
                                addEditForm.GetEditIconSmall(
                                                owner, executionOptions));

                        EventHandler editMenuItemClick = (s, e) =>
                        {
                            // Each click opens a fresh edit form through ShowEditForm, with the
                            // owner and options captured when the button was built.
                            ShowEditForm(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                editMenuItem.Click += editMenuItemClick;
                            },
                            () =>
                            {
                                editMenuItem.Click -= editMenuItemClick;
                            });

                        editMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_edit_details_supertip,
                                EntityInformation.EditFunction,
                                editMenuItem);

                        DefaultToolStrip.Items.Add(editMenuItem);

                        ToolStripButton copyMenuItem =
                            new ToolStripButton(
                                DataContext.Current.Translations.fenladex_copy_button,
                                addEditForm.GetAddIconSmall(
                                    owner, executionOptions));

                        EventHandler copyMenuItemClick = (p, q) =>
                        {
                            ShowCopyForm(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                copyMenuItem.Click += copyMenuItemClick;
                            },
                            () =>
                            {
                                copyMenuItem.Click -= copyMenuItemClick;
                            });

                        copyMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_copy_details_supertip,
                                EntityInformation.EditFunction,
                                copyMenuItem);

                        DefaultToolStrip.Items.Add(copyMenuItem);

                        ToolStripButton deleteMenuItem =
                            new ToolStripButton(
                                DataContext.Current.Translations.fenladex_delete_label,
                                Resources.delete_16);

                        EventHandler deleteMenuItemClick = ( w,  x) =>
                        {
                            // Delete asks for confirmation before anything is removed.
                            DeleteItemAfterConfirmation(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                deleteMenuItem.Click += deleteMenuItemClick;
                            },
                            () =>
                            {
                                deleteMenuItem.Click -= deleteMenuItemClick;
                            });

                        deleteMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_delete_current_row_supertip,
                                EntityInformation.EditFunction,
                                deleteMenuItem);

                        DefaultToolStrip.Items.Add(deleteMenuItem);
                    }
                }

                // Custom buttons are appended after the edit actions and before reports, audit and
                // history.
                foreach (ToolStripItem toolStripItem in CustomToolStripButtons)
                {
                    DefaultToolStrip.Items.Add(toolStripItem);
                }

                if (!String.IsNullOrEmpty(FunctionCode))
                {
                    // Report menus need a function code and at least one menu for it. The
                    // drop-down is always added but stays hidden unless the user may run reports.
                    var menus =
                        UtilityBase.Current.GetMenusByFunction(
                            owner,
                            executionOptions,
                            FunctionCode);

                    // Top level of menus.
                    if (menus != null && menus.Count > 0)
                    {
                        WindowsUIHelper.AddSeperatorIfNeeded(DefaultToolStrip);

                        var parentMenu =
                            new ToolStripDropDownButton(
                                DataContext.Current.Translations.fenladex_reports, Resources.report_16);

                        parentMenu.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_reports_menu_supertip,
                                "fenladex_run_report",
                                parentMenu);

                        parentMenu.Visible =
                            UtilityBase.Current.IsUserPrivileged(
                                owner,
                                executionOptions,
                                "fenladex_run_report");

                        DefaultToolStrip.Items.Add(parentMenu);

                        // BuildMenu receives the whole tree with no previous group, so no
                        // separator precedes its first entry.
                        BuildMenu(
                            executionOptions,
                            menus,
                            parentMenu,
                            null);
                    }
                }

                // The audit button depends only on the fixed audit privilege, not on the row.
                if (CanAuditItem(owner, executionOptions))
                {
                    ToolStripButton auditButton =
                        new ToolStripButton(
                            DataContext.Current.Translations.fenladex_audit,
                            Resources.audit_16);

                    EventHandler auditButtonClick = (n, o) =>
                        {
                            ShowAuditForm(owner, executionOptions, this);
                        };

                    RegisterEventHandler(
                        () =>
                        {
                            auditButton.Click += auditButtonClick;
                        },
                        () =>
                        {
                            auditButton.Click -= auditButtonClick;
                        });

                    auditButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                            owner,
                            executionOptions,
                            DataContext.Current.Translations.fenladex_open_audit_supertip,
                            "fenladex_audit",
                            auditButton);
                    
                    DefaultToolStrip.Items.Add(auditButton);
                }

                // Likewise, history depends only on the fixed history privilege.
                if (CanViewHistoryOfItem(owner, executionOptions))
                {
                    ToolStripButton historyToolStripButton =
                        new ToolStripButton(
                            DataContext.Current.Translations.fenladex_history,
                            Resources.history_16);

                    EventHandler historyToolStripButtonClick = (p, q) =>
                    {
                        ShowHistoryForm(owner, executionOptions, this);
                    };

                    RegisterEventHandler(
                        () =>
                        {
                            historyToolStripButton.Click += historyToolStripButtonClick;
                        },
                        () =>
                        {
                            historyToolStripButton.Click -= historyToolStripButtonClick;
                        });

                    historyToolStripButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                            owner,
                            executionOptions,
                            DataContext.Current.Translations.fenladex_open_history_supertip,
                            "fenladex_history",
                            historyToolStripButton);

                    DefaultToolStrip.Items.Add(historyToolStripButton);
                }

                if (UtilityBase.Current.IsUserPrivileged(
                        owner,
                        executionOptions,
                        "fenladex_refresh"))
                {
                    // The refresh split button exists only for users with the refresh privilege.
                    // Its drop-down selects the automatic refresh interval.
                    m_refreshButton =
                        new ToolStripSplitButton(
                            DataContext.Current.Translations.fenladex_refresh_button,
                            Resources.refresh_16);

                    m_refreshButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                            owner,
                            executionOptions,
                            DataContext.Current.Translations.fenladex_refresh_supertip,
                            "fenladex_refresh",
                            m_refreshButton);

                    m_refreshButton.Visible =
                        UtilityBase.Current.IsUserPrivileged(
                            owner,
                            executionOptions,
                            "fenladex_refresh");

                    // Clicking the button face sets the interval to zero, which refreshes once and
                    // ends automatic refresh, because HandleRunWorkerCompleted continues only for
                    // a positive interval.
                    EventHandler refreshClick = (sender, e) => { RefreshInterval = 0; };
                    // A local copy is captured, so the add and remove actions act on this very
                    // button even after m_refreshButton is replaced by a later build.
                    var refreshToolStripButton = m_refreshButton;

                    RegisterEventHandler(
                        () =>
                        {
                            refreshToolStripButton.Click += refreshClick;
                        },
                        () =>
                        {
                            refreshToolStripButton.Click -= refreshClick;
                        });

                    // The entries are every 10 s, every 30 s, every 5 min, every 30 min, and once.
                    // Their Tag values drive RefreshInterval and the marker set by
                    // UpdateRefreshButton.
                    AddRefreshMenu(10);
                    AddRefreshMenu(30);
                    AddRefreshMenu(300);
                    AddRefreshMenu(1800);
                    AddRefreshMenu(0);

                    // Marks the entry that equals the current interval before the button is shown.
                    UpdateRefreshButton();

                    WindowsUIHelper.AddSeperatorIfNeeded(DefaultToolStrip);

                    DefaultToolStrip.Items.Add(refreshToolStripButton);
                }

                // The design button receives the factory's entity fields.
                UtilityBase.Current.AddDesignButton(owner, executionOptions, this, DefaultToolStrip, Factory.EntityFields);

                if (UtilityBase.Current.IsUserPrivileged(
                        owner,
                        executionOptions,
                        "fenladex_studio_compare_contents"))
                {
                    WindowsUIHelper.AddSeperatorIfNeeded(DefaultToolStrip);

                    var compareButton =
                        new ToolStripButton(DataContext.Current.Translations.fenladex_compare);

                    compareButton.Image = Resources.compare_properties_16;
                    compareButton.ToolTipText = DataContext.Current.Translations.fenladex_compare_properties;
                    // Compare shows the property differences of the entities in
                    // Studio.ComparedEntities. Its click handler is attached directly rather than
                    // through RegisterEventHandler.
                    compareButton.Click += CompareButton_Click;

                    DefaultToolStrip.Items.Add(compareButton);
                }

                // Similar rows are offered only when EntityInformation builds a query for the
                // current Item. The query is built now but runs only when the drop-down first
                // opens.
                var similarQueryObject =
                    EntityInformation.QueryObjectSimilarEntities(owner, executionOptions, Item);

                if (similarQueryObject != null)
                {
                    var versionsToolStripMenu =
                        new ToolStripDropDownButton(
                            DataContext.Current.Translations.fenladex_similar, Resources.patch_16);

                    versionsToolStripMenu.DropDownOpening +=
                        (e, v) =>
                        {
                            try
                            {
                                // The fetch runs once. After the first opening the drop-down holds
                                // either the rows or a single none entry, so later openings skip
                                // the query.
                                if (!versionsToolStripMenu.HasDropDownItems)
                                {
                                    var similar = Factory.FetchMulti(
                                                            owner,
                                                            executionOptions,
                                                            similarQueryObject,
                                                            false);

                                    if (similar != null &&
                                        similar.Count > 0)
                                    {
                                        foreach (T1 entity in similar)
                                        {
                                            // Double linking so the value is evaluated at the time of adding to the
                                            // list.

                                            T1 _version = entity;

                                            // Each entry is labelled with the row's natural key
                                            // and opens a new summary form for that row, fed in
                                            // the same way as the open-summary button.
                                            ToolStripMenuItem backupItem =
                                                new ToolStripMenuItem(
                                                    _version.GetNaturalKeyValue(owner, executionOptions),
                                                    Resources.patch_16,
                                                    (m,
                                                     n) =>
                                                    {
                                                        if (m is ToolStripMenuItem)
                                                        {
                                                            try
                                                            {
                                                                var form =
                                                                    EntityInformation.CreateSummaryForm(
                                                                        owner,
                                                                        executionOptions);

                                                                if (_version != null)
                                                                {
                                                                    if (form.DataItem != null)
                                                                    {
                                                                        form.SetDataSource(null, _version);
                                                                    }
                                                                    else
                                                                    {
                                                                        form.SetDataSource(_version, null);
                                                                    }

                                                                    if (form is Form form1)
                                                                    {
                                                                        form1.Show();
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                                                                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));

                                                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                                                            }
                                                        }
                                                    });

                                            versionsToolStripMenu.DropDownItems.Add(backupItem);
                                        }
                                    }
                                    else
                                    {
                                        versionsToolStripMenu.DropDownItems.Add(DataContext.Current.Translations.fenladex_no_similar_objects);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));

                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                            }
                        };

                    DefaultToolStrip.Items.Add(versionsToolStripMenu);
                }

                if (UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help"))
                {
                    // The help button is created with the parent form and HelpTopic. An action it
                    // hands back is registered only as a removal action.
                    WindowsUIHelper.CreateHelpToolstripButton(
                        owner,
                        executionOptions,
                        ParentForm,
                        DefaultToolStrip,
                        HelpTopic,
                        out var registerAction);

                    if (registerAction != null)
                    {
                        RegisterEventHandler(null, registerAction);
                    }
                }
            }
        }

        private void CompareButton_Click(object sender, EventArgs e)
        {
            // Without compared entities only a warning is shown, and no comparison is opened.
            if (Studio.ComparedEntities == null)
            {
                GenericUIHelper.ReportMessage(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    DataContext.Current.Translations.fenladex_select_multiple_objects_of_same_type,
                    messageType: MessageType.Warning,
                    messageCode: "itgendee022");

                return;
            }

            UtilityBase.Current.ShowPropertyDifferences(Studio.ComparedEntities, Studio.CellDefinition);
        }

        private Control CreateControlForColumn(
              DetailsFieldDefinition field)
        {
            Control retval;

            // DisplayControl selects the control kind. Unknown values return null, which Activate
            // treats as no value control for that field.
            switch (field.DisplayControl)
            {
                case "checkbox":
                    var checkBoxColumnBoolean = NewCheckBox();
                    retval = checkBoxColumnBoolean;

                    // A null field value shows as unchecked. The box is disabled, and with
                    // AutoCheck off it does not toggle itself.
                    checkBoxColumnBoolean.Checked =
                        Item.GetFieldValue<bool?>(ownerClass, executionOptionsClass, field.DatabaseColumn)
                            .GetValueOrDefault(false);
                    checkBoxColumnBoolean.Enabled = false;
                    break;

                case "currency":
                case "amount":

                    var textBoxColumnValue = NewAdvancedTextBox(false);
                    retval = textBoxColumnValue;

                    // The Currency option wins over any format. Otherwise the format is N with the
                    // column scale, so scale 2 gives N2, unless field.Format replaces it.
                    if ((field.Options & DetailsFieldOptions.Currency) != 0)
                    {
                        textBoxColumnValue.IsCurrency = true;
                    }
                    else
                    {
                        textBoxColumnValue.Format =
                            "N{0}".FormatSafe(field.DatabaseColumn.Scale);

                        if (!String.IsNullOrEmpty(field.Format))
                        {
                            textBoxColumnValue.Format = field.Format;
                        }
                    }

                    // The text is set after the format, as the raw value converted with the
                    // current culture; a null value gives an empty string.
                    textBoxColumnValue.Text =
                        Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));
                    break;

                case "integer":
                    var textBoxNonCurrencyNumberValue = NewAdvancedTextBox(false);
                    retval = textBoxNonCurrencyNumberValue;
                    // Integers use the same N-with-scale default and Format override as amounts,
                    // without the currency option.
                    textBoxNonCurrencyNumberValue.Format =
                            "N{0}".FormatSafe(field.DatabaseColumn.Scale);

                    if (!String.IsNullOrEmpty(field.Format))
                    {
                        textBoxNonCurrencyNumberValue.Format = field.Format;
                    }

                    textBoxNonCurrencyNumberValue.Text =
                        Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));
                    break;

                case "percentage":
                    var textBoxPercentageValue = NewAdvancedTextBox(false);
                    retval = textBoxPercentageValue;
                    // Percentages follow the same format rules as integers.
                    textBoxPercentageValue.Format =
                        "N{0}".FormatSafe(field.DatabaseColumn.Scale);

                    if (!String.IsNullOrEmpty(field.Format))
                    {
                        textBoxPercentageValue.Format = field.Format;
                    }

                    textBoxPercentageValue.Text =
                        Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));
                    break;

                case "datetime":
                    var textBoxColumnDateTimeValue = NewAdvancedTextBox(false);
                    retval = textBoxColumnDateTimeValue;

                    if (!String.IsNullOrEmpty(field.Format))
                    {
                        textBoxColumnDateTimeValue.Format = field.Format;
                    }
                    else
                    {
                        // The default quotes the dashes and colons as literals, so the culture's
                        // time separator is never substituted. It shows two-digit day and month, a
                        // four-digit year and a 24-hour time with seconds.
                        textBoxColumnDateTimeValue.Format = "dd'-'MM'-'yyyy' 'HH':'mm':'ss";
                    }

                    textBoxColumnDateTimeValue.Text = Convert.ToString(
                        Item.GetFieldValue(
                            ownerClass,
                            executionOptionsClass,
                            field.DatabaseColumn));

                    break;

                case "date":
                    var textBoxColumnDateValue = NewAdvancedTextBox(false);
                    retval = textBoxColumnDateValue;

                    if (!String.IsNullOrEmpty(field.Format))
                    {
                        textBoxColumnDateValue.Format = field.Format;
                    }
                    else
                    {
                        // Dates without a Format default to day, month and four-digit year with
                        // literal dashes.
                        textBoxColumnDateValue.Format = "dd'-'MM'-'yyyy";
                    }

                    textBoxColumnDateValue.Text = Convert.ToString(
                        Item.GetFieldValue(
                            ownerClass,
                            executionOptionsClass,
                            field.DatabaseColumn));

                    break;

                case "time":
                    var textBoxColumnTimeValue = NewAdvancedTextBox(false);
                    retval = textBoxColumnTimeValue;
                    
                    if (!String.IsNullOrEmpty(field.Format))
                    {
                        textBoxColumnTimeValue.Format = field.Format;
                    }
                    else
                    {
                        // Times without a Format default to 24-hour hours, minutes and seconds
                        // with literal colons.
                        textBoxColumnTimeValue.Format = "HH':'mm':'ss";
                    }

                    textBoxColumnTimeValue.Text =
                        Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));
                    break;

                case "picklist":
                case "text":
                case "color":
                case "picklistwithtext":
                case "textwithbutton":
                    // Text-like kinds get a read-only box limited to one line. It is bound to the
                    // Item property named after the column, with formatting on and updates when
                    // the property changes.
                    var textBoxColumnValue1 = CreateNewReadOnlyTextBox(1);
                    retval = textBoxColumnValue1;
                    
                    textBoxColumnValue1.DataBindings.Add(
                        "Text",
                        Item,
                        field.DatabaseColumn.Name,
                        true,
                        DataSourceUpdateMode.OnPropertyChanged);

                    // The field definition is kept in the Tag, so code holding the control can
                    // find its field.
                    textBoxColumnValue1.Tag = field;
                    break;

                case "textarea":
                    // Text areas allow as many lines as the field height, or six lines when the
                    // height is unset.
                    var textAreaColumn = CreateNewReadOnlyTextBox(field.Height.GetValueOrDefault(6));
                    retval = textAreaColumn;
                    
                    textAreaColumn.DataBindings.Add(
                        "Text",
                        Item,
                        field.DatabaseColumn.Name,
                        true,
                        DataSourceUpdateMode.OnPropertyChanged);

                    textAreaColumn.Tag = field;
                    break;

                case "plsql":
                    var plSqlColumn = CreateNewReadOnlyTextBox(field.Height.GetValueOrDefault(6));
                    retval = plSqlColumn;

                    plSqlColumn.DataBindings.Add(
                        "Text",
                        Item,
                        field.DatabaseColumn.Name,
                        true,
                        DataSourceUpdateMode.OnPropertyChanged);

                    plSqlColumn.Tag = field;

                    // The PL/SQL kind also switches to the generic monospace family at the box's
                    // current font size.
                    plSqlColumn.Font =
                        new Font(
                            FontFamily.GenericMonospace,
                            plSqlColumn.Font.Size);
                    break;

                case "url":
                    var labelUrlValue = NewAdvancedTextBoxLink(false);
                    retval = labelUrlValue;

                    var url = Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));
                    retval.Text = url;

                    // Link kinds always show the text, but the click handler is attached only for
                    // a non-empty value, so an empty link does nothing when clicked.
                    if (String.IsNullOrEmpty(url))
                    {
                        break;
                    }
                    
                    var urlMouseEventHandler =
                        new MouseEventHandler(LabelOpenUrl_MouseClick);

                    RegisterEventHandler(
                        () =>
                        {
                            labelUrlValue.MouseClick += urlMouseEventHandler;
                        },
                        () =>
                        {
                            labelUrlValue.MouseClick -= urlMouseEventHandler;
                        });
                    break;

                case "emailaddress":
                    var labelEmailAddressValue = NewAdvancedTextBoxLink(false);
                    retval = labelEmailAddressValue;

                    var emailAddress = Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));
                    retval.Text = emailAddress;

                    if (String.IsNullOrEmpty(emailAddress))
                    {
                        break;
                    }

                    var emailMouseEventHandler =
                        new MouseEventHandler(LabelSendMail_MouseClick);

                    RegisterEventHandler(
                        () =>
                        {
                            labelEmailAddressValue.MouseClick += emailMouseEventHandler;
                        },
                        () =>
                        {
                            labelEmailAddressValue.MouseClick -= emailMouseEventHandler;
                        });
                    break;

                case "telephone":
                    var labelTelephoneValue = NewAdvancedTextBoxLink(false);

                    var telephone =
                        Convert.ToString(Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn));

                    labelTelephoneValue.Text = telephone;

                    // The telephone link follows the same rule: a handler only for a non-empty
                    // number.
                    if (!String.IsNullOrEmpty(telephone))
                    {
                        var telephoneMouseEventHandler =
                            new MouseEventHandler(LabelPhone_MouseClick);

                        RegisterEventHandler(
                            () =>
                            {
                                labelTelephoneValue.MouseClick += telephoneMouseEventHandler;
                            },
                            () =>
                            {
                                labelTelephoneValue.MouseClick -= telephoneMouseEventHandler;
                            });
                    }

                    retval = labelTelephoneValue;
                    break;

                case "icon":
                    // The icon's bytes come from the field value, with a name built from the
                    // column for the image call and EmptyImage as fallback.
                    var imageIcon = ImageUtility.GetImageFromBytes(ownerClass, executionOptionsClass,
                            DataContext.Current,
                            DataUtility.ConvertToByteArr(ownerClass, executionOptionsClass, Item.GetFieldValue(ownerClass, executionOptionsClass, field.DatabaseColumn)),
                            "icon-" + field.DatabaseColumn.Name,
                            field.EmptyImage);

                    if (imageIcon != null)
                    {
                        var pictureIconPanel =
                            new Panel();
                        pictureIconPanel.Margin = WindowsUIHelper.Padding0Around;
                        // Setting both the minimum and maximum size to the shrunk icon size also
                        // forces the panel's Size to it, and that size is the target of the resize
                        // below.
                        pictureIconPanel.Dock = DockStyle.Fill;

                        // Make sure size is controlled with apple frame.
                        var iconSize =
                            WindowsUIHelper.ShrinkToMaximumSize(
                                ownerClass,
                                executionOptionsClass,
                                imageIcon.Size,
                                WindowsUIHelper.ApplePhotoFrameSize);
                        
                        pictureIconPanel.MinimumSize = iconSize;
                        pictureIconPanel.MaximumSize = iconSize;

                        // Reference comparison decides: the empty image is shown as it is, while a
                        // real icon is resized to the panel size and bordered.
                        if (!ReferenceEquals(imageIcon, field.EmptyImage))
                        {
                            imageIcon =
                                WindowsUIHelper.AddBorderToImage(ownerClass, executionOptionsClass,
                                    ImageUtility.GetResizedImage(ownerClass, executionOptionsClass, DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass),
                                        imageIcon,
                                        pictureIconPanel.Size,
                                        true,
                                        true,
                                        true,
                                        true,
                                        null),
                                    pictureIconPanel.Size);
                        }

                        var pictureIcon = new PictureBox();
                        pictureIcon.Image = imageIcon;
                        pictureIcon.Dock = DockStyle.Fill;
                        pictureIcon.SizeMode = PictureBoxSizeMode.Zoom;
                        pictureIconPanel.Controls.Add(pictureIcon);

                        retval = pictureIconPanel;
                    }
                    else
                    {
                        retval = null;
                    }
                    break;

                case "imagefromurl":
                    System.Drawing.Image imageFromUrl = null;

                    string url1 = Convert.ToString(Item.GetFieldValue(ownerClass,
                            executionOptionsClass, field.DatabaseColumn));

                    // No URL means no download. A null image, whether from an empty URL or the
                    // image call, returns no control.
                    if (!String.IsNullOrEmpty(url1))
                    {
                        imageFromUrl =
                            ImageUtility.GetImageFromUrl(
                                 ownerClass,
	                             executionOptionsClass,
                                 DataContext.Current,
                                 url1,
                                 false,
                                 null,
                                 field.EmptyImage);
                    }

                    if (imageFromUrl != null)
                    {
                        var panelImageFromUrl =
                            new Panel();

                        panelImageFromUrl.Margin = WindowsUIHelper.Padding0Around;
                        panelImageFromUrl.Dock = DockStyle.Fill;

                        // Make sure size is controlled with apple frame.
                        var imageFromUrlSize =
                            WindowsUIHelper.ShrinkToMaximumSize(
                                ownerClass,
                                executionOptionsClass,
                                imageFromUrl.Size, 
                                WindowsUIHelper.ApplePhotoFrameSize);
                        
                        panelImageFromUrl.MinimumSize = imageFromUrlSize;
                        panelImageFromUrl.MaximumSize = imageFromUrlSize;

                        // As with icons, only an image other than the empty one is resized and
                        // bordered.
                        if (!ReferenceEquals(imageFromUrl, field.EmptyImage))
                        {
                            imageFromUrl =
                                WindowsUIHelper.AddBorderToImage(ownerClass, executionOptionsClass,
                                    ImageUtility.GetResizedImage(ownerClass, executionOptionsClass, DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass),
                                        imageFromUrl,
                                        panelImageFromUrl.Size,
                                        true,
                                        true,
                                        true,
                                        true,
                                        null),
                                    panelImageFromUrl.Size);
                        }

                        var pictureBoxFromUrl = new PictureBox();
                        pictureBoxFromUrl.Image = imageFromUrl;
                        pictureBoxFromUrl.Margin = new Padding(0, 3, 3, 3);
                        pictureBoxFromUrl.Dock = DockStyle.Fill;
                        pictureBoxFromUrl.SizeMode = PictureBoxSizeMode.Zoom;
                        panelImageFromUrl.Controls.Add(pictureBoxFromUrl);

                        retval = panelImageFromUrl;
                    }
                    else
                    {
                        retval = null;
                    }
                    break;

                default:
                    return null;
            }

            return retval;
        }
        
        private Control CreateNewReadOnlyTextBox(int maximumLines)
        {
            // MaximumLineCount caps auto-height. The maximum height is 500 pixels, and a width of
            // 0 leaves the width unlimited.
            return 
                new AdvancedTextBox()
                {
                    AutoHeight = true,
                    MaximumLineCount = maximumLines,
                    Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right,
                    BorderStyle = BorderStyle.None,
                    MaximumSize = new Size(0, 500),
                    Multiline = true,
                    ReadOnly = true
                };
        }

        private void AddRefreshMenu(int refreshInterval)
        {
            var refreshMenuItem = new ToolStripMenuItem();
            // Intervals of 10 and 30 are labelled in seconds, 300 and 1800 in minutes (5 and 30),
            // and any other value, 0 here, as refresh once.
            switch (refreshInterval)
            {
                case 10:
                case 30:
                    refreshMenuItem.Text =
                        DataContext.Current.Translations.fenladex_every_x_seconds.FormatSafe(refreshInterval.ToString());
                    break;
                case 300:
                case 1800:
                    refreshMenuItem.Text =
                        DataContext.Current.Translations.fenladex_every_x_minutes.FormatSafe((refreshInterval / 60).ToString());
                    break;
                default:
                    refreshMenuItem.Text =
                        DataContext.Current.Translations.fenladex_refresh_once;
                    break;
            }

            // The interval is stored in the Tag, where both the click handler and
            // UpdateRefreshButton read it.
            refreshMenuItem.Tag = refreshInterval;

            EventHandler refreshClick = (sender, e) =>
                {
                    if (sender is ToolStripMenuItem theSender)
                    {
                        var intervalTag = theSender.Tag;

                        // The Tag is read at click time and is used only when it is an int.
                        if (intervalTag is int)
                        {
                            var theInterval = (int) intervalTag;

                            RefreshInterval = theInterval;
                        }
                    }
                };

            RegisterEventHandler(
                () =>
                {
                    refreshMenuItem.Click += refreshClick;
                },
                () =>
                {
                    refreshMenuItem.Click -= refreshClick;
                });

            // m_refreshButton must already exist, so this is called only after the split button
            // has been created.
            m_refreshButton.DropDownItems.Add(refreshMenuItem);
        }

        private static AdvancedLabel CreateNewAdvancedLabel(bool isRightAligned = false)
        {
            // The right-aligned variant adds 10 pixels of right padding and aligns the text
            // top-right.
            return
                new AdvancedLabel()
                {
                    Padding = new Padding(0, 0, (isRightAligned ? 10 : 0), 0),
                    Margin = new Padding(2, 3, 2, 3),
                    TextAlign = isRightAligned ? ContentAlignment.TopRight : ContentAlignment.TopLeft,
                    Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top |
                            System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
                };
        }

        private static AdvancedTextBox NewAdvancedTextBox(bool isRightAligned = false)
        {
            // The same right-padding rule applies to value text boxes, whose alignment follows the
            // flag.
            return
                new AdvancedTextBox()
                {
                    EmulatesLabel = true,
                    Padding = new Padding(0, 0, (isRightAligned ? 10 : 0), 0), 
                    TextAlign = isRightAligned ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                };
        }

        private AdvancedTextBox NewAdvancedTextBoxLink(bool isRightAligned = false)
        {
            // Link boxes are read-only and underlined. They use the accent colour on a dark theme
            // and blue otherwise.
            var retval = new AdvancedTextBox();
            retval.AutoSize = true;
            retval.Padding = new Padding(0, 0, (isRightAligned ? 10 : 0), 0);
            retval.TextAlign = (isRightAligned ? System.Windows.Forms.HorizontalAlignment.Right : System.Windows.Forms.HorizontalAlignment.Left);
            retval.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            retval.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            retval.Dock = System.Windows.Forms.DockStyle.Fill;
            retval.BorderStyle = System.Windows.Forms.BorderStyle.None;
            retval.ReadOnly = true;
            retval.IsLink = true;
            retval.BackColor = AppTheme.ControlBackground;
            retval.ForeColor = AppTheme.IsDark ? AppTheme.Accent : Color.Blue;
            retval.Font = new Font(retval.Font, FontStyle.Underline);

            // Swallow key presses so the link text can not be changed.
            KeyPressEventHandler keyPressHandler =
                                (s, e) =>
                                {
                                        // Every key press is marked handled, so it never reaches
                                        // the box.
                                        e.Handled = true;
                                };

            RegisterEventHandler(
                () =>
                {
                    retval.KeyPress += keyPressHandler;
                },
                () =>
                {
                    retval.KeyPress -= keyPressHandler;
                });
            
            return retval;
        }

        private ContextMenuStrip CreateCopyContextMenu(AdvancedTextBox response)
        {
            // Builds a copy and select-all menu for one text box, with each click handler paired
            // with a removal action.
            var textBox = response;

            var contextMenu = new ContextMenuStrip();
            var copyMenu = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_copy,
                Resources.copy_16);
            copyMenu.ShortcutKeys = Keys.Control | Keys.C;
            copyMenu.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            contextMenu.Items.Add(copyMenu);

            var copyMenuItemClick = new EventHandler((s, e) =>
                    {
                        textBox.Copy();
                    });

            RegisterEventHandler(
                () =>
                {
                    copyMenu.Click += copyMenuItemClick;
                },
                () =>
                {
                    copyMenu.Click -= copyMenuItemClick;
                });

            var selectAllMenu = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_select_all,
                Resources.select_all_16);
            selectAllMenu.ShortcutKeys = Keys.Control | Keys.A;
            selectAllMenu.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
            contextMenu.Items.Add(selectAllMenu);

            var selectAllMenuClick = new EventHandler((s, e) =>
            {
                textBox.SelectAll();
            });

            RegisterEventHandler(
                () =>
                {
                    selectAllMenu.Click += selectAllMenuClick;
                },
                () =>
                {
                    selectAllMenu.Click -= selectAllMenuClick;
                });

            CancelEventHandler contextMenuOpening = (s, e) =>
            {
                // Opening the menu focuses the box first. Copy is enabled only with a selection,
                // and select-all only when the box has text.
                textBox.Focus();
                copyMenu.Enabled = textBox.SelectedText.Length > 0;
                selectAllMenu.Enabled = textBox.Text.Length > 0;
            };

            RegisterEventHandler(
                () =>
                {
                    contextMenu.Opening += contextMenuOpening;
                },
                () =>
                {
                    contextMenu.Opening -= contextMenuOpening;
                });

            return contextMenu;
        }

        private static CheckBox NewCheckBox()
        {
            // AutoCheck is off, so clicking the box never changes its state; the value comes only
            // from code.
            return new CheckBox()
            {
                AutoSize = true,
                Padding = new Padding(2, 0, 0, 0),
                Margin = new System.Windows.Forms.Padding(2, 3, 2, 3),
                Location = new System.Drawing.Point(0, 0),
                AutoCheck = false,
                UseVisualStyleBackColor = true, 
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            };
        }

        /// <summary>
        /// Recursive Building.
        /// </summary>
        /// <param name="executionOptions">Criteria determining data execution.</param>
        /// <param name="menus">Menu definition tree.</param>
        /// <param name="currentMenu">Context reporting menu.</param>
        /// <param name="previousGroup">Part of logic for grouping by.</param>
        private void BuildMenu(
            ExecutionOptions executionOptions,
            Tree<string, ReportingMenuItem> menus,
            ToolStripDropDownItem currentMenu,
            string previousGroup)
        {
            // A separator goes before an entry whose group differs from the previous sibling's.
            // The first sibling gets null and never a separator, so groups A, A, B give one
            // separator, before B.
            if (!
                String.IsNullOrEmpty(previousGroup) &&
                previousGroup != menus.Value.Group)
            {
                ToolStripSeparator seperator = new ToolStripSeparator();
                currentMenu.DropDownItems.Add(seperator);
            }

            ToolStripDropDownItem newButton;

            // A node without a value adds no item, so its children go straight into currentMenu.
            if (menus.Value != null)
            {
                newButton = new ToolStripMenuItem(menus.Value.Name);

                newButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                ownerClass,
                                executionOptions,
                                menus.Value.Description,
                                
                                menus.Value.Code,
                                newButton);
           
                // The Tag keeps the reporting item, which HandleOpenReportingMenuClick reads back.
                newButton.Tag = menus.Value;

                if (!String.IsNullOrEmpty(menus.Value.IconUrl))
                {
                    newButton.Image =
                        ImageUtility.GetImageFromUrl(ownerClass, executionOptions,
				            DataContext.Current,
				            menus.Value.IconUrl,
				            false,
				            null);
                }

                currentMenu.DropDownItems.Add(newButton);
                // Children of this node are built under the new item.
                currentMenu = newButton;

                // Only entries that are not menus open a report when clicked.
                if (!menus.Value.IsMenu)
                {
                    RegisterEventHandler(
                        () =>
                        {
                            newButton.Click += HandleOpenReportingMenuClick;
                        },
                        () =>
                        {
                            newButton.Click -= HandleOpenReportingMenuClick;
                        });
                }
            }

            // Children sort by group and then sorting order, which keeps each group contiguous for
            // the separator test.
            var values =
                menus.Values.
                    OrderBy(v => v.Value.Group).
                    ThenBy(v => v.Value.SortingOrder);

            string previousGroupByLevel = null;

            foreach (var menuItem in values)
            {
                // Each child receives the group of the sibling before it. The first child of every
                // level receives null.
                BuildMenu(executionOptions, menuItem, currentMenu, previousGroupByLevel);

                previousGroupByLevel = menuItem.Value.Group;
            }
        }

        /// <summary>
        /// <see cref="IEventHandlerHelper.RegisterEventHandler"/>.
        /// </summary>
        void IEventHandlerHelper.RegisterEventHandler(Action add, Action remove)
        {
            // The explicit interface member forwards to the class's own RegisterEventHandler.
            RegisterEventHandler(add, remove);
        }

        /// <summary>
        /// Sets the data source of the add/edit form.
        /// </summary>
        /// <param name="addEditForm">Add/edit form.</param>
        /// <param name="attribute">The data to show.</param>
        protected virtual void EditFormCustomDataSource(IDetailsEditBaseForm addEditForm, object attribute)
        {
            // Only a T1 is passed on. Any other value leaves the form without a data source;
            // subclasses override this to support other item kinds.
            if (attribute is T1 entity)
            {
                addEditForm.SetDataSource(entity);
            }
        }

        /// <summary>
        /// Opens the report of the clicked reporting menu item.
        /// </summary>
        private void HandleOpenReportingMenuClick(object sender, EventArgs e)
        {
            try
            {
                if (sender is ToolStripMenuItem menuItem)
                {
                    if (menuItem.Tag is ReportingMenuItem reportingMenuItem)
                    {
                        // The report opens for the current Item, which may query the row first.
                        UtilityBase.Current.OpenReport(ownerClass, executionOptionsClass, reportingMenuItem, Item);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Raises the title changed event.
        /// </summary>
        protected void RefreshTitle()
        {
            try
            {
                // An exception from a listener is reported, not thrown to the caller.
                if (TitleChanged != null)
                {
                    TitleChanged(this, new TitleChangedEventArgs(this));
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Triggered whenever the data source has changed.
        /// </summary>
        private void OnDataSourceChanged()
        {
            try
            {
                // The same rule holds for data source listeners; a failing subscriber never stops
                // SetDataSource or RefreshContent.
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Deactivates this control, removing its tool strip from the document manager.
        /// </summary>
        ///
        public virtual bool Deactivate()
        {
            try
            {
                if (DocumentManager != null &&
                    DocumentManager.DefaultToolStripPanel != null &&
                    DefaultToolStrip != null)
                {
                    // The strip is removed from the shared panel but kept with its items for the
                    // next Activate.
                    DocumentManager.DefaultToolStripPanel.Controls.Remove(
                        DefaultToolStrip);
                }

                // After this, SetDataSource and RefreshContent only set the content flag, and
                // rebuilding waits for the next Activate.
                m_activated = false;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));
                
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            // Always reports success, even when removing the strip failed.
            return true;
        }

        /// <summary>
        /// Initializes this document.
        /// </summary>
        /// <param name="documentManager">Creator of this document.</param>
        public virtual void Initialize(IDocumentManager documentManager)
        {
            try
            {
                // The manager is what Activate, Deactivate and FetchRow use for the tool strip
                // panel and the fetch cache.
                DocumentManager = documentManager;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));

                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Document Manager to reference this document in. Mainly to have its default tool strip added.
        /// </summary>
        protected IDocumentManager DocumentManager
        {
            get
            {
                return m_documentManager;
            }

            private set
            {
                m_documentManager = value;
            }
        }

        /// <summary>
        /// Refreshes the content of the form.
        /// </summary>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Layout is suspended for the whole refresh and resumed with a layout pass in the
            // finally block.
            SuspendLayout();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Refresh content in function '{0}'.".FormatSafe(FunctionCode),
                "itgendee027",
                traceLevel: LoggingLevel.Debug);

            try
            {
                // The content flag forces the next Activate to rebuild. The fetch cache is
                // cleared, so resolving a row queries again.
                m_refreshContent = true;
                OnDataSourceChanged();
                
                EntityFetchCache?.Clear();

                if (m_entity != null)
                {
                    // A held entity reloads itself. With none held, Item resolves the row afresh
                    // on its next read.
                    m_entity.Refresh(owner, executionOptions);
                }

                if (m_activated)
                {
                    // Only an active pane rebuilds now; otherwise the flag waits for Activate.
                    Activate();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Checks if the current row can be changed.
        /// </summary>
        /// <returns>Whether the current item may be changed.</returns>
        public bool CanChangeItem(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Without an edit function no change is possible, whatever the user's privileges.
            if (string.IsNullOrEmpty(EntityInformation.EditFunction))
            {
                return false;
            }

            return UtilityBase.Current.IsUserPrivilegedForChanges(
                        owner,
                        executionOptions,
                        EntityInformation.EditFunction);
        }

        /// <summary>
        /// Gets unique function codes whose privileges control non-read or audit access to row data.
        /// </summary>
        public virtual IReadOnlyList<string> GetChangeFunctionCodes(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            var entityInformation =
                EntityInformation;

            var editFunction =
                entityInformation?.EditFunction;

            if (entityInformation == null ||
                String.IsNullOrEmpty(editFunction))
            {
                // A null EntityInformation or an empty edit function yields an empty list.
                return Array.Empty<string>();
            }

            var addEditForm =
                entityInformation.CreateEditForm(
                    owner,
                    executionOptions);

            try
            {
                // The edit form is created only to test whether one exists. It is disposed in the
                // finally block when disposable, and the result is either the edit function alone
                // or empty.
                return addEditForm is null
                    ? Array.Empty<string>()
                    : new[] { editFunction };
            }
            finally
            {
                (addEditForm as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Checks if the current row can be audited.
        /// </summary>
        /// <returns>Whether the current item may be audited.</returns>
        public bool CanAuditItem(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Auditing depends only on the fixed audit privilege, not on the row or pane.
            return UtilityBase.Current.IsUserPrivileged(
                        owner,
                        executionOptions,
                        "fenladex_audit");
        }

        /// <summary>
        /// Checks if the history of the current row can be viewed.
        /// </summary>
        /// <returns>Whether the history of the current item may be viewed.</returns>
        public bool CanViewHistoryOfItem(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Viewing history likewise depends only on the fixed history privilege.
            return UtilityBase.Current.IsUserPrivileged(
                        owner,
                        executionOptions,
                        "fenladex_history");
        }

        /// <summary>
        /// Shows the add/edit form for the current item.
        /// </summary>
        public void ShowEditForm(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            Form editForm = null;
            
            try
            {
                var addEditForm = EntityInformation.CreateEditForm(
                            owner,
                            executionOptions);

                // The current Item goes through the overridable hook, so subclasses decide what
                // the edit form receives.
                EditFormCustomDataSource(addEditForm, Item);

                editForm = addEditForm as Form;

                if (editForm != null)
                {
                    FormClosedEventHandler formClosedEventHandler = 
                        (s, e) =>
                        {
                            try
                            {
                                // The pane reloads only when the edit form closes with OK.
                                if (editForm.DialogResult == DialogResult.OK)
                                {
                                    RefreshContent(owner, executionOptions);
                                }
                            }
                            catch (Exception ex)
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                            }
                        };

                    RegisterEventHandler(
                        () =>
                            {
                                editForm.FormClosed += formClosedEventHandler;
                            },
                        () =>
                            {
                                editForm.FormClosed -= formClosedEventHandler;
                            });

                    // The form opens non-modally, and the follow-up happens in the closed handler.
                    editForm.Show();
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows a copy as new form for the current item showing its replicated contents.
        /// </summary>
        public void ShowCopyForm(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            Form copyAsNewForm = null;
            
            try
            {
                var addEditForm =
                    EntityInformation.CreateEditForm(
                            owner,
                            executionOptions);

                // The copy is made by CloneAsNew from the current Item before the form receives
                // it.
                var dataSource = (T1) Item.CloneAsNew(owner, executionOptions);

                EditFormCustomDataSource(addEditForm, dataSource);

                copyAsNewForm = addEditForm as Form;

                if (copyAsNewForm != null)
                {
                    FormClosedEventHandler formClosedEventHandler =
                        (s, e) =>
                        {
                            try
                            {
                                if (copyAsNewForm.DialogResult == DialogResult.OK)
                                {
                                    if (s is IDetailsEditBaseForm dialog)
                                    {
                                        var newEntity = dialog.Item;

                                        // After OK, only a dialog item with a primary key leads
                                        // on. This pane then refreshes and a summary form opens
                                        // for the new row.
                                        if (newEntity != null &&
                                            newEntity.GetPrimaryKeyValueNullable(owner, executionOptions) != null)
                                        {
                                            RefreshContent(owner, executionOptions);

                                            var form =
                                                EntityInformation.CreateSummaryForm(
                                                    owner,
                                                    executionOptions);

                                            form.SetDataSource(newEntity, null);

                                            if (form is Form form1)
                                            {
                                                form1.Show();
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                            }
                        };
                    
                    RegisterEventHandler(
                        () =>
                            {
                                copyAsNewForm.FormClosed += formClosedEventHandler;
                            },
                        () =>
                            {
                                copyAsNewForm.FormClosed -= formClosedEventHandler;
                            });

                    // Re-initialize parent.
                    copyAsNewForm.Owner = null;

                    // Shown non-modally; the closed handler does the follow-up.
                    copyAsNewForm.Show();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows a new form.
        /// </summary>
        public void ShowNewForm(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            Form newForm = null;
            
            try
            {
                var addEditForm = EntityInformation.CreateEditForm(
                            owner,
                            executionOptions);

                // The form gets an empty data source for a new row. Unlike copy, this pane is not
                // refreshed after saving.
                addEditForm.SetDataSource();

                newForm = addEditForm as Form;

                if (newForm != null)
                {
                    FormClosedEventHandler formClosedEventHandler =
                        (s, e) =>
                        {
                            try
                            {
                                if (newForm.DialogResult == DialogResult.OK)
                                {
                                    if (s is IDetailsEditBaseForm dialog)
                                    {
                                        var newEntity = dialog.Item;

                                        // As with copy, only a returned item with a primary key
                                        // opens a summary form.
                                        if (newEntity != null &&
                                            newEntity.GetPrimaryKeyValueNullable(owner, executionOptions) != null)
                                        {
                                            var form = EntityInformation.CreateSummaryForm(owner, executionOptions);
                                            form.SetDataSource(newEntity, null);

                                            if (form is Form form1)
                                            {
                                                form1.Show();
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                            }
                        };

                    RegisterEventHandler(
                        () =>
                        {
                            newForm.FormClosed += formClosedEventHandler;
                        },
                        () =>
                        {
                            newForm.FormClosed -= formClosedEventHandler;
                        });

                    // Re-initialize parent.
                    newForm.Owner = null;

                    newForm.Show();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Deletes the current row in the data source after confirmation.
        /// </summary>
        public void DeleteItemAfterConfirmation(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            try
            {
                var questionResult =
                    GenericUIHelper.AskQuestionYesNo(
                        owner,
                        executionOptions,
                        null,
                        DataContext.Current.Translations.fenladex_confirm_delete_row,
                        messageCode: "itgendee020");

                // Only an explicit Yes deletes; a null or No answer leaves the row untouched.
                if (questionResult.HasValue &&
                    questionResult == QuestionResult.Yes)
                {
                    // The result of Delete is discarded, and any parent form is then closed.
                    _ = Item.Delete(owner, executionOptions);

                    // Close form if current in it.
                    var currentForm = ParentForm;

                    if (currentForm != null)
                    {
                        // Also closes this detail.
                        currentForm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows the audit form for the current item.
        /// </summary>
        public void ShowAuditForm(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IWin32Window parentWindow)
        {
            try
            {
                bool activeRequired;
                bool? activeState;

                // The privilege check for the pane's function also yields whether an active state
                // is required. Both go to the audit form with the factory's insert, update and
                // delete capabilities.
                var userAccess =
                    UtilityBase.Current.IsUserPrivileged(
                        owner,
                        executionOptions,
                        FunctionCode,
                        out activeRequired,
                        out activeState);

                var form =
                    new AuditForm();

                form.SetDataSource(
                    Item,
                    Factory,
                    FunctionCode,
                    userAccess,
                    activeRequired,
                    Factory.EntityFields.CanInsert,
                    Factory.EntityFields.CanUpdate,
                    Factory.EntityFields.CanDelete);

                // With a parent window the form is shown as owned by it, otherwise unowned.
                if (parentWindow != null)
                {
                    form.Show(parentWindow);
                }
                else
                {
                    form.Show();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows the history form for the current item.
        /// </summary>
        public void ShowHistoryForm(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IWin32Window parentWindow)
        {
            try
            {
                // The history form uses the same six type arguments and receives both the row and
                // this pane.
                var form =
                    new HistoryDetailsForm<T0, T1, T2, EF, R, EI>(
                        owner,
                        executionOptions);

                form.SetDataSource(
                    Item,
                    this);

                if (parentWindow != null)
                {
                    form.Show(parentWindow);
                }
                else
                {
                    form.Show();
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Supports <see cref="IEntityActionSource.SetDataSourceEntity"/>.
        /// </summary>
        public void SetDataSourceEntity(IEntity entity)
        {
            // A null entity also fails the type test. The message then shows an empty name for the
            // given type.
            if (!(entity is T1 castEntity))
            {
                throw new DraritixSystemException(
                    ownerClass,
                    executionOptionsClass,
                    "itgendee050",
                    $"A row of type '{entity?.GetType().FullName}' can not be presented by details pane '{GetType().FullName}', which presents rows of type '{typeof(T1).FullName}'.");
            }

            SetDataSource(castEntity);
        }

        public ContextMenuStrip CreateEntityActionContextMenu(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IWin32Window parentWindow)
        {
            // Builds a context menu mirroring the tool strip actions, plus New. It is returned
            // even when building fails partway, holding the items added so far.
            var retval = new ContextMenuStrip();

            try
            {
                if (CanChangeItem(owner, executionOptions))
                {
                    var addEditForm =
                        EntityInformation.
                            CreateEditForm(
                                owner,
                                executionOptions);

                    if (addEditForm != null)
                    {
                        var editMenuItem = new ToolStripMenuItem(
                            DataContext.Current.Translations.fenladex_edit_button,
                            addEditForm.GetEditIconSmall(
                                            owner, executionOptions));

                        EventHandler editMenuItemClick = (sender, args) =>
                        {
                            ShowEditForm(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                editMenuItem.Click += editMenuItemClick;
                            },
                            () =>
                            {
                                editMenuItem.Click -= editMenuItemClick;
                            });

                        editMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_edit_details_supertip,
                                EntityInformation.EditFunction,
                                editMenuItem);

                        retval.Items.Add(editMenuItem);

                        var copyMenuItem = new ToolStripMenuItem(
                            DataContext.Current.Translations.fenladex_copy_button,
                            addEditForm.GetAddIconSmall(
                                owner, executionOptions));

                        EventHandler copyMenuItemClick = (sender, args) =>
                        {
                            ShowCopyForm(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                copyMenuItem.Click += copyMenuItemClick;
                            },
                            () =>
                            {
                                copyMenuItem.Click -= copyMenuItemClick;
                            });

                        copyMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_open_copy_details_supertip,
                                EntityInformation.EditFunction,
                                copyMenuItem);

                        retval.Items.Add(copyMenuItem);

                        var newMenuItem = new ToolStripMenuItem(
                            DataContext.Current.Translations.fenladex_new,
                            addEditForm.GetAddIconSmall(
                                owner, executionOptions));

                        EventHandler newMenuItemClick = (sender, args) =>
                        {
                            ShowNewForm(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                newMenuItem.Click += newMenuItemClick;
                            },
                            () =>
                            {
                                newMenuItem.Click -= newMenuItemClick;
                            });

                        newMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_new_supertip,
                                EntityInformation.EditFunction,
                                newMenuItem);

                        retval.Items.Add(newMenuItem);

                        var deleteMenuItem = new ToolStripMenuItem(
                            DataContext.Current.Translations.fenladex_delete_label,
                            Resources.delete_16);

                        EventHandler deleteMenuItemClick = (sender, args) =>
                        {
                            DeleteItemAfterConfirmation(owner, executionOptions);
                        };

                        RegisterEventHandler(
                            () =>
                            {
                                deleteMenuItem.Click += deleteMenuItemClick;
                            },
                            () =>
                            {
                                deleteMenuItem.Click -= deleteMenuItemClick;
                            });

                        deleteMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(
                                owner,
                                executionOptions,
                                DataContext.Current.Translations.fenladex_delete_current_row_supertip,
                                EntityInformation.EditFunction,
                                deleteMenuItem);

                        retval.Items.Add(deleteMenuItem);
                    }
                }

                if (CanAuditItem(owner, executionOptions))
                {
                    // Separators are added only where needed, between the change actions and audit
                    // or history.
                    WindowsUIHelper.AddSeperatorIfNeeded(retval);

                    var auditMenuItem = new ToolStripMenuItem(
                        DataContext.Current.Translations.fenladex_audit,
                        Resources.audit_16);

                    EventHandler auditMenuItemClick = (sender, args) =>
                    {
                        ShowAuditForm(owner, executionOptions, parentWindow);
                    };

                    RegisterEventHandler(
                        () =>
                        {
                            auditMenuItem.Click += auditMenuItemClick;
                        },
                        () =>
                        {
                            auditMenuItem.Click -= auditMenuItemClick;
                        });

                    auditMenuItem.ToolTipText =
                        WindowsUIHelper.AddTipTextWithFunction(
                            owner,
                            executionOptions,
                            DataContext.Current.Translations.fenladex_open_audit_supertip,
                            "fenladex_audit",
                            auditMenuItem);

                    retval.Items.Add(auditMenuItem);
                }

                if (CanViewHistoryOfItem(owner, executionOptions))
                {
                    WindowsUIHelper.AddSeperatorIfNeeded(retval);

                    var historyMenuItem =
                        new ToolStripMenuItem(
                            DataContext.Current.Translations.fenladex_history,
                            Resources.history_16);

                    EventHandler historyMenuItemClick = (sender, args) =>
                    {
                        ShowHistoryForm(owner, executionOptions, parentWindow);
                    };

                    RegisterEventHandler(
                        () =>
                        {
                            historyMenuItem.Click += historyMenuItemClick;
                        },
                        () =>
                        {
                            historyMenuItem.Click -= historyMenuItemClick;
                        });

                    historyMenuItem.ToolTipText =
                        WindowsUIHelper.AddTipTextWithFunction(
                            owner,
                            executionOptions,
                            DataContext.Current.Translations.fenladex_open_history_supertip,
                            "fenladex_history",
                            historyMenuItem);

                    retval.Items.Add(historyMenuItem);
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(owner, executionOptions, ex, m_entity?.GetNaturalKeyValue(owner, executionOptions));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            return retval;
        }

        /// <summary>
        /// Creates a new instance of the typed implementation used by <see cref="IFactoryProvider{T}"/>.
        /// </summary>
        ///
        /// <returns>New instance of a typed details pane.</returns>
        internal DetailsBase<T0, T1, T2, EF, R, EI> CreateNew()
        {
            // Activator needs a public parameterless constructor on the runtime subclass. The new
            // pane has no data source yet.
            if (Activator.CreateInstance(GetType()) is DetailsBase<T0, T1, T2, EF, R, EI> newInstance)
            {
                return newInstance;
            }

            throw new DraritixSystemException(
                ownerClass,
                executionOptionsClass,
                "itgendee049",
                "Details pane could not be instantiated.");
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        IFactoryProvider<T1> IFactoryProvider<T1>.CreateNew()
        {
            // The explicit interface members forward to the typed CreateNew and SetDataSource.
            return CreateNew();
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        void IFactoryProvider<T1>.SetDataSource(T1 dataItem)
        {
            SetDataSource(dataItem);
        }

        /// <summary>
        /// This details pane as control.
        /// </summary>
        Control IFactoryProvider<T1>.AsControl
        {
            get
            {
                return this;
            }
        }

        public virtual string HelpTopic
        {
            get
            {
                // The help topic is looked up from the function code.
                return
                    UtilityBase.Current.GetHelpTopicFromFunction(
                        ownerClass,
                        executionOptionsClass,
                        FunctionCode);
            }
        }

        public virtual Image GetIconSmallSingular(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return EntityInformation.GetIconSmallSingular(owner, executionOptions);
        }

        public virtual Image GetIconMediumSingular(
            GlobalState owner,
            ExecutionOptions executionOptions)

        {
            return EntityInformation.GetIconMediumSingular(owner, executionOptions);
        }

        public virtual Image GetIconLargeSingular(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return EntityInformation.GetIconLargeSingular(owner, executionOptions);
        }
        
        public virtual Image GetIconSmall(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The fallback chain is the entity information icon, then an icon from the function's
            // URL, then the built-in 16-pixel details image.
            var retval = GetIconSmallSingular(owner, executionOptions);

            if (retval == null)
            {
                retval = ImageUtility.GetImageFromUrl(owner, executionOptions,
				    DataContext.Current,
				    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode),
				    false,
				    null);
            }

            if (retval == null)
            {
                retval = Resources.details_16;
            }

            return retval;
        }

        public virtual Image GetIconMedium(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Same chain as the small icon, ending at the 32-pixel image.
            var retval = GetIconMediumSingular(owner, executionOptions);

            if (retval == null)
            {
                retval = ImageUtility.GetImageFromUrl(owner, executionOptions,
				    DataContext.Current,
				    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode),
				    false,
				    null);
            }

            if (retval == null)
            {
                retval = Resources.details_32;
            }

            return retval;
        }

        public virtual Image GetIconLarge(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Same chain again, ending at the 64-pixel image.
            var retval = GetIconLargeSingular(owner, executionOptions);

            if (retval == null)
            {
                retval = ImageUtility.GetImageFromUrl(owner, executionOptions,
				    DataContext.Current,
				    UtilityBase.Current.GetIconUrlFromFunction(owner, executionOptions, FunctionCode),
				    false,
				    null);
            }

            if (retval == null)
            {
                retval = Resources.details_64;
            }

            return retval;
        }

        public virtual string Title
        {
            get
            {
                // A relation with a source label names the pane after that label. Otherwise the
                // translated singular entity label is used, and failing that a generic unknown
                // text.
                if (Relation != null &&
                    !String.IsNullOrEmpty(Relation.Source.Label))
                {
                    return
                        ((ITranslator)Helpers.Translations).
                            GetTranslation(ownerClass, executionOptionsClass, Relation.Source.Label).Trim();
                }

                var retval =
                    ((ITranslator)Helpers.Translations).
                        GetTranslation(ownerClass, executionOptionsClass, Factory.EntityFields.LabelSingular)?.Trim();

                if (!String.IsNullOrEmpty(retval))
                {
                    return retval;
                }

                return DataContext.Current.Translations.fenladex_unknown;
            }
        }

        public virtual bool IsEditControl
        {
            // The base pane is read-only; edit controls override this.
            get { return false; }
        }

        /// <summary>
        /// Get the keywords for filtering the details.
        /// </summary>
        /// <param name="executionOptions">Criteria determining data execution.</param>
        /// <returns>List of keywords.</returns>
        public List<string> GetKeywords(ExecutionOptions executionOptions)
        {
            // The group count is only the starting capacity. The list holds the plural label,
            // group names and field labels.
            List<string> retval = new List<string>(CellDefinitions.Values.Count);

            var title = ((ITranslator)Helpers.Translations).
                    GetTranslation(ownerClass, executionOptions, Factory.EntityFields.LabelPlural)?.Trim();

            if (!String.IsNullOrEmpty(title))
            {
                retval.Add(title);
            }

            foreach (var group in CellDefinitions.Values)
            {
                if (group.IsDefault &&
                    group.Count == 0)
                {
                    continue;
                }

                // Only non-default groups contribute their name. Each keyword is added once,
                // compared case-sensitively.
                if (!group.IsDefault)
                {
                    var translatedGroupName = ((ITranslator)Helpers.Translations).
                        GetTranslation(ownerClass, executionOptions, group.Name);

                    if (!String.IsNullOrEmpty(translatedGroupName))
                    {
                        if (!retval.Exists(h => h.Equals(translatedGroupName)))
                        {
                            retval.Add(translatedGroupName);
                        }
                    }
                }

                foreach (var column in group.Values)
                {
                    foreach (var field in column.Values)
                    {
                        var label =
                            ((ITranslator)Helpers.Translations).
                                GetTranslation(
                                        ownerClass,
                                        executionOptions,
                                        field.Label)?.Trim();

                        // Field labels are translated, trimmed and added once each, empty ones
                        // skipped.
                        if (!String.IsNullOrEmpty(label))
                        {
                            if (!retval.Exists(h => h.Equals(label)))
                            {
                                retval.Add(label);
                            }
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// <see cref="IDetailsBase.Factory" />.
        /// </summary>
        IFactory IDetailsBase.Factory => Factory;

        /// <summary>
        /// <see cref="IDetailsBase.Item" />.
        /// </summary>
        IEntity IDetailsBase.Item => Item;

        /// <summary>
        /// <see cref="IDetailsBase.IsRefreshing" />.
        /// </summary>
        public bool IsRefreshing
        {
            get {
                return m_refreshing;
            }

            protected set
            {
                // Set around each RefreshContent started by the refresh machinery.
                m_refreshing = value;
            }
        }

        /// <summary>
        /// Do not serialize the refreshing state.
        /// </summary>
        public bool ShouldSerializeIsRefreshing() => false;

        /// <summary>
        /// Each time data is refreshed, the page is reloaded. The higher this value, the longer the pauze interval in sleep in
        /// seconds.
        /// </summary>
        public int RefreshInterval
        {
            get
            {
                return m_refreshInterval;
            }
            
            set
            {
                m_refreshInterval = value;

                // Resetting the deadline to the minimum makes the next completion of the wait
                // worker start a refresh.
                m_nextUserApplyRefresh = DateTime.MinValue;

                try
                {
                    // Before Activate has built the refresh button, only the value is stored. The
                    // button is created after the workers, so both workers exist past this test.
                    if (m_refreshButton != null)
                    {
                        UpdateRefreshButton();

                        // A running wait is cancelled, and its completion, with the deadline
                        // already reset, starts the refresh. Otherwise a positive interval starts
                        // waiting and zero refreshes at once.
                        if (m_backgroundWorkerUserWait.IsBusy)
                        {
                            m_backgroundWorkerUserWait.CancelAsync();
                        } 
                        else if (m_refreshInterval > 0)
                        {
                            m_backgroundWorkerUserWait.RunWorkerAsync();
                        }
                        else if (m_refreshInterval == 0)
                        {
                            // IsRefreshing stays true during the synchronous refresh and is reset
                            // even if it throws.
                            IsRefreshing = true;
                            try
                            {
                                RefreshContent(ownerClass, executionOptionsClass);
                                SetTextOfRefreshButton(DataContext.Current.Translations.fenladex_refresh_button);
                            }
                            finally
                            {
                                IsRefreshing = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                    ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));
                    ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
                }
            }
        }

        /// <summary>
        /// Do not serialize refresh interval elements.
        /// </summary>
        public bool ShouldSerializeRefreshInterval() => false;
        
        /// <summary>
        /// Highlight check on current refresh option selected.
        /// </summary>
        private void UpdateRefreshButton()
        {
            // Every drop-down item must be a ToolStripMenuItem with an int Tag, as AddRefreshMenu
            // creates. The matching entry gets the green image; for example, interval 300 marks
            // the 5-minute entry.
            foreach (ToolStripMenuItem toolStripMenuItem in m_refreshButton.DropDownItems)
            {
                if ((int)toolStripMenuItem.Tag == RefreshInterval)
                {
                    toolStripMenuItem.Image = Resources.green_16;
                }
                else
                {
                    toolStripMenuItem.Image = null;
                }
            }
        }
        
        /// <summary>
        /// Called when the user interacts with the control in some way which might result in
        /// a <see cref="RefreshContent" />, but the actual call needs to be delayed by the
        /// refresh interval.
        /// </summary>
        public void WaitForApplyRefresh()
        {
            try
            {
                // Each call moves the deadline to now plus the interval in seconds, so repeated
                // interaction keeps pushing the refresh back. For example, interval 30 and a call
                // at time t give no refresh before t + 30 s.
                m_nextUserApplyRefresh = 
                    DateTime.UtcNow.
                        AddSeconds(RefreshInterval);

                // A running wait worker is not restarted; it sees the new deadline when it
                // completes. Without a window handle nothing starts.
                if (!m_backgroundWorkerUserWait.IsBusy &&
                    IsHandleCreated)
                {
                    m_backgroundWorkerUserWait.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "{0}: already waiting. Update timer.".FormatSafe(Title),
                        "itgendee028",
                        traceLevel: LoggingLevel.Debug);
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Starts the refresh worker, or remembers that a refetch was skipped.
        /// </summary>
        private void StartRefreshWorker()
        {
            try
            {
                if (!m_backgroundWorkerRefresher.IsBusy &&
                    IsHandleCreated)
                {
                    m_backgroundWorkerRefresher.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Action skipped!"),
                        "itgendee029",
                        traceLevel: LoggingLevel.Warning);

                    // When the refresher is busy or no handle exists, the request is remembered
                    // instead. OnHandleCreated and DoWorkRefreshStreamBody act on this flag.
                    m_refetchSkippedDueToInactive = true;
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Refresh worker completed. Wait again when refreshing automatically.
        /// </summary>
        private void HandleRunWorkerCompleted(
            object sender,
            RunWorkerCompletedEventArgs e)
        {
            DraritixTrace.WriteLine(
                ownerClass,
                executionOptionsClass,
                "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Worker completed..."),
                "itgendee030",
                traceLevel: LoggingLevel.Debug);

            // With automatic refresh on, the next wait starts here, so the interval counts from
            // the end of each refresh. With interval 0 the chain stops.
            if (RefreshInterval > 0 &&
                !m_backgroundWorkerUserWait.IsBusy)
            {
                WaitForApplyRefresh();
            }
        }

        /// <summary>
        /// Refresh stream worker.
        /// </summary>
        private void DoWorkRefreshStream()
        {
            try
            {
                if (IsHandleCreated &&
                    !IsDisposed &&
                    !Disposing)
                {
                    // This runs on the worker thread and only queues the body onto the control's
                    // thread, so the worker completes without waiting for the refresh itself.
                    BeginInvoke(new Action(DoWorkRefreshStreamBody));
                }
                else
                {
                    // A missing or disposed handle records the skip instead of refreshing.
                    m_refetchSkippedDueToInactive = true;
                }
            }
            catch (ObjectDisposedException)
            {
                // Bug in BeginInvoke. It reports IsDisposed == False just before
                // an ObjectDisposedException is raised.
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
                ValidationException.SetNaturalKey(ownerClass, executionOptionsClass, ex, m_entity?.GetNaturalKeyValue(ownerClass, executionOptionsClass));
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Only asynchronically create handles when events need to be raised.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Connection status is followed only once a handle exists, with a matching removal
            // action.
            RegisterEventHandler(
                () =>
                {
                    DataContext.Current.
                        GetConnectionManager(ownerClass, executionOptionsClass).
                        StatusChange +=
                        OnConnectionManagerStatusChange;
                },
                () =>
                {
                    DataContext.Current.
                        GetConnectionManager(ownerClass, executionOptionsClass).
                        StatusChange -=
                        OnConnectionManagerStatusChange;
                });

            if (m_refetchSkippedDueToInactive )
            {
                // A refresh skipped while no handle existed starts now.
                StartRefreshWorker();
            }
        }

        /// <summary>
        /// User wait detection completed.
        /// </summary>
        private void HandleRunWorkerCompletedUserWait(
            object sender,
            RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                m_nextUserApplyRefresh = DateTime.MinValue;
            }

            // Once the deadline has passed the refresh starts. For example, interval 30 means
            // about thirty one-second waits, with the button showing the remaining time, such as
            // (00:29), in between.
            if (DateTime.UtcNow > m_nextUserApplyRefresh)
            {
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Waiting done. Apply filter..."),
                    "itgendee032",
                    traceLevel: LoggingLevel.Debug);

                StartRefreshWorker();
                
                if (RefreshInterval == 0)
                {
                    SetTextOfRefreshButton(DataContext.Current.Translations.fenladex_refresh_button);
                }
            }
            else if (! IsDisposed &&
                     ! Disposing)
            {
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Waiting done. Keep waiting..."),
                    "itgendee033",
                    traceLevel: LoggingLevel.Debug);

                // The remaining time until the deadline is shown next to the refresh text as
                // minutes and seconds.
                var timeSpan = (m_nextUserApplyRefresh - DateTime.UtcNow);
                SetTextOfRefreshButton(
                    "{0} ({1:mm\\:ss})".FormatSafe(
                        DataContext.Current.Translations.fenladex_refresh_button,
                        timeSpan));

                // The wait restarts only while automatic refresh is on and a handle exists;
                // otherwise the countdown stops here.
                if (!m_backgroundWorkerUserWait.IsBusy &&
                    IsHandleCreated &&
                    RefreshInterval > 0)
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Waiting done. Keep still waiting..."),
                        "itgendee034",
                        traceLevel: LoggingLevel.Debug);

                    m_backgroundWorkerUserWait.RunWorkerAsync();
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Wait completed... Just update timer"),
                        "itgendee035",
                        traceLevel: LoggingLevel.Debug);

                    if (RefreshInterval == 0)
                    {
                        SetTextOfRefreshButton(DataContext.Current.Translations.fenladex_refresh_button);
                    }
                }
            }
            else
            {
                // A disposed pane only traces and starts nothing more.
                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Disposed!"),
                    "itgendee036",
                    traceLevel: LoggingLevel.Debug);
            }
        }
        
        /// <summary>
        /// Start user wait detection. Notice the 1 second wait to prevent immediate concurrency checking.
        /// </summary>
        private void HandleDoWorkUserWait(object sender, DoWorkEventArgs e)
        {    
            DraritixTrace.WriteLine(
                ownerClass,
                executionOptionsClass,
                "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Start waiting..."),
                "itgendee037",
                traceLevel: LoggingLevel.Debug);

            // Runs on a worker thread. Each one-second sleep is one step of the countdown that
            // HandleRunWorkerCompletedUserWait checks.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Safely set the text of the refresh button.
        /// </summary>
        private void SetTextOfRefreshButton(string text)
        {
            if (InvokeRequired)
            {
                // Off the control's thread, the method calls itself again through a blocking
                // Invoke, then returns.
                Invoke(new Action(() => SetTextOfRefreshButton(text)));
                return;
            }

            m_refreshButton.Text = text;
        }

        /// <summary>
        /// Synchronically refresh content of this control, repeating while a refetch
        /// was skipped in the meantime.
        /// </summary>
        private void DoWorkRefreshStreamBody()
        {
            // Do-while in case refetch is requested during refetching.
            do
            {
                // The skip flag is cleared before each pass. A skipped start recorded during
                // RefreshContent makes the loop run again.
                m_refetchSkippedDueToInactive = false;
                IsRefreshing = true;
                RefreshContent(ownerClass, executionOptionsClass);
                IsRefreshing = false;

                if (m_refetchSkippedDueToInactive)
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), Title, "Needs refetch..."),
                        "itgendee031",
                        traceLevel: LoggingLevel.Debug);
                }

            } while (m_refetchSkippedDueToInactive);
        }

        /// <summary>
        /// The refresh stream entry.
        /// </summary>
        private void HandleDoWork(object sender, DoWorkEventArgs e)
        {
            // The worker entry simply delegates to DoWorkRefreshStream.
            DoWorkRefreshStream();
        }

        /// <summary>
        /// The lock is static, so default tool strip creation is serialized across all panes.
        /// </summary>
        private readonly static object m_defaultToolStripLock = new object();

        private void DefaultToolStripDispose()
        {               
             // Disposes the strip only if it was ever created.
             m_defaultToolStrip?.Dispose();
        }

        private void LabelOpenUrl_MouseClick(object sender, MouseEventArgs e)
        {
            // Right clicks are ignored by all three link handlers.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if (sender is AdvancedTextBox label)
            {
                if (!String.IsNullOrEmpty(label.Text))
                {
                    // A URL opens only when the link text is non-empty.
                    WindowsUIHelper.OpenUrl(ownerClass, executionOptionsClass, label.Text, true);
                }
            }
        }

        private void LabelSendMail_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if (sender is AdvancedTextBox label)
            {
                // The link text is passed as the mail address.
                UtilityBase.Current.CreateNewMail(ownerClass, executionOptionsClass, label.Text);
            }
        }

        private void LabelPhone_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if (sender is AdvancedTextBox label)
            {
                // The link text is passed as the number to call.
                UtilityBase.Current.Call(ownerClass, executionOptionsClass, label.Text);
            }
        }

        /// <summary>
        /// Runs the action on the control's thread: queued there when called from another thread, else at once.
        /// </summary>
        private void BeginInvokeIfRequired(Action action)
        {
            if (InvokeRequired)
            {
                // BeginInvoke returns at once, so the caller does not wait for the action.
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}

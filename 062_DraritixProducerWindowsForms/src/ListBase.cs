using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A control responsible to provide read only list functionality. An RelationObject may be bound to this control, 
    /// in that case the control will show the current collection. If the dataitem is changed and the instancetype is
    /// not the same, a new collection is build.
    /// If the control is puzzled on a PersistenceList (or other IBusinessObjectList) outside the context of an ORM
    /// framework, it can be used as the default read only list control.
    /// A list can have two modes: based on a Collection or on a RelationObject. In the latter case the list will 
    /// create the resultset by itself.
    /// </summary>
    public abstract partial class ListBase<C, E, F, EF, R> : AdvancedControl, IDataSourceCollection<C, E, F, EF, R>,
                                                     IDocument, IListBase, IGenericUIComponent
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
    {
        private const int AVERAGE_PIXEL_WIDTH_CHARACTER = 5;

        ColumnDefinitionCollection columnDefinitions;

        private ItemSelectedEventHandler<E> selectedHandler;
        private ItemActivatedEventHandler<E> activatedHandler;
        private ItemSavingEventHandler<E> itemSavingHandler;
        private ItemSavedEventHandler<E> itemSavedHandler;
        private EventHandler dataSourceChangedHandler;
        private TitleChangedEventHandler titleChangedHandler;

        /// <summary>
        /// This event is raised when a user selects a row in the grid.
        /// </summary>
        public event ItemSelectedEventHandler<E> ItemSelected
        {
            add { selectedHandler += value; }
            remove { selectedHandler -= value; }
        }

        /// <summary>
        /// This event is raised when a user double clicks in a row of the grid.
        /// </summary>
        public event ItemActivatedEventHandler<E> ItemActivated
        {
            add { activatedHandler += value; }
            remove { activatedHandler -= value; }
        }

        /// <summary>
        /// This event is raised before the item is saved.
        /// </summary>
        public event ItemSavingEventHandler<E> ItemSaving
        {
            add { itemSavingHandler += value; }
            remove { itemSavingHandler -= value; }
        }

        /// <summary>
        /// This event is raised after the item is saved.
        /// </summary>
        public event ItemSavedEventHandler<E> ItemSaved
        {
            add { itemSavedHandler += value; }
            remove { itemSavedHandler -= value; }
        }

        /// <summary>
        /// Occurs when the data source has changed.
        /// </summary>
        public event EventHandler DataSourceChanged
        {
            add { dataSourceChangedHandler += value; }
            remove { dataSourceChangedHandler -= value; }
        }

        /// <summary>
        /// Occurs when the title has changed.
        /// </summary>
        public event TitleChangedEventHandler TitleChanged
        {
            add { titleChangedHandler += value; }
            remove { titleChangedHandler -= value; }
        }

        bool shouldInitialize; // Initialized in constructor.
        bool datasourceChanged;
        bool datasourceSet;
        bool isActivated;

        protected abstract ISummaryBaseForm CreateSummaryForm();
        protected abstract IDetailsEditBaseForm CreateAddEditForm();

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        private System.Windows.Forms.ToolStrip toolStrip;
        private ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripSplitButton refreshToolStripButton;

        private F factory;
        private C collection;
        private object dataItem;
        private object dataItem2;
        private EntityRelation relation;
        private string function;
        private ToolStripButtonCollection customToolStripButtons;
        private ContextMenuItemCollection customContextMenuButtons;
        private IDocumentManager documentManager;
        private Infragistics.Win.ToolTip tipInfo;
        private bool languageChanged;
        private bool firstLoad;
        private bool? enableAdd;
        private bool? enableEdit;
        private bool? enableDelete;
        private Dictionary<int, decimal?> pkCheckList;
        private bool writePkValues;
        private static bool? suppressPkWrongAnalysisError;
        private BackgroundWorker waitForApplyBackgroundWorker;
        private BackgroundWorker applyRefreshBackgroundWorker;
        public bool needsRefetch;
        private bool isRefreshing;
        private DateTime startApplyAfter;
        private int refreshInterval;
        private static Func<Tree<string, ReportingMenuItem>, string> menuItemTextSelector;
        private static Func<Tree<string, ReportingMenuItem>, decimal> menuItemValueSelector;

        /// <summary>
        /// May be used to prevent client side paging of the grid.
        /// If the collection must be filled the maximum number of entities is requested.
        /// </summary>
        public bool PreventPaging
        {
            get;
            set;
        }

        /// <summary>
        /// Intialiseert een nieuwe instantie van de ListBase klasse.
        /// </summary>
        public ListBase(ColumnDefinitionCollection columnDefinitions, string function)
        {
            shouldInitialize = true;

            enableAdd = null;
            enableEdit = null;

            pkCheckList = new Dictionary<int, decimal?>();

            if (columnDefinitions != null)
            {
                // A copy is kept so changes made by this list do not affect the caller's
                // definitions, and the reverse. With null, columnDefinitions stays null and
                // GetDefaultFields will throw.
                this.columnDefinitions = columnDefinitions.Clone();
            }

            this.function = function;

            customToolStripButtons = new ToolStripButtonCollection();
            customContextMenuButtons = new ContextMenuItemCollection(this);
            // Work that needs a window handle is deferred until the handle exists.
            HandleCreated += ListBase_HandleCreated;
        }


        /// <summary>
        /// Registreer afhandelende routine bij Data Context Provider.
        /// </summary>
        private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
        {
            MethodInvoker mnv;

            if (IsDisposed)
            {
                return false;
            }

            // Only the language change events are handled; a refresh runs only when an After event
            // follows a Before event seen by this control.
            switch (e.EventType)
            {
                case EventType.LanguageChanging:
                    languageChanged = true;
                    break;

                case EventType.LanguageChanged:
                    if (languageChanged)
                    {
                        try
                        {
                            mnv = delegate
                                      {
                                          RefreshContent(); 
                                      };

                            // BeginInvoke posts the refresh to the UI thread, since the status
                            // change may be raised from another thread. It throws when the control
                            // has no window handle yet, which the catch below reports.
                            IAsyncResult result = BeginInvoke(mnv);
                        }
                        catch (Exception ex)
                        {
                            bool layoutandbehaviorworking = UtilityBase.Current.HandleUnexpectedException(ex, true);
                        }

                        languageChanged = false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Clearing the data before raising DataSourceChanged lets listeners see an empty
            // source; the handlers are dropped only after that last notification.
            if (disposing)
            {
                this.collection = null;
                this.dataItem = null;
                OnDataSourceChanged();

                dataSourceChangedHandler = null;
                titleChangedHandler = null;

                // Unsubscribing keeps the static provider from holding this control alive after
                // disposal.
                DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The default fields as the contract of the newer screens takes them.
        /// </summary>
        DatabaseColumnList IListBase.GetDefaultFields() => new DatabaseColumnList(GetDefaultFields());

        /// <summary>
        /// Provides the default fields to be queried.
        /// </summary>
        public virtual List<EntityField> GetDefaultFields()
        {
            return columnDefinitions.GetFields();
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="collection">The collection.</param>
        void IDataSourceCollection<C, E, F, EF, R>.SetDataSource(C collection)
        {
            SetDataSource(collection);
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="dataItem2">The second data item.</param>
        public void SetDataSource(C collection, object dataItem2 = null)
        {
            try
            {
                // A given collection replaces any relation-based source, but dataItem and relation
                // are left as they were, so a later reset of the collection to null would fetch
                // again from the old data item.
                this.collection = collection;
                if (collection != null)
                {
                    // Ensures a filter exists so the default natural-key sort can be attached; an
                    // existing sort is kept as it is.
                    if (collection.FilterObject == null)
                    {
                        collection.FilterObject = new FilterObject();
                    }

                    if (collection.FilterObject.SortExpressions.Count == 0)
                    {
                        foreach (EntityField field in this.collection.Factory.EntityFields.NK)
                        {
                            this.collection.FilterObject.AddSort(field);
                        }
                    }
                }
                this.dataItem2 = dataItem2;
                // Both flags are set before DataSourceChanged is raised so listeners see a source
                // marked as set.
                datasourceChanged = true;
                datasourceSet = true;
                OnDataSourceChanged();
                RefreshTitle();
                // A list that is already shown reloads at once; otherwise loading waits until it
                // is activated.
                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                bool layoutandbehaviorworking = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="relation">The relation.</param>
        /// <param name="dataItem">The data item.</param>
        public void SetDataSource(IEntity item, EntityRelation relation, object dataItem = null)
        {
            try
            {
                // Clearing the collection makes the next Collection read fetch anew through the
                // relation.
                this.collection = null;
                this.dataItem = item;
                this.relation = relation;
                this.dataItem2 = dataItem;
                datasourceChanged = true;
                datasourceSet = true;
                OnDataSourceChanged();
                RefreshTitle();
                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                bool layoutandbehaviorworking = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }


        /// <summary>
        /// Sets the data source for a form which exposes its ohh so managed collection property.
        /// </summary>
        protected void SetDataSourceObject(object dataItem, EntityRelation relation, object dataItem2 = null)
        {
            try
            {
                this.collection = null;
                this.dataItem = dataItem;
                this.relation = relation;
                this.dataItem2 = dataItem2;
            datasourceChanged = true;
            datasourceSet = true;
            OnDataSourceChanged();
            RefreshTitle();
                if (isActivated)
                {
                    Activate();
                }
            }
            catch (Exception ex)
            {
                bool layoutandbehaviorworking = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Gets the factory.
        /// </summary>
        public F Factory
        {
            get
            {
                // The factory is created once on first use and reused afterwards.
                if (factory == null)
                {
                    factory = new F();
                }

                return factory;
            }
        }

        /// <summary>
        /// Fetches data and gets the collection.
        /// </summary>
        public C Collection
        {
            // Lazily builds and fetches the collection on first access when only a data item was
            // given; later reads return the cached collection until a SetDataSource call clears
            // it. With no data item this returns null, and callers such as RowCount treat that as
            // zero rows.
            get
            {
                if (collection == null)
                {
                    if (dataItem != null)
                    {
                        // BTW: Bringt ons mogelijk in een happy-end-loop.
                        FilterObject filter = null;
                        
                        if (relation != null)
                        {
                            if (dataItem as EntityBase != null)
                            {
                                EntityBase eb = (EntityBase)dataItem;
                                // The naming is crossed on purpose in effect: values are read from
                                // the parent entity using the relation's target fields and
                                // compared against the relation's source fields in the fetched
                                // list.
                                EntityField[] source = relation.Target.Fields;
                                EntityField[] target = relation.Source.Fields;

                                if (source != null && source.Length > 0 && target != null)
                                {
                                    if (target.Length > 0)
                                    {
                                        filter = new FilterObject();

                                        // Fields are paired by position, so relation.Target.Fields
                                        // and relation.Source.Fields must have the same order and
                                        // at least as many entries as source; a shorter target
                                        // array throws here. Each pair adds an equality clause
                                        // joined with And, e.g. two key fields give "t0 = v0 And
                                        // t1 = v1".
                                        for (int i = 0; i < source.Length; i++)
                                        {
                                            EntityField @field = eb.Factory.EntityFields.GetField(source[i].FieldName);
                                            Filter filterClause = filter.Add(target[i], CompareOperator.Equals, eb.GetField(source[i]), null,
                                                                  LogicalOperator.And, EquationOperation.None);
                                        }
                                    }
                                }
                            }
                        }

                        // A relation that did not yield a filter (no relation, a data item that is
                        // not an EntityBase, or empty field arrays) falls back to the
                        // reflection-based conversion.
                        if (filter == null)
                        {
                            filter = ConvertDataItemToCollection(dataItem);
                        }

                        // Reaching here means neither the relation nor a
                        // ConvertDataItemToCollection overload could handle the data item, so the
                        // list cannot be filled.
                        if (filter == null)
                        {
                            throw new Exception(string.Format(DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_collection_on_lb, this.GetType().ToString()));
                        }
                        
                        if (DefaultFilterObject != null)
                        {
                            filter = FilterObject.Merge(filter, DefaultFilterObject);
                        }
                        
                        filter.SelectFields = GetDefaultFields();

                        // Sorting by the natural key when none is given keeps the row order stable
                        // between fetches and pages.
                        if (filter.SortExpressions.Count == 0)
                        {
                            foreach (EntityField @field in Factory.EntityFields.NK)
                            {
                                filter.AddSort(@field);
                            }

                        }

                        // Without PreventPaging only the configured page size is fetched, so
                        // RowCount reports the fetched rows, not the total matching rows.
                        if (PreventPaging)
                        {
                            collection = Factory.FetchMulti(filter, false);
                        }
                        else
                        {
                            collection = Factory.FetchMulti(filter, false, DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).ActiveConnectionProvider?.PageSize ?? 0);
                        }

                        RefreshTitle();
                    }
                }

                return collection;
            }
        }

        /// <summary>
        /// Hieronder de definitie van de property <see cref="Relation" />, alsmede wat private field(s) en method(s) die in
        /// relatie staan tot deze property.<para>
        /// Gets the relation.</para>
        /// </summary>
        public EntityRelation Relation
        {
            get
            {
                return this.relation;
            }
        }

        /// <summary>
        /// Prepare the default filter object for a collection if not yet available.
        /// </summary>
        public virtual FilterObject DefaultFilterObject
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Converts the data item (entity or collection) to a filter valid for the ListBase collection.
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        protected virtual FilterObject ConvertDataItemToCollection(object dataItem)
        {
            if (dataItem == null)
            {
                return null;
            }

            Type type = this.GetType();
            // Looks up a static or instance method with this name whose single parameter takes
            // the runtime type of the data item. This method itself (parameter object) is not
            // taken, as invoking it would recurse. Returning null lets the caller report the
            // failure.
            System.Reflection.MethodInfo mi = type.GetMethod("ConvertDataItemToCollection", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new Type[] { dataItem.GetType() }, null);

            if (mi == null || mi.GetParameters()[0].ParameterType == typeof(object))
            {
                return null;
            }

            // The instance is passed as the target; for a static method Invoke ignores it. A
            // result of another type becomes null through the as cast.
            return mi.Invoke(this, new object[] {dataItem}) as FilterObject;
        }

        /// <summary>
        /// Gets or sets the function for the collection.
        /// </summary>
        public string Function
        {
            get { return function; }
            protected set { function = value; }
        }

        /// <summary>
        /// Hieronder de definitie van de property <see cref="DataItem" />, alsmede wat private field(s) en method(s) die in
        /// relatie staan tot deze property.<para>
        /// Gets the data item.</para>
        /// </summary>
        public object DataItem
        {
            get
            {
                return this.dataItem;
            }
        }

        /// <summary>
        /// Hieronder de definitie van de property <see cref="DataItem2" />, alsmede wat private field(s) en method(s) die in
        /// relatie staan tot deze property.<para>
        /// Gets the second data item.</para>
        /// </summary>
        public object DataItem2
        {
            get
            {
                return this.dataItem2;
            }
        }

        /// <summary>
        /// The older lists hold no default query, as the newer base by default.
        /// </summary>
        QueryObject IListBase.DefaultQueryObject => null;

        /// <summary>
        /// Declared for the newer contract, as in the newer base.
        /// </summary>
        public event EventHandler ItemsDeleted;

        private ItemSelectedEventHandler untypedSelectedHandler;
        private ItemActivatedEventHandler untypedActivatedHandler;

        /// <summary>
        /// The newer contract's selection event, raised beside the typed one.
        /// </summary>
        event ItemSelectedEventHandler IListBase.ItemSelected
        {
            add { untypedSelectedHandler += value; }
            remove { untypedSelectedHandler -= value; }
        }

        /// <summary>
        /// The newer contract's activation event, raised beside the typed one.
        /// </summary>
        event ItemActivatedEventHandler IListBase.ItemActivated
        {
            add { untypedActivatedHandler += value; }
            remove { untypedActivatedHandler -= value; }
        }

        /// <summary>
        /// The column definitions as the newer contract takes them, by the same keys.
        /// </summary>
        DisplayColumnDefinitionCollection IListBase.ColumnDefinitions
        {
            get
            {
                DisplayColumnDefinitionCollection definitions = new DisplayColumnDefinitionCollection(ColumnDefinitions.Count);

                foreach (KeyValuePair<string, ColumnDefinition> definition in ColumnDefinitions)
                {
                    ColumnDefinition column = definition.Value;
                    GetDataSourceEventHandler getDataSource = column.GetDataSource;

                    definitions.Add(definition.Key, new DisplayColumnDefinition
                    {
                        Key                       = column.Key,
                        DatabaseColumn            = (DatabaseColumn)column.EntityField,
                        Label                     = column.Label,
                        DisplayControl            = column.DisplayControl,
                        Options                   = column.Options,
                        Width                     = column.Width,
                        Position                  = column.Position,
                        Format                    = column.Format,
                        Mandatory                 = column.Mandatory,
                        ShowFilter                = column.ShowFilter,
                        ShowGroupBy               = column.ShowGroupBy,
                        ShowSummary               = column.ShowSummary,
                        CustomDataFilter          = column.CustomDataFilter,
                        GroupedValueSortSeperator = column.GroupedValueSortSeperator,
                        GetDataSource             = getDataSource == null ? null : () => getDataSource(this, EventArgs.Empty),
                        PickListFactory           = column.PickListFactory,
                        PickListDisplayMember     = column.PickListDisplayMember,
                    });
                }

                return definitions;
            }
        }

        /// <summary>
        /// The number of rows as the contract of the newer screens takes it.
        /// </summary>
        long IListBase.RowCount => RowCount;

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int RowCount
        {
            get
            {
                if (Collection == null)
                {
                    return 0;
                }
                else
                {
                    return Collection.Count;
                }
            }
        }

        /// <summary>
        /// De onderliggende Infragistics grid wordt beschikbaar gemaakt.
        /// </summary>
        public UltraGrid UltraGrid
        {
            get
            {
                return ultraGrid1;
            }
        }

        /// <summary>
        /// Hieronder de definitie van de property <see cref="SelectedRow" />, alsmede wat private field(s) en method(s) die in
        /// relatie staan tot deze property.<para>
        /// Gets or sets the selected row.</para>
        /// </summary>
        public E SelectedRow
        {
            get
            {
                if (ultraGrid1 == null)
                {
                    return null;
                }
                if (ultraGrid1.ActiveRow == null)
                {
                    return null;
                }
                else
                {
                    UltraGridRow row = ultraGrid1.ActiveRow;
                    UltraDataRow src = null;
                    if (row != null)
                    {
                        src = row.ListObject as UltraDataRow;
                    }

                    // Falls back to the first selected row when the active row has no UltraDataRow
                    // behind it.
                    if (row == null || src == null)
                    {
                        if (ultraGrid1.Selected.Rows.Count == 0)
                        {
                            return default(E);
                        }

                        row = ultraGrid1.Selected.Rows[0];

                        if (row != null)
                            src = row.ListObject as UltraDataRow;
                    }

                    // The data row index is used as an index into Collection, so the grid rows
                    // must stay in the same order as the collection; an index outside the
                    // collection gives null instead of throwing.
                    if (row == null || src == null || src.Index < 0 || src.Index >= Collection.Count)
                        return null;
                    else
                        return Collection[src.Index];
                }
            }
            protected set
            {
                E entity = value;
                // The selection is cleared before the checks, so setting null or setting while no
                // collection is loaded leaves no row selected.
                ultraGrid1.Selected.Rows.Clear();
                if (entity == null || collection == null || collection.Count == 0)
                {
                    return;
                }

                // Rows are matched on primary key value with Equals, so the given entity need not
                // be the same instance as the one in the collection. Only the first matching row
                // is selected and activated; records under group-by headings are walked too.
                EntityField fldPk = collection.Factory.EntityFields.PK;
                object pkValue = entity.GetField(fldPk);

                foreach (UltraGridRow row in UltraGrid.Rows.GetAllNonGroupByRows())
                {
                    UltraDataRow gridRow = row.ListObject as UltraDataRow;

                    // pkValue is not checked for null; an entity whose primary key is unset makes
                    // this call throw.
                    if (gridRow != null && pkValue.Equals(collection[gridRow.Index].GetField(fldPk)))
                    {
                        row.Selected = true;
                        row.Activated = true;
                        break;
                    }
                }
            }
        }
    }
}

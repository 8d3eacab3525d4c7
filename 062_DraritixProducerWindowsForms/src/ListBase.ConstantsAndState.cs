/*
 * Holds the constants, fields, events, constructor, lifecycle hooks and data-source plumbing of a
 * generic grid list control built over an entity collection, its factory and entity information. A
 * caller binds data through one of the SetDataSource overloads. It passes either a ready
 * collection or a parent item with an optional relation, and each overload stores the inputs, sets
 * delayed-refresh flags, raises DataSourceChanged and refreshes the title. Reading Collection
 * builds the collection lazily when only a parent item is known: relation fields become equality
 * filters, or a reflective Convert method supplies the query, and the result is merged, sorted and
 * fetched through the factory. Dispose stops automatic refresh, releases the timer and drops
 * references and event subscribers before base disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
  where T0 : EntityCollectionBase<T1>, new() 
  where T1 : EntityBase 
  where T2 : FactoryBase<T1, T0, EF, R>, new()
  where EF : EntityFieldCollection 
  where R : RelationCollection
  where EI : EntityInformation<T1>, new()
  {
    private const long InitialFetchRowCount = 200L;
    /// <summary>
    /// RowCount passes this to EnsureRowsFetched when the collection has nothing loaded yet and its
    /// count is unknown.
    /// </summary>
    private const long RowCountFetchRowCount = 100L;
    private const long MinimumFetchRowCount = 10L;
    private const int MaximumColumnWidth = 200;
    private const int MouseOverAutomaticRefreshIntervalMs = 1000;
    private const int AutomaticRefreshMinimumSeconds = 10;
    private const int AutomaticRefreshMaximumSeconds = 60;

    /// <summary>
    /// Starts as true in the constructor.
    /// </summary>
    private bool needsDetailsReadonly;
    /// <summary>
    /// Set by every data-source assignment so the refresh runs later rather than during binding,
    /// because the grid cannot take the collection and the edit mode in one step.
    /// </summary>
    private bool mustRefreshAfterSetDataSource;
    private bool mustRefreshTitleAfterSetDataSource;
    private bool isActivatingOnSetDataSource;
    private UltraDataSource dataSource;
    private ToolStrip _toolStrip1;
    private ToolStripSplitButton toolStripSplitButton;
    private T2 _factory;
    /// <summary>
    /// Null means no fetched collection; the Collection getter then rebuilds it from DataItem and
    /// Relation on the next read.
    /// </summary>
    private T0 myCollection;
    private Infragistics.Win.ToolTip toolTip;
    /// <summary>
    /// Set when a language change arrives; the UI reload it requests waits for the next successful
    /// log-on.
    /// </summary>
    private bool mustReloadUiDueToLanguageChange;
    /// <summary>
    /// Lazy defers the abstract GetColumnDefinitions call from the constructor to the first
    /// ColumnDefinitions read, when the derived type is fully constructed.
    /// </summary>
    private Lazy<DisplayColumnDefinitionCollection> columnDefinitionsLazy;
    private EI entityInformation;
    private EntityRelation myRelation;
    private object dataItem;
    private object dataItem2;
    private UltraGrid myUltraGrid;
    private bool? cachedAllowInsert;
    private bool? cachedAllowUpdate;
    private bool? cachedAllowDelete;
    private bool isLayoutInitialized;
    private bool isRefreshing;
    private bool isLayoutLoaded;
    private ToolStripButtonCollection customToolStripButtons;
    private ContextMenuItemCollection customContextMenuButtons;
    private ToolStripMenuItem contextMenuItem;
    private object syncRoot;
    private System.Windows.Forms.Timer mouseOverAutomaticRefreshTimer;
    private long automaticRefreshLastRefresh;
    private DateTime automaticRefreshLastRecordAttempt;
    private DateTime? lastFetchStarted;
    private DateTime? lastFetchCompleted;
    /// <summary>
    /// Keyed by a long value; created empty in the constructor.
    /// </summary>
    private Dictionary<long, object> rowObjects;
    private bool isRowObjectsLoaded;
    /// <summary>
    /// Static in a generic type, so one value is shared by all instances of the same closed type
    /// argument set, not by every list.
    /// </summary>
    private static bool? isAutomaticRefreshEnabled;
    private IDocumentManager documentManager;
    private ItemSelectedEventHandler ItemForm_ItemSelected;
    private ItemActivatedEventHandler ItemForm_ItemActivated;
    private BackgroundWorker automaticRefreshBackgroundWorker;
    private BackgroundWorker automaticRefreshDataBackgroundWorker;
    /// <summary>
    /// When true, OnHandleCreated runs a first RefreshData once the window handle exists.
    /// </summary>
    public bool needsRefetch;
    private bool isMouseOver;
    private DateTime mouseOverSince;
    private int automaticRefreshTokenSource;
    private ToolStripMenuItem copyCellMenuItem;
    private UltraGridCell contextMenuCell;

    public event ItemSelectedEventHandler<T1> ItemSelected;

    public event ItemActivatedEventHandler<T1> ItemActivated;
    
    public event ItemSavingEventHandler<T1> ItemSaving;

    public event ItemSavedEventHandler<T1> ItemSaved;

    public event EventHandler ItemsDeleted;

    public event EventHandler DataSourceChanged;

    public event TitleChangedEventHandler TitleChanged;
    
    public ListBase()
    {
      needsDetailsReadonly = true;

      automaticRefreshLastRefresh = -1L;
      automaticRefreshLastRecordAttempt = DateTime.MinValue;

      rowObjects = new Dictionary<long, object>();
      
      // GetColumnDefinitions runs at most once, on first access, and its result is kept for the
      // control's lifetime.
      columnDefinitionsLazy = new Lazy<DisplayColumnDefinitionCollection>(GetColumnDefinitions);

      // Both collections receive this control as their owner.
      CustomToolStripButtons    = new ToolStripButtonCollection(this);
      CustomContextMenuButtons  = new ContextMenuItemCollection(this);
    }

    /// <summary>
    /// Derived lists supply the summary form that matches their entity.
    /// </summary>
    protected abstract ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions);

    protected abstract IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions);

    #region realization

    /// <summary>
    /// Runs connection-state tracking first and the optional first read second; each step goes
    /// through GuardLifecycleStep with a readable description of what it does.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      
      GuardLifecycleStep(
        OnHandleCreatedFollowingTheConnectionState,
        "following the connection state");

      // The first read waits for the handle, so it happens only after the control has been
      // realized.
      if (this.needsRefetch)
      {
        GuardLifecycleStep(
          RefreshData,
          "the first reading of the rows");
      }
    }

    /// <summary>
    /// Activates and re-builds content when the language changed.
    /// </summary>
    private bool HandleStatusChange(object sender, StatusChangeEventArgs m)
    {
      var e = m;

      // A disposed control ignores the event; the handler returns true on every path.
      if (IsDisposed)
      {
        return true;
      }

      // A language change only sets the flag; the rebuild runs on the following LogOnSucceeded, so
      // both events must arrive in that order.
      if (e.EventType == EventType.LanguageChanged)
      {
        mustReloadUiDueToLanguageChange = true;
      }
      else if (e.EventType == EventType.LogOnSucceeded &&
               mustReloadUiDueToLanguageChange)
      {
        try
        {
          // BeginInvoke needs a window handle; without one nothing is queued, yet the flag is
          // still cleared below.
          if (IsHandleCreated)
          {
            // BeginInvoke posts the trace and RefreshContent to the control's UI thread instead of
            // running them in the event callback.
            BeginInvoke(new Action(() =>
            {
              DraritixTrace.WriteLine(
                e.Owner,
                e.ExecutionOptions,
                "Language has changed of list with function '{0}'.".FormatSafe(FunctionCode),
                "itgenlbe018",
                loggingLevel: LoggingLevel.Info);

              RefreshContent(ownerClass, executionOptionsClass);
            }));
          }
        }
        catch (Exception ex)
        {
          // Tags the exception with the list's function code before it goes to the central
          // handler.
          ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

          ApplicationErrorHelper.HandleUnexpectedException(
            ownerClass,
            executionOptionsClass,
            null,
            ex,
            false,
            null,
            false);
        }

        // Cleared whether the reload was queued, skipped for lack of a handle, or failed.
        mustReloadUiDueToLanguageChange = false;
      }

      return true;
    }

    protected override void Dispose(bool disposing)
    {
      // The fields go by ref so the helper can reset the token and both background workers on this
      // instance.
      StopAutomaticRefresh(
        ref automaticRefreshTokenSource,
        ref automaticRefreshBackgroundWorker,
        ref automaticRefreshDataBackgroundWorker);

      if (mouseOverAutomaticRefreshTimer != null)
      {
        mouseOverAutomaticRefreshTimer.Stop();
        // Unhooks the tick handler before disposal so a pending tick cannot call back into a
        // disposed list.
        mouseOverAutomaticRefreshTimer.Tick -= MouseOverAutomaticRefreshTimerTick;
        mouseOverAutomaticRefreshTimer.Dispose();
        mouseOverAutomaticRefreshTimer = null;
      }

      if (_toolStrip1 != null)
      {
        _toolStrip1.Items.Clear();
      }

      _toolStrip1 = null;

      if (myUltraGrid != null)
      {
        // Detaches the context menu so the grid no longer references this control's menu.
        myUltraGrid.ContextMenuStrip = null;
      }

      DocumentManager = null;

      myCollection          = null;

      DataItem              = null;

      CustomContextMenuButtons  = null;
      CustomToolStripButtons    = null;
      
      #region control-events

      // Assigning null to field-like events inside the class removes every subscriber, so the
      // disposed list keeps no handler delegates alive.
      DataSourceChanged     = null;
      TitleChanged          = null;

      ItemActivated         = null;
      ItemForm_ItemActivated = null;

      ItemSaved             = null;
      ItemSaving            = null;

      ItemSelected          = null;
      ItemForm_ItemSelected = null;

      #endregion control-events

      myUltraGrid           = null;
      
      // Base disposal comes last, after all of this class's references are released.
      base.Dispose(disposing);
    }

    #endregion realization

    #region plumbing

    public DisplayColumnDefinitionCollection ColumnDefinitions
    {
      get
      {
        return columnDefinitionsLazy.Value;
      }
    }

    protected abstract DisplayColumnDefinitionCollection GetColumnDefinitions();
        
    /// <summary>
    /// Derived lists may override this; the Collection getter uses the result as the query's select
    /// fields.
    /// </summary>
    public virtual DatabaseColumnList GetDefaultFields()
    {
      return this.ColumnDefinitions.GetFields();
    }

    /// <summary>
    /// Provide data source to UserControl which implements ISetDataAndRefresh.
    /// </summary>
    void IDataSourceCollection<T0, T1, T2, EF, R>.SetDataSource(T0 l)
    {
      SetDataSource(l);
    }

    /// <summary>
    /// Accepts a ready collection; the collection is stored even when null, and DataItem is left as
    /// it was.
    /// </summary>
    public void SetDataSource(T0 collection, object dataItem2 = null)
    {
      try
      {
        myCollection = collection;

        if (collection != null)
        {
          // A missing query object is created so the sort step below has something to add to.
          if (collection.QueryObject == null)
          {
            collection.QueryObject = new QueryObject();
          }

          // Natural-key sort is added only when the collection has no sort at all, so an existing
          // sort is never extended.
          if (collection.QueryObject.SortExpressions == null ||
              collection.QueryObject.SortExpressions.Count == 0)
          {
            var naturalKey = myCollection.Factory.EntityFields.GetNaturalKeyFields(ownerClass, executionOptionsClass);

            foreach (var databaseColumn in naturalKey)
            {
              collection.QueryObject.AddSort(ownerClass, executionOptionsClass, databaseColumn);
            }
          }
        }

        // The optional argument defaults to null, so an earlier DataItem2 is cleared unless one is
        // passed again.
        DataItem2          = dataItem2;

        //
        // Delayed refresh since GUI components do not support setting both the
        // collection and the edit mode.
        //
        mustRefreshAfterSetDataSource  = true;
        mustRefreshTitleAfterSetDataSource  = true;

        // The flags are set before listeners hear of the change, so handlers see the pending
        // refresh.
        OnDataSourceChanged();

        // 2018-11-05 To let 'from dialog' work.
        RefreshTitle();

        //
        // As it is a data source assignment, the user wants it to be visible.
        //
        if (isActivatingOnSetDataSource)
        {
          // Only when isActivatingOnSetDataSource is true; otherwise binding leaves the control's
          // visibility alone.
          Activate();
        }
      }
      catch (Exception ex)
      {
        // Same tagging as the other overloads; the final handler argument here is true, unlike the
        // status-change path.
        ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex,
          false,
          null,
          true);
      }
    }
    
    /// <summary>
    /// Binds by parent entity and relation instead of a fetched collection.
    /// </summary>
    public void SetDataSource(
      IEntity item,
      EntityRelation relation,
      object dataItem = null)
    {
      try
      {
        // Make last fetch lost.
        myCollection = null;

        DataItem = item;
        Relation = relation;

        DataItem2 = dataItem;

        //
        // Delayed refresh since GUI components do not support setting both the
        // collection and the edit mode.
        //
        mustRefreshAfterSetDataSource  = true;
        mustRefreshTitleAfterSetDataSource  = true;
          
        OnDataSourceChanged();

        // 2018-11-05 To let 'from dialog' work.
        RefreshTitle();

        //
        // As it is a data source assignment, the user wants it to be visible.
        //
        if (isActivatingOnSetDataSource)
        {
          Activate();
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex,
          false,
          null,
          true);
      }
    }
    
    /// <summary>
    /// Same as the entity overload but takes any object, so a null relation or non-entity item
    /// leads the Collection getter to the reflective Convert fallback.
    /// </summary>
    protected void  SetDataSourceObject(
      object dataItem,
      EntityRelation relation,
      object dataItem2 = null)
    {
      try
      {
        // Make last fetch lost.
        myCollection = null;

        DataItem = dataItem;
        Relation = relation;

        DataItem2 = dataItem2;

        //
        // Delayed refresh since GUI components do not support setting both the
        // collection and the edit mode.
        //
        mustRefreshAfterSetDataSource  = true;
        mustRefreshTitleAfterSetDataSource  = true;
          
        OnDataSourceChanged();

        // 2018-11-05 To let 'from dialog' work.
        RefreshTitle();

        //
        // As it is a data source assignment, the user wants it to be visible.
        //
        if (isActivatingOnSetDataSource)
        {
          Activate();
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);

        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex,
          false,
          null,
          true);
      }
    }
    

    public T2 Factory
    {
      get
      {
        if (_factory == null)
        {
          // Created with its parameterless constructor on first access and reused afterwards.
          _factory                  = new T2();
        }

        return _factory;
      }
    }

    public EI EntityInformation
    {
      get
      {
        if (entityInformation == null)
        {
          // Created on first access; NameGuiAction runs once, with the list function code, at that
          // moment.
          entityInformation                  = new EI();

          this.NameGuiAction(entityInformation.ListFunction);
        }

        return entityInformation;
      }
    }

    public T0 Collection
    {
      get
      {
        // Builds only when nothing is fetched and a parent item exists; with no item the stored
        // value, possibly null, is returned as is.
        if (myCollection == null && DataItem != null)
        {
          QueryObject queryObject = null;

          // The relation path needs an EntityBase so that field values can be read from the
          // parent.
          if (Relation != null &&
              DataItem is EntityBase)
          {
            var entity = (EntityBase)DataItem;

            var targetFields = Relation.Target.Fields;
            var sourceFields = Relation.Source.Fields;

            // Fields pair by position: the parent's i-th target field value filters the i-th
            // source field, e.g. a parent whose target field holds 42 yields a filter of source
            // field equals 42.
            if (targetFields != null &&
                targetFields.Length > 0 &&
                sourceFields != null &&
                sourceFields.Length > 0)
            {
              queryObject = new QueryObject();

              for (var i = 0; i < targetFields.Length; i++)
              {
                // Fails fast when the parent's factory does not know a relation target field.
                if (entity.Factory.EntityFields.GetField(ownerClass, executionOptionsClass, targetFields[i].Name) == null)
                {
                  throw new DraritixSystemException(
                    ownerClass,
                    executionOptionsClass,
                    "itgenlbe001",
                    "Target entity field '{0}' derived from relation '{1}' cannot be found in the data source '{2}'.".FormatSafe(
                      targetFields[i].Name,
                      this.Relation,
                      entity.Factory.EntityFields.FullQualifiedName));
                }

                var value = entity.GetFieldValue(ownerClass, executionOptionsClass, targetFields[i]);

                var @field = sourceFields[i];

                // A null value on a non-nullable source field can match no row, so an empty
                // collection is stored and returned without querying the database.
                if (value == null &&
                    @field.Nullable == false)
                {
                  DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                    "Query for NULL in non-nullable '" + @field.Name + "' will never retrieve data. Return no row.",
                    "itgenlbe019",
                    loggingLevel: LoggingLevel.Info);
                  
                  var collectionNone              = new T0();

                  myCollection = collectionNone;

                  // This early return skips the merge, sort, fetch and title refresh below.
                  return myCollection;
                }

                queryObject.AddFilter(
                  ownerClass,
                  executionOptionsClass,
                  @field,
                  CompareOperator.Equals,
                  value);
              }
            }
          }

          if (queryObject == null)
          {
            //
            // Fallback strategy, if no relation is available or it did not produce useful metadata.
            //
            queryObject = ConvertDataItemToCollection(DataItem);
          }

          // Neither the relation nor Convert produced a query, so the list cannot show anything
          // and a validation error is raised.
          if (queryObject == null)
          {
            throw
              new ValidationException(
                ownerClass,
                executionOptionsClass,
                "itgenlbe008",
                DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_collection_on_lb.FormatSafe(
                  this.GetType().ToString()));
          }

          // Derived lists can add fixed conditions through DefaultQueryObject, which is null
          // unless overridden.
          if (DefaultQueryObject != null)
          {
            queryObject = QueryObject.Merge(
              ownerClass,
              executionOptionsClass,
              queryObject,
              DefaultQueryObject);
          }

          // Only the columns the column definitions need are selected.
          queryObject.SelectFields = GetDefaultFields();

          if (queryObject.SortExpressions == null ||
              queryObject.SortExpressions.Count == 0)
          {
            var naturalKey = Factory.EntityFields.GetNaturalKeyFields(ownerClass, executionOptionsClass);

            foreach (var databaseColumn in naturalKey)
            {
              queryObject.AddSort(ownerClass, executionOptionsClass, databaseColumn);
            }
          }

          // PreventPaging chooses between two FetchMulti argument sets; either result is cached in
          // myCollection.
          if (!PreventPaging)
          {
            myCollection = Factory.FetchMulti(ownerClass, executionOptionsClass, queryObject, false, 50, false);
          }
          else
          {
            myCollection = Factory.FetchMulti(ownerClass, executionOptionsClass, queryObject, false, 0, true);
          }

          // 2018-11-05 To let 'from dialog' work.
          RefreshTitle();
        }

        return myCollection;
      }
    }

    public EntityRelation Relation
    {
      get
      {
        return myRelation;
      }

      private set
      {
        myRelation  = value;
      }
    }

    /// <summary>
    /// Returning false keeps the Windows Forms designer from writing this property into generated
    /// code; the other ShouldSerialize methods do the same.
    /// </summary>
    public bool   ShouldSerializeRelation()
    {
      return false;
    }

    public virtual QueryObject DefaultQueryObject
    {
      get
      {
        return null;
      }
    }
    
    protected virtual QueryObject ConvertDataItemToCollection(object dataItem)
    {
      if (dataItem == null)
      {
        return null;
      }

      // Looks up an instance method named Convert, public or not, that takes one parameter of the
      // item's runtime type.
      var methodInfo = GetType().GetMethod(
        "Convert",
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
        null,
        new Type[] { dataItem.GetType() },
        null);

      if (methodInfo == null)
      {
        return null;
      }

      // The as cast turns any non-QueryObject result into null, which the Collection getter treats
      // as not convertible.
      return methodInfo.Invoke(this, new object[] { dataItem }) as QueryObject;
    }

    public string FunctionCode
    {
      get
      {
        return this.EntityInformation.ListFunction;
      }
    }

    public object DataItem
    {
      get
      {
        return dataItem;
      }

      private set
      {
        dataItem  = value;
      }
    }

    public bool   ShouldSerializeDataItem()
    {
      return false;
    }


    //
    // Arbitrary additional data item.
    //
    public object DataItem2
    {
      get
      {
        return dataItem2;
      }

      private set
      {
        dataItem2 = value;
      }
    }

    public bool   ShouldSerializeDataItem2()
    {
      return false;
    }    

    public long RowCount
    {
      get
      {
        // Reading Collection here may itself trigger the lazy fetch.
        if (Collection == null)
        {
          return 0;
        }

        // Loads a first batch only when the count is unknown, nothing is loaded yet and more rows
        // exist, so Count is no longer zero merely because nothing was read.
        if (!Collection.IsCountKnown &&
            Collection.Count == 0 &&
            Collection.HasMoreRows)
        {
          Collection.EnsureRowsFetched(ownerClass, executionOptionsClass, RowCountFetchRowCount);
        }

        return Collection.Count;
      }
    }
    
    public UltraGrid UltraGrid
    {
      get
      {
        return myUltraGrid;
      }

      private set
      {
        myUltraGrid = value;
      }
    }

    public bool   ShouldSerializeUltraGrid()
    {
      return false;
    }    

    /// <summary>
    /// Unlike the public property, which returns null, the interface access throws when no grid has
    /// been set.
    /// </summary>
    UltraGrid IListBase.UltraGrid
    {
      get
      {
        if (UltraGrid == null)
        {
          throw
            new DraritixSystemException(
              ownerClass,
              executionOptionsClass,
              "itgenlbe041",
              "Ultra grid not set.");
        }

        return UltraGrid;
      }
    }

    #endregion plumbing
  }
}

/*
 * Keeps a bindable list of entities of one type, filled through the factory from a filter object,
 * either all at once or in pages of PagingSteps rows. Refresh and FetchNext pass
 * Factory.FetchMulti a clone or a fresh filter, so paging never alters the stored filter. The
 * indexers, Add, Insert, RemoveAt and CopyTo call EnsureFetchedUntil first, so the rows they touch
 * are loaded. Count reports the full row count (fetchedCount) while paging or count-first mode is
 * on, even before those rows are in the list. Edits through the list methods raise ListChanged;
 * rows loaded by FetchNext are added without an event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq.Expressions;

namespace Draritix.Data
{
  /// <summary>
  /// Subclasses supply Factory, which creates single entities and fetches sets of them; E must be a
  /// reference type implementing IEntity so the factory's untyped results can be cast to it.
  /// </summary>
  public abstract class EntityCollectionBase<E> 
    : IEntityCollection
    , IBindingList
    , IEntityCollection<E> where E : class, IEntity
  {
    #region Members

    /// <summary>
    /// Rows loaded so far, in fetch order; FetchedRows hands out this same list.
    /// </summary>
    private List<E> list;
    /// <summary>
    /// When true, IndexOf(E) and Contains(object) run Refresh first, and Count may report
    /// fetchedCount; Refresh and Clear turn it off.
    /// </summary>
    private bool fetchedCountFirst;
    /// <summary>
    /// Total number of rows the filter yields, as taken by Refresh or FetchNext; Count, HasMoreRows
    /// and EnsureFetchedUntilEnd rely on it.
    /// </summary>
    private int fetchedCount;
    private int pagingSteps;
    /// <summary>
    /// Number of rows paging has asked for so far; EnsureFetchedUntil fetches once an index reaches
    /// it.
    /// </summary>
    private int numberOfRowsFetched;
    /// <summary>
    /// Time of the last FetchNext; it keeps its default value until the first one, which
    /// IsCountKnown checks.
    /// </summary>
    private DateTime lastUpdate;

    #endregion

    public abstract IFactory Factory { get; }

    #region Constructor

    public EntityCollectionBase()
    {
      list = new List<E>();
    }

    #endregion

    /// <summary>
    /// Always puts the empty item at index 0, before all other items.
    /// </summary>
    public void AddEmptyItem(string valueField, object valueValue, string displayField, object displayValue)
    {
      int newIndex = 0;
      InsertEmptyItem(newIndex, valueField, valueValue, displayField, displayValue);
    }

    /// <summary>
    /// Inserts the empty item in the call form of the newer screens.
    /// </summary>
    public void InsertEmptyItem(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int index, string valueField, object valueValue, string displayField, object displayValue)
    {
      // The owner and execution options are not used; the call goes to the plain overload.
      InsertEmptyItem(index, valueField, valueValue, displayField, displayValue);
    }

    public void InsertEmptyItem(int index, string valueField, object valueValue, string displayField, object displayValue)
    {
      // The cast to E throws InvalidCastException if the factory returns an entity of another
      // type.
      E emptyEntity = (E)Factory.CreateEntity((DateTime?) null, null, null);
      
      // A null or empty field name skips that assignment, so the item may carry only a key value
      // or only a display value.
      if (!string.IsNullOrEmpty(valueField))
      {
        emptyEntity.SetField(valueField, valueValue);
      }

      if (!string.IsNullOrEmpty(displayField))
      {
        emptyEntity.SetField(displayField, displayValue);
      }

      // Insert loads all paged rows first, so the index refers to the full list.
      Insert(index, emptyEntity);
    }

    private FilterObject filterObject;

    public FilterObject FilterObject
    {
      get
      {
        return filterObject;
      }
      set
      {
        // A second set throws even when it passes null or the same filter; setting null while
        // unset leaves it unset, so a later set still succeeds.
        if (this.filterObject != null)
          throw new InvalidOperationException(Localization.DataLanguage.EntityCollectionBaseFilterCanOnlyBeSetOnce);

        this.filterObject = value;
      }
    }

    /// <summary>
    /// Save all changed entities
    /// </summary>
    public void Save()
    {
      // Saves only rows that are loaded, looping up to FetchedRowsCount.
      for (int r = 0; r < this.FetchedRowsCount; r += 1)
      {
        // Every loaded entity gets Save and an ItemChanged event at its own index; whether it had
        // anything to save is left to the entity's Save.
        E entity = this.FetchedRows[r];
        entity.Save();
        OnListChanged(ListChangedType.ItemChanged, r, r);
      }
    }

    #region Retrieval

    /// <summary>
    /// Get all entities according to FilterObject
    /// </summary>
    public void Refresh()
    {
      // Refresh takes the count now, so count-first mode is switched off and later item access
      // does not refresh again.
      fetchedCountFirst = false;

      // Without a filter nothing happens: the list keeps its rows and fetchedCount stays as it
      // was.
      if (this.filterObject != null)
      {
        // Clearing and raising Reset first lets bound controls drop their rows before the new ones
        // arrive.
        this.list.Clear();
        OnListChanged(ListChangedType.Reset, 0, 0);

        FilterObject tmpFilter;

        if (this.filterObject != null)
          tmpFilter = this.filterObject.Clone();
        else
          tmpFilter = new FilterObject();

        // The sort order that the screens give the query object applies where the filter has none.
        if (tmpFilter.SortExpressions.Count == 0 && QueryObject?.SortExpressions != null)
        {
          foreach (SortExpression sortExpression in QueryObject.SortExpressions)
          {
            tmpFilter.AddSort(sortExpression.Field, sortExpression.SortDirection);
          }
        }

        // Paging mode: only the count and the pages already loaded are fetched again.
        if (this.PagingSteps > 0)
        {
          // No page was loaded yet, so the fetch serves only to learn the row count; the list
          // stays empty and the indexers page rows in on demand.
          if (this.numberOfRowsFetched == 0)
          {
            IEntityCollection tempResult = this.Factory.FetchMulti(tmpFilter, true, 0, false);
            this.fetchedCount = tempResult.Count;
          }
          else
          {
            // Reloads from the start as many rows as were paged in before: with PagingSteps 50 and
            // two pages loaded, rows 0 to 99 come back.
            tmpFilter.StartIndex = 0;
            tmpFilter.NumberOfRows = this.numberOfRowsFetched;

            // The count comes from a separate fetch with the stored filter, without the paging
            // range or the query sort.
            IEntityCollection otherResult = this.Factory.FetchMulti(this.filterObject.Clone(), true, 0, false);
            this.fetchedCount = otherResult.Count;

            otherResult = this.Factory.FetchMulti(tmpFilter, true, 0, false);
            for (int i = 0; i < otherResult.Count; i += 1)
            {
              E newEntity = (E)otherResult[i];
              this.list.Add(newEntity);
              OnListChanged(ListChangedType.ItemAdded, i, i);
            }
          }
        }
        else
        {
          // Without paging every row is fetched and the count is simply the number of rows loaded.
          IEntityCollection tempResult = this.Factory.FetchMulti(tmpFilter, true, 0, false);

          for (int i = 0; i < tempResult.Count; i += 1)
          {
            E newEntity = (E)tempResult[i];
            this.list.Add(newEntity);
            OnListChanged(ListChangedType.ItemAdded, i, i);
          }
          this.fetchedCount = this.list.Count;
        }
      }
    }

    private void FetchNext(int indexRequested)
    {
      // Compares the last fetch time with now shifted by the configured millisecond threshold;
      // when it holds, the whole result is loaded in place of a single page.
      if (lastUpdate > DateTime.Now.AddMilliseconds(Localization.DataLanguage.EntityCollectionFetchThreshold))
      {
        Trace.WriteLine(Localization.DataLanguage.EntityCollectionTooSlowFetchingAllEntities);
        // The list is rebuilt from scratch, so rows paged in before are replaced by the full
        // result, and numberOfRowsFetched becomes the full count.
        this.list.Clear();

        FilterObject tmpFilter;

        if (this.filterObject != null)
          tmpFilter = this.filterObject.Clone();
        else
          tmpFilter = new FilterObject();

        IEntityCollection result = this.Factory.FetchMulti(tmpFilter, true, 0, false);

        foreach (E entityToAdd in result)
        {
          this.list.Add(entityToAdd);
        }

        this.fetchedCount = result.Count;
        numberOfRowsFetched = result.Count;
      }
      else
      {
        FilterObject tmpFilter;

        if (this.filterObject != null)
          tmpFilter = this.filterObject.Clone();
        else
          tmpFilter = new FilterObject();

        // Rounds up to the page that holds the index: with PagingSteps 20, index 45 gives 45 / 20
        // + 1 = 3 pages, that is rows up to 59.
        int numberOfSteps = (indexRequested / this.PagingSteps) + 1;

        // Only the missing rows are requested: with 20 already fetched, StartIndex is 20 and
        // NumberOfRows is 3 * 20 - 20 = 40.
        tmpFilter.StartIndex = this.numberOfRowsFetched;
        tmpFilter.NumberOfRows = (numberOfSteps * this.PagingSteps) - this.numberOfRowsFetched;

        IEntityCollection result = this.Factory.FetchMulti(tmpFilter, true, 0, false);

        foreach (E entityToAdd in result)
        {
          this.list.Add(entityToAdd);
        }

        // Recorded as the requested total even when the result holds fewer rows.
        numberOfRowsFetched = numberOfSteps * this.PagingSteps;
      }

      // Set on both paths; from here on IsCountKnown reports true.
      lastUpdate = DateTime.Now;
    }

    /// <summary>
    /// Property to configure whether the fetched count needs to be fetched on first item access. Otherwise, the FetchedCount is only used and <see cref="Refresh"/> needs to be called explicitly before.
    /// </summary>
    [Browsable(false)]
    public bool FetchedCountFirst
    {
      get
      {
        return fetchedCountFirst;
      }
      set
      {
        fetchedCountFirst = value;
      }
    }

    /// <summary>
    /// Get or set the number of rows to be fetched at once. Set to 0 or a negative number for all at once.
    /// </summary>
    [Browsable(false)]
    public int PagingSteps
    {
      get
      {
        return pagingSteps;
      }
      set
      {
        // A value of 0 or below turns paging off: EnsureFetchedUntil then never fetches, and Count
        // returns the loaded rows unless FetchedCountFirst is set.
        pagingSteps = value;
      }
    }

    /// <summary>
    /// Get or set the full number of rows that will be fetched
    /// </summary>
    [Browsable(false)]
    public int FetchedCount
    {
      get
      {
        return fetchedCount;
      }
      set
      {
        // Setting it by hand changes what Count reports while paging and how far
        // EnsureFetchedUntilEnd loads.
        fetchedCount = value;
      }
    }

    #endregion

    #region IList<E> Members

    public int IndexOf(E item)
    {
      // In count-first mode the first lookup runs Refresh, which switches the mode off, so this
      // happens once.
      if( this.fetchedCountFirst )
      {
        this.Refresh();
      }
      // Searches loaded rows only; rows not paged in yet give -1.
      return this.list.IndexOf(item);
    }

    public void Insert(int index, E item)
    {
      EnsureFetchedUntilEnd();
      this.list.Insert(index, item);
      OnListChanged(ListChangedType.ItemAdded, index, index);
    }

    public void RemoveAt(int index)
    {
      EnsureFetchedUntilEnd();
      this.list.RemoveAt(index);
      // Lowers the count to the list size when the removal leaves fewer loaded rows than the
      // count: count 10 with 10 loaded becomes 9.
      if (this.fetchedCount > this.list.Count)
        this.fetchedCount = this.list.Count;
      OnListChanged(ListChangedType.ItemDeleted, index, index);
    }

    private void EnsureFetchedUntil(int index)
    {
      // Loads pages only in paging mode, and only when the index lies at or beyond the rows
      // requested so far: with PagingSteps 25 and 25 fetched, index 25 triggers FetchNext.
      if (this.pagingSteps > 0)
      {
        if (index >= numberOfRowsFetched)
          FetchNext(index);
      }
    }

    private void EnsureFetchedUntilEnd()
    {
      // Asks for index fetchedCount, one past the last row, so the page holding the final row is
      // loaded too: count 60 with PagingSteps 25 requests 60 / 25 + 1 = 3 pages, rows up to 74.
      EnsureFetchedUntil(this.fetchedCount);
    }

    /// <summary>
    /// The setter casts, so a value that is not an E throws InvalidCastException.
    /// </summary>
    IEntity IEntityCollection.this[int index]
    {
      get
      {
        return this[index];
      }
      set
      {
        this[index] = (E)value;
      }
    }

    public E this[int index]
    {
      get
      {
        // Pages the row in first; an index still beyond the loaded rows after that throws from the
        // list.
        this.EnsureFetchedUntil(index);

        return this.list[index];
      }
      set
      {
        this.EnsureFetchedUntil(index);
        this.list[index] = value;
        OnListChanged(ListChangedType.ItemChanged, index, index);
      }
    }

    #endregion

    #region ICollection<E> Members

    public void Add(E item)
    {
      EnsureFetchedUntilEnd();
      this.list.Add(item);
      // The new item is last, so its index is Count - 1 of the backing list.
      OnListChanged(ListChangedType.ItemAdded, list.Count - 1, list.Count - 1);
    }

    public void Clear()
    {
      // if the fetchedCount was set, we should reset, but we can't do anything anymore if it wasn't set previously (because there are no filterObjects in list)
      if (fetchedCountFirst)
        fetchedCountFirst = false;

      // Zeroing fetchedCount makes Count report 0; the filter stays set, so a later Refresh loads
      // again.
      this.list.Clear();
      this.fetchedCount = 0;
      OnListChanged(ListChangedType.Reset, 0, 0);
    }

    public bool Contains(E item)
    {
      // Looks only at loaded rows, unlike Contains(object), which refreshes first in count-first
      // mode.
      return this.list.Contains(item);
    }

    public void CopyTo(E[] array, int arrayIndex)
    {
      EnsureFetchedUntilEnd();
      this.list.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get
      {
        // While paging or in count-first mode the full count wins as long as it is not below the
        // loaded rows: 20 loaded of 100 gives 100; once the list grows past 100, its own size is
        // returned.
        if (this.fetchedCountFirst || this.pagingSteps > 0)
        {
          if (this.list.Count <= this.fetchedCount)
            return this.fetchedCount;
        }
        return this.list.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public bool Remove(E item)
    {
      // Loads nothing and leaves fetchedCount unchanged, unlike RemoveAt.
      int index = this.list.IndexOf(item);

      if (index < 0)
        return false;

      this.list.RemoveAt(index);
      OnListChanged(ListChangedType.ItemDeleted, index, index);
      return true;
    }

    #endregion

    #region IEnumerable<E> Members

    public IEnumerator<E> GetEnumerator()
    {
      // The enumerator walks by index through Count and the indexer, so enumerating pages rows in
      // as it goes.
      return new Enumerator<E>(this);
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return new Enumerator<E>(this);
    }

    #endregion

    #region IList Members

    public int Add(object value)
    {
      EnsureFetchedUntilEnd();
      this.list.Add((E)value);
      // The reported index is the item's first position, found by searching the list.
      int index = this.list.IndexOf((E)value);
      OnListChanged(ListChangedType.ItemAdded, index, index);
      return index;
    }

    public bool Contains(object value)
    {
      if( this.fetchedCountFirst )
      {
        this.Refresh();
      }
      return this.list.Contains((E)value);
    }

    public int IndexOf(object value)
    {
      // The cast throws for a value that is not an E; Remove(object) uses as, so such a value is
      // simply not found there.
      return this.list.IndexOf((E)value);
    }

    public void Insert(int index, object value)
    {
      EnsureFetchedUntilEnd();
      this.list.Insert(index, (E)value);
      OnListChanged(ListChangedType.ItemAdded, index, index);
    }

    public bool IsFixedSize
    {
      get
      {
        return false;
      }
    }

    public void Remove(object value)
    {
      int index = this.list.IndexOf(value as E);

      if (index >= 0)
      {
        this.list.RemoveAt(index);
        OnListChanged(ListChangedType.ItemDeleted, index, index);
      }
    }

    object System.Collections.IList.this[int index]
    {
      get
      {
        this.EnsureFetchedUntil(index);

        return this.list[index];
      }
      set
      {
        this.EnsureFetchedUntil(index);
        this.list[index] = (E)value;
        OnListChanged(ListChangedType.ItemChanged, index, index);
      }
    }

    #endregion

    private void OnListChanged(ListChangedType listChangedType, int newIndex, int oldIndex)
    {
      // Does nothing when no handler is attached; callers pass the same index as new and old
      // index.
      if (listChanged != null)
        listChanged(this, new ListChangedEventArgs(listChangedType, newIndex, oldIndex));
    }

    #region ICollection Members

    public void CopyTo(Array array, int index)
    {
      EnsureFetchedUntilEnd();
      ((System.Collections.ICollection)this.list).CopyTo(array, index);
    }

    public bool IsSynchronized
    {
      get
      {
        return false;
      }
    }

    public object SyncRoot
    {
      get
      {
        return null;
      }
    }

    #endregion

    /// <summary>
    /// This is the backing list itself, so changes made through it raise no ListChanged events and
    /// bypass paging.
    /// </summary>
    public List<E> FetchedRows
    {
      get
      {
        return list;
      }
    }

    public int FetchedRowsCount
    {
      get
      {
        return this.FetchedRows.Count;
      }
    }

    /// <summary>
    /// The query that the screens build for the collection; its sort order applies when the collection fetches with
    /// a filter that has none.
    /// </summary>
    [Browsable(false)]
    public QueryObject QueryObject { get; set; }

    /// <summary>
    /// Whether the full number of rows is known: the collection takes it when it fetches, so it is known once fetched
    /// (or when there is nothing to fetch).
    /// </summary>
    [Browsable(false)]
    public bool IsCountKnown => this.filterObject == null || this.lastUpdate != default(DateTime);

    /// <summary>
    /// Whether rows that the count holds are not fetched yet (paging).
    /// </summary>
    [Browsable(false)]
    public bool HasMoreRows => this.pagingSteps > 0 && this.list.Count < this.fetchedCount;

    /// <summary>
    /// Fetches the rows again and saves the changed ones, in the call forms of the newer screens.
    /// </summary>
    public void Refresh(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      Refresh();
    }

    public void Save(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      Save();
    }

    /// <summary>
    /// Fetches the rows up to the number given (at most all of them).
    /// </summary>
    public void EnsureRowsFetched(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, long numberOfRows)
    {
      // Clamps to the known count and turns a row count into a last index: asking for 30 of 100
      // loads through index 29; a result below 0 does nothing.
      long last = Math.Min(numberOfRows, this.fetchedCount) - 1;

      if (last >= 0)
      {
        this.EnsureFetchedUntil((int)last);
      }
    }

    /// <summary>
    /// Fetches the number of rows given beyond those fetched already.
    /// </summary>
    public void BeginReadAhead(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, long numberOfRows)
    {
      // Counts from the rows loaded now: 40 loaded plus 20 asks for 60 rows.
      EnsureRowsFetched(owner, executionOptions, this.FetchedRowsCount + numberOfRows);
    }

    /// <summary>
    /// The row at a position given as a long.
    /// </summary>
    public E this[long index] => this[(int)index];

    #region IBindingList Members

    public void AddIndex(PropertyDescriptor property)
    {
    }

    public object AddNew()
    {
      return null;
    }

    public bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    public bool AllowNew
    {
      get
      {
        return true;
      }
    }

    public bool AllowRemove
    {
      get
      {
        return true;
      }
    }

    public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
    {
    }

    public int Find(PropertyDescriptor property, object key)
    {
      return 0;
    }

    public bool IsSorted
    {
      get
      {
        return true;
      }
    }

    private ListChangedEventHandler listChanged;
    public event System.ComponentModel.ListChangedEventHandler ListChanged
    {
      add
      {
        // Subscribing without a lock: combine with the handler last read and store it only if the
        // field still holds that handler, retrying when another thread changed it in between.
        ListChangedEventHandler listChangedEvent2 = this.listChanged;
        ListChangedEventHandler listChangedEvent3;
        do
        {
          listChangedEvent3 = listChangedEvent2;
          ListChangedEventHandler listChangedEvent4 = (ListChangedEventHandler)Delegate.Combine(listChangedEvent3, value);
          listChangedEvent2 = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref this.listChanged, listChangedEvent4, listChangedEvent3);
        }
        while ((object)listChangedEvent2 != (object)listChangedEvent3);
      }
      remove
      {
        // Same retry loop as add, with Delegate.Remove in place of Delegate.Combine.
        ListChangedEventHandler listChangedEvent2 = this.listChanged;
        ListChangedEventHandler listChangedEvent3;
        do
        {
          listChangedEvent3 = listChangedEvent2;
          ListChangedEventHandler listChangedEvent4 = (ListChangedEventHandler)Delegate.Remove(listChangedEvent3, value);
          listChangedEvent2 = System.Threading.Interlocked.CompareExchange<ListChangedEventHandler>(ref this.listChanged, listChangedEvent4, listChangedEvent3);
        }
        while ((object)listChangedEvent2 != (object)listChangedEvent3);
      }
    }

    public void RemoveIndex(PropertyDescriptor property)
    {
    }

    public void RemoveSort()
    {
    }

    public ListSortDirection SortDirection
    {
      get
      {
        return ListSortDirection.Ascending;
      }
    }

    public PropertyDescriptor SortProperty
    {
      get
      {
        return null;
      }
    }

    public bool SupportsChangeNotification
    {
      get
      {
        return true;
      }
    }

    public bool SupportsSearching
    {
      get
      {
        return true;
      }
    }

    public bool SupportsSorting
    {
      get
      {
        return true;
      }
    }


    #endregion

    #region Class Enumerator

    /// <summary>
    /// Reads Count and the indexer at every step, so paged rows load during enumeration and rows
    /// added meanwhile are seen.
    /// </summary>
    [Serializable]
    private struct Enumerator<T> : IEnumerator<T> where T : class, IEntity
    {
      private EntityCollectionBase<T> list;
      private int index;
      private T current;

      internal Enumerator(EntityCollectionBase<T> list)
      {
        this.list = list;
        this.index = 0;
        this.current = default(T);
      }

      public void Dispose()
      {
      }

      public bool MoveNext()
      {
        EntityCollectionBase<T> entityCollectionBase;
        if (this.index < (entityCollectionBase = this.list).Count)
        {
          this.current = entityCollectionBase[this.index];
          this.index++;
          return true;
        }
        return this.MoveNextRare();
      }

      private bool MoveNextRare()
      {
        // Parks the index one past Count, which the non-generic Current treats as the end.
        this.index = (this.list.Count) + 1;
        this.current = default(T);
        return false;
      }

      public T Current
      {
        get
        {
          return this.current;
        }
      }

      object System.Collections.IEnumerator.Current
      {
        get
        {
          // Index 0 means MoveNext has not run yet and Count + 1 means the end was passed; both
          // throw.
          if (this.index == 0 || this.index == (this.list.Count) + 1)
          {
            throw new InvalidOperationException(Localization.DataLanguage.EntityCollectionCollectionWasModified);
          }
          return this.Current;
        }
      }

      void System.Collections.IEnumerator.Reset()
      {
        this.index = 0;
        this.current = default(T);
      }
    }

    #endregion

    /// <summary>
    /// Whether rows were read ahead since the last call (BeginReadAhead reads them at once): the caller takes them over
    /// (shows them) when it answers true.
    /// </summary>
    public bool TryTakeOverReadAhead()
    {
      // Compares the loaded row count with the count seen at the previous call, then stores it: a
      // second call without new rows returns false, and the first call returns true whenever any
      // rows are loaded.
      bool taken = this.FetchedRowsCount != this.readAheadTakenOver;
      this.readAheadTakenOver = this.FetchedRowsCount;
      return taken;
    }

    /// <summary>
    /// Row count seen at the last TryTakeOverReadAhead call; starts at 0.
    /// </summary>
    private int readAheadTakenOver;
  }
}

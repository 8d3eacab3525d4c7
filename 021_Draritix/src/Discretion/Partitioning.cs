using System;

using Draritix.Basics;
using Draritix.Data;


namespace Discretion
{
  /// <summary>
  /// The filters of a statement, in the form in which the statement passes them: groups of filters with
  /// a logical operator between the groups and inside the groups, evaluated against rows in memory.
  /// </summary>
  internal sealed class PushdownPlan
  {
    private readonly GlobalState                            _globalState;
    private readonly ExecutionOptions                       _executionOptions;
    private readonly IProviderManager                       _providerManager;
    private readonly FilterGroups?                          _filterGroups;
    private readonly SimpleFilter[]                         _filters;
    private readonly int[]                                  _columnPositions;
    private readonly bool                                   _areAllFiltersAnd;
    private readonly Func<SimpleFilter, bool>               _checksOneFilter;
    private          ISparseArray?                          _evaluated;

    private PushdownPlan(
      GlobalState        globalState,
      ExecutionOptions   executionOptions,
      IProviderManager   providerManager,
      FilterGroups?      filterGroups,
      SimpleFilter[]     filters,
      int[]              columnPositions,
      bool               areAllFiltersAnd
    )
    {
      _globalState       = globalState;
      _executionOptions  = executionOptions;
      _providerManager   = providerManager;
      _filterGroups      = filterGroups;
      _filters           = filters;
      _columnPositions   = columnPositions;
      _areAllFiltersAnd  = areAllFiltersAnd;
      // The delegate is created once here, so Evaluate does not build a new delegate for every row
      // it checks.
      _checksOneFilter   = CheckFilter;
    }

    /// <summary>
    /// Whether the statement has no filter at all.
    /// </summary>
    public bool HasNoFilters
    {
      get
      {
        return _filters.Length == 0;
      }
    }

    /// <summary>
    /// The number of filters when all filters are combined with 'and'; otherwise zero.
    /// </summary>
    public int FilterCount
    {
      get
      {
        // Zero means the filters cannot be treated as one flat 'and' list, even when there are
        // filters.
        return _areAllFiltersAnd ? _filters.Length : 0;
      }
    }

    /// <summary>
    /// The filter at the given position.
    /// </summary>
    public SimpleFilter GetFilter(int filterNumber, out int columnPosition)
    {
      columnPosition = _columnPositions[filterNumber];
      return _filters[filterNumber];
    }

    /// <summary>
    /// The column position of the given filter.
    /// </summary>
    private int GetFilterPosition(SimpleFilter filter)
    {
      for (int i = 0; i < _filters.Length; i++)
      {
        // Filters are matched by identity, not by equality. This search runs for every filter of
        // every row, with a cost linear in the number of filters.
        if (ReferenceEquals(_filters[i], filter))
        {
          return _columnPositions[i];
        }
      }

      throw new DraritixSystemException(_globalState, _executionOptions, "itgenisr106", "The filter is not one of the query object.");
    }

    /// <summary>
    /// Tries to create a plan from the filters of the query object. Returns null with a refusal reason
    /// when they cannot be evaluated against a row.
    /// </summary>
    public static PushdownPlan? Create(
      GlobalState                globalState,
      ExecutionOptions           executionOptions,
      IProviderManager           providerManager,
      ObjectDefinition           objectDefinition,
      DatabaseColumnDefinitionCollection columnDefinitionCollection,
      QueryObject?               queryObject,
      out string?                refusalReason
    )
    {
      // A successful plan always comes with a null reason.
      refusalReason = null;

      if (queryObject == null)
      {
        // Without a query object, the plan accepts every row.
        return new PushdownPlan(
          globalState, executionOptions, providerManager, null, Array.Empty<SimpleFilter>(), Array.Empty<int>(), true
          );
      }

      // Any of these conditions means the rows cannot be decided one by one, so no plan is made.
      // Only the first reason found is reported.
      if (queryObject.EffectiveMaximumNumberOfRows != null)
      {
        refusalReason = "the statement caps the number of rows";
      }
      else if (queryObject.PointInTime != null)
      {
        refusalReason = "the statement asks for a point in time";
      }
      else if (queryObject.ChildExistsFilters != null && queryObject.ChildExistsFilters.Count > 0)
      {
        refusalReason = "the statement filters on the existence of child rows";
      }

      if (refusalReason != null)
      {
        return null;
      }

      int filterCount = queryObject.FilterCount;

      // With no groups, the filter count alone is not used, and every row matches.
      if (filterCount == 0 || queryObject.FilterGroups == null)
      {
        return new PushdownPlan(
          globalState, executionOptions, providerManager, null, Array.Empty<SimpleFilter>(), Array.Empty<int>(), true
          );
      }

      SimpleFilter[] filters         = new SimpleFilter[filterCount];
      int[]          columnPositions = new int[filterCount];
      int            filterCount2    = 0;

      foreach (FilterGroup filterGroup in queryObject.FilterGroups)
      {
        refusalReason = Collect(globalState, executionOptions, filterGroup, columnDefinitionCollection, filters, columnPositions, ref filterCount2);

        if (refusalReason != null)
        {
          return null;
        }
      }

      // Collect stops at the size of the array. A lower count means FilterCount and the groups
      // disagree, and the unfilled null slots would otherwise reach IsValue below.
      if (filterCount2 != filterCount)
      {
        refusalReason = "the filters of the statement could not be counted";
        return null;
      }

      // The type check in Collect ran on the values as the statement gave them. IsValue below runs
      // after this correction and sees the corrected values.
      SqlUtility.CorrectFilterValueDataTypes(globalState, executionOptions, queryObject, objectDefinition, columnDefinitionCollection);

      foreach (SimpleFilter filter in filters)
      {
        refusalReason = IsValue(filter);

        if (refusalReason != null)
        {
          return null;
        }
      }

      return new PushdownPlan(
        globalState, executionOptions, providerManager, queryObject.FilterGroups, filters, columnPositions, queryObject.AreAllFiltersAnd
        );
    }

    /// <summary>
    /// Whether the row meets the filters of the statement.
    /// </summary>
    public bool Evaluate(ISparseArray row)
    {
      // With no filter groups, every row matches.
      if (_filterGroups == null)
      {
        return true;
      }

      // CheckFilter gets only the filter, so it reads the row from this field. A plan therefore
      // holds one row at a time, and two Evaluate calls running at once on the same plan would
      // read each other's rows.
      _evaluated = row;

      bool result      = true;
      bool isFirstGroup = true;

      foreach (FilterGroup filterGroup in _filterGroups)
      {
        bool groupResult = filterGroup.Evaluate(_checksOneFilter);

        // The operator of the first group is ignored. Each later group joins the result so far
        // through its own operator, strictly left to right and without precedence. For example,
        // groups A, Or B, And C give (A || B) && C.
        result = isFirstGroup
          ? groupResult
          : filterGroup.LogicalOperator == LogicalOperator.Or
            ? result || groupResult
            : result && groupResult;

        isFirstGroup = false;
      }

      return result;
    }

    /// <summary>
    /// Checks whether the row being evaluated meets the given filter.
    /// </summary>
    private bool CheckFilter(SimpleFilter simpleFilter)
    {
      object? value = _evaluated![GetFilterPosition(simpleFilter)];

      // Blank strings are not values.
      if (value is string text && text.Length == 0)
      {
        value = null;
      }

      return DataUtility.CheckFilterValue(
        _globalState,
        _executionOptions,
        _providerManager,
        SqlUtility.ValueComparer,
        simpleFilter.CompareOperator,
        value,
        simpleFilter.Value,
        simpleFilter.Value2
        );
    }

    /// <summary>
    /// Collects the filters of the given group and its sub groups, when all of them refer to a column of
    /// the table and are plain comparisons with a value. Returns a refusal reason when one of them is
    /// not.
    /// </summary>
    private static string? Collect(
      GlobalState                              globalState,
      ExecutionOptions                         executionOptions,
      FilterGroup                              filterGroup,
      DatabaseColumnDefinitionCollection       columnDefinitionCollection,
      SimpleFilter[]                           filters,
      int[]                                    columnPositions,
      ref int                                  filterCount
    )
    {
      // Sub groups are collected before the group's own filters. The order of the arrays does not
      // matter to evaluation, because positions are looked up by identity.
      if (filterGroup.FilterGroups != null)
      {
        foreach (FilterGroup subFilterGroup in filterGroup.FilterGroups)
        {
          string? refusalReason = Collect(globalState, executionOptions, subFilterGroup, columnDefinitionCollection, filters, columnPositions, ref filterCount);

          if (refusalReason != null)
          {
            return refusalReason;
          }
        }
      }

      if (filterGroup.SimpleFilters != null)
      {
        foreach (SimpleFilter simpleFilter in filterGroup.SimpleFilters)
        {
          if (simpleFilter.Field == null)
          {
            return "a filter is on a constant instead of on a column";
          }

          if (simpleFilter.SubQueryObject != null)
          {
            return "the filter on '" + simpleFilter.Field.Name + "' has a sub query";
          }

          if (simpleFilter.EquationOperation != EquationOperation.None)
          {
            return "the filter on '" + simpleFilter.Field.Name + "' applies an operation to the column";
          }

          if (simpleFilter.Value is DatabaseColumn || simpleFilter.Value2 is DatabaseColumn)
          {
            return "the filter on '" + simpleFilter.Field.Name + "' compares the column with another column";
          }

          switch (simpleFilter.CompareOperator)
          {
            case CompareOperator.IsNull:
            case CompareOperator.MoreThanOrEqual:
            case CompareOperator.MoreThan:
            case CompareOperator.LessThanOrEqual:
            case CompareOperator.LessThan:
            case CompareOperator.Equals:
            case CompareOperator.NotEqual:
            case CompareOperator.In:
            case CompareOperator.NotIn:
            case CompareOperator.Between:
            case CompareOperator.NotBetween:
              break;
            default:
              return "the filter on '" + simpleFilter.Field.Name + "' uses the operator '" + simpleFilter.CompareOperator + "'";
          }

          int columnPosition = columnDefinitionCollection.GetPositionByColumnNameUnchecked(globalState, executionOptions, simpleFilter.Field.Name);

          if (columnPosition < 0)
          {
            return "the filter on '" + simpleFilter.Field.Name + "' is not on a column of the table";
          }

          // A filter on null has no value to check against the type of the column.
          if (simpleFilter.CompareOperator != CompareOperator.IsNull &&
              !HasValueOfType(globalState, executionOptions, simpleFilter, columnDefinitionCollection[columnPosition]))
          {
            return "a value of the filter on '" + simpleFilter.Field.Name + "' is not a value of the type of the column";
          }

          // This guards the arrays when the groups hold more filters than FilterCount reported.
          if (filterCount >= filters.Length)
          {
            return "the filters of the statement could not be counted";
          }

          filters[filterCount]         = simpleFilter;
          columnPositions[filterCount] = columnPosition;
          filterCount++;
        }
      }

      return null;
    }

    /// <summary>
    /// Whether the values of the filter are a value of the type of the column, in which case the column
    /// can safely be evaluated against a row.
    /// </summary>
    private static bool HasValueOfType(
      GlobalState                 globalState,
      ExecutionOptions            executionOptions,
      SimpleFilter                simpleFilter,
      DatabaseColumn              column
      )
    {
      // A column with no declared type is accepted without any check of the filter values.
      if (string.IsNullOrEmpty(column.DotnetDataType))
      {
        return true;
      }

      Type columnType = TypeUtility.GetType(globalState, executionOptions, column.DotnetDataType, true);

      // A type that cannot be resolved is also accepted without a check.
      if (columnType == null)
      {
        return true;
      }

      try
      {
        if (simpleFilter.CompareOperator == CompareOperator.In || simpleFilter.CompareOperator == CompareOperator.NotIn)
        {
          // A value that is not a list passes this check; IsValue refuses it afterwards.
          if (simpleFilter.Value is System.Collections.IEnumerable values and not string)
          {
            foreach (object value in values)
            {
              if (!IsValueOfType(globalState, executionOptions, columnType, value))
              {
                return false;
              }
            }
          }

          return true;
        }

        return IsValueOfType(globalState, executionOptions, columnType, simpleFilter.Value) &&
               IsValueOfType(globalState, executionOptions, columnType, simpleFilter.Value2);
      }
      catch (ValidationException)
      {
        return false;
      }
    }

    /// <summary>
    /// Whether the value is a value of the given type; a null value always is.
    /// </summary>
    private static bool IsValueOfType(GlobalState globalState, ExecutionOptions executionOptions, Type columnType, object? value)
    {
      // A null bound passes the type check; IsValue refuses null where the operator needs a value.
      if (value == null || value == DBNull.Value)
      {
        return true;
      }

      // A string column takes only string values, even when a value such as a number could be
      // converted to text.
      if (columnType == typeof(string) && !(value is string))
      {
        return false;
      }

      object? converted = DataUtility.ConvertTo(globalState, executionOptions, columnType, value, null, false);

      // The value must survive the conversion unchanged. If a conversion turned 2.5 into 3, the
      // comparison would not be 0 and the value would be refused.
      return converted != null && SqlUtility.ValueComparer.Compare(value, converted) == 0;
    }

    /// <summary>
    /// The refusal reason when the filter lacks the value(s) that its operator needs, such as a
    /// 'between' without a second limit; null when the filter can be evaluated.
    /// </summary>
    private static string? IsValue(SimpleFilter simpleFilter)
    {
      switch (simpleFilter.CompareOperator)
      {
        case CompareOperator.MoreThanOrEqual:
        case CompareOperator.MoreThan:
        case CompareOperator.LessThanOrEqual:
        case CompareOperator.LessThan:
        case CompareOperator.Equals:
        case CompareOperator.NotEqual:
          // An empty string counts as null here, matching how CheckFilter treats blank column
          // values.
          if (IsNullOrEmpty(simpleFilter.Value))
          {
            return "the filter on '" + simpleFilter.Field?.Name + "' compares the column with null";
          }

          break;

        case CompareOperator.Between:
        case CompareOperator.NotBetween:
          if (IsNullOrEmpty(simpleFilter.Value) || IsNullOrEmpty(simpleFilter.Value2))
          {
            return "the filter on '" + simpleFilter.Field?.Name + "' has a bound that is null";
          }

          break;

        case CompareOperator.In:
        case CompareOperator.NotIn:
          if (!(simpleFilter.Value is System.Collections.IEnumerable) || simpleFilter.Value is string)
          {
            return "the filter on '" + simpleFilter.Field?.Name + "' has no list of values";
          }

          break;
      }

      return null;
    }

    /// <summary>
    /// Whether the value is null or an empty string, which are no values to compare with.
    /// </summary>
    private static bool IsNullOrEmpty(object? value)
    {
      return value == null || value == DBNull.Value || (value is string text && text.Length == 0);
    }
  }
}

namespace Draritix.Data.Providers.InMemory
{
  /// <summary>
  /// A scope that releases a read or write lock on an in-memory table upon disposal; without a lock it
  /// does nothing.
  /// </summary>
  public readonly struct InMemoryTableLockScope : IDisposable
  {
    private readonly System.Threading.ReaderWriterLockSlim? _lockSlim;
    private readonly bool                                   _isWriteLock;

    internal InMemoryTableLockScope(System.Threading.ReaderWriterLockSlim? lockSlim, bool isWriteLock)
    {
      _lockSlim    = lockSlim;
      _isWriteLock = isWriteLock;
    }

    /// <summary>
    /// Each copy of this struct refers to the same lock. Only one copy may be disposed, once, and
    /// on the thread that entered the lock, since ReaderWriterLockSlim throws when a lock that the
    /// thread does not hold is exited. A default instance has no lock and does nothing.
    /// </summary>
    public void Dispose()
    {
      if (_lockSlim != null)
      {
        if (_isWriteLock)
        {
          _lockSlim.ExitWriteLock();
        }
        else
        {
          _lockSlim.ExitReadLock();
        }
      }
    }
  }
}

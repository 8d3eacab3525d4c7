using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Draritix.Basics;




namespace Draritix.Data;

/// <summary>
///    Object containing the information to fetch from a database api object.
/// </summary>
public class QueryObject
{
    #region Private members

    private long _startIndex;
    private long _countUnPaged;
    private long _numberOfRows;
    private long? _maximumNumberOfRows;

    private DateTime? _pointInTime;

    private SortExpressions _sortExpressions;
    private FilterGroups _filterGroups;

    private DatabaseColumnList _selectFields;
    private DatabaseColumnList _fieldsInUse;
    private ChildExistsFilters _childExistsFilters;

    private bool _fetchDefault;
    private bool _fetchAll;

    #endregion

    /// <summary>
    ///    Initializes a new instance of the QueryObject class.
    /// </summary>
    public QueryObject()
    {
    }

    /// <summary>
    /// Initializes a new instance of the QueryObject class.
    /// </summary>
    public QueryObject(FilterGroups filterGroups,
        SortExpressions sortExpressions = null,
        DatabaseColumnList selectEntityFieldList = null,
        bool fetchDefault = true)
    {
        // Assignment order matters: SelectFields is set before FetchDefault, so a true
        // FetchDefault clears the list only when no list was given; a given list forces
        // FetchDefault to false and keeps its columns.
        FilterGroups = filterGroups;
        SortExpressions = sortExpressions;
        SelectFields = selectEntityFieldList;
        if (selectEntityFieldList == null)
        {
            FetchDefault = fetchDefault;
        }
        else
        {
            FetchDefault = false;
        }
    }

    /// <summary>
    ///    Initializes a new instance of the QueryObject class for filters.
    /// </summary>
    public QueryObject(GlobalState owner, ExecutionOptions executionOptions, params SimpleFilter[] filters)
    {
        // A filter-based query always starts with an empty group collection, even when no filters
        // are passed, so FilterGroups is never null here.
        FilterGroups = new FilterGroups();

        FetchDefault = false;

        if (filters is { Length: > 0 })
        {
            // All passed filters go into one group, each combined with the previous one by its own
            // LogicalOperator.
            FilterGroup filterForCompiled = new FilterGroup(owner, executionOptions);

            foreach (SimpleFilter filter in filters)
            {
                filterForCompiled.Add(owner, executionOptions, filter);
            }

            FilterGroups.Add(filterForCompiled);
        }
    }

    /// <summary>
    ///    First row wanted.
    /// </summary>
    /// <seealso cref="NumberOfRows" />
    public long StartIndex
    {
        get => _startIndex;
        set => _startIndex = value;
    }

    /// <summary>
    ///    Number of rows in the entire result set, ignoring paging.
    /// </summary>
    /// <seealso cref="NumberOfRows" />
    public long CountUnPaged
    {
        get => _countUnPaged;
        set => _countUnPaged = value;
    }

    /// <summary>
    ///    Maximum number of rows desired.
    /// </summary>
    /// <seealso cref="StartIndex" />
    public long NumberOfRows
    {
        get => _numberOfRows;
        set
        {
            // Negative values are clamped to zero, so zero is the only "no limit" value the getter
            // can return.
            if (value < 0)
            {
                _numberOfRows = 0;
            }
            else
            {
                _numberOfRows = value;
            }
        }
    }

    /// <summary>
    /// Maximum number of records to return if higher than <see cref="NumberOfRows"/>.
    /// </summary>
    /// <value>
    /// The maximum number of rows.
    /// </value>
    /// <remarks>
    /// To be used instead of converting a positive <see cref="NumberOfRows"/> value into a <c>query guard exception</c>.
    /// </remarks>
    public long? MaximumNumberOfRows
    {
        get => _maximumNumberOfRows;
        set => _maximumNumberOfRows = value;
    }

    /// <summary>
    /// Effective maximum number of rows.
    /// </summary>
    public long? EffectiveMaximumNumberOfRows
    {
        get
        {
            // Both limits are treated as "unset" here (zero rows or null maximum), and the smaller
            // set value wins. Example: NumberOfRows 500 and MaximumNumberOfRows 200 give 200;
            // NumberOfRows 0 and maximum 200 give 200; both unset gives null.
            long? numberOfRows = NumberOfRows > 0 ? NumberOfRows : null;
            long? maximumNumberOfRows = MaximumNumberOfRows;

            return maximumNumberOfRows == null ?
                numberOfRows :
                numberOfRows == null ? MaximumNumberOfRows : Math.Min(maximumNumberOfRows.Value, numberOfRows.Value);
        }
    }

    /// <summary>
    ///    Point-in-time for historical data.
    /// </summary>
    public DateTime? PointInTime
    {
        get => _pointInTime;
        set => _pointInTime = value;
    }

    /// <summary>
    ///    Sort expressions.
    /// </summary>
    public SortExpressions SortExpressions
    {
        get => _sortExpressions;
        set => _sortExpressions = value;
    }

    /// <summary>
    ///    Filters as specified by the user. Used by the statement, not by Draritix.Data.
    /// </summary>
    public FilterGroups FilterGroups
    {
        get => _filterGroups;
        set => _filterGroups = value;
    }

    /// <summary>
    /// Fields to represent in output.
    /// </summary>
    public DatabaseColumnList SelectFields
    {
        get => _selectFields;
        set => _selectFields = value;
    }

    /// <summary>
    ///     Fields by the statement in use.
    /// </summary>
    public DatabaseColumnList FieldsInUse
    {
        get => _fieldsInUse;
        set => _fieldsInUse = value;
    }

    /// <summary>
    ///    Childs to control the existence.
    /// </summary>
    public ChildExistsFilters ChildExistsFilters
    {
        get => _childExistsFilters;
        set => _childExistsFilters = value;
    }

    /// <summary>
    ///    Add a selection of a field.
    /// </summary>
    /// <param name="selectField">The selectfield to be added</param>
    public void AddSelect(DatabaseColumn selectField)
    {
        if (SelectFields == null)
        {
            // The list is created lazily with capacity 1, since the common case is a single added
            // column.
            SelectFields = new DatabaseColumnList(1);
        }

        SelectFields.Add(selectField);
    }

    /// <summary>
    ///    Add a selection of a fields with 'AND' logic.
    /// </summary>
    /// <param name="selectFields">The selectfields to be added</param>
    public void AddSelect(DatabaseColumn[] selectFields)
    {
        if (SelectFields == null)
        {
            // The first array sizes the new list; later arrays rely on the list growing.
            SelectFields = new DatabaseColumnList(selectFields.Length);
        }

        SelectFields.Append(selectFields);
    }

    /// <summary>
    ///    Add a selection of a fields with 'AND' logic.
    /// </summary>
    /// <param name="selectFields">The selectfields to be added</param>
    public void AddSelect(IEnumerable<DatabaseColumn> selectFields)
    {
        if (SelectFields == null)
        {
            SelectFields = new DatabaseColumnList(16);
        }

        SelectFields.Append(selectFields);
    }
    
    /// <summary>
    ///    Add a sorting expression.
    /// </summary>
    public void AddSort(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field)
    {
        AddSort(owner, executionOptions, field, SortDirection.Ascending);
    }

    /// <summary>
    ///    Add a sorting expression.
    /// </summary>
    public void AddSort(
        GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field, SortDirection sortDirection)
    {
        AddSort(owner, executionOptions, new SortExpression(owner, executionOptions, field, sortDirection));
    }

    /// <summary>
    ///    Add a sorting expression.
    /// </summary>
    public void AddSort(GlobalState owner, ExecutionOptions executionOptions, SortExpression sortExpression)
    {
        if (SortExpressions == null)
        {
            // Sort expressions are appended, so a sort added earlier takes precedence over a sort
            // added later.
            SortExpressions = new SortExpressions(1);
        }

        SortExpressions.Add(sortExpression);
    }

    /// <summary>
    ///    Primary function to add filters to a statement.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="databaseColumn">DatabaseColumn to filter on.</param>
    /// <param name="compareOperator">Operator for comparison.</param>
    /// <param name="subFilter">Subfilter.</param>
    /// <param name="logicalOperator">How to combine this  filter with the previously added filter.</param>
    /// <param name="equationOperation">Extra mathematical calculation to be performed on the left side of the filter.</param>
    public SimpleFilter AddWithSubFilter(
        GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn,
        CompareOperator compareOperator, SubQueryObject subFilter,
        LogicalOperator logicalOperator = LogicalOperator.And,
        EquationOperation equationOperation = EquationOperation.None)
    {
        return AddFilter(
            owner, executionOptions, new SimpleFilter(
                owner, executionOptions, databaseColumn, compareOperator, null, null, logicalOperator,
                subFilter, equationOperation));
    }

    /// <summary>
    ///    Primary function to add filters to a statement.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="databaseColumn">DatabaseColumn to filter on.</param>
    /// <param name="compareOperator">Operator for comparison.</param>
    /// <param name="val">First value to compare with.</param>
    /// <param name="val2">Second value to compare with. Only applicable for BETWEEN.</param>
    /// <param name="logicalOperator">How to combine this  filter with the previously added filter.</param>
    /// <param name="equationOperation">Extra mathematical calculation to be performed on the left side of the filter.</param>
    public SimpleFilter AddFilter(
        GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn,
        CompareOperator compareOperator, object val, object val2 = null,
        LogicalOperator logicalOperator = LogicalOperator.And,
        EquationOperation equationOperation = EquationOperation.None)
    {
        return AddFilter(
            owner, executionOptions,
            new SimpleFilter(
                owner, executionOptions, databaseColumn,
                compareOperator, val, val2, logicalOperator, null, equationOperation));
    }

    /// <summary>
    ///    Primary function to add filters to a statement.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="filter">The filter.</param>
    public SimpleFilter AddFilter(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter)
    {
        if (FilterGroups == null)
        {
            FilterGroups = new FilterGroups(1);
        }

        // Single filters always go into the default group of the collection, not into a new group.
        FilterGroups
            .GetDefault(owner, executionOptions)
            .Add(owner, executionOptions, filter);

        return filter;
    }

    /// <summary>
    ///    Adds a filter group as a conjunct filter group and users 'AND'.
    /// </summary>
    public void AddFilterGroup(FilterGroup filterGroup)
    {
        AddFilterGroup(filterGroup, LogicalOperator.And);
    }

    /// <summary>
    ///    Adds a filter group with a logical operator.
    /// </summary>
    public void AddFilterGroup(FilterGroup filterGroup, LogicalOperator logicalOperator)
    {
        // The caller's group object is changed in place and is not copied, so the passed operator
        // overwrites the operator it had before.
        filterGroup.LogicalOperator = logicalOperator;

        if (FilterGroups == null)
        {
            FilterGroups = new FilterGroups(1);
        }

        FilterGroups.Add(filterGroup);
    }

    /// <summary>
    ///    Boolean returning true if there is at least one filter defined.
    /// </summary>
    public bool HasAnyFilter
    {
        get
        {
            // Null and empty collections both count as "no filter"; groups that hold no conditions
            // do not count either.
            if (FilterGroups == null)
                return false;

            if (FilterGroups.Count == 0)
                return false;

            foreach (FilterGroup filterGroup in FilterGroups)
            {
                if (filterGroup.HasAnyFilter)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    ///    Number of filters in this object.
    /// </summary>
    public int FilterCount
    {
        get
        {
            if (FilterGroups == null)
            {
                return 0;
            }

            if (FilterGroups.Count == 0)
            {
                return 0;
            }

            int filterCount = 0;

            foreach (FilterGroup filterGroup in FilterGroups)
            {
                filterCount += filterGroup.FilterCount;
            }

            return filterCount;
        }
    }

    /// <summary>
    ///    Clone the object.
    /// </summary>
    public virtual QueryObject Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        QueryObject clone = new QueryObject();

        // Clone copies rows, point in time, start index, select fields, filters and sorts.
        // CountUnPaged, MaximumNumberOfRows, FieldsInUse, ChildExistsFilters, FetchDefault and
        // FetchAll keep their defaults.
        clone.NumberOfRows = NumberOfRows;
        clone.PointInTime = PointInTime;

        if (SelectFields == null)
        {
            clone.SelectFields = null;
        }
        else
        {
            // The cast selects the constructor that copies the columns into a new list, so
            // changing the clone's list does not affect this object.
            clone.SelectFields = new DatabaseColumnList((IEnumerable<DatabaseColumn>)SelectFields);
        }

        clone.StartIndex = StartIndex;

        if (FilterGroups == null)
        {
            clone.FilterGroups = null;
        }
        else
        {
            clone.FilterGroups = FilterGroups.Clone(owner, executionOptions);
        }

        if (SortExpressions == null)
        {
            clone.SortExpressions = null;
        }
        else
        {
            clone.SortExpressions = SortExpressions.Clone(owner, executionOptions);
        }

        return clone;
    }

    /// <summary>
    ///    Fetch default fields as specified by the adapter.
    /// </summary>
    public bool FetchDefault
    {
        // A non-empty SelectFields list always wins: the flag reads false while explicit columns
        // exist, whatever was stored.
        get => _fetchDefault && (SelectFields == null || SelectFields.Count == 0);

        set
        {
            // Setting the flag to true makes it exclusive with FetchAll and discards explicit
            // columns. Setting it to false changes only this flag.
            _fetchDefault = value;

            if (!_fetchDefault)
            {
                return;
            }

            _fetchAll = false;

            if (SelectFields != null)
            {
                SelectFields.Clear();
            }
        }
    }

    /// <summary>
    ///    Fetch all database columns available.
    /// </summary>
    public bool FetchAll
    {
        // This mirrors FetchDefault: explicit columns hide the flag, and setting it to true clears
        // FetchDefault and the columns.
        get => _fetchAll && (SelectFields == null || SelectFields.Count == 0);

        set
        {
            _fetchAll = value;

            if (!_fetchAll)
            {
                return;
            }

            _fetchDefault = false;

            if (SelectFields != null)
            {
                SelectFields.Clear();
            }
        }
    }

    /// <summary>
    ///     Boolean if the all filters in this object are filters with a conjunctive logic, i.e. with operator 'And'.
    /// </summary>
    public bool AreAllFiltersAnd
    {
        get
        {
            if (FilterGroups == null)
                return true;

            if (FilterGroups.Count == 0)
                return true;

            // The first group's own operator is ignored because nothing comes before it to be
            // joined with. Every group must still be pure AND inside.
            bool firstLogicalOperator = true;
            foreach (FilterGroup filterGroup in FilterGroups)
            {
                if (filterGroup.LogicalOperator != LogicalOperator.And && !firstLogicalOperator)
                    return false;

                if (!filterGroup.AllFiltersAnd)
                    return false;

                if (firstLogicalOperator)
                    firstLogicalOperator = false;
            }

            return true;
        }
    }

    /// <summary>
    ///     Boolean if the all filters in this object are filters with a disjunctive logic, i.e. with operator 'Or'.
    /// </summary>
    public bool AreAllFiltersOr
    {
        get
        {
            // Unlike AreAllFiltersAnd, an empty collection falls through the loop, and null and
            // empty both return true.
            if (FilterGroups != null)
            {
                bool firstLogicalOperation = true;

                foreach (FilterGroup filterGroup in FilterGroups)
                {
                    if (filterGroup.LogicalOperator != LogicalOperator.Or && !firstLogicalOperation)
                        return false;

                    if (!filterGroup.AllFiltersOr)
                        return false;

                    if (firstLogicalOperation)
                        firstLogicalOperation = false;
                }
            }

            return true;
        }
    }

    /// <summary>
    ///     Boolean if the all filter groups in this object are groups with a conjunctive logic, i.e. with operator 'And'.
    /// </summary>
    public bool AreTopLevelFilterGroupsAnd
    {
        get
        {
            if (FilterGroups == null)
                return true;

            // A single group counts as AND-joined whatever its own operator is. Only the operators
            // between groups are checked here, not the filters inside them.
            if (FilterGroups.Count <= 1)
                return true;

            bool firstLogicalOperator = true;

            foreach (FilterGroup filterGroup in FilterGroups)
            {
                if (filterGroup.LogicalOperator != LogicalOperator.And && !firstLogicalOperator)
                    return false;

                if (firstLogicalOperator)
                    firstLogicalOperator = false;
            }

            return true;
        }
    }

    /// <summary>
    ///     Normalizes the mixed groups into a single group, only applicable to the current filters, not to any of the deeper levels.
    /// </summary>
    /// <returns>
    ///     <c>true</c> if normalization was performed, otherwise <c>false</c>.
    /// </returns>
    public bool NormalizeMixedGroups(GlobalState owner, ExecutionOptions executionOptions)
    {
        bool result = false;

        if (FilterGroups != null)
        {
            foreach (FilterGroup filterGroup in FilterGroups)
            {
                // A non-short-circuit OR is used on purpose, so every group is normalized even
                // after an earlier one reports a change.
                result |= filterGroup.NormalizeMixedGroups(owner, executionOptions);
            }
        }

        return result;
    }

    /// <summary>
    ///     Add filter groups as a conjunct, i.e. join with 'And'.
    /// </summary>
    public void AddFilterGroupsAsConjunct(
        GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<FilterGroup> filterGroups)
    {
        // If the incoming groups are already joined by AND, they are added flat. Otherwise they
        // are wrapped in one group, so their OR structure stays inside and is not mixed into the
        // top level.
        if (FilterGroup.AreJoinedByAnd(filterGroups))
        {
            foreach (FilterGroup filterGroupToAdd in filterGroups)
            {
                AddFilterGroup(filterGroupToAdd, LogicalOperator.And);
            }
        }
        else
        {
            FilterGroup conjunctiveFilterGroup = new FilterGroup(owner, executionOptions, LogicalOperator.And, filterGroups);
            AddFilterGroup(conjunctiveFilterGroup, LogicalOperator.And);
        }
    }

    /// <summary>
    ///     Get group of filters without conditions held by this object. 
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="filterGroup">Filters to check.</param>
    /// <returns>
    ///   Filter group of conditions not present in the current filters of this object;
    ///     <c>null</c> when the original filters are completely covered;
    ///     the original input if filter groups of this object aren't connected with a boolean AND.
    /// </returns>
    /// <remarks>
    ///   Originally introduced for Microsoft Excel linked tables: impose additional retrieval filter when changed by the user.
    /// </remarks>
public FilterGroup GetFilterGroupWithoutConditionsHeld(
    GlobalState     owner,
    ExecutionOptions executionOptions,
    FilterGroup      filterGroup)
{
    // A null collection is treated as empty, and an empty collection counts as joined by AND.
    IReadOnlyList<FilterGroup> incumbentFilters = FilterGroups ?? (IReadOnlyList<FilterGroup>)Array.Empty<FilterGroup>();
    if (!FilterGroup.AreJoinedByAnd(incumbentFilters))
    {
        // Not a purely AND tree, return the original filter group untouched.
        return filterGroup;
    }

    /* ------------------------------------------------------------------
     * Fast path 1 – offered filter group tree is not pure AND.
     *    Treat the incoming filter group as a single "offered" item that
     *    is already present only when an identical subtree exists.
     * ------------------------------------------------------------------ */
    if (!filterGroup.AllFiltersAnd)
    {
        foreach (FilterGroup existingFilterGroup in incumbentFilters)
        {
            if (existingFilterGroup.IsSameConditionAs(filterGroup))
            {
                // Already fully contained.
                return null;
            }
        }

        // Not found, return as-is.
        return filterGroup;
    }

    /* ------------------------------------------------------------------
     * Standard path – both sides are pure AND trees.
     *    Collect all simple filters from the incumbent tree first.
     * ------------------------------------------------------------------ */
    List<SimpleFilter> incumbentSimpleFilters = [];
    // Incumbent groups that are not pure AND are skipped. Their conditions do not have to hold for
    // every row, so they cannot cover an offered filter.
    foreach (FilterGroup existingFilterGroup in incumbentFilters)
    {
        if (existingFilterGroup.AllFiltersAnd)
        {
            incumbentSimpleFilters.AddRange(existingFilterGroup.GetAllFilters());
        }
    }

    /* ------------------------------------------------------------------
     * Filter the offered filters.
     * ------------------------------------------------------------------ */
    List<SimpleFilter> matchedOfferedSimpleFilters = [];
    // This counts all offered filters, including skipped ones, so that comparing it with the kept
    // count shows whether anything was removed.
    int offeredSimples = 0;

    foreach (SimpleFilter offered in filterGroup.GetAllFilters())
    {
        offeredSimples++;

        // Skip anything already represented by the incumbent tree or by
        // previously accepted items in this pass.
        if (incumbentSimpleFilters.Exists(b => b.IsSameConditionAs(offered)) ||
            matchedOfferedSimpleFilters.Exists(b => b.IsSameConditionAs(offered)))
        {
            continue;
        }

        matchedOfferedSimpleFilters.Add(offered);
    }

    /* ------------------------------------------------------------------
     * Construct the resulting tree.
     * ------------------------------------------------------------------ */
    if (matchedOfferedSimpleFilters.Count == offeredSimples)
    {
        // Every offered simple filter was retained; return tree unchanged.
        return filterGroup;
    }

    if (matchedOfferedSimpleFilters.Count == 0)
    {
        // All offered simples are already present in the incumbent tree.
        return null;
    }

    FilterGroup result = new FilterGroup(owner, executionOptions, LogicalOperator.And);
    foreach (SimpleFilter simpleFilter in matchedOfferedSimpleFilters)
    {
        // Kept filters are cloned and forced to AND, so the result is independent of the offered
        // group and contains no operator that was meant for a filter now removed.
        SimpleFilter newSimpleFilter = simpleFilter.Clone(owner, executionOptions);
        newSimpleFilter.LogicalOperator = LogicalOperator.And;
        result.SimpleFilters.Add(newSimpleFilter);
    }

    return result;
}

    /// <summary>
    ///    Combines two QueryObjects.
    /// </summary>
    public static QueryObject Merge(
        GlobalState owner, ExecutionOptions executionOptions,
        QueryObject left, QueryObject right)
    {
        // A null side returns the other object itself, not a copy, so the caller may end up
        // sharing it with the input.
        if (left == null)
        {
            return right;
        }

        if (right == null)
        {
            return left;
        }

        // Paging, point in time and select fields come only from the left side. The right side
        // adds only filters and sorts.
        QueryObject xMergedFilter = left.Clone(owner, executionOptions);

        if (right.FilterGroups != null)
        {
            // Right-hand groups are cloned first, because AddFilterGroup overwrites the operator
            // on the group it receives.
            List<FilterGroup> cloned = new List<FilterGroup>(right.FilterGroups.Count);

            foreach (FilterGroup fg in right.FilterGroups)
            {
                cloned.Add(fg.Clone(owner, executionOptions));
            }
            
            xMergedFilter.AddFilterGroupsAsConjunct(owner, executionOptions, cloned);
        }

        if (right.SortExpressions != null)
        {
            foreach (SortExpression sort in right.SortExpressions)
            {
                // Right-hand sorts are added after the left ones, so they only break ties in the
                // left ordering.
                xMergedFilter.AddSort(owner, executionOptions, sort.Clone(owner, executionOptions));
            }
        }

        return xMergedFilter;
    }

    /// <summary>
    ///     Fetch all filters in this query object.
    /// </summary>
    public IEnumerable<SimpleFilter> GetAllFilters()
    {
        if (FilterGroups != null)
        {
            foreach (FilterGroup filterGroup in FilterGroups)
            {
                foreach (SimpleFilter simpleFilter in filterGroup.GetAllFilters())
                {
                    yield return simpleFilter;
                }
            }
        }
    }

    /// <summary>
    ///    String representation of this object.
    /// </summary>
    public override string ToString()
    {
        StringBuilder result = new StringBuilder(320);

        int filterGroups = FilterGroups == null ? 0 : FilterGroups.Count;
        int sorts = SortExpressions == null ? 0 : SortExpressions.Count;

        result.Append("QueryObject with ");

        int selectFieldCount; // Required for further processing.

        // A null list is reported as "all fields" even when FetchDefault is set.
        if (SelectFields == null)
        {
            selectFieldCount = 0;
            result.Append("all fields");
        }
        else
        {
            selectFieldCount = SelectFields.Count;
            result.AppendFormat("{0:N0}", selectFieldCount);
            result.Append(" selected fields");
        }

        result.Append(", ");

        result.AppendFormat("{0:N0}", filterGroups);
        result.Append(" filter groups");

        if (sorts != 0)
        {
            result.Append(" and ");
            result.AppendFormat("{0:N0}", sorts);
            result.Append(" sort expressions");
        }

        result.Append(".");

        if (NumberOfRows != 0)
        {
            result.Append(" Maximum number of rows to fetch is ");
            result.AppendFormat("{0:N0}", NumberOfRows);
            result.Append(".");
        }

        if (StartIndex != 0)
        {
            result.Append(" Start index for try is ");
            result.AppendFormat("{0:N0}", StartIndex);
            result.Append(".");
        }

        if (FilterGroups != null)
        {
            switch (filterGroups)
            {
                case 1:
                    FilterGroup filterGroup = FilterGroups[0];

                    switch (filterGroup.SimpleFilters?.Count ?? 0)
                    {
                        // Filters are shown inline only for a single group that has one or two
                        // simple filters and no nested groups. Any other shape is summarized by
                        // the group count alone.
                        case var count when
                            count > 0 && count <= 2
                            && (filterGroup.FilterGroups == null || filterGroup.FilterGroups.Count == 0):
                            SimpleFilter firstFilter = filterGroup.SimpleFilters[0];
                        
                            result.Append(" Filter is '");
                            result.Append(firstFilter);
                        
                            if (filterGroup.SimpleFilters.Count > 1)
                            {
                                SimpleFilter secondFilter = filterGroup.SimpleFilters[1];
                                result.Append(", ");
                                result.Append(secondFilter);
                            }
                        
                            result.Append("'.");
                            break;
                    }
                
                    break;
            }
        }

        if (SelectFields != null && selectFieldCount >= 1)
        {
            DatabaseColumn firstField;

            firstField = SelectFields[0];

            result.Append(" First selected field is '");
            result.Append(firstField.Name);
            result.Append("'.");

            if (selectFieldCount >= 2)
            {
                DatabaseColumn secondField = SelectFields[1];
                result.Append(" Second selected field is '");
                result.Append(secondField.Name);
                result.Append("'.");
            }
        }

        return result.ToString();
    }
}

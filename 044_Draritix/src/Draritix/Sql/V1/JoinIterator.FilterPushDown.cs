/*
 * Pushes the conditions of a join's filter groups down into the query objects of its left and
 * right inputs, and builds the combined column list the join exposes. SetQueryObjectForFilterGroup
 * walks a filter group tree and stops at any group whose child groups or simple filters carry an
 * operator other than And. Otherwise it adds equality filters implied through column-to-column
 * conditions, resolves each filter's columns against the left or right firehose result set, and
 * hands it to that side's query object. The two setters replace those result sets, so lookups use
 * whichever was set last. ConcatFields numbers the left and then the right columns into one
 * collection and marks outer-joined sides nullable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class JoinIterator : FirehoseResultSet
{
    /// <summary>
    /// Pushes the filters of one group to the join inputs, first recursing into child groups with
    /// recursionLevel + 1. In this method recursionLevel only appears in trace text and is passed
    /// on to DeriveFiltersOverEqualColumns. The group's own filters are gathered into leftFilters
    /// and rightFilters and added to the query objects only after every filter has been resolved. A
    /// field found on neither side therefore throws before any filter of this group is added, while
    /// filters from child groups already visited stay added.
    /// </summary>
    void SetQueryObjectForFilterGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        FilterGroup filterGroup,
        QueryObject leftQueryObject,
        QueryObject rightQueryObject,
        int recursionLevel,
        FilterSource filterSource)
    {
        // Starts true and is and-ed with each check, so a group with neither child groups nor
        // simple filters counts as all-And.
        bool isAllAnds =
            true;

        if (filterGroup.FilterGroups != null)
        {
            isAllAnds &= filterGroup.FilterGroups.All((fg) => fg.LogicalOperator == LogicalOperator.And);
        }

        if (filterGroup.SimpleFilters != null)
        {
            isAllAnds &= filterGroup.SimpleFilters.All((sf) => sf.LogicalOperator == LogicalOperator.And);
        }

        // One non-And operator among the children makes the whole group ineligible: nothing from
        // it or its child groups is pushed, because a condition that is only one alternative can't
        // restrict an input on its own.
        if (!isAllAnds)
        {
            return;
        }

        if (filterGroup.FilterGroups != null)
        {
            foreach (FilterGroup fg in filterGroup.FilterGroups)
            {

                SetQueryObjectForFilterGroup(
                    owner,
                    executionOptions,
                    fg,
                    leftQueryObject,
                    rightQueryObject,
                    recursionLevel + 1,
                    filterSource
                );
            }
        }

        if (filterGroup.SimpleFilters != null)
        {
            var leftFilters =
                new List<SimpleFilter>();

            var rightFilters =
                new List<SimpleFilter>();

            // The literal conditions to derive other conditions from.
            List<SimpleFilter> literalFilters =
                [];

            foreach (var simpleFilter in filterGroup.SimpleFilters)
            {
                // A literal filter is a column Equals a non-column value, e.g. 'a.x = 5'; 'a.x =
                // b.y' is left out because its Value is a DatabaseColumn.
                if (simpleFilter.Field != null && simpleFilter.CompareOperator == CompareOperator.Equals && !(simpleFilter.Value is DatabaseColumn))
                {
                    literalFilters.Add(simpleFilter);
                }
            }

            var derivedFilters = new List<SimpleFilter>();

            // The transitivity rule can be switched off through ExpressionSimplificationControl;
            // when it is off, only the literal derivations below are made.
            if (ExpressionSimplificationControl.IsEnabled("transitivity"))
            {
                derivedFilters.AddRange(
                    JoinIterator.DeriveFiltersOverEqualColumns(
                        owner,
                        executionOptions,
                        filterGroup.SimpleFilters,
                        recursionLevel
                    )
                );
            }

            // Derives literal filters across column equalities. With 'a.x = b.y' and 'a.x = 5',
            // the lf.Field == f.Field case sets newColumn to b.y and yields 'b.y = 5'. With 'b.y =
            // 5' instead, the lf.Field == dbc case yields 'a.x = 5'.
            if (literalFilters.Count > 0)
            {
                foreach (var f in filterGroup.SimpleFilters)
                {
                    // The left value could be a literal but that's not score relevant.
                    if (f.Field != null && f.CompareOperator == CompareOperator.Equals)
                    {
                        DatabaseColumn dbc =
                            f.Value as DatabaseColumn;

                        if (dbc != null)
                        {
                            foreach (var lf in literalFilters)
                            {
                                DatabaseColumn newColumn =
                                    null;

                                // Columns are compared with ==, so whether two column objects
                                // count as the same column depends on DatabaseColumn's equality.
                                if (lf.Field == f.Field)
                                {
                                    newColumn = dbc;
                                }
                                else if (lf.Field == dbc)
                                {
                                    newColumn = f.Field;
                                }

                                // Presence is checked against the original filters plus everything
                                // derived so far, including the output of
                                // DeriveFiltersOverEqualColumns, so an equality that is already
                                // there is not added again.
                                if (newColumn != null && !JoinIterator.IsFilterPresent(filterGroup.SimpleFilters.Concat(derivedFilters), newColumn, CompareOperator.Equals, lf.Value, null))
                                {
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"Recursion level {recursionLevel:N0}: deriving filter '{newColumn.NameWithSourceAlias} Equals {lf.Value}' from join condition '{f}' combined with literal filter '{lf}'.",
                                        "itgenjir083"
                                    );

                                    derivedFilters.Add(
                                        new SimpleFilter(owner, executionOptions, newColumn, CompareOperator.Equals, lf.Value)
                                    );
                                }
                            }
                        }
                    }
                }
            }

            // Each original or derived filter is routed to the side whose result set knows its
            // field. The left side is tried first, so a field that resolves on both sides goes
            // left only.
            foreach (var simpleFilter in filterGroup.SimpleFilters.Concat(derivedFilters))
            {
                string sourceAlias =
                    simpleFilter.Field?.SourceAlias;

                string name =
                    simpleFilter.Field?.Name;

                // Filters with a null Field or an empty field name are skipped and stay unpushed.
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                // For a column-to-column filter these hold the other column's alias and name. For
                // a literal value both are null, which lets the checks below accept the filter
                // without a second lookup.
                DatabaseColumn rightDbcRaw =
                    simpleFilter.Value as DatabaseColumn;

                string originalRightSourceAlias =
                    rightDbcRaw?.SourceAlias;

                string originalRightName =
                    rightDbcRaw?.Name;

                DatabaseColumn newField;

                // Stays null unless the right-hand column resolves on the same side, and only then
                // replaces the clone's Value.
                DatabaseColumn newRightField =
                    null;

                // TryGetColumnMetadata yields null when the alias and name don't match a column of
                // that result set; the assignment inside the condition keeps the resolved column
                // for the clone.
                if (null != (newField =
                        this.leftFirehoseResultSet.TryGetColumnMetadata(
                            owner, executionOptions, sourceAlias, name)))
                {
                    // A column-to-column filter goes to this side only when both columns resolve
                    // here, because a condition linking the two inputs has to be evaluated by the
                    // join itself. It then goes left for inner and right outer joins, or when the
                    // filter came from the join source but not from an ON clause.
                    if (string.IsNullOrEmpty(originalRightName)
                        || null != (newRightField =
                                this.leftFirehoseResultSet.TryGetColumnMetadata(
                                    owner, executionOptions, originalRightSourceAlias, originalRightName)))
                    {
                        // Filter source check suppresses double filter different name, same value, for a filter such as: SampleField1 IN (SELECT Number FROM TABLE(FlickrPhotoSearch(text = 'MONKEY'))) and SampleField1 as SF2
                        if ((filterSource == FilterSource.Join && !simpleFilter.IsFromJoinOnClause)
                            || (join.JoinType == JoinType.Inner) || (join.JoinType == JoinType.RightOuter))
                        {
                            // Not to the right hand side of a join.

                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Recursion level {recursionLevel:N0}: add filter to the {join.JoinType} join's left side query object for '{this.leftFirehoseResultSet.Alias}': {simpleFilter}",
                                "itgenjir023"
                            );

                            // On the clone, Field and, for column comparisons, Value are replaced
                            // with the columns as the left input describes them.
                            SimpleFilter derivedSimpleFilter =
                                simpleFilter.Clone(owner, executionOptions);

                            derivedSimpleFilter.Field =
                                newField;

                            if (newRightField != null)
                            {
                                derivedSimpleFilter.Value =
                                    newRightField;
                            }

                            leftFilters.Add(derivedSimpleFilter);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Recursion level {recursionLevel:N0}: NOT adding filter to the {join.JoinType} join's left side query object for '{this.leftFirehoseResultSet.Alias}': {simpleFilter} since the join type doesn't support it.",
                                "itgenjir024"
                            );
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Recursion level {recursionLevel:N0}: don't add filter to the {join.JoinType} join's left side query object for '{this.leftFirehoseResultSet.Alias}': {simpleFilter}. The right hand field is from another table.",
                            "itgenjir025"
                        );
                    }
                }
                else if (null != (newField =
                             this.rightFirehoseResultSet.TryGetColumnMetadata(
                                 owner, executionOptions, sourceAlias, name)))
                {
                    // Mirrors the left branch. The right input receives the filter for inner and
                    // left outer joins, or for a join-sourced filter not taken from an ON clause.
                    if (string.IsNullOrEmpty(originalRightName)
                        || null != (newRightField =
                                this.rightFirehoseResultSet.TryGetColumnMetadata(
                                    owner, executionOptions, originalRightSourceAlias, originalRightName)))
                    {
                        if ((filterSource == FilterSource.Join && !simpleFilter.IsFromJoinOnClause)
                            || (join.JoinType == JoinType.Inner) || (join.JoinType == JoinType.LeftOuter))
                        {
                            // Not to the left hand side of a join.
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Recursion level {recursionLevel:N0}: add filter to the {join.JoinType} join's right side query object for '{this.rightFirehoseResultSet.Alias}': {simpleFilter}",
                                "itgenjir026"
                            );

                            SimpleFilter derivedSimpleFilter =
                                simpleFilter.Clone(owner, executionOptions);

                            derivedSimpleFilter.Field =
                                newField;

                            if (newRightField != null)
                            {
                                derivedSimpleFilter.Value =
                                    newRightField;
                            }

                            rightFilters.Add(derivedSimpleFilter);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Recursion level {recursionLevel:N0}: NOT adding filter to the {join.JoinType} join's right side query object for '{this.rightFirehoseResultSet.Alias}': {simpleFilter?.ToString()} since the join type doesn't support it.",
                                "itgenjir027"
                            );
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Recursion level {recursionLevel:N0}: don't add filter to the {join.JoinType} join's right side query object for '{this.rightFirehoseResultSet.Alias}': {simpleFilter?.ToString()}. The right hand field is from another table.",
                            "itgenjir028"
                        );
                    }
                }
                else
                {
                    // Every filter with a named field must resolve on one of the two inputs;
                    // otherwise pushing fails with itgenjir001 instead of silently dropping the
                    // condition.
                    throw new DraritixSystemException(owner, executionOptions, "itgenjir001", $"Can't find field '{name}' in filter on either side of the join.");
                }
            }

            // Filters are added only after the loop above, so a throw there adds none of this
            // group's filters.
            foreach (var leftFilter in leftFilters)
            {
                leftQueryObject.AddFilter(owner, executionOptions, leftFilter);
            }

            foreach (var rightFilter in rightFilters)
            {
                rightQueryObject.AddFilter(owner, executionOptions, rightFilter);
            }
        }
    }

    /// <summary>
    /// Replaces the left input that SetQueryObjectForFilterGroup resolves columns against;
    /// ConcatFields takes its inputs as arguments instead.
    /// </summary>
    internal
        void SetLeftResultSet(FirehoseResultSet firehoseResultSet)
    {
        leftFirehoseResultSet = firehoseResultSet;
    }

    internal
        void SetRightResultSet(FirehoseResultSet firehoseResultSet)
    {
        rightFirehoseResultSet = firehoseResultSet;
    }

    /// <summary>
    /// Builds the joined result set's column list from the left columns followed by the right
    /// columns, numbered by one running position. Example: a left input with 3 fields and a right
    /// input with 2 gives positions 0–2 on the left and 3–4 on the right, and the trace reports 5
    /// fields.
    /// </summary>
    private static SqlColumnDefinitionCollection ConcatFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        FirehoseResultSet leftFirehoseResultSet,
        FirehoseResultSet rightFirehoseResultSet,
        JoinDefinition join
    )
    {
        // Outer joins produce rows where the non-preserved side has no match, so that side's
        // columns become nullable. The left side is marked for right and full outer joins, the
        // right side for left and full outer joins. Nullable is only set to true here, never
        // cleared.
        var leftIsNullableByJoinCondition =
            JoinType.RightOuter == join.JoinType
            || JoinType.FullOuter == join.JoinType;

        var rightIsNullableByJoinCondition =
            JoinType.LeftOuter == join.JoinType
            || JoinType.FullOuter == join.JoinType;

        var newFields =
            new SqlColumnDefinitionCollection();

        // Add fields from the dynamic part.
        IEnumerable<DatabaseColumn> leftFipriroMexses =
            !string.IsNullOrEmpty(leftFirehoseResultSet.Alias) ?
                leftFirehoseResultSet.Fields.Select(
                        (f) => f.MakeQualified(owner, executionOptions, leftFirehoseResultSet.Alias)
                )
                : leftFirehoseResultSet.Fields.Select((f) => f.Clone(owner, executionOptions));

        int position =
            0;

        foreach (var ft in leftFipriroMexses)
        {
            // Position comes from the running counter, overriding whatever position the input
            // column had.
            ft.Position = position;

            if (leftIsNullableByJoinCondition)
            {
                ft.Nullable = true;
            }

            newFields.Add(owner, executionOptions, ft);

            position++;
        }

        // A non-empty alias qualifies each column with it; otherwise a clone is used. position
        // carries on from the left side, so right columns follow the left ones without a gap.
        IEnumerable<DatabaseColumn> rightFipriroMexses =
            !string.IsNullOrEmpty(rightFirehoseResultSet.Alias) ?
                rightFirehoseResultSet.Fields.Select((f) => f.MakeQualified(owner, executionOptions, rightFirehoseResultSet.Alias))
                : rightFirehoseResultSet.Fields.Select((f) => f.Clone(owner, executionOptions));

        foreach (var ft in rightFipriroMexses)
        {
            ft.Position = position;

            if (rightIsNullableByJoinCondition)
            {
                ft.Nullable = true;
            }

            newFields.Add(owner, executionOptions, ft);

            position++;
        }

        // position now equals the total column count of both sides.
        DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Created new field list for the joined result set with {position:N0} fields.",
            "itgenjir029"
        );

        return newFields;
    }
}

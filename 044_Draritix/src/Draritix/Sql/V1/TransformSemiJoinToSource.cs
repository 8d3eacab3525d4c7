using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using SemiJoinMode = Draritix.Sql.V1.CorrelatedSubqueryRewrite.Candidate.CandidateShape;

namespace Draritix.Sql.V1;

/// <summary>
/// Offers the condition of a semi join to the source of the rows it keeps, as a child-exists
/// condition: the source may then return only the rows for which a row of the child table exists.
/// The semi join still checks each row, so a source that ignores the condition gives the same
/// result.
/// </summary>
internal static class TransformSemiJoinToSource
{
    /// <summary>
    /// Places the child-exists condition of an exists or in semi join on the read of the outer rows
    /// below it, when the semi join correlates a column of that read with a column of the child
    /// table.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="forwardChildExistsFiltersToDataContainers">Whether the engine hands child-exists conditions to the data containers.</param>
    /// <param name="mode">Kind of the subquery.</param>
    /// <param name="outerResultSet">Rows the semi join keeps or drops.</param>
    /// <param name="childResultSet">Rows of the subquery.</param>
    /// <param name="additionalFilters">Filters found in the condition of the subquery; null for none.</param>
    /// <param name="outerKeys">Keys of the outer rows, aligned with the keys of the child rows; null without.</param>
    /// <param name="innerKeys">Keys of the child rows; null without.</param>
    internal static void TransformToSource(
        GlobalState                    owner,
        ExecutionOptions               executionOptions,
        SqlExecutionStep               sqlExecutionStep,
        bool                           forwardChildExistsFiltersToDataContainers,
        SemiJoinMode                   mode,
        FirehoseResultSet              outerResultSet,
        FirehoseResultSet              childResultSet,
        QueryObject                    additionalFilters,
        IReadOnlyList<ProjectionMeta>  outerKeys,
        IReadOnlyList<ProjectionMeta>  innerKeys)
    {
        if (!forwardChildExistsFiltersToDataContainers)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Child-exists conditions are not forwarded to data containers.", "itgensql980", LoggingLevel.Debug);

            return;
        }

        // Only a semi join which keeps the rows with a match narrows the outer rows to those with a
        // child row.
        if ((mode != SemiJoinMode.MarkedExists && mode != SemiJoinMode.MarkedIn)
            || outerKeys == null
            || innerKeys == null
            || outerKeys.Count != innerKeys.Count)
        {
            return;
        }

        // The condition names one pair of columns; of several pairs the first one of two columns is
        // taken, which narrows to at least the rows the semi join keeps.
        DatabaseColumn parentColumn = null;
        DatabaseColumn childColumn  = null;

        for (var i = 0; i < outerKeys.Count && parentColumn == null; i++)
        {
            if (outerKeys[i]?.Data is DatabaseColumn outerColumn && innerKeys[i]?.Data is DatabaseColumn innerColumn)
            {
                parentColumn = outerColumn;
                childColumn  = innerColumn;
            }
        }

        if (parentColumn == null)
        {
            return;
        }

        var childObjectDefinition = childResultSet.GetObjectDefinition(out _);

        if (childObjectDefinition == null)
        {
            return;
        }

        // The column must be one of the read the condition is placed on.
        var narrowable = outerResultSet.NarrowableRead();

        if (narrowable == null
            || (!string.IsNullOrEmpty(parentColumn.SourceAlias)
                && !SqlUtility.ColumnNameComparer.Equals(parentColumn.SourceAlias, narrowable.Alias)))
        {
            return;
        }

        var childExistsFilter = new ChildExistsFilter(
            owner,
            executionOptions,
            childObjectDefinition,
            parentColumn,
            childColumn,
            GetChildConjuncts(owner, executionOptions, additionalFilters, childResultSet.Alias));

        DraritixTrace.WriteLine(owner, executionOptions, $"Offer the {mode} over '{childResultSet.Alias}' as child-exists condition '{childExistsFilter}' to the source of '{outerResultSet.Alias}'.", "itgensql981", LoggingLevel.Debug);

        outerResultSet.ExtendExistencePredicate(owner, executionOptions, childExistsFilter);
    }

    /// <summary>
    /// The filters of the condition which read only columns of the child table, without the
    /// alias; none unless all filters are joined by and, since a filter joined by or does not
    /// narrow on its own.
    /// </summary>
    private static IReadOnlyList<SimpleFilter> GetChildConjuncts(GlobalState owner, ExecutionOptions executionOptions, QueryObject additionalFilters, string childAlias)
    {
        var result = new List<SimpleFilter>();

        if (additionalFilters == null || !additionalFilters.AreAllFiltersAnd)
        {
            return result;
        }

        foreach (var filter in additionalFilters.GetAllFilters())
        {
            if (filter.Field == null
                || filter.SubQueryObject != null
                || filter.Value is DatabaseColumn
                || filter.Value2 is DatabaseColumn
                || (!string.IsNullOrEmpty(filter.Field.SourceAlias)
                    && !SqlUtility.ColumnNameComparer.Equals(filter.Field.SourceAlias, childAlias)))
            {
                continue;
            }

            var conjunct = filter.Clone(owner, executionOptions);

            conjunct.Field.SetName(owner, executionOptions, conjunct.Field.Name, null);

            result.Add(conjunct);
        }

        return result;
    }
}

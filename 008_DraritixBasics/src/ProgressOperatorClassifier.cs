/*
 * Turns executor steps into progress-operator kinds, then derives a display title and a table
 * alias for each operator. GetKind chooses the kind from the step's own kind, and GetTitle and
 * GetTableAlias then switch on that chosen kind rather than on the step. No state is kept between
 * calls, and none of the methods read the owner or executionOptions arguments.
 */
using System;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Maps executor step kinds to progress operator kinds.
/// </summary>
public static class ProgressOperatorClassifier
{
    /// <summary>
    /// Each listed step kind maps to exactly one operator kind, and the mapping ignores where the
    /// step sits in the tree.
    /// </summary>
    public static ProgressOperatorKind GetKind(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        switch (step.Kind)
        {
            case SqlExecutionStepKind.Statement:
                return ProgressOperatorKind.Statement;
            case SqlExecutionStepKind.DataContainerRead:
                return ProgressOperatorKind.TableRead;
            case SqlExecutionStepKind.ResultSet:
                return ProgressOperatorKind.ResultSet;
            case SqlExecutionStepKind.DataContainerWrite:
                return ProgressOperatorKind.Write;
            case SqlExecutionStepKind.SelectPartitions:
                return ProgressOperatorKind.SelectPartitions;
            case SqlExecutionStepKind.Synchronize:
                return ProgressOperatorKind.Synchronize;
            case SqlExecutionStepKind.ParallelWorker:
                return ProgressOperatorKind.Worker;
            case SqlExecutionStepKind.Join:
                return ProgressOperatorKind.Join;
            case SqlExecutionStepKind.SemiJoin:
                return ProgressOperatorKind.SemiJoin;
            case SqlExecutionStepKind.Filter:
                return ProgressOperatorKind.Filter;
            case SqlExecutionStepKind.Sort:
                return ProgressOperatorKind.Sort;
            case SqlExecutionStepKind.GroupBy:
                return ProgressOperatorKind.GroupBy;
            case SqlExecutionStepKind.Aggregate:
                return ProgressOperatorKind.Aggregate;
            case SqlExecutionStepKind.Distinct:
                return ProgressOperatorKind.Distinct;
            case SqlExecutionStepKind.Top:
                return ProgressOperatorKind.Top;
            case SqlExecutionStepKind.SetOperator:
                return ProgressOperatorKind.SetOperator;
            case SqlExecutionStepKind.Pivot:
                return ProgressOperatorKind.Pivot;
            case SqlExecutionStepKind.ScalarSubquery:
                return ProgressOperatorKind.ScalarSubquery;
            case SqlExecutionStepKind.Projection:
                return ProgressOperatorKind.Projection;
            case SqlExecutionStepKind.Render:
                return ProgressOperatorKind.Render;
            // Unlisted step kinds fall back by position. A step with no parent counts as a
            // statement, and any nested step becomes a generic operator.
            default:
                return step.Parent == null ? ProgressOperatorKind.Statement : ProgressOperatorKind.Operator;
        }
    }

    public static string GetTitle(GlobalState owner, ExecutionOptions executionOptions, ProgressOperatorKind kind, string description)
    {
        switch (kind)
        {
            // TableFunction shares the "Read" title with TableRead, although GetKind never returns
            // TableFunction itself.
            case ProgressOperatorKind.TableRead:
            case ProgressOperatorKind.TableFunction:
                return "Read";
            case ProgressOperatorKind.Write:
                return "Write";
            case ProgressOperatorKind.ResultSet:
                return "Result set";
            case ProgressOperatorKind.SelectPartitions:
                return "Select partitions";
            case ProgressOperatorKind.Statement:
                return "Statement";
            case ProgressOperatorKind.Join:
                // Only join descriptions ending exactly in " join by" are reshaped, compared
                // ordinally and case-sensitively. Any other join description passes through
                // unchanged, and null comes back as an empty string.
                if (description == null || !description.EndsWith(" join by", StringComparison.Ordinal))
                    return description ?? string.Empty;
                // Strips the suffix and spaces out the Pascal-case prefix. For example, "LeftOuter
                // join by" gives the prefix "LeftOuter", which becomes "Left outer", and the
                // result is "Left outer join".
                return PascalToTitle(description.Substring(0, description.Length - " join by".Length)) + " join";
            default:
                return description ?? string.Empty;
        }
    }

    public static string GetTableAlias(GlobalState owner, ExecutionOptions executionOptions, ProgressOperatorKind kind, SqlExecutionStep step)
    {
        // Only operators that read, write or return a table-like result carry an alias.
        if (kind == ProgressOperatorKind.TableRead ||
            kind == ProgressOperatorKind.TableFunction ||
            kind == ProgressOperatorKind.Write ||
            kind == ProgressOperatorKind.ResultSet)
        {
            // A missing or whitespace-only alias becomes null, so callers only ever see null for
            // "no alias", never an empty string.
            string alias = step.Alias?.Trim();
            return string.IsNullOrEmpty(alias) ? null : alias;
        }

        return null;
    }

    /// <summary>
    /// Puts a space before each uppercase letter after the first and lowercases that letter, while
    /// the first character is kept as it is. For example, "HashMatch" gives "Hash match", and runs
    /// of capitals split letter by letter, so "ABC" gives "A b c". An empty input returns an empty
    /// string.
    /// </summary>
    private static string PascalToTitle(string value)
    {
        StringBuilder builder = new StringBuilder(value.Length + 4);
        for (int i = 0; i < value.Length; i++)
        {
            if (i > 0 && char.IsUpper(value[i]))
            {
                builder.Append(' ');
                builder.Append(char.ToLowerInvariant(value[i]));
            }
            else
            {
                builder.Append(value[i]);
            }
        }

        return builder.ToString();
    }
}

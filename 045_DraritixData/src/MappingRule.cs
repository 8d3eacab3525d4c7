using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Rule to extract a certain value from the source object.
/// </summary>
public class MappingRule
{
    private DatabaseColumn _toColumn;
    private string _fromColumnName;
    /// <summary>
    /// The expression receives the rule itself along with the row and the column index map, so one
    /// function can be used by several rules.
    /// </summary>
    private Func<GlobalState, ExecutionOptions, MappingRule, ISparseArray, Dictionary<string, int>, object> _fromExpression;

    /// <summary>
    /// Initializes a new instance of the <see cref="MappingRule"/> class.
    /// </summary>
    /// <param name="owner">The database.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="to">To.</param>
    /// <param name="from">From.</param>
    public MappingRule(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn to, string from)
    {
        ToColumn = to;
        FromColumnName = from;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MappingRule"/> class.
    /// </summary>
    /// <param name="owner">The database.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="toColumn">The object column to set the value in.</param>
    /// <param name="from">The expression generating the value.</param>
    public MappingRule(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn toColumn, Func<GlobalState, ExecutionOptions, MappingRule, ISparseArray, Dictionary<string, int>, object> from)
    {
        ToColumn = toColumn;
        FromExpression = from;
    }

    /// <summary>
    /// Gets or sets to column.
    /// </summary>
    /// <value>To column.</value>
    public DatabaseColumn ToColumn
    {
        get
        {
            return _toColumn;
        }

        set
        {
            _toColumn = value;
        }
    }

    /// <summary>
    /// Gets or sets the column name.
    /// </summary>
    public string FromColumnName
    {
        get
        {
            return _fromColumnName;
        }

        set
        {
            _fromColumnName = value;
        }
    }

    /// <summary>
    /// Gets or sets the source value expression.
    /// </summary>
    public Func<GlobalState, ExecutionOptions, MappingRule, ISparseArray, Dictionary<string, int>, object> FromExpression
    {
        get
        {
            return _fromExpression;
        }

        set
        {
            _fromExpression = value;
        }
    }

    /// <summary>
    /// Evaluates the value of the current rule.
    /// </summary>
    /// <param name="owner">The database.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="row">The values from which we want to extract.</param>
    /// <param name="sourceColumnToIndex">Maps each source column name to its index in the row.</param>
    /// <returns>The evaluated value.</returns>
    public object Evaluate(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<string, int> sourceColumnToIndex)
    {
        // When both are set, the expression wins and FromColumnName is ignored.
        if (null != FromExpression)
        {
            return FromExpression(owner, executionOptions, this, row, sourceColumnToIndex);
        }
        else if (null != FromColumnName)
        {
            int idx;

            // A source column that is missing from the index map gives null and not an error, so
            // such a value cannot be told apart from a real null.
            if (!sourceColumnToIndex.TryGetValue(FromColumnName, out idx))
            {
                return null;
            }

            return row[idx];
        }

        // This is reached only when neither the expression nor the column name is set.
        throw new DraritixSystemException(owner, executionOptions, "itgenmre001", $"No column and expression defined on rule for field '{ToColumn}'.");
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // An empty column name also falls back here, to "(expression)" or to "(none)".
        return $"{ToColumn} -> {FromColumnName.IfNullOrEmpty(FromExpression != null ? "(expression)" : "(none)")}";
    }
}

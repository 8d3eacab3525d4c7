using System;

namespace Draritix.Data
{
    /// <summary>
    /// Pairs an aggregate function with the column it applies to; a null column stands for counting
    /// all rows.
    /// </summary>
    public readonly struct AggregateRequest
    {
        public AggregateRequest(AggregateFunction function, DatabaseColumn column)
        {
            Function = function;
            Column = column;
        }

        /// <summary>
        /// The function to apply.
        /// </summary>
        public AggregateFunction Function { get; }

        /// <summary>
        /// Over this column; or <see langword="null"/> for 'count(*)'.
        /// </summary>
        public DatabaseColumn Column { get; }

        public override string ToString()
        {
            // Renders lowercase text such as "sum(Amount)", or "count(*)" when there is no column.
            return Column is null
                ? $"{Function.ToString().ToLowerInvariant()}(*)"
                : $"{Function.ToString().ToLowerInvariant()}({Column.Name})";
        }
    }
}

/*
 * Defines six small plan node types, each carrying one to three readonly values fixed at
 * construction: alias and column names, an optional row limit, booleans, a nullable decimal, or a
 * name. None of them changes during optimization, because each Optimize override hands back the
 * very same instance. Copy builds a fresh instance from the current property values, giving an
 * equal but separate node. The types share no state, and no call order is required between
 * construction, Optimize and Copy.
 */
using Draritix.Sql.V2;

namespace Planning
{
    /// <summary>
    /// Holds a column reference qualified by a join alias, together with an optional row limit.
    /// </summary>
    internal class AliasedColumnNode : global::A.PlanNode
    {
        private readonly string joinAlias;
        private readonly string columnName;
        /// <summary>
        /// Null means no limit. The value is stored without range checks, so zero or negative
        /// numbers pass through unchanged into copies.
        /// </summary>
        private readonly int? rowLimit;

        public AliasedColumnNode(
            Draritix.Basics.GlobalState gs,
            Draritix.Basics.ExecutionOptions eo,
            string joinAlias, 
            string columnName,
            int? rowLimit)
        {
            this.joinAlias = joinAlias;
            this.columnName = columnName;
            this.rowLimit = rowLimit;
        }

        public string JoinAlias
        {
            get { return joinAlias; }
        }

        public string ColumnName
        {
            get { return columnName; }
        }
        
        public int? RowLimit
        {
            get { return rowLimit; }
        }

        /// <summary>
        /// Returning this instead of a copy works because every field is readonly and nothing can
        /// alter the node afterwards; a caller that needs a distinct object must call Copy.
        /// </summary>
        public override global::A.PlanNode Optimize(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo, Draritix.Basics.SqlExecutionStep? currentExecutionStep, global::A.PlanContext smartParameterTable, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override global::A.PlanNode Copy(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo)
        {
            // The string references are reused, which is harmless because strings are immutable; a
            // null RowLimit stays null in the copy.
            return new AliasedColumnNode(gs, eo, JoinAlias, ColumnName, RowLimit);
        }
    }

    /// <summary>
    /// Carries the same alias and column pair as AliasedColumnNode but has no row limit.
    /// </summary>
    internal class AliasNode : global::A.PlanNode
    {
        private readonly string joinAlias;
        private readonly string columnName;

        public AliasNode(
            Draritix.Basics.GlobalState gs,
            Draritix.Basics.ExecutionOptions eo,
            string joinAlias,
            string columnName)
        {
            this.joinAlias = joinAlias;
            this.columnName = columnName;
        }

        public string JoinAlias
        {
            get { return joinAlias; }
        }

        public string ColumnName
        {
            get { return columnName; }
        }

        public override global::A.PlanNode Optimize(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo, Draritix.Basics.SqlExecutionStep? currentExecutionStep, global::A.PlanContext smartParameterTable, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override global::A.PlanNode Copy(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo)
        {
            return new AliasNode(gs, eo, JoinAlias, ColumnName);
        }
    }

    /// <summary>
    /// Each value may be null on its own, so a node can hold a flag, an amount, both, or neither.
    /// </summary>
    internal class LiteralValueNode : global::A.PlanNode
    {
        private readonly bool? flag;
        private readonly decimal? amount;

        public LiteralValueNode(
            Draritix.Basics.GlobalState gs,
            Draritix.Basics.ExecutionOptions eo,
            bool? boolValue,
            decimal? decimalValue)
        {
            flag = boolValue;
            amount = decimalValue;
        }

        public bool? Flag
        {
            get { return flag; }
        }

        public decimal? Amount
        {
            get { return amount; }
        }

        public override global::A.PlanNode Optimize(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo, Draritix.Basics.SqlExecutionStep? currentExecutionStep, global::A.PlanContext smartParameterTable, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override global::A.PlanNode Copy(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo)
        {
            // Null values go straight back into the constructor, so a node holding neither value
            // copies to one that also holds neither.
            return new LiteralValueNode(gs, eo, Flag, Amount);
        }
    }

    internal class NamedNode : global::A.PlanNode
    {
        private readonly string name;

        /// <summary>
        /// The name is stored exactly as given; null or empty strings are not rejected here.
        /// </summary>
        public NamedNode(
            Draritix.Basics.GlobalState gs,
            Draritix.Basics.ExecutionOptions eo,
            string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public override global::A.PlanNode Optimize(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo, Draritix.Basics.SqlExecutionStep? currentExecutionStep, global::A.PlanContext smartParameterTable, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override global::A.PlanNode Copy(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo)
        {
            return new NamedNode(gs, eo, Name);
        }
    }

    /// <summary>
    /// Unlike LiteralValueNode's flag, this boolean cannot be null, so Value always has a definite
    /// answer.
    /// </summary>
    internal class BoolNode : global::A.PlanNode
    {
        private readonly bool value;

        public BoolNode(
            Draritix.Basics.GlobalState gs,
            Draritix.Basics.ExecutionOptions eo,
            bool boolValue)
        {
            value = boolValue;
        }

        public bool Value
        {
            get { return value; }
        }

        public override global::A.PlanNode Optimize(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo, Draritix.Basics.SqlExecutionStep? currentExecutionStep, global::A.PlanContext smartParameterTable, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override global::A.PlanNode Copy(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo)
        {
            return new BoolNode(gs, eo, Value);
        }
    }

    internal class DefaultTrueNode : global::A.PlanNode
    {
        private readonly bool enabled;

        public DefaultTrueNode(
            Draritix.Basics.GlobalState gs,
            Draritix.Basics.ExecutionOptions eo,
            bool? boxingBoolean)
        {
            // A missing value defaults to true: null gives Enabled true, false gives false, and
            // true gives true.
            enabled = boxingBoolean.GetValueOrDefault(true);
        }

        public bool Enabled
        {
            get { return enabled; }
        }

        public override global::A.PlanNode Optimize(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo, Draritix.Basics.SqlExecutionStep? currentExecutionStep, global::A.PlanContext smartParameterTable, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override global::A.PlanNode Copy(Draritix.Basics.GlobalState gs, Draritix.Basics.ExecutionOptions eo)
        {
            // new(Enabled) is a target-typed Nullable<bool> holding the already resolved value and
            // never null. For a node built from null, Enabled is true, so the copy is also built
            // from true and matches the original.
            return new DefaultTrueNode(gs, eo, new(Enabled));
        }
    }
}

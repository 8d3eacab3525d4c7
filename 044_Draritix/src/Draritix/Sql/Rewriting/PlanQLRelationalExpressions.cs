/*
 * Defines plan nodes derived from ExecutionResult that carry query parts: a select with distinct,
 * limit, offset and ties settings, an expression pair, a named function, a select with sort items,
 * a pattern match, a row constructor, a conversion and a subquery wrapper. Each constructor passes
 * only owner and options to the base and copies its other arguments into get-only properties
 * without checks. Every Optimize and Simplify returns the same instance, so these nodes and their
 * child expressions pass through optimizer passes untouched. SelectQueryNode alone overrides
 * GetColumnDefinitions and Execute, and both throw DraritixSystemException.
 */
using Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace Draritix.Sql.Rewriting
{
    /// <summary>
    /// The nullable flags and counts keep null distinct from false or 0, so a consumer can tell an
    /// absent clause from, for example, Limit = 0.
    /// </summary>
    internal sealed class SelectQueryNode : ExecutionResult
    {
        /// <summary>
        /// The parameters come as limit, withTies, offset while the assignments run Limit, Offset,
        /// WithTies; since a literal null fits both bool? and int?, a positional call with swapped
        /// arguments still compiles, so named arguments avoid misplaced values.
        /// </summary>
        public SelectQueryNode(GlobalState owner, ExecutionOptions executionOptions, ArithmeticExpression source, bool? isDistinct, int? limit, bool? withTies, int? offset)
            : base(owner, executionOptions)
        {
            Source = source;
            IsDistinct = isDistinct;
            Limit = limit;
            Offset = offset;
            WithTies = withTies;
        }

        public ArithmeticExpression Source
        {
            get;
        }
        public bool? IsDistinct
        {
            get;
        }
        public int? Limit
        {
            get;
        }
        public int? Offset
        {
            get;
        }
        public bool? WithTies
        {
            get;
        }

        /// <summary>
        /// Returns this, so Source is not optimized and no clause is dropped or merged.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <summary>
        /// Throws with code itgensql625, so column metadata cannot be obtained from this node.
        /// </summary>
        public override DatabaseColumnDefinitionCollection GetColumnDefinitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql625", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Throws with code itgensql626 before using any argument; desiredResultSet and the
        /// progress informer are ignored.
        /// </summary>
        public override FirehoseResultSet Execute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, CompilerState executionProgressInformer, FirehoseResultSet desiredResultSet)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql626", "Not available.", null, null, GetType().FullName, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }
    }
    /// <summary>
    /// Carries only two operands; unlike SelectQueryNode it declares no GetColumnDefinitions or
    /// Execute override.
    /// </summary>
    internal sealed class ExpressionPairNode : ExecutionResult
    {
        public ExpressionPairNode(GlobalState owner, ExecutionOptions executionOptions, ArithmeticExpression leftOperand, ArithmeticExpression rightOperand)
            : base(owner, executionOptions)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
        }

        public ArithmeticExpression LeftOperand
        {
            get;
        }
        public ArithmeticExpression RightOperand
        {
            get;
        }

        /// <summary>
        /// Identity; neither operand is optimized.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
    /// <summary>
    /// FunctionName is kept exactly as given, with no case change, trimming or null check, so any
    /// lookup by name sees the raw string.
    /// </summary>
    internal sealed class NamedFunctionNode : ExecutionResult
    {
        public NamedFunctionNode(GlobalState owner, ExecutionOptions executionOptions, string functionName, ArithmeticExpression passingExpression, ArithmeticExpression literalExpression, global::Expressions.H[] options)
            : base(owner, executionOptions)
        {
            FunctionName = functionName;
            PassingExpression = passingExpression;
            LiteralExpression = literalExpression;
            Options = options;
        }

        public string FunctionName
        {
            get;
        }
        public ArithmeticExpression PassingExpression
        {
            get;
        }
        public ArithmeticExpression LiteralExpression
        {
            get;
        }
        /// <summary>
        /// Array reference stored as passed; an empty or null array is kept unchanged.
        /// </summary>
        public global::Expressions.H[] Options
        {
            get;
        }

        /// <summary>
        /// Identity; the passing and literal expressions stay as built.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
    /// <summary>
    /// Shares Source, IsDistinct, Limit and Offset with SelectQueryNode but drops WithTies and adds
    /// SortItems; here the parameter order matches the assignment order.
    /// </summary>
    internal sealed class LimitedSelectNode : ExecutionResult
    {
        public LimitedSelectNode(GlobalState owner, ExecutionOptions executionOptions, ArithmeticExpression source, bool? isDistinct, int? limit, int? offset, global::Expressions.I[] sortItems)
            : base(owner, executionOptions)
        {
            Source = source;
            IsDistinct = isDistinct;
            Limit = limit;
            Offset = offset;
            SortItems = sortItems;
        }

        public ArithmeticExpression Source
        {
            get;
        }
        public bool? IsDistinct
        {
            get;
        }
        public int? Limit
        {
            get;
        }
        public int? Offset
        {
            get;
        }
        public global::Expressions.I[] SortItems
        {
            get;
        }

        /// <summary>
        /// Identity; sort items are not reordered or removed.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
    /// <summary>
    /// Holds a pattern, two expressions and an array of escape rules; no link between the rules and
    /// the pattern is checked.
    /// </summary>
    internal sealed class PatternMatchNode : ExecutionResult
    {
        public PatternMatchNode(GlobalState owner, ExecutionOptions executionOptions, ArithmeticExpression pattern, ArithmeticExpression passingExpression, ArithmeticExpression literalExpression, global::Expressions.i[] escapeRules)
            : base(owner, executionOptions)
        {
            Pattern = pattern;
            PassingExpression = passingExpression;
            LiteralExpression = literalExpression;
            EscapeRules = escapeRules;
        }

        public ArithmeticExpression Pattern
        {
            get;
        }
        public ArithmeticExpression PassingExpression
        {
            get;
        }
        public ArithmeticExpression LiteralExpression
        {
            get;
        }
        public global::Expressions.i[] EscapeRules
        {
            get;
        }

        /// <summary>
        /// Identity; the pattern is not precompiled or altered.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
    /// <summary>
    /// Uses five fixed expression slots whose meaning is purely positional, plus a Columns array
    /// whose length is not tied to those slots.
    /// </summary>
    internal sealed class RowConstructorNode : ExecutionResult
    {
        public RowConstructorNode(GlobalState owner, ExecutionOptions executionOptions, ArithmeticExpression first, ArithmeticExpression second, ArithmeticExpression third, ArithmeticExpression fourth, ArithmeticExpression fifth, global::Expressions.J[] columns)
            : base(owner, executionOptions)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Columns = columns;
        }

        public ArithmeticExpression First
        {
            get;
        }
        public ArithmeticExpression Second
        {
            get;
        }
        public ArithmeticExpression Third
        {
            get;
        }
        public ArithmeticExpression Fourth
        {
            get;
        }
        public ArithmeticExpression Fifth
        {
            get;
        }
        public global::Expressions.J[] Columns
        {
            get;
        }

        /// <summary>
        /// Identity; none of the five slots or the columns are optimized.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
    /// <summary>
    /// Same layout as NamedFunctionNode but with an operand in place of a name and a formats array
    /// in place of options.
    /// </summary>
    internal sealed class ConversionNode : ExecutionResult
    {
        public ConversionNode(GlobalState owner, ExecutionOptions executionOptions, ArithmeticExpression operand, ArithmeticExpression passingExpression, ArithmeticExpression literalExpression, global::Expressions.j[] formats)
            : base(owner, executionOptions)
        {
            Operand = operand;
            PassingExpression = passingExpression;
            LiteralExpression = literalExpression;
            Formats = formats;
        }

        public ArithmeticExpression Operand
        {
            get;
        }
        public ArithmeticExpression PassingExpression
        {
            get;
        }
        public ArithmeticExpression LiteralExpression
        {
            get;
        }
        public global::Expressions.j[] Formats
        {
            get;
        }

        /// <summary>
        /// Identity; Operand keeps its original form.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
    /// <summary>
    /// Wraps a plan of type O, resolved through this namespace; unlike SubqueryExpression it
    /// carries no negation flag.
    /// </summary>
    internal sealed class SubqueryNode : ExecutionResult
    {
        public SubqueryNode(GlobalState owner, ExecutionOptions executionOptions, O executionPlan)
            : base(owner, executionOptions)
        {
            ExecutionPlan = executionPlan;
        }

        public O ExecutionPlan
        {
            get;
        }

        /// <summary>
        /// Returns this, so the wrapped plan is not re-optimized by this node.
        /// </summary>
        public override ExecutionResult Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentSqlExecutionStep, ExpressionScope executionPlanUsage, OptimizerMode optimizerMode)
        {
            return this;
        }

        public override ExecutionResult Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }
    }
}

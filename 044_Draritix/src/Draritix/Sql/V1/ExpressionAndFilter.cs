using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime.Tree;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Expression and optional filter.
    /// </summary>
    public class ExpressionAndFilter
    {
        /// <summary>
        /// Expression.
        /// </summary>
        public Expression Expression { get; set; }

        /// <summary>
        /// Data such as <see cref="DatabaseColumn">column</see> which the filter/expression is
        /// based upon.
        /// </summary>
        public object? Data { get; set; }

        /// <summary>
        /// True when the expression evaluates to null.
        /// </summary>
        public bool? ExpressionEvaluatesToNull { get; set; }

        /// <summary>
        /// Whether the data type is forced to be nullable.
        /// </summary>
        public bool? ForceDataTypeNullable { get; set; }

        /// <summary>
        /// True when a field is used somewhere in the expression.
        /// </summary>
        public bool UsesField { get; set; }

        /// <summary>
        /// No functions, casts, etc; just and, or, compares, starts, ends, contains and not.
        /// </summary>
        public bool SimpleFiltersOnly { get; set; }

        /// <summary>
        /// In terms of SimpleFilter in case SimpleFiltersOnly is set.
        /// </summary>
        public SimpleFilter? ComparisonOfExpression { get; set; }

        /// <summary>
        /// Information on how fields are compared.
        /// </summary>
        public FieldEqualityComparisons FieldEqualityComparisons { get; set; }

        /// <summary>
        /// Fields used inside this expression.
        /// </summary>
        public DatabaseColumn[]? FieldsUsed { get; }

        /// <summary>
        /// Whether the expression is local.
        /// </summary>
        public bool IsLocalMoment { get; set; }

        /// <summary>
        /// The SQL parse tree this expression originates from.
        /// </summary>
        public IParseTree? SourceContext { get; set; }

        /// <summary>
        /// Constructor of an expression and filter.
        /// </summary>
        public ExpressionAndFilter(GlobalState owner, ExecutionOptions executionOptions, ConstantExpression expression, object? data, bool usesField, bool simpleFiltersOnly, bool? expressionEvaluatesToNull, bool? forceDataTypeNullable, FieldEqualityComparisons fieldEqualityComparisons)
            : this(owner, executionOptions, (Expression)expression, data, usesField, simpleFiltersOnly, expressionEvaluatesToNull, forceDataTypeNullable, fieldEqualityComparisons, null)
        {
        }

        /// <summary>
        /// Constructor of an expression and filter with the fields used by the expression.
        /// </summary>
        public ExpressionAndFilter(GlobalState owner, ExecutionOptions executionOptions, Expression expression, object? filter, bool usesField, bool simpleFiltersOnly = false, bool? expressionEvaluatesToNull = null, bool? forceDataTypeNullable = null, FieldEqualityComparisons fieldEqualityComparisons = null, IEnumerable<DatabaseColumn>? fieldsUsed = null, bool isFullyIndependentExpression = false)
        {
            object? data = filter;
            // Only column data is validated; other data objects and null pass unchecked.
            if (data != null)
            {
                if (data is DatabaseColumn databaseColumn)
                {
                    // A column typed as plain object has no usable type for an expression and is
                    // rejected before any property is set.
                    if (databaseColumn.DotnetDataType == "object")
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenear001", "Unsupported data type for an expression on column '" + databaseColumn.Name + "'.");
                    }

                    // Checked after the object case, so a column without any type gets its own
                    // error code.
                    if (databaseColumn.DotnetDataType == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenear002", "Unknown data type for an expression on column '" + databaseColumn.Name + "'.");
                    }
                }
            }

            Expression = expression;
            Data = data;
            UsesField = usesField;
            SimpleFiltersOnly = simpleFiltersOnly;
            ExpressionEvaluatesToNull = expressionEvaluatesToNull;
            ForceDataTypeNullable = forceDataTypeNullable;
            // SourceContext, IsLocalMoment, ComparisonOfExpression and the SQL function, operator
            // and case members are not set by any constructor and keep their defaults until
            // assigned.
            FieldEqualityComparisons = fieldEqualityComparisons;
            // An array is kept as given rather than copied, so later changes to that array show
            // through FieldsUsed; any other sequence is materialized once here. Null stays null.
            FieldsUsed = fieldsUsed as DatabaseColumn[] ?? fieldsUsed?.ToArray();
            IsFullyIndependentExpression = isFullyIndependentExpression;
        }

        /// <summary>
        /// True when the expression depends on no field, variable or parameter of a row.
        /// </summary>
        public bool IsFullyIndependentExpression { get; set; }

        /// <summary>
        /// The SQL function name that produced this expression.
        /// </summary>
        public string? SqlFunctionName { get; set; }

        /// <summary>
        /// The expressions that are arguments to the SQL function.
        /// </summary>
        public ExpressionAndFilter[]? SqlArguments { get; set; }

        /// <summary>
        /// The operator represented by this expression.
        /// </summary>
        public SqlOperatorKind SqlOperator { get; set; }

        /// <summary>
        /// WHEN condition THEN result branches in order, when known.
        /// </summary>
        public (ExpressionAndFilter Condition, ExpressionAndFilter Result)[]? CaseBranches { get; set; }

        /// <summary>
        /// ELSE result when known.
        /// </summary>
        public ExpressionAndFilter? CaseElse { get; set; }

        public override string? ToString()
        {
            // A null Expression or Data is printed as (null) rather than failing.
            return $"Expression = '{this.Expression?.ToString() ?? "(null)"}'. Data = '{this.Data?.ToString() ?? "(null)"}'";
        }
    }
}

/*
 * Each handler here turns one SQL function call (tan, to_array, to_binary, to_boolean, to_char,
 * to_date, to_guid, to_hex, to_number, translate) into a LINQ expression tree for the
 * TransformToExpression visitor. Every handler first runs a license check with its own key and
 * then a minimum and maximum argument count check. When the relevant arguments are all
 * ConstantExpression nodes, it computes the result now and returns it as a typed constant.
 * Otherwise it builds a call that runs at execution time, using the shared Owner, ExecutionOptions
 * and SqlExecutionStep parameter expressions. Each returns a tuple of the expression, a nullable
 * "evaluates to null" flag where null means unknown, the folded value, and whether that value is
 * still under construction.
 */
using System;
using System.Linq.Expressions;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Builds tan over a decimal? result: a constant argument is folded with DecimalEx.Tan, and
        /// any other argument becomes a conditional that yields a typed null for a null operand and
        /// otherwise calls the method held in mathTanDecimalMethodInfo.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTan(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_tan", sqlFunctionLowerCase);

            // Exactly one argument is accepted (minimum 1, maximum 1), so expressions[0] exists in
            // both branches below; the string is an identifier passed through to the check.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn020", expressions, 1, 1, sqlFunctionLowerCase);

            var targetType = typeof(decimal?);
            ConstantExpression constantExpression;

            // Folding happens only for a literal argument; a column reference or nested call takes
            // the runtime branch.
            if (expressions.Length == 1 && (constantExpression = expressions[0] as ConstantExpression) != null)
            {
                // The literal is converted to decimal? first, so a null literal or one that
                // converts to no value yields a null result rather than an exception from Tan.
                decimal? decimalUnderConstruction = DataUtility.ConvertToDecimal(owner, executionOptions, constantExpression.Value);

                if (!decimalUnderConstruction.HasValue)
                {
                    data = null;
                }
                else
                {
                    data = DecimalEx.Tan(decimalUnderConstruction.Value);
                }

                // The constant is typed decimal? even when data is null, so the node's Type
                // matches the runtime branch.
                expression = Expression.Constant(data, targetType);
                // Marking the data as finished tells the caller the folded value in data is final.
                dataUnderConstruction = false;
            }
            else
            {
                var tannedExpression = expressions[0];
                var mathTanInfo = mathTanDecimalMethodInfo;

                // The operand is coerced to a decimal type first, so the null comparison and the
                // instance call below operate on that type.
                tannedExpression =
                    Coerce.ConvertToDecimal(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        tannedExpression,
                        true);

                // This call is placed only in the false arm of the condition; Expression.Condition
                // evaluates just the chosen arm, so it runs only when the operand is not null.
                var tanExpression = Expression.Call(tannedExpression, nullableDecimalGetValueOrDefaultMethodInfo);

                // For a null operand the result is a null decimal?; otherwise the tan result is
                // coerced to decimal? so both arms of the condition have the same type, which
                // Expression.Condition requires.
                expression =
                    Expression.Condition(
                        Expression.Equal(
                            tannedExpression,
                            Expression.Constant(null, tannedExpression.Type)
                            ),
                        Expression.Constant(null, targetType),
                        Coerce.Convert(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryState.Manager,
                            Expression.Call(
                                mathTanInfo,
                                tanExpression
                                ),
                            targetType));
            }

            // The tuple order is expression, null flag, folded data, under-construction flag; on
            // the runtime path data stays null and the last flag stays true.
            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_array with a string[] result from one value and an optional separator; both
        /// are coerced to string and the split is delegated to ToArray at fold time or to the
        /// method in toArrayMethodInfo at run time.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_array(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression separatorExpr;
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_array", sqlFunctionLowerCase);

            // One or two arguments are accepted, so expressions[1] is read only when Length is
            // greater than 1.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn478", expressions, 1, 2, sqlFunctionLowerCase);

            var targetType = typeof(string[]);
            // The value is coerced to string before the constant test below, so folding depends on
            // the coerced node, not on expressions[0] directly.
            var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));

            // A missing separator is kept as a null expression here and becomes a string-typed
            // null constant later; ToArray therefore receives null in both the folded and the
            // runtime case.
            if (expressions.Length > 1)
            {
                separatorExpr =
                    Coerce.Convert(
                        owner, executionOptions, sqlExecutionStep, queryState.Manager,
                        expressions[1],
                        typeof(string));
            }
            else
            {
                separatorExpr = null;
            }

            ConstantExpression constantExpression;

            // Folding needs the coerced value to be a constant and the separator to be either
            // absent or a constant; a constant value with a column separator takes the runtime
            // branch.
            if ((constantExpression = valuesExpression as ConstantExpression) != null && (separatorExpr == null || separatorExpr is ConstantExpression))
            {
                var values = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                // The separator is converted to a string only when present; otherwise null is
                // passed to ToArray.
                var separator =
                    (separatorExpr as ConstantExpression) != null ?
                        DataBasicUtility.ConvertToString(owner, executionOptions, (separatorExpr as ConstantExpression).Value) :
                        null;

                // The folded array is stored in data and also wrapped in a string[] constant.
                data =
                    ToArray(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        values,
                        separator);

                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
            }
            else
            {
                // OperandNullCondition receives the coerced value, a string[]-typed null constant
                // and a lambda that builds the call on the operand v; the shared parameter
                // expressions are passed so the call gets the owner, options and step at execution
                // time.
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression,
                        Expression.Constant(null, targetType),
                        v =>
                            Expression.Call(
                                toArrayMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                v,
                                separatorExpr ?? Expression.Constant(null, typeof(string))));
                data = null;
            }

            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_binary with a byte[] result from exactly one argument, folding via ToBinary
        /// for a literal and otherwise calling the method in toBinaryMethodInfo and coercing its
        /// result to a byte array.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_binary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_binary", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn479", expressions, 1, 1, sqlFunctionLowerCase);

            var targetType = typeof(byte[]);
            // The object coercion is used only by the runtime branch; the constant branch reads
            // the uncoerced literal.
            var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

            ConstantExpression constantExpression;

            // Unlike to_array, the constant test is on the original argument, and its raw Value is
            // handed to ToBinary without conversion.
            if ((constantExpression = expressions[0] as ConstantExpression) != null)
            {
                var values = constantExpression.Value;

                data =
                    ToBinary(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        values);

                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
            }
            else
            {
                // The runtime call's result is passed through Coerce.ConvertToByteArray so the
                // non-null arm yields a byte[] expression.
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression,
                        Expression.Constant(null, targetType),
                        v =>
                            Coerce.ConvertToByteArray(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                Expression.Call(
                                    toBinaryMethodInfo,
                                    OwnerParameterExpression,
                                    ExecutionOptionsParameterExpression,
                                    SqlExecutionStepParameterExpression,
                                    v)));
                data = null;
            }

            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_boolean with a bool? result from exactly one argument: a literal is folded
        /// through SqlToBoolean, anything else is wrapped into a runtime call via
        /// toBooleanMethodInfo whose result is coerced to a boolean.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_boolean(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_boolean", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn255", expressions, 1, 1, sqlFunctionLowerCase);

            var targetType = typeof(bool?);
            ConstantExpression constantExpression;

            // The length test repeats what the count check already guarantees; only the
            // ConstantExpression test decides the branch.
            if (expressions.Length == 1 && (constantExpression = expressions[0] as ConstantExpression) != null)
            {
                var value = constantExpression.Value;

                data =
                    SqlToBoolean(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        value);

                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
            }
            else
            {
                // The coercion to object is done inside the runtime branch only, since the folded
                // path needs the raw literal.
                var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

                // The null arm is a bool?-typed null constant, and the non-null arm converts the
                // runtime result to a boolean with the same flag true used in the tan handler.
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression,
                        Expression.Constant(null, targetType),
                        v =>
                            Coerce.ConvertToBoolean(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryState.Manager,
                            Expression.Call(
                                toBooleanMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                v),
                            true
                            ));
                data = null;
            }

            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_char with a string result from a value and an optional format, folding through
        /// ToChar for literals and otherwise calling the method in toCharMethodInfo, with the
        /// query's provider manager embedded as a constant in both cases.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_char(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_char", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn480", expressions, 1, 2, sqlFunctionLowerCase);

            var targetType = typeof(string);
            // This object coercion of the value is used only in the runtime branch.
            var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

            // Without a second argument the format is a string-typed null constant, so the runtime
            // call always receives six arguments.
            var format =
                expressions.Length > 1
                    ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
                    : Expression.Constant(null, typeof(string));

            ConstantExpression constantExpression;

            // Folding requires a literal value and a format that is absent, null or a literal; for
            // example to_char(5, 'fmt') folds, while to_char(5, col) takes the runtime branch.
            if ((constantExpression = expressions[0] as ConstantExpression) != null && (expressions.Length == 1 || expressions[1] == null || expressions[1] is ConstantExpression))
            {
                var values = constantExpression.Value;

                // The format string is read only when the second argument is a literal; in every
                // other folded case ToChar gets a null format.
                var valuesFormat =
                    expressions.Length > 1 && (expressions[1] as ConstantExpression) != null
                        ? DataBasicUtility.ConvertToString(owner, executionOptions, (expressions[1] as ConstantExpression).Value)
                        : null;

                data =
                    ToChar(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        values,
                        valuesFormat);

                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
            }
            else
            {
                // Expression.Constant(queryState.Manager) places the manager instance into the
                // tree at build time, so the compiled expression uses the manager current when
                // this handler ran.
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression,
                        Expression.Constant(null, targetType),
                        v => Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep,
                            Expression.Call(
                                toCharMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                Expression.Constant(queryState.Manager),
                                v,
                                format)
                        ));
                data = null;
            }

            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_date with a DateTime? result, choosing SqlToDate when a format argument is
        /// present and SqlToDateDefaultFormat when it is not, both at fold time and at run time,
        /// and also works out whether the result is known to be null.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_date(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            bool? expressionEvaluatesToNull;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_date", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn443", expressions, 1, 2, sqlFunctionLowerCase);

            var targetType = typeof(DateTime?);

            ConstantExpression constantExpression;

            // Folding needs a literal first argument and a second argument that is absent, null or
            // a literal.
            if ((constantExpression = expressions[0] as ConstantExpression) != null && (expressions.Length == 1 || expressions[1] == null || expressions[1] is ConstantExpression))
            {
                var value = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);
                DateTime? dataValue;

                // With two arguments the format is taken from the second literal; with one, the
                // default-format routine is used.
                if (expressions.Length > 1)
                {
                    var format = DataBasicUtility.ConvertToString(owner, executionOptions, (expressions[1] as ConstantExpression).Value);

                    dataValue =
                        SqlToDate(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryState.Manager,
                            value,
                            format);
                }
                else
                {
                    dataValue =
                        SqlToDateDefaultFormat(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            queryState.Manager,
                            value
                            );
                }

                data = dataValue;
                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
                // For a folded result the null flag is exact: true when the parse gave no value,
                // false otherwise.
                expressionEvaluatesToNull = !dataValue.HasValue;
            }
            else
            {
                // The runtime branch is also reached when the first argument is a literal but the
                // format is not.
                var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

                // Two runtime shapes mirror the folded ones: toDateMethodInfo takes a format
                // argument, toDateDefaultFormatMethodInfo does not.
                if (expressions.Length > 1)
                {
                    var format = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

                    expression =
                        OperandNullCondition(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            valuesExpression,
                            Expression.Constant(null, targetType),
                            v => Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep,
                                Expression.Call(
                                    toDateMethodInfo,
                                    OwnerParameterExpression,
                                    ExecutionOptionsParameterExpression,
                                    SqlExecutionStepParameterExpression,
                                    Expression.Constant(queryState.Manager),
                                    v,
                                    format)
                            ));

                }
                else
                {
                    expression =
                        OperandNullCondition(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            valuesExpression,
                            Expression.Constant(null, targetType),
                            v => Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep,
                                Expression.Call(
                                    toDateDefaultFormatMethodInfo,
                                    OwnerParameterExpression,
                                    ExecutionOptionsParameterExpression,
                                    SqlExecutionStepParameterExpression,
                                    Expression.Constant(queryState.Manager),
                                    v)
                            ));
                }

                data = null;

                // A literal first argument can still reach here when the format is not constant;
                // its text then decides the null flag.
                if ((constantExpression = expressions[0] as ConstantExpression) != null)
                {
                    var value = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                    // An empty or null literal marks the result as known null, for example
                    // to_date('', col) gives true and to_date('x', col) gives false; a non-literal
                    // leaves the flag unknown.
                    expressionEvaluatesToNull = string.IsNullOrEmpty(value);
                }
                else
                {
                    expressionEvaluatesToNull = null;
                }


            }

            return
                (
                    expression,
                    expressionEvaluatesToNull,
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_guid with a Guid? result from exactly one argument: a literal is folded
        /// through SqlToGuid, any other argument becomes a runtime call via toGuidMethodInfo
        /// coerced to a Guid.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_guid(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            bool? expressionEvaluatesToNull;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_guid", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn481", expressions, 1, 1, sqlFunctionLowerCase);

            // The coercion is computed before the branch but only the runtime branch reads
            // valuesExpression50.
            var valuesExpression50 = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));
            var targetType = typeof(Guid?);
            ConstantExpression constantExpression;

            // The constant test uses the original argument, so SqlToGuid receives the raw literal
            // value.
            if ((constantExpression = expressions[0] as ConstantExpression) != null)
            {
                var value = constantExpression.Value;

                var dataValue =
                    SqlToGuid(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        value);

                data = dataValue;
                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
                // The null flag is exact for a folded result: true when SqlToGuid produced no
                // value.
                expressionEvaluatesToNull = !dataValue.HasValue;
            }
            else
            {
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression50,
                        Expression.Constant(null, targetType),
                        v => Coerce.ConvertToGuid(owner, executionOptions, sqlExecutionStep,
                            Expression.Call(
                                toGuidMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                v)
                        ));
                // On the runtime path the result is not known yet, so data is reset to null and
                // the null flag is left unknown.
                data = null;
                expressionEvaluatesToNull = null;
            }

            return
                (
                    expression,
                    expressionEvaluatesToNull,
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_hex with a string result from exactly one argument, folding through SqlToHex
        /// for a literal and otherwise calling the method in toHexMethodInfo and coercing its
        /// result to string.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_hex(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_hex", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn482", expressions, 1, 1, sqlFunctionLowerCase);

            var targetType = typeof(string);
            ConstantExpression constantExpression;

            if ((constantExpression = expressions[0] as ConstantExpression) != null)
            {
                // The literal is first normalised through DataUtility.ConvertToObject so the null
                // test below sees the converted value.
                data = DataUtility.ConvertToObject(owner, executionOptions, constantExpression.Value);

                // A null input short-circuits to a string-typed null constant and SqlToHex is not
                // called for it.
                if (data == null)
                {
                    expression = Expression.Constant(null, targetType);
                }
                else
                {
                    // data is overwritten with the hex text, so the folded value returned is the
                    // string, not the input.
                    data = SqlToHex(owner, executionOptions, sqlExecutionStep, data);
                    expression = Expression.Constant(data, targetType);
                }

                dataUnderConstruction = false;
            }
            else
            {
                var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

                // A null operand gives a string-typed null; otherwise the runtime hex result is
                // coerced to string so both arms share the string type.
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression,
                        Expression.Constant(null, targetType),
                        v => Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep,
                            Expression.Call(
                                toHexMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                v)
                        ));
                data = null;
            }

            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds to_number with a decimal? result from a value and an optional format, folding
        /// through SqlToNumber when every supplied argument is a literal and otherwise emitting a
        /// call via toNumberMethodInfo.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTo_number(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            bool? expressionEvaluatesToNull;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_to_number", sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn061", expressions, 1, 2, sqlFunctionLowerCase);

            var targetType = typeof(decimal?);
            ConstantExpression constantExpression, formatConstantExpression;

            // With two arguments both must be literals to fold; for example to_number('12', 'fmt')
            // folds, while to_number('12', col) falls through to the runtime branch.
            if (expressions.Length == 2 && (constantExpression = expressions[0] as ConstantExpression) != null && (formatConstantExpression = expressions[1] as ConstantExpression) != null)
            {
                var value = constantExpression.Value;
                var format = DataBasicUtility.ConvertToString(owner, executionOptions, formatConstantExpression.Value);

                var dataValue =
                    SqlToNumber(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        value,
                        format);

                data = dataValue;
                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
                expressionEvaluatesToNull = !dataValue.HasValue;
            }
            else if (expressions.Length == 1 && (constantExpression = expressions[0] as ConstantExpression) != null)
            {
                // With one literal argument SqlToNumber is called with a null format, and the null
                // flag is exact as in the two-argument case.
                var value = constantExpression.Value;

                var dataValue =
                    SqlToNumber(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        value,
                        null);

                data = dataValue;
                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
                expressionEvaluatesToNull = !dataValue.HasValue;
            }
            else
            {
                // Reached when any supplied argument is not a literal; the value is coerced to
                // object before being passed to the runtime call.
                var valuesExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

                // A missing format becomes a string-typed null constant, matching the null format
                // used by the one-argument folded case.
                var format =
                    expressions.Length > 1
                        ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
                        : Expression.Constant(null, typeof(string));

                // This lambda passes the method's manager parameter to Coerce, while the call
                // itself gets queryState.Manager as a constant; the result is coerced to decimal?
                // so both arms of the null condition share that type.
                expression =
                    OperandNullCondition(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        valuesExpression,
                        Expression.Constant(null, targetType),
                        v => Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, manager,
                            Expression.Call(
                                toNumberMethodInfo,
                                OwnerParameterExpression,
                                ExecutionOptionsParameterExpression,
                                SqlExecutionStepParameterExpression,
                                Expression.Constant(queryState.Manager),
                                v,
                            format), true));
                data = null;
                // The null flag is copied from the first argument's own ExpressionAndFilter, so a
                // value already known to be null is reported as such here too.
                expressionEvaluatesToNull = expressionAndFilters[0].ExpressionEvaluatesToNull;
            }

            return
                (
                    expression,
                    expressionEvaluatesToNull,
                    data,
                    dataUnderConstruction
                );
        }

        /// <summary>
        /// Builds translate with a string result from exactly three arguments, folding through
        /// Translate when all three are literals and otherwise emitting a call via
        /// stringTranslateMethodInfo.
        /// </summary>
        private (Expression, bool?, object, bool) HandleFunctionTranslate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression expression;
            object data = null;
            bool dataUnderConstruction = true;

            // Alphabetically sorted.

            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_translate", sqlFunctionLowerCase);

            // Both the minimum and the maximum are 3, so expressions[0] to expressions[2] always
            // exist below.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn483", expressions, 3, 3, sqlFunctionLowerCase);

            var targetType = typeof(string);

            ConstantExpression constantExpression, fromConstantExpression, toConstantExpression;

            // All three arguments must be literals to fold; a single non-literal sends the whole
            // call to the runtime branch.
            if ((constantExpression = expressions[0] as ConstantExpression) != null && (fromConstantExpression = expressions[1] as ConstantExpression) != null && (toConstantExpression = expressions[2] as ConstantExpression) != null)
            {
                var value = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);
                var from = DataBasicUtility.ConvertToString(owner, executionOptions, fromConstantExpression.Value);
                var to = DataBasicUtility.ConvertToString(owner, executionOptions, toConstantExpression.Value);

                data = Translate(owner, executionOptions, sqlExecutionStep, value, from, to);
                expression = Expression.Constant(data, targetType);
                dataUnderConstruction = false;
            }
            else
            {
                // Each argument is coerced to string separately so the call arguments are string
                // expressions.
                var valueExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                var fromExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                var toExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2]);

                // Unlike the other runtime branches, no OperandNullCondition wrapper is used, so
                // null arguments are passed through to the called method as they are.
                expression =
                    Expression.Call(
                        stringTranslateMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        valueExpression,
                        fromExpression,
                        toExpression
                    );
            }

            return
                (
                    expression,
                    null, // Cannot be - function may return null.
                    data,
                    dataUnderConstruction
                );
        }
    }
}

/*
 * Turns the SQL functions decode, dense_rank, dmetaphone, dmetaphone_alt, excel_day, exp, floor,
 * from_unixtime and sysdate into LINQ expression trees. Each handler first checks the licence and
 * the argument count. When every argument is a constant, most handlers compute the result now,
 * wrap it in a constant expression and set needsRemote to false. Otherwise they emit a call to a
 * stored MethodInfo, passing the owner, options and step parameter expressions so the helper runs
 * when the tree is evaluated. Every handler returns the same tuple: expression, an optional bool,
 * the folded constant (or null) and needsRemote.
 */
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Argument layout is value, then compare/result pairs, then an optional default, which is
    /// present when the count is even. For decode(x, 1, 'a', 2, 'b', 'z') there are 6 arguments, so
    /// 'z' is the default and the pairs are 1,'a',2,'b'. With 5 arguments the count is odd and no
    /// default is used.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionDecode(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_decode", sqlFunctionLowerCase);

        // Requiring at least three arguments keeps expressions[1] and expressions[2] in range in
        // the non-constant branch.
        CheckParametersMin(owner, executionOptions, sqlExecutionStep, "itgenttn310", expressions, 3, sqlFunctionLowerCase);

        var tp = typeof(Object);

        // When everything is constant, the lookup happens once now and the result is embedded as a
        // constant of type object.
        if (expressions.All(e => e is ConstantExpression))
        {
            var value = ((ConstantExpression)expressions[0]).Value;

            // Every argument after the value goes to the seeder, except a trailing default,
            // as in the non-constant branch.
            var decodePairExpressions = expressions.Skip(1).Take(expressions.Length % 2 == 0 ? expressions.Length - 2 : expressions.Length - 1).Cast<ConstantExpression>().Select(cex => cex.Value).ToArray();
            // The seeder receives the flat compare/result list and builds a
            // NullAcceptingDictionary, which is the same type the runtime path stores in its block
            // variable.
            var dict = DecodeDictionarySeeder(owner, executionOptions, sqlExecutionStep, decodePairExpressions);

            // With an even count the last argument is the default; with an odd count a miss falls
            // back to null.
            var elseExpression = expressions.Length % 2 == 0 ? ((ConstantExpression)expressions.Last()).Value : null;

            expressionConstant = Decode(owner, executionOptions, sqlExecutionStep, value, dict, elseExpression);
            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            // The value is converted to object so the runtime decode call receives it in the same
            // object form as the dictionary keys and results.
            var valueOrDefaultToCompareExpression = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);
            var compareWithExpression = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[1]);
            var resultOnMatchExpression = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[2]);

            Expression defaultExpression;
            IEnumerable<Expression> decodePairExpressions;

            // Take(Length - 2) drops the value at the front and the default at the end, leaving
            // only the pairs. In the odd branch, Take(Length - 1) keeps everything after the
            // value.
            if (expressions.Length % 2 == 0)
            {
                defaultExpression = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions.Last());
                decodePairExpressions = expressions.Skip(1).Take(expressions.Length - 2).ToArray();
            }
            else
            {
                // A null default is replaced by an object-typed null constant when the call is
                // built.
                defaultExpression = null;
                decodePairExpressions = expressions.Skip(1).Take(expressions.Length - 1).ToArray();
            }


            Expression dictExpression;
            // Constant pairs are seeded once during translation and the same dictionary instance
            // is embedded in the tree, so it is reused on every evaluation.
            if (decodePairExpressions.All(e => e is ConstantExpression))
            {
                var decodePairExpressionConstants = decodePairExpressions.Cast<ConstantExpression>().Select(cex => cex.Value).ToArray();
                dictExpression = Expression.Constant(
                    DecodeDictionarySeeder(owner, executionOptions, sqlExecutionStep, decodePairExpressionConstants),
                    typeof(NullAcceptingDictionary<object, object>));
            }
            else
            {
                // If any pair is non-constant, the pairs are packed into an object[] and the
                // seeder runs on each evaluation, so the dictionary reflects the current row's
                // values.
                var decodePairsArray = Expression.NewArrayInit(
                    typeof(object), decodePairExpressions.Select(
                        e => Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, e)
                    ));

                dictExpression = Expression.Call(
                    decodeDictionarySeederMethodInfo,
                    OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                    decodePairsArray);
            }

            // The block variable holds the dictionary from either branch, so the decode call is
            // written only once.
            var dictExpressionVariable = Expression.Variable(typeof(NullAcceptingDictionary<object, object>));

            expression = Expression.Block(
                new ParameterExpression[] { dictExpressionVariable },
                new Expression[]
                {
                    Expression.Assign(dictExpressionVariable, dictExpression),
                    Expression.Call(
                        decodeMethodInfo,
                        OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                        valueOrDefaultToCompareExpression, dictExpressionVariable,
                        defaultExpression ?? Expression.Constant(null, typeof(Object))
                    )
                });
        }

        // The bool slot stays null for decode.
        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// dense_rank is always compiled to a runtime call and never folded, because it needs the query
    /// state parameter to track ranks. The optional second argument is a partition key converted to
    /// string.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionDense_rank(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        bool? expressionBool = null;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_dense_rank", sqlFunctionLowerCase);

        // The argument count must be one or two; the first is the ranked value and the second the
        // partition.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn465", expressions, min: 1, max: 2, sqlFunctionLowerCase);

        try
        {
            var valueExpression = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // Without a partition argument, an empty string is passed, which puts all rows under
            // one partition key.
            var partitionByExpression =
                expressions.Length == 1
                ? Expression.Constant(String.Empty, typeof(string))
                : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

            var qsPse = QueryStateParameterExpression;

            expression = Expression.Call(
                denseRankMethodInfo,
                OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, qsPse,
                valueExpression,
                partitionByExpression
            );
        }
        catch (Exception ex)
        {
            // Any failure while coercing or building the call is rethrown as validation error
            // itgenttn225, naming the function and keeping the cause as inner exception.
            throw new ValidationException(owner,  executionOptions, "itgenttn225",
                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner,  executionOptions, "fenladex_sql_ttn225_user_message_par1"), sqlFunctionLowerCase),
                parameter2: null, parameter3: null, parameter4: null, innerException: ex);
        }

        // The bool slot is set to false here, unlike the null that decode and the metaphone
        // handlers return.
        expressionBool = false;

        return (expression, expressionBool, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Produces the double metaphone text of exactly one argument. A constant argument is encoded
    /// during translation; otherwise the encoder is called per evaluation.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionDmetaphone(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_dmetaphone", sqlFunctionLowerCase);

        // Exactly one argument is allowed, so expressions[0] is always present below.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn186", expressions, min: 1, max: 1, sqlFunctionLowerCase);

        var tp = typeof(string);

        if (expressions.All(e => e is ConstantExpression))
        {
            // The constant is converted to string first; the null-forgiving operator only silences
            // the nullable warning and does not check for null.
            var value = DataBasicUtility.ConvertToString(owner,  executionOptions, ((ConstantExpression)expressions[0]).Value)!;

            expressionConstant = DoubleMetaphoneText(owner,  executionOptions, sqlExecutionStep, queryState.Manager, value);
            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            var valueExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // queryState.Manager, not the manager parameter, is embedded as a constant and handed
            // to the encoder at run time.
            expression = Expression.Call(
                doubleMetaphoneTextMethodInfo,
                OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                valueExpression
                );
        }

        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Mirrors the dmetaphone handler step for step, but calls the alternative-encoding helper in
    /// both branches.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionDmetaphone_alt(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_dmetaphone_alt", sqlFunctionLowerCase);

        // Exactly one argument is allowed; the error code differs from dmetaphone's so the two
        // functions can be told apart.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn187", expressions, min: 1, max: 1, sqlFunctionLowerCase);

        var tp = typeof(string);

        if (expressions.All(e => e is ConstantExpression))
        {
            var value = DataBasicUtility.ConvertToString(owner,  executionOptions, ((ConstantExpression)expressions[0]).Value)!;

            expressionConstant = DoubleMetaphoneAlternativeText(owner,  executionOptions, sqlExecutionStep, queryState.Manager, value);
            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            var valueExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

            expression = Expression.Call(
                doubleMetaphoneAlternativeTextMethodInfo,
                OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                Expression.Constant(queryState.Manager),
                valueExpression
            );
        }

        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Returns the Excel day number of a single date argument as decimal?. A constant date is
    /// converted now; any other argument is coerced to a date and passed to a runtime call.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionExcel_day(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_excel_day", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn262", expressions, min: 1, max: 1, sqlFunctionLowerCase);

        var tp = typeof(decimal?);

        // Because the count check allows exactly one argument, the Length == 1 test always holds
        // and only the constant test decides the branch.
        if (expressions.Length == 1 && expressions[0] is ConstantExpression)
        {
            var value = DataUtility.ConvertToDateTime(owner,  executionOptions, ((ConstantExpression)expressions[0]).Value);

            expressionConstant = DataUtility.GetExcelDay(owner,  executionOptions, value);
            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            // The empty expression is only a placeholder; it is always replaced or an exception is
            // thrown first.
            var valueParameterExpression = Expression.Empty() as Expression;

            // A coercion failure becomes validation error itgenttn263. The original exception is
            // not attached.
            try
            {
                valueParameterExpression = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);
            }
            catch
            {
                throw new ValidationException(owner, executionOptions, "itgenttn263",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn263_user_message_par1"), sqlFunctionLowerCase));
            }

            // Unlike most other calls in this file, the runtime helper takes no step parameter.
            expression = Expression.Call(excelDayGetMethodInfo,
                OwnerParameterExpression, ExecutionOptionsParameterExpression, valueParameterExpression);
        }

        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Computes e raised to one numeric argument as decimal?. A null constant folds to a null
    /// constant; otherwise the exponent is computed now or wrapped in a null-guarded runtime call.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionExp(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_exp", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn028", expressions, min: 1, max: 1, sqlFunctionLowerCase);

        var tp = typeof(decimal?);

        if (expressions.Length == 1 && expressions[0] is ConstantExpression)
        {
            var value = DataUtility.ConvertToDecimal(owner,  executionOptions, ((ConstantExpression)expressions[0]).Value);

            // Null input gives a null result without calling Exponent.
            if (value == null)
            {
                expressionConstant = null;
            }
            else
            {
                expressionConstant = Exponent(owner,  executionOptions, sqlExecutionStep, value.Value);
            }

            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            var valueParameterExpression = expressions[0];
            var methodInfo = mathExpDecimalMethodInfo;

            valueParameterExpression = Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, valueParameterExpression, true);
            // GetValueOrDefault yields a plain decimal for the helper. It is only evaluated in the
            // branch where the value is known to be non-null.
            var coalesced = Expression.Call(valueParameterExpression, nullableDecimalGetValueOrDefaultMethodInfo);

            // The null test returns a decimal? null directly. Otherwise the helper result is
            // converted to decimal? so both branches of the condition have the same type.
            expression = Expression.Condition(
                Expression.Equal(valueParameterExpression, Expression.Constant(null, valueParameterExpression.Type)),
                Expression.Constant(null, tp),
                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, Expression.Call(methodInfo,
                        OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                        coalesced),
                    tp)
            );
        }

        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Floors a value with an optional decimals argument that defaults to zero. The result type
    /// follows the value's type instead of being fixed. Constants are floored now and typed by
    /// their result.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionFloor(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_floor", sqlFunctionLowerCase);

        // The argument count must be one or two, so the length checks below only decide whether
        // the arguments are constants.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn137", expressions, min: 1, max: 2, sqlFunctionLowerCase);

        Type tp = null;

        // May optimize.

        if (expressions.Length >= 1
            && expressions.Length < 3
            && expressions[0] is ConstantExpression
            && (expressions.Length == 1 || (expressions[1] is ConstantExpression)))
        {
            var valueParameter = DataUtility.ConvertToObject(owner,  executionOptions, ((ConstantExpression)expressions[0]).Value);
            var decimalsParameter = expressions.Length > 1
                ? DataUtility.ConvertToDecimal(owner,  executionOptions, ((ConstantExpression)expressions[1]).Value)
                : decimal.Zero;

            expressionConstant = SqlFloor(owner, executionOptions, sqlExecutionStep,
                queryState.Manager, valueParameter, decimalsParameter);

            // The constant's type is its runtime type, for example decimal for a decimal input. A
            // null result is typed as NullDataType.
            tp = expressionConstant != null ? expressionConstant.GetType() : typeof(NullDataType);

            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            // The value is boxed to object before the call, so its static type cannot trigger a
            // later cast to date.
            var valueParameterExpression = expressions[0];

            // Prevent unwanted cast to date after used for decimals.

            valueParameterExpression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                valueParameterExpression, typeof(object));

            // A missing decimals argument becomes a nullable zero, matching the decimal? type of a
            // supplied one.
            var decimalsParameterExpression = expressions.Length >= 2
                ? Coerce.ConvertToDecimal(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], true)
                : Expression.Constant(decimal.Zero, typeof(decimal?));

            object valueType;

            // A string input is typed as decimal because it is not floored ahead of time to infer
            // a type.
            if (expressions[0].Type == typeof(string))
            {
                // Other methods support casting to decimal, but sqlFloor does not.
                valueType = decimal.Zero;
            }
            else
            {
                // For other inputs the type is found by flooring the type's default value. For
                // example, int yields default 0 and the type of SqlFloor(0, 0). That type is then
                // made nullable so null can flow through.
                var valueParameterExpressionDefaultValue =
                    DataUtility.GetDefault(owner,  executionOptions, expressions[0].Type);
                valueType = SqlFloor(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                    valueParameterExpressionDefaultValue, decimal.Zero);
            }

            tp = valueType != null ? Coerce.EnsureTypeIsNullable(owner, executionOptions, sqlExecutionStep, valueType.GetType()) : typeof(NullDataType);

            // The null test runs on the object-typed value. A null short-circuits to a null of the
            // inferred type; otherwise the helper's object result is converted to that type.
            expression = Expression.Condition(
                Expression.Equal(valueParameterExpression, Expression.Constant(null, valueParameterExpression.Type)),
                Expression.Constant(null, tp),
                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager,
                    Expression.Call(floorMethodInfo,
                        OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                        Expression.Constant(queryState.Manager), valueParameterExpression, decimalsParameterExpression),
                    tp)
            );
        }

        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Converts a Unix epoch number to DateTime?. A constant is converted now, with null mapping to
    /// null; otherwise the argument is coerced to Int64 and passed to the converter under a null
    /// guard.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionFrom_unixtime(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_from_unixtime", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn229", expressions, min: 1, max: 1, sqlFunctionLowerCase);

        var tp = typeof(DateTime?);

        if (expressions.Length == 1 && expressions[0] is ConstantExpression)
        {
            // The constant is read as a long, so the epoch value is taken as a whole number.
            var value = DataUtility.ConvertToLong(owner,  executionOptions, ((ConstantExpression)expressions[0]).Value);

            if (value == null)
            {
                expressionConstant = null;
            }
            else
            {
                expressionConstant = DataUtility.ConvertUnixEpochToDateTime(owner,  executionOptions, value);
            }

            expression = Expression.Constant(expressionConstant, tp);

            needsRemote = false;
        }
        else
        {
            var valueParameterExpression = Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // The condition returns a DateTime? null for null input and calls the converter only
            // for real values.
            expression = Expression.Condition(
                Expression.Equal(valueParameterExpression, Expression.Constant(null, valueParameterExpression.Type)),
                Expression.Constant(null, tp),
                Expression.Call(convertUnixEpochToDateTimeMethodInfo,
                    OwnerParameterExpression, ExecutionOptionsParameterExpression, valueParameterExpression));
        }

        return (expression, null, expressionConstant, needsRemote);
    }

    /// <summary>
    /// Returns the local current time and accepts no arguments. Depending on mode and per-execution
    /// state, the time is either fixed now or read when the tree runs.
    /// </summary>
    private (Expression, bool?, Object?, bool) HandleFunctionSysdate(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression expression;
        bool? expressionBool = null;
        Object? expressionConstant = null;
        bool needsRemote = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_sysdate", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn045", expressions, min: 0, max: 0, sqlFunctionLowerCase);

        var tp = typeof(DateTime?);

        // Per-execution state, when present, supplies a fixed local time for this run of the tree.
        var qsLocal = queryState.ExecutionEnvironment?.QueryStatePerExecutionOfThisTree;

        // In PSQL mode without per-execution state, the time is left to a runtime call that takes
        // the query state, instead of being frozen at translation.
        if (queryState.ExecutionEnvironment?.Mode == QueryMode.PSQL && qsLocal == null)
        {
            expressionConstant = null;

            expression = Expression.Call(
                getLocalDateSinglePerExecutionMethodInfo,
                OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                QueryStateParameterExpression);
        }
        else
        {
            // On sysdate function, force to have current time.


            expressionConstant = qsLocal != null
                ? (DateTime?)qsLocal.GetFixedLocalNowDateTime(owner,  executionOptions)
                : queryState.UtcNow.ToLocalTime();

            expression = Expression.Constant(expressionConstant, tp);
        }

        // needsRemote is false in both branches, including the deferred PSQL call.
        needsRemote = false;

        expressionBool = false;

        return (expression, expressionBool, expressionConstant, needsRemote);
    }
}

/*
 * Turns calls to the SQL functions csvencode, date_ceil, date_floor, date_round, date_trunc,
 * dateadd, datepart, day, dayofweek and dayofyear into LINQ expression trees. Every handler first
 * runs CheckIsLicensed with its own feature key and then CheckParametersMinMaxForFunction with its
 * own message code, both before any expression is built. When the arguments are
 * ConstantExpressions the handler works out the result now and wraps it in a typed constant.
 * Otherwise it builds a conditional or call expression that binds the owner, execution options and
 * step parameter expressions, so the work happens each time the compiled tree runs. Each handler
 * returns a tuple whose filter is always null, plus the folded value (null when not folded) and an
 * isDynamic flag.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1;

 internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Handles csvencode, which takes exactly one argument. A constant argument is encoded once
    /// here through CsvEncode. Any other argument becomes a guarded call to
    /// stringCsvEncodeMethodInfo that yields null for a null input instead of calling the encoder.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionCsvencode(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        // These defaults describe the runtime case: no folded value and a dynamic result. Only the
        // constant branch overrides them.
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        // Runs before argument validation, so the licence gate applies even to calls with a wrong
        // argument count.
        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_csvencode", sqlFunctionLowerCase);

        // Minimum and maximum are both 1. The check uses queryState.Manager, not the manager
        // parameter of this method.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn278", expressions, 1, 1, sqlFunctionLowerCase);

        // Both branches type their result as string, so a null result still carries a string type
        // and the two arms of the runtime conditional agree.
        Type constantType = typeof(string);
        // This repeats the single-argument condition. Only a literal or an already folded
        // ConstantExpression takes the compile-time path.
        if (expressions.Length == 1
            && expressions[0] is ConstantExpression constantExpression)
        {
            object value = constantExpression.Value;
            // A null constant short-circuits to a null result without calling CsvEncode.
            if (value == null)
            {
                constant = null;
            }
            else
            {
                constant = CsvEncode(owner, executionOptions, sqlExecutionStep, value);
            }

            // The explicit string type matters when constant is null, because an untyped null
            // constant would be typed object.
            resultExpression = Expression.Constant(constant, constantType);
            // The result no longer depends on row data, so it is flagged as not dynamic.
            isDynamic        = false;
        }
        else
        {
            // Converting the argument to object gives one static type for the null test and for
            // the helper's parameter, whatever the argument's own type was.
            var expressionTheSubject = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(object));

            // Builds "subject == null ? (string)null : encode(owner, options, step, subject)". The
            // parameter expressions are resolved only when the compiled lambda is invoked.
            resultExpression = Expression.Condition(
                                                    Expression.Equal(expressionTheSubject, Expression.Constant(null, expressionTheSubject.Type)),
                                                    Expression.Constant(null, constantType),
                                                    Expression.Call(
                                                        stringCsvEncodeMethodInfo,
                                                        OwnerParameterExpression,
                                                        ExecutionOptionsParameterExpression,
                                                        SqlExecutionStepParameterExpression,
                                                        expressionTheSubject
                                                    )
                                                );
        }
        
        // The value slot carries the folded string for constant input and null otherwise.
        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles date_ceil(unit, date) with exactly two arguments. The first is the rounding unit as
    /// text, the second the date. Folding happens only when both are constants. Otherwise the call
    /// is deferred to dateCeilMethodInfo.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDate_ceil(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_date_ceil", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn460", expressions, 2, 2, sqlFunctionLowerCase);

        // The declared result type is nullable DateTime. It is used for the null constant and the
        // runtime call is expected to match it.
        Type constantType = typeof(DateTime?);
        // With exactly two arguments guaranteed by the check above, All requires both the unit and
        // the date to be constants.
        if (expressions.All(e => e is ConstantExpression))
        {
            // The unit text is passed as-is to Date_Ceil. Its accepted values are decided there,
            // not here.
            string   roundType = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            // ConvertToDateTimeKeepingLocal is used here, while day, dayofweek, dayofyear and
            // datepart use DataUtility.ConvertToDateTime.
            DateTime? dateValue = ConvertToDateTimeKeepingLocal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

            // A null in either argument folds to a typed null without calling Date_Ceil.
            if (dateValue == null
                || roundType == null)
            {
                resultExpression = Expression.Constant(null, constantType);
            }
            else
            {
                constant = Date_Ceil(owner, executionOptions, sqlExecutionStep, roundType, dateValue);

                // The folded value is typed as non-nullable DateTime, unlike the null arm above,
                // which uses DateTime?.
                resultExpression = Expression.Constant(constant, typeof(DateTime));
            }

            // Set for both folded outcomes, including the null one.
            isDynamic = false;
        }
        else
        {
            // At runtime the unit is coerced to string and the date to DateTime?. There is no null
            // guard around the call, so nulls reach the helper directly.
            var str  = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));
            var date = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(DateTime?));
            resultExpression = Expression.Call(
                dateCeilMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                str,
                date);
        }

        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles date_floor(unit, date). Its flow matches date_ceil: licence and exact two-argument
    /// check, constant folding via Date_Floor, or a deferred call to dateFloorMethodInfo.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDate_floor(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_date_floor", sqlFunctionLowerCase);

        // Uses its own message code, so argument errors are reported under date_floor rather than
        // date_ceil.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn461", expressions, 2, 2, sqlFunctionLowerCase);

        Type constantType = typeof(DateTime?);
        // Folding needs both the unit and the date to be ConstantExpressions. A constant unit with
        // a column date goes to the runtime branch.
        if (expressions.All(e => e is ConstantExpression))
        {
            string   roundType = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            DateTime? dateValue = ConvertToDateTimeKeepingLocal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

            // Either argument being null yields a null DateTime? constant, and Date_Floor is not
            // consulted.
            if (dateValue == null
                || roundType == null)
            {
                resultExpression = Expression.Constant(null, constantType);
            }
            else
            {
                // Date_Floor receives the nullable date even though it has just been checked as
                // non-null.
                constant = Date_Floor(owner, executionOptions, sqlExecutionStep, roundType, dateValue);

                resultExpression = Expression.Constant(constant, typeof(DateTime));
            }

            isDynamic = false;
        }
        else
        {
            // Same coercions as the other rounding handlers. Nulls are left for
            // dateFloorMethodInfo to handle.
            var str  = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));
            var date = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(DateTime?));
            resultExpression = Expression.Call(
                dateFloorMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                str,
                date);
        }

        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles date_round(unit, date). It is the rounding counterpart of date_ceil and date_floor:
    /// fold with Date_Round when both arguments are constant, otherwise emit a call to
    /// dateRoundMethodInfo.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDate_round(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_date_round", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn462", expressions, 2, 2, sqlFunctionLowerCase);

        Type constantType = typeof(DateTime?);
        // With two required arguments, this is true only when both the unit and the date are
        // constants.
        if (expressions.All(e => e is ConstantExpression))
        {
            string   roundType = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            DateTime? dateValue = ConvertToDateTimeKeepingLocal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

            // A null unit or date folds to a typed null. Only non-null inputs reach Date_Round.
            if (dateValue == null
                || roundType == null)
            {
                resultExpression = Expression.Constant(null, constantType);
            }
            else
            {
                // Rounding is evaluated once here, so a constant call costs nothing per row.
                constant = Date_Round(owner, executionOptions, sqlExecutionStep, roundType, dateValue);

                resultExpression = Expression.Constant(constant, typeof(DateTime));
            }

            isDynamic = false;
        }
        else
        {
            // Coerces the unit to string and the date to DateTime? so the call matches the
            // helper's parameter list. The owner, options and step are bound later from the lambda
            // parameters.
            var str  = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));
            var date = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(DateTime?));
            resultExpression = Expression.Call(
                dateRoundMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                str,
                date);
        }
        
        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles date_trunc(unit, date) in the same shape as the other rounding handlers. It folds
    /// through Date_Trunc for constant input, or defers to dateTruncMethodInfo.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDate_trunc(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_date_trunc", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn463", expressions, 2, 2, sqlFunctionLowerCase);

        Type constantType = typeof(DateTime?);
        if (expressions.All(e => e is ConstantExpression))
        {
            string   roundType = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            DateTime? dateValue = ConvertToDateTimeKeepingLocal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);

            // The null short-circuit mirrors the other rounding handlers: a missing unit or date
            // gives null, not an error.
            if (dateValue == null
                || roundType == null)
            {
                resultExpression = Expression.Constant(null, constantType);
            }
            else
            {
                // Only a non-null unit and date reach Date_Trunc.
                constant = Date_Trunc(owner, executionOptions, sqlExecutionStep, roundType, dateValue);

                resultExpression = Expression.Constant(constant, typeof(DateTime));
            }

            isDynamic = false;
        }
        else
        {
            // The runtime branch does no null checking itself. A null unit or date flows into
            // dateTruncMethodInfo.
            var str  = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));
            var date = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(DateTime?));
            resultExpression = Expression.Call(
                dateTruncMethodInfo,
                OwnerParameterExpression,
                ExecutionOptionsParameterExpression,
                SqlExecutionStepParameterExpression,
                str,
                date);
        }

        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles dateadd(interval, number, date) with exactly three arguments. Constant input is
    /// computed now through SqlDateAdd. Other input yields an expression that returns null when the
    /// interval is null and otherwise calls dateAddMethodInfo.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDateadd(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_dateadd", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn464", expressions, 3, 3, sqlFunctionLowerCase);

        Type constantType = typeof(DateTime?);
        // All three arguments must be ConstantExpressions to fold. Mixing a constant interval with
        // a column date takes the runtime branch.
        if (expressions[0] is ConstantExpression
            && expressions[1] is ConstantExpression
            && expressions[2] is ConstantExpression)
        {
            string   intervalValue = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
            // The amount is converted to a nullable int, so a null amount stays null instead of
            // becoming 0.
            int?     numberValue   = DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
            DateTime? dateValue     = ConvertToDateTimeKeepingLocal(owner, executionOptions, ((ConstantExpression)expressions[2]).Value);

            // There is no null guard before this call. SqlDateAdd receives the interval, amount
            // and date even when some are null, together with queryState.Manager.
            constant         = SqlDateAdd(owner, executionOptions, sqlExecutionStep, queryState.Manager, intervalValue, numberValue, dateValue);
            resultExpression = Expression.Constant(constant, constantType);
        }
        else
        {
            var interval = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[0], typeof(string));
            // Each operand is coerced to the helper's parameter type: interval to string, number
            // to int?, date to DateTime?.
            var number   = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(int?));
            var date     = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[2], typeof(DateTime?));

            // OperandNullCondition tests only the interval. A null interval gives the typed null
            // constant, and the lambda receives the interval expression as v to build the non-null
            // arm.
            resultExpression = OperandNullCondition(
                owner, executionOptions, sqlExecutionStep, interval,
                Expression.Constant(null, constantType),
                v => Coerce.ConvertToDateTime(
                               owner, executionOptions, sqlExecutionStep, Expression.Call(
                                                                          dateAddMethodInfo,
                                                                          OwnerParameterExpression,
                                                                          ExecutionOptionsParameterExpression,
                                                                          SqlExecutionStepParameterExpression,
                                                                          Expression.Constant(queryState.Manager),
                                                                          v,
                                                                          number,
                                                                          date)));
        }
        
        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles datepart(part, date) and returns a nullable int. Constant input folds through
    /// Datepart. Otherwise a call to datepartMethodInfo is built, guarded by a null test on the
    /// part name.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDatepart(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_datepart", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn136", expressions, 2, 2, sqlFunctionLowerCase);

        Type constantType = typeof(int?);
        // Accepts one or two arguments whose first is a constant, and in the two-argument case the
        // second must be constant too. After the exact-two check above, in practice both must be
        // constants.
        if (expressions.Length >= 1 && expressions.Length < 3
            && expressions[0] is ConstantExpression partExpression
            && (expressions.Length == 1 || (expressions[1] is ConstantExpression)))
        {
            string partConstant = DataBasicUtility.ConvertToString(owner, executionOptions, partExpression.Value);

            // With only one argument the date is treated as null, which folds the result to null.
            DateTime? previousConstant = expressions.Length > 1 ? DataUtility.ConvertToDateTime(owner, executionOptions, ((ConstantExpression)expressions[1]).Value) : null;

            // Only a null date short-circuits here. A null part name still goes to Datepart.
            if (previousConstant == null)
            {
                constant = null;
            }
            else
            {
                constant = Datepart(owner, executionOptions, sqlExecutionStep, partConstant, previousConstant);
            }

            // The int? type keeps a null folded result typed as a nullable integer.
            resultExpression = Expression.Constant(constant, constantType);
            isDynamic        = false;
        }
        else
        {
            // At runtime the part is coerced to string and the date to DateTime.
            var subjectExpression  = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
            var previousExpression = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[1]);

            // The guard is on the part string, unlike the constant branch, which guards on the
            // date. A null date still reaches datepartMethodInfo.
            resultExpression = Expression.Condition(
                                                    Expression.Equal(subjectExpression, Expression.Constant(null, subjectExpression.Type)),
                                                    Expression.Constant(null, constantType),
                                                    Expression.Call(
                                                        datepartMethodInfo,
                                                        OwnerParameterExpression,
                                                        ExecutionOptionsParameterExpression,
                                                        SqlExecutionStepParameterExpression,
                                                        subjectExpression,
                                                        previousExpression
                                                    )
                                                );
        }
        
        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles day(date). It returns the day-of-month component (1 to 31) as a nullable int, or
    /// null for a null or unconvertible date.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDay(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_day", sqlFunctionLowerCase);

        // Exactly one argument is allowed.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn040", expressions, 1, 1, sqlFunctionLowerCase);

        Type constantType = typeof(int?);
        if (expressions.Length == 1
            && expressions[0] is ConstantExpression constantExpression)
        {
            // DataUtility.ConvertToDateTime turns the constant into a DateTime?. A null result
            // here folds the whole call to null.
            DateTime? dateValue = Data.DataUtility.ConvertToDateTime(owner, executionOptions, constantExpression.Value);

            if (dateValue == null)
            {
                constant = null;
            }
            else
            {
                constant = dateValue.Value.Day;
            }

            resultExpression = Expression.Constant(constant, constantType);
            isDynamic        = false;
        }
        else
        {
            // The runtime subject is coerced to DateTime so it can be compared against a typed
            // null and read through GetValueOrDefault.
            var expressionTheSubject = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // Builds "date == null ? (int?)null : (int?)date.GetValueOrDefault().Day". The guard
            // means the default value is never actually read.
            resultExpression = Expression.Condition(
                                                    Expression.Equal(expressionTheSubject, Expression.Constant(null, expressionTheSubject.Type)),
                                                    Expression.Constant(null, constantType),
                                                    Coerce.Convert(
                                                                   owner, executionOptions, sqlExecutionStep, queryState.Manager,
                                                                   Expression.Property(Expression.Call(expressionTheSubject, nullableDateTimeGetValueOrDefaultMethodInfo), "Day"), constantType)
                                                );
        }

        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles dayofweek(date). It returns the .NET DayOfWeek number as a nullable int: a Sunday
    /// gives 0 and a Saturday gives 6.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDayofweek(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_dayofweek", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn041", expressions, 1, 1, sqlFunctionLowerCase);

        Type constantType = typeof(int?);
        if (expressions.Length == 1
            && expressions[0] is ConstantExpression constantExpression)
        {
            DateTime? dateValue = Data.DataUtility.ConvertToDateTime(owner, executionOptions, constantExpression.Value);

            if (dateValue == null)
            {
                constant = null;
            }
            else
            {
                // Casting the DayOfWeek enum yields its underlying value. For example, a date
                // falling on a Wednesday folds to 3.
                constant = (int)dateValue.Value.DayOfWeek;
            }

            resultExpression = Expression.Constant(constant, constantType);
            isDynamic        = false;
        }
        else
        {
            var expressionTheSubject = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // Same guarded shape as day. The DayOfWeek property is read and then converted to int?
            // by Coerce.Convert, which also turns the enum into its numeric value.
            resultExpression = Expression.Condition(
                                                    Expression.Equal(expressionTheSubject, Expression.Constant(null, expressionTheSubject.Type)),
                                                    Expression.Constant(null, constantType),
                                                    Coerce.Convert(
                                                                   owner, executionOptions, sqlExecutionStep, queryState.Manager,
                                                                   Expression.Property(Expression.Call(expressionTheSubject, nullableDateTimeGetValueOrDefaultMethodInfo), "DayOfWeek"), constantType)
                                                );
        }

        return (resultExpression, null, constant, isDynamic);
    }

    /// <summary>
    /// Handles dayofyear(date). It returns the 1-based ordinal day within the year (1 to 366) as a
    /// nullable int.
    /// </summary>
    private (Expression expression, bool? filter, object value, bool isDynamic) HandleFunctionDayofyear(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions, string sqlFunctionLowerCase)
    {
        Expression resultExpression;
        object       constant = null;
        bool         isDynamic = true;

        CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_dayofyear", sqlFunctionLowerCase);

        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, queryState.Manager, "itgenttn042", expressions, 1, 1, sqlFunctionLowerCase);

        Type constantType = typeof(int?);
        if (expressions.Length == 1
            && expressions[0] is ConstantExpression constantExpression)
        {
            // A constant that converts to null folds to a null int? without reading DayOfYear.
            DateTime? dateValue = Data.DataUtility.ConvertToDateTime(owner, executionOptions, constantExpression.Value);

            if (dateValue == null)
            {
                constant = null;
            }
            else
            {
                // DayOfYear counts from 1, so the first day of a year gives 1 and the last day of
                // a leap year gives 366.
                constant = dateValue.Value.DayOfYear;
            }

            resultExpression = Expression.Constant(constant, constantType);
            isDynamic        = false;
        }
        else
        {
            var expressionTheSubject = Coerce.ConvertToDateTime(owner, executionOptions, sqlExecutionStep, expressions[0]);

            // The runtime form mirrors day and dayofweek. A null subject gives a typed null,
            // otherwise DayOfYear is read from GetValueOrDefault and widened to int?.
            resultExpression = Expression.Condition(
                                                    Expression.Equal(expressionTheSubject, Expression.Constant(null, expressionTheSubject.Type)),
                                                    Expression.Constant(null, constantType),
                                                    Coerce.Convert(
                                                                   owner, executionOptions, sqlExecutionStep, queryState.Manager,
                                                                   Expression.Property(Expression.Call(expressionTheSubject, nullableDateTimeGetValueOrDefaultMethodInfo), "DayOfYear"), constantType)
                                                );
        }

        return (resultExpression, null, constant, isDynamic);
    }
  }

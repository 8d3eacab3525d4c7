using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Compiles a call of an SQL function: gives its expression, whether it evaluates to null,
    /// the filter it stands for and whether it uses fields.
    /// </summary>
    private delegate (Expression expression, bool? expressionEvaluatesToNull, object filter, bool usesFields) FunctionDelegate(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep,
        IProviderManager      manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[]          expressions,
        string                sqlFunctionLowerCase);

    /// <summary>
    /// Handlers of the SQL functions by lower case name; built on first use.
    /// </summary>
    private Dictionary<string, FunctionDelegate> functionList;

    /// <summary>
    /// Names of the SQL functions implemented; filled by the first function list built.
    /// </summary>
    private static string[] implementedFunctionNames;

    /// <summary>
    /// Random number generator of RANDOM and RAND with the seed it was created with; guarded by
    /// randomLocker.
    /// </summary>
    private static Random random;

    private static int? lastSeed;

    private static int lastSeedSet;

    /// <summary>
    /// Parse tree nodes of the conditions already turned into filters.
    /// </summary>
    private HashSet<IParseTree> filterPositions;

    /// <summary>
    /// Conditions on the tested column of an IN subquery, by the select statement of the subquery.
    /// </summary>
    private Dictionary<DraritixSQL.SelectStatementContext, List<InSubqueryCondition>> inSubqueryConditions;

    /// <summary>
    /// Conditions published for the IN subquery being parsed, with the type of its tested value.
    /// </summary>
    private (DraritixSQL.SelectStatementContext context, List<InSubqueryCondition> conditions, Type columnType)? pendingInSubqueryConditions;

    /// <summary>
    /// Whether the value is a number that the numeric type can not hold: out of its range, or
    /// with a fraction for a whole number type. Such a value can never equal a value of the type.
    /// </summary>
    private static bool IsNumberTheTypeCannotHold(object value, Type targetType)
    {
        var type = Nullable.GetUnderlyingType(targetType) ?? targetType;

        if (value == null || !IsNumberType(value.GetType()) || !IsNumberType(type) || type == typeof(double) || type == typeof(float))
        {
            return false;
        }

        decimal number;

        try
        {
            number = Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (OverflowException)
        {
            // A double beyond the range of decimal fits no type but double and float.
            return true;
        }

        if (type == typeof(decimal))
        {
            return false;
        }

        if (number != decimal.Truncate(number))
        {
            return true;
        }

        var (minimum, maximum) = type switch
        {
            _ when type == typeof(byte)   => (byte.MinValue, byte.MaxValue),
            _ when type == typeof(sbyte)  => (sbyte.MinValue, sbyte.MaxValue),
            _ when type == typeof(short)  => (short.MinValue, short.MaxValue),
            _ when type == typeof(ushort) => (ushort.MinValue, ushort.MaxValue),
            _ when type == typeof(int)    => (int.MinValue, int.MaxValue),
            _ when type == typeof(uint)   => (uint.MinValue, uint.MaxValue),
            _ when type == typeof(long)   => (long.MinValue, (decimal)long.MaxValue),
            _ when type == typeof(ulong)  => (0m, (decimal)ulong.MaxValue),
            _                             => (decimal.MinValue, decimal.MaxValue)
        };

        return number < minimum || number > maximum;
    }

    private static bool IsNumberType(Type type)
        => type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort) || type == typeof(int) || type == typeof(uint)
           || type == typeof(long) || type == typeof(ulong) || type == typeof(decimal) || type == typeof(double) || type == typeof(float);

    /// <summary>
    /// Adds the value to the set, unless it is the marker of a number the type can not hold.
    /// </summary>
    private static void AddMemberTheTypeHolds(HashSet<object> set, object value)
    {
        if (!ReferenceEquals(value, numberTheTypeCannotHold))
        {
            set.Add(value);
        }
    }

    /// <summary>
    /// Whether a bound of a BETWEEN on the column is a number the type of the column can not hold,
    /// so that no filter on the column can be built from the bounds.
    /// </summary>
    private static bool IsBoundTheColumnCannotHold(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column, object low, object high)
    {
        var type = DotnetDataType.GetType(owner, executionOptions, column.DotnetDataType, true);

        return IsNumberTheTypeCannotHold(low, type) || IsNumberTheTypeCannotHold(high, type);
    }

    /// <summary>
    /// Milliseconds in a day, for intervals in days.
    /// </summary>
    private const long MILLISECONDS_PER_DAY = 86_400_000L;

    /// <summary>
    /// Ticks of .NET time in a microsecond: ten, also the base of decimal places.
    /// </summary>
    private const int TicksPerMicrosecond = 10;

    /// <summary>
    /// Nanoseconds in a tick of .NET time.
    /// </summary>
    private const int NanosecondsPerTick = 100;

    /// <summary>
    /// Encoding of a text fetched over HTTP that does not tell its own.
    /// </summary>
    internal const string DEFAULT_HTTP_GET_TEXT_ENCODING = "utf-8";

    /// <summary>
    /// Whether the value is a number.
    /// </summary>
    private static bool IsNumericValue(object value) => value != null && IsNumberType(value.GetType());

    /// <summary>
    /// The value as a decimal, when it is a number that a decimal holds.
    /// </summary>
    internal static bool TryGetDecimal(object value, out decimal result)
    {
        result = 0m;

        if (!IsNumericValue(value))
        {
            return false;
        }

        try
        {
            result = Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);

            return true;
        }
        catch (OverflowException)
        {
            return false;
        }
    }

    /// <summary>
    /// Number of decimal places limited to what a decimal can hold, on either side of the point.
    /// </summary>
    private static int ClampDecimalPlaces(decimal decimalPlaces) => (int)Math.Clamp(decimalPlaces, -28, 28);

    /// <summary>
    /// The type the values of an IN list are compared as: that of the tested value, without null.
    /// </summary>
    private static Type InListTargetType(GlobalState owner, ExecutionOptions executionOptions, ExpressionAndFilter testValueExpression)
    {
        var type = testValueExpression.Expression.Type;

        return Nullable.GetUnderlyingType(type) ?? type;
    }

    /// <summary>
    /// Checks that a function has at least the minimum number of arguments.
    /// </summary>
    private static void CheckParametersMin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, Expression[] expressions, int minimum, string sqlFunctionLowerCase)
        => ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, null, messageCode, expressions, minimum, int.MaxValue, sqlFunctionLowerCase);

    /// <summary>
    /// Checks that an argument of a function lies between the minimum and maximum.
    /// </summary>
    private static void CheckArgumentRange(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string sqlFunction, int argumentPosition, decimal value, decimal minimum, decimal maximum)
    {
        if (value < minimum || value > maximum)
        {
            throw new ValidationException(owner, executionOptions, messageCode, $"Argument {argumentPosition} of {sqlFunction} must lie between {minimum} and {maximum}, not {value}.");
        }
    }

    /// <summary>
    /// Checks that an argument of a function is above zero.
    /// </summary>
    private static void CheckArgumentGreaterThanZero(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string sqlFunction, int argumentPosition, decimal value)
    {
        if (value <= 0)
        {
            throw new ValidationException(owner, executionOptions, messageCode, $"Argument {argumentPosition} of {sqlFunction} must be above zero, not {value}.");
        }
    }

    /// <summary>
    /// The error for a function whose result does not fit its type.
    /// </summary>
    private static ValidationException CreateResultTooLargeException(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string sqlFunction, Exception cause)
        => new(owner, executionOptions, messageCode, $"The result of {sqlFunction} is too large: {cause?.Message}");

    /// <summary>
    /// The one expression of the list, visited.
    /// </summary>
    private void GetExpressionsFromList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.ExpressionContext[] expressions, out ExpressionAndFilter first)
    {
        GetExpressionsFromList(owner, executionOptions, sqlExecutionStep, expressions, 1, out first, out _);
    }

    /// <summary>
    /// The first two expressions of the list, visited; an error when the list does not hold the
    /// expected number of expressions.
    /// </summary>
    private void GetExpressionsFromList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.ExpressionContext[] expressions, int expected, out ExpressionAndFilter first, out ExpressionAndFilter second)
    {
        if (expressions == null || expressions.Length < expected)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql909", $"Expected {expected} expressions instead of {expressions?.Length ?? 0}.");
        }

        first  = VisitExpression(expressions[0]);
        second = expected > 1 ? VisitExpression(expressions[1]) : null;
    }

    /// <summary>
    /// Most filters on one class of equal columns that are compared pair by pair.
    /// </summary>
    private const int MAXIMUM_COMPARED_EXPRESSIONS = 64;

    /// <summary>
    /// Length of a text from which a regular expression search on it is reported as large.
    /// </summary>
    private const int REGEX_LARGE_VALUE_CHARACTERS = 1_000_000;

    /// <summary>
    /// Longest expression text that is compared to find equal expressions.
    /// </summary>
    private const int MAXIMUM_LENGTH_OF_TEXT_TO_COMPARE = 4096;

    /// <summary>
    /// Latest moment a version 7 UUID holds: its time has 48 bits of milliseconds.
    /// </summary>
    private const long UUID_V7_MAXIMUM_UNIX_MILLISECONDS = (1L << 48) - 1;

    /// <summary>
    /// Time an HTTP function waits for an answer when the call gives none.
    /// </summary>
    private const long HTTP_FUNCTION_DEFAULT_TIMEOUT_MS = 100_000L;

    /// <summary>
    /// Compares columns by instance, so that two columns of the same name stay apart.
    /// </summary>
    internal sealed class DatabaseColumnInstanceComparer : IEqualityComparer<DatabaseColumn>
    {
        public static readonly DatabaseColumnInstanceComparer Instance = new();

        public bool Equals(DatabaseColumn x, DatabaseColumn y) => ReferenceEquals(x, y);

        public int GetHashCode(DatabaseColumn obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }

    /// <summary>
    /// e to the power of the value.
    /// </summary>
    public static decimal? Exponent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, decimal value)
    {
        try
        {
            return DecimalMath.DecimalEx.Exp(value);
        }
        catch (OverflowException e)
        {
            throw CreateResultTooLargeException(owner, executionOptions, "itgenttn525", "exp", e);
        }
    }

    /// <summary>
    /// Arc sine in radians of a value between -1 and 1.
    /// </summary>
    public static decimal ArcSine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, decimal value)
    {
        if (value < -1m || value > 1m)
        {
            throw new ValidationException(owner, executionOptions, "itgenttn526", $"The arc sine is only defined from -1 to 1, not for {value}.");
        }

        if (Math.Abs(value) == 1m)
        {
            return Math.Sign(value) * DecimalMath.DecimalEx.Pi / 2;
        }

        return DecimalMath.DecimalEx.ATan(value / DecimalMath.DecimalEx.Sqrt(1 - value * value));
    }

    /// <summary>
    /// Arc cosine in radians of a value between -1 and 1.
    /// </summary>
    public static decimal ArcCosine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, decimal value)
        => DecimalMath.DecimalEx.Pi / 2 - ArcSine(owner, executionOptions, sqlExecutionStep, value);

    /// <summary>
    /// Number of digits after the decimal point of the value as stored.
    /// </summary>
    private static int GetDecimalScale(decimal value) => (decimal.GetBits(value)[3] >> 16) & 0xFF;

    /// <summary>
    /// A constant of an IN list converted to the type the list is compared as; any other
    /// expression as it is.
    /// </summary>
    private static Expression ConvertInListConstant(GlobalState owner, ExecutionOptions executionOptions, Expression expression, Type targetType)
    {
        if (expression is not ConstantExpression { Value: { } value } || value.GetType() == targetType || IsNumberTheTypeCannotHold(value, targetType))
        {
            return expression;
        }

        var converter = TypeUtility.GetTypeConverter(owner, executionOptions, null, targetType, null, null, null);

        return converter == null ? expression : Expression.Constant(converter(value), typeof(object));
    }

    /// <summary>
    /// The type the branches of GREATEST, LEAST and the like give: the widest numeric type by
    /// numericBranchWideningOrder, text, or the one type of all branches.
    /// </summary>
    private static Type GetWidestBranchDataType(IReadOnlyCollection<Type> types)
    {
        if (types.Count == 1)
        {
            return types.First();
        }

        if (types.All(t => t == typeof(string) || t == typeof(char)))
        {
            return typeof(string);
        }

        return types.OrderBy(t => Array.IndexOf(numericBranchWideningOrder, t)).Last();
    }

    /// <summary>
    /// The expressions of a list, visited.
    /// </summary>
    private IEnumerable<ExpressionAndFilter> GetExpressions(DraritixSQL.ExpressionListContext expressionList)
        => expressionList?.expression().Select(VisitExpression) ?? Enumerable.Empty<ExpressionAndFilter>();

    /// <summary>
    /// The texts of the arguments joined; a null argument adds nothing.
    /// </summary>
    private ExpressionAndFilter Concat(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter[] arguments)
    {
        if (arguments.All(a => a.Expression is ConstantExpression))
        {
            var text = string.Concat(arguments.Select(a => DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)a.Expression).Value)));

            return NewConstant(owner, executionOptions, text, typeof(string));
        }

        var call = Expression.Call(stringConcatMethodInfo,
                                   Expression.NewArrayInit(typeof(object), arguments.Select(a => Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, a.Expression, typeof(object)))));

        return new ExpressionAndFilter(owner, executionOptions, call, null, arguments.Any(a => a.UsesField), fieldsUsed: arguments.SelectMany(a => a.FieldsUsed ?? []).Distinct().ToArray());
    }

    /// <summary>
    /// The sum of two whole numbers as a whole number: int when both are int and the sum fits,
    /// else long; false when an operand is no whole number or the sum does not fit a long.
    /// </summary>
    private static bool TryPlusWholeNumbers(object left, object right, out object result)
        => TryWholeNumbers(left, right, (l, r) => checked(l + r), out result);

    private static bool TryMinusWholeNumbers(object left, object right, out object result)
        => TryWholeNumbers(left, right, (l, r) => checked(l - r), out result);

    private static bool TryMultiplyWholeNumbers(object left, object right, out object result)
        => TryWholeNumbers(left, right, (l, r) => checked(l * r), out result);

    private static bool TryWholeNumbers(object left, object right, Func<long, long, long> operation, out object result)
    {
        result = null;

        if (!IsWholeNumber(left) || !IsWholeNumber(right))
        {
            return false;
        }

        long value;

        try
        {
            value = operation(Convert.ToInt64(left, System.Globalization.CultureInfo.InvariantCulture), Convert.ToInt64(right, System.Globalization.CultureInfo.InvariantCulture));
        }
        catch (OverflowException)
        {
            return false;
        }

        result = left is int && right is int && value >= int.MinValue && value <= int.MaxValue ? (int)value : value;

        return true;
    }

    private static bool IsWholeNumber(object value) => value is int or long or short or byte or sbyte or ushort or uint;

    /// <summary>
    /// Range of values between an optional lower and upper bound.
    /// </summary>
    internal readonly record struct ValueRange(object Low, bool LowInclusive, object High, bool HighInclusive);

    /// <summary>
    /// Unit a date is rounded to.
    /// </summary>
    private enum DateBucketUnit
    {
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Quarter,
        Year
    }

    /// <summary>
    /// Condition on the tested column of an IN subquery, to be handed to the subquery.
    /// </summary>
    private sealed record InSubqueryCondition(CompareOperator CompareOperator, object Value, object Value2);

    /// <summary>
    /// Condition in the form used to test whether one condition implies another: a filter, or
    /// conditions joined by one logical operator.
    /// </summary>
    private sealed class ImplicationNode
    {
        public ImplicationNode(SimpleFilter filter)
        {
            Filter = filter;
        }

        public ImplicationNode(Draritix.Data.LogicalOperator logicalOperator, IReadOnlyList<ImplicationNode> children)
        {
            LogicalOperator = logicalOperator;
            Children        = children;
        }

        public SimpleFilter Filter { get; }

        public Draritix.Data.LogicalOperator LogicalOperator { get; }

        public IReadOnlyList<ImplicationNode> Children { get; }
    }

    /// <summary>
    /// A condition as implication operand, and whether NULL rows need care because it holds a
    /// NULL test or a comparison that is not UNKNOWN exactly where a column is NULL.
    /// </summary>
    private sealed record ImplicationOperand(ImplicationNode Positive, bool HasNullTest);

    /// <summary>
    /// Attaches the row, the PSQL variables and the text of the expression to an exception raised
    /// while evaluating a compiled expression; values already attached are kept.
    /// </summary>
    public static void AddExceptionInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception exception, ISparseArray row, ISparseArray pSqlVariableRow, string expressionText)
    {
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-expression-row", row?.ToString());
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-expression-psql-variables", pSqlVariableRow?.ToString());
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-expression-text", expressionText);
    }

    /// <summary>
    /// The type a value of <paramref name="type"/> has once it may be null: a value type becomes
    /// its nullable form, so that int and int? count as one type.
    /// </summary>
    private static Type UnmaterializeType(Type type)
        => IsNotNullableValueType(type) ? typeof(Nullable<>).MakeGenericType(type) : type;

    /// <summary>
    /// Finds a call of a function that needs the rows before the current one: row_number, rank
    /// and dense_rank.
    /// </summary>
    private sealed class PrecedingRowsCallFinder : ExpressionVisitor
    {
        public bool Found { get; private set; }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method == rowNumberMethodInfo || node.Method == rankMethodInfo || node.Method == denseRankMethodInfo)
            {
                Found = true;

                return node;
            }

            return base.VisitMethodCall(node);
        }
    }

    /// <summary>
    /// Joins the node built so far with the next one by the logical operator; a first node stands
    /// alone, and nodes of the same operator are flattened into one.
    /// </summary>
    private static ImplicationNode And(ImplicationNode node, Draritix.Data.LogicalOperator logicalOperator, ImplicationNode next)
    {
        if (node is null)
        {
            return next;
        }

        var children = new List<ImplicationNode>();

        if (node.Children != null && node.LogicalOperator == logicalOperator)
        {
            children.AddRange(node.Children);
        }
        else
        {
            children.Add(node);
        }

        children.Add(next);

        return new ImplicationNode(logicalOperator, children);
    }
}

/// <summary>
/// Data type of a parameter or column as declared: its .NET and database type, length,
/// precision, scale, nullability and the name shown for it.
/// </summary>
public sealed class ParameterSpan
{
    public ParameterSpan(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType, string databaseDataType, int? dataLength, short? precision, short? scale, bool? notNull, string visibleName)
    {
        DotnetDataType   = dotnetDataType;
        DatabaseDataType = databaseDataType;
        DataLength       = dataLength;
        Precision        = precision;
        Scale            = scale;
        NotNull          = notNull;
        VisibleName      = visibleName;
    }

    public string DotnetDataType { get; }

    public string DatabaseDataType { get; }

    public int? DataLength { get; }

    public short? Precision { get; }

    public short? Scale { get; }

    public bool? NotNull { get; }

    public string VisibleName { get; }
}

/// <summary>
/// Makes the statements started inside the scope take the moment given as now, so that time
/// functions of a subquery computed once agree with the rest of the execution; the moment taken
/// before comes back on dispose.
/// </summary>
internal sealed class QueryExecutionTimeScope : IDisposable
{
    private readonly DateTime? previousUtcNow;

    public QueryExecutionTimeScope(DateTime fixedUtcNow)
    {
        previousUtcNow = DateTimeSupport.OverriddenUtcNow;
        DateTimeSupport.OverriddenUtcNow = fixedUtcNow;
    }

    public void Dispose()
    {
        DateTimeSupport.OverriddenUtcNow = previousUtcNow;
    }
}

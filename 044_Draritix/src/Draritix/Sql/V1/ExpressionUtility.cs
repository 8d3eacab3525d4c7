using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Utility for compiling and running SQL: execution hints, the arguments of PSQL package
/// procedures and functions, error message prefixes and row keys.
/// </summary>
public static partial class ExpressionUtility
{
    #region Reflection

    /// <summary>
    /// Same as <see cref="RequireMember{T}"/>.
    /// </summary>
    internal static T A<T>(T? v, string methodOrPropertyName) => RequireMember(v, methodOrPropertyName);

    /// <summary>
    /// Same as <see cref="RequireMember{T}"/>.
    /// </summary>
    internal static T EnsureNotNull<T>(T? v, string methodOrPropertyName) => RequireMember(v, methodOrPropertyName);

    #endregion

    #region Execution hints

    /// <summary>
    /// Converts one child of an <c>executionHints</c> node (one of the hints between the start and
    /// end markers) into its execution hint.
    /// </summary>
    public static ExecutionHint ConvertToExecutionHint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, IParseTree executionHint)
    {
        switch (executionHint)
        {
            case DraritixSQL.LowCostContext:
                return new LowCostExecutionHint();

            case DraritixSQL.MaterializeResultSetContext:
                return new MaterializeResultSetExecutionHint();

            case DraritixSQL.ResultSetOmitWhenEmptyContext:
                return new ResultSetOmitWhenEmptyExecutionHint();

            case DraritixSQL.ResultSetNameContext resultSetName:
                return new ResultSetNameExecutionHint { Name = GetStringConstant(resultSetName.stringConstant()) };

            case DraritixSQL.ResultSetSerializationContext resultSetSerialization:
                return new ResultSetSerializationExecutionHint { Serialization = GetStringConstant(resultSetSerialization.stringConstant()) };

            case DraritixSQL.HttpDiskCacheContext httpDiskCache:
                return new HttpDiskCacheExecutionHint
                       {
                           Retrieve  = GetBooleanConstant(httpDiskCache.booleanConstant(0)) ?? false,
                           Store     = GetBooleanConstant(httpDiskCache.booleanConstant(1)),
                           MaxAgeSec = GetIntegerConstant(owner, executionOptions, httpDiskCache.numericConstant())
                       };

            case DraritixSQL.HttpMemoryCacheContext httpMemoryCache:
                return new HttpMemoryCacheExecutionHint
                       {
                           Retrieve  = GetBooleanConstant(httpMemoryCache.booleanConstant(0)) ?? false,
                           Store     = GetBooleanConstant(httpMemoryCache.booleanConstant(1)),
                           MaxAgeSec = GetIntegerConstant(owner, executionOptions, httpMemoryCache.numericConstant())
                       };

            case DraritixSQL.OdsContext ods:
                // An interval alone also enables the cache; only an explicit false disables it.
                return new OperationalDataStoreExecutionHint { Enabled = ods.booleanConstant().All(b => GetBooleanConstant(b) != false) };

            case DraritixSQL.JoinSetContext joinSet:
                return new JoinSetExecutionHint
                       {
                           JoinAlias  = GetIdentifier(owner, executionOptions, sqlExecutionStep, joinSet.identifier(0)),
                           ColumnName = GetIdentifier(owner, executionOptions, sqlExecutionStep, joinSet.identifier(1)),
                           Enabled    = GetBooleanConstant(joinSet.booleanConstant()) ?? true,
                           MaxItems   = GetIntegerConstant(owner, executionOptions, joinSet.numericConstant())
                       };

            case DraritixSQL.NoJoinSetContext noJoinSet:
                return new NoJoinSetExecutionHint
                       {
                           JoinAlias  = GetIdentifier(owner, executionOptions, sqlExecutionStep, noJoinSet.identifier(0)),
                           ColumnName = GetIdentifier(owner, executionOptions, sqlExecutionStep, noJoinSet.identifier(1)),
                           Enabled    = false
                       };

            case DraritixSQL.JoinParallelizationContext joinParallelization:
                return new JoinParallelizationExecutionHint
                       {
                           JoinAlias = GetIdentifier(owner, executionOptions, sqlExecutionStep, joinParallelization.identifier()),
                           Enabled   = GetBooleanConstant(joinParallelization.booleanConstant()) ?? true,
                           MaxDegree = GetIntegerConstant(owner, executionOptions, joinParallelization.numericConstant())
                       };

            default:
                throw new DraritixSystemException(owner, executionOptions, "itgensql902", $"Unknown execution hint '{executionHint?.GetText()}'.");
        }
    }

    /// <summary>
    /// Same as <see cref="ConvertToExecutionHint"/>.
    /// </summary>
    public static ExecutionHint ParseExecutionHint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, IParseTree executionHint)
        => ConvertToExecutionHint(owner, executionOptions, sqlExecutionStep, manager, executionHint);

    /// <summary>
    /// Same as <see cref="ConvertToExecutionHint"/>.
    /// </summary>
    public static ExecutionHint CreateExecutionHint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, IParseTree executionHint)
        => ConvertToExecutionHint(owner, executionOptions, sqlExecutionStep, manager, executionHint);

    /// <summary>
    /// Same as <see cref="ConvertToExecutionHint"/>.
    /// </summary>
    public static ExecutionHint GetExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, IParseTree executionHint)
        => ConvertToExecutionHint(owner, executionOptions, sqlExecutionStep, manager, executionHint);

    /// <summary>
    /// Same as <see cref="ConvertToExecutionHint"/>.
    /// </summary>
    public static ExecutionHint Parse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, IParseTree executionHint)
        => ConvertToExecutionHint(owner, executionOptions, sqlExecutionStep, manager, executionHint);

    private static string GetIdentifier(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.IdentifierContext identifier)
        => TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, identifier);

    private static bool? GetBooleanConstant(DraritixSQL.BooleanConstantContext booleanConstant)
        => booleanConstant == null ? null : booleanConstant.@true() != null;

    private static int? GetIntegerConstant(GlobalState owner, ExecutionOptions executionOptions, DraritixSQL.NumericConstantContext numericConstant)
    {
        if (numericConstant == null)
        {
            return null;
        }

        if (!decimal.TryParse(numericConstant.GetText(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value != decimal.Truncate(value) || value < int.MinValue || value > int.MaxValue)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql903", $"Whole number expected instead of '{numericConstant.GetText()}'.");
        }

        return (int)value;
    }

    /// <summary>
    /// Text of a string constant: its quoted parts joined, each without its quotes and with a
    /// doubled quote taken as one.
    /// </summary>
    private static string GetStringConstant(DraritixSQL.StringConstantContext stringConstant)
    {
        if (stringConstant == null)
        {
            return null;
        }

        var sb = new StringBuilder();

        for (int i = 0; i < stringConstant.ChildCount; i++)
        {
            var text = stringConstant.GetChild(i).GetText();

            if (text.Length >= 2 && text[0] == '\'' && text[^1] == '\'')
            {
                text = text.Substring(1, text.Length - 2).Replace("''", "'");
            }

            sb.Append(text);
        }

        return sb.ToString();
    }

    #endregion

    #region Arguments

    /// <summary>
    /// The arguments of a call by name as an expression that gives them at run time as a
    /// dictionary of values by name, the form in which package functions and modules take their
    /// arguments; null gives a null dictionary.
    /// </summary>
    public static System.Linq.Expressions.Expression ToSqlArrayExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Dictionary<string, System.Linq.Expressions.Expression> expressions)
    {
        if (expressions == null)
        {
            return System.Linq.Expressions.Expression.Constant(null, typeof(Dictionary<string, object>));
        }

        var constructor = typeof(Dictionary<string, object>).GetConstructor([typeof(IEqualityComparer<string>)]);
        var add         = typeof(Dictionary<string, object>).GetMethod(nameof(Dictionary<string, object>.Add));

        return System.Linq.Expressions.Expression.ListInit(
            System.Linq.Expressions.Expression.New(constructor, System.Linq.Expressions.Expression.Constant(SqlUtility.ColumnNameComparer, typeof(IEqualityComparer<string>))),
            expressions.Select(argument => System.Linq.Expressions.Expression.ElementInit(
                add,
                System.Linq.Expressions.Expression.Constant(argument.Key),
                System.Linq.Expressions.Expression.Convert(argument.Value, typeof(object)))));
    }

    /// <summary>
    /// The arguments of a call by name as an expression of their values by name, as
    /// <see cref="ToSqlArrayExpression"/>.
    /// </summary>
    public static System.Linq.Expressions.Expression ConvertToExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Dictionary<string, System.Linq.Expressions.Expression> expressions)
        => ToSqlArrayExpression(owner, executionOptions, sqlExecutionStep, expressions);

    /// <summary>
    /// Checks that a function or procedure is called with at least <paramref name="min"/> and
    /// at most <paramref name="max"/> arguments.
    /// </summary>
    public static void CheckParametersMinMaxForFunction(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string messageCode, ICollection arguments, int min, int max, string functionName)
    {
        int count = arguments?.Count ?? 0;

        if (count < min || count > max)
        {
            string expected = min == max ? min.ToString(CultureInfo.InvariantCulture) : $"{min} to {max}";

            throw new ValidationException(owner, executionOptions, messageCode, $"'{functionName}' takes {expected} arguments, not {count}.");
        }
    }

    /// <summary>
    /// Value of the argument <paramref name="name"/> (a value, or the expression of a compile-time
    /// builder); null when it is not given, or an error when it is required.
    /// </summary>
    public static T GetParameterByName<T>(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, T> arguments, string name, bool required = false)
    {
        if (arguments != null && arguments.TryGetValue(name, out var value))
        {
            return value;
        }

        if (arguments != null)
        {
            // Argument names are matched without regard to case, as SQL names are.
            foreach (var argument in arguments)
            {
                if (string.Equals(argument.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return argument.Value;
                }
            }
        }

        if (required)
        {
            throw new ValidationException(owner, executionOptions, "itgensql904", $"Missing value for the argument '{name}'.");
        }

        return default;
    }

    /// <summary>
    /// Value of the argument <paramref name="name"/> converted to <typeparamref name="T"/>; the
    /// default of the type when it is not given or null, or an error when it is required.
    /// </summary>
    public static T GetValue<T>(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, object> arguments, string name, bool required)
    {
        var value = GetParameterByName(owner, executionOptions, arguments, name, required);

        if (value == null || value is DBNull)
        {
            if (required)
            {
                throw new ValidationException(owner, executionOptions, "itgensql905", $"The argument '{name}' must have a value.");
            }

            return default;
        }

        if (value is T typed)
        {
            return typed;
        }

        var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

        try
        {
            if (targetType == typeof(string))
            {
                return (T)(object)DataBasicUtility.ConvertToString(owner, executionOptions, value);
            }

            return (T)Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is InvalidCastException or FormatException or OverflowException)
        {
            throw new ValidationException(owner, executionOptions, "itgensql906", $"The value of the argument '{name}' is no {targetType.Name}.");
        }
    }

    public static T GetOptionalArgument<T>(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, object> arguments, string name, bool required)
        => GetValue<T>(owner, executionOptions, arguments, name, required);

    /// <summary>
    /// Text of the optional argument <paramref name="name"/>.
    /// </summary>
    public static string GetStringValue(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, object> arguments, string name)
        => GetValue<string>(owner, executionOptions, arguments, name, false);

    /// <summary>
    /// Text of the required argument <paramref name="name"/>.
    /// </summary>
    public static string StringGetNonOptionalArgument(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, object> arguments, string name)
        => GetValue<string>(owner, executionOptions, arguments, name, true);

    /// <summary>
    /// Same as <see cref="StringGetNonOptionalArgument"/>.
    /// </summary>
    public static string B(GlobalState owner, ExecutionOptions executionOptions, IDictionary<string, object> arguments, string name)
        => StringGetNonOptionalArgument(owner, executionOptions, arguments, name);

    /// <summary>
    /// Row of the trigger variables of the given kind; null when the statement runs outside a
    /// trigger.
    /// </summary>
    public static ISparseArray TryGetTriggerVariableRow(GlobalState owner, ExecutionOptions executionOptions, TriggerVariableType triggerVariableType, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, ISparseArray sourceTriggerRow)
        => triggerVariableType switch
        {
            TriggerVariableType.Old => oldTriggerRow,
            TriggerVariableType.New => newTriggerRow,
            _                       => sourceTriggerRow
        };

    #endregion

    #region Error messages

    /// <summary>
    /// Prefix for an error message about a statement: where it starts in the text.
    /// </summary>
    public static string GetPrefixForErrorMessage(GlobalState owner, ExecutionOptions executionOptions, ParserRuleContext context)
    {
        if (context?.Start == null)
        {
            return string.Empty;
        }

        return $"Line {context.Start.Line}, column {context.Start.Column + 1}: ";
    }

    /// <summary>
    /// The message, preceded by the prefix of the statement it is about.
    /// </summary>
    public static string PrefixForErrorMessage(GlobalState owner, ExecutionOptions executionOptions, ParserRuleContext context, string message)
        => GetPrefixForErrorMessage(owner, executionOptions, context) + message;

    #endregion

    #region Keys of rows

    /// <summary>
    /// Key of all columns of the row, for the rows of set operators.
    /// </summary>
    internal static GroupKey CreateGroupKey(ISparseArray row) => GroupKey.Create(row, null);

    /// <summary>
    /// Key of all columns of the row, each first converted by the converter of its column.
    /// </summary>
    internal static GroupKey CreateConvertedGroupKey(ISparseArray row, Func<object, object>[] converters) => GroupKey.Create(row, null, converters);

    /// <summary>
    /// Text key of the columns of the row in which each value is preceded by its length, so that
    /// no value can be mistaken for a separator.
    /// </summary>
    public static string CreateTextKeyWithLengths(ISparseArray row, int[] columns)
    {
        var sb = new StringBuilder();

        foreach (var column in columns)
        {
            var text = NormalizeTextValue(row[column])?.ToString();

            // A null value has length -1, which tells it apart from an empty text.
            sb.Append(text?.Length ?? -1).Append(':').Append(text).Append(';');
        }

        return sb.ToString();
    }

    /// <summary>
    /// Value as it takes part in a key or a comparison: text without trailing white space, as
    /// SQL compares text, and a character as text.
    /// </summary>
    public static object NormalizeTextValue(object value)
        => value switch
        {
            string s => s.TrimEnd(),
            char c   => c.ToString().TrimEnd(),
            _        => value
        };

    /// <summary>
    /// The rows without duplicates, in the order they first appear.
    /// </summary>
    public static IAsyncEnumerable<ISparseArray> DistinctAsync(GlobalState owner, ExecutionOptions executionOptions, IAsyncEnumerable<ISparseArray> rows)
        => DistinctOfSeveralSourcesAsync(owner, executionOptions, rows, null);

    /// <summary>
    /// The rows of several sources, concatenated, without duplicates; with converters each value
    /// is converted by the converter of its column first, so that values of differing types of
    /// the sources compare alike.
    /// </summary>
    public static async IAsyncEnumerable<ISparseArray> DistinctOfSeveralSourcesAsync(GlobalState owner, ExecutionOptions executionOptions, IAsyncEnumerable<ISparseArray> rows, Func<object, object>[] converters, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var seen = new HashSet<object>();

        await foreach (var row in rows.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            object key = SetOperatorKeyControl.UseTextKeys
                ? CombineColumnValues(row, "!!##%%&&((")
                : CreateConvertedGroupKey(row, converters);

            if (seen.Add(key ?? DBNull.Value))
            {
                yield return row;
            }
        }
    }

    #endregion
}

/*
 * Builds LINQ expression trees that coerce a SQL value to a target CLR type, and turns parsed SQL
 * literals into CLR values. Each expression converter returns input that already has the target
 * type, folds a ConstantExpression at build time through the same DataUtility or DataBasicUtility
 * routine it would call at run time, and lifts a plain value type to its nullable form. Anything
 * else is boxed to object and passed to that routine, using TransformToExpression's shared owner
 * and options parameters. Convert picks a converter by target type, and ConvertToObject rewrites
 * some converter output to avoid boxing twice.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace Draritix.Sql.V1;

/// <summary>
/// Coerces variables.
/// </summary>
public static class Coerce
{
    /// <summary>
    /// Handle on the generic KeepBoxed, closed by ConvertToObject over a nullable's underlying type
    /// with MakeGenericMethod. Like every reflected handle here, a failed lookup makes ThrowIfNull
    /// throw while the class initialises, so the class cannot be used at all rather than failing on
    /// a later call.
    /// </summary>
    static readonly MethodInfo keepBoxedMethodInfo =
        typeof(Coerce).GetMethod("KeepBoxed", BindingFlags.Static | BindingFlags.Public)
            .ThrowIfNull(nameof(keepBoxedMethodInfo));

    /// <summary>
    /// Handle on KeepDecimalBoxed, which ConvertToObject puts in place of a ConvertToDecimal call
    /// whose result is about to be boxed.
    /// </summary>
    static readonly MethodInfo keepDecimalBoxedMethodInfo =
        typeof(Coerce).GetMethod("KeepDecimalBoxed", BindingFlags.Static | BindingFlags.Public)
            .ThrowIfNull(nameof(keepDecimalBoxedMethodInfo));

    /// <summary>
    /// Handle on KeepLongBoxed, swapped in the same way for the ConvertToLong call that
    /// ConvertToInt64 emits.
    /// </summary>
    static readonly MethodInfo keepLongBoxedMethodInfo =
        typeof(Coerce).GetMethod("KeepLongBoxed", BindingFlags.Static | BindingFlags.Public)
            .ThrowIfNull(nameof(keepLongBoxedMethodInfo));

    /// <summary>
    /// Integer types, plain and nullable, that ConvertToDecimal turns into decimal? with a direct
    /// Expression.Convert instead of a DataUtility call. The shortcut is taken only when the result
    /// may be null.
    /// </summary>
    static readonly HashSet<Type> boxedTypes =
    [
        typeof(short),
        typeof(short?),
        typeof(int),
        typeof(int?),
        typeof(long),
        typeof(long?)
    ];

    /// <summary>
    /// Maps each of the eight listed types to the BoxedValues.Of overload whose single parameter is
    /// exactly that type, so ConvertToObject can box such a value through Of. A type added here
    /// needs a matching Of overload, or the lookup fails when the class initialises.
    /// </summary>
    static readonly Dictionary<Type, MethodInfo> boxedValuesOfMethodInfos =
        (new[]
        {
            typeof(bool), typeof(bool?), typeof(int), typeof(int?), typeof(long), typeof(long?),
            typeof(decimal), typeof(decimal?)
        })
        .ToDictionary(c => c,
            c => typeof(BoxedValues).GetMethod("Of", BindingFlags.Static | BindingFlags.Public, null, [c], null)
                .ThrowIfNull("boxedValuesOfMethodInfos"));
    
    /// <summary>
    /// Found by its exact six parameter types, so changing the signature of AddDataToException
    /// makes this lookup throw at class initialisation.
    /// </summary>
    static readonly MethodInfo addDataToExceptionMethodInfo =
        typeof(Coerce).GetMethod(
                "AddDataToException",
                BindingFlags.NonPublic | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(SqlExecutionStep), typeof(Exception), typeof(object), typeof(Type)],
                null)
            .ThrowIfNull("addDataToExceptionMethodInfo");

    /// <summary>
    /// The run-time conversion routines below all take the owner, the execution options and an
    /// object. The emitted calls pass TransformToExpression's shared parameter expressions, so any
    /// lambda compiled from them must declare those same parameters.
    /// </summary>
    static readonly MethodInfo convertToFloatMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToFloat",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToFloatMethodInfo");

    static readonly MethodInfo convertToDoubleMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToDouble",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToDoubleMethodInfo");

    static readonly MethodInfo convertToDecimalMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToDecimal",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToDecimalMethodInfo");

    /// <summary>
    /// Unlike its neighbours, the string routine is looked up on DataBasicUtility.
    /// </summary>
    static readonly MethodInfo convertToStringMethodInfo =
        typeof(DataBasicUtility).GetMethod(
                "ConvertToString",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToStringMethodInfo");

    static readonly MethodInfo convertToCharMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToChar",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToCharMethodInfo");

    static readonly MethodInfo convertToCharArrayMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToCharArray",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToCharArrayMethodInfo");

    /// <summary>
    /// Looked up by the exact name ConvertToByteArr.
    /// </summary>
    static readonly MethodInfo convertToByteArrayMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToByteArr",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToByteArrayMethodInfo");

    static readonly MethodInfo convertToInt16MethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToShort",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToInt16MethodInfo");

    static readonly MethodInfo convertToInt32MethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToInt32",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToInt32MethodInfo");

    /// <summary>
    /// Besides ConvertToInt64, ConvertToObject compares against this handle by reference to
    /// recognise the calls that method emits.
    /// </summary>
    static readonly MethodInfo convertFromObjectToInt64MethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToLong",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertFromObjectToInt64MethodInfo");

    static readonly MethodInfo convertToGuidMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToGuid",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToGuidMethodInfo");

    static readonly MethodInfo convertToDateTimeMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToDateTime",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToDateTimeMethodInfo");

    static readonly MethodInfo convertToBooleanMethodInfo =
        typeof(DataUtility).GetMethod(
                "ConvertToBoolean",
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(GlobalState), typeof(ExecutionOptions), typeof(object)],
                null)
            .ThrowIfNull("convertToBooleanMethodInfo");

    /// <summary>
    /// Parameterless GetValueOrDefault on decimal?, which yields 0 for null; ConvertToDecimal uses
    /// it when the caller needs a plain decimal.
    /// </summary>
    static readonly MethodInfo nullableDecimalGetValueOrDefaultMethodInfo = typeof(decimal?).GetMethod(
            nameof(Nullable<decimal>.GetValueOrDefault),
            Type.EmptyTypes)
        .ThrowIfNull("nullableDecimalGetValueOrDefaultMethodInfo");

    /// <summary>
    /// Same for bool?, yielding false for null; used by ConvertToBoolean when a plain bool is
    /// needed.
    /// </summary>
    static readonly MethodInfo nullableBooleanGetValueOrDefaultMethodInfo = typeof(bool?).GetMethod(
            nameof(Nullable<bool>.GetValueOrDefault),
            Type.EmptyTypes)
        .ThrowIfNull("nullableBooleanGetValueOrDefaultMethodInfo");
    
    /// <summary>
    /// Same for char?, yielding '\0' for null; used by ConvertToChar when a plain char is needed.
    /// </summary>
    static readonly MethodInfo nullableCharGetValueOrDefaultMethodInfo = typeof(char?).GetMethod(
            nameof(Nullable<char>.GetValueOrDefault),
            Type.EmptyTypes)
        .ThrowIfNull("nullableCharGetValueOrDefaultMethodInfo");

    /// <summary>
    /// Maps a runtime type to a lambda that unboxes an object and widens it to double. Each
    /// lambda's cast names the key's own type, so the object must be a box of exactly that type; a
    /// boxed int handed to the long entry makes the unboxing cast throw InvalidCastException.
    /// </summary>
    static readonly Dictionary<Type, Func<object, double>> TypeToDoubleConverter =
        new()
        {
            { typeof(byte), v => (byte)v },
            { typeof(short), v => (short)v },
            { typeof(int), v => (int)v },
            { typeof(long), v => (long)v },
            { typeof(ushort), v => (ushort)v },
            { typeof(uint), v => (uint)v },
            { typeof(float), v => (float)v },
            { typeof(double), v => (double)v }
        };

    /// <summary>
    /// Invariant culture for literal parsing, so "1.5" reads as one and a half whatever the host's
    /// culture is.
    /// </summary>
    static readonly CultureInfo draritixCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Extension applied to each reflection lookup above; a found member is returned as is.
    /// </summary>
    private static T ThrowIfNull<T>(this T v, string c)
    {
        if (v is null)
        {
            // It runs during static initialisation, where no caller state exists, so a fresh
            // GlobalState and default options are built only to construct the exception.
            var owner = GlobalState.ForMethod("ThrowIfNull");
            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "ThrowIfNull");
            throw new DraritixSystemException(owner, executionOptions, "itgensql451", "Missing refected method/property '" + c + "'.");
}
        return v;
    }

    /// <summary>
    /// Converts to a double.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToDouble(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // value must not be null, since its Type is read without a check. An expression that is
        // already double? is returned untouched.
        if (value.Type == typeof(double?))
            return value;

        // A constant is converted now, while the tree is built, by the same routine the run-time
        // call would use, so the tree holds a typed double? constant instead of a call.
        if (value is ConstantExpression constant)
            return Expression.Constant(
                (DataUtility.ConvertToDouble(owner, executionOptions, constant.Value)),
                typeof(double?));

        // A plain double only needs lifting to double?; no call is emitted.
        if (value.Type == typeof(double))
            return Expression.Convert(value, typeof(double?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        // Any other type is converted at run time. Value types were boxed just above because the
        // routine's parameter is object, and the node's type is that routine's return type.
        return Expression.Call(
            convertToDoubleMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Converts to a float.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    [return: NotNullIfNotNull("value")]
    public static Expression? ConvertToFloat(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression? value)
    {
        // Float counterpart of ConvertToDouble; unlike it, a null expression is accepted and
        // handed back as null.
        if (value is null)
        {
            return value;
        }

        if (value.Type == typeof(float?))
            return value;

        // Folded at build time to a float? constant by the same routine used at run time.
        if (value is ConstantExpression constant)
            return Expression.Constant(
                (DataUtility.ConvertToFloat(owner, executionOptions, constant.Value)),
                typeof(float?));

        if (value.Type == typeof(float))
            return Expression.Convert(value, typeof(float?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToFloatMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }
    
    
    /// <summary>
    /// Converts to an object.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>    
    [return: NotNullIfNotNull("value")]
    public static Expression? ConvertToObject(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression? value)
    {
        // A null input yields null, matching the NotNullIfNotNull contract on the return.
        if (value is null)
        {
            return null;
        }

        if (value.Type != typeof(object))
        {
            // Matches a plain unboxing such as Convert(objectParameter, int?) with no user
            // conversion method. Boxing it again would unbox then rebox, so the original object
            // operand is reused.
            if (value is UnaryExpression unaryValue &&
                unaryValue.NodeType == ExpressionType.Convert &&
                unaryValue.Method is null &&
                unaryValue.Operand.Type == typeof(object))
            {
                // Only a nullable target qualifies. Convert(obj, int?) becomes
                // KeepBoxed<int>(obj), while Convert(obj, int) falls through to the checks below.
                var underlyingType = Nullable.GetUnderlyingType(value.Type);

                if (underlyingType is not null)
                {
                    return Expression.Call(
                        keepBoxedMethodInfo.MakeGenericMethod(underlyingType),
                        unaryValue.Operand);
                }
            }

            // Matches the call that ConvertToDecimal or ConvertToInt64 emits on an object
            // argument. The same three arguments are passed to KeepDecimalBoxed or KeepLongBoxed,
            // so an object already holding a decimal or long is returned without converting.
            if (value is MethodCallExpression mce &&
                mce.Arguments.Count == 3 &&
                mce.Arguments[2].Type == typeof(object) &&
                (mce.Method == convertToDecimalMethodInfo || mce.Method == convertFromObjectToInt64MethodInfo))
            {
                return Expression.Call(
                    mce.Method == convertToDecimalMethodInfo ? keepDecimalBoxedMethodInfo : keepLongBoxedMethodInfo,
                    mce.Arguments[0],
                    mce.Arguments[1],
                    mce.Arguments[2]);
            }

            // bool, int, long and decimal, plain or nullable, are boxed through BoxedValues.Of
            // rather than a bare Convert.
            if (boxedValuesOfMethodInfos.TryGetValue(value.Type, out var boxedValuesOfMethodInfo))
            {
                return Expression.Call(boxedValuesOfMethodInfo, value);
            }
            
            // Everything else, value or reference type, gets a plain Convert to object. An
            // expression already typed object skips the whole block and is returned as is.
            value = Expression.Convert(value, typeof(object));
        }

        return value;
    }
    
    /// <summary>
    /// Keeps knowledge the boxed value is a boxed / nullable value type.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <typeparam name="T">Type of boxed value type.</typeparam>
    /// <returns>Converted value.</returns>
    public static object? KeepBoxed<T>(
        object? value)
        where T: struct
    {
        // A null, or an object whose runtime type is exactly T, is returned as the same reference,
        // with no new box.
        if (value is null || value.GetType() == typeof(T))
        {
            return value;
        }

        // Any other object goes through a cast to T?, and the result is boxed again as the return
        // value.
        return (T?)value;
    }
    
    /// <summary>
    /// Keeps knowledge the boxed value is a boxed / nullable value type.
    /// </summary>
    /// <param name="owner">State owner.</param>
    /// <param name="executionOptions">The active execution opions.</param>
    /// <param name="value">Value to convert.</param>
    /// <returns>Converted value.</returns>
    public static object? KeepDecimalBoxed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object? value)
    {
        // An object that already holds a decimal is returned as the same box.
        if (value is decimal)
        {
            return value;
        }

        // Otherwise the object is converted with DataUtility.ConvertToDecimal and the decimal?
        // result is boxed through BoxedValues.Of, which has a decimal? overload.
        return BoxedValues.Of(DataUtility.ConvertToDecimal(owner, executionOptions, value));
    }
    
    /// <summary>
    /// Keeps knowledge the boxed value is a boxed / nullable value type.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="executionOptions">The active execution opions.</param>
    /// <param name="value">Value to convert.</param>
    /// <returns>Converted value.</returns>
    public static object? KeepLongBoxed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object? value)
    {
        // An object that already holds a long is returned as the same box; anything else is
        // converted with DataUtility.ConvertToLong and boxed through BoxedValues.Of.
        if (value is long)
        {
            return value;
        }

        return BoxedValues.Of(DataUtility.ConvertToLong(owner, executionOptions, value));
    }

    /// <summary>
    /// Converts to a decimal.
    /// </summary>
    /// <param name="owner">State owner.</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="mayBeNull">True if and only if the conversion may lead to a null value.</param>
    /// <returns>Converted value.</returns>
    [return: NotNullIfNotNull("value")]
    public static Expression? ConvertToDecimal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, Expression? value,
        bool mayBeNull = true,
        ParserRuleContext? context = null)
    {
        // mayBeNull picks the result type: true gives decimal?, false gives plain decimal and adds
        // a null check that throws.
        if(value is null)
        {
            return value;
        }
        
        // Input already of the requested type, decimal? or decimal, needs no work.
        if (mayBeNull && value.Type == typeof(decimal?))
            return value;

        if (!mayBeNull && value.Type == typeof(decimal))
            return value;

        // A constant is converted while the tree is built. With mayBeNull false, a constant that
        // converts to null is rejected at once with a ValidationException carrying the statement
        // position from context.
        if (value is ConstantExpression constant)
        {
            var convertedValue= DataUtility.ConvertToDecimal(owner, executionOptions, constant.Value);

            if (mayBeNull)
            {
                return Expression.Constant(
                    convertedValue,
                    typeof(decimal?));
            }
            else
            {
                // Raised at build time, so the statement fails before any row is processed.
                if (!convertedValue.HasValue)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgensql166",
                        (Helpers.Translations.GetTranslationOfKey(
                                owner, executionOptions, "fenladex_sql_sql166_user_message")
                            .AddContext(context)));
                }

                return Expression.Constant(
                    convertedValue.Value,
                    typeof(decimal));
            }
        }

        // Lifting: decimal becomes decimal? only when null is allowed; with mayBeNull false,
        // decimal already returned above.
        if (mayBeNull && value.Type == typeof(decimal))
            return Expression.Convert(value, typeof(decimal?));

        // short, int and long, plain or nullable, convert straight to decimal? with a numeric
        // Convert. For example, an int column expression becomes Convert(x, decimal?). When
        // mayBeNull is false these types take the run-time routine instead.
        if (mayBeNull && boxedTypes.Contains(value.Type))
            return Expression.Convert(value, typeof(decimal?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        // Nullable result: the routine's decimal? return is used directly.
        if (mayBeNull)
        {
            return Expression.Call(
                convertToDecimalMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                value);
        }

        // For a plain decimal, the routine's result is unwrapped with GetValueOrDefault, so a
        // non-null input that converts to null yields 0 and does not throw.
        Expression result = Expression.Call(
            Expression.Call(
                convertToDecimalMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                value),
            nullableDecimalGetValueOrDefaultMethodInfo);

        // Only a null input throws, with an exception built at run time by
        // CreateSqlExpressionError. The value expression sits in both the test and the call, so it
        // runs once for the test and once more when not null; ConvertToBoolean holds its value in
        // a variable instead.
        return Expression.Condition(
            Expression.Equal(value, Expression.Constant(null, value.Type)),
            Expression.Throw(
                sqlExecutionStep.CreateSqlExpressionError(
                    "itgensql167",
                    (Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql167_user_message")
                        .AddContext(context))),
            result.Type),
            result);
    }

    /// <summary>
    /// Converts to a string.
    /// </summary>
    /// <param name="owner">State owner.</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // value must not be null. A string expression is returned untouched; there is no lifting
        // step because string is a reference type.
        if (value.Type == typeof(string))
            return value;

        // Constants become string constants at build time through
        // DataBasicUtility.ConvertToString.
        if (value is ConstantExpression constant)
            return Expression.Constant(
                (DataBasicUtility.ConvertToString(owner, executionOptions, constant.Value)),
                typeof(string));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToStringMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Converts to a char array.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToCharArray(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // char[] input is returned untouched; constants are folded below, and all other input is
        // converted by DataUtility.ConvertToCharArray at run time.
        if (value.Type == typeof(char[]))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                (DataUtility.ConvertToCharArray(owner, executionOptions, constant.Value)),
                typeof(char[]));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToCharArrayMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Converts to a byte array.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToByteArray(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // byte[] input is returned untouched; other input is folded or converted by
        // DataUtility.ConvertToByteArr, the same routine at build time and at run time.
        if (value.Type == typeof(byte[]))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                (DataUtility.ConvertToByteArr(owner, executionOptions, constant.Value)),
                typeof(byte[]));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToByteArrayMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Converts to a boolean.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="mayBeNull">True if and only if the conversion may lead to a null value.</param>
    /// <returns>Converted value.</returns>
    [return: NotNullIfNotNull("value")]
    public static Expression? ConvertToBoolean(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, Expression? value,
        bool mayBeNull = true,
        ParserRuleContext? context = null)
    {
        if(value is null)
        {
            return value;
        }
        
        // Mirrors ConvertToDecimal: mayBeNull true gives bool?, false gives bool with a run-time
        // null check.
        if (mayBeNull && value.Type == typeof(bool?))
            return value;

        if (!mayBeNull && value.Type == typeof(bool))
            return value;

        if (value is ConstantExpression constant)
        {
            // Folded at build time. When null is not allowed, a null result raises a
            // ValidationException with the statement position.
            var convertedValue =  DataUtility.ConvertToBoolean(owner, executionOptions, constant.Value);

            if (mayBeNull)
            {
                return Expression.Constant(
                    (convertedValue),
                    typeof(bool?));
            }
            else
            {
                if (!convertedValue.HasValue)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgensql259",
                        (Helpers.Translations.GetTranslationOfKey(
                                owner, executionOptions, "fenladex_sql_sql259_user_message")
                            .AddContext(context)));
                }

                // The bool? result is known to hold a value here, so the constant holds a boxed
                // bool typed as bool.
                return Expression.Constant(
                    convertedValue,
                    typeof(bool));
            }
        }

        // A plain bool only needs lifting when null is allowed.
        if (mayBeNull && value.Type == typeof(bool))
            return Expression.Convert(value, typeof(bool?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        // Nullable result: the routine's bool? return is used directly.
        if (mayBeNull)
        {
            return Expression.Call(
                convertToBooleanMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                value);
        }
        
        // Weird fact: Blazor Argument Exception 'Variable v of type System.Object cannot be used for return type System.Boolean'.
        
        var valueVariable = Expression.Variable(value.Type, "v");

        // The converter reads v rather than the original expression, so the value is computed only
        // once, in the Assign of the block below.
        Expression result = Expression.Call(
            Expression.Call(
                convertToBooleanMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                valueVariable),
            nullableBooleanGetValueOrDefaultMethodInfo);

        // Assigns the value to v, then tests v for null. The throw branch ends with a false
        // constant so both branches of the Condition have type bool. A non-null value that
        // converts to null yields false through GetValueOrDefault.
        return Expression.Block(
            new[] { valueVariable },
            Expression.Assign(valueVariable, value),
            Expression.Condition(
                Expression.Equal(valueVariable, Expression.Constant(null, valueVariable.Type)),
                Expression.Block(
                    Expression.Throw(
                        sqlExecutionStep.CreateSqlExpressionError(
                            "itgensql260",
                            (Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql260_user_message")
                                .AddContext(context)))),
                    Expression.Constant(false, typeof(bool))),
                result));
    }

    /// <summary>
    /// Creates an expression that creates a validation exception at run time.
    /// </summary>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="code">Error code.</param>
    /// <param name="message">Error message.</param>
    /// <returns>Expression creating the exception.</returns>
    internal static Expression CreateSqlExpressionError(
        this SqlExecutionStep sqlExecutionStep,
        string code,
        string message)
    {
        // Emits a call to PSqlParser.CreateValidationException instead of building the exception
        // now, so an exception object exists only when the throwing branch runs. The step, code
        // and message are embedded as constants; the message is translated at build time. The last
        // two arguments are always null.
        return Expression.Call(
            typeof(PSqlParser).GetMethod(nameof(PSqlParser.CreateValidationException), BindingFlags.Public | BindingFlags.Static),
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            Expression.Constant(sqlExecutionStep, typeof(SqlExecutionStep)),
            Expression.Constant(code, typeof(string)),
            Expression.Constant(message, typeof(string)),
            Expression.Constant(null, typeof(string)),
            Expression.Constant(null, typeof(string)));
    }

    /// <summary>
    /// Adds the position in the statement to a message.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="context">Position in the statement.</param>
    /// <returns>Message with position.</returns>
    private static string AddContext(
        this string message,
        ParserRuleContext? context)
    {
        // Without a parse context the message is returned unchanged.
        if (context is null)
        {
            return message;
        }

        return message
            + " (line "
            + context.Start.Line.ToString(CultureInfo.InvariantCulture)
            + ", column "
            + context.Start.Column.ToString(CultureInfo.InvariantCulture)
            + ")";
    }

    static void AddDataToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Exception ex,
        object? expr,
                Type t)
    {
        // Records the conversion input and the target type in the exception's Data under two fixed
        // keys, using AddOrKeepUntyped.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-coerce-faulting-conversion-expr", expr);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-coerce-faulting-conversion-to-type", t);
    }

    /// <summary>
    /// Converts a string constant to a string.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static string? ConvertToString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        StringConstantContext? context)
    {
        // A missing context yields null; otherwise the string-or-char pieces go to the list
        // overload.
        if (context is null)
        {
            return null;
        }

        return ConvertToString(
            owner,
            executionOptions,
            sqlExecutionStep,
            context.stringOrChar());
    }

    /// <summary>
    /// Converts a string literal to a string.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static string? ConvertToString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        StringLiteralContext? context)
    {
        // Same delegation for a string literal context; null in gives null out.
        if (context is null)
        {
            return null;
        }

        return ConvertToString(
            owner,
            executionOptions,
            sqlExecutionStep,
            context.stringOrChar());
    }

    /// <summary>
    /// Converts a literal series.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static string? ConvertToString(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IReadOnlyList<StringOrCharContext> strings)
    {
        // Several adjacent pieces are joined in order. A piece that yields null adds nothing,
        // because StringBuilder.Append ignores a null string.
        if (strings.Count > 1)
        {
            // Assume simple concatenation exists of string constants.

            var result = new StringBuilder(128);

            foreach (var r in strings)
            {
                result.Append(ConvertToString(owner, executionOptions, sqlExecutionStep, r));
            }

            // If every piece was empty or null, the joined result is null, not an empty string.
            if (result.Length == 0)
            {
                return null;
            }

            return result.ToString();
        }
            
        // With exactly one piece, that piece alone is converted. A list with no entries also
        // reaches strings[0], which throws.
        return ConvertToString(
            owner,
            executionOptions,
            sqlExecutionStep,
            strings[0]);
    }

    /// <summary>
    /// Converts a string or a character to a string.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    private static string? ConvertToString(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            StringOrCharContext context)
    {
        // Quoted string token: the text still includes its surrounding quote characters.
        if (context.STRING_C() is not null)
        {
            var value = context.GetText();

            // Empty token text yields null.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // The first character is taken as the quote character, and the first and last
            // characters are dropped. For 'it''s' this gives it''s.
            var q = value[0];
            value = value.Substring(1, value.Length - 2);

            // SQL-92 double single quotes.
            value = value.Replace($"{q}{q}", $"{q}");

            // An empty literal such as '' yields null, not an empty string.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // Equal literals share one interned string instance.
            value = string.Intern(value);
            return value;
        }

        // Character given by number: the integer's bytes, most significant first with leading zero
        // bytes dropped, are decoded as UTF-8.
        if (context.idx is not null)
        {
            // Convert.ToInt32 throws on text that is not a valid Int32, so a number beyond Int32's
            // range fails here.
            var integerValue = System.Convert.ToInt32(context.idx.Text);

            // Convert integer to byte array in big-endian order.

            var bytes = BitConverter.GetBytes(integerValue);

            // BitConverter uses the host's byte order. The Reverse yields most-significant-first
            // order only on a little-endian host.
            Array.Reverse(bytes);

            var begin = 0;

            // For 65 the reversed bytes are 0,0,0,65, so begin stops at 3 and only the byte 65 is
            // decoded, giving "A". For 0, every byte is zero and begin reaches 4.
            while (begin < bytes.Length && bytes[begin] == 0)
            {
                begin++;
            }

            var encoding = EncodingUtility.Utf8NoBom;

            // Decodes the remaining bytes with UTF-8 without a byte order mark; invalid sequences
            // come out as the replacement character U+FFFD.
            var chars = encoding.GetChars(bytes, begin, bytes.Length - begin);

            // Nothing to decode, as for 0, yields null.
            if (chars.Length == 0)
            {
                return null;
            }

            // If any decoded character is U+FFFD, the result is that character alone, so a partly
            // invalid sequence never yields a valid-looking character.
            foreach (var c in chars)
            {
                if (c == '�') // 65533 in decimal
                {
                    return '�'.ToString();
                }
            }

            // Only the first decoded character is kept. Bytes that decode to two characters lose
            // the second.
            return chars[0]
                .ToString();
        }

        // A context with neither a quoted string nor a number is reported as a system error.
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql487",
            "Unexpected string type.");
    }

    /// <summary>
    /// Converts a numeric constant to an decimal value.
    /// </summary>
    /// <param name="context">Has valid values.</param>
    /// <returns>Converted value.</returns>
    [return: NotNullIfNotNull("context")]
    public static decimal? ConvertToDecimal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, NumericConstantContext? context,
        bool mayBeNull = true)
    {
        // A missing literal yields null when allowed; otherwise a ValidationException is raised.
        if (context is null)
        {
            if (mayBeNull)
            {
                return null;
            }

            throw new ValidationException(
                owner,
                executionOptions,
                "itgensql168",
                (Helpers.Translations.GetTranslationOfKey(
                    owner, executionOptions, "fenladex_sql_sql168_user_message")));
        }

        decimal result;

        // Exactly one of pi, d, i or e is expected to be set. Pi yields a fixed decimal built from
        // a numeric literal.
        if (context.pi is not null)
        {
            result =  (decimal)3.1415926535897_9323846264338_3279;
        }
        else if (context.d is not null)
        {
            // Decimal and integer literals both use ParseDecimal. Values outside decimal's range
            // become a range error there rather than an OverflowException.
            result = ParseDecimal(owner, executionOptions, context.d.Text);
        }
        else if (context.i is not null)
        {
            result = ParseDecimal(owner, executionOptions, context.i.Text);
        }
        else
        {
            // Scientific notation: the text must contain e or E, or the Substring calls below
            // throw.
            var text = context.e.Text;

            // 1.2E-3, 1.2e-3.
            var idxE = text.IndexOf('e');

            if (idxE < 0)
                idxE = text.IndexOf('E');

            // For "1.2E-3", idxE is 3, so the mantissa is "1.2" and the exponent text is "-3".
            var textNumber = text.Substring(0, idxE);
            var textExponent = text.Substring(idxE + 1);

            try
            {
                result = decimal.Parse(textNumber, draritixCulture);

                int exponentSign;

                // A leading sign is removed from the exponent text and kept in exponentSign;
                // without a sign the exponent counts as positive.
                if (textExponent.StartsWith("-"))
                {
                    exponentSign = -1;
                    textExponent = textExponent.Substring(1);
                }
                else if (textExponent.StartsWith("+"))
                {
                    exponentSign = 1;
                    textExponent = textExponent.Substring(1);
                }
                else
                {
                    exponentSign = 1;
                }

                // int.Parse raises FormatException on a malformed exponent, and the catch below
                // does not handle that.
                var exponent = int.Parse(textExponent, draritixCulture);

                // Math.Pow works in double and the result is converted to decimal. For "1.2E-3",
                // 10 to the power -3 gives 0.001, and 1.2 times 0.001 gives 0.0012. A power beyond
                // decimal's range overflows in Convert.ToDecimal.
                result *= System.Convert.ToDecimal(Math.Pow(10, exponentSign * exponent));
}
            catch (OverflowException ofe)
            {
                // Overflow from the mantissa, the power or the product becomes a range error that
                // quotes the original literal text.
                throw RangeException(owner, executionOptions, "itgensql895", text, ofe);
            }
        }

        return result;
    }

    private static decimal ParseDecimal(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        // NumberStyles.Number with the invariant culture accepts leading or trailing spaces, a
        // leading sign, comma thousands separators and a dot decimal point, but no exponent.
        if (decimal.TryParse(
                value,
                NumberStyles.Number,
                draritixCulture,
                out var primary))
        {
            return primary;
        }

        // Any failed parse, bad format or out of range, is reported as the same range error, with
        // no inner exception.
        throw RangeException(owner, executionOptions, "itgensql894", value, null);
    }

    private static DraritixSqlException RangeException(GlobalState owner, ExecutionOptions executionOptions,
        string idx, string text, Exception? innerException)
    {
        // The exception is built here and returned; callers throw it. The message quotes the text
        // after CutOutWithEllipsis(100). The hint shows decimal's bounds: all 96 mantissa bits set
        // with scale 0 gives decimal.MinValue when negative and decimal.MaxValue when not.
        return new DraritixSqlException(
            owner,
            executionOptions,
            idx,
            ($"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_num_range_msg_par1").FormatSafe(text.CutOutWithEllipsis(100))}"),
            ($"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_num_range_hint_par2").FormatSafe(new decimal(-1, -1, -1, true, 0), new decimal(-1, -1, -1, false, 0))}"),
            null, null, innerException);
    }

    /// <summary>
    /// Converts a boolean constant to an boolean value.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="context">Has valid values.</param>
    /// <returns>Converted value.</returns>
    public static bool? ConvertToBoolean(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        BooleanConstantContext? context)
    {
        // Null context gives null; otherwise the result is true exactly when the true keyword is
        // present, so any other form reads as false.
        if (context is null)
        {
            return null;
        }

        return context.@true() is not null;
    }

    /// <summary>
    /// Converts to a char.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="mayBeNull">True if and only if the conversion may lead to a null value.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToChar(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, Expression value,
        bool mayBeNull = true)
    {
        // Follows ConvertToDecimal: mayBeNull true gives char?, false gives char. value must not
        // be null.
        if (mayBeNull && value.Type == typeof(char?))
            return value;

        if (!mayBeNull && value.Type == typeof(char))
            return value;

        // Folded at build time. When null is not allowed, a null result raises a
        // ValidationException; unlike the decimal and boolean versions, it has no statement
        // position.
        if (value is ConstantExpression constant)
        {
            var convertedValue = DataUtility.ConvertToChar(owner, executionOptions, constant.Value);

            if (mayBeNull)
            {
                return Expression.Constant(
                    convertedValue,
                    typeof(char?));
            }
            else
            {
                if (!convertedValue.HasValue)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgensql269",
                        (Helpers.Translations.GetTranslationOfKey(
                            owner, executionOptions, "fenladex_sql_sql269_user_message")));
                }

                return Expression.Constant(
                    convertedValue.Value,
                    typeof(char));
            }
        }


        // A plain char only needs lifting when null is allowed.
        if (mayBeNull && value.Type == typeof(char))
            return Expression.Convert(value, typeof(char?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        if (mayBeNull)
        {
            Expression result = Expression.Call(
                convertToCharMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                value);

            return result;
        }

        // For a plain char, a non-null input that converts to null yields '\0' through
        // GetValueOrDefault.
        Expression result2 = Expression.Call(
            Expression.Call(
                convertToCharMethodInfo,
                TransformToExpression.OwnerParameterExpression,
                TransformToExpression.ExecutionOptionsParameterExpression,
                value),
            nullableCharGetValueOrDefaultMethodInfo);

        // A null input throws at run time. As in ConvertToDecimal, the value expression appears in
        // both the test and the call.
        return Expression.Condition(
            Expression.Equal(value, Expression.Constant(null, value.Type)),
            Expression.Throw(
                sqlExecutionStep.CreateSqlExpressionError(
                    "itgensql270",
                    (Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql270_user_message"))),
            result2.Type),
            result2);
    }
    
    /// <summary>
    /// Converts to an dateTime.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToDateTime(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // DateTime? input is returned untouched. Constants fold to a DateTime? constant, DateTime
        // is lifted, and anything else calls DataUtility.ConvertToDateTime at run time.
        if (value.Type == typeof(DateTime?))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                DataUtility.ConvertToDateTime(owner, executionOptions, constant.Value),
                typeof(DateTime?));

        if (value.Type == typeof(DateTime))
            return Expression.Convert(value, typeof(DateTime?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToDateTimeMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }
    
    
    /// <summary>
    /// Converts to an int16.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToInt16(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // short? input is returned untouched. Constants fold, short is lifted, and the rest calls
        // DataUtility.ConvertToShort.
        if (value.Type == typeof(short?))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                DataUtility.ConvertToShort(owner, executionOptions, constant.Value),
                typeof(short?));

        if (value.Type == typeof(short))
            return Expression.Convert(value, typeof(short?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToInt16MethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }
    
    /// <summary>
    /// Converts a decimal constant to an int16 value.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="manager">Provider manager with data.</param>
    /// <param name="context">Has valid values.</param>
    /// <returns>Converted value.</returns>
    public static short? ConvertToInt16(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, NumericConstantContext context)
    {
        // The literal is first parsed into decimal? with the default mayBeNull of true, so a null
        // context reaches ConvertToShort as null. The decimal is then narrowed by
        // DataUtility.ConvertToShort.
        return DataUtility.ConvertToShort(
            owner,
            executionOptions,
            ConvertToDecimal(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager, context));
    }

    /// <summary>
    /// Converts to an int32.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToInt32(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // int? input is returned untouched. Constants fold, int is lifted, and the rest calls
        // DataUtility.ConvertToInt32.
        if (value.Type == typeof(int?))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                DataUtility.ConvertToInt32(owner, executionOptions, constant.Value),
                typeof(int?));

        if (value.Type == typeof(int))
            return Expression.Convert(value, typeof(int?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToInt32MethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Converts a decimal constant to an int32 value.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="manager">Provider manager with data.</param>
    /// <param name="context">Has valid values.</param>
    /// <returns>Converted value.</returns>
    public static int? ConvertToInt32(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, NumericConstantContext context)
    {
        // Parses the literal as decimal? and narrows it with DataUtility.ConvertToInt32; the
        // literal is never parsed directly as an integer.
        return DataUtility.ConvertToInt32(
            owner,
            executionOptions,
            ConvertToDecimal(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager, context));
    }

    /// <summary>
    /// Converts to an int64.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToInt64(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // long? input is returned untouched. Constants fold, long is lifted, and the rest calls
        // DataUtility.ConvertToLong.
        if (value.Type == typeof(long?))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                DataUtility.ConvertToLong(owner, executionOptions, constant.Value),
                typeof(long?));

        if (value.Type == typeof(long))
            return Expression.Convert(value, typeof(long?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        // ConvertToObject recognises this exact call shape and replaces it with KeepLongBoxed when
        // the result is boxed next.
        return Expression.Call(
            convertFromObjectToInt64MethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Converts a long constant to an int64 value.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="manager">Provider manager with data.</param>
    /// <param name="context">Has valid values.</param>
    /// <returns>Converted value.</returns>
    public static long? ConvertToInt64(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, NumericConstantContext context)
    {
        // Parses the literal as decimal? and narrows it with DataUtility.ConvertToLong.
        return DataUtility.ConvertToLong(
            owner,
            executionOptions,
            ConvertToDecimal(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager, context));
    }
    
    /// <summary>
    /// Converts to a Guid.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <returns>Converted value.</returns>
    public static Expression ConvertToGuid(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Expression value)
    {
        // Guid? input is returned untouched. Constants fold, Guid is lifted, and the rest calls
        // DataUtility.ConvertToGuid.
        if (value.Type == typeof(Guid?))
            return value;

        if (value is ConstantExpression constant)
            return Expression.Constant(
                DataUtility.ConvertToGuid(owner, executionOptions, constant.Value),
                typeof(Guid?));

        if (value.Type == typeof(Guid))
            return Expression.Convert(value, typeof(Guid?));

        // https://stackoverflow.com/questions/45790431/invoking-method-on-unknown-type-at-compile-time
        // Value types undergo boxing very often when passed to a method with parameter of type object

        if (value.Type.IsValueType)
            value = Expression.Convert(value, typeof(object));

        return Expression.Call(
            convertToGuidMethodInfo,
            TransformToExpression.OwnerParameterExpression,
            TransformToExpression.ExecutionOptionsParameterExpression,
            value);
    }

    /// <summary>
    /// Checks whether the type is numeric
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="executionOptions">The active execution options.</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="type">Type to check.</param>
    /// <returns>True if and only if the type is numeric.</returns>
    public static bool IsNumericType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Type type)
    {
        // Delegates straight to DataUtility; the step argument is not used.
        return DataUtility.IsNumericType(owner, executionOptions, type);
    }

    /// <summary>
    /// Coerces an expression to the specified type.
    ///
    /// This conversion also changes a termination-expression to the type of the expression.
    /// </summary>
    /// <param name="owner">State owner</param>
    [return: NotNullIfNotNull("expression")]
    public static Expression? Convert(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, Expression? expression, Type type)
    {
        // Same as the overload below, with the null-state flag discarded.
        return Convert(owner, executionOptions, sqlExecutionStep, manager, expression, type, out _);
    }

    /// <summary>
    /// Coerces an expression to the specified type.
    ///
    /// This conversion also changes a termination-expression to the type of the expression.
    /// </summary>
    /// <param name="owner">State owner</param>
    [return: NotNullIfNotNull("expression")]
    public static Expression? Convert(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, Expression? expression, Type type,
        out bool? isNullExpression)
    {
        // A null expression yields null, and the null state is reported as unknown.
        if (expression is null)
        {
            isNullExpression = null;
            return expression;
        }

        Expression? result;

        // If the expression already has the target type, or no target type is given, it is
        // returned unchanged.
        if (expression.Type == type)
            result = expression;
        else if (type is null)
            result = expression;
        else if (type.IsValueType)
        {
            // decimal, bool and char targets go to converters called with the default mayBeNull of
            // true. A plain target such as decimal therefore usually gets decimal?: an int
            // expression targeted at decimal becomes Convert(x, decimal?). Only an expression
            // already of exactly the target type keeps the plain type.
            if (type == typeof(decimal) || type == typeof(decimal?))
                result = ConvertToDecimal(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    manager, expression);
            else if (type == typeof(float) || type == typeof(float?))
                result = ConvertToFloat(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(double) || type == typeof(double?))
                result = ConvertToDouble(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(short) || type == typeof(short?))
                result = ConvertToInt16(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(int) || type == typeof(int?))
                result = ConvertToInt32(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(long) || type == typeof(long?))
                result = ConvertToInt64(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(DateTime) || type == typeof(DateTime?))
                result = ConvertToDateTime(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(Guid) || type == typeof(Guid?))
                result = ConvertToGuid(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expression);
            else if (type == typeof(bool) || type == typeof(bool?))
                result = ConvertToBoolean(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    manager, expression);
            else if (type == typeof(char) || type == typeof(char?))
                result = ConvertToChar(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    manager, expression);
            else
            {
                // Other value types, such as byte or an enum, are lifted to their nullable form
                // and converted with a plain Expression.Convert, which throws at build time if no
                // conversion exists.
                if (Nullable.GetUnderlyingType(type) is null)
                {
                    type = typeof(Nullable<>).MakeGenericType(type);
                    result = Expression.Convert(expression, type);
                }
                else
                {
                    result = Expression.Convert(expression, type);
                }
            }
        }
        else if (type == typeof(string))
        {
            // String targets take the expression converter, which folds constants or calls the
            // run-time routine.
            result = ConvertToString(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression);

            type = typeof(string);
        }
        else if (type == typeof(object))
        {
            // Object targets use ConvertToObject, so its boxing shortcuts apply.
            result = ConvertToObject(
                owner,
                executionOptions,
                sqlExecutionStep,
                expression);
        }
        else
        {
            // Any other reference type gets a plain Expression.Convert.
            result = Expression.Convert(expression, type);
        }

        // isNullExpression reports whether the input could be null. It is null (unknown) for
        // nullable value types, object and string, and false for every other input type, including
        // other reference types.
        if (expression.Type.IsGenericType &&
            expression.Type.GetGenericTypeDefinition() == typeof(Nullable<>))
        {
            isNullExpression = null;
        }
        else
            if (expression.Type == typeof(object) ||
                expression.Type == typeof(string))
            {
                // Could contain (nullable) value.
                isNullExpression = null;
            }
            else
            {
                isNullExpression = false;
            }

        return result;
    }

    /// <summary>
    /// Ensures the type is nullable if it is a value type.
    /// </summary>
    /// <param name="owner">State owner</param>
    /// <param name="sqlExecutionStep">For reporting errors.</param>
    /// <param name="type">Type to ensure.</param>
    /// <returns>(Possibly) nullable type.</returns>
    [return: NotNullIfNotNull("type")]
    public static Type? EnsureTypeIsNullable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Type? type)
    {
        // Null in gives null out; reference types and types already nullable come back unchanged.
        if (type is null)
            return null;

        // Only a non-nullable value type is wrapped: int becomes int?, while int? and string stay
        // as they are.
        if (type.IsValueType &&
            Nullable.GetUnderlyingType(type) is null)
        {
            type = typeof(Nullable<>).MakeGenericType(type);
        }

        return type;
    }
}

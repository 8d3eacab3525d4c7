/*
 * Holds the context of one DeepL operation and reads its named parameters, converting each value
 * from the ParameterList into text, a bool, a long or a date string. GetParameterText is the
 * shared base: the long read and the fallback date read parse its result, and RequireParameter
 * turns its null into a validation error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DeepL;

namespace BusinessData;

internal sealed class ParameterReader
{
    private readonly GlobalState globalState;
    private readonly ExecutionOptions executionOptions;
    private readonly SqlExecutionStep sqlStep;
    private readonly DeepLOperation context;
    private readonly ObjectDefinition definition;
    private readonly QueryObject query;
    private readonly ParameterList parameters;
    internal ParameterReader(GlobalState owner, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, DeepLOperation operation, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters) {
        globalState = owner;
        executionOptions = options;
        sqlStep = sqlExecutionStep;
        context = operation;
        definition = objectDefinition;
        query = queryObject;
        this.parameters = parameters;
    }
    internal GlobalState GlobalState => globalState;
    internal ExecutionOptions ExecutionOptions => executionOptions;
    internal SqlExecutionStep SqlStep => sqlStep;
    internal DeepLOperation Context => context;
    internal ObjectDefinition Definition => definition;
    internal QueryObject Query => query;
    internal ParameterList Parameters => parameters;
    /// <summary>
    /// Empty converted text becomes null, so an empty parameter counts as missing.
    /// </summary>
    internal string GetParameterText(string p) {
        string value = DataBasicUtility.ConvertToString(globalState, executionOptions, Parameters?.GetValueOrDefault(globalState, executionOptions, p), CultureInfo.InvariantCulture);
        return string.IsNullOrEmpty(value) ? null : value;
    }
    /// <summary>
    /// A non-bool value is true only if its text equals "true" in any case; only a missing value
    /// gives null, and every other value gives false.
    /// </summary>
    internal bool? GetParameterBool(string p) {
        object o = Parameters?.GetValueOrDefault(globalState, executionOptions, p);
        return o switch {
            bool b => b,
            null => null,
            _ => string.Equals(DataBasicUtility.ConvertToString(globalState, executionOptions, o), "true", StringComparison.OrdinalIgnoreCase)
        };
    }
    /// <summary>
    /// Fractions truncate through decimal, so "12.7" gives 12.
    /// </summary>
    internal long? GetParameterLong(string p) => GetParameterText(p) is { } v && decimal.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d) ? (long)d : null;
    /// <summary>
    /// Date values are written as yyyy-MM-dd, a DateTimeOffset after conversion to UTC; any other
    /// value passes through as its text unchanged.
    /// </summary>
    internal string GetParameterDate(string p) => Parameters?.GetValueOrDefault(globalState, executionOptions, p) switch {
        DateTime d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        DateTimeOffset o => o.UtcDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        null => null,
        _ => GetParameterText(p)
    };
    /// <summary>
    /// Throws ValidationException naming the parameter when its text is null or empty.
    /// </summary>
    internal string RequireParameter(string p) {
        string value = GetParameterText(p);
        return value ?? throw new ValidationException(globalState, executionOptions, "itgendpl035", StringifyFormat.FormatSafe(DeepLProvider.GetTranslation(globalState, executionOptions, "fenladex_dpl_parameter_required_par1"), p));
    }
    internal string Translate(string p) => DeepLProvider.GetEqualityFilterValue(globalState, executionOptions, query, p);
}

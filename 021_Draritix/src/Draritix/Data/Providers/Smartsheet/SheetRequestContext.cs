using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

using Draritix.Basics;

namespace Draritix.Data.Providers.Smartsheet;

/// <summary>
/// One write to Smartsheet: the object written, its values (the parameters, else the equality filters of the query on
/// the same column) and the requests it sends through the provider. Written from its callers, the insert, bulk insert,
/// update and delete.
/// </summary>
internal sealed class SheetRequestContext(SmartsheetProvider provider, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectKind kind, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
{
    internal GlobalState Owner => owner;

    internal ExecutionOptions ExecutionOptions => executionOptions;

    internal SqlExecutionStep SqlExecutionStep => sqlExecutionStep;

    internal ObjectKind Kind => kind;

    internal ObjectDefinition ObjectDefinition => objectDefinition;

    /// <summary>
    /// Whether a value is given for the column.
    /// </summary>
    internal bool HasParameter(string name) => parameters?.Contains(name) == true;

    /// <summary>
    /// The value of the column as text in the invariant culture; null when neither the values nor the filters give one.
    /// </summary>
    internal string GetString(string name)
        => HasParameter(name)
            ? DataBasicUtility.ConvertToString(owner, executionOptions, parameters.GetValueOrDefault(owner, executionOptions, name), CultureInfo.InvariantCulture)
            : SmartsheetProvider.GetEqualityFilterValue(owner, executionOptions, queryObject, name);

    internal string GetRequiredString(string name)
    {
        string text = GetString(name);

        if (string.IsNullOrEmpty(text))
        {
            throw new ValidationException(owner, executionOptions, "itgensmk311", StringifyFormat.FormatSafe(SmartsheetProvider.GetTranslation(owner, executionOptions, "fenladex_smk_parameter_required_par1"), name));
        }

        return text;
    }

    internal long? GetLong(string name) => GetString(name) is string text && text.Length > 0 ? long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture) : null;

    internal decimal? GetDecimal(string name) => GetString(name) is string text && text.Length > 0 ? decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture) : null;

    internal bool? GetBoolean(string name) => GetString(name) is string text && text.Length > 0 ? DataUtility.ConvertToBoolean(owner, executionOptions, text) : null;

    /// <summary>
    /// Refuses a value for a column the write does not take.
    /// </summary>
    internal void ValidateKnownParameters(string[] names)
    {
        foreach (Parameter parameter in parameters ?? new ParameterList())
        {
            if (!names.Contains(parameter.Name, StringComparer.OrdinalIgnoreCase))
            {
                throw new ValidationException(owner, executionOptions, "itgensmk320", $"Smartsheet does not take a value for '{parameter.Name}' when writing '{objectDefinition.CallSafeName}'.");
            }
        }
    }

    /// <summary>
    /// Sends a write with its JSON body and gives the JSON answer.
    /// </summary>
    internal JsonNode SendJson(string method, string path, JsonNode body)
        => provider.SendJsonRequestWithDefaults(owner, executionOptions, sqlExecutionStep, method, path, body, objectDefinition, queryObject, null);

    /// <summary>
    /// A refusal with the translated text of the resource, filled with the arguments.
    /// </summary>
    internal ValidationException CreateException(string resourceKey, params object[] arguments)
        => new ValidationException(owner, executionOptions, "itgensmk321", StringifyFormat.FormatSafe(SmartsheetProvider.GetTranslation(owner, executionOptions, resourceKey), arguments));
}

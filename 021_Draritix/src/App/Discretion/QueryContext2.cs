/*
 * Bundles the fixed inputs of one query run behind read-only properties: global state, execution
 * options, SQL step, export entity, object definition, query object, parameter list and query
 * text. It also turns named parameters into text. FormatParameter renders a parameter value as an
 * invariant string, or null when there is nothing to render. GetRequiredParameter builds on it and
 * raises a validation error when that result is null, so callers that cannot go on without a value
 * use it instead.
 */
using System.Globalization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OpenBesluitvorming;

namespace App.Discretion;

internal sealed class QueryContext2
{
    private readonly GlobalState globalState;
    private readonly ExecutionOptions executionOptions;
    private readonly SqlExecutionStep sqlExecutionStep;
    /// <summary>
    /// Holds the export entity passed in as the constructor's mode argument; the Mode property
    /// returns it.
    /// </summary>
    private readonly ExportEntity table;
    private readonly ObjectDefinition objectDefinition;
    private readonly QueryObject queryObject;
    /// <summary>
    /// Declared nullable, so FormatParameter reads it through a null-conditional call and gets a
    /// null value for every name when no list is present.
    /// </summary>
    private readonly ParameterList? parameters;
    private readonly string queryText;

    internal QueryContext2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExportEntity mode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string queryText)
    {
        this.globalState = globalState;
        this.executionOptions = executionOptions;
        this.sqlExecutionStep = sqlExecutionStep;
        this.table = mode;
        this.objectDefinition = objectDefinition;
        this.queryObject = queryObject;
        this.parameters = parameters;
        this.queryText = queryText;
    }

    internal GlobalState GlobalState
    {
        get { return this.globalState; }
    }

    internal ExecutionOptions ExecutionOptions
    {
        get { return this.executionOptions; }
    }

    internal SqlExecutionStep SqlStep
    {
        get { return this.sqlExecutionStep; }
    }

    internal ExportEntity Mode
    {
        get { return this.table; }
    }

    internal ObjectDefinition ObjectDefinition
    {
        get { return this.objectDefinition; }
    }

    internal QueryObject QueryObject
    {
        get { return this.queryObject; }
    }

    internal ParameterList? Parameters
    {
        get { return this.parameters; }
    }

    internal string QueryText
    {
        get { return this.queryText; }
    }

    internal string? FormatParameter(string name)
    {
        // When Parameters is null, value is null and falls through to the string conversion below.
        object? value = this.Parameters?.GetValueOrDefault(this.GlobalState, this.ExecutionOptions, name);
        // Dates are written as year-month-day in invariant culture, so any time of day is dropped
        // and the result does not depend on the machine's culture.
        if (value is DateTime)
        {
            DateTime dateValue = (DateTime)value;

            return dateValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        string text = DataBasicUtility.ConvertToString(
            this.GlobalState,
            this.ExecutionOptions,
            value,
            CultureInfo.InvariantCulture)!;

        // Null and empty conversions both become null, which GetRequiredParameter treats as a
        // missing parameter.
        if (!String.IsNullOrEmpty(text))
        {
            return text;
        }

        return null;
    }

    internal string GetRequiredParameter(string name)
    {
        string? text = this.FormatParameter(name);
        if (text is null)
        {
            // The message is the provider's translated text with the parameter name inserted; the
            // remaining arguments are passed as null or false.
            throw new ValidationException(
                this.GlobalState,
                this.ExecutionOptions,
                "itgenobv015",
                StringifyFormat.FormatSafe(OpenBesluitvormingProvider.TranslateKey(this.GlobalState, this.ExecutionOptions, "fenladex_obv_parameter_required_par1"), name),
                null,
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null);
        }
        return text;
    }
}

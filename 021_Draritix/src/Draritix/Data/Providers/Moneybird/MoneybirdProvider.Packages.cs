/*
 * Adds a "moneybird" PSQL package of procedures to the packages inherited from the base provider,
 * building the combined set once and then reusing it. Static helpers build JSON request bodies
 * that leave out null values, and create procedure parameters that pair a Draritix type with an
 * Oracle type. RegisterProcedure puts an optional administration_id parameter first, then hands
 * ExecuteMoneybirdProcedure a ProcedureDefinition holding the path and the delegates for
 * identifier and body.
 */
using System;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird;

public partial class MoneybirdProvider
{
    /// <summary>
    /// Returns the PSQL packages supported by this provider.
    /// </summary>
    public override PredefinedPackages GetPsqlPackages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Double-checked locking: the unlocked check avoids taking metadataLock on every call, and
        // the second check inside the lock stops two threads that both saw null from building the
        // packages twice.
        if (predefinedPackages == null)
        {
            lock (metadataLock)
            {
                if (predefinedPackages == null)
                {
                    var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);
                    packages.AddSafe(
                        owner,
                        executionOptions,
                        "moneybird",
                        new PredefinedPackage(
                            owner,
                            executionOptions,
                            "moneybird",
                            "Actions of Moneybird which are not a row of a table: sending, registering payments, changing states, linking bookings and starting exports.",
                            null,
                            MoneybirdProvider.BuildPackageFunctions(owner, executionOptions)));
                    // Assigned only after the moneybird package has been added to the local list,
                    // so a caller that skips the lock does not get a list still lacking it.
                    predefinedPackages = packages;
                }
            }
        }

        return predefinedPackages;
    }

    /// <summary>
    /// Entries whose value is null are skipped, so arguments the caller left out produce no key;
    /// ("name", "A"), ("sent", null) gives {"name":"A"}.
    /// </summary>
    private static JsonObject BuildJsonObject(params (string Name, JsonNode Value)[] values)
    {
        var result = new JsonObject();

        foreach (var (name, value) in values)
        {
            if (value != null)
            {
                result[name] = value;
            }
        }

        return result;
    }

    /// <summary>
    /// Null input returns null, so BuildJsonObject drops the field instead of writing a JSON null.
    /// </summary>
    private static JsonNode ToJsonString(string value) =>
        value == null ? null : JsonValue.Create(value);

    /// <summary>
    /// Same null rule as ToJsonString; only a given true or false is written.
    /// </summary>
    private static JsonNode ToJsonBoolean(bool? value) =>
        value == null ? null : JsonValue.Create(value.Value);

    /// <summary>
    /// NestJsonObject("payment", {"price":10}) gives {"payment":{"price":10}}, while empty
    /// attributes give {} rather than {"payment":{}}.
    /// </summary>
    private static JsonObject NestJsonObject(string method, JsonObject attributes) =>
        attributes.Count == 0 ? new JsonObject() : new JsonObject { [method] = attributes };

    /// <summary>
    /// The two type strings are the Draritix type and its Oracle counterpart; every other
    /// constructor argument is fixed to null or false.
    /// </summary>
    private static TableFunctionParameter CreateTableFunctionParameter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        string draritix,
        string oracle,
        bool mandatory,
        string description) =>
        new(owner, executionOptions, name, draritix, oracle, mandatory, null, description, null, null, null, false);

    private static TableFunctionParameter CreateStringParameter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        bool mandatory,
        string description) =>
        CreateTableFunctionParameter(owner, executionOptions, name, "string", "varchar2", mandatory, description);

    private static TableFunctionParameter CreateDateTimeParameter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        bool mandatory,
        string description) =>
        CreateTableFunctionParameter(owner, executionOptions, name, "datetime", "date", mandatory, description);

    private static TableFunctionParameter CreateDecimalParameter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        bool mandatory,
        string description) =>
        CreateTableFunctionParameter(owner, executionOptions, name, "decimal", "number", mandatory, description);

    /// <summary>
    /// Unlike the other typed helpers, boolean parameters take no mandatory flag and are always
    /// optional.
    /// </summary>
    private static TableFunctionParameter CreateBooleanParameter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        string description) =>
        CreateTableFunctionParameter(owner, executionOptions, name, "boolean", "boolean", false, description);

    private static void RegisterProcedure(
        GlobalState owner,
        ExecutionOptions executionOptions,
        PredefinedPackageFunctions functions,
        string table,
        string treatment,
        string description,
        string path,
        Func<FunctionArguments, string> identifier,
        Func<FunctionArguments, JsonNode> body,
        params TableFunctionParameter[] parameters)
    {
        // Capacity is one more than the given parameters because administration_id is added first,
        // so it always precedes the caller's parameters, which keep their order.
        var procedureParameters = new TableFunctionParameterList(parameters.Length + 1)
        {
            CreateStringParameter(owner, executionOptions, "administration_id", false, "The administration; the only administration selected when absent.")
        };

        foreach (var parameter in parameters)
        {
            procedureParameters.Add(parameter);
        }

        // Every registered procedure shares ExecuteMoneybirdProcedure; the ProcedureDefinition
        // carries the table, the path and the delegates that derive the identifier and JSON body
        // from the call's arguments.
        functions.AddProcedure(
            owner,
            executionOptions,
            table,
            treatment,
            description,
            ExecuteMoneybirdProcedure,
            procedureParameters,
            new ProcedureDefinition(table, path, identifier, body));
    }
}

namespace Draritix.Data.Providers.Stripo;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using App.Discretion;
using ArgumentAccess;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

/// <summary>
/// The members of the provider that its callers use and no file declares, written from those callers.
/// </summary>
public partial class StripoProvider
{
    /// <summary>
    /// The file tree of the emails, templates, modules and transformers, made on its first use.
    /// </summary>
    private FileManagementTree? fileTree;

    /// <summary>
    /// The PSQL packages of the provider, built once.
    /// </summary>
    private PredefinedPackages? predefinedPackages;

    /// <summary>
    /// The packages of the base with the package functions of Stripo (BuildPackageFunctions) as the package stripo.
    /// </summary>
    public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        if (predefinedPackages == null)
        {
            lock (syncRoot)
            {
                if (predefinedPackages == null)
                {
                    PredefinedPackages packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);
                    packages.AddSafe(owner, executionOptions, "stripo", new PredefinedPackage(owner, executionOptions, "stripo",
                        "Actions of Stripo which are no row of a table: generating emails, copying, moving and exporting emails and templates, and their translations.",
                        null, BuildPackageFunctions(owner, executionOptions)));
                    predefinedPackages = packages;
                }
            }
        }

        return predefinedPackages;
    }

    /// <summary>
    /// Reads the rows of a tagged table through the reader of its tag. An object that Stripo refuses or does not know
    /// answers no rows.
    /// </summary>
    private IEnumerable<NamedArray> EnumerateNamedArrays(QueryContext ctx, List<JsonWalkInfo> columnPaths, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string? partitionCode, HashSet<string>? selectFields, NamedArrayPool? namedArrayPool)
    {
        JsonArray rows = new();

        try
        {
            foreach (JsonObject row in ReadStripoObjects(ctx))
            {
                rows.Add(row);
            }
        }
        catch (Exception exception) when (IsForbiddenOrNotFound(exception))
        {
            DraritixTrace.WriteLine(ctx.Globals, ctx.Options, $"Stripo refuses or does not know '{ctx.Session}' for the call: {exception.Message}", "itgenstp323", LoggingLevel.Debug);
        }

        return ReadNamedArrays(ctx, rows, columnPaths, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
    }

    /// <summary>
    /// The outcomes of the templates or emails. No file holds their reading (the request or the shape of the answer):
    /// the read fails as an object without a reader does.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateTemplateOutcomes(QueryContext ctx, bool isTemplate)
        => throw new DraritixSystemException(ctx.Globals, ctx.Options, "itgenstp315", $"No reader for Stripo object '{ctx.Session}'.");

    /// <summary>
    /// The listing. No file holds its reading: the read fails as an object without a reader does.
    /// </summary>
    private IEnumerable<JsonObject> GetListing(QueryContext ctx)
        => throw new DraritixSystemException(ctx.Globals, ctx.Options, "itgenstp315", $"No reader for Stripo object '{ctx.Session}'.");

    /// <summary>
    /// Sends a JSON request of a package function (a write, in the foreground, without the cache) and answers the JSON
    /// of its answer; the call is named stripo.{name} in the trace.
    /// </summary>
    internal JsonNode MakeExtendedRequestViaJson(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string name, string method, string path, JsonNode body)
        => SendJsonRequest(owner, executionOptions, sqlExecutionStep, method, path, body, true, true, GetUserCacheSettings(owner, executionOptions), null!, null, null, "stripo." + name)!;

    /// <summary>
    /// The Stripo provider a package function is called through.
    /// </summary>
    private static StripoProvider GetProvider(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider)
        => provider as StripoProvider ?? throw new DraritixSystemException(owner, executionOptions, "itgenstp324", "Provider is not the Stripo provider.");

    private static string? GetString(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? arguments, string name)
        => ArgumentHelpers.GetOptionalReference<string>(owner, executionOptions, arguments!, name);

    private static string GetStringRequired(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? arguments, string name)
        => ArgumentHelpers.GetRequiredReference<string>(owner, executionOptions, arguments!, name);

    private static long? GetInt64(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? arguments, string name)
        => ArgumentHelpers.GetOptionalValue<long>(owner, executionOptions, arguments!, name);

    private static long GetInt64Required(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? arguments, string name)
        => ArgumentHelpers.GetRequiredValue<long>(owner, executionOptions, arguments!, name);

    /// <summary>
    /// The argument's text as JSON (null when absent).
    /// </summary>
    private static JsonNode? GetJsonRaw(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? arguments, string name)
    {
        string? text = GetString(owner, executionOptions, arguments, name);

        return text == null ? null : JsonHelpers.ParseNode(text);
    }

    /// <summary>
    /// A comma-separated list as a JSON array of its texts.
    /// </summary>
    private static JsonArray SplitIds(string commaSeparated)
        => new JsonArray(JsonHelpers.SplitCommaList(commaSeparated).Select(item => (JsonNode?)JsonValue.Create(item)).ToArray());

    /// <summary>
    /// A required comma-separated list of ids as a JSON array of numbers.
    /// </summary>
    private static JsonArray GetIdsRequired(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object?>? arguments, string name)
        => new JsonArray(JsonHelpers.SplitCommaList(GetStringRequired(owner, executionOptions, arguments, name))
            .Select(id => (JsonNode?)JsonValue.Create(long.Parse(id, System.Globalization.CultureInfo.InvariantCulture))).ToArray());

    private static TableFunctionParameter CreateStripoFunctionParameter(GlobalState owner, ExecutionOptions executionOptions, string name, string dotnetDataType, string databaseDataType, bool isPresenceRequired, string documentation)
        => new TableFunctionParameter(owner, executionOptions, name, dotnetDataType, databaseDataType, isPresenceRequired, null, documentation);

    /// <summary>
    /// A column of a package function's rows, at its position; the functions answer every value as text.
    /// </summary>
    private static DatabaseColumn CreateStripoFunctionColumn(GlobalState owner, ExecutionOptions executionOptions, int index, string name, string documentation)
        => new DatabaseColumn(owner, executionOptions, index, name, "string", "varchar2", null, true, documentation, null, null, null, null, null, null, null, null, null, null, null, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
}

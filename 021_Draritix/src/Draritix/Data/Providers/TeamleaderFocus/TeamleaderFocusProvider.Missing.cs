using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.TeamleaderFocus.Errors;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.TeamleaderFocus;

/// <summary>
/// What the fragments of the provider call and no file declares, written from their callers and the files beside them:
/// the constructor, the name its constant TeamleaderName gives, what the base holds abstract (the discovery group of
/// the business applications, no licence answer of its objects in any file: none counts as licensed, the OAuth
/// endpoint of the connection; its authorize and token URLs are in no file, so a sign-in is refused by the base) and
/// the text of one error of an answer. The registration of its tables is in no file: it lists none.
/// </summary>
public partial class TeamleaderFocusProvider
{
    public TeamleaderFocusProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <inheritdoc />
    public override string Name => TeamleaderName;

    /// <inheritdoc />
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <inheritdoc />
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <inheritdoc />
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// No file gives its place among the business applications: after them.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => int.MaxValue;

    /// <inheritdoc />
    public override int? SupportedEdmVersion => null;

    /// <inheritdoc />
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <inheritdoc />
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
        => new OAuthAuthEndpoint
        {
            ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes),
            ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes),
            RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes),
            Scope = GetScopeOverride(owner, executionOptions, connectionAttributes),
        };

    /// <summary>
    /// The text of one error of an answer (its title; its key or code when it has none).
    /// </summary>
    private static string Map(GlobalState owner, ExecutionOptions executionOptions, Errors.Error error) => error?.Title ?? error?.Key ?? error?.Code?.ToString(System.Globalization.CultureInfo.InvariantCulture);
}

/// <summary>
/// The definitions of the API methods of Teamleader Focus that TeamleaderFocusProvider.ModelTables.cs lists (API_METHODS,
/// TABLE_CAPABILITIES, EXTERNAL_PARAMETER_1_INDEPENDENT), written from their callers: each holds what its constructor is
/// given. What reads them (the registration of the tables and the writes through the methods) is in no file.
/// </summary>
public partial class TeamleaderFocusProvider
{
    /// <summary>
    /// One method of the API: its name, the name of its function and what it does, with the fields it takes.
    /// </summary>
    private sealed class ApiMethodDefinition(string name, string functionName, string description, ApiFieldDefinition[] fields)
    {
        internal string Name => name;

        internal string FunctionName => functionName;

        internal string Description => description;

        internal ApiFieldDefinition[] Fields => fields;
    }

    /// <summary>
    /// One field of a method of the API: its (dotted) name, its type, whether it is required, its default value and
    /// what it holds.
    /// </summary>
    private sealed class ApiFieldDefinition(string name, string type, bool isRequired = false, string defaultValue = null, string description = null)
    {
        internal string Name => name;

        internal string Type => type;

        internal bool IsRequired => isRequired;

        internal string DefaultValue => defaultValue;

        internal string Description => description;
    }

    /// <summary>
    /// The methods of the API that insert, update and delete the rows of a table; null where the table offers none.
    /// </summary>
    private sealed class TableActionDefinition(string insertMethod, string updateMethod, string deleteMethod)
    {
        internal string InsertMethod => insertMethod;

        internal string UpdateMethod => updateMethod;

        internal string DeleteMethod => deleteMethod;
    }

    /// <summary>
    /// A parameter of the provider given from outside the query, by its name.
    /// </summary>
    private sealed class ProviderExternalParameter(string name)
    {
        internal string Name => name;
    }
}

/// <summary>
/// What the error mapping (GetErrorFromResponseContent) calls and no file declares, written from its callers.
/// </summary>
public partial class TeamleaderFocusProvider
{
    /// <summary>
    /// The default schema of the tables and views (Teamleader.V2.Contacts ...).
    /// </summary>
    private const string KatDefault = SuffixV2;

    /// <inheritdoc />
    protected override string MainCatalog => TeamleaderName;

    /// <summary>
    /// The view of every credit note with its full record (GetViews); named as the other views of all the details of a
    /// list (ContactNotesAll, UserDaysOffAll ...).
    /// </summary>
    private const string CreditNotesAllViewName = "CreditNotesAll";

    /// <summary>
    /// The foreign keys of the views (GetViews): those with a fixed target table (FOREIGN_KEYS) and those whose target
    /// depends on a type column (FOREIGN_KEYS_VARIABLE), each to the id of its target.
    /// </summary>
    private static IEnumerable<(string fromTable, IReadOnlyList<string> fromColumns, string toSchema, string toTable, IReadOnlyList<string> toColumns, ForeignKeyKind foreignKeyKind, string foreignKeyCondition)> foreignKeys
        => FOREIGN_KEYS.Select(f => (f.tableName, (IReadOnlyList<string>)[f.columnName], KatDefault, f.targetTableName, (IReadOnlyList<string>)["id"], ForeignKeyKind.Key, (string)null))
            .Concat(FOREIGN_KEYS_VARIABLE.Select(f => (f.tableName, (IReadOnlyList<string>)[f.columnName], KatDefault, f.targetTableName, (IReadOnlyList<string>)["id"], ForeignKeyKind.Key, $"{f.typeColumnName} = '{f.typeValue}'")));

    /// <summary>
    /// The next request to the API waits until the moment given, once (a spent rate limit).
    /// </summary>
    private void PauseApiV2Until(GlobalState owner, ExecutionOptions executionOptions, DateTime untilUtc, string reason)
    {
        long delayMs = (long)Math.Max(0, (untilUtc - DateTime.UtcNow).TotalMilliseconds);

        SetNextPreRequestDelayMs(owner, executionOptions, delayMs);

        DraritixTrace.WriteLine(owner, executionOptions, $"Teamleader Focus requests pause {delayMs:N0} ms: {reason}.", "itgentlr085", LoggingLevel.Warning);
    }

    /// <summary>
    /// Whether a message code is one of the driver's own (itgen...), which is passed on unchanged.
    /// </summary>
    private static bool IsDriverError(string code) => code.StartsWith("itgen", StringComparison.Ordinal);
}

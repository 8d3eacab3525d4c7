using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.IonBiz;

/// <summary>
/// What the base holds abstract and no file of the provider declares, written from the files beside it: the
/// constructor, the discovery group of the business applications, the licence answer of its objects and the OAuth
/// endpoint of the connection with the read scopes of the class. Declared absent, being in no file: the service URL
/// of an instance (the setting "instance" is named, not read), the URLs of its sign-in (the endpoint carries none, so
/// a sign-in is refused by the base) and the registration of its tables (the OData feed's metadata object with the
/// entity-name map), so the provider lists no tables.
/// </summary>
public partial class IonBizProvider
{
    public IonBizProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The name KnownProviders gives it.
    /// </summary>
    public override string Name => "IonBiz";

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

    /// <summary>
    /// No file gives the licence answer of its objects: none counts as licensed.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <summary>
    /// The client and scopes of the connection, the read scopes of the class when it names none; the authorize and
    /// token URLs are in no file.
    /// </summary>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
        => new OAuthAuthEndpoint
        {
            ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes),
            ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes),
            RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes),
            Scope = GetScopeOverride(owner, executionOptions, connectionAttributes).IfNullOrEmpty(string.Join(" ", allScopes)),
        };
}

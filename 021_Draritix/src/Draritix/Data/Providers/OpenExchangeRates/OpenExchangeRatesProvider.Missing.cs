using System;

using Draritix.Basics;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenExchangeRates;

/// <summary>
/// What the Open Exchange Rates provider needs to be created and no file of its family holds, written from its callers
/// (the provider registration, which creates it with the context of the call; its fetch, which sends the key as
/// <c>app_id</c>), and what no file holds, declared absent. No file registers its tables or names its service URL: the
/// provider lists no table and reads the API URL from its settings, so its fetch is reached by no table.
/// </summary>
public partial class OpenExchangeRatesProvider
{
    /// <summary>
    /// The key of the service that the fetch sends; the credentials' password, taken at log-on.
    /// </summary>
    private string apiKey;

    /// <summary>
    /// Constructor, as the provider registration creates each provider.
    /// </summary>
    public OpenExchangeRatesProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// No file places Open Exchange Rates in a discovery group: it stands in the group of the databases that belong to no other.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_various}";

    public override int DiscoveryGroupSortingOrder => 7000;

    public override string DiscoveryGroupIconResourceName16 => "various_16.png";

    public override string DiscoveryGroupIconResourceName32 => "various_32.png";

    public override int DiscoveryDatabaseSortingOrder => 0;

    /// <summary>
    /// Open Exchange Rates speaks JSON, not OData.
    /// </summary>
    public override int? SupportedEdmVersion => null;

    /// <summary>
    /// No file licenses the objects one by one: every object may be used, as GenericProvider holds by default.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

    /// <summary>
    /// There is no log-on call: the key goes with each request (see the fetch), so log-on only takes it from the credentials.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
    {
        apiKey = credentials?.Password;

        return true;
    }
}

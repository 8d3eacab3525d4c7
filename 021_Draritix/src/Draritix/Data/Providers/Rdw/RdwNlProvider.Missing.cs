using Draritix.Basics;

namespace Draritix.Data.Providers.Rdw;

/// <summary>
/// The members of the RDW provider that its files call or its base holds abstract and that no file declares, written
/// from those callers. No file holds the RDW table list (the data sets, their URLs and columns): none is registered, so
/// the provider lists no tables; the foreign keys of RdwNlProvider.ApprovedRelations.cs name tables that no file registers.
/// </summary>
public sealed partial class RdwNlProvider
{
    public RdwNlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The name in KnownProviders.
    /// </summary>
    public override string Name => "RdwNl";

    /// <summary>
    /// The columns of a type approval (number, variant, version and revision), as the energy sources' key in
    /// APPROVED_BY_REASON names them before its drive sequence number.
    /// </summary>
    private static string[] c() => ["type_approval_number", "variant_code", "version_code", "version_revision_sequence_number"];

    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_public_data}";

    public override int DiscoveryGroupSortingOrder => 8000;

    public override string DiscoveryGroupIconResourceName16 => "open_data_16.png";

    public override string DiscoveryGroupIconResourceName32 => "open_data_32.png";

    public override int DiscoveryDatabaseSortingOrder => 2403;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <summary>
    /// Open data: there is no log-on.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;
}

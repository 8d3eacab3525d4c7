using System.Diagnostics;
using Draritix.Basics;

namespace Draritix.Data.Providers.CbsNl;

/// <summary>
/// The members of the CBS provider that its listing (GetMetadataForDataContainerAsync, CbsNlProvider.Listing.cs) calls or its
/// base holds abstract and that no file declares, written from those callers. No file holds the URLs and names of the
/// CBS catalogs, nor the reading of a data set's columns (GetMetadataForDataSet): they are declared absent, so the
/// listing stops at its first request.
/// </summary>
public partial class CbsNlProvider
{
    public CbsNlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The name in KnownProviders.
    /// </summary>
    public override string Name => "CbsNl";

    public override bool IsPublicDataSource => true;

    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_public_data}";

    public override int DiscoveryGroupSortingOrder => 8000;

    public override string DiscoveryGroupIconResourceName16 => "open_data_16.png";

    public override string DiscoveryGroupIconResourceName32 => "open_data_32.png";

    public override int DiscoveryDatabaseSortingOrder => 2400;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <summary>
    /// Open data: there is no log-on.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

    /// <summary>
    /// The tables are those of the CBS listing (GetMetadataForDataContainerAsync).
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        dataContainerMetadata.AddRange(owner, executionOptions, sqlExecutionStep, GetMetadataForDataContainerAsync(owner, executionOptions, sqlExecutionStep, MainCatalog, null).GetAwaiter().GetResult());
    }

    /// <summary>
    /// The catalogs of the listing: the browse catalog and the catalogs of the themes.
    /// </summary>
    private enum CatalogType
    {
        BROWSE,
    }

    // The URLs and names of the CBS catalogs are in no file: declared absent.
    private const string PublicOdataPrivateCbsNl = null;
    private const string PublicCatalogPrivateCbsNl = null;
    private const string PublicOdataPrivateGovernment = null;
    private const string PublicCatalogPrivateGovernment = null;
    private const string PublicOdataPrivateSociety = null;
    private const string PublicCatalogPrivateSociety = null;
    private const string PublicOdataPrivatePopulation = null;
    private const string PublicCatalogPrivatePopulation = null;
    private const string PublicOdataPrivateHealthWellbeing = null;
    private const string PublicCatalogPrivateHealthWellbeing = null;
    private const string PublicOdataPrivateEducation = null;
    private const string PublicCatalogPrivateEducation = null;
    private const string PublicOdataPrivateEnvironment = null;
    private const string PublicCatalogPrivateEnvironment = null;
    private const string PublicOdataPrivateEconomy = null;
    private const string PublicCatalogPrivateEconomy = null;

    /// <summary>
    /// The OData URL of a catalog: in no file (absent).
    /// </summary>
    private static string GetOdataUrlForCatalog(CatalogType catalogType) => null;

    /// <summary>
    /// The table name of a catalog: in no file (absent).
    /// </summary>
    private static string GetTableNameForCatalog(CatalogType catalogType) => null;

    /// <summary>
    /// Nothing in this build loads the metadata in the background: there is nothing to wait for.
    /// </summary>
    private static Task WaitForMetadataReadyAsync(GlobalState owner, ExecutionOptions executionOptions, bool? waitForReady) => Task.CompletedTask;

    /// <summary>
    /// Whether the data sets are read one at a time and timed; no setting says so, so they are read in parallel.
    /// </summary>
    private static Task<bool?> OpenPerFileReadSequential(GlobalState owner, ExecutionOptions executionOptions) => Task.FromResult<bool?>(null);

    /// <summary>
    /// Traces the time that a sequential read of the data sets took.
    /// </summary>
    private static Task CalculateAndUpdatePerFileMetricsAsync(GlobalState owner, ExecutionOptions executionOptions, Stopwatch stopwatch)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Read the CBS data sets in {stopwatch.ElapsedMilliseconds} ms.", "itgencmt007", LoggingLevel.Info);

        return Task.CompletedTask;
    }

    /// <summary>
    /// The number of data sets whose metadata is read at once.
    /// </summary>
    private static int GetInternalBuildParallelism(GlobalState owner, ExecutionOptions executionOptions) => Environment.ProcessorCount;

    /// <summary>
    /// Reads the columns of the data set at <paramref name="dataSetUrl"/> into <paramref name="dataContainerMetadata"/>:
    /// no file holds how a CBS data set's columns are read (absent), so it fails.
    /// </summary>
    private void GetMetadataForDataSet(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string defaultCatalog, string dataSetUrl, CbsTableMetadata table, DataContainerMetadata dataContainerMetadata)
        => throw new DraritixSystemException(owner, executionOptions, "itgencmt008", $"The reading of the columns of CBS data set '{table.Identifier}' is in no file.");
}

/// <summary>
/// The text helper the CBS listing calls on a catalog's URL and table name.
/// </summary>
internal static class CbsNlTextExtensions
{
    /// <summary>
    /// The text without leading and trailing white space, or null when nothing remains.
    /// </summary>
    internal static string TrimToNull(this string text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
}

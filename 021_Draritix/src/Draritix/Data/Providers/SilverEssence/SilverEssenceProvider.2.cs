using System;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.SilverEssence;

/// <summary>
/// provider implementation for Silver Essence.
/// </summary>
public class
    SilverEssenceProvider : ODataWithOAuthProvider
{
    #region Constants

    /// <summary>
    /// name of the main catalog.
    /// </summary>
    private const string MAIN_CATALOG = "SilverEssence";

    #endregion Constants

    /// <summary>
    /// SilverEssence account.
    /// </summary>
    private Users.User SilverEssenceUser { get; set; }

    /// <summary>
    /// Registers the metadata of the data container.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution settings.</param>
    /// <param name="sqlExecutionStep">Original statement being executed.</param>
    protected override void RegisterDataContainerMetadata(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        // Base registration runs before any provider-specific work.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection,
            dataContainerMetadata);

        var mainCatalog = MainCatalog;

        var catalogs = new DatabaseCatalogs();
    }

    /// <summary>
    /// Initializes an instance.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution step options.</param>
    /// <param name="sqlExecutionStep">Step being executed.</param>
    public SilverEssenceProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Returns the identifier of the group within which the provider needs to be displayed.
    /// </summary>
    public override Guid DiscoveryGroupId
    {
        // Uses the shared business apps group id, so the provider is listed in that group.
        get { return SerializableDatabaseGroup.GroupBusinessAppsDefaultId; }
    }

    /// <summary>
    /// Returns the name of the group within which the provider needs tot be displayed.
    /// </summary>
    public override string DiscoveryGroupName
    {
        // Resource placeholder in {res:key} form, the same form as Description.
        get { return "{res:fenladex_business_apps}"; }
    }

    /// <summary>
    /// Returns the sorting order for insertion below other groups.
    /// </summary>
    public override int DiscoveryGroupSortingOrder
    {
        // Compared against other groups' values to place this group in the list.
        get { return 3000; }
    }

    /// <summary>
    /// Icon resource name of 16x16 icon shown next to the provider group name.
    /// Must be in folder Draritix.Producer.Download\Properties\Icon\.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16
    {
        // The file name must match a file in the icon folder named in the summary.
        get { return "business_apps_16.png"; }
    }

    /// <summary>
    /// Icon resource name of 32x32 icon, 16x16 too small. Must be in folder Draritix.Producer.Download\Properties\Icon\.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32
    {
        get { return "business_apps_32.png"; }
    }

    /// <summary>
    /// Returns the sorting order for insertion below other groups.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder
    {
        // Orders this provider within its group, unlike DiscoveryGroupSortingOrder, which orders
        // the groups.
        get { return 10; }
    }

    /// <summary>
    /// Name of the catalog containing all base objects.
    /// </summary>
    protected override string MainCatalog
    {
        // The same constant sets the catalog name wherever MainCatalog is read.
        get { return MAIN_CATALOG; }
    }

    /// <summary>
    /// Checks that the URLs of a given implementation are correct and upgraded.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution settings.</param>
    /// <param name="sqlExecutionStep">Original statement being executed.</param>
    protected override void CheckUrls(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // The trace is written before the URL is set, so it appears even if base.CheckUrls throws.
        DraritixTrace.WriteLine(owner,
            executionOptions,
            "Configure URLs of Silver Essence provider.",
            "itgenser014");

        // This must be set before base.CheckUrls runs, because the base checks this
        // implementation's URLs. Every call overwrites any previous value with this fixed
        // versioned path.
        ApiBaseUrl = "https://graph.silver-essence.com/v2.5";

        base.CheckUrls(owner,
            executionOptions,
            sqlExecutionStep);
    }

    /// <summary>
    /// Gets the OAuth endpoint for authentication purposes.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution settings.</param>
    /// <param name="sqlExecutionStep">Original statement being executed.</param>
    /// <param name="apiUrl">Optional API URL.</param>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? apiUrl,
        ConnectionStringAttributes connectionAttributes)
    {
        // Only null is rejected here. An empty string passes this check.
        if (apiUrl == null)
        {
            throw new DraritixSystemException(owner,
                executionOptions,
                "itgenser001",
                "The API URL has not been provided.");
        }

        // The endpoint values are fixed, and nothing in connectionAttributes changes them.
        return new OAuthAuthEndpoint
        {
            ClientId = "<client-id>",
            ClientSecret = "<client-secret>",
            RedirectUrl = "https://webservice.example",
            ResponseType = OAuthTokenResponseType.ImplicitGrantFlow,
            TokenUrl = "https://graph.silver-essence.com/oauth/access_token",
            AuthenticationUrl = "https://www.silver-essence.com/dialog/oauth"
        };
    }
    #region IDataProvider members

    /// <summary>
    /// Name for the statement to be used within a database.
    /// </summary>
    public override string Name
    {
        // Same text as DisplayName and MAIN_CATALOG, but each is a separate literal, so changing
        // one leaves the others unchanged.
        get { return @"SilverEssence"; }
    }

    /// <summary>
    /// Name used in GUIs.
    /// </summary>
    public override string DisplayName
    {
        get { return @"SilverEssence"; }
    }

    /// <summary>
    /// Short name.
    /// </summary>
    public override string ShortName => "silver";

    /// <summary>
    /// Provides a 3 character abbreviation.
    /// Note: must be globally unique.
    /// </summary>
    public override string Abbreviation
    {
        // Three characters as the summary requires, and it must not match any other provider's
        // abbreviation.
        get { return "see"; }
    }

    /// <summary>
    /// Provides details about the library.
    /// </summary>
    public override string Description
    {
        get { return "{res:fenladex_silver_provider_description_text}"; }
    }

    /// <summary>
    /// Link to technical documentation for this statement or library.
    /// </summary>
    public override string Documentation
    {
        // Returns null, so callers must cope with there being no link. The same holds for the
        // other null-returning properties below.
        get { return null; }
    }

    /// <summary>
    /// Technical documentation URL about the remote api.
    /// </summary>
    public override string TechnicalDocumentationURL
    {
        get { return null; }
    }

    /// <summary>
    /// Login name on remote system.
    /// </summary>
    public override string DefaultUserLogonCode
    {
        get { return null; }
    }

    /// <summary>
    /// Password on remote system.
    /// </summary>
    public override string DefaultPassword
    {
        get { return null; }
    }

    /// <summary>
    /// Is the user logon code editable?
    /// </summary>
    public override Editability UserLogonCodeMode
    {
        // default is the Editability value 0, whichever member that is. The same applies to
        // PasswordMode.
        get { return default; }
    }

    /// <summary>
    /// Is the password editable?
    /// </summary>
    public override Editability PasswordMode
    {
        get { return default; }
    }

    /// <summary>
    /// Default connection string identifier.
    /// </summary>
    public override Guid DefaultConnectionId
    {
        // Fixed id that is parsed on every access, so it always yields the same Guid.
        get { return Guid.Parse(@"69EFC067-C852-4B3C-A284-C1FE8D7E3F6F"); }
    }

    /// <summary>
    /// Label for the login code onscreen.
    /// </summary>
    public override string UserLogOnCodeLabel
    {
        get { return null; }
    }


    /// <summary>
    /// Label for the password onscreen.
    /// </summary>
    public override string PasswordLabel
    {
        get { return null; }
    }

    /// <summary>
    /// Password hint.
    /// </summary>
    public override string PasswordHint
    {
        get { return null; }
    }

    /// <summary>
    /// Resource name for the icon.
    /// </summary>
    public override string IconResourceName16
    {
        get { return null; }
    }

    /// <summary>
    /// Resource name for the icon.
    /// </summary>
    public override string IconResourceName32
    {
        get { return null; }
    }

    /// <summary>
    /// User logon code hint.
    /// </summary>
    public override string UserLogonCodeHint
    {
        get { return null; }
    }

    /// <summary>
    /// URL of the provider documentation.
    /// </summary>
    public override string DocumentationURL
    {
        get { return null; }
    }

    /// <summary>
    /// URL to download the implementation.
    /// </summary>
    public override string DownloadImplementationURL
    {
        get { return null; }
    }

    /// <summary>
    /// Indicates if this provider is approved for production use.
    /// </summary>
    /// <returns></returns>
    public override bool IsProductionUseAllowed
    {
        // Constant false. No runtime check decides whether production use is approved.
        get { return false; }
    }

    /// <summary>
    /// Indicates if this provider is a public data source.
    /// </summary>
    /// <returns></returns>
    public override bool IsPublicDataSource
    {
        get { return false; }
    }

    /// <summary>
    /// Is this provider the community edition?
    /// </summary>
    public override bool IsCommunityEdition
    {
        get { return false; }
    }

    /// <summary>
    /// Limits the number of joins.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
        // True means this provider counts towards the maximum number of joins.
        get { return true; }
    }

    /// <summary>
    /// Indicates that this provider can be used on a certain catalog (license of product).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject)
    {
        // Every object counts as licensed. objectDefinition and queryObject are not inspected.
        return true;
    }

    /// <summary>
    /// Supports the concept of partitions, in this case companies.
    /// </summary>
    public override bool SupportsPartitions
    {
        // All three partition flags are false. GetPartitionsUncached still reports Ok.
        get { return false; }
    }

    /// <summary>
    /// No partitions means no actual selection, so use default or the one from the connection string.
    /// </summary>
    public override bool SupportsNoSelectedPartitions
    {
        get { return false; }
    }

    /// <summary>
    /// Might support multiple partitions in one select statement.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions
    {
        get { return false; }
    }

    /// <summary>
    /// Indicates if the data model  can be described without connecting to an actual remote system.
    /// </summary>
    public override bool IsDataModelStatic
    {
        // True lets the catalog be described without signing in to the remote service.
        get { return true; }
    }

    /// <summary>
    /// optionally returns the list of partitions.
    /// </summary>
    protected override (ActionResultStatus Result, PartitionInfo Partitions) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
        // Returns Ok even when failWhenPartitionListNotAvailable is true. The PartitionInfo is
        // built only from owner, executionOptions, Manager and this.
        return
            (
                ActionResultStatus.Ok,
                new PartitionInfo(
                    owner,
                    executionOptions,
                    Manager,
                    this)
            );
    }

    /// <summary>
    /// Supported EDM version; see for details https://stackoverflow.com/a/18434627/197564.
    /// </summary>
    public override int? SupportedEdmVersion => null;

    #endregion IDataProvider members
}

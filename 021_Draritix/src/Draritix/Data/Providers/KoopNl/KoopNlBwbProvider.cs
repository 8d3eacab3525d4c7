/*
 * Describes one document collection for the shared XML base provider using only constant
 * overrides: identity strings, icons, a fixed default connection id, and the catalog, search area
 * and default filter field that the base class works with. No behavior is added here. All
 * querying, paging and parsing stay in the base class, and this type only picks which collection
 * and which field it targets.
 */
namespace Draritix.Data.Providers.KoopNl;

public class KoopNlBwbProvider : KoopNlXmlBaseProvider
{
    // Used in e-mails to serves as identification of the code which went wrong instead of unhelpful stack trace.
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2025, 6, 11);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2025, 6, 11);

    public KoopNlBwbProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    { }

    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlBwb";
    public override string DisplayName => "KOOP BasisWettenBestand (BWB) (NL)";
    public override string ShortName => "koopbwb";
    public override string Abbreviation => "bwb";

    /// <summary>
    /// The value is a resource token in the {res:...} form rather than literal text, in the same
    /// style as the other display resources of these providers.
    /// </summary>
    public override string Description => "{res:fenladex_product_description_koop_bwb}";

    public override Guid DefaultConnectionId => new Guid("6a193fdd-5d0d-45ed-8641-923dfdcc6a69");

    public override string IconResourceName16 => "koop_bwb_16.png";
    public override string IconResourceName32 => "koop_bwb_32.png";

    /// <summary>
    /// The base class reads these three values to address the collection. The default filter field
    /// here is the Dutch "titel", unlike the "title" used by the sibling CVDR provider.
    /// </summary>
    protected override string MainCatalog => "BWB";
    protected override string SruProductArea => "bwb";
    protected override string SruFieldForDefaultFilter => "titel";

    #region Support information.
    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";
    public override string PlatformTechnicalSupportPhoneNumber => null;
    public override string PlatformTechnicalSupportDiscordCommunity => null;
    
    public override string PlatformFunctionalDocumentationURL => null;
    public override string PlatformFunctionalSupportEmailAddress => null;
    public override string PlatformFunctionalSupportUrl => null;
    public override string PlatformFunctionalSupportPhoneNumber => null;
    public override string PlatformFunctionalSupportDiscordCommunity => null;
    #endregion Support information.
}

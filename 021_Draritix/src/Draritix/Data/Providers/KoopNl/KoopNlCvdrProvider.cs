/*
 * Describes a second document collection for the shared XML base provider using only constant
 * overrides: identity strings, icons, a fixed default connection id, and the catalog, search area
 * and default filter field used by the base class. Nothing is overridden beyond these values, so
 * all request building and result handling stay in the base class. This type only selects which
 * collection and which title field the shared logic targets.
 */
namespace Draritix.Data.Providers.KoopNl;

public class KoopNlCvdrProvider : KoopNlXmlBaseProvider
{
    // Used in e-mails to serves as identification of the code which went wrong instead of unhelpful stack trace.
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2025, 6, 11);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2025, 6, 11);

    public KoopNlCvdrProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    { }

    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlCvdr";
    public override string DisplayName => "KOOP Centrale Voorziening Decentrale Regelgeving (CVDR) (NL)";
    public override string ShortName => "koopcvdr";
    public override string Abbreviation => "cvr";

    public override string Description => "{res:fenladex_product_description_koop_cvdr}";

    /// <summary>
    /// The GUID is fixed, so the default connection keeps the same identity every time it is built.
    /// It differs from the BWB provider's id, so the two defaults do not collide.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("3fcc6ac6-9230-4842-9131-90a6b1e9f538");

    public override string IconResourceName16 => "koop_cvdr_16.png";
    public override string IconResourceName32 => "koop_cvdr_32.png";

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

    /// <summary>
    /// These are the catalog, search area and default filter field consumed by the base class.
    /// "title" is the English field name, where the BWB provider uses "titel".
    /// </summary>
    protected override string MainCatalog => "CVDR";
    protected override string SruProductArea => "cvdr";
    protected override string SruFieldForDefaultFilter => "title";
}

/*
 * Registers one KOOP collection on the XML base provider by overriding only constants: identity
 * strings, icons, support contacts, and the catalog, SRU product area and default filter field
 * that the base class reads. Nothing is computed or stored per instance, and the constructor only
 * forwards its arguments.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlPucOpenDataProvider
    : KoopNlXmlBaseProvider
{
    public KoopNlPucOpenDataProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlPucOpenData";

    /// <summary>
    /// The display name spells out the abbreviation that MainCatalog returns as "PUC", while
    /// SruProductArea uses "pod", so the three strings must be changed separately.
    /// </summary>
    public override string DisplayName => "KOOP Publicatieplatform UitvoeringsContent (PUC) Open Data (NL)";

    public override string ShortName => "kooppucod";

    public override string Abbreviation => "puc";

    public override string Description => "{res:fenladex_product_description_koop_puc_open_data}";

    /// <summary>
    /// The Guid is parsed from the same literal on every read, so each call yields an equal value.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("8f8914b3-69db-494d-9cd6-9677580136c5");

    public override string IconResourceName16 => "koop_puc_16.png";

    public override string IconResourceName32 => "koop_puc_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    public override string PlatformFunctionalSupportEmailAddress => null;

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2025, 6, 11);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2025, 6, 11);

    protected override string MainCatalog
    {
        get
        {
            return "PUC";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "pod";
        }
    }
    
    /// <summary>
    /// The XML-based providers in this set override this field and the JSON-based ones do not. Here
    /// it is "title", as in two of the others, while one uses "titel".
    /// </summary>
    protected override string SruFieldForDefaultFilter
    {
        get
        {
            return "title";
        }
    }
}

/*
 * Plugs one KOOP collection into the provider framework by deriving from the XML base provider and
 * overriding only constants: names, icons, support contacts, and the catalog and SRU settings that
 * the base class reads. Every member returns a fixed value, so the class holds no per-instance
 * state and its constructor only forwards its three arguments to the base.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlEuropeseRichtlijnenProvider
    : KoopNlXmlBaseProvider
{
    public KoopNlEuropeseRichtlijnenProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    /// <summary>
    /// All ten KOOP providers in this set return 2450, so this value alone cannot order them among
    /// each other.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlEuropeseRichtlijnen";

    public override string DisplayName => "KOOP Europese Richtlijnen (NL)";

    public override string ShortName => "kooper";

    public override string Abbreviation => "er";

    public override string Description => "{res:fenladex_product_description_koop_europese_richtlijnen}";

    public override Guid DefaultConnectionId => new Guid("998d07bb-de94-46d6-a3ae-fb554810267d");

    public override string IconResourceName16 => "koop_er_16.png";

    public override string IconResourceName32 => "koop_er_32.png";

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

    /// <summary>
    /// MainCatalog and SruProductArea are set independently: "ER" and "eur" differ in case and
    /// spelling, so one cannot be derived from the other.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return "ER";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "eur";
        }
    }
    
    /// <summary>
    /// Only the XML-based providers in this set override the default filter field. The JSON-based
    /// ones leave it to their base.
    /// </summary>
    protected override string SruFieldForDefaultFilter
    {
        get
        {
            return "title";
        }
    }
}

/*
 * Registers one KOOP collection on the JSON base provider by overriding only constants: names,
 * icons, support contacts, and the main catalog and SRU product area that the base class uses. No
 * member computes anything or holds state, and the constructor passes its three arguments straight
 * to the base.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlPlooiProvider
    : KoopNlJsonBaseProvider
{
    public KoopNlPlooiProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    public override int DiscoveryDatabaseSortingOrder => 2450;

    /// <summary>
    /// Name, ShortName and Abbreviation are three separate identifiers, none derived from another,
    /// so each must be edited on its own.
    /// </summary>
    public override string Name => "KoopNlPlooi";

    public override string DisplayName => "KOOP PLOOI (NL)";

    public override string ShortName => "koopplooi";

    public override string Abbreviation => "pli";

    public override string Description => "{res:fenladex_product_description_koop_plooi}";

    public override Guid DefaultConnectionId => new Guid("abe6ee42-b340-48b3-b572-c3fb0232d626");

    public override string IconResourceName16 => "koop_plooi_16.png";

    public override string IconResourceName32 => "koop_plooi_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    /// <summary>
    /// No functional support contact is given at all: every Functional member of this provider
    /// returns null.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress => null;

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2025, 6, 11);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2025, 6, 11);

    /// <summary>
    /// "PLOOI" and "plooi" differ only in case, but MainCatalog and SruProductArea are still
    /// separate overrides that must be kept in step by hand.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return "PLOOI";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "plooi";
        }
    }
}

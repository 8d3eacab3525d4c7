/*
 * Registers one KOOP collection on the XML base provider by overriding only constants: identity
 * strings, icons, support contacts, and the catalog, SRU product area and default filter field
 * that the base class reads. No per-instance state exists, and the constructor only forwards its
 * arguments.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlWetgevingskaderProvider
    : KoopNlXmlBaseProvider
{
    public KoopNlWetgevingskaderProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    /// <summary>
    /// Shares the value 2450 with every other provider in this set.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlWetgevingskader";

    public override string DisplayName => "KOOP Wetgevingskader (NL)";

    /// <summary>
    /// ShortName "koopwd" and Abbreviation "wgk" are unrelated strings, while SruProductArea
    /// repeats "wgk". Each is its own override.
    /// </summary>
    public override string ShortName => "koopwd";

    public override string Abbreviation => "wgk";

    public override string Description => "{res:fenladex_product_description_koop_wetgevingskader}";

    public override Guid DefaultConnectionId => new Guid("5a1595a7-9a19-4991-90f6-74a3a3093c55");

    public override string IconResourceName16 => "koop_wetgevingskader_16.png";

    public override string IconResourceName32 => "koop_wetgevingskader_32.png";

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
            // MainCatalog "Wetgeving" differs from SruProductArea "wgk", so a catalog rename must
            // update both.
            return "Wetgeving";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "wgk";
        }
    }
    
    protected override string SruFieldForDefaultFilter
    {
        get
        {
            // Matches the "title" filter field of two other XML providers here; only the
            // Staatsalmanak provider uses "titel".
            return "title";
        }
    }
}

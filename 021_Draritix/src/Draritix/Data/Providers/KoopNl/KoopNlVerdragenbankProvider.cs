/*
 * Registers one KOOP collection on the JSON base provider by overriding only constants: names,
 * icons, support contacts, and the main catalog and SRU product area that the base class reads.
 * Every getter returns a literal or null, and the constructor forwards its three arguments
 * unchanged to the base.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlVerdragenbankProvider
    : KoopNlJsonBaseProvider
{
    public KoopNlVerdragenbankProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlVerdragenbank";

    public override string DisplayName => "KOOP Verdragenbank (NL)";

    public override string ShortName => "koopvb";

    /// <summary>
    /// Abbreviation and SruProductArea both return "vd" here, yet they are separate overrides, so
    /// changing one leaves the other as it is.
    /// </summary>
    public override string Abbreviation => "vd";

    public override string Description => "{res:fenladex_product_description_koop_verdragenbank}";

    public override Guid DefaultConnectionId => new Guid("8d843f25-617e-4ed8-b750-a969c5bdad6d");

    public override string IconResourceName16 => "koop_verdragenbank_16.png";

    public override string IconResourceName32 => "koop_verdragenbank_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    /// <summary>
    /// The functional support e-mail is filled in here, while the other functional contacts stay
    /// null.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress => "verdragenbank@koop.overheid.nl";

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly System.DateTime DRIVER_CREATED_ON = new System.DateTime(2025, 6, 11);

    private static readonly System.DateTime DRIVER_LAST_FULL_REVIEW_ON = new System.DateTime(2025, 6, 11);

    protected override string MainCatalog
    {
        get
        {
            // MainCatalog "Verdragen" is shorter than the wording in the display name, so it
            // cannot be derived from it and must be kept up to date by hand.
            return "Verdragen";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "vd";
        }
    }
}

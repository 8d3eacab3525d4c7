/*
 * Registers one KOOP collection on the JSON base provider by overriding only constants: names,
 * icons, support contacts, and the main catalog and SRU product area the base class uses. No
 * member computes anything or keeps state, and the constructor passes its three arguments straight
 * to the base.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlTuchtrechtProvider
    : KoopNlJsonBaseProvider
{
    public KoopNlTuchtrechtProvider(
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

    public override string Name => "KoopNlTuchtrecht";

    public override string DisplayName => "KOOP Tuchtrecht (NL)";

    public override string ShortName => "kooptr";

    public override string Abbreviation => "tr";

    public override string Description => "{res:fenladex_product_description_koop_tuchtrecht}";

    /// <summary>
    /// The Guid is parsed from the same literal on every read, so each call yields an equal value.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("9e6975e9-5f77-4558-971c-5fc20176162d");

    public override string IconResourceName16 => "koop_tuchtrecht_16.png";

    public override string IconResourceName32 => "koop_tuchtrecht_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    /// <summary>
    /// The functional support e-mail is filled in here, while the other functional contacts stay
    /// null.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress => "tuchtrecht@koop.overheid.nl";

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly System.DateTime DRIVER_CREATED_ON = new System.DateTime(2025, 6, 11);

    private static readonly System.DateTime DRIVER_LAST_FULL_REVIEW_ON = new System.DateTime(2025, 6, 11);

    /// <summary>
    /// "Tuchtrecht" and "tuchtrecht" differ only in case, but MainCatalog and SruProductArea are
    /// still set separately.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return "Tuchtrecht";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "tuchtrecht";
        }
    }
}

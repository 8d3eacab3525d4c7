/*
 * Registers one KOOP collection on the JSON base provider by overriding only constants: names,
 * icons, support contacts, and the main catalog and SRU product area the base class reads. Every
 * getter returns a literal or null, and the constructor forwards its three arguments unchanged to
 * the base.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlSamenwerkendeCatalogiProvider
    : KoopNlJsonBaseProvider
{
    public KoopNlSamenwerkendeCatalogiProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlSamenwerkendeCatalogi";

    public override string DisplayName => "KOOP Samenwerkende Catalogi (NL)";

    /// <summary>
    /// ShortName "koopsc" and Abbreviation "sc" share an ending, but nothing in the code ties them
    /// together, so editing one leaves the other unchanged.
    /// </summary>
    public override string ShortName => "koopsc";

    public override string Abbreviation => "sc";

    public override string Description => "{res:fenladex_product_description_koop_samenwerkende_catalogi}";

    /// <summary>
    /// The Guid is parsed from the same literal on every read, so each call yields an equal value.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("9376f245-041c-4016-ae30-a9699a1f584e");

    public override string IconResourceName16 => "koop_samenwerkende_catalogi_16.png";

    public override string IconResourceName32 => "koop_samenwerkende_catalogi_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    public override string PlatformFunctionalSupportEmailAddress => null;

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly System.DateTime DRIVER_CREATED_ON = new System.DateTime(2025, 6, 11);

    private static readonly System.DateTime DRIVER_LAST_FULL_REVIEW_ON = new System.DateTime(2025, 6, 11);

    /// <summary>
    /// MainCatalog returns the collection name in mixed case and SruProductArea returns it in
    /// lowercase. They are independent strings, so a rename must touch both.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return "SamenwerkendeCatalogi";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "samenwerkendecatalogi";
        }
    }
}

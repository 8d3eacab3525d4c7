/*
 * Registers one KOOP collection on the JSON base provider, supplying fixed identity strings,
 * icons, contacts and catalog values, plus a static throughput table. The table is built once when
 * the type initializes. Callers reach it through both a static and an instance property, and both
 * return the same object.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlOfficielePublicatiesProvider
    : KoopNlJsonBaseProvider
{
    public KoopNlOfficielePublicatiesProvider(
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

    public override string Name => "KoopNlOfficielePublicaties";

    public override string DisplayName => "KOOP Officiële Publicaties (NL)";

    public override string ShortName => "koopop";

    public override string Abbreviation => "ops";

    public override string Description => "{res:fenladex_product_description_koop_officiele_publicaties}";

    public override Guid DefaultConnectionId => new Guid("877b014c-37d6-4fe5-b1ab-79b7d51d2aa0");

    public override string IconResourceName16 => "koop_officiele_publicaties_16.png";

    public override string IconResourceName32 => "koop_officiele_publicaties_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    /// <summary>
    /// An e-mail address is given here for functional support, while the other functional contact
    /// fields stay null.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress => "oep@koop.overheid.nl";

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly System.DateTime DRIVER_CREATED_ON = new System.DateTime(2025, 6, 6);

    private static readonly System.DateTime DRIVER_LAST_FULL_REVIEW_ON = new System.DateTime(2025, 6, 6);

    protected override string MainCatalog
    {
        get
        {
            return "OfficielePublicaties";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "officielepublicaties";
        }
    }

    /// <summary>
    /// Each row is a table name followed by tab-separated columns in which only the second holds a
    /// number, and each row ends with a newline. This matches the figures object, where only the
    /// second of four arguments is set.
    /// </summary>
    private static readonly StaticThroughputTable staticThroughputTable =
        new StaticThroughputTable(
            new StaticThroughputFigures(null, 21100, null, null),
            "OfficielePublicaties.KOOP.Entries\t\t6890\t\t\n"
            + "OfficielePublicaties.KOOP.EntryEnrichments\t\t48700\t\t\n"
            + "OfficielePublicaties.KOOP.EventsByDate\t\t266000\t\t\n");

    /// <summary>
    /// Public and static so the table can be read without an instance; the override below returns
    /// this same object.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfKoopNlOfficielePublicatiesProvider => staticThroughputTable;

    public override StaticThroughputTable StaticThroughput => StaticThroughputOfKoopNlOfficielePublicatiesProvider;
}

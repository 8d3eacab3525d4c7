/*
 * Registers one KOOP collection on the JSON base provider with fixed identity strings, icons,
 * contacts and catalog values, and adds a one-row static throughput table. The table is created
 * once at type initialization and is exposed through a static property and an instance override
 * that return the same object.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlSgDigitaalProvider
    : KoopNlJsonBaseProvider
{
    public KoopNlSgDigitaalProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlSgDigitaal";

    public override string DisplayName => "KOOP Staten Generaal Digitaal (NL)";

    public override string ShortName => "koopsgd";

    public override string Abbreviation => "sgd";

    public override string Description => "{res:fenladex_product_description_koop_sg_digitaal}";

    public override Guid DefaultConnectionId => new Guid("e9b99ff6-dd5f-4c76-926e-15dec6829d4b");

    public override string IconResourceName16 => "koop_sg_digitaal_16.png";

    public override string IconResourceName32 => "koop_sg_digitaal_32.png";

    public override string PlatformTechnicalSupportEmailAddress => "cup@koop.overheid.nl";

    public override string PlatformTechnicalSupportUrl => "https://www.koopoverheid.nl/contact";

    public override string PlatformTechnicalSupportPhoneNumber => null;

    public override string PlatformTechnicalSupportDiscordCommunity => null;

    public override string PlatformFunctionalDocumentationURL => null;

    /// <summary>
    /// The functional support e-mail is filled in here, while the other functional contacts stay
    /// null.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress => "oep@koop.overheid.nl";

    public override string PlatformFunctionalSupportUrl => null;

    public override string PlatformFunctionalSupportPhoneNumber => null;

    public override string PlatformFunctionalSupportDiscordCommunity => null;

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2025, 6, 11);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2025, 6, 11);

    protected override string MainCatalog
    {
        get
        {
            // "SGD" and "sgd" differ only in case, yet MainCatalog and SruProductArea are separate
            // overrides.
            return "SGD";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            return "sgd";
        }
    }

    /// <summary>
    /// The single row's only numeric column and the figures' second argument carry the same value,
    /// 5960. Changing one without the other would make them disagree.
    /// </summary>
    private static readonly StaticThroughputTable staticThroughputTable =
        new StaticThroughputTable(
            new StaticThroughputFigures(null, 5960, null, null),
            "SGD.KOOP.Entries\t\t5960\t\t\n");

    /// <summary>
    /// Static, so it can be read without constructing the provider; the instance override below
    /// hands back this same table.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfKoopNlSgDigitaalProvider => staticThroughputTable;

    public override StaticThroughputTable StaticThroughput => StaticThroughputOfKoopNlSgDigitaalProvider;
}

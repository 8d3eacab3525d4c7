/*
 * Registers one KOOP collection on the XML base provider. Beyond the constant identity, icon and
 * contact values, it adjusts more SRU settings than its siblings: a default filter field spelled
 * "titel", its own field path, and a flag that turns off enrichment data. Every member is a
 * constant getter, and the constructor only forwards its arguments.
 */
using System;
using System.Data.Common;

using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.KoopNl;

public class KoopNlStaatsalmanakProvider
    : KoopNlXmlBaseProvider
{
    public KoopNlStaatsalmanakProvider(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep
    )
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }
    
    public override int DiscoveryDatabaseSortingOrder => 2450;

    public override string Name => "KoopNlStaatsalmanak";

    public override string DisplayName => "KOOP Staatsalmanak (NL)";

    public override string ShortName => "koopsa";

    public override string Abbreviation => "sa";

    public override string Description => "{res:fenladex_product_description_koop_staatsalmanak}";

    public override Guid DefaultConnectionId => new Guid("86e5a777-615f-474e-b4f3-458a49c73a5e");

    public override string IconResourceName16 => "koop_staatsalmanak_16.png";

    public override string IconResourceName32 => "koop_staatsalmanak_32.png";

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
            return "SA";
        }
    }
    
    protected override string SruProductArea
    {
        get
        {
            // The SRU product area "oo" shares no letters with MainCatalog "SA", so neither can be
            // inferred from the other.
            return "oo";
        }
    }
    
    protected override string SruFieldForDefaultFilter
    {
        get
        {
            // The other XML providers in this set use "title". Copying this setting from a sibling
            // would change the filter field.
            return "titel";
        }
    }
    
    protected override string SruFieldPath
    {
        get
        {
            // Among these providers, only this one overrides the field path. The value ends at the
            // "sru1:" prefix with no element name after it.
            return "sru1:originalData/sru1:record/sru1:";
        }
    }
    
    protected override bool HasEnrichmentData
    {
        get
        {
            // Only this provider in the set overrides HasEnrichmentData, and it returns false.
            return false;
        }
    }
}

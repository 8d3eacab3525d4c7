using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.XmlAuditFile;

/// <summary>
/// Draritix SQL database provider access to XAA files, the XML audit files of point of sale
/// systems.
/// </summary>
public abstract class XaaProvider : XmlProviderFromFileBase
{
    /// <summary>
    /// Name of the database catalog.
    /// </summary>
    protected const string CATALOG = "XAA";

    /// <summary>
    /// Specification version of the XML file.
    /// </summary>
    protected abstract string SpecificationVersion { get; }

    public XaaProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    protected override string MainCatalog => CATALOG;

    /// <summary>
    /// Audit files are discovered among the business applications, as the bank statement files are.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    public override int DiscoveryGroupSortingOrder => 3000;

    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    public override string DefaultXmlExtension => FileBasicUtility.GetSearchPatternWithCompressedVariants("*.xaa");
}

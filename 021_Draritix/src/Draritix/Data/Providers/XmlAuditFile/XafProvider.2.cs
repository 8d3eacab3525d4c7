using System.Collections.Generic;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.XmlAuditFile;

namespace Draritix.Data.Providers.XmlAuditFile;

/// <summary>
/// Draritix SQL database provider access to XAF files.
/// </summary>
public abstract class XafProvider : XmlAuditFileProvider
{
    /// <summary>
    /// Name of Draritix Data Provider account.
    /// </summary>
    protected const string CATALOG = "XAF";


    /// <summary>
    /// Default company address information, only one occurrence per partition.
    /// This is different from bank relation streets and addresses.
    /// </summary>
    protected const string TABLE_COMPANY_STREET_ADDRESSES = "CompanyStreetAddresses";

    /// <summary>
    /// Default company address information, only one occurrence per partition.
    /// This is different from bank relation streets and addresses.
    /// </summary>
    protected const string TABLE_COMPANY_POSTAL_ADDRESSES = "CompanyPostalAddresses";

    /// <summary>
    /// Specification of a financial institution account.
    /// </summary>
    protected const string TABLE_TRANSACTION_REGISTER = "TransactionRegisters";

    /// <summary>
    /// VAT rates.
    /// </summary>
    protected const string TABLE_VAT_CODES = "VatCodes";

    /// <summary>
    /// Header for a partition like a company administration.
    /// </summary>
    protected const string TABLE_HEADERS = "Headers";    
    
    /// <summary>
    /// Companies from the headers.
    /// </summary>
    protected const string TABLE_COMPANIES = "Companies";
    
    /// <summary>
    /// Specification version of the XML file.
    /// </summary>
    protected abstract string SpecificationVersion { get; }

    /// <summary>
    /// Each rule pairs a table with an XML subtree that is not descended while reading that table,
    /// so every table only walks the part of the file it needs. Headers skips the whole company
    /// element and Companies skips the header, so those two tables split the root between them. The
    /// VAT code and address tables skip the large company sections such as opening balance,
    /// transactions, customers/suppliers and periods. The "xaf" prefix in these paths is the one
    /// bound by DefaultXmlNamespaces.
    /// </summary>
    private readonly IgnoreRuleForType[] _xafIgnoreRuleForType =
    [
        new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
        new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:transactions"),
        new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:customersSuppliers"),
        new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:periods"),
        new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:transactions"),

        new IgnoreRuleForType(TABLE_HEADERS, "/xaf:auditfile/xaf:company"),
        
        new IgnoreRuleForType(TABLE_COMPANIES, "/xaf:auditfile/xaf:header"),

        new IgnoreRuleForType(TABLE_TRANSACTION_REGISTER, "/xaf:auditfile/xaf:company/xaf:openingBalance"),

        new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
        new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
        new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:customersSuppliers"),
        new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:periods"),
        new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
        new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:vatCodes"),

        new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
        new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
        new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:customersSuppliers"),
        new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:periods"),
        new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
        new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:vatCodes"),

    ];

    /// <summary>
    /// Nullable only to match the base property. This provider always returns 240, because the
    /// field is read-only and set only here.
    /// </summary>
    private readonly int? _defaultExtendedStringMaximumLength = 240;

    /// <summary>
    /// Returns the extended string maximum length. Default 240 because original 255 triggers problems due to
    /// alignment of bytes (extended string allows two bytes for length, so 257 would be next block).
    /// </summary>
    protected override int? DefaultExtendedStringMaximumLength => _defaultExtendedStringMaximumLength;

    /// <summary>
    /// Constructs a provider.
    /// </summary>
    /// <param name="owner">Non-null global state.</param>
    /// <param name="executionOptions">Non-null execution options.</param>
    /// <param name="sqlExecutionStep">Non-null SQL source.</param>
    public XafProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
        // Do nothing.
    }

    /// <summary>
    /// List of paths not to be descended.
    /// </summary>
    protected override IgnoreRuleForType[] XmlPathsNotToBeDescended
        => _xafIgnoreRuleForType;

    /// <summary>
    /// Provider description.
    /// </summary>
    public override string Description => "{res:fenladex_xaf_provider_description}";

    /// <summary>
    /// Factory methods for XML column name mappings.
    /// </summary>
    /// <param name="owner">Non-null global state.</param>
    /// <param name="executionOptions">Non-null execution options.</param>
    protected override List<XmlColumnNameMapping> CreateXmlColumnNameMappings(
        GlobalState owner, ExecutionOptions executionOptions, string defaultName, string defaultAttributeName
    )
    {
        // Description elements sit at three nesting levels: transactions, journal and transaction
        // line. Each mapping gives its "desc" element the column name "{parent}description", so
        // descriptions from different levels get distinct column names.
        List<XmlColumnNameMapping> result =
        [
            new XmlColumnNameMapping(owner, executionOptions,
                "auditfile", // Table name in table mapping file.
                XmlTypeCode.Element, "/xaf:auditfile/xaf:company/xaf:transactions/xaf:desc/",
                "{parent}description"),

            new XmlColumnNameMapping(owner, executionOptions,
                "auditfile", // Table name in table mapping file.
                XmlTypeCode.Element, "/xaf:auditfile/xaf:company/xaf:transactions/xaf:journal/xaf:desc/",
                "{parent}description"),

            new XmlColumnNameMapping(owner, executionOptions,
                "auditfile", // Table name in table mapping file.
                XmlTypeCode.Element, "/xaf:auditfile/xaf:company/xaf:transactions/xaf:journal/xaf:transaction/xaf:trLine/xaf:desc/",
                "{parent}description")
        ];

        // Appending the base mappings afterwards keeps these XAF-specific entries ahead of the
        // generic ones in the returned list.
        result.AddRange(base.CreateXmlColumnNameMappings(owner, executionOptions, defaultName, defaultAttributeName));

        return result;
    }

    /// <summary>
    /// Name of the provider aka brand.
    /// </summary>
    protected override string MainCatalog => CATALOG;

    /// <summary>
    /// Default extension of the XML files for the file open dialog.
    /// </summary>
    public override string DefaultXmlExtension => "*.xaf";

    /// <summary>
    /// Value for the "Namespaces" XML file connection parameter.
    /// </summary>
    public override string? DefaultXmlNamespaces
    {
        get
        {
            var namespaceUrl = NamespaceUrl;

            // A null or empty namespace returns null rather than "xaf=", so no half-empty prefix
            // binding is produced. For example, a namespace URL U yields "xaf=U".
            return string.IsNullOrEmpty(namespaceUrl) ? null : $"xaf={namespaceUrl}";
        }
    }

    /// <summary>
    /// Called after the finish of all Open() calls after successful execution.
    /// </summary>
    /// <param name="owner">Non-null owning global state.</param>
    /// <param name="executionOptions">Non-null execution options for data access.</param>
    /// <param name="sqlExecutionStep">Non-null SQL source.</param>
    protected override void OnAfterOpenInternal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
    )
    {
        // Enhances general integrity checks.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

        // The base checks run first, so the container id is only set once they have passed. The id
        // is passed as a delegate rather than a computed value, and it has the form "<logon
        // code>@xaf".
        SetDataContainerId(owner, executionOptions, () => $"{DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)}@xaf");
    }

    /// <summary>
    /// Label singular representing the partitions. Like "tenant" or "company".
    /// </summary>
    public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_company");
    }

    /// <summary>
    /// Label plural representing the partitions. Like "tenants" or "companies".
    /// </summary>
    public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_companies");
    }

    /// <summary>
    /// Label which describe rolled up partitions. Like "cluster".
    /// </summary>
    public override string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_company_cluster");
    }

    /// <summary>
    /// Label which describe rolled up partitions at highest level. Like "shared service center".
    /// </summary>
    public override string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_shared_service_center");
    }

    /// <summary>
    /// Indicates if the database supports multiple partitions like tenants or companies.
    /// </summary>
    public override bool SupportsPartitions => true;

    /// <summary>
    /// Indicates if the database supports no selected any partitions which will result in cross partition queries only.
    /// </summary>
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// Indicates if the database supports multiple selected partitions (sequential within the same connection).
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Gets a list of available partitions, companies.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Non-null execution options.</param>
    /// <param name="sqlExecutionStep">Non-null SQL source.</param>
    /// <param name="failWhenPartitionListNotAvailable">Value indicating if execution may fail by exception if the list of partitions is not available.</param>
    protected override (ActionResultStatus status, PartitionInfo? info) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable
    )
    {
        ActionResultStatus result;

        PartitionInfo? partitionInfo;

        // Partitions can only be reported once the file is open. With SupportsNoSelectedPartitions
        // and SupportsMultipleSelectedPartitions both false, exactly one partition must be
        // selected.
        if (IsOpened)
        {
            // The collection starts empty here.
            PartitionCollection partitionKeyValuesDictionaryObjectCollection = new PartitionCollection();

            // Will be read by model specific logic.
            partitionInfo = new PartitionInfo(owner, executionOptions, Manager, this, partitionKeyValuesDictionaryObjectCollection, UserInitialPartitions);

            result = ActionResultStatus.Succeeded;
        }
        else
        {
            // When the provider is not open, the failure is reported through the returned status
            // and this trace entry; no exception is thrown on this path.
            DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgenxpr001");

            // A failed status always comes with a null info, so callers must check the status
            // before using the info.
            partitionInfo = null;

            result = ActionResultStatus.Failed;
        }

        return (result, partitionInfo);
    }
}

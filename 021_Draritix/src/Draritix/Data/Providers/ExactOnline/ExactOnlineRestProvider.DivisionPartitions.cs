/*
 * Turns division rows from the remote accounting API into the application's `Partition` objects,
 * and supplies the provider-specific table-name rules and sample queries. `DivisionToPartition`
 * checks the division's required fields and reuses rate-limit statistics from any partition
 * already registered under the same code. It then copies company and owner-customer details into
 * the new partition, using `FormatBusinessType` for both legal-form values. `GetObjectName` and
 * `GetDeviatingTableForTrickleLoading` redirect table names, and `GetSampleSqlStatements` puts two
 * fixed sample queries ahead of the base class's samples.
 */
using System.Collections.Generic;
using Exact.Web.Api.Models;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using SystemDivision = Exact.Web.Api.Models.SystemDivision;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineRestProvider
    : ODataV2WithOAuthProviderBase
    , IDocumentManagement
{
    /// <summary>
    /// Builds one partition from a division row. It throws `DraritixSystemException` when the code
    /// or description is null or empty, because both become the partition's identity and display
    /// names.
    /// </summary>
    internal Partition DivisionToPartition(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SystemDivision.Row division,
        bool isSelected,
        bool isSelectedByDefault,
        List<PartitionTag> tags)
    {
        var encrypted = false;

        // VAT number may vary if different per administration.
        string divisionCustomerVatNumber = null;
        // The VAT number from the connect options only applies to the customer they were
        // configured for. For a division owned by any other customer, `ownerCompanyVatNumber`
        // stays null rather than taking a wrong value.
        if (_connectOptions != null && _connectOptions.DivisionCustomerId == division.CustomerId)
        {
            divisionCustomerVatNumber = _connectOptions.DivisionCustomerVatNumber;
        }
        
        // This legal form comes from the owning customer's business type. The division's own
        // business type fields are formatted separately for `companyLegalForm` at the end of the
        // constructor call.
        string businessType = FormatBusinessType(division.CustomerBusinessTypeCode, division.CustomerBusinessTypeDescription);
        
        var divisionKey = division.CodeAsString;
        var divisionName = division.Description;

        if (string.IsNullOrEmpty(divisionKey))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor767",
                "Missing division code.");
        }
        
        if (string.IsNullOrEmpty(divisionName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor768",
                "Missing division description.");
        }

        // For continuation of statistics, we need to copy the statistics of the existing partition that many not be fully loaded at the time of the call but its structure is always available (nonblocking queue).
        RateLimitInfo rateLimitInfo;

        // Looks up an existing partition under the same division code. This lets its rate-limit
        // counters carry over into the new partition instead of restarting from zero.
        if (GetPartitionCollectionBootstrap(owner, executionOptions).TryGet(owner, executionOptions, divisionKey, out var oldPartition))
        {
            // Falls back to a fresh `RateLimitInfo` when the old partition has no statistics yet
            // or its statistics hold no rate-limit info.
            rateLimitInfo = oldPartition.Statistics?.RateLimitInfo ?? new RateLimitInfo(owner, executionOptions);
        }
        else
        {
            rateLimitInfo = new RateLimitInfo(owner, executionOptions);
        }

        // Only the rate-limit info is known at this point, so the user counts and non-standardized
        // statistics are left null.
        var statisticsDefaults = new PartitionStatistics(
            owner,
            executionOptions,
            numberOfDefinedUsers: null,
            numberOfActiveUsers: null,
            rateLimitInfo: rateLimitInfo,
            nonStandardizedStatistics: null);

        // `Status` 1 marks the partition active and 2 marks it archived. Any other value sets
        // neither flag. `DivisionMoveDate` is converted to UTC only when present and otherwise
        // passed on as null.
        return
            new Partition(
                owner,
                executionOptions,
                code: divisionKey,
                shortName: division.Label,
                name: divisionName,
                description: divisionName,
                allowWrite: !encrypted,
                isSelected: isSelected,
                isSelectedByDefault: isSelectedByDefault, // Also indicates that no partition prefix is needed.
                companyName: divisionName,
                companyAddressLine1: division.AddressLine1,
                companyCity: division.City,
                companyPostalCode: division.Postcode,
                companyCoCNumber: division.ChamberOfCommerceNumber,
                companyVatNumber: division.VatNumber,
                companyWebSite: division.Website,
                companyEmailAddress: division.Email,
                companyRsinNumber: division.RsinNumber,
                tagValues: tags,
                companyState: division.State,
                companyCountry: division.Country,
                companyPhone: division.Phone,
                createdUtc: division.Created,
                modifiedUtc: division.Modified,
                ownerCompanyCode: division.CustomerCode,
                ownerCompanyName: division.CustomerName,
                isActive: division.Status == 1,
                isArchived: division.Status == 2,
                ownerCompanyGuid: division.CustomerId,
                ownerCompanyId: $"{division.CustomerId}",
                partitionStatistics: statisticsDefaults,
                ownerCompanyCountry: division.CustomerCountry,
                ownerCompanyVatNumber: divisionCustomerVatNumber,
                ownerCompanyCity: division.CustomerCity,
                ownerCompanyWebSite: division.CustomerWebsite,
                ownerCompanyPostalCode: division.CustomerPostcode,
                ownerCompanyEmailAddress: division.CustomerEmail,
                ownerCompanyCocNumber: division.CustomerChamberOfCommerceNumber,
                ownerCompanyPhone: division.CustomerPhone,
                ownerCompanyAddressLine1: division.CustomerAddressLine1,
                ownerCompanyAddressLine2: division.CustomerAddressLine2,
                ownerCompanyAddressLine3: division.CustomerAddressLine3,
                ownerCompanySbiCode: division.CustomerSbiCode,
                ownerCompanyLegalForm: businessType,
                companyServerMoveDateUtc: division.DivisionMoveDate?.ToUniversalTime(),
                ownerCompanyCurrencyCode: division.CustomerCurrency,
                ownerCompanyRsinNumber: division.CustomerRsinNumber,
                ownerCompanySiretNumber: division.CustomerSiretNumber,
                companyAddressLine2: division.AddressLine2,
                companyAddressLine3: division.AddressLine3,
                companyCurrencyCode: division.Currency,
                companyLegalForm: FormatBusinessType(division.BusinessTypeCode, division.BusinessTypeDescription)
            );
    }
    
    /// <summary>
    /// The checks run in order, so a code listed in the fixed mappings returns its abbreviation and
    /// ignores the description. For example, "41" with any description gives "BV". An unlisted code
    /// "99" with description "X" gives "99-X", and with no description gives "99". A null or empty
    /// code returns null even if a description is present.
    /// </summary>
    private static string FormatBusinessType(string businessTypeCode, string businessTypeDescription)
    {
        if (businessTypeCode == "41" || businessTypeCode == "723" || businessTypeCode == "015" || businessTypeCode == "57")
        {
            return "BV";
        }
        
        if (businessTypeCode == "014")
        {
            return "NV";
        }
        
        if (businessTypeCode == "71")
        {
            return "VER"; // Vereniging
        }
        
        if (businessTypeCode == "74")
        {
            return "ST"; // Stichting
        }
        
        if (! string.IsNullOrEmpty(businessTypeCode))
        {
            if (! string.IsNullOrEmpty(businessTypeDescription))
            {
                return $"{businessTypeCode}-{businessTypeDescription}";
            }
            
            return businessTypeCode;
        }
        
        return null;
    }

    /// <summary>
    /// This map is static, so every provider instance shares it. `GetObjectName` uses it to swap in
    /// a table name for a given service URL.
    /// </summary>
    private static Dictionary<string, string> _tableNameByServiceUrl;

    /// <summary>
    /// Schema and catalog are always passed through unchanged. Only the table name can be replaced,
    /// and only when the service URL has an entry in `_tableNameByServiceUrl`.
    /// </summary>
    protected override void GetObjectName(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string serviceUrlForSelect,
        string schema,
        string catalog,
        string tableName,
        out string newSchema,
        out string newCatalog,
        out string newTableName)
    {
        newSchema = schema;
        newCatalog = catalog;

        if (_tableNameByServiceUrl.TryGetValue(serviceUrlForSelect, out var mappedTableName))
        {
            newTableName = mappedTableName;
        }
        else
        {
            newTableName = tableName;
        }
    }

    public override string GetDeviatingTableForTrickleLoading(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string fullQualifiedName)
    {
        // Maps each bulk table to its regular counterpart for trickle loading. Matching is by
        // exact, case-sensitive full name, so a name that differs in casing or qualification falls
        // through to null.
        switch (fullQualifiedName)
        {
            case "ExactOnlineREST.CRM.AccountsBulk":
                return "ExactOnlineREST.CRM.Accounts";

            case "ExactOnlineREST.FinancialTransaction.TransactionLinesBulk":
                return "ExactOnlineREST.FinancialTransaction.TransactionLines";

            // Voor periodiek vullen.
            case "ExactOnlineREST.Documents.DocumentAttachmentFilesBulk":
                return "ExactOnlineREST.Documents.DocumentAttachmentFiles";

            case "ExactOnlineREST.Documents.DocumentsBulk":
                return "ExactOnlineREST.Documents.Documents";

            case "ExactOnlineREST.SalesOrder.SalesOrderLinesBulk":
                return "ExactOnlineREST.SalesOrder.SalesOrderLines";
        }

        // Null tells the caller that the table has no deviating table and is trickle-loaded as
        // itself.
        return null;
    }

    /// <inheritdoc />
    public override IEnumerable<string> GetSampleSqlStatements(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        long? productBasedLimit)
    {
        // The method is an iterator, so nothing is built until it is enumerated. This
        // division-list sample comes first because it shows how to select partitions before
        // querying other tables.
        yield return
            ConstructSampleSqlStatement(
                owner,
                executionOptions,
                sqlExecutionStep,
                MainCatalog,
                "System",
                "SystemDivisions",
                null,
                productBasedLimit,
                "{res:fenladex_eol_sample_query_system_divisions}",
                "https://documentation.example/2017R2/exact-online-data-model/webhelp/exact-online-connector-exactonlinerest-system-systemdivisions.html",
                "https://forums.example/t/selecting-partitions-administrations-via-the-use-sql-statement/2172");

        // The second sample targets the incremental transaction-lines table, built from the schema
        // and table name properties rather than literal strings.
        yield return
            ConstructSampleSqlStatement(
                owner,
                executionOptions,
                sqlExecutionStep,
                MainCatalog,
                IncrementalSchemaName,
                TransactionLinesIncrementalTableName,
                null,
                productBasedLimit,
                "{res:fenladex_eol_sample_query_transaction_lines_incremental}",
                "https://documentation.example/2017R2/exact-online-data-model/webhelp/exact-online-connector-exactonlinerest-incremental-transactionlinesincremental.html",
                "https://forums.example/t/recommended-and-popular-exact-online-tables-for-2022/2340");

        // The base class's samples follow the two provider-specific ones. They are streamed one by
        // one, so the order and laziness of the base sequence are kept.
        foreach (var stmt in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
        {
            yield return
                stmt;
        }
    }
}

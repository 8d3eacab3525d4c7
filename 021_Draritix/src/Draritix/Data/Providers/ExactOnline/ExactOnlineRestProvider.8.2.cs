/*
 * Holds only static lookup tables that the rest of the Exact Online REST provider reads, with no
 * methods or instance state; each table is built once when the type is initialized and is shared
 * by every provider instance. The tables cover one-letter document action codes, size unit
 * multipliers, renamed REST object names, export names for endpoint path templates, getters for
 * partition properties, error message texts mapped to keys, and sync endpoints for incremental
 * loaders. Every table except PartitionPropertyGetters uses the default string comparer, so a key
 * matches only on exact, case-sensitive text. The two message tables show how exact this is: one
 * Dutch message appears twice, once without and once with a trailing "\r\n", and each copy has its
 * own business key. In the message tuples a null UserMessageKey or UserHintKey means that message
 * has no user-facing text or hint attached.
 */
using System;
using System.Collections.Generic;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement
{
    #region Constants

    #region Uploarding

    /// <summary>
    /// Maps each single-letter action code to its action name, as the entries spell out. Lookup is
    /// case-sensitive, so "d" does not find "Download". The indexer throws KeyNotFoundException for
    /// a code outside these five letters, so a caller that may see other codes should use
    /// TryGetValue instead.
    /// </summary>
    private static readonly Dictionary<string, string> DocumentActionNames = new Dictionary<string, string>()
    {
        { "D", "Download" },
        { "B", "Backup" },
        { "R", "Restore" },
        { "U", "Upload" },
        { "X", "Delete" }
    };

    /// <summary>
    /// Each value is the byte count of one unit as a power of 1024: KB is 1024, MB is 1024 × 1024 =
    /// 1048576 and GB is 1024 × 1024 × 1024 = 1073741824. The GB value still fits in an int, but
    /// twice that amount does not, so int arithmetic on sizes of 2 GB or more overflows. Units must
    /// be upper case, because "mb" is not a key here.
    /// </summary>
    private static Dictionary<string, int> SizeUnitMultipliers = new Dictionary<string, int>()
    {
        { "KB", 1024 },
        { "MB", 1048576 },
        { "GB", 1073741824 }
    };

    #endregion Uploarding

    #region Export

    /// <summary>
    /// As a static readonly field its value is fixed at true once the type is initialized and is
    /// the same for every provider instance. It cannot be changed per run without editing this
    /// line.
    /// </summary>
    private static readonly bool SuppressMailboxLogging = true;

    #endregion Export

    #endregion Constants

    #region Fields

    /// <summary>
    /// URL-mapping for changed SQL object names in REST API for backwards compatibility.
    /// </summary>
    private static Dictionary<string, string> ObjectNameMappings = new Dictionary<string, string>()
    {
        ["CRMAccountDocumentFolders"] = "ReadCRMAccountDocumentFolders",
        ["CRMAccountDocuments"] = "ReadCRMAccountDocuments",
        ["CRMDefaultAddressForAccount"] = "ReadCRMDefaultAddressForAccount",
        ["CRMDocuments"] = "ReadCRMDocuments",
        ["CRMDocumentsAttachments"] = "ReadCRMDocumentsAttachments",
        ["CRMOpportunityContacts"] = "ReadCRMOpportunityContacts",
        ["CRMOpportunityDocuments"] = "ReadCRMOpportunityDocuments",
        ["FinancialAgingOverview"] = "ReadFinancialAgingOverview",
        ["FinancialAgingOverviewByAccount"] = "ReadFinancialAgingOverviewByAccount",
        ["FinancialAgingPayablesList"] = "ReadFinancialAgingPayablesList",
        ["FinancialAgingPayablesListByAgeGroup"] = "ReadFinancialAgingPayablesListByAgeGroup",
        ["FinancialAgingReceivablesList"] = "ReadFinancialAgingReceivablesList",
        ["FinancialAgingReceivablesListByAgeGroup"] = "ReadFinancialAgingReceivablesListByAgeGroup",
        ["FinancialJournalStatusByFinancialPeriod"] = "ReadFinancialJournalStatusByFinancialPeriod",
        ["FinancialJournalStatusList"] = "ReadFinancialJournalStatusList",
        ["FinancialOutstandingInvoicesOverview"] = "ReadFinancialOutstandingInvoicesOverview",
        ["FinancialPayablesList"] = "ReadFinancialPayablesList",
        ["FinancialPayablesListByAccount"] = "ReadFinancialPayablesListByAccount",
        ["FinancialPayablesListByAccountAndAgeGroup"] = "ReadFinancialPayablesListByAccountAndAgeGroup",
        ["FinancialPayablesListByAgeGroup"] = "ReadFinancialPayablesListByAgeGroup",
        ["FinancialProfitLossOverview"] = "ReadFinancialProfitLossOverview",
        ["FinancialReceivablesList"] = "ReadFinancialReceivablesList",
        ["FinancialReceivablesListByAccount"] = "ReadFinancialReceivablesListByAccount",
        ["FinancialReceivablesListByAccountAndAgeGroup"] = "ReadFinancialReceivablesListByAccountAndAgeGroup",
        ["FinancialReceivablesListByAgeGroup"] = "ReadFinancialReceivablesListByAgeGroup",
        ["FinancialReportingBalanceByClassification"] = "ReadFinancialReportingBalanceByClassification",
        ["FinancialReturns"] = "ReadFinancialReturns",
        ["FinancialRevenueList"] = "ReadFinancialRevenueList",
        ["FinancialRevenueListByYear"] = "ReadFinancialRevenueListByYear",
        ["FinancialRevenueListByYearAndStatus"] = "ReadFinancialRevenueListByYearAndStatus",
        ["FinancialTransactionLines"] = "BulkFinancialTransactionLines",
        ["LogisticsAccountItems"] = "ReadLogisticsAccountItems",
        ["LogisticsItemDetailsByID"] = "ReadLogisticsItemDetailsByID",
        ["MailboxDefaultMailbox"] = "ReadMailboxDefaultMailbox",
        ["MailboxPreferredMailbox"] = "ReadMailboxPreferredMailbox",
        ["MailboxPreferredMailboxForOperation"] = "ReadMailboxPreferredMailboxForOperation",
        ["ManufacturingItemWarehouseStorageLocations"] = "InventoryItemWarehouseStorageLocations",
        ["ManufacturingSalesOrderLines"] = "BulkSalesOrderSalesOrderLines",
        ["OpeningBalanceAfterEntry"] = "OpeningBalanceCurrentYearAfterEntry",
        ["OpeningBalanceProcessed"] = "OpeningBalanceCurrentYearProcessed",
        ["OutstandingInvoicesOverview"] = "ReadFinancialOutstandingInvoicesOverview",
        ["ProjectCostEntryExpensesByProject"] = "ReadProjectCostEntryExpensesByProject",
        ["ProjectCostEntryRecentAccounts"] = "ReadProjectCostEntryRecentAccounts",
        ["ProjectCostEntryRecentAccountsByProject"] = "ReadProjectCostEntryRecentAccountsByProject",
        ["ProjectCostEntryRecentCostTypes"] = "ReadProjectCostEntryRecentCostTypes",
        ["ProjectCostEntryRecentCostTypesByProject"] = "ReadProjectCostEntryRecentCostTypesByProject",
        ["ProjectCostEntryRecentExpensesByProject"] = "ReadProjectCostEntryRecentExpensesByProject",
        ["ProjectCostEntryRecentProjects"] = "ReadProjectCostEntryRecentProjects",
        ["ProjectCostTypes"] = "ReadProjectCostTypes",
        ["ProjectCostTypesByDate"] = "ReadProjectCostTypesByDate",
        ["ProjectCostTypesByProjectAndDate"] = "ReadProjectCostTypesByProjectAndDate",
        ["ProjectCostsByDate"] = "ReadProjectCostsByDate",
        ["ProjectCostsById"] = "ReadProjectCostsById",
        ["ProjectHourCostTypes"] = "ReadProjectHourCostTypes",
        ["ProjectHourEntryActivitiesByProject"] = "ReadProjectHourEntryActivitiesByProject",
        ["ProjectHourEntryRecentAccounts"] = "ReadProjectHourEntryRecentAccounts",
        ["ProjectHourEntryRecentAccountsByProject"] = "ReadProjectHourEntryRecentAccountsByProject",
        ["ProjectHourEntryRecentActivitiesByProject"] = "ReadProjectHourEntryRecentActivitiesByProject",
        ["ProjectHourEntryRecentHourTypes"] = "ReadProjectHourEntryRecentHourTypes",
        ["ProjectHourEntryRecentHourTypesByProject"] = "ReadProjectHourEntryRecentHourTypesByProject",
        ["ProjectHourEntryRecentProjects"] = "ReadProjectHourEntryRecentProjects",
        ["ProjectHourTypes"] = "ReadProjectHourTypes",
        ["ProjectHourTypesByDate"] = "ReadProjectHourTypesByDate",
        ["ProjectHourTypesByProjectAndDate"] = "ReadProjectHourTypesByProjectAndDate",
        ["ProjectHoursByDate"] = "ReadProjectHoursByDate",
        ["ProjectHoursById"] = "ReadProjectHoursById",
        ["ProjectProjectWBS"] = "ReadProjectProjectWBSByProject",
        ["ProjectProjectWBSByProject"] = "ReadProjectProjectWBSByProject",
        ["ProjectProjectWBSByProjectAndWBS"] = "ReadProjectProjectWBSByProjectAndWBS",
        ["ProjectRecentCosts"] = "ReadProjectRecentCosts",
        ["ProjectRecentHours"] = "ReadProjectRecentHours",
        ["ProjectRecentHoursByNumberOfWeeks"] = "ReadProjectRecentHoursByNumberOfWeeks",
        ["ProjectTimeAndBillingAccountDetails"] = "ReadProjectTimeAndBillingAccountDetails",
        ["ProjectTimeAndBillingAccountDetailsByID"] = "ReadProjectTimeAndBillingAccountDetailsByID",
        ["ProjectTimeAndBillingActivitiesAndExpenses"] = "ReadProjectTimeAndBillingActivitiesAndExpenses",
        ["ProjectTimeAndBillingEntryAccounts"] = "ReadProjectTimeAndBillingEntryAccounts",
        ["ProjectTimeAndBillingEntryAccountsByDate"] = "ReadProjectTimeAndBillingEntryAccountsByDate",
        ["ProjectTimeAndBillingEntryAccountsByProjectAndDate"] = "ReadProjectTimeAndBillingEntryAccountsByProjectAndDate",
        ["ProjectTimeAndBillingEntryProjects"] = "ReadProjectTimeAndBillingEntryProjects",
        ["ProjectTimeAndBillingEntryProjectsByAccountAndDate"] = "ReadProjectTimeAndBillingEntryProjectsByAccountAndDate",
        ["ProjectTimeAndBillingEntryProjectsByDate"] = "ReadProjectTimeAndBillingEntryProjectsByDate",
        ["ProjectTimeAndBillingEntryRecentAccounts"] = "ReadProjectTimeAndBillingEntryRecentAccounts",
        ["ProjectTimeAndBillingEntryRecentActivitiesAndExpenses"] = "ReadProjectTimeAndBillingEntryRecentActivitiesAndExpenses",
        ["ProjectTimeAndBillingEntryRecentHourCostTypes"] = "ReadProjectTimeAndBillingEntryRecentHourCostTypes",
        ["ProjectTimeAndBillingEntryRecentProjects"] = "ReadProjectTimeAndBillingEntryRecentProjects",
        ["ProjectTimeAndBillingItemDetails"] = "ReadProjectTimeAndBillingItemDetails",
        ["ProjectTimeAndBillingItemDetailsByID"] = "ReadProjectTimeAndBillingItemDetailsByID",
        ["ProjectTimeAndBillingProjectDetailsByID"] = "ReadProjectTimeAndBillingProjectDetailsByID",
        ["ProjectTimeAndBillingRecentProjects"] = "ReadProjectTimeAndBillingRecentProjects",
        ["PurchaseOrderStockBatchNumbers"] = "InventoryStockBatchNumbers",
        ["PurchaseOrderStockSerialNumbers"] = "InventoryStockSerialNumbers",
        ["SalesOrderLayouts"] = "SalesInvoiceLayouts",
        ["SalesOrderStockBatchNumbers"] = "InventoryStockBatchNumbers",
        ["ShopOrderMaterialPlanDetails"] = "ManufacturingShopOrderMaterialPlans",
        ["SystemAccountantInfo"] = "SystemSystemAccountantInfo",
        ["SystemAvailableFeatures"] = "SystemSystemAvailableFeatures",
        ["SystemDivisions"] = "SystemSystemDivisions",
        ["SystemGetMostRecentlyUsedDivisions"] = "SystemSystemGetMostRecentlyUsedDivisions",
        ["SystemMe"] = "SystemSystemMe",
        ["TimeAndBillingProjectDetails"] = "ReadProjectTimeAndBillingProjectDetails",
        ["ActivitiesRequestAttachments"] = "WorkflowRequestAttachments",
        ["AllocationRule"] = "CashflowAllocationRule"
    };

    #region Export

    /// <summary>
    /// Keys are endpoint paths that still hold the literal "{division}" placeholder, so a lookup
    /// must use the template and not a path with a real division number filled in. Matching is
    /// case-sensitive, and the keys mix casing, for example "bulk/financial" next to
    /// "bulk/Cashflow" and "manufacturing/SalesOrderlines", so a path must copy the casing of its
    /// entry exactly. Two paths, sync/Sales/SalesPriceListVolumeDiscounts and
    /// sync/SalesOrder/SalesPriceListVolumeDiscounts, both map to
    /// "SyncSalesPriceListVolumeDiscounts", so a reverse lookup from a name back to a path is not
    /// unique. Because the table is filled with index initializers, a repeated key would quietly
    /// replace the earlier value rather than throw.
    /// </summary>
    private static Dictionary<string, string> ExportEndpointNames =
        new Dictionary<string, string>()
        {
            ["/api/v1/{division}/bulk/Cashflow/Payments"] = "PaymentsBulk",
            ["/api/v1/{division}/bulk/Cashflow/Receivables"] = "ReceivablesBulk",
            ["/api/v1/{division}/bulk/CRM/Accounts"] = "AccountsBulk",
            ["/api/v1/{division}/bulk/CRM/Addresses"] = "AddressesBulk",
            ["/api/v1/{division}/bulk/CRM/BankAccounts"] = "BankAccountsBulk",
            ["/api/v1/{division}/bulk/CRM/Contacts"] = "ContactsBulk",
            ["/api/v1/{division}/bulk/CRM/QuotationLines"] = "QuotationLinesBulk",
            ["/api/v1/{division}/bulk/CRM/Quotations"] = "QuotationsBulk",
            ["/api/v1/{division}/bulk/Documents/DocumentAttachments"] = "DocumentAttachmentFilesBulk",
            ["/api/v1/{division}/bulk/Documents/Documents"] = "DocumentsBulk",
            ["/api/v1/{division}/bulk/financial/DeductibilityPercentages"] = "DeductibilityPercentagesBulk",
            ["/api/v1/{division}/bulk/financial/GLAccounts"] = "GLAccountsBulk",
            ["/api/v1/{division}/bulk/financial/GLAccountClassifications"] = "GLAccountClassificationsBulk",
            ["/api/v1/{division}/bulk/financial/GLClassifications"] = "GLClassificationsBulk",
            ["/api/v1/{division}/bulk/financial/TransactionLines"] = "TransactionLinesBulk",
            ["/api/v1/{division}/bulk/Logistics/Items"] = "ItemsBulk",
            ["/api/v1/{division}/bulk/Logistics/SalesItemPrices"] = "SalesItemPricesBulk",
            ["/api/v1/{division}/bulk/Project/ProjectWBS"] = "ProjectWBSBulk",
            ["/api/v1/{division}/bulk/SalesInvoice/SalesInvoiceLines"] = "SalesInvoiceLinesBulk",
            ["/api/v1/{division}/bulk/SalesInvoice/SalesInvoices"] = "SalesInvoicesBulk",
            ["/api/v1/{division}/bulk/SalesOrder/GoodsDeliveries"] = "GoodsDeliveriesBulk",
            ["/api/v1/{division}/bulk/SalesOrder/GoodsDeliveryLines"] = "GoodsDeliveryLinesBulk",
            ["/api/v1/{division}/bulk/SalesOrder/SalesOrders"] = "SalesOrdersBulk",
            ["/api/v1/{division}/bulk/SalesOrder/SalesOrderLines"] = "SalesOrderLinesBulk",
            ["/api/v1/{division}/bulk/SalesOrder/StockBatchNumbers"] = "StockBatchNumbersBulk",
            ["/api/v1/{division}/bulk/SalesOrder/StockSerialNumbers"] = "StockSerialNumbersBulk",
            ["/api/v1/{division}/bulk/SalesOrder/StorageLocations"] = "StorageLocationsBulk",
            ["/api/v1/{division}/bulk/SalesOrder/Warehouses"] = "WarehousesBulk",
            ["/api/v1/{division}/documents/DocumentAttachments"] = "DocumentAttachmentFiles",
            ["/api/v1/{division}/hrm/Divisions"] = "HrmDivisions",
            ["/api/v1/{division}/mailbox/MailMessages"] = "MailMessagesRead",
            ["/api/v1/{division}/manufacturing/ItemWarehouseStorageLocations"] = "MfgItemWarehouseStorageLocations",
            ["/api/v1/{division}/manufacturing/SalesOrderlines"] = "MfgSalesOrderlines",
            ["/api/v1/{division}/manufacturing/StockLocations"] = "MfgStockLocations",
            ["/api/v1/{division}/manufacturing/TimeTransactions"] = "MfgTimeTransactions",
            ["/api/v1/{division}/openingbalance/CurrentYear/AfterEntry"] = "CurrentYearAfterEntry",
            ["/api/v1/{division}/openingbalance/CurrentYear/Processed"] = "CurrentYearProcessed",
            ["/api/v1/{division}/openingbalance/PreviousYear/AfterEntry"] = "PreviousYearAfterEntry",
            ["/api/v1/{division}/openingbalance/PreviousYear/Processed"] = "PreviousYearProcessed",
            ["/api/v1/{division}/project/TimeTransactions"] = "PjtTimeTransactions",
            ["/api/v1/{division}/purchaseorder/BatchQuantitiesPerLocations"] = "PurchaseOrderBatchQuantitiesPerLocations",
            ["/api/v1/{division}/purchaseorder/BatchQuantitiesPerWarehouses"] = "PurchaseOrderBatchQuantitiesPerWarehouses",
            ["/api/v1/{division}/purchaseorder/StockBatchNumbers"] = "PurchaseOrderStockBatchNumbers",
            ["/api/v1/{division}/purchaseorder/StockSerialNumbers"] = "PurchaseOrderStockSerialNumbers",
            ["/api/v1/{division}/read/crm/AccountClassificationNames"] = "AccountClassificationNamesRead",
            ["/api/v1/{division}/read/crm/AccountClassifications"] = "AccountClassificationsRead",
            ["/api/v1/{division}/read/crm/Accounts"] = "AccountsRead",
            ["/api/v1/{division}/read/crm/Addresses"] = "AddressesRead",
            ["/api/v1/{division}/read/crm/BankAccounts"] = "BankAccountsRead",
            ["/api/v1/{division}/read/crm/Contacts"] = "ContactsRead",
            ["/api/v1/{division}/read/crm/DefaultAddressForAccount"] = "DefaultAddressForAccountRead",
            ["/api/v1/{division}/read/crm/Documents"] = "CrmDocuments",
            ["/api/v1/{division}/read/crm/Opportunities"] = "OpportunitiesRead",
            ["/api/v1/{division}/read/crm/OpportunityContacts"] = "OpportunityContactsRead",
            ["/api/v1/{division}/read/logistics/Items"] = "ItemsRead",
            ["/api/v1/{division}/read/mailbox/MailMessageAttachments"] = "MailMessageAttachmentsRead",
            ["/api/v1/{division}/read/mailbox/MailMessages"] = "MailMessages",
            ["/api/v1/{division}/salesorder/BatchQuantitiesPerLocations"] = "SalesOrderBatchQuantitiesPerLocations",
            ["/api/v1/{division}/salesorder/BatchQuantitiesPerWarehouses"] = "SalesOrderBatchQuantitiesPerWarehouses",
            ["/api/v1/{division}/salesorder/Layouts"] = "SalesOrderLayouts",
            ["/api/v1/{division}/salesorder/StockBatchNumbers"] = "SalesOrderStockBatchNumbers",
            ["/api/v1/{division}/salesorder/StockSerialNumbers"] = "SalesOrderStockSerialNumbers",
            ["/api/v1/{division}/sync/CRM/Accounts"] = "SyncAccounts",
            ["/api/v1/{division}/sync/CRM/Addresses"] = "SyncAddresses",
            ["/api/v1/{division}/sync/CRM/BankAccounts"] = "SyncBankAccounts",
            ["/api/v1/{division}/sync/CRM/Contacts"] = "SyncContacts",
            ["/api/v1/{division}/sync/CRM/QuotationHeaders"] = "SyncQuotationsV2",
            ["/api/v1/{division}/sync/CRM/QuotationLines"] = "SyncQuotationLinesV2",
            ["/api/v1/{division}/sync/Cashflow/PaymentTerms"] = "SyncPaymentTerms",
            ["/api/v1/{division}/sync/Documents/DocumentAttachments"] = "SyncDocumentAttachments",
            ["/api/v1/{division}/sync/Documents/Documents"] = "SyncDocuments",
            ["/api/v1/{division}/sync/Financial/GLAccounts"] = "SyncGLAccounts",
            ["/api/v1/{division}/sync/Financial/GLClassifications"] = "SyncGLClassifications",
            ["/api/v1/{division}/sync/Financial/TransactionLines"] = "SyncTransactionLines",
            ["/api/v1/{division}/sync/HRM/LeaveAbsenceHoursByDay"] = "SyncLeaveAbsenceHoursByDay",
            ["/api/v1/{division}/sync/Inventory/ItemWarehouses"] = "SyncItemWarehouses",
            ["/api/v1/{division}/sync/Inventory/SerialBatchNumbers"] = "SyncSerialBatchNumbers",
            ["/api/v1/{division}/sync/Inventory/StockPositions"] = "SyncStockPositions",
            ["/api/v1/{division}/sync/Inventory/StockSerialBatchNumbers"] = "SyncStockSerialBatchNumbers",
            ["/api/v1/{division}/sync/Inventory/StorageLocationStockPositions"] = "SyncStorageLocationStockPositions",
            ["/api/v1/{division}/sync/Logistics/Items"] = "SyncItems",
            ["/api/v1/{division}/sync/Logistics/PurchaseItemPrices"] = "SyncPurchaseItemPrices",
            ["/api/v1/{division}/sync/Logistics/SalesItemPrices"] = "SyncSalesItemPrices",
            ["/api/v1/{division}/sync/Logistics/SupplierItem"] = "SyncSupplierItems",
            ["/api/v1/{division}/sync/Manufacturing/ShopOrderMaterialPlans"] = "SyncShopOrderMaterialPlans",
            ["/api/v1/{division}/sync/Manufacturing/ShopOrderRoutingStepPlans"] = "SyncShopOrderRoutingStepPlans",
            ["/api/v1/{division}/sync/Manufacturing/ShopOrders"] = "SyncShopOrders",
            ["/api/v1/{division}/sync/Project/ProjectPlanning"] = "SyncProjectPlannings",
            ["/api/v1/{division}/sync/Project/ProjectWBS"] = "SyncProjectWBS",
            ["/api/v1/{division}/sync/Project/Projects"] = "SyncProjects",
            ["/api/v1/{division}/sync/Project/TimeCostTransactions"] = "SyncTimeCostTransactions",
            ["/api/v1/{division}/sync/PurchaseOrder/PurchaseOrders"] = "SyncPurchaseOrders",
            ["/api/v1/{division}/sync/Sales/SalesPriceListVolumeDiscounts"] = "SyncSalesPriceListVolumeDiscounts",
            ["/api/v1/{division}/sync/SalesInvoice/SalesInvoices"] = "SyncSalesInvoiceLines",
            ["/api/v1/{division}/sync/SalesOrder/GoodsDeliveries"] = "SyncGoodsDeliveries",
            ["/api/v1/{division}/sync/SalesOrder/GoodsDeliveryLines"] = "SyncGoodsDeliveryLines",
            ["/api/v1/{division}/sync/SalesOrder/SalesOrderHeaders"] = "SyncSalesOrdersV2",
            ["/api/v1/{division}/sync/SalesOrder/SalesOrderLines"] = "SyncSalesOrderLinesV2",
            ["/api/v1/{division}/sync/SalesOrder/SalesPriceListVolumeDiscounts"] = "SyncSalesPriceListVolumeDiscounts",
            ["/api/v1/{division}/sync/SalesOrder/StockBatchNumbers"] = "SyncStockBatchNumbers",
            ["/api/v1/{division}/sync/SalesOrder/StockSerialNumbers"] = "SyncStockSerialNumbers",
            ["/api/v1/{division}/sync/Subscription/SubscriptionLines"] = "SyncSubscriptionLines",
            ["/api/v1/{division}/sync/Subscription/Subscriptions"] = "SyncSubscriptions",
            ["/api/v1/{division}/system/Divisions"] = "SystemDivisions"
        };

    #endregion Export

    #region Processing

    /// <summary>
    /// All Partition properties can be used in SQL, although only a few make sense.
    /// </summary>
    private static readonly Dictionary<string, Func<Partition, dynamic>> PartitionPropertyGetters =
        new Dictionary<string, Func<Partition, dynamic>>(StringComparer.OrdinalIgnoreCase)
        {
            ["Division"] = p => p.Client.Division,
            ["DivisionShortName"] = p =>
                $"{p.Client.Division} (between () stands for short name {((Client)p.Client).Description}).",
            ["DivisionName"] = p => p.Name,
            ["DivisionLabel"] = p =>
                $"({(((Client)p.Client).Description != "Main" ? $"between () stands for short name {((Client)p.Client).Description}." : "main administration")}).",
            ["DivisionCompanyName"] = p => p.CompanyName,
            ["DivisionCompanyCoCNumber"] = p => p.Coc,
            ["DivisionCompanyVATNumber"] = p => p.Vatnumber,
            ["DivisionCompanyWageTaxNumber"] = p => p.LoonheffingsNummer,
            ["DivisionCompanyRSINNumber"] = p => p.Rsin,
            ["DivisionCompanyIBANNumber"] = p => p.IBAN,
            ["DivisionOwnerCompanyName"] = p => p.OwnerCompanyName,
            ["DivisionOwnerCompanyNumber"] = p => p.OwnerCompany
        };

    #endregion Processing

    #region Login

    /// <summary>
    /// Messages in web applications of Exact to be able to present user friendly.
    /// </summary>
    private static readonly Dictionary<string, (string BusinessKey, string UserMessageKey, string UserHintKey)>
        WebApplicationMessages =
            new Dictionary<string, (string BusinessKey, string UserMessageKey, string UserHintKey)>()
            {
                { "Refresh token has expired.", ("itgeneor348", "fenladex_eor348_user_message", "fenladex_eor348_user_hint") },
                { "Signed data extraction has failed", ("itgeneor234", null, null) },
                { "Invalid: ItemID or Modified.", ("itgeneor349", null, null) },
                {
                    "Filtering on these fields is not supported: AccountCode.",
                    ("itgeneor350", null, null)
                },
                {
                    "Filtering on these fields is not supported: AverageCost.",
                    ("itgeneor351", null, null)
                },
                { "Filtering on these fields is not supported: Created.", ("itgeneor352", null, null) },
                {
                    "Filtering on these fields is not supported: InvoiceStatus.",
                    ("itgeneor353", null, null)
                },
                { "Filtering on these fields is not supported: ProjectCode.", ("itgeneor354", null, null) },
                { "Filtering on these fields is not supported: Stock.", ("itgeneor610", null, null) },
                {
                    "Filtering on these fields is not supported: Warehouse, FreeStock.",
                    ("itgeneor355", null, null)
                },
                {
                    "Filtering on these fields is not supported: Warehouse.",
                    ("itgeneor356", null, null)
                },
                {
                    "No property 'AttachmentFromUrl' exists in type 'Exact.Web.Api.Models.DocumentAttachment' at position 0.",
                    ("itgeneor357", null, null)
                },
                { "Syntax error ':' at position 0.", ("itgeneor358", null, null) },
                { "Forbidden - The division is archived", ("itgeneor604", null, null) },
                { "Forbidden - The division is blocked", ("itgeneor669", null, null) },
                {
                    "A problem has occurred. The cause of this issue will be investigated as soon as possible.",
                    ("itgeneor646", "fenladex_sql_eor646_user_message", "fenladex_sql_eor646_hint")
                },
                { "Forbidden - WrongDivision", ("itgeneor616", null, null) },
                { "Bad Request - Error in query syntax.", ("itgeneor617", null, null) },
                { "Not Implemented", ("itgeneor618", null, null) },
                {
                    "Forbidden - Customer's license expired",
                    ("itgeneor611", "fenladex_eor611_user_message", "fenladex_eor611_user_hint")
                },
                {
                    "Forbidden - The Customer is blocked",
                    ("itgeneor670", "fenladex_eor670_user_message", "fenladex_eor670_user_hint")
                },
                {
                    "U kunt alleen de wisselkoers instellen in de administratie die u daarvoor hebt aangewezen.",
                    ("itgeneor614", null, null)
                },
                {
                    "Request timeout. Please consider reducing the scope of your request or retry to send the message.",
                    ("itgeneor615", null, null)
                },
                {
                    "This message has already been processed.  This could indicate a replay attack in progress.",
                    ("itgeneor714", null, null)
                },
                {
                    "U kunt alleen de wisselkoers instellen in de administratie die u daarvoor hebt aangewezen.\r\n",
                    ("itgeneor715", null, null)
                },
                {
                    "Verplicht: Klant",
                    ("itgeneor716", null, null)
                },
                {
                    "Gegeven bestaat reeds.",
                    ("itgeneor717", null, null)
                },
                {
                    "Forbidden - Authentication type not allowed",
                    ("itgeneor718", null, null)
                },
            };

    /// <summary>
    /// Messages at presentation to end users with additional information for the end users.
    /// </summary>
    private static readonly Dictionary<string, (string BusinessKey, string UserMessageKey, string UserHintKey)> PresentationMessages =
        new Dictionary<string, (string BusinessKey, string UserMessageKey, string UserHintKey)>()
        {
            { "Forbidden - Customer's license expired.", ("itgeneor208", "fenladex_eor208_user_message_par1", null) },
            {
                "The Customer is blocked - Customer is send to collection agency.",
                ("itgeneor210", "fenladex_eor210_user_message_par1", null)
            },
            {
                "Forbidden - The Customer is blocked - Payment is required",
                ("itgeneor211", "fenladex_eor211_user_message_par1", null)
            },
            {
                "Forbidden - The chosen User division is not within division scope.",
                ("itgeneor228", "fenladex_eor228_user_message_par1", null)
            },
            {
                "Forbidden - User division is not within division scope.",
                ("itgeneor321", "fenladex_eor321_user_message_par1", null)
            },

            {
                "Forbidden - Application Scope Violated. Cannot read 'financial.accounting' scope",
                ("itgeneor212", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'logistics.items' scope",
                ("itgeneor218", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'financial.generalledgers' scope",
                ("itgeneor214", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'sales.orders' scope",
                ("itgeneor215", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'sales.invoices' scope",
                ("itgeneor216", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'purchase.orders' scope",
                ("itgeneor217", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'organization.administration' scope",
                ("itgeneor220", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'organization.workflow' scope",
                ("itgeneor613", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'organization.officeapp' scope",
                ("itgeneor719", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot read 'hosting.hosting' scope",
                ("itgeneor671", null, null)
            },

            {
                "Forbidden - Application Scope Violated. Cannot manage 'financial.accounting' scope",
                ("itgeneor221", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot manage 'logistics.items' scope",
                ("itgeneor222", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot manage 'financial.generalledgers' scope",
                ("itgeneor223", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot manage 'sales.orders' scope",
                ("itgeneor224", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot manage 'sales.invoices' scope",
                ("itgeneor225", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot manage 'purchase.orders' scope",
                ("itgeneor226", null, null)
            },
            {
                "Forbidden - Application Scope Violated. Cannot manage 'organization.administration' scope",
                ("itgeneor227", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:Account,AccountCode,Asset,CostCenter,CostUnit,Date,Description,Document,EntryID,EntryNumber,GLAccount,GLAccountCode,ID,InvoiceNumber,Item,JournalCode,Modified,OffsetID,OrderNumber,Project,ProjectCode,ShopOrder,Status,Subscription,Type,VATCode,VATType,YourRef.",
                ("itgeneor329", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:Accountant,AccountManager,AddressLine1,AddressLine2,AddressLine3,Blocked,BRIN,BSN,ChamberOfCommerce,City,Classification1,Classification2,Classification3,Classification4,Classification5,Classification6,Classification7,Classification8,Classification,Code,CodeAtSupplier,Country,Created,Email,EndDate,Fax,ID,InvoiceAccount,IsAccountant,IsReseller,IsSales,IsSupplier,MainContact,Name,Parent,Phone,Postcode,PriceList,Reseller,RSIN,SearchCode,StartDate,Status,Type,VATNumber.",
                ("itgeneor330", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:CostCenter,CostUnit,DeliveryDate,Description,ID,Item,ItemVersion,LineNumber,OrderID,OrderNumber,Pricelist,Project,ShopOrder,UseDropShipment,VATCode.",
                ("itgeneor331", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:CostCenter,CostUnit,DeliveryDate,DeliveryStatus,Description,ID,InvoiceStatus,Item,ItemVersion,LineNumber,OrderID,OrderNumber,OrderStatus,Pricelist,Project,ShopOrder,UseDropShipment,VATCode.",
                ("itgeneor334", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:CostCenter,CostUnit,Description,Employee,GLAccount,ID,InvoiceID,Item,LineNumber,Pricelist,Project,SalesOrder,SalesOrderLine,Subscription,TaxSchedule,VATCode.",
                ("itgeneor332", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:Barcode,Class_01,Class_02,Class_03,Class_04,Class_05,Class_06,Class_07,Class_08,Class_09,Class_10,Code,CostPriceNew,Created,Description,EndDate,ExtraDescription,FreeBoolField_01,FreeBoolField_02,FreeBoolField_03,FreeBoolField_04,FreeBoolField_05,FreeDateField_01,FreeDateField_02,FreeDateField_03,FreeDateField_04,FreeDateField_05,FreeNumberField_01,FreeNumberField_02,FreeNumberField_03,FreeNumberField_04,FreeNumberField_05,FreeNumberField_06,FreeNumberField_07,FreeNumberField_08,FreeTextField_01,FreeTextField_02,FreeTextField_03,FreeTextField_04,FreeTextField_05,FreeTextField_06,FreeTextField_07,FreeTextField_08,FreeTextField_09,FreeTextField_10,GLCosts,GLRevenue,GLStock,ID,IsBatchItem,IsFractionAllowedItem,IsMakeItem,IsPurchaseItem,IsSalesItem,IsSerialItem,IsStockItem,IsSubcontractedItem,IsTime,IsWebshopItem,ItemGroup,ItemGroupCode,Modified,NetWeightUnit,SalesVatCode,SearchCode,StartDate,Unit.",
                ("itgeneor333", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:ApprovalStatus,Approver,Created,DeliverTo,DeliverToContactPerson,DeliveryAddress,DeliveryDate,DeliveryStatus,Description,Document,InvoiceStatus,InvoiceTo,InvoiceToContactPerson,Modified,OrderedBy,OrderedByContactPerson,OrderDate,OrderID,OrderNumber,Salesperson,SelectionCode,ShippingMethod,Status,TaxSchedule,PaymentReference,WarehouseID,YourRef.",
                ("itgeneor335", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:Created,DeliverTo,DeliverToAddress,DeliverToContactPerson,Description,Document,InvoiceDate,InvoiceID,InvoiceNumber,InvoiceTo,InvoiceToContactPerson,Journal,Modified,OrderedBy,OrderedByContactPerson,OrderNumber,PaymentReference,Salesperson,SelectionCode,Status,TaxSchedule,Type,YourRef,Warehouse.",
                ("itgeneor336", null, null)
            },
            {
                "A GET request for this endpoint must have a $filter parameter with the combination of the following fields in the url: [FinancialPeriod + FinancialYear].",
                ("itgeneor337", null, null)
            },
            {
                "BadRequest - Invalid division format",
                ("itgeneor549", null, null)
            },
            {
                "Reporting user details does not exists. Please submit IP whitelist request.",
                ("itgeneor687", null, null)
            },
        };

    #endregion Login

    #region Syncable

    /// <summary>
    /// List of incremental loaders.
    /// </summary>
    private static readonly Dictionary<string, (string endpoint, int divisionPosition)> IncrementalLoaders =
        new Dictionary<string, (string endpoint, int divisionPosition)>()
        {
            // Each loader name maps to a tuple: the sync endpoint template, with the literal
            // "{division}" placeholder, and an int that the tuple names divisionPosition. The int
            // values differ between entries except for DocumentAttachmentsIncremental and
            // DocumentAttachmentFilesIncremental, which share both the DocumentAttachments
            // endpoint and the value 4. Keys are matched case-sensitively, so a loader name must
            // keep the "ExactOnlineREST.Incremental." prefix and its casing exactly. These entries
            // use index initializers, so adding a key that is already present replaces the earlier
            // tuple instead of throwing.
            ["ExactOnlineREST.Incremental.AccountsIncremental"] = ("/api/v1/{division}/sync/CRM/Accounts", 2),
            ["ExactOnlineREST.Incremental.AddressesIncremental"] = ("/api/v1/{division}/sync/CRM/Addresses", 3),
            ["ExactOnlineREST.Incremental.ContactsIncremental"] = ("/api/v1/{division}/sync/CRM/Contacts", 5),
            ["ExactOnlineREST.Incremental.DocumentsIncremental"] = ("/api/v1/{division}/sync/Documents/Documents", 6),
            ["ExactOnlineREST.Incremental.DocumentAttachmentsIncremental"] =
                ("/api/v1/{division}/sync/Documents/DocumentAttachments", 4),
            ["ExactOnlineREST.Incremental.DocumentAttachmentFilesIncremental"] =
                ("/api/v1/{division}/sync/Documents/DocumentAttachments", 4),
            ["ExactOnlineREST.Incremental.EmployeesIncremental"] =
                ("/api/v1/{division}/sync/Payroll/Employees", 42),
            ["ExactOnlineREST.Incremental.EmploymentsIncremental"] =
                ("/api/v1/{division}/sync/Payroll/Employments", 43),
            ["ExactOnlineREST.Incremental.EmploymentCLAsIncremental"] =
                ("/api/v1/{division}/sync/Payroll/EmploymentCLAs", 46),
            ["ExactOnlineREST.Incremental.EmploymentContractsIncremental"] =
                ("/api/v1/{division}/sync/Payroll/EmploymentContracts", 44),
            ["ExactOnlineREST.Incremental.EmploymentOrganizationsIncremental"] =
                ("/api/v1/{division}/sync/Payroll/EmploymentOrganizations", 45),
            ["ExactOnlineREST.Incremental.EmploymentSalariesIncremental"] =
                ("/api/v1/{division}/sync/Payroll/EmploymentSalaries", 47),
            ["ExactOnlineREST.Incremental.EmploymentTaxAuthoritiesGeneralIncremental"] =
                ("/api/v1/{division}/sync/Payroll/EmploymentTaxAuthoritiesGeneral", 49),
            ["ExactOnlineREST.Incremental.GLAccountsIncremental"] = ("/api/v1/{division}/sync/Financial/GLAccounts", 7),
            ["ExactOnlineREST.Incremental.GLClassificationsIncremental"] =
                ("/api/v1/{division}/sync/Financial/GLClassifications", 18),
            ["ExactOnlineREST.Incremental.GoodsDeliveriesIncremental"] =
                ("/api/v1/{division}/sync/SalesOrder/GoodsDeliveries", 16),
            ["ExactOnlineREST.Incremental.GoodsDeliveryLinesIncremental"] =
                ("/api/v1/{division}/sync/SalesOrder/GoodsDeliveryLines", 17),
            ["ExactOnlineREST.Incremental.ItemsIncremental"] = ("/api/v1/{division}/sync/Logistics/Items", 9),
            ["ExactOnlineREST.Incremental.ItemStorageLocationsIncremental"] =
                ("/api/v1/{division}/sync/Inventory/ItemStorageLocations", 41),
            ["ExactOnlineREST.Incremental.ItemWarehousesIncremental"] =
                ("/api/v1/{division}/sync/Inventory/ItemWarehouses", 19),
            ["ExactOnlineREST.Incremental.PaymentTermsIncremental"] =
                ("/api/v1/{division}/sync/Cashflow/PaymentTerms", 10),
            ["ExactOnlineREST.Incremental.PayrollBankAccountsIncremental"] =
                ("/api/v1/{division}/sync/Payroll/BankAccounts", 48),
            ["ExactOnlineREST.Incremental.ProjectsIncremental"] = ("/api/v1/{division}/sync/Project/Projects", 21),
            ["ExactOnlineREST.Incremental.ProjectPlanningsIncremental"] = ("/api/v1/{division}/sync/Project/ProjectPlanning", 26),
            ["ExactOnlineREST.Incremental.ProjectWBSIncremental"] = ("/api/v1/{division}/sync/Project/ProjectWBS", 25),
            ["ExactOnlineREST.Incremental.PurchaseOrderLinesIncremental"] =
                ("/api/v1/{division}/sync/PurchaseOrder/PurchaseOrders", 22),
            ["ExactOnlineREST.Incremental.QuotationsV2Incremental"] =
                ("/api/v1/{division}/sync/CRM/QuotationHeaders", 34),
            ["ExactOnlineREST.Incremental.QuotationLinesV2Incremental"] =
                ("/api/v1/{division}/sync/CRM/QuotationLines", 35),
            ["ExactOnlineREST.Incremental.SalesInvoiceLinesIncremental"] =
                ("/api/v1/{division}/sync/SalesInvoice/SalesInvoices", 13),
            ["ExactOnlineREST.Incremental.SalesItemPricesIncremental"] =
                ("/api/v1/{division}/sync/Logistics/SalesItemPrices", 8),
            ["ExactOnlineREST.Incremental.SalesOrdersV2Incremental"] =
                ("/api/v1/{division}/sync/SalesOrder/SalesOrderHeaders", 32),
            ["ExactOnlineREST.Incremental.SalesOrderLinesV2Incremental"] = ("/api/v1/{division}/sync/SalesOrder/SalesOrderLines", 33),
            ["ExactOnlineREST.Incremental.SalesPriceListVolumeDiscountsIncremental"] =
                ("/api/v1/{division}/sync/Sales/SalesPriceListVolumeDiscounts", 31),
            ["ExactOnlineREST.Incremental.SchedulesIncremental"] =
                ("/api/v1/{division}/sync/HRM/Schedules", 39),
            ["ExactOnlineREST.Incremental.ScheduleEntriesIncremental"] =
                ("/api/v1/{division}/sync/HRM/ScheduleEntries", 40),
            ["ExactOnlineREST.Incremental.SerialBatchNumbersIncremental"] =
                ("/api/v1/{division}/sync/Inventory/SerialBatchNumbers", 28),
            ["ExactOnlineREST.Incremental.ShopOrdersIncremental"] = ("/api/v1/{division}/sync/Manufacturing/ShopOrders", 36),
            ["ExactOnlineREST.Incremental.ShopOrderMaterialPlansIncremental"] =
                ("/api/v1/{division}/sync/Manufacturing/ShopOrderMaterialPlans", 37),
            ["ExactOnlineREST.Incremental.ShopOrderRoutingStepPlansIncremental"] =
                ("/api/v1/{division}/sync/Manufacturing/ShopOrderRoutingStepPlans", 38),
            ["ExactOnlineREST.Incremental.StockPositionsIncremental"] = ("/api/v1/{division}/sync/Inventory/StockPositions", 15),
            ["ExactOnlineREST.Incremental.StockSerialBatchNumbersIncremental"] =
                ("/api/v1/{division}/sync/Inventory/StockSerialBatchNumbers", 29),
            ["ExactOnlineREST.Incremental.StorageLocationStockPositionsIncremental"] =
                ("/api/v1/{division}/sync/Inventory/StorageLocationStockPositions", 20),
            ["ExactOnlineREST.Incremental.SubscriptionsIncremental"] = ("/api/v1/{division}/sync/Subscription/Subscriptions", 23),
            ["ExactOnlineREST.Incremental.SubscriptionLinesIncremental"] =
                ("/api/v1/{division}/sync/Subscription/SubscriptionLines", 24),
            ["ExactOnlineREST.Incremental.TimeCostTransactionsIncremental"] =
                ("/api/v1/{division}/sync/Project/TimeCostTransactions", 14),
            ["ExactOnlineREST.Incremental.TransactionLinesIncremental"] =
                ("/api/v1/{division}/sync/Financial/TransactionLines", 1),
            ["ExactOnlineREST.Incremental.SupplierItemsIncremental"] =
                ("/api/v1/{division}/sync/Logistics/SupplierItem", 30),
        };

    #endregion Syncable

    #endregion Fields
}
}

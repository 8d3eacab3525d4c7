/*
 * Part of the Chargebee provider that declares the fixed names it uses for its catalog, modules,
 * tables and a query parameter, and reports provider-level settings. MainCatalog hands back the
 * catalog constant, SupportsOAuthAuthentication answers false, and GetSystemColumnsLive lazily
 * yields one row that exposes the configured OData base URL. The constants are private, so only
 * code inside this partial class can reference them, and because they are const their values are
 * baked in at compile time. The one instance field, connectionValue, is declared here but not read
 * or written in this part.
 */
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Chargebee;

/// <summary>
///  Provider to get data from ChargeBee.
/// </summary>
public partial class ChargebeeProvider
{
    /// <summary>
    /// Catalog name that MainCatalog returns. Every instance reports the same value because it is a
    /// compile-time constant and not per-connection state.
    /// </summary>
    private const string CatalogName = "Chargebee";

    /// <summary>
    /// Module names. Several hold the very same string as a table constant, for example
    /// ModuleAddons and TableAddons are both "Addons". Code that compares names sees them as equal,
    /// so they can only be told apart by which constant is referenced, not by value.
    /// </summary>
    private const string ModuleAddons = "Addons";
    private const string ModuleAddresses = "Addresses";
    private const string ModuleBusinessEntities = "BusinessEntities";
    private const string ModuleComments = "Comments";
    private const string ModuleCoupons = "Coupons";
    private const string ModuleCreditNotes = "CreditNotes";
    private const string ModuleCurrencies = "Currencies";
    private const string ModuleCustomers = "Customers";
    private const string ModuleCustomFields = "CustomFields";
    private const string ModuleEntitlements = "Entitlements";
    private const string ModuleEvents = "Events";
    private const string ModuleGifts = "Gifts";
    private const string ModuleHostedPages = "HostedPages";
    private const string ModuleInAppPurchases = "InAppPurchases";
    private const string ModuleInvoices = "Invoices";
    private const string ModuleItems = "Items";
    private const string ModuleOrders = "Orders";
    private const string ModulePaymentSources = "PaymentSources";
    private const string ModulePlans = "Plans";
    private const string ModulePromotionalCredits = "PromotionalCredits";
    private const string ModuleQuotes = "Quotes";
    private const string ModuleSiteMigrationDetails = "SiteMigrationDetails";
    private const string ModuleSubscriptions = "Subscriptions";
    private const string ModuleTransactions = "Transactions";
    private const string ModuleUnbilledCharges = "UnbilledCharges";
    private const string ModuleVirtualBankAccounts = "VirtualBankAccounts";

    /// <summary>
    /// Table names, kept in alphabetical order by constant name for the most part. The string is
    /// the name that is visible outside the class, so renaming a constant is harmless, but editing
    /// a value changes the exposed table name.
    /// </summary>
    private const string TableAddons = "Addons";
    private const string TableAddonCustomFieldValues = "AddonCustomFieldValues";
    private const string TableAddonTiers = "AddonTiers";
    private const string TableAddresses = "Addresses";
    private const string TableBusinessEntities = "BusinessEntities";
    private const string TableBusinessEntityTransfers = "BusinessEntityTransfers";
    private const string TableCards = "Cards";
    private const string TableComments = "Comments";
    private const string TableCoupons = "Coupons";
    private const string TableCouponAddons = "CouponAddons";
    private const string TableCouponCodes = "CouponCodes";
    private const string TableCouponConstraints = "CouponConstraints";
    private const string TableCouponItemConstraints = "CouponItemConstraints";
    private const string TableCouponItemConstraintCriteria = "CouponItemConstraintCriteria";
    private const string TableCouponPlans = "CouponPlans";
    private const string TableCouponSets = "CouponSets";
    private const string TableCreditNotes = "CreditNotes";
    private const string TableCurrencies = "Currencies";
    private const string TableCustomers = "Customers";
    private const string TableCustomerBalances = "CustomerBalances";
    private const string TableCustomerContacts = "CustomerContacts";
    private const string TableCustomerCustomFieldValues = "CustomerCustomFieldValues";
    private const string TableCustomerReferralUrls = "CustomerReferralUrls";
    private const string TableCustomFieldConfigurations = "CustomFieldConfigurations";
    private const string TableEntitlements = "Entitlements";
    private const string TableEntitlementOverrides = "EntitlementOverrides";
    private const string TableEvents = "Events";
    private const string TableEventWebhooks = "EventWebhooks";
    private const string TableFeatures = "Features";
    private const string TableFeatureLevels = "FeatureLevels";
    private const string TableGifts = "Gifts";
    private const string TableGiftTimelines = "GiftTimelines";
    private const string TableHostedPages = "HostedPages";
    private const string TableHostedPageContents = "HostedPageContents";
    /// <summary>
    /// Constant and value agree here, both spelled "ById".
    /// </summary>
    private const string TableInAppSubscriptionsById = "InAppSubscriptionsById";
    private const string TableInstallmentConfigurations = "InstallmentConfigurations";
    private const string TableInstallments = "Installments";
    private const string TableInvoices = "Invoices";
    private const string TableInvoiceAdjustmentCreditNotes = "InvoiceAdjustmentCreditNotes";
    private const string TableInvoiceAppliedCredits = "InvoiceAppliedCredits";
    private const string TableInvoiceCreditNotes = "InvoiceCreditNotes";
    private const string TableInvoiceDiscounts = "InvoiceDiscounts";
    private const string TableInvoiceDunningAttempts = "InvoiceDunningAttempts";
    private const string TableInvoiceLineItems = "InvoiceLineItems";
    private const string TableInvoiceLineItemDiscounts = "InvoiceLineItemDiscounts";
    private const string TableInvoiceLineItemTaxes = "InvoiceLineItemTaxes";
    private const string TableInvoiceLineItemTiers = "InvoiceLineItemTiers";
    private const string TableInvoiceLinkedOrders = "InvoiceLinkedOrders";
    private const string TableInvoiceLinkedPayments = "InvoiceLinkedPayments";
    private const string TableInvoiceNotes = "InvoiceNotes";
    private const string TableInvoicePdfById = "InvoicePdfById";
    private const string TableInvoiceTaxes = "InvoiceTaxes";
    private const string TableItems = "Items";
    private const string TableItemFamilies = "ItemFamilies";
    private const string TableItemPrices = "ItemPrices";
    private const string TableOrders = "Orders";
    private const string TableOrderLineItems = "OrderLineItems";
    private const string TableOrderLineItemDiscounts = "OrderLineItemDiscounts";
    private const string TableOrderLineItemTaxes = "OrderLineItemTaxes";
    private const string TableOrderLinkedCreditNotes = "OrderLinkedCreditNotes";
    private const string TableOrderResentOrders = "OrderResentOrders";
    private const string TablePaymentReferenceNumbers = "PaymentReferenceNumbers";
    private const string TablePaymentSources = "PaymentSources";
    private const string TablePaymentSourceMandates = "PaymentSourceMandates";
    private const string TablePlans = "Plans";
    private const string TablePlanApplicableAddons = "PlanApplicableAddons";
    private const string TablePlanAttachedAddons = "PlanAttachedAddons";
    private const string TablePlanCustomFieldValues = "PlanCustomFieldValues";
    private const string TablePlanEventBasedAddons = "PlanEventBasedAddons";
    private const string TablePlanTiers = "PlanTiers";
    private const string TablePromotionalCredits = "PromotionalCredits";
    private const string TablePurchases = "Purchases";
    /// <summary>
    /// The constant is spelled "Ids" but the string value is "PurchaseInvoiceIDs" with upper-case
    /// "IDs". Any comparison against this value uses the string's casing, not the constant's.
    /// </summary>
    private const string TablePurchaseInvoiceIds = "PurchaseInvoiceIDs";
    /// <summary>
    /// Same casing split as the line above: "Ids" in the constant, "IDs" in the value.
    /// </summary>
    private const string TablePurchaseSubscriptionIds = "PurchaseSubscriptionIDs";
    private const string TableQuotes = "Quotes";
    private const string TableQuoteDiscounts = "QuoteDiscounts";
    private const string TableQuoteLineGroups = "QuoteLineGroups";
    private const string TableQuoteLineItems = "QuoteLineItems";
    private const string TableQuoteLineItemDiscounts = "QuoteLineItemDiscounts";
    private const string TableQuoteLineItemTaxes = "QuoteLineItemTaxes";
    private const string TableQuoteLineItemTiers = "QuoteLineItemTiers";
    private const string TableQuoteNotes = "QuoteNotes";
    private const string TableQuoteTaxes = "QuoteTaxes";
    private const string TableRamps = "Ramps";
    private const string TableRampCouponsToAdd = "RampCouponsToAdd";
    private const string TableRampDiscountsToAdd = "RampDiscountsToAdd";
    private const string TableRampItemTiers = "RampItemTiers";
    private const string TableRampItemsToAdd = "RampItemsToAdd";
    private const string TableRampItemsToRemove = "RampItemsToRemove";
    private const string TableRampItemsToUpdate = "RampItemsToUpdate";
    /// <summary>
    /// These last two Ramp constants sit out of alphabetical order after RampItemsToUpdate. Order
    /// has no effect on const values.
    /// </summary>
    private const string TableRampCouponsToRemove = "RampCouponsToRemove";
    private const string TableRampDiscountsToRemove = "RampDiscountsToRemove";
    private const string TableSiteMigrationDetails = "SiteMigrationDetails";
    private const string TableSubscriptions = "Subscriptions";
    private const string TableSubscriptionAddons = "SubscriptionAddons";
    private const string TableSubscriptionChargedEventBasedAddons = "SubscriptionChargedEventBasedAddons";
    private const string TableSubscriptionChargedItems = "SubscriptionChargedItems";
    private const string TableSubscriptionCoupons = "SubscriptionCoupons";
    private const string TableSubscriptionCustomFieldValues = "SubscriptionCustomFieldValues";
    private const string TableSubscriptionDiscounts = "SubscriptionDiscounts";
    private const string TableSubscriptionEntitlements = "SubscriptionEntitlements";
    private const string TableSubscriptionEventBasedAddons = "SubscriptionEventBasedAddons";
    private const string TableSubscriptionItems = "SubscriptionItems";
    private const string TableSubscriptionItemTiers = "SubscriptionItemTiers";
    private const string TableTransactions = "Transactions";
    private const string TableTransactionLinkedCreditNotes = "TransactionLinkedCreditNotes";
    private const string TableTransactionLinkedInvoices = "TransactionLinkedInvoices";
    private const string TableTransactionLinkedPayments = "TransactionLinkedPayments";
    private const string TableTransactionLinkedRefunds = "TransactionLinkedRefunds";
    private const string TableUnbilledCharges = "UnbilledCharges";
    private const string TableUnbilledChargeTiers = "UnbilledChargeTiers";
    /// <summary>
    /// Value ends in upper-case "ID" while the constant ends in "Id", so the exposed name is
    /// "UsagesBySubscriptionID".
    /// </summary>
    private const string TableUsagesBySubscriptionId = "UsagesBySubscriptionID";
    private const string TableVirtualBankAccounts = "VirtualBankAccounts";

    /// <summary>
    /// Lower-case query parameter name held as a constant so every reference in the class uses the
    /// identical spelling.
    /// </summary>
    private const string LimitParameterName = "limit";

    /// <summary>
    /// Per-instance mutable field, so each provider object has its own copy. It starts as null
    /// until some code assigns it.
    /// </summary>
    private string connectionValue;

    /// <summary>
    /// Compile-time constant of 100. Because const values are inlined where they are used, changing
    /// it takes effect only after recompiling the code that reads it.
    /// </summary>
    private const int DefaultPageSize = 100;

    /// <summary>
    /// Gets the main catalog.
    /// </summary>
    /// <value>
    /// The main catalog.
    /// </value>
    protected override string MainCatalog
    {
        // Computes nothing and depends on no connection or instance state.
        get
        {
            // Returns "Chargebee" through CatalogName, so changing the catalog name means editing
            // only that constant.
            return CatalogName;
        }
    }

    #region Connection
    /// <summary>
    /// Gets a value indicating whether this provider supports OAuth.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance supports OAuth authentication; otherwise, <c>false</c>.
    /// </value>
    public override bool SupportsOAuthAuthentication
    {
        // Returns the same answer whatever the connection properties are. There is no check of
        // configuration here.
        get
        {
            // Hard-coded false. OAuth support is not conditional on anything in this class.
            return false;
        }
    }
    #endregion Connection

    #region Authenticate and configure
    /// <summary>
    /// Gets the system columns on a global / administrative level.
    /// </summary>
    /// <returns>
    /// A single row with on each column the data.
    /// </returns>
    public override IEnumerable<ISparseArray> GetSystemColumnsLive(
        GlobalState              owner,
        ExecutionOptions         executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Because this is an iterator method, nothing runs until a caller enumerates the result.
        // GetConnectionPropertyValue is therefore only called on the first MoveNext, using the
        // executionOptions passed in. The owner and sqlExecutionStep parameters are accepted for
        // the override signature but not used. The column label "ODATA_BASE_URL" differs from the
        // property key "ODataBaseUrl" that is looked up, so renaming one does not rename the
        // other. Enumerating the result gives exactly one element.
        yield return 
            new SparseArray("ODATA_BASE_URL", GetConnectionPropertyValue("ODataBaseUrl", executionOptions));

        // Ends the iterator explicitly after the single element, so a second MoveNext returns
        // false. The result is never empty and never holds more than that one row.
        yield break;
    }
    #endregion Authenticate and configure
}

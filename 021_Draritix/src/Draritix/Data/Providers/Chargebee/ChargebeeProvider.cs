/*
 * Declares part of a provider class built on the JSON-over-HTTP provider base, with "Chargebee" as
 * its catalog name. It holds string constants naming its tables and methods, a lower-case "limit"
 * parameter name, a default of 100 and a per-instance pending query string. Its overrides return
 * the shared Glossary whatever owner or options are passed, report that OAuth authentication is
 * not supported, and produce an empty system-column sequence.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Chargebee;

public partial class ChargebeeProvider : JsonProviderFromHttpBase
{
  #region Tables.

  /// <summary>
  /// Returned by MainCatalog below, so changing this text changes the catalog name the provider
  /// reports.
  /// </summary>
  private const string ProviderName = "Chargebee";
  /// <summary>
  /// Table names are plain PascalCase strings with no prefix. Many, such as this one, hold the same
  /// text as a method constant, but the two are separate constants, so editing one does not change
  /// the other.
  /// </summary>
  private const string AddonsCollection = "Addons";
  private const string AddressesCollection = "Addresses";
  private const string BusinessEntitiesCollection = "BusinessEntities";
  private const string CommentsCollection = "Comments";
  private const string CouponsCollection = "Coupons";
  private const string CreditNotesCollection = "CreditNotes";
  private const string CurrenciesCollection = "Currencies";
  private const string CustomersCollection = "Customers";
  private const string CustomFieldsCollection = "CustomFields";
  private const string EntitlementsCollection = "Entitlements";
  private const string EventsCollection = "Events";
  private const string GiftsCollection = "Gifts";
  private const string HostedPagesCollection = "HostedPages";
  private const string InAppPurchasesCollection = "InAppPurchases";
  private const string InvoicesCollection = "Invoices";
  private const string ItemsCollection = "Items";
  private const string OrdersCollection = "Orders";
  private const string PaymentSourcesCollection = "PaymentSources";
  private const string PlansCollection = "Plans";
  private const string PromotionalCreditsCollection = "PromotionalCredits";
  private const string QuotesCollection = "Quotes";
  private const string SiteMigrationDetailsCollection = "SiteMigrationDetails";
  private const string SubscriptionsCollection = "Subscriptions";
  private const string TransactionsCollection = "Transactions";
  private const string UnbilledChargesCollection = "UnbilledCharges";
  private const string VirtualBankAccountsCollection = "VirtualBankAccounts";

  #endregion Tables.

  #region Methods.

  /// <summary>
  /// Method names are flat strings. Names that join a parent and a child, such as
  /// InvoiceLineItemTaxes, carry no separator, so nothing in the value itself marks the
  /// parent-child relation.
  /// </summary>
  private const string AddonsResource = "Addons";
  private const string AddonCustomFieldValuesResource = "AddonCustomFieldValues";
  private const string AddonTiersResource = "AddonTiers";
  private const string AddressesResource = "Addresses";
  private const string BusinessEntitiesResource = "BusinessEntities";
  private const string BusinessEntityTransfersResource = "BusinessEntityTransfers";
  private const string CardsResource = "Cards";
  private const string CommentsResource = "Comments";
  private const string CouponsResource = "Coupons";
  private const string CouponAddonsResource = "CouponAddons";
  private const string CouponCodesResource = "CouponCodes";
  private const string CouponConstraintsResource = "CouponConstraints";
  private const string CouponItemConstraintsResource = "CouponItemConstraints";
  private const string CouponItemConstraintCriteriaResource = "CouponItemConstraintCriteria";
  private const string CouponPlansResource = "CouponPlans";
  private const string CouponSetsResource = "CouponSets";
  private const string CreditNotesResource = "CreditNotes";
  private const string CurrenciesResource = "Currencies";
  private const string CustomersResource = "Customers";
  private const string CustomerBalancesResource = "CustomerBalances";
  private const string CustomerContactsResource = "CustomerContacts";
  private const string CustomerCustomFieldValuesResource = "CustomerCustomFieldValues";
  private const string CustomerReferralUrlsResource = "CustomerReferralUrls";
  private const string CustomFieldConfigurationsResource = "CustomFieldConfigurations";
  private const string EntitlementsResource = "Entitlements";
  private const string EntitlementOverridesResource = "EntitlementOverrides";
  private const string EventsResource = "Events";
  private const string EventWebhooksResource = "EventWebhooks";
  private const string FeaturesResource = "Features";
  private const string FeatureLevelsResource = "FeatureLevels";
  private const string GiftsResource = "Gifts";
  private const string GiftTimelinesResource = "GiftTimelines";
  private const string HostedPagesResource = "HostedPages";
  private const string HostedPageContentsResource = "HostedPageContents";
  private const string InAppSubscriptionsByIdResource = "InAppSubscriptionsById";
  private const string InstallmentConfigurationsResource = "InstallmentConfigurations";
  private const string InstallmentsResource = "Installments";
  private const string InvoicesResource = "Invoices";
  private const string InvoiceAdjustmentCreditNotesResource = "InvoiceAdjustmentCreditNotes";
  private const string InvoiceAppliedCreditsResource = "InvoiceAppliedCredits";
  private const string InvoiceCreditNotesResource = "InvoiceCreditNotes";
  private const string InvoiceDiscountsResource = "InvoiceDiscounts";
  private const string InvoiceDunningAttemptsResource = "InvoiceDunningAttempts";
  private const string InvoiceLineItemsResource = "InvoiceLineItems";
  private const string InvoiceLineItemDiscountsResource = "InvoiceLineItemDiscounts";
  private const string InvoiceLineItemTaxesResource = "InvoiceLineItemTaxes";
  private const string InvoiceLineItemTiersResource = "InvoiceLineItemTiers";
  private const string InvoiceLinkedOrdersResource = "InvoiceLinkedOrders";
  private const string InvoiceLinkedPaymentsResource = "InvoiceLinkedPayments";
  private const string InvoiceNotesResource = "InvoiceNotes";
  private const string InvoicePdfByIdResource = "InvoicePdfById";
  private const string InvoiceTaxesResource = "InvoiceTaxes";
  private const string ItemsResource = "Items";
  private const string ItemFamiliesResource = "ItemFamilies";
  private const string ItemPricesResource = "ItemPrices";
  private const string OrdersResource = "Orders";
  private const string OrderLineItemsResource = "OrderLineItems";
  private const string OrderLineItemDiscountsResource = "OrderLineItemDiscounts";
  private const string OrderLineItemTaxesResource = "OrderLineItemTaxes";
  private const string OrderLinkedCreditNotesResource = "OrderLinkedCreditNotes";
  private const string OrderResentOrdersResource = "OrderResentOrders";
  private const string PaymentReferenceNumbersResource = "PaymentReferenceNumbers";
  private const string PaymentSourcesResource = "PaymentSources";
  private const string PaymentSourceMandatesResource = "PaymentSourceMandates";
  private const string PlansResource = "Plans";
  private const string PlanApplicableAddonsResource = "PlanApplicableAddons";
  private const string PlanAttachedAddonsResource = "PlanAttachedAddons";
  private const string PlanCustomFieldValuesResource = "PlanCustomFieldValues";
  private const string PlanEventBasedAddonsResource = "PlanEventBasedAddons";
  private const string PlanTiersResource = "PlanTiers";
  private const string PromotionalCreditsResource = "PromotionalCredits";
  private const string PurchasesResource = "Purchases";
  /// <summary>
  /// These two names spell IDs in upper case, while InvoicePdfById and InAppSubscriptionsById use
  /// Id, so the exact casing of each constant has to be kept when copying or comparing names.
  /// </summary>
  private const string PurchaseInvoiceIDsResource = "PurchaseInvoiceIDs";
  private const string PurchaseSubscriptionIDsResource = "PurchaseSubscriptionIDs";
  private const string QuotesResource = "Quotes";
  private const string QuoteDiscountsResource = "QuoteDiscounts";
  private const string QuoteLineGroupsResource = "QuoteLineGroups";
  private const string QuoteLineItemsResource = "QuoteLineItems";
  private const string QuoteLineItemDiscountsResource = "QuoteLineItemDiscounts";
  private const string QuoteLineItemTaxesResource = "QuoteLineItemTaxes";
  private const string QuoteLineItemTiersResource = "QuoteLineItemTiers";
  private const string QuoteNotesResource = "QuoteNotes";
  private const string QuoteTaxesResource = "QuoteTaxes";
  private const string RampsResource = "Ramps";
  private const string RampCouponsToAddResource = "RampCouponsToAdd";
  private const string RampDiscountsToAddResource = "RampDiscountsToAdd";
  private const string RampItemTiersResource = "RampItemTiers";
  private const string RampItemsToAddResource = "RampItemsToAdd";
  private const string RampItemsToRemoveResource = "RampItemsToRemove";
  private const string RampItemsToUpdateResource = "RampItemsToUpdate";
  private const string RampCouponsToRemoveResource = "RampCouponsToRemove";
  private const string RampDiscountsToRemoveResource = "RampDiscountsToRemove";
  private const string SiteMigrationDetailsResource = "SiteMigrationDetails";
  private const string SubscriptionsResource = "Subscriptions";
  private const string SubscriptionAddonsResource = "SubscriptionAddons";
  private const string SubscriptionChargedEventBasedAddonsResource = "SubscriptionChargedEventBasedAddons";
  private const string SubscriptionChargedItemsResource = "SubscriptionChargedItems";
  private const string SubscriptionCouponsResource = "SubscriptionCoupons";
  private const string SubscriptionCustomFieldValuesResource = "SubscriptionCustomFieldValues";
  private const string SubscriptionDiscountsResource = "SubscriptionDiscounts";
  private const string SubscriptionEntitlementsResource = "SubscriptionEntitlements";
  private const string SubscriptionEventBasedAddonsResource = "SubscriptionEventBasedAddons";
  private const string SubscriptionItemsResource = "SubscriptionItems";
  private const string SubscriptionItemTiersResource = "SubscriptionItemTiers";
  private const string TransactionsResource = "Transactions";
  private const string TransactionLinkedCreditNotesResource = "TransactionLinkedCreditNotes";
  private const string TransactionLinkedInvoicesResource = "TransactionLinkedInvoices";
  private const string TransactionLinkedPaymentsResource = "TransactionLinkedPayments";
  private const string TransactionLinkedRefundsResource = "TransactionLinkedRefunds";
  private const string UnbilledChargesResource = "UnbilledCharges";
  private const string UnbilledChargeTiersResource = "UnbilledChargeTiers";
  /// <summary>
  /// UsagesBySubscriptionID also ends in upper-case ID, unlike the ById names above, and its
  /// spelling must be kept exactly as written.
  /// </summary>
  private const string UsagesBySubscriptionIDResource = "UsagesBySubscriptionID";
  private const string VirtualBankAccountsResource = "VirtualBankAccounts";

  #endregion Methods.

  #region Stored procedure parameters.

  /// <summary>
  /// Lower-case, unlike the PascalCase table and method names, and the only constant under the
  /// parameters region.
  /// </summary>
  private const string LimitParameterName = "limit";

  #endregion Stored procedure parameters.

  /// <summary>
  /// Instance state rather than a constant. It has no initializer, so it starts as null and any
  /// reader must handle null until a value is stored. Because it belongs to the object, all calls
  /// on the same provider instance share it.
  /// </summary>
  private string pendingQueryString;

  /// <summary>
  /// As a private const it is fixed at compile time and visible only inside this class, so changing
  /// the default means changing this line.
  /// </summary>
  private const int DefaultLimit = 100;

  /// <inheritdoc />
  public override ProviderGlossary GetGlossary(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // Both arguments are ignored and the same Glossary value comes back on every call, so the
    // glossary cannot differ by owner or by execution options.
    return Glossary;
  }


  /// <inheritdoc />
  protected override string MainCatalog => ProviderName;

  /// <summary>
  /// Hard-wired to false, so every instance gives the same answer to callers that check it.
  /// </summary>
  public override bool SupportsOAuthAuthentication => false;

  /// <summary>
  /// An iterator method: calling it runs none of the body and only builds the sequence object. The
  /// arguments are never read, so any values, including null, produce the same result.
  /// </summary>
  public override IEnumerable<ISparseArray> GetSystemColumnsLive(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep
  )
  {
    // Ending the iterator at once yields zero system columns. The caller gets an empty sequence
    // rather than null, so it can enumerate the result without a null check.
    yield break;
  }
}

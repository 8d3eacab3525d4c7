/*
 * Builds the single request URL for a Chargebee-style REST read. It first checks that the caller
 * supplied exactly as many table-function parameters as the object definition declares. It then
 * appends those parameters and a page-size limit to the base URL, and turns each filter into a
 * query-string condition of the form column[operator]=value. Filters that cannot be sent for the
 * field's data type are handed back through the client-side filter dictionary for post-processing.
 * Finally, {name} placeholders are replaced by parameter values, and the URL is returned as the
 * only element of the service URL array.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text;

using Draritix.Basics;
using System.Linq;
using System.Data.Common;
using Draritix.Data.Providers.OData;
using System.Collections;

namespace Draritix.Data.Providers.Chargebee;

/// <summary>
/// Provider for REST APIs using the Chargebee way of querying data.
/// </summary>
public partial class ChargebeeProvider: JsonProviderFromHttpBase
{ 

  /// <summary>
  /// Module names as string constants. All of them except CustomFields and InAppPurchases reappear
  /// with the same text among the table constants below.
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
  /// Table names as string constants. Besides the top-level objects they name detail tables such as
  /// InvoiceLineItems or RampItemsToAdd.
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
  private const string TablePurchaseInvoiceIDs = "PurchaseInvoiceIDs";
  private const string TablePurchaseSubscriptionIDs = "PurchaseSubscriptionIDs";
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
  private const string TableUsagesBySubscriptionID = "UsagesBySubscriptionID";
  private const string TableVirtualBankAccounts = "VirtualBankAccounts";

  /// <summary>
  /// Query-string key under which the page size is sent; GetServerSideFilters appends it to every
  /// URL it builds.
  /// </summary>
  private const string LimitParameter = "limit";

  private string site;

  /// <summary>
  /// Page size of 100 rows. The limit appended in GetServerSideFilters reads NumberOfRowsPerPage
  /// rather than this constant directly.
  /// </summary>
  private const int DefaultNumberOfRowsPerPage = 100;

  /// <summary>
  /// Provides the server-side filters as a query string.
  /// </summary>
  /// <param name="owner">
  /// Owner of the provider.
  /// </param>
  /// <param name="executionOptions">
  /// How the query should be executed.
  /// </param>
  /// <param name="objectDefinition">
  /// Database object for which the query is being executed. Differs from data object if a custom data object is used.
  /// </param>
  /// <param name="dataObject">
  /// Object suggested for reading. This might be a custom data object, for example a materialized view.
  /// </param>
  /// <param name="requestedObject">
  /// Base table requested for reading. This might be a custom data object, for example a materialized view.
  /// </param>
  /// <param name="parameters">
  /// Parameters to retrieve this table function, if any.
  /// </param>
  /// <param name="fields">
  /// Relevant fields in the data object.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// Execution step for determining full reading from a table.
  /// </param>
  /// <param name="queryObject">
  /// Execution information.
  /// </param>
  /// <param name="baseServiceUrl">
  /// The OData service to read from.
  /// </param>
  /// <param name="clientSideFilters">
  /// List of all client-side filters for post-processing.
  /// </param>
  /// <param name="serviceUrls">
  /// URLs to use for reading.
  /// </param>
  protected override void GetServerSideFilters(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions,
    Draritix.Basics.SqlExecutionStep sqlExecutionStep, 
    string dataObject, 
    string requestedObject,
    ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList parameters,
    string baseServiceUrl,
    out Dictionary<string, List<SimpleFilter>> clientSideFilters,
    out string[] serviceUrls
  )
  {
    // The URL is built in a fixed order: parameters, then the limit, then filter conditions, then
    // placeholder substitution. Later steps rely on earlier ones, as the comments below explain.
    var url = baseServiceUrl;

    // A null parameter list counts as zero, and so does a definition without declared
    // table-function parameters. An ordinary table read with no parameters therefore passes the
    // check below.
    var actualParameterCount = parameters?.Count ?? 0;
    var expectedParameterCount = objectDefinition.TableFunctionParameters?.Count ?? 0;

    // Any mismatch, too few or too many, stops the read with error itgencbr005 before a URL is
    // built. For example, a table function that declares two parameters but is called with one
    // reports expected 2, actual 1.
    if (expectedParameterCount != actualParameterCount)
    {
        // The hint listing the declared parameters is only built when the definition declares
        // some. A plain table that is wrongly called with parameters gets the error without a
        // hint.
        String? tip = expectedParameterCount == 0
                      ? null
                      : Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1").FormatSafe(objectDefinition.TableFunctionParameters?.ToString(", ", null, "(no name)", "(no parameters)"));

        throw new ValidationException(owner, executionOptions
                                     ,"itgencbr005"
                                     , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_cbr005_user_message_par3").FormatSafe(objectDefinition.TableName, expectedParameterCount, actualParameterCount)
                                     , tip
                                     );
    }

    // The parameter string is joined with '?' when the URL has no query string yet, and with '&'
    // otherwise. A base URL that already carries a query therefore keeps it intact.
    var parameterString = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

    if (!String.IsNullOrEmpty(parameterString))
    {
      if (!url.Contains("?"))
      {
        url = $"{url}?{parameterString}";
      }
      else
      {
        url = $"{url}&{parameterString}";
      }
    }

    // Always restrict the result to certain number of rows.
    //
    if (!url.Contains("?"))
    {
      // After this step the URL is certain to contain '?', which is why every filter condition
      // below starts with '&' without checking. Example: a base URL ending in /customers, with no
      // parameters and 100 rows per page, becomes /customers?limit=100.
      url = $"{url}?{LimitParameter}={NumberOfRowsPerPage}";
    }
    else
    {
      url = $"{url}&{LimitParameter}={NumberOfRowsPerPage}";
    }

    // Filters are translated only when a query object exists and carries at least one filter.
    if (queryObject is not null && queryObject.HasAnyFilter)
    {
      // The capacity is the filter count, which is an upper bound: each filter reaches
      // RegisterClientSideFilter at most once, through a single switch case.
      clientSideFilters = new Dictionary<String, List<SimpleFilter>>(queryObject.FilterCount);

      // Conditions are written into the URL only when every filter is joined by AND. Otherwise the
      // URL keeps only parameters and the limit, no filter is registered here, and the dictionary
      // stays empty.
      if (queryObject.AreAllFiltersAnd)
      {
        // The builder starts from the URL that already holds the limit, so each appended condition
        // extends the existing query string.
        var settings = new StringBuilder(url);

        foreach (var filter in queryObject.GetAllFilters())
        {
          // A filter without a field is skipped entirely: it adds no condition and is not
          // registered client-side.
          if (filter.Field is not null)
          {
            // Columns are matched by name ignoring case, so a filter on CUSTOMER_ID finds a column
            // named customer_id.
            var field
              = fields.Fields
                      .FirstOrDefault(field => String.Equals(field.Name, filter.Field.Name, StringComparison.OrdinalIgnoreCase)
                                     );

            // An unknown column does not fall back to client-side filtering. The read stops with
            // itgencbr026, and the message gains a tip only when GetHintsForColumn returns
            // non-empty text.
            if (field is null)
            {
              var tip = GetHintsForColumn(owner, executionOptions, fields, filter.Field.Name, 128);

              throw new ValidationException(
                  owner, executionOptions
                  , "itgencbr026"
                  , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe(filter.Field.Name, dataObject, String.IsNullOrEmpty(tip) ? String.Empty : " " + Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(tip))
              );
            }

            String columnName;

            // The query key is the field's SourcePath when set, and its Name otherwise. For
            // example, a column named FirstName with SourcePath first_name is filtered as
            // first_name[...].
            if (!String.IsNullOrEmpty(field.SourcePath))
            {
              columnName = field.SourcePath;
            }
            else
            {
              columnName = field.Name;
            }

            // Every case follows one pattern. If the field's .NET type is accepted for the
            // operator, "&column[op]=value" is appended. Otherwise a trace line with its own code
            // is written and the filter is registered for client-side evaluation. The same
            // operator may therefore be sent for one type and evaluated locally for another.
            switch (filter.CompareOperator)
            {
              case CompareOperator.Between:
                {
                  // Between is sent for numeric and date fields as a two-element list. For
                  // example, amount between 10 and 20 becomes &amount[between]=[a,b], where a and
                  // b are the URL-encoded constants of Value and Value2.
                  if (DotnetDataType.IsNumericDataType(field.DotnetDataType) ||
                      DotnetDataType.IsDateDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[between]");
                    settings.Append("=");
                    settings.Append("[");

                    // Both bounds go through ToODataConstant and then URL encoding, as values do
                    // in every other case. Only the values are encoded; the brackets and comma are
                    // appended as they are.
                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);
                    String filterValue2 = ToODataConstant(owner, executionOptions, filter.Value2);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                    settings.Append(",");
                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue2));
                    settings.Append("]");
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr033");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              case CompareOperator.Equals:
                {
                  // Equals is sent for date, text, numeric and boolean fields; fields of any other
                  // type are filtered client-side.
                  if (DotnetDataType.IsDateDataType(field.DotnetDataType) ||
                      DotnetDataType.IsTextDataType(field.DotnetDataType) ||
                      DotnetDataType.IsNumericDataType(field.DotnetDataType) ||
                      DotnetDataType.IsBooleanDataType(field.DotnetDataType)
                      )
                  {
                    settings.Append("&");
                    settings.Append(columnName);

                    // The operator is chosen from the runtime type of the filter value, not from
                    // the field type. A DateTime value gets [on], while a date field compared with
                    // a string value gets [is].
                    if (filter.Value is DateTime)
                    {
                      settings.Append("[on]");
                    }
                    else
                    {
                      settings.Append("[is]");
                    }

                    settings.Append("=");

                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr034");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              // MoreThan and the three other ordering comparisons below are sent only for numeric
              // fields. A greater-than filter on a date field is therefore registered client-side
              // instead of becoming [gt].
              case CompareOperator.MoreThan:
                {
                  if (DotnetDataType.IsNumericDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[gt]");
                    settings.Append("=");

                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr035");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }
                  
                  break;
                }
              case CompareOperator.MoreThanOrEqual:
                {
                  // [gte] is the inclusive form of [gt] and follows the same numeric-only rule.
                  if (DotnetDataType.IsNumericDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[gte]");
                    settings.Append("=");

                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr036");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              case CompareOperator.In:
                {
                  // In is sent only for text fields, as a bracketed list of comma-separated
                  // values.
                  if (DotnetDataType.IsTextDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[in]");
                    settings.Append("=");
                    settings.Append("[");

                    // String and Byte[] must be tested before IEnumerable because both are
                    // enumerable themselves. Without this order, a string would be split into
                    // single characters and a byte array into single bytes. Either becomes a
                    // one-element list here.
                    if (filter.Value is String || filter.Value is Byte[])
                    {
                      String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                      settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                    }
                    else if (filter.Value is IEnumerable enumerable)
                    {
                      // The flag suppresses the separator before the first entry, so commas appear
                      // only between entries: three entries give two commas.
                      Boolean start = true;

                      foreach (Object entry in enumerable)
                      {
                        if (start)
                        {
                          start = false;
                        }
                        else
                        {
                          settings.Append(",");
                        }

                        String filterValue = ToODataConstant(owner, executionOptions, entry);

                        settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                      }
                    }

                    settings.Append("]");
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr037");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              case CompareOperator.LessThan:
                {
                  // [lt] is the strict less-than comparison and is only sent for numeric fields.
                  if (DotnetDataType.IsNumericDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[lt]");
                    settings.Append("=");

                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr038");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              case CompareOperator.LessThanOrEqual:
                {
                  // [lte] is the inclusive counterpart of [lt], with the same numeric-only rule.
                  if (DotnetDataType.IsNumericDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[lte]");
                    settings.Append("=");

                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr039");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              case CompareOperator.NotEqual:
                {
                  // NotEqual maps to [is_not]. Unlike Equals, it is sent only for text and numeric
                  // fields, so date and boolean inequality is always evaluated client-side.
                  if (DotnetDataType.IsTextDataType(field.DotnetDataType) ||
                      DotnetDataType.IsNumericDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[is_not]");
                    settings.Append("=");

                    String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                    settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr040");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              case CompareOperator.NotIn:
                {
                  // NotIn mirrors In with [not_in]. It applies to text fields only, uses the same
                  // single-value and list handling, and gives "[]" for null or empty input.
                  if (DotnetDataType.IsTextDataType(field.DotnetDataType))
                  {
                    settings.Append("&");
                    settings.Append(columnName);
                    settings.Append("[not_in]");
                    settings.Append("=");
                    settings.Append("[");

                    // The same type-test order as for In keeps a single string or byte array from
                    // being enumerated element by element.
                    if (filter.Value is String || filter.Value is Byte[])
                    {
                      String filterValue = ToODataConstant(owner, executionOptions, filter.Value);

                      settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                    }
                    else if (filter.Value is IEnumerable enumerable)
                    {
                      Boolean start = true;

                      foreach (Object entry in enumerable)
                      {
                        if (start)
                        {
                          start = false;
                        }
                        else
                        {
                          settings.Append(",");
                        }

                        String filterValue = ToODataConstant(owner, executionOptions, entry);

                        settings.Append(Draritix.Basics.HttpHelper.UrlEncode(owner, executionOptions, filterValue));
                      }
                    }

                    settings.Append("]");

                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since the data type '{field.DotnetDataType}' is not supported by Chargebee.", "itgencbr041");

                    RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                  }

                  break;
                }
              default:
                {
                  // Every operator without a case above is never sent to the server and always
                  // goes to client-side filtering, whatever the field type.
                  DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.", "itgencbr042");

                  RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);

                  break;
                }
            }
          }
        }

        // The builder's text replaces the URL only in the all-AND branch, so the conditions
        // appended above take effect only there.
        url = settings.ToString();
      }
    }
    else
    {
      // Null, rather than an empty dictionary, means the query has no filters at all. Callers can
      // also get an empty dictionary when all filters were sent to the server, or when they were
      // not all joined by AND.
      clientSideFilters = null;
    }

    // Placeholders are replaced after every other step, so a {name} token anywhere in the URL is
    // filled, including one in the base URL. Example: a path segment {id}, with parameter id set
    // to 42, becomes 42.
    if (parameters is not null)
    {
      foreach (var parameter in parameters)
      {
        if (url.Contains("{" + parameter.Name + "}"))
        {
          // The value is inserted through ToString without URL encoding. A null value removes the
          // token, since String.Replace with a null replacement deletes every match.
          url = url.Replace("{" + parameter.Name + "}", parameter.Value?.ToString());
        }
      }
    }

    // Exactly one URL is returned; this method never splits a read across several URLs.
    serviceUrls = new[] { url };
  }
}

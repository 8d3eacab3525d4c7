using System;
using System.Collections.Concurrent;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Chargebee.CustomFields;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Chargebee;

/// <summary>
/// Chargebee provider.
/// </summary>
public partial class ChargebeeProvider
  : JsonProviderFromHttpBase
{
  /// <summary>
  /// Built once when the type is initialised and shared by every instance. Each term passes three
  /// texts in order: the term itself, a one-sentence definition, and a fuller explanation. Where
  /// tables exist, the explanation ends with the tables holding the data, in parentheses. These
  /// references use the Schema.Table form without the Chargebee prefix that the throughput rows
  /// carry, so CreditNotes.CreditNotes here is Chargebee.CreditNotes.CreditNotes in the throughput
  /// table. Contract Term names no table, and Usage points to a table function rather than a table,
  /// so not every term maps to a row source. A table that is renamed or split has to be changed in
  /// the prose of every term that mentions it, because nothing ties these texts to the table
  /// definitions.
  /// </summary>
  private static readonly ProviderGlossary Glossary = new ProviderGlossary(
    new ProviderGlossaryTerm[]
    {
    new ProviderGlossaryTerm(
      "Site",
      "One Chargebee environment with its own address, API keys, configuration, product catalogue, customers and billing data.",
      "Everything in Chargebee lives in a site, reached at its own sub-domain, and an API key works for one site only. The site holds the settings that steer billing for all its records: currencies, taxes, whether invoices are closed automatically, retries of failed payments, the language of customer communication and which optional modules are switched on, such as metered billing or multiple business entities."),
    new ProviderGlossaryTerm(
      "Business Entity",
      "A business unit or brand within a site, under which customers, subscriptions, invoices and transactions are kept apart.",
      "A site starts with one business entity, and an organisation that bills under several legal entities or brands can add more. Each entity has its own configuration, for example a different sender address on invoices for tax and bookkeeping, and the records of a customer and everything that follows from it belong to the entity of that customer. A customer can be moved to another entity; the transfer is recorded and a subscription moved this way keeps the state transferred on its original side (tables BusinessEntities.BusinessEntities and BusinessEntities.BusinessEntityTransfers)."),
    new ProviderGlossaryTerm(
      "Customer",
      "A person or organisation that is billed, holding subscriptions, payment sources, addresses, balances and billing preferences.",
      "The customer is the anchor of billing: subscriptions, invoices, credit notes and transactions all point to one. It carries the billing address, a VAT number, its taxability (taxable, exempt or zero rated), the number of days it has to pay an invoice and whether due invoices are charged automatically to its payment source. Customers can be arranged in a hierarchy, where a parent pays for or sees the data of child accounts. The customer also keeps running balances, such as unused payments and credits, that are applied to new invoices (tables Customers.Customers, Customers.CustomerContacts and Customers.CustomerBalances)."),
    new ProviderGlossaryTerm(
      "Product Catalogue",
      "The list of what a site sells; in the current version built from item families, items and item prices, in the older one from plans and addons.",
      "Chargebee has two generations of catalogue. Sites created on the older version describe their offering as plans, each with its own price and billing period, and addons that can be added to them. The current version separates what is sold from how it is priced: items, grouped in item families, and per item one or more item prices for each currency and billing period. A site uses one of the two, so either the plan and addon tables or the item tables hold its catalogue (tables Plans.Plans, Addons.Addons, Items.ItemFamilies, Items.Items and Items.ItemPrices)."),
    new ProviderGlossaryTerm(
      "Item",
      "A product or service in the catalogue, of the type plan, addon or charge, belonging to an item family.",
      "An item says what is sold, not what it costs. A plan is the recurring base of a subscription, and every subscription has exactly one. An addon is a further recurring item added next to the plan, such as extra seats. A charge is billed once, either within a subscription or directly to a customer. An item can be metered, meaning its quantity follows from recorded usage rather than being set up front. Items belong to an item family, which groups related products, and an item is active, archived when no new prices may be made for it, or deleted (tables Items.Items and Items.ItemFamilies)."),
    new ProviderGlossaryTerm(
      "Item Price",
      "A price point of an item in one currency and billing period, with its pricing model, amount and optional trial.",
      "Each item can have several item prices, for instance monthly in euro and yearly in dollar; without price variants there is at most one per currency and period. The pricing model decides how quantity turns into an amount: a flat fee, a price per unit, tiered where each band of units has its own price, volume where the whole quantity gets the price of the band it falls in, or stairstep where each band has a fixed total. A plan price can include a trial period. An archived item price stays on the subscriptions that already use it but cannot be picked for new ones (table Items.ItemPrices)."),
    new ProviderGlossaryTerm(
      "Subscription",
      "An agreement under which a customer is billed every period for a plan and its addons, with a state from future through cancelled.",
      "A subscription links a customer to one plan price and optionally addon and charge prices, and bills them each billing period, counted in days, weeks, months or years. Its state shows where it is: future when it starts later, in trial during a free period, active when it is billed, non renewing when it ends at the close of the current term, paused when billing is held, cancelled when it has ended, and transferred when it was moved to another business entity. A subscription can carry coupons and discounts, a contract term and scheduled changes, and can override the customer's choice for automatic collection (tables Subscriptions.Subscriptions and Subscriptions.SubscriptionItems)."),
    new ProviderGlossaryTerm(
      "Contract Term",
      "A commitment for a number of billing cycles during which a subscription cannot simply be cancelled, with a rule for what happens at its end.",
      "A contract term binds a subscription for a set number of billing cycles; a subscription has at most one running term at a time. At the end of the term it renews for a new term, continues as an ordinary evergreen subscription, is cancelled, or renews once and is then cancelled. A term is active while running, completed when it ran its course, cancelled when it was reset or ended for non-payment, and terminated when it was ended early, for which a termination fee can be charged."),
    new ProviderGlossaryTerm(
      "Usage",
      "A recorded quantity of use for a metered item on a subscription, from which the amount is calculated at the end of the period.",
      "For metered items the quantity is not known in advance. The business records usage on the subscription as it happens, and at the end of the billing period Chargebee totals it, by the sum of all records, the last value or the highest value, depending on the setting, and bills the result. With metered billing switched on, invoices start as pending, so that usage can still be added before they are closed (table function Subscriptions.UsagesBySubscriptionID)."),
    new ProviderGlossaryTerm(
      "Unbilled Charge",
      "A charge that has arisen but is held back from invoicing until an invoice for the subscription or customer is made.",
      "When a change to a subscription or a one-time charge should not be invoiced at once, Chargebee keeps it as an unbilled charge. Such charges are picked up by the next invoice of the subscription or customer, for instance at renewal, or by an invoice made explicitly for them. With consolidated invoicing, charges from several subscriptions of the same day end up on one invoice. A charge that becomes obsolete, for example through a later change, is voided and replaced (table UnbilledCharges.UnbilledCharges)."),
    new ProviderGlossaryTerm(
      "Invoice",
      "A bill to a customer for subscription periods or one-time charges, which is paid, credited or voided, and may be pending until closed.",
      "An invoice lists line items with their discounts and taxes, and records how it was settled: payments, applied credits and adjustment credit notes all reduce the amount due. Its state is pending while it is still open for further charges, posted when issued and waiting for its due date, payment due while collection is being retried, not paid when all attempts failed, paid, or voided. An invoice is recurring when it bills plan or addon prices. One invoice can cover several subscriptions of a customer; the subscription is then known per line rather than on the invoice (tables Invoices.Invoices, Invoices.InvoiceLineItems and Invoices.InvoiceLinkedPayments)."),
    new ProviderGlossaryTerm(
      "Dunning",
      "The automatic retrying of a failed payment and the messages to the customer, according to the retry settings of the site.",
      "When charging an invoice fails, Chargebee does not give up at once: it tries again on a schedule and sends reminders, while the invoice is payment due. Dunning is in progress during that time, succeeds when a payment comes through, is exhausted when the last attempt failed and stopped when it was halted. What happens to the subscription after an exhausted dunning, such as cancellation, is a setting of the site (table Invoices.InvoiceDunningAttempts)."),
    new ProviderGlossaryTerm(
      "Credit Note",
      "A document that lowers what a customer owes on an invoice, or gives money or credit back for an invoice already paid.",
      "Chargebee knows three kinds. An adjustment credit note reduces an unpaid invoice, for instance on a write-off or a discount given later. A refundable credit note returns value for a paid invoice: it can be refunded to the payment method, kept for future invoices or applied to other open invoices. A store credit note is made on changes to paid subscriptions and is used against future invoices. Credit notes are often created by Chargebee itself when a subscription changes in the middle of a period. The state is adjusted, refund due while credit remains, refunded once fully used, or voided (table CreditNotes.CreditNotes)."),
    new ProviderGlossaryTerm(
      "Transaction",
      "A movement of money through a payment gateway or offline: an authorisation, payment, refund or reversal.",
      "Each attempt to collect or return money is a transaction with an amount, a payment method, the gateway and its reference there. An authorisation reserves an amount for later capture, a payment collects it, a refund returns it and a payment reversal undoes it. The state shows the outcome: in progress, which for direct debit may take days, success, failure, timeout, voided, needs attention when the gateway gave no clear answer, or late failure when a payment fails after it seemed to succeed. A payment is linked to the invoices it pays, a refund to its credit notes; an amount not used for an invoice is kept as excess payment (tables Transactions.Transactions and Transactions.TransactionLinkedInvoices)."),
    new ProviderGlossaryTerm(
      "Payment Source",
      "A stored means of payment of a customer, such as a card, bank account or wallet, that Chargebee charges automatically.",
      "A customer can have several payment sources, of which one is primary and one may be the backup tried when the primary fails. The card or account details themselves stay with the payment gateway; Chargebee keeps a reference and the visible parts such as the last digits and expiry. For direct debit, the mandate that allows collection is kept with the source. Automatic collection on invoices uses the primary source (tables Subscriptions.PaymentSources, Subscriptions.PaymentSourceMandates and Customers.Cards)."),
    new ProviderGlossaryTerm(
      "Credits and Excess Payments",
      "Balances of a customer that pay future invoices: promotional credits given away, refundable credits from credit notes and unused payments.",
      "Chargebee keeps three kinds of balance on a customer. Promotional credits are granted as goodwill or by a campaign and cannot be refunded. Refundable credits come from refundable credit notes and could also be paid back. Excess payments are money received that has not yet been matched to an invoice. All three are applied to new invoices, within the limits set on the site, before the payment source is charged (tables PromotionalCredits.PromotionalCredits and Customers.CustomerBalances)."),
    new ProviderGlossaryTerm(
      "Coupon",
      "A discount that can be applied to a subscription or invoice, as an amount or percentage, once, for a period or forever.",
      "A coupon sets the kind of discount (a fixed amount, a percentage or free quantity), how long it lasts (on one invoice, for a limited period or for as long as the subscription runs) and whether it applies to the whole invoice or to specified items only. A coupon can be restricted to certain plans and addons or items, can expire on a date or after a number of redemptions, and is active, future, expired, archived or deleted. To hand out unique codes, a coupon gets coupon sets, each a batch of unique codes (tables Coupons.Coupons, Coupons.CouponSets and Coupons.CouponCodes)."),
    new ProviderGlossaryTerm(
      "Quote",
      "A proposal to a customer for a new subscription, a change, a renewal or a one-time charge, which can be accepted and then invoiced.",
      "A quote states what would be billed before the customer commits. It is open when made, accepted or declined by the customer, invoiced once it has been turned into the subscription or charge it proposed, and closed when it lapsed or was closed by hand; it closes by itself after its valid-until date. The invoice made from it is recorded on the quote. With the configure-price-quote features, extra states for approval and voiding exist (tables Quotes.Quotes and Quotes.QuoteLineItems)."),
    new ProviderGlossaryTerm(
      "Ramp",
      "A change to a subscription planned for a future date, such as other prices, quantities, coupons or contract terms.",
      "A ramp lets a deal with changing terms over time, such as a lower price in the first year, be entered at once. On its effective date Chargebee applies the changes: item prices added, updated or removed, coupons and discounts added or removed, tiers or contract terms set. A ramp is a draft, scheduled, succeeded or failed; when the subscription itself is changed, its scheduled ramps fall back to draft (tables Subscriptions.Ramps and Subscriptions.RampItemsToAdd)."),
    new ProviderGlossaryTerm(
      "Feature and Entitlement",
      "A capability of the product, such as an API call quota, and the right of an item or subscription to a level of it.",
      "A feature describes something the product offers, of the type switch (on or off), quantity, range or custom value, and is a draft, active or archived. An entitlement grants an item a level of a feature, so every subscription to that item inherits it; a subscription entitlement can raise, lower or add to what the items give, and an override adjusts it per subscription. The application of the business reads these to decide what a customer may do (tables Entitlements.Features, Entitlements.Entitlements and Entitlements.SubscriptionEntitlements)."),
    new ProviderGlossaryTerm(
      "Order",
      "A shipment to be fulfilled for a paid invoice, followed through a shipping or order management system.",
      "For physical goods Chargebee makes an order when the invoice is paid, with a shipping date that follows the settings of the site. The order links back to its invoice, subscription and customer, and holds the reference and tracking details from the fulfilment system. An order that has to be sent again is recorded as a resent order pointing to the original (tables Orders.Orders and Orders.OrderResentOrders)."),
    new ProviderGlossaryTerm(
      "Hosted Page",
      "A page hosted by Chargebee at a unique address, where a customer checks out, pays, updates a card or accepts a quote.",
      "Instead of handling card details itself, a business sends the customer to a hosted page, which keeps payment details away from its own systems. Each page has a type, such as a checkout for a new or existing subscription, one-time checkout, managing payment sources, paying open invoices or accepting a quote, and a state from created through succeeded or cancelled to acknowledged. Pages expire after a while, from hours for checkouts to days for payment pages (table HostedPages.HostedPages)."),
    new ProviderGlossaryTerm(
      "Event",
      "A record of a change on the site, such as a subscription being cancelled, which is also delivered to configured webhooks.",
      "Each important change produces an event with its type, its time, the source that caused it, such as the admin console, the API, a scheduled job, a hosted page or the customer portal, and the data of the records involved. Configured webhooks receive the event and are retried for a time when they do not answer. Events are the record of what happened when, and can be read to follow changes without polling every table (tables Events.Events and Events.EventWebhooks).")
    }
  );

  /// <summary>
  /// Three fixed dates kept with the driver. They are plain DateTime values with Kind Unspecified,
  /// so comparing them with UTC timestamps does not convert either side.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON = new(2020, 11, 16);
  /// <summary>
  /// Set to the same value as DRIVER_CREATED_ON, so the two fields compare equal with no time part
  /// on either side. Each is static readonly, so it is assigned once during type initialisation and
  /// cannot be reassigned by any instance afterwards.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2020, 11, 16);
  /// <summary>
  /// Unlike the other two, this value differs from DRIVER_CREATED_ON. Being a DateTime, a value
  /// type, each read hands the caller its own copy, so no reader can change what the next reader
  /// sees.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new(2026, 12, 5);

  /// <summary>
  /// Holds the cursor that GetPageCursor returns and SetPageCursor replaces. It has no initialiser,
  /// so it starts as null, and a read made before any set yields null. Nothing in this file resets
  /// it between paging runs, so a cursor left by an earlier run is still there until a later set
  /// overwrites it.
  /// </summary>
  private string pageCursorValue;

  /// <summary>
  /// The page cursor accessors read and write a field of their own on this instance, apart from
  /// SiteName. None of the owner, options or step arguments is
  /// read, so every step run through this instance sees the same value.
  /// </summary>
  private string GetPageCursor(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    // Returns the value last passed to SetPageCursor on this instance, or null if none was passed
    // yet. A set from any step replaces what every later read sees, whichever step makes the read.
    return pageCursorValue;
  }

  /// <summary>
  /// The write is a plain field assignment with no lock around it. When two steps on one instance
  /// set the cursor at the same moment, the field keeps whichever assignment ran last, and both
  /// steps then read that value back through GetPageCursor.
  /// </summary>
  private void SetPageCursor(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    // The value is stored as given; null or empty is not rejected here.
    pageCursorValue = value;
  }

  /// <summary>
  /// The page size follows the same shape: NumberOfRowsPerPage is returned as it stands, whatever
  /// the execution step.
  /// </summary>
  private int GetRowsPerPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    // Returns whatever SetRowsPerPage last stored. If SetRowsPerPage has not been called yet, it
    // returns the value NumberOfRowsPerPage already held. No default or clamp is applied here, so
    // a zero or negative size stored earlier comes back unchanged.
    return NumberOfRowsPerPage;
  }

  /// <summary>
  /// Writes straight into the NumberOfRowsPerPage member, with no separate field for this accessor
  /// pair. GetRowsPerPage, and any other code that reads that member, sees the new size at once.
  /// Like the cursor, the value belongs to the instance, so a size set while one step runs stays in
  /// force for the next step on the same instance until it is set again.
  /// </summary>
  private void SetRowsPerPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
  {
    // There is no range check here, so zero or a negative count is stored unchanged and any bound
    // has to come from where the page size is used.
    NumberOfRowsPerPage = value;
  }

  /// <summary>
  /// Expected throughput per table, fixed in code rather than measured at run time.
  /// </summary>
  private static class ThroughputTables
  {
    /// <summary>
    /// The first argument holds four default figures. Each line of the text then gives a table name
    /// followed by four tab-separated fields, as many as the default figures, and ends with a
    /// newline. An empty field gives no figure for that column. For example, the
    /// Chargebee.Subscriptions.Subscriptions row fills only its second field, 9420, and
    /// Chargebee.Customers.CustomerReferralUrls fills only its first, 796.0. Every line keeps
    /// exactly four tabs, so a row with fewer figures still needs its trailing tabs to keep the
    /// columns aligned.
    /// </summary>
    internal static readonly StaticThroughputTable ThroughputTable = new StaticThroughputTable(
      new StaticThroughputFigures(65, 6140, null, null),
      "Chargebee.CreditNotes.CreditNotes\t165.0\t3930\t\t\n" +
      "Chargebee.Customers.CustomerCustomFieldValues\t109.0\t23300\t\t\n" +
      "Chargebee.Customers.CustomerReferralUrls\t796.0\t\t\t\n" +
      "Chargebee.Customers.Customers\t142.0\t7940\t\t\n" +
      "Chargebee.Invoices.InvoiceAppliedCredits\t796.0\t\t\t\n" +
      "Chargebee.Invoices.InvoiceCreditNotes\t755.0\t\t\t\n" +
      "Chargebee.Invoices.InvoiceLineItems\t644.0\t5710\t\t\n" +
      "Chargebee.Invoices.InvoiceLinkedPayments\t565.0\t5530\t\t\n" +
      "Chargebee.Invoices.Invoices\t917.0\t5320\t\t\n" +
      "Chargebee.Subscriptions.SubscriptionChargedItems\t509.0\t838\t\t\n" +
      "Chargebee.Subscriptions.SubscriptionItems\t\t21600\t\t\n" +
      "Chargebee.Subscriptions.Subscriptions\t\t9420\t\t\n" +
      "Chargebee.Transactions.TransactionLinkedCreditNotes\t143.0\t\t\t\n" +
      "Chargebee.Transactions.Transactions\t616.0\t10400\t\t\n" +
      "CustomFieldConfigs\t64.0\t\t\t\n"
    );
  }
}

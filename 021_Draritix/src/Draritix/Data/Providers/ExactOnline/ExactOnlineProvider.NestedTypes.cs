/*
 * Holds the shared data and nested helper types of the Exact Online provider: column-name lists
 * for documents, document files and bank statements, a feature-name set, a one-minute cache
 * duration, a glossary of Exact Online terms, and small types for results and paged reads.
 * DocumentColumnNames and the DocumentRecord constructor share one contract: the position of a
 * name is the index from which the constructor reads that column out of a raw object array.
 * CacheEntry carries the state of one paged read of documents, with raw object-array rows in
 * RawRowBuffer next to typed DocumentRecord rows in PendingRows and CurrentRow. The two tuple
 * subclasses pair a provider name with a status, a result set and an exception, read back as Item1
 * to Item4. Every static field is built once per type and shared by all provider instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;

using Draritix.Basics;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ExactOnline;

#nullable enable

/// <summary>
/// Exact Online implementation using the APIs.
/// </summary>
public partial class ExactOnlineProvider
    : IConnectionDataProvider
    , IDocumentManagement
    , IPreemptiveLoadSource
    , IFileManagementWebAddressProvider
{
    /// <summary>
    /// A decimal literal, so 1.1 is held and compared exactly, with no binary rounding.
    /// </summary>
    internal static readonly decimal DriverVersion = 1.1M;

    /// <summary>
    /// Uses the default string comparer, so a lookup matches only the exact, case-sensitive feature
    /// name.
    /// </summary>
    private static readonly HashSet<string> TextLengthFeatures =
    [
        "minimum-length-text"
    ];

    /// <summary>
    /// The position of each name here is the index the DocumentRecord constructor reads its value
    /// from. Adding, removing or moving a name therefore needs the same change in that constructor.
    /// There are 23 names, at indexes 0 to 22.
    /// </summary>
    private static readonly string[] DocumentColumnNames =
    [
        "ID",
        "HID",
        "Type",
        "Subject",
        "Created",
        "Modified",
        "DocumentDate",
        "ExpiryDate",
        "AccountCode",
        "AccountName",
        "ContactFullName",
        "CreatorFullName",
        "ModifierFullName",
        "Language",
        "ProjectDescription",
        "SalesInvoiceNumber",
        "SalesOrderNumber",
        "TypeDescription",
        "DocumentViewUrl",
        "AmountFC",
        "Currency",
        "ContractNumber",
        "DocumentFolderDescription",
    ];

    /// <summary>
    /// Three names at indexes 0 to 2, with ID first as in DocumentColumnNames, so a file row and a
    /// document row both start with ID. Static readonly fixes only the array reference; its slots
    /// can still be assigned, and every instance would see such a change.
    /// </summary>
    private static readonly string[] DocumentFileColumnNames =
    [
        "ID",
        "FileName",
        "FileSize",
    ];

    /// <summary>
    /// Six names at indexes 0 to 5, with ID first and Created and Modified last. In
    /// DocumentColumnNames those two sit at 4 and 5 instead, so code that reads both row kinds
    /// cannot share index positions for these columns.
    /// </summary>
    private static readonly string[] BankStatementColumnNames =
    [
        "ID",
        "BankStatementDocument",
        "Description",
        "BankAccount",
        "Created",
        "Modified"
    ];

    /// <summary>
    /// TimeSpan.FromMinutes(1) gives 60 seconds, which is 600,000,000 ticks. Being static, it is
    /// one fixed span for every provider instance and cannot differ per connection.
    /// </summary>
    private static readonly TimeSpan CacheDuration = TimeSpan.FromMinutes(1);

    /// <summary>
    /// Each term is given as its name, a one-sentence summary and a longer text. The texts refer to
    /// tables, schemas and the provider attribute use-bulk-for-select by the names users type in
    /// SQL, so renaming one of those needs the matching change in these texts.
    /// </summary>
    private static readonly ProviderGlossary Glossary = new
    (
        [
            new ProviderGlossaryTerm(
                "Division",
                "One administration in Exact Online: a company with its own ledger, relations, items and documents, known by a number.",
                "Exact Online calls an administration a division. A licence of a company or an accountancy firm holds one or more divisions, and a user may reach some or all of them. Every division has its own chart of accounts, journals, financial years, relations, items and currency. The REST API addresses one division per request, with its number in the URL. The driver reads all divisions selected for the connection at once and gives every row the number of the division in the column Division, so figures of several companies can be compared or added up in one query. The divisions the user can reach are listed in System.SystemDivisions and the user itself in System.Me; the selection is changed with the statement use. What an app sees also depends on the rights of the user and on the division and data scoping of the app: a table that stays empty while Exact Online shows data usually lacks a right. On Exact Online Premium the HQ entry is a virtual view over several divisions with a number above 10,000,000; it is not listed as a division, and a number above 10,000,000 can occur in more than one Premium environment."),
            new ProviderGlossaryTerm(
                "Account",
                "A business relation, kept once per division whatever its roles: customer, prospect, suspect, supplier, reseller, accountant or competitor.",
                "Exact Online has no separate lists of customers and suppliers: every relation is one account, and its roles are read from its columns. Status holds C for a customer, P for a prospect, S for a suspect and A for none (table AccountCustomerStatuses); IsSupplier, IsReseller, IsAccountant and IsCompetitor add the other roles, so one account can be customer and supplier at the same time. Select the customers on Status = 'C' and the suppliers on IsSupplier. The code of an account is numeric text that Exact Online right-aligns to 18 positions; the driver pads a code in a filter the same way. An account carries defaults for its documents, such as the ledger accounts for its sales and purchases (GLAccountSales, GLAccountPurchase). Invoices, orders, entries, outstanding items and documents refer to the account by its ID. All relations are read fastest from AccountsIncremental (tables CRM.Accounts and CRM.AccountsBulk)."),
            new ProviderGlossaryTerm(
                "Contact",
                "A person at an account, such as a buyer or a bookkeeper, with name, e-mail and phone.",
                "A contact belongs to one account and holds the details of a person there. An account has a main contact, and documents such as sales orders and invoices can name a contact person to whom they are addressed or delivered. A contact is not a relation of its own: entries and outstanding items always refer to the account (table CRM.Contacts)."),
            new ProviderGlossaryTerm(
                "G/L Account",
                "A ledger account of the chart of accounts of a division, such as revenue, a bank account or receivables, known by its code.",
                "Every amount in the books of a division lands on a general ledger account. Each has a code chosen by the division, such as 8000 for revenue, a description and a balance type: B for the balance sheet and W for profit and loss (table BalanceTypes). Items, journals, accounts and VAT codes point to the ledger accounts their amounts are booked on. A transaction line refers to its account through the key GLAccount and repeats its code in GLAccountCode; the driver filters on the key after looking up the codes. The chart is free per division, so a code can mean something else in another division; a G/L account scheme groups the accounts for reports (tables Financial.GLAccounts and GLAccountsIncremental)."),
            new ProviderGlossaryTerm(
                "G/L Account Scheme",
                "A tree of classifications onto which the ledger accounts are mapped for balance sheets and reports, such as the division's own scheme or RGS.",
                "Since the chart of accounts is free, reports need a common grouping. A scheme holds classifications, which have a parent and so form a tree with the ledger accounts as leaves. There are two kinds. A division scheme belongs to the division, often with code 1, and can differ per subscription owner: an accountant may see other schemes on a division than the entrepreneur. The reference schemes RGS, in several versions, are the same for all Dutch divisions. GLClassifications holds the classifications of the division schemes only; which classification a ledger account belongs to, RGS included, is read from GLAccountClassificationMappings with its GLSchemeCode, and the RGS tree from the table functions GLAccountClassificationsEx and GLAccountClassificationSchemesEx (tables Financial.GLSchemes, Financial.GLClassifications and Financial.GLAccountClassificationMappings)."),
            new ProviderGlossaryTerm(
                "Journal",
                "A book in which entries of one kind are made: cash, bank, payment service, sales, purchase or general journal.",
                "Every financial entry is made in a journal, which decides its kind and its numbering. The type of a journal tells which: 10 cash, 12 bank, 16 payment service, 20 sales, 21 return invoice, 22 purchase, 23 received return invoice and 90 general journal (table JournalTypes). A division can have several journals of a kind, for instance one per bank account. Entry numbers are given per journal, so the same number can occur in two journals; keep them apart where one number must identify a document. A journal is known by a short code, which transaction lines carry in JournalCode (table Financial.Journals)."),
            new ProviderGlossaryTerm(
                "Financial Period",
                "A period of a financial year, usually a month, to which every entry is booked; years and periods are numbered.",
                "A division divides its financial years into periods, mostly twelve months. Every entry belongs to one year and one period, which need not match the date of the entry, for instance an invoice dated in January booked in December. A period can be closed so nothing more is booked in it. Exact Online accepts a filter on the financial year of transaction lines only together with one on the period; the driver adds the missing one itself (table Financial.FinancialPeriods)."),
            new ProviderGlossaryTerm(
                "Financial Entry",
                "One booking in a journal, such as an invoice or a bank statement, with an entry number, a type and lines that together balance.",
                "An entry groups the lines of one event in the books. It has an entry number within its journal and a key, EntryID, and its lines together balance to zero. A sales or purchase entry has a line on the account of the customer or supplier, lines on revenue or cost accounts and a line for the VAT. The lines of an entry have no contra account each: the entry as a whole balances, and payments are matched to invoices separately. The type of an entry tells its origin (table TransactionTypes), such as 10 opening balance, 20 sales, 30 purchase, 40 cash flow, 310 period closing and 320 to 328 the steps of the year-end closing; leave the year-end types out when reporting results, since they move the result to equity."),
            new ProviderGlossaryTerm(
                "Transaction Line",
                "One line of a financial entry: an amount on a ledger account, with date, period, journal, relation and description.",
                "Transaction lines are the general ledger of a division and the base of most financial reports. Each carries the ledger account, the amount in the currency of the division and in that of the entry, the financial year and period, the journal, the entry type and where relevant the account, item, project, cost center and VAT code. Debit amounts are positive and credit amounts negative, so revenue is negative. Line number 0 holds the total of a sales or purchase entry on the account of the customer or supplier and line 9999 its VAT: an invoice of 100 plus 21 VAT gives the lines 0 (121), 1 (100) and 9999 (21). Leave both out to add up the lines of entries, or take only line 0 for one row per invoice. The lines are read through TransactionLines, TransactionLinesBulk or the local copy TransactionLinesIncremental (schemas FinancialTransaction and Incremental)."),
            new ProviderGlossaryTerm(
                "Balance Line",
                "The total per division, financial year, period and ledger account, debit and credit, for balance sheet and profit and loss alike.",
                "For figures per ledger account per period, adding up transaction lines is slow on a large division. The balance lines hold the totals already. BalanceLinesPerPeriod covers the current and the two previous financial years, BalanceLinesPerPeriodAll every year, the table function BalanceLinesPerPeriodEx one year given as a parameter, and BalanceLinesPerPeriodCostAnalysis adds cost center and cost unit. They are read through the XML API, are far faster and lighter on the API limits than ReportingBalance, and also hold an opening balance that ReportingBalance sometimes lacks; ReportingBalance adds the number of lines per journal (schema ExactOnlineXML.XML)."),
            new ProviderGlossaryTerm(
                "Default Currency",
                "The currency in which a division keeps its books; amounts are given in it (DC) and in the currency of the document (FC).",
                "Every division has one default currency, mostly the euro. A document can be in another currency, such as an invoice in dollars. Exact Online then keeps two amounts on each line: AmountDC in the default currency of the division, converted at the rate of the entry, and AmountFC in the foreign currency of the document. Add up AmountDC to get figures of one division; when divisions with different default currencies are combined, convert first. The exchange rates are kept per division."),
            new ProviderGlossaryTerm(
                "Outstanding Item",
                "An invoice or other amount not yet fully paid: a receivable from a customer or a payable to a supplier.",
                "Exact Online follows what is still to be received and to be paid per entry. A receivable arises from a sales invoice or a credit note to a customer, a payable from a purchase invoice. Bank and cash entries match payments to them, partly or wholly, and an item is settled once nothing remains open. The outstanding items are the base of reminders, of direct debits and of the aging of debts. Financial.ReceivablesList and Financial.PayablesList show what is open now; the table functions AROutstandingItemsEx and APOutstandingItemsEx show what was open on a given date, such as the end of a year (tables Cashflow.Receivables and Cashflow.Payments)."),
            new ProviderGlossaryTerm(
                "VAT Code",
                "A short code that sets the VAT on a line: percentage, kind of VAT and the ledger accounts the VAT is booked on.",
                "Each line of a sales or purchase document carries a VAT code. The code decides the percentage, whether the amount includes or excludes VAT, how the VAT is reported in the tax return and on which ledger accounts the VAT lands. Items and accounts can carry a default VAT code which a document takes over. Transaction lines show the code in VATCode and the VAT on line 9999 of the entry (table VAT.VATCodes)."),
            new ProviderGlossaryTerm(
                "Cost Center",
                "A department or other part of the company to which costs and revenue are assigned; a cost unit is a second, independent dimension.",
                "Next to the ledger account, a line can carry a cost center, such as a branch or a department, and a cost unit, such as a product line or a machine. Both are short codes chosen by the division and give a second and third view on the figures without more ledger accounts. Transaction lines, invoice lines and order lines carry them in CostCenter and CostUnit; the totals per cost center and cost unit are in BalanceLinesPerPeriodCostAnalysis (tables HRM.Costcenters and HRM.Costunits)."),
            new ProviderGlossaryTerm(
                "Project",
                "A piece of work for a customer or an internal project, to which hours, costs, revenue and invoices are assigned.",
                "Projects are used to plan and record work and to invoice it, by fixed price, by time and material, or in terms. Hours and costs are registered on a project, and invoice lines and transaction lines can refer to it, so its result can be followed. A project has a code, a type, an account for whom the work is done and optionally a budget and a breakdown into work packages (tables Project.Projects and Project.ProjectWBS)."),
            new ProviderGlossaryTerm(
                "Item",
                "A product or service that is sold, bought or kept in stock, known by its code, with prices, units and ledger accounts.",
                "An item describes what a division trades: a physical product, a service or a non-stock article. It has a code and a description, a unit, sales and cost prices, a VAT code, an item group and the ledger accounts for revenue, costs and stock. Flags tell whether it is sold, purchased, kept in stock or made, and whether it uses batch or serial numbers. Stock is kept per warehouse and storage location. Order, invoice and transaction lines refer to the item by its ID and repeat its code in ItemCode (tables Logistics.Items, Logistics.ItemGroups and Inventory.Warehouses)."),
            new ProviderGlossaryTerm(
                "Quotation",
                "An offer to a prospect or customer which, once accepted, can become a sales order or invoice.",
                "A quotation lists items or services with prices for an account and has a validity. It is open while the customer decides, and is then accepted, rejected or replaced by a new version. An accepted quotation is processed into a sales order or a sales invoice, which keeps the link (tables CRM.Quotations and CRM.QuotationLines)."),
            new ProviderGlossaryTerm(
                "Sales Order",
                "A customer's order for items or services, followed through delivery and invoicing, line by line.",
                "A sales order records what a customer ordered, at what price and for when. It has an order number and a status for the order as a whole and, separately, for delivery and for invoicing, since both can happen in parts. A division can require approval of an order before it is processed. An order is not booked in the ledger: only the invoice made from it is. Goods are delivered from a warehouse through goods deliveries; the order is invoiced into a sales invoice, which the driver can start through the table SalesInvoice.InvoiceSalesOrders (tables SalesOrder.SalesOrders and SalesOrder.SalesOrderLines)."),
            new ProviderGlossaryTerm(
                "Goods Delivery",
                "The shipment of ordered items from a warehouse to a customer, which lowers stock and makes the order lines invoiceable.",
                "A goods delivery records which lines of which sales orders were shipped, in what quantity, from which warehouse and possibly with which batch or serial numbers. It lowers the stock and marks the order lines as delivered, after which they can be invoiced (tables SalesOrder.GoodsDeliveries and SalesOrder.GoodsDeliveryLines)."),
            new ProviderGlossaryTerm(
                "Sales Invoice",
                "An invoice to a customer, from draft to processed, which once processed becomes an entry in a sales journal.",
                "A sales invoice holds the account invoiced, the lines with items, quantities, prices and VAT codes, and the journal it is booked in. As a draft it can still be changed; once processed it gets its invoice number, is booked as an entry with a receivable, and is corrected only with a credit note. Its type tells which kind it is: 8020 normal, 8021 credit note, 8023 direct sales invoice and 8024 direct credit note (table InvoiceTypes). An invoice can come from a quotation, a sales order or a subscription, or be made directly. Amounts of sales are positive in SalesInvoiceLines, while the Incremental copies follow the ledger and show them negative (tables SalesInvoice.SalesInvoices and SalesInvoice.SalesInvoiceLines)."),
            new ProviderGlossaryTerm(
                "Purchase Order",
                "An order to a supplier, followed through receipt of the goods and the purchase invoice that settles it.",
                "A purchase order records what was ordered from a supplier, at what price and for when. Goods are received into a warehouse against it, and the purchase invoice of the supplier is matched to it. Like a sales order it is not booked in the ledger; the purchase invoice is, in a purchase journal, and creates a payable. Many divisions book purchase invoices without an order, directly as purchase entries (tables PurchaseOrder.PurchaseOrders, Purchase.PurchaseInvoices and PurchaseEntry.PurchaseEntries)."),
            new ProviderGlossaryTerm(
                "Subscription",
                "An agreement to invoice an account periodically for the same items or services, such as a monthly fee.",
                "A subscription holds an account, lines with items and prices, a start date, optionally an end date and an invoicing period. Exact Online makes sales invoices from it at each period, which refer back to the subscription; transaction lines can carry it too (table Subscription.Subscriptions)."),
            new ProviderGlossaryTerm(
                "Document",
                "A file record such as a scanned invoice, contract or letter, with attachments, linked to an account, entry or project.",
                "Exact Online stores documents with a type, a subject and links to the account, financial entry, item, project or opportunity they belong to. The files themselves are attachments of the document. Scanned purchase invoices often arrive as documents, and a processed entry keeps a link to its document (tables Documents.Documents and Documents.DocumentAttachments)."),
            new ProviderGlossaryTerm(
                "Bulk Endpoint",
                "A read-only variant of a REST endpoint that returns 1,000 rows per call instead of 60, for reading many rows.",
                "Next to the regular endpoints, which can also write, Exact Online offers bulk endpoints for some entities, such as transaction lines, accounts, items, sales invoices and sales orders. They hold the same rows, in another order. A bulk endpoint filters on fewer columns than its regular endpoint; the driver evaluates a filter on another column itself. The driver offers them as tables with the suffix Bulk and reads a select on a regular table from its bulk table where that returns the same rows with fewer calls (provider attribute use-bulk-for-select). Some divisions refuse a filter on a column of a bulk endpoint that others accept; the driver then reads that division from the regular endpoint."),
            new ProviderGlossaryTerm(
                "Sync Endpoint",
                "A REST endpoint that returns the rows changed since a given Timestamp, so a copy can be kept current with few calls.",
                "Each row of a sync endpoint carries a Timestamp that rises with every change. A reader asks for the rows after the last Timestamp it saw and gets only what changed; removed rows are reported separately through the deleted endpoint. The Timestamp is a counter of the database of Exact Online: when a division moves to another database, for instance on a move to Exact Online Premium, the counters change and a copy has to be loaded again. A sync endpoint can show more of the inner structure than its regular endpoint, such as the special line numbers and the sign of sales on invoice lines. The driver offers these as tables with the prefix Sync and uses them to keep its Incremental tables up to date."),
            new ProviderGlossaryTerm(
                "Incremental Table",
                "A local copy of an Exact Online table that the driver keeps current through the sync endpoints, read without many calls.",
                "Tables such as TransactionLinesIncremental and AccountsIncremental keep a copy of all rows of a division on the side of the driver. The first read loads everything; later reads ask only for the rows changed since, through the sync endpoints, and apply them to the copy. This suits large tables read often, such as the general ledger for reporting, and is the advised way to read them. A column that holds a value of another entity, such as the name of an account, reads null there, since a change of that entity does not reach the copy (schema Incremental)."),
            new ProviderGlossaryTerm(
                "Mandatory Filtering",
                "Exact Online answers some endpoints only when the request filters on one of a fixed list of columns.",
                "The endpoints of accounts, items, sales invoices, sales invoice lines, sales orders, sales order lines and transaction lines, regular and bulk, require a filter on one of their listed columns, such as ID, Modified or a code. The driver sends a filter of the statement on such a column to Exact Online and evaluates filters on other columns itself after reading; when the statement has none, it adds a filter that selects every row. A filter on a code derived from a key, such as GLAccountCode, is sent as a filter on the key after looking up the codes."),
            new ProviderGlossaryTerm(
                "Rate Limit",
                "The number of calls an app may make per division: 5,000 a day and a limit per minute; the daily count starts again at midnight UTC.",
                "Exact Online counts the calls of each app, by its client ID, per division. The daily limit is 5,000 calls per division, so 100 divisions allow 500,000 calls in total but never more than 5,000 on one of them; a minutely limit applies as well. Every answer reports the limits and how many calls remain. Once the daily limit is reached, further calls are refused until 00:00 UTC, which is 01:00 or 02:00 in the Netherlands. More capacity comes from more registered apps or a temporary extension through Exact Online Support. Bulk endpoints, the sync endpoints, Incremental tables and balance lines need far fewer calls for the same data, and the cache of the driver saves calls when the same data is read again.")
        ]
    );

    /// <summary />
    private sealed class ExactOnlineXmlDriver : ExactOnlineXmlProvider
    {
        /// <summary />
        public ExactOnlineXmlDriver(
            GlobalState gS,
            ExecutionOptions eO,
            SqlExecutionStep sE,
            ExactOnlineProvider dataProviderMdi)
            : base(gS, eO, sE, dataProviderMdi)
        {
        }

#pragma warning disable SA1201

        private static readonly DateTime DRIVER_CREATED_ON = new(2017, 12, 27);

        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2026, 11, 30);
#pragma warning restore SA1201
    }

    /// <summary />
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1402:File may only contain a single type", Justification = "Internal only.")]
    private class SubProviderResult : Tuple<string /* Provider naam. */, ActionResultStatus, ResultSet, Exception> /* Item1, Item2, Item3, Item4. */
    {
        /// <summary />
        public SubProviderResult(string providerName, ActionResultStatus status, ResultSet data, Exception dataException)
            : base(providerName, status, data, dataException)
        {
        }
    }

    /// <summary />
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1402:File may only contain a single type", Justification = "Internal only.")]
    private class ProviderYieldedResultTuple : Tuple<string /* Provider naam. */, ActionResultStatus, YieldedResultSet, Exception> /* Item1, Item2, Item3, Item4. */
    {
        /// <summary />
        public ProviderYieldedResultTuple(string providerName, ActionResultStatus status, YieldedResultSet data, Exception dataException)
            : base(providerName, status, data, dataException)
        {
        }
    }

    /// <summary>
    /// Mutable state of one paged read of document rows. Every property reads and writes its field
    /// directly, with no check and no lock, so code that shares one entry between threads has to
    /// order its access itself.
    /// </summary>
    private sealed class CacheEntry
    {
        /// <summary>
        /// Starts at the default of EntryKind, the value zero, until set.
        /// </summary>
        private ExactOnlineProvider.EntryKind cursor;
        /// <summary>
        /// Starts as an empty string, not null, so reading it before any set still gives a string.
        /// The two lists and the current row below start as null instead.
        /// </summary>
        private string continuationToken = string.Empty;
        /// <summary>
        /// Starts at 0. Neither the field nor its setter limits the value, so a negative count is
        /// accepted, and a maximum number of retries has to be checked by the code that raises it.
        /// </summary>
        private int retryCount;
        /// <summary>
        /// Starts as Guid.Empty until set, and the two DateTime fields below start as
        /// DateTime.MinValue.
        /// </summary>
        private Guid sessionId;
        /// <summary>
        /// A start time left at DateTime.MinValue gives a span of nearly 2,000 years when
        /// subtracted from a current time. Code that measures the age of an entry from these two
        /// fields therefore has to check first that they were set.
        /// </summary>
        private DateTime startedAt;
        private DateTime lastSeenAt;
        /// <summary>
        /// A long, so an offset past Int32.MaxValue (2,147,483,647) rows still fits. It starts at 0
        /// and changes only through RowOffset.
        /// </summary>
        private long rowOffset;
        /// <summary>
        /// Starts as false, so a new entry counts as not complete until a user sets it.
        /// </summary>
        private bool isComplete;
        /// <summary>
        /// Null until assigned, so it has to be set before rows are added to it or read from it.
        /// </summary>
        private List<DocumentRecord> pendingRows;
        /// <summary>
        /// Null until assigned, like the lists, since DocumentRecord is a class.
        /// </summary>
        private DocumentRecord currentRow;
        /// <summary>
        /// Null until assigned, like PendingRows.
        /// </summary>
        private List<object[]> rawRowBuffer;

        /// <summary>
        /// The setter takes any EntryKind value, including an integer cast to EntryKind that no
        /// member of the enum names.
        /// </summary>
        public ExactOnlineProvider.EntryKind Cursor
        {
            get
            {
                return cursor;
            }
            set 
            {
                cursor = value;
            }
        }
        /// <summary>
        /// The setter accepts null, so after ContinuationToken is set to null, the empty-string
        /// start no longer holds and a reader has to handle null as well.
        /// </summary>
        public string ContinuationToken
        {
            get
            {
                return continuationToken;
            }
            set 
            {
                continuationToken = value;
            }
        }
        /// <summary>
        /// Plain pass-through of retryCount. Incrementing it through the property is a separate
        /// read and write, so two threads raising it on one entry at the same time can lose a
        /// count.
        /// </summary>
        public int RetryCount
        {
            get
            {
                return retryCount;
            }
            set 
            {
                retryCount = value;
            }
        }
        /// <summary>
        /// Setting Guid.Empty puts the entry back to its unset start value, and the two cases then
        /// cannot be told apart.
        /// </summary>
        public Guid SessionId
        {
            get
            {
                return sessionId;
            }
            set 
            {
                sessionId = value;
            }
        }
        /// <summary>
        /// StartedAt and LastSeenAt are set independently, and nothing here checks that the start
        /// lies before the last-seen time or that both use the same DateTimeKind.
        /// </summary>
        public DateTime StartedAt
        {
            get
            {
                return startedAt;
            }
            set 
            {
                startedAt = value;
            }
        }
        public DateTime LastSeenAt
        {
            get
            {
                return lastSeenAt;
            }
            set 
            {
                lastSeenAt = value;
            }
        }
        /// <summary>
        /// The setter accepts any long, negative values included, and does not compare the offset
        /// with the number of rows buffered.
        /// </summary>
        public long RowOffset
        {
            get
            {
                return rowOffset;
            }
            set 
            {
                rowOffset = value;
            }
        }
        /// <summary>
        /// Changes only through its setter. Nothing here ties it to an empty PendingRows list or to
        /// an empty ContinuationToken, so a user sets each of these on its own.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
            set 
            {
                isComplete = value;
            }
        }
        /// <summary>
        /// Returns the list itself, not a copy, so a caller that adds or removes rows changes the
        /// list held by this entry, and another holder of the same entry sees that change.
        /// </summary>
        public List<DocumentRecord> PendingRows
        {
            get
            {
                return pendingRows;
            }
            set 
            {
                pendingRows = value;
            }
        }
        /// <summary>
        /// Returns the shared DocumentRecord. Its Subject can be changed through this reference,
        /// and the change shows in every place that holds the same record.
        /// </summary>
        public DocumentRecord CurrentRow
        {
            get
            {
                return currentRow;
            }
            set 
            {
                currentRow = value;
            }
        }
        /// <summary>
        /// Returns the buffer itself, not a copy. An array taken from it suits the DocumentRecord
        /// constructor only if it holds at least 23 values in the order of DocumentColumnNames.
        /// </summary>
        public List<object[]> RawRowBuffer
        {
            get
            {
                return rawRowBuffer;
            }
            set 
            {
                rawRowBuffer = value;
            }
        }
    }

    /// <summary>
    /// The key is the id itself, so two containers with the same id also share one key.
    /// </summary>
    private string GetDataContainerKey()
    {
        // Returns the id unchanged, so a null or empty DataContainerId gives the same null or
        // empty key.
        return DataContainerId;
    }

    private sealed partial class DocumentRecord
    {
        /// <summary>
        /// Reads one document row by position. Index 0 is ID and index 22 is
        /// DocumentFolderDescription, in the same order as DocumentColumnNames. The array must hold
        /// at least 23 values in that order. A shorter array throws IndexOutOfRangeException, and a
        /// reordered one puts values in the wrong properties without any error.
        /// </summary>
        public DocumentRecord(object[] values)
        {
            // Anything but a boxed Guid gives Guid.Empty, including a Guid held as text. Id is
            // therefore never null, but several rows can share Guid.Empty.
            this.Id = values[0] is Guid guid ? guid : Guid.Empty;
            // Only null gives null, and 0 stays 0, unlike SalesInvoiceNumber and SalesOrderNumber.
            // A text that is not a number throws FormatException, and a number that does not fit
            // an int throws OverflowException.
            this.Hid = values[1] != null ? Convert.ToInt32(values[1], CultureInfo.InvariantCulture) : default(int?);
            // Never null: a missing type reads as 0, so 0 cannot be told apart from an absent
            // value.
            this.DocumentType = Convert.ToInt32(values[2] ?? 0, CultureInfo.InvariantCulture);
            // Read with an as cast like the text columns below, so a non-string subject starts as
            // null. This is only the first value of the one property that can be set again later.
            this.Subject = values[3] as string;
            // The as casts on dates and texts give null for a value of any other type, such as a
            // date held as a string, instead of throwing. Only a boxed DateTime, or a string for
            // the text columns, comes through.
            this.Created = values[4] as DateTime?;
            // Each date is read on its own. Nothing checks that Modified is not before Created or
            // that ExpiryDate lies after DocumentDate, so such rows come through as read.
            this.Modified = values[5] as DateTime?;
            this.DocumentDate = values[6] as DateTime?;
            this.ExpiryDate = values[7] as DateTime?;
            // Kept as the text read, with no trimming or padding, so any leading spaces or zeros
            // in the code stay as they are.
            this.AccountCode = values[8] as string;
            this.AccountName = values[9] as string;
            this.ContactFullName = values[10] as string;
            this.CreatorFullName = values[11] as string;
            this.ModifierFullName = values[12] as string;
            // Stays whatever text the row holds. No list of language codes is checked here.
            this.Language = values[13] as string;
            this.ProjectDescription = values[14] as string;
            // Unlike Hid, a number of 0 reads as null here, so a sales invoice or sales order
            // number is either null or positive.
            this.SalesInvoiceNumber = ToNullableInt(values[15]);
            // Same rule as SalesInvoiceNumber: a boxed 0 or the text "0" converts to 0 and then
            // gives null, while the text "57" gives 57.
            this.SalesOrderNumber = ToNullableInt(values[16]);
            this.TypeDescription = values[17] as string;
            // Stored as plain text. It is not parsed as a Uri here, so a malformed address passes
            // unnoticed until something uses it.
            this.DocumentViewUrl = values[18] as string;
            // Converts any IConvertible number, such as a decimal or a long, to double, and null
            // stays null. A text that is not a number throws FormatException.
            this.AmountFC = values[19] != null ? Convert.ToDouble(values[19], CultureInfo.InvariantCulture) : default(double?);
            // Read separately from AmountFC at index 19, so a row can carry an amount with a null
            // currency, or a currency with a null amount.
            this.Currency = values[20] as string;
            this.ContractNumber = values[21] as string;
            // Index 22 is the last one read. Values at index 23 and beyond are ignored, so a
            // longer array works, while a shorter one throws before any property is complete.
            this.DocumentFolderDescription = values[22] as string;
        }

        /// <summary>
        /// Treats null, zero and negative alike as no number. Null becomes 0 first, and anything
        /// not above 0 becomes null. For example, null, 0 and -3 give null, and 1234 gives 1234. A
        /// value that cannot convert, such as the text "abc" or a number above Int32.MaxValue,
        /// throws instead of giving null.
        /// </summary>
        private static int? ToNullableInt(object myObject)
        {
            // A boxed double or decimal is rounded to the nearest whole number, with ties to the
            // even one, before the positive check, so 0.4 gives 0 and then null, 2.5 gives 2 and
            // 3.5 gives 4. DBNull.Value is not null here, so it reaches Convert.ToInt32, which
            // throws InvalidCastException for it.
            var result = myObject == null
                ? 0
                : Convert.ToInt32(myObject, CultureInfo.InvariantCulture);

            // Only a converted value of 1 or more survives. With a boxed true, Convert.ToInt32
            // gives 1, so a boolean true reads as number 1 and false as null.
            return result > 0
                ? result
                : default(int?);
        }

        /// <summary>
        /// Get-only, so the Guid chosen in the constructor stays for the life of the record,
        /// Guid.Empty included.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Can hold 0 or a negative number, since Hid does not go through ToNullableInt. Only a
        /// null source value gives null here.
        /// </summary>
        public int? Hid { get; }

        /// <summary>
        /// Holds 0 both for a row with no type and for a type that is really 0.
        /// </summary>
        public int DocumentType { get; }

        /// <summary>
        /// The only settable property. The subject can be changed after reading, while every other
        /// column keeps the value it was read with.
        /// </summary>
        public string? Subject { get; set; }

        public DateTime? Created { get; }

        public DateTime? Modified { get; }

        public DateTime? DocumentDate { get; }

        public DateTime? ExpiryDate { get; }

        public string? AccountCode { get; }

        public string? AccountName { get; }

        public string? ContactFullName { get; }

        public string? CreatorFullName { get; }

        public string? ModifierFullName { get; }

        public string? Language { get; }

        public string? ProjectDescription { get; }

        /// <summary>
        /// Never 0 or negative, because ToNullableInt turns every value of 0 or below into null.
        /// </summary>
        public int? SalesInvoiceNumber { get; }

        public int? SalesOrderNumber { get; }

        public string? TypeDescription { get; }

        public string? DocumentViewUrl { get; }

        /// <summary>
        /// A double, so a decimal amount is held only to the nearest binary value. For example,
        /// 0.1M becomes the double closest to 0.1, and sums of many amounts can drift in the last
        /// digits.
        /// </summary>
        public double? AmountFC { get; }

        public string? Currency { get; }

        public string? ContractNumber { get; }

        /// <summary>
        /// Like the other text columns, null whenever the row holds anything other than a string at
        /// index 22.
        /// </summary>
        public string? DocumentFolderDescription { get; }
    }
}

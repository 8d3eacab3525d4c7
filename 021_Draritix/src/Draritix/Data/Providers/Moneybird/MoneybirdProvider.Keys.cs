/*
 * Holds the static metadata tables of the Moneybird provider. These are foreign-key edges between
 * driver tables, each tagged with an applicable-from day as a yyyy-MM-dd string, and edges from a
 * column to a code table with a ForeignKeyKind of Textual or Key. They also hold the columns
 * unique within their table besides the id, a glossary of administration terms, and the coded
 * columns mapped to the code table holding their values. An edge may point into another schema or
 * back to its own table, as LedgerAccounts.parent_id does, and one code table such as
 * NoteTodoTypes serves many columns. All fields are static, so every provider instance shares one
 * copy built at type initialization.
 */
using System;
using System.Data.Common;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird;

/// <summary>
/// Draritix SQL data access provider for Moneybird.
/// </summary>
public partial class MoneybirdProvider
    : JsonProviderFromHttpWithOAuthBase,
      IFileManagementProvider,
      IFileManagementWebAddressProvider
{
    #region Links

    /// <summary>
    /// The foreign-key edges: the column of a table and the table it refers to, with the date from
    /// which the edge applies.
    /// </summary>
    private static readonly (string driverSchema, string tableName, string columnName, string referencedDriverSchema, string referencedTableName, string applicableFromYyyyMmDd)[] foreignKeyReferences =
        new (string driverSchema, string tableName, string columnName, string referencedDriverSchema, string referencedTableName, string applicableFromYyyyMmDd)[]
        {
            ("Sales", "ExternalSalesInvoices", "contact_id", "Contacts", "Contacts", "2026-11-30"),
            ("Sales", "ExternalSalesInvoiceLines", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-11-30"),
            ("Sales", "ExternalSalesInvoiceLines", "tax_rate_id", "Ledger", "TaxRates", "2026-11-30"),
            ("Purchases", "PurchaseInvoices", "contact_id", "Contacts", "Contacts", "2026-11-30"),
            ("Purchases", "PurchaseInvoiceLines", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-11-30"),
            ("Purchases", "PurchaseInvoiceLines", "tax_rate_id", "Ledger", "TaxRates", "2026-11-30"),
            ("Sales", "Estimates", "contact_id", "Contacts", "Contacts", "2026-11-30"),
            ("Sales", "Estimates", "workflow_id", "Settings", "Workflows", "2026-11-30"),
            ("Sales", "Estimates", "document_style_id", "Settings", "DocumentStyles", "2026-11-30"),
            ("Sales", "Products", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-11-30"),
            ("Sales", "Products", "tax_rate_id", "Ledger", "TaxRates", "2026-11-30"),
            ("Sales", "EstimateLines", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-11-30"),
            ("Sales", "EstimateLines", "tax_rate_id", "Ledger", "TaxRates", "2026-11-30"),
            ("Ledger", "LedgerAccounts", "parent_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Sales", "EstimateTaxTotals", "tax_rate_id", "Ledger", "TaxRates", "2026-12-01"),
            ("Sales", "ExternalSalesInvoiceTaxTotals", "tax_rate_id", "Ledger", "TaxRates", "2026-12-01"),
            ("Settings", "Downloads", "user_id", "Settings", "Users", "2026-12-01"),
            ("Reports", "AssetsReportThisYear", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Reports", "BalanceSheetThisYear", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Reports", "BalanceSheetThisYear", "parent_ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Reports", "GeneralLedgerThisYear", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Reports", "ProfitLossThisYear", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Reports", "TaxThisYear", "tax_rate_id", "Ledger", "TaxRates", "2026-12-01"),
            ("Reports", "CreditorsAgingToday", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Reports", "CreditorsThisYear", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Reports", "DebtorsAgingToday", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Reports", "DebtorsThisYear", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Reports", "ExpensesByContactThisYear", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Sales", "RecurringSalesInvoices", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Sales", "RecurringSalesInvoices", "workflow_id", "Settings", "Workflows", "2026-12-01"),
            ("Sales", "RecurringSalesInvoiceLines", "tax_rate_id", "Ledger", "TaxRates", "2026-12-01"),
            ("Sales", "RecurringSalesInvoiceLines", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Sales", "RecurringSalesInvoiceLines", "product_id", "Sales", "Products", "2026-12-01"),
            ("Sales", "RecurringSalesInvoiceLines", "project_id", "Time", "Projects", "2026-12-01"),
            ("Time", "TimeEntries", "contact_id", "Contacts", "Contacts", "2026-12-01"),
            ("Time", "TimeEntries", "project_id", "Time", "Projects", "2026-12-01"),
            ("Time", "TimeEntries", "user_id", "Settings", "Users", "2026-12-01"),
            ("Contacts", "ContactNotes", "assignee_id", "Settings", "Users", "2026-12-01"),
            ("Contacts", "ContactNotes", "user_id", "Settings", "Users", "2026-12-01"),
            ("Contacts", "Contacts", "estimate_workflow_id", "Settings", "Workflows", "2026-12-01"),
            ("Contacts", "Contacts", "invoice_workflow_id", "Settings", "Workflows", "2026-12-01"),
            ("Purchases", "PurchaseInvoiceLines", "project_id", "Time", "Projects", "2026-12-01"),
            ("Purchases", "PurchaseInvoiceNotes", "assignee_id", "Settings", "Users", "2026-12-01"),
            ("Purchases", "PurchaseInvoiceNotes", "user_id", "Settings", "Users", "2026-12-01"),
            ("Purchases", "PurchaseInvoicePayments", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Purchases", "PurchaseInvoicePayments", "user_id", "Settings", "Users", "2026-12-01"),
            ("Reports", "ExpensesByProjectThisYear", "project_id", "Time", "Projects", "2026-12-01"),
            ("Sales", "EstimateLines", "product_id", "Sales", "Products", "2026-12-01"),
            ("Sales", "EstimateLines", "project_id", "Time", "Projects", "2026-12-01"),
            ("Sales", "EstimateNotes", "assignee_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "EstimateNotes", "user_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "Estimates", "contact_person_id", "Contacts", "ContactPeople", "2026-12-01"),
            ("Sales", "ExternalSalesInvoiceLines", "project_id", "Time", "Projects", "2026-12-01"),
            ("Sales", "ExternalSalesInvoiceNotes", "assignee_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "ExternalSalesInvoiceNotes", "user_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "ExternalSalesInvoicePayments", "ledger_account_id", "Ledger", "LedgerAccounts", "2026-12-01"),
            ("Sales", "ExternalSalesInvoicePayments", "user_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "RecurringSalesInvoiceNotes", "assignee_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "RecurringSalesInvoiceNotes", "user_id", "Settings", "Users", "2026-12-01"),
            ("Sales", "RecurringSalesInvoices", "contact_person_id", "Contacts", "ContactPeople", "2026-12-01"),
            ("Time", "TimeEntryNotes", "assignee_id", "Settings", "Users", "2026-12-01"),
            ("Time", "TimeEntryNotes", "user_id", "Settings", "Users", "2026-12-01"),
        };

    /// <summary>
    /// The foreign-key edges from a column to a code table, with the kind of the key.
    /// </summary>
    private static readonly (string driverSchema, string tableName, string columnName, string referencedTableName, ForeignKeyKind keyKind)[] typedForeignKeyReferences =
        new (string driverSchema, string tableName, string columnName, string referencedTableName, ForeignKeyKind keyKind)[]
        {
            ("Settings", "Workflows", "type", "WorkflowTypes", ForeignKeyKind.Textual),
            ("Settings", "Workflows", "language", "AdministrationLanguages", ForeignKeyKind.Textual),
            ("Settings", "Users", "language", "AdministrationLanguages", ForeignKeyKind.Textual),
            ("Sales", "Estimates", "language", "AdministrationLanguages", ForeignKeyKind.Textual),
            ("Sales", "RecurringSalesInvoices", "language", "AdministrationLanguages", ForeignKeyKind.Textual),
            ("Reports", "TaxThisYear", "type", "TaxRateTypes", ForeignKeyKind.Key),
        };

    /// <summary>
    /// The columns which uniquely identify a row of their table next to its id.
    /// </summary>
    private static readonly (string driverSchema, string tableName, string columnName)[] uniqueKeyColumns =
        new (string driverSchema, string tableName, string columnName)[]
        {
            ("Contacts", "Contacts", "customer_id"),
            ("Sales", "Products", "identifier"),
            ("Time", "Projects", "name")
        };

    #endregion

    #region Catalogue

    /// <summary>
    /// The glossary: the terms a user finds in a Moneybird administration, each with a short
    /// definition and an explanation.
    /// </summary>
    private static readonly ProviderGlossary termGlossary =
        new ProviderGlossary(
            new ProviderGlossaryTerm[]
            {
                new ProviderGlossaryTerm(
                    "Administration",
                    "One set of books in Moneybird: a company with its own contacts, invoices, bank accounts, ledger and reports.",
                    "Everything in Moneybird belongs to exactly one administration, and an administration does not see the data of another. A user can have access to several of them, for instance an entrepreneur with two companies or an accountant with many clients, and a token gives access to the administrations of its user. An administration has its own country, currency, language and time zone, a start date of its bookkeeping and a date until which the periods are locked against changes. The driver reads all administrations a token can reach at once and gives every row the id of the administration it came from, so data of several companies can be compared in one query (table Settings.Administrations)."),
                new ProviderGlossaryTerm(
                    "Contact",
                    "A customer, supplier or other business relation, to which invoices, estimates and purchase documents refer.",
                    "Moneybird keeps customers and suppliers in one list. A contact is a company, a person or both, with addresses, e-mail addresses for invoices and reminders, a tax number, a Chamber of Commerce number and bank details. The customer number is free to choose and is shown on sales invoices. The contact also records how documents reach it: by e-mail, by post, by hand, or electronically through Peppol. With a direct debit mandate on the contact, Moneybird can collect invoices from its bank account. A contact can hold several contact people, notes and custom field values (tables Contacts.Contacts and Contacts.ContactPeople)."),
                new ProviderGlossaryTerm(
                    "Identity",
                    "A trade name or company profile under which the administration sends its invoices and estimates.",
                    "An identity holds the details printed as sender on a document: company name, address, e-mail, phone, tax number, Chamber of Commerce number and bank account. Every administration has a default identity with its own details; a company trading under more than one name adds an identity per name and picks one per invoice. The identity is separate from the document style, which decides the layout, so the same layout can carry different sender details (table Settings.Identities)."),
                new ProviderGlossaryTerm(
                    "Sales Invoice",
                    "A bill sent to a customer for goods or services, from draft through sending to payment or write-off.",
                    "A sales invoice starts as a draft without a number, which can be changed freely. Sending it gives it the next number of its series, and from then on the amounts are fixed: a mistake is corrected with a credit invoice rather than by editing. After sending, Moneybird follows the invoice by itself: it is open until paid, late after its due date, reminded once a reminder went out, waiting for a payment which was started but not yet received, and paid when payments cover the total. An invoice which will never be paid can be marked uncollectible. Each invoice uses a workflow for its payment terms and reminders, a document style for its layout and an identity as sender, and holds lines, payments, notes, attachments and time entries. The driver offers procedures to send, pause, resume and credit an invoice and to register a payment (table Sales.SalesInvoices)."),
                new ProviderGlossaryTerm(
                    "Invoice Line",
                    "One line of an invoice or estimate: a description with quantity, price, tax rate and the ledger account it is booked on.",
                    "Moneybird calls the lines of a document its details. Each line carries a description, a quantity, a price, a tax rate and a ledger account, and optionally a product, a project and a period for revenue that covers a span of time. The ledger account decides where the amount lands in the profit and loss statement, and the tax rate decides the VAT. A line has no life of its own: it is created, changed and removed through the document it belongs to. The driver reads lines with their document and writes a change of a line as a change of that document, so an update or delete of a line by its id alone works (tables such as Sales.SalesInvoiceLines and Sales.EstimateLines)."),
                new ProviderGlossaryTerm(
                    "Credit Invoice",
                    "A sales invoice with negative amounts that cancels all or part of an invoice sent earlier.",
                    "Once sent, a sales invoice cannot be changed. To correct or cancel it, Moneybird makes a credit invoice: a copy with the amounts reversed, which keeps a reference to the invoice it corrects. Both invoices stay in the books, so the history stays traceable, and together they bring the amount owed back to what is right. A credit invoice is numbered and sent like any other sales invoice, and its refund or settlement against the original is registered as a payment. The driver creates one with the procedure duplicate_credit_invoice (table Sales.SalesInvoices, with original_sales_invoice_id filled)."),
                new ProviderGlossaryTerm(
                    "Estimate",
                    "A quotation sent to a prospective customer, which the customer can accept and which can then become an invoice.",
                    "An estimate is built like a sales invoice, with a contact, lines, a document style and a workflow, but it creates no revenue. It starts as a draft, is open once sent, and late when its expiry date passes without an answer. The customer can accept or reject it, also online through a link in the e-mail. An accepted estimate can be turned into a sales invoice, after which it counts as billed; an estimate which is no longer relevant is archived. The invoice made from it keeps a reference to the estimate (table Sales.Estimates)."),
                new ProviderGlossaryTerm(
                    "Recurring Sales Invoice",
                    "A template from which Moneybird makes a new sales invoice at a fixed interval, optionally sending it by itself.",
                    "A recurring sales invoice holds a contact, lines and terms, plus a schedule: every so many days, weeks, months, quarters or years from a start date, until a last date or without an end. On each due date Moneybird creates an ordinary sales invoice from the template; with automatic sending on, it also sends that invoice, otherwise it waits as a draft. Changing the template affects the invoices to come, not those already made. Rent, a maintenance contract or a monthly retainer are typical uses. Each invoice made this way refers back to its template (table Sales.RecurringSalesInvoices)."),
                new ProviderGlossaryTerm(
                    "Subscription",
                    "An agreement with a customer to bill products at a recurring interval, based on a subscription template.",
                    "A subscription links a contact to one or more products from a subscription template, with a start date, a frequency and an optional end or cancellation date. The template sets which products and prices a subscription may offer; customers can sign up through an online payment page or the customer portal. Behind each subscription Moneybird keeps a recurring sales invoice, which makes the actual invoices. Cancelling a subscription stops future invoices but leaves the past ones as they are (tables Sales.Subscriptions and Sales.SubscriptionTemplates)."),
                new ProviderGlossaryTerm(
                    "External Sales Invoice",
                    "A sales invoice made in another system, such as a web shop, recorded in Moneybird so revenue and receivables are complete.",
                    "Many companies invoice from a cash register, web shop or industry package and keep their books in Moneybird. An external sales invoice records such an invoice with its contact, date, lines, VAT and a reference to its origin, but Moneybird does not number, lay out or send it. It is new while incomplete, then open until paid, late after its due date, paid when payments cover it, and can be marked uncollectible. Bank transactions can be matched to it just like to an invoice made in Moneybird itself (table Sales.ExternalSalesInvoices)."),
                new ProviderGlossaryTerm(
                    "Payment",
                    "A record that money was received or paid for an invoice or purchase document, in full or in part.",
                    "A payment states an amount and a date and is registered on a sales invoice, an external sales invoice or a purchase document. It is usually created when a bank transaction is matched to the document, but can also be entered by hand, for instance for cash, or when a credit invoice settles an invoice. Several payments may cover one document, and the document counts as paid once they reach its total. A payment refers to the financial account and the transaction it came from, when known (tables such as Sales.SalesInvoicePayments and Purchases.PurchaseInvoicePayments)."),
                new ProviderGlossaryTerm(
                    "Reminder",
                    "A message asking a customer to pay an invoice that is past its due date, sent according to the workflow.",
                    "The workflow of an invoice decides after how many days a reminder goes out, what it says, and whether a later reminder or a formal demand follows. Moneybird counts the reminders sent per invoice and shows the date of the next one; an invoice which received a reminder has the state reminded. Sending can be automatic or by hand, for one invoice or for many at once, and an invoice can be paused so that no reminders go out while a dispute is settled. The driver sends reminders with the procedure send_sales_invoice_reminders (columns reminder_count and next_reminder of Sales.SalesInvoices)."),
                new ProviderGlossaryTerm(
                    "Purchase Invoice",
                    "An invoice received from a supplier, recorded as a cost with its VAT, and paid from a bank account.",
                    "A purchase invoice is one of the documents Moneybird uses for incoming paperwork. It refers to a contact as supplier and has a date, a due date, a reference and lines with a ledger account and a tax rate, so cost and reclaimable VAT are booked correctly. Moneybird can read an uploaded PDF or e-mail and propose the supplier, amounts and VAT, which a user then checks. It is new while incomplete, then open until paid, late after its due date, saved when it needs no payment, and paid once payments cover it. Payment can be started from Moneybird through a payment batch (table Purchases.PurchaseInvoices)."),
                new ProviderGlossaryTerm(
                    "Receipt",
                    "Proof of a small expense, such as a till slip or parking ticket, booked as a cost with its VAT.",
                    "A receipt is a lighter form of purchase document for spending that has usually been paid at once, by card or cash. It has a date, an optional supplier and lines with a ledger account and a tax rate. A photo or scan is attached and Moneybird can read its contents. Like a purchase invoice it is matched to the bank or card transaction that paid it, after which it counts as paid (table Purchases.Receipts)."),
                new ProviderGlossaryTerm(
                    "General Document",
                    "A financial document that is neither an invoice nor a receipt, such as a contract or a tax assessment, kept for the books.",
                    "Not every piece of paper that matters for the bookkeeping is an invoice. A general document keeps such a paper with a date, a reference and, when useful, a contact, and can be matched to a transaction like other documents, for example a tax assessment that is paid from the bank. It has states like a purchase document: new, open, late, paid or saved (table Purchases.GeneralDocuments)."),
                new ProviderGlossaryTerm(
                    "Typeless Document",
                    "An uploaded document whose kind is not yet known, waiting to be turned into a purchase invoice, receipt or other document.",
                    "Documents sent to the inbox address of an administration, or uploaded in bulk, arrive as typeless documents. They cannot be changed except for adding attachments until a user decides what they are; Moneybird then turns them into the chosen kind of document and the typeless document disappears. A long list of typeless documents is usually a sign that the inbox needs attention (table Purchases.TypelessDocuments)."),
                new ProviderGlossaryTerm(
                    "General Journal Document",
                    "A manual bookkeeping entry with debit and credit lines on ledger accounts, used for corrections and closing entries.",
                    "Most bookings in Moneybird follow from documents and bank transactions. For what does not, such as depreciation, an accrual, a correction of an earlier booking or an opening balance, a user or accountant makes a general journal document, known in Dutch bookkeeping as a memorial entry. Each line books an amount on a ledger account, optionally with a contact or project, and the debit and credit sides must balance (table Ledger.GeneralJournalDocuments)."),
                new ProviderGlossaryTerm(
                    "Financial Account",
                    "A bank account, credit card, cash register or payment service whose transactions are recorded in the administration.",
                    "Money comes in and goes out through financial accounts. Moneybird can fetch the transactions of a bank account automatically through a bank connection, or a user imports a bank statement. Besides ordinary bank accounts it knows credit cards, payment service providers, cash and an account for private deposits and withdrawals of the owner. Every financial account has its own ledger account in the balance sheet and its own currency, and can be made inactive once it is closed (table Financial.FinancialAccounts)."),
                new ProviderGlossaryTerm(
                    "Financial Mutation",
                    "One transaction on a financial account, such as a bank payment, which is processed by matching it to what it pays for.",
                    "Each line of a bank statement becomes a financial mutation, with a date, an amount, the name and number of the other party and the description. It is unprocessed when it arrives, and becomes processed once the full amount is explained: matched to one or more invoices or purchase documents, booked directly on a ledger account, or marked as a transfer between own accounts. Moneybird suggests matches by amount, reference and contact, and keeps how much of a mutation is still open. Processing all mutations is the daily core of keeping the books current (table Financial.FinancialMutations)."),
                new ProviderGlossaryTerm(
                    "Booking",
                    "The link that explains a bank transaction: to an invoice, a purchase document or directly to a ledger account.",
                    "Matching a financial mutation to what it pays for is called booking it, in Dutch linking or matching. A mutation can be booked on one or more invoices and documents, which then receive a payment; on a ledger account, for costs or income without a document, such as bank charges; or as a payment between two of the administration's own financial accounts. Undoing a booking puts the mutation back as unprocessed and removes the payment it created. The driver offers the actions on mutations as procedures, for instance link_booking."),
                new ProviderGlossaryTerm(
                    "Ledger Account",
                    "A category of the bookkeeping, such as revenue, a type of cost, a bank or a debt, in which amounts are collected for the reports.",
                    "The chart of accounts of an administration is a list of ledger accounts, in Moneybird often called categories. Each has a type that places it in the balance sheet, such as current or fixed assets, equity, provisions or liabilities, or in the profit and loss statement, such as revenue, direct costs, expenses or other income and expenses. Ledger accounts can be nested and can carry the code of a reference chart used by accountants. Every invoice line, purchase line and booking ends up on a ledger account, which is how the reports are made (table Ledger.LedgerAccounts)."),
                new ProviderGlossaryTerm(
                    "Tax Rate",
                    "A VAT percentage that a line applies, such as the standard or reduced rate, a zero rate or reverse charge.",
                    "Every invoice and purchase line chooses a tax rate, which sets both the VAT amount and where it is counted in the VAT return. An administration has separate rates for sales invoices, purchase documents and journal entries, per country where needed, for example the general and reduced Dutch rates, rates for deliveries within the EU, reverse charge and exemptions. A rate which is no longer used can be made inactive, so old documents keep it while new ones cannot pick it. Moneybird prepares the VAT return from the lines and their rates (table Ledger.TaxRates)."),
                new ProviderGlossaryTerm(
                    "Product",
                    "A good or service with a fixed description, price, tax rate and ledger account, used to fill invoice and estimate lines quickly.",
                    "A product saves typing and mistakes: picking it on a line fills in the description, price, tax rate and ledger account at once, after which the line can still be adjusted. A product can have a frequency, in which case it is meant for recurring billing in subscriptions. Products are also what an online payment page or web shop link sells. Sales reports can be grouped by product when the lines use one (table Sales.Products)."),
                new ProviderGlossaryTerm(
                    "Project",
                    "A label for grouping revenue, costs and hours of one assignment or activity, to see what it yields.",
                    "A project is set on invoice lines, purchase lines, bookings and time entries. The report of a project then shows its income and its costs side by side, and the hours spent. A project is active while it runs and archived when it is finished, which keeps it out of the choice lists while its history stays available (tables Time.Projects and Reports.ExpensesByProjectThisYear)."),
                new ProviderGlossaryTerm(
                    "Time Entry",
                    "A period of work by a user, for a contact or project, that can be billed to the customer on a sales invoice.",
                    "A time entry records who worked, when it started and ended, any pause, a description, and for which contact and project. Entries marked billable can be added to a sales invoice, after which they refer to that invoice and are not billed twice. Hours that are not billable still show what a project or customer costs in time (table Time.TimeEntries)."),
                new ProviderGlossaryTerm(
                    "Workflow",
                    "The settings for how invoices or estimates are sent and followed up: payment term, payment methods, reminders and language.",
                    "A workflow bundles the choices that are the same for many documents: the payment term, whether prices include VAT, the payment methods offered, the language, and the steps that follow when an invoice stays unpaid, such as a first and second reminder and a formal demand. There are separate workflows for invoices and for estimates, and one of each is the default. Giving customers with different agreements their own workflow, such as direct debit or a longer term, saves setting it per invoice (tables Settings.Workflows and Settings.WorkflowSteps)."),
                new ProviderGlossaryTerm(
                    "Document Style",
                    "The layout of invoices, estimates and reminders: logo, colours, fonts and texts, as the customer sees them.",
                    "A document style decides what a document looks like on paper and in the PDF, and which texts accompany it in the e-mail. An administration can have several, for instance per brand or language, and each sales invoice or estimate uses one. Together with the identity, which supplies the sender's details, it determines how the administration presents itself to customers (table Settings.DocumentStyles)."),
                new ProviderGlossaryTerm(
                    "Custom Field",
                    "An extra field an administration defines itself, to store information on contacts, invoices, estimates or identities.",
                    "When the standard fields are not enough, an administration adds custom fields, such as a cost centre on an invoice or an account manager on a contact. Each field belongs to one kind of record and holds free text per record. Custom fields differ per administration, which matters when several administrations are read together: the same name can mean different things, and an administration may lack a field another has (table Settings.CustomFields)."),
            });

    /// <summary>
    /// The coded columns per table and the code table which holds their eligible values.
    /// </summary>
    internal static readonly (string driverSchema, string tableName, string columnName, string codeTableName)[] enumColumnMappings =
        new (string driverSchema, string tableName, string columnName, string codeTableName)[]
        {
            ("Assets", "AssetValueChanges", "type", "AssetValueChangeTypes"),
            ("Contacts", "ContactNotes", "todo_type", "NoteTodoTypes"),
            ("Contacts", "Contacts", "credit_card_type", "ContactCreditCardTypes"),
            ("Contacts", "Contacts", "delivery_method", "ContactDeliveryMethods"),
            ("Contacts", "Contacts", "sepa_sequence_type", "ContactSepaSequenceTypes"),
            ("Financial", "FinancialMutationPayments", "invoice_type", "PaymentInvoiceTypes"),
            ("Financial", "FinancialMutations", "settlement_state", "FinancialMutationSettlementStates"),
            ("Financial", "FinancialMutations", "state", "FinancialMutationStates"),
            ("Ledger", "GeneralJournalDocumentAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Ledger", "GeneralJournalDocumentNotes", "todo_type", "NoteTodoTypes"),
            ("Ledger", "GeneralJournalDocuments", "journal_type", "GeneralJournalDocumentTypes"),
            ("Ledger", "LedgerAccounts", "account_type", "LedgerAccountTypes"),
            ("Ledger", "TaxRates", "tax_rate_type", "TaxRateTypes"),
            ("Purchases", "GeneralDocumentAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Purchases", "GeneralDocumentNotes", "todo_type", "NoteTodoTypes"),
            ("Purchases", "GeneralDocuments", "state", "DocumentStates"),
            ("Purchases", "PurchaseInvoiceAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Purchases", "PurchaseInvoiceNotes", "todo_type", "NoteTodoTypes"),
            ("Purchases", "PurchaseInvoicePayments", "invoice_type", "PaymentInvoiceTypes"),
            ("Purchases", "PurchaseInvoices", "origin", "DocumentOrigins"),
            ("Purchases", "PurchaseInvoices", "state", "DocumentStates"),
            ("Purchases", "PurchaseTransactions", "state", "PurchaseTransactionStates"),
            ("Purchases", "ReceiptAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Purchases", "ReceiptNotes", "todo_type", "NoteTodoTypes"),
            ("Purchases", "ReceiptPayments", "invoice_type", "PaymentInvoiceTypes"),
            ("Purchases", "Receipts", "origin", "DocumentOrigins"),
            ("Purchases", "Receipts", "state", "DocumentStates"),
            ("Purchases", "TypelessDocumentAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Purchases", "TypelessDocuments", "origin", "DocumentOrigins"),
            ("Purchases", "TypelessDocuments", "state", "DocumentStates"),
            ("Sales", "EstimateAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Sales", "EstimateNotes", "todo_type", "NoteTodoTypes"),
            ("Sales", "Estimates", "state", "EstimateStates"),
            ("Sales", "ExternalSalesInvoiceAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Sales", "ExternalSalesInvoiceNotes", "todo_type", "NoteTodoTypes"),
            ("Sales", "ExternalSalesInvoicePayments", "invoice_type", "PaymentInvoiceTypes"),
            ("Sales", "ExternalSalesInvoices", "origin", "DocumentOrigins"),
            ("Sales", "ExternalSalesInvoices", "state", "ExternalSalesInvoiceStates"),
            ("Sales", "Products", "frequency_type", "ProductFrequencyTypes"),
            ("Sales", "RecurringSalesInvoiceAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Sales", "RecurringSalesInvoiceNotes", "todo_type", "NoteTodoTypes"),
            ("Sales", "RecurringSalesInvoices", "frequency_type", "ProductFrequencyTypes"),
            ("Sales", "SalesInvoiceAttachments", "attachable_type", "AttachmentAttachableTypes"),
            ("Sales", "SalesInvoiceNotes", "todo_type", "NoteTodoTypes"),
            ("Sales", "SalesInvoicePayments", "invoice_type", "PaymentInvoiceTypes"),
            ("Sales", "SalesInvoices", "state", "SalesInvoiceStates"),
            ("Sales", "SubscriptionTemplateProducts", "frequency_type", "ProductFrequencyTypes"),
            ("Sales", "Subscriptions", "frequency_type", "ProductFrequencyTypes"),
            ("Settings", "Administrations", "access", "AdministrationAccessTypes"),
            ("Settings", "Administrations", "language", "AdministrationLanguages"),
            ("Settings", "CustomFields", "source", "CustomFieldSources"),
            ("Settings", "DocumentStyles", "address_position", "DocumentStyleAddressPositions"),
            ("Settings", "DocumentStyles", "logo_position", "DocumentStyleLogoPositions"),
            ("Settings", "DocumentStyles", "paper_size", "DocumentStylePaperSizes"),
            ("Settings", "Users", "user_type", "UserTypes"),
            ("Settings", "WorkflowSteps", "action", "WorkflowStepActions"),
            ("Time", "Projects", "state", "ProjectStates"),
            ("Time", "TimeEntryNotes", "todo_type", "NoteTodoTypes"),
        };

    #endregion

    /// <summary>
    /// Created once with the type and shared by every MoneybirdProvider instance in the process. A
    /// plain object carries no state and serves by its identity alone, as the monitor of a lock
    /// statement, so sections locked on it run one at a time across all instances.
    /// </summary>
    private static readonly object metadataLock = new object();

    /// <summary>
    /// A date-only value whose time of day is midnight and whose Kind is Unspecified, so comparing
    /// it with a UTC or local DateTime compares the stored ticks without any time-zone conversion.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 11, 30);

    /// <summary>
    /// Built the same way as the field above and with the same day, so the two compare equal. Being
    /// static readonly, neither can be reassigned after type initialization.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 11, 30);

    /// <summary>
    /// Also midnight with Kind Unspecified, but it holds a later day than the two date fields
    /// above, so of the three it sorts last.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    /// <summary>
    /// A second lock object, distinct from metadataLock, so a section locked on one never waits for
    /// a section locked on the other. Like that field, it is static and shared by all instances.
    /// </summary>
    private static readonly object reviewLock = new object();
}

/*
 * Describes the AccountView provider to the rest of Draritix and builds its table columns. It
 * holds a static glossary of business terms, getter and setter pairs over the connection settings,
 * and AddField, which turns one AccountView field description into a typed column and appends it
 * to a table's field collection. AddField checks its inputs, maps the AccountView type code to a
 * .NET type and a database type, and fills in a default label; on any failure it tags the
 * exception with the catalog, table, field, type and label, then rethrows it.
 * GetObjectDefinitionFields and GetBaseObjectFields read column collections back, the first
 * straight from a definition and the second by looking an object up by name.
 * AddProviderPropertiesToException copies the connection settings onto exceptions, partly through
 * the same getters. A per-instance count of added fields persists across AddField calls and sets
 * how often it traces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.AccountView;

/// <summary>
/// Implementation of a Draritix Data Provider for AccountView.
///
/// Data file types:
///
/// - Dictionary file - DCT_FILE.DB
/// - Dictionary fields - DCT_FLD.DB
/// </summary>
public partial class AccountViewProvider
    : GenericConnectionDataProvider
{
    /// <summary>
    /// Glossary of the AccountView provider.
    /// </summary>
    private static readonly ProviderGlossary glossary = new(new List<ProviderGlossaryTerm>
    {
        new(
            "Administration",
            "One set of books in AccountView for one company and one financial year, kept in its own folder of database files.",
            "AccountView registers every administration in a central list with a code, a name, the folder that holds its files and the financial year it covers. A new financial year of a company is kept in a new administration, which refers to the administration of the year before, so the history of one company is spread over several administrations. The list also records a holding administration with a participation percentage, whether the administration is archived or blocked, and the date of its latest posting. The driver treats each administration as a partition: several can be read in one query, and every row carries the code and name of the administration it came from (table ADM_LIST)."),
        new(
            "Enterprise",
            "A company as a whole, grouping the administrations of its successive financial years.",
            "Where an administration covers one financial year, the enterprise is the company behind it. Each line of an enterprise names one financial year with its start and end date and the code of the administration that holds it, together with up to which period the entrepreneur and the accountant consider that year complete. The enterprise also carries the Chamber of Commerce number and the fiscal VAT number of the company, and the settings of its links to other Visma services, such as eAccounting and AutoInvoice. The enterprise is the way to put the administrations of several years of one company in order (tables COMP_HDR and COMP_LN)."),
        new(
            "Data Dictionary",
            "AccountView's own description of its tables and fields, from which the tables and columns available for querying follow.",
            "AccountView keeps a list of its tables, each with a description and a flag whether it is active, and a list of fields per table with type, length, decimals and a description. The tables and columns that can be queried therefore depend on the version of AccountView and its settings, not on a fixed model. Some tables are shared by all administrations, such as the list of administrations and the users; the others exist once per administration. The driver reads the dictionary when it connects; virtual tables are left out, and so are inactive fields unless the connection asks for them (tables DCT_FILE and DCT_FLD)."),
        new(
            "Period",
            "A numbered part of the financial year with a start and end date, in which every posting falls.",
            "Each administration divides its financial year into periods, each with a number, a start date and an end date. Every journal page and every transaction carries the period it is posted in, which is how balances and reports per period are made; transactions also carry the month and quarter they belong to. The enterprise records per financial year up to which period the entrepreneur and the accountant regard the books as complete (table ADM_PER, and column PERIOD of TRANSACT)."),
        new(
            "General Ledger Account",
            "An account of the chart of accounts, on the balance sheet or the profit and loss statement, on which amounts are posted.",
            "Every amount ends up on a general ledger account, identified by its account number. The account states whether it belongs to the balance sheet or the profit and loss statement, on which side its balance normally lies, and its account type; a control account type marks the accounts that total the balances of customers or suppliers. An account can demand a cost centre, a partner, a quantity or a VAT code on each posting, can propose a VAT code and a cost centre, and can be blocked. It also keeps running figures such as the debit and credit amounts, the balance, the balance of the previous year and the number of transactions. An account can be mapped to an element of the reporting taxonomy for statutory reports (table LEDGER)."),
        new(
            "Journal",
            "A book in which entries of one kind are made, such as sales, purchases, bank, cash or general entries, identified by its code.",
            "Every entry in AccountView is made in a journal. A journal has a code, a name, a type and a linked general ledger account, such as the bank account of a bank journal. A bank journal also holds the IBAN and credit limit of the bank account, the accounts for payments and receipts in transit, and whether bank reconciliation is used. A journal can number its documents automatically from a number group, can require new pages to pass through the approval workflow, and can be blocked against manual changes (table DAILY)."),
        new(
            "Journal Page",
            "One entry in a journal, such as one purchase invoice or one bank statement, made up of a header and its lines.",
            "A journal page groups the lines of one document. The header holds the journal, the page number, the period, the customer or supplier, the invoice or document number, the payment term and the totals of the amount and the VAT; for a bank journal it also holds the statement number and the opening and closing balance. Each line states the account, amount, VAT code, cost centre, project and customer or supplier that one part of the document goes to. A page can be blocked, can be marked not to be posted, and can be waiting in the approval workflow, as its workflow status shows (tables DJ_PAGE and DJ_LINE)."),
        new(
            "Transaction",
            "One booked line on a general ledger account, with its period, journal, amount and the dimensions it was booked on.",
            "The transactions are the general ledger of an administration: one row per line booked on an account, with the account number, journal code, page number, period, description and amount. A transaction can carry VAT with its base amount, a cost centre, a cost type, a project, a customer or supplier number, an invoice and a document number, a quantity, and an amount in foreign currency with its exchange rate. Balances, trial balances and the profit and loss statement are sums over these rows. The driver checks on connecting that this table is present, and a query over several administrations returns the transactions of each with its administration code (table TRANSACT)."),
        new(
            "Company",
            "A business relation: a customer, a supplier or both, identified by its customer or supplier number.",
            "AccountView keeps customers and suppliers in one list of companies. Flags tell whether a company shows as a customer, as a supplier or as both, and each company has a control account on which its receivables or payables are totalled. Besides addresses, the Chamber of Commerce number and the VAT number, a company holds commercial settings such as the payment term, credit limit, invoice discount, price list, currency, language and salesperson or buyer, and banking details such as the IBAN and a direct debit mandate. It can be blocked as a whole, for orders, for reminders or for automatic payment. A head office can have branch offices (table CONTACT)."),
        new(
            "Contact Person",
            "A person at a company, such as a buyer or the person handling the administration, with personal contact details.",
            "Contact persons are kept apart from companies, with their name, initials, salutation, gender, titles, and business and private phone numbers and e-mail addresses. A role links a contact person to a company, so the same person can be linked more than once. A company names a main contact person and a contact person for its administration, and documents such as quotations and invoices name the contact person they are addressed to (tables PEOPLE and CON_PP)."),
        new(
            "Open Item",
            "An invoice of a customer or supplier that is not yet fully paid, with its due date and the amount still open.",
            "AccountView follows receivables and payables per invoice. An open item holds the customer or supplier, the journal and invoice number, the invoice date, the original amount and the amount still open, also in euros and in foreign currency, the due date and the number of days overdue. It also carries what is needed to collect or pay it: a payment discount with its term, a mark for payment or for direct debit, a block on automatic payment or on reminders, the number of reminders sent with the date of the last one, and an approval status. Items handed over for collection record the date they were handed over (table OPENITEM)."),
        new(
            "VAT Code",
            "A code for a VAT rate and treatment, which sets the VAT on a line and the account and return section it is booked to.",
            "Each VAT code has a description, a percentage, the general ledger account for the VAT amount and a calculation method. A code for reverse charge also names the account for the VAT that the buyer accounts for and the section of the return it belongs in. Codes are linked to the sections of the VAT return, so the return follows from the transactions. General ledger accounts and companies can propose a VAT code, and items carry separate codes for purchase and sales (table VAT)."),
        new(
            "VAT Return",
            "The periodic VAT declaration to the tax authority, made up of sections and lines, with the transactions behind each amount.",
            "AccountView prepares the VAT return of an administration from its transactions. A return consists of sections, each with lines and amounts, and a specification that lists which transactions make up each amount. Supplies of goods and services to customers in other EU countries are reported separately in the ICP return, which is built in the same way (tables VAT_HDR, VAT_LINE, VAT_FORM, VAT_BASE and ICL_HDR)."),
        new(
            "Cost Centre",
            "A unit of the organisation, such as a department, to which costs and revenues are assigned.",
            "A cost centre has a code, a description, a type and a reporting level. Transactions, journal lines, orders, invoices, fixed assets and employees can all carry a cost centre, and a general ledger account can require one on every posting. Next to cost centres AccountView knows cost types, a second dimension that classifies the nature of a cost; transactions, accounts and items can carry a cost type code (tables COST and PC_TYPE)."),
        new(
            "Project",
            "A job or assignment for which costs, revenues, hours and budgets are tracked, and which can be billed to a customer.",
            "A project belongs to a company and has a code, a project type, a start date and period, and budgets for costs and revenues against which the actual figures are compared. Costs and revenues reach a project through transactions and journal lines that carry its code, and hours through time registration; the project journal collects them per project. Billing methods decide how a project is invoiced, for instance in instalments, and billable hours and costs become billing proposals from which sales invoices are made (tables PROJECTS, PJ_LINE, TIM_LINE and EXP_HDR)."),
        new(
            "Item",
            "A product or service that is bought, sold or kept in stock, with prices, units, VAT codes and stock levels.",
            "AccountView calls items articles. An item has a code, descriptions, an item group, a base unit with separate sales and purchase units, sales and purchase prices, and VAT codes for sales and for purchase. A stock item keeps its quantities per state, such as ordered from suppliers, received, reserved, on sales order, on backorder and available, plus a reorder level, a safety stock and an order size for purchasing. An item can also be a service, or a composition of other items that is exploded on a sales or production order. Stock is kept in warehouses, optionally per location (tables ARTICLE, ART_GRP, WAREHS and WHS_QTY)."),
        new(
            "Quotation",
            "An offer to a prospective customer, with lines and totals, which can be followed by a sales order.",
            "A quotation has a number and a version, a date, the company it is made for, a salesperson, lines with items or text, transport costs and totals with and without VAT; lines can be optional and are then totalled separately. Its status shows how far it has come, and it can be linked to an opportunity from relationship management. A sales order made from it keeps the quotation number (tables QT_HDR and QT_LINE)."),
        new(
            "Sales Order",
            "An order of a customer, followed from entry through delivery to invoicing.",
            "A sales order names an invoice customer and, when different, a shipping customer, a salesperson, a warehouse, a promised delivery date and lines with items, quantities and prices. Flags show its progress: whether the goods are picked, a delivery is processed but not yet invoiced, items are on backorder, all ordered goods are processed, and the order is invoiced. An order can need approval, can be blocked and can be recurring. Deliveries are processed as issue orders with packing lists, and the sales invoice made from the order keeps its number (tables SO_HDR, SO_LINE and SOP_HDR)."),
        new(
            "Sales Invoice",
            "A bill to a customer with lines, VAT and totals, which becomes a receivable to be paid.",
            "A sales invoice has an invoice number and date, an invoice customer and a shipping customer, a payment term, a due date and lines with items, quantities, prices and VAT codes. It keeps the numbers of the sales order and the quotation it came from, and of the subscription when subscription billing made it. Totals are kept in the invoice currency, in the currency of the administration and in euros. An invoice can be collected by direct debit, can require approval, and can spread its revenue over several periods as an accrual. The amount still to be paid is followed among the open items of the customer (tables SOI_HDR and SOI_LINE)."
        ),
        new(
            "Purchase Order",
            "An order placed with a supplier, followed through the receipt of the goods to the purchase invoice.",
            "A purchase order names the supplier, a buyer, a promised delivery date and lines with items, quantities and prices. Its flags show whether it is on order, partly received, has receipts still to be processed or is fully received, and its approval stage shows where it stands in the approval process. Goods that arrive are registered as receipts, and a purchase invoice refers to the order it belongs to (tables PO_HDR, PO_LINE, POR_HDR and POI_HDR)."
        ),
        new(
            "Currency",
            "A currency other than that of the administration, with the exchange rates used to convert amounts.",
            "Each currency code has a description, a symbol, an ISO code and a current exchange rate, and the exchange rates are also kept with the date from which each one applies. Documents and transactions in a foreign currency keep both the foreign amount and the amount in the currency of the administration, with the rate used. A currency also names the accounts on which revaluation and exchange rate differences are booked (tables CUR_CODE and CUR_RATE)."
        ),
        new(
            "Employee",
            "A person working for the organisation, acting as salesperson, buyer or approver and registering hours.",
            "An employee has a code, a name, a job title, a department and cost centre, the dates of joining and leaving, and contract hours per weekday. Internal and external hourly rates are calculated from the annual salary and surcharges, and the hours an employee registers are booked per project and hour type. Employees act as salesperson on orders and invoices, as buyer on purchase orders, and as approver up to a maximum amount, and an employee can be linked to a user (tables EMPLOYEE and TIM_LINE)."
        ),
        new(
            "Budget",
            "Planned amounts per account and period, against which the actual figures are compared.",
            "A budget has a code and a description and consists of budget lines. Each line budgets an amount and a quantity for the current year, next to the figure of the previous year, on a general ledger account, optionally narrowed to a cost centre, cost type or project, and names a budget holder. A budget allocation code spreads the yearly amount over the periods, and the result per period is kept separately. Comparing the amounts per period with the transactions shows how the actual figures relate to the plan (tables BUD_SCOD, BUD_SCEN and BUD_PER)."
        ),
        new(
            "Fixed Asset",
            "A durable asset, such as a machine or vehicle, whose acquisition value is depreciated over its life.",
            "A fixed asset has a code, a description, an asset group, a purchase date and period, an acquisition value, a residual value and a depreciation method, and keeps the depreciation of the current and prior years and its book value. AccountView keeps a commercial and a tax valuation side by side, each with its own method and book value. The asset names the accounts for the asset, the depreciation expense, the accumulated depreciation and the sale, and records its insurance and the date it was sold or taken out of use (tables FA_HDR, FA_GRP and DEP_HDR)."
        ),
        new(
            "Subscription",
            "An agreement to bill a customer regularly for the same items, from which sales orders are made each invoicing period.",
            "A subscription has a number, a description, a customer and a shipping customer, a start and end date, a first invoice date and lines with items and quantities. For each invoicing period AccountView creates sales orders from the subscriptions that are due, and the invoices that follow keep the subscription number. A subscription can belong to a subscription group and can be collected by direct debit under a mandate; it ends by a cancellation with a reason and the date the cancellation was received (tables SBS_HDR, SBS_LINE and SBS_PER)."
        )
    });

    /// <summary>
    /// Date on which this driver was created.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new(year: 2023, month: 06, day: 19);

    /// <summary>
    /// Date on which the last full review of the interface was completed, in terms of model, 
    /// ease of use and completeness of knowledge base.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(year: 2023, month: 06, day: 19);

    /// <summary>
    /// Date on which the last discretionary review of the driver was completed, 
    /// in terms of model, ease and completeness of knowledge base.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new(year: 2026, month: 12, day: 05);

    /// <summary>
    /// Number of fields added.
    /// </summary>
    private int fieldAddCount;

    /// <summary>
    /// Gets the directory of the AccountView files.
    /// </summary>
    /// <returns>Directory name.</returns>
    private string GetSystemLocationPath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep
    )
    {
        // Hands back SystemDatabasesLocationPath as it stands; the owner, options and step
        // arguments are not read here. AddProviderPropertiesToException calls this to record the
        // path on exceptions.
        return
            SystemDatabasesLocationPath;
    }
        
    /// <summary>
    /// Sets the directory of the AccountView files.
    /// </summary>
    private void SetSystemLocationPath(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        string value
    )
    {
        // Stores the value directly in SystemDatabasesLocationPath with no check, so a null or
        // empty path is accepted as given.
        SystemDatabasesLocationPath = value;
    }

    /// <summary>
    /// Ignore inaccessible databases.
    /// </summary>
    private bool GetIncludeInaccessibleDb(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep
    )
    {
        // Returns the IgnoreInaccessibleDatabases flag unchanged; AddProviderPropertiesToException
        // stores this same value under its include-inaccessible-db key, so both names refer to one
        // flag.
        return
            IgnoreInaccessibleDatabases;
    }
        
    /// <summary>
    /// Sets ignoring inaccessible databases.
    /// </summary>
    private void SetIncludeInaccessibleDb(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        bool value
    )
    {
        // Writes straight to IgnoreInaccessibleDatabases, so this setter and
        // GetIncludeInaccessibleDb always agree; no other state is touched.
        IgnoreInaccessibleDatabases = value;
    }

    /// <summary>
    /// If inactive fields should be included as a column.
    /// </summary>
    private bool GetIncludeInactiveFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep
    )
    {
        // Returns IncludeInactiveFields as is, the flag that the glossary's Data Dictionary entry
        // describes as deciding whether inactive fields become columns.
        return
            IncludeInactiveFields;
    }
        
    /// <summary>
    /// Sets the generating of inactive field columns.
    /// </summary>
    private void SetIncludeInactiveFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep _sqlExecutionStep,
        bool value
    )
    {
        // Only changes the flag; nothing here adds or removes fields, so columns already added
        // through AddField stay as they are.
        IncludeInactiveFields = value;
    }

    /// <summary>
    /// Add another column to the definition of a table.
    /// </summary>
    internal protected void AddField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DataContainerMetadata dataContainerMetadata,
        ObjectDefinition objectDefinition,
        string catalogName,
        string schemaName,
        string tableName,
        string fieldName,
        string accountViewDataType,
        bool nullable,
        string? displayControl = null,
        int? minLength = null,
        TextPadding? minLengthPadding = null,
        string? labelSingular = null,
        AccountViewGetValueDelegate getValue = null,
        int? maxDataLength = null,
        string? documentation = null,
        string? example = null,
        short? decimals = null,
        string? labelPlural = null,
        string? labelSingularPrefix = null,
        string? labelSingularPostfix = null,
        string? labelPluralPrefix = null,
        string? labelPluralPostfix = null,
        bool? userChangeable = null
    )
    {
        // Everything from the checks to the final Add runs inside this try. Even the exceptions
        // the checks below throw themselves pass through the catch and get the field's context
        // attached.
        try
        {
            var debuggingEnabled = false;

            if (debuggingEnabled)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Pre-condition check on {tableName}.{fieldName}.",
                    TranslationKeyFenladex.FenladexAve039,
                    LoggingLevel.Debug
                );
            }

            // The checks run in a fixed order and stop at the first failure: table definition,
            // then catalog, table and field names, then the AccountView type and the data
            // container. A call with a null definition and an empty field name therefore reports
            // only the missing table.
            if (objectDefinition is null)
            {
                // The message names the full catalog.schema.table path; schemaName is not among
                // the checked inputs, so that middle part may be empty.
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw016,
                    $"Could not find table '{catalogName}.{schemaName}.{tableName}'.");

            }

            // string.IsNullOrEmpty treats "" the same as null, so an empty catalog name is
            // rejected just like a missing one.
            if (string.IsNullOrEmpty(catalogName))

            {
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw010,
                    $"The catalog name is not specified to which the field '{fieldName}' on table '{tableName}' should be added.");
            }

            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw012,
                    $"The table name is not specified to which the field '{fieldName}' should be added.");
            }

            // Whitespace-only names such as " " pass these checks, because IsNullOrEmpty does not
            // count blanks as empty.
            if (string.IsNullOrEmpty(fieldName))

            {
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw013,
                    "The column name is not specified.");
            }

            // A type code is required because both the .NET type and the database type below are
            // derived from it; there is no fallback type.
            if (string.IsNullOrEmpty(accountViewDataType))

            {
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw014,
                    $"The AccountView data type is missing on the field '{fieldName}'.");
            }

            if (dataContainerMetadata is null)

            {
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw015,
                    $"Data container missing.");
            }

            // Traces the first six adds (counts 0 through 5) and then every thousandth, so counts
            // 0, 1, 2, 3, 4, 5, 1000, 2000 and so on are logged. This keeps the trace short when a
            // dictionary yields thousands of fields.
            if (fieldAddCount <= 5 || 0 == fieldAddCount % 1000)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Add field #{fieldAddCount:N0} ({catalogName}.{schemaName}.{tableName}.{fieldName}).",
                    TranslationKeyFenladex.FenladexAve040,
                    LoggingLevel.Debug,
                    count:fieldAddCount
                );
            }

            // Maps the AccountView type code to the name of a .NET type; an empty or null result
            // is treated below as an unrecognised type.
            var dotnetDataType =
                AccountViewDataTypes.AccountViewDataTypeToDotnetDataType(owner, executionOptions, accountViewDataType, tableName, fieldName);

            // Fails when a non-empty type code maps to nothing, so an unknown type stops this
            // column instead of producing one without a .NET type.
            if (!string.IsNullOrEmpty(accountViewDataType) && string.IsNullOrEmpty(dotnetDataType))

            {
                // The message text comes from a translation key with two parameters: the
                // AccountView type code and a dotted path built from the catalog, schema and field
                // names.
                throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexAcw017,
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions,"fenladex_unknown_data_type_field_par2").FormatSafe(
                        accountViewDataType,                                            
                        "{0}.{1}.{2}".FormatSafe(catalogName, schemaName, fieldName)    
                    )
                );
            }

            if (debuggingEnabled)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Get database data type on {tableName}.{fieldName}.",
                    TranslationKeyFenladex.FenladexAve041,
                    LoggingLevel.Debug
                );
            }

            // Derives the database-side type from the same AccountView code, separately from the
            // .NET type above; both go into the new column.
            var databaseType =
                AccountViewDataTypes.AccountViewDataTypeToDatabaseDataType(owner, executionOptions, accountViewDataType, fieldName, tableName);

            // Only an absent label is replaced. A label the caller supplies is kept, and the
            // plural and prefix or postfix labels are never given defaults here.
            if (string.IsNullOrEmpty(labelSingular))
            {
                // Builds a resource placeholder. For a field named Amount it becomes {res:, then
                // ColumnLabelPrefix, then amount, then }; the doubled braces in the interpolated
                // string produce the literal braces.
                labelSingular = $"{{res:{ColumnLabelPrefix}{fieldName.ToLower()}}}";
            }

            // Combines the type code with the optional maxDataLength and decimals overrides into
            // three values; when both overrides are null, the helper alone decides them. The first
            // value goes to the column constructor after the database type, and the other two
            // after the display control.
            var (mxa, dxx, ddx) = AccountViewDataTypes.GetDataTypeProperties(owner, executionOptions, accountViewDataType, maxDataLength, decimals);

            // The ordinal is the current number of fields on the table, so the new column takes
            // the next position: a table holding three fields gives it position 3.
            // InfluencesInsert is true only when no getValue delegate computes the value. Absent
            // options default to no minimum length, right padding and a column the user can
            // change.
            var newColumn =
                new AccountViewDatabaseColumn(owner, executionOptions, objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count, fieldName, dotnetDataType, databaseType, mxa, true, documentation, example, displayControl, dxx, ddx, labelSingular, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix, labelPluralPostfix, nullable, getValue: getValue)
                {
                    MinimumLengthCharacters = minLength ?? 0,
                    MinimumLengthPadding = minLengthPadding ?? TextPadding.Right,
                    CanFilterServerSide = true,
                    InfluencesInsert = (getValue == null),
                    UserChangeable = userChangeable ?? true
                };

            if (debuggingEnabled)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Add to fields list: {tableName}.{fieldName}.",
                    TranslationKeyFenladex.FenladexAve042,
                    LoggingLevel.Debug
                );
            }

            // The column is appended only after every check and conversion has succeeded, so a
            // failure leaves the table's field list unchanged. It goes at the end, which matches
            // the ordinal taken from the count above.
            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Add(owner, executionOptions, newColumn);

            // The counter rises only after a successful add, so failed calls do not advance it and
            // the traced numbers count columns that were actually added on this provider instance.
            fieldAddCount++;
        }
        catch (Exception deepestException)
        {
            // Records the inputs that identify the failing field in the exception's Data, so
            // whatever catches it further up can see which catalog, table and field were being
            // added.
            deepestException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-add-field-catalog-name", catalogName);
            deepestException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-add-field-table-name", tableName);
            deepestException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-add-field-field-name", fieldName);
            deepestException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-add-field-edm-data-type", accountViewDataType);
            // labelSingular holds its value at the moment of failure: the caller's label, or null,
            // when a check failed, and the generated {res:...} placeholder when the error came
            // later.
            deepestException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-add-field-label-singular", labelSingular);
            // A bare throw rethrows the same exception object with its original stack trace, now
            // carrying the added Data entries.
            throw;
        }
    }

    /// <summary>
    /// Returns what GetFields gives for the definition, the same call AddField uses to append
    /// columns, so nothing is built here. idCounter is left as it was, and the fields are always
    /// reported as available.
    /// </summary>
    protected override bool GetObjectDefinitionFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        ref int idCounter,
        out DatabaseColumnDefinitionCollection result
        )
    {   
        result = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
        return true;
    }

    /// <summary>
    /// Get the fields in a properties collection for the specified base object.
    /// </summary>
    /// <param name="owner">Global State.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Interpreter context for diagnostic logging</param>
    /// <param name="baseObjectName">base object.</param>
    /// <returns>Properties of base object, null if not present.</returns>
    private DatabaseColumnDefinitionCollection GetBaseObjectFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string baseObjectName
      )
    {
        // A null or empty name is a caller error and throws, whereas a name that cannot be
        // resolved returns null, so callers must handle both outcomes.
        if (string.IsNullOrEmpty(baseObjectName) == false)
        {
            // Looks up the object's metadata by name with the flag set to true; only the result
            // state and the second element of the tuple are used.
            var (getObjectResult, additionalData, _, _, _) =
                GetObjectMetadata(owner, executionOptions, sqlExecutionStep, baseObjectName, true);

            var cimit = additionalData;

            // Success alone is not enough: the additional data must also hold at least one entry,
            // otherwise the result is null, as for a failed lookup.
            if (
                   getObjectResult.IsSuccessState()
                && cimit is not null
                && cimit.Count > 0
            )

            {
                // When several entries come back, only the first in Values order is used, and its
                // fields are wrapped in a new collection.
                return
                    new DatabaseColumnDefinitionCollection(owner, executionOptions,
                        cimit.Values.FirstOrDefault()?.GetFields(owner, executionOptions, sqlExecutionStep));
            }
            else
            {
                return null;
            }
        }
        else
        {
            // Thrown outside any try, so unlike AddField this exception carries no extra Data
            // about the call.
            throw new DraritixSystemException(owner, executionOptions, TranslationKeyFenladex.FenladexGpr016,
                "Base object is undefined.");
        }
    }

    /// <summary>
    /// Adds driver-specific properties to an exception.
    /// </summary>
    /// <param name="owner">Global State.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Interpreter context for diagnostic logging.</param>
    /// <param name="ex">Exception to add the properties to.</param>
    /// <param name="executionStatistics">Execution statistics.</param>
    protected override void AddProviderPropertiesToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExecutionStatistics executionStatistics,
        Exception ex)
    {
        // Base properties come first, then the AccountView settings, each under a key starting
        // with draritix-accountview- so they stand apart from the generic entries.
        base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);
            
        // Three settings are read through the getter methods rather than the properties; those
        // getters return the properties unchanged, so the recorded values are the same either way.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-include-inaccessible-db", GetIncludeInaccessibleDb(owner, executionOptions, sqlExecutionStep));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-include-inactive-fields", GetIncludeInactiveFields(owner, executionOptions, sqlExecutionStep));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-system-location-path", GetSystemLocationPath(owner, executionOptions, sqlExecutionStep));
        // The remaining settings (the search directory list, memo error handling, text encoding
        // name and file name case handling) are read straight from their properties.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-search-directory-list", DatabaseSearchDirectoryList);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-ignore-memor-value-errors", MemoReaderErrorHandlingIgnoreMalformedMemoValue);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-max-memo-value-errors-table", MemoReadMaxFailuresPerTable);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-text-encoding-name", DatabaseTextEncodingDefaultEncodingName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-accountview-file-name-ignore-case", DatabaseFileNameSearchIgnoreCase);
    }

    /// <summary>
    /// Gets the static throughput registry of the AccountView provider.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfAccountViewProvider
        => ThroughputTables.ThroughputTable;

    /// <summary>
    /// Static throughput registry of the AccountView provider.
    /// </summary>
    public override StaticThroughputTable StaticThroughput
        => StaticThroughputOfAccountViewProvider;
}

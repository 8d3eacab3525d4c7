/*
 * Builds the set of Twinfield tables that can be written to, as EntityDefinition objects looked up
 * by name without regard to case. Each definition is created with six positional arguments and
 * then given its columns through chained AddColumn calls. Each AddColumn call pairs a column name
 * and a type with a path, in XPath style, where @ marks an attribute and / a nested element. Nine
 * header definitions are kept in locals so that their line definitions can refer back to them
 * through ContainerObject, which means each header must be built before its lines. Every call
 * creates new definitions, a new list and a new dictionary, so nothing is shared between calls.
 */
namespace Draritix.Data.Providers.Twinfield;

using System;
using System.Collections.Generic;
using System.Linq;

public partial class TwinfieldProvider
{
    /// <summary>
    /// Definitions of the Twinfield tables that accept writes, by table name.
    /// </summary>
    private static Dictionary<string, global::App.Discretion.EntityDefinition> GetTableDefinitions()
    {
    // Definitions are collected here in the order they are built and turned into a dictionary only
    // at the end. The order of the Add calls therefore does not affect lookups. The only ordering
    // rule is that a header's local variable must exist before the line definition that uses it as
    // ContainerObject.
    List<global::App.Discretion.EntityDefinition> result = new List<global::App.Discretion.EntityDefinition>();

    #region Financial transactions

    // Header of a financial transaction. The fourth argument, header/office, is a path in the same
    // form as the header/... column paths. Line tables pass an empty string there instead.
    // ContainerReferencePath is header/number, the path of this definition's own number column.
    // ChildElementName "lines" pairs with the element name "line" of TransactionLines. The same
    // plural-to-singular pairing holds for all nine header and line pairs in this method. This
    // header is one of three that set both InputIdentificationRequired and InputAllowed; the
    // others are SalesInvoices and BankStatements. RepeatingMemberName "transactions" is the
    // plural of the element name; only CurrencyDefinitions, BankStatements and TimeEntries set it
    // as well.
    var transaction = new global::App.Discretion.EntityDefinition(
                "Transactions",
                "Transactions",
                "transaction",
                "header/office",
                "{res:fenladex_twinfield_write_transactions}",
                @"Journal, sales, purchase, bank and cash transactions to create, with their lines in TransactionLines through insert ... identified by and insert ... attach to in one transaction. Stored provisional unless destiny is final. Read them through TransactionList or TransactionByNumber.")
        { RepeatingMemberName = "transactions", ChildElementName = "lines", InputIdentificationRequired = true, ContainerReferencePath = "header/number", InputAllowed = true }
            .AddColumn("destiny", "string", "@destiny",
                "Where the transaction is stored: temporary (provisional, the default here) or final.")
            .AddColumn("autobalancevat", "boolean", "@autobalancevat", "Whether Twinfield corrects VAT differences of at most two cents.")
            .AddColumn("raisewarning", "boolean", "@raisewarning", "Whether Twinfield answers warnings; false suppresses them.")
            .AddColumn("code", "string", "header/code",
                "Transaction type (daybook), such as MEMO, VRK, INK, BNK or KAS.")
            .AddColumn("number", "int64", "header/number", "Transaction number; leave empty on create, Twinfield assigns it.")
            .AddColumn("period", "string", "header/period", "Financial period as YYYY/PP; derived from date when empty.")
            .AddColumn("currency", "string", "header/currency", "Currency code.")
            .AddColumn("date", "datetime", "header/date", "Transaction date.")
            .AddColumn("regime", "string", "header/regime", "Journal only: Generic, Fiscal, Commercial or Economic.")
            .AddColumn("duedate", "datetime", "header/duedate", "Sales and purchase: due date.")
            .AddColumn("invoicenumber", "string", "header/invoicenumber", "Sales and purchase: invoice number, at most 40 characters.")
            .AddColumn("paymentreference", "string", "header/paymentreference", "Sales and purchase: payment reference, at most 50 characters.")
            .AddColumn("statementnumber", "int32", "header/statementnumber", "Bank and cash: statement number.")
            .AddColumn("startvalue", "decimal", "header/startvalue", "Bank and cash: opening balance.")
            .AddColumn("closevalue", "decimal", "header/closevalue", "Bank and cash: closing balance.")
            .AddColumn("freetext1", "string", "header/freetext1", "Free text 1.")
            .AddColumn("freetext2", "string", "header/freetext2", "Free text 2.")
            .AddColumn("freetext3", "string", "header/freetext3", "Free text 3.");

    // A provisional transaction, so what a statement creates can be read and changed before it is
    // frozen.
    transaction.DefaultValues["destiny"] = "temporary";

    // The header is added after its destiny default has been stored, so its entry carries that
    // default. The transaction variable is used again just below as the ContainerObject of
    // TransactionLines.
    result.Add(transaction);

    // Lines of a transaction. ContainerObject is the transaction header built above, and the
    // fourth argument is empty in place of an office path. Column names equal their paths, except
    // that type and id are read as the @type and @id attributes. The type value (total, detail or
    // vat) decides which VAT columns apply, as their descriptions state. For example, vatvalue is
    // for a detail line, vatturnover and baseline are for a vat line, and vattotal is for the
    // total line. A single row definition covers all three line types, so a given line leaves most
    // of these columns empty.
    result.Add(new global::App.Discretion.EntityDefinition(
                TransactionsGroup,
                "TransactionLines",
                "line",
                "",
                "{res:fenladex_twinfield_write_transaction_lines}",
                "Lines of a transaction to create, attached to a row of Transactions with insert ... attach to.")
        { ContainerObject = transaction }
            .AddColumn("type", "string", "@type", "Line type: total, detail or vat.")
            .AddColumn("id", "int32", "@id", "Line number.")
            .AddColumn("dim1", "string", "dim1", "Level 1: general ledger account.")
            .AddColumn("dim2", "string", "dim2", "Level 2: customer, supplier or cost centre.")
            .AddColumn("dim3", "string", "dim3", "Level 3: project, activity or asset.")
            .AddColumn("debitcredit", "string", "debitcredit", "debit or credit.")
            .AddColumn("value", "decimal", "value", "Amount in the currency of the transaction, positive.")
            .AddColumn("basevalue", "decimal", "basevalue", "Amount in the base currency.")
            .AddColumn("rate", "decimal", "rate", "Exchange rate to the base currency.")
            .AddColumn("repvalue", "decimal", "repvalue", "Amount in the reporting currency.")
            .AddColumn("reprate", "decimal", "reprate", "Exchange rate to the reporting currency.")
            .AddColumn("description", "string", "description", "Description, at most 40 characters.")
            .AddColumn("invoicenumber", "string", "invoicenumber", "Invoice number the line settles, at most 40 characters.")
            .AddColumn("freechar", "string", "freechar", "Free character.")
            .AddColumn("comment", "string", "comment", "Comment, at most 255 characters.")
            .AddColumn("vatcode", "string", "vatcode", "VAT code.")
            .AddColumn("vatvalue", "decimal", "vatvalue", "Detail line: VAT amount.")
            .AddColumn("vatbasevalue", "decimal", "vatbasevalue", "Detail line: VAT amount in the base currency.")
            .AddColumn("vatrepvalue", "decimal", "vatrepvalue", "Detail line: VAT amount in the reporting currency.")
            .AddColumn("vatturnover", "decimal", "vatturnover", "VAT line: turnover.")
            .AddColumn("vatbaseturnover", "decimal", "vatbaseturnover", "VAT line: turnover in the base currency.")
            .AddColumn("vatrepturnover", "decimal", "vatrepturnover", "VAT line: turnover in the reporting currency.")
            .AddColumn("baseline", "int32", "baseline", "VAT line: the detail line it belongs to.")
            .AddColumn("vattotal", "decimal", "vattotal", "Total line: total VAT.")
            .AddColumn("vatbasetotal", "decimal", "vatbasetotal", "Total line: total VAT in the base currency.")
            .AddColumn("vatreptotal", "decimal", "vatreptotal", "Total line: total VAT in the reporting currency.")
            .AddColumn("performancetype", "string", "performancetype", "ICT VAT: services or goods.")
            .AddColumn("performancecountry", "string", "performancecountry", "ICT VAT: country of performance.")
            .AddColumn("performancevatnumber", "string", "performancevatnumber", "ICT VAT: VAT number of the customer.")
            .AddColumn("performancedate", "datetime", "performancedate", "ICT VAT: date of performance.")
            .AddColumn("destoffice", "string", "destoffice", "Intercompany: destination office.")
            .AddColumn("currencydate", "datetime", "currencydate", "Journal, bank and cash: date of the exchange rate."));

    #endregion

    #region Sales invoices

    // Sales invoice header. ContainerReferencePath header/invoicenumber is the path of its own
    // invoicenumber column. Unlike Transactions, it sets no RepeatingMemberName. calculateonly and
    // raisewarning are attributes of the element itself, while every other column sits under
    // header/. The status column is the one given a default below.
    var salesinvoice = new global::App.Discretion.EntityDefinition(
                "Invoicing",
                "SalesInvoices",
                "salesinvoice",
                "header/office",
                "{res:fenladex_twinfield_write_sales_invoices}",
                @"Sales invoices of the Classic invoicing module to create, with their lines in SalesInvoiceLines through insert ... identified by and insert ... attach to in one transaction. A concept invoice can still change; a final one is posted and frozen. Read them through SalesInvoiceByNumber.")
        { ChildElementName = "lines", InputIdentificationRequired = true, ContainerReferencePath = "header/invoicenumber", InputAllowed = true }
            .AddColumn("calculateonly", "boolean", "@calculateonly", "Whether Twinfield only validates and calculates the invoice without storing it.")
            .AddColumn("raisewarning", "boolean", "@raisewarning", "Whether Twinfield answers warnings.")
            .AddColumn("invoicetype", "string", "header/invoicetype", "Invoice type, such as FACTUUR.")
            .AddColumn("invoicenumber", "string", "header/invoicenumber", "Invoice number; leave empty on create.")
            .AddColumn("invoicedate", "datetime", "header/invoicedate", "Invoice date; today when empty.")
            .AddColumn("duedate", "datetime", "header/duedate", "Due date.")
            .AddColumn("performancedate", "datetime", "header/performancedate", "Date of performance.")
            .AddColumn("bank", "string", "header/bank", "Cash or bank book.")
            .AddColumn("invoiceaddressnumber", "int32", "header/invoiceaddressnumber", "Address of the customer to invoice to.")
            .AddColumn("deliveraddressnumber", "int32", "header/deliveraddressnumber", "Address of the customer to deliver to.")
            .AddColumn("customer", "string", "header/customer", "Customer code.")
            .AddColumn("period", "string", "header/period", "Financial period as YYYY/PP.")
            .AddColumn("currency", "string", "header/currency", "Currency code.")
            .AddColumn("status", "string", "header/status", "concept (the default) or final.")
            .AddColumn("paymentmethod", "string", "header/paymentmethod", "cash, bank, cheque, cashondelivery or da.")
            .AddColumn("headertext", "string", "header/headertext", "Text above the lines.")
            .AddColumn("footertext", "string", "header/footertext", "Text below the lines.");

    // A concept invoice, so what a statement creates can be revised before it is posted and frozen.
    salesinvoice.DefaultValues["status"] = "concept";

    // Added once the status default is in DefaultValues. The salesinvoice variable is then passed
    // to SalesInvoiceLines as its ContainerObject.
    result.Add(salesinvoice);

    // Lines of a sales invoice, tied to the salesinvoice header through ContainerObject. Only id
    // is an attribute; all other paths are plain child elements with the same names as their
    // columns. As the column texts describe, an article of 0 or - marks a one-off line. For such a
    // line, description and dim1 carry the text and ledger account that an article would otherwise
    // supply. unitspriceexcl and unitspriceinc hold the same price without and with VAT.
    result.Add(new global::App.Discretion.EntityDefinition(
                InvoicingGroup,
                "SalesInvoiceLines",
                "line",
                "",
                "{res:fenladex_twinfield_write_sales_invoice_lines}",
                "Lines of a sales invoice to create, attached to a row of SalesInvoices with insert ... attach to.")
        { ContainerObject = salesinvoice }
            .AddColumn("id", "int32", "@id", "Line number.")
            .AddColumn("article", "string", "article", "Article code; 0 or - for a one-off line.")
            .AddColumn("subarticle", "string", "subarticle", "Sub-item of the article.")
            .AddColumn("quantity", "decimal", "quantity", "Quantity.")
            .AddColumn("units", "int32", "units", "Number of units.")
            .AddColumn("allowdiscountorpremium", "boolean", "allowdiscountorpremium", "Whether discounts and premiums apply.")
            .AddColumn("description", "string", "description", "Description, only for a one-off line; at most 110 characters.")
            .AddColumn("unitspriceexcl", "decimal", "unitspriceexcl", "Unit price without VAT.")
            .AddColumn("unitspriceinc", "decimal", "unitspriceinc", "Unit price with VAT.")
            .AddColumn("freetext1", "string", "freetext1", "Free text 1.")
            .AddColumn("freetext2", "string", "freetext2", "Free text 2.")
            .AddColumn("freetext3", "string", "freetext3", "Free text 3.")
            .AddColumn("dim1", "string", "dim1", "General ledger account of a one-off line.")
            .AddColumn("vatcode", "string", "vatcode", "VAT code.")
            .AddColumn("performancetype", "string", "performancetype", "ICT VAT: services or goods.")
            .AddColumn("performancedate", "datetime", "performancedate", "ICT VAT: date of performance."));

    #endregion

    #region Master data

    // Article header. Like Transactions and SalesInvoices, every column path and the office path
    // sit under header/. ContainerReferencePath header/code is the path of its code column. It
    // sets InputIdentificationRequired but not InputAllowed, and it has no RepeatingMemberName.
    // Its sub-items use the element name "line", paired with ChildElementName "lines".
    var article = new global::App.Discretion.EntityDefinition(
                "Masters",
                "ArticleDefinitions",
                "article",
                "header/office",
                "{res:fenladex_twinfield_write_articles}",
                "Articles of the Classic invoicing module to create or change, with at least one sub-item in ArticleDefinitionSubItems through insert ... identified by and insert ... attach to. Read them through Items and ArticleSettings.")
        { InputIdentificationRequired = true, ChildElementName = "lines", ContainerReferencePath = "header/code" }
        .AddColumn("code", "string", "header/code", "Article code.")
        .AddColumn("name", "string", "header/name", "Name, at most 40 characters.")
        .AddColumn("shortname", "string", "header/shortname", "Short name, at most 20 characters.")
        .AddColumn("type", "string", "header/type", "normal, discount or premium.")
        .AddColumn("unitnamesingular", "string", "header/unitnamesingular", "Name of one unit.")
        .AddColumn("unitnameplural", "string", "header/unitnameplural", "Name of several units.")
        .AddColumn("vatcode", "string", "header/vatcode", "VAT code.")
        .AddColumn("allowchangevatcode", "boolean", "header/allowchangevatcode", "Whether the VAT code may change on an invoice.")
        .AddColumn("allowdiscountorpremium", "boolean", "header/allowdiscountorpremium", "Whether discounts and premiums apply.")
        .AddColumn("allowchangeunitsprice", "boolean", "header/allowchangeunitsprice", "Whether the unit price may change on an invoice.")
        .AddColumn("allowdecimalquantity", "boolean", "header/allowdecimalquantity", "Whether a quantity may have decimals.")
        .AddColumn("performancetype", "string", "header/performancetype", "ICT VAT: services or goods.")
        .AddColumn("percentage", "boolean", "header/percentage", "Discount or premium: whether the value is a percentage.");

    // The article variable becomes the ContainerObject of ArticleDefinitionSubItems below.
    result.Add(article);

    // Sub-items of an article. Here the column texts give freetext1 and freetext2 fixed meanings:
    // freetext1 is a mandatory general ledger account and freetext2 a cost centre. This differs
    // from the freetext columns of Transactions, SalesInvoiceLines and UserDefinitions, which are
    // plain free text. The @status attribute lets a single sub-item be marked active or deleted.
    result.Add(new global::App.Discretion.EntityDefinition(
                MastersGroup,
                "ArticleDefinitionSubItems",
                "line",
                "",
                "{res:fenladex_twinfield_write_article_lines}",
                "Sub-items of an article to create, attached to a row of ArticleDefinitions with insert ... attach to.")
        { ContainerObject = article }
            .AddColumn("id", "int32", "@id", "Sub-item number.")
            .AddColumn("status", "string", "@status", "active or deleted.")
            .AddColumn("subcode", "string", "subcode", "Sub-item code.")
            .AddColumn("name", "string", "name", "Name, at most 80 characters.")
            .AddColumn("shortname", "string", "shortname", "Short name, at most 20 characters.")
            .AddColumn("units", "int32", "units", "Units.")
            .AddColumn("unitspriceexcl", "decimal", "unitspriceexcl", "Unit price without VAT.")
            .AddColumn("unitspriceinc", "decimal", "unitspriceinc", "Unit price with VAT.")
            .AddColumn("freetext1", "string", "freetext1", "General ledger account; mandatory.")
            .AddColumn("freetext2", "string", "freetext2", "Cost centre.")
            .AddColumn("freetext3", "string", "freetext3", "Free text, at most 40 characters."));

    // VAT code header. Its columns sit directly under the element rather than under header/, so
    // both the office path and ContainerReferencePath are plain names: office and code. It sets
    // none of InputIdentificationRequired, InputAllowed or RepeatingMemberName. ChildElementName
    // "percentages" pairs with the element name "percentage" of VATCodeDefinitionPercentages.
    var vat = new global::App.Discretion.EntityDefinition(
                "Masters",
                "VATCodeDefinitions",
                "vat",
                "office",
                "{res:fenladex_twinfield_write_vat_codes}",
                "VAT codes to create or change, with their percentages in VATCodeDefinitionPercentages through insert ... identified by and insert ... attach to. A change sends the whole code; status deleted deletes it. Read them through VatCodeSettings and VatCodePercentages.")
        { ChildElementName = "percentages", ContainerReferencePath = "code" }
        .AddColumn("status", "string", "@status", "active or deleted.")
        .AddColumn("code", "string", "code", "VAT code.")
        .AddColumn("name", "string", "name", "Name, at most 40 characters.")
        .AddColumn("shortname", "string", "shortname", "Short name, at most 20 characters.")
        .AddColumn("type", "string", "type", "sales or purchase.");

    // The vat variable becomes the ContainerObject of VATCodeDefinitionPercentages below.
    result.Add(vat);

    // Percentages of a VAT code. The account_ columns flatten the nested accounts/account/...
    // paths into flat column names; for example, accounts/account/dim1 becomes account_dim1. The
    // prefix keeps the names distinct: this definition already has a percentage column at path
    // percentage, so the one at accounts/account/percentage is named account_percentage. Each row
    // has one set of account_ columns, and account_id carries the number of that account line.
    result.Add(new global::App.Discretion.EntityDefinition(
                MastersGroup,
                "VATCodeDefinitionPercentages",
                "percentage",
                "",
                "{res:fenladex_twinfield_write_vat_code_percentages}",
                "Percentages of a VAT code from a date, attached to a row of VATCodeDefinitions, each with the account its VAT is booked to.")
        { ContainerObject = vat }
            .AddColumn("date", "datetime", "date", "First day the percentage applies.")
            .AddColumn("percentage", "decimal", "percentage", "Percentage.")
            .AddColumn("name", "string", "name", "Name.")
            .AddColumn("shortname", "string", "shortname", "Short name.")
            .AddColumn("account_id", "int32", "accounts/account/@id", "Number of the account line.")
            .AddColumn("account_dim1", "string", "accounts/account/dim1", "General ledger account the VAT is booked to.")
            .AddColumn("account_groupcountry", "string", "accounts/account/groupcountry", "Country of the VAT group.")
            .AddColumn("account_group", "string", "accounts/account/group", "VAT group of the declaration.")
            .AddColumn("account_percentage", "decimal", "accounts/account/percentage", "Share of the VAT booked to this account.")
            .AddColumn("account_linetype", "string", "accounts/account/linetype", "vat or detail."));

    // Currency header. Its paths are plain names, ContainerReferencePath code points at its own
    // code column, and RepeatingMemberName is "currencies". ChildElementName "rates" pairs with
    // the element name "rate" of CurrencyDefinitionRates.
    var currency = new global::App.Discretion.EntityDefinition(
                "Masters",
                "CurrencyDefinitions",
                "currency",
                "office",
                "{res:fenladex_twinfield_write_currencies}",
                "Currencies to create or change, with their exchange rates in CurrencyDefinitionRates through insert ... identified by and insert ... attach to. Read them through Currencies.")
        { RepeatingMemberName = "currencies", ChildElementName = "rates", ContainerReferencePath = "code" }
        .AddColumn("status", "string", "@status", "active or deleted.")
        .AddColumn("code", "string", "code", "Currency code.")
        .AddColumn("name", "string", "name", "Name.")
        .AddColumn("shortname", "string", "shortname", "Short name or symbol.");

    // The currency variable becomes the ContainerObject of CurrencyDefinitionRates below.
    result.Add(currency);

    // Exchange rates of a currency. Each rate row has its own @status attribute, so a single rate
    // can be marked deleted independently of the currency row. startdate gives the first day on
    // which the rate applies.
    result.Add(new global::App.Discretion.EntityDefinition(
                MastersGroup,
                "CurrencyDefinitionRates",
                "rate",
                "",
                "{res:fenladex_twinfield_write_currency_rates}",
                "Exchange rates of a currency from a date, attached to a row of CurrencyDefinitions.")
        { ContainerObject = currency }
            .AddColumn("status", "string", "@status", "active or deleted.")
            .AddColumn("startdate", "datetime", "startdate", "First day the rate applies.")
            .AddColumn("rate", "decimal", "rate", "Rate against the base currency."));

    // Header of a project rate, keyed by its code column through ContainerReferencePath.
    // ChildElementName "ratechanges" pairs with the element name "ratechange" of the line table.
    // The meaning of unit depends on type, as its text says. For type time it counts minutes, so a
    // unit of 60 makes one unit equal an hour. For type quantity it counts units per quantity.
    var projectrate = new global::App.Discretion.EntityDefinition(
                "Masters",
                "ProjectRateDefinitions",
                "projectrate",
                "office",
                "{res:fenladex_twinfield_write_project_rates}",
                "Rates of time and quantities to create or change; a new rate needs at least one rate change in ProjectRateDefinitionChanges, through insert ... identified by and insert ... attach to. status deleted deletes a rate. Read them through ProjectRateSettings and ProjectRateChanges.")
        { ChildElementName = "ratechanges", ContainerReferencePath = "code" }
        .AddColumn("status", "string", "@status", "active or deleted.")
        .AddColumn("code", "string", "code", "Rate code.")
        .AddColumn("name", "string", "name", "Name, at most 40 characters.")
        .AddColumn("shortname", "string", "shortname", "Short name, at most 20 characters.")
        .AddColumn("type", "string", "type", "time or quantity.")
        .AddColumn("unit", "int32", "unit", "Minutes per unit of time, or units per quantity.")
        .AddColumn("currency", "string", "currency", "Currency code.");

    // The projectrate variable becomes the ContainerObject of ProjectRateDefinitionChanges below.
    result.Add(projectrate);

    // Rate changes of a project rate. Each row covers the period from begindate to enddate and
    // holds both an internal and an external rate. Its id and status are read as attributes.
    result.Add(new global::App.Discretion.EntityDefinition(
                MastersGroup,
                "ProjectRateDefinitionChanges",
                "ratechange",
                "",
                "{res:fenladex_twinfield_write_project_rate_changes}",
                "Internal and external rates of a project rate for a period, attached to a row of ProjectRateDefinitions.")
        { ContainerObject = projectrate }
            .AddColumn("id", "int32", "@id", "Number of the rate change.")
            .AddColumn("status", "string", "@status", "active or deleted.")
            .AddColumn("begindate", "datetime", "begindate", "First day.")
            .AddColumn("enddate", "datetime", "enddate", "Last day.")
            .AddColumn("internalrate", "decimal", "internalrate", "Internal rate.")
            .AddColumn("externalrate", "decimal", "externalrate", "External rate."));

    // Dimension group header, keyed by code. ChildElementName "dimensions" pairs with the element
    // name "dimension" of DimensionGroupDefinitionMembers.
    var dimensiongroup = new global::App.Discretion.EntityDefinition(
                "Masters",
                "DimensionGroupDefinitions",
                "dimensiongroup",
                "office",
                "{res:fenladex_twinfield_write_dimension_groups}",
                "Groups of dimensions to create or change, with their members in DimensionGroupDefinitionMembers through insert ... identified by and insert ... attach to. The members sent replace the members of the group. Read them through DimensionGroups.")
        { ChildElementName = "dimensions", ContainerReferencePath = "code" }
        .AddColumn("status", "string", "@status", "active or deleted.")
        .AddColumn("code", "string", "code", "Group code.")
        .AddColumn("name", "string", "name", "Name, at most 40 characters.")
        .AddColumn("shortname", "string", "shortname", "Short name, at most 20 characters.");

    // The dimensiongroup variable becomes the ContainerObject of DimensionGroupDefinitionMembers
    // below.
    result.Add(dimensiongroup);

    // Members of a dimension group. Each row has just two columns: a dimension type such as DEB
    // and a code of that type.
    result.Add(new global::App.Discretion.EntityDefinition(
                MastersGroup,
                "DimensionGroupDefinitionMembers",
                "dimension",
                "",
                "{res:fenladex_twinfield_write_dimension_group_members}",
                "Dimensions of a group, attached to a row of DimensionGroupDefinitions.")
        { ContainerObject = dimensiongroup }
            .AddColumn("type", "string", "type", "Dimension type, such as DEB or PNL.")
            .AddColumn("code", "string", "code", "Dimension code."));

    // Dimension type definition, added directly because it has no line table and no other
    // definition refers to it. The address_label columns flatten address/label1 through
    // address/label6, in the same way the account_ columns do for VAT percentages. Its code is
    // limited to the eight types listed in the column text.
    result.Add(new global::App.Discretion.EntityDefinition(
                "Masters",
                "DimensionTypeDefinitions",
                "dimensiontype",
                "office",
                "{res:fenladex_twinfield_write_dimension_types}",
                "Changes of a dimension type, such as its name, code mask or address labels. Twinfield offers no create or delete of a type; an insert changes the type of that code. Read them through DimensionTypes.")
        { ContainerReferencePath = "code" }
        .AddColumn("code", "string", "code", "Dimension type: BAS, PNL, DEB, CRD, KPL, AST, PRJ or ACT.")
        .AddColumn("name", "string", "name", "Name, at most 40 characters.")
        .AddColumn("mask", "string", "mask", "Mask the codes of the type must match, such as 1[0-9][0-9][0-9].")
        .AddColumn("address_label1", "string", "address/label1", "Label of address field 1.")
        .AddColumn("address_label2", "string", "address/label2", "Label of address field 2.")
        .AddColumn("address_label3", "string", "address/label3", "Label of address field 3.")
        .AddColumn("address_label4", "string", "address/label4", "Label of address field 4.")
        .AddColumn("address_label5", "string", "address/label5", "Label of address field 5.")
        .AddColumn("address_label6", "string", "address/label6", "Label of address field 6."));

    // Depreciation method definition, also without a line table. The two IgnoredMemberPrefixes are
    // exactly the first path segments of its nested columns. The pnl_ prefix exists because
    // depreciation and reconciliation are already used as column names for the balanceaccounts
    // paths. For example, profitlossaccounts/depreciation is named pnl_depreciation so that it
    // stays distinct from the depreciation column at balanceaccounts/depreciation.
    result.Add(new global::App.Discretion.EntityDefinition(
                "Masters",
                "AssetMethodDefinitions",
                "assetmethod",
                "office",
                "{res:fenladex_twinfield_write_asset_methods}",
                "Depreciation methods of fixed assets to create or change. Read them through AssetMethods.")
        { ContainerReferencePath = "code", IgnoredMemberPrefixes = new[] { "balanceaccounts", "profitlossaccounts" } }
        .AddColumn("status", "string", "@status", "active or deleted.")
        .AddColumn("code", "string", "code", "Method code.")
        .AddColumn("name", "string", "name", "Name.")
        .AddColumn("shortname", "string", "shortname", "Short name.")
        .AddColumn("calcmethod", "string", "calcmethod", "none, linear, linearpercentage or reducebalance.")
        .AddColumn("nrofperiods", "int32", "nrofperiods", "Number of periods of depreciation.")
        .AddColumn("percentage", "decimal", "percentage", "Percentage of depreciation.")
        .AddColumn("depreciatereconciliation", "string", "depreciatereconciliation", "Whether to depreciate from the purchase or from the reconciliation.")
        .AddColumn("purchasevaluegroup", "string", "balanceaccounts/purchasevaluegroup", "Group of the purchase value accounts.")
        .AddColumn("purchasevalue", "string", "balanceaccounts/purchasevalue", "Balance account of the purchase value.")
        .AddColumn("depreciationgroup", "string", "balanceaccounts/depreciationgroup", "Group of the depreciation accounts.")
        .AddColumn("depreciation", "string", "balanceaccounts/depreciation", "Balance account of the depreciation.")
        .AddColumn("assetstoactivate", "string", "balanceaccounts/assetstoactivate", "Balance account of assets to activate.")
        .AddColumn("reconciliation", "string", "balanceaccounts/reconciliation", "Balance account of the reconciliation.")
        .AddColumn("tobeinvoiced", "string", "balanceaccounts/tobeinvoiced", "Balance account of assets to be invoiced.")
        .AddColumn("pnl_depreciation", "string", "profitlossaccounts/depreciation", "Profit and loss account of the depreciation.")
        .AddColumn("pnl_sales", "string", "profitlossaccounts/sales", "Profit and loss account of a sale.")
        .AddColumn("pnl_reconciliation", "string", "profitlossaccounts/reconciliation", "Profit and loss account of the reconciliation."));

    // User definition. It is the only definition here whose office path is office/default. The
    // deletereason_ columns flatten deletereason/code and deletereason/comment. According to the
    // column texts, these columns are used together with status deleted.
    result.Add(new global::App.Discretion.EntityDefinition(
                "Masters",
                "UserDefinitions",
                "user",
                "office/default",
                "{res:fenladex_twinfield_write_users}",
                "Users of the organisation to create or change; a user is a paid seat. status deleted, with deletereason_code, deletes one. A password is never set through this table: Twinfield invites the user by e-mail. Read them through Users and UserSettings.")
        { ContainerReferencePath = "code" }
        .AddColumn("status", "string", "@status", "active or deleted.")
        .AddColumn("code", "string", "code", "User code.")
        .AddColumn("name", "string", "name", "Name, at most 40 characters.")
        .AddColumn("shortname", "string", "shortname", "Short name, at most 20 characters.")
        .AddColumn("type", "string", "type", "accountant, accountantcustomer or regular.")
        .AddColumn("culture", "string", "culture", "Language and region, such as nl-NL.")
        .AddColumn("email", "string", "email", "E-mail address, at most 128 characters.")
        .AddColumn("role", "string", "role", "Role, from Roles.")
        .AddColumn("freetext1", "string", "freetext1", "Free text 1.")
        .AddColumn("freetext2", "string", "freetext2", "Free text 2.")
        .AddColumn("freetext3", "string", "freetext3", "Free text 3.")
        .AddColumn("deletereason_code", "string", "deletereason/code", "On deletion: product, servicenew, pricingnew, changetwfsubscription, defaulting or nolongeroperative.")
        .AddColumn("deletereason_comment", "string", "deletereason/comment", "On deletion: comment, at most 1000 characters."));

    #endregion

    #region Electronic bank statements

    // Electronic bank statement header. All its paths are plain names, and ContainerReferencePath
    // statementnumber is the path of its own statementnumber column. ChildElementName
    // "transactions" pairs with the element name "transaction" of BankStatementLines. This is the
    // same element name that the Transactions header uses for its own rows. As the code column
    // text says, the bank can be given as a bank book code, an IBAN or an account number.
    // RepeatingMemberName is "statements".
    var statement = new global::App.Discretion.EntityDefinition(
                "Transactions",
                "BankStatements",
                "statement",
                "office",
                "{res:fenladex_twinfield_write_bank_statements}",
                "Electronic bank statements to import, with their lines in BankStatementLines through insert ... identified by and insert ... attach to. Twinfield takes a statement once and never changes it. Read them through BankStatementsByStatementDate.")
        { RepeatingMemberName = "statements", ChildElementName = "transactions", InputIdentificationRequired = true, ContainerReferencePath = "statementnumber", InputAllowed = true }
            .AddColumn("target", "string", "@target", "electronicstatements, the default.")
            .AddColumn("code", "string", "code", "Bank book; or give iban or account.")
            .AddColumn("iban", "string", "iban", "IBAN of the bank account.")
            .AddColumn("account", "string", "account", "Bank account number.")
            .AddColumn("date", "datetime", "date", "Statement date.")
            .AddColumn("currency", "string", "currency", "Currency code.")
            .AddColumn("statementnumber", "int32", "statementnumber", "Statement number; the last plus one when empty.")
            .AddColumn("startvalue", "decimal", "startvalue", "Opening balance.")
            .AddColumn("closevalue", "decimal", "closevalue", "Closing balance.")
            .AddColumn("sortcode", "string", "sortcode", "Sort code.");

    // Stores electronicstatements as the default for target, the only value the column text names.
    // It matches how destiny and status are given defaults on Transactions and SalesInvoices.
    statement.DefaultValues["target"] = "electronicstatements";

    // Added after its default is set. The statement variable then becomes the ContainerObject of
    // BankStatementLines.
    result.Add(statement);

    // Lines of a bank statement, tied to the statement header through ContainerObject. The other
    // party of a line is identified by contraaccount or contraiban. The debitcredit column gives
    // the direction of the value.
    result.Add(new global::App.Discretion.EntityDefinition(
                TransactionsGroup,
                "BankStatementLines",
                "transaction",
                "",
                "{res:fenladex_twinfield_write_bank_statement_lines}",
                "Lines of an electronic bank statement, attached to a row of BankStatements.")
        { ContainerObject = statement }
            .AddColumn("contraaccount", "string", "contraaccount", "Account number of the other party.")
            .AddColumn("contraiban", "string", "contraiban", "IBAN of the other party.")
            .AddColumn("type", "string", "type", "Transaction type of the bank, at most 4 characters.")
            .AddColumn("reference", "string", "reference", "Reference, at most 40 characters.")
            .AddColumn("debitcredit", "string", "debitcredit", "debit or credit.")
            .AddColumn("value", "decimal", "value", "Amount.")
            .AddColumn("description", "string", "description", "Description, at most 500 characters.")
            .AddColumn("endtoendid", "string", "endtoendid", "End-to-end id of the payment.")
            .AddColumn("returnreason", "string", "returnreason", "Reason of a return."));

    #endregion

    #region Time and expenses

    // Header of a time and quantity entry. It is the only definition here that sets
    // ChildElementName without also setting ContainerReferencePath. Like the other input headers,
    // its columns sit under header/, and RepeatingMemberName is "teqs". prj1 and prj2 hold the
    // project and the activity.
    var teq = new global::App.Discretion.EntityDefinition(
                "Transactions",
                "TimeEntries",
                "teq",
                "header/office",
                "{res:fenladex_twinfield_write_time_entries}",
                "Time and quantity entries of a user on a project, with their lines in TimeEntryLines through insert ... identified by and insert ... attach to. Read them through TimeAndExpensesDetails.")
        { RepeatingMemberName = "teqs", ChildElementName = "lines", InputIdentificationRequired = true }
            .AddColumn("code", "string", "header/code", "Transaction type: DIRECT, INDIRECT or PERSONAL.")
            .AddColumn("user", "string", "header/user", "User the entry is of.")
            .AddColumn("date", "datetime", "header/date", "Date.")
            .AddColumn("prj1", "string", "header/prj1", "Project.")
            .AddColumn("prj2", "string", "header/prj2", "Activity.");

    // The teq variable becomes the ContainerObject of TimeEntryLines below.
    result.Add(teq);

    // Lines of a time entry, where @type chooses which columns apply. A TIME line uses duration,
    // billable and ratecode; for example, 90 minutes of work is a duration of 90. A QUANTITY line
    // uses the columns suffixed with 1, namely value1, ratecode1, currency1 and billable1, which
    // are the quantity counterparts of the TIME columns.
    result.Add(new global::App.Discretion.EntityDefinition(
                TransactionsGroup,
                "TimeEntryLines",
                "line",
                "",
                "{res:fenladex_twinfield_write_time_entry_lines}",
                "Lines of a time and quantity entry, attached to a row of TimeEntries: a line of type TIME with a duration, or of type QUANTITY with a value.")
        { ContainerObject = teq }
            .AddColumn("type", "string", "@type", "TIME or QUANTITY.")
            .AddColumn("id", "int32", "@id", "Line number.")
            .AddColumn("duration", "int32", "duration", "TIME: duration in minutes.")
            .AddColumn("description", "string", "description", "Description.")
            .AddColumn("billable", "boolean", "billable", "TIME: whether the time is billable.")
            .AddColumn("ratecode", "string", "ratecode", "TIME: rate, from ProjectRates.")
            .AddColumn("value1", "decimal", "value1", "QUANTITY: quantity.")
            .AddColumn("ratecode1", "string", "ratecode1", "QUANTITY: rate, from ProjectRates.")
            .AddColumn("currency1", "string", "currency1", "QUANTITY: currency.")
            .AddColumn("billable1", "boolean", "billable1", "QUANTITY: whether the quantity is billable."));

    #endregion

    // Keys the 21 definitions added above by their Name and compares keys with
    // StringComparer.OrdinalIgnoreCase, so a lookup in any casing finds the entry. ToDictionary
    // throws ArgumentException on a duplicate key. Two definitions whose names match, or differ
    // only in case, would therefore make every call of this method fail.
    return result.ToDictionary(o => o.Name, StringComparer.OrdinalIgnoreCase);
    }
}

/*
 * Builds the fixed list of procedures that the Twinfield provider offers. Each procedure is
 * registered by CreateWebServiceFunction into one PredefinedPackageFunctions collection, which
 * CreateFunctions returns. Every entry bundles a name, a short and a long description, a lambda
 * that runs when the procedure is called, and its parameter definitions. The lambdas read
 * parameter values by name from the function object and hand them to one of three routes.
 * CallService takes a service and method name plus name/value pairs, ProcessXml takes an XElement
 * request, and CallWebService takes an asmx path or, for pay runs, only a method and field name.
 * Where an office is sent, it comes from the connection through OfficeCode, not from a parameter.
 */
using System;
using System.Xml.Linq;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider
  : Draritix.Data.Providers.Soap.SoapWithOAuthProvider
{
  /// <summary>
  /// Builds the table of procedures this provider offers. Each entry pairs a name, a short and a
  /// long description, the call it makes, and its parameters. Required parameters are marked true.
  /// Optional ones are read with String or SoapDateTime, so an absent one comes through as null and
  /// can take a default with ??.
  /// </summary>
  private static PredefinedPackageFunctions CreateFunctions(
    Draritix.Basics.GlobalState globalState,
    Draritix.Basics.ExecutionOptions options)
  {
    // Every CreateWebServiceFunction below adds to this one collection, which is returned at the
    // end.
    var packageFunctions = new Draritix.Data.PredefinedPackageFunctions();

    // Takes no year: the service always adds the year after the last one, so creating two years
    // means two calls.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "create_year", "Creates the next financial year.",
      "Twinfield adds the year after the last one; call it again for every further year. " +
      "With number_of_periods absent the year has 12 periods.",
      function =>
      {
        // The service gets the period count as a string. "12" stands in only when the parameter is
        // absent, and a given value is passed through unchecked.
        function.Provider.CallService(function, "PeriodService", "CreateYear", ("NumberOfPeriods",
          function.String("number_of_periods") ?? "12"));
      },
      CreateParameter(globalState, options, "number_of_periods", false, "Number of periods of the year; 12 when absent."));

    // The period procedures start here, all on PeriodService. The lambda fetches each value by
    // parameter name, so the declared order of year then period_number need not match the order of
    // the pairs passed to the service.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "open_period", "Opens a closed period.",
      "Transactions can be entered in the period again.",
      function =>
      {
        // Both values are read with Value and both are declared required, so there is no fallback.
        // The pair names PeriodNumber and Year are separate from the snake_case parameter names
        // the caller supplies.
        function.Provider.CallService(function, "PeriodService", "OpenPeriod", ("PeriodNumber", function.Value("period_number")), ("Year", function.Value("year")));
      },
      CreateParameter(globalState, options, "year", true, "The year."),
      CreateParameter(globalState, options, "period_number", true, "The period."));

    // Mirrors open_period: same service, same required year and period_number. Only the method
    // name differs.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "close_period", "Closes a period.",
      "No transactions can be entered in the period anymore.",
      function =>
      {
        // Like the other PeriodService calls here, the request carries only year and period_number
        // and no office value.
        function.Provider.CallService(function, "PeriodService", "ClosePeriod", ("PeriodNumber", function.Value("period_number")), ("Year", function.Value("year")));
      },
      CreateParameter(globalState, options, "year", true, "The year."),
      CreateParameter(globalState, options, "period_number", true, "The period."));

    // Adds a third parameter for the new name, declared with CreateCharacterParameter because it
    // is text, while year and period stay plain parameters.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "change_period_name", "Renames a period.",
      "Changes the name of one period of a year.",
      function =>
      {
        // All three values go to ChangeName with no fallback, so the caller must supply each of
        // them.
        function.Provider.CallService(function, "PeriodService", "ChangeName", ("Name", function.Value("name")), ("PeriodNumber", function.Value("period_number")), ("Year", function.Value("year")));
      },
      CreateParameter(globalState, options, "year", true, "The year."),
      CreateParameter(globalState, options, "period_number", true, "The period."),
      CreateCharacterParameter(globalState, options, "name", true, "The new name."));

    // The end date is declared with CreateDateTimeParameter, which matches the SoapDateTime read
    // inside the lambda.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "change_period_end_date", "Changes the end date of a period.",
      "Changes the last day of one period of a year.",
      function =>
      {
        // end_date is read with SoapDateTime even though it is required, while year and period use
        // Value. The date is passed on as SoapDateTime returns it, with no ?? default.
        function.Provider.CallService(function, "PeriodService", "ChangeEndDate", ("EndDate", function.SoapDateTime("end_date")), ("PeriodNumber", function.Value("period_number")), ("Year", function.Value("year")));
      },
      CreateParameter(globalState, options, "year", true, "The year."),
      CreateParameter(globalState, options, "period_number", true, "The period."),
      CreateDateTimeParameter(globalState, options, "end_date", true, "The new end date."));

    // The year is the only parameter. Per the long description, a year that still has transactions
    // is not deleted, so the outcome depends on the data as well as on the input.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "delete_year", "Deletes a financial year.",
      "Twinfield deletes only a year without transactions.",
      function =>
      {
        // Only the year is sent; no period or office value goes with it.
        function.Provider.CallService(function, "PeriodService", "DeleteYear", ("Year", function.Value("year")));
      },
      CreateParameter(globalState, options, "year", true, "The year."));

    // Unlike create_year, which only appends the next year, this sets both the first year and the
    // period count in one call.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "reset_years", "Resets the financial years of an office without transactions.",
      "Removes the years and starts again with new_year of new_number_of_periods periods.",
      function =>
      {
        // The period count here is required and has no "12" fallback as in create_year. Both
        // values go through Value unchanged.
        function.Provider.CallService(function, "PeriodService", "ResetYears", ("NewNumberOfPeriods", function.Value("new_number_of_periods")), ("NewYear", function.Value("new_year")));
      },
      CreateParameter(globalState, options, "new_year", true, "The first year."),
      CreateParameter(globalState, options, "new_number_of_periods", true, "Number of periods of a year."));

    // The transaction procedures switch from service calls to XML requests. Post and delete each
    // build a transaction element: its action attribute names the operation, and its office, code
    // and number children name the transaction.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "post_transaction", "Posts a provisional transaction.",
      "Only a provisional transaction can be posted; it is final afterwards.",
      function =>
      {
        // Posting goes through the XML route, not the period service. The office element comes
        // from the connection's office code, not from a parameter, so the transaction is looked up
        // in the current office only.
        function.Provider.ProcessXml(function, new System.Xml.Linq.XElement(
          "transaction",
          new System.Xml.Linq.XAttribute("action", "post"),
          new System.Xml.Linq.XElement(OfficeColumn, function.OfficeCode()),
          new System.Xml.Linq.XElement("code", function.Value("code")),
          new System.Xml.Linq.XElement("number", function.Value("number"))));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Transaction type (daybook)."),
      CreateParameter(globalState, options, "number", true, "Transaction number."));

    // Same request shape as post_transaction plus a reason attribute. An absent reason falls back
    // to DefaultDeletionReason instead of leaving the attribute out.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "delete_transaction", "Deletes a provisional transaction.",
      "Only a provisional transaction can be deleted; it is listed in DeletedTransactions afterwards with the reason given.",
      function =>
      {
        // Like posting, this acts on the transaction given by office, code and number, all in
        // child elements. The action and reason go in attributes.
        function.Provider.ProcessXml(function, new System.Xml.Linq.XElement(
          "transaction",
          new System.Xml.Linq.XAttribute("action", "delete"),
          new System.Xml.Linq.XAttribute("reason", function.String("reason") ?? DefaultDeletionReason),
          new System.Xml.Linq.XElement(OfficeColumn, function.OfficeCode()),
          new System.Xml.Linq.XElement("code", function.Value("code")),
          new System.Xml.Linq.XElement("number", function.Value("number"))));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Transaction type (daybook)."),
      CreateParameter(globalState, options, "number", true, "Transaction number."),
      CreateCharacterParameter(globalState, options, "reason", false, "Reason of the deletion."));

    // Builds a reverse element rather than a transaction element. reverse_in_next_period becomes
    // the literal text "true" or "false". "True" in any case, or exactly "1", gives "true".
    // Absent, "0", "yes" or "1 " with a trailing space all give "false", because null fails both
    // the case-insensitive compare and the == "1" test.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "reverse_transaction", "Reverses a final journal transaction.",
      "Twinfield creates and posts a reversal of the transaction as final.",
      function =>
      {
        // The original transaction is named in its own element, apart from the settings. The
        // action "postfinal" makes the reversal final at once, not provisional.
        function.Provider.ProcessXml(function, new System.Xml.Linq.XElement(
          "reverse",
          new System.Xml.Linq.XAttribute("action", "postfinal"),
          new System.Xml.Linq.XElement(
            "original",
            new System.Xml.Linq.XElement(OfficeColumn, function.OfficeCode()),
            new System.Xml.Linq.XElement("code", function.Value("code")),
            new System.Xml.Linq.XElement("number", function.Value("number"))),
          new System.Xml.Linq.XElement(
            "settings",
            new System.Xml.Linq.XElement("reverseinnextperiod",
              string.Equals(function.String("reverse_in_next_period"), "true", System.StringComparison.OrdinalIgnoreCase)
                || function.String("reverse_in_next_period") == "1" ? "true" : "false"))));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Transaction type (daybook)."),
      CreateParameter(globalState, options, "number", true, "Transaction number."),
      CreateCharacterParameter(globalState, options, "reverse_in_next_period", false, "true to book the reversal in the next period; in the period of the original when absent."));

    // An article is removed through the article XML: a header with status deleted, plus the office
    // and code children. Per the long description, an article in use is hidden rather than
    // deleted, so a successful call does not mean it is gone.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "delete_article", "Deletes an article.",
      "Twinfield hides an article which is in use instead of deleting it.",
      function =>
      {
        // Deletion is asked for through the status attribute on the header, not through an action
        // attribute as for transactions.
        function.Provider.ProcessXml(function, new System.Xml.Linq.XElement(
          "article",
          new System.Xml.Linq.XElement("header",
            new System.Xml.Linq.XAttribute("status", "deleted"),
            new System.Xml.Linq.XElement(OfficeColumn, function.OfficeCode()),
            new System.Xml.Linq.XElement("code", function.Value("code")))));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Article code."));

    // Matching passes the single element built by CreateMatchingWebServiceCall straight to
    // ProcessXml. Following the format in the description, A:1:1;B:2:1 names two whole lines,
    // while A:1:1:50.00;B:2:1 would match only 50.00 of the first. match_date is optional and, per
    // its help text, means today when absent.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "match_lines", "Matches transaction lines.",
      "Matches the lines given in one match set, such as an invoice and its payment. " +
      "lines is a list separated by semicolons of code:number:line, with :value appended for a partial match. " +
      "Twinfield refuses lines which are proposed for a payment run.",
      function =>
      {
        // The XML for the match is built from match_code, match_date and the lines text, in
        // code:number:line with an optional :value, separated by semicolons.
        function.Provider.ProcessXml(function, CreateMatchingWebServiceCall(function));
      },
      CreateCharacterParameter(globalState, options, "match_code", true,
        "Kind of match: 070 general ledger, 170 customers, 270 suppliers, 370 projects."),
      CreateDateTimeParameter(globalState, options, "match_date", false, "Date of the match; today when absent."),
      CreateCharacterParameter(globalState, options, "lines", true, "Lines to match: code:number:line[:value], separated by semicolons."));

    // undo_match names the match by dimension type, dimension code and match number, all required,
    // instead of by transaction lines as match_lines does.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "undo_match", "Undoes a match.",
      "Removes one match of a dimension.",
      function =>
      {
        // This uses the older asmx service and passes the office explicitly, unlike the
        // PeriodService calls, which send no office of their own.
        function.Provider.CallWebService(function, "webservices/matching.asmx", "UndoMatch",
          (OfficeColumn, function.OfficeCode()),
          ("dimensionType", function.Value("dimension_type")),
          ("dimension", function.Value("dimension")),
          ("matchNumber", function.Value("match_number")));
      },
      CreateCharacterParameter(globalState, options, "dimension_type", true, "Dimension type, such as DEB or CRD."),
      CreateCharacterParameter(globalState, options, "dimension", true, "Dimension code."),
      CreateParameter(globalState, options, "match_number", true, "Match number."));

    // Blocked amounts act on one transaction line, named by code, number and line_id. All four
    // parameters are required, including the amount.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "register_blocked_amount", "Blocks an amount of a transaction line for payment.",
      "The amount is kept out of pay and collect runs.",
      function =>
      {
        // CompanyCode is filled with the office code of the connection. Code, line and number
        // together name one line, and the amount is passed through as given.
        function.Provider.CallService(function, "TransactionBlockedValueService", "RegisterBlockedAmountForTransaction",
          ("BlockedValue", function.Value("blocked_value")),
          ("CompanyCode", function.OfficeCode()),
          ("TransactionCode", function.Value("code")),
          ("TransactionLineId", function.Value("line_id")),
          ("TransactionNumber", function.Value("number")));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Transaction type (daybook)."),
      CreateParameter(globalState, options, "number", true, "Transaction number."),
      CreateParameter(globalState, options, "line_id", true, "Line of the transaction."),
      CreateParameter(globalState, options, "blocked_value", true, "Amount to block."));

    // Declares the same three line parameters as register_blocked_amount but no blocked_value.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "unregister_blocked_amount", "Releases a blocked amount of a transaction line.",
      "The amount takes part in pay and collect runs again.",
      function =>
      {
        // Names the line just as the register call does, but with no amount, so all that is
        // blocked on the line is released.
        function.Provider.CallService(function, "TransactionBlockedValueService", "UnregisterBlockedAmountForTransaction",
          ("CompanyCode", function.OfficeCode()),
          ("TransactionCode", function.Value("code")),
          ("TransactionLineId", function.Value("line_id")),
          ("TransactionNumber", function.Value("number")));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Transaction type (daybook)."),
      CreateParameter(globalState, options, "number", true, "Transaction number."),
      CreateParameter(globalState, options, "line_id", true, "Line of the transaction."));

    // send_document takes a document id and a gateway code and type. No office is sent with it.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "send_document", "Sends a document through a gateway.",
      "Sends a document of Twinfield, such as an invoice or a reminder, to its recipient through the gateway given. Sends mail or a message outside Twinfield.",
      function =>
      {
        // All three values are required. The gateway type is not derived from the gateway code, so
        // the caller must pass a pair that matches.
        function.Provider.CallService(function, "DocumentService", "SendDocument",
          ("DocumentId", function.Value("document_id")),
          ("GatewayCode", function.Value("gateway_code")),
          ("GatewayType", function.Value("gateway_type")));
      },
      CreateParameter(globalState, options, "document_id", true, "The document."),
      CreateCharacterParameter(globalState, options, "gateway_code", true, "The gateway, from Gateways."),
      CreateCharacterParameter(globalState, options, "gateway_type", true, "Type of the gateway."));

    // The declaration procedures start here. All call webservices/declarations.asmx with a
    // documentId field filled from document_id.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "set_declaration_to_sent", "Marks a declaration as sent.",
      "Changes the state of a tax return in Twinfield.",
      function =>
      {
        // The three declaration state calls differ only in the method name. Only the rejection
        // takes a second value.
        function.Provider.CallWebService(function, "webservices/declarations.asmx", "SetToSent",
          ("documentId", function.Value("document_id")));
      },
      CreateParameter(globalState, options, "document_id", true, "The declaration, from Declarations."));

    // Same single required document_id as set_declaration_to_sent.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "set_declaration_to_approved", "Marks a declaration as approved.",
      "Changes the state of a tax return in Twinfield.",
      function =>
      {
        // As in the other declaration calls, no office value is passed, so the id alone names the
        // declaration.
        function.Provider.CallWebService(function, "webservices/declarations.asmx", "SetToApproved",
          ("documentId", function.Value("document_id")));
      },
      CreateParameter(globalState, options, "document_id", true, "The declaration, from Declarations."));

    // reason is optional and read with String, so an absent reason reaches the service as null.
    // Unlike delete_transaction, there is no default reason.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "set_declaration_to_rejected", "Marks a declaration as rejected.",
      "Changes the state of a tax return in Twinfield.",
      function =>
      {
        // The field names here are camelCase, as in the other asmx calls, while the service calls
        // in this method use PascalCase names.
        function.Provider.CallWebService(function, "webservices/declarations.asmx", "SetToRejected",
          ("documentId", function.Value("document_id")),
          ("reason", function.String("reason")));
      },
      CreateParameter(globalState, options, "document_id", true, "The declaration, from Declarations."),
      CreateCharacterParameter(globalState, options, "reason", false, "Reason of the rejection."));

    // The hierarchy procedures (hide, delete, save, bind and unbind) all go to
    // webservices/hierarchies.asmx.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "hide_hierarchy", "Hides a hierarchy.",
      "The hierarchy is no longer offered for use.",
      function =>
      {
        // Hide and Delete take the same single code. Hiding keeps the hierarchy.
        function.Provider.CallWebService(function, "webservices/hierarchies.asmx", "Hide",
          ("hierarchyCode", function.Value("hierarchy_code")));
      },
      CreateCharacterParameter(globalState, options, "hierarchy_code", true, "The hierarchy."));

    // Same call shape as hide_hierarchy; only the method name Delete differs.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "delete_hierarchy", "Deletes a hierarchy.",
      "Present in the service, not in the documentation of Twinfield.",
      function =>
      {
        // hierarchy_code is the only value sent. No office is passed here, unlike Bind and Unbind.
        function.Provider.CallWebService(function, "webservices/hierarchies.asmx", "Delete",
          ("hierarchyCode", function.Value("hierarchy_code")));
      },
      CreateCharacterParameter(globalState, options, "hierarchy_code", true, "The hierarchy."));

    // Bank and cash books each use their own service. create_bank_book requires iban and the
    // general ledger account. bic, account_name and country are optional and are used only to
    // build the bank account.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "create_bank_book", "Creates a bank book.",
      "A bank book with its bank account and the general ledger account it books to.",
      function =>
      {
        // The bank account is built from iban, bic, account_name and country and sent as one
        // structured parameter. Optional values left out reach CreateBankAccount as null.
        function.Provider.CallService(function, "BankBookService", "CreateBankBook",
          ("Code", function.Value("code")),
          ("BankAccount", new BankAccountParameter(CreateBankAccount(function))),
          ("GeneralLedgerAccount", function.Value("general_ledger_account")),
          ("Name", function.Value("name")),
          ("ShortName", function.String("short_name")));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Code of the bank book."),
      CreateCharacterParameter(globalState, options, "name", true, "Name."),
      CreateCharacterParameter(globalState, options, "short_name", false, "Short name."),
      CreateCharacterParameter(globalState, options, "general_ledger_account", true, "Balance account of the bank."),
      CreateCharacterParameter(globalState, options, "iban", true, "IBAN of the bank account."),
      CreateCharacterParameter(globalState, options, "bic", false, "BIC of the bank."),
      CreateCharacterParameter(globalState, options, "account_name", false, "Name of the holder of the bank account."),
      CreateCharacterParameter(globalState, options, "country", false, "ISO country code of the bank account."));

    // Renaming takes the book code and the new name, both required.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "change_bank_book_name", "Renames a bank book.",
      "Changes the name of a bank book.",
      function =>
      {
        // Only Code and Name are passed: Code picks the book and Name is the new name. short_name
        // is not sent.
        function.Provider.CallService(function, "BankBookService", "ChangeBankBookName",
          ("Code", function.Value("code")),
          ("Name", function.Value("name")));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Code of the bank book."),
      CreateCharacterParameter(globalState, options, "name", true, "New name."));

    // create_cash_book declares the bank book parameters without the bank account fields.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "create_cash_book", "Creates a cash book.",
      "A cash book with the general ledger account it books to.",
      function =>
      {
        // Same shape as the bank book call, without a bank account.
        function.Provider.CallService(function, "CashBookService", "CreateCashBook",
          ("Code", function.Value("code")),
          ("GeneralLedgerAccount", function.Value("general_ledger_account")),
          ("Name", function.Value("name")),
          ("ShortName", function.String("short_name")));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Code of the cash book."),
      CreateCharacterParameter(globalState, options, "name", true, "Name."),
      CreateCharacterParameter(globalState, options, "short_name", false, "Short name."),
      CreateCharacterParameter(globalState, options, "general_ledger_account", true, "Balance account of the cash."));

    // Mirrors change_bank_book_name, but on CashBookService.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "change_cash_book_name", "Renames a cash book.",
      "Changes the name of a cash book.",
      function =>
      {
        // Same two required pairs as the bank book rename; short_name is not sent here either.
        function.Provider.CallService(function, "CashBookService", "ChangeCashBookName",
          ("Code", function.Value("code")),
          ("Name", function.Value("name")));
      },
      CreateCharacterParameter(globalState, options, "code", true, "Code of the cash book."),
      CreateCharacterParameter(globalState, options, "name", true, "New name."));

    // Only hierarchy_code and name are required; description and touched are optional. Binding
    // needs node ids from HierarchyNodes, and per the description a new hierarchy gets its root
    // node here, so save_hierarchy comes before bind_accounts.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "save_hierarchy", "Creates a hierarchy, or renames one.",
      "A new hierarchy gets a root node of the same code and name; accounts are bound to a node " +
      "with bind_accounts on the node ids of HierarchyNodes.",
      function =>
      {
        // One Save serves both create and rename. Which one happens depends on the touched version
        // inside the XML that CreateHierarchyXml builds.
        function.Provider.CallWebService(function, "webservices/hierarchies.asmx", "Save",
          ("hierarchy", CreateHierarchyXml(function)));
      },
      CreateCharacterParameter(globalState, options, "hierarchy_code", true, "Code of the hierarchy."),
      CreateCharacterParameter(globalState, options, "name", true, "Name."),
      CreateCharacterParameter(globalState, options, "description", false, "Description."),
      CreateParameter(globalState, options, "touched", false,
        "Version of the hierarchy when changing one; 0 for a new one."));

    // accounts is one text value, for example T:8000:Debit;T:8010, which names two accounts with
    // the second having no balance type. CreateHierarchyAccountsXml turns it into the accounts
    // value.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "bind_accounts", "Binds accounts to a node of a hierarchy.",
      "accounts is a list separated by semicolons of type:code, with :balancetype appended (Balance, Debit or Credit).",
      function =>
      {
        // The node id comes from HierarchyNodes. The office is passed so the accounts are looked
        // up in the current office.
        function.Provider.CallWebService(function, "webservices/hierarchies.asmx", "Bind",
          ("node", function.Value("node_id")),
          (OfficeColumn, function.OfficeCode()),
          ("accounts", CreateHierarchyAccountsXml(function)));
      },
      CreateParameter(globalState, options, "node_id", true, "Id of the node, from HierarchyNodes."),
      CreateCharacterParameter(globalState, options, "accounts", true, "Accounts: type:code[:balancetype], separated by semicolons."));

    // Takes the same node_id and accounts parameters as bind_accounts, but its help describes
    // entries without a balance type.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "unbind_accounts", "Removes accounts from a node of a hierarchy.",
      "accounts is a list separated by semicolons of type:code.",
      function =>
      {
        // Uses the same CreateHierarchyAccountsXml helper as Bind, so both read the accounts text
        // the same way. Only the method name differs.
        function.Provider.CallWebService(function, "webservices/hierarchies.asmx", "Unbind",
          ("node", function.Value("node_id")),
          (OfficeColumn, function.OfficeCode()),
          ("accounts", CreateHierarchyAccountsXml(function)));
      },
      CreateParameter(globalState, options, "node_id", true, "Id of the node, from HierarchyNodes."),
      CreateCharacterParameter(globalState, options, "accounts", true, "Accounts: type:code, separated by semicolons."));

    // The descriptions set out the pay run order: create_pay_run, authorize_pay_run, post_pay_run,
    // create_pay_file, then finish_pay_run. Here only pay_type is required. payDate falls back to
    // DateTime.Today, the local date at midnight, and method falls back to Detailed. directRemove
    // is always the string "false", and an absent max_due_date goes as a NilValue instance rather
    // than null.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "create_pay_run", "Creates a pay or collect run.",
      "Proposes the open items due up to max_due_date for payment or collection. The run is then " +
      "authorised, posted and given its file with the other procedures; the file is made in Twinfield and sent to no bank by this driver.",
      function =>
      {
        // Only pay_type is required. Every other filter left absent goes as null, or as a default
        // where ?? gives one, so the run takes in as much as the service allows.
        function.Provider.CallWebService(function, "webservices/payandcollect.asmx", "CreateRun",
          (OfficeColumn, function.OfficeCode()),
          ("payType", function.Value("pay_type")),
          ("payDate", function.SoapDateTime("pay_date") ?? System.DateTime.Today),
          ("period", function.String("period")),
          ("method", function.String("method") ?? "Detailed"),
          ("directRemove", "false"),
          ("bankCode", function.String("bank_code")),
          ("dimensionFrom", function.String("dimension_from")),
          ("dimensionTo", function.String("dimension_to")),
          ("maxDuedate", function.SoapDateTime("max_due_date") ?? new NilValue()),
          ("invoiceNumber", function.String("invoice_number")),
          ("currency", function.String("currency")));
      },
      CreateCharacterParameter(globalState, options, "pay_type", true, "Payment type, from PaymentTypes."),
      CreateDateTimeParameter(globalState, options, "pay_date", false, "Date of payment; today when absent."),
      CreateCharacterParameter(globalState, options, "period", false, "Period of the run as YYYY/PP."),
      CreateCharacterParameter(globalState, options, "method", false, "Detailed (the default), Summarise or SummariseAndDeduct."),
      CreateCharacterParameter(globalState, options, "bank_code", false, "Bank book to pay from or collect to."),
      CreateCharacterParameter(globalState, options, "dimension_from", false, "First relation to include."),
      CreateCharacterParameter(globalState, options, "dimension_to", false, "Last relation to include."),
      CreateDateTimeParameter(globalState, options, "max_due_date", false, "Include items due up to this date."),
      CreateCharacterParameter(globalState, options, "invoice_number", false, "Only this invoice."),
      CreateCharacterParameter(globalState, options, "currency", false, "Only this currency."));

    // The run procedures after creation each declare pay_type and run_id, both required. Their
    // lambdas pass only a method name and a field name to CallWebService.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "authorize_pay_run", "Authorises a pay or collect run.",
      "Approves the proposal of the run.",
      function =>
      {
        // These run procedures each call CallWebService with a method name and the name of one
        // more field.
        function.Provider.CallWebService(function, "Authorize", "payType");
      },
      CreateCharacterParameter(globalState, options, "pay_type", true, "Payment type of the run."),
      CreateParameter(globalState, options, "run_id", true, "Id of the run, from PayAndCollectRuns."));

    // Same shape as authorize_pay_run. In the described order, the run is authorised before it is
    // posted.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "post_pay_run", "Posts a pay or collect run.",
      "Books the payments or collections of the run.",
      function =>
      {
        // Differs from the Authorize call only in the method name Post.
        function.Provider.CallWebService(function, "Post", "payType");
      },
      CreateCharacterParameter(globalState, options, "pay_type", true, "Payment type of the run."),
      CreateParameter(globalState, options, "run_id", true, "Id of the run."));

    // Comes after post_pay_run in the described sequence.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "create_pay_file", "Creates the payment file of a run.",
      "Twinfield makes the SEPA file of the run; this driver sends it to no bank.",
      function =>
      {
        // Passes the same payType field name as Authorize and Post.
        function.Provider.CallWebService(function, "CreateFile", "payType");
      },
      CreateCharacterParameter(globalState, options, "pay_type", true, "Payment type of the run."),
      CreateParameter(globalState, options, "run_id", true, "Id of the run."));

    // Last step of the run sequence, closing the run once its file exists. It declares the same
    // pay_type and run_id as the other run procedures.
    CreateWebServiceFunction(globalState, options, packageFunctions,
      "finish_pay_run", "Finishes a pay or collect run.",
      "Closes the run after its file was made.",
      function =>
      {
        // This call names its field payRunCode, where the other run procedures name it payType.
        function.Provider.CallWebService(function, "Finish", "payRunCode");
      },
      CreateCharacterParameter(globalState, options, "pay_type", true, "Payment type of the run."),
      CreateParameter(globalState, options, "run_id", true, "Id of the run."));

    // The collection holds every procedure defined above, in the order they were added.
    return packageFunctions;
  }
}

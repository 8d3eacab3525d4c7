/*
 * Adds the provider's own predefined SQL views to the inherited set, builds that collection once
 * and then reuses it. GetViews fills the collection under double-checked locking on its first call
 * and returns the stored instance on every later call. The arguments of the call that does the
 * build therefore shape the result for all callers. Each view is registered with a catalog, a
 * schema, a name, a flag, SQL text and a description, which is either a resource key in braces or
 * plain English. Many views query other views in the same collection, such as the app store views
 * built on Apps or the totals built on the cost analysis balance views, so renaming a view or one
 * of its columns affects its dependents.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Base;
using Draritix.Data.Providers.Interfaces;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.OData.Exceptions;
using Draritix.Data.Providers.OData.Interfaces;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Data provider entry point the Exact Online REST API via OData.
/// </summary>
public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement
{
    /// <summary>
    /// Returns the view collection and builds it on first use. The outer check lets every call
    /// after the build skip the lock. The inner check, made while holding the lock, stops a thread
    /// that was waiting on the lock from building and storing the collection a second time. Because
    /// the stored collection is reused unchanged, owner, executionOptions and sqlExecutionStep only
    /// affect the call that performs the build. Later calls with different arguments get the same
    /// collection.
    /// </summary>
    public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Fast path: once the collection is stored, no lock is taken and none of the SQL text
        // below is evaluated again.
        if (predefinedQueryDefinition == null)
        {
            // Serialises the build so that several first callers arriving together do not each run
            // the base query and all the Add calls.
            lock (oLockPredefinedQueryDefinitions)
            {
                // Checked again inside the lock because another thread may have finished the build
                // while this one waited. Without this check the whole collection would be built
                // twice and the first instance replaced.
                if (predefinedQueryDefinition == null)
                {
                   // Starts from the views the base OData provider supplies, so the returned
                   // collection holds the inherited views plus those added below. The collection
                   // stays in a local variable until every Add has run, and only then is it stored
                   // in the shared field.
                   PredefinedQueryDefinitions result = base.GetViews(owner, executionOptions, sqlExecutionStep);

                   // PurchaseOrdersIncremental derives a purchase order view from
                   // PurchaseOrderLinesIncremental. It keeps only the rows whose LineNumber is 0,
                   // and the except clause drops Id, LineNumber and the other listed columns.
                   // Because the view selects t.*, a column later added to the line view appears
                   // here automatically unless it is also added to the except list. The string is
                   // a verbatim interpolated string with no holes and no braces, so the SQL
                   // reaches the engine exactly as written.
                   result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "PurchaseOrdersIncremental",
                        true,
                        $@"
select t.* except t.Id, t.LineNumber, t.Item, t.SalesOrderLine, t.Unit, t.UnitPrice, t.Project
from   PurchaseOrderLinesIncremental t
where  t.LineNumber = 0
",
                        "{res:fenladex_eol_purchase_orders_incremental}");

                    // SalesInvoicesIncremental applies the same LineNumber 0 filter to
                    // SalesInvoiceLinesIncremental. Its except list removes nine columns,
                    // including GLAccount, StartTime and EndTime. The list is not the same as the
                    // purchase order one, so each except list has to be kept in step with its own
                    // line source when that source's columns change.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "SalesInvoicesIncremental",
                        true,
                        $@"
select t.* except t.Id, t.LineNumber, t.Item, t.SalesOrderLine, t.UnitPrice, t.Project, t.GLAccount, t.EndTime, t.StartTime
from   SalesInvoiceLinesIncremental t
where  t.LineNumber = 0
",
                        "{res:fenladex_eol_sales_invoices_incremental}");

                    // TransactionsIncremental applies the LineNumber 0 filter to
                    // TransactionLinesIncremental and drops eight columns, among them LineType,
                    // OffsetID and Quantity. Any row whose LineNumber is not 0 is absent from this
                    // view, so nothing here can be aggregated over all lines.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "TransactionsIncremental",
                        true,
                        $@"
select t.* except t.Id, t.LineNumber, t.Item, t.Project, t.GLAccount, t.LineType, t.OffsetID, t.Quantity
from   TransactionLinesIncremental t
where  t.LineNumber = 0
",
                        "{res:fenladex_eol_transactions_incremental}");

                    // OutstandingInvoicesPerJournalType calls the table function
                    // OutstandingInvoicesOverviewForJournalTypes once for each journal type,
                    // passing null as the first argument and the type's code as the second. Each
                    // function row is prefixed with that journal type's code and description. The
                    // join has no on clause because the function is evaluated per journal type
                    // row. The doubled braces in the label clauses are C# escapes, so the engine
                    // receives '{res:fenladex_eol_journal_type}' and similar labels as
                    // single-brace resource keys.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "OutstandingInvoicesPerJournalType",
                        true,
                        $@"
select jte.code
       label '{{res:fenladex_eol_journal_type}}'
,      jte.description
       label '{{res:fenladex_eol_journal_type_description}}'
,      oie.*
from   ExactOnlineREST.CodeValues.JournalTypes jte
join   ExactOnlineREST.Financial.OutstandingInvoicesOverviewForJournalTypes(null, jte.code) oie
",
                        "{res:fenladex_eol_outstanding_invoices_per_journal_type}");

                    // PjtTimeTransactionsIncremental and the next view split the same source,
                    // TimeCostTransactionsIncremental, on its Type column. This view keeps Type 1
                    // and the next keeps Type 2. Rows with any other Type value appear in neither
                    // view.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "PjtTimeTransactionsIncremental",
                        true,
                        $@"
select tcl.*
from   ExactOnlineREST.Incremental.TimeCostTransactionsIncremental tcl
where  tcl.Type = 1
",
                      "{res:fenladex_eol_pjt_time_transactions}");

                    // CostTransactionsIncremental is the Type 2 half of that split. Both views
                    // select tcl.*, so they share the source's column list, and a column change in
                    // the source reaches both at once.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "CostTransactionsIncremental",
                        true,
                        $@"
select tcl.*
from   ExactOnlineREST.Incremental.TimeCostTransactionsIncremental tcl
where  tcl.Type = 2
",
                       "{res:fenladex_eol_cost_transactions}");

                    // FinancialYearsExtended collapses the XML FinPeriods rows into one row per
                    // division and financial year. DATESTART is the earliest period start and
                    // DATEEND the latest period end. PERIODS is the highest period number, not a
                    // row count: periods numbered 1 to 12 give 12, and so would a year missing
                    // period 7. The AR and AP year views read this view under the literal name
                    // ExactOnlineREST.Views.FinancialYearsExtended and use its division code and
                    // DateEnd columns, so those names must stay stable.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "FinancialYearsExtended",
                        true,
                        $@"
select fpd.DIVISION_HID
,      fpd.DIVISION_NAME
,      fpd.DIVISION_CODE
,      fpd.FINYEAR_NUMBER_ATTR FINANCIALYEAR
,      min(fpd.DATESTART) DATESTART
,      max(fpd.DATEEND) DATEEND
,      max(fpd.NUMBER_ATTR) PERIODS
from   ExactOnlineXML.XML.FinPeriods fpd
group 
by     fpd.DIVISION_HID
,      fpd.DIVISION_NAME
,      fpd.DIVISION_CODE
,      fpd.FINYEAR_NUMBER_ATTR
"
                        ,"{res:fenladex_eol_financial_years_extended}");

                    // AROutstandingItemsPerFinancialYearUltimo calls AROutstandingItemsEx once per
                    // row of FinancialYearsExtended. It passes the division code and the year's
                    // end date as the reference date, so each row lists the AR items outstanding
                    // at the end of that financial year. A division with five financial years
                    // costs five calls. An item still open at several year ends appears once for
                    // each of those years.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "AROutstandingItemsPerFinancialYearUltimo",
                        true,
                        $@"
select fyr.DIVISION_HID
,      fyr.DIVISION_NAME
,      fyr.DIVISION_CODE
,      fyr.FINANCIALYEAR
,      aor.OUTSTANDINGITEMS_AR_ACCOUNT_CODE_ATTR
,      aor.OUTSTANDINGITEMS_AR_ACCOUNT_NAME
,      aor.NUMBER_ATTR
,      aor.DESCRIPTION
,      aor.INVOICEDATE
,      aor.DUEDATE
,      aor.CURRENCY_CODE_ATTR
,      aor.INVOICEAMTFC
,      aor.OUTSTANDINGAMTFC
,      aor.INVOICEAMTDC
,      aor.OUTSTANDINGAMTDC
from   ExactOnlineREST.Views.FinancialYearsExtended fyr
join   ExactOnlineXML.XML.AROutstandingItemsEx
       ( division => fyr.division_code
       , Params_RefDate => fyr.DateEnd
       )
       aor
",
                        "{res:fenladex_eol_ar_outstanding_items_per_financial_year_ultimo}");

                    // AROutstandingItemsPerFinancialPeriodUltimo does the same at period level. It
                    // reads the REST FinancialPeriods view and passes each period's EndDate as the
                    // reference date. With twelve periods a year this makes twelve calls per year
                    // where the year view makes one. The division and period columns come from the
                    // period row, renamed to upper-case aliases so they match the style of the XML
                    // columns.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "AROutstandingItemsPerFinancialPeriodUltimo",
                        true,
                        $@"
select fpd.DivisionShortName DIVISIONSHORTNAME
,      fpd.DivisionName DIVISIONNAME
,      fpd.Division DIVISION
,      fpd.FinYear FINYEAR
,      fpd.FinPeriod FINPERIOD
,      aor.OUTSTANDINGITEMS_AR_ACCOUNT_CODE_ATTR
,      aor.OUTSTANDINGITEMS_AR_ACCOUNT_NAME
,      aor.NUMBER_ATTR
,      aor.DESCRIPTION
,      aor.INVOICEDATE
,      aor.DUEDATE
,      aor.CURRENCY_CODE_ATTR
,      aor.INVOICEAMTFC
,      aor.OUTSTANDINGAMTFC
,      aor.INVOICEAMTDC
,      aor.OUTSTANDINGAMTDC
from   ExactOnlineREST.Financial.FinancialPeriods fpd
join   ExactOnlineXML.XML.AROutstandingItemsEx
       ( division => fpd.Division
       , Params_RefDate => fpd.EndDate
       )
       aor
",
                        "{res:fenladex_eol_ar_outstanding_items_per_financial_period_ultimo}");

                    // APOutstandingItemsPerFinancialYearUltimo mirrors the AR year view against
                    // APOutstandingItemsEx. Only the account code and name columns and the alias
                    // differ. Keeping the four outstanding items views aligned means applying a
                    // column change to all of them.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "APOutstandingItemsPerFinancialYearUltimo",
                        true,
                        $@"
select fyr.DIVISION_HID
,      fyr.DIVISION_NAME
,      fyr.DIVISION_CODE
,      fyr.FINANCIALYEAR
,      aop.OUTSTANDINGITEMS_AP_ACCOUNT_CODE_ATTR
,      aop.OUTSTANDINGITEMS_AP_ACCOUNT_NAME
,      aop.NUMBER_ATTR
,      aop.DESCRIPTION
,      aop.INVOICEDATE
,      aop.DUEDATE
,      aop.CURRENCY_CODE_ATTR
,      aop.INVOICEAMTFC
,      aop.OUTSTANDINGAMTFC
,      aop.INVOICEAMTDC
,      aop.OUTSTANDINGAMTDC
from   ExactOnlineREST.Views.FinancialYearsExtended fyr
join   ExactOnlineXML.XML.APOutstandingItemsEx
       ( division => fyr.division_code
       , Params_RefDate => fyr.DateEnd
       )
       aop
",
                        "{res:fenladex_eol_ap_outstanding_items_per_financial_year_ultimo}");

                    // APOutstandingItemsPerFinancialPeriodUltimo is the AP counterpart of the
                    // per-period AR view. It makes one APOutstandingItemsEx call for each
                    // financial period, using that period's end date as the reference date.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "APOutstandingItemsPerFinancialPeriodUltimo",
                        true,
                        $@"
select fpd.DivisionShortName DIVISIONSHORTNAME
,      fpd.DivisionName DIVISIONNAME
,      fpd.Division DIVISION
,      fpd.FinYear FINYEAR
,      fpd.FinPeriod FINPERIOD
,      aop.OUTSTANDINGITEMS_AP_ACCOUNT_CODE_ATTR
,      aop.OUTSTANDINGITEMS_AP_ACCOUNT_NAME
,      aop.NUMBER_ATTR
,      aop.DESCRIPTION
,      aop.INVOICEDATE
,      aop.DUEDATE
,      aop.CURRENCY_CODE_ATTR
,      aop.INVOICEAMTFC
,      aop.OUTSTANDINGAMTFC
,      aop.INVOICEAMTDC
,      aop.OUTSTANDINGAMTDC
from   ExactOnlineREST.Financial.FinancialPeriods fpd
join   ExactOnlineXML.XML.APOutstandingItemsEx
       ( division => fpd.Division
       , Params_RefDate => fpd.EndDate
       )
       aop
",
                        "{res:fenladex_eol_ap_outstanding_items_per_financial_period_ultimo}");

                    // IBANFormats needs no API call. jsontable parses an inline JSON literal whose
                    // Data array holds one four-element array per country, and the columns clause
                    // maps positions 0 to 3 to country code, account length, format mask and SEPA
                    // flag. In the C# verbatim interpolated string each "" becomes one double
                    // quote and each {{ or }} becomes one brace, so the engine sees plain JSON.
                    // account_length is read as varchar2 even though the JSON holds numbers.
                    // Entries with a null mask give a null format_mask. A new country is added as
                    // another four-element array in the same order.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Global",
                        "IBANFormats",
                        false,
                        $@"
select json.country_code
,      json.account_length label 'Account Length (excluding spaces)'
,      json.format_mask
,      json.within_sepa
from   jsontable
       ( 'Data[*]'
         literal '{{ ""Data"": [ [ ""AD"", 24, ""cckk BBBB SSSS CCCC CCCC CCCC"", false ] , [ ""AE"", 23, ""cckk BBBB SSSS CCCC CCCC CCC"", false ] , [ ""AL"", 28, ""cckk BBB SSSSK CCCC CCCC CCCC CCCC"", false ] , [ ""AT"", 20, ""cckk BBBB BCCC CCCC CCCC"", true ] , [ ""AZ"", 20, null, true ] , [ ""BA"", 20, ""cckk BBBS SSCC CCCC CCKK"", false ] , [ ""BE"", 16, ""cckk BBBC CCCC CCKK"", true ] , [ ""BG"", 22, ""cckk BBBB SSSS DDCC CCCC CC"", true ] , [ ""BH"", 22, null, false ] , [ ""BR"", 29, null, false ] , [ ""CH"", 21, ""cckk BBBB BCCC CCCC CCCC C"", true ] , [ ""CR"", 21, null, false ] , [ ""CY"", 28, ""cckk BBBS SSSS CCCC CCCC CCCC CCCC"", true ] , [ ""CZ"", 24, ""cckk BBBB SSSS SSCC CCCC CCCC"", true ] , [ ""DE"", 22, ""cckk BBBB BBBB CCCC CCCC CC"", true ] , [ ""DK"", 18, ""cckk BBBB CCCC CCCC CC"", true ] , [ ""DO"", 28, null, false ] , [ ""EE"", 20, ""cckk BBSS CCCC CCCC CCCK"", true ] , [ ""ES"", 24, ""cckk BBBB SSSS KKCC CCCC CCCC"", true ] , [ ""FI"", 18, ""cckk BBBB BBCC CCCC CK"", true ] , [ ""FO"", 18, ""cckk CCCC CCCC CCCC CC"", true ] , [ ""FR"", 27, ""cckk BBBB BSSS SSCC CCCC CCCC CKK"", true ] , [ ""GB"", 22, ""cckk BBBB SSSS SSCC CCCC CC"", true ] , [ ""GE"", 22, ""cckk BBCC CCCC CCCC CCCC CC"", false ] , [ ""GI"", 23, ""cckk BBBB CCCC CCCC CCCC CCC"", true ] , [ ""GL"", 18, ""cckk BBBB CCCC CCCC CC"", true ] , [ ""GR"", 27, ""cckk BBBS SSSC CCCC CCCC CCCC CCC"", true ] , [ ""GT"", 28, null, false ] , [ ""HR"", 21, ""cckk BBBB BBBC CCCC CCCC C"", false ] , [ ""HU"", 28, ""cckk BBBS SSSK CCCC CCCC CCCC CCCK"", true ] , [ ""IE"", 22, ""cckk BBBB SSSS SSCC CCCC CC"", true ] , [ ""IL"", 23, ""cckk BBB SSS CCCCCCCCCCCCC"", false ] , [ ""IS"", 26, ""cckk BBBB TTCC CCCC XXXX XXXX XX"", true ] , [ ""IT"", 27, ""cckk KBBB BBSS SSSC CCCC CCCC CCC"", true ] , [ ""JO"", 30, ""cckk BBBB CCCC CCCC CCCC CCCC CCCC CCCC C"", false ] , [ ""KW"", 30, null, false ] , [ ""LB"", 28, ""cckk BBBB CCCC CCCC CCCC CCCC CCCC CC"", false ] , [ ""LI"", 21, ""cckk BBBB BCCC CCCC CCCC C"", true ] , [ ""LC"", 32, null, false ] , [ ""LT"", 20, ""cckk BBBB BCCC CCCC CCCC"", true ] , [ ""LU"", 20, ""cckk BBBC CCCC CCCC CCCC"", true ] , [ ""LV"", 21, ""cckk BBBB CCCC CCCC CCCC C"", true ] , [ ""MC"", 27, ""cckk BBBB BSSS SSCC CCCC CCCC CKK"", true ] , [ ""MD"", 24, null, false ] , [ ""ME"", 22, ""cckk BBBC CCCC CCCC CCCC KK"", false ] , [ ""MK"", 19, ""cckk BBBC CCCC CCCC CKK"", false ] , [ ""MR"", 27, null, false ] , [ ""MT"", 31, ""cckk BBBB SSSS SCCC CCCC CCCC CCCC CCC"", true ] , [ ""MU"", 30, ""cckk BBBB BBSS CCCC CCCC CCCC RRRD DD"", false ] , [ ""NL"", 18, ""cckk BBBB CCCC CCCC CK"", true ] , [ ""NO"", 15, ""cckk BBBB CCCC CCK"", true ] , [ ""PK"", 24, null, false ] , [ ""PL"", 28, ""cckk BBBS SSSK CCCC CCCC CCCC CCCC"", true ] , [ ""PS"", 29, null, false ] , [ ""PT"", 25, ""cckk BBBB SSSS CCCC CCCC CCCK K"", true ] , [ ""QA"", 29, null, false ] , [ ""RO"", 24, ""cckk BBBB CCCC CCCC CCCC CCCC"", true ] , [ ""RS"", 22, ""cckk BBBC CCCC CCCC CCCC KK"", false ] , [ ""SA"", 24, ""cckk BBCC CCCC CCCC CCCC CCCC"", false ] , [ ""SE"", 24, ""cckk BBBB CCCC CCCC CCCC CCCC"", true ] , [ ""SI"", 19, ""cckk BBSS SCCC CCCC CKK"", true ] , [ ""SK"", 24, ""cckk BBBB SSSS SSCC CCCC CCCC"", true ] , [ ""SM"", 27, ""cckk KBBB BBSS SSSX XXXX XXXX XXX"", true ] , [ ""ST"", 25, null, false ] , [ ""TN"", 24, ""cckk BBBB BCCC CCCC CCCC CCCC"", false ] , [ ""TR"", 26, ""cckk BBBB BRCC CCCC CCCC CCCC CC"", false ] , [ ""UA"", 29, null, false ] , [ ""VG"", 24, null, false ] , [ ""XK"", 20, null, false ] ] }}'
         columns country_code    varchar2 path '[0]'
         ,       account_length  varchar2 path '[1]'
         ,       format_mask     varchar2 path '[2]'
         ,       within_sepa     boolean  path '[3]'
       )
       json
",
                        "{res:fenladex_iban_formats}");

                    // RGS30CodeRelations pairs every RGS 3.0 code with each of its prefix
                    // ancestors, itself included, assuming code lengths of one plus a multiple of
                    // three. range@DataDictionary(5, 0) takes a count and a start, as the other
                    // range calls here do, so it yields the values 0 to 4. Each value strips that
                    // many three-character groups. For a seven-character code, 0 gives the code
                    // itself, 1 its first four characters and 2 its first character; 3 is excluded
                    // because 7 is not greater than 9. level is (7 - 1) / 3 + 1 = 3, and
                    // parent_level is 3 minus the value. The final join drops prefixes that are
                    // not codes themselves.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "RGS",
                        "RGS30CodeRelations",
                        false,
                        $@"
select r.code
,      r.description
,      r.parent_code
,      left(rce_parent.description, 1) + lower(substr(rce_parent.description, 2)) parent_description
,      level
,      parent_level
from   ( select rce.code
         ,      rce.description
         ,      left(rce.code, length(rce.code) - rge.value * 3) parent_code
         ,      (length(rce.code) - 1 ) / 3 + 1 level
         ,      (length(rce.code) - 1 ) / 3 + 1 - rge.value parent_level
         from   range@DataDictionary(5, 0) rge
         join   ExactOnlineREST.CodeValues.RGS30Codes rce
         on     length(rce.code) > 3 * rge.value
       ) r
join   ExactOnlineREST.CodeValues.RGS30Codes rce_parent
on     rce_parent.code = r.parent_code
",
                        "{res:fenladex_eol_rgs_30_code_relations}");

                    // RGS20CodeRelations repeats the query against RGS20Codes; only the two table
                    // names differ. parent_description keeps the parent description's first
                    // character and lowercases the rest, so "ABC DEF" becomes "Abc def". The
                    // child's own description is returned unchanged.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "RGS",
                        "RGS20CodeRelations",
                        false,
                        $@"
select r.code
,      r.description
,      r.parent_code
,      left(rce_parent.description, 1) + lower(substr(rce_parent.description, 2)) parent_description
,      level
,      parent_level
from   ( select rce.code
         ,      rce.description
         ,      left(rce.code, length(rce.code) - rge.value * 3) parent_code
         ,      (length(rce.code) - 1 ) / 3 + 1 level
         ,      (length(rce.code) - 1 ) / 3 + 1 - rge.value parent_level
         from   range@DataDictionary(5, 0) rge
         join   ExactOnlineREST.CodeValues.RGS20Codes rce
         on     length(rce.code) > 3 * rge.value
       ) r
join   ExactOnlineREST.CodeValues.RGS20Codes rce_parent
on     rce_parent.code = r.parent_code
",
                        "{res:fenladex_eol_rgs_20_code_relations}");

                    // RGS10CodeRelations is the same hierarchy query over RGS10Codes. Value 0
                    // always passes the length filter for a non-empty code and yields a prefix
                    // equal to the code itself. Each such code therefore has at least one row: its
                    // pairing with itself, where parent_code equals code and parent_level equals
                    // level.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "RGS",
                        "RGS10CodeRelations",
                        false,
                        $@"
select r.code
,      r.description
,      r.parent_code
,      left(rce_parent.description, 1) + lower(substr(rce_parent.description, 2)) parent_description
,      level
,      parent_level
from   ( select rce.code
         ,      rce.description
         ,      left(rce.code, length(rce.code) - rge.value * 3) parent_code
         ,      (length(rce.code) - 1 ) / 3 + 1 level
         ,      (length(rce.code) - 1 ) / 3 + 1 - rge.value parent_level
         from   range@DataDictionary(5, 0) rge
         join   ExactOnlineREST.CodeValues.RGS10Codes rce
         on     length(rce.code) > 3 * rge.value
       ) r
join   ExactOnlineREST.CodeValues.RGS10Codes rce_parent
on     rce_parent.code = r.parent_code
",
                        "{res:fenladex_eol_rgs_10_code_relations}");

                    // RGS11CodeRelations is the fourth copy, over RGS11Codes, so the four RGS
                    // relation views must be changed together. The range stops at 4, so at most
                    // twelve characters are stripped. Codes of thirteen characters still reach
                    // their one-character root. A longer code, for example sixteen characters,
                    // gets ancestors only down to its four-character prefix.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "RGS",
                        "RGS11CodeRelations",
                        false,
                        $@"
select r.code
,      r.description
,      r.parent_code
,      left(rce_parent.description, 1) + lower(substr(rce_parent.description, 2)) parent_description
,      level
,      parent_level
from   ( select rce.code
         ,      rce.description
         ,      left(rce.code, length(rce.code) - rge.value * 3) parent_code
         ,      (length(rce.code) - 1 ) / 3 + 1 level
         ,      (length(rce.code) - 1 ) / 3 + 1 - rge.value parent_level
         from   range@DataDictionary(5, 0) rge
         join   ExactOnlineREST.CodeValues.RGS11Codes rce
         on     length(rce.code) > 3 * rge.value
       ) r
join   ExactOnlineREST.CodeValues.RGS11Codes rce_parent
on     rce_parent.code = r.parent_code
",
                        "{res:fenladex_eol_rgs_11_code_relations}");

                    // FiscalVatEntities groups SystemDivisions by VAT number and skips divisions
                    // without one. For each number it reports how many divisions share it, their
                    // labels joined by listagg, and the lowest and highest division code. For each
                    // descriptive attribute the inner query takes both min and max. The outer case
                    // returns the value only when the two are equal, that is when all divisions
                    // sharing the VAT number agree, and returns null otherwise. Example: two
                    // divisions with currency EUR give EUR, while one EUR and one USD give min EUR
                    // and max USD, so currency is null.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Financial",
                        "FiscalVatEntities",
                        true,
                        $@"
select vatnumber
,      division_label_list
,      division_cnt
,      code_min code_first
,      code_max code_last
,      case 
       when currency_min = currency_max
       then currency_min
       else null 
       end 
       currency
,      case 
       when state_min = state_max
       then state_min
       else null 
       end 
       state
,      case 
       when label_min = label_max
       then label_min
       else null 
       end 
       entity_label
,      case 
       when description_min = description_max
       then description_min
       else null 
       end 
       description
,      case 
       when customercode_min = customercode_max
       then customercode_min
       else null 
       end 
       customercode
,      case 
       when customername_min = customername_max
       then customername_min
       else null 
       end 
       customername
from   ( select sdn.vatnumber
         ,      listagg(sdn.label) division_label_list
         ,      count(*) division_cnt
         ,      min(sdn.code) code_min
         ,      max(sdn.code) code_max
         ,      min(sdn.description) description_min
         ,      max(sdn.description) description_max
         ,      min(sdn.label) label_min
         ,      max(sdn.label) label_max
         ,      min(sdn.currency) currency_min
         ,      max(sdn.currency) currency_max
         ,      min(sdn.state) state_min
         ,      max(sdn.state) state_max
         ,      min(sdn.customercode) customercode_min
         ,      max(sdn.customercode) customercode_max
         ,      min(sdn.customername) customername_min
         ,      max(sdn.customername) customername_max
         from   ExactOnlineREST.System.SystemDivisions sdn
         where  sdn.vatnumber is not null
         group 
         by     sdn.vatnumber
       )
",
                        "{res:fenladex_eol_fiscal_vat_entities}");

                    // FinancialYears groups REST FinancialPeriods by division and financial year,
                    // taking the latest end date, the earliest start date and the number of period
                    // rows. The division and company columns are also in the group by, so if these
                    // values differed between periods of one year, that year would split into
                    // several rows. BalanceLinesPerPeriodAll and
                    // BalanceLinesPerPeriodCostAnalysisAll read this view under the literal name
                    // ExactOnlineREST.Financial.FinancialYears and rely on its division and
                    // finyear columns.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Financial",
                        "FinancialYears",
                        true,
                        $@"
select fpd.division
,      fpd.finyear
,      max(fpd.enddate)   enddate
,      min(fpd.startdate) startdate
,      count(*)       periods
,      fpd.DivisionShortName
,      fpd.DivisionCompanyCoCNumber
,      fpd.DivisionCompanyIBANNumber
,      fpd.DivisionCompanyRSINNumber
,      fpd.DivisionCompanyVATNumber
,      fpd.DivisionCompanyWageTaxNumber
,      fpd.DivisionName
,      fpd.DivisionLabel
,      fpd.DivisionCompanyName
,      fpd.DivisionOwnerCompanyName
from   ExactOnlineREST.Financial.FinancialPeriods fpd
group 
by     fpd.division
,      fpd.finyear
,      fpd.DivisionShortName
,      fpd.DivisionCompanyCoCNumber
,      fpd.DivisionCompanyIBANNumber
,      fpd.DivisionCompanyRSINNumber
,      fpd.DivisionCompanyVATNumber
,      fpd.DivisionCompanyWageTaxNumber
,      fpd.DivisionName
,      fpd.DivisionLabel
,      fpd.DivisionCompanyName
,      fpd.DivisionOwnerCompanyName
"
                        ,"{res:fenladex_eol_financial_years}");

                    // EolDmsDocuments returns one row per document attachment, and id is the
                    // attachment id. The inner joins drop documents with no matching type or no
                    // attachment. The left outer join to Users keeps documents whose creator is
                    // not found, giving them a null creator. account and divisionlabel are typed
                    // nulls, so they have a varchar2 type while empty. Extension examples: .docx
                    // gives Word and can_publish true, .pdf gives Word and false, .xla gives Excel
                    // and false, .pptx gives PowerPoint and false, and an unlisted extension gives
                    // null and false.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        ViewsStandard.SchemaDocumentManagement,
                        "EolDmsDocuments",
                        true,
                        $@"
select dat.id id
,      dct.subject
,      dat.filename name
,      cast(null as varchar2) account
,      dte.Description type
,      usr.fullname creator
,      dct.created created
,      cast(null as varchar2) divisionlabel
,      case
       when dat.fileextension in ('.doc', '.dot', '.wbk', '.docx', '.docm', '.dotx', '.dotm', '.docb', '.pdf')
       then 'Word'
       when dat.fileextension in ('.xls', '.xlt', '.xlm', '.xlsx', '.xlsm', '.xltx', '.xltm', '.xlsb', '.xla', '.xlam', '.xll', '.xlw')
       then 'Excel'
       when dat.fileextension in ('.pptx', '.pptm', '.potx', '.potm', '.ppam', '.ppsx', '.ppsm', '.sldx', '.sldm')
       then 'PowerPoint'
       else null
       end
       for_application
,      case
       when dat.fileextension in ('.doc', '.dot', '.docx', '.docm', '.dotx', '.dotm', '.docb') -- Word
       then true
       when dat.fileextension in ('.xls', '.xlt', '.xlm', '.xlsx', '.xlsm', '.xltx', '.xltm', '.xlsb') -- Excel
       then true
       else false
       end
       can_publish
from   ExactOnlineREST.Incremental.DocumentsIncremental dct
join   ExactOnlineREST.Documents.DocumentTypes dte
on     dte.Id = dct.Type
left
outer
join   ExactOnlineREST.Users.Users usr
on     usr.UserId = dct.Creator
join   ExactOnlineREST.Incremental.DocumentAttachmentsIncremental dat
on     dct.id = dat.document
",
                        "{res:fenladex_eol_dms_documents}");

                    // MailMessagesReceivedUnhandled keeps the received mail messages whose
                    // recipient status is in the listed set and returns all their columns. The
                    // same status list appears in MailMessagesSentUnhandled, so a status that
                    // should count as unhandled has to be added to both views.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Mailbox",
                        "MailMessagesReceivedUnhandled",
                        false,
                        $@"
select *
from   ExactOnlineREST.Mailbox.MailMessagesReceived mrd
where  mrd.recipientstatus in (10, 20, 25, 30) /* 10: Draft, 20: Open, 25: Prepared, 30: Approved */
",
                        "{res:fenladex_eol_unhandled_received_mail_messages}"
                    );

                    // MailMessagesSentUnhandled applies the same status filter to
                    // MailMessagesSent. Messages with any status outside the four codes are left
                    // out.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Mailbox",
                        "MailMessagesSentUnhandled",
                        false,
                        $@"
select *
from   ExactOnlineREST.Mailbox.MailMessagesSent mrd
where  mrd.recipientstatus in (10, 20, 25, 30) /* 10: Draft, 20: Open, 25: Prepared, 30: Approved */
",
                        "{res:fenladex_eol_unhandled_sent_mail_messages}"
                    );

                    // Apps reads the public app store over HTTP, not through the accounting API.
                    // The countries subquery lists seven store paths, each with max_pages 20, and
                    // range turns that into pages 1 to 20. The view therefore makes up to 7 × 20 =
                    // 140 requests, each cached on disk for 604800 seconds. jsontable parses each
                    // page into one row per ApplicationList element. app_center_id must stay in
                    // the select list, because the other AppCenter views build their URLs from it.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "Apps",
                        false,
                        $@"
select countries.country_name
,      apps.ApplicationDetailId
       label '{{res:fenladex_application_detail_id}}'
,      apps.CountryApplicationId
       label '{{res:fenladex_country_application_id}}'
,      apps.ApplicationName
       label '{{res:fenladex_application_name}}'
,      apps.IsExactApp
       label '{{res:fenladex_is_exact_app}}'
,      apps.AverageRating
       label '{{res:fenladex_average_rating}}'
,      apps.RatingScore
       label '{{res:fenladex_rating_score}}'
,      apps.NumberOfVotes
       label '{{res:fenladex_number_of_votes}}'
,      apps.NumberOfConnectedCustomers
       label '{{res:fenladex_number_of_connected_customers}}'
,      apps.SeoName
       label '{{res:fenladex_seo_name}}'
,      apps.PartnerId
       label '{{res:fenladex_partner_id}}'
,      apps.PartnerName
       label '{{res:fenladex_parter_name}}'
,      apps.Teaser
       label '{{res:fenladex_teaser}}'
,      apps.LogoFileName
       label '{{res:fenladex_logo_file_name}}'
,      apps.LogoUrl
       label '{{res:fenladex_logo_url}}'
,      apps.HasMoreReviews
,      apps.IsTrialUser
,      apps.IsAppInstalled
,      apps.Editable
,      apps.HasProvisioningUrl
,      apps.ApplicationUrl
,      apps.Installed
,      apps.ApplicationExactProduct
,      apps.Phone
,      apps.Email
,      apps.Website
,      apps.IsAuthenticated
,      apps.NumberOfTrialDays
,      apps.AllowFreeTrial
,      apps.Currency
,      apps.ApplicationWebsite
,      apps.MarketingDetailReviewStatusId
,      apps.ApplicationPublishingType
,      apps.IsPartnerTermsAccepted
,      apps.IsReviewEnabled
,      countries.app_center_id
from   ( select 'nl/nl-NL' app_center_id
         ,      20         max_pages
         ,      'NL'       country_name label '{{res:fenladex_country_name}}'
         union
         select 'be/nl-BE'
         ,      20
         ,      'BE'
         union
         select 'fr/fr-FR'
         ,      20
         ,      'FR'
         union
         select 'es/es-ES'
         ,      20
         ,      'ES'
         union
         select 'de/de-DE'
         ,      20
         ,      'DE'
         union
         select 'gb/en-GB'
         ,      20
         ,      'GB'
         union
         select 'us/en-US'
         ,      20
         ,      'US'
       )
       countries
join   range@datadictionary
       ( countries.max_pages
       , 1
       ) r
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || countries.app_center_id || '/V2/Apps?sortType=Relevance&page=' || r.value
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       app_json
join   jsontable
       ( 'ApplicationList[*]'
         passing  app_json.contents_char
         columns  ApplicationDetailId         uniqueidentifier path 'ApplicationDetailId'
         ,        CountryApplicationId        uniqueidentifier path 'CountryApplicationId'
         ,        ApplicationName             varchar2         path 'ApplicationName'
         ,        IsExactApp                  bit              path 'IsExactApp'
         ,        AverageRating               number           path 'AverageRating'
         ,        RatingScore                 number           path 'RatingScore'
         ,        NumberOfVotes               number           path 'NumberOfVotes'
         --
         -- Connected Exact Online Customers over all time.
         --
         ,        NumberOfConnectedCustomers  number           path 'NumberOfConnectedCustomers'
         ,        SeoName                     varchar2         path 'AppSeoName'
         ,        PartnerId                   uniqueidentifier path 'PartnerId'
         ,        PartnerName                 varchar2         path 'PartnerName'
         ,        Teaser                      varchar2         path 'Teaser'
         ,        LogoFileName                varchar2         path 'LogoFileName'
         ,        LogoUrl                     varchar2         path 'LogoUrl'
         ,        InfoUri                     varchar2         path 'AppInfoUri'
-- NEW
         ,        HasMoreReviews              bit              path 'HasMoreReviews'
         ,        IsTrialUser                 bit              path 'IsTrialUser'
         ,        IsAppInstalled              bit              path 'IsAppInstalled'
         ,        Editable                    bit              path 'Editable'
         ,        HasProvisioningUrl          bit              path 'HasProvisioningUrl'
         ,        ApplicationUrl              varchar2         path 'ApplicationUrl'
         ,        Installed                   bit              path 'Installed'
         ,        ApplicationExactProduct     varchar2         path 'ApplicationExactProduct'
         ,        Phone                       varchar2         path 'Phone'
         ,        Email                       varchar2         path 'Email'
         ,        Website                     varchar2         path 'Website'
         ,        IsAuthenticated             bit              path 'IsAuthenticated'
         ,        NumberOfTrialDays           integer          path 'NumberOfTrialDays'
         ,        AllowFreeTrial              bit              path 'AllowFreeTrial'
         ,        Currency                    varchar2         path 'Currency'
         ,        ApplicationWebsite          varchar2         path 'ApplicationWebsite'
         ,        MarketingDetailReviewStatusId integer          path 'MarketingDetailReviewStatusId'
         ,        ApplicationPublishingType     varchar2         path 'ApplicationPublishingType'
         ,        IsPartnerTermsAccepted        bit              path 'IsPartnerTermsAccepted'
         ,        IsReviewEnabled               bit              path 'IsReviewEnabled'
       ) apps
",
                        "Exact Online App Store apps."
                    );

                    // AppReviews builds on Apps through the {MainCatalog} hole, which C# fills in
                    // when the string is built, unlike the literal ExactOnlineREST names used
                    // elsewhere. For each app it requests ceil(NumberOfVotes / 3) review pages,
                    // starting at page 1; an app with 9 votes gives pages 1, 2 and 3. Each page
                    // becomes one row per element of its reviews array. The ten app columns are
                    // repeated on every review row.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppReviews",
                        false,
                        $@"
select apps.country_name
,      apps.ApplicationName
,      apps.IsExactApp
,      apps.AverageRating
,      apps.RatingScore
,      apps.NumberOfVotes
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      apps.PartnerId
,      apps.PartnerName
,      reviews.*
from   {MainCatalog}.AppCenter.Apps apps
join   range@datadictionary
       ( ceil(apps.NumberOfVotes / 3)
       , 1
       ) r
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/GetReviews?countryApplicationId=' || apps.CountryApplicationId || '&pageNo=' || r.value
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       review_json
join   jsontable
       ( 'reviews[*]'
         passing  review_json.contents_char
         columns  CountryApplicationId          uniqueidentifier path 'CountryApplicationId'
         ,        CustomerReviewId              uniqueidentifier path 'CustomerReviewId'
         ,        ParentReviewId                uniqueidentifier path 'ParentReviewId'
         ,        Rating                        number           path 'Rating'
         ,        UserDisplayName               varchar2         path 'UserDisplayName'
         ,        Anonymous                     bit              path 'Anonymous'
         ,        CanUserReview                 bit              path 'CanUserReview'
         ,        AspNetUserId                  uniqueidentifier path 'AspNetUserId'
         ,        DateAndTimeText               varchar2         path 'DateAndTime'
         ,        Text                          varchar2         path 'Text'
         -- ChildComments
       ) reviews
",
                        "Exact Online App Store reviews."
                    );

                    // AppDetails downloads one details document per app, with the URL built from
                    // the store path, SeoName and PartnerName. A null row path in jsontable treats
                    // the whole document as one row, so each download yields a single details row.
                    // The names in the commented-out lines are fields left unmapped here; price
                    // plans and solutions are expanded by the dedicated views that follow.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppDetails",
                        false,
                        $@"
select apps.country_name
,      apps.IsExactApp
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      details.*
from   {MainCatalog}.AppCenter.Apps apps
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/App?applicationName=' || apps.SeoName || '&partnerName=' || apps.PartnerName || '&tab=Benefits'
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       details_json
join   jsontable
       ( null
         passing  details_json.contents_char
         columns  CountryApplicationId          uniqueidentifier path 'CountryApplicationId'
         ,        ApplicationName               varchar2         path 'ApplicationName'
         ,        AverageRating                 number           path 'AverageRating'
         ,        RatingScore                   number           path 'RatingScore'
         ,        NumberOfVotes                 number           path 'NumberOfVotes'
         ,        AppInfoUri                    varchar2         path 'AppInfoUri'
         ,        PartnerId                     uniqueidentifier path 'PartnerId'
         ,        PartnerName                   varchar2         path 'PartnerName'
         -- CountryLanguages
         -- ApplicationDetails
         -- Reviews
         -- HasMoreReviews
         ,        IsTrialUser                   bit              path 'IsTrialUser'
         ,        IsAppInstalled                bit              path 'IsAppInstalled'
         ,        IsExactApp                    bit              path 'IsExactApp'
         ,        Editable                      bit              path 'Editable'
         ,        HasProvisioningUrl            bit              path 'HasProvisioningUrl'
         ,        EolAccountId                  uniqueidentifier path 'EolAccountId'
         ,        EolClientId                   uniqueidentifier path 'EolClientId'
         ,        Installed                     bit              path 'Installed'
         -- ApplicationExactProduct
         ,        Phone                         varchar2         path 'Phone'
         ,        Email                         varchar2         path 'Email'
         ,        Website                       varchar2         path 'Website'
         ,        IsAuthenticated               bit              path 'IsAuthenticated'
         ,        NumberOfTrialDays             number           path 'NumberOfTrialDays'
         ,        AllowFreeTrial                bit              path 'AllowFreeTrial'
         ,        Currency                      varchar2         path 'Currency'
         ,        UserReview                    varchar2         path 'UserReview'
         ,        EolSolutions                  varchar2         path 'EolSolutions'
         -- PricePlans
         ,        ApplicationWebsite            varchar2         path 'ApplicationWebsite'
         ,        ApplicationStatusId           number           path 'ApplicationStatusId'
         ,        IsPartnerTermsAccepted        bit              path 'IsPartnerTermsAccepted'
         ,        MarketingDetailReviewStatusId number           path 'MarketingDetailReviewStatusId'
         ,        ProvisioningUrl               varchar2         path 'ProvisioningUrl'
         ,        DeprovisioningUrl             varchar2         path 'DeprovisioningUrl'
         ,        ApplicationUrl                varchar2         path 'ApplicationUrl'
         ,        EolApp                        varchar2         path 'EolApp'
         ,        ApplicationPublishingType     varchar2         path 'ApplicationPublishingType'
         ,        Overview                      varchar2         path 'Overview'
         ,        LogoUrl                       varchar2         path 'LogoUrl'
       ) details
",
                        "Exact Online App Store app details."
                    );

                    // AppPricePlans and the four views after it request the same detail-tabs URL
                    // for each app and differ only in their jsontable path. The %2C sequences in
                    // that URL are encoded commas separating the requested tab names. This view
                    // returns one row per PricePlans element, giving the plan id and price next to
                    // the app columns.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppPricePlans",
                        false,
                        $@"
select apps.country_name
,      apps.ApplicationName
,      apps.IsExactApp
,      apps.AverageRating
,      apps.RatingScore
,      apps.NumberOfVotes
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      apps.PartnerId
,      apps.PartnerName
,      details.*
from   {MainCatalog}.AppCenter.Apps apps
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/GetDetailTabsData?countryApplicationId=' || apps.CountryApplicationId || '&otherTabs=Benefits%2CIntegration%2CPrice%2C'
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       details_json
join   jsontable
       ( 'PricePlans[*]'
         passing  details_json.contents_char
         columns  CountryApplicationId          uniqueidentifier path 'CountryApplicationId'
         ,        PricePlanId                   uniqueidentifier path 'PricePlanId'
         ,        Price                         number           path 'Price'
       ) details
",
                        "Exact Online App Store app price plans."
                    );

                    // AppPricePlanElements goes one level deeper, to
                    // PricePlans[*].PricePlanDetails[*], and returns one row per plan detail. The
                    // '::ancestor.' paths copy CountryApplicationId and PricePlanId from the
                    // enclosing price plan, so each detail row can be joined back to AppPricePlans
                    // on PricePlanId.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppPricePlanElements",
                        false,
                        $@"
select apps.country_name
,      apps.ApplicationName
,      apps.IsExactApp
,      apps.AverageRating
,      apps.RatingScore
,      apps.NumberOfVotes
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      apps.PartnerId
,      apps.PartnerName
,      details.*
from   {MainCatalog}.AppCenter.Apps apps
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/GetDetailTabsData?countryApplicationId=' || apps.CountryApplicationId || '&otherTabs=Benefits%2CIntegration%2CPrice%2C'
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       details_json
join   jsontable
       ( 'PricePlans[*].PricePlanDetails[*]'
         passing  details_json.contents_char
         columns  CountryApplicationId          uniqueidentifier path '::ancestor.CountryApplicationId'
         ,        PricePlanId                   uniqueidentifier path '::ancestor.PricePlanId'
         ,        PricePlanDetailId             uniqueidentifier path 'PricePlanDetailId'
         ,        Title                         varchar2         path 'Title'
         ,        ShortDescription              varchar2         path 'ShortDescription'
         ,        Details                       varchar2         path 'DetailsPlan'
         ,        CountryLanguageId             uniqueidentifier path 'CountryLanguageId'
       ) details
",
                        "Exact Online App Store app price plan elements."
                    );

                    // AppExactOnlineProducts reads the ApplicationExactProduct array from the same
                    // detail-tabs download. It returns one row per product, with a numeric product
                    // id and a description. An app whose array is empty contributes no rows.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppExactOnlineProducts",
                        false,
                        $@"
select apps.country_name
,      apps.ApplicationName
,      apps.IsExactApp
,      apps.AverageRating
,      apps.RatingScore
,      apps.NumberOfVotes
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      apps.PartnerId
,      apps.PartnerName
,      details.*
from   {MainCatalog}.AppCenter.Apps apps
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/GetDetailTabsData?countryApplicationId=' || apps.CountryApplicationId || '&otherTabs=Benefits%2CIntegration%2CPrice%2C'
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       details_json
join   jsontable
       ( 'ApplicationExactProduct[*]'
         passing  details_json.contents_char
         columns  ExactProductId                numeric          path 'ExactProductId'
         ,        Description                   varchar2         path 'Description'
       ) details
",
                        "Exact Online App Store app supported Exact products."
                    );

                    // AppExactOnlineSolutions returns one row per EolSolutions element. Unlike the
                    // other detail-tabs views, it also selects CountryApplicationId from Apps, so
                    // its rows can be joined to the other app views on that key. Its
                    // FilterSolutionId is the value the next view reports as
                    // ParentFilterSolutionId.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppExactOnlineSolutions",
                        false,
                        $@"
select apps.country_name
,      apps.CountryApplicationId
,      apps.ApplicationName
,      apps.IsExactApp
,      apps.AverageRating
,      apps.RatingScore
,      apps.NumberOfVotes
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      apps.PartnerId
,      apps.PartnerName
,      details.*
from   {MainCatalog}.AppCenter.Apps apps
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/GetDetailTabsData?countryApplicationId=' || apps.CountryApplicationId || '&otherTabs=Benefits%2CIntegration%2CPrice%2C'
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       details_json
join   jsontable
       ( 'EolSolutions[*]'
         passing  details_json.contents_char
         columns  FilterSolutionId              numeric          path 'FilterSolutionId'
         ,        Value                         varchar2         path 'Value'
         ,        Description                   varchar2         path 'Description'
         ,        SolutionImage                 varchar2         path 'SolutionImage'
       ) details
",
                        "Exact Online App Store app Exact Online solutions."
                    );

                    // AppExactOnlineSolutionFilterSubscriptions goes down into
                    // EolSolutions[*].FilterSubscriptions[*]. Its '::ancestor.' paths copy the
                    // enclosing solution's id, image, value and description onto every
                    // subscription row. A solution with four subscriptions therefore yields four
                    // rows sharing those parent columns, and a solution without subscriptions
                    // yields none.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "AppCenter",
                        "AppExactOnlineSolutionFilterSubscriptions",
                        false,
                        $@"
select apps.country_name
,      apps.ApplicationName
,      apps.IsExactApp
,      apps.AverageRating
,      apps.RatingScore
,      apps.NumberOfVotes
,      apps.NumberOfConnectedCustomers
,      apps.SeoName
,      apps.PartnerId
,      apps.PartnerName
,      details.*
from   {MainCatalog}.AppCenter.Apps apps
join   httpdownload@datadictionary
       ( url                => 'https://apps.exactonline.com/' || apps.app_center_id || '/V2/Apps/GetDetailTabsData?countryApplicationId=' || apps.CountryApplicationId || '&otherTabs=Benefits%2CIntegration%2CPrice%2C'
       , headers            => 'X-Requested-With=XMLHttpRequest'
       , diskCache          => true
       , diskCacheMaxAgeSec => 604800 /* 1 week */
       )
       details_json
join   jsontable
       ( 'EolSolutions[*].FilterSubscriptions[*]'
         passing  details_json.contents_char
         columns  Value                         varchar2         path 'Value'
         ,        Description                   varchar2         path 'Description'
         ,        ShowCheckMark                 bit              path 'ShowCheckMark'
         ,        ParentFilterSolutionId        numeric          path '::ancestor.FilterSolutionId'
         ,        ParentSolutionImage           varchar2         path '::ancestor.SolutionImage'
         ,        ParentValue                   varchar2         path '::ancestor.Value'
         ,        ParentDescription             varchar2         path '::ancestor.Description'
       ) details
",
                        "Exact Online App Store app Exact solutions."
                    );

                    // SystemDivisionsToQuery returns the SystemPartitions rows for the current
                    // provider instance, found through sys_context('USERENV',
                    // 'PROVIDER_INSTANCE_UID'), that are both selected and active. The code is
                    // returned twice: division_code_c keeps the text and division_code converts it
                    // with to_number. The cost analysis balance views pass the numeric form to the
                    // XML functions and compare the text form with the division code those
                    // functions return.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "SystemDivisionsToQuery",
                        false,
                        $@"
select spn.code 
       division_code_c
,      to_number(spn.code) 
       division_code
from   SystemPartitions@datadictionary spn 
where  spn.provider_instance_uid = sys_context('USERENV', 'PROVIDER_INSTANCE_UID') 
and    spn.is_selected = true
and    spn.is_active  = true
",
                        "Test view."
                    );

                    // BalanceLinesPerPeriodAll fetches per-period balances for every financial
                    // year of each division while calling BalanceLinesPerPeriodEx as few times as
                    // possible. The inner query finds each division's first and last year, range
                    // lists every year between them, and the mod filter keeps the last year and
                    // every fifth year before it. Example: with first year Y and last year Y + 8,
                    // the range holds nine values and Y + 8 and Y + 3 are kept. Each call asks for
                    // four previous years, covering Y + 4 to Y + 8 and Y - 1 to Y + 3. The final
                    // on clause then drops the Y - 1 rows.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Balances",
                        "BalanceLinesPerPeriodAll",
                        false,
                        $@"
select fyr.DIVISION DIVISION_CODE
,      ble.PERIODS_YEAR_REPORTINGYEAR_ATTR
,      ble.REPORTINGPERIOD_ATTR
,      ble.PERIODS_YEAR_YEARS_BALANCE_CODE_ATTR
,      ble.PERIODS_YEAR_YEARS_BALANCE_DESCRIPTION
,      ble.DEBIT - ble.CREDIT balance label '{{res:fenladex_eol_balance}}'
,      ble.DEBIT
,      ble.CREDIT
,      PERIODS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR
,      ble.PERIODS_YEAR_YEARS_BALANCE_LEADCODE
,      ble.PERIODS_YEAR_OPEN
,      ble.PERIODS_YEAR_DEBIT
,      ble.PERIODS_YEAR_CREDIT
,      ble.PERIODS_YEAR_CLOSE
from   ( select fyr.division
         ,      min(fyr.FINYEAR) finyear_min
         ,      max(fyr.FINYEAR) finyear_max
         from   ExactOnlineREST.Financial.FinancialYears fyr
         group
         by     fyr.division
       ) fyr
join   RANGE@DataDictionary(fyr.finyear_max - fyr.finyear_min + 1, fyr.finyear_min) rge
on     mod(finyear_max - rge.value, 5) = 0
--
-- One request per five years. More than 4+1 years leads to only current year being returned.
-- Saves factor 5 at most on API calls.
--
join   ExactOnlineXML.XML.BalanceLinesPerPeriodEx(division => fyr.DIVISION, Params_Year => rge.value, Params_PrevYears => 4) ble
on     ble.PERIODS_YEAR_REPORTINGYEAR_ATTR >= fyr.finyear_min
",
                        "Complete historical balance sheet for per period."
                    );

                    // BalanceLinesPerPeriodCostAnalysisAll makes one
                    // BalanceLinesPerPeriodCostAnalysisEx call per division and financial year
                    // from FinancialYears. It does not use the five-year batching of the previous
                    // view, so a division with ten years costs ten calls. Aliases such as
                    // gl_account_code_attr, leadcode and year_open shorten the long XML column
                    // names. balance is debit minus credit on each line and takes its label from
                    // the resource key.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Balances",
                        "BalanceLinesPerPeriodCostAnalysisAll",
                        false,
                        $@"
select fyr.DIVISION DIVISION_CODE
,      fyr.FINYEAR costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_period_REPORTINGPERIOD_ATTR reportingperiod_attr
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_CODE_ATTR 
       gl_account_code_attr 
       label '{{res:fenladex_eol_gl_account_code}}'
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_DESCRIPTION 
       description
       label '{{res:fenladex_eol_gl_account_description}}'
,      ble.costcenter_code_attr
,      ble.code_attr
,      ble.DEBIT - ble.CREDIT 
       balance 
       label '{{res:fenladex_eol_balance}}'
,      ble.DEBIT debit
,      ble.CREDIT credit
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR type_attr
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_LEADCODe leadcode
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_OPEN year_open
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_DEBIT year_debit
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_CREDIT year_credit
,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_CLOSE year_close
from   ExactOnlineREST.Financial.FinancialYears fyr
join   ExactOnlineXML.XML.BalanceLinesPerPeriodCostAnalysisEx(division => fyr.DIVISION, Params_Year => fyr.FINYEAR) ble
",
                        "Complete historical balance sheet for cost centers and cost units."
                    );

                    // BalanceLinesCostAnalysisAll starts from SystemDivisionsToQuery, so only
                    // selected, active partitions are queried. It takes each division's financial
                    // years from FinYearsEx and calls BalanceLinesCostAnalysisEx once per year
                    // with zero previous years, so each year is fetched exactly once.
                    // Params_AfterEntry is true here. The Processed variant below passes false.
                    // The two also differ in their year join: this view compares fyr.division_code
                    // with the numeric division_code, and that one compares it with the text
                    // division_code_c.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Balances",
                        "BalanceLinesCostAnalysisAll",
                        false,
                        $@"
select ble.division_hid
,      ble.division_name
,      spn.division_code
,      fyr.number_attr costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
,      ble.costcenter_costanalysis_year_years_balance_code_attr
,      ble.costcenter_costanalysis_year_years_balance_description
,      ble.costcenter_code_attr
,      ble.code_attr
,      ble.debit
,      ble.credit
,      ble.debit - ble.credit balance label '{{res:fenladex_eol_balance}}'
,      ble.division_code division
from   SystemDivisionsToQuery spn
join   ExactOnlineXML.XML.FinYearsEx(division => spn.division_code) fyr
on     fyr.division_code = spn.division_code
join   ExactOnlineXML.XML.BalanceLinesCostAnalysisEx
       ( division          => spn.division_code
       , params_year       => fyr.number_attr
       , params_prevyears  => 0
       , Params_AfterEntry => true
       ) 
       ble
on     ble.division_code = spn.division_code_c
",
                        "Complete historical balance sheet for cost centers and cost units per year."
                    );

                    // BalanceLinesCostAnalysisAllProcessed returns the same columns in the same
                    // order as BalanceLinesCostAnalysisAll, so the two totals views below can
                    // share one grouping. It calls BalanceLinesCostAnalysisEx with
                    // Params_AfterEntry false, once per division and year from FinYearsEx. Like
                    // its sibling, it exposes balance as debit minus credit per line.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Balances",
                        "BalanceLinesCostAnalysisAllProcessed",
                        false,
                        $@"
select ble.division_hid
,      ble.division_name
,      spn.division_code
,      fyr.number_attr costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
,      ble.costcenter_costanalysis_year_years_balance_code_attr
,      ble.costcenter_costanalysis_year_years_balance_description
,      ble.costcenter_code_attr
,      ble.code_attr
,      ble.debit
,      ble.credit
,      ble.debit - ble.credit balance label '{{res:fenladex_eol_balance}}'
,      ble.division_code division
from   SystemDivisionsToQuery spn
join   ExactOnlineXML.XML.FinYearsEx(division => spn.division_code) fyr
on     fyr.division_code = spn.division_code_c
join   ExactOnlineXML.XML.BalanceLinesCostAnalysisEx
       ( division          => spn.division_code
       , params_year       => fyr.number_attr
       , params_prevyears  => 0
       , Params_AfterEntry => false
       ) 
       ble
on     ble.division_code = spn.division_code_c
",
                        "Complete historical balance sheet for cost centers and cost units after processing per year."
                    );

                    // BalanceLineTotalsCostAnalysisAll sums debit, credit and balance from
                    // BalanceLinesCostAnalysisAll. It groups by division, year, balance type,
                    // account code and description, cost centre code and code_attr. Because
                    // balance is debit minus credit on each line, the summed balance equals summed
                    // debit minus summed credit. Example: lines of 100/40 and 30/50 give debit
                    // 130, credit 90 and balance 40. division_hid and division_name from the
                    // source are not carried over.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Balances",
                        "BalanceLineTotalsCostAnalysisAll",
                        false,
                        $@"
select ble.division_code
,      ble.costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
,      ble.costcenter_costanalysis_year_years_balance_code_attr
,      ble.costcenter_costanalysis_year_years_balance_description
,      ble.costcenter_code_attr
,      ble.code_attr
,      sum(ble.debit)   debit
,      sum(ble.credit)  credit
,      sum(ble.balance) balance label '{{res:fenladex_eol_balance}}'
,      ble.division
from   ExactOnlineREST.Balances.BalanceLinesCostAnalysisAll ble 
group
by     ble.division_code
,      ble.costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
,      ble.costcenter_costanalysis_year_years_balance_code_attr
,      ble.costcenter_costanalysis_year_years_balance_description
,      ble.costcenter_code_attr
,      ble.code_attr
,      ble.division
",
                        "Complete historical balance sheet summed for cost centers and cost units per year."
                    );

                    // BalanceLineTotalsCostAnalysisAllProcessed applies the same grouping to
                    // BalanceLinesCostAnalysisAllProcessed. Its group by list must name every
                    // non-aggregated column in its select list. A column added to one totals view
                    // normally has to be added to both the select and the group by of the other as
                    // well.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Balances",
                        "BalanceLineTotalsCostAnalysisAllProcessed",
                        false,
                        $@"
select ble.division_code
,      ble.costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
,      ble.costcenter_costanalysis_year_years_balance_code_attr
,      ble.costcenter_costanalysis_year_years_balance_description
,      ble.costcenter_code_attr
,      ble.code_attr
,      sum(ble.debit)   debit
,      sum(ble.credit)  credit
,      sum(ble.balance) balance label '{{res:fenladex_eol_balance}}'
,      ble.division
from   ExactOnlineREST.Balances.BalanceLinesCostAnalysisAllProcessed ble
group
by     ble.division_code
,      ble.costcenter_costanalysis_year_reportingyear_attr
,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
,      ble.costcenter_costanalysis_year_years_balance_code_attr
,      ble.costcenter_costanalysis_year_years_balance_description
,      ble.costcenter_code_attr
,      ble.code_attr
,      ble.division
",
                        "Complete historical balance sheet summed for cost centers and cost units after processing per year."
                    );

                    // PayrollTransactionsAll calls PayrollTransactionsByPayrollYear once for each
                    // row of payrollyears, passing its division code and year number, so the
                    // result combines the transactions of every payroll year. With no payroll
                    // years the join yields no rows. Both payrollyears and the function are named
                    // without a catalog or schema prefix.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Payroll",
                        "PayrollTransactionsAll",
                        false,
                        $@"
select ptn.*
from   payrollyears pyr
join   PayrollTransactionsByPayrollYear(pyr.division_code, pyr.number_attr) ptn
",
                        "Payroll transactions."
                    );

                    // PayrollComponents runs PayrollComponentsByEmploymentConditionGroupCode for
                    // each employment condition group, passing the group's division and code. Rows
                    // are produced per group, so a component returned for several groups appears
                    // once for each of them.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Payroll",
                        "PayrollComponents",
                        false,
                        $@"
select pct.*
from   ExactOnlineREST.Payroll.EmploymentConditionGroups ecp
join   ExactOnlineREST.Payroll.PayrollComponentsByEmploymentConditionGroupCode(ecp.Division, ecp.Code) pct
",
                        "Payroll components of all employment condition groups."
                    );

                    // ItemExtraFieldValues joins Settings to SystemDivisions on division code and
                    // then calls ItemExtraFields with the division code, null and the division's
                    // created value. A division with no matching settings row is skipped. Each
                    // settings row of a division leads to its own function call.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Logistics",
                        "ItemExtraFieldValues",
                        false,
                        $@"
select ief.*
from   ExactOnlineREST.System.Settings stg
join   ExactOnlineREST.System.SystemDivisions sdn
on     sdn.code = stg.division
join   ExactOnlineREST.Logistics.ItemExtraFields(sdn.code, null, sdn.created) ief
where  sdn.status = 1 /* Active. */
",
                        "Values of item extra fields."
                    );

                    // UserRoleProperties is a static table built from one union all branch per
                    // role id. The column names RoleId, RoleDescription and five boolean flags are
                    // given in the first branch only, and later branches match by position. A new
                    // role must therefore supply all seven values in that order. union all does no
                    // duplicate check, so a role id entered twice appears twice. Example: role 402
                    // has ChangesData, IsUserManagement and IsCompanyManagement true and the other
                    // two flags false.
                    result.Add(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        MainCatalog,
                        "Views",
                        "UserRoleProperties",
                        false,
                        $@"
          select    1161 RoleId , 'Anonymise employee and user' RoleDescription      , true ChangesData, true IsUserManagement, false IsCompanyManagement, false IsAccountManagement, true IsPayrollManagement
union all select    1160        , 'Anonymize accounts'                               , true            , false                , false                    , true                     , false
union all select    1142        , 'Approve leave build up registrations'             , true            , false                , false                    , false                    , true
union all select    1067        , 'Approve leave registrations'                      , true            , false                , false                    , false                    , true
union all select    1135        , 'Approve purchase invoices'                        , true            , false                , false                    , false                    , false
union all select    1046        , 'Approve sales quotations'                         , true            , false                , false                    , false                    , false
union all select     702        , 'Approve time & costs'                             , true            , false                , false                    , false                    , false
union all select     402        , 'Assign roles'                                     , true            , true                 , true                     , false                    , false
union all select     256        , 'Authorize payroll transactions'                   , true            , false                , false                    , false                    , true
union all select     255        , 'Calculate payroll transactions'                   , true            , false                , false                    , false                    , true
union all select    1080        , 'Collaborate timesheets'                           , true            , false                , false                    , false                    , false
union all select     258        , 'Correct payroll transactions'                     , true            , false                , false                    , false                    , true
union all select    1121        , 'Correct time entries'                             , true            , false                , false                    , false                    , true
union all select     404        , 'Create and delete administrations'                , true            , true                 , true                     , false                    , false
union all select    1122        , 'Create and update documents'                      , true            , false                , false                    , false                    , false
union all select     259        , 'Create payroll declarations'                      , true            , false                , false                    , false                    , true
union all select    1078        , 'Create timesheets'                                , true            , false                , false                    , false                    , false
union all select    1079        , 'Create timesheets for yourself'                   , true            , false                , false                    , false                    , false
union all select     403        , 'Create users'                                     , true            , true                 , false                    , false                    , false
union all select    1022        , 'Create, update and delete documents'              , true            , false                , false                    , false                    , false
union all select    1012        , 'Credit Management'                                , true            , false                , false                    , true                     , false
union all select     100        , 'Default Role'                                     , false           , false                , false                    , false                    , false
union all select     202        , 'Define banklinks'                                 , true            , false                , false                    , false                    , false
union all select    1076        , 'Define exchange rate company'                     , true            , false                , false                    , false                    , false
union all select     248        , 'Delete payroll transactions'                      , true            , false                , false                    , false                    , true
union all select     400        , 'Edit administrations'                             , true            , true                 , true                     , false                    , false
union all select     401        , 'Edit users'                                       , true            , true                 , false                    , false                    , false
union all select    1015        , 'Enter absence registrations'                      , true            , false                , false                    , false                    , true
union all select    1020        , 'Enter and modify mail messages'                   , true            , false                , false                    , false                    , false
union all select    1065        , 'Enter and modify opportunities'                   , true            , false                , false                    , false                    , false
union all select    1052        , 'Enter and modify user related mail messages'      , true            , false                , false                    , false                    , false
union all select    1063        , 'Enter invoices (Client portal)'                   , true            , false                , false                    , false                    , false
union all select    1140        , 'Enter leave build up registrations'               , true            , false                , false                    , false                    , true
union all select    1141        , 'Enter leave build up registrations for yourself'  , true            , false                , false                    , false                    , true
union all select     801        , 'Enter leave registrations'                        , true            , false                , false                    , false                    , true
union all select    1066        , 'Enter leave registrations for yourself'           , true            , false                , false                    , false                    , true
union all select     330        , 'Enter sales invoices'                             , true            , false                , false                    , false                    , false
union all select     275        , 'Enter sales orders'                               , true            , false                , false                    , false                    , false
union all select     701        , 'Enter time & cost'                                , true            , false                , false                    , false                    , false
union all select    1014        , 'Enter time & costs for yourself'                  , true            , false                , false                    , false                    , false
union all select     250        , 'Enter variable payroll mutations'                 , true            , false                , false                    , false                    , true
union all select     302        , 'Enter, modify and delete bank entries'            , true            , false                , false                    , false                    , false
union all select     303        , 'Enter, modify and delete cash entries'            , true            , false                , false                    , false                    , false
union all select     311        , 'Enter, modify and delete correction entries'      , true            , false                , false                    , false                    , false
union all select     304        , 'Enter, modify and delete general journal entries' , true            , false                , false                    , false                    , false
union all select     301        , 'Enter, modify and delete purchase entries'        , true            , false                , false                    , false                    , false
union all select     273        , 'Enter, modify and delete quotations'              , true            , false                , false                    , false                    , false
union all select    1024        , 'Enter, modify and delete requests'                , true            , false                , false                    , false                    , false
union all select     300        , 'Enter, modify and delete sales entries'           , true            , false                , false                    , false                    , false
union all select     317        , 'Export payments'                                  , true            , false                , false                    , false                    , false
union all select     332        , 'Generate subscription invoices'                   , true            , false                , false                    , false                    , false
union all select     703        , 'Generate time & cost invoices'                    , true            , false                , false                    , false                    , false
union all select     316        , 'Import bank statements'                           , true            , false                , false                    , false                    , false
union all select     315        , 'Import financial entries'                         , true            , false                , false                    , false                    , false
union all select     205        , 'Maintain costanalysis master data'                , true            , false                , false                    , false                    , false
union all select    1132        , 'Maintain dashboard templates'                     , true            , false                , false                    , false                    , false
union all select     211        , 'Maintain exchange rates'                          , true            , false                , false                    , false                    , false
union all select     200        , 'Maintain financial master data'                   , true            , false                , false                    , false                    , false
union all select    1069        , 'Maintain HRM master data'                         , true            , false                , false                    , false                    , true
union all select    1002        , 'Maintain inventory master data'                   , true            , false                , false                    , false                    , false
union all select     140        , 'Maintain layouts'                                 , true            , false                , false                    , false                    , false
union all select     310        , 'Maintain opening balance'                         , true            , false                , false                    , false                    , false
union all select    1055        , 'Maintain payroll financial master data'           , true            , false                , false                    , false                    , true
union all select     253        , 'Maintain payroll master data'                     , true            , false                , false                    , false                    , true
union all select     254        , 'Maintain payroll wage structure'                  , true            , false                , false                    , false                    , true
union all select     210        , 'Maintain periods'                                 , true            , false                , false                    , false                    , false
union all select     280        , 'Maintain purchase process master data'            , true            , false                , false                    , false                    , false
union all select     270        , 'Maintain sales process master data'               , true            , false                , false                    , false                    , false
union all select    1107        , 'Maintain subscription master data'                , true            , false                , false                    , false                    , false
union all select     700        , 'Maintain time & cost master data'                 , true            , false                , false                    , false                    , false
union all select    1130        , 'Maintain workflow master data'                    , true            , false                , false                    , false                    , false
union all select     112        , 'Manage accounts'                                  , true            , false                , false                    , true                     , false
union all select     240        , 'Manage assets'                                    , true            , false                , false                    , false                    , false
union all select     395        , 'Manage backup and restore'                        , true            , false                , false                    , false                    , false
union all select     230        , 'Manage budgets'                                   , true            , false                , false                    , false                    , false
union all select    1081        , 'Manage collaboration'                             , true            , false                , true                     , false                    , false
union all select    1082        , 'Manage collaboration for yourself'                , true            , false                , true                     , false                    , false
union all select    1048        , 'Manage continuous Monitoring'                     , true            , false                , false                    , false                    , false
union all select     277        , 'Manage deliveries and returns'                    , true            , false                , false                    , false                    , false
union all select    1120        , 'Manage document folders'                          , true            , false                , false                    , false                    , false
union all select     251        , 'Manage employees'                                 , true            , false                , false                    , false                    , true
union all select    1073        , 'Manage Employment Payroll Data'                   , true            , false                , false                    , false                    , true
union all select    1072        , 'Manage Employments'                               , true            , false                , false                    , false                    , true
union all select     282        , 'Manage goods receipts and returns'                , true            , false                , false                    , false                    , false
union all select    1137        , 'Manage historical time and costs'                 , true            , false                , false                    , false                    , false
union all select    1075        , 'Manage HRM documents'                             , true            , false                , false                    , false                    , true
union all select    1074        , 'Manage Internal Rate'                             , true            , false                , false                    , false                    , true
union all select     131        , 'Manage items'                                     , true            , false                , false                    , false                    , false
union all select     271        , 'Manage leads'                                     , true            , false                , false                    , false                    , false
union all select     410        , 'Manage license'                                   , true            , false                , true                     , false                    , false
union all select     220        , 'Manage official returns'                          , true            , false                , false                    , false                    , false
union all select     272        , 'Manage opportunities'                             , true            , false                , false                    , false                    , false
union all select    1119        , 'Manage projects'                                  , true            , false                , false                    , false                    , false
union all select     281        , 'Manage purchase orders'                           , true            , false                , false                    , false                    , false
union all select    1016        , 'Manage Schedules'                                 , true            , false                , false                    , false                    , true
union all select     260        , 'Manage stock counts'                              , true            , false                , false                    , false                    , false
union all select     261        , 'Manage stock revaluation'                         , true            , false                , false                    , false                    , false
union all select     274        , 'Manage subscriptions'                             , true            , false                , false                    , false                    , false
union all select    1070        , 'Manage terms'                                     , true            , false                , false                    , false                    , false
union all select     290        , 'Marketing'                                        , false           , false                , false                    , false                    , false
union all select     331        , 'Print and process invoices'                       , true            , false                , false                    , false                    , false
union all select     284        , 'Print purchase orders'                            , true            , false                , false                    , false                    , false
union all select     320        , 'Process and reopen entries'                       , true            , false                , false                    , false                    , false
union all select     257        , 'Process payroll transactions'                     , true            , false                , false                    , false                    , true
union all select     276        , 'Process sales orders'                             , true            , false                , false                    , false                    , false
union all select    1152        , 'Process stock counts'                             , true            , false                , false                    , false                    , false
union all select     283        , 'Purchase overviews'                               , false           , false                , false                    , false                    , false
union all select    1018        , 'Reseller portal sales user'                       , false           , false                , false                    , false                    , false
union all select    1019        , 'Reseller portal support user'                     , false           , false                , false                    , false                    , false
union all select    1050        , 'Select payments'                                  , true            , false                , false                    , false                    , false
union all select     150        , 'Upload documents'                                 , true            , false                , false                    , false                    , false
union all select    1023        , 'Use support functions'                            , true            , false                , false                    , false                    , false
union all select     111        , 'Validate accounts'                                , true            , false                , false                    , true                     , false
union all select    1139        , 'View absence and leave reports'                   , false           , false                , false                    , false                    , true
union all select    1056        , 'View accountancy reports'                         , false           , false                , false                    , false                    , false
union all select     110        , 'View accounts'                                    , false           , false                , false                    , true                     , false
union all select    1025        , 'View administration data'                         , false           , false                , true                     , false                    , false
union all select    1068        , 'View audit trail reports'                         , false           , false                , false                    , false                    , false
union all select    1077        , 'View bill of materials'                           , false           , false                , false                    , false                    , false
union all select    1149        , 'View budget in time entry'                        , false           , false                , false                    , false                    , false
union all select     231        , 'View budgets'                                     , false           , false                , false                    , false                    , false
union all select    1136        , 'View cost price when creating quotation'          , false           , false                , false                    , false                    , false
union all select     370        , 'View creditor reports'                            , false           , false                , false                    , true                     , false
union all select     360        , 'View debtor reports'                              , false           , false                , false                    , true                     , false
union all select    1109        , 'View employment cost reports'                     , false           , false                , false                    , false                    , true
union all select     201        , 'View financial master data'                       , false           , false                , false                    , false                    , false
union all select     350        , 'View general ledger reports'                      , false           , false                , false                    , false                    , false
union all select     113        , 'View Graydon reports'                             , false           , false                , false                    , true                     , false
union all select     262        , 'View inventory overviews'                         , false           , false                , false                    , false                    , false
union all select     130        , 'View item data'                                   , false           , false                , false                    , false                    , false
union all select    1021        , 'View my account data'                             , false           , false                , true                     , false                    , false
union all select     252        , 'View payroll reports'                             , false           , false                , false                    , false                    , false
union all select    1118        , 'View projects'                                    , false           , false                , false                    , false                    , false
union all select     249        , 'View salaries'                                    , false           , false                , false                    , false                    , false
union all select    1117        , 'View subscription management reports'             , false           , false                , false                    , false                    , false
union all select    1100        , 'View subscription MRR reports'                    , false           , false                , false                    , false                    , false
union all select    1106        , 'View subscriptions'                               , false           , false                , false                    , false                    , false
union all select      99        , 'View User'                                        , false           , true                 , true                     , false                    , false
union all select    1026        , 'View user data'                                   , false           , true                 , false                    , false                    , false
",
                        "Value of all User Role Properties");

                    // The shared field is set only after every Add call has run, so callers that
                    // take the lock afterwards find it non-null and skip the build. If any Add
                    // throws, the exception leaves the field null and the next call tries the
                    // whole build again.
                    predefinedQueryDefinition = result;
                }
            }
        }

        // Returns the stored collection, so every call after a successful build receives the same
        // object, built with the arguments of the call that first filled it.
        return predefinedQueryDefinition;
    }
}

/*
 * Builds the provider's list of predefined SQL views over the Exact Online REST, XML and app store
 * sources, and caches it so the list is built only once. The first call takes a lock, starts from
 * the views the base class supplies and appends each view here with its catalog, schema, name, SQL
 * text and resource label and description texts. It then passes the full list to AnalyzeGetViews
 * and stores it in _views. Several views query other views added in this method, so names must
 * stay in step. Views over the XML source are added only when UseXmlProvider is on at build time.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineRestProvider
{
    /// <summary>
    /// Returns the cached view list when one exists, so owner, executionOptions and
    /// sqlExecutionStep only matter on the first call that builds it. Every later caller gets the
    /// same object, whatever arguments it passes. A view added below becomes visible only after the
    /// whole list has been built and stored. Changing a query here therefore has no effect within a
    /// process that has already built the list; the change is picked up by the next build.
    /// </summary>
    public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // First unlocked check. Once _views is set, callers return at once without taking the
        // lock, which keeps the cheap path free of contention. While _views is still null,
        // concurrent callers all fall through to the lock below and queue there. The field is
        // assigned only at the very end of the build, so this check cannot see a list that is
        // still being filled by the thread holding the lock.
        if (_views == null)
        {
            // Serialises the build, so the base call, every Add and AnalyzeGetViews run on one
            // thread at a time. Without the lock, two first callers could each build a list and
            // one would overwrite the other's stored result. The lock is held for the whole build,
            // including the base class call, so anything called from inside must not wait for
            // another thread that is itself blocked on this same lock.
            lock (CLASS_LOCK)
            {
                // Second check inside the lock. A thread that queued while another thread was
                // building finds _views already set here and skips straight to the return. Without
                // this check, each queued thread would rebuild the full list and replace the
                // stored one. If a build throws, _views stays null, so the next caller starts a
                // fresh build instead of receiving a half-filled list.
                if (_views == null)
                {
                    // Reads the setting once, before any view is added, so every conditional block
                    // below sees the same value during a build. Because the finished list is
                    // cached, the value read on the first build decides for the lifetime of _views
                    // whether the XML-based views exist. Turning the setting on later does not add
                    // them to a list that has already been stored.
                    var useXmlProvider = exactOnlineProvider.UseXmlProvider;

                    // Starts from the views the base class defines. The result object is also the
                    // collection that every Add below appends to, so the base views come first in
                    // the list. Each Add receives the same owner, executionOptions and
                    // sqlExecutionStep as this call. MainCatalog is used as the catalog for every
                    // view in this method.
                    var result = base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // Purchase order headers. The incremental line table stores a header as a line
                    // with LineNumber 0, so the filter keeps one row per order. The except list
                    // drops columns that only carry meaning on real lines, such as item, unit and
                    // price, so the view shows header fields only. The SQL text has no braces, so
                    // the $ prefix has no effect on it. Adding a column to exclude means extending
                    // the except list; any other column of the line table passes through
                    // unchanged.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "PurchaseOrdersIncremental", true, $"""

                    select t.* except t.Id, t.LineNumber, t.Item, t.SalesOrderLine, t.Unit, t.UnitPrice, t.Project
                    from   PurchaseOrderLinesIncremental t
                    where  t.LineNumber = 0

                    """, "{res:fenladex_eol_purchase_orders_incremental}", "Headers of purchase orders.", null, null, "Tables constructed by incremental loading through the Sync APIs of Exact Online strongly reflect the inner workings of the Exact Online data model. In this data model, the header of a transaction is registered as a transaction line with the dedicatd line number 0. This view retrieves only the rows that are headers.");
                    // Sales invoice headers, built the same way from the incremental sales invoice
                    // line table by keeping LineNumber 0. The except list differs from the
                    // purchase order view: it also removes the general ledger account and the
                    // start and end times, but keeps Unit. Column lists are therefore not shared
                    // between these views, and each must be kept in step with its own source table
                    // when that table gains or loses columns.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "SalesInvoicesIncremental", true, $"""

                    select t.* except t.Id, t.LineNumber, t.Item, t.SalesOrderLine, t.UnitPrice, t.Project, t.GLAccount, t.EndTime, t.StartTime
                    from   SalesInvoiceLinesIncremental t
                    where  t.LineNumber = 0

                    """, "{res:fenladex_eol_sales_invoices_incremental}", "Headers of sales invoices.", null, null, "Tables constructed by incremental loading through the Sync APIs of Exact Online strongly reflect the inner workings of the Exact Online data model. In this data model, the header of a transaction is registered as a transaction line with the dedicatd line number 0. This view retrieves only the rows that are headers.");
                    // General ledger transaction headers from the incremental transaction line
                    // table, again filtered to LineNumber 0. The removed columns here include
                    // LineType, OffsetID and Quantity in addition to Id, item, project and
                    // account. Rows with any other line number never reach this view. The long
                    // text passed last is the same explanation as for the other incremental header
                    // views, shown to users alongside the view.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "TransactionsIncremental", true, $"""

                    select t.* except t.Id, t.LineNumber, t.Item, t.Project, t.GLAccount, t.LineType, t.OffsetID, t.Quantity
                    from   TransactionLinesIncremental t
                    where  t.LineNumber = 0

                    """, "{res:fenladex_eol_transactions_incremental}", "Headers of general ledger transactions.", null, null, "Tables constructed by incremental loading through the Sync APIs of Exact Online strongly reflect the inner workings of the Exact Online data model. In this data model, the header of a transaction is registered as a transaction line with the dedicatd line number 0. This view retrieves only the rows that are headers.");
                    // Outstanding invoices for every journal type. For each row of the
                    // JournalTypes code table the table function
                    // OutstandingInvoicesOverviewForJournalTypes is called once with that code and
                    // a null first argument, and the journal type code and description are put in
                    // front of its columns. With 6 journal types, 6 calls are made. This string
                    // has no $ prefix, so the '{res:...}' column labels stay literal; adding a
                    // single $ would make the compiler treat those braces as interpolation holes.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "OutstandingInvoicesPerJournalType", true, """

                    select jte.code
                           label '{res:fenladex_eol_journal_type}'
                    ,      jte.description
                           label '{res:fenladex_eol_journal_type_description}'
                    ,      oie.*
                    from   ExactOnlineREST.CodeValues.JournalTypes jte
                    join   ExactOnlineREST.Financial.OutstandingInvoicesOverviewForJournalTypes(null, jte.code) oie

                    """, "{res:fenladex_eol_outstanding_invoices_per_journal_type}", "Open invoices per journal type.", null, null, null);
                    // Time rows from the shared incremental time and cost table, selected by Type
                    // = 1. The companion cost view below reads the same table with Type = 2, so
                    // together the two views split that table; rows with any other Type value
                    // appear in neither. All columns are passed through unchanged with tcl.*, so
                    // the view's columns follow whatever the source table provides.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "PjtTimeTransactionsIncremental", true, $"""

                    select tcl.*
                    from   ExactOnlineREST.Incremental.TimeCostTransactionsIncremental tcl
                    where  tcl.Type = 1

                    """, "{res:fenladex_eol_pjt_time_transactions}", "Time registrations of persons on projects.", null, null, "Tables constructed by incremental loading through the Sync APIs of Exact Online strongly reflect the inner workings of the Exact Online data model. In this data model, rows for project hours of persons and project costs are registered in one table. This view retrieves only the rows that are time registrations of persons on projects.");
                    // Cost rows from the same incremental time and cost table, selected by Type =
                    // 2. Only the Type filter distinguishes this view from the time view above. As
                    // with that view, a query filtering on a project or date still reads the one
                    // incremental table, and the Type test removes the time rows from the result.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "CostTransactionsIncremental", true, $"""

                    select tcl.*
                    from   ExactOnlineREST.Incremental.TimeCostTransactionsIncremental tcl
                    where  tcl.Type = 2

                    """, "{res:fenladex_eol_cost_transactions}", "Cost registrations on projects.", null, null, "Tables constructed by incremental loading through the Sync APIs of Exact Online strongly reflect the inner workings of the Exact Online data model. In this data model, rows for project hours of persons and project costs are registered in one table. This view retrieves only the rows that are time registrations of persons on projects.");

                    // The views in this block read ExactOnlineXML tables, so they are added only
                    // when the XML provider setting read above is on. When it is off, none of
                    // these five views exist in the cached list, including FinancialYearsExtended,
                    // which the two outstanding-items-per-year views in this same block depend on.
                    // Moving one of these views out of the block without the views it reads would
                    // leave a view that refers to a missing name.
                    if (useXmlProvider)
                    {
                        // Derives financial years from the XML financial periods. Rows are grouped
                        // per division and year number: the earliest period start becomes the
                        // year's start, the latest period end its end, and the highest period
                        // number is reported as PERIODS. Example: a year whose periods are
                        // numbered 1 to 12, from January to December, yields one row with
                        // DATESTART on January 1, DATEEND on December 31 and PERIODS 12.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "FinancialYearsExtended", true, """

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

                        """, "{res:fenladex_eol_financial_years_extended}", "Financial years defined for the company.", null, null, "The financial years are derived from the registered financial periods.");

                        // Receivables outstanding at the end of each financial year. For every row
                        // of the FinancialYearsExtended view above, AROutstandingItemsEx is called
                        // once with that year's division and its end date as reference date, so a
                        // company with 8 financial years in 2 divisions costs 16 calls. The year
                        // columns come from the derived view and the item columns from the XML
                        // call, so each item row is tagged with the year it was outstanding in.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "AROutstandingItemsPerFinancialYearUltimo", true, """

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

                        """, "{res:fenladex_eol_ar_outstanding_items_per_financial_year_ultimo}", "The table contains the outstanding sales invoices per ultimo financial year for each of the financial years defined.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");
                        // Receivables outstanding at the end of each financial period. This view
                        // reads the REST FinancialPeriods table instead of the derived years, and
                        // calls AROutstandingItemsEx once per period with that period's end date.
                        // With 12 periods per year this makes twelve times as many calls as the
                        // per-year view, and an item that stays open across several periods
                        // appears once for each of those periods.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "AROutstandingItemsPerFinancialPeriodUltimo", true, """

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

                        """, "{res:fenladex_eol_ar_outstanding_items_per_financial_period_ultimo}", "The table contains the outstanding sales invoices per ultimo financial period for each of the financial periods defined.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");
                        // Payables counterpart of the per-year receivables view. It uses the same
                        // FinancialYearsExtended rows and the same reference date, the year's end,
                        // but calls APOutstandingItemsEx and selects the AP account columns. The
                        // same call count applies: one XML call per division and financial year.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "APOutstandingItemsPerFinancialYearUltimo", true, """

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

                        """, "{res:fenladex_eol_ap_outstanding_items_per_financial_year_ultimo}", "The table contains the outstanding purchase invoices per ultimo financial year for each of the financial years defined.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");
                        // Payables counterpart of the per-period receivables view. It makes one
                        // APOutstandingItemsEx call per row of FinancialPeriods, with the period
                        // end date as reference date and the period's division as the division
                        // argument. The period, year and division columns are renamed to upper
                        // case so they line up with the column names of the per-year views.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "APOutstandingItemsPerFinancialPeriodUltimo", true, """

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

                        """, "{res:fenladex_eol_ap_outstanding_items_per_financial_period_ultimo}", "The table contains the outstanding purchase invoices per ultimo financial period for each of the financial periods defined.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");
                    }

                    // Per-country IBAN formats from a literal JSON document, so no external call
                    // is made. Each element of Data is a four-item array read by position: index 0
                    // the country code, 1 the account length, 2 the format mask and 3 the SEPA
                    // flag. Countries with a null mask give a null format_mask. Adding a country
                    // means appending one four-item array in that exact order. account_length is
                    // declared varchar2, so it comes out as text even though the JSON holds
                    // numbers.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Global", "IBANFormats", false, """

                    select json.country_code
                    ,      json.account_length label 'Account Length (excluding spaces)'
                    ,      json.format_mask
                    ,      json.within_sepa
                    from   jsontable
                           ( 'Data[*]'
                             literal '{ "Data": [ [ "AD", 24, "cckk BBBB SSSS CCCC CCCC CCCC", false ] , [ "AE", 23, "cckk BBBB SSSS CCCC CCCC CCC", false ] , [ "AL", 28, "cckk BBB SSSSK CCCC CCCC CCCC CCCC", false ] , [ "AT", 20, "cckk BBBB BCCC CCCC CCCC", true ] , [ "AZ", 20, null, true ] , [ "BA", 20, "cckk BBBS SSCC CCCC CCKK", false ] , [ "BE", 16, "cckk BBBC CCCC CCKK", true ] , [ "BG", 22, "cckk BBBB SSSS DDCC CCCC CC", true ] , [ "BH", 22, null, false ] , [ "BR", 29, null, false ] , [ "CH", 21, "cckk BBBB BCCC CCCC CCCC C", true ] , [ "CR", 21, null, false ] , [ "CY", 28, "cckk BBBS SSSS CCCC CCCC CCCC CCCC", true ] , [ "CZ", 24, "cckk BBBB SSSS SSCC CCCC CCCC", true ] , [ "DE", 22, "cckk BBBB BBBB CCCC CCCC CC", true ] , [ "DK", 18, "cckk BBBB CCCC CCCC CC", true ] , [ "DO", 28, null, false ] , [ "EE", 20, "cckk BBSS CCCC CCCC CCCK", true ] , [ "ES", 24, "cckk BBBB SSSS KKCC CCCC CCCC", true ] , [ "FI", 18, "cckk BBBB BBCC CCCC CK", true ] , [ "FO", 18, "cckk CCCC CCCC CCCC CC", true ] , [ "FR", 27, "cckk BBBB BSSS SSCC CCCC CCCC CKK", true ] , [ "GB", 22, "cckk BBBB SSSS SSCC CCCC CC", true ] , [ "GE", 22, "cckk BBCC CCCC CCCC CCCC CC", false ] , [ "GI", 23, "cckk BBBB CCCC CCCC CCCC CCC", true ] , [ "GL", 18, "cckk BBBB CCCC CCCC CC", true ] , [ "GR", 27, "cckk BBBS SSSC CCCC CCCC CCCC CCC", true ] , [ "GT", 28, null, false ] , [ "HR", 21, "cckk BBBB BBBC CCCC CCCC C", false ] , [ "HU", 28, "cckk BBBS SSSK CCCC CCCC CCCC CCCK", true ] , [ "IE", 22, "cckk BBBB SSSS SSCC CCCC CC", true ] , [ "IL", 23, "cckk BBB SSS CCCCCCCCCCCCC", false ] , [ "IS", 26, "cckk BBBB TTCC CCCC XXXX XXXX XX", true ] , [ "IT", 27, "cckk KBBB BBSS SSSC CCCC CCCC CCC", true ] , [ "JO", 30, "cckk BBBB CCCC CCCC CCCC CCCC CCCC CCCC C", false ] , [ "KW", 30, null, false ] , [ "LB", 28, "cckk BBBB CCCC CCCC CCCC CCCC CCCC CC", false ] , [ "LI", 21, "cckk BBBB BCCC CCCC CCCC C", true ] , [ "LC", 32, null, false ] , [ "LT", 20, "cckk BBBB BCCC CCCC CCCC", true ] , [ "LU", 20, "cckk BBBC CCCC CCCC CCCC", true ] , [ "LV", 21, "cckk BBBB CCCC CCCC CCCC C", true ] , [ "MC", 27, "cckk BBBB BSSS SSCC CCCC CCCC CKK", true ] , [ "MD", 24, null, false ] , [ "ME", 22, "cckk BBBC CCCC CCCC CCCC KK", false ] , [ "MK", 19, "cckk BBBC CCCC CCCC CKK", false ] , [ "MR", 27, null, false ] , [ "MT", 31, "cckk BBBB SSSS SCCC CCCC CCCC CCCC CCC", true ] , [ "MU", 30, "cckk BBBB BBSS CCCC CCCC CCCC RRRD DD", false ] , [ "NL", 18, "cckk BBBB CCCC CCCC CK", true ] , [ "NO", 15, "cckk BBBB CCCC CCK", true ] , [ "PK", 24, null, false ] , [ "PL", 28, "cckk BBBS SSSK CCCC CCCC CCCC CCCC", true ] , [ "PS", 29, null, false ] , [ "PT", 25, "cckk BBBB SSSS CCCC CCCC CCCK K", true ] , [ "QA", 29, null, false ] , [ "RO", 24, "cckk BBBB CCCC CCCC CCCC CCCC", true ] , [ "RS", 22, "cckk BBBC CCCC CCCC CCCC KK", false ] , [ "SA", 24, "cckk BBCC CCCC CCCC CCCC CCCC", false ] , [ "SE", 24, "cckk BBBB CCCC CCCC CCCC CCCC", true ] , [ "SI", 19, "cckk BBSS SCCC CCCC CKK", true ] , [ "SK", 24, "cckk BBBB SSSS SSCC CCCC CCCC", true ] , [ "SM", 27, "cckk KBBB BBSS SSSX XXXX XXXX XXX", true ] , [ "ST", 25, null, false ] , [ "TN", 24, "cckk BBBB BCCC CCCC CCCC CCCC", false ] , [ "TR", 26, "cckk BBBB BRCC CCCC CCCC CCCC CC", false ] , [ "UA", 29, null, false ] , [ "VG", 24, null, false ] , [ "XK", 20, null, false ] ] }'
                             columns country_code    varchar2 path '[0]'
                             ,       account_length  varchar2 path '[1]'
                             ,       format_mask     varchar2 path '[2]'
                             ,       within_sepa     boolean  path '[3]'
                           )
                           json

                    """, "{res:fenladex_iban_formats}", "Format of IBAN accounts per country.");
                    // Parent and child relations of RGS 3.0 codes, where each level adds three
                    // characters. Example, for a 7-character code: rge.value 0 pairs the code with
                    // itself at level (7-1)/3+1 = 3. Value 1 gives a parent of its first 4
                    // characters at level 2, and value 2 gives its first character at level 1.
                    // Value 3 is dropped because 7 > 9 fails. A prefix that is not itself a code
                    // finds no row in the outer join and is discarded. The parent description is
                    // recased so that only its first letter stays upper case.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "RGS", "RGS30CodeRelations", false, """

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

                    """, "{res:fenladex_eol_rgs_30_code_relations}", "Tree structure of RGS 3.0 codes. RGS stands for 'Referentie Grootboekschema'.");
                    // Same tree query as the RGS 3.0 view, run over the RGS 2.0 code table. The
                    // code is one of four copies that differ only in the table name, so a change
                    // to the level or parent arithmetic must be made in all four. Each code also
                    // relates to itself at parent_level equal to its own level, because rge.value
                    // 0 strips no characters.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "RGS", "RGS20CodeRelations", false, """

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

                    """, "{res:fenladex_eol_rgs_20_code_relations}", "Tree structure of RGS 2.0 codes. RGS stands for 'Referentie Grootboekschema'.");
                    // Same tree query over the RGS 1.0 code table. range@DataDictionary(5, 0)
                    // supplies rge.value 0 to 4, so prefixes up to 12 characters shorter than a
                    // code are tried. A code at a sixth level would not get a relation to its
                    // top-level ancestor unless the first argument is raised.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "RGS", "RGS10CodeRelations", false, """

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

                    """, "{res:fenladex_eol_rgs_10_code_relations}", "Tree structure of RGS 1.0 codes. RGS stands for 'Referentie Grootboekschema'.");
                    // Same tree query over the RGS 1.1 code table, listed after 1.0 and before
                    // nothing else in this group. Like the other three views it keeps only parents
                    // that exist as codes in the same version's table, so relations never cross
                    // between RGS versions.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "RGS", "RGS11CodeRelations", false, """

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

                    """, "{res:fenladex_eol_rgs_11_code_relations}", "Tree structure of RGS 1.1 codes. RGS stands for 'Referentie Grootboekschema'.");
                    // One row per VAT number across all companies that have one; companies without
                    // a VAT number are left out. For each attribute the inner query takes both min
                    // and max, and the outer case keeps the value only when all companies sharing
                    // the VAT number agree. Example: two companies with currency EUR give EUR,
                    // while EUR and USD give null. Because min and max skip nulls, EUR together
                    // with a null currency still gives EUR. division_cnt counts the companies and
                    // division_label_list joins their labels.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Financial", "FiscalVatEntities", true, """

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

                    """, "{res:fenladex_eol_fiscal_vat_entities}", "Legal entities with registered VAT information of the Exact Online companies.");
                    // Financial years derived from REST financial periods. Rows are grouped per
                    // division and year together with the company attributes, which are the same
                    // for all periods of one division. The start is the earliest period start, the
                    // end the latest period end, and periods counts the period rows. Example: 13
                    // periods in one year give periods 13. This view is read by the balance views
                    // below and, unlike FinancialYearsExtended, is added whether or not the XML
                    // provider is on.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Financial", "FinancialYears", true, """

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

                    """, "{res:fenladex_eol_financial_years}", "Financial years.", null, null, "The financial years are derived from the registered financial periods.");

                    // Document attachments offered to the DMS module, one row per attachment; the
                    // row id is the attachment id, not the document id. The inner join drops
                    // documents without attachments, and a document with 3 attachments gives 3
                    // rows. The outer join to Users keeps documents whose creator has no user row,
                    // with a null creator. for_application maps extensions to an application.
                    // can_publish uses shorter lists, so for example .pdf maps to Word but gives
                    // can_publish false. account and divisionlabel are typed nulls that fix the
                    // column type.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, DocumentManagementSchema, "EolDmsDocuments", true, """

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

                    """, "{res:fenladex_eol_dms_documents}", "Documents available for opening by the DMS module of Draritix. DMS stands for 'Document Management System'.");
                    // Received mail messages whose recipient status is one of the four listed in
                    // the comment; any other status is excluded. The status values are written
                    // inline, so a new status that should count as unhandled has to be added to
                    // this list and to the list in the sent-messages view below.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Mailbox", "MailMessagesReceivedUnhandled", false, """

                    select *
                    from   ExactOnlineREST.Mailbox.MailMessagesReceived mrd
                    where  mrd.recipientstatus in (10, 20, 25, 30) /* 10: Draft, 20: Open, 25: Prepared, 30: Approved */

                    """, "{res:fenladex_eol_unhandled_received_mail_messages}", "Mail messages received in Exact Online, but not yet handled.");
                    // Sent mail messages filtered on the same four recipient statuses as the
                    // received view. The alias mrd is reused from that view. Both views pass every
                    // column of their source through unchanged with select *.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Mailbox", "MailMessagesSentUnhandled", false, """

                    select *
                    from   ExactOnlineREST.Mailbox.MailMessagesSent mrd
                    where  mrd.recipientstatus in (10, 20, 25, 30) /* 10: Draft, 20: Open, 25: Prepared, 30: Approved */

                    """, "{res:fenladex_eol_unhandled_sent_mail_messages}", "Mail messages sent in Exact Online, but not yet handled.");

                    // Scrapes the public app store listing pages. The seven-row countries list,
                    // built with union, is crossed with pages 1 to max_pages, so with 20 pages per
                    // country up to 140 pages are downloaded. Each page is cached on disk for up
                    // to a week, and every ApplicationList entry of a page becomes a row. A page
                    // with no list entries adds no rows. The views below read this view back
                    // through {MainCatalog}.AppCenter.Apps, so a renamed column here must be
                    // renamed there as well.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "Apps", false, """

                    select countries.country_name
                    ,      apps.ApplicationDetailId
                           label '{res:fenladex_application_detail_id}'
                    ,      apps.CountryApplicationId
                           label '{res:fenladex_country_application_id}'
                    ,      apps.ApplicationName
                           label '{res:fenladex_application_name}'
                    ,      apps.IsExactApp
                           label '{res:fenladex_is_exact_app}'
                    ,      apps.AverageRating
                           label '{res:fenladex_average_rating}'
                    ,      apps.RatingScore
                           label '{res:fenladex_rating_score}'
                    ,      apps.NumberOfVotes
                           label '{res:fenladex_number_of_votes}'
                    ,      apps.NumberOfConnectedCustomers
                           label '{res:fenladex_number_of_connected_customers}'
                    ,      apps.SeoName
                           label '{res:fenladex_seo_name}'
                    ,      apps.PartnerId
                           label '{res:fenladex_partner_id}'
                    ,      apps.PartnerName
                           label '{res:fenladex_parter_name}'
                    ,      apps.Teaser
                           label '{res:fenladex_teaser}'
                    ,      apps.LogoFileName
                           label '{res:fenladex_logo_file_name}'
                    ,      apps.LogoUrl
                           label '{res:fenladex_logo_url}'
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
                             ,      'NL'       country_name label '{res:fenladex_country_name}'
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

                    """, "{res:fenladex_eol_app_store_apps}", "Exact Online App Store apps.");

                    // Reviews per app. For each app row the page numbers run from 1 to
                    // ceil(NumberOfVotes / 3), so 9 votes give pages 1 to 3 and an app with 0
                    // votes issues no request at all. The query uses the app's country path and
                    // CountryApplicationId to build the review URL. This is an interpolated raw
                    // string: {MainCatalog} is replaced by the catalog name when the list is
                    // built, so any literal brace added here must be doubled.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppReviews", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_reviews}", "Exact Online App Store reviews.");

                    // One detail record per app. The jsontable row path is null, so each
                    // downloaded document yields a single row with the listed fields instead of
                    // one row per array element. The URL puts SeoName and PartnerName in as they
                    // are, so an app whose name differs from the listing's data would give a page
                    // whose fields come back empty. Fields that are nested arrays are listed only
                    // as comments and are not read.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppDetails", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_details}", "Exact Online App Store app details.");

                    // Price plans per app, one row per element of PricePlans in the detail tab
                    // document. The URL includes CountryApplicationId, so it is built from the app
                    // rows of the Apps view. This view and the four below download the same URL
                    // for each app and differ only in the part of the JSON they expand into rows.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppPricePlans", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_price_plans}", "Exact Online App Store app price plans.");

                    // Price plan elements, one row per PricePlanDetails entry inside each plan.
                    // The ::ancestor paths read CountryApplicationId and PricePlanId from the
                    // enclosing plan, so every element row carries the plan it belongs to and can
                    // be joined back to AppPricePlans. A plan with no detail entries contributes
                    // no rows here.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppPricePlanElements", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_price_elements}", "Exact Online App Store app price plan elements.");

                    // Products an app supports, one row per ApplicationExactProduct entry in the
                    // same detail tab document. The app's listing columns are repeated in front of
                    // each product row, so an app supporting 3 products shows up in 3 rows.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppExactOnlineProducts", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_supported_products}", "Exact Online App Store app supported Exact products.");

                    // Solutions per app, one row per EolSolutions entry. This is the only
                    // detail-tab view that also selects the app's CountryApplicationId from the
                    // listing, next to the solution's FilterSolutionId, value, description and
                    // image.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppExactOnlineSolutions", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_solutions}", "Exact Online App Store app Exact Online solutions.");

                    // Filter subscriptions nested inside each solution, one row per
                    // FilterSubscriptions entry. The ::ancestor paths copy the enclosing
                    // solution's id, image, value and description into Parent columns, so each row
                    // names the solution it came from. A solution with no subscriptions adds no
                    // rows.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "AppCenter", "AppExactOnlineSolutionFilterSubscriptions", false, $"""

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

                    """, "{res:fenladex_eol_app_store_app_solution_filter_subscriptions}", "Exact Online App Store app Exact solutions.");

                    // Companies selected and active for the current provider instance. sys_context
                    // returns the provider instance of the current session, so a session only sees
                    // its own partitions. The code is exposed twice: as text in division_code_c
                    // and as a number in division_code. The balance views below pass the number to
                    // XML calls and compare the text form with the division codes those calls
                    // return.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "SystemDivisionsToQuery", false, """

                    select spn.code 
                           division_code_c
                    ,      to_number(spn.code) 
                           division_code
                    from   SystemPartitions@datadictionary spn 
                    where  spn.provider_instance_uid = sys_context('USERENV', 'PROVIDER_INSTANCE_UID') 
                    and    spn.is_selected = true
                    and    spn.is_active  = true

                    """, "{res:fenladex_eol_system_divisions_to_query}", "Selected and active Exact Online companies.");

                    // The SQL text comes from the REQUEST_TABLES_WITHOUT_RIGHTS_QUERY constant
                    // instead of an inline literal, so that constant is the place to change the
                    // query. The long explanation is concatenated from three literals at build
                    // time and passed as the final descriptive argument.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "RequestTablesWithoutRights", false, REQUEST_TABLES_WITHOUT_RIGHTS_QUERY, "{res:fenladex_eol_tables_without_rights}", "Tables on which Exact Online refused the user in this request, with the number of companies and refused calls.", null, null,
                        "Exact Online answers HTTP 403 on a table for which the user lacks the right or the company lacks the module, "
                        + "and the driver skips that refusal. The view is empty when nothing was refused. "
                        + "It reads the register of the calls of this session, limited to the current request when the host provides one.");

                    // Second block of XML-only views, guarded by the same setting. These views
                    // read FinancialYears and SystemDivisionsToQuery, both added earlier whether
                    // or not the XML provider is on, and call XML balance functions that exist
                    // only when it is on.
                    if (useXmlProvider)
                    {
                        // Balances per period across all years, with at most one XML call per five
                        // years. Example: years 2015 to 2023 give range values 2015 to 2023, and
                        // mod(2023 - v, 5) = 0 keeps 2023 and 2018. The 2023 call returns 2019 to
                        // 2023 and the 2018 call returns 2014 to 2018. The final condition then
                        // drops 2014, which lies before the first year. So 2 calls cover 9 years.
                        // balance is debit minus credit.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Balances", "BalanceLinesPerPeriodAll", false, """

                        select fyr.DIVISION DIVISION_CODE
                        ,      fyr.DivisionShortName DIVISION_HID
                        ,      fyr.DivisionName DIVISION_NAME
                        ,      ble.PERIODS_YEAR_REPORTINGYEAR_ATTR
                        ,      ble.REPORTINGPERIOD_ATTR
                        ,      ble.PERIODS_YEAR_YEARS_BALANCE_CODE_ATTR
                        ,      ble.PERIODS_YEAR_YEARS_BALANCE_DESCRIPTION
                        ,      ble.DEBIT - ble.CREDIT balance label '{res:fenladex_eol_balance}'
                        ,      ble.DEBIT
                        ,      ble.CREDIT
                        ,      PERIODS_YEAR_YEARS_BALANCE_BALANCETYPE_ATTR
                        ,      ble.PERIODS_YEAR_YEARS_BALANCE_LEADCODE
                        ,      ble.PERIODS_YEAR_OPEN
                        ,      ble.PERIODS_YEAR_DEBIT
                        ,      ble.PERIODS_YEAR_CREDIT
                        ,      ble.PERIODS_YEAR_CLOSE
                        from   ( select fyr.Division
                                 ,      fyr.DivisionShortName
                                 ,      fyr.DivisionName
                                 ,      min(fyr.FINYEAR) finyear_min
                                 ,      max(fyr.FINYEAR) finyear_max
                                 from   ExactOnlineREST.Financial.FinancialYears fyr
                                 group
                                 by     fyr.Division
                                 ,      fyr.DivisionShortName
                                 ,      fyr.DivisionName
                               ) fyr
                        join   RANGE@DataDictionary(fyr.finyear_max - fyr.finyear_min + 1, fyr.finyear_min) rge
                        on     mod(finyear_max - rge.value, 5) = 0
                        --
                        -- One request per five years. More than 4+1 years leads to only current year being returned.
                        -- Saves factor 5 at most on API calls.
                        --
                        join   ExactOnlineXML.XML.BalanceLinesPerPeriodEx(division => fyr.DIVISION, Params_Year => rge.value, Params_PrevYears => 4) ble
                        on     ble.PERIODS_YEAR_REPORTINGYEAR_ATTR >= fyr.finyear_min

                        """, "{res:fenladex_eol_balance_lines_per_period_all}", "Complete historical balance sheet for per period. Compared to BalanceLinesPerPeriodEx, this view retrieves all years instead of only at most 5 years.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");

                        // Cost center and cost unit balances per period, with one XML call for
                        // every division and financial year listed by the FinancialYears view.
                        // Unlike the view above there is no five-year grouping, so 9 years cost 9
                        // calls per division. The long XML column names are shortened through
                        // aliases, and balance is again debit minus credit.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Balances", "BalanceLinesPerPeriodCostAnalysisAll", false, """

                        select fyr.DIVISION DIVISION_CODE
                        ,      fyr.DivisionShortName DIVISION_HID
                        ,      fyr.FINYEAR costcenter_costanalysis_year_reportingyear_attr
                        ,      ble.costcenter_costanalysis_period_REPORTINGPERIOD_ATTR reportingperiod_attr
                        ,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_CODE_ATTR 
                               gl_account_code_attr 
                               label '{res:fenladex_eol_gl_account_code}'
                        ,      ble.COSTCENTER_COSTANALYSIS_PERIOD_PERIODS_YEAR_YEARS_BALANCE_DESCRIPTION 
                               description
                               label '{res:fenladex_eol_gl_account_description}'
                        ,      ble.costcenter_code_attr
                        ,      ble.code_attr
                        ,      ble.DEBIT - ble.CREDIT 
                               balance 
                               label '{res:fenladex_eol_balance}'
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

                        """, "{res:fenladex_eol_balance_lines_per_period_cost_analysis_all}", "Complete historical balance sheet for cost centers and cost units. Compared to BalanceLinesPerPeriodCostAnalysisEx, this view retrieves all years instead of only at most 5 years.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");

                        // Yearly cost analysis balances for all years of each selected company.
                        // For each division, FinYearsEx lists the years, and
                        // BalanceLinesCostAnalysisEx is called per year with no previous years and
                        // Params_AfterEntry set to true. The result is joined back on the text
                        // division code. A company with 6 years therefore costs one FinYearsEx
                        // call plus 6 balance calls.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Balances", "BalanceLinesCostAnalysisAll", false, """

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
                        ,      ble.debit - ble.credit balance label '{res:fenladex_eol_balance}'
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

                        """, "{res:fenladex_eol_balance_lines_cost_analysis_all}", "Complete historical balance sheet for cost centers and cost units per year. Compared to BalanceLinesCostAnalysisEx, this view retrieves all years instead of only at most 5 years.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");

                        // The same per-year cost analysis query with Params_AfterEntry false. The
                        // FinYearsEx join compares against the text code division_code_c, and the
                        // balance join does the same. Column names match the view above, so the
                        // totals views below can read either one the same way.
                        result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Balances", "BalanceLinesCostAnalysisAllProcessed", false, """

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
                        ,      ble.debit - ble.credit balance label '{res:fenladex_eol_balance}'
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

                        """, "{res:fenladex_eol_balance_lines_cost_analysis_processed_all}", "Complete historical balance sheet for cost centers and cost units after processing per year. This view retrieves all years instead of only at most 5 years such as BalanceLinesPerPeriodCostAnalysisEx.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");
                    }

                    // This if has no braces and guards only the single Add statement that follows.
                    // It is needed because the totals view reads BalanceLinesCostAnalysisAll,
                    // which exists only when the XML provider is on. Inserting a statement between
                    // the if and the Add would leave the Add unguarded.
                    if (useXmlProvider)
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Balances", "BalanceLineTotalsCostAnalysisAll", false, """

                    select ble.division_code
                    ,      ble.division_hid
                    ,      ble.costcenter_costanalysis_year_reportingyear_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_code_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_description
                    ,      ble.costcenter_code_attr
                    ,      ble.code_attr
                    ,      sum(ble.debit)   debit
                    ,      sum(ble.credit)  credit
                    ,      sum(ble.balance) balance label '{res:fenladex_eol_balance}'
                    ,      ble.division
                    from   ExactOnlineREST.Balances.BalanceLinesCostAnalysisAll ble 
                    group
                    by     ble.division_code
                    ,      ble.division_hid
                    ,      ble.costcenter_costanalysis_year_reportingyear_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_code_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_description
                    ,      ble.costcenter_code_attr
                    ,      ble.code_attr
                    ,      ble.division

                    """, "{res:fenladex_eol_balance_line_totals_cost_analysis_all}", "Complete historical balance sheet summed for cost centers and cost units per year. This view retrieves all years instead of only at most 5 years such as BalanceLinesCostAnalysisEx.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");

                    // Totals over the processed cost analysis view, also guarded by a braceless if
                    // that covers only the next statement. The query sums debit, credit and
                    // balance, grouped by division, year, account, cost center and cost unit.
                    // Summing balance gives the same result as subtracting the summed credit from
                    // the summed debit.
                    if (useXmlProvider)
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Balances", "BalanceLineTotalsCostAnalysisAllProcessed", false, """

                    select ble.division_code
                    ,      ble.division_hid
                    ,      ble.costcenter_costanalysis_year_reportingyear_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_code_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_description
                    ,      ble.costcenter_code_attr
                    ,      ble.code_attr
                    ,      sum(ble.debit)   debit
                    ,      sum(ble.credit)  credit
                    ,      sum(ble.balance) balance label '{res:fenladex_eol_balance}'
                    ,      ble.division
                    from   ExactOnlineREST.Balances.BalanceLinesCostAnalysisAllProcessed ble
                    group
                    by     ble.division_code
                    ,      ble.division_hid
                    ,      ble.costcenter_costanalysis_year_reportingyear_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_balancetype_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_code_attr
                    ,      ble.costcenter_costanalysis_year_years_balance_description
                    ,      ble.costcenter_code_attr
                    ,      ble.code_attr
                    ,      ble.division

                    """, "{res:fenladex_eol_balance_line_totals_cost_analysis_processed_all}", "Complete historical balance sheet summed for cost centers and cost units after processing per year. This view retrieves all years instead of only at most 5 years such as BalanceLinesPerPeriodCostAnalysisEx.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");

                    // Payroll transactions for all payroll years. For each row of PayrollYears,
                    // PayrollTransactionsByPayrollYear is called with that division and year
                    // number, so 3 years in 2 divisions cost 6 calls. Both names are used without
                    // catalog or schema qualification.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Payroll", "PayrollTransactionsAll", false, """

                    select ptn.*
                    from   PayrollYears pyr
                    join   PayrollTransactionsByPayrollYear(pyr.division_code, pyr.number_attr) ptn

                    """, "{res:fenladex_eol_payroll_transactions}", "Payroll transactions across all payroll years.", null, null, "The number of rows can be very large for companies with a large number of financial periods. Use consumes potentially many Exact Online API calls depending on the financial periods filtered upon. Always filter on the needed periods.");

                    // Payroll components for every employment condition group. The table function
                    // is called once per group with its division and code, and only the function's
                    // columns are returned.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Payroll", "PayrollComponents", false, """

                    select pct.*
                    from   ExactOnlineREST.Payroll.EmploymentConditionGroups ecp
                    join   ExactOnlineREST.Payroll.PayrollComponentsByEmploymentConditionGroupCode(ecp.Division, ecp.Code) pct

                    """, "{res:fenladex_eol_payroll_components}", "Payroll components of all employment condition groups.");

                    // Extra field values of items in active companies. The query joins settings
                    // rows to companies by division code and keeps status 1. It then calls
                    // ItemExtraFields per company, with a null second argument and the company's
                    // creation date as third argument.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Logistics", "ItemExtraFieldValues", false, """

                    select ief.*
                    from   ExactOnlineREST.System.Settings stg
                    join   ExactOnlineREST.System.SystemDivisions sdn
                    on     sdn.code = stg.division
                    join   ExactOnlineREST.Logistics.ItemExtraFields(sdn.code, null, sdn.created) ief
                    where  sdn.status = 1 /* Active. */

                    """, "{res:fenladex_eol_item_extra_field_values}", "Values of item extra fields.");

                    // Fixed table of user roles written as union all selects. Only the first
                    // select names the columns; every later row is matched by position, so each
                    // row must list the id, the description and the five flags in that same order.
                    // union all keeps duplicate rows, so a role listed twice appears twice. The
                    // ids and flags are literals and do not come from any source.
                    result.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, "Views", "UserRoleProperties", false, """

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

""", "{res:fenladex_eol_user_role_properties}", "Properties of user roles.");

                    // Runs over the complete list, base views included, before it is stored, so
                    // whatever AnalyzeGetViews does sees every view added above. An exception here
                    // also leaves _views null.
                    this.AnalyzeGetViews(owner, executionOptions, sqlExecutionStep, result);
                    // Stored last, after every Add and the analysis have finished. Only from this
                    // point do callers that pass the checks above receive the list instead of
                    // building it themselves.
                    _views = result;
                }
            }
        }

        // Returns the cached list. On a first call this is the list just built; on every later
        // call it is the same object.
        return _views;
    }
}

/*
 * Builds the provider's second set of predefined SQL view definitions once and caches it on the
 * instance, using double-checked locking with a volatile publish. Only the first call that gets
 * through the lock builds the set, so the owner, execution options and execution step passed on
 * that call are the ones used for every view. Later calls get the cached set whatever they pass.
 * The views are layered: small base views (year range, period types, runs, employee subsets) feed
 * larger ones that call a table function once per joined row, and some of those shred returned XML
 * into rows.
 */
using System.Threading;
using Draritix.Data.Providers.Soap;
using Draritix.Basics;


namespace Draritix.Data.Providers.Nmbrs
{
  /// <summary>
  /// Provides access to Nmbrs Nl via SOAP connections.
  /// </summary>
  public partial class NmbrsNlProvider: SoapProvider, IFileManagementProvider
  {
    /// <summary>
    /// Returns v2 of the view definitions.
    /// </summary>
    public PredefinedQueryDefinitions GetV2Views(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The outer null test lets calls after the first skip the lock. The inner test is needed
      // because a thread that waited on the lock must not rebuild a set another thread has just
      // published.
      if (v2Views is null)
        lock (v2ViewsLock)
          if (v2Views is null)
          {
            // The set is built in a local and filled while the lock is held. Only then is it
            // assigned to the shared field. Callers that find the field non-null take the early
            // path and return without waiting on the lock.
            var v2Views = new PredefinedQueryDefinitions();

            // The catalog is read once, so every view in this set is registered under the same
            // value even if MainCatalog changed during the build.
            var cur = MainCatalog;

            // The union all of employee types 2 to 7 keeps duplicate rows rather than removing
            // them. Types 2, 3 and 7 also make up the active view below and types 4 and 6 the
            // inactive view, so type 5 appears only here. Rows here equal active rows plus
            // inactive rows plus type 5 rows.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, EmployeesAllViewName, false, @"
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 2)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 3)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 4)
union 
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 5)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 6)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 7)
", "{res:fenladex_nmbrs_all_employees}");

            // Later per-employee "Current" views read from this view through the Views schema, so
            // which types are listed here decides which employees they call their table functions
            // for.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, EmployeesActiveViewName, false, @"
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 2)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 3)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 7)
", "{res:fenladex_nmbrs_active_employees}");

            // Takes the two types that are in neither the active set nor type 5.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, EmployeesInactiveViewName, false, @"
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 4)
union
all
select *
from   Nmbrs.Employees.EmployeesAll(EmployeeType => 6)
", "{res:fenladex_nmbrs_inactive_employees}");

            // base64_decode turns the text value of each payslip row into the binary DocumentPdf
            // column. Run columns get the CRN_ prefix so they cannot clash with that column.
            // CompanyRuns is registered further down in this same set.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyRunPayslipPdfs", false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      base64_decode(crl.value) DocumentPdf
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.PayslipPdfsByCompanyRunByCompanyRunYear(crn.COMPANY_CODE, crn.id) crl
", "{res:fenladex_nmbrs_company_run_payslip_pdfs}");

            // For every run, every employee of the same company is joined and the calendar
            // function is called with that employee, the run's year and its period end. For
            // example, 3 runs for a company with 10 employees give 30 calls. The employee's
            // COMPANY_CODE is dropped because the run already supplies it as CRN_COMPANY_CODE.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "ScheduleCalendars", false, @"
select /*+ join_parallelization(scr, true) */
    crn.* prefix with 'CRN_'
,      emp.* except COMPANY_CODE prefix with 'EMP_'
,      scr.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Employees.EmployeesAll emp
on     emp.COMPANY_CODE = crn.COMPANY_CODE
join   Nmbrs.Employees.ScheduleCalendarsByEmployeeYearPeriod(emp.Id, crn.Year, crn.PeriodEnd) scr
", "{res:fenladex_nmbrs_schedule_calendars}");

            // One call per year of CompanyLast7Years, so seven calls. Only the work cost columns
            // are returned and the year column is not kept.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "WorkCostsPerYearAndPeriod", false, @"
select /*+ join_parallelization(wct, true) */
    wct.*
from   Nmbrs.Views.CompanyLast7Years cl7
join   Nmbrs.Company.WorkCostsByCompanyYear(cl7.year) wct
", "{res:fenladex_nmbrs_work_costs_per_year_and_period}");

            // Same shape as the work cost view: seven per-year calls, keeping only the run request
            // columns.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "RunRequestsPerYearAndPeriod", false, @"
select /*+ join_parallelization(rrt, true) */
    rrt.*
from   Nmbrs.Views.CompanyLast7Years cl7
join   Nmbrs.Company.RunRequestsByCompanyYear(cl7.year) rrt
", "{res:fenladex_nmbrs_run_requests_per_year_and_period}");

            // Differs from the earlier payslip view in calling the V2 function, which also takes
            // the run's year between the company code and the run id.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunPayslipPdfsV2ViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      base64_decode(crl.value) DocumentPdf
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.RunPayslipPdfsV2ByCompanyYearRun(crn.COMPANY_CODE, crn.year, crn.id) crl
", "{res:fenladex_nmbrs_company_run_payslip_pdfs_v2}");

            // xmltable yields one row per line element of the journal XML in crl.value. HeaderDate
            // and HeaderPeriod use ../../header to climb from the line to its transaction, so
            // every line repeats its transaction's header. Value is read as a number and the rest
            // as text. Because the join is inner, a run whose XML has no line elements yields no
            // rows.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyRunJournalLines", false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunJournalsByCompanyRun(crn.COMPANY_CODE, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_journal_lines}");

            // Same XML shredding as the journal lines view, but the V2 journal function is also
            // given the run's year.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyRunJournalLinesV2", false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunJournalsV2ByCompanyRunYear(crn.COMPANY_CODE, crn.year, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_journal_lines_v2}");

            // Uses the same line layout as the journals, with a single Dim1 dimension column.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunCostCentersV2ViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunCostCentersV2ByCompanyRunYear(crn.COMPANY_CODE, crn.year, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_cost_centers_v2}");

            // Unlike the cost center views, the department XML is also read for a Dim2 column.
            // Each line still repeats its transaction header.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunDepartmentsViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunDepartmentsByCompanyRun(crn.COMPANY_CODE, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Dim2         varchar2 path 'dim2'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_departments}");

            // V2 of the department lines: the function is also given the run's year. The columns
            // are the same, Dim2 included.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunDepartmentsV2ViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunDepartmentsV2ByCompanyRunYear(crn.COMPANY_CODE, crn.Year, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Dim2         varchar2 path 'dim2'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_departments_v2}");

            // Employee journal lines also carry Dim2, matching the department views rather than
            // the cost center views.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunEmployeesViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunEmployeesByCompanyRun(crn.COMPANY_CODE, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Dim2         varchar2 path 'dim2'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_employees}");

            // V2 of the employee lines, passing the run's year as well as company code and run id.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunEmployeesV2ViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunEmployeesV2ByCompanyRunYear(crn.COMPANY_CODE, crn.year, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Dim2         varchar2 path 'dim2'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_employees_v2}");

            // Cost center lines with only Dim1. Its V2 counterpart is the view registered under
            // CompanyRunCostCentersV2ViewName above.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunCostCentersViewName, false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunCostCentersByCompanyRun(crn.COMPANY_CODE, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_cost_centers}");

            // The function is called with the company code and run id only. The result is shredded
            // into the same line columns as the cost center views.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyRunCostCenterCostUnits", false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunCostCentersCostUnitsByCompanyRunYear(crn.COMPANY_CODE, crn.id) crl
join   xmltable
    ( '/transactions/transaction/lines/line'
        passing crl.value
        columns HeaderDate   varchar2 path '../../header/date'
        ,       HeaderPeriod varchar2 path '../../header/period'
        ,       Id           varchar2 path '@id'
        ,       Dim1         varchar2 path 'dim1'
        ,       Value        number   path 'value'
        ,       DebitCredit  varchar2 path 'debitcredit'
        ,       Description  varchar2 path 'description'
    ) xte
", "{res:fenladex_nmbrs_company_run_cost_center_cost_units}");

            // The XPath stops at header, so each transaction gives one row with just its date and
            // period, not one row per line. The left outer join keeps a run whose journal has no
            // header as one row with null header columns.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyRunJournalHeaders", false, @"
select /*+ join_parallelization(crl, true) */
    crn.* prefix with 'CRN_'
,      xte.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunJournalsByCompanyRun(crn.COMPANY_CODE, crn.id) crl
left
outer
join   xmltable
    ( '/transactions/transaction/header'
        passing crl.value
        columns HeaderDate   varchar2 path 'date'
        ,       HeaderPeriod varchar2 path 'period'
    ) xte
", "{res:fenladex_nmbrs_company_run_journal_headers}");

            // Absences are requested per debtor over a window starting 1 January 2000. The end is
            // add_months(trunc(sysdate, -1), 12), so it moves with the current date and lies
            // twelve months past the truncated value. Each debtor costs one call.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorAbsences", false, @"
select abe.* prefix with 'ABE_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.AbsencesByDebtor(dtr.id, to_date('20000101', 'YYYYMMDD'), add_months(trunc(sysdate, -1), 12)) abe
", "{res:fenladex_nmbrs_absences}");

            // The function is called with year(sysdateutc) and a fixed period 12. So it reads one
            // period of the current UTC year, and the year passed changes at the UTC year boundary
            // rather than the local one.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeSchedules", false, @"
select /*+ join_parallelization(ese, true) */
    emp.* prefix with 'EMP_'
,      ese.*
from   Nmbrs.Views.EmployeesAll emp
join   Nmbrs.Employees.EmployeeSchedulesByEmployeeYearPeriod(emp.id, year(sysdateutc), 12) ese
", "{res:fenladex_nmbrs_employee_schedules}");

            // One call per debtor. Both sides are prefixed (DAT_, DTR_) so that columns with the
            // same name on each side, such as an id, stay distinct.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorAccountsAndContacts", false, @"
select /*+ join_parallelization(dat, true) */
    dat.* prefix with 'DAT_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorAccountAndContactsByDebtor(dtr.id) dat
", "{res:fenladex_nmbrs_accounts_and_contacts}");

            // Same per-debtor pattern, with address columns prefixed DAS_. A debtor without
            // addresses drops out because the join is inner.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorAddresses", false, @"
select /*+ join_parallelization(das, true) */
    das.* prefix with 'DAS_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorAddressesByDebtor(dtr.id) das
", "{res:fenladex_nmbrs_debtor_addresses}");

            // Per-debtor bank accounts. The name comes from DebtorBankAccountsViewName rather than
            // a literal, so code elsewhere can refer to it.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, DebtorBankAccountsViewName, false, @"
select /*+ join_parallelization(dbt, true) */
    dbt.* prefix with 'DBT_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorBankAccountsByDebtor(dtr.id) dbt
", "{res:fenladex_nmbrs_debtor_bank_accounts}");

            // Per-debtor contact persons, with the DCN_ and DTR_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorContactPersons", false, @"
select /*+ join_parallelization(dcn, true) */
    dcn.* prefix with 'DCN_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorContactPersonsByDebtor(dtr.id) dcn
", "{res:fenladex_nmbrs_debtor_contact_persons}");

            // Per-debtor departments. The name is taken from DebtorDepartmentsViewName.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, DebtorDepartmentsViewName, false, @"
select /*+ join_parallelization(ddt, true) */
    ddt.* prefix with 'DDT_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorDepartmentsByDebtor(dtr.id) ddt
", "{res:fenladex_nmbrs_debtor_departments}");

            // Per-debtor functions. The name is taken from DebtorFunctionsViewName.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, DebtorFunctionsViewName, false, @"
select /*+ join_parallelization(dfn, true) */
    dfn.* prefix with 'DFN_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorFunctionsByDebtor(dtr.id) dfn
", "{res:fenladex_nmbrs_debtor_functions}");

            // Per-debtor owner rows, one function call per debtor.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorIsOwners", false, @"
select /*+ join_parallelization(dor, true) */
    dor.* prefix with 'DOR_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorIsOwnerByDebtor(dtr.id) dor
", "{res:fenladex_nmbrs_debtor_is_owners}");

            // Per-debtor service levels, with the DSL_ and DTR_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorServiceLevels", false, @"
select /*+ join_parallelization(dsl, true) */
    dsl.* prefix with 'DSL_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorServiceLevelsByDebtor(dtr.id) dsl
", "{res:fenladex_nmbrs_debtor_service_levels}");

            // Per-debtor tags. The name is taken from DebtorTagsViewName.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, DebtorTagsViewName, false, @"
select /*+ join_parallelization(dtg, true) */
    dtg.* prefix with 'DTG_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorTagsByDebtor(dtr.id) dtg
", "{res:fenladex_nmbrs_debtor_tags}");

            // Per-debtor managers, with the MGR_ and DTR_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "DebtorManagers", false, @"
select /*+ join_parallelization(mgr, true) */
    mgr.* prefix with 'MGR_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.ManagersByDebtor(dtr.id) mgr
", "{res:fenladex_nmbrs_debtor_managers}");

            // Per-debtor titles. The name is taken from DebtorTitlesViewName.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, DebtorTitlesViewName, false, @"
select /*+ join_parallelization(dte, true) */
    dte.* prefix with 'DTE_'
,      dtr.* prefix with 'DTR_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorTitlesByDebtor(dtr.id) dte
", "{res:fenladex_nmbrs_debtor_titles}");

            // This and the following "Current" views start from the active employees view, so
            // employees of types 4, 5 and 6 cause no calls. Each active employee costs one
            // function call, and employees with no rows drop out.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeBankAccountsCurrent", false, @"
select /*+ join_parallelization(ebt, true) */
    ebt.* prefix with 'EBT_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeBankAccountsCurrentByEmployee(emp.id) ebt
", "{res:fenladex_nmbrs_employee_bank_accounts_current}");

            // Current contract periods per active employee, with the ECD_ and EMP_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeContractPeriodsCurrent", false, @"
select /*+ join_parallelization(ecd, true) */
    ecd.* prefix with 'ECD_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeContractPeriodsCurrentByEmployee(emp.id) ecd
", "{res:fenladex_nmbrs_employee_contract_periods_current}");

            // Current cost centers per active employee, with the ECR_ and EMP_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeCostCentersCurrent", false, @"
select/*+ join_parallelization(ecr, true) */
    ecr.* prefix with 'ECR_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeCostCentersCurrentByEmployee(emp.id) ecr
", "{res:fenladex_nmbrs_employee_cost_centers_current}");

            // Extra fields per active employee. The name is taken from
            // EmployeeExtraFieldsViewName.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, EmployeeExtraFieldsViewName, false, @"
select /*+ join_parallelization(eed, true) */
    eed.* prefix with 'EED_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeExtraFieldsByEmployee(emp.id) eed
", "{res:fenladex_nmbrs_employee_extra_fields}");

            // Current fixed hour components per active employee. The history over seven years is
            // the EmployeeFixedHourComponents view further down.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeHourComponentsFixedCurrent", false, @"
select /*+ join_parallelization(ehd, true) */
    ehd.* prefix with 'EHD_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeHourComponentsFixedCurrentByEmployee(emp.id) ehd
", "{res:fenladex_nmbrs_employee_hour_components_fixed_current}");

            // Current variable hour components per active employee. The history is
            // EmployeeVariableHourComponents further down.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeHourComponentsVariableCurrent", false, @"
select /*+ join_parallelization(ehe, true) */
    ehe.* prefix with 'EHE_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeHourComponentsVariableCurrentByEmployee(emp.id) ehe
", "{res:fenladex_nmbrs_employee_hour_components_variable_current}");

            // Current labour agreements per active employee, with the ELT_ and EMP_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeLabourAgreementsCurrent", false, @"
select /*+ join_parallelization(elt, true) */
    elt.* prefix with 'ELT_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeLabourAgreementsCurrentByEmployee(emp.id) elt
", "{res:fenladex_nmbrs_employee_labour_agreements_current}");

            // Current lease cars per active employee, with the ELR_ and EMP_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeLeaseCarsCurrent", false, @"
select /*+ join_parallelization(elr, true) */
    elr.* prefix with 'ELR_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeLeaseCarsCurrentByEmployee(emp.id) elr
", "{res:fenladex_nmbrs_employee_lease_cars_current}");

            // Leave balances per active employee. It reuses the alias and the ELR_ prefix of the
            // lease car view, which is harmless because each view is its own query.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeLeaveBalancesCurrent", false, @"
select /*+ join_parallelization(elr, true) */
    elr.* prefix with 'ELR_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeLeaveBalancesByEmployee(emp.id) elr
", "{res:fenladex_nmbrs_employee_leave_balances_current}");

            // Current managers per active employee, with the EMR_ and EMP_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeManagersCurrent", false, @"
select /*+ join_parallelization(emr, true) */
    emr.* prefix with 'EMR_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeeManagersCurrentByEmployee(emp.id) emr
", "{res:fenladex_nmbrs_employee_managers_current}");

            // Fixed period days per active employee, with the EPD_ and EMP_ prefixes.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeePeriodDaysFixedCurrent", false, @"
select /*+ join_parallelization(epd, true) */
    epd.* prefix with 'EPD_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeePeriodDaysFixedCurrentByEmployee(emp.id) epd
", "{res:fenladex_nmbrs_employee_period_days_fixed_current}");

            // Variable period days per active employee. It shares the EPD_ prefix with the fixed
            // variant.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeePeriodDaysVariableCurrent", false, @"
select /*+ join_parallelization(epd, true) */
    epd.* prefix with 'EPD_'
,      emp.* prefix with 'EMP_'
from   Nmbrs.Views.EmployeesActive emp
join   Nmbrs.Employees.EmployeePeriodDaysVariableCurrentByEmployee(emp.id) epd
", "{res:fenladex_nmbrs_employee_period_days_variable_current}");

            // A constant three-row table: M has 12 periods a year, W1 has 53 and W4 has 13. With
            // union all the column names and labels come from the first branch, so the later
            // branches give only values. The three counts add up to 78 periods per year.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "PeriodLengthTypes", false, @"
select 'M'
    period_type
    label '{res:fenladex_nmbrs_period_type}'
,      12
    periods_per_year
    label '{res:fenladex_nmbrs_periods_per_year}'
union all
select 'W1'
,      53
union all
select 'W4'
,      13
", "{res:fenladex_nmbrs_period_types}");

            // The arguments 7 and year(sysdate) - 7 + 1 give a start six years before the current
            // year. If RANGE counts up from that start, the seven values end at the current year.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyLast7Years", false, @"
select yer.value 
    year
    label '{res:fenladex_nmbrs_year}'
from   RANGE@DataDictionary(7, year(sysdate) - 7 + 1) yer
", "{res:fenladex_nmbrs_payroll_years}");

            // With no join condition, every year is combined with every period type and every
            // period number up to that type's periods_per_year. That gives 7 × (12 + 53 + 13) =
            // 546 rows.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyLast7YearPeriods", false, @"
select pte.period_type
    label '{res:fenladex_nmbrs_period_type}'
,      yer.year 
    year
    label '{res:fenladex_nmbrs_year}'
,      rge.value 
    period
    label '{res:fenladex_nmbrs_period}'
from   Nmbrs.Views.CompanyLast7Years yer
join   Nmbrs.Views.PeriodLengthTypes pte
join   RANGE@DataDictionary(pte.periods_per_year) rge
", "{res:fenladex_nmbrs_periods_of_last_7_year}");

            // For each company's current-period row, every employee of that company is paired with
            // the year-period rows of the company's period type. A monthly (M) company gives 7 ×
            // 12 = 84 calls per employee, so 840 for 10 employees. A W1 company gives 7 × 53 = 371
            // per employee.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeFixedHourComponents", false, @"
select /*+ join_parallelization(ehd, true) */
    cpy.company_code
,      emp.* prefix with 'EMP_'
,      prd.* prefix with 'PRD_'
,      ehd.*
from   Nmbrs.Company.CompanyCurrentPeriods cpy
join   Nmbrs.Views.EmployeesAll emp
on     emp.company_code = cpy.company_code
join   Nmbrs.Views.CompanyLast7YearPeriods prd
on     prd.period_type = cpy.period_type
join   Nmbrs.Employees.EmployeeHourComponentsFixedByEmployeeYearPeriod
    ( emp.id
    , prd.year
    , prd.period
    ) ehd
", "{res:fenladex_nmbrs_fixed_hour_components}", "Fixed hour components over the last seven years. Historical variant of EmployeeCurrentHourComponentsFixed.");

            // Same expansion as the fixed variant: company, then employees, then the periods of
            // the company's type over seven years. Each triple calls the variable hour component
            // function once.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "EmployeeVariableHourComponents", false, @"
select /*+ join_parallelization(ehd, true) */
    cpy.company_code
,      emp.* prefix with 'EMP_'
,      prd.* prefix with 'PRD_'
,      ehd.*
from   Nmbrs.Company.CompanyCurrentPeriods cpy
join   Nmbrs.Views.EmployeesAll emp
on     emp.company_code = cpy.company_code
join   Nmbrs.Views.CompanyLast7YearPeriods prd
on     prd.period_type = cpy.period_type
join   Nmbrs.Employees.EmployeeHourComponentsVariableByEmployeeYearPeriod
    ( emp.id
    , prd.year
    , prd.period
    ) ehd
", "{res:fenladex_nmbrs_variable_hour_components}", "Variable hour components over the last seven years. Historical variant of EmployeeCurrentHourComponentsVariable.");

            // Runs are fetched once per year of CompanyLast7Years. Many run views above read from
            // this view, so its row count decides how many per-run calls they make.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, "CompanyRuns", false, @"
select crr.*
from   Nmbrs.Views.CompanyLast7Years pyr
join   Nmbrs.Company.CompanyRunsByCompanyYear(pyr.year) crr
", "{res:fenladex_nmbrsnl_company_runs}");

            // Unlike the other V2 run functions, this one is given the run id before the year.
            v2Views.Add(owner, executionOptions, sqlExecutionStep, cur, ViewsSchemaName, CompanyRunWageCodesViewName, false, @"
select cwe.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunWageCodesV2ByCompanyRunYear(crn.company_code, crn.id, crn.year) cwe
", "{res:fenladex_nmbrs_company_run_wage_codes}");

            // Volatile.Write publishes the filled set with release semantics, so a thread that
            // reads the field as non-null also sees all the Add calls above. this is required
            // because the local of the same name hides the field. If any Add throws, the field
            // stays null and the next call builds the set again.
            Volatile.Write(ref this.v2Views, v2Views);
          }

      // The local's scope has ended, so this name refers to the field here. It holds the cached
      // set whether this call built it or another one did.
      return v2Views;
    }
  }
}

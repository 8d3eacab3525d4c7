/*
 * Builds this provider's predefined query definitions on the first call to GetV1Views and hands
 * back that same set on every later call. Each Add call passes one catalog and schema, a view
 * name, a query text and a resource key. Each query text joins a driving list of debtors, payroll
 * years, company runs or employees with a per-row function, so each row of the list leads to one
 * function call. Views build on each other: PayrollYears feeds the company year views, and
 * CompanyRuns feeds the run and payslip views, so the order of the Add calls follows those
 * dependencies. The set is filled in a local under LockPredefined and only then stored in the
 * _v1Views field that every caller reads.
 */
using Draritix.Data.Providers.Soap;
using Draritix.Basics;
using System;
using System.Data.Common;
using System.Linq;

namespace Draritix.Data.Providers.Nmbrs
{
    public partial class NmbrsNlProvider : SoapProvider,
      IFileManagementProvider
    {
      #region Predefined queries

            /// <summary>
            /// Get the predefined queries.
            /// </summary>
            /// <returns>Sequence with the queries. May be empty.</returns>
            public PredefinedQueryDefinitions GetV1Views(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            {
                // The set is built on the first call and cached in _v1Views. Every later call
                // returns that same instance without reading its arguments, so owner,
                // executionOptions and sqlExecutionStep only take effect on the call that builds
                // it. This outer check lets every call after the first skip the lock.
                if (_v1Views == null)
                {
                    // Two threads arriving together on the first call can both pass the outer
                    // check. LockPredefined makes them take turns, so they do not each start a set
                    // at the same moment.
                    lock (LockPredefined)
                    {
                      // This is checked again under the lock because a thread that waited on it
                      // may find the set already assigned by the thread that held it. Without this
                      // second check, the waiting thread would replace that set with a new one.
                      if (_v1Views == null)
                      {
                          // Every view below shares this catalog and schema. The view texts
                          // further down reach PayrollYears and CompanyRuns through the schema
                          // name Views written out literally. Changing schema here means editing
                          // those texts as well.
                          String catalog = ViewsCatalog;
                          // Only schema Views is filled by this method. The functions and tables
                          // the texts call sit under Nmbrs.Debtor, Nmbrs.Company and
                          // Nmbrs.Employees, and no Add call here defines anything there, so those
                          // names must resolve elsewhere when a view is queried.
                          String schema  = "Views";

                          // The views are listed so that each comes after the views it selects
                          // from: PayrollYears first, then CompanyRuns, then the views that join
                          // CompanyRuns.
                          // Filled in a local that shares the field's name; the field is assigned
                          // only once every view is added, so no thread sees a half-filled set.
                          var _v1Views = new PredefinedQueryDefinitions();

                          #region DebtorAccountAndContacts

                          // The debtor views share one pattern. Each row from Debtors is joined
                          // with a per-debtor function called with dtr.id, so that function runs
                          // once per debtor. The debtor columns get the prefix dtr_ and the detail
                          // columns get their own prefix, so a column name present on both sides
                          // still comes out as two distinct columns. Because this is a plain join,
                          // a debtor for whom the function returns no rows does not appear in the
                          // view.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorAccountAndContacts",
                                       false,
                                       @"select dct.* prefix with 'dct_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorAccountAndContacts(dtr.id) dct",
                                       "{res:fenladex_nmbrs_debtor_account_and_contacts}");

                          #endregion

                          #region DebtorAddresses

                          // Each debtor view gives its detail alias a prefix different from dtr_.
                          // Reusing dtr_ for the detail would make any column name shared by both
                          // sides come out under one name twice.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorAddresses",
                                       false,
                                       @"select das.* prefix with 'das_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorAddress(dtr.id) das",
                                       "{res:fenladex_nmbrs_debtor_addresses}");

                          #endregion
                          #region DebtorServiceLevels

                          // Each service level row returned for a debtor becomes one output row
                          // carrying that debtor's dtr_ columns. A debtor with three service
                          // levels therefore shows up three times, with the same dtr_ values and
                          // three different sets of dsl_ values. The function name is singular,
                          // DebtorServiceLevel, while the view name is plural.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                  catalog,
                                  schema,
                                  "DebtorServiceLevels",
                                  false,
                                  @"select dsl.* prefix with 'dsl_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorServiceLevel(dtr.id) dsl",
                                  "{res:fenladex_nmbrs_debtor_service_levels}");

                          #endregion

                          #region DebtorBankAccounts

                          // Because dtr.* is kept with its prefix, the debtor key used as the join
                          // argument also comes out as dtr_id, and an id column from the function
                          // would come out as dbt_id. Every debtor view here selects dtr.* with
                          // that prefix, so dtr_id is the column that links rows across them.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorBankAccounts",
                                       false,
                                       @"select dbt.* prefix with 'dbt_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorBankAccounts(dtr.id) dbt",
                                       "{res:fenladex_nmbrs_debtor_bank_accounts}");

                          #endregion

                          #region DebtorCompanies

                          // The view and the function share the name DebtorCompanies but live in
                          // different schemas: the view in Views, the function under Nmbrs.Debtor.
                          // A rename of one does not carry over to the other, and the resource key
                          // is a third spelling to keep in step.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorCompanies",
                                       false,
                                       @"select dcy.* prefix with 'dcy_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorCompanies(dtr.id) dcy",
                                       "{res:fenladex_nmbrs_debtor_companies}");

                          #endregion

                          #region DebtorContactPersons

                          // The view name is plural while the called function,
                          // DebtorContactPerson, is singular. The prefix dcn_ differs from the
                          // dct_ used by DebtorAccountAndContacts, so columns from the two views
                          // stay apart if a query joins them on dtr_id.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorContactPersons",
                                       false,
                                       @"select dcn.* prefix with 'dcn_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorContactPerson(dtr.id) dcn",
                                       "{res:fenladex_nmbrs_debtor_contact_persons}");

                          #endregion

                          #region DebtorDepartments

                          // The function runs once per debtor, even for debtors that yield
                          // nothing, so the call count follows the size of Debtors, not the size
                          // of the result. Two debtors with four and zero department rows give two
                          // calls and four output rows.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorDepartments",
                                       false,
                                       @"select ddt.* prefix with 'ddt_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorDepartments(dtr.id) ddt",
                                       "{res:fenladex_nmbrs_debtor_departments}");

                          #endregion

                          #region DebtorFunctions

                          // The prefix dfn_ marks these columns. EmployeesCurrentFunction further
                          // down is an unrelated view: it calls EmployeeCurrentFunction per
                          // employee and adds no prefix.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorFunctions",
                                       false,
                                       @"select dfn.* prefix with 'dfn_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorFunctions(dtr.id) dfn",
                                       "{res:fenladex_nmbrs_debtor_functions}");

                          #endregion

                          #region IsOwnerDebtors

                          // The view name starts with IsOwner, while the function is DebtorIsOwner
                          // and the key is is_owner_debtors. Unlike its neighbours, the name does
                          // not begin with Debtor, so a search for names starting with Debtor
                          // misses it.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "IsOwnerDebtors",
                                       false,
                                       @"select dir.* prefix with 'dir_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorIsOwner(dtr.id) dir",
                                       "{res:fenladex_nmbrs_is_owner_debtors}");

                          #endregion

                          #region DebtorTags

                          // As in every debtor view, the detail alias comes first in the select
                          // list and dtr_ columns follow, so the dtg_ columns precede the debtor
                          // columns. A debtor with five tags contributes five rows.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorTags",
                                       false,
                                       @"select dtg.* prefix with 'dtg_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorTags(dtr.id) dtg",
                                       "{res:fenladex_nmbrs_debtor_tags}");

                          #endregion

                          #region DebtorTitles

                          // Last of the eleven debtor views. Nothing added later in this method
                          // selects from any debtor view, so these can be reordered among
                          // themselves without affecting the rest.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "DebtorTitles",
                                       false,
                                       @"select dte.* prefix with 'dte_'
,      dtr.* prefix with 'dtr_'
from   Nmbrs.Debtor.Debtors dtr
join   Nmbrs.Debtor.DebtorTitles(dtr.id) dte",
                                       "{res:fenladex_nmbrs_debtor_titles}");

                          #endregion

                          #region PayrollYears

                          // The company year views fan out from this view. The first argument to
                          // range is the year taken from sysdateutc, minus 2010, plus 1. A year of
                          // 2025 gives 2025 - 2010 + 1 = 16, the number of years from 2010 through
                          // 2025 inclusive, and 2010 is passed as the second argument. The year
                          // comes from sysdateutc inside the query text, not from C#, and the
                          // count grows by one every calendar year. Every view that joins this one
                          // makes one per-year call for each of its rows, so their number of calls
                          // grows with it. CompanyRuns and the four company year views after it
                          // select pyr.year, so renaming this view or its year column breaks them.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "PayrollYears",
                                       false,
                                       @"select value 
    year
    label 'Year'
from   range@DataDictionary(to_number(to_char(trunc(sysdateutc, -2), 'YYYY')) - 2010 + 1, 2010)
",
                                       "{res:fenladex_nmbrs_payroll_years}");

                          #endregion

                          #region CompanyRuns

                          // The run views below select crn.company_code, crn.id and crn.year from
                          // this view. Whatever CompanyRunsYear returns must therefore keep those
                          // three columns; removing or renaming one breaks every CompanyRun view
                          // and both Payslip views. CompanyRunsYear is called once for each
                          // PayrollYears row.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "CompanyRuns",
                                       false,
                                       @"select crr.*
from   Nmbrs.Views.PayrollYears pyr
join   Nmbrs.Company.CompanyRunsYear(pyr.year) crr",
                                       "{res:fenladex_nmbrsnl_company_runs}");

                          #endregion

                          #region CompanyRunRequests

                          // Like CompanyRuns, this view and the three after it call their per-year
                          // function once for each PayrollYears row. They pass the function's
                          // columns through without a prefix.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "CompanyRunRequests",
                                       false,
                                       @"select crt.*
from   Nmbrs.Views.PayrollYears pyr
join   Nmbrs.Company.CompanyRunRequestsYear(pyr.year) crt",
                                       "{res:fenladex_nmbrs_company_run_requests}");

                          #endregion

                          #region CompanyWorkCosts

                          // With the sixteen PayrollYears rows from the example above, a query
                          // here makes sixteen CompanyWorkCostsYear calls, one per year from 2010
                          // on, and the output is the union of the rows they return. A year for
                          // which the function returns nothing contributes no rows.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "CompanyWorkCosts",
                                       false,
                                       @"select cwt.*
from   Nmbrs.Views.PayrollYears pyr
join   Nmbrs.Company.CompanyWorkCostsYear(pyr.year) cwt",
                                       "{res:fenladex_nmbrs_company_work_costs}");

                          #endregion

                          #region CompanyWageCodes

                          // The per-year function here is CompanyWageCodesYearReport, which ends
                          // in Report rather than Year like its neighbours. CompanyRunWageCodes
                          // and CompanyRunReportWageCodes further down are different views that
                          // call per-run functions through CompanyRuns, not per-year functions.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "CompanyWageCodes",
                                       false,
                                       @"select cwr.*
from   Nmbrs.Views.PayrollYears pyr
join   Nmbrs.Company.CompanyWageCodesYearReport(pyr.year) cwr",
                                       "{res:fenladex_nmbrs_company_wage_codes}");

                          #endregion

                          #region CompanyWageTaxes

                          // Only pyr.year flows into CompanyWageTaxesYear, since PayrollYears has
                          // that one column, labelled Year. Apart from CompanyRuns, none of the
                          // views added after this one selects from any per-year view.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "CompanyWageTaxes",
                                       false,
                                       @"select cwx.*
from   Nmbrs.Views.PayrollYears pyr
join   Nmbrs.Company.CompanyWageTaxesYear(pyr.year) cwx",
                                       "{res:fenladex_nmbrs_company_wage_taxes}");

                          #endregion

                          #region CompanyRunCostCenters

                          // From here on, the run view names come from named members instead of
                          // string literals, so a rename goes through that member. Each run view
                          // calls its function once per CompanyRuns row, which means once per run
                          // across all payroll years counted from 2010.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunCostCentersName,
                                       false,
                                       @"select ccr.*
from   Nmbrs.Views.CompanyRuns crn
join   Nmbrs.Company.CompanyRunCostCenters(crn.company_code, crn.id) ccr",
                                       "{res:fenladex_nmbrs_company_run_cost_centers}");

                          #endregion

                          #region CompanyRunCostCentersV2

                          // The V2 variant passes crn.year as a third argument. It points at the
                          // same resource key as the view above, as do the other Departments,
                          // Employees and Journals pairs below, so editing that resource affects
                          // both views of each pair.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunCostCentersV2Name,
                                       false,
                                       @"select ccr.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunCostCentersV2(crn.company_code, crn.id, crn.year) ccr",
                                       "{res:fenladex_nmbrs_company_run_cost_centers}");

                          #endregion

                          #region CompanyRunCostCentersCostUnits

                          // Two arguments only, company_code and id, and no V2 counterpart is
                          // added in this method. Each CompanyRuns row feeds one call, so fifty
                          // runs over all years give fifty calls, whatever number of cost units
                          // each returns.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunCostCentersCostUnitsName,
                                       false,
                                       @"select ccu.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunCostCentersCostUnits(crn.company_code, crn.id) ccu",
                                       "{res:fenladex_nmbrs_company_run_cost_center_cost_units}");

                          #endregion

                          #region CompanyRunDepartments

                          // The two-argument form leaves crn.year unused, so the function receives
                          // the run by company code and id alone, while the V2 view right after
                          // also passes the year. CompanyRunDepartmentsName and
                          // CompanyRunDepartmentsV2Name are separate members, so each of the two
                          // views can be renamed on its own.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunDepartmentsName,
                                       false,
                                       @"select crd.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunDepartments(crn.company_code, crn.id) crd",
                                       "{res:fenladex_nmbrs_company_run_departments}");

                          #endregion

                          #region CompanyRunDepartmentsV2

                          // Uses the same alias crd and the same resource key as
                          // CompanyRunDepartments; only the function and its third argument
                          // differ. crn.year is a column of CompanyRuns, which passes every column
                          // of CompanyRunsYear through unchanged with select crr.*.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunDepartmentsV2Name,
                                       false,
                                       @"select crd.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunDepartmentsV2(crn.company_code, crn.id, crn.year) crd",
                                       "{res:fenladex_nmbrs_company_run_departments}");

                          #endregion

                          #region CompanyRunEmployees

                          // Despite the word Employees, this view is driven by company runs, not
                          // by EmployeesAll. Its rows come from one CompanyRunEmployees call per
                          // CompanyRuns row.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunEmployeesName,
                                       false,
                                       @"select cre.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunEmployees(crn.company_code, crn.id) cre",
                                       "{res:fenladex_nmbrs_company_run_employees}");

                          #endregion

                          #region CompanyRunEmployeesV2

                          // Pairs with the view above through the shared alias cre and the
                          // resource key fenladex_nmbrs_company_run_employees. The three-argument
                          // call is the only difference between the two texts.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunEmployeesV2Name,
                                       false,
                                       @"select cre.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunEmployeesV2(crn.company_code, crn.id, crn.year) cre",
                                       "{res:fenladex_nmbrs_company_run_employees}");

                          #endregion

                          #region CompanyRunJournals

                          // Like the other run views without V2, this text passes only
                          // company_code and id. The V2 view next reuses its alias crj, so the two
                          // texts are identical apart from the function name and the added
                          // crn.year.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunJournalsName,
                                       false,
                                       @"select crj.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunJournals(crn.company_code, crn.id) crj",
                                       "{res:fenladex_nmbrs_company_run_journals}");

                          #endregion

                          #region CompanyRunJournalsV2

                          // Last of the three V2 pairs. Each pair differs only in function name
                          // and in the crn.year argument, so a change to one text, such as an
                          // extra filter, needs mirroring in its partner if both are to return the
                          // same shape.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunJournalsV2Name,
                                       false,
                                       @"select crj.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunJournalsV2(crn.company_code, crn.id, crn.year) crj",
                                       "{res:fenladex_nmbrs_company_run_journals}");

                          #endregion

                          #region CompanyRunPayslipPdfs

                          // Unlike the other names without V2, this view calls the three-argument
                          // V2 function and so depends on crn.year as well as company_code and id.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunPayslipPdfsName,
                                       false,
                                       @"select crp.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunPayslipPdfsV2(crn.company_code, crn.id, crn.year) crp",
                                       "{res:fenladex_nmbrs_company_run_payslip_pdfs}");

                          #endregion

                          #region CompanyRunPayslips

                          // This view makes a two-argument call without V2. It shares both the
                          // alias crp and the resource key fenladex_nmbrs_company_run_payslip_pdfs
                          // with CompanyRunPayslipPdfs above, so that resource serves both views.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunPayslipsName,
                                       false,
                                       @"select crp.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunPayslips(crn.company_code, crn.id) crp",
                                       "{res:fenladex_nmbrs_company_run_payslip_pdfs}");

                          #endregion

                          #region CompanyRunReportWageCodes

                          // Calls CompanyRunReportWageCodes with two arguments.
                          // CompanyRunWageCodes next also uses the alias cwe, but aliases are
                          // scoped to one query text, so the reuse does not link the two views.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunReportWageCodesName,
                                       false,
                                       @"select cwe.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunReportWageCodes(crn.company_code, crn.id) cwe",
                                       "{res:fenladex_nmbrs_company_run_report_wage_codes}");

                          #endregion

                          #region CompanyRunWageCodes

                          // This view also calls a three-argument V2 function,
                          // CompanyRunWageCodesV2, although its name member has no V2 in it. Like
                          // CompanyRunPayslipPdfs, it therefore needs crn.year from CompanyRuns.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       CompanyRunWageCodesName,
                                       false,
                                       @"select cwe.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.CompanyRunWageCodesV2(crn.company_code, crn.id, crn.year) cwe",
                                       "{res:fenladex_nmbrs_company_run_wage_codes}");

                          #endregion

                          #region PayslipsV2

                          // PayslipsV2 and PayslipPdfs keep literal names but fan out from
                          // CompanyRuns like the run views. They need company_code and id, and
                          // PayslipsV2 also needs year.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "PayslipsV2",
                                       false,
                                       @"select psp.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.PayslipsV2ByCompanyRunAndYear(crn.company_code, crn.id, crn.year) psp",
                                       "{res:fenladex_nmbrs_payslips}");

                          #endregion

                          #region PayslipPdfs

                          // The two-argument function PayslipPdfsByCompanyAndRun takes no year,
                          // unlike PayslipsV2 above. This is the last view driven by CompanyRuns,
                          // and the views after it are driven by EmployeesAll, so CompanyRuns can
                          // move only while it stays ahead of this one.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "PayslipPdfs",
                                       false,
                                       @"select psp.*
from   Nmbrs.Views.companyruns crn
join   Nmbrs.Company.PayslipPdfsByCompanyAndRun(crn.company_code, crn.id) psp",
                                       "{res:fenladex_nmbrs_payslipd_pdfs}");

                          #endregion

                          #region EmployeeAbsences

                          // The employee views follow one pattern. Every employee from
                          // EmployeesAll is joined with a per-employee function called with
                          // emp.id. Unlike the debtor views, no prefix is added, so employee and
                          // detail columns keep their own names in one result. emp.id is left out
                          // of the output and serves only as the join argument. Because this is a
                          // plain join, an employee for whom the function returns no rows does not
                          // appear.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeeAbsences",
                                       false,
                                       @"select emp.* except emp.id
,      eae.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeAbsences(emp.id) eae",
                                       "{res:fenladex_nmbrs_employee_absences}");

                          #endregion

                          #region EmployeeChildren

                          // An employee with two children yields two rows. Because emp.* except
                          // emp.id drops only the id, every other employee column repeats on each
                          // child row.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeeChildren",
                                       false,
                                       @"select emp.* except emp.id
,      ecd.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeChildren(emp.id) ecd",
                                       "{res:fenladex_nmbrs_employee_children}");

                          #endregion

                          #region EmployeeContracts

                          // The name comes from EmployeeContractsName while the function is
                          // EmployeeContractsV2, so the view's columns are whatever that V2
                          // function returns.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       EmployeeContractsName,
                                       false,
                                       @"select emp.* except emp.id
,      ecd.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeContractsV2(emp.id) ecd",
                                       "{res:fenladex_nmbrs_employee_contracts}");

                          #endregion

                          #region EmployeesCurrentAddresses

                          // Each Current view that follows calls its own function with the alias
                          // t. A query on one of them makes as many calls as EmployeesAll has
                          // rows.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentAddresses",
                                       false,
                                       @"select emp.* except emp.id
,      eds.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentAddresses(emp.id) eds",
                                       "{res:fenladex_nmbrs_employees_current_addresses}");

                          #endregion

                          #region EmployeesCurrentBankAccounts

                          // The view name says Employees, the function says Employee and the key
                          // says employee_current_bank_accounts; these three spellings are edited
                          // separately when renaming. An employee with two current bank accounts
                          // gives two rows.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentBankAccounts",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentBankAccounts(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_current_bank_accounts}");

                          #endregion

                          #region EmployeesCurrentCostCenter

                          // The view and function names use the singular CostCenter, but the
                          // resource key ends in current_cost_centers. If the function returns
                          // more than one row for an employee, that employee appears that many
                          // times, since nothing in the text limits it to one.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentCostCenter",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentCostCenter(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_current_cost_centers}");

                          #endregion

                          #region EmployeesCurrentDepartment

                          // Same split as the cost center view above: singular names, plural key
                          // employee_current_departments. The output exposes no employee id
                          // because emp.id is dropped, so a caller matching rows to employees uses
                          // other EmployeesAll columns, unless the function returns an id of its
                          // own.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentDepartment",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentDepartment(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_current_departments}");

                          #endregion

                          #region EmployeesCurrentFunction

                          // The resource key is plural, current_functions, while the view and
                          // function are singular. Apart from names, this text is identical to its
                          // neighbours, so a change to the employee pattern, such as keeping
                          // emp.id, has to be made in each of these Add calls.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentFunction",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentFunction(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_current_functions}");

                          #endregion

                          #region EmployeesCurrentHourComponentsFixed

                          // The fixed and variable hour views are separate Add calls with separate
                          // functions, so a query wanting both reads both views. The key orders
                          // its words as hour_fixed_components, unlike the view name.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentHourComponentsFixed",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentHourComponentsFixed(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_current_hour_fixed_components}");

                          #endregion

                          #region EmployeesCurrentHourComponentsVar

                          // The view name abbreviates to Var, while the key spells out variable
                          // and leaves out employee:
                          // fenladex_nmbrs_current_hour_variable_components. A search for the view
                          // name will not find its key.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentHourComponentsVar",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentHourComponentsVar(emp.id) t",
                                       "{res:fenladex_nmbrs_current_hour_variable_components}");

                          #endregion

                          #region EmployeesCurrentLeaseCar

                          // The key current_employee_lease_cars puts employee after current, the
                          // reverse of the order in the bank account, cost center, department and
                          // function keys above. The period days fixed key that follows has no
                          // employee part at all.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentLeaseCar",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentLeaseCar(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_lease_cars}");

                          #endregion

                          #region EmployeesCurrentPeriodDaysFixed

                          // Its key, fenladex_nmbrs_current_period_days_fixed, contains neither
                          // employee nor employees. The variable counterpart comes three views
                          // later as EmployeesCurrentPeriodDaysVariable, after the contract period
                          // and company period views.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentPeriodDaysFixed",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentPeriodDaysFixed(emp.id) t",
                                       "{res:fenladex_nmbrs_current_period_days_fixed}");

                          #endregion

                          #region EmployeesCurrentContractPeriods

                          // Its resource key, current_employee_contract_periods, is reused by
                          // EmployeesCurrentCompanyPeriod next, so a change to that resource
                          // affects both views. EmployeeContracts above calls a different
                          // function, EmployeeContractsV2.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentContractPeriods",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentContractPeriods(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_contract_periods}");

                          #endregion

                          #region EmployeesCurrentCompanyPeriod

                          // Calls EmployeeCurrentCompanyPeriod per employee. Only the function
                          // name separates this text from the contract periods view above, and the
                          // two views also share a resource key.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentCompanyPeriod",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentCompanyPeriod(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_contract_periods}");

                          #endregion

                          #region EmployeesCurrentPeriodDaysVariable

                          // Here the view name spells Variable in full, unlike the
                          // HourComponentsVar and WageComponentsVar views, which abbreviate it.
                          // Its key ends in period_days_variable.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentPeriodDaysVariable",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentPeriodDaysVariable(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_period_days_variable}");

                          #endregion

                          #region EmployeesCurrentPersonalInformation

                          // The key is pluralised as personal_informations. With 300 employees in
                          // EmployeesAll, a query on this view issues 300
                          // EmployeeCurrentPersonalInformation calls.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentPersonalInformation",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentPersonalInformation(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_personal_informations}");

                          #endregion

                          #region EmployeesCurrentSalary

                          // Salary rows come out alongside every EmployeesAll column except id, so
                          // each output row carries the full employee record. Narrowing the select
                          // list would shrink rows but change this view's columns for every
                          // caller.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentSalary",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentSalary(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_salaries}");

                          #endregion

                          #region EmployeesCurrentSchedule

                          // Key current_employee_schedules. The text adds no filter of its own, so
                          // which schedule counts as current depends entirely on what
                          // EmployeeCurrentSchedule returns per employee.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentSchedule",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentSchedule(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_schedules}");

                          #endregion

                          #region EmployeesCurrentSVW

                          // Singular counterpart of EmployeeSVWs further down. The two views call
                          // different functions, EmployeeCurrentSVW here and EmployeeSVWs there,
                          // and have different resource keys.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentSVW",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentSVW(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_svws}");

                          #endregion

                          #region EmployeesCurrentWageComponentsFixed

                          // The key orders its words as wage_fixed_components, matching the hour
                          // fixed key above, while the view name puts Fixed last.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentWageComponentsFixed",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentWageComponentsFixed(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_wage_fixed_components}");

                          #endregion

                          #region EmployeesCurrentWageComponentsVar

                          // The view name abbreviates to Var while the key spells variable:
                          // current_employee_wage_variable_components. Unlike the hour variable
                          // key, this one includes employee.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentWageComponentsVar",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentWageComponentsVar(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_wage_variable_components}");

                          #endregion

                          #region EmployeesCurrentWageTax

                          // Singular view and function, plural key current_employee_wage_taxes.
                          // This is the last current view; EmployeeWageTaxes below is a separate
                          // view with its own function, EmployeeWageTaxes, and its own key,
                          // employee_wage_taxes.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeesCurrentWageTax",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeCurrentWageTax(emp.id) t",
                                       "{res:fenladex_nmbrs_current_employee_wage_taxes}");

                          #endregion

                          #region EmployeeExtraFields

                          // The remaining employee views mix literal names with named members. A
                          // view whose name comes from a member is renamed through that member.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       EmployeeExtraFieldsName,
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeExtraFields(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_extra_fields}");

                          #endregion

                          #region EmployeeLeaveBalances

                          // The literal name is plural while the function, EmployeeLeaveBalance,
                          // is singular. No name member is used, so a rename edits the string
                          // here.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       "EmployeeLeaveBalances",
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeLeaveBalance(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_leave_balances}");

                          #endregion

                          #region EmployeePartners

                          // The name comes from EmployeePartnersName, and the called function,
                          // EmployeePartner, is singular. Callers query by whatever value that
                          // member holds, while the resource key stays the literal
                          // employee_partners.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       EmployeePartnersName,
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeePartner(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_partners}");

                          #endregion

                          #region EmployeeServiceIntervals

                          // Both the name member and the function use ServiceIntervals. Each
                          // output row holds every employee column except id, followed by the
                          // function's columns, one row per returned interval.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       EmployeeServiceIntervalsName,
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeServiceIntervals(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_service_intervals}");

                          #endregion

                          #region EmployeeSVWs

                          // Named through EmployeeSvwsName, with Svws in mixed case, while the
                          // function and key spell SVWs and svws. Searches across these spellings
                          // need to ignore case.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       EmployeeSvwsName,
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeSVWs(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_svws}");

                          #endregion

                          #region EmployeeWageTaxes

                          // Last view added before the filled local is stored in the field. Any
                          // view added later belongs above that assignment so that it is part of
                          // the set every caller receives.
                          _v1Views.Add(owner, executionOptions, sqlExecutionStep,
                                       catalog,
                                       schema,
                                       EmployeeWageTaxesName,
                                       false,
                                       @"select emp.* except emp.id
,      t.*
from   Nmbrs.Employees.EmployeesAll emp
join   Nmbrs.Employees.EmployeeWageTaxes(emp.id) t",
                                       "{res:fenladex_nmbrs_employee_wage_taxes}");

                          #endregion

                          // this. is needed because the local shadows the field. This store must
                          // stay the last step. Moving it earlier would let another thread's outer
                          // check see a non-null, partly filled set and return it. If any Add
                          // above throws, the field stays null and the next call starts again from
                          // an empty set.
                          this._v1Views = _v1Views;
                      }
                    }
                }

                // This method never returns null. Either the set was assigned on this call or an
                // earlier one, or an exception propagates.
                return _v1Views;
            }

      #endregion
    }
}

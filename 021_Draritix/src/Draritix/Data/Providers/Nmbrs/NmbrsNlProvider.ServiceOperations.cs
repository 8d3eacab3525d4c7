/*
 * Declares the static lookup data of the payroll SOAP provider: the key columns linking two
 * employee queries, a glossary of payroll terms, Dutch formatting, reference timestamps, a polling
 * interval, status words that count as success or failure, a shared lock object and the catalogue
 * of remote write operations with their parameters. Every member is static and readonly, so one
 * copy serves every instance of the class in the process. No member here runs code of its own;
 * each is filled once when the type is initialized. SyncLock is the only member whose purpose is
 * coordination, and as a static object one lock on it covers all instances at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Nmbrs;

public partial class NmbrsNlProvider : SoapProvider, IFileManagementProvider
{
  /// <summary>
  /// Each tuple pairs a c_ endpoint and query, with the property names that identify an employee
  /// there, against a p_ endpoint and query with their own identifying names. In both entries the
  /// two name lists hold the same two names in the same order, COMPANY_CODE then EMPLOYEEID, so
  /// position one on the c_ side lines up with position one on the p_ side. Both entries share the
  /// same p_ side (Employees / PersonalInformations) and differ only in the c_ query. A new entry
  /// should keep the two lists the same length and in matching order, or the positions no longer
  /// correspond.
  /// </summary>
  private static readonly (string c_endpoint, string c_employeeIdsQuery, string[] c_employeeIdPropertyNames, string p_endpoint, string p_employeeIdsQuery, string[] p_employeeIdPropertyNames)[] EmployeeTableRelations =
[
    ("Employees", "EmployeeContracts", ["COMPANY_CODE", "EMPLOYEEID"], "Employees", "PersonalInformations", ["COMPANY_CODE", "EMPLOYEEID"]),

    ("Employees", "EmployeePersonalInformations", ["COMPANY_CODE", "EMPLOYEEID"], "Employees", "PersonalInformations", ["COMPANY_CODE", "EMPLOYEEID"]),
  ];

  /// <summary>
  /// Builds the glossary once from term objects, each given a term name, a one-sentence summary and
  /// a longer explanation. The explanations end by naming the tables that carry the concept,
  /// written as Schema.Table, and some also name procedures such as
  /// nmbrs.company_runrequest_insert. Those procedure names follow a lowercase service_operation
  /// pattern that matches ServiceOperations entries, for instance CompanyService RunRequest_Insert.
  /// Renaming a table or an operation therefore means updating this text by hand, because nothing
  /// here checks it. The terms appear in the order written, from environment and debtor down to
  /// employee-level items.
  /// </summary>
  private static readonly ProviderGlossary ProviderGlossary =
    new ProviderGlossary(
      [
        new ProviderGlossaryTerm(
          "Environment",
          "The Nmbrs installation of a payroll office or an employer, reached at its own domain, holding debtors, companies and employees.",
          "Every Nmbrs customer works in an environment of its own, known by its domain and subdomain. Nmbrs has two kinds: an accountant environment, in which a payroll office or accountancy firm runs the payroll of many clients, and a business environment, in which an employer runs its own payroll. The data in an environment form a tree, with debtors at the top, companies below a debtor and employees below a company. Which part of that tree a connection sees depends on the user behind the API token and the rights of that user (table Debtor.Environments)."),
        new ProviderGlossaryTerm(
          "Debtor",
          "A client of the payroll office, under which one or more companies are kept; a business environment has exactly one.",
          "In Nmbrs the word debtor means the client for whom the payroll is done, not someone who owes money in the books. In an accountant environment a debtor must exist before a company can be made under it, and it groups the companies of one client, for instance the entities of a group. A business environment has a single debtor. The debtor carries the contact persons and addresses of the client, its service levels, tags and managers, and the departments, functions and titles that its companies use. Webhooks that report changes are set per debtor as well (tables Debtor.Debtors, Debtor.DebtorCompaniesByDebtor and Debtor.DebtorWebhookSettingsByDebtor)."),
        new ProviderGlossaryTerm(
          "Company",
          "An employer in Nmbrs, with its own payroll settings, periods, runs and wage tax returns, under which employees are employed.",
          "A company is the employer for payroll purposes. It belongs to a debtor and has a number, a name, a Chamber of Commerce number, contact details and the period length of its wage tax returns. It runs its payroll in its own rhythm of periods and holds the wage model, hour model, labour agreements, salary tables, cost centres and cost units its employees use. Users can change the number of a company, so the identifier rather than the number is the reliable key. The driver treats each company as a partition, so the payroll of several companies can be read in one query (tables Company.Companies and Company.CompanyCurrentAddresses)."),
        new ProviderGlossaryTerm(
          "Period",
          "One payroll period of a company, a month, four weeks or a week, numbered within the year.",
          "Nmbrs pays employees per period, and each company has its own period length: monthly with twelve periods a year, four-weekly with thirteen, or weekly. Every company has a current period, written as the year, the period number and the type, such as 2026-5-M. Most employee data is kept per year and period, so it can be read as it stood in an earlier period. Wage components for a period before the current period of the company are refused unless unprotected mode is asked for explicitly (tables Company.CompanyCurrentPeriods and Views.PeriodLengthTypes)."),
        new ProviderGlossaryTerm(
          "Employee",
          "A person on the payroll of a company, with personal data, employment, contract, salary, schedule and wage components.",
          "An employee belongs to a company and has an identifier, a number that users can change, a display name and personal information such as addresses, date of birth and citizen service number, bank accounts, a partner and children. Almost everything about an employee is dated: addresses, salaries, schedules, departments, functions, cost centres and social insurance settings each have a history that can be read per year and period or as the current value. The employees of a company can be listed as all, active only or inactive only (tables Employees.EmployeesAll, Employees.EmployeePersonalInformationCurrentByEmployee, Views.EmployeesActive and Views.EmployeesInactive)."),
        new ProviderGlossaryTerm(
          "Employment",
          "The time in which a person is in service of a company, from its start date to its end date.",
          "Nmbrs separates the employment from the contracts within it. An employment has a start date, an initial start date and, once the employee leaves, an end date, for which a reason is chosen from the list of end-of-service reasons. Within one employment an employee can have several contracts in a row. Contracts and social insurance settings carry the sequence number of the income relationship that the wage tax return uses to tell employments of one employee apart (tables Employees.EmployeeEmployments and Employees.EndServiceReasons)."),
        new ProviderGlossaryTerm(
          "Contract",
          "The agreement under which an employee works, with start and end date, hours per week and whether it is for an indefinite period.",
          "A contract records its start date and end date, whether it is indefinite, the hours per week, whether it was made in writing, the trial period, the type of employment and the phase classification used in temporary agency work. Contracts follow each other within an employment, and their history shows how the agreement with an employee changed over time. The current contract periods of an employee can be read directly (tables Employees.EmployeeContracts, Employees.EmployeeContractsV2ByEmployee and Views.EmployeeContractPeriodsCurrent)."),
        new ProviderGlossaryTerm(
          "Schedule",
          "The working hours of an employee per weekday, over a cycle of one or two weeks, with the resulting part-time percentage.",
          "A schedule states the hours an employee works on each day of the week, for a first and a second week so that alternating patterns fit, together with a start date and the part-time percentage that follows from it. Schedules are dated, so a change of hours takes effect from a given period onward. The labour agreement can bring a schedule model, and time schedules and schedule calendars lay out the hours per day (tables Employees.EmployeeSchedules, Employees.EmployeeScheduleByEmployeeYearPeriod and Employees.ScheduleCalendarsByEmployeeYearPeriod)."),
        new ProviderGlossaryTerm(
          "Salary",
          "The pay agreed with an employee: an amount of a given type, such as a gross monthly salary or hourly wage, possibly from a salary table.",
          "A salary has a start date, a type and a value. The type tells how the value is meant: a gross full-time or part-time salary, a gross hourly wage, a net salary or net hourly wage with or without wage components, or the employer costs. Where a salary table applies, the salary names the table, the scale and the step, and the value follows from them. Like most employee data a salary is dated, so a raise is recorded as a new row from a period onward (tables Employees.EmployeeSalaries and Employees.EmployeeSalariesByEmployeeYearPeriod)."),
        new ProviderGlossaryTerm(
          "Salary Table",
          "A table of salary scales and steps, often belonging to a labour agreement, from which the salaries of employees follow.",
          "A salary table holds scales, and each scale holds a series of steps with an amount. An employee placed in a scale and step receives the salary of that step, and moving up a step raises it; a placement can also carry a minimum and maximum percentage within the scale. Salary tables are kept per company and can change per year and period, and a labour agreement names the table it uses (tables Company.CompanySalaryTablesV2ByCompanyYearPeriod, Company.CompanySalaryScalesV2ByCompanyYearPeriod and Company.CompanySalaryStepsV2ByCompanyScaleYearPeriod)."),
        new ProviderGlossaryTerm(
          "Labour Agreement",
          "A collective labour agreement (CAO) assigned to a company, bringing models for wages, hours, leave, reservations and schedules.",
          "Many Dutch employers are bound by a collective labour agreement, in Dutch CAO. In Nmbrs a company has one or more labour agreements, one of which is the default, and each bundles the models that carry out the agreement: a wage model and an hour model, each with a second version, a leave model, a reservation model, a schedule model and a salary table, plus the industry codes. Employees are linked to the labour agreement that applies to them, and the social insurance settings name it too (tables Company.CompanyLabourAgreementsCurrent and Employees.EmployeeLabourAgreementsCurrentByEmployee)."),
        new ProviderGlossaryTerm(
          "Wage Code",
          "A numbered code in the wage model of a company that names one kind of pay or deduction.",
          "The wage model of a company lists the wage codes it can use, each with a code and a description. Wage components of employees and of the company refer to a wage code, and the results of a run are reported per wage code, which makes the wage code the common thread between input and output of the payroll. Next to its wage model a company can have a second wage model with codes of its own (tables Company.CompanyWageCodes, Company.CompanyWageCodesModel2 and Company.CompanyRunWageCodesV2ByCompanyRunYear)."),
        new ProviderGlossaryTerm(
          "Wage Component",
          "An amount on a wage code for an employee or a company, either fixed for every period or variable for one period.",
          "Wage components feed the payroll with amounts beyond the salary. A fixed wage component applies in every period from its start until it is stopped, such as a monthly allowance; a variable one applies in a single period only, such as a one-off bonus. Components exist per employee and per company, an employee component can carry a cost centre and a cost unit, and they are read per year and period or as current values. A component for a period before the current period of the company is accepted only in unprotected mode. The driver offers procedures to insert, stop and clear them, such as nmbrs.employee_wagecomponentvar_insert (tables Employees.EmployeeWageComponentsFixedByEmployeeYearPeriod and Employees.EmployeeWageComponentsVariableByEmployeeYearPeriod)."),
        new ProviderGlossaryTerm(
          "Hour Component",
          "A number of hours on an hour code for an employee, fixed for every period or variable for one period.",
          "Where pay depends on hours, the hour model of a company defines hour codes, each with a code and a description, with a second hour model beside it. Hour components record the hours of an employee on those codes, fixed for every period or variable for a single period, in the same way as wage components record amounts. Days worked can be recorded per period as well, again fixed or variable (tables Company.CompanyHourCodes, Employees.EmployeeHourComponentsVariableByEmployeeYearPeriod and Employees.EmployeeDaysVariableWorkedByEmployeeYearPeriod)."),
        new ProviderGlossaryTerm(
          "Run",
          "One calculation of the payroll of a company for a period, producing payslips, journals and the basis for the wage tax return.",
          "A run has a number and a description, the year and the period it covers, the moment it was run and a flag whether it is locked. A run is requested, after which Nmbrs handles the request in the background; the requests of a year show their status and when they were handled. The results of a run can be read per employee, per wage code, per cost centre and per department, and as payslips and journals. The driver requests a run with the procedure nmbrs.company_runrequest_insert (tables Company.CompanyRunsByCompanyYear, Company.RunRequestsByCompanyYear and Views.CompanyRuns)."),
        new ProviderGlossaryTerm(
          "Payslip",
          "The statement of the pay of an employee for a run, available as data and as a PDF document.",
          "Every run produces a payslip for each employee paid in it. Nmbrs offers payslips as data per run and as PDF files, per employee or for all employees of a run at once; producing the PDF of a whole run happens as a task whose status can be followed until it is done. Annual salary statements for employees are available per year as well (tables Company.PayslipsV2ByCompanyRunAndYear, Company.CompanyRunEmployeePayslipPdfsV2ByCompanyEmployeeRunYear and Employees.EmployeeAnnualSalaryStatementsByEmployeeYear)."),
        new ProviderGlossaryTerm(
          "Journal",
          "The accounting entries that a run produces, to be booked in the financial administration of the employer.",
          "A run does not only pay employees, it also produces entries for the general ledger: lines with a debit or credit amount, a description and dimensions. Nmbrs delivers the journal of a run as XML per company, per cost centre, per cost centre and cost unit, per department or per employee, and a journal report can cover a range of periods. Bookkeeping software imports these entries to show the salary costs in the books (tables Company.CompanyRunJournalsV2ByCompanyRunYear, Views.CompanyRunJournalLines and Reports.GetJournalsReportByCompanyByCompanyStartPeriodEndPeriodYear)."),
        new ProviderGlossaryTerm(
          "Wage Tax Return",
          "The periodic payroll tax declaration of a company to the Dutch tax authority, in Dutch loonaangifte.",
          "From the runs Nmbrs prepares the wage tax return of each company for each tax period. A return records its tax period, the year, a serial number, its status, the moment it was sent, the total amount due, the payment reference and, for a correction, the earlier period it corrects. The return itself can be read as XML. When a return was filed outside Nmbrs, its status can be set to sent externally (tables Company.CompanyWageTaxesByCompanyYear and Company.CompanyWageTaxXmlByCompanyWageTax, and procedure nmbrs.company_wagetax_setsentexternal)."),
        new ProviderGlossaryTerm(
          "SVW",
          "The social insurance settings that decide which employee insurances and premiums apply: sickness, unemployment, disability and health care.",
          "Dutch payroll must know for each employee whether the Sickness Benefits Act (ZW), the Unemployment Insurance Act (WW) and the disability schemes (WAO/WIA) apply, which code applies for the health care insurance contribution (ZVW), and the sector and risk group of the employer. Nmbrs keeps these settings, abbreviated SVW, per company and per employee, dated per period, together with the labour agreement, the phase classification and any wage cost benefit with its end. A company also records whether it bears the risk of sickness or disability itself (tables Company.CompanyCurrentSVWs and Employees.EmployeeSVWsByEmployee)."),
        new ProviderGlossaryTerm(
          "Reservation",
          "An amount set aside each period for an employee, such as holiday allowance, which is paid out later at a set moment.",
          "Several entitlements in Dutch payroll build up during the year and are paid at once, such as holiday allowance. A reservation has a number and a description, a percentage, a minimum value, the age range it applies to and how age is determined, the balance built up so far, and a payment mode that says when it is paid: every period, at, before or after the end of a period, based on a reference period, according to the company settings, or not at all. The labour agreement can bring a reservation model (tables Employees.EmployeeReservationsByEmployeeYearPeriod and CodeValues.PaymentModeTypes)."),
        new ProviderGlossaryTerm(
          "Leave",
          "Hours of leave of an employee, built up, taken or expired, per leave type and with an approval status.",
          "Nmbrs keeps leave as entries of hours with a start and end, a description, one of four leave types and a usage type: hours stored to build up the balance, hours withdrawn when leave is taken, and hours that expire. An entry can be pending, approved or rejected. Balances per employee show the starting balance and the current balance, and the labour agreement can bring a leave model. The driver offers procedures to insert, update and delete leave, such as nmbrs.employee_leave_insert (tables Employees.EmployeeLeavesV2ByEmployeeYearLeaveTypeLeaveUsageType and Employees.EmployeeLeaveBalancesByEmployee)."),
        new ProviderGlossaryTerm(
          "Absence",
          "A period in which an employee is absent through illness, with its cause, percentage and dossier.",
          "An absence starts on a date and ends on recovery, which can also be partial, in which case the percentage of absence changes. It records the cause, a comment, the dossier and dossier number, and the dates on which the absence and its end were registered. Absences can be read per employee and for all employees of a debtor at once. The driver offers procedures to report an absence, a recovery and a partial recovery, such as nmbrs.employee_absence_insert (tables Employees.EmployeeAbsencesV2ByEmployee and Debtor.AbsencesByDebtor)."),
        new ProviderGlossaryTerm(
          "Cost Centre",
          "A unit of the company, in Dutch kostenplaats, to which the salary costs of employees are charged.",
          "A company keeps a list of cost centres and a list of cost units, in Dutch kostensoorten, each with a code and a description. An employee is assigned to one or more cost centres, each optionally with a cost unit and a percentage, so salary costs can be split; one assignment is the default. The journals and results of a run can be read per cost centre, or per cost centre and cost unit, which is how payroll costs reach the right place in the books (tables Company.CompanyCostCenters, Company.CompanyCostUnits and Employees.EmployeeCostCentersCurrentByEmployee)."),
        new ProviderGlossaryTerm(
          "Department",
          "An organisational unit to which an employee belongs, defined for the debtor and shared by its companies.",
          "Departments have a code and a description and are defined at debtor level, so the companies of one client share them; the same holds for functions, which describe the job of an employee. The department and function of an employee are dated and can be read per period or as current values. The results and journals of a run can be read per department, and managers can be recorded per employee (tables Debtor.DebtorDepartmentsByDebtor, Employees.EmployeeDepartmentsCurrentByEmployee and Employees.EmployeeFunctionsCurrentByEmployee)."),
        new ProviderGlossaryTerm(
          "Work-Related Costs Scheme",
          "The Dutch scheme, in Dutch werkkostenregeling, under which an employer may give untaxed allowances up to a free space based on the wage bill.",
          "Under the scheme an employer may spend a share of its total fiscal wage on untaxed allowances and benefits for employees; spending above that free space is taxed at the employer. Nmbrs tracks this per company, year and period: the fiscal wage, the base and the free space still available, the costs booked through the payroll and in the financial administration, the estimated costs, and the tax paid and still to pay. The driver records work-related costs with the procedure nmbrs.company_workcost_insert (tables Company.WorkCostsByCompanyYear and Views.WorkCostsPerYearAndPeriod)."),
        new ProviderGlossaryTerm(
          "Lease Car",
          "A company car leased for an employee, with the data that decide the taxable addition for private use.",
          "A lease car records the brand, model, licence plate, first registration date, catalogue value, CO2 emissions, the addition percentage for private use, the contract with the lease company with its number, duration and monthly price, the mileage limit with the prices for more or fewer kilometres, and the contribution of the employee towards private use. The addition for private use counts towards the taxable wage of the employee. Lease cars can be read per employee or for a whole company per period (tables Employees.EmployeeLeaseCarsCurrentByEmployee and Employees.EmployeeLeaseCarsV2ByCompanyYearPeriod)."),
      ])
    ;

  /// <summary>
  /// Neutral Dutch culture, which writes the comma as the decimal separator and the period as the
  /// group separator. For example, 1234.5m.ToString("N2", DutchCulture) gives "1.234,50", whereas
  /// the invariant culture gives "1,234.50". Parsing Dutch-formatted text with the wrong culture
  /// would read "1.234,50" as a different number or fail, so values exchanged in Dutch notation
  /// must go through this instance.
  /// </summary>
  private static readonly CultureInfo DutchCulture = new ("nl");

  /// <summary>
  /// Built from year, month and day only, so its time of day is midnight and its Kind is
  /// Unspecified. DateTime comparisons look only at ticks and ignore Kind, so comparing this value
  /// with a UTC or local value involves no conversion.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON = new (2017, 12, 27);
  /// <summary>
  /// Built the same way as the field above: midnight with Kind Unspecified. Comparisons against it
  /// use raw ticks.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new (2026, 11, 30);
  /// <summary>
  /// Also midnight with Kind Unspecified. When these three timestamps are compared with one
  /// another, only their calendar days decide the order.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new (2026, 12, 4);

  /// <summary>
  /// Uses the default string comparer, which is ordinal and case-sensitive, so each spelling must
  /// be listed on its own. Contains("CompanyID") is true, but Contains("COMPANYID") is false.
  /// ServiceOperations uses both "CompanyId" and "CompanyID", the latter in CompanyService
  /// WageComponentVar_InsertCurrent and WageComponentVar_Insert. A further spelling is only
  /// recognised once it is added here.
  /// </summary>
  private static readonly HashSet<string> CompanyIdAliases =
  [
    "CompanyId",
    "CompanyID",
    "companyId",
  ];

  /// <summary>
  /// One hour after DateTime.MinValue, with Kind Utc. Subtracting up to one hour still gives a
  /// valid DateTime, so subtracting a one-hour offset yields exactly MinValue. Subtracting more
  /// throws ArgumentOutOfRangeException, because the result would fall below MinValue.
  /// </summary>
  private static readonly DateTime MinimumUtcTime = new (1, 1, 1, 1, 0, 0, DateTimeKind.Utc);

  /// <summary>
  /// Fifteen minutes, which is 900 seconds, or four intervals per hour. TimeSpan.FromMinutes
  /// returns an exact value here, so waits and deadlines computed from it carry no rounding.
  /// </summary>
  private static readonly TimeSpan PollInterval = TimeSpan.FromMinutes(15);

  /// <summary>
  /// Compared with OrdinalIgnoreCase, so "SUCCEEDED", "completed" and "Done" all match, while
  /// leading or trailing spaces, as in " Done", do not. None of these words appears in
  /// FailureStatuses, so a status is never both. A status in neither set, such as "Running", makes
  /// Contains return false for both sets, which leaves that case to whatever code inspects the
  /// status.
  /// </summary>
  private static readonly HashSet<string> SuccessStatuses =
  new (StringComparer.OrdinalIgnoreCase)
  {
    "Success",
    "Succeeded",
    "Completed",
    "Complete",
    "Done",
    "Finished",
    "Ready",
  };

  /// <summary>
  /// Matched case-insensitively in the same way as SuccessStatuses. Both the British spelling
  /// "Cancelled" and the American "Canceled" are listed, because with an ordinal comparison one
  /// would not match the other. Exact but uncommon spellings still fall outside the set: "Errored"
  /// does not match "Error", for example.
  /// </summary>
  private static readonly HashSet<string> FailureStatuses =
  new (StringComparer.OrdinalIgnoreCase)
  {
    "Failed",
    "Failure",
    "Error",
    "Faulted",
    "Cancelled",
    "Canceled",
    "Aborted",
  };

  /// <summary>
  /// A static lock object, so a lock taken on it excludes every thread in every instance of this
  /// class at once, not just within one instance. It is private and never exposed, so no code
  /// outside the class can lock on it.
  /// </summary>
  private static readonly object SyncLock = new();

  /// <summary>
  /// Each operation is given a service name, an operation name, a description and its parameters.
  /// Each parameter has four values: a flat name, a slash path, a type name and a flag. The flat
  /// name is always the path with every '/' replaced by '_', for example SVW/SVWSettings/CodeCao
  /// becomes SVW_SVWSettings_CodeCao. Type names are mostly XML Schema names such as int, decimal,
  /// boolean, dateTime and base64Binary. The flag is true only for the ArrayOf… types and the two
  /// SalaryTable…Input types; enum-like types such as Gender or LeaveType carry false. No operation
  /// name repeats within one service, but one name can appear under two services, as Address_Insert
  /// does under CompanyService and EmployeeService. Debtor_IsOwner takes no parameters. Letter case
  /// varies, for example EmployeeID, employeeId and period/year, and is kept exactly as listed.
  /// </summary>
  private static readonly ServiceOperation[] ServiceOperations =
  [
    #region Nmbrs_NL.CompanyService generated data.
    new("CompanyService", "BankAccount_Insert", "Insert a company bankaccount.", [
            new("CompanyId", "CompanyId", "int", false),
            new("BankAccount_Id", "BankAccount/Id", "int", false),
            new("BankAccount_Number", "BankAccount/Number", "string", false),
            new("BankAccount_Description", "BankAccount/Description", "string", false),
            new("BankAccount_IBAN", "BankAccount/IBAN", "string", false),
            new("BankAccount_BIC", "BankAccount/BIC", "string", false),
            new("BankAccount_City", "BankAccount/City", "string", false),
            new("BankAccount_Name", "BankAccount/Name", "string", false),
            new("BankAccount_Type", "BankAccount/Type", "BankAccountType", false)
    ]),
    new("CompanyService", "FileExplorer_UploadFile", "Uploads document for company", [
            new("CompanyId", "CompanyId", "int", false),
            new("StrDocumentName", "StrDocumentName", "string", false),
            new("StrDocumentSubFolder", "StrDocumentSubFolder", "string", false),
            new("Body", "Body", "base64Binary", false)
    ]),
    new("CompanyService", "SVW_UpdateCurrent", "NL-only. Update the current SVW settings.", [
            new("CompanyId", "CompanyId", "int", false),
            new("SVW_SVWSettings_CodeCao", "SVW/SVWSettings/CodeCao", "int", false),
            new("SVW_SVWSettings_EigenrisicodragerGediffWGA", "SVW/SVWSettings/EigenrisicodragerGediffWGA", "boolean", false),
            new("SVW_SVWSettings_EigenrisicodragerUniformeWAO", "SVW/SVWSettings/EigenrisicodragerUniformeWAO", "boolean", false),
            new("SVW_SVWSettings_EigenrisicodragerZiektewet", "SVW/SVWSettings/EigenrisicodragerZiektewet", "boolean", false),
            new("SVW_SVWSettings_RisicoGroep", "SVW/SVWSettings/RisicoGroep", "int", false),
            new("SVW_SVWSettings_Gediff_WGA_wn", "SVW/SVWSettings/Gediff_WGA_wn", "decimal", false),
            new("SVW_SVWSettings_Gediff_WGA_wg", "SVW/SVWSettings/Gediff_WGA_wg", "decimal", false),
            new("SVW_SVWSettings_Sector", "SVW/SVWSettings/Sector", "int", false),
            new("SVW_Sector_Code", "SVW/Sector/Code", "int", false),
            new("SVW_Sector_Description", "SVW/Sector/Description", "string", false),
            new("SVW_Risicogroep_Code", "SVW/Risicogroep/Code", "int", false),
            new("SVW_Risicogroep_Description", "SVW/Risicogroep/Description", "string", false),
            new("SVW_CAO_Code", "SVW/CAO/Code", "int", false),
            new("SVW_CAO_Description", "SVW/CAO/Description", "string", false)
    ]),
    new("CompanyService", "CostCenter_Insert", "Update or insert a kostenplaats into a company", [
            new("CompanyId", "CompanyId", "int", false),
            new("kostenplaats_Code", "kostenplaats/Code", "string", false),
            new("kostenplaats_Description", "kostenplaats/Description", "string", false),
            new("kostenplaats_Id", "kostenplaats/Id", "int", false)
    ]),
    new("CompanyService", "CostUnit_Insert", "Update or insert a Cost Uinit into a company", [
            new("CompanyId", "CompanyId", "int", false),
            new("costunit_Id", "costunit/Id", "int", false),
            new("costunit_Code", "costunit/Code", "string", false),
            new("costunit_Description", "costunit/Description", "string", false)
    ]),
    new("CompanyService", "Address_Update", "Update the current company address.", [
            new("CompanyId", "CompanyId", "int", false),
            new("Address_Id", "Address/Id", "int", false),
            new("Address_Default", "Address/Default", "boolean", false),
            new("Address_Street", "Address/Street", "string", false),
            new("Address_HouseNumber", "Address/HouseNumber", "string", false),
            new("Address_HouseNumberAddition", "Address/HouseNumberAddition", "string", false),
            new("Address_PostalCode", "Address/PostalCode", "string", false),
            new("Address_City", "Address/City", "string", false),
            new("Address_StateProvince", "Address/StateProvince", "string", false),
            new("Address_CountryISOCode", "Address/CountryISOCode", "string", false)
    ]),
    new("CompanyService", "Address_Insert", "Insert the current company address.", [
            new("CompanyId", "CompanyId", "int", false),
            new("Address_Id", "Address/Id", "int", false),
            new("Address_Default", "Address/Default", "boolean", false),
            new("Address_Street", "Address/Street", "string", false),
            new("Address_HouseNumber", "Address/HouseNumber", "string", false),
            new("Address_HouseNumberAddition", "Address/HouseNumberAddition", "string", false),
            new("Address_PostalCode", "Address/PostalCode", "string", false),
            new("Address_City", "Address/City", "string", false),
            new("Address_StateProvince", "Address/StateProvince", "string", false),
            new("Address_CountryISOCode", "Address/CountryISOCode", "string", false)
    ]),
    new("CompanyService", "RunRequest_Insert", "Requests a run for given company", [
            new("CompanyId", "CompanyId", "int", false)
    ]),
    new("CompanyService", "WorkCost_Insert", "Insert work cost value from financial administration in a specific period", [
            new("CompanyId", "CompanyId", "int", false),
            new("value", "value", "decimal", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "HrDocuments_EmployerCostPerHour_Year", "Get HR Document: Employer Cost per Hour per company per period", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false),
            new("Period", "Period", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_AnualStatement", "Get Annual Statement in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_WageTaxDeclarationOverviewCumulative", "Get Annual Document WageTax Declaration Overview Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_WageTaxDeclarationOverviewByPeriod", "Get Annual Document WageTax Declaration Overview Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_SentWageTaxDeclarations", "Get Annual Document Sent Wage Tax Declarations in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_PaymentListCumulative", "Get Annual Payment List Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_PayrollRegisterSummaryCumulative", "Get Annual Payroll Register Cummary Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_JournalEntriesEmployeeCumulative", "Get Annual Journal Entries Employee Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_JournalEntriesDepartmentCumulative", "Get Annual Journal Entries Department Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_JournalEntriesCostCenterCumulative", "Get Annual Journal Entries Cost Center Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_JournalEntriesCompanyrCumulative", "Get Annual Journal Entries Department Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_CompanyWageComponentsCumulative", "Get Annual Company Wage Components Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_PayrollRegister", "Get Annual Journal Entries Department Cumulative in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_PayrollRegisterAllEmployees", "Get Annual PayrollRegister All Employee in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_ReservationSaldos", "Get Annual Reservation Saldo in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "SalaryDocuments_AnnualDocument_LeaveSaldos", "Get Annual Leave Saldos in PDF", [
            new("CompanyId", "CompanyId", "int", false),
            new("RunId", "RunId", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("CompanyService", "WageComponentFixed_Insert", "NL-only. Insert a wagecomponent to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("CompanyId", "CompanyId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("CompanyService", "WageComponentFixed_InsertCurrent", "NL-only. Insert a wagecomponent to the current period.", [
            new("CompanyId", "CompanyId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false)
    ]),
    new("CompanyService", "WageComponentFixed_Stop", "NL-only. Stop a wagecomponent ending after given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("CompanyId", "CompanyId", "int", false),
            new("WageComponentId", "WageComponentId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("CompanyService", "WageComponentFixed_Insert_Batch", "NL-only. Insert a batch of wagecomponents to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("WageComponents", "WageComponents", "ArrayOfCompanyWageComponent", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("CompanyService", "WageComponentVar_Clear", "NL-only. Clear all variable wagecomponents for given period.", [
            new("CompanyId", "CompanyId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("CompanyService", "WageComponentVar_ClearCurrent", "NL-only. Clear all variable wagecomponents for the current period.", [
            new("CompanyId", "CompanyId", "int", false)
    ]),
    new("CompanyService", "WageComponentVar_InsertCurrent", "NL-only. Insert a wagecomponent to the current period.", [
            new("CompanyID", "CompanyID", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false)
    ]),
    new("CompanyService", "WageComponentVar_Insert", "NL-only. Insert a wagecomponent to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("CompanyID", "CompanyID", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("CompanyService", "WageComponentVar_Insert_Batch", "NL-only. Insert a batch of wagecomponents to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("WageComponents", "WageComponents", "ArrayOfCompanyWageComponent", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("CompanyService", "WageTax_SetSentExternal", "NL-only. Set wage tax status to Sent as External", [
            new("LoonaangifteID", "LoonaangifteID", "int", false),
            new("CompanyId", "CompanyId", "int", false)
    ]),
    new("CompanyService", "Company_Insert", "Create a new Company under the given Debtor", [
            new("DebtorId", "DebtorId", "int", false),
            new("CompanyName", "CompanyName", "string", false),
            new("PeriodType", "PeriodType", "int", false),
            new("DefaultCompanyId", "DefaultCompanyId", "int", false),
            new("LabourAgreementSettingsGroupGuid", "LabourAgreementSettingsGroupGuid", "guid", false),
            new("PayInAdvance", "PayInAdvance", "boolean", false)
    ]),

    new("CompanyService", "BankAccount_Update", "Update the current company bankaccount.", [
            new("CompanyId", "CompanyId", "int", false),
            new("BankAccount_Id", "BankAccount/Id", "int", false),
            new("BankAccount_Number", "BankAccount/Number", "string", false),
            new("BankAccount_Description", "BankAccount/Description", "string", false),
            new("BankAccount_IBAN", "BankAccount/IBAN", "string", false),
            new("BankAccount_BIC", "BankAccount/BIC", "string", false),
            new("BankAccount_City", "BankAccount/City", "string", false),
            new("BankAccount_Name", "BankAccount/Name", "string", false),
            new("BankAccount_Type", "BankAccount/Type", "BankAccountType", false)
    ]),

    #endregion

    #region Nmbrs_NL.EmployeeService generated data.
    new("EmployeeService", "SVW_UpdateCurrent", "NL-only. Update SVW settings starting from the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("SVWSettings_Id", "SVWSettings/Id", "int", false),
            new("SVWSettings_InfluenceObligedInsurance", "SVWSettings/InfluenceObligedInsurance", "string", false),
            new("SVWSettings_WageCostBenefit", "SVWSettings/WageCostBenefit", "int", false),
            new("SVWSettings_CodeCao", "SVWSettings/CodeCao", "int", false),
            new("SVWSettings_Wao_Wia", "SVWSettings/Wao_Wia", "boolean", false),
            new("SVWSettings_Ww", "SVWSettings/Ww", "boolean", false),
            new("SVWSettings_Zw", "SVWSettings/Zw", "boolean", false),
            new("SVWSettings_IncomeRelatedContributionZvw", "SVWSettings/IncomeRelatedContributionZvw", "int", false),
            new("SVWSettings_CodeZvw", "SVWSettings/CodeZvw", "string", false),
            new("SVWSettings_RiskGroup", "SVWSettings/RiskGroup", "int", false),
            new("SVWSettings_Sector", "SVWSettings/Sector", "int", false),
            new("SVWSettings_EmploymentType", "SVWSettings/EmploymentType", "int", false),
            new("SVWSettings_PhaseClassification", "SVWSettings/PhaseClassification", "int", false),
            new("SVWSettings_EmploymentSequenceTaxId", "SVWSettings/EmploymentSequenceTaxId", "int", false)
    ]),
    new("EmployeeService", "SVW_Update", "NL-only. Update SVW settings starting from given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("SVWSettings_Id", "SVWSettings/Id", "int", false),
            new("SVWSettings_InfluenceObligedInsurance", "SVWSettings/InfluenceObligedInsurance", "string", false),
            new("SVWSettings_WageCostBenefit", "SVWSettings/WageCostBenefit", "int", false),
            new("SVWSettings_CodeCao", "SVWSettings/CodeCao", "int", false),
            new("SVWSettings_Wao_Wia", "SVWSettings/Wao_Wia", "boolean", false),
            new("SVWSettings_Ww", "SVWSettings/Ww", "boolean", false),
            new("SVWSettings_Zw", "SVWSettings/Zw", "boolean", false),
            new("SVWSettings_IncomeRelatedContributionZvw", "SVWSettings/IncomeRelatedContributionZvw", "int", false),
            new("SVWSettings_CodeZvw", "SVWSettings/CodeZvw", "string", false),
            new("SVWSettings_RiskGroup", "SVWSettings/RiskGroup", "int", false),
            new("SVWSettings_Sector", "SVWSettings/Sector", "int", false),
            new("SVWSettings_EmploymentType", "SVWSettings/EmploymentType", "int", false),
            new("SVWSettings_PhaseClassification", "SVWSettings/PhaseClassification", "int", false),
            new("SVWSettings_EmploymentSequenceTaxId", "SVWSettings/EmploymentSequenceTaxId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "WageTax_UpdateCurrent", "NL-only. Update loonheffing settings starting from the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("LoonheffingSettings_Id", "LoonheffingSettings/Id", "int", false),
            new("LoonheffingSettings_JaarloonBT", "LoonheffingSettings/JaarloonBT", "decimal", false),
            new("LoonheffingSettings_AfwBijzTariefLH", "LoonheffingSettings/AfwBijzTariefLH", "decimal", false),
            new("LoonheffingSettings_AutoKleineBanenRegeling", "LoonheffingSettings/AutoKleineBanenRegeling", "boolean", false),
            new("LoonheffingSettings_Loonheffingkorting", "LoonheffingSettings/Loonheffingkorting", "boolean", false),
            new("LoonheffingSettings_Voordeelreg", "LoonheffingSettings/Voordeelreg", "boolean", false),
            new("LoonheffingSettings_Loonheffing", "LoonheffingSettings/Loonheffing", "boolean", false),
            new("LoonheffingSettings_CodeAfdrachtvermindering", "LoonheffingSettings/CodeAfdrachtvermindering", "int", false),
            new("LoonheffingSettings_KleurTabel", "LoonheffingSettings/KleurTabel", "int", false),
            new("LoonheffingSettings_SoortInkomen", "LoonheffingSettings/SoortInkomen", "int", false),
            new("LoonheffingSettings_SpecialeTabel", "LoonheffingSettings/SpecialeTabel", "int", false),
            new("LoonheffingSettings_TijdvakTabel", "LoonheffingSettings/TijdvakTabel", "int", false),
            new("LoonheffingSettings_VakantieBonnen", "LoonheffingSettings/VakantieBonnen", "int", false),
            new("LoonheffingSettings_CodeCalc30PercRule", "LoonheffingSettings/CodeCalc30PercRule", "int", false)
    ]),
    new("EmployeeService", "WageTax_Update", "NL-only. Update loonheffing settings starting from given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("LoonheffingSettings_Id", "LoonheffingSettings/Id", "int", false),
            new("LoonheffingSettings_JaarloonBT", "LoonheffingSettings/JaarloonBT", "decimal", false),
            new("LoonheffingSettings_AfwBijzTariefLH", "LoonheffingSettings/AfwBijzTariefLH", "decimal", false),
            new("LoonheffingSettings_AutoKleineBanenRegeling", "LoonheffingSettings/AutoKleineBanenRegeling", "boolean", false),
            new("LoonheffingSettings_Loonheffingkorting", "LoonheffingSettings/Loonheffingkorting", "boolean", false),
            new("LoonheffingSettings_Voordeelreg", "LoonheffingSettings/Voordeelreg", "boolean", false),
            new("LoonheffingSettings_Loonheffing", "LoonheffingSettings/Loonheffing", "boolean", false),
            new("LoonheffingSettings_CodeAfdrachtvermindering", "LoonheffingSettings/CodeAfdrachtvermindering", "int", false),
            new("LoonheffingSettings_KleurTabel", "LoonheffingSettings/KleurTabel", "int", false),
            new("LoonheffingSettings_SoortInkomen", "LoonheffingSettings/SoortInkomen", "int", false),
            new("LoonheffingSettings_SpecialeTabel", "LoonheffingSettings/SpecialeTabel", "int", false),
            new("LoonheffingSettings_TijdvakTabel", "LoonheffingSettings/TijdvakTabel", "int", false),
            new("LoonheffingSettings_VakantieBonnen", "LoonheffingSettings/VakantieBonnen", "int", false),
            new("LoonheffingSettings_CodeCalc30PercRule", "LoonheffingSettings/CodeCalc30PercRule", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "CostCenter_UpdateCurrent", "Update cost centers starting from the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("CostCenters", "CostCenters", "ArrayOfEmployeeCostCenter", true)
    ]),
    new("EmployeeService", "CostCenter_Update", "Update cost center.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("CostCenteren", "CostCenteren", "ArrayOfEmployeeCostCenter", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "Function_Update", "Update the function starting from the given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("FunctionId", "FunctionId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "Function_UpdateCurrent", "Update the function starting from current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("FunctionId", "FunctionId", "int", false)
    ]),
    new("EmployeeService", "Department_UpdateCurrent", "Update the department starting the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("DepartmentId", "DepartmentId", "int", false)
    ]),
    new("EmployeeService", "LeaseCar_Insert", "NL-only. Insert a new lease car contract, this contract will start from given date within the object.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("LeaseAuto_Id", "LeaseAuto/Id", "int", false),
            new("LeaseAuto_Brand", "LeaseAuto/Brand", "string", false),
            new("LeaseAuto_Model", "LeaseAuto/Model", "string", false),
            new("LeaseAuto_AdditionPercentage", "LeaseAuto/AdditionPercentage", "string", false),
            new("LeaseAuto_ContractLeaseCompany", "LeaseAuto/ContractLeaseCompany", "string", false),
            new("LeaseAuto_ContractNumber", "LeaseAuto/ContractNumber", "string", false),
            new("LeaseAuto_ContractDuration", "LeaseAuto/ContractDuration", "int", false),
            new("LeaseAuto_LeasingPriceMonth", "LeaseAuto/LeasingPriceMonth", "decimal", false),
            new("LeaseAuto_MaxMileage", "LeaseAuto/MaxMileage", "int", false),
            new("LeaseAuto_PriceMoreMileage", "LeaseAuto/PriceMoreMileage", "decimal", false),
            new("LeaseAuto_PriceLessMileage", "LeaseAuto/PriceLessMileage", "decimal", false),
            new("LeaseAuto_FirstResgistrationDate", "LeaseAuto/FirstResgistrationDate", "dateTime", false),
            new("LeaseAuto_CO2Emissions", "LeaseAuto/CO2Emissions", "int", false),
            new("LeaseAuto_LicensePlate", "LeaseAuto/LicensePlate", "string", false),
            new("LeaseAuto_CatalogValue", "LeaseAuto/CatalogValue", "decimal", false),
            new("LeaseAuto_StartDate", "LeaseAuto/StartDate", "dateTime", false),
            new("LeaseAuto_EndDate", "LeaseAuto/EndDate", "dateTime", false),
            new("LeaseAuto_ReasonNoContribution", "LeaseAuto/ReasonNoContribution", "int", false),
            new("LeaseAuto_ContributionPrivatePercentage", "LeaseAuto/ContributionPrivatePercentage", "int", false),
            new("LeaseAuto_ContributionPrivateUse", "LeaseAuto/ContributionPrivateUse", "decimal", false),
            new("LeaseAuto_ContributionNotDeductible", "LeaseAuto/ContributionNotDeductible", "decimal", false),
            new("Year", "Year", "int", false),
            new("Period", "Period", "int", false)
    ]),
    new("EmployeeService", "LeaseCar_InsertCurrent", "NL-only. Insert a new lease car contract, this contract will start from given date within the object.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("LeaseAuto_Id", "LeaseAuto/Id", "int", false),
            new("LeaseAuto_Brand", "LeaseAuto/Brand", "string", false),
            new("LeaseAuto_Model", "LeaseAuto/Model", "string", false),
            new("LeaseAuto_AdditionPercentage", "LeaseAuto/AdditionPercentage", "string", false),
            new("LeaseAuto_ContractLeaseCompany", "LeaseAuto/ContractLeaseCompany", "string", false),
            new("LeaseAuto_ContractNumber", "LeaseAuto/ContractNumber", "string", false),
            new("LeaseAuto_ContractDuration", "LeaseAuto/ContractDuration", "int", false),
            new("LeaseAuto_LeasingPriceMonth", "LeaseAuto/LeasingPriceMonth", "decimal", false),
            new("LeaseAuto_MaxMileage", "LeaseAuto/MaxMileage", "int", false),
            new("LeaseAuto_PriceMoreMileage", "LeaseAuto/PriceMoreMileage", "decimal", false),
            new("LeaseAuto_PriceLessMileage", "LeaseAuto/PriceLessMileage", "decimal", false),
            new("LeaseAuto_FirstResgistrationDate", "LeaseAuto/FirstResgistrationDate", "dateTime", false),
            new("LeaseAuto_CO2Emissions", "LeaseAuto/CO2Emissions", "int", false),
            new("LeaseAuto_LicensePlate", "LeaseAuto/LicensePlate", "string", false),
            new("LeaseAuto_CatalogValue", "LeaseAuto/CatalogValue", "decimal", false),
            new("LeaseAuto_StartDate", "LeaseAuto/StartDate", "dateTime", false),
            new("LeaseAuto_EndDate", "LeaseAuto/EndDate", "dateTime", false),
            new("LeaseAuto_ReasonNoContribution", "LeaseAuto/ReasonNoContribution", "int", false),
            new("LeaseAuto_ContributionPrivatePercentage", "LeaseAuto/ContributionPrivatePercentage", "int", false),
            new("LeaseAuto_ContributionPrivateUse", "LeaseAuto/ContributionPrivateUse", "decimal", false),
            new("LeaseAuto_ContributionNotDeductible", "LeaseAuto/ContributionNotDeductible", "decimal", false),
            new("period_IntPeriod", "period/IntPeriod", "int", false),
            new("period_IntYear", "period/IntYear", "int", false),
            new("period_DtmStart", "period/DtmStart", "dateTime", false),
            new("period_DtmEnd", "period/DtmEnd", "dateTime", false),
            new("period_periodType", "period/periodType", "PeriodType", false)
    ]),
    new("EmployeeService", "LeaseCar_Delete", "NL-only. Delete a lease car contract. This action can not be undone.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Id", "Id", "int", false)
    ]),
    new("EmployeeService", "LeaseCar_Stop", "NL-only. Stop the currently active lease car contract.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("End", "End", "dateTime", false)
    ]),
    new("EmployeeService", "DaysVar_SetCurrent", "DEPRECATED from August 2021: Do not use this call, instead use DaysVarWorked_Set. Set days worked for the given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Days", "Days", "int", false)
    ]),
    new("EmployeeService", "DaysVar_Set", "DEPRECATED from August 2021: Do not use this call, instead use DaysVarWorked_SetCurrent. Set days worked to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Days", "Days", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "DaysVar_Set_Batch", "Set variable days for given period for a batch of Employees. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeesDaysWorked", "EmployeesDaysWorked", "ArrayOfDaysWorked", true),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "DaysVarWorked_Set", "Set days worked and +/- days for wage components per day for the given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception in thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Days", "Days", "int", false),
            new("PlusMinusDaysForWageComp", "PlusMinusDaysForWageComp", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "DaysVarWorked_SetCurrent", "Set days worked and +/- days for wage components per day to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Days", "Days", "int", false),
            new("PlusMinusDaysForWageComp", "PlusMinusDaysForWageComp", "int", false)
    ]),
    new("EmployeeService", "HourComponentVar_ClearCurrent", "Clear all extra hourcomponents for current period.", [
            new("EmployeeId", "EmployeeId", "int", false)
    ]),
    new("EmployeeService", "HourComponentVar_Clear", "Clear all extra hourcomponents for given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "HourComponentVar_InsertCurrent", "Insert an extra hourcomponent to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false)
    ]),
    new("EmployeeService", "HourComponentVar_Insert", "Insert an extra hourcomponent to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "HourComponentVar_Insert_Batch", "Insert a batch of extra hourcomponents to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("HourComponents", "HourComponents", "ArrayOfEmployeeHourComponent", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentVar_ClearCurrent", "Clear all variable wagecomponents for the current period.", [
            new("EmployeeId", "EmployeeId", "int", false)
    ]),
    new("EmployeeService", "WageComponentVar_Clear", "Clear all variable wagecomponents for given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentVar_InsertCurrent", "Insert a wagecomponents to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false)
    ]),
    new("EmployeeService", "WageComponentVar_Insert", "Insert a wagecomponent to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponent_Update", "Update any Wage Component Variable or Fixed. In case of being a Fixed Wage Component the parameters EndYear and EndPeriod inside the method can be specified. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false),
            new("EndPeriod", "EndPeriod", "int", false),
            new("EndYear", "EndYear", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentVar_Insert_Batch", "Insert a batch of wagecomponents to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("WageComponents", "WageComponents", "ArrayOfEmployeeWageComponent", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponent_Delete", "Delete a wagecomponent by ID.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponentID", "WageComponentID", "int", false)
    ]),
    new("EmployeeService", "PersonalInfo_UpdateCurrent", "Update personal info starting from the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("PersonalInfo_Id", "PersonalInfo/Id", "int", false),
            new("PersonalInfo_Number", "PersonalInfo/Number", "int", false),
            new("PersonalInfo_DisplayName", "PersonalInfo/DisplayName", "string", false),
            new("PersonalInfo_EmployeeNumber", "PersonalInfo/EmployeeNumber", "int", false),
            new("PersonalInfo_BSN", "PersonalInfo/BSN", "string", false),
            new("PersonalInfo_Title", "PersonalInfo/Title", "string", false),
            new("PersonalInfo_FirstName", "PersonalInfo/FirstName", "string", false),
            new("PersonalInfo_Initials", "PersonalInfo/Initials", "string", false),
            new("PersonalInfo_Prefix", "PersonalInfo/Prefix", "string", false),
            new("PersonalInfo_LastName", "PersonalInfo/LastName", "string", false),
            new("PersonalInfo_Nickname", "PersonalInfo/Nickname", "string", false),
            new("PersonalInfo_Gender", "PersonalInfo/Gender", "Gender", false),
            new("PersonalInfo_NationalityCode", "PersonalInfo/NationalityCode", "int", false),
            new("PersonalInfo_PlaceOfBirth", "PersonalInfo/PlaceOfBirth", "string", false),
            new("PersonalInfo_CountryOfBirthISOCode", "PersonalInfo/CountryOfBirthISOCode", "string", false),
            new("PersonalInfo_IdentificationNumber", "PersonalInfo/IdentificationNumber", "string", false),
            new("PersonalInfo_IdentificationType", "PersonalInfo/IdentificationType", "int", false),
            new("PersonalInfo_PartnerPrefix", "PersonalInfo/PartnerPrefix", "string", false),
            new("PersonalInfo_PartnerLastName", "PersonalInfo/PartnerLastName", "string", false),
            new("PersonalInfo_TelephonePrivate", "PersonalInfo/TelephonePrivate", "string", false),
            new("PersonalInfo_TelephoneWork", "PersonalInfo/TelephoneWork", "string", false),
            new("PersonalInfo_TelephoneMobilePrivate", "PersonalInfo/TelephoneMobilePrivate", "string", false),
            new("PersonalInfo_TelephoneMobileWork", "PersonalInfo/TelephoneMobileWork", "string", false),
            new("PersonalInfo_TelephoneOther", "PersonalInfo/TelephoneOther", "string", false),
            new("PersonalInfo_EmailPrivate", "PersonalInfo/EmailPrivate", "string", false),
            new("PersonalInfo_EmailWork", "PersonalInfo/EmailWork", "string", false),
            new("PersonalInfo_BurgerlijkeStaat", "PersonalInfo/BurgerlijkeStaat", "string", false),
            new("PersonalInfo_Naamstelling", "PersonalInfo/Naamstelling", "string", false),
            new("PersonalInfo_Birthday", "PersonalInfo/Birthday", "dateTime", false),
            new("PersonalInfo_DeceasedDate", "PersonalInfo/DeceasedDate", "dateTime", false),
            new("PersonalInfo_InCaseOfEmergency", "PersonalInfo/InCaseOfEmergency", "string", false),
            new("PersonalInfo_InCaseOfEmergencyPhone", "PersonalInfo/InCaseOfEmergencyPhone", "string", false),
            new("PersonalInfo_InCaseOfEmergencyRelation", "PersonalInfo/InCaseOfEmergencyRelation", "string", false),
            new("PersonalInfo_TitleAfter", "PersonalInfo/TitleAfter", "string", false)
    ]),
    new("EmployeeService", "PersonalInfo_Update", "Update personal info starting from the given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("PersonalInfo_Id", "PersonalInfo/Id", "int", false),
            new("PersonalInfo_Number", "PersonalInfo/Number", "int", false),
            new("PersonalInfo_DisplayName", "PersonalInfo/DisplayName", "string", false),
            new("PersonalInfo_EmployeeNumber", "PersonalInfo/EmployeeNumber", "int", false),
            new("PersonalInfo_BSN", "PersonalInfo/BSN", "string", false),
            new("PersonalInfo_Title", "PersonalInfo/Title", "string", false),
            new("PersonalInfo_FirstName", "PersonalInfo/FirstName", "string", false),
            new("PersonalInfo_Initials", "PersonalInfo/Initials", "string", false),
            new("PersonalInfo_Prefix", "PersonalInfo/Prefix", "string", false),
            new("PersonalInfo_LastName", "PersonalInfo/LastName", "string", false),
            new("PersonalInfo_Nickname", "PersonalInfo/Nickname", "string", false),
            new("PersonalInfo_Gender", "PersonalInfo/Gender", "Gender", false),
            new("PersonalInfo_NationalityCode", "PersonalInfo/NationalityCode", "int", false),
            new("PersonalInfo_PlaceOfBirth", "PersonalInfo/PlaceOfBirth", "string", false),
            new("PersonalInfo_CountryOfBirthISOCode", "PersonalInfo/CountryOfBirthISOCode", "string", false),
            new("PersonalInfo_IdentificationNumber", "PersonalInfo/IdentificationNumber", "string", false),
            new("PersonalInfo_IdentificationType", "PersonalInfo/IdentificationType", "int", false),
            new("PersonalInfo_PartnerPrefix", "PersonalInfo/PartnerPrefix", "string", false),
            new("PersonalInfo_PartnerLastName", "PersonalInfo/PartnerLastName", "string", false),
            new("PersonalInfo_TelephonePrivate", "PersonalInfo/TelephonePrivate", "string", false),
            new("PersonalInfo_TelephoneWork", "PersonalInfo/TelephoneWork", "string", false),
            new("PersonalInfo_TelephoneMobilePrivate", "PersonalInfo/TelephoneMobilePrivate", "string", false),
            new("PersonalInfo_TelephoneMobileWork", "PersonalInfo/TelephoneMobileWork", "string", false),
            new("PersonalInfo_TelephoneOther", "PersonalInfo/TelephoneOther", "string", false),
            new("PersonalInfo_EmailPrivate", "PersonalInfo/EmailPrivate", "string", false),
            new("PersonalInfo_EmailWork", "PersonalInfo/EmailWork", "string", false),
            new("PersonalInfo_BurgerlijkeStaat", "PersonalInfo/BurgerlijkeStaat", "string", false),
            new("PersonalInfo_Naamstelling", "PersonalInfo/Naamstelling", "string", false),
            new("PersonalInfo_Birthday", "PersonalInfo/Birthday", "dateTime", false),
            new("PersonalInfo_DeceasedDate", "PersonalInfo/DeceasedDate", "dateTime", false),
            new("PersonalInfo_InCaseOfEmergency", "PersonalInfo/InCaseOfEmergency", "string", false),
            new("PersonalInfo_InCaseOfEmergencyPhone", "PersonalInfo/InCaseOfEmergencyPhone", "string", false),
            new("PersonalInfo_InCaseOfEmergencyRelation", "PersonalInfo/InCaseOfEmergencyRelation", "string", false),
            new("PersonalInfo_TitleAfter", "PersonalInfo/TitleAfter", "string", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "Employee_Insert", "Create a new Employee, returns the Id of this Employee. If the date is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("FirstName", "FirstName", "string", false),
            new("LastName", "LastName", "string", false),
            new("StartDate", "StartDate", "dateTime", false),
            new("CompanyId", "CompanyId", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Employee_Transition", "Transition employee to a different employee type. For example, from applicant to new hire. Or from new hire to payroll.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("EmployeeTypeId", "EmployeeTypeId", "int", false),
            new("DefaultEmployeeTemplateId", "DefaultEmployeeTemplateId", "int", false),
            new("Year", "Year", "int", false),
            new("Period", "Period", "int", false)
    ]),
    new("EmployeeService", "Employee_InsertBasedOnDefault", "Insert new employee based on default employee. If the date is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("CompanyId", "CompanyId", "int", false),
            new("DefaultEmployeeTemplate", "DefaultEmployeeTemplate", "string", false),
            new("FirstName", "FirstName", "string", false),
            new("LastName", "LastName", "string", false),
            new("employment_EmploymentId", "employment/EmploymentId", "int", false),
            new("employment_CreationDate", "employment/CreationDate", "dateTime", false),
            new("employment_StartDate", "employment/StartDate", "dateTime", false),
            new("employment_EndDate", "employment/EndDate", "dateTime", false),
            new("employment_InitialStartDate", "employment/InitialStartDate", "dateTime", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Employee_InsertByEmployeeType", "Create a new employee based on the employee type and returns the Id of this employee. If the date is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("FirstName", "FirstName", "string", false),
            new("LastName", "LastName", "string", false),
            new("Email", "Email", "string", false),
            new("CompanyId", "CompanyId", "int", false),
            new("EmployeeType", "EmployeeType", "int", false)
    ]),
    new("EmployeeService", "Contract_Update", "Update the specified contract for specified employee. Contract start date can’t be updated, this field will be ignored.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("EmployeeContract_ContractID", "EmployeeContract/ContractID", "int", false),
            new("EmployeeContract_CreationDate", "EmployeeContract/CreationDate", "dateTime", false),
            new("EmployeeContract_StartDate", "EmployeeContract/StartDate", "dateTime", false),
            new("EmployeeContract_TrialPeriod", "EmployeeContract/TrialPeriod", "dateTime", false),
            new("EmployeeContract_EndDate", "EmployeeContract/EndDate", "dateTime", false),
            new("EmployeeContract_EmployementType", "EmployeeContract/EmployementType", "int", false),
            new("EmployeeContract_EmploymentSequenceTaxId", "EmployeeContract/EmploymentSequenceTaxId", "int", false),
            new("EmployeeContract_Indefinite", "EmployeeContract/Indefinite", "boolean", false),
            new("EmployeeContract_PhaseClassification", "EmployeeContract/PhaseClassification", "int", false),
            new("EmployeeContract_WrittenContract", "EmployeeContract/WrittenContract", "boolean", false),
            new("EmployeeContract_HoursPerWeek", "EmployeeContract/HoursPerWeek", "decimal", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Absence_Insert", "NL-only. Insert a absence, this item will start from the given date in the object.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Absence_AbsenceId", "Absence/AbsenceId", "int", false),
            new("Absence_Comment", "Absence/Comment", "string", false),
            new("Absence_Percentage", "Absence/Percentage", "int", false),
            new("Absence_Start", "Absence/Start", "dateTime", false),
            new("Absence_RegistrationStartDate", "Absence/RegistrationStartDate", "dateTime", false),
            new("Absence_End", "Absence/End", "dateTime", false),
            new("Absence_RegistrationEndDate", "Absence/RegistrationEndDate", "dateTime", false),
            new("Absence_Dossier", "Absence/Dossier", "string", false),
            new("Absence_Dossiernr", "Absence/Dossiernr", "int", false),
            new("NewDossier", "NewDossier", "boolean", false)
    ]),
    new("EmployeeService", "Absence2_Insert", "NL-only. Insert a absence with cause, this item will start from the given date in the object.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Absence_AbsenceId", "Absence/AbsenceId", "int", false),
            new("Absence_Comment", "Absence/Comment", "string", false),
            new("Absence_Percentage", "Absence/Percentage", "int", false),
            new("Absence_Start", "Absence/Start", "dateTime", false),
            new("Absence_RegistrationStartDate", "Absence/RegistrationStartDate", "dateTime", false),
            new("Absence_End", "Absence/End", "dateTime", false),
            new("Absence_RegistrationEndDate", "Absence/RegistrationEndDate", "dateTime", false),
            new("Absence_Dossier", "Absence/Dossier", "string", false),
            new("Absence_Dossiernr", "Absence/Dossiernr", "int", false),
            new("Absence_AbsenceCause_CauseId", "Absence/AbsenceCause/CauseId", "int", false),
            new("Absence_AbsenceCause_Cause", "Absence/AbsenceCause/Cause", "string", false),
            new("NewDossier", "NewDossier", "boolean", false)
    ]),
    new("EmployeeService", "Absence_RecoveryInsert", "NL-only. Insert a absence recovery message.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("AbsenceID", "AbsenceID", "int", false),
            new("Lastdayabsence", "Lastdayabsence", "dateTime", false),
            new("Reportdate", "Reportdate", "dateTime", false),
            new("Comment", "Comment", "string", false)
    ]),
    new("EmployeeService", "Absence_PartialRecoveryInsert", "NL-only. Insert a absence partial recovery message.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("AbsenceID", "AbsenceID", "int", false),
            new("StartDate", "StartDate", "dateTime", false),
            new("Reportdate", "Reportdate", "dateTime", false),
            new("Percent", "Percent", "int", false),
            new("Comment", "Comment", "string", false)
    ]),
    new("EmployeeService", "AbsenceNotification_Insert", "NL-only. Insert a new absence date, this item will start from the given date in the object to the requested absence dossier.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Absence_AbsenceId", "Absence/AbsenceId", "int", false),
            new("Absence_Comment", "Absence/Comment", "string", false),
            new("Absence_Percentage", "Absence/Percentage", "int", false),
            new("Absence_Start", "Absence/Start", "dateTime", false),
            new("Absence_RegistrationStartDate", "Absence/RegistrationStartDate", "dateTime", false),
            new("Absence_End", "Absence/End", "dateTime", false),
            new("Absence_RegistrationEndDate", "Absence/RegistrationEndDate", "dateTime", false),
            new("Absence_Dossier", "Absence/Dossier", "string", false),
            new("Absence_Dossiernr", "Absence/Dossiernr", "int", false),
            new("EnableAfter28DaysInsertion", "EnableAfter28DaysInsertion", "boolean", false)
    ]),
    new("EmployeeService", "Leave_Insert", "NL-only. Insert a new leave, starting from a specific date.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Leave_Description", "Leave/Description", "string", false),
            new("Leave_Hours", "Leave/Hours", "decimal", false),
            new("Leave_UsageType", "Leave/UsageType", "LeaveUsageType", false),
            new("Leave_Start", "Leave/Start", "dateTime", false),
            new("Leave_End", "Leave/End", "dateTime", false),
            new("Leave_StartHours", "Leave/StartHours", "decimal", false),
            new("Leave_EndHours", "Leave/EndHours", "decimal", false),
            new("Leave_Type", "Leave/Type", "LeaveType", false),
            new("Leave_Status", "Leave/Status", "LeaveStatus", false)
    ]),
    new("EmployeeService", "Leave_Delete", "NL-only. Delete a leave entry.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("LeaveId", "LeaveId", "int", false)
    ]),
    new("EmployeeService", "Leave_Update", "NL-only. Insert a new leave, starting from a specific date.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Leave_Description", "Leave/Description", "string", false),
            new("Leave_Hours", "Leave/Hours", "decimal", false),
            new("Leave_UsageType", "Leave/UsageType", "LeaveUsageType", false),
            new("Leave_Start", "Leave/Start", "dateTime", false),
            new("Leave_End", "Leave/End", "dateTime", false),
            new("Leave_StartHours", "Leave/StartHours", "decimal", false),
            new("Leave_EndHours", "Leave/EndHours", "decimal", false),
            new("Leave_Type", "Leave/Type", "LeaveType", false),
            new("Leave_Status", "Leave/Status", "LeaveStatus", false),
            new("Leave_Id", "Leave/Id", "int", false)
    ]),
    new("EmployeeService", "Levensloop_Insert", "Start levensloop for given date and amount.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Start", "Start", "dateTime", false),
            new("Amount", "Amount", "decimal", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Levensloop_Stop", "Stop the active levensloop for given date.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("End", "End", "dateTime", false)
    ]),
    new("EmployeeService", "Levensloop_Delete", "Delete the given levensloop. This action can not be undone.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Id", "Id", "int", false)
    ]),
    new("EmployeeService", "Spaarloon_Insert", "Start spaarloon for given date and amount. If the startdate is before the company's current period, unprotected mode flag is required, else a TWK exception in thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Start", "Start", "dateTime", false),
            new("Amount", "Amount", "decimal", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Spaarloon_Stop", "Stop the active spaarloon for given date.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("End", "End", "dateTime", false)
    ]),
    new("EmployeeService", "Spaarloon_Delete", "Delete the given spaarloon from the system. This action can not be undone.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Id", "Id", "int", false)
    ]),
    new("EmployeeService", "Service_StopCurrent", "Stop the current service interval. If the date is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown. If the employee income type requires and the employee is an applicant the EndServiceReasonId is mandatory, otherwise this field is ignored whatever the value is passed.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("End", "End", "dateTime", false),
            new("EndServiceReasonId", "EndServiceReasonId", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Service_Insert", "Start a new service interval. If the date is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Start", "Start", "dateTime", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Service_Insert2", "Start a new service interval. If the date is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Start", "Start", "dateTime", false),
            new("Ancienniteitsdatum", "Ancienniteitsdatum", "dateTime", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Service_Delete", "Delete a service interval", [
            new("EmployeeId", "EmployeeId", "int", false)
    ]),
    new("EmployeeService", "Service_RemoveOutService", "Remove out of service date", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "DaysFixed_SetCurrent", "Set fixed days worked for the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Days", "Days", "int", false)
    ]),
    new("EmployeeService", "DaysFixed_Set", "Set fixed days for given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Days", "Days", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "DaysFixed_Set_Batch", "Set fixed days for given period for a batch of Employees. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeesDaysWorked", "EmployeesDaysWorked", "ArrayOfDaysWorked", true),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "DaysFixed_Stop", "Stop fixed days, the given period is the last for these days. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentFixed_Insert_Batch", "Insert a batch of wagecomponents to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("WageComponents", "WageComponents", "ArrayOfEmployeeWageComponent", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentFixed_Insert_Batch_With_End", "Insert a batch of wagecomponents to given period of time. If the start period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("WageComponents", "WageComponents", "ArrayOfEmployeeWageComponent", true),
            new("StartPeriod", "StartPeriod", "int", false),
            new("StartYear", "StartYear", "int", false),
            new("EndPeriod", "EndPeriod", "int", false),
            new("EndYear", "EndYear", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentFixed_Insert", "Insert a wagecomponent to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false),
            new("WageComponent_EndYear", "WageComponent/EndYear", "int", false),
            new("WageComponent_EndPeriod", "WageComponent/EndPeriod", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentFixed_Insert_With_End", "Insert a wagecomponent to given period of time. If the start period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false),
            new("WageComponent_EndYear", "WageComponent/EndYear", "int", false),
            new("WageComponent_EndPeriod", "WageComponent/EndPeriod", "int", false),
            new("StartPeriod", "StartPeriod", "int", false),
            new("StartYear", "StartYear", "int", false),
            new("EndPeriod", "EndPeriod", "int", false),
            new("EndYear", "EndYear", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "WageComponentFixed_InsertCurrent", "Insert a wagecomponent to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false),
            new("WageComponent_EndYear", "WageComponent/EndYear", "int", false),
            new("WageComponent_EndPeriod", "WageComponent/EndPeriod", "int", false)
    ]),
    new("EmployeeService", "WageComponentFixed_InsertCurrent_With_End", "Insert a wagecomponent to the current period with end period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("EndPeriod", "EndPeriod", "int", false),
            new("EndYear", "EndYear", "int", false),
            new("WageComponent_Id", "WageComponent/Id", "int", false),
            new("WageComponent_Code", "WageComponent/Code", "int", false),
            new("WageComponent_Value", "WageComponent/Value", "decimal", false),
            new("WageComponent_CostCenterId", "WageComponent/CostCenterId", "int", false),
            new("WageComponent_CostUnitId", "WageComponent/CostUnitId", "int", false),
            new("WageComponent_Comment", "WageComponent/Comment", "string", false),
            new("WageComponent_DocumentName", "WageComponent/DocumentName", "string", false),
            new("WageComponent_Attachment", "WageComponent/Attachment", "base64Binary", false),
            new("WageComponent_EndYear", "WageComponent/EndYear", "int", false),
            new("WageComponent_EndPeriod", "WageComponent/EndPeriod", "int", false)
    ]),
    new("EmployeeService", "WageComponentFixed_Stop", "Stop a wagecomponent ending after given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageComponentId", "WageComponentId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Schedule_UpdateCurrent", "NL-only. Update schedule starting from the current period. The company default rooster number can be specified.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Schedule_HoursMonday", "Schedule/HoursMonday", "decimal", false),
            new("Schedule_HoursTuesday", "Schedule/HoursTuesday", "decimal", false),
            new("Schedule_HoursWednesday", "Schedule/HoursWednesday", "decimal", false),
            new("Schedule_HoursThursday", "Schedule/HoursThursday", "decimal", false),
            new("Schedule_HoursFriday", "Schedule/HoursFriday", "decimal", false),
            new("Schedule_HoursSaturday", "Schedule/HoursSaturday", "decimal", false),
            new("Schedule_HoursSunday", "Schedule/HoursSunday", "decimal", false),
            new("Schedule_HoursMonday2", "Schedule/HoursMonday2", "decimal", false),
            new("Schedule_HoursTuesday2", "Schedule/HoursTuesday2", "decimal", false),
            new("Schedule_HoursWednesday2", "Schedule/HoursWednesday2", "decimal", false),
            new("Schedule_HoursThursday2", "Schedule/HoursThursday2", "decimal", false),
            new("Schedule_HoursFriday2", "Schedule/HoursFriday2", "decimal", false),
            new("Schedule_HoursSaturday2", "Schedule/HoursSaturday2", "decimal", false),
            new("Schedule_HoursSunday2", "Schedule/HoursSunday2", "decimal", false),
            new("Schedule_ParttimePercentage", "Schedule/ParttimePercentage", "decimal", false),
            new("Schedule_StartDate", "Schedule/StartDate", "dateTime", false),
            new("CompanyRoosterNr", "CompanyRoosterNr", "int", false)
    ]),
    new("EmployeeService", "Schedule_Update", "NL-only. Update schedule starting from the given date. The company default rooster number can be specified.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Schedule_HoursMonday", "Schedule/HoursMonday", "decimal", false),
            new("Schedule_HoursTuesday", "Schedule/HoursTuesday", "decimal", false),
            new("Schedule_HoursWednesday", "Schedule/HoursWednesday", "decimal", false),
            new("Schedule_HoursThursday", "Schedule/HoursThursday", "decimal", false),
            new("Schedule_HoursFriday", "Schedule/HoursFriday", "decimal", false),
            new("Schedule_HoursSaturday", "Schedule/HoursSaturday", "decimal", false),
            new("Schedule_HoursSunday", "Schedule/HoursSunday", "decimal", false),
            new("Schedule_HoursMonday2", "Schedule/HoursMonday2", "decimal", false),
            new("Schedule_HoursTuesday2", "Schedule/HoursTuesday2", "decimal", false),
            new("Schedule_HoursWednesday2", "Schedule/HoursWednesday2", "decimal", false),
            new("Schedule_HoursThursday2", "Schedule/HoursThursday2", "decimal", false),
            new("Schedule_HoursFriday2", "Schedule/HoursFriday2", "decimal", false),
            new("Schedule_HoursSaturday2", "Schedule/HoursSaturday2", "decimal", false),
            new("Schedule_HoursSunday2", "Schedule/HoursSunday2", "decimal", false),
            new("Schedule_ParttimePercentage", "Schedule/ParttimePercentage", "decimal", false),
            new("Schedule_StartDate", "Schedule/StartDate", "dateTime", false),
            new("Start", "Start", "dateTime", false),
            new("CompanyRoosterNr", "CompanyRoosterNr", "int", false)
    ]),
    new("EmployeeService", "Salary_UpdateCurrent", "Update salary. This salary will start from the first date of the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Salary_Value", "Salary/Value", "decimal", false),
            new("Salary_Type", "Salary/Type", "SalaryType", false),
            new("Salary_SalaryTable_Scale", "Salary/SalaryTable/Scale", "SalaryTableScaleInput", true),
            new("Salary_SalaryTable_Step", "Salary/SalaryTable/Step", "SalaryTableStepInput", true)
    ]),
    new("EmployeeService", "Salary_Update", "Update salary. This salary will start from the date given.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Salary_Value", "Salary/Value", "decimal", false),
            new("Salary_Type", "Salary/Type", "SalaryType", false),
            new("Salary_SalaryTable_Scale", "Salary/SalaryTable/Scale", "SalaryTableScaleInput", true),
            new("Salary_SalaryTable_Step", "Salary/SalaryTable/Step", "SalaryTableStepInput", true),
            new("Start", "Start", "dateTime", false)
    ]),
    new("EmployeeService", "SalaryTable_Insert", "NL-only. Insert salary table to salary.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("SalaryTableId", "SalaryTableId", "string", false),
            new("SalaryTableScaleId", "SalaryTableScaleId", "string", false),
            new("SalaryTableStepId", "SalaryTableStepId", "string", false),
            new("StartDate", "StartDate", "dateTime", false)
    ]),
    new("EmployeeService", "SalaryTable_InsertCurrent", "NL-only. Insert salary table to salary of current salary.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("SalaryTableId", "SalaryTableId", "string", false),
            new("SalaryTableScaleId", "SalaryTableScaleId", "string", false),
            new("SalaryTableStepId", "SalaryTableStepId", "string", false)
    ]),
    new("EmployeeService", "WageTax_Update_SE", "SE-only. Update loonheffing settings starting from given period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("WageTaxSettings_Id", "WageTaxSettings/Id", "int", false),
            new("WageTaxSettings_TaxTypeId", "WageTaxSettings/TaxTypeId", "int", false),
            new("WageTaxSettings_TaxTypeText", "WageTaxSettings/TaxTypeText", "string", false),
            new("WageTaxSettings_TaxFormId", "WageTaxSettings/TaxFormId", "int", false),
            new("WageTaxSettings_TaxFormText", "WageTaxSettings/TaxFormText", "string", false),
            new("WageTaxSettings_Expat25PercTaxRelief", "WageTaxSettings/Expat25PercTaxRelief", "boolean", false),
            new("WageTaxSettings_Expat25PercTaxReliefEndPeriod", "WageTaxSettings/Expat25PercTaxReliefEndPeriod", "int", false),
            new("WageTaxSettings_Expat25PercTaxReliefEndYear", "WageTaxSettings/Expat25PercTaxReliefEndYear", "int", false),
            new("WageTaxSettings_TableNumber", "WageTaxSettings/TableNumber", "int", false),
            new("WageTaxSettings_Column", "WageTaxSettings/Column", "int", false),
            new("WageTaxSettings_TaxPercentage", "WageTaxSettings/TaxPercentage", "string", false),
            new("WageTaxSettings_TaxFixedValue", "WageTaxSettings/TaxFixedValue", "string", false),
            new("WageTaxSettings_TaxBaseValuePercentage", "WageTaxSettings/TaxBaseValuePercentage", "string", false),
            new("WageTaxSettings_SpecNumber", "WageTaxSettings/SpecNumber", "int", false),
            new("WageTaxSettings_WorkplaceNumber", "WageTaxSettings/WorkplaceNumber", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "HourComponent_Delete", "Delete an hour component linked to an employee by HourComponentID.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("HourComponentID", "HourComponentID", "int", false)
    ]),
    new("EmployeeService", "HourComponent_Update", "Update any Hour Component Variable or Fixed. In case of being a Fixed Hour Component the parameters EndYear and EndPeriod inside the method can be specified. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false),
            new("EndPeriod", "EndPeriod", "int", false),
            new("EndYear", "EndYear", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Child_Delete", "Delete's child.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("ChildId", "ChildId", "int", false)
    ]),
    new("EmployeeService", "Children_Update", "Update employee child.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("child_Id", "child/Id", "int", false),
            new("child_Name", "child/Name", "string", false),
            new("child_FirstName", "child/FirstName", "string", false),
            new("child_Initials", "child/Initials", "string", false),
            new("child_Gender", "child/Gender", "Gender", false),
            new("child_Birthday", "child/Birthday", "dateTime", false)
    ]),
    new("EmployeeService", "Children_Insert", "Insert a employee child.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("child_Id", "child/Id", "int", false),
            new("child_Name", "child/Name", "string", false),
            new("child_FirstName", "child/FirstName", "string", false),
            new("child_Initials", "child/Initials", "string", false),
            new("child_Gender", "child/Gender", "Gender", false),
            new("child_Birthday", "child/Birthday", "dateTime", false)
    ]),
    new("EmployeeService", "Children_InsertBatch", "Insert employee children.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("children", "children", "ArrayOfChild", true)
    ]),
    new("EmployeeService", "LabourAgreements_Update", "Update the labour agreement that is assigned to an employee. Unprotected mode flag activated", [
            new("labourAgreementSettingsGroupGuid", "labourAgreementSettingsGroupGuid", "guid", false),
            new("EmployeeId", "EmployeeId", "int", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false)
    ]),
    new("EmployeeService", "LabourAgreements_UpdateCurrent", "Update the labour agreement that is assigned to an employee for the current period", [
            new("labourAgreementSettingsGroupGuid", "labourAgreementSettingsGroupGuid", "guid", false),
            new("EmployeeId", "EmployeeId", "int", false)
    ]),
    new("EmployeeService", "Partner_Update", "Update the employee partner info.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("partner_Id", "partner/Id", "int", false),
            new("partner_PartnerName", "partner/PartnerName", "string", false),
            new("partner_FirstName", "partner/FirstName", "string", false),
            new("partner_Initials", "partner/Initials", "string", false),
            new("partner_Gender", "partner/Gender", "Gender", false),
            new("partner_Birthday", "partner/Birthday", "dateTime", false),
            new("partner_StartDate", "partner/StartDate", "dateTime", false),
            new("partner_Telephone", "partner/Telephone", "string", false),
            new("partner_Email", "partner/Email", "string", false)
    ]),
    new("EmployeeService", "Partner_Delete", "Delete employee's partner.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("PartnerId", "PartnerId", "int", false)
    ]),
    new("EmployeeService", "TimeSchedule_Insert", "SE-only. Add a new TimeSchedule", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("StartDate", "StartDate", "dateTime", false),
            new("TimeSlots", "TimeSlots", "ArrayOfTimeScheduleSlotInsert", true),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "TimeSchedule_DeleteByID", "SE-only. Delete employee time schedule", [
            new("TimeScheduleId", "TimeScheduleId", "int", false),
            new("EmployeeId", "EmployeeId", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Employment_UpdateEmploymentInitialStartDate", "Update employee service initial start date", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("InitialStartDate", "InitialStartDate", "dateTime", false)
    ]),
    new("EmployeeService", "EmployeeDocument_UploadDocument", "Uploads document for employee", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("StrDocumentName", "StrDocumentName", "string", false),
            new("Body", "Body", "base64Binary", false),
            new("GuidDocumentType", "GuidDocumentType", "guid", false)
    ]),
    new("EmployeeService", "EmployeeDocument_UploadDocumentFull", "Uploads document for employee with all the fields.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("EmployeeDocument_DocumentFolder", "EmployeeDocument/DocumentFolder", "int", false),
            new("EmployeeDocument_DocumentName", "EmployeeDocument/DocumentName", "string", false),
            new("EmployeeDocument_DocumentNumber", "EmployeeDocument/DocumentNumber", "string", false),
            new("EmployeeDocument_Description", "EmployeeDocument/Description", "string", false),
            new("EmployeeDocument_GuidDocumentType", "EmployeeDocument/GuidDocumentType", "guid", false),
            new("EmployeeDocument_Body", "EmployeeDocument/Body", "base64Binary", false),
            new("EmployeeDocument_ValidFrom", "EmployeeDocument/ValidFrom", "dateTime", false),
            new("EmployeeDocument_ValidUntil", "EmployeeDocument/ValidUntil", "dateTime", false),
            new("EmployeeDocument_VisibleToEmployee", "EmployeeDocument/VisibleToEmployee", "boolean", false)
    ]),
    new("EmployeeService", "HourComponentFixed_InsertCurrent", "Insert an extra hourcomponent to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false)
    ]),
    new("EmployeeService", "HourComponentFixed_Insert", "Insert an extra hourcomponent to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "HourComponentFixed_Insert_With_End", "Insert an extra hourcomponent with end to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("EndPeriod", "EndPeriod", "int", false),
            new("EndYear", "EndYear", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "HourComponentFixed_Insert_Batch", "Insert a batch of extra hourcomponents to given period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("HourComponents", "HourComponents", "ArrayOfEmployeeHourComponent", true),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "HourComponentFixed_Stop", "Stop an extra Hourcomponent. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Hourcomponent_Id", "Hourcomponent/Id", "int", false),
            new("Hourcomponent_HourCode", "Hourcomponent/HourCode", "int", false),
            new("Hourcomponent_Hours", "Hourcomponent/Hours", "decimal", false),
            new("Hourcomponent_CostCenterId", "Hourcomponent/CostCenterId", "int", false),
            new("Hourcomponent_CostUnitId", "Hourcomponent/CostUnitId", "int", false),
            new("Hourcomponent_Comment", "Hourcomponent/Comment", "string", false),
            new("Hourcomponent_DocumentName", "Hourcomponent/DocumentName", "string", false),
            new("Hourcomponent_Attachment", "Hourcomponent/Attachment", "base64Binary", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "TimeRegistration_Insert", "SE-only. Register item into the calendar of an employee.", [
            new("TimeRegistrationModelInsert_EmployeeId", "TimeRegistrationModelInsert/EmployeeId", "int", false),
            new("TimeRegistrationModelInsert_StartDate", "TimeRegistrationModelInsert/StartDate", "dateTime", false),
            new("TimeRegistrationModelInsert_EndDate", "TimeRegistrationModelInsert/EndDate", "dateTime", false),
            new("TimeRegistrationModelInsert_TimeRegistrationCode_TimeRegistrationItemTypeId", "TimeRegistrationModelInsert/TimeRegistrationCode/TimeRegistrationItemTypeId", "int", false),
            new("TimeRegistrationModelInsert_TimeRegistrationCode_Description", "TimeRegistrationModelInsert/TimeRegistrationCode/Description", "string", false)
    ]),
    new("EmployeeService", "TimeRegistration_Insert_Batch", "SE-only. Register items into the calendars.", [
            new("models", "models", "ArrayOfTimeRegistrationModelInsert", true)
    ]),
    new("EmployeeService", "TimeRegistration_Delete", "SE-only. Delete Time Registration Item By ID.", [
            new("TimeRegistrationModelId", "TimeRegistrationModelId", "int", false),
            new("EmployeeId", "EmployeeId", "int", false)
    ]),
    new("EmployeeService", "TimeRegistration_Clear", "SE-only. Delete Time Registration Item By EmployeeId and given dates", [
            new("employeeId", "employeeId", "int", false),
            new("startDate", "startDate", "dateTime", false),
            new("endDate", "endDate", "dateTime", false)
    ]),
    new("EmployeeService", "TimeRegistration_ClearCurrent", "SE-only. Delete Time Registration Item By EmployeeId", [
            new("employeeId", "employeeId", "int", false)
    ]),
    new("EmployeeService", "Address_Insert", "Insert given address to the specified period. If the period is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Address_Id", "Address/Id", "int", false),
            new("Address_Default", "Address/Default", "boolean", false),
            new("Address_Street", "Address/Street", "string", false),
            new("Address_HouseNumber", "Address/HouseNumber", "string", false),
            new("Address_HouseNumberAddition", "Address/HouseNumberAddition", "string", false),
            new("Address_PostalCode", "Address/PostalCode", "string", false),
            new("Address_City", "Address/City", "string", false),
            new("Address_StateProvince", "Address/StateProvince", "string", false),
            new("Address_CountryISOCode", "Address/CountryISOCode", "string", false),
            new("Address_Type", "Address/Type", "AddressType", false),
            new("Period", "Period", "int", false),
            new("Year", "Year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Address_InsertCurrent", "Insert given address to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Address_Id", "Address/Id", "int", false),
            new("Address_Default", "Address/Default", "boolean", false),
            new("Address_Street", "Address/Street", "string", false),
            new("Address_HouseNumber", "Address/HouseNumber", "string", false),
            new("Address_HouseNumberAddition", "Address/HouseNumberAddition", "string", false),
            new("Address_PostalCode", "Address/PostalCode", "string", false),
            new("Address_City", "Address/City", "string", false),
            new("Address_StateProvince", "Address/StateProvince", "string", false),
            new("Address_CountryISOCode", "Address/CountryISOCode", "string", false),
            new("Address_Type", "Address/Type", "AddressType", false)
    ]),
    new("EmployeeService", "Address_Delete", "Delete Employee Address", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("AddressID", "AddressID", "int", false)
    ]),
    new("EmployeeService", "Address_Update", "Delete Employee Address", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Address_Id", "Address/Id", "int", false),
            new("Address_Default", "Address/Default", "boolean", false),
            new("Address_Street", "Address/Street", "string", false),
            new("Address_HouseNumber", "Address/HouseNumber", "string", false),
            new("Address_HouseNumberAddition", "Address/HouseNumberAddition", "string", false),
            new("Address_PostalCode", "Address/PostalCode", "string", false),
            new("Address_City", "Address/City", "string", false),
            new("Address_StateProvince", "Address/StateProvince", "string", false),
            new("Address_CountryISOCode", "Address/CountryISOCode", "string", false),
            new("Address_Type", "Address/Type", "AddressType", false)
    ]),
    new("EmployeeService", "BankAccount_InsertCurrent", "Insert given bankaccount to the current period.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("BankAccount_Id", "BankAccount/Id", "int", false),
            new("BankAccount_Number", "BankAccount/Number", "string", false),
            new("BankAccount_Description", "BankAccount/Description", "string", false),
            new("BankAccount_IBAN", "BankAccount/IBAN", "string", false),
            new("BankAccount_BIC", "BankAccount/BIC", "string", false),
            new("BankAccount_City", "BankAccount/City", "string", false),
            new("BankAccount_Name", "BankAccount/Name", "string", false),
            new("BankAccount_Type", "BankAccount/Type", "BankAccountType", false)
    ]),
    new("EmployeeService", "BankAccount_Insert", "Insert given bankaccount to the given period. Unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("BankAccount_Id", "BankAccount/Id", "int", false),
            new("BankAccount_Number", "BankAccount/Number", "string", false),
            new("BankAccount_Description", "BankAccount/Description", "string", false),
            new("BankAccount_IBAN", "BankAccount/IBAN", "string", false),
            new("BankAccount_BIC", "BankAccount/BIC", "string", false),
            new("BankAccount_City", "BankAccount/City", "string", false),
            new("BankAccount_Name", "BankAccount/Name", "string", false),
            new("BankAccount_Type", "BankAccount/Type", "BankAccountType", false),
            new("period", "period", "int", false),
            new("year", "year", "int", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "BankAccount_DeleteCurrent", "Delete given bankaccount.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("BankAccountID", "BankAccountID", "int", false)
    ]),
    new("EmployeeService", "Contract_Delete", "Delete a contract from the system. This action can not be undone.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("Id", "Id", "int", false)
    ]),
    new("EmployeeService", "Contract_Insert", "Insert Contract. If the startdate is before the company's current period, unprotected mode flag is required, else a TWK exception is thrown.", [
            new("EmployeeId", "EmployeeId", "int", false),
            new("EmployeeContract_ContractID", "EmployeeContract/ContractID", "int", false),
            new("EmployeeContract_CreationDate", "EmployeeContract/CreationDate", "dateTime", false),
            new("EmployeeContract_StartDate", "EmployeeContract/StartDate", "dateTime", false),
            new("EmployeeContract_TrialPeriod", "EmployeeContract/TrialPeriod", "dateTime", false),
            new("EmployeeContract_EndDate", "EmployeeContract/EndDate", "dateTime", false),
            new("EmployeeContract_EmployementType", "EmployeeContract/EmployementType", "int", false),
            new("EmployeeContract_EmploymentSequenceTaxId", "EmployeeContract/EmploymentSequenceTaxId", "int", false),
            new("EmployeeContract_Indefinite", "EmployeeContract/Indefinite", "boolean", false),
            new("EmployeeContract_PhaseClassification", "EmployeeContract/PhaseClassification", "int", false),
            new("EmployeeContract_WrittenContract", "EmployeeContract/WrittenContract", "boolean", false),
            new("EmployeeContract_HoursPerWeek", "EmployeeContract/HoursPerWeek", "decimal", false),
            new("UnprotectedMode", "UnprotectedMode", "boolean", false)
    ]),
    new("EmployeeService", "Contract_InsertCurrentPeriod", "Insert Contract in current period for specified employee.", [
            new("EmployeeID", "EmployeeID", "int", false),
            new("EmployeeContract_ContractID", "EmployeeContract/ContractID", "int", false),
            new("EmployeeContract_CreationDate", "EmployeeContract/CreationDate", "dateTime", false),
            new("EmployeeContract_StartDate", "EmployeeContract/StartDate", "dateTime", false),
            new("EmployeeContract_TrialPeriod", "EmployeeContract/TrialPeriod", "dateTime", false),
            new("EmployeeContract_EndDate", "EmployeeContract/EndDate", "dateTime", false),
            new("EmployeeContract_EmployementType", "EmployeeContract/EmployementType", "int", false),
            new("EmployeeContract_EmploymentSequenceTaxId", "EmployeeContract/EmploymentSequenceTaxId", "int", false),
            new("EmployeeContract_Indefinite", "EmployeeContract/Indefinite", "boolean", false),
            new("EmployeeContract_PhaseClassification", "EmployeeContract/PhaseClassification", "int", false),
            new("EmployeeContract_WrittenContract", "EmployeeContract/WrittenContract", "boolean", false),
            new("EmployeeContract_HoursPerWeek", "EmployeeContract/HoursPerWeek", "decimal", false)
    ]),

    #endregion

    #region Nmbrs_NL.DebtorService generated data.
    new("DebtorService", "WebhookSettings_Insert", "Insert webhook settings for DebtorID", [
            new("DebtorId", "DebtorId", "int", false),
            new("WebhookSetting_Name", "WebhookSetting/Name", "string", false),
            new("WebhookSetting_Endpoint", "WebhookSetting/Endpoint", "string", false),
            new("WebhookSetting_Active", "WebhookSetting/Active", "boolean", false),
            new("WebhookSetting_Events", "WebhookSetting/Events", "ArrayOfEvent", true)
    ]),
    new("DebtorService", "WebhookSettings_Delete", "Delete webhook settings for DebtorID", [
            new("DebtorId", "DebtorId", "int", false),
            new("WebhookSettingId", "WebhookSettingId", "int", false)
    ]),
    new("DebtorService", "Department_Insert", "Insert a department into a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("department_Id", "department/Id", "int", false),
            new("department_Code", "department/Code", "int", false),
            new("department_Description", "department/Description", "string", false)
    ]),
    new("DebtorService", "Department_Update", "Update a department into a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("department_Id", "department/Id", "int", false),
            new("department_Code", "department/Code", "int", false),
            new("department_Description", "department/Description", "string", false)
    ]),
    new("DebtorService", "Department_Delete", "Delete a department from a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("id", "id", "int", false)
    ]),
    new("DebtorService", "Function_Insert", "Update or insert a function into a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("function_Id", "function/Id", "int", false),
            new("function_Code", "function/Code", "int", false),
            new("function_Description", "function/Description", "string", false)
    ]),
    new("DebtorService", "Function_Update", "Update a function into a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("function_Id", "function/Id", "int", false),
            new("function_Code", "function/Code", "int", false),
            new("function_Description", "function/Description", "string", false)
    ]),
    new("DebtorService", "Function_Delete", "Delete a function from a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("id", "id", "int", false)
    ]),
    new("DebtorService", "Debtor_Insert", "Insert debtor", [
            new("Debtor_Id", "Debtor/Id", "int", false),
            new("Debtor_Number", "Debtor/Number", "string", false),
            new("Debtor_Name", "Debtor/Name", "string", false)
    ]),
    new("DebtorService", "Debtor_Update", "Update an existing debtor", [
            new("Debtor_Id", "Debtor/Id", "int", false),
            new("Debtor_Number", "Debtor/Number", "string", false),
            new("Debtor_Name", "Debtor/Name", "string", false)
    ]),
    new("DebtorService", "Debtor_IsOwner", "Check if user is debtor owner", []),

    new("DebtorService", "Title_Insert", "Insert a title into a debtor.", [
            new("DebtorId", "DebtorId", "int", false),
            new("title_TitleName", "title/TitleName", "string", false)
    ]),
    #endregion
  ];
}

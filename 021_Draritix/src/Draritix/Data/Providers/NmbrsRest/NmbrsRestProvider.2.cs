using Draritix.Basics;

using Draritix.Data.Providers.OData;

using Discretion;

namespace Draritix.Data.Providers.NmbrsRest;

public partial class NmbrsRestProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Registers every table this provider exposes, in order, each followed by its columns. Each
    /// table gets a group, an entity name, the SQL table name, a scope, the Nmbrs operation and
    /// path used to read it, and an optional nested list to flatten. It also takes parameters, the
    /// filters passed on to Nmbrs, the OAuth scopes and a description. AddField then maps a SQL
    /// column to a JSON path. A "$" prefix takes the value from the request (partition or
    /// parameter) instead of the response. A "^" prefix takes it from the parent object of a
    /// flattened list. A "!" prefix marks a write-only column that is never read back. The last
    /// AddField argument is true for columns an insert or update action maps; keep it in step with
    /// the ActionSpec lists.
    /// </summary>
    private void RegisterObjectDefinitions(

        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep? executionStep,
        DataContainerMetadata metadata)
    {
        // Global scope: read once per connection, not per debtor or company. The debtor id is the
        // key other per-debtor tables hang from.
        ODataObjectDefinition oTable = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "Debtors",
            "fenladex_nrs_debtors", ApiScope.Value0, "getDebtors", "/api/debtors", true, null, null, null, "company.info company.info.read",
            "The debtors the log-on has consent for: employers or payroll offices, each holding one or more companies. Read once at log-on; the consent is given per debtor.")
            { Filter = "debtor_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable, "debtor_id", "guid", true, "debtorId", ColumnKind.Value0
                , "Debtor unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable, "number", "string", true, "number", ColumnKind.Value0
                , "Debtor number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable, "name", "string", true, "name", ColumnKind.Value0
                , "Debtor name.", false);

        // No primary key is set, so rows here cannot be addressed for DML. The nested "debtor."
        // and "address." paths flatten one object each into prefixed columns.
        ODataObjectDefinition oTable000 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "DebtorInfos",
            "fenladex_nrs_debtor_infos", ApiScope.Value0, "getDebtorInfo", "/api/debtors/info", true, null, null, null, "debtor.info.read",
            "The information of the debtor of the log-on, as Nmbrs answers it for the user."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "debtor_debtor_id", "guid", true, "debtor.debtorId"
                , ColumnKind.Value0, "Debtor unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "debtor_number", "string", true, "debtor.number", ColumnKind.Value0
                , "Debtor number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "debtor_name", "string", true, "debtor.name", ColumnKind.Value0
                , "Debtor name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_address_id", "guid", true, "address.addressId"
                , ColumnKind.Value0, "Address unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_is_default", "boolean", true, "address.isDefault"
                , ColumnKind.Value0, "Wheter the address is the default.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_type", "string", true, "address.type", ColumnKind.Value0
                , "List of available address types.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_street", "string", true, "address.street", ColumnKind.Value0
                , "Name of the street.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_house_number", "string", true, "address.houseNumber"
                , ColumnKind.Value0, "NL-only - House number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_house_number_addition", "string", true
                , "address.houseNumberAddition", ColumnKind.Value0, "NL-only - Additional house number information.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_postal_code", "string", true, "address.postalCode"
                , ColumnKind.Value0, "Postal code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_city", "string", true, "address.city", ColumnKind.Value0
                , "City.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_state_province", "string", true
                , "address.stateProvince", ColumnKind.Value0, "State/province name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_country_iso_code", "string", true
                , "address.countryISOCode", ColumnKind.Value0, "Two-letter ISO country code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_period_year", "int32", true, "address.period.year"
                , ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_period_period", "int32", true, "address.period.period"
                , ColumnKind.Value0, "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable000, "address_created_at", "datetime", true, "address.createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        // PerDebtor scope: the path is called once per consented debtor with {debtorId} filled in.
        // The company id is the key that every PerCompany table below uses as its partition. The
        // number alone is not a key, because it repeats across debtors.
        ODataObjectDefinition oTable001 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies", "Companies",
            "fenladex_nrs_companies", ApiScope.Value1, "getCompaniesByDebtor", "/api/debtors/{debtorId}/companies", true, null, null, null,
            "company.info company.info.read",
            "The companies of every consented debtor; each company is a partition of the connection. The company number is unique within its debtor only.")
            { Filter = CompanyIdParameterName });

        // Uses the shared CompanyIdParameterName, so the column name matches the "$companyId"
        // column on the company-scoped tables and joins line up.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable001, CompanyIdParameterName, "guid", true, "companyId", ColumnKind.Value0
                , "Company unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable001, "number", "string", true, "number", ColumnKind.Value0
                , "Company number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable001, "name", "string", true, "name", ColumnKind.Value0
                , "Company name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable001, "debtor_id", "guid", true, "debtorId", ColumnKind.Value0
                , "Debtor unique identifier. Used to deal with resources as functions, departments, etc.", false);

        ODataObjectDefinition oTable002 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "DebtorDepartments"
                , "fenladex_nrs_debtor_departments", ApiScope.Value1, "getDepartmentsByDebtor", "/api/debtors/{debtorId}/departments", true
                , null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The departments of a debtor, shared by its companies.") { Filter = "department_id" });

        // "$debtorId" is filled from the debtor the request was made for, because the departments
        // response does not carry it. The false third argument marks it as not coming from the
        // JSON body.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable002, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable002, "department_id", "guid", true, "departmentId", ColumnKind.Value0
                , "The department id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable002, "code", "int32", true, "code", ColumnKind.Value0
                , "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable002, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable002, "created_at", "datetime", true, "createdAt", ColumnKind.Value2
                , "The created at.", false);
        // The managers list is kept here as raw JSON. DebtorDepartmentManagers below reads the
        // same operation and flattens that list into rows instead.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable002, "managers", "string", true, "managers", ColumnKind.Value1
                , "The managers. As JSON.", false);

        // Same operation and path as DebtorDepartments, but with "managers" as the list to
        // flatten. Each department yields one row per manager, and a department with no managers
        // yields no row. No primary key is set, since department_id repeats per manager.
        ODataObjectDefinition oTable003 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorDepartmentManagers", "fenladex_nrs_debtor_department_managers", ApiScope.Value1, "getDepartmentsByDebtor",
            "/api/debtors/{debtorId}/departments", true, "managers", null, null, "employee.orgstructure employee.orgstructure.read",
            "The managers of each department of a debtor, one row per department and manager."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        // "^" reads these fields from the enclosing department, so every manager row repeats its
        // department's id, code, description and created time.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "department_id", "guid", true, "^departmentId", ColumnKind.Value0
                , "The department id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "code", "int32", true, "^code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "description", "string", true, "^description", ColumnKind.Value0
                , "The description.", false);
        // Unlike created_at on DebtorDepartments, this copy is ColumnKind.Value0 rather than
        // Timestamp.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "created_at", "datetime", true, "^createdAt", ColumnKind.Value0
                , "The created at.", false);
        // From here the paths are relative to each manager object in the flattened list.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "manager_id", "guid", true, "managerId", ColumnKind.Value0
                , "The manager id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "first_name", "string", true, "firstName", ColumnKind.Value0
                , "The first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "last_name", "string", true, "lastName", ColumnKind.Value0
                , "The last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable003, "email", "string", true, "email", ColumnKind.Value0, "The email.", false);

        ODataObjectDefinition oTable004 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorFunctions", "fenladex_nrs_debtor_functions", ApiScope.Value1, "getFunctionsByDebtor",
            "/api/debtors/{debtorId}/functions", true, null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The functions (job titles) of a debtor, shared by its companies.") { Filter = "function_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable004, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable004, "function_id", "guid", true, "functionId", ColumnKind.Value0
                , "Function unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable004, "code", "int32", true, "code", ColumnKind.Value0
                , "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable004, "description", "string", true, "description", ColumnKind.Value0
                , "Function description.", false);

        ODataObjectDefinition oTable005 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorManagers", "fenladex_nrs_debtor_managers", ApiScope.Value1, "getManagersByDebtor", "/api/debtors/{debtorId}/managers",
            true, null, null, null, "employee.orgstructure employee.orgstructure.read", "The managers of a debtor.")
            { Filter = "manager_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "manager_id", "guid", true, "managerId", ColumnKind.Value0
                , "Manager unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "number", "int32", true, "number", ColumnKind.Value0
                , "The manager's number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "first_name", "string", true, "firstName", ColumnKind.Value0
                , "The manager's first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "last_name", "string", true, "lastName", ColumnKind.Value0
                , "The manager's last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "gender", "string", true, "gender", ColumnKind.Value0
                , "The manager's gender.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "department_department_id", "guid", true
                , "department.departmentId", ColumnKind.Value0, "Department unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "department_code", "int32", true, "department.code", ColumnKind.Value0
                , "Department number that is set on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "department_description", "string", true
                , "department.description", ColumnKind.Value0, "Department description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Value0, "Function unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "function_code", "int32", true, "function.code", ColumnKind.Value0
                , "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "function_description", "string", true, "function.description"
                , ColumnKind.Value0, "Function description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "phone_number", "string", true, "phoneNumber", ColumnKind.Value0
                , "The manager's phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "cellphone", "string", true, "cellphone", ColumnKind.Value0
                , "The manager's cellphone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "fax", "string", true, "fax", ColumnKind.Value0
                , "The manager's fax.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable005, "email", "string", true, "email", ColumnKind.Value0
                , "The manager's email.", false);

        // Keyed by manager; the nested "userAccount." object is flattened into prefixed columns,
        // one account per row.
        ODataObjectDefinition oTable006 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorManagerUserAccounts", "fenladex_nrs_debtor_manager_user_accounts", ApiScope.Value1, "GetManagersUserAccounts",
            "/api/debtors/{debtorId}/managers/useraccounts", true, null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The user accounts of the managers of a debtor in Nmbrs."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "manager_id", "guid", true, "managerId", ColumnKind.Value0
                , "The manager id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_user_account_id", "guid", true
                , "userAccount.userAccountId", ColumnKind.Value0, "The user account id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_user_account_type", "string", true
                , "userAccount.userAccountType", ColumnKind.Value0, "The user account type.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_email", "string", true, "userAccount.email"
                , ColumnKind.Value0, "The email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_name", "string", true, "userAccount.name", ColumnKind.Value0
                , "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_debtor_id", "guid", true, "userAccount.debtorId"
                , ColumnKind.Value0, "The debtor id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_tenant_id", "guid", true, "userAccount.tenantId"
                , ColumnKind.Value0, "The tenant id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable006, "user_account_language", "string", true, "userAccount.language"
                , ColumnKind.Value0, "The language.", false);

        ODataObjectDefinition oTable007 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "DebtorTags"
                , "fenladex_nrs_debtor_tags", ApiScope.Value1, "getTagsByDebtor", "/api/debtors/{debtorId}/tags", true, null, null, null
                , "debtor.info.read", "The tags a debtor uses to mark companies."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable007, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable007, "tag_number", "string", true, "tagNumber", ColumnKind.Value0
                , "The tag number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable007, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);

        ODataObjectDefinition oTable008 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorAbsenceCaseManagers", "fenladex_nrs_debtor_absence_case_managers", ApiScope.Value1, "getAbsenceManagersByDebtor",
            "/api/debtors/{debtorId}/absencecasemanagers", true, null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The case managers of absence of a debtor."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "case_manager_id", "guid", true, "caseManagerId", ColumnKind.Value0
                , "Absence case manager unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "number", "int32", true, "number", ColumnKind.Value0
                , "The absence case manager's number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "first_name", "string", true, "firstName", ColumnKind.Value0
                , "The absence case manager's first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "last_name", "string", true, "lastName", ColumnKind.Value0
                , "The absence case manager's last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "gender", "string", true, "gender", ColumnKind.Value0
                , "The absence case manager's gender.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "department_department_id", "guid", true
                , "department.departmentId", ColumnKind.Value0, "Department unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "department_code", "int32", true, "department.code", ColumnKind.Value0
                , "Department number that is set on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "department_description", "string", true
                , "department.description", ColumnKind.Value0, "Department description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Value0, "Function unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "function_code", "int32", true, "function.code", ColumnKind.Value0
                , "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "function_description", "string", true, "function.description"
                , ColumnKind.Value0, "Function description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "phone_number", "string", true, "phoneNumber", ColumnKind.Value0
                , "The absence case manager's phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "cellphone", "string", true, "cellphone", ColumnKind.Value0
                , "The absence case manager's cellphone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "fax", "string", true, "fax", ColumnKind.Value0
                , "The absence case manager's fax.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable008, "email", "string", true, "email", ColumnKind.Value0
                , "The absence case manager's email.", false);

        ODataObjectDefinition oTable009 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorAccountantContacts", "fenladex_nrs_debtor_accountant_contacts", ApiScope.Value1, "getAccountantContactByDebtor",
            "/api/debtors/{debtorId}/accountantcontact", true, null, null, null, "debtor.info.read",
            "The contact persons of the accountant of a debtor."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable009, "debtor_id", "guid", false, "$debtorId", ColumnKind.Value0
                , "The debtor the row belongs to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable009, "name", "string", true, "name", ColumnKind.Value0
                , "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable009, "phone_number", "string", true, "phoneNumber", ColumnKind.Value0
                , "The phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable009, "email", "string", true, "email", ColumnKind.Value0
                , "The email.", false);

        // Parameterized scope: {Year} in the path comes from the "year" parameter, so a query must
        // supply it, normally as a filter on the year column. Without it there is nothing to
        // substitute into the path.
        ODataObjectDefinition oTable010 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "EndContractReasonsByYear", "fenladex_nrs_end_contract_reasons_by_year", ApiScope.Value3, "GetEndContractReasons",
            "/api/debtors/endcontractreasons/{Year}", true, null, [new("year", "Year", "int32")], null
            , "employee.employment employee.employment.read", "The reasons to end a contract that Nmbrs knows for a year."));

        // "$Year" echoes the parameter back into each row, so the filter on year still matches
        // rows that the response itself leaves without a year.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable010, "year", "int32", false, "$Year", ColumnKind.Value0, "Year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable010, "code", "int32", true, "code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable010, "reason", "string", true, "reason", ColumnKind.Value0, "The reason.", false);

        // Global, one row for the log-on user; keyed on user_id.
        ODataObjectDefinition oTable011 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings",
            "CurrentUser", "fenladex_nrs_current_user", ApiScope.Value0, "getUserInfo", "/api/user/info", true, null, null, null
            , "user.info.read", "The user of the log-on: one row.") { Filter = "user_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable011, "name", "string", true, "name", ColumnKind.Value0, "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable011, "email", "string", true, "email", ColumnKind.Value0, "The email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable011, "language", "string", true, "language", ColumnKind.Value0
                , "The language.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable011, "debtor_id", "guid", true, "debtorId", ColumnKind.Value0
                , "The debtor id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable011, "user_id", "guid", true, "userId", ColumnKind.Value0, "The user id.", false);

        ODataObjectDefinition oTable012 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings", "Countries"
                , "fenladex_nrs_countries", ApiScope.Value0, "getCountryCodes", "/api/countries", true, null, null, null, "employee.info"
                , "The countries Nmbrs knows, with their codes."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable012, "code_iso", "string", true, "codeISO", ColumnKind.Value0
                , "The code iso.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable012, "country", "string", true, "country", ColumnKind.Value0
                , "The country.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable012, "nationality", "string", true, "nationality", ColumnKind.Value0
                , "The nationality.", false);

        // Parameterized by subscription name. The name is placed in the path, so a query must name
        // exactly one subscription.
        ODataObjectDefinition oTable013 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings",
            "SubscriptionInfoByName", "fenladex_nrs_subscription_info_by_name", ApiScope.Value3, "getSubscriptionInfo",
            "/api/subscription/{subscriptionName}/info", true, null, [new("subscription_name", "subscriptionName", "string")], null
            , "user.info.read", "The information of a subscription of Nmbrs by its name."));

        // Filled from the parameter, not the response, so the row keeps the name it was asked for.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "subscription_name", "string", false, "$subscriptionName"
                , ColumnKind.Value0, "Name of the subscription/add-on.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "user_id", "guid", true, "userId", ColumnKind.Value0, "The user id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "status", "string", true, "status", ColumnKind.Value0, "The status.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "pricing_tier_title", "string", true, "pricingTier.title"
                , ColumnKind.Value0, "The title.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "pricing_tier_description", "string", true
                , "pricingTier.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "pricing_tier_max_items_for_tier", "int32", true
                , "pricingTier.maxItemsForTier", ColumnKind.Value0, "The max items for tier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "pricing_tier_is_recommended", "boolean", true
                , "pricingTier.isRecommended", ColumnKind.Value0, "The is recommended.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable013, "item_name", "string", true, "itemName", ColumnKind.Value0
                , "The item name.", false);

        // The salary table id is typed string here, while CompanySalaryTables reports
        // salary_table_id as a guid. A value copied from there is passed into the path as text.
        ODataObjectDefinition oTable014 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings",
            "SalaryTableVersionsBySalaryTable", "fenladex_nrs_salary_table_versions_by_salary_table", ApiScope.Value3
                , "getSalaryTableVersions", "/api/salarytable/{salaryTableId}", true, null, [new("salary_table_id", "salaryTableId"
                    , "string")], null, "company.payrollsettings.read", "The versions of a salary table."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable014, "salary_table_id", "string", false, "$salaryTableId"
                , ColumnKind.Value0, "Salary table to be retrieved.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable014, "version_id", "guid", true, "versionId", ColumnKind.Value0
                , "The version id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable014, "version", "int32", true, "version", ColumnKind.Value0
                , "The version.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable014, "year", "int32", true, "year", ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable014, "month", "int32", true, "month", ColumnKind.Value0, "The month.", false);

        // PerCompany scope: the path is called once per company with {companyId} set. One row per
        // company, so the company id is the key.
        ODataObjectDefinition oTable015 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyCurrentPeriods", "fenladex_nrs_company_current_periods", ApiScope.Value2, "getCurrentPeriod"
                , "/api/companies/{companyId}/period", true, null, null, null, "company.info company.info.read"
                , "The current payroll period of each company: the year and period a payroll read without a year answers.")
            { Filter = CompanyIdParameterName });

        // "$companyId" comes from the partition the row was read from, because the response body
        // does not carry it.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable015, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable015, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable015, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable015, "period_type", "string", true, "periodType", ColumnKind.Value0
                , "Period type of a company, which can be: month, 1-week or 4-week.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable015, "display_period", "string", true, "displayPeriod", ColumnKind.Value0
                , "Concatenated period information that is show on the Nmbrs webapp, useful for partners to display on their side.", false);

        // "periods" is the list flattened; each element is one row. The composite key
        // company+year+period is needed because period numbers repeat every year and across
        // companies.
        ODataObjectDefinition oTable016 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyPayrollWorkflowPeriods", "fenladex_nrs_company_payroll_workflow_periods", ApiScope.Value2
                , "getPayrollWorkflow", "/api/companies/{companyId}/payrollworkflow", true, "periods", null, ["year", "period"],
            "company.payrollsettings.read", "The payroll workflow of each company, one row per period.")
            { Keys = [CompanyIdParameterName, "year", "period"] });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable016, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        // "^year" is taken from the parent workflow object; each period element only carries its
        // period number.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable016, "year", "int32", true, "^year", ColumnKind.Value0
                , "Year the workflow applies to.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable016, "period", "int32", true, "period", ColumnKind.Value0
                , "Period number within the year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable016, "tracks", "string", true, "tracks", ColumnKind.Value1
                , "Tracks that make up the payroll workflow for this period. As JSON.", false);

        // The fourth list names the filters passed on to Nmbrs (period, year, createdFrom).
        // Without a year or period filter, Nmbrs answers the current period.
        ODataObjectDefinition oTable017 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanySvwSettings", "fenladex_nrs_company_svw_settings", ApiScope.Value2, "getCompanySVWSettings",
            "/api/companies/{companyId}/svwsettings", true, null, null, ["period", "year", "createdFrom"]
            , "company.payrollsettings.read", "The settings of the Dutch employee insurances (SVW) of each company.")
            { Filter = "svw_settings_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "svw_settings_id", "guid", true, "SVWSettingsId", ColumnKind.Value0
                , "The svw settings id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "own_risk_dif_wga", "boolean", true, "ownRiskDifWGA"
                , ColumnKind.Value0, "The own risk dif wga.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "own_risk_health_care", "boolean", true, "ownRiskHealthCare"
                , ColumnKind.Value0, "The own risk health care.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "aof", "string", true, "AOF", ColumnKind.Value0, "The aof.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "diff_wga_wn", "decimal", true, "diffWGAWn", ColumnKind.Value0
                , "The diff wga wn.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "diff_wga_wg", "decimal", true, "diffWGAWg", ColumnKind.Value0
                , "The diff wga wg.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "zw_wg", "decimal", true, "zwWg", ColumnKind.Value0, "The zw wg.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "sector_sector_code", "string", true, "sector.sectorCode"
                , ColumnKind.Value0, "The sector code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "sector_description", "string", true, "sector.description"
                , ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "cao_cao_code", "string", true, "CAO.CAOCode", ColumnKind.Value0
                , "The cao code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "cao_description", "string", true, "CAO.description"
                , ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        // "$year" and "$period" echo the filter values asked for. When no filter was given they
        // stay empty, even though period_year and period_period hold the period Nmbrs answered.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable017, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Hour codes are only unique per company, hence the composite key with the company id.
        ODataObjectDefinition oTable18 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyHourCodes", "fenladex_nrs_company_hour_codes", ApiScope.Value2, "getHourCodesByCompany",
            "/api/companies/{companyId}/hourcodes", true, null, null, null, "company.payrollsettings.read",
            "The hour codes of each company, which hour components refer to.")
            { Keys = [CompanyIdParameterName, "code"] });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable18, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable18, "code", "int32", true, "code", ColumnKind.Value0, "Description of the hour code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable18, "description", "string", true, "description", ColumnKind.Value0, "Hour code description.", false);

        ODataObjectDefinition oTable19 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyExtraFieldSettings", "fenladex_nrs_company_extra_field_settings", ApiScope.Value2, "getextrafieldSettings"
                , "/api/companies/{companyId}/extrafieldSettings", true, null, null, null, "company.info company.info.read"
                , "The extra fields each company defines for its employees.") { Filter = "extra_field_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable19, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable19, "extra_field_id", "guid", true, "extraFieldId", ColumnKind.Value0
                , "The extra field id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable19, "name", "string", true, "name", ColumnKind.Value0, "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable19, "extra_field_type", "string", true, "extraFieldType", ColumnKind.Value0
                , "The extra field type.", false);

        ODataObjectDefinition oTable20 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyCostCenters", "fenladex_nrs_company_cost_centers", ApiScope.Value2, "getCompanyCostCenters",
            "/api/companies/{companyId}/costCenters", true, null, null, null, "company.payrollsettings.read",
            "The cost centres of each company.") { Filter = "cost_center_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable20, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable20, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable20, "code", "string", true, "code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable20, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);

        ODataObjectDefinition oTable21 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyCostUnits", "fenladex_nrs_company_cost_units", ApiScope.Value2, "getCompanyCostUnits",
            "/api/companies/{companyId}/costUnits", true, null, null, null, "company.payrollsettings.read", "The cost units of each company.")
            { Filter = "cost_unit_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable21, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable21, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable21, "code", "string", true, "code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable21, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);

        // No primary key: schedules are identified by schedule_number together with company and
        // period, and no key is declared for them.
        ODataObjectDefinition oTable22 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanySchedules", "fenladex_nrs_company_schedules", ApiScope.Value2, "getCompanySchedules"
                , "/api/companies/{companyId}/schedules", true, null, null, ["year", "period"], "company.payrollsettings.read",
            "The work schedules of each company."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "schedule_number", "int32", true, "scheduleNumber", ColumnKind.Value0
                , "The schedule number.", false);
        // The "2" day columns below form a second week for alternating schedules; the plain day
        // columns are week one.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "schedule_calc_method_calc_method", "int32", true
                , "scheduleCalcMethod.calcMethod", ColumnKind.Value0, "The calc method.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "schedule_calc_method_calc_method_description", "string", true
                , "scheduleCalcMethod.calcMethodDescription", ColumnKind.Value0, "The calc method description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_monday", "decimal", true, "hours.monday", ColumnKind.Value0
                , "The monday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_tuesday", "decimal", true, "hours.tuesday", ColumnKind.Value0
                , "The tuesday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_wednesday", "decimal", true, "hours.wednesday", ColumnKind.Value0
                , "The wednesday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_thursday", "decimal", true, "hours.thursday", ColumnKind.Value0
                , "The thursday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_friday", "decimal", true, "hours.friday", ColumnKind.Value0
                , "The friday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_saturday", "decimal", true, "hours.saturday", ColumnKind.Value0
                , "The saturday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_sunday", "decimal", true, "hours.sunday", ColumnKind.Value0
                , "The sunday.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_monday2", "decimal", true, "hours.monday2", ColumnKind.Value0
                , "The monday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_tuesday2", "decimal", true, "hours.tuesday2", ColumnKind.Value0
                , "The tuesday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_wednesday2", "decimal", true, "hours.wednesday2", ColumnKind.Value0
                , "The wednesday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_thursday2", "decimal", true, "hours.thursday2", ColumnKind.Value0
                , "The thursday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_friday2", "decimal", true, "hours.friday2", ColumnKind.Value0
                , "The friday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_saturday2", "decimal", true, "hours.saturday2", ColumnKind.Value0
                , "The saturday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "hours_sunday2", "decimal", true, "hours.sunday2", ColumnKind.Value0
                , "The sunday2.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable22, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable23 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyLeaveGroups", "fenladex_nrs_company_leave_groups", ApiScope.Value2, "getCompanyLeaveGroups"
                , "/api/companies/{companyId}/leaveGroups", true, null, null, null, "company.leave.read"
                , "The leave groups of each company.") { Filter = "leave_group_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable23, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable23, "leave_group_id", "guid", true, "leaveGroupId",
            ColumnKind.Value0
                , "The leave group id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable23, "group", "string", true, "group", ColumnKind.Value0
                , "The group.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable23, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);

        ODataObjectDefinition oTable24 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyDefaultTemplates", "fenladex_nrs_company_default_templates", ApiScope.Value2, "getDefaultTemplates"
                , "/api/companies/{companyId}/defaultTemplates", true, null, null, null, "employee.info"
                , "The default templates of new employees of each company."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable24, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable24, "default_employee_template_id", "guid", true
                , "defaultEmployeeTemplateId", ColumnKind.Value0, "The default employee template id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable24, "description", "string", true, "description", ColumnKind.Value0
                , "Description of the default employee template.", false);

        ODataObjectDefinition oTable25 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyAddresses", "fenladex_nrs_company_addresses", ApiScope.Value2, "getCompanyAddresses"
                , "/api/companies/{companyId}/addresses", true, null, null, null, "company.info company.info.read"
                , "The addresses of each company.") { Filter = "address_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "address_id", "guid", true, "addressId", ColumnKind.Value0
                , "Address unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "is_default", "boolean", true, "isDefault", ColumnKind.Value0
                , "Wheter the address is select as the default address.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "street", "string", true, "street", ColumnKind.Value0
                , "Name of the street.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "house_number", "string", true, "houseNumber", ColumnKind.Value0
                , "House number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "house_number_addition", "string", true
                , "houseNumberAddition", ColumnKind.Value0, "Additional house number information.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "postal_code", "string", true, "postalCode", ColumnKind.Value0
                , "Postal code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "city", "string", true, "city", ColumnKind.Value0, "City.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "state_province", "string", true, "stateProvince"
                , ColumnKind.Value0, "State/province name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "country_iso_code", "string", true, "countryISOCode"
                , ColumnKind.Value0, "Two-letter ISO country code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable25, "type", "string", true, "type", ColumnKind.Value0
                , "List of available company address types.", false);

        ODataObjectDefinition oTable26 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanySalaryTables", "fenladex_nrs_company_salary_tables", ApiScope.Value2, "getCompanySalaryTables"
                , "/api/companies/{companyId}/salarytables", true, null, null, null, "company.payrollsettings.read"
                , "The salary tables each company uses."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, "salary_table_id", "guid", true, "salaryTableId", ColumnKind.Value0
                , "The salary table id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, "table_code", "int32", true, "tableCode", ColumnKind.Value0
                , "The table code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, "table_name", "string", true, "tableName", ColumnKind.Value0
                , "The table name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable26, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);

        // Parameterized by salary table version, but the path also needs {companyId}, so the table
        // is read per company as well. "steps" is flattened; each scale contributes one row per
        // step.
        ODataObjectDefinition oTable27 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "SalaryTableStepsByVersion", "fenladex_nrs_salary_table_steps_by_version", ApiScope.Value3, "getSalaryTableContent",
            "/api/companies/{companyId}/salarytable/{salaryTableVersionId}/content", true, "steps", [new("salary_table_version_id",
                        "salaryTableVersionId"
                        , "guid")], null, "company.payrollsettings.read"
                , "The scales and steps of a version of a salary table, one row per step."));

        // Both the partition and the parameter are echoed into each row so the company and version
        // filters keep matching.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "salary_table_version_id", "guid", false, "$salaryTableVersionId"
                , ColumnKind.Value0, "Unique identifier of the salary table version whose scales, steps, and wage amounts are returned.", false);
        // "^" reads the scale fields from the enclosing scale object; a scale with no steps yields
        // no row.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "scale_id", "guid", true, "^scaleId", ColumnKind.Value0
                , "Unique identifier of this salary scale within the salary table version.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "scale_code", "string", true, "^scaleCode", ColumnKind.Value0
                , "Code identifying the salary scale (e.g. \"C 1\", \"C 2\").", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "scale_description", "string", true, "^scaleDescription", ColumnKind.Value0
                , "Display name of the salary scale (e.g. \"Personeel commercie Schaal 1\").", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "step_id", "guid", true, "stepId", ColumnKind.Value0
                , "Unique identifier of this step within the salary table version scale.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "step_code", "string", true, "stepCode", ColumnKind.Value0
                , "Code identifying the step within the scale, typically based on age or years of service (e.g. \"16j\", \"0\", \"3\").", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "step_description", "string", true, "stepDescription", ColumnKind.Value0
                , "Human-readable label for the step code (e.g. \"16 jaar\", \"0 functiejaren\", \"3 functiejaren\").", false);
        // Each of the four amounts can be null, depending on which pay periods the scale defines.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "amount_month", "decimal", true, "amountMonth", ColumnKind.Value0
                , "Gross wage amount per calendar month in the company's currency. Returns null if not applicable.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "amount_four_weeks", "decimal", true, "amountFourWeeks", ColumnKind.Value0
                , "Gross wage amount per four-week period in the company's currency. Returns null if not applicable.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "amount_week", "decimal", true, "amountWeek", ColumnKind.Value0
                , "Gross wage amount per week in the company's currency. Returns null if not applicable.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable27, "amount_hour", "decimal", true, "amountHour", ColumnKind.Value0
                , "Gross wage amount per hour in the company's currency. Returns null if not applicable.", false);

        ODataObjectDefinition oTable28 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyContactPersons", "fenladex_nrs_company_contact_persons", ApiScope.Value2, "getCompanyContactPersons"
                , "/api/companies/{companyId}/contactpersons", true, null, null, null, "company.info company.info.read"
                , "The contact persons of each company."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "email", "string", true, "email", ColumnKind.Value0, "The email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "name", "string", true, "name", ColumnKind.Value0, "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "gender", "string", true, "gender", ColumnKind.Value0
                , "Gender of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "department_department_id", "guid", true, "department.departmentId"
                , ColumnKind.Value0, "Department unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "department_code", "int32", true, "department.code"
                , ColumnKind.Value0, "Department number that is set on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "department_description", "string", true
                , "department.description", ColumnKind.Value0, "Department description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Value0, "Function unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "function_code", "int32", true, "function.code"
                , ColumnKind.Value0, "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "function_description", "string", true, "function.description"
                , ColumnKind.Value0, "Function description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "phone_number", "string", true, "phoneNumber"
                , ColumnKind.Value0, "The phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "mobile_phone_number", "string", true
                , "mobilePhoneNumber", ColumnKind.Value0, "The mobile phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable28, "is_default", "boolean", true, "isDefault"
                , ColumnKind.Value0, "The is default.", false);

        ODataObjectDefinition oTable29 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyBankAccounts", "fenladex_nrs_company_bank_accounts", ApiScope.Value2, "getCompanyBankAccounts"
                , "/api/companies/{companyId}/bankaccounts", true, null, null, null, "company.info company.info.read"
                , "The bank accounts of each company. Personal data of the company."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "bank_account_number", "string", true, "bankAccountNumber"
                , ColumnKind.Value0, "The bank account number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "iban", "string", true, "IBAN", ColumnKind.Value0, "The iban.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "bic", "string", true, "BIC", ColumnKind.Value0, "The bic.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "bank_name", "string", true, "bankName", ColumnKind.Value0
                , "The bank name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable29, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);

        // The filters period and year select the period; without them Nmbrs answers the current
        // one, and the "$" columns below stay empty.
        ODataObjectDefinition oTable30 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyWageModels", "fenladex_nrs_company_wage_models", ApiScope.Value2, "GetCompanyWageModels"
                , "/api/companies/{companyId}/wagemodels", true, null, null, ["period", "year"]
                , "company.payrollsettings.read"
                , "The wage models of each company for the period asked, by default the current one.") { Filter = "id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, "id", "guid", true, "id", ColumnKind.Value0, "The id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, "number", "int32", true, "number", ColumnKind.Value0, "The number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, "name", "string", true, "name", ColumnKind.Value0, "The name.", false);
        // wageCodes is kept as JSON here; CompanyWageModelWageCodes reads the same operation and
        // flattens it.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, "wage_codes", "string", true, "wageCodes", ColumnKind.Value1
                , "The wage codes. As JSON.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable30, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Same operation as CompanyWageModels with "wageCodes" flattened: one row per model and
        // code. The key is the wage model id plus the wage code id, because a model id repeats per
        // code.
        ODataObjectDefinition oTable31 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyWageModelWageCodes", "fenladex_nrs_company_wage_model_wage_codes", ApiScope.Value2, "GetCompanyWageModels"
                , "/api/companies/{companyId}/wagemodels", true, "wageCodes", null, ["period", "year"]
                , "company.payrollsettings.read"
                , "The wage codes of each wage model of each company, one row per wage model and wage code.")
            { Keys = ["id", "wage_code_id"] });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        // "^" copies the model's id, number and name onto every wage-code row.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "id", "guid", true, "^id", ColumnKind.Value0, "The id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "number", "int32", true, "^number", ColumnKind.Value0, "The number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "name", "string", true, "^name", ColumnKind.Value0, "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "wage_code_id", "guid", true, "wageCodeId", ColumnKind.Value0
                , "The wage code id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "code", "int32", true, "code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "continuity_type", "string", true, "continuityType", ColumnKind.Value0
                , "The continuity type.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable31, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Only createdFrom and year are passed on, not period, so there is a "$year" column but no
        // "$period" column.
        ODataObjectDefinition oTable32 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyVariableWageComponents", "fenladex_nrs_company_variable_wage_components", ApiScope.Value2,
            "getVariableCompanyWageComponentsByCompany", "/api/companies/{companyId}/variablewagecomponents", true, null, null,
            ["createdFrom", "year"], "company.payrollsettings.read",
            "The variable wage components set on each company for the period asked, by default the current one.")
            { Filter = "variable_wage_component_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "variable_wage_component_id", "guid", true
                , "variableWageComponentId", ColumnKind.Value0, "The variable wage component id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "code", "int32", true, "code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "value", "decimal", true, "value", ColumnKind.Value0, "The value.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable32, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable33 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyFixedWageComponents", "fenladex_nrs_company_fixed_wage_components", ApiScope.Value2,
            "getFixedCompanyWageComponentsByCompany", "/api/companies/{companyId}/fixedwagecomponents", true, null, null,
            ["createdFrom", "year", "period"], "company.payrollsettings.read",
            "The fixed wage components set on each company for the period asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "fixed_wage_component_id", "guid", true, "fixedWageComponentId"
                , ColumnKind.Value0, "The fixed wage component id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "code", "int32", true, "code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "value", "decimal", true, "value", ColumnKind.Value0, "The value.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "start_period_year", "int32", true, "startPeriod.year"
                , ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "start_period_period", "int32", true, "startPeriod.period"
                , ColumnKind.Value0, "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "end_period_year", "int32", true, "endPeriod.year"
                , ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "end_period_period", "int32", true, "endPeriod.period"
                , ColumnKind.Value0, "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable33, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Employees is insertable and updatable. Insert calls createEmployee and update calls
        // UpdateEmployeePersonalInfo. Each pair maps a table column to an action parameter; the
        // "employee_basic_info_" prefix is stripped on the way.
        ODataObjectDefinition oTable34 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees", "Employees"
                , "fenladex_nrs_employees", ApiScope.Value2, "getEmployeesByCompany", "/api/companies/{companyId}/employees", true
                , null, null, ["employeeType", "employeeId", "createdFrom"], "employee.info employee.info.read"
                , "The employees of each company, with their basic information as of the current period.")
            {
                Filter = EmployeeIdParameterName,
                Projection = new ActionSpec("createEmployee", [new(
                    CompanyIdParameterName, CompanyIdParameterName), new(
                    "employee_basic_info_employee_number", "employee_number"), new(
                    "employee_basic_info_first_name", "first_name"), new(
                    "employee_basic_info_first_name_in_full", "first_name_in_full"), new(
                    "employee_basic_info_prefix", "prefix"), new("employee_basic_info_initials", "initials"), new(
                    "employee_basic_info_last_name", "last_name"), new("employee_basic_info_employee_type", "employee_type"), new(
                    "birth_date", "birth_date"), new("birth_country_code_iso", "birth_country_code_iso"), new(
                    "nationality_code_iso", "nationality_code_iso"), new("gender", "gender"), new(
                    "private_email", "private_email"), new("business_email", "business_email"), new(
                    "private_mobile_phone", "private_mobile_phone"), new("in_service_date", "in_service_date"), new(
                    "default_employee_template", "default_employee_template")]),
                Grouping = new ActionSpec("UpdateEmployeePersonalInfo", [new(
                    EmployeeIdParameterName, EmployeeIdParameterName), new(
                    "employee_basic_info_employee_number", "employee_number"), new(
                    "employee_basic_info_first_name", "first_name"), new(
                    "employee_basic_info_first_name_in_full", "first_name_in_full"), new(
                    "employee_basic_info_prefix", "prefix"), new("employee_basic_info_initials", "initials"), new(
                    "employee_basic_info_last_name", "last_name"), new("birth_date", "birth_date"), new(
                    "birth_country_code_iso", "birth_country_code_iso"), new("nationality_code_iso", "nationality_code_iso"), new(
                    "gender", "gender"), new("private_email", "private_email"), new("business_email", "business_email"), new(
                    "private_mobile_phone", "private_mobile_phone")])
            });

        // Marked true because createEmployee needs the company to create the employee in. The
        // partition column doubles as that input.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "Employee unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_employee_number", "int32", true
                , "employeeBasicInfo.employeeNumber", ColumnKind.Value0, "The employee number. Defined by the user, not unique.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_first_name", "string", true
                , "employeeBasicInfo.firstName", ColumnKind.Value0, "The employee's first name.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_first_name_in_full", "string", true
                , "employeeBasicInfo.firstNameInFull", ColumnKind.Value0, "First name In full.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_prefix", "string", true
                , "employeeBasicInfo.prefix", ColumnKind.Value0, "NL-only. The employee's prefix of the surname.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_initials", "string", true
                , "employeeBasicInfo.initials", ColumnKind.Value0, "The initials.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_last_name", "string", true
                , "employeeBasicInfo.lastName", ColumnKind.Value0, "The employee's last name.", true);
        // employee_type is sent on insert only; UpdateEmployeePersonalInfo does not map it.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_employee_type", "string", true
                , "employeeBasicInfo.employeeType", ColumnKind.Value0, "Type of the employee.", true);
        // The "!" write-only columns exist only to carry insert and update inputs that the list
        // response does not return. They read back empty, so comparing them after a write will not
        // match.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "birth_date", "date", true, "!birth_date"
                , ColumnKind.Value3, "Personal data. The employee birth date. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "birth_country_code_iso", "string", true
                , "!birth_country_code_iso", ColumnKind.Value3, "The birth country to be inserted in the format ISO code. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "nationality_code_iso", "string", true
                , "!nationality_code_iso", ColumnKind.Value3, "The nationality to be inserted in the format ISO code. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "gender", "string", true, "!gender"
                , ColumnKind.Value3, "Gender of the employee. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "private_email", "string", true, "!private_email"
                , ColumnKind.Value3, "Personal data. The employee private email. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "business_email", "string", true, "!business_email"
                , ColumnKind.Value3, "The employee business email. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "private_mobile_phone", "string", true
                , "!private_mobile_phone", ColumnKind.Value3, "Personal data. The employee private mobile phone. Only used on an insert or update; empty when read.", true);
        // in_service_date and default_employee_template are only in the insert mapping, so an
        // update ignores changes to them.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "in_service_date", "date", true, "!in_service_date"
                , ColumnKind.Value3, "The in service date. Only used on an insert or update; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable34, "default_employee_template", "guid", true
                , "!default_employee_template", ColumnKind.Value3, "Default employee template unique identifier to be only used for employee's of type Payrol. Only used on an insert or update; empty when read.", true);

        // An insert here calls UpdateEmployeePersonalInfo: in Nmbrs every change adds a new
        // history row. So adding a row to this history table is how a change is recorded,
        // effective from period_year/period_period.
        ODataObjectDefinition oTable35 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeePersonalInfos", "fenladex_nrs_employee_personal_infos", ApiScope.Value2, "getEmployeePersonalInfoByCompany",
            "/api/companies/{companyId}/employees/personalinfo", true, "info", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read",
            "The history of the personal information of each employee: one row per change. Personal data.")
            {
                Filter = "personal_info_id",
                Projection = new ActionSpec("UpdateEmployeePersonalInfo", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "basic_info_employee_number", "employee_number"), new(
                "basic_info_first_name", "first_name"), new(
                "basic_info_first_name_in_full", "first_name_in_full"), new(
                "basic_info_prefix", "prefix"), new("basic_info_initials", "initials"), new(
                "basic_info_last_name", "last_name"), new("birth_info_birth_date", "birth_date"), new(
                "birth_info_birth_country_code_iso", "birth_country_code_iso"), new(
                "birth_info_nationality_code_iso", "nationality_code_iso"), new("birth_info_deceased_on", "deceased_on"), new(
                "birth_info_gender", "gender"), new("contact_info_private_email", "private_email"), new(
                "contact_info_business_email", "business_email"), new("contact_info_business_phone", "business_phone"), new(
                "contact_info_business_mobile_phone", "business_mobile_phone"), new(
                "contact_info_private_phone", "private_phone"), new("contact_info_private_mobile_phone", "private_mobile_phone"), new(
                "contact_info_other_phone", "other_phone"), new("partner_info_partner_prefix", "partner_prefix"), new(
                "partner_info_partner_name", "partner_name"), new("partner_info_marital_status", "marital_status"), new(
                "partner_info_ascription_code", "ascription_code"), new(
                "period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        // "^employeeId" comes from the employee object enclosing the "info" list; each history row
        // carries its employee that way.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "personal_info_id", "guid", true, "personalInfoId"
                , ColumnKind.Value0, "The personal info id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_employee_number", "int32", true
                , "basicInfo.employeeNumber", ColumnKind.Value0, "The employee number. Defined by the user, not unique.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_first_name", "string", true, "basicInfo.firstName"
                , ColumnKind.Value0, "The employee's first name.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_first_name_in_full", "string", true
                , "basicInfo.firstNameInFull", ColumnKind.Value0, "First name In full.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_prefix", "string", true, "basicInfo.prefix"
                , ColumnKind.Value0, "NL-only. The employee's prefix of the surname.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_initials", "string", true, "basicInfo.initials"
                , ColumnKind.Value0, "The initials.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_last_name", "string", true, "basicInfo.lastName"
                , ColumnKind.Value0, "The employee's last name.", true);
        // employee_type is read here but not mapped by the action, so it cannot be changed through
        // this table.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "basic_info_employee_type", "string", true
                , "basicInfo.employeeType", ColumnKind.Value0, "Type of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_birth_date", "datetime", true
                , "birthInfo.birthDate", ColumnKind.Value0, "Personal data. The employee birth date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_birth_country_code_iso", "string", true
                , "birthInfo.birthCountry.codeISO", ColumnKind.Value0, "The code iso.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_birth_country_description", "string", true
                , "birthInfo.birthCountry.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_nationality_code_iso", "string", true
                , "birthInfo.nationality.codeISO", ColumnKind.Value0, "The code iso.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_nationality_description", "string", true
                , "birthInfo.nationality.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_deceased_on", "datetime", true
                , "birthInfo.deceasedOn", ColumnKind.Value0, "The employee deceased date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "birth_info_gender", "string", true, "birthInfo.gender"
                , ColumnKind.Value0, "Gender of the employee.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_private_email", "string", true
                , "contactInfo.privateEmail", ColumnKind.Value0, "Personal data. The employee private email.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_business_email", "string", true
                , "contactInfo.businessEmail", ColumnKind.Value0, "The employee business email.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_business_phone", "string", true
                , "contactInfo.businessPhone", ColumnKind.Value0, "The employee business phone.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_business_mobile_phone", "string", true
                , "contactInfo.businessMobilePhone", ColumnKind.Value0, "The employee business mobile phone.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_private_phone", "string", true
                , "contactInfo.privatePhone", ColumnKind.Value0, "Personal data. The employee private phone.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_private_mobile_phone", "string", true
                , "contactInfo.privateMobilePhone", ColumnKind.Value0, "Personal data. The employee private mobile phone.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "contact_info_other_phone", "string", true
                , "contactInfo.otherPhone", ColumnKind.Value0, "The employee other phone.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "partner_info_partner_prefix", "string", true
                , "partnerInfo.partnerPrefix", ColumnKind.Value0, "The partner prefix.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "partner_info_partner_name", "string", true
                , "partnerInfo.partnerName", ColumnKind.Value0, "The partner name.", true);
        // The ascription code is writable, but the ascription text next to it is only read,
        // because Nmbrs derives it from the code.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "partner_info_ascription_code", "int32", true
                , "partnerInfo.ascription.code", ColumnKind.Value0, "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "partner_info_ascription_ascription", "string", true
                , "partnerInfo.ascription.ascription", ColumnKind.Value0, "The ascription.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "partner_info_marital_status", "string", true
                , "partnerInfo.maritalStatus", ColumnKind.Value0, "List of available marital status.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "emergency_info_emergency_contact", "string", true
                , "emergencyInfo.emergencyContact", ColumnKind.Value0, "Personal data. The emergency contact.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "emergency_info_emergency_phone", "string", true
                , "emergencyInfo.emergencyPhone", ColumnKind.Value0, "Personal data. The emergency phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "emergency_info_emergency_relationship", "string", true
                , "emergencyInfo.emergencyRelationship", ColumnKind.Value0, "The emergency relationship.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable35, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        ODataObjectDefinition oTable36 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeePrivateInfos", "fenladex_nrs_employee_private_infos", ApiScope.Value2, "getPrivateInfosByCompany",
            "/api/companies/{companyId}/employees/privateInfos", true, "privateInfos", null, ["createdFrom"]
            , "employee.info employee.info.read",
            "The history of the private information of each employee, such as the citizen service number (BSN): one row per change. Personal data."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable36, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable36, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable36, "bsn", "string", true, "BSN", ColumnKind.Value0
                , "Personal data. The bsn.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable36, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);

        // "addresses" is flattened per employee. Insert calls createEmployeeAddress, which needs
        // year and period; those are taken from period_year and period_period.
        ODataObjectDefinition oTable37 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeAddresses", "fenladex_nrs_employee_addresses", ApiScope.Value2, "getAddressesByCompany",
            "/api/companies/{companyId}/employees/addresses", true, "addresses", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read",
            "The history of the addresses of each employee: one row per address and change. Personal data.")
            {
                Filter = "address_id",
                Projection = new ActionSpec("createEmployeeAddress", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "is_default", "is_default"), new("type", "type"), new("street", "street"), new("house_number", "house_number"), new(
                "house_number_addition", "house_number_addition"), new("postal_code", "postal_code"), new(
                "city", "city"), new("state_province", "state_province"), new("country_iso_code", "country_iso_code"), new(
                "period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "address_id", "guid", true, "addressId", ColumnKind.Value0
                , "Address unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "is_default", "boolean", true, "isDefault", ColumnKind.Value0
                , "Wheter the address is the default.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "type", "string", true, "type", ColumnKind.Value0
                , "List of available address types.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "street", "string", true, "street", ColumnKind.Value0
                , "Personal data. Name of the street.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "house_number", "string", true, "houseNumber"
                , ColumnKind.Value0, "Personal data. NL-only - House number.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "house_number_addition", "string", true
                , "houseNumberAddition", ColumnKind.Value0, "Personal data. NL-only - Additional house number information.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "postal_code", "string", true, "postalCode"
                , ColumnKind.Value0, "Personal data. Postal code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "city", "string", true, "city", ColumnKind.Value0
                , "City.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "state_province", "string", true, "stateProvince"
                , ColumnKind.Value0, "State/province name.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "country_iso_code", "string", true, "countryISOCode"
                , ColumnKind.Value0, "Two-letter ISO country code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "period_year", "int32", true, "period.year"
                , ColumnKind.Value0, "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "period_period", "int32", true, "period.period"
                , ColumnKind.Value0, "The period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable37, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        // Insert maps straight to createEmployeeBankAccount; no year or period is sent, so the new
        // account is not tied to a period.
        ODataObjectDefinition oTable38 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeBankAccounts", "fenladex_nrs_employee_bank_accounts", ApiScope.Value2, "getBankAccountsByCompany",
            "/api/companies/{companyId}/employees/bankaccounts", true, "bankAccounts", null, ["createdFrom", "employeeId"]
                , "employee.bankaccount employee.bankaccount.read",
            "The bank accounts of each employee. Personal data.")
            {
                Filter = "bank_account_id",
                Projection = new ActionSpec("createEmployeeBankAccount", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "number", "number"), new("description", "description"), new("iban", "iban"), new("city", "city"), new("name", "name"), new(
                "bank_account_type", "bank_account_type")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "bank_account_id", "guid", true, "bankAccountId", ColumnKind.Value0
                , "The bank account id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "number", "string", true, "number", ColumnKind.Value0
                , "Personal data. The number.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "iban", "string", true, "IBAN", ColumnKind.Value0
                , "Personal data. The iban.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "city", "string", true, "city", ColumnKind.Value0
                , "The city.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "name", "string", true, "name", ColumnKind.Value0
                , "Personal data. The name.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "bank_account_type", "string", true, "bankAccountType"
                , ColumnKind.Value0, "List of available bank account types.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable38, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        // Not flattened and without a key; one row per employee partner object.
        ODataObjectDefinition oTable39 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeePartners", "fenladex_nrs_employee_partners", ApiScope.Value2, "getPartnersByCompany"
                , "/api/companies/{companyId}/employees/partner", true, null, null, ["employeeId"]
                , "employee.info employee.info.read",
            "The partners of each employee. Personal data."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "Employee unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_last_name", "string", true, "partner.lastName"
                , ColumnKind.Value0, "Personal data. The last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_first_name", "string", true, "partner.firstName"
                , ColumnKind.Value0, "Personal data. The first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_initials", "string", true, "partner.initials"
                , ColumnKind.Value0, "The initials.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_gender", "string", true, "partner.gender"
                , ColumnKind.Value0, "Gender of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_date_of_birth", "date", true, "partner.dateOfBirth"
                , ColumnKind.Value0, "Personal data. The date of birth.", false);
        // typeOfRelationship is an object, so it is kept as JSON text.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_type_of_relationship", "string", true
                , "partner.typeOfRelationship", ColumnKind.Value1, "The type of relationship.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_relationship_start_date", "date", true
                , "partner.relationshipStartDate", ColumnKind.Value0, "Start date of the relationship or wedding date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_phone_number", "string", true
                , "partner.phoneNumber", ColumnKind.Value0, "Personal data. The phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable39, "partner_email", "string", true, "partner.email"
                , ColumnKind.Value0, "Personal data. The email.", false);

        ODataObjectDefinition oTable40 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeChildren", "fenladex_nrs_employee_children", ApiScope.Value2, "getEmployeesChildren"
                , "/api/companies/{companyId}/employees/children", true, "children", null, ["employeeId"], "employee.info employee.info.read", "The children of each employee. Personal data."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, "name", "string", true, "name", ColumnKind.Value0
                , "Personal data. The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, "first_name", "string", true, "firstName", ColumnKind.Value0
                , "Personal data. The first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, "initials", "string", true, "initials", ColumnKind.Value0
                , "The initials.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, "gender", "string", true, "gender", ColumnKind.Value0
                , "The gender.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable40, "birthday", "date", true, "birthday", ColumnKind.Value0
                , "Personal data. The birthday.", false);

        // No primary key is set, so contract rows cannot be updated or deleted through this table,
        // only inserted.
        ODataObjectDefinition oTable41 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeContracts", "fenladex_nrs_employee_contracts", ApiScope.Value2, "getContractsByCompany"
                , "/api/companies/{companyId}/employees/contracts", true, "contracts", null, ["createdFrom", "employeeId"],
            "employee.employment employee.employment.read",
            "The history of the contracts of each employee: the current contract is the row whose period covers today.")
            {
                Projection = new ActionSpec("createEmployeeContract", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("trial_period", "trial_period"), new(
                "end_date", "end_date"), new("indefinite", "indefinite"), new("written_contract", "written_contract"), new(
                "hours_per_week", "hours_per_week")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "contract_id", "guid", true, "contractId", ColumnKind.Value0
                , "Contract unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "start_date", "datetime", true, "startDate", ColumnKind.Value0
                , "Start date of the contract.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "trial_period", "datetime", true, "trialPeriod", ColumnKind.Value0
                , "Trial period of the contract.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "end_date", "datetime", true, "endDate", ColumnKind.Value0
                , "End date of the contract. Mandatory when it's a permanent contract.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "indefinite", "boolean", true, "indefinite", ColumnKind.Value0
                , "When true, contract is permanent. Else, contract is temporary.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "written_contract", "boolean", true, "writtenContract"
                , ColumnKind.Value0, "NL-only. Wheter the contract is written. New field available from 2021 onwards due to WAB changes.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "hours_per_week", "decimal", true, "hoursPerWeek"
                , ColumnKind.Value0, "NL-only. Contract hours per week. New field available from 2021 onwards due to WAB changes.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable41, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        // Employments is the only employee history with update and delete. The update action is
        // UpdateEmploymentD, which renames end_date to end_of_service_date and
        // end_contract_reason_code to end_of_contract_reason. Delete needs both the employee and
        // employment ids.
        ODataObjectDefinition oTable42 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeEmployments", "fenladex_nrs_employee_employments", ApiScope.Value2, "getEmploymentsByCompany"
                , "/api/companies/{companyId}/employees/employments", true, "employments", null, ["createdFrom", "employeeId",
                        "changedFrom"], "employee.employment employee.employment.read",
            "The employments of each employee, from start of employment to end of service.")
            {
                Filter = "employment_id",
                Projection = new ActionSpec("createEmployment", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("seniority_date", "seniority_date")]),
                Grouping = new ActionSpec("UpdateEmploymentD", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "employment_id", "employment_id"), new("seniority_date", "seniority_date"), new("end_date", "end_of_service_date"), new(
                "end_contract_reason_code", "end_of_contract_reason")]),
                Aggregation = new ActionSpec("deleteEmployeeEmployment", [new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "employment_id", "employment_id")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        // Marked true because update and delete both send the employment id to identify the row.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "employment_id", "guid", true, "employmentId", ColumnKind.Value0
                , "The employment id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "creation_date", "datetime", true, "creationDate"
                , ColumnKind.Value2, "The creation date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "start_date", "datetime", true, "startDate", ColumnKind.Value0
                , "The start date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "end_date", "datetime", true, "endDate", ColumnKind.Value0
                , "The end date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "seniority_date", "datetime", true, "seniorityDate"
                , ColumnKind.Value0, "The seniority date.", true);
        // Reason codes come from EndContractReasonsByYear; only the code is sent, the text is
        // derived.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "end_contract_reason_code", "int32", true
                , "endContractReason.code", ColumnKind.Value0, "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "end_contract_reason_reason", "string", true
                , "endContractReason.reason", ColumnKind.Value0, "The reason.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable42, "changed_date", "datetime", true, "changedDate"
                , ColumnKind.Value2, "The changed date.", false);

        // Insert calls createEmployeeSalary. The salary_table_* columns feed the table, scale,
        // step and increase-step parameters when a salary follows a salary table.
        ODataObjectDefinition oTable43 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeSalaries", "fenladex_nrs_employee_salaries", ApiScope.Value2, "getSalariesByCompany",
            "/api/companies/{companyId}/employees/salaries", true, "salaries", null, ["createdFrom", "employeeId"]
                , "employee.employment employee.employment.read",
            "The history of the salaries of each employee: the current salary is the row with the latest start that is not in the future. Personal data.")
            {
                Filter = "salary_id",
                Projection = new ActionSpec("createEmployeeSalary", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("type", "type"), new("value", "value"), new(
                "salary_table_table_id", "salary_table_id"), new("salary_table_scale_scale_id", "scale_id"), new(
                "salary_table_step_step_id", "step_id"), new("salary_table_increase_step_period", "increase_step_period"), new(
                "salary_table_increase_step_year", "increase_step_year")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The Employee Id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_id", "guid", true, "salaryId", ColumnKind.Value0
                , "Salary unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "start_date", "datetime", true, "startDate", ColumnKind.Value0
                , "Start date of the salary.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "type", "string", true, "type", ColumnKind.Value0
                , "Type of the salary. Read more about it: https://support.nmbrs.com/hc/en-us/articles/360011891091-Register-salary.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "value", "decimal", true, "value", ColumnKind.Value0
                , "Personal data. Value of the salary.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_table_id", "guid", true
                , "salaryTable.tableId", ColumnKind.Value0, "Salary table unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_table_code", "int32", true
                , "salaryTable.tableCode", ColumnKind.Value0, "Code of the salary table.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_table_name", "string", true
                , "salaryTable.tableName", ColumnKind.Value0, "Name of the salary table.", false);
        // Scale and step ids are typed string here, while the action sends them as scale_id and
        // step_id.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_scale_scale_id", "string", true
                , "salaryTable.scale.scaleId", ColumnKind.Value0, "The scale id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_scale_scale_code", "string", true
                , "salaryTable.scale.scaleCode", ColumnKind.Value0, "Code of the scale.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_scale_scale_description", "string", true
                , "salaryTable.scale.scaleDescription", ColumnKind.Value0, "Description of the scale.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_step_step_id", "string", true
                , "salaryTable.step.stepId", ColumnKind.Value0, "The step id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_step_step_code", "string", true
                , "salaryTable.step.stepCode", ColumnKind.Value0, "Code of the step.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_step_step_description", "string", true
                , "salaryTable.step.stepDescription", ColumnKind.Value0, "Description of the step.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_increase_step_period", "int32", true
                , "salaryTable.increaseStep.period", ColumnKind.Value0, "The period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_increase_step_year", "int32", true
                , "salaryTable.increaseStep.year", ColumnKind.Value0, "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable43, "salary_table_links", "string", true, "salaryTable.links"
                , ColumnKind.Value1, "The links. As JSON.", false);

        // Insert sends both weeks of hours. Part-time percentage and days per week are only read,
        // because Nmbrs computes them.
        ODataObjectDefinition oTable44 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeSchedules", "fenladex_nrs_employee_schedules", ApiScope.Value2, "getSchedulesByCompany",
            "/api/companies/{companyId}/employees/schedules", true, "schedules", null, ["createdFrom", "employeeId"]
                , "employee.employment employee.employment.read",
            "The history of the work schedules of each employee.")
            {
                Filter = "schedule_id",
                Projection = new ActionSpec("createEmployeeSchedule",
                [new(
                        EmployeeIdParameterName, EmployeeIdParameterName), new("start_date", "start_date"), new(
                        "hours_per_week", "hours_per_week"), new("week1_hours_monday", "week1_hours_monday"), new(
                        "week1_hours_tuesday", "week1_hours_tuesday"), new(
                        "week1_hours_wednesday", "week1_hours_wednesday"), new(
                        "week1_hours_thursday", "week1_hours_thursday"), new(
                        "week1_hours_friday", "week1_hours_friday"), new(
                        "week1_hours_saturday", "week1_hours_saturday"), new(
                        "week1_hours_sunday", "week1_hours_sunday"), new(
                        "week2_hours_monday", "week2_hours_monday"), new(
                        "week2_hours_tuesday", "week2_hours_tuesday"), new(
                        "week2_hours_wednesday", "week2_hours_wednesday"), new(
                        "week2_hours_thursday", "week2_hours_thursday"), new("week2_hours_friday", "week2_hours_friday"), new(
                        "week2_hours_saturday", "week2_hours_saturday"), new("week2_hours_sunday", "week2_hours_sunday")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The Employee Id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "schedule_id", "guid", true, "scheduleId", ColumnKind.Value0
                , "Schedule identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "start_date", "datetime", true, "startDate", ColumnKind.Value0
                , "Schedule Start Date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "parttime_percentage", "decimal", true
                , "parttimePercentage", ColumnKind.Value0, "Partime Percentage.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "hours_per_week", "decimal", true, "hoursPerWeek", ColumnKind.Value0
                , "Hour per week.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "days_per_week", "decimal", true, "daysPerWeek", ColumnKind.Value0
                , "Days per week.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_monday", "decimal", true, "week1.hoursMonday"
                , ColumnKind.Value0, "Monday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_tuesday", "decimal", true, "week1.hoursTuesday"
                , ColumnKind.Value0, "Tuesday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_wednesday", "decimal", true
                , "week1.hoursWednesday", ColumnKind.Value0, "Wednesday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_thursday", "decimal", true
                , "week1.hoursThursday", ColumnKind.Value0, "Thursday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_friday", "decimal", true, "week1.hoursFriday"
                , ColumnKind.Value0, "Friday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_saturday", "decimal", true
                , "week1.hoursSaturday", ColumnKind.Value0, "Saturday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week1_hours_sunday", "decimal", true, "week1.hoursSunday"
                , ColumnKind.Value0, "Sunday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_monday", "decimal", true, "week2.hoursMonday"
                , ColumnKind.Value0, "Monday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_tuesday", "decimal", true, "week2.hoursTuesday"
                , ColumnKind.Value0, "Tuesday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_wednesday", "decimal", true
                , "week2.hoursWednesday", ColumnKind.Value0, "Wednesday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_thursday", "decimal", true
                , "week2.hoursThursday", ColumnKind.Value0, "Thursday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_friday", "decimal", true, "week2.hoursFriday"
                , ColumnKind.Value0, "Friday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_saturday", "decimal", true
                , "week2.hoursSaturday", ColumnKind.Value0, "Saturday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "week2_hours_sunday", "decimal", true, "week2.hoursSunday"
                , ColumnKind.Value0, "Sunday.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable44, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        // Insert calls updateEmployeeDepartment: assigning a department from a year/period adds a
        // history row. code and description are read only and follow from the department id.
        ODataObjectDefinition oTable45 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeDepartments", "fenladex_nrs_employee_departments", ApiScope.Value2, "getDepartmentsByCompany"
                , "/api/companies/{companyId}/employees/departments", true, "departments", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read", "The history of the department of each employee.")
            {
                Projection = new ActionSpec("updateEmployeeDepartment", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "department_id", "department_id"), new("period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, "department_id", "guid", true, "departmentId", ColumnKind.Value0
                , "Department unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, "code", "int32", true, "code", ColumnKind.Value0
                , "Department number that is set on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, "description", "string", true, "description", ColumnKind.Value0
                , "Department description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable45, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);

        // As with departments, updateEmployeeFunction records a function effective from the given
        // year and period.
        ODataObjectDefinition oTable46 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeFunctions", "fenladex_nrs_employee_functions", ApiScope.Value2, "getFunctionsByCompany"
                , "/api/companies/{companyId}/employees/functions", true, "functions", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read", "The history of the function of each employee.")
            {
                Projection = new ActionSpec("updateEmployeeFunction", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "function_id", "function_id"), new("period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, "function_id", "guid", true, "functionId", ColumnKind.Value0
                , "Function unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, "code", "int32", true, "code", ColumnKind.Value0
                , "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, "description", "string", true, "description", ColumnKind.Value0
                , "Function description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable46, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);

        // updateEmployeeManager sets the manager from year/period; name and email are read from
        // the manager and are not sent.
        ODataObjectDefinition oTable47 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeManagers", "fenladex_nrs_employee_managers", ApiScope.Value2, "getManagersByCompany"
                , "/api/companies/{companyId}/employees/managers", true, "managers", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read", "The history of the manager of each employee.")
            {
                Projection = new ActionSpec("updateEmployeeManager", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "manager_id", "manager_id"), new("period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "manager_id", "guid", true, "managerId", ColumnKind.Value0
                , "The manager id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "first_name", "string", true, "firstName", ColumnKind.Value0
                , "The first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "last_name", "string", true, "lastName", ColumnKind.Value0
                , "The last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "email", "string", true, "email", ColumnKind.Value0, "The email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable47, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);

        // updateEmployeeCostCenter sends one cost centre and cost unit with a percentage and a
        // default flag. The flattened costCenters and costUnits objects give one id each per row.
        ODataObjectDefinition oTable48 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeCostCenters", "fenladex_nrs_employee_cost_centers", ApiScope.Value2, "getCostCentersByCompany"
                , "/api/companies/{companyId}/employees/costcenters", true, "employeeCostCenters", null, ["createdFrom",
                    "employeeId"], "employee.payment employee.payment.read",
            "The history of the cost centres of each employee.")
            {
                Filter = "employee_cost_center_id",
                Projection = new ActionSpec("updateEmployeeCostCenter", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("cost_centers_cost_center_id", "cost_center_id"), new(
                "cost_units_cost_unit_id", "cost_unit_id"), new("percentage", "percentage"), new("default", "default"), new(
                "period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "employee_cost_center_id", "guid", true
                , "employeeCostCenterId", ColumnKind.Value0, "The employee cost center id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "cost_centers_cost_center_id", "guid", true
                , "costCenters.costCenterId", ColumnKind.Value0, "The cost center id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "cost_centers_code", "string", true, "costCenters.code"
                , ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "cost_centers_description", "string", true
                , "costCenters.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "cost_units_cost_unit_id", "guid", true
                , "costUnits.costUnitId", ColumnKind.Value0, "The cost unit id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "cost_units_code", "string", true, "costUnits.code", ColumnKind.Value0
                , "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "cost_units_description", "string", true
                , "costUnits.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "percentage", "decimal", true, "percentage", ColumnKind.Value0
                , "The percentage.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "default", "boolean", true, "default", ColumnKind.Value0
                , "The default.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable48, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);

        // Insert maps every settable wage tax column, including the 30% ruling end period, and
        // takes year/period from period_year/period_period.
        ODataObjectDefinition oTable49 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeWageTaxSettings", "fenladex_nrs_employee_wage_tax_settings", ApiScope.Value2,
            "getWageTaxSettingsByCompany", "/api/companies/{companyId}/employees/wagetaxsettings", true, "wageTaxSettings", null,
            ["createdFrom", "employeeId"], "employee.payrollsettings employee.payrollsettings.read",
            "The history of the wage tax settings of each employee.")
            {
                Filter = "wage_tax_settings_id",
                Projection = new ActionSpec("createEmployeeWageTaxSettings", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("wage_tax", "wage_tax"), new(
                "wage_tax_rebate", "wage_tax_rebate"), new("single_elderly_discount", "single_elderly_discount"), new(
                "color_table", "color_table"), new("period_table", "period_table"), new("income_type", "income_type"), new(
                "special_annual_salary_rate", "special_annual_salary_rate"), new("special_table", "special_table"), new(
                "different_special_rate", "different_special_rate"), new(
                "calc30_percent_ruling_calc30_percent_ruling", "calc30_percent_ruling_calc30_percent_ruling"), new(
                "calc30_percent_ruling_end_period", "calc30_percent_ruling_end_period"), new(
                "calc30_percent_ruling_end_year", "calc30_percent_ruling_end_year"), new("period_year", "year"), new(
                "period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "wage_tax_settings_id", "guid", true, "wageTaxSettingsId"
                , ColumnKind.Value0, "The wage tax settings id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "wage_tax", "boolean", true, "wageTax", ColumnKind.Value0
                , "The wage tax.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "wage_tax_rebate", "boolean", true, "wageTaxRebate"
                , ColumnKind.Value0, "Loonheffingskorting.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "single_elderly_discount", "boolean", true
                , "singleElderlyDiscount", ColumnKind.Value0, "The single elderly discount.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "color_table", "string", true, "colorTable", ColumnKind.Value0
                , "List of available color table values for wage tax settings. None means no color table is set.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "period_table", "string", true, "periodTable"
                , ColumnKind.Value0, "List of available period table values for wage tax settings.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "income_type", "string", true, "incomeType"
                , ColumnKind.Value0, "The income type.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "special_annual_salary_rate", "decimal", true
                , "specialAnnualSalaryRate", ColumnKind.Value0, "Loonheffing BT.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "special_table", "string", true, "specialTable"
                , ColumnKind.Value0, "The special table.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "different_special_rate", "string", true
                , "differentSpecialRate", ColumnKind.Value0, "Afwijkend Bijzonder tarief %.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "calc30_percent_ruling_calc30_percent_ruling", "string", true
                , "Calc30PercentRuling.Calc30PercentRuling", ColumnKind.Value0, "List of available 30 Percent Ruling Calculation types.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "calc30_percent_ruling_end_period", "int32", true
                , "Calc30PercentRuling.endPeriod", ColumnKind.Value0, "The end period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "calc30_percent_ruling_end_year", "int32", true
                , "Calc30PercentRuling.endYear", ColumnKind.Value0, "The end year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable49, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);

        // No primary key; rows are only added. The CAO and hirer CAO codes map to the action's
        // "cao" and "hirer_cao" parameters. Their descriptions are read only.
        ODataObjectDefinition oTable50 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeSvwSettings", "fenladex_nrs_employee_svw_settings", ApiScope.Value2, "getSVWSettingsByCompany",
            "/api/companies/{companyId}/employees/svwsettings", true, "employeeSVWSettings", null, ["createdFrom",
                    "employeeId"], "employee.payrollsettings employee.payrollsettings.read",
            "The history of the settings of the Dutch employee insurances (SVW) of each employee.")
            {
                Projection = new ActionSpec("createEmployeeSVWSettings", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("zw", "zw"), new("ww", "ww"), new(
                "wao_wia", "wao_wia"), new("nature_of_employment", "nature_of_employment"), new(
                "phase_classification", "phase_classification"), new("code_zvw", "code_zvw"), new(
                "tax_sequence_number", "tax_sequence_number"), new("income_related_contribution_zvw", "income_related_contribution_zvw"),
            new(
                "influence_obliged_insurance", "influence_obliged_insurance"), new("wage_cost_benefit_code", "wage_cost_benefit_code"),
            new(
                "wage_cost_benefit_end_period", "wage_cost_benefit_end_period"), new(
                "wage_cost_benefit_end_year", "wage_cost_benefit_end_year"), new("cao_code", "cao"), new(
                "hirer_cao_code", "hirer_cao"), new("period_year", "year"), new("period_period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        // Read from the element itself, not "^employeeId", unlike the other flattened employee
        // histories.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "zw", "boolean", true, "ZW", ColumnKind.Value0, "The zw.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "ww", "boolean", true, "WW", ColumnKind.Value0, "The ww.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "wao_wia", "boolean", true, "waoWia", ColumnKind.Value0
                , "The wao wia.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "nature_of_employment", "string", true, "natureOfEmployment"
                , ColumnKind.Value0, "The nature of employment.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "phase_classification", "string", true, "phaseClassification"
                , ColumnKind.Value0, "The phase classification.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "tax_sequence_number", "int32", true, "taxSequenceNumber"
                , ColumnKind.Value0, "The tax sequence number.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "code_zvw", "string", true, "codeZvw", ColumnKind.Value0
                , "The code zvw.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "income_related_contribution_zvw", "string", true
                , "incomeRelatedContributionZvw", ColumnKind.Value0, "The income related contribution zvw.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "influence_obliged_insurance", "string", true
                , "influenceObligedInsurance", ColumnKind.Value0, "The influence obliged insurance.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_code", "int32", true
                , "wageCostBenefit.code", ColumnKind.Value0, "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_description", "string", true
                , "wageCostBenefit.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_end_period", "int32", true
                , "wageCostBenefit.endPeriod", ColumnKind.Value0, "The end period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_end_year", "int32", true
                , "wageCostBenefit.endYear", ColumnKind.Value0, "The end year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "cao_code", "int32", true, "CAO.code", ColumnKind.Value0
                , "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "cao_cao_description", "string", true, "CAO.CAODescription"
                , ColumnKind.Value0, "The cao description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "hirer_cao_code", "int32", true, "hirerCAO.code"
                , ColumnKind.Value0, "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "hirer_cao_cao_description", "string", true
                , "hirerCAO.CAODescription", ColumnKind.Value0, "The cao description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable50, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);

        ODataObjectDefinition oTable51 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLabourAgreementSettings", "fenladex_nrs_employee_labour_agreement_settings", ApiScope.Value2
                , "getLabourAgreementSettingsByCompany", "/api/companies/{companyId}/employees/labouragreementsettings", true
                , "labourAgreementSettings", null, ["createdFrom", "employeeId"]
                , "employee.payrollsettings employee.payrollsettings.read",
            "The history of the labour agreement settings of each employee."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "Employee unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, "labour_agreement_id", "guid", true, "labourAgreementId"
                , ColumnKind.Value0, "The labour agreement id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, "number", "string", true, "number", ColumnKind.Value0
                , "The number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable51, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);

        // Filters include changedFrom, so incremental reads by change time are possible here as
        // well as by creation time.
        ODataObjectDefinition oTable52 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLeaseCars", "fenladex_nrs_employee_lease_cars", ApiScope.Value2, "getLeaseCarsByCompany"
                , "/api/companies/{companyId}/employees/leasecars", true, "leaseCars", null, ["createdFrom", "changedFrom",
                        "employeeId"], "employee.payrollsettings employee.payrollsettings.read", "The lease cars of each employee.")
            { Filter = "id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "id", "guid", true, "id", ColumnKind.Value0, "The id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "brand", "string", true, "brand", ColumnKind.Value0, "The brand.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "model", "string", true, "model", ColumnKind.Value0, "The model.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contract_lease_company", "string", true, "contractLeaseCompany"
                , ColumnKind.Value0, "The contract lease company.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contract_number", "string", true, "contractNumber"
                , ColumnKind.Value0, "The contract number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contract_duration", "int32", true, "contractDuration"
                , ColumnKind.Value0, "The contract duration.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "leasing_price_month", "decimal", true, "leasingPriceMonth"
                , ColumnKind.Value0, "The leasing price month.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "max_mileage", "int32", true, "maxMileage", ColumnKind.Value0
                , "The max mileage.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "price_more_mileage", "decimal", true, "priceMoreMileage"
                , ColumnKind.Value0, "The price more mileage.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "price_less_mileage", "decimal", true, "priceLessMileage"
                , ColumnKind.Value0, "The price less mileage.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "first_registration_date", "date", true
                , "firstRegistrationDate", ColumnKind.Value0, "The first registration date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "co2_emissions", "int32", true, "co2Emissions", ColumnKind.Value0
                , "The co2 emissions.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "license_plate", "string", true, "licensePlate", ColumnKind.Value0
                , "The license plate.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "catalog_value", "decimal", true, "catalogValue", ColumnKind.Value0
                , "The catalog value.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "start_date", "date", true, "startDate", ColumnKind.Value0
                , "The start date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "end_date", "date", true, "endDate", ColumnKind.Value0
                , "The end date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "changed_at", "datetime", true, "changedAt"
                , ColumnKind.Value2, "The changed at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "reason_no_contribution_reason_number", "int32", true
                , "reasonNoContribution.reasonNumber", ColumnKind.Value0, "The reason number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "reason_no_contribution_reason", "string", true
                , "reasonNoContribution.reason", ColumnKind.Value0, "The reason.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contribution_private_percentage_contribution_number", "int32"
                , true, "contributionPrivatePercentage.contributionNumber", ColumnKind.Value0, "The contribution number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contribution_private_percentage_contribution_percentage"
                , "string", true, "contributionPrivatePercentage.contributionPercentage", ColumnKind.Value0, "The contribution percentage.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contribution_private_use", "decimal", true,
            "contributionPrivateUse", ColumnKind.Value0, "The contribution private use.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable52, "contribution_not_deductible", "decimal", true,
            "contributionNotDeductible", ColumnKind.Value0, "The contribution not deductible.", false);

        // Insert calls createEmployeeLeaveRequest and delete calls deleteEmployeeLeaveRequest,
        // which names its id parameter leaverequest_id. There is no update.
        ODataObjectDefinition oTable53 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLeaveRequests", "fenladex_nrs_employee_leave_requests", ApiScope.Value2, "getLeaveRequestsByCompany"
                , "/api/companies/{companyId}/employees/leaverequests", true, "EmployeeLeaveRequests", null, ["changedFrom",
                    "employeeId", "year", "status", "type", "leaveGroupId"], "employee.leave employee.leave.read",
            "The leave requests of each employee.")
            {
                Filter = "leave_request_id",
                Projection = new ActionSpec("createEmployeeLeaveRequest", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("end_date", "end_date"), new("hours", "hours"), new(
                "leave_group_id", "leave_group_id"), new("description", "description"), new("status", "status"), new("type", "type")]),
                Aggregation = new ActionSpec("deleteEmployeeLeaveRequest", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("leave_request_id", "leaverequest_id")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        // The JSON field is "leaveRequestsId" (plural), which differs from the column name.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "leave_request_id", "guid", true, "leaveRequestsId"
                , ColumnKind.Value0, "The leave request id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "leave_group_id", "guid", true, "leaveGroupId"
                , ColumnKind.Value0, "The leave group id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "status", "string", true, "status", ColumnKind.Value0
                , "The status.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "type", "string", true, "type", ColumnKind.Value0
                , "The type.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "start_date", "date", true, "startDate", ColumnKind.Value0
                , "The start date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "end_date", "date", true, "endDate", ColumnKind.Value0
                , "The end date.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "hours", "decimal", true, "hours", ColumnKind.Value0
                , "The hours.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "changed_at", "datetime", true, "changedAt"
                , ColumnKind.Value2, "The changed at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        // description goes only into the insert; the list response does not return it.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable53, "description", "string", true, "!description"
                , ColumnKind.Value3, "The description. Only used on an insert; empty when read.", true);

        // Balances are computed by Nmbrs and read only. An employee has one balance per leave
        // group, hence the composite key.
        ODataObjectDefinition oTable54 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLeaveBalances", "fenladex_nrs_employee_leave_balances", ApiScope.Value2, "getEmployeesLeaveBalances"
                , "/api/companies/{companyId}/employees/leaveBalances", true, "leaveBalances", null, ["employeeId",
                    "leaveGroupId"]
                , "employee.leave employee.leave.read", "The leave balances of each employee, computed by Nmbrs.")
            { Keys = [EmployeeIdParameterName, "leave_group_id"] });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable54, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable54, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable54, "leave_group_id", "guid", true, "leaveGroupId"
                , ColumnKind.Value0, "The leave group id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable54, "leave_balance", "decimal", true, "leaveBalance"
                , ColumnKind.Value0, "The leave balance.", false);

        ODataObjectDefinition oTable55 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeParentalLeaves", "fenladex_nrs_employee_parental_leaves", ApiScope.Value2
                , "getParentalLeavesByCompany", "/api/companies/{companyId}/employees/parentalleave", true
                , "EmployeeParentalLeaves", null, ["createdFrom", "employeeId", "year"],
            "employee.leave employee.leave.read", "The parental leaves of each employee."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "parental_leave_id", "guid", true, "parentalLeaveId"
                , ColumnKind.Value0, "The parental leave id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "parental_leave_type_code", "string", true
                , "parentalLeaveType.code", ColumnKind.Value0, "The code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "parental_leave_type_description", "string", true
                , "parentalLeaveType.description", ColumnKind.Value0, "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "start_balance", "decimal", true, "startBalance"
                , ColumnKind.Value0, "The start balance.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "tax_sequence_number", "int32", true, "taxSequenceNumber"
                , ColumnKind.Value0, "The tax sequence number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "start_date", "date", true, "startDate", ColumnKind.Value0
                , "The start date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "end_date", "date", true, "endDate", ColumnKind.Value0
                , "The end date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable55, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Insert calls createEmployeeAbsence, which needs the company as well as the employee, so
        // company_id is marked true.
        ODataObjectDefinition oTable56 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeAbsences", "fenladex_nrs_employee_absences", ApiScope.Value2, "getAbsencesByCompany",
            "/api/companies/{companyId}/employees/absences", true, "employeeAbsenceDossiers", null, ["changedFrom",
                "createdFrom", "employeeId"], "employee.leave employee.leave.read",
            "The absence dossiers of each employee. Personal data, possibly about health.")
            {
                Filter = "absence_dossier_id",
                Projection = new ActionSpec("createEmployeeAbsence", [new(
                CompanyIdParameterName, CompanyIdParameterName), new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("registration_start_date", "registration_start_date"), new("percentage", "percentage")
                , new("remark", "remark"), new("dossier_type", "dossier_type"), new("absence_cause", "cause"), new(
                "case_manager_id", "case_manager_id"), new("mobility_issues", "mobility_issues")])
            });

        // Marked true because the absence insert maps company_id to the action.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "absence_dossier_id", "guid", true, "absenceDossierId"
                , ColumnKind.Value0, "The absence dossier id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "absence_dossier_type", "string", true, "absenceDossierType"
                , ColumnKind.Value0, "The absence dossier type.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "absence_cause", "string", true, "absenceCause"
                , ColumnKind.Value0, "Personal data. The absence cause.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "case_manager", "string", true, "caseManager"
                , ColumnKind.Value0, "The case manager.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "mobility_issues", "boolean", true, "mobilityIssues"
                , ColumnKind.Value0, "Personal data. The mobility issues.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "changed_at", "datetime", true, "changedAt"
                , ColumnKind.Value2, "The changed at.", false);
        // The individual absence periods stay nested as JSON; only the dossier is one row.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "employee_absences", "string", true, "employeeAbsences"
                , ColumnKind.Value1, "Personal data. The employee absences. As JSON.", false);
        // The "!" columns below are absence insert inputs only; they read back empty.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "start_date", "date", true, "!start_date"
                , ColumnKind.Value3, "The start date. Only used on an insert; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "registration_start_date", "date", true,
            "!registration_start_date"
                , ColumnKind.Value3, "The registration start date. Only used on an insert; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "percentage", "int32", true, "!percentage"
                , ColumnKind.Value3, "The percentage. Only used on an insert; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "remark", "string", true, "!remark"
                , ColumnKind.Value3, "Personal data. Optional remark; must not contain medical information. Only used on an insert; empty when read.", true);
        // dossier_type is sent as a number, while absence_dossier_type is read back as a string.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "dossier_type", "int32", true, "!dossier_type"
                , ColumnKind.Value3, "Absence dossier type identifier (SIVI 2017 / SIVI 2022). Matches `absenceDossierType` on dossiers returned by GET employee absences. | Value | Description | | --- | --- | | 8 | Geen vangnetgeval / Ziekte | | 9 | Verzuim a.g.v. van zwangerschap en/of bevalling | | 10 | Verzuim a.g.v. van orgaandonatie | | 11 | WW uitkering en meer dan xx weken verzuim | | 12 | Uitzendkracht of oproepkracht | | 13 | Beëindiging dienstverband tijdens verzuim | | 14 | Gedeeltelijk ao verzuim binnen | | 15 | Bijzonder dienstverband | | 16 | Overige oorzaken | | 17 | Zwangerschapsverlof (WAZO) | | 18 | Adoptieverlof (WAZO) | | 19 | Pleegzorgverlof (WAZO) |. Only used on an insert; empty when read.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable56, "case_manager_id", "guid", true, "!case_manager_id"
                , ColumnKind.Value3, "Optional case manager; null when no case manager is assigned. Only used on an insert; empty when read.", true);

        // Only extraFieldType is passed on as a filter. The fields come flattened per employee,
        // one row per employee and field.
        ODataObjectDefinition oTable57 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeExtraFieldValues", "fenladex_nrs_employee_extra_field_values", ApiScope.Value2
                , "getEmployeesExtraFields", "/api/companies/{companyId}/employees/extraFields", true, "extraFields", null, [
                    "extraFieldType"], "employee.info employee.info.read", "The values of the extra fields of each employee, one row per employee and field."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, "extra_field_extra_field_id", "guid", true
                , "extraField.extraFieldId", ColumnKind.Value0, "The extra field id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, "extra_field_name", "string", true, "extraField.name"
                , ColumnKind.Value0, "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, "extra_field_extra_field_type", "string", true
                , "extraField.extraFieldType", ColumnKind.Value0, "The extra field type.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, "value", "string", true, "value", ColumnKind.Value0, "The value.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable57, "start_date", "datetime", true, "startDate", ColumnKind.Value0
                , "The start date.", false);

        ODataObjectDefinition oTable58 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeUserAccounts", "fenladex_nrs_employee_user_accounts", ApiScope.Value2, "GetEmployeesUserAccounts",
            "/api/companies/{companyId}/employees/useraccounts", true, null, null, null, "employee.info employee.info.read",
            "The user accounts of the employees in Nmbrs."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_user_account_id", "guid", true
                , "userAccount.userAccountId", ColumnKind.Value0, "The user account id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_user_account_type", "string", true
                , "userAccount.userAccountType", ColumnKind.Value0, "The user account type.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_email", "string", true, "userAccount.email"
                , ColumnKind.Value0, "The email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_name", "string", true, "userAccount.name"
                , ColumnKind.Value0, "The name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_debtor_id", "guid", true
                , "userAccount.debtorId", ColumnKind.Value0, "The debtor id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_tenant_id", "guid", true
                , "userAccount.tenantId", ColumnKind.Value0, "The tenant id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable58, "user_account_language", "string", true
                , "userAccount.language", ColumnKind.Value0, "The language.", false);

        // One row per employee for the requested year/period; the cost per hour is read as text.
        ODataObjectDefinition oTable59 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "EmployeeCostPerHour", "fenladex_nrs_employee_cost_per_hour", ApiScope.Value2, "getCostPerHourByCompany",
            "/api/companies/{companyId}/employees/costperhour", true, null, null, ["employeeId", "year", "period"],
            "employee.employment employee.employment.read",
            "The cost per hour of each employee, computed by Nmbrs.") { Filter = EmployeeIdParameterName });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable59, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable59, EmployeeIdParameterName, "guid", true, "employeeId"
                , ColumnKind.Value0, "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable59, "cost_per_hour", "string", true, "costPerHour"
                , ColumnKind.Value0, "Personal data. The cost per hour.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable59, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable59, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Fixed and variable wage components share the delete action deleteEmployeeWagecomponent.
        // Each table maps its own id column to wagecomponent_id.
        ODataObjectDefinition oTable60 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "EmployeeFixedWageComponents", "fenladex_nrs_employee_fixed_wage_components", ApiScope.Value2,
            "getFixedWageComponentsByCompany", "/api/companies/{companyId}/employees/fixedWageComponents", true,
            "fixedWageComponents", null, ["createdFrom", "employeeId", "period", "year"],
            "employee.payment employee.payment.read",
            "The fixed wage components of each employee for the period asked, by default the current one.")
            {
                Filter = "fixed_wage_component_id",
                Projection = new ActionSpec("createEmployeeFixedWageComponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("code", "code"), new("value", "value"), new(
                "end_year", "end_year"), new("end_period", "end_period"), new("comment", "comment"), new(
                "cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"), new(
                "period", "period")]),
                Grouping = new ActionSpec("updateEmployeeFixedWagecomponent", [
                new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "fixed_wage_component_id", "fixed_wage_component_id"), new("code", "code"), new("value", "value"), new(
                "end_year", "end_year"), new("end_period", "end_period"), new("comment", "comment"), new(
                "cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"), new(
                "period", "period")]),
                Aggregation = new ActionSpec("deleteEmployeeWagecomponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("fixed_wage_component_id", "wagecomponent_id")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "fixed_wage_component_id", "guid", true
                , "fixedWageComponentId", ColumnKind.Value0, "The fixed wage component id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "code", "int32", true, "code", ColumnKind.Value0, "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "value", "decimal", true, "value"
                , ColumnKind.Value0, "Personal data. The value.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "end_year", "int32", true, "endYear", ColumnKind.Value0
                , "The end year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "end_period", "int32", true, "endPeriod", ColumnKind.Value0
                , "The end period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "comment", "string", true, "comment", ColumnKind.Value0
                , "The comment.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        // year and period are marked true because insert and update send them. On insert they name
        // the period the component starts in. On read they only echo the filter.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable60, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // The entity name comes from a constant, so other code can refer to this table by that
        // name.
        ODataObjectDefinition oTable61 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , EmployeeVariableWageComponentsEntity, "fenladex_nrs_employee_variable_wage_components", ApiScope.Value2,
            "getVariableWageComponentsByCompany", "/api/companies/{companyId}/employees/variablewagecomponents", true,
            "variablewagecomponents", null, ["createdFrom", "employeeId", "period", "year"],
            "employee.payment employee.payment.read",
            "The variable wage components of each employee for the period asked, by default the current one.")
            {
                Filter = "variable_wage_component_id",
                Projection = new ActionSpec("createEmployeeVariableWageComponent", [
                new(EmployeeIdParameterName, EmployeeIdParameterName), new("code", "code"), new("value", "value"), new(
                    "comment", "comment"), new("cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year",
                    "year"), new("period", "period")]),
                Grouping = new ActionSpec("updateEmployeeVariableWagecomponent", [
                new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "variable_wage_component_id", "variable_wagecomponent_id"), new("code", "code"), new("value", "value"), new(
                "comment", "comment"), new("cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"),
                new(
                    "period", "period")]),
                Aggregation = new ActionSpec("deleteEmployeeWagecomponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("variable_wage_component_id", "wagecomponent_id")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Value0
                , "The employee id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "variable_wage_component_id", "guid", true
                , "variableWageComponentId", ColumnKind.Value0, "The variable wage component id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "code", "int32", true, "code", ColumnKind.Value0, "The code.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "value", "decimal", true, "value"
                , ColumnKind.Value0, "Personal data. The value.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "comment", "string", true, "comment", ColumnKind.Value0
                , "The comment.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable61, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // Only year is passed on; payroll_run_id feeds PayrollRunEmployees below.
        ODataObjectDefinition oTable62 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll",
            "PayrollRuns", "fenladex_nrs_payroll_runs", ApiScope.Value2, "getCompanyPayrollRuns", "/api/companies/{companyId}/runs"
            , true, null, null, ["year"], "company.payrollsettings.read",
            "The payroll runs of each company for the year asked, by default the current one.") { Filter = "payroll_run_id" });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "payroll_run_id", "guid", true, "payrollRunId", ColumnKind.Value0
                , "The payroll run id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "number", "int32", true, "number", ColumnKind.Value0, "The number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "description", "string", true, "description", ColumnKind.Value0
                , "The description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "year", "int32", true, "year", ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "period_start", "int32", true, "periodStart", ColumnKind.Value0
                , "The period start.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "period_end", "int32", true, "periodEnd", ColumnKind.Value0
                , "The period end.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "The created at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "type", "string", true, "type", ColumnKind.Value0
                , "Type of the run.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "locked", "boolean", true, "locked", ColumnKind.Value0
                , "The locked.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "control", "boolean", true, "control", ColumnKind.Value0
                , "The control.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "visible_employee_login", "boolean", true, "visibleEmployeeLogin"
                , ColumnKind.Value0, "The visible employee login.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable62, "visible_document_viewer", "boolean", true
                , "visibleDocumentViewer", ColumnKind.Value0, "The visible document viewer.", false);

        // Parameterized form: a query must give both payroll_run_id and year, and each pair costs
        // one request.
        ODataObjectDefinition oTable63 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "PayrollRunEmployeesByRun", "fenladex_nrs_payroll_run_employees_by_run", ApiScope.Value3,
            "getEmployeesInPayrollRun", "/api/companies/{companyId}/runs/{payrollRunId}/employees", true, null, [new(
                "payroll_run_id", "payrollRunId", "guid"), new("year", "year", "int32")], null
            , "company.payrollsettings.read", "The employees of a payroll run. Costs one request per run."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable63, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable63, "payroll_run_id", "guid", false, "$payrollRunId"
                , ColumnKind.Value0, "Unique identifier of the payroll run.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable63, "year", "int32", false, "$year", ColumnKind.Value0
                , "The year of the payroll run.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable63, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "Employee unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable63, "employee_number", "int32", true, "employeeNumber"
                , ColumnKind.Value0, "The employee number.", false);

        ODataObjectDefinition oTable64 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyWorkCosts", "fenladex_nrs_company_work_costs", ApiScope.Value2, "getCompanyWorkCosts"
                , "/api/companies/{companyId}/workcost", true, null, null, ["year"], "company.payrollsettings.read",
            "The work costs (WKR) of each company for the year asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "period_year", "int32", true, "period.year", ColumnKind.Value0
                , "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "period_period", "int32", true, "period.period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_payroll", "decimal", true, "workCostPayroll"
                , ColumnKind.Value0, "The work cost payroll.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_financial", "decimal", true, "workCostFinancial"
                , ColumnKind.Value0, "The work cost financial.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "fiscal_wage", "decimal", true, "fiscalWage", ColumnKind.Value0
                , "The fiscal wage.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_available", "decimal", true, "workCostAvailable"
                , ColumnKind.Value0, "The work cost available.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_base", "decimal", true, "workCostBase", ColumnKind.Value0
                , "The work cost base.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_to_pay", "decimal", true, "workCostToPay"
                , ColumnKind.Value0, "The work cost to pay.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_estimated", "decimal", true, "workCostEstimated"
                , ColumnKind.Value0, "The work cost estimated.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "work_cost_paid", "decimal", true, "workCostPaid"
                , ColumnKind.Value0, "The work cost paid.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable64, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable65 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "WageTaxReturns", "fenladex_nrs_wage_tax_returns", ApiScope.Value2, "getCompanyWageTaxes",
            "/api/companies/{companyId}/wagetaxes", true, null, null, ["year"], "company.payrollsettings.read",
            "The wage tax returns of each company for the year asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "wage_tax_id", "guid", true, "wageTaxId", ColumnKind.Value0
                , "The wage tax id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "serial_number", "int32", true, "serialNumber"
                , ColumnKind.Value0, "The serial number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "total_general", "int32", true, "totalGeneral"
                , ColumnKind.Value0, "The total general.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "payment_reference", "string", true, "paymentReference"
                , ColumnKind.Value0, "The payment reference.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "period", "int32", true, "period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "year", "int32", true, "year", ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "status", "string", true, "status", ColumnKind.Value0
                , "The status.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "sent_at", "datetime", true, "sentAt", ColumnKind.Value0
                , "The sent at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "period_start", "date", true, "periodStart", ColumnKind.Value0
                , "The period start.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "period_end", "date", true, "periodEnd", ColumnKind.Value0
                , "The period end.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "correction_period_start", "date", true
                , "correctionPeriodStart", ColumnKind.Value0, "The correction period start.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable65, "correction_period_end", "date", true, "correctionPeriodEnd"
                , ColumnKind.Value0, "The correction period end.", false);

        ODataObjectDefinition oTable66 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll",
            "PensionExports", "fenladex_nrs_pension_exports", ApiScope.Value2, "getCompanyPensionExports",
            "/api/companies/{companyId}/pensionexport", true, null, null, ["year"], "company.payrollsettings.read",
            "The pension exports of each company for the year asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "pension_export_id", "guid", true, "pensionExportId"
                , ColumnKind.Value0, "The pension export id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "serial_number", "int32", true, "serialNumber"
                , ColumnKind.Value0, "The serial number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "period", "int32", true, "period", ColumnKind.Value0
                , "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "year", "int32", true, "year", ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "status", "string", true, "status", ColumnKind.Value0
                , "The status.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "sent_at", "datetime", true, "sentAt", ColumnKind.Value0
                , "The sent at.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "correction_start_date", "date", true, "correctionStartDate"
                , ColumnKind.Value0, "The correction start date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable66, "correction_end_date", "date", true, "correctionEndDate"
                , ColumnKind.Value0, "The correction end date.", false);

        // Parameterized by employee id and not partitioned by company, so no company column is
        // set.
        ODataObjectDefinition oTable67 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeInfosByEmployee", "fenladex_nrs_employee_infos_by_employee", ApiScope.Value3, "getEmployee",
            "/api/employees/{employeeId}", true, null, [new(EmployeeIdParameterName, "employeeId", "guid")], null, "employee.info employee.info.read"
            , "The information of one employee."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "The employee id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_personal_info_id", "guid", true
                , "personalInfo.personalInfoId", ColumnKind.Value0, "The personal info id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_employee_number", "int32", true
                , "personalInfo.basicInfo.employeeNumber", ColumnKind.Value0, "The employee number. Defined by the user, not unique.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_first_name", "string", true
                , "personalInfo.basicInfo.firstName", ColumnKind.Value0, "The employee's first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_first_name_in_full", "string", true
                , "personalInfo.basicInfo.firstNameInFull", ColumnKind.Value0, "First name In full.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_prefix", "string", true
                , "personalInfo.basicInfo.prefix", ColumnKind.Value0, "NL-only. The employee's prefix of the surname.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_initials", "string", true
                , "personalInfo.basicInfo.initials", ColumnKind.Value0, "The initials.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_last_name", "string", true
                , "personalInfo.basicInfo.lastName", ColumnKind.Value0, "The employee's last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_employee_type", "string", true
                , "personalInfo.basicInfo.employeeType", ColumnKind.Value0, "Type of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_birth_date", "datetime", true
                , "personalInfo.birthInfo.birthDate", ColumnKind.Value0, "Personal data. The employee birth date.", false);
        // birthCountry and nationality are kept as JSON objects here, whereas
        // EmployeePersonalInfos flattens them into code and description columns.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_birth_country", "string", true
                , "personalInfo.birthInfo.birthCountry", ColumnKind.Value1, "Country object.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_nationality", "string", true
                , "personalInfo.birthInfo.nationality", ColumnKind.Value1, "Nationality object.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_deceased_on", "datetime", true
                , "personalInfo.birthInfo.deceasedOn", ColumnKind.Value0, "The employee deceased date.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_gender", "string", true
                , "personalInfo.birthInfo.gender", ColumnKind.Value0, "Gender of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_private_email", "string", true
                , "personalInfo.contactInfo.privateEmail", ColumnKind.Value0, "Personal data. The employee private email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_business_email", "string", true
                , "personalInfo.contactInfo.businessEmail", ColumnKind.Value0, "The employee business email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_business_phone", "string", true
                , "personalInfo.contactInfo.businessPhone", ColumnKind.Value0, "The employee business phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_business_mobile_phone", "string"
                , true, "personalInfo.contactInfo.businessMobilePhone", ColumnKind.Value0, "The employee business mobile phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_private_phone", "string", true
                , "personalInfo.contactInfo.privatePhone", ColumnKind.Value0, "Personal data. The employee private phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_private_mobile_phone", "string"
                , true, "personalInfo.contactInfo.privateMobilePhone", ColumnKind.Value0, "Personal data. The employee private mobile phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_other_phone", "string", true
                , "personalInfo.contactInfo.otherPhone", ColumnKind.Value0, "The employee other phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_partner_prefix", "string", true
                , "personalInfo.partnerInfo.partnerPrefix", ColumnKind.Value0, "The partner prefix.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_partner_name", "string", true
                , "personalInfo.partnerInfo.partnerName", ColumnKind.Value0, "The partner name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_ascription", "string", true
                , "personalInfo.partnerInfo.ascription", ColumnKind.Value1, "The ascription.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_marital_status", "string", true
                , "personalInfo.partnerInfo.maritalStatus", ColumnKind.Value0, "List of available marital status.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_emergency_info_emergency_contact", "string", true
                , "personalInfo.emergencyInfo.emergencyContact", ColumnKind.Value0, "Personal data. The emergency contact.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_emergency_info_emergency_phone", "string", true
                , "personalInfo.emergencyInfo.emergencyPhone", ColumnKind.Value0, "Personal data. The emergency phone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_emergency_info_emergency_relationship", "string",
            true, "personalInfo.emergencyInfo.emergencyRelationship", ColumnKind.Value0, "The emergency relationship.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_period_year", "int32", true
                , "personalInfo.period.year", ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_period_period", "int32", true
                , "personalInfo.period.period", ColumnKind.Value0, "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "personal_info_created_at", "datetime", true
                , "personalInfo.createdAt", ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_manager_id", "guid", true, "manager.managerId"
                , ColumnKind.Value0, "Manager unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_number", "int32", true, "manager.number", ColumnKind.Value0
                , "The manager's number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_first_name", "string", true, "manager.firstName"
                , ColumnKind.Value0, "The manager's first name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_last_name", "string", true, "manager.lastName"
                , ColumnKind.Value0, "The manager's last name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_gender", "string", true, "manager.gender"
                , ColumnKind.Value0, "The manager's gender.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_department_department_id", "guid", true
                , "manager.department.departmentId", ColumnKind.Value0, "Department unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_department_code", "int32", true, "manager.department.code"
                , ColumnKind.Value0, "Department number that is set on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_department_description", "string", true
                , "manager.department.description", ColumnKind.Value0, "Department description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_function_function_id", "guid", true
                , "manager.function.functionId", ColumnKind.Value0, "Function unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_function_code", "int32", true, "manager.function.code"
                , ColumnKind.Value0, "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_function_description", "string", true
                , "manager.function.description", ColumnKind.Value0, "Function description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_phone_number", "string", true, "manager.phoneNumber"
                , ColumnKind.Value0, "The manager's phone number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_cellphone", "string", true, "manager.cellphone"
                , ColumnKind.Value0, "The manager's cellphone.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_fax", "string", true, "manager.fax", ColumnKind.Value0
                , "The manager's fax.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "manager_email", "string", true, "manager.email", ColumnKind.Value0
                , "The manager's email.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "department_department_id", "guid", true, "department.departmentId"
                , ColumnKind.Value0, "Department unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "department_code", "int32", true, "department.code"
                , ColumnKind.Value0, "Department number that is set on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "department_description", "string", true
                , "department.description", ColumnKind.Value0, "Department description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Value0, "Function unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "function_code", "int32", true, "function.code", ColumnKind.Value0
                , "Function number that shows on the webapp.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "function_description", "string", true, "function.description"
                , ColumnKind.Value0, "Function description.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_address_id", "guid", true, "address.addressId"
                , ColumnKind.Value0, "Address unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_is_default", "boolean", true, "address.isDefault"
                , ColumnKind.Value0, "Wheter the address is the default.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_type", "string", true, "address.type", ColumnKind.Value0
                , "List of available address types.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_street", "string", true, "address.street", ColumnKind.Value0
                , "Personal data. Name of the street.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_house_number", "string", true, "address.houseNumber"
                , ColumnKind.Value0, "Personal data. NL-only - House number.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_house_number_addition", "string", true
                , "address.houseNumberAddition", ColumnKind.Value0, "Personal data. NL-only - Additional house number information.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_postal_code", "string", true, "address.postalCode"
                , ColumnKind.Value0, "Personal data. Postal code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_city", "string", true, "address.city", ColumnKind.Value0
                , "City.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_state_province", "string", true
                , "address.stateProvince", ColumnKind.Value0, "State/province name.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_country_iso_code", "string", true
                , "address.countryISOCode", ColumnKind.Value0, "Two-letter ISO country code.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_period_year", "int32", true, "address.period.year"
                , ColumnKind.Value0, "The year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_period_period", "int32", true, "address.period.period"
                , ColumnKind.Value0, "The period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable67, "address_created_at", "datetime", true, "address.createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);

        // Reads one employee for any period. FixedHourComponents below reads all employees but
        // only the current period.
        ODataObjectDefinition oTable68 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedHourComponentsByEmployee", "fenladex_nrs_fixed_hour_components_by_employee", ApiScope.Value3,
            "getFixedHourComponentsByEmployee", "/api/employees/{employeeId}/fixedhours", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period", "createdFrom"],
            "employee.payment employee.payment.read", "The fixed hour components of one employee for the period asked, by default the current one."));

        // Echoed from the parameter, because the response elements do not carry the employee id.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Value0, "Hour component unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "hour_code", "int32", true, "hourCode", ColumnKind.Value0
                , "Code of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Value0, "Description of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "hours", "decimal", true, "hours", ColumnKind.Value0
                , "Amount of hours to be registered on this hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "comment", "string", true, "comment", ColumnKind.Value0
                , "Comment of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "end_year", "int32", true, "endYear", ColumnKind.Value0
                , "End year. Only applicable for fixed hour components.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "end_period", "int32", true, "endPeriod", ColumnKind.Value0
                , "End period. Only applicable for fixed hour components.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable68, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable69 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableHourComponentsByEmployee", "fenladex_nrs_variable_hour_components_by_employee", ApiScope.Value3,
            "getVariableHourComponentsByEmployee", "/api/employees/{employeeId}/variablehours", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period", "createdFrom"],
            "employee.payment employee.payment.read",
            "The variable hour components of one employee for the period asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Value0, "Hour component unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "hour_code", "int32", true, "hourCode", ColumnKind.Value0
                , "Code of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Value0, "Description of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "hours", "decimal", true, "hours", ColumnKind.Value0
                , "Amount of hours to be registered on this hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "comment", "string", true, "comment", ColumnKind.Value0
                , "Comment of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable69, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable70 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedWorkedDaysByEmployee", "fenladex_nrs_fixed_worked_days_by_employee", ApiScope.Value3,
            "GetFixedDaysByEmployee", "/api/employees/{employeeId}/fixeddays", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period"], "employee.payment employee.payment.read",
            "The fixed worked days of one employee for the period asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, "days", "int32", true, "days", ColumnKind.Value0, "The days.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Value0, "The days for wage components per day.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, "end_period", "int32", true, "endPeriod", ColumnKind.Value0
                , "The end period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, "end_year", "int32", true, "endYear", ColumnKind.Value0
                , "The end year.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable70, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable71 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableWorkedDaysByEmployee", "fenladex_nrs_variable_worked_days_by_employee", ApiScope.Value3,
            "GetVariableWorkedDays", "/api/employees/{employeeId}/variabledays", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period"],
            "employee.payment employee.payment.read",
            "The variable worked days of one employee for the period asked, by default the current one."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable71, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable71, "days", "int32", true, "days", ColumnKind.Value0, "The days.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable71, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Value0, "The days for wage components per day.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable71, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable71, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        ODataObjectDefinition oTable72 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeDocumentTypesByEmployee", "fenladex_nrs_employee_document_types_by_employee", ApiScope.Value3,
            "getEmployeeDocumentTypes", "/api/employees/{employeeId}/documents/types", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], null,
            "employee.document employee.document.read",
            "The types of document that can be uploaded for one employee."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable72, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable72, "document_type_id", "guid", true, "documentTypeId"
                , ColumnKind.Value0, "The document type id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable72, "name", "string", true, "name", ColumnKind.Value0, "The name.", false);

        ODataObjectDefinition oTable73 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeDocumentFoldersByEmployee", "fenladex_nrs_employee_document_folders_by_employee", ApiScope.Value3,
            "getEmployeeDocumentFolders", "/api/employees/{employeeId}/documents/folders", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], null, "employee.document employee.document.read",
            "The folders of documents of one employee."));

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable73, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable73, "id", "guid", true, "id", ColumnKind.Value0, "The id.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable73, "name", "string", true, "name", ColumnKind.Value0, "The name.", false);

        // PerEmployee scope: the path is called once per employee of each company. A company with
        // 500 employees costs 500 requests, so filter on employee where possible. The employee id
        // is filled from the iteration, not the body.
        ODataObjectDefinition oTable74 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedHourComponents", "fenladex_nrs_fixed_hour_components", ApiScope.Value4,
            "getFixedHourComponentsByEmployee", "/api/employees/{employeeId}/fixedhours", true, null, null, [
                "year", "period", "createdFrom"], "employee.payment employee.payment.read",
            "The fixed hour components of every employee of each company for the current period. Costs one request per employee; use FixedHourComponentsByEmployee for one employee or another period.")
            {
                Filter = "hour_component_id",
                Projection = new ActionSpec("createFixedHourComponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_code", "hour_code"), new("hours", "hours"), new(
                "cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("comment", "comment"), new(
                "end_year", "end_year"), new("end_period", "end_period"), new("year", "year"), new("period", "period")]),
                Grouping = new ActionSpec("updateEmployeeFixedHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id"), new(
                "hour_code", "hour_code"), new("hours", "hours"), new("cost_center_id", "cost_center_id"), new(
                "cost_unit_id", "cost_unit_id"), new("comment", "comment"), new("end_year", "end_year"), new("end_period", "end_period"),
            new(
                "year", "year"), new("period", "period")]),
                Aggregation = new ActionSpec("deleteEmployeeHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        // Marked true so that the iteration's employee id is what the insert, update and delete
        // actions address.
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Value0, "Hour component unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "hour_code", "int32", true, "hourCode", ColumnKind.Value0
                , "Code of the hour component.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Value0, "Description of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "hours", "decimal", true, "hours", ColumnKind.Value0
                , "Amount of hours to be registered on this hour component.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "comment", "string", true, "comment", ColumnKind.Value0
                , "Comment of the hour component.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "end_year", "int32", true, "endYear", ColumnKind.Value0
                , "End year. Only applicable for fixed hour components.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "end_period", "int32", true, "endPeriod", ColumnKind.Value0
                , "End period. Only applicable for fixed hour components.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable74, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // Same layout as FixedHourComponents but without end year and period. Deletion goes
        // through the same deleteEmployeeHours action.
        ODataObjectDefinition oTable75 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableHourComponents", "fenladex_nrs_variable_hour_components", ApiScope.Value4,
            "getVariableHourComponentsByEmployee", "/api/employees/{employeeId}/variablehours", true, null, null, [
                "year", "period", "createdFrom"],
            "employee.payment employee.payment.read",
            "The variable hour components of every employee of each company for the current period. Costs one request per employee; use VariableHourComponentsByEmployee for one employee or another period.")
            {
                Filter = "hour_component_id",
                Projection = new ActionSpec("createVariableHourComponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_code", "hour_code"), new("hours", "hours"), new(
                "comment", "comment"), new("cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"),
            new(
                "period", "period")]),
                Grouping = new ActionSpec("updateEmployeeVariableHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id"), new(
                "hour_code", "hour_code"), new("hours", "hours"), new("cost_center_id", "cost_center_id"), new(
                "cost_unit_id", "cost_unit_id"), new("comment", "comment"), new("year", "year"), new("period", "period")]),
                Aggregation = new ActionSpec("deleteEmployeeHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Value0, "Hour component unique identifier.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "hour_code", "int32", true, "hourCode", ColumnKind.Value0
                , "Code of the hour component.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Value0, "Description of the hour component.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "hours", "decimal", true, "hours", ColumnKind.Value0
                , "Amount of hours to be registered on this hour component.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Value0
                , "The cost center id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Value0
                , "The cost unit id.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "comment", "string", true, "comment", ColumnKind.Value0
                , "Comment of the hour component.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Value2, "Time at which the object was created, timezone CET.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable75, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // No primary key, so rows are only inserted through CreateFixedWorkedDays; one request per
        // employee on read.
        ODataObjectDefinition oTable76 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedWorkedDays", "fenladex_nrs_fixed_worked_days", ApiScope.Value4, "GetFixedDaysByEmployee",
            "/api/employees/{employeeId}/fixeddays", true, null, null, ["year", "period"],
            "employee.payment employee.payment.read",
            "The fixed worked days of every employee of each company for the current period. Costs one request per employee.")
            {
                Projection = new ActionSpec("CreateFixedWorkedDays", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("days", "days"), new(
                "days_for_wage_components_per_day", "days_for_wage_components_per_day"), new("end_period", "end_period"), new(
                "end_year", "end_year"), new("year", "year"), new("period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, "days", "int32", true, "days", ColumnKind.Value0
                , "The days.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Value0, "The days for wage components per day.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, "end_period", "int32", true, "endPeriod", ColumnKind.Value0
                , "The end period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, "end_year", "int32", true, "endYear", ColumnKind.Value0
                , "The end year.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable76, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // Like FixedWorkedDays, but without an end period; insert only.
        ODataObjectDefinition oTable77 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableWorkedDays", "fenladex_nrs_variable_worked_days", ApiScope.Value4, "GetVariableWorkedDays",
            "/api/employees/{employeeId}/variabledays", true, null, null, ["year", "period"],
            "employee.payment employee.payment.read",
            "The variable worked days of every employee of each company for the current period. Costs one request per employee.")
            {
                Projection = new ActionSpec("CreateVariableWorkedDays", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("days", "days"), new(
                "days_for_wage_components_per_day", "days_for_wage_components_per_day"), new("year", "year"), new("period", "period")])
            });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable77, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable77, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Value0
                , "Unique identifier of the employee.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable77, "days", "int32", true, "days", ColumnKind.Value0
                , "The days.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable77, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Value0, "The days for wage components per day.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable77, "year", "int32", true, "$year"
                , ColumnKind.Value0, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable77, "period", "int32", true, "$period"
                , ColumnKind.Value0, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // PerPayrollRun scope: the runs of each company are read first, then one request is made
        // per run. The year is filled from the run, so no filter is needed. The same employee
        // appears once per run, hence the key of run id plus employee id.
        ODataObjectDefinition oTable78 = CreateEntityDefinition(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll",
            "PayrollRunEmployees", "fenladex_nrs_payroll_run_employees", ApiScope.Value5, "getEmployeesInPayrollRun",
            "/api/companies/{companyId}/runs/{payrollRunId}/employees", true, null, null, null, "company.payrollsettings.read",
            "The employees of every payroll run of each company, for the year asked, by default the current one. Costs one request per run.")
            { Keys = ["payroll_run_id", EmployeeIdParameterName] });

        AddFieldDefinition(globalState, executionOptions, executionStep, oTable78, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Value0
                , "The company the row belongs to: the partition it was read from.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable78, "payroll_run_id", "guid", false, "$payrollRunId"
                , ColumnKind.Value0, "Unique identifier of the payroll run.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable78, "year", "int32", false, "$year", ColumnKind.Value0
                , "The year of the payroll run.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable78, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Value0
                , "Employee unique identifier.", false);
        AddFieldDefinition(globalState, executionOptions, executionStep, oTable78, "employee_number", "int32", true, "employeeNumber"
                , ColumnKind.Value0, "The employee number.", false);
    }
}

/*
 * Declares the tables the provider offers over the Nmbrs REST API. For each endpoint,
 * NewODataObject builds an object definition from an EntityRequestSpec. The spec gives the group,
 * entity and table name, the ApiScope, operation id and path template, an optional nested array,
 * parameters, query names, scopes and a description. The AddField calls after it attach that
 * object's columns, each with a JSON path, a type and a ColumnKind. Path prefixes carry meaning:
 * '$' matches a path placeholder or declared parameter, '^' reads the enclosing object of an
 * unrolled array, and '!' marks a write-only column.
 */
using Draritix.Basics;

using Draritix.Data.Providers.OData;

using Discretion;

namespace Draritix.Data.Providers.NmbrsRest;

public partial class NmbrsRestProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Returns nothing; all of its effect comes from the NewODataObject and AddField calls, which
    /// receive the same globalState, executionOptions, executionStep and metadata unchanged. There
    /// is no branching, so each call runs on every invocation. Each AddField names the object
    /// variable it adds to, so a field placed under the wrong variable lands in the wrong table.
    /// The variables run oTable, oTable000 to oTable017, then oTable18 to oTable78. To add a table,
    /// make one more NewODataObject call and follow it with AddField calls on the variable it
    /// returns.
    /// </summary>
    private void RegisterObjectDefinitions(

        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep? executionStep,
        DataContainerMetadata metadata)
    {
        // The spec's arguments, in order, are: group ("Debtors"), entity name, table name,
        // ApiScope, operation id, path template, a flag, the nested array to unroll (null here),
        // parameter triples (null), query names (null), space-separated scope names, and the
        // description. The flag is true in each spec of this method. PrimaryKeyColumn sits in an
        // object initializer on the EntityRequestSpec itself, not on the returned definition, so
        // it is set before NewODataObject receives the spec. It names debtor_id, which the
        // AddField calls below must declare under exactly that name.
        ODataObjectDefinition oTable = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "Debtors",
            "fenladex_nrs_debtors", ApiScope.Global, "getDebtors", "/api/debtors", true, null, null, null, "company.info company.info.read",
            "The debtors the log-on has consent for: employers or payroll offices, each holding one or more companies. Read once at log-on; the consent is given per debtor.")
            { PrimaryKeyColumn = "debtor_id" });

        // The AddField arguments after the shared context are: target object, column name, type
        // name, a flag, JSON path, ColumnKind, description and a last flag. The column name is the
        // path in snake case, so "debtorId" becomes debtor_id. The first flag is true on columns
        // read from the response body; in this method, false appears only on '$' columns. The last
        // flag is true on columns that an insert or update mapping uses. Debtors has no actions,
        // so that flag is false throughout this table.
        AddField(globalState, executionOptions, executionStep, oTable, "debtor_id", "guid", true, "debtorId", ColumnKind.Plain
                , "Debtor unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable, "number", "string", true, "number", ColumnKind.Plain
                , "Debtor number.", false);
        AddField(globalState, executionOptions, executionStep, oTable, "name", "string", true, "name", ColumnKind.Plain
                , "Debtor name.", false);

        // DebtorInfos calls getDebtorInfo on a path with no placeholder and sets no
        // PrimaryKeyColumn. Its scope string is debtor.info.read, not the company.info pair that
        // Debtors asks for. The response holds nested debtor and address objects, and the fields
        // below flatten both into one row. A dotted path such as "debtor.debtorId" becomes the
        // column debtor_debtor_id: the parent's name, an underscore, then the property's snake
        // case name.
        ODataObjectDefinition oTable000 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "DebtorInfos",
            "fenladex_nrs_debtor_infos", ApiScope.Global, "getDebtorInfo", "/api/debtors/info", true, null, null, null, "debtor.info.read",
            "The information of the debtor of the log-on, as Nmbrs answers it for the user."));

        // The debtor id lies one level down in this response, so both the path and the column
        // carry the "debtor" prefix. That prefix also keeps it apart from address_address_id
        // below, which would otherwise fold to the same kind of "id" column name.
        AddField(globalState, executionOptions, executionStep, oTable000, "debtor_debtor_id", "guid", true, "debtor.debtorId"
                , ColumnKind.Plain, "Debtor unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "debtor_number", "string", true, "debtor.number", ColumnKind.Plain
                , "Debtor number.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "debtor_name", "string", true, "debtor.name", ColumnKind.Plain
                , "Debtor name.", false);
        // Address properties come from the nested address object. Each column takes the address_
        // prefix so that names stay unique in the single flattened row. For example,
        // "address.houseNumberAddition" becomes address_house_number_addition.
        AddField(globalState, executionOptions, executionStep, oTable000, "address_address_id", "guid", true, "address.addressId"
                , ColumnKind.Plain, "Address unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_is_default", "boolean", true, "address.isDefault"
                , ColumnKind.Plain, "Wheter the address is the default.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_type", "string", true, "address.type", ColumnKind.Plain
                , "List of available address types.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_street", "string", true, "address.street", ColumnKind.Plain
                , "Name of the street.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_house_number", "string", true, "address.houseNumber"
                , ColumnKind.Plain, "NL-only - House number.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_house_number_addition", "string", true
                , "address.houseNumberAddition", ColumnKind.Plain, "NL-only - Additional house number information.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_postal_code", "string", true, "address.postalCode"
                , ColumnKind.Plain, "Postal code.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_city", "string", true, "address.city", ColumnKind.Plain
                , "City.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_state_province", "string", true
                , "address.stateProvince", ColumnKind.Plain, "State/province name.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_country_iso_code", "string", true
                , "address.countryISOCode", ColumnKind.Plain, "Two-letter ISO country code.", false);
        // Paths can go two levels deep: "address.period.year" reads year inside period inside
        // address, giving address_period_year. The same year and period pair under a period object
        // recurs in many tables below as period_year and period_period.
        AddField(globalState, executionOptions, executionStep, oTable000, "address_period_year", "int32", true, "address.period.year"
                , ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable000, "address_period_period", "int32", true, "address.period.period"
                , ColumnKind.Plain, "The period.", false);
        // ColumnKind.Timestamp is what separates this created-at value from ordinary datetime
        // columns. The type string "datetime" alone does not make a column a timestamp; start and
        // end dates elsewhere use "datetime" with ColumnKind.Plain.
        AddField(globalState, executionOptions, executionStep, oTable000, "address_created_at", "datetime", true, "address.createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // Companies uses ApiScope.PerDebtor with {debtorId} in its path, and its description says
        // it covers every consented debtor. Per that description, each company becomes a partition
        // of the connection; the "$companyId" columns of the PerCompany tables below describe
        // themselves as that partition. The key is the company id, not the company number, because
        // the description says a number is unique only within its debtor. Example: two debtors
        // that each have company number 1 give two rows with the same number and different company
        // ids.
        ODataObjectDefinition oTable001 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies", "Companies",
            "fenladex_nrs_companies", ApiScope.PerDebtor, "getCompaniesByDebtor", "/api/debtors/{debtorId}/companies", true, null, null, null,
            "company.info company.info.read",
            "The companies of every consented debtor; each company is a partition of the connection. The company number is unique within its debtor only.")
            { PrimaryKeyColumn = CompanyIdParameterName });

        // The column name comes from CompanyIdParameterName. The spec's PrimaryKeyColumn, the
        // company columns of later tables and the insert mappings of Employees and
        // EmployeeAbsences all use the same member, so the name stays in step in every place that
        // refers to it. The body path is the literal "companyId".
        AddField(globalState, executionOptions, executionStep, oTable001, CompanyIdParameterName, "guid", true, "companyId", ColumnKind.Plain
                , "Company unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable001, "number", "string", true, "number", ColumnKind.Plain
                , "Company number.", false);
        AddField(globalState, executionOptions, executionStep, oTable001, "name", "string", true, "name", ColumnKind.Plain
                , "Company name.", false);
        // Here debtor_id is read from the body ("debtorId") with the flag true. The per-debtor
        // tables below take it instead from the request path through "$debtorId".
        AddField(globalState, executionOptions, executionStep, oTable001, "debtor_id", "guid", true, "debtorId", ColumnKind.Plain
                , "Debtor unique identifier. Used to deal with resources as functions, departments, etc.", false);

        // DebtorDepartments is read per debtor from /api/debtors/{debtorId}/departments and keyed
        // on department_id. Each department's manager list stays in one JSON column in this table.
        // DebtorDepartmentManagers calls the same operation and unrolls that list into rows.
        ODataObjectDefinition oTable002 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "DebtorDepartments"
                , "fenladex_nrs_debtor_departments", ApiScope.PerDebtor, "getDepartmentsByDebtor", "/api/debtors/{debtorId}/departments", true
                , null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The departments of a debtor, shared by its companies.") { PrimaryKeyColumn = "department_id" });

        // "$debtorId" names the {debtorId} placeholder of the path, so the value is the debtor the
        // request was made for, not a property of the response. Like the other '$' columns bound
        // to a path, its flag is false. It is the table's only debtor column, so it is what ties
        // each department to a debtor once rows from several debtors sit together.
        AddField(globalState, executionOptions, executionStep, oTable002, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable002, "department_id", "guid", true, "departmentId", ColumnKind.Plain
                , "The department id.", false);
        AddField(globalState, executionOptions, executionStep, oTable002, "code", "int32", true, "code", ColumnKind.Plain
                , "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable002, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable002, "created_at", "datetime", true, "createdAt", ColumnKind.Timestamp
                , "The created at.", false);
        // ColumnKind.Json with type "string" keeps the whole nested "managers" value as JSON text.
        // One department therefore gives one row here, however many managers it has.
        AddField(globalState, executionOptions, executionStep, oTable002, "managers", "string", true, "managers", ColumnKind.Json
                , "The managers. As JSON.", false);

        // This spec has the same operation id and path as DebtorDepartments, but its eighth
        // argument is "managers", the array to unroll, so it yields one row per department and
        // manager. Example: a department with three managers gives three rows here and one row in
        // DebtorDepartments. No primary key is set on this spec.
        ODataObjectDefinition oTable003 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorDepartmentManagers", "fenladex_nrs_debtor_department_managers", ApiScope.PerDebtor, "getDepartmentsByDebtor",
            "/api/debtors/{debtorId}/departments", true, "managers", null, null, "employee.orgstructure employee.orgstructure.read",
            "The managers of each department of a debtor, one row per department and manager."));

        AddField(globalState, executionOptions, executionStep, oTable003, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        // A '^' path reads a property of the enclosing department, while a plain path such as
        // "managerId" reads the manager entry. As a result, department_id, code, description and
        // created_at repeat on each manager row of the same department.
        AddField(globalState, executionOptions, executionStep, oTable003, "department_id", "guid", true, "^departmentId", ColumnKind.Plain
                , "The department id.", false);
        AddField(globalState, executionOptions, executionStep, oTable003, "code", "int32", true, "^code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable003, "description", "string", true, "^description", ColumnKind.Plain
                , "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable003, "created_at", "datetime", true, "^createdAt", ColumnKind.Plain
                , "The created at.", false);
        // From here on the paths have no '^', so these columns come from each entry of the
        // unrolled managers array.
        AddField(globalState, executionOptions, executionStep, oTable003, "manager_id", "guid", true, "managerId", ColumnKind.Plain
                , "The manager id.", false);
        AddField(globalState, executionOptions, executionStep, oTable003, "first_name", "string", true, "firstName", ColumnKind.Plain
                , "The first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable003, "last_name", "string", true, "lastName", ColumnKind.Plain
                , "The last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable003, "email", "string", true, "email", ColumnKind.Plain, "The email.", false);

        // DebtorFunctions lists the job titles of each debtor, keyed on function_id. The path
        // hangs under the debtor, not under a company, because the description says its companies
        // share the functions. function_id is the value that EmployeeFunctions' insert mapping
        // sends as function_id.
        ODataObjectDefinition oTable004 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorFunctions", "fenladex_nrs_debtor_functions", ApiScope.PerDebtor, "getFunctionsByDebtor",
            "/api/debtors/{debtorId}/functions", true, null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The functions (job titles) of a debtor, shared by its companies.") { PrimaryKeyColumn = "function_id" });

        AddField(globalState, executionOptions, executionStep, oTable004, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable004, "function_id", "guid", true, "functionId", ColumnKind.Plain
                , "Function unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable004, "code", "int32", true, "code", ColumnKind.Plain
                , "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable004, "description", "string", true, "description", ColumnKind.Plain
                , "Function description.", false);

        // DebtorManagers is keyed on manager_id. Each manager carries nested department and
        // function objects, which are flattened with department_ and function_ prefixes.
        // DebtorAbsenceCaseManagers, CompanyContactPersons and the manager part of
        // EmployeeInfosByEmployee use the same column set. manager_id is the value that
        // EmployeeManagers' insert mapping sends.
        ODataObjectDefinition oTable005 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorManagers", "fenladex_nrs_debtor_managers", ApiScope.PerDebtor, "getManagersByDebtor", "/api/debtors/{debtorId}/managers",
            true, null, null, null, "employee.orgstructure employee.orgstructure.read", "The managers of a debtor.")
            { PrimaryKeyColumn = "manager_id" });

        AddField(globalState, executionOptions, executionStep, oTable005, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "manager_id", "guid", true, "managerId", ColumnKind.Plain
                , "Manager unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "number", "int32", true, "number", ColumnKind.Plain
                , "The manager's number.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "first_name", "string", true, "firstName", ColumnKind.Plain
                , "The manager's first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "last_name", "string", true, "lastName", ColumnKind.Plain
                , "The manager's last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "gender", "string", true, "gender", ColumnKind.Plain
                , "The manager's gender.", false);
        // department_department_id repeats the word because the path is "department.departmentId".
        // The parent gives the department_ prefix and the property gives its own snake case name,
        // department_id.
        AddField(globalState, executionOptions, executionStep, oTable005, "department_department_id", "guid", true
                , "department.departmentId", ColumnKind.Plain, "Department unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "department_code", "int32", true, "department.code", ColumnKind.Plain
                , "Department number that is set on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "department_description", "string", true
                , "department.description", ColumnKind.Plain, "Department description.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Plain, "Function unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "function_code", "int32", true, "function.code", ColumnKind.Plain
                , "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "function_description", "string", true, "function.description"
                , ColumnKind.Plain, "Function description.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "phone_number", "string", true, "phoneNumber", ColumnKind.Plain
                , "The manager's phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "cellphone", "string", true, "cellphone", ColumnKind.Plain
                , "The manager's cellphone.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "fax", "string", true, "fax", ColumnKind.Plain
                , "The manager's fax.", false);
        AddField(globalState, executionOptions, executionStep, oTable005, "email", "string", true, "email", ColumnKind.Plain
                , "The manager's email.", false);

        // DebtorManagerUserAccounts uses the operation GetManagersUserAccounts on a path ending in
        // /managers/useraccounts, separate from DebtorManagers, and it sets no key. The nested
        // userAccount object flattens with the user_account_ prefix. The columns match
        // EmployeeUserAccounts apart from the owner column.
        ODataObjectDefinition oTable006 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorManagerUserAccounts", "fenladex_nrs_debtor_manager_user_accounts", ApiScope.PerDebtor, "GetManagersUserAccounts",
            "/api/debtors/{debtorId}/managers/useraccounts", true, null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The user accounts of the managers of a debtor in Nmbrs."));

        AddField(globalState, executionOptions, executionStep, oTable006, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "manager_id", "guid", true, "managerId", ColumnKind.Plain
                , "The manager id.", false);
        // "userAccount.userAccountId" becomes user_account_user_account_id by the same prefix
        // rule; the doubled word comes from the JSON names.
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_user_account_id", "guid", true
                , "userAccount.userAccountId", ColumnKind.Plain, "The user account id.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_user_account_type", "string", true
                , "userAccount.userAccountType", ColumnKind.Plain, "The user account type.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_email", "string", true, "userAccount.email"
                , ColumnKind.Plain, "The email.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_name", "string", true, "userAccount.name", ColumnKind.Plain
                , "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_debtor_id", "guid", true, "userAccount.debtorId"
                , ColumnKind.Plain, "The debtor id.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_tenant_id", "guid", true, "userAccount.tenantId"
                , ColumnKind.Plain, "The tenant id.", false);
        AddField(globalState, executionOptions, executionStep, oTable006, "user_account_language", "string", true, "userAccount.language"
                , ColumnKind.Plain, "The language.", false);

        // DebtorTags sets no key. tag_number is typed "string" and read from "tagNumber". The
        // scope is debtor.info.read, as for DebtorInfos and DebtorAccountantContacts.
        ODataObjectDefinition oTable007 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors", "DebtorTags"
                , "fenladex_nrs_debtor_tags", ApiScope.PerDebtor, "getTagsByDebtor", "/api/debtors/{debtorId}/tags", true, null, null, null
                , "debtor.info.read", "The tags a debtor uses to mark companies."));

        AddField(globalState, executionOptions, executionStep, oTable007, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable007, "tag_number", "string", true, "tagNumber", ColumnKind.Plain
                , "The tag number.", false);
        AddField(globalState, executionOptions, executionStep, oTable007, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);

        // DebtorAbsenceCaseManagers has the same column layout as DebtorManagers, except that the
        // id is case_manager_id from "caseManagerId". That column name matches the write-only
        // case_manager_id column of EmployeeAbsences, whose insert mapping sends it under the same
        // name.
        ODataObjectDefinition oTable008 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorAbsenceCaseManagers", "fenladex_nrs_debtor_absence_case_managers", ApiScope.PerDebtor, "getAbsenceManagersByDebtor",
            "/api/debtors/{debtorId}/absencecasemanagers", true, null, null, null, "employee.orgstructure employee.orgstructure.read",
            "The case managers of absence of a debtor."));

        AddField(globalState, executionOptions, executionStep, oTable008, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "case_manager_id", "guid", true, "caseManagerId", ColumnKind.Plain
                , "Absence case manager unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "number", "int32", true, "number", ColumnKind.Plain
                , "The absence case manager's number.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "first_name", "string", true, "firstName", ColumnKind.Plain
                , "The absence case manager's first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "last_name", "string", true, "lastName", ColumnKind.Plain
                , "The absence case manager's last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "gender", "string", true, "gender", ColumnKind.Plain
                , "The absence case manager's gender.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "department_department_id", "guid", true
                , "department.departmentId", ColumnKind.Plain, "Department unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "department_code", "int32", true, "department.code", ColumnKind.Plain
                , "Department number that is set on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "department_description", "string", true
                , "department.description", ColumnKind.Plain, "Department description.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Plain, "Function unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "function_code", "int32", true, "function.code", ColumnKind.Plain
                , "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "function_description", "string", true, "function.description"
                , ColumnKind.Plain, "Function description.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "phone_number", "string", true, "phoneNumber", ColumnKind.Plain
                , "The absence case manager's phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "cellphone", "string", true, "cellphone", ColumnKind.Plain
                , "The absence case manager's cellphone.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "fax", "string", true, "fax", ColumnKind.Plain
                , "The absence case manager's fax.", false);
        AddField(globalState, executionOptions, executionStep, oTable008, "email", "string", true, "email", ColumnKind.Plain
                , "The absence case manager's email.", false);

        // DebtorAccountantContacts reads the singular path segment "accountantcontact" for each
        // debtor. It sets no key, and apart from debtor_id it has only name, phone and email.
        ODataObjectDefinition oTable009 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "DebtorAccountantContacts", "fenladex_nrs_debtor_accountant_contacts", ApiScope.PerDebtor, "getAccountantContactByDebtor",
            "/api/debtors/{debtorId}/accountantcontact", true, null, null, null, "debtor.info.read",
            "The contact persons of the accountant of a debtor."));

        AddField(globalState, executionOptions, executionStep, oTable009, "debtor_id", "guid", false, "$debtorId", ColumnKind.Plain
                , "The debtor the row belongs to.", false);
        AddField(globalState, executionOptions, executionStep, oTable009, "name", "string", true, "name", ColumnKind.Plain
                , "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable009, "phone_number", "string", true, "phoneNumber", ColumnKind.Plain
                , "The phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable009, "email", "string", true, "email", ColumnKind.Plain
                , "The email.", false);

        // This is the first ApiScope.Parameterized spec. Its ninth argument holds triples of
        // column, placeholder and type: column "year", placeholder "Year", type "int32". The path
        // placeholder is {Year} with a capital letter, so the triple ties the lower-case column to
        // that exact name. Nothing here is fanned out over debtors or companies; the group
        // "Debtors" only sorts the table, because the path has no {debtorId}.
        ODataObjectDefinition oTable010 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Debtors",
            "EndContractReasonsByYear", "fenladex_nrs_end_contract_reasons_by_year", ApiScope.Parameterized, "GetEndContractReasons",
            "/api/debtors/endcontractreasons/{Year}", true, null, [new("year", "Year", "int32")], null
            , "employee.employment employee.employment.read", "The reasons to end a contract that Nmbrs knows for a year."));

        // The path is "$Year", spelled like the placeholder and not like the column. The column
        // itself stays lower-case "year". The flag is false, as on the other '$' columns bound to
        // a path.
        AddField(globalState, executionOptions, executionStep, oTable010, "year", "int32", false, "$Year", ColumnKind.Plain, "Year.", false);
        AddField(globalState, executionOptions, executionStep, oTable010, "code", "int32", true, "code", ColumnKind.Plain, "The code.", false);
        // The code and reason pairs listed here have the same shape as the endContractReason
        // object that EmployeeEmployments flattens into end_contract_reason_code and
        // end_contract_reason_reason. The employments update mapping sends that code.
        AddField(globalState, executionOptions, executionStep, oTable010, "reason", "string", true, "reason", ColumnKind.Plain, "The reason.", false);

        // CurrentUser is Global and keyed on user_id; its description promises one row. The group
        // argument "Settings" only sorts the table. debtor_id is read from the body, not from a
        // path, since the path /api/user/info has no placeholder.
        ODataObjectDefinition oTable011 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings",
            "CurrentUser", "fenladex_nrs_current_user", ApiScope.Global, "getUserInfo", "/api/user/info", true, null, null, null
            , "user.info.read", "The user of the log-on: one row.") { PrimaryKeyColumn = "user_id" });

        AddField(globalState, executionOptions, executionStep, oTable011, "name", "string", true, "name", ColumnKind.Plain, "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable011, "email", "string", true, "email", ColumnKind.Plain, "The email.", false);
        AddField(globalState, executionOptions, executionStep, oTable011, "language", "string", true, "language", ColumnKind.Plain
                , "The language.", false);
        AddField(globalState, executionOptions, executionStep, oTable011, "debtor_id", "guid", true, "debtorId", ColumnKind.Plain
                , "The debtor id.", false);
        AddField(globalState, executionOptions, executionStep, oTable011, "user_id", "guid", true, "userId", ColumnKind.Plain, "The user id.", false);

        // Countries is Global and sets no key. The scope is employee.info, different from the
        // debtor and company scopes above. "codeISO" becomes code_iso: the acronym is lower-cased
        // as one word.
        ODataObjectDefinition oTable012 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings", "Countries"
                , "fenladex_nrs_countries", ApiScope.Global, "getCountryCodes", "/api/countries", true, null, null, null, "employee.info"
                , "The countries Nmbrs knows, with their codes."));

        AddField(globalState, executionOptions, executionStep, oTable012, "code_iso", "string", true, "codeISO", ColumnKind.Plain
                , "The code iso.", false);
        AddField(globalState, executionOptions, executionStep, oTable012, "country", "string", true, "country", ColumnKind.Plain
                , "The country.", false);
        AddField(globalState, executionOptions, executionStep, oTable012, "nationality", "string", true, "nationality", ColumnKind.Plain
                , "The nationality.", false);

        // SubscriptionInfoByName binds the column subscription_name to the {subscriptionName}
        // placeholder through a triple typed "string". Its value is supplied by whoever reads the
        // table and does not come from any partition.
        ODataObjectDefinition oTable013 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings",
            "SubscriptionInfoByName", "fenladex_nrs_subscription_info_by_name", ApiScope.Parameterized, "getSubscriptionInfo",
            "/api/subscription/{subscriptionName}/info", true, null, [new("subscription_name", "subscriptionName", "string")], null
            , "user.info.read", "The information of a subscription of Nmbrs by its name."));

        // "$subscriptionName" fills the column with the name the path was built from, so each row
        // carries the name that was asked for. The flag is false, as on other path-bound columns.
        AddField(globalState, executionOptions, executionStep, oTable013, "subscription_name", "string", false, "$subscriptionName"
                , ColumnKind.Plain, "Name of the subscription/add-on.", false);
        AddField(globalState, executionOptions, executionStep, oTable013, "user_id", "guid", true, "userId", ColumnKind.Plain, "The user id.", false);
        AddField(globalState, executionOptions, executionStep, oTable013, "status", "string", true, "status", ColumnKind.Plain, "The status.", false);
        // pricingTier is a nested object, flattened with the pricing_tier_ prefix into title,
        // description, item limit and a recommended flag.
        AddField(globalState, executionOptions, executionStep, oTable013, "pricing_tier_title", "string", true, "pricingTier.title"
                , ColumnKind.Plain, "The title.", false);
        AddField(globalState, executionOptions, executionStep, oTable013, "pricing_tier_description", "string", true
                , "pricingTier.description", ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable013, "pricing_tier_max_items_for_tier", "int32", true
                , "pricingTier.maxItemsForTier", ColumnKind.Plain, "The max items for tier.", false);
        AddField(globalState, executionOptions, executionStep, oTable013, "pricing_tier_is_recommended", "boolean", true
                , "pricingTier.isRecommended", ColumnKind.Plain, "The is recommended.", false);
        AddField(globalState, executionOptions, executionStep, oTable013, "item_name", "string", true, "itemName", ColumnKind.Plain
                , "The item name.", false);

        // SalaryTableVersionsBySalaryTable takes salary_table_id through a triple typed "string"
        // and puts it into /api/salarytable/{salaryTableId}. Each version has a version_id.
        // SalaryTableStepsByVersion takes such a version id as its guid parameter
        // salary_table_version_id.
        ODataObjectDefinition oTable014 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Settings",
            "SalaryTableVersionsBySalaryTable", "fenladex_nrs_salary_table_versions_by_salary_table", ApiScope.Parameterized
                , "getSalaryTableVersions", "/api/salarytable/{salaryTableId}", true, null, [new("salary_table_id", "salaryTableId"
                    , "string")], null, "company.payrollsettings.read", "The versions of a salary table."));

        // "$salaryTableId" returns the id the request was made with. The response entries carry
        // only version data, so this column is what tells versions of different tables apart.
        AddField(globalState, executionOptions, executionStep, oTable014, "salary_table_id", "string", false, "$salaryTableId"
                , ColumnKind.Plain, "Salary table to be retrieved.", false);
        AddField(globalState, executionOptions, executionStep, oTable014, "version_id", "guid", true, "versionId", ColumnKind.Plain
                , "The version id.", false);
        AddField(globalState, executionOptions, executionStep, oTable014, "version", "int32", true, "version", ColumnKind.Plain
                , "The version.", false);
        AddField(globalState, executionOptions, executionStep, oTable014, "year", "int32", true, "year", ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable014, "month", "int32", true, "month", ColumnKind.Plain, "The month.", false);

        // CompanyCurrentPeriods is the first ApiScope.PerCompany spec. {companyId} in the path is
        // filled once for each company partition. The key is the company id alone, because each
        // company has exactly one current period. Per its description, this is the year and period
        // that a payroll read without a year answers, which is what the "$year" and "$period"
        // columns below mean when they are empty.
        ODataObjectDefinition oTable015 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyCurrentPeriods", "fenladex_nrs_company_current_periods", ApiScope.PerCompany, "getCurrentPeriod"
                , "/api/companies/{companyId}/period", true, null, null, null, "company.info company.info.read"
                , "The current payroll period of each company: the year and period a payroll read without a year answers.")
            { PrimaryKeyColumn = CompanyIdParameterName });

        // "$companyId" fills the column with the id of the partition the request was made for; the
        // flag is false and no body property is read. The same first column recurs in the company
        // and employee tables below, and it is what CompanyIdParameterName names in their keys and
        // mappings.
        AddField(globalState, executionOptions, executionStep, oTable015, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable015, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable015, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        // period_type is kept as the text the service answers; its description gives month, 1-week
        // and 4-week as the values. A period number has to be read against this type, because a
        // period does not mean the same length of time under each.
        AddField(globalState, executionOptions, executionStep, oTable015, "period_type", "string", true, "periodType", ColumnKind.Plain
                , "Period type of a company, which can be: month, 1-week or 4-week.", false);
        AddField(globalState, executionOptions, executionStep, oTable015, "display_period", "string", true, "displayPeriod", ColumnKind.Plain
                , "Concatenated period information that is show on the Nmbrs webapp, useful for partners to display on their side.", false);

        // CompanyPayrollWorkflowPeriods unrolls "periods" and can send year and period as query
        // names. The key is [company id, year, period] because the same year and period occur in
        // every company. Example: two companies both at period 3 of the same year give two rows
        // whose keys differ only by company id.
        ODataObjectDefinition oTable016 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyPayrollWorkflowPeriods", "fenladex_nrs_company_payroll_workflow_periods", ApiScope.PerCompany
                , "getPayrollWorkflow", "/api/companies/{companyId}/payrollworkflow", true, "periods", null, ["year", "period"],
            "company.payrollsettings.read", "The payroll workflow of each company, one row per period.")
            { PrimaryKeyColumns = [CompanyIdParameterName, "year", "period"] });

        AddField(globalState, executionOptions, executionStep, oTable016, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "^year" reads year from the enclosing workflow object, while "period" reads each
        // unrolled entry. All period rows of one company's answer therefore share one year value.
        AddField(globalState, executionOptions, executionStep, oTable016, "year", "int32", true, "^year", ColumnKind.Plain
                , "Year the workflow applies to.", false);
        AddField(globalState, executionOptions, executionStep, oTable016, "period", "int32", true, "period", ColumnKind.Plain
                , "Period number within the year.", false);
        // tracks stays as JSON text, one value per period row; nothing here unrolls it further.
        AddField(globalState, executionOptions, executionStep, oTable016, "tracks", "string", true, "tracks", ColumnKind.Json
                , "Tracks that make up the payroll workflow for this period. As JSON.", false);

        // CompanySvwSettings may send period, year and createdFrom as query names, and is keyed on
        // svw_settings_id. The descriptions of the year and period columns below are the only
        // place that explains what year and period mean here.
        ODataObjectDefinition oTable017 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanySvwSettings", "fenladex_nrs_company_svw_settings", ApiScope.PerCompany, "getCompanySVWSettings",
            "/api/companies/{companyId}/svwsettings", true, null, null, ["period", "year", "createdFrom"]
            , "company.payrollsettings.read", "The settings of the Dutch employee insurances (SVW) of each company.")
            { PrimaryKeyColumn = "svw_settings_id" });

        AddField(globalState, executionOptions, executionStep, oTable017, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "SVWSettingsId" becomes svw_settings_id: the leading acronym is lower-cased as one word.
        // Keep to that when adding fields, so names stay predictable.
        AddField(globalState, executionOptions, executionStep, oTable017, "svw_settings_id", "guid", true, "SVWSettingsId", ColumnKind.Plain
                , "The svw settings id.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "own_risk_dif_wga", "boolean", true, "ownRiskDifWGA"
                , ColumnKind.Plain, "The own risk dif wga.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "own_risk_health_care", "boolean", true, "ownRiskHealthCare"
                , ColumnKind.Plain, "The own risk health care.", false);
        // Short JSON names such as "AOF" become one-word column names ("aof") with no split.
        AddField(globalState, executionOptions, executionStep, oTable017, "aof", "string", true, "AOF", ColumnKind.Plain, "The aof.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "diff_wga_wn", "decimal", true, "diffWGAWn", ColumnKind.Plain
                , "The diff wga wn.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "diff_wga_wg", "decimal", true, "diffWGAWg", ColumnKind.Plain
                , "The diff wga wg.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "zw_wg", "decimal", true, "zwWg", ColumnKind.Plain, "The zw wg.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "sector_sector_code", "string", true, "sector.sectorCode"
                , ColumnKind.Plain, "The sector code.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "sector_description", "string", true, "sector.description"
                , ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "cao_cao_code", "string", true, "CAO.CAOCode", ColumnKind.Plain
                , "The cao code.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "cao_description", "string", true, "CAO.description"
                , ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        // Unlike path-bound '$' columns, this "$year" has the flag true: year is one of the spec's
        // query names, not a path placeholder. Per its description, the column echoes the year a
        // filter on it asked for, and it is empty when the service answered the current period.
        // The "$period" column below works the same way.
        AddField(globalState, executionOptions, executionStep, oTable017, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable017, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // CompanyHourCodes is keyed on [company id, code]. Hour codes are integers that can repeat
        // in every company, so code alone is not unique across the connection. Example: code 1
        // defined in two companies gives two rows whose keys differ by company id.
        ODataObjectDefinition oTable18 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyHourCodes", "fenladex_nrs_company_hour_codes", ApiScope.PerCompany, "getHourCodesByCompany",
            "/api/companies/{companyId}/hourcodes", true, null, null, null, "company.payrollsettings.read",
            "The hour codes of each company, which hour components refer to.")
            { PrimaryKeyColumns = [CompanyIdParameterName, "code"] });

        AddField(globalState, executionOptions, executionStep, oTable18, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable18, "code", "int32", true, "code", ColumnKind.Plain, "Description of the hour code.", false);
        AddField(globalState, executionOptions, executionStep, oTable18, "description", "string", true, "description", ColumnKind.Plain, "Hour code description.", false);

        // CompanyExtraFieldSettings uses the operation id "getextrafieldSettings" exactly as
        // written. It is keyed on extra_field_id, which EmployeeExtraFieldValues also carries as
        // extra_field_extra_field_id.
        ODataObjectDefinition oTable19 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyExtraFieldSettings", "fenladex_nrs_company_extra_field_settings", ApiScope.PerCompany, "getextrafieldSettings"
                , "/api/companies/{companyId}/extrafieldSettings", true, null, null, null, "company.info company.info.read"
                , "The extra fields each company defines for its employees.") { PrimaryKeyColumn = "extra_field_id" });

        AddField(globalState, executionOptions, executionStep, oTable19, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable19, "extra_field_id", "guid", true, "extraFieldId", ColumnKind.Plain
                , "The extra field id.", false);
        AddField(globalState, executionOptions, executionStep, oTable19, "name", "string", true, "name", ColumnKind.Plain, "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable19, "extra_field_type", "string", true, "extraFieldType", ColumnKind.Plain
                , "The extra field type.", false);

        // CompanyCostCenters is keyed on cost_center_id, and code is a string. The same id appears
        // as cost_center_id in the employee wage and hour component tables and in their insert and
        // update mappings.
        ODataObjectDefinition oTable20 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyCostCenters", "fenladex_nrs_company_cost_centers", ApiScope.PerCompany, "getCompanyCostCenters",
            "/api/companies/{companyId}/costCenters", true, null, null, null, "company.payrollsettings.read",
            "The cost centres of each company.") { PrimaryKeyColumn = "cost_center_id" });

        AddField(globalState, executionOptions, executionStep, oTable20, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable20, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", false);
        AddField(globalState, executionOptions, executionStep, oTable20, "code", "string", true, "code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable20, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);

        // CompanyCostUnits mirrors CompanyCostCenters, with cost_unit_id as its key. Those ids are
        // what the cost_unit_id columns of the component tables hold.
        ODataObjectDefinition oTable21 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "CompanyCostUnits", "fenladex_nrs_company_cost_units", ApiScope.PerCompany, "getCompanyCostUnits",
            "/api/companies/{companyId}/costUnits", true, null, null, null, "company.payrollsettings.read", "The cost units of each company.")
            { PrimaryKeyColumn = "cost_unit_id" });

        AddField(globalState, executionOptions, executionStep, oTable21, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable21, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", false);
        AddField(globalState, executionOptions, executionStep, oTable21, "code", "string", true, "code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable21, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);

        // CompanySchedules can send year and period as query names and sets no key. Each schedule
        // carries a nested hours object with two weeks of days, flattened below into fourteen
        // decimal columns.
        ODataObjectDefinition oTable22 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanySchedules", "fenladex_nrs_company_schedules", ApiScope.PerCompany, "getCompanySchedules"
                , "/api/companies/{companyId}/schedules", true, null, null, ["year", "period"], "company.payrollsettings.read",
            "The work schedules of each company."));

        AddField(globalState, executionOptions, executionStep, oTable22, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "schedule_number", "int32", true, "scheduleNumber", ColumnKind.Plain
                , "The schedule number.", false);
        // scheduleCalcMethod is a nested object. The names double again
        // (schedule_calc_method_calc_method) because the JSON property and its parent share a
        // word.
        AddField(globalState, executionOptions, executionStep, oTable22, "schedule_calc_method_calc_method", "int32", true
                , "scheduleCalcMethod.calcMethod", ColumnKind.Plain, "The calc method.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "schedule_calc_method_calc_method_description", "string", true
                , "scheduleCalcMethod.calcMethodDescription", ColumnKind.Plain, "The calc method description.", false);
        // Each "hours.<day>" path reads one decimal from the nested hours object. Monday to Sunday
        // cover the first week.
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_monday", "decimal", true, "hours.monday", ColumnKind.Plain
                , "The monday.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_tuesday", "decimal", true, "hours.tuesday", ColumnKind.Plain
                , "The tuesday.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_wednesday", "decimal", true, "hours.wednesday", ColumnKind.Plain
                , "The wednesday.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_thursday", "decimal", true, "hours.thursday", ColumnKind.Plain
                , "The thursday.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_friday", "decimal", true, "hours.friday", ColumnKind.Plain
                , "The friday.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_saturday", "decimal", true, "hours.saturday", ColumnKind.Plain
                , "The saturday.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_sunday", "decimal", true, "hours.sunday", ColumnKind.Plain
                , "The sunday.", false);
        // The second week's days carry a "2" suffix in the JSON ("monday2"), and the columns keep
        // it. hours_monday2 is therefore the second week's Monday, not a second Monday value for
        // the same week.
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_monday2", "decimal", true, "hours.monday2", ColumnKind.Plain
                , "The monday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_tuesday2", "decimal", true, "hours.tuesday2", ColumnKind.Plain
                , "The tuesday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_wednesday2", "decimal", true, "hours.wednesday2", ColumnKind.Plain
                , "The wednesday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_thursday2", "decimal", true, "hours.thursday2", ColumnKind.Plain
                , "The thursday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_friday2", "decimal", true, "hours.friday2", ColumnKind.Plain
                , "The friday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_saturday2", "decimal", true, "hours.saturday2", ColumnKind.Plain
                , "The saturday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "hours_sunday2", "decimal", true, "hours.sunday2", ColumnKind.Plain
                , "The sunday2.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        // year and period are echoed from the query through '$', as in CompanySvwSettings. They
        // describe what was asked for, not a field of each schedule.
        AddField(globalState, executionOptions, executionStep, oTable22, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable22, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // CompanyLeaveGroups is keyed on leave_group_id. That id is what EmployeeLeaveRequests and
        // EmployeeLeaveBalances hold in their leave_group_id columns; the leave request insert
        // mapping sends it.
        ODataObjectDefinition oTable23 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyLeaveGroups", "fenladex_nrs_company_leave_groups", ApiScope.PerCompany, "getCompanyLeaveGroups"
                , "/api/companies/{companyId}/leaveGroups", true, null, null, null, "company.leave.read"
                , "The leave groups of each company.") { PrimaryKeyColumn = "leave_group_id" });

        AddField(globalState, executionOptions, executionStep, oTable23, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable23, "leave_group_id", "guid", true, "leaveGroupId",
            ColumnKind.Plain
                , "The leave group id.", false);
        AddField(globalState, executionOptions, executionStep, oTable23, "group", "string", true, "group", ColumnKind.Plain
                , "The group.", false);
        AddField(globalState, executionOptions, executionStep, oTable23, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);

        // CompanyDefaultTemplates lists the templates a company has, with no key set.
        // default_employee_template_id is the kind of value the write-only
        // default_employee_template column of Employees sends on insert.
        ODataObjectDefinition oTable24 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyDefaultTemplates", "fenladex_nrs_company_default_templates", ApiScope.PerCompany, "getDefaultTemplates"
                , "/api/companies/{companyId}/defaultTemplates", true, null, null, null, "employee.info"
                , "The default templates of new employees of each company."));

        AddField(globalState, executionOptions, executionStep, oTable24, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable24, "default_employee_template_id", "guid", true
                , "defaultEmployeeTemplateId", ColumnKind.Plain, "The default employee template id.", false);
        AddField(globalState, executionOptions, executionStep, oTable24, "description", "string", true, "description", ColumnKind.Plain
                , "Description of the default employee template.", false);

        // CompanyAddresses is keyed on address_id. The address properties sit at the top level of
        // each entry here, so the columns have no address_ prefix, unlike the nested address in
        // DebtorInfos.
        ODataObjectDefinition oTable25 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyAddresses", "fenladex_nrs_company_addresses", ApiScope.PerCompany, "getCompanyAddresses"
                , "/api/companies/{companyId}/addresses", true, null, null, null, "company.info company.info.read"
                , "The addresses of each company.") { PrimaryKeyColumn = "address_id" });

        AddField(globalState, executionOptions, executionStep, oTable25, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "address_id", "guid", true, "addressId", ColumnKind.Plain
                , "Address unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "is_default", "boolean", true, "isDefault", ColumnKind.Plain
                , "Wheter the address is select as the default address.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "street", "string", true, "street", ColumnKind.Plain
                , "Name of the street.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "house_number", "string", true, "houseNumber", ColumnKind.Plain
                , "House number.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "house_number_addition", "string", true
                , "houseNumberAddition", ColumnKind.Plain, "Additional house number information.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "postal_code", "string", true, "postalCode", ColumnKind.Plain
                , "Postal code.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "city", "string", true, "city", ColumnKind.Plain, "City.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "state_province", "string", true, "stateProvince"
                , ColumnKind.Plain, "State/province name.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "country_iso_code", "string", true, "countryISOCode"
                , ColumnKind.Plain, "Two-letter ISO country code.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);
        AddField(globalState, executionOptions, executionStep, oTable25, "type", "string", true, "type", ColumnKind.Plain
                , "List of available company address types.", false);

        // CompanySalaryTables sets no key. Each row names a table by salary_table_id, code and
        // name, with the period and creation time it carries.
        ODataObjectDefinition oTable26 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanySalaryTables", "fenladex_nrs_company_salary_tables", ApiScope.PerCompany, "getCompanySalaryTables"
                , "/api/companies/{companyId}/salarytables", true, null, null, null, "company.payrollsettings.read"
                , "The salary tables each company uses."));

        AddField(globalState, executionOptions, executionStep, oTable26, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // salary_table_id here is a guid. The employee salary table holds such ids as
        // salary_table_table_id and sends them as salary_table_id on insert.
        AddField(globalState, executionOptions, executionStep, oTable26, "salary_table_id", "guid", true, "salaryTableId", ColumnKind.Plain
                , "The salary table id.", false);
        AddField(globalState, executionOptions, executionStep, oTable26, "table_code", "int32", true, "tableCode", ColumnKind.Plain
                , "The table code.", false);
        AddField(globalState, executionOptions, executionStep, oTable26, "table_name", "string", true, "tableName", ColumnKind.Plain
                , "The table name.", false);
        AddField(globalState, executionOptions, executionStep, oTable26, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable26, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable26, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);

        // SalaryTableStepsByVersion is Parameterized, but its path holds both {companyId} and
        // {salaryTableVersionId}. Only the version is declared as a parameter triple; the company
        // column below is a "$companyId" column like those of the PerCompany tables. The eighth
        // argument "steps" unrolls the step list, so a version yields one row per step.
        ODataObjectDefinition oTable27 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies",
            "SalaryTableStepsByVersion", "fenladex_nrs_salary_table_steps_by_version", ApiScope.Parameterized, "getSalaryTableContent",
            "/api/companies/{companyId}/salarytable/{salaryTableVersionId}/content", true, "steps", [new("salary_table_version_id",
                        "salaryTableVersionId"
                        , "guid")], null, "company.payrollsettings.read"
                , "The scales and steps of a version of a salary table, one row per step."));

        // The company id is not among the declared parameters, yet it fills the {companyId}
        // placeholder by name, the same way as on partitioned tables.
        AddField(globalState, executionOptions, executionStep, oTable27, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "$salaryTableVersionId" is bound to the parameter triple typed "guid". Each row echoes
        // the version it was read for, since the step entries do not carry it.
        AddField(globalState, executionOptions, executionStep, oTable27, "salary_table_version_id", "guid", false, "$salaryTableVersionId"
                , ColumnKind.Plain, "Unique identifier of the salary table version whose scales, steps, and wage amounts are returned.", false);
        // The '^' scale columns come from the object that encloses the steps array. Every step row
        // of one scale therefore repeats its scale id, code and description.
        AddField(globalState, executionOptions, executionStep, oTable27, "scale_id", "guid", true, "^scaleId", ColumnKind.Plain
                , "Unique identifier of this salary scale within the salary table version.", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "scale_code", "string", true, "^scaleCode", ColumnKind.Plain
                , "Code identifying the salary scale (e.g. \"C 1\", \"C 2\").", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "scale_description", "string", true, "^scaleDescription", ColumnKind.Plain
                , "Display name of the salary scale (e.g. \"Personeel commercie Schaal 1\").", false);
        // step_id and the columns after it come from the unrolled step entry itself; together with
        // scale_id they locate one cell of the salary table.
        AddField(globalState, executionOptions, executionStep, oTable27, "step_id", "guid", true, "stepId", ColumnKind.Plain
                , "Unique identifier of this step within the salary table version scale.", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "step_code", "string", true, "stepCode", ColumnKind.Plain
                , "Code identifying the step within the scale, typically based on age or years of service (e.g. \"16j\", \"0\", \"3\").", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "step_description", "string", true, "stepDescription", ColumnKind.Plain
                , "Human-readable label for the step code (e.g. \"16 jaar\", \"0 functiejaren\", \"3 functiejaren\").", false);
        // There are four amounts per step, one for each pay frequency. Per their descriptions, any
        // of them may be null when it does not apply, so a step can have a monthly amount and no
        // hourly one.
        AddField(globalState, executionOptions, executionStep, oTable27, "amount_month", "decimal", true, "amountMonth", ColumnKind.Plain
                , "Gross wage amount per calendar month in the company's currency. Returns null if not applicable.", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "amount_four_weeks", "decimal", true, "amountFourWeeks", ColumnKind.Plain
                , "Gross wage amount per four-week period in the company's currency. Returns null if not applicable.", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "amount_week", "decimal", true, "amountWeek", ColumnKind.Plain
                , "Gross wage amount per week in the company's currency. Returns null if not applicable.", false);
        AddField(globalState, executionOptions, executionStep, oTable27, "amount_hour", "decimal", true, "amountHour", ColumnKind.Plain
                , "Gross wage amount per hour in the company's currency. Returns null if not applicable.", false);

        // CompanyContactPersons sets no key. Each contact carries nested department and function
        // objects flattened with the usual prefixes, plus its own is_default flag.
        ODataObjectDefinition oTable28 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyContactPersons", "fenladex_nrs_company_contact_persons", ApiScope.PerCompany, "getCompanyContactPersons"
                , "/api/companies/{companyId}/contactpersons", true, null, null, null, "company.info company.info.read"
                , "The contact persons of each company."));

        AddField(globalState, executionOptions, executionStep, oTable28, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "email", "string", true, "email", ColumnKind.Plain, "The email.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "name", "string", true, "name", ColumnKind.Plain, "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "gender", "string", true, "gender", ColumnKind.Plain
                , "Gender of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "department_department_id", "guid", true, "department.departmentId"
                , ColumnKind.Plain, "Department unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "department_code", "int32", true, "department.code"
                , ColumnKind.Plain, "Department number that is set on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "department_description", "string", true
                , "department.description", ColumnKind.Plain, "Department description.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Plain, "Function unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "function_code", "int32", true, "function.code"
                , ColumnKind.Plain, "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "function_description", "string", true, "function.description"
                , ColumnKind.Plain, "Function description.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "phone_number", "string", true, "phoneNumber"
                , ColumnKind.Plain, "The phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "mobile_phone_number", "string", true
                , "mobilePhoneNumber", ColumnKind.Plain, "The mobile phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable28, "is_default", "boolean", true, "isDefault"
                , ColumnKind.Plain, "The is default.", false);

        // CompanyBankAccounts sets no key. "IBAN" and "BIC" become iban and bic by lower-casing
        // the acronyms.
        ODataObjectDefinition oTable29 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Companies"
                , "CompanyBankAccounts", "fenladex_nrs_company_bank_accounts", ApiScope.PerCompany, "getCompanyBankAccounts"
                , "/api/companies/{companyId}/bankaccounts", true, null, null, null, "company.info company.info.read"
                , "The bank accounts of each company. Personal data of the company."));

        AddField(globalState, executionOptions, executionStep, oTable29, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "bank_account_number", "string", true, "bankAccountNumber"
                , ColumnKind.Plain, "The bank account number.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "iban", "string", true, "IBAN", ColumnKind.Plain, "The iban.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "bic", "string", true, "BIC", ColumnKind.Plain, "The bic.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "bank_name", "string", true, "bankName", ColumnKind.Plain
                , "The bank name.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable29, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);

        // CompanyWageModels falls under the group "Payroll" although its path is per company. It
        // is keyed on id, can send period and year as query names, and keeps the wage code list as
        // one JSON column.
        ODataObjectDefinition oTable30 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyWageModels", "fenladex_nrs_company_wage_models", ApiScope.PerCompany, "GetCompanyWageModels"
                , "/api/companies/{companyId}/wagemodels", true, null, null, ["period", "year"]
                , "company.payrollsettings.read"
                , "The wage models of each company for the period asked, by default the current one.") { PrimaryKeyColumn = "id" });

        AddField(globalState, executionOptions, executionStep, oTable30, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable30, "id", "guid", true, "id", ColumnKind.Plain, "The id.", false);
        AddField(globalState, executionOptions, executionStep, oTable30, "number", "int32", true, "number", ColumnKind.Plain, "The number.", false);
        AddField(globalState, executionOptions, executionStep, oTable30, "name", "string", true, "name", ColumnKind.Plain, "The name.", false);
        // wage_codes holds the whole list as JSON text. CompanyWageModelWageCodes calls the same
        // operation and unrolls that list into rows.
        AddField(globalState, executionOptions, executionStep, oTable30, "wage_codes", "string", true, "wageCodes", ColumnKind.Json
                , "The wage codes. As JSON.", false);
        // year and period are echoed from the query; per the spec description, without a filter
        // they are empty and the answer is the current period.
        AddField(globalState, executionOptions, executionStep, oTable30, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable30, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // CompanyWageModelWageCodes unrolls "wageCodes" from GetCompanyWageModels and is keyed on
        // [id, wage_code_id]. Example: a model with four wage codes gives four rows sharing one
        // id, each pair unique. The company id is not part of this key.
        ODataObjectDefinition oTable31 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyWageModelWageCodes", "fenladex_nrs_company_wage_model_wage_codes", ApiScope.PerCompany, "GetCompanyWageModels"
                , "/api/companies/{companyId}/wagemodels", true, "wageCodes", null, ["period", "year"]
                , "company.payrollsettings.read"
                , "The wage codes of each wage model of each company, one row per wage model and wage code.")
            { PrimaryKeyColumns = ["id", "wage_code_id"] });

        AddField(globalState, executionOptions, executionStep, oTable31, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // The '^' columns id, number and name come from the enclosing wage model, so they repeat
        // on each of its wage code rows.
        AddField(globalState, executionOptions, executionStep, oTable31, "id", "guid", true, "^id", ColumnKind.Plain, "The id.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "number", "int32", true, "^number", ColumnKind.Plain, "The number.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "name", "string", true, "^name", ColumnKind.Plain, "The name.", false);
        // wage_code_id and the columns after it come from each unrolled wage code entry.
        AddField(globalState, executionOptions, executionStep, oTable31, "wage_code_id", "guid", true, "wageCodeId", ColumnKind.Plain
                , "The wage code id.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "code", "int32", true, "code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "continuity_type", "string", true, "continuityType", ColumnKind.Plain
                , "The continuity type.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable31, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // CompanyVariableWageComponents is keyed on variable_wage_component_id. Its query names
        // are createdFrom and year only, so the table echoes a year column and no period column.
        ODataObjectDefinition oTable32 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyVariableWageComponents", "fenladex_nrs_company_variable_wage_components", ApiScope.PerCompany,
            "getVariableCompanyWageComponentsByCompany", "/api/companies/{companyId}/variablewagecomponents", true, null, null,
            ["createdFrom", "year"], "company.payrollsettings.read",
            "The variable wage components set on each company for the period asked, by default the current one.")
            { PrimaryKeyColumn = "variable_wage_component_id" });

        AddField(globalState, executionOptions, executionStep, oTable32, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable32, "variable_wage_component_id", "guid", true
                , "variableWageComponentId", ColumnKind.Plain, "The variable wage component id.", false);
        AddField(globalState, executionOptions, executionStep, oTable32, "code", "int32", true, "code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable32, "value", "decimal", true, "value", ColumnKind.Plain, "The value.", false);
        AddField(globalState, executionOptions, executionStep, oTable32, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable32, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable32, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        // Only "$year" is declared here. period is not among this spec's query names, so no period
        // column echoes it; the component's own period lies in period_year and period_period.
        AddField(globalState, executionOptions, executionStep, oTable32, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // CompanyFixedWageComponents sets no key. It may send createdFrom, year and period, and
        // each component spans a start and an end period.
        ODataObjectDefinition oTable33 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyFixedWageComponents", "fenladex_nrs_company_fixed_wage_components", ApiScope.PerCompany,
            "getFixedCompanyWageComponentsByCompany", "/api/companies/{companyId}/fixedwagecomponents", true, null, null,
            ["createdFrom", "year", "period"], "company.payrollsettings.read",
            "The fixed wage components set on each company for the period asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable33, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "fixed_wage_component_id", "guid", true, "fixedWageComponentId"
                , ColumnKind.Plain, "The fixed wage component id.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "code", "int32", true, "code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "value", "decimal", true, "value", ColumnKind.Plain, "The value.", false);
        // startPeriod and endPeriod are nested objects, each flattened into a year and a period
        // column. A component applies from start_period_* until end_period_*.
        AddField(globalState, executionOptions, executionStep, oTable33, "start_period_year", "int32", true, "startPeriod.year"
                , ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "start_period_period", "int32", true, "startPeriod.period"
                , ColumnKind.Plain, "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "end_period_year", "int32", true, "endPeriod.year"
                , ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "end_period_period", "int32", true, "endPeriod.period"
                , ColumnKind.Plain, "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable33, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // Employees is read per company, keyed on the employee id, and may send employeeType,
        // employeeId and createdFrom. InsertAction and UpdateAction are ActionSpecs: an operation
        // id and pairs of column and parameter name. The insert, createEmployee, passes the
        // company id and drops the employee_basic_info_ prefix in the parameter names. The update,
        // UpdateEmployeePersonalInfo, passes the employee id instead of the company id.
        ODataObjectDefinition oTable34 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees", "Employees"
                , "fenladex_nrs_employees", ApiScope.PerCompany, "getEmployeesByCompany", "/api/companies/{companyId}/employees", true
                , null, null, ["employeeType", "employeeId", "createdFrom"], "employee.info employee.info.read"
                , "The employees of each company, with their basic information as of the current period.")
            {
                PrimaryKeyColumn = EmployeeIdParameterName,
                InsertAction = new ActionSpec("createEmployee", [new(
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
                UpdateAction = new ActionSpec("UpdateEmployeePersonalInfo", [new(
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

        // The last flag is true here, unlike the other "$companyId" columns, because the insert
        // mapping lists this column: a new employee needs the company to be created in. The update
        // mapping does not list it.
        AddField(globalState, executionOptions, executionStep, oTable34, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", true);
        // The insert mapping omits the employee id, since a new employee has none yet. The update
        // mapping lists it first to choose the employee to change, so an update needs this column
        // filled.
        AddField(globalState, executionOptions, executionStep, oTable34, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "Employee unique identifier.", true);
        // employee_basic_info_employee_number is an int32 that the description calls user-defined
        // and not unique, which is why the key is the employee id and not this number.
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_employee_number", "int32", true
                , "employeeBasicInfo.employeeNumber", ColumnKind.Plain, "The employee number. Defined by the user, not unique.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_first_name", "string", true
                , "employeeBasicInfo.firstName", ColumnKind.Plain, "The employee's first name.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_first_name_in_full", "string", true
                , "employeeBasicInfo.firstNameInFull", ColumnKind.Plain, "First name In full.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_prefix", "string", true
                , "employeeBasicInfo.prefix", ColumnKind.Plain, "NL-only. The employee's prefix of the surname.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_initials", "string", true
                , "employeeBasicInfo.initials", ColumnKind.Plain, "The initials.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_last_name", "string", true
                , "employeeBasicInfo.lastName", ColumnKind.Plain, "The employee's last name.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "employee_basic_info_employee_type", "string", true
                , "employeeBasicInfo.employeeType", ColumnKind.Plain, "Type of the employee.", true);
        // A '!' path with ColumnKind.WriteOnly is never read from the response; per the
        // description it is empty when read. It exists so that an insert or update row can carry a
        // birth date, which the employee listing does not return. The path after '!' equals the
        // column name. The type is "date", not "datetime".
        AddField(globalState, executionOptions, executionStep, oTable34, "birth_date", "date", true, "!birth_date"
                , ColumnKind.WriteOnly, "Personal data. The employee birth date. Only used on an insert or update; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "birth_country_code_iso", "string", true
                , "!birth_country_code_iso", ColumnKind.WriteOnly, "The birth country to be inserted in the format ISO code. Only used on an insert or update; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "nationality_code_iso", "string", true
                , "!nationality_code_iso", ColumnKind.WriteOnly, "The nationality to be inserted in the format ISO code. Only used on an insert or update; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "gender", "string", true, "!gender"
                , ColumnKind.WriteOnly, "Gender of the employee. Only used on an insert or update; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "private_email", "string", true, "!private_email"
                , ColumnKind.WriteOnly, "Personal data. The employee private email. Only used on an insert or update; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "business_email", "string", true, "!business_email"
                , ColumnKind.WriteOnly, "The employee business email. Only used on an insert or update; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable34, "private_mobile_phone", "string", true
                , "!private_mobile_phone", ColumnKind.WriteOnly, "Personal data. The employee private mobile phone. Only used on an insert or update; empty when read.", true);
        // in_service_date appears only in the insert mapping. Updating it has no effect through
        // UpdateEmployeePersonalInfo, which lists no such parameter.
        AddField(globalState, executionOptions, executionStep, oTable34, "in_service_date", "date", true, "!in_service_date"
                , ColumnKind.WriteOnly, "The in service date. Only used on an insert or update; empty when read.", true);
        // default_employee_template is also insert-only. Its value is a template id of the kind
        // CompanyDefaultTemplates lists, and per its description it is meant for employees of the
        // payroll type.
        AddField(globalState, executionOptions, executionStep, oTable34, "default_employee_template", "guid", true
                , "!default_employee_template", ColumnKind.WriteOnly, "Default employee template unique identifier to be only used for employee's of type Payrol. Only used on an insert or update; empty when read.", true);

        // EmployeePersonalInfos unrolls "info", giving one row per recorded change for each
        // employee, and is keyed on personal_info_id. Its InsertAction is
        // UpdateEmployeePersonalInfo, the same operation the Employees table uses for updates.
        // Because this table holds the change history, adding a row is how a new change is sent.
        // period_year and period_period go out as year and period.
        ODataObjectDefinition oTable35 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeePersonalInfos", "fenladex_nrs_employee_personal_infos", ApiScope.PerCompany, "getEmployeePersonalInfoByCompany",
            "/api/companies/{companyId}/employees/personalinfo", true, "info", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read",
            "The history of the personal information of each employee: one row per change. Personal data.")
            {
                PrimaryKeyColumn = "personal_info_id",
                InsertAction = new ActionSpec("UpdateEmployeePersonalInfo", [new(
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

        AddField(globalState, executionOptions, executionStep, oTable35, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "^employeeId" reads the id from the employee object that encloses the "info" list, so
        // all history rows of one employee share it. The last flag is true because the insert
        // mapping lists this column first.
        AddField(globalState, executionOptions, executionStep, oTable35, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // personal_info_id is the key but has the last flag false: neither mapping sends it, so an
        // insert does not need it.
        AddField(globalState, executionOptions, executionStep, oTable35, "personal_info_id", "guid", true, "personalInfoId"
                , ColumnKind.Plain, "The personal info id.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_employee_number", "int32", true
                , "basicInfo.employeeNumber", ColumnKind.Plain, "The employee number. Defined by the user, not unique.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_first_name", "string", true, "basicInfo.firstName"
                , ColumnKind.Plain, "The employee's first name.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_first_name_in_full", "string", true
                , "basicInfo.firstNameInFull", ColumnKind.Plain, "First name In full.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_prefix", "string", true, "basicInfo.prefix"
                , ColumnKind.Plain, "NL-only. The employee's prefix of the surname.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_initials", "string", true, "basicInfo.initials"
                , ColumnKind.Plain, "The initials.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_last_name", "string", true, "basicInfo.lastName"
                , ColumnKind.Plain, "The employee's last name.", true);
        // basic_info_employee_type has the last flag false because this insert mapping has no
        // employee_type pair, unlike createEmployee on the Employees table.
        AddField(globalState, executionOptions, executionStep, oTable35, "basic_info_employee_type", "string", true
                , "basicInfo.employeeType", ColumnKind.Plain, "Type of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_birth_date", "datetime", true
                , "birthInfo.birthDate", ColumnKind.Plain, "Personal data. The employee birth date.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_birth_country_code_iso", "string", true
                , "birthInfo.birthCountry.codeISO", ColumnKind.Plain, "The code iso.", true);
        // The description columns of birth country and nationality are read-only companions. Only
        // the ISO code columns are mapped on insert, so changing a description in a row sends
        // nothing.
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_birth_country_description", "string", true
                , "birthInfo.birthCountry.description", ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_nationality_code_iso", "string", true
                , "birthInfo.nationality.codeISO", ColumnKind.Plain, "The code iso.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_nationality_description", "string", true
                , "birthInfo.nationality.description", ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_deceased_on", "datetime", true
                , "birthInfo.deceasedOn", ColumnKind.Plain, "The employee deceased date.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "birth_info_gender", "string", true, "birthInfo.gender"
                , ColumnKind.Plain, "Gender of the employee.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_private_email", "string", true
                , "contactInfo.privateEmail", ColumnKind.Plain, "Personal data. The employee private email.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_business_email", "string", true
                , "contactInfo.businessEmail", ColumnKind.Plain, "The employee business email.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_business_phone", "string", true
                , "contactInfo.businessPhone", ColumnKind.Plain, "The employee business phone.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_business_mobile_phone", "string", true
                , "contactInfo.businessMobilePhone", ColumnKind.Plain, "The employee business mobile phone.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_private_phone", "string", true
                , "contactInfo.privatePhone", ColumnKind.Plain, "Personal data. The employee private phone.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_private_mobile_phone", "string", true
                , "contactInfo.privateMobilePhone", ColumnKind.Plain, "Personal data. The employee private mobile phone.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "contact_info_other_phone", "string", true
                , "contactInfo.otherPhone", ColumnKind.Plain, "The employee other phone.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "partner_info_partner_prefix", "string", true
                , "partnerInfo.partnerPrefix", ColumnKind.Plain, "The partner prefix.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "partner_info_partner_name", "string", true
                , "partnerInfo.partnerName", ColumnKind.Plain, "The partner name.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "partner_info_ascription_code", "int32", true
                , "partnerInfo.ascription.code", ColumnKind.Plain, "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "partner_info_ascription_ascription", "string", true
                , "partnerInfo.ascription.ascription", ColumnKind.Plain, "The ascription.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "partner_info_marital_status", "string", true
                , "partnerInfo.maritalStatus", ColumnKind.Plain, "List of available marital status.", true);
        // The emergency contact columns have the last flag false: neither this table's mapping nor
        // the Employees mappings send them.
        AddField(globalState, executionOptions, executionStep, oTable35, "emergency_info_emergency_contact", "string", true
                , "emergencyInfo.emergencyContact", ColumnKind.Plain, "Personal data. The emergency contact.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "emergency_info_emergency_phone", "string", true
                , "emergencyInfo.emergencyPhone", ColumnKind.Plain, "Personal data. The emergency phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "emergency_info_emergency_relationship", "string", true
                , "emergencyInfo.emergencyRelationship", ColumnKind.Plain, "The emergency relationship.", false);
        AddField(globalState, executionOptions, executionStep, oTable35, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable35, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);
        // created_at is a Timestamp and not mapped, so each history row keeps the time the service
        // recorded it.
        AddField(globalState, executionOptions, executionStep, oTable35, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // EmployeePrivateInfos unrolls "privateInfos". It may send createdFrom only, sets no key
        // and has no actions, so it can only be read.
        ODataObjectDefinition oTable36 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeePrivateInfos", "fenladex_nrs_employee_private_infos", ApiScope.PerCompany, "getPrivateInfosByCompany",
            "/api/companies/{companyId}/employees/privateInfos", true, "privateInfos", null, ["createdFrom"]
            , "employee.info employee.info.read",
            "The history of the private information of each employee, such as the citizen service number (BSN): one row per change. Personal data."));

        AddField(globalState, executionOptions, executionStep, oTable36, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "^employeeId" takes the id from the enclosing employee object, as in the other unrolled
        // employee tables.
        AddField(globalState, executionOptions, executionStep, oTable36, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable36, "bsn", "string", true, "BSN", ColumnKind.Plain
                , "Personal data. The bsn.", false);
        AddField(globalState, executionOptions, executionStep, oTable36, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);

        // EmployeeAddresses unrolls "addresses", giving one row per address and change, and is
        // keyed on address_id. Its insert, createEmployeeAddress, sends the address fields under
        // the same names, plus period_year and period_period as year and period.
        ODataObjectDefinition oTable37 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeAddresses", "fenladex_nrs_employee_addresses", ApiScope.PerCompany, "getAddressesByCompany",
            "/api/companies/{companyId}/employees/addresses", true, "addresses", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read",
            "The history of the addresses of each employee: one row per address and change. Personal data.")
            {
                PrimaryKeyColumn = "address_id",
                InsertAction = new ActionSpec("createEmployeeAddress", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "is_default", "is_default"), new("type", "type"), new("street", "street"), new("house_number", "house_number"), new(
                "house_number_addition", "house_number_addition"), new("postal_code", "postal_code"), new(
                "city", "city"), new("state_province", "state_province"), new("country_iso_code", "country_iso_code"), new(
                "period_year", "year"), new("period_period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable37, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable37, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", true);
        // address_id is the key but is not mapped, so an insert row leaves it empty.
        AddField(globalState, executionOptions, executionStep, oTable37, "address_id", "guid", true, "addressId", ColumnKind.Plain
                , "Address unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable37, "is_default", "boolean", true, "isDefault", ColumnKind.Plain
                , "Wheter the address is the default.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "type", "string", true, "type", ColumnKind.Plain
                , "List of available address types.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "street", "string", true, "street", ColumnKind.Plain
                , "Personal data. Name of the street.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "house_number", "string", true, "houseNumber"
                , ColumnKind.Plain, "Personal data. NL-only - House number.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "house_number_addition", "string", true
                , "houseNumberAddition", ColumnKind.Plain, "Personal data. NL-only - Additional house number information.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "postal_code", "string", true, "postalCode"
                , ColumnKind.Plain, "Personal data. Postal code.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "city", "string", true, "city", ColumnKind.Plain
                , "City.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "state_province", "string", true, "stateProvince"
                , ColumnKind.Plain, "State/province name.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "country_iso_code", "string", true, "countryISOCode"
                , ColumnKind.Plain, "Two-letter ISO country code.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "period_year", "int32", true, "period.year"
                , ColumnKind.Plain, "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "period_period", "int32", true, "period.period"
                , ColumnKind.Plain, "The period.", true);
        AddField(globalState, executionOptions, executionStep, oTable37, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // EmployeeBankAccounts unrolls "bankAccounts", is keyed on bank_account_id and has only an
        // insert. The mapping sends the same column names as parameters; its scope pair,
        // employee.bankaccount, differs from the other employee tables.
        ODataObjectDefinition oTable38 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeBankAccounts", "fenladex_nrs_employee_bank_accounts", ApiScope.PerCompany, "getBankAccountsByCompany",
            "/api/companies/{companyId}/employees/bankaccounts", true, "bankAccounts", null, ["createdFrom", "employeeId"]
                , "employee.bankaccount employee.bankaccount.read",
            "The bank accounts of each employee. Personal data.")
            {
                PrimaryKeyColumn = "bank_account_id",
                InsertAction = new ActionSpec("createEmployeeBankAccount", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "number", "number"), new("description", "description"), new("iban", "iban"), new("city", "city"), new("name", "name"), new(
                "bank_account_type", "bank_account_type")])
            });

        AddField(globalState, executionOptions, executionStep, oTable38, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable38, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // bank_account_id is read-only, and the insert mapping does not send it.
        AddField(globalState, executionOptions, executionStep, oTable38, "bank_account_id", "guid", true, "bankAccountId", ColumnKind.Plain
                , "The bank account id.", false);
        AddField(globalState, executionOptions, executionStep, oTable38, "number", "string", true, "number", ColumnKind.Plain
                , "Personal data. The number.", true);
        AddField(globalState, executionOptions, executionStep, oTable38, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", true);
        AddField(globalState, executionOptions, executionStep, oTable38, "iban", "string", true, "IBAN", ColumnKind.Plain
                , "Personal data. The iban.", true);
        AddField(globalState, executionOptions, executionStep, oTable38, "city", "string", true, "city", ColumnKind.Plain
                , "The city.", true);
        AddField(globalState, executionOptions, executionStep, oTable38, "name", "string", true, "name", ColumnKind.Plain
                , "Personal data. The name.", true);
        AddField(globalState, executionOptions, executionStep, oTable38, "bank_account_type", "string", true, "bankAccountType"
                , ColumnKind.Plain, "List of available bank account types.", true);
        AddField(globalState, executionOptions, executionStep, oTable38, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // EmployeePartners has no nested array argument, so each response entry is one row. The
        // employee id is read with a plain "employeeId" path, and the partner's properties are
        // flattened from the nested partner object with the partner_ prefix.
        ODataObjectDefinition oTable39 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeePartners", "fenladex_nrs_employee_partners", ApiScope.PerCompany, "getPartnersByCompany"
                , "/api/companies/{companyId}/employees/partner", true, null, null, ["employeeId"]
                , "employee.info employee.info.read",
            "The partners of each employee. Personal data."));

        AddField(globalState, executionOptions, executionStep, oTable39, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "Employee unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_last_name", "string", true, "partner.lastName"
                , ColumnKind.Plain, "Personal data. The last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_first_name", "string", true, "partner.firstName"
                , ColumnKind.Plain, "Personal data. The first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_initials", "string", true, "partner.initials"
                , ColumnKind.Plain, "The initials.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_gender", "string", true, "partner.gender"
                , ColumnKind.Plain, "Gender of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_date_of_birth", "date", true, "partner.dateOfBirth"
                , ColumnKind.Plain, "Personal data. The date of birth.", false);
        // partner_type_of_relationship is typed "string" but kind Json, so the value is kept as
        // JSON text and not flattened.
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_type_of_relationship", "string", true
                , "partner.typeOfRelationship", ColumnKind.Json, "The type of relationship.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_relationship_start_date", "date", true
                , "partner.relationshipStartDate", ColumnKind.Plain, "Start date of the relationship or wedding date.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_phone_number", "string", true
                , "partner.phoneNumber", ColumnKind.Plain, "Personal data. The phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable39, "partner_email", "string", true, "partner.email"
                , ColumnKind.Plain, "Personal data. The email.", false);

        // EmployeeChildren unrolls "children", giving one row per child with the employee id from
        // the enclosing object. It sets no key and has no actions.
        ODataObjectDefinition oTable40 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeChildren", "fenladex_nrs_employee_children", ApiScope.PerCompany, "getEmployeesChildren"
                , "/api/companies/{companyId}/employees/children", true, "children", null, ["employeeId"], "employee.info employee.info.read", "The children of each employee. Personal data."));

        AddField(globalState, executionOptions, executionStep, oTable40, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable40, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable40, "name", "string", true, "name", ColumnKind.Plain
                , "Personal data. The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable40, "first_name", "string", true, "firstName", ColumnKind.Plain
                , "Personal data. The first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable40, "initials", "string", true, "initials", ColumnKind.Plain
                , "The initials.", false);
        AddField(globalState, executionOptions, executionStep, oTable40, "gender", "string", true, "gender", ColumnKind.Plain
                , "The gender.", false);
        AddField(globalState, executionOptions, executionStep, oTable40, "birthday", "date", true, "birthday", ColumnKind.Plain
                , "Personal data. The birthday.", false);

        // EmployeeContracts unrolls "contracts", sets no key, and has only an insert,
        // createEmployeeContract. Per its description, finding the current contract means choosing
        // the row whose start_date and end_date span today. The table itself does no such
        // filtering.
        ODataObjectDefinition oTable41 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeContracts", "fenladex_nrs_employee_contracts", ApiScope.PerCompany, "getContractsByCompany"
                , "/api/companies/{companyId}/employees/contracts", true, "contracts", null, ["createdFrom", "employeeId"],
            "employee.employment employee.employment.read",
            "The history of the contracts of each employee: the current contract is the row whose period covers today.")
            {
                InsertAction = new ActionSpec("createEmployeeContract", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("trial_period", "trial_period"), new(
                "end_date", "end_date"), new("indefinite", "indefinite"), new("written_contract", "written_contract"), new(
                "hours_per_week", "hours_per_week")])
            });

        AddField(globalState, executionOptions, executionStep, oTable41, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable41, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", true);
        // contract_id has the last flag false: createEmployeeContract does not take it.
        AddField(globalState, executionOptions, executionStep, oTable41, "contract_id", "guid", true, "contractId", ColumnKind.Plain
                , "Contract unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable41, "start_date", "datetime", true, "startDate", ColumnKind.Plain
                , "Start date of the contract.", true);
        AddField(globalState, executionOptions, executionStep, oTable41, "trial_period", "datetime", true, "trialPeriod", ColumnKind.Plain
                , "Trial period of the contract.", true);
        // The description says end_date is required for one kind of contract. indefinite, just
        // below, is the flag that tells the kinds apart, so the two columns must be set
        // consistently on insert.
        AddField(globalState, executionOptions, executionStep, oTable41, "end_date", "datetime", true, "endDate", ColumnKind.Plain
                , "End date of the contract. Mandatory when it's a permanent contract.", true);
        AddField(globalState, executionOptions, executionStep, oTable41, "indefinite", "boolean", true, "indefinite", ColumnKind.Plain
                , "When true, contract is permanent. Else, contract is temporary.", true);
        AddField(globalState, executionOptions, executionStep, oTable41, "written_contract", "boolean", true, "writtenContract"
                , ColumnKind.Plain, "NL-only. Wheter the contract is written. New field available from 2021 onwards due to WAB changes.", true);
        AddField(globalState, executionOptions, executionStep, oTable41, "hours_per_week", "decimal", true, "hoursPerWeek"
                , ColumnKind.Plain, "NL-only. Contract hours per week. New field available from 2021 onwards due to WAB changes.", true);
        AddField(globalState, executionOptions, executionStep, oTable41, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // EmployeeEmployments unrolls "employments", is keyed on employment_id and has all three
        // actions. The update, UpdateEmploymentD, sends end_date as end_of_service_date and
        // end_contract_reason_code as end_of_contract_reason. The delete needs only the employee
        // and employment ids. changedFrom is among the query names, alongside changed_date below.
        ODataObjectDefinition oTable42 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeEmployments", "fenladex_nrs_employee_employments", ApiScope.PerCompany, "getEmploymentsByCompany"
                , "/api/companies/{companyId}/employees/employments", true, "employments", null, ["createdFrom", "employeeId",
                        "changedFrom"], "employee.employment employee.employment.read",
            "The employments of each employee, from start of employment to end of service.")
            {
                PrimaryKeyColumn = "employment_id",
                InsertAction = new ActionSpec("createEmployment", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("seniority_date", "seniority_date")]),
                UpdateAction = new ActionSpec("UpdateEmploymentD", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "employment_id", "employment_id"), new("seniority_date", "seniority_date"), new("end_date", "end_of_service_date"), new(
                "end_contract_reason_code", "end_of_contract_reason")]),
                DeleteAction = new ActionSpec("deleteEmployeeEmployment", [new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "employment_id", "employment_id")])
            });

        AddField(globalState, executionOptions, executionStep, oTable42, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable42, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // The last flag is true on employment_id, unlike most id columns, because both the update
        // and the delete mapping list it to pick the employment.
        AddField(globalState, executionOptions, executionStep, oTable42, "employment_id", "guid", true, "employmentId", ColumnKind.Plain
                , "The employment id.", true);
        // creation_date uses ColumnKind.Timestamp although its name differs from the created_at
        // used elsewhere.
        AddField(globalState, executionOptions, executionStep, oTable42, "creation_date", "datetime", true, "creationDate"
                , ColumnKind.Timestamp, "The creation date.", false);
        AddField(globalState, executionOptions, executionStep, oTable42, "start_date", "datetime", true, "startDate", ColumnKind.Plain
                , "The start date.", true);
        AddField(globalState, executionOptions, executionStep, oTable42, "end_date", "datetime", true, "endDate", ColumnKind.Plain
                , "The end date.", true);
        AddField(globalState, executionOptions, executionStep, oTable42, "seniority_date", "datetime", true, "seniorityDate"
                , ColumnKind.Plain, "The seniority date.", true);
        // Only the reason code is writable (last flag true). The text in
        // end_contract_reason_reason below is read-only and follows from the code.
        AddField(globalState, executionOptions, executionStep, oTable42, "end_contract_reason_code", "int32", true
                , "endContractReason.code", ColumnKind.Plain, "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable42, "end_contract_reason_reason", "string", true
                , "endContractReason.reason", ColumnKind.Plain, "The reason.", false);
        // changed_date is a Timestamp. It pairs with the changedFrom query name in the spec, which
        // lets a read ask only for employments changed from some point on.
        AddField(globalState, executionOptions, executionStep, oTable42, "changed_date", "datetime", true, "changedDate"
                , ColumnKind.Timestamp, "The changed date.", false);

        // EmployeeSalaries unrolls "salaries", is keyed on salary_id and has an insert only. Per
        // its description, the current salary is the row with the latest start that is not in the
        // future. Example: starts in months 1, 6 and 12 with today in month 8 make the month 6 row
        // current.
        ODataObjectDefinition oTable43 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeSalaries", "fenladex_nrs_employee_salaries", ApiScope.PerCompany, "getSalariesByCompany",
            "/api/companies/{companyId}/employees/salaries", true, "salaries", null, ["createdFrom", "employeeId"]
                , "employee.employment employee.employment.read",
            "The history of the salaries of each employee: the current salary is the row with the latest start that is not in the future. Personal data.")
            {
                PrimaryKeyColumn = "salary_id",
                InsertAction = new ActionSpec("createEmployeeSalary", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("type", "type"), new("value", "value"), new(
                "salary_table_table_id", "salary_table_id"), new("salary_table_scale_scale_id", "scale_id"), new(
                "salary_table_step_step_id", "step_id"), new("salary_table_increase_step_period", "increase_step_period"), new(
                "salary_table_increase_step_year", "increase_step_year")])
            });

        AddField(globalState, executionOptions, executionStep, oTable43, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The Employee Id.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_id", "guid", true, "salaryId", ColumnKind.Plain
                , "Salary unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, "start_date", "datetime", true, "startDate", ColumnKind.Plain
                , "Start date of the salary.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "type", "string", true, "type", ColumnKind.Plain
                , "Type of the salary. Read more about it: https://support.nmbrs.com/hc/en-us/articles/360011891091-Register-salary.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "value", "decimal", true, "value", ColumnKind.Plain
                , "Personal data. Value of the salary.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        // The insert sends salary_table_table_id as salary_table_id, and likewise the scale id,
        // the step id and the increase step period and year. The code, name and description
        // columns around them are read-only.
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_table_id", "guid", true
                , "salaryTable.tableId", ColumnKind.Plain, "Salary table unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_table_code", "int32", true
                , "salaryTable.tableCode", ColumnKind.Plain, "Code of the salary table.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_table_name", "string", true
                , "salaryTable.tableName", ColumnKind.Plain, "Name of the salary table.", false);
        // salary_table_scale_scale_id and salary_table_step_step_id are typed "string" here and
        // sent as scale_id and step_id; their values are the ids SalaryTableStepsByVersion lists.
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_scale_scale_id", "string", true
                , "salaryTable.scale.scaleId", ColumnKind.Plain, "The scale id.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_scale_scale_code", "string", true
                , "salaryTable.scale.scaleCode", ColumnKind.Plain, "Code of the scale.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_scale_scale_description", "string", true
                , "salaryTable.scale.scaleDescription", ColumnKind.Plain, "Description of the scale.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_step_step_id", "string", true
                , "salaryTable.step.stepId", ColumnKind.Plain, "The step id.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_step_step_code", "string", true
                , "salaryTable.step.stepCode", ColumnKind.Plain, "Code of the step.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_step_step_description", "string", true
                , "salaryTable.step.stepDescription", ColumnKind.Plain, "Description of the step.", false);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_increase_step_period", "int32", true
                , "salaryTable.increaseStep.period", ColumnKind.Plain, "The period.", true);
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_increase_step_year", "int32", true
                , "salaryTable.increaseStep.year", ColumnKind.Plain, "The year.", true);
        // links stays as JSON text and is not mapped.
        AddField(globalState, executionOptions, executionStep, oTable43, "salary_table_links", "string", true, "salaryTable.links"
                , ColumnKind.Json, "The links. As JSON.", false);

        // EmployeeSchedules unrolls "schedules", is keyed on schedule_id and has an insert only.
        // Each mapping pair uses the column name as the parameter name, so renaming a column here
        // also renames what createEmployeeSchedule receives.
        ODataObjectDefinition oTable44 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees",
            "EmployeeSchedules", "fenladex_nrs_employee_schedules", ApiScope.PerCompany, "getSchedulesByCompany",
            "/api/companies/{companyId}/employees/schedules", true, "schedules", null, ["createdFrom", "employeeId"]
                , "employee.employment employee.employment.read",
            "The history of the work schedules of each employee.")
            {
                PrimaryKeyColumn = "schedule_id",
                InsertAction = new ActionSpec("createEmployeeSchedule",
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

        AddField(globalState, executionOptions, executionStep, oTable44, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable44, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The Employee Id.", true);
        // schedule_id is read-only, and the insert mapping omits it.
        AddField(globalState, executionOptions, executionStep, oTable44, "schedule_id", "guid", true, "scheduleId", ColumnKind.Plain
                , "Schedule identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable44, "start_date", "datetime", true, "startDate", ColumnKind.Plain
                , "Schedule Start Date.", true);
        // parttime_percentage and days_per_week have the last flag false: the insert mapping does
        // not send them.
        AddField(globalState, executionOptions, executionStep, oTable44, "parttime_percentage", "decimal", true
                , "parttimePercentage", ColumnKind.Plain, "Partime Percentage.", false);
        AddField(globalState, executionOptions, executionStep, oTable44, "hours_per_week", "decimal", true, "hoursPerWeek", ColumnKind.Plain
                , "Hour per week.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "days_per_week", "decimal", true, "daysPerWeek", ColumnKind.Plain
                , "Days per week.", false);
        // "week1.hoursMonday" reads from the nested week1 object. The fourteen columns that follow
        // cover week1 and week2, Monday to Sunday.
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_monday", "decimal", true, "week1.hoursMonday"
                , ColumnKind.Plain, "Monday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_tuesday", "decimal", true, "week1.hoursTuesday"
                , ColumnKind.Plain, "Tuesday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_wednesday", "decimal", true
                , "week1.hoursWednesday", ColumnKind.Plain, "Wednesday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_thursday", "decimal", true
                , "week1.hoursThursday", ColumnKind.Plain, "Thursday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_friday", "decimal", true, "week1.hoursFriday"
                , ColumnKind.Plain, "Friday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_saturday", "decimal", true
                , "week1.hoursSaturday", ColumnKind.Plain, "Saturday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week1_hours_sunday", "decimal", true, "week1.hoursSunday"
                , ColumnKind.Plain, "Sunday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_monday", "decimal", true, "week2.hoursMonday"
                , ColumnKind.Plain, "Monday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_tuesday", "decimal", true, "week2.hoursTuesday"
                , ColumnKind.Plain, "Tuesday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_wednesday", "decimal", true
                , "week2.hoursWednesday", ColumnKind.Plain, "Wednesday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_thursday", "decimal", true
                , "week2.hoursThursday", ColumnKind.Plain, "Thursday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_friday", "decimal", true, "week2.hoursFriday"
                , ColumnKind.Plain, "Friday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_saturday", "decimal", true
                , "week2.hoursSaturday", ColumnKind.Plain, "Saturday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "week2_hours_sunday", "decimal", true, "week2.hoursSunday"
                , ColumnKind.Plain, "Sunday.", true);
        AddField(globalState, executionOptions, executionStep, oTable44, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // EmployeeDepartments unrolls "departments" and sets no key. Its insert is
        // updateEmployeeDepartment: adding a history row sends the employee id, a department id
        // and the year and period it is assigned from.
        ODataObjectDefinition oTable45 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeDepartments", "fenladex_nrs_employee_departments", ApiScope.PerCompany, "getDepartmentsByCompany"
                , "/api/companies/{companyId}/employees/departments", true, "departments", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read", "The history of the department of each employee.")
            {
                InsertAction = new ActionSpec("updateEmployeeDepartment", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "department_id", "department_id"), new("period_year", "year"), new("period_period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable45, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable45, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", true);
        // department_id is the only department column sent. code and description are read-only
        // details of the department that the id picks.
        AddField(globalState, executionOptions, executionStep, oTable45, "department_id", "guid", true, "departmentId", ColumnKind.Plain
                , "Department unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable45, "code", "int32", true, "code", ColumnKind.Plain
                , "Department number that is set on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable45, "description", "string", true, "description", ColumnKind.Plain
                , "Department description.", false);
        AddField(globalState, executionOptions, executionStep, oTable45, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable45, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable45, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);

        // EmployeeFunctions works like EmployeeDepartments: inserting a row calls
        // updateEmployeeFunction with the employee id, a function_id from DebtorFunctions and a
        // year and period.
        ODataObjectDefinition oTable46 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeFunctions", "fenladex_nrs_employee_functions", ApiScope.PerCompany, "getFunctionsByCompany"
                , "/api/companies/{companyId}/employees/functions", true, "functions", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read", "The history of the function of each employee.")
            {
                InsertAction = new ActionSpec("updateEmployeeFunction", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "function_id", "function_id"), new("period_year", "year"), new("period_period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable46, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable46, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable46, "function_id", "guid", true, "functionId", ColumnKind.Plain
                , "Function unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable46, "code", "int32", true, "code", ColumnKind.Plain
                , "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable46, "description", "string", true, "description", ColumnKind.Plain
                , "Function description.", false);
        AddField(globalState, executionOptions, executionStep, oTable46, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable46, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable46, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);

        // EmployeeManagers works the same way: inserting a row calls updateEmployeeManager with a
        // manager_id, the kind DebtorManagers lists, plus the year and period. The name and email
        // columns are read-only.
        ODataObjectDefinition oTable47 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeManagers", "fenladex_nrs_employee_managers", ApiScope.PerCompany, "getManagersByCompany"
                , "/api/companies/{companyId}/employees/managers", true, "managers", null, ["createdFrom", "employeeId"],
            "employee.info employee.info.read", "The history of the manager of each employee.")
            {
                InsertAction = new ActionSpec("updateEmployeeManager", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "manager_id", "manager_id"), new("period_year", "year"), new("period_period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable47, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable47, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        AddField(globalState, executionOptions, executionStep, oTable47, "manager_id", "guid", true, "managerId", ColumnKind.Plain
                , "The manager id.", true);
        AddField(globalState, executionOptions, executionStep, oTable47, "first_name", "string", true, "firstName", ColumnKind.Plain
                , "The first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable47, "last_name", "string", true, "lastName", ColumnKind.Plain
                , "The last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable47, "email", "string", true, "email", ColumnKind.Plain, "The email.", false);
        AddField(globalState, executionOptions, executionStep, oTable47, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable47, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable47, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);

        // EmployeeCostCenters unrolls "employeeCostCenters" and is keyed on
        // employee_cost_center_id. Its insert, updateEmployeeCostCenter, sends
        // cost_centers_cost_center_id as cost_center_id and cost_units_cost_unit_id as
        // cost_unit_id, with percentage, default, year and period.
        ODataObjectDefinition oTable48 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeCostCenters", "fenladex_nrs_employee_cost_centers", ApiScope.PerCompany, "getCostCentersByCompany"
                , "/api/companies/{companyId}/employees/costcenters", true, "employeeCostCenters", null, ["createdFrom",
                    "employeeId"], "employee.payment employee.payment.read",
            "The history of the cost centres of each employee.")
            {
                PrimaryKeyColumn = "employee_cost_center_id",
                InsertAction = new ActionSpec("updateEmployeeCostCenter", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("cost_centers_cost_center_id", "cost_center_id"), new(
                "cost_units_cost_unit_id", "cost_unit_id"), new("percentage", "percentage"), new("default", "default"), new(
                "period_year", "year"), new("period_period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable48, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable48, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // employee_cost_center_id is the key of the assignment itself, not of the cost centre, and
        // is not sent on insert.
        AddField(globalState, executionOptions, executionStep, oTable48, "employee_cost_center_id", "guid", true
                , "employeeCostCenterId", ColumnKind.Plain, "The employee cost center id.", false);
        // The cost centre and cost unit ids come from the "costCenters" and "costUnits" paths.
        // Their codes and descriptions are read-only companions.
        AddField(globalState, executionOptions, executionStep, oTable48, "cost_centers_cost_center_id", "guid", true
                , "costCenters.costCenterId", ColumnKind.Plain, "The cost center id.", true);
        AddField(globalState, executionOptions, executionStep, oTable48, "cost_centers_code", "string", true, "costCenters.code"
                , ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable48, "cost_centers_description", "string", true
                , "costCenters.description", ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable48, "cost_units_cost_unit_id", "guid", true
                , "costUnits.costUnitId", ColumnKind.Plain, "The cost unit id.", true);
        AddField(globalState, executionOptions, executionStep, oTable48, "cost_units_code", "string", true, "costUnits.code", ColumnKind.Plain
                , "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable48, "cost_units_description", "string", true
                , "costUnits.description", ColumnKind.Plain, "The description.", false);
        // percentage and default are sent as written. Per the column names, several rows in one
        // period can split an employee across cost centres.
        AddField(globalState, executionOptions, executionStep, oTable48, "percentage", "decimal", true, "percentage", ColumnKind.Plain
                , "The percentage.", true);
        AddField(globalState, executionOptions, executionStep, oTable48, "default", "boolean", true, "default", ColumnKind.Plain
                , "The default.", true);
        AddField(globalState, executionOptions, executionStep, oTable48, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable48, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);
        AddField(globalState, executionOptions, executionStep, oTable48, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);

        // EmployeeWageTaxSettings unrolls "wageTaxSettings", is keyed on wage_tax_settings_id and
        // has an insert only. Every settings column except the id and created_at is sent under its
        // own name, with period_year and period_period as year and period.
        ODataObjectDefinition oTable49 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeWageTaxSettings", "fenladex_nrs_employee_wage_tax_settings", ApiScope.PerCompany,
            "getWageTaxSettingsByCompany", "/api/companies/{companyId}/employees/wagetaxsettings", true, "wageTaxSettings", null,
            ["createdFrom", "employeeId"], "employee.payrollsettings employee.payrollsettings.read",
            "The history of the wage tax settings of each employee.")
            {
                PrimaryKeyColumn = "wage_tax_settings_id",
                InsertAction = new ActionSpec("createEmployeeWageTaxSettings", [new(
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

        AddField(globalState, executionOptions, executionStep, oTable49, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable49, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "wage_tax_settings_id", "guid", true, "wageTaxSettingsId"
                , ColumnKind.Plain, "The wage tax settings id.", false);
        AddField(globalState, executionOptions, executionStep, oTable49, "wage_tax", "boolean", true, "wageTax", ColumnKind.Plain
                , "The wage tax.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "wage_tax_rebate", "boolean", true, "wageTaxRebate"
                , ColumnKind.Plain, "Loonheffingskorting.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "single_elderly_discount", "boolean", true
                , "singleElderlyDiscount", ColumnKind.Plain, "The single elderly discount.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "color_table", "string", true, "colorTable", ColumnKind.Plain
                , "List of available color table values for wage tax settings. None means no color table is set.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "period_table", "string", true, "periodTable"
                , ColumnKind.Plain, "List of available period table values for wage tax settings.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "income_type", "string", true, "incomeType"
                , ColumnKind.Plain, "The income type.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "special_annual_salary_rate", "decimal", true
                , "specialAnnualSalaryRate", ColumnKind.Plain, "Loonheffing BT.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "special_table", "string", true, "specialTable"
                , ColumnKind.Plain, "The special table.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "different_special_rate", "string", true
                , "differentSpecialRate", ColumnKind.Plain, "Afwijkend Bijzonder tarief %.", true);
        // "Calc30PercentRuling.Calc30PercentRuling" begins with a capital letter in the JSON. Its
        // column doubles as calc30_percent_ruling_calc30_percent_ruling, and the mapping sends
        // that full name as the parameter name as well.
        AddField(globalState, executionOptions, executionStep, oTable49, "calc30_percent_ruling_calc30_percent_ruling", "string", true
                , "Calc30PercentRuling.Calc30PercentRuling", ColumnKind.Plain, "List of available 30 Percent Ruling Calculation types.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "calc30_percent_ruling_end_period", "int32", true
                , "Calc30PercentRuling.endPeriod", ColumnKind.Plain, "The end period.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "calc30_percent_ruling_end_year", "int32", true
                , "Calc30PercentRuling.endYear", ColumnKind.Plain, "The end year.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);
        AddField(globalState, executionOptions, executionStep, oTable49, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);

        // EmployeeSvwSettings unrolls "employeeSVWSettings", sets no key and has an insert only.
        // The mapping renames cao_code to cao and hirer_cao_code to hirer_cao; the other columns
        // go out under their own names.
        ODataObjectDefinition oTable50 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeSvwSettings", "fenladex_nrs_employee_svw_settings", ApiScope.PerCompany, "getSVWSettingsByCompany",
            "/api/companies/{companyId}/employees/svwsettings", true, "employeeSVWSettings", null, ["createdFrom",
                    "employeeId"], "employee.payrollsettings employee.payrollsettings.read",
            "The history of the settings of the Dutch employee insurances (SVW) of each employee.")
            {
                InsertAction = new ActionSpec("createEmployeeSVWSettings", [new(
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

        AddField(globalState, executionOptions, executionStep, oTable50, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // This table reads the employee id with a plain "employeeId" path, not "^employeeId" as
        // most unrolled employee tables do. It is still listed in the insert mapping.
        AddField(globalState, executionOptions, executionStep, oTable50, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // "ZW" and "WW" are lower-cased whole to zw and ww, as all-capital JSON names are
        // throughout.
        AddField(globalState, executionOptions, executionStep, oTable50, "zw", "boolean", true, "ZW", ColumnKind.Plain, "The zw.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "ww", "boolean", true, "WW", ColumnKind.Plain, "The ww.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "wao_wia", "boolean", true, "waoWia", ColumnKind.Plain
                , "The wao wia.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "nature_of_employment", "string", true, "natureOfEmployment"
                , ColumnKind.Plain, "The nature of employment.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "phase_classification", "string", true, "phaseClassification"
                , ColumnKind.Plain, "The phase classification.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "tax_sequence_number", "int32", true, "taxSequenceNumber"
                , ColumnKind.Plain, "The tax sequence number.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "code_zvw", "string", true, "codeZvw", ColumnKind.Plain
                , "The code zvw.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "income_related_contribution_zvw", "string", true
                , "incomeRelatedContributionZvw", ColumnKind.Plain, "The income related contribution zvw.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "influence_obliged_insurance", "string", true
                , "influenceObligedInsurance", ColumnKind.Plain, "The influence obliged insurance.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_code", "int32", true
                , "wageCostBenefit.code", ColumnKind.Plain, "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_description", "string", true
                , "wageCostBenefit.description", ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_end_period", "int32", true
                , "wageCostBenefit.endPeriod", ColumnKind.Plain, "The end period.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "wage_cost_benefit_end_year", "int32", true
                , "wageCostBenefit.endYear", ColumnKind.Plain, "The end year.", true);
        // cao_code comes from "CAO.code". The matching cao_cao_description doubles "cao" because
        // the JSON property is "CAODescription"; only the code is sent.
        AddField(globalState, executionOptions, executionStep, oTable50, "cao_code", "int32", true, "CAO.code", ColumnKind.Plain
                , "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "cao_cao_description", "string", true, "CAO.CAODescription"
                , ColumnKind.Plain, "The cao description.", false);
        AddField(globalState, executionOptions, executionStep, oTable50, "hirer_cao_code", "int32", true, "hirerCAO.code"
                , ColumnKind.Plain, "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "hirer_cao_cao_description", "string", true
                , "hirerCAO.CAODescription", ColumnKind.Plain, "The cao description.", false);
        AddField(globalState, executionOptions, executionStep, oTable50, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", true);
        AddField(globalState, executionOptions, executionStep, oTable50, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);

        // EmployeeLabourAgreementSettings unrolls "labourAgreementSettings" and is read-only: no
        // key, no actions, and the last flag false throughout.
        ODataObjectDefinition oTable51 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLabourAgreementSettings", "fenladex_nrs_employee_labour_agreement_settings", ApiScope.PerCompany
                , "getLabourAgreementSettingsByCompany", "/api/companies/{companyId}/employees/labouragreementsettings", true
                , "labourAgreementSettings", null, ["createdFrom", "employeeId"]
                , "employee.payrollsettings employee.payrollsettings.read",
            "The history of the labour agreement settings of each employee."));

        AddField(globalState, executionOptions, executionStep, oTable51, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "Employee unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, "labour_agreement_id", "guid", true, "labourAgreementId"
                , ColumnKind.Plain, "The labour agreement id.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, "number", "string", true, "number", ColumnKind.Plain
                , "The number.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable51, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);

        // EmployeeLeaseCars unrolls "leaseCars" and is keyed on id. It may send createdFrom,
        // changedFrom and employeeId, and it has no actions.
        ODataObjectDefinition oTable52 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLeaseCars", "fenladex_nrs_employee_lease_cars", ApiScope.PerCompany, "getLeaseCarsByCompany"
                , "/api/companies/{companyId}/employees/leasecars", true, "leaseCars", null, ["createdFrom", "changedFrom",
                        "employeeId"], "employee.payrollsettings employee.payrollsettings.read", "The lease cars of each employee.")
            { PrimaryKeyColumn = "id" });

        AddField(globalState, executionOptions, executionStep, oTable52, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "id", "guid", true, "id", ColumnKind.Plain, "The id.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "brand", "string", true, "brand", ColumnKind.Plain, "The brand.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "model", "string", true, "model", ColumnKind.Plain, "The model.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "contract_lease_company", "string", true, "contractLeaseCompany"
                , ColumnKind.Plain, "The contract lease company.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "contract_number", "string", true, "contractNumber"
                , ColumnKind.Plain, "The contract number.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "contract_duration", "int32", true, "contractDuration"
                , ColumnKind.Plain, "The contract duration.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "leasing_price_month", "decimal", true, "leasingPriceMonth"
                , ColumnKind.Plain, "The leasing price month.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "max_mileage", "int32", true, "maxMileage", ColumnKind.Plain
                , "The max mileage.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "price_more_mileage", "decimal", true, "priceMoreMileage"
                , ColumnKind.Plain, "The price more mileage.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "price_less_mileage", "decimal", true, "priceLessMileage"
                , ColumnKind.Plain, "The price less mileage.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "first_registration_date", "date", true
                , "firstRegistrationDate", ColumnKind.Plain, "The first registration date.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "co2_emissions", "int32", true, "co2Emissions", ColumnKind.Plain
                , "The co2 emissions.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "license_plate", "string", true, "licensePlate", ColumnKind.Plain
                , "The license plate.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "catalog_value", "decimal", true, "catalogValue", ColumnKind.Plain
                , "The catalog value.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "start_date", "date", true, "startDate", ColumnKind.Plain
                , "The start date.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "end_date", "date", true, "endDate", ColumnKind.Plain
                , "The end date.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "changed_at", "datetime", true, "changedAt"
                , ColumnKind.Timestamp, "The changed at.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "reason_no_contribution_reason_number", "int32", true
                , "reasonNoContribution.reasonNumber", ColumnKind.Plain, "The reason number.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "reason_no_contribution_reason", "string", true
                , "reasonNoContribution.reason", ColumnKind.Plain, "The reason.", false);
        // contributionPrivatePercentage is a nested object, giving the number and the percentage
        // as two columns. The percentage is typed "string", as the JSON gives it.
        AddField(globalState, executionOptions, executionStep, oTable52, "contribution_private_percentage_contribution_number", "int32"
                , true, "contributionPrivatePercentage.contributionNumber", ColumnKind.Plain, "The contribution number.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "contribution_private_percentage_contribution_percentage"
                , "string", true, "contributionPrivatePercentage.contributionPercentage", ColumnKind.Plain, "The contribution percentage.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "contribution_private_use", "decimal", true,
            "contributionPrivateUse", ColumnKind.Plain, "The contribution private use.", false);
        AddField(globalState, executionOptions, executionStep, oTable52, "contribution_not_deductible", "decimal", true,
            "contributionNotDeductible", ColumnKind.Plain, "The contribution not deductible.", false);

        // EmployeeLeaveRequests unrolls the property "EmployeeLeaveRequests", capitalised as the
        // JSON names it. It is keyed on leave_request_id and has an insert and a delete but no
        // update. Query names include year, status, type and leaveGroupId, so reads can be
        // narrowed by those values. The delete sends leave_request_id as leaverequest_id.
        ODataObjectDefinition oTable53 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLeaveRequests", "fenladex_nrs_employee_leave_requests", ApiScope.PerCompany, "getLeaveRequestsByCompany"
                , "/api/companies/{companyId}/employees/leaverequests", true, "EmployeeLeaveRequests", null, ["changedFrom",
                    "employeeId", "year", "status", "type", "leaveGroupId"], "employee.leave employee.leave.read",
            "The leave requests of each employee.")
            {
                PrimaryKeyColumn = "leave_request_id",
                InsertAction = new ActionSpec("createEmployeeLeaveRequest", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("end_date", "end_date"), new("hours", "hours"), new(
                "leave_group_id", "leave_group_id"), new("description", "description"), new("status", "status"), new("type", "type")]),
                DeleteAction = new ActionSpec("deleteEmployeeLeaveRequest", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("leave_request_id", "leaverequest_id")])
            });

        AddField(globalState, executionOptions, executionStep, oTable53, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable53, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // The body path is "leaveRequestsId" while the column is leave_request_id; the path must
        // stay as the JSON spells it.
        AddField(globalState, executionOptions, executionStep, oTable53, "leave_request_id", "guid", true, "leaveRequestsId"
                , ColumnKind.Plain, "The leave request id.", false);
        AddField(globalState, executionOptions, executionStep, oTable53, "leave_group_id", "guid", true, "leaveGroupId"
                , ColumnKind.Plain, "The leave group id.", true);
        AddField(globalState, executionOptions, executionStep, oTable53, "status", "string", true, "status", ColumnKind.Plain
                , "The status.", true);
        AddField(globalState, executionOptions, executionStep, oTable53, "type", "string", true, "type", ColumnKind.Plain
                , "The type.", true);
        AddField(globalState, executionOptions, executionStep, oTable53, "start_date", "date", true, "startDate", ColumnKind.Plain
                , "The start date.", true);
        AddField(globalState, executionOptions, executionStep, oTable53, "end_date", "date", true, "endDate", ColumnKind.Plain
                , "The end date.", true);
        AddField(globalState, executionOptions, executionStep, oTable53, "hours", "decimal", true, "hours", ColumnKind.Plain
                , "The hours.", true);
        AddField(globalState, executionOptions, executionStep, oTable53, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable53, "changed_at", "datetime", true, "changedAt"
                , ColumnKind.Timestamp, "The changed at.", false);
        // year is echoed from the query, as in other tables with "$year", and is not mapped for
        // writes here.
        AddField(globalState, executionOptions, executionStep, oTable53, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        // description is write-only and insert-only here: a '!' path, never filled on read.
        AddField(globalState, executionOptions, executionStep, oTable53, "description", "string", true, "!description"
                , ColumnKind.WriteOnly, "The description. Only used on an insert; empty when read.", true);

        // EmployeeLeaveBalances unrolls "leaveBalances" and is keyed on [employee id,
        // leave_group_id], giving one balance per employee and leave group. Example: an employee
        // in two leave groups has two rows. The company id is not part of the key.
        ODataObjectDefinition oTable54 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeLeaveBalances", "fenladex_nrs_employee_leave_balances", ApiScope.PerCompany, "getEmployeesLeaveBalances"
                , "/api/companies/{companyId}/employees/leaveBalances", true, "leaveBalances", null, ["employeeId",
                    "leaveGroupId"]
                , "employee.leave employee.leave.read", "The leave balances of each employee, computed by Nmbrs.")
            { PrimaryKeyColumns = [EmployeeIdParameterName, "leave_group_id"] });

        AddField(globalState, executionOptions, executionStep, oTable54, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable54, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable54, "leave_group_id", "guid", true, "leaveGroupId"
                , ColumnKind.Plain, "The leave group id.", false);
        AddField(globalState, executionOptions, executionStep, oTable54, "leave_balance", "decimal", true, "leaveBalance"
                , ColumnKind.Plain, "The leave balance.", false);

        // EmployeeParentalLeaves unrolls "EmployeeParentalLeaves", as capitalised in the JSON, and
        // may send createdFrom, employeeId and year. It sets no key and has no actions.
        ODataObjectDefinition oTable55 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeParentalLeaves", "fenladex_nrs_employee_parental_leaves", ApiScope.PerCompany
                , "getParentalLeavesByCompany", "/api/companies/{companyId}/employees/parentalleave", true
                , "EmployeeParentalLeaves", null, ["createdFrom", "employeeId", "year"],
            "employee.leave employee.leave.read", "The parental leaves of each employee."));

        AddField(globalState, executionOptions, executionStep, oTable55, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "parental_leave_id", "guid", true, "parentalLeaveId"
                , ColumnKind.Plain, "The parental leave id.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "parental_leave_type_code", "string", true
                , "parentalLeaveType.code", ColumnKind.Plain, "The code.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "parental_leave_type_description", "string", true
                , "parentalLeaveType.description", ColumnKind.Plain, "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "start_balance", "decimal", true, "startBalance"
                , ColumnKind.Plain, "The start balance.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "tax_sequence_number", "int32", true, "taxSequenceNumber"
                , ColumnKind.Plain, "The tax sequence number.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "start_date", "date", true, "startDate", ColumnKind.Plain
                , "The start date.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "end_date", "date", true, "endDate", ColumnKind.Plain
                , "The end date.", false);
        AddField(globalState, executionOptions, executionStep, oTable55, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        // year is echoed from the query names and has no link to start_date or end_date.
        AddField(globalState, executionOptions, executionStep, oTable55, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // EmployeeAbsences unrolls "employeeAbsenceDossiers" and is keyed on absence_dossier_id,
        // with an insert only. Unlike the other employee inserts, createEmployeeAbsence also sends
        // the company id. absence_cause goes out as cause; the other pairs keep their names.
        ODataObjectDefinition oTable56 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeAbsences", "fenladex_nrs_employee_absences", ApiScope.PerCompany, "getAbsencesByCompany",
            "/api/companies/{companyId}/employees/absences", true, "employeeAbsenceDossiers", null, ["changedFrom",
                "createdFrom", "employeeId"], "employee.leave employee.leave.read",
            "The absence dossiers of each employee. Personal data, possibly about health.")
            {
                PrimaryKeyColumn = "absence_dossier_id",
                InsertAction = new ActionSpec("createEmployeeAbsence", [new(
                CompanyIdParameterName, CompanyIdParameterName), new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "start_date", "start_date"), new("registration_start_date", "registration_start_date"), new("percentage", "percentage")
                , new("remark", "remark"), new("dossier_type", "dossier_type"), new("absence_cause", "cause"), new(
                "case_manager_id", "case_manager_id"), new("mobility_issues", "mobility_issues")])
            });

        // The last flag is true on the company id here because the insert mapping lists it.
        AddField(globalState, executionOptions, executionStep, oTable56, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, "absence_dossier_id", "guid", true, "absenceDossierId"
                , ColumnKind.Plain, "The absence dossier id.", false);
        AddField(globalState, executionOptions, executionStep, oTable56, "absence_dossier_type", "string", true, "absenceDossierType"
                , ColumnKind.Plain, "The absence dossier type.", false);
        // absence_cause is both read from "absenceCause" and sent on insert, so one column serves
        // both directions.
        AddField(globalState, executionOptions, executionStep, oTable56, "absence_cause", "string", true, "absenceCause"
                , ColumnKind.Plain, "Personal data. The absence cause.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, "case_manager", "string", true, "caseManager"
                , ColumnKind.Plain, "The case manager.", false);
        AddField(globalState, executionOptions, executionStep, oTable56, "mobility_issues", "boolean", true, "mobilityIssues"
                , ColumnKind.Plain, "Personal data. The mobility issues.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable56, "changed_at", "datetime", true, "changedAt"
                , ColumnKind.Timestamp, "The changed at.", false);
        // employee_absences keeps the dossier's absence entries as JSON text and is not sent.
        AddField(globalState, executionOptions, executionStep, oTable56, "employee_absences", "string", true, "employeeAbsences"
                , ColumnKind.Json, "Personal data. The employee absences. As JSON.", false);
        // start_date and the write-only columns after it exist only for the insert. The dossier
        // read returns no top-level start date, which is why their paths begin with '!'.
        AddField(globalState, executionOptions, executionStep, oTable56, "start_date", "date", true, "!start_date"
                , ColumnKind.WriteOnly, "The start date. Only used on an insert; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, "registration_start_date", "date", true,
            "!registration_start_date"
                , ColumnKind.WriteOnly, "The registration start date. Only used on an insert; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, "percentage", "int32", true, "!percentage"
                , ColumnKind.WriteOnly, "The percentage. Only used on an insert; empty when read.", true);
        AddField(globalState, executionOptions, executionStep, oTable56, "remark", "string", true, "!remark"
                , ColumnKind.WriteOnly, "Personal data. Optional remark; must not contain medical information. Only used on an insert; empty when read.", true);
        // dossier_type is an int32 sent on insert. The value read back is absence_dossier_type, a
        // string column. The description holds the code table the service accepts.
        AddField(globalState, executionOptions, executionStep, oTable56, "dossier_type", "int32", true, "!dossier_type"
                , ColumnKind.WriteOnly, "Absence dossier type identifier (SIVI 2017 / SIVI 2022). Matches `absenceDossierType` on dossiers returned by GET employee absences. | Value | Description | | --- | --- | | 8 | Geen vangnetgeval / Ziekte | | 9 | Verzuim a.g.v. van zwangerschap en/of bevalling | | 10 | Verzuim a.g.v. van orgaandonatie | | 11 | WW uitkering en meer dan xx weken verzuim | | 12 | Uitzendkracht of oproepkracht | | 13 | Beëindiging dienstverband tijdens verzuim | | 14 | Gedeeltelijk ao verzuim binnen | | 15 | Bijzonder dienstverband | | 16 | Overige oorzaken | | 17 | Zwangerschapsverlof (WAZO) | | 18 | Adoptieverlof (WAZO) | | 19 | Pleegzorgverlof (WAZO) |. Only used on an insert; empty when read.", true);
        // case_manager_id takes an id of the kind DebtorAbsenceCaseManagers lists, or stays null
        // when no case manager is assigned.
        AddField(globalState, executionOptions, executionStep, oTable56, "case_manager_id", "guid", true, "!case_manager_id"
                , ColumnKind.WriteOnly, "Optional case manager; null when no case manager is assigned. Only used on an insert; empty when read.", true);

        // EmployeeExtraFieldValues unrolls "extraFields", giving one row per employee and field.
        // It may send extraFieldType. The field's id, name and type are flattened from the nested
        // extraField object.
        ODataObjectDefinition oTable57 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeExtraFieldValues", "fenladex_nrs_employee_extra_field_values", ApiScope.PerCompany
                , "getEmployeesExtraFields", "/api/companies/{companyId}/employees/extraFields", true, "extraFields", null, [
                    "extraFieldType"], "employee.info employee.info.read", "The values of the extra fields of each employee, one row per employee and field."));

        AddField(globalState, executionOptions, executionStep, oTable57, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable57, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable57, "extra_field_extra_field_id", "guid", true
                , "extraField.extraFieldId", ColumnKind.Plain, "The extra field id.", false);
        AddField(globalState, executionOptions, executionStep, oTable57, "extra_field_name", "string", true, "extraField.name"
                , ColumnKind.Plain, "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable57, "extra_field_extra_field_type", "string", true
                , "extraField.extraFieldType", ColumnKind.Plain, "The extra field type.", false);
        AddField(globalState, executionOptions, executionStep, oTable57, "value", "string", true, "value", ColumnKind.Plain, "The value.", false);
        AddField(globalState, executionOptions, executionStep, oTable57, "start_date", "datetime", true, "startDate", ColumnKind.Plain
                , "The start date.", false);

        // EmployeeUserAccounts is not unrolled and sets no key. It has the same user_account_
        // columns as DebtorManagerUserAccounts, with the employee id in place of a manager id.
        ODataObjectDefinition oTable58 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeUserAccounts", "fenladex_nrs_employee_user_accounts", ApiScope.PerCompany, "GetEmployeesUserAccounts",
            "/api/companies/{companyId}/employees/useraccounts", true, null, null, null, "employee.info employee.info.read",
            "The user accounts of the employees in Nmbrs."));

        AddField(globalState, executionOptions, executionStep, oTable58, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_user_account_id", "guid", true
                , "userAccount.userAccountId", ColumnKind.Plain, "The user account id.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_user_account_type", "string", true
                , "userAccount.userAccountType", ColumnKind.Plain, "The user account type.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_email", "string", true, "userAccount.email"
                , ColumnKind.Plain, "The email.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_name", "string", true, "userAccount.name"
                , ColumnKind.Plain, "The name.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_debtor_id", "guid", true
                , "userAccount.debtorId", ColumnKind.Plain, "The debtor id.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_tenant_id", "guid", true
                , "userAccount.tenantId", ColumnKind.Plain, "The tenant id.", false);
        AddField(globalState, executionOptions, executionStep, oTable58, "user_account_language", "string", true
                , "userAccount.language", ColumnKind.Plain, "The language.", false);

        // EmployeeCostPerHour falls under the group "Payroll", is keyed on the employee id and may
        // send employeeId, year and period. Because the key is the employee id alone, one read
        // gives at most one row per employee for the period asked.
        ODataObjectDefinition oTable59 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "EmployeeCostPerHour", "fenladex_nrs_employee_cost_per_hour", ApiScope.PerCompany, "getCostPerHourByCompany",
            "/api/companies/{companyId}/employees/costperhour", true, null, null, ["employeeId", "year", "period"],
            "employee.employment employee.employment.read",
            "The cost per hour of each employee, computed by Nmbrs.") { PrimaryKeyColumn = EmployeeIdParameterName });

        AddField(globalState, executionOptions, executionStep, oTable59, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable59, EmployeeIdParameterName, "guid", true, "employeeId"
                , ColumnKind.Plain, "The employee id.", false);
        // cost_per_hour is typed "string", as the JSON gives it.
        AddField(globalState, executionOptions, executionStep, oTable59, "cost_per_hour", "string", true, "costPerHour"
                , ColumnKind.Plain, "Personal data. The cost per hour.", false);
        AddField(globalState, executionOptions, executionStep, oTable59, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable59, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // EmployeeFixedWageComponents unrolls "fixedWageComponents", is keyed on
        // fixed_wage_component_id and has all three actions. The delete,
        // deleteEmployeeWagecomponent, sends the id as wagecomponent_id and is the same operation
        // the variable component table deletes with.
        ODataObjectDefinition oTable60 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "EmployeeFixedWageComponents", "fenladex_nrs_employee_fixed_wage_components", ApiScope.PerCompany,
            "getFixedWageComponentsByCompany", "/api/companies/{companyId}/employees/fixedWageComponents", true,
            "fixedWageComponents", null, ["createdFrom", "employeeId", "period", "year"],
            "employee.payment employee.payment.read",
            "The fixed wage components of each employee for the period asked, by default the current one.")
            {
                PrimaryKeyColumn = "fixed_wage_component_id",
                InsertAction = new ActionSpec("createEmployeeFixedWageComponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("code", "code"), new("value", "value"), new(
                "end_year", "end_year"), new("end_period", "end_period"), new("comment", "comment"), new(
                "cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"), new(
                "period", "period")]),
                UpdateAction = new ActionSpec("updateEmployeeFixedWagecomponent", [
                new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "fixed_wage_component_id", "fixed_wage_component_id"), new("code", "code"), new("value", "value"), new(
                "end_year", "end_year"), new("end_period", "end_period"), new("comment", "comment"), new(
                "cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"), new(
                "period", "period")]),
                DeleteAction = new ActionSpec("deleteEmployeeWagecomponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("fixed_wage_component_id", "wagecomponent_id")])
            });

        AddField(globalState, executionOptions, executionStep, oTable60, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable60, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // The last flag is true because the update mapping lists fixed_wage_component_id to pick
        // the component.
        AddField(globalState, executionOptions, executionStep, oTable60, "fixed_wage_component_id", "guid", true
                , "fixedWageComponentId", ColumnKind.Plain, "The fixed wage component id.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "code", "int32", true, "code", ColumnKind.Plain, "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "value", "decimal", true, "value"
                , ColumnKind.Plain, "Personal data. The value.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "end_year", "int32", true, "endYear", ColumnKind.Plain
                , "The end year.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "end_period", "int32", true, "endPeriod", ColumnKind.Plain
                , "The end period.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "comment", "string", true, "comment", ColumnKind.Plain
                , "The comment.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        // Here "$year" and "$period" have the last flag true: both mappings send them as year and
        // period. On read they echo the query, and on a write they say which period the change is
        // for.
        AddField(globalState, executionOptions, executionStep, oTable60, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddField(globalState, executionOptions, executionStep, oTable60, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // The entity name comes from EmployeeVariableWageComponentsEntity, not from a literal. The
        // update sends variable_wage_component_id as variable_wagecomponent_id, and the delete
        // shares deleteEmployeeWagecomponent with the fixed table. The insert has no end year or
        // end period, unlike the fixed one.
        ODataObjectDefinition oTable61 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , EmployeeVariableWageComponentsEntity, "fenladex_nrs_employee_variable_wage_components", ApiScope.PerCompany,
            "getVariableWageComponentsByCompany", "/api/companies/{companyId}/employees/variablewagecomponents", true,
            "variablewagecomponents", null, ["createdFrom", "employeeId", "period", "year"],
            "employee.payment employee.payment.read",
            "The variable wage components of each employee for the period asked, by default the current one.")
            {
                PrimaryKeyColumn = "variable_wage_component_id",
                InsertAction = new ActionSpec("createEmployeeVariableWageComponent", [
                new(EmployeeIdParameterName, EmployeeIdParameterName), new("code", "code"), new("value", "value"), new(
                    "comment", "comment"), new("cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year",
                    "year"), new("period", "period")]),
                UpdateAction = new ActionSpec("updateEmployeeVariableWagecomponent", [
                new(EmployeeIdParameterName, EmployeeIdParameterName), new(
                "variable_wage_component_id", "variable_wagecomponent_id"), new("code", "code"), new("value", "value"), new(
                "comment", "comment"), new("cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"),
                new(
                    "period", "period")]),
                DeleteAction = new ActionSpec("deleteEmployeeWagecomponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("variable_wage_component_id", "wagecomponent_id")])
            });

        AddField(globalState, executionOptions, executionStep, oTable61, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable61, EmployeeIdParameterName, "guid", true, "^employeeId", ColumnKind.Plain
                , "The employee id.", true);
        // variable_wage_component_id is writable for the same reason as the fixed id: the update
        // and delete mappings need it.
        AddField(globalState, executionOptions, executionStep, oTable61, "variable_wage_component_id", "guid", true
                , "variableWageComponentId", ColumnKind.Plain, "The variable wage component id.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "code", "int32", true, "code", ColumnKind.Plain, "The code.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "value", "decimal", true, "value"
                , ColumnKind.Plain, "Personal data. The value.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "comment", "string", true, "comment", ColumnKind.Plain
                , "The comment.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable61, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddField(globalState, executionOptions, executionStep, oTable61, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // PayrollRuns is keyed on payroll_run_id and may send year. The year and the start and end
        // periods are read from the body here, not echoed from the query.
        ODataObjectDefinition oTable62 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll",
            "PayrollRuns", "fenladex_nrs_payroll_runs", ApiScope.PerCompany, "getCompanyPayrollRuns", "/api/companies/{companyId}/runs"
            , true, null, null, ["year"], "company.payrollsettings.read",
            "The payroll runs of each company for the year asked, by default the current one.") { PrimaryKeyColumn = "payroll_run_id" });

        AddField(globalState, executionOptions, executionStep, oTable62, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "payroll_run_id", "guid", true, "payrollRunId", ColumnKind.Plain
                , "The payroll run id.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "number", "int32", true, "number", ColumnKind.Plain, "The number.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "description", "string", true, "description", ColumnKind.Plain
                , "The description.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "year", "int32", true, "year", ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "period_start", "int32", true, "periodStart", ColumnKind.Plain
                , "The period start.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "period_end", "int32", true, "periodEnd", ColumnKind.Plain
                , "The period end.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "The created at.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "type", "string", true, "type", ColumnKind.Plain
                , "Type of the run.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "locked", "boolean", true, "locked", ColumnKind.Plain
                , "The locked.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "control", "boolean", true, "control", ColumnKind.Plain
                , "The control.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "visible_employee_login", "boolean", true, "visibleEmployeeLogin"
                , ColumnKind.Plain, "The visible employee login.", false);
        AddField(globalState, executionOptions, executionStep, oTable62, "visible_document_viewer", "boolean", true
                , "visibleDocumentViewer", ColumnKind.Plain, "The visible document viewer.", false);

        // PayrollRunEmployeesByRun declares two parameter triples: payroll_run_id (guid) for the
        // {payrollRunId} placeholder, and year (int32), which has no placeholder in the path.
        // {companyId} in the same path is not declared.
        ODataObjectDefinition oTable63 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "PayrollRunEmployeesByRun", "fenladex_nrs_payroll_run_employees_by_run", ApiScope.Parameterized,
            "getEmployeesInPayrollRun", "/api/companies/{companyId}/runs/{payrollRunId}/employees", true, null, [new(
                "payroll_run_id", "payrollRunId", "guid"), new("year", "year", "int32")], null
            , "company.payrollsettings.read", "The employees of a payroll run. Costs one request per run."));

        AddField(globalState, executionOptions, executionStep, oTable63, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "$payrollRunId" echoes the run the path was built with; the flag is false.
        AddField(globalState, executionOptions, executionStep, oTable63, "payroll_run_id", "guid", false, "$payrollRunId"
                , ColumnKind.Plain, "Unique identifier of the payroll run.", false);
        // year is a declared parameter but not a path placeholder, and its flag is false like the
        // path-bound columns. It is the year of the run that was asked for.
        AddField(globalState, executionOptions, executionStep, oTable63, "year", "int32", false, "$year", ColumnKind.Plain
                , "The year of the payroll run.", false);
        AddField(globalState, executionOptions, executionStep, oTable63, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "Employee unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable63, "employee_number", "int32", true, "employeeNumber"
                , ColumnKind.Plain, "The employee number.", false);

        // CompanyWorkCosts may send year and sets no key. Its rows carry period_year and
        // period_period from the body, besides the echoed year.
        ODataObjectDefinition oTable64 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "CompanyWorkCosts", "fenladex_nrs_company_work_costs", ApiScope.PerCompany, "getCompanyWorkCosts"
                , "/api/companies/{companyId}/workcost", true, null, null, ["year"], "company.payrollsettings.read",
            "The work costs (WKR) of each company for the year asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable64, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "period_year", "int32", true, "period.year", ColumnKind.Plain
                , "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "period_period", "int32", true, "period.period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_payroll", "decimal", true, "workCostPayroll"
                , ColumnKind.Plain, "The work cost payroll.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_financial", "decimal", true, "workCostFinancial"
                , ColumnKind.Plain, "The work cost financial.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "fiscal_wage", "decimal", true, "fiscalWage", ColumnKind.Plain
                , "The fiscal wage.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_available", "decimal", true, "workCostAvailable"
                , ColumnKind.Plain, "The work cost available.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_base", "decimal", true, "workCostBase", ColumnKind.Plain
                , "The work cost base.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_to_pay", "decimal", true, "workCostToPay"
                , ColumnKind.Plain, "The work cost to pay.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_estimated", "decimal", true, "workCostEstimated"
                , ColumnKind.Plain, "The work cost estimated.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "work_cost_paid", "decimal", true, "workCostPaid"
                , ColumnKind.Plain, "The work cost paid.", false);
        AddField(globalState, executionOptions, executionStep, oTable64, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // WageTaxReturns may send year and sets no key; year and period come from the body. The
        // "date" columns period_start and period_end sit alongside an int32 period number.
        ODataObjectDefinition oTable65 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "WageTaxReturns", "fenladex_nrs_wage_tax_returns", ApiScope.PerCompany, "getCompanyWageTaxes",
            "/api/companies/{companyId}/wagetaxes", true, null, null, ["year"], "company.payrollsettings.read",
            "The wage tax returns of each company for the year asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable65, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "wage_tax_id", "guid", true, "wageTaxId", ColumnKind.Plain
                , "The wage tax id.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "serial_number", "int32", true, "serialNumber"
                , ColumnKind.Plain, "The serial number.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "total_general", "int32", true, "totalGeneral"
                , ColumnKind.Plain, "The total general.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "payment_reference", "string", true, "paymentReference"
                , ColumnKind.Plain, "The payment reference.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "period", "int32", true, "period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "year", "int32", true, "year", ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "status", "string", true, "status", ColumnKind.Plain
                , "The status.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "sent_at", "datetime", true, "sentAt", ColumnKind.Plain
                , "The sent at.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "period_start", "date", true, "periodStart", ColumnKind.Plain
                , "The period start.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "period_end", "date", true, "periodEnd", ColumnKind.Plain
                , "The period end.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "correction_period_start", "date", true
                , "correctionPeriodStart", ColumnKind.Plain, "The correction period start.", false);
        AddField(globalState, executionOptions, executionStep, oTable65, "correction_period_end", "date", true, "correctionPeriodEnd"
                , ColumnKind.Plain, "The correction period end.", false);

        // PensionExports has the same shape as WageTaxReturns: year filter, no key, status and
        // sent time, and a correction range as two dates.
        ODataObjectDefinition oTable66 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll",
            "PensionExports", "fenladex_nrs_pension_exports", ApiScope.PerCompany, "getCompanyPensionExports",
            "/api/companies/{companyId}/pensionexport", true, null, null, ["year"], "company.payrollsettings.read",
            "The pension exports of each company for the year asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable66, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "pension_export_id", "guid", true, "pensionExportId"
                , ColumnKind.Plain, "The pension export id.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "serial_number", "int32", true, "serialNumber"
                , ColumnKind.Plain, "The serial number.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "period", "int32", true, "period", ColumnKind.Plain
                , "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "year", "int32", true, "year", ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "status", "string", true, "status", ColumnKind.Plain
                , "The status.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "sent_at", "datetime", true, "sentAt", ColumnKind.Plain
                , "The sent at.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "correction_start_date", "date", true, "correctionStartDate"
                , ColumnKind.Plain, "The correction start date.", false);
        AddField(globalState, executionOptions, executionStep, oTable66, "correction_end_date", "date", true, "correctionEndDate"
                , ColumnKind.Plain, "The correction end date.", false);

        // EmployeeInfosByEmployee binds the employee id column to {employeeId} through a triple
        // typed "guid". Its first column is still read from the body ("employeeId") with the flag
        // true, unlike the "$employeeId" columns of the other by-employee tables.
        ODataObjectDefinition oTable67 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeInfosByEmployee", "fenladex_nrs_employee_infos_by_employee", ApiScope.Parameterized, "getEmployee",
            "/api/employees/{employeeId}", true, null, [new(EmployeeIdParameterName, "employeeId", "guid")], null, "employee.info employee.info.read"
            , "The information of one employee."));

        AddField(globalState, executionOptions, executionStep, oTable67, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "The employee id.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_personal_info_id", "guid", true
                , "personalInfo.personalInfoId", ColumnKind.Plain, "The personal info id.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_employee_number", "int32", true
                , "personalInfo.basicInfo.employeeNumber", ColumnKind.Plain, "The employee number. Defined by the user, not unique.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_first_name", "string", true
                , "personalInfo.basicInfo.firstName", ColumnKind.Plain, "The employee's first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_first_name_in_full", "string", true
                , "personalInfo.basicInfo.firstNameInFull", ColumnKind.Plain, "First name In full.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_prefix", "string", true
                , "personalInfo.basicInfo.prefix", ColumnKind.Plain, "NL-only. The employee's prefix of the surname.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_initials", "string", true
                , "personalInfo.basicInfo.initials", ColumnKind.Plain, "The initials.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_last_name", "string", true
                , "personalInfo.basicInfo.lastName", ColumnKind.Plain, "The employee's last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_basic_info_employee_type", "string", true
                , "personalInfo.basicInfo.employeeType", ColumnKind.Plain, "Type of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_birth_date", "datetime", true
                , "personalInfo.birthInfo.birthDate", ColumnKind.Plain, "Personal data. The employee birth date.", false);
        // birth_country, nationality and ascription are kept as JSON here. EmployeePersonalInfos
        // flattens the same objects into code and description columns.
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_birth_country", "string", true
                , "personalInfo.birthInfo.birthCountry", ColumnKind.Json, "Country object.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_nationality", "string", true
                , "personalInfo.birthInfo.nationality", ColumnKind.Json, "Nationality object.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_deceased_on", "datetime", true
                , "personalInfo.birthInfo.deceasedOn", ColumnKind.Plain, "The employee deceased date.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_birth_info_gender", "string", true
                , "personalInfo.birthInfo.gender", ColumnKind.Plain, "Gender of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_private_email", "string", true
                , "personalInfo.contactInfo.privateEmail", ColumnKind.Plain, "Personal data. The employee private email.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_business_email", "string", true
                , "personalInfo.contactInfo.businessEmail", ColumnKind.Plain, "The employee business email.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_business_phone", "string", true
                , "personalInfo.contactInfo.businessPhone", ColumnKind.Plain, "The employee business phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_business_mobile_phone", "string"
                , true, "personalInfo.contactInfo.businessMobilePhone", ColumnKind.Plain, "The employee business mobile phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_private_phone", "string", true
                , "personalInfo.contactInfo.privatePhone", ColumnKind.Plain, "Personal data. The employee private phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_private_mobile_phone", "string"
                , true, "personalInfo.contactInfo.privateMobilePhone", ColumnKind.Plain, "Personal data. The employee private mobile phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_contact_info_other_phone", "string", true
                , "personalInfo.contactInfo.otherPhone", ColumnKind.Plain, "The employee other phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_partner_prefix", "string", true
                , "personalInfo.partnerInfo.partnerPrefix", ColumnKind.Plain, "The partner prefix.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_partner_name", "string", true
                , "personalInfo.partnerInfo.partnerName", ColumnKind.Plain, "The partner name.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_ascription", "string", true
                , "personalInfo.partnerInfo.ascription", ColumnKind.Json, "The ascription.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_partner_info_marital_status", "string", true
                , "personalInfo.partnerInfo.maritalStatus", ColumnKind.Plain, "List of available marital status.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_emergency_info_emergency_contact", "string", true
                , "personalInfo.emergencyInfo.emergencyContact", ColumnKind.Plain, "Personal data. The emergency contact.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_emergency_info_emergency_phone", "string", true
                , "personalInfo.emergencyInfo.emergencyPhone", ColumnKind.Plain, "Personal data. The emergency phone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_emergency_info_emergency_relationship", "string",
            true, "personalInfo.emergencyInfo.emergencyRelationship", ColumnKind.Plain, "The emergency relationship.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_period_year", "int32", true
                , "personalInfo.period.year", ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_period_period", "int32", true
                , "personalInfo.period.period", ColumnKind.Plain, "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "personal_info_created_at", "datetime", true
                , "personalInfo.createdAt", ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);
        // The manager object nests its own department and function, so paths reach three levels:
        // "manager.department.departmentId" becomes manager_department_department_id.
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_manager_id", "guid", true, "manager.managerId"
                , ColumnKind.Plain, "Manager unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_number", "int32", true, "manager.number", ColumnKind.Plain
                , "The manager's number.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_first_name", "string", true, "manager.firstName"
                , ColumnKind.Plain, "The manager's first name.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_last_name", "string", true, "manager.lastName"
                , ColumnKind.Plain, "The manager's last name.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_gender", "string", true, "manager.gender"
                , ColumnKind.Plain, "The manager's gender.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_department_department_id", "guid", true
                , "manager.department.departmentId", ColumnKind.Plain, "Department unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_department_code", "int32", true, "manager.department.code"
                , ColumnKind.Plain, "Department number that is set on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_department_description", "string", true
                , "manager.department.description", ColumnKind.Plain, "Department description.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_function_function_id", "guid", true
                , "manager.function.functionId", ColumnKind.Plain, "Function unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_function_code", "int32", true, "manager.function.code"
                , ColumnKind.Plain, "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_function_description", "string", true
                , "manager.function.description", ColumnKind.Plain, "Function description.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_phone_number", "string", true, "manager.phoneNumber"
                , ColumnKind.Plain, "The manager's phone number.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_cellphone", "string", true, "manager.cellphone"
                , ColumnKind.Plain, "The manager's cellphone.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_fax", "string", true, "manager.fax", ColumnKind.Plain
                , "The manager's fax.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "manager_email", "string", true, "manager.email", ColumnKind.Plain
                , "The manager's email.", false);
        // The employee's own department and function follow, with plain department_ and function_
        // prefixes. They are distinct from the manager's, which carry the manager_ prefix.
        AddField(globalState, executionOptions, executionStep, oTable67, "department_department_id", "guid", true, "department.departmentId"
                , ColumnKind.Plain, "Department unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "department_code", "int32", true, "department.code"
                , ColumnKind.Plain, "Department number that is set on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "department_description", "string", true
                , "department.description", ColumnKind.Plain, "Department description.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "function_function_id", "guid", true, "function.functionId"
                , ColumnKind.Plain, "Function unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "function_code", "int32", true, "function.code", ColumnKind.Plain
                , "Function number that shows on the webapp.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "function_description", "string", true, "function.description"
                , ColumnKind.Plain, "Function description.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_address_id", "guid", true, "address.addressId"
                , ColumnKind.Plain, "Address unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_is_default", "boolean", true, "address.isDefault"
                , ColumnKind.Plain, "Wheter the address is the default.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_type", "string", true, "address.type", ColumnKind.Plain
                , "List of available address types.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_street", "string", true, "address.street", ColumnKind.Plain
                , "Personal data. Name of the street.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_house_number", "string", true, "address.houseNumber"
                , ColumnKind.Plain, "Personal data. NL-only - House number.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_house_number_addition", "string", true
                , "address.houseNumberAddition", ColumnKind.Plain, "Personal data. NL-only - Additional house number information.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_postal_code", "string", true, "address.postalCode"
                , ColumnKind.Plain, "Personal data. Postal code.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_city", "string", true, "address.city", ColumnKind.Plain
                , "City.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_state_province", "string", true
                , "address.stateProvince", ColumnKind.Plain, "State/province name.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_country_iso_code", "string", true
                , "address.countryISOCode", ColumnKind.Plain, "Two-letter ISO country code.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_period_year", "int32", true, "address.period.year"
                , ColumnKind.Plain, "The year.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_period_period", "int32", true, "address.period.period"
                , ColumnKind.Plain, "The period.", false);
        AddField(globalState, executionOptions, executionStep, oTable67, "address_created_at", "datetime", true, "address.createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);

        // FixedHourComponentsByEmployee reads one employee, given through the parameter triple,
        // and may send year, period and createdFrom. FixedHourComponents further down calls the
        // same operation for every employee of a company.
        ODataObjectDefinition oTable68 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedHourComponentsByEmployee", "fenladex_nrs_fixed_hour_components_by_employee", ApiScope.Parameterized,
            "getFixedHourComponentsByEmployee", "/api/employees/{employeeId}/fixedhours", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period", "createdFrom"],
            "employee.payment employee.payment.read", "The fixed hour components of one employee for the period asked, by default the current one."));

        // "$employeeId" echoes the employee the path was built for, since the hour component
        // entries do not carry it.
        AddField(globalState, executionOptions, executionStep, oTable68, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Plain, "Hour component unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "hour_code", "int32", true, "hourCode", ColumnKind.Plain
                , "Code of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Plain, "Description of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "hours", "decimal", true, "hours", ColumnKind.Plain
                , "Amount of hours to be registered on this hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "comment", "string", true, "comment", ColumnKind.Plain
                , "Comment of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "end_year", "int32", true, "endYear", ColumnKind.Plain
                , "End year. Only applicable for fixed hour components.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "end_period", "int32", true, "endPeriod", ColumnKind.Plain
                , "End period. Only applicable for fixed hour components.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable68, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // VariableHourComponentsByEmployee matches FixedHourComponentsByEmployee for the variable
        // operation, without end year and end period columns.
        ODataObjectDefinition oTable69 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableHourComponentsByEmployee", "fenladex_nrs_variable_hour_components_by_employee", ApiScope.Parameterized,
            "getVariableHourComponentsByEmployee", "/api/employees/{employeeId}/variablehours", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period", "createdFrom"],
            "employee.payment employee.payment.read",
            "The variable hour components of one employee for the period asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable69, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Plain, "Hour component unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "hour_code", "int32", true, "hourCode", ColumnKind.Plain
                , "Code of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Plain, "Description of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "hours", "decimal", true, "hours", ColumnKind.Plain
                , "Amount of hours to be registered on this hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "comment", "string", true, "comment", ColumnKind.Plain
                , "Comment of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable69, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // FixedWorkedDaysByEmployee calls GetFixedDaysByEmployee for one employee and may send
        // year and period. The days come with an end year and an end period.
        ODataObjectDefinition oTable70 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedWorkedDaysByEmployee", "fenladex_nrs_fixed_worked_days_by_employee", ApiScope.Parameterized,
            "GetFixedDaysByEmployee", "/api/employees/{employeeId}/fixeddays", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period"], "employee.payment employee.payment.read",
            "The fixed worked days of one employee for the period asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable70, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable70, "days", "int32", true, "days", ColumnKind.Plain, "The days.", false);
        AddField(globalState, executionOptions, executionStep, oTable70, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Plain, "The days for wage components per day.", false);
        AddField(globalState, executionOptions, executionStep, oTable70, "end_period", "int32", true, "endPeriod", ColumnKind.Plain
                , "The end period.", false);
        AddField(globalState, executionOptions, executionStep, oTable70, "end_year", "int32", true, "endYear", ColumnKind.Plain
                , "The end year.", false);
        AddField(globalState, executionOptions, executionStep, oTable70, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable70, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // VariableWorkedDaysByEmployee calls GetVariableWorkedDays for one employee and has no end
        // columns.
        ODataObjectDefinition oTable71 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableWorkedDaysByEmployee", "fenladex_nrs_variable_worked_days_by_employee", ApiScope.Parameterized,
            "GetVariableWorkedDays", "/api/employees/{employeeId}/variabledays", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], ["year", "period"],
            "employee.payment employee.payment.read",
            "The variable worked days of one employee for the period asked, by default the current one."));

        AddField(globalState, executionOptions, executionStep, oTable71, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable71, "days", "int32", true, "days", ColumnKind.Plain, "The days.", false);
        AddField(globalState, executionOptions, executionStep, oTable71, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Plain, "The days for wage components per day.", false);
        AddField(globalState, executionOptions, executionStep, oTable71, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);
        AddField(globalState, executionOptions, executionStep, oTable71, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", false);

        // EmployeeDocumentTypesByEmployee lists the document types for one employee under the
        // employee.document scope pair.
        ODataObjectDefinition oTable72 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeDocumentTypesByEmployee", "fenladex_nrs_employee_document_types_by_employee", ApiScope.Parameterized,
            "getEmployeeDocumentTypes", "/api/employees/{employeeId}/documents/types", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], null,
            "employee.document employee.document.read",
            "The types of document that can be uploaded for one employee."));

        AddField(globalState, executionOptions, executionStep, oTable72, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable72, "document_type_id", "guid", true, "documentTypeId"
                , ColumnKind.Plain, "The document type id.", false);
        AddField(globalState, executionOptions, executionStep, oTable72, "name", "string", true, "name", ColumnKind.Plain, "The name.", false);

        // EmployeeDocumentFoldersByEmployee lists the folders of one employee's documents as id
        // and name, with no key.
        ODataObjectDefinition oTable73 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Employees"
                , "EmployeeDocumentFoldersByEmployee", "fenladex_nrs_employee_document_folders_by_employee", ApiScope.Parameterized,
            "getEmployeeDocumentFolders", "/api/employees/{employeeId}/documents/folders", true, null, [new(
                EmployeeIdParameterName, "employeeId", "guid")], null, "employee.document employee.document.read",
            "The folders of documents of one employee."));

        AddField(globalState, executionOptions, executionStep, oTable73, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", false);
        AddField(globalState, executionOptions, executionStep, oTable73, "id", "guid", true, "id", ColumnKind.Plain, "The id.", false);
        AddField(globalState, executionOptions, executionStep, oTable73, "name", "string", true, "name", ColumnKind.Plain, "The name.", false);

        // FixedHourComponents uses ApiScope.PerEmployee: per its description, it makes one request
        // per employee of each company and covers the current period. Example: a company with 50
        // employees costs 50 requests, where FixedHourComponentsByEmployee costs one. It is keyed
        // on hour_component_id and has all three actions. The delete, deleteEmployeeHours, is
        // shared with VariableHourComponents.
        ODataObjectDefinition oTable74 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedHourComponents", "fenladex_nrs_fixed_hour_components", ApiScope.PerEmployee,
            "getFixedHourComponentsByEmployee", "/api/employees/{employeeId}/fixedhours", true, null, null, [
                "year", "period", "createdFrom"], "employee.payment employee.payment.read",
            "The fixed hour components of every employee of each company for the current period. Costs one request per employee; use FixedHourComponentsByEmployee for one employee or another period.")
            {
                PrimaryKeyColumn = "hour_component_id",
                InsertAction = new ActionSpec("createFixedHourComponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_code", "hour_code"), new("hours", "hours"), new(
                "cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("comment", "comment"), new(
                "end_year", "end_year"), new("end_period", "end_period"), new("year", "year"), new("period", "period")]),
                UpdateAction = new ActionSpec("updateEmployeeFixedHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id"), new(
                "hour_code", "hour_code"), new("hours", "hours"), new("cost_center_id", "cost_center_id"), new(
                "cost_unit_id", "cost_unit_id"), new("comment", "comment"), new("end_year", "end_year"), new("end_period", "end_period"),
            new(
                "year", "year"), new("period", "period")]),
                DeleteAction = new ActionSpec("deleteEmployeeHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id")])
            });

        // Both the company and the employee come from '$' columns here: the company from the
        // partition and the employee from the per-employee fan-out. The entries themselves carry
        // neither.
        AddField(globalState, executionOptions, executionStep, oTable74, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // The last flag is true because every mapping lists the employee id first; a write row
        // must name its employee.
        AddField(globalState, executionOptions, executionStep, oTable74, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", true);
        // hour_component_id is writable because the update and delete mappings use it to pick the
        // component. The insert leaves it out.
        AddField(globalState, executionOptions, executionStep, oTable74, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Plain, "Hour component unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "hour_code", "int32", true, "hourCode", ColumnKind.Plain
                , "Code of the hour component.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Plain, "Description of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable74, "hours", "decimal", true, "hours", ColumnKind.Plain
                , "Amount of hours to be registered on this hour component.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "comment", "string", true, "comment", ColumnKind.Plain
                , "Comment of the hour component.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "end_year", "int32", true, "endYear", ColumnKind.Plain
                , "End year. Only applicable for fixed hour components.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "end_period", "int32", true, "endPeriod", ColumnKind.Plain
                , "End period. Only applicable for fixed hour components.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);
        AddField(globalState, executionOptions, executionStep, oTable74, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddField(globalState, executionOptions, executionStep, oTable74, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // VariableHourComponents is the per-employee form of the variable operation. Its insert
        // and update have no end year or end period, and its delete is the same
        // deleteEmployeeHours call as the fixed table.
        ODataObjectDefinition oTable75 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableHourComponents", "fenladex_nrs_variable_hour_components", ApiScope.PerEmployee,
            "getVariableHourComponentsByEmployee", "/api/employees/{employeeId}/variablehours", true, null, null, [
                "year", "period", "createdFrom"],
            "employee.payment employee.payment.read",
            "The variable hour components of every employee of each company for the current period. Costs one request per employee; use VariableHourComponentsByEmployee for one employee or another period.")
            {
                PrimaryKeyColumn = "hour_component_id",
                InsertAction = new ActionSpec("createVariableHourComponent", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_code", "hour_code"), new("hours", "hours"), new(
                "comment", "comment"), new("cost_center_id", "cost_center_id"), new("cost_unit_id", "cost_unit_id"), new("year", "year"),
            new(
                "period", "period")]),
                UpdateAction = new ActionSpec("updateEmployeeVariableHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id"), new(
                "hour_code", "hour_code"), new("hours", "hours"), new("cost_center_id", "cost_center_id"), new(
                "cost_unit_id", "cost_unit_id"), new("comment", "comment"), new("year", "year"), new("period", "period")]),
                DeleteAction = new ActionSpec("deleteEmployeeHours", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("hour_component_id", "hour_component_id")])
            });

        AddField(globalState, executionOptions, executionStep, oTable75, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable75, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "hour_component_id", "guid", true, "hourComponentId"
                , ColumnKind.Plain, "Hour component unique identifier.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "hour_code", "int32", true, "hourCode", ColumnKind.Plain
                , "Code of the hour component.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "hour_code_description", "string", true
                , "hourCodeDescription", ColumnKind.Plain, "Description of the hour component.", false);
        AddField(globalState, executionOptions, executionStep, oTable75, "hours", "decimal", true, "hours", ColumnKind.Plain
                , "Amount of hours to be registered on this hour component.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "cost_center_id", "guid", true, "costCenterId", ColumnKind.Plain
                , "The cost center id.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "cost_unit_id", "guid", true, "costUnitId", ColumnKind.Plain
                , "The cost unit id.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "comment", "string", true, "comment", ColumnKind.Plain
                , "Comment of the hour component.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "created_at", "datetime", true, "createdAt"
                , ColumnKind.Timestamp, "Time at which the object was created, timezone CET.", false);
        AddField(globalState, executionOptions, executionStep, oTable75, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddField(globalState, executionOptions, executionStep, oTable75, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // FixedWorkedDays is PerEmployee with no key and an insert only, CreateFixedWorkedDays. It
        // costs one request per employee, like the hour component tables.
        ODataObjectDefinition oTable76 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "FixedWorkedDays", "fenladex_nrs_fixed_worked_days", ApiScope.PerEmployee, "GetFixedDaysByEmployee",
            "/api/employees/{employeeId}/fixeddays", true, null, null, ["year", "period"],
            "employee.payment employee.payment.read",
            "The fixed worked days of every employee of each company for the current period. Costs one request per employee.")
            {
                InsertAction = new ActionSpec("CreateFixedWorkedDays", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("days", "days"), new(
                "days_for_wage_components_per_day", "days_for_wage_components_per_day"), new("end_period", "end_period"), new(
                "end_year", "end_year"), new("year", "year"), new("period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable76, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // As in FixedHourComponents, the employee id comes from the fan-out through '$', yet it is
        // writable because the insert mapping sends it.
        AddField(globalState, executionOptions, executionStep, oTable76, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", true);
        AddField(globalState, executionOptions, executionStep, oTable76, "days", "int32", true, "days", ColumnKind.Plain
                , "The days.", true);
        AddField(globalState, executionOptions, executionStep, oTable76, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Plain, "The days for wage components per day.", true);
        AddField(globalState, executionOptions, executionStep, oTable76, "end_period", "int32", true, "endPeriod", ColumnKind.Plain
                , "The end period.", true);
        AddField(globalState, executionOptions, executionStep, oTable76, "end_year", "int32", true, "endYear", ColumnKind.Plain
                , "The end year.", true);
        AddField(globalState, executionOptions, executionStep, oTable76, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddField(globalState, executionOptions, executionStep, oTable76, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // VariableWorkedDays is the variable counterpart: PerEmployee, insert only, and no end
        // period columns.
        ODataObjectDefinition oTable77 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll"
                , "VariableWorkedDays", "fenladex_nrs_variable_worked_days", ApiScope.PerEmployee, "GetVariableWorkedDays",
            "/api/employees/{employeeId}/variabledays", true, null, null, ["year", "period"],
            "employee.payment employee.payment.read",
            "The variable worked days of every employee of each company for the current period. Costs one request per employee.")
            {
                InsertAction = new ActionSpec("CreateVariableWorkedDays", [new(
                EmployeeIdParameterName, EmployeeIdParameterName), new("days", "days"), new(
                "days_for_wage_components_per_day", "days_for_wage_components_per_day"), new("year", "year"), new("period", "period")])
            });

        AddField(globalState, executionOptions, executionStep, oTable77, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        AddField(globalState, executionOptions, executionStep, oTable77, EmployeeIdParameterName, "guid", false, "$employeeId", ColumnKind.Plain
                , "Unique identifier of the employee.", true);
        AddField(globalState, executionOptions, executionStep, oTable77, "days", "int32", true, "days", ColumnKind.Plain
                , "The days.", true);
        AddField(globalState, executionOptions, executionStep, oTable77, "days_for_wage_components_per_day", "int32", true
                , "daysForWageComponentsPerDay", ColumnKind.Plain, "The days for wage components per day.", true);
        AddField(globalState, executionOptions, executionStep, oTable77, "year", "int32", true, "$year"
                , ColumnKind.Plain, "The year asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);
        AddField(globalState, executionOptions, executionStep, oTable77, "period", "int32", true, "$period"
                , ColumnKind.Plain, "The period asked for, from a filter on this column; empty when Nmbrs answered the current period.", true);

        // PayrollRunEmployees uses ApiScope.PerPayrollRun, costing one request per run per its
        // description. It is keyed on [payroll_run_id, employee id] because the same employee
        // appears in many runs. Example: an employee paid in twelve runs gives twelve rows with
        // one employee id and twelve run ids.
        ODataObjectDefinition oTable78 = NewODataObject(globalState, executionOptions, executionStep, metadata, new EntityRequestSpec("Payroll",
            "PayrollRunEmployees", "fenladex_nrs_payroll_run_employees", ApiScope.PerPayrollRun, "getEmployeesInPayrollRun",
            "/api/companies/{companyId}/runs/{payrollRunId}/employees", true, null, null, null, "company.payrollsettings.read",
            "The employees of every payroll run of each company, for the year asked, by default the current one. Costs one request per run.")
            { PrimaryKeyColumns = ["payroll_run_id", EmployeeIdParameterName] });

        AddField(globalState, executionOptions, executionStep, oTable78, CompanyIdParameterName, "guid", false, "$companyId", ColumnKind.Plain
                , "The company the row belongs to: the partition it was read from.", false);
        // "$payrollRunId" is filled from the run the request was made for and fills the
        // {payrollRunId} placeholder.
        AddField(globalState, executionOptions, executionStep, oTable78, "payroll_run_id", "guid", false, "$payrollRunId"
                , ColumnKind.Plain, "Unique identifier of the payroll run.", false);
        // year is a '$' column with the flag false, although the path has no {year}. Per its
        // description, it is the year of the payroll run behind the request.
        AddField(globalState, executionOptions, executionStep, oTable78, "year", "int32", false, "$year", ColumnKind.Plain
                , "The year of the payroll run.", false);
        // The employee id and number are the only body columns; everything else in the row
        // describes the request that produced it.
        AddField(globalState, executionOptions, executionStep, oTable78, EmployeeIdParameterName, "guid", true, "employeeId", ColumnKind.Plain
                , "Employee unique identifier.", false);
        AddField(globalState, executionOptions, executionStep, oTable78, "employee_number", "int32", true, "employeeNumber"
                , ColumnKind.Plain, "The employee number.", false);
    }
}

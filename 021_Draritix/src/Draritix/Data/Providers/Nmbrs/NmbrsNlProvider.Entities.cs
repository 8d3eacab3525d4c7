/*
 * Declares the Nmbrs SOAP tables that the provider exposes, in the part of NmbrsNlProvider that
 * ties the class to SoapProvider and IFileManagementProvider. RegisterDataContainerMetadata runs
 * the base registration first and then calls RegisterNmbrsEntities with MainCatalog as the
 * container name, so every table lands in the "Nmbrs" catalog under one of the schemas Company,
 * Employees or Debtor. Each table is created by AddNmbrsEntity, which records its service page,
 * SOAP operation, answer path and row path. Its columns are then attached by
 * AddSoapAttributeOnlyField, which looks the table up again by catalog, schema and table name. At
 * query time ConstructServiceRequests joins the API base address with the table's service page,
 * and GetRowsDataFromWebService posts the table's SoapAction, once per company for tables whose
 * filters name a company alias.
 */
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Nmbrs
{
    public partial class NmbrsNlProvider : SoapProvider, IFileManagementProvider
    {
        /// <summary>
        /// Registers every queryable entity of the Company, Employee and Debtor services on the
        /// given container. Each entity follows the same shape: first the server-side filters, then
        /// the table-function parameters, then the entity itself via AddNmbrsEntity, and then its
        /// columns via AddSoapAttributeOnlyField. Columns are attached by entity name, so an entity
        /// must be added before any of its fields, and the entity name string must match exactly in
        /// both calls. Entities inside the EnableExtendedEntities blocks exist only when that flag
        /// is set, so queries against them fail to resolve when it is off.
        /// </summary>
        private void RegisterNmbrsEntities(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string containerName)
        {
            // Three filters are declared, but only "runId" and "year" are table-function
            // parameters. The FieldRunID filter can be pushed to the service but cannot be passed
            // as an argument. Each filter name must equal the parameter name it feeds and the
            // element name the operation expects. Renaming either side on its own silently stops
            // the value from reaching the request.
            ServerSideFilters serverSideFilters = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, FieldRunID, null, FieldRunID), new ServerSideFilter(globalState, executionOptions, "runId", null, "runId"), new ServerSideFilter(globalState, executionOptions, "year", null, "year")]);
            // The constructor argument is the list capacity and matches the number of parameters
            // that follow (2). Both parameters are required, so the entity can only be queried
            // with runId and year supplied.
            TableFunctionParameterList parameters = new TableFunctionParameterList(2)
            {
            new TableFunctionParameter(globalState, executionOptions, "runId", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "year", "int32", "number", isPresenceRequired: true, null)
            };

            // The row path is null, so the response element itself is the single row. The one
            // Value column below reads the whole result element as a string rather than splitting
            // it into rows.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunCostCentersCostUnitsPerYearByCompanyRunYear", "{res:fenladex_nmbrs_company_run_cost_centers_cost_units_per_year_by_company_run_year}", CompanyServicePage, "Journals_GetByRunCostCenterCostUnitPerYear", null, serverSideFilters, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:Journals_GetByRunCostCenterCostUnitPerYearResponse", null, "ncs", null, null, parameters);
            // Reads the entire operation result as one string column. This column is the only
            // output of the entity.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunCostCentersCostUnitsPerYearByCompanyRunYear", "Value", "string", isRequired: true, null, null, null, ":prefix/ncs:Journals_GetByRunCostCenterCostUnitPerYearResult", null, null, null, null, null, XmlTypeCode.Element, null);
            // Extended entities are registered only when this flag is on. Otherwise these names do
            // not exist in the container metadata at all.
            if (EnableExtendedEntities)
            {
                // CompanyId is a filter but not a table-function parameter. Period and Year must
                // be given as parameters, while CompanyId can only arrive through a pushed-down
                // predicate.
                ServerSideFilters serverSideFilters2 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
                // Period comes before Year in this list, the reverse of the payroll workflow
                // tables further down. Because the list has two entries, parameters?.Count > 0
                // holds inside AddNmbrsEntity, so the table is registered with kind
                // "tablefunction"; a null or empty list would make it a plain "table".
                TableFunctionParameterList parameters2 = new TableFunctionParameterList(2)
                {
                new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null),
                new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
                };

                // One row is produced per SalaryTable2_GetResult element, and the Code,
                // Description and GuidSalaryTable columns are read beneath it.
                AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryTablesV2ByCompanyYearPeriod", "{res:fenladex_nmbrs_company_salary_tables_v2_by_company_year_period}", CompanyServicePage, "SalaryTable2_Get", null, serverSideFilters2, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryTable2_GetResponse", "/ncs:SalaryTable2_GetResult", "ncs", null, null, parameters2);
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryTablesV2ByCompanyYearPeriod", "Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
                // Column names only need to be unique within their table.
                // AddSoapAttributeOnlyField resolves the owning table from catalog, schema and
                // table name before it adds the column, so Description can recur in many tables
                // below without a clash.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryTablesV2ByCompanyYearPeriod", "Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
                // AddSoapAttributeOnlyField negates isRequired before handing it to the column
                // definition, so this column, like every column registered in this method, passes
                // false in that position. GuidSalaryTable is the only guid column of the salary
                // tables.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryTablesV2ByCompanyYearPeriod", "GuidSalaryTable", "guid", isRequired: true, null, null, null, ":prefix/ncs:GuidSalaryTable", null, null, null, null, null, XmlTypeCode.Element, null);
            }

            // EnableExtendedEntities is declared as a const true, so as the code stands every
            // block it guards, this one included, runs on each registration; the condition never
            // varies at run time. Setting the constant to false would remove the salary scales
            // table and its six columns in one step.
            if (EnableExtendedEntities)
            {
                // Uses the same filter and parameter layout as the salary-tables entity above.
                // Period and Year are required, and CompanyId is only a filter.
                ServerSideFilters serverSideFilters3 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
                // A separate list with the same two required int32 parameters as the salary
                // tables, Period then Year. Each AddNmbrsEntity call receives its own list object,
                // so editing one table's parameters leaves the others unchanged.
                TableFunctionParameterList parameters3 = new TableFunctionParameterList(2)
                {
                new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null),
                new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
                };

                // Rows are the SalaryTableScaleV2 elements under the result, so a table with no
                // scales yields no rows.
                AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "{res:fenladex_nmbrs_company_salary_scales_v2_by_company_year_period}", CompanyServicePage, "SalaryTable2_GetScales", null, serverSideFilters3, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryTable2_GetScalesResponse", "/ncs:SalaryTable2_GetScalesResult/ncs:SalaryTableScaleV2", "ncs", null, null, parameters3);
                // Scale is declared as string, not as a number, even though ScaleValue beside it
                // is decimal, so the element text of the scale is kept as written rather than
                // converted.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "Scale", "string", isRequired: true, null, null, null, ":prefix/ncs:Scale", null, null, null, null, null, XmlTypeCode.Element, null);
                // The column name SchaalDescription is taken unchanged from the element name. The
                // steps tables further down expose the same element as the optional filter
                // ScaleSchaalDescription, mapped to the path Scale/SchaalDescription.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "SchaalDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:SchaalDescription", null, null, null, null, null, XmlTypeCode.Element, null);
                // ScaleValue is typed decimal, as are the two percentage columns after it. The
                // steps tables accept the same value as the optional decimal parameter
                // ScaleScaleValue.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "ScaleValue", "decimal", isRequired: true, null, null, null, ":prefix/ncs:ScaleValue", null, null, null, null, null, XmlTypeCode.Element, null);
                // ScalePercentageMax and ScalePercentageMin on the next line form a pair read from
                // sibling elements of the same SalaryTableScaleV2 row.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "ScalePercentageMax", "decimal", isRequired: true, null, null, null, ":prefix/ncs:ScalePercentageMax", null, null, null, null, null, XmlTypeCode.Element, null);
                // ScalePercentageMin, like its Max partner, reappears in the steps tables as an
                // optional decimal filter, ScaleScalePercentageMin, sent as
                // Scale/ScalePercentageMin.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "ScalePercentageMin", "decimal", isRequired: true, null, null, null, ":prefix/ncs:ScalePercentageMin", null, null, null, null, null, XmlTypeCode.Element, null);
                // GuidSalaryTableScale is the only guid column of the scales table and the last
                // column registered for it before the block closes.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryScalesV2ByCompanyYearPeriod", "GuidSalaryTableScale", "guid", isRequired: true, null, null, null, ":prefix/ncs:GuidSalaryTableScale", null, null, null, null, null, XmlTypeCode.Element, null);
            }

            // Another block guarded by the same constant. It registers the first-generation steps
            // table with eight filters, seven parameters and three columns.
            if (EnableExtendedEntities)
            {
                // The Scale* filters map onto nested paths such as "Scale/Scale". The filter name
                // is the flat column name, while the last argument is the slash path sent to the
                // service. Keep the two in step when renaming.
                ServerSideFilters serverSideFilters4 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "ScaleScale", null, "Scale/Scale"), new ServerSideFilter(globalState, executionOptions, "ScaleSchaalDescription", null, "Scale/SchaalDescription"), new ServerSideFilter(globalState, executionOptions, "ScaleScaleValue", null, "Scale/ScaleValue"), new ServerSideFilter(globalState, executionOptions, "ScaleScalePercentageMax", null, "Scale/ScalePercentageMax"), new ServerSideFilter(globalState, executionOptions, "ScaleScalePercentageMin", null, "Scale/ScalePercentageMin"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
                // Capacity 7 matches the seven parameters. The five Scale* parameters are optional
                // (isRequired: false), so the steps can be fetched for a company, year and period
                // without naming a scale. Period and Year remain mandatory.
                TableFunctionParameterList parameters4 = new TableFunctionParameterList(7)
                {
                new TableFunctionParameter(globalState, executionOptions, "ScaleScale", "string", "varchar2", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleSchaalDescription", "string", "varchar2", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleScaleValue", "decimal", "number", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleScalePercentageMax", "decimal", "number", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleScalePercentageMin", "decimal", "number", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null),
                new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
                };

                // Calls the first-generation SalaryTable_GetSteps. The V2 entity below uses
                // SalaryTable2_GetSteps with the same filters, and only the V2 rows carry a
                // GuidSalaryTableStep column.
                AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsByCompanyScaleYearPeriod", "{res:fenladex_nmbrs_company_salary_steps_by_company_scale_year_period}", CompanyServicePage, "SalaryTable_GetSteps", null, serverSideFilters4, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryTable_GetStepsResponse", "/ncs:SalaryTable_GetStepsResult/ncs:SalaryTableStep", "ncs", null, null, parameters4);
                // Step is typed string, like Scale in the scales table. The V2 steps table further
                // down registers Step, StepDescription and StepValue with the same names, types
                // and relative paths, so a query can move between the two tables without renaming
                // these columns.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsByCompanyScaleYearPeriod", "Step", "string", isRequired: true, null, null, null, ":prefix/ncs:Step", null, null, null, null, null, XmlTypeCode.Element, null);
                // StepDescription is read from the same SalaryTableStep row as Step, through a
                // path that starts at :prefix like the other row columns.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsByCompanyScaleYearPeriod", "StepDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:StepDescription", null, null, null, null, null, XmlTypeCode.Element, null);
                // StepValue is decimal and is the last of this table's three columns.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsByCompanyScaleYearPeriod", "StepValue", "decimal", isRequired: true, null, null, null, ":prefix/ncs:StepValue", null, null, null, null, null, XmlTypeCode.Element, null);
            }

            // Guarded by the same const flag. Without this block the V2 steps table and its four
            // columns would be absent while the first-generation table above remained.
            if (EnableExtendedEntities)
            {
                // Mirrors the filter set of the non-V2 steps entity. The nested "Scale/..." paths
                // must stay identical for both operations.
                ServerSideFilters serverSideFilters5 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "ScaleScale", null, "Scale/Scale"), new ServerSideFilter(globalState, executionOptions, "ScaleSchaalDescription", null, "Scale/SchaalDescription"), new ServerSideFilter(globalState, executionOptions, "ScaleScaleValue", null, "Scale/ScaleValue"), new ServerSideFilter(globalState, executionOptions, "ScaleScalePercentageMax", null, "Scale/ScalePercentageMax"), new ServerSideFilter(globalState, executionOptions, "ScaleScalePercentageMin", null, "Scale/ScalePercentageMin"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
                // The same seven parameters in the same order as parameters4: the five optional
                // Scale values first, then the required Period and Year. Only the last two must be
                // present for the table function to run.
                TableFunctionParameterList parameters5 = new TableFunctionParameterList(7)
                {
                new TableFunctionParameter(globalState, executionOptions, "ScaleScale", "string", "varchar2", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleSchaalDescription", "string", "varchar2", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleScaleValue", "decimal", "number", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleScalePercentageMax", "decimal", "number", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "ScaleScalePercentageMin", "decimal", "number", isPresenceRequired: false, null),
                new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null),
                new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
                };

                // Rows are SalaryTableStepV2 elements. Compared with the first-generation steps
                // entity, this one adds GuidSalaryTableStep.
                AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsV2ByCompanyScaleYearPeriod", "{res:fenladex_nmbrs_company_salary_steps_v2_by_company_scale_year_period}", CompanyServicePage, "SalaryTable2_GetSteps", null, serverSideFilters5, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryTable2_GetStepsResponse", "/ncs:SalaryTable2_GetStepsResult/ncs:SalaryTableStepV2", "ncs", null, null, parameters5);
                // Step is read as string, matching the first-generation table. Its path uses the
                // ncs prefix, as the row path ncs:SalaryTableStepV2 does.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsV2ByCompanyScaleYearPeriod", "Step", "string", isRequired: true, null, null, null, ":prefix/ncs:Step", null, null, null, null, null, XmlTypeCode.Element, null);
                // StepDescription is a string read from the element of the same name in each V2
                // step row.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsV2ByCompanyScaleYearPeriod", "StepDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:StepDescription", null, null, null, null, null, XmlTypeCode.Element, null);
                // StepValue is decimal in both steps tables, so results from the two can be
                // combined without a type change.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsV2ByCompanyScaleYearPeriod", "StepValue", "decimal", isRequired: true, null, null, null, ":prefix/ncs:StepValue", null, null, null, null, null, XmlTypeCode.Element, null);
                // This is the column that the V2 table adds. The other three columns are shared by
                // name and type with CompanySalaryStepsByCompanyScaleYearPeriod.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanySalaryStepsV2ByCompanyScaleYearPeriod", "GuidSalaryTableStep", "guid", isRequired: true, null, null, null, ":prefix/ncs:GuidSalaryTableStep", null, null, null, null, null, XmlTypeCode.Element, null);
            }

            // CompanyId is the only filter, and there are no parameters. The entity can therefore
            // be listed without arguments, with CompanyId narrowing the result when it is pushed
            // down.
            ServerSideFilters serverSideFilters6 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
            // A null parameter list means the entity takes no table-function arguments.
            TableFunctionParameterList parameters6 = null;
            // The row path is the result element itself, so each address row sits directly under
            // Address_GetCurrentWithAddressTypeResult.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "{res:fenladex_nmbrs_company_current_addresses_with_address_type}", CompanyServicePage, "Address_GetCurrentWithAddressType", null, serverSideFilters6, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:Address_GetCurrentWithAddressTypeResponse", "/ncs:Address_GetCurrentWithAddressTypeResult", "ncs", null, null, parameters6);
            // Id is registered as int32. No primaryKeyField is passed to AddNmbrsEntity for this
            // or any other table in the method, so Id is an ordinary column rather than a declared
            // key.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "Id", "int32", isRequired: true, null, null, null, ":prefix/ncs:Id", null, null, null, null, null, XmlTypeCode.Element, null);
            // Default is typed boolean. The labour agreement tables further down use the same
            // column name and type for their own Default element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "Default", "boolean", isRequired: true, null, null, null, ":prefix/ncs:Default", null, null, null, null, null, XmlTypeCode.Element, null);
            // Street and the address columns that follow are plain strings read from elements of
            // the same name below each address row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "Street", "string", isRequired: true, null, null, null, ":prefix/ncs:Street", null, null, null, null, null, XmlTypeCode.Element, null);
            // HouseNumber is a string rather than an integer, so its element text is kept exactly
            // as the service returns it.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "HouseNumber", "string", isRequired: true, null, null, null, ":prefix/ncs:HouseNumber", null, null, null, null, null, XmlTypeCode.Element, null);
            // HouseNumberAddition is read separately from HouseNumber; the two are never joined
            // into one column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "HouseNumberAddition", "string", isRequired: true, null, null, null, ":prefix/ncs:HouseNumberAddition", null, null, null, null, null, XmlTypeCode.Element, null);
            // PostalCode is a string column. maxLength, scale and precision are null here, as they
            // are for every column in this method, so no length or numeric precision is declared.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "PostalCode", "string", isRequired: true, null, null, null, ":prefix/ncs:PostalCode", null, null, null, null, null, XmlTypeCode.Element, null);
            // City, a string column. Like every column here it is passed XmlTypeCode.Element, so
            // its value is taken from an element rather than an attribute.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "City", "string", isRequired: true, null, null, null, ":prefix/ncs:City", null, null, null, null, null, XmlTypeCode.Element, null);
            // StateProvince, a string column. No getValue delegate is passed for this or any other
            // column, so each value comes from its path alone.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "StateProvince", "string", isRequired: true, null, null, null, ":prefix/ncs:StateProvince", null, null, null, null, null, XmlTypeCode.Element, null);
            // CountryISOCode is read as text and closes the address table's nine columns.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentAddressesWithAddressType", "CountryISOCode", "string", isRequired: true, null, null, null, ":prefix/ncs:CountryISOCode", null, null, null, null, null, XmlTypeCode.Element, null);
            // A single CompanyId filter. AddNmbrsEntity treats a table as company specific when a
            // filter name is in CompanyIdAliases. In that case ConstructServiceRequests sends one
            // request per partition code, taken from executionOptions.Partitions when it has
            // entries and otherwise from SelectedPartitionCodes; when both give nothing, no
            // request is sent and no rows come back.
            ServerSideFilters serverSideFilters7 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
            // A null list makes parameters?.Count > 0 false in AddNmbrsEntity, so the hour codes
            // table is registered with kind "table" and can be selected from without any
            // arguments.
            TableFunctionParameterList parameters7 = null;
            // Rows are the HourCode elements of the Model2 hour codes. Code and Description are
            // the only columns.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyHourCodesModel2", "{res:fenladex_nmbrs_company_hour_codes_model2}", CompanyServicePage, "HourModel2_GetHourCodes", null, serverSideFilters7, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:HourModel2_GetHourCodesResponse", "/ncs:HourModel2_GetHourCodesResult/ncs:HourCode", "ncs", null, null, parameters7);
            // Code is int32 and is read from each ncs:HourCode row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyHourCodesModel2", "Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // Description of an hour code. The hour codes and wage codes tables register the same
            // two column names, each scoped to its own table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyHourCodesModel2", "Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // CompanyId alone again, so wage codes go through the same per-company request path as
            // the hour codes above.
            ServerSideFilters serverSideFilters8 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
            // With no parameters the wage codes table requires no arguments, so a plain select is
            // enough to list it.
            TableFunctionParameterList parameters8 = null;
            // Rows are the WageCode elements of the Model2 wage codes, with the same two-column
            // shape as the hour codes.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyWageCodesModel2", "{res:fenladex_nmbrs_company_wage_codes_model2}", CompanyServicePage, "WageModel2_GetWageCodes", null, serverSideFilters8, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:WageModel2_GetWageCodesResponse", "/ncs:WageModel2_GetWageCodesResult/ncs:WageCode", "ncs", null, null, parameters8);
            // Code is int32 in the wage codes, as it is in the hour codes.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyWageCodesModel2", "Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // Description completes the two-column shape of the wage codes.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyWageCodesModel2", "Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Entity is a required string parameter, and it selects which kind of identifier the
            // service maps. CompanyId is only a filter.
            ServerSideFilters serverSideFilters9 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "Entity", null, "Entity"), new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
            // A single required string parameter, so the capacity of 1 matches the one entry. Its
            // varchar2 type differs from the number type that the id parameters use.
            TableFunctionParameterList parameters9 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "Entity", "string", "varchar2", isPresenceRequired: true, null)
            };

            // Rows are Mapping elements nested under Mappings, and each row pairs an integer id
            // with its guid.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyIdMappingsByEntity", "{res:fenladex_nmbrs_company_id_mappings_by_entity}", CompanyServicePage, "Converter_GetByCompany_IntToGuid", null, serverSideFilters9, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:Converter_GetByCompany_IntToGuidResponse", "/ncs:Converter_GetByCompany_IntToGuidResult/ncs:Mappings/ncs:Mapping", "ncs", null, null, parameters9);
            // IdInt is the integer side of each mapping and is read from ncs:IdInt inside the
            // Mapping row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyIdMappingsByEntity", "IdInt", "int32", isRequired: true, null, null, null, ":prefix/ncs:IdInt", null, null, null, null, null, XmlTypeCode.Element, null);
            // IdGuid is the guid side of the same mapping row. The debtor mapping table further
            // down registers the same pair under the nds prefix.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyIdMappingsByEntity", "IdGuid", "guid", isRequired: true, null, null, null, ":prefix/ncs:IdGuid", null, null, null, null, null, XmlTypeCode.Element, null);
            // Here Year precedes Period in both the filters and the parameters. Parameter order
            // differs between entities in this method, so do not assume a common order when adding
            // arguments.
            ServerSideFilters serverSideFilters10 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period")]);
            // Year then Period, the reverse of parameters2 and parameters13. The order matches
            // serverSideFilters10 just above.
            TableFunctionParameterList parameters10 = new TableFunctionParameterList(2)
            {
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are the Tracks elements of PayrollWorkflow_Get. The actions entity below calls
            // the same operation and goes one level deeper.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowTracksByCompanyYearPeriod", "{res:fenladex_nmbrs_company_payroll_workflow_tracks_by_company_year_period}", CompanyServicePage, "PayrollWorkflow_Get", null, serverSideFilters10, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:PayrollWorkflow_GetResponse", "/ncs:PayrollWorkflow_GetResult/ncs:Tracks", "ncs", null, null, parameters10);
            // TrackName is a string read from each ncs:Tracks row. The actions table repeats it as
            // TracksTrackName through a :base path.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowTracksByCompanyYearPeriod", "TrackName", "string", isRequired: true, null, null, null, ":prefix/ncs:TrackName", null, null, null, null, null, XmlTypeCode.Element, null);
            // TrackStatus, also a string. The actions table carries it as TracksTrackStatus.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowTracksByCompanyYearPeriod", "TrackStatus", "string", isRequired: true, null, null, null, ":prefix/ncs:TrackStatus", null, null, null, null, null, XmlTypeCode.Element, null);
            // The tracks and actions tables post the same operation, but ConstructServiceRequests
            // puts the requested table name into each request's cache key, which is built as
            // service URL, table, partition code and parameter fingerprint joined in that order.
            // Their requests therefore stay separate.
            ServerSideFilters serverSideFilters11 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period")]);
            // The same Year-then-Period order as the tracks table, so one set of arguments serves
            // both tables.
            TableFunctionParameterList parameters11 = new TableFunctionParameterList(2)
            {
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null)
            };

            // Calls the same PayrollWorkflow_Get operation as the tracks entity but yields one row
            // per Actions element beneath each track. A track with no actions contributes no rows
            // here.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "{res:fenladex_nmbrs_company_payroll_workflow_actions_by_company_year_period}", CompanyServicePage, "PayrollWorkflow_Get", null, serverSideFilters11, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:PayrollWorkflow_GetResponse", "/ncs:PayrollWorkflow_GetResult/ncs:Tracks/ncs:Actions", "ncs", null, null, parameters11);
            // The ":base" paths are resolved from the response element, not from the action row.
            // The track name and status are therefore repeated on each action row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "TracksTrackName", "string", isRequired: true, null, null, null, ":base/ncs:PayrollWorkflow_GetResult/ncs:Tracks/ncs:TrackName", null, null, null, null, null, XmlTypeCode.Element, null);
            // The column name joins the parent element and the child element: Tracks plus
            // TrackStatus gives TracksTrackStatus, just as Tracks plus TrackName gave
            // TracksTrackName on the line above.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "TracksTrackStatus", "string", isRequired: true, null, null, null, ":base/ncs:PayrollWorkflow_GetResult/ncs:Tracks/ncs:TrackStatus", null, null, null, null, null, XmlTypeCode.Element, null);
            // ActionId is int32 and is read from the Actions row through :prefix, unlike the two
            // Tracks columns before it.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "ActionId", "int32", isRequired: true, null, null, null, ":prefix/ncs:ActionId", null, null, null, null, null, XmlTypeCode.Element, null);
            // ActionName is a string from the same Actions row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "ActionName", "string", isRequired: true, null, null, null, ":prefix/ncs:ActionName", null, null, null, null, null, XmlTypeCode.Element, null);
            // ActionStatusId is int32 and ActionStatus on the next line is string. Both come from
            // the same Actions row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "ActionStatusId", "int32", isRequired: true, null, null, null, ":prefix/ncs:ActionStatusId", null, null, null, null, null, XmlTypeCode.Element, null);
            // ActionStatus, the string partner of ActionStatusId.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "ActionStatus", "string", isRequired: true, null, null, null, ":prefix/ncs:ActionStatus", null, null, null, null, null, XmlTypeCode.Element, null);
            // RunAt is typed datetime, so the element text must parse as a date-time for the row
            // to convert.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPayrollWorkflowActionsByCompanyYearPeriod", "RunAt", "datetime", isRequired: true, null, null, null, ":prefix/ncs:RunAt", null, null, null, null, null, XmlTypeCode.Element, null);
            // CompanyId is the only filter, and there are no parameters.
            ServerSideFilters serverSideFilters12 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
            // A null list, so the contact persons table is a plain table. Its single CompanyId
            // filter decides, through CompanyIdAliases, whether its requests are repeated per
            // company.
            TableFunctionParameterList parameters12 = null;
            // The row path is the result element itself, so each contact-person row sits directly
            // under ContactPerson_GetResult.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "{res:fenladex_nmbrs_company_contact_persons}", CompanyServicePage, "ContactPerson_Get", null, serverSideFilters12, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:ContactPerson_GetResponse", "/ncs:ContactPerson_GetResult", "ncs", null, null, parameters12);
            // Email, a string column read from the contact person row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Email", "string", isRequired: true, null, null, null, ":prefix/ncs:Email", null, null, null, null, null, XmlTypeCode.Element, null);
            // Name of the contact person, also a string.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Name", "string", isRequired: true, null, null, null, ":prefix/ncs:Name", null, null, null, null, null, XmlTypeCode.Element, null);
            // Phone is a string, so separators and prefixes in the element text are kept.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Phone", "string", isRequired: true, null, null, null, ":prefix/ncs:Phone", null, null, null, null, null, XmlTypeCode.Element, null);
            // Gender is stored as text, not as a code number.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Gender", "string", isRequired: true, null, null, null, ":prefix/ncs:Gender", null, null, null, null, null, XmlTypeCode.Element, null);
            // MobilePhone is read separately from Phone above.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "MobilePhone", "string", isRequired: true, null, null, null, ":prefix/ncs:MobilePhone", null, null, null, null, null, XmlTypeCode.Element, null);
            // Fax, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Fax", "string", isRequired: true, null, null, null, ":prefix/ncs:Fax", null, null, null, null, null, XmlTypeCode.Element, null);
            // Function is a string column whose name is the same as the element name.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Function", "string", isRequired: true, null, null, null, ":prefix/ncs:Function", null, null, null, null, null, XmlTypeCode.Element, null);
            // Department, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Department", "string", isRequired: true, null, null, null, ":prefix/ncs:Department", null, null, null, null, null, XmlTypeCode.Element, null);
            // Number is the only non-string column of the contact persons; it is int32. The table
            // has nine columns in all.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyContactPersons", "Number", "int32", isRequired: true, null, null, null, ":prefix/ncs:Number", null, null, null, null, null, XmlTypeCode.Element, null);
            // Period and Year are required parameters, while CompanyId is filter-only. This
            // follows the same pattern as the salary-table entities.
            ServerSideFilters serverSideFilters13 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
            // Period then Year, both required, the same order as the salary tables. CompanyId
            // stays filter only.
            TableFunctionParameterList parameters13 = new TableFunctionParameterList(2)
            {
            new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are LabourAgreement elements. The nested model, industry, salary table and CAO
            // elements are flattened into Code/Description column pairs below.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "{res:fenladex_nmbrs_company_labour_agreements_by_company_year_period}", CompanyServicePage, "LabourAgreements_Get", null, serverSideFilters13, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:LabourAgreements_GetResponse", "/ncs:LabourAgreements_GetResult/ncs:LabourAgreement", "ncs", null, null, parameters13);
            // Id is int32 and is the first of the 32 columns of the labour agreement table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Id", "int32", isRequired: true, null, null, null, ":prefix/ncs:Id", null, null, null, null, null, XmlTypeCode.Element, null);
            // Guid is a guid column that sits beside the integer Id in the same row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Guid", "guid", isRequired: true, null, null, null, ":prefix/ncs:Guid", null, null, null, null, null, XmlTypeCode.Element, null);
            // Number is int32, like Id, and is read from its own element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Number", "int32", isRequired: true, null, null, null, ":prefix/ncs:Number", null, null, null, null, null, XmlTypeCode.Element, null);
            // Description of the labour agreement itself, as distinct from the nested Description
            // elements flattened below.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Default is boolean, as it is in the address table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Default", "boolean", isRequired: true, null, null, null, ":prefix/ncs:Default", null, null, null, null, null, XmlTypeCode.Element, null);
            // Each nested element is flattened into a Code/Description column pair with the
            // element name as prefix, for example ScheduleModel becomes ScheduleModelCode and
            // ScheduleModelDescription. The same naming is repeated in the current-agreements
            // entity below.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "ScheduleModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:ScheduleModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // The Description half of the ScheduleModel pair, read one level deeper through
            // ncs:ScheduleModel/ncs:Description.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "ScheduleModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:ScheduleModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModelCode comes from the first-generation WageModel element. WageModel2 follows
            // with the same shape under a separate element, so the two never share a column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "WageModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:WageModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModelDescription, the string half of the WageModel pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "WageModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:WageModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModel2Code is read from its own element, WageModel2, not from WageModel.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "WageModel2Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:WageModel2/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModel2Description closes the second wage model pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "WageModel2Description", "string", isRequired: true, null, null, null, ":prefix/ncs:WageModel2/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModelCode, int32, from ncs:HoursModel/ncs:Code.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "HoursModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:HoursModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModelDescription, the string half of the HoursModel pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "HoursModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:HoursModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModel2Code is kept apart from HoursModelCode in the same way as the two wage
            // model pairs.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "HoursModel2Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:HoursModel2/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModel2Description closes the second hours model pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "HoursModel2Description", "string", isRequired: true, null, null, null, ":prefix/ncs:HoursModel2/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // IndustryCode is the first of three industry pairs: Industry, Industry2 and
            // Industry3.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "IndustryCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:Industry/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // IndustryDescription, the string half of the first industry pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "IndustryDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:Industry/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry2Code, read from the ncs:Industry2 element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Industry2Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Industry2/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry2Description, the string half of the second industry pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Industry2Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Industry2/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry3Code, read from the ncs:Industry3 element, the last of the industry pairs.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Industry3Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Industry3/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry3Description closes the industry pairs.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "Industry3Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Industry3/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // LeaveModelCode, int32, from ncs:LeaveModel/ncs:Code.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "LeaveModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:LeaveModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // LeaveModelDescription, the string half of the LeaveModel pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "LeaveModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:LeaveModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursReservationModelCode is read from its own element and is distinct from
            // ReservationModelCode two lines below.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "HoursReservationModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:HoursReservationModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursReservationModelDescription, the string half of that pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "HoursReservationModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:HoursReservationModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // ReservationModelCode, int32, from ncs:ReservationModel/ncs:Code.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "ReservationModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:ReservationModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // ReservationModelDescription, the string half of the ReservationModel pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "ReservationModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:ReservationModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // SalaryTableCode refers to the salary table of the agreement. The salary tables
            // entity above lists that table's Code, typed int32 as here.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "SalaryTableCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:SalaryTable/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // SalaryTableDescription, the string half of the SalaryTable pair.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "SalaryTableDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:SalaryTable/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // CAOCode, int32, from ncs:CAO/ncs:Code.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "CAOCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:CAO/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // CAODescription is the last of the thirteen Code/Description pairs.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "CAODescription", "string", isRequired: true, null, null, null, ":prefix/ncs:CAO/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // BlnUseProvisional is boolean and is read directly from the row, not from a nested
            // element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsByCompanyYearPeriod", "BlnUseProvisional", "boolean", isRequired: true, null, null, null, ":prefix/ncs:BlnUseProvisional", null, null, null, null, null, XmlTypeCode.Element, null);
            // The current labour agreements need no year or period. CompanyId is the only filter.
            ServerSideFilters serverSideFilters14 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
            // A null list, so the current labour agreements are a plain table with no arguments.
            TableFunctionParameterList parameters14 = null;
            // Produces the same LabourAgreement row shape as the year/period entity. Any column
            // added to one entity should also be added to the other to keep them aligned.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "{res:fenladex_nmbrs_company_labour_agreements_current}", CompanyServicePage, "LabourAgreements_GetCurrent", null, serverSideFilters14, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:LabourAgreements_GetCurrentResponse", "/ncs:LabourAgreements_GetCurrentResult/ncs:LabourAgreement", "ncs", null, null, parameters14);
            // Id opens the same 32-column layout as the year/period labour agreement table, in the
            // same order.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Id", "int32", isRequired: true, null, null, null, ":prefix/ncs:Id", null, null, null, null, null, XmlTypeCode.Element, null);
            // Guid, a guid column, as in the year/period table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Guid", "guid", isRequired: true, null, null, null, ":prefix/ncs:Guid", null, null, null, null, null, XmlTypeCode.Element, null);
            // Number is int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Number", "int32", isRequired: true, null, null, null, ":prefix/ncs:Number", null, null, null, null, null, XmlTypeCode.Element, null);
            // Description of the agreement itself, read directly from the row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Default is boolean.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Default", "boolean", isRequired: true, null, null, null, ":prefix/ncs:Default", null, null, null, null, null, XmlTypeCode.Element, null);
            // ScheduleModelCode, the first of the thirteen flattened pairs, named by the same rule
            // as in the year/period table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "ScheduleModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:ScheduleModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // ScheduleModelDescription, read from ncs:ScheduleModel/ncs:Description.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "ScheduleModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:ScheduleModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModelCode, from the first-generation WageModel element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "WageModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:WageModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModelDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "WageModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:WageModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModel2Code, from the separate WageModel2 element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "WageModel2Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:WageModel2/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // WageModel2Description.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "WageModel2Description", "string", isRequired: true, null, null, null, ":prefix/ncs:WageModel2/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModelCode, int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "HoursModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:HoursModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModelDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "HoursModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:HoursModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModel2Code, kept apart from HoursModelCode.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "HoursModel2Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:HoursModel2/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursModel2Description.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "HoursModel2Description", "string", isRequired: true, null, null, null, ":prefix/ncs:HoursModel2/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // IndustryCode, the first of the three industry pairs.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "IndustryCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:Industry/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // IndustryDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "IndustryDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:Industry/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry2Code.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Industry2Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Industry2/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry2Description.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Industry2Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Industry2/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry3Code.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Industry3Code", "int32", isRequired: true, null, null, null, ":prefix/ncs:Industry3/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // Industry3Description.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "Industry3Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Industry3/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // LeaveModelCode.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "LeaveModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:LeaveModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // LeaveModelDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "LeaveModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:LeaveModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursReservationModelCode, distinct from ReservationModelCode below.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "HoursReservationModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:HoursReservationModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // HoursReservationModelDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "HoursReservationModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:HoursReservationModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // ReservationModelCode.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "ReservationModelCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:ReservationModel/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // ReservationModelDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "ReservationModelDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:ReservationModel/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // SalaryTableCode, int32, as in the year/period table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "SalaryTableCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:SalaryTable/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // SalaryTableDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "SalaryTableDescription", "string", isRequired: true, null, null, null, ":prefix/ncs:SalaryTable/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // CAOCode.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "CAOCode", "int32", isRequired: true, null, null, null, ":prefix/ncs:CAO/ncs:Code", null, null, null, null, null, XmlTypeCode.Element, null);
            // CAODescription, the last of the pairs.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "CAODescription", "string", isRequired: true, null, null, null, ":prefix/ncs:CAO/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // BlnUseProvisional is the 32nd and last column, which matches the year/period table
            // in count and order.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLabourAgreementsCurrent", "BlnUseProvisional", "boolean", isRequired: true, null, null, null, ":prefix/ncs:BlnUseProvisional", null, null, null, null, null, XmlTypeCode.Element, null);
            // Three required parameters are declared. LabourAgreementSettingsGroupId comes before
            // Year and Period, and CompanyId is filter-only.
            ServerSideFilters serverSideFilters15 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "LabourAgreementSettingsGroupId", null, "LabourAgreementSettingsGroupId"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period")]);
            // Capacity 3 for three required int32 parameters, so all three must be supplied before
            // CompanyLeaveTypeGroups_Get can be called for this table.
            TableFunctionParameterList parameters15 = new TableFunctionParameterList(3)
            {
            new TableFunctionParameter(globalState, executionOptions, "LabourAgreementSettingsGroupId", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are the CompanyLeaveTypeGroup elements. The leave-types entity below reuses the
            // same operation and reads deeper.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypeGroupsByCompanyGroupYearPeriod", "{res:fenladex_nmbrs_company_leave_type_groups_by_company_group_year_period}", CompanyServicePage, "CompanyLeaveTypeGroups_Get", null, serverSideFilters15, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:CompanyLeaveTypeGroups_GetResponse", "/ncs:CompanyLeaveTypeGroups_GetResult/ncs:CompanyLeaveTypeGroup", "ncs", null, null, parameters15);
            // Type is a string read from each CompanyLeaveTypeGroup row. The leave types table
            // exposes it again as CompanyLeaveTypeGroupType.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypeGroupsByCompanyGroupYearPeriod", "Type", "string", isRequired: true, null, null, null, ":prefix/ncs:Type", null, null, null, null, null, XmlTypeCode.Element, null);
            // Description of the group. The leave types table repeats it as
            // CompanyLeaveTypeGroupDescription.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypeGroupsByCompanyGroupYearPeriod", "Description", "string", isRequired: true, null, null, null, ":prefix/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // The same four filters as the groups table, in a new object, so both tables can be
            // narrowed by the same values.
            ServerSideFilters serverSideFilters16 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "LabourAgreementSettingsGroupId", null, "LabourAgreementSettingsGroupId"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period")]);
            // The same three required parameters, in the same order, as parameters15.
            TableFunctionParameterList parameters16 = new TableFunctionParameterList(3)
            {
            new TableFunctionParameter(globalState, executionOptions, "LabourAgreementSettingsGroupId", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null)
            };

            // Calls the same CompanyLeaveTypeGroups_Get operation as the group entity. It yields
            // one row per CompanyLeaveType under each group's CompanyLeaveBalance, so groups
            // without leave types produce no rows.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypesByCompanyGroupYearPeriod", "{res:fenladex_nmbrs_company_leave_types_by_company_group_year_period}", CompanyServicePage, "CompanyLeaveTypeGroups_Get", null, serverSideFilters16, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:CompanyLeaveTypeGroups_GetResponse", "/ncs:CompanyLeaveTypeGroups_GetResult/ncs:CompanyLeaveTypeGroup/ncs:CompanyLeaveBalance/ncs:CompanyLeaveType", "ncs", null, null, parameters16);
            // The ":base" paths read the owning group's Type and Description from the response
            // element, and these values are repeated on every leave-type row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypesByCompanyGroupYearPeriod", "CompanyLeaveTypeGroupType", "string", isRequired: true, null, null, null, ":base/ncs:CompanyLeaveTypeGroups_GetResult/ncs:CompanyLeaveTypeGroup/ncs:Type", null, null, null, null, null, XmlTypeCode.Element, null);
            // The group's Description, read through :base, in the same way as the group Type on
            // the line above.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypesByCompanyGroupYearPeriod", "CompanyLeaveTypeGroupDescription", "string", isRequired: true, null, null, null, ":base/ncs:CompanyLeaveTypeGroups_GetResult/ncs:CompanyLeaveTypeGroup/ncs:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // DescriptionLeaveBalance is read from the CompanyLeaveType row itself through
            // :prefix.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypesByCompanyGroupYearPeriod", "DescriptionLeaveBalance", "string", isRequired: true, null, null, null, ":prefix/ncs:DescriptionLeaveBalance", null, null, null, null, null, XmlTypeCode.Element, null);
            // FullTimeBalance is decimal, so fractional balances are kept.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypesByCompanyGroupYearPeriod", "FullTimeBalance", "decimal", isRequired: true, null, null, null, ":prefix/ncs:FullTimeBalance", null, null, null, null, null, XmlTypeCode.Element, null);
            // LeaveRoundingMethod is read as text and is the last of the five leave type columns.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyLeaveTypesByCompanyGroupYearPeriod", "LeaveRoundingMethod", "string", isRequired: true, null, null, null, ":prefix/ncs:LeaveRoundingMethod", null, null, null, null, null, XmlTypeCode.Element, null);
            // The parameter is named "intYear", not "Year". The name must match what
            // PensionExport_GetList expects, and the payslip v2 entity uses the same name.
            ServerSideFilters serverSideFilters17 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "intYear", null, "intYear")]);
            // One required int32 parameter, intYear. With it and the CompanyId filter the table
            // lists that year's pension exports.
            TableFunctionParameterList parameters17 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "intYear", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are the PensionExport elements. PensionExportID from these rows is the argument
            // the pension-export XML entity needs.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "{res:fenladex_nmbrs_company_pension_exports_by_company_year}", CompanyServicePage, "PensionExport_GetList", null, serverSideFilters17, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:PensionExport_GetListResponse", "/ncs:PensionExport_GetListResult/ncs:PensionExport", "ncs", null, null, parameters17);
            // PensionExportID is int32. Its value is what the pension export XML table below takes
            // as its required parameter.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "PensionExportID", "int32", isRequired: true, null, null, null, ":prefix/ncs:PensionExportID", null, null, null, null, null, XmlTypeCode.Element, null);
            // SerialNumber, int32, read from the same PensionExport row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "SerialNumber", "int32", isRequired: true, null, null, null, ":prefix/ncs:SerialNumber", null, null, null, null, null, XmlTypeCode.Element, null);
            // Period of the export, int32. This is a column only; the table has no Period filter.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "Period", "int32", isRequired: true, null, null, null, ":prefix/ncs:Period", null, null, null, null, null, XmlTypeCode.Element, null);
            // Year of the export as returned by the service, read from the row rather than taken
            // from the intYear argument.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "Year", "int32", isRequired: true, null, null, null, ":prefix/ncs:Year", null, null, null, null, null, XmlTypeCode.Element, null);
            // Status is a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "Status", "string", isRequired: true, null, null, null, ":prefix/ncs:Status", null, null, null, null, null, XmlTypeCode.Element, null);
            // SentAt is typed datetime, like the two correction columns below.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "SentAt", "datetime", isRequired: true, null, null, null, ":prefix/ncs:SentAt", null, null, null, null, null, XmlTypeCode.Element, null);
            // The correction period start and end are typed datetime, so the element text must
            // parse as a date-time.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "CorrectionTijdvakStart", "datetime", isRequired: true, null, null, null, ":prefix/ncs:CorrectionTijdvakStart", null, null, null, null, null, XmlTypeCode.Element, null);
            // CorrectionTijdvakEnd pairs with CorrectionTijdvakStart above and closes the eight
            // pension export columns.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportsByCompanyYear", "CorrectionTijdvakEnd", "datetime", isRequired: true, null, null, null, ":prefix/ncs:CorrectionTijdvakEnd", null, null, null, null, null, XmlTypeCode.Element, null);
            // Guarded by the constant flag, which is true, so the pension export XML table is
            // registered on every run.
            if (EnableExtendedEntities)
            {
                // PensionExportID is required. It is the value read from the pension exports list
                // above.
                ServerSideFilters serverSideFilters18 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "PensionExportID", null, "PensionExportID"), new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
                // A single required int32 parameter, matching the PensionExportID column type of
                // the list table above.
                TableFunctionParameterList parameters18 = new TableFunctionParameterList(1)
                {
                    new TableFunctionParameter(globalState, executionOptions, "PensionExportID", "int32", "number", isPresenceRequired: true, null)
                };

                // The row path is null, so the single Value column holds the whole
                // PensionExport_GetXMLResult text.
                AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportXmlByCompanyPensionExport", "{res:fenladex_nmbrs_company_pension_export_xml_by_company_pension_export}", CompanyServicePage, "PensionExport_GetXML", null, serverSideFilters18, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:PensionExport_GetXMLResponse", null, "ncs", null, null, parameters18);
                // The only column of the XML table. It is string typed and read from
                // ncs:PensionExport_GetXMLResult below the response.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyPensionExportXmlByCompanyPensionExport", "Value", "string", isRequired: true, null, null, null, ":prefix/ncs:PensionExport_GetXMLResult", null, null, null, null, null, XmlTypeCode.Element, null);
            }

            // FieldBy is used both as a filter and as a required int32 parameter alongside RunID.
            // Its name comes from the shared field constant, so changing that constant changes
            // what is sent.
            ServerSideFilters serverSideFilters19 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, FieldBy, null, FieldBy), new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "RunID", null, "RunID")]);
            // FieldBy holds "EmployeeId", so the first parameter is named EmployeeId, as in the
            // employee tables further down, followed by RunID. Both are required int32 values.
            TableFunctionParameterList parameters19 = new TableFunctionParameterList(2)
            {
            new TableFunctionParameter(globalState, executionOptions, FieldBy, "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "RunID", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are the Payslip elements of the run, with one PDF column per row.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunEmployeePayslipPdfsByCompanyEmployeeRun", "{res:fenladex_nmbrs_company_run_employee_payslip_pdfs_by_company_employee_run}", CompanyServicePage, "SalaryDocuments_GetEmployeePayslipsPDFByRunCompany", null, serverSideFilters19, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryDocuments_GetEmployeePayslipsPDFByRunCompanyResponse", "/ncs:SalaryDocuments_GetEmployeePayslipsPDFByRunCompanyResult/ncs:Payslip", "ncs", null, null, parameters19);
            // The PDF column is typed binary, so the element content is exposed as bytes rather
            // than as a string.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunEmployeePayslipPdfsByCompanyEmployeeRun", "PDF", "binary", isRequired: true, null, null, null, ":prefix/ncs:PDF", null, null, null, null, null, XmlTypeCode.Element, null);
            // The v2 payslip call adds "intYear" to the first-generation set. All three parameters
            // are required.
            ServerSideFilters serverSideFilters20 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, FieldBy, null, FieldBy), new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "RunID", null, "RunID"), new ServerSideFilter(globalState, executionOptions, "intYear", null, "intYear")]);
            // Three required int32 parameters, FieldBy, RunID and intYear, in that order. The
            // intYear spelling matches the pension exports list.
            TableFunctionParameterList parameters20 = new TableFunctionParameterList(3)
            {
            new TableFunctionParameter(globalState, executionOptions, FieldBy, "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "RunID", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "intYear", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are the Payslip elements of the _v2 operation, which has the same single PDF
            // column as the first-generation entity.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunEmployeePayslipPdfsV2ByCompanyEmployeeRunYear", "{res:fenladex_nmbrs_company_run_employee_payslip_pdfs_v2_by_company_employee_run_year}", CompanyServicePage, "SalaryDocuments_GetEmployeePayslipsPDFByRunCompany_v2", null, serverSideFilters20, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryDocuments_GetEmployeePayslipsPDFByRunCompany_v2Response", "/ncs:SalaryDocuments_GetEmployeePayslipsPDFByRunCompany_v2Result/ncs:Payslip", "ncs", null, null, parameters20);
            // PDF, typed binary, is the only column, exactly as in the first-generation payslip
            // table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunEmployeePayslipPdfsV2ByCompanyEmployeeRunYear", "PDF", "binary", isRequired: true, null, null, null, ":prefix/ncs:PDF", null, null, null, null, null, XmlTypeCode.Element, null);
            // paymentDate is a datetime parameter, while the others are int32. It is required, so
            // the SEPA file can only be fetched for a specific payment date.
            ServerSideFilters serverSideFilters21 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "RunID", null, "RunID"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year"), new ServerSideFilter(globalState, executionOptions, "paymentDate", null, "paymentDate")]);
            // Three parameters: RunID and Year as int32, then paymentDate with type and database
            // type both "datetime". All three are required.
            TableFunctionParameterList parameters21 = new TableFunctionParameterList(3)
            {
            new TableFunctionParameter(globalState, executionOptions, "RunID", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "paymentDate", "datetime", "datetime", isPresenceRequired: true, null)
            };

            // The row path is null, so the whole SalaryDocuments_GetSEPAResult is returned as one
            // Value string.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunSepaFilesByCompanyRunYearPaymentDate", "{res:fenladex_nmbrs_company_run_sepa_files_by_company_run_year_payment_date}", CompanyServicePage, "SalaryDocuments_GetSEPA", null, serverSideFilters21, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryDocuments_GetSEPAResponse", null, "ncs", null, null, parameters21);
            // The only column of the SEPA table, a string read from
            // ncs:SalaryDocuments_GetSEPAResult.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunSepaFilesByCompanyRunYearPaymentDate", "Value", "string", isRequired: true, null, null, null, ":prefix/ncs:SalaryDocuments_GetSEPAResult", null, null, null, null, null, XmlTypeCode.Element, null);
            // Uses the same arguments as the SEPA entity plus a required WageTaxID, which comes
            // before paymentDate.
            ServerSideFilters serverSideFilters22 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId"), new ServerSideFilter(globalState, executionOptions, "RunID", null, "RunID"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year"), new ServerSideFilter(globalState, executionOptions, "WageTaxID", null, "WageTaxID"), new ServerSideFilter(globalState, executionOptions, "paymentDate", null, "paymentDate")]);
            // Capacity 4 for four required parameters: RunID, Year, WageTaxID and paymentDate. The
            // order matches serverSideFilters22 after CompanyId.
            TableFunctionParameterList parameters22 = new TableFunctionParameterList(4)
            {
            new TableFunctionParameter(globalState, executionOptions, "RunID", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "WageTaxID", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "paymentDate", "datetime", "datetime", isPresenceRequired: true, null)
            };

            // The row path is null, so the whole SalaryDocuments_GetSEPA_TaxResult is returned as
            // one Value string.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunSepaTaxFilesByCompanyRunYearWageTaxPaymentDate", "{res:fenladex_nmbrs_company_run_sepa_tax_files_by_company_run_year_wage_tax_payment_date}", CompanyServicePage, "SalaryDocuments_GetSEPA_Tax", null, serverSideFilters22, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:SalaryDocuments_GetSEPA_TaxResponse", null, "ncs", null, null, parameters22);
            // The only column of the SEPA tax table, a string read from
            // ncs:SalaryDocuments_GetSEPA_TaxResult.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyRunSepaTaxFilesByCompanyRunYearWageTaxPaymentDate", "Value", "string", isRequired: true, null, null, null, ":prefix/ncs:SalaryDocuments_GetSEPA_TaxResult", null, null, null, null, null, XmlTypeCode.Element, null);
            // Guarded by the constant flag, so the wage tax XML table is always registered as the
            // code stands.
            if (EnableExtendedEntities)
            {
                // LoonaangifteID is required, and CompanyId is filter-only.
                ServerSideFilters serverSideFilters23 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "LoonaangifteID", null, "LoonaangifteID"), new ServerSideFilter(globalState, executionOptions, "CompanyId", null, "CompanyId")]);
                // A single required int32 parameter, LoonaangifteID, the same name as its filter.
                TableFunctionParameterList parameters23 = new TableFunctionParameterList(1)
                {
                    new TableFunctionParameter(globalState, executionOptions, "LoonaangifteID", "int32", "number", isPresenceRequired: true, null)
                };

                // The row path is null, so the whole WageTax_GetXMLResult is returned as one Value
                // string.
                AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyWageTaxXmlByCompanyWageTax", "{res:fenladex_nmbrs_company_wage_tax_xml_by_company_wage_tax}", CompanyServicePage, "WageTax_GetXML", null, serverSideFilters23, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:WageTax_GetXMLResponse", null, "ncs", null, null, parameters23);
                // The only column, a string read from ncs:WageTax_GetXMLResult.
                AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyWageTaxXmlByCompanyWageTax", "Value", "string", isRequired: true, null, null, null, ":prefix/ncs:WageTax_GetXMLResult", null, null, null, null, null, XmlTypeCode.Element, null);
            }

            // EmployeeId is both the only filter and the only required parameter.
            ServerSideFilters serverSideFilters24 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "EmployeeId", null, "EmployeeId")]);
            // A single required int32 parameter. Unlike the company tables above, this one has no
            // CompanyId filter, so AddNmbrsEntity marks it company specific only if EmployeeId is
            // in CompanyIdAliases.
            TableFunctionParameterList parameters24 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "EmployeeId", "int32", "number", isPresenceRequired: true, null)
            };

            // Caching of the definitions list is disabled here and for every entity registered
            // after this point. The company entities above it have caching enabled.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "{res:fenladex_nmbrs_company_current_by_employee}", CompanyServicePage, "Company_GetCurrentByEmployeeId", null, serverSideFilters24, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/ncs:Company_GetCurrentByEmployeeIdResponse", "/ncs:Company_GetCurrentByEmployeeIdResult", "ncs", null, null, parameters24);
            // ID is spelled in capitals here, unlike Id in the address and labour agreement
            // tables, matching the element ncs:ID.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "ID", "int32", isRequired: true, null, null, null, ":prefix/ncs:ID", null, null, null, null, null, XmlTypeCode.Element, null);
            // Number is int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "Number", "int32", isRequired: true, null, null, null, ":prefix/ncs:Number", null, null, null, null, null, XmlTypeCode.Element, null);
            // Name, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "Name", "string", isRequired: true, null, null, null, ":prefix/ncs:Name", null, null, null, null, null, XmlTypeCode.Element, null);
            // PhoneNumber is a string, so the element text is kept as returned.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "PhoneNumber", "string", isRequired: true, null, null, null, ":prefix/ncs:PhoneNumber", null, null, null, null, null, XmlTypeCode.Element, null);
            // FaxNumber, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "FaxNumber", "string", isRequired: true, null, null, null, ":prefix/ncs:FaxNumber", null, null, null, null, null, XmlTypeCode.Element, null);
            // Email, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "Email", "string", isRequired: true, null, null, null, ":prefix/ncs:Email", null, null, null, null, null, XmlTypeCode.Element, null);
            // Website, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "Website", "string", isRequired: true, null, null, null, ":prefix/ncs:Website", null, null, null, null, null, XmlTypeCode.Element, null);
            // LoonaangifteTijdvak is read as text, not as a number.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "LoonaangifteTijdvak", "string", isRequired: true, null, null, null, ":prefix/ncs:LoonaangifteTijdvak", null, null, null, null, null, XmlTypeCode.Element, null);
            // KvkNr is a string and is the ninth and last column of the current company table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, CompanyServiceName, "CompanyCurrentByEmployee", "KvkNr", "string", isRequired: true, null, null, null, ":prefix/ncs:KvkNr", null, null, null, null, null, XmlTypeCode.Element, null);
            // EmployeeId, Period and Year, with Period before Year. A company filter is absent, so
            // per-company repetition depends only on whether one of these names is in
            // CompanyIdAliases.
            ServerSideFilters serverSideFilters25 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "EmployeeId", null, "EmployeeId"), new ServerSideFilter(globalState, executionOptions, "Period", null, "Period"), new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
            // Three required int32 parameters in the same order as the filters: EmployeeId,
            // Period, Year.
            TableFunctionParameterList parameters25 = new TableFunctionParameterList(3)
            {
            new TableFunctionParameter(globalState, executionOptions, "EmployeeId", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Period", "int32", "number", isPresenceRequired: true, null),
            new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
            };

            // The service page is the literal "EmployeeService.asmx" with prefix "nes", not the
            // CompanyServicePage constant. The row and field paths must use "nes" to resolve.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeeDaysVariableWorkedByEmployeeYearPeriod", "{res:fenladex_nmbrs_employee_days_variable_worked_by_employee_year_period}", "EmployeeService.asmx", "DaysVarWorked_Get", null, serverSideFilters25, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nes:DaysVarWorked_GetResponse", "/nes:DaysVarWorked_GetResult", "nes", null, null, parameters25);
            // Days and PlusMinusDaysForWageComp are read directly under the result element, so the
            // entity returns one row per call.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeeDaysVariableWorkedByEmployeeYearPeriod", "Days", "int32", isRequired: true, null, null, null, ":prefix/nes:Days", null, null, null, null, null, XmlTypeCode.Element, null);
            // PlusMinusDaysForWageComp is int32 and is read from the same result element as Days.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeeDaysVariableWorkedByEmployeeYearPeriod", "PlusMinusDaysForWageComp", "int32", isRequired: true, null, null, null, ":prefix/nes:PlusMinusDaysForWageComp", null, null, null, null, null, XmlTypeCode.Element, null);
            // EmployeeId as the only filter, the same as the company-by-employee table.
            ServerSideFilters serverSideFilters26 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "EmployeeId", null, "EmployeeId")]);
            // One required int32 parameter, EmployeeId; without it the current period values
            // cannot be requested.
            TableFunctionParameterList parameters26 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "EmployeeId", "int32", "number", isPresenceRequired: true, null)
            };

            // Returns the current period's values for an employee, so no year or period is needed.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePeriodDaysVariableWorkedCurrentByEmployee", "{res:fenladex_nmbrs_employee_period_days_variable_worked_current_by_employee}", "EmployeeService.asmx", "DaysVarWorked_GetCurrent", null, serverSideFilters26, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nes:DaysVarWorked_GetCurrentResponse", "/nes:DaysVarWorked_GetCurrentResult", "nes", null, null, parameters26);
            // Days is int32 and has the same name and path as in the year/period table, so the two
            // tables return matching columns.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePeriodDaysVariableWorkedCurrentByEmployee", "Days", "int32", isRequired: true, null, null, null, ":prefix/nes:Days", null, null, null, null, null, XmlTypeCode.Element, null);
            // PlusMinusDaysForWageComp, int32, the second and last column, as in the year/period
            // table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePeriodDaysVariableWorkedCurrentByEmployee", "PlusMinusDaysForWageComp", "int32", isRequired: true, null, null, null, ":prefix/nes:PlusMinusDaysForWageComp", null, null, null, null, null, XmlTypeCode.Element, null);
            // The filter is "CompanyID", with a capital D, unlike the "CompanyId" used by the
            // company-service entities. The name must match this operation's element, so keep the
            // casing.
            ServerSideFilters serverSideFilters27 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "CompanyID", null, "CompanyID")]);
            // A null list, so the personal information table is a plain table. Whether the
            // "CompanyID" filter makes it company specific depends on whether CompanyIdAliases
            // contains this spelling.
            TableFunctionParameterList parameters27 = null;
            // Rows are the PersonalInfo_V2 elements nested under each PersonalInfoItem's
            // EmployeePersonalInfos. An item without personal infos contributes no rows.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "{res:fenladex_nmbrs_employee_personal_informations_without_bsn}", "EmployeeService.asmx", "PersonalInfoWithoutBSN_Get_GetAllEmployeesByCompany", null, serverSideFilters27, enableGetAllDefinitionsCaching: true, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nes:PersonalInfoWithoutBSN_Get_GetAllEmployeesByCompanyResponse", "/nes:PersonalInfoWithoutBSN_Get_GetAllEmployeesByCompanyResult/nes:PersonalInfoItem/nes:EmployeePersonalInfos/nes:PersonalInfo_V2", "nes", null, null, parameters27);
            // Read through ":base", so the owning PersonalInfoItem's EmployeeId is repeated on
            // every personal-info row of that employee.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "PersonalInfoItemEmployeeId", "int32", isRequired: true, null, null, null, ":base/nes:PersonalInfoWithoutBSN_Get_GetAllEmployeesByCompanyResult/nes:PersonalInfoItem/nes:EmployeeId", null, null, null, null, null, XmlTypeCode.Element, null);
            // Id is the personal info row's own id, as distinct from PersonalInfoItemEmployeeId
            // above, which comes from the owning item.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Id", "int32", isRequired: true, null, null, null, ":prefix/nes:Id", null, null, null, null, null, XmlTypeCode.Element, null);
            // DisplayName, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "DisplayName", "string", isRequired: true, null, null, null, ":prefix/nes:DisplayName", null, null, null, null, null, XmlTypeCode.Element, null);
            // EmployeeNumber is int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "EmployeeNumber", "int32", isRequired: true, null, null, null, ":prefix/nes:EmployeeNumber", null, null, null, null, null, XmlTypeCode.Element, null);
            // BSN is read as a string from the element of the same name.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "BSN", "string", isRequired: true, null, null, null, ":prefix/nes:BSN", null, null, null, null, null, XmlTypeCode.Element, null);
            // Title is a string; TitleAfter further down is a separate element and column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Title", "string", isRequired: true, null, null, null, ":prefix/nes:Title", null, null, null, null, null, XmlTypeCode.Element, null);
            // FirstName, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "FirstName", "string", isRequired: true, null, null, null, ":prefix/nes:FirstName", null, null, null, null, null, XmlTypeCode.Element, null);
            // Initials, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Initials", "string", isRequired: true, null, null, null, ":prefix/nes:Initials", null, null, null, null, null, XmlTypeCode.Element, null);
            // Prefix is a string column read from nes:Prefix; the :prefix at the start of its path
            // is the row marker, not this element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Prefix", "string", isRequired: true, null, null, null, ":prefix/nes:Prefix", null, null, null, null, null, XmlTypeCode.Element, null);
            // LastName, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "LastName", "string", isRequired: true, null, null, null, ":prefix/nes:LastName", null, null, null, null, null, XmlTypeCode.Element, null);
            // Nickname, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Nickname", "string", isRequired: true, null, null, null, ":prefix/nes:Nickname", null, null, null, null, null, XmlTypeCode.Element, null);
            // Gender is stored as text, as in the contact persons table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Gender", "string", isRequired: true, null, null, null, ":prefix/nes:Gender", null, null, null, null, null, XmlTypeCode.Element, null);
            // NationalityCode is int32, while CountryOfBirthISOCode further down is a string.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "NationalityCode", "int32", isRequired: true, null, null, null, ":prefix/nes:NationalityCode", null, null, null, null, null, XmlTypeCode.Element, null);
            // PlaceOfBirth, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "PlaceOfBirth", "string", isRequired: true, null, null, null, ":prefix/nes:PlaceOfBirth", null, null, null, null, null, XmlTypeCode.Element, null);
            // CountryOfBirthISOCode is a string, the same type as CountryISOCode in the address
            // table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "CountryOfBirthISOCode", "string", isRequired: true, null, null, null, ":prefix/nes:CountryOfBirthISOCode", null, null, null, null, null, XmlTypeCode.Element, null);
            // IdentificationNumber is a string; its kind is given by IdentificationType on the
            // next line.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "IdentificationNumber", "string", isRequired: true, null, null, null, ":prefix/nes:IdentificationNumber", null, null, null, null, null, XmlTypeCode.Element, null);
            // IdentificationType is int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "IdentificationType", "int32", isRequired: true, null, null, null, ":prefix/nes:IdentificationType", null, null, null, null, null, XmlTypeCode.Element, null);
            // PartnerPrefix, a string column paired with PartnerLastName.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "PartnerPrefix", "string", isRequired: true, null, null, null, ":prefix/nes:PartnerPrefix", null, null, null, null, null, XmlTypeCode.Element, null);
            // PartnerLastName, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "PartnerLastName", "string", isRequired: true, null, null, null, ":prefix/nes:PartnerLastName", null, null, null, null, null, XmlTypeCode.Element, null);
            // TelephonePrivate is the first of five telephone columns, all strings.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "TelephonePrivate", "string", isRequired: true, null, null, null, ":prefix/nes:TelephonePrivate", null, null, null, null, null, XmlTypeCode.Element, null);
            // TelephoneWork, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "TelephoneWork", "string", isRequired: true, null, null, null, ":prefix/nes:TelephoneWork", null, null, null, null, null, XmlTypeCode.Element, null);
            // TelephoneMobilePrivate, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "TelephoneMobilePrivate", "string", isRequired: true, null, null, null, ":prefix/nes:TelephoneMobilePrivate", null, null, null, null, null, XmlTypeCode.Element, null);
            // TelephoneMobileWork, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "TelephoneMobileWork", "string", isRequired: true, null, null, null, ":prefix/nes:TelephoneMobileWork", null, null, null, null, null, XmlTypeCode.Element, null);
            // TelephoneOther, the last of the telephone columns.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "TelephoneOther", "string", isRequired: true, null, null, null, ":prefix/nes:TelephoneOther", null, null, null, null, null, XmlTypeCode.Element, null);
            // EmailPrivate, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "EmailPrivate", "string", isRequired: true, null, null, null, ":prefix/nes:EmailPrivate", null, null, null, null, null, XmlTypeCode.Element, null);
            // EmailWork, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "EmailWork", "string", isRequired: true, null, null, null, ":prefix/nes:EmailWork", null, null, null, null, null, XmlTypeCode.Element, null);
            // BurgerlijkeStaat is int32, a number rather than text.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "BurgerlijkeStaat", "int32", isRequired: true, null, null, null, ":prefix/nes:BurgerlijkeStaat", null, null, null, null, null, XmlTypeCode.Element, null);
            // Naamstelling is int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Naamstelling", "int32", isRequired: true, null, null, null, ":prefix/nes:Naamstelling", null, null, null, null, null, XmlTypeCode.Element, null);
            // Birthday is typed datetime.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "Birthday", "datetime", isRequired: true, null, null, null, ":prefix/nes:Birthday", null, null, null, null, null, XmlTypeCode.Element, null);
            // CreationDate is typed datetime, like Birthday and DeceasedDate.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "CreationDate", "datetime", isRequired: true, null, null, null, ":prefix/nes:CreationDate", null, null, null, null, null, XmlTypeCode.Element, null);
            // The column name comes from the FieldStartPeriod constant, while the XML path stays
            // the literal StartPeriod element.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", FieldStartPeriod, "int32", isRequired: true, null, null, null, ":prefix/nes:StartPeriod", null, null, null, null, null, XmlTypeCode.Element, null);
            // StartYear is int32 and sits next to the StartPeriod column registered through
            // FieldStartPeriod.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "StartYear", "int32", isRequired: true, null, null, null, ":prefix/nes:StartYear", null, null, null, null, null, XmlTypeCode.Element, null);
            // DeceasedDate is typed datetime.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "DeceasedDate", "datetime", isRequired: true, null, null, null, ":prefix/nes:DeceasedDate", null, null, null, null, null, XmlTypeCode.Element, null);
            // InCaseOfEmergency is the first of three emergency contact columns, all strings.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "InCaseOfEmergency", "string", isRequired: true, null, null, null, ":prefix/nes:InCaseOfEmergency", null, null, null, null, null, XmlTypeCode.Element, null);
            // InCaseOfEmergencyPhone, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "InCaseOfEmergencyPhone", "string", isRequired: true, null, null, null, ":prefix/nes:InCaseOfEmergencyPhone", null, null, null, null, null, XmlTypeCode.Element, null);
            // InCaseOfEmergencyRelation, a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "InCaseOfEmergencyRelation", "string", isRequired: true, null, null, null, ":prefix/nes:InCaseOfEmergencyRelation", null, null, null, null, null, XmlTypeCode.Element, null);
            // TitleAfter is the last column of this table, read from nes:TitleAfter.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EmployeePersonalInformationsWithoutBSN", "TitleAfter", "string", isRequired: true, null, null, null, ":prefix/nes:TitleAfter", null, null, null, null, null, XmlTypeCode.Element, null);
            // Year is the only filter and the only required parameter. This list is not scoped to
            // a company or employee.
            ServerSideFilters serverSideFilters28 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "Year", null, "Year")]);
            // One required int32 parameter, Year. It uses the "Year" spelling, not "intYear".
            TableFunctionParameterList parameters28 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "Year", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are EndContractReason elements, even though the entity and operation talk about
            // end-of-service reasons.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EndServiceReasonsByYear", "{res:fenladex_nmbrs_end_service_reasons_by_year}", "EmployeeService.asmx", "EndServiceReason_GetListByYear", null, serverSideFilters28, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nes:EndServiceReason_GetListByYearResponse", "/nes:EndServiceReason_GetListByYearResult/nes:EndContractReason", "nes", null, null, parameters28);
            // ID is int32 and is spelled in capitals, as the element nes:ID is.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EndServiceReasonsByYear", "ID", "int32", isRequired: true, null, null, null, ":prefix/nes:ID", null, null, null, null, null, XmlTypeCode.Element, null);
            // Description, a string column and the second and last column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, EmployeeServiceName, "EndServiceReasonsByYear", "Description", "string", isRequired: true, null, null, null, ":prefix/nes:Description", null, null, null, null, null, XmlTypeCode.Element, null);
            // An empty filter set with no parameters means the entity is always read as a full
            // list.
            ServerSideFilters serverSideFilters29 = new ServerSideFilters([]);
            // A null list together with the empty filter set: AddNmbrsEntity registers a plain
            // table, and serverSideFilters.Any finds no company alias, so ConstructServiceRequests
            // sends a single request with a null partition code.
            TableFunctionParameterList parameters29 = null;
            // The service name is the literal "Debtor" and the prefix is "nds". All debtor
            // entities below must use "nds" in their paths.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorIdMappings", "{res:fenladex_nmbrs_debtor_id_mappings}", DebtorServicePage, "Converter_GetDebtors_IntToGuid", null, serverSideFilters29, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nds:Converter_GetDebtors_IntToGuidResponse", "/nds:Converter_GetDebtors_IntToGuidResult/nds:Mappings/nds:Mapping", "nds", null, null, parameters29);
            // The schema literal "Debtor" equals the DebtorServiceName constant, so the lookup in
            // AddSoapAttributeOnlyField finds the table registered on the line above. The same
            // literal must be used in every debtor call.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorIdMappings", "IdInt", "int32", isRequired: true, null, null, null, ":prefix/nds:IdInt", null, null, null, null, null, XmlTypeCode.Element, null);
            // IdGuid is the guid side of each debtor mapping, the same pair of names as in
            // CompanyIdMappingsByEntity.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorIdMappings", "IdGuid", "guid", isRequired: true, null, null, null, ":prefix/nds:IdGuid", null, null, null, null, null, XmlTypeCode.Element, null);
            // DebtorId is both the only filter and the only required parameter.
            ServerSideFilters serverSideFilters30 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "DebtorId", null, "DebtorId")]);
            // One required int32 parameter, DebtorId, the same name as its filter.
            TableFunctionParameterList parameters30 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "DebtorId", "int32", "number", isPresenceRequired: true, null)
            };

            // Rows are the WebhookSetting elements of the debtor.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingsByDebtor", "{res:fenladex_nmbrs_debtor_webhook_settings_by_debtor}", DebtorServicePage, "WebhookSettings_Get", null, serverSideFilters30, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nds:WebhookSettings_GetResponse", "/nds:WebhookSettings_GetResult/nds:WebhookSetting", "nds", null, null, parameters30);
            // WebhookSettingId is int32. The events table reads the same element again as
            // WebhookSettingWebhookSettingId.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingsByDebtor", "WebhookSettingId", "int32", isRequired: true, null, null, null, ":prefix/nds:WebhookSettingId", null, null, null, null, null, XmlTypeCode.Element, null);
            // Name of the webhook setting, a string.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingsByDebtor", "Name", "string", isRequired: true, null, null, null, ":prefix/nds:Name", null, null, null, null, null, XmlTypeCode.Element, null);
            // Endpoint is a string column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingsByDebtor", "Endpoint", "string", isRequired: true, null, null, null, ":prefix/nds:Endpoint", null, null, null, null, null, XmlTypeCode.Element, null);
            // Active is boolean. The events table has a column named Active of its own, so the two
            // must not be confused.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingsByDebtor", "Active", "boolean", isRequired: true, null, null, null, ":prefix/nds:Active", null, null, null, null, null, XmlTypeCode.Element, null);
            // DebtorId as the only filter, the same as the settings table, so one DebtorId serves
            // both tables.
            ServerSideFilters serverSideFilters31 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "DebtorId", null, "DebtorId")]);
            // One required int32 parameter, DebtorId, identical to parameters30.
            TableFunctionParameterList parameters31 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "DebtorId", "int32", "number", isPresenceRequired: true, null)
            };

            // Calls the same WebhookSettings_Get operation as the settings entity. It yields one
            // row per Event under each WebhookSetting, so settings without events produce no rows.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "{res:fenladex_nmbrs_debtor_webhook_setting_events_by_debtor}", DebtorServicePage, "WebhookSettings_Get", null, serverSideFilters31, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nds:WebhookSettings_GetResponse", "/nds:WebhookSettings_GetResult/nds:WebhookSetting/nds:Event", "nds", null, null, parameters31);
            // The ":base" paths read the owning setting's id, name, endpoint and active flag from
            // the response element, and these are repeated on every event row. The event's own
            // Active flag is a separate column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "WebhookSettingWebhookSettingId", "int32", isRequired: true, null, null, null, ":base/nds:WebhookSettings_GetResult/nds:WebhookSetting/nds:WebhookSettingId", null, null, null, null, null, XmlTypeCode.Element, null);
            // WebhookSettingName is read through :base, in the same way as the setting id above.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "WebhookSettingName", "string", isRequired: true, null, null, null, ":base/nds:WebhookSettings_GetResult/nds:WebhookSetting/nds:Name", null, null, null, null, null, XmlTypeCode.Element, null);
            // WebhookSettingEndpoint, read through :base from the owning setting.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "WebhookSettingEndpoint", "string", isRequired: true, null, null, null, ":base/nds:WebhookSettings_GetResult/nds:WebhookSetting/nds:Endpoint", null, null, null, null, null, XmlTypeCode.Element, null);
            // WebhookSettingActive is the setting's boolean flag, kept apart from the event's own
            // Active at the end of the list.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "WebhookSettingActive", "boolean", isRequired: true, null, null, null, ":base/nds:WebhookSettings_GetResult/nds:WebhookSetting/nds:Active", null, null, null, null, null, XmlTypeCode.Element, null);
            // EventId is int32 and is read from the Event row through :prefix.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "EventId", "int32", isRequired: true, null, null, null, ":prefix/nds:EventId", null, null, null, null, null, XmlTypeCode.Element, null);
            // EventName is a string from the same Event row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "EventName", "string", isRequired: true, null, null, null, ":prefix/nds:EventName", null, null, null, null, null, XmlTypeCode.Element, null);
            // Active here is the event's own boolean flag, read from nds:Active inside the Event
            // row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorWebhookSettingEventsByDebtor", "Active", "boolean", isRequired: true, null, null, null, ":prefix/nds:Active", null, null, null, null, null, XmlTypeCode.Element, null);
            // Takes no filters and no parameters, so the full event list is returned.
            ServerSideFilters serverSideFilters32 = new ServerSideFilters([]);
            // A null list, so AddNmbrsEntity registers WebhookEvents as a plain table.
            TableFunctionParameterList parameters32 = null;
            // With the empty filter set, isPartitionSpecific is false, so ConstructServiceRequests
            // yields a single request with a null partition code, and its cache key ends in "-"
            // followed by whatever parameter fingerprint is present.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "WebhookEvents", "{res:fenladex_nmbrs_webhook_events}", DebtorServicePage, "WebhookSettings_GetEvents", null, serverSideFilters32, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nds:WebhookSettings_GetEventsResponse", "/nds:WebhookSettings_GetEventsResult/nds:Event", "nds", null, null, parameters32);
            // EventId is int32, the same name and type as in the events-by-debtor table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "WebhookEvents", "EventId", "int32", isRequired: true, null, null, null, ":prefix/nds:EventId", null, null, null, null, null, XmlTypeCode.Element, null);
            // EventName is a string and is the second and last column.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "WebhookEvents", "EventName", "string", isRequired: true, null, null, null, ":prefix/nds:EventName", null, null, null, null, null, XmlTypeCode.Element, null);
            // Takes no filters and no parameters, and the result element itself is the single row.
            ServerSideFilters serverSideFilters33 = new ServerSideFilters([]);
            // A null list, so Environments is a plain table with no arguments.
            TableFunctionParameterList parameters33 = null;
            // Neither filters nor parameters are given, so this table is also read with one
            // request and a null partition code. The resource key passed as description is also
            // passed as the table's label.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "Environments", "{res:fenladex_nmbrs_environments}", DebtorServicePage, "Environment_Get", null, serverSideFilters33, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nds:Environment_GetResponse", "/nds:Environment_GetResult", "nds", null, null, parameters33);
            // Domain is a string read from the result element, which is itself the row.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "Environments", "Domain", "string", isRequired: true, null, null, null, ":prefix/nds:Domain", null, null, null, null, null, XmlTypeCode.Element, null);
            // SubDomain, a string column and the second and last column of the table.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "Environments", "SubDomain", "string", isRequired: true, null, null, null, ":prefix/nds:SubDomain", null, null, null, null, null, XmlTypeCode.Element, null);
            // Number is a required string (varchar2) parameter, not an int32.
            ServerSideFilters serverSideFilters34 = new ServerSideFilters([new ServerSideFilter(globalState, executionOptions, "Number", null, "Number")]);
            // One required parameter, Number, with type string and database type varchar2.
            TableFunctionParameterList parameters34 = new TableFunctionParameterList(1)
            {
                new TableFunctionParameter(globalState, executionOptions, "Number", "string", "varchar2", isPresenceRequired: true, null)
            };

            // Rows are the Debtor elements. More than one debtor can be returned for the given
            // number.
            AddNmbrsEntity(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorsByNumber", "{res:fenladex_nmbrs_debtors_by_number}", DebtorServicePage, "List_GetByNumber", null, serverSideFilters34, enableGetAllDefinitionsCaching: false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, "/soap:Envelope/soap:Body/nds:List_GetByNumberResponse", "/nds:List_GetByNumberResult/nds:Debtor", "nds", null, null, parameters34);
            // Id is int32.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorsByNumber", "Id", "int32", isRequired: true, null, null, null, ":prefix/nds:Id", null, null, null, null, null, XmlTypeCode.Element, null);
            // Number is a string column, the same type as the Number parameter that selects the
            // rows.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorsByNumber", "Number", "string", isRequired: true, null, null, null, ":prefix/nds:Number", null, null, null, null, null, XmlTypeCode.Element, null);
            // Name is a string and is the last column of the debtors table, and the last column
            // this method registers.
            AddSoapAttributeOnlyField(globalState, executionOptions, sqlExecutionStep, metadata, containerName, "Debtor", "DebtorsByNumber", "Name", "string", isRequired: true, null, null, null, ":prefix/nds:Name", null, null, null, null, null, XmlTypeCode.Element, null);
        }
    }
}

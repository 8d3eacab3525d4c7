using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Nmbrs.Model;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Nmbrs;

/// <summary>
/// The core of the Nmbrs SOAP provider that no fragment holds, written from the fragments' calls: its identity, the
/// registration of its tables (RegisterNmbrsEntities, which nothing called) and the requests of a table, one a company.
/// The authentication that its services ask in every request and the namespaces of the services (the prefixes ncs, nes
/// and nds of its paths) are in no file: the log-on stops there.
/// </summary>
public partial class NmbrsNlProvider
{
  /// <summary>
  /// Schemas of the tables, by service (the view texts and throughput figures name them: Nmbrs.Company..., Nmbrs.Employees...).
  /// </summary>
  private const string CompanyServiceName = "Company";

  private const string EmployeeServiceName = "Employees";

  private const string DebtorServiceName = "Debtor";

  private const string EmployeesSchema = EmployeeServiceName;

  /// <summary>
  /// Schema of the views (GetV1Views).
  /// </summary>
  private const string ViewsSchema = "Views";

  /// <summary>
  /// Service files, below the address of the services (as EmployeeService.asmx is).
  /// </summary>
  private const string CompanyServicePage = "CompanyService.asmx";

  private const string DebtorServicePage = "DebtorService.asmx";

  /// <summary>
  /// The company filter of the run tables, the partition filter among their filters.
  /// </summary>
  private const string FieldRunID = "CompanyId";

  /// <summary>
  /// The employee filter and parameter of the payslip tables (by company, employee and run).
  /// </summary>
  private const string FieldBy = "EmployeeId";

  /// <summary>
  /// Column of the start period of an employee's personal information (its element StartPeriod).
  /// </summary>
  private const string FieldStartPeriod = "StartPeriod";

  /// <summary>
  /// Package of the write operations, as the procedures are named (nmbrs.employee_leave_insert).
  /// </summary>
  private const string PackageName = "nmbrs";

  /// <summary>
  /// Pseudo column of the company that a row of a partition-specific table was read for.
  /// </summary>
  private const string PartitionCodeColumnName = "CompanyId";

  /// <summary>
  /// Whether the tables of the extended blocks are registered; no file sets it otherwise.
  /// </summary>
  private const bool EnableExtendedEntities = true;

  /// <summary>
  /// The views of GetV1Views, under the names of their regions.
  /// </summary>
  private const string CompanyRunCostCentersCostUnitsName = "CompanyRunCostCentersCostUnits";
  private const string CompanyRunCostCentersName = "CompanyRunCostCenters";
  private const string CompanyRunCostCentersV2Name = "CompanyRunCostCentersV2";
  private const string CompanyRunDepartmentsV2Name = "CompanyRunDepartmentsV2";
  private const string CompanyRunDepartmentsName = "CompanyRunDepartments";
  private const string CompanyRunEmployeesName = "CompanyRunEmployees";
  private const string CompanyRunEmployeesV2Name = "CompanyRunEmployeesV2";
  private const string CompanyRunJournalsName = "CompanyRunJournals";
  private const string CompanyRunJournalsV2Name = "CompanyRunJournalsV2";
  private const string CompanyRunPayslipPdfsName = "CompanyRunPayslipPdfs";
  private const string CompanyRunPayslipsName = "CompanyRunPayslips";
  private const string CompanyRunReportWageCodesName = "CompanyRunReportWageCodes";
  private const string CompanyRunWageCodesName = "CompanyRunWageCodes";
  private const string EmployeeContractsName = "EmployeeContracts";
  private const string EmployeeExtraFieldsName = "EmployeeExtraFields";
  private const string EmployeePartnersName = "EmployeePartners";
  private const string EmployeeServiceIntervalsName = "EmployeeServiceIntervals";
  private const string EmployeeSvwsName = "EmployeeSVWs";
  private const string EmployeeWageTaxesName = "EmployeeWageTaxes";

  /// <summary>
  /// The views, built on first use (GetV1Views), and the lock of their building.
  /// </summary>
  private PredefinedQueryDefinitions _v1Views;

  private static readonly object LockPredefined = new();

  /// <summary>
  /// The packages, built on first use (GetPsqlPackages).
  /// </summary>
  private PredefinedPackages cachedPackages;

  /// <summary>
  /// The file tree of the connection, made on first use.
  /// </summary>
  private FileManagementTree fileTree;

  /// <summary>
  /// The companies of the connection and their hour codes; no file reads them, so they stay empty.
  /// </summary>
  private readonly IReadOnlyList<NmbrsCompany> companies = null;

  private readonly IReadOnlyList<NmbrsCompanyHourCode> companyHourCodes = null;

  /// <summary>
  /// A company of the connection.
  /// </summary>
  private sealed record NmbrsCompany(string Id);

  /// <summary>
  /// An hour code of a company.
  /// </summary>
  private sealed record NmbrsCompanyHourCode(string CompanyId, NmbrsLookupValue HourCode);

  private string ViewsCatalog => MainCatalog;

  protected override string MainCatalog => "Nmbrs";

  /// <summary>
  /// The operation that answers the result of a background report; in no file.
  /// </summary>
  private static string BackgroundReportResultOperation => throw new NotSupportedException("The operation of Nmbrs that answers a background report's result is in no file.");

  public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => GetV1Views(owner, executionOptions, sqlExecutionStep);

  /// <summary>
  /// The samples of the web service definitions are in no file.
  /// </summary>
  private IEnumerable<string> GetWebserviceSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit) => Enumerable.Empty<string>();

  /// <summary>
  /// Registers a table of an operation of a service: its rows are the elements at <paramref name="xpath"/> below
  /// <paramref name="basePath"/> (the answer element itself without a path); a table with the company filter is read per company.
  /// </summary>
  private SoapObjectDefinition AddNmbrsEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string tableName, string description, string servicePage, string soapAction, string primaryKeyField, ServerSideFilters serverSideFilters, bool enableGetAllDefinitionsCaching, string documentation, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, string basePath, string xpath, string defaultNamespacePrefix, string example, string technicalDocumentation, TableFunctionParameterList parameters)
  {
    bool isPartitionSpecific = serverSideFilters != null && serverSideFilters.Any(filter => CompanyIdAliases.Contains(filter.Name));

    var objectDefinition = new SoapObjectDefinition(owner, executionOptions, servicePage, tableName, soapAction, serverSideFilters, xpath, basePath, catalogName, schemaName, tableName, parameters?.Count > 0 ? "tablefunction" : "table", description, tableName, primaryKeyField, documentation, null, description, null, null, null, null,
      true, false, false, false, null, example, null, isPartitionSpecific, null, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, defaultNamespacePrefix, technicalDocumentation)
    {
      ClientSideCacheable = enableGetAllDefinitionsCaching
    };

    metadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);

    return objectDefinition;
  }

  /// <summary>
  /// Adds a column to the table <paramref name="tableName"/>: the node at <paramref name="xpath"/> from the row element.
  /// </summary>
  private void AddSoapAttributeOnlyField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string tableName, string columnName, string dataType, bool isRequired, string labelSingular, string documentation, int? maxLength, string xpath, int? scale, int? precision, string example, string databaseDataType, string origin, XmlTypeCode xmlType, XmlGetValueDelegate getValue)
  {
    var objectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(catalogName, schemaName, tableName).GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

    objectDefinition.AddField(owner, executionOptions, new XmlDatabaseColumnDefinition(owner, executionOptions, 0, columnName, SoapDataType.ToDotnetDataType(dataType), databaseDataType, xpath, xmlType, maxLength, scale, precision, labelSingular, documentation, !isRequired, false, getValue, origin: origin));
  }

  /// <summary>
  /// Posts the operation <paramref name="action"/> with <paramref name="parameters"/> (SOAP 1.1 unless <paramref name="contentType"/> says otherwise).
  /// </summary>
  private string ExecuteSoapAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string serviceUrl, string partitionCode, string action, ParameterList parameters, ObjectDefinition objectDefinition, QueryObject queryObject, CacheSettings cacheSettings, string acceptMimeType, string contentType, bool authenticate, bool preventRetryOnAuthenticationFailure, string method)
    => PostSoap(owner, executionOptions, sqlExecutionStep, "READ", serviceUrl, partitionCode, action, parameters, objectDefinition, queryObject, cacheSettings, contentType ?? acceptMimeType ?? "text/xml");

  /// <summary>
  /// The file tree of Nmbrs: which folders and files it holds is in no file.
  /// </summary>
  private sealed class ProviderFileSystem(NmbrsNlProvider provider) : FileTreeSource(provider, "Nmbrs")
  {
    public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder) => throw Absent();

    public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file) => throw Absent();

    private static NotSupportedException Absent() => new NotSupportedException("The folders and files of Nmbrs (its file tree) are in no file.");
  }

  public NmbrsNlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  public override string Name => "NmbrsNl";

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Place in the group; that of Nmbrs over SOAP is in no file.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// The namespaces of the Nmbrs services are in no file.
  /// </summary>
  protected override string NamespaceUrl => throw NamespacesAbsent();

  public override string TopLevelDefaultNamespacePrefix => "ncs";

  public override string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl) => throw NamespacesAbsent();

  /// <summary>
  /// No schema of the services is in any file: the columns are those registered.
  /// </summary>
  public override XmlSchema GetXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition) => null;

  /// <summary>
  /// The authentication that the Nmbrs services ask in every request is in no file.
  /// </summary>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
    => throw new NotSupportedException("The authentication of the Nmbrs SOAP services (asked in every request) is in no file.");

  private static NotSupportedException NamespacesAbsent() => new NotSupportedException("The namespaces of the Nmbrs SOAP services (the prefixes ncs, nes and nds of its paths) are in no file.");

  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    RegisterNmbrsEntities(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, MainCatalog);
  }

  protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters)
  {
    // Each service is its own file below the address of the services; the address is in no file.
    string serviceUrl = GetApiBaseUrlTrimSlash(owner, executionOptions, xmlObjectDefinition) + "/" + xmlObjectDefinition.ServiceUrl;

    // A table of a company is read once per selected company, the others once.
    string[] partitionCodes = !xmlObjectDefinition.IsPartitionSpecific
      ? new string[] { null }
      : executionOptions.Partitions?.Length > 0 ? executionOptions.Partitions : SelectedPartitionCodes ?? Array.Empty<string>();

    foreach (string partitionCode in partitionCodes)
    {
      var additionalInfo = new AdditionalResultInformation(parameters);
      additionalInfo.AddSafe(owner, executionOptions, ADDITIONAL_INFO_PARTITION_ID, partitionCode);

      yield return new ServiceRequest(owner, executionOptions, serviceUrl, null, serviceUrl + "-" + requestedTable + "-" + partitionCode + parameters?.GetFingerprint(owner, executionOptions), partitionCode, additionalInfo, xmlObjectDefinition.ClientSideCacheable, serverSideFilters, HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted);
    }
  }

  protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects)
    => GetSoapServiceData(owner, executionOptions, sqlExecutionStep, serviceRequest, objectDefinition, queryObject, parameters, (objectDefinition as SoapObjectDefinition)?.SoapAction).ToAsyncEnumerable();
}

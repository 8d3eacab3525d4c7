using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Yuki;

#nullable enable

/// <summary>
/// The core of the Yuki provider that no fragment holds, written from the fragments' calls: its
/// identity, the service and its namespace, the table registration on the helpers of the other
/// fragments, and the log-on. The operation that gives the session id (currentSessionId), which
/// every request posts as sessionID, and the one that makes a domain the session's current one
/// (ExecuteInDomainContext) are in no file: the log-on stops there.
/// </summary>
public partial class YukiProvider
{
  /// <summary>
  /// Namespace of the operations of the Yuki services, as the requests' envelope binds it to <see cref="DFLT_SVC_PREFIX"/>.
  /// </summary>
  private const string YukiNamespaceUrl = "http://www.theyukicompany.com/";

  /// <summary>
  /// Prefix of the service namespace in the requests' envelope (xmlns:svc).
  /// </summary>
  private const string DFLT_SVC_PREFIX = "svc";

  /// <summary>
  /// Address of the Yuki services, to which the service file of a table ("Accounting.asmx") is added.
  /// </summary>
  private const string YukiServicesUrl = "https://api.yukiworks.nl/ws";

  /// <summary>
  /// The table function parameter that selects the domain of a domain-specific table.
  /// </summary>
  private const string F = "domainId";

  /// <summary>
  /// The session id that the requests post as sessionID; set by the log-on.
  /// </summary>
  private string? currentSessionId;

  /// <summary>
  /// Whether a read ends without error when the user has no rights on the data; not set by any file.
  /// </summary>
  private bool skipOnMissingRights;

  /// <summary>
  /// Whether a read ends without error when the service refuses the administration (itgenyki018); not set by any file.
  /// </summary>
  private bool skipOnAdministrationError;

  /// <summary>
  /// Column of a registered table: its name (A), data type (a), path from the row element (B) and
  /// whether that path ends at an element or an attribute (b), under the names its callers use.
  /// </summary>
  private sealed class ColumnMapping
  {
    public ColumnMapping(string name, string dataType, string xpath, XmlTypeCode nodeType)
    {
      A = name;
      a = dataType;
      B = xpath;
      b = nodeType;
    }

    public string A { get; }

    public string a { get; }

    public string B { get; }

    public XmlTypeCode b { get; }
  }

  public YukiProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
    ApiBaseUrl = YukiServicesUrl;
  }

  public override string Name => "Yuki";

  protected override string MainCatalog => "Yuki";

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Place in the group; Yuki's is in no file.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 0;

  protected override string NamespaceUrl => YukiNamespaceUrl;

  public override string TopLevelDefaultNamespacePrefix => "tns";

  public override string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string? serviceUrl) => YukiNamespaceUrl;

  /// <summary>
  /// The access key is the password; the operation that exchanges it for the session id is in no file.
  /// </summary>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
  {
    throw new NotSupportedException("The log-on of Yuki (the operation that gives the session id its requests post as sessionID) is in no file.");
  }

  /// <summary>
  /// Runs <paramref name="action"/> with <paramref name="domainId"/> as the session's current domain; without a domain as is.
  /// </summary>
  private T ExecuteInDomainContext<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string? domainId, Func<T> action)
  {
    if (string.IsNullOrEmpty(domainId))
    {
      return action();
    }

    throw new NotSupportedException("The operation of Yuki that makes a domain the session's current one is in no file.");
  }

  /// <inheritdoc />
  protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects)
    => GetRowsDataFromWebServiceCore(owner, executionOptions, sqlExecutionStep, sparseArrayPool, serviceRequest, topic, objectDefinition, allFields, queryObject, parameters, sharedObjects).ToAsyncEnumerable();

  /// <summary>
  /// The tables and table functions of the Yuki services (<see cref="buildDatabaseLayout"/>).
  /// </summary>
  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    buildDatabaseLayout(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, MainCatalog);
  }

  /// <summary>
  /// Registers a table of a service operation: <paramref name="soapAction"/> on <paramref name="serviceFile"/>, whose rows
  /// are the elements at <paramref name="xpath"/> below <paramref name="basePath"/>, with the columns of <paramref name="columns"/>.
  /// A table with the domain parameter is domain-specific.
  /// </summary>
  private void AddTableFunction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string serviceFile, string tableName, string tableType, string description, string soapAction, bool isPartitionSpecific, TableFunctionParameterList? parameters, string basePath, string xpath, ColumnMapping[] columns)
  {
    var objectDefinition = new YukiObjectDefinition(owner, executionOptions, serviceFile, tableName, soapAction, null, xpath, basePath, catalogName, schemaName, tableName, tableType, description, tableName, null, null, null, description, null, null, null, null,
      true, false, false, false, null, null, null, isPartitionSpecific, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      parameters, TopLevelDefaultNamespacePrefix, null, parameters?.Any(parameter => parameter.Name == F) == true);

    metadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);

    int position = 0;

    foreach (var column in columns)
    {
      objectDefinition.AddField(owner, executionOptions, new XmlDatabaseColumnDefinition(owner, executionOptions, position++, column.A, SoapDataType.ToDotnetDataType(column.a), null, column.B, column.b, null, null, null));
    }
  }

  /// <summary>
  /// Column of the text of the element at <paramref name="xpath"/>.
  /// </summary>
  private static ColumnMapping CreatePv(string name, string dataType, string xpath) => CreateElementColumn(name, dataType, xpath);

  /// <summary>
  /// Column of the attribute that the last step of <paramref name="xpath"/> names (its paths have no namespace prefix there).
  /// </summary>
  private static ColumnMapping CreatePvRootedHierarchy(string name, string dataType, string xpath) => CreateAttributeColumn(name, dataType, xpath);

  /// <summary>
  /// The parameters of a table, with the administration when the table is read per administration.
  /// </summary>
  private static TableFunctionParameterList getBasicParameterList(GlobalState owner, ExecutionOptions executionOptions, bool includeAdministration) => CreateAdministrationParameters(owner, executionOptions, includeAdministration);

  /// <summary>
  /// The base path of the answer of <paramref name="soapAction"/>: its response element.
  /// </summary>
  private static string GetSoapAction(string soapAction) => BuildResponsePath(soapAction);

  /// <summary>
  /// The columns of the outstanding debtor or creditor items.
  /// </summary>
  private static ColumnMapping[] getOutstandingsLayout(bool debtor) => GetTransactionColumns(debtor);

  /// <summary>
  /// The columns of the archive's documents.
  /// </summary>
  private static ColumnMapping[] getArchiveDocumentsLayout() => GetDocumentColumns();

  /// <summary>
  /// The columns of the contacts, with or without the person details.
  /// </summary>
  private static ColumnMapping[] getContactsLayout(bool includePersonDetails) => GetRelationColumns(includePersonDetails);

  /// <summary>
  /// The column registration of the other table registration (<see cref="RegisterColumns"/>), which reads its columns through
  /// a hidden lookup whose store no file holds: it decodes nothing and throws when read.
  /// </summary>
  private void A(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string tableName, string a1, string a2, bool a3, object? a4, object? a5, object? a6, string a7, object? a8, object? a9, object? a10, object? a11, object? a12, XmlTypeCode a13, object? a14)
  {
    throw new NotSupportedException("YukiProvider.A: the hidden lookup of the second table registration and its store are not part of the source.");
  }

  /// <summary>
  /// Rows asked of a page: the page size, or fewer when the query's maximum number of rows is nearer.
  /// </summary>
  private static int DeterminePageSize(long? maximumRows, int rowsRetrieved, int pageSizeMaximum)
    => maximumRows.HasValue ? (int)Math.Max(0, Math.Min(pageSizeMaximum, maximumRows.Value - rowsRetrieved)) : pageSizeMaximum;

  /// <summary>
  /// Whether another page is asked: the last page was full and the query's maximum number of rows is not reached.
  /// </summary>
  private static bool HasNextPage(int pageRowCount, int pageSizeRequested, long? maximumRows, int rowsRetrieved)
    => pageSizeRequested > 0 && pageRowCount >= pageSizeRequested && (!maximumRows.HasValue || rowsRetrieved < maximumRows.Value);

  /// <summary>
  /// The administration that a table function's parameters select; null for none.
  /// </summary>
  private static string? GetPartitionFromParameters(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, ParameterList? parameters)
    => parameters?.GetValueOrDefault<string>(owner, executionOptions, "administrationID");

  #region IFileManagementProvider

  // Yuki's file management (its archive as folders and files) is in no file.

  IReadOnlyList<FileManagementEntry> IFileManagementProvider.ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath) => throw FileManagementAbsent();

  byte[] IFileManagementProvider.ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length) => throw FileManagementAbsent();

  FileManagementEntry IFileManagementProvider.WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion) => throw FileManagementAbsent();

  FileManagementEntry IFileManagementProvider.CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath) => throw FileManagementAbsent();

  void IFileManagementProvider.Delete(GlobalState owner, ExecutionOptions executionOptions, string path) => throw FileManagementAbsent();

  FileManagementEntry IFileManagementProvider.Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath) => throw FileManagementAbsent();

  FileManagementChanges IFileManagementProvider.GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor) => throw FileManagementAbsent();

  bool IFileManagementProvider.IsReadOnly(GlobalState owner, ExecutionOptions executionOptions) => throw FileManagementAbsent();

  private static NotSupportedException FileManagementAbsent() => new NotSupportedException("The file management of Yuki is in no file.");

  #endregion
}

/// <summary>
/// Table of a Yuki service operation; a domain-specific one is read once per domain (owner company) of the administrations.
/// </summary>
public class YukiObjectDefinition : SoapObjectDefinition
{
  /// <summary>
  /// The form of <see cref="SoapObjectDefinition"/>, and whether the table is read per domain.
  /// </summary>
  public YukiObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string topic, string soapAction, ServerSideFilters? serverSideFilterFields, string xpath, string baseXPath, string catalog, string schema, string name, string type, string? description, string callSafeName, string? primaryKeyField, string? documentation, string? labelSingular, string? labelPlural, DateTime? creationDateUtc, DateTime? lastUpdateDateUtc, long? estimatedNumberOfRows, long? estimatedSizeKb, bool canSelect, bool canInsert, bool canUpdate, bool canDelete, string? shortName, string? example, bool? valid, bool isPartitionSpecific, string? labelList, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, TableFunctionParameterList? parameters, string defaultNamespacePrefix, string? technicalDocumentation, bool isDomainSpecific)
    : base(owner, executionOptions, serviceUrl, topic, soapAction, serverSideFilterFields!, xpath, baseXPath, catalog, schema, name, type, description!, callSafeName, primaryKeyField!, documentation!, labelSingular!, labelPlural!, creationDateUtc, lastUpdateDateUtc, estimatedNumberOfRows, estimatedSizeKb, canSelect, canInsert, canUpdate, canDelete, shortName!, example!, valid, isPartitionSpecific, labelList!, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters!, defaultNamespacePrefix, technicalDocumentation!)
  {
    IsDomainSpecific = isDomainSpecific;
  }

  /// <summary>
  /// The form of the other table registration (<c>AddEntityDefinition</c>): a table read per administration when
  /// <paramref name="primaryFlag"/> is set.
  /// </summary>
  public YukiObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string topic, string? soapAction, ServerSideFilters? serverSideFilters, string? xpath, string? basePath, string catalogName, string schemaName, string tableName, string labelSingular, string? alias, string originalName, string? primaryKeyField, string? documentation, string? remarks, string labelPlural, DateTime? dateCreated, DateTime? dateModified, long? estimatedRows, long? estimatedSize, bool isAvailable, bool isObsolete, bool isHidden, bool isInternal, string? replacement, string? example, bool isSupported, bool primaryFlag, bool secondaryFlag, string externalName, double? avgLatencyMs, int? avgFullScanRowsPerMinute, int? avgPointQueryRowsPerMinute, int? avgPointWriteRowsPerMinute, TableFunctionParameterList? parameters, string? defaultNamespacePrefix, string? technicalDocumentation)
    : this(owner, executionOptions, serviceUrl, topic, soapAction!, serverSideFilters, xpath!, basePath!, catalogName, schemaName, tableName, "table", remarks, alias ?? originalName, primaryKeyField, documentation, labelSingular, labelPlural, dateCreated, dateModified, estimatedRows, estimatedSize,
      isAvailable && isSupported, false, false, false, externalName, example, isSupported, primaryFlag, null, avgLatencyMs, avgFullScanRowsPerMinute, avgPointQueryRowsPerMinute, avgPointWriteRowsPerMinute, parameters, defaultNamespacePrefix!, technicalDocumentation, false)
  {
  }

  /// <summary>
  /// Whether the table is read once per domain rather than per administration.
  /// </summary>
  public bool IsDomainSpecific { get; }
}

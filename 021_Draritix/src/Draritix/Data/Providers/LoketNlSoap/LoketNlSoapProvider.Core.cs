using System;
using System.Collections.Generic;
using System.Xml.Schema;

using Draritix.Basics;

namespace Draritix.Data.Providers.LoketNlSoap;

/// <summary>
/// The core of the Loket.nl SOAP provider that no fragment holds, written from the fragments: its identity and the
/// namespace of its service contracts (that of the GetUserToken answer). The address of its service, the arguments of
/// its log-on (GetUserToken) and its tables are in no file: it registers no table and its log-on stops there.
/// </summary>
public partial class LoketNlSoapProvider
{
  /// <summary>
  /// Namespace of the service contracts, as the GetUserToken answer carries it.
  /// </summary>
  private const string ServiceContractsNamespace = "http://Loket.Webservice/ServiceContracts/2008/06";

  public LoketNlSoapProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  public override string Name => KnownProviderShortNames.LoketNl;

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Place in the group; Loket.nl's is in no file.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 0;

  protected override string NamespaceUrl => ServiceContractsNamespace;

  public override string TopLevelDefaultNamespacePrefix => "tns";

  public override string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl) => ServiceContractsNamespace;

  /// <summary>
  /// No schema of the service is in any file.
  /// </summary>
  public override XmlSchema GetXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition) => null;

  /// <summary>
  /// The log-on asks the service for a user token (GetUserToken); its address and arguments are in no file.
  /// </summary>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => throw ServiceAbsent();

  protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters) => throw ServiceAbsent();

  protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects) => throw ServiceAbsent();

  private static NotSupportedException ServiceAbsent() => new NotSupportedException("The address of the Loket.nl SOAP service, the arguments of its log-on (GetUserToken) and its tables are in no file.");
}

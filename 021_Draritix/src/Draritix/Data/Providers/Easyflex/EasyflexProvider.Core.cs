using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

using Discretion2;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Easyflex;

/// <summary>
/// The core of the Easyflex provider that no fragment holds, written from the fragments' calls: its identity, the
/// namespaces of its data service and web service (dws and wws, as its schema reading binds them), the registration of a
/// table (AddEntity) with the rule that shortens its column names, the reading of the WSDL's schemas, and the requests
/// and rows of a table. Its tables are registered from the WSDL of the two services (the resources easyflex_dataservice
/// and easyflex_webservice) and its requests go to the address of its services; both are in no file, so the registration
/// stops at itgenefx013.
/// </summary>
public partial class EasyflexProvider
{
  /// <summary>
  /// Data type of the text parameters of the data service.
  /// </summary>
  private const string StringParameterDataType = "string";

  /// <summary>
  /// Namespace and prefix of XML schema in the WSDL ("//xs:schema").
  /// </summary>
  private const string NS_SOAP12_XS = "http://www.w3.org/2001/XMLSchema";

  private const string DFLT_SOAP12_XMLSCHEMA_PREFIX = "xs";

  /// <summary>
  /// Namespaces of the operations of the data service and of the web service.
  /// </summary>
  private const string DataServiceNamespace = "urn:EfDataService";

  private const string WebServiceNamespace = "urn:EfWebservice";

  /// <summary>
  /// The locks of the reading of the two schemas.
  /// </summary>
  private readonly object dataServiceLock = new();

  private readonly object webServiceLock = new();

  private readonly HttpWorkerSettings httpWorkerConfig = new();

  /// <summary>
  /// The cached flag of GetCachedFlag and SetCachedFlag.
  /// </summary>
  private bool cachedFlag;

  /// <summary>
  /// The rule that shortens the column names of a table (the prefix its service gives every field, such as "wm_bu_").
  /// </summary>
  private sealed class SoapRowMapping : ColumnPrefixRule
  {
    public SoapRowMapping(string prefixToRemoveFromColumnName, string replacementPrefixRemovedFromColumnName)
      : base(prefixToRemoveFromColumnName, replacementPrefixRemovedFromColumnName)
    {
    }

    public SoapRowMapping(string prefixToRemoveFromColumnName, string replacementPrefixRemovedFromColumnName, string suffixToRemoveFromColumnName, string replacementSuffixRemovedFromColumnName)
      : base(prefixToRemoveFromColumnName, replacementPrefixRemovedFromColumnName, suffixToRemoveFromColumnName, replacementSuffixRemovedFromColumnName)
    {
    }
  }

  /// <summary>
  /// Table of an operation of the data service or web service, with the rule that shortens its column names.
  /// </summary>
  private sealed class EasyflexObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string soapAction, ServerSideFilters serverSideFilters, string xpath, string catalog, string schema, string name, string type, string description, string primaryKeyField, string documentation, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, TableFunctionParameterList parameters, string defaultNamespacePrefix, ColumnPrefixRule columnPrefixRule)
    : SoapObjectDefinition(owner, executionOptions, serviceUrl, name, soapAction, serverSideFilters, null, xpath, catalog, schema, name, type, description, name, primaryKeyField, documentation, null, description, null, null, null, null,
        true, false, false, false, null, null, null, false, null, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, defaultNamespacePrefix, null)
  {
    public ColumnPrefixRule ColumnPrefixRule { get; } = columnPrefixRule;
  }

  public EasyflexProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  public override string Name => EasyflexName;

  /// <summary>
  /// The namespace of the data service for its URLs (dataservice/), that of the web service for the others.
  /// </summary>
  public override string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl)
    => serviceUrl == null ? null : serviceUrl.Contains("dataservice", StringComparison.OrdinalIgnoreCase) ? DataServiceNamespace : WebServiceNamespace;

  /// <summary>
  /// The schema of the data service (read from easyflex_dataservice by EvaluateAnswerStatus).
  /// </summary>
  private XmlSchema GetDataServiceXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    => EvaluateAnswerStatus(owner, executionOptions, sqlExecutionStep);

  /// <summary>
  /// The address of the Easyflex services; in no file.
  /// </summary>
  public override string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition)
    => ApiBaseUrl?.TrimEnd('/') ?? throw new NotSupportedException("The address of the Easyflex services is in no file.");

  /// <summary>
  /// Registers a table of an operation (<paramref name="soapAction"/> on <paramref name="servicePath"/>) whose rows are
  /// the elements at <paramref name="xpath"/>; its columns come from the schema of its service, named by
  /// <paramref name="columnPrefixRule"/>.
  /// </summary>
  private void AddEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalog, string schema, string tableName, string tableType, string description, string servicePath, string soapAction, string primaryKeyField, ServerSideFilters serverSideFilters, bool autoQueryModePossible, string documentation, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, string xpath, string example, TableFunctionParameterList parameters, string defaultNamespacePrefix, string technicalDocumentation, string remarks, ColumnPrefixRule columnPrefixRule, object tag = null)
  {
    var objectDefinition = new EasyflexObjectDefinition(owner, executionOptions, servicePath, soapAction, serverSideFilters, xpath, catalog, schema, tableName, tableType, description, primaryKeyField, documentation, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, defaultNamespacePrefix, columnPrefixRule);

    metadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
  }

  /// <summary>
  /// The name of a column from its element: without the prefix (and suffix) its table's rule removes, with their replacements.
  /// </summary>
  private string MapXmlColumnName(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition xmlObjectDefinition, string parentName, string name)
  {
    if ((xmlObjectDefinition as EasyflexObjectDefinition)?.ColumnPrefixRule is not ColumnPrefixRule rule || string.IsNullOrEmpty(name))
    {
      return name;
    }

    if (!string.IsNullOrEmpty(rule.PrefixToRemove) && name.StartsWith(rule.PrefixToRemove, StringComparison.Ordinal))
    {
      name = rule.ReplacementPrefix + name.Substring(rule.PrefixToRemove.Length);
    }

    if (!string.IsNullOrEmpty(rule.SuffixToRemove) && name.EndsWith(rule.SuffixToRemove, StringComparison.Ordinal))
    {
      name = name.Substring(0, name.Length - rule.SuffixToRemove.Length) + rule.ReplacementSuffix;
    }

    return name;
  }

  /// <summary>
  /// Reads a schema of the WSDL, with the namespaces that the WSDL declares, into <paramref name="schemas"/>: the one of
  /// <paramref name="namespaceName"/> is the primary one, the others are secondary.
  /// </summary>
  private void ReadSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchemas schemas, ref XmlSchema primarySchema, string namespaceName, List<XmlSchema> secondarySchemas, Dictionary<string, string> xmlnsDictionaryDefinitions, XmlNode schemaNode, XmlNamespaceManager namespaceManager)
  {
    var schemaElement = (XmlElement)schemaNode.CloneNode(true);

    // The schema inherits the namespace declarations of the WSDL's definitions element.
    foreach (XmlAttribute declaration in schemaNode.OwnerDocument.DocumentElement.Attributes)
    {
      if (declaration.Name.StartsWith("xmlns", StringComparison.Ordinal) && !schemaElement.HasAttribute(declaration.Name))
      {
        schemaElement.SetAttribute(declaration.Name, declaration.Value);
      }
    }

    XmlSchema schema;

    using (var reader = new XmlNodeReader(schemaElement))
    {
      schema = XmlSchema.Read(reader, null);
    }

    string targetNamespace = schema.TargetNamespace ?? string.Empty;

    if (!schemas.TryGetValue(targetNamespace, out XmlSchemaObjects objects))
    {
      schemas[targetNamespace] = objects = new XmlSchemaObjects();
    }

    foreach (XmlSchemaObject item in schema.Items)
    {
      if (item is XmlSchemaElement { Name: not null } element)
      {
        objects[element.Name] = element;
      }
      else if (item is XmlSchemaType { Name: not null } type)
      {
        objects[type.Name] = type;
      }
    }

    if (primarySchema == null && namespaceName != null && targetNamespace == namespaceName)
    {
      primarySchema = schema;
    }
    else
    {
      secondarySchemas.Add(schema);
    }
  }

  /// <summary>
  /// Whether the answer is a SOAP fault, with the fault's code, message and detail, its time and the address asked.
  /// </summary>
  private (bool IsFault, string FaultCode, string FaultMessage, string FaultDetail, DateTime WebRequestStartUtc, bool IsHandled) IsExceptionSoapResult(GlobalState owner, ExecutionOptions executionOptions, string answer)
  {
    SoapError soapError = ExtractSoapErrorFromText(owner, executionOptions, answer, null, DateTime.UtcNow);

    return soapError == null
      ? (false, null, null, null, default, false)
      : (true, soapError.FaultCode, soapError.FaultMessage, soapError.FaultDetail, soapError.WebRequestStartUtc, soapError.IsHandled);
  }

  /// <summary>
  /// One request for the operation of the table at its service, below the address of the services.
  /// </summary>
  protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters)
  {
    string serviceUrl = GetApiBaseUrlTrimSlash(owner, executionOptions, xmlObjectDefinition) + "/" + xmlObjectDefinition.ServiceUrl;

    yield return new ServiceRequest(owner, executionOptions, serviceUrl, null, serviceUrl + "-" + requestedTable + parameters?.GetFingerprint(owner, executionOptions), null, new AdditionalResultInformation(parameters), true, serverSideFilters, HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted);
  }

  /// <summary>
  /// Posts the operation of the table with the values of its parameters and reads the rows of the answer, with the columns
  /// of its service's schema.
  /// </summary>
  protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects)
  {
    var operationParameters = new ParameterList();

    foreach (var tableFunctionParameter in objectDefinition.TableFunctionParameters ?? Enumerable.Empty<TableFunctionParameter>())
    {
      if (parameters?.GetParameterOrDefault(owner, executionOptions, tableFunctionParameter.Name) is Parameter parameter && parameter.Value != null)
      {
        operationParameters.Add(owner, executionOptions, parameter.Name, parameter.DotnetDataType, parameter.Value);
      }
    }

    string answer = PostSoap(owner, executionOptions, sqlExecutionStep, "READ", serviceRequest.ServiceUrl, serviceRequest.PartitionCode, ((SoapObjectDefinition)objectDefinition).SoapAction, operationParameters, objectDefinition, queryObject,
      HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource), "text/xml");

    var document = new XmlDocument { XmlResolver = null };
    document.LoadXml(answer);

    XmlNamespaceManager namespaceManager = new XmlNamespaceManager(document.NameTable);
    namespaceManager.AddNamespace("dws", DataServiceNamespace);
    namespaceManager.AddNamespace("wws", WebServiceNamespace);
    ConfigureXmlNamespace(owner, executionOptions, ref namespaceManager, document);

    return XmlUtility.ProcessData(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, document, objectDefinition.TableName, objectDefinition, allFields, serviceRequest.AdditionalInfo, objectDefinition.DefaultNamespacePrefix, false, namespaceManager, true).ToAsyncEnumerable();
  }
}

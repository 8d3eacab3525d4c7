using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// The core of the Twinfield provider that no fragment holds, written from the fragments' calls.
/// </summary>
public partial class TwinfieldProvider
{
  /// <summary>
  /// The lists that no file holds are declared absent, each empty: the specifications of the foreign keys of the tables
  /// (AddForeignKeys, AddCodeValueForeignKeys), the client IDs with the extended partition limit and
  /// the partition codes without a limit (ValidateNewPartitionUseForBillingId, GetMaximumNumberOfUsablePartitions), the
  /// elements and attributes that a dimension keeps when it is written back (RemoveNonDimensionContent, TryGetXmlColumn)
  /// and the tables of the write model in the form its writers read (GetWriteModelDefinition; GetTableDefinitions holds
  /// another version, on members that EntityDefinition does not declare).
  /// </summary>
  static TwinfieldProvider()
  {
    extendedLimitClientIds = new HashSet<string>(StringComparer.Ordinal);
    unrestrictedPartitionCodes = new HashSet<string>(StringComparer.Ordinal);
    ElementsToStrip = new HashSet<string>(StringComparer.Ordinal);
    AttributesToKeep = new HashSet<string>(StringComparer.Ordinal);
    TypeAttributeParents = new HashSet<string>(StringComparer.Ordinal);
    CodeValueForeignKeySpecs = Array.Empty<(string, string, string, string, ForeignKeyKind, string)>();
    TableKeyPairs = Array.Empty<(string, string)>();
    RelatedTableSpecs = Array.Empty<(string, string, string, string, string, string)>();
    MultiTableNames = Array.Empty<string>();
    ExtraTableKeys = Array.Empty<(string, string)>();
    LinkedTableSpecs = Array.Empty<(string, string, string, string, string, string)>();
    CodeValueLinkSpecs = Array.Empty<(string, string, string, string, string, string)>();
    FlaggedForeignKeySpecs = Array.Empty<(string, string, string, string, string, string, string, bool)>();
    ColumnSpecs = Array.Empty<(string, string, string, string, string, string, string)>();
    partitionThroughputsLazy = new Lazy<Dictionary<string, App.Discretion.EntityDefinition>>(() => new Dictionary<string, App.Discretion.EntityDefinition>(StringComparer.OrdinalIgnoreCase));
  }

  /// <summary>
  /// New Twinfield provider; its address is the cluster of the organisation, which the log-on reads from the token
  /// (OnAfterOpenInternal).
  /// </summary>
  public TwinfieldProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// The backing field of PageSize, which the log-on reads as the number of tries to authenticate again: the setting
  /// reauthenticate-max-tries.
  /// </summary>
  private int pageSize;

  /// <summary>
  /// The lead time in seconds before the expiry of the token at which BuildSoapHeader renews it; no setting of the
  /// provider sets it, so the bounds there make it 30 seconds.
  /// </summary>
  private int ax_;

  /// <summary>
  /// The settings of GetProviderAttributes, on the fields of .Constants.cs in the order of the settings: the environment
  /// (PrimaryText), whether inaccessible companies are included (HasCompanies), the tries to authenticate again
  /// (PageSize), the traces of the XML answers, for each answer and cumulative (HasDimensions, UseSoapCache; read as
  /// LogRequestFileOption and LogResponseFileOption), the two debug settings of old transactions (IsDirty, IsFirstCall)
  /// and the offices allowed beside the licence, as text (SecondaryText) and as a set (UniqueValues).
  /// </summary>
  private string GetEnvironment(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => PrimaryText;

  private void SetEnvironment(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value) => PrimaryText = value;

  private bool GetIncludeInaccessibleCompanies(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => HasCompanies;

  private void SetIncludeInaccessibleCompanies(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => HasCompanies = value;

  private int GetReauthenticateMaxTries(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => PageSize;

  private void SetReauthenticateMaxTries(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int value) => PageSize = value;

  private bool GetTraceUncompressedXml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => HasDimensions;

  private void SetTraceUncompressedXml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => HasDimensions = value;

  private bool GetTraceUncompressedXmlCumulative(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => UseSoapCache;

  private void SetTraceUncompressedXmlCumulative(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => UseSoapCache = value;

  private bool GetDebugOldTransactionNumberAsString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => IsDirty;

  private void SetDebugOldTransactionNumberAsString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => IsDirty = value;

  private bool GetDebugOldTransactionFieldsNullable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => IsFirstCall;

  private void SetDebugOldTransactionFieldsNullable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value) => IsFirstCall = value;

  private string GetAdditionalAllowedOffices(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => SecondaryText;

  /// <summary>
  /// Keeps the offices allowed beside the licence, a list separated by commas or semicolons.
  /// </summary>
  private void SetAdditionalAllowedOffices(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
  {
    SecondaryText = value;
    UniqueValues = value == null ? null : new HashSet<string>(value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(office => office.Trim()).Where(office => office.Length > 0));
  }

  private bool LogRequestFileOption => HasDimensions;

  private bool LogResponseFileOption => UseSoapCache;

  /// <summary>
  /// The values of a field of a browse (by the field's name) that Twinfield compares as the filter does, so that a count
  /// of the rows it states is exact for them (GetWideningReason); which values of which fields is in no file, so none.
  /// </summary>
  private static readonly Dictionary<string, HashSet<string>> fieldValuesCountedExactly = new(StringComparer.Ordinal);

  /// <summary>
  /// Whether <paramref name="value"/> is text written as year/period, YYYY/PP (as "2024/03").
  /// </summary>
  private static bool IsYearPeriodValue(object value)
    => value is string text && text.Length == 7 && text[4] == '/' && text.Remove(4, 1).All(c => c >= '0' && c <= '9');

  /// <summary>
  /// Whether <paramref name="value"/> is a whole number.
  /// </summary>
  private static bool IsWholeIntValue(object value)
    => value is byte or sbyte or short or ushort or int or uint or long or ulong || (value is decimal number && decimal.Truncate(number) == number);

  /// <summary>
  /// Whether <paramref name="value"/> is text among the values that Twinfield counts exactly for its field.
  /// </summary>
  private static bool IsExactlyCountedValue(object value, HashSet<string> valuesCountedExactly)
    => value is string text && valuesCountedExactly != null && valuesCountedExactly.Contains(text);

  /// <summary>
  /// Whether <paramref name="value"/> is text that compares and orders the same ordinally and ignoring case: ASCII without
  /// letters, as codes of digits are.
  /// </summary>
  private static bool IsOrdinalIgnoreCaseText(object value)
    => value is string text && text.Length > 0 && text.All(c => c < 128 && !char.IsLetter(c));

  /// <summary>
  /// Locks of the list of companies (GetPartitionsUncached), the code value tables (GetPredefinedCodeValueTables) and the
  /// views (GetViews) of this provider.
  /// </summary>
  private readonly object syncRoot = new();

  private readonly object domainsLock = new();

  private readonly object viewsLock = new();

  /// <summary>
  /// The objects that the result sets read by this provider share (strings, byte arrays), made on first use.
  /// </summary>
  private SharedResultSetObjects providerSharedInstanceObjects;

  private SharedResultSetObjects GetProviderSharedInstanceObjects(GlobalState owner, ExecutionOptions executionOptions)
    => providerSharedInstanceObjects ??= new SharedResultSetObjects(owner, executionOptions, Name, Manager.ShareStrings, Manager.ShareByteArrays, Manager.CompressSparseArrays);

  /// <summary>
  /// The value of the company code column of a row: the company of the request that read it.
  /// </summary>
  private object GetPartitionCodeValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, System.Xml.XmlNode xmlNode, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionInformation, ISparseArray row, XmlDatabaseColumnDefinitionCollection fields, XmlDatabaseColumnDefinition field)
    => additionInformation != null && additionInformation.TryGetValue(ADDITIONAL_INFO_PARTITION_ID, out object partitionCode) ? partitionCode : null;

  /// <summary>
  /// The value of the company name column of a row: the name of the company of the request that read it.
  /// </summary>
  private object GetPartitionNameValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, System.Xml.XmlNode xmlNode, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionInformation, ISparseArray row, XmlDatabaseColumnDefinitionCollection fields, XmlDatabaseColumnDefinition field)
  {
    string partitionCode = DataBasicUtility.ConvertToString(owner, executionOptions, GetPartitionCodeValue(owner, executionOptions, sqlExecutionStep, xmlNode, objectDefinition, fieldName, additionInformation, row, fields, field));

    return CompanyList?.Find(company => company.Code == partitionCode)?.Name;
  }

  /// <summary>
  /// The sample statements of the tables: the example of each table that has one.
  /// </summary>
  private IEnumerable<string> GetSampleSqlStatementsFromObjectDefinitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
    => GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).ObjectDefinitions.Select(objectDefinition => objectDefinition.Example).Where(example => !string.IsNullOrEmpty(example));

  /// <summary>
  /// Whether an element of a write's answer reports the change of a dimension by another since it was read, so that the
  /// write is tried again; the message by which Twinfield reports it is in no file, so none does.
  /// </summary>
  private static bool IsUnchangedConcurrencyConflict(System.Xml.Linq.XElement element) => false;

  /// <summary>
  /// The builders of the foreign keys of AddForeignKeys (which nothing calls) from its lists of specifications, each giving
  /// the schema and table that get the key with the key. The lists and the meaning of their members are in no file (the
  /// lists are empty), so each builder fails.
  /// </summary>
  private sealed class ForeignKeyBuilder
  {
    /// <summary>
    /// The column of the office (company code) of the tables.
    /// </summary>
    public string office;

    public (string, string, ForeignKeyDefinition) BuildOfficeForeignKey((string table1, string table2) specification) => throw SpecificationsAbsent();

    public (string, string, ForeignKeyDefinition) BuildKeyedForeignKey((string, string, string, string, string, string) specification) => throw SpecificationsAbsent();

    public (string, string, ForeignKeyDefinition) BuildTextForeignKey((string, string, string, string, string, string, string, bool) specification) => throw SpecificationsAbsent();

    public (string, string, ForeignKeyDefinition) BuildDimensionForeignKey((string, string, string, string, string, string) specification) => throw SpecificationsAbsent();

    public (string, string, ForeignKeyDefinition) BuildDimensionTextForeignKey((string, string, string, string, string, string, string) specification) => throw SpecificationsAbsent();

    public IEnumerable<(string, string, ForeignKeyDefinition)> BuildDimensionForeignKeys(string tableName) => throw SpecificationsAbsent();
  }

  /// <summary>
  /// The builder of the foreign keys of the code value links of AddForeignKeys, as ForeignKeyBuilder's.
  /// </summary>
  private sealed class CachedDelegates
  {
    public static readonly CachedDelegates Instance = new();

    public (string, string, ForeignKeyDefinition) CreateForeignKeyEntry((string, string, string, string, string, string) specification) => throw SpecificationsAbsent();
  }

  private static NotSupportedException SpecificationsAbsent() => new("The specifications of Twinfield's foreign keys are in no file.");

  /// <summary>
  /// The table names of the browses that read their columns from the browse definition, the browse codes that take their
  /// code from it, and the columns that a browse of a table must show; these lists are in no file, so each is empty.
  /// </summary>
  private static readonly HashSet<string> twinfieldObjectsUsingDefinitions = new(StringComparer.Ordinal);

  private static readonly HashSet<string> twinfieldObjectsUsingCodeFromDefinition = new(StringComparer.Ordinal);

  private static readonly Dictionary<string, HashSet<string>> twinfieldTablesWithMandatoryFields = new(StringComparer.OrdinalIgnoreCase);

  /// <summary>
  /// The number of rows that a request of the finder asks for: the page size of the provider.
  /// </summary>
  private int GetCalculatedPageSize(GlobalState owner, ExecutionOptions executionOptions) => base.PageSize;

  /// <summary>
  /// The parameters of the operation of a table: each parameter the table declares with its value in
  /// <paramref name="parameters"/>, else its default; the parameters as given for a table that declares none.
  /// </summary>
  private static ParameterList GetParametersAsActionParameters(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, ParameterList parameters)
  {
    if (objectDefinition?.TableFunctionParameters == null || !objectDefinition.TableFunctionParameters.Any())
    {
      return parameters ?? new ParameterList();
    }

    var result = new ParameterList();

    foreach (TableFunctionParameter declared in objectDefinition.TableFunctionParameters)
    {
      Parameter given = parameters?.GetParameterOrDefault(owner, executionOptions, declared.Name);
      object value = given != null ? given.Value : declared.DefaultValue;

      if (given != null || value != null)
      {
        result.Add(owner, executionOptions, declared.Name, declared.DotnetDataType, value);
      }
    }

    return result;
  }

  /// <summary>
  /// The value of <paramref name="text"/>, a value of the answer, as the type of <paramref name="column"/>: in its own
  /// format when it has one, else in the notation of XML schema or as the dates the provider writes (yyyyMMdd,
  /// yyyyMMddHHmmss); empty text is null for a column other than text.
  /// </summary>
  private object ConvertToCorrectDataType(GlobalState owner, ExecutionOptions executionOptions, XmlDatabaseColumnDefinition column, string text, string objectName)
  {
    try
    {
      if (column.DotnetDataType == DotnetDataType.DateTime && !string.IsNullOrWhiteSpace(text))
      {
        string trimmed = text.Trim();
        string[] formats = !string.IsNullOrEmpty(column.CustomDataFormat) ? new[] { column.CustomDataFormat } : trimmed.Length == 8 && trimmed.All(char.IsDigit) ? new[] { "yyyyMMdd" } : trimmed.Length == 14 && trimmed.All(char.IsDigit) ? new[] { "yyyyMMddHHmmss" } : null;

        if (formats != null)
        {
          return DateTime.ParseExact(trimmed, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
        }
      }

      return XmlUtility.ConvertXmlValue(text, column.DotnetDataType);
    }
    catch (Exception e) when (e is FormatException or OverflowException)
    {
      throw new ValidationException(owner, executionOptions, "itgenxml199", $"The value '{text}' of column '{column.Name}' of '{objectName}' is no {column.DotnetDataType}.");
    }
  }

  /// <summary>
  /// The fields of an answer that the table does not define, each reported once while the rows are read
  /// (<see cref="ReportIfFirst"/>) and all of them with their counts when the read ends, under
  /// <paramref name="messageCode"/>.
  /// </summary>
  private sealed class FieldValidator(GlobalState owner, ExecutionOptions executionOptions, string tableName, string partitionCode, string messageCode) : IDisposable
  {
    private readonly Dictionary<string, int> missingFields = new(StringComparer.Ordinal);

    /// <summary>
    /// Counts the field <paramref name="fieldName"/>; true the first time it is met, so that the caller reports it.
    /// </summary>
    public bool ReportIfFirst(string fieldName)
    {
      string key = fieldName ?? string.Empty;
      missingFields.TryGetValue(key, out int count);
      missingFields[key] = count + 1;

      return count == 0;
    }

    public void Dispose()
    {
      if (missingFields.Count > 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Fields of '{tableName}' without a definition: {string.Join(", ", missingFields.Select(field => $"{field.Key} ({field.Value:N0})"))}.", messageCode, LoggingLevel.Info, tableName: tableName, partitionCode: partitionCode);
      }
    }
  }

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Place in the group; Twinfield's is in no file.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// Namespace of the Twinfield services (as GetNamespaceUrl answers it), bound to the prefix of its paths.
  /// </summary>
  protected override string NamespaceUrl => "http://www.twinfield.com/";

  public override string TopLevelDefaultNamespacePrefix => "tns";

  /// <summary>
  /// The requests of a table: one per company to read for a table of a company (those of the execution, else the selected
  /// ones), one without a company for the others, each at the table's service below the address of the cluster and with
  /// its company as the partition of its rows (ADDITIONAL_INFO_PARTITION_ID).
  /// </summary>
  protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters)
  {
    string serviceUrl = GetApiBaseUrlTrimSlash(owner, executionOptions, xmlObjectDefinition) + "/" + xmlObjectDefinition.ServiceUrl;

    string[] partitionCodes = !xmlObjectDefinition.IsPartitionSpecific
      ? new string[] { null }
      : executionOptions.Partitions?.Length > 0 ? executionOptions.Partitions : SelectedPartitionCodes ?? Array.Empty<string>();

    foreach (string partitionCode in partitionCodes)
    {
      var additionalInfo = new AdditionalResultInformation(parameters);
      additionalInfo.AddSafe(owner, executionOptions, ADDITIONAL_INFO_PARTITION_ID, partitionCode);

      yield return new ServiceRequest(owner, executionOptions, serviceUrl, null, AppendWriteVersion(serviceUrl + "-" + requestedTable + "-" + partitionCode + parameters?.GetFingerprint(owner, executionOptions)), partitionCode, additionalInfo, xmlObjectDefinition.ClientSideCacheable, serverSideFilters, HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted);
    }
  }

  /// <summary>
  /// Positions of the columns of the hierarchy tables: bound by their names (BindColumnPosition) and read by the rows
  /// (EnumerateNodes) under the names these give them.
  /// </summary>
  private sealed class HierarchyColumns
  {
    public int id, code, name, description, level, parent_id, parent_code, path, touched;

    public int I_IDENTIFICATIE => id;
    public int I_CODE => code;
    public int I_NAAM => name;
    public int I_OMSCHRIJVING => description;
    public int I_NIVEAU => level;
    public int I_PARENT_IDENTIFICATIE => parent_id;
    public int I_PARENT_CODE => parent_code;
    public int I_CODE_VOLLEDIG => path;
    public int I_AANGEPAST_OP => touched;
  }

  /// <summary>
  /// Positions of the columns of the rows of the accounts of a hierarchy: bound by their names (BindColumnPosition) and
  /// read by the rows (EnumerateHierarchyRows) under the names these give them.
  /// </summary>
  private sealed class HierarchyElementRowColumns
  {
    public int hierarchyelementid, type, code, balancetype, level, parent_id, parent_code, path;

    public int ID_ROOT => hierarchyelementid;
    public int ACCOUNT_TYPE => type;
    public int ACCOUNT_CODE => code;
    public int BALANCE_TYPE => balancetype;
    public int NODE_LEVEL => level;
    public int ID_PARENT => parent_id;
    public int CODE_PARENT => parent_code;
    public int NODE_PATH => path;
  }

  /// <summary>
  /// What a browse answer says of the rows to count: why the count is refused (Reason, set by GetRows; InvalidAnswer, as
  /// the count reads it).
  /// </summary>
  private sealed class BrowseRowSink
  {
    public string Reason { get; set; }

    public string InvalidAnswer => Reason;
  }

  /// <summary>
  /// The counts of a page of the finder: the rows the service states for all pages (TotalRowCount) and those of the page
  /// (ActualRowCount), set by ReadFinderResults and read by the paging under the names it gives them.
  /// </summary>
  private sealed class PageState
  {
    public long TotalRowCount { get; set; }

    public long ActualRowCount { get; set; }

    public long TotalReportedRowsForAllPages => TotalRowCount;

    public long TotalRowsInPage => ActualRowCount;
  }

  /// <summary>
  /// A call of a package procedure: the provider, the arguments and the procedure's name, with the values of the
  /// arguments as its action reads them.
  /// </summary>
  private sealed class ProcedureInvocation(GlobalState owner, ExecutionOptions executionOptions, TwinfieldProvider provider, Dictionary<string, object> arguments, string procedureName)
  {
    public GlobalState Owner => owner;

    public ExecutionOptions ExecutionOptions => executionOptions;

    public TwinfieldProvider Provider => provider;

    public Dictionary<string, object> Arguments => arguments;

    public string ProcedureName => procedureName;

    /// <summary>
    /// The value of the argument <paramref name="name"/>; null when it is absent.
    /// </summary>
    public object Value(string name) => arguments != null && arguments.TryGetValue(name, out object value) ? value : null;

    /// <summary>
    /// The value of the argument <paramref name="name"/> as text; null when it is absent.
    /// </summary>
    public string String(string name) => Value(name) is object value ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;

    /// <summary>
    /// The value of the date argument <paramref name="name"/> in the notation of XML schema; null when it is absent.
    /// </summary>
    public object SoapDateTime(string name) => Value(name) is object value ? System.Xml.XmlConvert.ToString(DataUtility.ConvertToDateTime(owner, executionOptions, value).Value, System.Xml.XmlDateTimeSerializationMode.Unspecified) : null;

    /// <summary>
    /// The office of the call: the company code argument, else the only selected office.
    /// </summary>
    public string OfficeCode() => String(CompanyCodeColumn) ?? (provider.SelectedPartitionCodes is { Length: 1 } selected ? selected[0] : null);
  }

  /// <summary>
  /// A package procedure: its name and the action its call runs.
  /// </summary>
  private sealed record ProcedureRegistration(string ProcedureName, Action<ProcedureInvocation> Action);

  /// <summary>
  /// The package procedures of the web services, registered as RegisterProcedure registers them, with their parameters as
  /// CreateStringParameter and CreateDateParameter make them.
  /// </summary>
  private static void CreateWebServiceFunction(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackageFunctions predefinedPackageFunctions, string procedureName, string description, string footer, Action<ProcedureInvocation> action, params TableFunctionParameter[] parameters)
    => RegisterProcedure(owner, executionOptions, predefinedPackageFunctions, procedureName, description, footer, action, parameters);

  private static TableFunctionParameter CreateParameter(GlobalState owner, ExecutionOptions executionOptions, string name, bool required, string description)
    => CreateStringParameter(owner, executionOptions, name, required, description);

  private static TableFunctionParameter CreateCharacterParameter(GlobalState owner, ExecutionOptions executionOptions, string name, bool required, string description)
    => CreateStringParameter(owner, executionOptions, name, required, description);

  private static TableFunctionParameter CreateDateTimeParameter(GlobalState owner, ExecutionOptions executionOptions, string name, bool required, string description)
    => CreateDateParameter(owner, executionOptions, name, required, description);

  /// <summary>
  /// The start and end of the SOAP 1.2 messages (the faults read are SOAP 1.2's); the header goes at HeaderMarker.
  /// </summary>
  private const string xmlPreamble = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

  private const string soapEnvelopeOpening = "<soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">";

  private const string soapEnvelopeClosing = "</soap:Envelope>";

  /// <summary>
  /// The start and end of the SOAP 1.1 messages of the query services (.svc), whose answers are read as SOAP 1.1 and whose
  /// header with a token but no office names the token in the shared namespace (twin1), as GetSoapQuery writes them.
  /// </summary>
  private const string soapEnvelopeOpen = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:twin1=\"" + SharedNamespace + "\">";

  private const string soapEnvelopeClose = "</soap:Envelope>";

  /// <summary>
  /// The attributes of the root element of a process-XML request (read, columns): it is in no namespace, though the
  /// ProcessXmlDocument element around it sets one (as SendProcessXmlRequest writes it).
  /// </summary>
  private readonly string readAttributes = "xmlns=\"\"";

  /// <summary>
  /// Calls the operation <paramref name="operation"/> of the web service <paramref name="serviceName"/> with the elements
  /// given, for the office of <paramref name="function"/>. The paths of the services that .Constants.cs does not hold are in no file.
  /// </summary>
  private void CallService(ProcedureInvocation function, string serviceName, string operation, params (string Name, object Value)[] elements)
  {
    string servicePath = serviceName switch
    {
      "PeriodService" => PeriodServicePath,
      "BankBookService" => BankBookServicePath,
      "CashBookService" => CashBookServicePath,
      _ => throw new NotSupportedException($"The path of Twinfield's {serviceName} is in no file."),
    };

    CallWebService(function, servicePath, operation, elements);
  }

  /// <summary>
  /// Sends the process-XML request <paramref name="request"/> (ProcessXmlDocument) for the office of <paramref name="function"/>.
  /// </summary>
  private void ProcessXml(ProcedureInvocation function, System.Xml.Linq.XElement request)
    => PostOperation(function, ProcessXmlServicePath, "<ProcessXmlDocument xmlns=\"" + NamespaceUrl + "\"><xmlRequest>" + request + "</xmlRequest></ProcessXmlDocument>");

  /// <summary>
  /// Calls the operation <paramref name="operation"/> of the web service at <paramref name="servicePath"/> with the elements
  /// given, for the office of <paramref name="function"/>.
  /// </summary>
  private void CallWebService(ProcedureInvocation function, string servicePath, string operation, params (string Name, object Value)[] elements)
  {
    var call = new System.Text.StringBuilder(256);
    call.Append('<').Append(operation).Append(" xmlns=\"").Append(NamespaceUrl).Append("\">");

    foreach (var (name, value) in elements)
    {
      switch (value)
      {
        case null:
          break;

        case NilValue:
          call.Append('<').Append(name).Append(" xsi:nil=\"true\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />");
          break;

        case IEnumerable<System.Xml.Linq.XElement> children:
          call.Append('<').Append(name).Append('>');

          foreach (System.Xml.Linq.XElement child in children)
          {
            call.Append(child.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
          }

          call.Append("</").Append(name).Append('>');
          break;

        default:
          string text = value is DateTime dateTime ? System.Xml.XmlConvert.ToString(dateTime, System.Xml.XmlDateTimeSerializationMode.Unspecified) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
          call.Append('<').Append(name).Append('>').Append(System.Security.SecurityElement.Escape(text)).Append("</").Append(name).Append('>');
          break;
      }
    }

    call.Append("</").Append(operation).Append('>');

    PostOperation(function, servicePath, call.ToString());
  }

  /// <summary>
  /// Calls the operation <paramref name="operation"/> of the pay-and-collect service on the run of the call, its payment
  /// type under the name <paramref name="payTypeName"/>; the name under which the service takes the run is in no file.
  /// </summary>
  private void CallWebService(ProcedureInvocation function, string operation, string payTypeName)
    => throw new NotSupportedException($"The element under which Twinfield's {PayAndCollectServicePath} takes the run of {operation} is in no file.");

  /// <summary>
  /// A value written as nil (xsi:nil) by CallWebService.
  /// </summary>
  private sealed class NilValue
  {
  }

  /// <summary>
  /// A bank account sent as one structured parameter of the bank book service.
  /// </summary>
  private sealed record BankAccountParameter(object BankAccount);

  /// <summary>
  /// The bank account of create_bank_book from iban, bic, account_name and country; the form in which the bank book
  /// service takes it is in no file.
  /// </summary>
  private static object CreateBankAccount(ProcedureInvocation function)
    => throw new NotSupportedException("The form of the bank account of Twinfield's BankBookService is in no file.");

  /// <summary>
  /// The request of match_lines (match_code, match_date, lines); the form of Twinfield's match request is in no file.
  /// </summary>
  private static System.Xml.Linq.XElement CreateMatchingWebServiceCall(ProcedureInvocation function)
    => throw new NotSupportedException("The form of Twinfield's request to match transaction lines is in no file.");

  /// <summary>
  /// The hierarchy of save_hierarchy in the form the hierarchy service answers it (Hierarchy.LoadResponseHierarchy): its
  /// code, name, description and version, with a root node of the same code and name.
  /// </summary>
  private static System.Xml.Linq.XElement[] CreateHierarchyXml(ProcedureInvocation function)
    => new[]
    {
      new System.Xml.Linq.XElement("Code", function.String("hierarchy_code")),
      new System.Xml.Linq.XElement("Name", function.String("name")),
      new System.Xml.Linq.XElement("Description", function.String("description") ?? string.Empty),
      new System.Xml.Linq.XElement("RootNode",
        new System.Xml.Linq.XElement("Code", function.String("hierarchy_code")),
        new System.Xml.Linq.XElement("Name", function.String("name"))),
      new System.Xml.Linq.XElement("Touched", function.String("touched") ?? "0"),
    };

  /// <summary>
  /// The accounts of bind_accounts and unbind_accounts, type:code[:balancetype] separated by semicolons, in the form of the
  /// hierarchy service (Hierarchy.HierarchyAccount).
  /// </summary>
  private static System.Xml.Linq.XElement[] CreateHierarchyAccountsXml(ProcedureInvocation function)
    => (function.String("accounts") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
      .Select(account => account.Split(':'))
      .Select(parts => new System.Xml.Linq.XElement("HierarchyAccount",
        new System.Xml.Linq.XElement("Type", parts[0].Trim()),
        new System.Xml.Linq.XElement("Code", parts.Length > 1 ? parts[1].Trim() : null),
        parts.Length > 2 ? new System.Xml.Linq.XElement("BalanceType", parts[2].Trim()) : null))
      .ToArray();

  /// <summary>
  /// Posts the body <paramref name="operationXml"/> in a SOAP message with the header of the access token and office.
  /// </summary>
  private void PostOperation(ProcedureInvocation function, string servicePath, string operationXml)
  {
    GlobalState owner = function.Owner;
    ExecutionOptions executionOptions = function.ExecutionOptions;

    var request = new System.Text.StringBuilder(256);
    request.AppendLine(xmlPreamble).AppendLine(soapEnvelopeOpening).AppendLine(HeaderMarker).AppendLine("  <soap:Body>");
    request.AppendLine(operationXml).AppendLine("  </soap:Body>").AppendLine(soapEnvelopeClosing);

    string message = BuildSoapHeader(owner, executionOptions, null, request.ToString(), function.OfficeCode(), false);
    byte[] body = EncodingUtility.Utf8NoBom.GetBytes(message);

    Post(owner, executionOptions, null, "WRITE", GetApiBaseUrlTrimSlash(owner, executionOptions, null) + "/" + servicePath, null, body, null,
      PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource),
      Encryption.DetermineChecksum(owner, executionOptions, body), out _, "application/soap+xml", "application/soap+xml; charset=utf-8", partitionCode: function.OfficeCode(), method: "POST");
  }

  /// <summary>
  /// Adds a column to <paramref name="soapObjectDefinition"/>: the node at <paramref name="path"/> from the row element,
  /// labelled <paramref name="res2"/>.
  /// </summary>
  private void A(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SoapObjectDefinition soapObjectDefinition, string name, string dataType, bool required, string res2 = null, string path = null, string comment = null)
  {
    soapObjectDefinition.AddField(owner, executionOptions, new XmlDatabaseColumnDefinition(owner, executionOptions, 0, name, SoapDataType.ToDotnetDataType(dataType), null, path, System.Xml.Schema.XmlTypeCode.Element, null, null, null, res2, comment, !required));
  }
}

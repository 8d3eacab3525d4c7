namespace Draritix.Data.Providers.ExactOnline;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

// The REST provider's fields, constants and settings that its fragments read and no file declares, written from their
// callers. Names the files give elsewhere: the division column (Division, as every generated registration names it),
// the schemas Incremental and Sync (ExactOnlineRestProvider.ServerSideFilters.cs), the parameter SalesOrderIDs (.ServerSideFilters.cs). What no file
// gives is declared absent: the correlation header and the note on lookups are empty, no user thumbnail is read, no
// object is unavailable, and the throughput figures are the provider base's defaults without per-object lines.
public partial class ExactOnlineRestProvider
{
  internal const string DivisionColumnName = "Division";
  internal const string IncrementalSchemaName = "Incremental";
  internal const string SyncCategory = "Sync";
  internal const string CreatedUtcFieldName = "CreatedUtc";
  internal const string ModifiedUtcFieldName = "ModifiedUtc";
  internal const string SalesOrderIdsParameterName = "SalesOrderIDs";

  /// <summary>The REST provider's catalog, as the full qualified names of its tables give it.</summary>
  internal const string DefaultCatalogName = "ExactOnlineREST";

  /// <summary>Whether a division row is the main division of its customer (IsMainDivision).</summary>
  private static bool IsMainDivisionRow(Exact.Web.Api.Models.SystemDivision.Row row) => row.IsMainDivision;

  /// <summary>Whether a division row is not the main division of its customer.</summary>
  private static bool IsNonMainDivisionRow(Exact.Web.Api.Models.SystemDivision.Row row) => !row.IsMainDivision;

  /// <summary>The header of the service's correlation ID: in no file (empty: no answer carries it).</summary>
  private const string HEADER_NAME_CORRELATION_ID = "";

  /// <summary>The note added to a lookup column's documentation: in no file.</summary>
  private const string NullValueNotice = "";

  /// <summary>The table under whose name attachment downloads are traced (the documents registrations' DocumentAttachmentFiles).</summary>
  private const string DocumentAttachmentsName = DefaultCatalogName + ".Documents.DocumentAttachmentFiles";

  /// <summary>The timeout of an attachment download: in no file (the HTTP worker's default).</summary>
  private static readonly int? defaultDivision = null;

  /// <summary>Whether a failed document download gives no content rather than an error.</summary>
  public bool IgnoreDocumentDownloadErrors { get; set; }

  /// <summary>The schema of the document management views (EolDmsDocuments), as its name says.</summary>
  private const string DocumentManagementSchema = "DocumentManagement";

  /// <summary>The query of the view RequestTablesWithoutRights: in no file, declared absent (empty).</summary>
  private const string REQUEST_TABLES_WITHOUT_RIGHTS_QUERY = "";

  /// <summary>The provider's views, built on first use.</summary>
  private static PredefinedQueryDefinitions _views;

  private static readonly object CLASS_LOCK = new object();

  /// <summary>Analysis of the views before they are published: no file holds it, so none.</summary>
  private void AnalyzeGetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, PredefinedQueryDefinitions views)
  {
  }

  // The service's error texts that the error handling of ExactOnlineRestProvider.ErrorMessages.cs maps to its own messages: no
  // file holds them, declared absent (no text is mapped; the NUL character never stands in a service's message).
  private static readonly Dictionary<string, (string, string, string)> _trivialMappings = new Dictionary<string, (string, string, string)>();
  private static readonly Dictionary<string, (string, string, string)> _trivialMappingsSimpleContains = new Dictionary<string, (string, string, string)>();
  private const string _expectingAdditionalParametersMessageContains = "\u0000";

  /// <summary>Whether a 403's text is the service's refusal to read outside the selected division: the text is in no file.</summary>
  private static bool IsDivisionMessageTriggeringExceptionOnReadingOutsideIndexer(string message) => false;

  /// <summary>The incremental table of the transaction lines (the case label ExactOnlineREST.Incremental.TransactionLinesIncremental).</summary>
  internal const string TransactionLinesIncrementalTableName = "TransactionLinesIncremental";

  /// <summary>The connection's options for one customer (its VAT number): no file sets them, so none.</summary>
  private ConnectOptions _connectOptions;

  /// <summary>Options of the connection for one customer, as DivisionToPartition reads them.</summary>
  private sealed class ConnectOptions
  {
    public Guid? DivisionCustomerId { get; set; }

    public string DivisionCustomerVatNumber { get; set; }
  }

  /// <summary>Whether a code filter is sent on the key column (the setting UseKeyForCodeFilter).</summary>
  private bool useKeyForCodeFilter;

  /// <summary>Rows of the partition being read, waiting to be handed on.</summary>
  private readonly List<(string, Dictionary<string, object>)> pendingPartitionRows = new List<(string, Dictionary<string, object>)>();

  /// <summary>The provider's packages, built on first use.</summary>
  private PredefinedPackages psqlPackages;

  private readonly object psqlPackagesLock = new object();

  /// <summary>Objects found unavailable, by key and name.</summary>
  private readonly ConcurrentDictionary<string, bool> _unavailableObjects = new ConcurrentDictionary<string, bool>();

  /// <summary>The signed-in user whose thumbnail is read: no file sets it.</summary>
  private Exact.Web.Api.Models.CurrentMe.Result _currentUser;

  /// <summary>
  /// The user signed in to the customer account, as ExactOnlineProvider.ConnectedToCustomerAccount reads it: the
  /// current user, which no file sets (absent), so null.
  /// </summary>
  internal Exact.Web.Api.Models.CurrentMe.Result GetCustomerUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => _currentUser;

  /// <summary>
  /// The division columns of a partition specific table (ExactOnlineRestProvider.DivisionNameColumns.cs): the division's name, label,
  /// short name, owner company and company details, under the names of the combined provider (ExactOnlineProvider.AuthenticationAndSql.cs),
  /// each read from the information on the division that a read hands on with its rows, under the same name.
  /// </summary>
  private void AddDivisionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, ObjectDefinition objectDefinition)
  {
    (string name, string edmDataType)[] divisionColumns =
    [
      (ExactOnlineProvider.DivisionName, "string"),
      (ExactOnlineProvider.DivisionLabelColumnName, "string"),
      (ExactOnlineProvider.DivisionShortNameColumnName, "int64"),
      (ExactOnlineProvider.DivisionOwnerCompanyGuidColumnName, "guid"),
      (ExactOnlineProvider.DivisionOwnerCompanyNameColumnName, "string"),
      (ExactOnlineProvider.DivisionOwnerCompanyCodeColumnName, "string"),
      (ExactOnlineProvider.DivisionCompanyNameColumnName, "string"),
      (ExactOnlineProvider.DivisionCompanyRsinNumberColumnName, "string"),
      (ExactOnlineProvider.DivisionCompanyVatNumberColumnName, "string"),
      (ExactOnlineProvider.DivisionCompanyWageTaxNumberColumnName, "string"),
      (ExactOnlineProvider.DivisionCompanyCocNumberColumnName, "string"),
      (ExactOnlineProvider.DivisionCompanyIbanNumberColumnName, "string"),
    ];

    DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

    foreach ((string name, string edmDataType) in divisionColumns)
    {
      // A table that has a column of the name already keeps its own.
      if (fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, name, true) != null)
      {
        continue;
      }

      AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, name, edmDataType, true,
        getValue: (ownerIn, executionOptionsIn, _, _, _, _, additionalInformation, _, _, _) => additionalInformation != null && additionalInformation.TryGetValue(name, out object value) ? value : null,
        canFilterServerSide: false, documentation: "Division information.");
    }
  }

  /// <summary>
  /// The other name under which an object can be registered as unavailable (ExactOnlineRestProvider.Selectors.cs): no file gives
  /// one, so its own name.
  /// </summary>
  private static string GetAlternateObjectName(string name) => name;

  /// <summary>
  /// Whether a filter group asks for rows since a moment (ExactOnlineRestProvider.Contexts.cs): one of its filters compares
  /// a column more than, or more than or equal to, a moment not before it.
  /// </summary>
  private static bool MatchesSinceFilter(FilterGroup filterGroup, DateTime since)
    => filterGroup != null
       && filterGroup.GetAllFilters().Any(filter => (filter.CompareOperator == CompareOperator.MoreThan || filter.CompareOperator == CompareOperator.MoreThanOrEqual)
                                                     && filter.Value is DateTime moment && moment >= since);

  private static class ThroughputCatalog
  {
    /// <summary>The throughput figures of the provider: no file holds per-object lines.</summary>
    internal static readonly StaticThroughputTable EndpointThroughput = new StaticThroughputTable(new StaticThroughputFigures(STATIC_AVG_LATENCY_MS, STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE), string.Empty);
  }
}

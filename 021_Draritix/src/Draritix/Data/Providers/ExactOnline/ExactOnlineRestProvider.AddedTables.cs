namespace Draritix.Data.Providers.ExactOnline;

using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

// The readers of the REST provider's added application tables that GetDataForAddedApplicationTables
// (ExactOnlineRestProvider.ResponseValidation.cs) routes to and no file holds (the only incremental reader is that of the older version
// of the provider, ExactOnlineRestProvider.10.2.cs, on another signature): declared absent. Such a table fails with the
// routing's own error for a table without logic (itgeneor827); no hard-coded list is held, so those tables go to the base.
public partial class ExactOnlineRestProvider
{
  private static DraritixSystemException CreateMissingTableLogicException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
    => new DraritixSystemException(owner, executionOptions, "itgeneor827", "Logic is missing for the table '" + objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "'.");

  private IEnumerable<NamedArray>? GetDataForAddedApplicationTableHardcodedLists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, string partitionCode, ParameterList parameters, NamedArrayPool namedArrayPool)
    => null;

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableThumbnailByUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection allFields, ParameterList parameters, NamedArrayPool namedArrayPool)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableThumbnailByRow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection allFields, ParameterList parameters, NamedArrayPool namedArrayPool)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableAttachmentByUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection allFields, ParameterList parameters, NamedArrayPool namedArrayPool)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableAttachmentByRow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection allFields, ParameterList parameters, NamedArrayPool namedArrayPool)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableBackups(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection allFields, string partitionCode, ParameterList parameters, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  /// <summary>
  /// The contents of a division's backup in a slot (ExactOnlineRestProvider.BackupDivisions.cs): no file holds its download (the
  /// backup tables are among those never accessible in EolLicenseConstraints), so it is refused as the other tables
  /// without their logic are.
  /// </summary>
  private byte[] DownloadDivisionBackup(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string divisionCode, short slotNumber, string backupKind, int minutesQuiet, bool includeAttachments)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  /// <summary>
  /// A synchronization timestamp given by the query or parameters: no file says where it is given, so none.
  /// </summary>
  private static bool TryDetermineSynchronizationTimestamp(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, ParameterList parameters, string tableFullQualifiedName, out long timestamp)
  {
    timestamp = 0;
    return false;
  }

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableIncrementalWithoutBuilding(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, string partitionCode, string selectionCriteria, string expandSelectedFields, HashSet<string> selectFields, long timestamp, NamedArrayPool namedArrayPool)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  private IEnumerable<NamedArray> GetDataForAddedApplicationTableIncrementalLocked(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, JsonDatabaseColumnDefinitionCollection allFields, string partitionCode, ParameterList parameters, string selectionCriteria, string expandSelectedFields, int entityTypeId, HashSet<string> selectFields, bool forceReload, List<EventLogEntry>? eventLogEntries, NamedArrayPool namedArrayPool, SparseArrayPool sparseArrayPool, NamedArrayRowConverter rowConverter)
    => throw CreateMissingTableLogicException(owner, executionOptions, sqlExecutionStep, objectDefinition);

  // The names of the incremental tables whose requested fields are expanded (ExactOnlineRestProvider.ResponseValidation.cs): no file
  // holds them, declared absent (no table matches).
  private const string StorageLocationStockPositionsIncrementalTable = null;
  private const string ContactsIncrementalTable = null;
  private const string GLClassificationsIncrementalTable = null;
  private const string ItemsIncrementalTable = null;
  private const string ItemStorageLocationsIncrementalTable = null;
  private const string ItemWarehousesIncrementalTable = null;
  private const string PurchaseOrderLinesIncrementalTable = null;
  private const string QuotationsV2IncrementalTable = null;
  private const string QuotationLinesV2IncrementalTable = null;
  private const string SalesItemPricesIncrementalTable = null;
  private const string SalesOrdersV2IncrementalTable = null;
  private const string SalesOrderLinesV2IncrementalTable = null;
  private const string SalesPriceListVolumeDiscountsIncrementalTable = null;
  private const string SchedulesIncrementalTable = null;
  private const string ScheduleEntriesIncrementalTable = null;
  private const string SerialBatchNumbersIncrementalTable = null;
  private const string ShopOrderMaterialPlansIncrementalTable = null;
  private const string ShopOrderRoutingStepPlansIncrementalTable = null;
  private const string ShopOrdersIncrementalTable = null;
  private const string StockPositionsIncrementalTable = null;
  private const string StockSerialBatchNumbersIncrementalTable = null;
  private const string SupplierItemsIncrementalTable = null;
  private const string BillOfMaterialMaterialsIncrementalTable = null;
  private const string BillOfMaterialVersionsIncrementalTable = null;
  private const string ShopOrderPurchasePlanningIncrementalTable = null;
  private const string ShopOrderSubOrdersIncrementalTable = null;
  private const string PurchaseItemPricesIncrementalTable = null;

  // The steps of the REST metadata registration after its table and column checks (ExactOnlineRestProvider.ContainerMetadata.cs): the
  // navigation properties, manual objects, dependants, actions and complex types are added by code that no file holds,
  // declared absent (nothing is added). The checks before them stop the registration while 27 of its generated table
  // registrations are absent (itgeneor551).
  private void HandleNavigation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
  }

  private void AddManualObjects(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
  }

  private void HandleDependants(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
  }

  private void HandleActions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
  }

  private void HandleComplexTypes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
  }

  /// <summary>
  /// Absent: the incremental logging (data files, statistics and event log) of an added application table in a
  /// partition, read from the incremental store, which no file holds. Null, which its callers take as a table
  /// with no incremental logging in that partition: it yields no rows.
  /// </summary>
  private ExactOnlineIncrementalMetadata GetLoggingForAddedApplicationTableIncrementalUnlocked(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string partitionCode, string url)
    => null;
}

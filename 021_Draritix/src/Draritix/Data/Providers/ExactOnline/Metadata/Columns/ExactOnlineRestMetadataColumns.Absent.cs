namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns;

using Draritix.Basics;

// The generated registrations of the REST provider's tables and columns that ExactOnlineRestProvider.ContainerMetadata.cs calls and
// that no file holds (27 of its 38 calls): declared absent. Each registers nothing, so the REST provider's metadata
// holds only the tables of the registrations that stand (Documents, Licence, OfficeApp, OpeningBalance, Webhooks,
// BankGateway, ContinuousMonitoring, CustomFields, Purchase, Sales, SalesEntry), fewer than the 60 its own check asks
// for (itgeneor551).
internal static partial class ExactOnlineRestMetadataColumns
{
  public static void RegisterDataContainerMetadataColumnsGeneratedAccountancy(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedActivities(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedAssets(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedBudget(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedCRM(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedCashflow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedFinancial(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedFinancialTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedGeneral(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedGeneralJournalEntry(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedHRM(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedInventory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedLogistics(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedMailbox(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedManufacturing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedPayroll(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedProject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedPurchaseEntry(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedPurchaseOrder(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedSalesInvoice(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedSalesOrder(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedSubscription(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedSync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedSystem(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedUsers(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedVAT(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

  public static void RegisterDataContainerMetadataColumnsGeneratedWorkflow(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName)
  {
    // No file holds this registration.
  }

}

/*
 * Disables Exact Online webhook subscriptions, exposes re-authentication and the token-refresh
 * event, and extends OData entity registration for partition-specific table functions.
 * DisableWebhooks works out the topics and partitions to target, calls GetCurrentWebhooks to read
 * the live WebhookSubscriptions table, pairs each partition with each topic, and deletes the
 * matched subscriptions by ID in parallel, one worker per partition group. Every fetch and delete
 * sets ForcePartitionsOutOfContext and turns off cache retrieval, so each call carries its own
 * partition list. RaiseOAuthTokenRefreshEvent hands the current token pair and the connection
 * details to Manager.FireEvent.
 */
using System.Collections.Concurrent;

using Elastic.Apm;

using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Communication.Rest;
using Draritix.Data.Providers.OData;
using Draritix.Data.Subset.Grouping;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
///   Provider for Exact online API, managing API requests.
/// </summary>
public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement
{
  /// <summary>
  ///   Returns the current webhook subscriptions.
  /// </summary>
  /// <param name="owner">Owner for administration purposes.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="sqlExecutionStep">Parent execution step.</param>
  /// <param name="topicNameFilter">Default name of webhook topic to use for dropping webhooks. Can be NULL.</param>
  /// <param name="agreementCode">Agreement code for the webhooks to use when dropping.</param>
  /// <param name="partitions">Partitions to retrieve webhooks for.</param>
  /// <param name="webhookSubscriptionFields">Fields to retrieve,</param>
  /// <returns>All current webhook subscriptions for these partitions and topic.</returns>
  HashSet<WebhookSubscription> GetCurrentWebhooks(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string? topicNameFilter,
    string agreementCode,
    string[] partitions,
    EntityFieldCollection webhookSubscriptionFields)
  {
    // The catch block below attaches the call's inputs to any exception raised in here.
    try
    {
      // agreementCode is not part of the query; it only appears in this trace and in the exception
      // data.
      DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve current webhook subscriptions for agreement '{agreementCode}' and topic '{topicNameFilter}'.", "itgeneor598");
      
      // See https://support.exactonline.com/community/s/question/0D54Z00008vAsgdSAC/api-webhook-disable-for-all-subscriptions-and-then-enable-for-1-subscription
      //
      var queryObject = new QueryObject();

      // If no filter is provided, we treat it as a wildcard filter.
      //
      if (!string.IsNullOrEmpty(topicNameFilter))
      {
        // An empty or null filter adds no condition, so subscriptions for every topic in the given
        // partitions are returned.
        queryObject.AddFilter(owner, executionOptions, webhookSubscriptionFields["Topic"], CompareOperator.Equals, topicNameFilter, null);
      }
      
      // Only the second tuple element, the result set, is used. Both cache retrieval flags are
      // false, so the list is not served from the HTTP memory cache or the disk cache.
      var (_, resultSet, _) =
        Fetch(
          owner,
          new ExecutionOptions(
            executionOptions,
            procedureName: "GetCurrentWebhooks")
          {
            Partitions                 = partitions,
            ForcePartitionsOutOfContext = true,
            RetrieveFromHttpMemoryCache = false,
            RetrieveFromDiskCache       = false
          },
          sqlExecutionStep,
          webhookSubscriptionFields,
          queryObject,
          null,
          false,
          false,
          0,
          false);

      // Rows that compare equal under WebhookSubscription's equality collapse into one entry of
      // this set.
      var deleteKeys = new HashSet<WebhookSubscription>();

      // A fetch without a result set is treated as a system failure rather than as "no
      // subscriptions".
      if (resultSet == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor742", "Missing result set.");
      }
      
      // The column positions are resolved once by name and then reused for every row in the loop
      // below.
      var webhookSubscriptionIDPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ID");
      var webhookSubscriptionDivisionPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Division");
      var webhookSubscriptionTopicPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Topic");
      var webhookSubscriptionURLPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CallbackURL");
      var webhookSubscriptionCreatedPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Created");
      var webhookSubscriptionCreatorFullNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "CreatorFullName");
      var webhookSubscriptionCreatorPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Creator");
      var webhookSubscriptionDescriptionPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "Description");

      foreach (var resultSetDatum in resultSet.Data)
      {
        // ID, Division, Topic and CallbackURL must be present (checked below), while Created,
        // Creator, CreatorFullName and Description are passed through even when they are null.
        var webhookSubscriptionID = DataUtility.ConvertToGuid(owner, executionOptions, resultSetDatum[webhookSubscriptionIDPosition]);
        var webhookSubscriptionDivision = DataUtility.ConvertToString(owner, executionOptions, resultSetDatum[webhookSubscriptionDivisionPosition]);
        var webhookSubscriptionTopic = DataUtility.ConvertToString(owner, executionOptions, resultSetDatum[webhookSubscriptionTopicPosition]);
        var webhookSubscriptionURL = DataUtility.ConvertToString(owner, executionOptions, resultSetDatum[webhookSubscriptionURLPosition]);
        var webhookSubscriptionCreated = DataUtility.ConvertToDateTime(owner, executionOptions, resultSetDatum[webhookSubscriptionCreatedPosition]);
        var webhookSubscriptionCreator = DataUtility.ConvertToGuid(owner, executionOptions, resultSetDatum[webhookSubscriptionCreatorPosition]);
        var webhookSubscriptionCreatorFullName = DataUtility.ConvertToString(owner, executionOptions, resultSetDatum[webhookSubscriptionCreatorFullNamePosition]);
        var webhookSubscriptionDescription = DataUtility.ConvertToString(owner, executionOptions, resultSetDatum[webhookSubscriptionDescriptionPosition]);

        // Nearly ridiculous to test these - than the API would not respond to the URL above in the first place as no partition was given.
        //
        if (!webhookSubscriptionID.HasValue)
        {
          // A single incomplete row aborts the whole call, and no partial set is returned.
          throw new DraritixSystemException(owner, executionOptions, "itgeneor737", "Missing ID.");
        }
        
        if (string.IsNullOrEmpty(webhookSubscriptionDivision))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgeneor738", "Missing partition.");
        }

        if (string.IsNullOrEmpty(webhookSubscriptionTopic))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgeneor739", "Missing topic.");
        }

        if (string.IsNullOrEmpty(webhookSubscriptionURL))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgeneor740", "Missing URL.");
        }
        
        // The Division column becomes the subscription's Partition, which DisableWebhooks later
        // compares with partition codes.
        deleteKeys.Add(
          new WebhookSubscription(
            webhookSubscriptionDivision,
            webhookSubscriptionTopic,
            webhookSubscriptionURL,
            webhookSubscriptionID.Value,
            webhookSubscriptionCreated,
            webhookSubscriptionCreator,
            webhookSubscriptionCreatorFullName,
            webhookSubscriptionDescription));
      }

      // The count is the number of distinct set entries, which can be lower than the number of
      // rows returned.
      DraritixTrace.WriteLine(owner, executionOptions, $"There are currently {deleteKeys.Count:N0} webhook subscriptions.", "itgeneor374");

      return deleteKeys;
    }
    catch (Exception ex)
    {
      // Topic filter, agreement code and joined partition list are attached to ex.Data under fixed
      // keys, so the failing call can be identified further up.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions, 
        "draritix-exact-get-current-webhooks-topic-name-filter", topicNameFilter);
      
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions, 
        "draritix-exact-get-current-webhooks-agreement-code", agreementCode);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions, 
        "draritix-exact-get-current-webhooks-partitions", StringifyFormat.JoinNull(", ", partitions));

      // A bare throw rethrows the same exception with its original stack trace.
      throw;
    }
  }
  
  /// <summary>
  /// Returns a status and the sum of rows reported deleted. The result is (Error, 0) when the
  /// provider is not open and (Successful, n) otherwise. Validation failures are thrown rather than
  /// returned.
  /// </summary>
  public  override (ActionResultStatus, long) DisableWebhooks(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string[]? partitionCodeFilters,
    string? topicNameFilter,
    string agreementCode)
  {
    // Nothing is queried or deleted unless the provider is open.
    if (IsOpened)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Disable webhooks on topic '{topicNameFilter}' for agreement '{agreementCode}' for {partitionCodeFilters?.Length:N0} partitions.", "itgeneor599");

      // No information which topics to disable? We take them all
      //
      string[] topicNames;

      // A given topic name is the only target. Otherwise every distinct, non-empty WebhookTopic
      // declared in the container metadata is targeted.
      if (!string.IsNullOrEmpty(topicNameFilter))
      {
        topicNames = new[] { topicNameFilter };
      }
      else
      {
        topicNames =
          GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .Select(pair => pair.Value.WebhookTopic)
            .WhereNotNullOrEmpty()
            .Distinct()
            .ToArray();
      }
      
      // The final true argument goes to GetPartitionsCached. A failed status or a missing
      // partition list stops the call with a translated validation error.
      var (partitionStatus, partitionInfo) = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true);

      if (!partitionStatus.IsSuccessState() || partitionInfo == null)
      {
        throw new ValidationException(owner, executionOptions, "itgeneor134", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_no_partitions"));
      }
      
      string[] partitions;

      // A filter entry matches a partition by its code or by its Id as a string. For example,
      // filters ["123"] match a partition with Code "A" and Id 123, and yield the code "A".
      if (partitionCodeFilters is { Length: > 0 })
      {
        partitions = partitionInfo.Partitions
                                  .Where(partition => partitionCodeFilters.Contains(partition.Code) ||
                                                      partitionCodeFilters.Contains(partition.Id.ToString()))
                                  .Select(partition => partition.Code)
                                  .ToArray();

        // Filters that match no known partition are reported with the joined filter list rather
        // than silently doing nothing.
        if (partitions == null || partitions.Length == 0)
        {
          var partitionCodeFiltersJoined = StringifyFormat.JoinNull(", ", partitionCodeFilters);
          
          throw new ValidationException(owner, executionOptions, "itgeneor201", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_partitions_not_found_par1").FormatSafe(partitionCodeFiltersJoined));
        }
      }
      else
      {
        // Without filters, only the partitions currently selected are targeted, and having none
        // selected is an error.
        partitions = partitionInfo.SelectedPartitionCodes.ToArray();
        
        if (partitions == null || partitions.Length == 0)
        {
          throw new ValidationException(owner, executionOptions, "itgeneor132", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_eol_no_selected_partitions_dot"));
        }
      }

      var webhookSubscriptionTableName = "WebhookSubscriptions";
      
      // The WebhookSubscriptions definition supplies both the fields for the fetch and delete
      // calls and the ID column used as the delete filter.
      var webhookSubscriptionObjectDefinition =
        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
          .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, webhookSubscriptionTableName);

      if (webhookSubscriptionObjectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor743", $"Can't find table '{webhookSubscriptionTableName}'.");
      }

      var webhookSubscriptionFields = new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, webhookSubscriptionObjectDefinition);

      // Before Exact released a bug fix, you could not disable webhooks for a specific subscriptions. 
      // See https://support.exactonline.com/community/s/question/0D54Z00008vAsgdSAC/api-webhook-disable-for-all-subscriptions-and-then-enable-for-1-subscription
      // This has been fixed. However, some customers may still see the issue as the bug fix is a company-level switch (they are a pilot for a feature release prior to roll out).
      // Customers affected by this issue might see differences in the Webhook subscription behavior. 
      // Customers can contact Exact support with this issue in mind. Exact support will then enable the company-level switch on the customer’s request.
      //
      var deleteKeys =
        GetCurrentWebhooks(
          owner,
          executionOptions,
          sqlExecutionStep,
          topicNameFilter,
          agreementCode,
          partitions,
          webhookSubscriptionFields);

      // Collects the subscriptions chosen for deletion. Being a set, it holds a subscription only
      // once.
      var valuesAffected = new HashSet<WebhookSubscription>();

      // Each partition and topic pair increments exactly one of these two counters, so for 2
      // partitions and 3 topics they sum to 6.
      long countIgnoredBecauseOfTopicOrPartitionFiltering = 0;
      long countIgnoredBecauseOfAlreadyDisabled = 0;
      
      // GetCurrentWebhooks was called with topicNameFilter and not with topicNames, so when no
      // filter was given, this pairing with topicNames is what limits deletion to the metadata
      // topics.
      foreach (var partition in partitions)
      foreach (var topicName in topicNames)
      {
        // At most one subscription, the first match, is selected for each partition and topic
        // pair.
        var deleteKey =
          deleteKeys
            .Where(webhookSubscription => webhookSubscription.Partition == partition &&
                                          webhookSubscription.Topic == topicName)
            .FirstOrDefault();

        if (deleteKey != null)
        {
          valuesAffected.Add(deleteKey);
      
          DraritixTrace.WriteLine(owner, executionOptions, $"A webhook subscription is to be dropped on partition '{partition}' for topic '{topicName}' and agreement '{agreementCode}'.", "itgeneor600");
          ++countIgnoredBecauseOfAlreadyDisabled;
        }
        else
        {
          ++countIgnoredBecauseOfTopicOrPartitionFiltering;
        }
      }

      // Shared by all parallel workers, so it is only added to through Interlocked.Add.
      var valuesAffectedSum = 0L;
      if (valuesAffected.Any())
      {
        // The ID column definition is looked up once here and reused by every worker to build its
        // delete filter.
        var valueReferencingFields =
          webhookSubscriptionObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        var primaryKeyColumnDefinition =
          valueReferencingFields.GetDatabaseColumnDefinitionByColumnNameSafe(
            owner,
            executionOptions,
            "ID");

        // The object returned by Register receives the running total in its Count after each
        // delete.
        var rowsAffectedLocker = Register();

        var exceptions = new ConcurrentBag<Exception>();

        // Only the first value of the tuple is used, as the cap on concurrent partition groups.
        var (maximumDegreesOfParallelism, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);
        
        // Work is split by partition, so each worker only issues deletes for a single partition,
        // passed as that partition's Partitions list.
        ParallelUtility.ForEachWithAggregatedExceptions(
                        owner, executionOptions,
                        valuesAffected.GroupBy(p => p.Partition),
                        new ParallelOptions
                        {
                          MaxDegreeOfParallelism = maximumDegreesOfParallelism
                        },
                        (valuesAffectedGroupedByPartition, _, _) =>
                              {
                                // We need to group the primary key since multiple keys could have the same value.
                                //
                                var keysAffected =
                                  valuesAffectedGroupedByPartition.Select(valueItem => valueItem.Id)
                                                                  .Distinct();

                                // Keeps the result set of the most recent Delete in this group, so
                                // the check after the loop sees the last call's result.
                                ResultSet? resultSet = null;
                                int i = 0;

                                // Each distinct ID is deleted with its own Delete call, filtered
                                // on ID equals that value.
                                foreach (var keyAffected in keysAffected)
                                {
                                  var queryObject = new QueryObject();
        
                                  queryObject.AddFilter(owner, executionOptions, primaryKeyColumnDefinition.FieldDefinition, CompareOperator.Equals, keyAffected);
        
                                  var result = 
                                    Delete(
                                      owner,
                                      new ExecutionOptions(
                                        executionOptions,
                                        procedureName: "DisableWebhooks")
                                      {
                                        Partitions                  = new []{ valuesAffectedGroupedByPartition.Key },
                                        ForcePartitionsOutOfContext = true,
                                        RetrieveFromHttpMemoryCache = false,
                                        RetrieveFromDiskCache       = false
                                      },
                                      sqlExecutionStep,
                                      webhookSubscriptionFields,
                                      queryObject,
                                      null);

                                  resultSet = result.Item3;
                                  
                                  // Item4 of the Delete result is the affected row count added to
                                  // the shared total. For example, two groups each reporting 1
                                  // give a total of 2.
                                  Interlocked.Add(ref valuesAffectedSum, result.Item4);
                                  rowsAffectedLocker.Count = valuesAffectedSum;
                                }

                                if (resultSet == null)
                                {
                                  throw new DraritixException(owner, executionOptions, "itgeneor744", "Missing result set.");
                                }
                              },
                        ShufflePartitions,
                        true,
                        true);

        // Only when the bag holds entries are they traced with a count and rethrown through
        // ErrorConstants.ThrowOneOrMoreExceptions.
        if (exceptions.Any())
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions, 
            $"Delete on {valuesAffectedSum:N0} webhook subscriptions raised {exceptions.Count:N0} exceptions.", 
            "itgeneor601");
          
          ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
        }
        
        // The deleted total is compared in the trace with every subscription fetched, not only
        // those selected, so the two numbers can differ.
        DraritixTrace.WriteLine(owner, executionOptions, $"Deleted all {valuesAffectedSum:N0} webhook subscriptions of the original {deleteKeys.Count:N0}.", "itgeneor602");
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, "There are no webhook subscriptions to delete.", "itgeneor603");
      }

      // The returned count is the sum of rows reported by Delete, and it is 0 when nothing
      // matched.
      return (ActionResultStatus.Successful, valuesAffectedSum);
    }
    else
    {
      // A closed provider is only traced; the Error status is returned after this branch.
      DraritixTrace.WriteLine(owner, executionOptions, $"Disable webhooks not possible since provider not open.", "itgeneor668");
    }

    return (ActionResultStatus.Error, 0);
  }
  
  /// <summary>
  /// Returns the current OAuthToken only when Reauthenticate reports success, and null when it does
  /// not.
  /// </summary>
  internal OAuthToken? TriggerReauthenticateAndGetToken(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    if (Reauthenticate(owner, executionOptions, sqlExecutionStep))
    {
      return OAuthToken;
    }

    return null;
  }
  
  /// <summary>
  /// Fires an OAuthTokenRefresh event that carries the current access and refresh tokens together
  /// with the container's connection details.
  /// </summary>
  protected override void RaiseOAuthTokenRefreshEvent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string messageCode,
    string actionText,
    TimeSpan? duration)
  {
    // The context is built before the check below, but it is only used when the event is actually
    // fired.
    var context = new EventContext()
                      {
                        ActionName = actionText,
                        ProviderName = kpc.Name,
                        DataContainerAlias = kpc.DataContainerAlias,
                        Duration = duration
                      };
    
    // Without both a database and a data container, no event is raised and the method returns
    // quietly.
    if (kpc.Database != null && kpc.DataContainer != null)
    {
      var connectionStringAttributes = 
        kpc.DataContainer.GetConnectionAttributes(owner, executionOptions, true, out _);
  
      // Only provider attributes of type DataProviderTopLevel are merged into the container's
      // connection attributes before the string is composed.
      connectionStringAttributes.Merge(owner, executionOptions, sqlExecutionStep, kpc.ProviderAttributes
                                                               .Where(providerAttribute =>
                                                                        providerAttribute.ProviderAttributeType ==
                                                                        ProviderAttributeType.DataProviderTopLevel));
  
      var connectionString = connectionStringAttributes.ComposedConnectionString;
  
      DataContainer dataContainer;
  
      // For a SerializableDataContainer, the composed connection string is set on the object
      // returned by CloneAsSerializableDataContainer rather than on kpc.DataContainer itself. Any
      // other container type is passed on unchanged, without the composed string.
      if (kpc.DataContainer is SerializableDataContainer containerInfo)
      {
        var scc = containerInfo.CloneAsSerializableDataContainer(owner, executionOptions);
        scc.ConnectionString = connectionString;

        dataContainer = scc;
      }
      else
      {
        dataContainer = kpc.DataContainer;
      }
  
      // The token must exist before firing, because OAuthTokenRefreshData receives it directly.
      if (OAuthToken == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor744", "Missing OAuth token.");
      }

      Manager.FireEvent(
        owner,
        executionOptions,
        sqlExecutionStep,
        messageCode,
        EventType.OAuthTokenRefresh,
        context,
        new OAuthTokenRefreshData(owner,
                                  executionOptions,
                                  kpc.Database,
                                  dataContainer,
                                  OAuthToken,
                                  OAuthRefreshToken,
                                  kpc));
    }
  }
  
  /// <summary>
  /// Registers an OData entity through the base class and then adds an extra filter field for
  /// partition-specific table functions.
  /// </summary>
  public override Draritix.Data.Providers.OData.ODataObjectDefinition AddODataEntity(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata dataContainerMetadata,
    string catalogName,
    string schemaName,
    string tableName,
    string tableType,
    string? labelPlural,
    string serviceUrl,
    string? metadataUrl,
    ServerSideFilters serverSideFields,
    bool isPartitionSpecific,
    string? primaryKeyField,
    ODataFieldSelectionMethod fieldSelectionMethod,
    Dictionary<string, string> defaultFilters,
    long? staticAverageAccessLatencyMs,
    int? staticAverageFullScanRowsPerMinute,
    int? staticAveragePointQueryRowsPerMinute,
    int? staticAverageWriteRowsPerMinute,
    string? basePath                         = null,
    TableFunctionParameterList? tableFunctionParameters = null,
    string? serviceUrlForInsert              = null,
    string? serviceUrlForUpdate              = null,
    string? serviceUrlForDelete              = null,
    bool    canSelect                        = true,
    bool    canInsert                        = false,
    bool    canUpdate                        = false,
    bool    canDelete                        = false,
    string? documentation                    = null,
    string? example                          = null,
    string? webhookTopic                     = null,
    string? description = null,
    bool clientSideCacheable = true,
    bool supportsBatchInsert = true,
    bool supportsFiltering = true,
    object? tag = null)
  {
    // All settings except tag are forwarded to the base registration, which creates the definition
    // that is adjusted below.
    var odataObjectDefinition =
      base.AddODataEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        catalogName,
        schemaName,
        tableName,
        tableType,
        labelPlural,
        serviceUrl,
        metadataUrl,
        serverSideFields,
        isPartitionSpecific,
        primaryKeyField,
        fieldSelectionMethod,
        defaultFilters,
        staticAverageAccessLatencyMs,
        staticAverageFullScanRowsPerMinute,
        staticAveragePointQueryRowsPerMinute,
        staticAverageWriteRowsPerMinute,
        basePath,
        tableFunctionParameters,
        serviceUrlForInsert,
        serviceUrlForUpdate,
        serviceUrlForDelete,
        canSelect,
        canInsert,
        canUpdate,
        canDelete,
        documentation,
        example,
        webhookTopic,
        description,
        clientSideCacheable,
        supportsBatchInsert,
        supportsFiltering);
    
    // Passed as false to AddODataFieldFilterField for the division field.
    var shufflePartitions = false;

    // Applies only to table functions in MainCatalog that are partition specific. Regular tables
    // and other catalogs get no extra field.
    if (odataObjectDefinition.TableType == "tablefunction" &&
        odataObjectDefinition.CatalogName == MainCatalog && 
        odataObjectDefinition.IsPartitionSpecific)
    {
      // These table functions don't handle the partition filter as a regular column but as a function parameter.
      //
      AddODataFieldFilterField(
        owner, 
        executionOptions, 
        sqlExecutionStep, 
        odataObjectDefinition, 
        "division", "int32", shufflePartitions, null,
        "ID of the division to retrieve data for.");
    }
    
    // The same definition produced by the base class is returned, with the division field added
    // when the condition held.
    return odataObjectDefinition;
  }
}

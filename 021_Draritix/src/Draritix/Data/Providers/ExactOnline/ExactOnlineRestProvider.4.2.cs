/*
 * Registers webhook subscriptions for an agreement on the partitions (divisions) of the connected
 * Exact Online data source, for one topic or for every table name in the metadata. EnableWebhooks
 * first resolves the partition list and reads the existing rows of the WebhookSubscriptions table.
 * It then compares every partition and topic pair with those rows to decide which subscriptions to
 * add. Missing subscriptions are inserted per partition by parallel workers, which collect
 * failures in a shared bag. Failures are thrown once they reach a threshold, or at the end
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

using static Draritix.Basics.Helpers;


namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Provider for OData data sources extended by Exact Online services.
  /// </summary>
  public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement
  {
    /// <summary>
    /// Enables webhooks based on the specified topic name filter.
    /// This sets up the necessary configurations for the provider to respond to events of the specified topic.
    /// </summary>
    /// <param name="owner">The global state of the owner.</param>
    /// <param name="executionOptions">The execution options to be used.</param>
    /// <param name="sqlExecutionStep">The SQL execution step associated with the current operation.</param>
    /// <param name="partitionCodeFilters">Optional list of partitions for this agreement.</param>
    /// <param name="topicNameFilter">Optional name filter for the topic to be subscribed to.</param>
    /// <param name="agreementCode">Customer agreement code to use to register the webhook.</param>
    /// <returns>A tuple containing the status and the number of affected (added) subscriptions.</returns>
    public override (ActionResultStatus, long) EnableWebhooks(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      string[] partitionCodeFilters,
      string topicNameFilter,
      string agreementCode)
    {
      // An unopened provider is reported through the returned status rather than an exception, so
      // callers get PreConditionFailed with zero affected subscriptions.
      if (!IsOpened)
      {
        DraritixTrace.WriteLine(owner, executionOptions
          , "Enable webhooks not possible since provider not open."
          , "itgeneor667"
        );

        return (ActionResultStatus.PreConditionFailed, 0);
      }

      DraritixTrace.WriteLine(owner, executionOptions
        , $"Enable webhooks on topic '{topicNameFilter}' for agreement '{agreementCode}' for {partitionCodeFilters?.Length:N0} partitions."
        , "itgeneor592"
      );

      // With no topic filter, every distinct non-empty table name in the container metadata
      // becomes a topic; otherwise only the given topic is used.
      var topics = string.IsNullOrEmpty(topicNameFilter)
        ? GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Select(x => x.Value.Name).WhereNotNullOrEmpty().Distinct().ToArray()
        : new[] { topicNameFilter };

      (var resultStatus, var partitionInfo) = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);

      // Both a non-success status and a missing partition result stop the operation with a
      // user-facing validation error, because no partition codes can be derived without them.
      if (!resultStatus.IsSuccessState() || partitionInfo == null)
      {
        throw new ValidationException(owner, executionOptions, "itgeneor134"
          , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor134_user_message")
        );
      }

      string[] partitionCodes;

      // Filter codes that match no known partition are dropped silently; the call fails only when
      // none match. For example, filters "1" and "9" against partitions "1" and "2" leave only
      // "1".
      if (partitionCodeFilters != null && partitionCodeFilters.Any())
      {
        partitionCodes = partitionInfo.Partitions.Where(p => partitionCodeFilters.Contains(p.Code)).Select(p => p.Code).ToArray();

        if (partitionCodes == null || !partitionCodes.Any())
        {
          throw new ValidationException(owner, executionOptions, "itgeneor131"
            , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_partitions_not_found_par1").FormatSafe(StringifyFormat.JoinNull(", ", partitionCodeFilters))
          );
        }
      }
      else
      {
        // Without filters, the currently selected partitions are used, and an empty selection is
        // an error.
        partitionCodes = partitionInfo.SelectedPartitionCodes.ToArray();

        if (partitionCodes == null || !partitionCodes.Any())
        {
          throw new ValidationException(owner, executionOptions, "itgeneor132"
            , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_no_selected_partitions_dot")
          );
        }
      }

      var webhookSubscriptionsTableName = @"WebhookSubscriptions";

      // The WebhookSubscriptions table definition supplies the columns used both to read existing
      // subscriptions and to build the new rows, so the method cannot continue without it.
      var webhooksDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, webhookSubscriptionsTableName);

      if (webhooksDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor736",
          $"Can't find table '{webhookSubscriptionsTableName}'.");
      }

      var webhookColumnCollection = new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, webhooksDefinition);

      // Existing subscriptions for the chosen partitions, topic filter and agreement; the loop
      // below matches against these by division, topic and callback URL.
      var subscriptions =
        GetWebhooksWithoutDuplicates(
          owner,
          executionOptions,
          sqlExecutionStep,
          topicNameFilter,
          agreementCode,
          partitionCodes,
          webhookColumnCollection);

      var columnList =
        webhooksDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

      var divisionPosition =
        columnList.GetPositionByColumnNameSafe(
          owner, executionOptions, "Division", true);

      var topicPosition =
        columnList.GetPositionByColumnNameSafe(
          owner, executionOptions, "Topic", true);

      var callbackPosition =
        columnList.GetPositionByColumnNameSafe(
          owner, executionOptions, "CallbackURL", true);

      var descriptionPosition =
        columnList.GetPositionByColumnNameSafe(
          owner, executionOptions, "Description", true);

      // The callback URL depends on the agreement code and is the value compared against existing
      // subscriptions to decide whether one already points here.
      var callbackUrl = GetWebhooksCallUrl(owner, executionOptions, agreementCode);

      // New subscriptions are tagged with the application version in their description.
      var webhookDescription = "Created by Draritix SQL version " + Application.GetApplicationVersion(owner, executionOptions);

      DraritixTrace.WriteLine(owner, executionOptions
        , $"Webhook call back URL is '{callbackUrl}'."
        , "itgeneor593"
      );

      var allSubscriptions = new HashSet<WebhookSubscriptionsEntry>();

      var existingWebhooks = 0;
      var missingWebhooks = 0;

      // Each partition and topic pair falls into one of three cases: an exact match on division,
      // topic and callback URL counts as existing; a match on division and topic with a different
      // callback URL aborts the whole call; no match queues a new entry. With 2 partitions and 3
      // topics, 6 pairs are checked.
      foreach (var partitionCode in partitionCodes)
      {
        foreach (var topic in topics)
        {
          // The comparisons use string.Equals, so they are ordinal and case-sensitive.
          if (!subscriptions.Any(x => string.Equals(x.GetDivision(), partitionCode) && string.Equals(x.GetTopic(), topic) && string.Equals(x.GetCallbackUrl(), callbackUrl)))
          {
            var existing = subscriptions.Where(x => string.Equals(x.GetDivision(), partitionCode) && string.Equals(x.GetTopic(), topic)).FirstOrDefault();

            if (existing != null)
            {
              // A subscription for the same division and topic that points elsewhere is not
              // overwritten. The validation message names both URLs and the creator, so a user can
              // remove the old one first.
              var exception = new ValidationException(owner, executionOptions, "itgeneor137",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor137_user_message_par7").FormatSafe(
                  topic, partitionCode, agreementCode, existing.GetCallbackUrl(), callbackUrl, existing.GetCreatorFullName(), existing.GetCreated())
                , kindRequest: Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor137_hint"));

              // The details of the conflicting subscription are attached to the exception data as
              // well, so callers can read them without parsing the translated message.
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-callback-url", existing.GetCallbackUrl(), false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-id", existing.GetId(), false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-creator", existing.GetCreator(), false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-created", existing.GetCreated(), false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-creator-full-name", existing.GetCreatorFullName(), false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-description", existing.GetDescription(), false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-topic", topic, false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-enable-webhooks-existing-partition", partitionCode, false);

              throw exception;
            }

            // Only division, topic and callback URL are known for a new entry; the remaining
            // fields stay default until the service assigns them.
            allSubscriptions.Add(new WebhookSubscriptionsEntry(partitionCode, topic, callbackUrl, default, default, default, default, default));

            DraritixTrace.WriteLine(owner, executionOptions
              , $"A webhook subscription is needed on partition '{partitionCode}' for topic '{topic}' and agreement '{agreementCode}'.",
              "itgeneor594"
            );

            missingWebhooks++;

            continue;
          }

          existingWebhooks++;
        }
      }

      bool groupingWebhook = false;

      int failed = 0;
      int created = 0;

      // Once this many errors have accumulated, the remaining work is cut short by throwing them
      // together.
      int throwOneOrMoreExceptionsThreshold = GetThrowOneOrMoreExceptionsThreshold();

      // A concurrent bag is used because the partition workers below add errors in parallel.
      ConcurrentBag<Exception> errors = new ConcurrentBag<Exception>();

      if (allSubscriptions.Any())
      {
        if (!groupingWebhook)
        {
          (var maximumControlledParallelismThreads, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

          ParallelUtility.ForEachWithAggregatedExceptions(
            owner, executionOptions, partitionCodes,
            new ParallelOptions { MaxDegreeOfParallelism = maximumControlledParallelismThreads },
            (
              (partitionCode, _, _) =>
              {
                // Queued entries were created from partitionCodes, so each one matches exactly one
                // partition and is inserted by exactly one worker.
                foreach (var subscription in allSubscriptions.Where(x => string.Equals(x.GetDivision(), partitionCode)))
                {
                  try
                  {
                    // Each subscription is built as its own OData entity from the
                    // WebhookSubscriptions column collection and inserted individually.
                    var subscriptionAtom =
                      new IO.Serialization.DynamicODataEntity(
                        owner, executionOptions,
                        webhookColumnCollection,
                        new DataSourceInfo());

                    subscriptionAtom["Division"] = subscription.GetDivision();
                    subscriptionAtom["Topic"] = subscription.GetTopic();
                    subscriptionAtom["CallbackURL"] = subscription.GetCallbackUrl();
                    subscriptionAtom["Description"] = webhookDescription;

                    IODataRequestExecutor requestExecutor
                      = EntitySetInserter(
                        owner, executionOptions,
                        webhookColumnCollection,
                        subscriptionAtom);

                    // The modified-field tracking is reset after the insert call, before the
                    // entity is passed to the session logger.
                    subscriptionAtom.ModifiedFields.Clear();

                    owner.DataSessionLogger__Trace_Insert(new List<IDynamicODataEntity> { subscriptionAtom });

                    // The cached WebhookSubscriptions data is invalidated after each insert, so
                    // later reads in this dashboard do not return the list from before the
                    // addition.
                    PerDashboardResponseCaching().DataManager.TryInvalidateMemoryCache(owner, executionOptions, "WebhookSubscriptions");

                    // Interlocked is required because several partition workers update the
                    // counters concurrently.
                    Interlocked.Increment(ref created);
                  }
                  catch (Exception exception)
                  {
                    errors.Add(exception);

                    Interlocked.Increment(ref failed);

                    // This check runs inside a worker. Reaching the threshold throws from the
                    // worker, while errors below it are kept for the final check after all workers
                    // finish.
                    if (errors.Count >= throwOneOrMoreExceptionsThreshold)
                    {
                      ErrorConstants.ThrowOneOrMoreExceptions(
                        owner, executionOptions,
                        errors);
                    }
                  }
                }
              }
            ),
            ShufflePartitions,
            true,
            true
          );

          // The trace reports only successful inserts next to the pre-existing count. Failed
          // inserts are handled through the error bag.
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Added {created:N0} webhook subscriptions for agreement {agreementCode} to the already available {existingWebhooks:N0}.",
            "itgeneor595"
          );
        }
        else
        {
          var resultSet = new ResultSet(owner, executionOptions, Manager);
          resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, webhooksDefinition.GetFields(owner, executionOptions, sqlExecutionStep));

          foreach (var partitionCode in partitionCodes)
          {
            var subscriptionsForPartition = allSubscriptions
              .Where(x => string.Equals(x.GetDivision(), partitionCode))
              .ToArray();

            foreach (var subscription in subscriptionsForPartition)
            {
              var record = new SparseArray(owner, executionOptions, 4, webhookColumnCollection.Count);

              record[divisionPosition] = subscription.GetDivision();
              record[topicPosition] = subscription.GetTopic();
              record[callbackPosition] = subscription.GetCallbackUrl();
              record[descriptionPosition] = webhookDescription;

              resultSet.Data.Add(record);

              DraritixTrace.WriteLine(owner, executionOptions,
                $"A webhook subscription is needed on partition '{partitionCode}' for topic '{subscription.GetTopic()}' and agreement '{agreementCode}'.",
                "itgeneor596"
              );

              missingWebhooks++;
            }
          }

          try
          {
            InsertBulk(
              owner, new ExecutionOptions(executionOptions, nameof(EnableWebhooks))
              {
                Partitions = partitionCodes,
                ForcePartitionsOutOfContext = true,
              },
              sqlExecutionStep,
              webhookColumnCollection,
              resultSet, null, partitionCodes.FirstOrDefault());

            created += missingWebhooks;
          }
          catch (Exception exception)
          {
            DraritixSystemException subException =
              new DraritixSystemException(owner, executionOptions, "itgeneor133",
                $"Error inserting {created:N0} web hooks.",
                exception);

            errors.Add(subException);

            failed++;

            if (errors.Count >= throwOneOrMoreExceptionsThreshold)
            {
              ErrorConstants.ThrowOneOrMoreExceptions(
                owner, executionOptions,
                errors);
            }
          }
        }
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          "No webhooks to be added.",
          "itgeneor597"
        );
      }

      // Errors that stayed below the threshold are still raised here, so the method only returns
      // when every queued insert succeeded or nothing needed adding.
      if (errors.Any())
      {
        ErrorConstants.ThrowOneOrMoreExceptions(
          owner, executionOptions,
          errors);
      }

      // The status is always Ignored, and the count is the number of subscriptions added, which is
      // zero when all required subscriptions already existed.
      return (ActionResultStatus.Ignored, created);
    }
  }
}

/*
 * Changes the seeding approach of one cached table across a chosen set of partitions and returns
 * the total rows affected. It first resolves the data container, either from an alias or from the
 * active connection, then loads and validates it. Next it finds the table in the backing
 * database's metadata and picks partition codes according to the partition mode. Each code is
 * passed in parallel to SetTablePartitionSeedingApproach, and the per-partition counts are summed.
 * Reads of the table's partitions are done under seedingLock, and any exception is tagged with the
 * call's context before being rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.DataCache;

using static System.Linq.Enumerable;
using static Draritix.Basics.DraretroBasicUtility;
using static Draritix.Basics.StringifyFormat;
using static Draritix.Basics.DraritixTrace;


namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// The result is the sum of the counts returned per partition. partitionCode is read only in
  /// Specific mode, and an empty dataContainerAlias means the container of the manager's active
  /// connection provider is used.
  /// </summary>
  public long SetTableSeedingApproach(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string fullTableName, string dataContainerAlias, SetPartitionMode partitionMode, string partitionCode,
    DcUpdateStrategy seedingApproach, string agreementCode
  )
  {
    // Called before any container, metadata or table lookup below.
    EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

    WriteLine(owner, executionOptions, $"Change table '{fullTableName}' seeding approach to {seedingApproach} for all selected partitions in mode {partitionMode}. Agreement code is '{agreementCode}'.", "itgendci006");

    // Both locals are declared outside the try so the catch block can record them: dataContainerId
    // stays null if the failure comes before it is resolved, and rowsAffected holds whatever
    // partial total was reached.
    long rowsAffected = 0L;
    string dataContainerId = null;

    try
    {
      // What data container must be processed?
      if (!string.IsNullOrEmpty(dataContainerAlias))
      {
        // The null-conditional turns an unknown alias into a null ID, which the check below
        // reports as a validation error naming the alias.
        dataContainerId = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias)?.DataContainerId;

        if (
          string.IsNullOrEmpty(dataContainerId)
        )
        {
          throw new ValidationException(owner, executionOptions, "itgendch342", FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch342_user_message_par1"), dataContainerAlias));
        }

        // A container reporting DataContainerIdBeforeSet is treated as a system error rather than
        // a user error.
        if (dataContainerId == DataContainerIdBeforeSet)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendci241", $"The data container has an invalid value '{dataContainerId}'.");
        }
      }
      else
      {
        // Without an alias, the container comes from the manager's active connection provider;
        // having none is also a validation error.
        dataContainerId = manager.ActiveConnectionProvider?.DataContainerId;

        if (string.IsNullOrEmpty(dataContainerId))
        {
          throw new ValidationException(owner, executionOptions, "itgendch360", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch360_user_message"));
        }
      }

      var dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId);

      if (dataContainer == null)
      {
        throw new ValidationException(owner, executionOptions, "itgendch343", FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch343_user_message_par1"), dataContainerAlias));
      }

      dataContainer.Validate(owner, executionOptions);

      WriteLine(owner, executionOptions, $"Use data container '{dataContainer.Name}' with ID '{dataContainerId}'.", "itgendci007");

      // The backing provider is looked up by the container's Name, not by dataContainerId.
      var backingDatabaseActiveProvider = manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, sqlExecutionStep, dataContainer.Name);

      if (backingDatabaseActiveProvider == null)
      {
        throw new ValidationException(owner, executionOptions, "itgendch344", FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch344_user_message_par1"), dataContainer.Name));
      }

      // Both a success status and a non-null result are required before the metadata is used.
      var (getMetadataStatus, getMetadataResult) = backingDatabaseActiveProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

      if (!getMetadataStatus.IsSuccessState() || getMetadataResult == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch450", $"Could not retrieve metadata for the data container with name '{dataContainer.Name}' and ID '{dataContainerId}'; status '{getMetadataStatus}'.");
      }

      // The throw expression rejects a null table name before the metadata lookup runs.
      var tableInBackingMetadata = getMetadataResult.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName ?? throw new DraritixSystemException(owner, executionOptions, "itgendci475", "Missing table name."));

      if (tableInBackingMetadata == null)
      {
        // Reporting the unknown table is left to the backing provider.
        backingDatabaseActiveProvider.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullTableName);
      }

      DcTable table;

      table = MaintainTable(owner, executionOptions, sqlExecutionStep, dataContainer.Name,
        backingDatabaseActiveProvider, tableInBackingMetadata,
        false, null, false, out _
      );

      if (table == null)
      {
        throw new ValidationException(owner, executionOptions, "itgendch345", FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch345_user_message_par2"), fullTableName, dataContainerId));
      }

      // Called once, before the partitions are selected and the parallel loop starts.
      CollectUsedElements(owner, executionOptions, sqlExecutionStep, seedingApproach);

      string[] todoPartitionCodes;

      switch (partitionMode)
      {
        case SetPartitionMode.All:

          // The partition names are copied into an array while the lock is held, so the parallel
          // loop later works on a fixed snapshot. Entries with a null Partition or an empty name
          // are dropped.
          lock (seedingLock)
          {
            todoPartitionCodes = table.TablePartitions
              .Select(bt => bt.Partition)
              .WhereNotNull()
              .Select(bt => bt.Name)
              .WhereNotNullOrEmpty()
              .ToArray();
          }

          break;

        case SetPartitionMode.Specific:

          if (!string.IsNullOrEmpty(partitionCode))
          {
            // Unlike Selected mode, this single code is not checked against the table's known
            // partitions.
            todoPartitionCodes = [partitionCode];
          }
          else
          {
            throw new ValidationException(owner, executionOptions, "itgendch424", FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch424_user_message_par1"), dataContainerId));
          }

          break;

        case SetPartitionMode.Selected:

          var (getPartitionsStatus, getPartitionsResult) = backingDatabaseActiveProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

          todoPartitionCodes = getPartitionsStatus.IsSuccessState()
                               && getPartitionsResult != null
                               && getPartitionsResult.SelectedPartitionCodes != null
            ? getPartitionsResult.SelectedPartitionCodes.ToArray()
            : null;

          // The result is null if the call failed, returned nothing, or had no
          // SelectedPartitionCodes. An empty selection is not null, so it gets past this check.
          if (todoPartitionCodes == null)
          {
            var exception = new ValidationException(owner, executionOptions, "itgendch505", FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch505_user_message_par1"), dataContainerId), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch505_hint"));

            // The backing provider's properties are added to the exception before it is thrown.
            backingDatabaseActiveProvider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exception);

            throw exception;
          }

          lock (seedingLock)
          {
            // Find known actual partitions only.
            if (todoPartitionCodes != null)
            {
              // Only selected codes that the table actually has are kept, and Intersect also
              // removes duplicates. For example, selected {A, B, C} against table partitions {B,
              // C, D} gives {B, C}. An empty result runs no work and returns 0.
              todoPartitionCodes = todoPartitionCodes
                .Intersect(
                  table.TablePartitions
                    .Select(bt => bt.Partition)
                    .WhereNotNull()
                    .Select(bt => bt.Name)
                    .WhereNotNullOrEmpty()
                )
                .WhereNotNullOrEmpty()
                .ToArray();
            }
          }

          break;

        default:

          throw new DraritixSystemException(owner, executionOptions, "itgendci220", $"Unsupported partition mode '{partitionMode}'.");
      }

      if (todoPartitionCodes != null)
      {
        // The degree of parallelism comes from NumberOfSeedingThreads, and ShufflePartitions is
        // handed to the helper unchanged.
        ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions, todoPartitionCodes,
          new ParallelOptions
          {
            MaxDegreeOfParallelism = NumberOfSeedingThreads(owner, executionOptions, sqlExecutionStep)
          },
          (partitionCode, parallelLoopState, index) =>
          {
            // Here partitionCode is the loop element, not the method's partitionCode argument.
            var rowsAffectedForPartition = SetTablePartitionSeedingApproach(owner, executionOptions, sqlExecutionStep, manager, fullTableName,
              partitionCode, dataContainerAlias, seedingApproach, agreementCode);

            // Interlocked.Add is needed because several threads add to the same total at once. For
            // example, partitions returning 10, 0 and 5 give 15.
            Interlocked.Add(ref rowsAffected, rowsAffectedForPartition);
          }, ShufflePartitions
        );
      }
      else
      {
        throw new ValidationException(owner, executionOptions, "itgendch425", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch425_user_message"));
      }

      return rowsAffected;
    }
    catch (Exception exception)
    {
      // The call's context is stored in the exception's Data under fixed keys, and the bare throw
      // rethrows the same exception with its stack trace. rowsAffected may be a partial total
      // here.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-container-id", dataContainerId);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-rows-affected", rowsAffected);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-container-alias", dataContainerAlias);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-table-name", fullTableName);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-agreement-code", agreementCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-partition-mode", partitionMode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-seeding-approach", seedingApproach);
      throw;
    }
  }
}

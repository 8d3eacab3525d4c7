/*
 * Purges cached table partition versions that are obsolete and past their droppable date, and
 * supplies naming helpers for the cache. The purge first copies the containers, then each
 * container's tables, and then picks candidate versions per table under two nested locks. It can
 * trim that pick to a per-table limit and hands each remaining version to
 * DropObsoletePartitionVersion, keeping failures contained per facts table. The field
 * lastPurgeDateUtc is shared across calls, so the purge runs only when the day-truncated cutoff
 * has moved past the previous one. The helpers derive identifiers: a keyed and optionally
 * shortened MD5 hex string, a view name fitted to the backing provider's identifier length with a
 * checksum, and text substitution from nameReplacements, plus a check of whether a query matches a
 * definition by field count and absence of filters.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Data set cache provider.
/// </summary>
public partial class
  DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Ensure that droppable partition versions are dropped.
    /// </summary>
    private void PurgeObsoletePartitionVersions(GlobalState owner,
                                                ExecutionOptions executionOptions,
                                                SqlExecutionStep sqlExecutionStep,
                                                long? maximumDropCount)
    {
        // The cutoff is the current UTC time truncated to whole days. Versions whose droppable
        // date lies before it qualify, and the same value later becomes lastPurgeDateUtc.
        var droppableDateBeforeUtc = DateTime.UtcNow.Truncate(TimeSpan.FromDays(1));

        // When the cutoff has not advanced since the last completed purge, no work is done, so
        // repeated calls within the same truncated day do nothing. lastPurgeDateUtc is only
        // updated at the end, so an exception escaping before then makes the next call run the
        // whole purge again.
        if (droppableDateBeforeUtc > lastPurgeDateUtc)
        {
            DraritixTrace.Write(owner,
                                 executionOptions,
                                 $"Purge table partition versions that became obsolete between {lastPurgeDateUtc} and {droppableDateBeforeUtc}.", // Do not localize.
                                 "itgendci271",
                                 LoggingLevel.Debug);

            // droppedCount counts drop calls that returned normally, and tableCount counts tables
            // with at least one selected version. Both are used only in the closing trace.
            var droppedCount = 0;
            var tableCount = 0;

            // The container dictionary is copied under the read lock, which is released right
            // away, so the slow drop work below runs without holding cacheLock.
            cacheLock.EnterReadLock();

            DcDataContainer[] containers;

            try
            {
                containers = dataContainers.Values.ToArray();
            }
            finally
            {
                cacheLock.ExitReadLock();
            }

            foreach (var container in containers)
            {
                DcTable[] tables;

                // The same snapshot pattern is used per container: the tables are copied under
                // containerLock, which is released before any version is examined.
                lock (containerLock)
                {
                    tables = container.Tables.Values.ToArray();
                }

                foreach (var table in tables)
                {
                    DcTablePartitionVersion[] versions;

                    // Candidate selection runs with both locks held, the outer one taken first.
                    // Validation and event registration inside the predicate therefore also happen
                    // while both locks are held.
                    lock (partitionLock2)
                    {
                        lock (agjs)
                        {
                            // The Where predicate has side effects (validation and event logging).
                            // ToArray enumerates it once, so each postponed version is validated
                            // and logged once per table per purge run.
                            versions = table.TablePartitions.SelectMany(partitionOfTable => partitionOfTable.TablePartitionVersions.Where(candidate =>
                                    {
                                        // A version qualifies only when its state is 'O', its
                                        // droppable date is strictly before the cutoff and it is
                                        // not flagged active. Any other state, or a date on or
                                        // after the cutoff, yields false without logging.
                                        if (candidate.State == 'O')
                                        {
                                            if (candidate.DateAtWhichBecomesDroppableUtc < droppableDateBeforeUtc)
                                            {
                                                // Versions still flagged active are postponed rather
                                                // than dropped. The chain from version up to
                                                // container is validated so that all their ids can
                                                // go into the event log, and returning false keeps
                                                // them out of this run's selection.
                                                if (candidate.ActiveFlag == 'Y')
                                                {
                                                    candidate.Validate(owner,
                                                                       executionOptions);

                                                    var candidateTablePartition = candidate.TablePartition;

                                                    candidateTablePartition.Validate(owner,
                                                                                     executionOptions);

                                                    var candidateTable = candidateTablePartition.Table;

                                                    candidateTable.Validate(owner,
                                                                            executionOptions);

                                                    var candidatePartition = candidateTablePartition.Partition;

                                                    candidatePartition.Validate(owner,
                                                                                executionOptions);

                                                    var candidateContainer = candidateTable.DataContainer;

                                                    candidateContainer.Validate(owner,
                                                                                executionOptions);

                                                    var eventLog = new DcEventLog(owner,
                                                                                  executionOptions,
                                                                                  "itgendch547",
                                                                                  $"Postpone drop of table partition version '{candidate.Label}' since it is still in active use.",
                                                                                  candidateContainer.Id,
                                                                                  candidateTable.Id,
                                                                                  candidate.Id,
                                                                                  candidateTablePartition.Id,
                                                                                  candidatePartition.Id,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  candidate.Label,
                                                                                  null,
                                                                                  null);

                                                    RegisterEventLog(owner,
                                                                     executionOptions,
                                                                     sqlExecutionStep,
                                                                     eventLog,
                                                                     false);

                                                    return false;
                                                }
                                                else
                                                {
                                                    // The version is obsolete, past the cutoff and not
                                                    // active, so it is selected for dropping.
                                                    return true;
                                                }
                                            }
                                        }

                                        return false;
                                    }))
                                  .ToArray();
                        }
                    }

                    // The limit applies per table, not to the whole purge, because droppedCount is
                    // not consulted. With maximumDropCount 10 and three tables of 20 eligible
                    // versions each, up to 30 drops are attempted.
                    if (maximumDropCount != null)
                    {
                        if (versions.Length > maximumDropCount)
                        {
                            int reducedCount;

                            // Take needs an int, so a limit above Int32.MaxValue is clamped to it
                            // before use.
                            if (maximumDropCount.Value > Int32.MaxValue)
                            {
                                reducedCount = Int32.MaxValue;
                            }
                            else
                            {
                                reducedCount = (int)maximumDropCount.Value;
                            }

                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"Reduced number of table partition versions to drop from {versions.Length:N0} to {reducedCount:N0}.",
                                                     "itgendci102",
                                                     LoggingLevel.Debug,
                                                     null,
                                                     null,
                                                     null,
                                                     reducedCount);

                            // The first reducedCount versions are kept in selection order,
                            // partition by partition. For example, 25 eligible versions with a
                            // limit of 10 keeps the first 10, and a negative limit makes Take
                            // return none.
                            versions = versions.Take(reducedCount).ToArray();
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"No need to reduce number {versions.Length:N0} of table partition versions to {maximumDropCount.Value:N0}.",
                                                     "itgendci103",
                                                     LoggingLevel.Debug,
                                                     null,
                                                     null,
                                                     null,
                                                     versions.Length);
                        }
                    }

                    // Tables with nothing to drop are skipped before they are counted or traced.
                    if (versions.Length == 0)
                    {
                        continue;
                    }

                    // The set is created per table, so a facts table name that failed is skipped
                    // only for the rest of this table's versions. It is tried again for other
                    // tables and in later purges.
                    var failedFactsTableNames = new HashSet<string>();

                    tableCount = tableCount + 1;

                    DraritixTrace.WriteLine(owner,
                                             executionOptions,
                                             $"Delete facts from {versions.Length:N0} obsoleted and purgeable table partition versions for facts table '{table.FactsTableName}' of '{table.FullQualifiedName}'.", // Do not localize.
                                             "itgendci104", // Do not localize.
                                             LoggingLevel.Debug,
                                             null,
                                             null,
                                             null,
                                             versions.Length);

                    foreach (var obsoleteVersion in versions)
                    {
                        // Each selected version and its partition and table are validated again,
                        // outside the selection locks, right before its drop. The owning table's
                        // facts table name then decides whether the drop is attempted.
                        obsoleteVersion.Validate(owner,
                                                 executionOptions);

                        var tablePartition = obsoleteVersion.TablePartition;

                        tablePartition.Validate(owner,
                                                executionOptions);

                        var ownerTable = tablePartition.Table;

                        ownerTable.Validate(owner,
                                            executionOptions);

                        var factsTableName = ownerTable.FactsTableName;

                        DraritixTrace.WriteLine(owner,
                                                 executionOptions,
                                                 $"Delete facts of '{obsoleteVersion.Label}' of table '{table.Label}'. Facts table name '{factsTableName}'.", // Do not localize.
                                                 "itgendci105",
                                                 LoggingLevel.Debug);

                        try
                        {
                            // Once a drop has failed for a facts table name, the remaining
                            // versions under that name are only traced as warnings; they are
                            // neither dropped nor counted.
                            if (!failedFactsTableNames.Contains(factsTableName))
                            {
                                DropObsoletePartitionVersion(owner,
                                                             executionOptions,
                                                             sqlExecutionStep,
                                                             obsoleteVersion,
                                                             droppableDateBeforeUtc);

                                // Only drops that return without throwing are counted.
                                droppedCount = droppedCount + 1;
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner,
                                                         executionOptions,
                                                         $"Not retrying to delete table '{factsTableName}', since it failed last time.",
                                                         "itgendci106",
                                                         LoggingLevel.Warning);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failure is contained here, so the loop continues with the next
                            // version and the purge can still finish and advance lastPurgeDateUtc.
                            failedFactsTableNames.Add(factsTableName);

                            // Both definition hashes on the owning table are cleared when its drop
                            // fails.
                            ownerTable.HistoryTableDefinitionMd5 = null;

                            ownerTable.TableDefinitionMd5 = null;

                            var message = $"Deletion of obsolete facts failed from '{obsoleteVersion.Label}' of table '{table.Label}': {ex}."; // Do not localize.

                            // The failure is wrapped with the table label and the original
                            // exception as inner exception. Its uid is passed to
                            // Manager.HandleUnexpectedException at Failure level, with this
                            // provider as the last argument.
                            var exception = new DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgendch271",
                                                                         message,
                                                                         tableName: table.Label,
                                                                         innerException: ex);

                            var uid = exception.GetUid();

                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     message,
                                                     "itgendci107",
                                                     LoggingLevel.Error);

                            Manager.HandleUnexpectedException(owner,
                                                              executionOptions,
                                                              uid,
                                                              exception,
                                                              false,
                                                              null,
                                                              false,
                                                              null,
                                                              LoggingLevel.Failure,
                                                              null,
                                                              null,
                                                              null,
                                                              this);
                        }
                    }
                }
            }

            // The summary reports the period between the previous cutoff and the new one, along
            // with both counters.
            DraritixTrace.Write(owner,
                                 executionOptions,
                                 $"Purging table partition versions that became obsolete between {lastPurgeDateUtc} and {droppableDateBeforeUtc} dropped {droppedCount:N0} table partition versions on {tableCount:N0} tables.", // Do not localize.
                                 "itgendci270",
                                 LoggingLevel.Debug);

            // This runs only after every container has been processed. The selection has no lower
            // date bound, so versions that were postponed or cut off by the limit are reconsidered
            // in the next purge.
            lastPurgeDateUtc = droppableDateBeforeUtc;
        }
    }

    /// <summary>
    /// Determine whether the columns in the query are an exact replica of the given object definition.
    /// </summary>
    private bool CanUseDefinitionForQuery(GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          SqlExecutionStep sqlExecutionStep,
                                          QueryObject queryObject,
                                          ObjectDefinition objectDefinition)
    {
        // A null query is treated as matching any definition.
        if (queryObject == null)
        {
            // No object is isomorph with nothing.
            return true;
        }

        // Only the number of selected fields is compared, not their names or order. A query
        // without SelectFields skips the count check entirely, and GetFields is then not called.
        if (queryObject.SelectFields != null)
        {
            if (queryObject.SelectFields.Count != objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count)
            {
                // Not same number: not isomorph.
                return false;
            }
        }

        // Any filter rules the definition out, even when the counts match. For example, 3 selected
        // fields against a 3-field definition with a filter returns false.
        if (queryObject.HasAnyFilter)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// MD5 hash for the given string, limited to the max length or shorter when requested.
    ///
    /// Used to create cryptic column names.
    /// </summary>
    public string GetMd5Hash(GlobalState owner,
                             ExecutionOptions executionOptions,
                             SqlExecutionStep sqlExecutionStep,
                             string val,
                             int? maxLength = null)
    {
        try
        {
            // The UTF-8 bytes, without a byte order mark, are combined with hashXorKey by
            // ExclusiveOR before hashing. The result therefore differs from a plain MD5 of the
            // text.
            var bytes = EncodingUtility.Utf8NoBom.GetBytes(val).ExclusiveOR(hashXorKey);

            byte[] md5;

            // The shared md5Hasher is used under a lock because a HashAlgorithm instance keeps
            // internal state and does not support concurrent ComputeHash calls.
            lock (md5Hasher)
            {
                md5 = md5Hasher.ComputeHash(bytes);
            }

            // MD5 yields 16 bytes, which become a lowercase hex string of 32 characters.
            var hash = Encryption.ByteArrayToHexLower(md5);

            if (maxLength == null)
            {
                return hash;
            }

            // A requested length above the hash length returns the full hash. For example,
            // maxLength 40 gives all 32 characters and maxLength 8 gives the first 8. A negative
            // maxLength makes the range slice throw, which is handled by the catch below.
            if (maxLength > hash.Length)
            {
                return hash;
            }

            return hash[..maxLength.Value];
        }
        catch (Exception ex)
        {
            // The input value and requested length are attached to the exception's Data under
            // fixed keys, and the bare throw keeps the original stack trace.
            ex.Data.AddOrKeepUntyped(owner,
                                     executionOptions,
                                     "draritix-data-cache-get-md5-val",
                                     val);

            ex.Data.AddOrKeepUntyped(owner,
                                     executionOptions,
                                     "draritix-data-cache-get-md5-max-length",
                                     maxLength);

            throw;
        }
    }

    /// <summary>
    /// Map view name.
    /// </summary>
    private string MapLogicalViewName(GlobalState owner,
                                      ExecutionOptions executionOptions,
                                      SqlExecutionStep sqlExecutionStep,
                                      string logicalViewName)
    {
        try
        {
            // The backing provider is required before the name is checked, so a missing provider
            // fails first.
            var provider = RequireBackingProvider(owner,
                                                  executionOptions,
                                                  sqlExecutionStep);

            if (String.IsNullOrEmpty(logicalViewName))
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgendch404",
                                                   "Logical view name missing.");
            }

            var viewName = logicalViewName;

            // The effective limit is the provider's identifier maximum, lowered to
            // MaximumLengthIdentifiers when that is set. For example, a provider limit of 63 with
            // a setting of 30 gives 30.
            var maximumLength = provider.GetSqlIdentifierMaximumLength(owner,
                                                                       executionOptions);

            if (MaximumLengthIdentifiers != null)
            {
                maximumLength = Math.Min(maximumLength,
                                         MaximumLengthIdentifiers.Value);
            }

            // Forced casing is applied before the length check, so the checksum is computed from
            // the cased name.
            if (!String.IsNullOrEmpty(ForcedCasingLogicalViewName))
            {
                var casing = (DatabaseIdentifierNameCasing)ForcedCasingLogicalViewName;

                viewName = casing.GetIdentifierWithCasing(owner,
                                                          executionOptions,
                                                          viewName);
            }

            if (viewName.Length > maximumLength)
            {
                // Shortened names carry a lowercase checksum of the full cased name, so long names
                // that share a prefix are less likely to map to the same identifier.
                var checksumLength = 5;

                // The checksum shrinks from 5 to 3 characters when the limit is below 11, which is
                // the literal's 6 characters plus 5. For example, a limit of 10 uses 3 characters
                // and a limit of 30 uses 5.
                if (maximumLength < @"ali__r".Length + checksumLength)
                {
                    // Reserve enough for checksums.
                    checksumLength = 3;
                }

                var checksum = Encryption.DetermineChecksum(owner,
                                                            executionOptions,
                                                            viewName)[..checksumLength]
                                         .ToLower();

                // CutOutWithEllipsis fits the name into maximumLength together with the checksum.
                // Names already within the limit skip this branch and are returned unchanged.
                viewName = viewName.CutOutWithEllipsis(maximumLength,
                                                       checksum);
            }

            return viewName;
        }
        catch (Exception exception)
        {
            // The original logical name is attached to the exception's Data, including for the
            // missing-name exception thrown above.
            exception.Data.AddOrKeepUntyped(owner,
                                            executionOptions,
                                            "draritix-data-cache-map-view-name",
                                            logicalViewName);

            throw;
        }
    }


    /// <summary>
    /// Replaces known table name with their short hand for shortening fully qualified names.
    /// </summary>
    private string ApplyNameReplacements(string name)
    {
        // Null or empty names are returned unchanged.
        if (String.IsNullOrEmpty(name))
        {
            return name;
        }

        // Replacements run in the enumeration order of nameReplacements, and each one works on the
        // output of the earlier ones. One substitution can therefore create or remove a match for
        // a later key.
        foreach (var replacement in nameReplacements)
        {
            if (name.Contains(replacement.Key))
            {
                // Every occurrence of the key is replaced using ordinal comparison, not only the
                // first one.
                name = name.Replace(replacement.Key,
                                    replacement.Value);
            }
        }

        return name;
    }
}

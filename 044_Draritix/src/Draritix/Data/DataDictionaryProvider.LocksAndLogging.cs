/*
 * Builds the rows behind two data dictionary listings: one describing every instrumented lock the
 * process reports, and one counting recent logging messages. Both methods are iterators that yield
 * one pooled sparse array per row, created through SparseArray.CreateWithPooling with the caller's
 * owner, execution options and SparseArrayPool. Because they are iterators, nothing runs when they
 * are called. The license check and the statistics calls run on the first MoveNext, and each row
 * is built only as the consumer asks for it. When LicenseUtility.AllowAccessToOsProperties returns
 * false, both enumerations are empty rather than failing, so callers see no rows instead of an
 * error.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Provider giving access to the metadata about Draritix Data Provider.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{

    #region Tables.

    #endregion Tables.

    #region Locks.

    /// <summary>
    /// Yields the lock rows in two phases: all semaphore rows first, then all reader-writer lock
    /// rows. Both phases use the same positional column layout, and the first value of each row is
    /// a literal tag telling the kinds apart. Cells are matched to columns by position only, so
    /// both value lists must keep the same order and length. Inserting, removing or reordering an
    /// entry in one list without the other shifts every later column for that lock kind. Row order
    /// follows the order in which each GetSystemLocks call returns its locks.
    /// </summary>
    private static IEnumerable<ISparseArray> GetLocksSemaphore(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Gates every row behind the OS-properties license check. When it fails the method ends
        // without yielding, so both GetSystemLocks calls are skipped entirely and the listing is
        // simply empty.
        if (LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            // The semaphore snapshot is requested only when the consumer starts enumerating. If
            // the consumer stops before reaching the reader-writer locks, the second
            // GetSystemLocks call never happens. Each lock's properties are read while its row is
            // being built, not from a copy made up front.
            foreach (var systemLock in SemaphoreSlimInstrumented.GetSystemLocks(owner, executionOptions))
            {
                // Each semaphore row starts with the tag "SEMAPHORE". The counts come straight
                // from the lock: initial, maximum, used, used-for-read, free and waiting. Each
                // nullable IPv6 address is read with a null-conditional call, so a lock without an
                // address gives a null cell instead of throwing; otherwise the cell holds the
                // result of GetDatabaseString. The trailing groups repeat the caller identity
                // recorded at the last timeout and at the last acquisition, beside the current
                // caller identity, so a stuck lock can be traced to the request that last held or
                // missed it.
                yield return SparseArray.CreateWithPooling(owner,
                                                           executionOptions,
                                                           64,
                                                           sparseArrayPool,
                                                           [
                                                               "SEMAPHORE",

                                                               systemLock.Uid,
                                                               systemLock.SemaphoreStyle,
                                                               systemLock.DateRegisteredUtc,
                                                               systemLock.DateLastOperationUtc,
                                                               systemLock.LastOperationCategoryCode,
                                                               systemLock.DateFirstAcquisitionUtc,
                                                               systemLock.DateLastAcquisitionUtc,
                                                               systemLock.LastAcquisitionCategoryCode,
                                                               systemLock.DateFirstReleaseUtc,
                                                               systemLock.DateLastReleaseUtc,
                                                               systemLock.LastReleaseCategoryCode,
                                                               systemLock.DateLastFullReleaseUtc,
                                                               systemLock.LastFullReleaseCategoryCode,
                                                               systemLock.DateFirstTimeoutUtc,
                                                               systemLock.DateLastTimeoutUtc,
                                                               systemLock.LastTimeoutCategoryCode,
                                                               systemLock.CategoryCode,
                                                               systemLock.Context,
                                                               systemLock.InitialCount,
                                                               systemLock.MaxCount,
                                                               systemLock.UsedCount,
                                                               systemLock.UsedReadCount,
                                                               systemLock.FreeCount,
                                                               systemLock.CurrentWaitingCount,
                                                               systemLock.WaitsCompletedCount,
                                                               systemLock.WaitAverageDurationMs,
                                                               systemLock.WaitStandardDeviationDurationMs,
                                                               systemLock.ActiveAverage,
                                                               systemLock.ActiveStandardDeviation,
                                                               systemLock.LastWaitTimeoutMs,
                                                               systemLock.AcquisitionCounter,
                                                               systemLock.ReleaseCounter,
                                                               systemLock.TimeoutCounter,
                                                               systemLock.PoolIdentityId,
                                                               systemLock.RequestId,
                                                               systemLock.TraceId,
                                                               systemLock.CallingProviderAlias,
                                                               systemLock.BillingId,
                                                               systemLock.GuiAction,
                                                               systemLock.GuiOsUser,
                                                               systemLock.GuiExternalIpV6Address?.GetDatabaseString(),
                                                               systemLock.GuiExternalIpV6Port,
                                                               systemLock.GuiUser,
                                                               systemLock.GuiModuleName,
                                                               systemLock.GuiModuleVersion,
                                                               systemLock.GuiMachine,
                                                               systemLock.ProcessId,
                                                               systemLock.SessionId,
                                                               systemLock.ProviderName,
                                                               systemLock.DataContainerId,

                                                               systemLock.PartitionCode,
                                                               systemLock.TableName,
                                                               systemLock.SqlStatement,
                                                               systemLock.SqlExecutionStepId,

                                                               systemLock.RequestIdLastTimeout,
                                                               systemLock.PoolIdentityIdLastTimeout,
                                                               systemLock.GuiExternalIpV6AddressLastTimeout?.GetDatabaseString(),
                                                               systemLock.GuiExternalIpV6PortLastTimeout,
                                                               systemLock.BillingIdLastTimeout,


                                                               systemLock.RequestIdLastAcquisition,
                                                               systemLock.PoolIdentityIdLastAcquisition,
                                                               systemLock.GuiExternalIpV6AddressLastAcquisition?.GetDatabaseString(),
                                                               systemLock.GuiExternalIpV6PortLastAcquisition,
                                                               systemLock.BillingIdLastAcquisition
                                                            ]);
            }

            // Reader-writer locks are enumerated only after every semaphore row has been yielded,
            // and they share the same columns so both kinds can be listed and filtered together in
            // one table.
            foreach (var systemLock in ReaderWriterLockSlimInstrumented.GetSystemLocks(owner, executionOptions))
            {
                // Each reader-writer lock row is tagged "RWLOCK" and has no semaphore-style
                // capacity of its own. The initial-count and maximum-count cells are therefore
                // fixed at 1. The used cell takes CurrentReadCount, the used-for-read cell takes
                // CurrentUsedReadCount, and the free cell is derived as 1 minus CurrentReadCount.
                // For example, a lock with CurrentReadCount 0 shows used 0 and free 1, and one
                // with CurrentReadCount 1 shows used 1 and free 0. All columns after the waiting
                // count use the same properties and order as the semaphore rows above.
                yield return SparseArray.CreateWithPooling(owner,
                                                           executionOptions,
                                                           64,
                                                           sparseArrayPool,
                                                           [
                                                               "RWLOCK",

                                                               systemLock.Uid,
                                                               systemLock.SemaphoreStyle,
                                                               systemLock.DateRegisteredUtc,
                                                               systemLock.DateLastOperationUtc,
                                                               systemLock.LastOperationCategoryCode,
                                                               systemLock.DateFirstAcquisitionUtc,
                                                               systemLock.DateLastAcquisitionUtc,
                                                               systemLock.LastAcquisitionCategoryCode,
                                                               systemLock.DateFirstReleaseUtc,
                                                               systemLock.DateLastReleaseUtc,
                                                               systemLock.LastReleaseCategoryCode,
                                                               systemLock.DateLastFullReleaseUtc,
                                                               systemLock.LastFullReleaseCategoryCode,
                                                               systemLock.DateFirstTimeoutUtc,
                                                               systemLock.DateLastTimeoutUtc,
                                                               systemLock.LastTimeoutCategoryCode,
                                                               systemLock.CategoryCode,
                                                               systemLock.Context,
                                                               1,
                                                               1,
                                                               systemLock.CurrentReadCount,
                                                               systemLock.CurrentUsedReadCount,
                                                               1 - systemLock.CurrentReadCount,
                                                               systemLock.CurrentWaitingCount,
                                                               systemLock.WaitsCompletedCount,
                                                               systemLock.WaitAverageDurationMs,
                                                               systemLock.WaitStandardDeviationDurationMs,
                                                               systemLock.ActiveAverage,
                                                               systemLock.ActiveStandardDeviation,
                                                               systemLock.LastWaitTimeoutMs,
                                                               systemLock.AcquisitionCounter,
                                                               systemLock.ReleaseCounter,
                                                               systemLock.TimeoutCounter,
                                                               systemLock.PoolIdentityId,
                                                               systemLock.RequestId,
                                                               systemLock.TraceId,
                                                               systemLock.CallingProviderAlias,
                                                               systemLock.BillingId,
                                                               systemLock.GuiAction,
                                                               systemLock.GuiOsUser,
                                                               systemLock.GuiExternalIpV6Address?.GetDatabaseString(),
                                                               systemLock.GuiExternalIpV6Port,
                                                               systemLock.GuiUser,
                                                               systemLock.GuiModuleName,
                                                               systemLock.GuiModuleVersion,
                                                               systemLock.GuiMachine,
                                                               systemLock.ProcessId,
                                                               systemLock.SessionId,
                                                               systemLock.ProviderName,
                                                               systemLock.DataContainerId,

                                                               systemLock.PartitionCode,
                                                               systemLock.TableName,
                                                               systemLock.SqlStatement,
                                                               systemLock.SqlExecutionStepId,

                                                               systemLock.RequestIdLastTimeout,
                                                               systemLock.PoolIdentityIdLastTimeout,
                                                               systemLock.GuiExternalIpV6AddressLastTimeout?.GetDatabaseString(),
                                                               systemLock.GuiExternalIpV6PortLastTimeout,
                                                               systemLock.BillingIdLastTimeout,

                                                               systemLock.RequestIdLastAcquisition,
                                                               systemLock.PoolIdentityIdLastAcquisition,
                                                               systemLock.GuiExternalIpV6AddressLastAcquisition?.GetDatabaseString(),
                                                               systemLock.GuiExternalIpV6PortLastAcquisition,
                                                               systemLock.BillingIdLastAcquisition
                                                            ]);
            }
        }
    }

    #endregion Locks.

    #region Logging.

    /// <summary>
    /// Gets the recent messages per category and level.
    /// </summary>
    private static IEnumerable<ISparseArray> GetRecentLogging(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Uses the same license gate as the lock listing. Without permission the iterator ends
        // before the statistics are requested, so no logging data is read at all.
        if (LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            // The statistics come back as a two-level keyed collection: each outer entry has a key
            // and an inner set of key/value pairs. The nested loops below read that shape through
            // .Key and .Value.
            var results = Error.GetRecentLoggingMessageCounterStatistics(owner, executionOptions);

            // A null result produces an empty listing instead of a NullReferenceException when the
            // loop starts. Only the outer collection is checked here; each inner collection is
            // enumerated as returned.
            if (results != null)
            {
                // The result is flattened into one row per inner pair. An outer key with no inner
                // entries yields no rows, so it does not appear in the output.
                foreach (var result in results)
                {
                    // For example, an outer entry whose inner collection holds two pairs yields
                    // two rows. Both rows repeat the same outer-key text and differ in their
                    // second and third cells.
                    foreach (var subResult in result.Value)
                    {
                        // Each row has three cells in a fixed order. The first is the outer key
                        // converted with ToString, so the row holds its text form rather than the
                        // key object. The second is the inner key and the third is its counter
                        // value, both passed through unchanged.
                        yield return SparseArray.CreateWithPooling(owner,
                                                                   executionOptions,
                                                                   3,
                                                                   sparseArrayPool,
                                                                   [
                                                                       result.Key.ToString(),
                                                                       subResult.Key,
                                                                       subResult.Value
                                                                        ]);
                    }
                }
            }
        }
    }

    #endregion Logging.

}

/*
 * Yields one row per partition of the calling data provider for a PSQL table function. Each row
 * combines the partition's own settings, its company and owner-company details, its session I/O
 * statistics and its rate limit figures. Work is deferred through a local iterator, so the
 * partitions are fetched only when the caller enumerates the result. With no calling provider, or
 * no partition info from it, the sequence is empty.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Package functions called via PSQL.
/// </summary>
public static partial class ProviderPSqlPackages
{
    /// <summary>
    /// Runs the table functions for accessing partitions.
    /// </summary>
    // ReSharper disable once UnusedParameter.Local
    static object RunPackagePartitionList(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryState,
        Dictionary<string, object> arguments,
        IDataProvider? callingProvider,
        // ReSharper disable once UnusedVariable
        object? trace)
    {
        // The local iterator runs no code here, so GetPartitionsCached is called, and any
        // exception from it surfaces, only when the returned object is enumerated. Every call of
        // that enumeration repeats the lookup.
        return RunPartitionList();

        // Captures all parameters of the enclosing method. The iterator reads owner,
        // executionOptions, sqlExecutionStep, sparseArrayPool and callingProvider; queryState,
        // arguments and trace are not used.
        IEnumerable<ISparseArray> RunPartitionList()
        {
            // The null-conditional chain also covers .Item2, so a null callingProvider gives a
            // null partitionInfo rather than an exception. Only the second element of the returned
            // tuple is used.
            var partitionInfo = callingProvider
                ?.GetPartitionsCached(owner,
                    executionOptions,
                    sqlExecutionStep,
                    false,
                    true)
                .Item2;

            // Without partition info the iterator ends without yielding, giving an empty table
            // rather than null.
            if (partitionInfo != null)
            {
                // Rows come out in the order of partitionInfo.Partitions, one per partition.
                foreach (var p in partitionInfo.Partitions)
                {
                    // The null-forgiving operator matches the code path: partitionInfo can only be
                    // non-null here when callingProvider was non-null. Each of the four lookups is
                    // keyed by p.Code and may give null, which the ?. accesses below turn into
                    // null values.
                    var sessionIoStatistic = callingProvider!.SessionIOStatisticByPartition.TryGetValueOrDefault(p.Code);
                    // Read-only share of the session I/O, kept apart from the total on the line
                    // above.
                    var sessionIoStatisticRead = callingProvider.SessionIOStatisticReadByPartition.TryGetValueOrDefault(p.Code);
                    // Write share of the session I/O, looked up the same way.
                    var sessionIoStatisticWrite = callingProvider.SessionIOStatisticWriteByPartition.TryGetValueOrDefault(p.Code);
                    // The remaining I/O that is neither read nor write, looked up the same way.
                    var sessionIoStatisticOther = callingProvider.SessionIOStatisticOtherByPartition.TryGetValueOrDefault(p.Code);

                    // The 88 passed here equals the number of values that follow. Their order
                    // runs: partition fields, company fields, owner-company fields, then four
                    // groups of I/O count, bytes sent, bytes received and duration (total, read,
                    // write, other), then rate limit values. When p.Statistics is null every rate
                    // limit value is null. The third rate limit value is derived as DailyLimit
                    // minus DailyLastRemaining: a limit of 5000 with 1200 remaining gives 3800. If
                    // either side is null the result is null, because C# lifted arithmetic on
                    // nullable values yields null.
                    yield return SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        88,
                        sparseArrayPool,
                        p.Code,
                        p.ShortName,
                        p.Name,
                        p.Description,
                        p.Label,
                        p.AllowWrite,
                        p.GetIsSelected(owner, executionOptions),
                        p.IsUsed,
                        p.FirstUseDateUtc,
                        p.MasterRollup,
                        p.Rollup,
                        p.IsSelectedByDefault,
                        p.IsActive,
                        p.IsArchived,
                        p.CompanyName,
                        p.CompanyAddressLine1,
                        p.CompanyCity,
                        p.CompanyState,
                        p.CompanyPostalCode,
                        p.CompanyCountry,
                        p.CompanyEmailAddress,
                        p.CompanyPhone,
                        p.CompanyWebSite,
                        p.CompanyServerMoveDateUtc,
                        p.CompanyCoCNumber,
                        p.CompanyIbanNumber,
                        p.CompanyRsinNumber,
                        p.CompanyWageTaxNumber,
                        p.CompanyVatNumber,
                        p.CompanyTwitterAccount,
                        p.OwnerCompanyCode,
                        p.OwnerCompanyGuid,
                        p.OwnerCompanyId,
                        p.OwnerCompanyName,
                        p.OwnerCompanyCountry,
                        p.OwnerCompanyVatNumber,
                        p.OwnerCompanyCity,
                        p.OwnerCompanyWebSite,
                        p.OwnerCompanyPostalCode,
                        p.OwnerCompanyEmailAddress,
                        p.OwnerCompanyCocNumber,
                        p.OwnerCompanyPhone,
                        p.OwnerCompanyAddressLine1,
                        p.OwnerCompanyAddressLine2,
                        p.OwnerCompanyAddressLine3,
                        p.OwnerCompanySbiCode,
                        p.OwnerCompanyLegalForm,
                        p.CreatedUtc,
                        p.ModifiedUtc,
                        sessionIoStatistic?.IOExecutionCount,
                        sessionIoStatistic?.IOExecutionBytesSent,
                        sessionIoStatistic?.IOExecutionBytesReceived,
                        sessionIoStatistic?.IOExecutionDurationClockMs,
                        sessionIoStatisticRead?.IOExecutionCount,
                        sessionIoStatisticRead?.IOExecutionBytesSent,
                        sessionIoStatisticRead?.IOExecutionBytesReceived,
                        sessionIoStatisticRead?.IOExecutionDurationClockMs,
                        sessionIoStatisticWrite?.IOExecutionCount,
                        sessionIoStatisticWrite?.IOExecutionBytesSent,
                        sessionIoStatisticWrite?.IOExecutionBytesReceived,
                        sessionIoStatisticWrite?.IOExecutionDurationClockMs,
                        sessionIoStatisticOther?.IOExecutionCount,
                        sessionIoStatisticOther?.IOExecutionBytesSent,
                        sessionIoStatisticOther?.IOExecutionBytesReceived,
                        sessionIoStatisticOther?.IOExecutionDurationClockMs,
                        p.Statistics?.RateLimitInfo.ConsumptionLastCall,
                        p.Statistics?.RateLimitInfo.DailyLimit,
                        p.Statistics?.RateLimitInfo.DailyLimit - p.Statistics?.RateLimitInfo.DailyLastRemaining,
                        p.Statistics?.RateLimitInfo.DailyLastRemaining,
                        p.Statistics?.RateLimitInfo.DailyResetDateUtc,
                        p.Statistics?.RateLimitInfo.MinutelyLimit,
                        p.Statistics?.RateLimitInfo.MinutelyLastRemaining,
                        p.Statistics?.RateLimitInfo.MinutelyResetDateUtc,
                        p.Statistics?.RateLimitInfo.LastEstablishedUtc,
                        p.Statistics?.RateLimitInfo.FirstDailyLimitRemaining,
                        p.Statistics?.RateLimitInfo.FirstMinutelyLimitRemaining,
                        p.Statistics?.RateLimitInfo.FirstEstablishedUtc,
                        p.Statistics?.RateLimitInfo.UpdateCount,
                        p.Statistics?.RateLimitInfo.UpdateWithChangeCount,
                        p.Statistics?.RateLimitInfo.PreviousDailyLimitRemaining,
                        p.Statistics?.RateLimitInfo.PreviousMinutelyLimitRemaining,
                        p.Statistics?.RateLimitInfo.PreviousEstablishedUtc,
                        p.Statistics?.RateLimitInfo.PreviousMinuteDailyLimitRemaining,
                        p.Statistics?.RateLimitInfo.PreviousMinuteDailyLimitTimestampUtc,
                        p.Statistics?.RateLimitInfo.PreviousHourDailyLimitRemaining,
                        p.Statistics?.RateLimitInfo.PreviousHourDailyLimitTimestampUtc,
                        p.Statistics?.RateLimitInfo.PreviousDayDailyLimitRemaining,
                        p.Statistics?.RateLimitInfo.PreviousDayDailyLimitTimestampUtc
                    );
                }
            }
        }
    }
}

/*
 * Splits a partition's financial period summaries into ordered fetch ranges ("buckets") whose
 * transaction line counts fit a page size where possible. Whole periods are packed in ascending
 * order into a buffer until the next period would overflow it; the buffer is then yielded as one
 * period range. A period that alone exceeds the page is yielded on its own, or split into one
 * bucket per journal when journal filtering is allowed. Because it is an iterator, buckets and
 * trace messages are produced lazily as the caller enumerates.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Twinfield
{
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        #region Private methods

        /// <summary>
        /// Each tuple holds the first and last period of the range, a journal code that is null
        /// unless the bucket covers a single journal, and the summed LineRowCount. A single-journal
        /// bucket can still exceed the page when a journal is too large to divide further.
        /// </summary>
        private IEnumerable<(string dateStart, string dateStop, string journalCode, long calculatedRowCount)> GetBuckets(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, IEnumerable<FinancialPeriodSummary> periods, bool canFilterOnJournal)
        {
            long pageSize = GetCalculatedPageSize(owner, executionOptions);
            // Holds the summaries of whole periods waiting to be yielded together; a period's
            // summaries are always added or flushed as a group.
            var buffer = new List<FinancialPeriodSummary>(12);
            // Always equals the LineRowCount sum of buffer, since it is reset to zero whenever the
            // buffer is cleared.
            long totalTransactionLines = 0;

            // These counters only feed the final summary trace.
            int bucketsCount  = 0;
            int periodsCount  = 0;
            
            long rowsInPeriodsProcessed    = 0;
            long headersInPeriodsProcessed = 0;

            // One period can carry several summaries, for example one per journal, so sizing is
            // done per period group.
            var periodGroups = periods.GroupBy(p => p.FinancialPeriod).ToList();
            // Ordinal sorting makes buffer.First and buffer.Last the lowest and highest period of
            // each bucket, so a bucket is a contiguous range.
            periodGroups.Sort((x, y) => string.CompareOrdinal(x.Key, y.Key));

            foreach (var grp in periodGroups)
            {
                long rowsInPeriod = grp.Sum(se => se.LineRowCount);

                // Example with pageSize 1000 and periods A=400, B=500, C=300, D=2500: A and B are
                // buffered (900), C would make 1200 so A-B is yielded and C buffered, then D
                // exceeds the page on its own and takes this branch.
                if (rowsInPeriod > pageSize)
                {
                    // The pending range is flushed first so buckets stay in period order and the
                    // oversized period is never merged with its neighbours.
                    if (buffer.Count > 0)
                    {
                        int    periodCount         = buffer.Select(b => b.FinancialPeriod).Distinct().Count();
                        string firstPeriodInBucket = buffer.First().FinancialPeriod;
                        string lastPeriodInBucket  = buffer.Last().FinancialPeriod;
                        long   sumInBucket         = buffer.Sum(b => b.LineRowCount);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            message       : $"Yielding bucket for partition '{partitionCode}' with {periodCount:N0} financial periods ({firstPeriodInBucket}-{lastPeriodInBucket}) with {sumInBucket:N0} transaction lines.",
                            id            : "itgentfr261",
                            level         : LoggingLevel.Debug,
                            parameter2           : firstPeriodInBucket,
                            rowCount : sumInBucket,
                            category         : partitionCode);

                        yield return (firstPeriodInBucket, lastPeriodInBucket, null, sumInBucket);

                        bucketsCount++;
                        buffer.Clear();
                        totalTransactionLines = 0;
                    } // if (buffer.Count > 0)

                    //-------------------------------------
                    // Handle one period not fitting.
                    //-------------------------------------
                    string period = grp.Key;

                    List<IGrouping<string, FinancialPeriodSummary>> journals;

                    // Without journal filtering the list stays empty, which forces the
                    // whole-period branch below.
                    if (!canFilterOnJournal)
                    {
                        journals = new List<IGrouping<string, FinancialPeriodSummary>>();
                    }
                    else
                    {
                        // Journals are ordered ordinally so the per-journal buckets come out in a
                        // stable order.
                        journals = grp.GroupBy(p => p.JournalCode).OrderBy(j => j.Key, StringComparer.Ordinal).ToList();
                    }

                    // A period with only one journal gains nothing from splitting, so it is
                    // yielded as a whole period like the unfiltered case.
                    if (journals.Count > 1)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            message       : $"Period {period} of partition '{partitionCode}' holds {rowsInPeriod:N0} transaction lines against a page of {pageSize:N0}, so it is retrieved in {journals.Count:N0} calls, one per journal.",
                            id            : "itgentfr318",
                            level         : LoggingLevel.Debug,
                            parameter2           : period,
                            rowCount : rowsInPeriod,
                            category         : partitionCode);

                        foreach (var journal in journals)
                        {
                            long rowsInJournal = journal.Sum(se => se.LineRowCount);

                            // Such a journal is only traced; it is still yielded as one bucket
                            // larger than the page.
                            if (rowsInJournal > pageSize)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    message       : $"Journal '{journal.Key}' alone holds {rowsInJournal:N0} transaction lines in period {period} of partition '{partitionCode}', against a page of {pageSize:N0}. This platform offers nothing to divide it any further.",
                                    id            : "itgentfr319",
                                    level         : LoggingLevel.Debug,
                                    parameter2           : journal.Key,
                                    rowCount : rowsInJournal,
                                    category         : partitionCode);
                            }

                            // The start and stop period are the same, and the journal code
                            // restricts the fetch to that journal.
                            yield return (period, period, journal.Key, rowsInJournal);

                            bucketsCount++;
                        } // foreach (var journal in journals)
                    }
                    else
                    {
                        // This branch is reached when journal filtering is unavailable or the
                        // period holds at most one journal.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            message       : $"Period {period} of partition '{partitionCode}' holds {rowsInPeriod:N0} transaction lines against a page of {pageSize:N0} and cannot be divided any further.",
                            id            : "itgentfr319",
                            level         : LoggingLevel.Debug,
                            parameter2           : period,
                            rowCount : rowsInPeriod,
                            category         : partitionCode);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            message       : $"Yielding bucket for partition '{partitionCode}' with 1 period ({period}) with {rowsInPeriod:N0} rows.",
                            id            : "itgentfr260",
                            level         : LoggingLevel.Debug,
                            parameter2           : period,
                            rowCount : rowsInPeriod,
                            category         : partitionCode);

                        yield return (period, period, null, rowsInPeriod);

                        bucketsCount++;
                    }
                }
                else if (totalTransactionLines + rowsInPeriod > pageSize)
                {
                    // The buffer cannot be empty here: with an empty buffer the running total is
                    // zero, so reaching this test needs rowsInPeriod above pageSize, which the
                    // first branch already took.
                    int    periodCount         = buffer.Select(b => b.FinancialPeriod).Distinct().Count();
                    string firstPeriodInBucket = buffer.First().FinancialPeriod;
                    string lastPeriodInBucket  = buffer.Last().FinancialPeriod;
                    long   sumInBucket         = buffer.Sum(b => b.LineRowCount);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        message       : $"Yielding bucket for partition '{partitionCode}' with {periodCount:N0} financial periods ({firstPeriodInBucket}-{lastPeriodInBucket}) with {sumInBucket:N0} transaction lines.",
                        id            : "itgentfr261",
                        level         : LoggingLevel.Debug,
                        parameter2           : firstPeriodInBucket,
                        rowCount : sumInBucket,
                        category         : partitionCode);

                    // The bucket covers only the periods buffered so far; the current period
                    // starts the next bucket.
                    yield return (firstPeriodInBucket, lastPeriodInBucket, null, sumInBucket);

                    bucketsCount++;
                    buffer.Clear();
                    totalTransactionLines = 0;

                    buffer.AddRange(grp);
                    totalTransactionLines += rowsInPeriod;
                }
                else
                {
                    // The period fits, so it joins the pending range; equality with pageSize still
                    // counts as fitting.
                    buffer.AddRange(grp);
                    totalTransactionLines += rowsInPeriod;
                }

                periodsCount++;
                // These totals cover every period, whichever branch handled it, so the summary
                // reflects all input rows and headers.
                rowsInPeriodsProcessed    += grp.Select(se => se.LineRowCount).Sum();
                headersInPeriodsProcessed += grp.Select(se => se.HeaderRowCount).Sum();
            } // foreach (var grp in periodGroups)

            // Flushes the trailing range; in the example a period E=200 after D would be yielded
            // here as E-E with 200 lines.
            if (buffer.Count > 0)
            {
                int    periodCount         = buffer.Select(b => b.FinancialPeriod).Distinct().Count();
                string firstPeriodInBucket = buffer.First().FinancialPeriod;
                string lastPeriodInBucket  = buffer.Last().FinancialPeriod;
                long   sumInBucket         = buffer.Sum(b => b.LineRowCount);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    message      : $"Yielding last bucket for partition '{partitionCode}' with {periodCount:N0} periods ({firstPeriodInBucket}-{lastPeriodInBucket}) with {sumInBucket:N0} rows.",
                    id           : "itgentfr262",
                    level        : LoggingLevel.Debug,
                    parameter2          : firstPeriodInBucket,
                    rowCount: sumInBucket,
                    category        : partitionCode);

                yield return (firstPeriodInBucket, lastPeriodInBucket, null, sumInBucket);
                
                bucketsCount++;
            } // if (buffer.Count > 0)

            // This summary is only written when the caller enumerates the iterator to its end;
            // with no periods it reports zero buckets.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message        : $"Created {bucketsCount:N0} buckets for partition '{partitionCode}' with {periodsCount:N0} financial periods on a total of {rowsInPeriodsProcessed:N0} transaction lines and {headersInPeriodsProcessed:N0} headers.",
                id             : "itgentfr264",
                level          : LoggingLevel.Debug,
                rowCount  : rowsInPeriodsProcessed,
                category          : partitionCode);
        }

        #endregion // Private methods
    }
}

/*
 * Turns a list of sources into one stream of results by running a selector over each source on
 * long-running tasks and handing their rows to a single consumer through a bounded concurrent
 * queue. The first MoveNext starts up to numberOfReaders readers. Each reader that reads its
 * source to the end starts the next queued source, unless it was the last one or reading was
 * cancelled. Readers back off with growing sleeps while the output cache is full. The consumer
 * waits on a latch that readers complete whenever they add a row or end. Reader failures are
 * stored in a shared field and rethrown from MoveNext, and Dispose cancels the readers, waits for
 * them and then releases the linked cancellation source.
 */
using Draritix.Basics;

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Data
{
    /// <summary>
    /// Iterate through sources with pool with parallel workers.
    /// </summary>
    internal class ParallelSelectManyEnumerator<TSource, TResult> : IEnumerator<TResult>, IProducerConsumerQueue
    {
        /// <summary>
        /// When true, MoveNext traces every backoff round of the consumer; being readonly and
        /// initialised to false, the trace stays off unless this initialiser changes.
        /// </summary>
        private readonly bool SHOW_DEBUG_INFO = false;
        /// <summary>
        /// Maps one source to its rows; it receives the internal token, so both Dispose and an
        /// external cancellation can reach the enumeration it returns.
        /// </summary>
        private readonly Func<TSource, CancellationToken, IEnumerable<TResult>> selector = null;
        /// <summary>
        /// Every started reader task paired with its source. MoveNext and readers starting
        /// follow-up sources add to it, and MoveNext and Dispose scan it for faulted tasks; a bag
        /// accepts concurrent adds from reader threads.
        /// </summary>
        private readonly ConcurrentBag<(Task, TSource)> producers = new ConcurrentBag<(Task, TSource)>();
        private int maxParallelReaders;
        private readonly List<TSource> sources;
        /// <summary>
        /// Upper bound on readers running at once: min(maxParallelReaders, sources.Count), e.g. 8
        /// and 3 give 3. It also gates the start stagger and the sleep jitter, which apply only
        /// with more than one reader.
        /// </summary>
        private int numberOfReaders;
        /// <summary>
        /// Counts readers that passed the start-stagger check; only the first numberOfReaders of
        /// them sleep before reading.
        /// </summary>
        private int sourcesStartedCnt;
        /// <summary>
        /// Number of sources whose items were read to the end, compared with sources.Count to
        /// detect the end of all reading; sources left by cancellation or failure are not counted.
        /// </summary>
        private int numberOfTasksComplete;
        /// <summary>
        /// Rows handed from readers to the consumer; readers pause adding while it holds
        /// outputCacheSizeMax or more items.
        /// </summary>
        private readonly ConcurrentQueue<TResult> outputCache;
        /// <summary>
        /// Set by the reader that completes the last source; the consumer then returns false once
        /// the output cache is empty.
        /// </summary>
        private bool allReadersDone;
        /// <summary>
        /// Sources not yet started; MoveNext takes the first batch and each finishing reader takes
        /// the next one.
        /// </summary>
        private readonly ConcurrentQueue<TSource> sourceQueue;
        /// <summary>
        /// Linked to the external token, so an external cancellation also cancels it, while Dispose
        /// cancels only this one to stop the readers.
        /// </summary>
        private readonly CancellationTokenSource internalCancellationTokenSource;
        private readonly CancellationToken internalCancellationToken;
        /// <summary>
        /// The caller's token; when it is set, readers and consumer raise a user-facing
        /// DraritixSqlException instead of ending quietly.
        /// </summary>
        private readonly CancellationToken externalCancellationToken;
        private readonly string externalCancellationTokenCategory;
        private const int DISPOSE_WORKER_WAIT_TIMEOUT_MS = 5000;
        private readonly string externalCancellationTokenSource;
        /// <summary>
        /// Latest exception stored by a reader or a cancellation path; MoveNext rethrows on it and
        /// Dispose uses it to choose between throwing and logging task faults.
        /// </summary>
        private Exception exceptionRaised = null;
        private bool disposed = false;
        /// <summary>
        /// Shared by all instances; Interlocked.Increment gives each enumerator a distinct id,
        /// shown as "PE #n" in traces.
        /// </summary>
        private static long enumeratorIdCounter = 0L;
        private long enumeratorId = 0L;
        /// <summary>
        /// Row-count bounds and the longest backoff sleep, from the overrides or runtime settings;
        /// readers wait on outputCacheSizeMax, while the minimum is only exposed through
        /// IProducerConsumerQueue.
        /// </summary>
        private int outputCacheSizeMin;
        private int outputCacheSizeMax;
        private int maxTimeoutMs;
        /// <summary>
        /// Handle returned by ProducerConsumerQueues.Register and passed back to Unregister in
        /// Dispose.
        /// </summary>
        private readonly long openQueueId;
        /// <summary>
        /// Reader backoff state while the cache is full: the number of sleep rounds and the sum of
        /// their base timeouts since the last successful add. Both reset when a row is enqueued,
        /// and all readers of this enumerator share them.
        /// </summary>
        private int numberOfConsecutiveBucketFull = 0;
        private long msConsecutiveBucketFull = 0L;
        private const int READ_START_VALUE_TIMEOUT_MS = 10;
        /// <summary>
        /// Base sleep in ms for the next reader backoff round; it starts at 10, grows by 2 or 3 per
        /// round and is capped at maxTimeoutMs once the round sum passes it.
        /// </summary>
        private long readTimeoutMs = READ_START_VALUE_TIMEOUT_MS;
        /// <summary>
        /// Running total of reader base sleeps, and its value before the last round; used only to
        /// trace about once per 10 s of cumulative sleep.
        /// </summary>
        private long readCumulativeSleepMs = 0;
        private long prevReadCumulativeSleepMs = 0;
        /// <summary>
        /// Row returned by Current; each successful MoveNext sets it, and it is reset to default
        /// when the sequence ends.
        /// </summary>
        private TResult current;
        /// <summary>
        /// True until the first MoveNext starts the readers; it stays true if that call finds no
        /// sources.
        /// </summary>
        private bool start = true;
        private GlobalState owner;
        private ExecutionOptions executionOptions;
        private SqlExecutionStep sqlExecutionStep;
        /// <summary>
        /// Consumer waiting time not yet reported to sqlExecutionStep: the measured wait, the sum
        /// of requested timeouts, and the span from the first to the last wait. RegisterStarved
        /// reports and clears it.
        /// </summary>
        private double starvedMs;
        private double starvedTimeoutMs;
        private DateTime starvedStartUtc;
        private DateTime starvedEndUtc;

        /*
         * Reader coordination.
         *
         * Readers signal the consumer through a latched TaskCompletionSource when a row was added
         * or a reader ended. Once the consumer observes a completed latch, it installs a fresh one
         * via Interlocked.CompareExchange and re-checks the output cache.
         */
        private TaskCompletionSource<bool> readerSignal = NewReaderSignal();

        /// <summary>
        /// Validates and stores the inputs, builds the source queue and the linked cancellation
        /// source, resolves the cache bounds, and registers with the queue registry and the gauges.
        /// No reader starts here; readers start on the first MoveNext.
        /// </summary>
        public ParallelSelectManyEnumerator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            bool shuffle,
            List<TSource> sources,
            Func<TSource, CancellationToken, IEnumerable<TResult>> selector,
            int maxParallelReaders,
            CancellationToken cancellationToken,
            string cancellationTokenCategory,
            string externalCancellationTokenSource,
            int? outputCacheSizeMinOverride = null,
            int? outputCacheSizeMaxOverride = null)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.sqlExecutionStep = sqlExecutionStep;

            // The id is taken before validation, so a rejected null list still uses one up.
            enumeratorId = Interlocked.Increment(ref enumeratorIdCounter);

            // A null list is rejected at once; an empty list is accepted and makes the first
            // MoveNext return false.
            if (sources == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpmr015",
                    "Missing source.");
            }

            if (shuffle)
            {
                // The seed is the millisecond part of the current time, so it takes one of 1,000
                // values from 0 to 999.
                var nowUtc = DateTime.UtcNow;
                var seedRandom = new Random(nowUtc.Millisecond);
                sources = sources
                    .Shuffle(seedRandom)
                    .ToList();
            }

            this.sources = sources;
            this.selector = selector;
            this.maxParallelReaders = maxParallelReaders;
            // Zero sources give zero readers, which also switches off the stagger and jitter
            // paths.
            numberOfReaders = Math.Min(this.maxParallelReaders, sources.Count);

            outputCache = new ConcurrentQueue<TResult>();
            // The queue copies the possibly shuffled list; this.sources keeps the list, and its
            // Count marks the end of reading.
            sourceQueue = new ConcurrentQueue<TSource>(sources);

            // A linked source must be disposed, which Dispose does at once or defers until the
            // last reader ends.
            internalCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            internalCancellationToken = internalCancellationTokenSource.Token;
            externalCancellationToken = cancellationToken;

            externalCancellationTokenCategory = cancellationTokenCategory;
            this.externalCancellationTokenSource = externalCancellationTokenSource;

            // Only a null override falls back to the runtime setting; any given value, zero
            // included, is used as is.
            outputCacheSizeMin = outputCacheSizeMinOverride
                                 ?? RuntimeSettings.Current.Data.ProducerConsumer.OutputCacheSizeMin;
            outputCacheSizeMax = outputCacheSizeMaxOverride
                                 ?? RuntimeSettings.Current.Data.ProducerConsumer.OutputCacheSizeMax;
            maxTimeoutMs = RuntimeSettings.Current.Data.ProducerConsumer.MaxTimeoutMs;

            // Registration exposes the cache counters through IProducerConsumerQueue; Dispose
            // unregisters with this id.
            openQueueId = ProducerConsumerQueues.Register(this);

            // Gauges are reported only when a step was passed; later gauge calls use the same
            // null-conditional form.
            sqlExecutionStep?.Gauges.RegisterWorkToDo(
                owner,
                executionOptions,
                partitionsTotal: sources.Count,
                readersMax: numberOfReaders,
                rowsBufferedMax: outputCacheSizeMax);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"PE #{enumeratorId:N0}: init.",
                "itgenpmr081",
                LoggingLevel.Debug,
                tags: LoggingTags.Threading,
                runLocalStatisticsCount1: numberOfReaders);
        }

        /// <summary>
        /// Growth factor for backoff sleeps: Random.Next with an exclusive upper bound of 4 returns
        /// 2 or 3, so each round doubles or triples the delay. Random.Shared accepts concurrent
        /// calls from readers and the consumer.
        /// </summary>
        private static int NextRandomTimeoutFactor()
        {
            return Random.Shared.Next(2, 4);
        }

        /// <summary>
        /// Fresh latch for one wait cycle; RunContinuationsAsynchronously keeps continuations of a
        /// waiter from running inline on the reader thread that completes it.
        /// </summary>
        private static TaskCompletionSource<bool> NewReaderSignal()
        {
            return new TaskCompletionSource<bool>(
                TaskCreationOptions.RunContinuationsAsynchronously);
        }

        /// <summary>
        /// Signal the consumer that progress was made (item added or last reader finished).
        /// </summary>
        private void SignalConsumer()
        {
            // The volatile read picks up the latch the consumer installed most recently.
            // TrySetResult makes further signals on a completed latch no-ops, so many rows wake
            // the consumer once per cycle.
            Volatile.Read(ref readerSignal).TrySetResult(true);
        }

        /// <summary>
        /// Cache metrics read by the ProducerConsumerQueues registry.
        /// </summary>
        int IProducerConsumerQueue.OutputCacheCount => outputCache.Count;

        int? IProducerConsumerQueue.OutputCacheSizeMin => outputCacheSizeMin;

        int IProducerConsumerQueue.OutputCacheSizeMax => outputCacheSizeMax;

        int IProducerConsumerQueue.MaxTimeoutMs => maxTimeoutMs;

        /// <summary>
        /// Task body of one reader. It wraps ReadSource so the partition gauge is closed exactly
        /// once and the consumer is signalled however reading ends: success, early return or
        /// exception. An exception propagates and faults the task, which MoveNext and Dispose
        /// inspect.
        /// </summary>
        private async Task Read(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TSource source)
        {
            var gauges = sqlExecutionStep?.Gauges;
            gauges?.RegisterPartitionStarted(owner, executionOptions);

            // Snapshot used to judge success: the partition counts as successful only if
            // exceptionRaised still references this value at the end. Any reader storing a new
            // exception meanwhile also marks this partition unsuccessful.
            var exceptionRaisedBefore = exceptionRaised;
            var ended = false;

            // The ended flag makes this idempotent, since it can run both from ReadSource before a
            // follow-up reader starts and again in the finally block.
            void EndPartitionGauge()
            {
                if (!ended)
                {
                    ended = true;
                    gauges?.RegisterPartitionEnded(
                        owner,
                        executionOptions,
                        successful: ReferenceEquals(exceptionRaised, exceptionRaisedBefore));
                }
            }

            try
            {
                // The gauge callback is passed in so this partition is recorded as ended before
                // the next partition starts on a new task.
                await ReadSource(
                    owner,
                    executionOptions,
                    source,
                    EndPartitionGauge).ConfigureAwait(false);
            }
            finally
            {
                EndPartitionGauge();
                // Signalling after the gauge wakes a waiting consumer, which then sees
                // allReadersDone, exceptionRaised or the task fault without waiting out its
                // timeout.
                SignalConsumer();
            }
        }

        /// <summary>
        /// Reads one source into the output cache and, unless this was the last source, reading was
        /// cancelled or it failed, hands the next queued source to a new reader task. External
        /// cancellation raises a DraritixSqlException and internal cancellation ends quietly. Any
        /// other failure is traced, tagged with counters, stored in exceptionRaised and rethrown.
        /// </summary>
        private async Task ReadSource(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TSource source,
            Action registerEnded)
        {
            // The partition code is set only when the source is a PartitionData; otherwise it is
            // null and the trace identifier shows only the enumerator id.
            var partitionCode = source is PartitionData partitionData ? partitionData.PartitionCode : null;
            var identifierText = source is PartitionData ? $"PE #{enumeratorId:N0}.partition {partitionCode}" : $"PE #{enumeratorId:N0}";

            // This check sits outside the try, so its exception escapes directly and faults the
            // reader task; it is stored for the consumer before it is thrown.
            if (externalCancellationToken.IsCancellationRequested)
            {
                exceptionRaised = new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgenpmr018",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                    partitionCode: partitionCode);

                AddCancellationTokenDataToException(owner, executionOptions, exceptionRaised);

                throw exceptionRaised;
            }

            // Internal cancellation without an external one comes from Dispose; the reader returns
            // without counting its source as complete.
            if (internalCancellationToken.IsCancellationRequested)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{identifierText}: Internal cancellation on reading data.",
                    "itgenpmr059",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    partitionCode: partitionCode,
                    runLocalStatisticsCount1: numberOfReaders,
                    runLocalStatisticsCount2: numberOfTasksComplete,
                    runLocalStatisticsCount3: numberOfConsecutiveBucketFull);

                return;
            }

            // These local counters feed only the traces and exception data below; the completed
            // count gets its real value after the loop.
            var sourcesCompletedReadingCnt = 0;
            var sourcesCnt = sources.Count;
            var random = new Random();
            long itemAddCnt = 0;

            // Stagger the start of the first readers by a random delay to avoid all beginning simultaneously.
            if (numberOfReaders > 1 && Interlocked.Increment(ref sourcesStartedCnt) <= numberOfReaders)
            {
                // The delay is 0 to 9 ms. Because of the &&, the counter advances only with
                // several readers, and follow-up readers started after the first batch get no
                // delay: with 4 readers, the fifth start skips it.
                long sleepTimeMs = random.Next(READ_START_VALUE_TIMEOUT_MS);

                await ThreadUtility.PauseKeepingOwnThread(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    TimeSpan.FromMilliseconds(sleepTimeMs),
                    messageCodeOrigin: "itgenpmr055",
                    descriptionOrigin: "parallel read rows",
                    partitionCode: partitionCode).ConfigureAwait(false);
            }

            // Checked again because a cancellation may have arrived during the stagger sleep.
            if (externalCancellationToken.IsCancellationRequested)
            {
                exceptionRaised = new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgenpmr019",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                    partitionCode: partitionCode);

                AddCancellationTokenDataToException(owner, executionOptions, exceptionRaised);

                throw exceptionRaised;
            }

            if (internalCancellationToken.IsCancellationRequested)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{identifierText}: Internal cancellation on reading data.",
                    "itgenpmr060",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    partitionCode: partitionCode,
                    runLocalStatisticsCount1: numberOfReaders,
                    runLocalStatisticsCount2: numberOfTasksComplete,
                    runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                    parameter1: sourcesCompletedReadingCnt,
                    parameter2: sourcesCnt,
                    parameter3: itemAddCnt);

                return;
            }

            IEnumerable<TResult> items = null;

            try
            {
                // The selector gets the internal token so disposal can stop its work too; items is
                // declared outside the try so finally can dispose it.
                items = this.selector(source, internalCancellationToken);

                foreach (var item in items)
                {
                    // The internal token is linked to the external one, so an external
                    // cancellation also sets it. This throw therefore lands in the filtered catch
                    // below and is only traced; the consumer still learns of the cancellation from
                    // exceptionRaised or its own token check.
                    if (externalCancellationToken.IsCancellationRequested)
                    {
                        exceptionRaised = new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenpmr001",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                            partitionCode: partitionCode);

                        AddCancellationTokenDataToException(owner, executionOptions, exceptionRaised);

                        throw exceptionRaised;
                    }

                    if (internalCancellationToken.IsCancellationRequested)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"{identifierText}: Internal cancellation on reading data.",
                            "itgenpmr063",
                            LoggingLevel.Debug,
                            tags: LoggingTags.Threading,
                            partitionCode: partitionCode,
                            runLocalStatisticsCount1: numberOfReaders,
                            runLocalStatisticsCount2: numberOfTasksComplete,
                            runLocalStatisticsCount3: numberOfConsecutiveBucketFull);

                        return;
                    }

                    // Backpressure: while the cache holds outputCacheSizeMax or more rows, the
                    // reader sleeps with growing delays instead of adding, and it rechecks both
                    // tokens every round.
                    while (outputCache.Count >= outputCacheSizeMax)
                    {
                        if (externalCancellationToken.IsCancellationRequested)
                        {
                            exceptionRaised = new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenpmr002",
                                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr002_user_message"),
                                partitionCode: partitionCode);

                            AddCancellationTokenDataToException(owner, executionOptions, exceptionRaised);

                            throw exceptionRaised;
                        }

                        if (internalCancellationToken.IsCancellationRequested)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"{identifierText}: Internal cancellation on reading data.",
                                "itgenpmr064",
                                LoggingLevel.Debug,
                                tags: LoggingTags.Threading,
                                partitionCode: partitionCode,
                                runLocalStatisticsCount1: numberOfReaders,
                                runLocalStatisticsCount2: numberOfTasksComplete,
                                runLocalStatisticsCount3: numberOfConsecutiveBucketFull);

                            return;
                        }

                        // Example with factor 2 each round and maxTimeoutMs 100: round sums 10, 30
                        // and 70 give timeouts 20, 40 and 80; the fourth sum, 150, exceeds 100, so
                        // the timeout is 100 from then on.
                        numberOfConsecutiveBucketFull++;
                        msConsecutiveBucketFull += readTimeoutMs;

                        if (msConsecutiveBucketFull > maxTimeoutMs)
                        {
                            readTimeoutMs = maxTimeoutMs;
                        }
                        else
                        {
                            readTimeoutMs *= NextRandomTimeoutFactor();
                        }

                        var sleepTimeMs = readTimeoutMs;

                        // With several readers, a jitter of 0 to 9 ms keeps them from waking in
                        // step; the jitter is not added to readTimeoutMs.
                        if (numberOfReaders > 1)
                        {
                            sleepTimeMs += random.Next(READ_START_VALUE_TIMEOUT_MS);
                        }

                        await ThreadUtility.PauseKeepingOwnThread(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            TimeSpan.FromMilliseconds(sleepTimeMs),
                            messageCodeOrigin: "itgenpmr056",
                            descriptionOrigin: "parallel read rows",
                            partitionCode: partitionCode,
                            consecutiveSleeps: numberOfConsecutiveBucketFull)
                        .ConfigureAwait(false);

                        // Only the base timeout is added to the total, not the jitter.
                        prevReadCumulativeSleepMs = readCumulativeSleepMs;

                        readCumulativeSleepMs += readTimeoutMs;

                        // Traces when the running total moves from the second half of a 10-second
                        // window into the first half of the next, e.g. from 9,800 to 10,100 ms,
                        // giving about one line per 10 s of sleep.
                        if (readCumulativeSleepMs % 10_000L < 5_000L && prevReadCumulativeSleepMs % 10_000L > 5_000L)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"{identifierText}: Cumulative spin-avoiding sleep of {readCumulativeSleepMs:N0} ms on reading data after sleeping {readTimeoutMs} ms to avoid overfilling the output cache with size {outputCache.Count:N0} rows and desired maximum size of {outputCacheSizeMax:N0} rows.",
                                "itgenpmr005",
                                LoggingLevel.Debug,
                                count: readCumulativeSleepMs,
                                tags: LoggingTags.Threading,
                                partitionCode: partitionCode,
                                runLocalStatisticsCount1: numberOfReaders,
                                runLocalStatisticsCount2: numberOfTasksComplete,
                                runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                                parameter1: sourcesCompletedReadingCnt,
                                parameter2: sourcesCnt,
                                parameter3: itemAddCnt,
                                parameter4: outputCache.Count,
                                parameter5: outputCacheSizeMax,
                                timeoutMs: readTimeoutMs);
                        }
                    }

                    // A successful add ends the backoff, so the next full cache starts again at 10
                    // ms.
                    numberOfConsecutiveBucketFull = 0;
                    msConsecutiveBucketFull = 0;
                    readTimeoutMs = READ_START_VALUE_TIMEOUT_MS;

                    // The row is enqueued before the signal, so a consumer woken by the latch
                    // finds it.
                    outputCache.Enqueue(item);
                    sqlExecutionStep?.Gauges.RegisterRowsBufferedChange(owner, executionOptions, +1);
                    itemAddCnt++;

                    SignalConsumer();
                }

                // Reached only when the items were read to the end. Interlocked.Increment gives
                // each finishing reader a distinct count, so exactly one reader sees sourcesCnt.
                sourcesCompletedReadingCnt = Interlocked.Increment(ref numberOfTasksComplete);

                if (sourcesCompletedReadingCnt == sourcesCnt)
                {
                    // The last reader starts nothing further; its finally block in Read signals
                    // the consumer after this flag is set.
                    allReadersDone = true;

                    return;
                }

                // After Dispose cancels, no new reader is started here, so the pool drains.
                if (!internalCancellationToken.IsCancellationRequested)
                {
                    if (sourceQueue.TryDequeue(out var sourceToStart))
                    {
                        // Each reader gets its own clone of the execution options.
                        var executionOptionsForTask = executionOptions.Clone(owner, executionOptions, nameof(ReadSource));

                        // Closes this partition's gauge before the follow-up partition registers
                        // its start.
                        registerEnded();

                        // LongRunning gives the starting delegate its own thread. Unwrap yields
                        // the task of Read itself, so completion and faults of the whole read are
                        // observed, not just those of its start.
                        var producerTask = Task.Factory.StartNew(
                                async () => await Read(owner, executionOptionsForTask, sourceToStart).ConfigureAwait(false),
                                TaskCreationOptions.LongRunning)
                            .Unwrap();

                        // Adding the task to the bag lets Dispose wait for follow-up readers too
                        // and lets MoveNext see their faults.
                        producers.Add((producerTask, sourceToStart));
                    }
                }
            }
            catch (Exception exception) when (internalCancellationToken.IsCancellationRequested)
            {
                // This filtered catch treats any exception thrown while the internal token is
                // cancelled as a normal end and only traces it. That includes the
                // DraritixSqlException raised above on external cancellation. It is not rethrown,
                // so the reader task completes without fault.
                var cancellationReason = externalCancellationToken.IsCancellationRequested
                    ? "the run was stopped"
                    : "the consumer stopped";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{identifierText}: Reading ended since {cancellationReason}: {exception.GetType().FullName}: {exception.Message}",
                    "itgenpmr106",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    partitionCode: partitionCode,
                    runLocalStatisticsCount1: numberOfReaders,
                    runLocalStatisticsCount2: numberOfTasksComplete,
                    runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                    parameter1: sourcesCompletedReadingCnt,
                    parameter2: sourcesCnt,
                    parameter3: itemAddCnt,
                    parameter4: cancellationReason);
            }
            catch (ObjectDisposedException exception)
            {
                // Without internal cancellation, ObjectDisposedException and
                // InvalidOperationException are traced at Debug level, tagged, stored and
                // rethrown, which faults the reader task.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{identifierText}: Cancelling reading in parallel due to exception: {exception}. Category {externalCancellationTokenCategory}.",
                    "itgenpmr006",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    partitionCode: partitionCode,
                    runLocalStatisticsCount1: numberOfReaders,
                    runLocalStatisticsCount2: numberOfTasksComplete,
                    runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                    parameter1: sourcesCompletedReadingCnt,
                    parameter2: sourcesCnt,
                    parameter3: itemAddCnt);

                // Counters in the exception data show how far reading got, e.g. 3 of 10 sources
                // complete and 12,000 rows added by this reader.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt, false);

                AddCancellationTokenDataToException(owner, executionOptions, exception);
                this.exceptionRaised = exception;

                throw;
            }
            catch (InvalidOperationException exception)
            {
                // Same handling as for ObjectDisposedException, under its own message code.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{identifierText}: Cancelling reading in parallel due to exception: {exception}. Category {externalCancellationTokenCategory}.",
                    "itgenpmr007",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    partitionCode: partitionCode,
                    runLocalStatisticsCount1: numberOfReaders,
                    runLocalStatisticsCount2: numberOfTasksComplete,
                    runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                    parameter1: sourcesCompletedReadingCnt,
                    parameter2: sourcesCnt,
                    parameter3: itemAddCnt);

                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt, false);

                AddCancellationTokenDataToException(owner, executionOptions, exception);
                this.exceptionRaised = exception;

                throw;
            }
            catch (Exception exception)
            {
                // Any other failure is traced at Error level; the bare throw keeps the original
                // stack trace.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{identifierText}: Exception reading in parallel: {exception}. Category {externalCancellationTokenCategory}.",
                    "itgenpmr010",
                    LoggingLevel.Error,
                    tags: LoggingTags.Threading,
                    partitionCode: partitionCode,
                    runLocalStatisticsCount1: numberOfReaders,
                    runLocalStatisticsCount2: numberOfTasksComplete,
                    runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                    parameter1: sourcesCompletedReadingCnt,
                    parameter2: sourcesCnt,
                    parameter3: itemAddCnt);

                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt, false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt, false);

                AddCancellationTokenDataToException(owner, executionOptions, exception);
                // The stored exception makes MoveNext stop on its next round and throw the task
                // faults or this exception.
                this.exceptionRaised = exception;

                throw;
            }
            finally
            {
                // Disposes the sequence object itself when it is disposable; foreach has already
                // disposed its enumerator. This runs on every exit path, including the early
                // returns on cancellation.
                if (items is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Throws when current is null; for reference types that covers use before the first
        /// MoveNext and after the end, where current is reset to default.
        /// </summary>
        public TResult Current
        {
            get
            {
                if (current == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenpmr011",
                        "Current should not be used in the current state");
                }

                return current;
            }
        }

        /// <summary>
        /// Non-generic form with the same check under its own message code; value-type rows are
        /// boxed.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                if (current == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenpmr014",
                        "Current should not be used in the current state");
                }

                return current;
            }
        }

        /// <summary>
        /// Runs once per instance. The registry entry and pending starved time are closed first.
        /// The internal token is then cancelled so readers stop, and readers get up to 5 s to end.
        /// Only after that are their faults checked and the cancellation source released.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;

            ProducerConsumerQueues.Unregister(openQueueId);

            // Flushes starvation below the 20 ms batch threshold that WaitForReaders has not
            // reported yet.
            RegisterStarved();

            var msg = exceptionRaised == null ? $"PE #{enumeratorId:N0}: Disposing without problems raised." : $"PE #{enumeratorId:N0}: Disposing. Exception raised: {exceptionRaised}.";

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                msg,
                "itgenpmr069",
                LoggingLevel.Debug,
                tags: LoggingTags.Threading);

            // Cancel first to stop the readers.
            internalCancellationTokenSource.Cancel();

            // Snapshot of the task bag taken after the cancel.
            var producerTasks = producers
                .Select(_producer => _producer.Item1)
                .ToArray();

            // Wait for the readers to stop.
            try
            {
                // WaitAll throws AggregateException when a task faulted within the wait. Its
                // timeout result is ignored, and the tasks still running are found next.
                Task.WaitAll(producerTasks, DISPOSE_WORKER_WAIT_TIMEOUT_MS);
            }
            catch (AggregateException)
            {
                // They could have been crashed. The exceptions of the tasks are handled below.
            }

            // Tasks still unfinished after the wait decide whether the cancellation source can be
            // released now.
            var producerTasksRunning = producerTasks.Where(_producerTask => _producerTask.IsCompleted == false).ToArray();

            try
            {
                // Faults of finished tasks only; a task still running has no Exception yet and is
                // left out.
                var exceptions = producerTasks
                    .Select(_producerTask => _producerTask.Exception)
                    .WhereNotNull()
                    .ToArray();

                if (exceptions.Length > 0)
                {
                    var simpleException = ErrorConstants.SimplifyAggregateExceptions(
                        owner,
                        executionOptions,
                        exceptions);

                    if (simpleException == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenpmr012",
                            "No exception when simplifying aggregate exceptions.");
                    }

                    // The external-cancellation paths also set exceptionRaised, so a cancelled run
                    // logs task faults here instead of throwing them.
                    if (exceptionRaised != null)
                    {
                        // Will not be thrown this time as already seen.

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"PE #{enumeratorId:N0}: Ignoring exceptions on disposal of parallel enumerator. Exceptions: {simpleException}. Category {externalCancellationTokenCategory}.",
                            "itgenpmr013",
                            LoggingLevel.Warning,
                            tags: LoggingTags.Threading);
                    }
                    else
                    {
                        // Thrown from Dispose; the finally below still releases the cancellation
                        // source or schedules its release.
                        throw simpleException;
                    }
                }

                // A second trace with the same text marks the end of disposal under its own code.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    msg,
                    "itgenpmr070",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading);
            }
            finally
            {
                // With no reader left, the source is disposed at once.
                if (producerTasksRunning.Length == 0)
                {
                    ReleaseInternalCancellationTokenSource("itgenpmr084");
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"PE #{enumeratorId:N0}: {producerTasksRunning.Length:N0} readers still running {DISPOSE_WORKER_WAIT_TIMEOUT_MS:N0} ms after the cancellation; the cancellation token source is released when the last one ends.",
                        "itgenpmr108",
                        LoggingLevel.Warning,
                        count: producerTasksRunning.Length,
                        tags: LoggingTags.Threading);

                    // Deferred release avoids an ObjectDisposedException in the readers which observe the cancellation late.
                    Task.WhenAll(producerTasksRunning)
                        .ContinueWith(
                            _whenAll => EndReadersRunningAfterDispose(producerTasksRunning),
                            CancellationToken.None,
                            TaskContinuationOptions.ExecuteSynchronously,
                            TaskScheduler.Default);
                }
            }
        }

        /// <summary>
        /// Continuation of the deferred path: it only logs faults of readers that outlived the 5 s
        /// wait, then releases the cancellation source.
        /// </summary>
        private void EndReadersRunningAfterDispose(Task[] producerTasksRunning)
        {
            var exceptions = producerTasksRunning
                .Select(_producerTask => _producerTask.Exception)
                .WhereNotNull()
                .ToArray();

            if (exceptions.Length > 0)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"PE #{enumeratorId:N0}: Ignoring exceptions of {exceptions.Length:N0} readers which ended after disposal. Exceptions: {ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions)}. Category {externalCancellationTokenCategory}.",
                    "itgenpmr110",
                    LoggingLevel.Warning,
                    count: exceptions.Length,
                    tags: LoggingTags.Threading);
            }

            ReleaseInternalCancellationTokenSource("itgenpmr112");
        }

        /// <summary>
        /// Releases the internal cancellation token source.
        /// </summary>
        private void ReleaseInternalCancellationTokenSource(string messageCode)
        {
            try
            {
                // A failure here is logged under the caller's message code so disposal continues;
                // the code tells the immediate path from the deferred one.
                internalCancellationTokenSource.Dispose();
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"PE #{enumeratorId:N0}: releasing the cancellation token source failed with: {exception}. Continue disposing.",
                    messageCode,
                    LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Starts the readers on the first call, then loops until a row can be returned, the end is
        /// reached, or a cancellation or reader fault stops it. Each empty round waits on the
        /// reader latch with a growing timeout, so a new row normally wakes the consumer at once
        /// rather than after the timeout.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            if (start)
            {
                // Create producers at once. The number depends on the queue size.

                var queueSize = sourceQueue.Count;

                // With no sources, the sequence ends without starting a reader; start stays true,
                // so later calls repeat this check.
                if (queueSize == 0)
                {
                    return false;
                }

                // Example: 10 sources and 4 readers start 4 tasks here; finishing readers start
                // the remaining 6 one by one.
                var numberOfProducersToCreate = Math.Min(queueSize, numberOfReaders);

                for (var producerIndex = 0; producerIndex < numberOfProducersToCreate; producerIndex++)
                {
                    if (!sourceQueue.TryDequeue(out var sourceToStart))
                    {
                        break;
                    }

                    // Each reader gets its own clone of the execution options, as in ReadSource.
                    var executionOptionsForTask = executionOptions.Clone(owner, executionOptions, "MoveNext");

                    var producerTask = Task.Factory.StartNew(
                            async () => await Read(owner, executionOptionsForTask, sourceToStart).ConfigureAwait(false),
                            TaskCreationOptions.LongRunning)
                        .Unwrap();

                    producers.Add((producerTask, sourceToStart));
                }

                start = false;
            }

            // Backoff state is local to each MoveNext call, and emptySleepMs starts at 10 ms.
            var emptyBinCount = 0;
            long emptySleepMs = READ_START_VALUE_TIMEOUT_MS;
            long emptySleepTotalMs = 0L;
            long emptyCumulativeSleepMs = 0L;
            long prevEmptyCumulativeSleepMs = 0L;
            long itemRemoveCnt = 0L;
            var random = new Random();

            while (true)
            {
                // Snapshot the latch so this consumer loop iteration only waits for events on the latch already published at this time.
                var waitLatch = Volatile.Read(ref readerSignal);
                // A completed latch has already delivered its signal. Installing a fresh one
                // before checking the cache means a reader adding a row after this point completes
                // the new latch, so the wait below cannot miss it. Reading again after
                // CompareExchange gets the installed latch even if the exchange lost.
                if (waitLatch.Task.IsCompleted)
                {
                    Interlocked.CompareExchange(ref readerSignal, NewReaderSignal(), waitLatch);
                    waitLatch = Volatile.Read(ref readerSignal);
                }

                if (externalCancellationToken.IsCancellationRequested)
                {
                    var exception = new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenpmr017",
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                    AddCancellationTokenDataToException(owner, executionOptions, exception);

                    throw exception;
                }

                // Internal cancellation alone comes from Dispose and ends the sequence quietly.
                if (internalCancellationToken.IsCancellationRequested)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"PE #{enumeratorId:N0}: Internal cancellation on reading data.",
                        "itgenpmr065",
                        LoggingLevel.Debug,
                        tags: LoggingTags.Threading,
                        runLocalStatisticsCount1: numberOfReaders,
                        runLocalStatisticsCount2: numberOfTasksComplete,
                        runLocalStatisticsCount3: numberOfConsecutiveBucketFull);

                    return false;
                }

                // A single read of the shared field keeps the checks below and the rethrow on the
                // same exception.
                var readerException = exceptionRaised;

                if (readerException != null)
                {
                    if (readerException is OperationCanceledException && externalCancellationToken.IsCancellationRequested)
                    {
                        // The run was cancelled externally. The reader exception is only a secondary effect which is not useful to the user.

                        var exception = new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenpmr114",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                        AddCancellationTokenDataToException(owner, executionOptions, exception);

                        throw exception;
                    }

                    // A grace of up to 50 ms lets several failing readers be reported together.
                    // Task faults are thrown through ThrowOneOrMoreExceptions. The stored
                    // exception is thrown alone only when no task faulted, e.g. when the filtered
                    // catch in ReadSource swallowed it.
                    WaitForFailingReaders();

                    var producerExceptions = producers
                        .Select(t => t.Item1.Exception)
                        .WhereNotNull()
                        .ToArray();

                    if (producerExceptions.Length > 0)
                    {
                        ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, producerExceptions);
                    }
                    else
                    {
                        throw readerException;
                    }
                }

                // A row is handed out only after this last check of the external token.
                if (externalCancellationToken.IsCancellationRequested)
                {
                    var exception = new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenpmr003",
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                    AddCancellationTokenDataToException(owner, executionOptions, exception);

                    throw exception;
                }

                // A row resets the empty-cache backoff and reduces the buffered-rows gauge that
                // readers raised.
                if (outputCache.TryDequeue(out var item))
                {
                    emptyBinCount = 0;
                    emptySleepTotalMs = 0;
                    itemRemoveCnt++;
                    sqlExecutionStep?.Gauges.RegisterRowsBufferedChange(owner, executionOptions, -1);

                    emptySleepMs = READ_START_VALUE_TIMEOUT_MS;
                    current = item;

                    return true;
                }
                // Once all sources are done, an empty cache ends the sequence. Otherwise the loop
                // runs again to drain rows that arrived after the failed dequeue; the volatile
                // read observes the flag set on a reader thread.
                if (Volatile.Read(ref allReadersDone))
                {
                    if (outputCache.IsEmpty)
                    {
                        RegisterStarved();
                        current = default;

                        return false;
                    }

                    continue;
                }

                // The total adds the sleep of this round before it grows, and the maxTimeoutMs cap
                // below compares against it.
                emptyBinCount++;
                emptySleepTotalMs += emptySleepMs;

                // Faulted reader tasks stop the sequence here without waiting for the
                // exceptionRaised check of the next round.
                var producerExceptions2 = producers
                    .Select(t => t.Item1.Exception)
                    .WhereNotNull()
                    .ToArray();

                if (producerExceptions2.Length > 0)
                {
                    ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, producerExceptions2);
                }

                if (SHOW_DEBUG_INFO)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"PE #{enumeratorId:N0}: Delayed execution after full rotation by {emptySleepMs:N0} ms. Now increase the delay.",
                        "itgenpmr008",
                        LoggingLevel.Debug,
                        durationMs: emptySleepMs,
                        tags: LoggingTags.Threading,
                        runLocalStatisticsCount1: numberOfReaders,
                        runLocalStatisticsCount2: numberOfTasksComplete,
                        runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                        parameter1: emptySleepTotalMs,
                        parameter2: emptyBinCount,
                        parameter3: itemRemoveCnt);
                }

                // Same growth as the reader backoff, ignoring jitter: with maxTimeoutMs 100 and
                // factor 2, totals 10, 30 and 70 give sleeps 20, 40 and 80, then 100. The jitter
                // below is added to emptySleepMs itself, so later rounds multiply it too.
                if (emptySleepTotalMs > maxTimeoutMs)
                {
                    emptySleepMs = maxTimeoutMs;
                }
                else
                {
                    emptySleepMs *= NextRandomTimeoutFactor();
                }

                // Randomize the sleep of the consumer by up to 25% to prevent all consumers sleeping simultaneously.
                if (numberOfReaders > 1)
                {
                    emptySleepMs += random.Next(owner, executionOptions, emptySleepMs / 4);
                }

                // Waits on the latch snapshot taken at the top of this round. The return value is
                // the real wait in ms, 0 when the latch was already set, so a busy stream adds
                // nothing to the cumulative total.
                var waitTime = WaitForReaders(waitLatch.Task, emptySleepMs);
                prevEmptyCumulativeSleepMs = emptyCumulativeSleepMs;
                emptyCumulativeSleepMs += (long) waitTime;

                // Same once-per-10-seconds trace rule as for the reader sleeps, applied to the
                // measured consumer waits.
                if (emptyCumulativeSleepMs % 10_000L < 5_000L)
                {
                    if (prevEmptyCumulativeSleepMs % 10_000L > 5_000L)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"PE #{enumeratorId:N0}: Cumulative spin-avoiding sleep of {emptySleepMs:N0} ms on enumerable, cumulative sleep {emptyCumulativeSleepMs:N0} ms.",
                            "itgenpmr009",
                            LoggingLevel.Debug,
                            durationMs: emptySleepMs,
                            count: emptyCumulativeSleepMs,
                            tags: LoggingTags.Threading,
                            runLocalStatisticsCount1: numberOfReaders,
                            runLocalStatisticsCount2: numberOfTasksComplete,
                            runLocalStatisticsCount3: numberOfConsecutiveBucketFull,
                            parameter1: emptySleepTotalMs,
                            parameter2: emptyBinCount,
                            parameter3: itemRemoveCnt);
                    }
                }
            }
        }

        /// <summary>
        /// Reset always throws; a fresh enumerator is needed to read again.
        /// </summary>
        void IEnumerator.Reset()
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenpsr137",
                "Not available.");
        }

        /// <summary>
        /// Spins (SpinWait) for up to SPIN_BEFORE_WAIT_MS milliseconds waiting on the signal task. Returns whether the signal completed within the spin.
        /// </summary>
        private static bool SpinUntilCompleted(Task signal)
        {
            // On a single processor a spin cannot let a reader run, so it is skipped.
            if (Environment.ProcessorCount < 2)
            {
                return false;
            }

            // Deadline in Stopwatch ticks: with a frequency of 10,000,000 ticks/s, 0.05 ms gives
            // 500 ticks.
            var spinDeadline = Stopwatch.GetTimestamp() + (long)(Stopwatch.Frequency * SPIN_BEFORE_WAIT_MS / 1000.0);

            while (signal.IsCompleted == false)
            {
                if (Stopwatch.GetTimestamp() >= spinDeadline)
                {
                    return false;
                }

                // Short busy-wait bursts between deadline checks keep the thread on the CPU for
                // low-latency wake-up.
                Thread.SpinWait(20);
            }

            return true;
        }

        // After a reader faulted, give the other readers some time to end so that their exceptions are reported too.
        private const int FAILING_READERS_GRACE_MS = 50;

        /// <summary>
        /// Waits up to FAILING_READERS_GRACE_MS for readers still running and swallows the
        /// AggregateException that already faulted tasks raise.
        /// </summary>
        private void WaitForFailingReaders()
        {
            var running = producers
                .Select(p => p.Item1)
                .Where(t => t.IsCompleted == false)
                .ToArray();

            if (running.Length == 0)
            {
                return;
            }

            try
            {
                Task.WaitAll(running, FAILING_READERS_GRACE_MS);
            }
            catch (AggregateException)
            {
                // The exceptions are retrieved by the caller afterwards.
            }
        }

        // Registers the accumulated waiting time of the consumer as sleep time in one batch.
        private void RegisterStarved()
        {
            // Reports only when some waiting happened, then zeroes the totals, so a second call
            // adds nothing; the next wait sets a new start time.
            if (starvedMs > 0d)
            {
                sqlExecutionStep?.RegisterSleepTime(
                    owner,
                    executionOptions,
                    starvedTimeoutMs,
                    starvedMs,
                    "itgenpmr024",
                    "parallel row return",
                    null,
                    null,
                    starvedStartUtc,
                    starvedEndUtc);

                starvedMs = 0d;
                starvedTimeoutMs = 0d;
            }
        }

        private const double STARVED_REGISTRATION_MS = 20d;

        /// <summary>
        /// Blocks the consumer until a reader signals, the timeout passes or the token of
        /// executionOptions is cancelled. The time is counted as starvation and reported in batches
        /// of at least 20 ms to limit calls to RegisterSleepTime. Returns the measured wait in ms.
        /// </summary>
        private double WaitForReaders(Task signal, long timeoutMs)
        {
            /*
             * Return at once when the signal is already completed or completes during a short spin.
             */
            if (signal.IsCompleted || SpinUntilCompleted(signal))
            {
                return 0d;
            }

            var waitStartUtc = DateTime.UtcNow;

            try
            {
                // The timeout is clamped to the int range for Task.Wait. A timeout just returns
                // false, which is ignored because the caller rechecks everything.
                signal.Wait((int)Math.Min(timeoutMs, int.MaxValue), executionOptions.CancellationToken);
            }
            catch (OperationCanceledException)
            {
                // The caller observes the cancellation on its next iteration.
            }

            var waitEndUtc = DateTime.UtcNow;
            var waitedMs = (waitEndUtc - waitStartUtc).TotalMilliseconds;

            // A zero total means the last batch was flushed, so this wait starts a new batch.
            if (starvedMs == 0d)
            {
                starvedStartUtc = waitStartUtc;
            }

            starvedMs += waitedMs;
            starvedTimeoutMs += timeoutMs;
            starvedEndUtc = waitEndUtc;

            // Example: waits of 8, 7 and 6 ms are reported once, at 21 ms; smaller leftovers are
            // flushed at the end of the sequence or in Dispose.
            if (starvedMs >= STARVED_REGISTRATION_MS)
            {
                RegisterStarved();
            }

            return waitedMs;
        }

        /// <summary>
        /// Duration in milliseconds of the spin before parking the consumer on the latch.
        /// </summary>
        private const double SPIN_BEFORE_WAIT_MS = 0.05;

        /// <summary>
        /// Tags the exception with the external token's category and source under fixed keys, so
        /// handlers can tell which cancellation was involved.
        /// </summary>
        private void AddCancellationTokenDataToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-external-cancellationtoken-category", externalCancellationTokenCategory, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-external-cancellationtoken-source", externalCancellationTokenSource, false);
        }
    }
}

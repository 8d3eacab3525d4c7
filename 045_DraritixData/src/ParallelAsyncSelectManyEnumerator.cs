using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Query parts processed in parallel.
/// In this version: the tasks deserialize their data independently instead of using the final thread.
///
/// Works well on some data sources with long latency such as Bol.com offers.
///
/// However, performance is worse on local files such as big CSV files.
/// </summary>
/// <typeparam name="TSource">Typical <see cref="Row"/> or <see cref="PartitionData"/>.</typeparam>
/// <typeparam name="TResult">Typical <see cref="Row"/>.</typeparam>
[SuppressMessage("Roslynator", "RCS1210:Return completed task instead of returning null.", Justification = "<Pending>")]
internal class ParallelAsyncSelectManyEnumerator<TSource, TResult>: IAsyncEnumerator<TResult>, IConsumerBufferFullEvents
{
    #region Private fields

    /// <summary>
    /// When we start, we are blocking as not all tasks are pushing data into the queue,
    /// while the moveNext actually consumes the items.
    ///
    /// This counter is increased in this phase until it is equal to the number of readers.
    /// The sleep value is randomly determined to avoid the risk of systematic synchronization.
    /// </summary>
    private const int READ_START_VALUE_TIMEOUT_MS = 10;

    /// <summary>
    /// Milliseconds to wait on disposal for the readers to respond to the cancellation.
    /// </summary>
    private const int DISPOSE_WORKER_WAIT_TIMEOUT_MS = 5000;

    /// <summary>
    /// Show extensive DraritixTrace information on the number of no data situation.
    /// </summary>
    private readonly bool SHOW_DEBUG_INFO = false;

    /// <summary>
    /// Add the proper value for tracing as all readers are empty at midnight,
    /// bringing some delay.
    ///
    /// This value can be used to represent o similar situation where a data provider sometimes produces no data.
    /// </summary>
    private int numberOfConsecutiveBucketFull;

    /// <summary>
    /// Milliseconds counted in consecutive no data situation.
    ///
    /// Can be used for tracing to understand why the throughput is bad.
    /// </summary>
    private long msConsecutiveBucketFull;

    /// <summary>
    /// Cumulative sleep time to stop processing data.
    /// </summary>
    private long readCumulativeSleepMs = 0;

    /// <summary>
    /// Previous cumulative sleep time to stop processing data.
    /// </summary>
    private long prevReadCumulativeSleepMs = 0;

    /// <summary>
    /// Signalled by the consumer and the readers to wake up consumer whenever it might need to act.
    /// </summary>
    private TaskCompletionSource<bool> readerSignal = NewReaderSignal();

    /// <summary>
    /// The signal is rendezvous, so spinning on signals that take time is useless.
    /// The consumer spins right before it falls asleep on a signal: within this budget it waits
    /// with a short wait instead, which leaves a thread to the reader which holds the rows.
    /// </summary>
    private const double SPIN_BEFORE_WAIT_MS = 0.05;

    /// <summary>
    /// Grace for readers which fail, joined before the disposal of the enumerator signalled them
    /// broken: waiting for them to finish with their items and to let go their sources.
    /// Once they respond they are not joined here, disposing is up to the last reader on signal.
    /// </summary>
    private const int FAILING_READERS_GRACE_MS = 50;

#pragma warning disable IDE0062

    /// <summary>
    /// Category <see cref="ExecutionOptions"/> for the tasks of readers.
    /// </summary>
    private readonly ExecutionOptions executionOptions;

    /// <summary>
    /// Node on the execution plan of the statement.
    /// </summary>
    private readonly SqlExecutionStep? sqlExecutionStep;

    /// <summary>
    /// Users <see cref="CancellationToken"/> for graceful termination of reading.
    /// </summary>
    private readonly CancellationToken externalCancellationToken;

    /// <summary>
    /// Category of the <see cref="externalCancellationToken"/> for exception handling.
    /// </summary>
    private readonly string externalCancellationTokenCategory;

    /// <summary>
    /// Source of the <see cref="externalCancellationToken"/> for exception handling.
    /// </summary>
    private readonly string externalCancellationTokenSource;

    /// <summary>
    /// Maximum amount of rows buffered in this iterator.
    /// </summary>
    private readonly int outputCacheSizeMax;

    /// <summary>
    /// MIlliseconds to stop getting data.
    /// </summary>
    private readonly int maxTimeoutMs;

    /// <summary>
    /// Id for <see cref="ProducerConsumerQueues.Register"/> and <see cref="ProducerConsumerQueues.Unregister"/>.
    /// </summary>
    private readonly long openQueueId;

    #pragma warning restore IDE0062

    /// <summary>
    /// Used to ship a source straight to the consumer instead of starting a thread
    /// to read it into this buffer? Only offered by the parallel Select, where the rows
    /// are delivered in the order of the source.
    /// </summary>
    private readonly bool readSingleSourceOnConsumer;

    /// <summary>
    /// How many rows are handed over in a row, while the answer direction is idle.
    /// A SqCl of Draritix is 99 percent not async, it iterates ahead synchronously:
    /// without a limit it could run ahead from the answer to its own end, unbounded in
    /// the bounded ahead of pipelines downstream.
    /// </summary>
    private const int READ_ON_CONSUMER_BLOCK_ROWS = 1024;

    /// <summary>
    /// How many of the rows of a block are taken side by side: the blocks in between are not
    /// read side by side, the consumer then has the cpu for itself while the side by side
    /// arguments recur in them.
    /// </summary>
    private const int READ_ON_CONSUMER_SAMPLED_ROWS = 64;

    /// <summary>
    /// Nanoseconds a sampled row costs at least, so that its timing is not dominated by the
    /// timing stamps themselves.
    /// </summary>
    private const long READ_ON_CONSUMER_SIDE_BY_SIDE_NS = 10000;

    /// <summary>
    /// How deeply the thread may be in reading on the consumer's own behalf already, torn
    /// down between answers and reentered through the questions of the consumer. With a
    /// SqCl of Draritix it roughly goes nested at every unorderable Select, unbounded it
    /// would fold into an out of memory exception.
    /// </summary>
    private const int READ_ON_CONSUMER_DEPTH_MAX = 4;

    /// <summary>
    /// Kept per thread, not per enumerator: nested enumerators reading on the consumer in the same
    /// thread share it, which is what bounds their nesting at READ_ON_CONSUMER_DEPTH_MAX. It is
    /// raised and lowered only inside the synchronous AskReadOnConsumer, so both steps happen on
    /// the same thread.
    /// </summary>
    [ThreadStatic]
    private static int readOnConsumerDepth;

    /// <summary>
    /// <c>true</c> when one of the sources is taken on the consumer rather than on a thread
    /// of its own.
    /// </summary>
    private bool readingOnConsumer;

    /// <summary>
    /// Taken on the consumer.
    /// </summary>
    private TSource? readOnConsumerSource;

    /// <summary>
    /// Options of the source taken on the consumer: reading is nested on the cpu of the
    /// statement itself, but has own timings, logs and counters.
    /// </summary>
    private ExecutionOptions? readOnConsumerExecutionOptions;

    /// <summary>
    /// Enumerable of the source, everything below it registers on its execution options.
    /// </summary>
    private IAsyncEnumerable<TResult>? readOnConsumerItems;

    /// <summary>
    /// <see cref="IAsyncEnumerator{T}"/> of the source taken on the consumer.
    /// </summary>
    private IAsyncEnumerator<TResult>? readOnConsumerEnumerator;

    /// <summary>
    /// Rows read on the consumer so far.
    /// </summary>
    private long readOnConsumerRows;

    /// <summary>
    /// Materialized rows of the source taken on the consumer, read straight from the list.
    /// </summary>
    private IReadOnlyList<TResult>? readOnConsumerList;

    /// <summary>
    /// From which row to read.
    /// </summary>
    private int readOnConsumerListIndex;

    /// <summary>
    /// Whether the end of the partition of the source taken on the consumer has been
    /// registered already, or is left to the reader it was handed over to.
    /// </summary>
    private bool readOnConsumerEnded;

    /// <summary>
    /// Whether reading on the consumer is answering side by side of the consumer at all:
    /// it frees a thread for its buffer by it, so only when the source and the consumer
    /// are both taking over a material part of the rows.
    /// </summary>
    private long readOnConsumerSourceTicks;

    /// <summary>
    /// Sampled rows whose source move completed synchronously and was timed.
    /// </summary>
    private long readOnConsumerSourceRows;

    /// <summary>
    /// Stopwatch ticks the consumer spent between a sampled row handed out and the next ask.
    /// </summary>
    private long readOnConsumerConsumerTicks;

    /// <summary>
    /// Sampled rows behind readOnConsumerConsumerTicks.
    /// </summary>
    private long readOnConsumerConsumerRows;

    /// <summary>
    /// Opening record of the sampled row read on the consumer handed out, while the consumer
    /// is working on it.
    /// </summary>
    private long readOnConsumerHandedOutTimestamp;

    /// <summary>
    /// The upper bound of Random.Next is exclusive, so the factor is 2 or 3.
    /// </summary>
    private static int NextRandomTimeoutFactor () => Random.Shared.Next (2, 4);

    /// <summary>
    /// RunContinuationsAsynchronously keeps the consumer's continuation off the thread of the
    /// reader calling TrySetResult. Without it, a reader would go on running the consumer inside
    /// SignalConsumer.
    /// </summary>
    private static TaskCompletionSource<bool> NewReaderSignal () => new (TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>
    /// Any kind of event is sure to wake the consumer.
    /// For example: item added, or full read, or exception.
    /// </summary>
    private void SignalConsumer ()
        => Volatile.Read (ref readerSignal)
          .TrySetResult (true);

    /// <summary>
    /// Work not started yet.
    /// </summary>
    private readonly ConcurrentBag<(Task, TSource)> producers = new ();

    /// <summary>
    /// Shared by all readers, and reset to READ_START_VALUE_TIMEOUT_MS whenever a reader finds
    /// room.
    /// </summary>
    private long readTimeoutMs = READ_START_VALUE_TIMEOUT_MS;
    private bool start = true;

    /// <summary>
    /// Used on the consumer thread only; readers use their own instances.
    /// </summary>
    private readonly Random timeoutMsRandom = new Random ();

    /// <summary>
    /// Cache used to read data in a bulk.
    /// </summary>
    private readonly ConcurrentQueue<TResult> outputCache;

    /// <summary>
    /// No more source reading busy.
    /// </summary>
    private bool allReadersDone;

    /// <summary>
    /// Sources not started yet. Each source leaves the queue exactly once, taken at start or by a
    /// finishing reader.
    /// </summary>
    private readonly ConcurrentQueue<TSource> sourceQueue;
    private readonly CancellationTokenSource internalCancellationTokenSource;
    private readonly CancellationToken internalCancellationToken;
    private readonly CancellationToken enumeratingCancellationToken;
    private readonly string enumeratingCancellationTokenCategory;
    private readonly string enumeratingCancellationTokenSource;
    private readonly GlobalState owner;
    private readonly Func<TSource, IAsyncEnumerable<TResult>> selector;
    private int maxParallelReaders;
    private readonly List<TSource> sources;
    private int numberOfReaders;

    /// <summary>
    /// Counts reads that got past the first checks, so only the first numberOfReaders pause at
    /// start.
    /// </summary>
    private int sourcesStartedCnt;
    private int numberOfTasksComplete;
    private Exception? exceptionRaised;

    /// <summary>
    /// Used for logging.
    /// </summary>
    private static long enumeratorIdCounter;

    private long enumeratorId;

    #endregion Private fields

    public ParallelAsyncSelectManyEnumerator (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        bool shuffle,
        List<TSource> sources,
        Func<TSource, IAsyncEnumerable<TResult>> selector,
        int maxParallelReaders,
        CancellationToken externalCancellationToken,
        string externalCancellationTokenCategory,
        string externalCancellationTokenSource,
        CancellationToken enumeratingCancellationToken,
        string enumeratingCancellationTokenCategory,
        string enumeratingCancellationTokenSource,
        bool readSingleSourceOnConsumer = false)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.sqlExecutionStep = sqlExecutionStep;
        // True only with exactly one source. With null sources it is false here, and construction
        // fails just below.
        this.readSingleSourceOnConsumer = readSingleSourceOnConsumer && sources?.Count == 1;

        // The id is taken before the null check, so a failed construction still uses one.
        this.enumeratorId = Interlocked.Increment (ref enumeratorIdCounter);

        // A missing source is a bug of the caller, not something the user can do: it is raised
        // as a system problem.
        if (sources == null)
        {
            throw new DraritixSystemException (
                this.owner,
                executionOptions,
                "itgenpmr025",
                $"Missing source for PA #{enumeratorId}.");
        }

        // Shuffling is completely optional.
        // Think for example about the Bol.com offers feed where the first part has a large amount of offers where
        // quantity is one.
        if (shuffle)
        {
            // The seed is the millisecond part of the clock, 0 to 999, so at most a thousand
            // distinct orders exist for a given source count.
            var rndCode = DateTime.UtcNow;

            var rnd = new Random (rndCode.Millisecond);
            sources = [..sources.Shuffle (rnd)];
        }

        this.sources = sources;
        this.selector = selector;

        this.maxParallelReaders = maxParallelReaders;
        // With no sources there are zero readers, and MoveNextCoreAsync then returns false at
        // once.
        this.numberOfReaders = Math.Min (this.maxParallelReaders, sources.Count); // More readers than streams is useless.

        outputCache = new ConcurrentQueue<TResult> ();

        sourceQueue = new ConcurrentQueue<TSource> (sources);

        // Cancelling either outer token cancels the internal one too, while DisposeAsync cancels
        // only the internal one. This is how the handlers tell "the consumer stopped" apart from
        // "the run was stopped".
        this.internalCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource (externalCancellationToken, enumeratingCancellationToken);
        this.internalCancellationToken = internalCancellationTokenSource.Token;

        this.externalCancellationToken = externalCancellationToken;
        this.externalCancellationTokenCategory = externalCancellationTokenCategory;
        this.externalCancellationTokenSource = externalCancellationTokenSource;

        this.enumeratingCancellationToken = enumeratingCancellationToken;
        this.enumeratingCancellationTokenCategory = enumeratingCancellationTokenCategory;
        this.enumeratingCancellationTokenSource = enumeratingCancellationTokenSource;

        // Settings are read once, so later changes do not reach this enumerator.
        outputCacheSizeMax = RuntimeSettings.Current.Data.ProducerConsumer.OutputCacheSizeMax;

        maxTimeoutMs = RuntimeSettings.Current.Data.ProducerConsumer.MaxTimeoutMs;

        // Registered last because it passes this, whose buffer members read the fields set above.
        openQueueId = ProducerConsumerQueues.Register (this);

        this.sqlExecutionStep?.Gauges.RegisterWorkToDo (owner, executionOptions, sources.Count, numberOfReaders, outputCacheSizeMax);

        DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: init.", "itgenpmr082", LoggingLevel.Debug, tags: LoggingTags.Threading, propertyValues: numberOfReaders);
    }

    int IConsumerBufferFullEvents.CurrentDataBufferCount => outputCache.Count;

    int? IConsumerBufferFullEvents.FillRate => null;

    int IConsumerBufferFullEvents.MaxDataBufferCount => outputCacheSizeMax;

    int IConsumerBufferFullEvents.MaxTimeoutMs => maxTimeoutMs;

    /// <summary>
    /// Runs one source on a thread of its own. A continuation is a source started on the consumer
    /// and handed over, which registers no second start.
    /// </summary>
    private async Task Read (GlobalState owner, ExecutionOptions executionOptions, TSource source, HandedOverSource? continuation = null)
    {
        var gauges = sqlExecutionStep?.Gauges;
        // A handed-over source already registered its start in StartReadOnConsumer.
        if (continuation == null)
        {
            gauges?.RegisterPartitionStarted (owner, executionOptions);
        }

        var exceptionRaisedBefore = exceptionRaised;

        var ended = false;

        // A source ends by three ways: by reading all its rows, by breaking on a failure, and
        // by being let go when the consumer is disposing without having read it through.
        // Therefore all ways end in one place.
        void registerEnded ()
        {
            if (!ended)
            {
                ended = true;

                // Success is judged by reference. If exceptionRaised changed during this read, by
                // this reader or any other, the partition is registered as failed.
                gauges?.RegisterPartitionEnded (owner, executionOptions, exceptionRaised == exceptionRaisedBefore);
            }
        }

        try
        {
            await ReadSource (owner, executionOptions, source, registerEnded, continuation)
                .ConfigureAwait (false);
        }
        finally
        {
            registerEnded ();

            // A handed over source started as a new reader of its own: it must let go its source.
            if (continuation != null)
            {
                await continuation.DisposeAsync ()
                    .ConfigureAwait (false);
            }

            // Only now the consumer could find out its end.
            SignalConsumer ();
        }
    }

    /// <summary>
    /// Checks the three tokens at entry, after the start pause, on each row and while the buffer is
    /// full. The internal one returns quietly; the outer ones throw a user exception, setting
    /// exceptionRaised first.
    /// </summary>
    private async Task ReadSource (GlobalState owner, ExecutionOptions executionOptions, TSource source, Action registerEnded, HandedOverSource? continuation)
    {
        var partitionCode = (source as PartitionData)?.PartitionCode;

        var identifierText = partitionCode == null
            ? $"PA #{enumeratorId:N0}"
            : $"PA #{enumeratorId:N0}.partition {partitionCode}";

        var sourcesCompletedReadingCnt = 0;

        if (internalCancellationToken.IsCancellationRequested)
        {
            DraritixTrace.WriteLine (owner, executionOptions, identifierText + ": Internal cancellation on reading data.",
                "itgenpmr061", LoggingLevel.Debug,
                partitionCode: partitionCode,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt});

            return;
        }

        if (enumeratingCancellationToken.IsCancellationRequested)
        {
            exceptionRaised = new DraritixSqlException (
                this.owner,
                executionOptions,
                "itgenpmr041",
                TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                partitionCode: partitionCode);
            AddEnumeratingCancellationTokenDataToException (owner, executionOptions, exceptionRaised);
            throw exceptionRaised;
        }

        if (externalCancellationToken.IsCancellationRequested)
        {
            exceptionRaised = new DraritixSqlException (
                this.owner,
                executionOptions,
                "itgenpmr029",
                TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                partitionCode: partitionCode);
            AddExternalCancellationTokenDataToException (owner, executionOptions, exceptionRaised);
            throw exceptionRaised;
        }

        var sourcesCnt = sources.Count;

        // Each read gets its own Random: readers run concurrently, and Random instances are not
        // thread safe.
        Random random = new ();

        var itemAddCnt = 0L;

        // Only the first numberOfReaders reads of this enumerator pause at start, for 0 to 9 ms at
        // random, to spread out their start. Follow-up reads started by a finishing reader start
        // at once, and a single reader never pauses.
        if (numberOfReaders > 1)
        {
            // Ensure that there is no data available yet.
            // This is usually not the case for the first task at midnight.
            if (Interlocked.Increment (ref sourcesStartedCnt) <= numberOfReaders) // Random start of one of the parallel reads.
            {
                // Rather poll the output cache until some data is available...
                // but: we do not know how to do that in a nice way.
                var timeoutMs = random.Next (READ_START_VALUE_TIMEOUT_MS);

                await ThreadUtility.PauseKeepingOwnThread (
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        TimeSpan.FromMilliseconds (timeoutMs),
                        null,
                        "itgenpmr052",
                        "parallel read rows",
                        partitionCode: partitionCode)
                    .ConfigureAwait (false);
            }
        }

        if (internalCancellationToken.IsCancellationRequested)
        {
            DraritixTrace.WriteLine (owner, executionOptions, identifierText + ": Internal cancellation on reading data.",
                "itgenpmr062", LoggingLevel.Debug, partitionCode: partitionCode, propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            return;
        }

        if (enumeratingCancellationToken.IsCancellationRequested)
        {
            exceptionRaised = new DraritixSqlException (
                this.owner,
                executionOptions,
                "itgenpmr042",
                TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                partitionCode: partitionCode);
            AddEnumeratingCancellationTokenDataToException (owner, executionOptions, exceptionRaised);
            throw exceptionRaised;
        }

        if (externalCancellationToken.IsCancellationRequested)
        {
            exceptionRaised = new DraritixSqlException (
                this.owner,
                executionOptions,
                "itgenpmr026",
                TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                partitionCode: partitionCode);
            AddExternalCancellationTokenDataToException (owner, executionOptions, exceptionRaised);
            throw exceptionRaised;
        }

        IAsyncEnumerable<TResult>? items = null;

        try
        {
            // A handed over source goes on where the consumer left it.
            items = continuation
                 ?? selector (source);

            // For a handed-over source the token is ignored, since HandedOverSource returns itself
            // as its enumerator. Its wrapped enumerator got the internal token when it was created
            // on the consumer.
            await foreach (var item in items.WithCancellation (internalCancellationToken).ConfigureAwait (false))
            {
                if (internalCancellationToken.IsCancellationRequested)
                {
                    DraritixTrace.WriteLine (owner, executionOptions, identifierText + ": Internal cancellation on reading data.",
                        "itgenpmr057", LoggingLevel.Debug, partitionCode: partitionCode, tags: LoggingTags.Threading, propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

                    return;
                }

                if (enumeratingCancellationToken.IsCancellationRequested)
                {
                    exceptionRaised = new DraritixSqlException (
                        this.owner,
                        executionOptions,
                        "itgenpmr043",
                        TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                        partitionCode: partitionCode);
                    AddEnumeratingCancellationTokenDataToException (owner, executionOptions, exceptionRaised);

                    throw exceptionRaised;
                }

                if (externalCancellationToken.IsCancellationRequested)
                {
                    exceptionRaised = new DraritixSqlException (
                        this.owner,
                        executionOptions,
                        "itgenpmr027",
                        TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr001_user_message"),
                        partitionCode: partitionCode);
                    AddExternalCancellationTokenDataToException (owner, executionOptions, exceptionRaised);

                    throw exceptionRaised;
                }

                var waitsOnLoopOutputCacheFull = 0;

                // The bound is checked and the row enqueued without a lock. Several readers can
                // pass the check together, so the buffer can hold up to numberOfReaders - 1 rows
                // above outputCacheSizeMax.
                while (outputCache.Count >= outputCacheSizeMax)
                {
                    if (internalCancellationToken.IsCancellationRequested)
                    {
                        DraritixTrace.WriteLine (owner, executionOptions, identifierText + ": Internal cancellation on reading data.",
                            "itgenpmr058", LoggingLevel.Debug, partitionCode: partitionCode, tags: LoggingTags.Threading, propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

                        return;
                    }

                    if (enumeratingCancellationToken.IsCancellationRequested)
                    {
                        exceptionRaised = new DraritixSqlException (
                            this.owner,
                            executionOptions,
                            "itgenpmr044",
                            TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr002_user_message"),
                            partitionCode: partitionCode);
                        AddEnumeratingCancellationTokenDataToException (owner, executionOptions, exceptionRaised);
                        throw exceptionRaised;
                    }

                    if (externalCancellationToken.IsCancellationRequested)
                    {
                        exceptionRaised = new DraritixSqlException (
                            this.owner,
                            executionOptions,
                            "itgenpmr028",
                            TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr002_user_message"),
                            partitionCode: partitionCode);
                        AddExternalCancellationTokenDataToException (owner, executionOptions, exceptionRaised);
                        throw exceptionRaised;
                    }

                    // Timeout is based on accumulative checks, not the total milliseconds.
                    numberOfConsecutiveBucketFull++;
                    msConsecutiveBucketFull += readTimeoutMs;

                    if (msConsecutiveBucketFull > maxTimeoutMs)
                    {
                        readTimeoutMs = maxTimeoutMs;
                    }
                    else
                    {
                        readTimeoutMs *= NextRandomTimeoutFactor ();
                    }

                    var timeoutMs = readTimeoutMs;

                    if (numberOfReaders > 1)
                    {
                        // A jitter of 0 to 9 ms is added only with several readers, so they do not
                        // wake in step.
                        timeoutMs += random.Next (READ_START_VALUE_TIMEOUT_MS);
                    }

                    await ThreadUtility.PauseKeepingOwnThread (
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            TimeSpan.FromMilliseconds (timeoutMs),
                            externalCancellationToken,
                            "itgenpmr053",
                            "parallel row read",
                            partitionCode: partitionCode,
                            consecutiveSleeps: waitsOnLoopOutputCacheFull)
                        .ConfigureAwait (false);

                    waitsOnLoopOutputCacheFull++;

                    prevReadCumulativeSleepMs = readCumulativeSleepMs;

                    readCumulativeSleepMs += readTimeoutMs;

                    // The same crossing test as the consumer's, applied to the nominal pauses of
                    // all readers together.
                    if (readCumulativeSleepMs % 10000 < 5000)
                    {
                        if (prevReadCumulativeSleepMs % 10000 > 5000)
                        {
                            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Cumulative spin-avoiding sleep of {readCumulativeSleepMs:N0} ms on reading data after sleeping {readTimeoutMs} ms to avoid overfilling the output cache with size {outputCache.Count:N0} rows and desired maximum size of {outputCacheSizeMax:N0} rows.",
                                "itgenpmr030", LoggingLevel.Debug, partitionCode: partitionCode, tags: LoggingTags.Threading, propertyValues: new object[] {readTimeoutMs, readCumulativeSleepMs, numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt, outputCache.Count, outputCacheSizeMax});
                        }
                    }
                }

                // Any row that fits resets the shared back-off, also for other readers still
                // waiting.
                numberOfConsecutiveBucketFull = 0;
                msConsecutiveBucketFull = 0;
                readTimeoutMs = READ_START_VALUE_TIMEOUT_MS;

                outputCache.Enqueue (item);

                sqlExecutionStep?.Gauges.RegisterRowsBufferedChange (owner, executionOptions, 1);

                itemAddCnt++;

                SignalConsumer ();
            }

            // Only a source read to its end counts. A cancelled or failed read returns or throws
            // before this line, so allReadersDone stays false and the consumer leaves through its
            // cancellation or exception paths. A source read on the consumer increments the same
            // counter.
            sourcesCompletedReadingCnt = Interlocked.Increment (ref numberOfTasksComplete);

            if (sourcesCompletedReadingCnt == sourcesCnt)
            {
                allReadersDone = true;

                return;
            }

            // Chaining keeps the number of threaded readers at numberOfReaders: a reader that
            // finishes its source starts the next queued one before it ends. Nothing starts after
            // the internal cancellation, and a source still queued then is never read.
            if (!internalCancellationToken.IsCancellationRequested && sourceQueue.TryDequeue (out var sourceToStart))
            {
                var executionOptionsForTask = executionOptions.Clone (owner, executionOptions, nameof (ReadSource));

                // Ends this partition in the gauges before the next one starts, and the call in
                // the finally of Read is then a no-op.
                registerEnded ();

                // Unwrap is needed because StartNew with an async lambda returns a Task of a Task.
                // Without it the stored task would complete at the first await of Read, and
                // DisposeAsync and MoveNextCoreAsync would neither wait for the reader nor see its
                // exception. LongRunning puts only the part of Read up to its first suspending
                // await on a dedicated thread.
                var t = Task.Factory.StartNew (async () => await Read (owner, executionOptionsForTask, sourceToStart)
                            .ConfigureAwait (false), TaskCreationOptions.LongRunning)
                    .Unwrap ();

                StatementFixedCostControl.CountReaderThreadStarted ();

                producers.Add ((t, sourceToStart));
            }
        }
        catch (Exception exCancelled) when (internalCancellationToken.IsCancellationRequested)
        {
            // Reading was cancelled, also when the consumer let go the source deliberately without
            // reading it through. Reported as such instead of as an exception raised.
            var cause = enumeratingCancellationToken.IsCancellationRequested || externalCancellationToken.IsCancellationRequested
                ? "the run was stopped"
                : "the consumer stopped";

            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Reading ended since {cause}: {exCancelled.GetType ().FullName}: {exCancelled.Message}",
                "itgenpmr107", LoggingLevel.Debug,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt, cause});
        }
        catch (ObjectDisposedException exObjectDisposed)
        {
            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Cancelling reading in parallel due to exception: {exObjectDisposed}. Category {externalCancellationTokenCategory}.", "itgenpmr031", LoggingLevel.Failure,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            exObjectDisposed.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt);
            exObjectDisposed.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt);
            exObjectDisposed.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt);

            AddEnumeratingCancellationTokenDataToException (owner, executionOptions, exObjectDisposed);

            exceptionRaised = exObjectDisposed;

            throw;
        }
        catch (InvalidOperationException exInvalidOperation)
        {
            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Cancelling reading in parallel due to exception: {exInvalidOperation}. Category {externalCancellationTokenCategory}.", "itgenpmr032", LoggingLevel.Failure,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            exInvalidOperation.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt);
            exInvalidOperation.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt);
            exInvalidOperation.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt);

            AddExternalCancellationTokenDataToException (owner, executionOptions, exInvalidOperation);

            exceptionRaised = exInvalidOperation;

            throw;
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Exception reading in parallel: {ex}. Category {externalCancellationTokenCategory}.", "itgenpmr033", LoggingLevel.Debug,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt);

            AddExternalCancellationTokenDataToException (owner, executionOptions, ex);

            exceptionRaised = ex;

            throw;
        }
        finally
        {
            if (items is not null)
            {
                if (items is IAsyncDisposable asyncDisposable)
                {
                    await asyncDisposable.DisposeAsync ()
                        .ConfigureAwait (false);
                }

                else if (items is IDisposable disposable)
                {
                    disposable.Dispose ();
                }
            }
        }
    }

    #region Reading on the consumer

    /// <summary>
    /// TryEnsureSufficientExecutionStack returns false when little stack is left, whatever the
    /// depth counter says.
    /// </summary>
    private static bool HasRoomToReadOnConsumer () =>
        readOnConsumerDepth < READ_ON_CONSUMER_DEPTH_MAX
     && RuntimeHelpers.TryEnsureSufficientExecutionStack ();

    /// <summary>
    /// Takes one source on the consumer, side by side of the consumer:
    /// instead of a thread of its own which iterates ahead of the buffer.
    /// </summary>
    private void StartReadOnConsumer (TSource source)
    {
        StatementFixedCostControl.CountSourceReadOnConsumer ();

        readOnConsumerSource = source;
        readOnConsumerExecutionOptions = executionOptions.Clone (owner, executionOptions, nameof (StartReadOnConsumer));
        readingOnConsumer = true;

        // Materialized rows are read straight from their list, unless disabled.
        readOnConsumerList = !StatementFixedCostControl.DisableMaterializedRows && source is IMaterializedRowSource<TResult> materializedSource ? materializedSource.MaterializedRows : null;
        readOnConsumerListIndex = 0;

        if (readOnConsumerList is not null)
        {
            StatementFixedCostControl.CountSourceReadFromList ();
        }

        sqlExecutionStep?.Gauges.RegisterPartitionStarted (owner, readOnConsumerExecutionOptions);
    }

    /// <summary>
    /// <see cref="IAsyncEnumerator{T}.MoveNextAsync"/> of one source taken on the consumer:
    /// the rows are read here, in the thread which asks for them.
    ///
    /// The put aside part of it is kept out of sight of the compiler, with the outcome as a
    /// tag, so that the fast part, which produces most of the rows, is taken without
    /// compiler generated machinery and without materializing a tuple for the bail outs:
    /// see the note with EndAskReadOnConsumer.
    /// </summary>
    private ValueTask<(bool More, TResult Row)> ReadOnConsumer ()
    {
        var outcome = AskReadOnConsumer (out ValueTask<bool> next, out Exception? failure);

        switch (outcome)
        {
            case ReadOnConsumerOutcome.Row:
                return ValueTask.FromResult (((bool More, TResult Row))(true, readOnConsumerEnumerator!.Current));
            default:
                return EndAskReadOnConsumer (outcome, next, failure);
        }
    }

    private async ValueTask<(bool More, TResult Row)> EndAskReadOnConsumer (
        ReadOnConsumerOutcome outcome,
        ValueTask<bool> next,
        Exception? failure)
    {
        if (failure is not null)
        {
            await FailReadOnConsumer (failure)
                .ConfigureAwait (false);

            return (false, default!);
        }

        // No move is in flight here, so null is passed. The Pending case passes the started move,
        // which the new reader awaits first.
        if (outcome is ReadOnConsumerOutcome.HandOver)
        {
            HandOverReadOnConsumer (null);

            return (false, default!);
        }

        if (outcome is ReadOnConsumerOutcome.Pending)
        {
            HandOverReadOnConsumer (next);

            return (false, default!);
        }

        // Cleared before disposal, so FailReadOnConsumer finds nothing left to dispose again when
        // this disposal throws.
        var enumerator = readOnConsumerEnumerator;

        readOnConsumerEnumerator = null;

        try
        {
            await enumerator!.DisposeAsync ()
                .ConfigureAwait (false);
        }
        catch (Exception ex)
        {
            await FailReadOnConsumer (ex)
                .ConfigureAwait (false);

            return (false, default!);
        }

        // Counts the source as a reader would. With a single source this sets allReadersDone.
        if (Interlocked.Increment (ref numberOfTasksComplete) == sources.Count)
        {
            allReadersDone = true;
        }

        await ReleaseReadOnConsumerItems ()
            .ConfigureAwait (false);

        EndReadOnConsumer ();

        return (false, default!);
    }

    private enum ReadOnConsumerOutcome
    {
        /// <summary>
        /// The row is in <see cref="IAsyncEnumerator{T}.Current"/>.
        /// </summary>
        Row,

        /// <summary>
        /// The source raised an exception, that is in the failure out.
        /// </summary>
        Failed,

        /// <summary>
        /// The source is nested too deeply, or too long in a row, it is handed over to a thread
        /// of its own.
        /// </summary>
        HandOver,

        /// <summary>
        /// Reading a row did not finish synchronously: the task in <c>next</c> goes on with it.
        /// </summary>
        Pending,

        /// <summary>
        /// The source ended.
        /// </summary>
        Completed,
    }

    /// <summary>
    /// The fast part of the move next of a source taken on the consumer: everything but a
    /// bail out is decided without a compiler generated iterator frame, with a plain value
    /// returned whether the row is there or not.
    ///
    /// The compiler puts in an iterator frame on a method like this at the latest when an
    /// await suspends it, and of the rows of a source only the first one suspends: every later
    /// await comes back on its completed fast path, the fifo rotation back to the consumer is
    /// then what the couple of nanoseconds a row are spend on. With a SqCl of Draritix it is
    /// the source which currently sets the pace of the whole Synergy statement.
    /// </summary>
    private ReadOnConsumerOutcome AskReadOnConsumer (out ValueTask<bool> next, out Exception? failure)
    {
        failure = null;
        next = default;

        // Two more views of the time, independent of the fifo above: the elapsed time of the
        // consumer, and the elapsed time of the source rows they fetch in side by side.
        //
        // The views are boolean arguments, not elapsed times returned: on a frame which does
        // not await anything an elapsed time costs thirty five per cent of the throughput,
        // a compare with zero under ten.
        var rows = readOnConsumerRows;
        // The mask works as a modulo only because READ_ON_CONSUMER_BLOCK_ROWS is a power of two.
        // With 1024, row 1090 gives 1090 & 1023 = 66, position 66 of its block, and it is not
        // sampled since only positions 0 to 63 are. A block size that is not a power of two would
        // break both the block position and the sampling.
        var rowInBlock = rows & (READ_ON_CONSUMER_BLOCK_ROWS - 1);
        var sampled = rowInBlock < READ_ON_CONSUMER_SAMPLED_ROWS;
        var sampledTimestamp = 0L;

        if (sampled)
        {
            sampledTimestamp = Stopwatch.GetTimestamp ();

            if (readOnConsumerHandedOutTimestamp != 0)
            {
                readOnConsumerConsumerTicks += sampledTimestamp - readOnConsumerHandedOutTimestamp;
                readOnConsumerConsumerRows++;
            }
        }

        // Handing over happens at the depth limit and also when the stack is nearly exhausted.
        var mustHandOver = !HasRoomToReadOnConsumer ();

        // Once the sampled rows of a block are done, the decision is remade by the side by side
        // argument: when both the source and the consumer take a material part of the time, the
        // source is handed over to a thread of its own.
        if (rowInBlock == READ_ON_CONSUMER_SAMPLED_ROWS && IsWorthReadingSideBySide () && rows >= READ_ON_CONSUMER_BLOCK_ROWS)
        {
            mustHandOver = true;
        }

        // Raised around creating the enumerator and the MoveNextAsync call. Sources that read on
        // the consumer themselves inside these calls see one more level.
        readOnConsumerDepth++;

        try
        {
            if (readOnConsumerEnumerator is null)
            {
                if (readOnConsumerList is { } list)
                {
                    // Dropping the list stops both list fast paths in MoveNextAsync and
                    // MoveNextCoreAsync. RestOfList goes on from the index already read, so no row
                    // repeats. An exhausted list also ends this way: its empty RestOfList
                    // completes, and the Completed path counts the source.
                    readOnConsumerList = null;
                    readOnConsumerItems = RestOfList (list, readOnConsumerListIndex);
                }
                else
                {
                    readOnConsumerItems = selector (readOnConsumerSource!);
                }

                // The token of the internal cancellation serves disposing the enumerator while
                // the source waits for the producer of a subquery of its own: that one must not
                // wait forever then, nothing is going to signal it.
                readOnConsumerEnumerator = readOnConsumerItems.GetAsyncEnumerator (internalCancellationToken);
            }

            if (!mustHandOver)
            {
                // The call is done right away, on the consumer, whether it finishes on the spot
                // or not: a row which is not finished yet is handed over with its source.
                next = readOnConsumerEnumerator.MoveNextAsync ();

                // Only a move that completed on the spot is timed. A pending one leaves the
                // statistics untouched.
                if (sampled && next.IsCompleted)
                {
                    readOnConsumerSourceTicks += Stopwatch.GetTimestamp () - sampledTimestamp;
                    readOnConsumerSourceRows++;
                }
            }
        }
        catch (Exception ex)
        {
            failure = ex;
        }
        finally
        {
            // Lowered in finally, so a throwing selector or MoveNextAsync leaves the depth
            // balanced for this thread.
            readOnConsumerDepth--;
        }

        if (failure is not null)
        {
            return ReadOnConsumerOutcome.Failed;
        }

        if (mustHandOver)
        {
            return ReadOnConsumerOutcome.HandOver;
        }

        if (!next.IsCompleted)
        {
            return ReadOnConsumerOutcome.Pending;
        }

        try
        {
            // Reading Result of the completed ValueTask rethrows a failure of the source. The
            // ValueTask is not used again afterwards.
            if (next.Result)
            {
                readOnConsumerRows++;
                // Stamped only when the next ask will be a sampled one. It is the same mask test
                // as at the top of AskReadOnConsumer, applied to the count already incremented.
                // Zero means the consumer time of this row is not counted. The time from here to
                // the next ask is the consumer's share.
                readOnConsumerHandedOutTimestamp = (readOnConsumerRows & (READ_ON_CONSUMER_BLOCK_ROWS - 1)) < READ_ON_CONSUMER_SAMPLED_ROWS
                    ? Stopwatch.GetTimestamp ()
                    : 0;

                return ReadOnConsumerOutcome.Row;
            }
        }
        catch (Exception ex)
        {
            failure = ex;
            return ReadOnConsumerOutcome.Failed;
        }

        return ReadOnConsumerOutcome.Completed;
    }

    /// <summary>
    /// The unread part of materialized rows kept in a list: read synchronously, available
    /// right away.
    /// </summary>
    private static async IAsyncEnumerable<TResult> RestOfList (IReadOnlyList<TResult> list, int start)
    {
        for (var i = start; i < list.Count; i++)
        {
            yield return list[i];
        }

        // Awaiting a completed task never suspends. Every move of this iterator therefore finishes
        // synchronously, and a list never yields Pending.
        await Task.CompletedTask
            .ConfigureAwait (false);
    }

    /// <summary>
    /// Reading side by side of the consumer frees a thread for its buffer:
    /// it is only worth it when the source and the consumer are both taking over a material part
    /// of the rows, a trickling source is cheaper taken in the thread which asked for them.
    ///
    /// The statistics get a boolean answer only: on a frame which neither awaits nor gets
    /// reflected on, not even an elapsed time costs a few per cent of the throughput of a
    /// SqCl of Draritix, a compare with zero under ten.
    /// </summary>
    private bool IsWorthReadingSideBySide ()
    {
        // Compares the average cost per row with READ_ON_CONSUMER_SIDE_BY_SIDE_NS without
        // dividing, and in double so the product cannot overflow a long. Ticks times 1e9 over
        // Frequency is nanoseconds: with a Frequency of 10,000,000, 64 source rows must take at
        // least 6,400 ticks, that is 100 ticks or 10 microseconds a row. Both the source and the
        // consumer must reach it, and zero sampled rows on either side means not worth it.
        var worthIt = readOnConsumerSourceRows > 0
            && readOnConsumerConsumerRows > 0
            && readOnConsumerSourceTicks * 1e9 >= (double) READ_ON_CONSUMER_SIDE_BY_SIDE_NS * Stopwatch.Frequency * readOnConsumerSourceRows
            && readOnConsumerConsumerTicks * 1e9 >= (double) READ_ON_CONSUMER_SIDE_BY_SIDE_NS * Stopwatch.Frequency * readOnConsumerConsumerRows;

        readOnConsumerSourceTicks = 0;
        readOnConsumerSourceRows = 0;
        readOnConsumerConsumerTicks = 0;
        readOnConsumerConsumerRows = 0;

        return worthIt;
    }

    /// <summary>
    /// Mirrors the catch handlers of ReadSource for the source read on the consumer, but returns
    /// instead of rethrowing. The failure reaches the consumer through exceptionRaised and the
    /// faulted task added below.
    /// </summary>
    private async Task FailReadOnConsumer (Exception ex)
    {
        var owner = this.owner;
        var executionOptions = readOnConsumerExecutionOptions ?? this.executionOptions;

        var enumerator = readOnConsumerEnumerator;
        readOnConsumerEnumerator = null;

        if (enumerator is not null)
        {
            try
            {
                await enumerator.DisposeAsync ()
                    .ConfigureAwait (false);
            }
            catch (Exception exOnEnumeratorDispose)
            {
                // A failure while disposing replaces the original failure in what is reported.
                ex = exOnEnumeratorDispose;
            }
        }

        var partitionCode = (readOnConsumerSource as PartitionData)?.PartitionCode;

        var identifierText = partitionCode == null
            ? $"PA #{enumeratorId:N0}"
            : $"PA #{enumeratorId:N0}.partition {partitionCode}";

        var sourcesCompletedReadingCnt = 0;
        var sourcesCnt = sources.Count;
        var itemAddCnt = readOnConsumerRows;

        if (internalCancellationToken.IsCancellationRequested)
        {
            var cause = enumeratingCancellationToken.IsCancellationRequested || externalCancellationToken.IsCancellationRequested
                ? "the run was stopped"
                : "the consumer stopped";

            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Reading ended since {cause}: {ex.GetType ().FullName}: {ex.Message}",
                "itgenpmr107", LoggingLevel.Debug,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt, cause});
        }
        else if (ex is ObjectDisposedException)
        {
            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Cancelling reading in parallel due to exception: {ex}. Category {externalCancellationTokenCategory}.", "itgenpmr031", LoggingLevel.Failure,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt);

            AddEnumeratingCancellationTokenDataToException (owner, executionOptions, ex);

            exceptionRaised = ex;
        }
        else if (ex is InvalidOperationException)
        {
            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Cancelling reading in parallel due to exception: {ex}. Category {externalCancellationTokenCategory}.", "itgenpmr032", LoggingLevel.Failure,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt);

            AddExternalCancellationTokenDataToException (owner, executionOptions, ex);

            exceptionRaised = ex;
        }
        else
        {
            DraritixTrace.WriteLine (owner, executionOptions, $"{identifierText}: Exception reading in parallel: {ex}. Category {externalCancellationTokenCategory}.", "itgenpmr033", LoggingLevel.Debug,
                partitionCode: partitionCode,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, sourcesCompletedReadingCnt, sourcesCnt, itemAddCnt});

            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-completed", sourcesCompletedReadingCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-sources", sourcesCnt);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-pararallel-select-many-items-added", itemAddCnt);

            AddExternalCancellationTokenDataToException (owner, executionOptions, ex);

            exceptionRaised = ex;
        }

        // The consumer takes its side of the producer, a failure half handled by it is not
        // raised a second time. The disposal cancels reading: its complaints stay silent.
        var taskException = internalCancellationToken.IsCancellationRequested
            ? null
            : ex;

        try
        {
            await ReleaseReadOnConsumerItems ()
                .ConfigureAwait (false);
        }
        catch (Exception exOnItemsDispose)
        {
            taskException = exOnItemsDispose;
        }

        if (taskException is not null)
        {
            // Stored as a faulted task among the producers, so the exception paths of
            // MoveNextCoreAsync and DisposeAsync find it like a reader's.
            producers.Add ((Task.FromException (taskException), readOnConsumerSource!));
        }

        EndReadOnConsumer ();
    }

    /// <summary>
    /// The field is cleared first, so a second release finds nothing.
    /// </summary>
    private async Task ReleaseReadOnConsumerItems ()
    {
        var items = readOnConsumerItems;

        readOnConsumerItems = null;

        if (items is IAsyncDisposable asyncDisposable)
        {
            await asyncDisposable.DisposeAsync ()
                .ConfigureAwait (false);
        }

        else if (items is IDisposable disposable)
        {
            disposable.Dispose ();
        }
    }

    private void EndReadOnConsumer ()
    {
        readingOnConsumer = false;

        if (!readOnConsumerEnded)
        {
            readOnConsumerEnded = true;

            // Success means no exception anywhere in this enumerator, not only in this source.
            sqlExecutionStep?.Gauges.RegisterPartitionEnded (owner, readOnConsumerExecutionOptions ?? executionOptions, exceptionRaised is null);
        }
    }

    /// <summary>
    /// Nobody asks for the rows of the source anymore: disposing of the enumerator cancels
    /// its token, which raises the rows of the source.
    /// </summary>
    private async Task EndReadOnConsumerAfterCancellation ()
    {
        // Called on disposal after the internal cancellation, so a disposal failing from that
        // cancellation is only logged. Any other exception flows into the task added to producers,
        // while the items are still released and the partition ended.
        var enumerator = readOnConsumerEnumerator;
        readOnConsumerEnumerator = null;

        try
        {
            try
            {
                if (enumerator is not null)
                {
                    await enumerator.DisposeAsync ()
                        .ConfigureAwait (false);
                }
            }
            catch (Exception exOnEnumeratorDispose) when (internalCancellationToken.IsCancellationRequested)
            {
                // Ended by the cancellation it raises itself.
                DraritixTrace.WriteLine (owner, readOnConsumerExecutionOptions ?? executionOptions, $"PA #{enumeratorId:N0}: Reading ended since the consumer stopped: {exOnEnumeratorDispose.GetType ().FullName}: {exOnEnumeratorDispose.Message}",
                    "itgenpmr107", LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, 0, sources.Count, readOnConsumerRows, "the consumer stopped"});
            }
            finally
            {
                await ReleaseReadOnConsumerItems ()
                    .ConfigureAwait (false);
            }
        }
        finally
        {
            EndReadOnConsumer ();
        }
    }

    /// <summary>
    /// The source takes part in the competition of the reading threads:
    /// it gets a reader of its own, and an unresolved next is carried over.
    ///
    /// Everything the source already took from the consumer stays taken: the continuation goes on
    /// exactly there.
    /// </summary>
    private void HandOverReadOnConsumer (ValueTask<bool>? pending)
    {
        StatementFixedCostControl.CountSourceHandedOver ();

        // With a pending next the continuation does it through the hand over.
        var continuation = new HandedOverSource (readOnConsumerEnumerator!, pending, readOnConsumerItems!);

        var source = readOnConsumerSource!;
        var executionOptionsForTask = readOnConsumerExecutionOptions;

        readOnConsumerEnumerator = null;
        readOnConsumerItems = null;
        // From here on, MoveNextCoreAsync reads the output cache, where the new reader puts the
        // rest of the rows.
        readingOnConsumer = false;

        // The end of the partition is registered by the reader it is handed over to.
        readOnConsumerEnded = true;

        var t = Task.Factory.StartNew (async () => await Read (owner, executionOptionsForTask!, source, continuation)
                    .ConfigureAwait (false), TaskCreationOptions.LongRunning)
            .Unwrap ();

        StatementFixedCostControl.CountReaderThreadStarted ();

        producers.Add ((t, source));
    }

    /// <summary>
    /// Where <see cref="Read"/> takes a source over after having taken part of it on the
    /// consumer already: the partially taken enumerator and the enumerable under it, the rest
    /// of the source come afterwards.
    /// </summary>
    private sealed class HandedOverSource: IAsyncEnumerable<TResult>, IAsyncEnumerator<TResult>
    {
        private readonly IAsyncEnumerator<TResult> enumerator;
        private readonly IAsyncEnumerable<TResult> items;
        private ValueTask<bool>? pending;
        private bool disposed;

        public HandedOverSource (IAsyncEnumerator<TResult> enumerator, ValueTask<bool>? pending, IAsyncEnumerable<TResult> items)
        {
            this.enumerator = enumerator;
            this.pending = pending;
            this.items = items;
        }

        public TResult Current => enumerator.Current;

        /// <summary>
        /// Returns itself and ignores the token. It can be enumerated once only, and cancellation
        /// reaches it only through the token given to the wrapped enumerator.
        /// </summary>
        public IAsyncEnumerator<TResult> GetAsyncEnumerator (CancellationToken cancellationToken = default) => this;

        public ValueTask<bool> MoveNextAsync ()
        {
            // The first move returns the call already started on the consumer, so the row in
            // flight is neither skipped nor asked for twice. Calling the enumerator again while
            // that call still runs would be a second concurrent move.
            if (pending is { } next)
            {
                pending = null;

                return next;
            }

            return enumerator.MoveNextAsync ();
        }

        public ValueTask DisposeAsync ()
        {
            // Idempotent: ReadSource disposes the continuation as its items, and Read disposes it
            // once more.
            if (disposed)
            {
                return default;
            }

            disposed = true;

            return new ValueTask (DisposeCoreAsync ());
        }

        /// <summary>
        /// The enumerator goes first, then the enumerable under it. The finally releases the
        /// enumerable even when disposing the enumerator throws.
        /// </summary>
        private async Task DisposeCoreAsync ()
        {
            try
            {
                // A pending task must finish before its machinery may go under.
                if (pending is { } next)
                {
                    pending = null;

                    try
                    {
                        // Any exception of the pending move is dropped here.
                        await next
                            .ConfigureAwait (false);
                    }
                    catch (Exception)
                    {
                        // The disposal is the reason the pending task lets go at all.
                    }
                }

                await enumerator.DisposeAsync ()
                    .ConfigureAwait (false);
            }
            finally
            {
                if (items is IAsyncDisposable asyncDisposable)
                {
                    await asyncDisposable.DisposeAsync ()
                        .ConfigureAwait (false);
                }

                else if (items is IDisposable disposable)
                {
                    disposable.Dispose ();
                }
            }
        }
    }
    #endregion Reading on the consumer

    /// <summary>
    /// For a reference type TResult a null row is refused as well, so sources must not yield null
    /// rows.
    /// </summary>
    public TResult Current
        => current == null
            ? throw new DraritixSystemException (owner, executionOptions, "itgenpmr034", "Current should not be used in the current state")
            : current;

    private TResult? current = default;
    private bool disposed;

    /// <summary>
    /// Blocks the calling thread for up to DISPOSE_WORKER_WAIT_TIMEOUT_MS, 5,000 ms, in
    /// Task.WaitAll, although it returns a ValueTask.
    /// </summary>
    public ValueTask DisposeAsync ()
    {
        if (disposed)
        {
            return ValueTask.CompletedTask;
        }

        // Set first: a second call returns at once, also when the first one threw.
        disposed = true;

        ProducerConsumerQueues.Unregister (openQueueId);

        // Flushes starvation still below the 20 ms threshold.
        RegisterStarved ();

        var dataDescription = exceptionRaised == null
            ? $"PA #{enumeratorId:N0}: Disposing without problems raised."
            : $"PA #{enumeratorId:N0}: Disposing. Exception raised: {exceptionRaised}.";
        DraritixTrace.WriteLine (owner, executionOptions, dataDescription, "itgenpmr067", LoggingLevel.Debug, tags: LoggingTags.Threading);

        // Cancelled before the read on the consumer is ended: EndReadOnConsumerAfterCancellation
        // tells its own disposal failures apart by this cancellation, and the readers stop on it.
        internalCancellationTokenSource.Cancel ();

        if (readingOnConsumer)
        {
            producers.Add ((EndReadOnConsumerAfterCancellation (), readOnConsumerSource!));
        }

        // A snapshot: a task added to producers after this point is neither waited for nor checked
        // here.
        var workers = producers
            .Select (_producer => _producer.Item1)
            .ToArray ();

        try
        {
            // WaitAll throws an AggregateException when all tasks end within the time and some
            // faulted or were cancelled. Either way, the exceptions are read from the tasks below.
            Task.WaitAll (workers, DISPOSE_WORKER_WAIT_TIMEOUT_MS);
        }
        catch (AggregateException)
        {
            // Exceptions of the workers are collected below.
        }

        // A reader which did not end yet must still let go its source:
        // waited for below, without waiting for a hung worker.
        var producerTasksRunning = workers
            .Where (_producerTask => !_producerTask.IsCompleted)
            .ToArray ();

        try
        {
            // Exceptions of workers, if any, are raised to the next statements.
            var producerExceptions = workers
                .Select (_producerTask => _producerTask.Exception)
                .WhereNotNull ()
                .ToArray ();

            if (producerExceptions.Length != 0)
            {
                var oneException = ErrorConstants.SimplifyAggregateExceptions (owner, executionOptions, producerExceptions);

                if (oneException == null)
                {
                    throw new DraritixSystemException (owner, executionOptions, "itgenpmr035", "No exception when simplifying aggregate exceptions.");
                }

                // If the consumer aborted, all exceptions coming from the producer
                // should be ignored. They might be due to the aborting itself.
                if (exceptionRaised != null)
                {
                    DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: Ignoring exceptions on disposal of parallel enumerator. Exceptions: {oneException}. Category {externalCancellationTokenCategory}.", "itgenpmr036", LoggingLevel.Debug);
                }
                else
                {
                    throw oneException;
                }
            }
            else
            {
                DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: No exception to raise on the producers on disposal of parallel enumerator. Category {externalCancellationTokenCategory}.", "itgenpmr074", LoggingLevel.Debug, tags: LoggingTags.Threading);
            }

            dataDescription = exceptionRaised == null
                ? $"PA #{enumeratorId:N0}: Disposing without problems raised."
                : $"PA #{enumeratorId:N0}: Disposing. Exception raised: {exceptionRaised}.";
            DraritixTrace.WriteLine (owner, executionOptions, dataDescription, "itgenpmr068", LoggingLevel.Debug, tags: LoggingTags.Threading);
        }
        finally
        {
            // The internal cancellation token source goes when its last reading thread is:
            // a reader left in a call which does not respond to a cancellation must still
            // be able to read its cancellation token.
            if (producerTasksRunning.Length == 0)
            {
                ReleaseInternalCancellationTokenSource ("itgenpmr085");
            }
            else
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"PA #{enumeratorId:N0}: {producerTasksRunning.Length:N0} readers still running {DISPOSE_WORKER_WAIT_TIMEOUT_MS:N0} ms after the cancellation; the cancellation token source is released when the last one ends.",
                    "itgenpmr109",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    propertyValues: new object[] {producerTasksRunning.Length});

                // Must not block the caller.
                _ = Task.WhenAll (producerTasksRunning)
                    .ContinueWith (
                        _whenAll => EndReadersRunningAfterDispose (producerTasksRunning),
                        CancellationToken.None,
                        TaskContinuationOptions.ExecuteSynchronously,
                        TaskScheduler.Default);
            }
        }

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Collects the exceptions of the readers which ended after the disposal of the enumerator:
    /// by then it may long be too late to raise them into a statement.
    /// </summary>
    private void EndReadersRunningAfterDispose (Task[] producerTasksRunning)
    {
        // Reading Exception marks the failures as observed, so they do not surface as unobserved
        // task exceptions.
        var exceptionsRaised = producerTasksRunning
            .Select (_producerTask => _producerTask.Exception)
            .WhereNotNull ()
            .ToArray ();

        if (exceptionsRaised.Length != 0)
        {
            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"PA #{enumeratorId:N0}: Ignoring exceptions of {exceptionsRaised.Length:N0} readers which ended after disposal. Exceptions: {ErrorConstants.SimplifyAggregateExceptions (owner, executionOptions, exceptionsRaised)}. Category {externalCancellationTokenCategory}.",
                "itgenpmr111",
                LoggingLevel.Debug,
                tags: LoggingTags.Threading,
                propertyValues: new object[] {exceptionsRaised.Length});
        }

        ReleaseInternalCancellationTokenSource ("itgenpmr113");
    }

    private void ReleaseInternalCancellationTokenSource (string messageCode)
    {
        try
        {
            internalCancellationTokenSource.Dispose ();
        }
        catch (Exception ex)
        {
            DraritixTrace.WriteLine (
                owner,
                executionOptions,
                $"PA #{enumeratorId:N0}: releasing the cancellation token source failed with: {ex}. Continue disposing.",
                messageCode,
                LoggingLevel.Debug,
                tags: LoggingTags.ExceptionHandlingTags);
        }
    }

    /// <summary>
    /// Two synchronous paths serve rows read on the consumer. Everything else goes to
    /// MoveNextCoreAsync, including the first row of a source without a list, whose enumerator does
    /// not exist yet.
    /// </summary>
    public ValueTask<bool> MoveNextAsync ()
    {
        // All rows are materialized and are answered from memory: no asynchronous state machine,
        // no reading, nothing to cancel or time out anywhere.
        if (readOnConsumerList is { } materializedList
            && readingOnConsumer
            && exceptionRaised is null
            && !enumeratingCancellationToken.IsCancellationRequested
            && !externalCancellationToken.IsCancellationRequested
            && !internalCancellationToken.IsCancellationRequested)
        {
            var materializedIndex = readOnConsumerListIndex;

            // An exhausted list falls through to MoveNextCoreAsync, which ends the source through
            // the enumerator path.
            if (materializedIndex < materializedList.Count)
            {
                readOnConsumerListIndex = materializedIndex + 1;
                readOnConsumerRows++;

                current = materializedList[materializedIndex];

                return new ValueTask<bool> (true);
            }
        }

        // Side by side of the consumer too: the fast part is taken without an asynchronous
        // state machine, the putting aside part is where the rows of a source are read anyway.
        if (readOnConsumerList is null
            && readingOnConsumer
            && readOnConsumerEnumerator is not null
            && exceptionRaised is null
            && !enumeratingCancellationToken.IsCancellationRequested
            && !externalCancellationToken.IsCancellationRequested
            && !internalCancellationToken.IsCancellationRequested)
        {
            // Nothing wrong so far:
            var r = AskReadOnConsumer (out var next, out var failure);

            if (r != ReadOnConsumerOutcome.Row)
            {
                return MoveNextAfterReadOnConsumerAsync (r, next, failure);
            }

            // The row is already taken from the source. If a cancellation arrived, it is dropped
            // and MoveNextCoreAsync raises the cancellation.
            if (!enumeratingCancellationToken.IsCancellationRequested && !externalCancellationToken.IsCancellationRequested)
            {
                current = readOnConsumerEnumerator.Current;

                return new ValueTask<bool> (true);
            }
        }

        return MoveNextCoreAsync ();
    }

    private async ValueTask<bool> MoveNextAfterReadOnConsumerAsync (ReadOnConsumerOutcome outcome, ValueTask<bool> next, Exception? failure)
    {
        await EndAskReadOnConsumer (outcome, next, failure)
            .ConfigureAwait (false);

        return await MoveNextCoreAsync ()
            .ConfigureAwait (false);
    }

    /// <summary>
    /// The pooling builder reuses state machine boxes, so the returned ValueTask must be awaited
    /// once only.
    /// </summary>
#if !NETFRAMEWORK
    [AsyncMethodBuilder (typeof (PoolingAsyncValueTaskMethodBuilder<>))]
#endif
    private async ValueTask<bool> MoveNextCoreAsync ()
    {
        // Runs on the first call only. With no sources it returns false and start stays true, so
        // later calls return false as well.
        if (start)
        {
            if (sourceQueue.Count == 0)
            {
                return false;
            }

            // One of the sources is taken on the consumer, side by side of it: reading side
            // by side of it frees a thread for the buffer rather than needing one.
            if (readSingleSourceOnConsumer && HasRoomToReadOnConsumer () && sourceQueue.TryDequeue (out var sourceOnConsumer))
            {
                StartReadOnConsumer (sourceOnConsumer);
            }

            // When the single source was taken on the consumer, the queue is now empty and no
            // thread starts. When there is no room on the consumer, that source goes to a thread
            // as usual.
            for (var i = 0; i < numberOfReaders; i++)
            {
                if (!sourceQueue.TryDequeue (out var sourceToStart))
                {
                    break;
                }

                var executionOptionsForTask = executionOptions.Clone (owner, executionOptions, nameof (MoveNextCoreAsync));

                var t = Task.Factory.StartNew (async () => await Read (owner, executionOptionsForTask, sourceToStart)
                            .ConfigureAwait (false), TaskCreationOptions.LongRunning)
                    .Unwrap ();

                StatementFixedCostControl.CountReaderThreadStarted ();

                producers.Add ((t, sourceToStart));
            }

            start = false;
        }

        // These are locals: the consumer's back-off restarts at 10 ms on every call, independent
        // of the readers' shared one.
        var numberOfConsecutiveNoData = 0;
        var msConsecutiveNoData = 0L;

        var timeoutMs = (long) READ_START_VALUE_TIMEOUT_MS;

        var cumulativeSleepMs = 0L;
        var prevCumulativeSleepMs = 0L;

        var dequeueCnt = 0L;

        while (true)
        {
            var signal = Volatile.Read (ref readerSignal);
            // An already completed signal is replaced by a new one.
            if (signal.Task.IsCompleted)
            {
                // Swaps only if nobody swapped already. A reader completing the old signal between
                // the read and the swap does nothing, which is why the signal is renewed before
                // the cache is checked below. A row enqueued before the swap is found by
                // TryDequeue, and a row enqueued after it completes the new signal.
                Interlocked.CompareExchange (ref readerSignal, NewReaderSignal (), signal);
                signal = Volatile.Read (ref readerSignal);
            }

            if (enumeratingCancellationToken.IsCancellationRequested)
            {
                var outException = new DraritixSqlException (
                    owner,
                    executionOptions,
                    "itgenpmr046",
                    TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                AddEnumeratingCancellationTokenDataToException (owner, executionOptions, outException);

                throw outException;
            }

            if (externalCancellationToken.IsCancellationRequested)
            {
                var outException = new DraritixSqlException (
                    owner,
                    executionOptions,
                    "itgenpmr038",
                    TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                AddExternalCancellationTokenDataToException (owner, executionOptions, outException);

                throw outException;
            }

            if (internalCancellationToken.IsCancellationRequested)
            {
                DraritixTrace.WriteLine (
                    owner,
                    executionOptions,
                    $"PA #{enumeratorId:N0}: Internal cancellation on reading data.",
                    "itgenpmr066",
                    LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, numberOfTasksComplete});

                return false;
            }

            if (exceptionRaised != null)
            {
                if (producers == null)
                {
                    throw new DraritixSystemException (owner, executionOptions, "itgenpmr080", "Missing producers list.");
                }

                DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: Detecting an error being raised. Exception: {exceptionRaised}. Category {externalCancellationTokenCategory}.", "itgenpmr075", LoggingLevel.Debug, tags: LoggingTags.Threading);

                #pragma warning disable ERP022
                // A cancellation from a reader becomes the user cancellation message only when an
                // outer token is set. Otherwise the reader exceptions are raised below.
                if (exceptionRaised is OperationCanceledException)
                {
                    if (enumeratingCancellationToken.IsCancellationRequested)
                    {
                        var outException = new DraritixSqlException (
                            owner,
                            executionOptions,
                            "itgenpmr045",
                            TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                        AddEnumeratingCancellationTokenDataToException (owner, executionOptions, outException);

                        throw outException;
                    }

                    if (externalCancellationToken.IsCancellationRequested)
                    {
                        var outException = new DraritixSqlException (
                            owner,
                            executionOptions,
                            "itgenpmr037",
                            TranslationsManual.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_pmr003_user_message"));

                        AddExternalCancellationTokenDataToException (owner, executionOptions, outException);

                        throw outException;
                    }
                }
                #pragma warning restore ERP022

                // The true reason for the source failure is readable after a fixed grace for the
                // readers which are already answering the cancellation.
                WaitForFailingReaders ();

                var allExceptions = producers
                    .Select (t => t.Item1.Exception)
                    .WhereNotNull ()
                    .ToArray ();

                var producerExceptions = allExceptions;

                var numberOfCompletedTasks = producers.Count (p => p.Item1.IsCompleted);

                if (producerExceptions.Length > 0)
                {
                    DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: Detected {producerExceptions.Length:N0} producers to be having an exception. {numberOfCompletedTasks:N0} producers completed of total {producers.Count:N0}. Category {externalCancellationTokenCategory}.", "itgenpmr076", LoggingLevel.Debug, tags: LoggingTags.Threading);

                    ErrorConstants.ThrowOneOrMoreExceptions (owner, executionOptions, producerExceptions);
                }
                else
                {
                    DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: No failed producers detected. {numberOfCompletedTasks:N0} producers completed of total {producers.Count:N0}. Category {externalCancellationTokenCategory}.", "itgenpmr077", LoggingLevel.Debug, tags: LoggingTags.Threading, propertyValues: numberOfCompletedTasks);

                    // With no faulted producer, the stored exception itself is raised.
                    throw exceptionRaised;
                }
            }

            // Reading on the consumer takes precedence over the output cache.
            if (readingOnConsumer)
            {
                if (readOnConsumerList is { } materializedList && readOnConsumerListIndex < materializedList.Count)
                {
                    current = materializedList[readOnConsumerListIndex];
                    readOnConsumerListIndex++;
                    readOnConsumerRows++;

                    return true;
                }

                var (more, row) = await ReadOnConsumer ()
                    .ConfigureAwait (false);

                if (!more)
                {
                    // The source ended, from here the threads of the readers take over again.
                    // else: cancelled or broke, the loop above raises it.
                    continue;
                }

                if (enumeratingCancellationToken.IsCancellationRequested)
                {
                    continue;
                }

                if (externalCancellationToken.IsCancellationRequested)
                {
                    continue;
                }

                current = row;

                return true;
            }

            if (outputCache.TryDequeue (out var item))
            {
                numberOfConsecutiveNoData = 0;
                msConsecutiveNoData = 0;

                dequeueCnt++;

                sqlExecutionStep?.Gauges.RegisterRowsBufferedChange (owner, executionOptions, -1);

                timeoutMs = READ_START_VALUE_TIMEOUT_MS;

                current = item;

                return true;
            }

            // Sure that we are done...
            if (Volatile.Read (ref allReadersDone))
            {
                if (!outputCache.IsEmpty)
                {
                    continue;
                }

                DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: Stop processing data: the producers have no more rows and all rows have been forwarded by the readers.", "itgenpmr078", LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    propertyValues: new object[] {numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, numberOfTasksComplete});

                RegisterStarved ();

                current = default;
                return false;
            }

            ++numberOfConsecutiveNoData;
            msConsecutiveNoData += timeoutMs;

            // Catches producer tasks that faulted without setting exceptionRaised, such as a
            // failure in Read after its source was read.
            var noDataProducerExceptions = producers
                .Select (t => t.Item1.Exception)
                .WhereNotNull ()
                .ToArray ();

            if (noDataProducerExceptions.Length != 0)
            {
                ErrorConstants.ThrowOneOrMoreExceptions (owner, executionOptions, noDataProducerExceptions);
            }

            if (SHOW_DEBUG_INFO)
            {
                DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: Delayed execution after full rotation by {timeoutMs:N0} ms. Now increase the delay.",
                    "itgenpmr039", LoggingLevel.Debug,
                    tags: LoggingTags.Threading,
                    propertyValues: new object[] {timeoutMs, numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, msConsecutiveNoData, numberOfConsecutiveNoData, dequeueCnt});
            }

            // Same back-off as the readers' but local: from 10 ms the first wait is 20 or 30 ms,
            // capped at maxTimeoutMs once the sum of nominal waits passes it.
            if (msConsecutiveNoData > maxTimeoutMs)
            {
                timeoutMs = maxTimeoutMs;
            }
            else
            {
                timeoutMs *= NextRandomTimeoutFactor ();
            }

            if (numberOfReaders > 1)
            {
                timeoutMs += timeoutMsRandom.Next (owner, executionOptions, timeoutMs / 4);
            }

            var msSleptOnNoData = await WaitForReaders (signal.Task, timeoutMs)
                .ConfigureAwait (false);

            prevCumulativeSleepMs = cumulativeSleepMs;
            cumulativeSleepMs += (long) msSleptOnNoData;

            // Logs once per 10,000 ms window crossed, when the running sum moves from the upper
            // half of one window into the lower half of the next. Example: from 9,800 to 10,200
            // ms, since 9,800 % 10,000 is above 5,000 and 200 is below it. A sum sitting on
            // exactly 5,000 before the step is not logged.
            if (cumulativeSleepMs % 10000 < 5000)
            {
                if (prevCumulativeSleepMs % 10000 > 5000)
                {
                    DraritixTrace.WriteLine (owner, executionOptions, $"PA #{enumeratorId:N0}: Cumulative spin-avoiding sleep of {timeoutMs:N0} ms on enumerable, cumulative sleep {cumulativeSleepMs:N0} ms.",
                        "itgenpmr040", LoggingLevel.Debug, tags: LoggingTags.Threading, propertyValues: new object[] {timeoutMs, cumulativeSleepMs, numberOfReaders, numberOfTasksComplete, numberOfConsecutiveBucketFull, msConsecutiveNoData, numberOfConsecutiveNoData, dequeueCnt, numberOfTasksComplete, sources.Count, producers.Count, sourceQueue.Count});
                }
            }
        }
    }

    /// <summary>
    /// Lazy wait on the consumer thread: spins shortly first, as some signals complete milliseconds after
    /// they are awaited, without asking a kernel object for it.
    /// </summary>
    /// <returns><c>true</c> when the signal was completed by spinning.</returns>
    /// <remarks>
    /// The spin is kept on its own frame on purpose.
    /// </remarks>
    private static bool SpinUntilCompleted (Task signal)
    {
        // No spinning on single core machines: the readers could not run meanwhile.
        if (Environment.ProcessorCount < 2)
        {
            return false;
        }

        // 0.05 ms is 50 microseconds: with a Frequency of 10,000,000, that is 500 ticks.
        var spinUntil = Stopwatch.GetTimestamp () + (long) (Stopwatch.Frequency * SPIN_BEFORE_WAIT_MS / 1000);

        while (!signal.IsCompleted)
        {
            if (Stopwatch.GetTimestamp () >= spinUntil)
            {
                return false;
            }

            Thread.SpinWait (20);
        }

        return true;
    }

    /// <summary>
    /// Readers which failed are cancelled by the cancellation which is blocking this enumerator:
    /// they are joined with a fixed, short grace, time to finish with their items and to let go
    /// their sources. The failure they report is then readable.
    ///
    /// Joined when the readers answer at all: a reader blocked on a long blocking acquire is
    /// raised when it responds. The grace is on the consumer thread of the affected connection
    /// only, the other connections go on.
    /// </summary>
    private void WaitForFailingReaders ()
    {
        var failingReaders = producers
            .Select (p => p.Item1)
            .Where (t => !t.IsCompleted)
            .ToArray ();

        if (failingReaders.Length == 0)
        {
            return;
        }

        try
        {
            // Blocks the consumer thread for up to FAILING_READERS_GRACE_MS, 50 ms.
            Task.WaitAll (failingReaders, FAILING_READERS_GRACE_MS);
        }
        catch (AggregateException)
        {
            // AggregateExceptions of the readers themselves are regarded elsewhere.
        }
    }

    /// <summary>
    /// Reports the idle time accumulated since the last row was ready.
    /// Called when enough idle time has accumulated, at the end of the enumeration and on the disposing of the enumerator,
    /// as the measurements do not pay themselves without asking kernel objects for every single wait.
    /// </summary>
    private void RegisterStarved ()
    {
        if (starvedMs > 0)
        {
            sqlExecutionStep?.RegisterSleepTime (owner, executionOptions, starvedTimeoutMs, starvedMs, "itgenpmr054", "parallel move to next row", null, null, starvedStartUtc, starvedEndUtc);

            starvedMs = 0;
            starvedTimeoutMs = 0;
        }
    }

    /// <summary>
    /// Time accumulated since the report of the starved situation.
    /// </summary>
    private double starvedMs;

    /// <summary>
    /// Nominal timeout matching the accumulated actual sleep time.
    /// </summary>
    private double starvedTimeoutMs;

    /// <summary>
    /// Utc start time since the last report of starvation.
    /// </summary>
    private DateTime starvedStartUtc;

    /// <summary>
    /// Utc current end time of the starvation.
    /// </summary>
    private DateTime starvedEndUtc;

    /// <summary>
    /// The single timeout task for the consumer, reused across waits until it has run off.
    /// </summary>
    private Task? consumerTimeout;

    /// <summary>
    /// Accumulated starvation worth registering, a registration per each of the no data events
    /// is not worth it on query plans with many scans.
    /// </summary>
    private const double STARVED_REGISTRATION_MS = 20;

    /// <summary>
    /// Waits for a signal of the readers, with a timeout in case the readers' data does not arrive.
    /// Returns the time slept, to account in the query plan.
    /// </summary>
    private async Task<double> WaitForReaders (Task signal, long timeoutMs)
    {
        if (signal.IsCompleted || SpinUntilCompleted (signal))
        {
            return 0; // Spinning is no execution, thus no registration either.
        }

        var startUtc = DateTime.UtcNow;

        // The timeout task is reused: only restarted when the previous one has run off.
        if (consumerTimeout is null || consumerTimeout.IsCompleted)
        {
            // A timeout still running from an earlier wait is kept even when timeoutMs differs
            // now, so this wait can end sooner than timeoutMs. At most one delay task is
            // outstanding.
            consumerTimeout = Task.Delay (TimeSpan.FromMilliseconds (timeoutMs));
        }

        await Task.WhenAny (signal, consumerTimeout)
            .ConfigureAwait (false);

        var endUtc = DateTime.UtcNow;
        var elapsedMilliseconds = (endUtc - startUtc).TotalMilliseconds;

        // A zero starvedMs marks the start of a new period, since RegisterStarved resets it.
        if (starvedMs == 0)
        {
            starvedStartUtc = startUtc;
        }

        starvedMs += elapsedMilliseconds;
        starvedTimeoutMs += timeoutMs;
        starvedEndUtc = endUtc;

        // Registered in chunks of at least 20 ms: waits of 8, 7 and 6 ms are registered together
        // after the third, as 21 ms.
        if (starvedMs >= STARVED_REGISTRATION_MS)
        {
            RegisterStarved ();
        }

        return elapsedMilliseconds;
    }

    private void AddExternalCancellationTokenDataToException (GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-external-cancellationtoken-category", externalCancellationTokenCategory);
        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-external-cancellationtoken-source", externalCancellationTokenSource);
    }

    private void AddEnumeratingCancellationTokenDataToException (GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-external-cancellationtoken-category", enumeratingCancellationTokenCategory);
        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-external-cancellationtoken-source", enumeratingCancellationTokenSource);
    }
}

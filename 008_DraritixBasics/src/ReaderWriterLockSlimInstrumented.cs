/*
 * Wraps a ReaderWriterLockSlim so that each enter and exit also records timestamps, counters and
 * wait durations, and keeps every live instance in a process-wide registry for diagnostics. The
 * constructor snapshots who created the lock and where: request, pool identity, GUI fields,
 * machine, process, session, table and SQL statement. It then registers the instance under its
 * Uid; Deregister removes it and GetSystemLocks lists what remains. Each enter method stamps a
 * start time, counts itself as waiting and blocks on the inner lock. A finally block then stops
 * the waiting count, stamps completion, records the caller as acquirer or timed-out party, and
 * folds the elapsed time into running sums behind the wait average and standard deviation.
 * GetLabel renders the whole state as one line of text, and callers must pair each successful
 * enter with the matching exit on the same thread, as the inner lock requires.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Draritix.Basics
{
    /// <summary>
    /// Multiple-reader, single-writer lock used to synchronize access to a resource. Acquiring and releasing the semaphore is instrumented.
    /// </summary>
    public class ReaderWriterLockSlimInstrumented : ISemaphoreInstrumented
    {
        /// <summary>
        /// Process-wide registry shared by every instance and keyed by Uid. Each constructor adds
        /// its instance and only Deregister removes it, so an instance that is never deregistered
        /// stays reachable through GetSystemLocks for the life of the process.
        /// </summary>
        private static ConcurrentDictionary<Guid, ReaderWriterLockSlimInstrumented> systemLockSemaphores = new();

        /// <summary>
        /// The real lock that does the blocking. All synchronization comes from it; the surrounding
        /// fields only observe calls made through this class's methods.
        /// </summary>
        private readonly ReaderWriterLockSlim rwsl;
        private readonly int maxCount;

        /// <summary>
        /// Number of threads currently inside an enter call. It is incremented with Interlocked
        /// before blocking and decremented in each enter's finally block, so it returns to its
        /// prior value whether the wait succeeds, times out or throws. Exposed as
        /// CurrentWaitingCount.
        /// </summary>
        private int waitCounter;
        private int activeTotal;
        private long activeSum;
        private long activeSumSquared;

        /// <summary>
        /// Running accumulators for wait durations: a count, a sum and a sum of squares of the
        /// milliseconds each enter call spent between its start and completion stamps. For example,
        /// waits of 10 and 30 ms leave count 2, sum 40 and sum of squares 1000, giving an average
        /// of 20 and a standard deviation of sqrt(1000/2 − 20²) = 10. The Max(0, …) in that formula
        /// keeps floating-point rounding from putting a negative under the root.
        /// </summary>
        private long waitDurationCount;
        private double waitDurationMillisecondsTotal;
        private double waitDurationMillisecondsSumSquared;
        /// <summary>
        /// Holds the timeout requested by a Try enter while that call waits. Untimed enters set it
        /// to null, and every enter sets it to null again in its finally block, so a non-null value
        /// means some timed call has set it and not yet reached its finally block.
        /// </summary>
        public double? LastWaitTimeoutMs { get; private set; }

        public DateTime DateRegisteredUtc { get; private set; }

        public DateTime DateLastOperationUtc { get; private set; }

        /// <summary>
        /// Set once, by the first Try enter that returns false, and never cleared afterwards;
        /// DateLastTimeoutUtc moves on with every later failure.
        /// </summary>
        public DateTime? DateFirstTimeoutUtc { get; private set; }

        public DateTime? DateLastTimeoutUtc { get; private set; }

        /// <summary>
        /// Filled by the first call to Acquired and not overwritten afterwards.
        /// </summary>
        public DateTime? DateFirstAcquisitionUtc { get; private set; }

        public DateTime? DateLastAcquisitionUtc { get; private set; }

        public DateTime? DateFirstReleaseUtc { get; private set; }

        public DateTime? DateLastReleaseUtc { get; private set; }

        /// <summary>
        /// Written by each exit method with the same value as DateLastReleaseUtc, so the two match
        /// once any exit has run.
        /// </summary>
        public DateTime? DateLastFullReleaseUtc { get; private set; }

        /// <summary>
        /// Updated with Interlocked. Acquisitions count when the inner enter returns true or
        /// returns normally, releases only when the inner exit returns without throwing, and
        /// timeouts when a Try enter ends with a false result.
        /// </summary>
        private long acquisitionCounter;
        private long releaseCounter;
        private long timeoutCounter;

        /// <summary>
        /// Snapshot taken from ExecutionOptions at construction. The LastAcquisition and
        /// LastTimeout variants below are instead overwritten on every acquisition or timeout,
        /// describing the most recent caller rather than the creator.
        /// </summary>
        public string BillingId { get; private set; }

        public string BillingIdLastAcquisition { get; private set; }

        public string BillingIdLastTimeout { get; private set; }

        /// <summary>
        /// Generated once per instance and used as the registry key, so Deregister removes exactly
        /// this instance.
        /// </summary>
        public Guid Uid { get; } = Guid.NewGuid();

        public string SemaphoreStyle { get; private set; }

        /// <summary>
        /// Get-only and assigned once in the constructor; null when no ExecutionOptions were
        /// supplied.
        /// </summary>
        public string PoolIdentityId { get; }

        public string PoolIdentityIdLastAcquisition { get; private set; }

        public string PoolIdentityIdLastTimeout { get; private set; }

        public string GuiMachine { get; private set; }

        public uint? ProcessId { get; private set; }

        public string SessionId { get; private set; }

        public string ProviderName { get; private set; }

        public string DataContainerId { get; private set; }

        public string PartitionCode { get; private set; }

        public string SqlStatement { get; private set; }

        public long? SqlExecutionStepId { get; private set; }

        public string TableName { get; private set; }

        public string CallingProviderAlias { get; private set; }

        public string RequestId { get; private set; }

        public string TraceId { get; private set; }

        public string RequestIdLastAcquisition { get; private set; }

        public string RequestIdLastTimeout { get; private set; }

        public string GuiUser { get; private set; }

        public string GuiOsUser { get; private set; }

        public string GuiModuleName { get; private set; }

        public string GuiModuleVersion { get; private set; }

        public string GuiAction { get; private set; }

        public IPAddress GuiExternalIpV6Address { get; private set; }

        public IPAddress GuiExternalIpV6AddressLastAcquisition { get; private set; }

        public IPAddress GuiExternalIpV6AddressLastTimeout { get; private set; }

        public ushort? GuiExternalIpV6Port { get; private set; }

        public ushort? GuiExternalIpV6PortLastAcquisition { get; private set; }

        public ushort? GuiExternalIpV6PortLastTimeout { get; private set; }

        public string Context { get; private set; }

        public string CategoryCode { get; private set; }

        /// <summary>
        /// Code of the most recent step taken by an enter or exit method on this instance. Each of
        /// those methods writes one code before touching the inner lock and another afterwards, so
        /// a label still showing the first code of such a pair means a call has started but not yet
        /// returned.
        /// </summary>
        public string LastOperationCategoryCode { get; private set; }

        public string LastAcquisitionCategoryCode { get; private set; }

        public string LastReleaseCategoryCode { get; private set; }

        public string LastFullReleaseCategoryCode { get; private set; }

        public string LastTimeoutCategoryCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the Draritix.Basics.ReaderWriterLockSlimInstrumented
        /// class that has default properties and a default maximum number of concurrent threads
        /// allowed to enter the lock for reading.
        /// </summary>
        public ReaderWriterLockSlimInstrumented(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string semaphoreStyle,
            LockRecursionPolicy recursionPolicy,
            string context,
            string categoryCode,
            string providerName,
            string dataContainerId,
            string dataContainerAlias,
            string partitionCode,
            string tableName,
            string sqlStatement)
            : this(
                owner,
                executionOptions, 
                sqlExecutionStep,
                semaphoreStyle,
                recursionPolicy,
                int.MaxValue,
                context,
                categoryCode,
                providerName,
                dataContainerId,
                dataContainerAlias,
                partitionCode,
                tableName,
                sqlStatement)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Draritix.Basics.ReaderWriterLockSlimInstrumented
        /// class that has default properties and a specified maximum number of concurrent threads
        /// allowed to enter the lock for reading.
        /// </summary>
        public ReaderWriterLockSlimInstrumented(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                string semaphoreStyle,
                LockRecursionPolicy recursionPolicy,
                int maxCount,
                string context,
                string categoryCode,
                string providerName,
                string dataContainerId,
                string dataContainerAlias,
                string partitionCode,
                string tableName,
                string sqlStatement)
        {
            // Body shared by both constructors; the shorter one passes int.MaxValue as maxCount.
            // Only owner must be non-null here, because its SessionId is read directly.
            // executionOptions and sqlExecutionStep are read with null-conditional access and
            // leave their fields null when absent.
            this.SemaphoreStyle = semaphoreStyle;

            // The recursion policy decides whether the same thread may re-enter. With NoRecursion,
            // a second enter on the same thread throws LockRecursionException instead of blocking.
            rwsl = new ReaderWriterLockSlim(recursionPolicy);

            // Stored for reference only. The underlying
            // ReaderWriterLockSlim does not receive this value, so it does not cap how many
            // readers may enter.
            this.maxCount = maxCount;

            // Wait statistics start at zero, so WaitAverageDurationMs and
            // WaitStandardDeviationDurationMs report 0 until the first enter call finishes.
            this.waitCounter = 0;
            this.waitDurationCount = 0;
            this.waitDurationMillisecondsTotal = 0;
            this.waitDurationMillisecondsSumSquared = 0;

            this.CategoryCode = categoryCode;

            // One timestamp is reused so the registration time and the initial last-operation time
            // are identical.
            var now = DateTime.UtcNow;

            Context = context;
            DateRegisteredUtc = now;

            DateLastOperationUtc = now;
            // Construction gets its own code, so a label still showing it means no enter or exit
            // has run yet.
            LastOperationCategoryCode = "itgenrwd001";

            // Acquisition, release and timeout stamps start null. Acquired, Timeout and the exit
            // methods fill them, and GetLabel prints nothing after the labels of those still null.
            DateFirstAcquisitionUtc = null;
            DateLastAcquisitionUtc = null;
            LastAcquisitionCategoryCode = null;

            DateFirstReleaseUtc = null;
            DateLastReleaseUtc = null;
            LastReleaseCategoryCode = null;

            DateLastFullReleaseUtc = null;
            LastFullReleaseCategoryCode = null;

            DateFirstTimeoutUtc = null;
            DateLastTimeoutUtc = null;
            LastTimeoutCategoryCode = null;

            this.acquisitionCounter = 0;
            this.releaseCounter = 0;
            this.timeoutCounter = 0;

            this.PoolIdentityId = executionOptions?.PoolIdentityId;

            this.RequestId = executionOptions?.RequestId;
            // Captured from the current trace activity when the lock is created and not refreshed
            // by later calls.
            this.TraceId = TraceActivity.GetTraceId();
            // An explicit non-empty alias wins over the options; for example, an alias of "A"
            // gives "A", while an empty or null alias falls back to
            // executionOptions.CallingProviderAlias, or to null when there are no options.
            this.CallingProviderAlias = !string.IsNullOrEmpty(dataContainerAlias)
                                            ? dataContainerAlias
                                            : executionOptions?.CallingProviderAlias;

            this.BillingId = executionOptions?.BillingId;
            this.GuiAction = executionOptions?.GuiAction;
            this.GuiOsUser = executionOptions?.GuiOsUser;
            this.GuiExternalIpV6Address = executionOptions?.GuiExternalIpV6Address;
            this.GuiExternalIpV6Port = executionOptions?.GuiExternalIpV6Port;
            this.GuiUser = executionOptions?.GuiUser;

            this.GuiModuleName = executionOptions?.GuiModuleName;
            this.GuiModuleVersion = executionOptions?.GuiModuleVersion;

            // Machine and process describe where the lock was created. The machine name comes from
            // DeviceInfoUtility rather than from ExecutionOptions like the other GUI fields.
            this.GuiMachine = DeviceInfoUtility.MachineNameFull;
            this.ProcessId = BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);
            this.SessionId = owner.SessionId;

            this.ProviderName = providerName;
            this.DataContainerId = dataContainerId;

            this.PartitionCode = partitionCode;

            this.TableName = tableName;
            this.SqlStatement = sqlStatement;

            // The last-timeout and last-acquisition snapshots stay null until Timeout or Acquired
            // first runs.
            this.RequestIdLastTimeout = null;
            this.PoolIdentityIdLastTimeout = null;
            this.GuiExternalIpV6AddressLastTimeout = null;
            this.GuiExternalIpV6PortLastTimeout = null;
            this.BillingIdLastTimeout = null;

            this.RequestIdLastAcquisition = null;
            this.PoolIdentityIdLastAcquisition = null;
            this.GuiExternalIpV6AddressLastAcquisition = null;
            this.GuiExternalIpV6PortLastAcquisition = null;
            this.BillingIdLastAcquisition = null;

            this.SqlExecutionStepId = sqlExecutionStep?.Id;

            // Registration is the final step, so every field above is assigned before the instance
            // can appear in GetSystemLocks.
            EuAddToSystemSemaphoreList(owner, executionOptions, this);
        }

        /// <summary>
        /// Adds an instance to the shared registry. An ObjectDisposedException raised during the
        /// add is not rethrown. Instead it is handed to DraritixTrace.CompleteExecutionOptionData
        /// with a handler ID taken from the exception, so construction still finishes; other
        /// exceptions propagate out of the constructor.
        /// </summary>
        private static void EuAddToSystemSemaphoreList(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ReaderWriterLockSlimInstrumented rwlsi)
        {
            try
            {
                systemLockSemaphores.AddOrKeep(owner, executionOptions, rwlsi.Uid, rwlsi);
            }
            catch (ObjectDisposedException e)
            {
                DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, e.GetNoExecutionOptionsHandlerId(), false);
            }
        }

        /// <summary>
        /// Records when, and for whom, a lock was granted. It is called from the enter methods'
        /// finally blocks with the completion stamp as dateAcquiredUtc; the Try variants call it
        /// only when the lock was obtained. The first-acquisition date is kept once. The
        /// last-acquisition date, code and caller fields are overwritten every time and become null
        /// when executionOptions is null.
        /// </summary>
        private void Acquired(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime dateAcquiredUtc)
        {
            if (!DateFirstAcquisitionUtc.HasValue)
            {
                DateFirstAcquisitionUtc = dateAcquiredUtc;
            }

            DateLastAcquisitionUtc = dateAcquiredUtc;
            LastAcquisitionCategoryCode = "itgenrwd024";

            RequestIdLastAcquisition = executionOptions?.RequestId;
            PoolIdentityIdLastAcquisition = executionOptions?.PoolIdentityId;
            GuiExternalIpV6AddressLastAcquisition = executionOptions?.GuiExternalIpV6Address;
            GuiExternalIpV6PortLastAcquisition = executionOptions?.GuiExternalIpV6Port;
            BillingIdLastAcquisition = executionOptions?.BillingId;
        }

        /// <summary>
        /// Counterpart of Acquired for a Try enter whose result is false. It keeps the first
        /// timeout date once and overwrites the last-timeout date, code and caller fields every
        /// time.
        /// </summary>
        private void Timeout(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime dateTimeoutUtc)
        {
            if (!DateFirstTimeoutUtc.HasValue)
            {
                DateFirstTimeoutUtc = dateTimeoutUtc;
            }

            DateLastTimeoutUtc = dateTimeoutUtc;
            LastTimeoutCategoryCode = "itgenrwd025";

            RequestIdLastTimeout = executionOptions?.RequestId;
            PoolIdentityIdLastTimeout = executionOptions?.PoolIdentityId;
            GuiExternalIpV6AddressLastTimeout = executionOptions?.GuiExternalIpV6Address;
            GuiExternalIpV6PortLastTimeout = executionOptions?.GuiExternalIpV6Port;
            BillingIdLastTimeout = executionOptions?.BillingId;
        }

        /// <summary>
        /// Blocks without a timeout until the read lock is held. The start stamp and code are
        /// written before blocking. The finally block then lowers the waiting count, writes the
        /// completion stamp, calls Acquired and adds the elapsed time to the wait statistics.
        /// </summary>
        public void EnterReadLock(GlobalState owner, ExecutionOptions executionOptions)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd002";

            try
            {
                // Counted as waiting before the blocking call, so CurrentWaitingCount includes
                // this thread while it is parked in the inner lock.
                Interlocked.Increment(ref waitCounter);

                activeTotal++;
                activeSum++;
                activeSumSquared++;

                LastWaitTimeoutMs = null;

                // May block indefinitely. An exception here, such as a recursion error, skips the
                // acquisition count below but still runs the finally block.
                rwsl.EnterReadLock();

                // Reached only when the inner enter returns, so acquisitionCounter counts actual
                // grants.
                Interlocked.Increment(ref acquisitionCounter);
            }
            finally
            {
                // Runs on every exit path, so a failed wait cannot leave CurrentWaitingCount
                // raised.
                Interlocked.Decrement(ref waitCounter);

                var completeChecking = DateTime.UtcNow;

                LastWaitTimeoutMs = null;

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd003";

                Acquired(owner, executionOptions, completeChecking);

                // The elapsed time covers the whole call, bookkeeping included, not just the
                // blocking. For example, a start at 0 ms and a completion at 250 ms add 250 to the
                // total and 62500 to the sum of squares.
                var durationOfWaitMs = (completeChecking - startChecking).TotalMilliseconds;

                // Each finished enter call adds one sample, including a call whose inner enter
                // threw.
                Interlocked.Increment(ref waitDurationCount);
                waitDurationMillisecondsTotal += durationOfWaitMs;
                waitDurationMillisecondsSumSquared += durationOfWaitMs * durationOfWaitMs;
            }
        }

        /// <summary>
        /// Releases one read hold. releaseCounter counts only exits where the inner call returned.
        /// The release stamps in the finally block are written even if ExitReadLock throws, for
        /// example when this thread holds no read lock.
        /// </summary>
        public void ExitReadLock(GlobalState owner, ExecutionOptions executionOptions)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd004";

            try
            {
                rwsl.ExitReadLock();

                Interlocked.Increment(ref releaseCounter);
            }
            finally
            {
                var completeChecking = DateTime.UtcNow;

                DateLastReleaseUtc = completeChecking;
                LastReleaseCategoryCode = "itgenrwd019";
                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd005";

                // Only the first release fills DateFirstReleaseUtc; later ones leave it unchanged.
                DateFirstReleaseUtc ??= DateLastReleaseUtc;

                DateLastFullReleaseUtc = DateLastReleaseUtc;
                LastFullReleaseCategoryCode = "itgenrwd018";
            }
        }

        /// <summary>
        /// Same sequence as EnterReadLock, but waits for exclusive access, which the inner lock
        /// grants once no other thread holds a read or write lock.
        /// </summary>
        public void EnterWriteLock(GlobalState owner, ExecutionOptions executionOptions)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd006";

            try
            {
                Interlocked.Increment(ref waitCounter);

                activeTotal++;
                activeSum++;
                activeSumSquared++;

                LastWaitTimeoutMs = null;

                // If the same thread already holds a read lock, this throws LockRecursionException
                // rather than blocking forever.
                rwsl.EnterWriteLock();

                Interlocked.Increment(ref acquisitionCounter);
            }
            finally
            {
                Interlocked.Decrement(ref waitCounter);

                var completeChecking = DateTime.UtcNow;

                LastWaitTimeoutMs = null;

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd007";

                Acquired(owner, executionOptions, completeChecking);

                var durationOfWaitMs = (completeChecking - startChecking).TotalMilliseconds;

                Interlocked.Increment(ref waitDurationCount);
                waitDurationMillisecondsTotal += durationOfWaitMs;
                waitDurationMillisecondsSumSquared += durationOfWaitMs * durationOfWaitMs;
            }
        }

        /// <summary>
        /// Releases the write hold with the same bookkeeping as ExitReadLock. The inner call throws
        /// if the calling thread does not hold the write lock.
        /// </summary>
        public void ExitWriteLock(GlobalState owner, ExecutionOptions executionOptions)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd008";

            try
            {
                rwsl.ExitWriteLock();

                Interlocked.Increment(ref releaseCounter);
            }
            finally
            {
                var completeChecking = DateTime.UtcNow;

                DateLastReleaseUtc = completeChecking;
                LastReleaseCategoryCode = "itgenrwd021";

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd009";

                DateFirstReleaseUtc ??= DateLastReleaseUtc;

                DateLastFullReleaseUtc = DateLastReleaseUtc;
                LastFullReleaseCategoryCode = "itgenrwd020";
            }
        }

        /// <summary>
        /// Releases a hold obtained from a successful TryEnterUpgradeableReadLock; this class has
        /// no untimed upgradeable enter, so those overloads are its only pair.
        /// </summary>
        public void ExitUpgradeableReadLock(
                GlobalState owner,
                ExecutionOptions executionOptions)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd010";

            try
            {
               rwsl.ExitUpgradeableReadLock();

                Interlocked.Increment(ref releaseCounter);
            }
            finally
            {
                var completeChecking = DateTime.UtcNow;

                DateLastReleaseUtc = completeChecking;
                LastReleaseCategoryCode = "itgenrwd022";

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd011";

                DateFirstReleaseUtc ??= DateLastReleaseUtc;

                DateLastFullReleaseUtc = DateLastReleaseUtc;
                LastFullReleaseCategoryCode = "itgenrwd023";
            }
        }

        /// <summary>
        /// Timed attempt at the upgradeable read lock, which lets a thread read and later enter the
        /// write lock without releasing first. Unlike the untimed enters, the result decides
        /// whether the finally block counts an acquisition through Acquired or a timeout through
        /// Timeout. Both paths add the elapsed wait to the statistics.
        /// </summary>
        public bool TryEnterUpgradeableReadLock(
                GlobalState owner,
                ExecutionOptions executionOptions,
                TimeSpan timeSpan)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd012";

            // Starts false, so if the inner call throws, the finally block takes the timeout
            // branch and records the exception as a timeout before it propagates.
            bool result = false;

            try
            {
                Interlocked.Increment(ref waitCounter);

                activeTotal++;
                activeSum++;
                activeSumSquared++;

                // For example, a 500 ms TimeSpan shows 500 in LastWaitTimeoutMs until the finally
                // block clears it.
                LastWaitTimeoutMs = timeSpan.TotalMilliseconds;

                // A zero TimeSpan makes a single non-blocking try, and the inner lock treats −1 ms
                // as an infinite wait.
                result = rwsl.TryEnterUpgradeableReadLock(timeSpan);
            }
            finally
            {
                Interlocked.Decrement(ref waitCounter);

                var completeChecking = DateTime.UtcNow;

                LastWaitTimeoutMs = null;

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd013";

                // Only this branch raises acquisitionCounter, and only in this case does the
                // caller owe a matching ExitUpgradeableReadLock.
                if (result)
                {
                    Interlocked.Increment(ref acquisitionCounter);

                    Acquired(owner, executionOptions, completeChecking);
                }
                else
                {
                    Interlocked.Increment(ref timeoutCounter);

                    Timeout(owner, executionOptions, completeChecking);
                }

                var durationOfWaitMs = (completeChecking - startChecking).TotalMilliseconds;

                Interlocked.Increment(ref waitDurationCount);
                waitDurationMillisecondsTotal += durationOfWaitMs;
                waitDurationMillisecondsSumSquared += durationOfWaitMs * durationOfWaitMs;
            }

            return result;
        }

        /// <summary>
        /// Same as the TimeSpan overload, except the timeout arrives as a double and
        /// LastWaitTimeoutMs shows it exactly as given.
        /// </summary>
        public bool TryEnterUpgradeableReadLock(
                GlobalState owner,
                ExecutionOptions executionOptions,
                double millisecondsTimeout)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd014";

            bool result = false;

            try
            {
                Interlocked.Increment(ref waitCounter);

                activeTotal++;
                activeSum++;
                activeSumSquared++;

                LastWaitTimeoutMs = millisecondsTimeout;

                // The cast truncates toward zero, so 2.9 waits 2 ms and 0.5 becomes 0, a single
                // non-blocking try. −1 waits without limit. Values below −1 are rejected by the
                // inner lock with ArgumentOutOfRangeException, which the finally block records as
                // a timeout.
                result = rwsl.TryEnterUpgradeableReadLock((int)millisecondsTimeout);
            }
            finally
            {
                Interlocked.Decrement(ref waitCounter);

                var completeChecking = DateTime.UtcNow;

                LastWaitTimeoutMs = null;

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd015";

                if (result)
                {
                    Interlocked.Increment(ref acquisitionCounter);

                    Acquired(owner, executionOptions, completeChecking);
                }
                else
                {
                    Interlocked.Increment(ref timeoutCounter);

                    Timeout(owner, executionOptions, completeChecking);
                }

                var durationOfWaitMs = (completeChecking - startChecking).TotalMilliseconds;

                Interlocked.Increment(ref waitDurationCount);
                waitDurationMillisecondsTotal += durationOfWaitMs;
                waitDurationMillisecondsSumSquared += durationOfWaitMs * durationOfWaitMs;
            }

            return result;
        }

        /// <summary>
        /// Timed version of EnterWriteLock with the same acquisition-or-timeout split as the Try
        /// upgradeable methods. A false result means the write lock was not obtained and must not
        /// be exited.
        /// </summary>
        public bool TryEnterWriteLock(
                GlobalState owner,
                ExecutionOptions executionOptions,
                double millisecondsTimeout)
        {
            var startChecking = DateTime.UtcNow;

            DateLastOperationUtc = startChecking;
            LastOperationCategoryCode = "itgenrwd016";

            bool result = false;

            try
            {
                Interlocked.Increment(ref waitCounter);

                activeTotal++;
                activeSum++;
                activeSumSquared++;

                LastWaitTimeoutMs = millisecondsTimeout;

                // Same truncating cast as in the double overload of TryEnterUpgradeableReadLock.
                result = rwsl.TryEnterWriteLock((int)millisecondsTimeout);
            }
            finally
            {
                Interlocked.Decrement(ref waitCounter);

                var completeChecking = DateTime.UtcNow;

                LastWaitTimeoutMs = null;

                DateLastOperationUtc = completeChecking;
                LastOperationCategoryCode = "itgenrwd017";

                if (result)
                {
                    Interlocked.Increment(ref acquisitionCounter);

                    Acquired(owner, executionOptions, completeChecking);
                }
                else
                {
                    Interlocked.Increment(ref timeoutCounter);

                    Timeout(owner, executionOptions, completeChecking);
                }

                var durationOfWaitMs = (completeChecking - startChecking).TotalMilliseconds;

                Interlocked.Increment(ref waitDurationCount);
                waitDurationMillisecondsTotal += durationOfWaitMs;
                waitDurationMillisecondsSumSquared += durationOfWaitMs * durationOfWaitMs;
            }

            return result;
        }
        
        /// <summary>
        /// Pass-through views of the inner lock's recursion counts, which describe the calling
        /// thread only, not the lock as a whole.
        /// </summary>
        public int RecursiveUpgradeCount => rwsl.RecursiveUpgradeCount;

        public int RecursiveWriteCount => rwsl.RecursiveWriteCount;

        /// <inheritdoc cref="ISemaphoreInstrumented.AcquisitionCounter"/>
        public long AcquisitionCounter => acquisitionCounter;

        /// <inheritdoc cref="ISemaphoreInstrumented.ReleaseCounter"/>
        public long ReleaseCounter => releaseCounter;

        /// <inheritdoc cref="ISemaphoreInstrumented.TimeoutCounter"/>
        public long TimeoutCounter => timeoutCounter;

        /// <inheritdoc cref="ISemaphoreInstrumented.CurrentUsedReadCount"/>
        public int CurrentUsedReadCount => rwsl.CurrentReadCount;

        /// <summary>
        /// Gets a value that indicates the current number of times that any thread has entered the lock in read mode.
        /// </summary>
        public int CurrentReadCount => rwsl.CurrentReadCount;

        /// <inheritdoc cref="ISemaphoreInstrumented.CurrentWaitingCount"/>
        public int CurrentWaitingCount => waitCounter;

        /// <inheritdoc cref="ISemaphoreInstrumented.WaitsCompletedCount"/>
        public long WaitsCompletedCount => waitDurationCount;

        /// <inheritdoc cref="ISemaphoreInstrumented.WaitAverageDurationMs"/>
        public double WaitAverageDurationMs => waitDurationCount == 0 ? 0 : (waitDurationMillisecondsTotal / waitDurationCount);

        /// <inheritdoc cref="ISemaphoreInstrumented.WaitStandardDeviationDurationMs"/>
        public double WaitStandardDeviationDurationMs => waitDurationCount == 0 ? 0 : Math.Sqrt(Math.Max(0, (waitDurationMillisecondsSumSquared / waitDurationCount) - (WaitAverageDurationMs * WaitAverageDurationMs)));

        public decimal ActiveAverage => activeTotal == 0 ? decimal.Zero : activeSum / activeTotal;

        public decimal ActiveStandardDeviation => activeTotal == 0 ? decimal.Zero : activeSumSquared / activeTotal;

        /// <inheritdoc cref="ISemaphoreInstrumented.UsedReadCount"/>
        public int UsedReadCount => rwsl.CurrentReadCount;

        /// <summary>
        /// Returns an empty sequence on every call, whatever arguments are passed.
        /// </summary>
        public IEnumerable<SemaphoreSlimInstrumentedAction> GetLastActions(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return Array.Empty<SemaphoreSlimInstrumentedAction>();
        }

        /// <summary>
        /// Lists the instances currently registered across the process. owner and executionOptions
        /// do not filter the result.
        /// </summary>
        public static IEnumerable<ReaderWriterLockSlimInstrumented> GetSystemLocks(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return systemLockSemaphores.Values;
        }

        /// <summary>
        /// Removes this instance from the shared registry by Uid. A repeated call finds nothing and
        /// does nothing, and the inner lock stays usable afterwards.
        /// </summary>
        public void Deregister(GlobalState owner, ExecutionOptions executionOptions)
        {
            systemLockSemaphores.TryRemove(Uid, out _);
        }

        /// <summary>
        /// Builds one comma-separated diagnostic line from the current state. Values are read
        /// without taking any lock, so fields changed by concurrent callers may come from different
        /// moments.
        /// </summary>
        public string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            // 512 is only the initial capacity; the builder grows as needed, for example for a
            // long SQL statement.
            StringBuilder str = new StringBuilder(512);

            str.Append(SemaphoreStyle);

            str.Append(", UID: ");
            str.Append(Uid);

            str.Append(", context: ");
            str.Append(Context);

            str.Append(", registered (UTC): ");
            // DateTime values are formatted with the current culture's default format.
            str.Append(DateRegisteredUtc);

            str.Append(", last operation: ");
            str.Append(LastOperationCategoryCode);
            str.Append(" at ");
            str.Append(DateLastOperationUtc);
            str.Append(" (UTC)");

            str.Append(", first acquisition (UTC): ");
            str.Append(DateFirstAcquisitionUtc);

            str.Append(", last acquisition: ");
            str.Append(LastAcquisitionCategoryCode);
            str.Append(" at ");
            str.Append(DateLastAcquisitionUtc);
            str.Append(" (UTC)");

            str.Append(", first release (UTC): ");
            str.Append(DateFirstReleaseUtc);

            str.Append(", last release: ");
            str.Append(LastReleaseCategoryCode);
            str.Append(" at ");
            str.Append(DateLastReleaseUtc);
            str.Append(" (UTC)");

            str.Append(", last full release: ");
            str.Append(LastFullReleaseCategoryCode);
            str.Append(" at ");
            str.Append(DateLastFullReleaseUtc);
            str.Append(" (UTC)");

            str.Append(", first timeout (UTC): ");
            str.Append(DateFirstTimeoutUtc);

            str.Append(", last timeout: ");
            str.Append(DateLastTimeoutUtc);
            str.Append(LastTimeoutCategoryCode);
            str.Append(" at ");
            str.Append(DateLastTimeoutUtc);
            str.Append(" (UTC)");

            str.Append(", category code: ");
            str.Append(CategoryCode);

            str.Append(", used read count: ");
            str.Append(UsedReadCount);

            str.Append(", current waiting count: ");
            str.Append(CurrentWaitingCount);

            str.Append(", waits completed count: ");
            str.Append(WaitsCompletedCount);

            str.Append(", wait average duration (ms): ");
            str.Append(WaitAverageDurationMs);

            str.Append(", wait stddev duration (ms): ");
            str.Append(WaitStandardDeviationDurationMs);

            str.Append(", active average: ");
            str.Append(ActiveAverage);

            str.Append(", active stddev: ");
            str.Append(ActiveStandardDeviation);

            str.Append(", last wait timeout (ms): ");
            str.Append(LastWaitTimeoutMs);

            str.Append(", acquisition counter: ");
            str.Append(AcquisitionCounter);

            str.Append(", release counter: ");
            str.Append(ReleaseCounter);

            str.Append(", timeout counter: ");
            str.Append(TimeoutCounter);

            str.Append(", pool identity ID: ");
            str.Append(PoolIdentityId);

            str.Append(", request ID: ");
            str.Append(RequestId);

            str.Append(", calling provider alias: ");
            str.Append(CallingProviderAlias);

            str.Append(", billing ID: ");
            str.Append(BillingId);

            str.Append(", GUI action: ");
            str.Append(GuiAction);

            str.Append(", GUI OS user: ");
            str.Append(GuiOsUser);

            str.Append(", GUI external IPv6 address: ");
            // Addresses are rendered through GetDatabaseString(false). The null-conditional leaves
            // the value empty when no address was recorded.
            str.Append(GuiExternalIpV6Address?.GetDatabaseString(false));

            str.Append(", GUI external IPv6 port: ");
            str.Append(GuiExternalIpV6Port);

            str.Append(", GUI user: ");
            str.Append(GuiUser);

            str.Append(", GUI module name: ");
            str.Append(GuiModuleName);

            str.Append(", GUI module version: ");
            str.Append(GuiModuleVersion);

            str.Append(", GUI machine: ");
            str.Append(GuiMachine);

            str.Append(", process ID: ");
            str.Append(ProcessId);

            str.Append(", session ID: ");
            str.Append(SessionId);

            str.Append(", provider name: ");
            str.Append(ProviderName);

            str.Append(", data container ID: ");
            str.Append(DataContainerId);

            str.Append(", partition code: ");
            str.Append(PartitionCode);

            str.Append(", table name: ");
            str.Append(TableName);

            str.Append(", SQL statement: ");
            str.Append(SqlStatement);

            str.Append(", SQL execution step ID: ");
            str.Append(SqlExecutionStepId);

            str.Append(", request ID last timeout: ");
            str.Append(RequestIdLastTimeout);

            str.Append(", pool identity ID last timeout: ");
            str.Append(PoolIdentityIdLastTimeout);

            str.Append(", GUI external IPv6 address last timeout: ");
            str.Append(GuiExternalIpV6AddressLastTimeout?.GetDatabaseString(false));

            str.Append(", GUI external IPv6 port last timeout: ");
            str.Append(GuiExternalIpV6PortLastTimeout);

            str.Append(", billing ID last timeout: ");
            str.Append(BillingIdLastTimeout);

            str.Append(", request ID last acquisition: ");
            str.Append(RequestIdLastAcquisition);

            str.Append(", pool identity ID last acquisition: ");
            str.Append(PoolIdentityIdLastAcquisition);

            str.Append(", GUI external IPv6 address last acquisition: ");
            str.Append(GuiExternalIpV6AddressLastAcquisition?.GetDatabaseString(false));

            str.Append(", GUI external IPv6 port last acquisition: ");
            str.Append(GuiExternalIpV6PortLastAcquisition);

            str.Append(", billing ID last acquisition: ");
            str.Append(BillingIdLastAcquisition);

            return str.ToString();
        }
    }
}

/*
 * Keeps a per-instance map of named reader/writer locks that are created on first request, and
 * runs caller delegates while holding a named read lock or write lock. GetLock first checks the
 * map without locking, then repeats the check under a monitor on the map and adds a new lock, so
 * concurrent first requests for a name share one instance. Each Run method fetches the lock,
 * enters it, runs the body, tags any exception's Data with the lock name, rethrows, and exits in
 * finally. RemoveLock and RemoveAllLocks take locks out of the map and call Deregister on them. A
 * later request for the same name creates a fresh instance, so a thread still holding the removed
 * instance and one using the new instance do not share a lock object.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;


namespace Draritix.Basics
{
    public class NamedRWLock
    {
        /// <summary>
        /// Stored only; unlike CollectionName, it is not passed to the locks this class creates.
        /// </summary>
        public string CollectionCode { get; private set; }
        /// <summary>
        /// Passed to every created lock as its categoryCode.
        /// </summary>
        public string CollectionName { get; private set; }

        /// <summary>
        /// Collection of semaphores, named.
        /// </summary>
        private readonly ConcurrentDictionary<string, ReaderWriterLockSlimInstrumented> _simpleLocks =
            new ConcurrentDictionary<string, ReaderWriterLockSlimInstrumented>();

        /// <summary>
        /// owner and executionOptions are accepted but not used here; the map starts empty.
        /// </summary>
        public NamedRWLock(GlobalState owner, ExecutionOptions executionOptions, string collectionCode, string collectionName)
        {
            CollectionCode = collectionCode;
            CollectionName = collectionName;
        }

        /// <summary>
        /// The descriptive arguments and recursionPolicy take effect only in the call that creates
        /// the lock for a name. Later calls with the same name return the existing instance
        /// whatever values they pass.
        /// </summary>
        public ReaderWriterLockSlimInstrumented GetLock(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string semaphoreStyle,
            string name,
            string providerName,
            string dataContainerId,
            string dataContainerAlias,
            string partitionCode,
            string tableName,
            string sqlStatement,
            LockRecursionPolicy recursionPolicy = LockRecursionPolicy.NoRecursion)
        {
            try
            {
                // Fast path: an existing name is returned without taking the monitor.
                if (!_simpleLocks.TryGetValue(name, out ReaderWriterLockSlimInstrumented semaphore))
                {
                    // Serializes creation so that two threads requesting a new name at the same
                    // moment build only one lock.
                    lock (_simpleLocks)
                    {
                        // Second lookup under the monitor, because another thread may have added
                        // the name between the first lookup and acquiring the monitor.
                        if (!_simpleLocks.TryGetValue(name, out semaphore))
                        {
                            // The factory runs only when the name is still absent; the discard
                            // parameter is the key, which equals name.
                            return _simpleLocks
                                .GetOrAdd(
                                    name,
                                    _ => new ReaderWriterLockSlimInstrumented(
                                        owner, executionOptions,
                                        sqlExecutionStep,
                                        semaphoreStyle,
                                        recursionPolicy,
                                        context: name,
                                        categoryCode: CollectionName,
                                        providerName: providerName,
                                        dataContainerId: dataContainerId,
                                        dataContainerAlias: dataContainerAlias,
                                        partitionCode: partitionCode,
                                        tableName: tableName,
                                        sqlStatement: sqlStatement));
                        }

                        return semaphore;
                    }
                }

                return semaphore;
            }
            catch (Exception e)
            {
                // Records the requested name on the exception; the bare throw rethrows the same
                // exception with its original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-namedrw-get-name", name);
                throw;
            }
        }

        /// <summary>
        /// Execute the <paramref name="body"/> by entering and exiting the read lock with <paramref name="name"/>.
        /// </summary>
        public T RunWithReadLock<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string semaphoreStyle,
            string name,
            string providerName,
            string dataContainerId,
            string dataContainerAlias,
            string partitionCode,
            string tableName,
            string sqlStatement,
            Func<T> body)
        {
            // Always asks for NoRecursion, but if the name already exists it gets whatever policy
            // that lock was created with.
            ReaderWriterLockSlimInstrumented semaphore =
                GetLock(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    semaphoreStyle,
                    name,
                    providerName: providerName,
                    dataContainerId: dataContainerId,
                    dataContainerAlias: dataContainerAlias,
                    partitionCode: partitionCode,
                    tableName: tableName,
                    sqlStatement: sqlStatement,
                    LockRecursionPolicy.NoRecursion);

            // Entered before the try block, so a failure to enter never reaches the ExitReadLock
            // in finally.
            semaphore.EnterReadLock(owner, executionOptions);

            try
            {
                return body();
            }
            catch (Exception e)
            {
                // Only exceptions thrown by body reach this point, and each one is tagged with the
                // lock name under a read-lock key before it is rethrown.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-namedrw-rlock-name", name);
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the read lock is released even when body
                // throws.
                semaphore.ExitReadLock(owner, executionOptions);
            }
        }

        /// <summary>
        /// Execute the <paramref name="body"/> by entering and exiting the read lock with <paramref name="name"/>.
        /// </summary>
        public void RunWithReadLock(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string semaphoreStyle,
            string name,
            string providerName,
            string dataContainerId,
            string dataContainerAlias,
            string partitionCode,
            string tableName,
            string sqlStatement,
            Action body)
        {
            // The same flow as the generic overload, but body returns nothing.
            ReaderWriterLockSlimInstrumented semaphore =
                GetLock(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    semaphoreStyle,
                    name,
                    providerName: providerName,
                    dataContainerId: dataContainerId,
                    dataContainerAlias: dataContainerAlias,
                    partitionCode: partitionCode,
                    tableName: tableName,
                    sqlStatement: sqlStatement,
                    LockRecursionPolicy.NoRecursion);

            semaphore.EnterReadLock(owner, executionOptions);

            try
            {
                body();
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-namedrw-rlock-name", name);
                throw;
            }
            finally
            {
                semaphore.ExitReadLock(owner, executionOptions);
            }
        }

        /// <summary>
        /// Execute the <paramref name="body"/> by entering and exiting the write lock with <paramref name="name"/>.
        /// </summary>
        public T RunWithWriteLock<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string semaphoreStyle,
            string name,
            string providerName,
            string dataContainerId,
            string dataContainerAlias,
            string partitionCode,
            string tableName,
            string sqlStatement,
            Func<T> body)
        {
            ReaderWriterLockSlimInstrumented semaphore =
                GetLock(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    semaphoreStyle,
                    name,
                    providerName: providerName,
                    dataContainerId: dataContainerId,
                    dataContainerAlias: dataContainerAlias,
                    partitionCode: partitionCode,
                    tableName: tableName,
                    sqlStatement: sqlStatement,
                    LockRecursionPolicy.NoRecursion);

            // Entered outside the try block for the same reason as in the read variants: a failed
            // enter must not trigger an exit.
            semaphore.EnterWriteLock(owner, executionOptions);

            try
            {
                return body();
            }
            catch (Exception e)
            {
                // Uses a write-lock key, so the exception data shows which kind of lock was held
                // when body failed.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-namedrw-wlock-name", name);
                throw;
            }
            finally
            {
                // Releases the write lock whether body returns or throws.
                semaphore.ExitWriteLock(owner, executionOptions);
            }
        }

        /// <summary>
        /// Execute the <paramref name="body"/> by entering and exiting the write lock with <paramref name="name"/>.
        /// </summary>
        public void RunWithWriteLock(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string semaphoreStyle,
            string name,
            string providerName,
            string dataContainerId,
            string dataContainerAlias,
            string partitionCode,
            string tableName,
            string sqlStatement,
            Action body)
        {
            ReaderWriterLockSlimInstrumented semaphore =
                GetLock(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    semaphoreStyle,
                    name,
                    providerName: providerName,
                    dataContainerId: dataContainerId,
                    dataContainerAlias: dataContainerAlias,
                    partitionCode: partitionCode,
                    tableName: tableName,
                    sqlStatement: sqlStatement,
                    LockRecursionPolicy.NoRecursion);

            // Blocks until the write lock for this name is granted, then runs body while holding
            // it.
            semaphore.EnterWriteLock(owner, executionOptions);

            try
            {
                body();
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-namedrw-wlock-name", name);
                throw;
            }
            finally
            {
                semaphore.ExitWriteLock(owner, executionOptions);
            }
        }

        /// <summary>
        /// Remove a named semaphore from the list, so a new one is generated whenever requested again.
        /// </summary>
        public void RemoveLock(GlobalState owner, ExecutionOptions executionOptions, string name)
        {
            try
            {
                // An unknown name is a no-op. Deregister is called only on the instance that this
                // call actually removed.
                if (_simpleLocks.TryRemove(name, out ReaderWriterLockSlimInstrumented semaphore))
                {
                    semaphore.Deregister(owner, executionOptions);
                }
            }
            catch (Exception e)
            {
                // The name is attached to the exception and the exception is rethrown unchanged.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-namedreadlock-remove-lock-name", name);
                throw;
            }
        }

        /// <summary>
        /// Remove all names semaphores from the list, so a new one is generated whenever requested again.
        /// </summary>
        public void RemoveAllLocks(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Deregisters every lock currently in the map before the map is emptied; unlike
            // RemoveLock, exceptions here are not tagged with a name.
            foreach (ReaderWriterLockSlimInstrumented semaphore in _simpleLocks.Values)
            {
                semaphore.Deregister(owner, executionOptions);
            }

            // After the map is cleared, any name requested again gets a newly created lock.
            _simpleLocks.Clear();
        }
    }
}

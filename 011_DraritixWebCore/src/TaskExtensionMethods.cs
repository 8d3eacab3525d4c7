/*
 * Caches per-session lists of in-flight tasks, keyed by list name and item key, so concurrent
 * requests in one session can share one running task instead of each starting its own. Every
 * public method first resolves the session ID and rejects an empty session ID, list name or key.
 * It then serializes its lookup through one process-wide NamedAsyncReadLock, whose resource name
 * is built from the session, the list and, for items, the key. GetOrAddTaskSafe and GetTaskSafe
 * obtain the list through GetTaskListSafe before taking the item-level lock, then optionally bound
 * the wait with a timeout. Each catch block completes trace data for non-validation exceptions,
 * tags the exception with the lookup identifiers and rethrows it.
 */
using Draritix.Basics;
using System.Collections.Concurrent;

namespace Draritix.Web.Core;

/// <summary>
/// Extension methods for adding on <see cref="Task"/>.
/// </summary>
public static class TaskExtensionMethods
{
  /// <summary>
  /// Shared by every caller in the process; it is created on first use by GetTaskAsyncLock and is
  /// not reassigned afterwards.
  /// </summary>
  private static NamedAsyncReadLock _taskAsyncLock = null;
  /// <summary>
  /// Monitor object guarding the one-time creation of _taskAsyncLock.
  /// </summary>
  private static object _taskAsyncLockSync = new object();

  /// <summary>
  /// Double-checked lazy creation: the outer null test skips the monitor once the lock exists, and
  /// the inner test stops a thread that waited on the monitor from building a second instance. The
  /// lock is built with the state and options of the first caller; arguments from later callers are
  /// not used.
  /// </summary>
  private static NamedAsyncReadLock GetTaskAsyncLock(
    GlobalState state,
    ExecutionOptions executionOptions)
  {
    if (_taskAsyncLock == null)
    {
      lock (_taskAsyncLockSync)
      {
        if (_taskAsyncLock == null)
        {
          _taskAsyncLock = new NamedAsyncReadLock(
            state,
            executionOptions,
            "itgenten020",
            "List");
        }
      }
    }

    return _taskAsyncLock;
  }

  /// <summary>
  /// Retrieves the thread-safe task list (create when missing) from the state helper.
  /// </summary>
  public static async Task<ConcurrentDictionary<string, Task<TTask>>> GetTaskListSafe<TTask>(
    this IStateHelper stateHelper,
    GlobalState owner,
    ExecutionOptions executionOptions,
    string listName,
    CancellationToken cancellationToken)
  {
    // Resolved before the try so the catch block can attach it to the exception even when
    // validation fails.
    string sessionId = stateHelper.GetSessionId(owner, executionOptions);

    try
    {
      if (string.IsNullOrEmpty(sessionId))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten008",
          "Missing session ID.");
      }

      if (string.IsNullOrEmpty(listName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten009",
          "Missing list name.");
      }

      // The resource name '{sessionId}:{listName}' (for example 'abc:orders') serializes list
      // creation per session and list, so two requests cannot both create the same list. The six
      // nulls after it take the positions that GetOrAddTaskSafe fills with provider, data
      // container, partition, table and SQL details. A null result from the lock call is turned
      // into a DraritixSystemException.
      return await GetTaskAsyncLock(owner, executionOptions)
        .RunWithLockAsync(
          owner,
          executionOptions,
          null,
          "User Session",
          $"{sessionId}:{listName}",
          null,
          null,
          null,
          null,
          null,
          null,
          (Func<ConcurrentDictionary<string, Task<TTask>>>)(() =>
          {
            // The inner lambda is the creation callback handed to the state helper for a missing
            // list; it logs the creation and returns an empty dictionary.
            return stateHelper.Get<ConcurrentDictionary<string, Task<TTask>>>(
              owner,
              executionOptions,
              listName,
              (Func<ConcurrentDictionary<string, Task<TTask>>>)(() =>
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Add list '{listName}' to session state of session '{sessionId}'.",
                  "itgenten001",
                  LoggingLevel.Info,
                  logName: listName);

                return new ConcurrentDictionary<string, Task<TTask>>();
              }));
          }),
          cancellationToken)
        ?? throw new DraritixSystemException(owner, executionOptions, "itgenten018", "Missing list.");
    }
    catch (Exception ex)
    {
      // ValidationException skips completing the execution-option trace data; any other exception
      // completes it before being rethrown.
      if (ex is not ValidationException)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, ex.GetNoExecutionOptionsHandlerId(), false);
      }

      // Tags the exception with the list name and session ID so a log of the rethrown exception
      // shows which lookup failed.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-name",
        listName,
        false);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-session-id",
        sessionId,
        false);

      // A bare throw keeps the original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Retrieves the thread-safe task list (create when missing) from the session variables.
  /// </summary>
  public static async Task<ConcurrentDictionary<string, Task<TTask>>> GetTaskListSafe<TTask>(
    this SessionVariables sessionVariables,
    GlobalState owner,
    ExecutionOptions executionOptions,
    string listName,
    CancellationToken cancellationToken)
  {
    // The session ID comes straight from the session variables, not from a state helper. It is
    // read before the try so the catch can record it.
    string sessionId = sessionVariables.SessionId;

    try
    {
      if (string.IsNullOrEmpty(sessionId))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten010",
          "Missing session ID.");
      }

      if (string.IsNullOrEmpty(listName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten011",
          "Missing list name.");
      }

      // Uses the same shared lock and the same '{sessionId}:{listName}' resource name as the
      // IStateHelper overload.
      return await GetTaskAsyncLock(owner, executionOptions)
        .RunWithLockAsync(
          owner,
          executionOptions,
          null,
          "User Session",
          $"{sessionId}:{listName}",
          null,
          null,
          null,
          null,
          null,
          null,
          (Func<ConcurrentDictionary<string, Task<TTask>>>)(() =>
          {
            // Reads the list with no creation callback; whatever Get returns is handed back to the
            // caller.
            return sessionVariables.Get<ConcurrentDictionary<string, Task<TTask>>>(
              owner,
              executionOptions,
              listName);
          }),
          cancellationToken);
    }
    catch (Exception ex)
    {
      if (ex is not ValidationException)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, ex.GetNoExecutionOptionsHandlerId(), false);
      }

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-name",
        listName,
        false);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-session-id",
        sessionId,
        false);

      throw;
    }
  }

  /// <summary>
  /// Retrieves a thread-safe task (create when missing) from state helper.
  /// </summary>
  public static async Task<TTask> GetOrAddTaskSafe<TTask>(
    this IStateHelper stateHelper,
    GlobalState owner,
    ExecutionOptions executionOptions,
    string listName,
    string key,
    Func<Task<TTask>> taskFactory,
    long? timeOutMs,
    string providerName,
    string dataContainerId,
    string dataContainerAlias,
    string partitionCode,
    string tableName,
    string sqlStatement,
    CancellationToken cancellationToken,
    CancellationToken retrieveCancellationToken)
  {
    // Read before the try so the catch can tag the exception with it.
    string sessionId = stateHelper.GetSessionId(owner, executionOptions);

    try
    {
      if (string.IsNullOrEmpty(sessionId))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten005",
          "Missing session ID.");
      }

      if (string.IsNullOrEmpty(listName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten006",
          "Missing list name.");
      }

      if (string.IsNullOrEmpty(key))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten007",
          "Missing key.");
      }

      // The list is fetched through Helpers.State under the list-level lock, and that await
      // completes before the item-level lock below is requested.
      ConcurrentDictionary<string, Task<TTask>> list = await GetTaskListSafe<TTask>(
        Helpers.State,
        owner,
        executionOptions,
        listName,
        cancellationToken);

      // The item-level resource '{sessionId}:{listName}:{key}' lets lookups of different keys in
      // one list proceed in parallel. retrieveCancellationToken cancels only this lock-and-lookup
      // step, while cancellationToken governs the list fetch and the timed wait.
      Task<TTask> foundTask = await GetTaskAsyncLock(owner, executionOptions)
        .RunWithLockAsync(
          owner,
          executionOptions,
          null,
          "User Session",
          $"{sessionId}:{listName}:{key}",
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          tableName,
          sqlStatement,
          (Func<Task<TTask>>)(() =>
          {
            Task<TTask> task;

            // Three outcomes: a faulted or cancelled task is replaced by a fresh one from
            // taskFactory; any other task, including one still running, is reused; a missing key
            // gets a newly created task.
            if (list.TryGetValue(key, out task))
            {
              // Do not update inside TryGetValue since it prevents locking on the dictionary.
              if (task.IsFaulted || task.IsCanceled)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Replace item '{key}' from list '{listName}' with status {task.Status} from session state of session '{sessionId}' since the task is faulted or canceled. Replace task.",
                  "itgenten002",
                  LoggingLevel.Warning,
                  logName: listName);

                task = taskFactory();

                // The update delegate ignores the old value, so the new task is stored whether or
                // not the key is still present.
                list.AddOrUpdate(
                  key,
                  task,
                  (a, t) => task);
              }
              else
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Retrieved item '{key}' from list '{listName}' with status {task.Status} from session state of session '{sessionId}'. Reuse task.",
                  "itgenten003",
                  LoggingLevel.Info,
                  logName: listName);
              }

              return task;
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Did not retrieve item '{key}' from list '{listName}' from session state of session '{sessionId}'. Create task.",
                "itgenten004",
                LoggingLevel.Info,
                logName: listName);

              // Do not use with a single lock for both statements since a task factory is usually also using a lock to register things like command-id.
              task = list.GetOrAdd(key, a => taskFactory());

              // GetOrAdd returns whichever task ended up stored, so if another writer added the
              // key first, that task is returned and any task this factory produced is dropped.
              return task;
            }
          }),
          retrieveCancellationToken);

      var useTask = foundTask;

      // With timeOutMs set, for example to 1500, WaitAsync waits at most 1.5 seconds and throws
      // TimeoutException if the task is not done. The cached task keeps running and stays in the
      // list for the next caller.
      if (timeOutMs != null)
      {
        useTask = useTask.WaitAsync(TimeSpan.FromMilliseconds((double)timeOutMs), cancellationToken);
      }

      // Awaiting rethrows the task's exception, which the catch below tags with the key, list name
      // and session ID.
      return await useTask;
    }
    catch (Exception ex)
    {
      // Same handling as GetTaskListSafe, with the item key recorded as well.
      if (ex is not ValidationException)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, ex.GetNoExecutionOptionsHandlerId(), false);
      }

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-key",
        key,
        false);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-name",
        listName,
        false);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-session-id",
        sessionId,
        false);

      throw;
    }
  }

  /// <summary>
  /// Retrieves a thread-safe task (without create) from state helper.
  /// </summary>
  public static async Task<TTask> GetTaskSafe<TTask>(
    this IStateHelper stateHelper,
    GlobalState owner,
    ExecutionOptions executionOptions,
    string listName,
    string key,
    long? timeOutMs,
    string providerName,
    string dataContainerId,
    string dataContainerAlias,
    string partitionCode,
    string tableName,
    string sqlStatement,
    CancellationToken cancellationToken,
    CancellationToken retrieveCancellationToken)
  {
    string sessionId = stateHelper.GetSessionId(owner, executionOptions);

    try
    {
      if (string.IsNullOrEmpty(sessionId))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten012",
          "Missing session ID.");
      }

      if (string.IsNullOrEmpty(listName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten013",
          "Missing list name.");
      }

      if (string.IsNullOrEmpty(key))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenten014",
          "Missing key.");
      }

      ConcurrentDictionary<string, Task<TTask>> list = await GetTaskListSafe<TTask>(
        Helpers.State,
        owner,
        executionOptions,
        listName,
        cancellationToken);

      // Same item-level lock as GetOrAddTaskSafe, but this lookup neither creates nor replaces
      // entries: a missing key or a faulted or cancelled task yields null.
      Task<TTask> foundTask = await GetTaskAsyncLock(owner, executionOptions)
        .RunWithLockAsync(
          owner,
          executionOptions,
          null,
          "User Session",
          $"{sessionId}:{listName}:{key}",
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          tableName,
          sqlStatement,
          (Func<Task<TTask>>)(() =>
          {
            Task<TTask> task;

            if (list.TryGetValue(key, out task))
            {
              if (task.IsFaulted || task.IsCanceled)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Found faulted or cancelled item '{key}' in list named '{listName}' with status {task.Status} from session state of session '{sessionId}' since the task is faulted or canceled. Replace task.",
                  "itgenten015",
                  LoggingLevel.Warning,
                  logName: listName);

                return null;
              }
              else
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Retrieved item '{key}' from list named '{listName}' with status {task.Status} from session state of session '{sessionId}'. Reuse task.",
                  "itgenten016",
                  LoggingLevel.Info,
                  logName: listName);
              }

              return task;
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Did not retrieve item '{key}' from list named '{listName}' from session state of session '{sessionId}'. Create task.",
                "itgenten017",
                LoggingLevel.Info,
                logName: listName);

              return null;
            }
          }),
          retrieveCancellationToken);

      // A null becomes a completed task of default(TTask), so a missing entry returns, for
      // example, null for a reference type or 0 for int instead of throwing. A found task is
      // awaited through AsNotNullTask, which does not resume on the captured context.
      Task<TTask> useTask = foundTask == null
        ? Task.FromResult(default(TTask))
        : foundTask.AsNotNullTask();

      // The timeout also wraps the completed default task, which then returns at once.
      if (timeOutMs != null)
      {
        useTask = useTask.WaitAsync(TimeSpan.FromMilliseconds((double)timeOutMs), cancellationToken);
      }

      return await useTask;
    }
    catch (Exception ex)
    {
      // Same handling as GetOrAddTaskSafe: trace completion for non-validation exceptions, then
      // key, list and session tags, then rethrow.
      if (ex is not ValidationException)
      {
        DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, ex.GetNoExecutionOptionsHandlerId(), false);
      }

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-key",
        key,
        false);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-name",
        listName,
        false);

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-task-get-list-session-id",
        sessionId,
        false);

      throw;
    }
  }

  /// <summary>
  /// Awaits the task without continuing on the captured context.
  /// </summary>
  internal static async Task<TTask> AsNotNullTask<TTask>(this Task<TTask> task)
  {
    // ConfigureAwait(bool) means 'Continue on captured' : 'true' mean 'on captured thread' and 'false' mean 'not on captured thread'.
    return await task.ConfigureAwait(false);
  }
}

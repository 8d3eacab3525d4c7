using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics;

/// <summary>
/// Key-value storage in the session.
/// </summary>
public class SessionVariables
{
  /// <summary>
  /// Variables within the sessionId.
  /// </summary>
  private readonly ConcurrentDictionary<string, object> _stubVariables = new ConcurrentDictionary<string, object>();

  /// <summary>
  /// Action to validate of a set of a key is allowed.
  /// </summary>
  private readonly Action<GlobalState, ExecutionOptions, string, string, object> _setValidatorFunc;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="sessionId">The ID to retrieve the datastore related to the session.</param>
  /// <param name="expirationDateUtc">The UTC date/time at which the session will expire.</param>
  /// <param name="setValidator">Action to check the validity of a set with given arguments (SessionId, Key, Value).</param>
  public SessionVariables(GlobalState owner
    , ExecutionOptions executionOptions
    , string sessionId
    , DateTime? expirationDateUtc
    , Action<GlobalState, ExecutionOptions, string, string, object> setValidator
  )
  {
    // The session ID is part of every per-key lock name, so an empty ID would give lock names that
    // other sessions could share.
    if (string.IsNullOrEmpty(sessionId))
    {
      throw
        new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgensve001",
            "Session ID is missing.");
    }

    SessionId = sessionId;
    // The start time is the moment this object is built, not a value the caller passes in.
    StartDateUtc = DateTime.UtcNow;
    ExpirationDateUtc = expirationDateUtc;
    _setValidatorFunc = setValidator;
  }

  /// <summary>
  /// Extends the expiration date of a session if the session did not already expire beyond the new expiration.
  /// </summary>
  /// <param name="expirationDateUtc">The expiration in UTC to set, if exceeding the current expiration time of the session.</param>
  /// <returns>True if the session expiration date was updated, otherwise false.</returns>
  public bool ExtendExpiration
    (
      DateTime expirationDateUtc
    )
  {
    // Set anyway.
    if
      (
      null
      == ExpirationDateUtc
      )
    {
      // With no expiration yet, any value is accepted, even one in the past. This path does not
      // raise the move count.
      ExpirationDateUtc = expirationDateUtc;

      return true;
    }

    //
    //  We do not allow shortening expirations and ignore short extensions.
    //
    const long _minimumExtension = 60L;
    // The new date must be more than 60 seconds later than the current one. For example, from
    // 12:00:00 a move to 12:00:30 (30 s) or to 12:01:00 (exactly 60 s) returns false, while
    // 12:05:00 (300 s) is applied. An earlier date gives a negative difference and never shortens
    // the expiration.
    if
      (
      (
        expirationDateUtc
        - ExpirationDateUtc.Value
        ).TotalSeconds > _minimumExtension
      )
    {
      ExpirationDateUtc = expirationDateUtc;

      // Only real extensions are counted. The counter is updated atomically for concurrent
      // callers.
      Interlocked.Increment
        (
          ref _expirationDateMoveCount
        );

      return true;
    }

    return false;
  }
    
  private string? _sessionId;
  /// <summary>
  /// ID to retrieve the datastore related to the session.
  /// </summary>
  public string SessionId
  {
    get => _sessionId!;
    private set => _sessionId = value;
  }

  private DateTime _startDateUtc;

  /// <summary>
  /// The UTC date/time at which the session is started.
  /// </summary>
  public DateTime StartDateUtc
  {
    get => _startDateUtc;
    private set => _startDateUtc = value;
  }

  private DateTime? _expirationDateUtc;

  /// <summary>
  /// The UTC date/time at which the session will expire.
  /// </summary>
  public DateTime? ExpirationDateUtc
  {
    get => _expirationDateUtc;
    private set => _expirationDateUtc = value;
  }

  private int _expirationDateMoveCount;

  /// <summary>
  /// Number of requests to move the expiration date of the session, if required.
  /// </summary>
  public int ExpirationDateMoveCount => _expirationDateMoveCount;

  /// <summary>
  /// The number of items.
  /// </summary>
  public int Count => _stubVariables.Count;

  /// <summary>
  /// The keys.
  /// </summary>
  public ICollection<string> Keys => _stubVariables.Keys;

  /// <summary>
  /// The lock for sessions and keys.
  /// </summary>
  private NamedRWLock? _locksPerSessionAndKey;

  /// <summary>
  /// Lock object.
  /// </summary>
  private readonly object _lock = new object();

  /// <summary>
  /// Retrieves a lock object for a (session ID, key).
  /// </summary>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <returns>A lock object.</returns>
  private NamedRWLock GetLocker
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    )
  {
    // The lock registry is created lazily, with a second check inside the lock, so concurrent
    // first callers share a single instance.
    if(_locksPerSessionAndKey is null)
    {
      lock(_lock)
      {
        if(_locksPerSessionAndKey is null)
        {
          _locksPerSessionAndKey =
            new NamedRWLock
              (
                owner,
                executionOptions,
                "itgensve003",
                "SessionAndKey"
              );
        }
      }
    }

    return _locksPerSessionAndKey;
  }

  /// <summary>
  /// Gets a value for a key.
  /// </summary>
  /// <typeparam name="T">The type to cast the stored value to.</typeparam>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="key">The key.</param>
  /// <returns>The value as expected type T or null.</returns>
  public T Get<T>
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , string key
    )
  {
    try
    {
      // This read takes no per-key lock, so it may see a value just before or just after a
      // concurrent change.
      if(_stubVariables.TryGetValue(key, out var variableAsObject))
      {
        // A task stored by GetOrSetAsync is waited for and its result is used as the value.
        if(variableAsObject is Task<object> variableAsTask && variableAsObject is not T)
        {
          variableAsObject = variableAsTask.GetAwaiter().GetResult();
        }

        // A stored value of the wrong type throws. A missing key or a stored null both return
        // default(T).
        if(variableAsObject is T typedVariable)
        {
          return
            typedVariable;
        }

        if(null != variableAsObject)
        {
          throw
            new DraritixSystemException
              (
                owner,
                executionOptions,
                "itgensve002",
                "Invalid value type " + variableAsObject.GetType().GetReadableName()
                + "."
                ,
                "Ensure that the value type matches the requested type " + typeof(T).GetReadableName() + ".",
                null,
                key
              );
        }
      }

      return
        default (T)!;
    }
    catch (Exception exception)
    {
      // The key and the requested type are added to any exception before it is rethrown, including
      // the type-mismatch one above.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-get-key", key);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-get-type", typeof(T).GetReadableName());

      throw;
    }
  }

  /// <summary>
  /// Gets a value for a key.
  /// </summary>
  /// <typeparam name="T">The type to cast the stored value to.</typeparam>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="sqlExecutionStep">The execution step to cancel if a deadlock is encountered.</param>
  /// <param name="key">The key.</param>
  /// <param name="providerName">Name of the provider to use a provider specific error message, if applicable.</param>
  /// <param name="dataContainerId">ID of the data container (table), if applicable.</param>
  /// <param name="dataContainerAlias">Alias of the data container, if applicable.</param>
  /// <param name="partitionCode">The code of the partition to empty, if applicable.</param>
  /// <param name="tableName">The name of the first table, if applicable.</param>
  /// <param name="sqlStatement">Request text in the target language such as OData.</param>
  /// <returns>The value as expected type T or null.</returns>
  public Task<T> GetAsync<T>(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , string key
    , string? providerName
    , string? dataContainerId
    , string? dataContainerAlias
    , string? partitionCode
    , string? tableName
    , string? sqlStatement
  )
  {
    try
    {
      return
        GetOrSetAsync<T>
        (
          owner,
          executionOptions,
          sqlExecutionStep,
          key,
          providerName,
          dataContainerId,
          dataContainerAlias,
          partitionCode,
          tableName,
          sqlStatement,
          null,
          null
        );
    }
    catch(Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-get-key", key);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-get-type", typeof(T).GetReadableName());

      throw;
    }
  }


  /// <summary>
  /// Gets a value for a key.
  /// </summary>
  /// <typeparam name="T">The type to cast the stored value to.</typeparam>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="sqlExecutionStep">The execution step to cancel if a deadlock is encountered.</param>
  /// <param name="key">The key.</param>
  /// <param name="providerName">Name of the provider to use a provider specific error message, if applicable.</param>
  /// <param name="dataContainerId">ID of the data container (table), if applicable.</param>
  /// <param name="dataContainerAlias">Alias of the data container, if applicable.</param>
  /// <param name="partitionCode">The code of the partition to empty, if applicable.</param>
  /// <param name="tableName">The name of the first table, if applicable.</param>
  /// <param name="sqlStatement">Request text in the target language such as OData.</param>
  /// <param name="initializer">If the variable was not found, value function to add the just retrieved value. The function return type is the expected type the stored value will be casted to.</param>
  /// <param name="predicate">If the variable was found, predicate function to check the retrieved value for reuse. The function parameter type is the expected type the stored value will be casted to.</param>
  /// <returns>The value from the key value store or the retrieved value.</returns>
  public T GetOrSet<T>(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , string key
    , string? providerName
    , string? dataContainerId
    , string? dataContainerAlias
    , string? partitionCode
    , string? tableName
    , string? sqlStatement
    , Func<T>? initializer
    , Func<T, bool>? predicate = null
  )
  {
    try
    {
      // Without an initializer, a missing key is filled with default(T), so later lookups find the
      // key stored with that value.
      var creator =
        initializer is not null
          ? new Func<string, object>(_ => initializer()!)
          : new Func<string, object>(_ => default (T)!);

      var sessionAndKeyPath = $"SessionVariables-{SessionId}-{key}";
      // Interning gives one string instance per session and key, so equal names map to the same
      // named lock.
      var sessionAndKeyName = string.Intern(sessionAndKeyPath);

      var locker
        = GetLocker(owner, executionOptions)
            .GetLock
              (
                owner,
                executionOptions,
                sqlExecutionStep,
                "User Session",
                sessionAndKeyName,
                providerName,
                dataContainerId,
                dataContainerAlias,
                partitionCode,
                tableName,
                sqlStatement,
                LockRecursionPolicy.NoRecursion
              );

      object? variableAsObject;

      // Fetch the variable?
      if(locker.TryEnterUpgradeableReadLock
          (
            owner,
            executionOptions,
            TimeSpan.FromSeconds(10)
          )
        )
      {
        try
        {
          bool valueIfFound;
          bool addOrUpdateNeeded;

          if(!_stubVariables.TryGetValue(key, out variableAsObject))
          {
            valueIfFound = false;
            addOrUpdateNeeded = false;
          }
          else if(null != predicate && !predicate((T)variableAsObject))
          {
            valueIfFound = false;
            addOrUpdateNeeded = true;
          }
          else
          {
            valueIfFound = true;
            addOrUpdateNeeded = false;
          }

          if(!valueIfFound)
          {
            locker.EnterWriteLock(owner, executionOptions);
            try
            {
              // The validator receives the value currently stored (null if the key is missing),
              // not the value about to be created.
              _setValidatorFunc?.Invoke(owner, executionOptions, SessionId!, key, variableAsObject!);

              if(addOrUpdateNeeded)
              {
                // AddOrUpdate is used because the key exists and has to be overwritten. GetOrAdd
                // keeps a value that another writer may have added in the meantime.
                variableAsObject =
                  _stubVariables.AddOrUpdate(
                    key,
                    creator,
                    (_, _) => creator(key)
                  );
              }
              else
              {
                variableAsObject =
                  _stubVariables.GetOrAdd(key, creator);
              }
            }
            finally
            {
              locker.ExitWriteLock(owner, executionOptions);
            }
          }
        }
        finally
        {
          locker.ExitUpgradeableReadLock(owner, executionOptions);
        }
      }
      else
      {
        // Timeout retrieving variable.
        variableAsObject =
          creator(key);
      }

      return
        (T)variableAsObject!;
    }
    catch (Exception exception)
    {
      // ReSharper disable once LocalizableElement
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-key", key);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-type", typeof(T).GetReadableName());

      ValidationException.SetNaturalKey(owner, executionOptions, exception, key);

      throw;
    }
  }

  /// <summary>
  /// Gets a value for a key.
  /// </summary>
  /// <typeparam name="T">The type to cast the stored value to.</typeparam>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="sqlExecutionStep">The execution step to cancel if a deadlock is encountered.</param>
  /// <param name="key">The key.</param>
  /// <param name="providerName">Name of the provider to use a provider specific error message, if applicable.</param>
  /// <param name="dataContainerId">ID of the data container (table), if applicable.</param>
  /// <param name="dataContainerAlias">Alias of the data container, if applicable.</param>
  /// <param name="partitionCode">The code of the partition to empty, if applicable.</param>
  /// <param name="tableName">The name of the first table, if applicable.</param>
  /// <param name="sqlStatement">Request text in the target language such as OData.</param>
  /// <param name="initializer">If the variable was not found, value function to add the just retrieved value. The function return type is the expected type the stored value will be casted to.</param>
  /// <param name="predicate">If the variable was found, predicate function to check the retrieved value for reuse. The function parameter type is the expected type the stored value will be casted to.</param>
  /// <returns>The value from the key value store or the retrieved value.</returns>
  public async Task<T> GetOrSetAsync<T>(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , string key
    , string? providerName
    , string? dataContainerId
    , string? dataContainerAlias
    , string? partitionCode
    , string? tableName
    , string? sqlStatement
    , Func<Task<T>>? initializer
    , Func<Task<T>, bool>? predicate
  )
  {
    try
    {
      // The async initializer's task itself is stored, so concurrent readers await the same
      // pending result instead of each starting its own.
      var creator =
        initializer is not null
          // ReSharper disable once UnusedParameter.Local
          ? new Func<string, Task<object>>(async _ => (await initializer().ConfigureAwait(false))!)
          : new Func<string, Task<object>>(_ => Task.FromResult<object>(default (T)!));

      var sessionAndKeyPath = $"SessionVariables-{SessionId}-{key}";
      var sessionAndKeyName = string.Intern(sessionAndKeyPath);

      var locker
        = GetLocker(owner, executionOptions)
             .GetLock
                (
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  "User Session",
                  sessionAndKeyName,
                  providerName,
                  dataContainerId,
                  dataContainerAlias,
                  partitionCode,
                  tableName,
                  sqlStatement,
                  LockRecursionPolicy.NoRecursion
                  );

      // Fetch the variable?
      object? variableAsObject;
      if(locker.TryEnterUpgradeableReadLock
           (
             owner,
             executionOptions,
             TimeSpan.FromSeconds(10)
           )
         )
      {
        try
        {
          // A stored value is reusable unless it is null, a cancelled or faulted task, or fails
          // the predicate. A stored value that is neither a Task<object> nor a T counts as valid.
          bool ConditionVariableIsValue(object? variableAsObject)
          {
            if(variableAsObject is null)
            {
              return
                false;
            }

            // A faulted or cancelled task is treated as absent, so a failed fill is retried on the
            // next call instead of being cached.
            if(variableAsObject is Task<object> variableAsTask)
            {
              if(variableAsTask.IsCanceled || variableAsTask.IsFaulted)
              {
                return
                  false;
              }
              
              // ReSharper disable once RedundantSuppressNullableWarningExpression
              if(null != predicate && !predicate(ToTaskResult<T>(variableAsTask)!))
              {
                return
                  false;
              }
            }
            else
            {
              switch(variableAsObject)
              {
                case T _:
                {
                    var value = (T)variableAsObject;

                    // ReSharper disable once RedundantSuppressNullableWarningExpression
                    return null == predicate || predicate(Task.FromResult(value!));
                }

                default:
                {
                  return
                    true;
                }
              }
            }

            return
              true;
          }

          if
            (
              !_stubVariables.TryGetValue(key, out variableAsObject)
              || !ConditionVariableIsValue(variableAsObject)
            )
          {
            locker.EnterWriteLock(owner, executionOptions);
            try
            {
              // The check is repeated under the write lock because another caller may have stored
              // a valid value between the two checks.
              if
              (
                !_stubVariables.TryGetValue(key, out variableAsObject)
                || !ConditionVariableIsValue(variableAsObject)
              )
              {
                _setValidatorFunc?.Invoke(owner, executionOptions, SessionId!, key, variableAsObject!);

                // The task-returning creator is passed as a plain object factory through delegate
                // variance, so the stored value is the Task<object> itself. Only the synchronous
                // part of the initializer runs under the write lock.
                variableAsObject =
                  _stubVariables.AddOrUpdate(
                    key,
                    (Func<string, object>)creator,
                    (k, _) => creator(k)
                  );
              }
            }
            finally
            {
              locker.ExitWriteLock(owner, executionOptions);
            }
          }
        }
        finally
        {
          locker.ExitUpgradeableReadLock(owner, executionOptions);
        }
      }
      else
      {
        // Timeout retrieving variable.
        variableAsObject =
          creator(key);
      }

      // Awaiting happens after the locks are released, so a slow initializer does not hold the
      // per-key lock while it completes.
      switch(variableAsObject)
      {
        case T _:
        {
          var value = (T)variableAsObject;

          // ReSharper disable once RedundantSuppressNullableWarningExpression
          return value!;
        }

        case Task<object> variableAsTask:
        {
          // The cast throws if the task's result is not a T.
          return
            (T)await variableAsTask.ConfigureAwait(false);
        }
      }

      // Reached when the stored value is null or is neither a T nor a Task<object>.
      return default(T)!;
    }
    catch (Exception exception)
    {
      // ReSharper disable once LocalizableElement
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-key", key);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-type", typeof(T).GetReadableName());

      ValidationException.SetNaturalKey(owner, executionOptions, exception, key);

      throw;
    }
  }

  /// <summary>
  /// Turns a stored object task into a typed task. The cast throws when the awaited result is not a
  /// T.
  /// </summary>
  private static async Task<T> ToTaskResult<T>(Task<object> task)
  {
    return
      (T)
      await
        task
          .ConfigureAwait(false);
  }

  /// <summary>
  /// Sets a value for a key.
  /// </summary>
  /// <typeparam name="T">The type of the value to set.</typeparam>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="key">The key.</param>
  /// <param name="value">The value.</param>
  public void Set<T>(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string key
    , T value
  )
  {
    try
    {
      // Set validates the new value and then writes directly, without taking the per-key lock used
      // by GetOrSet.
      _setValidatorFunc?.Invoke(owner, executionOptions, SessionId!, key, value!);

      _stubVariables[key] = value!;
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-key", key);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-type", typeof(T).GetReadableName());
      // The value's text is attached to the exception data, so values passed to Set can appear in
      // error details.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-set-value", value?.ToString());

      ValidationException.SetNaturalKey(owner, executionOptions, exception, key);

      throw;
    }
  }

  /// <summary>
  /// Removes a key.
  /// </summary>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  /// <param name="key">The key.</param>
  public void Remove(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string key)
  {
    try
    {
      // A missing key is ignored. The per-key lock for the removed key stays registered.
      _stubVariables.TryRemove(key, out _);
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-sessionvariables-remove-key", key);
      throw;
    }
  }

  /// <summary>
  /// Clears all variables, without touching the session ID.
  /// </summary>
  /// <param name="owner">The owner (parent).</param>
  /// <param name="executionOptions">The behaviour options.</param>
  public void Clear(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    try
    {
      _stubVariables.Clear();
      // The per-key locks are dropped together with the values, so the next access creates them
      // again. The registry itself is kept.
      _locksPerSessionAndKey?.RemoveAllLocks(owner, executionOptions);
    }
    catch
    {
      throw;
    }
  }
}

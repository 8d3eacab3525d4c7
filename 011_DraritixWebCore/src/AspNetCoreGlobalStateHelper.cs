/*
 * Keeps one process-wide store of variables that every instance reads and writes, so all callers
 * share the same state whatever request or user they come from. The static constructor builds that
 * store once, and each get, set, remove and clear forwards to it with the same owner, options and
 * key. Session identity is fixed: the session id, the frontend user name and the session uid are
 * constant for the life of the loaded type. GetSessions reports this single shared store as one
 * session.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Draritix.Web.Core;

public sealed class AspNetCoreGlobalStateHelper
    : IStateHelper, ISignedHelper
{
    /// <summary>
    /// Created once in the static constructor and never replaced, so every instance and every
    /// thread works on this same object.
    /// </summary>
    static private SessionVariables _sessionVariables;

    const string AnonymousSessionId = "asp-net-shared-anonymous";

    /// <summary>
    /// Set once per type initialization, so GetSessionUid returns the same Guid for every call
    /// until the process restarts.
    /// </summary>
    private static readonly Guid _anonymousRequestUid;

    static AspNetCoreGlobalStateHelper()
    {
        _anonymousRequestUid = Guid.NewGuid();

        // No caller owner exists during type initialization, so a constructor-scoped GlobalState
        // is built here to create the options and the store.
        GlobalState globalState = GlobalState.ForConstructor(nameof(AspNetCoreGlobalStateHelper));

        ExecutionOptions executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(
            globalState,
            null,
            ".cctor",
            null
        );

        // The store's own id is "GLOBAL-" plus a fresh Guid, which differs from the constant
        // AnonymousSessionId that callers are given.
        _sessionVariables = new SessionVariables(
            globalState
            , executionOptions
            , $"GLOBAL-{Guid.NewGuid()}"
            , null
            , null
            );
    }

    /// <summary>
    /// The arguments are not kept, because all state lives in the static store; constructing more
    /// instances adds no separate storage.
    /// </summary>
    public AspNetCoreGlobalStateHelper(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
    }


    /// <summary>
    /// Plain read by key with no creator; how a missing key is handled is up to
    /// SessionVariables.Get.
    /// </summary>
    T IStateHelper.Get<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key
        )
    {
        return
            _sessionVariables
                .Get<T>(
                    owner,
                    executionOptions,
                    key
                );
    }

    Task<T> IStateHelper.GetAsync<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key
        )
    {
        return
            _sessionVariables
                .GetAsync<T>(
                    owner,
                    executionOptions,
                    null,
                    key,
                    null, null, null, null, null, null
                );
    }

    T IStateHelper.Get<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        Func<T> creator
        )
    {
        // Passes the creator on to GetOrSet, so the store decides whether to reuse the held value
        // or call the creator.
        return
            _sessionVariables
                .GetOrSet(
                    owner,
                    executionOptions,
                    null,
                    key,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    creator
                    );
    }

    /// <summary>
    /// Unlike its siblings this overload is public rather than an explicit interface member, so it
    /// can be called on the class directly; it passes no predicate, so any held value is eligible.
    /// </summary>
    public Task<T> GetAsync<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        Func<Task<T>> creator
        )
    {
        return
            _sessionVariables
                .GetOrSetAsync(
                    owner,
                    executionOptions,
                    null,
                    key,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    creator,
                    null
                    );
    }

    T IStateHelper.Get<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        Func<T> creator,
        Func<T, bool> predicate
        )
    {
        // Same as the creator overload, with the predicate also handed to GetOrSet so the store
        // can test the held value.
        return
            _sessionVariables
                .GetOrSet(
                    owner,
                    executionOptions,
                    null,
                    key,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    creator,
                    predicate
                    );
    }

    Task<T> IStateHelper.GetAsync<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        Func<Task<T>> creator,
        Func<Task<T>, bool> predicate
        )
    {
        return
            _sessionVariables
                .GetOrSetAsync(
                    owner,
                    executionOptions,
                    null,
                    key,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    creator,
                    predicate
                    );
    }

    void IStateHelper.Set<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        T value
        )
    {
        // Writes go through StoreShared so that the key check below is applied before the shared
        // store is touched.
        StoreShared(owner, executionOptions, key, value);
    }

    private void StoreShared<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key,
        T value
        )
    {
        // A null or empty key is rejected with code itgenagr002; reads and removes do not perform
        // this check here.
        if (string.IsNullOrEmpty(key))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenagr002",
                $@"Key is missing."
            );
        }

        _sessionVariables
            .Set(
                owner,
                executionOptions,
                key,
                value
                );
    }

    void IStateHelper.Remove(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key
        )
    {
        _sessionVariables
            .Remove(
                owner,
                executionOptions,
                key
                );
    }

    void IStateHelper.ClearSession(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        // Clearing empties the single shared store, which affects every caller at once.
        _sessionVariables
            .Clear(
                owner,
                executionOptions
                );
    }

    string IStateHelper.SessionId
    {
        get
        {
            // Returns the same constant for every caller, since there is only one shared session.
            return AnonymousSessionId;
        }
    }

    string IStateHelper.GetSessionId(GlobalState owner, ExecutionOptions executionOptions)
    {
        return AnonymousSessionId;
    }
   
    Guid IStateHelper.GetSessionUid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return _anonymousRequestUid;
    }

    string IStateHelper.GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The user name is the session constant, so every caller reports the same anonymous name.
        return AnonymousSessionId;
    }

    bool IStateHelper.IsSharedSession => true;

    public IEnumerable<SessionData> GetSessions(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        // Yields exactly one entry, with its variable count taken live from the shared store at
        // the moment of enumeration.
        yield return new SessionData(
                        owner,
                        executionOptions,
                        "asp-net-shared",
                        null,
                        true,
                        DateTime.UtcNow,
                        null,
                        _sessionVariables.Count,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null, 0, 0);
    }
}

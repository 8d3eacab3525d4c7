/*
 * Keeps per-session variable bags for ASP.NET Core requests in a process-wide pool keyed by
 * session ID, works out which session the current call belongs to, and ends sessions once they
 * expire. Every state read or write goes through GetCurrentSession. It gets the ID from
 * HandleSessionTicket, which uses a ticket in the ambient SessionScope slot or else the subclass's
 * GetSessionId, then creates the bag on first use inside a request, runs the start callback once
 * and slides the expiration forward. A second static dictionary maps each session ID to a UID, and
 * a ticket stays valid only while its ID still maps to the same UID. Each constructor call starts
 * a background loop that ends expired sessions, while EndAllSessionsAsync and TerminateAllSessions
 * end every session on demand. Both dictionaries and the clean-up statistics are static, so all
 * instances share one pool.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.Authentication.Basic;
using Draritix.Web.Core.CentralizedMonitoring;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core
{
    /// <summary>
    /// Implementation of IStateHelper for pure ASP.NET Core, i.e. not combined with ASP.NET.
    /// </summary>
    public abstract class AspNetCoreStateHelperBase
        : IStateHelper
        , ISignedHelper
        , IStateHelperSessionAvailability
    {
        /// <summary>
        /// Key to temporarily store that the session was initialized.
        /// </summary>
        public const string SessionInitializedKey = "Draritix.SessionState.Initialized";

        /// <summary>
        /// 10 minutes.
        /// </summary>
        private const int DefaultSessionExpirationTimeSeconds = 600;

        /// <summary>
        /// Shortest delay between clean ups when there are no sessions.
        /// </summary>
        private const int MinimumIdleCleanUpDelaySeconds = 60;

        /// <summary>
        /// Longest delay between clean ups when there are no sessions.
        /// </summary>
        private const int MaximumIdleCleanUpDelaySeconds = 3600;

        /// <summary>
        /// 10 minutes.
        /// </summary>
        private int _sessionExpirationTimeSeconds = DefaultSessionExpirationTimeSeconds;

        /// <summary>
        /// Passed unchanged into every AspNetCoreSessionVariables built by CreateNewSession; this
        /// class never invokes it itself.
        /// </summary>
        private readonly Action<GlobalState, ExecutionOptions, string, string, object> _setValidator;
        /// <summary>
        /// May be null; HttpContextNullable then yields null and every call is treated as running
        /// outside a request, so only sessions that already exist in the pool can be used.
        /// </summary>
        private IHttpContextAccessor? _httpContextAccessor;
        /// <summary>
        /// Called from GetCurrentSession at most once per session bag, right after the initialized
        /// marker is first stored, with the session UID and the HttpContext of the request that
        /// created the bag.
        /// </summary>
        private Action<GlobalState, ExecutionOptions, string , Guid, HttpContext, AspNetCoreSessionVariables>? _onSessionStart;
        /// <summary>
        /// Awaited before a session is dropped by the clean-up loop, TerminateAllSessions and
        /// EndAllSessionsAsync; when null, the loop and TerminateAllSessions still drop sessions,
        /// but EndAllSessionsAsync ends none.
        /// </summary>
        private Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, Task>? _onSessionEnd;
        /// <summary>
        /// A true result keeps a session alive whatever its expiration date; during a clean-up pass
        /// it is called once in IsExpired and again in DescribeSession, so it must give a
        /// consistent answer when asked twice.
        /// </summary>
        private Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, bool>? _onValidateSessionInUse;

        /// <summary>
        /// Maximum number of hosts for which the use of the session state without explicit session management is traced.
        /// </summary>
        private const int MaxLoggedExplicitSessionHosts = 100;

        /// <summary>
        /// Maximum time in milliseconds to end the live sessions on shutdown.
        /// </summary>
        private const int MaxShutdownBudgetMs = 1000;

        /// <summary>
        /// Subclasses supply whether sessions are shared, the user name for the current context and
        /// the raw session ID; GetSessionId is the fallback source of IDs whenever no ticket is in
        /// play, and an empty result makes GetCurrentSession and IssueSessionTicket throw.
        /// </summary>
        protected abstract bool IsSharedSession{get;}
        protected abstract string GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions);
        protected abstract string GetSessionId(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Refuses the use of the state of the session when the request has no session to keep it in.
        /// </summary>
        /// <param name="messageCode">Code telling which part of the session is missing.</param>
        protected static void RaiseSessionStateUnavailableError(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
        {
            // Always throws, so a caller never continues past the call.
            throw new DraritixSystemException(owner, executionOptions, messageCode, "The state of the session is not available.", "Please ensure that session state is configured in the request pipeline before the state helper is used.");
        }

        /// <summary>
        /// Every delegate may be null. A null sessionExpirationTimeSeconds keeps the 600 second
        /// default, and any other value is stored without a range check: session expiry uses it as
        /// given, and only the idle delay of the clean-up loop clamps it.
        /// </summary>
        protected AspNetCoreStateHelperBase(
            IHttpContextAccessor? httpContextAccessor,
            Action<GlobalState, ExecutionOptions, string, Guid, HttpContext, AspNetCoreSessionVariables>? onSessionStart,
            Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, Task>? onSessionEnd,
            Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, bool>? onValidateSessionInUse,
            int? sessionExpirationTimeSeconds,
            Action<GlobalState, ExecutionOptions, string, string, object> setValidator)
        {
            _httpContextAccessor = httpContextAccessor;
            _onSessionStart = onSessionStart;
            _onSessionEnd = onSessionEnd;
            _onValidateSessionInUse = onValidateSessionInUse;
            _setValidator = setValidator;

            if (sessionExpirationTimeSeconds.HasValue)
            {
                _sessionExpirationTimeSeconds = sessionExpirationTimeSeconds.Value;
            }

            // Must come after the fields are assigned, because the loop reads the expiration time
            // and callbacks as soon as it starts. The async method runs synchronously up to its
            // first await, so the first clean-up pass already runs inside this constructor; the
            // returned task is discarded and the loop catches its own errors.
            _ = RunSessionsGarbageCollection();
        }

        /// <summary>
        /// Returns a snapshot of the session variable bags for the current pool, with no session state involvement.
        /// Used to operate on the sessions from a timer that carries no request context.
        /// </summary>
        public IReadOnlyList<(string SessionId, AspNetCoreSessionVariables SessionVariables)> GetSessionVariablesSnapshot()
        {
            // Enumerating a ConcurrentDictionary takes no lock, so sessions added or removed
            // during the copy may or may not appear; the array itself is not affected by later
            // changes to the pool.
            return _sessions.Select(e => (e.Key, e.Value)).ToArray();
        }

        /// <summary>
        /// Yield all sessions for the current pool.
        /// </summary>
        public IEnumerable<SessionData> GetSessions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Iterator method: nothing runs until the caller enumerates, and each SessionData
            // reflects the session as it stands at that moment, not when GetSessions was called.
            foreach (var session in _sessions.Values)
            {
                yield return new SessionData(
                    owner,
                    executionOptions,
                    session.SessionId,
                    session.AspNetCoreSessionId,
                    session.InUse,
                    session.StartDateUtc,
                    session.ExpirationDateUtc,
                    session.Count,
                    session.OriginRequestUrl,
                    session.OriginIpV6Address,
                    session.OriginRequestId,
                    session.OriginMethod,
                    session.OriginUserAgent,
                    session.OriginReferer,
                    session.UserName,
                    session.UserEmailAddress,
                    session.NumberOfActiveRequests,
                    session.NumberOfRequests
                );
            }
        }

        /// <summary>
        /// Null outside a request, and also when no accessor was given; several methods use this to
        /// choose between the request path and the ticket-only path.
        /// </summary>
        protected HttpContext? HttpContextNullable {  get { return _httpContextAccessor?.HttpContext; } }

        /// <summary>
        /// Gets the HTTP context.
        /// </summary>
        protected HttpContext HttpContext {
            get {
                // Unlike HttpContextNullable, this throws when there is no context, so use it only
                // on paths that have already established that a request is running.
                var httpContext = _httpContextAccessor?.HttpContext;
                
                // Uses its own automatic owner and default options because the caller's owner is
                // not available inside a property getter.
                if(httpContext == null)
                {
                    var owner = GlobalState.ForAuto();
                    var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner);

                    throw new DraritixSystemException(owner, executionOptions, "itgenacr013", "This ASP.NET Core application uses multiple sessions but the session is missing.", "Please ensure sessionState in web.config section 'system.web' is set to 'InProc'. Also check that OnApplicationStart does not refer to a data context.");
                }

                return httpContext;
            }
        }

        /// <inheritdoc/>
        A IStateHelper.Get<A>(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            // Resolves the current session on every call, so a plain read inside a request can
            // also create the session, fire the start callback and push its expiration out.
            return GetCurrentSession(owner, executionOptions).Get<A>(owner, executionOptions, key);
        }

        /// <inheritdoc/>
        Task<A> IStateHelper.GetAsync<A>(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            // The six nulls between key and the trailing nulls are optional arguments of the
            // session bag that this overload leaves unset.
            return GetCurrentSession(owner, executionOptions).GetAsync<A>(owner, executionOptions, null, key, null, null, null, null, null, null);
        }

        /// <inheritdoc/>
        A IStateHelper.Get<A>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<A> creator)
        {
            // Delegates to GetOrSet with the creator, so the value is produced by the session bag
            // only when it decides the key needs a value.
            return GetCurrentSession(owner, executionOptions).GetOrSet<A>(owner, executionOptions, null, key, null, null, null, null, null, null, creator, null);
        }

        /// <inheritdoc/>
        Task<A> IStateHelper.GetAsync<A>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<A>> creator)
        {
            return GetCurrentSession(owner, executionOptions).GetOrSetAsync<A>(owner, executionOptions, null, key, null, null, null, null, null, null, creator, null);
        }

        /// <inheritdoc/>
        A IStateHelper.Get<A>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<A> creator, Func<A, bool> predicate)
        {
            // The predicate is handed through unchanged; how it is applied to an existing value is
            // up to GetOrSet of the session bag.
            return GetCurrentSession(owner, executionOptions).GetOrSet<A>(owner, executionOptions, null, key, null, null, null, null, null, null, creator, predicate);
        }

        /// <inheritdoc/>
        Task<A> IStateHelper.GetAsync<A>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<Task<A>> creator, Func<Task<A>, bool> predicate)
        {
            return GetCurrentSession(owner, executionOptions).GetOrSetAsync<A>(owner, executionOptions, null, key, null, null, null, null, null, null, creator, predicate);
        }

        /// <inheritdoc/>
        void IStateHelper.Set<T>(GlobalState owner, ExecutionOptions executionOptions, string key, T value)
        {
            // Routed through SetValue so the key check runs before any session is resolved.
            SetValue<T>(owner, executionOptions, key, value);
        }

        /// <summary>
        /// Stores a value under the key in the current session.
        /// </summary>
        private void SetValue<T>(GlobalState owner, ExecutionOptions executionOptions, string key, T value)
        {
            // An empty key is refused first, so a bad call neither creates a session nor extends
            // its expiration.
            if (string.IsNullOrEmpty(key))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenasr014", "Key is missing.");
            }

            // Resolving the session here may create it and slide its expiration, exactly as a read
            // does.
            GetCurrentSession(owner, executionOptions).Set<T>(owner, executionOptions, key, value);
        }

        /// <inheritdoc/>
        void IStateHelper.Remove(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            // Any failure, including one from resolving the session, gets the key attached to its
            // Data before it is rethrown with its original stack.
            try
            {
                GetCurrentSession(owner, executionOptions).Remove(owner, executionOptions, key);
            }
            catch (Exception exception)
            {
                // The trailing false is passed as the last argument of AddOrKeepUntyped, next to
                // the key stored under its own Data name.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-aspnet-helper-base-remove-key", key, false);
                throw;
            }
        }

        /// <inheritdoc/>
        void IStateHelper.ClearSession(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Called before the try, so a failure while working out the ID, such as process work
            // or a slot without a ticket outside a request, does not get the session ID attached.
            var sessionId = DetermineSessionId(owner, executionOptions);

            try
            {
                if (string.IsNullOrEmpty(sessionId))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenasr020", "Missing session ID.");
                }

                // Drops both the bag and the UID without running the end callback or clearing the
                // variables; because the UID is gone, IsValidTicket rejects every ticket issued
                // for this session from now on.
                _sessions.TryRemove(sessionId, out _);
                _sessionUids.TryRemove(sessionId, out _);
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-aspnet-helper-base-clear-session-id", sessionId, false);
                throw;
            }
        }

        /// <inheritdoc/>
        string IStateHelper.SessionId => DetermineSessionId(_owner, _executionOptions);

        /// <inheritdoc/>
        string IStateHelper.GetSessionId(GlobalState owner, ExecutionOptions executionOptions) => DetermineSessionId(owner, executionOptions);

        /// <inheritdoc/>
        Guid IStateHelper.GetSessionUid(GlobalState owner, ExecutionOptions executionOptions) => GetSessionUid(owner, executionOptions);

        /// <inheritdoc/>
        string? IStateHelper.GetFrontendUserName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Process work has no front-end user, so it gets null instead of a lookup.
            if (SessionScope.CurrentSlot?.IsProcessWork ?? false)
            {
                return null;
            }

            var ticket = SessionScope.Current;

            // Outside a request there is no HttpContext to read a user from, so the name captured
            // when the ticket was issued is used.
            if (ticket != null && HttpContextNullable == null)
            {
                // Outside of a request, use the user name captured in the ticket.
                return ticket.FrontendUserName ?? GetFrontendUserName(owner, executionOptions);
            }

            // Inside a request, or with no ticket, the subclass decides the user name.
            return GetFrontendUserName(owner, executionOptions);
        }
     
        /// <summary>
        /// Static owner and options used only by the parameterless IStateHelper.SessionId property,
        /// which has no caller context of its own.
        /// </summary>
        private static readonly GlobalState _owner = GlobalState.ForAuto();
        private static readonly ExecutionOptions _executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(_owner);

        /// <summary>
        /// Session variables by session ID.
        /// </summary>
        private static ConcurrentDictionary<string, AspNetCoreSessionVariables> _sessions = new();

        /// <summary>
        /// Session UID by session ID.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Guid> _sessionUids = new();

        /// <summary>
        /// A single static lock shared by all instances and all sessions; it guards only the
        /// check-and-set of the initialized marker in GetCurrentSession.
        /// </summary>
        private static readonly object _sessionStartStoreLock = new();


        /// <summary>
        /// Hosts which already raised a misconfiguration tracing message. Used to avoid repeating the same message for every
        /// call.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> _loggedExplicitSessionHosts = new(StringComparer.Ordinal);

        /// <summary>
        /// Number of session clean ups started.
        /// </summary>
        private static long _sessionGarbageCollectionCheckCounter = 0L;

        /// <summary>
        /// Number of sessions ended by the clean ups.
        /// </summary>
        private static long _sessionsEnded = 0L;

        /// <summary>
        /// Number of sessions whose ending in a clean up failed.
        /// </summary>
        private static long _sessionsEndedWithAnError = 0L;

        /// <summary>
        /// Cumulative time in milliseconds spent on the clean ups.
        /// </summary>
        private static double _sessionsSweepMs = 0d;

        /// <summary>
        /// Forgets the session UID of a session, but only when it is still registered with the provided session UID.
        /// </summary>
        /// <returns>True when the session UID was forgotten.</returns>
        internal static bool ForgetSessionUid(string sessionId, Guid sessionUid)
        {
            // Uses the key-value overload of TryRemove, which removes the entry only when the
            // stored UID equals sessionUid. A caller holding an older UID therefore cannot remove
            // a UID issued after the session was recreated: if the map holds (S1, B), a call with
            // (S1, A) returns false and leaves B in place.
            return _sessionUids.TryRemove(new KeyValuePair<string, Guid>(sessionId, sessionUid));
        }

        /// <summary>
        /// Raises a trace when use of the session state is not explicitly managed, i.e. while the current session has been
        /// resolved from the ASP.NET Core HTTP session context using a host which has no explicit session management.
        /// </summary>
        /// <remarks>
        /// The session state is resolved on every use when the ticketing of the session state is not explicitly managed.
        /// Work which reads or writes the session state while running outside of the ongoing request therefore resolves
        /// to the session of the ongoing request and loses it once the request has ended.
        ///
        /// The trace is raised once per host, for at most a limited number of hosts.
        /// </remarks>
        private static void HandleSessionStateUseBeforeExplicitSessionManagement(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
        {
            // Cheap early exit once the cap is reached, so at most about
            // MaxLoggedExplicitSessionHosts distinct hosts are traced and the set stops growing.
            if(_loggedExplicitSessionHosts.Count >= MaxLoggedExplicitSessionHosts)
            {
                return;
            }

            // A request without a path value is treated as an empty path and normalized to the
            // empty host.
            var path = httpContext.Request.Path.Value ?? string.Empty;
            var host = NormalizePathToHost(path);

            // TryAdd succeeds only for the first caller per normalized host, which limits the
            // warning to one per host even under concurrent requests.
            if(!_loggedExplicitSessionHosts.TryAdd(host, 0))
            {
                return;
            }

            // Traced as a warning with the host as the last argument, because under this mode the
            // session ID is resolved again on every use and work that outlives the request cannot
            // find its session afterwards.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The session state is used on '{host}' (first seen as '{path}') before or without UseDraritixSessionTicket; the session is resolved on every use and work outliving the request loses it.",
                "itgenasr056",
                LoggingLevel.Warning,
                null,
                host
            );
        }
       
        /// <summary>
        /// Normaliseert een request pad naar het host deel.
        ///
        /// Identificatoren in het pad (GUID's en numerieke waarden) worden vervangen door '{id}'.
        /// </summary>
        /// <param name="path">Request pad, bijv. 'api/instances/1' of 'app/about.aspx/status'.</param>
        /// <returns>Host deel, bijv. 'api/instances/{id}' of 'app/about.aspx/status'.</returns>
        internal static string NormalizePathToHost(string path)
        {
            // Splitting keeps empty segments, so '/api/instances/1' gives '', 'api', 'instances',
            // '1' and the leading slash comes back when the segments are joined.
            var segments = path.Split('/');

            for(var index = 0; index < segments.Length; index++)
            {
                var segment = segments[index];

                // Empty segments come from leading, trailing or doubled slashes; they are left as
                // they are so the slashes are preserved.
                if(segment.Length == 0)
                {
                    continue;
                }

                // Only a segment that parses as a GUID, or that consists wholly of ASCII digits,
                // counts as an identifier; '42' becomes '{id}' while '42a' and '1.5' stay
                // unchanged.
                if(!Guid.TryParse(segment, out _) && !segment.All(char.IsAsciiDigit))
                {
                    continue;
                }

                segments[index] = "{id}";
            }

            // Joining with '/' rebuilds the path, so '/api/instances/42' comes back as
            // '/api/instances/{id}' and different IDs collapse onto one host key.
            return string.Join('/', segments);
        }

        /// <summary>
        /// Determines session id to use.
        /// </summary>
        /// <returns>Session to use.</returns>
        private string HandleSessionTicket(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The ambient slot decides the mode: with no slot there is no ticketing, with a slot
            // the session ID comes from the ticket it holds or a new one issued for it.
            var slot = SessionScope.CurrentSlot;

            if(slot == null)
            {
                // Geen ticketing aanwezig. Gebruik de session state zoals altijd.
                var httpContextBare = HttpContextNullable;

                if(httpContextBare != null)
                {
                    // Only requests are traced, because the host is derived from the request path;
                    // calls outside a request skip the trace and go straight to GetSessionId.
                    HandleSessionStateUseBeforeExplicitSessionManagement(owner, executionOptions, httpContextBare);
                }

                return GetSessionId(owner, executionOptions);
            }

            // Process work may never touch session state; the raise is expected to throw, so no
            // ticket is issued for such a slot.
            if(slot.IsProcessWork)
            {
                StateHelperBase.RaiseSessionStateUnavailableError(owner, executionOptions, "itgenasr058");
            }

            // A slot that disallows tickets behaves like no ticketing at all, with the ID resolved
            // again on each call.
            if(!slot.IsTicketAllowed)
            {
                // Scope zonder ticketing. Gebruik de session state zoals altijd.
                return GetSessionId(owner, executionOptions);
            }

            var ticket = slot.Ticket;
            var http = HttpContextNullable;
            var inHttpRequest = http != null;

            // A ticket becomes invalid once its session ID has been removed from the UID map or
            // maps to a different UID, for instance after ClearSession, a clean-up or a shutdown
            // ending.
            if(ticket != null && !IsValidTicket(ticket))
            {
                // The session of the ticket has ended.
                if(!inHttpRequest)
                {
                    // Outside a request nothing can replace the ended session, so the caller gets
                    // a session-ended error carrying the stale ticket.
                    StateHelperBase.RaiseSessionEndedError(
                        owner,
                        executionOptions,
                        ticket,
                        "itgenasr049"
                    );
                }

                // Inside a request the stale ticket is dropped so the next step issues a fresh one
                // for the request's own session.
                ticket = null;
            }

            // Reached with no ticket at all or with a stale one discarded inside a request.
            if(ticket == null)
            {
                // Only a request can issue a new ticket.
                if(!inHttpRequest)
                {
                    // Issuing needs the request's session ID, so without an HttpContext the use of
                    // session state is refused.
                    StateHelperBase.RaiseSessionStateUnavailableError(owner, executionOptions, "itgenasr053");
                }

                // Storing the new ticket in the slot lets later calls in the same scope, including
                // work that continues after the request ends, reuse this session ID and UID.
                ticket = IssueSessionTicket(owner, executionOptions);
                slot.Set(ticket);
            }

            // The ID of the ticket is returned even when the subclass would now report a different
            // session ID for the request.
            return ticket.SessionId;
        }

        /// <summary>
        /// Validates whether the session ticket is valid by checking whether it is known and not outdated.
        /// </summary>
        /// <param name="ticket">Session ticket to validate.</param>
        private static bool IsValidTicket(SessionTicket ticket)
        {
            // Both checks are needed: a ticket (S1, A) is valid only while S1 is present and still
            // maps to A, so after S1 is removed and a later request stores B for it, the old
            // ticket fails.
            return _sessionUids.TryGetValue(ticket.SessionId, out var sessionUid) && sessionUid == ticket.SessionUid;
        }

        /// <summary>
        /// Issues a new session ticket for the current session with the provided Session Id.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Session ticket.</returns>
        private SessionTicket IssueSessionTicket(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The subclass supplies the ID of the current request; an empty value cannot key the
            // pool and is refused.
            var sessionId = GetSessionId(owner, executionOptions);

            if(string.IsNullOrEmpty(sessionId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenasr051",
                    "Missing session ID.");
            }

            // GetOrAdd reuses an existing UID for the ID, so every ticket issued while the session
            // lives carries the same UID; a new GUID appears only after the entry was removed.
            var sessionUid = _sessionUids.GetOrAdd(sessionId, _ => Guid.NewGuid());

            // The user name is captured now so IStateHelper.GetFrontendUserName can still answer
            // outside the request.
            var sessionUser = GetFrontendUserName(owner, executionOptions);

            // For tracing purposes, track this is issued.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Issue session ticket for session '{sessionId}' ({sessionUid}).",
                "itgenasr052",
                LoggingLevel.Debug,
                null,
                sessionId
            );

            // The ticket bundles ID, UID and user name; its validity is later judged only by
            // IsValidTicket against the UID map.
            return new SessionTicket(owner, executionOptions, SessionTicketKind.AspNetCoreStateHelperBase, sessionId, sessionUid, sessionUser);
        }

        /// <summary>
        /// Indicates whether the session states in general are available.
        /// </summary>
        protected virtual bool IsSessionAvailable { get => true; }
        
        /// <inheritdoc/>
        bool IStateHelperSessionAvailability.GetIsSessionAvailable(GlobalState owner, ExecutionOptions executionOptions) => DetermineIsSessionAvailable(owner, executionOptions);

        /// <summary>
        /// Determines whether a session is available for the current context.
        /// </summary>
        private bool DetermineIsSessionAvailable(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A subclass can switch session state off entirely by overriding IsSessionAvailable;
            // no other check is then made.
            if(!IsSessionAvailable)
            {
                return false;
            }

            var sessionSlot = SessionScope.CurrentSlot;

            // Process work never has a session, matching DetermineSessionId and
            // HandleSessionTicket, which refuse it.
            if(sessionSlot?.IsProcessWork == true)
            {
                return false;
            }

            // A running request can always issue a new ticket, so availability is reported without
            // looking at the pool.
            if(HttpContextNullable != null)
            {
                // Met HttpContext kan een nieuw SessionTicket worden uitgegeven.
                return true;
            }

            // Outside a request only a valid ticket whose session is still in the pool counts; a
            // missing slot, a missing ticket or an ended session all yield false.
            var ticket = sessionSlot?.Ticket;

            // The pool check matters because the UID map and the pool are separate dictionaries; a
            // UID can exist for an ID whose bag has not been created yet, and GetCurrentSession
            // refuses to create one outside a request.
            return ticket != null && IsValidTicket(ticket) && _sessions.ContainsKey(ticket.SessionId);
        }

        /// <inheritdoc/>
        bool IStateHelper.IsSharedSession => this.IsSharedSession;
        
        /// <summary>
        /// Gets session UID to use.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <returns></returns>
        protected Guid GetSessionUid(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A valid ticket wins, so work holding a ticket keeps reporting the UID it was issued
            // with.
            var ticket = SessionScope.Current;

            if(ticket != null)
            {
                if(IsValidTicket(ticket))
                {
                    // Valid so far, so accept the ticket.
                    return ticket.SessionUid;
                }
                
                // A stale ticket outside a request is an error; inside a request the code falls
                // through and uses the request's session instead.
                if(HttpContextNullable == null)
                {
                    StateHelperBase.RaiseSessionEndedError(owner, executionOptions, ticket, "itgenasr050");
                }
            }
            
            // DetermineSessionId returns the ticket's ID whenever a ticket is present, so a stale
            // ticket in a request still decides the ID, and GetOrAdd then creates a new UID for it
            // if the old entry is gone.
            var sessionId = DetermineSessionId(owner, executionOptions);

            return _sessionUids.GetOrAdd(sessionId, e => Guid.NewGuid());
        }

        /// <summary>
        /// Gets the session ID, taking a session ticket into account.
        /// </summary>
        private string DetermineSessionId(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Same refusal for process work as elsewhere, checked before the ticket so process
            // work cannot read a session ID even when a ticket is present.
            if(SessionScope.CurrentSlot?.IsProcessWork == true)
            {
                StateHelperBase.RaiseSessionStateUnavailableError(owner, executionOptions, "itgenasr057");
            }

            var sessionTicket = SessionScope.Current;

            if(sessionTicket != null)
            {
                // The ticket's ID is returned without checking IsValidTicket; validity is enforced
                // by HandleSessionTicket and GetSessionUid, not here.
                return sessionTicket.SessionId;
            }

            // Een slot zonder ticket en zonder HttpContext heeft geen sessie.
            if(SessionScope.CurrentSlot != null && HttpContextNullable == null)
            {
                // A slot without a ticket and without a request has no way to resolve a session,
                // so session state is refused instead of calling the subclass with no HttpContext.
                StateHelperBase.RaiseSessionStateUnavailableError(owner, executionOptions, "itgenasr055");
            }

            // Covers the no-slot case and slots used inside a request, where the subclass reads
            // the ID from the HttpContext.
            return GetSessionId(owner, executionOptions);
        }

        /// <summary>
        /// Gets the current session.
        /// </summary>
        /// <param name="owner">State of owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns></returns>
        public AspNetCoreSessionVariables GetCurrentSession(GlobalState owner, ExecutionOptions executionOptions)
        {
            // HandleSessionTicket may issue and store a ticket as a side effect, so calling this
            // method inside a scope pins that scope to the resulting session.
            var sessionId = HandleSessionTicket(owner, executionOptions);

            // An empty ID cannot key the pool, so the call fails before any session is created.
            if(string.IsNullOrEmpty(sessionId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenasr021", "Missing session ID.");
            }

            // The owner is rebound to a copy carrying the resolved session ID for the rest of this
            // method only; the caller's owner object is not changed.
            if(owner.SessionId != sessionId)
            {
                owner = owner.Clone(sessionId);
            }
            
            // Outside a request no bag may be created, because CreateNewSession reads request data
            // from the HttpContext.
            if(HttpContextNullable == null)
            {
                // Outside of a request only an existing session can be used.
                if(_sessions.TryGetValue(sessionId, out var sessionDataReadOnly))
                {
                    return sessionDataReadOnly;
                }

                // The raise is expected to throw. Otherwise, inside a request, GetOrAdd may run
                // CreateNewSession more than once when two requests race for a new ID, but
                // ConcurrentDictionary stores and returns only one of the results.
                StateHelperBase.RaiseSessionStateUnavailableError(owner, executionOptions, "itgenasr048");
            }

            // Step 1: find / create the session in the pool of sessions.
            var sessionData = _sessions.GetOrAdd(sessionId, e => CreateNewSession(owner, executionOptions, e));

            // Step 2: call session start.
            var invokeSessionStart = false;

            // Under the lock, the creator for the initialized marker runs only when GetOrSet finds
            // the marker unset. invokeSessionStart therefore becomes true for just one of several
            // concurrent callers, so the start callback cannot fire twice for the same bag.
            lock (_sessionStartStoreLock)
            {
                // The lock is to avoid start will be called twice due to parallelism. 
                sessionData.GetOrSet<bool>(owner, executionOptions, null, SessionInitializedKey, null, null, null, null, null, null, () =>
                {
                    invokeSessionStart = true;
                    return true;
                }, null);
            }

            // The callback runs outside the lock, so a slow start handler does not block session
            // resolution for other sessions.
            if (invokeSessionStart)
            {
                // Copied to a local so the null check and the call use the same delegate.
                var onSessionStart = _onSessionStart;

                if (onSessionStart != null)
                {
                    // Reuses or creates the UID for the session so the start callback sees the
                    // same UID that tickets for this session will carry.
                    var sessionUid = GetSessionUid(owner, executionOptions);

                    // this.HttpContext is safe to use here because the branch above returns or
                    // refuses whenever no request is running.
                    onSessionStart(owner, executionOptions, sessionId, sessionUid, this.HttpContext, sessionData);
                }
            }

            // Step 3: Make this session not expire for the next period of sessionExpirationTimeSeconds.
            var targetExpirationDateUtc = DateTime.UtcNow.AddSeconds(_sessionExpirationTimeSeconds);

            // Sliding expiration: every resolution pushes the deadline to now plus the expiration
            // time, so with 600 seconds a use at 12:00:00 UTC moves it to 12:10:00.
            // ExtendExpiration returns whether the date actually moved, and monitoring is told
            // only then.
            if (sessionData.ExtendExpiration(targetExpirationDateUtc))
            {
                // Now that the session is actually extended, report it to the centralized monitoring.
                var monitoringClient = HttpContext.RequestServices.GetService<IDraritixCentralizedMonitoring>();

                // GetService returns null when no monitoring client is registered, in which case
                // the extension is simply not reported.
                if (monitoringClient != null)
                {
                    // The UID identifies the session to the monitoring client, and the target date
                    // matches the one just set on the bag.
                    var sessionUid = GetSessionUid(owner, executionOptions);

                    monitoringClient.ExtendSessionExpiration(owner, executionOptions,
                        sessionUid, sessionData, targetExpirationDateUtc);
                }
            }

            // The same bag instance is returned to every caller for this ID until the session is
            // removed from the pool.
            return sessionData;
        }

        /// <summary>
        /// Creates a new session and returns it.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <returns>Sessie.</returns>
        private AspNetCoreSessionVariables CreateNewSession(GlobalState owner, ExecutionOptions executionOptions, string sessionId)
        {
            // The first expiration is set at creation; GetCurrentSession then extends it again on
            // the same call.
            var nowUtc = DateTime.UtcNow;
            var expirationDateUtc = nowUtc.AddSeconds(_sessionExpirationTimeSeconds);

            string? originalSessionIdNullable;

            // Reading HttpContext.Session without the session feature throws, so the ASP.NET Core
            // session is only touched when the session middleware runs; otherwise no ASP.NET Core
            // session ID is recorded.
            if(HttpContext.Features.Get<ISessionFeature>() == null)
            {
                originalSessionIdNullable = null;
            }
            else
            {
                // Writes the resolved ID into the ASP.NET Core session before reading its Id, so
                // the session has content and is kept for later requests.
                HttpContext.Session.SetString("DRARITIX_SESSION_ID", sessionId);
                // Recorded as the ASP.NET Core session ID so the bag can be related to the
                // framework session in traces and SessionData.
                originalSessionIdNullable = HttpContext.Session.Id;
            }

            // The request data captured from here on describes the request that created the
            // session and stays on the bag as its origin, even when later requests use the
            // session.
            var requestDisplayUrl = UriHelper.GetDisplayUrl(HttpContext.Request);
            // The IP address comes from the execution options, not from the connection.
            var requestIpV6Address = executionOptions.GuiExternalIpV6Address;
            var requestId = HttpContext.TraceIdentifier;
            var requestMethod = HttpContext.Request.Method;
            // Header values are converted to nullable strings, so an absent header ends up as null
            // or empty on the bag.
            string? requestUserAgent = HttpContext.Request.Headers.UserAgent;
            string? requestReferer = HttpContext.Request.Headers.Referer;
            // Both the user name and the e-mail address are taken from the request's user and
            // claims at creation time and are not refreshed on later uses.
            var userName = AspNetCoreHelper.GetUserName(owner, executionOptions, HttpContext.User);
            var userEmailAddress = BasicAuthenticationUtility.GetEmailAddressFromClaims(owner, executionOptions, this.HttpContext);

            // Options bound to this HttpContext are used for the trace and handed to the bag,
            // rather than the caller's options.
            var traceExecutionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner, HttpContext);

            // Traced at debug level with the display URL and referer as extra arguments, so the
            // start of each session can be matched to its request.
            DraritixTrace.WriteLine(
                owner,
                traceExecutionOptions,
                $"Start new session with ID '{sessionId}' (ASP.NET Core session ID = '{originalSessionIdNullable}', user agent '{requestUserAgent}').",
                "itgenasr016",
                LoggingLevel.Debug,
                null,
                requestDisplayUrl,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                requestReferer
            );

            // The bag receives the first expiration date, the validator and all origin data; ID
            // and expiration are later read back by the clean-up loop and SessionData.
            return new AspNetCoreSessionVariables(
                owner,
                traceExecutionOptions,
                sessionId,
                expirationDateUtc,
                _setValidator,
                requestDisplayUrl,
                requestIpV6Address,
                requestId,
                requestMethod,
                requestUserAgent,
                requestReferer,
                userName,
                userEmailAddress,
                originalSessionIdNullable);
        }

        /// <summary>
        /// Detects whether the provided session is expired (not in use, date passed, etc).
        /// </summary>
        /// <returns>True when expired.</returns>
        private bool IsExpired(GlobalState owner, ExecutionOptions executionOptions, string sessionId,
            AspNetCoreSessionVariables sessionVariables, DateTime nowUtc)
        {
            // The in-use callback overrides the date, so a session it reports as busy survives a
            // clean-up even long after its expiration date.
            if (_onValidateSessionInUse != null
                && _onValidateSessionInUse(owner, executionOptions, sessionId, sessionVariables)
                )
            {
                // Still in use, so not expired.
                return false;
            }

            // The comparison is lifted over a nullable date, so a bag with no expiration date
            // compares false here and is never expired by date.
            if(sessionVariables.ExpirationDateUtc < nowUtc)
            {
                // Uses a fresh UtcNow rather than nowUtc, so the reported span includes the time
                // spent in the pass so far.
                var startedSpan = DateTime.UtcNow - sessionVariables.StartDateUtc;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The session '{sessionId}' started at {sessionVariables.StartDateUtc} with {sessionVariables.Count:N0} variables has expired at {sessionVariables.ExpirationDateUtc} after {sessionVariables.ExpirationDateMoveCount:N0} expiry prolongations.",
                    "itgenasr006",
                    LoggingLevel.Debug,
                    null,
                    sessionId,
                    startedSpan.TotalMilliseconds,
                    sessionVariables.Count,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    sessionVariables.ExpirationDateMoveCount,
                    sessionVariables.StartDateUtc,
                    sessionVariables.ExpirationDateUtc
                );

                // Only an expired session is traced here; sessions kept alive are only reported by
                // LogCurrentSessionsUseState.
                return true;
            }

            // Not in use and not yet past its date, so the session is kept until a later pass.
            return false;
        }

        /// <summary>
        /// Ends every live session concurrently, for shutdown, waiting no longer than a small time
        /// budget; sessions whose end callback has not finished by then are left as they are.
        /// </summary>
        public async Task EndAllSessionsAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
        {
            // A copy of the pool is taken up front so sessions added while ending do not join this
            // round.
            var liveSessions = _sessions.Select(e => (e.Key, e.Value)).ToArray();

            // With an empty pool there is nothing to end and no budget is spent.
            if(liveSessions.Length == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "No Draritix-managed sessions to end on shutdown.", "itgenasr041", LoggingLevel.Debug);

                return;
            }

            // Without an end callback this method drops nothing, unlike the clean-up loop and
            // TerminateAllSessions, which remove sessions even without one.
            var onSessionEnd = _onSessionEnd;

            if(onSessionEnd == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"No end session handler is registered, so the {liveSessions.Length:N0} live sessions cannot be ended on shutdown.", "itgenasr042", LoggingLevel.Warning, null, null, null, liveSessions.Length);

                return;
            }

            // The wait is capped at MaxShutdownBudgetMs and at what remains of the exit budget, so
            // with 3000 ms left the budget is 1000 ms and with 400 ms left it is 400 ms.
            var budgetMs = (int) Math.Min(
                MaxShutdownBudgetMs,
                BaseSystemHelper.RemainingExitBudgetMs());

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"End {liveSessions.Length:N0} live Draritix-managed sessions on shutdown within {budgetMs:N0} ms.",
                "itgenasr043",
                LoggingLevel.Debug,
                null,
                null,
                null,
                liveSessions.Length,
                null,
                null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null,
                null,
                null,
                false,
                budgetMs
            );

            // End all sessions concurrently, waiting at most the shutdown budget.
            var startUtc = DateTime.UtcNow;
            // One task per session, started in the loop below, so the callbacks run concurrently
            // and a slow session does not hold back the others.
            var endTasks = new List<Task>(liveSessions.Length);

            foreach(var (sessionId, sessionVariables) in liveSessions)
            {
                // EndSessionAsync catches its own failures, so each task completes normally rather
                // than faulting.
                endTasks.Add(EndSessionAsync(owner, executionOptions, onSessionEnd, sessionId, sessionVariables));
            }

            // The combined task is only watched, never awaited on its own, so unfinished endings
            // keep running after this method returns.
            var allEnded = Task.WhenAll(endTasks);

            try
            {
                // Stops waiting when all sessions are ended, the budget has passed, or the token
                // is cancelled; a cancelled delay counts as finished for WhenAny, which ends the
                // wait early.
                await Task.WhenAny(allEnded, Task.Delay(budgetMs, cancellationToken));
            }
            catch (OperationCanceledException) { }

            // Completed tasks are counted at this moment; tasks still running are counted as not
            // ended even if they finish a moment later.
            var ended = endTasks.Count(e => e.IsCompleted);
            var durationMs = (DateTime.UtcNow - startUtc).TotalMilliseconds;

            // The trace level shows whether the budget sufficed: debug when all ended, warning
            // when some were still running.
            if(ended == endTasks.Count)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"All {ended:N0} live Draritix-managed sessions were ended on shutdown in {durationMs:N0} ms.", "itgenasr044", LoggingLevel.Debug, null, null, durationMs, ended);
            }
            else
            {
                // Reports both the number ended and the total, so 3 of 5 means two sessions were
                // still running their end callback when the budget ran out.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Only {ended:N0} of {endTasks.Count:N0} live Draritix-managed sessions were ended within the shutdown budget of {budgetMs:N0} ms; whatever the remainder held open is left to the far end to reclaim.",
                    "itgenasr045", LoggingLevel.Warning, null, null, durationMs, ended, null, null, null, null, null, null, endTasks.Count);
            }
        }

        /// <summary>
        /// Ends a single live session on shutdown and drops it from the pool.
        /// </summary>
        private async Task EndSessionAsync(GlobalState owner, ExecutionOptions executionOptions,
            Func<GlobalState, ExecutionOptions, string, AspNetCoreSessionVariables, Task> onSessionEnd, string sessionId, AspNetCoreSessionVariables sessionVariables)
        {
            try
            {
                // The callback runs before removal, so it still sees the session in the pool and
                // its variables intact.
                await onSessionEnd(owner, executionOptions, sessionId, sessionVariables);

                // Both dictionaries are cleaned, so any ticket for this session fails
                // IsValidTicket from now on.
                _sessions.TryRemove(sessionId, out _);
                _sessionUids.TryRemove(sessionId, out _);

                // Clearing comes last, after the callback is done with the variables.
                sessionVariables.Clear(owner, executionOptions);
            }
            catch(Exception exception)
            {
                // On shutdown there is no caller to report to, so the failure is only traced.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Ending session '{sessionId}' on shutdown failed: {exception.GetAllMessages(owner, executionOptions)}", "itgenasr046", LoggingLevel.Warning,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, sessionId);
            }
        }

        /// <summary>
        /// Ends every session one after another, whatever its expiration or in-use state, and
        /// throws at the end when any of them failed. On a failure the session stays in the pool
        /// and keeps its UID, because removal follows the callback inside the same try.
        /// </summary>
        public async Task TerminateAllSessions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Taken before the snapshot, for tracing only; the pool may change while sessions are
            // being ended.
            var countBefore = _sessions.Count;

            // Shares the counter with the clean-up loop, so CleanUpStatistics counts both kinds of
            // passes in its first value.
            var sessionGarbageCollectionCheckCounter = Interlocked.Increment(ref _sessionGarbageCollectionCheckCounter);
            var sessionGarbageCollectionCheckCounterText = sessionGarbageCollectionCheckCounter.ToString();
            
            var garbageCollectionStartUtc = DateTime.UtcNow;
            
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Clean up all Draritix-managed sessions from a pool with {countBefore:N0} sessions.",
                "itgenasr030",
                LoggingLevel.Debug,
                null,
                sessionGarbageCollectionCheckCounterText,
                null,
                countBefore
            );

            // All sessions are terminated.
            var currentSessions = _sessions.Select(e => (e.Key, e.Value, true)).ToArray();

            // Every entry carries terminate = true, so the trace lists all sessions as about to be
            // terminated, grouped by whether they are in use.
            LogCurrentSessionsUseState(owner, executionOptions, currentSessions);

            // The filter on the third element keeps all entries, since every entry was marked for
            // termination.
            var sessionsToDestroy = currentSessions
                .Where(s => s.Item3).Select(s => (s.Item1, s.Item2))
                .ToArray();

            var sessionEndExceptions = new List<Exception>();

            var sessionToDestroyCount = sessionsToDestroy.Length;

            var sessionsDestroyedCount = 0;

            var sessionsDestroyedWithAnErrorCount = 0;

            // An empty pool only produces a trace, but still adds its short duration to the
            // cumulative time and still counts as a pass.
            if(sessionsToDestroy.Any())
            {
                foreach(var (sessionId, sessionVariables) in sessionsToDestroy)
                {
                    try
                    {
                        // There may be a delegate action set to clean up local information related to the respective session.
                        var onSessionEndCopy = _onSessionEnd;
                        if(onSessionEndCopy != null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Run end session handler for session ID '" + sessionId + "'.",
                                "itgenasr031",
                                LoggingLevel.Debug,
                                null,
                                sessionGarbageCollectionCheckCounterText,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                sessionToDestroyCount,
                                sessionsDestroyedCount,
                                sessionsDestroyedWithAnErrorCount,
                                sessionId
                            );

                            // Awaited one session at a time, so one slow end callback delays the
                            // removal of all later sessions.
                            await onSessionEndCopy(owner, executionOptions, sessionId, sessionVariables);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No end session handler for session ID '" + sessionId + "'.",
                                "itgenasr032",
                                LoggingLevel.Debug,
                                null,
                                sessionGarbageCollectionCheckCounterText,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                sessionToDestroyCount,
                                sessionsDestroyedCount,
                                sessionsDestroyedWithAnErrorCount,
                                sessionId
                            );
                        }

                        // Finally remove from the dictionary.
                        if(_sessions.TryRemove(sessionId, out _))
                        {
                            // The bag is found and removed, so the bag's size and expiration date
                            // are traced before it is cleared.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Forget Draritix state-managed session '{sessionId}' with {sessionVariables.Count:N0} elements that expired at {sessionVariables.ExpirationDateUtc} (UTC).",
                                "itgenasr033",
                                LoggingLevel.Debug,
                                null,
                                sessionGarbageCollectionCheckCounterText,
                                null,
                                sessionVariables.Count,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                sessionToDestroyCount,
                                sessionsDestroyedCount,
                                sessionsDestroyedWithAnErrorCount,
                                sessionId
                            );

                            // Only the names of the variables are traced, in sorted order, not
                            // their values.
                            var sessionContentVariableNames = StringifyFormat.JoinNull(", ", sessionVariables.Keys.OrderBy(e => e));

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Purged contents of {sessionVariables.Count:N0} session variables: {sessionContentVariableNames}.",
                                "itgenasr034",
                                LoggingLevel.Debug,
                                null,
                                sessionGarbageCollectionCheckCounterText,
                                null,
                                sessionVariables.Count,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                sessionToDestroyCount,
                                sessionsDestroyedCount,
                                sessionsDestroyedWithAnErrorCount,
                                sessionId
                            );
                        }
                        else
                        {
                            // Another caller, such as ClearSession or the clean-up loop, removed
                            // the bag first; the UID is still removed and the bag still cleared
                            // below.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Could not forget Draritix state-managed session '{sessionId}' with {sessionVariables.Count:N0} elements that expired at {sessionVariables.ExpirationDateUtc} (UTC).",
                                "itgenasr035",
                                LoggingLevel.Warning,
                                null,
                                sessionGarbageCollectionCheckCounterText,
                                null,
                                sessionVariables.Count,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                sessionToDestroyCount,
                                sessionsDestroyedCount,
                                sessionsDestroyedWithAnErrorCount,
                                sessionId
                            );
                        }

                        // The UID is removed without comparing it, unlike ForgetSessionUid, so
                        // tickets for this ID become invalid even if a newer UID had been stored.
                        _sessionUids.TryRemove(sessionId, out _);

                        // Call the clear method to clear all the elements from the session and remove them.
                        sessionVariables.Clear(owner, executionOptions);

                        // Also track we destroyed a session.
                        sessionsDestroyedCount++;

                        // The process-wide total is updated atomically because several passes can
                        // run at once.
                        Interlocked.Increment(ref _sessionsEnded);
                    }
                    catch(Exception f)
                    {
                        // The failure is traced with the exception data, and the loop continues
                        // with the next session.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Garbage collection of session '" + sessionId + "' failed: " + f.ToStringWithData(owner, executionOptions),
                            "itgenasr036",
                            LoggingLevel.Error,
                            null,
                            sessionGarbageCollectionCheckCounterText,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            sessionToDestroyCount,
                            sessionsDestroyedCount,
                            sessionsDestroyedWithAnErrorCount,
                            sessionId
                        );

                        // Failures are collected rather than thrown at once, so the remaining
                        // sessions are still ended.
                        sessionEndExceptions.Add(f);

                        sessionsDestroyedWithAnErrorCount++;

                        Interlocked.Increment(ref _sessionsEndedWithAnError);
                    }
                }
            }
            else
            {
                // Reached only when the pool was already empty at the snapshot.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No sessions to clean from a pool with {countBefore:N0} sessions.",
                    "itgenasr037",
                    LoggingLevel.Debug,
                    null,
                    sessionGarbageCollectionCheckCounterText,
                    null,
                    countBefore
                );
            }
            
            // Covers the whole pass, including every awaited end callback.
            var elapsed = DateTime.UtcNow - garbageCollectionStartUtc;

            var durationMs = elapsed.TotalMilliseconds;

            // Running total of the time spent cleaning.
            double cumulativeGarbageCollectionMs;

            // There is no Interlocked.Add for double, so the total is updated with
            // compare-and-exchange: with 250 stored and a 40 ms pass it writes 290 only if the
            // field still holds 250; if another pass already wrote 260 it rereads and writes 300.
            do
            {
                var current = Volatile.Read(ref _sessionsSweepMs);
                cumulativeGarbageCollectionMs = current + durationMs;
                if(Interlocked.CompareExchange(ref _sessionsSweepMs, cumulativeGarbageCollectionMs, current) == current)
                {
                    break;
                }
            } while(true);

            // The remaining count is read after the pass, so sessions created meanwhile appear in
            // it.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"{_sessions.Count:N0} Draritix state-managed sessions remain after destroying {sessionsToDestroy.Length:N0} sessions. Clean up took {durationMs:N0} ms.",
                "itgenasr038",
                LoggingLevel.Debug,
                null,
                sessionGarbageCollectionCheckCounterText,
                durationMs,
                _sessions.Count,
                null,
                null,
                null,
                null,
                null,
                null,
                sessionsToDestroy.Length
            );

            // Thrown only after every session was tried, so a single failure does not stop the
            // others from being ended.
            if (sessionEndExceptions.Any())
            {
                // The collected failures are simplified and attached to one exception, which
                // carries the count in its message.
                var simplifiedExceptions = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, sessionEndExceptions);

                throw new DraritixSystemException(owner, executionOptions, "itgenasr039",
                    $"Could not clean up all Draritix state-managed sessions due to {sessionEndExceptions.Count:N0} exceptions.",
                    null, null, null, simplifiedExceptions);
            }
        }

        /// <summary>
        /// Returns sessions clean statistics: number of clean ups, sessions ended and sessions ended with an error, and the cumulative time spent on the clean ups.
        /// </summary>
        public static (long SessionsEvaluated, long SessionsEnded, long SessionsEndedWithAnError, double CumulativeMilliseconds) CleanUpStatistics()
        {
            // Reads each value separately, so the tuple is not a consistent snapshot of one
            // moment; long counters are read with Interlocked.Read so they are not torn on 32-bit
            // platforms.
            return
                (
                    Interlocked.Read( ref _sessionGarbageCollectionCheckCounter),
                    Interlocked.Read( ref _sessionsEnded),
                    Interlocked.Read( ref _sessionsEndedWithAnError),
                    Volatile.Read(ref _sessionsSweepMs)
                );
        }

        /// <summary>
        /// Periodically cleans up expired sessions until the process shuts down.
        /// </summary>
        private async Task RunSessionsGarbageCollection()
        {
            // Run outside of the activity of any request.
            Activity.Current = null;

            // The Activity cleared above applies only inside this async loop and is not visible to
            // the constructor that started it; its own event owner and default options serve every
            // trace and callback of the loop.
            var owner = GlobalState.ForEvent();
            var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(owner);

            // Delay when no next expiration is known: a fifth of the session expiration time, but at least one minute.
            var shortestDelayMilliseconds = Math.Max(_sessionExpirationTimeSeconds * 1000 / 5, 60000);

            // Counts waits whose result was non-zero, resetting to zero otherwise, and is passed
            // into the next Delay call. Above, the fallback delay is a fifth of the expiration
            // time but at least 60000 ms, so 600 seconds gives 120000 ms.
            var consecutiveErrors = 0;

            // Checked once per pass; shutdown during a wait is handled by the cancellation catches
            // instead.
            while (!BaseSystemHelper.IsShuttingDown)
            {
                // Every pass gets a number, used both in CleanUpStatistics and as a correlation
                // value in all traces of the pass.
                var sessionGarbageCollectionCheckCounter = Interlocked.Increment(ref _sessionGarbageCollectionCheckCounter);
                var sessionGarbageCollectionCheckCounterText = sessionGarbageCollectionCheckCounter.ToString();

                DateTime? targetExpirationDateUtc = null;

                try
                {
                    var nowUtc = DateTime.UtcNow;

                    // The count is read once; it decides between the clean-up branch and the idle
                    // branch.
                    var countBefore = _sessions.Count;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Start clean up #{sessionGarbageCollectionCheckCounter} of expired Draritix-managed sessions from a pool with {countBefore:N0} sessions.",
                        "itgenasr025",
                        LoggingLevel.Debug,
                        null,
                        sessionGarbageCollectionCheckCounterText,
                        null,
                        countBefore,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        _sessionsEnded,
                        _sessionsEndedWithAnError,
                        _sessionsSweepMs
                    );

                    // Only a non-empty pool is evaluated; an empty pool schedules the next pass
                    // from the expiration time in the idle branch.
                    if(countBefore > 0)
                    {
                        // Measure start clean up period.
                        var garbageCollectionStartUtc = DateTime.UtcNow;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Clean up expired Draritix-managed sessions from a pool with {countBefore:N0} sessions.",
                            "itgenasr007",
                            LoggingLevel.Debug,
                            null,
                            sessionGarbageCollectionCheckCounterText,
                            null,
                            countBefore
                        );

                        // Each session is judged against the same nowUtc, so the result does not
                        // depend on how long evaluating the others took.
                        var currentSessions = _sessions.Select(e => (e.Key, e.Value, IsExpired(owner, executionOptions, e.Key, e.Value, nowUtc))).ToArray();

                        LogCurrentSessionsUseState(owner, executionOptions, currentSessions);
                        
                        // The earliest expiration of the sessions that remain.
                        targetExpirationDateUtc = currentSessions
                            .Where(s => !s.Item3).Select(s => s.Item2.ExpirationDateUtc)
                            .WhereNotNull().OrderBy(e => e).FirstOrDefault();

                        // Only sessions found expired are ended; the earliest expiration of the
                        // rest, computed above, decides when the next pass runs.
                        var sessionsToDestroy = currentSessions
                            .Where(s=>s.Item3).Select(s => (s.Item1, s.Item2))
                            .ToArray();

                        var sessionEndExceptions = new List<Exception>();

                        var countSessionsToDestroy = sessionsToDestroy.Length;

                        var countDestroyedSessions = 0;

                        var countDestroyedSessionsWithError = 0;

                        if (sessionsToDestroy.Any())
                        {
                            // Sessions are ended one after another, each awaiting its end callback
                            // before the next starts.
                            foreach (var (sessionId, sessionVariables) in sessionsToDestroy)
                            {
                                try
                                {
                                    // There may be a delegate action set to clean up local information related to the respective session.
                                    var onSessionEndCopy = _onSessionEnd;
                                    if (onSessionEndCopy != null)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            "Run end session handler for session ID '" + sessionId + "'.",
                                            "itgenasr008",
                                            LoggingLevel.Debug,
                                            null,
                                            sessionGarbageCollectionCheckCounterText,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            countSessionsToDestroy,
                                            countDestroyedSessions,
                                            countDestroyedSessionsWithError,
                                            sessionId
                                        );

                                        // The callback still sees the session in the pool; removal
                                        // happens in the finally below.
                                        await onSessionEndCopy(owner, executionOptions, sessionId, sessionVariables);
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            "No end session handler for session ID '" + sessionId + "'.",
                                            "itgenasr009",
                                            LoggingLevel.Debug,
                                            null,
                                            sessionGarbageCollectionCheckCounterText,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            countSessionsToDestroy,
                                            countDestroyedSessions,
                                            countDestroyedSessionsWithError,
                                            sessionId
                                        );
                                    }
                                }
                                catch (Exception f)
                                {
                                    // A failing callback is traced at error level, but unlike
                                    // TerminateAllSessions the session is still removed by the
                                    // finally.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Garbage collection of session '{sessionId}' failed: {f.ToStringWithData(owner, executionOptions)}",
                                        "itgenasr017",
                                        LoggingLevel.Error,
                                        null,
                                        sessionGarbageCollectionCheckCounterText,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        countSessionsToDestroy,
                                        countDestroyedSessions,
                                        countDestroyedSessionsWithError,
                                        sessionId
                                    );
                                    
                                    // Collected so the pass can report all failures together after
                                    // every expired session was handled.
                                    sessionEndExceptions.Add(f);

                                    countDestroyedSessionsWithError++;
                                    // Counts per session whose callback failed, across all passes.
                                    _sessionsEndedWithAnError++;
                                }
                                finally
                                {
                                    // Finally remove from the dictionary, also when the end session handler failed.
                                    if (_sessions.TryRemove(sessionId, out _))
                                    {
                                        // The bag was still in the pool and has now been removed.
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Forget Draritix state-managed session '{sessionId}' with {sessionVariables.Count:N0} elements that expired at {sessionVariables.ExpirationDateUtc} (UTC).",
                                            "itgenasr013",
                                            LoggingLevel.Debug,
                                            null,
                                            sessionGarbageCollectionCheckCounterText,
                                            null,
                                            sessionVariables.Count,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            countSessionsToDestroy,
                                            countDestroyedSessions,
                                            countDestroyedSessionsWithError,
                                            sessionId
                                        );

                                        // Only variable names are traced, sorted, never their
                                        // values.
                                        var sessionContentVariableNames = StringifyFormat.JoinNull(", ", sessionVariables.Keys.OrderBy(e => e));

                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Purged contents of {sessionVariables.Count:N0} session variables: {sessionContentVariableNames}.",
                                            "itgenasr010",
                                            LoggingLevel.Debug,
                                            null,
                                            sessionGarbageCollectionCheckCounterText,
                                            null,
                                            sessionVariables.Count,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            countSessionsToDestroy,
                                            countDestroyedSessions,
                                            countDestroyedSessionsWithError,
                                            sessionId
                                        );
                                    }
                                    else
                                    {
                                        // Another caller removed the bag first; UID removal and
                                        // clearing still follow.
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Could not forget Draritix state-managed session '{sessionId}' with {sessionVariables.Count:N0} elements that expired at {sessionVariables.ExpirationDateUtc} (UTC).",
                                            "itgenasr018",
                                            LoggingLevel.Warning,
                                            null,
                                            sessionGarbageCollectionCheckCounterText,
                                            null,
                                            sessionVariables.Count,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            countSessionsToDestroy,
                                            countDestroyedSessions,
                                            countDestroyedSessionsWithError,
                                            sessionId
                                        );
                                    }

                                    // Removing the UID makes every outstanding ticket for this
                                    // session invalid, so work holding one gets a session-ended
                                    // error outside a request.
                                    _sessionUids.TryRemove(sessionId, out _);

                                    // Call the clear method to clear all the elements from the session and remove them.
                                    sessionVariables.Clear(owner, executionOptions);

                                    // Also track we destroyed a session.
                                    countDestroyedSessions++;
                                    // Counted in the finally, so sessions whose end callback
                                    // failed are also counted as ended, besides being counted as
                                    // failed.
                                    _sessionsEnded++;
                                }
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"No sessions to clean from a pool with {countBefore:N0} sessions.",
                                "itgenasr027",
                                LoggingLevel.Debug,
                                null,
                                sessionGarbageCollectionCheckCounterText,
                                null,
                                countBefore
                            );
                        }

                        // Measures only the clean-up branch, not the idle branch or the sleep.
                        var elapsed = DateTime.UtcNow - garbageCollectionStartUtc;

                        // Running total of the time spent cleaning.
                        _sessionsSweepMs += elapsed.TotalMilliseconds;

                        // Reports the pool size after removal, which can include sessions created
                        // during the pass.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"{_sessions.Count:N0} Draritix state-managed sessions remain after destroying {sessionsToDestroy.Length:N0} sessions. Clean up took {elapsed.TotalMilliseconds:N0} ms.",
                            "itgenasr011",
                            LoggingLevel.Debug,
                            null,
                            sessionGarbageCollectionCheckCounterText,
                            elapsed.TotalMilliseconds,
                            _sessions.Count,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            sessionsToDestroy.Length
                        );

                        // The throw is caught by the outer catch below, which traces it and waits
                        // 12000 ms instead of the computed delay, so a pass with a failing
                        // callback is followed by the next pass after about 12 seconds.
                        if (sessionEndExceptions.Any())
                        {
                            var simplifiedExceptions = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, sessionEndExceptions);

                            throw new DraritixSystemException(owner, executionOptions, "itgenasr003",
                                $"Could not clean up all Draritix state-managed sessions due to {sessionEndExceptions.Count:N0} exceptions.",
                                null, null, null, simplifiedExceptions);
                        }
                    }
                    else
                    {
                        // With an empty pool the next pass is scheduled after the expiration time
                        // clamped to 60 through 3600 seconds: 600 stays 600, 30 becomes 60 and
                        // 7200 becomes 3600.
                        targetExpirationDateUtc = DateTime.UtcNow.AddSeconds(Math.Min(Math.Max(_sessionExpirationTimeSeconds, MinimumIdleCleanUpDelaySeconds), MaximumIdleCleanUpDelaySeconds));

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No Draritix-managed sessions to clean up for expiry from pool of {countBefore:N0} sessions.",
                            "itgenasr022",
                            LoggingLevel.Debug,
                            null,
                            sessionGarbageCollectionCheckCounterText,
                            null,
                            countBefore,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            targetExpirationDateUtc
                        );
                    }

                    // One timestamp is used both for the fallback target and for the sleep span,
                    // so the two agree.
                    var timeStamp = DateTime.UtcNow;

                    // Only when no target was set; the fallback then is the shortest delay
                    // computed before the loop.
                    if (!targetExpirationDateUtc.HasValue)
                    {
                        targetExpirationDateUtc = timeStamp.AddMilliseconds(shortestDelayMilliseconds);
                    }

                    // Can be negative when the earliest remaining expiration has already passed by
                    // the time the pass ends.
                    var sleepFor = targetExpirationDateUtc.Value - timeStamp;

                    // The sleep is never shorter than 60000 ms: a session expiring in 90 seconds
                    // gives 90000 ms, one expiring in 20 seconds or already past gives 60000 ms.
                    var sleepForMilliseconds = Math.Max((int)sleepFor.TotalMilliseconds, 60000);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Next clean up in {sleepForMilliseconds:N0} ms (calculated from {targetExpirationDateUtc}).",
                        "itgenasr026",
                        LoggingLevel.Debug,
                        null,
                        null,
                        sleepForMilliseconds
                    );

                    // The wait is tied to the shutdown token, so shutdown can cut it short; a
                    // non-zero result raises the consecutive error count and zero resets it.
                    if ((await Data.ThreadUtility.Delay(owner, executionOptions, null, sleepForMilliseconds, BaseSystemHelper.ShutdownToken, "itgenasr023", "wait garbage collection", null, null, consecutiveErrors, null)) != 0D)
                    {
                        consecutiveErrors++;
                    }
                    else
                    {
                        consecutiveErrors = 0;
                    }
                }
                catch (OperationCanceledException) when(BaseSystemHelper.IsShuttingDown)
                {
                    // Cancellation during shutdown ends the loop; any other cancellation falls to
                    // the general catch below and is treated as an error.
                    break;
                }
                catch (Exception f)
                {
                    // Errors never stop the loop; they are traced as a warning and followed by a
                    // fixed wait.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Ignored exception in clean up of sessions: " + f.ToStringWithData(owner, executionOptions),
                        "itgenasr024",
                        LoggingLevel.Warning,
                        null,
                        sessionGarbageCollectionCheckCounterText
                    );

                    // The 12000 ms wait keeps a failing pass from repeating in a tight loop; it
                    // uses the same shutdown token and the same error counting as the normal wait.
                    try
                    {
                        // Do not easily run again in case of an error.
                        if ((await Data.ThreadUtility.Delay(owner, executionOptions, null, 12000, BaseSystemHelper.ShutdownToken, "itgenasr028", "wait garbage collection exception", null, null, consecutiveErrors, null)) != 0)
                        {
                            consecutiveErrors++;
                        }
                        else
                        {
                            consecutiveErrors = 0;
                        }
                    }
                    catch (OperationCanceledException) when (BaseSystemHelper.IsShuttingDown)
                    {
                        break;
                    }
                }
            }

            // Reached only after the shutdown check or a cancellation during shutdown ends the
            // loop; nothing restarts it.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The garbage collection of Draritix-managed sessions has ended since the process is shutting down.",
                "itgenasr047",
                LoggingLevel.Debug);
        }

        /// <summary>
        /// Describes a session for tracing and determines whether it is in use.
        /// </summary>
        private (string Description, bool InUse) DescribeSession(GlobalState owner, ExecutionOptions executionOptions, string sessionId, AspNetCoreSessionVariables sessionVariables, bool terminate)
        {
            // The builder is only a starting capacity; long URLs or referers simply grow it.
            var description = new StringBuilder(100);

            description.Append("Session Key: ");
            description.Append(sessionId);

            // A bag without an expiration date is described without one rather than failing.
            if (sessionVariables.ExpirationDateUtc.HasValue)
            {
                description.Append(", expiration Date: ");
                // The separators are quoted literals, so the date reads the same, as in 05-03-2024
                // 14:07:09, whatever the current culture.
                description.Append(sessionVariables.ExpirationDateUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
            }

            // Without a callback every session counts as not in use; this is a second call to the
            // callback after IsExpired, purely for the trace.
            var inUse = _onValidateSessionInUse?.Invoke(owner, executionOptions, sessionId, sessionVariables) ?? false;

            description.Append(", in Use: ");
            description.Append(inUse);
            description.Append(", terminate: ");
            description.Append(terminate);
            description.Append(", origin request URL: ");
            description.Append(sessionVariables.OriginRequestUrl);
            description.Append(", origin IP address: ");
            description.Append(sessionVariables.OriginIpV6Address);
            description.Append(", origin request ID: ");
            description.Append(sessionVariables.OriginRequestId);
            description.Append(", origin referer: ");
            description.Append(sessionVariables.OriginReferer);

            // The in-use flag is returned alongside the text so LogCurrentSessionsUseState can
            // group by it without calling the callback again.
            return (description.ToString(), inUse);
        }

        /// <summary>
        /// Traces the sessions, grouped by whether they are in use and ordered by expiration date.
        /// </summary>
        private void LogCurrentSessionsUseState(GlobalState owner, ExecutionOptions executionOptions, (string, AspNetCoreSessionVariables, bool)[] currentSessions)
        {
            // Keyed by the in-use flag, so at most two groups, each listing its sessions in
            // expiration order.
            var descriptionsByInUse = new Dictionary<bool, List<string>>(currentSessions.Length);

            // Ordering by a nullable date puts sessions without an expiration date first, ahead of
            // the earliest dated session.
            foreach (var (sessionId, sessionVariables, terminate) in currentSessions.OrderBy(x => x.Item2.ExpirationDateUtc))
            {
                var (description, inUse) = DescribeSession(owner, executionOptions, sessionId, sessionVariables, terminate);

                // A group's list is created on the first session that falls into it, so an empty
                // group produces no trace.
                if (!descriptionsByInUse.TryGetValue(inUse, out var descriptions))
                {
                    descriptions = new List<string>(1);
                    descriptionsByInUse[inUse] = descriptions;
                }

                descriptions.Add(description);
            }

            // One trace per group rather than per session keeps a large pool to at most two trace
            // entries per pass.
            foreach (var descriptionsForInUse in descriptionsByInUse)
            {
                // The two groups use different message codes, so sessions in use and sessions not
                // in use can be filtered apart; both traces carry the total number of sessions
                // evaluated.
                var code = descriptionsForInUse.Key ? "itgenasr019" : "itgenasr029";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Sessions in use {descriptionsForInUse.Key}:\r\n{StringifyFormat.JoinNull(Environment.NewLine, descriptionsForInUse.Value)}",
                    code,
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    currentSessions.Length
                );
            }
        }
    }
}

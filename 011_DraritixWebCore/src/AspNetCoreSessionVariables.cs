/*
 * Extends SessionVariables with details of the request that opened the session and with counters
 * of how many requests are using it. The constructor captures the origin data once. MarkInUse and
 * FreeInUse must be called as a pair around each request: MarkInUse increments both counters and
 * fills in the user details if they are still unknown, while FreeInUse lowers only the active
 * count. InUse and NumberOfActiveRequests are derived from that active count.
 */
using Draritix.Basics;

using Microsoft.AspNetCore.Http;

using System;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Net;
using System.Threading;

namespace Draritix.Web.Core;


/// <summary>
/// Stores resilient session variables outside of the ASP.Net Core session in-memory context
/// as the ASP.Net Core session is no longer available reliably in IIS after some time (IIS shutdown).
/// </summary>
public class AspNetCoreSessionVariables : SessionVariables
{
    /// <summary>
    /// Number of requests currently between MarkInUse and FreeInUse; changed only through
    /// Interlocked.
    /// </summary>
    private int _inUse;
    /// <summary>
    /// Total number of MarkInUse calls; it is never decremented.
    /// </summary>
    private int _requests;

    private readonly string _aspNetCoreSessionId;

    private readonly string _originMethod;
    private readonly string _originUserAgent;
    private readonly string _originReferer;
    private readonly string _originRequestUrl;
    private readonly string _originRequestId;
    private readonly IPAddress _originIpV6Address;

    public AspNetCoreSessionVariables(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sessionId,
        DateTime? expirationDateUtc,
        Action<GlobalState, ExecutionOptions, string, string, object> setValidator,
        string originRequestUrl,
        IPAddress originIpV6Address,
        string originRequestId,
        string originMethod,
        string originUserAgent,
        string originReferer,
        string userName,
        string userEmailAddress,
        string aspNetCoreSessionId
        )
        : base (owner, executionOptions, sessionId, expirationDateUtc, setValidator)
    {
        _originRequestUrl = originRequestUrl;
        _originIpV6Address = originIpV6Address;
        _originRequestId = originRequestId;
        _originMethod = originMethod;
        _originUserAgent = originUserAgent;
        _originReferer = originReferer;
        UserName = userName;
        UserEmailAddress = userEmailAddress;
        _aspNetCoreSessionId = aspNetCoreSessionId;
    }

    public bool InUse => _inUse > 0;

    /// <returns>Number of requests pending.</returns>
    public int MarkInUse(GlobalState owner, ExecutionOptions executionOptions, HttpContext httpContext)
    {
        // The user is looked up only while UserName is still empty, and found values are kept only
        // when they are non-empty, so an existing name is never overwritten.
        if (string.IsNullOrEmpty(UserName))
        {
            string userName = AspNetCoreHelper.GetUserName(owner, executionOptions, httpContext?.User);

            if (!string.IsNullOrEmpty(userName))
            {
                UserName = userName;
            }

            string userEmailAddress = AspNetCoreHelper.GetEmailAddress(owner, executionOptions, httpContext?.User);

            if (!string.IsNullOrEmpty(userEmailAddress))
            {
                UserEmailAddress = userEmailAddress;
            }
        }

        Interlocked.Increment(ref _requests);
        // Returns the new active count. For example, two overlapping requests get 1 and 2, and
        // their FreeInUse calls then return 1 and 0.
        return Interlocked.Increment(ref _inUse);
    }

    /// <returns>Number of requests pending.</returns>
    public int FreeInUse(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Decrements without a lower bound, so a FreeInUse call without a matching MarkInUse
        // drives the count below zero and InUse becomes false.
        return Interlocked.Decrement(ref _inUse);
    }

    public int NumberOfActiveRequests => _inUse;

    public int NumberOfRequests => _requests;

    public string UserName { get; private set; }

    public string UserEmailAddress { get; private set; }

    public string AspNetCoreSessionId => _aspNetCoreSessionId;

    public string OriginMethod => _originMethod;

    public string OriginUserAgent => _originUserAgent;

    public string OriginReferer => _originReferer;

    public string OriginRequestUrl => _originRequestUrl;

    public string OriginRequestId => _originRequestId;

    public IPAddress OriginIpV6Address => _originIpV6Address;
}

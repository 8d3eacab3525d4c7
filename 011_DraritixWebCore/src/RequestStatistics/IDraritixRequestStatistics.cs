using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Concurrent;

namespace Draritix.Web.Core.RequestStatistics;

/// <summary>
/// Execution information for a request.
/// </summary>
public interface IDraritixRequestStatistics
{
    /// <summary>
    /// Point in time the request was started.
    /// </summary>
    DateTime RequestStartUtc { get; }
    
    
    /// <summary>
    /// Total milliseconds spent in dynamic throttling delay on this request.
    /// </summary>
    double ThrottleWaitMs { get; }
    
    /// <summary>
    /// Add milliseconds spent waiting via dynamic throttling.
    /// </summary>
    /// <param name="waitMs">Milliseconds to add to throttling wait time.</param>
    void AddThrottleWaitMs(double waitMs);

    /// <summary>
    /// Node name of the front-end server.
    /// </summary>
    string NodeName { get; }
    
    /// <summary>
    /// Bytes to the end-user.
    /// </summary>
    long? BytesSent
    {
        // Null while the byte count is not yet known.
        get;
        set;
    }
    
    /// <summary>
    /// Bytes received.
    /// </summary>
    long? BytesReceived
    {
        // Null while the byte count is not yet known.
        get;
        set;
    }
    
    /// <summary>
    /// Number of roundtrips to the backend.
    /// </summary>
    int? RoundTrips
    { 
        // Null when no backend roundtrip count was recorded.
        get;
        set;
    }

    /// <summary>
    /// Number of SQL rows out by the engine.
    /// </summary>
    long? RowCount
    {
        // Null when the engine reported no row count, which differs from zero rows.
        get;
        set;
    }

    /// <summary>
    /// The number of API calls actual.
    /// </summary>
    long? ApiCallsActual
    {
        // Null when not recorded; together with ApiCallsFromCache it splits API calls between live
        // calls and cache hits.
        get;
        set;
    }

    /// <summary>
    /// The number of API calls from cache.
    /// </summary>
    long? ApiCallsFromCache
    {
        get;
        set;
    }
    
    /// <summary>
    /// The number of API rows actual.
    /// </summary>
    long? ApiRowsActual
    {
        // Null when not recorded; together with ApiRowsFromCache it splits API rows between live
        // and cached.
        get;
        set;
    }

    /// <summary>
    /// The number of API rows from cache.
    /// </summary>
    long? ApiRowsFromCache
    {
        get;
        set;
    }


    /// <summary>
    /// The depth of recursion; e.g. a call inside a call.
    /// </summary>
    int RecursionLevel
    {
        // Zero for a top-level request; each nested call adds one level.
        get;
        set;
    }

    /// <summary>
    /// Object being retrieved, maybe a partition.
    /// </summary>
    string? Partition
    {
        get;
        set;
    }

    /// <summary>
    /// Action that was requested.
    /// </summary>
    string? Action
    {
        get;
        set;
    }

    /// <summary>
    /// Whether the request succeeded, also in case of refusal.
    /// Null indicates request that had no chance to succeed; e.g. due to
    /// exceeding the limit of concurrent requests.
    /// </summary>
    bool? IsSuccess
    {
        // Set to true also when the request was refused; stays null when the request never ran.
        get;
        set;
    }

    /// <summary>
    /// Message code.
    /// </summary>
    string? ErrorMessageCode
    {
        get;
        set;
    }

    /// <summary>
    /// Message.
    /// </summary>
    string? ErrorMessage
    {
        get;
        set;
    }

    /// <summary>
    /// Table name of the underlying endpoint that was called.
    /// </summary>
    string? LoggingTableName
    {
        get;
        set;
    }

    /// <summary>
    /// Provider name of the underlying endpoint that was called.
    /// </summary>
    string? LoggingProviderName
    {
        get;
        set;
    }
}

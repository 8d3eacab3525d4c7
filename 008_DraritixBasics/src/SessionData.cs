using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Data available about a session.
/// </summary>
public class SessionData
{
  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="owner">The owning (parent) object.</param>
  /// <param name="executionOptions">The behaviour switches.</param>
  /// <param name="sessionId">ID to retrieve the datastore related to the session.</param>
  /// <param name="internalSessionId">If any, an internal session ID layered on top of a user session while within the same data store.</param>
  /// <param name="inUse">Whether a session is being used, so not able to archive.</param>
  /// <param name="startDateUtc">The date/time at which the session is started.</param>
  /// <param name="expirationDateUtc">The UTC date/time at which the session will expire.</param>
  /// <param name="keyCount">The number of items in the keyword/value store associated with the session.</param>
  /// <param name="numberOfActiveRequests">Number of active requests for a session, excluding session archive and retrieval requests.</param>
  /// <param name="numberOfRequests">Total number of requests for a session, excluding session archive and retrieval requests.</param>
   /// <param name="originRequestUrl">The origin request to initiate the session, such as https://example.com/draritix/cloud-bin/download.</param>
  /// <param name="originIpV6Address">The origin IP address to initiate the session.</param>
  /// <param name="originRequestId">A globally unique identifier to correlate to other systems, such as a ticket reference.</param>
  /// <param name="originMethod">The origin method to initiate the session, such as POST or GET.</param>
  /// <param name="originUserAgent">The origin browser or computer agent to initiate the session.</param>
  /// <param name="originReferer">The origin web page to initiate the session.</param>
  /// <param name="userName">The name of the user context in which the session has been created.</param>
  /// <param name="userEmailAddress">The email address of the user context in which the session has been created.</param>
  public SessionData(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string sessionId
    , string internalSessionId
    , bool inUse
    , DateTime startDateUtc
    , DateTime? expirationDateUtc
    , int keyCount
    , string originRequestUrl
    , IPAddress originIpV6Address
    , string originRequestId
    , string originMethod
    , string originUserAgent
    , string originReferer
    , string userName
    , string userEmailAddress
    , int numberOfActiveRequests
    , int numberOfRequests
    )
  {
    // Only the session ID is required. Every other argument is stored as given, including null
    // strings, a null address and a null expiration.
    if (string.IsNullOrEmpty(sessionId))
    {
      throw
          new DraritixSystemException
            (
              owner,
              executionOptions,
              "itgensda001",
              "Session ID is missing.");
    }

    // All properties are get-only, so a snapshot cannot change after it is built.
    SessionId = sessionId;
    InternalSessionId = internalSessionId;
    InUse = inUse;
    StartDateUtc = startDateUtc;
    // A null expiration is kept as null and is not replaced by a default.
    ExpirationDateUtc = expirationDateUtc;
    // The counts are copied without any range check, so the caller must supply consistent values.
    KeyCount = keyCount;
    OriginRequestUrl = originRequestUrl;
    OriginIpV6Address = originIpV6Address;
    OriginRequestId = originRequestId;
    OriginMethod = originMethod;
    OriginUserAgent = originUserAgent;
    OriginReferer = originReferer;
    UserName = userName;
    UserEmailAddress = userEmailAddress;
    // The active-request count is taken as given; nothing checks it against the total request
    // count.
    NumberOfActiveRequests = numberOfActiveRequests;
    NumberOfRequests = numberOfRequests;
  }

  /// <summary>
  /// ID to retrieve the datastore related to the session.
  /// </summary>
  public string SessionId { get; }

  /// <summary>
  /// If any, an internal session ID layered on top of a user session while within the same data store.
  /// </summary>
  public string InternalSessionId { get; }

  /// <summary>
  /// Whether a session is being used, so not able to archive.
  /// </summary>
  public bool InUse { get; }

  /// <summary>
  /// Number of active requests for a session, excluding session archive and retrieval requests.
  /// </summary>
  public int NumberOfActiveRequests { get; }

  /// <summary>
  /// Total number of requests for a session, excluding session archive and retrieval requests.
  /// </summary>
  public int NumberOfRequests { get; }

  /// <summary>
  /// The date/time at which the session is started.
  /// </summary>
  public DateTime StartDateUtc { get; }

  /// <summary>
  /// The UTC date/time at which the session will expire.
  /// </summary>
  public DateTime? ExpirationDateUtc { get; }

  /// <summary>
  /// The number of items in the keyword/value store associated with the session.
  /// </summary>
  public int KeyCount { get; }

  /// <summary>
  /// The origin method to initiate the session, such as POST or GET.
  /// </summary>
  public string OriginMethod { get; }

  /// <summary>
  /// The origin browser or computer agent to initiate the session.
  /// </summary>
  public string OriginUserAgent { get; }

  /// <summary>
  /// The origin web page to initiate the session.
  /// </summary>
  public string OriginReferer { get; }

  /// <summary>
  /// The origin request to initiate the session, such as https://example.com/draritix/cloud-bin/download.
  /// </summary>
  public string OriginRequestUrl { get; }

  /// <summary>
  /// A globally unique identifier to correlate to other systems, such as a ticket reference.
  /// </summary>
  public string OriginRequestId { get; }

  /// <summary>
  /// The origin IP address to initiate the session.
  /// </summary>
  public IPAddress OriginIpV6Address { get; }

  /// <summary>
  /// The name of the user context in which the session has been created.
  /// </summary>
  public string UserName { get; }

  /// <summary>
  /// The email address of the user context in which the session has been created.
  /// </summary>
  public string UserEmailAddress { get; }
}

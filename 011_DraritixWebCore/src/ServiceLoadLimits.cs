using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Draritix.Web.Core;

/// <summary>
/// Limits on the requests that this process works on.
/// </summary>
public sealed class ServiceLoadLimits
{
  /// <summary>
  /// Number of requests the process works on at the same time over all clients; a request above it
  /// waits in the queue. The heartbeat, the test endpoint, web sockets and event streams are
  /// outside the limit. Zero or less switches the limit off.
  /// </summary>
  [JsonDocumentationAttribute("Number of requests the process works on at the same time over all clients; a request above it waits in the queue. The heartbeat, the test endpoint, web sockets and event streams are outside the limit. Zero or less switches the limit off.", Default = 64, AvailableSince = "27.0")]
  public int MaxConcurrentRequests { get; set; } = 64;

  /// <summary>
  /// Number of requests that wait for a place; a request above it is refused at once with HTTP 429
  /// itgenwea006 and a Retry-After of 1 to 10 seconds. A waiting request whose client leaves gives
  /// up its place.
  /// </summary>
  [JsonDocumentationAttribute("Number of requests that wait for a place; a request above it is refused at once with HTTP 429 itgenwea006 and a Retry-After of 1 to 10 seconds. A waiting request whose client leaves gives up its place.", Default = 256, AvailableSince = "27.0")]
  public int MaxQueuedRequests { get; set; } = 256;

  /// <summary>
  /// Number of requests the process admits a second over all clients; a request above it is refused
  /// at once with HTTP 429 itgenwea006. Zero or less switches the limit off.
  /// </summary>
  [JsonDocumentationAttribute("Number of requests the process admits a second over all clients; a request above it is refused at once with HTTP 429 itgenwea006. Zero or less switches the limit off.", Default = 1000, AvailableSince = "27.0")]
  public int MaxRequestsPerSecond { get; set; } = 1000;

  /// <summary>
  /// Path prefixes outside the limits, matched on whole segments, for requests that hold their
  /// place for minutes or hours by design.
  /// </summary>
  [JsonDocumentationAttribute("Path prefixes outside the limits, matched on whole segments, for requests that hold their place for minutes or hours by design.", AvailableSince = "27.0")]
  public string[] ExemptPathPrefixes { get; set; } = Array.Empty<string>();

  /// <summary>
  /// Whether a path with a file extension, such as a style sheet or an image, is outside the
  /// limits.
  /// </summary>
  [JsonDocumentationAttribute("Whether a path with a file extension, such as a style sheet or an image, is outside the limits.", Default = false, AvailableSince = "27.0")]
  public bool ExemptStaticFiles { get; set; } = false;

  /// <summary>
  /// Lane of the break-glass operators of Draritix, outside the limits above; absent means no
  /// such lane.
  /// </summary>
  [JsonDocumentationAttribute("Lane of the break-glass operators of Draritix, outside the limits above; absent means no such lane.", AvailableSince = "27.1")]
  public BreakGlassLaneLimits? BreakGlass { get; set; } = null;

  /// <summary>
  /// Block of client IP addresses on their country from the local copy of GeoIP2 Country; absent
  /// means no block.
  /// </summary>
  [JsonDocumentationAttribute("Block of client IP addresses on their country from the local copy of GeoIP2 Country; absent means no block.", AvailableSince = "27.1")]
  public CountryBlockSettings? CountryBlock { get; set; } = null;

  /// <summary>
  /// Lane of the addresses from which customers logged on or used a product, as Draritix Customer
  /// Service lists them; absent means no such lane.
  /// </summary>
  [JsonDocumentationAttribute("Lane of the addresses from which customers logged on or used a product, as Draritix Customer Service lists them; absent means no such lane.", AvailableSince = "27.1")]
  public LaneLimits? Customers { get; set; } = null;

  /// <summary>
  /// Lane of the addresses on the blocked list of Draritix Customer Service, which are then
  /// admitted within the limits of the lane instead of refused at once with HTTP 503 itgenack007,
  /// for a service that a blocked address must still reach, such as Draritix Customer Service for
  /// the validation of a licence; absent means a blocked address is refused.
  /// </summary>
  [JsonDocumentationAttribute("Lane of the addresses on the blocked list of Draritix Customer Service, which are then admitted within the limits of the lane instead of refused at once with HTTP 503 itgenack007, for a service that a blocked address must still reach, such as Draritix Customer Service for the validation of a licence; absent means a blocked address is refused.", AvailableSince = "27.1")]
  public LaneLimits? Blocked { get; set; } = null;

  /// <summary>
  /// Lane of every other address, with the bounds on the validation by Draritix Customer Service;
  /// absent means the limits above only and unbounded validations.
  /// </summary>
  [JsonDocumentationAttribute("Lane of every other address, with the bounds on the validation by Draritix Customer Service; absent means the limits above only and unbounded validations.", AvailableSince = "27.1")]
  public UnknownLaneLimits? Unknown { get; set; } = null;

  /// <summary>
  /// Fetching the address lists of Draritix Customer Service and reporting the blocks of attack
  /// prevention; absent means neither.
  /// </summary>
  [JsonDocumentationAttribute("Fetching the address lists of Draritix Customer Service and reporting the blocks of attack prevention; absent means neither.", AvailableSince = "27.1")]
  public AddressListSettings? AddressLists { get; set; } = null;

  /// <summary>
  /// Places of their own for requests under a path prefix that carry a cookie, such as the admin
  /// pages of the operators, so they are answered while the service is overloaded; absent means
  /// none.
  /// </summary>
  [JsonDocumentationAttribute("Places of their own for requests under a path prefix that carry a cookie, such as the admin pages of the operators, so they are answered while the service is overloaded; absent means none.", AvailableSince = "27.1")]
  public ReservedPlacesSettings? ReservedPlaces { get; set; } = null;

  /// <summary>
  /// Whether any lane, country block or address list is set.
  /// </summary>
  [System.Text.Json.Serialization.JsonIgnore]
  [Newtonsoft.Json.JsonIgnore]
  public bool HasLanes => BreakGlass != null
                       || CountryBlock != null
                       || Customers != null
                       || Blocked != null
                       || Unknown != null
                       || AddressLists != null;
}

/// <summary>
/// Places of their own for a few of the requests: those under a path prefix that carry a cookie,
/// such as the admin pages of the operators, so they are answered while the rest of the service is
/// overloaded.
/// </summary>
public sealed class ReservedPlacesSettings
{
  /// <summary>
  /// Path prefix of the requests that use the reserved places, such as /admin.
  /// </summary>
  [JsonDocumentationAttribute("Path prefix of the requests that use the reserved places, such as /admin.", AvailableSince = "27.1")]
  public string PathPrefix { get; set; } = string.Empty;

  /// <summary>
  /// Name of the cookie a request must carry to use the reserved places.
  /// </summary>
  [JsonDocumentationAttribute("Name of the cookie a request must carry to use the reserved places.", AvailableSince = "27.1")]
  public string CookieName { get; set; } = string.Empty;

  /// <summary>
  /// Number of requests in the reserved places at the same time; a request above it is refused at
  /// once.
  /// </summary>
  [JsonDocumentationAttribute("Number of requests in the reserved places at the same time; a request above it is refused at once.", Default = 4, AvailableSince = "27.1")]
  public int MaxConcurrentRequests { get; set; } = 4;

  /// <summary>
  /// Whether a request uses the reserved places.
  /// </summary>
  public bool Matches(HttpContext context)
  {
    // An empty prefix would match every path that starts with a slash, and an empty cookie name
    // would make the cookie test meaningless, so either one left at its default of an empty string
    // switches the reserved places off instead of opening them to all requests.
    if (this.PathPrefix.Length == 0 || this.CookieName.Length == 0)
    {
      return false;
    }

    // The cookie only has to be present; its value is not read here, so this test decides which
    // requests may use the reserved places, not whether the caller is who the cookie claims.
    if (!context.Request.Cookies.ContainsKey(this.CookieName))
    {
      return false;
    }

    // A request with no path value is treated as an empty path, which can only equal the prefix if
    // the prefix were empty, and that case has already returned false above.
    var path = context.Request.Path.Value ?? string.Empty;

    // A path matches when it equals the prefix or continues it after a slash, so matching is on
    // whole segments: with a prefix of /admin, the paths /admin and /admin/users match but
    // /administration does not. Trimming the trailing slash first makes /admin/ behave like
    // /admin, so the test never needs a double slash; the comparison ignores case, so /ADMIN/users
    // matches as well.
    return path.Equals(this.PathPrefix, StringComparison.OrdinalIgnoreCase)
      || path.StartsWith(this.PathPrefix.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase);
  }
}

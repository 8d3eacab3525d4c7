namespace Draritix.Web.Core.Site;

/// <summary>
/// The usage of a cache over one interval.
/// </summary>
/// <remarks>
/// Hit and miss are percentages of the requests of the interval; when there
/// were any, the two sum to hundred.
/// </remarks>
public sealed record CacheUsage(
  System.DateTime StartUtc,
  System.DateTime EndUtc,
  long Requests,
  double HitPercentage,
  double MissPercentage,
  double UsedMegabytes,
  double LimitMegabytes
  );

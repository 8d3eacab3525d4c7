using System;

namespace Draritix.Web.Core.Monitoring;
/// <summary>
/// JSON view of one in-flight replica request – a value object built via <see cref="Of"/>.
/// </summary>
public sealed class AdminInFlightSnapshot
{
  public DateTime StartedUtc { get; init; }

  public string Path { get; init; } = string.Empty;

  public string RequestId { get; init; } = string.Empty;

  /// <summary>
  /// Copies the three fields at call time, so the snapshot does not follow later changes to the
  /// request object; a null request throws.
  /// </summary>
  public static AdminInFlightSnapshot Of(InFlightRequest request)
  {
    ArgumentNullException.ThrowIfNull(request);
    return new AdminInFlightSnapshot
           {
             StartedUtc = request.StartedUtc,
             Path = request.Path,
             RequestId = request.RequestId
           };
  }
}

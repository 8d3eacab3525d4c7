namespace Draritix.Web.Core.Monitoring;
/// <summary>
/// JSON snapshot of the distribution store: the GeoIP reference and the customer / blocked-IP lists, each with its own fetch state, plus the optional ASN reference dataset with its own state. A null <c>*Build</c> means the store has no published dataset of that kind.
/// </summary>
public sealed class AdminDistributionSnapshot
{
  /// <summary>
  /// Null here means no GeoIP dataset is published, independent of GeoIpFetch, which can still
  /// report a fetch in progress or failed.
  /// </summary>
  public string? GeoIpBuild { get; init; }

  public FetchState GeoIpFetch { get; init; }

  public FetchState ListsFetch { get; init; }

  /// <summary>
  /// Must always be assigned by the builder; the null-forgiving default only silences the
  /// nullability check.
  /// </summary>
  public AdminDistributionListsSnapshot Lists { get; init; } = null!;

  public string? AsnBuild { get; init; }

  public FetchState AsnFetch { get; init; }
}

public sealed class AdminDistributionListsSnapshot
{
  public int Customers { get; init; }

  public int Blocked { get; init; }
}

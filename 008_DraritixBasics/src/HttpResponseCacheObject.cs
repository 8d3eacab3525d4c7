using System.Net;

namespace Draritix.Basics;

/// <summary>
/// An HTTP answer kept in a response cache, with the context of the call that retrieved it, so a
/// later answer from the cache can be logged as session I/O.
/// </summary>
public partial class HttpResponseCacheObject
{
    /// <summary>
    /// Identifier of the cache entry.
    /// </summary>
    public string? Id { get; set; }

    /// <summary>
    /// The text body of the answer, compressed as it is kept in the cache; null when the answer has
    /// no text body.
    /// </summary>
    public byte[]? ResponseTextBodyCompressed { get; set; }

    public string? Url { get; set; }
    public string? UserAgent { get; set; }
    public string? RequestId { get; set; }
    public string? InboundCorrelationIds { get; set; }
    public string? BillingId { get; set; }
    public string? PoolIdentity { get; set; }
    public string? DataContainerId { get; set; }
    public string? PartitionCode { get; set; }
    public string? LicenseContractCode { get; set; }
    public string? Draretro { get; set; }
    public string? Iuid { get; set; }
    public IPAddress? GuiIpV6AddressExternal { get; set; }
    public ushort? GuiIpV6PortExternal { get; set; }
    public int? ManagedThreadId { get; set; }
    public int? TaskId { get; set; }
    public long? RowCount { get; set; }
    public double? DurationOnClockMs { get; set; }
    public double? DurationOnCpuMs { get; set; }
    public double? DurationOnIoMs { get; set; }
    public double? DurationOnSleepMs { get; set; }
}

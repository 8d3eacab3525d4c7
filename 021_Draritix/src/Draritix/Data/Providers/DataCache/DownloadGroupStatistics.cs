using System;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Statistics on action groups.
/// </summary>
public class DownloadGroupStatistics
{
    /// <summary>
    /// Identification of the statistic.
    /// </summary>
    public decimal? Id { get; set; }

    /// <summary>
    /// Name of the provider in use/
    /// </summary>
    public string? ProviderName { get; set; }

    /// <summary>
    /// Name of the data container.
    /// </summary>
    public string? DataContainerID { get; set; }

    /// <summary>
    /// Partition in use for this data container/
    /// </summary>
    public string? ApplicationPartition { get; set; }

    /// <summary>
    /// Action executed in this group.
    /// </summary>
    public char Action { get; set; }

    /// <summary>
    /// Name of the object of the manipulation.
    /// </summary>
    public string? ObjectEntity { get; set; }

    /// <summary>
    /// Name of the sub object of the manipulation.
    /// </summary>
    public string? SubObjectEntity { get; set; }

    /// <summary>
    /// First time any action in the group was received.
    /// </summary>
    public DateTime DateReceivedFirstUtc { get; set; }

    /// <summary>
    /// Last time any action in the group was received.
    /// </summary>
    public DateTime DateReceivedLastUtc { get; set; }

    /// <summary>
    /// Count of the number of different records.
    /// 
    /// Acts as count(distinct records).
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// Sum of the number of synchronisations/downloads.
    /// </summary>
    public int DownloadCount { get; set; }

}

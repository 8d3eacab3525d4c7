using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The display of a connection: platform, container, database and the included partitions.
/// </summary>
public sealed class ConnectionView : INotifyPropertyChanged
{
    private const int
        PartitionLimit = 4,
        MaximumLength = 30;

    private readonly List<string> partitions;

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Tells any open window that the text must be read again, without rebuilding the whole row.
    /// </summary>
    public void Refresh()
    {
        // Only PartitionsText is announced; the other properties never change after construction.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PartitionsText)));
    }

    /// <summary>
    /// Creates the display of a connection from its status.
    /// </summary>
    public ConnectionView(DriveConnectionStatus status)
    {
        var platform = DrivePlatform.ForProvider(status.ProviderName);

        IconUrl = platform?.IconUrl;
        PlatformName = platform?.Name ?? status.ProviderName ?? "?";
        ContainerName = status.Alias ?? string.Empty;
        Database = status.Database ?? string.Empty;

        // Only included partitions are kept, in the order of the status.
        partitions = status.Partitions
            .Where(c => c.Included)
            .Select(c => c.Name)
            .ToList();
    }

    /// <summary>
    /// Address of the logo of the platform.
    /// </summary>
    public string? IconUrl { get; }

    public string PlatformName { get; }

    public string ContainerName { get; }

    public string Database { get; }

    public string PartitionsText => DescribePartitions(partitions);

    /// <summary>
    /// Describes the selected partitions shortly: as many as fit, the rest counted.
    /// </summary>
    public static string DescribePartitions(IReadOnlyList<string> partitions)
    {
        if (partitions.Count == 0)
        {
            return DriveTexts.Current.Get("fenladex_drv_no_partitions");
        }

        // Up to PartitionLimit partitions are all listed by name.
        if (partitions.Count <= PartitionLimit)
        {
            return string.Join(", ", partitions);
        }

        // Up to MaximumLength partitions, the first three are named and the rest counted: ten
        // partitions give three names and 7 more. Beyond that only the count is shown.
        return partitions.Count <= MaximumLength
            ? DriveTexts.Current.Format(
                "fenladex_drv_partitions_and_more",
                string.Join(", ", partitions.Take(PartitionLimit - 1)),
                partitions.Count - (PartitionLimit - 1))
            : DriveTexts.Current.Format("fenladex_drv_n_partitions", partitions.Count);
    }
}

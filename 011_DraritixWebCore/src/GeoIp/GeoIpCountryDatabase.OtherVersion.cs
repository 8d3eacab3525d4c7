/*
 * Passes each call straight through and adds no logic of its own. Some calls go to static members
 * of GeoIpDatabase and need no instance; the rest go to the shared Instance. Arguments and results
 * are handed on unchanged, including nullable strings and the unawaited task of
 * TryReadTimestampAsync.
 */
using Draritix.Basics;

namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// Forwarders to members of another version of <see cref="GeoIpDatabase"/>; nothing calls them.
/// </summary>
public static partial class GeoIpCountryDatabase
{
    /// <summary>
    /// A static call on GeoIpDatabase, so no instance is involved.
    /// </summary>
    internal static string? StoragePathErrorString(GlobalState owner, ExecutionOptions executionOptions) => GeoIpDatabase.StoragePathErrorString(owner, executionOptions);

    internal static string? Abbreviate(string text, string rest) => Instance.Abbreviate(text, rest);

    internal static List<(string FilePath, string Stamp)> SortedByNewerStamp(string stage1, string stage2) => Instance.SortedByNewerStamp(stage1, stage2);

    internal static string StatusFolderString(string? folder, long folderSize, (string Stamp, long Size)? newestFull, double firstThreshold, double secondThreshold) => GeoIpDatabase.StatusFolderString(folder, folderSize, newestFull, firstThreshold, secondThreshold);

    /// <summary>
    /// Two overloads share this name: this one takes a whole report, and the next takes a message
    /// with an explicit level.
    /// </summary>
    internal static void LogCountryAvailabilityLevel(GlobalState owner, ExecutionOptions executionOptions, string report) => Instance.LogCountryAvailabilityLevel(owner, executionOptions, report);

    internal static void LogCountryAvailabilityLevel(GlobalState owner, ExecutionOptions executionOptions, string message, int level) => Instance.LogCountryAvailabilityLevel(owner, executionOptions, message, level);

    internal static string? StoreDistributionFile(GlobalState owner, ExecutionOptions executionOptions, GeoIpDatabaseConfig config, string filePath, bool smokeCheck, int fetchStage) => Instance.StoreDistributionFile(owner, executionOptions, config, filePath, smokeCheck, fetchStage);

    internal static string DestinationDirectory(string? filePath) => GeoIpDatabase.DestinationDirectory(filePath);

    /// <summary>
    /// The task is returned without being awaited, so the caller awaits it and observes any
    /// failure.
    /// </summary>
    internal static Task<bool> TryReadTimestampAsync(string filePath, string stamp, CancellationToken cancellationToken) => GeoIpDatabase.TryReadTimestampAsync(filePath, stamp, cancellationToken);

    internal static bool IsGzipAccepted(string? accept, string path) => GeoIpDatabase.IsGzipAccepted(accept, path);

    /// <summary>
    /// Stops the shared Instance.
    /// </summary>
    internal static void Stop() => Instance.Stop();
}

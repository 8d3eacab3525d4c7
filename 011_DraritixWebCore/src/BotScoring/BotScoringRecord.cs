using System;
using System.Globalization;
using System.Text;
namespace Draritix.Web.Core.BotScoring;
/// <summary>
/// The statistics of one cluster: its features and its deviation from the personal rolling average.
/// </summary>
/// <param name="Key">The dimension tag and the values, eg 'ua:major=102,fp=ab12cd34,pl=/'.</param>
/// <param name="Components">The tags of the dimensions covered by the cluster, eg 'a+f+p'.</param>
/// <param name="RequestsPerSecond10">The request rate over the short window.</param>
/// <param name="RequestsPerSecond60">The request rate over the long window.</param>
/// <param name="UniqueIps">The estimated number of unique source IPs contributing to the cluster.</param>
/// <param name="Share">The cluster share of all activity in the window.</param>
/// <param name="Baseline10">The personal rolling average of the 10 second rate, NaN until established.</param>
/// <param name="Deviation">The deviation from the baseline, NaN when not available.</param>
public sealed record BotScoringClusterStatistics(string Key, string Components, double RequestsPerSecond10, double RequestsPerSecond60, long UniqueIps, double Share, double Baseline10, double Deviation);
/// <summary>
/// The record of one scored request: all observed features and the score breakdown.
/// </summary>
public sealed class BotScoringRecord
{
    public required DateTime TimestampUtc { get; init; }

    public string Product { get; init; } = string.Empty;

    public string Method { get; init; } = string.Empty;

    public string Path { get; init; } = "/";

    public required int Status { get; init; }

    public required double DurationMs { get; init; }

    public string? ClientIp { get; init; }

    public AsnInfo Asn { get; init; } = AsnInfo.Unknown;

    public string? Crawler { get; init; }

    public string UserAgentFamily { get; init; } = "none";

    public int UserAgentMajor { get; init; }

    public string Os { get; init; } = "unknown";

    public string FingerprintKey { get; init; } = string.Empty;

    public string FingerprintText { get; init; } = string.Empty;

    public int FingerprintSeen { get; init; }

    public int FamilySeen { get; init; }

    public required BotScoreResult Result { get; init; }

    public BotScoringClusterStatistics? ClusterL1 { get; init; }

    public BotScoringClusterStatistics? ClusterL2 { get; init; }

    public BotScoringClusterStatistics? ClusterL3 { get; init; }

    public required WindowSnapshot Ip10 { get; init; }

    public required WindowSnapshot Ip60 { get; init; }

    /// <summary>
    /// Scores up to and including this bound read as likely automated, higher ones as likely human,
    /// so a lower score means more suspicion.
    /// </summary>
    public int LikelyAutomatedMaxScore { get; init; } = 29;

    /// <summary>
    /// A one line trace text of the scored request and its verdict.
    /// </summary>
    public string ToTraceText()
    {
        // Invariant culture keeps decimal points and digit grouping the same on every host, so
        // trace lines parse alike everywhere.
        var culture = CultureInfo.InvariantCulture;
        var text = new StringBuilder(1024);

        // With the default bound of 29, a score of 29 prints as likely automated and 30 as likely
        // human.
        text.Append(culture, $"Bot score {Result.Score} ({(Result.Score <= LikelyAutomatedMaxScore ? "likely automated" : "likely human")}) of {Product} {Method} '{Path}': status {Status} in {DurationMs:0.0} ms");
        // Missing client address and network organisation print as '-', and the crawler part
        // appears only when one was recorded.
        text.Append(culture, $"; client {ClientIp ?? "-"} AS{Asn.Number} '{Asn.Organisation ?? "-"}' {Asn.KindName}{(Crawler is null ? string.Empty : " crawler " + Crawler)}");
        text.Append(culture, $"; ua {UserAgentFamily}/{UserAgentMajor} on {Os}; fp {FingerprintKey} [{FingerprintText}] seen {FingerprintSeen:N0} of {FamilySeen:N0}");
        text.Append(culture, $"; reasons {Result.ReasonsText()}");
        AppendCluster(text, "l1", ClusterL1);
        AppendCluster(text, "l2", ClusterL2);
        AppendCluster(text, "l3", ClusterL3);
        // Share4xx prints with P0, so 0.256 shows as about 26 %; cookies print as requests with a
        // cookie out of all requests in the long window.
        text.Append(culture, $"; ip rps10 {Ip10.RequestsPerSecond:0.00} rps60 {Ip60.RequestsPerSecond:0.00} paths60 {Ip60.UniquePaths} assets/page {Ip60.AssetsPerPage:0.00} cookies {Ip60.WithCookie}/{Ip60.Requests:0} 4xx {Ip60.Share4xx:P0}.");

        return text.ToString();
    }

    private static void AppendCluster(StringBuilder text, string level, BotScoringClusterStatistics? cluster)
    {
        // Levels without statistics are left out of the line entirely instead of printing empty
        // fields.
        if (cluster is null)
        {
            return;
        }

        var culture = CultureInfo.InvariantCulture;

        text.Append(culture, $"; {level} {cluster.Key} [{cluster.Components}] rps10 {cluster.RequestsPerSecond10:0.00} rps60 {cluster.RequestsPerSecond60:0.00} ips {cluster.UniqueIps:N0} share {cluster.Share:P1}");
        // NaN baselines and deviations print as n/a, since a cluster's baseline is NaN until its
        // first period has ended.
        text.Append(culture, $" baseline10 {(double.IsNaN(cluster.Baseline10) ? "n/a" : cluster.Baseline10.ToString("0.0", culture))} deviation {(double.IsNaN(cluster.Deviation) ? "n/a" : cluster.Deviation.ToString("0.00", culture))}");
    }
}

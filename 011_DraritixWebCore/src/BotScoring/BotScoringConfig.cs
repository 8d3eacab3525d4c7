using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Web.Core.GeoIp;
using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Settings of the bot score, which computes and traces a score from 1 (automated) to 99 (human) and
/// three cluster keys for every request, without ever changing the request.
/// </summary>
[JsonDocumentation("Settings of the bot score, which computes and traces a score from 1 (automated) to 99 (human) and three cluster keys for every request, without ever changing the request.", Title = "Bot Score Settings", AvailableSince = "27.0")]
public sealed class BotScoringConfig
{
  /// <summary>
  /// Name of the section below WebApplication.
  /// </summary>
  public const string SECTION_NAME = "BotScoring";

  /// <summary>
  /// Whether the bot score is computed and traced. Off switches the whole layer off: nothing is
  /// computed and no memory is taken.
  /// </summary>
  [JsonDocumentation("Whether the bot score is computed and traced. Off switches the whole layer off: nothing is computed and no memory is taken.", Default = false, AvailableSince = "27.0")]
  [JsonPropertyName("Enabled")]
  [ConfigurationKeyName("Enabled")]
  public bool Enabled { get; set; } = false;

  /// <summary>
  /// One in how many requests writes a diagnostic record with the names, order and casing of the
  /// received headers and how the address was forwarded, without values; 0 switches it off.
  /// Temporary, to establish what the load balancer passes on.
  /// </summary>
  [JsonDocumentation("One in how many requests writes a diagnostic record with the names, order and casing of the received headers and how the address was forwarded, without values; 0 switches it off. Temporary, to establish what the load balancer passes on.", Default = 0, AvailableSince = "27.0")]
  [JsonPropertyName("DiagnosticSampleOneIn")]
  [ConfigurationKeyName("DiagnosticSampleOneIn")]
  public int DiagnosticSampleOneIn { get; set; } = 0;

  /// <summary>
  /// Path of a MaxMind GeoLite2-ASN or GeoIP2-ISP database file (.mmdb). Empty leaves the
  /// autonomous system unknown. The file is read again when it changes.
  /// </summary>
  [JsonDocumentation("Path of a MaxMind GeoLite2-ASN or GeoIP2-ISP database file (.mmdb). Empty leaves the autonomous system unknown. The file is read again when it changes.", Example = "/var/lib/draritix/GeoLite2-ASN.mmdb", AvailableSince = "27.0")]
  [JsonPropertyName("AsnDatabasePath")]
  [ConfigurationKeyName("AsnDatabasePath")]
  public string AsnDatabasePath { get; set; } = null;

  /// <summary>
  /// The GeoLite2 ASN database taken from Draritix Customer Service (Source CustomerService and
  /// the SharedSecret of the GeoIP2 Country database), or downloaded from MaxMind in Customer
  /// Service itself (Source MaxMind). Used when AsnDatabasePath is empty.
  /// </summary>
  [JsonDocumentation("The GeoLite2 ASN database taken from Draritix Customer Service (Source CustomerService and the SharedSecret of the GeoIP2 Country database), or downloaded from MaxMind in Customer Service itself (Source MaxMind). Used when AsnDatabasePath is empty.", AvailableSince = "27.0")]
  [JsonPropertyName("AsnDatabase")]
  [ConfigurationKeyName("AsnDatabase")]
  public GeoIpDatabaseConfig AsnDatabase { get; set; } = null;

  /// <summary>
  /// Number of seconds between two checks whether the ASN database file changed.
  /// </summary>
  [JsonDocumentation("Number of seconds between two checks whether the ASN database file changed.", Default = 300, AvailableSince = "27.0")]
  [JsonPropertyName("AsnReloadIntervalSec")]
  [ConfigurationKeyName("AsnReloadIntervalSec")]
  public int AsnReloadIntervalSec { get; set; } = 300;

  /// <summary>
  /// Autonomous system numbers of datacenters and hosting providers. Empty takes the built-in list
  /// of large cloud and hosting providers.
  /// </summary>
  [JsonDocumentation("Autonomous system numbers of datacenters and hosting providers. Empty takes the built-in list of large cloud and hosting providers.", Example = "[ 16509, 15169, 8075 ]", AvailableSince = "27.0")]
  [JsonPropertyName("DatacenterAsns")]
  [ConfigurationKeyName("DatacenterAsns")]
  public List<long> DatacenterAsns { get; set; } = null;

  /// <summary>
  /// Whether a new client address is checked, on the thread pool and never on the request, against the
  /// address lists that search engines and AI crawlers publish (VERIFIED_CRAWLER).
  /// </summary>
  [JsonDocumentation("Whether a new client address is checked, on the thread pool and never on the request, against the address lists that search engines and AI crawlers publish (VERIFIED_CRAWLER).", Default = true, AvailableSince = "27.0")]
  [JsonPropertyName("CheckCrawlerLists")]
  [ConfigurationKeyName("CheckCrawlerLists")]
  public bool CheckCrawlerLists { get; set; } = true;

  /// <summary>
  /// Path prefixes of an API of the product, where a navigation of a browser tab (Sec-Fetch-Mode
  /// navigate) is not expected.
  /// </summary>
  [JsonDocumentation("Path prefixes of an API of the product, where a navigation of a browser tab (Sec-Fetch-Mode navigate) is not expected.", Example = "[ \"/api/\", \"/odata4/\" ]", AvailableSince = "27.0")]
  [JsonPropertyName("ApiPathPrefixes")]
  [ConfigurationKeyName("ApiPathPrefixes")]
  public List<string> ApiPathPrefixes { get; set; } = null;

  /// <summary>
  /// Highest number of client IP addresses whose behaviour is tracked; the least recently seen one
  /// makes room. Rounded up to a power of two.
  /// </summary>
  [JsonDocumentation("Highest number of client IP addresses whose behaviour is tracked; the least recently seen one makes room. Rounded up to a power of two.", Default = 65536, AvailableSince = "27.0")]
  [JsonPropertyName("MaxTrackedIpAddresses")]
  [ConfigurationKeyName("MaxTrackedIpAddresses")]
  public int MaxTrackedIpAddresses { get; set; } = 65536;

  /// <summary>
  /// Highest number of clusters tracked per level (l1, l2, l3); the least recently seen one makes room.
  /// Rounded up to a power of two.
  /// </summary>
  [JsonDocumentation("Highest number of clusters tracked per level (l1, l2, l3); the least recently seen one makes room. Rounded up to a power of two.", Default = 4096, AvailableSince = "27.0")]
  [JsonPropertyName("MaxTrackedClusters")]
  [ConfigurationKeyName("MaxTrackedClusters")]
  public int MaxTrackedClusters { get; set; } = 4096;

  /// <summary>
  /// Precision of the HyperLogLog that estimates the unique client addresses per cluster: 2^p bytes per
  /// cluster, standard error 1.04/sqrt(2^p). Between 4 and 14.
  /// </summary>
  [JsonDocumentation("Precision of the HyperLogLog that estimates the unique client addresses per cluster: 2^p bytes per cluster, standard error 1.04/sqrt(2^p). Between 4 and 14.", Default = 10, AvailableSince = "27.0")]
  [JsonPropertyName("HyperLogLogPrecision")]
  [ConfigurationKeyName("HyperLogLogPrecision")]
  public int HyperLogLogPrecision { get; set; } = 10;

  /// <summary>
  /// Number of counters per row of the Count-Min Sketch that counts header fingerprints per browser
  /// family and major version. Rounded up to a power of two.
  /// </summary>
  [JsonDocumentation("Number of counters per row of the Count-Min Sketch that counts header fingerprints per browser family and major version. Rounded up to a power of two.", Default = 16384, AvailableSince = "27.0")]
  [JsonPropertyName("CountMinWidth")]
  [ConfigurationKeyName("CountMinWidth")]
  public int CountMinWidth { get; set; } = 16384;

  /// <summary>
  /// Number of rows of the Count-Min Sketch of the header fingerprints. Between 2 and 8.
  /// </summary>
  [JsonDocumentation("Number of rows of the Count-Min Sketch of the header fingerprints. Between 2 and 8.", Default = 4, AvailableSince = "27.0")]
  [JsonPropertyName("CountMinDepth")]
  [ConfigurationKeyName("CountMinDepth")]
  public int CountMinDepth { get; set; } = 4;

  /// <summary>
  /// Number of hours after which the counts of the header fingerprints are halved, so that a new
  /// browser version is no longer rare after some time; 0 never halves.
  /// </summary>
  [JsonDocumentation("Number of hours after which the counts of the header fingerprints are halved, so that a new browser version is no longer rare after some time; 0 never halves.", Default = 24, AvailableSince = "27.0")]
  [JsonPropertyName("CountMinHalfLifeHours")]
  [ConfigurationKeyName("CountMinHalfLifeHours")]
  public int CountMinHalfLifeHours { get; set; } = 24;

  /// <summary>
  /// Share of the requests of a browser family and major version below which a header fingerprint
  /// counts as rare.
  /// </summary>
  [JsonDocumentation("Share of the requests of a browser family and major version below which a header fingerprint counts as rare.", Default = 0.005, AvailableSince = "27.0")]
  [JsonPropertyName("RareFingerprintShare")]
  [ConfigurationKeyName("RareFingerprintShare")]
  public double RareFingerprintShare { get; set; } = 0.005;

  /// <summary>
  /// Number of requests seen of a browser family and major version before a rare header fingerprint
  /// counts in the score.
  /// </summary>
  [JsonDocumentation("Number of requests seen of a browser family and major version before a rare header fingerprint counts in the score.", Default = 1000, AvailableSince = "27.0")]
  [JsonPropertyName("RareFingerprintMinObservations")]
  [ConfigurationKeyName("RareFingerprintMinObservations")]
  public int RareFingerprintMinObservations { get; set; } = 1000;

  /// <summary>
  /// Number of minutes after the start of the process before a rare header fingerprint or a surge of
  /// a cluster counts in the score.
  /// </summary>
  [JsonDocumentation("Number of minutes after the start of the process before a rare header fingerprint or a surge of a cluster counts in the score.", Default = 30, AvailableSince = "27.0")]
  [JsonPropertyName("WarmUpMinutes")]
  [ConfigurationKeyName("WarmUpMinutes")]
  public int WarmUpMinutes { get; set; } = 30;

  /// <summary>
  /// Smoothing factor of the exponentially weighted moving average of the requests per 10 seconds of
  /// a cluster, between 0 and 1; higher follows changes faster.
  /// </summary>
  [JsonDocumentation("Smoothing factor of the exponentially weighted moving average of the requests per 10 seconds of a cluster, between 0 and 1; higher follows changes faster.", Default = 0.05, AvailableSince = "27.0")]
  [JsonPropertyName("EwmaAlpha")]
  [ConfigurationKeyName("EwmaAlpha")]
  public double EwmaAlpha { get; set; } = 0.05;

  /// <summary>
  /// Weight per reason code, replacing the built-in weight; the score is 99 minus the sum of the
  /// weights of the reasons found, at least 1. A weight of 0 traces the reason without changing the
  /// score.
  /// </summary>
  [JsonDocumentation("Weight per reason code, replacing the built-in weight; the score is 99 minus the sum of the weights of the reasons found, at least 1. A weight of 0 traces the reason without changing the score.", Example = "{ \"DC_ASN\": 10, \"LIBRARY_UA\": 60 }", AvailableSince = "27.0")]
  [JsonPropertyName("Weights")]
  [ConfigurationKeyName("Weights")]
  public Dictionary<string, int> Weights { get; set; } = null;

  /// <summary>
  /// Thresholds of the rules on behaviour per client address and per cluster.
  /// </summary>
  [JsonDocumentation("Thresholds of the rules on behaviour per client address and per cluster.", AvailableSince = "27.0")]
  [JsonPropertyName("Thresholds")]
  [ConfigurationKeyName("Thresholds")]
  public BotScoringThresholds Thresholds { get; set; } = new();
}

/// <summary>
/// Thresholds of the rules on behaviour of the bot score.
/// </summary>
[JsonDocumentation("Thresholds of the rules on behaviour of the bot score.", Title = "Bot Score Thresholds", AvailableSince = "27.0")]
public sealed class BotScoringThresholds
{
  /// <summary>
  /// Requests per second of one client address, over the last 10 seconds, above which IP_RATE_HIGH
  /// is found.
  /// </summary>
  [JsonDocumentation("Requests per second of one client address, over the last 10 seconds, above which IP_RATE_HIGH is found.", Default = 5.0, AvailableSince = "27.0")]
  [JsonPropertyName("IpRequestsPerSecondHigh")]
  [ConfigurationKeyName("IpRequestsPerSecondHigh")]
  public double IpRequestsPerSecondHigh { get; set; } = 5.0;

  /// <summary>
  /// Requests per second of one client address, over the last 10 seconds, above which
  /// IP_RATE_VERY_HIGH is found instead.
  /// </summary>
  [JsonDocumentation("Requests per second of one client address, over the last 10 seconds, above which IP_RATE_VERY_HIGH is found instead.", Default = 20.0, AvailableSince = "27.0")]
  [JsonPropertyName("IpRequestsPerSecondVeryHigh")]
  [ConfigurationKeyName("IpRequestsPerSecondVeryHigh")]
  public double IpRequestsPerSecondVeryHigh { get; set; } = 20.0;

  /// <summary>
  /// Estimated unique paths of one client address over the last 60 seconds above which IP_MANY_PATHS
  /// is found.
  /// </summary>
  [JsonDocumentation("Estimated unique paths of one client address over the last 60 seconds above which IP_MANY_PATHS is found.", Default = 60, AvailableSince = "27.0")]
  [JsonPropertyName("IpUniquePathsHigh")]
  [ConfigurationKeyName("IpUniquePathsHigh")]
  public int IpUniquePathsHigh { get; set; } = 60;

  /// <summary>
  /// Number of pages of one client address over the last 60 seconds from which the absence of any
  /// asset (style sheet, script, image, font) gives IP_NO_ASSETS for a browser.
  /// </summary>
  [JsonDocumentation("Number of pages of one client address over the last 60 seconds from which the absence of any asset (style sheet, script, image, font) gives IP_NO_ASSETS for a browser.", Default = 8, AvailableSince = "27.0")]
  [JsonPropertyName("IpPagesWithoutAssets")]
  [ConfigurationKeyName("IpPagesWithoutAssets")]
  public int IpPagesWithoutAssets { get; set; } = 8;

  /// <summary>
  /// Number of requests of one client address over the last 60 seconds from which the absence of any
  /// cookie gives IP_NO_COOKIES for a browser.
  /// </summary>
  [JsonDocumentation("Number of requests of one client address over the last 60 seconds from which the absence of any cookie gives IP_NO_COOKIES for a browser.", Default = 10, AvailableSince = "27.0")]
  [JsonPropertyName("IpRequestsWithoutCookies")]
  [ConfigurationKeyName("IpRequestsWithoutCookies")]
  public int IpRequestsWithoutCookies { get; set; } = 10;

  /// <summary>
  /// Number of requests of one client address over the last 60 seconds from which the share of answers
  /// with a status from 400 to 499 counts.
  /// </summary>
  [JsonDocumentation("Number of requests of one client address over the last 60 seconds from which the share of answers with a status from 400 to 499 counts.", Default = 10, AvailableSince = "27.0")]
  [JsonPropertyName("IpMinRequestsFor4xxShare")]
  [ConfigurationKeyName("IpMinRequestsFor4xxShare")]
  public int IpMinRequestsFor4xxShare { get; set; } = 10;

  /// <summary>
  /// Share of answers with a status from 400 to 499 of one client address over the last 60 seconds
  /// above which IP_HIGH_4XX is found.
  /// </summary>
  [JsonDocumentation("Share of answers with a status from 400 to 499 of one client address over the last 60 seconds above which IP_HIGH_4XX is found.", Default = 0.5, AvailableSince = "27.0")]
  [JsonPropertyName("Ip4xxShareHigh")]
  [ConfigurationKeyName("Ip4xxShareHigh")]
  public double Ip4xxShareHigh { get; set; } = 0.5;

  /// <summary>
  /// Ratio of the requests of a cluster in the last 10 seconds to its baseline above which
  /// CLUSTER_SURGE is found.
  /// </summary>
  [JsonDocumentation("Ratio of the requests of a cluster in the last 10 seconds to its baseline above which CLUSTER_SURGE is found.", Default = 5.0, AvailableSince = "27.0")]
  [JsonPropertyName("ClusterSurgeRatio")]
  [ConfigurationKeyName("ClusterSurgeRatio")]
  public double ClusterSurgeRatio { get; set; } = 5.0;

  /// <summary>
  /// Number of requests of a cluster in the last 10 seconds from which a surge counts, so that a
  /// quiet cluster does not surge on a handful of requests.
  /// </summary>
  [JsonDocumentation("Number of requests of a cluster in the last 10 seconds from which a surge counts, so that a quiet cluster does not surge on a handful of requests.", Default = 50, AvailableSince = "27.0")]
  [JsonPropertyName("ClusterSurgeMinRequests")]
  [ConfigurationKeyName("ClusterSurgeMinRequests")]
  public int ClusterSurgeMinRequests { get; set; } = 50;

  /// <summary>
  /// Score at or below which a request is traced as likely automated; a score of 1 is automated.
  /// </summary>
  [JsonDocumentation("Score at or below which a request is traced as likely automated; a score of 1 is automated.", Default = 29, AvailableSince = "27.0")]
  [JsonPropertyName("LikelyAutomatedMaxScore")]
  [ConfigurationKeyName("LikelyAutomatedMaxScore")]
  public int LikelyAutomatedMaxScore { get; set; } = 29;
}

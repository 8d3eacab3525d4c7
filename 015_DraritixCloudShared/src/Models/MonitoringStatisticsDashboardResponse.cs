using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Monitoring details to display on the dashboard. </summary>
/// <remarks>   Use via JSON API, not .NET binding. </remarks>
[JsonDocumentation("Pre-formatted, ready-to-display monitoring counters for the dashboard: user, request, IP address, byte and error-rate figures over the last hour, in total and currently active.", AvailableSince = "22.0", Title = "Monitoring Statistics Dashboard Response")]
public class MonitoringStatisticsDashboardResponse
    : DashboardResponseBase
{
    /// <summary>   Constructor. </summary>
    public MonitoringStatisticsDashboardResponse()
    {

    } 
    
    /// <summary>   Constructor. </summary>
    /// <param name="hoursSinceHorizon1Text">               Name of Horizon 1 such as 'Last hour'. </param>
    /// <param name="hoursSinceHorizon2Text">               Name of Horizon 2 such as 'Active now'. </param>
    /// <param name="userCountLastHourText">                Users during the last hour. </param>
    /// <param name="userCountTotalText">                   Users in total. </param>
    /// <param name="userCountActiveText">                  Users currently active. </param>
    /// <param name="requestCountLastHourText">             Requests during the last hour. </param>
    /// <param name="requestCountTotalText">                Requests in total. </param>
    /// <param name="requestCountActiveText">               Requests currently active. </param>
    /// <param name="ipAddressCountLastHourText">           IP addresses during the last hour. </param>
    /// <param name="ipAddressCountTotalText">              IP addresses in total. </param>
    /// <param name="ipAddressCountActiveText">             IP addresses currently active. </param>
    /// <param name="bytesSentUncompressedLastHourText">    Uncompressed bytes sent during the last hour. </param>
    /// <param name="bytesSentUncompressedTotalText">       Uncompressed bytes sent in total. </param>
    /// <param name="bytesSentUncompressedActiveText">      Uncompressed bytes sent for active requests. </param>
    /// <param name="bytesSentCompressedLastHourText">      Compressed bytes sent during the last hour. </param>
    /// <param name="bytesSentCompressedTotalText">         Compressed bytes sent in total. </param>
    /// <param name="bytesSentCompressedActiveText">        Compressed bytes sent for active requests. </param>
    /// <param name="errorPromilleLastHourText">            Error rate in promille during the last hour. </param>
    /// <param name="errorPromilleTotalText">               Error rate in promille in total. </param>
    /// <param name="errorPromilleActiveText">              Error rate in promille for active requests. </param>
    public MonitoringStatisticsDashboardResponse(
        string? hoursSinceHorizon1Text,
        string? hoursSinceHorizon2Text,
        string? userCountLastHourText,
        string? userCountTotalText,
        string? userCountActiveText,
        string? requestCountLastHourText,
        string? requestCountTotalText,
        string? requestCountActiveText,
        string? ipAddressCountLastHourText,
        string? ipAddressCountTotalText,
        string? ipAddressCountActiveText,
        string? bytesSentUncompressedLastHourText,
        string? bytesSentUncompressedTotalText,
        string? bytesSentUncompressedActiveText,
        string? bytesSentCompressedLastHourText,
        string? bytesSentCompressedTotalText,
        string? bytesSentCompressedActiveText,
        string? errorPromilleLastHourText,
        string? errorPromilleTotalText,
        string? errorPromilleActiveText
        )
    {
        // Every value arrives already formatted as text, so this type never formats numbers
        // itself; the caller decides culture, separators and units.
        HoursSinceHorizon1Text           = hoursSinceHorizon1Text;
        // The two horizon texts label the column headers, so they must match the order in which
        // the last-hour and active figures are shown.
        HoursSinceHorizon2Text           = hoursSinceHorizon2Text;

        // Each figure comes in three variants, last hour, total and active, and each group keeps
        // that order to mirror the constructor parameters.
        UserCountLastHourText            = userCountLastHourText;
        UserCountTotalText               = userCountTotalText;
        UserCountActiveText              = userCountActiveText;
        
        RequestCountLastHourText         = requestCountLastHourText;
        RequestCountTotalText            = requestCountTotalText;
        RequestCountActiveText           = requestCountActiveText;

        IpAddressCountLastHourText       = ipAddressCountLastHourText;
        IpAddressCountTotalText          = ipAddressCountTotalText;
        IpAddressCountActiveText         = ipAddressCountActiveText;

        // Uncompressed and compressed byte counts are passed separately, so the page can compare
        // them, e.g. 104,857,600 uncompressed against 20,971,520 compressed in the last hour.
        BytesSentUncompressedLastHourText = bytesSentUncompressedLastHourText;
        BytesSentUncompressedTotalText    = bytesSentUncompressedTotalText;
        BytesSentUncompressedActiveText   = bytesSentUncompressedActiveText;
        
        BytesSentCompressedLastHourText  = bytesSentCompressedLastHourText;
        BytesSentCompressedTotalText     = bytesSentCompressedTotalText;
        BytesSentCompressedActiveText    = bytesSentCompressedActiveText;

        // Error rates are in promille, parts per thousand of requests, so 3 means 3 failed
        // requests out of every 1,000.
        ErrorPromilleLastHourText        = errorPromilleLastHourText;
        ErrorPromilleTotalText           = errorPromilleTotalText;
        ErrorPromilleActiveText          = errorPromilleActiveText;
    }

    /// <summary>   Full name of the .NET type of this object. </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MonitoringStatisticsDashboardResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.MonitoringStatisticsDashboardResponse",
        AvailableSince = "25.0")]
    [JsonProperty("MetadataTypeText")]
    [JsonPropertyName("MetadataTypeText")]
    public string MetadataTypeText { get; } = typeof(MonitoringStatisticsDashboardResponse).FullName!;

    /// <summary>   Name of the first 'hours since' horizon. </summary>
    /// <value> The hours since horizon 1 text. </value>
    [JsonDocumentation("Pre-formatted label for the first 'hours since' column header, e.g. the last-hour window.", Example = "Last hour", AvailableSince = "25.0")]
    [JsonProperty(nameof(HoursSinceHorizon1Text))]
    [JsonPropertyName(nameof(HoursSinceHorizon1Text))]
    public string? HoursSinceHorizon1Text { get; }

    /// <summary>   Name of the second 'hours since' horizon. </summary>
    /// <value> The hours since horizon 2 text. </value>
    [JsonDocumentation("Pre-formatted label for the second 'hours since' column header, e.g. the currently-active window.", Example = "Active now", AvailableSince = "25.0")]
    [JsonProperty(nameof(HoursSinceHorizon2Text))]
    [JsonPropertyName(nameof(HoursSinceHorizon2Text))]
    public string? HoursSinceHorizon2Text { get; }

    /// <summary>   Users during the last hour. </summary>
    /// <value> The user count last hour text. </value>
    [JsonDocumentation("Pre-formatted number of distinct users seen in the last hour.", Example = "1,234", AvailableSince = "25.0")]
    [JsonProperty(nameof(UserCountLastHourText))]
    [JsonPropertyName(nameof(UserCountLastHourText))]
    public string? UserCountLastHourText { get; }

    /// <summary>   Users in total. </summary>
    /// <value> The user count total text. </value>
    [JsonDocumentation("Pre-formatted total number of distinct users ever seen.", Example = "45,678", AvailableSince = "25.0")]
    [JsonProperty(nameof(UserCountTotalText))]
    [JsonPropertyName(nameof(UserCountTotalText))]
    public string? UserCountTotalText { get; }

    /// <summary>   Users currently active. </summary>
    /// <value> The user count active text. </value>
    [JsonDocumentation("Pre-formatted number of users currently active.", Example = "42", AvailableSince = "25.0")]
    [JsonProperty(nameof(UserCountActiveText))]
    [JsonPropertyName(nameof(UserCountActiveText))]
    public string? UserCountActiveText { get; }

    /// <summary>   Requests during the last hour. </summary>
    /// <value> The request count last hour text. </value>
    [JsonDocumentation("Pre-formatted number of requests handled in the last hour.", Example = "12,345", AvailableSince = "25.0")]
    [JsonProperty(nameof(RequestCountLastHourText))]
    [JsonPropertyName(nameof(RequestCountLastHourText))]
    public string? RequestCountLastHourText { get; }

    /// <summary>   Requests in total. </summary>
    /// <value> The request count total text. </value>
    [JsonDocumentation("Pre-formatted total number of requests ever handled.", Example = "1,234,567", AvailableSince = "25.0")]
    [JsonProperty(nameof(RequestCountTotalText))]
    [JsonPropertyName(nameof(RequestCountTotalText))]
    public string? RequestCountTotalText { get; }

    /// <summary>   Requests currently active. </summary>
    /// <value> The request count active text. </value>
    [JsonDocumentation("Pre-formatted number of requests currently in progress.", Example = "7", AvailableSince = "25.0")]
    [JsonProperty(nameof(RequestCountActiveText))]
    [JsonPropertyName(nameof(RequestCountActiveText))]
    public string? RequestCountActiveText { get; }

    /// <summary>   IP addresses during the last hour. </summary>
    /// <value> The IP address count last hour text. </value>
    [JsonDocumentation("Pre-formatted number of distinct IP addresses seen in the last hour.", Example = "321", AvailableSince = "25.0")]
    [JsonProperty(nameof(IpAddressCountLastHourText))]
    [JsonPropertyName(nameof(IpAddressCountLastHourText))]
    public string? IpAddressCountLastHourText { get; }

    /// <summary>   IP addresses in total. </summary>
    /// <value> The IP address count total text. </value>
    [JsonDocumentation("Pre-formatted total number of distinct IP addresses ever seen.", Example = "9,876", AvailableSince = "25.0")]
    [JsonProperty(nameof(IpAddressCountTotalText))]
    [JsonPropertyName(nameof(IpAddressCountTotalText))]
    public string? IpAddressCountTotalText { get; }

    /// <summary>   IP addresses currently active. </summary>
    /// <value> The IP address count active text. </value>
    [JsonDocumentation("Pre-formatted number of IP addresses currently active.", Example = "5", AvailableSince = "25.0")]
    [JsonProperty(nameof(IpAddressCountActiveText))]
    [JsonPropertyName(nameof(IpAddressCountActiveText))]
    public string? IpAddressCountActiveText { get; }

    /// <summary>   Uncompressed bytes sent during the last hour. </summary>
    /// <value> The bytes sent uncompressed last hour text. </value>
    [JsonDocumentation("Pre-formatted number of uncompressed bytes sent in the last hour.", Example = "104,857,600", AvailableSince = "22.0")]
    [JsonProperty(nameof(BytesSentUncompressedLastHourText))]
    [JsonPropertyName(nameof(BytesSentUncompressedLastHourText))]
    public string? BytesSentUncompressedLastHourText { get; }

    /// <summary>   Uncompressed bytes sent in total. </summary>
    /// <value> The bytes sent uncompressed total text. </value>
    [JsonDocumentation("Pre-formatted total number of uncompressed bytes ever sent.", Example = "10,737,418,240", AvailableSince = "22.0")]
    [JsonProperty(nameof(BytesSentUncompressedTotalText))]
    [JsonPropertyName(nameof(BytesSentUncompressedTotalText))]
    public string? BytesSentUncompressedTotalText { get; }

    /// <summary>   Uncompressed bytes sent for active requests. </summary>
    /// <value> The bytes sent uncompressed active text. </value>
    [JsonDocumentation("Pre-formatted number of uncompressed bytes sent by requests currently in progress.", Example = "524,288", AvailableSince = "24.0")]
    [JsonProperty(nameof(BytesSentUncompressedActiveText))]
    [JsonPropertyName(nameof(BytesSentUncompressedActiveText))]
    public string? BytesSentUncompressedActiveText { get; }

    /// <summary>   Compressed bytes sent during the last hour. </summary>
    /// <value> The bytes sent compressed last hour text. </value>
    [JsonDocumentation("Pre-formatted number of compressed bytes sent in the last hour.", Example = "20,971,520", AvailableSince = "22.0")]
    [JsonProperty(nameof(BytesSentCompressedLastHourText))]
    [JsonPropertyName(nameof(BytesSentCompressedLastHourText))]
    public string? BytesSentCompressedLastHourText { get; }

    /// <summary>   Compressed bytes sent in total. </summary>
    /// <value> The bytes sent compressed total text. </value>
    [JsonDocumentation("Pre-formatted total number of compressed bytes ever sent.", Example = "2,147,483,648", AvailableSince = "22.0")]
    [JsonProperty(nameof(BytesSentCompressedTotalText))]
    [JsonPropertyName(nameof(BytesSentCompressedTotalText))]
    public string? BytesSentCompressedTotalText { get; }

    /// <summary>   Compressed bytes sent for active requests. </summary>
    /// <value> The bytes sent compressed active text. </value>
    [JsonDocumentation("Pre-formatted number of compressed bytes sent by requests currently in progress.", Example = "104,857", AvailableSince = "24.0")]
    [JsonProperty(nameof(BytesSentCompressedActiveText))]
    [JsonPropertyName(nameof(BytesSentCompressedActiveText))]
    public string? BytesSentCompressedActiveText { get; }

    /// <summary>   Error rate in promille during the last hour. </summary>
    /// <value> The error promille last hour text. </value>
    [JsonDocumentation("Pre-formatted error rate in the last hour, in promille (parts per thousand) of requests.", Example = "3", AvailableSince = "22.0")]
    [JsonProperty(nameof(ErrorPromilleLastHourText))]
    [JsonPropertyName(nameof(ErrorPromilleLastHourText))]
    public string? ErrorPromilleLastHourText { get; }

    /// <summary>   Error rate in promille in total. </summary>
    /// <value> The error promille total text. </value>
    [JsonDocumentation("Pre-formatted all-time error rate, in promille (parts per thousand) of requests.", Example = "1", AvailableSince = "22.0")]
    [JsonProperty(nameof(ErrorPromilleTotalText))]
    [JsonPropertyName(nameof(ErrorPromilleTotalText))]
    public string? ErrorPromilleTotalText { get; }

    /// <summary>   Error rate in promille for active requests. </summary>
    /// <value> The error promille active. </value>
    [JsonDocumentation("Pre-formatted error rate among requests currently in progress, in promille (parts per thousand).", Example = "0", AvailableSince = "24.0")]
    [JsonProperty(nameof(ErrorPromilleActiveText))]
    [JsonPropertyName(nameof(ErrorPromilleActiveText))]
    public string? ErrorPromilleActiveText { get; }
} 

/// <summary>   Monitoring statistics in a heatmap per license. </summary>
[JsonDocumentation("A single license's cell in the monitoring statistics dashboard heatmap: its label and the CSS class expressing its usage intensity.", Title = "Monitoring Statistics Dashboard License Response",
    AvailableSince = "22.0")]
public class MonitoringStatisticsDashboardLicenseResponse
{
    /// <summary>   Constructor. </summary>
    public MonitoringStatisticsDashboardLicenseResponse()
    {

    } 
    
    /// <summary>   Constructor. </summary>
    /// <param name="label">                    The label. </param>
    /// <param name="intensityCssClassName">    Name of the intensity CSS class. </param>
    public MonitoringStatisticsDashboardLicenseResponse(string? label, string? intensityCssClassName)
    {
        // Both values may be null and are stored without checks; the JSON output then carries null
        // for the cell.
        Label                 = label;
        // The intensity class is a ready CSS class name applied to the heatmap cell as is, so it
        // must match a class defined in the page style sheet.
        IntensityCssClassName = intensityCssClassName;
    }

    /// <summary>   Gets the label. </summary>
    /// <value> The label. </value>
    [JsonDocumentation("Pre-formatted label shown for this license's cell.", Example = "ABC123", AvailableSince = "22.0")]
    [JsonProperty(nameof(Label))]
    [JsonPropertyName(nameof(Label))]
    public string? Label { get; }

    /// <summary>   Gets the name of the intensity css class. </summary>
    /// <value> The name of the intensity css class. </value>
    [JsonDocumentation("Name of the CSS class expressing this license's usage intensity in the heatmap.", Example = "intensity-high", AvailableSince = "22.0")]
    [JsonProperty(nameof(IntensityCssClassName))]
    [JsonPropertyName(nameof(IntensityCssClassName))]
    public string? IntensityCssClassName { get; }
}

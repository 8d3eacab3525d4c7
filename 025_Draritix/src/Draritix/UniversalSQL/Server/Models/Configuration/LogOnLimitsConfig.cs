using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Web.Core;

using Microsoft.Extensions.Configuration;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// How many log-ons a node holds at once and starts a second: over all clients
/// and per lane. A connection that finds no place is closed at once.
/// </summary>
[JsonDocumentation(
   title: "Lane Log-On Limits",
   description:
   $"Log-ons the TDS listener works on at once and starts a second, over all clients and per lane: the break-glass operators of Draritix apart from the others, the addresses of customers (the address lists of Draritix Customer Service) and all other addresses, these also per address. A place is held from the moment the connection is accepted until its log-on has ended; a connection that finds no place is closed at once, before any TLS, as a server that takes no more connections. The lanes take whom the load limits of the web pages (LoadLimits) take; the numbers are of their own.",
   availableSince: "27.0"
 )]
public sealed class LogOnLimitsConfig
{
  /// <summary>
  /// Concurrent requests per node; 0 or less switches the limit off.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons in progress at the same time over the lanes of the customers and of the other addresses; zero or less switches the limit off.",
     defaultValue: 128,
     availableSince: "27.0"
   )]
  [JsonPropertyName("MaxLogOnsInProgress")]
  [ConfigurationKeyName("MaxLogOnsInProgress")]
  public int MaxLogOnsInProgress { get; set; } = 128;

  /// <summary>
  /// Requests per second per node; 0 or less switches the limit off.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons started a second over the lanes of the customers and of the other addresses; zero or less switches the limit off. A log-on of an account that does not exist costs some 8.5 ms of processor, so 300 a second take some 2.5 processors.",
     defaultValue: 300,
     availableSince: "27.0"
   )]
  [JsonPropertyName("MaxLogOnsPerSecond")]
  [ConfigurationKeyName("MaxLogOnsPerSecond")]
  public int MaxLogOnsPerSecond { get; set; } = 300;

  /// <summary>
  /// Limits for the log-ons of the break-glass operators of Draritix.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons of the break-glass operators of Draritix, as the lane BreakGlass of LoadLimits takes them, with capacity of their own outside the limits of the node; MaxConcurrentRequests counts log-ons in progress and MaxRequestsPerSecond log-ons started a second. Absent or null: the operators share the lane of their address.",
     availableSince: "27.0"
   )]
  [JsonPropertyName("BreakGlass")]
  [ConfigurationKeyName("BreakGlass")]
  public LaneLimits? BreakGlass { get; set; } = new LaneLimits
                                                {
                                                  MaxConcurrentRequests = 16, MaxQueuedRequests = 0,
                                                  MaxRequestsPerSecond  = 50
                                                };

  /// <summary>
  /// Limits for the log-ons from the addresses of customers Draritix Customer Service keeps address lists of.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons from the addresses of customers, as the address lists of Draritix Customer Service give them, within the limits of the node; MaxConcurrentRequests counts log-ons in progress and MaxRequestsPerSecond log-ons started a second. Absent or null: customers share the lane of the other addresses.",
     availableSince: "27.0"
   )]
  [JsonPropertyName("Customers")]
  [ConfigurationKeyName("Customers")]
  public LaneLimits? Customers { get; set; } = new LaneLimits
                                               {
                                                 MaxConcurrentRequests = 128, MaxQueuedRequests = 0,
                                                 MaxRequestsPerSecond  = 300
                                               };

  /// <summary>
  /// Limits for the log-ons from all other addresses.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons from all other addresses, within the limits of the node; MaxConcurrentRequests counts log-ons in progress and MaxRequestsPerSecond log-ons started a second. Kept below the node, so that a flood from unknown addresses leaves the customers room.",
     availableSince: "27.0"
   )]
  [JsonPropertyName("Unknown")]
  [ConfigurationKeyName("Unknown")]
  public LaneLimits? Unknown { get; set; } = new LaneLimits
                                             {
                                               MaxConcurrentRequests = 64, MaxQueuedRequests = 0,
                                               MaxRequestsPerSecond  = 150
                                             };

  /// <summary>
  /// Concurrent log-ons from one address of the lane of the other addresses; 0 or less switches the limit off.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons in progress at the same time from one address of the lane of the other addresses, so that one machine cannot take the lane; zero or less switches the limit off. A client that opens many connections at once, such as a gateway of Power BI, logs on in some 15 ms each.",
     defaultValue: 16,
     availableSince: "27.0"
   )]
  [JsonPropertyName("MaxLogOnsInProgressPerAddress")]
  [ConfigurationKeyName("MaxLogOnsInProgressPerAddress")]
  public int MaxLogOnsInProgressPerAddress { get; set; } = 16;

  /// <summary>
  /// Log-ons one address may start a second over a longer period; 0 or less switches the limit off.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons started a second from one address of the lane of the other addresses, over a longer period: the rate at which MaxLogOnsBurstPerAddress is filled again; zero or less switches the limit off.",
     defaultValue: 20,
     availableSince: "27.0"
   )]
  [JsonPropertyName("MaxLogOnsPerSecondPerAddress")]
  [ConfigurationKeyName("MaxLogOnsPerSecondPerAddress")]
  public int MaxLogOnsPerSecondPerAddress { get; set; } = 20;

  /// <summary>
  /// Log-ons one address may start at once.
  /// </summary>
  [JsonDocumentation(
     description:
     "Log-ons one address of the lane of the other addresses starts at once, after which MaxLogOnsPerSecondPerAddress holds it; a client such as Apache Superset opens a connection for every catalog query and so some 40 in a second. Less than MaxLogOnsPerSecondPerAddress counts as that number.",
     defaultValue: 100,
     availableSince: "27.0"
   )]
  [JsonPropertyName("MaxLogOnsBurstPerAddress")]
  [ConfigurationKeyName("MaxLogOnsBurstPerAddress")]
  public int MaxLogOnsBurstPerAddress { get; set; } = 100;
}

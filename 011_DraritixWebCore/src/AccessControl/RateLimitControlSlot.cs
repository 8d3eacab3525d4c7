using Draritix.Basics;
using Newtonsoft.Json;

using System;
using System.Text;

using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.AccessControl;

/// <summary>
/// A slot of rate limits.
/// </summary>
[XmlRoot(ElementName = "RateLimitControlSlot")]
[JsonDocumentation(Title = "Rate Limit Slot", AvailableSince = "25.0", Description = "One slot of rate limits: the maximum number of requests per second, minute and hour, counted together for all requests assigned to the slot, and what happens when one is exceeded.")]
public class RateLimitControlSlot
  {
  /// <summary>
  /// Description for administrators.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Free text identifying the slot for the administrators; not used when evaluating it.")]
  [Newtonsoft.Json.JsonPropertyAttribute("Description")]
  [System.Text.Json.Serialization.JsonPropertyName("Description")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("Description")]
  [XmlElement(ElementName = "Description", IsNullable = false)]
  public string? Description { get; set; } = null;

  /// <summary>
  /// Name for the rate limit control measurement.
  /// 
  /// Used to refer to the control per rate limit control element.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Name by which the rules refer to the slot. The requests are counted per name on each node.")]
  [Newtonsoft.Json.JsonPropertyAttribute("Name")]
  [System.Text.Json.Serialization.JsonPropertyName("Name")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("Name")]
  [XmlElement(ElementName = "Name", IsNullable = false)]
  public string? Name { get; set; } = null;
  /// <summary>
  /// No allowed number of occurences per second.
  /// 
  /// When not specified, there is no limit on a per second base.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Maximum number of requests per clock second; the count restarts every second. When absent, requests are not limited per second.")]
  [Newtonsoft.Json.JsonPropertyAttribute("ActionsPerSecond")]
  [System.Text.Json.Serialization.JsonPropertyName("ActionsPerSecond")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("ActionsPerSecond")]
  [XmlElement(ElementName = "ActionsPerSecond", IsNullable = false)]
  public int? ActionsPerSecond { get; set; } = null;
  /// <summary>
  /// No allowed number of occurences per minute.
  /// 
  /// When not specified, there is no limit on a per minute base.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Maximum number of requests per clock minute; the count restarts every minute. When absent, requests are not limited per minute.")]
  [Newtonsoft.Json.JsonPropertyAttribute("ActionsPerMinute")]
  [System.Text.Json.Serialization.JsonPropertyName("ActionsPerMinute")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("ActionsPerMinute")]
  [XmlElement(ElementName = "ActionsPerMinute", IsNullable = false)]
  public int? ActionsPerMinute { get; set; } = null;
  /// <summary>
  /// No allowed number of occurences per hour.
  /// 
  /// When not specified, there is no limit on a per hour base.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Maximum number of requests per clock hour in UTC; the count restarts every hour. When absent, requests are not limited per hour.")]
  [Newtonsoft.Json.JsonPropertyAttribute("ActionsPerHour")]
  [System.Text.Json.Serialization.JsonPropertyName("ActionsPerHour")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("ActionsPerHour")]
  [XmlElement(ElementName = "ActionsPerHour", IsNullable = false)]
  public int? ActionsPerHour { get; set; } = null;
  /// <summary>
  /// In case the rate limit per second is exceeded, a hold time in ms prior to returning the response.
  /// 
  /// When not specified, there is no extra hold time on rate limit per second flaws.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Number of milliseconds a request exceeding the limit per second is held before it is answered. When absent, it is not held.")]
  [Newtonsoft.Json.JsonPropertyAttribute("DelayMsOnOverflowSecond")]
  [System.Text.Json.Serialization.JsonPropertyName("DelayMsOnOverflowSecond")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("DelayMsOnOverflowSecond")]
  [XmlElement(ElementName = "DelayMsOnOverflowSecond", IsNullable = false)]
  public long? DelayMsOnOverflowSecond { get; set; } = null;
  /// <summary>
  /// In case the rate limit per minute is exceeded, a hold time in ms prior to returning the response.
  /// 
  /// When not specified, there is no extra hold time on rate limit per minute flaws.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Number of milliseconds a request exceeding the limit per minute is held before it is answered. When absent, it is not held.")]
  [Newtonsoft.Json.JsonPropertyAttribute("DelayMsOnOverflowMinute")]
  [System.Text.Json.Serialization.JsonPropertyName("DelayMsOnOverflowMinute")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("DelayMsOnOverflowMinute")]
  [XmlElement(ElementName = "DelayMsOnOverflowMinute", IsNullable = false)]
  public long? DelayMsOnOverflowMinute { get; set; } = null;
  /// <summary>
  /// In case the rate limit per hour is exceeded, a hold time in ms prior to returning the response.
  /// 
  /// When not specified, there is no extra hold time on rate limit per hour flaws.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Number of milliseconds a request exceeding the limit per hour is held before it is answered. When absent, it is not held.")]
  [Newtonsoft.Json.JsonPropertyAttribute("DelayMsOnOverflowHour")]
  [System.Text.Json.Serialization.JsonPropertyName("DelayMsOnOverflowHour")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("DelayMsOnOverflowHour")]
  [XmlElement(ElementName = "DelayMsOnOverflowHour", IsNullable = false)]
  public long? DelayMsOnOverflowHour { get; set; } = null;

  /// <summary>
  /// Fail on overflow in per second perspective.
  /// </summary>
  [JsonDocumentation(Default = true, AvailableSince = "25.0", Description = "Whether a request exceeding the limit per second fails with a rate limit error (true) or is processed after being held (false).")]
  [Newtonsoft.Json.JsonPropertyAttribute("FailOnOverflowSecond")]
  [System.Text.Json.Serialization.JsonPropertyName("FailOnOverflowSecond")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("FailOnOverflowSecond")]
  [XmlElement(ElementName = "FailOnOverflowSecond", IsNullable = false)]
  public bool FailOnOverflowSecond { get; set; } = true;
  /// <summary>
  /// Fail on overflow in per minute perspective.
  /// </summary>
  [JsonDocumentation(Default = true, AvailableSince = "25.0", Description = "Whether a request exceeding the limit per minute fails with a rate limit error (true) or is processed after being held (false).")]
  [Newtonsoft.Json.JsonPropertyAttribute("FailOnOverflowMinute")]
  [System.Text.Json.Serialization.JsonPropertyName("FailOnOverflowMinute")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("FailOnOverflowMinute")]
  [XmlElement(ElementName = "FailOnOverflowMinute", IsNullable = false)]
  public bool FailOnOverflowMinute { get; set; } = true;
  /// <summary>
  /// Fail on overflow in per hour perspective.
  /// </summary>
  [JsonDocumentation(Default = true, AvailableSince = "25.0", Description = "Whether a request exceeding the limit per hour fails with a rate limit error (true) or is processed after being held (false).")]
  [Newtonsoft.Json.JsonPropertyAttribute("FailOnOverflowHour")]
  [System.Text.Json.Serialization.JsonPropertyName("FailOnOverflowHour")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("FailOnOverflowHour")]
  [XmlElement(ElementName = "FailOnOverflowHour", IsNullable = false)]
  public bool FailOnOverflowHour { get; set; } = true;
  /// <summary>
  /// Returns the settings as text.
  /// </summary>
  /// <returns>Text of settings.</returns>
  public override String ToString()
    {
    // The text names only the slot and its limits. Hold times and the fail flags are not shown, so
    // two slots that differ only in overflow handling print the same.
    StringBuilder result = new (256);

    result.Append("RLS: ");
    result.Append(Name);
    result.Append(' ');

    // A limit that is absent is skipped entirely rather than printed as zero or unlimited. A slot
    // with no limits prints only its name.
    if (ActionsPerSecond.HasValue)
      {
      result.Append("', ");
      // "N0" uses the current culture's group separator and no decimals. For example, 1500 becomes
      // "1,500" under en-US and "1.500" under nl-NL.
      result.Append(ActionsPerSecond.Value.ToString("N0"));
      result.Append(" actions per second");
      }

    // The order of the parts is always second, minute, hour, whichever of them are present.
    if (ActionsPerMinute.HasValue)
      {
      result.Append("', ");
      result.Append(ActionsPerMinute.Value.ToString("N0"));
      result.Append(" actions per minute");
      }

    if (ActionsPerHour.HasValue)
      {
      result.Append("', ");
      result.Append(ActionsPerHour.Value.ToString("N0"));
      result.Append(" actions per hour");
      }

    return result
      .ToString();
    }
  }

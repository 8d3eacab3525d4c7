using Draritix.Basics;
using Newtonsoft.Json;

using System;
using System.Text;

using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.AccessControl;

/// <summary>
/// An individual rate limit control element.
/// 
/// When all of its criteria match a request, the limits of the slot which it refers to apply to that request.
/// </summary>
[XmlRoot(ElementName = "RateLimitControlElement")]
[JsonDocumentation(Title = "Rate Limit Rule", AvailableSince = "25.0", Description = "One rate limit rule: when all its criteria match a request, the limits of its slot apply to it. An empty criterion matches every request.")]
public class RateLimitControlElement
  {
  /// <summary>
  /// Description for administrators. Not used when evaluating this element.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Free text identifying the rule for the administrators; not used when evaluating it.")]
  [Newtonsoft.Json.JsonPropertyAttribute("Description")]
  [System.Text.Json.Serialization.JsonPropertyName("Description")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("Description")]
  [XmlElement(ElementName = "Description", IsNullable = false)]
  public string? Description { get; set; } = null;

  /// <summary>
  /// Context of the web application, being the name of the operation.
  /// 
  /// Trailing * in the value. Empty value matches all.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Name of the operation to which the rule applies, as the web application names it; a trailing * matches every name starting with the text before it. Empty matches every operation.", Example = "api/system/*")]
  [Newtonsoft.Json.JsonPropertyAttribute("Context")]
  [System.Text.Json.Serialization.JsonPropertyName("Context")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("Context")]
  [XmlElement(ElementName = "Context", IsNullable = false)]
  public string? Context { get; set; } = null;
  /// <summary>
  /// URL of the web application.
  /// 
  /// Trailing * in the value. Empty value matches all.
  /// </summary>
  [JsonDocumentation(Format = "uri", AvailableSince = "25.0", Description = "Full URL of the request, including scheme and host, to which the rule applies; a trailing * matches every URL starting with the text before it. Empty matches every URL.", Example = "https://example.com/api/*")]
  [Newtonsoft.Json.JsonPropertyAttribute("Url")]
  [System.Text.Json.Serialization.JsonPropertyName("Url")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("Url")]
  [XmlElement(ElementName = "Url", IsNullable = false)]
  public string? Url { get; set; } = null;

  /// <summary>
  /// Name of the rate limit control slot. A rate limit control element refers to exactly one slot.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Name of the slot whose limits apply to a matching request; it must be the name of exactly one slot.")]
  [Newtonsoft.Json.JsonPropertyAttribute("SlotName")]
  [System.Text.Json.Serialization.JsonPropertyName("SlotName")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("SlotName")]
  [XmlElement(ElementName = "SlotName", IsNullable = false)]
  public string? SlotName { get; set; } = null;

  /// <summary>
  /// Moment in UTC from which the rate limit control element is valid.
  /// 
  /// When not filled, valid from start.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Moment in UTC from which the rule applies. When absent, it applies from the start.")]
  [Newtonsoft.Json.JsonPropertyAttribute("ValidFromUtc")]
  [System.Text.Json.Serialization.JsonPropertyName("ValidFromUtc")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("ValidFromUtc")]
  [XmlElement(ElementName = "ValidFromUtc", IsNullable = false)]
  public DateTime? ValidFromUtc { get; set; } = null;

  /// <summary>
  /// Moment in UTC until which the rate limit control element is valid, exlusive.
  /// 
  /// When not filled, valid without end.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Moment in UTC until which the rule applies, exclusive. When absent, it applies without end.")]
  [Newtonsoft.Json.JsonPropertyAttribute("ValidToUtc")]
  [System.Text.Json.Serialization.JsonPropertyName("ValidToUtc")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("ValidToUtc")]
  [XmlElement(ElementName = "ValidToUtc", IsNullable = false)]
  public DateTime? ValidToUtc { get; set; } = null;

  /// <summary>
  /// Log on code of the employee.
  /// 
  /// Empty value matches all.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Log on code of the user to which the rule applies, matched exactly. Empty matches every user.")]
  [Newtonsoft.Json.JsonPropertyAttribute("LogOnCode")]
  [System.Text.Json.Serialization.JsonPropertyName("LogOnCode")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("LogOnCode")]
  [XmlElement(ElementName = "LogOnCode", IsNullable = false)]
  public string? LogOnCode { get; set; } = null;

  /// <summary>
  /// ID of the data container to which the management studio requests are related.
  /// 
  /// Empty value matches all.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Identifier of the data container to which the rule applies, matched exactly. Empty matches every data container.")]
  [Newtonsoft.Json.JsonPropertyAttribute("DataContainerId")]
  [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("DataContainerId")]
  [XmlElement(ElementName = "DataContainerId", IsNullable = false)]
  public string? DataContainerId { get; set; } = null;

  /// <summary>
  /// IPv4/v6 CIDR range to which the rate limit applies, like '192.0.2.78' (without CIDR), '192.0.2.0/24' (CIDR) or '2001:db8::/32' (IPv6 CIDR).
  /// 
  /// If an IPv4 CIDR is specified it also matches requests from an IPv4 source address noted in IPv6 format. Never matches IPv6 source addresses.
  /// 
  /// Empty value matches all.
  /// </summary>
  [JsonDocumentation(AvailableSince = "25.0", Description = "Range of client IP addresses to which the rule applies, in IPv4 or IPv6 CIDR notation; a value without a slash must equal the address. An IPv4 range also matches an IPv4 address written in IPv6 notation, never another IPv6 address. Empty matches every address.", Example = "192.0.2.0/24")]
  [Newtonsoft.Json.JsonPropertyAttribute("IpAddressClientCidr")]
  [System.Text.Json.Serialization.JsonPropertyName("IpAddressClientCidr")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyNameAttribute("IpAddressClientCidr")]
  [XmlElement(ElementName = "IpAddressClientCidr", IsNullable = false)]
  public string? IpAddressClientCidr { get; set; } = null;
  /// <summary>
  /// Returns the settings as text.
  /// </summary>
  /// <returns>Text of settings.</returns>
  public override String ToString()
    {
    // The text leaves out Description and Url, so two elements differing only in those print the
    // same.
    StringBuilder result = new (256);

    // Layout is "RLC: <slot> <from>-<to>, context '...', log on: '...', data container ID: '...',
    // CIDR: '...'".
    result.Append("RLC: ");
    result.Append(SlotName);
    result.Append(' ');
    // A null ValidFromUtc or ValidToUtc appends nothing, so an element without a validity window
    // prints as just "-" between the slot name and the context. A filled moment is formatted in
    // the current culture, so the text differs between hosts.
    result.Append(ValidFromUtc);
    result.Append('-');
    result.Append(ValidToUtc);
    result.Append(", context '");
    // Empty and null criteria both print as '' here, though the criterion itself matches every
    // request.
    result.Append(Context);
    result.Append("', log on: '");
    result.Append(LogOnCode);
    result.Append("', data container ID: '");
    result.Append(DataContainerId);
    result.Append("', CIDR: '");
    result.Append(IpAddressClientCidr);
    result.Append('\'');

    return result
      .ToString();
    }
  }

/*
 * Describes one cached HTTP response entry as a JSON document: the request and response headers,
 * the request URI, creation and expiry times, who created the entry, and integrity and chunking
 * details. System.Text.Json reads and writes the properties by the names given in each
 * JsonPropertyName attribute, so those names, not the C# names, fix the stored format.
 */
using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.AspNetCore.Http;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;


namespace Draritix.Web.Core.ResponseCache;

[JsonDocumentation("Metadata of an HTTP response kept in the response cache: the request/response headers, its creation and expiry, and the caller who created the cache entry.", Title = "Response Metadata", AvailableSince = "20.0")]
internal class ResponseMetadata
{
  [JsonDocumentation("Metadata file format version.", AvailableSince = "20.0")]
  [JsonPropertyName("Version")]
  public int Version { get; set; }

  /// <summary>
  /// Initialized to an empty dictionary so that a newly built instance can take headers without a
  /// null check; each header name maps to all of its values.
  /// </summary>
  [JsonDocumentation("Request headers.", AvailableSince = "20.0")]
  [JsonPropertyName("RequestHeaders")]
  public Dictionary<string, string[]> RequestHeaders { get; set; } = new();

  [JsonDocumentation("Response headers.", AvailableSince = "20.0")]
  [JsonPropertyName("ResponseHeaders")]
  public Dictionary<string, string[]> ResponseHeaders { get; set; } = new();

  [JsonDocumentation("Data file prefix.", AvailableSince = "20.0")]
  [JsonPropertyName("DataFilePrefix")]
  public string? DataFilePrefix { get; set; }

  [JsonDocumentation("Request URI.", Format = "uri", AvailableSince = "20.0")]
  [JsonPropertyName("RequestUri")]
  public string? RequestUri { get; set; }

  /// <summary>
  /// DateTime.MinValue is the default, so an entry whose dates were never set reads as created and
  /// expired at the earliest possible time.
  /// </summary>
  [JsonDocumentation("Date the cache item was created.", Example = "2022-11-21T15:32:47Z", AvailableSince = "20.0")]
  [JsonPropertyName("DateCreatedUtc")]
  public DateTime DateCreatedUtc { get; set; } = DateTime.MinValue;

  [JsonDocumentation("Date the cache item expires.", Example = "2022-11-21T15:32:47Z", AvailableSince = "20.0")]
  [JsonPropertyName("DateExpiryUtc")]
  public DateTime DateExpiryUtc { get; set; } = DateTime.MinValue;

  [JsonDocumentation("ID of the session that created the entry.", AvailableSince = "20.0")]
  [JsonPropertyName("SessionIdCreated")]
  public string? SessionIdCreated { get; set; }

  [JsonDocumentation("OS user name.", AvailableSince = "20.0")]
  [JsonPropertyName("OsUserFullName")]
  public string? OsUserFullName { get; set; }

  [JsonDocumentation("Machine full name.", AvailableSince = "20.0")]
  [JsonPropertyName("MachineFullName")]
  public string? MachineFullName { get; set; }

  [JsonDocumentation("Unique ID of the application user.", AvailableSince = "20.0")]
  [JsonPropertyName("ApplicationUserId")]
  public string? ApplicationUserId { get; set; }

  /// <summary>
  /// The JSON name lacks the "V6" in the C# name, so metadata is stored under
  /// ApplicationUserIpAddressExternal; renaming either side separately changes what is written or
  /// read.
  /// </summary>
  [JsonDocumentation("External IP address of the application user in IPv6-format.", Format = "ipv6", AvailableSince = "23.0")]
  [JsonPropertyName("ApplicationUserIpAddressExternal")]
  public IPAddress? ApplicationUserIpV6AddressExternal { get; set; }

  /// <summary>
  /// Nullable ushort, so a port stays in 0 to 65535 and null means no port was recorded.
  /// </summary>
  [JsonDocumentation("External IP port of the application user in IPv6-format.", AvailableSince = "25.0")]
  [JsonPropertyName("ApplicationUserIpPortExternal")]
  public ushort? ApplicationUserIpV6PortExternal { get; set; }

  /// <summary>
  /// A single byte, so the checksum is always between 0 and 255.
  /// </summary>
  [JsonDocumentation("XOR checksum.", AvailableSince = "22.0")]
  [JsonPropertyName("ByteXorChecksum")]
  public byte ByteXorChecksum { get; set; }

  [JsonDocumentation("ETag value.", AvailableSince = "22.0")]
  [JsonPropertyName("ETagValue")]
  public string? ETagValue { get; set; }

  /// <summary>
  /// Unlike the header dictionaries this one is nullable and has no initializer, so readers must
  /// handle null.
  /// </summary>
  [JsonDocumentation("Additional properties.", AvailableSince = "22.0")]
  [JsonPropertyName("AdditionalProperties")]
  public Dictionary<string, string>? AdditionalProperties { get; set; }

  [JsonDocumentation("Number of chunks written to cache.", AvailableSince = "24.0")]
  [JsonPropertyName("NumberOfChunks")]
  public int NumberOfChunks { get; set; }

}

using System;
using Draritix.Basics;
#if DRARITIX_MODE_EXTENSION_HOST || true
using Newtonsoft.Json;
#endif
#if DRARITIX_PRODUCT_SMARTHUB_ODP || true
using System.Text.Json.Serialization;
#endif

namespace Draritix.Data;



/// <summary>
/// Body of an OData 4 error: its code, message and target, and the moment Draritix adds when it raises one.
/// </summary>
[JsonDocumentation ("Body of an OData 4 error: its code, message and target, and the moment Draritix adds when it raises one.", Title = "OData 4 Error Body", AvailableSince = "22.0")]
public class OData4ErrorBody
{
  /// <summary>
  /// Moment this error was raised, in UTC, added by Draritix. Excluded from JSON: not part of the OData error, an Draritix addition read back separately.
  /// </summary>
#if DRARITIX_MODE_EXTENSION_HOST || true
  [Newtonsoft.Json.JsonIgnore]
#endif
#if DRARITIX_PRODUCT_SMARTHUB_ODP || true
  [System.Text.Json.Serialization.JsonIgnore]
#endif
  [JsonDocumentation ("Moment this error was raised, in UTC, added by Draritix. Excluded from JSON: not part of the OData error, an Draritix addition read back separately.", AvailableSince = "22.0")]
  public DateTime? OccuredUtc { get; set; }

  /// <summary>
  /// Code of the error, as the platform names it.
  /// </summary>
#if DRARITIX_MODE_EXTENSION_HOST || true
  [JsonProperty ("code")]
#endif
#if DRARITIX_PRODUCT_SMARTHUB_ODP || true
  [JsonPropertyName ("code")]
#endif
  [JsonDocumentation ("Code of the error, as the platform names it.", AvailableSince = "22.0")]
  public string Code { get; set; }

  /// <summary>
  /// Text of the error message.
  /// </summary>
#if DRARITIX_MODE_EXTENSION_HOST || true
  [JsonProperty ("message")]
#endif
#if DRARITIX_PRODUCT_SMARTHUB_ODP || true
  [JsonPropertyName ("message")]
#endif
  [JsonDocumentation ("Text of the error message.", AvailableSince = "22.0")]
  public string Message { get; set; }

  /// <summary>
  /// Target of the error, naming what it concerns, as the platform names it. Absent when the platform names none.
  /// </summary>
#if DRARITIX_MODE_EXTENSION_HOST || true
  [JsonProperty ("target")]
#endif
#if DRARITIX_PRODUCT_SMARTHUB_ODP || true
  [JsonPropertyName ("target")]
#endif
  [JsonDocumentation ("Target of the error, naming what it concerns, as the platform names it. Absent when the platform names none.", AvailableSince = "22.0")]
  public string NaturalKey { get; set; }
}

/*
 * Captures one TDS protocol event (its direction, message code, connection, optional message,
 * packet and row identifiers, and an arbitrary payload) and stamps it with the UTC time at
 * construction. All values are fixed once the constructor runs. ToJson turns the record into JSON
 * through Newtonsoft.Json with the shared static settings. The enum Direction is hidden from both
 * serializers, and DirectionTxt appears in its place under the JSON name "Direction". MetadataType
 * carries the full type name, so a reader of a mixed stream can tell what shape each line has.
 */
namespace Microsoft.Data.Tools.TdsLib;

using Draritix.Basics;
using System;
using System.Text.Json.Serialization;

using GlobalState = Draritix.Basics.GlobalState;

[JsonDocumentation(
  Title = "TDS Trace Record",
  Description =
    "One logged TDS protocol message: its direction, the connection and message identifiers, and its contents, written by the TDS message logger of Invantive UniversalSQL Server.",
  AvailableSince = "25.0"
  )]
public class InvantiveTdsTraceContext
{
  /// <summary>
  /// Static, so every record shares one settings instance; ToJson hands it to
  /// JsonConvert.SerializeObject.
  /// </summary>
  static Newtonsoft.Json.JsonSerializerSettings JsonSerializer;

  [JsonDocumentation(
    Description =
      @"Direction the message travelled. Excluded from JSON: 'Direction' (the JSON name of 'DirectionTxt') carries the readable value instead.",
    AvailableSince = "25.0"
    )]
  [System.Text.Json.Serialization.JsonIgnore]
  [Newtonsoft.Json.JsonIgnore]
  public MessageDirection Direction
  {
    // Getter-only auto-property: only the constructor can assign it, so the direction cannot
    // change after creation.
    get;
  }

  [JsonDocumentation(
    Description =
      @"Direction the message travelled, as text: 'Received', 'Sending', 'Log' or 'Prepared'; 'Unknown' for any other value of the underlying enumeration.",
    Example = "Received",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("Direction")]
  [JsonPropertyName("Direction")]
  public string DirectionTxt
  {
    get
    {
      // Each of the four named enum values maps to its own name. Any other value, such as an
      // integer cast to MessageDirection, falls to default and yields "Unknown", so the text form
      // always has a value.
      switch (Direction ) 
      {
        case MessageDirection.Received:
          return "Received";
          
        case MessageDirection.Sending:
          return "Sending";
          
        case MessageDirection.Log:
          return "Log";
          
        case MessageDirection.Prepared:
          return "Prepared";
          
        default:
          return "Unknown";
      }
    }
  }

  [JsonDocumentation(
    Description =
      @"Moment the message was logged, in UTC.",
    Example = "2026-09-22T10:15:30.1234567Z",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("OccurredUtc")]
  [JsonPropertyName("OccurredUtc")]
  public DateTime OccurredUtc
  {
    get;
    // The private setter is used only by the constructor, which stores the creation time and not
    // the time the record is serialized.
    private set;
  }

  [JsonDocumentation(
    Description =
      @"Identifier of the TDS connection the message belongs to.",
    Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("ConnectionId")]
  [JsonPropertyName("ConnectionId")]
  public Guid ConnectionId
  {
    get;
    private set;
  }

  [JsonDocumentation(
    Description =
      @"Message code of the event: fenladex followed by three letters naming the component and three digits, unique per place in the product where a message is written. Documented per code on https://forums.invantive.com.",
    Example = "itgenahr002",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("MessageCode")]
  [JsonPropertyName("MessageCode")]
  public string MessageCode
  {
    get;
  }

  [JsonDocumentation(
    Description =
      @"Full name of the .NET type of the record, Microsoft.Data.Tools.TdsLib.InvantiveTdsTraceContext, which tells a reader of a mixed stream what shape the line has.",
    Example = "Microsoft.Data.Tools.TdsLib.InvantiveTdsTraceContext",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType => csMetadataType;

  /// <summary>
  /// This initializer runs for each instance and gives the same full type name every time, so every
  /// record carries an identical MetadataType string.
  /// </summary>
  private readonly string csMetadataType = typeof(InvantiveTdsTraceContext).FullName;

  [JsonDocumentation(
    Description =
      @"Identifier of the TDS message within the connection. Absent when the logged event does not concern one.",
    Example = "1",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("MessageId")]
  [JsonPropertyName("MessageId")]
  public long? MessageId
    => messageId;

  /// <summary>
  /// A null value means the event concerns no TDS message; the same pattern holds for packetId and
  /// rowId.
  /// </summary>
  private readonly long? messageId;

  [JsonDocumentation(
    Description =
      @"Identifier of the TDS packet within the message. Absent when the logged event does not concern one.",
    Example = "1",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("PacketId")]
  [JsonPropertyName("PacketId")]
  public long? PacketId
    => packetId;

  private readonly long? packetId;

  [JsonDocumentation(
    Description =
      @"Identifier of the row the message concerns. Absent when the logged event does not concern a row.",
    Example = "1",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("RowId")]
  [JsonPropertyName("RowId")]
  public long? RowId
    => rowId;

  private readonly long? rowId;

  [JsonDocumentation(
    Description =
      @"Contents of the message, in the shape named by 'ContentsType'.",
    AvailableSince = "25.0"
    )]
  [Newtonsoft.Json.JsonProperty("Contents")]
  [JsonPropertyName("Contents")]
  public object Contents
    => contents;

  private readonly object contents;

  [JsonDocumentation(
    Description =
      @"The .NET type of 'Contents'. Excluded from JSON: a Type cannot be serialized.",
    AvailableSince = "25.0"
    )]
  [System.Text.Json.Serialization.JsonIgnore]
  [Newtonsoft.Json.JsonIgnore]
  public Type ContentsType
    => Contents?.GetType();

  public InvantiveTdsTraceContext(
      MessageDirection direction
    , string messageCode
    , Guid connectionId
    , long? messageId
    , long? packetId
    , long? rowId
    , object contents
    )
  {
    Direction = direction;
    MessageCode = messageCode;
    ConnectionId = connectionId;
    this.messageId = messageId;
    this.packetId = packetId;
    this.rowId = rowId;
    // A reference-type payload is held by reference, so changes made to it before ToJson runs show
    // up in the JSON.
    this.contents = contents;

    // The timestamp is taken as the last step of construction, using the system clock in UTC.
    OccurredUtc = DateTime.UtcNow;
  }

  public string ToJson(
      GlobalState owner
    , ExecutionOptions executionOptions
    )
  {
    // Serializes the whole record according to its Newtonsoft attributes. Direction and
    // ContentsType are left out, and Contents is written according to its runtime type.
    var result = Newtonsoft.Json.JsonConvert.SerializeObject(
      this,
      JsonSerializer
      );

    return result;
  }
}

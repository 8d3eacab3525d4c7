using System;
using System.Security.Principal;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models
  {
  /// <summary>
  /// A database's globally unique Bridge Online URL segment, used as a horizontal filter
  /// on party database queries.
  /// </summary>
  [JsonDocumentation("A database's globally unique Bridge Online URL segment, used as a horizontal filter on party database queries.", Title = "Bridge Url Segment", AvailableSince = "22.0")]
  public class BrigeUrlSegmentModel
    {
    /// <summary>
    /// URL segment of the database, uniquely identifying it globally in Draritix Bridge Online.
    /// </summary>
    [JsonDocumentation("URL segment of the database, uniquely identifying it globally in Draritix Bridge Online.", AvailableSince = "26.0", Example = "abc123")]
    [ObtaRelbaseColumnName("bridge_url_segment")]
    [JsonProperty("BridgeUrlSegment")]
    [JsonPropertyName("BridgeUrlSegment")]
    public string DatabaseUrlSegment { get; set; }

    /// <summary>
    /// Attaches this database's URL segment to the exception's data under the key
    /// "draritix-cloud-api-database-segment", so error details show which database was involved.
    /// </summary>
    public void DecorateExceptionWithUserModel(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
      {
      // The owner and execution options are passed through to AddOrKeepUntyped. Judging by its
      // name, an existing entry under this key is kept, but the call's body is not shown. A null
      // segment is passed through as is.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-cloud-api-database-segment", DatabaseUrlSegment);
      }

    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.BrigeUrlSegmentModel, which tells a reader what shape the JSON has.", AvailableSince = "24.0", Example = "Draritix.Cloud.Shared.Models.BrigeUrlSegmentModel")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(BrigeUrlSegmentModel).FullName;
    }
  }

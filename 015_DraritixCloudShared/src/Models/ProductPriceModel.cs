using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A row of the administration screen Prices.
/// </summary>
[JsonDocumentation ("A row of the administration screen Prices.", Title = "Prices", AvailableSince="27.1")]
public class ProductPriceModel
{
  /// <summary>
  /// Identifier of the row.
  /// </summary>
  [JsonDocumentation ("Identifier of the row..", AvailableSince="27.1")]
  [JsonProperty ("Id")]
  [JsonPropertyName ("Id")]
  [ObtaRelbaseColumnName("id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique ID.
  /// </summary>
  [JsonDocumentation ("Unique ID.", AvailableSince="27.1")]
  [JsonProperty ("Uid")]
  [JsonPropertyName ("Uid")]
  [ObtaRelbaseColumnName("uid")]
  public Guid? Uid { get; set; }

  /// <summary>
  /// ProductUid.
  /// </summary>
  [JsonDocumentation ("ProductUid.", AvailableSince="27.1")]
  [JsonProperty ("ProductUid")]
  [JsonPropertyName ("ProductUid")]
  [ObtaRelbaseColumnName("pdt_uid")]
  public Guid? ProductUid { get; set; }

  /// <summary>
  /// ProductId.
  /// </summary>
  [JsonDocumentation ("ProductId.", AvailableSince="27.1")]
  [JsonProperty ("ProductId")]
  [JsonPropertyName ("ProductId")]
  [ObtaRelbaseColumnName("pdt_id")]
  public long? ProductId { get; set; }

  /// <summary>
  /// Code.
  /// </summary>
  [JsonDocumentation ("Code.", AvailableSince="27.1")]
  [JsonProperty ("Code")]
  [JsonPropertyName ("Code")]
  [ObtaRelbaseColumnName("code")]
  public string Code { get; set; }

  /// <summary>
  /// Description.
  /// </summary>
  [JsonDocumentation ("Description.", AvailableSince="27.1")]
  [JsonProperty ("Description")]
  [JsonPropertyName ("Description")]
  [ObtaRelbaseColumnName("description")]
  public string Description { get; set; }

  /// <summary>
  /// Date Start.
  /// </summary>
  [JsonDocumentation ("Date Start.", AvailableSince="27.1")]
  [JsonProperty ("DateStartUtc")]
  [JsonPropertyName ("DateStartUtc")]
  [ObtaRelbaseColumnName("date_start")]
  public DateTime? DateStartUtc { get; set; }

  /// <summary>
  /// Date End.
  /// </summary>
  [JsonDocumentation ("Date End.", AvailableSince="27.1")]
  [JsonProperty ("DateEndUtc")]
  [JsonPropertyName ("DateEndUtc")]
  [ObtaRelbaseColumnName("date_end")]
  public DateTime? DateEndUtc { get; set; }

  /// <summary>
  /// Unit Amount.
  /// </summary>
  [JsonDocumentation ("Unit Amount.", AvailableSince="27.1")]
  [JsonProperty ("UnitAmount")]
  [JsonPropertyName ("UnitAmount")]
  [ObtaRelbaseColumnName("unit_amount")]
  public decimal? UnitAmount { get; set; }

  /// <summary>
  /// Created (UTC).
  /// </summary>
  [JsonDocumentation ("Created (UTC).", AvailableSince="27.1")]
  [JsonProperty ("DateCreatedUtc")]
  [JsonPropertyName ("DateCreatedUtc")]
  [ObtaRelbaseColumnName("date_created")]
  public DateTime? DateCreatedUtc { get; set; }

  /// <summary>
  /// Modified (UTC).
  /// </summary>
  [JsonDocumentation ("Modified (UTC).", AvailableSince="27.1")]
  [JsonProperty ("DateModifiedUtc")]
  [JsonPropertyName ("DateModifiedUtc")]
  [ObtaRelbaseColumnName("date_modified")]
  public DateTime? DateModifiedUtc { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object.
  /// </summary>
  [JsonDocumentation ("Full name of the .NET type of this object.", Example="Draritix.Cloud.Shared.Models.ProductPriceModel", AvailableSince="27.1")]
  [JsonProperty ("MetadataType")]
  [JsonPropertyName ("MetadataType")]
  public string MetadataType { get; } = typeof (ProductPriceModel).FullName;
}

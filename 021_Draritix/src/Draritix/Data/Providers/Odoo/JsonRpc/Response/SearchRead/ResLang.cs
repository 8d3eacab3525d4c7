/*
 * Holds one language record from a JSON result and maps each property to its snake_case key for
 * both Newtonsoft and System.Text.Json. Formatting settings such as the date and time formats,
 * decimal point, thousands separator and grouping stay raw strings. Nothing here parses or checks
 * them.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;

public class ResLang
{
  [JsonProperty("id")]
  [JsonPropertyName("id")]
  public int? Id
  {
    get;
    set;
  }

  [JsonProperty("name")]
  [JsonPropertyName("name")]
  public string Name
  {
    get;
    set;
  }

  [JsonProperty("code")]
  [JsonPropertyName("code")]
  public string Code
  {
    get;
    set;
  }

  [JsonProperty("iso_code")]
  [JsonPropertyName("iso_code")]
  public string IsoCode
  {
    get;
    set;
  }

  [JsonProperty("url_code")]
  [JsonPropertyName("url_code")]
  public string UrlCode
  {
    get;
    set;
  }

  /// <summary>
  /// Nullable, so a missing flag reads as null rather than false.
  /// </summary>
  [JsonProperty("active")]
  [JsonPropertyName("active")]
  public bool? Active
  {
    get;
    set;
  }

  [JsonProperty("direction")]
  [JsonPropertyName("direction")]
  public string Direction
  {
    get;
    set;
  }

  [JsonProperty("date_format")]
  [JsonPropertyName("date_format")]
  public string DateFormat
  {
    get;
    set;
  }

  [JsonProperty("time_format")]
  [JsonPropertyName("time_format")]
  public string TimeFormat
  {
    get;
    set;
  }

  [JsonProperty("week_start")]
  [JsonPropertyName("week_start")]
  public string WeekStart
  {
    get;
    set;
  }

  [JsonProperty("grouping")]
  [JsonPropertyName("grouping")]
  public string Grouping
  {
    get;
    set;
  }

  [JsonProperty("decimal_point")]
  [JsonPropertyName("decimal_point")]
  public string DecimalPoint
  {
    get;
    set;
  }

  [JsonProperty("thousands_sep")]
  [JsonPropertyName("thousands_sep")]
  public string ThousandsSep
  {
    get;
    set;
  }

  /// <summary>
  /// The image stays whatever string the JSON holds and is not decoded here.
  /// </summary>
  [JsonProperty("flag_image")]
  [JsonPropertyName("flag_image")]
  public string FlagImage
  {
    get;
    set;
  }

  [JsonProperty("flag_image_url")]
  [JsonPropertyName("flag_image_url")]
  public string FlagImageUrl
  {
    get;
    set;
  }

  [JsonProperty("display_name")]
  [JsonPropertyName("display_name")]
  public string DisplayName
  {
    get;
    set;
  }

  /// <summary>
  /// Bound as a list, so the JSON value has to be an array. Its untyped items come through in the
  /// serializer's own representation.
  /// </summary>
  [JsonProperty("create_uid")]
  [JsonPropertyName("create_uid")]
  public List<object> CreateUid
  {
    get;
    set;
  }

  /// <summary>
  /// Timestamp kept as text; callers parse it themselves.
  /// </summary>
  [JsonProperty("create_date")]
  [JsonPropertyName("create_date")]
  public string CreateDate
  {
    get;
    set;
  }

  [JsonProperty("write_uid")]
  [JsonPropertyName("write_uid")]
  public List<object> WriteUid
  {
    get;
    set;
  }

  [JsonProperty("write_date")]
  [JsonPropertyName("write_date")]
  public string WriteDate
  {
    get;
    set;
  }
}

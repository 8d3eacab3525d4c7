using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A screenshot or video on the store page of an application.
/// </summary>
[JsonDocumentation("A screenshot or video on the store page of an application.", Title="Application medium", AvailableSince="27.1")]
public class ApplicationMediumModel
{
  /// <summary>
  /// Identifier of the medium.
  /// </summary>
  [JsonDocumentation("Identifier of the medium.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique identifier of the medium; empty for a new one.
  /// </summary>
  [JsonDocumentation("Unique identifier of the medium; empty for a new one.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Unique identifier of the application.
  /// </summary>
  [JsonDocumentation("Unique identifier of the application.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("app_uid")]
  [JsonProperty("ApplicationUid")]
  [JsonPropertyName("ApplicationUid")]
  public Guid ApplicationUid { get; set; }

  /// <summary>
  /// Kind of medium: SCREENSHOT or VIDEO.
  /// </summary>
  [JsonDocumentation("Kind of medium: SCREENSHOT or VIDEO.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("role")]
  [JsonProperty("Kind")]
  [JsonPropertyName("Kind")]
  public string Kind { get; set; }

  /// <summary>
  /// SHA-256 of the file of the screenshot or video; its start versions the address of the file, which is the medium itself.
  /// </summary>
  [JsonDocumentation("SHA-256 of the file of the screenshot or video; its start versions the address of the file, which is the medium itself.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("sha256")]
  [JsonProperty("Sha256")]
  [JsonPropertyName("Sha256")]
  public string Sha256 { get; set; }

  /// <summary>
  /// Text under the medium, also its alternative text.
  /// </summary>
  [JsonDocumentation("Text under the medium, also its alternative text.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("caption")]
  [JsonProperty("Caption")]
  [JsonPropertyName("Caption")]
  public string Caption { get; set; }

  /// <summary>
  /// ISO 639-1 code of the language the medium is for; empty for every language.
  /// </summary>
  [JsonDocumentation("ISO 639-1 code of the language the medium is for; empty for every language.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("language_code")]
  [JsonProperty("LanguageCode")]
  [JsonPropertyName("LanguageCode")]
  public string LanguageCode { get; set; }

  /// <summary>
  /// Order on the detail page.
  /// </summary>
  [JsonDocumentation("Order on the detail page.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("sorting_order")]
  [JsonProperty("SortingOrder")]
  [JsonPropertyName("SortingOrder")]
  public long? SortingOrder { get; set; }

  /// <summary>
  /// Caption of the medium per ISO 639-1 language; a language without one shows the caption of the medium. Kept in cs_application_text_translations.
  /// </summary>
  [JsonDocumentation("Caption of the medium per ISO 639-1 language; a language without one shows the caption of the medium. Kept in cs_application_text_translations.", AvailableSince="27.1")]
  [JsonProperty("Captions")]
  [JsonPropertyName("Captions")]
  public Dictionary<string, string> Captions { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationMediumModel, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationMediumModel, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationMediumModel).FullName;
}

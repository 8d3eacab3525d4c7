using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;

using Newtonsoft.Json;

using JsonDoc = Draritix.Basics.JsonDocumentationAttribute;
using JsonExample = System.Text.Json.Serialization.JsonPropertyNameAttribute;
using TextJsonIgnore = System.Text.Json.Serialization.JsonIgnoreAttribute;

namespace Draritix.Cloud.Shared.Models
{
  /// <summary>
  /// An ASP.NET Core model validation failure rendered as an RFC 7807 Problem Details response, with the per-field validation errors.
  /// </summary>
  [JsonDoc(title: "ASP.NET Core Validation Error Message", availableSince: "24.0")]
  public class AspNetCoreValidationErrorMessageModel
  {
    /// <summary>
    /// Full name of the .NET type of this object, <see cref="AspNetCoreValidationErrorMessageModel"/>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDoc(example: "Draritix.Cloud.Shared.Models.AspNetCoreValidationErrorMessageModel", availableSince: "24.0")]
    [JsonProperty("MetadataType")]
    [JsonExample("MetadataType")]
    public string MetadataType { get; } = typeof(AspNetCoreValidationErrorMessageModel).FullName!;

    /// <summary>
    /// Every instance gets a new identifier from Uuid7Utility. It is never serialized, but it leads
    /// FullMessage so log lines can be told apart.
    /// </summary>
    public AspNetCoreValidationErrorMessageModel()
    {
      Uid = Uuid7Utility.CreateNew();
    }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDoc(availableSince: "24.0")]
    [JsonIgnore, TextJsonIgnore]
    public Guid Uid
    {
      get;
    }

    /// <summary>
    /// URI reference identifying the problem type, per RFC 7807.
    /// </summary>
    [JsonDoc(format: "uri", example: "https://tools.ietf.org/html/rfc7231#section-6.5.1", availableSince: "24.0")]
    [JsonProperty("type")]
    [JsonExample("type")]
    public string? Type
    {
      get;
      set;
    }

    /// <summary>
    /// Short, human-readable summary of the validation problem.
    /// </summary>
    [JsonDoc(example: "One or more validation errors occurred.", availableSince: "24.0")]
    [JsonProperty("title")]
    [JsonExample("title")]
    public string? Title
    {
      get;
      set;
    }

    /// <summary>
    /// HTTP status code of this response.
    /// </summary>
    [JsonDoc(example: "400", availableSince: "24.0")]
    [JsonProperty("status")]
    [JsonExample("status")]
    public int Status
    {
      get;
      set;
    }

    /// <summary>
    /// Validation errors, keyed by the name of the field they concern.
    /// </summary>
    [JsonDoc(availableSince: "24.0")]
    [JsonProperty("errors")]
    [JsonExample("errors")]
    public Dictionary<string, string[]>? Errors
    {
      get;
      set;
    }

    /// <summary>
    /// Identifier of the request that produced this validation error, for correlating with server-side logs.
    /// </summary>
    [JsonDoc(example: "00-3f2504e04f8911d39a0c0305e82c3301-b7ad6b7169203331-00", availableSince: "24.0")]
    [JsonProperty("traceId")]
    [JsonExample("traceId")]
    public string? TraceId
    {
      get;
      set;
    }

    /// <summary>
    /// Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDoc(availableSince: "24.0")]
    [JsonIgnore, TextJsonIgnore]
    public string FullMessage
    {
      get
      {
        // The capacity of 200 is only a starting size; longer messages grow the builder.
        StringBuilder resultBuilder =
          new StringBuilder(capacity: 200);

        resultBuilder.Append(Uid);
        resultBuilder.Append(" - ");
        // A null Title appends nothing, which leaves "uid - : ".
        resultBuilder.Append(Title);
        resultBuilder.Append(": ");

        // With no errors the message ends right after ": ".
        if (Errors != null)
        {
          // For example, Name=["Required"] and Age=["Too low","Not a number"] give "Name=Required,
          // Age=Too low; Not a number". A null array becomes empty, which gives "Name=".
          resultBuilder.Append(
            StringifyFormat.JoinNull(", ",
                                     Errors.Select(e => e.Key + "=" + string.Join("; ", e.Value ?? Array.Empty<string>()))));
        }

        return resultBuilder.ToString();
      }
    }
  }
}

/*
 * Converts an Elastic APM WildcardMatcher to and from a JSON string: Read builds it with
 * WildcardMatcher.ValueOf and Write emits the text GetMatcher returns.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

using Elastic.Apm.Helpers;

namespace Draritix.Web.Core
{
  /// <summary>
  /// Translator to make the explanation of the <code>Elastic.Apm.Helpers.WildcardMatcher</code> serializable and deserializable.
  /// </summary>
  public class STJWildcardMatcherConverter : JsonConverter<WildcardMatcher>
  {
    public override WildcardMatcher? Read(
      ref Utf8JsonReader reader,
      Type                     typeToConvert,
      JsonSerializerOptions    options) 
    {
      var current = reader.GetString();

      // A JSON null or an empty string both give a null matcher, not one built from empty text.
      if (string.IsNullOrEmpty(current))
      {
        return null;
      }

      return WildcardMatcher.ValueOf(current);
    }

    public override void Write(
      Utf8JsonWriter        writer,
      WildcardMatcher?      wildcardMatcher,
      JsonSerializerOptions options)
    {
      if (wildcardMatcher != null)
      {
        writer.WriteStringValue(wildcardMatcher.GetMatcher());
      }
      else
      {
        // A null matcher is written as JSON null, which Read maps back to null.
        writer.WriteNullValue();
      }
    }
  }
}

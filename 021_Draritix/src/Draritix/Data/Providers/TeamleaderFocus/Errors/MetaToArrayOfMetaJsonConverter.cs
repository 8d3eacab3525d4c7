using Draritix.Basics;
using Draritix.Data.Providers.TeamleaderFocus;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.TeamleaderFocus.Errors;

/// <summary>
/// Separate end-points are different in their implementation.
/// </summary>
public partial class MetaToArrayOfMetaJsonConverter
: JsonConverter
{
    /// <summary>
    /// Reads the JSON representation of the object.
    /// </summary>
    /// <param name="reader">The <see cref="JsonReader" /> to read from.</param>
    /// <param name="objectType">Type of the object.</param>
    /// <param name="existingValue">The existing value of object being read. If there is no existing value then <c>null</c> will be used.</param>
    /// <param name="serializer">The calling serializer.</param>
    /// <returns>The object value.</returns>
    public override object? ReadJson(
        JsonReader reader,
        Type objectType,
        object? existingValue,
        JsonSerializer serializer
        )
    {
        // Loading the whole token first lets the shape be checked before deciding how to
        // deserialize it.
        var jObject = JToken.Load(reader);

        // A JSON null yields null, not an empty array.
        if (jObject.Type == JTokenType.Null)
        {
            return null;
        }

        Meta[]? resultObject;

        // A single object is wrapped so callers always get an array, whichever shape the endpoint
        // sent.
        if (jObject.Type == JTokenType.Object)
        {
            var resultOneObject = jObject.ToObject<Meta>();

            if (resultOneObject != null)
            {
                resultObject =
                [
                    resultOneObject
                ];
            }
            else
            {
                // An object that deserializes to null becomes an empty array rather than null.
                resultObject = [];
            }
        }
        else if (jObject.Type == JTokenType.Array)
        {
            resultObject = jObject.ToObject<Meta[]>();
        }
        else
        {
            // Strings, numbers and other token kinds are rejected instead of being silently
            // dropped.
            throw new DraritixSystemException(FeatureName, FeatureResource, "itgentfl001", "Unsupported condition.");
        }

        return resultObject;
    }
}

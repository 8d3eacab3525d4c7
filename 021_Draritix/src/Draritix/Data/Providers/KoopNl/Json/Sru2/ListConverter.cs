using System;
using System.Collections;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.KoopNl.Json.Sru2
{
    /// <summary>
    /// Reads a list that the SRU service writes as a single object when it holds one element and as an array
    /// otherwise (such as the "supports" of an index); it is written back as an array.
    /// </summary>
    public class ListConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IList).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var list = (IList)Activator.CreateInstance(objectType);
            Type elementType = objectType.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>)).GetGenericArguments()[0];
            JToken token = JToken.Load(reader);

            foreach (JToken element in token is JArray array ? array : new JArray(token))
            {
                list.Add(element.ToObject(elementType, serializer));
            }

            return list;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();

            foreach (object element in (IList)value)
            {
                serializer.Serialize(writer, element);
            }

            writer.WriteEndArray();
        }
    }
}

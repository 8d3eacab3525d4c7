using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Draritix.Data;

/// <summary>
/// Reads and writes a <see cref="DataContainer"/> in JSON as its derived class, named by the property 'type' with the
/// names the XML of the settings uses for them: 'database' (<see cref="SerializableDataContainer"/>, also when no type
/// is given), 'credentials' (<see cref="SerializableCredentialsDataContainer"/>) and 'webservice'
/// (<see cref="SerializableWebServiceDataContainer"/>).
/// </summary>
public class DataContainerJsonConverter : JsonConverter<DataContainer>
{
    /// <summary>
    /// Name of the property with the kind of data container.
    /// </summary>
    public const string TypePropertyName = "type";

    /// <inheritdoc />
    public override DataContainer Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        using (JsonDocument document = JsonDocument.ParseValue(ref reader))
        {
            string typeName = null;

            foreach (JsonProperty property in document.RootElement.EnumerateObject())
            {
                if (string.Equals(property.Name, TypePropertyName, StringComparison.OrdinalIgnoreCase) && property.Value.ValueKind == JsonValueKind.String)
                {
                    typeName = property.Value.GetString();
                }
            }

            Type type = typeName?.ToLowerInvariant() switch
            {
                null or "" or "database" => typeof(SerializableDataContainer),
                "credentials" => typeof(SerializableCredentialsDataContainer),
                "webservice" => typeof(SerializableWebServiceDataContainer),
                _ => throw new JsonException($"Unknown type '{typeName}' of data container; use 'database', 'credentials' or 'webservice'.")
            };

            return (DataContainer)document.RootElement.Deserialize(type, options);
        }
    }

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, DataContainer value, JsonSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        string typeName = value switch
        {
            SerializableCredentialsDataContainer => "credentials",
            SerializableWebServiceDataContainer => "webservice",
            _ => "database"
        };

        JsonObject properties = JsonSerializer.SerializeToNode(value, value.GetType(), options)?.AsObject() ?? new JsonObject();

        writer.WriteStartObject();
        writer.WriteString(TypePropertyName, typeName);

        foreach (var property in properties)
        {
            writer.WritePropertyName(property.Key);

            if (property.Value == null)
            {
                writer.WriteNullValue();
            }
            else
            {
                property.Value.WriteTo(writer, options);
            }
        }

        writer.WriteEndObject();
    }
}

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Converter for a <code>System.Object</code> which should do the natural thing.
    /// </summary>
    public class NaturalObjectConverter : JsonConverter<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NaturalObjectConverter" /> class.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        public NaturalObjectConverter(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <summary>
        /// Read and convert the JSON to object.
        /// </summary>
        /// <param name="reader">Reader.</param>
        /// <param name="typeToConvert">To.</param>
        /// <param name="options">Serialization options.</param>
        /// <returns>Object.</returns>
        public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return ReadDynamic(ref reader);
        }

        /// <summary>
        /// Writes a JSON value based on the actual data type of the value.
        /// </summary>
        /// <param name="writer">The JSON writer to write the JSON value.</param>
        /// <param name="value">The value from which to get the actual type to write with reflection.</param>
        /// <param name="options">The JSON writer to write with the appropriate serializer for the actual type.</param>
        public override void Write( Utf8JsonWriter writer, object value, JsonSerializerOptions options)
        {
            // A null value would fail here; the serializer normally writes nulls itself without
            // calling the converter.
            var actualType = value.GetType();

            // A bare object would otherwise recurse into this converter forever, so it is written
            // as an empty object.
            if (actualType == typeof(object))
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
            }
            else
            {
                // Serializing by the runtime type writes the real properties instead of recursing
                // on object.
                JsonSerializer.Serialize(writer, value, actualType, options);
            }
        }

        /// <summary>
        /// Reads the dynamically.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Object.</returns>
        /// <exception cref="JsonException">Unsupported token type or incomplete object.</exception>
        private static object ReadDynamic(ref Utf8JsonReader reader)
        {
            switch (reader.TokenType)
            {
                /* Value position. */
                case JsonTokenType.Null:

                    return null;

                /* Value position. */
                case JsonTokenType.True:
                case JsonTokenType.False:

                    return BoxedValues.Of(reader.GetBoolean());

                /* Value position. */
                case JsonTokenType.Number:

                    // Numbers are boxed as the narrowest of int, long and decimal, as in the row
                    // converter.
                    if (reader.TryGetInt32(out var int32Result))
                    {
                        return BoxedValues.Of(int32Result);
                    }

                    if (reader.TryGetInt64(out var int64Result))
                    {
                        return BoxedValues.Of(int64Result);
                    }

                    return BoxedValues.Of(reader.GetDecimal());

                /* Value position.*/
                case JsonTokenType.String:
                    return reader.GetString();

                /* Start of array. */
                case JsonTokenType.StartArray:

                    // Arrays become List of object, with elements converted recursively.
                    var list = new List<object>();

                    // Read until end
                    while (reader.Read() && (reader.TokenType != JsonTokenType.EndArray))
                    {
                        var item = ReadDynamic(ref reader);
                        list.Add(item);
                    }

                    return list;

                /* Start of object. */
                case JsonTokenType.StartObject:

                    // Objects become a string-keyed dictionary; a duplicate property name keeps
                    // its last value.
                    var myDict = new Dictionary<string, object>();

                    // Read until end

                    while (reader.Read() && (reader.TokenType != JsonTokenType.EndObject))
                    {
                        // Inside an object the token at this point is a property name; the value
                        // follows on the next Read.
                        var key = reader.GetString() ?? throw new JsonException("itgennor003: Missing property name.");

                        if (!reader.Read())
                        {
                            throw new JsonException(
                                $"itgennor002: No more data on object property '{key}'.");
                        }

                        var value = ReadDynamic(ref reader);
                        myDict[key] = value;
                    }

                    return myDict;
            }

            // Reached for tokens such as comments or end tokens when called outside a value
            // position.
            throw new JsonException($"{"itgennor001"}: Unsupported token type {reader.TokenType}.");
        }
    }
}

using System;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data
{
    /// <summary>
    /// Converter for Newtonsoft.Json.
    /// </summary>
    public class NSJNamedArrayConverter : JsonConverter
    {
        /// <summary>
        /// Global properties of the active session.
        /// </summary>
        private readonly GlobalState owner;

        /// <summary>
        /// Execution options of the pipeline being executing related to this object.
        /// </summary>
        private readonly ExecutionOptions executionOptions;

        /// <summary>
        /// Pool for named arrays.
        /// </summary>
        private readonly NamedArrayPool namedArrayPool;

        /// <summary>
        /// Initializes a new instance of the <see cref="NSJNamedArrayConverter"/> class.
        /// </summary>
        /// <param name="owner">Global properties of the active pipeline.</param>
        /// <param name="executionOptions">Execution options of the pipeline being executing related to this object.</param>
        /// <param name="pool">Named array pool to use.</param>
        public NSJNamedArrayConverter(GlobalState owner, ExecutionOptions executionOptions, NamedArrayPool pool)
        {
            this.owner = owner;    
            this.executionOptions = executionOptions;    
            this.namedArrayPool = pool;    
        }

        /// <summary>
        /// Determine if this converter can convert.
        /// </summary>
        /// <param name="objectType">Object type to try and covert.</param>
        /// <returns>True if can convert; false if can't.</returns>
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(NamedArray));
        }

        /// <summary>
        /// Read the instance from Newtonsoft JSON.
        /// </summary>
        /// <param name="reader">Reader to use.</param>
        /// <param name="objectType">Object type to convert.</param>
        /// <param name="existingValue">Value which already exists.</param>
        /// <param name="serializer">Specific serializer.</param>
        /// <returns>Object of expected type.</returns>
        /// <exception cref="DraritixSystemException">Missing key or unsupported token.</exception>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            if (reader.TokenType != JsonToken.StartObject)
            {
                throw new DraritixSystemException(
                    this.owner,
                    this.executionOptions,
                    "itgennnr005",
                    $"Token type {reader.TokenType} is not supported.");
            }

            // Capacity zero leaves sizing to the pool and the row's own growth.
            var namedArray = NamedArray.CreateWithPooling(this.owner, this.executionOptions, this.namedArrayPool, 0);

            string key = null;

            try
            {
                while (reader.Read())
                {
                    switch (reader.TokenType)
                    {
                        /* End of the array or object. */
                        case JsonToken.EndObject:

                            // Unlike the System.Text.Json converter, an empty object is accepted
                            // here and gives an empty row.
                            return namedArray;

                        /* Property name. */
                        case JsonToken.PropertyName:

                            // The key is not cleared after a value, so a second value without a
                            // new name would reuse the previous key.
                            key = (string)reader.Value;

                            break;

                        /* Null token as the value. */
                        case JsonToken.Null:

                            if (key == null)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgennnr001",
                                    "Missing key.");
                            }

                            namedArray.AddSafe(this.owner, this.executionOptions, key, null, null, "itgennnr006");
                            break;

                        /* Boolean, Float, Integer, String and Date tokens as the value. */
                        case JsonToken.Boolean:
                        case JsonToken.Float:
                        case JsonToken.Integer:
                        case JsonToken.String:
                        case JsonToken.Date:

                            if (key == null)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgennnr002",
                                    "Missing key.");
                            }

                            // Values are stored as this library produced them, for example Integer
                            // as long and Float as double, with no GUID handling or property
                            // filtering.
                            namedArray.AddSafe(this.owner, this.executionOptions, key, reader.Value, null, "itgennnr007");
                            break;

                        /* Array or object token as the value, will mean a parsing error. */
                        case JsonToken.StartArray:

                            throw new DraritixSystemException(
                                this.owner,
                                this.executionOptions,
                                "itgennnr003",
                                "StartArray not available.");

                        /* Array or object token as the value, will mean a parsing error. */
                        case JsonToken.StartObject:

                            throw new DraritixSystemException(
                                this.owner,
                                this.executionOptions,
                                "itgennnr004",
                                "StartObject not available.");

                        /* Unrecognized value token type. */
                        default:

                            throw new DraritixSystemException(
                                this.owner,
                                this.executionOptions,
                                "itgennnr005",
                                $"Token type {reader.TokenType} is not supported.");
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-read-array", namedArray.GetLabel(this.owner, this.executionOptions));
                ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-read-key", key);
                throw;
            }

            // Reached only when input ends before EndObject, returning the partial row.
            return namedArray;
        }

        /// <summary>
        /// Boolean indicating whether this instance can write.
        /// </summary>
        /// <value><code>true</code> if this instance can write; otherwise, <code>false</code>.</value>
        public override bool CanWrite => false;

        /// <summary>
        /// Write JSON.
        /// </summary>
        /// <param name="writer">Writer.</param>
        /// <param name="value">Value to write.</param>
        /// <param name="serializer">Serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Values that are not a NamedArray are silently ignored and write nothing.
            if (value is NamedArray namedArray)
            {
                try
                {
                    writer.WriteStartObject();

                    foreach (var kvp in namedArray)
                    {
                        try
                        {
                            writer.WritePropertyName(kvp.Key);
                            writer.WriteValue(kvp.Value);
                        }
                        catch (Exception ex)
                        {
                            // The failing key and value are recorded per property, and the outer
                            // handler adds the row label before rethrowing.
                            ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-write-value", kvp.Value);
                            ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-write-key", kvp.Key);
                            throw;
                        }
                    }

                    writer.WriteEndObject();
                }
                catch (Exception ex)
                {
                    ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-write-array", namedArray.GetLabel(this.owner, this.executionOptions));
                    throw;
                }
            }
        }
    }
}

/*
 * Turns any JSON value read into an object-typed target into a plain CLR value with
 * System.Text.Json. Booleans and numbers come back boxed through BoxedValues.Of, strings as
 * string, null as null, and objects or arrays as a detached JsonElement. Writing is not supported
 * and throws; the global state and execution options are held only to build that exception.
 */
namespace Draritix.Data.Providers.ExactOnline;

using Draritix.Basics;

using System;
using System.Text.Json.Serialization;
using System.Text.Json;

/// <summary>
/// Deserializes to an object.
/// </summary>
public class ObjectDeserializer : JsonConverter<object>
{
    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;

    /// <summary>
    /// Initializes a new deserialization converter.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    public ObjectDeserializer(GlobalState owner, ExecutionOptions executionOptions)
    {
        _globalState = owner;
        _executionOptions = executionOptions;
    }

    /// <summary>
    /// Reads the value.
    /// </summary>
    public override object? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        JsonTokenType tokenType = reader.TokenType;

        switch (tokenType)
        {
            case JsonTokenType.False:
                return BoxedValues.Of(reader.GetBoolean());
            case JsonTokenType.Null:
                return null;
            case JsonTokenType.Number:
                // Tries the narrowest type first. For example, 42 becomes int, 3000000000 exceeds
                // int's 2147483647 and becomes long, and 1.5 or 1.0 fails both integer reads and
                // becomes double.
                if (reader.TryGetInt32(out int valueInt32))
                {
                    return BoxedValues.Of(valueInt32);
                }

                if (reader.TryGetInt64(out long valueInt64))
                {
                    return BoxedValues.Of(valueInt64);
                }

                if (reader.TryGetDouble(out double valueDouble))
                {
                    return BoxedValues.Of(valueDouble);
                }

                // A number that none of the three reads accepts is kept as a JsonElement, so its
                // text survives.
                return JsonDocument.ParseValue(ref reader).RootElement.Clone();
            case JsonTokenType.String:
                return reader.GetString();
            case JsonTokenType.True:
                return BoxedValues.Of(reader.GetBoolean());
            default:
                // ParseValue consumes the whole object or array and leaves the reader on its last
                // token, as a converter must. Clone detaches the element from the parsed document.
                return JsonDocument.ParseValue(ref reader).RootElement.Clone();
        }
    }

    /// <summary>
    /// Not available.
    /// </summary>
    /// <exception cref="DraritixSystemException"></exception>
    public override void Write(
        Utf8JsonWriter writer,
        object value,
        JsonSerializerOptions options)
    {
        throw new DraritixSystemException(this._globalState, this._executionOptions, "itgenodr033", "Not available.");
    }
}

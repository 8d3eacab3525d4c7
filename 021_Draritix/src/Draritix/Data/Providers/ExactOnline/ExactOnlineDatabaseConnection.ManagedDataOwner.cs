/*
 * Holds, for each column, a name, a function mapping one object value to another, a type and a
 * flag; all four are set in the constructor and can only be read afterwards.
 */
namespace Draritix.Data.Providers.ExactOnline;

using Basics;



using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

using NSwag;

using System;

using JsonException = Newtonsoft.Json.JsonException;
using JsonReader = Newtonsoft.Json.JsonReader;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using JsonTextReader = Newtonsoft.Json.JsonTextReader;
using JsonToken = Newtonsoft.Json.JsonToken;
using JsonWriter = Newtonsoft.Json.JsonWriter;

internal sealed class ExactOnlineIncrementalImageColumn
{
    /// <summary>
    /// No argument is checked here, so a null name or converter is stored as given.
    /// </summary>
    public ExactOnlineIncrementalImageColumn(
        string name,
        Func<object?, object?> converter,
        Type unchangedType,
        bool isGuid)
    {
        Name = name;
        Converter = converter;
        UnchangedType = unchangedType;
        IsGuid = isGuid;
    }

    public string Name { get; }

    public Func<object?, object?> Converter { get; }

    public Type UnchangedType { get; }

    public bool IsGuid { get; }
}

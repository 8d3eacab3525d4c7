/*
 * Turns a .NET type into an indented JSON Schema string by reflecting over public instance
 * properties and the JsonDocumentationAttribute on types and properties. Generate writes the root
 * object through WriteTypeSchema, which hands each property to WritePropertySchema for maps and
 * arrays and then to WriteValueSchema for scalars and nested classes. Classes that must be shared
 * are named by GetDefinitionName and queued, and Generate afterwards drains that queue into $defs.
 * The name map and the queue belong to one Generate call and are passed through every writer;
 * GetCached keeps finished strings per root type, Id and Strict.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// Generiert JSON Schema draft 2020-12 aus .NET-Typen und ihren
/// <see cref="JsonDocumentationAttribute"/>-Markierungen.
/// </summary>
public static class JsonSchemaGenerator
{
    /// <summary>
    /// JSON Schema-Dialekt des erzeugten Schemas.
    /// </summary>
    public const string Dialect = "https://json-schema.org/draft/2020-12/schema";

    /// <summary>
    /// Medientyp des erzeugten Schemas.
    /// </summary>
    public const string MediaType = "application/schema+json";

    /// <summary>
    /// Cache der Artefakte: das Schema ist je Wurzeltyp und Optionskombination
    /// reproduzierbar und wird nach der ersten Abfrage wiederverwendet.
    /// </summary>
    private static readonly ConcurrentDictionary<(Type, string?, bool), string> Cache = new ConcurrentDictionary<(Type, string?, bool), string>();

    /// <summary>
    /// Undokumentierte Typen, die auf dem aktuellen Thread gerade eingebettet werden.
    /// </summary>
    [ThreadStatic]
    private static HashSet<Type>? InliningTypes;

    /// <summary>
    /// Liefert das JSON Schema zum Wurzeltyp, wiederverwendet das bereits
    /// erzeugte Artefakt zu derselben Typ- und Optionskombination.
    /// </summary>
    public static string GetCached(Type rootType, JsonSchemaOptions options)
    {
        // The key holds only the root type, Id and Strict, so two options objects that agree on
        // these two values get the same cached string. Under concurrent first calls GetOrAdd may
        // run Generate more than once, but only one result is stored and returned.
        return Cache.GetOrAdd((rootType, options.Id, options.Strict), (_) => Generate(rootType, options));
    }

    /// <summary>
    /// Erzeugt das JSON Schema zum Wurzeltyp.
    /// </summary>
    public static string Generate(Type rootType, JsonSchemaOptions options)
    {
        // Both arguments are checked before any writing starts, so a null input throws
        // ArgumentNullException instead of leaving a half-written stream.
        ArgumentNullException.ThrowIfNull(rootType);
        ArgumentNullException.ThrowIfNull(options);

        using MemoryStream stream = new MemoryStream();
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            // definitionNames maps each shared type to its $defs key, and pendingDefinitions keeps
            // those types in the order they were first referenced; both exist only for this call.
            Dictionary<Type, string> definitionNames = new Dictionary<Type, string>();
            List<Type> pendingDefinitions = new List<Type>();

            writer.WriteStartObject();
            writer.WriteString("$schema", Dialect);
            if (!string.IsNullOrWhiteSpace(options.Id))
            {
                writer.WriteString("$id", options.Id);
            }

            // The root is written inline at the top level next to $schema and $id rather than as a
            // $defs entry.
            WriteTypeSchema(writer, rootType, options, definitionNames, pendingDefinitions, true);

            // $defs is written only when at least one $ref was emitted while writing the root.
            if (pendingDefinitions.Count > 0)
            {
                writer.WriteStartObject("$defs");
                // Count is read again on every pass because writing one definition can queue
                // further types; the loop ends once no new type is queued, and GetDefinitionName
                // queues each type only once.
                for (int index = 0; index < pendingDefinitions.Count; index++)
                {
                    Type definition = pendingDefinitions[index];
                    writer.WriteStartObject(definitionNames[definition]);
                    // A documented root type that is referenced from inside itself also gets its
                    // own $defs entry here, in addition to the inline root schema.
                    WriteTypeSchema(writer, definition, options, definitionNames, pendingDefinitions, false);
                    writer.WriteEndObject();
                }
                writer.WriteEndObject();
            }

            writer.WriteEndObject();
        }

        // The inner using block has already disposed the writer, which flushes its buffered output
        // into the stream; reading the stream before that point could return truncated JSON.
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    /// <summary>
    /// Liefert den Eigenschaftsnamen, so wie er im JSON-Dokument erscheint.
    /// </summary>
    public static string GetJsonName(PropertyInfo property)
    {
        // The attribute is looked up with inherit true; without it the CLR property name is used
        // unchanged.
        return property.GetCustomAttribute<JsonPropertyNameAttribute>(true)?.Name ?? property.Name;
    }

    /// <summary>
    /// Schreibt die Wurzelebene eines Objekttypes: Metadaten, Pflichtfelder,
    /// Eigenschaften und Objektkonditionen.
    /// </summary>
    private static void WriteTypeSchema(Utf8JsonWriter writer, Type type, JsonSchemaOptions options, Dictionary<Type, string> definitionNames, List<Type> pendingDefinitions, bool isRoot)
    {
        // Type-level documentation supplies title, description and x-available-since; each is
        // written only when it is neither null nor blank.
        JsonDocumentationAttribute? typeDocumentation = type.GetCustomAttribute<JsonDocumentationAttribute>(true);
        if (!string.IsNullOrWhiteSpace(typeDocumentation?.Title))
        {
            writer.WriteString("title", typeDocumentation.Title);
        }
        if (!string.IsNullOrWhiteSpace(typeDocumentation?.Description))
        {
            writer.WriteString("description", typeDocumentation.Description);
        }
        if (!string.IsNullOrWhiteSpace(typeDocumentation?.AvailableSince))
        {
            writer.WriteString("x-available-since", typeDocumentation.AvailableSince);
        }

        // Every schema written by this method is an object schema, whether it is the root, a $defs
        // entry or an inlined class.
        writer.WriteString("type", "object");

        // Indexers are skipped because they have no JSON name, and any property carrying
        // JsonIgnoreAttribute is dropped whatever its condition.
        List<PropertyInfo> properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(_property => _property.GetIndexParameters().Length == 0 && _property.GetCustomAttribute<JsonIgnoreAttribute>(true) is null).ToList();

        // Only an explicit Required == true counts; required names appear in reflection order and
        // use the JSON name.
        List<string> required = properties
            .Where(_property => _property.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Required == true)
            .Select(_property => GetJsonName(_property))
            .ToList();
        // The required array is left out when it would be empty.
        if (required.Count > 0)
        {
            writer.WriteStartArray("required");
            foreach (string name in required)
            {
                writer.WriteStringValue(name);
            }
            writer.WriteEndArray();
        }

        // properties is always written, so a type without eligible properties yields an empty
        // object here.
        writer.WriteStartObject("properties");
        foreach (PropertyInfo property in properties)
        {
            writer.WriteStartObject(GetJsonName(property));
            // The property's own attribute is passed down so that both container keywords and
            // element or value constraints are taken from the same attribute.
            WritePropertySchema(writer, property.PropertyType, property.GetCustomAttribute<JsonDocumentationAttribute>(true), options, definitionNames, pendingDefinitions);
            writer.WriteEndObject();
        }
        writer.WriteEndObject();

        // Strict is applied at every object level written by this method, including nested inlined
        // classes and $defs entries.
        if (options.Strict)
        {
            writer.WriteBoolean("additionalProperties", false);
        }

        WriteObjectConditions(writer, properties, typeDocumentation);
    }

    /// <summary>
    /// Schreibt die objektweiten Bedingungen: Diskriminierungen, Alternativfelder
    /// und abhaengige Pflichtfelder.
    /// </summary>
    private static void WriteObjectConditions(Utf8JsonWriter writer, List<PropertyInfo> properties, JsonDocumentationAttribute? typeDocumentation)
    {
        // Pairs each JSON name with its property attribute; properties without the attribute take
        // no part in any object-wide condition.
        var metadata = properties
            .Select(_property => (Name: GetJsonName(_property), Documentation: _property.GetCustomAttribute<JsonDocumentationAttribute>(true)))
            .Where(_entry => _entry.Documentation is not null)
            .Select(_entry => (_entry.Name, Documentation: _entry.Documentation!))
            .ToList();

        // ExclusiveWith is used as the other property's JSON name exactly as written, without
        // being resolved through GetJsonName.
        var exclusive = metadata
            .Where(_entry => !string.IsNullOrWhiteSpace(_entry.Documentation.ExclusiveWith))
            .Select(_entry => (Name: _entry.Name, Other: _entry.Documentation.ExclusiveWith!))
            .ToList();

        string[]? requiredAlternatives = typeDocumentation?.RequiredOneOf;
        // allOf is written only when at least one exclusive pair or a non-empty RequiredOneOf list
        // exists.
        if (exclusive.Count > 0 || (requiredAlternatives is not null && requiredAlternatives.Length > 0))
        {
            writer.WriteStartArray("allOf");
            // Each pair becomes {"not":{"required":[a,b]}}, so a and b may not both be present. If
            // both properties name each other, two equivalent entries are written.
            foreach ((string Name, string Other) pair in exclusive)
            {
                writer.WriteStartObject();
                writer.WriteStartObject("not");
                writer.WriteStartArray("required");
                writer.WriteStringValue(pair.Name);
                writer.WriteStringValue(pair.Other);
                writer.WriteEndArray();
                writer.WriteEndObject();
                writer.WriteEndObject();
            }
            // RequiredOneOf becomes one anyOf whose branches each require a single name; with
            // ["email","phone"] an object must contain at least one of the two.
            if (requiredAlternatives is not null && requiredAlternatives.Length > 0)
            {
                writer.WriteStartObject();
                writer.WriteStartArray("anyOf");
                foreach (string alternative in requiredAlternatives)
                {
                    writer.WriteStartObject();
                    writer.WriteStartArray("required");
                    writer.WriteStringValue(alternative);
                    writer.WriteEndArray();
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }

        // Each Requires value becomes dependentRequired: when the named property is present, the
        // required one must be present too. Only one dependency per property is possible.
        var dependent = metadata
            .Where(_entry => !string.IsNullOrWhiteSpace(_entry.Documentation.Requires))
            .Select(_entry => (_entry.Name, Requires: _entry.Documentation.Requires!))
            .ToList();
        if (dependent.Count > 0)
        {
            writer.WriteStartObject("dependentRequired");
            foreach ((string Name, string Requires) pair in dependent)
            {
                writer.WriteStartArray(pair.Name);
                writer.WriteStringValue(pair.Requires);
                writer.WriteEndArray();
            }
            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// Schreibt die Konditionen einer Eigenschaft um ihr Datenschema herum.
    /// </summary>
    private static void WritePropertySchema(Utf8JsonWriter writer, Type propertyType, JsonDocumentationAttribute? documentation, JsonSchemaOptions options, Dictionary<Type, string> definitionNames, List<Type> pendingDefinitions)
    {
        if (!string.IsNullOrWhiteSpace(documentation?.Description))
        {
            writer.WriteString("description", documentation.Description);
        }
        if (!string.IsNullOrWhiteSpace(documentation?.AvailableSince))
        {
            writer.WriteString("x-available-since", documentation.AvailableSince);
        }
        // The default value goes through WriteLiteral, so a numeric default is written as a JSON
        // number and a bool default as true or false.
        if (documentation?.Default is not null)
        {
            writer.WritePropertyName("default");
            WriteLiteral(writer, documentation.Default);
        }

        // Nullable<T> is unwrapped here so that, for example, int? is classified like int.
        Type unwrapped = Nullable.GetUnderlyingType(propertyType) ?? propertyType;

        // The map check comes before the array check because string-keyed dictionaries also
        // implement IEnumerable<KeyValuePair<,>> and would otherwise be written as arrays.
        Type? mapValueType = GetDictionaryValueType(unwrapped);
        if (mapValueType is not null)
        {
            writer.WriteString("type", "object");
            // KeyPattern constrains the map's keys through propertyNames, while the value schema
            // below governs each value.
            if (!string.IsNullOrWhiteSpace(documentation?.KeyPattern))
            {
                writer.WriteStartObject("propertyNames");
                writer.WriteString("pattern", documentation.KeyPattern);
                writer.WriteEndObject();
            }
            writer.WriteStartObject("additionalProperties");
            // The same attribute is passed on, so Format, Pattern, length and other value rules
            // apply to every map value, not to the map itself.
            WriteValueSchema(writer, mapValueType, documentation, options, definitionNames, pendingDefinitions);
            writer.WriteEndObject();
            return;
        }

        // string is excluded by GetEnumerableElementType, so text properties do not end up as
        // arrays of characters.
        Type? itemType = GetEnumerableElementType(unwrapped);
        if (itemType is not null)
        {
            writer.WriteString("type", "array");
            if (documentation?.UniqueItems == true)
            {
                writer.WriteBoolean("uniqueItems", true);
            }
            writer.WriteStartObject("items");
            // As with maps, the value rules describe each element; a MaxLength of 20 on a
            // List<string> limits each string to 20 characters, not the list to 20 entries.
            WriteValueSchema(writer, itemType, documentation, options, definitionNames, pendingDefinitions);
            writer.WriteEndObject();
            return;
        }

        WriteValueSchema(writer, unwrapped, documentation, options, definitionNames, pendingDefinitions);
    }

    /// <summary>
    /// Schreibt das Datenschema eines skalaren oder objektwertigen Types.
    /// </summary>
    private static void WriteValueSchema(Utf8JsonWriter writer, Type type, JsonDocumentationAttribute? documentation, JsonSchemaOptions options, Dictionary<Type, string> definitionNames, List<Type> pendingDefinitions)
    {
        // Elements and map values arrive here without passing the unwrap in WritePropertySchema,
        // so int? inside List<int?> is unwrapped again.
        Type unwrapped = Nullable.GetUnderlyingType(type) ?? type;

        // const is written before any type handling, so it is emitted even for JsonElement.
        if (documentation?.Const is not null)
        {
            writer.WritePropertyName("const");
            WriteLiteral(writer, documentation.Const);
        }

        // JsonElement accepts any JSON value, so no type keyword is written; TextLines narrows it
        // to either one string or an array of strings.
        if (unwrapped == typeof(JsonElement))
        {
            if (documentation?.TextLines == true)
            {
                writer.WriteStartArray("oneOf");
                writer.WriteStartObject();
                writer.WriteString("type", "string");
                writer.WriteEndObject();
                writer.WriteStartObject();
                writer.WriteString("type", "array");
                writer.WriteStartObject("items");
                writer.WriteString("type", "string");
                writer.WriteEndObject();
                writer.WriteEndObject();
                writer.WriteEndArray();
            }
            return;
        }

        // Classes count as objects unless they are string or live in a namespace starting with
        // System; Uri or List<T> therefore fall through to the scalar path. Structs, user structs
        // included, never count as objects. A class in the global namespace has a null namespace
        // and counts as an object.
        bool isObject = unwrapped.IsClass && unwrapped != typeof(string) && !(unwrapped.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal);
        if (isObject)
        {
            // Only types carrying JsonDocumentationAttribute go to $defs and are shared by $ref;
            // undocumented classes are inlined at every use. An undocumented class met again while
            // it is being inlined is also moved to $defs and referenced there.
            InliningTypes ??= new HashSet<Type>();
            // Worked case: an undocumented Node with property Node Next is inlined once; the inner
            // Next finds Node in the set, gets $ref "#/$defs/node" and is queued. When Generate
            // later writes that definition the set is empty again, so one level is inlined and the
            // next refers back to the existing name.
            if (unwrapped.GetCustomAttribute<JsonDocumentationAttribute>(true) is not null || InliningTypes.Contains(unwrapped))
            {
                writer.WriteString("$ref", "#/$defs/" + GetDefinitionName(unwrapped, definitionNames, pendingDefinitions));
                return;
            }
            // The set is ThreadStatic, so concurrent Generate calls on different threads do not
            // see each other's entries.
            InliningTypes.Add(unwrapped);
            try
            {
                WriteTypeSchema(writer, unwrapped, options, definitionNames, pendingDefinitions, false);
            }
            finally
            {
                // Removal sits in finally so that an exception during inlining does not leave the
                // type marked and change later output on the same thread.
                InliningTypes.Remove(unwrapped);
            }
            return;
        }

        // Enums, char, DateTime, Guid, Uri and every other non-numeric type get "string" from
        // GetJsonType.
        string jsonType = GetJsonType(unwrapped);
        writer.WriteString("type", jsonType);

        if (unwrapped.IsEnum)
        {
            // Enum members are listed by name, not by numeric value.
            writer.WriteStartArray("enum");
            foreach (string name in Enum.GetNames(unwrapped))
            {
                writer.WriteStringValue(name);
            }
            writer.WriteEndArray();
        }

        // Without an attribute only the implicit format of DateTime, DateTimeOffset, Guid or Uri
        // can be added.
        if (documentation is null)
        {
            string? defaultFormat = GetDefaultFormat(unwrapped);
            if (defaultFormat is not null)
            {
                writer.WriteString("format", defaultFormat);
            }
            return;
        }

        // A null Format lets the implicit format apply, while a Format that is empty or blank
        // writes no format at all and so suppresses the implicit one.
        if (documentation.Format is null)
        {
            string? inferredFormat = GetDefaultFormat(unwrapped);
            if (inferredFormat is not null)
            {
                writer.WriteString("format", inferredFormat);
            }
        }
        else
        {
            // Das Schluesselwort "byte" meint in Draritix Base64-codierte Inhalte.
            if (string.Equals(documentation.Format, "byte", StringComparison.OrdinalIgnoreCase))
            {
                // The comparison ignores case, so "Byte" also writes contentEncoding, and no
                // format keyword is written in that case.
                writer.WriteString("contentEncoding", "base64");
            }
            else if (!string.IsNullOrWhiteSpace(documentation.Format))
            {
                writer.WriteString("format", documentation.Format);
            }
        }

        // Zero and negative lengths are treated as unset; only positive values are written.
        if (documentation.MinLength > 0)
        {
            writer.WriteNumber("minLength", documentation.MinLength);
        }
        if (documentation.MaxLength > 0)
        {
            writer.WriteNumber("maxLength", documentation.MaxLength);
        }
        if (!string.IsNullOrWhiteSpace(documentation.Pattern))
        {
            writer.WriteString("pattern", documentation.Pattern);
        }
        if (documentation.Minimum is not null)
        {
            writer.WritePropertyName("minimum");
            // WriteLiteral keeps a numeric minimum as a JSON number instead of a string.
            WriteLiteral(writer, documentation.Minimum);
        }

        if (documentation.AllowedValues is { Length: > 0 })
        {
            // IgnoreCase only adds the all-lower and all-upper forms: "Info" becomes "Info",
            // "info" and "INFO".
            IEnumerable<string> allowedValues = documentation.IgnoreCase
                ? documentation.AllowedValues
                    .SelectMany(_value => new[] { _value, _value.ToLowerInvariant(), _value.ToUpperInvariant() })
                    .Distinct(StringComparer.Ordinal)
                : documentation.AllowedValues;
            // Distinct keeps the first occurrence and its position; with IgnoreCase, "info" yields
            // only "info" and "INFO" because its lower-case form repeats it.
            writer.WriteStartArray("enum");
            foreach (string allowedValue in allowedValues)
            {
                writer.WriteStringValue(allowedValue);
            }
            writer.WriteEndArray();
        }

        if (!string.IsNullOrWhiteSpace(documentation.Example))
        {
            writer.WriteStartArray("examples");
            // The example is typed by the schema type. For an integer, "1,000" is parsed with
            // invariant culture and thousands separators to 1000; "abc" fails to parse and stays a
            // string. For a boolean, "true" becomes true.
            if ((jsonType == "integer" || jsonType == "number") && decimal.TryParse(documentation.Example, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal numericExample))
            {
                writer.WriteNumberValue(numericExample);
            }
            else if (jsonType == "boolean" && bool.TryParse(documentation.Example, out bool booleanExample))
            {
                writer.WriteBooleanValue(booleanExample);
            }
            else
            {
                writer.WriteStringValue(documentation.Example);
            }
            writer.WriteEndArray();
        }
    }

    /// <summary>
    /// Liefert den fuer einen Objekttyp benutzten Namen unter $defs.
    /// </summary>
    private static string GetDefinitionName(Type type, Dictionary<Type, string> definitionNames, List<Type> pendingDefinitions)
    {
        string? existingName;
        // Reusing an existing name ensures each type is queued only once, which lets Generate's
        // $defs loop end.
        if (definitionNames.TryGetValue(type, out existingName))
        {
            return existingName;
        }

        // Title, or else the type name, is split on whitespace and camel-cased: "Delivery Address"
        // becomes "deliveryAddress", and "Order" becomes "order".
        string title = type.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Title ?? type.Name;
        string baseName = string.Concat(title.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)
            .Select((_part, _index) => _index == 0 ? char.ToLowerInvariant(_part[0]) + _part.Substring(1) : char.ToUpperInvariant(_part[0]) + _part.Substring(1)));

        string name = baseName;
        int suffix = 2;
        // Clashing names get a numeric suffix starting at 2: three distinct types titled "Address"
        // become "address", "address2" and "address3".
        while (definitionNames.ContainsValue(name))
        {
            name = baseName + suffix.ToString(CultureInfo.InvariantCulture);
            suffix++;
        }

        // The type is only registered and queued here; Generate writes its schema later under this
        // name.
        definitionNames[type] = name;
        pendingDefinitions.Add(type);
        return name;
    }

    /// <summary>
    /// Liefert den JSON Schema-Typ zu einem .NET-Typ.
    /// </summary>
    private static string GetJsonType(Type type)
    {
        if (type == typeof(bool))
        {
            return "boolean";
        }
        // Every signed and unsigned integer width from byte to ulong maps to "integer".
        if (type == typeof(byte) || type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(sbyte) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong))
        {
            return "integer";
        }
        if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
        {
            return "number";
        }
        return "string";
    }

    /// <summary>
    /// Liefert das implizite Format eines .NET-Typs.
    /// </summary>
    private static string? GetDefaultFormat(Type type)
    {
        // Callers pass already-unwrapped types, so DateTime? reaches this method as DateTime.
        if (type == typeof(DateTime) || type == typeof(DateTimeOffset))
        {
            return "date-time";
        }
        if (type == typeof(Guid))
        {
            return "uuid";
        }
        if (type == typeof(Uri))
        {
            return "uri";
        }
        return null;
    }

    /// <summary>
    /// Liefert den Wertetyp einer Zeichenkette-indizierten Abbildung,
    /// <c>null</c> sonst.
    /// </summary>
    private static Type? GetDictionaryValueType(Type type)
    {
        // The type matches either when it is itself IDictionary<,> or when it implements that
        // interface.
        Type? dictionary = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)
            ? type
            : type.GetInterfaces().FirstOrDefault(_interface => _interface.IsGenericType && _interface.GetGenericTypeDefinition() == typeof(IDictionary<,>));
        // Dictionaries without string keys give null, so the type is then examined by the
        // enumerable check instead.
        if (dictionary is not null && dictionary.GetGenericArguments()[0] == typeof(string))
        {
            return dictionary.GetGenericArguments()[1];
        }
        return null;
    }

    /// <summary>
    /// Liefert den Elementtyp eines aufzaehlbaren Types, <c>null</c> wenn der Type
    /// keine Aufzaehlung ist. Zeichenketten werden nicht als Aufzaehlung
    /// behandelt.
    /// </summary>
    private static Type? GetEnumerableElementType(Type type)
    {
        if (type == typeof(string))
        {
            return null;
        }
        // Arrays are handled first through GetElementType, since int[] also implements
        // IEnumerable<int> but needs no interface lookup.
        if (type.IsArray)
        {
            return type.GetElementType();
        }
        Type? enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
            ? type
            : type.GetInterfaces().FirstOrDefault(_interface => _interface.IsGenericType && _interface.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        // Types that implement no IEnumerable<T> give null and are then written as plain values.
        return enumerable?.GetGenericArguments()[0];
    }

    /// <summary>
    /// Writes an attribute value as a JSON literal: bool and string directly, any other enumerable
    /// as an array whose null elements become JSON null, numeric convertibles as decimal numbers,
    /// and everything else as its invariant-culture string. The string case precedes the enumerable
    /// case so that text is not split into characters. An enum value is IConvertible but maps to
    /// "string", so it is written by name, such as "Info".
    /// </summary>
    private static void WriteLiteral(Utf8JsonWriter writer, object value)
    {
        switch (value)
        {
            case bool boolValue:
                writer.WriteBooleanValue(boolValue);
                return;
            case string stringValue:
                writer.WriteStringValue(stringValue);
                return;
            case IEnumerable enumerable:
                writer.WriteStartArray();
                foreach (object? element in enumerable)
                {
                    if (element is null)
                    {
                        writer.WriteNullValue();
                    }
                    else
                    {
                        WriteLiteral(writer, element);
                    }
                }
                writer.WriteEndArray();
                return;
        }

        if (value is IConvertible convertible && GetJsonType(value.GetType()) != "string")
        {
            // Conversion goes through decimal, so a double outside decimal's range, or NaN, throws
            // OverflowException here.
            writer.WriteNumberValue(convertible.ToDecimal(CultureInfo.InvariantCulture));
            return;
        }

        writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
    }
}

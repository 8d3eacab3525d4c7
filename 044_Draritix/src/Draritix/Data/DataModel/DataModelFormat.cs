using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Draritix.Data.DataModel;

/// <summary>
/// The rules of the data model in JSON format that its reader, writer, projection and exports share: the
/// values of its enumerations, its patterns and the canonical order of the members of its objects. The
/// enumerations are those of <see cref="DataModelJsonSchema"/>; the member order of an object is the order of
/// its properties there.
/// </summary>
public static class DataModelFormat
{
    // Declared first: the enumerations below are read from the schema when the class starts.
    private static readonly Lazy<JsonObject> ModelSchema = new(() => (JsonObject)JsonNode.Parse(DataModelJsonSchema.ModelSchema)!);

    private static readonly Lazy<JsonObject> BundleSchema = new(() => (JsonObject)JsonNode.Parse(DataModelJsonSchema.BundleSchema)!);

    /// <summary>
    /// The kind of a node of a document, which decides the canonical order of its members and the kind of its
    /// children.
    /// </summary>
    public enum Kind
    {
        /// <summary>An object whose members keep their order.</summary>
        Other,
        Model,
        Bundle,
        Product,
        Table,
        Column,
        View,
        Code,
        ChangeSet,
        Step,

        /// <summary>The reference rows of a table: key, maintain, removeOthers, file and values.</summary>
        Query,

        /// <summary>A row of values: its members keep their order and are not recursed into.</summary>
        Hash
    }

    /// <summary>
    /// The kinds whose member order is a normalization of its own, such as the checksum of a change set.
    /// </summary>
    public static class MemberOrder
    {
        public const Kind ChangeSet = Kind.ChangeSet;
    }

    /// <summary>The platforms, with "all" for a text that holds for every platform.</summary>
    public static readonly IReadOnlyList<string> Platforms = Enumeration("platform");

    public static readonly IReadOnlyList<string> DataTypes = Enumeration("column", "dataType");

    public static readonly IReadOnlyList<string> Actions = Enumeration("changeSet", "steps", "action");

    public static readonly IReadOnlyList<string> Phases = Enumeration("changeSet", "phase");

    public static readonly IReadOnlyList<string> CodeKinds = Enumeration("code", "kind");

    public static readonly IReadOnlyList<string> TableRoles = Enumeration("table", "tableRole");

    public static readonly IReadOnlyList<string> ReferentialActions = Enumeration("table", "foreignKeys", "onDelete");

    public static readonly IReadOnlyList<string> PartitioningMethods = Enumeration("table", "partitioning", "method");

    public static readonly IReadOnlyList<string> SemanticTypes = Enumeration("column", "semanticType");

    public static readonly IReadOnlyList<string> DisplayControls = Enumeration("column", "displayControl");

    /// <summary>The names of <see cref="DiscretionType"/>.</summary>
    public static readonly IReadOnlyList<string> DiscretionTypes = Enum.GetNames(typeof(DiscretionType));

    /// <summary>The level codes of <see cref="DiscretionUtility"/>, DD0 to DD7.</summary>
    public static readonly IReadOnlyList<string> DiscretionLevels = DiscretionUtility.GetLevelCodes();

    /// <summary>The placeholders that only a convention may use, and that no parameter may be named.</summary>
    public static readonly IReadOnlyList<string> ConventionPlaceholders = new[] {"table_name", "table_code", "column_name" };

    /// <summary>A placeholder such as ${schema}; group 1 is its name.</summary>
    public static readonly Regex PlaceholderPattern = new(@"\$\{([A-Za-z_][A-Za-z0-9_]*)\}", RegexOptions.CultureInvariant);

    public static readonly Regex ChangeSetCodePattern = new(Pattern("changeSet", "code"), RegexOptions.CultureInvariant);

    public static readonly Regex CurrencyPattern = new(Pattern("column", "currency"), RegexOptions.CultureInvariant);

    /// <summary>
    /// The members that identify an element of an array, in the order they are tried, when the canonical layout
    /// sorts the array. A position comes first, since it gives the order a meaning (M-38).
    /// </summary>
    public static readonly IReadOnlyList<string> StableRecordKeys = new[] {"position", "name", "code", "platform" };

    private static readonly Dictionary<(Kind Parent, string Member), Kind> Children = new()
    {
        [(Kind.Model, "products")] = Kind.Product,
        [(Kind.Product, "tables")] = Kind.Table,
        [(Kind.Product, "views")] = Kind.View,
        [(Kind.Product, "code")] = Kind.Code,
        [(Kind.Product, "changeSets")] = Kind.ChangeSet,
        [(Kind.Table, "columns")] = Kind.Column,
        [(Kind.Table, "rows")] = Kind.Query,
        [(Kind.Query, "values")] = Kind.Hash,
        [(Kind.ChangeSet, "steps")] = Kind.Step,
        [(Kind.Step, "set")] = Kind.Hash
    };

    private static readonly Dictionary<Kind, string[]?> Priorities = new();

    /// <summary>The kind of the member <paramref name="key"/> of a node of kind <paramref name="parent"/>.</summary>
    public static Kind ChildOf(Kind parent, string key)
    {
        return parent == Kind.Hash ? Kind.Hash : Children.TryGetValue((parent, key), out var kind) ? kind : Kind.Other;
    }

    /// <summary>
    /// The members of a node of kind <paramref name="kind"/> in their canonical order, or null when its members
    /// keep their order.
    /// </summary>
    public static string[]? PriorityKeys(Kind kind)
    {
        lock (Priorities)
        {
            if (!Priorities.TryGetValue(kind, out var keys))
            {
                var definition = kind switch
                {
                    Kind.Model => ModelSchema.Value,
                    Kind.Bundle => BundleSchema.Value,
                    Kind.Product => Definition("product"),
                    Kind.Table => Definition("table"),
                    Kind.Column => Definition("column"),
                    Kind.View => Definition("view"),
                    Kind.Code => Definition("code"),
                    Kind.ChangeSet => Definition("changeSet"),
                    Kind.Step => Definition("changeSet", "steps"),
                    Kind.Query => Definition("table", "rows"),
                    _ => null
                };

                keys = (definition?["properties"] as JsonObject)?.Select(pair => pair.Key).ToArray();
                Priorities[kind] = keys;
            }

            return keys;
        }
    }

    /// <summary>
    /// The schema of a definition, or of a property within it (an array's items stand for the array).
    /// </summary>
    private static JsonObject? Definition(string definition, params string[] properties)
    {
        var node = ModelSchema.Value["$defs"]?[definition] as JsonObject;

        foreach (var property in properties)
        {
            node = node?["properties"]?[property] as JsonObject;

            if (node?["items"] is JsonObject items)
                node = items;
        }

        return node;
    }

    private static string[] Enumeration(string definition, params string[] properties)
    {
        var node = properties.Length == 0 ? Definition(definition) : Definition(definition, properties);

        if (node?["items"] is JsonObject items)
            node = items;

        return (node?["enum"] as JsonArray)?.Select(value => value!.GetValue<string>()).ToArray() ?? [];
    }

    private static string Pattern(string definition, string property)
    {
        return Definition(definition, property)?["pattern"]?.GetValue<string>() ?? "";
    }
}

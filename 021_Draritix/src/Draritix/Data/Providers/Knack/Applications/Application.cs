using System.Collections.Generic;

using Newtonsoft.Json;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.Knack
{
    /// <summary>
    /// The Knack application that the open reads (applications/{id}), written from its readers: its objects, scenes, counts and account.
    /// </summary>
    public class Application
    {
        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("objects")]
        [JsonPropertyName("objects")]
        public List<Applications.Object> Objects { get; set; }

        [JsonProperty("scenes")]
        [JsonPropertyName("scenes")]
        public List<Applications.Scene> Scenes { get; set; }

        [JsonProperty("counts")]
        [JsonPropertyName("counts")]
        public Dictionary<string, long?> Counts { get; set; }

        [JsonProperty("account")]
        [JsonPropertyName("account")]
        public Applications.Account Account { get; set; }
    }

    /// <summary>
    /// The answer of the application (applications/{id}) that the open reads.
    /// </summary>
    public class Root
    {
        [JsonProperty("application")]
        [JsonPropertyName("application")]
        public Application Application { get; set; }
    }
}

namespace Draritix.Data.Providers.Knack.Applications
{
    /// <summary>
    /// An object (table) of a Knack application, written from its readers (the table registration and the file tree).
    /// </summary>
    public class Object
    {
        [JsonProperty("key")]
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("identifier")]
        [JsonPropertyName("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("inflections")]
        [JsonPropertyName("inflections")]
        public Inflections Inflections { get; set; }

        [JsonProperty("fields")]
        [JsonPropertyName("fields")]
        public List<Field> Fields { get; set; }
    }

    /// <summary>
    /// The singular and plural name of an object.
    /// </summary>
    public class Inflections
    {
        [JsonProperty("singular")]
        [JsonPropertyName("singular")]
        public string Singular { get; set; }

        [JsonProperty("plural")]
        [JsonPropertyName("plural")]
        public string Plural { get; set; }
    }

    /// <summary>
    /// A field of a Knack object, written from its readers (the column definitions of KnackProvider.FieldColumns.cs).
    /// </summary>
    public class Field
    {
        [JsonProperty("_id")]
        [JsonPropertyName("_id")]
        public string Id { get; set; }

        [JsonProperty("key")]
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonProperty("object_key")]
        [JsonPropertyName("object_key")]
        public string ObjectKey { get; set; }

        [JsonProperty("format")]
        [JsonPropertyName("format")]
        public FieldFormat Format { get; set; }

        [JsonProperty("relationship")]
        [JsonPropertyName("relationship")]
        public FieldRelationship Relationship { get; set; }
    }

    /// <summary>
    /// The format of a field, which its column definitions switch on.
    /// </summary>
    public class FieldFormat
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonProperty("input")]
        [JsonPropertyName("input")]
        public string Input { get; set; }

        [JsonProperty("format")]
        [JsonPropertyName("format")]
        public string Format { get; set; }

        [JsonProperty("enable_geocoding")]
        [JsonPropertyName("enable_geocoding")]
        public bool EnableGeoCoding { get; set; }

        [JsonProperty("equation_type")]
        [JsonPropertyName("equation_type")]
        public string EquationType { get; set; }
    }

    /// <summary>
    /// The relationship of a connection field.
    /// </summary>
    public class FieldRelationship
    {
        [JsonProperty("has")]
        [JsonPropertyName("has")]
        public string Has { get; set; }

        [JsonProperty("belongs_to")]
        [JsonPropertyName("belongs_to")]
        public string BelongsTo { get; set; }

        [JsonProperty("object")]
        [JsonPropertyName("object")]
        public string Object { get; set; }
    }

    /// <summary>
    /// The account that owns the application.
    /// </summary>
    public class Account
    {
        [JsonProperty("id")]
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// A scene (page) of a Knack application, whose views are registered as tables.
    /// </summary>
    public class Scene
    {
        [JsonProperty("key")]
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("slug")]
        [JsonPropertyName("slug")]
        public string Slug { get; set; }

        [JsonProperty("views")]
        [JsonPropertyName("views")]
        public List<View> Views { get; set; }
    }

    /// <summary>
    /// A view of a scene.
    /// </summary>
    public class View
    {
        [JsonProperty("key")]
        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("label")]
        [JsonPropertyName("label")]
        public string Label { get; set; }

        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonProperty("action")]
        [JsonPropertyName("action")]
        public string Action { get; set; }

        [JsonProperty("source")]
        [JsonPropertyName("source")]
        public ViewSource Source { get; set; }

        [JsonProperty("columns")]
        [JsonPropertyName("columns")]
        public List<ViewColumn> Columns { get; set; }
    }

    /// <summary>
    /// The object whose records a view shows.
    /// </summary>
    public class ViewSource
    {
        [JsonProperty("object")]
        [JsonPropertyName("object")]
        public string Object { get; set; }
    }

    /// <summary>
    /// A column of a view, which shows a field.
    /// </summary>
    public class ViewColumn
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonProperty("header")]
        [JsonPropertyName("header")]
        public string Header { get; set; }

        [JsonProperty("field")]
        [JsonPropertyName("field")]
        public Field Field { get; set; }
    }
}

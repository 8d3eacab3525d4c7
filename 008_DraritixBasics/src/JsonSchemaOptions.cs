namespace Draritix.Basics;

/// <summary>
/// Options of <see cref="JsonSchemaGenerator"/>: the identifier of the schema and whether object
/// schemas forbid properties that they do not list.
/// </summary>
public sealed class JsonSchemaOptions
{
    /// <summary>
    /// Value of "$id" of the schema; null or empty writes none.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Every object schema gets "additionalProperties": false, so unknown properties fail.
    /// </summary>
    public bool Strict { get; set; }
}

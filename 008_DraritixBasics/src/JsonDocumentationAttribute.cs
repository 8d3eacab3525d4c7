namespace Draritix.Basics;

/// <summary>
/// Documents a class, property, field or enum member for the JSON schema, the OpenAPI description
/// and the settings sample that are generated from the code.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = true)]
public sealed class JsonDocumentationAttribute : Attribute
{
    /// <param name="description">Description; <paramref name="documentation"/> is another name for it.</param>
    public JsonDocumentationAttribute(string description = null, string availableSince = null, string example = null, string title = null, object defaultValue = null, string format = null, string documentation = null)
    {
        Description    = description ?? documentation;
        AvailableSince = availableSince;
        Example        = example;
        Title          = title;
        Default        = defaultValue;
        Format         = format;
    }

    public string Description { get; set; }

    /// <summary>
    /// Release that first offered the item, such as "17.32".
    /// </summary>
    public string AvailableSince { get; set; }

    public string Example { get; set; }

    /// <summary>
    /// Title; the title of a type also names its entry in $defs.
    /// </summary>
    public string Title { get; set; }

    public string Label { get; set; }

    public object Default { get; set; }

    /// <summary>
    /// Format, such as "password" or "byte". Null lets the format be inferred from the type; an
    /// empty string suppresses it.
    /// </summary>
    public string Format { get; set; }

    /// <summary>
    /// Minimum length of a text; 0 is unset.
    /// </summary>
    public int MinLength { get; set; }

    /// <summary>
    /// Maximum length of a text; 0 is unset.
    /// </summary>
    public int MaxLength { get; set; }

    public string Pattern { get; set; }

    /// <summary>
    /// Pattern that the keys of a dictionary match.
    /// </summary>
    public string KeyPattern { get; set; }

    public object Minimum { get; set; }

    public object Const { get; set; }

    public string[] AllowedValues { get; set; }

    /// <summary>
    /// The allowed values are also accepted in lower and upper case.
    /// </summary>
    public bool IgnoreCase { get; set; }

    public bool Required { get; set; }

    /// <summary>
    /// Name of the one other property that must be present when this one is.
    /// </summary>
    public string Requires { get; set; }

    /// <summary>
    /// Name of the other property that may not be present together with this one.
    /// </summary>
    public string ExclusiveWith { get; set; }

    /// <summary>
    /// On a type: of these properties at least one must be present.
    /// </summary>
    public string[] RequiredOneOf { get; set; }

    public bool UniqueItems { get; set; }

    /// <summary>
    /// The value is a text of several lines.
    /// </summary>
    public bool TextLines { get; set; }
}

using System.Reflection;

namespace Draritix.Data;

/// <summary>
/// Mapping of source and target properties with support for nullable or enumerated types.
/// </summary>
public class PropertyMap
{
    /// <summary>
    /// The two flags are taken as given, not read from the properties, so the caller keeps them
    /// consistent with Source and Target. All four can still be reassigned later.
    /// </summary>
    public PropertyMap(PropertyInfo source, PropertyInfo target, bool isEnum, bool isNullable)
    {
        Source = source;
        Target = target;
        IsEnum = isEnum;
        IsNullable = isNullable;
    }

    /// <summary>Allows access to source properties.</summary>
    public PropertyInfo Source { get; set; }

    /// <summary>Allows access to target properties.</summary>
    public PropertyInfo Target { get; set; }

    /// <summary>Indicates whether the property is an enumerated type.</summary>
    public bool IsEnum { get; set; }

    /// <summary>Indicates whether the property is a nullable type.</summary>
    public bool IsNullable { get; set; }
}

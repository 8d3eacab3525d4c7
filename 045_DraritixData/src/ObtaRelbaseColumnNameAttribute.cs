using System;

namespace Draritix.Data;

/// <summary>
/// Name and aliases of a data object attribute.
/// </summary>
[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
public class ObtaRelbaseColumnNameAttribute : Attribute
{
  /// <summary>
  /// A single shared empty array for the parameterless constructor. Callers must not assume Aliases
  /// is a fresh array.
  /// </summary>
  private static readonly string[] DefaultValue = [];

  public string[] Aliases {
    get; private set;
  }

  public ObtaRelbaseColumnNameAttribute()
  {
    // Aliases is never null after this constructor, so readers can enumerate it without a check.
    Aliases = DefaultValue;
  }

  public ObtaRelbaseColumnNameAttribute(params string[] aliases)
  {
    // The params array is stored as given. An explicit null argument leaves Aliases null.
    Aliases = aliases;
  }
}

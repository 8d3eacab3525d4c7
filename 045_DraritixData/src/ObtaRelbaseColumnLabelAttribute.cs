/*
 * Marks a property with one label, set once by the constructor and read through Label; allowed
 * once per property.
 */
using System;

namespace Draritix.Data;

/// <summary>
/// Label for pretty printers.
/// </summary>
[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
public class ObtaRelbaseColumnLabelAttribute : Attribute
{
  private readonly string _label;

  public ObtaRelbaseColumnLabelAttribute(string label)
  {
    _label = label;
  }

  public string Label => _label;
}

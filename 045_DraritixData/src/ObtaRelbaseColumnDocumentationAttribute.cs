/*
 * Marks a property with one documentation string, fixed at construction and readable through
 * Documentation; at most one per property.
 */
using System;

namespace Draritix.Data;

/// <summary>
/// Documentation for pretty printers.
/// </summary>
[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
public class ObtaRelbaseColumnDocumentationAttribute : Attribute
{
  private readonly string _documentation;

  public ObtaRelbaseColumnDocumentationAttribute(string documentation)
  {
    _documentation = documentation;
  }

  public string Documentation => _documentation;
}

using System;

namespace Draritix.Data;

/// <summary>
/// Example values for processing by pretty printers.
/// </summary>
[AttributeUsage (AttributeTargets.Property, AllowMultiple = false)]
public class ObtaRelbaseColumnExampleAttribute : Attribute
{
  /// <summary>
  /// Set once in the constructor. AllowMultiple is false, so a property carries at most one
  /// example.
  /// </summary>
  private readonly string _example;

  public ObtaRelbaseColumnExampleAttribute(string example)
  {
    _example = example;
  }

  public string Example => _example;
}

namespace Draritix.Data.Providers.Foxpro;

/// <summary>
/// Where the database definition lives in FoxPro.
/// </summary>
public class FoxproObjectDefinitionAddition
{
  /// <summary>
  /// Path to the physical database file.
  /// </summary>
  public string DatabaseFilePath { get; set; }
}

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>Use EngineTypeOBSOLETE instead but make sure to update the setting for generated code accordingly.</summary>
  public enum PlatformTypeOBSOLETE
  {
    /// <summary>
    /// This enum has only one member.
    /// </summary>
    Database
  }
}

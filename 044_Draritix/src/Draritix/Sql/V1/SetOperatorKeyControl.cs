using Draritix.Basics;

namespace Draritix.Sql.V1;
/// <summary>
/// Centralizes the ability to use the old SetOperatorKey text mode in case binary mode has problems.
/// </summary>
public static class SetOperatorKeyControl
{
  /// <summary>
  /// Defaults to the inverse of the runtime setting that enables binary set operator keys.
  /// </summary>
  private static volatile bool useTextKeys;

  static SetOperatorKeyControl() {
    // Read once per process when the type is first touched; later changes to the runtime setting
    // only take effect through the setter.
    useTextKeys = !RuntimeSettings.Current.Sql.V1.SetOperatorKeys.BinaryKeysEnabled;
  }

  /// <summary>
  /// Thread-safe (volatile boolean read/write).
  /// </summary>
  public static bool UseTextKeys
  {
    get => useTextKeys;
    set => useTextKeys = value;
  }
}

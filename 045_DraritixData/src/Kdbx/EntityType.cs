namespace Draritix.Data.Kdbx
{
  /// <summary>
  /// Category for an entity.
  /// </summary>
  public enum EntityType
  {
    /// <summary>
    /// Entry with username, password and location.
    /// </summary>
    Entry,

    /// <summary>
    /// Group with containment, name, comment, type, etc.
    /// </summary>
    Group,
  }
}

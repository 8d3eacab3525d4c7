/*
 * Immutable description of one routine parameter: its database and .NET type names, a presence
 * flag and documentation text, all set once by the constructor.
 */
namespace Draritix.Producer.Windows.Forms
{
  public sealed class NativeRoutineParameterRow
  {
    public NativeRoutineParameterRow(string name,
                                     string databaseDataType,
                                     string dotnetDataType,
                                     bool isPresenceRequired,
                                     string documentation)
    {
      Name = name;
      DatabaseDataType = databaseDataType;
      DotnetDataType = dotnetDataType;
      IsPresenceRequired = isPresenceRequired;
      Documentation = documentation;
    }

    public string Name { get; }
    public string DotnetDataType { get; }
    public string DatabaseDataType { get; }
    public bool IsPresenceRequired { get; }
    /// <summary>
    /// Computed on each read and always null; the constructor takes no default value.
    /// </summary>
    public object DefaultValue => null;
    public string Documentation { get; }
  }
}

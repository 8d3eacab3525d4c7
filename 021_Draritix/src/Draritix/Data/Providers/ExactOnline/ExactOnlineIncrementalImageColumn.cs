namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Defines a column to backup into an Exact Online incremental file.
/// </summary>
internal sealed class ExactOnlineIncrementalImageColumn {
    /// <summary>
    /// All four arguments are stored as given, and none is checked for null. Converter maps an
    /// object value to another object.
    /// </summary>
    public ExactOnlineIncrementalImageColumn(string name, Func<object, object> converter, Type unchangedType, Boolean isGuid) {
        Name = name;
        Converter = converter;
        UnchangedType = unchangedType;
        IsGuid = isGuid;
    }

    public string Name { get; }
    public Func<object, object> Converter { get; }
    public Type UnchangedType { get; }
    public Boolean IsGuid { get; }
}

namespace Draritix.Data
{
  /// <summary>
  /// Meta data describing the columns in the source.
  /// </summary>
  /// <example>Name of database column to column definition.</example>
  public class XmlDatabaseColumnMetaData : Dictionary<string, XmlDatabaseColumnDefinitionCollection>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="XmlDatabaseColumnMetaData"/> class.
    /// </summary>
    public XmlDatabaseColumnMetaData() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlDatabaseColumnMetaData"/> class.
    /// </summary>
    /// <param name="capacity">Projected capacity.</param>
    public XmlDatabaseColumnMetaData(int capacity)
      : base(capacity)
    { }
  }
}

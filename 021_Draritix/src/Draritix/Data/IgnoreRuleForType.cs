using System;

namespace Draritix.Data
{
  /// <summary>
  /// Rule for schema mapping.
  /// </summary>
  public class IgnoreRuleForType
  {
    /// <summary>
    /// Requested table name from Data-SQL.
    /// </summary>
    private string _requestedTableName;

    /// <summary>
    /// XPath to retrieve data from response tree.
    /// </summary>
    private string _path;

    /// <summary>
    /// Initializes a new instance of the <see cref="IgnoreRuleForType"/> class.
    /// </summary>
    public IgnoreRuleForType()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="IgnoreRuleForType"/> class.
    /// </summary>
    /// <param name="requestedTableName">Requested table name from Data-SQL.</param>
    /// <param name="path">XPath to retrieve data from response tree.</param>
    [System.ComponentModel.Localizable(false)]
    public IgnoreRuleForType(
      string requestedTableName,
      string path)
    {
      // There is no validation, so either value may be null.
      RequestedTableName = requestedTableName;
      Path = path;
    }

    /// <summary>
    /// Requested table name from SQL.
    /// </summary>
    public string RequestedTableName
    {
      get => _requestedTableName;
      set => _requestedTableName = value;
    }
    
    /// <summary>
    /// XPath to retrieve data from response tree.
    /// </summary>
    public string Path
    {
      get => _path;
      set => _path = value;
    }

    /// <summary>
    /// Convert to printable text.
    /// </summary>
    public override string ToString()
    {
      // A null path or table name is printed as empty text.
      return "Path = " + Path + ", table = " + RequestedTableName;
    }
  }
}

using System;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// A column of a table or view as the TDS clients see it in the catalog (sys.columns).
/// </summary>
public class TdsServerColumn
{
  /// <summary>
  /// A column known by name and SQL Server type name only.
  /// </summary>
  public TdsServerColumn(string name, string sqlTypeName)
  {
    Name = name;
    SqlTypeName = sqlTypeName;
  }

  /// <summary>
  /// A column with its TDS type information and position.
  /// </summary>
  public TdsServerColumn(GlobalState owner, ExecutionOptions executionOptions, string urn, int ordinal, ColumnDataInfo columnDataInfo, int position)
  {
    Urn = urn;
    Name = columnDataInfo.ColumnName;
    Id = ordinal;
    Metadata = columnDataInfo;
    Position = position;
  }

  public string Name { get; }

  public string? SqlTypeName { get; }

  public string? Urn { get; }

  /// <summary>
  /// 0-based ordinal among the columns that can be expressed in TDS; column_id is one more.
  /// </summary>
  public int Id { get; }

  /// <summary>
  /// 1-based position of the field in the table.
  /// </summary>
  public int Position { get; }

  /// <summary>
  /// The TDS type information of the column.
  /// </summary>
  public ColumnDataInfo? Metadata { get; }

  /// <summary>
  /// Whether the column is part of the primary key.
  /// </summary>
  public bool InPrimaryKey => Metadata?.Key ?? false;

  /// <summary>
  /// Whether the column is part of a foreign key; the helper's column information holds no such
  /// mark, so no column is.
  /// </summary>
  public bool IsForeignKey => false;

  public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName, string schemaName, string tableName, string columnName, bool isView)
  {
    return $"{TdsServerDatabase.GetUrn(owner, executionOptions, serverName, databaseName)}/{(isView ? "View" : "Table")}[@Name='{tableName}' and @Schema='{schemaName}']/Column[@Name='{columnName}']";
  }
}

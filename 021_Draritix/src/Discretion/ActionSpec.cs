/*
 * Holds a table name and its column pairs, both fixed in the constructor and read-only afterwards.
 */
namespace Discretion;

#pragma warning disable 1591

internal sealed class ActionSpec
{
  internal ActionSpec(string tableName, params (string, string)[] columns)
  {
    TableName = tableName;
    Columns   = columns;
  }

  internal string TableName { get; }

  internal (string, string)[] Columns { get; }
}

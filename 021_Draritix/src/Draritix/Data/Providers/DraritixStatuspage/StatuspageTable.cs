using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Data.Providers.Abstract;

namespace Draritix.Data.Providers.DraritixStatuspage;

/// <summary>
/// A Statuspage virtual table, defined once.
/// </summary>
internal sealed class StatuspageTable
{
  private readonly Dictionary<string, StatuspageColumn> columnsByName;

  /// <summary>
  /// Defaults to an empty array, so a table without keys is not null-checked here.
  /// </summary>
  internal string[] KeyColumns { get; init; } = Array.Empty<string>();

  internal StatuspageTable(string schema, string name, DataShape shape, string path, params StatuspageColumn[] columns)
  {
    Schema = schema;
    Name = name;
    Shape = shape;
    Path = path;
    Columns = columns;

    // Two columns whose names differ only in case throw on construction, because names are matched
    // ignoring case.
    columnsByName = columns.ToDictionary(c => c.Name,
                                            StringComparer.OrdinalIgnoreCase);
  }

  internal string Schema { get; }

  internal string Name { get; }

  internal string LabelResource => "fenladex_ics_" + DraritixStatuspageProvider.ToSnakeCase(Schema) + "_" +
                                   DraritixStatuspageProvider.ToSnakeCase(Name);

  internal DataShape Shape { get; }

  internal string Path { get; }

  internal StatuspageColumn[] Columns { get; }

  /// <summary>
  /// Whether the table can be read without authentication.
  /// </summary>
  internal bool IsPublic { get; init; }

  /// <summary>
  /// The member of the response holding the array of rows.
  /// </summary>
  internal string ArrayProperty { get; init; }

  /// <summary>
  /// Whether the list endpoint takes column filters as query options.
  /// </summary>
  internal bool TakesQueryOptions { get; init; }

  /// <summary>
  /// Top level members the list endpoint takes as query options; null when it takes any.
  /// </summary>
  internal string[] QueryFields { get; init; }

  /// <summary>
  /// A constant predicate the path folds in.
  /// </summary>
  internal string FixedFilter { get; init; }

  /// <summary>
  /// Parameters of a table function.
  /// </summary>
  internal (string Name, string Type)[] Parameters { get; init; }

  internal StatuspageWriteRoute Insert { get; init; }

  internal StatuspageWriteRoute Update { get; init; }

  internal StatuspageWriteRoute Delete { get; init; }

  /// <summary>
  /// The path of a single record.
  /// </summary>
  internal string ItemPath { get; init; }

  /// <summary>
  /// A member whose value is sent as an `If-Match` header on the update.
  /// </summary>
  internal string VersionPath { get; init; }

  /// <summary>
  /// A null or empty parameter list means a plain table.
  /// </summary>
  internal bool IsTableFunction => Parameters is
                                   {
                                     Length: > 0
                                   };

  /// <summary>
  /// A null route means the operation is not offered for this table.
  /// </summary>
  internal bool CanInsert => Insert is not null;

  internal bool CanUpdate => Update is not null;

  internal bool CanDelete => Delete is not null;

  /// <summary>
  /// Whether aggregates can be pushed to the API.
  /// </summary>
  internal bool PushesAggregates => TakesQueryOptions && !IsTableFunction && Shape == DataShape.Paged;

  internal StatuspageColumn GetColumn(string name)
  {
    // An unknown name returns null rather than throwing; the match ignores case.
    return columnsByName.TryGetValue(name,
                                     out StatuspageColumn column)
             ? column
             : null;
  }

  internal bool CanFilterOn(StatuspageColumn column)
  {
    // QueryFields is matched against Json case-sensitively, unlike column names. A null list
    // allows every top level data column; an empty list allows none.
    return TakesQueryOptions && column.IsTopLevelMember && column.Kind == ColumnKind.Data &&
           (QueryFields is null ||
            QueryFields.Contains(column.Json,
                                 StringComparer.Ordinal));
  }
}

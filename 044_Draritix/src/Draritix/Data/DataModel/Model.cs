using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Data.DataModel;

/// <summary>
/// A statement of a data model: the platform it applies to, its SQL text and its place in the order.
/// </summary>
public sealed class DataModelStatement
{
    private readonly string platform;
    private readonly string text;
    private readonly int stage;
    private readonly int order;
    private bool unlessRowsViolate;
    private bool outsideTransaction;
    private bool isPsql;
    private string? position;
    private DataModelSeed? seed;

    /// <param name="platform">The platform to apply it on.</param>
    /// <param name="text">The SQL text.</param>
    /// <param name="stage">The application stage.</param>
    /// <param name="order">The position, for breaking ties.</param>
    public DataModelStatement(string platform, string text, int stage, int order)
    {
        this.platform = platform;
        this.text = text;
        this.stage = stage;
        this.order = order;
    }

    /// <summary>
    /// The platform to apply this on.
    /// </summary>
    public string Platform
    {
        get
        {
            return platform;
        }
    }

    /// <summary>
    /// The SQL text.
    /// </summary>
    public string Text
    {
        get
        {
            return text;
        }
    }

    /// <summary>
    /// The application stage.
    /// </summary>
    public int Stage
    {
        get
        {
            return stage;
        }
    }

    /// <summary>
    /// The position, for breaking ties.
    /// </summary>
    public int Order
    {
        get
        {
            return order;
        }
    }

    /// <summary>
    /// Whether the statement only runs while rows still violate its condition.
    /// </summary>
    public bool UnlessRowsViolate
    {
        get
        {
            return unlessRowsViolate;
        }

        set
        {
            unlessRowsViolate = value;
        }
    }

    /// <summary>
    /// Whether the statement runs outside the apply transaction.
    /// </summary>
    public bool OutsideTransaction
    {
        get
        {
            return outsideTransaction;
        }

        set
        {
            outsideTransaction = value;
        }
    }

    /// <summary>
    /// Whether the text holds psql commands.
    /// </summary>
    public bool IsPsql
    {
        get
        {
            return isPsql;
        }

        set
        {
            isPsql = value;
        }
    }

    /// <summary>
    /// Where the text stood — for messages.
    /// </summary>
    public string? Position
    {
        get
        {
            return position;
        }

        set
        {
            position = value;
        }
    }

    /// <summary>
    /// The data carried by a seed, or null for statements that execute as SQL.
    /// </summary>
    public DataModelSeed? Seed
    {
        get
        {
            return seed;
        }

        set
        {
            seed = value;
        }
    }
}

/// <summary>
/// Data carried by a seed: rows to insert, update or delete in a table.
/// </summary>
public sealed class DataModelSeed
{
  /// <summary>
  /// These values are compared in Describe; any kind other than insert or update is described as a
  /// delete.
  /// </summary>
  public const string KindInsert = "insert";
  public const string KindUpdate = "update";
  public const string KindDelete = "delete";

  private readonly string kind;
  private readonly string? schema;
  private readonly string table;
  private readonly IReadOnlyList<string> columns;
  private readonly IReadOnlyList<string> key;
  private readonly IReadOnlyList<Dictionary<string, object?>> rows;
  private readonly HashSet<string> binaryColumns;

  /// <param name="kind">One of the Kind* constants.</param>
  /// <param name="schema">An optional schema qualifier, or null.</param>
  /// <param name="table">The table the rows apply to.</param>
  /// <param name="columns">The columns, in order.</param>
  /// <param name="key">The key columns; empty for inserts.</param>
  /// <param name="rows">One column-name → value map per row.</param>
  /// <param name="binaryColumns">Columns whose values are binary.</param>
  public DataModelSeed(string kind, string? schema, string table, IReadOnlyList<string> columns, IReadOnlyList<string> key, IReadOnlyList<Dictionary<string, object?>> rows, IReadOnlyCollection<string> binaryColumns)
  {
    this.kind = kind;
    this.schema = schema;
    this.table = table;
    this.columns = columns;
    this.key = key;
    this.rows = rows;
    // The binary columns are copied into a case-insensitive set, so lookups ignore column-name
    // case and later changes to the caller's collection do not affect it.
    this.binaryColumns = new HashSet<string>(binaryColumns, StringComparer.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Which seed operation this is: insert, update or delete.
  /// </summary>
  public string Kind
  {
    get
    {
      return kind;
    }
  }

  /// <summary>
  /// An optional schema qualifier, or null.
  /// </summary>
  public string? Schema
  {
    get
    {
      return schema;
    }
  }

  /// <summary>
  /// The table the rows apply to.
  /// </summary>
  public string Table
  {
    get
    {
      return table;
    }
  }

  /// <summary>
  /// The columns, in order.
  /// </summary>
  public IReadOnlyList<string> Columns
  {
    get
    {
      return columns;
    }
  }

  /// <summary>
  /// The key columns; empty for inserts.
  /// </summary>
  public IReadOnlyList<string> Key
  {
    get
    {
      return key;
    }
  }

  /// <summary>
  /// One column-name → value map per row.
  /// </summary>
  public IReadOnlyList<Dictionary<string, object?>> Rows
  {
    get
    {
      return rows;
    }
  }

  /// <summary>
  /// Columns whose values are binary.
  /// </summary>
  public HashSet<string> BinaryColumns
  {
    get
    {
      return binaryColumns;
    }
  }

  /// <summary>
  /// A human-readable description: operation, target, row count and the first rows' keys — for dry runs.
  /// </summary>
  public string Describe()
  {
    string target = Schema == null ? Table : Schema + "." + Table;
    string rowCount = Rows.Count == 1 ? "1 row" : Rows.Count.ToString("N0", CultureInfo.InvariantCulture) + " rows";
    string keys = Key.Count == 0 ? "" : " (" + string.Join("; ", Rows.Take(5).Select(DescribeKey)) + (Rows.Count > 5 ? "; ..." : "") + ")";
    switch (Kind)
    {
      case KindInsert:
        return $"driver insert_bulk into {target} ({string.Join(", ", Columns)}): {rowCount}{keys}";
      case KindUpdate:
        return $"driver update of {target} ({string.Join(", ", Columns)}) identified by {string.Join(", ", Key)}: {rowCount}{keys}";
      default:
        return $"driver delete from {target} identified by {string.Join(", ", Key)}: {rowCount}{keys}";
    }
  }

  /// <summary>
  /// Formats one row's key as "col=value" pairs. A missing key column prints as "col=", and values
  /// are converted with the invariant culture.
  /// </summary>
  private string DescribeKey(Dictionary<string, object?> row)
  {
    return string.Join(", ", Key.Select((string column) =>
    {
      object? value;
      return column + "=" + (row.TryGetValue(column, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : "");
    }));
  }
}

/*
 * Describes a table index: its name, uniqueness, ordered key columns, descending columns, an
 * optional filter predicate, included columns and an online flag. GetColumnList renders the key
 * columns for a statement through a caller-supplied escaping function. FingerPrint builds a tagged
 * string from the current values on each read, sorting the column lists so that their order does
 * not change it.
 */
using Draritix.Basics;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draritix.Data
{
  public class IndexSpecification
  {
    /// <summary>
    /// Compared ignoring case, so marking "Name" descending also applies to a key column listed as
    /// "name".
    /// </summary>
    readonly HashSet<string> _descendingColumns = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
    readonly List<string> _includedColumns = new List<string>();

    public IndexSpecification(GlobalState owner, ExecutionOptions executionOptions, string name, bool unique,
      IEnumerable<string> columns = null)
    {
      Name = name;
      Unique = unique;
      // A null column sequence gives an empty list instead of an error.
      Columns = columns != null ? new List<string>(columns) : new List<string>();
    }

    public IndexSpecification(GlobalState owner, ExecutionOptions executionOptions, string name, bool unique,
      params string[] columns)
      : this(owner, executionOptions, name, unique, (IEnumerable<string>)columns)
    {
    }

    public string Name { get; set; }

    public bool Unique { get; set; }

    public List<string> Columns { get; private set; }

    public HashSet<string> DescendingColumns
    {
      get { return _descendingColumns; }
    }

    public string Predicate { get; set; }

    /// <summary>
    /// Whether a data model's index is built without locking its table.
    /// </summary>
    public bool Online { get; set; }

    public List<string> IncludedColumns
    {
      get { return _includedColumns; }
    }

    public string GetColumnList(System.Func<string, string> escapeColumn)
    {
      // Keeps the order of Columns. For example, Columns [a, B] with DescendingColumns {b} and an
      // identity function give "a, B desc".
      return string.Join(", ", Columns.Select(b =>
      {
        return DescendingColumns.Contains(b)
          ? escapeColumn(b) + " desc"
          : escapeColumn(b);
      }));
    }

    public override string ToString()
    {
      return $"{Name} ({GetColumnList(b => b)})";
    }

    /// <summary>
    /// Online is not part of this string, so two indexes that differ only in that flag fingerprint
    /// alike.
    /// </summary>
    public string FingerPrint
    {
      get
      {
        StringBuilder resultBuilder = new StringBuilder(128);

        resultBuilder.Append("<index>");

        resultBuilder.Append("<name>");
        resultBuilder.Append(Name);
        resultBuilder.Append("</name>");

        resultBuilder.Append("<unique>");
        resultBuilder.Append(Unique);
        resultBuilder.Append("</unique>");

        List<string> indexColumns = new List<string>(Columns);
        // Sorting a copy leaves Columns untouched but makes indexes on (a, b) and (b, a)
        // fingerprint alike.
        indexColumns.Sort();

        resultBuilder.Append("<indexcolumns>");
        resultBuilder.Append("<indexcolumn>");
        resultBuilder.Append(StringifyFormat.JoinNull("</indexcolumn><indexcolumn>", indexColumns));
        resultBuilder.Append("</indexcolumn>");
        resultBuilder.Append("</indexcolumns>");

        if (!string.IsNullOrWhiteSpace(Predicate))
        {
          resultBuilder.Append("<predicate>");
          resultBuilder.Append(Predicate);
          resultBuilder.Append("</predicate>");
        }

        if (DescendingColumns.Count > 0)
        {
          // Only descending entries that are also key columns are listed; other entries in the set
          // are left out.
          List<string> indexDescendingColumns = Columns.Where(b => DescendingColumns.Contains(b)).ToList();
          indexDescendingColumns.Sort();

          resultBuilder.Append("<descending>");
          resultBuilder.Append(StringifyFormat.JoinNull(",", indexDescendingColumns));
          resultBuilder.Append("</descending>");
        }

        if (IncludedColumns.Count > 0)
        {
          List<string> indexIncludeColumns = new List<string>(IncludedColumns);
          indexIncludeColumns.Sort();

          resultBuilder.Append("<include>");
          resultBuilder.Append(StringifyFormat.JoinNull(",", indexIncludeColumns));
          resultBuilder.Append("</include>");
        }

        resultBuilder.Append("</index>");

        return resultBuilder.ToString();
      }
    }
  }
}

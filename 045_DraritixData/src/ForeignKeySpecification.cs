/*
 * Describes a foreign key by name, referencing columns, referenced table and columns, and delete
 * and update actions, and renders it as text. The constructor copies both column sequences into
 * new lists. FingerPrint builds a tagged string from the current property values each time it is
 * read, so two keys with equal values produce equal fingerprints.
 */
using Draritix.Basics;
using System.Collections.Generic;
using System.Text;

namespace Draritix.Data
{
  public class ForeignKeySpecification
  {
    public ForeignKeySpecification(GlobalState owner, ExecutionOptions executionOptions, string name,
      IEnumerable<string> columns, string referencedTableName, IEnumerable<string> referencedColumns,
      ForeignKeyDeleteAction onDelete = ForeignKeyDeleteAction.NoAction)
    {
      Name = name;
      // Because the sequence is copied, later changes to the caller's sequence do not reach this
      // key. A null sequence makes the List constructor throw ArgumentNullException.
      Columns = new List<string>(columns);
      ReferencedTableName = referencedTableName;
      ReferencedColumns = new List<string>(referencedColumns);
      OnDelete = onDelete;
    }



    public string Name { get; set; }

    public List<string> Columns { get; private set; }

    public string ReferencedTableName { get; set; }

    public List<string> ReferencedColumns { get; private set; }

    public ForeignKeyDeleteAction OnDelete { get; set; }

    /// <summary>
    /// What the key does when the referenced key changes; nothing by default.
    /// </summary>
    public ForeignKeyDeleteAction OnUpdate { get; set; }

    public override string ToString()
    {
      return $"{Name} ({StringifyFormat.JoinNull(", ", Columns)}) references {ReferencedTableName} ({StringifyFormat.JoinNull(", ", ReferencedColumns)})";
    }

    /// <summary>
    /// Column order is kept as given, so keys on (a, b) and (b, a) give different strings. OnUpdate
    /// is not part of the string.
    /// </summary>
    public string FingerPrint
    {
      get
      {
        StringBuilder resultBuilder = new StringBuilder(128);

        resultBuilder.Append("<foreignkey>");

        resultBuilder.Append("<name>");
        resultBuilder.Append(Name);
        resultBuilder.Append("</name>");

        resultBuilder.Append("<columns>");
        resultBuilder.Append(StringifyFormat.JoinNull(",", Columns));
        resultBuilder.Append("</columns>");

        resultBuilder.Append("<referencedtable>");
        resultBuilder.Append(ReferencedTableName);
        resultBuilder.Append("</referencedtable>");

        resultBuilder.Append("<referencedcolumns>");
        resultBuilder.Append(StringifyFormat.JoinNull(",", ReferencedColumns));
        resultBuilder.Append("</referencedcolumns>");

        resultBuilder.Append("<ondelete>");
        // The enum is appended by its member name, for example NoAction.
        resultBuilder.Append(OnDelete);
        resultBuilder.Append("</ondelete>");

        resultBuilder.Append("</foreignkey>");

        return resultBuilder.ToString();
      }
    }
  }
}

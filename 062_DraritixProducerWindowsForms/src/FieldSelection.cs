namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Selection of a field.
  /// </summary>
  public class FieldSelection
  {
    /// <summary>
    /// Creates a new field selection.
    /// </summary>
    public FieldSelection(
      int index,
      string key,
      SortDirection? sorting,
      DatabaseColumn? databaseColumn
      )
    {
      // Nothing is checked here. Index, name, sorting and column are stored as given, and a null
      // sorting or column is kept as null.
      this.Index = index;
      this.Name = key;
      this.Sorting = sorting;
      this.DatabaseColumn = databaseColumn;
    }

    /// <summary>
    /// The database column being selected in the table or view source.
    /// </summary>
    public DatabaseColumn? DatabaseColumn { get; private set; }

    /// <summary>
    /// The index for this column.
    /// </summary>
    public int Index { get; private set; }

    /// <summary>
    /// The column name to show to the end user. Can be an renamed database column.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// The requested sorting for the current column is there is one. Null otherwise.
    /// </summary>
    public SortDirection? Sorting { get; private set; }

    /// <summary>
    /// For UI Design.
    /// </summary>
    public override string ToString()
    {
      // With a database column the text reads as "Name (column = ColumnName)", so a renamed field
      // still shows its source column in the designer.
      if (DatabaseColumn != null)
      {
        // Anonymous is faster, but does not intern, leading to memory problems when creating large datatables.
        var sb = new System.Text.StringBuilder(Name.Length + DatabaseColumn.Name.Length + 12);

        sb.Append(Name);
        sb.Append(" (column = ");
        sb.Append(DatabaseColumn.Name);
        sb.Append(")");

        return sb.ToString();
      }
      else
      {
        // Without a database column only the display name is shown.
        return Name;
      }
    }
  }
}

namespace Draritix.Data;

/// <summary>
/// An ordered list of columns, such as the columns selected by a <see cref="QueryObject"/>.
/// </summary>
public class DatabaseColumnList : List<DatabaseColumn>
{
    /// <summary>
    /// Create an empty list.
    /// </summary>
    public DatabaseColumnList()
    {
    }

    /// <summary>
    /// Create an empty list for the given number of columns.
    /// </summary>
    public DatabaseColumnList(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// Create a list holding the given columns.
    /// </summary>
    public DatabaseColumnList(IEnumerable<DatabaseColumn> collection)
        : base(collection)
    {
    }

    /// <summary>
    /// Create a list holding the columns of the given entity fields.
    /// </summary>
    public DatabaseColumnList(IEnumerable<EntityField> fields)
        : base(fields.Select(field => (DatabaseColumn)field))
    {
    }

    /// <summary>
    /// Adds the columns to the end of the list.
    /// </summary>
    public void Append(IEnumerable<DatabaseColumn> columns)
    {
        if (columns != null)
        {
            AddRange(columns);
        }
    }

    /// <summary>
    /// Adds the column to the end of the list, and gives the list back (so that adds chain).
    /// </summary>
    public DatabaseColumnList Append(DatabaseColumn column)
    {
        Add(column);
        return this;
    }
}

namespace Draritix.Web.Core.Lists;

/// <summary>
/// A column of a DataTables.js server-side table: its value key ("data"), its title and data type, and its sorting.
/// </summary>
public interface IDataTablesColumn
{
    /// <summary>
    /// Key of the column, used by DataTables.js to read the value from a row's data object.
    /// </summary>
    string Key
    {
        get; set;
    }

    /// <summary>
    /// Title shown in the column header.
    /// </summary>
    string Title
    {
        get; set;
    }

    /// <summary>
    /// Data type of the column, for example "string" or "num".
    /// </summary>
    string DataType
    {
        get; set;
    }

    /// <summary>
    /// Sort order applied to the column, when any.
    /// </summary>
    string Sort
    {
        get; set;
    }

    /// <summary>
    /// How much the column matters when there is little room, one of DataTablesColumnPriority:
    /// 1 essential, 2 normal, 3 optional.
    /// </summary>
    int Priority
    {
        get; set;
    }

}

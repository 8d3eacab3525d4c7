namespace Draritix.Web.Core.Lists;

/// <summary>
/// A column in a paginated, sortable, searchable list.
/// </summary>
public interface IListColumn
{
    /// <summary>
    /// The key in the entries dictionaries.
    /// </summary>
    string Key { get; set; }

    /// <summary>
    /// The rendered column header.
    /// </summary>
    string Title { get; set; }

    /// <summary>
    /// One of the <see cref="ListDataTypes"/> constants.
    /// </summary>
    string DataType { get; set; }

    /// <summary>
    /// The initial sort direction; null for unsorted columns.
    /// </summary>
    string? Sort { get; set; }

    /// <summary>
    /// One of the <see cref="ListColumnPriority"/> constants.
    /// </summary>
    int Priority { get; set; }
}

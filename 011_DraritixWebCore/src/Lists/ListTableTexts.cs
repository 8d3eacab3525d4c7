namespace Draritix.Web.Core.Lists;

/// <summary>
/// Localized texts of a list table that the script of the page shows: paging, empty states, sorting, filters and operators.
/// </summary>
public sealed class ListTableTexts
{
    /// <summary>Paging information.</summary>
    public string Info { get; init; } = string.Empty;
    /// <summary>Paging information without rows.</summary>
    public string InfoEmpty { get; init; } = string.Empty;
    /// <summary>Note that the rows are filtered.</summary>
    public string InfoFiltered { get; init; } = string.Empty;
    /// <summary>Text of an empty table.</summary>
    public string EmptyTable { get; init; } = string.Empty;
    /// <summary>Text when no rows match.</summary>
    public string ZeroRecords { get; init; } = string.Empty;
    /// <summary>First page.</summary>
    public string First { get; init; } = string.Empty;
    /// <summary>Previous page.</summary>
    public string Previous { get; init; } = string.Empty;
    /// <summary>Next page.</summary>
    public string Next { get; init; } = string.Empty;
    /// <summary>Last page.</summary>
    public string Last { get; init; } = string.Empty;
    /// <summary>Ascending sort.</summary>
    public string SortAscending { get; init; } = string.Empty;
    /// <summary>Descending sort.</summary>
    public string SortDescending { get; init; } = string.Empty;
    /// <summary>Remove a filter.</summary>
    public string FilterRemove { get; init; } = string.Empty;
    /// <summary>Clear all filters.</summary>
    public string FiltersClear { get; init; } = string.Empty;
    /// <summary>Shown while searching.</summary>
    public string Searching { get; init; } = string.Empty;
    /// <summary>Yes.</summary>
    public string Yes { get; init; } = string.Empty;
    /// <summary>No.</summary>
    public string No { get; init; } = string.Empty;
    /// <summary>Download.</summary>
    public string Download { get; init; } = string.Empty;
    /// <summary>Note on rows not read yet.</summary>
    public string RowsUnread { get; init; } = string.Empty;
    /// <summary>Note on the server's answer.</summary>
    public string ServerAnswered { get; init; } = string.Empty;
    /// <summary>Texts of the filter operators by their code.</summary>
    public Dictionary<string, string> Operators { get; init; } = new();
}

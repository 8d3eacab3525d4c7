namespace Draritix.Web.Core.Lists;

/// <summary>
/// Localized labels of the controls of a list table: length menu, sorting, searching, filters and column picker.
/// </summary>
public sealed class ListTableLabels
{
    /// <summary>Length menu label, with _MENU_ where the page size select goes.</summary>
    public string LengthMenu { get; init; } = string.Empty;
    /// <summary>Page size option for all rows.</summary>
    public string All { get; init; } = string.Empty;
    /// <summary>Sort label.</summary>
    public string Sort { get; init; } = string.Empty;
    /// <summary>Ascending sort label.</summary>
    public string SortAscending { get; init; } = string.Empty;
    /// <summary>Descending sort label.</summary>
    public string SortDescending { get; init; } = string.Empty;
    /// <summary>Search label.</summary>
    public string Search { get; init; } = string.Empty;
    /// <summary>Search tip.</summary>
    public string SearchTip { get; init; } = string.Empty;
    /// <summary>Filter label.</summary>
    public string Filter { get; init; } = string.Empty;
    /// <summary>Filter column label.</summary>
    public string FilterColumn { get; init; } = string.Empty;
    /// <summary>Filter condition label.</summary>
    public string FilterCondition { get; init; } = string.Empty;
    /// <summary>Filter value label.</summary>
    public string FilterValue { get; init; } = string.Empty;
    /// <summary>Add filter label.</summary>
    public string FilterAdd { get; init; } = string.Empty;
    /// <summary>Yes.</summary>
    public string Yes { get; init; } = string.Empty;
    /// <summary>No.</summary>
    public string No { get; init; } = string.Empty;
    /// <summary>Columns label.</summary>
    public string Columns { get; init; } = string.Empty;
    /// <summary>Columns tip.</summary>
    public string ColumnsTip { get; init; } = string.Empty;
    /// <summary>Hint on a column hidden for lack of room.</summary>
    public string ColumnsHiddenForRoom { get; init; } = string.Empty;
    /// <summary>Automatic column choice label.</summary>
    public string ColumnsAutomatic { get; init; } = string.Empty;
}

namespace Draritix.Web.Core.Lists;

/// <summary>
/// A column of a list table as the table markup and its configuration hold it.
/// </summary>
/// <param name="Key">Key of the column.</param>
/// <param name="Title">Title shown in the header.</param>
/// <param name="DataType">Data type; it doubles as the CSS class of the header cell.</param>
/// <param name="Sort">Sort direction, if the column is sorted initially.</param>
/// <param name="Priority">Priority of the column when the room is short.</param>
public sealed record ListTableColumn(string Key, string Title, string DataType, string? Sort, int Priority);

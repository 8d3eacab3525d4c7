namespace Draritix.Web.Core.Lists;

/// <summary>
/// The column that holds the search document of the rows of this list model.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ListSearchDocumentAttribute(string columnName) : Attribute
{
    /// <summary>
    /// Name of the column holding the search document.
    /// </summary>
    public string ColumnName { get; } = columnName;
}

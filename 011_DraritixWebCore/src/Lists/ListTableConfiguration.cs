namespace Draritix.Web.Core.Lists;

/// <summary>
/// The configuration of a list table: the list model with its title and localized texts. The table
/// markup renders it and writes it as JSON for the script of the page.
/// </summary>
public sealed class ListTableConfiguration
{
    /// <param name="model">The list.</param>
    /// <param name="title">Title of the list.</param>
    /// <param name="texts">Localized texts of the table.</param>
    public ListTableConfiguration(ListViewModel model, string title, ListTableTexts texts)
    {
        ListApiUrl = model.ListApiUrl;
        Columns = model.Columns.Select(column => new ListTableColumn(column.Key, column.Title, column.DataType, column.Sort, column.Priority)).ToList();
        EnableShowAllItems = model.EnableShowAllItems;
        Format = model.Format;
        ScopeNote = model.ScopeNote;
        LocalRows = model.LocalRows;
        IdPrefix = model.IdPrefix;
        Title = title;
        Selection = model.Selection;
        Texts = texts;
    }

    /// <summary>URL of the list API.</summary>
    public string ListApiUrl { get; }

    /// <summary>The columns.</summary>
    public IReadOnlyList<ListTableColumn> Columns { get; }

    /// <summary>Whether all items can be shown on one page.</summary>
    public bool EnableShowAllItems { get; }

    /// <summary>Format of the list.</summary>
    public ListFormat Format { get; }

    /// <summary>Short note shown below the list.</summary>
    public string ScopeNote { get; }

    /// <summary>Use local row data.</summary>
    public bool LocalRows { get; }

    /// <summary>Prefix for the element ids of this list.</summary>
    public string IdPrefix { get; }

    /// <summary>Title of the list.</summary>
    public string Title { get; }

    /// <summary>Selection texts; null leaves the list without selection options.</summary>
    public ListSelectionTexts Selection { get; }

    /// <summary>Localized texts of the table.</summary>
    public ListTableTexts Texts { get; }
}

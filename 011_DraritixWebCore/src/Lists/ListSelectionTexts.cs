namespace Draritix.Web.Core.Lists;

/// <summary>
/// Already translated texts of the optional selection control of a list.
/// </summary>
public class ListSelectionTexts
{
    /// <summary>Caption of the per row selection control, such as "Mark".</summary>
    public string RowLabel { get; init; } = string.Empty;

    /// <summary>Accessible label of the select page control in the header, such as "Mark visible rows".</summary>
    public string PageLabel { get; init; } = string.Empty;

    /// <summary>Tooltip of a locked row, such as "Locked".</summary>
    public string LockedLabel { get; init; } = string.Empty;

    /// <summary>Name of the summary column shown on a selection row.</summary>
    public string NameColumn { get; init; }
}

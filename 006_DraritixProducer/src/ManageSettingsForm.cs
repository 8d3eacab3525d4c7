using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Group of connections in the list of databases.
/// </summary>
public class ConnectionGroup : AsyncNotifyObject
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="icon">Icon to show.</param>
    /// <param name="label">Label to show.</param>
    /// <param name="toolTip">Tool tip to show.</param>
    /// <param name="isSelected">Whether the group is selected.</param>
    /// <param name="isExpanded">Whether the group is expanded.</param>
    public ConnectionGroup(
        object icon,
        string label,
        string toolTip,
        bool isSelected,
        bool isExpanded)
    {
        Icon = icon;
        Label = label;
        ToolTip = toolTip;
        IsSelected = isSelected;
        IsExpanded = isExpanded;
    }

    /// <summary>
    /// Icon of the group.
    /// </summary>
    public object Icon
    {
        // Values are held by the base class, which is taken to notify listeners whenever they
        // change.
        get => GetValue<object>();
        set => SetValue(value);
    }

    /// <summary>
    /// Label of the group.
    /// </summary>
    public string Label
    {
        // A label that was never set or set to null reads as empty, so bindings never see null.
        get => GetValue<string>() ?? string.Empty;
        set => SetValue(value);
    }

    /// <summary>
    /// Tool tip of the group.
    /// </summary>
    public string ToolTip
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Databases in the group.
    /// </summary>
    public AsyncObservableCollection<Connection> Databases { get; } = [];

    /// <summary>
    /// Whether the group is selected.
    /// </summary>
    public bool IsSelected
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Whether the group is expanded.
    /// </summary>
    public bool IsExpanded
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }
}

/// <summary>
/// Connection (database) entry for in the list of databases.
/// </summary>
public class Connection : AsyncNotifyObject
{
    /// <summary>
    /// Whether the entry is selected from the context menu action. For instance, users can
    /// right click on the favorite and pick 'Show properties' in the menu without changing the
    /// value in the UI.
    /// </summary>
    public bool IsMenuTarget
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Tooltip of the "Repair" action. Empty unless the entry is an unresolved favorite.
    /// </summary>
    public string RepairToolTip { get; private set; } = string.Empty;

    /// <summary>
    /// Constructor for favorite database.
    /// </summary>
    /// <param name="icon">Icon to show.</param>
    /// <param name="label">Label to show.</param>
    /// <param name="toolTip">Tool tip to show.</param>
    /// <param name="backingConnection">Backing record in the settings.</param>
    /// <param name="isSelected">Whether the connection is selected.</param>
    public Connection(
        object icon,
        string label,
        string toolTip,
        SerializableDatabase backingConnection,
        bool isSelected)
    {
        Icon = icon;
        Label = label ?? string.Empty;
        ToolTip = toolTip;
        BackingDatabase = backingConnection;
        IsSelected = isSelected;
    }

    /// <summary>
    /// Constructor for remembered database.
    /// </summary>
    /// <param name="icon">Icon to show.</param>
    /// <param name="label">Label to show.</param>
    /// <param name="toolTip">Tool tip to show.</param>
    /// <param name="favorite">Backing record in the settings.</param>
    public Connection(
        object icon,
        string label,
        string toolTip,
        FavoriteDatabaseEntry favorite)
    {
        // A favorite entry has no backing database, is always marked unresolved and is pinned, so
        // that it stays visible and can be repaired.
        Icon = icon;
        Label = label;
        ToolTip = toolTip;
        BackingDatabase = null;
        Favorite = favorite;
        IsUnresolved = true;

        // Repairable, so always shown.
        IsPinned = true;

        // Only this constructor sets a repair tool tip; for favorite databases it stays empty.
        RepairToolTip = DataContext.Current.Translations.fenladex_favorite_repair_button;
    }

    /// <summary>
    /// Backing entry in the global settings. Only for selected connections.
    /// </summary>
    public SerializableDatabase BackingDatabase { get; private set; }

    /// <summary>
    /// Remembered favorite backing this entry. Only for favorites.
    /// </summary>
    public FavoriteDatabaseEntry Favorite { get; private set; }

    /// <summary>
    /// Whether the favorite points at a provider whose assembly is not loaded, so it cannot be
    /// shown with its normal details and opened.
    /// </summary>
    public bool IsUnresolved
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Icon of the database.
    /// </summary>
    public object Icon
    {
        get => GetValue<object>();
        set => SetValue(value);
    }

    /// <summary>
    /// Label of the database.
    /// </summary>
    public string Label
    {
        get => GetValue<string>() ?? string.Empty;
        set => SetValue(value);
    }

    /// <summary>
    /// Tool tip of the database.
    /// </summary>
    public string ToolTip
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Whether the database is selected.
    /// </summary>
    public bool IsSelected
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Whether the database is pinned.
    /// </summary>
    public bool IsPinned
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }
}

using System.Windows;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Entry in the connection picker (and the favourites bar of the document path bar).
/// </summary>
public class Connection : AsyncDependencyObject
{
  /// <summary>
  /// Construct a favourites bar entry for a favourite whose target isn't loaded in this
  /// process yet. <see cref="BackingDatabase"/> is left null until
  /// <see cref="DocumentPathBarElement.RepairUnresolvedEntry"/> assigns the user's
  /// chosen (matching) target.
  /// </summary>
  public Connection(ImageSource icon, string label, string toolTip, FavoriteDatabaseEntry favorite)
  {
    Icon = icon;
    Label = label;
    ToolTip = toolTip;

    // Left null on purpose, so code reading BackingDatabase must handle null for unresolved
    // favourites until the repair assigns a target.
    BackingDatabase = null; // Unresolved until repaired.
    Favorite = favorite;
    // Unresolved favourites are always pinned, since they exist only because a favourite was
    // persisted.
    IsUnresolved = true;
    IsPinned = true;
    // Set only here, so picker entries built by the other constructor keep the empty tool-tip.
    RepairToolTip = TranslationsManual.Untranslated(
      "fenladex_favorite_repair_button",
      "Choose which database this favourite points at");

  }

  private string repairToolTip = string.Empty;

  /// <summary>
  /// Tool-tip for the unresolved entry's right-click repair action.
  /// </summary>
  public string RepairToolTip
  {
    get => repairToolTip;
    private set => repairToolTip = value;
  }

  /// <summary>
  /// Construct a new connection selector.
  /// </summary>
  /// <param name="icon">Icon to display.</param>
  public Connection(ImageSource icon, string label, string toolTip, SerializableDatabase backingConnection, bool isSelected)
  {
    Icon = icon;
    Label = label;
    ToolTip = toolTip;

    // Picker entries never carry a Favorite and never set IsPinned or IsUnresolved, so both stay
    // false.
    BackingDatabase = backingConnection;
    IsSelected = isSelected;
  }

  private SerializableDatabase backingDatabase;

  /// <summary>
  /// Backing connection information.
  /// </summary>
  public SerializableDatabase BackingDatabase
  {
    get => backingDatabase;
    private set => backingDatabase = value;
  }

  /// <summary>
  /// Null marks an entry that is not backed by a persisted favourite; only the unresolved
  /// constructor sets it.
  /// </summary>
  private FavoriteDatabaseEntry favorite = null;

  /// <summary>
  /// The persisted favourite this entry represents (null for database picker entries and for
  /// the present shortcuts).
  /// </summary>
  public FavoriteDatabaseEntry Favorite
  {
    get => favorite;
    private set => favorite = value;
  }

  /// <summary>
  /// True when this is a pinned favourite whose backing connection point isn't loaded in this
  /// process, rendered as "unresolved" and switchable by right-clicking it.
  /// </summary>
  public bool IsUnresolved
  {
    // Backed by a dependency property so the rendering of the entry follows a repair without
    // rebuilding it.
    get => GetValue<bool>(IsUnresolvedProperty);
    set => SetValue(IsUnresolvedProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="IsUnresolved"/>.
  /// </summary>
  public static readonly DependencyProperty IsUnresolvedProperty = DependencyProperty.Register(
    nameof(IsUnresolved),
    typeof(bool),
    typeof(Connection));

  /// <summary>
  /// Icon to represent the connection.
  /// </summary>
  public ImageSource Icon
  {
    get => GetValue<ImageSource>(IconProperty);
    set => SetValue(IconProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="Icon"/>.
  /// </summary>
  public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
    nameof(Icon),
    typeof(ImageSource),
    typeof(Connection));

  /// <summary>
  /// Label to represent the connection.
  /// </summary>
  public string Label
  {
    get => GetValue<string>(LabelProperty);
    set => SetValue(LabelProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="Label"/>.
  /// </summary>
  public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
    nameof(Label),
    typeof(string),
    typeof(Connection));

  /// <summary>
  /// Tooltip to represent the connection.
  /// </summary>
  public string ToolTip
  {
    get => GetValue<string>(ToolTipProperty);
    set => SetValue(ToolTipProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="ToolTip"/>.
  /// </summary>
  public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register(
    nameof(ToolTip),
    typeof(string),
    typeof(Connection));

  /// <summary>
  /// Flag to indicate the connection is selected.
  /// </summary>
  public bool IsSelected
  {
    // Selection is held on the entry itself rather than on the picker, so several entries could
    // report true unless callers keep it to one.
    get => GetValue<bool>(IsSelectedProperty);
    set => SetValue(IsSelectedProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="IsSelected"/>.
  /// </summary>
  public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
    nameof(IsSelected),
    typeof(bool),
    typeof(Connection));

  /// <summary>
  /// Flag to indicate the connection is pinned.
  /// </summary>
  public bool IsPinned
  {
    get => GetValue<bool>(IsPinnedProperty);
    set => SetValue(IsPinnedProperty, value);
  }

  /// <summary>
  /// Dependency property for <see cref="IsPinned"/>.
  /// </summary>
  public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.Register(
    nameof(IsPinned),
    typeof(bool),
    typeof(Connection));
}

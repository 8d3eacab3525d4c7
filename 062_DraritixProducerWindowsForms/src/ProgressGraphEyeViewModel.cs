using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// View model of the eye through which the content of an edge can be watched.
/// </summary>
public sealed class ProgressGraphEyeViewModel : INotifyPropertyChanged
{
  /// <summary>
  /// Initialization.
  /// </summary>
  public ProgressGraphEyeViewModel(
    GlobalState   owner,
    ExecutionOptions executionOptions,
    long          nodeId
    )
  {
    // Only the node id is kept; the owner and options passed in are not stored by this view model.
    NodeId = nodeId;
  }

  /// <summary>
  /// Event handling changes of property value.
  /// </summary>
  public event PropertyChangedEventHandler? PropertyChanged;

  /// <summary>
  /// Node the shown content belongs to.
  /// </summary>
  public long NodeId { get; }

  /// <summary>
  /// Location of the object for the progress on the graph.
  /// </summary>
  public Point Location
  {
    get => _location;
    // Raises a change only when the location differs, so repeated layout with the same point
    // causes no redraw.
    set => SetField(ref _location, value);
  }

  private Point _location;

  /// <summary>
  /// Whether the content of the edge is showing.
  /// </summary>
  public bool IsPeeking
  {
    get => _isPeeking;
    set => SetField(ref _isPeeking, value);
  }

  private bool _isPeeking;

  /// <summary>
  /// Brush of the icon of the object for the progress.
  /// </summary>
  public Brush Brush
  {
    get => _brush;
    set => SetField(ref _brush, value);
  }

  /// <summary>
  /// Gray until the progress gives the eye a colour of its own.
  /// </summary>
  private Brush _brush = Brushes.Gray;

  /// <summary>
  /// Tool tip of the object for the progress.
  /// </summary>
  public string ToolTipText
  {
    get => _toolTipText;
    set => SetField(ref _toolTipText, value);
  }

  private string _toolTipText = string.Empty;

  /// <summary>
  /// Name announced by screen readers.
  /// </summary>
  public string AutomationName
  {
    get => _automationName;
    set => SetField(ref _automationName, value);
  }

  private string _automationName = string.Empty;

  /// <summary>
  /// Compares with object.Equals, so brushes count as equal only by reference unless their type
  /// overrides Equals.
  /// </summary>
  void SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
  {
    if (Equals(field, value))
    {
      return;
    }

    field = value;
    // A null name becomes the empty string, which binding treats as all properties having changed.
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName ?? string.Empty));
  }
}

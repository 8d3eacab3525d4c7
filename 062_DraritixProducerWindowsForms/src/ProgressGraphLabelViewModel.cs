using System.ComponentModel;
using System.Runtime.CompilerServices;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// View model of the figure for the throughput as a graph label.
/// </summary>
public sealed class ProgressGraphLabelViewModel : INotifyPropertyChanged
{
  /// <summary>
  /// Initialization.
  /// </summary>
  public ProgressGraphLabelViewModel(
    GlobalState   owner,
    ExecutionOptions executionOptions,
    long          sourceNodeId,
    long          targetNodeId
    )
  {
    // Only the endpoints are kept; the owner and options passed in are not stored by this view
    // model.
    SourceNodeId = sourceNodeId;
    TargetNodeId = targetNodeId;
  }

  /// <summary>
  /// Event handling changes of property value.
  /// </summary>
  public event PropertyChangedEventHandler? PropertyChanged;

  /// <summary>
  /// Identifies the node the value is flowing from.
  /// </summary>
  public long SourceNodeId { get; }

  /// <summary>
  /// Identifies the node the value is flowing to.
  /// </summary>
  public long TargetNodeId { get; }

  /// <summary>
  /// Location of the figure on the graph.
  /// </summary>
  public System.Windows.Point Location
  {
    get => _location;
    set => SetField(ref _location, value);
  }

  private System.Windows.Point _location;

  /// <summary>
  /// Figure for the throughput.
  /// </summary>
  public string Text
  {
    get => _text;
    set => SetField(ref _text, value);
  }

  private string _text = string.Empty;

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
  /// Brush of the background of the figure.
  /// </summary>
  public System.Windows.Media.Brush BackgroundBrush
  {
    get => _backgroundBrush;
    set => SetField(ref _backgroundBrush, value);
  }

  /// <summary>
  /// The background is transparent until set, so only the text and border show by default.
  /// </summary>
  private System.Windows.Media.Brush _backgroundBrush = System.Windows.Media.Brushes.Transparent;

  /// <summary>
  /// Brush of the text of the figure.
  /// </summary>
  public System.Windows.Media.Brush ForegroundBrush
  {
    get => _foregroundBrush;
    set => SetField(ref _foregroundBrush, value);
  }

  private System.Windows.Media.Brush _foregroundBrush = System.Windows.Media.Brushes.Gray;

  /// <summary>
  /// Brush of the border of the figure.
  /// </summary>
  public System.Windows.Media.Brush BorderBrush
  {
    get => _borderBrush;
    set => SetField(ref _borderBrush, value);
  }

  private System.Windows.Media.Brush _borderBrush = System.Windows.Media.Brushes.Gray;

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

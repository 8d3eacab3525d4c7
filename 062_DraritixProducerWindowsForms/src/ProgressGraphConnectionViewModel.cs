using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Draritix.Basics;

using Nodify;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// View model of one edge of the progress graph.
/// </summary>
/// <remarks>
/// The edge is identified by the pair of endpoints.
/// </remarks>
public sealed class ProgressGraphConnectionViewModel : INotifyPropertyChanged
{
  /// <summary>
  /// Initialization.
  /// </summary>
  public ProgressGraphConnectionViewModel(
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
  /// Side of the source node the edge departs from.
  /// </summary>
  public ConnectorPosition SourcePosition
  {
    // Plain setter without notification, so a change after the edge is bound is not seen by the
    // diagram.
    get => _sourcePosition;
    set => _sourcePosition = value;
  }

  /// <summary>
  /// Defaults to leaving the source on its right side and arriving at the target on its left, a
  /// left-to-right flow.
  /// </summary>
  private ConnectorPosition _sourcePosition = ConnectorPosition.Right;

  /// <summary>
  /// Side of the target node the edge arrives at.
  /// </summary>
  public ConnectorPosition TargetPosition
  {
    get => _targetPosition;
    set => _targetPosition = value;
  }

  private ConnectorPosition _targetPosition = ConnectorPosition.Left;

  /// <summary>
  /// The orientation the edge departs its source with.
  /// </summary>
  public System.Windows.Controls.Orientation SourceOrientation
  {
    get => _sourceOrientation;
    set => _sourceOrientation = value;
  }

  private System.Windows.Controls.Orientation _sourceOrientation = System.Windows.Controls.Orientation.Horizontal;

  /// <summary>
  /// The orientation the edge arrives at its target with.
  /// </summary>
  public System.Windows.Controls.Orientation TargetOrientation
  {
    get => _targetOrientation;
    set => _targetOrientation = value;
  }

  private System.Windows.Controls.Orientation _targetOrientation = System.Windows.Controls.Orientation.Horizontal;

  /// <summary>
  /// Distance from the actual location the edge departs from.
  /// </summary>
  public System.Windows.Size SourceOffset
  {
    get => _sourceOffset;
    set => _sourceOffset = value;
  }

  private System.Windows.Size _sourceOffset = new(0.0, 0.0);

  /// <summary>
  /// Distance from the actual location the edge arrives at.
  /// </summary>
  public System.Windows.Size TargetOffset
  {
    get => _targetOffset;
    set => _targetOffset = value;
  }

  private System.Windows.Size _targetOffset = new(0.0, 0.0);

  /// <summary>
  /// Whether the edge carries control instead of data.
  /// </summary>
  public bool IsControlEdge
  {
    // Plain setter without notification; the value is expected to be set before the edge is shown.
    get => _isControlEdge;
    set => _isControlEdge = value;
  }

  private bool _isControlEdge = false;

  /// <summary>
  /// Whether the edge carries a nested call instead of a tuple.
  /// </summary>
  public bool IsCallEdge
  {
    get => _isCallEdge;
    set => _isCallEdge = value;
  }

  private bool _isCallEdge = false;

  /// <summary>
  /// Location to depart from.
  /// </summary>
  public System.Windows.Point Source
  {
    get => _source;
    // Raises a change only when the point differs, so repeated layout passes with the same point
    // cause no redraw.
    set => SetField(ref _source, value);
  }

  private System.Windows.Point _source;

  /// <summary>
  /// Location to arrive at.
  /// </summary>
  public System.Windows.Point Target
  {
    get => _target;
    set => SetField(ref _target, value);
  }

  private System.Windows.Point _target;

  /// <summary>
  /// Location of the figure for the throughput.
  /// </summary>
  public System.Windows.Point LabelPosition
  {
    get => _labelPosition;
    set => SetField(ref _labelPosition, value);
  }

  private System.Windows.Point _labelPosition;

  /// <summary>
  /// Location of the object for the progress on the graph.
  /// </summary>
  public System.Windows.Point EyePosition
  {
    get => _eyePosition;
    set => SetField(ref _eyePosition, value);
  }

  private System.Windows.Point _eyePosition;

  /// <summary>
  /// Thickness of the line the edge is drawn with.
  /// </summary>
  public double Thickness
  {
    get => _thickness;
    set => SetField(ref _thickness, value);
  }

  private double _thickness = 1.0;

  /// <summary>
  /// Brush of the line the edge is drawn with.
  /// </summary>
  public System.Windows.Media.Brush StrokeBrush
  {
    get => _strokeBrush;
    set => SetField(ref _strokeBrush, value);
  }

  /// <summary>
  /// Gray until the progress gives the edge a colour of its own.
  /// </summary>
  private System.Windows.Media.Brush _strokeBrush = System.Windows.Media.Brushes.Gray;

  /// <summary>
  /// First line of the figure for the throughput.
  /// </summary>
  public string? FirstLine
  {
    get => _firstLine;
    set
    {
      // Text is derived from both lines, so each line setter raises a change for Text as well as
      // for itself.
      SetField(ref _firstLine, value);
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
    }
  }

  private string? _firstLine;

  /// <summary>
  /// Second line of the figure for the throughput.
  /// </summary>
  public string? SecondLine
  {
    get => _secondLine;
    set
    {
      SetField(ref _secondLine, value);
      // Raised even when the line did not change, so Text may be announced without having changed.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
    }
  }

  private string? _secondLine;

  /// <summary>
  /// The figure for the throughput.
  /// </summary>
  public string Text =>
    _secondLine is null ? _firstLine ?? string.Empty : $"{_firstLine}{Environment.NewLine}{_secondLine}";

  /// <summary>
  /// Whether the edge is carrying rows right now.
  /// </summary>
  public bool IsFlowing
  {
    get => _isFlowing;
    set => SetField(ref _isFlowing, value);
  }

  private bool _isFlowing;

  /// <summary>
  /// Whether a peek is showing the content of the edge right now.
  /// </summary>
  public bool IsPeeked
  {
    get => _isPeeked;
    set => SetField(ref _isPeeked, value);
  }

  private bool _isPeeked;

  /// <summary>
  /// Compares with object.Equals, so value types are boxed and brushes are compared by reference
  /// unless the brush type overrides Equals.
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

using Draritix.Data;


namespace Draritix.Producer;



/// <summary>
///     Represents a node in the tree of the database editor.
/// </summary>
public abstract class DatabaseEditorNodeViewModel : AsyncNotifyObject
{
  /// <summary>
  ///     Gets the kind of the node.
  /// </summary>
  public abstract DatabaseEditorNodeKind Kind { get; }


  /// <summary>
  ///     Gets the width of the indentation of the node.
  /// </summary>
  public virtual double IndentWidth => 0;


  /// <summary>
  ///     Gets the height of the separator shown above the node, 0 when no separator is shown.
  /// </summary>
  public virtual double SeparatorHeight => 0;


  /// <summary>
  ///     Gets or sets the label of the node.
  /// </summary>
  public string Label
  {
    // Derived types set this from their model; the base only stores it and notifies bindings.
    get
    {
      return GetValue<string>();
    }
    set
    {
      SetValue(value);
    }
  }

  /// <summary>
  ///     Gets or sets the icon of the node.
  /// </summary>
  public object Icon
  {
    // Held as object so any image type the view understands can be used.
    get
    {
      return GetValue<object>();
    }
    set
    {
      SetValue(value);
    }
  }
}

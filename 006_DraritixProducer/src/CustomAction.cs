using System.Windows.Input;

namespace Draritix.Producer;

/// <summary>
/// A toolbar action whose properties raise change notifications, so a bound button follows later
/// edits.
/// </summary>
public class CustomAction : AsyncNotifyObject
{
  #region Constructor.

  /// <summary>
  /// ShortTitle is optional and stays null when no shorter text is given.
  /// </summary>
  public CustomAction(string title, object image, ICommand command, ButtonColorType buttonColor, string shortTitle = null)
  {
    Title       = title;
    Image       = image;
    Command     = command;
    ButtonColor = buttonColor;
    ShortTitle  = shortTitle;
  }


  /// <summary>
  ///   Creates an action from an image, which is loaded using the supplied factory or left empty.
  /// </summary>
  /// <param name="title">The title to show.</param>
  /// <param name="imageResourceName">
  ///   The name of the embedded image resource, null or empty when there is none.
  /// </param>
  /// <param name="iconFactory">Loads an embedded image resource, null when there is none.</param>
  /// <param name="command">The command being performed when the action is used.</param>
  /// <param name="buttonColor">The color scheme of the button.</param>
  /// <param name="shortTitle">The short title to show, optional.</param>
  public CustomAction(string title, string imageResourceName, System.Func<string, object> iconFactory, ICommand command, ButtonColorType buttonColor, string shortTitle = null)
    : this(
      title,
      string.IsNullOrEmpty(imageResourceName)? null: iconFactory?.Invoke(imageResourceName),
      command,
      buttonColor,
      shortTitle)
  {
  }

  #endregion Constructor.


  #region Properties.

  /// <summary>
  /// Stored through the notifying base, so changing it after construction updates any bound view.
  /// </summary>
  public string Title
  {
    get
    {
      return GetValue<string>();
    }
    set
    {
      SetValue(value);
    }
  }

  public object Image
  {
    get
    {
      return GetValue<object>();
    }
    set
    {
      SetValue(value);
    }
  }

  public ICommand Command
  {
    get
    {
      return GetValue<ICommand>();
    }
    set
    {
      SetValue(value);
    }
  }

  public ButtonColorType ButtonColor
  {
    get
    {
      return GetValue<ButtonColorType>();
    }
    set
    {
      SetValue(value);
    }
  }

  /// <summary>
  ///   The short title to show, when available.
  /// </summary>
  public string ShortTitle
  {
    // Null when the action has no short form; the view decides what to show instead.
    get
    {
      return GetValue<string>();
    }
    set
    {
      SetValue(value);
    }
  }

  #endregion Properties.
}

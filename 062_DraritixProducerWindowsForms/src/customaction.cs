using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  ///   Custom action which can be registered as extension.
  /// </summary>
  public class CustomAction :
    AsyncDependencyObject
  {
    /// <summary>
    ///   Title attribute.
    /// </summary>
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof (string), typeof (CustomAction));

    /// <summary>
    ///   Image attribute.
    /// </summary>
    public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof (ImageSource), typeof (CustomAction));

    /// <summary>
    ///   Command attribute.
    /// </summary>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof (ICommand), typeof (CustomAction));

    /// <summary>
    ///   Color attribute.
    /// </summary>
    public static readonly DependencyProperty ButtonColorProperty = DependencyProperty.Register("ButtonColor", typeof (ButtonColorType), typeof (CustomAction));

    /// <summary>
    ///   Shorttitle attribute.
    /// </summary>
    public static readonly DependencyProperty ShortTitleProperty = DependencyProperty.Register("ShortTitle", typeof (string), typeof (CustomAction));

    /// <summary>
    ///   Default constructor.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="image">Image.</param>
    /// <param name="command">Command to run.</param>
    /// <param name="buttonColor">Button color.</param>
    /// <param name="shortTitle">Shorttitle.</param>
    public CustomAction(string       title, ImageSource image, ICommand command, ButtonColorType buttonColor,
                        string shortTitle = null)
    {
      // Values are stored as dependency properties, so bindings and change notification work
      // through the base class accessors.
      Title = title;
      Image = image;
      Command = command;
      ButtonColor = buttonColor;
      // ShortTitle stays null unless it is given; callers decide what to show in its place.
      ShortTitle = shortTitle;
    }

    /// <summary>
    ///   Constructor from URI.
    /// </summary>
    /// <param name="owner">Owner of this interaction.</param>
    /// <param name="executionOptions">Options for this interaction.</param>
    /// <param name="title">Title.</param>
    /// <param name="imageUri">URI to image.</param>
    /// <param name="command">Command to run.</param>
    /// <param name="buttonColor">Button color.</param>
    /// <param name="shortTitle">Shorttitle.</param>
    public CustomAction(GlobalState owner, ExecutionOptions executionOptions, string title, string imageUri, ICommand command, ButtonColorType buttonColor,
                        string shortTitle = null)
    {
      // This overload differs from the first only in loading the image from a resource URI with
      // the owner's context.
      Title = title;
      // An empty or null URI gives no image rather than a failed resource lookup.
      Image = !string.IsNullOrEmpty(imageUri) ? UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, imageUri) : null;
      Command = command;
      ButtonColor = buttonColor;
      ShortTitle = shortTitle;
    }

    /// <summary>
    ///   Returns the title.
    /// </summary>
    /// <returns>Title.</returns>
    public string Title
    {
      get
      {
        return GetValue<string>(TitleProperty);
      }
      set
      {
        SetValue<string>(TitleProperty, value);
      }
    }

    /// <summary>
    ///   Returns the image.
    /// </summary>
    /// <returns>Image.</returns>
    public ImageSource Image
    {
      get
      {
        return GetValue<ImageSource>(ImageProperty);
      }
      set
      {
        SetValue<ImageSource>(ImageProperty, value);
      }
    }

    /// <summary>
    ///   Returns the command.
    /// </summary>
    /// <returns>Command to run.</returns>
    public ICommand Command
    {
      get
      {
        return GetValue<ICommand>(CommandProperty);
      }
      set
      {
        SetValue<ICommand>(CommandProperty, value);
      }
    }
    
    /// <summary>
    ///   Returns the button color.
    /// </summary>
    public ButtonColorType ButtonColor
    {
      get
      {
        return GetValue<ButtonColorType>(ButtonColorProperty);
      }
      set
      {
        SetValue<ButtonColorType>(ButtonColorProperty, value);
      }
    }

    /// <summary>
    ///   Returns the shorttitle.
    /// </summary>
    /// <returns>Shorttitle.</returns>
    public string ShortTitle
    {
      get
      {
        return GetValue<string>(ShortTitleProperty);
      }
      set
      {
        SetValue<string>(ShortTitleProperty, value);
      }
    }
  }
}

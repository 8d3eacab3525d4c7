/*
 * Base view model for a runtime window. It holds the application icon, title, connection text,
 * connection image and log-on split button label as WPF dependency properties. The constructor
 * fills the icon and title once, then calls SetConnectionLabel. SetConnectionLabel reads the
 * connection manager's logged-on state and sets the connection label, connection image and button
 * label together from it. Because it is protected, derived classes can call it again to refresh
 * those three values after the connection changes.
 */
using Draritix.Basics;

using Draritix.Producer.Data;

using System;

using System.Windows;
using System.Windows.Media;


namespace Draritix.Producer.Windows.Forms
  {

  public abstract class RuntimeViewModelBase
    : ViewModelBase
    {
    /// <summary>
    /// Registered without metadata, so this property and the others below default to null until the
    /// constructor or SetConnectionLabel assigns them.
    /// </summary>
    public static readonly DependencyProperty ApplicationIconProperty =
      DependencyProperty.Register(
        "ApplicationIcon",
        typeof (ImageSource),
        typeof (RuntimeViewModelBase)
      );

    public static readonly DependencyProperty TitleProperty =
      DependencyProperty.Register(
        "Title",
        typeof (string),
        typeof (RuntimeViewModelBase));

    public static readonly DependencyProperty ConnectionLabelProperty =
      DependencyProperty.Register(
        "ConnectionLabel",
        typeof (string),
        typeof (RuntimeViewModelBase));

    public static readonly DependencyProperty ConnectionImageProperty =
      DependencyProperty.Register(
        "ConnectionImage",
        typeof (ImageSource),
        typeof (RuntimeViewModelBase));

    public static readonly DependencyProperty LogOnSplitButtonLabelProperty =
      DependencyProperty.Register(
        "LogOnSplitButtonLabel",
        typeof (string),
        typeof (RuntimeViewModelBase));

    /// <summary>
    /// The base constructor runs first, then the icon and title are set, and the connection values
    /// are set last from the same owner and options.
    /// </summary>
    public RuntimeViewModelBase(GlobalState owner, ExecutionOptions executionOptions)
      : base(owner, executionOptions)
      {
      ApplicationIcon = WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);
      Title           = ApplicationHelper.GetApplicationName(owner, executionOptions);

      SetConnectionLabel(owner, executionOptions);
      }

    /// <summary>
    /// Each wrapper reads and writes its registered dependency property, so bindings and code see
    /// the same value.
    /// </summary>
    public ImageSource ApplicationIcon
      {
      get => GetValue<ImageSource>(ApplicationIconProperty);

      set => SetValue(ApplicationIconProperty, value);
      }

    public string Title
      {
      get => GetValue<string>(TitleProperty);

      set => SetValue(TitleProperty, value);
      }

    public string ConnectionLabel
      {
      get => GetValue<string>(ConnectionLabelProperty);

      set => SetValue(ConnectionLabelProperty, value);
      }

    public ImageSource ConnectionImage
      {
      get => GetValue<ImageSource>(ConnectionImageProperty);

      set => SetValue(ConnectionImageProperty, value);
      }

    public string LogOnSplitButtonLabel
      {
      get => GetValue<string>(LogOnSplitButtonLabelProperty);

      set => SetValue(LogOnSplitButtonLabelProperty, value);
      }

    /// <summary>
    /// When logged on, this uses the short and long connection descriptions and prefers the user's
    /// thumbnail as the image. When not logged on, both texts come from fenladex_disconnected and
    /// the image is connect_32.png. The long text goes to ConnectionLabel and the short text to
    /// LogOnSplitButtonLabel.
    /// </summary>
    protected void SetConnectionLabel(GlobalState owner, ExecutionOptions executionOptions)
      {
      try
        {
        ImageSource    onlineImageSource;
        string         onlineAndDisconnectedLabel;
        string         onlineAndDisconnectedLabelLong;

        // The connection manager is looked up on every call, so the result reflects the logged-on
        // state at the moment of the call.
        if (Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
          {
          onlineAndDisconnectedLabel                   = ApplicationHelper.GetConnectionDescriptionShort30(owner, executionOptions);
          onlineAndDisconnectedLabelLong               = ApplicationHelper.GetConnectionDescriptionLong   (owner, executionOptions);

          // Image choice: thumbnail bytes first, then the thumbnail link, otherwise null. If
          // GetUserThumbnail returns false, the image is also null; for example, no bytes and an
          // empty link give null.
          if (Draritix.Producer.Data.DataContext.Current.ActionProcedures.GetUserThumbnail(owner, executionOptions, out _, out var thumbnail, out var thumbnailLink))
            {
            // Inhoud van de thumbnail kan wel eens null zijn zodat val
            // terug op een standaard afbeelding.
            //

            if (thumbnail != null)
              {
              onlineImageSource = WpfUtility.GetWPFImageSourceFromBytes(owner, executionOptions, thumbnail);
              }
            else if (!string.IsNullOrEmpty(thumbnailLink))
              {
              onlineImageSource = WpfUtility.GetWPFImageSourceFromUrl(owner, executionOptions, thumbnailLink, false);
              }
            else
              {
              onlineImageSource = null;
              }
            }
          else
            {
            onlineImageSource = null;
            }

          // This single fallback catches every null case above, including a failed thumbnail
          // lookup, and supplies connect_webservice_32.png.
          onlineImageSource ??= UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/connect_webservice_32.png");
          }
        else
          {
          onlineAndDisconnectedLabel                       = DataContext.Current.Translations.fenladex_disconnected;
          onlineAndDisconnectedLabelLong                   = DataContext.Current.Translations.fenladex_disconnected;

          onlineImageSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/connect_32.png");
          }

        // The properties are assigned only after all three values are computed, so an exception
        // earlier leaves the previous label and image unchanged.
        ConnectionLabel = onlineAndDisconnectedLabelLong;
        ConnectionImage = onlineImageSource;

        LogOnSplitButtonLabel = onlineAndDisconnectedLabel;
        }
      catch (Exception ex)
        {
        // Errors are reported to the application error handler and are not rethrown, so the
        // constructor still completes when the connection lookup fails.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
      }
    }
  }

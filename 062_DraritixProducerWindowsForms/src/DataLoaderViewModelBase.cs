/*
 * Base view model for the data loader window. It exposes the application icon, the connection
 * label, the connection image and the log-on split button label as WPF dependency properties. It
 * also hands out a cancellation token for background work. SetConnectionLabel fills the three
 * connection properties from the connection manager's logged-on state, and the constructor runs it
 * once. BackgroundWorkToken lazily creates a single token source linked to the application
 * shutdown token, and GetBackgroundWorkExecutionOptions puts that token on cloned options. Dispose
 * cancels that source, and from then on the token getter returns an already-cancelled token.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Represents a data loader view model.
/// </summary>
[SuppressMessage("ReSharper", "RedundantEmptyObjectCreationArgumentList")]
[SuppressMessage("ReSharper", "RedundantNameQualifier")]
public abstract class DataLoaderViewModelBase
   : ViewModelBase,
     IDisposable,
     IViewModelHelper
{
   // The window's base (RibbonWindowBase) takes its model as IViewModelHelper and hands it the window's state.
   GlobalState IViewModelHelper.Owner { get => Owner; set => Owner = value; }

   /// <summary>
   /// Like Owner above, this forwards the interface's options to the base class property, so the
   /// window's base can replace them.
   /// </summary>
   ExecutionOptions IViewModelHelper.ExecutionOptions { get => ExecutionOptions; set => ExecutionOptions = value; }

   /// <summary>
   ///     The application icon property.
   /// </summary>
   public static readonly DependencyProperty ApplicationIconProperty =
      DependencyProperty.Register("ApplicationIcon", typeof(ImageSource), typeof(DataLoaderViewModelBase));

   /// <summary>
   ///     The connection label property.
   /// </summary>
   public static readonly DependencyProperty ConnectionLabelProperty =
      DependencyProperty.Register("ConnectionLabel", typeof(string), typeof(DataLoaderViewModelBase));

   /// <summary>
   ///     The connection image property.
   /// </summary>
   public static readonly DependencyProperty ConnectionImageProperty =
      DependencyProperty.Register("ConnectionImage", typeof(ImageSource), typeof(DataLoaderViewModelBase));

   /// <summary>
   ///     The log on split button label property.
   /// </summary>
   public static readonly DependencyProperty LogOnSplitButtonLabelProperty =
      DependencyProperty.Register("LogOnSplitButtonLabel", typeof(string), typeof(DataLoaderViewModelBase));

   /// <summary>
   /// Set by Dispose(bool) whether or not disposing is true, and checked first by
   /// BackgroundWorkToken.
   /// </summary>
   private bool _isDisposed;

   /// <summary>
   /// Created only on the first read of BackgroundWorkToken and reused afterwards, so every caller
   /// gets a token from the same source; reads and writes go through _cancellationTokenSourceLock.
   /// </summary>
   private CancellationTokenSource _backgroundWorkTokenSourceSource;
   // Prevent "Object reference not set to an instance of an object"
   // See https://learn.microsoft.com/en-us/dotnet/api/system.threading.cancellationtokensource.cancel#system-threading-cancellationtokensource-cancel(system-boolean).
   private readonly object _cancellationTokenSourceLock = new object();

   /// <summary>
   /// Constructor.
   /// </summary>
   /// <param name="owner">Owner of the current session.</param>
   /// <param name="executionOptions">Options for this execution.</param>
   public DataLoaderViewModelBase(GlobalState owner, ExecutionOptions executionOptions)
      : base(owner, executionOptions)
   {
      ApplicationIcon = WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);

      // Run once here so the connection label, image and button label have values from
      // construction on, not only after a later refresh.
      SetConnectionLabel();
   }

   /// <summary>
   /// Icon to show for the application.
   /// </summary>
   public ImageSource ApplicationIcon
   {
      get
      {
         return (ImageSource)GetValue(ApplicationIconProperty);
      }
      set
      {
         SetValue(ApplicationIconProperty, value);
      }
   }

   /// <summary>
   /// Descriptive label of the connection.
   /// </summary>
   public string ConnectionLabel
   {
      get
      {
         return (string)GetValue(ConnectionLabelProperty);
      }
      set
      {
         SetValue(ConnectionLabelProperty, value);
      }
   }

   /// <summary>
   /// Image of connection.
   /// </summary>
   public ImageSource ConnectionImage
   {
      get
      {
         return (ImageSource)GetValue(ConnectionImageProperty);
      }
      set
      {
         SetValue(ConnectionImageProperty, value);
      }
   }


   /// <summary>
   /// Label of the log on split button.
   /// </summary>
   public string LogOnSplitButtonLabel
   {
      get
      {
         return (string)GetValue(LogOnSplitButtonLabelProperty);
      }
      set
      {
         SetValue(LogOnSplitButtonLabelProperty, value);
      }
   }

   /// <summary>
   /// Sets the connection label for refresh.
   /// </summary>
   protected void SetConnectionLabel()
   {
      try
      {
         string summary;
         string description;
         ImageSource imageSource;

         // The branch decides all three outputs: logged on gives connection descriptions and the
         // user's thumbnail, otherwise both labels get the disconnected translation.
         if (DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
         {
            summary = ApplicationHelper.GetConnectionDescriptionShort30(owner, executionOptions);
            description = ApplicationHelper.GetConnectionDescriptionLong(owner, executionOptions);

            // The thumbnail is tried as raw bytes first, then as an HTTP URL; when both are empty,
            // or the lookup returns false, imageSource stays null.
            if (
               DataContext.Current.ActionProcedures.GetUserThumbnail(
                  owner, executionOptions, out _,
                  out byte[] thumbnailImageBinary, out string thumbnailImageHttpUrl))
            {
               imageSource =
                  thumbnailImageBinary != null
                     ? WpfUtility.GetWPFImageSourceFromBytes(owner, executionOptions, thumbnailImageBinary)
                     : !string.IsNullOrEmpty(thumbnailImageHttpUrl)
                        ? WpfUtility.GetWPFImageSourceFromUrl(owner, executionOptions, thumbnailImageHttpUrl, false)
                        : null;
            }
            else
            {
               imageSource = null;
            }

            // Any missing thumbnail falls back to the bundled web service icon, so a logged-on
            // state never shows without an image.
            imageSource ??= UtilityBase.Current.CreateWpfImageSourceFromResourceUri(
               owner, executionOptions,
               "/Resources/connect_webservice_32.png");
         }
         else
         {
            summary = DataContext.Current.Translations.fenladex_disconnected;
            description = DataContext.Current.Translations.fenladex_disconnected;
            imageSource = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(
               owner, executionOptions, "/Resources/connect_32.png");
         }

         // All three properties are assigned together after every lookup has succeeded, so an
         // exception leaves the previous label, image and button label in place instead of a mixed
         // state.
         ConnectionLabel = description;
         ConnectionImage = imageSource;
         LogOnSplitButtonLabel = summary;
      }
      catch (Exception e)
      {
         // Failures are reported through the application error handler and not rethrown, so a
         // failing lookup cannot break the constructor or a refresh.
         ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e, false);
      }
   }

   protected bool IsDisposed => _isDisposed;

   protected CancellationToken BackgroundWorkToken
   {
      get
      {
         if (_isDisposed)
         {
            // After disposal, callers get a token that is already cancelled, so work started late
            // stops at once.
            return new CancellationToken(true);
         }

         // The lock keeps two concurrent first reads from each creating a linked source; the
         // resulting token cancels on application shutdown or on Dispose, whichever comes first.
         lock (_cancellationTokenSourceLock)
         {
            return (_backgroundWorkTokenSourceSource ??=
               CancellationTokenSource.CreateLinkedTokenSource(BaseSystemHelper.ShutdownToken)).Token;
         }
      }
   }

   protected ExecutionOptions GetBackgroundWorkExecutionOptions(
      GlobalState owner, ExecutionOptions executionOptions)
   {
      // The token is set on the object Clone returns, not on the executionOptions passed in.
      ExecutionOptions result = executionOptions.Clone(owner, executionOptions, "GetBackgroundWorkExecutionOptions");

      // Reading BackgroundWorkToken here may create the linked source on first use.
      result.CancellationToken = BackgroundWorkToken;

      return result;
   }

   public void Dispose()
   {
      Dispose(true);
      GC.SuppressFinalize(this);
   }

   protected virtual void Dispose(bool disposing)
   {
      if (disposing)
      {
         CancellationTokenSource localCancellationTokenSource;

         // Only the read of the field is locked; Cancel runs outside the lock, so cancellation
         // callbacks do not run while the lock is held.
         lock (_cancellationTokenSourceLock)
         {
            localCancellationTokenSource = _backgroundWorkTokenSourceSource;
         }

         try
         {
            // Null when BackgroundWorkToken was never read, in which case there is nothing to
            // cancel.
            localCancellationTokenSource?.Cancel();
         }
         catch (Exception)
         {
            // Ignore; sometimes already disposed.
         }
      }

      _isDisposed = true;
   }
}

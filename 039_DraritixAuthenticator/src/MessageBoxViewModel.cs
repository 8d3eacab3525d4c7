/*
 * Holds the data for a custom message box: the caller's caption, text, optional code, button set,
 * image and default result, plus the application name and version and localized button and label
 * texts. Every property is set in the constructor except Icon, which is built on first read and
 * cached. Translation, version and icon lookups are wrapped so that a failure leaves an English
 * default or null instead of stopping the dialog from being built.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Draritix.Basics;

namespace Draritix.Authenticator
{
  public class MessageBoxViewModel
  {
    private readonly string _caption;
    private readonly string _messageText;
    private readonly string _messageCode;
    private readonly MessageBoxButton _button;
    private readonly MessageBoxImage _image;
    private readonly MessageBoxResult _defaultResult;

    public MessageBoxViewModel(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string caption,
      string messageText,
      MessageBoxButton button,
      MessageBoxImage image,
      MessageBoxResult defaultResult,
      string? messageCode)
    {
      _caption = caption;
      _messageText = messageText;
      _button = button;
      _image = image;
      _defaultResult = defaultResult;

      _messageCode = messageCode;

      ApplicationName = "Draritix Authenticator";

      // A failed version lookup leaves ApplicationVersion null instead of propagating the
      // exception.
      try
      {
        ApplicationVersion = Utility.GetApplicationVersion(owner, executionOptions);
      }
      catch (Exception)
      {
        ApplicationVersion = null;
      }

      // Each label goes through GetTranslation, so a missing or failing translation falls back to
      // the English text given here.
      OkButtonText = GetTranslation(
                       owner,
                       executionOptions,
                       "fenladex_ok",
                       "OK");
      CancelButtonText = GetTranslation(
                           owner,
                           executionOptions,
                           "fenladex_cancel",
                           "Cancel");
      YesButtonText = GetTranslation(
                        owner,
                        executionOptions,
                        "fenladex_yes",
                        "Yes");
      NoButtonText = GetTranslation(
                       owner,
                       executionOptions,
                       "fenladex_no",
                       "No");
      MessageLabel = GetTranslation(
                       owner,
                       executionOptions,
                       "fenladex_message",
                       "Message");
      MessageCodeLabel = GetTranslation(
                           owner,
                           executionOptions,
                           "fenladex_message_code",
                           "Message Code");
      CloseLabel = GetTranslation(
                     owner,
                     executionOptions,
                     "fenladex_close",
                     "Close");
    }

    /// <summary>
    /// Stricter than EndOfLife.TranslateOrDefault: it also treats an empty result, a result equal
    /// to the key, or any exception as a missing translation.
    /// </summary>
    internal static string GetTranslation(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string culturedKey,
      string defaultText)
    {
      try
      {
        var translated = TranslationsUtility.GetTranslationOfKeyWithDefault(
          owner,
          executionOptions,
          culturedKey,
          defaultText);

        // An ordinal match with the key counts as untranslated: a lookup for "fenladex_ok" that
        // returns "fenladex_ok" yields "OK".
        return string.IsNullOrEmpty(translated)
         ||  string.Equals(translated, culturedKey, StringComparison.Ordinal)
          ? defaultText
          : translated;
      }
      catch (Exception)
      {
        return defaultText;
      }
    }

    public string Caption
    {
      get
      {
        return _caption;
      }
    }

    public string MessageText
    {
      get
      {
        return _messageText;
      }
    }

    public string MessageCode
    {
      get
      {
        return _messageCode;
      }
    }

    public MessageBoxButton Button
    {
      get
      {
        return _button;
      }
    }

    public MessageBoxImage Image
    {
      get
      {
        return _image;
      }
    }

    public MessageBoxResult DefaultResult
    {
      get
      {
        return _defaultResult;
      }
    }

    public string ApplicationName
    {
      get;
    }

    public string? ApplicationVersion
    {
      get;
    }

    private ImageSource? icon;

    public ImageSource? Icon
    {
      get
      {
        // The icon is built only while the cached value is null. A failed attempt leaves it null,
        // so each later read tries again.
        if (icon == null)
        {
          try
          {
            // Converts the embedded icon resource to a bitmap and then to a WPF image source. Any
            // error is swallowed and the getter returns null.
            icon = Utility.ConvertBitmapToBitmapImage(Properties.Resources.draritix_authenticator.ToBitmap());
          }
          catch (Exception)
          {
          }
        }

        return icon;
      }
    }

    public string OkButtonText
    {
      get;
    }

    public string CancelButtonText
    {
      get;
    }

    public string YesButtonText
    {
      get;
    }

    public string NoButtonText
    {
      get;
    }

    public string MessageLabel
    {
      get;
    }

    public string MessageCodeLabel
    {
      get;
    }

    public string CloseLabel
    {
      get;
    }
  }
}

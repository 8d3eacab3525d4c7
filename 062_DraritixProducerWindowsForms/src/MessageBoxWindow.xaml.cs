/*
 * Shows a message box driven by a MessageBoxViewModel. The constructor picks the icon and its
 * accessible name from the model's image, shows the button set the model asks for, and collapses
 * the message text area when the model has no message code. SetButton presets the result that a
 * dismissal without a choice reports, and it marks one visible button as default, which OnLoaded
 * then focuses. The OK, Yes and No handlers store their result and close. Cancel and the close
 * button close without changing the preset, so Result then reads Cancel, No or OK depending on the
 * button set.
 */
using Draritix.Basics;

using Microsoft.Win32;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;



namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Interaction logic for MessageBoxWindow.xaml.
  /// </summary>
  public partial class MessageBoxWindow : ApplicationWindowBase<MessageBoxViewModel>
  {
    /// <summary>
    /// SetButton presets this to the answer a dismissal without a choice means: Cancel for OKCancel
    /// and YesNoCancel, No for YesNo, and OK otherwise. Only CloseWithResult overwrites it.
    /// </summary>
    private MessageBoxResult _result;
    /// <summary>
    /// The button SetButton marked IsDefault, kept so OnLoaded can give it keyboard focus.
    /// </summary>
    private Button _defaultButton;

    public MessageBoxWindow(
       GlobalState  owner,
       ExecutionOptions executionOptions,
       MessageBoxViewModel model
    )
      : base(owner, executionOptions, model)
    {
      InitializeComponent();

      // Checked before SetImage and SetButton, which read the model's properties.
      if (model == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneww001", "View model cannot be null.");
      }

      Name = "WPF_Show_MessageBox";

      SetImage(owner, executionOptions, model.Image);
      SetButton(owner, executionOptions, model.Button, model.DefaultResult);
      // An empty or null message code hides the rich text box entirely instead of leaving a blank
      // area.
      this.messageTextRichTextbox.Visibility = String.IsNullOrEmpty(model.MessageCode) ? Visibility.Collapsed : Visibility.Visible;
    }


    /// <summary>
    /// Result from the dialog.
    /// </summary>
    public MessageBoxResult Result
    {
      get
      {
        return _result;
      }
    }

    protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
    {
      return false;
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
      base.OnLoaded(e);

      // Enter already triggers the IsDefault button. Focusing it as well lets Space act on it once
      // the window has loaded.
      _defaultButton?.Focus();
    }

    /// <summary>
    /// Sets the image matching the message type.
    /// </summary>
    private void SetImage(GlobalState owner, ExecutionOptions executionOptions, MessageBoxImage messageBoxImage)
    {
      var resourceKey     = String.Empty;
      var messageCode     = String.Empty;
      var messageReadable = String.Empty;

      // Error, Warning and Question each get their own icon. MessageBoxImage values that share
      // those numbers, such as Hand, Stop and Exclamation, land in the same cases, and everything
      // else, including None, shows the information icon.
      switch (messageBoxImage)
      {
        case MessageBoxImage.Error:
          resourceKey = "ErrorImageSource";
          messageCode = "fenladex_error";
          messageReadable = "Error";
          break;
        case MessageBoxImage.Warning:
          resourceKey = "WarningImageSource";
          messageCode = "fenladex_warning";
          messageReadable = "Warning";
          break;
        case MessageBoxImage.Question:
          resourceKey = "QuestionImageSource";
          messageCode = "fenladex_question";
          messageReadable = "Question";
          break;
        default:
          resourceKey = "InfoImageSource";
          messageCode = "fenladex_information";
          messageReadable = "Information";
          break;
      }

      // FindResource searches this window's resources and then the application's; the as-cast
      // yields null if the resource is not a BitmapImage.
      MessageImage.Source = FindResource(resourceKey) as BitmapImage;
      // Screen readers announce the icon by this translated name, which falls back to the English
      // word when the key has no translation.
      System.Windows.Automation.AutomationProperties.SetName(
          this.MessageImage,
          TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, messageCode, messageReadable));
    }

    private void SetButton(GlobalState owner, ExecutionOptions executionOptions, MessageBoxButton buttonId, MessageBoxResult defaultResult)
    {
      switch (buttonId)
      {
        case MessageBoxButton.OK:
          OkButton.Visibility = Visibility.Visible;
          _result = MessageBoxResult.OK;
          break;

        case MessageBoxButton.OKCancel:
          OkButton.Visibility     = Visibility.Visible;
          CancelButton.Visibility = Visibility.Visible;
          _result = MessageBoxResult.Cancel;
          break;

        case MessageBoxButton.YesNo:
          YesButton.Visibility = Visibility.Visible;
          NoButton.Visibility = Visibility.Visible;
          _result = MessageBoxResult.No;
          break;

        case MessageBoxButton.YesNoCancel:
          YesButton.Visibility = Visibility.Visible;
          NoButton.Visibility = Visibility.Visible;
          CancelButton.Visibility = Visibility.Visible;
          _result = MessageBoxResult.Cancel;
          break;

        default:
          DraritixTrace.WriteLine(owner, executionOptions, string.Format("Unknown message box button '{0}'.", buttonId), "itgenuin045");
          OkButton.Visibility = Visibility.Visible;
          _result = MessageBoxResult.OK;
          break;
      }

      // Example: YesNo with a default result of OK maps to OkButton, which is hidden, so the
      // fallback below picks YesButton. A result such as None maps to null and takes the same
      // fallback.
      var defaultButton = GetUIButtonByMessageBoxButtonResult(defaultResult);

      if (defaultButton == null || defaultButton.Visibility != Visibility.Visible)
      {
        if (OkButton.Visibility == Visibility.Visible)
        {
          defaultButton = OkButton;
        }
        else
        {
          defaultButton = YesButton;
        }
      }

      // IsDefault makes Enter press this button.
      defaultButton.IsDefault = true;
      _defaultButton          = defaultButton;
    }

    private Button GetUIButtonByMessageBoxButtonResult(MessageBoxResult messageBoxResult)
    {
      switch (messageBoxResult)
      {
        case MessageBoxResult.OK:
          return OkButton;

        case MessageBoxResult.Yes:
          return YesButton;

        case MessageBoxResult.No:
          return NoButton;

        case MessageBoxResult.Cancel:
          return CancelButton;

        default:
          return null;
      }
    }
    /// <summary>
    /// Closes the dialog with the given result.
    /// </summary>
    /// <param name="dialogResult">Result from the dialog.</param>
    private void CloseWithResult(MessageBoxResult dialogResult)
    {
      _result = dialogResult;

      // Setting DialogResult throws InvalidOperationException when the window was not opened with
      // ShowDialog. Swallowing it lets Close still run, and Result carries the answer either way.
      try
      {
        this.DialogResult = true;
      }
      catch (InvalidOperationException)
      {
      }

      Close();
    }

    #region Event handling

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
      CloseWithResult(MessageBoxResult.OK);
    }

    private void YesButton_Click(object sender, RoutedEventArgs e)
    {
      CloseWithResult(MessageBoxResult.Yes);
    }

    private void NoButton_Click(object sender, RoutedEventArgs e)
    {
      CloseWithResult(MessageBoxResult.No);
    }

    /// <summary>
    /// Leaves the result preset by SetButton in place, so Cancel reports Cancel for OKCancel and
    /// YesNoCancel.
    /// </summary>
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      // The close button reports the same preset result as Cancel.
      Close();
    }

    #endregion
  }
}

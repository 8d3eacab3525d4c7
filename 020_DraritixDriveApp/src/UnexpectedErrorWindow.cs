/*
 * Builds a non-resizable 560-wide window that reports one exception. It shows a title, a sentence
 * saying whether the process ends or continues, the exception message, and the full exception text
 * in a read-only monospace box, with buttons to copy the details and to close. Texts come from the
 * current localized set and fall back to the English table when loading them fails. Closing the
 * window completes ClosedTask, so callers can wait until the user dismisses it.
 */
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

public sealed class UnexpectedErrorWindow: Window
{
  public UnexpectedErrorWindow(System.Exception exception, bool processEnds)
  {
    Title                   = "Draritix Drive";
    Width                   = 560;
    // Height follows the content up to MaxHeight, while the width stays fixed.
    SizeToContent           = SizeToContent.Height;
    MaxHeight               = 640;
    CanResize               = false;
    ShowInTaskbar           = true;
    WindowStartupLocation   = WindowStartupLocation.CenterScreen;

    // The text is computed once so that the copied text and the shown text are identical.
    var details = exception.ToString();

    var titleText = new TextBlock
    {
      Text          = GetText("fenladex_drv_unexpected_error_title"),
      FontSize      = 18,
      FontWeight    = FontWeight.SemiBold,
      TextWrapping  = TextWrapping.Wrap
    };
    // Stable automation ids let UI automation find each part regardless of the display language.
    AutomationProperties.SetAutomationId(titleText, "UnexpectedErrorTitle");

    var explanation = new TextBlock
    {
      Text          = GetText(processEnds ? "fenladex_drv_unexpected_error_ends" : "fenladex_drv_unexpected_error_continues"),
      TextWrapping  = TextWrapping.Wrap
    };
    AutomationProperties.SetAutomationId(explanation, "UnexpectedErrorExplained");

    var messageText = new TextBlock
    {
      Text          = exception.Message,
      TextWrapping  = TextWrapping.Wrap,
      FontWeight    = FontWeight.SemiBold
    };
    AutomationProperties.SetAutomationId(messageText, "UnexpectedErrorMessage");

    // NoWrap keeps stack trace lines intact, and the fixed 220 height makes long details scroll
    // inside the box instead of growing the window.
    var detailsText = new TextBox
    {
      Text          = details,
      IsReadOnly    = true,
      AcceptsReturn = true,
      TextWrapping  = TextWrapping.NoWrap,
      Height        = 220,
      FontFamily    = new FontFamily("Consolas, Menlo, monospace")
    };
    AutomationProperties.SetAutomationId(detailsText, "UnexpectedErrorDetails");

    var copyButton = new Button
    {
      Content   = GetText("fenladex_drv_copy_details"),
      MinWidth  = 120
    };
    AutomationProperties.SetAutomationId(copyButton, "UnexpectedErrorCopyButton");
    copyButton.Click += async (_, _) =>
    {
      try
      {
        // If no clipboard is available, nothing is copied. A failed copy is only traced, because
        // the user can still select the text in the details box.
        if (Clipboard is not null)
          await Clipboard.SetTextAsync(details);
      }
      catch (System.Exception ex)
      {
        DriveTrace.Handled("itgendrv139", ex, "The details are not copied; the user can select them in the window.");
      }
    };

    // Being both default and cancel, this button closes the window on Enter as well as on Escape.
    var closeButton = new Button
    {
      Content   = GetText("fenladex_drv_close"),
      MinWidth  = 88,
      IsDefault = true,
      IsCancel  = true
    };
    AutomationProperties.SetAutomationId(closeButton, "UnexpectedErrorCloseButton");
    closeButton.Click += (_, _) => Close();

    var buttons = new StackPanel
    {
      Orientation         = Orientation.Horizontal,
      Spacing             = 8,
      HorizontalAlignment = HorizontalAlignment.Right,
      Children            = { copyButton, closeButton }
    };

    Content = new StackPanel
    {
      Margin      = new Thickness(20),
      Spacing     = 12,
      Children    = { titleText, explanation, messageText, detailsText, buttons }
    };

    // TrySetResult does not throw if Closed is raised more than once.
    Closed += (_, _) => closedTaskCompletion.TrySetResult();
  }

  /// <summary>
  /// Returns the localized text for the key. I/O, invalid data and invalid operation failures are
  /// traced and answered from the English table by the same key. Other exception types propagate to
  /// the caller.
  /// </summary>
  private static string GetText(string key)
  {
    try
    {
      return DriveTexts.Current.Get(key);
    }
    catch (System.Exception ex) when (ex is System.IO.IOException or System.IO.InvalidDataException or System.InvalidOperationException)
    {
      DriveTrace.Handled("itgendrv139", ex, "Show the text in English.");

      return DriveTextKeys.English[key];
    }
  }

  /// <summary>
  /// Completes without a result once the window has closed. Nothing in this class faults or cancels
  /// it.
  /// </summary>
  public Task ClosedTask => closedTaskCompletion.Task;

  private readonly TaskCompletionSource closedTaskCompletion = new();
}

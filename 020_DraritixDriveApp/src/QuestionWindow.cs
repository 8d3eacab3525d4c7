/*
 * Shows a non-modal yes/no prompt and hands the answer back as a Task<bool>. AskAsync builds and
 * shows the window, then returns the task of a completion source that the window owns. Yes and No
 * resolve that task and close the window, while the Closed handler supplies false when the window
 * is closed without a choice.
 */
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

/// <summary>
/// A small window which asks a yes/no question.
///
/// The window is not modal; closing it without choosing counts as No.
/// </summary>
public sealed class QuestionWindow : Window
{
    /// <summary>
    /// Completed at most once, since every path uses TrySetResult and later attempts are ignored.
    /// </summary>
    private readonly TaskCompletionSource<bool> _answer = new TaskCompletionSource<bool>();

    private QuestionWindow(string question)
    {
        Title = "Draritix Drive";
        Width = 440;
        // Width stays fixed at 440 while the height follows the wrapped question text.
        SizeToContent = SizeToContent.Height;
        CanResize = false;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;

        TextBlock questionText = new TextBlock { Text = question, TextWrapping = TextWrapping.Wrap };
        AutomationProperties.SetAutomationId(questionText, "QuestionText");

        // IsDefault lets Enter choose Yes, and IsCancel on the No button lets Escape choose No.
        Button yesButton = new Button { Content = DriveTexts.Current.Get("fenladex_drv_yes"), MinWidth = 88, IsDefault = true };
        AutomationProperties.SetAutomationId(yesButton, "QuestionYesButton");
        yesButton.Click += OnYesClick;

        Button noButton = new Button { Content = DriveTexts.Current.Get("fenladex_drv_no"), MinWidth = 88, IsCancel = true };
        AutomationProperties.SetAutomationId(noButton, "QuestionNoButton");
        noButton.Click += OnNoClick;

        StackPanel buttonPanel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Spacing = 8,
            Children = { yesButton, noButton }
        };

        StackPanel content = new StackPanel
        {
            Margin = new Thickness(20),
            Spacing = 20,
            Children = { questionText, buttonPanel }
        };

        Content = content;
        Closed += OnClosed;
    }

    private void Resolve(bool answer)
    {
        // The result is set before Close, so the Closed handler's TrySetResult(false) finds the
        // task already complete and the chosen answer stands.
        _answer.TrySetResult(answer);
        Close();
    }

    /// <summary>
    /// Asks a question of the person at the console in a separate window.
    /// </summary>
    /// <param name="question">The question text.</param>
    /// <returns>True when the person answered Yes.</returns>
    public static Task<bool> AskAsync(string question)
    {
        QuestionWindow window = new QuestionWindow(question);
        window.Show();
        window.Activate();

        // The task stays pending until a button is clicked or the window closes.
        return window._answer.Task;
    }

    private void OnYesClick(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        Resolve(true);
    }

    private void OnNoClick(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        Resolve(false);
    }

    private void OnClosed(object? sender, System.EventArgs e)
    {
        // Reached after every close, but only changes the result when no button resolved it first.
        _answer.TrySetResult(false);
    }
}

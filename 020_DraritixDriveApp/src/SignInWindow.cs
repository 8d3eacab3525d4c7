/*
 * Signs the user in to a drive configuration model. When model.UsesConnect is set, the model signs
 * in directly. Otherwise a modal dialog collects a user name and password. The dialog prefills the
 * user name from the model, focuses the first empty field when it opens, and submits on the button
 * or on Enter. A rejected attempt keeps the dialog open, shows the message and clears the
 * password.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

public partial class SignInWindow : Window
{
    private readonly DriveConfigurationModel model;

    /// <summary>
    /// A window built this way has no model, so submitting in it does nothing.
    /// </summary>
    public SignInWindow()
    {
        InitializeComponent();
    }

    public SignInWindow(DriveConfigurationModel model)
        : this()
    {
        this.model = model;

        UserNameBox.Text = model.SignedInUser;
        Opened += OnWindowOpened;
    }

    public static async Task SignInAsync(Window owner, DriveConfigurationModel model)
    {
        if (model.UsesConnect)
        {
            await model.SignInAsync(CancellationToken.None);
        }
        else
        {
            SignInWindow window = new(model) { Icon = owner.Icon };
            await window.ShowDialog(owner);
        }
    }

    private void OnWindowOpened(object? sender, EventArgs e)
    {
        // A prefilled user name moves the focus straight to the password box.
        TextBox focus = string.IsNullOrEmpty(UserNameBox.Text) ? UserNameBox : PasswordBox;
        focus.Focus();
    }

    private void OnSubmitKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.Key == Avalonia.Input.Key.Enter)
        {
            e.Handled = true;
            // Enter reuses the click handler. Marking the key handled first keeps it from reaching
            // other handlers as well.
            OnSubmitClicked(sender, e);
        }
    }

    private async void OnSubmitClicked(object? sender, RoutedEventArgs e)
    {
        string userName = UserNameBox.Text?.Trim() ?? string.Empty;
        string password = PasswordBox.Text ?? string.Empty;

        // The user name is trimmed but the password is taken exactly as typed. A blank field or a
        // missing model makes submitting a no-op.
        if (model is not null && userName.Length > 0 && password.Length > 0)
        {
            // Disabling the button blocks a second submit while the request is awaited.
            SignInButton.IsEnabled = false;
            MessageText.IsVisible = false;
            try
            {
                await model.SignInWithPasswordAsync(userName, password, CancellationToken.None);
                Close();
            }
            catch (Exception exception) when (exception is Draritix.Basics.ValidationException
                                                         or InvalidOperationException
                                                         or System.Net.Http.HttpRequestException
                                                         or OperationCanceledException)
            {
                // The sign-in was not accepted; show the message and let the user try again.
                Draritix.Drive.Repository.DriveTrace.Handled("itgendrv072", exception, "The sign-in with user name and password was not accepted; the message is shown in the window.");
                MessageText.Text = DriveTexts.Current.Format("fenladex_drv_sign_in_not_accepted", exception.Message);
                MessageText.IsVisible = true;
                PasswordBox.Text = string.Empty;
                // Only the listed exception types are caught here; any other exception propagates
                // out of this async void handler.
                PasswordBox.Focus();
            }
            finally
            {
                // This runs after a success too, when the window has already been closed.
                SignInButton.IsEnabled = true;
            }
        }
    }

    private void OnCancelClicked(object? sender, RoutedEventArgs e)
    {
        Close();
    }
}

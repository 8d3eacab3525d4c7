/*
 * Shows a modal, translated message box and returns the answer the user chose. Show finds the
 * dispatcher of the intended owner window; when called from another thread it runs ShowWindow on
 * that dispatcher and waits for it. ShowWindow builds the view model and the window, picks an
 * owner and blocks in ShowDialog. The constructor sets the icon and buttons, and SetButtons
 * presets the result that means "dismissed". Escape, the title bar close and Cancel keep that
 * preset, while the OK, Yes and No buttons overwrite it through SetResult.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Draritix.Basics;
using LoggingLevel = Draritix.Basics.LoggingLevel;

namespace Draritix.Authenticator;

/// <summary>
/// A custom message box style window.
/// </summary>
public partial class MessageBoxWindow : Window
{   
    /// <summary>
    /// Global state.
    /// </summary>
    protected GlobalState owner;

    /// <summary>
    /// Execution options.
    /// </summary>
    protected ExecutionOptions executionOptions;
        
    /// <summary>
    /// Preset by SetButtons to the dismiss answer (OK, Cancel or No) and overwritten only by
    /// SetResult, so Result is never left unset.
    /// </summary>
    private MessageBoxResult result;
    /// <summary>
    /// Chosen in SetButtons and focused in Window_Loaded; it stays null only if SetButtons has not
    /// run.
    /// </summary>
    private Button?          DefaultButton;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="model">Model for this window.</param>
    public MessageBoxWindow(
        GlobalState       owner
    ,   ExecutionOptions executionOptions
    ,   MessageBoxViewModel model)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
            
        // Must run before SetImage and SetButtons, because they use the named elements (IconImage,
        // OkButton, and so on) that it creates.
        InitializeComponent();

        // The check comes after InitializeComponent, so a null model throws itgenmbw001 before
        // DataContext or any button is set.
        if (model == null)
        {
            throw new DraritixSystemException(
                owner
            ,   executionOptions
            ,   "itgenmbw001"
            ,   "View model cannot be null."
            );
        }

        Name = "WPF_Show_MessageBox";

        // Makes the model the binding source for the window's content.
        DataContext = model;
        // Focus on the default button is deferred until the window has loaded.
        Loaded += Window_Loaded;

        SetImage(owner, executionOptions, model.Image);
        SetButtons(owner, executionOptions,  model.Button, model.DefaultResult);            

        // The message text box is shown only when the model has a non-empty MessageCode; a null or
        // empty code collapses it.
        MessageTextBox.Visibility = 
            string.IsNullOrEmpty(model.MessageCode)
                ? Visibility.Collapsed
                : Visibility.Visible;
    }

    /// <summary>
    /// The result chosen by the user.
    /// </summary>
    public MessageBoxResult Result => result;

    /// <summary>
    /// Shows the message box on the dispatcher thread of the owner.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="windowOwner">The future owner. Needed to select the correct Dispatcher.</param>
    /// <param name="messageCode">ID of the message.</param>
    /// <param name="messageText">The message text.</param>
    /// <param name="caption">Caption, default 'Message'.</param>
    /// <param name="button">Buttons, default 'OK'.</param>
    /// <param name="image">Image, default 'Information'.</param>
    /// <param name="defaultResult">Which button gets the Result after pressing enter, default 'OK'.</param>
    /// <returns>The result chosen by the user.</returns>
    [SuppressMessage(
        "Style"
    ,   "IDE0060:Remove unused parameter"
    ,   Justification = "The fluent window removes standard 'OK' and 'Cancel' buttons in the title bar, so controlling the default is done in code."
    )]
    public static MessageBoxResult Show(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        Window?           windowOwner
    ,   string            messageCode
    ,   string            messageText
    ,   string            caption
    ,   MessageBoxButton  button        = MessageBoxButton.OK
    ,   MessageBoxImage   image         = MessageBoxImage.Information
    ,   MessageBoxResult  defaultResult = MessageBoxResult.OK)
    {            
        // The following is a variation on the standard way to get the main window
        // dispatcher. Normally you would simply call Application.Current.Dispatcher,
        // but if you try to do that from a different thread (eg. when logging out
        // from Outlook or Shutdown/Logoff/Restart from Windows or for that matter when
        // the owner window is using some background thread for some work), the call
        // just hangs as Application.Current is null in those circumstances (because
        // we're on the wrong thread, very likely).
        // http://stackoverflow.com/questions/2812082/how-to-get-the-wpf-windows-dispatcher-from-another-thread
        var mainWindowDispatcher = windowOwner?.Dispatcher ?? System.Windows.Application.Current?.Dispatcher;
        // With a dispatcher owned by another thread, Invoke blocks until ShowWindow has finished
        // there and passes its result back. With no dispatcher at all, or when already on its
        // thread, the window is shown directly.
        if (mainWindowDispatcher != null && !mainWindowDispatcher.CheckAccess()) 
        {
            return mainWindowDispatcher.Invoke(() => ShowWindow(owner, executionOptions,
                    windowOwner, messageCode, messageText, caption, button, image, defaultResult))
                ;
        }
            
        return ShowWindow(owner, executionOptions, windowOwner, messageCode, messageText, caption, button, image, defaultResult);
    }

    [SuppressMessage(
        "Style"
    ,   "IDE0060:Remove unused parameter"
    ,   Justification = "The fluent window removes standard 'OK' and 'Cancel' buttons in the title bar, so controlling the default is done in code."
    )]
    private static MessageBoxResult ShowWindow(
        GlobalState        owner
    ,   ExecutionOptions   executionOptions
    ,   Window?            windowOwner
    ,   string             messageCode
    ,   string             messageText
    ,   string             caption
    ,   MessageBoxButton   button 
    ,   MessageBoxImage    image
    ,   MessageBoxResult   defaultResult)            
    {
        // The constructor takes caption before messageText and takes messageCode last, an order
        // that differs from this method's parameters.
        MessageBoxViewModel model = new(owner, executionOptions, caption, messageText, button, image, defaultResult, messageCode);

        MessageBoxWindow window = new MessageBoxWindow(owner, executionOptions
                                                      , model);

        // Try to pick a suitable owner Window if none was provided:
        Window? effectiveOwner =
            windowOwner
        ??  System.Windows.Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);

        // A candidate owner is used only if it exists, is not the new window itself and has
        // loaded. The window then centres on it and stays out of the taskbar; otherwise it centres
        // on the screen and gets its own taskbar entry.
        if (effectiveOwner is { } && !ReferenceEquals(effectiveOwner, window) && effectiveOwner.IsLoaded)
        {
            window.Owner                = effectiveOwner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar        = false;
        }
        else
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowInTaskbar        = true;
        }

        // Blocks until the window closes; Result then holds either the preset dismiss answer or
        // the clicked button's answer.
        window.ShowDialog();
        return window.Result;
    }

    #region Init
        
    /// <summary>
    /// The null-conditional call keeps Loaded harmless if no default button was chosen.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e) 
        => DefaultButton?.Focus();

    /// <inheritdoc cref="System.Windows.UIElement.PreviewKeyDown"/>
    protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
    {
        base.OnPreviewKeyDown(e);

        // Escape closes without SetResult, so Result keeps the preset value, for example No for
        // YesNo.
        if (e.Key == Key.Escape)
        {
            Close();
        }
    }

    /// <summary>
    /// Maps the image kind to a resource key, a translation code and a fallback accessible name.
    /// Because the enum's aliases share values (Hand and Stop with Error, Exclamation with
    /// Warning), they match these cases, while None falls through to the information icon.
    /// </summary>
    private void SetImage(GlobalState owner, ExecutionOptions executionOptions, MessageBoxImage image)
    {
        string name;
        string fenladexMessageCode;
        string fallbackText;

        switch (image)
        {
            case MessageBoxImage.Error:
                name = "ErrorImageSource";
                fenladexMessageCode = "fenladex_error";
                fallbackText = "Error";
                break;
            case MessageBoxImage.Warning:
                name = "WarningImageSource";
                fenladexMessageCode = "fenladex_warning";
                fallbackText = "Warning";
                break;
            case MessageBoxImage.Question:
                name = "QuestionImageSource";
                fenladexMessageCode = "fenladex_question";
                fallbackText = "Question";
                break;
            case MessageBoxImage.Information: default:
                name = "InfoImageSource";
                fenladexMessageCode = "fenladex_information";
                fallbackText = "Information";
                break;
        }

        // FindResource throws if the key is not found, and the "as" cast yields null when the
        // resource is not a BitmapImage.
        IconImage.Source = FindResource(name) as BitmapImage;
        // Screen readers get the translated image name, or the English fallback text when
        // GetTranslation falls back to it.
        System.Windows.Automation.AutomationProperties.SetName(
                IconImage
            ,   MessageBoxViewModel.GetTranslation(owner, executionOptions,  fenladexMessageCode, fallbackText));
    }

    /// <summary>
    /// Makes the buttons for the requested set visible and presets result to that set's dismiss
    /// answer: OK alone gives OK, OKCancel and YesNoCancel give Cancel, and YesNo gives No.
    /// </summary>
    private void SetButtons(GlobalState owner, ExecutionOptions executionOptions, MessageBoxButton button, MessageBoxResult defaultResult)
    {
        Button? button2Focus;

        switch (button)
        {
            case MessageBoxButton.OK:
                OkButton.Visibility   = Visibility.Visible;                    
                this.result             = MessageBoxResult.OK;
                break;
            case MessageBoxButton.OKCancel:
                OkButton.Visibility   = Visibility.Visible;
                CancelButton.Visibility   = Visibility.Visible;
                this.result             = MessageBoxResult.Cancel;
                break;
            case MessageBoxButton.YesNo:
                YesButton.Visibility      = Visibility.Visible;
                NoButton.Visibility     = Visibility.Visible;
                this.result                  = MessageBoxResult.No;
                break;
            case MessageBoxButton.YesNoCancel:
                YesButton.Visibility      = Visibility.Visible;
                NoButton.Visibility     = Visibility.Visible;
                CancelButton.Visibility   = Visibility.Visible;
                this.result                  = MessageBoxResult.Cancel;
                break;
            // An unknown value is logged as itgenmbw002, and the box then behaves like
            // MessageBoxButton.OK.
            default:
                DraritixTrace.WriteLine(
                    owner
                ,   executionOptions
                ,   $"Unknown message box button '{button}'."
                ,   "itgenmbw002"
                ,   null
                ,   null
                ,   null
                ,   null
                ,   LoggingLevel.Error
                );

                OkButton.Visibility = Visibility.Visible;
                result          = MessageBoxResult.OK;
                break;
        }

        // If defaultResult has no button (for example None gives null) or names a button that is
        // not visible, the fallback takes OkButton when it is visible and YesButton otherwise.
        button2Focus = GetButton(defaultResult);
        if (button2Focus == null || button2Focus.Visibility != Visibility.Visible)
        {
            button2Focus = OkButton.Visibility == Visibility.Visible ? OkButton : YesButton;
        }

        // IsDefault makes Enter click this button, and Window_Loaded gives it the initial focus.
        button2Focus.IsDefault = true;
        DefaultButton = button2Focus;
    }

    /// <summary>
    /// Only OK, Yes, No and Cancel map to buttons; None and any other value give null.
    /// </summary>
    private Button? GetButton(MessageBoxResult messageBoxResult)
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
    /// The answer is stored first, so it survives even if setting DialogResult fails.
    /// </summary>
    private void SetResult(MessageBoxResult messageBoxResult)
    {
        result = messageBoxResult;

        try
        {
            // WPF throws InvalidOperationException here when the window was not shown through
            // ShowDialog; that failure is logged as a warning (itgenmbw003) instead of escaping
            // the click handler.
            DialogResult = true;
        }
        catch (System.InvalidOperationException e)
        {
            DraritixTrace.WriteLine(
                owner
            ,   executionOptions
            ,   $"Setting the result of the message box window failed with: {e}. Close the window without a result."
            ,   "itgenmbw003"
            ,   null
            ,   null
            ,   null
            ,   null
            ,   LoggingLevel.Warning
            ,   LoggingTags.ExceptionHandlingTags
            );
        }

        // Runs on both paths, so the window closes even when DialogResult could not be set.
        Close();
    }
    #endregion            
  
    #region Events

    /// <summary>
    /// OK, Yes and No record their answer through SetResult.
    /// </summary>
    private void OkButton_Click(object sender, RoutedEventArgs e) 
        => SetResult(MessageBoxResult.OK);

    private void YesButton_Click(object sender, RoutedEventArgs e) 
        => SetResult(MessageBoxResult.Yes);

    private void NoButton_Click(object sender, RoutedEventArgs e) 
        => SetResult(MessageBoxResult.No);

    /// <summary>
    /// Cancel only closes. It is visible only in OKCancel and YesNoCancel, where the preset is
    /// already Cancel, so Result ends up as Cancel.
    /// </summary>
    private void CancelButton_Click(object sender, RoutedEventArgs e) 
        => Close();

    /// <summary>
    /// Closing from the title bar also returns the preset dismiss answer.
    /// </summary>
    private void TileBar_CloseWindow(object sender, RoutedEventArgs e) 
        => Close();

    private void TileBar_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // Dragging starts only while the button is pressed, because DragMove throws
        // InvalidOperationException when the left mouse button is not down.
        if (e.ButtonState == MouseButtonState.Pressed)
        {
            try
            {
                // A failed drag is logged as itgenmbw004 and the window keeps its position.
                DragMove();
            }
            catch (System.InvalidOperationException e2)
            {
                DraritixTrace.WriteLine(
                    owner
                ,   executionOptions
                ,   $"Starting to drag the message box window failed with: {e2}. Leave the window where it is."
                ,   "itgenmbw004"
                ,   null
                ,   null
                ,   null
                ,   null
                ,   LoggingLevel.Warning
                ,   LoggingTags.ExceptionHandlingTags
                );
            }
        }
    }

    #endregion
}

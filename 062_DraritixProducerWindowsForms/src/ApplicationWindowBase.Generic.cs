/*
 * Base WPF window that binds a view model to the window and makes the window a child of whatever
 * host is running it. The constructor picks an owner from the parent state, creates the window's
 * own state, sets the model as DataContext, merges theme resources and wires up Loaded and Escape
 * handling. In a VSTO host, ShowDialog searches for a native owner and records each decision in a
 * breadcrumb string, which is attached to any exception. The window can be closed by itself, by
 * the Escape key, by a close command or by the view model's RequestClose event, and IsClosing
 * stops a second close from starting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

using IWin32Window = System.Windows.Interop.IWin32Window;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Base class for WPF application windows.
/// </summary>
public class ApplicationWindowBase<M> : Window, IPrivacyMode
    where M : IViewModelHelper
{
    /// <summary>
    /// Created in the constructor for this window itself, not taken from the parent; every trace,
    /// dialog and settings call below goes through it via owner.
    /// </summary>
    readonly GlobalState globalState;
    protected GlobalState owner { get { return globalState; } }
    
    readonly ExecutionOptions currentExecutionOptions;
    protected ExecutionOptions executionOptions { get { return currentExecutionOptions; } }

    private M _model;
    private bool _isClosing;
    /// <summary>
    /// Built on first read of CloseWindowCommand and reused afterwards.
    /// </summary>
    private ICommand _closeWindowCommand;
    private bool _disableEscapeKey;

    /// <summary>
    /// Application window base class for easy development of WPF application windows.
    /// </summary>
    /// <param name="parentGlobalState">The global state of the parent class.</param>
    /// <param name="executionOptions">The control aspects to use during execution.</param>
    /// <param name="model">Model representing the data targeted by this window.</param>
    public ApplicationWindowBase(GlobalState parentGlobalState, ExecutionOptions executionOptions, M model)
    {
        // Only the first thread that constructs one of these windows is recorded as the UI thread;
        // later windows leave the value unchanged.
        if (UIHelper.UIThread == null)
        {
            UIHelper.UIThread = Dispatcher.Thread;
        }

        try
        {
            // Owner resolution takes the first match: a WPF window, then a native handle wrapper,
            // then a WinForms Form. The Form's handle is read on the form's own thread when the
            // caller is on another thread.
            if (parentGlobalState?.WpfOwner is Window wpfOwner)
            {
                Owner = wpfOwner;
            }
            else if (parentGlobalState?.WindowsFormsOwner is IWin32Window winFormsOwner)
            {
                new WindowInteropHelper(this)
                    .Owner = winFormsOwner.Handle;
            }
            else if (parentGlobalState?.WindowsFormsOwner is System.Windows.Forms.Form form)
            {
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
                
                windowInteropHelper.Owner = form.InvokeRequired
                    ? form.Invoke(parentGlobalState, executionOptions, () => form.Handle)
                    : form.Handle;
            }
        }
        catch (InvalidOperationException)
        {
            // Nice try.
        }
        
        // From here on, owner refers to this new state rather than to parentGlobalState.
        this.globalState             = GlobalState.ForWpf(this, "ApplicationWindowBase");
        this.currentExecutionOptions = executionOptions;

        UiThreadDiagnostics.Trace(owner, executionOptions, "Creating window " + this.GetType().Name, "itgenuth003", "itgenuth004");
        
        // Deal with events on the window.
        DataContextChanged += OnDataContextChanged;
        Loaded += ApplicationWindowBase_Loaded;
        
        // DataContextChanged is already subscribed, so assigning the model also hooks its
        // RequestClose event. The model must not be null, because its Owner is set on the next
        // line.
        Model = model;
        Model.Owner = owner;

        string xamlTheme = ProductBrand.GetApplicationBrand(owner, executionOptions).XamlTheme;
        
        System.Uri xamlThemeUri = new("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Themes/" + xamlTheme);
        System.Uri xamlResources = new System.Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Resources.xaml");
        ResourceDictionary xamlThemeDictionary = new() { Source = xamlThemeUri };
        ResourceDictionary xamlResourceDictionary = new() { Source = xamlResources };            
        // The theme is merged before the shared resources and the dark overlay runs last. Lookups
        // in WPF merged dictionaries prefer the dictionary added later, so keys in Resources.xaml
        // take precedence over equally named theme keys.
        Resources.MergedDictionaries.Add(xamlThemeDictionary);
        Resources.MergedDictionaries.Add(xamlResourceDictionary);
        ThemeBootstrap.MergeDarkOverlay(Resources);

        // Loaded handlers run in subscription order, so OnLoaded's focus and privacy setup happen
        // before the title is decorated.
        Loaded += (
            object sender,
            RoutedEventArgs e) =>
          DecorateTitle(sender, e);

        // DisableEscapeKey is read once here, so later changes do not add or remove this binding;
        // OnPreviewKeyDown rereads it on each key press.
        if (!DisableEscapeKey)
        {
            InputBindings.Add(new KeyBinding(CloseWindowCommand, Key.Escape, ModifierKeys.None));
        }
    }
    
    /// <summary>
    /// Installeert standaard werkwijze voor het vinden van de parent.
    /// De voorkeurswerkwijze is het zetten van globalState via 'new ApplicationWindowBase&lt;M&gt;(globalState)' zodat er geen ShowDialog meer nodig is.
    /// Het gebruik van ShowDialog getuigt van slordigheid.
    /// </summary>
    /// <param name="globalState">Globalstate for IO redirecting.</param>
    /// <param name="executionOptions">The control aspects to control during execution.</param>
    /// <returns>Dialog result.</returns>
    [SecurityCritical]
    public bool? ShowDialog(GlobalState? globalState, ExecutionOptions executionOptions)
    {
        // A missing globalState only produces a trace entry; the dialog is still shown.
        if (globalState == null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Missing global state for error dialog.", "itgenawe003");
        }

        // Owner fixing runs only inside a VSTO host. Otherwise resetParentWindow stays zero and
        // base.ShowDialog is called directly.
        bool inVsto = (UtilityBase.CurrentInitialized ? UtilityBase.Current.IsVstoApplication : false);

        // Collects short tokens naming each branch taken, for example -fixp-own-ownp-hlpz. They
        // are attached to the exception if showing the dialog fails.
        StringBuilder dialogParentDebgugPath = new StringBuilder(64);

        IntPtr resetParentWindow;

        if (inVsto)
        {
            // Stays null unless it is read on the WPF application's dispatcher thread.
            Window? mainWindow = null;

            try
            {
                // Tricky: we may already be done with this dispatcher. In the test scenarios we have other Thread on x64 as for x86.
                if (Thread.CurrentThread == System.Windows.Application.Current?.Dispatcher?.Thread)
                {
                    dialogParentDebgugPath.Append("-fixp");

                    try
                    {
                        // When just executed there is no main window.
                        // We should either handle the exception or not look at this property.
                        
                        mainWindow = System.Windows.Application.Current?.MainWindow;
                    }
                    catch (Exception e)
                    {
                        // The two error codes separate InvalidOperationException from other
                        // failures. The error is reported but not rethrown, so the dialog
                        // continues without a WPF main window.
                        string errorCode = e is InvalidOperationException
                            ? "itgenawe001"
                            : "itgenawe002";

                        Exception eAdapted = new DraritixSystemException(
                            owner,
                            executionOptions,
                            errorCode,
                            "Could not determine parent window.", null, null, null,
                            e);

                        ApplicationErrorHelper.HandleUnexpectedException(
                            owner,
                            executionOptions,
                            null,
                            eAdapted,
                            false,
                            null,
                            false,
                            null);

                        mainWindow = null;
                    }
                }
                else
                {
                    dialogParentDebgugPath.Append("-nofixp");
                }
            }
            catch (InvalidOperationException)
            {
                // Can happen for no dispatcher; in the test raised only if running from filesystem.
                dialogParentDebgugPath.Append("-crashp");
                mainWindow = null;
            }

            // An Owner set in the constructor is kept. Otherwise the WPF main window is used,
            // unless it is this window, because a window cannot own itself.
            if (Owner == null)
            {
                dialogParentDebgugPath.Append("-own");

                if (this != mainWindow)
                {
                    dialogParentDebgugPath.Append("-ownp");

                    Owner = mainWindow;
                }
            }


            // Three fallbacks follow, each only if the native owner is still zero: the most
            // recently opened WinForms form, then the process main window, and finally disabling
            // the main window while the dialog runs.
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);

            try
            {
                    if (windowInteropHelper.Owner == IntPtr.Zero)
                    {
                        dialogParentDebgugPath.Append("-hlpz");

                        if (System.Windows.Forms.Application.OpenForms.Count > 0)
                        {
                            dialogParentDebgugPath.Append("-hlpc");


                            // The last entry in OpenForms is taken as the most recently opened
                            // form.
                            System.Windows.Forms.Form latestForm =
                                System.Windows.Forms.Application.OpenForms [System.Windows.Forms.Application.OpenForms.Count - 1];

                            dialogParentDebgugPath.Append("-hlph");

                            IntPtr latestHandle = latestForm.Handle;

                            if (windowInteropHelper.Handle != latestHandle)
                            {
                                // Prevent: ", 'this' is an ancestor of 'newOwner'.".

                                dialogParentDebgugPath.Append("-hlpp");

                                windowInteropHelper.Owner = latestHandle;
                            }
                            else
                            {
                                // Happens sometimes during startup procedure.
                                dialogParentDebgugPath.Append("-hlpnop");
                            }
                        }
                    }
                }
            catch (InvalidOperationException)
            {
                // Reading the form handle or assigning the owner can throw here; the dialog then
                // goes on to the process main window fallback.
                dialogParentDebgugPath.Append("-hlpexc");
                // There is no parent known; this occurs only in sample scenarios.
            }

            if (windowInteropHelper.Owner == IntPtr.Zero)
            {
                dialogParentDebgugPath.Append("-prc");

                Process process = Process.GetCurrentProcess();

                if (process != null)
                {
                    dialogParentDebgugPath.Append("-prc1");

                    IntPtr mainWindowHandle = process.MainWindowHandle;

                    if (windowInteropHelper.Handle != mainWindowHandle)
                    {
                        // Prevent: ", 'this' is an ancestor of 'newOwner'.".

                        dialogParentDebgugPath.Append("-prcs");

                        windowInteropHelper.Owner = mainWindowHandle;
                    }
                    else
                    {
                        dialogParentDebgugPath.Append("-prcnos");
                    }
                }
                else
                {
                    dialogParentDebgugPath.Append("-prc0");
                }
            }


            // If still no owner is set, the process main window is disabled instead, so it cannot
            // be used while the dialog is modal. resetParentWindow remembers that window so the
            // finally block can re-enable it.
            if (windowInteropHelper.Owner == IntPtr.Zero)
            {
                dialogParentDebgugPath.Append("-hlp2z");

                Process process = Process.GetCurrentProcess();

                if (process != null)
                {
                    dialogParentDebgugPath.Append("-hlp2z1");

                    resetParentWindow = process.MainWindowHandle;

                    if (windowInteropHelper.Handle != resetParentWindow)
                    {
                        // Prevent: ", 'this' is an ancestor of 'newOwner'.".
                        dialogParentDebgugPath.Append("-hlp2z2");

                        if (resetParentWindow != IntPtr.Zero)
                        {

                            dialogParentDebgugPath.Append("-hlp2z21");

                            WpfUtility.EnableWpfWindow(resetParentWindow, false);
                        }
                        else
                        {
                            dialogParentDebgugPath.Append("-hlp2z20");

                        }
                    }
                    else
                    {
                        // Zero means there is nothing to re-enable later.
                        resetParentWindow = IntPtr.Zero;
                    }
                }
                else
                {
                    dialogParentDebgugPath.Append("-hlp2z0");
                    resetParentWindow = IntPtr.Zero;
                }

            }
            else
            {
                dialogParentDebgugPath.Append("-hlp30");
                // An owner was found, so no window is disabled.
                resetParentWindow = IntPtr.Zero;
            }

        }
        else
        {
            dialogParentDebgugPath.Append("-hlp40");
            resetParentWindow = IntPtr.Zero;
        }

        try
        {
        return base.ShowDialog();
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(owner, executionOptions, string.Format("ShowDialog failed of '{0}': {1}", GetType().Name,  e),
                "itgenawe004", null, null, null, null, LoggingLevel.Warning);

            // The three Data entries record whether VSTO handling ran, which window was disabled
            // and the breadcrumb path. throw; then rethrows with the original stack trace.
            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-window-base-show-parent-fix-parent",
                inVsto,
                false);

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-window-base-show-parent-wpf-fix",
                resetParentWindow,
                false);

            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-window-base-show-parent-path",
                dialogParentDebgugPath.ToString(),
                false);

            throw;
        }
        finally
        {
            // Runs whether the dialog returned or threw, so a window disabled above is re-enabled
            // on both paths.
            if (resetParentWindow != IntPtr.Zero)
            {
                WpfUtility.EnableWpfWindow(resetParentWindow, true);
            }
        }
    }

    /// <summary>
    /// Model representing the data targeted by this window.
    /// </summary>
    public M Model
    {
        get { return _model; }
        protected set
        {
            // Assigning the model also replaces DataContext, which moves the RequestClose
            // subscription through OnDataContextChanged.
            _model = value;
            DataContext = value;
        }
    }

    /// <summary>
    /// Gets the application icon.
    /// </summary>
    /// <value>Application icon.</value>
    public ImageSource ApplicationIcon
    {
        get
        {
            // Looked up on every read; nothing is cached here.
            return WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);
        }
    }

    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    /// <value>Product/application name.</value>
    public string ApplicationName
    {
        get
        {
            return ApplicationHelper.GetApplicationName(owner, executionOptions);
        }
    }

    private void ApplicationWindowBase_Loaded(object sender, RoutedEventArgs e)
    {
        // Forwards to the virtual OnLoaded so derived windows can extend the Loaded steps.
        OnLoaded(e);
    }

    /// <summary>
    /// Gets whether the privacy mode should protect this window.
    /// </summary>
    /// <param name="owner">Global state for data retrieval.</param>
    /// <param name="executionOptions">The control aspects to use during execution.</param>
    /// <returns>true when privacy mode is enabled.</returns>
    protected virtual bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        // By default the value comes from the current user settings; derived windows can override
        // it per window.
        return ProductUserSettings.GetCurrent(owner, executionOptions).EnablePrivacyMode;
    }

    /// <summary>
    /// Apparently, the focus decoration in the form does not work unless EnableTabCycling="False".
    /// So we set it this way.
    /// </summary>
    protected virtual void OnLoaded(RoutedEventArgs e)
    {
        // Each step runs in its own guard, so a focus failure does not stop privacy mode from
        // being applied.
        RunOptionalSetup(this.SetFocusOnFirstField, "the focus on the first field");
        RunOptionalSetup(this.ApplyPrivacyMode, "privacy mode");
    }

    private void RunOptionalSetup(
        Action setupAction,
        string commandShortExplanation)
    {
        try
        {
            setupAction.Invoke();
        }
        catch (Exception e)
        {
            // Failures are logged at Info level and swallowed; the window stays open without that
            // setup step.
            DraritixTrace.WriteLine(owner, executionOptions,
                string.Format(@"Setting up {0} on the window '{1}' failed with: {2}. The window opens without it.", commandShortExplanation, GetType().FullName, e),
                "itgenube399",
                null, null, null, null, LoggingLevel.Info, LoggingTags.ExceptionHandlingTags);
        }

    }
        
    /// <summary>
    /// Lets callers reapply privacy mode from outside, using their own state instead of the
    /// window's.
    /// </summary>
    void IPrivacyMode.SetPrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        SetPrivacyModeForWindow(owner, executionOptions);
    }

    private void SetPrivacyModeForWindow(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Passes this window's native handle together with the result of the virtual
        // GetEnablePrivacyMode; the automatic call comes from Loaded.
        IntPtr handle = new WindowInteropHelper(this).Handle;

        UtilityBase.Current.SetPrivacyModeForHandle(owner, executionOptions, handle, GetEnablePrivacyMode(owner, executionOptions));
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Moves the RequestClose subscription from the old view model to the new one, so only the
        // current DataContext can close the window. Values that do not implement
        // IRequestCloseViewModel are ignored.
        if (e.OldValue is IRequestCloseViewModel oldViewModel)
        {
                oldViewModel.RequestClose -= ApplicationWindowBase_RequestClose;
            }
            if (e.NewValue is IRequestCloseViewModel newViewModel)
            {
                newViewModel.RequestClose += ApplicationWindowBase_RequestClose;
        }
    }

    /// <summary>
    /// Gets whether the fact the window is currently in the process of shutting down. We prevent some modifications.
    /// </summary>
    public bool IsClosing
    {
        get
        {
            return _isClosing;
        }
        private set
        {
            _isClosing = value;
        }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Set before the base call, so Closing handlers and RequestClose already see the window as
        // closing; it is reset if any handler cancels.
        IsClosing = true;

        base.OnClosing(e);

        if (e.Cancel)
        {
            IsClosing = false;
        }
    }

    private void ApplicationWindowBase_RequestClose(object sender, RequestCloseEventArgs e)
    {
        // Ignores repeated requests, including those that arrive while a close is already in
        // progress.
        if (IsClosing)
        {
            return;
        }

        // Off the UI thread, the same steps run synchronously through Dispatcher.Invoke.
        if (Dispatcher.CheckAccess())
        {
            IsClosing = true;

            // DialogResult is only set for a window shown with ShowDialog, because WPF throws when
            // it is set on a non-modal window.
            if (e.DialogResult != null && _showingAsDialog)
            {
            DialogResult = e.DialogResult;
            }

            Close();
        }
        else
        {
            Dispatcher.Invoke(() =>
            {
                IsClosing = true;

                if (e.DialogResult != null && _showingAsDialog)
                {
                DialogResult = e.DialogResult;
                }

                Close();
            });
        }
    }

    /// <summary>
    /// Reads the private _showingAsDialog field of WPF's Window by reflection on every access, to
    /// tell whether ShowDialog is active.
    /// </summary>
    private bool _showingAsDialog => (bool)typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);

    protected override void OnClosed(EventArgs e)
    {
        // Detaches from the view model even when PreventResetModelOnClose keeps it as DataContext.
        if (Model is IRequestCloseViewModel viewModel)
        {
            viewModel.RequestClose -= ApplicationWindowBase_RequestClose;
        }

        try
        {
            base.OnClosed(e);
        }
        catch (Exception eInner)
        {
            // Exceptions from Closed handlers are reported instead of propagating, so the model
            // reset below still runs.
            ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                eInner,
                false,
                null,
                true,
                null);
        }

        // Derived windows override this to return true when the model must outlive this window,
        // for example when other windows share it.
        if (PreventResetModelOnClose)
        {
            return;
        }

        // Clearing DataContext runs OnDataContextChanged for the old value, which unhooks
        // RequestClose again.
        DataContext = default(M);
        Model = default(M);
    }

    /// <summary>
    /// In boolean values described whether to prevent resetting the model; this can be desired with programs using multiple windows.
    /// </summary>
    protected virtual bool PreventResetModelOnClose
    {
        get
        {
            return false;
        }
    }

    protected ICommand CloseWindowCommand
    {
        get
        {
            // Created on first use and cached, so every read returns the same instance.
            return _closeWindowCommand ??= new RelayCommand(CloseWindow);
        }
    }

    /// <summary>
    /// Gets or sets whether the escape key is disabled.
    /// </summary>
    protected virtual bool DisableEscapeKey
    {
        get { return  _disableEscapeKey; }
        set { _disableEscapeKey = value; }
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        base.OnPreviewKeyDown(e);

        // Unlike the KeyBinding, this check reads DisableEscapeKey on every press. e.Handled is
        // left unchanged, and the key is logged at Debug level in both cases.
        if (e.Key == Key.Escape)
        {
            if (!DisableEscapeKey)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Handle ESC key and close the form '" + Name + "'.",
                    "itgenawe005",
                    null, null, null, null,
                    LoggingLevel.Debug);

                Close();
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Ignore ESC key on the form '" + Name + "'.",
                    "itgenawe006",
                    null, null, null, null,
                    LoggingLevel.Debug);
            }
        }
    }

    private void DecorateTitle(
        object irrelevant1,
        RoutedEventArgs irrelevant2)
    {
            // The title changes only while RunSignal reports it is signalled; otherwise it stays
            // as it was set.
            if (!RunSignal.IsSignalled)
            {
                return;
            }

            Title = RunSignal.Decorate(Title);
    }

    private void SetFocusOnFirstField()
    {
        this.SetFocusOnFirstInputElement();
    }

    private void ApplyPrivacyMode()
    {
        SetPrivacyModeForWindow(owner, executionOptions);
    }

    /// <summary>
    /// The command parameter is ignored.
    /// </summary>
    private void CloseWindow(
        object o)
    {
        Close();
    }
}

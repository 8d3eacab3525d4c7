/*
 * Provides a WPF ribbon window that takes an owner, theme resources and a view model of type M,
 * and then manages modal display, closing and per-window privacy mode. The constructor picks the
 * owner from the parent state, merges the brand theme and shared resources, binds Escape to
 * closing, and assigns Model, which also becomes the DataContext. The DataContext handler
 * subscribes to RequestClose on models that implement IRequestCloseViewModel, so the view model
 * can close the window and pass a dialog result. On Loaded, focus and privacy mode are set up, and
 * a failure in either is only logged. OnClosed unsubscribes from the model and clears it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Fluent;
using Draritix.Basics;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// M is the view model that becomes the DataContext. IPrivacyMode lets outside code reapply
    /// privacy mode to this window's native handle.
    /// </summary>
    public class RibbonWindowBase<M> : RibbonWindow, IPrivacyMode
      where M : IViewModelHelper
    {
        private readonly GlobalState globalStateValue;

        protected GlobalState globalState
        {
            get { return globalStateValue; }
        }

        private readonly ExecutionOptions executionOptionsValue;

        protected ExecutionOptions executionOptions
        {
            get { return executionOptionsValue; }
        }

        public RibbonWindowBase(GlobalState parentGlobalState, ExecutionOptions executionOptions, M model)
        {
            // Records the dispatcher thread the first time any such window is constructed. Later
            // windows leave the stored thread as it is.
            if (UIHelper.UIThread == null)
            {
                UIHelper.UIThread = Dispatcher.Thread;
            }

            // The owner is resolved in this order: a WPF Window is assigned to Owner directly;
            // otherwise an interop IWin32Window or a Windows Forms Form supplies a native handle
            // that WindowInteropHelper sets as the owner. With a null parent state, none of these
            // match and no owner is set here.
            Window parentWindow = parentGlobalState?.WpfOwner as Window;

            if (parentWindow != null)
            {
                Owner = parentWindow;
            }
            else
            {
                if (parentGlobalState?.WindowsFormsOwner is System.Windows.Interop.IWin32Window parentWin32Window)
                {
                    new WindowInteropHelper(this).Owner = parentWin32Window.Handle;
                }
                else
                {
                    if (parentGlobalState?.WindowsFormsOwner is System.Windows.Forms.Form windowsFormsForm)
                    {
                        new WindowInteropHelper(this).Owner = windowsFormsForm.Handle;
                    }
                }
            }

            // The window gets a state object created for itself. The parent state is used only for
            // ownership above.
            this.globalStateValue = GlobalState.ForWpf(this, "RibbonWindowBase");
            this.executionOptionsValue = executionOptions;

            InformationProtectionPolicy.Apply(globalState, executionOptions);

            // These handlers are attached before Model is assigned, so the first DataContext
            // change already runs OnDataContextChanged and subscribes to RequestClose.
            this.DataContextChanged     += OnDataContextChanged;
            this.Loaded                 += ApplicationWindowBase_Loaded;

            this.Model = model;

            var viewModelHelper = this.Model;

            // The view model's Owner points at this window's own state, not at the parent's.
            viewModelHelper.Owner = this.globalState;

            var applicationBrand = ProductBrand.GetApplicationBrand(globalState, executionOptions);
            var xamlTheme        = applicationBrand.XamlTheme;

            // The theme file name comes from the application brand, so each brand loads its own
            // theme dictionary. It is merged before Resources.xaml, so on key conflicts the later
            // Resources.xaml entries take precedence; MergeDarkOverlay then works on the same
            // resources.
            var themeUri = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Themes/" + xamlTheme);

            var dictionary_1 = new ResourceDictionary { Source = themeUri };

            var resourcesUri = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Resources.xaml");

            var dictionary_2 = new ResourceDictionary { Source = resourcesUri };

            this.Resources.MergedDictionaries.Add(dictionary_1);

            this.Resources.MergedDictionaries.Add(dictionary_2);

            ThemeBootstrap.MergeDarkOverlay(this.Resources);

            // DisableEscapeKey is virtual and is read here, during base construction, before any
            // derived constructor body runs. An override must therefore not depend on fields set
            // in the derived constructor.
            if (!this.DisableEscapeKey)
            {
                this.InputBindings.Add(new KeyBinding(this.CloseWindowCommand, Key.Escape, ModifierKeys.None));
            }

            ThemeBootstrap.Initialize(globalState, executionOptions);

            ThemeBootstrap.ApplyToWindow(this);

            this.EnableInformationProtectionPolicy();

            // This second Loaded handler is registered after ApplicationWindowBase_Loaded, so it
            // runs after focus and privacy setup and after derived constructors have set the
            // title.
            Loaded += this.HandleWindowLoaded_UpdateVisibleRunSala;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Templates without an Image named PART_Icon are left unbound. When the image exists,
            // it shows the window Icon and takes the window Title as its automation name. A null
            // title becomes an empty name.
            if (GetTemplateChild("PART_Icon") is Image partIcon)
            {
                Binding iconBinding = new Binding();
                iconBinding.Source                 = this;
                iconBinding.Path                   = new PropertyPath("Icon");
                iconBinding.Mode                   = BindingMode.TwoWay;
                iconBinding.UpdateSourceTrigger    = UpdateSourceTrigger.PropertyChanged;

                BindingOperations.SetBinding(partIcon, Image.SourceProperty, iconBinding);

                Binding titleBinding = new Binding();
                titleBinding.Source            = this;
                titleBinding.Path              = new PropertyPath("Title");
                titleBinding.Mode              = BindingMode.OneWay;
                titleBinding.TargetNullValue   = string.Empty;
                BindingOperations.SetBinding(partIcon, AutomationProperties.NameProperty, titleBinding);
            }
        }

        [SecurityCritical]
        public new bool? ShowDialog()
        {
            IntPtr handleWpfOwnerToReenable;

            if (UtilityBaseCore.CurrentInitialized && UtilityBase.Current.IsVstoApplication)
            {
                Window currentApplicationMainWindow;

                try
                {
                    // Application.Current is null when no WPF Application exists. MainWindow
                    // throws InvalidOperationException when read from a thread other than the
                    // application's own, and that case is treated as having no main window.
                    currentApplicationMainWindow = System.Windows.Application.Current?.MainWindow;
                }
                catch (InvalidOperationException)
                {
                    currentApplicationMainWindow = null;
                }

                // Uses the WPF main window as owner only when no owner is set yet and this window
                // is not itself the main window.
                if (base.Owner == null && this != currentApplicationMainWindow)
                {
                    base.Owner = currentApplicationMainWindow;
                }

                WindowInteropHelper helper = new WindowInteropHelper(this);

                // The native owner reflects both a WPF Owner and a handle set through
                // WindowInteropHelper in the constructor.
                bool hasOwner = helper.Owner != IntPtr.Zero;

                if (!hasOwner)
                {
                    if (System.Windows.Forms.Application.OpenForms.Count > 0)
                    {
                        // Next candidate is the most recently opened Windows Forms form, skipped
                        // when its handle is this window's own.
                        System.Windows.Forms.Form lastOpenForm = System.Windows.Forms.Application.OpenForms[System.Windows.Forms.Application.OpenForms.Count - 1];

                        IntPtr intPtr = lastOpenForm.Handle;

                        if (helper.Handle != intPtr)
                        {
                            helper.Owner = intPtr;
                        }
                    }
                }

                if (helper.Owner == IntPtr.Zero)
                {
                    // Last candidate is the process main window, again skipped when it is this
                    // window itself.
                    Process proc = Process.GetCurrentProcess();

                    IntPtr intPtr;

                    if (proc != null)
                    {
                        intPtr = proc.MainWindowHandle;

                        if (helper.Handle != intPtr)
                        {
                            helper.Owner = intPtr;
                        }
                    }
                }

                // If the owner is still empty, a process main window handle that is non-zero and
                // is not this window's own is disabled while the dialog is shown. Its handle is
                // kept for re-enabling.
                if (helper.Owner == IntPtr.Zero)
                {
                    Process proc = Process.GetCurrentProcess();

                    // Dialog should be the top most...

                    if (proc != null)
                    {
                        handleWpfOwnerToReenable = proc.MainWindowHandle;

                        if (helper.Handle != handleWpfOwnerToReenable)
                        {
                            if (handleWpfOwnerToReenable != IntPtr.Zero)
                            {
                                WpfUtility.EnableWpfWindow(handleWpfOwnerToReenable, false);
                            }
                        }
                        else
                        {
                            handleWpfOwnerToReenable = IntPtr.Zero;
                        }
                    }
                    else
                    {
                        handleWpfOwnerToReenable = IntPtr.Zero;
                    }
                }
                else
                {
                    handleWpfOwnerToReenable = IntPtr.Zero;
                }
            }
            else
            {
                handleWpfOwnerToReenable = IntPtr.Zero;
            }

            bool? retValue;

            try
            {
                retValue = base.ShowDialog();
            }
            finally
            {
                // Runs in finally, so the disabled window is re-enabled even when base.ShowDialog
                // throws.
                if (handleWpfOwnerToReenable != IntPtr.Zero)
                {
                    WpfUtility.EnableWpfWindow(handleWpfOwnerToReenable, true);
                }
            }

            return retValue;
        }

        private M modelValue;

        /// <summary>
        /// The setter also assigns DataContext. Changing Model therefore moves the RequestClose
        /// subscription from the old model to the new one through OnDataContextChanged.
        /// </summary>
        public M Model
        {
            get
            {
                return modelValue;
            }

            protected set
            {
                this.modelValue     = value;
                this.DataContext    = this.modelValue;
            }
        }

        /// <summary>
        /// True while a Closing event is in progress, so that a RequestClose from the model does
        /// not call Close again.
        /// </summary>
        private bool isClosing;
        private ICommand closeWindowCommand;

        /// <summary>
        ///  The application icon as a <see cref="System.Windows.Media.ImageSource"/>
        ///  </summary>
        public ImageSource ApplicationIcon
        {
            get
            {
                // Computed on every read from the window's state and options; nothing is cached.
                return WindowsUIHelper.GetApplicationIconSource(globalState, executionOptions);
            }
        }

        /// <summary>
        ///  The application name.
        ///  </summary>
        public string ApplicationName
        {
            get
            {
                return ApplicationHelper.GetApplicationName(globalState, executionOptions);
            }
        }

        private void ApplicationWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            this.OnLoaded(e);

            return;
        }

        /// <summary>
        /// Virtual so a subclass can override the user setting. The base returns EnablePrivacyMode
        /// from the current product user settings.
        /// </summary>
        protected virtual bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ProductUserSettings.GetCurrent(owner, executionOptions).EnablePrivacyMode;
        }

        /// <summary>
        /// Called when this window is loaded for the first time.
        /// </summary>
        /// <param name="e">Information about the <see cref="E:System.Windows.UIElement.Loaded"/> event.</param>
        protected virtual void OnLoaded(RoutedEventArgs e)
        {
            // Each step runs through TryAction, so a failing focus step still lets privacy mode be
            // attempted, and neither failure prevents the window from opening.
            TryAction(FocusOnFirstInputElement, "the focus on the first field");
            TryAction(SetPrivacyModeForThisWindow, "privacy mode");

            return;
        }

        /// <summary>
        /// Executes the action, capturing exceptions to ensure the main windows remains open.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="actionDescription"></param>
        private void TryAction(Action action, string actionDescription)
        {
            // Every exception is caught and logged at error level with the step description, the
            // window's full type name and the exception text. Nothing is rethrown.
            try
            {
                action();
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                  globalState
                , executionOptions
                , string.Format("Setting up {0} on the window '{1}' failed with: {2}. The window opens without it.", actionDescription, this.GetType().FullName, exception)
                , "itgenube399"
                , loggingLevel: LoggingLevel.Error
                , loggingTags: LoggingTags.ExceptionHandlingTags
                );
            }
        }

        /// <summary>
        /// Outside callers supply their own state and options. The on/off decision still comes from
        /// GetEnablePrivacyMode, so subclass overrides apply here too.
        /// </summary>
        void IPrivacyMode.SetPrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
        {
            SetPrivacyModeForThisWindow(owner, executionOptions);
        }

        private void SetPrivacyModeForThisWindow(GlobalState owner, ExecutionOptions executionOptions)
        {
            WindowInteropHelper helper     = new WindowInteropHelper(this);

            // By Loaded the native window exists. Before it exists, WindowInteropHelper.Handle
            // returns IntPtr.Zero.
            IntPtr handle = helper.Handle;
            
            UtilityBase.Current.SetPrivacyModeForHandle(
              owner
            , executionOptions
            , handle
            , GetEnablePrivacyMode(owner, executionOptions)
            );
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches from the previous view model first, so a replaced model can no longer close
            // this window.
            if (e.OldValue is IRequestCloseViewModel)
            {
                ((IRequestCloseViewModel)e.OldValue).RequestClose -= ApplicationWindowBase_RequestClose;
            }

            if (e.NewValue is IRequestCloseViewModel)
            {
                ((IRequestCloseViewModel)e.NewValue).RequestClose += ApplicationWindowBase_RequestClose;
            }
        }

        /// <summary>
        /// Indicate whether a request to close the window is already being processed.
        /// </summary>
        protected bool IsClosing
        {
            get
            {
                return this.isClosing;
            }

            set
            {
                this.isClosing = value;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The flag is raised before base.OnClosing runs the Closing handlers, so a
            // RequestClose raised during them is ignored. If any handler cancels, the flag is
            // cleared so that later requests work again.
            this.IsClosing = true;
            base.OnClosing(e);

            if (e.Cancel)
            {
                this.IsClosing = false;
            }
        }

        private void ApplicationWindowBase_RequestClose(object sender, RequestCloseEventArgs e)
        {
            if (this.IsClosing)
            {
                return;
            }

            // DialogResult is copied only when the window is shown modally, because setting
            // DialogResult on a window not opened with ShowDialog throws
            // InvalidOperationException. A request without a value skips this step and only
            // closes.
            if (e.DialogResult.HasValue && this.GetIsShowingAsDialog_BlameWpf())
            {
                this.DialogResult = e.DialogResult;
            }

            this.Close();
        }

        /// <summary>
        /// Returns whether this window is being shown as a dialog. WORKAROUND: done as WPF does not provide this API.
        /// </summary>
        private bool GetIsShowingAsDialog_BlameWpf()
        {
            // Reads Window's non-public instance field _showingAsDialog through reflection,
            // because Window exposes no public member for it.
            return (bool)typeof(Window)
              .GetField("_showingAsDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
              .GetValue(this);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Unsubscribes before clearing Model. Clearing Model sets DataContext to default(M),
            // which also runs OnDataContextChanged for the old value.
            if (this.Model is IRequestCloseViewModel)
            {
                ((IRequestCloseViewModel)this.Model).RequestClose -= this.ApplicationWindowBase_RequestClose;
            }

            this.Model = default(M);

            base.OnClosed(e);
        }

        protected ICommand CloseWindowCommand
        {
            get
            {
                if (this.closeWindowCommand != null)
                {
                    return this.closeWindowCommand;
                }

                // Created on first read and reused afterwards. The constructor's Escape key
                // binding is what first requests it.
                return this.closeWindowCommand = new RelayCommand(this.CloseWindow, null);
            }
        }

        protected virtual bool DisableEscapeKey
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Handles Escape in the tunnelling preview phase, so it runs before focused children see
        /// the key. e.Handled is not set. When DisableEscapeKey is true, the key is only logged.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.Key == Key.Escape)
            {
                if (!this.DisableEscapeKey)
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, "Handle ESC key and close the form '" + Name + "'.", "itgenrwe001", loggingLevel: LoggingLevel.Debug);

                    Close();
                }
                else
                {
                    DraritixTrace.WriteLine(globalState, executionOptions, "Ignore ESC key on the form '" + Name + "'.", "itgenrwe002", loggingLevel: LoggingLevel.Debug);
                }
            }
        }

        private void HandleWindowLoaded_UpdateVisibleRunSala(object sender, RoutedEventArgs e)
        {
            // When RunSignal.IsSignalled is false, the title stays unchanged. Otherwise the title
            // is replaced by RunSignal.Decorate's result.
            if (!RunSignal.IsSignalled)
            {
                return;
            }

            this.Title = RunSignal.Decorate(this.Title);
        }

        private void FocusOnFirstInputElement()
        {
            this.SetFocusOnFirstInputElement();
        }

        /// <summary>
        /// This parameterless overload matches TryAction's Action signature and forwards the
        /// window's own state and options.
        /// </summary>
        private void SetPrivacyModeForThisWindow()
        {
            this.SetPrivacyModeForThisWindow(globalState, executionOptions);
        }

        /// <summary>
        /// The command parameter is ignored; every invocation closes the window.
        /// </summary>
        private void CloseWindow(object _)
        {
            Close();
        }
    }

}

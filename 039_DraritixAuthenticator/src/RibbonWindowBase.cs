/*
 * Serves as the common base of ribbon windows that show a model of type M. The constructor sets
 * the model as data context, hands the window itself to any model that implements
 * IWindowHelperReceiver, and binds Escape to a close command that leaves the application's main
 * window open. When the window loads, HookAllElements walks the visual tree to add screen reader
 * names and labels. It also subscribes to ribbon tab changes and drop-down openings, so that
 * content built later is walked again. The class also offers message boxes, closing with a dialog
 * result, and creation of a GlobalState on the window's dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Fluent;
using Draritix.Basics;
using MessageBox = Fluent.MessageBox;
using Application = System.Windows.Application;

namespace Draritix.Authenticator
{
    /// <summary>
    ///   Base class for all interactive windows.
    /// </summary>
    public abstract class RibbonWindowBase<M> : RibbonWindow, IWindowHelper
    {
        /// <summary>
        ///   Execution context, especially for tracing.
        /// </summary>
        protected GlobalState owner;

        /// <summary>
        ///   Options for execution of the user or system interaction.
        ///   Include e.g. the environment to run in.
        /// </summary>
        protected ExecutionOptions executionOptions;

        /// <summary>
        /// Set only through Model, which also makes it the DataContext.
        /// </summary>
        private M _model;

        /// <summary>
        /// Records each Ribbon and DropDownButton that already has handlers, because
        /// HookAllElements runs again after every tab change and drop-down opening. HashSet.Add
        /// returns false for one seen before, so the handlers are not attached twice and the walk
        /// just goes on to its children.
        /// </summary>
        private readonly HashSet<DependencyObject> _hookedObjects = new HashSet<DependencyObject>();

        /// <summary>
        ///   The close window command.
        /// </summary>
        private ICommand _closeWindowCommand;
        /// <summary>
        /// Backing field of DisableEscapeKey; false by default, so Escape closes windows that are
        /// not the main window.
        /// </summary>
        private bool mDisableEscapeKey;

        /// <summary>
        /// The order matters: the DataContextChanged and Loaded handlers are attached before Model
        /// is assigned, and _model must be set before the helper check below reads it.
        /// </summary>
        public RibbonWindowBase(GlobalState owner, ExecutionOptions executionOptions, M model)
        {
            this.owner            = owner;
            this.executionOptions = executionOptions;

            DataContextChanged += OnDataContextChanged;

            Loaded += OnLoaded;

            // The setter also assigns DataContext, so XAML bindings created later by a derived
            // class's InitializeComponent already see the model.
            Model = model;

            WindowCommands = new AccessibleWindowCommands();

            // Gives the model this window as its IWindowHelper, so it can close the window. This
            // replaces any helper the model was given before.
            if (_model is IWindowHelperReceiver helperReceiver)
            {
                helperReceiver.SetWindowHelper(this);
            }

            // Escape runs CloseWindowCommand, whose CloseWindow does nothing for the main window.
            InputBindings.Add(new KeyBinding(CloseWindowCommand, Key.Escape, ModifierKeys.None));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // PART_Icon is looked up in the applied template, so it exists only after
            // base.OnApplyTemplate, and the block is skipped when the template has no such Image.
            if (GetTemplateChild("PART_Icon") is Image icon)
            {
                var imageSourceBinding = new Binding
                {
                    Source = this,
                    Path   = new PropertyPath(nameof(Icon)),
                    Mode   = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };

                // The icon image shows the window's Icon; TwoWay with PropertyChanged writes an
                // image source change back to Icon.
                BindingOperations.SetBinding(icon, Image.SourceProperty, imageSourceBinding);

                var nameBinding = new Binding
                {
                    Source     = this,
                    Path       = new PropertyPath(nameof(Title)),
                    Mode       = BindingMode.OneWay,
                    TargetNullValue = string.Empty
                };

                // The icon is announced with the window title, and a null title becomes an empty
                // string. Because this name is data bound, LabelForAsAutomationName leaves the
                // icon alone later.
                BindingOperations.SetBinding(icon, AutomationProperties.NameProperty, nameBinding);
            }
        }

        public M Model
        {
            get { return _model; }
            protected set
            {
                _model      = value;
                DataContext = _model;
            }
        }

        /// <summary>
        /// Walks the visual tree first and then calls the virtual OnLoaded, so derived windows run
        /// after the elements are hooked.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Once the element is loaded (visual tree is built)...
            HookAllElements(this);
            OnLoaded(e);
        }

        /// <summary>
        /// Recurses through the visual tree. The else-if chain matches each node against at most
        /// one case, but every node, matched or not, still has its children walked. Content of a
        /// Popup is not in the window's visual tree, which is why drop-down content is walked
        /// separately in OnDropDownOpened.
        /// </summary>
        private void HookAllElements(DependencyObject parent)
        {
            if (parent is WindowCommands)
            {
                // This runs again on every later walk that reaches a WindowCommands element and
                // sets the same translated name again.
                AutomationProperties.SetName(parent, MessageBoxViewModel.GetTranslation(owner, executionOptions, "fenladex_window_commands", "Window Commands"));
            }
            else if (parent is Image image)
            {
                LabelForAsAutomationName(image);
            }
            else if (parent is Ribbon ribbon && _hookedObjects.Add(ribbon))
            {
                ribbon.SelectedTabChanged += OnRibbonTabChanged;
                // Schedules a second walk of the ribbon after the current layout work, for content
                // the ribbon has not built yet; the ribbon itself is skipped then because it is
                // already in _hookedObjects.
                HookPopupContent(ribbon);
            }
            else if (parent is DropDownButton dropDownButton && _hookedObjects.Add(dropDownButton))
            {
                dropDownButton.DropDownOpened += OnDropDownOpened;
            }

            // Recursively apply to children
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                HookAllElements(VisualTreeHelper.GetChild(parent, i));
            }
        }

        /// <summary>
        /// BeginInvoke at Loaded priority returns at once, and the walk runs after pending layout
        /// and rendering, so the elements it needs exist by then.
        /// </summary>
        private void HookPopupContent(DependencyObject element)
        {
            DependencyObject popupContent = element;

            // Make focus element in popups have necessary attached behaviour for NVDA.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => HookAllElements(popupContent)));
        }

        /// <summary>
        /// The whole ribbon is walked again instead of just the selected tab.
        /// </summary>
        private void OnRibbonTabChanged(object sender, SelectionChangedEventArgs e)
        {
            // In principle, we only need to hook the UI elements of the selected tab.
            // However, since the user likely will go back and forth between tabs,
            // we simply recursively hook all elements after the container has been switched.

            if (sender is Ribbon ribbon)
            {
                HookPopupContent(ribbon);
            }
        }

        private void OnDropDownOpened(object sender, EventArgs e)
        {
            // A button with no popup or an empty popup has nothing to hook, so the method returns.
            DependencyObject popupContent = (sender as DropDownButton)?.DropDownPopup?.Child;
            if (popupContent == null)
            {
                return;
            }

            // Deferred so the popup's content is laid out before it is walked.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                DependencyObject root = popupContent;
                // Climbs to the top of the popup content's own visual tree, which is separate from
                // the window's tree.
                for (DependencyObject parent = VisualTreeHelper.GetParent(root); parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    root = parent;
                }

                if (root is UIElement rootElement)
                {
                    // The popup root gets the drop-down button as its LabeledBy, unless it already
                    // has a name or label.
                    LabelForAsAutomationName(rootElement, (UIElement) sender);
                }

                HookAllElements(popupContent);
            }));
        }

        /// <summary>
        /// Labels an image by its nearest ancestor that is both an IHeaderedControl and a
        /// UIElement. The break stops at the first match; with no such ancestor nothing changes.
        /// </summary>
        private static void LabelForAsAutomationName(Image image)
        {
            for (DependencyObject parent = VisualTreeHelper.GetParent(image); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is IHeaderedControl && parent is UIElement element)
                {
                    LabelForAsAutomationName(image, element);
                    break;
                }
            }
        }

        private static void LabelForAsAutomationName(UIElement element, UIElement labeledBy)
        {
            // Sets LabeledBy only when none of the three holds. For example, an element with the
            // Name "Logo", a bound Name or an existing LabeledBy keeps what it has.
            if (!(!string.IsNullOrEmpty(AutomationProperties.GetName(element)) ||
                  BindingOperations.IsDataBound(element, AutomationProperties.NameProperty) ||
                  AutomationProperties.GetLabeledBy(element) != null))
            {
                AutomationProperties.SetLabeledBy(element, labeledBy);
            }
        }

        /// <summary>
        /// Overrides that do not call base skip the focus move to the first input element.
        /// </summary>
        protected virtual void OnLoaded(RoutedEventArgs e)
        {
            this.SetFocusOnFirstInputElement<FrameworkElement>();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// Implemented explicitly, so inside this class the plain name Owner still means
        /// Window.Owner, as in CreateGlobalState.
        /// </summary>
        Window IWindowHelper.Owner => this;

        public void Close(bool? success)
        {
            // WPF throws InvalidOperationException when DialogResult is set on a window not shown
            // with ShowDialog, so the result is set only for dialogs.
            if (IsDialog)
            {
                DialogResult = success;
            }

            Close();
        }

        /// <summary>
        ///   Closes the window - called from the ESC key.
        /// </summary>
        protected ICommand CloseWindowCommand
        {
            // Created once, on first use, which happens in the constructor's Escape binding.
            get { return _closeWindowCommand ?? (_closeWindowCommand = new RelayCommand(CloseWindow)); }
        }

        /// <summary>
        /// When true, OnPreviewKeyDown marks Escape as handled, which also stops the Escape key
        /// binding.
        /// </summary>
        protected bool DisableEscapeKey
        {
            get { return mDisableEscapeKey; }
            set { mDisableEscapeKey = value; }
        }

        public bool IsDialog
        {
            get
            {
                // Reads WPF's non-public _showingAsDialog field by reflection. If the field is not
                // found, ?. yields null and ?? turns it into false.
                return typeof(Window)
                    .GetField("_showingAsDialog", BindingFlags.NonPublic | BindingFlags.Instance)
                    ?.GetValue(this) as bool? ?? false;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Runs together with the Escape key binding, which a handled key skips; the main window
            // is never closed by Escape.
            base.OnPreviewKeyDown(e);

            // Main window: logged only, and the key binding that still fires is ignored by
            // CloseWindow. Otherwise the window closes unless DisableEscapeKey is set, in which
            // case the key is handled.
            if (e.Key == Key.Escape)
            {
                if (Application.Current.MainWindow == this)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore ESC key on the window '{Name}' ({GetType().Name}) since it is the main window.", "itgenrwe001", null, null, null, null, LoggingLevel.Debug);
                }
                else if (!DisableEscapeKey)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Handle ESC key and close the window '{Name}' ({GetType().Name}).", "itgenrwe002", null, null, null, null, LoggingLevel.Debug);
                    Close();
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore ESC key on the window '{Name}' ({GetType().Name}).", "itgenrwe003", null, null, null, null, LoggingLevel.Debug);
                    e.Handled = true;
                }
            }
        }

        public virtual MessageBoxResult ShowMessage(
                 GlobalState       owner,
                 ExecutionOptions  executionOptions,
            string                messageCode,
            string                messageText,
            MessageBoxButton      button        = MessageBoxButton.OK,
            MessageBoxImage       icon          = MessageBoxImage.Information,
            MessageBoxResult      defaultResult = MessageBoxResult.OK)
        {
            // The owner is the one active window of the application. SingleOrDefault gives null
            // when no window is active and throws InvalidOperationException when more than one is.
            Window owner2 = (from window in Application.Current.Windows.OfType<Window>() 
                where window.IsActive 
                select window).SingleOrDefault();

            return MessageBoxWindow.Show(
                       owner,
                       executionOptions,
                       owner2,
                       messageCode,
                       messageText,
                       "Draritix Authenticator",
                       button,
                       icon,
                       defaultResult);
        }

        /// <summary>
        /// Shows the message with no owner window, a fixed message code and only an OK button. It
        /// uses the window's own owner and executionOptions fields.
        /// </summary>
        public virtual void ShowNonObtrusiveMessage(string message)
        {
            MessageBoxWindow.Show(
                owner,
                executionOptions,
                null,
                "itgenrwe004",
                message,
                "Draritix Authenticator",
                MessageBoxButton.OK,
                MessageBoxImage.Information,
                MessageBoxResult.OK);
        }

        public bool HandleException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception message, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null, LoggingLevel level = LoggingLevel.Error)
        {
            // Passes every argument on to Utility.HandleException and returns its result.
            return Utility.HandleException(owner, executionOptions, messageId, message, askContinue, customErrorMessage, showErrorToUser, parameters, level);
        }

        public void Minimize()
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        ///   Creates a copy of the owner with a WPF dispatcher for asynchronous execution. Thread-safe.
        /// </summary>
        /// <returns>WPF-based owner.</returns>
        public GlobalState CreateGlobalState()
        {
            // Is only checked for every new window, so we avoid this check at critical points in the interface.
            if (CheckAccess())
            {
                // On the window's own thread the state is created directly.
                return GlobalState.ForWpf(Owner, "CreateGlobalState");
            }

            // From other threads the call is marshalled to the window's dispatcher with Invoke,
            // which blocks the caller until it returns.
            return Dispatcher.Invoke(CreateGlobalState2);
        }

        /// <summary>
        ///   'Handler' for the event <see cref="ICommand.Execute"/>.
        /// </summary>
        private void CloseWindow(object obj)
        {
            // The main window is never closed by this command.
            if (Application.Current.MainWindow != this)
            {
                Close();
            }
        }

        /// <summary>
        ///   Creates a copy of the owner with a WPF dispatcher for asynchronous execution.
        /// </summary>
        /// <returns>WPF-based owner.</returns>
        private GlobalState CreateGlobalState2()
        {
            // Same body as the UI-thread branch of CreateGlobalState, kept as a method so
            // Dispatcher.Invoke can take it as a Func.
            return GlobalState.ForWpf(Owner, "CreateGlobalState");
        }
    }
}

using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using Draritix.Basics;

using ControlzEx.Theming;

using AvalonDock;
using AvalonDock.Layout;
using AvalonDock.Themes;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Applies the client appearance once, at client startup, before any window is shown.
    /// </summary>
    /// <remarks>
    /// <para>
    /// All surfaces are aligned in one place:
    /// </para>
    /// <list type="bullet">
    ///   <item><description>The WPF ribbon and title bar follow the base color.</description></item>
    ///   <item><description>The Windows Forms menus and toolbars get a dark renderer when the dark appearance is active.</description></item>
    ///   <item><description>Captions of WPF windows are not drawn by Windows Forms, so a dark caption
    ///   is requested separately per window.</description></item>
    /// </list>
    /// </remarks>
    public static class ThemeBootstrap
    {
        private static readonly object padlock = new object();
        private static bool initialized;

        private static readonly object classHandlerPadlock = new object();
        private static bool classHandlersRegistered;

        /// <summary>
        /// Per-control marker: once true, that control's drop-down or sub-menu handler is never
        /// subscribed again.
        /// </summary>
        private static readonly DependencyProperty DropDownFollowed = DependencyProperty.RegisterAttached("DropDownFollowed", typeof(bool), typeof(ThemeBootstrap), new PropertyMetadata(false));
        /// <summary>
        /// Set on each ribbon and sub-menu item styled here; IsDarkRibbonElement reads it so popups
        /// of other ribbons keep the theme's colors.
        /// </summary>
        private static readonly DependencyProperty DarkDropDowns = DependencyProperty.RegisterAttached("DarkDropDowns", typeof(bool), typeof(ThemeBootstrap), new PropertyMetadata(false));

        /// <summary>
        /// Built once and frozen, so a single brush instance can be shared by every popup element.
        /// </summary>
        private static readonly Brush DropDownBackground = SolidBrush(AppTheme.ControlBackground);
        private static readonly Brush DropDownOpaque = SolidBrush(AppTheme.WindowBackground);

        /// <summary>
        /// The HRESULT is returned but never checked, so a refused request leaves the caption
        /// unchanged.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = true)]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attribute, ref int value, int valueSize);

        private const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;

        /// <summary>
        /// Ensures that the appearance is applied only once, at client startup.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        public static void Initialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The flag is set before any work, so a call that fails part-way is never retried and
            // later calls return at once.
            lock (padlock)
            {
                if (initialized)
                {
                    return;
                }

                initialized = true;
            }

            try
            {
                // The Windows Forms surfaces are themed before the WPF check, so they still change
                // when no WPF application exists.
                ApplyForms();

                System.Windows.Application wpfApplication = System.Windows.Application.Current;

                if (wpfApplication == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "No WPF application; applied the appearance to the Windows Forms surfaces only and skipped the ribbon theme.", "itgenthm001", null, null, null, null, LoggingLevel.Debug);

                    return;
                }

                // The ribbon theme provider is registered before the base color changes, so the
                // Fluent.Ribbon themes are part of that change.
                ThemeManager.Current.RegisterLibraryThemeProvider(Fluent.Theming.RibbonLibraryThemeProvider.DefaultInstance);

                // The same light or dark choice drives every surface; ApplyToWindow picks the base
                // color the same way.
                string baseColor = AppTheme.IsDark ? ThemeManager.BaseColorDark : ThemeManager.BaseColorLight;

                // WPF binds DynamicResource entries to the application, not to a single window.
                ThemeManager.Current.ChangeThemeBaseColor(wpfApplication, baseColor);

                DraritixTrace.WriteLine(owner, executionOptions, "Applied the '" + baseColor + "' appearance to the user interface.", "itgenthm002", null, null, null, null, LoggingLevel.Info);
            }
            catch (Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Could not apply the appearance: " + e.Message, "itgenthm003", null, null, null, null, LoggingLevel.Warning);
            }
        }

        /// <summary>
        /// Applies the appearance to the Windows Forms surfaces.
        /// </summary>
        private static void ApplyForms()
        {
            if (!AppTheme.IsDark)
            {
                return;
            }

            System.Windows.Forms.ToolStripManager.Renderer = new OutlinedToolStripRenderer();
        }


        /// <summary>
        /// Requests a dark non-client area (title bar) for a WPF window.
        /// </summary>
        /// <remarks>
        /// Windows ignores the request on versions without immersive dark mode.
        /// </remarks>
        public static void ApplyDarkCaption(Window window)
        {
            if (window == null || !AppTheme.IsDark)
            {
                return;
            }

            IntPtr handle = new WindowInteropHelper(window).Handle;

            if (handle != IntPtr.Zero)
            {
                ApplyCaption(handle);

                return;
            }

            // The handle is not available before the window has been created.
            window.SourceInitialized += (sender, args) => ApplyCaption(new WindowInteropHelper(window).Handle);
        }

        /// <summary>
        /// Applies the dark caption to a window handle.
        /// </summary>
        /// <param name="handle">Window handle.</param>
        private static void ApplyCaption(IntPtr handle)
        {
            try
            {
                if (handle == IntPtr.Zero)
                {
                    return;
                }

                // Any nonzero value asks for the dark caption; the size passed is sizeof(int),
                // which is 4 bytes.
                int darkMode = 1;

                DwmSetWindowAttribute(handle, DWMWA_USE_IMMERSIVE_DARK_MODE, ref darkMode, sizeof(int));
            }
            catch (Exception)
            {
                // The caption is outside the client area, so a failure is simply ignored.
            }
        }

        /// <summary>
        /// Merges the palette and, when dark, the overrides into the resources of a WPF window.
        /// </summary>
        public static void MergeDarkOverlay(ResourceDictionary resources)
        {
            if (resources == null)
            {
                return;
            }

            // The palette resolves on every surface; the dark overrides add on top.
            try
            {
                // The palette is merged in both appearances. The dark overrides are added after
                // it, and a later merged dictionary wins over an earlier one for the same key.
                resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Themes/Palette.xaml")
                });

                if (!AppTheme.IsDark)
                {
                    return;
                }

                resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Themes/DarkOverlay.xaml")
                });
            }
            catch (Exception)
            {
                // A missing dictionary leaves that window in the default theme.
            }
        }

        /// <summary>
        /// Themes the column editors and boolean checkboxes of a result grid without replacing its resource dictionary.
        /// </summary>
        public static void ApplyToDataPresenter(FrameworkElement dataPresenter)
        {
            if (dataPresenter == null || !AppTheme.IsDark)
            {
                return;
            }

            try
            {
                // The dictionary is merged into the grid's own resources, so entries it already
                // has stay in place.
                dataPresenter.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Themes/DarkDataPresenter.xaml")
                });
            }
            catch (Exception)
            {
                // Without the resources the grid simply stays in its default theme.
            }
        }

        /// <summary>
        /// Applies the look to the overflow button and drag grip of a WPF toolbar.
        /// </summary>
        /// <param name="toolBar">Toolbar to style.</param>
        public static void ApplyToToolBar(ToolBar toolBar)
        {
            if (toolBar == null)
            {
                return;
            }

            // The appearance is read now, so a deferred styling uses the value from the time of
            // the call.
            bool isDark = AppTheme.IsDark;

            if (toolBar.IsLoaded)
            {
                StyleToolBar(toolBar, isDark);

                return;
            }

            // Loaded can be raised again when the toolbar is re-parented, and the styling then
            // runs again; setting the name and resource references again gives the same result.
            toolBar.Loaded += (sender, args) => StyleToolBar(toolBar, isDark);
        }

        /// <summary>
        /// Applies the look to the template parts once the toolbar has been realized.
        /// </summary>
        /// <param name="toolBar">Toolbar to style.</param>
        /// <param name="isDark">Whether the dark appearance is active.</param>
        private static void StyleToolBar(ToolBar toolBar, bool isDark)
        {
            try
            {
                toolBar.ApplyTemplate();

                if (toolBar.Template == null)
                {
                    return;
                }

                // Template parts exist only after ApplyTemplate, which is why the template is
                // applied first.
                if (toolBar.Template.FindName("OverflowButton", toolBar) is ToggleButton overflow)
                {
                    // The overflow button has no other caption and is announced as just "Button".
                    AutomationProperties.SetName(overflow, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_more_3dots);

                    if (isDark)
                    {
                        // Resource references, unlike fixed brushes, follow the palette keys if
                        // the merged dictionaries change.
                        overflow.SetResourceReference(Control.BackgroundProperty, "Palette_Chrome");
                        overflow.SetResourceReference(Control.ForegroundProperty, "Palette_OnChrome");
                    }
                }

                if (isDark && toolBar.Template.FindName("ToolBarThumb", toolBar) is Thumb grip)
                {
                    grip.SetResourceReference(Control.BackgroundProperty, "Palette_Chrome");
                }
            }
            catch (Exception)
            {
                // The toolbar simply stays in its default look.
            }
        }

        /// <summary>
        /// Applies the light or dark theme to a docking manager.
        /// </summary>
        /// <param name="dockingManager">Docking manager.</param>
        public static void ApplyToDockingManager(DockingManager dockingManager)
        {
            if (dockingManager == null)
            {
                return;
            }

            try
            {
                if (AppTheme.IsDark)
                {
                    dockingManager.Theme = new Vs2013DarkTheme();
                }
                else
                {
                    dockingManager.Theme = new GenericTheme();
                }
            }
            catch (Exception)
            {
                // The docking theme is only an appearance.
            }
        }

        /// <summary>
        /// Gives the document tabs and pane buttons of a docking manager an accessible name after each layout pass.
        /// </summary>
        /// <param name="dockingManager">Docking manager.</param>
        public static void ApplyAccessibilityToDockingManager(DockingManager dockingManager)
        {
            if (dockingManager == null)
            {
                return;
            }

            try
            {
                // LayoutUpdated is raised after every layout pass of any element, so each pass
                // walks every window. Each call to this method adds another handler.
                dockingManager.LayoutUpdated += (sender, args) => NameDockingElementsInAllWindows();
            }
            catch (Exception)
            {
                // Accessible names are an addition only.
            }
        }

        /// <summary>
        /// Names the docking elements in every window of the WPF application.
        /// </summary>
        private static void NameDockingElementsInAllWindows()
        {
            try
            {
                System.Windows.Application wpfApplication = System.Windows.Application.Current;

                if (wpfApplication == null)
                {
                    return;
                }

                foreach (object window in wpfApplication.Windows)
                {
                    // Application.Windows holds only Window instances, so the cast holds.
                    NameDockingElements((Window)window);
                }
            }
            catch (Exception)
            {
                // Accessible names are an addition only.
            }
        }

        /// <summary>
        /// Binds the accessible name of docking tabs to their title and of docking buttons to their tooltip.
        /// </summary>
        /// <param name="element">Root of the walked tree.</param>
        private static void NameDockingElements(DependencyObject element)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(element);

            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);

                // Tabs that already have a name binding are skipped, so the frequent re-walks
                // never stack bindings. Only tabs whose data is an AvalonDock layout item are
                // touched.
                if (child is TabItem tabItem
                    && tabItem.DataContext is LayoutContent
                    && BindingOperations.GetBindingBase(tabItem, AutomationProperties.NameProperty) == null)
                {
                    // The binding uses the tab's data context, the layout item, so the name
                    // follows later title changes. A null title gives an empty name.
                    Binding titleBinding = new Binding("Title");
                    titleBinding.TargetNullValue = string.Empty;

                    BindingOperations.SetBinding(tabItem, AutomationProperties.NameProperty, titleBinding);
                }
                else if (child is ButtonBase button
                         && (button.TemplatedParent?.GetType().Namespace?.StartsWith("AvalonDock", StringComparison.Ordinal) ?? false))
                {
                    // A name is added only when the tooltip is a non-empty string and the button
                    // has neither a name nor a name binding.
                    if (button.ToolTip is string toolTip
                        && toolTip.Length != 0
                        && string.IsNullOrEmpty(AutomationProperties.GetName(button))
                        && BindingOperations.GetBindingBase(button, AutomationProperties.NameProperty) == null)
                    {
                        // The binding points at the button's own tooltip, so the name follows
                        // later tooltip changes.
                        Binding toolTipBinding = new Binding("ToolTip") { RelativeSource = RelativeSource.Self };
                        toolTipBinding.TargetNullValue = string.Empty;

                        BindingOperations.SetBinding(button, AutomationProperties.NameProperty, toolTipBinding);
                    }
                }

                // The walk goes on below matched elements too, so nested tabs and buttons are
                // named as well.
                NameDockingElements(child);
            }
        }

        /// <summary>
        /// Applies the editor theme to a WPF window that hosts third-party controls.
        /// </summary>
        /// <param name="element">WPF element.</param>
        public static void ApplyToWindow(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }

            try
            {
                string baseColor = AppTheme.IsDark ? ThemeManager.BaseColorDark : ThemeManager.BaseColorLight;

                ThemeManager.Current.ChangeThemeBaseColor(element, baseColor);
            }
            catch (Exception)
            {
                // The editor theme is only an appearance.
            }
        }

        /// <summary>
        /// Applies the dark WPF ribbon colors.
        /// </summary>
        /// <param name="ribbon">WPF ribbon.</param>
        public static void ApplyToRibbon(Ribbon ribbon)
        {
            if (ribbon == null || !AppTheme.IsDark)
            {
                return;
            }

            try
            {
                ribbon.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/WPF/Themes/DarkRibbon.xaml")
                });

                // Resource references keep the ribbon colors tied to the palette keys from the
                // merged dictionaries.
                ribbon.SetResourceReference(Control.BackgroundProperty, "Palette_Chrome");
                ribbon.SetResourceReference(Control.ForegroundProperty, "Palette_OnChrome");
                ribbon.SetResourceReference(Control.BorderBrushProperty, "Palette_Border");

                // The drop-down hooks are set up before the template step, so ribbons that are
                // already loaded are covered too.
                StyleRibbonDropDowns(ribbon);

                // Template parts and the host window can be found only once the ribbon is loaded.
                WhenReady(ribbon, () =>
                {
                    try
                    {
                        ribbon.ApplyTemplate();

                        if (ribbon.Template != null)
                        {
                            if (ribbon.Template.FindName("groupsBorder", ribbon) is Border groups)
                            {
                                // With the transparent parts, the chrome background set on the
                                // window shows through the ribbon.
                                groups.Background = Brushes.Transparent;

                                if (groups.Child is Border groupFrame)
                                {
                                    groupFrame.SetResourceReference(Border.BorderBrushProperty, "Palette_Border");
                                }
                            }

                            if (ribbon.Template.FindName("titleBarBackground", ribbon) is Border titleBar)
                            {
                                titleBar.Background = Brushes.Transparent;
                            }
                        }

                        // The area around the ribbon belongs to the window, so it has to be colored on the window.
                        if (Window.GetWindow(ribbon) is RibbonWindow ribbonWindow)
                        {
                            ribbonWindow.SetResourceReference(Control.BackgroundProperty, "Palette_Chrome");
                        }

                        foreach (object item in ribbon.Items)
                        {
                            if (item is RibbonTab tab)
                            {
                                // Tabs that are not yet realized are cleared when they load.
                                WhenReady(tab, () => ClearChrome(tab, "OverlayRect", "InnerOverlayRect"));
                            }
                        }

                        foreach (RibbonContextualTabGroup group in ribbon.ContextualTabGroups)
                        {
                            WhenReady(group, () => ClearChrome(group, "InnerBorder"));
                        }
                    }
                    catch (Exception)
                    {
                        // The chrome clearing is only an appearance step.
                    }
                });
            }
            catch (Exception)
            {
                // The Fluent color is already applied through the application resources.
            }
        }

        /// <summary>
        /// Runs an action once a framework element is loaded.
        /// </summary>
        /// <param name="element">Framework element.</param>
        /// <param name="action">Action.</param>
        private static void WhenReady(FrameworkElement element, Action action)
        {
            if (element.IsLoaded)
            {
                action();

                return;
            }

            // The handler is never removed, so the action runs again on every later Loaded event.
            element.Loaded += (sender, args) => action();
        }

        /// <summary>
        /// Replaces the brush of the named template parts with a transparent one, so the background shows through.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <param name="partNames">Names of the parts.</param>
        private static void ClearChrome(Control control, params string[] partNames)
        {
            try
            {
                control.ApplyTemplate();

                if (control.Template == null)
                {
                    return;
                }

                foreach (string partName in partNames)
                {
                    object part = control.Template.FindName(partName, control);

                    if (part is Shape shape)
                    {
                        shape.Fill = Brushes.Transparent;

                        continue;
                    }

                    if (part is Border border)
                    {
                        border.Background = Brushes.Transparent;
                    }
                }
            }
            catch (Exception)
            {
                // The chrome clearing is only an appearance step.
            }
        }

        /// <summary>
        /// Creates a frozen solid brush.
        /// </summary>
        /// <param name="color">Color.</param>
        private static Brush SolidBrush(System.Drawing.Color color)
        {
            // Channels are copied one by one, for example A=255, R=30, G=30, B=30 gives the same
            // opaque dark gray in WPF.
            SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));

            // A frozen brush is read-only and can be used from any thread.
            brush.Freeze();

            return brush;
        }

        /// <summary>
        /// Paints a ribbon element by type, so one brush serves every kind of surface.
        /// </summary>
        /// <param name="element">Ribbon element.</param>
        /// <param name="brush">Brush.</param>
        private static void Paint(FrameworkElement element, Brush brush)
        {
            if (element is Shape shape)
            {
                shape.Fill = brush;

                return;
            }

            if (element is Border border)
            {
                border.Background = brush;

                return;
            }

            if (element is Panel panel)
            {
                panel.Background = brush;

                return;
            }

            if (element is Control control)
            {
                control.Background = brush;
            }
        }

        /// <summary>
        /// Applies the dark palette to the drop-down portions of a ribbon.
        /// </summary>
        /// <param name="ribbon">WPF ribbon.</param>
        /// <remarks>
        /// <para>
        /// The drop-down part of a ribbon menu button, split button, application menu and combo box lives
        /// in a popup that the theme fills with its own colors.
        /// </para>
        /// </remarks>
        private static void StyleRibbonDropDowns(Ribbon ribbon)
        {
            // The ribbon is marked before any handler runs, so IsDarkRibbonElement already finds
            // it when a popup first opens.
            ribbon.SetValue(DarkDropDowns, true);

            // Loaded priority runs the walk after the pending layout, when the ribbon's children
            // have been realized.
            WhenReady(ribbon, () => ribbon.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => QueueDropDowns(ribbon))));
            // Switching tabs realizes new groups, so the tree is walked again; tracking skips
            // controls that are already hooked.
            ribbon.SelectionChanged += (sender, args) => ribbon.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => QueueDropDowns(ribbon)));

            // Class handlers apply process-wide to every instance of these types, so they are
            // registered only once. Ribbons that are not marked are filtered out later, when a
            // popup opens.
            lock (classHandlerPadlock)
            {
                if (classHandlersRegistered)
                {
                    return;
                }

                classHandlersRegistered = true;
            }

            Type[] ribbonDropDownTypes =
            {
                typeof(RibbonMenuButton),
                typeof(RibbonSplitButton),
                typeof(RibbonApplicationMenu),
                typeof(RibbonComboBox),
            };

            foreach (Type type in ribbonDropDownTypes)
            {
                EventManager.RegisterClassHandler(type, FrameworkElement.LoadedEvent, new RoutedEventHandler(StyleDropDown));
            }
        }

        /// <summary>
        /// Hooks the dark drop-down styling into every ribbon menu button in the ribbon's tree.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Re-walking is idempotent: controls already hooked are skipped, new ones are picked up.
        /// </para>
        /// </remarks>
        /// <param name="element">Root of the re-walked tree.</param>
        private static void QueueDropDowns(DependencyObject element)
        {
            try
            {
                // The walk calls the handler only for menu buttons. Combo boxes are reached
                // through the class handler on Loaded.
                if (element is RibbonMenuButton)
                {
                    StyleDropDown(element, new RoutedEventArgs());
                }

                // GetChildrenCount accepts only Visual or Visual3D, so other nodes end the walk.
                if (!(element is Visual) && !(element is System.Windows.Media.Media3D.Visual3D))
                {
                    return;
                }

                int childCount = VisualTreeHelper.GetChildrenCount(element);

                for (int i = 0; i < childCount; i++)
                {
                    QueueDropDowns(VisualTreeHelper.GetChild(element, i));
                }
            }
            catch (Exception)
            {
                // The drop-downs simply stay in the theme's colors.
            }
        }

        /// <summary>
        /// Hooks the repainting of the drop-down portion of a ribbon control to its opening.
        /// </summary>
        /// <param name="sender">Element.</param>
        /// <param name="args">Event data.</param>
        private static void StyleDropDown(object sender, RoutedEventArgs args)
        {
            try
            {
                // Loaded can be raised many times and the walk reaches controls again. Tracking
                // keeps DropDownOpened subscribed once per control.
                if (!(sender is Control control) || !TryTrackDropDown(control))
                {
                    return;
                }

                if (control is RibbonMenuButton menuButton)
                {
                    menuButton.DropDownOpened += (_, __) => StyleDropDown(menuButton);
                }
                else if (control is RibbonComboBox comboBox)
                {
                    comboBox.DropDownOpened += (_, __) => StyleDropDown(comboBox);
                }
            }
            catch (Exception)
            {
                // The popup simply stays in the theme's colors.
            }
        }

        /// <summary>
        /// Marks a control once, so its popup content is only hooked for it once.
        /// </summary>
        /// <param name="element">Element.</param>
        /// <returns><c>true</c> the first time the marking is applied; <c>false</c> afterwards.</returns>
        private static bool TryTrackDropDown(DependencyObject element)
        {
            object marker = element.GetValue(DropDownFollowed);

            if (marker is bool isFollowed && isFollowed)
            {
                return false;
            }

            element.SetValue(DropDownFollowed, true);

            return true;
        }
     
        /// <summary>
        /// Tells whether a control belongs to a ribbon taken over in the dark appearance.
        /// </summary>
        /// <param name="element">Element.</param>
        private static bool IsDarkRibbonElement(DependencyObject element)
        {
            object owned = element.GetValue(DarkDropDowns);

            if (owned is bool direct && direct)
            {
                return true;
            }

            // Controls without their own mark inherit it from the ribbon they belong to.
            Ribbon ribbon = RibbonControlService.GetRibbon(element);

            if (ribbon != null)
            {
                owned = ribbon.GetValue(DarkDropDowns);
                return owned is bool followed && followed;
            }

            return false;
        }
     
        /// <summary>
        /// Repaints the popup content of a ribbon control.
        /// </summary>
        /// <param name="control">Control.</param>
        private static void StyleDropDown(Control control)
        {
            try
            {
                if (!IsDarkRibbonElement(control))
                {
                    return;
                }

                control.ApplyTemplate();

                // The popup is found by its template part name; a template without that part
                // leaves the drop-down unchanged.
                object popupMarker = control.Template?.FindName("PART_Popup", control);

                if (!(popupMarker is Popup popup))
                {
                    return;
                }

                // The popup is painted at once, and again later for content that is built
                // afterwards.
                RepaintDropDown(popup.Child);

                // The popup content can be built after the first pass, so it is repainted once more.
                control.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => RepaintDropDown(popup.Child)));
            }
            catch (Exception)
            {
                // The popup simply stays in the theme's colors.
            }
        }
     
        /// <summary>
        /// Repaints the named surfaces of a popup subtree.
        /// </summary>
        /// <param name="element">Element.</param>
        private static void RepaintDropDown(DependencyObject element)
        {
            if (element == null)
            {
                return;
            }

            if (element is FrameworkElement fe)
            {
                // Named parts inside a gallery template get the opaque window brush instead of the
                // control brush.
                bool fromGallery = fe.TemplatedParent is RibbonGallery
                                   && new[] { "Border", "InnerBorder", "OpaqueRect" }.Contains(fe.Name);

                if (fromGallery)
                {
                    Paint(fe, DropDownOpaque);
                }
                else if (new[] { "MenuBorder", "SubMenuInnerBorder", "OpaqueRect", "PART_SideBarBorder", "SideBarBorder", "PopupBorder" }.Contains(fe.Name))
                {
                    Paint(fe, DropDownBackground);
                }
                else if (new[] { "OverlayRect", "SideBarOverlay" }.Contains(fe.Name))
                {
                    // Overlay parts are cleared so the brush painted beneath shows through.
                    Paint(fe, Brushes.Transparent);
                }
         
                if (fe is RibbonGallery gallery)
                {
                    gallery.Background = DropDownOpaque;
                }
                else if (fe is RibbonSeparator separator)
                {
                    separator.Background = DropDownBackground;
                }

                // Each menu item is marked and hooked once, so its sub-menu is painted on every
                // opening and IsDarkRibbonElement passes for it directly.
                if (fe is RibbonMenuItem menuItem && TryTrackDropDown(menuItem))
                {
                    // The content of a sub-menu is only part of the tree while it is actually shown.
                    menuItem.SetValue(DarkDropDowns, true);

                    menuItem.SubmenuOpened += (_, __) => StyleDropDown(menuItem);
                }
            }

            // Only Visual or Visual3D nodes have visual children to walk.
            if (!(element is Visual) && !(element is System.Windows.Media.Media3D.Visual3D))
            {
                return;
            }

            int childCount = VisualTreeHelper.GetChildrenCount(element);

            for (int i = 0; i < childCount; i++)
            {
                RepaintDropDown(VisualTreeHelper.GetChild(element, i));
            }
        }
    }
}

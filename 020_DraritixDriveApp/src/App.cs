/*
 * Starts the drive client's desktop app. It checks the beta period, builds one configuration model
 * (from saved settings, or from a design scenario when a design view is requested), and then wires
 * windows, the tray icon, shutdown and Windows registration around that model. The fields hold the
 * shared state: the model, the lifetime, the icon and the quit flag, read by window-closing
 * handlers, tray menu actions and the show-request thread. Until quitRequested is set, closing the
 * main or design window only hides it. The tray icon follows the model's connection activity, with
 * StartMode values used as icon states.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Threading;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ExplorerSyncStatus;
using Draritix.Drive.App.Design;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App
{
    public partial class App : Avalonia.Application
    {
        /// <summary>
        /// Tries four candidates in order: an Engine subfolder of the base directory, the base
        /// directory itself, then ../../x64/Debug and ../../x64/Release. The first candidate that
        /// exists is returned; if none exists, the first candidate path is returned anyway, so
        /// callers always get a path.
        /// </summary>
        static string FindEngineExecutable()
        {
            return new[] { Path.Combine(AppContext.BaseDirectory, "Engine", "Draritix.Drive.Engine.exe"), Path.Combine(AppContext.BaseDirectory, "Draritix.Drive.Engine.exe"), Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "x64", "Debug", "Draritix.Drive.Engine.exe")), Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "x64", "Release", "Draritix.Drive.Engine.exe")) }.FirstOrDefault(File.Exists) ?? new[] { Path.Combine(AppContext.BaseDirectory, "Engine", "Draritix.Drive.Engine.exe"), Path.Combine(AppContext.BaseDirectory, "Draritix.Drive.Engine.exe"), Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "x64", "Debug", "Draritix.Drive.Engine.exe")), Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "x64", "Release", "Draritix.Drive.Engine.exe")) }[0];
        }

        /// <summary>
        /// Stays null until startup passes the beta check; ShowMainWindow and
        /// DiscoverAfterLicenseChangeAsync do nothing while it is null.
        /// </summary>
        DriveConfigurationModel? configurationModel;
        #nullable disable
        IClassicDesktopStyleApplicationLifetime? desktopLifetime;
        #nullable restore
        WindowIcon? windowIcon;
        /// <summary>
        /// Set by Quit and by the lifetime's ShutdownRequested handler; while false, the Closing
        /// handlers cancel the close and hide the window.
        /// </summary>
        bool quitRequested;
        DesignScenario? designScenario;
        ThemeLoader? themeLoader;
        DesignWindow? designWindow;
        TrayIcon? trayIcon;
        /// <summary>
        /// Last band applied to the tray icon: Default shows the app icon, Legacy marks heavy
        /// activity, Manual marks saturated activity and LegacyManual marks unknown activity.
        /// </summary>
        StartMode trayState;
        const string iconUri = "avares://Draritix.Drive.App/Assets/draritix-drive.ico";

        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // Registered before any other startup work.
            UnhandledExceptionHandling.RegisterDispatcherHandler();
            // Windows, the tray and the drive exist only under a classic desktop lifetime; any
            // other lifetime only reaches the base call at the end.
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime classicLifetime)
            {
                // The beta check runs before any settings or model work. When it fails, only the
                // notice window is shown and the method returns after the base call, so no drive,
                // tray or registration is set up.
                try
                {
                    BetaPeriod.EnsureNotOver(DateTime.UtcNow);
                }
                catch (BetaPeriodOverException exception)
                {
                    DriveTrace.Handled("itgendrv069", exception, "The beta period is over; show the notice and do not start the drive.");
                    ShowBetaOverWindow(classicLifetime, exception);

                    base.OnFrameworkInitializationCompleted();
                    return;
                }

                // Design mode is chosen when Program.DesignView is set; it fills designScenario
                // and skips Windows registration.
                bool designMode = Program.DesignView != null;
                var (model, settings) = designMode ? CreateDesignModel() : CreateModelFromSettings();
                // Only a warning: the end date is shown as a long date ("D") in local time for the
                // current culture.
                if (BetaPeriod.EndsSoon(DateTime.UtcNow))
                {
                    model.ReportProblem(DriveTexts.Current.Format
                        ("fenladex_drv_beta_ends_soon", BetaPeriod.EndsUtc.ToLocalTime()
                            .ToString("D", CultureInfo.CurrentCulture)));
                }

                configurationModel = model;
                desktopLifetime = classicLifetime;
                windowIcon = LoadAppIcon();
                // Setting the flag first lets the Closing handlers allow real closes during
                // shutdown; the drive is then stopped.
                classicLifetime.ShutdownRequested += (_, _) => {
                    quitRequested = true;
                    model.StopDrive();
                };
#pragma warning disable CS0618
                // This path only turns start-with-Windows on; turning it off goes through the
                // model's ApplyStartWithWindows callback.
                if (!designMode)
                {
                    if (settings.StartWithWindows)
                    {
                        WindowsStartup.Apply(true, Environment.ProcessPath);
                    }

                    WindowsStartup.RegisterOpenOnline(Environment.ProcessPath, model.SyncRootPath, DriveTexts.Current.Get("fenladex_drv_open_online"));
                }
#pragma warning restore CS0618

                // Must run after configurationModel and windowIcon are assigned, because the tray
                // reads both.
                CreateTrayIcon();
                // The main window opens in design mode, when the app was not launched to the tray,
                // or when the settings ask for it; otherwise the app stays in the tray.
                if (designMode || !Program.StartInTray || settings.OpenWindowOnStart)
                {
                    this.ShowMainWindow();
                }

                if (designMode)
                {
                    ShowDesignWindow();
                }

                // Each signal on this handle wakes the background thread, which posts
                // ShowMainWindow to the UI thread, since windows are only touched there. The
                // thread is a background thread, so it does not keep the process alive.
                EventWaitHandle? showRequest = Program.ShowEventHandle;
                if (showRequest != null)
                {
                    new Thread(() => {
                        while (showRequest.WaitOne())
                        {
                            Dispatcher.UIThread.Post(ShowMainWindow);
                        }
                    }) { IsBackground = true, Name = "Draritix Drive show request" }.Start();
                }

                // Design mode starts the drive at once, but only if the model can start and the
                // scenario is running; with no scenario, the null falls through to true. Otherwise
                // StartDriveAsync runs unawaited.
                if (designMode)
                {
                    if (model.CanStart && (designScenario?.Running ?? true))
                    {
                        model.StartDrive();
                    }
                }
                else
                {
                    _ = StartDriveAsync(model);
                }

                if (designMode)
                {
                    _ = DiscoverConnectionsAsync(model);
                }
            }

            base.OnFrameworkInitializationCompleted();
        }

        /// <summary>
        /// Former settings are moved before loading, so the load sees them, and the language is
        /// applied before the model builds any texts. A single HttpClient serves both clients. The
        /// callbacks let the model post to the UI thread, change startup registration, and register
        /// Explorer status off the UI thread via Task.Run.
        /// </summary>
        static (DriveConfigurationModel Model, DriveSettings Settings) CreateModelFromSettings()
        {
#pragma warning disable CS0618
            DraritixFolders.MoveFormerSettings(DraritixFolders.FormerSettings, DraritixFolders.Product);
#pragma warning restore CS0618
            var settings = DriveSettings.Load(DriveSettings.DefaultPath);
            DriveTexts.Current.Use(settings.Language);
            var http = new HttpClient();
            var model = new DriveConfigurationModel(settings, DriveSettings.DefaultPath, new ConnectClient(http, new Uri(settings.ConnectIssuer), settings.CredentialsServer), new CredentialsServerClient(http, new Uri(settings.CredentialsServer)), new SystemBrowser(), new EngineLauncher(FindEngineExecutable()))
            {
                Dispatch = action => Dispatcher.UIThread.Post(action),
                ApplyStartWithWindows = enabled => {
#pragma warning disable CS0618
                    WindowsStartup.Apply(enabled, Environment.ProcessPath);
#pragma warning restore CS0618
                },
                LinkStatusInExplorer = mayAsk => Task.Run<bool?>(() => ExplorerStatusRegistrar.RegisterExplorerStatus(FindEngineExecutable(), mayAsk)),
                ReadTraceSettings = DriveTrace.GetSettings,
                ApplyTraceSettings = DriveTrace.ApplySettings,
                DefaultTraceFolder = () => EngineLauncher.EnvironmentTraceFolder
                    ?? DriveTrace.DefaultFolder,
                CurrentTraceFile = () => DriveTrace.CurrentFile
            };
            // History is loaded before the model reaches the windows.
            model.LoadHistory();
            return (model, settings);
        }

        (DriveConfigurationModel, DriveSettings) CreateDesignModel()
        {
            // The scenario lookup may give null; ShowDesignWindow then shows nothing. Design data
            // lives under LocalApplicationData, and the sync root under the user profile.
            designScenario = DesignScenario.Find(Program.DesignView);
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Draritix.Drive", "Design");
            string syncRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Draritix Drive");
            (DriveConfigurationModel model, DriveSettings settings) = DesignModelFactory.Create(designScenario, root, syncRoot);
            // A theme loader is created only when the named or found theme file exists. Its
            // callback reaches the design window through a null check because that window may not
            // exist yet. Messages that start with "Theme not applied" (ordinal match) are also
            // reported as model problems.
            string? themePath = Program.ThemeName ?? ThemeLoader.FindSource();
            if (themePath != null && File.Exists(themePath))
            {
                themeLoader = new ThemeLoader(Path.GetFullPath(themePath), message => {
                    designWindow?.ShowThemeStatus(message);
                    if (message.StartsWith("Theme not applied", StringComparison.Ordinal))
                    {
                        model.ReportProblem(message);
                    }
                });
            }

            return (model, settings);
        }

        /// <summary>
        /// Places the design window 12 pixels to the right of the main window. For example, a main
        /// window at X=100, 800 wide at scaling 1.5, gives 100 + 1200 + 12 = 1312. The theme loads
        /// after the window is shown, so status messages have a place to appear.
        /// </summary>
        void ShowDesignWindow()
        {
            if (designScenario == null)
            {
                return;
            }

            designWindow = new DesignWindow(designScenario, themeLoader) { Icon = windowIcon };
            designWindow.Closing += OnDesignWindowClosing;
            designWindow.Show();
            var main = desktopLifetime?.MainWindow as Window;
            if (main != null)
            {
                designWindow.Position = new PixelPoint(main.Position.X + (int)(main.Bounds.Width * main.DesktopScaling) + 12, main.Position.Y);
            }

            themeLoader?.Load();
        }

        public bool IsQuitting => quitRequested;

        /// <summary>
        /// The flag must be set before Shutdown, or the Closing handlers would cancel the closes.
        /// </summary>
        public void Quit()
        {
            quitRequested = true;
            desktopLifetime?.Shutdown();
        }

        /// <summary>
        /// Loads the language itself because the beta check runs before the model exists. Closing
        /// the notice shuts the app down with exit code 1.
        /// </summary>
        static void ShowBetaOverWindow(IClassicDesktopStyleApplicationLifetime desktop, BetaPeriodOverException exception)
        {
            DriveTexts.Current.Use(DriveSettings.Load(DriveSettings.DefaultPath).Language);
            var close = new Button { Content = DriveTexts.Current.Get("fenladex_drv_close"), HorizontalAlignment = HorizontalAlignment.Right };
            close.Classes.Add("accent");
            var window = new Window
            {
                Title = "Draritix Drive",
                Width = 460,
                SizeToContent = SizeToContent.Height,
                CanResize = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new StackPanel
                {
                    Margin = new Thickness(24),
                    Spacing = 16,
                    Children =
                    {
                        new TextBlock { Text = DriveTexts.Current.Get("fenladex_drv_beta_over_title"), Classes = { "title" } },
                        new TextBlock
                        {
                            Text = DriveTexts.Current.Format("fenladex_drv_beta_over", exception.EndsUtc.ToLocalTime().ToString("D", CultureInfo.CurrentCulture)),
                            TextWrapping = TextWrapping.Wrap
                        },
                        close
                    }
                }
            };
            close.Click += (_, _) => window.Close();
            window.Closed += (_, _) => desktop.Shutdown(1);
            desktop.MainWindow = window;
            window.Show();
        }

        /// <summary>
        /// Removes startup and open-online registration, then runs the engine with --unregister and
        /// waits for it. Returns the engine's exit code, or 1 when Process.Start returns null.
        /// </summary>
        internal static int UnregisterStartup()
        {
#pragma warning disable CS0618
            WindowsStartup.Apply(false, null);
            WindowsStartup.UnregisterOpenOnline();
#pragma warning restore CS0618

            var psi = new ProcessStartInfo(FindEngineExecutable(), "--unregister") { UseShellExecute = false, CreateNoWindow = true };
            using var process = Process.Start(psi);
            if (process == null)
            {
                return 1;
            }

            process.WaitForExit();
            return process.ExitCode;
        }

        /// <summary>
        /// Does nothing if called before startup has built the model.
        /// </summary>
        public async Task DiscoverAfterLicenseChangeAsync()
        {
            if (configurationModel != null)
            {
                await DiscoverConnectionsAsync(configurationModel);
            }
        }

        /// <summary>
        /// Reuses the lifetime's existing MainWindow. Only a newly created window gets the design
        /// title and the hide-on-close handler, so the handler is attached once. A minimized window
        /// is restored before activation.
        /// </summary>
        void ShowMainWindow()
        {
            if (desktopLifetime == null || configurationModel == null)
            {
                return;
            }

            var existing = desktopLifetime.MainWindow as MainWindow;
            var window = existing ?? new MainWindow { DataContext = configurationModel, Icon = windowIcon };
            if (existing == null && designScenario != null)
            {
                window.Title = "Draritix Drive - design: " + designScenario.Name;
            }

            if (existing == null)
            {
                window.Closing += (_, e) => {
                    if (!quitRequested)
                    {
                        e.Cancel = true;
                        window.Hide();
                    }
                };
                desktopLifetime.MainWindow = window;
            }

            window.Show();
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            window.Activate();
        }

        void OnDesignWindowClosing(object? _, WindowClosingEventArgs e)
        {
            if (!quitRequested)
            {
                e.Cancel = true;
                designWindow?.Hide();
            }
        }

        void CreateTrayIcon()
        {
            var open = new NativeMenuItem(DriveTexts.Current.Get("fenladex_drv_open_draritix_drive"));
            open.Click += (_, _) => ShowMainWindow();
            // The label comes from the model's PauseText and is refreshed on any property change.
            var pause = new NativeMenuItem(configurationModel?.PauseText ?? DriveTexts.Current.Get("fenladex_drv_pause"));
            pause.Click += (_, _) => {
                // The pause item toggles: a running drive pauses, and a paused one starts only if
                // CanStart.
                configurationModel?.TogglePause();
            };
            var quit = new NativeMenuItem(DriveTexts.Current.Get("fenladex_drv_quit_draritix_drive"));
            quit.Click += (_, _) => {
                Quit();
            };
            if (configurationModel != null)
            {
                configurationModel.PropertyChanged += (_, _) => pause.Header = configurationModel.PauseText;
            }

            trayIcon = new TrayIcon { Icon = windowIcon, ToolTipText = "Draritix Drive", Menu = new NativeMenu { open, pause, new NativeMenuItemSeparator(), quit } };
            trayIcon.Clicked += (_, _) => ShowMainWindow();
            if (configurationModel != null)
            {
                // The license dialog is owned by the lifetime's current MainWindow.
                configurationModel.LicenseRequired += message => _ = LicenseWindow.ShowAsync(desktopLifetime!.MainWindow!, configurationModel, message);
            }

            // The tray tracks activity only when the model provides it; every activity change
            // recomputes the icon.
            if (configurationModel?.ConnectionActivity != null)
            {
                configurationModel.ConnectionActivity.PropertyChanged += (_, _) => UpdateTrayIcon();
                configurationModel.StartConnectionActivity();
            }

            // Rebuilds all three menu labels in the new language.
            DriveTexts.Current.LanguageChanged += () => {
                open.Header = DriveTexts.Current.Get("fenladex_drv_open_draritix_drive");
                pause.Header = configurationModel?.PauseText;
                quit.Header = DriveTexts.Current.Get("fenladex_drv_quit_draritix_drive");
            };
            TrayIcon.SetIcons(this, new TrayIcons { trayIcon });
        }

        void UpdateTrayIcon()
        {
            DriveConfigurationModel? m = configurationModel;
            DriveActivityModel? activity = m?.ConnectionActivity;
            if (trayIcon == null || m == null || activity == null)
            {
                return;
            }

            // Default applies when the drive is not running, or is starting or stopping;
            // LegacyManual applies when activity is unknown. Band "Heavy" maps to Legacy,
            // "Saturated" to Manual, and anything else to Default. For example, a running drive
            // with a known "Heavy" band gets Legacy.
            StartMode band = !m.IsRunning || m.IsStarting || m.IsStopping
                ? StartMode.Default
                : !activity.IsKnown ? StartMode.LegacyManual
                : activity.Band switch { "Heavy" => StartMode.Legacy, "Saturated" => StartMode.Manual, _ => StartMode.Default };
            // For an unchanged band the icon is not rebuilt; only the Legacy and Manual tooltips
            // are refreshed, so their numbers stay current.
            if (band == trayState)
            {
                if (band is StartMode.Legacy or StartMode.Manual)
                {
                    trayIcon.ToolTipText = BuildTrayTooltip(activity);
                }

                return;
            }

            trayState = band;
            // Returning to Default restores the plain app icon and tooltip.
            if (band == StartMode.Default)
            {
                trayIcon.Icon = windowIcon;
                trayIcon.ToolTipText = "Draritix Drive";
                return;
            }

            (byte r, byte g, byte b) = activity.DotColour;
            // The badge icon is built from the app icon plus an indicator painted in the
            // activity's dot colour.
            trayIcon.Icon = WindowIconFactory.CreateWindowIcon(new Uri("avares://Draritix.Drive.App/Assets/draritix-drive.ico"), ConnectionActivityIndicator.Paint(r, g, b, false));
            trayIcon.ToolTipText = BuildTrayTooltip(activity);
        }

        /// <summary>
        /// Unknown activity gives the name plus the unknown text. Otherwise the tooltip shows the
        /// percentage, the window seconds (5 when there is no Activity) and the in-flight count (0
        /// when there is no Activity).
        /// </summary>
        string BuildTrayTooltip(DriveActivityModel activity)
        {
            if (!activity.IsKnown)
            {
                return "Draritix Drive" + Environment.NewLine + DriveTexts.Current.Get("fenladex_drv_activity_unknown");
            }

            return "Draritix Drive" + Environment.NewLine
                + DriveTexts.Current.Format("fenladex_drv_activity_tooltip", activity.Percentage,
                    activity.Activity?.WindowSeconds ?? 5, activity.Activity?.InFlight ?? 0);
        }

        /// <summary>
        /// The asset stream is disposed once the WindowIcon has been built from it.
        /// </summary>
        static WindowIcon LoadAppIcon()
        {
            using Stream stream = AssetLoader.Open(new Uri("avares://Draritix.Drive.App/Assets/draritix-drive.ico"));
            return new WindowIcon(stream);
        }
    }
}

using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using Draritix.Basics;

// WINFORMS-BEHANDELING: Bounds/Location/Size zijn in alle DPI-modi logische
// pixels (geen DPI-schaling door Windows Forms). Monitoridentificatie loopt
// via Screen.DeviceName (stabieler dan de index in Screen.AllScreens).
namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Keeps main window Bounds/Location/Size in the user settings.
/// Only application-scope buckets (GetCurrent) are used, never per-data-access-provider buckets.
/// Given issues with WindowState, StartPosition and Bounds, restores the main window position on application startup,
/// using WINDOWPLACEMENT.
/// </summary>
[SupportedOSPlatform("windows10.0")]
public static class WindowPlacementPersistence {
    /// <summary>
    /// Delay before saving after the last move or resize.
    /// </summary>
    private const int DebounceMs = 500;

    /// <summary>
    /// Window does sit in the frame of the monitor as a whole, without taking into account the task bar.
    /// </summary>
    private const int FitTolerancePixels = 8;

    /// <summary>
    /// For Windows Forms main window: restores Bounds/WindowState in OnLoad
    /// and saves Bounds/WindowState to GetCurrent via debounce on LocationChanged/SizeChanged and FormClosing.
    /// </summary>
    public static void Attach(
        GlobalState owner, ExecutionOptions executionOptions, System.Windows.Forms.Form mainForm) {
        bool isRestoring = false;

        bool armed = false;

        (System.Drawing.Rectangle Bounds, bool Maximized)? target =
            TryGetRememberedPlacement(owner, executionOptions, mainForm);

        // When nothing is remembered no pass runs at all, but the window is still armed on Load so
        // that later moves get saved.
        if (target.HasValue) {
            // Pass 1, Forms-specific: WindowState = Normal + explicit Bounds.

            if (mainForm.IsHandleCreated) {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Main window '{mainForm.Name}' already has a handle when attaching placement persistence; the pass before handle creation is skipped and only the pass on Load applies.",
                    "itgenwpp001",
                    loggingLevel: LoggingLevel.Warning);
            } else {
                // Earlier push (handle not yet created): the window can arrange itself directly at the position
                // where it opens; pass 2 on Load is mainly safety net.
                isRestoring = true;

                try {
                    // Normal is set before Bounds because assigning Bounds to a maximized form
                    // only changes its restore bounds. Manual keeps the StartPosition from moving
                    // the window away from these bounds when the handle is created.
                    mainForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    mainForm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    mainForm.Bounds = target.Value.Bounds;
                } finally {
                    isRestoring = false;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Main window '{mainForm.Name}' placement pass 1 (before handle creation): Bounds={mainForm.Bounds}, WindowState={mainForm.WindowState}, StartPosition={mainForm.StartPosition}.",
                    "itgenwpp003",
                    loggingLevel: LoggingLevel.Debug);
            }
        }

        mainForm.Load += (_, _) => {
            if (target.HasValue) {
                isRestoring = true;

                try {
                    // Bounds are assigned again because pass 1 may have been skipped or overridden
                    // during handle creation.
                    mainForm.Bounds = target.Value.Bounds;

                    // Maximized is applied through SetWindowPlacement with rcNormalPosition set to
                    // the remembered bounds, so that restoring from maximized later returns the
                    // window to those bounds instead of to whatever provisional bounds Show left
                    // behind.
                    if (target.Value.Maximized) {
                        NativeMethods.WINDOWPLACEMENT placement = new();
                        placement.length = Marshal.SizeOf(placement);
                        bool haveData = NativeMethods.GetWindowPlacement(mainForm.Handle, ref placement);

                        if (haveData) {
                            placement.showCmd = NativeMethods.SW_SHOWMAXIMIZED;
                            placement.rcNormalPosition = ToRect(target.Value.Bounds);
                            NativeMethods.SetWindowPlacement(mainForm.Handle, ref placement);
                        }
                    }
                } finally {
                    isRestoring = false;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Main window '{mainForm.Name}' placement pass 2 (Load): Bounds={mainForm.Bounds}, WindowState={mainForm.WindowState}, RestoreBounds={mainForm.RestoreBounds}.",
                    "itgenwpp003",
                    loggingLevel: LoggingLevel.Debug);
            }

            // Arm only after the restore; the later intermediate steps during Show (Normal with provisional
            // start bounds before the maximized state is applied) are thus ignored.
            armed = true;
        };

        mainForm.Shown += (_, _) =>
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Main window '{mainForm.Name}' shown at Bounds={mainForm.Bounds}, WindowState={mainForm.WindowState}.",
                "itgenwpp004",
                loggingLevel: LoggingLevel.Debug);

        System.Windows.Forms.Timer? debounce = null;

        void ScheduleSave() {
            // Saving before Load has finished would store the transient bounds of pass 1 or of
            // Show instead of the user's placement; isRestoring also suppresses the events raised
            // by the code's own Bounds assignments.
            if (!armed || isRestoring) {
                return;
            }

            if (debounce == null) {
                debounce = new System.Windows.Forms.Timer {
                    Interval = DebounceMs
                };
                debounce.Tick += (_, _) => {
                    debounce.Stop();
                    SaveCurrent(owner, executionOptions, mainForm);
                };
            }

            // Stop followed by Start restarts the interval, so only the last of a burst of move or
            // resize events leads to a save, DebounceMs after it.
            debounce.Stop();
            debounce.Start();
        }

        mainForm.LocationChanged += (_, _) => ScheduleSave();
        mainForm.SizeChanged += (_, _) => ScheduleSave();

        mainForm.FormClosing += (_, _) => {
            // A pending tick is cancelled because the save below already covers it; without this a
            // tick could still fire while the form is closing.
            debounce?.Stop();

            // If the form closes before Load ever ran, nothing is saved, so a failed startup
            // cannot overwrite the remembered placement.
            if (armed) {
                SaveCurrent(owner, executionOptions, mainForm);
            }
        };
    }

    /// <summary>
    /// For the Tetra3d WPF window: restores the placement on SourceInitialized,
    /// regardless of the DPI-awareness of the application, and saves it via debounce on
    /// LocationChanged/SizeChanged/StateChanged and on Closing.
    /// Given issues with WindowState, StartPosition and Bounds, restores the main window position on application startup,
    /// using WINDOWPLACEMENT.
    /// </summary>
    public static void Attach(
        GlobalState owner, ExecutionOptions executionOptions, System.Windows.Window mainWindow) {
        bool isRestoring = false;

        // Before SourceInitialized (handle exists, window not yet drawn): set placement via native
        // call instead of via WPF Left/Top/Width/Height, so that any DPI-awareness bridge
        // does not reinterpret the coordinates afterwards.
        mainWindow.SourceInitialized += (_, _) => {
            isRestoring = true;

            try {
                // The window is only switched to Manual when a placement was actually applied, so
                // without remembered settings WPF keeps its own startup location.
                if (TrySetRememberedPlacement(
                        owner, executionOptions, new System.Windows.Interop.WindowInteropHelper(mainWindow).Handle)) {
                    mainWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                }
            } finally {
                isRestoring = false;
            }
        };

        // Dispatcher-based debounce, instead of the System.Windows.Forms.Timer, so that the save
        // runs on the WPF dispatcher thread.
        System.Windows.Threading.DispatcherTimer? debounce = null;

        void ScheduleSave() {
            // Unlike the Forms variant there is no armed flag; saving is suppressed only while
            // SourceInitialized applies the placement.
            if (isRestoring) {
                return;
            }

            if (debounce == null) {
                debounce = new System.Windows.Threading.DispatcherTimer {
                    Interval = TimeSpan.FromMilliseconds(DebounceMs)
                };
                debounce.Tick += (_, _) => {
                    debounce.Stop();
                    SaveCurrent(
                        owner, executionOptions,
                        new System.Windows.Interop.WindowInteropHelper(mainWindow).Handle);
                };
            }

            debounce.Stop();
            debounce.Start();
        }

        mainWindow.LocationChanged += (_, _) => ScheduleSave();
        mainWindow.SizeChanged += (_, _) => ScheduleSave();
        // StateChanged is also watched because maximizing or restoring need not change Location or
        // Size in WPF, yet it changes the stored maximized flag.
        mainWindow.StateChanged += (_, _) => ScheduleSave();

        mainWindow.Closing += (_, _) => {
            debounce?.Stop();

            SaveCurrent(
                owner, executionOptions,
                new System.Windows.Interop.WindowInteropHelper(mainWindow).Handle);
        };
    }

    /// <summary>
    /// Applies to the logon window alone: on opening, it centers on the screen
    /// the user last used, if that screen is present. Consequently, each WindowStartupLocation
    /// "CenterScreen" (for example TTETRA3D001's; fixed at product build time),
    /// is overridden at runtime using per-user remembered placement.
    /// If there is no remembered screen or that screen is no longer present,
    /// the default of centering on the primary screen applies.
    /// </summary>
    public static void CenterOnRememberedScreen(
        GlobalState owner, ExecutionOptions executionOptions, System.Windows.Window logOnWindow) {
        logOnWindow.SourceInitialized += (_, _) => {
            // Returns false when no screen is remembered or it has gone; WindowStartupLocation is
            // then left as set on the window.
            if (TryCenterOnRememberedScreen(
                    owner, executionOptions,
                    new System.Windows.Interop.WindowInteropHelper(logOnWindow).Handle)) {
                logOnWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            }
        };
    }

    /// <summary>
    /// Returns Bounds (incl. maximized flag) from GetCurrent, if any known at all
    /// and if the remembered screen is still present and Bounds still approximately fit it. Otherwise
    /// returns the top left of the working area of the remembered or primary screen with the
    /// current size of the form, maximized.
    /// </summary>
    private static (System.Drawing.Rectangle Bounds, bool Maximized)? TryGetRememberedPlacement(
        GlobalState owner, ExecutionOptions executionOptions,
        System.Windows.Forms.Form mainForm) {
        ProductInstallationUserSettings settings = ProductInstallationUserSettings.GetCurrent(
            owner, executionOptions);

        // All four coordinates must be present; with any missing, nothing is restored and the form
        // opens where its own StartPosition puts it.
        if (!settings.MainWindowX.HasValue ||
            !settings.MainWindowY.HasValue ||
            !settings.MainWindowWidth.HasValue ||
            !settings.MainWindowHeight.HasValue) {
            return null;
        }

        System.Drawing.Rectangle remembered = new(
            settings.MainWindowX.Value,
            settings.MainWindowY.Value,
            settings.MainWindowWidth.Value,
            settings.MainWindowHeight.Value);

        // Screens are matched by DeviceName; when MainWindowScreenDeviceName is null no screen
        // matches and the fallback below is used.
        System.Windows.Forms.Screen? rememberedScreen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(
            e => e.DeviceName == settings.MainWindowScreenDeviceName);

        System.Drawing.Rectangle? toleratedScreenBounds =
            rememberedScreen == null
                ? (System.Drawing.Rectangle?)null
                : System.Drawing.Rectangle.Inflate(rememberedScreen.Bounds, FitTolerancePixels, FitTolerancePixels);

        // Contains requires the whole remembered rectangle to lie within the screen grown by
        // FitTolerancePixels on every side. Example: screen 0,0,1920,1080 becomes -8,-8,1936,1096,
        // so a maximized-like rectangle at -7,-7 still fits, but one at -9,0 does not.
        bool fits = toleratedScreenBounds.HasValue && toleratedScreenBounds.Value.Contains(remembered);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Read main window placement: bounds={remembered}, screen='{settings.MainWindowScreenDeviceName}', maximized={settings.MainWindowIsMaximized}. " +
            $"Remembered screen found: {rememberedScreen != null} (bounds={rememberedScreen?.Bounds}). Fits (with {FitTolerancePixels}px tolerance): {fits}. " +
            $"All current screens: {string.Join("; ", System.Windows.Forms.Screen.AllScreens.Select(e => $"'{e.DeviceName}'={e.Bounds}"))}.",
            "itgenwpp002",
            loggingLevel: LoggingLevel.Debug);

        if (fits) {
            return (remembered, settings.MainWindowIsMaximized ?? false);
        }

        // remembered screen is no longer present or bounds do not fit: safetynet; position at top left of the
        // remembered screen (or the primary screen) at the current size, maximized.
        System.Windows.Forms.Screen targetScreen = rememberedScreen ??
                                                   System.Windows.Forms.Screen.PrimaryScreen!;

        // Fallback keeps the form's current size as the restore size and always maximizes, so the
        // window opens filling the chosen screen whatever the stored bounds were.
        return (new System.Drawing.Rectangle(
                    targetScreen.WorkingArea.X,
                    targetScreen.WorkingArea.Y,
                    mainForm.Width,
                    mainForm.Height), Maximized: true);
    }

    /// <summary>
    /// After debounce and in FormClosing: saves Bounds, the screen containing those Bounds and maximized state to GetCurrent.
    /// </summary>
    private static void SaveCurrent(
        GlobalState owner, ExecutionOptions executionOptions, System.Windows.Forms.Form mainForm) {
        // When the form is maximized or minimized, Bounds holds the maximized or minimized
        // rectangle, so RestoreBounds is saved instead; otherwise a maximized window would reopen
        // with full-screen normal bounds.
        System.Drawing.Rectangle rememberedBounds = mainForm.WindowState == System.Windows.Forms.FormWindowState.Normal
            ? mainForm.Bounds
            : mainForm.RestoreBounds;

        // FromRectangle picks the screen holding the largest part of the rectangle, or the nearest
        // one, so a screen is always stored even for bounds off all screens.
        System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromRectangle(rememberedBounds);

        ProductInstallationUserSettings settings = ProductInstallationUserSettings.GetCurrent(
            owner, executionOptions);

        settings.MainWindowScreenDeviceName = screen.DeviceName;
        settings.MainWindowX = rememberedBounds.X;
        settings.MainWindowY = rememberedBounds.Y;
        settings.MainWindowWidth = rememberedBounds.Width;
        settings.MainWindowHeight = rememberedBounds.Height;
        settings.MainWindowIsMaximized = mainForm.WindowState == System.Windows.Forms.FormWindowState.Maximized;

        settings.Save(owner, executionOptions);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Saved main window placement: bounds={rememberedBounds}, screen='{screen.DeviceName}', maximized={settings.MainWindowIsMaximized}, currentWindowState={mainForm.WindowState}.",
            "itgenwpp005",
            loggingLevel: LoggingLevel.Debug);
    }

    /// <summary>
    /// For WPF Window, specifically Tetra3d: applies the placement from GetCurrent via WINDOWPLACEMENT, if any known at all.
    /// When the remembered screen is still present and the bounds fit, those bounds and maximized state are used;
    /// otherwise the window is maximized at the top left of the remembered or primary screen.
    /// </summary>
    private static bool TrySetRememberedPlacement(
        GlobalState owner, ExecutionOptions executionOptions, nint hWnd) {
        ProductInstallationUserSettings settings = ProductInstallationUserSettings.GetCurrent(
            owner, executionOptions);

        if (!settings.MainWindowX.HasValue ||
            !settings.MainWindowY.HasValue ||
            !settings.MainWindowWidth.HasValue ||
            !settings.MainWindowHeight.HasValue) {
            return false;
        }

        NativeMethods.WINDOWPLACEMENT placement = new();
        placement.length = Marshal.SizeOf(placement);

        // Without the current placement the length and flags needed by SetWindowPlacement are
        // unknown, so the remembered placement is not applied.
        if (!NativeMethods.GetWindowPlacement(hWnd, ref placement)) {
            return false;
        }

        System.Drawing.Rectangle remembered = new(
            settings.MainWindowX.Value,
            settings.MainWindowY.Value,
            settings.MainWindowWidth.Value,
            settings.MainWindowHeight.Value);

        System.Windows.Forms.Screen? rememberedScreen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(
            e => e.DeviceName == settings.MainWindowScreenDeviceName);

        System.Drawing.Rectangle? toleratedScreenBounds =
            rememberedScreen == null
                ? (System.Drawing.Rectangle?)null
                : System.Drawing.Rectangle.Inflate(rememberedScreen.Bounds, FitTolerancePixels, FitTolerancePixels);

        bool fits = toleratedScreenBounds.HasValue && toleratedScreenBounds.Value.Contains(remembered);

        if (fits) {
            placement.showCmd =
                settings.MainWindowIsMaximized == true
                    ? NativeMethods.SW_SHOWMAXIMIZED
                    : NativeMethods.SW_SHOWNORMAL;
            placement.rcNormalPosition = ToRect(remembered);
        } else {
            // Only the width and height of the current normal position are kept; the position is
            // replaced by the top left of the working area of the chosen screen.
            System.Drawing.Rectangle restoredSize = ToRectangle(placement.rcNormalPosition);
            System.Windows.Forms.Screen toPlaceOn = rememberedScreen ?? System.Windows.Forms.Screen.PrimaryScreen!;

            placement.showCmd = NativeMethods.SW_SHOWMAXIMIZED;
            placement.rcNormalPosition = ToRect(new System.Drawing.Rectangle(
                toPlaceOn.WorkingArea.X,
                toPlaceOn.WorkingArea.Y,
                restoredSize.Width,
                restoredSize.Height));
        }

        NativeMethods.SetWindowPlacement(hWnd, ref placement);

        return true;
    }

    /// <summary>
    /// Saves Left/Top/Width/Height of the WPF window and the screen containing it to GetCurrent,
    /// using WINDOWPLACEMENT, consistent with TrySetRememberedPlacement.
    /// </summary>
    private static void SaveCurrent(
        GlobalState owner, ExecutionOptions executionOptions, nint hWnd) {
        NativeMethods.WINDOWPLACEMENT placement = new();
        placement.length = Marshal.SizeOf(placement);

        // When the placement cannot be read, nothing is written, leaving the previously saved
        // settings in place.
        if (!NativeMethods.GetWindowPlacement(hWnd, ref placement)) {
            return;
        }

        // Usually rcNormalPosition, even when currently in maximized or minimized state.
        System.Drawing.Rectangle rememberedBounds = ToRectangle(placement.rcNormalPosition);
        System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromRectangle(rememberedBounds);

        ProductInstallationUserSettings settings = ProductInstallationUserSettings.GetCurrent(
            owner, executionOptions);

        settings.MainWindowScreenDeviceName = screen.DeviceName;
        settings.MainWindowX = rememberedBounds.X;
        settings.MainWindowY = rememberedBounds.Y;
        settings.MainWindowWidth = rememberedBounds.Width;
        settings.MainWindowHeight = rememberedBounds.Height;
        // Maximized is read from showCmd and the bounds from rcNormalPosition, so a maximized
        // window stores its restore size together with the flag, mirroring how
        // TrySetRememberedPlacement applies them.
        settings.MainWindowIsMaximized = placement.showCmd == NativeMethods.SW_SHOWMAXIMIZED;

        settings.Save(owner, executionOptions);
    }

    /// <summary>
    /// Sets the logon window to the remembered screen, if known and still present:
    /// center that screen by changing rcNormalPosition (shown normal) via WINDOWPLACEMENT
    /// on SourceInitialized.
    /// </summary>
    private static bool TryCenterOnRememberedScreen(
        GlobalState owner, ExecutionOptions executionOptions, nint hWnd) {
        string? rememberedDeviceName = ProductInstallationUserSettings.GetCurrent(owner, executionOptions)
                       .MainWindowScreenDeviceName;

        // An empty device name is treated like a missing one, because no screen would match it.
        if (string.IsNullOrEmpty(rememberedDeviceName)) {
            return false;
        }

        System.Windows.Forms.Screen? rememberedScreen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(
            e => e.DeviceName == rememberedDeviceName);

        if (rememberedScreen == null) {
            return false;
        }

        NativeMethods.WINDOWPLACEMENT placement = new();
        placement.length = Marshal.SizeOf(placement);

        if (!NativeMethods.GetWindowPlacement(hWnd, ref placement)) {
            return false;
        }

        System.Drawing.Rectangle restoredSize = ToRectangle(placement.rcNormalPosition);
        System.Drawing.Rectangle restoredBounds = rememberedScreen.WorkingArea;

        // Centers the current normal size in the working area, which excludes the task bar.
        // Example: working area 0,0,1920,1040 and window 600x400 give left 660, top 320. A window
        // larger than the area gets a negative offset and overhangs both sides equally.
        int left = restoredBounds.X + (restoredBounds.Width - restoredSize.Width) / 2;
        int top = restoredBounds.Y + (restoredBounds.Height - restoredSize.Height) / 2;

        placement.showCmd = NativeMethods.SW_SHOWNORMAL;
        placement.rcNormalPosition = ToRect(new System.Drawing.Rectangle(left, top, restoredSize.Width, restoredSize.Height));

        NativeMethods.SetWindowPlacement(hWnd, ref placement);

        return true;
    }

    /// <summary>
    /// RECT holds right and bottom edges, not width and height; Rectangle.Right and Bottom are
    /// exclusive, so 10,20,300,200 becomes 10,20,310,220.
    /// </summary>
    private static NativeMethods.RECT ToRect(System.Drawing.Rectangle bounds) {
        return new NativeMethods.RECT {
            Left = bounds.Left,
            Top = bounds.Top,
            Right = bounds.Right,
            Bottom = bounds.Bottom
        };
    }

    private static System.Drawing.Rectangle ToRectangle(NativeMethods.RECT rect) {
        return System.Drawing.Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
    }
}

/*
 * Saves and restores the main window's normal bounds, maximized state and screen device name
 * through the settings of an IApplicationIntegration. Hook must be called before the window's
 * handle is created, because restoring runs on SourceInitialized. Storing runs on Closing and is
 * followed at once by saving the settings. The stored rectangle is the window's normal position,
 * so a maximized window keeps the size it returns to when restored.
 */
using System.Linq;
using System.Windows;
using System.Windows.Interop;

using Draritix.Authenticator;
using Draritix.Basics;

namespace WindowInterop;

/// <summary>
/// Keeps the main window's placement (screen, position, size, maximized) in the settings: restored when the window's
/// handle is made, stored and saved when the window closes. A placement on a screen that is no longer there is not
/// restored.
/// </summary>
internal static class WindowPlacementHelper
{
    internal static void Hook(GlobalState owner, ExecutionOptions executionOptions, Window window, IApplicationIntegration app)
    {
        // SourceInitialized is raised once the handle exists, which SetWindowPlacement needs, and
        // before the window is shown.
        window.SourceInitialized += (_, _) => Restore(window, app.Settings);
        window.Closing += (_, _) =>
        {
            Store(window, app.Settings);
            app.SaveSettings(owner, executionOptions);
        };
    }

    private static void Restore(Window window, SerializableSettings settings)
    {
        // Nothing is restored when any of the four values is missing, the width or height is zero
        // or less, or no current screen has the stored device name. For example, a placement saved
        // on a monitor that is now unplugged leaves the default placement.
        if (settings.MainWindowX is not int x || settings.MainWindowY is not int y
            || settings.MainWindowWidth is not int width || settings.MainWindowHeight is not int height
            || width <= 0 || height <= 0
            || !System.Windows.Forms.Screen.AllScreens.Any(screen => screen.DeviceName == settings.MainWindowScreenDeviceName))
        {
            return;
        }

        // Length must hold the struct size for the Win32 call. Size is turned into edges: x 100
        // and width 800 give Right 900.
        var placement = new WindowNativeMethods.WindowPlacement
        {
            Length = System.Runtime.InteropServices.Marshal.SizeOf<WindowNativeMethods.WindowPlacement>(),
            ShowCmd = settings.MainWindowIsMaximized == true ? WindowNativeMethods.ShowMaximized : WindowNativeMethods.ShowNormal,
            NormalPosition = new WindowNativeMethods.NativeRect { Left = x, Top = y, Right = x + width, Bottom = y + height }
        };

        WindowNativeMethods.SetWindowPlacement(new WindowInteropHelper(window).Handle, ref placement);
    }

    private static void Store(Window window, SerializableSettings settings)
    {
        var handle = new WindowInteropHelper(window).Handle;
        var placement = new WindowNativeMethods.WindowPlacement { Length = System.Runtime.InteropServices.Marshal.SizeOf<WindowNativeMethods.WindowPlacement>() };

        // If the placement cannot be read, the settings keep their earlier values.
        if (!WindowNativeMethods.GetWindowPlacement(handle, ref placement))
        {
            return;
        }

        settings.MainWindowScreenDeviceName = System.Windows.Forms.Screen.FromHandle(handle).DeviceName;
        settings.MainWindowX = placement.NormalPosition.Left;
        settings.MainWindowY = placement.NormalPosition.Top;
        // Size is taken back from the edges, the inverse of Restore: Left 100 and Right 900 give
        // width 800.
        settings.MainWindowWidth = placement.NormalPosition.Right - placement.NormalPosition.Left;
        settings.MainWindowHeight = placement.NormalPosition.Bottom - placement.NormalPosition.Top;
        settings.MainWindowIsMaximized = placement.ShowCmd == WindowNativeMethods.ShowMaximized;
    }
}

using System;
using System.Diagnostics;
using System.Threading;
using Avalonia;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

/// <summary>
/// The start of the Draritix Drive app: the options of its command line, one app per user, and the Avalonia app.
/// </summary>
public static class Program
{
    /// <summary>The design scenario to show (--design), null for the real drive.</summary>
    public static string? DesignView { get; private set; }

    /// <summary>The theme file the design window edits (--theme).</summary>
    public static string? ThemeName { get; private set; }

    /// <summary>Whether the app starts in the tray without its window (--tray).</summary>
    public static bool StartInTray { get; private set; }

    /// <summary>The event a second start of the app sets to have this one show its window; null where there is none.</summary>
    public static EventWaitHandle? ShowEventHandle { get; private set; }

    [STAThread]
    public static int Main(string[] args)
    {
        UnhandledExceptionHandling.RegisterProcessHandlers();

        for (int index = 0; index < args.Length; index++)
        {
            string? value = index + 1 < args.Length ? args[index + 1] : null;

            switch (args[index])
            {
                case "--design": DesignView = value ?? DesignScenarioDefault; index++; break;
                case "--theme": ThemeName = value; index++; break;
                case "--tray": StartInTray = true; break;
                // The app it replaces ends first, so the two do not hold the drive at once.
                case "--wait-for" when int.TryParse(value, out int processId):
                    WaitFor(processId);
                    index++;
                    break;
                case "--unregister": return App.UnregisterStartup();
            }
        }

        EngineLauncher.ApplyTraceSettingsToProcess();
        DriveTrace.EnsureStarted(typeof(Program).Assembly);

        // Named events exist on Windows only; a second start there asks the first one to show its window and ends.
        if (OperatingSystem.IsWindows() && DesignView == null)
        {
            ShowEventHandle = new EventWaitHandle(false, EventResetMode.AutoReset, "Draritix.Drive.Show." + Environment.UserName, out bool createdNew);

            if (!createdNew)
            {
                ShowEventHandle.Set();
                return 0;
            }
        }

        return BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .LogToTrace();

    private const string DesignScenarioDefault = Design.DesignScenario.DefaultName;

    private static void WaitFor(int processId)
    {
        try
        {
            using Process process = Process.GetProcessById(processId);
            process.WaitForExit(TimeSpan.FromSeconds(30));
        }
        catch (ArgumentException)
        {
            // The process has ended already.
        }
    }
}

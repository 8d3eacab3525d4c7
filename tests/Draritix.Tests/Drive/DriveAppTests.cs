using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Threading;
using Draritix.Drive.App;
using DriveApp = Draritix.Drive.App.App;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Drive;

/// <summary>
/// The Drive app (020) and the engine it starts: the app's start opens its main window (on Avalonia's headless
/// platform); the engine, started as the app starts it, is refused at the licence and says so over its control pipe;
/// the beta period ends on its date.
/// </summary>
[TestClass]
public class DriveAppTests
{
    /// <summary>
    /// The start of the app shows its main window with the model of the drive, and its tray menu; the licence window
    /// follows, as no licence is accepted here.
    /// </summary>
    [TestMethod]
    public void AppStartOpensTheMainWindow()
    {
        Window? shown = null;
        bool visible = false;
        object? model = null;
        Exception? failure = null;

        var thread = new Thread(() =>
        {
            try
            {
                var lifetime = new ClassicDesktopStyleApplicationLifetime { ShutdownMode = ShutdownMode.OnExplicitShutdown };

                AppBuilder.Configure<DriveApp>()
                    .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = true })
                    .SetupWithLifetime(lifetime);

                DispatcherTimer.RunOnce(() =>
                {
                    shown = lifetime.MainWindow;
                    visible = shown?.IsVisible == true;
                    model = shown?.DataContext;
                    lifetime.Shutdown();
                }, TimeSpan.FromSeconds(3));

                lifetime.Start([]);
            }
            catch (Exception exception)
            {
                failure = exception;
            }
        });

        thread.Start();
        Assert.IsTrue(thread.Join(TimeSpan.FromMinutes(5)), "the app did not end");
        Assert.IsNull(failure, failure?.ToString());

        Assert.IsInstanceOfType<MainWindow>(shown);
        Assert.IsTrue(visible);
        Assert.IsInstanceOfType<DriveConfigurationModel>(model);
    }

    /// <summary>
    /// The launcher starts the engine with the settings of the drive; the engine's repository is refused at the licence,
    /// so its control pipe answers the status with the licence reason; Enter on its console ends it, as asked.
    /// </summary>
    [TestMethod]
    public async Task EngineStartsAndReportsTheLicenceRefusalOverItsControlPipe()
    {
        var settings = new DriveSettings();
        settings.Databases.Add(DriveDatabase.Demo());
        var ended = new TaskCompletionSource<EngineExit>();

        using var engine = new EngineLauncher(Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "Draritix.Drive.Engine.exe" : "Draritix.Drive.Engine"));
        engine.Exited += exit => ended.TrySetResult(exit);
        engine.Start(settings, Path.Combine(Path.GetTempPath(), "draritix-drive-tokens.json"), null);

        DriveStatus? status = null;

        for (int attempt = 0; attempt < 90 && status == null && engine.IsRunning; attempt++)
        {
            status = await engine.GetStatusAsync(TimeSpan.FromSeconds(2), CancellationToken.None);
        }

        Assert.IsNotNull(status, "the engine did not answer");
        StringAssert.StartsWith(status.LicenseReason, "itgenlic");
        Assert.AreEqual(0, status.Connections.Count);

        engine.Stop();

        EngineExit exit = await ended.Task.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.IsTrue(exit.StopRequested);
        Assert.AreEqual(0, exit.ExitCode);
    }

    /// <summary>
    /// The engine is not started without a database.
    /// </summary>
    [TestMethod]
    public void EngineNeedsADatabase()
    {
        Assert.AreEqual("itgendrv101", Assert.ThrowsExactly<Draritix.Basics.ValidationException>(() => EngineLauncher.BuildEnvironment(new DriveSettings(), "tokens.json")).MessageCode);
    }

    /// <summary>
    /// A running engine is ended as left behind only when the app that started it is gone; a scheduled engine (app
    /// process 0) that still runs is not.
    /// </summary>
    [TestMethod]
    public void OnlyAnEngineOfAGoneAppIsLeftBehind()
    {
        var started = new DateTime(2026, 11, 6, 10, 0, 0, DateTimeKind.Utc);
        int engine = Environment.ProcessId + 2;
        Func<int, DateTime?> startOf = process => process == engine ? started : null;

        Assert.IsFalse(EngineProcessFile.IsLeftBehind(new EngineProcessFile.Entry(engine, started, 0), startOf, Environment.ProcessId));
        Assert.IsTrue(EngineProcessFile.IsLeftBehind(new EngineProcessFile.Entry(engine, started, Environment.ProcessId + 1), startOf, Environment.ProcessId));
    }

    /// <summary>
    /// The beta ends at midnight (UTC) of 6 February 2027, and ends soon from fourteen days before.
    /// </summary>
    [TestMethod]
    public void BetaPeriodEndsOnItsDate()
    {
        var end = new DateTime(2027, 2, 6, 0, 0, 0, DateTimeKind.Utc);

        Assert.IsFalse(BetaPeriod.IsOver(end.AddTicks(-1)));
        Assert.IsTrue(BetaPeriod.IsOver(end));
        Assert.IsTrue(BetaPeriod.EndsSoon(end.AddDays(-14)));
        Assert.IsFalse(BetaPeriod.EndsSoon(end.AddDays(-14).AddTicks(-1)));
        Assert.IsFalse(BetaPeriod.EndsSoon(end));
        Assert.AreEqual(end, Assert.ThrowsExactly<BetaPeriodOverException>(() => BetaPeriod.EnsureNotOver(end)).EndsUtc);
    }
}

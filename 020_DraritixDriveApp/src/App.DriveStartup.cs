/*
 * Starts the drive side of an Avalonia desktop app in three stages: a license check that must pass
 * before anything else, package identity registration plus drive start launched without waiting,
 * and database discovery. StartDriveAsync runs the stages in that order and returns early if the
 * license stage ends the app. Every quit path sets quitRequested before calling Shutdown on
 * desktopLifetime, which may be null. The second stage runs at the same time as discovery, so the
 * two share the model concurrently.
 */
using Avalonia;
using ExplorerSyncStatus;
using Draritix.Basics;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;

namespace Draritix.Drive.App
{
    public partial class App : Avalonia.Application
    {
        /// <summary>
        /// Checks the license before anything else and ends the app when no accepted license is available;
        /// afterwards the drive is started and the databases are discovered.
        /// </summary>
        private async Task StartDriveAsync(DriveConfigurationModel model)
        {
            try
            {
                // The license is collected on a worker thread so the UI thread stays free while it
                // is read.
                DriveLicenseState licenseState =
                    await Task.Run(() => new DriveLicenseModel().Collect());

                // Each pass shows the license window once and then collects the state again, so
                // the loop ends only when a license is both loaded and accepted, or the app quits.
                while (!licenseState.IsValidLicenseLoaded || !licenseState.IsAccepted)
                {
                    DriveTrace.Write(
                        "itgendrv137",
                        LoggingLevel.Info,
                        "The license is not in order or its agreement is not accepted; show the license window before anything else.");

                    // The main window is shown first because it is used as the owner of the
                    // license window.
                    ShowMainWindow();

                    // The app also quits when the main window is missing or is not a MainWindow,
                    // since there is then no owner for the dialog.
                    if (!(desktopLifetime?.MainWindow is MainWindow owner) ||
                        !await LicenseWindow.ShowAsync(owner, model, licenseState.StatusText))
                    {
                        DriveTrace.Write(
                            "itgendrv140",
                            LoggingLevel.Info,
                            "The license window was closed without an accepted license; end the app.");

                        quitRequested = true;
                        desktopLifetime?.Shutdown();
                        return;
                    }

                    // A fresh collection is needed because accepting the window does not by itself
                    // update licenseState.
                    licenseState = await Task.Run(() => new DriveLicenseModel().Collect());
                }
            }
            catch (Exception exc)
            {
                // Any exception from the check or the window ends the app, so it never continues
                // without a checked license.
                DriveTrace.Handled(
                    "itgendrv141",
                    exc,
                    "The license could not be checked before the start; end the app rather than run unlicensed.");

                quitRequested = true;
                desktopLifetime?.Shutdown();
                return;
            }

            // The task is discarded, so it runs alongside discovery and its exceptions are not
            // observed here.
            _ = RefreshLicenseAsync(model);

            await DiscoverConnectionsAsync(model);
        }

        /// <summary>
        /// Registers the package identity of the app, restarting the app when the package is updated;
        /// otherwise the drive is started and its status is made available in the explorer.
        /// </summary>
        private async Task RefreshLicenseAsync(DriveConfigurationModel model)
        {
            // The restart arguments repeat --tray when the app was started in the tray, so a
            // relaunch keeps that mode.
            string[] again = Program.StartInTray ? new[] { "--tray" } : Array.Empty<string>();
            bool restarting = false;

            // The out value is written inside the worker lambda and read only after the await has
            // finished.
            IReadOnlyList<string> reported =
                await Task.Run(() => PackageIdentity.RegisterPackage(FindEngineExecutable(), again, out restarting));

            DriveTrace.Write(
                "itgendrv149",
                LoggingLevel.Info,
                $"Package identity of the app: {PackageIdentity.ReadPackageFamilyName() ?? "none"}; the app {(restarting ? "starts again for an update of the package" : "goes on")}. Reported: {(reported.Count == 0 ? "nothing" : string.Join(" | ", reported))}",
                reported.Count);

            foreach (string line in reported)
            {
                model.AddSupportLine(line);
            }

            // An update restart ends this process before the drive is started.
            if (restarting)
            {
                quitRequested = true;
                desktopLifetime?.Shutdown();
                return;
            }

            if (model.CanStart)
            {
                model.StartDrive();
            }

            // Polls at most 120 times at one-second intervals, about two minutes. It stops early
            // once the drive is running and no longer starting, or when CanStart turns false. For
            // example, if the drive is running after 5 seconds, the loop exits at attempt 5.
            for (int attempt = 0;
                 attempt < 120 &&
                 (model.IsStarting || !model.IsRunning) &&
                 model.CanStart;
                 attempt++)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            // Runs whether or not the drive came up within the wait.
            await model.EnsureStatusInExplorerAsync();
        }

        /// <summary>
        /// Discovers the databases when needed or when confirmed, and refreshes the list of databases afterwards.
        /// </summary>
        private static async Task DiscoverConnectionsAsync(DriveConfigurationModel model)
        {
            bool discovered = false;

            try
            {
                DiscoveryDecision decision = await Task.Run(model.DecideDiscovery);

                DriveTrace.Write(
                    "itgendrv082",
                    LoggingLevel.Info,
                    $"Discovery of databases: {decision.Need}. {decision.Reason}");

                // Run always discovers; AskThenRun discovers only after the user confirms; any
                // other value skips discovery.
                bool discover =
                    decision.Need == DiscoveryNeed.Run ||
                    (decision.Need == DiscoveryNeed.AskThenRun &&
                     await QuestionWindow.AskAsync(DriveTexts.Current.Get("fenladex_drv_discover_again_question")));

                if (discover)
                {
                    _ = await Task.Run(() => Repository.UniversalSql.DefinedDatabaseDiscovery.Run());

                    // Reached only when the discovery run returned without throwing, so a failed
                    // run is not memorized.
                    model.MemorizeDiscovery();
                    discovered = true;
                }
            }
            catch (Exception exc)
            {
                // On failure, discovered stays false, so a signed-out user gets no refresh of the
                // defined databases.
                DriveTrace.Handled(
                    "itgendrv080",
                    exc,
                    "Discovery of the databases failed; continue with the settings files that exist.");
            }

            // When signed in, the database list is refreshed whether or not discovery ran.
            if (model.IsSignedIn)
            {
                await ShutdownDriveAsync(model);
            }
            else
            {
                if (discovered)
                {
                    model.RefreshDefinedDatabases();
                }
            }
        }

        /// <summary>
        /// Refreshes the list of databases; when that fails, the app continues without the list.
        /// </summary>
        private static async Task ShutdownDriveAsync(DriveConfigurationModel model)
        {
            try
            {
                await model.RefreshDatabasesAsync(System.Threading.CancellationToken.None);
            }
            catch (Exception exc) when
              (exc is ValidationException
               or InvalidOperationException
               or HttpRequestException
               or OperationCanceledException)
            {
                // Only these four exception types are caught; any other exception propagates out
                // of DiscoverConnectionsAsync.
                DriveTrace.Handled(
                    "itgendrv070",
                    exc,
                    "The list of databases could not be refreshed; continue without the list.");
            }
        }

        private sealed class SystemBrowser : IBrowser
        {
            /// <summary>
            /// Shell execution lets the operating system choose the handler for the URI, usually
            /// the default browser.
            /// </summary>
            public void Open(Uri address)
                => Process.Start(new ProcessStartInfo(address.AbsoluteUri) { UseShellExecute = true });
        }

        private enum StartMode
        {
            Default = 0,
            Legacy = 1,
            Manual = 2,
            LegacyManual = 3
        }
    }
}

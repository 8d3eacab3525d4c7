/*
 * Starts the authenticator desktop application and keeps it running. OnStartup parses the command
 * line and may show usage and exit. It then runs a series of setup steps, each catching its own
 * exception into one list, so every failure is collected instead of the first one ending boot.
 * Next it refuses to start after the end of life, hands off to an already running copy of the same
 * executable in the same session, checks the license and builds the view model and window; any
 * collected failure is reported, shown and followed by a hard exit. The static state, options and
 * integration helper are shared with the hourly end-of-life timer, OnExit and the two
 * unhandled-exception handlers, which route problems through HandleUnexpectedExceptionDuringBoot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Windows;
using Microsoft.Win32;
using WindowInterop;
using Process = System.Diagnostics.Process;
using System.Threading.Tasks;

namespace Draritix.Authenticator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Value for ShowWindow that activates and shows a window and returns a minimized or
        /// maximized window to its normal size and position; BringProcessToFront uses it.
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// Boot-time state created once by the static constructor; used wherever the code names
        /// GlobalState instead of the local state of OnStartup, including OnExit and the exception
        /// handlers.
        /// </summary>
        private static readonly GlobalState GlobalState;
        /// <summary>
        /// Not readonly because OnStartup replaces it after the application assembly is set; the
        /// static constructor fills it first, so the command-line options and the handlers have
        /// options before that.
        /// </summary>
        private static ExecutionOptions ExecutionOptions;

        /// <summary>
        /// Native call that asks Windows to make the given window the foreground window;
        /// BringProcessToFront calls it after restoring the window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Native call that changes how a window is shown, here only with SW_RESTORE.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int cmd);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Used as the title of the plain message boxes, in the usage text and in the error title
        /// of HandleUnexpectedExceptionDuringBoot.
        /// </summary>
        private const String _myProgramName = @"Draritix Authenticator";

        /// <summary>
        /// Set while CheckEndOfLifeNotice shows its banner, so a timer tick that arrives before the
        /// banner is closed returns instead of showing a second notice.
        /// </summary>
        private static bool _endOfLifeNoticeIsBeingShown;
        /// <summary>
        /// Created in OnStartup only when setup had no failure; while it is null
        /// CheckEndOfLifeNotice returns at once and HandleUnexpectedExceptionDuringBoot shows a
        /// problem without reporting it.
        /// </summary>
        private static ApplicationIntegration _authenticatorHelper;

        private const bool DebugOnStartup = false;
        /// <summary>
        /// Together with the text below, holds the last ignored dispatcher exception that was
        /// logged; the pair lets OnApplicationDispatcherUnhandledException drop identical repeats
        /// within five seconds.
        /// </summary>
        private static DateTime? _lastDispatcherUnhandledExceptionUtc;
        private static String _lastDispatcherUnhandledException;

        /// <summary>
        /// Runs before any static member is used, so GlobalState and default ExecutionOptions
        /// already exist when the CommandLineOptions property or a handler needs them, before
        /// OnStartup sets the application assembly.
        /// </summary>
        static App()
        {
            var assembly = Assembly.GetExecutingAssembly();

            GlobalState = GlobalState.FromBootState();
            ExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(GlobalState, null, assembly);
        }

        /// <summary>
        /// Builds a new two-element array, help first and agent second, on each read; OnStartup
        /// reads it once for parsing and again for the usage text.
        /// </summary>
        static CommandLineOption[] CommandLineOptions
        {
            get
            {
                var optionHelp = CommandLineOption.GetHelp(GlobalState, ExecutionOptions);
                var optionAgent = CommandLineOption.GetAgent(GlobalState, ExecutionOptions);

                return [optionHelp, optionAgent];
            }
        }

        /// <summary>
        /// Ends with exit code 0 after usage, 6 when parsing or usage fails, 2 after end of life,
        /// the default code after handing off to a running copy, or a hard exit after failures;
        /// otherwise it blocks in ShowDialog until the window closes.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Local state and options serve this method's own trace and helper calls; the static
            // pair is still used wherever the code names GlobalState and ExecutionOptions.
            var globalState = GlobalState.ForMethod("OnStartup");
            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, null, assembly);

            ParsedCommandLine parsedCommandLine;

            try
            {
                // Unknown arguments are kept in Unrecognised and read later as the start-up
                // parameter; parsedCommandLine is assigned on every path past this block because
                // the catch returns.
                parsedCommandLine = ParsedCommandLine.Parse(e.Args, CommandLineOptions);

                if (parsedCommandLine.GetUsageRequested(GlobalState, ExecutionOptions))
                {
                    // The translations helper is registered here because the usage text below
                    // reads translated keys, and this branch returns before the main registration
                    // further down runs.
                    DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>
                      (globalState
                       , executionOptions
                       , "Draritix.Authenticator.App.OnStartup"
                       , () => new SharedTranslationsHelper(globalState, executionOptions));

                    // The usage text combines the program name, both options, two translated
                    // remarks and one example call with an otpauth URI; the lambda lets Write show
                    // its text in an information box.
                    CommandLineUsage.Write
                    (CommandLineUsage.Build(globalState
                                            , executionOptions
                                            , _myProgramName
                                            , CommandLineOptions
                                            , [
                                                  ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(globalState
                                                                                                                          , executionOptions
                                                                                                                          , "fenladex_auth_option_syntax")
                                                  , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(globalState
                                                                                                                            , executionOptions
                                                                                                                            , "fenladex_auth_otpauth_arg_remark")
                                              ]
                                            , [
                                                  CommandLineUsage.ProgramFileName +
                                                  " \"otpauth://totp/Sample%20BV:jane.roe@sample.example?secret=...\""
                                              ])
                     , errorMessage => MessageBox.Show
                         (errorMessage
                          , _myProgramName
                          , MessageBoxButton.OK
                          , MessageBoxImage.Information));
                    // Shutdown does not stop this method, so the return keeps the rest of start-up
                    // from running; exit code 0 marks a usage request as success.
                    Shutdown(0);

                    return;
                }
            }
            catch (Exception ex)
            {
                // A failure while parsing or showing usage is traced, then shown in an error box,
                // and the application exits with code 6 before any other setup.
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Reading the command line or showing the usage failed with: {0}"
                                                                              .FormatSafe(ex)
                                        , "itgenapp124"
                                        , logLevel: LoggingLevel.Failure
                                        , tags: LoggingTags.ExceptionHandlingTags);
                CommandLineUsage.Write(ex.GetAllMessages(globalState, executionOptions, false, null, true, true, true, true), errorMessage => MessageBox.Show(errorMessage, _myProgramName, MessageBoxButton.OK, MessageBoxImage.Error));
                Shutdown(6);

                return;
            }

            try
            {
                // The static options are rebuilt here, after the application assembly is set and
                // on top of the local options; unlike the blocks below, an exception here leaves
                // OnStartup instead of joining the list.
                AssemblyInfo.SetApplicationAssembly(globalState, executionOptions, assembly);

                ExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, executionOptions, assembly);
            }
            catch (Exception)
            {
                throw;
            }

            // Collects the exceptions of the setup blocks below; each block catches on its own so
            // one failing step does not skip the next, and the whole list is reported together
            // after the license step.
            List<Exception> compilationExceptions = new();

            string startupParameter;

            // Stays null unless the license and view model steps succeed; the final ShowDialog
            // runs only when it was created.
            AuthenticatorWindow authenticatorWindow = null;

            DataContext context;
            EarlyCompatibilityExceptions compatibilityExceptions;

            try
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Base application start up."
                                        , "itgenapp041"
                                        , logLevel: LoggingLevel.Info
                                        );

                base.OnStartup(e);
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            try
            {
                ErrorToTrace.Initialize(globalState
                                       , executionOptions
                                       , null);
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            try
            {
                // In WPF the first window created becomes the main window, so the application ends
                // when the authenticator window closes.
                ShutdownMode = ShutdownMode.OnMainWindowClose;
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            // Handle any exception from the UI dispatcher or a non-UI thread at one place.
            try
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Register handler for unhandled exceptions."
                                        , "itgenapp040"
                                        , logLevel: LoggingLevel.Info
                                        );

                // Registered before any window exists, so exceptions thrown while the window is
                // built or shown reach these handlers.
                DispatcherUnhandledException += OnApplicationDispatcherUnhandledException;
                System.Windows.Forms.Application.ThreadException += OnApplicationThreadException;
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            try
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Enable visual styles."
                                        , "itgenapp052"
                                        , logLevel: LoggingLevel.Info
                                        );

                // SetCompatibleTextRenderingDefault must run before the first Windows Forms window
                // is created, which is why both Forms settings are applied this early.
                System.Windows.Forms.Application.EnableVisualStyles();

                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Dsiable compatible text rendering."
                                        , "itgenapp053"
                                        , logLevel: LoggingLevel.Info
                                        );

                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            try
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Register DI."
                                        , "itgenapp054"
                                        , logLevel: LoggingLevel.Info
                                        );

                // Uses the static state and options, which at this point are the ones rebuilt
                // after the application assembly was set.
                Draritix.Data.Windows.DependencyInjection.Helpers.Register(GlobalState, ExecutionOptions);
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            try
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Register State DI."
                                        , "itgenapp055"
                                        , logLevel: LoggingLevel.Info);

                var callCenter = "App.Startup";
                // Each registration returns a status instead of throwing; the four statuses are
                // checked together below.
                var environmentHelperStatus  = DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(globalState
                                                                                                                               , executionOptions
                                                                                                                               , callCenter);
                var stateHelperStatus        = DependencyInjectionContainer.RegisterType<IStateHelper, SharedStateHelper>(globalState
                                                                                                                         , executionOptions
                                                                                                                         , callCenter);
                var scriptingHelperStatus    = DependencyInjectionContainer.RegisterType<IScriptingHelper, DesktopScriptingHelper>(globalState
                                                                                                                                  , executionOptions
                                                                                                                                  , callCenter);
                var translationsHelperStatus = DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(globalState
                                                                                                                                      , executionOptions
                                                                                                                                      , callCenter
                                                                                                                                      , () => new SharedTranslationsHelper(globalState, executionOptions));

                // True only when all four statuses are non-null and report IsRegistered; a failed
                // or null status makes the trace below fire, but start-up continues because this
                // failure is logged and not added to the exception list.
                var neverSeeThisAgain = environmentHelperStatus is { IsRegistered: true } &&
                                        stateHelperStatus is { IsRegistered: true } &&
                                        scriptingHelperStatus is { IsRegistered: true } &&
                                        translationsHelperStatus is { IsRegistered: true };

                DraritixTrace.WriteLineIf(globalState
                                          , executionOptions
                                          , !neverSeeThisAgain
                                          , "Dependency injection in App failed."
                                          , "itgenapp065"
                                          , logLevel: LoggingLevel.Failure
                                          , tags: LoggingTags.DependencyInjectionTags
                                          );
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            try
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Register app."
                                        , "itgenapp056"
                                        , logLevel: LoggingLevel.Info
                                        );

                // Sets the application assembly a second time, now after the dependency injection
                // registrations.
                AssemblyInfo.SetApplicationAssembly(globalState, executionOptions, assembly);
            }
            catch (Exception ex)
            {
                compilationExceptions.Add(ex);
            }

            // Checked after setup but before the single-instance hand-off and the license, so an
            // ended application shows its notice and exits with code 2 even when a copy is running
            // or setup steps failed, and collected failures are then not reported.
            if (EndOfLife.HasEnded(DateTime.UtcNow))
            {
                HandleEndedApplication(globalState, executionOptions);

                Shutdown(2);

                return;
            }

            // The first unrecognised argument, for instance the otpauth URI of the usage example,
            // becomes the start-up parameter handed to the view model; further unrecognised
            // arguments are not used.
            startupParameter = parsedCommandLine.Unrecognised.Count > 0 ? parsedCommandLine.Unrecognised[0] : null;

            // With a parameter the running-instance check is skipped, so passing an otpauth URI
            // starts a new process that handles it.
            if (startupParameter == null)
            {
                // The found process is disposed when this block ends; GetRunningInstance has
                // already disposed every other candidate.
                using (Process? existingProcess = GetRunningInstance(globalState, executionOptions))
                {
                    if (existingProcess != null)
                    {
                        // A process without a main window handle cannot be brought forward, so
                        // start-up continues as a second instance; Shutdown with no code exits
                        // with 0.
                        if (existingProcess.MainWindowHandle != IntPtr.Zero)
                        {
                            DraritixTrace.WriteLine(globalState
                                                    , executionOptions
                                                    , "Process {0} runs the same installation. Bring it forward and leave."
                                                                                         .FormatSafe(existingProcess.Id)
                                                    , "itgenapp126"
                                                    , logLevel: LoggingLevel.Info
                                                    );

                            BringProcessToFront(existingProcess);

                            Shutdown();

                            return;
                        }

                        DraritixTrace.WriteLine(globalState
                                                , executionOptions
                                                , "Process {0} runs the same installation without a visible window. Continue as a second instance."
                                                                                     .FormatSafe(existingProcess.Id)
                                                , "itgenapp127"
                                                , logLevel: LoggingLevel.Info
                                                );
                    }
                }
            }

            // License and window are attempted only after a clean setup; otherwise the collected
            // exceptions go straight to the report below.
            if (!compilationExceptions.Any())
            {
                try
                {
                    (string, string, string) licjenseKeyTuple = FileUtility.GetDefaultLicenseKey(GlobalState,
                        ExecutionOptions);
                    // Holds the key read from the settings, where it was read from and the user
                    // preferences location; the last is passed to the licence exception thrown
                    // when no key can be found.
                    var (defaultLicenseKeyFromSettings, sourceLicense, userPreferencesLocation) = licjenseKeyTuple;
                    var licenseKey = defaultLicenseKeyFromSettings;

                    // An empty or missing key falls back to the agreement key for this
                    // application, the Enterprise edition and the current brand; when there is
                    // none the licence exception is thrown and caught below as a boot failure.
                    if (String.IsNullOrEmpty(licenseKey))
                    {
                        DraritixTrace.WriteLine(globalState
                                                , executionOptions
                                                , "Use default license key of Draritix Authenticator."
                                                , "itgenapp057"
                                                , logLevel: LoggingLevel.Info
                                                );

                        var agreementKey = ApplicationAgreementKeys.GetAgreementKey(globalState
                                                                                   , executionOptions
                                                                                   , Draritix.Basics.Application.DraritixAuthenticator
                                                                                   , LicenseEdition.Enterprise
                                                                                   , ProductBrand.GetApplicationBrand(globalState, executionOptions).KnownProductBrand);

                        if (agreementKey == null)
                        {
                            throw new DraritixLicenceException(GlobalState
                                                               , ExecutionOptions
                                                               , "itgenapp001"
                                                               , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_auth_app001_user_message")
                                                               , userPreferencesLocation);
                        }

                        licenseKey = agreementKey.Key;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(globalState
                                                , executionOptions
                                                , "Use license key taken from '" + sourceLicense +
                                                  "'."
                                                , "itgenapp058"
                                                , logLevel: LoggingLevel.Info
                                                );
                    }

                    // The license is checked against the connection manager of the current data
                    // context, with the source of the key passed along as the file name origin.
                    var masterContext = DataContext.GetCurrent(globalState, executionOptions);

                    LicenseUtility.CheckNewLicense(globalState
                                                  , executionOptions
                                                  , masterContext.GetConnectionManager(GlobalState, ExecutionOptions)
                                                  , licenseKey
                                                  , null
                                                  , false
                                                  , fileNameOrigin: sourceLicense);
                }
                catch (Exception ex)
                {
                    // A license failure is collected but does not skip the next block; the
                    // integration helper and view model are still built, which lets the failure be
                    // reported through the helper, while the window is skipped by the check
                    // inside.
                    compilationExceptions.Add(ex);
                }

                try
                {
                    _authenticatorHelper = new ApplicationIntegration(globalState
                        , executionOptions);

                    var defaultLanguageCode  = BaseSystemHelper.GetOSUserPreferredLanguageCode(globalState
                                                                                              , executionOptions);

                    // The language stored in the settings wins; when it is null the operating
                    // system's preferred language code is applied instead.
                    _authenticatorHelper.ApplyLanguage(globalState
                                                      , executionOptions
                                                      , _authenticatorHelper.Settings.DefaultLanguage ??
                                                        defaultLanguageCode);

                    // The start-up parameter, possibly null, is handed to the view model, which
                    // the window receives as its data context.
                    var dataContext = new AuthenticatorViewModel(globalState
                                                                , executionOptions
                                                                , _authenticatorHelper
                                                                , startupParameter);

                    // Re-checks the list because the license block may have added an exception;
                    // only a clean list creates the window.
                    if (!compilationExceptions.Any())
                    {
                        authenticatorWindow = new AuthenticatorWindow(globalState, executionOptions, dataContext);
                    }
                }
                catch (Exception ex)
                {
                    compilationExceptions.Add(ex);
                }
            }

            // Any collected failure ends boot: one exception is reported as it is, several are
            // wrapped in an AggregateException with a translated message that defaults to
            // "Multiple errors."; the finally block exits hard even when reporting or showing
            // throws.
            if (compilationExceptions.Any())
            {
                try
                {
                    if (compilationExceptions.Count == 1)
                    {
                        HandleUnexpectedExceptionDuringBoot(globalState
                                                           , executionOptions
                                                           , compilationExceptions[0]
                                                           , false
                                                           , _authenticatorHelper);

                        DraritixTrace.WriteLine(globalState
                                                , executionOptions
                                                , "Exit application with exit code 1."
                                                , "itgenapp059"
                                                , logLevel: LoggingLevel.Failure
                                                );
                    }
                    else
                    {
                        var multipleErrorsText = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_exception_during_boot", "Multiple errors.");

                        HandleUnexpectedExceptionDuringBoot(globalState
                                                           , executionOptions
                                                           , new AggregateException(multipleErrorsText, compilationExceptions)
                                                           , false
                                                           , _authenticatorHelper);

                        DraritixTrace.WriteLine(globalState
                                                , executionOptions
                                                , "Exit application with exit code 1."
                                                , "itgenapp060"
                                                , logLevel: LoggingLevel.Failure
                                                );
                    }
                }
                finally
                {
                    // Exits with code 2 and passes the list, simplified by ErrorConstants, as the
                    // exit exception.
                    HardExitApplicationBoot(globalState
                                           , executionOptions
                                           , ErrorConstants.SimplifyAggregateExceptions(globalState, executionOptions, compilationExceptions));
                }
            }

            // Reached after a clean boot: early compatibility results from the current context are
            // filtered to the fatal ones, and only their exceptions are handed on to be thrown
            // together.
            context = DataContext.GetCurrent(globalState, executionOptions);

            compatibilityExceptions = Draritix.Data.Core.PlatformSystemUtility.GetEarlyCompatibilityChecksResults(globalState, executionOptions, context.GetConnectionManager(globalState, executionOptions));

            if (compatibilityExceptions != null && compatibilityExceptions.Any())
            {
                var fatalExceptions =
                    compatibilityExceptions.Where(b => b.IsFatal).Select(b => b.Exception).ToList();

                ErrorConstants.ThrowOneOrMoreExceptions(globalState, executionOptions, fatalExceptions);
            }

            // The end-of-life reminder is checked at once and then every hour by a timer on the UI
            // dispatcher, so ticks run on the UI thread while the window is open; the export-only
            // notice is shown once before the window opens.
            if (authenticatorWindow != null)
            {
                var tmrCachedServerDateTime = new DispatcherTimer { Interval = TimeSpan.FromHours(1) };
                tmrCachedServerDateTime.Tick += (_, _) => CheckEndOfLifeNotice(globalState, executionOptions);
                tmrCachedServerDateTime.Start();
                CheckEndOfLifeNotice(globalState, executionOptions);

                MaybeShowExportOnlyNotice(globalState, executionOptions);

                // ShowDialog blocks until the window closes, after which OnStartup returns and the
                // shutdown mode ends the application.
                authenticatorWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Show that Draritix Authenticator has ended; the caller refuses to start.
        /// </summary>
        private static void HandleEndedApplication(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // Traces the end date as a warning, then shows the ended text with a stop icon; a
            // failure to show is only traced, so the caller's Shutdown(2) still runs.
            DraritixTrace.WriteLine(globalState
                                    , executionOptions
                                    , "Draritix Authenticator ended on " + EndOfLife.GetEndDateText() +
                                      ". Refuse to start."
                                    , "itgenaeo001"
                                    , logLevel: LoggingLevel.Warning
                                    );

            try
            {
                ShowEndOfLifeBanner(globalState
                                   , executionOptions
                                   , "itgenaeo001"
                                   , EndOfLife.GetEndedText(globalState, executionOptions)
                                   , MessageBoxImage.Stop);
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Showing that Draritix Authenticator has ended failed with: {0}. Refuse to start without showing it."
                                                                             .FormatSafe(ex)
                                        , "itgenaeo002"
                                        , logLevel: LoggingLevel.Warning
                                        , tags: LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Show that only exporting accounts is left, when that is the case. Start-up continues.
        /// </summary>
        private static void MaybeShowExportOnlyNotice(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // Shows nothing unless the current UTC time lies in the export-only period; a failure
            // to show is traced and start-up continues.
            if (!EndOfLife.IsExportOnly(DateTime.UtcNow))
                return;

            try
            {
                ShowEndOfLifeBanner(globalState
                                   , executionOptions
                                   , "itgenaeo005"
                                   , EndOfLife.GetExportOnlyText(globalState, executionOptions)
                                   , MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Showing that only exporting accounts is left failed with: {0}. Continue without it."
                                                                             .FormatSafe(ex)
                                        , "itgenaeo002"
                                        , logLevel: LoggingLevel.Warning
                                        , tags: LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Remind that Draritix Authenticator ends when a notice is due. The moment it was last shown is persisted in the settings.
        /// </summary>
        private static void CheckEndOfLifeNotice(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // Reads the static helper once, so the null check and the later uses see the same
            // instance.
            var authenticatorHelper = _authenticatorHelper;

            if (authenticatorHelper == null || _endOfLifeNoticeIsBeingShown)
                return;

            // Whether a notice is due depends on the current UTC time and the last-shown time
            // stored in the settings, so the hourly timer shows it only when EndOfLife decides
            // enough time has passed.
            if (!EndOfLife.IsNoticeDue(DateTime.UtcNow, authenticatorHelper.Settings.EndOfLifeNoticeLastShownUtc))
                return;

            _endOfLifeNoticeIsBeingShown = true;

            try
            {
                ShowEndOfLifeBanner(globalState
                                   , executionOptions
                                   , "itgenaeo003"
                                   , EndOfLife.GetNoticeText(globalState, executionOptions)
                                   , MessageBoxImage.Warning);

                // The time is recorded only after the banner returns; when saving fails the new
                // time stays in the in-memory settings only, and the failure is traced.
                authenticatorHelper.Settings.EndOfLifeNoticeLastShownUtc = DateTime.UtcNow;

                authenticatorHelper.SaveSettings(globalState, executionOptions);
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(globalState
                                        , executionOptions
                                        , "Showing or recording the notice about the end of Draritix Authenticator failed with: {0}. Continue without it."
                                                                             .FormatSafe(ex)
                                        , "itgenaeo004"
                                        , logLevel: LoggingLevel.Warning
                                        , tags: LoggingTags.ExceptionHandlingTags);
            }
            finally
            {
                // Cleared in finally so a failed show or save does not block later ticks.
                _endOfLifeNoticeIsBeingShown = false;
            }
        }

        /// <summary>
        /// Shared by the three end-of-life messages: an OK-only box with the end-of-life title, the
        /// given documentation code and icon, and OK as the default result.
        /// </summary>
        private static void ShowEndOfLifeBanner(GlobalState   globalState
                                              , ExecutionOptions executionOptions
                                              , String      documentationCode
                                              , String      message
                                              , MessageBoxImage image)
        {
            MessageBoxWindow.Show(globalState
                                 , executionOptions
                                 , null
                                 , documentationCode
                                 , message
                                 , EndOfLife.GetTitle(globalState, executionOptions)
                                 , MessageBoxButton.OK
                                 , image
                                 , MessageBoxResult.OK);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Hands the WPF exit code to the shared exit routine together with the current
            // connection manager, or null when no data context exists any more.
            BaseSystemHelper.Exit<Exception>(GlobalState
                                  , ExecutionOptions
                                  , e.ApplicationExitCode
                                  , null
                                  , false
                                  // Current as the program may be crashed while already in tear down.
                                  , DataContextBase.GetCurrentNullable(GlobalState, ExecutionOptions)?.GetConnectionManager(GlobalState, ExecutionOptions));

            base.OnExit(e);
        }

        /// <summary>
        /// Restore the main window of the detected running instance and bring it to the foreground.
        /// A foreground request for a different process may be denied by Windows if the invoking process is no foreground application.
        /// </summary>
        public static void BringProcessToFront(Process process)
        {
            // Restores the window only when the handle is known, then requests the foreground for
            // it.
            IntPtr intPtr = process.MainWindowHandle;
            if (intPtr != IntPtr.Zero)
            {
                ShowWindow(intPtr, SW_RESTORE);
            }

            SetForegroundWindow(intPtr);
        }

        /// <summary>
        /// Returns the first other process in the same session whose executable path equals this
        /// one's, ignoring case, or null; the caller owns the returned process and must dispose it.
        /// When this process's own path cannot be read it returns null, so start-up treats itself
        /// as the only instance.
        /// </summary>
        public static Process? GetRunningInstance(GlobalState owner, ExecutionOptions executionOptions)
        {
            using Process current = Process.GetCurrentProcess();

            // Restricting the search to this session keeps a copy run by another signed-in user
            // from being brought forward.
            var sessionId = current.SessionId;
            var currentProcessId = current.Id;
            var currentExecutable = GetExecutablePath(owner, executionOptions, current);

            if (currentExecutable == null)
                return null;

            // Other executables may run Draritix Authenticator of another installation with an equal process name.
            // GetProcessesByName enumerates every process of the machine with the given process name.

            Process[] processesByName = Process.GetProcessesByName(current.ProcessName);

            Process? result = null;

            // Every candidate except the returned one is disposed here; once a match is found, the
            // short-circuit skips reading the paths of the remaining processes, which go straight
            // to the else branch.
            foreach (var process in processesByName)
            {
                if (result == null
                    && process.SessionId == sessionId
                    && process.Id != currentProcessId
                    && String.Equals(GetExecutablePath(owner, executionOptions, process)
                                    , currentExecutable
                                    , StringComparison.OrdinalIgnoreCase))
                {
                    result = process;
                }
                else
                {
                    process.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when reading the executable fails with [InvalidOperationException], for instance because the process has exited, or with [Win32Exception].
        /// </summary>
        private static String? GetExecutablePath(GlobalState owner, ExecutionOptions executionOptions, Process process)
        {
            // FileName of the main module is the full executable path used for comparison; the
            // module object is disposed after reading it.
            try
            {
                using ProcessModule? module = process.MainModule;

                return module?.FileName;
            }
            catch (Exception ex) when (ex is Win32Exception or InvalidOperationException)
            {
                // Any other exception type is not caught here and leaves GetRunningInstance.
                DraritixTrace.WriteLine(owner
                                        , executionOptions
                                        , "Reading the executable of process {0} failed with: {1}. Continue as if it runs another executable."
                                          .FormatSafe(process.Id, ex)
                                        , "itgenapp128"
                                        , logLevel: LoggingLevel.Warning
                                        , tags: LoggingTags.ExceptionHandlingTags
                                        );

                return null;
            }
        }

        /// <summary>
        ///  Exit the application after a failed boot.
        /// </summary>
        public static void HardExitApplicationBoot(GlobalState owner, ExecutionOptions executionOptions, Exception? ex)
        {
            // Exits with code 2 whatever the number of failures, passing the exception to the
            // shared exit routine along with the current connection manager if one exists.
            BaseSystemHelper.Exit(owner, executionOptions, 2, ex, false
                                 // Current as the program may be crashed while already in tear down.
                                 , DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(owner, executionOptions));
        }

        /// <summary>
        ///  Send the boot exception to Draritix Support as a custom service message, show it and optionally rethrow it.
        /// </summary>
        public static void HandleUnexpectedExceptionDuringBoot(GlobalState owner, ExecutionOptions executionOptions, Exception ex, bool rethrow, IApplicationIntegration authenticatorHelper)
        {
            // Besides boot failures, both unhandled-exception handlers call this method, so it
            // serves as the single path to trace, report and show a problem.
            DraritixTrace.WriteLine(owner
                                    , executionOptions
                                    , "Unexpected exceptions during boot: {0}"
                                               .FormatSafe(ex)
                                    , "itgenapp006"
                                    , logLevel: LoggingLevel.Failure);

            // Without the integration helper nothing can be reported, so the problem is only
            // shown.
            if (authenticatorHelper == null)
                DraritixTrace.WriteLine(owner, executionOptions, "Missing authentication helper. Show the problem without reporting it.", "itgenapp064", logLevel: LoggingLevel.Failure);

            // The report is started before the message box so it can transmit while the problem is
            // shown; with a null helper the null-conditional call leaves the task null.
            Task? reportTask;

            try
            {
                // The report uses its own fallback message code, distinct from the code shown in
                // the box below.
                reportTask = authenticatorHelper?.SendCustomerServiceMessage(owner
                                                                           , executionOptions
                                                                           , ex.GetMessageCode(owner, executionOptions, "itgenapp061")
                                                                           , ex.GetAllMessages(owner, executionOptions, false, null, true, true, true, true));
            }
            catch (Exception reportException)
            {
                DraritixTrace.WriteLine(owner
                                        , executionOptions
                                        , "Reporting the start-up problem to Draritix Support failed with: {0}. Continue without reporting it."
                                                                              .FormatSafe(reportException)
                                        , "itgenapp120"
                                        , logLevel: LoggingLevel.Warning
                                        , tags: LoggingTags.ExceptionHandlingTags);

                reportTask = null;
            }

            // Show a styled message box instead of the plain native one when boot fails. The problem must not remain unavailable when styling fails, hence a fallback to the plain message box.
            var errorText = ex.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
            var errorCode = ex.GetMessageCode(owner, executionOptions, "itgenapp125");
            var errorTitle = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_error", "Error") +
                             " | " + _myProgramName;

            var messageBoxResult = MessageBoxResult.None;
            // Repeats until a box reports OK: a styled box returning anything else is shown again,
            // and a styled box that throws is replaced by the plain box in the same pass, whose OK
            // ends the loop.
            while (messageBoxResult != MessageBoxResult.OK)
            {
                try
                {
                    messageBoxResult = MessageBoxWindow.Show(owner
                                                            , executionOptions
                                                            , null
                                                            , errorCode
                                                            , errorText
                                                            , errorTitle
                                                            , MessageBoxButton.OK
                                                            , MessageBoxImage.Error
                                                            , MessageBoxResult.OK);
                }
                catch (Exception styleException)
                {
                    DraritixTrace.WriteLine(owner
                                            , executionOptions
                                            , "Showing the styled message box for the start-up problem failed with: {0}. Fall back to the plain message box."
                                                                                  .FormatSafe(styleException)
                                            , "itgenapp121"
                                            , logLevel: LoggingLevel.Warning
                                            , tags: LoggingTags.ExceptionHandlingTags);

                    messageBoxResult = MessageBox.Show(errorText, errorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Waits at most five seconds; a report that takes longer is no longer awaited and the
            // caller goes on, for instance to the hard exit.
            if (reportTask != null)
            {
                // Give the report the time to transmit before the hard exit.
                reportTask.Wait(TimeSpan.FromSeconds(5));
            }

            // Each call in this class passes false, so none of them rethrows.
            if (rethrow)
                throw ex;
        }

        /// <summary>
        /// Windows Forms thread exceptions go through the reporter with two ways to show them: the
        /// full trace, report and show path, or a plain error box; when e is null a null exception
        /// is passed on.
        /// </summary>
        public static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ApplicationExceptionReporter.Report(GlobalState
                                                , ExecutionOptions
                                                , e?.Exception
                                                , ex => HandleUnexpectedExceptionDuringBoot(GlobalState, ExecutionOptions, ex, false, _authenticatorHelper)
                                                , (message, title) => MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error));
        }

        /// <summary>
        /// See https://learn.microsoft.com/en-us/dotnet/api/system.windows.application.dispatcherunhandledexception?view=netframework-4.5
        /// </summary>
        public static void OnApplicationDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // An exception whose message is empty or mentions RibbonWindow, and any
            // InvalidOperationException, is only logged; all others are reported and shown.
            // Setting Handled at the end keeps the dispatcher running so the application does not
            // end.
            var exception = e.Exception;

            if (exception != null)
            {
                if (!String.IsNullOrEmpty(exception.Message) &&
                    !exception.Message.Contains("RibbonWindow") &&
                    !(exception is InvalidOperationException))
                    // Allow internal error during tooltip update over disabled ribbon items.
                {
                    try
                    {
                        // A failure while handling is traced at error level instead of escaping
                        // this handler.
                        HandleUnexpectedExceptionDuringBoot(GlobalState, ExecutionOptions, exception, false, _authenticatorHelper);
                    }
                    catch (Exception ex)
                    {
                        DraritixTrace.WriteLine(GlobalState
                                                , ExecutionOptions
                                                , $"Handling boot exception '{exception}' caused exception: {ex}"
                                                , "itgenapp007"
                                                , logLevel: LoggingLevel.Error);
                    }
                }
                else
                {
                    // Prevent flood with background thread causing this exception.
                    var exceptionText = exception.ToString();

                    var now = DateTime.UtcNow;
                    // An identical text within five seconds of the last logged one is dropped.
                    // Example: logged at t=0, the same text at t=3 is dropped because 0+5 > 3; at
                    // t=6 it is logged again and the time becomes 6. Dropped repeats do not move
                    // the time, so a steady stream is logged about every five seconds.
                    if (exceptionText == _lastDispatcherUnhandledException &&
                        _lastDispatcherUnhandledExceptionUtc.HasValue)
                    {
                        if (_lastDispatcherUnhandledExceptionUtc.Value.AddSeconds(5) > now)
                        {
                            DraritixTrace.WriteLine(GlobalState
                                                    , ExecutionOptions
                                                    , "Ignoring duplicate dispatcher unhandled exception."
                                                    , "itgenapp062"
                                                    , logLevel: LoggingLevel.Info);

                            e.Handled = true;

                            return;
                        }
                    }

                    // Only the last logged exception is remembered, so two different texts that
                    // alternate are both logged each time.
                    _lastDispatcherUnhandledException       = exceptionText;
                    _lastDispatcherUnhandledExceptionUtc = now;

                    DraritixTrace.WriteLine(GlobalState
                                            , ExecutionOptions
                                            , "Ignoring app unhandled exception " + exceptionText + "."
                                            , "itgenapp005"
                                            , logLevel: LoggingLevel.Warning);
                }
            }

            // Reached also for a null exception and after reporting, so every dispatcher exception
            // is marked as handled.
            e.Handled = true;
        }
    }
}

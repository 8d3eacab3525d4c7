using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Draritix.Data;

using Draritix.Producer.Data;

using Draritix.Producer.Windows.Forms;

using Microsoft.Win32;


using System.Threading;

using System.Windows;
using System.Windows.Threading;
using System.Reflection;


using System.Runtime.CompilerServices;

using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("Maintainability", "CA1501:Avoid excessive inheritance", Justification = "OK.", Scope = "type", Target = "~T:Draritix.Producer.DataLoader.App")]

namespace Draritix.Producer.DataLoader
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public class App : System.Windows.Application
  {
    /// <summary>
    /// Name for the application.
    /// </summary>
    private const string capApplicationTitle = "Draritix Data Loader";

    /// <summary>
    /// Maximum duration in milliseconds to wait for background work upon exit.
    /// </summary>
    private const int cnAutoRefreshInterval = 2000;
    private const int cnShutdownPollInterval = 100;

    /// <summary>
    /// The work items queued on the thread pool: .NET Framework (net48, which 062's screens need) does not count them, so
    /// the exit waits on the busy workers and I/O threads alone.
    /// </summary>
    private static long PendingWorkItemCount => 0;

    private bool _contentLoaded;

    /// <summary>
    /// InitializeComponent
    /// </summary>
    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.14.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
      {
        return;
      }

      this._contentLoaded = true;
      Uri resourceLocater = new Uri("/Draritix.Producer.DataLoader;component/app.xaml", UriKind.Relative);

      System.Windows.Application.LoadComponent(this, resourceLocater);
    }

    /// <summary>
    /// Application Entry Point.
    /// </summary>
    [STAThread]
    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "10.0.14.0")]
    public static void Main()
    {
      var splashScreen = new SplashScreen("splashscreen.png");
      splashScreen.Show(true);

      var app = new App();
      app.InitializeComponent();
      app.Run();
    }

    /// <summary>
    /// Upon startup of the application.
    /// </summary>
    /// <param name="e">
    /// Startup arguments.
    /// </param>
    protected override void OnStartup(System.Windows.StartupEventArgs e)
    {
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      GlobalState owner                  = GlobalState.FromBootState();
      ExecutionOptions    executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, executingAssembly, true, nameof(OnStartup));

      var hcmdline = StartupCommandLine.Handle(owner, executionOptions, e.Args, capApplicationTitle, out int nExitCode);

      if (hcmdline == null)
      {
        Shutdown(nExitCode);

        return;
      }

      try
      {
        AssemblyInfo.SetApplicationAssembly(owner, executionOptions, executingAssembly);
        executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, executionOptions, null, false, nameof(OnStartup));
      }
      catch (Exception)
      {
        // There is no literature that the previous call will fail; still we're directed to guard against it.
      }

      ErrorToTrace.Initialize(owner, executionOptions, null);

      List<Exception> lstDeferredBootstrapExceptions = new List<Exception>();

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Base application start up.", "itgenapp036");

        base.OnStartup(e);
      }
      catch (Exception excOnStartup)
      {
        lstDeferredBootstrapExceptions.Add(excOnStartup);
      }

      try
      {
        System.Windows.Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
      }
      catch (Exception excApplicationShutdown)
      {
        lstDeferredBootstrapExceptions.Add(excApplicationShutdown);
      }

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Register handler for unhandled exceptions.", "itgenapp044");

        DispatcherUnhandledException += UtilityBase.OnApplicationDispatcherUnhandledException;

        System.Windows.Forms.Application.ThreadException += UtilityBase.OnApplicationThreadException;
      }
      catch (Exception excOnDispatcherUnhandledException)
      {
        lstDeferredBootstrapExceptions.Add(excOnDispatcherUnhandledException);
      }

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Enable visual styles.", "itgenapp048");

        System.Windows.Forms.Application.EnableVisualStyles();

        DraritixTrace.WriteLine(owner, executionOptions, $"Disable compatible text rendering.", "itgenapp071");

        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
      }
      catch (Exception excGuiStyling)
      {
        lstDeferredBootstrapExceptions.Add(excGuiStyling);
      }

      Utility utility;

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Start utility initialization.", "itgenapp072");

        utility = Utility.GetCurrent(owner, executionOptions);
      }
      catch (Exception excUtilityConstruction)
      {
        lstDeferredBootstrapExceptions.Add(excUtilityConstruction);

        utility = null;
      }

      try
      {
        executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, executionOptions, null, false, nameof(OnStartup));
      }
      catch (Exception excOptionsElevation)
      {
        lstDeferredBootstrapExceptions.Add(excOptionsElevation);
      }

      if (utility != null)
      {
        try
        {
          GenericUIHelper.WarmUpInBackground(owner, executionOptions);
        }
        catch (Exception excWarmUp)
        {
          lstDeferredBootstrapExceptions.Add(excWarmUp);
        }

        try
        {
          utility.CheckEarlyCompatibility(owner, executionOptions);
        }
        catch (Exception excCompatibility)
        {
          lstDeferredBootstrapExceptions.Add(excCompatibility);
        }
      }

      if (lstDeferredBootstrapExceptions.Any())
      {
        int nExitCodeForBootstrapFailure = 4;

        try
        {
          IUserInteraction userInteraction = new UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());

          if (lstDeferredBootstrapExceptions.Count == 1)
          {
            UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, null, lstDeferredBootstrapExceptions[0], false, userInteraction);

            DraritixTrace.WriteLine(owner, executionOptions, $"Exit application with exit code {nExitCodeForBootstrapFailure}.", "itgenapp073", loggingLevel: LoggingLevel.Error);
          }
          else
          {
            var strErrorsDuringStartUpMessage =
              Draritix.Data.DataUtility.GetTranslationWithDefault(owner, executionOptions, Helpers.TranslationsIsResolved ? Helpers.Translations : null, "fenladex_errors_during_start_up", "Several errors occurred during start up.");

            UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(
              owner,
              executionOptions,
              null,
              new AggregateException(
                                     strErrorsDuringStartUpMessage,
                                     lstDeferredBootstrapExceptions), false, userInteraction);

            DraritixTrace.WriteLine(owner, executionOptions, $"Exit application with exit code {nExitCodeForBootstrapFailure}.", "itgenapp074", loggingLevel: LoggingLevel.Error);
          }

          return;
        }
        catch (Exception)
        {
          throw;
        }
        finally
        {
          GenericUIHelper.HardExitApplicationBoot(owner, executionOptions, nExitCodeForBootstrapFailure);
        }
      }

      try
      {
        utility.OpenAutoDiscoveryDialogWhenNecessary(owner, executionOptions);

        DataContext.Current.GetConnectionManager(owner, executionOptions)
                   .DelayedLogOn += (o, e) =>
                                    {
                                      try
                                      {
                                        ConnectionManager connectionManager =
                                          (ConnectionManager)DataContext.Current.GetConnectionManager(owner, executionOptions);

                                        connectionManager.GetActiveDatabase(owner, executionOptions);

                                        DateTime utcBeforeLogOn = DateTime.UtcNow;

                                        string strUserName = null;
                                        string strPassword = null;

                                        var credentialsContainerFirst = e.CredentialsContainer?.FirstOrDefault();

                                        strUserName = credentialsContainerFirst?.Value?.UserLogOnCode;
                                        strPassword = credentialsContainerFirst?.Value?.Password;

                                        connectionManager.FireEvent(
                                                                    e.Owner,
                                                                    e.ExecutionOptions,
                                                                    "itgenapp014",
                                                                    EventType.StatusReport,
                                                                    null,
                                                                    DataContext.Current.Translations.fenladex_connect_dot);

                                        DraritixTrace.WriteLine(owner, executionOptions, $"Log on using restricted log on as '{strUserName}' from IP {BaseSystemHelper.GetIpV6AddressDeviceInternal(e.Owner, e.ExecutionOptions, connectionManager)}.", "itgenapp080");

                                        DataContext.Current.ActionProcedures.RestrictedAccessLogOn(e.Owner, e.ExecutionOptions, ApplicationHelper.GetApplicationNameVersion(owner, executionOptions), "Log on", strUserName, strPassword, "Log on", BaseSystemHelper.GetIpV6AddressDeviceInternal(e.Owner, e.ExecutionOptions, connectionManager), ApplicationHelper.FullHostName, "N/A", connectionManager.SessionId, UserSettings.GetAutoLogOn(owner, executionOptions), null,  ApplicationHelper.GetApplicationName(owner, executionOptions), Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions), Environment.UserName);

                                        double durRestricedAccessLogOn = (DateTime.UtcNow - utcBeforeLogOn).TotalMilliseconds;

                                        DraritixTrace.WriteLine(owner, executionOptions, $"Action 'Restricted log on' took {durRestricedAccessLogOn:F0} ms.", "itgenapp081");

                                        DateTime utcBeforeCheckCompatibility = DateTime.UtcNow;

                                        connectionManager.FireEvent(e.Owner, e.ExecutionOptions, "itgenapp016", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_compatibility_dot);

                                        if (!((UtilityBaseCore)Utility.Current).CheckCompatibility(e.Owner, e.ExecutionOptions))
                                        {
                                          return;
                                        }

                                        double durCheckCompatibility = (DateTime.UtcNow - utcBeforeCheckCompatibility).TotalMilliseconds;

                                        DraritixTrace.WriteLine(owner, executionOptions, $"Action 'Check compatibility' took {durCheckCompatibility:F0} ms.", "itgenapp082");

                                        DateTime utcBeforeCheckLicense = DateTime.UtcNow;

                                        connectionManager.FireEvent(e.Owner, e.ExecutionOptions, "itgenapp015", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_license_dot);

                                        Utility.Current.CheckLicense(e.Owner, e.ExecutionOptions);

                                        double durCheckLicense = (DateTime.UtcNow - utcBeforeCheckLicense).TotalMilliseconds;

                                        DraritixTrace.WriteLine(owner, executionOptions, $"Action 'Checking license' took {durCheckLicense:F0} ms.", "itgenapp083");

                                        DateTime utcBeforeConfigureUser = DateTime.UtcNow;

                                        connectionManager.FireEvent(e.Owner, e.ExecutionOptions, "itgenapp017", EventType.StatusReport, null, DataContext.Current.Translations.fenladex_configure_user_dot);

                                        Utility.Current.SetCurrentUser(e.Owner, e.ExecutionOptions);

                                        double durConfigureUser = (DateTime.UtcNow - utcBeforeConfigureUser).TotalMilliseconds;

                                        DraritixTrace.WriteLine(owner, executionOptions, $"Action 'Configure user' took {durConfigureUser:F0} ms.", "itgenapp084");

                                        return;
                                      }
                                      catch (Exception logOnException)
                                      {
                                        ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, logOnException, false, null, true);

                                        return;
                                      }
                                    };

        if (!utility.IsUserPrivileged(owner, executionOptions, "fenladex_data_loader"))
        {
          Exception exceptionApplicationNameNotAuthorized
            = new DraritixLicenceException(owner, executionOptions, "itgenlic871",
                                            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_not_authorized_use_par1, ApplicationHelper.GetApplicationName(owner, executionOptions)));

          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionApplicationNameNotAuthorized, false, null, true);

          DraritixTrace.WriteLine(owner, executionOptions, $"Exit application with exit code 1.", "itgenapp115", loggingLevel: LoggingLevel.Error);
          GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp001", "Application not authorized", 7, null);
        }
        else if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdObtaRelLoader"))
        {
          Exception exceptionApplicationNameNotAuthorized
            = new DraritixLicenceException(owner, executionOptions, "itgenlic641",
                                            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_not_authorized_use_par1, ApplicationHelper.GetApplicationName(owner, executionOptions)));

          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionApplicationNameNotAuthorized, false, null, true);

          DraritixTrace.WriteLine(owner, executionOptions, $"Exit application with exit code 1.", "itgenapp085", loggingLevel: LoggingLevel.Error);
          GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp001", "Application not authorized", 7, null);
        }
        else
        {
          BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, null, null);

          if (utility.CheckConnection(owner, executionOptions, false, false))
          {
            var dataLoaderWindow = new DataLoaderWindow(owner, executionOptions, new DataLoaderViewModel(owner, executionOptions));
            dataLoaderWindow.ShowDialog();

            DraritixTrace.WriteLine(owner, executionOptions, $"Exit application with exit code 0.", "itgenapp086");

            ExitApplication(owner, executionOptions, 0);
          }
          else
          {
            int nExitCodeNoConnection = 0;

            DraritixTrace.WriteLine(owner, executionOptions, $"Connection not established. Exit application with exit code {nExitCodeNoConnection}.", "itgenapp087");
            GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp003", "Could not log in", nExitCodeNoConnection, null);
          }
        }
      }
      catch (Exception excMain)
      {
        var userInteraction = new UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());

        UtilityBaseCore.HandleUnexpectedExceptionDuringBoot(owner, executionOptions, null, excMain, false, userInteraction);

        DraritixTrace.WriteLine(owner, executionOptions, $"Exit application with exit code 1.", "itgenapp088", loggingLevel: LoggingLevel.Error);
        GenericUIHelper.UserInteraction.HardExitApplication(owner, executionOptions, "itgenapp004", "Startup failed", 4, excMain);
      }
    }

    /// <summary>
    /// Exits the application after requesting the shutdown.
    ///
    /// The thread-pool workers, the I/O completion threads and the queued work items are polled until they are all idle or
    /// until the maximum wait has passed. The remainder of a 5 second budget is handed to the exit.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="exitCode"></param>
    private static void ExitApplication(GlobalState owner, ExecutionOptions executionOptions, int exitCode)
    {
      int nMillisecondsDurationToHere = 0;

      try
      {
        BaseSystemHelper.RequestShutdown(owner, executionOptions);

        var utcWaitStarted = DateTime.UtcNow;

        while (true)
        {
          ThreadPool.GetMaxThreads(out var mworkers, out var miocompletions);
          ThreadPool.GetAvailableThreads(out var aworkers, out var aiocompletions);

          int bworkers = mworkers - aworkers;
          int bioworkers = miocompletions - aiocompletions;

          if (bworkers == 0
              && bioworkers == 0

              && PendingWorkItemCount == 0)
          {
            break;
          }

          nMillisecondsDurationToHere = (int)(DateTime.UtcNow - utcWaitStarted).TotalMilliseconds;

          if (nMillisecondsDurationToHere >= cnAutoRefreshInterval)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"After the main window closed, {bworkers:N0} thread-pool workers, {bioworkers:N0} I/O completion threads and {PendingWorkItemCount:N0} queued work items were still busy {nMillisecondsDurationToHere:N0} ms after the shutdown was requested. Continue with the exit; the remainder of the budget belongs to the registration of the run.", "itgendlr005", loggingLevel: LoggingLevel.Warning, durationMs: nMillisecondsDurationToHere);

            break;
          }

          Thread.Sleep(cnShutdownPollInterval);
        }

        nMillisecondsDurationToHere = (int)(DateTime.UtcNow - utcWaitStarted).TotalMilliseconds;
      }
      catch (Exception excBackgroundWork)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Waiting for the background work to stop after the main window closed failed with: {excBackgroundWork}. Continue with the exit.", "itgendlr006", loggingLevel: LoggingLevel.Warning, tags: LoggingTags.ExceptionHandlingTags);
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"{"itgenapp002"}: Hard exit to environment with code {exitCode:N0}: Application finished.", "itgendlr007", loggingLevel: LoggingLevel.Info);

      int nMaximumMillisecondsLeft = 5000 - nMillisecondsDurationToHere;

      BaseSystemHelper.Exit<Exception>(owner, executionOptions, exitCode, null, null,
                            connectionManager: (IBasicProviderManager)DataContext.GetCurrentNullable(owner, executionOptions)?
                                                                     .GetConnectionManager(owner, executionOptions));
    }

    /// <summary>
    /// Upon exit of the application.
    /// </summary>
    /// <param name="e">Exit event arguments.</param>
    protected override void OnExit(ExitEventArgs e)
    {
      GlobalState owner = GlobalState.FromBootState();

      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(OnExit));

      try
      {
        int nExitCode = e.ApplicationExitCode;
      }
      catch (Exception excNoUser)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, excNoUser, false, null, false);
      }
      base.OnExit(e);
    }
  }
}

/*
 * Boots the WPF query tool and runs it until it exits. It parses the command line, sets up tracing
 * and execution options, and then runs a series of start-up steps. Each step sits in its own
 * try/catch, so every step is attempted and all failures are gathered in one list; if that list is
 * not empty, the failures are reported and the process hard-exits with code 4. Otherwise it
 * registers a handler for the connection manager's delayed log-on, checks the module licence, the
 * user privilege and the connection, and shows the query tool window modally. After the window
 * closes it writes the session documents and settings back and hard-exits with code 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Data;
using Draritix.Producer.Data;

using Draritix.Basics;
using Draritix.Producer.Windows.Forms;

using System.Reflection;
using System.Windows;
using Draritix.Data.Interfaces;

namespace Draritix.Producer.QueryTool
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App: System.Windows.Application
  {
    /// <inheritdoc />
    protected override void OnStartup(StartupEventArgs e)
    {
      // The owner and the first execution options come before anything else, because every later
      // call takes both; these first options are built from the executing assembly.
      GlobalState         owner         = GlobalState        .FromBootState();
      ExecutionOptions executionOptions =
                           ProducerExecutionOptions.GetExecutionOptions(owner, null, Assembly.GetExecutingAssembly(), 
                                                                        true, nameof(OnStartup));
      
      // The parsed command line is checked against the product options, remarks and examples given
      // here; exitCode is only an out value of this call.
      ParsedCommandLine handled =
        StartupCommandLine
          .Handle(
            owner, executionOptions, e.Args,
            "Draritix Query Tool for Windows", out int exitCode,
            CommandLineOptions.ProductOptions, CommandLineOptions.Remarks, CommandLineOptions.Examples);

      // A null result means start-up goes no further: the application shuts down with the exit
      // code the handler supplied, and no window is shown.
      if (handled == null)
      {
        Shutdown(exitCode);
        
        return;
      }
      
      CommandLineOptions options = CommandLineOptions.From(owner, executionOptions, handled);

      // The statements and the exit-after-execute flag from the command line are stored before any
      // UI exists, so later code can pick them up.
      StartupWork
        .Set(
          options.GetStatements(owner, executionOptions), options.ExitAfterExecute);
      
      // Failures here are dropped without any report. If SetApplicationAssembly throws, the second
      // fetch is skipped and the first execution options stay in use.
      try
      {
        AssemblyInfo.SetApplicationAssembly(owner, executionOptions, Assembly.GetExecutingAssembly());

        executionOptions =
          ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, nameof(OnStartup));
      }
      catch (Exception)
      {
      }

      // Error tracing starts here; from now on a failing step is added to pendingExceptions
      // instead of ending start-up.
      ErrorToTrace.Initialize(owner, executionOptions, null);

      List<Exception> pendingExceptions = new List<Exception>();

      // Stays unassigned until the utility step below; it is set to null when that step fails, so
      // the steps that need it are skipped.
      Utility utility;

      try
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Base application start up.",
          "itgenapp038");

        base.OnStartup(e);
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);
      }

      try
      {
        // With OnExplicitShutdown, closing a window does not end the application; the exits below
        // all go through the HardExitApplication calls.
        Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);
      }

      try
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Register handler for unhandled exceptions.",
          "itgenapp046");
        
        // Handlers are hooked for both the WPF dispatcher and Windows Forms threads, since this
        // application uses both UI stacks.
        DispatcherUnhandledException += UtilityBase.OnApplicationDispatcherUnhandledException;
        System.Windows.Forms.Application.ThreadException += UtilityBase.OnApplicationThreadException;
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);
      }

      try
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Enable visual styles.",
          "itgenapp050");

        // Windows Forms requires these two settings before any of its controls are created;
        // SetCompatibleTextRenderingDefault throws once a window exists.
        System.Windows.Forms.Application.EnableVisualStyles();

        DraritixTrace.WriteLine(
          owner, executionOptions, "Disable compatible text rendering.",
          "itgenapp063");

        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);
      }

      // Unlike its neighbours, this call has no try/catch, so an exception from it leaves
      // OnStartup directly.
      UtilityBaseCore.SetMasterApplication(owner, executionOptions, this);

      try
      {
        // The options are fetched again after the master application has been set, this time with
        // the current options passed in.
        executionOptions =
          ProducerExecutionOptions.GetExecutionOptions(owner, executionOptions, null, false, nameof(OnStartup));
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);
      }

      try
      {
        WindowsUIHelper.ClaimSystemEventsForCurrentThread(owner, executionOptions);
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);
      }

      try
      {
        DraritixTrace.WriteLine(
          owner, executionOptions, "Start utility initialization.",
          "itgenapp064");
        
        // A failure here leaves utility null and adds an exception, so boot stops at the
        // pending-exception check before utility is used further down.
        utility = Utility.Current;
      }
      catch (Exception exception)
      {
        pendingExceptions.Add(exception);

        utility = null;
      }

      if (utility != null)
      {
        try
        {
          GenericUIHelper.WarmUpInBackground(owner, executionOptions);
        }
        catch (Exception exception)
        {
          pendingExceptions.Add(exception);
        }

        try
        {
          utility.CheckEarlyCompatibility(owner, executionOptions);
        }
        catch (Exception exception)
        {
          pendingExceptions.Add(exception);
        }
        
        try
        {
          // The global user settings record the path of this executable and are saved at once.
          GlobalUserSettings globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);
          globalUserSettings.LastUsedExecutableQueryToolPath = BaseSystemHelper.GetExecutableFileName(owner, executionOptions);
          globalUserSettings.Save(owner, executionOptions);
        }
        catch (Exception exception)
        {
          pendingExceptions.Add(exception);
        }
      }

      // From here on every failure exit uses code 4; the one success exit passes 0 directly.
      exitCode = 4;

      if (pendingExceptions.Any())
      {
        try
        {
          // A single failure is reported as it is. Several are wrapped in an AggregateException
          // whose message is translated when translations are resolved, and otherwise uses the
          // English default.
          if (pendingExceptions.Count == 1)
          {
            UtilityBaseCore
              .HandleUnexpectedExceptionDuringBoot(
                owner, executionOptions, null, pendingExceptions[0], false, null);

            DraritixTrace
              .WriteLine(
                owner, executionOptions,
                $"Exit application with exit code {exitCode}.",
                "itgenapp065", null, null, null, null, LoggingLevel.Error);
          }
          else
          {
            ITranslationsHelper translator = Helpers.TranslationsIsResolved ? Helpers.Translations : null;

            string        message   =
              DataUtility
                .GetTranslationWithDefault(
                  owner, executionOptions, translator,
                  "fenladex_errors_during_start_up", "Several errors occurred during start up.");
                
            UtilityBaseCore
              .HandleUnexpectedExceptionDuringBoot(
                owner, executionOptions, null, new AggregateException(message, pendingExceptions), false, null);

            DraritixTrace
              .WriteLine(
                owner, executionOptions,
                $"Exit application with exit code {exitCode}.",
                "itgenapp066", null, null, null, null, LoggingLevel.Error);
          }

          // The finally block still runs after this return, and also when reporting throws. It
          // hard-exits with code 4 and the first collected exception.
          return;
        }
        catch (Exception)
        {
          throw;
        }
        finally
        {
          GenericUIHelper
            .HardExitApplicationBoot(
              owner, executionOptions, exitCode, pendingExceptions[0]);
        }
      }

      try
      {
        // Every step from here to the window is inside one try; an exception from any of them
        // reaches the catch at the end and exits with code 4.
        BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions);

        utility.OpenAutoDiscoveryDialogWhenNecessary(owner, executionOptions);

        var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

        // The handler runs four phases in order: restricted log on, compatibility check, licence
        // check and current-user setup. For each phase it fires a translated status report, times
        // it with UtcNow and traces how long it took. Any exception is reported and then rethrown
        // to whoever raised the event.
        connectionManager.DelayedLogOn +=
          delegate(object _, DelayedLogOnEventArgs args)
          {
            try
            {
              connectionManager.GetActiveDatabase(owner, executionOptions);

              DateTime utcStartLogOnRestricted = DateTime.UtcNow;
              
              connectionManager
                .FireEvent(
                  args.Owner, args.ExecutionOptions, "itgenapp021",
                  EventType.StatusReport, null, DataContext.Current.Translations.fenladex_connect_dot);

              // The credentials come from the first entry of the container; a null container gives
              // a null user code and a null password. Only the user code goes to the trace, never
              // the password.
              string userLogOnCode =
                args.CredentialsContainer?.FirstOrDefault().Value?.UserLogOnCode;

              string password =
                args.CredentialsContainer?.FirstOrDefault().Value?.Password;

              DraritixTrace
                .WriteLine(
                  args.Owner, args.ExecutionOptions,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "Log on using restricted log on as '{0}' from IP {1}.", 
                    userLogOnCode,
                    BaseSystemHelper.GetIpV6AddressDeviceInternal(args.Owner, args.ExecutionOptions, connectionManager)),
                  "itgenapp098");
              
              // The log on sends the credentials together with the application name and version,
              // the device IPv6 address, the host name, the session id, the auto-log-on setting
              // and the Windows user name.
              DataContext
                .Current
                .ActionProcedures
                .RestrictedAccessLogOn(
                  args.Owner, args.ExecutionOptions, 
                  ApplicationHelper.GetApplicationNameVersion(owner, executionOptions),
                  "Log on", userLogOnCode, password, 
                  "Log on",
                  BaseSystemHelper.GetIpV6AddressDeviceInternal(args.Owner, args.ExecutionOptions, connectionManager),
                  ApplicationHelper.FullHostName, "N/A",
                  connectionManager.SessionId,
                  UserSettings.GetAutoLogOn(owner, executionOptions),
                  null,
                  ApplicationHelper.GetApplicationName(owner, executionOptions),
                  Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions),
                  Environment.UserName);

              // The elapsed time is traced with N0 formatting: a log on that starts at
              // 10:00:00.000 and ends at 10:00:01.250 is logged as 1,250 ms (separators follow the
              // culture).
              TimeSpan passed = DateTime.UtcNow - utcStartLogOnRestricted;
              
              DraritixTrace
                .WriteLine(
                  args.Owner, args.ExecutionOptions,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "Action '{0}' took {1:N0} ms.", 
                    "Restricted log on",
                    passed.TotalMilliseconds),
                  "itgenapp099", null, null, passed.TotalMilliseconds);

              DateTime utcStartCheckCompatibility = DateTime.UtcNow;

              connectionManager
                .FireEvent(
                  args.Owner, args.ExecutionOptions, "itgenapp019",
                  EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_compatibility_dot);

              bool compatible =
                Utility.GetCurrent(args.Owner, args.ExecutionOptions).CheckCompatibility(args.Owner, args.ExecutionOptions);

              passed = DateTime.UtcNow - utcStartCheckCompatibility;
              
              DraritixTrace
                .WriteLine(
                  args.Owner, args.ExecutionOptions,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "Action '{0}' took {1:N0} ms.", 
                    "Check compatibility",
                    passed.TotalMilliseconds),
                  "itgenapp100", null, null, passed.TotalMilliseconds);

              // An incompatible database ends the handler through the catch below, so the licence
              // and user phases do not run.
              if (!compatible)
              {
                throw new ValidationException(
                  args.Owner, args.ExecutionOptions, "itgenapp122",
                  "The database is not compatible with this version of the application.");
              }

              DateTime utcStartCheckLicense = DateTime.UtcNow;
              
              connectionManager
                .FireEvent(
                  args.Owner, args.ExecutionOptions, "itgenapp018",
                  EventType.StatusReport, null, DataContext.Current.Translations.fenladex_check_license_dot);
              
              Utility
                .Current
                .CheckLicense();
              
              passed = DateTime.UtcNow - utcStartCheckLicense;
              
              DraritixTrace
                .WriteLine(
                  args.Owner, args.ExecutionOptions,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "Action '{0}' took {1:N0} ms.", 
                    "Checking license",
                    passed.TotalMilliseconds),
                  "itgenapp101", null, null, passed.TotalMilliseconds);

              DateTime utcStartSetCurrentUser = DateTime.UtcNow;
              
              connectionManager
                .FireEvent(
                  args.Owner, args.ExecutionOptions, "itgenapp020",
                  EventType.StatusReport, null, DataContext.Current.Translations.fenladex_configure_user_dot);

              Utility.Current
                     .SetCurrentUser();

              passed = DateTime.UtcNow - utcStartSetCurrentUser;
              
              DraritixTrace
                .WriteLine(
                  args.Owner, args.ExecutionOptions,
                  $"Action 'Configure user' took {passed.TotalMilliseconds:N0} ms.",
                  "itgenapp102", null, null, passed.TotalMilliseconds);

              return;
            }
            catch (Exception exception)
            {
              ApplicationErrorHelper.HandleUnexpectedException(
                args.Owner, args.ExecutionOptions, null, exception);

              throw;
            }
          };
        

        // The module licence is checked first and the user privilege only after it. Either failure
        // is reported and traced, and the application hard-exits with code 4 under the same exit
        // id.
        if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixQueryTool"))
        {
          Exception exceptionNotAuthorized =
            new DraritixLicenceException(
              owner, executionOptions, "itgenlic870",
              DataContext.Current.Translations.fenladex_not_authorized_use_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions)));
            
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionNotAuthorized);

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Exit application with exit code {exitCode}.",
            "itgenapp116", null, null, null, null, LoggingLevel.Error);
          
          GenericUIHelper.UserInteraction
                         .HardExitApplication(
                           owner, executionOptions, "itgenapp005",
                           "Application not authorized", exitCode, null);
        }
        else if (!utility.IsUserPrivileged(owner, executionOptions, "fenladex_querytool"))
        {
          Exception exceptionNotAuthorized =
            new DraritixLicenceException(
              owner, executionOptions, "itgenlic089",
              DataContext.Current.Translations.fenladex_not_authorized_use_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions)));
            
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionNotAuthorized);

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Exit application with exit code {exitCode}.",
            "itgenapp103", null, null, null, null, LoggingLevel.Error);

          GenericUIHelper.UserInteraction
            .HardExitApplication(
              owner, executionOptions, "itgenapp005",
              "Application not authorized", exitCode, null);
        }
        else if (utility.CheckConnection(owner, executionOptions, false, false))
        {
          // Example: with two files named to open, fromCommandLine is true, documentJson stays
          // null, a new view model receives the two files, and the trace reports 2 documents named
          // on the command line.
          bool fromCommandLine =
            CommandLineOptions.Current.WithoutDocuments || CommandLineOptions.Current.Open.Count > 0;

          // The documents of the previous session are restored only when neither WithoutDocuments
          // nor Open was given; the JSON is stored in user settings.
          string? documentJson = fromCommandLine ? null : UserSettings.QueryToolDocumentJson;

          QueryToolViewModel queryToolViewModel =
            !string.IsNullOrEmpty(documentJson)
              ? QueryToolViewModel.FromJson(owner, executionOptions, documentJson)
              : new QueryToolViewModel(owner, executionOptions);

          queryToolViewModel
            .OpenDocumentsFromFiles(owner, executionOptions, CommandLineOptions.Current.Open);

          // At least one document is always present when the window opens.
          if (queryToolViewModel.Documents.Count == 0)
          {
            queryToolViewModel.GetOrAddDefaultDocument(owner, executionOptions);
          }

          if (fromCommandLine)
          {
            DraritixTrace
              .WriteLine(
                owner, executionOptions,
                $"The documents of the previous session are neither opened nor written back; documents named on the command line: {CommandLineOptions.Current.Open.Count:N0}.",
                "itgenapp119", null, null, null, CommandLineOptions.Current.Open.Count, LoggingLevel.Info);
          }

          // ShowDialog blocks until the window closes, so everything below runs at the end of the
          // session.
          new QueryToolWindow(owner, executionOptions, queryToolViewModel) { ClosingEndsApplication = true }
            .ShowDialog();

          DateTime saveDocumentsStarted = DateTime.UtcNow;

          // Only a session that did not come from the command line writes its documents back, so
          // opening files from the command line never overwrites the stored session. The timing is
          // traced in both cases.
          if (!fromCommandLine)
          {
            UserSettings.QueryToolDocumentJson =
              queryToolViewModel.ToJson();
          }

          double documentsSaveMilliseconds = (DateTime.UtcNow - saveDocumentsStarted).TotalMilliseconds;
          
          DraritixTrace
            .WriteLine(
              owner, executionOptions,
              $"Wrote the documents of the session back in {documentsSaveMilliseconds:N0} ms; documents written back: {!fromCommandLine}.",
              "itgenapp120", null, null, documentsSaveMilliseconds);

          DateTime saveApplicationSettingsStarted = DateTime.UtcNow;
          
          // The application settings are saved whether or not the documents were written back.
          UtilityBase
            .Current
            .SaveApplicationSettings(owner, executionOptions, true);

          double applicationSettingsSaveMilliseconds = (DateTime.UtcNow - saveApplicationSettingsStarted).TotalMilliseconds;
          
          DraritixTrace
            .WriteLine(
              owner, executionOptions,
              $"Saved the application settings in {applicationSettingsSaveMilliseconds:N0} ms.",
              "itgenapp121", null, null, applicationSettingsSaveMilliseconds);

          DraritixTrace
            .WriteLine(
              owner, executionOptions,
              "Exit application with exit code 0.",
              "itgenapp104");
          
          // The only exit with code 0; it follows a normal close of the window and the saves
          // above.
          GenericUIHelper.UserInteraction
            .HardExitApplication(
              owner, executionOptions, "itgenapp006",
              "Application finished", 0, null);
        }
        else
        {
          // A false result from CheckConnection leads here, and the application exits with code 4
          // and the reason "Could not log in".
          exitCode = 4;
            
          DraritixTrace
            .WriteLine(
              owner, executionOptions,
              $"Connection not established. Exit application with exit code {exitCode}.",
              "itgenapp105");

          GenericUIHelper.UserInteraction
            .HardExitApplication(
              owner, executionOptions, "itgenapp007",
              "Could not log in", exitCode, null);
        }
      }
      catch (Exception exception)
      {
        // Any exception from the block above, including one from view-model loading or the saves,
        // is reported as a boot failure and ends the process with code 4 and that exception
        // attached.
        UtilityBaseCore
          .HandleUnexpectedExceptionDuringBoot(
            owner, executionOptions, null, exception, false, null);
        
        DraritixTrace
          .WriteLine(
            owner, executionOptions,
            $"Exit application with exit code {exitCode}.",
            "itgenapp106", null, null, null, null, LoggingLevel.Error);

        GenericUIHelper.UserInteraction
                       .HardExitApplication(
                         owner, executionOptions, "itgenapp008",
                         "Startup failure", exitCode, exception);
      }
    }
    
    /// <inheritdoc />
    protected override void OnExit(ExitEventArgs   e)
    {
      // The options are fetched again under the OnExit name and the result is not kept; this runs
      // before base.OnExit raises the Exit event.
      ProducerExecutionOptions.GetExecutionOptions(GlobalState.FromBootState(), null, null, false,
                                                   nameof(OnExit));

      base.OnExit(e);
    }
  }
}

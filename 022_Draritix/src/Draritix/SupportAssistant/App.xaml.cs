/*
 * Starts the support assistant as a WPF application. It first reads the command line, and if usage
 * is requested or reading fails, it shows a message box and shuts down. Otherwise it runs a series
 * of setup steps (tracing, shutdown mode, exception handlers, dependency registration, UI
 * language), each in its own try block, so a failure is collected in a list and the later steps
 * still run. Only when no step failed is the view model and window built and shown modally;
 * otherwise the collected errors are shown and passed to a hard exit. Both unhandled-exception
 * handlers end up in the same boot error handler, which logs the error, queues a report and shows
 * a message box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
 
using Draritix.Basics;
using Draritix.Data.Core;

using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Trace = Draritix.Basics.DraritixTrace;

namespace Draritix.SupportAssistant;

/// <summary>
/// The application.
/// </summary>
public partial class App : Application
{
	/// <summary>
	/// Used as the title of every message box this class shows and as the heading of the usage
	/// text.
	/// </summary>
	private const string TitleNotOpenSourced = "Draritix Support Assistant";
	/// <summary>
	/// Together with the next field, this holds the text and UTC time of the last dispatcher
	/// exception that was ignored. They are static, so they persist across handler calls and let a
	/// repeat within 5 seconds be logged at debug level rather than as a warning.
	/// </summary>
	private static DateTime? _previousDispatcherExceptionOccurred;
	private static string? _previousDispatcherException;

	/// <summary>
	/// Built anew on each access, so OnStartup gets separate arrays for parsing and for the usage
	/// text; only the help and agent options exist.
	/// </summary>
	private static CommandLineOption[] Options
	{
		get
		{
			Assembly executingAssembly       = Assembly.GetExecutingAssembly();
			GlobalState? globalState       = GlobalState.FromBootState();
			ExecutionOptions? executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, null, executingAssembly, true, "OPTIONS");

			return 
			[
				CommandLineOption.GetHelp(globalState, executionOptions),
				CommandLineOption.GetAgent(globalState, executionOptions)
			];
		}
	}

	protected override void OnStartup(StartupEventArgs e)
	{
		Assembly executingAssembly              = Assembly.GetExecutingAssembly();
		GlobalState? globalState              = GlobalState.FromBootState();
		ExecutionOptions? executionOptions        = ExecutionOptions.GetDefaultExecutionOptions(globalState, null, executingAssembly, true);

		try
		{
			// A parse failure falls into the catch below, which shows the messages and shuts down
			// with code 6.
			var parsedCommandLine = ParsedCommandLine.Parse(e.Args, Options);

			// /? and the like answer with the usage instead of opening a window.
			if (parsedCommandLine.GetUsageRequested(globalState, executionOptions))
			{
				CommandLineUsage.Write(
				                       CommandLineUsage.Build(
				                                              globalState,
				                                              executionOptions,
				                                              TitleNotOpenSourced,
				                                              Options,
				                                              [TranslationsManual.Untranslated("fenladex_support_option_syntax", "An option may also be written as -name or --name. The product has no options of its own; what it is to analyse or repair is chosen in its window.")]),
				                       message => MessageBox.Show(message, TitleNotOpenSourced, MessageBoxButton.OK, MessageBoxImage.Information));

				// Returning right after Shutdown keeps every later setup step from running.
				Shutdown();
				return;
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine(
			                globalState,
			                executionOptions,
			                $"Reading the command line or showing the usage failed with: {ex}",
			                "itgensat102",
			                level: LoggingLevel.Failure,
			                tags: LoggingTags.ExceptionHandlingTags);

			CommandLineUsage.Write(
			                       ex.GetAllMessages(globalState, executionOptions),
			                       message => MessageBox.Show(message, TitleNotOpenSourced, MessageBoxButton.OK, MessageBoxImage.Error));

			// Code 6 marks a command-line or usage failure; boot failures later go through
			// HardExitApplicationBoot, which passes 2.
			Shutdown(6);

			return;
		}

		try
		{
			// A failure here is swallowed without a trace, and the options are then recomputed
			// from the earlier ones; the same registration is repeated below with its failure
			// collected.
			AssemblyInfo.SetApplicationAssembly(globalState, executionOptions, executingAssembly);

			executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, executionOptions, null);
		}
		catch
		{
			; // There is no assembly yet, which may happen without debug info during developer test.
		}

		// Every setup step below adds its exception here instead of throwing, so one failing step
		// does not skip the rest; the list then decides between showing the window and exiting.
		var listException = new List<Exception>();

		SupportWindow? supportWindow2 = null;

		try
		{
			Trace.WriteLine(
			                globalState,
			                executionOptions,
			                "Base application start up.",
			                "itgenapp041",
			                level: LoggingLevel.Debug);

			base.OnStartup(e);
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		try
		{
			Draritix.Data.ErrorToTrace.Initialize(globalState, executionOptions);
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		try
		{
			// Closing the main window ends the application.
			Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		try
		{
			Trace.WriteLine(
			                globalState,
			                executionOptions,
			                "Register handler for unhandled exceptions.",
			                "itgenapp040",
			                level: LoggingLevel.Debug);

			// WPF dispatcher exceptions and Windows Forms thread exceptions are both routed to
			// handlers that show the error instead of crashing.
			DispatcherUnhandledException += OnApplicationDispatcherUnhandledException;
			System.Windows.Forms.Application.ThreadException += OnApplicationThreadException;
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		try
		{
			Trace.WriteLine(
			                globalState,
			                executionOptions,
			                "Register State DI.",
			                "itgenapp055",
			                level: LoggingLevel.Debug);

			// A registration that reports false or null only produces a failure trace and is not
			// added to the list; only a thrown exception stops the boot.
			bool dependencyRegisteredEnvironmentHelper = DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(globalState, executionOptions, "App.Startup")
			                                                                         .IsRegistered.GetValueOrDefault();

			Trace.WriteLineIf(
			                  globalState,
			                  executionOptions,
			                  !dependencyRegisteredEnvironmentHelper,
			                  "Dependency injection in Support Assistant failed.",
			                  "itgenapp063",
			                  loggingLevel: LoggingLevel.Failure,
			                  tags: LoggingTags.DependencyInjectionTags);
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		try
		{
			Trace.WriteLine(
			                globalState,
			                executionOptions,
			                "Register app.",
			                "itgenapp056",
			                level: LoggingLevel.Debug);

			AssemblyInfo.SetApplicationAssembly(globalState, executionOptions, executingAssembly);
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		try
		{
			string languageCode = BaseSystemHelper.GetOSUserPreferredLanguageCode(globalState, executionOptions);

			// The OS language is adopted only if it is in the allowed list; otherwise
			// CurrentLanguage keeps its value.
			if(Utility.AllowedUiLanguages.Contains(languageCode))
			{
				Utility.CurrentLanguage= languageCode;
			}
		}
		catch (Exception ex)
		{
			listException.Add(ex);
		}

		// The returned task is not awaited, so startup continues while the start report is sent.
		Utility.SendErrorReportAsync(
		                             globalState,
		                             executionOptions,
		                             false,
		                             "itgenlic863",
		                             "Startup",
		                             null,
		                             null,
		                             null);

		if (!listException.Any())
		{
			try
			{
				// A failure while building the view model or window is collected like the setup
				// failures and leads to the exit path below.
				SupportViewModel supportViewModel1 = new SupportViewModel(globalState, executionOptions);

				if (!listException.Any())
				{
					supportWindow2 = new SupportWindow(globalState, executionOptions, supportViewModel1);
				}
			}
			catch(Exception ex)
			{
				listException.Add(ex);
			}
		}

		if (listException.Any())
		{
			try
			{
				// A single exception is shown as it is; two or more are wrapped in one
				// AggregateException with a translated "Multiple errors." message.
				if (listException.Count == 1)
				{
					HandleUnexpectedExceptionDuringBoot(globalState, executionOptions, listException[0], false);

					Trace.WriteLine(
					                globalState,
					                executionOptions,
					                "Exit application with exit code 1.",
					                "itgenapp059",
					                level: LoggingLevel.Failure);
				}
				else
				{
					string message = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_exception_during_boot", "Multiple errors.");
					HandleUnexpectedExceptionDuringBoot(globalState, executionOptions, new AggregateException(message, listException), false);

					Trace.WriteLine(
					                globalState,
					                executionOptions,
					                "Exit application with exit code 1.",
					                "itgenapp060",
					                level: LoggingLevel.Failure);
				}
			}
			finally
			{
				// Placed in finally so the hard exit runs even if showing the error throws; when
				// the simplified exception is null, the first collected one is passed.
				HardExitApplicationBoot(globalState, executionOptions, ErrorConstants.SimplifyAggregateExceptions(globalState, executionOptions, listException) ?? listException.First());
			}
		}

		// The window is null when boot failed. ShowDialog blocks until the window closes, and only
		// then is the exit report queued.
		if (supportWindow2 != null)
		{
			supportWindow2.ShowDialog();
		}

		Utility.SendErrorReportAsync(
		                             globalState,
		                             executionOptions,
		                             false,
		                             "itgenlic864",
		                             "Exit",
		                             null,
		                             null,
		                             null);
	}

	/// <summary>
	/// The exit code chosen by the application is handed to BaseSystemHelper.Exit before the base
	/// class finishes shutdown.
	/// </summary>
	protected override void OnExit(ExitEventArgs e)
	{
		GlobalState? globalState = GlobalState.FromBootState();

		ExecutionOptions? executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState);

		BaseSystemHelper.Exit<Exception>(globalState, executionOptions, e.ApplicationExitCode, null, false, null);

		base.OnExit(e);
	}

	/// <summary>
	/// Handler to catch exceptions during application boot, after the baseline has been instantiated.
	/// </summary>
	public static void HardExitApplicationBoot(
		GlobalState    owner,
		ExecutionOptions    executionOptions,
		Exception? ex)
	{
		// Every boot failure exits with code 2, whatever the exception.
		BaseSystemHelper.Exit(
		                      owner,
		                      executionOptions,
		                      2,
		                      ex,
		                      false,
		                      null);
	}

	/// <summary>
	/// Handles an unexpected error during boot by displaying a message box.
	/// </summary>
	public static void HandleUnexpectedExceptionDuringBoot(
		GlobalState        owner,
		ExecutionOptions        executionOptions,
		Exception  ex,
		bool rethrow)
	{
		// This is shared by the boot path and both unhandled-exception handlers: it logs the
		// error, queues a report, shows the messages, and optionally rethrows.
		Trace.WriteLine(
		                owner,
		                executionOptions,
		                $"Unexpected exceptions during boot: {ex}",
		                "itgenapp006",
		                level: LoggingLevel.Failure);

		Task? reportTask;

		try
		{
			// A report that fails to start is swallowed, so the message box is still shown.
			reportTask = Utility.SendErrorReportAsync(
			                                          owner,
			                                          executionOptions,
			                                          true,
			                                          ex.GetMessageCode(owner, executionOptions, "itgenapp061"),
			                                          ex.GetAllMessages(owner, executionOptions),
			                                          null,
			                                          null,
			                                          null);
		}
		catch
		{
			reportTask = null;
		}

		string message = ex.GetAllMessages(owner, executionOptions);
		string title = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_error", "Error") + $" | {TitleNotOpenSourced}";
		MessageBoxResult result = MessageBoxResult.None;

		// The box is shown again until it returns OK.
		while (result != MessageBoxResult.OK)
		{
			result = MessageBox.Show(
				message,
				title,
				MessageBoxButton.OK,
				MessageBoxImage.Error);
		}

		// The report task is not awaited here; its delivery is left to the exit clean-up, and only
		// a debug trace records it.
		if (reportTask != null)
		{
			Trace.WriteLine(
			                owner,
			                executionOptions,
			                $"Report of the boot problem queued with Draritix Customer Service; its delivery is left to the clean-up of the exit, which has {BaseSystemHelper.RemainingExitBudgetMs():N0} ms left of its budget.",
			                "itgenapp123",
			                level: LoggingLevel.Debug);
		}

		// Only the boot path could pass true; every caller shown here passes false.
		if (rethrow)
		{
			/* Re-throw the exception to ensure non-zero exit code.
			 */
			throw ex;
		}
	}

	/// <summary>
	/// Catches unhandled .net exceptions.
	/// </summary>
	public static void OnApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
	{
		// Reporting is delegated to ApplicationExceptionReporter, with callbacks into the boot
		// handler and a message box; a null event argument yields a null exception.
		GlobalState? globalState = GlobalState.ForMethod("OnApplicationThreadException");

		ExecutionOptions? executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, methodName: "OnApplicationThreadException");

		ApplicationExceptionReporter.Report(
		                                    globalState,
		                                    executionOptions,
		                                    e?.Exception,
		                                    ex => HandleUnexpectedExceptionDuringBoot(globalState, executionOptions, ex, false),
		                                    (message, title) => MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error));
	}


	/// <summary>
	/// Allows to catch unhandled .net exceptions during the complete application lifetime.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The event arguments.</param>
	public static void OnApplicationDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
	{
		GlobalState? globalState = GlobalState.ForMethod("OnApplicationDispatcherUnhandledException");

		ExecutionOptions? executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, methodName: "OnApplicationDispatcherUnhandledException");

		var ex = e.Exception;

		if (ex != null)
		{
			// Only exceptions that have a message, do not mention RibbonWindow and are not
			// InvalidOperationException reach the boot handler; all others are logged and ignored.
			if (!string.IsNullOrEmpty(ex.Message)
			    &&
			    !ex.Message.Contains("RibbonWindow")
			    &&
			    (ex is not InvalidOperationException)
			   )
			{
				try
				{
					HandleUnexpectedExceptionDuringBoot(globalState, executionOptions, ex, false);
				}
				catch (Exception handlingException)
				{
					Trace.WriteLine(
					                globalState,
					                executionOptions,
					                $"Handling boot exception '{ex}' caused exception: {handlingException}",
					                "itgenapp007",
					                level: LoggingLevel.Error);
				};
			}
			else
			{
				// System.Windows.Data.Error: 20 : 'NavigationCommands.BrowseBack' treated as an unknown property in ribbon.xaml. 'BrowseBack.BrowseBack' treated as an unknown property in ribbon.xaml
				// Do not handle this one.
				string current = ex.ToString();
				DateTime dateCurrent = DateTime.UtcNow;

				// For example, the same text seen 3 seconds after the last logged one counts as a
				// duplicate; after 6 seconds it is logged as a warning again and restarts the
				// 5-second window.
				if (current   == _previousDispatcherException &&
				    _previousDispatcherExceptionOccurred != null &&
				    _previousDispatcherExceptionOccurred.Value.AddSeconds(5) > dateCurrent)
				{
					Trace.WriteLine(
					                globalState,
					                executionOptions,
					                $"Ignoring duplicate dispatcher unhandled exception.",
					                "itgenapp062",
					                level: LoggingLevel.Debug);
				}
				else
				{
					_previousDispatcherException = current;
					_previousDispatcherExceptionOccurred = dateCurrent;

					Trace.WriteLine(
					                globalState,
					                executionOptions,
					                $"Ignoring app unhandled exception " + current + ".",
					                "itgenapp005",
					                level: LoggingLevel.Warning);
				}
			}
		}

		// Set in every case, so no dispatcher exception reaches WPF's default handling, which
		// would end the application.
		e.Handled = true;
	}
}

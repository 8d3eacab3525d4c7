/*
 * Sets up the data layer once per process and turns pending user messages into a thrown
 * ValidationException. EnsureInitialized runs the setup steps under a lock. It collects each
 * step's failure and throws them together, then runs early compatibility checks.
 * RegisterStateHelper, RegisterOtherHelpers and InitializeDataContext each have their own flag and
 * lock, so a successful run is not repeated. IsWithinMashup is worked out lazily in the same way
 * and chooses the product name. ShowUserMessages asks the data context's error component for
 * messages tied to an event and throws for the first fatal one. A first-chance exception handler,
 * hooked during initialization, traces exceptions raised in the AppDomain apart from filtered
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Runtime.CompilerServices;
using System.Reflection;
using Draritix.AdoNet.Helpers;
using Draritix.Basics;
using Draritix.Data.Core;

namespace Draritix.Data
{
	internal static class InternalHelper
	{
		private const string REGISTRY_SETTINGS_FOLDER = @"Software\Draritix";
		private const string REGISTRY_SETTING_IID      = "DRARETRO";


		/// <summary>
		/// _isWithinMashup means something only once _earlyCompatibilityCheckPerformed is true, and
		/// both are written only under _syncObjectLock.
		/// </summary>
		private static bool _isWithinMashup;
		private static bool _earlyCompatibilityCheckPerformed;
		private static readonly object _syncObjectLock = new object();

		private static bool _firstChanceExceptionHandlingInProgress = false;

		/// <summary>
		/// This flag is per thread. A nested EnsureInitialized call on the thread that is already
		/// initializing returns at once instead of starting a second initialization inside the
		/// first. Other threads are not affected by it and wait on the lock instead.
		/// </summary>
		[ThreadStatic]
		private static bool _isInitializing = false;
		/// <summary>
		/// This is set in the finally whether or not initialization succeeded, so later calls do
		/// not repeat a failed attempt.
		/// </summary>
		private static bool _isInitialized = false;
		/// <summary>
		/// This only chooses which completion line is traced.
		/// </summary>
		private static bool _initializationException = false;
		private static readonly object _syncObjectLockInitialize = new object();

		private static bool _dataContextInitialized = false;
		private static readonly object _syncObjectLockCreateDataContext = new object();

		private static bool _stateHelperInitialized = false;
		private static readonly object _syncObjectLockStateHelper = new object();

		private static bool _otherHelpersInitialized = false;
		private static readonly object _syncObjectOtherHelpers = new object();


		private static readonly object _syncObjectLockFirstChanceExceptionHandling = new object();

		public static bool IsWithinMashup
		{
			get
			{
				// This is a double-checked lock. The unlocked read skips the lock once the result
				// is known, and the second read under the lock stops two threads from both running
				// the detection.
				if (!_earlyCompatibilityCheckPerformed)
				{
					lock (_syncObjectLock)
					{
						if (!_earlyCompatibilityCheckPerformed)
						{
							GlobalState        tClassContext      = GlobalState.ForAuto(@$"InternalHelperMashupDetection.{nameof(IsWithinMashup)}");
							ExecutionOptions   tExecutionOptions  = null;
							// Detection is based on the executable's file name, with null
							// execution options passed.
							string             tFileName          = BaseSystemHelper.GetExecutableFileName(tClassContext, tExecutionOptions);

							_isWithinMashup =
								BaseSystemHelper.RunsWithinMashup(tClassContext, tExecutionOptions, tFileName);

							_earlyCompatibilityCheckPerformed = true;
						}
					}
				}

				return _isWithinMashup;
			}
		}

		private static void RegisterStateHelper(GlobalState owner, ExecutionOptions executionOptions)
		{
			if (!_stateHelperInitialized)
			{
				lock (_syncObjectLockStateHelper)
				{
					if (!_stateHelperInitialized)
					{
						const string tAssemblyNameOrPath = @"Draritix.Data.Providers.dll";
						
						DependencyInjectionContainer.RegisterType<IEnvironmentHelper, Draritix.Data.Core.EnvironmentHelper>(owner, executionOptions, tAssemblyNameOrPath);
						
						DependencyInjectionContainer.RegisterType<IStateHelper, SharedStateHelper>(owner, executionOptions, tAssemblyNameOrPath);

						// The flag is set only after both registrations; if either throws, it
						// stays false and the next call registers both again.
						_stateHelperInitialized = true;
					}
				}
			}
		}

		private static void RegisterOtherHelpers(GlobalState owner, ExecutionOptions executionOptions)
		{
			if (!_otherHelpersInitialized)
			{
				lock (_syncObjectOtherHelpers)
				{
					if (!_otherHelpersInitialized)
					{
						Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);
						
						const string tAssemblyNameOrPath = @"Draritix.Data.Providers.dll";

						DependencyInjectionContainer.RegisterType<IScriptingHelper, DesktopScriptingHelper>(owner, executionOptions, tAssemblyNameOrPath);

						// The factory closes over the owner and executionOptions given to this
						// particular call.
						DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(owner, executionOptions, tAssemblyNameOrPath, () => new SharedTranslationsHelper(owner, executionOptions));

						// The flag is set only after every registration succeeds, so an exception
						// leaves it false and a later call registers again.
						_otherHelpersInitialized = true;
					}
				}
			}
		}

		internal static void EnsureInitialized(GlobalState owner, ExecutionOptions executionOptions)
		{
			if (!_isInitializing)
			{
				// This is double-checked around _syncObjectLockInitialize, so concurrent callers
				// block until the first one finishes and then return without repeating the work.
				if (!_isInitialized)
				{
					lock (_syncObjectLockInitialize)
					{
						if (!_isInitialized)
						{
							try
							{
								try
								{
									_isInitializing = true;

									// Each step that can fail on its own is wrapped so one failure
									// does not stop the rest. Their exceptions are gathered here
									// and thrown together further down.
									List<Exception> tExceptions = new List<Exception>();

									try
									{
 
										ErrorToTrace.Initialize(owner, executionOptions);
									}
									catch (Exception tException)
									{
										tExceptions.Add(tException);
									}

									try
									{
										// From here on, exceptions thrown anywhere in the
										// AppDomain reach CurrentDomain_FirstChanceException,
										// including those raised by the remaining steps of this
										// method.
										AppDomain.CurrentDomain.FirstChanceException +=
											CurrentDomain_FirstChanceException;
									}
									catch (Exception tException)
									{
										tExceptions.Add(tException);
									}

									try
									{
										AssemblyInfo.SetApplicationAssembly(owner, executionOptions, Assembly.GetExecutingAssembly());
									}
									catch (Exception tException)
									{
										tExceptions.Add(tException);
									}


									var tPrimary = @"Draritix.Data.Providers.dll";

									DependencyInjectionContainer.RegisterType<IScriptingHelper, DesktopScriptingHelper>(owner, executionOptions, tPrimary);

									try
									{
										RegisterStateHelper (owner, executionOptions);
									}
									catch (Exception tException)
									{
										tExceptions.Add(tException);
									}

									try
									{
										RegisterOtherHelpers(owner, executionOptions);
									}
									catch (Exception tException)
									{
										tExceptions.Add(tException);
									}

									// This must come before the next step, which reads the data
									// context's ConnectionManager.
									var tDataContext = InitializeDataContext();

									try
									{
										TraceUtility.ReinitializeWhenNeeded(owner, executionOptions, tDataContext.ConnectionManager, "after basic initialization");
									}
									catch (Exception tException)
									{
										tExceptions.Add(tException);
									}

									AssemblyInfo tPrimaryAssemblyInfo;

									try
									{
										Type tAssemblyType = typeof(DraritixCommand);

										if (tAssemblyType != null)
										{
											tPrimaryAssemblyInfo =
												AssemblyInfo.FromAssembly(owner, executionOptions, tAssemblyType.Assembly);

											BuildValidator.ValidateAssemblyBuildStatus(owner, executionOptions, tAssemblyType.Assembly);
										}
										else
										{
											tPrimaryAssemblyInfo = null;
										}
									}
									catch (Exception tException)
									{
										// The failure is traced at once and also added to the
										// list, so it is thrown together with the others below.
										DraritixTrace.WriteLine(owner, executionOptions, $@"Unable to retrieve the primary assembly for AssemblyInfo: {tException}");

										tPrimaryAssemblyInfo = null;
										tExceptions.Add(tException);
									}

									try
									{
										// Reading IsWithinMashup here starts its one-time
										// detection if no earlier call has done so.
										var tDataProductName =
											IsWithinMashup ?
												ProductNames.DraritixBridgeConnectorsForPowerBi :
												ProductNames.DraritixBridgeForDevelopers;

										ApplicationInfo.SetVersionInfo
											(tDataProductName
											,tPrimaryAssemblyInfo
											)
											;
									}
									catch (Exception tException)
									{
										tPrimaryAssemblyInfo = null;
										tExceptions.Add(tException);
									}

									// Compatibility checks run only when every earlier step
									// succeeded. Otherwise all gathered exceptions, for example a
									// failed trace setup plus a failed registration, leave as the
									// single exception built by SimplifyAggregateExceptions.
									if (tExceptions.Count > 0)
									{
										throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, tExceptions);
									}

									var tCompatibilityExceptions = PlatformSystemUtility.GetEarlyCompatibilityChecksResults(owner, executionOptions, tDataContext.ConnectionManager);

									// Only fatal results are passed on to be thrown; non-fatal
									// ones are dropped here.
									if (tCompatibilityExceptions.Any())
									{
										List<Exception> tFatalExceptions =
											tCompatibilityExceptions.Where(c => c.IsFatal)
												.Select(c => c.Exception)
												.ToList()
											;

										ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, tFatalExceptions);
									}

									_initializationException = false;
								}
								catch (Exception)
								{
									// This marks the failure for the finally block, and the
									// exception is then rethrown unchanged.
									_initializationException = true;

									throw;
								}
								finally
								{
									if (_initializationException)
									{
										DraritixTrace.WriteLine(owner, executionOptions, $@"{nameof(InternalHelper)}.EnsureInitialized error");
									}
									else
									{
										DraritixTrace.WriteLine(owner, executionOptions, $@"{nameof(InternalHelper)}.EnsureInitialized complete");
									}

									// This also runs on failure, so when the lock is released
									// _isInitialized is true and waiting threads skip
									// initialization.
									_isInitialized = true;
								}

								// This is reached only when no exception left the block above, so
								// status lines are traced only after a successful initialization.
								foreach (var tStatusLine in TraceUtility.GetStatusLines(owner, executionOptions))
								{
									DraritixTrace.WriteLine(owner, executionOptions, $@"{tStatusLine.Item1}: {tStatusLine.Item2}");
								}
							}
							finally
							{
								// The flag is cleared even on failure so that later calls on this
								// thread are not mistaken for re-entry.
								_isInitializing = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs DataContext.Current.Error.Initialize once per process under a double-checked lock.
		/// Every call returns DataContext.Current, whether or not that call did the initialization.
		/// </summary>
		private static DataContext InitializeDataContext()
		{
			var tClassContext      = GlobalState.ForAuto(@"InternalHelper.InitializeDataContext");
			var tExecutionOptions  = (ExecutionOptions)null;
			if (!_dataContextInitialized)
			{
				lock (_syncObjectLockCreateDataContext)
				{
					if (!_dataContextInitialized)
					{
						DataContext.Current.Error.Initialize
							(tClassContext
							,tExecutionOptions
							,ApplicationInfo.LogCustomerServiceMessage
							,null
							,null
							,null
							,null
							);

						_dataContextInitialized = true;
					}
				}
			}

		    return DataContext.Current;
		}

		/// <summary>
		/// Fetches the messages for applicationEvent and throws a ValidationException for the first
		/// fatal one. It returns normally only when no message is fatal and no step failed.
		/// </summary>
		public static void ShowUserMessages(GlobalState owner, ExecutionOptions executionOptions, string applicationEvent)
		{
			bool tNormalFinish    = false;
			bool tHandlingFailed  = false;

			// This fallback message is thrown when any step below fails before finishing. Its text
			// is looked up before the try, so a failure in that lookup escapes without the
			// fallback.
			UserMessage tMessageToShow =
				new UserMessage
				{
					Fatal = true
					,Id = null
					,Level = "Fatal"
					,MaxNumberOfShows = null
					,MessageCode = "IQL_CONNECTION001"
					,Text = DataContext.Current.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "BASE_MSG_PROBLEM_WITH_CONNECTION_DETAILS")
					,TimeBetweenShowsSec = null
					,Label = "IQL_CONNECTION001"
					,Action1Text = null
					,Action1Url = null
				}
				;

			try
			{
				DraritixTrace.WriteLine(owner, executionOptions, String.Format("{0}: going to get and show user messages for '{1}'", nameof(ShowUserMessages), applicationEvent));

				var tDataContext = InitializeDataContext();

				TraceUtility.ReinitializeWhenNeeded(owner, executionOptions, tDataContext.ConnectionManager, "after data context initialization");

				UserMessages tUserMessages;
				
				try
				{
					tUserMessages = tDataContext.Error.GetUserMessages(owner, executionOptions, applicationEvent);
				}
				catch (ValidationException tValidationException)
				{
					tUserMessages =
				new UserMessages();

					tUserMessages.Messages.Add
					(new UserMessage
					 {
						 Fatal                = true
						 ,Id                  = null
						 ,Level               = "Fatal"
						 ,MaxNumberOfShows    = null
						 ,MessageCode         = tValidationException.MessageCode
						 ,Text                = tValidationException.GetAllMessages(owner, executionOptions)
						 ,TimeBetweenShowsSec = null
						 ,Label               = tValidationException.MessageCode
						 ,Action1Text         = null
						 ,Action1Url          = null
					 }
					)
						;
				}
				catch (Exception tException)
				{
					tUserMessages =
				new UserMessages();

					tUserMessages.Messages.Add
					(new UserMessage
					 {
						 Fatal                = true
						 ,Id                  = null
						 ,Level               = "Fatal"
						 ,MaxNumberOfShows    = null
						 ,MessageCode         = "IQL_INTERNAL13"
						 ,Text                = tException.Message
						 ,TimeBetweenShowsSec = null
						 ,Label               = "IQL_INTERNAL13"
						 ,Action1Text         = null
						 ,Action1Url          = null
					 }
					)
						;
				}

				if (tUserMessages.Messages.Any())
				{
					string tLabel;

					// ReSharper disable once ConvertIfStatementToSwitchStatement
					if (tUserMessages.Messages.Count == 1)
					{
						tLabel = tUserMessages.Messages.First().MessageCode;

					}
					else
					{
						tLabel = tUserMessages.Messages.Count.ToString();
					}

					var tEventContext = new EventContext()
					{
						ActionName  = tDataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "BASE_ACTION_DISPLAYING_FUNCTIONAL_MESSAGES"),
						NaturalKey  = tLabel
					};

					bool tFireSuccess = tDataContext.ConnectionManager.FireEvent
						(owner
						,executionOptions
						,"BaseMessageSystem.GetMessage"
						,EventType.StatusReport
						,tEventContext
						,null
						)
						;

					DraritixTrace.WriteLine(owner, executionOptions, String.Format(nameof(ShowUserMessages) + ": going to show {0} user messages for '{1}'", tUserMessages.Messages.Count, applicationEvent));

					// False sorts before true, so non-fatal messages come first and fatal ones
					// follow in Label order. For example, fatal messages labelled "B" and "A" are
					// visited as "A" then "B", which makes "A" the one thrown.
					foreach (var tUserMessage in tUserMessages.Messages.OrderBy(c => c.Fatal).ThenBy(c => c.Label))
					{
						// Level is matched case-sensitively, and unknown levels fall back to the
						// Fatal flag. The result is only written to the trace.
						MessageType
							tMessageType =
								tUserMessage.Level == "Fatal" ?
									MessageType.Error

								: tUserMessage.Level == "Warning" ?
									MessageType.Warning

								: tUserMessage.Level == "Info" ?
									MessageType.Information

								: tUserMessage.Level == "Question" ?
									MessageType.Information

								: tUserMessage.Level == "Profile" ?
									MessageType.Information

								: tUserMessage.Fatal ?
									MessageType.Error

								:
								  MessageType.Information
								;

						DraritixTrace.WriteLine(owner, executionOptions, string.Format("mapping user message '{0}' with text '{1}' to command type {2}", tUserMessage.MessageCode, tUserMessage.Text, tMessageType));

						if (tUserMessage.Fatal)
						{
							// Only the first fatal message in that order is kept.
							if (!tHandlingFailed)
							{
								tHandlingFailed = true;

								tMessageToShow = tUserMessage;
							}
						}
					}
				}
				else

				{
					DraritixTrace.WriteLine(owner, executionOptions, String.Format("{0}: going to show 0 user messages for '{1}'", nameof(ShowUserMessages), applicationEvent));
				}

				// This is reached only when nothing above threw.
				tNormalFinish = true;
			}
			finally
			{
				// A throw from this finally replaces any exception already in flight. Callers
				// therefore always see a ValidationException: the first fatal message's, or the
				// fallback connection message when an earlier step failed.
				if (tHandlingFailed || !tNormalFinish)
				{
					string tCode = tMessageToShow.MessageCode;

					// For example, a fetched fatal message with a null MessageCode is thrown with
					// code IQL_SECURITYERROR.
					if (String.IsNullOrEmpty(tCode))
					{
						tCode = "IQL_SECURITYERROR";
					}

					string tDescription = tMessageToShow.Text;

					DraritixTrace.WriteLine(owner, executionOptions, $@"About to throw custom validation exception for show user messages: [{tCode}] {tDescription}");

					throw new ValidationException(owner, executionOptions, tCode, tDescription);
				}
			}
		}

		/// <summary>
		/// Traces first-chance exceptions. Logging can raise exceptions of its own, which fire this
		/// handler again. The process-wide flag makes those nested calls, and calls from other
		/// threads while logging runs, return without logging.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		private static void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
		{
			bool tEntered = false;
			try
			{
				if (!_firstChanceExceptionHandlingInProgress)
				{
					lock (_syncObjectLockFirstChanceExceptionHandling)
					{
						if (!_firstChanceExceptionHandlingInProgress)
						{
							_firstChanceExceptionHandlingInProgress = true;
							tEntered = true;

							Exception tException = e.Exception;
							string    tMessage   = tException.Message;

							// Messages that start with the "< IQL-INTERNAL >" marker are not
							// logged, while a message that is null is logged.
							if (tMessage == null || !tMessage.StartsWith("< IQL-INTERNAL >"))
							{
								// Thread aborts carrying the standard abort text are skipped as
								// well.
								bool
									tTimeoutOccured =
										tException is System.Threading.ThreadAbortException &&
										tMessage != null &&
										tMessage.Contains("Thread was being aborted.")
									;

								if (!tTimeoutOccured)
								{
									var tOwner = GlobalState.ForAuto(@"InternalHelper.CurrentDomain_FirstChanceException");

									var tExecutionOptions = (ExecutionOptions)null;

									TraceUtility.ReinitializeWhenNeeded(tOwner, tExecutionOptions, DataContext.Current.ConnectionManager, "after first chance exception");

									InternalTrace.LogException(tOwner, tExecutionOptions, tException, @"InternalHelper.CurrentDomain_FirstChanceException");
								}
							}
						}
					}
				}
			}
			finally
			{
				// Only the call that set the flag clears it, so a nested or concurrent call
				// cannot clear it while an outer call is still logging.
				if (tEntered)
				{
					_firstChanceExceptionHandlingInProgress = false;
				}
			}
		}
	}
}

using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Data.Providers;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Data.Core.Providers;
using System.Reflection;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Base code which is the same between all Draritix Producer tools.
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        /// <summary>
        /// Does the user have function access for the specified function code?
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        /// <param name="functionCode">Code of the function.</param>
        /// <param name="allowEdit">Does the user have the function access to edit the function?</param>
        /// <param name="licensed">Is the function licensed (if known, otherwise <c>null</c>)?</param>
        /// <param name="traceExecution"><c>true</c> if execution is to be traced; <c>false</c> otherwise.</param>
        public virtual bool IsUserPrivilegedInternal(GlobalState owner, ExecutionOptions executionOptions, string functionCode, out bool allowEdit, out bool? licensed, bool traceExecution = true)
        {
            bool result;

            try
            {
                // A null or empty code is denied at once. The trace for this case is written even
                // when traceExecution is false.
                if (String.IsNullOrEmpty(functionCode))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "No function code provided. Return as not authorized.", "itgenube407");
                    allowEdit = false;
                    licensed = null;

                    return false;
                }

                // No authorizations are loaded yet, for example before logging on. The licence
                // alone then decides, and licensed stays null because a later logon may give a
                // different answer.
                if (MyFunctionAuthorizations == null)
                {
                    licensed = null;

                    // Even before logon, a function that is not licensed can be neither viewed nor
                    // edited.
                    if (!IsFunctionLicensedBeforeAuthorizationsLoaded(owner, executionOptions, functionCode, out bool functionLicensedForChanges))
                    {
                        allowEdit = false;
                        if (traceExecution)
                            DraritixTrace.WriteLine(owner, executionOptions, $"The function '{functionCode}' is not licensed before initialization. It might become later after logging on.", "itgenube408", LoggingLevel.Warning, null, functionCode);

                        return false;
                    }

                    allowEdit = functionLicensedForChanges;

                    if (traceExecution)
                        if (allowEdit)
                            DraritixTrace.WriteLine(owner, executionOptions, $"The function '{functionCode}' is licensed with editing before initialization.", "itgenube409", LoggingLevel.Warning, null, functionCode);
                        else
                            DraritixTrace.WriteLine(owner, executionOptions, $"The function '{functionCode}' is licensed read-only before initialization.", "itgenube410", LoggingLevel.Warning, null, functionCode);
                    return true;
                }

                if (!IsFunctionLicensed(owner, executionOptions, functionCode, out bool functionLicensedForChanges2))
                {
                    if (traceExecution)
                        DraritixTrace.WriteLine(owner, executionOptions, $"The function '{functionCode}' is not licensed.", "itgenube411", LoggingLevel.Warning, null, functionCode);

                    allowEdit = false;
                    licensed = false;

                    return false;
                }

                licensed = true;

                // System users need no entry in the authorization table. What they may do follows
                // only from the licence, so the licence check must come before this.
                if (IsCurrentUserSystemUser(owner, executionOptions))
                {
                    allowEdit = functionLicensedForChanges2;

                    DraritixTrace.WriteLine(owner, executionOptions, $"The current user is a system user. Access granted for function '{functionCode}'. Write access: {allowEdit}.", "itgenube412", LoggingLevel.Warning, null, functionCode);

                    return true;
                }

                // Without an authorization entry the user is denied, even when licensed; that is
                // why this lookup comes after the system-user check, which needs no entry.
                if (!MyFunctionAuthorizations.TryGetValue(
                                                          functionCode,
                                                          out FenladexMyFunctionsREntity item
                                                         )
                   )
                {
                    if (traceExecution)
                        DraritixTrace.WriteLine(owner, executionOptions, $"Authorization: access has been denied to functionality '{functionCode}'; it is licensed but there is no authorization on it in the table with {MyFunctionAuthorizations.Count:N0} Producer-authorizations.", "itgenube413", LoggingLevel.Warning, null, functionCode, null, MyFunctionAuthorizations.Count);

                    allowEdit = false;
                    return false;
                }

                // A null entry or a null flag gives read-only access: the function can be viewed
                // but not changed.
                allowEdit = item?.rfn_changes_allowed_flag ?? false;

                if (allowEdit)
                {
                    // Editing needs both a licence for changes and a grant for changes. When only
                    // the grant allows changes, the user can still view the function, so true is
                    // returned with allowEdit cleared.
                    if (!functionLicensedForChanges2)
                    {
                        if (traceExecution)
                            DraritixTrace.WriteLine(owner, executionOptions, $"Function '{functionCode}' is licensed read-only and authorized by Producer for changes, but not licensed for changes.", "itgenube414", LoggingLevel.Warning, null, functionCode);

                        allowEdit = false;

                        return true;
                    }

                    if (traceExecution)
                        DraritixTrace.WriteLine(owner, executionOptions, $"Function '{functionCode}' is licensed and authorized by Producer both for changes.", "itgenube415", LoggingLevel.Warning, null, functionCode);

                    return true;
                }

                if (traceExecution)
                    DraritixTrace.WriteLine(owner, executionOptions, $"Function '{functionCode}' is licensed and authorized by Producer as read-only.", "itgenube416", LoggingLevel.Warning, null, functionCode);

                result = true;
            }
            catch (Exception e)
            {
                // The function code is attached to the exception data so that callers can see it,
                // and the original exception is then rethrown unchanged.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-privileged-function-code", functionCode);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Explains why the current user does (not) have the requested Producer privilege for the function code.
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        /// <param name="functionCode">Code of the function.</param>
        /// <returns>An explanation result.</returns>
        public virtual FunctionPrivilegeExplanation ExplainUserPrivilege(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
        {
            // This mirrors the first check in IsUserPrivilegedInternal but returns an explanation
            // without writing a trace.
            if (String.IsNullOrEmpty(functionCode))
            {
                return new FunctionPrivilegeExplanation(functionCode, false, false, FunctionPrivilegeReason.NoFunctionCode, "itgenube264");
            }

            // Tracing is switched off here because the explanation repeats every decision below,
            // and those decisions would otherwise be logged twice.
            bool allowView = IsUserPrivilegedInternal(owner, executionOptions, functionCode, out bool allowEdit, out bool? licensed, false);

            return ClassifyProducerPrivilege(owner, executionOptions, functionCode, allowView, allowEdit, licensed);
        }

        /// <summary>
        /// Translates the result of a privilege check into a reason.
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        /// <param name="functionCode">Code of the function.</param>
        /// <param name="allowView">Does the user have the function access to view the function?</param>
        /// <param name="allowEdit">Does the user have the function access to edit the function?</param>
        /// <param name="licensed">Is the function licensed (if known, otherwise <c>null</c>)?</param>
        protected FunctionPrivilegeExplanation ClassifyProducerPrivilege(GlobalState owner, ExecutionOptions executionOptions, string functionCode, bool allowView, bool allowEdit, bool? licensed)
        {
            // These checks must stay in the same order as in IsUserPrivilegedInternal, so that the
            // reason reported matches the branch that actually produced allowView and allowEdit.
            if (MyFunctionAuthorizations == null)
            {
                if (allowView)
                {
                    return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.LicensedBeforeLogOn, allowEdit ? "itgenube266" : "itgenube267");
                }

                return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.NotLicensedBeforeLogOn, "itgenube265");
            }

            // Only false counts as not licensed; null means the licence was never checked.
            if (licensed == false)
            {
                return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.NotLicensed, "itgenube268");
            }

            if (IsCurrentUserSystemUser(owner, executionOptions))
            {
                return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.SystemUser, "itgenube269");
            }

            if (!MyFunctionAuthorizations.TryGetValue(functionCode, out FenladexMyFunctionsREntity item))
            {
                return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.NotGranted, "itgenube270");
            }

            // When allowEdit is set and the user is not a system user, both the grant and the
            // licence permit changes.
            if (allowEdit)
            {
                return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.GrantedForChanges, "itgenube272");
            }

            // The grant allows changes but editing was refused, so the licence must be read-only.
            // This case returns its own reason, apart from a plain read-only grant.
            if (item?.rfn_changes_allowed_flag == true)
            {
                return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.GrantedForChangesLicensedReadOnly, "itgenube271");
            }

            return new FunctionPrivilegeExplanation(functionCode, allowView, allowEdit, FunctionPrivilegeReason.GrantedReadOnly, "itgenube273");
        }

        /// <summary>
        /// Provides all privileges for the current user indexed by adorner key.
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        public virtual Dictionary<string, Tuple<string, bool, bool, string, string, bool, bool>> GetAllPrivileges(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The result is null, not an empty dictionary, when no authorizations are loaded yet.
            // Callers must tell this case apart from a user with no grants.
            if (MyFunctionAuthorizations != null)
            {

                // Each value holds, in order: the fixed text "System", whether changes are granted
                // (null counts as false), true, the description, the icon URL, whether the
                // function is licensed, and whether it is licensed for changes. The licence is
                // checked once for each function.
                return MyFunctionAuthorizations?.ToDictionarySafe(
                                    owner,
                                    executionOptions, f =>
                                                     f.Key,
                                    f =>
                                        Tuple.Create("System", f.Value.rfn_changes_allowed_flag ?? false, true, f.Value.ftn_description_i18n, f.Value.ftn_icon_url, IsFunctionLicensed(owner, executionOptions, f.Value.ftn_code), IsFunctionLicensedForChanges(owner, executionOptions, f.Value.ftn_code))
                                );
            }

            return null;
        }

        /// <summary>
        /// Reads a line from the console.
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        /// <param name="input">Text to print with the console before the read.</param>
        public virtual string ConsoleReadLine(GlobalState owner, ExecutionOptions executionOptions, string input)
        {
            // When a suggested value is given, the user is asked whether to use it. Any answer
            // other than No, including no answer at all, accepts the suggestion.
            if (!String.IsNullOrEmpty(input))
            {
                string message = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_ube346_par1, input);

                QuestionResult? response = GenericUIHelper.UserInteraction.AskQuestionYesNo(
                                                owner,
                                                executionOptions,
                                                null,
                                                message,
                                                null,
                                                null,
                                                MessageType.Question,
                                                QuestionResult.Yes,
                                                "itgenube346"
                                                );

                if (response.GetValueOrDefault() != QuestionResult.No)
                {
                    return input;
                }

                // This prompt is printed only after a suggestion was turned down. With no
                // suggestion the method reads the console without a prompt.
                Console.WriteLine(DataContext.Current.Translations.fenladex_enter_value_colon);
            }

            return Console.ReadLine();
        }

        /// <summary>
        /// Register the providers.
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        /// <param name="sqlExecutionStep">Step in which the provider is accessed.</param>
        protected virtual void RegisterProviders(
                                                 GlobalState owner,
                                                 ExecutionOptions executionOptions,
                                                 SqlExecutionStep sqlExecutionStep
            )
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Register the available providers for Draritix Producer.", "itgenube274");

                ConnectionStringAttributes connectionStringAttributes = new ConnectionStringAttributes(owner, executionOptions);

                // DraritixProducer is the only provider registered here, under that name.
#if NETFRAMEWORK
                // The repository's provider is an Oracle provider, which the net48 target does not hold (no net48 driver).
                Dictionary<string, Type> providers = new Dictionary<string, Type>();
#else
                Dictionary<string, Type> providers = new Dictionary<string, Type> { { "DraritixProducer", typeof(DraritixProducerDataProvider) } };
#endif

#if NETFRAMEWORK
                // The Windows programs' providers (030, Draritix.Data.Windows), found by name as the core cannot reference
                // them; before the core's, as a name already registered is kept: the Windows form of the OS provider is the
                // one named Os. Their failure is reported, and the core's providers are registered all the same.
                try
                {
                    Type.GetType("Draritix.Data.Windows.Providers.Providers, Draritix.Data.Windows")
                        ?.GetMethod("Register")
                        ?.Invoke(null, new object[] { owner, executionOptions, sqlExecutionStep, DataContext.Current.GetConnectionManager(owner, executionOptions), false, null });
                }
                catch (Exception e)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
                }
#endif

                // The connection manager is cast to IProviderManager. If it is not one, the cast
                // throws, and the catch below reports the error instead of passing it on.
                Draritix.Data.Core.Providers.Providers.Register(
                                                                  owner,
                                                                  executionOptions,
                                                                  sqlExecutionStep,
                                                                  (IProviderManager)DataContext.Current.GetConnectionManager(owner, executionOptions),
                                                                  false,
                                                                  providers
                                                                 );
            }
            catch (Exception e)
            {
                // Failures are reported and not rethrown, so startup goes on without the provider.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Perform check or double run.
        /// </summary>
        public virtual bool CheckCompatibility(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Check compatibility.", "itgenube275");

                // Only physical memory is checked, using the thresholds 1000 and 10. Any exception
                // counts as incompatible and returns false.
                return
                    ApplicationHelper.CheckCompatibilityPhysicalMemory(owner, executionOptions, 1000u, 10u)
                    ;
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
                return false;
            }
        }

        /// <summary>
        /// Perform early check compatibility once.
        /// </summary>
        public virtual void CheckEarlyCompatibility(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Double-checked locking: the first test skips taking the lock once the check has run,
            // and the test inside the lock stops two threads from both running it. The work is
            // done at most once per instance.
            if (!earlyCompatibilityChecked)
            {
                lock (earlyCompatibilityLock)
                {
                    if (!earlyCompatibilityChecked)
                    {
                        earlyCompatibilityChecked = true;

                        DraritixTrace.WriteLine(owner, executionOptions, "Early check compatibility.", "itgenube276");
                    }
                }
            }
        }

        /// <summary>
        /// Handle the scenario in which a contact person wants to be called back.
        /// </summary>
        /// <param name="owner">Owner for the global state of the application and request tracing.</param>
        /// <param name="executionOptions">Options for SQL execution.</param>
        /// <param name="firstName">First name in format with <c>-</c> interspersed for white spaces.</param>
        /// <param name="lastName">Last name in format with <c>-</c> interspersed for white spaces.</param>
        /// <param name="phoneNumber">Phone number.</param>
        public void SendCallMeData(GlobalState owner, ExecutionOptions executionOptions, string firstName, string lastName, string phoneNumber)
        {
            try
            {
                AssemblyInfo assemblyInfo = AssemblyInfo.FromAssembly(owner, executionOptions, typeof(UtilityBaseCore).Assembly);

                // The starting capacity of 8 only sizes the dictionary; the usage metrics and the
                // three contact fields can grow it beyond that.
                Dictionary<string, object> data = new Dictionary<string, object>(8);

                SetUserbaseMetrics(owner, executionOptions, data, assemblyInfo, true);

                data.AddSafe(
                                owner,
                                executionOptions,
                                "firstName",
                                firstName
                               );

                data.AddSafe(
                                owner,
                                executionOptions,
                                "lastName",
                                lastName
                               );

                data.AddSafe(
                                owner,
                                executionOptions,
                                "phoneNumber",
                                phoneNumber
                               );

                // The call request is also logged as a validation message. The user sees the name
                // and phone number in it, and it is not rethrown.
                ValidationException uit = new ValidationException(
                                                                  owner,
                                                                  executionOptions,
                                                                  "itgenuty424",
                                                                  StringifyFormat.FormatSafe(
                                                                                              DataContext.Current.Translations.fenladex_uty424_user_message_par3,
                                                                                              firstName,
                                                                                              lastName,
                                                                                              phoneNumber)
                                     );

                ApplicationErrorHelper.HandleUnexpectedException(
                                                                 owner,
                                                                 executionOptions,
                                                                 null,
                                                                 uit,
                                                                 false,
                                                                 null,
                                                                 false
                                                                );

                // The capacity assumes about 42 characters per pair. For example, 8 entries
                // reserve 336 characters.
                StringBuilder sb = new StringBuilder(data.Count * 42);

                foreach (KeyValuePair<string, object> kvp in data)
                {
                    // Keys and values are URL-encoded and joined as key=value pairs with &. A null
                    // value becomes an empty string through Convert.ToString.
                    sb.AppendFormatSeparated(
                                             "{0}={1}",
                                             "&",
                                             HttpHelper.UrlEncode(owner, executionOptions, kvp.Key),
                                             HttpHelper.UrlEncode(owner, executionOptions, Convert.ToString(kvp.Value))
                                            );
                }

                sb.AppendLine();

                // The UTF-8 bytes are computed but the result is discarded.
                EncodingUtility.Utf8NoBom.GetBytes(sb.ToString());

                // Copy the execution options to avoid locking on callbacks, e.g. IProgress events.
                //
                ExecutionOptions executionOptionsSend = executionOptions.Clone(owner, executionOptions, "SendCallMeData");

                // The cancellation token is tied to shutdown, so a request still being sent stops
                // when the application closes.
                executionOptionsSend.CancellationToken = BaseSystemHelper.ShutdownToken;

                void send()
                {
                    try
                    {
                        // This runs on a pool thread. Here pm can be null, yet pm is dereferenced
                        // further down without a check, and any exception that follows is only
                        // reported.
                        IProviderManager pm = DataContext.Current.GetConnectionManager(owner, executionOptions);

                        IConnectionDataProvider cdp = pm?.ActiveConnectionProvider;

                        CustomerServiceUtility.SendCustomerRequest(
                            owner,
                            executionOptionsSend,
                            pm,
                            "itgencsy035",
                            "Call request.",
                            "Call me",
                            cdp?.GetUserInformation(owner, executionOptions)?.LogOnCode,
                            cdp?.GetUserInformation(owner, executionOptions)?.FullName,
                            UserSettings.LastLanguage,
                            ApplicationHelper.GetApplicationNameVersion(owner, executionOptions),
                            Application.GetApplicationVersionShort(owner, executionOptions),
                            Basics.DraretroUtility.GetDraretro(owner, executionOptions),
                            IuidUtility.GetIuid(owner, executionOptions, null, pm, Basics.DraretroUtility.GetDraretro(owner, executionOptions)),
                            cdp?.GetUserInformation(owner, executionOptions)?.EmailAddress,
                            phoneNumber,
                            null,
                            cdp?.DataContainerId,
                            pm.SessionId,
                            pm.GetBillingId(owner, executionOptions),
                            pm.GetBillingReference(owner, executionOptions),
                            pm.GetPoolIdentity(owner, executionOptions),
                            ApplicationHelper.GetApplicationName(owner, executionOptions),
                            null,
                            null
                        );
                    }
                    catch (Exception e)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
                    }
                }

                // Ignore any results like success or failure.
                //
                Task.Run(send);
            }
            catch (Exception e)
            {
                ValidationException uit =
                    new ValidationException(
                                            owner,
                                            executionOptions,
                                            "itgenuty581",
                                            DataContext.Current.Translations.fenladex_uty581_user_message,
                                            DataContext.Current.Translations.fenladex_uty581_hint,
                                            null,
                                            null,
                                            e)
                    ;

                uit.Data.AddOrKeepUntyped(owner, executionOptions, "call-me-first-name", firstName);
                uit.Data.AddOrKeepUntyped(owner, executionOptions, "call-me-last-name", lastName);
                uit.Data.AddOrKeepUntyped(owner, executionOptions, "call-me-phone-number", phoneNumber);

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, uit);
            }
        }

        void notifyError(
                        GlobalState owner,
                        ExecutionOptions executionOptions,
                        string actualEmailAddress,
                        string languageCode,
                        string context
                            )
        {
            AssemblyInfo assemblyInfo =
                AssemblyInfo.FromAssembly(owner, executionOptions, typeof(UtilityBaseCore).Assembly);

            string informationTechnologyResourceDraritixAddress;

            // The message code depends on the product brand, and any unknown brand falls back to
            // itgenuty370. The message text is the same for every brand.
            switch (ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)
            {
                case KnownProductBrand.Microsoft:
                    informationTechnologyResourceDraritixAddress = "itgenuty548";
                    break;
                case KnownProductBrand.DataDirect:
                    informationTechnologyResourceDraritixAddress = "itgenuty549";
                    break;
                default:
                    informationTechnologyResourceDraritixAddress = "itgenuty370";
                    break;
            }

            ValidationException uit =
                new ValidationException(
                                        owner,
                                        executionOptions,
                                        informationTechnologyResourceDraritixAddress,
                                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_uty370_user_message_par1, actualEmailAddress)
                                       )
                ;

            // The email address is also set as the natural key of the exception, so reports for
            // the same address are grouped under one key.
            uit.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-step", 1);
            uit.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-email-address", actualEmailAddress);
            uit.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-language-code", languageCode);
            uit.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-origin", context);

            ValidationException.SetNaturalKey(owner, executionOptions, uit, actualEmailAddress, true);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, uit, false, null, false, null, LoggingLevel.Error);
        }
    }
}

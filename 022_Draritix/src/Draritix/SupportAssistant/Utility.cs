/*
 * Shared static services for the support assistant: one-time loading of installation data, a
 * cached window title, message boxes, translation lookup, error reporting, opening files and URLs,
 * and starting executables embedded as resources. Translations come first from the in-memory
 * dictionaries table, keyed by language code, and otherwise from TranslationsManual. An error
 * report flows from ReportException through SendErrorReportAsync, which calls Initialize and reads
 * InstallationDraretro; that property scans the registry views chosen by ViewsSupported once per
 * process. Several values are cached in static fields behind double-checked locks, so the first
 * caller's owner and options decide how each is computed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Draritix.Basics;
using Draritix.SupportAssistant.Properties;

namespace Draritix.SupportAssistant
{
    /// <summary>
    /// Collection of static helper methods.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Flag for Initialize. It is tested once without the lock as a cheap fast path and again
        /// inside the lock, so the two InstallationUserData calls run once per process even when
        /// several threads call Initialize together. Nothing in this class resets it to false.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// Lock used only by Initialize. The title cache uses syncChecker instead, so building the
        /// title never waits behind the installation data load.
        /// </summary>
        private static readonly object checker = new object();
        /// <summary>
        /// Guards imAppPublicLabel. GetApplicationTitle always stores a non-empty string, so this
        /// lock is only taken until the first title exists; after that, callers return from the
        /// unlocked check.
        /// </summary>
        private static readonly object syncChecker = new object();

        /// <summary>
        /// Displays name for the Draritix Support Assistant.
        /// </summary>
        public const string ApplicationName = "Draritix Support Assistant";

        /// <summary>
        /// Subkey path opened under the LocalMachine base key of each registry view that
        /// GetIntegerInstallationIdMachine scans. It is relative, so OpenSubKey resolves it inside
        /// whichever view is currently open.
        /// </summary>
        private const string RegistryVendorKey = "Software\\Draritix";
        /// <summary>
        /// Name of the value read under RegistryVendorKey. Only string data is accepted. A value
        /// stored as another registry type fails the pattern match in the scan and is treated as
        /// absent.
        /// </summary>
        private const string RegistryDraretroValueName = "DRARETRO";

        /// <summary>
        /// Initializes the system.
        /// </summary>
        public static void Initialize(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Unlocked fast path: once a run has completed, every later call returns here without
            // taking the lock.
            if (!initialized)
            {
                // Only one thread at a time gets past this point while the data is still unloaded;
                // others block here until it finishes.
                lock (checker)
                {
                    // Second test inside the lock. A thread that waited while another thread was
                    // initializing sees true here and skips the load.
                    if (!initialized)
                    {
                        // Loads the installation user data before it is read back on the next
                        // line. SendErrorReportAsync calls Initialize before it reads
                        // InstallationUserData.GetCurrent for the contact fields of a report, so
                        // that read finds the data loaded.
                        Draritix.Basics.InstallationUserData.LoadAsCurrent(owner, executionOptions, true);
                        // Read straight after loading, inside the lock, so the current data exists
                        // before the flag is set and before any other thread can pass the fast
                        // path.
                        Draritix.Basics.InstallationUserData.GetCurrent(owner, executionOptions, true);
                        
                        // Set last. If either load throws, the exception leaves the lock with the
                        // flag still false, and the next call retries the whole sequence instead
                        // of treating the process as initialized.
                        initialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Cached title text. It is null until the first GetApplicationTitle call, then holds
        /// ApplicationName plus the version label for the rest of the process, so a version read
        /// later is never reflected in the title.
        /// </summary>
        private static string imAppPublicLabel = null;

        /// <summary>
        /// Returns the cached window title and builds it on first use. The owner and options of the
        /// first caller are the ones passed to GetAssemblyVersionLabel; once the cache is filled,
        /// later callers' arguments have no effect.
        /// </summary>
        internal static string GetApplicationTitle(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            if (string.IsNullOrEmpty(imAppPublicLabel))
            {
                lock (syncChecker)
                {
                    // Tested again under syncChecker, so concurrent first callers build and assign
                    // the title only once.
                    if (string.IsNullOrEmpty(imAppPublicLabel))
                    {
                        // Example: with VersionLabel "5.1.2" the title becomes "Draritix Support
                        // Assistant 5.1.2". With no assembly info it becomes "Draritix Support
                        // Assistant Unofficial".
                        imAppPublicLabel = ApplicationName + " " + GetAssemblyVersionLabel(owner, executionOptions);
                    }
                }
            }

            // Never empty after the block above, because ApplicationName and a space always come
            // first.
            return imAppPublicLabel;
        }

        /// <summary>
        /// Reads version information of the executing assembly on every call. Unlike the title, the
        /// result is not cached, so SendErrorReportAsync asks for it again for each report.
        /// </summary>
        internal static string GetAssemblyVersionLabel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            var imAssemblyInfo = Draritix.Basics.AssemblyInfo.FromAssembly(owner, executionOptions, Assembly.GetExecutingAssembly());
            // A null result from FromAssembly maps to the literal "Unofficial". Otherwise
            // VersionLabel is returned unchanged, without trimming or defaulting.
            var result = imAssemblyInfo == null ? "Unofficial" : imAssemblyInfo.VersionLabel;

            return result;
        }

        /// <summary>
        /// Fixed application value for callers in this assembly. It returns the same Application
        /// member on every read.
        /// </summary>
        internal static Draritix.Basics.Application SupportAssistantApplication => Draritix.Basics.Application.DraritixSupportAssistant;

        /// <summary>
        /// Shows a modal box with only an OK button and the cached title as caption. It blocks the
        /// calling thread until the user closes it, which is why ReportException starts its upload
        /// task before calling this.
        /// </summary>
        internal static void ShowMessage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string message, MessageBoxImage type = MessageBoxImage.Information)
        {
            // No owner window is passed, so the box is not tied to a particular window of the
            // application.
            MessageBox.Show(message, GetApplicationTitle(owner, executionOptions), MessageBoxButton.OK, type);
        }

        /// <summary>
        /// Yes/No counterpart of ShowMessage. The chosen MessageBoxResult is returned so callers
        /// can branch on it. defaultButton decides which button is preselected and is Yes unless
        /// the caller overrides it.
        /// </summary>
        internal static MessageBoxResult ShowQuestion(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string message, MessageBoxImage type = MessageBoxImage.Question, MessageBoxResult defaultButton = MessageBoxResult.Yes)
        {
            // Blocks like ShowMessage. The caption again comes from GetApplicationTitle, so both
            // helpers share one title.
            return MessageBox.Show(message, GetApplicationTitle(owner, executionOptions), MessageBoxButton.YesNo, type, defaultButton); 
        }

        /// <summary>
        /// Language code used by the one-argument GetTranslationOfKey. It starts as "en", which has
        /// a table in dictionaries, so lookups work before any language is chosen.
        /// </summary>
        private static string currentLanguage = "en";

        /// <summary>
        /// Current language.
        /// </summary>
        /// <returns>Language code.</returns>
        public static string CurrentLanguage
        {
            // Returns the stored code as it is, with no normalization of case or region.
            get
            {
                // Read on every one-argument lookup, so a change takes effect at the next lookup.
                return currentLanguage;
            }
            // Accepts any string. A code with no table routes every lookup to TranslationsManual,
            // and null makes the dictionary lookup throw ArgumentNullException.
            set
            {
                // Plain assignment with no notification. Text already on screen keeps its old
                // language until it is looked up again.
                currentLanguage = value;
            }
        }

        /// <summary>
        /// Languages supported by the user interface.
        /// </summary>
        public static IEnumerable<string> AllowedUiLanguages => KnownLanguages.DisplayLanguages.Keys;

        /// <summary>
        /// Gets the text of a key in the current language.
        /// Function name adheres to Transifex key naming conventions.
        /// </summary>
        /// <param name="owner">Draritix Data Server owner of the execution.</param>
        /// <param name="executionOptions">Options of the execution.</param>
        /// <param name="key">Key to obtain a translation for.</param>
        /// <returns>Translated text.</returns>
        public static string GetTranslationOfKey(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string key)
        {
            // CurrentLanguage is read at call time, so the same key can give different text before
            // and after the setter runs.
            return GetTranslationOfKey(owner, executionOptions, key, CurrentLanguage);
        }

        /// <summary>
        /// Gets the text of a key in the specified language.
        /// Function name adheres to Transifex key naming conventions.
        /// </summary>
        /// <param name="owner">Draritix Data Server owner of the execution.</param>
        /// <param name="executionOptions">Options of the execution.</param>
        /// <param name="key">Key to obtain a translation for.</param>
        /// <param name="languageCode">Two letter ISO language code.</param>
        /// <returns>Translated text.</returns>
        public static string GetTranslationOfKey(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string key, string languageCode)
        {
            // Out target for the inner lookup. It is only read when both lookups succeed.
            string valued;

            // Two-level lookup: first the language table, then the key inside it. Both use the
            // default case-sensitive comparer, so "EN" or a culture name such as "en-US" finds no
            // table. Example: "fenladex_sa_help" with "de" returns "Hilfe", while the same key
            // with "en-US" falls through to the last line.
            if (dictionaries.TryGetValue(languageCode, out var currentLanguageDictionary)
                && currentLanguageDictionary.TryGetValue(key, out valued))
            {
                // A key that exists in the table is returned even when its text is unformatted;
                // placeholders such as {0} are left for the caller to fill.
                return valued;
            }

            // Fallback for an unknown language, for the empty "DUMMY" table, and for a key missing
            // from a known table. The arguments go on unchanged, so the fallback sees the same
            // language code, not a default.
            return Draritix.Basics.TranslationsManual.GetTranslationOfKey(owner, executionOptions, key, languageCode);
        }

        /// <summary>
        /// Shows a failure to the user, writes it to the trace and uploads it, then blocks until
        /// the upload task ends. The uid attached to the report comes from exc.GetUid().
        /// </summary>
        internal static void ReportException(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Guid? id, Exception exc)
        {
            // Supplies the support website for the message. When the license info is null, a null
            // website is handed to the formatter.
            var licenseInfo = Draritix.Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions)
                ;

            // Only this string travels with the report. The exception object itself is not
            // attached, since ExceptionRaised is set to null in SendErrorReportAsync.
            string stack = exc.StackTrace;

            // Text shown to the user and written to the trace: the exception message, a blank
            // line, then the translated support sentence in CurrentLanguage. Example with language
            // "en" and website W: "<message>\n\nFor support visit W."
            string message
                = exc.Message 
                 + "\n\n" + GetTranslationOfKey(owner, executionOptions, "fenladex_sa_visit_url_par1").FormatSafe(licenseInfo?.Supporter.Website)
                ;

            // Logged at Error level before the upload is queued, so the local trace keeps the
            // failure even if building or sending the report fails.
            DraritixTrace.WriteLine(owner, executionOptions, message, "itgensat051", null, null, null, null, LoggingLevel.Error);

            // Started before the message box so the upload can run while the user reads it. If
            // SendErrorReportAsync throws while it builds the report, this method exits here and
            // no message box appears. waitTillSent is false for reports sent from here.
            var task1 = Utility.SendErrorReportAsync(owner, executionOptions, false, "itgensat001", exc.Message, null, stack, exc.GetUid());

            // Modal: this thread stays here until the user presses OK, while the upload continues
            // on the thread pool.
            ShowMessage(
                owner
                , executionOptions
                , message
                , MessageBoxImage.Error
            );

            // Waits for the upload after the box closes, so the caller continues only once sending
            // has finished. If the send task faulted, Wait rethrows its error wrapped in an
            // AggregateException to the caller of ReportException.
            task1.Wait();
        }
        
        /// <summary>
        /// Builds one logging message with machine, user and contact details and queues its upload
        /// on the thread pool. The envelope, the DRARETRO lookup and the session id are all built on
        /// the calling thread, so failures there throw synchronously before any task exists.
        /// </summary>
        internal static Task SendErrorReportAsync(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool waitTillSent, string messageCode, string userMessageWithoutCode, string guiAction, string stackTrace = null, Guid? messageUid = null)
        {
            // No provider manager is obtained in this method, so null is used throughout: the IP
            // lookup and the send receive null, and LogonTimeUtc becomes null through the
            // null-conditional.
            IBasicProviderManager manager = null;

            // Makes sure installation user data is loaded before InstallationUserData.GetCurrent
            // is read for the Data entries further down.
            Initialize(owner, executionOptions);

            // The first access in the process scans the registry and may throw itgensat069; later
            // accesses return the cached value. It also forms the tail of the session description
            // below.
            string targetId = InstallationDraretro;

            // Format "sa-" + 14-digit process start time in UTC + "-" + DRARETRO, for example
            // "sa-<yyyyMMddHHmmss>-<DRARETRO>". Every report from one process run therefore shares the
            // same description and the same session id.
            var description = $"sa-{(BaseSystemHelper.ProcessStartupTimeUtc.ToString("yyyyMMddHHmmss"))}-{targetId}";
            // Checksum of the description rather than the raw text, so the session id stays stable
            // for the run and does not contain the DRARETRO itself.
            var sessionId   = Encryption.DetermineChecksum(owner, executionOptions, description);

            // Stops the report before any task exists when the checksum comes back null or empty.
            if (string.IsNullOrEmpty(sessionId))
            {
                // Thrown on the caller's thread, so ReportException never reaches its message box
                // or its Wait.
                throw new DraritixSystemException(owner, executionOptions, "itgensat072", "Session ID is missing.");
            }

            // Derived from the DRARETRO. It is used both in the message and in the envelope.
            var iuid = DeviceInfoUtility.GetIuid(owner, executionOptions, targetId);

            // External IPv6 address of this device, used for IpV6AddressExternalSender. It is
            // looked up synchronously for every report, using the DRARETRO, the iuid and a null
            // manager.
            var ipV6 = BaseSystemHelper.GetIpV6AddressDeviceExternal(
                     owner,
                     executionOptions,
                     manager,
                     targetId,
                     iuid,
                     false
            );

            // Read after Initialize has loaded it. Its first name, last name, phone, email and
            // language fields are copied into Data below under fixed string keys.
            var iid = InstallationUserData.GetCurrent(owner, executionOptions, true);

            // Report payload; fields without a value in the assistant are set to null explicitly.
            // The title fills ApplicationNameVersion and GuiModule, the machine name fills
            // GuiMachine and DataContainerId, and the logon code fills ApplicationUser and
            // GuiOsUser. ManagedThreadId and TaskId describe the calling thread, not the pool
            // thread that sends; TaskId is null outside a task. TimeOccurredUtc is taken when the
            // report is built, not when the error happened. A caller-supplied messageUid is kept;
            // otherwise Uuid7Utility.CreateNew supplies one.
            var loggingMessage
                = new CustomerServiceLoggingMessage
                      {
                          ApplicationNameVersion     = GetApplicationTitle(owner, executionOptions),
                          ApplicationUser            = DeviceInfoUtility.UserLogonCodeWithDomain,
                          ExceptionRaised            = null,
                          GuiAction                  = guiAction,
                          GuiIpV6AddressInternal     = null,
                          GuiIpV6AddressExternal     = null,
                          GuiMachine                 = DeviceInfoUtility.MachineNameFull,
                          GuiModule                  = GetApplicationTitle(owner, executionOptions),
                          GuiModuleName              = ApplicationName,
                          GuiModuleVersion           = GetAssemblyVersionLabel(owner, executionOptions),
                          GuiOsUser                  = DeviceInfoUtility.UserLogonCodeWithDomain,
                          Draretro                       = InstallationDraretro,
                          Iuid                       = iuid,
                          IsApplicationManaged       = true,
                          LastNK                     = null,
                          Level                      = LoggingLevel.Failure,
                          LicenseCode                = null,
                          LicenseKeyIdentifier       = null,
                          MessageCode                = messageCode,
                          Parameters                 = null,
                          Partition                  = null,
                          ProviderName               = null,
                          RefKey                     = null,
                          RefTableCode               = null,
                          ShownToUser                = false,
                          DataContainerId            = DeviceInfoUtility.MachineNameFull,
                          SqlStatement               = null,
                          StackTrace                 = stackTrace,
                          TimeOccurredUtc            = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions),
                          UserMessageWithoutCode     = userMessageWithoutCode,
                          WindowTitle                = null,
                          IpV6AddressExternalSender  = ipV6,
                          IpV6PortExternalSender     = null,
                          SessionId                  = sessionId,
                          ManagedThreadId            = Environment.CurrentManagedThreadId,
                          TaskId                     = Task.CurrentId,
                          LogonTimeUtc               = manager?.LastAuthenticatedTimeUtc,
                          MessageUid                 = messageUid ?? Uuid7Utility.CreateNew(),
                          RequestId                  = executionOptions.RequestId,
                          Data                       = new Dictionary<string, object>
                                                           {
                                                               { "draritix-support-person-first-name"   , iid.UserFirstName }
                                                             , { "draritix-support-person-last-name"    , iid.UserLastName }
                                                             , { "draritix-support-person-phone-work"   , iid.UserPhoneNumber }
                                                             , { "draritix-support-person-email-address", iid.UserEmailAddress }
                                                             , { "draritix-support-person-language-code", iid.UserLanguageCode }
                                                            },
                          ProviderObjectId           = null,
                          ClientId                   = null
                      };

            // Wraps the message for sending. Only the message, waitTillSent and iuid vary between
            // calls; the remaining positional arguments are the same for every report built here.
            var customerServiceLoggingMessage
                = new CustomerServiceEnvelope<CustomerServiceLoggingMessage>(
                      loggingMessage
                      , null
                      , waitTillSent
                      , false
                      , iuid
                      , null
                      , true
                      , true);

            // The returned task completes when SendLoggingToCustomerService returns, and faults if
            // it throws. A caller that drops the task never observes a send failure;
            // ReportException waits on it.
            return Task.Run(delegate
            {
                // Runs on a pool thread and uses the captured owner, executionOptions and envelope
                // after this method has already returned.
                CustomerServiceClientUtility.SendLoggingToCustomerService(
                    owner
                    , executionOptions
                    , manager
                    , customerServiceLoggingMessage
                );
            });
        }

        /// <summary>
        /// Set once the registry has been read. After that, draretroValue never changes for the rest of
        /// the process.
        /// </summary>
        private static bool clientIdSet = false;
        /// <summary>
        /// Guards the one-time registry scan behind InstallationDraretro.
        /// </summary>
        private static readonly object clientIdRetrieval = new object();

        /// <summary>
        /// Fixed owner for the DRARETRO lookup. The value is process-wide, so it does not depend on
        /// which caller reads it first.
        /// </summary>
        private static readonly Draritix.Basics.GlobalState  ClientIdGlobal           = Draritix.Basics.GlobalState.ForAuto(nameof(Utility), "_owner");
        /// <summary>
        /// Static initializers run in textual order, so ClientIdGlobal is already set when this
        /// line passes it to GetDefaultExecutionOptions. Moving this declaration above
        /// ClientIdGlobal would pass null.
        /// </summary>
        private static readonly Draritix.Basics.ExecutionOptions ClientIdExecutionOptions = Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(ClientIdGlobal, null, null, false, "_executionOptions");

        /// <summary>
        /// Machine-wide identifier, read once from the registry and cached for the process. It
        /// either returns a non-empty string or throws itgensat069, and it returns "unset" when no
        /// view holds a string value.
        /// </summary>
        internal static string InstallationDraretro
        {
            get
            {
                // Unlocked fast path once a scan has completed.
                if (!clientIdSet)
                {
                    // Serializes the first scan, so concurrent first readers do not scan the
                    // registry twice.
                    lock (clientIdRetrieval)
                    {
                        // Tested again after taking the lock, so a thread that waited does not
                        // rescan.
                        if (!clientIdSet)
                        {
                            // An exception from the scan leaves clientIdSet false, so the next
                            // read scans again.
                            GetIntegerInstallationIdMachine(ClientIdGlobal, ClientIdExecutionOptions, out var draretroValues);

                            if (draretroValues.Any())
                            {
                                // Distinct keeps first-seen order and the views are scanned in the
                                // order from ViewsSupported. Example: 32-bit "A" with 64-bit "B"
                                // yields "A", and only 64-bit "B" present yields "B".
                                draretroValue = draretroValues.First();
                            }
                            else
                            {
                                // A literal marker, not an error. Reports still go out, tagged
                                // "unset", when the registry holds no DRARETRO.
                                draretroValue = "unset";
                            }

                            // Set only after a scan that did not throw. From then on the registry
                            // is not read again in this process, even if the stored value changes.
                            clientIdSet = true;
                        }
                    }
                }

                // Runs on every read, not only after the scan. The "unset" marker passes, so this
                // throws only when the first value found is empty, and then it throws on every
                // later read because the cache is never cleared.
                if (string.IsNullOrEmpty(draretroValue))
                {
                    // Uses the fixed owner and options, so the exception does not depend on which
                    // caller triggered the read.
                    throw new DraritixSystemException(ClientIdGlobal, ClientIdExecutionOptions, "itgensat069", "The DRARETRO could not be established.");
                }

                // The same string on every successful read for the life of the process.
                return draretroValue;
            }
        }

        /// <summary>
        /// Reads the DRARETRO from every supported registry view. Returns true when the result is not
        /// one single value found in all views: none, several distinct values, or present in only
        /// some views.
        /// </summary>
        [SupportedOSPlatform("windows")]
        private static bool GetIntegerInstallationIdMachine(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, out List<string>  endpointIds)
        {
            // Logged on every scan. In practice it runs once, through InstallationDraretro.
            DraritixTrace.WriteLine(owner, executionOptions, "Open local machine hive.", "itgensat052", null, null, null, null, LoggingLevel.Info);

            // Raw hits in view order with duplicates kept, so its count at the end is the number
            // of views that hold a string value.
            var found = new List<string>();

            // Only LocalMachine is read; a value written under a user's hive is not seen.
            var hive = RegistryHive.LocalMachine;

            // Cached array from ViewsSupported: one view on a 32-bit OS, two on a 64-bit OS.
            var supportedViews = ViewsSupported(owner, executionOptions);

            // Each view is opened and closed in turn; a failure in one view throws out of the
            // whole scan rather than skipping that view.
            foreach (var current in supportedViews)
            {
                // Disposing the base key on each pass releases its handle before the next view is
                // opened.
                using (var rk = RegistryKey.OpenBaseKey(hive, current))
                {
                    // A null base key is logged as a warning and the view is skipped, so it counts
                    // as a view without a value in the final comparison.
                    if (rk == null)
                    {
                        // Logged at Warning, unlike a missing vendor subkey, which is logged at
                        // Info.
                        DraritixTrace.WriteLine(owner, executionOptions, $"No registry for {current}.", "itgensat055", null, null, null, null, LoggingLevel.Warning);

                        continue;
                    }

                    // Opened relative to the view's base key, so on a 64-bit OS the same path is
                    // read once through each view, and the registry may map the two reads to
                    // different physical keys.
                    using (var key = rk.OpenSubKey(RegistryVendorKey))
                    {
                        // A missing vendor key leaves this view without a hit, which makes the
                        // method return true on a 64-bit OS.
                        if (key != null)
                        {
                            // Logged before the read, so the trace shows each view that had the
                            // vendor key even when it lacks the value.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Get current object value for '{RegistryDraretroValueName}'.", "itgensat053", null, null, null, null, LoggingLevel.Info);

                            // The pattern match keeps only string data. A missing value comes back
                            // as null and a numeric value fails the match, so neither is added.
                            if (key.GetValue(RegistryDraretroValueName) is string value)
                            {
                                // Added even when equal to a value from the previous view;
                                // duplicates are only removed after the loop.
                                found.Add(value);
                            }
                        }
                        else
                        {
                            // A missing vendor key is logged at Info, not Warning; the view
                            // contributes nothing.
                            DraritixTrace.WriteLine(owner, executionOptions, $"No subkey for {current}.", "itgensat054", null, null, null, null, LoggingLevel.Info);
                        }
                    }
                }
            }

            // Distinct keeps the first occurrence of each value in scan order, so the list stays
            // ordered by view.
            endpointIds = found.Distinct().ToList();

            // For logging only: exactly one distinct value was found.
            if (endpointIds.Count == 1)
            {
                // found.Count is the raw hit count. On a 64-bit OS with the value in both views
                // this logs "Found 2 identical values"; with the value in one view it logs "Found
                // 1 identical values".
                DraritixTrace.WriteLine(owner, executionOptions, $"Found {found.Count} identical values for '{RegistryDraretroValueName}'.", "itgensat056", null, null, null, null, LoggingLevel.Info);
            }
            else
            {
                // Covers zero or several distinct values. Example: "A" and "B" in the two views
                // log 2 values of which 2 are distinct, and nothing found logs 0 and 0.
                DraritixTrace.WriteLine(owner, executionOptions, $"Found {found.Count} values for '{RegistryDraretroValueName}' of which {endpointIds.Count} are distinct.", "itgensat057", null, null, null, null, LoggingLevel.Warning);
            }

            // Cases on a 64-bit OS: "A" in both views gives Count 1 and 2 == 2, so false. "A" only
            // in the 32-bit view gives 2 != 1, so true. "A" and "B" give Count 2, so true. Nothing
            // found gives Count 0, so true.
            return endpointIds.Count != 1 || supportedViews.Length != found.Count;
        }

        /// <summary>
        /// Cached DRARETRO. Written only inside the clientIdRetrieval lock and read after clientIdSet
        /// is true.
        /// </summary>
        private static string draretroValue = null;

        /// <summary>
        /// Lock for the one-time views array. ViewsSupported writes views only while holding it.
        /// </summary>
        private static readonly object viewSynchronization = new object();
        /// <summary>
        /// Null until the first ViewsSupported call, then fixed for the process. The same array
        /// instance is handed to every caller, so writing into it would change every later scan.
        /// </summary>
        private static RegistryView[] views;

        /// <summary>
        /// Decides once which registry views to scan. The choice rests on
        /// Environment.Is64BitOperatingSystem, not on the bitness of this process, so a 32-bit
        /// process on a 64-bit OS still scans both views.
        /// </summary>
        [SupportedOSPlatform("windows")]
        private static RegistryView[] ViewsSupported(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Unlocked read. After the first call the cached array is returned with no locking and
            // no logging.
            if (views == null)
            {
                // Only the first callers pass through here; the trace line inside therefore
                // appears once per process.
                lock (viewSynchronization)
                {
                    // Tested again under the lock, so concurrent first callers assign the array
                    // once.
                    if (views == null)
                    {
                        // OS bitness, not process bitness, chooses between two views and one.
                        if (Environment.Is64BitOperatingSystem)
                        {
                            // Logged once, when the two-view array is created.
                            DraritixTrace.WriteLine(owner, executionOptions, "Check 32 and 64-bit registries.", "itgensat058", null, null, null, null, LoggingLevel.Info);

                            // Registry32 comes first on purpose. InstallationDraretro relies on this
                            // order to pick the 32-bit value when the views differ.
                            views =[ RegistryView.Registry32, RegistryView.Registry64 ];
                        }
                        else
                        {
                            // Logged once, when the single-view array is created.
                            DraritixTrace.WriteLine(owner, executionOptions, "Check 32-bit registries.", "itgensat059", null, null, null, null, LoggingLevel.Info);

                            // On a 32-bit OS a single hit satisfies the count check in
                            // GetIntegerInstallationIdMachine.
                            views =[RegistryView.Registry32];
                        }
                    }
                }
            }

            // The same array reference every time once it has been created.
            return views;
        }

        /// <summary>
        /// Kills running TeamViewer processes and starts the embedded TeamViewer executable.
        /// </summary>
        internal static void KillTeamViewerProcesses(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Outer guard: a failure outside the per-process handling, such as while listing
            // processes, is reported, and the embedded executable is still started afterwards.
            try
            {
                // Logged before the listing, so the trace shows the attempt even when no matching
                // process exists.
                DraritixTrace.WriteLine(owner, executionOptions, "Kill existing TeamViewer processes with possibly different versions.", "itgensat060", null, null, null, null, LoggingLevel.Info);

                // Matches by process name without the extension, across all sessions on the
                // machine, not only the current user's.
                var processes = Process.GetProcessesByName("TeamViewer");

                // An empty array skips the loop and goes straight to starting the executable.
                if (processes != null)
                {
                    // Only this process's session id is needed; the using block disposes its
                    // Process object once the loop ends.
                    using (var current = Process.GetCurrentProcess())
                    {
                        // Session of this process. A matching process in another logon session on
                        // the machine is logged as owned by another user.
                        var sessionID = current.SessionId;

                        // Processes are handled one at a time, in the order the listing returned
                        // them.
                        foreach (var process in processes)
                        {
                            // The outer try exists only for its finally, so each Process object is
                            // disposed whatever happens inside.
                            try
                            {
                                // Scopes the failure handling to one process, so a failed kill
                                // does not stop the loop from trying the remaining ones.
                                try
                                {
                                    // The session test only chooses the log code and text; the
                                    // process is killed in both branches.
                                    if (process.SessionId == sessionID)
                                    {
                                        // The id is formatted with group separators (N0) in the
                                        // trace text.
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Kill TeamViewer process with ID {process.Id:N0}, owned by current user.", "itgensat061", null, null, null, null, LoggingLevel.Info);
                                    }
                                    else
                                    {
                                        // Same message with a separate code, so same-session and
                                        // other-session kills can be told apart in the trace.
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Kill TeamViewer process with ID {process.Id:N0}, owned by another user.", "itgensat062", null, null, null, null, LoggingLevel.Info);
                                    }
                                    
                                    // Kill is requested but not waited on. The method does not
                                    // wait for the process to exit before the new executable is
                                    // started.
                                    process.Kill();
                                }
                                catch (Exception exception)
                                {
                                    // A failed kill becomes a ValidationException whose code
                                    // separates the same-session case (itgensat006) from the
                                    // other-session case (itgensat007). The process id and the
                                    // original exception are formatted into the translated text.
                                    var valueror
                                        = process.SessionId == sessionID
                                            ? new ValidationException(owner, executionOptions, "itgensat006", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_support_sat006_user_message_par2").FormatSafe(process.Id, exception))
                                            : new ValidationException(owner, executionOptions, "itgensat007", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_support_sat007_user_message_par2").FormatSafe(process.Id, exception))
                                        ;

                                    // Each failed kill shows its own modal message and waits for
                                    // its upload before the loop moves on to the next process.
                                    Utility.ReportException(owner, executionOptions, null, valueror);
                                }
                            }
                            finally
                            {
                                // Every Process returned by GetProcessesByName is disposed here,
                                // whether Kill succeeded or failed.
                                process.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception exception1)
            {
                // Reported like any other failure; control then continues to the launch below.
                Utility.ReportException(owner, executionOptions, null, exception1);
            }

            // Runs whether or not any process was found or killed. The bytes come from the
            // Resources class of this assembly.
            Utility.RunEmbeddedExecutable(owner, executionOptions, Resources.teamviewer);
        }

        /// <summary>
        /// Starts the other embedded executable the same way, without stopping any running copies
        /// first.
        /// </summary>
        internal static void OpenAnyDeskResource(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The method returns as soon as the file is written and the start is queued.
            Utility.RunEmbeddedExecutable(owner, executionOptions, Resources.anydesk);
        }

        /// <summary>
        /// Writes the bytes to an .exe in the user's temp folder, starts it on a pool thread and
        /// returns at once. The background task watches the process and deletes the file once the
        /// process exits or the application is shutting down.
        /// </summary>
        internal static void RunEmbeddedExecutable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, byte[] executable)
        {
            // The name uses UTC time to the second. Example: two calls within the same second
            // produce the same name, so the second call takes the fallback below.
            var tempFile = Path.Combine(Path.GetTempPath(), $"resource-{DateTime.UtcNow:yyyyMMddHHmmss}.exe");

            // The existence check and the write below are separate steps; the name is only
            // replaced when a file with it is already present.
            if (FileBasicUtility.CheckFileExists(owner, executionOptions, tempFile, false))
            {
                // GetTempFileName creates a new, uniquely named empty file and returns its path.
                // ".exe" is appended to that path, so the executable is written to a different new
                // name beside it.
                tempFile = Path.GetTempFileName() + ".exe";
            }

            // Logs the final path, after any fallback, so the trace names the file that is
            // actually written and run.
            DraritixTrace.WriteLine(owner, executionOptions, "Start executable from '" + tempFile + "'.", "itgensat063", null, null, null, null, LoggingLevel.Info);

            // The whole byte array is written before the Process object exists, so the start never
            // sees a partly written file.
            FileBasicUtility.WriteAllBytesToFile(owner, executionOptions, tempFile, executable, true);

            // Only FileName is set: no arguments and no working directory are given.
            var process
                = new Process
                      {
                          StartInfo
                              = new ProcessStartInfo
                                    { FileName = tempFile }
                      }
                // The Process object is owned by the background task from here on and is disposed
                // in its finally block.
                ;

            // Neither awaited nor returned, so the caller cannot observe start failures. If Start
            // throws, the finally block still disposes the object and tries to delete the file.
            Task.Run(
                delegate
                {
                    // The try exists for its finally: cleanup runs after a normal exit, after a
                    // shutdown return, and after a failed start.
                    try
                    {
                        // Runs on the pool thread, so a slow start does not hold up the caller.
                        process.Start();

                        // Polls every 250 ms instead of one blocking wait, so the loop can notice
                        // BaseSystemHelper.IsShuttingDown. Example: a shutdown flagged while the
                        // process runs ends the loop within about 250 ms and leaves the started
                        // process running.
                        while (!process.WaitForExit(250))
                        {
                            // Checked only between polls, never before the first wait.
                            if (BaseSystemHelper.IsShuttingDown)
                            {
                                // Returning runs the finally block: the Process object is disposed
                                // while the executable may still be running, so the delete below
                                // can fail and is then logged.
                                return;
                            }
                        }
                    }
                    finally
                    {
                        // Disposing releases this program's handle only; it does not stop the
                        // started process.
                        process.Dispose();

                        // A failed delete must not fault the task, so its exception is caught and
                        // logged instead.
                        try
                        {
                            // Deleting a file that a running process still holds fails. That case
                            // and any other delete error are only logged, and the file stays in
                            // the temp folder.
                            File.Delete(tempFile);
                        }
                        catch (Exception exception)
                        {
                            // Logged at Warning with the exception-handling tags, including the
                            // path left behind.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Deleting the temporary executable '{tempFile}' failed with: {exception}. Leave the file to the temporary folder of the user.", "itgensat101", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
                        }
                    }
                });
        }

        /// <summary>
        /// Checks that the text parses as a URI, either as given or with an added https scheme,
        /// then hands the original text to the shell through OpenFile. handleUnexpectedException
        /// decides whether failures are shown and reported here or rethrown to the caller.
        /// </summary>
        internal static void OpenUrl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string url, bool handleUnexpectedException = true)
        {
            // Wraps validation and opening, so every failure gets the URL attached before it is
            // reported or rethrown.
            try
            {
                // Null or empty input throws into the catch below, where it is reported or
                // rethrown like any other failure.
                if (string.IsNullOrEmpty(url))
                {
                    // Thrown with a fixed English message and code itgensat008.
                    throw new DraritixSystemException(owner, executionOptions, "itgensat008", "URL is missing.");
                }

                // The inner try only turns one parse failure into a retry with a scheme; other
                // exceptions go straight to the outer catch.
                try
                {
                    // The result is discarded; the call serves only as a parse check.
                    HttpHelper.ConstructUri(owner, executionOptions, url);
                }
                catch (UriFormatException)
                {
                    HttpHelper.ConstructUri(owner, executionOptions, "https://{0}".FormatSafe(url));
                }

                // The flag is passed through. With handleUnexpectedException true, OpenFile
                // reports its own failures, so those normally do not reach the catch below.
                Utility.OpenFile(owner, executionOptions, url, null, handleUnexpectedException);
            }
            catch (Exception exception)
            {
                // The URL is stored in exception.Data under a fixed key before reporting or
                // rethrowing, so it travels with the exception.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-open-url", url, false);

                // True is the default, so interactive callers get a message box without handling
                // anything themselves.
                if (handleUnexpectedException)
                {
                    // Blocks on the message box and on the upload, as ReportException always does.
                    Utility.ReportException(owner, executionOptions, null, exception);
                }
                else
                {
                    // A bare throw keeps the original stack trace and the Data entry added above.
                    throw;
                }
            }
        }

        /// <summary>
        /// Opens a file using the shell.
        /// </summary>
        /// <param name="owner">The instance of the Draritix Data Server owning the execution.</param>
        /// <param name="executionOptions">Execution specific information.</param>
        /// <param name="fileName">File to open.</param>
        /// <param name="arguments">Optional arguments to include in the call.</param>
        /// <param name="handleUnexpectedException">Whether to show unexpected exceptions.</param>
        public static Process OpenFile(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string fileName, string arguments = null, bool handleUnexpectedException = true)
        {
            // Stays null when opening fails or is rejected. It is also null when the shell passes
            // the file to an already running process, because Process.Start then returns null.
            Process process = null;

            // Logged before validation, so an empty name still leaves a trace line; null arguments
            // print as nothing.
            DraritixTrace.WriteLine(owner, executionOptions, "Open the file '" + fileName + "', arguments: " + (arguments), "itgensat064", null, null, null, null, LoggingLevel.Info);

            // The outer try catches everything from validation and start, including what the inner
            // catch rethrows.
            try
            {
                // An empty name is a validation failure; it reaches the outer catch and is
                // reported or rethrown according to the flag there.
                if (string.IsNullOrEmpty(fileName))
                {
                    // The message is translated in CurrentLanguage through the local table first.
                    throw new ValidationException(owner, executionOptions, "itgensat009", GetTranslationOfKey(owner, executionOptions, "fenladex_sa_sat009_msg"));
                }

                // Null arguments are replaced by an empty string for ProcessStartInfo.
                var processStartInfo = new ProcessStartInfo(fileName, arguments ?? String.Empty);

                // Shell execution opens documents, folders and URLs with their registered handler
                // instead of needing an executable path; this is what lets OpenUrl pass a URL
                // here.
                processStartInfo.UseShellExecute = true;
                // No system error dialog on failure; errors come back as exceptions and are
                // handled below.
                processStartInfo.ErrorDialog = false;

                // The inner try isolates start failures reported by the shell as Win32Exception
                // from every other error.
                try
                {
                    // Returns the new process, or null when no new process was started.
                    process = Process.Start(processStartInfo);

                    // Logged after a start that did not throw, even when the returned process is
                    // null.
                    DraritixTrace.WriteLine(owner, executionOptions, "Successfully opened '" + fileName + "'.", "itgensat065", null, null, null, null, LoggingLevel.Info);
                }
                catch (System.ComponentModel.Win32Exception exception)
                {
                    // Start failures from the shell arrive here first as Win32Exception.
                    DraritixTrace.WriteLine(owner, executionOptions, "Opening '" + fileName + "' failed.", "itgensat066", null, null, null, null, LoggingLevel.Error);

                    // Stores the file name in exception.Data under a fixed key.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-open-file-name", fileName, false);
                    // Adds a file-info description under a second key, so the report shows the
                    // state of the file that could not be opened.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-open-file-info", FileBasicUtility.GetFileInfo(owner, executionOptions, fileName), false);

                    _ = new ValidationException(owner, executionOptions, "itgensat010", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_support_sat010_user_message_par1").FormatSafe(fileName), innerException: exception);

                    // The same flag as in the outer catch decides between reporting and
                    // rethrowing.
                    if (handleUnexpectedException)
                    {
                        // Reports the Win32Exception and swallows it, so the outer catch never
                        // sees it and the method returns null.
                        Utility.ReportException(owner, executionOptions, null, exception);
                    }
                    else
                    {
                        // Rethrown to the outer catch of this same method, which handles it again
                        // according to the HResult test below.
                        throw;
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception that reaches here gets the file name in Data, including those
                // rethrown by the inner catch.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-open-file-name", fileName, false); 

                // Exceptions whose HResult equals this constant are neither reported nor rethrown,
                // whatever handleUnexpectedException says, and the method returns null. Any other
                // HResult is reported when the flag is true and rethrown when it is false.
                if (exception.HResult != -2147467259)
                {
                    // Reached only for exceptions whose HResult differs from the constant above.
                    if (handleUnexpectedException)
                    {
                        // Shows and uploads the failure; afterwards the method returns null.
                        Utility.ReportException(owner, executionOptions, null, exception);
                    }
                    else
                    {
                        // A bare throw keeps the stack trace and the Data entries added here and
                        // in the inner catch.
                        throw;
                    }
                }
            }

            // Null on every failure path that does not throw.
            return process;
        }

        /// <summary>
        /// Built-in translations: a language code maps to a table of key to text. "DUMMY" maps to
        /// an empty table, so lookups with that code always fall through to TranslationsManual.
        /// Keys ending in _par1 or _par2 take one or two numbered placeholders, which callers fill
        /// with FormatSafe. This class only reads the field, through TryGetValue in
        /// GetTranslationOfKey, and codes are matched case-sensitively, so a new language needs its
        /// lower-case two-letter code as written here.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> dictionaries = new Dictionary<string, Dictionary<string, string>>
        {
            { "DUMMY", new Dictionary<string, string>() },
            {
                "ar", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "حول" },
                    { "fenladex_sa_ai_activated_par2", "تم تعطيل {0} ملحق البرنامج {1} ثمّ تفعيلُه مجدّدًا." },
                    { "fenladex_sa_ai_crash_act_par2", "تم تعطيل {0} ملحق البرنامج {1} لمزاعم بتعطّله، ومن ثمّ تفعيله مجدّدًا." },
                    { "fenladex_sa_ai_disabled_par2", "إن ملحق Draritix البرمجيّ \"{0}\" غيرُ مفعَّلٍ على محطّة العمل هذه{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "تمت إعادة تفعيله بحذف القيمة \"{0}\"." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "لقد يتمّ تعطيل ملحق Draritix البرمجيّ '{0}' من طرف المستخدم عند التشغيل القادم لمُنتجات Office على محطّة العمل هذه{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "ستُسأل أثناء التشغيل القادم لبرنامج {0} عما إن كنت تود تعطيل ملحق {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "لن تُسأل هذا السؤّال" },
                    { "fenladex_sa_ai_repaired_par1", "لن يُحمَّل برنامجُ {0} بصفة تلقائيّة، بل سيتم تحميله آليّا عند تشغيل تطبيقات ذات صلة بحزمة Office." },
                    { "fenladex_sa_ai_slow_exempt_par1", "لن يتمّ إعفاء ملحق {0} من التحميل عند تشغيل برمجيّة Microsoft .NET ببطء." },
                    { "fenladex_sa_an_anl", "تحليل ADO.Net" },
                    { "fenladex_sa_anl_completed_par2", "اكتمل التحليل بواسطة {1} على السّاعة {0} بتوقيت UTC." },
                    { "fenladex_sa_anl_fail_gen_error", "فشلت عمليّة تفقّد المزوّد للخصائص مع خطأ شامل." },
                    { "fenladex_sa_anl_failed", "تعذّر تحقّق المزوّد للخصائص لخطب طرأ أثناء تحميل التكوين." },
                    { "fenladex_sa_anl_filename_par1", "اسم الملف: {0}" },
                    { "fenladex_sa_anl_fixsize", "الحجم الثابت:" },
                    { "fenladex_sa_anl_gac_search_par1", "إجراء بحث GAC لـ{0}" },
                    { "fenladex_sa_anl_general", "عام" },
                    { "fenladex_sa_anl_linenr_par1", "رقم الخط: {0}" },
                    { "fenladex_sa_anl_message_par1", "الرّسالة: {0}" },
                    { "fenladex_sa_anl_provprop", "خصائص المزوّد:" },
                    { "fenladex_sa_anl_readonly", "للقراءة فقط:" },
                    { "fenladex_sa_anl_searched_name_par1", "الاسم المبحوث عنه: {0}" },
                    { "fenladex_sa_anl_started_par2", "بدأ البحث بواسطة {1}على السّاعة {0} بتوقيت UTC." },
                    { "fenladex_sa_anl_vvsd", "يمكن عرضها في برمجيّة Visual Studio للمصمّمين:" },
                    { "fenladex_sa_avoid_prob_par1", "تجنّب الإشكالات بحذف القيمة \"{0}\"." },
                    { "fenladex_sa_ci_found_more", "تم إيجاد ملفّات احتواء لمفاتيح قد تكون مستخدمةً في الماضي:" },
                    { "fenladex_sa_ci_msg1", "إن الملفّات التالية لاحتواء المفاتيح قيد الاستخدام:" },
                    { "fenladex_sa_ci_no_in_use", "ما من ملفّات احتواء للمفاتيح قيد الاستخدام." },
                    { "fenladex_sa_ci_rsa_error", "حصل خطأ مع مزوّد خدمة آر أس آي للتشفير لفائدة Draritix عند البحث عن ملفّات احتواء المفاتيح:" },
                    { "fenladex_sa_configuration", "التكوين" },
                    { "fenladex_sa_contents", "المحتويات" },
                    { "fenladex_sa_copyright_par1", "(C) حقوق النّشر لسنة 2004-{0} Draritix Software BV, هولندا. جميع الحقوق محفوظة." },
                    { "fenladex_sa_en_no_changes_par1", "لم تُجر أيّة تغييراتٍ على {0}." },
                    { "fenladex_sa_enable_par1", "تفعيل {0}" },
                    { "fenladex_sa_enable", "تفعيل" },
                    { "fenladex_sa_file_exit", "خروج" },
                    { "fenladex_sa_file_menu", "ملف" },
                    { "fenladex_sa_file_tools", "أدوات" },
                    { "fenladex_sa_fld_rsa_files_par1", "مجلّدٌ يحوي ملفّات Draritix RSA المفتاحيّة: {0}" },
                    { "fenladex_sa_general", "عام" },
                    { "fenladex_sa_help", "مساعدة" },
                    { "fenladex_sa_ikc_files", "عرض ملفّات Draritix الحاوية للمفاتيح" },
                    { "fenladex_sa_inst_prov_par2", "المزوّد #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "المزوّدون المثبّتون" },
                    { "fenladex_sa_language_arabic", "العربية" },
                    { "fenladex_sa_language_chinese", "الصّينية" },
                    { "fenladex_sa_language_czech", "التشيكية" },
                    { "fenladex_sa_language_danish", "الدنماركية" },
                    { "fenladex_sa_language_dutch", "الهولندية" },
                    { "fenladex_sa_language_english", "الإنجليزية" },
                    { "fenladex_sa_language_finnish", "الفنلندية" },
                    { "fenladex_sa_language_french", "الفرنسية" },
                    { "fenladex_sa_language_german", "الألمانية" },
                    { "fenladex_sa_language_hindi", "الهنديّة" },
                    { "fenladex_sa_language_italian", "الإيطالية" },
                    { "fenladex_sa_language_japanese", "اليابانية" },
                    { "fenladex_sa_language_korean", "الكورية" },
                    { "fenladex_sa_language_norwegian_bokmal", "الخط النرويجي" },
                    { "fenladex_sa_language_polish", "البولندية" },
                    { "fenladex_sa_language_portuguese", "البرتغالية" },
                    { "fenladex_sa_language_russian", "الرّوسيّة" },
                    { "fenladex_sa_language_spanish", "الاسبانية" },
                    { "fenladex_sa_language_swedish", "السويدية" },
                    { "fenladex_sa_language", "اللغة" },
                    { "fenladex_sa_languages_menu", "اللغات" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "لا يحتوي هذا المنتج على خيارات خاصة به؛ حيث يتم تحديد ما سيتم تحليله أو إصلاحه من خلال نافذته." },
                    { "fenladex_sa_option_syntax", "يمكن أيضًا كتابة الخيار على النحو التالي: -name أو --name." },
                    { "fenladex_sa_product_forums", "منتديات المنتجات" },
                    { "fenladex_sa_release_notes", "ملاحظات الإصدار" },
                    { "fenladex_sa_reset", "إعادة ضبط" },
                    { "fenladex_sa_rstkc1", "هل تريد حقًّا إعادة ضبط تشفير Draritix Keychain؟" },
                    { "fenladex_sa_rstkc2", "سوف يُتلفُ هذا الإجراءُ جميع البيانات المشفّرة في وحدة Draritix Keychain الخاصّة بك." },
                    { "fenladex_sa_rstkc3", "لن يُتاح لك بعدها النّفاذ إلى كلمات المرور وسلاسل الاتّصال المشفّرة ومفاتيح الرُخَص، وكذلك الإعدادات." },
                    { "fenladex_sa_rstkc4", "لن يتسنّى لك بعدها تشغيلُ جميع منتجات Draritix التي تتطلّب النّفاذَ إلى هذه البيانات." },
                    { "fenladex_sa_rstkc5", "أمتأكّد من أن منظّمتك تستطيع إعادة ضبط كلمات المرور وسلاسل الاتّصال الأصليّة من مصدر آخر أو إيجادها فيه؟" },
                    { "fenladex_sa_rstkc6", "قد يتطلّب ضبط جميع عمليّات التشفير من الألِفِ جهدًا كبيرًا، إذ ليسَ من مشمولات فريق Draritix للدّعم." },
                    { "fenladex_sa_rstkc7", "تمّت إعادة ضبط وحدة Draritix Keychain للتّشفير." },
                    { "fenladex_sa_rstkc8", "لم يعد بالإمكان النّفاذ إلى البيانات المشفَّرة." },
                    { "fenladex_sa_rstkc9_par1", "تمّ نقل ملفّ وحدة Draritix Keychain إلى \"{0}\" لاستحالة فكّ تشفير محتوياته." },
                    { "fenladex_sa_sales_email", "العنوان الإلكترونيّ للمصلحة التجاريّة: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "رقم هاتف المصلحة التجاريّة: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "اسم الملف مفقود." },
                    { "fenladex_sa_start_par1", "تشغيل {0}" },
                    { "fenladex_sa_still_running_par1", "لا يزال {0} قيد التشغيل" },
                    { "fenladex_sa_support_site_par1", "فريق الدّعم: {0}" },
                    { "fenladex_sa_use_tip_par2", "لاستخدام {0}: أغلق {1} ثم أعد تشغيله." },
                    { "fenladex_sa_visit_url_par1", "زر {0} لتحظى بالدّعم." },
                    { "fenladex_sa_website_par1", "موقع الويب: {0}" },
                }
            },
            {
                "cs", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Info" },
                    { "fenladex_sa_ai_activated_par2", "Doplněk {0} {1} byl deaktivován a opět aktivován." },
                    { "fenladex_sa_ai_crash_act_par2", "Doplněk {0} {1} byl deaktivován kvůli údajným selháním a opět aktivován." },
                    { "fenladex_sa_ai_disabled_par2", "Doplněk Draritix '{0}' je na této pracovní stanici {1} zakázán." },
                    { "fenladex_sa_ai_enabled_del_par1", "Znovu jej povolíte smazáním hodnoty '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Doplněk Draritix '{0}' může uživatel při příštím spuštění produktu Office na této pracovní stanici {1} zakázat." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Při dalším spuštění {0} by byla položena otázka, zda deaktivovat {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "Tato otázka nebude položena." },
                    { "fenladex_sa_ai_repaired_par1", "{0} by se nenačetl automaticky; nyní se načte automaticky při spuštění související aplikace Office." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Při pomalém spuštění systému Microsoft .NET již nebude {0} ze spouštění vyloučen." },
                    { "fenladex_sa_an_anl", "Analýza ADO.Net" },
                    { "fenladex_sa_anl_completed_par2", "Analýza byla dokončena v {0} UTC pomocí {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Kontrola vlastností poskytovatele se nezdařila z důvodu obecné chyby." },
                    { "fenladex_sa_anl_failed", "Kontrola vlastností poskytovatele selhala z důvodu chyby při načítání konfigurace." },
                    { "fenladex_sa_anl_filename_par1", "Název souboru: {0}" },
                    { "fenladex_sa_anl_fixsize", "Pevná velikost:" },
                    { "fenladex_sa_anl_gac_search_par1", "Vyhledávání GAC {0}" },
                    { "fenladex_sa_anl_general", "Obecné" },
                    { "fenladex_sa_anl_linenr_par1", "Číslo řádku: {0}" },
                    { "fenladex_sa_anl_message_par1", "Zpráva: {0}" },
                    { "fenladex_sa_anl_provprop", "Vlastnosti poskytovatele:" },
                    { "fenladex_sa_anl_readonly", "Pouze pro čtení:" },
                    { "fenladex_sa_anl_searched_name_par1", "Hledané jméno: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analýza začala v {0} UTC pomocí {1}." },
                    { "fenladex_sa_anl_vvsd", "Viditelné v návrhářích Visual Studio:" },
                    { "fenladex_sa_avoid_prob_par1", "Problémům se vyhnete odstraněním hodnoty '{0}'." },
                    { "fenladex_sa_ci_found_more", "Nalezené soubory kontejnerů klíčů, které mohly být použity v minulosti:" },
                    { "fenladex_sa_ci_msg1", "Používají se následující soubory kontejneru klíčů:" },
                    { "fenladex_sa_ci_no_in_use", "Neužívají se žádné soubory kontejneru klíčů." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA Crypto Provider vrátil chybu při načítání souborů kontejneru klíčů:" },
                    { "fenladex_sa_configuration", "Konfigurace" },
                    { "fenladex_sa_contents", "Obsah" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, Nizozemsko. Všechna práva vyhrazena." },
                    { "fenladex_sa_en_no_changes_par1", "V '{0}' nebyly provedeny žádné změny." },
                    { "fenladex_sa_enable_par1", "Povolit {0}" },
                    { "fenladex_sa_enable", "Povolit" },
                    { "fenladex_sa_file_exit", "Ukončit" },
                    { "fenladex_sa_file_menu", "Soubor" },
                    { "fenladex_sa_file_tools", "Nástroje" },
                    { "fenladex_sa_fld_rsa_files_par1", "Složka se soubory klíčů Draritix RSA: {0}" },
                    { "fenladex_sa_general", "Obecné" },
                    { "fenladex_sa_help", "Nápověda" },
                    { "fenladex_sa_ikc_files", "Zobrazit soubory kontejneru klíčů Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Poskytovatel #{0} :{1}" },
                    { "fenladex_sa_inst_providers", "Nainstalovaní Poskytovatelé" },
                    { "fenladex_sa_language_arabic", "Arabsky" },
                    { "fenladex_sa_language_chinese", "Čínština" },
                    { "fenladex_sa_language_czech", "Česky" },
                    { "fenladex_sa_language_danish", "Dánsky" },
                    { "fenladex_sa_language_dutch", "Holandsky" },
                    { "fenladex_sa_language_english", "Anglicky" },
                    { "fenladex_sa_language_finnish", "Finsky" },
                    { "fenladex_sa_language_french", "Francouzsky" },
                    { "fenladex_sa_language_german", "Německy" },
                    { "fenladex_sa_language_hindi", "Hindština" },
                    { "fenladex_sa_language_italian", "Italsky" },
                    { "fenladex_sa_language_japanese", "Japonsky" },
                    { "fenladex_sa_language_korean", "Korejsky" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norsky" },
                    { "fenladex_sa_language_polish", "Polsky" },
                    { "fenladex_sa_language_portuguese", "Portugalsky" },
                    { "fenladex_sa_language_russian", "Ruština" },
                    { "fenladex_sa_language_spanish", "Španělština" },
                    { "fenladex_sa_language_swedish", "Švédsky" },
                    { "fenladex_sa_language", "Jazyk" },
                    { "fenladex_sa_languages_menu", "Jazyky" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Tento produkt nemá žádné vlastní možnosti; to, co se má analyzovat nebo opravit, se vybírá v jeho okně." },
                    { "fenladex_sa_option_syntax", "Volbu lze také zapsat jako -name nebo --name." },
                    { "fenladex_sa_product_forums", "Produktová Fóra" },
                    { "fenladex_sa_release_notes", "Poznámky k Verzi" },
                    { "fenladex_sa_reset", "Resetovat" },
                    { "fenladex_sa_rstkc1", "Opravdu chcete resetovat šifrování Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Tato akce zneplatní VŠECHNA zašifrovaná data ve vašem Draritix Keychain." },
                    { "fenladex_sa_rstkc3", "Hesla, šifrované připojovací řetězce, licenční klíče a nastavení a již nebudou přístupné." },
                    { "fenladex_sa_rstkc4", "Všechny produkty Draritix, které potřebují přístup k těmto datům, již nebudou fungovat." },
                    { "fenladex_sa_rstkc5", "Jste si jisti, že vaše organizace může obnovit nebo najít původní hesla a připojovací řetězce z jiného zdroje?" },
                    { "fenladex_sa_rstkc6", "Konfigurace všech šifrování od začátku může vyžadovat značné úsilí a podpora Draritix se na ni nevztahuje." },
                    { "fenladex_sa_rstkc7", "Šifrování Draritix Keychain bylo resetováno." },
                    { "fenladex_sa_rstkc8", "Zašifrovaná data již nejsou přístupná." },
                    { "fenladex_sa_rstkc9_par1", "Soubor Draritix Keychain byl přesunut do '{0}', protože jeho obsah již nelze dešifrovat." },
                    { "fenladex_sa_sales_email", "E-mailová adresa Obchodního oddělení : sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Telefonní číslo Obchodního oddělení: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Chybí název souboru." },
                    { "fenladex_sa_start_par1", "Spustit {0}" },
                    { "fenladex_sa_still_running_par1", "{0} stále běží." },
                    { "fenladex_sa_support_site_par1", "Podpora: {0}" },
                    { "fenladex_sa_use_tip_par2", "Použití {0}: zavřete {1} a spusťte jej znovu." },
                    { "fenladex_sa_visit_url_par1", "Pro podporu navštivte {0} ." },
                    { "fenladex_sa_website_par1", "Webové stránky: {0}" },
                }
            },
            {
                "da", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Om" },
                    { "fenladex_sa_ai_activated_par2", "Tilføjelsesprogrammet {0} {1} var deaktiveret og er nu blevet aktiveret igen." },
                    { "fenladex_sa_ai_crash_act_par2", "Tilføjelsesprogrammet {0} {1} blev deaktiveret på grund af påståede nedbrud og er nu blevet aktiveret igen." },
                    { "fenladex_sa_ai_disabled_par2", "Draritix-tilføjelsesprogrammet '{0}' er deaktiveret på denne arbejdsstation{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Jeg aktiverede den igen ved at slette værdien '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Draritix-tilføjelsesprogrammet '{0}' kan blive deaktiveret af brugeren, når Office-produktet næste gang startes op på denne arbejdsstation{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Næste gang {0} startes, vil der blive spurgt, om {1} skal deaktiveres." },
                    { "fenladex_sa_ai_qtn_not_asked", "Dette spørgsmål vil ikke blive stillet." },
                    { "fenladex_sa_ai_repaired_par1", "{0} blev ikke indlæst automatisk; det indlæses nu automatisk, når det tilhørende Office-program startes." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Når Microsoft .NET starter langsomt op, vil {0} ikke længere blive undtaget fra indlæsning." },
                    { "fenladex_sa_an_anl", "ADO.Net-analyse" },
                    { "fenladex_sa_anl_completed_par2", "Analysen blev afsluttet kl. {0} UTC ved hjælp af {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Leverandørens gennemgang af ejendomme mislykkedes på grund af en generel fejl." },
                    { "fenladex_sa_anl_failed", "Udbyderens inspektion af ejendomme mislykkedes på grund af en fejl under indlæsning af konfigurationen." },
                    { "fenladex_sa_anl_filename_par1", "Filnavn: {0}" },
                    { "fenladex_sa_anl_fixsize", "Fast størrelse:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC-søgning efter {0}" },
                    { "fenladex_sa_anl_general", "Generel" },
                    { "fenladex_sa_anl_linenr_par1", "Linjenummer: {0}" },
                    { "fenladex_sa_anl_message_par1", "Meddelelse: {0}" },
                    { "fenladex_sa_anl_provprop", "Udbyderens egenskaber:" },
                    { "fenladex_sa_anl_readonly", "Skrivebeskyttet:" },
                    { "fenladex_sa_anl_searched_name_par1", "Søgt navn: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analysen blev påbegyndt kl. {0} UTC ved hjælp af {1}." },
                    { "fenladex_sa_anl_vvsd", "Kan ses i Visual Studio-designere:" },
                    { "fenladex_sa_avoid_prob_par1", "Undgå problemer ved at slette værdien '{0}'." },
                    { "fenladex_sa_ci_found_more", "Der er fundet vigtige containerdokumenter, der muligvis har været brugt tidligere:" },
                    { "fenladex_sa_ci_msg1", "Følgende vigtige containerd-filer er i brug:" },
                    { "fenladex_sa_ci_no_in_use", "Der er ingen nøglebeholderfiler i brug." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA Crypto Provider returnerede en fejl ved hentning af nøglebeholderfilerne:" },
                    { "fenladex_sa_configuration", "Konfiguration" },
                    { "fenladex_sa_contents", "Indhold" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, Nederlandene. Alle rettigheder forbeholdes." },
                    { "fenladex_sa_en_no_changes_par1", "Der blev ikke foretaget ændringer i {0}." },
                    { "fenladex_sa_enable_par1", "Aktivér {0}" },
                    { "fenladex_sa_enable", "Aktivér" },
                    { "fenladex_sa_file_exit", "Afgang" },
                    { "fenladex_sa_file_menu", "Fil" },
                    { "fenladex_sa_file_tools", "Værktøjer" },
                    { "fenladex_sa_fld_rsa_files_par1", "Mappe med Draritix RSA-nøglefiler: {0}" },
                    { "fenladex_sa_general", "Generel" },
                    { "fenladex_sa_help", "Hjælp" },
                    { "fenladex_sa_ikc_files", "Vis Draritix-nøglebeholderfiler" },
                    { "fenladex_sa_inst_prov_par2", "Udbyder #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Installerede udbydere" },
                    { "fenladex_sa_language_arabic", "Arabisk" },
                    { "fenladex_sa_language_chinese", "Kinesisk" },
                    { "fenladex_sa_language_czech", "Tjekkisk" },
                    { "fenladex_sa_language_danish", "Dansk" },
                    { "fenladex_sa_language_dutch", "Hollandsk" },
                    { "fenladex_sa_language_english", "Engelsk" },
                    { "fenladex_sa_language_finnish", "Finsk" },
                    { "fenladex_sa_language_french", "Fransk" },
                    { "fenladex_sa_language_german", "Tysk" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italiensk" },
                    { "fenladex_sa_language_japanese", "Japansk" },
                    { "fenladex_sa_language_korean", "Koreansk" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norsk bokmål" },
                    { "fenladex_sa_language_polish", "Polsk" },
                    { "fenladex_sa_language_portuguese", "Portugisisk" },
                    { "fenladex_sa_language_russian", "Russisk" },
                    { "fenladex_sa_language_spanish", "Spansk" },
                    { "fenladex_sa_language_swedish", "Svensk" },
                    { "fenladex_sa_language", "Sprog" },
                    { "fenladex_sa_languages_menu", "Sprog" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Produktet har ingen egne indstillinger; det, der skal analyseres eller repareres, vælges i vinduet." },
                    { "fenladex_sa_option_syntax", "En indstilling kan også skrives som -name eller --name." },
                    { "fenladex_sa_product_forums", "Produktfora" },
                    { "fenladex_sa_release_notes", "Udgivelsesnoter" },
                    { "fenladex_sa_reset", "Nulstil" },
                    { "fenladex_sa_rstkc1", "Er du sikker på, at du vil nulstille krypteringen af Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Denne handling vil gøre ALLE krypterede data i din Draritix Keychain ugyldige." },
                    { "fenladex_sa_rstkc3", "Adgangskoder, krypterede forbindelsesstrenge, Licensnøgler og indstillinger vil ikke længere være tilgængelige." },
                    { "fenladex_sa_rstkc4", "Alle Draritix-produkter, der har brug for adgang til disse data, vil ikke længere fungere." },
                    { "fenladex_sa_rstkc5", "Er du sikker på, at din organisation kan nulstille eller finde de oprindelige adgangskoder og forbindelsesstrenge fra en anden kilde?" },
                    { "fenladex_sa_rstkc6", "Det kan kræve en stor indsats at konfigurere alle krypteringer fra bunden, og dette er ikke omfattet af Draritixs support." },
                    { "fenladex_sa_rstkc7", "Krypteringen på Draritix Keychain er blevet nulstillet." },
                    { "fenladex_sa_rstkc8", "Der er ikke længere adgang til de krypterede data." },
                    { "fenladex_sa_rstkc9_par1", "Filen »Draritix Keychain« er blevet flyttet til '{0}', da dens indhold ikke længere kan dekrypteres." },
                    { "fenladex_sa_sales_email", "E-mail til salgsafdelingen: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Salgstelefon: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Filnavnet mangler." },
                    { "fenladex_sa_start_par1", "Start {0}" },
                    { "fenladex_sa_still_running_par1", "{0} kører stadig." },
                    { "fenladex_sa_support_site_par1", "Support: {0}" },
                    { "fenladex_sa_use_tip_par2", "For at bruge {0} skal du lukke {1} og starte det igen." },
                    { "fenladex_sa_visit_url_par1", "For at få hjælp, gå til {0}." },
                    { "fenladex_sa_website_par1", "Hjemmeside: {0}" },
                }
            },
            {
                "de", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Über" },
                    { "fenladex_sa_ai_activated_par2", "Das {0} Add-In {1} war deaktiviert und wurde erneut aktiviert." },
                    { "fenladex_sa_ai_crash_act_par2", "Das {0} Add-In {1} wurde aufgrund angeblicher Abstürze deaktiviert und erneut aktiviert." },
                    { "fenladex_sa_ai_disabled_par2", "Das Draritix Add-In '{0}' ist auf dieser Workstation deaktiviert{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Es wurde erneut aktiviert indem der Wert '{0}' gelöscht wurde." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Das Draritix-Add-In '{0}' kann vom Benutzer beim nächsten Start des Office-Produkts auf dieser Arbeitsstation deaktiviert werden{1} ." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Beim nächsten Start von {0} wäre die Frage gestellt worden ob Sie {1} deaktivieren möchten." },
                    { "fenladex_sa_ai_qtn_not_asked", "Diese Frage wird nicht gestellt werden." },
                    { "fenladex_sa_ai_repaired_par1", "{0} wurde nicht automatisch geladen. Jetzt wird es automatisch beim Start der entsprechenden Office-Anwendung geladen." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Wenn Microsoft .NET langsam hochfährt, wird {0} nicht mehr vom Laden ausgenommen." },
                    { "fenladex_sa_an_anl", "ADO.Net-Analyse" },
                    { "fenladex_sa_anl_completed_par2", "Die Analyse wurde abgeschlossen um {0} UTC mit {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Die Überprüfung der Eigenschaften durch den Anbieter ist mit einem allgemeinen Fehler fehlgeschlagen." },
                    { "fenladex_sa_anl_failed", "Die Überprüfung der Eigenschaften durch den Provider schlug mit einem Fehler beim Laden der Konfiguration fehl." },
                    { "fenladex_sa_anl_filename_par1", "Dateiname: {0}" },
                    { "fenladex_sa_anl_fixsize", "Feste Größe:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC-Suche nach {0}" },
                    { "fenladex_sa_anl_general", "Allgemein" },
                    { "fenladex_sa_anl_linenr_par1", "Zeilennummer: {0}" },
                    { "fenladex_sa_anl_message_par1", "Nachricht: {0}" },
                    { "fenladex_sa_anl_provprop", "Anbietereigenschaften:" },
                    { "fenladex_sa_anl_readonly", "Schreibgeschützt:" },
                    { "fenladex_sa_anl_searched_name_par1", "Gesuchter Name: {0}" },
                    { "fenladex_sa_anl_started_par2", "Die Analyse hat begonnen um {0} UTC mit {1}." },
                    { "fenladex_sa_anl_vvsd", "Sichtbar in Visual Studio-Designern:" },
                    { "fenladex_sa_avoid_prob_par1", "Vermeidung von Problemen durch Löschen des Werts '{0}'." },
                    { "fenladex_sa_ci_found_more", "Schlüsselcontainerdateien gefunden die möglicherweise in der Vergangenheit verwendet wurden:" },
                    { "fenladex_sa_ci_msg1", "Die folgenden Schlüsselcontainerdateien werden verwendet:" },
                    { "fenladex_sa_ci_no_in_use", "Es werden keine Schlüsselcontainerdateien verwendet." },
                    { "fenladex_sa_ci_rsa_error", "Der Draritix RSA Cryptotreiber hat beim Abrufen der Schlüsselcontainerdateien einen Fehler zurückgegeben:" },
                    { "fenladex_sa_configuration", "Konfiguration" },
                    { "fenladex_sa_contents", "Inhalt" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, die Niederlande. Alle Rechte vorbehalten." },
                    { "fenladex_sa_en_no_changes_par1", "An {0} wurden keine Änderungen vorgenommen." },
                    { "fenladex_sa_enable_par1", "{0} aktivieren" },
                    { "fenladex_sa_enable", "Aktivieren" },
                    { "fenladex_sa_file_exit", "Beenden" },
                    { "fenladex_sa_file_menu", "Datei" },
                    { "fenladex_sa_file_tools", "Werkzeuge" },
                    { "fenladex_sa_fld_rsa_files_par1", "Ordner mit Draritix RSA-Schlüsseldateien: {0}" },
                    { "fenladex_sa_general", "Allgemein" },
                    { "fenladex_sa_help", "Hilfe" },
                    { "fenladex_sa_ikc_files", "Anzeigen Draritix Key-Containerdateien" },
                    { "fenladex_sa_inst_prov_par2", "Anbieter #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Installierte Anbieter" },
                    { "fenladex_sa_language_arabic", "Arabisch" },
                    { "fenladex_sa_language_chinese", "Chinesisch" },
                    { "fenladex_sa_language_czech", "Tschechisch" },
                    { "fenladex_sa_language_danish", "Dänisch" },
                    { "fenladex_sa_language_dutch", "Niederländisch" },
                    { "fenladex_sa_language_english", "Englisch" },
                    { "fenladex_sa_language_finnish", "Finnisch" },
                    { "fenladex_sa_language_french", "Französisch" },
                    { "fenladex_sa_language_german", "Deutsch" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italienisch" },
                    { "fenladex_sa_language_japanese", "Japanisch" },
                    { "fenladex_sa_language_korean", "Koreanisch" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norwegisch Bokmål" },
                    { "fenladex_sa_language_polish", "Polnisch" },
                    { "fenladex_sa_language_portuguese", "Portugiesisch" },
                    { "fenladex_sa_language_russian", "Russisch" },
                    { "fenladex_sa_language_spanish", "Spanisch" },
                    { "fenladex_sa_language_swedish", "Schwedisch" },
                    { "fenladex_sa_language", "Sprache" },
                    { "fenladex_sa_languages_menu", "Sprachen" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Das Produkt verfügt über keine eigenen Optionen; was analysiert oder repariert werden soll, wird in seinem Fenster ausgewählt." },
                    { "fenladex_sa_option_syntax", "Eine Option kann auch als -name oder --name geschrieben werden." },
                    { "fenladex_sa_product_forums", "Produktforen" },
                    { "fenladex_sa_release_notes", "Versionshinweise" },
                    { "fenladex_sa_reset", "Zurücksetzen" },
                    { "fenladex_sa_rstkc1", "Sind Sie sicher dass Sie die Draritix Keychain-verschlüsselung zurücksetzen möchten?" },
                    { "fenladex_sa_rstkc2", "Durch diese Aktion werden ALLE verschlüsselten Daten in Ihrem Draritix Keychain ungültig." },
                    { "fenladex_sa_rstkc3", "Passwörter, verschlüsselte Verbindungszeichenfolgen, Lizenzschlüssel und Einstellungen sind nicht mehr zugänglich." },
                    { "fenladex_sa_rstkc4", "Alle Draritix-Produkte, die Zugriff auf diese Daten benötigen, werden nicht mehr laufen." },
                    { "fenladex_sa_rstkc5", "Sind Sie sicher dass Ihre Organisation die ursprünglichen Passwörter und Verbindungszeichenfolgen zurücksetzen oder in einer anderen Quelle finden kann?" },
                    { "fenladex_sa_rstkc6", "Die Konfiguration aller Verschlüsselungen von Grund auf kann viel Aufwand erfordern und wird nicht vom Draritix-Support abgedeckt." },
                    { "fenladex_sa_rstkc7", "Die Draritix Keychain-Verschlüsselung wurde zurückgesetzt." },
                    { "fenladex_sa_rstkc8", "Verschlüsselte Daten sind nicht mehr zugänglich." },
                    { "fenladex_sa_rstkc9_par1", "Die Draritix Keychain-Datei wurde nach '{0}' verschoben da ihr Inhalt nicht mehr entschlüsselt werden kann." },
                    { "fenladex_sa_sales_email", "Vertriebs-E-Mail: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Verkaufstelefon: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Dateiname fehlt." },
                    { "fenladex_sa_start_par1", "Starte {0}" },
                    { "fenladex_sa_still_running_par1", "{0} läuft noch." },
                    { "fenladex_sa_support_site_par1", "Unterstützung: {0}" },
                    { "fenladex_sa_use_tip_par2", "So verwenden Sie {0}: Schließen Sie {1} und starten Sie es erneut." },
                    { "fenladex_sa_visit_url_par1", "Für Unterstützung besuchen Sie {0}." },
                    { "fenladex_sa_website_par1", "Webseite: {0}" },
                }
            },
            {
                "en", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "About" },
                    { "fenladex_sa_ai_activated_par2", "The {0} add-in {1} was disabled and has been activated again." },
                    { "fenladex_sa_ai_crash_act_par2", "The {0} add-in {1} was disabled due to alleged crashes and has been activated again." },
                    { "fenladex_sa_ai_disabled_par2", "The Draritix add-in '{0}' is disabled on this workstation{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Enabled it again by deleting the value '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "The Draritix add-in '{0}' may be disabled by the user on next Office product startup on this workstation{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "On next start of {0} a question would have been asked whether to disable {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "This question will not be asked." },
                    { "fenladex_sa_ai_repaired_par1", "{0} would not load automatically; it will now load automatically on startup of the related Office application." },
                    { "fenladex_sa_ai_slow_exempt_par1", "When Microsoft .NET starts up slow, {0} will no longer be exempted from loading." },
                    { "fenladex_sa_an_anl", "ADO.Net analysis" },
                    { "fenladex_sa_anl_completed_par2", "Analysis completed {0} UTC using {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Provider inspection of properties failed with a general error." },
                    { "fenladex_sa_anl_failed", "Provider inspection of properties failed with an error during loading of the configuration." },
                    { "fenladex_sa_anl_filename_par1", "File name: {0}" },
                    { "fenladex_sa_anl_fixsize", "Fixed size:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC Search of {0}" },
                    { "fenladex_sa_anl_general", "General" },
                    { "fenladex_sa_anl_linenr_par1", "Line number: {0}" },
                    { "fenladex_sa_anl_message_par1", "Message: {0}" },
                    { "fenladex_sa_anl_provprop", "Provider properties:" },
                    { "fenladex_sa_anl_readonly", "Read-only:" },
                    { "fenladex_sa_anl_searched_name_par1", "Searched name: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analysis started {0} UTC using {1}." },
                    { "fenladex_sa_anl_vvsd", "Visible in Visual Studio designers:" },
                    { "fenladex_sa_avoid_prob_par1", "Avoiding problems by deleting the value '{0}'." },
                    { "fenladex_sa_ci_found_more", "Found key container files that might have been used in the past:" },
                    { "fenladex_sa_ci_msg1", "The following key container files are in use:" },
                    { "fenladex_sa_ci_no_in_use", "There are no key container files in use." },
                    { "fenladex_sa_ci_rsa_error", "The Draritix RSA Crypto Provider returned an error when retrieving the key container files:" },
                    { "fenladex_sa_configuration", "Configuration" },
                    { "fenladex_sa_contents", "Contents" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, the Netherlands. All rights reserved." },
                    { "fenladex_sa_en_no_changes_par1", "No changes were made to {0}." },
                    { "fenladex_sa_enable_par1", "Enable {0}" },
                    { "fenladex_sa_enable", "Enable" },
                    { "fenladex_sa_file_exit", "Exit" },
                    { "fenladex_sa_file_menu", "File" },
                    { "fenladex_sa_file_tools", "Tools" },
                    { "fenladex_sa_fld_rsa_files_par1", "Folder with Draritix RSA key files: {0}" },
                    { "fenladex_sa_general", "General" },
                    { "fenladex_sa_help", "Help" },
                    { "fenladex_sa_ikc_files", "Show Draritix key container files" },
                    { "fenladex_sa_inst_prov_par2", "Provider #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Installed Providers" },
                    { "fenladex_sa_language_arabic", "Arabic" },
                    { "fenladex_sa_language_chinese", "Chinese" },
                    { "fenladex_sa_language_czech", "Czech" },
                    { "fenladex_sa_language_danish", "Danish" },
                    { "fenladex_sa_language_dutch", "Dutch" },
                    { "fenladex_sa_language_english", "English" },
                    { "fenladex_sa_language_finnish", "Finnish" },
                    { "fenladex_sa_language_french", "French" },
                    { "fenladex_sa_language_german", "German" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italian" },
                    { "fenladex_sa_language_japanese", "Japanese" },
                    { "fenladex_sa_language_korean", "Korean" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norwegian Bokmål" },
                    { "fenladex_sa_language_polish", "Polish" },
                    { "fenladex_sa_language_portuguese", "Portuguese" },
                    { "fenladex_sa_language_russian", "Russian" },
                    { "fenladex_sa_language_spanish", "Spanish" },
                    { "fenladex_sa_language_swedish", "Swedish" },
                    { "fenladex_sa_language", "Language" },
                    { "fenladex_sa_languages_menu", "Languages" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "The product has no options of its own; what it is to analyse or repair is chosen in its window." },
                    { "fenladex_sa_option_syntax", "An option may also be written as -name or --name." },
                    { "fenladex_sa_product_forums", "Product Forums" },
                    { "fenladex_sa_release_notes", "Release Notes" },
                    { "fenladex_sa_reset", "Reset" },
                    { "fenladex_sa_rstkc1", "Are you sure you want to reset Draritix Keychain encryption?" },
                    { "fenladex_sa_rstkc2", "This action will make ALL encrypted data in your Draritix Keychain invalid." },
                    { "fenladex_sa_rstkc3", "Passwords, encrypted connection strings, license keys and settings and will no longer be accessible." },
                    { "fenladex_sa_rstkc4", "All Draritix products that need access to this data will no longer run." },
                    { "fenladex_sa_rstkc5", "Are you sure your organisation can reset or find the original passwords and connection strings from another source?" },
                    { "fenladex_sa_rstkc6", "Configuring all encryptions from scratch can take a lot of effort and is not covered by Draritix support." },
                    { "fenladex_sa_rstkc7", "The Draritix Keychain encryption has been reset." },
                    { "fenladex_sa_rstkc8", "Encrypted data is no longer accessible." },
                    { "fenladex_sa_rstkc9_par1", "The Draritix Keychain file has been moved to '{0}' since it's contents can no longer be decrypted." },
                    { "fenladex_sa_sales_email", "Sales Email: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Sales Phone: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "File name is missing." },
                    { "fenladex_sa_start_par1", "Start {0}" },
                    { "fenladex_sa_still_running_par1", "{0} is still running." },
                    { "fenladex_sa_support_site_par1", "Support: {0}" },
                    { "fenladex_sa_use_tip_par2", "To use {0}: close {1} and start it again." },
                    { "fenladex_sa_visit_url_par1", "For support visit {0}." },
                    { "fenladex_sa_website_par1", "Website: {0}" },
                }
            },
            {
                "es", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Acerca de" },
                    { "fenladex_sa_ai_activated_par2", "El {0} complemento {1} fue deshabilitado y ha sido activado nuevamente." },
                    { "fenladex_sa_ai_crash_act_par2", "El {0} complemento {1} se deshabilitó debido a supuestos bloqueos y se ha vuelto a activar." },
                    { "fenladex_sa_ai_disabled_par2", "El complemento Draritix '{0}' está deshabilitado en esta estación de trabajo{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Habilítelo de nuevo eliminando el valor '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "El complemento Draritix '{0}' puede ser deshabilitado por el usuario en el próximo inicio del producto Office en esta estación de trabajo{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "En el próximo inicio de {0} se habría preguntado si desea deshabilitar {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "No se formulará esta pregunta." },
                    { "fenladex_sa_ai_repaired_par1", "{0} no se cargaría automáticamente; ahora se cargará automáticamente al iniciar la aplicación de Office relacionada." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Cuando Microsoft .NET se inicia lentamente, {0} ya no estará exento de carga." },
                    { "fenladex_sa_an_anl", "Análisis ADO.Net" },
                    { "fenladex_sa_anl_completed_par2", "Análisis completado {0} UTC usando {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "La inspección de las propiedades por parte del proveedor falló debido a un error general." },
                    { "fenladex_sa_anl_failed", "La inspección de las propiedades por parte del proveedor falló y se produjo un error durante la carga de la configuración." },
                    { "fenladex_sa_anl_filename_par1", "Nombre del archivo: {0}" },
                    { "fenladex_sa_anl_fixsize", "Tamaño fijo:" },
                    { "fenladex_sa_anl_gac_search_par1", "Búsqueda GAC de {0}" },
                    { "fenladex_sa_anl_general", "General" },
                    { "fenladex_sa_anl_linenr_par1", "Número de línea: {0}" },
                    { "fenladex_sa_anl_message_par1", "Mensaje: {0}" },
                    { "fenladex_sa_anl_provprop", "Propiedades del proveedor:" },
                    { "fenladex_sa_anl_readonly", "Solo lectura:" },
                    { "fenladex_sa_anl_searched_name_par1", "Nombre buscado: {0}" },
                    { "fenladex_sa_anl_started_par2", "El análisis se inició con {0} UTC usando {1}." },
                    { "fenladex_sa_anl_vvsd", "Visible en los diseñadores de Visual Studio:" },
                    { "fenladex_sa_avoid_prob_par1", "Evitando problemas eliminando el valor '{0}'." },
                    { "fenladex_sa_ci_found_more", "Se encontraron archivos contenedores de claves que podrían haberse usado en el pasado:" },
                    { "fenladex_sa_ci_msg1", "Se utilizan los siguientes archivos contenedores clave:" },
                    { "fenladex_sa_ci_no_in_use", "No hay archivos contenedores de claves en uso." },
                    { "fenladex_sa_ci_rsa_error", "El Draritix RSA Crypto Provider devolvió un error al recuperar los archivos contenedores de claves:" },
                    { "fenladex_sa_configuration", "Configuración" },
                    { "fenladex_sa_contents", "Contenidos" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, Países Bajos. Todos los derechos reservados." },
                    { "fenladex_sa_en_no_changes_par1", "No se realizó ningún cambio en {0}." },
                    { "fenladex_sa_enable_par1", "Habilitar {0}" },
                    { "fenladex_sa_enable", "Habilitar" },
                    { "fenladex_sa_file_exit", "Salir" },
                    { "fenladex_sa_file_menu", "Archivo" },
                    { "fenladex_sa_file_tools", "Herramientas" },
                    { "fenladex_sa_fld_rsa_files_par1", "Carpeta con archivos clave RSA de Draritix: {0}" },
                    { "fenladex_sa_general", "General" },
                    { "fenladex_sa_help", "Ayuda" },
                    { "fenladex_sa_ikc_files", "Mostrar archivos contenedores de claves de Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Proveedor #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Proveedores Instalados" },
                    { "fenladex_sa_language_arabic", "Árabe" },
                    { "fenladex_sa_language_chinese", "Chino" },
                    { "fenladex_sa_language_czech", "Checo" },
                    { "fenladex_sa_language_danish", "Danés" },
                    { "fenladex_sa_language_dutch", "Holandés" },
                    { "fenladex_sa_language_english", "Inglés" },
                    { "fenladex_sa_language_finnish", "Finlandés" },
                    { "fenladex_sa_language_french", "Francés" },
                    { "fenladex_sa_language_german", "Alemán" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italiano" },
                    { "fenladex_sa_language_japanese", "Japonés" },
                    { "fenladex_sa_language_korean", "Coreano" },
                    { "fenladex_sa_language_norwegian_bokmal", "Bokmål Noruego" },
                    { "fenladex_sa_language_polish", "Polaco" },
                    { "fenladex_sa_language_portuguese", "Portugués" },
                    { "fenladex_sa_language_russian", "Ruso" },
                    { "fenladex_sa_language_spanish", "Español" },
                    { "fenladex_sa_language_swedish", "Sueco" },
                    { "fenladex_sa_language", "Idioma" },
                    { "fenladex_sa_languages_menu", "Idiomas" },
                    { "fenladex_sa_machine_config_par1", "Configuración de máquina: {0}" },
                    { "fenladex_sa_no_own_options", "El producto no tiene opciones propias; lo que se va a analizar o reparar se selecciona en su ventana." },
                    { "fenladex_sa_option_syntax", "Una opción también puede escribirse como -name o --name." },
                    { "fenladex_sa_product_forums", "Foros de Productos" },
                    { "fenladex_sa_release_notes", "Notas de la Versión" },
                    { "fenladex_sa_reset", "Restablecer" },
                    { "fenladex_sa_rstkc1", "¿Está seguro de que desea restablecer el cifrado de Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Esta acción invalidará TODOS los datos cifrados en su llavero Draritix." },
                    { "fenladex_sa_rstkc3", "Las contraseñas, las cadenas de conexión cifradas, las claves de licencia y la configuraciones ya no estarán accesibles." },
                    { "fenladex_sa_rstkc4", "Todos los productos de Draritix que necesiten acceder a estos datos dejarán de funcionar." },
                    { "fenladex_sa_rstkc5", "¿Está seguro de que su organización puede restablecer o encontrar las contraseñas y cadenas de conexión originales de otra fuente?" },
                    { "fenladex_sa_rstkc6", "Configurar todas las encriptaciones desde cero puede requerir mucho esfuerzo y no está cubierto por el soporte de Draritix." },
                    { "fenladex_sa_rstkc7", "Se ha restablecido la encriptación del Draritix Keychange." },
                    { "fenladex_sa_rstkc8", "Los datos encriptados ya no son accesibles." },
                    { "fenladex_sa_rstkc9_par1", "El archivo Draritix Keychain se ha movido a '{0}' porque su contenido ya no se puede descifrar." },
                    { "fenladex_sa_sales_email", "Correo Electrónico de Ventas: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Teléfono de Ventas: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Falta el nombre del archivo." },
                    { "fenladex_sa_start_par1", "Inicio {0}" },
                    { "fenladex_sa_still_running_par1", "{0} sigue funcionando." },
                    { "fenladex_sa_support_site_par1", "Soporte: {0}" },
                    { "fenladex_sa_use_tip_par2", "Para utilizar {0}: cierre {1} e inícielo de nuevo." },
                    { "fenladex_sa_visit_url_par1", "Para soporte visite {0}." },
                    { "fenladex_sa_website_par1", "Sitio web: {0}" },
                }
            },
            {
                "fi", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Tietoja" },
                    { "fenladex_sa_ai_activated_par2", "{0}-lisäosa {1} oli poistettu käytöstä, ja se on nyt otettu uudelleen käyttöön." },
                    { "fenladex_sa_ai_crash_act_par2", "{0}-lisäosa {1} poistettiin käytöstä väitettyjen kaatumisten vuoksi, ja se on nyt otettu uudelleen käyttöön." },
                    { "fenladex_sa_ai_disabled_par2", "Draritix-lisäosa ”{0}” on poistettu käytöstä tällä työasemalla{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Otin sen uudelleen käyttöön poistamalla arvon ”{0}”." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Käyttäjä voi poistaa Draritix-lisäosan ”{0}” käytöstä, kun Office-ohjelma käynnistetään seuraavan kerran tällä työasemalla{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Seuraavalla {0}:n käynnistyksellä olisi kysytty, halutaanko {1} poistaa käytöstä." },
                    { "fenladex_sa_ai_qtn_not_asked", "Tätä kysymystä ei kysytä." },
                    { "fenladex_sa_ai_repaired_par1", "{0} ei aiemmin latautunut automaattisesti; nyt se latautuu automaattisesti, kun kyseinen Office-sovellus käynnistetään." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Kun Microsoft .NET käynnistyy hitaasti, {0} ei enää jää lataamatta." },
                    { "fenladex_sa_an_anl", "ADO.Net analyysi" },
                    { "fenladex_sa_anl_completed_par2", "Analyysi suoritettiin kello {0} UTC käyttäen {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Kiinteistöjen tarkastus palveluntarjoajan toimesta epäonnistui yleisen virheen vuoksi." },
                    { "fenladex_sa_anl_failed", "Palveluntarjoajan suorittama kiinteistöjen tarkastus epäonnistui, kun konfiguraation lataamisen yhteydessä ilmeni virhe." },
                    { "fenladex_sa_anl_filename_par1", "Tiedoston nimi: {0}" },
                    { "fenladex_sa_anl_fixsize", "Kiinteä koko:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC-haku: {0}" },
                    { "fenladex_sa_anl_general", "Yleinen" },
                    { "fenladex_sa_anl_linenr_par1", "Rivin numero: {0}" },
                    { "fenladex_sa_anl_message_par1", "Viesti: {0}" },
                    { "fenladex_sa_anl_provprop", "Palveluntarjoajan ominaisuudet:" },
                    { "fenladex_sa_anl_readonly", "Vain luku -tila:" },
                    { "fenladex_sa_anl_searched_name_par1", "Haettu nimi: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analyysi aloitettiin {0} UTC:n aikaan käyttäen {1}:tä." },
                    { "fenladex_sa_anl_vvsd", "Näkyy Visual Studio -suunnittelijoissa:" },
                    { "fenladex_sa_avoid_prob_par1", "Ongelmien välttäminen poistamalla arvo '{0}'." },
                    { "fenladex_sa_ci_found_more", "Löydettiin avainkonttitiedostoja, joita on mahdollisesti käytetty aiemmin:" },
                    { "fenladex_sa_ci_msg1", "Käytössä ovat seuraavat keskeiset säilytystiedostot:" },
                    { "fenladex_sa_ci_no_in_use", "Käytössä ei ole avainkonttitiedostoja." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA Crypto Provider -palvelu palautti virheen avainkonttitiedostoja haettaessa:" },
                    { "fenladex_sa_configuration", "Asetukset" },
                    { "fenladex_sa_contents", "Sisältö" },
                    { "fenladex_sa_copyright_par1", "(C) Tekijänoikeus 2004-{0} Draritix Software BV, Alankomaat. Kaikki oikeudet pidätetään." },
                    { "fenladex_sa_en_no_changes_par1", "Kohteeseen {0} ei tehty muutoksia." },
                    { "fenladex_sa_enable_par1", "Ota käyttöön {0}" },
                    { "fenladex_sa_enable", "Ota käyttöön" },
                    { "fenladex_sa_file_exit", "Poistu" },
                    { "fenladex_sa_file_menu", "Tiedosto" },
                    { "fenladex_sa_file_tools", "Työkalut" },
                    { "fenladex_sa_fld_rsa_files_par1", "Kansio, jossa on Draritix RSA -avaintiedostot: {0}" },
                    { "fenladex_sa_general", "Yleinen" },
                    { "fenladex_sa_help", "Apua" },
                    { "fenladex_sa_ikc_files", "Näytä Draritixn avainkonttitiedostot" },
                    { "fenladex_sa_inst_prov_par2", "Palveluntarjoaja #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Asennetut palveluntarjoajat" },
                    { "fenladex_sa_language_arabic", "Arabia" },
                    { "fenladex_sa_language_chinese", "Kiina" },
                    { "fenladex_sa_language_czech", "Tšekki" },
                    { "fenladex_sa_language_danish", "Tanska" },
                    { "fenladex_sa_language_dutch", "Hollanti" },
                    { "fenladex_sa_language_english", "Englanti" },
                    { "fenladex_sa_language_finnish", "Suomi" },
                    { "fenladex_sa_language_french", "Ranska" },
                    { "fenladex_sa_language_german", "Saksa" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italia" },
                    { "fenladex_sa_language_japanese", "Japani" },
                    { "fenladex_sa_language_korean", "Korea" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norja Bokmål" },
                    { "fenladex_sa_language_polish", "Puola" },
                    { "fenladex_sa_language_portuguese", "Portugali" },
                    { "fenladex_sa_language_russian", "Venäjä" },
                    { "fenladex_sa_language_spanish", "Espanja" },
                    { "fenladex_sa_language_swedish", "Ruotsi" },
                    { "fenladex_sa_language", "Kieli" },
                    { "fenladex_sa_languages_menu", "Kielet" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Tuotteella ei ole omia asetusvaihtoehtoja; analysoitava tai korjattava kohde valitaan sen ikkunassa." },
                    { "fenladex_sa_option_syntax", "Vaihtoehto voidaan kirjoittaa myös muodossa -name tai --name." },
                    { "fenladex_sa_product_forums", "Tuotefoorumit" },
                    { "fenladex_sa_release_notes", "Julkaisutiedot" },
                    { "fenladex_sa_reset", "Nollaa" },
                    { "fenladex_sa_rstkc1", "Haluatko varmasti nollata Draritix Keychain -salauksen?" },
                    { "fenladex_sa_rstkc2", "Tämä toimenpide tekee KAIKISTA Draritix Keychain -salatuista tiedoista virheellisiä." },
                    { "fenladex_sa_rstkc3", "Salasanoihin, salattuihin yhteysmerkkijonoihin, lisenssiavaimiin ja asetuksiin ei enää pääse käsiksi." },
                    { "fenladex_sa_rstkc4", "Kaikki Draritix-tuotteet, jotka tarvitsevat pääsyn näihin tietoihin, eivät enää toimi." },
                    { "fenladex_sa_rstkc5", "Oletko varma, että organisaatiosi voi nollata tai löytää alkuperäiset salasanat ja yhteysmerkkijonot toisesta lähteestä?" },
                    { "fenladex_sa_rstkc6", "Kaikkien salausasetusten määrittäminen alusta alkaen voi vaatia paljon työtä, eikä Draritixn tuki kata tätä." },
                    { "fenladex_sa_rstkc7", "Draritix Keychain -salaus on nollattu." },
                    { "fenladex_sa_rstkc8", "Salatut tiedot eivät ole enää käytettävissä." },
                    { "fenladex_sa_rstkc9_par1", "Draritix Keychain -tiedosto on siirretty kansioon '{0}', koska sen sisältöä ei voida enää purkaa." },
                    { "fenladex_sa_sales_email", "Myynnin sähköposti: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Myynnin puhelin: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Tiedoston nimi puuttuu." },
                    { "fenladex_sa_start_par1", "Aloita {0}" },
                    { "fenladex_sa_still_running_par1", "{0} on edelleen käynnissä." },
                    { "fenladex_sa_support_site_par1", "Tuki: {0}" },
                    { "fenladex_sa_use_tip_par2", "{0}:n käyttämiseksi: sulje {1} ja käynnistä se uudelleen." },
                    { "fenladex_sa_visit_url_par1", "Tukea saat osoitteesta {0}." },
                    { "fenladex_sa_website_par1", "Verkkosivusto: {0}" },
                }
            },
            {
                "fr", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "A propos" },
                    { "fenladex_sa_ai_activated_par2", "Le {0} module complémentaire {1} a été désactivé est réactivé." },
                    { "fenladex_sa_ai_crash_act_par2", "Le {0} module complémentaire {1} a été désactivé en raison de pannes présumés et a été réactivé." },
                    { "fenladex_sa_ai_disabled_par2", "Le module complémentaire Draritix '{0}' est désactivé sur ce poste de travail{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Réactivé en supprimant la valeur '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "I se peut que le module complémentaire Draritix '{0}' soit désactivé par l'utilisateur au prochain démarrage du produit Office sur ce poste de travail{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Au prochain démarrage de {0}, une question aurait été posée pour savoir s'il fallait désactiver {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "Cette question ne sera pas posée." },
                    { "fenladex_sa_ai_repaired_par1", "{0} ne se chargerait pas automatiquement, me se chargera maintenant au démarrage de l'application Office correspondante." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Si Microsoft .NET se démarre lentement, {0} ne sera plus exempté de chargement." },
                    { "fenladex_sa_an_anl", "Analyse ADO.Net" },
                    { "fenladex_sa_anl_completed_par2", "Analyse terminée à {0} UTC à l'aide de {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "L'inspection des propriétés par le fournisseur a échoué en raison d'une erreur générale." },
                    { "fenladex_sa_anl_failed", "Échec de l'inspection des propriétés par le fournisseur en raison d'une erreur lors du chargement de la configuration." },
                    { "fenladex_sa_anl_filename_par1", "Nom du fichier: {0}" },
                    { "fenladex_sa_anl_fixsize", "Taille fixée:" },
                    { "fenladex_sa_anl_gac_search_par1", "Recherche GAC de {0}" },
                    { "fenladex_sa_anl_general", "Général" },
                    { "fenladex_sa_anl_linenr_par1", "Numéro de ligne: {0}" },
                    { "fenladex_sa_anl_message_par1", "Message: {0}" },
                    { "fenladex_sa_anl_provprop", "Propriétés du fournisseur :" },
                    { "fenladex_sa_anl_readonly", "Lecture seule :" },
                    { "fenladex_sa_anl_searched_name_par1", "Nom recherché : {0}" },
                    { "fenladex_sa_anl_started_par2", "Analyse démarrée à {0} UTC à l'aide de {1}." },
                    { "fenladex_sa_anl_vvsd", "Visible dans Visual Studio Concepteurs :" },
                    { "fenladex_sa_avoid_prob_par1", "Eviter les problèmes en supprimant la valeur '{0}'." },
                    { "fenladex_sa_ci_found_more", "Des portes fichiers clés qui ont été utilisés dans le passé trouvés:" },
                    { "fenladex_sa_ci_msg1", "Les porte-fichiers clés suivant sont en cours d'utilisation :" },
                    { "fenladex_sa_ci_no_in_use", "Aucune porte-fichiers clé en cours d'utilisation." },
                    { "fenladex_sa_ci_rsa_error", "Le fournisseur de chiffrement RSA Draritix a renvoyé une erreur lors de la récupération des porte-fichiers clés :" },
                    { "fenladex_sa_configuration", "Configuration" },
                    { "fenladex_sa_contents", "Table de Matières" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, Les Pays-Bas.Tous Droits Réservés." },
                    { "fenladex_sa_en_no_changes_par1", "Aucune modification n'a été effectuée sur {0}." },
                    { "fenladex_sa_enable_par1", "Activer {0}" },
                    { "fenladex_sa_enable", "Activer" },
                    { "fenladex_sa_file_exit", "Quitter" },
                    { "fenladex_sa_file_menu", "Fichier" },
                    { "fenladex_sa_file_tools", "Outils" },
                    { "fenladex_sa_fld_rsa_files_par1", "Dossier contenant les fichiers Draritix RSA clés : {0}" },
                    { "fenladex_sa_general", "Général" },
                    { "fenladex_sa_help", "Aide" },
                    { "fenladex_sa_ikc_files", "Afficher les porte-fichiers clés d'Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Fournisseur #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Fournisseurs Installés" },
                    { "fenladex_sa_language_arabic", "Arabe" },
                    { "fenladex_sa_language_chinese", "Chinois" },
                    { "fenladex_sa_language_czech", "Tchèque" },
                    { "fenladex_sa_language_danish", "Danois" },
                    { "fenladex_sa_language_dutch", "Néerlandais" },
                    { "fenladex_sa_language_english", "Anglais" },
                    { "fenladex_sa_language_finnish", "Finnois" },
                    { "fenladex_sa_language_french", "Français" },
                    { "fenladex_sa_language_german", "Allemand" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italien" },
                    { "fenladex_sa_language_japanese", "Japonais" },
                    { "fenladex_sa_language_korean", "Coréen" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norvégien Bokmål" },
                    { "fenladex_sa_language_polish", "Polonais" },
                    { "fenladex_sa_language_portuguese", "Portugais" },
                    { "fenladex_sa_language_russian", "Russe" },
                    { "fenladex_sa_language_spanish", "Espagnol" },
                    { "fenladex_sa_language_swedish", "Suédois" },
                    { "fenladex_sa_language", "Langue" },
                    { "fenladex_sa_languages_menu", "Langues" },
                    { "fenladex_sa_machine_config_par1", "Configuration Machine : {0}" },
                    { "fenladex_sa_no_own_options", "Le produit ne propose aucune option propre ; c'est dans sa fenêtre que l'on choisit ce qu'il faut analyser ou réparer." },
                    { "fenladex_sa_option_syntax", "Une option peut également s'écrire sous la forme -name ou --name." },
                    { "fenladex_sa_product_forums", "Forums de Produits" },
                    { "fenladex_sa_release_notes", "Notes de Mise à Jour" },
                    { "fenladex_sa_reset", "Réinitialiser" },
                    { "fenladex_sa_rstkc1", "Êtes-vous sûr de vouloir réinitialiser le chiffrement Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Cette action rendra toutes les données chiffrées dans votre Draritix Keychain invalides." },
                    { "fenladex_sa_rstkc3", "Les mots de passe, les chaînes de connections, les clés de licence et les paramètres ne seront plus accessibles." },
                    { "fenladex_sa_rstkc4", "Tous les produits Draritix nécessitant l'accès à ces données ne seront plus exécutables." },
                    { "fenladex_sa_rstkc5", "Êtes-vous sûr que votre organisation peut retrouver ou récupérer les mots de passe et les chaînes de connections à partir d'une autre source?" },
                    { "fenladex_sa_rstkc6", "La configuration de tous les chiffrements à nouveau peut prendre tan d'effort et n'est pas prise en charge par le Support Draritix." },
                    { "fenladex_sa_rstkc7", "Le chiffrement Draritix Keychain a été bien réinitialisé." },
                    { "fenladex_sa_rstkc8", "Les données chiffrées ne sont plus accessibles." },
                    { "fenladex_sa_rstkc9_par1", "Le fichier Draritix Keychain a été déplacé vers '{0}' puisqu'il n'est plus possible de déchiffrer son contenu." },
                    { "fenladex_sa_sales_email", "Adresse électronique du service commercial : sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Téléphone du Service Commercial: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Nom du fichier manquant" },
                    { "fenladex_sa_start_par1", "Démarrer {0}" },
                    { "fenladex_sa_still_running_par1", "{0} est en cours d'exécution." },
                    { "fenladex_sa_support_site_par1", "Support: {0}" },
                    { "fenladex_sa_use_tip_par2", "Pour utiliser {0}: fermez {1} et redémarrez le." },
                    { "fenladex_sa_visit_url_par1", "Pour le support, visitez {0}." },
                    { "fenladex_sa_website_par1", "Site web : {0}" },
                }
            },
            {
                "hi", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "के बारे में" },
                    { "fenladex_sa_ai_activated_par2", "{0} ऐड-इन {1} अक्षम था और इसे फिर से सक्रिय कर दिया गया है।" },
                    { "fenladex_sa_ai_crash_act_par2", "{0} ऐड-इन {1} कथित क्रैश के कारण अक्षम कर दिया गया था और इसे फिर से सक्रिय कर दिया गया है।" },
                    { "fenladex_sa_ai_disabled_par2", "Draritix ऐड-इन '{0}' इस वर्कस्टेशन{1} पर अक्षम है।" },
                    { "fenladex_sa_ai_enabled_del_par1", "मूल्य '{0}' को हटाकर इसे फिर से सक्षम किया।" },
                    { "fenladex_sa_ai_may_disabled_next_par2", "उपयोगकर्ता इस वर्कस्टेशन{1} पर अगले Office उत्पाद के आरंभ होने पर Draritix ऐड-इन '{0}' को अक्षम कर सकता है।" },
                    { "fenladex_sa_ai_qtn_exp_par2", "{0} के अगले स्टार्ट पर यह सवाल पूछा गया होता कि क्या {1} को अक्षम किया जाए।" },
                    { "fenladex_sa_ai_qtn_not_asked", "यह प्रश्न नहीं पूछा जाएगा।" },
                    { "fenladex_sa_ai_repaired_par1", "{0} स्वचालित रूप से लोड नहीं होगा; अब यह संबंधित Office एप्लिकेशन के स्टार्टअप पर स्वचालित रूप से लोड होगा।" },
                    { "fenladex_sa_ai_slow_exempt_par1", "जब माइक्रोसॉफ्ट .NET धीमी गति से शुरू होता है, तो {0} लोड होने से अब छूट नहीं पाएगा।" },
                    { "fenladex_sa_an_anl", "एडीओ.नेट विश्लेषण" },
                    { "fenladex_sa_anl_completed_par2", "विश्लेषण {0} UTC पर {1} का उपयोग करके पूरा किया गया।" },
                    { "fenladex_sa_anl_fail_gen_error", "प्रोवाइडर द्वारा संपत्तियों का निरीक्षण एक सामान्य त्रुटि के साथ विफल हो गया।" },
                    { "fenladex_sa_anl_failed", "प्रोवाइडर द्वारा संपत्तियों का निरीक्षण कॉन्फ़िगरेशन लोड करते समय एक त्रुटि के कारण विफल हो गया।" },
                    { "fenladex_sa_anl_filename_par1", "फ़ाइल का नाम: {0}" },
                    { "fenladex_sa_anl_fixsize", "स्थिर आकार:" },
                    { "fenladex_sa_anl_gac_search_par1", "{0} की GAC खोज" },
                    { "fenladex_sa_anl_general", "सामान्य" },
                    { "fenladex_sa_anl_linenr_par1", "पंक्ति संख्या: {0}" },
                    { "fenladex_sa_anl_message_par1", "संदेश: {0}" },
                    { "fenladex_sa_anl_provprop", "प्रदाता गुण:" },
                    { "fenladex_sa_anl_readonly", "केवल-पठनीय:" },
                    { "fenladex_sa_anl_searched_name_par1", "खोजा गया नाम: {0}" },
                    { "fenladex_sa_anl_started_par2", "विश्लेषण {0} यूटीसी पर {1} का उपयोग करके शुरू हुआ।" },
                    { "fenladex_sa_anl_vvsd", "Visual Studio डिज़ाइनरों में दिखाई देता है:" },
                    { "fenladex_sa_avoid_prob_par1", "मूल्य '{0}' को हटाकर समस्याओं से बचना।" },
                    { "fenladex_sa_ci_found_more", "भूतपूर्व रूप से उपयोग की गई हो सकने वाली प्रमुख कंटेनर फ़ाइलें मिलीं:" },
                    { "fenladex_sa_ci_msg1", "निम्नलिखित प्रमुख कंटेनर फ़ाइलें उपयोग में हैं:" },
                    { "fenladex_sa_ci_no_in_use", "कोई प्रमुख कंटेनर फ़ाइलें उपयोग में नहीं हैं।" },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA क्रिप्टो प्रदाता ने कुंजी कंटेनर फ़ाइलों को प्राप्त करते समय एक त्रुटि लौटाई:" },
                    { "fenladex_sa_configuration", "विन्यास" },
                    { "fenladex_sa_contents", "सामग्री" },
                    { "fenladex_sa_copyright_par1", "(C) कॉपीराइट 2004-{0} इन्वेन्टिव सॉफ्टवेयर बीवी, नीदरलैंड। सर्वाधिकार सुरक्षित।" },
                    { "fenladex_sa_en_no_changes_par1", "{0} में कोई बदलाव नहीं किया गया।" },
                    { "fenladex_sa_enable_par1", "सक्षम करें {0}" },
                    { "fenladex_sa_enable", "सक्षम करें" },
                    { "fenladex_sa_file_exit", "निकास" },
                    { "fenladex_sa_file_menu", "फ़ाइल" },
                    { "fenladex_sa_file_tools", "उपकरण" },
                    { "fenladex_sa_fld_rsa_files_par1", "Draritix RSA कुंजी फ़ाइलों वाला फ़ोल्डर: {0}" },
                    { "fenladex_sa_general", "सामान्य" },
                    { "fenladex_sa_help", "मदद" },
                    { "fenladex_sa_ikc_files", "Draritix की मुख्य कंटेनर फ़ाइलें दिखाएँ" },
                    { "fenladex_sa_inst_prov_par2", "प्रदाता #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "स्थापित प्रदाता" },
                    { "fenladex_sa_language_arabic", "अरबी भाषा" },
                    { "fenladex_sa_language_chinese", "चीनी" },
                    { "fenladex_sa_language_czech", "चेक" },
                    { "fenladex_sa_language_danish", "डेनिश" },
                    { "fenladex_sa_language_dutch", "डच" },
                    { "fenladex_sa_language_english", "अंग्रेजी" },
                    { "fenladex_sa_language_finnish", "फ़िन जातीय" },
                    { "fenladex_sa_language_french", "फ्रांसीसी" },
                    { "fenladex_sa_language_german", "जर्मन" },
                    { "fenladex_sa_language_hindi", "हिन्दी" },
                    { "fenladex_sa_language_italian", "इतालवी" },
                    { "fenladex_sa_language_japanese", "जापानी" },
                    { "fenladex_sa_language_korean", "कोरियाई" },
                    { "fenladex_sa_language_norwegian_bokmal", "नॉर्वेजियन बोकमाल" },
                    { "fenladex_sa_language_polish", "पोलिश" },
                    { "fenladex_sa_language_portuguese", "पुर्तगाली" },
                    { "fenladex_sa_language_russian", "रूसी" },
                    { "fenladex_sa_language_spanish", "स्पेनिश" },
                    { "fenladex_sa_language_swedish", "स्वीडिश" },
                    { "fenladex_sa_language", "भाषा" },
                    { "fenladex_sa_languages_menu", "भाषाएँ" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "इस उत्पाद के अपने कोई विकल्प नहीं हैं; इसे विश्लेषण या मरम्मत के लिए क्या करना है, यह इसकी विंडो में चुना जाता है।" },
                    { "fenladex_sa_option_syntax", "एक विकल्प को -name या --name के रूप में भी लिखा जा सकता है।" },
                    { "fenladex_sa_product_forums", "उत्पाद मंच" },
                    { "fenladex_sa_release_notes", "रिलीज़ नोट्स" },
                    { "fenladex_sa_reset", "रीसेट करें" },
                    { "fenladex_sa_rstkc1", "क्या आप सुनिश्चित हैं कि आप Draritix Keychain एन्क्रिप्शन को रीसेट करना चाहते हैं?" },
                    { "fenladex_sa_rstkc2", "यह क्रिया आपके Draritix Keychain में मौजूद सभी एन्क्रिप्टेड डेटा को अमान्य कर देगी।" },
                    { "fenladex_sa_rstkc3", "पासवर्ड, एन्क्रिप्टेड कनेक्शन स्ट्रिंग्स, लाइसेंस कुंजी और सेटिंग्स अब सुलभ नहीं होंगी।" },
                    { "fenladex_sa_rstkc4", "इस डेटा तक पहुँच की आवश्यकता वाले सभी Draritix उत्पाद अब नहीं चलेंगे।" },
                    { "fenladex_sa_rstkc5", "क्या आपको यकीन है कि आपका संगठन मूल पासवर्ड और कनेक्शन स्ट्रिंग्स को रीसेट कर सकता है या किसी अन्य स्रोत से प्राप्त कर सकता है?" },
                    { "fenladex_sa_rstkc6", "शुरू से सभी एन्क्रिप्शन कॉन्फ़िगर करने में बहुत प्रयास लग सकता है और यह Draritix समर्थन के अंतर्गत नहीं आता।" },
                    { "fenladex_sa_rstkc7", "Draritix कीचेन एन्क्रिप्शन रीसेट कर दिया गया है।" },
                    { "fenladex_sa_rstkc8", "एन्क्रिप्ट किया गया डेटा अब सुलभ नहीं है।" },
                    { "fenladex_sa_rstkc9_par1", "Draritix Keychain फ़ाइल को '{0}' में स्थानांतरित कर दिया गया है क्योंकि इसकी सामग्री अब डिक्रिप्ट नहीं की जा सकती।" },
                    { "fenladex_sa_sales_email", "बिक्री ईमेल: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "बिक्री फ़ोन: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "फ़ाइल का नाम अनुपस्थित है।" },
                    { "fenladex_sa_start_par1", "शुरू करें {0}" },
                    { "fenladex_sa_still_running_par1", "{0} अभी भी चल रहा है।" },
                    { "fenladex_sa_support_site_par1", "समर्थन: {0}" },
                    { "fenladex_sa_use_tip_par2", "{0} का उपयोग करने के लिए: {1} को बंद करें और फिर से शुरू करें।" },
                    { "fenladex_sa_visit_url_par1", "सहायता के लिए {0} पर जाएँ।" },
                    { "fenladex_sa_website_par1", "वेबसाइट: {0}" },
                }
            },
            {
                "it", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Circa di" },
                    { "fenladex_sa_ai_activated_par2", "Il {0} componente aggiuntivo {1} è stato disabilitato ed è stato nuovamente attivato." },
                    { "fenladex_sa_ai_crash_act_par2", "Il {0} componente aggiuntivo {1} è stato disabilitato a causa di presunti arresti anomali ed è stato nuovamente attivato." },
                    { "fenladex_sa_ai_disabled_par2", "Il componente aggiuntivo Draritix '{0}' è disabilitato su questa workstation {1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "L'ho riattivato eliminando il valore '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Il componente aggiuntivo Draritix '{0}' può essere disabilitato dall'utente al successivo avvio del prodotto Office su questa workstation {1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Al prossimo inizio di {0} sarebbe stata posta una domanda se disabilitare {1} ." },
                    { "fenladex_sa_ai_qtn_not_asked", "Questa domanda non verrà posta." },
                    { "fenladex_sa_ai_repaired_par1", "{0} non si caricherebbe automaticamente; ora verrà caricato automaticamente all'avvio dell'applicazione Office correlata." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Quando Microsoft.NET si avvia lentamente, non {0} sarà più esonerato dal caricamento." },
                    { "fenladex_sa_an_anl", "Analisi ADO.net" },
                    { "fenladex_sa_anl_completed_par2", "Analisi completata {0} UTC utilizzando {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "L'ispezione delle proprietà da parte del fornitore non è riuscita con un errore generale." },
                    { "fenladex_sa_anl_failed", "L'ispezione delle proprietà da parte del provider non è riuscita con un errore durante il caricamento della configurazione." },
                    { "fenladex_sa_anl_filename_par1", "Nome del file: {0}" },
                    { "fenladex_sa_anl_fixsize", "Dimensione fissa:" },
                    { "fenladex_sa_anl_gac_search_par1", "Ricerca GAC di {0}" },
                    { "fenladex_sa_anl_general", "Generale" },
                    { "fenladex_sa_anl_linenr_par1", "Numero di riga: {0}" },
                    { "fenladex_sa_anl_message_par1", "Messaggio: {0}" },
                    { "fenladex_sa_anl_provprop", "Proprietà del fornitore:" },
                    { "fenladex_sa_anl_readonly", "Sola lettura:" },
                    { "fenladex_sa_anl_searched_name_par1", "Nome ricercato: {0}" },
                    { "fenladex_sa_anl_started_par2", "L'analisi è iniziata in {0} UTC utilizzando {1}." },
                    { "fenladex_sa_anl_vvsd", "Visibile nei designer di Visual Studio:" },
                    { "fenladex_sa_avoid_prob_par1", "Evita i problemi eliminando il valore '{0}'." },
                    { "fenladex_sa_ci_found_more", "Sono stati trovati file contenitore chiave che potrebbero essere stati utilizzati in passato:" },
                    { "fenladex_sa_ci_msg1", "Sono in uso i seguenti file contenitore chiavi:" },
                    { "fenladex_sa_ci_no_in_use", "Non sono in uso file contenitore chiavi." },
                    { "fenladex_sa_ci_rsa_error", "L'Draritix RSA Crypto Provider ha restituito un errore durante il recupero dei file contenitore chiave:" },
                    { "fenladex_sa_configuration", "Configurazione" },
                    { "fenladex_sa_contents", "Contenuti" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004- {0} Draritix Software BV, Paesi Bassi. Tutti i diritti riservati." },
                    { "fenladex_sa_en_no_changes_par1", "Non sono state apportate modifiche a {0}." },
                    { "fenladex_sa_enable_par1", "Abilitare {0}" },
                    { "fenladex_sa_enable", "Abilitare" },
                    { "fenladex_sa_file_exit", "Uscire" },
                    { "fenladex_sa_file_menu", "File" },
                    { "fenladex_sa_file_tools", "Utensili" },
                    { "fenladex_sa_fld_rsa_files_par1", "Cartella con file chiave RSA Draritix: {0}" },
                    { "fenladex_sa_general", "Generale" },
                    { "fenladex_sa_help", "Aiuto" },
                    { "fenladex_sa_ikc_files", "Mostra i file contenitore delle chiavi Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Fornitore #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Fornitori installati" },
                    { "fenladex_sa_language_arabic", "Arabo" },
                    { "fenladex_sa_language_chinese", "Cinese" },
                    { "fenladex_sa_language_czech", "Ceco" },
                    { "fenladex_sa_language_danish", "Danese" },
                    { "fenladex_sa_language_dutch", "Olandese" },
                    { "fenladex_sa_language_english", "Inglese" },
                    { "fenladex_sa_language_finnish", "Finlandese" },
                    { "fenladex_sa_language_french", "Francese" },
                    { "fenladex_sa_language_german", "Tedesco" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italiano" },
                    { "fenladex_sa_language_japanese", "Giapponese" },
                    { "fenladex_sa_language_korean", "Coreano" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norvegese Bokmål" },
                    { "fenladex_sa_language_polish", "Polacco" },
                    { "fenladex_sa_language_portuguese", "Portoghese" },
                    { "fenladex_sa_language_russian", "Russo" },
                    { "fenladex_sa_language_spanish", "Spagnolo" },
                    { "fenladex_sa_language_swedish", "Svedese" },
                    { "fenladex_sa_language", "Lingua" },
                    { "fenladex_sa_languages_menu", "Lingue" },
                    { "fenladex_sa_machine_config_par1", "Configurazione macchina: {0}" },
                    { "fenladex_sa_no_own_options", "Il prodotto non dispone di opzioni proprie; ciò che deve essere analizzato o riparato viene selezionato nella relativa finestra." },
                    { "fenladex_sa_option_syntax", "Un'opzione può essere scritta anche come -name o --name." },
                    { "fenladex_sa_product_forums", "Forum sui prodotti" },
                    { "fenladex_sa_release_notes", "Note di rilascio" },
                    { "fenladex_sa_reset", "Resettare" },
                    { "fenladex_sa_rstkc1", "Sei sicuro di voler reimpostare la crittografia Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Questa azione renderà non validi TUTTI i dati crittografati nel tuo Draritix Keychain." },
                    { "fenladex_sa_rstkc3", "Le password, le stringhe di connessione crittografate, le chiavi di licenza e le impostazioni non saranno più accessibili." },
                    { "fenladex_sa_rstkc4", "Tutti i prodotti Draritix che richiedono l'accesso a questi dati non funzioneranno più." },
                    { "fenladex_sa_rstkc5", "Sei sicuro che la tua organizzazione possa reimpostare o trovare le password e le stringhe di connessione originali da un'altra fonte?" },
                    { "fenladex_sa_rstkc6", "La configurazione di tutte le crittografie da zero può richiedere molto impegno e non è coperta dal supporto Draritix." },
                    { "fenladex_sa_rstkc7", "La crittografia Draritix Keychain è stata ripristinata." },
                    { "fenladex_sa_rstkc8", "I dati crittografati non sono più accessibili." },
                    { "fenladex_sa_rstkc9_par1", "Il file Draritix Keychain è stato spostato in '{0}' poiché il suo contenuto non può più essere decrittografato." },
                    { "fenladex_sa_sales_email", "Email di vendita: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Telefono di vendita: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Manca il nome del file." },
                    { "fenladex_sa_start_par1", "Inizio {0}" },
                    { "fenladex_sa_still_running_par1", "{0} è ancora in esecuzione." },
                    { "fenladex_sa_support_site_par1", "Supporto: {0}" },
                    { "fenladex_sa_use_tip_par2", "Per utilizzare {0}: chiudi {1} e lo avvia nuovamente." },
                    { "fenladex_sa_visit_url_par1", "Per assistenza, visita {0}." },
                    { "fenladex_sa_website_par1", "Sito Web: {0}" },
                }
            },
            {
                "ja", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "概要" },
                    { "fenladex_sa_ai_activated_par2", "{0} が無効になっていましたが、{1}は再度有効になりました。" },
                    { "fenladex_sa_ai_crash_act_par2", "{0}アドイン{1}はクラッシュの疑いで無効になり、再び有効化されました。" },
                    { "fenladex_sa_ai_disabled_par2", "Draritixアドイン「{0}」は、このワークステーションでは無効になっています{1}。" },
                    { "fenladex_sa_ai_enabled_del_par1", "{0}' を削除して、再度有効にしてください。" },
                    { "fenladex_sa_ai_may_disabled_next_par2", "このワークステーション{1}で次回 Office 製品を起動した時に、Draritix アドイン {0} '' がユーザーによって無効にされる可能性があります。" },
                    { "fenladex_sa_ai_qtn_exp_par2", "{0} のプログラム次回開始時に、{1} を無効にするかどうかが尋ねられる可能性がある。" },
                    { "fenladex_sa_ai_qtn_not_asked", "この質問はされない。" },
                    { "fenladex_sa_ai_repaired_par1", "{0}自動的に読み込まれませんでしたが、これに関連する Office アプリケーションの起動時に自動的に読み込まれます。" },
                    { "fenladex_sa_ai_slow_exempt_par1", "Microsoft .NETの起動が遅い場合、{0} の読み込みが免除されなくなります。" },
                    { "fenladex_sa_an_anl", "ADO.Net分析" },
                    { "fenladex_sa_anl_completed_par2", "UTC {1} を使用して{0}の分析を完了した。" },
                    { "fenladex_sa_anl_fail_gen_error", "プロバイダーによるプロパティーの検査が一般的なエラーにより失敗しました。" },
                    { "fenladex_sa_anl_failed", "構成のロード中にエラーが発生し、プロバイダーによるプロパティーの検査が失敗しました。" },
                    { "fenladex_sa_anl_filename_par1", "ファイル名：{0}" },
                    { "fenladex_sa_anl_fixsize", "固定サイズ：" },
                    { "fenladex_sa_anl_gac_search_par1", "{0}のGAC検索" },
                    { "fenladex_sa_anl_general", "全般" },
                    { "fenladex_sa_anl_linenr_par1", "行番号：{0}" },
                    { "fenladex_sa_anl_message_par1", "メッセージ：{0}" },
                    { "fenladex_sa_anl_provprop", "プロバイダーのプロパティー：" },
                    { "fenladex_sa_anl_readonly", "読み取り専用：" },
                    { "fenladex_sa_anl_searched_name_par1", "検索された名前：{0}" },
                    { "fenladex_sa_anl_started_par2", "分析は、{1}を使用してUTC{0}を開始しました。" },
                    { "fenladex_sa_anl_vvsd", "Visual Studioデザイナーに表示されます：" },
                    { "fenladex_sa_avoid_prob_par1", "「{0}」の値を削除することで問題を回避中。" },
                    { "fenladex_sa_ci_found_more", "過去に使用された可能性のある重要なコンテナファイルが見つかりました：" },
                    { "fenladex_sa_ci_msg1", "次のキーコンテナファイルが使用されています：" },
                    { "fenladex_sa_ci_no_in_use", "使用中のキー コンテナファイルはありません。" },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA暗号プロバイダーは、キーコンテナファイルを取得する際にエラーを返しました。" },
                    { "fenladex_sa_configuration", "構成" },
                    { "fenladex_sa_contents", "コンテンツ" },
                    { "fenladex_sa_copyright_par1", "(C)著作権2004-{0} Draritix Software BV、オランダ。すべての権利は留保されています。" },
                    { "fenladex_sa_en_no_changes_par1", "{0}に変更はありません。" },
                    { "fenladex_sa_enable_par1", "{0}を有効にする" },
                    { "fenladex_sa_enable", "有効にする" },
                    { "fenladex_sa_file_exit", "E&xit" },
                    { "fenladex_sa_file_menu", "&File" },
                    { "fenladex_sa_file_tools", "ツール" },
                    { "fenladex_sa_fld_rsa_files_par1", "Draritix RSAキーファイルが含まれるフォルダー：{0}" },
                    { "fenladex_sa_general", "全般" },
                    { "fenladex_sa_help", "ヘルプ" },
                    { "fenladex_sa_ikc_files", "Draritixキーコンテナファイルを表示する" },
                    { "fenladex_sa_inst_prov_par2", "{0}番目のプロバイダー：{1}" },
                    { "fenladex_sa_inst_providers", "インストールされているプロバイダー" },
                    { "fenladex_sa_language_arabic", "アラビア語" },
                    { "fenladex_sa_language_chinese", "中国語" },
                    { "fenladex_sa_language_czech", "チェコ語" },
                    { "fenladex_sa_language_danish", "デンマーク語" },
                    { "fenladex_sa_language_dutch", "オランダ語" },
                    { "fenladex_sa_language_english", "英語" },
                    { "fenladex_sa_language_finnish", "フィンランド語" },
                    { "fenladex_sa_language_french", "フランス語" },
                    { "fenladex_sa_language_german", "ドイツ語" },
                    { "fenladex_sa_language_hindi", "ヒンディー語" },
                    { "fenladex_sa_language_italian", "イタリア語" },
                    { "fenladex_sa_language_japanese", "日本語" },
                    { "fenladex_sa_language_korean", "韓国語" },
                    { "fenladex_sa_language_norwegian_bokmal", "ノルウェー語（ブークモール）" },
                    { "fenladex_sa_language_polish", "ポーランド語" },
                    { "fenladex_sa_language_portuguese", "ポルトガル語" },
                    { "fenladex_sa_language_russian", "ロシア語" },
                    { "fenladex_sa_language_spanish", "スペイン語" },
                    { "fenladex_sa_language_swedish", "スウェーデン語" },
                    { "fenladex_sa_language", "言語" },
                    { "fenladex_sa_languages_menu", "言語" },
                    { "fenladex_sa_machine_config_par1", "Machine.config：{0}" },
                    { "fenladex_sa_no_own_options", "この製品自体にはオプション機能はなく、分析または修復の対象となるものは、そのウィンドウ内で選択します。" },
                    { "fenladex_sa_option_syntax", "オプションは、-name または --name の形式で記述することもできます。" },
                    { "fenladex_sa_product_forums", "製品フォーラム" },
                    { "fenladex_sa_release_notes", "リリースノート" },
                    { "fenladex_sa_reset", "リセット" },
                    { "fenladex_sa_rstkc1", "Draritix Keychainの暗号化をリセットしてもよろしいですか。" },
                    { "fenladex_sa_rstkc2", "このアクションにより、Draritix Keychain内のすべての暗号化されたデータが無効になります。" },
                    { "fenladex_sa_rstkc3", "パスワード、暗号化された接続文字列、ライセンスキー、および設定にはアクセスできなくなります。" },
                    { "fenladex_sa_rstkc4", "このデータにアクセスする必要のあるすべてのDraritix製品は動作しなくなります。" },
                    { "fenladex_sa_rstkc5", "あなたの組織が元のパスワードと接続文字列をリセットしたり、別のソースから見つけたりできてもよろしいですか。" },
                    { "fenladex_sa_rstkc6", "すべての暗号化をゼロから設定するには多大な労力がかかる場合があり、Draritixのサポートの対象外です。" },
                    { "fenladex_sa_rstkc7", "Draritix Keychainの暗号化がリセットされました。" },
                    { "fenladex_sa_rstkc8", "暗号化されたデータにはアクセスできなくなりました。" },
                    { "fenladex_sa_rstkc9_par1", "Draritix Keychainファイルは、内容が復号化できなくなったため、「{0}」に移動されました。" },
                    { "fenladex_sa_sales_email", "営業メール：sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "営業電話：+00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "ファイル名がありません。" },
                    { "fenladex_sa_start_par1", "{0}を開始する" },
                    { "fenladex_sa_still_running_par1", "{0}はまだ実行中です。" },
                    { "fenladex_sa_support_site_par1", "サポート：{0}" },
                    { "fenladex_sa_use_tip_par2", "{0}の使用方法：{1}を閉じてから再起動してください。" },
                    { "fenladex_sa_visit_url_par1", "サポートについては、{0}にアクセスしてください。" },
                    { "fenladex_sa_website_par1", "ウェブサイト：{0}" },
                }
            },
            {
                "ko", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "정보" },
                    { "fenladex_sa_ai_activated_par2", "{0} 애드인 {1}이 비활성화되었다가 다시 활성화되었습니다." },
                    { "fenladex_sa_ai_crash_act_par2", "{0} 애드인 {1}은 충돌 문제가 제기되어 비활성화되었으나, 다시 활성화되었습니다." },
                    { "fenladex_sa_ai_disabled_par2", "이 워크스테이션{1}에서 Draritix 애드인 '{0}'이 비활성화되어 있습니다." },
                    { "fenladex_sa_ai_enabled_del_par1", "'{0}' 값을 삭제하여 다시 활성화했습니다." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "이 워크스테이션{1}에서 Office 제품을 다음에 시작할 때, 사용자가 Draritix 애드인 '{0}'을 비활성화할 수 있습니다." },
                    { "fenladex_sa_ai_qtn_exp_par2", "{0}을 다음에 시작할 때 {1}을 비활성화할지 여부에 대한 질문이 표시되었을 것입니다." },
                    { "fenladex_sa_ai_qtn_not_asked", "이 질문은 출제되지 않을 것입니다." },
                    { "fenladex_sa_ai_repaired_par1", "{0}은 자동으로 로드되지 않았으나, 이제 관련 Office 응용 프로그램이 시작될 때 자동으로 로드됩니다." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Microsoft .NET이 느리게 시작될 때, {0}은 더 이상 로딩 대상에서 제외되지 않습니다." },
                    { "fenladex_sa_an_anl", "ADO.Net 분석" },
                    { "fenladex_sa_anl_completed_par2", "{1}을 사용하여 UTC 기준 {0}에 분석을 완료했습니다." },
                    { "fenladex_sa_anl_fail_gen_error", "프로바이더의 부동산 검사 과정에서 일반 오류가 발생하여 실패했습니다." },
                    { "fenladex_sa_anl_failed", "프로바이더의 부동산 검사 과정에서 구성 정보를 불러오는 도중 오류가 발생하여 실패했습니다." },
                    { "fenladex_sa_anl_filename_par1", "파일 이름: {0}" },
                    { "fenladex_sa_anl_fixsize", "고정 크기:" },
                    { "fenladex_sa_anl_gac_search_par1", "{0}에 대한 GAC 검색" },
                    { "fenladex_sa_anl_general", "일반 설정" },
                    { "fenladex_sa_anl_linenr_par1", "줄 번호: {0}" },
                    { "fenladex_sa_anl_message_par1", "메시지: {0}" },
                    { "fenladex_sa_anl_provprop", "공급자 속성:" },
                    { "fenladex_sa_anl_readonly", "읽기 전용:" },
                    { "fenladex_sa_anl_searched_name_par1", "검색한 이름: {0}" },
                    { "fenladex_sa_anl_started_par2", "{1}을 사용하여 UTC 기준 {0}에 분석이 시작되었습니다." },
                    { "fenladex_sa_anl_vvsd", "Visual Studio 디자이너에서 볼 수 있는 항목:" },
                    { "fenladex_sa_avoid_prob_par1", "'{0}' 값을 삭제하여 문제를 방지합니다." },
                    { "fenladex_sa_ci_found_more", "과거에 사용되었을 가능성이 있는 주요 컨테이너 파일을 발견했습니다:" },
                    { "fenladex_sa_ci_msg1", "다음과 같은 주요 컨테이너 파일이 사용되고 있습니다:" },
                    { "fenladex_sa_ci_no_in_use", "사용 중인 키 컨테이너 파일이 없습니다." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA 암호화 공급자는 키 컨테이너 파일을 가져오는 과정에서 오류를 반환했습니다:" },
                    { "fenladex_sa_configuration", "구성" },
                    { "fenladex_sa_contents", "목차" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, 네덜란드. 모든 권리 보유." },
                    { "fenladex_sa_en_no_changes_par1", "{0}에는 변경 사항이 없습니다." },
                    { "fenladex_sa_enable_par1", "{0} 활성화" },
                    { "fenladex_sa_enable", "활성화" },
                    { "fenladex_sa_file_exit", "종료" },
                    { "fenladex_sa_file_menu", "파일" },
                    { "fenladex_sa_file_tools", "도구" },
                    { "fenladex_sa_fld_rsa_files_par1", "Draritix RSA 키 파일이 들어 있는 폴더: {0}" },
                    { "fenladex_sa_general", "일반 설정" },
                    { "fenladex_sa_help", "도움말" },
                    { "fenladex_sa_ikc_files", "Draritix 키 컨테이너 파일 표시" },
                    { "fenladex_sa_inst_prov_par2", "제공자 #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "설치된 제공자" },
                    { "fenladex_sa_language_arabic", "아랍어" },
                    { "fenladex_sa_language_chinese", "중국어" },
                    { "fenladex_sa_language_czech", "체코어" },
                    { "fenladex_sa_language_danish", "덴마크어" },
                    { "fenladex_sa_language_dutch", "네덜란드어" },
                    { "fenladex_sa_language_english", "영어" },
                    { "fenladex_sa_language_finnish", "핀란드어" },
                    { "fenladex_sa_language_french", "프랑스어" },
                    { "fenladex_sa_language_german", "독일어" },
                    { "fenladex_sa_language_hindi", "힌디어" },
                    { "fenladex_sa_language_italian", "이탈리아어" },
                    { "fenladex_sa_language_japanese", "일본어" },
                    { "fenladex_sa_language_korean", "한국어" },
                    { "fenladex_sa_language_norwegian_bokmal", "노르웨이 복말어" },
                    { "fenladex_sa_language_polish", "폴란드어" },
                    { "fenladex_sa_language_portuguese", "포르투갈어" },
                    { "fenladex_sa_language_russian", "러시아어" },
                    { "fenladex_sa_language_spanish", "스페인어" },
                    { "fenladex_sa_language_swedish", "스웨덴어" },
                    { "fenladex_sa_language", "언어" },
                    { "fenladex_sa_languages_menu", "언어" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "이 제품 자체에는 별도의 옵션이 없으며, 분석하거나 복구할 대상을 해당 창에서 선택합니다." },
                    { "fenladex_sa_option_syntax", "옵션은 -name 또는 --name 형태로도 표기할 수 있습니다." },
                    { "fenladex_sa_product_forums", "제품 포럼" },
                    { "fenladex_sa_release_notes", "릴리즈 노트" },
                    { "fenladex_sa_reset", "초기화" },
                    { "fenladex_sa_rstkc1", "Draritix Keychain 암호화를 초기화하시겠습니까?" },
                    { "fenladex_sa_rstkc2", "이 작업을 수행하면 Draritix Keychain에 저장된 모든 암호화된 데이터가 무효화됩니다." },
                    { "fenladex_sa_rstkc3", "비밀번호, 암호화된 연결 문자열, 라이선스 키 및 설정에 더 이상 접근할 수 없게 됩니다." },
                    { "fenladex_sa_rstkc4", "이 데이터에 대한 접근 권한이 필요한 모든 Draritix 제품은 더 이상 실행되지 않습니다." },
                    { "fenladex_sa_rstkc5", "귀사에서 원래의 비밀번호와 연결 문자열을 재설정하거나 다른 출처에서 찾아낼 수 있다는 것이 확실합니까?" },
                    { "fenladex_sa_rstkc6", "모든 암호화 설정을 처음부터 직접 구성하는 데는 상당한 노력이 소요될 수 있으며, 이는 Draritix 지원 대상에 포함되지 않습니다." },
                    { "fenladex_sa_rstkc7", "Draritix Keychain 암호화가 재설정되었습니다." },
                    { "fenladex_sa_rstkc8", "암호화된 데이터에는 더 이상 접근할 수 없습니다." },
                    { "fenladex_sa_rstkc9_par1", "Draritix Keychain 파일의 내용은 더 이상 복호화할 수 없게 되었으므로, 해당 파일이 '{0}'으로 이동되었습니다." },
                    { "fenladex_sa_sales_email", "영업 담당 이메일: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "영업 전화: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "파일 이름이 없습니다." },
                    { "fenladex_sa_start_par1", "{0} 시작" },
                    { "fenladex_sa_still_running_par1", "{0}은 여전히 실행 중입니다." },
                    { "fenladex_sa_support_site_par1", "지원: {0}" },
                    { "fenladex_sa_use_tip_par2", "{0}을 사용하려면: {1}을 닫은 다음 다시 실행하십시오." },
                    { "fenladex_sa_visit_url_par1", "지원이 필요하시면 {0}을 방문해 주세요." },
                    { "fenladex_sa_website_par1", "웹사이트: {0}" },
                }
            },
            {
                "nb", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Om" },
                    { "fenladex_sa_ai_activated_par2", "Tilleggsmodulen {0} {1} var deaktivert og er nå aktivert igjen." },
                    { "fenladex_sa_ai_crash_act_par2", "Tilleggsmodulen {0} {1} ble deaktivert på grunn av påståtte krasj, men er nå aktivert igjen." },
                    { "fenladex_sa_ai_disabled_par2", "Draritix-tillegget «{0}» er deaktivert på denne arbeidsstasjonen{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Aktiverte den igjen ved å slette verdien «{0}»." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Draritix-tillegget «{0}» kan deaktiveres av brukeren ved neste oppstart av Office-produktet på denne arbeidsstasjonen{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Ved neste oppstart av {0} ville det blitt spurt om man ønsket å deaktivere {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "Dette spørsmålet vil ikke bli stilt." },
                    { "fenladex_sa_ai_repaired_par1", "{0} lastes ikke inn automatisk; det vil nå lastes inn automatisk når det tilhørende Office-programmet startes." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Når Microsoft .NET starter opp sakte, vil {0} ikke lenger bli unntatt fra innlasting." },
                    { "fenladex_sa_an_anl", "ADO.Net-analyse" },
                    { "fenladex_sa_anl_completed_par2", "Analysen ble fullført kl. {0} UTC ved hjelp av {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Leverandørens inspeksjon av eiendommene mislyktes på grunn av en generell feil." },
                    { "fenladex_sa_anl_failed", "Leverandørens inspeksjon av eiendommene mislyktes på grunn av en feil under innlasting av konfigurasjonen." },
                    { "fenladex_sa_anl_filename_par1", "Filnavn: {0}" },
                    { "fenladex_sa_anl_fixsize", "Fast størrelse:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC-søk etter {0}" },
                    { "fenladex_sa_anl_general", "Generelt" },
                    { "fenladex_sa_anl_linenr_par1", "Linjenummer: {0}" },
                    { "fenladex_sa_anl_message_par1", "Melding: {0}" },
                    { "fenladex_sa_anl_provprop", "Egenskaper for leverandører:" },
                    { "fenladex_sa_anl_readonly", "Skrivebeskyttet:" },
                    { "fenladex_sa_anl_searched_name_par1", "Søkt navn: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analysen startet kl. {0} UTC ved hjelp av {1}." },
                    { "fenladex_sa_anl_vvsd", "Synlig i Visual Studio-designere:" },
                    { "fenladex_sa_avoid_prob_par1", "Unngå problemer ved å slette verdien «{0}»." },
                    { "fenladex_sa_ci_found_more", "Fant viktige containerfiler som kan ha vært brukt tidligere:" },
                    { "fenladex_sa_ci_msg1", "Følgende viktige containerfiler er i bruk:" },
                    { "fenladex_sa_ci_no_in_use", "Det er ingen nøkkelbeholderfiler i bruk." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA Crypto Provider ga en feilmelding ved henting av nøkkelbeholderfilene:" },
                    { "fenladex_sa_configuration", "Konfigurasjon" },
                    { "fenladex_sa_contents", "Innhold" },
                    { "fenladex_sa_copyright_par1", "(C) Opphavsrett 2004–{0} Draritix Software BV, Nederland. Alle rettigheter forbeholdt." },
                    { "fenladex_sa_en_no_changes_par1", "Det ble ikke gjort noen endringer i {0}." },
                    { "fenladex_sa_enable_par1", "Aktiver {0}" },
                    { "fenladex_sa_enable", "Aktiver" },
                    { "fenladex_sa_file_exit", "Avslutt" },
                    { "fenladex_sa_file_menu", "Fil" },
                    { "fenladex_sa_file_tools", "Verktøy" },
                    { "fenladex_sa_fld_rsa_files_par1", "Mappe med Draritix RSA-nøkkelfiler: {0}" },
                    { "fenladex_sa_general", "Generelt" },
                    { "fenladex_sa_help", "Hjelp" },
                    { "fenladex_sa_ikc_files", "Vis Draritix-nøkkelbeholderfiler" },
                    { "fenladex_sa_inst_prov_par2", "Leverandør #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Installerte leverandører" },
                    { "fenladex_sa_language_arabic", "Arabisk" },
                    { "fenladex_sa_language_chinese", "Kinesisk" },
                    { "fenladex_sa_language_czech", "Tsjekkisk" },
                    { "fenladex_sa_language_danish", "Dansk" },
                    { "fenladex_sa_language_dutch", "Nederlandsk" },
                    { "fenladex_sa_language_english", "Engelsk" },
                    { "fenladex_sa_language_finnish", "Finsk" },
                    { "fenladex_sa_language_french", "Fransk" },
                    { "fenladex_sa_language_german", "Tysk" },
                    { "fenladex_sa_language_hindi", "Hinduistisk" },
                    { "fenladex_sa_language_italian", "Italiensk" },
                    { "fenladex_sa_language_japanese", "Japansk" },
                    { "fenladex_sa_language_korean", "Koreansk" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norsk bokmål" },
                    { "fenladex_sa_language_polish", "Polsk" },
                    { "fenladex_sa_language_portuguese", "Portugisisk" },
                    { "fenladex_sa_language_russian", "Russisk" },
                    { "fenladex_sa_language_spanish", "Spansk" },
                    { "fenladex_sa_language_swedish", "Svensk" },
                    { "fenladex_sa_language", "Språk" },
                    { "fenladex_sa_languages_menu", "Språk" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Produktet har ingen egne alternativer; hva som skal analyseres eller repareres, velges i vinduet." },
                    { "fenladex_sa_option_syntax", "Et alternativ kan også skrives som -name eller --name." },
                    { "fenladex_sa_product_forums", "Produktforum" },
                    { "fenladex_sa_release_notes", "Utgivelsesmerknader" },
                    { "fenladex_sa_reset", "Tilbakestill" },
                    { "fenladex_sa_rstkc1", "Er du sikker på at du vil tilbakestille krypteringen av Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Denne handlingen vil gjøre ALLE krypterte data i Draritix Keychain ugyldige." },
                    { "fenladex_sa_rstkc3", "Passord, krypterte tilkoblingsstrenger, Lisensnøkler og innstillinger vil ikke lenger være tilgjengelige." },
                    { "fenladex_sa_rstkc4", "Alle Draritix-produkter som trenger tilgang til disse dataene, vil ikke lenger fungere." },
                    { "fenladex_sa_rstkc5", "Er du sikker på at organisasjonen din kan tilbakestille eller finne de opprinnelige passordene og tilkoblingsstrengene fra en annen kilde?" },
                    { "fenladex_sa_rstkc6", "Å konfigurere all kryptering fra bunnen av kan kreve mye arbeid og dekkes ikke av Draritixs support." },
                    { "fenladex_sa_rstkc7", "Krypteringen på Draritix Keychain-nøkkelringen er tilbakestilt." },
                    { "fenladex_sa_rstkc8", "Krypterte data er ikke lenger tilgjengelige." },
                    { "fenladex_sa_rstkc9_par1", "Draritix Keychain-filen er flyttet til «{0}», siden innholdet ikke lenger kan dekrypteres." },
                    { "fenladex_sa_sales_email", "E-postadresse for salg: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Salgstelefon: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Filnavnet mangler." },
                    { "fenladex_sa_start_par1", "Start {0}" },
                    { "fenladex_sa_still_running_par1", "{0} er fortsatt i gang." },
                    { "fenladex_sa_support_site_par1", "Støtte: {0}" },
                    { "fenladex_sa_use_tip_par2", "For å bruke {0}: lukk {1} og start det på nytt." },
                    { "fenladex_sa_visit_url_par1", "For brukerstøtte, gå til {0}." },
                    { "fenladex_sa_website_par1", "Nettside: {0}" },
                }
            },
            {
                "nl", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Over" },
                    { "fenladex_sa_ai_activated_par2", "De {0}-invoegtoepassing {1} is uitgeschakeld en opnieuw geactiveerd." },
                    { "fenladex_sa_ai_crash_act_par2", "De {0}-invoegtoepassing {1} is uitgeschakeld vanwege vermeende crashes en is opnieuw geactiveerd." },
                    { "fenladex_sa_ai_disabled_par2", "De Draritix add-in '{0}' is uitgeschakeld op dit werkstation{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Opnieuw ingeschakeld door de waarde '{0}' te verwijderen." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "De Draritix add-in '{0}' kan door de gebruiker worden uitgeschakeld bij het volgende opstarten van het Office-product op dit werkstation{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Bij de volgende start van {0} zou de vraag gesteld zijn of {1} uitgeschakeld moet worden." },
                    { "fenladex_sa_ai_qtn_not_asked", "Deze vraag zal niet worden gesteld." },
                    { "fenladex_sa_ai_repaired_par1", "{0} zou niet automatisch laden; het wordt nu automatisch geladen bij het opstarten van de gerelateerde Office-toepassing." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Wanneer Microsoft .NET traag opstart, zal {0} niet langer worden uitgesloten van opstarten." },
                    { "fenladex_sa_an_anl", "ADO.Net-analyse" },
                    { "fenladex_sa_anl_completed_par2", "Analyse voltooid om {0} UTC met {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Inspectie van de provider van eigenschappen is mislukt vanwege een algemene fout." },
                    { "fenladex_sa_anl_failed", "Inspectie door de provider van eigenschappen is mislukt vanwege een fout tijdens het laden van de configuratie." },
                    { "fenladex_sa_anl_filename_par1", "Bestandsnaam: {0}" },
                    { "fenladex_sa_anl_fixsize", "Vaste grootte:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC Zoeken naar {0}" },
                    { "fenladex_sa_anl_general", "Algemeen" },
                    { "fenladex_sa_anl_linenr_par1", "Regelnummer: {0}" },
                    { "fenladex_sa_anl_message_par1", "Bericht: {0}" },
                    { "fenladex_sa_anl_provprop", "Providereigenschappen:" },
                    { "fenladex_sa_anl_readonly", "Alleen-lezen:" },
                    { "fenladex_sa_anl_searched_name_par1", "Gezochte naam: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analyse start om {0} UTC met {1}." },
                    { "fenladex_sa_anl_vvsd", "Zichtbaar in Visual Studio-designers:" },
                    { "fenladex_sa_avoid_prob_par1", "Problemen vermijden door de waarde '{0}' te verwijderen." },
                    { "fenladex_sa_ci_found_more", "Sleutelcontainerbestanden gevonden die mogelijk in het verleden zijn gebruikt:" },
                    { "fenladex_sa_ci_msg1", "De volgende sleutelcontainerbestanden zijn in gebruik:" },
                    { "fenladex_sa_ci_no_in_use", "Er zijn geen sleutelcontainerbestanden in gebruik." },
                    { "fenladex_sa_ci_rsa_error", "De Draritix-RSA Cryptoprovider retourneerde een fout bij het ophalen van de sleutelcontainerbestanden:" },
                    { "fenladex_sa_configuration", "Configuratie" },
                    { "fenladex_sa_contents", "Inhoud" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, Nederland. Alle rechten voorbehouden." },
                    { "fenladex_sa_en_no_changes_par1", "Er zijn geen wijzigingen aangebracht in {0}." },
                    { "fenladex_sa_enable_par1", "{0} inschakelen" },
                    { "fenladex_sa_enable", "Inschakelen" },
                    { "fenladex_sa_file_exit", "Afsluiten" },
                    { "fenladex_sa_file_menu", "Bestand" },
                    { "fenladex_sa_file_tools", "Hulpmiddelen" },
                    { "fenladex_sa_fld_rsa_files_par1", "Map met Draritix RSA-sleutelbestanden: {0}" },
                    { "fenladex_sa_general", "Algemeen" },
                    { "fenladex_sa_help", "Hulp" },
                    { "fenladex_sa_ikc_files", "Toon Draritix-sleutelcontainerbestanden" },
                    { "fenladex_sa_inst_prov_par2", "Provider #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Geïnstalleerde Providers" },
                    { "fenladex_sa_language_arabic", "Arabisch" },
                    { "fenladex_sa_language_chinese", "Chinees" },
                    { "fenladex_sa_language_czech", "Tsjechisch" },
                    { "fenladex_sa_language_danish", "Deens" },
                    { "fenladex_sa_language_dutch", "Nederlands" },
                    { "fenladex_sa_language_english", "Engels" },
                    { "fenladex_sa_language_finnish", "Fins" },
                    { "fenladex_sa_language_french", "Frans" },
                    { "fenladex_sa_language_german", "Duits" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italiaans" },
                    { "fenladex_sa_language_japanese", "Japans" },
                    { "fenladex_sa_language_korean", "Koreaans" },
                    { "fenladex_sa_language_norwegian_bokmal", "Noors Bokmål" },
                    { "fenladex_sa_language_polish", "Pools" },
                    { "fenladex_sa_language_portuguese", "Portugees" },
                    { "fenladex_sa_language_russian", "Russisch" },
                    { "fenladex_sa_language_spanish", "Spaans" },
                    { "fenladex_sa_language_swedish", "Zweeds" },
                    { "fenladex_sa_language", "Taal" },
                    { "fenladex_sa_languages_menu", "Talen" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Het product heeft zelf geen opties; wat er moet worden geanalyseerd of gerepareerd wordt in het venster geselecteerd." },
                    { "fenladex_sa_option_syntax", "Een optie kan ook worden geschreven als -name of --name." },
                    { "fenladex_sa_product_forums", "Productforums" },
                    { "fenladex_sa_release_notes", "Versie-informatie" },
                    { "fenladex_sa_reset", "Opnieuw instellen" },
                    { "fenladex_sa_rstkc1", "Weet u zeker dat u de Draritix Keychain encryptie opnieuw wilt instellen?" },
                    { "fenladex_sa_rstkc2", "Deze actie maakt ALLE versleutelde gegevens in uw Draritix Keychain ongeldig." },
                    { "fenladex_sa_rstkc3", "Wachtwoorden, versleutelde verbindingsreeksen, licentiesleutels en instellingen zullen niet langer toegankelijk zijn." },
                    { "fenladex_sa_rstkc4", "Alle Draritix producten zullen niet langer werken als ze toegang tot deze gegevens nodig hebben." },
                    { "fenladex_sa_rstkc5", "Weet u zeker dat uw organisatie de oorspronkelijke wachtwoorden en verbindingsreeksen opnieuw kan instellen of terugvinden in een andere bron?" },
                    { "fenladex_sa_rstkc6", "Het opnieuw configureren van alle versleutelingen kan veel moeite kosten en wordt niet gedekt door de ondersteuning van Draritix." },
                    { "fenladex_sa_rstkc7", "De Draritix Keychain-versleuteling is opnieuw ingesteld." },
                    { "fenladex_sa_rstkc8", "Versleutelde gegevens zijn niet langer toegankelijk." },
                    { "fenladex_sa_rstkc9_par1", "Het Draritix Keychain-bestand is verplaatst naar '{0}' omdat de inhoud niet langer kan worden gedecodeerd." },
                    { "fenladex_sa_sales_email", "Verkoop e-mail: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Verkooptelefoon: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Bestandsnaam ontbreekt." },
                    { "fenladex_sa_start_par1", "Start {0}" },
                    { "fenladex_sa_still_running_par1", "{0} wordt nog steeds uitgevoerd." },
                    { "fenladex_sa_support_site_par1", "Ondersteuning: {0}" },
                    { "fenladex_sa_use_tip_par2", "Om {0} te gebruiken: sluit {1} en start het opnieuw." },
                    { "fenladex_sa_visit_url_par1", "Ga voor ondersteuning naar {0}." },
                    { "fenladex_sa_website_par1", "Website: {0}" },
                }
            },
            {
                "pl", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "O" },
                    { "fenladex_sa_ai_activated_par2", "{0} dodatek {1} został wyłączony i ponownie aktywowany." },
                    { "fenladex_sa_ai_crash_act_par2", "{0} dodatek {1} został wyłączony z powodu rzekomych awarii i został ponownie aktywowany." },
                    { "fenladex_sa_ai_disabled_par2", "Dodatek Draritix '{0}' jest wyłączony na tej stacji roboczej{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Włączono go ponownie, usuwając wartość „{0}”." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Dodatek Draritix '{0}' może zostać wyłączony przez użytkownika przy następnym uruchomieniu produktu Office na tej stacji roboczej{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "Przy następnym uruchomieniu {0} pojawi się pytanie, czy wyłączyć {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "To pytanie nie zostanie zadane." },
                    { "fenladex_sa_ai_repaired_par1", "{0} nie ładował się automatycznie; teraz będzie ładował się automatycznie podczas uruchamiania powiązanej aplikacji pakietu Office." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Gdy Microsoft .NET uruchamia się powoli, {0} nie będzie już zwolniony z ładowania." },
                    { "fenladex_sa_an_anl", "Analiza ADO.Net" },
                    { "fenladex_sa_anl_completed_par2", "Analiza zakończona {0} UTC za pomocą {1} ." },
                    { "fenladex_sa_anl_fail_gen_error", "Kontrola właściwości dostawcy nie powiodła się z ogólnym błędem." },
                    { "fenladex_sa_anl_failed", "Kontrola właściwości dostawcy nie powiodła się z powodu błędu podczas ładowania konfiguracji." },
                    { "fenladex_sa_anl_filename_par1", "Nazwa pliku: {0}" },
                    { "fenladex_sa_anl_fixsize", "Stały rozmiar:" },
                    { "fenladex_sa_anl_gac_search_par1", "Wyszukiwanie GAC {0}" },
                    { "fenladex_sa_anl_general", "Ogólny" },
                    { "fenladex_sa_anl_linenr_par1", "Numer linii: {0}" },
                    { "fenladex_sa_anl_message_par1", "Wiadomość: {0}" },
                    { "fenladex_sa_anl_provprop", "Właściwości dostawcy:" },
                    { "fenladex_sa_anl_readonly", "Tylko do odczytu:" },
                    { "fenladex_sa_anl_searched_name_par1", "Szukana nazwa: {0}" },
                    { "fenladex_sa_anl_started_par2", "Rozpoczęto analizę {0} UTC za pomocą {1} ." },
                    { "fenladex_sa_anl_vvsd", "Widoczne w projektantach Visual Studio:" },
                    { "fenladex_sa_avoid_prob_par1", "Unikanie problemów poprzez usunięcie wartości „{0}”." },
                    { "fenladex_sa_ci_found_more", "Znaleziono kluczowe pliki kontenerów, które mogły być używane w przeszłości:" },
                    { "fenladex_sa_ci_msg1", "Używane są następujące kluczowe pliki kontenerów:" },
                    { "fenladex_sa_ci_no_in_use", "Nie są używane żadne kluczowe pliki kontenera." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA Crypto Provider zwrócił błąd podczas pobierania kluczowych plików kontenera:" },
                    { "fenladex_sa_configuration", "Konfiguracja" },
                    { "fenladex_sa_contents", "Zawartość" },
                    { "fenladex_sa_copyright_par1", "(C) Prawa autorskie 2004- {0} Draritix Software BV, Holandia. Wszelkie prawa zastrzeżone." },
                    { "fenladex_sa_en_no_changes_par1", "Nie wprowadzono żadnych zmian w {0}." },
                    { "fenladex_sa_enable_par1", "Włącz {0}" },
                    { "fenladex_sa_enable", "Włącz" },
                    { "fenladex_sa_file_exit", "Wyjście" },
                    { "fenladex_sa_file_menu", "Plik" },
                    { "fenladex_sa_file_tools", "Narzędzia" },
                    { "fenladex_sa_fld_rsa_files_par1", "Folder z kluczowymi plikami Draritix RSA: {0}" },
                    { "fenladex_sa_general", "Ogólny" },
                    { "fenladex_sa_help", "Pomoc" },
                    { "fenladex_sa_ikc_files", "Pokaż pliki kluczowych kontenerów Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Dostawca #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Zainstalowani dostawcy" },
                    { "fenladex_sa_language_arabic", "Arabski" },
                    { "fenladex_sa_language_chinese", "Chiński" },
                    { "fenladex_sa_language_czech", "Czeski" },
                    { "fenladex_sa_language_danish", "Duński" },
                    { "fenladex_sa_language_dutch", "Niderlandzki" },
                    { "fenladex_sa_language_english", "Angielski" },
                    { "fenladex_sa_language_finnish", "Fiński" },
                    { "fenladex_sa_language_french", "Francuski" },
                    { "fenladex_sa_language_german", "Niemiecki" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Włoski" },
                    { "fenladex_sa_language_japanese", "Japoński" },
                    { "fenladex_sa_language_korean", "Koreański" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norweski Bokmål" },
                    { "fenladex_sa_language_polish", "Polski" },
                    { "fenladex_sa_language_portuguese", "Portugalski" },
                    { "fenladex_sa_language_russian", "Rosyjski" },
                    { "fenladex_sa_language_spanish", "Hiszpański" },
                    { "fenladex_sa_language_swedish", "Szwedzki" },
                    { "fenladex_sa_language", "Język" },
                    { "fenladex_sa_languages_menu", "Języki" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Produkt nie posiada własnych opcji; to, co ma zostać poddane analizie lub naprawie, wybiera się w jego oknie." },
                    { "fenladex_sa_option_syntax", "Opcję można również zapisać jako -name lub --name." },
                    { "fenladex_sa_product_forums", "Fora produktów" },
                    { "fenladex_sa_release_notes", "Informacje o wydaniu" },
                    { "fenladex_sa_reset", "Resetuj" },
                    { "fenladex_sa_rstkc1", "Czy na pewno chcesz zresetować szyfrowanie Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Ta czynność spowoduje, że WSZYSTKIE zaszyfrowane dane w Twoim Draritix Keychain staną się nieważne." },
                    { "fenladex_sa_rstkc3", "Hasła, zaszyfrowane parametry połączeń, klucze licencyjne i ustawienia nie będą już dostępne." },
                    { "fenladex_sa_rstkc4", "Wszystkie produkty Draritix wymagające dostępu do tych danych nie będą już działać." },
                    { "fenladex_sa_rstkc5", "Czy na pewno Twoja organizacja może zresetować lub znaleźć oryginalne hasła i parametry połączenia z innego źródła?" },
                    { "fenladex_sa_rstkc6", "Skonfigurowanie wszystkich szyfrowań od podstaw może wymagać dużo wysiłku i nie jest objęte wsparciem Draritix." },
                    { "fenladex_sa_rstkc7", "Szyfrowanie Draritix Keychain zostało zresetowane." },
                    { "fenladex_sa_rstkc8", "Zaszyfrowane dane nie są już dostępne." },
                    { "fenladex_sa_rstkc9_par1", "Plik Draritix Keychain został przeniesiony do „{0}”, ponieważ jego zawartości nie można już odszyfrować." },
                    { "fenladex_sa_sales_email", "Adres e-mail działu sprzedaży: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Telefon działu sprzedaży: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Brak nazwy pliku." },
                    { "fenladex_sa_start_par1", "Start {0}" },
                    { "fenladex_sa_still_running_par1", "{0} nadal działa." },
                    { "fenladex_sa_support_site_par1", "Wsparcie: {0}" },
                    { "fenladex_sa_use_tip_par2", "Aby użyć{0}: zamknij {1} i uruchom ponownie." },
                    { "fenladex_sa_visit_url_par1", "Aby uzyskać wsparcie odwiedź {0}." },
                    { "fenladex_sa_website_par1", "Strona internetowa: {0}" },
                }
            },
            {
                "pt", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Sobre" },
                    { "fenladex_sa_ai_activated_par2", "O {0} complemento {1} foi desativado e foi ativado novamente." },
                    { "fenladex_sa_ai_crash_act_par2", "O {0} complemento {1} foi desativado devido a supostas falhas e foi ativado novamente." },
                    { "fenladex_sa_ai_disabled_par2", "O complemento Draritix '{0}' está desativado nesta estação de trabalho{1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Active-o novamente, eliminando o valor '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "O suplemento Draritix '{0}' pode ser desativado pelo utilizador no próximo arranque do produto Office nesta estação de trabalho{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "No início seguinte {0} uma pergunta teria sido feita se deveria desativar {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "Essa pergunta não será feita." },
                    { "fenladex_sa_ai_repaired_par1", "{0} não era carregado automaticamente; agora será carregado automaticamente no arranque da aplicação do Office relacionada." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Quando o Microsoft .NET arrancar lentamente, o {0} deixará de estar isento de carregamento." },
                    { "fenladex_sa_an_anl", "Análise ADO.net" },
                    { "fenladex_sa_anl_completed_par2", "Análise concluída em {0} UTC usando {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "A inspeção das propriedades pelo provedor falhou com um erro geral." },
                    { "fenladex_sa_anl_failed", "A inspeção das propriedades pelo provedor falhou com um erro durante o carregamento da configuração." },
                    { "fenladex_sa_anl_filename_par1", "Nome do arquivo: {0}" },
                    { "fenladex_sa_anl_fixsize", "Tamanho fixo:" },
                    { "fenladex_sa_anl_gac_search_par1", "Pesquisa GAC de {0}" },
                    { "fenladex_sa_anl_general", "Geral" },
                    { "fenladex_sa_anl_linenr_par1", "Número da linha: {0}" },
                    { "fenladex_sa_anl_message_par1", "Mensagem: {0}" },
                    { "fenladex_sa_anl_provprop", "Propriedades do fornecedor:" },
                    { "fenladex_sa_anl_readonly", "Somente leitura:" },
                    { "fenladex_sa_anl_searched_name_par1", "Nome pesquisado: {0}" },
                    { "fenladex_sa_anl_started_par2", "A análise começou em {0} UTC utilizando {1}." },
                    { "fenladex_sa_anl_vvsd", "Visível nos designers do Visual Studio:" },
                    { "fenladex_sa_avoid_prob_par1", "Evitando problemas excluindo o valor '{0}'." },
                    { "fenladex_sa_ci_found_more", "Encontrou ficheiros de contentores chave que podem ter sido utilizados no passado:" },
                    { "fenladex_sa_ci_msg1", "Estão a ser utilizados os seguintes ficheiros de contentores de chaves:" },
                    { "fenladex_sa_ci_no_in_use", "Não há arquivos de contêiner de chaves em uso." },
                    { "fenladex_sa_ci_rsa_error", "O Draritix RSA Crypto Provider devolveu um erro ao recuperar os ficheiros do contentor de chaves:" },
                    { "fenladex_sa_configuration", "Configuração" },
                    { "fenladex_sa_contents", "Conteúdo" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004-{0} Draritix Software BV, Países Baixos. Todos os direitos reservados." },
                    { "fenladex_sa_en_no_changes_par1", "Não foram efectuadas alterações em {0}." },
                    { "fenladex_sa_enable_par1", "Habilitar {0}" },
                    { "fenladex_sa_enable", "Habilitar" },
                    { "fenladex_sa_file_exit", "Sair" },
                    { "fenladex_sa_file_menu", "Ficheiro" },
                    { "fenladex_sa_file_tools", "Ferramentas" },
                    { "fenladex_sa_fld_rsa_files_par1", "Pasta com ficheiros de chaves Draritix RSA: {0}" },
                    { "fenladex_sa_general", "Geral" },
                    { "fenladex_sa_help", "Ajuda" },
                    { "fenladex_sa_ikc_files", "Mostrar ficheiros de contentores de chaves Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Prestador #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Provedores Instalados" },
                    { "fenladex_sa_language_arabic", "Árabe" },
                    { "fenladex_sa_language_chinese", "Chinês" },
                    { "fenladex_sa_language_czech", "Tcheco" },
                    { "fenladex_sa_language_danish", "Dinamarquês" },
                    { "fenladex_sa_language_dutch", "Holandês" },
                    { "fenladex_sa_language_english", "Inglês" },
                    { "fenladex_sa_language_finnish", "Finlandês" },
                    { "fenladex_sa_language_french", "Francês" },
                    { "fenladex_sa_language_german", "Alemão" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italiano" },
                    { "fenladex_sa_language_japanese", "Japonês" },
                    { "fenladex_sa_language_korean", "Coreano" },
                    { "fenladex_sa_language_norwegian_bokmal", "Bokmål Norueguês" },
                    { "fenladex_sa_language_polish", "Polonês" },
                    { "fenladex_sa_language_portuguese", "Português" },
                    { "fenladex_sa_language_russian", "Russo" },
                    { "fenladex_sa_language_spanish", "Espanhol" },
                    { "fenladex_sa_language_swedish", "Sueco" },
                    { "fenladex_sa_language", "Linguagem" },
                    { "fenladex_sa_languages_menu", "Idiomas" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "O produto não tem opções próprias; o que se pretende analisar ou reparar é selecionado na sua janela." },
                    { "fenladex_sa_option_syntax", "Uma opção também pode ser escrita como -name ou --name." },
                    { "fenladex_sa_product_forums", "Fóruns de Produtos" },
                    { "fenladex_sa_release_notes", "Notas de Lançamento" },
                    { "fenladex_sa_reset", "Reiniciar" },
                    { "fenladex_sa_rstkc1", "Tem a certeza de que pretende repor a encriptação do Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Esta ação tornará inválidos TODOS os dados encriptados no seu Draritix Keychain." },
                    { "fenladex_sa_rstkc3", "As palavras-passe, as cadeias de ligação encriptadas, as chaves de licença e as definições deixarão de estar acessíveis." },
                    { "fenladex_sa_rstkc4", "Todos os produtos Draritix que necessitem de aceder a estes dados deixarão de funcionar." },
                    { "fenladex_sa_rstkc5", "Tem a certeza de que a sua organização pode repor ou encontrar as palavras-passe e cadeias de ligação originais a partir de outra fonte?" },
                    { "fenladex_sa_rstkc6", "A configuração de todas as encriptações a partir do zero pode exigir muito esforço e não está coberta pelo suporte da Draritix." },
                    { "fenladex_sa_rstkc7", "A encriptação do Draritix Keychain foi reposta." },
                    { "fenladex_sa_rstkc8", "Os dados encriptados deixam de estar acessíveis." },
                    { "fenladex_sa_rstkc9_par1", "O ficheiro Draritix Keychain foi movido para '{0}' uma vez que o seu conteúdo já não pode ser desencriptado." },
                    { "fenladex_sa_sales_email", "E-mail de Vendas: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Telefone de Vendas: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "O nome do ficheiro está em falta." },
                    { "fenladex_sa_start_par1", "Iniciar {0}" },
                    { "fenladex_sa_still_running_par1", "{0} ainda está a funcionar." },
                    { "fenladex_sa_support_site_par1", "Suporte: {0}" },
                    { "fenladex_sa_use_tip_par2", "Para utilizar {0}: feche {1} e inicie-o novamente." },
                    { "fenladex_sa_visit_url_par1", "Para obter suporte, visite {0}." },
                    { "fenladex_sa_website_par1", "Site: {0}" },
                }
            },
            {
                "ru", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Описание" },
                    { "fenladex_sa_ai_activated_par2", "Надстройка {0} {1} была отключена и вновь активирована." },
                    { "fenladex_sa_ai_crash_act_par2", "Надстройка {0} {1} была отключена из-за предполагаемых сбоев, но теперь снова включена." },
                    { "fenladex_sa_ai_disabled_par2", "На этой рабочей станции{1} отключена надстройка Draritix «{0}»." },
                    { "fenladex_sa_ai_enabled_del_par1", "Включил эту функцию снова, удалив значение «{0}»." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Надстройка Draritix «{0}» может быть отключена пользователем при следующем запуске продукта Office на данной рабочей станции{1}." },
                    { "fenladex_sa_ai_qtn_exp_par2", "При следующем запуске {0} появился бы вопрос о том, следует ли отключить {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "Этот вопрос не будет задан." },
                    { "fenladex_sa_ai_repaired_par1", "{0} ранее не загружалось автоматически; теперь оно будет загружаться автоматически при запуске соответствующего Приложения Office." },
                    { "fenladex_sa_ai_slow_exempt_par1", "Если Microsoft .NET запускается медленно, {0} больше не будет исключаться из процесса загрузки." },
                    { "fenladex_sa_an_anl", "Анализ ADO.Net" },
                    { "fenladex_sa_anl_completed_par2", "Анализ завершён в {0} по UTC с использованием {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Проверка объектов недвижимости поставщиком завершилась сбоем из-за общей ошибки." },
                    { "fenladex_sa_anl_failed", "При проверке объектов недвижимости провайдером произошла ошибка при загрузке конфигурации." },
                    { "fenladex_sa_anl_filename_par1", "Имя файла: {0}" },
                    { "fenladex_sa_anl_fixsize", "Фиксированный размер:" },
                    { "fenladex_sa_anl_gac_search_par1", "Поиск {0} в GAC" },
                    { "fenladex_sa_anl_general", "Общие" },
                    { "fenladex_sa_anl_linenr_par1", "Номер строки: {0}" },
                    { "fenladex_sa_anl_message_par1", "Сообщение: {0}" },
                    { "fenladex_sa_anl_provprop", "Свойства поставщика:" },
                    { "fenladex_sa_anl_readonly", "Только для чтения:" },
                    { "fenladex_sa_anl_searched_name_par1", "Искомое имя: {0}" },
                    { "fenladex_sa_anl_started_par2", "Анализ начался в {0} по UTC с использованием {1}." },
                    { "fenladex_sa_anl_vvsd", "Отображается в конструкторах Visual Studio:" },
                    { "fenladex_sa_avoid_prob_par1", "Предотвращение проблем путем удаления значения «{0}»." },
                    { "fenladex_sa_ci_found_more", "Обнаружены файлы контейнеров ключей, которые, возможно, использовались в прошлом:" },
                    { "fenladex_sa_ci_msg1", "Используются следующие основные файлы контейнеров:" },
                    { "fenladex_sa_ci_no_in_use", "В настоящее время не используется ни один файл-контейнер ключей." },
                    { "fenladex_sa_ci_rsa_error", "Провайдер Draritix RSA Crypto выдал ошибку при получении файлов контейнера ключей:" },
                    { "fenladex_sa_configuration", "Настройка" },
                    { "fenladex_sa_contents", "Содержимое" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004–{0} Draritix Software BV, Нидерланды. Все права защищены." },
                    { "fenladex_sa_en_no_changes_par1", "В {0} не было внесено никаких изменений." },
                    { "fenladex_sa_enable_par1", "Включить {0}" },
                    { "fenladex_sa_enable", "Включить" },
                    { "fenladex_sa_file_exit", "Выход" },
                    { "fenladex_sa_file_menu", "Файл" },
                    { "fenladex_sa_file_tools", "Сервис" },
                    { "fenladex_sa_fld_rsa_files_par1", "Папка с файлами ключей RSA Draritix: {0}" },
                    { "fenladex_sa_general", "Общие" },
                    { "fenladex_sa_help", "Справка" },
                    { "fenladex_sa_ikc_files", "Показать файлы контейнеров ключей Draritix" },
                    { "fenladex_sa_inst_prov_par2", "Поставщик № {0}: {1}" },
                    { "fenladex_sa_inst_providers", "Установленные поставщики" },
                    { "fenladex_sa_language_arabic", "Арабский" },
                    { "fenladex_sa_language_chinese", "Китайский" },
                    { "fenladex_sa_language_czech", "Чешский" },
                    { "fenladex_sa_language_danish", "Датский" },
                    { "fenladex_sa_language_dutch", "Голландский" },
                    { "fenladex_sa_language_english", "Английский" },
                    { "fenladex_sa_language_finnish", "Финский" },
                    { "fenladex_sa_language_french", "Французский" },
                    { "fenladex_sa_language_german", "Немецкий" },
                    { "fenladex_sa_language_hindi", "Хинди" },
                    { "fenladex_sa_language_italian", "Итальянский" },
                    { "fenladex_sa_language_japanese", "Японский" },
                    { "fenladex_sa_language_korean", "Корейский" },
                    { "fenladex_sa_language_norwegian_bokmal", "Норвежский (букмол)" },
                    { "fenladex_sa_language_polish", "Польский" },
                    { "fenladex_sa_language_portuguese", "Португальский" },
                    { "fenladex_sa_language_russian", "Русский" },
                    { "fenladex_sa_language_spanish", "Испанский" },
                    { "fenladex_sa_language_swedish", "Шведский" },
                    { "fenladex_sa_language", "Язык" },
                    { "fenladex_sa_languages_menu", "Языки" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "У продукта нет собственных настроек; объект для анализа или восстановления выбирается в его окне." },
                    { "fenladex_sa_option_syntax", "Параметр также может быть записан как -name или --name." },
                    { "fenladex_sa_product_forums", "Форумы по продуктам" },
                    { "fenladex_sa_release_notes", "Примечания к выпуску" },
                    { "fenladex_sa_reset", "Сбросить" },
                    { "fenladex_sa_rstkc1", "Вы действительно хотите сбросить настройки шифрования Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Это действие приведет к тому, что ВСЕ зашифрованные данные в вашем Draritix Keychain станут недействительными." },
                    { "fenladex_sa_rstkc3", "Доступ к паролям, зашифрованным строкам подключения, лицензионным ключам и настройкам будет закрыт." },
                    { "fenladex_sa_rstkc4", "Все продукты Draritix, которым требуется доступ к этим данным, больше не будут работать." },
                    { "fenladex_sa_rstkc5", "Вы уверены, что ваша организация сможет сбросить или восстановить исходные пароли и строки подключения из другого источника?" },
                    { "fenladex_sa_rstkc6", "Настройка всех параметров шифрования с нуля может потребовать значительных усилий и не входит в сферу поддержки Draritix." },
                    { "fenladex_sa_rstkc7", "Шифрование Draritix Keychain было сброшено." },
                    { "fenladex_sa_rstkc8", "Доступ к зашифрованным данным больше невозможен." },
                    { "fenladex_sa_rstkc9_par1", "Файл Draritix Keychain был перемещен в папку «{0}», поскольку его содержимое больше не поддается расшифровке." },
                    { "fenladex_sa_sales_email", "Электронная почта отдела продаж: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Телефон отдела продаж: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Отсутствует имя файла." },
                    { "fenladex_sa_start_par1", "Начать {0}" },
                    { "fenladex_sa_still_running_par1", "{0} по-прежнему работает." },
                    { "fenladex_sa_support_site_par1", "Поддержка: {0}" },
                    { "fenladex_sa_use_tip_par2", "Чтобы использовать {0}, закройте {1} и запустите его заново." },
                    { "fenladex_sa_visit_url_par1", "Для получения поддержки перейдите по ссылке {0}." },
                    { "fenladex_sa_website_par1", "Веб-сайт: {0}" },
                }
            },
            {
                "sv", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "Om" },
                    { "fenladex_sa_ai_activated_par2", "{0} Tillägget {1} inaktiverades och har aktiverats igen." },
                    { "fenladex_sa_ai_crash_act_par2", "{0} Tillägget {1} inaktiverades på grund av påstådda krascher och har aktiverats igen." },
                    { "fenladex_sa_ai_disabled_par2", "Draritix-tillägget '{0}' är inaktiverat på den här arbetsstationen {1}." },
                    { "fenladex_sa_ai_enabled_del_par1", "Aktiverade det igen genom att ta bort värdet '{0}'." },
                    { "fenladex_sa_ai_may_disabled_next_par2", "Draritix-tillägget '{0}' kan inaktiveras av användaren vid nästa Office-produktstart på den här arbetsstationen. {1}" },
                    { "fenladex_sa_ai_qtn_exp_par2", "Vid nästa start av {0} en fråga skulle ha ställts om man skulle inaktivera {1}." },
                    { "fenladex_sa_ai_qtn_not_asked", "Denna fråga kommer inte att ställas." },
                    { "fenladex_sa_ai_repaired_par1", "{0} skulle inte laddas automatiskt; det laddas nu automatiskt vid start av det relaterade Office-programmet." },
                    { "fenladex_sa_ai_slow_exempt_par1", "När Microsoft. NET startar långsamt {0} kommer det inte längre att undantas från inläsning." },
                    { "fenladex_sa_an_anl", "ADO.Net analys" },
                    { "fenladex_sa_anl_completed_par2", "Analysen slutförd {0} UTC använd {1}." },
                    { "fenladex_sa_anl_fail_gen_error", "Kontrollen av fastigheterna från leverantörens sida misslyckades på grund av ett allmänt fel." },
                    { "fenladex_sa_anl_failed", "Leverantörens granskning av fastigheterna misslyckades på grund av ett fel som uppstod vid inläsningen av konfigurationen." },
                    { "fenladex_sa_anl_filename_par1", "Filnamn: {0}" },
                    { "fenladex_sa_anl_fixsize", "Fast storlek:" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC-sökning efter {0}" },
                    { "fenladex_sa_anl_general", "Allmänt" },
                    { "fenladex_sa_anl_linenr_par1", "Radnummer: {0}" },
                    { "fenladex_sa_anl_message_par1", "Meddelande: {0}" },
                    { "fenladex_sa_anl_provprop", "Leverantörens egenskaper:" },
                    { "fenladex_sa_anl_readonly", "Skrivskyddad:" },
                    { "fenladex_sa_anl_searched_name_par1", "Sökt namn: {0}" },
                    { "fenladex_sa_anl_started_par2", "Analysen inleddes kl. {0} UTC med hjälp av {1}." },
                    { "fenladex_sa_anl_vvsd", "Synligt i Visual Studio-designerna:" },
                    { "fenladex_sa_avoid_prob_par1", "Undvik problem genom att ta bort värdet ”{0}”." },
                    { "fenladex_sa_ci_found_more", "Hittade viktiga behållarfiler som kan ha använts tidigare:" },
                    { "fenladex_sa_ci_msg1", "Följande viktiga behållarfiler används:" },
                    { "fenladex_sa_ci_no_in_use", "Det finns inga nyckelbehållarfiler som används." },
                    { "fenladex_sa_ci_rsa_error", "Draritix RSA Crypto Provider returnerade ett fel vid hämtningen av nyckelbehållarfilerna:" },
                    { "fenladex_sa_configuration", "Konfiguration" },
                    { "fenladex_sa_contents", "Innehållsförteckning" },
                    { "fenladex_sa_copyright_par1", "(C) Copyright 2004–{0} Draritix Software BV, Nederländerna. Alla rättigheter förbehållna." },
                    { "fenladex_sa_en_no_changes_par1", "Inga ändringar gjordes i {0}." },
                    { "fenladex_sa_enable_par1", "Aktivera {0}" },
                    { "fenladex_sa_enable", "Aktivera" },
                    { "fenladex_sa_file_exit", "Avsluta" },
                    { "fenladex_sa_file_menu", "Fil" },
                    { "fenladex_sa_file_tools", "Verktyg" },
                    { "fenladex_sa_fld_rsa_files_par1", "Mapp med Draritix RSA-nyckelfiler: {0}" },
                    { "fenladex_sa_general", "Allmänt" },
                    { "fenladex_sa_help", "Hjälp" },
                    { "fenladex_sa_ikc_files", "Draritix nyckelbehållarfiler" },
                    { "fenladex_sa_inst_prov_par2", "Leverantör #{0}: {1}" },
                    { "fenladex_sa_inst_providers", "Installerade leverantörer" },
                    { "fenladex_sa_language_arabic", "Arabiska" },
                    { "fenladex_sa_language_chinese", "Kinesiska" },
                    { "fenladex_sa_language_czech", "Tjeckiska" },
                    { "fenladex_sa_language_danish", "Danska" },
                    { "fenladex_sa_language_dutch", "Nederländska" },
                    { "fenladex_sa_language_english", "Engelska" },
                    { "fenladex_sa_language_finnish", "Finska" },
                    { "fenladex_sa_language_french", "Franska" },
                    { "fenladex_sa_language_german", "Tyska" },
                    { "fenladex_sa_language_hindi", "Hindi" },
                    { "fenladex_sa_language_italian", "Italienska" },
                    { "fenladex_sa_language_japanese", "Japanska" },
                    { "fenladex_sa_language_korean", "Koreanska" },
                    { "fenladex_sa_language_norwegian_bokmal", "Norska Bokmål" },
                    { "fenladex_sa_language_polish", "Polska" },
                    { "fenladex_sa_language_portuguese", "Portugisiska" },
                    { "fenladex_sa_language_russian", "Ryska" },
                    { "fenladex_sa_language_spanish", "Spanska" },
                    { "fenladex_sa_language_swedish", "Svenska" },
                    { "fenladex_sa_language", "Språk" },
                    { "fenladex_sa_languages_menu", "Språk" },
                    { "fenladex_sa_machine_config_par1", "Machine.config: {0}" },
                    { "fenladex_sa_no_own_options", "Produkten har inga egna alternativ; vad som ska analyseras eller repareras väljs i dess fönster." },
                    { "fenladex_sa_option_syntax", "Ett alternativ kan också skrivas som -name eller --name." },
                    { "fenladex_sa_product_forums", "Produktforum" },
                    { "fenladex_sa_release_notes", "Anteckningar om utgivning" },
                    { "fenladex_sa_reset", "Återställ" },
                    { "fenladex_sa_rstkc1", "Är du säker på att du vill återställa krypteringen för Draritix Keychain?" },
                    { "fenladex_sa_rstkc2", "Denna åtgärd kommer att göra ALLA krypterade data i din Draritix Keychain ogiltiga." },
                    { "fenladex_sa_rstkc3", "Lösenord, krypterade anslutningssträngar, licensnycklar och inställningar kommer inte längre att vara tillgängliga." },
                    { "fenladex_sa_rstkc4", "Alla Draritix-produkter som behöver åtkomst till dessa data kommer inte längre att fungera." },
                    { "fenladex_sa_rstkc5", "Är du säker på att din organisation kan återställa eller hitta de ursprungliga lösenorden och anslutningssträngarna från en annan källa?" },
                    { "fenladex_sa_rstkc6", "Att konfigurera all kryptering från grunden kan kräva mycket arbete och omfattas inte av Draritixs support." },
                    { "fenladex_sa_rstkc7", "Krypteringen för Draritix Keychain har återställts." },
                    { "fenladex_sa_rstkc8", "Krypterade data går inte längre att komma åt." },
                    { "fenladex_sa_rstkc9_par1", "Filen ”Draritix Keychain” har flyttats till ”{0}”, eftersom dess innehåll inte längre går att dekryptera." },
                    { "fenladex_sa_sales_email", "E-postadress för försäljning: sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "Försäljning, telefon: +00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "Filnamnet saknas." },
                    { "fenladex_sa_start_par1", "Starta {0}" },
                    { "fenladex_sa_still_running_par1", "{0} är fortfarande igång." },
                    { "fenladex_sa_support_site_par1", "Stöd: {0}" },
                    { "fenladex_sa_use_tip_par2", "För att använda {0}: stäng {1} och starta om det." },
                    { "fenladex_sa_visit_url_par1", "För support, besök {0}." },
                    { "fenladex_sa_website_par1", "Webbplats: {0}" },
                }
            },
            {
                "zh", new Dictionary<string, string>
                {
                    { "placeholder", "placeholder" },
                    { "fenladex_sa_about", "关于" },
                    { "fenladex_sa_ai_activated_par2", "{0} 加载项 {1} 此前已被禁用，现已重新启用。" },
                    { "fenladex_sa_ai_crash_act_par2", "{0} 加载项 {1} 因涉嫌导致程序崩溃而被禁用，现已重新启用。" },
                    { "fenladex_sa_ai_disabled_par2", "Draritix 加载项“{0}”在此工作站{1}上已禁用。" },
                    { "fenladex_sa_ai_enabled_del_par1", "通过删除值“{0}”将其重新启用。" },
                    { "fenladex_sa_ai_may_disabled_next_par2", "在该工作站{1}下次启动 Office 产品时，用户可能会禁用 Draritix 加载项“{0}”。" },
                    { "fenladex_sa_ai_qtn_exp_par2", "下次启动 {0} 时，系统会询问是否要禁用 {1}。" },
                    { "fenladex_sa_ai_qtn_not_asked", "这个问题不会被问到。" },
                    { "fenladex_sa_ai_repaired_par1", "{0} 以前不会自动加载；现在，在相关 Office 应用程序启动时，它将自动加载。" },
                    { "fenladex_sa_ai_slow_exempt_par1", "当 Microsoft .NET 启动缓慢时，{0} 将不再被排除在加载范围之外。" },
                    { "fenladex_sa_an_anl", "ADO.Net 分析" },
                    { "fenladex_sa_anl_completed_par2", "已于 {0} UTC 使用 {1} 完成分析。" },
                    { "fenladex_sa_anl_fail_gen_error", "服务提供商对房产的检查因出现一般性错误而失败。" },
                    { "fenladex_sa_anl_failed", "在加载配置时，提供商对房产的检查因错误而失败。" },
                    { "fenladex_sa_anl_filename_par1", "文件名：{0}" },
                    { "fenladex_sa_anl_fixsize", "固定大小：" },
                    { "fenladex_sa_anl_gac_search_par1", "GAC 对 {0} 的搜索" },
                    { "fenladex_sa_anl_general", "常规" },
                    { "fenladex_sa_anl_linenr_par1", "行号：{0}" },
                    { "fenladex_sa_anl_message_par1", "消息：{0}" },
                    { "fenladex_sa_anl_provprop", "提供者属性：" },
                    { "fenladex_sa_anl_readonly", "只读：" },
                    { "fenladex_sa_anl_searched_name_par1", "搜索名称：{0}" },
                    { "fenladex_sa_anl_started_par2", "分析于 UTC {0} 开始，使用 {1}。" },
                    { "fenladex_sa_anl_vvsd", "在 Visual Studio 设计器中可见：" },
                    { "fenladex_sa_avoid_prob_par1", "通过删除值“{0}”来避免问题。" },
                    { "fenladex_sa_ci_found_more", "找到了过去可能用过的关键容器文件：" },
                    { "fenladex_sa_ci_msg1", "正在使用以下关键容器文件：" },
                    { "fenladex_sa_ci_no_in_use", "目前没有正在使用的密钥容器文件。" },
                    { "fenladex_sa_ci_rsa_error", "在检索密钥容器文件时，Draritix RSA 加密提供程序返回了错误：" },
                    { "fenladex_sa_configuration", "位置" },
                    { "fenladex_sa_contents", "目录" },
                    { "fenladex_sa_copyright_par1", "(C) 版权所有 2004-{0} Draritix Software BV，荷兰。保留所有权利。" },
                    { "fenladex_sa_en_no_changes_par1", "{0} 未作任何修改。" },
                    { "fenladex_sa_enable_par1", "启用 {0}" },
                    { "fenladex_sa_enable", "启用" },
                    { "fenladex_sa_file_exit", "退出" },
                    { "fenladex_sa_file_menu", "文件" },
                    { "fenladex_sa_file_tools", "工具" },
                    { "fenladex_sa_fld_rsa_files_par1", "包含 Draritix RSA 密钥文件的文件夹：{0}" },
                    { "fenladex_sa_general", "常规" },
                    { "fenladex_sa_help", "帮助" },
                    { "fenladex_sa_ikc_files", "显示 Draritix 密钥容器文件" },
                    { "fenladex_sa_inst_prov_par2", "服务提供商 #{0}：{1}" },
                    { "fenladex_sa_inst_providers", "已安装的提供程序" },
                    { "fenladex_sa_language_arabic", "阿拉伯语" },
                    { "fenladex_sa_language_chinese", "中文" },
                    { "fenladex_sa_language_czech", "捷克" },
                    { "fenladex_sa_language_danish", "丹麦语" },
                    { "fenladex_sa_language_dutch", "荷兰" },
                    { "fenladex_sa_language_english", "英语" },
                    { "fenladex_sa_language_finnish", "芬兰" },
                    { "fenladex_sa_language_french", "法语" },
                    { "fenladex_sa_language_german", "德语" },
                    { "fenladex_sa_language_hindi", "印地语" },
                    { "fenladex_sa_language_italian", "意大利语" },
                    { "fenladex_sa_language_japanese", "日本语" },
                    { "fenladex_sa_language_korean", "韩国" },
                    { "fenladex_sa_language_norwegian_bokmal", "挪威语（布克马尔语）" },
                    { "fenladex_sa_language_polish", "波兰语" },
                    { "fenladex_sa_language_portuguese", "葡萄牙语" },
                    { "fenladex_sa_language_russian", "俄罗斯" },
                    { "fenladex_sa_language_spanish", "西班牙语" },
                    { "fenladex_sa_language_swedish", "瑞典语" },
                    { "fenladex_sa_language", "语言" },
                    { "fenladex_sa_languages_menu", "语言" },
                    { "fenladex_sa_machine_config_par1", "Machine.config：{0}" },
                    { "fenladex_sa_no_own_options", "该产品本身没有选项；需要分析或修复的内容需在其窗口中选择。" },
                    { "fenladex_sa_option_syntax", "一个选项也可以写成 -name 或 --name。" },
                    { "fenladex_sa_product_forums", "产品论坛" },
                    { "fenladex_sa_release_notes", "版本说明" },
                    { "fenladex_sa_reset", "重置" },
                    { "fenladex_sa_rstkc1", "您确定要重置 Draritix Keychain 的加密设置吗？" },
                    { "fenladex_sa_rstkc2", "此操作将导致您在 Draritix Keychain 中存储的所有加密数据失效。" },
                    { "fenladex_sa_rstkc3", "密码、加密的连接字符串、许可证密钥和设置将无法再被访问。" },
                    { "fenladex_sa_rstkc4", "所有需要访问此数据的 Draritix 产品都将无法运行。" },
                    { "fenladex_sa_rstkc5", "您确定贵组织能够重置密码，或者从其他来源找回原始密码和连接字符串吗？" },
                    { "fenladex_sa_rstkc6", "从头开始配置所有加密设置可能非常费时费力，且不在 Draritix 技术支持的范围内。" },
                    { "fenladex_sa_rstkc7", "Draritix Keychain的加密设置已重置。" },
                    { "fenladex_sa_rstkc8", "已加密的数据无法再被访问。" },
                    { "fenladex_sa_rstkc9_par1", "由于 Draritix Keychain 文件的内容已无法解密，因此该文件已被移动至 '{0}'。" },
                    { "fenladex_sa_sales_email", "销售邮箱：sales@vendor.example" },
                    { "fenladex_sa_sales_phone", "销售热线：+00 00 00 00 000" },
                    { "fenladex_sa_sat009_msg", "缺少文件名。" },
                    { "fenladex_sa_start_par1", "开始 {0}" },
                    { "fenladex_sa_still_running_par1", "{0} 仍在运行。" },
                    { "fenladex_sa_support_site_par1", "支持：{0}" },
                    { "fenladex_sa_use_tip_par2", "要使用 {0}：请关闭 {1} 并重新启动它。" },
                    { "fenladex_sa_visit_url_par1", "如需帮助，请访问 {0}。" },
                    { "fenladex_sa_website_par1", "网站：{0}" },
                }
            },
        };
    }
}

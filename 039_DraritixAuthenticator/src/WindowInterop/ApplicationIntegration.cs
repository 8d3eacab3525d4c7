/*
 * Provides the desktop front end with its application-level services: the icon, name and version,
 * settings kept as JSON in the configuration folder, language switching through WPF resource
 * dictionaries, the modal dialogs for account work, and sending a message to customer service.
 * Settings are read from disk on first access and cached, and SaveSettings writes them back and
 * then reapplies the language, so a changed DefaultLanguage takes effect at once. GetLanguageCode
 * throws until ApplyLanguage has run, because only ApplyLanguage sets the language code.
 * GetTranslation searches the merged dictionaries from last to first, so the dictionary that
 * ApplyLanguage appends wins over earlier ones.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

using Draritix.Authenticator;
using Draritix.Basics;
using Draritix.Data;
using DraretroUtility = Draritix.Basics.DraretroUtility;

using Newtonsoft.Json;

namespace WindowInterop;

internal class ApplicationIntegration
    : IApplicationIntegration
{
    /// <summary>
    /// Kept from the constructor because the Settings property takes no parameters but still needs
    /// them for file access and logging.
    /// </summary>
    private readonly GlobalState globalState;
    private readonly ExecutionOptions executionOptions;
    /// <summary>
    /// Cached icon, built on first access to ApplicationIcon and reused afterwards.
    /// </summary>
    private ImageSource? applicationIcon;
    /// <summary>
    /// Cached settings; null means they have not been loaded yet, so the next get reads the file.
    /// </summary>
    private SerializableSettings? settings;
    /// <summary>
    /// Language code chosen by the most recent ApplyLanguage call; null until that call.
    /// </summary>
    private string? uiCultureInfo;

    public ApplicationIntegration(
        GlobalState globalState,
        ExecutionOptions executionOptions
        )
    {
        this.globalState = globalState;
        this.executionOptions = executionOptions;
    }
                
    /// <seealso cref="IApplicationIntegration"/>
    public System.Windows.Media.ImageSource ApplicationIcon
    {
        get
        {
            // For a reference type, default is null, so the bitmap conversion runs only once.
            if (applicationIcon == default)
            {
                applicationIcon = Utility.ConvertBitmapToBitmapImage (Draritix.Authenticator.Properties.Resources.draritix_authenticator.ToBitmap());
            }
            
            return applicationIcon;
        }
    }

    /// <summary>
    /// Read anew on each access, so it always reflects the current Application's resources,
    /// including any dictionary ApplyLanguage has swapped in.
    /// </summary>
    private static Collection<ResourceDictionary> myMergedDictionaries => System.Windows.Application.Current.Resources.MergedDictionaries;

    internal static string GetTranslation(GlobalState globalState, ExecutionOptions executionOptions, string originalSource)
    {
        // Iterating in reverse lets later dictionaries override earlier ones: if both the first
        // and the last dictionary contain a key, the value from the last one is returned.
        foreach (ResourceDictionary resourceDictionary in myMergedDictionaries.Reverse())
        {
            if (resourceDictionary.Contains(originalSource))
            {
                // A key that is present with a null value returns null here instead of falling
                // back to the key.
                return resourceDictionary[originalSource]?.ToString();
            }
        }

        // Names the last dictionary's source in the warning, since that is the translation file
        // ApplyLanguage appended.
        DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $"Could not load translation with key '{originalSource}' from file {myMergedDictionaries.LastOrDefault()?.Source?.OriginalString}.",
            "itgenahr034",
            level: LoggingLevel.Warning
            );

        // Returning the key itself keeps the UI showing some text when no translation exists.
        return originalSource;
    }

    /// <seealso cref="IApplicationIntegration"/>
    public string ApplicationName
    {
        get { return "Draritix Authenticator"; }
    }

    public string ApplicationVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Utility.GetApplicationVersion(owner, executionOptions);
    }

    public string ApplicationNameVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Produces the same text as ApplicationName followed by a space and the version.
        return "Draritix Authenticator " + Utility.GetApplicationVersion(owner, executionOptions);
    }

    public SerializableSettings Settings
    {
        get
        {
            // Load only once; later gets return the same instance even if the file changes on
            // disk.
            if (settings is null)
            {
                var filename = GetFilename(globalState, executionOptions);

                SerializableSettings? fromFile;
                
                // Any failure in the existence check, the read or deserialization is logged by the
                // outer catch, and defaults are used instead.
                try
                {
                    if (FileBasicUtility.CheckFileExists(globalState, executionOptions, filename))
                    {
                        var serialized = FileBasicUtility.ReadAllTextFromFile(globalState, executionOptions, filename);

                        // An empty file is treated like a missing one and yields default settings.
                        if (string.IsNullOrEmpty(serialized))
                        {
                            fromFile = null;
                        }
                        else
                        {
                            try
                            {
                                fromFile = JsonConvert.DeserializeObject<SerializableSettings>(serialized, BasicJsonUtility.DefaultJsonSerializerSettings);
                            }
                            catch (Exception exc)
                            {
                                // Attaches at most 512 characters of the raw file content to the
                                // exception data, then rethrows to the outer catch, which logs the
                                // error and continues with defaults.
                                exc.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-authenticator-settings-json", serialized?.CutOutWithEllipsis(512), false);
                                throw;
                            }
                        }
                    }
                    else
                    {
                        fromFile = null;
                    }
                }
                catch (Exception exc)
                {
                    DraritixTrace.WriteLine(
                        globalState,
                        executionOptions,
                        $"Reading the settings file failed with: {exc}. Continue without settings.",
                        "itgenapp122",
                        level: LoggingLevel.Warning,
                        loggingTags: LoggingTags.ExceptionHandlingTags);

                    fromFile = null;
                }

                // Also covers a file whose JSON is the literal null, for which deserialization
                // returns null.
                if (fromFile is null)
                {
                    fromFile = new SerializableSettings();
                }

                //
                // If the OS user preferred language is available, use that as a default.
                //

                if (string.IsNullOrEmpty(fromFile!.DefaultLanguage))
                {
                    // The OS language is not checked against the known languages here;
                    // ApplyLanguage falls back to "en" when the code is unknown.
                    fromFile.DefaultLanguage = BaseSystemHelper.GetOSUserPreferredLanguageCode(globalState, executionOptions);
                }
                
                settings = fromFile;
            }

            return settings;
        }
        set
        {
            // Replaces the cached instance only; nothing is written to disk until SaveSettings
            // runs.
            settings = value;
        }
    }

    /// <seealso cref="IApplicationIntegration"/>
    public void SaveSettings(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        // Same path the Settings getter reads from, so a save is picked up by the next load.
        var filename = GetFilename(owner, executionOptions);

        // Going through the Settings property loads the file first if it has not been loaded yet.
        var serialized = JsonConvert.SerializeObject(Settings);

        FileBasicUtility.WriteAllTextToFileAtomic(owner, executionOptions, filename, serialized);

        // Passing null makes ApplyLanguage use Settings.DefaultLanguage, so a language changed in
        // the saved settings is applied immediately.
        ApplyLanguage(owner, executionOptions, cultureInfo: null);
    }

    public string GetLanguageCode(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (uiCultureInfo is null)
        {
            // Raised when no ApplyLanguage call has set the code yet.
            throw new DraritixSystemException(globalState, executionOptions, "itgenahr035", "The language code has not yet been set.");
        }

        return uiCultureInfo;
    }

    public void ApplyLanguage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? cultureInfo = null
        )
    {
        var translationDictionary = new ResourceDictionary();

        //
        // Check user supplied language ...
        //

        if (!string.IsNullOrEmpty(cultureInfo) && KnownLanguages.DisplayLanguages.ContainsKey(cultureInfo))
        {
            // An explicit code wins only if it is a key of DisplayLanguages; for example, "xx" is
            // ignored and the settings default is used instead.
            this.uiCultureInfo = cultureInfo;
        }
        else
        {
            //
            // ... and otherwise the preferred one.
            //

            this.uiCultureInfo = Settings.DefaultLanguage;
        }

        // Final fallback: if cultureInfo is "xx" and DefaultLanguage is also unknown or empty, the
        // code becomes "en".
        if (string.IsNullOrEmpty(this.uiCultureInfo) || !KnownLanguages.DisplayLanguages.ContainsKey(this.uiCultureInfo))
        {
            this.uiCultureInfo = "en";
        }

        // For code "de", this gives the relative path ..\Translations\lang.de.xaml.
        translationDictionary.Source = new Uri(@"..\Translations\lang." + this.uiCultureInfo + ".xaml", UriKind.Relative);

        // Stored in the execution options, where SendCustomerServiceMessage later reads it as
        // CallerLanguage.
        executionOptions.GuiLanguage = this.uiCultureInfo;

        var mergedDictionaries = System.Windows.Application.Current.Resources.MergedDictionaries;

        //
        // Remove previous if present.
        //

        if (mergedDictionaries.Count > 2)
        {
            // The first two merged dictionaries are kept, and any entry after them is taken to be
            // the translation added by an earlier call. With three entries, the third is removed
            // and the new one is appended, so the count stays at three; on the first call, with
            // two entries, nothing is removed.
            mergedDictionaries.RemoveAt(mergedDictionaries.Count - 1);
        }

        // Being appended last makes this dictionary the first one GetTranslation searches.
        mergedDictionaries.Add(translationDictionary);
    }

    private string GetFilename(GlobalState globalState, ExecutionOptions executionOptions)
    {
        // The settings file sits directly in the configuration folder under a fixed name.
        return Path.Combine(Helpers.Environment.GetConfigurationFolder(globalState, executionOptions), @"draritix-authenticator.settings");
    }

    /// <seealso cref="IApplicationIntegration"/>
    public SerializableTotpAccount AddAccount(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string otpAuthLink
        )
    {
        AccountEditViewModel editModel;
        
        // A non-empty otpauth link prefills the dialog from the link; otherwise the dialog starts
        // empty.
        if (!string.IsNullOrEmpty(otpAuthLink))
        {
            editModel = AccountEditViewModel.FromOtpAuthLink(
                owner,
                executionOptions,
                otpAuthLink,
                this);
        }
        else
        {
            editModel = new AccountEditViewModel(
                owner,
                executionOptions,
                this);
        }

        var window = new AccountEditWindow(owner, executionOptions, editModel);

        // The as-cast leaves Owner null when WpfOwner is not a Window, so the dialog then has no
        // owner window.
        window.Owner = owner.WpfOwner as System.Windows.Window;
        // ShowDialog returns a nullable bool; only an explicit true counts as confirmation.
        if (window.ShowDialog() == true)
        {
            // An account is returned only when the dialog ended with the Edit action; any other
            // action gives null.
            if (window.Model != null && window.Model.Action == AccountEditAction.Edit)
            {
                return window.Model.ToSerializableAccount();
            }
            else
            {
                return null;
            }
        }


        // Reached when the dialog closes without a true result.
        return null;
    }

    /// <seealso cref="IApplicationIntegration"/>
    public (SerializableTotpAccount? EditedAccount, AccountEditAction? AccountEditAction) EditAccount(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableTotpAccount account
        )
    {
        AccountEditViewModel viewModel = AccountEditViewModel.FromSerializableAccount(owner, executionOptions, account, this);
        var window = new AccountEditWindow(owner, executionOptions, viewModel);
        window.Owner = owner.WpfOwner as System.Windows.Window;
        if (window.ShowDialog() == true)
        {
            // When Model is null, both elements of the tuple are null.
            return (window.Model?.ToSerializableAccount(), window.Model?.Action);
        }

        // A dialog closed without a true result is reported as the None action, unlike the null
        // action returned when Model is null.
        return (null, AccountEditAction.None);
    }

    /// <seealso cref="IApplicationIntegration"/>
    public void ExportAccount(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableTotpAccount account
        )
    {
        var viewModel = AccountExportViewModel.FromSerializableAccount(owner, executionOptions, account, this);

        var exportWindow =
            new AccountExportWindow(
                owner,
                executionOptions,
                viewModel);

        exportWindow.Owner = owner.WpfOwner as System.Windows.Window;
        // The dialog result is not used; the export happens inside the window.
        exportWindow.ShowDialog();
    }

    /// <seealso cref="IApplicationIntegration"/>
    public void FindTimeOfPassword(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableTotpAccount[] accounts
        )
    {
        // The accounts are passed straight to the view model; nothing is returned to the caller.
        var viewModel = new FindGeneratedPasswordViewModel(owner, executionOptions, this, null, accounts);

        var originPasswordWindow =
            new FindGeneratedPasswordWindow(
                owner,
                executionOptions,
                viewModel);

        originPasswordWindow.Owner = owner.WpfOwner as System.Windows.Window;
        originPasswordWindow.ShowDialog();
    }

    /// <seealso cref="IApplicationIntegration"/>
    public Task SendCustomerServiceMessage(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string messageCode
        , string messageText
        )
    {
        // A connection manager is used only when Helpers.StateIsResolved is true; otherwise mgr
        // stays null and the later fields fall back to default values.
        var mgr = Helpers.StateIsResolved ? DataContext.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions) : null;

        var draretro = DraretroUtility.GetDraretro(owner, executionOptions);
        var iuid = IuidUtility.GetIuid(owner, executionOptions, null, mgr, draretro);

        var applicationNameVersion = ApplicationNameVersion(owner, executionOptions);
        var applicationNameWithoutVersion = ApplicationName;
        var applicationVersion = ApplicationVersion(owner, executionOptions);

        // Without a manager the default session ID is used; with one, its SessionId may still be
        // empty, which triggers the exception below.
        var sessionId = mgr is null ? CustomerServiceClientUtility.DefaultSessionId : mgr?.SessionId;

        if (string.IsNullOrEmpty(sessionId))
        {
            // Thrown synchronously, before any Task is created, so the caller gets it directly and
            // not through the returned Task.
            throw new DraritixSystemException(owner, executionOptions, "itgenapp063", "Session ID is missing.");
        }

        var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

        // Built on the calling thread, so ManagedThreadId and TaskId describe the caller rather
        // than the background task that does the sending.
        var loggingMessage =
            new CustomerServiceLoggingMessage
            {
                ApplicationNameVersion = applicationNameVersion,
                ApplicationNameWithoutVersion = applicationNameWithoutVersion,
                ApplicationVersion = applicationVersion,
                ApplicationUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                ExceptionRaised = null,
                GuiIpV6AddressInternal = BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, mgr),
                GuiIpV6AddressExternal = BaseSystemHelper.GetIpV6AddressUserExternal(owner, executionOptions, mgr, draretro, iuid),
                GuiMachine = DeviceInfoUtility.MachineNameFull,
                GuiModule = applicationNameVersion,
                GuiAction = mgr?.LoggingGuiAction ?? "SendCustomerServiceMessage",
                GuiModuleName = applicationNameWithoutVersion,
                GuiModuleVersion = applicationVersion,
                GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                Draretro = draretro,
                Iuid = iuid,
                IsApplicationManaged = true,
                LastNK = null,
                Level = LoggingLevel.Failure,
                LicenseCode = licenseInfo?.LicenseContractCode,
                LicenseKeyIdentifier = licenseInfo?.Id,
                MessageCode = messageCode,
                Parameters = null,
                Partition = null,
                ProviderName = null,
                RefKey = null,
                RefTableCode = null,
                ShownToUser = false,
                DataContainerId = DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions),
                SqlStatement = null,
                StackTrace = null,
                TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions),
                UserMessageWithoutCode = messageText,
                WindowTitle = null,
                IpV6AddressExternalSender = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, mgr, draretro, iuid, false),
                IpV6PortExternalSender = default,
                SessionId = sessionId,
                ManagedThreadId = Environment.CurrentManagedThreadId,
                TaskId = System.Threading.Tasks.Task.CurrentId,
                LogonTimeUtc = mgr?.LastAuthenticatedTimeUtc,
                CallerAction = null,
                CallerMachineName = DeviceInfoUtility.MachineNameFull,
                CallerModule = applicationNameVersion,
                CallerLanguage = executionOptions.GuiLanguage,
                CallerOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                CallerUser = null,
                ProviderObjectId = null,
                ClientId = null,
                CallerClientInfo = null,
                CallerAudSid = null,
                CallerSid = null,
                CallerPort = null,
                CallerContext = null,
                CallerClientCharset = null,
                CallerClientDriver = null,
                CallerClientIdentifier = null,
                CallerClientVersion = null,
                CallerDatabase = null,
                CallerEvent = null,
                CallerLogonTime = null,
                CallerProcess = null,
                CallerProgram = null,
                PartyUid = null
            };

        // Sending runs on the thread pool; the returned Task completes when sending finishes and
        // carries any exception the send raises.
        return Task.Run(() =>
            CustomerServiceClientUtility.SendLoggingToCustomerService(
                owner
                , executionOptions
                , mgr
                , new CustomerServiceEnvelope<CustomerServiceLoggingMessage>(loggingMessage, null, true, true, loggingMessage.Iuid, loggingMessage.DataContainerId, true, true)
            ));
    }
}

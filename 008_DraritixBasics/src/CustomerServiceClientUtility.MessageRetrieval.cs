using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Utilities for communications with the customer service of Draritix.
/// </summary>
/// <exception cref="ValidationException">
/// Dependent on the method.
/// On issue: cannot communicate to customer service, internal situations not covered.
/// On user error: wrong information provided, out of the equation.
/// </exception>
public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// Retrieves the cached messages.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="draretro">
    /// Provider installation ID.
    /// </param>
    /// <param name="iuid">
    /// Provider usage ID.
    /// </param>
    /// <returns>
    /// The generic messages.
    /// </returns>
    public static GenericMessages GetGenericMessagesCached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string draretro,
        string iuid)
    {
        // Double-checked caching: this unlocked test lets callers skip the lock while the cache is
        // valid, so the lock is only taken on a miss or after expiry.
        if (null == _lastGenericMessages || DateTime.UtcNow > LastGenericMessageExpiryUtc)
            lock (_genericMessagesLock)
            {
                // Repeated under the lock so that threads which queued up behind the first refresh
                // reuse its result instead of each calling the customer service again.
                if (null == _lastGenericMessages || DateTime.UtcNow > LastGenericMessageExpiryUtc)
                {
                    // On a skipped call GetGenericMessages returns null, so the cache stays empty
                    // and every later call tries again.
                    _lastGenericMessages =
                        GetGenericMessages(owner, executionOptions, draretro, iuid);
                }
            }

        // The field is read outside the lock, so a caller can get the set of messages that was
        // current just before a refresh from another thread.
        return _lastGenericMessages;
    }

    /// <summary>
    /// Calls the customer service without caching. It sets LastGenericMessages and its expiry as a
    /// side effect, and callers rely on that.
    /// </summary>
    private static GenericMessages GetGenericMessages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string draretro,
        string iuid)
    {
        // When this state must not call the customer service, the method returns null instead of
        // an empty set. Callers must allow for null.
        if (GetNeverCallsCustomerService(owner, executionOptions))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Skip 'GetUserMessages' to avoid recursive loops.",
                "itgencsy284",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.CustomerServiceLoggerTags);

            return null;
        }

        // Start of the timing that is written to the trace below. It includes the whole round trip
        // and the construction of the envelope.
        var startUtc = DateTime.UtcNow;

        try
        {
            // With throwOnNotOk false, a response that is not OK can come back as null instead of
            // an exception. The null handling below turns that into an empty list.
            var envelope = new CustomerServiceEnvelope<RetrieveGenericMessagesRequest>(
                new RetrieveGenericMessagesRequest(),
                addresseeUrl: null, waitTillSent: true,
                forceSend: true,
                iuid: iuid, dataContainerId: null,
                isChangingCustomerServiceState: false,
                isRestartable: true);

            // No manager is passed, so this request goes to the public endpoint without a user
            // authentication.
            var response =
                SendRetrieveGenericMessagesToCustomerService(owner, executionOptions, null, envelope);

            // A null response or a null list becomes an empty list, so the Count below never
            // dereferences null.
            var messages =
                new GenericMessages {
                    Messages =
                        response?.GenericMessages ?? []
                };

            // The message list and its expiry are set together under one lock, so the pair always
            // belongs to the same response. This lock is a different object from the one
            // GetGenericMessagesCached takes.
            lock (CustomerServiceMessagesLocker)
            {
                LastGenericMessages = messages;
                // Without an expiry from the server, the cache lasts four hours: 4 * 60 * 60 =
                // 14,400 seconds from now.
                LastGenericMessageExpiryUtc = response?.DateExpiryUtc ?? DateTime.UtcNow.AddSeconds(4 * 60 * 60);
            }

            // Reads the shared property again instead of the local messages, so another thread
            // that stored in between decides this count.
            var countMessages = LastGenericMessages.Messages.Count;

            var timing =
                (DateTime.UtcNow - startUtc).TotalMilliseconds;

            // Separate trace texts and codes for an empty result and a result with messages. Only
            // the second one reports the expiry.
            if (countMessages == 0)
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved no generic messages in {timing:N0} ms.",
                    "itgencsy280",
                    LoggingLevel.Debug,
                    timingInMs: timing,
                    tag: LoggingTags.CustomerServiceLoggerTags);
            else
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved {countMessages:N0} generic messages in {timing:N0} ms, expires at {LastGenericMessageExpiryUtc}.",
                    "itgencsy281",
                    LoggingLevel.Debug,
                    timingInMs: timing,
                    tag: LoggingTags.CustomerServiceLoggerTags);

            // Returns the shared property, not the local object. Under concurrency this can be
            // another thread's result.
            return LastGenericMessages;
        }
        catch (Exception)
        {
            // Rethrows unchanged with the original stack. No translation into a
            // ValidationException happens for generic messages.
            throw;
        }
    }

    /// <summary>
    /// Retrieves the cached messages.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="cancellationToken">
    /// A token which can be used to signal cancellation.
    /// </param>
    /// <param name="draretro">
    /// Provider installation ID.
    /// </param>
    /// <param name="iuid">
    /// Provider usage ID.
    /// </param>
    /// <returns>
    /// A task to await on.
    /// </returns>
    public static async Task<GenericMessages> GetGenericMessagesCachedAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        CancellationToken cancellationToken,
        string draretro,
        string iuid
    )
    {
        // Unlike the synchronous variant there is no lock here, so concurrent callers can all miss
        // and each start a request. The last one to finish wins.
        if (null == _lastGenericMessages || DateTime.UtcNow > LastGenericMessageExpiryUtc)
            if (null == _lastGenericMessages || DateTime.UtcNow > LastGenericMessageExpiryUtc)
                _lastGenericMessages =
                    await RetrieveGenericMessagesAsync(owner, executionOptions, iuid, cancellationToken)
                        .ConfigureAwait(false);

        // Null when calls to the customer service are suppressed. An empty cache is retried on the
        // next call.
        return _lastGenericMessages;
    }

    /// <summary>
    /// Retrieve user messages to interact on with the user.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="manager">
    /// Manager for which to obtain a user authentication.
    /// </param>
    /// <param name="draretro">
    /// Provider installation ID.
    /// </param>
    /// <param name="iuid">
    /// Provider usage ID.
    /// </param>
    /// <param name="callerUser">
    /// Request: User ID of the caller.
    /// </param>
    /// <param name="callerAction">
    /// Request: Action for which the user a command was generated which has caused this call to the customer service.
    /// </param>
    /// <param name="callerApplUser">
    /// Request: Data container user of the caller.
    /// </param>
    /// <param name="callerMachine">
    /// Request: Machine of the caller.
    /// </param>
    /// <param name="callerModule">
    /// Request: Module of the caller.
    /// </param>
    /// <param name="callerOsUser">
    /// Request: OS user id and optional domain of the caller.
    /// </param>
    /// <param name="guiAction">
    /// Request: Sender's GUI action which has caused this call to the customer service.
    /// </param>
    /// <param name="guiIpV6AddressExt">
    /// Request: Sender's IPv6 address external. Obtains actual external IPv6 address using a service call to the customer service.
    /// </param>
    /// <param name="guiIpV6AddressInt">
    /// Request: Sender's IPv6 address internal.
    /// </param>
    /// <param name="guiMachine">
    /// Request: Sender's GUI machine.
    /// </param>
    /// <param name="guiModule">
    /// Request: Sender's GUI module at point of packaging.
    /// </param>
    /// <param name="guiOsUser">
    /// Request: Sender's OS user id and optional domain.
    /// </param>
    /// <param name="providerName">
    /// Request: Name of the provider for which user information is determined.
    /// Defaults to an empty string.
    /// Well-known names in the Draritix ecosystem are:
    /// - UBL4_2
    /// - SCIM2_0
    /// - DRARITIX_LICENSE_MANAGEMENT
    /// - DRARITIX_EXTENSOR
    /// - DRARITIX_MARKETING
    /// - AMAZON_AWS
    /// - CURSOR_AI
    /// - GITHUB_COPILOT
    /// - FACEBOOK_COMMERCE
    /// - GOOGLE_CLOUD
    /// - DRARITIX_SERVICE_FUNCTIONS
    /// - MICROSOFT_AZURE
    /// - MICROSOFT_GRAPH
    /// - MICROSOFT_OFFICE_365
    /// - APIS_GURU
    /// - LINKEDIN
    /// - OPENAI
    /// - APIFLASH
    /// - REPLIT
    /// - GIT
    /// - GOOGLE_MAIL
    /// - DRARITIX_SQL_DEVELOPER
    /// - DATE_ENGINE
    /// - GENERIC_ENGINE
    /// - INTERVAL_ENGINE
    /// - NUMBER_ENGINE
    /// - RANDOM_ENGINE
    /// - STRING_ENGINE
    /// - DRARITIX_AGENDA
    /// - MICROSOFT_DIAGNOSTICS
    /// - ACTION_NETWORK
    /// - DRARITIX_CONNECT
    /// - NONE
    /// </param>
    /// <param name="windowTitle">
    /// Request: Sender's GUI window title.
    /// </param>
    /// <param name="isConsultantLicense">
    /// Request: Is the user's license a consultant license.
    /// </param>
    /// <param name="isFreemiumLicense">
    /// Request: Is the user's license a freemium license.
    /// </param>
    /// <param name="isUnpaidLicense">
    /// Request: Is the user's license an unpaid license.
    /// </param>
    /// <param name="isPublicDataLicense">
    /// Request: Is the user's license a public data license.
    /// </param>
    /// <param name="isTrialLicense">
    /// Request: Is the user's license a trial license.
    /// </param>
    /// <param name="billingId">
    /// Request: The billing party mortal ID.
    /// </param>
    /// <param name="billingPoolIdentityId">
    /// Request: The billing identity mortal ID.
    /// </param>
    /// <param name="licenseContractCode">
    /// Request: Request: The code of the license agreement.
    /// </param>
    /// <param name="licenseKeyIdentifier">
    /// Request: License key identifier as stored in the license key.
    /// </param>
    /// <param name="dataContainerId">
    /// Request: ID of the data container for which the request was done.
    /// </param>
    /// <param name="buildTag">
    /// Request: Tag of source control repository for precompiled OEM packages such as the Draritix SQL Developer.
    /// </param>
    /// <param name="versionNumber">
    /// Request: Version number of the precompiled package.
    /// </param>
    /// <param name="versionLabel">
    /// Request: Version label of the precompiled package.
    /// </param>
    /// <param name="buildDateUtc">
    /// Request: UTC timestamp at which the current package was prepared.
    /// </param>
    /// <param name="event">
    /// Request: Event to retrieve messages for.
    /// Common events are:
    /// - <see cref="UserMessageEventTypes.AfterLogon"/>: Requests information for after user's sign-in, generally
    ///   messages which are displayed in a window after the logon in Draritix SQL Developer.
    /// </param>
    /// <param name="brand">
    /// The brand for which the call is made, defaults to the brand of the current call, otherwise Draritix.
    /// </param>
    /// <param name="settingsPersonFirstName">
    /// The first name of the user from the settings.
    /// </param>
    /// <param name="settingsPersonLastName">
    /// The last name of the user from the settings.
    /// </param>
    /// <param name="settingsPersonEmployer">
    /// The employer of the user from the settings.
    /// </param>
    /// <param name="settingsPersonEmailAddress">
    /// The e-mail address of the user from the settings.
    /// </param>
    /// <param name="settingsPersonEmailAddressSupportMessages">
    /// The e-mail address which was added in issue pages for support to link user actions to the user.
    /// </param>
    /// <param name="settingsPersonEmailAddressNews">
    /// Should the user get update information per e-mail.
    /// </param>
    /// <param name="settingsPersonGender">
    /// The gender of the user from the settings.
    /// </param>
    /// <param name="officeUserInformation">
    /// Office related user identification information.
    /// </param>
    /// <param name="poolIdentity">
    /// Request: Local Windows user name as seen by the connection from Draritix connect to access data sources.
    /// </param>
    /// <param name="guiLanguageCode">
    /// Request: The code of the language in use in the user interface.
    /// </param>
    /// <param name="osLanguageCode">
    /// Request: The code of the language in use from the current operating system.
    /// </param>
    /// <param name="settingsLastLanguage">
    /// Request: The last language the user has selected in the Draritix SQL Developer.
    /// </param>
    /// <param name="settingsPersonPhoneMobile">
    /// Request: The mobile phone number from the settings.
    /// </param>
    /// <param name="settingsPersonPhoneWork">
    /// Request: The work phone number from the settings.
    /// </param>
    /// <param name="guiModuleName">
    /// Request: Module name of the caller.
    /// </param>
    /// <param name="guiModuleVersion">
    /// Request: Module version of the caller.
    /// </param>
    /// <param name="cancellationToken">
    /// Provider which can be used to cancel the retrieval of user messages.
    /// </param>
    /// <returns>
    /// A structure with all mnessages and additional information.
    /// </returns>
    /// <exception cref="ValidationException">
    /// Dependent on the method.
    /// On issue: cannot communicate to customer service, internal situations not covered.
    /// On user error: wrong information provided, out of the equation.
    /// </exception>
    public static async Task<UserMessages> GetUserMessagesAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string draretro,
        string iuid,
        string callerUser,
        string callerAction,
        string callerApplUser,
        string callerMachine,
        string callerModule,
        string callerOsUser,
        string guiAction,
        IPAddress guiIpV6AddressExt,
        IPAddress guiIpV6AddressInt,
        string guiMachine,
        string guiModule,
        string guiOsUser,
        string providerName,
        string windowTitle,
        bool isConsultantLicense,
        bool isFreemiumLicense,
        bool isUnpaidLicense,
        bool isPublicDataLicense,
        bool isTrialLicense,
        string billingId,
        string billingPoolIdentityId,
        string licenseContractCode,
        string licenseKeyIdentifier,
        string dataContainerId,
        string buildTag,
        string versionNumber,
        string versionLabel,
        DateTime? buildDateUtc,
        string @event,
        string brand,
        string settingsPersonFirstName,
        string settingsPersonLastName,
        string settingsPersonEmployer,
        string settingsPersonEmailAddress,
        string settingsPersonEmailAddressSupportMessages,
        string settingsPersonEmailAddressNews,
        string settingsPersonGender,
        OfficeUserInformation officeUserInformation,
        string poolIdentity,
        string guiLanguageCode,
        string osLanguageCode,
        string settingsLastLanguage,
        string settingsPersonPhoneWork,
        string settingsPersonPhoneMobile,
        string guiModuleName,
        string guiModuleVersion,
        CancellationToken cancellationToken)
    {
        // When this state must not call the customer service, the method returns null and nothing
        // is registered.
        if (GetNeverCallsCustomerService(owner, executionOptions))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Skip 'GetUserMessagesAsync' to avoid recursive loops.",
                "itgencsy145",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.CustomerServiceLoggerTags);

            return null;
        }

        // The identifiers are registered before the request. They stay registered even when the
        // request or its translation later fails.
        RegisterDraretro(owner, executionOptions, draretro);
        RegisterIuid(owner, executionOptions, iuid);
        RegisterDataContainerId(owner, executionOptions, dataContainerId);
        RegisterGuiModule(owner, executionOptions, guiModule, guiModuleName, guiModuleVersion);

        // Start of the timing that is written to the trace below.
        var startUtc = DateTime.UtcNow;

        try
        {
            // With throwOnNotOk false, a response that is not OK can come back as null. It then
            // gives an empty message list instead of an exception.
            var envelope = new CustomerServiceEnvelope<RetrieveUserMessagesRequest>(
                new RetrieveUserMessagesRequest
                {
                    CallerUser = callerUser,
                    GuiMachine = guiMachine,
                    GuiModule = guiModule,
                    GuiModuleName = guiModuleName,
                    GuiModuleVersion = guiModuleVersion,
                    GuiOsUser = guiOsUser,
                    Draretro = draretro,
                    Iuid = iuid,
                    IpV6AddressExternalSender = null, // According to server.
                    IsConsultantLicense = isConsultantLicense,
                    IsUnpaidLicense = isUnpaidLicense,
                    IsFreemiumLicense = isFreemiumLicense,
                    IsPublicDataLicense = isPublicDataLicense,
                    IsTrialLicense = isTrialLicense,
                    BillingId = billingId,
                    BillingPoolIdentityId = billingPoolIdentityId,
                    LicenseContractCode = licenseContractCode,
                    LicenseKeyIdentifier = licenseKeyIdentifier,
                    DataContainerId = dataContainerId,
                    CallerAction = callerAction,
                    CallerApplUser = callerApplUser,
                    CallerMachine = callerMachine,
                    CallerModule = callerModule,
                    CallerOsUser = callerOsUser,
                    GuiAction = guiAction,
                    GuiIpV6AddressExternal = guiIpV6AddressExt,
                    GuiIpV6AddressInternal = guiIpV6AddressInt,
                    ProviderName = providerName,
                    WindowTitle = windowTitle,
                    BuildTag = buildTag,
                    VersionNumber = versionNumber,
                    VersionLabel = versionLabel,
                    BuildDateUtc = buildDateUtc,
                    Event = @event,
                    Brand = brand,
                    OfficeUserEmailAddress = officeUserInformation?.EmailAddress,
                    OfficeUserFirstName = officeUserInformation?.FirstName,
                    OfficeUserFriendlyName = officeUserInformation?.FriendlyName,
                    OfficeUserLastName = officeUserInformation?.LastName,
                    OfficeUserLogOnCode = officeUserInformation?.LogOnCode,
                    OfficeUserPhoneNumber = officeUserInformation?.PhoneNumber,
                    OfficeUserSigninNamePossibleAnonymized = officeUserInformation?.SigninNamePossiblyAnonymized,
                    OfficeUserOneDriveLogOnCode = officeUserInformation?.OneDriveLogOnCode,
                    OfficeUserDropboxLogOnCode = officeUserInformation?.DropboxLogOnCode,
                    OfficeUserGoogleDriveLogOnCode = officeUserInformation?.GoogleDriveLogOnCode,
                    OfficeUserIcloudLogOnCode = officeUserInformation?.IcloudLogOnCode,
                    UtcTime = DateTime.UtcNow,
                    SettingsPersonFirstName = settingsPersonFirstName,
                    SettingsPersonLastName = settingsPersonLastName,
                    SettingsPersonEmployer = settingsPersonEmployer,
                    SettingsPersonEmailAddress = settingsPersonEmailAddress,
                    SettingsPersonEmailAddressSupportMessages = settingsPersonEmailAddressSupportMessages,
                    SettingsPersonEmailAddressNews = settingsPersonEmailAddressNews,
                    SettingsPersonGender = settingsPersonGender,
                    PoolIdentity = poolIdentity,
                    GuiLanguageCode = guiLanguageCode,
                    OsLanguageCode = osLanguageCode,
                    SettingsLastLanguage = settingsLastLanguage,
                    SettingsPersonPhoneMobile = settingsPersonPhoneMobile,
                    SettingsPersonPhoneWork = settingsPersonPhoneWork,
                    SessionId = manager?.SessionId,
                    ApplicationNameWithoutVersion =
                        Application.GetApplicationName(owner, executionOptions, false),
                    ApplicationVersion =
                        Application.GetApplicationVersion(owner, executionOptions, false)
                },
                addresseeUrl: null, waitTillSent: true,
                forceSend: true,
                iuid: iuid,
                dataContainerId: dataContainerId,
                isChangingCustomerServiceState: false,
                isRestartable: true
            );

            // Cancellation through the token surfaces as an exception and so reaches the
            // event-specific translation in the catch block below.
            var response =
                await SendRetrieveUserMessagesToCustomerServiceAsync(owner, executionOptions, manager, envelope,
                        cancellationToken)
                    .ConfigureAwait(false);

            // Saved in a local so that the clock check and the result use the same instance.
            var myInformation = response?.MyInformation;

            var messages =
                new UserMessages
                {
                    Messages =
                        response?.UserMessages ?? [],
                    CryptoLicenseKeyUpdate = response?.CryptoLicenseKeyUpdate,
                    MyInformation = myInformation
                };

            // The clock deviation is only recorded when the server returned its own view of the
            // time. Otherwise any earlier deviation stays in place.
            if (null != myInformation)
                RegisterComputerClockDeviation(
                    owner,
                    executionOptions,
                    myInformation.LocalUtcTimeModified,
                    myInformation.UtcTime);

            // The shared result is replaced under a lock. Reads below go through the property
            // again.
            lock (_userMessagesLock)
            {
                LastUserMessages = messages;
            }

            var countMessages = LastUserMessages.Messages.Count;

            // The number of fatal messages is only reported in the trace; the caller decides what
            // a fatal message means.
            var countMessagesFatal = LastUserMessages.Messages.Count(n => n.Fatal);

            var timing =
                (DateTime.UtcNow - startUtc).TotalMilliseconds;

            // Separate trace codes for an empty and a non-empty result. Only the latter reports
            // remote time and external IP.
            if (countMessages == 0)
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved no user messages for license contract code '{licenseContractCode}' in {timing:N0} ms.",
                    "itgencsy146",
                    LoggingLevel.Debug,
                    timingInMs: timing,
                    tag: LoggingTags.CustomerServiceLoggerTags);
            else
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved {countMessages:N0} user messages ({countMessagesFatal:N0} fatal) for license contract code '{licenseContractCode}' in {timing:N0} ms. Remote time is {LastUserMessages?.MyInformation?.UtcTime} UTC and my Internet IP address is {LastUserMessages?.MyInformation?.ExternalIpV6Address}.",
                    "itgencsy147",
                    LoggingLevel.Debug,
                    timingInMs: timing,
                    tag: LoggingTags.CustomerServiceLoggerTags);

            return LastUserMessages;
        }
        catch (Exception e)
        {
            // Failures at startup get their own message code and text, so the user sees which
            // phase failed. The original code in e takes precedence over itgencsy016 when it has
            // one.
            if (@event == UserMessageEventTypes.Startup)
            {
                string userMessage;
                string hint;

                // Boot translations are only used once translations are resolved. Before that, the
                // built-in English default texts apply.
                if (Helpers.TranslationsIsResolved)
                {
                    userMessage = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy016_msg");
                    hint = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy016_hint");
                }
                else
                {
                    userMessage = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy016_msg", "The messages to display to user on startup could not be determined.");
                    hint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy016_hint", "Possibly an Draritix service is currently not available. Please check your Internet-connection. Otherwise try again in a few minutes.");
                }

                throw new ValidationException(
                    owner,
                    executionOptions,
                    ValidationException.GetMessageCodeDefaulted(e, "itgencsy016"),
                    userMessage, hint,
                    null,
                    null,
                    e);
            }

            // Same handling for the sign-in phase, with code itgencsy201.
            if (@event == UserMessageEventTypes.AfterLogon)
            {
                string userMessage;
                string hint;

                if (Helpers.TranslationsIsResolved)
                {
                    userMessage = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy201_msg");
                    hint = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy201_hint");
                }
                else
                {
                    userMessage = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy201_msg", "The messages to display to user after log on could not be determined.");
                    hint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy201_hint", "Possibly an Draritix service is currently not available. Please check your Internet-connection. Otherwise try again in a few minutes.");
                }

                throw new ValidationException(
                    owner, executionOptions,
                    ValidationException.GetMessageCodeDefaulted(e, "itgencsy201"),
                    userMessage,
                    hint,
                    null,
                    null,
                    e);
            }

            // Any other event ends up as a system exception, not a validation exception, and the
            // event name is carried along.
            string messageFail;
            string hintFail;

            if (Helpers.TranslationsIsResolved)
            {
                messageFail = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_basics_csy202_user_message");
                hintFail = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_basics_csy202_hint");
            }
            else
            {
                messageFail = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_basics_csy202_user_message", "The messages to display on a specific event could not be determined.");
                hintFail = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_basics_csy202_hint", "Possibly an Draritix service is currently not available. Please check your Internet-connection. Otherwise try again in a few minutes.");
            }

            throw new DraritixSystemException(
                owner, executionOptions,
                ValidationException.GetMessageCodeDefaulted(e, "itgencsy202"),
                messageFail,
                hintFail,
                null,
                @event,
                e);
        }
    }

    /// <summary>
    /// Get the data replicator messages.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="manager">
    /// Manager for which to obtain a user authentication.
    /// </param>
    /// <param name="draretro">
    /// Provider installation ID.
    /// </param>
    /// <param name="iuid">
    /// Provider usage ID.
    /// </param>
    /// <param name="licenseContractCode">
    /// The agreement code of this user of Draritix SQL Developer.
    /// </param>
    /// <param name="licenseKeyIdentifier">
    /// The license key identifier of this user of Draritix SQL Developer.
    /// </param>
    /// <param name="token">
    /// Token to proof requestor ownership of the provider usage.
    /// </param>
    /// <param name="minimumId">
    /// Optional minimum ID to use in the retrieve.
    /// </param>
    /// <param name="maximumId">
    /// Optional maximum ID to use in the retrieve.
    /// </param>
    /// <param name="getMessages">
    /// Should messages be returned.
    /// </param>
    /// <param name="deleteMessages">
    /// Should messages be deleted.
    /// </param>
    /// <param name="maximumNumberOfRowsToRetrieve">
    /// Optionally specifies the limit for number of messages to retrieve.
    /// </param>
    /// <param name="backingDataContainerId">
    /// The data container ID identifying a specific data container in scope of the license contract code.
    /// </param>
    /// <param name="receivingUrl">
    /// The URL to filter on for received messages.
    /// </param>
    /// <param name="action">
    /// The action type to filter on for received messages.
    /// </param>
    /// <param name="objectEntity">
    /// The object or entity to filter on for received messages.
    /// </param>
    /// <param name="applClientId">
    /// Client who executed the action on the data source.
    /// </param>
    /// <param name="providerName">
    /// Request: Name of the provider for which user information is determined.
    /// Defaults to an empty string.
    /// Well-known names in the Draritix ecosystem are:
    /// - UBL4_2
    /// - SCIM2_0
    /// - DRARITIX_LICENSE_MANAGEMENT
    /// - DRARITIX_EXTENSOR
    /// - DRARITIX_MARKETING
    /// - AMAZON_AWS
    /// - CURSOR_AI
    /// - GITHUB_COPILOT
    /// - FACEBOOK_COMMERCE
    /// - GOOGLE_CLOUD
    /// - DRARITIX_SERVICE_FUNCTIONS
    /// - MICROSOFT_AZURE
    /// - MICROSOFT_GRAPH
    /// - MICROSOFT_OFFICE_365
    /// - APIS_GURU
    /// - LINKEDIN
    /// - OPENAI
    /// - APIFLASH
    /// - REPLIT
    /// - GIT
    /// - GOOGLE_MAIL
    /// - DRARITIX_SQL_DEVELOPER
    /// - DATE_ENGINE
    /// - GENERIC_ENGINE
    /// - INTERVAL_ENGINE
    /// - NUMBER_ENGINE
    /// - RANDOM_ENGINE
    /// - STRING_ENGINE
    /// - DRARITIX_AGENDA
    /// - MICROSOFT_DIAGNOSTICS
    /// - ACTION_NETWORK
    /// - NONE
    /// </param>
    /// <param name="dataContainerId">
    /// ID of the data container for which the request was done.
    /// </param>
    /// <param name="applPartition">
    /// Tenant id at the provider.
    /// </param>
    /// <param name="guiLanguageCode">
    /// Multi-part alphanumeric language code as defined in RFC 4646 which is currently used.
    /// </param>
    /// <param name="minimumDateReceived">
    /// Minimum data received accepted in this retrieve.
    /// </param>
    /// <param name="maximumDateReceived">
    /// Maximum data received accepted in this retrieve.
    /// </param>
    /// <returns>
    /// A structure with all mnessages and additional information.
    /// </returns>
    public static List<DataReplicatorMessage> GetDataReplicatorMessages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string draretro,
        string iuid,
        string licenseContractCode,
        string licenseKeyIdentifier,
        string token,
        decimal? minimumId,
        decimal? maximumId,
        bool getMessages,
        bool deleteMessages,
        long? maximumNumberOfRowsToRetrieve,
        string backingDataContainerId,
        string receivingUrl,
        string action,
        string objectEntity,
        string applClientId,
        string providerName,
        string dataContainerId,
        string applPartition,
        DateTime? minimumDateReceived,
        DateTime? maximumDateReceived,
        string guiLanguageCode)
    {
        // When this state must not call the customer service, the method returns null before any
        // validation happens.
        if (GetNeverCallsCustomerService(owner, executionOptions))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Skip 'GetDataReplicatorMessages' to avoid recursive loops.",
                "itgencsy148",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.CustomerServiceLoggerTags);

            return null;
        }

        // The checks run in a fixed order: DRARETRO, agreement code, token, IUID, backing data
        // container. Only the first missing value is reported.
        if (string.IsNullOrEmpty(draretro))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy037",
                "Missing DRARETRO.");
        }

        if (string.IsNullOrEmpty(licenseContractCode))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy038",
                "Missing agreement code.");
        }

        if (string.IsNullOrEmpty(token))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy039",
                "Missing token.");
        }

        if (string.IsNullOrEmpty(iuid))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy040",
                "Missing IUID.");
        }

        if (string.IsNullOrEmpty(backingDataContainerId))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy208",
                "Missing backing data container ID.");
        }

        // The identifiers are registered before the manager check, so they are recorded even when
        // the manager is missing and the call fails.
        RegisterDraretro(owner, executionOptions, draretro);
        RegisterIuid(owner, executionOptions, iuid);
        RegisterDataContainerId(owner, executionOptions, dataContainerId);

        // A manager is required here, unlike for user messages, because billing, session and pool
        // identity are all read from it.
        if (manager == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencsy041",
                "Missing manager.");
        }

        try
        {
            // Module name and version come from the running application, not from the caller. The
            // module is registered under those values.
            var currentApplicationName = Application.GetApplicationName(owner, executionOptions, false);
            var currentVersionNumber   = Application.GetApplicationVersion(owner, executionOptions, false);

            var currentGuiModule =
                Application.GetApplicationNameWithVersion(owner, executionOptions, false);

            var currentGuiModuleName = currentApplicationName;
            var currentGuiModuleVersion = currentVersionNumber;

            RegisterGuiModule(owner, executionOptions, currentGuiModule, currentGuiModuleName, currentGuiModuleVersion);

            var requestObject =
                new RetrieveDataReplicatorMessagesRequest
                {
                    Draretro = draretro,
                    LicenseContractCode = licenseContractCode,
                    LicenseKeyIdentifier = licenseKeyIdentifier,
                    BackingDataContainerId = backingDataContainerId,
                    Token = token,
                    MinimumId = minimumId,
                    MaximumId = maximumId,
                    MaximumNumberOfRows = maximumNumberOfRowsToRetrieve,
                    GetMessages = getMessages,
                    DeleteMessages = deleteMessages,
                    ReceivingUrl = receivingUrl,
                    Action = action,
                    ObjectEntity = objectEntity,
                    ApplClientId = applClientId,
                    ProviderName = providerName,
                    DataContainerId = dataContainerId,
                    ApplPartition = applPartition,
                    MinimumDateReceived = minimumDateReceived,
                    MaximumDateReceived = maximumDateReceived,

                    Iuid = iuid,
                    GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
                    GuiMachine = DeviceInfoUtility.MachineNameFull,
                    GuiModule = currentGuiModule,
                    GuiModuleName = currentGuiModuleName,
                    GuiModuleVersion = currentGuiModuleVersion,
                    GuiAction = null, /* Internal, no GUI. */
                    TimeOccurredUtc = GetUtcNowCorrected(owner, executionOptions),
                    LogonTimeUtc = manager.LastAuthenticatedTimeUtc,
                    GuiIpAddressInternal = BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, manager)?.ToString(),
                    GuiIpAddressExternal = BaseSystemHelper.GetIpV6AddressUserExternal(owner, executionOptions, manager, draretro, iuid)?.ToString(),
                    IpAddressExternalSender = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretro, iuid, false)?.ToString(),
                    SqlStatement = null, /* Only used here, no execution performed. */
                    BillingId = manager.GetBillingId(owner, executionOptions),
                    BillingPoolIdentityId = manager.GetBillingPoolIdentityId(owner, executionOptions),
                    BillingReference = manager.GetBillingReference(owner, executionOptions),
                    SessionId = manager.SessionId,
                    ApplicationUser = null,
                    ApplicationName = currentApplicationName,
                    PoolIdentity = manager.GetPoolIdentity(owner, executionOptions),
                    ApplicationNameWithoutVersion = currentApplicationName,
                    ApplicationVersion = currentVersionNumber,
                    GuiLanguageCode = guiLanguageCode
                };

            // With throwOnNotOk true, a response that is not OK raises an exception. Enqueue
            // logging is off for this request.
            var envelope = new CustomerServiceEnvelope<RetrieveDataReplicatorMessagesRequest>(
                    requestObject,
                    addresseeUrl: null, waitTillSent: true,
                    forceSend: true,
                    iuid: requestObject.Iuid,
                    dataContainerId: requestObject.DataContainerId,
                    isChangingCustomerServiceState: true,
                    isRestartable: false
                );

            var response =
                SendRetrieveDataReplicatorMessagesToCustomerService(owner, executionOptions, manager, envelope);

            // Null when no response came back; callers must tell that apart from an empty list.
            return response?.DataReplicatorMessages;
        }
        catch (Exception e)
        {
            // The client ID is attached to the original exception before wrapping it, so it stays
            // available on the inner exception. A value that is already there is kept.
            e.Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-client-id",
                    applClientId);

            // Every failure, including the missing-value checks above the try, is wrapped the same
            // way; an existing message code in e takes precedence over itgencsy026.
            throw new ValidationException(
                    owner,
                    executionOptions,
                    ValidationException.GetMessageCodeDefaulted(e, "itgencsy026"),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csy026_user_message"),
                    null,
                    null,
                    null,
                    e);
        }
    }

    /// <summary>
    /// Sends the retrieve user messages request to customer service.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="manager">
    /// Manager for which to obtain a user authentication.
    /// </param>
    /// <param name="envelope">
    /// Message structure to send.
    /// </param>
    /// <returns>
    /// A structure with all mnessages and additional information.
    /// </returns>
    public static RetrieveUserMessagesResponse SendRetrieveUserMessagesToCustomerService(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<RetrieveUserMessagesRequest> envelope)
    {
        // A preset AddresseeUrl on the envelope wins. Otherwise the path is built from the DRARETRO of
        // the request, falling back to the installation's own DRARETRO.
        if (string.IsNullOrEmpty(envelope.AddresseeUrl))
        {
            var path =
                ConstructPath(
                    owner,
                    executionOptions,
                    "/api/system/usermessages/v3",
                    envelope.Message?.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

            envelope.AddresseeUrl = path;
        }

        // The timeout is 30,000 ms, which is 30 seconds.
        return
            CustomerServiceClientUtility.SendPackagedMessageToCustomerService<RetrieveUserMessagesRequest,
                RetrieveUserMessagesResponse>(owner, executionOptions, manager, envelope,
                30_000L);
    }

    /// <summary>
    /// Sends the retrieve generic messages request to customer service.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="manager">
    /// Manager for which to obtain a user authentication.
    /// </param>
    /// <param name="envelope">
    /// Message structure to send.
    /// </param>
    /// <returns>
    /// A structure with all mnessages and additional information.
    /// </returns>
    public static RetrieveGenericMessagesResponse SendRetrieveGenericMessagesToCustomerService(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<RetrieveGenericMessagesRequest> envelope)
    {
        // The generic request carries no DRARETRO, so the installation's own DRARETRO is always used for
        // the path.
        if (string.IsNullOrEmpty(envelope.AddresseeUrl))
        {
            var path =
                ConstructPath(
                    owner,
                    executionOptions,
                    "/api/system/genericmessages/v3",
                    DraretroUtility.GetDraretro(owner, executionOptions));

            envelope.AddresseeUrl = path;
        }

        // The timeout is 30,000 ms, which is 30 seconds.
        return
            CustomerServiceClientUtility.SendPackagedMessageToCustomerService<RetrieveGenericMessagesRequest,
                RetrieveGenericMessagesResponse>(
                owner,
                executionOptions,
                manager,
                envelope,
                30_000L);
    }

    /// <summary>
    /// Sends the retrieve user messages request to customer service.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="manager">
    /// Manager for which to obtain a user authentication.
    /// </param>
    /// <param name="envelope">
    /// Message structure to send.
    /// </param>
    /// <param name="cancellationToken">
    /// Provider which can be used to cancel the retrieval of user messages.
    /// </param>
    /// <returns>
    /// A structure with all mnessages and additional information.
    /// </returns>
    public static async Task<RetrieveUserMessagesResponse> SendRetrieveUserMessagesToCustomerServiceAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<RetrieveUserMessagesRequest> envelope,
        CancellationToken cancellationToken)
    {
        // A preset AddresseeUrl on the envelope wins. Otherwise the path is built from the DRARETRO of
        // the request, falling back to the installation's own DRARETRO.
        if (string.IsNullOrEmpty(envelope.AddresseeUrl))
        {
            var path =
                ConstructPath(
                    owner,
                    executionOptions,
                    "/api/system/usermessages/v3",
                    envelope.Message?.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

            envelope.AddresseeUrl = path;
        }

        // No explicit timeout is passed, unlike the synchronous variant; the token is the only way
        // shown here to stop the call.
        return await
            CustomerServiceClientUtility.PostEnvelopeMessageToCustomerServiceManagerAsync<RetrieveUserMessagesRequest,
                RetrieveUserMessagesResponse>(
                owner,
                executionOptions,
                manager,
                envelope,
                cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Sends the retrieve generic messages request to customer service.
    /// </summary>
    /// <param name="owner">
    /// The global state which is owned by the caller.
    /// </param>
    /// <param name="executionOptions">
    /// The execution statement to execute with and to inherit settings from and pass to sub-objects.
    /// </param>
    /// <param name="manager">
    /// Manager for which to obtain a user authentication.
    /// </param>
    /// <param name="envelope">
    /// Message structure to send.
    /// </param>
    /// <param name="cancellationToken">
    /// Provider which can be used to cancel the retrieval of user messages.
    /// </param>
    /// <returns>
    /// A structure with all mnessages and additional information.
    /// </returns>
    public static async Task<RetrieveGenericMessagesResponse> SendRetrieveGenericMessagesToCustomerServiceAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<RetrieveGenericMessagesRequest> envelope,
        CancellationToken cancellationToken)
    {
        // The generic request carries no DRARETRO, so the installation's own DRARETRO is always used for
        // the path.
        if (string.IsNullOrEmpty(envelope.AddresseeUrl))
        {
            var path =
                ConstructPath(
                    owner,
                    executionOptions,
                    "/api/system/genericmessages/v3",
                    DraretroUtility.GetDraretro(owner, executionOptions));

            envelope.AddresseeUrl = path;
        }

        return await
            CustomerServiceClientUtility.PostEnvelopeMessageToCustomerServiceManagerAsync<RetrieveGenericMessagesRequest,
                RetrieveGenericMessagesResponse>(
                owner,
                executionOptions,
                manager,
                envelope,
                cancellationToken).ConfigureAwait(false);
    }
}

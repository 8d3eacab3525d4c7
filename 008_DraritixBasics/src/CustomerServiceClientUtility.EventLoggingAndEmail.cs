/*
 * Sends event-logging messages, validates e-mail addresses and retrieves user messages through
 * Customer Service. Each public entry point first checks GetNeverCallsCustomerService; when that
 * is set it traces the skip and returns a neutral result without sending. Otherwise each request
 * is wrapped in a CustomerServiceEnvelope whose addressee path comes from ConstructPath and a
 * DRARETRO, and the envelope is handed to SendPackagedMessageToCustomerService. E-mail validation
 * and user-message retrieval first register the DRARETRO, IUID, data container and GUI module,
 * then send with both synchronous flags set. Two pieces of shared state are touched:
 * synchronousMessageCounter, incremented atomically per high-severity log message, and
 * LastUserMessages, written under _userMessagesLock.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Utilities to interact with Customer Service.
/// </summary>
public static partial class CustomerServiceClientUtility
{
  /// <summary>
  /// Sends the specified message to Customer Service.
  /// </summary>
  /// <param name="executionOptions">Options to influence query execution.</param>
  /// <param name="manager">Manager in charge of the providers.</param>
  /// <param name="owner">Instance owning this instance.</param>
  /// <param name="message"><see cref="CustomerServiceLoggingMessage" />.</param>
  /// <param name="forceWaitTillSent">Whether to response only after sent?</param>
  public static bool SendEventLoggingMessageToCustomerService(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, CustomerServiceLoggingMessage message, bool? forceWaitTillSent)
  {
    // The guard runs before any argument check, so while Customer Service calls are disabled even
    // a null message returns true instead of throwing. Returning true lets callers treat the
    // skipped send as a success.
    if (GetNeverCallsCustomerService(owner, executionOptions))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Skip 'SendEventLoggingMessageToCustomerService' to avoid recursive loops.", "itgencsy139", tags: LoggingTags.CustomerServiceLoggerTags);

      return true;
    }

    // Checks run in a fixed order: message, DRARETRO, IUID, GUI module name, GUI module version.
    // The first missing value throws with its own code, and no envelope is built or sent.
    if (message == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy056", "Missing message.");
    }

    if (string.IsNullOrEmpty(message.Draretro))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy050", "Missing DRARETRO on message.");
    }

    if (string.IsNullOrEmpty(message.Iuid))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy203", "Missing IUID on message.");
    }

    if (string.IsNullOrEmpty(message.GuiModuleName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy205", "Missing GUI module name on message.");
    }

    if (string.IsNullOrEmpty(message.GuiModuleVersion))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy206", "Missing GUI module version on message.");
    }

    // The path is built from the message's own DRARETRO, not the process DRARETRO. A message logged on
    // behalf of another customer therefore goes to that customer's endpoint.
    var path = ConstructPath(owner, executionOptions, EVENT_PATH, message.Draretro);

    // Both flags go to the envelope constructor. The precedence is: an explicit forceWaitTillSent
    // of true wins, then membership in _syntheticMessageCodes, then _syntheticMessageCodesForced
    // for preferSynchronous, with forceSynchronous decided by the message level.
    bool forceSynchronous;
    bool preferSynchronous;

    // The pattern `is true` lets both null and false fall through to the code- and level-based
    // rules.
    if (forceWaitTillSent is true)
    {
      forceSynchronous = true;
      preferSynchronous = true;
    }
    else
    {
      // A code in _syntheticMessageCodes sets both flags and skips the level switch entirely, so
      // such messages never advance synchronousMessageCounter. A null or empty code never matches
      // either set.
      if (!string.IsNullOrEmpty(message.MessageCode) && _syntheticMessageCodes.Contains(message.MessageCode))
      {
        forceSynchronous = true;
        preferSynchronous = true;
      }
      else
      {
        // Membership here only raises preferSynchronous. forceSynchronous is still decided by the
        // level switch below, so a message whose code is in this set but whose level is Info ends
        // up preferred but not forced.
        if (!string.IsNullOrEmpty(message.MessageCode) && _syntheticMessageCodesForced.Contains(message.MessageCode))
        {
          preferSynchronous = true;
        }
        else
        {
          preferSynchronous = false;
        }

        // Only Error, Failure and Security messages can become forced synchronous through
        // sampling. Every other level sends with forceSynchronous false.
        switch (message.Level)
        {
          case LoggingLevel.Error:
          case LoggingLevel.Failure:
          case LoggingLevel.Security:
            {
              // Sampling reads the counter before the increment further down. It is true only when
              // the counter is exactly 0, 10, 100 or 1000. For example, the first high-severity
              // message (counter 0) and the eleventh (counter 10) are sampled, while the second
              // (counter 1) is not. After the counter passes 1000, no further message is sampled.
              var preferSynch = synchronousMessageCounter switch
              {
                0 => true,
                10 => true,
                100 => true,
                1000 => true,
                _ => false,
              };

              // The network check uses the process DRARETRO from DraretroUtility, not the
              // message's own DRARETRO used for the path.
              var draretro = DraretroUtility.GetDraretro(owner, executionOptions);

              // Inside the Draritix network, the sampled synchronous send drops to asynchronous
              // and only a trace line records it. Outside that network, the sampled message blocks
              // until it is sent.
              if (LicenseUtility.IsWithinDraritixNetwork(owner, executionOptions, manager, draretro, "UNKNOWN", true, true))
              {
                // On this branch the sample decision only produces a trace line, and
                // forceSynchronous stays false whatever preferSynch is.
                if (preferSynch)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"The message with code '{message.MessageCode}' would normally be registered synchronous. Asynchronous since trusted network.", "itgencsy140", tags: LoggingTags.CustomerServiceLoggerTags);
                }

                forceSynchronous = false;
              }
              else
              {
                if (preferSynch)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Synchronous registration of message code '{message.MessageCode}' for natural key '{message.LastNK}'.", "itgencsy141", tags: LoggingTags.CustomerServiceLoggerTags);

                  forceSynchronous = true;
                }
                else
                {
                  forceSynchronous = false;
                }
              }

              // The counter advances for every message handled by this case, in both network
              // branches, so the sample positions count all Error, Failure and Security messages.
              // Interlocked keeps concurrent increments from being lost.
              Interlocked.Increment(ref synchronousMessageCounter);

              break;
            }
          default:
            {
              forceSynchronous = false;

              break;
            }
        }
      }
    }

    // A data container ID carried on the message takes precedence. Otherwise the default container
    // from DraretroBasicUtility is used.
    string dataContainerId;

    if (!string.IsNullOrEmpty(message.DataContainerId))
    {
      dataContainerId = message.DataContainerId;
    }
    else
    {
      dataContainerId = DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions);
    }

    // The path is fixed here, so the addressee defaulting in SendLoggingToCustomerService does not
    // apply. The envelope also carries the message's own IUID.
    var envelope = new CustomerServiceEnvelope<CustomerServiceLoggingMessage>(message, path, forceSynchronous, preferSynchronous, message.Iuid, dataContainerId, true, false);

    // The boolean returned is passed through unchanged from SendPackagedMessageToCustomerService.
    return SendPackagedMessageToCustomerService(owner, executionOptions, manager, envelope);
  }

  /// <summary>
  /// Sends the specified message to Customer Service.
  /// </summary>
  /// <param name="executionOptions">Options to influence query execution.</param>
  /// <param name="manager">Manager in charge of the providers.</param>
  /// <param name="owner">Instance owning this instance.</param>
  /// <param name="envelope">Envelope with the <see cref="CustomerServiceLoggingMessage" />.</param>
  public static bool SendLoggingToCustomerService(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, CustomerServiceEnvelope<CustomerServiceLoggingMessage> envelope)
  {
    // Same guard as the message-based overload: skipping still reports true to the caller.
    if (GetNeverCallsCustomerService(owner, executionOptions))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Skip 'SendLoggingToCustomerService' to avoid recursive loops.", "itgencsy142", tags: LoggingTags.CustomerServiceLoggerTags);

      return true;
    }

    // An addressee URL already set on the envelope is kept. When a default is built, it falls back
    // to the current DRARETRO if the envelope has no message.
    if (string.IsNullOrEmpty(envelope.AddresseeUrl))
    {
      var path = ConstructPath(owner, executionOptions, EVENT_PATH, envelope.Message?.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

      envelope.AddresseeUrl = path;
    }

    // Unlike SendEventLoggingMessageToCustomerService, the message fields are not checked here.
    // The envelope's synchronous flags are sent exactly as the caller set them.
    return SendPackagedMessageToCustomerService(owner, executionOptions, manager, envelope);
  }

  /// <summary>
  /// Verifies the formatting or MX-mail exchanger registration based on your e-mail address.
  /// </summary>
  /// <param name="executionOptions">Options to influence query execution.</param>
  /// <param name="manager">Manager in charge of the providers.</param>
  /// <param name="owner">Instance owning this instance.</param>
  /// <param name="draretro">Customer ID.</param>
  /// <param name="iuid">User ID.</param>
  /// <param name="dataContainerId">Data container ID.</param>
  /// <param name="emailAddress">E-mail address to validate.</param>
  /// <param name="verifyMxRecord">Verify MX record registration.</param>
  /// <param name="verifyARecord">Verify A record registration.</param>
  /// <param name="languageCode">Language code.</param>
  public static ValidateEmailAddressResponse ValidateEmailAddress(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string draretro, string iuid, string dataContainerId, string emailAddress, bool verifyMxRecord, bool verifyARecord, string languageCode)
  {
    // A skipped validation returns a response built with true and two fixed codes, so callers
    // receive a response object rather than an exception. The address is attached to the trace as
    // its data object.
    if (GetNeverCallsCustomerService(owner, executionOptions))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Skip 'ValidateEmailAddress' to avoid recursive loops.", "itgencsy143", tags: LoggingTags.CustomerServiceLoggerTags, dataObject: emailAddress);

      return new ValidateEmailAddressResponse(true, "itgencsy211", "itgencsy214");
    }

    // The registrations and the license lookup sit outside the try block. An exception from them
    // propagates unchanged instead of being wrapped in a ValidationException.
    RegisterDraretro(owner, executionOptions, draretro);
    RegisterIuid(owner, executionOptions, iuid);
    RegisterDataContainerId(owner, executionOptions, dataContainerId);

    // The license info may be null. The request reads it with ?., so the license contract code and
    // key identifier are then sent as null.
    var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

    try
    {
      // The GUI module name and version are the application name and version. The combined
      // name-with-version is registered as the GUI module before the request is built.
      var applicationName = Application.GetApplicationName(owner, executionOptions);
      var applicationVersion = Application.GetApplicationVersion(owner, executionOptions);
      var guiModule = Application.GetApplicationNameWithVersion(owner, executionOptions);
      var guiModuleName = applicationName;
      var guiModuleVersion = applicationVersion;

      RegisterGuiModule(owner, executionOptions, guiModule, guiModuleName, guiModuleVersion);

      // TimeOccurredUtc uses GetUtcNowCorrected rather than the raw clock. PoolIdentity falls back
      // to executionOptions.PoolIdentityId when the manager returns null.
      var requestMessage = new ValidateEmailAddressRequest
      {
        EmailAddress = emailAddress,
        Draretro = draretro,
        VerifyMxRecord = verifyMxRecord,
        VerifyARecord = verifyARecord,

        LicenseContractCode = licenseInfo?.LicenseContractCode,
        LicenseKeyIdentifier = licenseInfo?.Id,
        ApplicationName = applicationName,
        ApplicationVersion = applicationVersion,
        Iuid = iuid,
        GuiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain,
        GuiMachine = DeviceInfoUtility.MachineNameFull,
        GuiModule = guiModule,
        GuiModuleName = guiModuleName,
        GuiModuleVersion = guiModuleVersion,
        TimeOccurredUtc = GetUtcNowCorrected(owner, executionOptions),
        PoolIdentity = manager.GetPoolIdentity(owner, executionOptions) ?? executionOptions.PoolIdentityId,
        DataContainerID = dataContainerId,
        LanguageCode = languageCode,
      };

      // A null addressee lets SendValidateEmailAddressToCustomerService fill in the validate-email
      // path. Both synchronous flags are true because the caller needs the response before
      // returning.
      var envelope = new CustomerServiceEnvelope<ValidateEmailAddressRequest>(requestMessage, null, true, true, requestMessage.Iuid, requestMessage.DataContainerID, false, true);

      var response = SendValidateEmailAddressToCustomerService(owner, executionOptions, manager, envelope);

      // A null response is turned into a response built with false and fallback codes, so a
      // missing reply reads as a result rather than an exception.
      var result = response ?? new ValidateEmailAddressResponse(false, "itgencsy212", "itgencsy213");

      DraritixTrace.WriteLine(owner, executionOptions, $"Validate email address '{emailAddress}' on MX {verifyMxRecord}, on {verifyARecord} result: {result.Valid} (source {result.SourceCode}, message code '{result.MessageCode}').", "itgencsy144", tags: LoggingTags.CustomerServiceLoggerTags, dataObject: emailAddress);

      return result;
    }
    catch (Exception e)
    {
      // Any exception inside the try is wrapped, including failures from the application-name
      // lookups or the trace line. The person identification becomes the exception's natural key.
      var personIdentification = GetPersonIdentification(owner, executionOptions);

      // The translation key and fallback code depend on whether a DNS check was requested. If MX
      // or A verification was asked for, csy027 and itgencsy027 are used; otherwise csy015 and
      // itgencsy015. Either way, the address is formatted into the user message.
      if (verifyMxRecord || verifyARecord)
      {
        throw new ValidationException(owner, executionOptions, ValidationException.GetMessageCodeDefaulted(e, "itgencsy027"), StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csy027_user_message_par1"), emailAddress), naturalKey: personIdentification, innerException: e);
      }

      throw new ValidationException(owner, executionOptions, ValidationException.GetMessageCodeDefaulted(e, "itgencsy015"), StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csy015_user_message_par1"), emailAddress), naturalKey: personIdentification, innerException: e);
    }
  }

  /// <summary>
  /// Sends the specified message to Customer Service.
  /// </summary>
  /// <param name="envelope">Message to send.</param>
  /// <param name="executionOptions">Options to influence query execution.</param>
  /// <param name="manager">Manager in charge of the providers.</param>
  /// <param name="owner">Instance owning this instance.</param>
  public static ValidateEmailAddressResponse SendValidateEmailAddressToCustomerService(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, CustomerServiceEnvelope<ValidateEmailAddressRequest> envelope)
  {
    // An addressee already set on the envelope is kept. Otherwise the v2 validate-email path is
    // built from the request's DRARETRO, falling back to the process DRARETRO when the envelope
    // has no message.
    if (string.IsNullOrEmpty(envelope.AddresseeUrl))
    {
      var path = ConstructPath(owner, executionOptions, "/api/system/validateemail/v2", envelope.Message?.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions));

      envelope.AddresseeUrl = path;
    }

    // The typed overload's response is returned as-is, null included. ValidateEmailAddress maps a
    // null here to an invalid result.
    return SendPackagedMessageToCustomerService<ValidateEmailAddressRequest, ValidateEmailAddressResponse>(owner, executionOptions, manager, envelope, 30000);
  }

  /// <summary>
  /// Copies the caller-supplied values into a RetrieveUserMessagesRequest, sends it synchronously,
  /// stores the outcome in LastUserMessages and returns it. Null is returned only when Customer
  /// Service calls are disabled. Failures become exceptions whose type and text depend on the event
  /// value.
  /// </summary>
  public static UserMessages? GetUserMessages(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string draretro, string iuid, string callerUser, string callerAction, string callerApplUser, string callerMachine, string callerModule, string callerOsUser, string guiAction, IPAddress guiIpV6AddressExt, IPAddress guiIpV6AddressInt, string guiMachine, string guiModule, string guiOsUser, string providerName, string windowTitle, bool isConsultantLicense, bool isFreemiumLicense, bool isUnpaidLicense, bool isPublicDataLicense, bool isTrialLicense, string billingId, string billingPoolIdentityId, string licenseContractCode, string licenseKeyIdentifier, string dataContainerId, string buildTag, string versionNumber, string versionLabel, DateTime? buildDateUtc, string _event, string brand, string settingsPersonFirstName, string settingsPersonLastName, string settingsPersonEmployer, string settingsPersonEmailAddress, string settingsPersonEmailAddressSupportMessages, string settingsPersonEmailAddressNews, string settingsPersonGender, OfficeUserInformation officeUserInformation, string poolIdentity, string guiLanguageCode, string osLanguageCode, string settingsLastLanguage, string settingsPersonPhoneWork, string settingsPersonPhoneMobile, string guiModuleName, string guiModuleVersion)
  {
    if (GetNeverCallsCustomerService(owner, executionOptions))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Skip 'GetUserMessages' to avoid recursive loops.", "itgencsy232", tags: LoggingTags.CustomerServiceLoggerTags);

      return null;
    }

    // Registration happens outside the try block, so its failures are not translated by the
    // event-specific handlers below.
    RegisterDraretro(owner, executionOptions, draretro);
    RegisterIuid(owner, executionOptions, iuid);
    RegisterDataContainerId(owner, executionOptions, dataContainerId);
    RegisterGuiModule(owner, executionOptions, guiModule, guiModuleName, guiModuleVersion);

    // This timestamp measures the round trip that is reported in milliseconds in the trace lines.
    var before = DateTime.UtcNow;

    try
    {
      // IpV6AddressExternalSender is always sent as null. UtcTime uses the uncorrected
      // DateTime.UtcNow, unlike the corrected time in ValidateEmailAddress. Office user fields
      // become null when officeUserInformation is null, and SessionId is null when manager is
      // null.
      var requestMessage = new RetrieveUserMessagesRequest
      {
        CallerUser = callerUser,
        GuiMachine = guiMachine,
        GuiModule = guiModule,
        GuiModuleName = guiModuleName,
        GuiModuleVersion = guiModuleVersion,
        GuiOsUser = guiOsUser,
        Draretro = draretro,
        Iuid = iuid,

        IpV6AddressExternalSender = null,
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
        Event = _event,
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
        ApplicationNameWithoutVersion = Application.GetApplicationName(owner, executionOptions),
        ApplicationVersion = Application.GetApplicationVersion(owner, executionOptions),
      };

      // The envelope takes its IUID and data container from the parameters, and its null addressee
      // is left for SendRetrieveUserMessagesToCustomerService to fill.
      var envelope = new CustomerServiceEnvelope<RetrieveUserMessagesRequest>(requestMessage, null, true, true, iuid, dataContainerId, false, true);

      var responseMessage = SendRetrieveUserMessagesToCustomerService(owner, executionOptions, manager, envelope);

      // A null response still yields a UserMessages object, with an empty message list, a null
      // license key update and null information. It is then traced as zero messages.
      var myInformation = responseMessage?.MyInformation;
      var result = new UserMessages();
      result.Messages = responseMessage?.UserMessages ?? new();
      result.CryptoLicenseKeyUpdate = responseMessage?.CryptoLicenseKeyUpdate;
      result.MyInformation = myInformation;

      // The remote information supplies LocalUtcTimeModified and UtcTime, which are passed to
      // RegisterComputerClockDeviation to record the local clock's deviation.
      if (myInformation != null)
      {
        RegisterComputerClockDeviation(owner, executionOptions, myInformation.LocalUtcTimeModified, myInformation.UtcTime);
      }

      // The lock serializes writes to the shared LastUserMessages, which other callers of this
      // class may also replace.
      lock (_userMessagesLock)
      {
        LastUserMessages = result;
      }

      var count = LastUserMessages.Messages.Count;
      // The fatal count is used only in the trace text.
      var countFatal = LastUserMessages.Messages.Count(n => n.Fatal);
      var duration = (DateTime.UtcNow - before).TotalMilliseconds;

      // An empty result gets a shorter trace line. A non-empty result also reports the fatal
      // count, the remote UTC time and the external IPv6 address.
      if (count == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved no user messages for license contract code '{licenseContractCode}' in {duration:N0} ms.", "itgencsy233", elapsedTime: duration, tags: LoggingTags.CustomerServiceLoggerTags);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {count:N0} user messages ({countFatal:N0} fatal) for license contract code '{licenseContractCode}' in {duration:N0} ms. Remote time is {LastUserMessages?.MyInformation?.UtcTime} UTC and my Internet IP address is {LastUserMessages?.MyInformation?.ExternalIpV6Address}.", "itgencsy234", elapsedTime: duration, tags: LoggingTags.CustomerServiceLoggerTags);
      }

      // The shared LastUserMessages is returned, not the local result variable.
      return LastUserMessages;
    }
    catch (Exception e)
    {
      // Exceptions are mapped by event. Startup uses the csy016 texts with fallback code
      // itgencsy235, and AfterLogon uses the csy201 texts with itgencsy236. Any other event throws
      // a DraritixSystemException with itgencsy237 and passes the event along.
      if (_event == UserMessageEventTypes.Startup)
      {
        string messageText;
        string messageHint;

        // When Helpers.Translations is resolved, the boot translations are used. Otherwise
        // TranslationsUtility supplies the English defaults given inline, so a message can still
        // be shown before translations are loaded.
        if (Helpers.TranslationsIsResolved)
        {
          messageText = Helpers.Translations!.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy016_msg");
          messageHint = Helpers.Translations!.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy016_hint");
        }
        else
        {
          messageText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy016_msg", "The messages to display to user on startup could not be determined.");
          messageHint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy016_hint", "Possibly an Draritix service is currently not available. Please check your Internet-connection. Otherwise try again in a few minutes.");
        }

        throw new ValidationException(owner, executionOptions, ValidationException.GetMessageCodeDefaulted(e, "itgencsy235"), messageText, messageHint, innerException: e);
      }

      if (_event == UserMessageEventTypes.AfterLogon)
      {
        string messageText;
        string messageHint;

        // Same translation fallback as the startup case, using the after-logon keys and texts.
        if (Helpers.TranslationsIsResolved)
        {
          messageText = Helpers.Translations!.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy201_msg");
          messageHint = Helpers.Translations!.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy201_hint");
        }
        else
        {
          messageText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy201_msg", "The messages to display to user after log on could not be determined.");
          messageHint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_csy201_hint", "Possibly an Draritix service is currently not available. Please check your Internet-connection. Otherwise try again in a few minutes.");
        }

        throw new ValidationException(owner, executionOptions, ValidationException.GetMessageCodeDefaulted(e, "itgencsy236"), messageText, messageHint, innerException: e);
      }

      // This is reached for every event other than Startup and AfterLogon, null included. It
      // carries the csy202 user message and hint together with the event value.
      throw new DraritixSystemException(owner, executionOptions, ValidationException.GetMessageCodeDefaulted(e, "itgencsy237"), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csy202_user_message"), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csy202_hint"), null, _event, innerException: e);
    }
  }
}

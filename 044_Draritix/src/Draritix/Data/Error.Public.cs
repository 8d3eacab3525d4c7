/*
 * Public helpers on the error utility. DiagnoseImageOutOfMemoryException always throws a
 * translated ValidationException that names a source and byte size and wraps the given exception.
 * The GetUserMessages methods retrieve user messages from the customer service, synchronously and
 * asynchronously. Two more methods map a LoggingLevel to a translated label and to a MessageType.
 * The user-message methods gather the logged-on user, application name and version, languages,
 * assembly build data, device addresses, license flags, billing and pool identities and the stored
 * support-person settings, and pass them all in one call to CustomerServiceClientUtility. The
 * shorter overloads only add a null SQL execution step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Error handling utility class.
/// </summary>
public partial class Error
{
    /// <summary>
    /// Check if there is an image with OutOfMemoryException.
    /// </summary>
    public Exception DiagnoseImageOutOfMemoryException(
                      GlobalState owner
                    , ExecutionOptions executionOptions
                    , Exception ex, System.IO.Stream ms, String source, Int32 sizeBytes
                    )
    {
        // The method never returns normally: it always throws. The translated template receives
        // source as its first and sizeBytes as its second format argument, and ex becomes the
        // inner exception so the original failure stays attached.
        throw new ValidationException(
            owner
            , executionOptions
            , "itgeneuy152"
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_sql_euy001_user_message_par2").FormatSafe(source, sizeBytes)
            , null
            , null
            , null
            , ex);
    }

    /// <summary>
    /// Get the user messages.
    /// </summary>
    public UserMessages? GetUserMessages(
        GlobalState owner
        , ExecutionOptions executionOptions
        , String _event
    ) {
        // The cast to SqlExecutionStep? picks the overload with an execution step, rather than
        // recursing into this one.
        return
            GetUserMessages(
                owner
                , executionOptions
                , (SqlExecutionStep?) null
                , _event
                );
    }
     
    /// <summary>
    /// Get the user messages.
    /// </summary>
    public UserMessages? GetUserMessages(
          GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep? sqlExecutionStep
        , String _event)
        {
            // The manager comes from this instance's data context. Every use of it below is
            // null-conditional, so a context without a manager still yields a request, with nulls
            // for the manager-derived fields.
            IProviderManager manager =
                DataContext.GetConnectionManager(owner, executionOptions);

            // The same log-on code is sent twice, once as the database log-on and once as the
            // application log-on. No separate database identity is resolved here.
            string? theUserLogOnOnApplication =
                manager?.GetApplicationUserInfo(owner, executionOptions)?.LogOnCode;

            string? logOnCodeOnDatabase =
                theUserLogOnOnApplication;

            string applicationName =
                Application.GetApplicationName(owner, executionOptions, false, null);

            string applicationNameWithVersion =
                Application.GetApplicationNameWithVersion(owner, executionOptions, false, null);

            // When the application cannot report a name with version yet, the last non-empty one
            // remembered by HandleUnexpectedException is used; it may still be null if no
            // exception has been handled yet.
            if (string.IsNullOrEmpty(applicationNameWithVersion))
            {
                applicationNameWithVersion =
                    LastApplicationNameWithVersionNonNull;
            }

            // This is the language of the user as known to the active connection provider. The
            // operating-system language below comes from LastResortProvider and is sent
            // separately.
            string guiOsUserLanguageCode =
                ((IDataProvider?)manager?.ActiveConnectionProvider)
                    ?.GetUserInformation(owner, executionOptions)
                    ?.Language;

            string userLastOperatingSystemLanguageCode =
                LastResortProvider.GetLastResortLanguage(owner, executionOptions);

            // Passing false for the last argument of these Application and AssemblyInfo calls
            // matches the other callers in this class; the build tag, four-digit version, label,
            // build date and product below are all read from this one result.
            AssemblyInfo? topLevelAssemblyInfo =
                AssemblyInfo.GetTopLevelAssemblyInformation(
                    owner
                    , executionOptions
                    , false
                    );

            // Draretro feeds both the Iuid lookup and the external user address lookup, so it is
            // resolved once and reused.
            String? draretro =
                DraretroUtility.GetDraretro(owner, executionOptions);

            String? iuid =
                IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

            // A null license info turns each license flag below into false through the == true
            // comparisons, rather than into null.
            var licenseInfo =
                LicenseUtility.GetLicenseInfo(owner, executionOptions);

            // The arguments are positional, so their order must match
            // CustomerServiceClientUtility.GetUserMessages exactly. GuiMachine and the domain
            // logon code are each passed twice, and the data container falls back to the default
            // one when no provider supplies it. The person settings come from ErrorConstants,
            // which the Error constructor seeds from installation user data.
            return CustomerServiceClientUtility.GetUserMessages(
                owner
                , executionOptions
                , manager
                , draretro
                , iuid
                , logOnCodeOnDatabase
                , null
                , theUserLogOnOnApplication
                , GuiMachine
                , applicationName
                , DeviceInfoUtility.UserLogonCodeWithDomain
                , null
                , BaseSystemHelper
                    .GetIpV6AddressUserExternal(
                        owner
                        , executionOptions
                        , manager
                        , draretro
                        , iuid)
                , BaseSystemHelper
                    .GetIpV6AddressUserInternal(
                        owner
                        , executionOptions
                        , manager)
                , GuiMachine
                , applicationNameWithVersion
                , DeviceInfoUtility.UserLogonCodeWithDomain
                , manager?.ActiveConnectionProvider?.Name
                , null
                , LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant")
                , licenseInfo?.IsFreemiumLicense == true
                , licenseInfo?.IsUnpaidLicense == true
                , licenseInfo?.IsOpenDataLicense == true
                , licenseInfo?.IsTrialLicense == true
                , manager?.GetBillingId(owner, executionOptions)
                , manager?.GetBillingPoolIdentityId(owner, executionOptions)
                , licenseInfo?.LicenseContractCode
                , licenseInfo?.Id
                , manager?.ActiveConnectionProvider?.DataContainerId ??
                    DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions)
                , topLevelAssemblyInfo?.BuildTag
                , topLevelAssemblyInfo?.GetVersionFourDigits(owner, executionOptions)
                , topLevelAssemblyInfo?.VersionLabel
                , topLevelAssemblyInfo?.BuildDateUtc
                , _event
                , ProductBrand.GetApplicationBrand(owner, executionOptions).Code
                , ErrorConstants.SettingsPersonFirstName
                , ErrorConstants.SettingsPersonLastName
                , ErrorConstants.SettingsPersonEmployer
                , ErrorConstants.SettingsPersonEmailAddress
                , ErrorConstants.SettingsPersonEmailAddressSupportMessages
                , ErrorConstants.SettingsPersonEmailAddressNews
                , ErrorConstants.SettingsPersonGender
                , BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, manager, null)
                , manager?.GetPoolIdentity(owner, executionOptions)
                , guiOsUserLanguageCode
                , userLastOperatingSystemLanguageCode
                , ErrorConstants.SettingsLastLanguage
                , ErrorConstants.SettingsPersonPhoneWorkNumber
                , ErrorConstants.SettingsPersonPhoneMobileNumber
                , topLevelAssemblyInfo?.Product
                , topLevelAssemblyInfo?.VersionLabel
            );
        }

    /// <summary>
    /// Get the user messages asynchronously.
    /// </summary>
    public Task<UserMessages?> GetUserMessagesAsync(
        GlobalState owner
        , ExecutionOptions executionOptions
        , String _event
        , CancellationToken cancellationToken
        )
    {
        // The plain null here binds to the SqlExecutionStep? parameter of the five-argument
        // overload.
        return
            GetUserMessagesAsync(
                owner
                , executionOptions
                , null
                , _event
                , cancellationToken
                );
    }
    
    /// <summary>
    /// Get the user messages asynchronously.
    /// </summary>
    public async Task<UserMessages?> GetUserMessagesAsync(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep? sqlExecutionStep
        , String _event
        , CancellationToken cancellationToken
    ) {
        // The asynchronous version gathers exactly the same values as the synchronous
        // GetUserMessages, and all of these lookups run synchronously. Only the final customer
        // service call is awaited.
        IProviderManager manager =
            DataContext.GetConnectionManager(owner, executionOptions);

        string? theUserLogOnOnApplication =
            manager?.GetApplicationUserInfo(owner, executionOptions)?.LogOnCode;

        string? logOnCodeOnDatabase =
            theUserLogOnOnApplication;

        string applicationName =
            Application.GetApplicationName(owner, executionOptions, false, null);

        string applicationNameWithVersion =
            Application.GetApplicationNameWithVersion(owner, executionOptions, false, null);

        // Same fallback as the synchronous version: the last non-empty name with version recorded
        // by HandleUnexpectedException.
        if (string.IsNullOrEmpty(applicationNameWithVersion))
        {
            applicationNameWithVersion =
                LastApplicationNameWithVersionNonNull;
        }

        string? guiOsUserLanguageCode =
            ((IDataProvider?)manager?.ActiveConnectionProvider)
                ?.GetUserInformation(owner, executionOptions)
                ?.Language;

        string userLastOperatingSystemLanguageCode =
            LastResortProvider.GetLastResortLanguage(owner, executionOptions);

        AssemblyInfo? topLevelAssemblyInfo =
            AssemblyInfo.GetTopLevelAssemblyInformation(
                owner
                , executionOptions
                , false
            );

        string? draretro =
            DraretroUtility.GetDraretro(owner, executionOptions);

        string? iuid =
            IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

        var licenseInfo =
            LicenseUtility.GetLicenseInfo(owner, executionOptions);

        // The argument list mirrors the synchronous call, with the cancellation token added at the
        // end. ConfigureAwait(false) lets the continuation run without capturing the caller's
        // synchronization context.
        return await CustomerServiceClientUtility.GetUserMessagesAsync(
            owner
            , executionOptions
            , manager
            , draretro
            , iuid
            , logOnCodeOnDatabase
            , null
            , theUserLogOnOnApplication
            , GuiMachine
            , applicationName
            , DeviceInfoUtility.UserLogonCodeWithDomain
            , null
            , BaseSystemHelper
                .GetIpV6AddressUserExternal(
                    owner
                    , executionOptions
                    , manager
                    , draretro
                    , iuid)
            , BaseSystemHelper
                .GetIpV6AddressUserInternal(
                    owner
                    , executionOptions
                    , manager)
            , GuiMachine
            , applicationNameWithVersion
            , DeviceInfoUtility.UserLogonCodeWithDomain
            , manager?.ActiveConnectionProvider?.Name
            , null
            , LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant")
            , licenseInfo?.IsFreemiumLicense == true
            , licenseInfo?.IsUnpaidLicense == true
            , licenseInfo?.IsOpenDataLicense == true
            , licenseInfo?.IsTrialLicense == true
            , manager?.GetBillingId(owner, executionOptions)
            , manager?.GetBillingPoolIdentityId(owner, executionOptions)
            , licenseInfo?.LicenseContractCode
            , licenseInfo?.Id
            , manager?.ActiveConnectionProvider?.DataContainerId ??
              DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions)
            , topLevelAssemblyInfo?.BuildTag
            , topLevelAssemblyInfo?.GetVersionFourDigits(owner, executionOptions)
            , topLevelAssemblyInfo?.VersionLabel
            , topLevelAssemblyInfo?.BuildDateUtc
            , _event
            , ProductBrand.GetApplicationBrand(owner, executionOptions).Code
            , ErrorConstants.SettingsPersonFirstName
            , ErrorConstants.SettingsPersonLastName
            , ErrorConstants.SettingsPersonEmployer
            , ErrorConstants.SettingsPersonEmailAddress
            , ErrorConstants.SettingsPersonEmailAddressSupportMessages
            , ErrorConstants.SettingsPersonEmailAddressNews
            , ErrorConstants.SettingsPersonGender
            , BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, manager, null)
            , manager?.GetPoolIdentity(owner, executionOptions)
            , guiOsUserLanguageCode
            , userLastOperatingSystemLanguageCode
            , ErrorConstants.SettingsLastLanguage
            , ErrorConstants.SettingsPersonPhoneWorkNumber
            , ErrorConstants.SettingsPersonPhoneMobileNumber
            , topLevelAssemblyInfo?.Product
            , topLevelAssemblyInfo?.VersionLabel
            , cancellationToken
            ).ConfigureAwait(false);
    }

    /// <summary>
    /// Retrieve a translated human readable string from the adminisration of a given message code level.
    /// </summary>
    /// <param name="owner">Object owning the globally stored items.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="dataContext">Data context to use.</param>
    /// <param name="lvl">Adminisration level to translate.</param>
    public static String GetTranslationFromLoggingLevel(
        GlobalState owner
        , ExecutionOptions executionOptions
        , DataContextBase dataContext
        , LoggingLevel lvl
        )
    {
        // Each level maps to its own translation key; any value outside the listed cases falls
        // back to the info key. For example, LoggingLevel.Failure gives the translation of
        // "fenladex_failure".
        String key;

        switch (lvl)
        {
            case LoggingLevel.Audit                      : key = "fenladex_audit"; break;
            case LoggingLevel.Debug                      : key = "fenladex_debug"; break;
            case LoggingLevel.Error                      : key = "fenladex_error"; break;
            case LoggingLevel.Failure                    : key = "fenladex_failure"; break;
            case LoggingLevel.Info                       : key = "fenladex_info"; break;
            case LoggingLevel.License                    : key = "fenladex_license"; break;
            case LoggingLevel.Unknown                    : key = "fenladex_unknown"; break;
            case LoggingLevel.Warning                    : key = "fenladex_warning"; break;
            case LoggingLevel.Security                   : key = "fenladex_security"; break;
            default : key = "fenladex_info"; break;
        }

        // The dataContext argument takes no part in the lookup; the translation comes only from
        // Helpers.Translations.
        return ((ITranslator)Helpers.Translations).
            GetTranslationOfKey(
                owner
                , executionOptions
                , key);
    }

    /// <summary>
    /// Retrieve a message type which is restricted to the (outdated) options provided by the admin.
    /// </summary>
    /// <param name="lvl">Adminisration level to translate.</param>
    public static MessageType GetMessageTypeFromLoggingLevel(LoggingLevel lvl)
    {
        // Several levels collapse into MessageType.Information: Audit, Debug, Info, License and
        // any unlisted value. Only Error, Warning and Security keep a type of their own.
        switch (lvl)
        {
            case LoggingLevel.Audit                      : return MessageType.Information;
            case LoggingLevel.Debug                      : return MessageType.Information;
            case LoggingLevel.Error                      : return MessageType.Error;
            // Failure and Unknown both map to Exclamation. Error alone maps to MessageType.Error.
            case LoggingLevel.Failure                    : return MessageType.Exclamation;
            case LoggingLevel.Info                       : return MessageType.Information;
            case LoggingLevel.License                    : return MessageType.Information;
            case LoggingLevel.Unknown                    : return MessageType.Exclamation;
            case LoggingLevel.Warning                    : return MessageType.Warning;
            case LoggingLevel.Security                   : return MessageType.Security;
            default : return MessageType.Information;
        }
    }
}

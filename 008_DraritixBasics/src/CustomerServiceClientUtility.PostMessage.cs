/*
 * Sends a byte payload to a Customer Service URL by HTTP POST and returns the answer as text,
 * optionally checking that the answer ends with an expected suffix and removing it. Payloads over
 * 30,000,000 bytes are never posted. For those, a failure event is built from the execution
 * options, the provider manager, license data and device information, handed to
 * SendEventLoggingMessageToCustomerService, and the method then returns null. All other payloads
 * go through SendDirect. Any exception leaving that path, including the suffix mismatch error
 * raised here, gets the request's URL, user agent, expected suffix, compress flag and MIME type
 * added to its Data before it is rethrown. A trace activity covers the whole call.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Draritix.Basics.Properties;

namespace Draritix.Basics;

/// <summary>
///    Utilities regarding the Draritix Customer Service.
/// </summary>
public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// Returns one of three things: the raw answer, the answer with expectedAnswerEnd cut off when
    /// a suffix is given, or null for an oversized payload. userAgent must be non-empty. timeoutMs,
    /// cookies and mimeType are passed on to SendDirect unchanged.
    /// </summary>
    private static string PostMessageToCustomerServiceUrl(
        GlobalState?             owner,
        ExecutionOptions?        executionOptions,
        IBasicProviderManager?   manager,
        string                    url,
        byte[]                    uncompressedData,
        string?                   iuid,
        string?                   dataContainerId,
        string                    userAgent,
        bool                      isChangingCustomerServiceState,
        bool                      isRestartable,
        string?                   expectedAnswerEnd = null,
        bool                      compress          = false,
        long                      timeoutMs         = 30000L,
        string                    mimeType          = "application/x-www-form-urlencoded",
        System.Net.CookieContainer? cookies         = null)
    {
        // Declared with using so the activity ends on every exit: the early return for oversized
        // data, a normal return, or an exception thrown from any branch.
        using var childScope = TraceActivity.Start(owner, executionOptions, "post to Customer Service", ActivityKind.Client, null);

        // Checked before the size limit, so a missing user agent throws even for a payload that
        // would only be logged and never sent.
        if (string.IsNullOrEmpty(userAgent))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencsy220", "Missing user agent.");
        }

        // The comparison is strictly greater than. A payload of exactly 30,000,000 bytes is still
        // posted, while 30,000,001 bytes takes this logging path.
        if (uncompressedData.Length > 30000000)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Skip message of {uncompressedData.Length:N0} bytes since it is too large for the server to handle. Log event instead.", "itgencsy067", LoggingLevel.Failure, tags: LoggingTags.CustomerServiceLoggerTags, value1: uncompressedData.Length);
            
            // Fetched once and reused for both external address lookups and for the message's
            // Draretro field.
            var draretroForLogging                                 = DraretroUtility.GetDraretro(owner, executionOptions);
            RegisterIuid(owner, executionOptions, iuid);
            RegisterDataContainerId(owner, executionOptions, dataContainerId);
            IPAddress      ipV6AddressForLoggingExternal;
            string         machineNameForLoggingForLogging;
            ushort?        portForLoggingExternal;
            // When the options carry a GUI external address, the message uses that address, its
            // port, and its database string as the machine name. Otherwise the device's own
            // external address is looked up, the port stays null and the full machine name of this
            // device is used.
            if (executionOptions!.GuiExternalIpV6Address != null)
            {
                ipV6AddressForLoggingExternal = executionOptions!.GuiExternalIpV6Address;
                portForLoggingExternal        = executionOptions!.GuiExternalIpV6Port;
                machineNameForLoggingForLogging = executionOptions!.GuiExternalIpV6Address.GetDatabaseString()!;
            }
            else
            {
                ipV6AddressForLoggingExternal = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretroForLogging, iuid);
                portForLoggingExternal        = null;
                machineNameForLoggingForLogging = DeviceInfoUtility.MachineNameFull;
            }

            string guiModuleForLogging;
            string guiModuleNameForLogging;
            string guiModuleVersionForLogging;
            // Module name and version are each taken from the options when present. A missing name
            // falls back to "Draritix Customer Service". A missing version falls back to the
            // application version when a name is given, and to the top-level file version when
            // neither is given.
            if (!string.IsNullOrEmpty(executionOptions!.GuiModuleName) && !string.IsNullOrEmpty(executionOptions!.GuiModuleVersion))
            {
                guiModuleForLogging        = $"{executionOptions!.GuiModuleName} {executionOptions!.GuiModuleVersion}";
                guiModuleNameForLogging    = $"{executionOptions!.GuiModuleName}";
                guiModuleVersionForLogging = $"{executionOptions!.GuiModuleVersion}";
            }
            else if (!string.IsNullOrEmpty(executionOptions!.GuiModuleName))
            {
                guiModuleVersionForLogging = Application.GetApplicationVersion(owner, executionOptions, false);
                guiModuleNameForLogging    = $"{executionOptions!.GuiModuleName}";
                guiModuleForLogging        = $"{guiModuleNameForLogging} {guiModuleVersionForLogging}";
            }
            else if (!string.IsNullOrEmpty(executionOptions!.GuiModuleVersion))
            {
                guiModuleForLogging        = $"Draritix Customer Service {executionOptions!.GuiModuleVersion}";
                guiModuleNameForLogging    = "Draritix Customer Service";
                guiModuleVersionForLogging = $"{executionOptions!.GuiModuleVersion}";
            }
            else
            {
                guiModuleForLogging        = "Draritix Customer Service";
                guiModuleNameForLogging    = "Draritix Customer Service";
                guiModuleVersionForLogging = $"{AssemblyInfo.GetTopLevelFileVersion(owner, executionOptions)}";
            }


            // The resolved module string, name and version are registered here and also stored in
            // the logging message below, so both use the same fallback result.
            RegisterGuiModule(owner, executionOptions, guiModuleForLogging, guiModuleNameForLogging, guiModuleVersionForLogging);

            string guiOsUserForLogging;
            // An empty OS user in the options counts as missing and falls back to the current
            // logon code with domain.
            if (!string.IsNullOrEmpty(executionOptions!.GuiOsUser))
            {
                guiOsUserForLogging = executionOptions!.GuiOsUser!;
            }
            else
            {
                guiOsUserForLogging = DeviceInfoUtility.UserLogonCodeWithDomain;
            }

            string guiActionForLogging;
            // Takes the first non-empty value in this order: the options' GuiAction, the manager's
            // LoggingGuiAction, then this method's name. With a null manager the ?. makes the
            // middle check fail, so the method name is used.
            if (!string.IsNullOrEmpty(executionOptions.GuiAction))
            {
                guiActionForLogging = executionOptions.GuiAction;
            }
            else if (!string.IsNullOrEmpty(manager?.LoggingGuiAction))
            {
                guiActionForLogging = manager?.LoggingGuiAction;
            }
            else
            {
                guiActionForLogging = nameof(PostMessageToCustomerServiceUrl);
            }

            // This lookup runs whichever GUI address branch was taken. The sender fields therefore
            // always describe this device, while GuiIpV6AddressExternal may come from the options
            // instead.
            var ipV6AddressForLoggingExternalSender = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretroForLogging, iuid);
            var applicationNameVersion              = Application.GetApplicationName(owner, executionOptions, false);
            var licenseInfo                         = LicenseUtility.GetLicenseInfo(owner, executionOptions);
            // Only UserMessageWithoutCode describes the payload, giving its size and URL. The
            // level is Failure and the event is flagged as not shown to the user. Caller fields
            // fall back to this process when no manager is given: SessionId becomes
            // DefaultSessionId, CallerUser becomes the logon code with domain, and LogonTimeUtc
            // stays null. The billing, pool, request and caller details are copied from the
            // execution options.
            var loggingMessage = new CustomerServiceLoggingMessage
                                  {
                                      ApplicationNameVersion         = applicationNameVersion,
                                      ApplicationUser                = DeviceInfoUtility.UserLogonCodeWithDomain,
                                      ExceptionRaised                = null,
                                      GuiIpV6AddressInternal         = BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, manager),
                                      GuiIpV6AddressExternal         = ipV6AddressForLoggingExternal,
                                      GuiIpV6PortExternal            = portForLoggingExternal,
                                      GuiMachine                     = machineNameForLoggingForLogging,
                                      GuiModule                      = guiModuleForLogging,
                                      GuiModuleName                  = guiModuleNameForLogging,
                                      GuiModuleVersion               = guiModuleVersionForLogging,
                                      GuiOsUser                      = guiOsUserForLogging,
                                      GuiAction                      = guiActionForLogging,
                                      Draretro                           = draretroForLogging,
                                      Iuid                           = iuid,
                                      IsApplicationManaged           = true,
                                      LastNK                         = null,
                                      Level                          = LoggingLevel.Failure,
                                      LicenseCode                    = licenseInfo?.LicenseContractCode,
                                      LicenseKeyIdentifier           = licenseInfo?.Id,
                                      MessageCode                    = "itgencsy057",
                                      Parameters                     = null,
                                      Partition                      = null,
                                      ProviderName                   = null,
                                      RefKey                         = null,
                                      RefTableCode                   = null,
                                      ShownToUser                    = false,
                                      DataContainerId                = null,
                                      SqlStatement                   = null,
                                      StackTrace                     = null,
                                      TimeOccurredUtc                = GetUtcNowCorrected(owner, executionOptions),
                                      UserMessageWithoutCode         =
                                          $"Message of {uncompressedData.Length:N0} bytes can not be processed (URL {url}).",
                                      WindowTitle                    = null,
                                      IpV6AddressExternalSender      = ipV6AddressForLoggingExternalSender,
                                      IpV6PortExternalSender         = null,
                                      SessionId                      = manager?.SessionId ?? DefaultSessionId,
                                      ManagedThreadId                = System.Environment.CurrentManagedThreadId,
                                      TaskId                         = Task.CurrentId,
                                      LogonTimeUtc                   = manager?.LastAuthenticatedTimeUtc,
                                      CallerAction                   = "PostMessageToCustomerServiceUrl",
                                      CallerMachineName              = DeviceInfoUtility.MachineNameFull,
                                      CallerModule                   = applicationNameVersion,
                                      CallerLanguage                 = null,
                                      CallerOsUser                   = DeviceInfoUtility.UserLogonCodeWithDomain,
                                      CallerUser                     = manager?.GetUserLogOnCode(owner, executionOptions) ?? DeviceInfoUtility.UserLogonCodeWithDomain,
                                      ClientId                       = null,
                                      BillingId                      = executionOptions.BillingId,
                                      BillingPoolIdentityId          = executionOptions.BillingPoolIdentityId,
                                      BillingReference               = executionOptions.BillingReference,
                                      PoolIdentity                   = executionOptions.PoolIdentityId,
                                      RequestId                      = executionOptions.RequestId,
                                      TraceId                        = TraceActivity.GetTraceId(),
                                      InboundCorrelationIds          = executionOptions.InboundCorrelationIds,
                                      CallerClientInfo               = executionOptions.CallerClientInfo,
                                      CallerAudSid                   = executionOptions.CallerAudSid,
                                      CallerSid                      = executionOptions.CallerSid,
                                      CallerPort                     = executionOptions.CallerPort,
                                      CallerContext                  = executionOptions.CallerContext,
                                      CallerClientCharset            = executionOptions.CallerClientCharset,
                                      CallerClientDriver             = executionOptions.CallerClientDriver,
                                      CallerClientIdentifier         = executionOptions.CallerClientIdentifier,
                                      CallerClientVersion            = executionOptions.CallerClientVersion,
                                      CallerDatabase                 = executionOptions.CallerDatabase,
                                      CallerEvent                    = executionOptions.CallerEvent,
                                      CallerLogonTime                = executionOptions.CallerLogonTime,
                                      CallerProcess                  = executionOptions.CallerProcess,
                                      CallerProgram                  = executionOptions.CallerProgram,
                                      PartyUid                       = executionOptions.PartyUid
                                  };

            // The size problem is reported through the separate event logging path instead of
            // posting the oversized data.
            SendEventLoggingMessageToCustomerService(owner, executionOptions, manager, loggingMessage, true);
            
            // The null! suppresses the non-nullable return type. Callers must be ready to receive
            // null in the oversized case instead of an answer.
            return null!;
        }

        //
        // Do not use tools here especially for disabled Customer Service since this would
        // otherwise retrigger the Customer Service with its exception looping issue.
        //
        try
        {
            // The two trace variants differ only in whether the expected suffix is named. Both
            // pass the URL through AnonymizeUrlWhenExternal before writing it, and both record the
            // payload size as value1.
            if (string.IsNullOrEmpty(expectedAnswerEnd))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Post {uncompressedData.Length:N0} bytes of data to URL '{HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, url)}'. Compress: {compress}.", "itgencsy068", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags, value1: uncompressedData.Length);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Post {uncompressedData.Length:N0} bytes of data to URL '{HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, url)}' expecting the answer to contain '{expectedAnswerEnd}'. Compress: {compress}", "itgencsy069", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags, value1: uncompressedData.Length);
            }
            
            // Hands SendDirect the URL, the data, the user agent, the timeout, the cookie
            // container, the two media type strings and the method "POST". Its returned string is
            // the answer checked below.
            var receivedAnswer = SendDirect(owner, executionOptions, manager, url,
                                            uncompressedData,
                                            userAgent,
                                            false,
                                            timeoutMs, 
                                            cookies,
                                            "application/json",
                                            mimeType,
                                            "POST");

            if (!string.IsNullOrEmpty(expectedAnswerEnd))
            {
                // When a suffix is expected, a null or empty answer also fails. Example: with
                // expectedAnswerEnd "OK", the answer "12OK" passes, while "OK1" or an empty answer
                // throws.
                if (string.IsNullOrEmpty(receivedAnswer) || !receivedAnswer.EndsWith(expectedAnswerEnd))
                {
                    // The forums URL is null when no license info is available. FormatSafe inserts
                    // it, null or not, into the translated hint.
                    var communityForumsUrl = LicenseUtility.GetLicenseInfo(owner, executionOptions)?.Supporter.GetCommunityForumsUrl(owner, executionOptions);
                    var errorMessage       = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy001_msg");
                    var hint               = Helpers.Translations.GetTranslationOfKeyBoot(owner, executionOptions, "fenladex_csy001_hint2")!.FormatSafe(communityForumsUrl);
                    var exception = new ValidationException(owner, executionOptions, "itgencsy001", errorMessage, hint);
                        
                    // The raw answer is attached so the mismatch can be inspected. This exception
                    // then goes through the catch below and gains the request details as well.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                                    "draritix-datautility-post-url-received-answer",
                                                    receivedAnswer);

                    throw exception;
                }

                // Cuts the suffix off with a range. Answer "12OK" with suffix "OK" gives "12",
                // since its length 4 minus 2 leaves 2 characters.
                return receivedAnswer[..^expectedAnswerEnd.Length];
            }

            // Without an expected suffix the answer is returned unchecked, even when it is empty
            // or null.
            return receivedAnswer!;
        }
        catch (Exception e)
        {
            // Every exception from the try block gets the request parameters attached under fixed
            // keys, whether it came from SendDirect, a trace call or the validation error above.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-url",            url);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-user-agent",     userAgent);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-expected-answer", expectedAnswerEnd);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-compress",        compress);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-post-message-mime-type",       mimeType);

            // A bare throw keeps the original exception object and its stack trace, so callers see
            // the actual failure, now carrying the added Data entries.
            throw;
        }
    }
}

/*
 * Works out the remote client address and port of a TDS connection and checks whether that address
 * is allowed by a database's list of authorized client IPs. ValidateClientIpAccessAsync hands the
 * matching to DatabaseHelper. When there is no match it either returns false or records a
 * rate-limited event and throws a ValidationException. GetAccessibleDatabasesAsync uses the pieces
 * together: it lists the user's databases from the cloud service and resolves address and port
 * once. It then validates every database concurrently in non-throwing mode and returns only the
 * allowed ones, sorted by name.
 */
using System.Net;
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using System.Threading;
using System.Threading.Tasks;
using System;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;
using Draritix.Web.Core.Lists;
using System.Collections.Generic;
using System.Linq;

namespace AddressBlocking;

internal static class ClientAddressHelper
{

    public static System.Net.IPAddress? GetRemoteClientIpAddress(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions
        , Draritix.Data.IProviderManager? manager, TdsCloudServerHelper tdsServerHelper)
    {
        var actualClientIpV6Address = tdsServerHelper.ServerConnectionStatistics.RemoteIPv6Address;

        if (actualClientIpV6Address == null || IPAddress.IsLoopback(actualClientIpV6Address))
            actualClientIpV6Address = tdsServerHelper.ServerConnectionStatistics.RemoteIPv6AddressCustomerService;

        return actualClientIpV6Address;
    }

    /// <summary>
    /// Returns the remote port exactly as the connection statistics hold it; it is null when the
    /// statistics carry no port.
    /// </summary>
    public static UInt16? GetRemoteClientPort(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions
        , Draritix.Data.IProviderManager? manager, TdsCloudServerHelper tdsServerHelper)
    {
        var actualClientIpV6Port = tdsServerHelper.ServerConnectionStatistics.RemoteIpPort;

        return actualClientIpV6Port;
    }

    /// <summary>
    /// The label is the address's database string, or "INTERNET" when no address can be resolved,
    /// then "#", then the user name. For example, a null address and user "u1" give "INTERNET#u1".
    /// </summary>
    public static string BuildClientLabel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions
        , Draritix.Data.IProviderManager connectionManager, TdsCloudServerHelper tdsServerHelper
        , string userName)
    {
        var actualClientIpV6Address = GetRemoteClientIpAddress(owner, executionOptions, connectionManager, tdsServerHelper);
        var actualClientIpV6Port = GetRemoteClientPort(owner, executionOptions, connectionManager, tdsServerHelper);

        return (actualClientIpV6Address?.GetDatabaseString()
                   ?? "INTERNET")
               + "#"
               + userName;

    }

    /// <summary>
    /// Returns true only when the helper reports a match. Otherwise it returns false when
    /// throwException is false. When throwException is true it registers an event and throws, so
    /// with throwing enabled it never returns false.
    /// </summary>
    internal static async Task<bool> ValidateClientIpAccessAsync(Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
            , ServerConfig serverConfig
            , TdsCloudServerHelper tdsServerHelper
            , Draritix.Data.IProviderManager? manager
            , IPAddress? actualClientIpV6Address, UInt16? actualClientIpV6Port, string externalClientIpAddressListText
            , string databaseName, string databaseLabel
            , string? userName
            , bool throwException
            , CancellationToken cancellationToken
        )
    {
            (actualClientIpV6Address, bool matchesClientIpInConnectString) =
                DatabaseHelper.GetClientIpAddressPresentInList(owner, executionOptions, manager, actualClientIpV6Address, actualClientIpV6Port, externalClientIpAddressListText);

            // The match check comes before the empty-list check, so an empty list still passes if
            // the helper reports a match. The helper's returned address also replaces the
            // caller's, and every later message uses it.
            if (matchesClientIpInConnectString)
                return true;

            // A null or empty list returns or throws here, before the no-match trace further down,
            // so this case is never traced as a plain mismatch.
            if (string.IsNullOrEmpty(externalClientIpAddressListText))
            {
                // Oops, apparently empty content of secret for authorized IP addresses.

                if (!throwException)
                    return false;

                const string errorCode = "itgentsr090";
                const string userMessageTranslationKey = "fenladex_uss_tsr090_user_message_par1";

                // These parameters go to the event registrar together with the translation key, so
                // the stored event can be rendered again from the key instead of from the
                // formatted text.
                string[] userMessageTranslationParameters = [ databaseName ];

                var userMessage = ((ITranslator)Helpers.Translations)
                    .GetTranslationOfKey(owner, executionOptions, userMessageTranslationKey)
                    .FormatSafe(databaseName);
                var hint = ((ITranslator)Helpers.Translations)
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tsr090_hint_par3")
                    .FormatSafe(actualClientIpV6Address, databaseName, "*");

                // Failures are counted per error code and user. A null user name interpolates as
                // empty, giving "itgentsr090#", so all anonymous failures share one counter.
                var temporaryErrorCounterKey = $"{errorCode}#{userName}";

                // 900 seconds is a 15-minute rate-limiting window for this counter.
                const int rateLimitingInSeconds = 900;

                // The exception is built first but thrown only after registration has been
                // awaited, so the event is recorded before the caller sees the failure. If
                // registration throws, that exception propagates instead.
                var validationException = new ValidationException(owner, executionOptions
                    , errorCode
                    , userMessage
                    , hint
                    , null
                    , databaseLabel
                    , innerException: null
                    );

                await EventRegistrar.RegisterAsync(owner, executionOptions, serverConfig, tdsServerHelper, manager
                    , userName, false, DateTime.UtcNow, errorCode, userMessage, true, false, userName, false
                    , temporaryErrorCounterKey, rateLimitingInSeconds
                    , null, null, null, null
                    , actualClientIpV6Address?.GetDatabaseString()
                    , null, null, null, null, null, null, null, null, null
                    , cancellationToken, userMessageTranslationKey, userMessageTranslationParameters).ConfigureAwait(false);

                throw validationException;
            }

            // No match.

            DraritixTrace.WriteLine(owner, executionOptions
                , $"Validate client IP address '{actualClientIpV6Address}' failed: client IP address not found in list. Allowed: {externalClientIpAddressListText}.",
                "itgentsr091", LoggingLevel.Warning
                , null, null, null, null
                , LoggingTags.UniversalSqlServerTags);

            // The warning trace above is written even when throwException is false, so every
            // non-throwing mismatch still leaves a log entry.
            if (!throwException)
                return false;

            {
                // This block mirrors the empty-list case with its own error code and keys. The
                // message is formatted with the client address and the hint with the database
                // name.
                const string errorCode = "itgentsr092";
                const string userMessageTranslationKey = "fenladex_uss_tsr092_user_message_par1";
                string[] userMessageTranslationParameters = [ actualClientIpV6Address?.ToString() ];

                var userMessage = ((ITranslator)Helpers.Translations)
                    .GetTranslationOfKey(owner, executionOptions, userMessageTranslationKey)
                    .FormatSafe(actualClientIpV6Address);
                var hint = ((ITranslator)Helpers.Translations)
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tsr092_hint_par1")
                    .FormatSafe(databaseName);

                var temporaryErrorCounterKey = $"{errorCode}#{userName}";

                const int rateLimitingInSeconds = 900;

                var validationException = new ValidationException(owner, executionOptions
                    , errorCode
                    , userMessage
                    , hint
                    , null
                    , databaseLabel
                    , innerException: null
                    );

                await EventRegistrar.RegisterAsync(owner, executionOptions, serverConfig, tdsServerHelper, manager
                    , userName, false, DateTime.UtcNow, errorCode, userMessage, true, false, userName, false
                    , temporaryErrorCounterKey, rateLimitingInSeconds
                    , null, null, null, null
                    , actualClientIpV6Address?.GetDatabaseString()
                    , null, null, null, null, null, null, null, null, null
                    , cancellationToken, userMessageTranslationKey, userMessageTranslationParameters).ConfigureAwait(false);

                throw validationException;
            }
        }

    /// <summary>
    /// Returns the token from the execution options when it is set, and CancellationToken.None
    /// otherwise.
    /// </summary>
    public static CancellationToken GetCancellationToken(Draritix.Basics.GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions, global::Draritix.UniversalSQL.Server.Integration.TdsCloudServerHelper? tdsServerHelper = null)
    {
        if (executionOptions.CancellationToken != default)
            return executionOptions.CancellationToken;

        return CancellationToken.None;
    }

    public static async Task<PartyDatabaseModel[]> GetAccessibleDatabasesAsync(Draritix.Basics.GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions
        , global::Draritix.UniversalSQL.Server.Integration.TdsCloudServerHelper tdsServerHelper
        , Draritix.Data.IProviderManager manager, System.Threading.CancellationToken cancellationToken)
    {
            // With no user context the user name is null; it is passed on unchanged to the listing
            // and to each validation.
            var userName = tdsServerHelper.UserContext?.Username;

            var config = StaticContext.Config;

            var userDatabases = await CloudServiceFacade
                .ListPartyDatabases(owner, executionOptions, config
                    , tdsServerHelper, Draritix.Cloud.Shared.Models.Paging.CreateExternalItems(false)
                    , userName, null, cancellationToken).ConfigureAwait(false);

            // A null listing is treated as a system failure rather than as an empty result.
            if (userDatabases is null)
            {
                throw new DraritixSystemException(owner, executionOptions
                    , "itgentsr103"
                    , $"Missing databases."
                );
            }

            DraritixTrace.WriteLine(owner, executionOptions
                , $"Found {userDatabases.NumberOfRows:N0} databases available to user.",
                "itgentsr104", LoggingLevel.Debug
                , null, null, null
                , userDatabases.NumberOfRows
                , LoggingTags.UniversalSqlServerTags);

            // Address and port are resolved once and shared by every database check below, so all
            // databases are judged against the same client address.
            var actualClientIpV6Address = GetRemoteClientIpAddress(owner, executionOptions, manager, tdsServerHelper);
            var actualClientIpV6Port = GetRemoteClientPort(owner, executionOptions, manager, tdsServerHelper);

                // All filter the invalid databases.

                var filtered = await Task.WhenAll(userDatabases.Data
                    .Select(async x => (
                        x,
                        await ValidateClientIpAccessAsync(owner, executionOptions, config, tdsServerHelper, null
                            ,
                            actualClientIpV6Address, actualClientIpV6Port, x.ExternalClientIpAddressList, x.Name, x.Label
                            , userName, false, cancellationToken).ConfigureAwait(false)))).ConfigureAwait(false);

                // Each check ran with throwException false, so a disallowed database yields false
                // instead of aborting the whole listing. Task.WhenAll keeps the input order, and
                // only tuples whose validation result is true are kept.
                PartyDatabaseModel[] databases = filtered.Where(x => x.Item2).Select(x => x.Item1).ToArray();

                // Comparer<string>.Default compares names culture-sensitively and places a null
                // name before any other.
                Array.Sort(databases, (u, v) =>
                    Comparer<string>.Default.Compare(u.Name, v.Name));

                // When no database passes the check, the result is an empty array, not null.
                return databases;
        }
}

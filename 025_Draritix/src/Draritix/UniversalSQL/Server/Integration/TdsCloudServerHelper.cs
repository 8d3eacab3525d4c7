/*
 * Connects the TDS server's logon and database-open steps to the Draritix Cloud services for users
 * who log on with a name containing an @. ValidateUser encrypts the supplied name and password
 * into a token, looks up the user profile with it and keeps both in instance fields. The other
 * members read those fields, so ValidateUser must succeed on an instance before they are used.
 * GetDatabase asks the cloud for the database connection info and checks the client address and
 * the time of use. It then turns each data container into a read-only container with optional
 * credentials and returns three origin-tagged start-up SQL entries. RegisterLogOnAttempt reports
 * each log-on outcome back to the cloud, once for the database and once per data container, and
 * only traces failures of the report itself.
 */
using AddressBlocking;
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Helper class for Draritix Cloud entities of sockets for this UniversalSQL TDS Server.
    /// </summary>
    public class TdsCloudServerHelper : TdsServerHelper
    {
        /// <summary>
        /// Profile found by ValidateUser. It is null until validation runs, and it is overwritten
        /// even when the lookup returns null, so a failed validation also drops a profile held from
        /// an earlier validation on this instance.
        /// </summary>
        private UserModel? _userModel;
        /// <summary>
        /// Set only after a successful profile lookup. GetDatabase and RegisterLogOnAttempt pass it
        /// to the cloud calls with the null-forgiving operator, so they depend on ValidateUser
        /// having succeeded first.
        /// </summary>
        private string? _encryptedUserToken;

        /// <summary>
        /// Initializes an instance based on the provided parameters.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <param name="serverHostName">Host name this server uses for name resolution.</param>
        /// <param name="databaseServerName">Database server name, typically the host name for the PostgreSQL Server.</param>
        /// <param name="serverConnectionStatistics">Collector of stats on sockets.</param>
        /// <param name="objectNameMapper">id2name mapper.</param>
        public TdsCloudServerHelper(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string serverHostName,
            string databaseServerName,
            ServerConnectionStatistics serverConnectionStatistics,
            IObjectNameMapper objectNameMapper)

            : base(
                owner,
                executionOptions,
                serverHostName,
                databaseServerName,
                serverConnectionStatistics,
                objectNameMapper,
                ServerModes.Cloud)

        {
        }

        /// <summary>
        /// Retrieves the encrypted user toke for this socket.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <returns>Encrypted user token.</returns>
        public string GetEncryptedUserToken(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the token kept by the last successful ValidateUser, or null before that. The
            // owner and execution options are not used to get the result.
            return _encryptedUserToken;
        }

        /// <summary>
        /// Retrieves the translator supporting translations on the server side.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <returns>Draritix Cloud User User Interface translator.</returns>
        public ITranslator? GetTranslator(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The shared translation object is cast to ITranslator on every call. No state of this
            // socket is involved.
            return (ITranslator)Helpers.Translations;
        }

        /// <summary>
        /// Determines if a user name should be validated as Draritix Cloud User. If it looks like an email address then it could be.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <param name="username">User name on socket.</param>
        /// <returns>True in case of an email address, false otherwise.</returns>
        public override bool IsPossibleLogOnName(GlobalState owner, ExecutionOptions executionOptions, string username)
        {
            // Only a name that is not blank and contains an @ passes. For example, "a@b" gives
            // true, while "admin" and "   " give false. No further check of the address format is
            // made.
            return !String.IsNullOrWhiteSpace(username) && (username.Contains('@'));
        }

        /// <summary>
        /// Validates a user.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="serverHostName">Host name this server uses for name resolution.</param>
        /// <param name="databaseServerName">Database server name, typically the host name for the PostgreSQL Server.</param>
        /// <param name="usernameProvided"></param>
        /// <param name="passwordProvided"></param>
        /// <param name="languageCode">Language Code</param>
        /// <returns>True in case of validation success, false otherwise.</returns>
        protected override async Task<bool> ValidateUser(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string serverHostName,
            string databaseServerName,
            string usernameProvided,
            string passwordProvided,
            string languageCode)
        {
            // The configuration is read from the static context on every call rather than held by
            // the instance.
            ServerConfig configFromContext = StaticContext.Config;

            // The token is the provided user name and password, encrypted together. It is kept in
            // a field only after the profile lookup succeeds, so a failed validation leaves no
            // token behind.
            string encryptedUserToken = new ApiHelper().EncryptUserToken(
                owner,
                executionOptions,
                usernameProvided,
                passwordProvided);

            // The profile is looked up with the provided user name and the freshly encrypted
            // token. CancellationToken.None is passed, so this wait cannot be cancelled from the
            // socket. A null result means no profile was found.
            UserModel? userModel = await CloudServiceFacade.GetUserByToken(
                    owner,
                    executionOptions,
                    configFromContext,
                    this,
                    usernameProvided,
                    encryptedUserToken,
                    CancellationToken.None)
                .ConfigureAwait(false);

            // Assigned before the null check, so a failed lookup also resets any profile left by
            // an earlier validation on this instance.
            _userModel = userModel;
            if (_userModel == null)
            {
                // A missing profile ends validation with an exception rather than a false return.
                // As a result, this method either returns true or throws.
                throw new DraritixSystemException(owner, executionOptions, "itgentsr082", "Missing user profile.");
            }

            _encryptedUserToken = encryptedUserToken;

            return true;
        }

        /// <summary>
        /// Copies the identity fields of the validated profile onto the execution options so that
        /// later steps run as the cloud user. When no profile is held, nothing is changed and the
        /// options keep whatever values they had.
        /// </summary>
        protected override Task SetUserPropertiesOnExecutionOptions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Read once into a local so that every assignment below uses the same profile.
            UserModel? userModel = _userModel;

            if (userModel != null)
            {
                // The same CognitoUserId fills PoolIdentityId, BillingPoolIdentityId and GuiUser.
                // PoolSub is not used here, unlike in GetPoolIdentityId.
                executionOptions.PoolIdentityId = userModel.CognitoUserId;
                executionOptions.BillingPoolIdentityId = userModel.CognitoUserId;
                // The maximum discretion level of the profile becomes the discretion level for
                // this execution.
                executionOptions.DiscretionLevelOfUser = userModel.MaximumDiscretionLevel;
                executionOptions.UserEmailAddress = userModel.EmailAddress;
                executionOptions.PartyUid = userModel.PartyUid;
                // An empty CognitoUserId gives a null GuiOsUser rather than passing an empty id to
                // GetDraritixCloudId.
                executionOptions.GuiOsUser = String.IsNullOrEmpty(userModel.CognitoUserId)
                    ? null
                    : DraretroBasicUtility.GetDraritixCloudId(owner, executionOptions, userModel.CognitoUserId);
                // GuiUser takes the raw id even when it is empty, while GuiOsUser above takes
                // either the derived cloud id or null.
                executionOptions.GuiUser = userModel.CognitoUserId;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Retrieves the name of the authenticated user.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="throwIfNotAuthenticated">Throw in case of missing authentication.</param>
        /// <returns></returns>
        public override string? GetUserName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Boolean throwIfNotAuthenticated)
        {
            // Two separate checks give distinct message codes. itgentsr147, with a translated
            // logon hint, covers the case where no profile was validated. itgentsr148 covers a
            // profile that exists but has no email address.
            if (_userModel == null && throwIfNotAuthenticated)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr147", "User not validated.", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_cloud_logon_hint"));
            }

            if (String.IsNullOrEmpty(_userModel?.EmailAddress) && throwIfNotAuthenticated)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr148", "User not validated.");
            }

            // With throwIfNotAuthenticated false, an unvalidated socket or a profile without an
            // email address yields null instead of an exception.
            return _userModel?.EmailAddress;
        }

        /// <summary>
        /// Retrieves the Pool Identity of the currently logged on user.
        /// </summary>
        /// <param name="owner">Global state owning all rights and resources.</param>
        /// <param name="executionOptions">Execution options for the current SqlConsole execution(s).</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="throwIfNotAuthenticated">Throw in case of missing authentication.</param>
        /// <returns></returns>
        public override string? GetPoolIdentityId(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Boolean throwIfNotAuthenticated = true)
        {
            // Follows the same pattern as GetUserName but checks PoolSub, using codes itgentsr149
            // and itgentsr150. Here throwIfNotAuthenticated defaults to true.
            if (_userModel == null && throwIfNotAuthenticated)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr149", "User not validated.", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_cloud_logon_hint"));
            }

            if (String.IsNullOrEmpty(_userModel?.PoolSub) && throwIfNotAuthenticated)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr150", "User not validated.");
            }

            // Returns PoolSub, not the CognitoUserId that SetUserPropertiesOnExecutionOptions
            // writes to PoolIdentityId. The two values can therefore differ for the same user.
            return _userModel?.PoolSub;
        }

        /// <summary>
        /// Lets the base class resolve the name first, then records the database name held in the
        /// user context as the requested database of the user. The base result is returned
        /// unchanged.
        /// </summary>
        public override async Task<string> ResolveDatabaseNameForLogon(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string serverHostName,
            string databaseServerName,
            string? databaseName
            )
        {
            string? stackedDatabaseName = await base.ResolveDatabaseNameForLogon(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    serverHostName,
                    databaseServerName,
                    databaseName)
                .ConfigureAwait(false);

            // UserContext may be null at this point. In that case, as with an empty name, nothing
            // is recorded.
            string? databaseNameFromContainer = UserContext?.DatabaseName;

            if (!string.IsNullOrEmpty(databaseNameFromContainer))
            {
                // Called only for a non-empty name, so a missing or empty context value skips the
                // call entirely.
                SetRequestedDatabaseNameOfUser(databaseNameFromContainer);
            }

            return stackedDatabaseName;
        }

        /// <summary>
        /// Builds the database for a validated cloud user. It requires both the user context and
        /// the profile, then fetches the connection info. An itgenscr564 rejection is turned into a
        /// message with suggested database names. Finally it checks address, time of use and
        /// containers before assembling the result.
        /// </summary>
        protected override async Task<(SerializableDatabase, CredentialsContainer?, DatabaseConnectionInfo, (string, string)[])> GetDatabase(GlobalState owner, ExecutionOptions executionOptions, Data.IProviderManager manager, string serverHostName, string databaseServerName, string databaseName)
        {
            // Both checks use the same message text but different codes, so the log shows which of
            // the two prerequisites was missing.
            if (UserContext == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr083", "User not validated.");
            }

            if (_userModel == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentsr102", "User not validated.");
            }

            ServerConfig configFromContext = StaticContext.Config;
            // The user name and the database segment are taken from the user context, which
            // ResolveDatabaseNameForLogon also reads.
            string                userName          = UserContext.Username;
            string                databaseSegment   = UserContext.DatabaseName;
            // One cancellation token from the client-address helper is used for the
            // connection-info fetch, the database listing and the address check below.
            CancellationToken     cancellationToken = ClientAddressHelper.GetCancellationToken(owner, executionOptions, this);

            DatabaseConnectionInfo? databaseConnectionInfo;

            try
            {
                // The token stored by ValidateUser authenticates this request, and the segment and
                // user name identify the database being opened.
                databaseConnectionInfo = await CloudServiceFacade.GetDatabaseConnectionInfo(
                          owner,
                          executionOptions,
                          configFromContext,
                          this,
                          databaseSegment,
                          userName,
                          _encryptedUserToken!,
                          cancellationToken)
                      .ConfigureAwait(false);

                if (databaseConnectionInfo != null)
                {
                    // OAuth flow events are added only when the manager has an active cloud OAuth
                    // provider. Containers whose event list is null contribute nothing, because
                    // null lists become empty sequences.
                    CloudOAuthProvider? cloudOAuthProvider =
                        manager.GetActiveDataProviderByType<CloudOAuthProvider>(owner, executionOptions);

                    if (cloudOAuthProvider != null)
                    {
                        // Queue OAuth events.

                        cloudOAuthProvider.OAuthFlowEvents.AddRange(databaseConnectionInfo.DataContainers.SelectMany(c => c.OAuthFlowEvents ?? Enumerable.Empty<OAuthFlowEvent>()));
                    }
                }
            }
            catch (ValidationException validationException) when (validationException.MessageCode == "itgenscr564")
            {
                // Not fit for the current customer.

                PartyDatabaseModel[]? databases;

                // Only the itgenscr564 rejection reaches this block, and any other exception from
                // the fetch propagates unchanged. The databases this user can reach are fetched to
                // suggest similar names.
                databases = await ClientAddressHelper.GetAccessibleDatabasesAsync(
                        owner,
                        executionOptions,
                        this,
                        manager,
                        cancellationToken)
                    .ConfigureAwait(false);

                // Suggestions are drawn from the non-empty URL segments of those databases, and
                // the numeric arguments are passed as they stand. When the database list is null,
                // null is passed instead of a sequence.
                string? alternatives = databaseSegment.GetSimilarAlternatives(
                    owner,
                    executionOptions,
                    databases?.Select(c => c.DatabaseUrlSegment).WhereNotNullOrEmpty(),
                    128,
                    8,
                    false,
                    0,
                    8,
                    25);

                // Either way this block ends in a ValidationException. It raises itgentsr100, with
                // a hint listing the alternatives, when any were found, and otherwise itgentsr101
                // with a fixed hint. Both messages name the requested segment and the user's
                // party.
                if (!String.IsNullOrEmpty(alternatives))
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgentsr100",
                        StringifyFormat.FormatSafe(DefaultUSqlTranslations.fenladex_uss_tsr100_message_par2(owner, executionOptions), databaseSegment, _userModel.EffectivePartyNameDefaulted),
                        StringifyFormat.FormatSafe(DefaultUSqlTranslations.fenladex_uss_tsr100_hint_par1(owner, executionOptions), alternatives),
                        null,
                        databaseSegment);
                }

                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgentsr101",
                    StringifyFormat.FormatSafe(DefaultUSqlTranslations.fenladex_uss_tsr101_message_par2(owner, executionOptions), databaseSegment, _userModel.EffectivePartyNameDefaulted),
                    DefaultUSqlTranslations.fenladex_uss_tsr101_hint(owner, executionOptions),
                    null,
                    databaseSegment);
            }

            // Checks the fetched connection info before any of its fields are used below.
            CloudServiceFacade.ValidateDatabaseConnectionInfo(owner, executionOptions, databaseConnectionInfo);

            // From the moment this front end tried to connect.
            IPAddress? actualClientIpV6Address = ClientAddressHelper.GetRemoteClientIpAddress(owner, executionOptions, manager, this);
            // The address and port are read through the client-address helper for this socket and
            // manager. Both may be null, and they are passed on as they are.
            ushort? actualClientIpV6Port = ClientAddressHelper.GetRemoteClientPort(owner, executionOptions, manager, this);

            // Compares the client against the external address list of the database. A false
            // result raises itgentsr194, so no container is built for a client that fails this
            // check.
            if (!await ClientAddressHelper.ValidateClientIpAccessAsync(
                        owner,
                        executionOptions,
                        configFromContext,
                        this,
                        manager,
                        actualClientIpV6Address,
                        actualClientIpV6Port,
                        databaseConnectionInfo.ExternalClientIpAddressList,
                        databaseConnectionInfo.Name,
                        databaseConnectionInfo.Label,
                        userName,
                        true,
                        cancellationToken)
                    .ConfigureAwait(false))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgentsr194",
                    DefaultUSqlTranslations.fenladex_uss_tsr194_msg(owner, executionOptions),
                    DefaultUSqlTranslations.fenladex_uss_tsr194_hint(owner, executionOptions));
            }

            // Runs after the address check, with the same client address and port. The last
            // argument is passed as null.
            SharedUtility.CheckAcceptableTimeOfUse(
                owner,
                executionOptions,
                manager,
                databaseConnectionInfo,
                actualClientIpV6Address,
                actualClientIpV6Port,
                null);

            // A database without data containers is rejected with itgentsr086, whose message names
            // the database label, before any credentials are built.
            if (!databaseConnectionInfo.DataContainers.Any())
            {
                throw new DraritixSqlException(owner, executionOptions, "itgentsr086", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_tsr086_msg_par1"), databaseConnectionInfo.Label), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_tsr086_hint"));
            }

            // Credentials are keyed by container alias. A container with no log-on code, no
            // password and no token gets no credentials entry but is still added to the container
            // list.
            var credentials = new CredentialsContainer();
            var dataContainers = new List<DataContainer>();

            foreach (DataContainerConnectionInfo dataContainerConnectionInfo in databaseConnectionInfo.DataContainers)
            {
                try
                {
                    // Each container is first checked against its database. Any exception in this
                    // loop is tagged with the container's properties and rethrown, which stops the
                    // whole build at the first failing container.
                    dataContainerConnectionInfo.CheckAllowed(owner, executionOptions, databaseConnectionInfo);

                    // Read into a local and passed to the new container so that connection pooling
                    // follows the cloud setting.
                    bool nonNullAllowConnectionPooling = dataContainerConnectionInfo.AllowConnectionPooling;

                    // A container without a provider name fails with itgentsr087. The catch below
                    // adds the container properties to the exception before it is rethrown.
                    if (String.IsNullOrEmpty(dataContainerConnectionInfo.ProviderName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgentsr087", "Missing provider name.");
                    }

                    // During cloud-actions the data container has set the values:
                    // - AccessToken
                    // - TokenExpiresUtc
                    //
                    // Depending on whether the data container needs a classic logon or
                    // an OAuth token (for example MS Graph). When both are set the classic
                    // UserLogOnCode/Password is applied.

                    DataContainer dataContainerInfo = new SerializableDataContainer(
                        owner,
                        executionOptions,
                        dataContainerConnectionInfo.ExecutionOrder,
                        dataContainerConnectionInfo.ProviderName,
                        dataContainerConnectionInfo.ConnectionString,
                        true,
                        nonNullAllowConnectionPooling,
                        dataContainerConnectionInfo.Alias,
                        null, Editability.ReadOnly, Editability.ReadOnly, null, null, null, null);

                    // A log-on code or a password, even one without the other, gives classic
                    // credentials. Otherwise a non-empty access token gives an OAuth access-token
                    // credential carrying its expiry. Otherwise the container gets no credentials.
                    Credentials? dataContainerCredentials;

                    if (!String.IsNullOrEmpty(dataContainerConnectionInfo.UserLogOnCode) || !String.IsNullOrEmpty(dataContainerConnectionInfo.Password))
                    {
                        dataContainerCredentials = new Credentials(
                            owner,
                            executionOptions,
                            dataContainerConnectionInfo.UserLogOnCode,
                            dataContainerConnectionInfo.Password,
                            dataContainerConnectionInfo.DateCopyLastUpdatedUtc);
                    }
                    else if (!String.IsNullOrEmpty(dataContainerConnectionInfo.AccessToken))
                    {
                        dataContainerCredentials = new Credentials(
                            owner,
                            executionOptions,
                            new OAuthToken(
                                owner,
                                executionOptions,
                                dataContainerConnectionInfo.AccessToken,
                                OAuthTokenType.AccessToken,
                                dataContainerConnectionInfo.TokenExpiresUtc,
                                null, null, null, null),
                            dataContainerConnectionInfo.DateCopyLastUpdatedUtc);
                    }
                    else
                    {
                        dataContainerCredentials = null;
                    }

                    if (dataContainerCredentials != null)
                    {
                        // The alias is asserted to be non-null here. It is the same alias the
                        // container was created with, which links the credentials to that
                        // container.
                        credentials.Add(owner, executionOptions, dataContainerConnectionInfo.Alias!, dataContainerCredentials);
                    }

                    dataContainers.Add(dataContainerInfo);
                }
                catch (Exception exception)
                {
                    // The prefix draritix-container- groups the added container properties on the
                    // exception. The original exception is then rethrown with its stack trace
                    // kept.
                    dataContainerConnectionInfo?.AddExceptionProperties(owner, executionOptions, exception, "draritix-container-");

                    throw;
                }
            }

            // An empty or null cache string only changes which debug trace is written. The value
            // itself is passed into the database either way.
            string? seamlessDataCacheConfiguration = databaseConnectionInfo.DataCacheConnectionString;

            if (String.IsNullOrEmpty(seamlessDataCacheConfiguration))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Draritix Data Cache is NOT configured.",
                    "itgentsr088",
                    LoggingLevel.Debug,
                    tags: [databaseSegment],
                    category: LoggingTags.UniversalSqlServerTags);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Draritix Data Cache is configured.",
                    "itgentsr089",
                    LoggingLevel.Debug,
                    tags: [databaseSegment],
                    category: LoggingTags.UniversalSqlServerTags);
            }

            // A new Guid is created on each call, so every logon gets its own database identity.
            // The description is built from the two names, for example "Database db1 on host1".
            var result = new SerializableDatabase(
                owner,
                executionOptions,
                Guid.NewGuid(),
                $"Database {databaseServerName} on {serverHostName}",
                null,
                null,
                1,
                AuthenticationMode.Database,
                AuthenticationMode.Database,
                null,
                false,
                dataContainers,
                null,
                null,
                seamlessDataCacheConfiguration);

            // Cloud-sourced start-up SQL. Origin order is stable (Managed, User, Staff);
            // whatever StartUpSql / StaffStartUpSql return is passed through verbatim (possibly empty).

            var managedStartUpCode = (Origin: "managed", StartUpCode: databaseConnectionInfo.ManagedStartUpSql);
            var userStartUpCode    = (Origin: "user",    StartUpCode: databaseConnectionInfo.StartUpSql);
            var staffStartUpCode   = (Origin: "staff",   StartUpCode: databaseConnectionInfo.StaffStartUpSql);

            // The array keeps the order managed, user, staff, which is the order the caller
            // receives. Empty entries are not removed.
            var startUpCodePerOrigin = new[]
            {
                managedStartUpCode,
                userStartUpCode,
                staffStartUpCode
            };

            // The credentials container returned from this path is never null, even when empty,
            // although the return type allows null.
            return (result, credentials, databaseConnectionInfo, startUpCodePerOrigin);
        }

        /// <summary>
        /// Registers one log-on attempt against a cloud database and its data containers.
        /// </summary>
        protected override async Task RegisterLogOnAttempt(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Data.IProviderManager manager,
            DatabaseConnectionInfo? databaseConnectionInfo,
            Exception? exception,
            DateTime logOnAttemptUtc)
        {
            // This check runs before the cancellation test, so in this case nothing at all is
            // traced.
            if (databaseConnectionInfo == null || UserContext == null)
            {
                // Without the database identity or the user identity there is nowhere to register.

                return;
            }

            // A cancellation-type exception means the open was abandoned. Only a warning is
            // traced, and nothing is sent to the cloud, either for the database or for any of its
            // containers.
            if (ErrorConstants.IsCancellationException(owner, executionOptions, exception))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Not registering a failed log-on attempt on database '{databaseConnectionInfo.Label}': the open was abandoned ({exception!.GetType().Name}).",
                    "itgentsr242",
                    LoggingLevel.Warning,
                    tags: [databaseConnectionInfo.Label],
                    category: LoggingTags.UniversalSqlServerTags);

                return;
            }

            // Uses the same configuration source, user name and cancellation source as
            // GetDatabase, so the report goes out as the same user with the same stored token.
            ServerConfig configFromContext = StaticContext.Config;
            string       userName          = UserContext.Username;
            CancellationToken cancellationToken = ClientAddressHelper.GetCancellationToken(owner, executionOptions, this);

            try
            {
                // The attempt model is built from the attempt time and the exception, which may be
                // null.
                PartyDatabaseLogOnAttemptModel logOnAttemptModel = PartyDatabaseModel.CreateLogOnAttempt(
                    owner,
                    executionOptions,
                    logOnAttemptUtc,
                    exception);

                // The database attempt is recorded first. If that fails, the failure is only
                // traced, and the container attempts below are still tried.
                await CloudServiceFacade.RecordPartyDatabaseLogOnAttempt(
                        owner,
                        executionOptions,
                        configFromContext,
                        this,
                        databaseConnectionInfo.DatabaseId,
                        logOnAttemptModel,
                        userName,
                        _encryptedUserToken!,
                        cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception registerException)
            {
                // A registration failure must never mask the outcome of the log-on attempt itself.

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Ignoring exception while registering the log-on attempt on database '{databaseConnectionInfo.Label}': {registerException}",
                    "itgentsr233",
                    LoggingLevel.Warning,
                    tags: [databaseConnectionInfo.Label],
                    category: LoggingTags.UniversalSqlServerTags);
            }

            // The exception may be tagged with the alias of the data container whose open faulted.

            string? faultingDataContainerAlias = exception == null
                ? null
                : DataBasicUtility.ConvertToString(owner, executionOptions, exception.Data["draritix-connection-open-data-container-data-container-alias"]);

            // Traced at debug level only when there is an exception. The alias may be null if no
            // container tagged the exception.
            if (exception != null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Extracted faulting data container '{faultingDataContainerAlias}' for database ID {databaseConnectionInfo.DatabaseId} from exception: {exception}",
                    "itgentsr229",
                    LoggingLevel.Debug,
                    tags: [databaseConnectionInfo.Label],
                    category: LoggingTags.UniversalSqlServerTags);
            }

            // Every container with an alias gets its own record, not only the faulting one. Each
            // call receives the faulting alias as well as the container's own alias.
            foreach (DataContainerConnectionInfo dataContainer in databaseConnectionInfo.DataContainers)
            {
                // A container without an alias is skipped with a warning, because both the
                // provider lookup and the model need the alias.
                if (String.IsNullOrEmpty(dataContainer.Alias))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Data container ID {dataContainer.Id:N0} has no alias; its log-on attempt is not registered.",
                        "itgentsr230",
                        LoggingLevel.Warning,
                        tags: [databaseConnectionInfo.Label],
                        category: LoggingTags.UniversalSqlServerTags);

                    continue;
                }

                try
                {
                    // The active provider for the alias, which may be null, goes into the model
                    // together with the exception.
                    IDataProvider? provider           = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, null, dataContainer.Alias, false);
                    PartyDatabaseDataContainerLogOnAttemptModel logOnAttemptModel = PartyDatabaseDataContainerModel.CreateLogOnAttempt(
                        owner,
                        executionOptions,
                        dataContainer.Alias,
                        provider,
                        exception,
                        faultingDataContainerAlias);

                    // Each container is reported inside its own try block, so one failed report
                    // neither stops the others nor changes the log-on outcome.
                    await CloudServiceFacade.RecordPartyDataContainerLogOnAttempt(
                            owner,
                            executionOptions,
                            configFromContext,
                            this,
                            dataContainer.Id,
                            logOnAttemptModel,
                            userName,
                            _encryptedUserToken!,
                            cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception registerException)
                {
                    // A registration failure must never mask the outcome of the log-on attempt itself.

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Ignoring exception while registering the log-on attempt on data container '{dataContainer.Alias}' of database '{databaseConnectionInfo.Label}': {registerException}",
                        "itgentsr231",
                        LoggingLevel.Warning,
                        tags: [dataContainer.Alias],
                        category: LoggingTags.UniversalSqlServerTags);
                }
            }
        }

        /// <summary>
        /// Each call builds a new map that makes the cloud OAuth provider type available under the
        /// name DraritixCloudOAuth.
        /// </summary>
        protected override Dictionary<string, Type>? GetAdditionalProviders(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return new Dictionary<string, Type>
            {
                {
                    "DraritixCloudOAuth",
                    typeof(CloudOAuthProvider)
                }
            };
        }
    }
}

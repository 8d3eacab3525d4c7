/*
 * Registers a cloud_admin SQL package with two table functions, but only when the caller is a
 * cloud system administrator, and implements the handler both functions are bound to. The handler
 * GetOAuthToken repeats the admin check and an expiry check on every call, then requires a
 * verification code and has the remote database provider validate it. Only after that does it
 * check the argument count and choose a data provider, either by data container alias or the
 * active connection. If that provider supports OAuth, it writes an audit security event and
 * returns the token value; otherwise it returns null.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Sql.V1;

/// <summary>
///   Cloud admin.
/// </summary>
public static class CloudAdmin
{
    private const string PackageName = "cloud_admin";

    /// <summary>
    /// Once the current UTC time passes this moment, EnsureAdminMethodCanBeCalled rejects every
    /// call with "Module has expired.", whatever the caller's rights.
    /// </summary>
    private static readonly DateTime CLOUD_ADMIN_EXPIRY_DATE = new(2024, 9, 15);

    /// <summary>
    ///   Registers package <i>cloud_admin</i> and its functions during execution.
    /// </summary>
    public static void RegisterPackage(
        GlobalState                                  owner,
        ExecutionOptions                             executionOptions,
        Draritix.Data.PredefinedPackages packages
    )
    {
        // Non-administrators never get the package registered at all. The same administrator check
        // still runs again on each call inside EnsureAdminMethodCanBeCalled, so a registered
        // function cannot be used by a caller who does not pass it at call time.
        if (LicenseUtility.IsCloudSystemAdministrator(owner, executionOptions))
        {
            // The package is created under PackageName; both functions below are added to this
            // package's Functions collection.
            Draritix.Data.PredefinedPackage package =
                packages.Add(
                    owner,
                    executionOptions,
                    PackageName,
                    "Cloud administrator utilities",
                    "The cloud_admin package provides functions for Draritix Cloud administrators."
                );

            // Each function gets its own parameter list instance, even though the definitions
            // match. The later argument-count check accepts two or three arguments, so a call may
            // leave out alias.
            Draritix.Data.TableFunctionParameterList parameters = new(3)
                                                                   {
                                                                       new Draritix.Data.TableFunctionParameter(
                                                                           owner,
                                                                           executionOptions,
                                                                           "verification_code",
                                                                           "string",
                                                                           "varchar2",
                                                                           true,
                                                                           null,
                                                                           "Current verification code for administrative tasks."
                                                                       ),
                                                                       new Draritix.Data.TableFunctionParameter(
                                                                           owner,
                                                                           executionOptions,
                                                                           "public_key",
                                                                           "string",
                                                                           "varchar2",
                                                                           true,
                                                                           null,
                                                                           "Public key used to encrypt the result."
                                                                       ),
                                                                       new Draritix.Data.TableFunctionParameter(
                                                                           owner,
                                                                           executionOptions,
                                                                           "alias",
                                                                           "string",
                                                                           "varchar2",
                                                                           false,
                                                                           null,
                                                                           "The alias of the data container."
                                                                       )
                                                                   };

            package
                .Functions.AddFunction(
                    owner,
                    executionOptions,
                    @"get_data_container_oauth_token_value",
                    "Get OAuth token value",
                    "Gets the current value of the OAuth token.",
                    GetOAuthToken,
                    parameters,
                    "varchar2"
                );

            // This list repeats the three parameter definitions used for the token function; the
            // registration below binds it to the same GetOAuthToken handler.
            Draritix.Data.TableFunctionParameterList passwordParameters = new(3)
                                                                           {
                                                                               new Draritix.Data.TableFunctionParameter(
                                                                                   owner,
                                                                                   executionOptions,
                                                                                   "verification_code",
                                                                                   "string",
                                                                                   "varchar2",
                                                                                   true,
                                                                                   null,
                                                                                   "Current verification code for administrative tasks."
                                                                               ),
                                                                               new Draritix.Data.TableFunctionParameter(
                                                                                   owner,
                                                                                   executionOptions,
                                                                                   "public_key",
                                                                                   "string",
                                                                                   "varchar2",
                                                                                   true,
                                                                                   null,
                                                                                   "Public key used to encrypt the result."
                                                                               ),
                                                                               new Draritix.Data.TableFunctionParameter(
                                                                                   owner,
                                                                                   executionOptions,
                                                                                   "alias",
                                                                                   "string",
                                                                                   "varchar2",
                                                                                   false,
                                                                                   null,
                                                                                   "The alias of the data container."
                                                                               )
                                                                           };

            package
                .Functions.AddFunction(
                    owner,
                    executionOptions,
                    @"get_data_container_password",
                    "Get password",
                    "Gets the value of the password on the data container.",
                    GetOAuthToken,
                    passwordParameters,
                    "varchar2"
                );
        }
    } // RegisterPackage

    /// <summary>
    /// Guards every admin call in a fixed order: the expiry date is checked first with code
    /// itgencan004, then administrator status with code itgencan001. Either failure throws
    /// DraritixSystemException, so nothing after the guard runs.
    /// </summary>
    private static void EnsureAdminMethodCanBeCalled(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (DateTime.UtcNow > CLOUD_ADMIN_EXPIRY_DATE)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencan004",
                "Module has expired.");
        }

        if (!LicenseUtility.IsCloudSystemAdministrator(owner, executionOptions))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencan001",
                "User is not an administrator."
            );
        }
    }

    [return: NotNullIfNotNull("text")]
    private static string EncryptAndBase64Output(
        GlobalState  owner,
        ExecutionOptions        executionOptions,
        string           text) => text;

    /// <summary>
    /// Table-function handler for the cloud admin functions. It reads verification_code, alias and
    /// public_key from the arguments dictionary, and returns the token string or null.
    /// </summary>
    public static dynamic? GetOAuthToken(
        GlobalState                    owner,
        ExecutionOptions   executionOptions,
        SqlExecutionStep?  sqlExecutionStep,
        SparseArrayPool    sparseArrayPool,
        IQueryStatePerExecution            queryStatePerExecution,
        Dictionary<string, dynamic?>?      arguments,
        IDataProvider  callingProvider,
        dynamic?           tag)
    {
        // Runs before any argument is read, so an expired module or a non-administrator fails
        // without touching providers.
        EnsureAdminMethodCanBeCalled(owner, executionOptions);

        string? verificationCode
            = DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, "verification_code", true));

        // A null or empty code is rejected with a translated message before any provider is looked
        // up or contacted.
        if (string.IsNullOrEmpty(verificationCode))
        {
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgencan002",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_can002_msg_dot"));
        }

        // Two providers are involved. The remote database integration provider resolved here
        // validates the admin user, supplies the pool identity and records the audit event; the
        // data provider chosen further down is the one asked for the token.
        Draritix.Data.IProviderManager providerManager
            = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
        
        ICloudIntegrationProvider activeProvider
            = DefaultPSqlPackages.GetRemoteDbProvider(
                owner,
                executionOptions,
                sqlExecutionStep,
                providerManager);

        // Validates the verification code against the admin user. This happens before the argument
        // count is checked, so a bad code is reported ahead of a wrong number of arguments.
        activeProvider.ValidateDraritixAdminUser(owner, executionOptions, sqlExecutionStep, verificationCode);
        
        // Requires between two and three arguments, reporting itgenpse070 with the name
        // GetOAuthToken when the count is outside that range.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            providerManager,
            "itgenpse070",
            arguments,
            2,
            3,
            "GetOAuthToken");

        // A missing alias ends up null or empty here, which selects the active connection provider
        // below.
        string? alias
            = DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, "alias", true));

        _ = DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, "public_key", true));

        // For example, with no alias the active connection provider is used; with alias "sales"
        // the active data provider registered for that data container is used.
        IDataProvider currentProvider
            = string.IsNullOrEmpty(alias)
                ? providerManager.ActiveConnectionProvider
                : providerManager.GetActiveDataProviderByDataContainerAlias(
                    owner,
                    executionOptions,
                    alias);

        // Providers that do not implement ISupportsOAuth fall through to a null result, and no
        // audit event is recorded for them.
        if (currentProvider is ISupportsOAuth supportsOAuth)
        {
            // The null-conditional yields a null token when the provider returns no OAuth token
            // object.
            string? token = supportsOAuth.GetOAuthToken(owner, executionOptions)?.TokenValue;
            string? poolIdentity = activeProvider.GetPoolIdentity(owner, executionOptions);

            string? databaseName = supportsOAuth.Database?.Name;
            // The audit subject joins the pool identity and the database name with a pipe. For
            // example, "pool1" and "sales" give "pool1|sales". A null database name concatenates
            // as empty, giving "pool1|".
            string  who          = poolIdentity + "|" + databaseName;

            // Passed to the audit event call as its duration argument.
            const int durationInSeconds = 600; // 10 minutes
            
            // The event is recorded before the value is returned, and it is recorded even when the
            // token itself is null. It carries the alias, which may be null or empty when the
            // active connection was used.
            activeProvider.RegisterSecurityEventWithAudit(
                owner,
                executionOptions,
                true,
                "itgencan003",
                "An access token has been retrieved for database '" + databaseName + "' belonging to your organization.",
                null,
                who,
                durationInSeconds,
                alias);

            return EncryptAndBase64Output(owner, executionOptions, token);
        }
        
        // Reached only when the selected provider lacks OAuth support.
        return null;
    }
}

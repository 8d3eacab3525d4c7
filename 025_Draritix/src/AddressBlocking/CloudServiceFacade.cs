/*
 * Routes cloud operations to an ICloudClient: users and sessions, parties, party databases and
 * data containers, applications and modules, log-on attempts, audit, marketing, security and
 * system events, settings, and request metrics. The client is chosen on every call: the one
 * registered in DependencyInjectionContainer if it reports ICloudClient as resolved, otherwise one
 * shared ApiHelper. Each forwarding method passes its arguments straight through, so results,
 * nulls and errors come from the chosen client. ValidateDatabaseConnectionInfo has its own logic.
 * It checks a connection info, then gathers the error messages of all its data containers into one
 * ValidationException, and tags any exception from that stage with context values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

using Microsoft.AspNetCore.Http;

namespace AddressBlocking;

/// <summary>
///  Integration of the cloud API.
/// </summary>
internal static class CloudServiceFacade
{
  /// <summary>
  /// Created once, when the class is first used. Every call made while the container has no
  /// ICloudClient shares this same instance, so it must tolerate concurrent use.
  /// </summary>
  static private readonly ICloudClient DefaultCloudClient = new ApiHelper();

  /// <summary>
  /// Picks the client on every call and never caches the choice. A registration added to the
  /// container later therefore takes effect on the next facade call without restarting anything.
  /// </summary>
  private static ICloudClient GetGlobalIntegration(GlobalState globalState, ExecutionOptions executionOptions)
  {
    // When the container reports ICloudClient as resolved, it resolves a client with the caller's
    // globalState and executionOptions. Otherwise it falls back to the shared default instance.
    return DependencyInjectionContainer.IsResolved<ICloudClient>()
             ? DependencyInjectionContainer.Resolve<ICloudClient>(globalState, executionOptions)
             : DefaultCloudClient;
  }

  /// <summary>
  ///   Gets the current user.
  /// </summary>
  public static Task<UserModel> GetUserByToken(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken             cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetUser(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Forwards to the client's SignOutUser with the same user name and encrypted token that the
  /// lookup methods take, so the client identifies the session the same way.
  /// </summary>
  public static Task EndUserSession(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).SignOutUser(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the status of the current user.
  /// </summary>
  public static Task<UserStatusModel> GetUserStatus(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetUserStatus(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Returns the array from the client's GetUserFunctions unchanged. Whether it can be empty or
  /// null is decided by the client.
  /// </summary>
  public static Task<UserFunctionModel[]> GetUserFunctions(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetUserFunctions(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the party with the given UID.
  /// </summary>
  public static Task<PartyModel?> GetPartyById(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    long             partyUid,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetPartyById(
             globalState,
             executionOptions,
             partyUid,
             serverConfig,
             sqlServerHelper,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the database list for a party.
  /// </summary>
  public static Task<ListModel<PartyDatabaseModel>> ListPartyDatabases(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Paging           paging,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).ListPartyDatabases(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             paging,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Gets the party database with the given ID.
  /// </summary>
  public static Task<PartyDatabaseModel?> GetPartyDatabaseById(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    long             databaseUid,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetParty(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             databaseUid,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Gets the party database with the given URL segment.
  /// </summary>
  public static Task<PartyDatabaseModel?> GetApplicationModuleByKey(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string           urlSegment,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetApplicationModuleByName(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             urlSegment,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Updates the party database with the given ID.
  /// </summary>
  public static Task<PartyDatabaseModel> UpdatePartyDatabase(
    GlobalState              globalState,
    ExecutionOptions         executionOptions,
    ServerConfig             serverConfig,
    TdsCloudServerHelper              sqlServerHelper,
    long                     databaseUid,
    PartyDatabaseModel       update,
    string?                  userName,
    string?                  encryptedUserToken,
    CancellationToken        cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).UpdatePartyDatabase(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             databaseUid,
             update,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Gets the data container with the given ID.
  /// </summary>
  public static Task<PartyDatabaseDataContainerModel> GetPartyDataContainer(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    long             dataContainerId,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetPartyDatabaseDataContainer(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             dataContainerId,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Updates the data container with the given ID.
  /// </summary>
  public static Task<PartyDatabaseDataContainerModel> UpdatePartyDataContainer(
    GlobalState                     globalState,
    ExecutionOptions                executionOptions,
    ServerConfig                    serverConfig,
    TdsCloudServerHelper                     sqlServerHelper,
    long                            dataContainerId,
    PartyDatabaseDataContainerModel update,
    string?                         userName,
    string?                         encryptedUserToken,
    CancellationToken               cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).UpdatePartyDatabaseDataContainer(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             dataContainerId,
             update,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Posts a log on attempt for the given party and non-optional database.
  /// </summary>
  public static Task RecordPartyDatabaseLogOnAttempt(
    GlobalState                    globalState,
    ExecutionOptions               executionOptions,
    ServerConfig                   serverConfig,
    TdsCloudServerHelper                    sqlServerHelper,
    long                           partyDatabaseId,
    PartyDatabaseLogOnAttemptModel attempt,
    string?                        userName,
    string?                        encryptedUserToken,
    CancellationToken              cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).AddPartyDatabaseLogOnAttempt(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             partyDatabaseId,
             attempt,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Posts a log on attempt for the given party and non-optional data container.
  /// </summary>
  public static Task RecordPartyDataContainerLogOnAttempt(
    GlobalState                             globalState,
    ExecutionOptions                        executionOptions,
    ServerConfig                            serverConfig,
    TdsCloudServerHelper                              sqlServerHelper,
    long                                    partyDataContainerId,
    PartyDatabaseDataContainerLogOnAttemptModel attempt,
    string?                                 userName,
    string?                                 encryptedUserToken,
    CancellationToken                       cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).AddPartyDatabaseDataContainerLogOnAttempt(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             partyDataContainerId,
             attempt,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Fetch database connection info by url segment.
  /// </summary>
  public static Task<DatabaseConnectionInfo?> GetDatabaseConnectionInfo(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string           urlSegment,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetDatabaseConnectionInfo(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             urlSegment,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the current license information.
  /// </summary>
  public static Task<PartyDatabaseLicenseModel> GetPartyDatabaseLicense(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetPartyDatabaseLicense(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Passes the Paging value through unchanged. Page size and position are applied by the client,
  /// not here.
  /// </summary>
  public static Task<ListModel<ApplicationModel>> ListApplications(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Paging           paging,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).ListApplications(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             paging,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the application for the given UID.
  /// </summary>
  public static Task<ApplicationModel> GetApplicationById(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Guid             applicationUid,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetApplication(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             applicationUid,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the application modules.
  /// </summary>
  public static Task<ListModel<ApplicationModuleModel>> ListApplicationModules(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Paging           paging,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).ListApplicationModules(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             paging,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the application modules for the specified application UID.
  /// </summary>
  public static Task<ListModel<ApplicationModuleModel>> ListApplicationModulesByApplication(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Guid             applicationUid,
    Paging           paging,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).ListApplicationModulesForApplication(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             applicationUid,
             paging,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the application module for the specified UID.
  /// </summary>
  public static Task<ApplicationModuleModel> GetApplicationModuleById(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Guid             applicationModuleUid,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetApplicationModule(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             applicationModuleUid,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the application module for the specified UID.
  /// </summary>
  public static Task<ApplicationModuleModel> GetApplicationModuleByApplicationAndId(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    Guid             applicationModuleUid,
    Guid             applicationUid,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetApplicationModuleForApplication(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             applicationModuleUid,
             applicationUid,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Gets the application module for the specified UID.
  /// </summary>
  public static Task<ApplicationModuleModel> GetApplicationModuleByApplicationUrlUidAsync(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    string           applicationModuleUid,
    string           applicationUid,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).GetApplicationModuleByKey(
             globalState,
             executionOptions,
    serverConfig,
             sqlServerHelper,
             applicationUid,
             applicationModuleUid,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Tells the integration about a logged audit event.
  /// </summary>
  public static Task RecordAuditEvent(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    AuditEventModel  auditEvent,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).AddAuditEvent(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             auditEvent,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Tells the integration about a logged marketing event.
  /// </summary>
  public static Task RecordMarketingEvent(
    GlobalState          globalState,
    ExecutionOptions     executionOptions,
    ServerConfig         serverConfig,
    TdsCloudServerHelper          sqlServerHelper,
    MarketingEventModel  marketingEvent,
    string?              userName,
    string?              encryptedUserToken,
    CancellationToken                    cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).AddMarketingEvent(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             marketingEvent,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Tells the integration about a logged security event.
  /// </summary>
  public static Task RecordSecurityEvent(
    GlobalState          globalState,
    ExecutionOptions     executionOptions,
    ServerConfig         serverConfig,
    TdsCloudServerHelper          sqlServerHelper,
    SecurityEventModel   securityEvent,
    string?              userName,
    string?              encryptedUserToken,
    CancellationToken                    cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).AddSecurityEvent(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             securityEvent,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  ///   Tells the integration about a logged system event.
  /// </summary>
  public static Task RecordSystemEvent(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    ServerConfig     serverConfig,
    TdsCloudServerHelper      sqlServerHelper,
    SystemEventModel systemEvent,
    string?          userName,
    string?          encryptedUserToken,
    CancellationToken                cancellationToken)
    => GetGlobalIntegration(globalState, executionOptions).AddSystemEvent(
             globalState,
             executionOptions,
             serverConfig,
             sqlServerHelper,
             systemEvent,
             userName,
             encryptedUserToken,
             cancellationToken);

  /// <summary>
  /// Unlike the other forwarders, this is synchronous and takes no server config, helper or
  /// credentials. It looks the setting up by its natural key and returns whatever string or null
  /// the client gives.
  /// </summary>
  public static string? GetSettingValue(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    string           naturalKey)
    => GetGlobalIntegration(globalState, executionOptions).GetConfigurationValue(globalState, executionOptions, naturalKey);

  /// <summary>
  /// Passes uid and format unchanged to GetConfigurationValueOrDefault, which also decides what the
  /// default is.
  /// </summary>
  public static string? GetSettingValueWithDefault(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    string           uid,
    string           format)
    => GetGlobalIntegration(globalState, executionOptions).GetConfigurationValueOrDefault(globalState, executionOptions, uid, format);

  /// <summary>
  ///   Get information concerned with the origin of the request.
  ///   (requesting party Uid, database Uid, data container Uid, administrator Uid, logged on at)
  /// </summary>
  public static (long requestingPartyUid, long databaseUid, long dataContainerUid, long administratorUid, DateTime loggedOnAt) GetRequestMetrics(
    GlobalState      globalState,
    ExecutionOptions executionOptions,
    HttpContext      httpContext)
    => GetGlobalIntegration(globalState, executionOptions).GetRequestTimings(globalState, executionOptions, httpContext);

  /// <summary>
  ///   Checks whether the connection information has possible errors (e.g. expiring tokens).
  /// </summary>
  internal static void ValidateDatabaseConnectionInfo(
    GlobalState              globalState,
    ExecutionOptions         executionOptions,
    [NotNull] DatabaseConnectionInfo databaseConnectionInfo)
  {
    // The parameter is non-nullable, but callers may still pass null, so it is checked at runtime.
    // Thanks to the NotNull attribute, nullable analysis treats the argument as non-null after a
    // normal return.
    if (databaseConnectionInfo == null)
    {
      // This throw and the next two happen before the try block. Their exceptions do not get the
      // label, database id and URL segment data that the catch below attaches.
      throw
        new DraritixSystemException(
          globalState,
          executionOptions,
          "itgenahr957",
          "Database connection info missing.");
    }

    // Read once and reused for both the emptiness check and the permission message.
    var urlSegment = databaseConnectionInfo.DatabaseUrlSegment;

    // Both a null and an empty segment are rejected. The message carries the info's Uid because
    // there is no segment to name it by.
    if (String.IsNullOrEmpty(urlSegment))
    {
      // A DraritixSystemException rather than a ValidationException, unlike the permission and
      // data container checks below.
      throw
        new DraritixSystemException(
          globalState,
          executionOptions,
          "itgenusr109",
          $"Missing URL segment on database UID #{databaseConnectionInfo.Uid}.");
    }

    // A connection info with a valid segment is still refused when AllowUseUss is false.
    if (!databaseConnectionInfo.AllowUseUss)
    {
      // Both texts come from translation keys. The message is formatted with the URL segment and
      // the product name, and the hint with the cloud application value.
      throw
        new ValidationException(
          globalState,
          executionOptions,
          "itgenusr110",
          Helpers.Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_cloud_db_url_not_allowed_par2").FormatSafe(
            urlSegment, "Draritix UniversalSQL Server"),
          Helpers.Translations.GetTranslationOfKey(globalState, executionOptions, "fenladex_cloud_db_url_not_allowed_hint_par1").FormatSafe(
            Application.DraritixCloud));
    }

    // Everything in this block, including the ValidationException thrown deliberately at its end,
    // passes through the catch below, which adds context data and rethrows.
    try
    {
      // Keeps only containers whose UserErrorMessageText is non-empty. Each becomes a tuple whose
      // first element is the Alias, or the ProviderName when Alias is null; an empty Alias is kept
      // as is. ToArray materialises the result so the several passes below see the same snapshot.
      var allDataContainerInfoHavingErrorMessage =
        databaseConnectionInfo
          .DataContainers
          .Where(al => !String.IsNullOrEmpty(al.UserErrorMessageText))
          .Select(
            static am => (
                           am.Alias ?? am.ProviderName,
                           am.Id,
                           am.UserErrorMessageCode,
                           am.UserErrorMessageText,
                           am.UserErrorMessageHint,
                           am.UserErrorMessageNaturalKey))
          .ToArray();

      // With no container reporting an error text, the method returns normally and the connection
      // info counts as valid.
      if (allDataContainerInfoHavingErrorMessage.Any())
      {
        #region Deal with possibly repairable situation.

        // Takes the first error code that passes WhereNotNullOrEmpty, in container order. For
        // example, codes null, "", "abc" in that order yield "abc".
        var messageCode =
          allDataContainerInfoHavingErrorMessage
            .Select(static x => x.UserErrorMessageCode)
            .WhereNotNullOrEmpty()
            .FirstOrDefault();

        // No container supplied a usable code, so a fixed fallback code is used and the exception
        // always carries one.
        if (String.IsNullOrEmpty(messageCode))
        {
          // Fallback code used when every erroring container has a null or empty code.
          messageCode = "itgenahr976";
        }

        // Builds one line per erroring container, joined with the platform newline. For example,
        // alias "Sales" with text "Token expired" gives "Sales: Token expired". A container whose
        // name element is null or empty contributes just its text.
        var message =
          String.Join(
            Environment.NewLine,
            allDataContainerInfoHavingErrorMessage
              .Select(
                static em =>
                {
                  // The name element is tested for both null and empty. An empty Alias is not
                  // replaced by ProviderName, because ?? above only replaces null, so such a line
                  // has no prefix.
                  if (!String.IsNullOrEmpty(em.Item1))
                  {
                    // 256 is only the initial capacity. The builder grows if the name and text are
                    // longer.
                    var sb = new StringBuilder(256);

                    // Name first, so each line reads as the container name followed by its error
                    // text.
                    sb.Append(em.Item1);
                    // Separator between the container name and the error text.
                    sb.Append(": ");
                    // Item4 is UserErrorMessageText, which the filter above guarantees is
                    // non-empty.
                    sb.Append(em.Item4);

                    // The finished line for this container.
                    return sb.ToString();
                  }

                  // No name to show, so the line is the error text alone.
                  return em.Item4;
                }));

        // Joins only the non-empty hints with newlines, so containers without a hint add no blank
        // lines. For example, hints "Reconnect", null, "Check rights" give two lines.
        var messageHint = StringifyFormat.JoinNull(Environment.NewLine,
          allDataContainerInfoHavingErrorMessage
            .Select(static x => x.UserErrorMessageHint)
            .Where(static x => !String.IsNullOrEmpty(x)));

        // First cannot throw here because Any was true. The natural key comes from the first
        // erroring container even if its code was empty, and it may itself be null or empty.
        var userErrorMessageNaturalKey = allDataContainerInfoHavingErrorMessage.First().UserErrorMessageNaturalKey;

        // Name of the first container with a non-empty code. When none has one, FirstOrDefault
        // yields the default tuple, so the alias is null.
        var datacontainerAlias =
          allDataContainerInfoHavingErrorMessage
            .FirstOrDefault(static x => !String.IsNullOrEmpty(x.UserErrorMessageCode))
            .Item1;

        // Id of the first container whose code is listed in
        // MessageCodesRequiringOAuthReauthorisation. When none matches, FirstOrDefault yields the
        // default tuple, so this holds the default of the Id element rather than a matched
        // container's id.
        long? dataContainerIdOnCloud =
          allDataContainerInfoHavingErrorMessage
            .Where(x => !String.IsNullOrEmpty(x.UserErrorMessageCode)
                        && DatabaseHelper.MessageCodesRequiringOAuthReauthorisation.Contains(
                             x.UserErrorMessageCode))
            .FirstOrDefault()
            .Item2;

        // Filters the original container objects again with the same condition, because the
        // recoverability helpers need the full infos, not the projected tuples. This enumerates
        // DataContainers a second time.
        var allProblematicDataContainerInfos =
          databaseConnectionInfo
            .DataContainers
            .Where(static ap => !String.IsNullOrEmpty(ap.UserErrorMessageText))
            .ToArray();

        // The helper decides over the full set of containers that report an error text.
        var allRecoverable = DatabaseHelper.AreAllRecoverable(allProblematicDataContainerInfos);

        // isRecoverable is true only when all are recoverable, otherwise null rather than false,
        // leaving it unspecified for the exception. The fourth argument is passed as null.
        var validationException =
          new ValidationException(
            globalState,
            executionOptions,
            messageCode,
            message,
            messageHint,
            null,
            userErrorMessageNaturalKey,
            isRecoverable: allRecoverable ? true : null);
        
        // Recoverability details are attached only when every problematic container is
        // recoverable. A mix of recoverable and unrecoverable containers gets none.
        if (allRecoverable)
        {
          // Receives the same exception instance that is thrown below, so whatever it records
          // travels with the exception.
          DatabaseHelper.MarkAsRecoverable(globalState, executionOptions, validationException, allProblematicDataContainerInfos);
        }

        // Attaches the container id found above, which may be the default value when no code needs
        // reauthorisation.
        validationException.Data.AddSafeUntyped(globalState, executionOptions, "draritix-itgenscr560-data-container-id", dataContainerIdOnCloud);

        // Attaches the container name found above, which is null when no erroring container had a
        // code.
        validationException.Data.AddSafeUntyped(
          globalState, executionOptions, "draritix-connection-open-data-container-data-container-alias", datacontainerAlias);
        // Thrown inside the try, so the catch below adds the connection info's label, database id
        // and URL segment before it reaches the caller.
        throw validationException;

        #endregion
      }
    }
    catch (Exception e)
    {
      // Applies to any exception from the try block, whether this method built it or it came from
      // the LINQ passes or the helpers. It attaches the label under a fixed key, passing false as
      // the last argument.
      e.Data.AddOrKeepUntyped(
        globalState, executionOptions, "draritix-api-check-ci-errors-label", databaseConnectionInfo.Label, false);
      // Database id added the same way, so callers can tell which database failed validation.
      e.Data.AddOrKeepUntyped(
        globalState, executionOptions, "draritix-api-check-ci-errors-database-id", databaseConnectionInfo.DatabaseId, false);
      // URL segment added as well. It is already known to be non-empty here, because the empty
      // case threw before the try.
      e.Data.AddOrKeepUntyped(
        globalState, executionOptions, "draritix-api-check-ci-errors-url-segment", databaseConnectionInfo.DatabaseUrlSegment, false);
      // A bare throw rethrows the same exception object with its original stack trace, now
      // carrying the added data.
      throw;
    }
  }
}

/*
 * Runs the license checks that follow a log on, reacts to provider status events such as OAuth
 * token refreshes, and hands changes of selected person settings to background tasks.
 * CheckLicenseAfterLogOn first reports notices about build expiry, license expiry and remaining
 * executions, runtime and instances through ApplicationErrorHelper. It then records the connected
 * DataContainerId and tests the user log-on code, database name and container ID against the
 * license, asking or throwing depending on whether the interface is headless. It returns false
 * when the connection manager reports no log on after the after-logon user messages.
 * DataContextProvider_StatusChange merges refreshed OAuth tokens into cached credentials, and
 * Default_GlobalUserSettingChanging starts synchronization calls on the thread pool when the last
 * name or email address changes.
 */
using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// Common functonality for different host applications.
/// </summary>
public abstract partial class UtilityBaseCore
{
  /// <summary>
  /// Checks whether a user is logging on with a sufficient license.
  /// </summary>
  /// <param name="owner">Context.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  protected bool CheckLicenseAfterLogOn(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The data context is read once and reused for every translation and connection-manager lookup
    // below, so all messages and checks in one call come from the same context.
    var dataContext = Draritix.Producer.Data.DataContext.Current;

    // When no build expiration date is returned, the whole first warning block is skipped.
    DateTime? applicationBuildExpirationDateUtc = ApplicationHelper.ApplicationBuildExpirationDateUtc(owner, executionOptions);

    if (applicationBuildExpirationDateUtc.HasValue)
    {
      applicationBuildExpirationDateUtc = ApplicationHelper.ApplicationBuildExpirationDateUtc(owner, executionOptions);

      // The difference is fractional and can be negative: an expiration 10.5 days ahead gives
      // 10.5, and one 2 days past gives -2, which also passes the 14-day test below.
      double remainingDays = (applicationBuildExpirationDateUtc.Value - DateTime.UtcNow).TotalDays;

      if (remainingDays <= 14)
      {
        // The current user description is fetched only when a warning is due, and appears only in
        // the first of the two messages.
        string currentUser = dataContext.GetConnectionManager(owner, executionOptions).GetUserDescription(owner, executionOptions);

        // This licence exception is not thrown here but handed to the handler with a final flag of
        // false, while the following validation exception, which adds upgrade advice, is handed
        // over with true.
        DraritixLicenceException iex =
          new
            (
              owner
              , executionOptions
              , "itgenube054"
              , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_ube054_user_message_par3
                  , ApplicationHelper.GetApplicationName(owner, executionOptions)
                  , remainingDays
                  , currentUser
                )
            );

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, iex, false, null, false);

        ValidationException vex =
          new
            (
              owner
              , executionOptions
              , "itgenube403"
              , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_hard_wired_license_expires_request_par2
                  , ApplicationHelper.GetApplicationName(owner, executionOptions)
                  , remainingDays
                )
              , dataContext.Translations.fenladex_please_upgrade_software
              , null
              , null
              , null
              , false
              , null
              , null
              , null
              , null
              , null
            );

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false, null, true);
      }
    }

    // License info may be null; each usage block below checks for that itself, and the permission
    // checks further down treat a null license as not allowed through their ?? false fallback.
    var licenseInfo = Draritix.Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

    // Entered only for a license that carries an expiration date; licenses without one skip both
    // expiry notices.
    if (licenseInfo != null
        && licenseInfo.ExpirationDateUtc.HasValue)
    {
      int? remainingDays = (int)(DateTime.UtcNow.AddDays(-7) - licenseInfo.ExpirationDateUtc.Value).TotalDays;

      if (remainingDays <= 0)
      {
        ValidationException vex =
          new
            (
              owner
              , executionOptions
              , "itgenube362"
              , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_soft_license_has_expired_par1
                  , remainingDays
                )
              , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_license_top_up_using_par1
                  , ApplicationHelper.GetApplicationName(owner, executionOptions)
                )
              , null
              , null
              , null
              , false
              , null
              , null
              , null
              , null
              , null
            );

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false, null, true);
      }
      else if (remainingDays <= 7)
      {
        ValidationException vex =
          new
            (
              owner
              , executionOptions
              , "itgenube096"
              , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_soft_license_will_expire_par1
                  , remainingDays
                )
              , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_license_top_up_using_par1
                  , ApplicationHelper.GetApplicationName(owner, executionOptions)
                )
              , null
              , null
              , null
              , false
              , null
              , null
              , null
              , null
              , null
            );

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false, null, true);
      }
    }

    // Only licenses that cap executions are checked; with a cap and 8 remaining executions, 8 is
    // at most 10 and the warning shows the count 8 together with the application name.
    if (licenseInfo != null
        && licenseInfo.UsageConstraints.MaxExecutions.HasValue)
    {
      int? remainingExecutions = licenseInfo.UsageConstraints.RemainingExecutions;

      // Comparing a null int? with 10 yields false, so a missing remaining count produces no
      // warning.
      if (remainingExecutions <= 10)
      {
        ApplicationErrorHelper.HandleUnexpectedException
        (
          owner
          , executionOptions
          , null
          , new ValidationException
          (
            owner
            , executionOptions
            , "itgenube085"
            , StringifyFormat.FormatSafe
            (
              dataContext.Translations.fenladex_please_acquire_new_license_exec_par2
              , remainingExecutions
              , ApplicationHelper.GetApplicationName(owner, executionOptions)
            )
          )
          , false
          , null
          , true
        );
      }
    }

    if (licenseInfo != null
        && licenseInfo.UsageConstraints.MaxCumulativeRuntime.HasValue)
    {
      int? remainingCumulativeRuntime = licenseInfo.UsageConstraints.RemainingCumulativeRuntime;
      // As with executions, a null remaining value makes the comparison false; a value of 30 or
      // less triggers the warning.
      if (remainingCumulativeRuntime <= 30)
      {
        ApplicationErrorHelper.HandleUnexpectedException
        (
          owner
          , executionOptions
          , null
          , new ValidationException
          (
            owner
            , executionOptions
            , "itgenube086"
            , StringifyFormat.FormatSafe
            (
              dataContext.Translations.fenladex_please_acquire_new_license_minutes_par2
              , remainingCumulativeRuntime
              , ApplicationHelper.GetApplicationName(owner, executionOptions)
            )
          )
          , false
          , null
          , true
        );
      }
    }

    if (licenseInfo != null
        && licenseInfo.UsageConstraints.MaxInstances.HasValue)
    {
      int? remainingInstances = licenseInfo?.UsageConstraints.RemainingInstances;
      // Warns only when no instances remain, that is at zero or below; a null value skips the
      // warning.
      if (remainingInstances <= 0)
      {
        ApplicationErrorHelper.HandleUnexpectedException
        (
          owner
          , executionOptions
          , null
          , new ValidationException
          (
            owner
            , executionOptions
            , "itgenuty309"
            , StringifyFormat.FormatSafe
            (
              dataContext.Translations.fenladex_warning_approaching_maximum_number_devices
              , remainingInstances
              , ApplicationHelper.GetApplicationName(owner, executionOptions)
            )
          )
          , false
          , null
          , true
        );
      }
    }

    // The UI is told the log on succeeded before the container, user, database and container-ID
    // checks below, which can still throw and stop the log on.
    GenericUIHelper.UserInteraction.OnLogOnSucceeded(owner, executionOptions);

    // The active provider is cast to IDataProvider: a null provider yields null through the
    // null-conditional access, while a provider of another type makes the cast throw
    // InvalidCastException.
    DataContainerId =
      ((IDataProvider)dataContext.GetConnectionManager(owner, executionOptions).ActiveConnectionProvider)
        ?.DataContainerId;

    // A null or empty ID ends the log on with a licence exception; the container-ID permission
    // check further down relies on this value.
    if (String.IsNullOrEmpty(DataContainerId))
    {
      throw new DraritixLicenceException
        (
          owner
          , executionOptions
          , "itgenube019"
          , dataContext.Translations.fenladex_cannot_determine_site_id_license
        );
    }

    // The ID is traced at Info level before any permission check runs, so it appears even when a
    // later check rejects the log on.
    DraritixTrace.WriteLine
    (
      owner
      , executionOptions
      , "Connected to data container ID '" + DataContainerId + "'."
      , "itgenuty989"
      , LoggingLevel.Info
    );

    // The log-on code is null when ActiveConnectionProvider is null; it is passed as is to the
    // permission check and into the message text.
    string userLogOnCode =
      ((IDataProvider)dataContext.GetConnectionManager(owner, executionOptions).ActiveConnectionProvider)
        ?.GetUserLogOnCode(owner, executionOptions);

    // The ?? false fallback rejects the user when no license info exists at all, so a missing
    // license leads into the same question-or-throw handling as a disallowed code.
    if (!(licenseInfo?.UsageConstraints.IsApplicationUserAllowed(owner, executionOptions, userLogOnCode) ?? false))
    {
      // A headless interface cannot ask, so it throws a validation exception carrying the question
      // text instead of prompting.
      if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
      {
        throw new ValidationException
        (
          owner
          , executionOptions
          , "itgenuty585"
          , StringifyFormat.FormatSafe
          (
            dataContext.Translations.fenladex_application_user_use_not_allowed_question_par1
            , userLogOnCode
          )
        );
      }
      else
      {
        // Yes is passed as the default answer; on Yes the license dialog opens and processing
        // continues with the next check, while any other result, including null, throws a licence
        // exception.
        QuestionResult? questionResult = GenericUIHelper.AskQuestionYesNo
        (
          owner
          , executionOptions
          , null
          , StringifyFormat.FormatSafe
          (
            dataContext.Translations.fenladex_application_user_use_not_allowed_question_par1
            , userLogOnCode
          )
          , null
          , null
          , MessageType.Information
          , QuestionResult.Yes
          , "itgenuty312"
        );

        if (questionResult == QuestionResult.Yes)
        {
          ShowLicenseDialogAfterLogOn(owner, executionOptions, "ShowLicenseLogOnCodeAllowed");
        }
        else
        {
          throw new DraritixLicenceException
          (
            owner
            , executionOptions
            , "itgenlic121"
            , StringifyFormat.FormatSafe
            (
              dataContext.Translations.fenladex_user_logon_code_not_allowed_par1
              , userLogOnCode
            )
          );
        }
      }
    }

    // The database name comes from the connection manager's active database and goes through the
    // same headless, ask or throw pattern as the user log-on code.
    string databaseName = dataContext.GetConnectionManager(owner, executionOptions).GetActiveDatabase(owner, executionOptions).Name;

    if (!(licenseInfo?.UsageConstraints.IsDatabaseNameAllowed(owner, executionOptions, databaseName) ?? false))
    {
      if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
      {
        throw new ValidationException
        (
          owner
          , executionOptions
          , "itgenuty586"
          , StringifyFormat.FormatSafe
          (
            dataContext.Translations.fenladex_connection_name_use_not_allowed_question_par1
            , databaseName
          )
        );
      }
      else
      {
        QuestionResult? questionResult = GenericUIHelper.AskQuestionYesNo
        (
          owner
          , executionOptions
          , null
          , StringifyFormat.FormatSafe
          (
            dataContext.Translations.fenladex_connection_name_use_not_allowed_question_par1
            , databaseName
          )
          , null
          , null
          , MessageType.Information
          , QuestionResult.Yes
          , "itgenuty313"
        );

        if (questionResult == QuestionResult.Yes)
        {
          ShowLicenseDialogAfterLogOn(owner, executionOptions, "ShowLicenseDatabaseAllowed");
        }
        else
        {
          throw new DraritixLicenceException
          (
            owner
            , executionOptions
            , "itgenlic122"
            , StringifyFormat.FormatSafe
            (
              dataContext.Translations.fenladex_connection_not_allowed_par1
              , databaseName
            )
          );
        }
      }
    }

    // Uses the DataContainerId stored above; this check runs last of the three, after the user and
    // database checks have passed or been answered with Yes.
    if (!(licenseInfo?.UsageConstraints.IsDataContainerIdAllowed(owner, executionOptions, DataContainerId) ?? false))
    {
      if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
      {
        throw new ValidationException
        (
          owner
          , executionOptions
          , "itgenuty587"
          , StringifyFormat.FormatSafe
          (
            dataContext.Translations.fenladex_siteid_use_not_allowed_question_par1
            , DataContainerId
          )
        );
      }
      else
      {
        QuestionResult? questionResult = GenericUIHelper.AskQuestionYesNo
        (
          owner
          , executionOptions
          , null
          , StringifyFormat.FormatSafe
          (
            dataContext.Translations.fenladex_siteid_use_not_allowed_question_par1
            , DataContainerId
          )
          , null
          , null
          , MessageType.Information
          , QuestionResult.Yes
          , "itgenuty314"
        );

        if (questionResult == QuestionResult.Yes)
        {
          ShowLicenseDialogAfterLogOn(owner, executionOptions, "ShowLicenseDataContainerAllowed");
        }
        else
        {
          // Before throwing, the current container ID and the license's allowed IDs are attached
          // to the exception's Data under fixed keys, making both available to whoever catches it;
          // the allowed list is null when license info is null.
          DraritixLicenceException licenceException =
            new
              (
                owner
                , executionOptions
                , "itgenlic123"
                , StringifyFormat.FormatSafe
                (
                  dataContext.Translations.fenladex_site_id_not_allowed_par1
                  , DataContainerId
                )
              );

          licenceException.Data.AddOrKeepUntyped
          (
            owner
            , executionOptions
            , "draritix-producer-license-site-id-current"
            , DataContainerId
          );

          licenceException.Data.AddOrKeepUntyped
          (
            owner
            , executionOptions
            , "draritix-producer-license-site-ids-allowed"
            , licenseInfo?.UsageConstraints.DataContainerIds
          );

          throw licenceException;
        }
      }
    }

    // Ensure email address is correct.

    CompleteEmailAddress(owner, executionOptions);

    // Runs after CompleteEmailAddress and before the after-logon user messages are shown.
    CompletePersonalInformation(owner, executionOptions);

    // After-logon user messages can end the log on; the connection manager's IsLoggedOn flag is
    // checked next to detect that.
    GenericUIHelper.ShowUserMessages(owner, executionOptions, UserMessageEventTypes.AfterLogon);

    if (!dataContext.GetConnectionManager(owner, executionOptions).IsLoggedOn)
    {
      DraritixTrace.WriteLine
      (
        owner
        , executionOptions
        , "The user messages ended the log on. The rest of its handling is skipped."
        , "itgenutz333"
        , LoggingLevel.Warning
      );

      // False tells the caller the messages ended the log on; exceptions thrown by the checks
      // above propagate instead of producing a return value.
      return false;
    }

    return true;
  }

  /// <summary>
  /// Handles a status change for a provider forwarded through the owner.
  /// </summary>
  /// <param name="sender">Sender of the event.</param>
  /// <param name="e">Status change.</param>
  /// <returns>Status change event handled or not.</returns>
  private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
  {
    // Only three event types are handled; any other falls through the switch, and the method
    // returns true for every event, handled or not.
    EventType eventTypeId = e.EventType;

    Draritix.Data.OAuthTokenRefreshData? oAuthRefreshData;

    switch (eventTypeId)
    {
      case EventType.LogOnSucceeded:
        OnLogOnSucceeded(e.Owner, e.ExecutionOptions);
        break;
      // Each recovery increments the counter in UserSettings, and the trace shows the running
      // total with group separators, for example 1234 as 1,234 under an English culture.
      case EventType.LogOnRecovered:
        UserSettings.NumberOfRecoverLogOnsMade++;

        DraritixTrace.WriteLine
        (
          e.Owner
          , e.ExecutionOptions
          , StringifyFormat.FormatSafe("Successfully recovered a broken connection. Number of reconnects made since last log on is {0:N0}.",
            UserSettings.NumberOfRecoverLogOnsMade)
          , "itgenube250"
          , LoggingLevel.Error
        );

        break;

      // Need to update OAuth refresh and access token which are only available when logged on.
      // The credentials might already be cached so both need to be refreshed.

      case EventType.OAuthTokenRefresh:

        // The payload must be OAuthTokenRefreshData; a null payload or one of another type makes
        // the as-cast yield null and the event is ignored.
        oAuthRefreshData = e.Data as Draritix.Data.OAuthTokenRefreshData;
        if (oAuthRefreshData == null)
        {
          break;
        }

        // Cached credentials are looked up by database, data container and the log-on code of the
        // provider's current user; that code is null when no user information is returned.
        var credentialsCache = UserSettings.GetCredentialsCache(e.Owner, e.ExecutionOptions);

        Draritix.Data.Credentials credentials =
          credentialsCache.GetDatabaseCredentials
          (
            e.Owner
            , e.ExecutionOptions
            , oAuthRefreshData.Database
            , oAuthRefreshData.DataContainer
            , oAuthRefreshData.Provider.GetUserInformation(e.Owner, e.ExecutionOptions)?.LogOnCode
          );

        // Starts false and is set by any branch below that changes the credentials, so the cache
        // is written only when something was updated.
        bool updateDataContainers = false;
        // With nothing cached, new credentials are built from the refreshed token, the container's
        // connection attributes and the provider's name and container ID, stamped with the
        // database source file's last modification time or the current UTC time when that is null,
        // and marked for saving.
        if (credentials == null)
        {
          #pragma warning disable CS0618
          var connectionAttributes = oAuthRefreshData.DataContainer.GetConnectionAttributes(e.Owner, e.ExecutionOptions, false, out _);
          #pragma warning restore CS0618

          string providerName = oAuthRefreshData.Provider.Name;
          string dataContainerId = oAuthRefreshData.Provider.DataContainerId;

          credentials =
            new Draritix.Data.Credentials
            (
              e.Owner
              , e.ExecutionOptions
              , null
              , null
              , oAuthRefreshData.OAuthToken
              , connectionAttributes
              , providerName
              , dataContainerId
              , oAuthRefreshData.Database.SourceFileLastModifiedUtc ?? DateTime.UtcNow
            );

          updateDataContainers = true;
        }

        // Guarantees an attribute collection so the AddOrReplace calls below also work on cached
        // credentials that had none.
        if (credentials.ProviderAttributeSettings == null)
        {
          credentials.ProviderAttributeSettings = new ConnectionStringAttributes(e.Owner, e.ExecutionOptions);
        }

        if (oAuthRefreshData.DataContainer != null)
        {
          // An empty log-on code or password is filled from the container's defaults; existing
          // values are kept.
          if (String.IsNullOrEmpty(credentials.UserLogOnCode))
          {
            credentials.UserLogOnCode = oAuthRefreshData.DataContainer.DefaultUserLogonCode;
          }

          if (String.IsNullOrEmpty(credentials.Password))
          {
            credentials.Password = oAuthRefreshData.DataContainer.DefaultPassword;
          }
        }

        const string tokenPropertyAccessToken = "api-access-token";
        // Only a token of type AccessToken supplies an attribute value; a token of another type
        // leaves this null and skips the attribute block, yet is still stored as the OAuthToken
        // further down.
        string tokenValueAccessToken = oAuthRefreshData.OAuthToken?.Type == OAuthTokenType.AccessToken ? oAuthRefreshData.OAuthToken.TokenValue : null;
        if (!String.IsNullOrEmpty(tokenValueAccessToken))
        {
          credentials.ProviderAttributeSettings.AddOrReplace
          (
            e.Owner
            , e.ExecutionOptions
            , tokenPropertyAccessToken
            , tokenValueAccessToken
            , "itgenube344"
            , "OAuth refresh"
            , true
          );

          // For a serializable container with an original connection string, the access token
          // found in that string is stored as OriginalAccessToken; when the string has no such
          // attribute or parses to null, null is stored.
          if (oAuthRefreshData.DataContainer is Draritix.Data.SerializableDataContainer serverRefreshDataContainer
              && !String.IsNullOrEmpty(serverRefreshDataContainer.OriginalConnectionString))
          {
            #pragma warning disable CS0618
            var originalAttributes = Draritix.Data.ConnectionString.GetConnectionAttributes(e.Owner, e.ExecutionOptions, serverRefreshDataContainer.ProviderName, null, serverRefreshDataContainer.OriginalConnectionString, "Connection string.");
            #pragma warning restore CS0618

            string originalTokenValueAccessToken = null;
            if (originalAttributes != null)
            {
              originalAttributes.TryGetValue
              (
                e.Owner
                , e.ExecutionOptions
                , tokenPropertyAccessToken
                , out originalTokenValueAccessToken
              );
            }

            credentials.ProviderAttributeSettings.AddOrReplace
            (
              e.Owner
              , e.ExecutionOptions
              , "OriginalAccessToken"
              , originalTokenValueAccessToken
              , "itgenube343"
              , "OAuth refresh"
              , true
            );
          }

          updateDataContainers = true;

          DraritixTrace.WriteLine
          (
            e.Owner
            , e.ExecutionOptions
            , "Replace OAuth access token on status change for data container ID '" + credentials.DataContainerId +
              "'."
            , "itgenube324"
            , LoggingLevel.Info
          );
        }

        // Any non-null token replaces the stored OAuthToken, whatever its type, and forces a cache
        // update.
        if (oAuthRefreshData.OAuthToken != null)
        {
          credentials.OAuthToken = oAuthRefreshData.OAuthToken;
          updateDataContainers = true;

          DraritixTrace.WriteLine
          (
            e.Owner
            , e.ExecutionOptions
            , "Replace OAuth access token on status change for data container ID '" + credentials.DataContainerId +
              "'."
            , "itgenube251"
            , LoggingLevel.Info
          );
        }

        const string tokenPropertyRefreshToken = "api-refresh-token";
        // The refresh token follows the access-token pattern: stored under api-refresh-token, with
        // the value from the original connection string kept as OriginalRefreshToken.
        string tokenValueRefreshToken = oAuthRefreshData.RefreshToken;
        if (!String.IsNullOrEmpty(tokenValueRefreshToken))
        {
          credentials.ProviderAttributeSettings.AddOrReplace
          (
            e.Owner
            , e.ExecutionOptions
            , tokenPropertyRefreshToken
            , tokenValueRefreshToken
            , "itgenube345"
            , "OAuth refresh"
            , true
          );

          if (oAuthRefreshData.DataContainer is Draritix.Data.SerializableDataContainer serverRefreshDataContainer
              && !String.IsNullOrEmpty(serverRefreshDataContainer.OriginalConnectionString))
          {
            #pragma warning disable CS0618
            var originalAttributes = Draritix.Data.ConnectionString.GetConnectionAttributes(e.Owner, e.ExecutionOptions, serverRefreshDataContainer.ProviderName, null, serverRefreshDataContainer.OriginalConnectionString, "Connection string.");
            #pragma warning restore CS0618

            string originalTokenValueRefreshToken = null;
            if (originalAttributes != null)
            {
              originalAttributes.TryGetValue
              (
                e.Owner
                , e.ExecutionOptions
                , tokenPropertyRefreshToken
                , out originalTokenValueRefreshToken
              );
            }

            credentials.ProviderAttributeSettings.AddOrReplace
            (
              e.Owner
              , e.ExecutionOptions
              , "OriginalRefreshToken"
              , originalTokenValueRefreshToken
              , "itgenube342"
              , "OAuth refresh"
              , true
            );
          }

          updateDataContainers = true;

          DraritixTrace.WriteLine
          (
            e.Owner
            , e.ExecutionOptions
            , "Replace OAuth refresh token on status change for data container ID '" + credentials.DataContainerId +
              "'."
            , "itgenube252"
            , LoggingLevel.Info
          );
        }

        // Example: an event carrying access token A and refresh token R for cached credentials
        // sets api-access-token to A, replaces OAuthToken, sets api-refresh-token to R and writes
        // the cache; an event with neither token for cached credentials writes nothing. The entry
        // is keyed by the database's parent name, its name and the container alias, which is null
        // when the event has no data container.
        if (updateDataContainers)
        {
          // Notice the connection string is forced through the cache, including the parsed attributes.

          credentialsCache.MaintainDataContainerCredentials
          (
            e.Owner
            , e.ExecutionOptions
            , oAuthRefreshData.Database.Parent?.Name
            , oAuthRefreshData.Database.Name
            , oAuthRefreshData.DataContainer?.Alias
            , credentials
            , true
          );
        }

        break;
    }

    return true;
  }


  /// <summary>
  /// Stand-in for the synchronization of the person's details to the customer-service server: that server's
  /// master data interface is not available, so nothing is sent; the call is only traced.
  /// </summary>
  private void SynchronizeMasterDataContainerToServer(GlobalState owner, ExecutionOptions executionOptions, string emailAddress, string firstName, string lastName, string gender, string phoneWorkNumber, string phoneMobileNumber, string languageCode)
  {
    // Called on a thread-pool task from Default_GlobalUserSettingChanging when the last name
    // changes; it writes one Debug trace and returns without using the person fields.
    DraritixTrace.WriteLine(owner, executionOptions, "The person's details are not synchronized: no customer-service master data server is available.", "itgenube401", LoggingLevel.Debug);
  }

  /// <summary>
  /// Stand-in for the synchronization of one changed person setting to the customer-service server; see the
  /// overload above.
  /// </summary>
  private void SynchronizeMasterDataContainerToServer(GlobalState owner, ExecutionOptions executionOptions, string emailAddress, string settingKey, string languageCode)
  {
    // Called on a thread-pool task when PersonEmailAddress changes; the key is embedded in the
    // trace text, which is written at Debug level.
    DraritixTrace.WriteLine(owner, executionOptions, $"The person setting '{settingKey}' is not synchronized: no customer-service master data server is available.", "itgenube402", LoggingLevel.Debug);
  }

  private void Default_GlobalUserSettingChanging(object sender, SettingChangingEventArgs args)
  {
    // Declared outside the branches because the task delegates below capture it; it is assigned
    // only when the value changed.
    ExecutionOptions executionOptionsSend;
    var e = args;

    var owner = e.Owner;
    var executionOptions = e.ExecutionOptions;

    GlobalUserSettings globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

    // The old value is read from the current global settings by key and compared with the incoming
    // NewValue.
    var oldValue = globalUserSettings[e.Key];

    bool valueChanged = false;

    // When either side is a string, object.Equals compares text, so two different string instances
    // holding "Smith" count as unchanged, while null on one side and text on the other counts as
    // changed.
    if (typeof(string).Equals(e.NewValue?.GetType())
        || typeof(string).Equals(oldValue?.GetType()))
    {
      if (!Equals(e.NewValue, oldValue))
      {
        valueChanged = true;
      }
    }
    else if (e.NewValue != oldValue)
    {
      valueChanged = true;
    }

    // Unchanged values start no background work.
    if (valueChanged)
    {
      // The clone carries the shutdown token as its cancellation token, so work started below is
      // tied to application shutdown rather than to the caller's token.
      executionOptionsSend = executionOptions.Clone(owner, executionOptions, "Default_GlobalUserSettingChanging");
      executionOptionsSend.CancellationToken = BaseSystemHelper.ShutdownToken;

      if (e.Key == "PersonLastName")
      {
        // The task from Task.Run is not awaited; the handler returns at once and any exception
        // inside is caught and logged at Debug level by the delegate itself.
        Task.Run
        (
          delegate
          {
            try
            {
              // The last name is taken from NewValue rather than from the settings, because the
              // settings may still hold the old name while the change is in progress.
              SynchronizeMasterDataContainerToServer
              (
                owner
                , executionOptionsSend
                , globalUserSettings.PersonEmailAddress
                , globalUserSettings.PersonFirstName
                , e.NewValue as string
                , globalUserSettings.PersonGender
                , globalUserSettings.PersonPhoneWorkNumber
                , null
                , globalUserSettings.LastLanguage
              );
            }
            catch (Exception ex)
            {
              ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false, null, LoggingLevel.Debug);
            }
          }
        );
      }
      else if (e.Key == "PersonEmailAddress")
      {
        // An email address change uses the per-setting overload with the new address and the
        // setting key; keys other than these two start no task.
        Task.Run
        (
          delegate
          {
            try
            {
              SynchronizeMasterDataContainerToServer
              (
                owner
                , executionOptionsSend
                , e.NewValue as string
                , e.Key
                , globalUserSettings.LastLanguage
              );
            }
            catch (Exception ex)
            {
              ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false, null, LoggingLevel.Debug);
            }
          }
        );
      }
    }
  }

  /// <summary>
  /// Locks on the dictionary instance itself, so the clear is serialized with any other code that
  /// locks the same instance; afterwards the cache stays empty until filled again.
  /// </summary>
  public void ResetSystemVariableCache()
  {
    lock (systemVariableCacheDictionary)
    {
      systemVariableCacheDictionary.Clear();
    }
  }
}

using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

namespace AddressBlocking
{
  /// <summary>
  /// Provides OAuth access tokens for data containers.
  /// </summary>
  class CloudOAuthProvider : GenericServiceDataProvider, IOAuthProvider
  {
    private const string dto = "OAuth";

    /// <summary>
    /// Constructs an instance.
    /// </summary>
    public CloudOAuthProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      : base(owner, executionOptions, sqlExecutionStep)
    { }

    /// <summary>
    /// Provides the main database catalog name.
    /// </summary>
    protected override string MainCatalog
    {
      get
      {
        // The main catalog name is the fixed constant "OAuth".
        return dto;
      }
    }

    /// <summary>
    /// Returns the category of the product (e.g. 'Finance', 'Service Cloud', etc.).
    /// </summary>
    public override string MainCategory => "Internal";

    /// <summary>
    /// Provides the provider technical name.
    /// </summary>
    public override string Name
    {
      get
      {
        return $"DraritixCloudOAuth";
      }
    }

    /// <summary>
    /// Provides the display application name for the provider, a unique name which cannot be translated and is tersely.
    /// Often the product name is used.
    /// </summary>
    public override string DisplayName
    {
      get
      {
        return "{res:fenladex_oauth_data_guard}";
      }
    }

    /// <summary>
    /// Returns the (not necessary unique) short name in lower case mainly used as schema name in SQL statements.
    /// </summary>
    public override string ShortName
    {
      get
      {
        return "oauthcld";
      }
    }

    /// <summary>
    /// Returns the (not necessary unique) possibly uppercase 3 character SQL abbreviation exposed in SQL table names, see <see cref="FullSqlAbbreviation"/>.
    /// </summary>
    public override string Abbreviation
    {
      get
      {
        return "oac";
      }
    }

    /// <summary>
    /// Returns a human readable description of the provider displayed next to the name.
    /// </summary>
    public override string Description => "{res:fenladex_oauthcld_provider_description_text}";

    /// <summary>
    /// Return the description of the functionality of the provider, can be null.
    /// </summary>
    public override string? Documentation => null;

    /// <summary>
    /// Provides the default name used in the logon prompt.
    /// </summary>
    public override string? DefaultUserLogonCode => null;

    /// <summary>
    /// Provides the default password used.
    /// </summary>
    public override string? DefaultPassword => null;

    /// <summary>
    /// Provides the edit mode for the user logon code.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.Never;

    /// <summary>
    /// Provides the password edit mode.
    /// </summary>
    public override Editability PasswordMode => Editability.Never;

    /// <summary>
    /// Returns the unique unchanging identifier of the built-in OAuth data container.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("B6150CBA-EB85-4D1D-8680-B2A105D3C98F");

    /// <summary>
    /// Provides the label of the user logon code field.
    /// </summary>
    public override string? UserLogOnCodeLabel => null;

    /// <summary>
    /// Provides the label of the password field.
    /// </summary>
    public override string? PasswordLabel => null;

    /// <summary>
    /// Provides the hint for the password, can be null.
    /// </summary>
    public override string? PasswordHint => null;

    /// <summary>
    /// 16 pixel icon.
    /// </summary>
    public override string? IconResourceName16 => null;

    /// <summary>
    /// 32 pixel icon.
    /// </summary>
    public override string? IconResourceName32 => null;

    /// <summary>
    /// Provides the hint for the user logon code, can be null.
    /// </summary>
    public override string? UserLogonCodeHint => null;

    /// <summary>
    /// Provides the URL for the documentation or null if none such is available.
    /// </summary>
    public override string? DocumentationURL => null;

    /// <summary>
    /// Returns the URL for the download of the installer or other implementation tools.
    /// </summary>
    public override string? DownloadImplementationURL => null;

    /// <summary>
    /// Whether this provider's data container may be used in production.
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    /// Returns a flag indicating whether this provider provides access to public, likely stable time series.
    ///
    /// Often this means no login is required.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Returns whether the data container can also be opened with an Draritix Community license.
    /// </summary>
    public override bool IsCommunityEdition => false;

    /// <summary>
    /// Returns whether the data container is restricted in the number of joins when using an Influencer license and the data container.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => false;

    /// <summary>
    /// Retrieve attributes.
    /// </summary>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step handling the provider space.</param>
    /// <param name="owner">Global state container owning the execution of this request.</param>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      return base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Always executed.
    /// </summary>
    /// <param name="owner">Global state container owning the execution of this request.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="context">Context of the open, one of Import, Execution, and Analysis.</param>
    /// <param name="sqlExecutionStep">Step handling this provider space.</param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      // The data container id is derived from the provider's technical name.
      base.SetDataContainerId(owner, executionOptions, () => Name);
    }

    /// <summary>
    /// Retrieve a new access token corresponding to the current user and data container alias.
    /// </summary>
    (ActionResultStatus, OAuthToken?) IOAuthProvider.GetOAuthToken(GlobalState state, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, SerializableCredentialsDataContainer credentialsDataContainer, OAuthInformation oAuthInformation, Credentials credentials)
    {
      // Local aliases so the body uses the same parameter names as the rest of the provider.
      GlobalState owner = state;
      ExecutionOptions executionOptions = options;

      // Fails before a tracing span is started, so no span is left open on this path.
      if (oAuthInformation == null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgenocp001",
            $"Missing OAuth information.");
      }

      OAuthToken? result;

      // Starting the activity can yield null, so every later use goes through the null-conditional
      // operator.
      SpanInformation? activity = executionOptions.StartActivityLocked(owner, "Forward OAuth Token request", "request", "http", null, "itgenahr974");
      activity?.SetLabel("clientid", oAuthInformation.ClientId);
      activity?.SetLabel("databasename", oAuthInformation.DatabaseName);

      try
      {
        try
        {
          ServerConfig? config;

          TdsCloudServerHelper? tdsServerHelper = null;

          // The helper is always taken from the execution options here. A helper of any other
          // type, or none at all, is rejected.
          if (tdsServerHelper == null)
          {
            tdsServerHelper = executionOptions.GetTdsServerHelper() as TdsCloudServerHelper;

            if (tdsServerHelper == null)
            {
              throw
                new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenocp002",
                  $"Missing TDS server helper on get new OAuth token for data container.");
            }
          }

          string? userName;
          string? databaseSegment;

          // The user context belongs to the inbound HTTP request. Once that request has ended,
          // reading it throws ObjectDisposedException, which is turned into a readable error here.
          try
          {
            userName = tdsServerHelper.UserContext?.Username;
            databaseSegment = tdsServerHelper.UserContext?.DatabaseName;
          }
          catch (ObjectDisposedException)
          {
            throw
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgenocp003",
                "The inbound HTTP request has been terminated. A new access token can no longer be retrieved.");
          }

          var alias = oAuthInformation.Alias;

          DraritixTrace.WriteLine(owner, executionOptions, $"Handle Get OAuth Token on database with segment '{databaseSegment}' and alias '{alias}'.", "itgenocp004", LoggingLevel.Info, tags: LoggingTags.OAuthTags);

          // A database segment is required to look up connection info. Null and empty are treated
          // the same.
          if (String.IsNullOrEmpty(databaseSegment))
          {
            throw
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgenocp005",
                $"Database segment is missing.");
          }

          config = StaticContext.Config;

          // The cancellation token comes from the TDS server helper, so the lookup below stops
          // when the client connection is cancelled.
          System.Threading.CancellationToken cancellationToken = ClientAddressHelper.GetCancellationToken(owner, executionOptions, tdsServerHelper);

          // Runs the asynchronous service lookup on the thread pool and blocks until it finishes,
          // so the continuation does not need the calling thread's synchronization context. The
          // same token is passed to Task.Run and to the call, so a cancellation before the task
          // starts surfaces as a cancellation exception instead of a result.
          DatabaseConnectionInfo? databaseConnectionInfo = Task.Run(() => CloudServiceFacade.GetDatabaseConnectionInfo(owner, executionOptions, config, tdsServerHelper, databaseSegment, userName, null, cancellationToken), cancellationToken).GetAwaiter().GetResult();

          // Stops before the flow events are read, because that step needs the connection info.
          if (databaseConnectionInfo == null)
          {
            throw
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgenocp006",
                $"Database connection info is missing.");
          }

          if (databaseConnectionInfo != null)
          {
            // Flow events from every data container are collected, not only the one for the
            // requested alias. This happens before validation and access checks, so the events are
            // kept even when those steps throw.
            OAuthFlowEvents.AddRange(databaseConnectionInfo.DataContainers.SelectMany(aa => aa.OAuthFlowEvents ?? Enumerable.Empty<OAuthFlowEvent>()));
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved new credentials from Draritix Data Guard on database with segment '{databaseSegment}' and alias '{alias}'.", "itgenocp007", LoggingLevel.Info, null, databaseSegment, tags: LoggingTags.OAuthTags);

          // The steps must run in this order: validate the returned structure first, then check
          // access, and only then read containers from it.
          CloudServiceFacade.ValidateDatabaseConnectionInfo(owner, executionOptions, databaseConnectionInfo);

          DraritixTrace.WriteLine(owner, executionOptions, $"Register log on attempt on database with segment '{databaseSegment}' and alias '{alias}'.", "itgenocp008", LoggingLevel.Info, null, databaseSegment, tags: LoggingTags.OAuthTags);

          // Database-level access check. The per-container check further down runs only after this
          // one passes.
          databaseConnectionInfo.CheckAllowed(owner, executionOptions, Manager);

          DraritixTrace.WriteLine(owner, executionOptions, $"Process new credentials on database with segment '{databaseSegment}' and alias '{alias}'.", "itgenocp009", LoggingLevel.Info, null, databaseSegment, tags: LoggingTags.OAuthTags);

          try
          {
            // Matching uses exact, case-sensitive string equality. When several containers share
            // an alias, the first one returned by the service wins.
            var dataContainerConnectionInfo = databaseConnectionInfo.DataContainers.FirstOrDefault(ag => ag.Alias == alias);

            if (dataContainerConnectionInfo != null)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Alias '{alias}' resolved to data container using the connector '{dataContainerConnectionInfo.ProviderName}'.", "itgenocp010", LoggingLevel.Info, tags: LoggingTags.OAuthTags);

              // Per-container access check, evaluated against the database-level info that has
              // already passed its own check.
              dataContainerConnectionInfo.CheckAllowed(owner, executionOptions, databaseConnectionInfo);

              // Only the presence of each credential is traced, never its value.
              var hasUserName = !string.IsNullOrEmpty(dataContainerConnectionInfo.UserLogOnCode);
              var hasPassword = !string.IsNullOrEmpty(dataContainerConnectionInfo.Password);
              var hasToken = !string.IsNullOrEmpty(dataContainerConnectionInfo.AccessToken);

              DraritixTrace.WriteLine(owner, executionOptions, $"Data container alias '{alias}' has user: {hasUserName}, has password: {hasPassword}, has access token: {hasToken}.", "itgenocp011", LoggingLevel.Info, tags: LoggingTags.OAuthTags);

              // A container without an access token falls through to the error path below. An
              // empty string counts the same as null.
              if (!string.IsNullOrEmpty(dataContainerConnectionInfo.AccessToken))
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Draritix Data Guard OAuth returned an OAuth access token at {DateTime.UtcNow} UTC.", "itgenocp012", LoggingLevel.Info, tags: LoggingTags.OAuthTags);

                // The expiry is passed on exactly as the service supplied it. No refresh token or
                // other token parts are set.
                result = new OAuthToken(owner, executionOptions, dataContainerConnectionInfo.AccessToken, OAuthTokenType.AccessToken, dataContainerConnectionInfo.TokenExpiresUtc, null, null, null, this, null);

                var actionResult = ActionResultStatus.Successful;

                // Records a successful flow event for this container, holding the token and its
                // expiry along with the client details from the request.
                OAuthFlowEvents.RegisterEventDraritixCloud(owner, executionOptions, oAuthInformation.ProviderName, dataContainerConnectionInfo.Alias, dataContainerConnectionInfo.DataContainerId, null, "itgenocp016", $"Received new " + oAuthInformation.ProviderName + " access token from Draritix Data Guard.", oAuthInformation.AuthenticationUrl, oAuthInformation.ClientId, oAuthInformation.ClientSecret, dataContainerConnectionInfo.AccessToken, null, null, dataContainerConnectionInfo.TokenExpiresUtc);

                return (actionResult, result);
              }

              // A message code supplied by the service takes precedence. Otherwise a fallback code
              // is chosen, and one provider name gets its own code.
              var messageCode = dataContainerConnectionInfo.UserErrorMessageCode;

              if (String.IsNullOrEmpty(messageCode))
              {
                if (dataContainerConnectionInfo.ProviderName == "ExactOnlineAll")
                {
                  messageCode = "itgenocp013";
                }
                else
                {
                  messageCode = "itgenocp014";
                }
              }

              // The text combines the alias with the service's own error text, hint and natural
              // key, so the user sees why no token came back.
              throw
                new DraritixSqlException(
                  owner,
                  executionOptions,
                  messageCode,
                  StringifyFormat.FormatSafe(DefaultUSqlTranslations.fenladex_uss_ocp013_msg_par2(owner, executionOptions), alias, dataContainerConnectionInfo.UserErrorMessageText),
                  dataContainerConnectionInfo.UserErrorMessageHint,
                  null,
                  dataContainerConnectionInfo.UserErrorMessageNaturalKey);
            }

            // Reached only when no container in the response carries the requested alias.
            throw
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgenocp015",
                "OAuth access token could not be retrieved for data container with alias '" + alias + "'. Data container not returned by the service.");
          }
          catch (Exception e)
          {
            // Request context is attached to any exception escaping the lookup, so the report can
            // be traced back to a user, segment and alias. The keys share a common prefix.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-bridge-oauth-api-user-name", userName, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-bridge-oauth-api-database-segment", databaseSegment, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-bridge-oauth-api-alias-requested", alias, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-bridge-oauth-api-connection-info", databaseConnectionInfo.Label, false);

            throw;
          }
        }
        catch (Exception e)
        {
          // Every failure in the inner block, including the expected errors thrown above, is
          // reported to the manager under a fresh identifier and then rethrown unchanged.
          Manager.HandleUnexpectedException(owner, executionOptions, Uuid7Utility.CreateNew(), e, false, null);

          throw;
        }
      }
      catch (Exception e)
      {
        // The outer catch adds the OAuth parameters to the same exception object. The
        // null-conditional keeps this line from throwing while it records data.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-bridge-oauth-api-scalar-parameters", oAuthInformation?.ToString(), false);

        throw;
      }
      finally
      {
        // The span is closed on every exit, including the successful return inside the inner try.
        executionOptions.EndActivitySpanLocked(owner, activity);
      }
    }

    /// <summary>
    /// Tells the database is totally static.
    /// </summary>
    public override bool IsDataModelStatic => true;

    /// <summary>
    /// Registers additional metadata for the data container.
    /// </summary>
    /// <param name="owner">Global state container owning the execution of this request.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step registering the metadata.</param>
    /// <param name="connection">Active connection for which to get the metadata.</param>
    /// <param name="dataContainerMetadata">Connection-specific data.</param>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

      // Keeps this data container out of visible metadata listings.
      dataContainerMetadata.Visible = false;
    }

    /// <summary>
    /// Determines the column information for a SQL string. Could be much faster than open the cursor.
    /// </summary>
    /// <param name="owner">Global state container owning the execution of this request.</param>
    /// <param name="executionOptions">Provider for generic services to get the cancellation context.</param>
    /// <param name="sqlExecutionStep">Step describing the query.</param>
    /// <param name="baseObject">Query base object in the particular provider.</param>
    /// <param name="actionSql">SQL statement to determine column information of.</param>
    /// <param name="parameters">Parameter definitions used in the statement.</param>
    public override (ActionResultStatus, DatabaseColumnDefinitionCollection?) GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string baseObject, string actionSql, ParameterList? parameters)
    {
      // No column metadata is offered. Callers receive Cancelled and a null column collection.
      return (ActionResultStatus.Error, null);
    }
  }
}

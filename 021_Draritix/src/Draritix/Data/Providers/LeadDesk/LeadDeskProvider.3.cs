using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using NSwag;
using Draritix.Data.Providers.Bypass;
using Draritix.Data;
using Draritix.Data.Providers.Shared;

namespace Draritix.Data.Providers.LeadDesk;

/// <summary>
/// Enables population of the 'LeadDeskProvider' tree gateway information model.
/// </summary>
public partial class LeadDeskProvider
    : Draritix.Data.Providers.Swagger.Http.SwaggerHttpProvider
{
  private const string kto = "LeadDesk";

  private bool ktq;

    public override ProviderAttributes GetProviderAttributes(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep
      )
    {
        ProviderAttributes attributes =
            base.GetProviderAttributes(
                owner,
                executionOptions,
                sqlExecutionStep
                );

        // Registers the boolean setting under ktp, the same name GetUseTestEnvironment reads. That
        // is how a connection switches to the test OAuth endpoints.
        attributes
          . Add
            (     owner
            ,     executionOptions
            ,     new ProviderAttribute<bool>
                  (
                    owner
                  , executionOptions
                  , sqlExecutionStep
                  , typeof(LeadDeskProvider)
                  , ktp
                  , "{res:fenladex_use_test_environment}" // Label
                  , "{res:fenladex_pae_use_test_environment}" // Description

                  , null
                  , (                     _owner
                    ,                     _executionOptions
                    ,                     _sqlExecutionStep
                    )  =>  { return false; }
                  , a // Can Set
                  , A, // When Valid Set

                    false
                  , true
                  , true
                  , true
                  , ProviderAttributeValueDisplaySecurityLevel.Regular
                  , new string[] { }
                  , 100
                  , ProviderAttributeCategories.Advanced
                  , true
                  , false
                  , false
                  , false
                  , false
                  )
            );

        return attributes;
    }

    protected override void CheckUrls(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep
        )
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of LeadDesk provider.", "itgenldr002");

      string apiUrl =
          "https://api.loket.nl/v2/";

      // The API base address is set before the base URL check runs, so that check sees this
      // address.
      SetApiBaseUrl(owner, executionOptions, apiUrl);

      base.CheckUrls(
        owner,
        executionOptions,
        sqlExecutionStep
        );
    }

    /// <summary>
    /// Initialization after the connection has been opened.
    /// 
    /// Throws an exception in case of problems.
    /// </summary>
    protected override void OnAfterOpenInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      string context
      )
    {
        // The base initialization runs first. User information and partitions are set only after
        // it succeeds.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Loket.nl REST provider.", "itgenldr003");

      var userCode =
        GetUserLogOnCode(
          owner,
          executionOptions
          );

      // A null or empty log-on code becomes "Unknown". The same value is used as both the code and
      // the name of the user.
      if (string.IsNullOrEmpty(userCode))
      {
        userCode = "Unknown";
      }

      SetUserInformation(
        owner,
        executionOptions,
        new UserInformation(
          owner,
          executionOptions,
          userCode,
          userCode,
          "en"
          )
        );

      // The language is always English, matching the language given in the user information above.
      SetUserLanguageCode(
        owner,
        executionOptions,
        "en"
        );

      // Asking for failure when the list is unavailable, together with the check below, makes
      // opening the connection throw instead of continuing without partitions.
      var partitions =
        GetPartitionsCached(
          owner,
          executionOptions,
          sqlExecutionStep,
          failWhenPartitionListNotAvailable:
            true,
          true
          );

      if (!partitions.Item1.IsSuccessState() || partitions.Item2 == null)
        throw new DraritixSystemException(owner, executionOptions, "itgenldr001", "Could not determine partitions on LeadDesk.");

      // With a single default slot there is one default partition. All requests run against it.
      SelectedPartitionCodes =
        partitions
          .Item2
          .DefaultPartitions;
    }

    public override (
        ActionResultStatus,
        PartitionInfo?
        ) GetPartitionsUncached(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      bool failWhenPartitionListNotAvailable
      )
    {
      // Before the connection is opened, no partition list is built. Fail with null is returned,
      // and the open sequence above turns that into an exception.
      if (!IsOpened)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgenldr006");

        return
        (
          ActionResultStatus.Fail,
          null
        );
      }

      // Cleared here so that no initial partitions from an earlier call are passed on to the new
      // PartitionInfo.
      UserInitialPartitions = null;

      // One slot, so this provider always exposes exactly one default partition.
      PartitionCollection partitionCodes =
          new(
            defaultPartitionSlots: 1
            );

      var result =
        new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          partitionCodes,
          UserInitialPartitions
        );

      return
        (
          ActionResultStatus.Success,
          result
        );
    }

    /// <summary>
    /// Retrieve the authentication endpoint for OAuth 2.0.
    /// </summary>
    /// <param name="owner">For debugging and tracing.</param>
    /// <param name="executionOptions">For debugging and tracing.</param>
    /// <param name="sqlExecutionStep">For debugging and tracing when owner is not specified.</param>
    /// <param name="apiUrl">Gateway specific API URL.</param>
    /// <param name="connectionAttributes">Technical details of the connection.</param>
    /// <returns>A description of the OAuth 2.0 endpoint used by this connection handler.</returns>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string apiUrl,
        ConnectionStringAttributes connectionAttributes
        )
    {
        bool? testEnvironment = GetUseTestEnvironment(owner, executionOptions, connectionAttributes);

        string tokenUrl;
        string authenticationUrl;

        // Comparing with true means both a missing attribute (null) and false select production.
        // Only an explicit true selects the test endpoints.
        tokenUrl =
          testEnvironment == true // Prevent null value error.
            ? "https://oauth.loket-acc.nl/token"
            : "https://oauth.loket.nl/token";

        authenticationUrl =
          testEnvironment == true // Prevent null value error.
            ? "https://oauth.loket-acc.nl/authorize"
            : "https://oauth.loket.nl/authorize";


        var result =
          new OAuthAuthEndpoint
            {
              ClientId =
                "CLIENT_ID_PLACEHOLDER",
              ClientSecret =
                "CLIENT_SECRET_PLACEHOLDER",
              RedirectUrl =
                "https://oauthredirect.example",
              TokenUrl =
                tokenUrl
            };

        // Without a client secret the implicit grant flow is used. With one, the authorization
        // code grant flow is used.
        result.SetResponseType(owner, executionOptions,
          !result.IsClientSecretSet
            ? OAuthTokenResponseType.ImplicitGrantFlow
            : OAuthTokenResponseType.AuthorizationCodeGrantFlow);

        result.SetAuthenticationUrl(owner, executionOptions,
          authenticationUrl);

        result.Scope =
          "all";

        result.TotpSecret = null;

        return result;
    }

    /// <summary>
    /// Returns the first attribute name in the list that holds a boolean value. Returns null when
    /// none does, which callers treat as production.
    /// </summary>
    private bool? GetUseTestEnvironment(
      GlobalState     owner,
      ExecutionOptions executionOptions,
      ConnectionStringAttributes connectionAttributes
      )
    {
      foreach (string techicalUseTestEnvironmentAttributeName in
        new              string[]
        {
          // Technical.

          ktp
        }
        )
      {
        if (connectionAttributes
          .TryGetValue<bool>(owner, executionOptions, techicalUseTestEnvironmentAttributeName, out bool useTestEnvironment))
        {
          DraritixTrace
            .WriteLine(
              owner,
              executionOptions,
              $"Found use test environment attribute '{techicalUseTestEnvironmentAttributeName}' with value '{useTestEnvironment}' for Loket.nl with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
              "itgenldr004"
              );

          return useTestEnvironment;
        }
      }

      DraritixTrace
        .WriteLine(
          owner,
          executionOptions,
          $"Found NO override use test environment attribute for Loket.nl with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
          "itgenldr005"
          );

      return null;
    }

    /// <summary>
    /// Retrieve the table name for the given operation.
    /// </summary>
    /// <param name="owner">For debugging and tracing.</param>
    /// <param name="executionOptions">For debugging and tracing.</param>
    /// <param name="swaggerSpecification">Specification with all endpoints and schemas.</param>
    /// <param name="entity">For instance resource path parameters.</param>
    /// <param name="contentType">Content type, typically JSON or XML.</param>
    /// <param name="defaultSchemaName">Proposed schema, often 'swagger'.</param>
    /// <param name="path">Path within the query relative to the API root.</param>
    /// <returns>Schema name, view name, indication whether the table is table-value function, column on which results should be filtered.</returns>
    protected override (string SchemaName, string ViewName, bool IsTableValueFunction, string PathWithFinalCharacteristicsRemoved) GetTableName(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SwaggerSpecificationBase swaggerSpecification,
      SwaggerOperationGroup entity,
      string? contentType,
      string defaultSchemaName,
      string path
      )
    {
      string tableName =
        entity.SelectOperation.GetTableName(owner, executionOptions, path, true, null);

      // The unmodified name is returned as the fourth element by both branches, so callers keep
      // the operation-derived name.
      string tableNameRaw =
        tableName;

      // The lookup in ktr uses the name before any "Get" prefix is removed. A mapped name is
      // returned as is and skips the prefix stripping below.
      if (LeadDeskProvider.ktr.TryGetValue(tableName, out string? viewName))
      {
        return
          (
            defaultSchemaName,
            viewName,
            true,
            tableNameRaw
          );
      }

      // An unmapped name loses a leading "Get", so "GetEmployees" becomes "Employees". Other names
      // are kept unchanged.
      if (tableName.StartsWith("Get"))
        tableName =
          tableName.Substring(3);

      return
        (
          defaultSchemaName,
          tableName,
          true,
          tableNameRaw
        );
    }

    /// <summary>
    /// Actions for before retrieval of a response based on a Swagger request.
    /// 
    /// Particularly used to enable paging.
    /// </summary>
    /// <param name="owner">For debugging and tracing.</param>
    /// <param name="executionOptions">For debugging and tracing.</param>
    /// <param name="sqlExecutionStep">For debugging and tracing.</param>
    /// <param name="objectDefinition">Swagger object definition for the request.</param>
    /// <param name="swaggerRequest">Request to be prepared.</param>
    /// <param name="operation">Swagger request information</param>
    /// <param name="queryObject">Query parameter methods to identify the selection parameters.</param>
    /// <param name="parameters">Draritix SQL parameter methods to identify the selection parameters.</param>
    /// <param name="partition">Partition on which the request is to be executed.</param>
    /// <param name="pagesRetrieved">Number of already retrieved pages.</param>
    protected override void PrepareSwaggerRequest(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest,
      OpenApiOperationDescription operation, QueryObject queryObject, ParameterList parameters, string partition, int pagesRetrieved, AdditionalResultInformation additionalResultInformation
      )
    {
      // pageSize is only sent when the operation declares a query parameter with that exact name.
      // pageNumber is checked inside that branch, so an operation that declares pageNumber without
      // pageSize gets neither parameter. AddOrReplace overwrites any pageSize already on the
      // request.
      if (operation.Operation.Parameters.Any(p => p.Name == "pageSize" && p.Kind == OpenApiParameterKind.Query))
      {
        swaggerRequest
          .QueryString
          .AddOrReplace(
            owner,
            executionOptions,
            "pageSize",
            dc_.ToString());

        // The count of pages already retrieved is sent as the page number. For example, after two
        // pages have been read, pageNumber=2 is sent.
        if (operation.Operation.Parameters.Any(p => p.Name == "pageNumber" && p.Kind == OpenApiParameterKind.Query))
        {
          swaggerRequest
            .QueryString
            .AddOrReplace(
              owner,
              executionOptions,
              "pageNumber",
              pagesRetrieved.ToString()
              );
        }
      }
    }
}

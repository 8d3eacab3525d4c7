using System.Collections.Concurrent;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;

using Draritix.Data.Providers.Swagger;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json.Linq;
using NJsonSchema;
using NSwag;

using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.LeadDesk.Errors;

namespace Draritix.Data.Providers.LeadDesk;

/// <summary>
/// Provider for LeadDesk.
/// </summary>
public class LeadDeskProvider
  : SwaggerProvider
{
  /// <summary>
  /// Also serves as MainCatalog, so changing it renames the catalog under which data dictionaries
  /// are registered.
  /// </summary>
  private const string IDENTIFIER = "LeadDesk";

  /// <summary>
  /// Main catalog name for data dictionaries.
  /// </summary>
  protected override string MainCatalog => IDENTIFIER;

  /// <summary>
  /// Obligatory modifiers to prevent being ignored by the API.
  /// </summary>
  readonly static Dictionary<string, string> OperationGroupNameModifiers =
    new Dictionary<string, string>
    {
    };

  /// <summary>
  /// Identifier of the discovery group.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  /// <summary>
  /// Name of the discovery group defined in the resource file.
  /// </summary>
  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  /// <summary>
  /// Sorting order of the group (ascending) within discovery phase.
  /// </summary>
  public override int DiscoveryGroupSortingOrder => 3000;
    
  /// <summary>
  /// Icon for a 16x16 pixels.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  /// <summary>
  /// Icon for a 32x32 pixels.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Relative sorting order in a group for discovery phase.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 3108;

  /// <summary>
  /// Attribute key shared by the registration in GetProviderAttributes and the connection-string
  /// lookup; both must use the same text or the test-environment switch is never found.
  /// </summary>
  readonly string _useTestEnvironment = "use-test-environment";

  /// <summary>
  /// Whether to use the test environment.
  /// </summary>
  private bool UseTestEnvironment { get; set; }

  /// <summary>
  /// Instantiates a new LeadDesk provider.
  /// </summary>
  /// <param name="owner">IOM owner of the connections.</param>
  /// <param name="executionOptions">Overruled execution options.</param>
  /// <param name="sqlExecutionStep">Optional step to use when building objects.</param>
  public LeadDeskProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(
      owner,
      executionOptions,
      sqlExecutionStep)
  {
  }

  /// <summary>
  /// Retrieves the attributes for this provider.
  /// </summary>
  /// <param name="owner">Owner of scripting execution.</param>
  /// <param name="executionOptions">Execution options applicable.</param>
  /// <param name="sqlExecutionStep">Step to add to.</param>
  /// <returns>Attributes for this provider.</returns>
  public override ProviderAttributes GetProviderAttributes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // Base attributes come first; the test-environment flag is appended to that set rather than
    // replacing it.
    var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // Boolean attribute bound to UseTestEnvironment: the first lambda yields false, the second
    // reads the property and the third writes it.
    result.Add(owner, executionOptions,
               new ProviderAttribute<bool>(
                 owner, executionOptions, sqlExecutionStep,
                 typeof(LeadDeskProvider), _useTestEnvironment,
                 "{res:fenladex_use_test_environment}",
                 "{res:fenladex_pae_use_test_environment}",
                 null,
                 (_owner, executionOptions, sqlExecutionStep) => false,
                 (_owner, executionOptions, sqlExecutionStep) => UseTestEnvironment,
                 (_owner, executionOptions, sqlExecutionStep, b) => UseTestEnvironment = b,
                 false,
                 true,
                 true,
                 true,
                 valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.NotSensitive,
                 valueDisplaySecurityDependentAttributeNames: new string[0],
                 valueDisplaySecurityDisplayCharacters: 100,
                 category: ProviderAttributeCategories.Advanced,
                 cachable: true,
                 showableInCapabilities: false,
                 showableInConnectionStringFormat: false));

    return result;
  }

  /// <summary>
  /// Logical name for this provider.
  /// </summary>
  public override string Name => "LeadDesk";

  /// <summary>
  /// The display name of the data provider (Product name of the source system vendor).
  /// </summary>
  public override string DisplayName => "LeadDesk";

  /// <summary>
  /// The short name of the data provider (Short product name of the source system vendor).
  /// </summary>
  public override string ShortName => "leaddesk";

  /// <summary>
  /// The auto complete resource of the data provider to select these data containers.
  /// </summary>
  public override string ShortNameResource => "ldk";

  /// <summary>
  /// Abbreviation for this provider.
  /// </summary>
  public override string Abbreviation => "ldk";

  /// <summary>
  /// Free text description for this provider.
  /// </summary>
  public override string Description =>
    "{res:fenladex_leaddesk_provider_description_text}";

  /// <summary>
  /// Free HTML text describing the function and step-by-step configuration how to config this provider.
  /// </summary>
  public override string Documentation => null;

  /// <summary>
  /// URL to the technical documentation of the REST API service.
  /// </summary>
  public override string TechnicalDocumentationURL => "https://leaddesk.com/docs/leaddesk-api/";

  /// <summary>
  /// URL to vendor site.
  /// </summary>
  public override string DocumentationURL => "https://leaddesk-apps.nl/";

  /// <summary>
  /// Unique default database identification number.
  /// </summary>
  public override Guid DefaultConnectionId => new Guid("1D0F9B91-3B5D-4944-EFC8-8EF9D729CEDA");

  /// <summary>
  /// Optional default username.
  /// </summary>
  public override string DefaultUserLogonCode => null;

  /// <summary>
  /// Optional default password.
  /// </summary>
  public override string DefaultPassword => null;

  /// <summary>
  /// Editable login name: always, when new or never.
  /// </summary>
  public override Editability UserLogonCodeMode => Editability.Never;

  /// <summary>
  /// Editable password: always, when new or never.
  /// </summary>
  public override Editability PasswordMode => Editability.Never;

  /// <summary>
  /// Overruling label for a user logon code. Null value means default.
  /// </summary>
  public override string UserLogOnCodeLabel => null;

  /// <summary>
  /// Overruling label for a password. Null value means default.
  /// </summary>
  public override string PasswordLabel => null;

  /// <summary>
  /// Tooltip for the secret/password property of the database.
  /// </summary>
  public override string PasswordHint => null;

  /// <summary>
  /// Icon displayed on 16x16 pixels.
  /// </summary>
  public override string IconResourceName16 => "lead_desk_16.png";

  /// <summary>
  /// Icon displayed on 32x32 pixels.
  /// </summary>
  public override string IconResourceName32 => "lead_desk_32.png";

  /// <summary>
  /// Tooltip for the server property of the database.
  /// </summary>
  public override string UserLogonCodeHint => null;

  /// <summary>
  /// URL for the manual download of the connectivity implementation library.
  /// </summary>
  public override string DownloadImplementationURL => null;

  /// <summary>
  /// Determines if the supplied query object is licensed.
  /// </summary>
  /// <param name="owner">Owner of resources.</param>
  /// <param name="executionOptions">Execution options applicable for this request.</param>
  /// <param name="objectDefinition">Definition of the accessed object.</param>
  /// <param name="queryObject">Object to use.</param>
  /// <returns><code>true</code> if licensed; <code>false</code> otherwise.</returns>
  public override bool IsObjectUseLicensed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition,
    QueryObject queryObject)
  {
    // Every object counts as licensed here, whatever object or query is passed.
    return true;
  }

  /// <summary>
  /// Determines if the provider is allowed for non-development scenario's.
  /// </summary>
  public override bool IsProductionUseAllowed => false;

  /// <summary>
  /// Determines is this a publicly available provider. Examples include a provider for
  ///  governmental data.
  /// </summary>
  public override bool IsPublicDataSource => false;

  /// <summary>
  /// Determines if the provider is allowed for non-development scenario's.
  /// </summary>
  public override bool IsCommunityEdition => false;

  /// <summary>
  /// Determines if the provider is charging in the number of join conditions.
  /// </summary>
  public override bool IsInfluencerMaximumNumberOfJoins => true;

  /// <summary>
  /// Checks the connection URLs of the connectors.
  /// </summary>
  /// <param name="owner">IOM owner of execution.</param>
  /// <param name="executionOptions">Execution option overrules.</param>
  /// <param name="sqlExecutionStep">Step performed.</param>
  protected override void CheckUrls(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(
      owner, executionOptions, "Configure URLs of LeadDesk provider.",
      "itgenldr002");

    // Fixed host: the test-environment flag switches only the OAuth endpoints, never this API base
    // URL.
    var baseApiUrl = "https://api.loket.nl/v2/";

    // Assigned before base.CheckUrls runs, so the base sees this value in ApiBaseUrl.
    ApiBaseUrl = baseApiUrl;

    // The base check runs last, after ApiBaseUrl is set.
    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Method to enrich the opening process.
  /// </summary>
  /// <param name="owner">IOM owner of execution.</param>
  /// <param name="executionOptions">Execution option overrules.</param>
  /// <param name="sqlExecutionStep">Step performed.</param>
  protected override void OnAfterOpenInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // Base opening finishes first; the partition lookup below depends on IsOpened, which
    // GetPartitionsUncached checks.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

    DraritixTrace.WriteLine(
      owner, executionOptions, "Retrieve post login info on Loket.nl REST provider.",
      "itgenldr003");

    var username = GetUserLogOnCode(owner, executionOptions);

    // Null or empty logon code falls back to "Unknown", which is then used for both name
    // arguments.
    if (string.IsNullOrEmpty(username))
    {
      username = "Unknown";
    }
    
    SetUserInformation(
      owner, executionOptions,
      new(owner, executionOptions,
          username, username, "en"));

    // Kept equal to the "en" passed to SetUserInformation just above.
    UserLanguageCode = "en";

    (var actionResultStatus, var partitionInfo) = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);

    // Opening fails outright when partitions cannot be determined, e.g. when GetPartitionsUncached
    // returns FailureUnspecific because the provider is not open.
    if (!actionResultStatus.IsSuccessState())
    {
      throw
        new DraritixSystemException(
          owner, executionOptions, "itgenldr001",
          "Could not determine partitions on LeadDesk.");
    }
    
    // Selection starts from the defaults the partition info reports; no user choice is applied
    // here.
    SelectedPartitionCodes = partitionInfo.DefaultPartitions;
  }

  /// <summary>
  /// Singular label of valid partitions like Vestiging.
  /// </summary>
  public override string GetPartitionsLabelSingular(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return Helpers.Translations.GetTranslationOfKey(
      owner, executionOptions, "fenladex_lead_desk_company");
  }

  /// <summary>
  /// Singular label of valid partitions like Vestigingen.
  /// </summary>
  public override string GetPartitionsLabelPlural(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return Helpers.Translations.GetTranslationOfKey(
      owner, executionOptions, "fenladex_lead_desk_companies");
  }

  /// <summary>
  /// Label of the partition roll-up like Administratie.
  /// </summary>
  public override string GetPartitionsRollupLabel(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return Helpers.Translations.GetTranslationOfKey(
      owner, executionOptions, "fenladex_lead_desk_company_cluster");
  }

  /// <summary>
  /// Label of the partition master roll-up like Kantoor.
  /// </summary>
  public override string GetPartitionsMasterRollupLabel(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    return Helpers.Translations.GetTranslationOfKey(
      owner, executionOptions, "fenladex_lead_desk_shared_service_center");
  }

  /// <summary>
  /// Determines if the provider supports partitions.
  /// </summary>
  public override bool SupportsPartitions => true;

  /// <summary>
  /// Determines if the provider supports the configuration where no partitions are selected.
  /// </summary>
  public override bool SupportsNoSelectedPartitions => true;

  /// <summary>
  /// Determines if the provider supports the configuration where multiple partitions are selected.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions => true;
    
  /// <summary>
  /// Determines if the data model is static.
  /// </summary>
  public override bool IsDataModelStatic => true;

  /// <summary>
  /// Retrieves the available partitions (like administrations).
  /// </summary>
  /// <param name="owner">Owner of the resources.</param>
  /// <param name="executionOptions">Execution options available.</param>
  /// <param name="sqlExecutionStep">Overall execution step.</param>
  /// <param name="failWhenPartitionListNotAvailable">Determines if error must be raised when list cannot be retrieved.</param>
  /// <returns>Result indicator plus partitions. (<code>ActionResultStatus.FailureUnspecific</code> and <code>null</code> in case of error).</returns>
  protected override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
  {
    // Without an open provider the result is (FailureUnspecific, null), so callers must check the
    // status before using the partition info.
    if (!IsOpened)
    {
      DraritixTrace.WriteLine(
        owner, executionOptions, $"Get partitions uncached not possible since provider not open.",
        "itgenldr006");

      return (ActionResultStatus.FailureUnspecific, null);
    }

    // Cleared before being passed to PartitionInfo, so any earlier initial partitions are dropped
    // on every uncached lookup.
    UserInitialPartitions = null;

    // No partitions are added after creation; the collection goes into PartitionInfo as created.
    var partitionCollection = new PartitionCollection(1);

    var result =
      new PartitionInfo(owner, executionOptions, Manager, this, partitionCollection, UserInitialPartitions);

    // Success is returned whenever the provider is open, whatever
    // failWhenPartitionListNotAvailable says.
    return (ActionResultStatus.Success, result);
  }

  /// <summary>
  /// Indicates if the data source uses an OAuth token. For user-based OAuth providers, this means
  /// a call at a moment should return an access token per user.
  /// </summary>
  /// <param name="owner">Owner (<code>GlobalState</code>) of the scripting.</param>
  /// <param name="executionOptions">Overridable execution option settings.</param>
  /// <param name="sqlExecutionStep">Step performed.</param>
  /// <param name="database">Target database.</param>
  /// <param name="dataContainer">Data container or null.</param>
  /// <returns><code>true</code> for OAuth, <code>false</code> otherwise.</returns>
  public override bool UseOAuthToken(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SerializableDatabase database,
    DataContainer dataContainer)
  {
    return true;
  }

  /// <summary>
  /// Retrieves the authentication endpoint for OAuth.
  /// </summary>
  /// <param name="owner">Global state for synchronization and so forth.</param>
  /// <param name="executionOptions">Effective execution options for this statement.</param>
  /// <param name="sqlExecutionStep">Step where the execution takes place.</param>
  /// <param name="apiUrl">URL for the data retrieval.</param>
  /// <param name="connectionAttributes">Explicitly supplied attributes via connect string.</param>
  /// <returns>Authentication endpoint details.</returns>
  public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string apiUrl,
    ConnectionStringAttributes connectionAttributes)
  {
    // Read only from the supplied connection attributes; an absent attribute (null) means
    // production.
    var useTestEnvironment =
      GetUseTestEnvironmentDisplayedAsWordProductionFromConnectionStringAttributes(owner, executionOptions, connectionAttributes) ?? false;
    
    var result =
      new OAuthAuthEndpoint
      {
        ClientId = "YOUR_CLIENT_ID",
        ClientSecret = "YOUR_CLIENT_SECRET",
        RedirectUrl = "https://oauth-redirect.example",
      };

    // Must follow the initialiser because it reads IsClientSecretSet: authorization-code flow when
    // a secret is set, implicit flow otherwise.
    result.ResponseType = result.IsClientSecretSet
                            ? OAuthTokenResponseType.AuthorizationCodeGrantFlow
                            : OAuthTokenResponseType.ImplicitGrantFlow;

    // Token and authorisation URLs switch on the same flag; change them together or sign-in mixes
    // environments.
    result.TokenUrl =
      useTestEnvironment
        ? "https://oauth.loket-acc.nl/token"
        : "https://oauth.loket.nl/token";

    result.AuthenticationUrl =
      useTestEnvironment
        ? "https://oauth.loket-acc.nl/authorize"
        : "https://oauth.loket.nl/authorize";

    result.Scope = "all";

    // No one-time-password step is used for this sign-in.
    result.TotpSecret = null;

    return result;
  }

  /// <summary>
  /// Retrieves the <code>UseTestEnvironment</code> attribute value
  /// from the connection string attributes.
  /// </summary>
  /// <param name="owner">Owner of resources.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="connectionAttributes">Connection attributes.</param>
  /// <returns>Value of the attribute when found; <code>null</code> otherwise.</returns>
  Nullable<bool>
    GetUseTestEnvironmentDisplayedAsWordProductionFromConnectionStringAttributes(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ConnectionStringAttributes connectionAttributes)
  {
    // Accepted attribute names in priority order; the first one found wins, and more aliases can
    // be added here.
    var attributeNames =
      new[]
      {
        _useTestEnvironment,
      };

    foreach (var attributeName in attributeNames)
    {
      // Only a value read as bool counts as found; otherwise the loop tries the next name.
      if (connectionAttributes.TryGetValue(
            owner, executionOptions, attributeName, out bool value))
      {
        // Logs the composed connection string without values, so attribute values stay out of the
        // trace.
        DraritixTrace.WriteLine(
          owner, executionOptions,
          $"Found use test environment attribute '{attributeName}' with value '{value}' for Loket.nl with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
          "itgenldr004");

        return value;
      }
    }

    DraritixTrace.WriteLine(
      owner, executionOptions,
      $"Found NO override use test environment attribute for Loket.nl with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
      "itgenldr005");

    // Null means "not given"; GetOAuthAuthenticationEndpoint turns it into false.
    return null;
  }

  /// <summary>
  /// The Swagger specification of the data source in serialized JSON format.
  /// </summary>
  /// <param name="owner">Execution owner.</param>
  /// <param name="executionOptions">Overruled execution options.</param>
  /// <param name="sqlExecutionStep">Step to use.</param>
  /// <param name="connectionAttributes">Supplied connection attributes.</param>
  /// <param name="includePostLogOnInformation">Include logon information not required for metadata.</param>
  /// <returns>Location URL's to use.</returns>
  protected override SwaggerSources GetSwaggerSpecificationUrls(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ConnectionStringAttributes connectionAttributes,
    bool includePostLogOnInformation)
  {
    // Same description location for every connection, independent of connection attributes, logon
    // information or the test flag.
    return
      new SwaggerSources(
        new SwaggerSource()
        {
          Location = "https://api.cloud.leaddesk.com/stable/doc",
        });
  }
  
  /// <summary>
  /// Returns false for every operation, so no operation is treated as partition specific.
  /// </summary>
  protected override bool IsPartitionSpecific(
    OpenApiOperationDescription operation)
  {
    // Not documented. Tested backwards.
    return false;
  }

  protected override (string, string, bool, string) GetTableName(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SwaggerOperationGroup entity,
    string contentType,
    string defaultSchemaName,
    string path)
  {
    // Fourth tuple element keeps this unmodified operation name alongside the derived table name.
    var operationName = GetOperationGroupName(owner, executionOptions, entity.SelectOperation, path, true);
    var left = operationName;

    // Explicit mappings win over the "Get" stripping below; the dictionary is empty, so this
    // branch currently never matches.
    if (OperationGroupNameModifiers.TryGetValue(operationName, out var toUse))
    {
      return (defaultSchemaName, toUse, true, left);
    }

    // Drops a leading "Get": "GetCalls" becomes table "Calls"; other names pass through unchanged.
    if (operationName.StartsWith("Get"))
    {
      return (defaultSchemaName, operationName.Substring(3), true, left);
    }

    return (defaultSchemaName, operationName, true, left);
  }

  /// <summary>
  /// Only delegates to the base; kept as an extension point.
  /// </summary>
  protected override void RegisterDataContainerMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection,
    DataContainerMetadata dataContainerMetadata)
  {
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
  }

  protected override string GetBasePath(
    GlobalState owner,
    ExecutionOptions executionOptions,
    OpenApiOperationDescription selectOperation,
    OpenApiResponse successResponse,
    JsonSchema responseSchema)
  {
    // Null-conditional reads give null maps for a null schema, which skips every check below and
    // falls through to the base.
    var rootProperties = responseSchema?.GetActualPropertiesSafe();
    var itemProperties = responseSchema?.Item?.GetActualPropertiesSafe();

    if (responseSchema is not null)
    {
      // Order matters: "_embedded" on the root beats "_embedded" on the item, which beats
      // "content" anywhere; the first match decides the base path.
      if (rootProperties is not null
          && rootProperties.TryGetValue("_embedded", out _))
      {
        // Rows are read from every property value inside each "_embedded" element.
        return "_embedded[*].*";
      }

      if (itemProperties is not null
          && itemProperties.TryGetValue("_embedded", out _))
      {
        return "_embedded[*].*";
      }

      if (rootProperties is not null
          && rootProperties.TryGetValue("content", out _))
      {
        return "content";
      }

      if (itemProperties is not null
          && itemProperties.TryGetValue("content", out _))
      {
        return "content";
      }
    }

    // Schemas with neither "_embedded" nor "content" use the base rules.
    return base.GetBasePath(owner, executionOptions, selectOperation, successResponse, responseSchema);
  }

  /// <summary>
  /// Parameters whose "required" flag is not enforced; pageSize and pageNumber are filled in
  /// PrepareSwaggerRequest instead.
  /// </summary>
  protected override string[] SwaggerParametersIgnoreRequired =>
    // Additional ignored, which possible have a waiver:
    new[]
    {
      HeaderNames.Authorization,
      HeaderNames.Accept,
      "filter", // Service endpoint uses incorrect synctax for nested conditions. Manual implementation.
      "orderBy", // Service endpoint uses incorrect synctax for nested conditions. Manual implementation.
      "pageNumber", // Can be sent; just ignore explicitly yourself.
      "pageSize", // Can be sent; just ignore explicitly yourself.
    };

  /// <summary>
  /// Number of maximum pages per page (<code>limit</code>).
  /// </summary>
  int MaximumItemsPerPage => 1000;

  /// <summary>
  /// Method to extend with additional productivity-boosting arguments such as citation to only retrieve minimal
  /// amount of information required. Will be invoked before sending the web request and every request with additional
  /// pages.
  /// </summary>
  /// <param name="owner">Owner of scripting execution.</param>
  /// <param name="executionOptions">Execution options applicable.</param>
  /// <param name="sqlExecutionStep">Step to add to.</param>
  /// <param name="objectDefinition">Target object </param>
  /// <param name="swaggerRequest">Web request about to be sent.</param>
  /// <param name="operation">Resource operation to execute.</param>
  /// <param name="queryObject">Overall query or command.</param>
  /// <param name="parameters">Value of parameters to add as search arguments.</param>
  /// <param name="partition">Partition (like administration) to use.</param>
  /// <param name="pagesRetrieved">Number of pages already retrieved for this operation. Set to 0 for the first set.</param>
  /// <param name="additionalResultInformation">Possibility to provide additional result information.</param>
  protected override void
    PrepareSwaggerRequest(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition,
      SwaggerRequest swaggerRequest,
      OpenApiOperationDescription operation,
      QueryObject queryObject,
      ParameterList parameters,
      string partition,
      int pagesRetrieved,
      AdditionalResultInformation additionalResultInformation)
  {
    // Paging is added only when the operation declares a query parameter named exactly "pageSize";
    // other operations are sent unchanged.
    if (operation.Operation.Parameters.Any(p => p.Name == "pageSize" && p.Kind == OpenApiParameterKind.Query))
    {
      // AddOrReplace keeps one pageSize value when this runs again for later pages.
      swaggerRequest.QueryString.AddOrReplace(owner, executionOptions, "pageSize", MaximumItemsPerPage.ToString());

      // pageNumber is set only together with pageSize; an operation declaring pageNumber alone
      // gets neither.
      if (operation.Operation.Parameters.Any(p => p.Name == "pageNumber" && p.Kind == OpenApiParameterKind.Query))
      {
        // pageNumber equals pagesRetrieved, so it starts at 0: first request sends 0, third
        // request sends 2 with pageSize 1000.
        swaggerRequest.QueryString.AddOrReplace(owner, executionOptions, "pageNumber", pagesRetrieved.ToString());
      }
    }
  }

  /// <summary>
  /// Determines if the result of the last request was complete or if another HTTP request is required.
  /// </summary>
  /// <param name="owner">Owner of scripting execution.</param>
  /// <param name="executionOptions">Execution options applicable.</param>
  /// <param name="sqlExecutionStep">Step to add to.</param>
  /// <param name="objectDefinition">Target object </param>
  /// <param name="swaggerRequest">Web request about to be sent.</param>
  /// <param name="operation">Resource operation to execute.</param>
  /// <param name="requestUrl">URL used for the last request.</param>
  /// <param name="partitionCode">Partition code used for the swagger selection and all nested selections.</param>
  /// <param name="pageNumber">1-based page number of the last result that might be modified at this place.</param>
  /// <param name="rowsRetrieved">Number of rows retrieved (might need modification here) previously.</param>
  /// <param name="resultToken">Result of the last data request that might be modified at this place.</param>
  /// <param name="headers">Headers returned with HTTP result.</param>
  /// <param name="additionalResultInformation">Possibility to provide additional result information.</param>
  /// <returns><code>true</code> iff method should not be invoked again.</returns>
  protected override (bool, string)
    HasMoreResults(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition,
      SwaggerRequest swaggerRequest,
      OpenApiOperationDescription operation,
      string requestUrl,
      string partitionCode,
      int pageNumber,
      long rowsRetrieved,
      JToken resultToken,
      Dictionary<string, string> headers,
      AdditionalResultInformation additionalResultInformation)
  {
    // Returns the same pair for every response, regardless of page number, rows retrieved, result
    // token or headers.
    return (false, null);
  }
}

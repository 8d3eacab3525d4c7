using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

using Microsoft.Data.SqlClient;
using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.LeadDesk;

/// <summary>
/// Data provider for LeadDesk REST APIs.
/// </summary>
/// <remarks>
/// 2017-12-27
/// Created.
/// </remarks>
public class LeadDeskProvider : SwaggerHttpProvider
{
  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

  /// <summary>
  /// Main catalog of the provider.
  /// </summary>
  protected override string MainCatalog
  {
    get
    {
      return "LeadDesk";
    }
  }

  /// <summary>
  /// The identifier of the database group in the driver discovery.
  /// </summary>
  public override Guid DiscoveryGroupId
  {
    get
    {
      return SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
    }
  }

  /// <summary>
  /// Name of the database group in the driver discovery.
  /// </summary>
  public override string DiscoveryGroupName
  {
    get
    {
      return "{res:fenladex_business_apps}";
    }
  }

  /// <summary>
  /// Sorting order of the database group in the driver discovery.
  /// </summary>
  public override int DiscoveryGroupSortingOrder
  {
    get
    {
      return 3000;
    }
  }

  /// <summary>
  /// The name of the large image resource.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16
  {
    get
    {
      return "business_apps_16.png";
    }
  }

  /// <summary>
  /// The name of the small image resource.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32
  {
    get
    {
      return "business_apps_32.png";
    }
  }

  /// <summary>
  /// Sorting order of the database in the driver discovery.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder
  {
    get
    {
      return 3108;
    }
  }

  /// <summary>
  /// Keys are operation names as built by BuildOperationName in GetTableName; a match wins over
  /// trimming a leading "Get", and the mapped value is used as the table name unchanged.
  /// </summary>
  private static readonly Dictionary<string, string> TABLE_MAPPINGS = new Dictionary<string, string>
  {
  };

  /// <summary>
  /// Constructor for a data provider.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public LeadDeskProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// This key names the provider attribute and is also the name UseTestEnvironment looks up in the
  /// connection attributes.
  /// </summary>
  private const string ATTRIBUTE_USE_TEST_ENVIRONMENT = "use-test-environment";
  private bool ATTRIBUTE_USE_TEST_ENVIRONMENT_value;

  /// <summary>
  /// The attributes used by providers for configuration.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of a query processing, the execution step.</param>
  /// <returns>A list of attributes containing default information used in the provider.</returns>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The getter and setter keep the value in ATTRIBUTE_USE_TEST_ENVIRONMENT_value on this
    // instance. GetOAuthAuthenticationEndpoint does not read that field; it asks the connection
    // attributes instead.
    result.Add(
      owner, executionOptions, new ProviderAttribute<bool>
        (
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof(LeadDeskProvider),
          ATTRIBUTE_USE_TEST_ENVIRONMENT,
          "{res:fenladex_use_test_environment}",
          "{res:fenladex_pae_use_test_environment}",
          null,
          (i, j, _sqlExecutionStep) => { return false; },
          // Default false.
          (i, j, _sqlExecutionStep) => { return ATTRIBUTE_USE_TEST_ENVIRONMENT_value; },
          (i, j, _sqlExecutionStep, k) => { ATTRIBUTE_USE_TEST_ENVIRONMENT_value = k; },
          false, true, true, true,
          ProviderAttributeValueDisplaySecurityLevel.Show, Array.Empty<string>(), 100,
          ProviderAttributeCategories.Advanced)
    );

    return result;
  }

  /// <summary>
  /// Direct name of provider.
  /// </summary>
  public override string Name
  {
    get
    {
      return "LeadDesk";
    }
  }

  /// <summary>
  /// Name of provider.
  /// </summary>
  public override string DisplayName
  {
    get
    {
      return "LeadDesk";
    }
  }

  /// <summary>
  /// Short form of provider.
  /// </summary>
  public override string ShortName
  {
    get
    {
      return "leaddesk";
    }
  }

  /// <summary>
  /// Short form of provider localizable resource.
  /// </summary>
  public override string ShortNameResource
  {
    get
    {
      return "ldk";
    }
  }

  /// <summary>
  /// Abbreviation to use in application names etc.
  /// </summary>
  public override string Abbreviation
  {
    get
    {
      return "ldk";
    }
  }

  /// <summary>
  /// Description of the provider.
  /// </summary>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override string Description
  {
    get
    {
      return @"{res:fenladex_leaddesk_provider_description_text}";
    }
  }

  /// <summary>
  /// URL to product documentation.
  /// </summary>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override string? Documentation
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Technical documentation URL.
  /// </summary>
  public override string PlatformTechnicalDocumentationURL
  {
    get
    {
      return "https://leaddesk.com/docs/leaddesk-api/";
    }
  }

  /// <summary>
  /// Technical email.
  /// </summary>
  public override string? PlatformTechnicalSupportEmailAddress
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Home page for technical support.
  /// </summary>
  public override string? PlatformTechnicalSupportUrl
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Technical support telephone.
  /// </summary>
  public override string? PlatformTechnicalSupportPhoneNumber
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Technical support discord schannel.
  /// </summary>
  public override string? PlatformTechnicalSupportDiscordCommunity
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Functional documentation URL.
  /// </summary>
  public override string? PlatformFunctionalDocumentationURL
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Functional email.
  /// </summary>
  public override string? PlatformFunctionalSupportEmailAddress
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Home page for functional support.
  /// </summary>
  public override string? PlatformFunctionalSupportUrl
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Functional support telephone.
  /// </summary>
  public override string? PlatformFunctionalSupportPhoneNumber
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Functional support discord schannel.
  /// </summary>
  public override string? PlatformFunctionalSupportDiscordCommunity
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Marketplace URL.
  /// </summary>
  public override string? PlatformMarketplaceUrl
  {
    get
    {
      return null;
    }
  }
  /// <summary>
  /// URL to public documentation.
  /// </summary>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override string DocumentationURL
  {
    get
    {
      return "https://connector-docs.example/";
    }
  }

  /// <summary>
  /// URL to name of the logon field.
  /// </summary>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override string? DefaultUserLogonCode
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Default password to display.
  /// </summary>
  public override string? DefaultPassword
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Mode of the user logon.
  /// </summary>
  public override Editability UserLogonCodeMode
  {
    // Both sign-in fields are read-only, because UseOAuthToken always returns true and no user
    // code or password is typed.
    get
    {
      return Editability.ReadOnly;
    }
  }

  /// <summary>
  /// Mode of the user password.
  /// </summary>
  public override Editability PasswordMode
  {
    get
    {
      return Editability.ReadOnly;
    }
  }

  /// <summary>
  /// Default identifier of a connection to a system of this provider.
  /// </summary>
  public override Guid DefaultConnectionId
  {
    get
    {
      return new Guid("1D0F9B91-3B5D-4944-EFC8-8EF9D729CEDA");
    }
  }

  /// <summary>
  /// Account code of the logon field.
  /// </summary>
  /// <remarks>
  /// 2020-01-23 Created.
  /// </remarks>
  public override string? UserLogOnCodeLabel
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Password field label.
  /// </summary>
  /// <remarks>
  /// 2020-01-23 Created.
  /// </remarks>
  public override string? PasswordLabel
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Password field hint.
  /// </summary>
  public override string? PasswordHint
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// The name of the large image resource.
  /// </summary>
  /// <returns></returns>
  public override string IconResourceName16
  {
    get
    {
      return "lead_desk_16.png";
    }
  }

  /// <summary>
  /// The name of the small image resource.
  /// </summary>
  public override string IconResourceName32
  {
    get
    {
      return "lead_desk_32.png";
    }
  }

  /// <summary>
  /// Test for prod tenant.
  /// </summary>
  public override string? UserLogonCodeHint
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// URL to an implementation instance of this system.
  /// </summary>
  public override string? DownloadImplementationURL
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Do we have a license for the connected object?
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="objectDefinition">Object definition.</param>
  /// <param name="queryObject">Query object summarizing the query settings.</param>
  /// <returns>Whether there is a valid learning or paid license.</returns>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    // Every object counts as licensed, whatever the definition or query.
    return true;
  }

  /// <summary>
  /// Production-use friendly.
  /// </summary>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override bool IsProductionUseAllowed
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Whether the provider is a public data source.
  /// </summary>
  public override bool IsPublicDataSource
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Whether the provider is a limited Community Edition.
  /// </summary>
  /// <remarks>
  /// 2017-12-27 Created.
  /// </remarks>
  public override bool IsCommunityEdition
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Whether the maximum number of joins is used in the choices.
  /// 2018-04-05 Created, default false for backwards compatibility.
  /// </summary>
  public override bool IsInfluencerMaximumNumberOfJoins
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Initializes connection-specific URLs.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    DraritixTrace.WriteLine(
      owner, executionOptions, "Configure URLs of LeadDesk provider.", "itgenldr002",
      LoggingLevel.Debug);

    // This is set before the base call, so the base check runs with this address already in place.
    SetApiBaseUrl(
      owner, executionOptions,
      "https://api.loket.nl/v2/");

    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Performed after opening the connection.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="context">Context for which reason is opened, for example: 'SelectPartition'.</param>
  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string? context)
  {
    // The base runs first. The partition lookup below goes through GetPartitionsUncached, which
    // only returns a list once IsOpened is true.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(
      owner, executionOptions, "Retrieve post login info on Loket.nl REST provider.", "itgenldr003",
      LoggingLevel.Debug);

    // The logon code may be null or empty under OAuth; "Unknown" then fills both the user code and
    // the display name.
    String user = GetUserLogOnCode(owner, executionOptions);

    if (String.IsNullOrEmpty(user))
    {
      user = "Unknown";
    }

    SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, user, user, "en"));

    // The language is fixed to "en", the same as in UserInformation above.
    SetUserLanguageCode(owner, executionOptions, "en");

    var partitionListInformation = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);
    ActionResultStatus partitionListResultStatus = partitionListInformation.Item1;
    PartitionInfo? partitionList = partitionListInformation.Item2;

    // A failed status and a missing list both end the open here, because the partition selection
    // below needs the list.
    if (!partitionListResultStatus.IsSuccessState() || partitionList == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenldr001", "Could not determine partitions on LeadDesk.");
    }

    // The selection is taken from the list's own defaults, not from user input.
    SelectedPartitionCodes = partitionList.DefaultPartitions;
  }

  /// <summary>
  /// Whether the provider distinguishes partitions.
  /// </summary>
  /// <remarks>
  /// 2020-01-23 Created.
  /// </remarks>
  public override bool SupportsPartitions
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Whether the provider distinguishes 'no' partitions.
  /// </summary>
  public override bool SupportsNoSelectedPartitions
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Whether the provider distinguishes multiple partitions in one select.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Whether the provider sends an unalterable data model.
  /// </summary>
  public override bool IsDataModelStatic
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// List the partition identifiers defined at the start of a session.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="failWhenPartitionListNotAvailable">Whether to throw on failure.</param>
  /// <returns>List of partitions with status.</returns>
  /// <remarks>
  /// 2020-01-23 Created.
  /// </remarks>
  public override ValueTuple<ActionResultStatus, PartitionInfo?> GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, bool failWhenPartitionListNotAvailable)
  {
    // Before open, this returns a failed status with no list instead of throwing.
    // OnAfterOpenInternal turns that result into an exception.
    if (IsOpened)
    {
      // The initial partitions are cleared before the PartitionInfo is built, so it never receives
      // an earlier value.
      UserInitialPartitions = null;

      PartitionCollection partitionList = new PartitionCollection(1);

      PartitionInfo result = new PartitionInfo(owner, executionOptions, Manager!, this, partitionList, UserInitialPartitions);

      return new ValueTuple<ActionResultStatus, PartitionInfo?>(ActionResultStatus.Successful, result);
    }
    else
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Get partitions uncached not possible since provider not open.",
        "itgenldr006",
        LoggingLevel.Warning);

      return new ValueTuple<ActionResultStatus, PartitionInfo?>(ActionResultStatus.Disconnected, null);
    }
  }

  /// <summary>
  /// Whether to use an OAuth token for encryption.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="database">Database the data is determined for.</param>
  /// <param name="dataContainer">Table or view the request is for.</param>
  /// <returns>Whether to use an OAuth token.</returns>
  /// <remarks>
  /// 2020-01-23 Created.
  /// </remarks>
  public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
  {
    return true;
  }

  /// <summary>
  /// Setup to collect an OAuth token.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="apiUrl">Optional API URL.</param>
  /// <param name="connectionAttributes">Attributes of the connection.</param>
  public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, String? apiUrl, ConnectionStringAttributes connectionAttributes)
  {
    // When no attribute is found, the null becomes false, so the production token and
    // authorization hosts are used.
    var testEnv = UseTestEnvironment(owner, executionOptions, connectionAttributes).GetValueOrDefault();

    // OAuth2 .
    //
    // Register at: https://developer.loket.nl/user/
    // Use website:  https://login.loket.nl/ .
    // Environments: https://developer.loket.nl/api/conn/environments
    var result = new OAuthAuthEndpoint();

    result.ClientId     = "YOUR_CLIENT_ID";
    result.ClientSecret = "YOUR_CLIENT_SECRET";
    result.RedirectUrl  = "https://clientredirect.example";

    // ClientSecret must be assigned before this call, because IsClientSecretSet picks the flow:
    // the authorization code grant when a secret is set, the implicit grant when it is not.
    result.SetResponseType(owner, executionOptions,
      result.IsClientSecretSet
        ? OAuthTokenResponseType.AuthorizationCodeGrantFlow
        : OAuthTokenResponseType.ImplicitGrantFlow);

    String tokenUrl;
    String authorizationUrl;

    // The token and authorization URLs always switch together, so a token from one environment is
    // never requested against the other.
    if (testEnv)
    {
      tokenUrl = "https://oauth.loket-acc.nl/token";
      authorizationUrl = "https://oauth.loket-acc.nl/authorize";
    }
    else
    {
      tokenUrl = "https://oauth.loket.nl/token";
      authorizationUrl = "https://oauth.loket.nl/authorize";
    }

    result.TokenUrl = tokenUrl;
    result.SetAuthenticationUrl(owner, executionOptions, authorizationUrl);

    // Scope "all" is requested on every sign-in, and TotpSecret is null, so no one-time code is
    // added.
    result.Scope = "all";
    result.TotpSecret = null;

    return result;
  }

  /// <summary>
  /// Returns null when no alias is present, so the caller can tell "not set" from an explicit
  /// false. connectionAttributes must not be null, because it is dereferenced without a check.
  /// </summary>
  private Boolean? UseTestEnvironment( GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes? connectionAttributes)
  {
    // With several aliases, the first one present wins. Only one alias is listed now.
    foreach (var currentAlias in new [] { ATTRIBUTE_USE_TEST_ENVIRONMENT })
    {
      if (connectionAttributes!.TryGetValue<Boolean>(owner, executionOptions, currentAlias, out var attributeValueBool))
      {
        // The log uses the connection string with its values left out, so attribute values other
        // than this flag are not written.
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Found use test environment attribute '{currentAlias}' with value '{attributeValueBool}' for Loket.nl with Oauth from the following attributes: {connectionAttributes!.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
          "itgenldr004",
          LoggingLevel.Debug);

        return attributeValueBool;
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Found NO override use test environment attribute for Loket.nl with Oauth from the following attributes: {connectionAttributes!.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
      "itgenldr005",
      LoggingLevel.Debug);

    return null;
  }

  /// <summary>
  /// Container with swagger specifications.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="connectionAttributes">Attributes of the connection.</param>
  /// <param name="includePostLogOnInformation">Whether to include information available after logging on.</param>
  /// <returns>Swagger sources.</returns>
  protected override Swagger.Http.SwaggerSources GetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ConnectionStringAttributes connectionAttributes, bool includePostLogOnInformation)
  {
    // There is a single specification source, read from the service itself; the other source
    // arguments are null.
    return new Swagger.Http.SwaggerSources(
      [new Swagger.Http.SwaggerSource(null, "https://api.cloud.leaddesk.com/stable/doc", null, null)]);
  }

  /// <summary>
  /// Whether the request is specific to a partition.
  /// </summary>
  /// <param name="operation">Operation.</param>
  protected override bool IsPartitionSpecific(OpenApiOperationDescription operation)
  {
    // No operation is treated as partition-specific, so the partition never changes a request.
    return false;
  }

  /// <summary>
  /// Retrieves the entity name part of the table name.
  /// </summary>
  /// <remarks>
  /// Retrieves 'the rest' as column name.
  /// </remarks>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="swaggerSpecification">Swagger specification.</param>
  /// <param name="entity">Entity for which to retrieve a table name.</param>
  /// <param name="contentType">Content type from the Swagger specification.</param>
  /// <param name="defaultSchemaName">Name of the default schema to use.</param>
  /// <param name="path">Swagger path.</param>
  /// <returns>Tuple with schema name, table name, whether to use an underscore separation and the capitalized name parts.</returns>
  /// <remarks>
  /// Provider specific for LeadDesk.
  /// </remarks>
  protected override (string schemaName, string packageName, bool isTable, string name) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, SwaggerOperationGroup entity, string contentType, string? defaultSchemaName, string path)
  {
    // The untrimmed name is kept as the fourth tuple item. For example, "GetCalls" gives the table
    // "Calls" and keeps "GetCalls".
    var capitalizedName = SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, entity.SelectOperation, path, true, null)!;
    var initialCapitalizedName = capitalizedName;

    if (TABLE_MAPPINGS.TryGetValue(capitalizedName, out var tableMappingsCapitalizedName))
    {
      // A mapped name still gets the default schema and the underscore split, like the other two
      // branches.
      return (defaultSchemaName, tableMappingsCapitalizedName, true, initialCapitalizedName);
    }

    // The test is case-sensitive: "getCalls" keeps its full name.
    if (capitalizedName.StartsWith("Get"))
    {
      return (defaultSchemaName, capitalizedName.Substring(3), true, initialCapitalizedName);
    }

    return (defaultSchemaName, capitalizedName, true, initialCapitalizedName);
  }

  /// <summary>
  /// Registration of the data container metadata for a version 2.0 API.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="connection">Connection to use for the query.</param>
  /// <param name="dataContainerMetadata">Container for metadata to be filled.</param>
  /// <remarks>
  /// 2020-01-23 Created.
  /// </remarks>
  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
  }

  /// <summary>
  /// Gets the base path result rows if available.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="swaggerSpecification">Swagger specification.</param>
  /// <param name="selectOperation">Select operation.</param>
  /// <param name="successResponse">Success response.</param>
  /// <param name="responseSchema">Schema of the response if known.</param>
  /// <returns>Collection of results or null.</returns>
  protected override string? GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, OpenApiOperationDescription selectOperation, OpenApiResponse successResponse, JsonSchema? responseSchema)
  {
    // properties2 holds the item schema's properties, so it is non-null only when the response is
    // an array.
    var properties = responseSchema?.GetActualPropertiesSafe();
    var properties2 = responseSchema?.Item?.GetActualPropertiesSafe(); // For array.

    // With no response schema, both checks are skipped and the base decides.
    if (responseSchema != null)
    {
      // "_embedded" is checked before "content", and the object's own properties before the array
      // item's, so a schema with both returns "_embedded[*]".
      if (properties?.TryGetValue("_embedded", out var embeddedProperty) ?? false)
      {
        return "_embedded[*]";
      }

      if (properties2?.TryGetValue("_embedded", out embeddedProperty) ?? false)
      {
        return "_embedded[*]";
      }

      if (properties?.TryGetValue("content", out _) ?? false)
      {
        // E.g: adm-time-entries/v1/adm/timeEntries.
        return "content";
      }

      if (properties2?.TryGetValue("content", out _) ?? false)
      {
        // E.g: adm-time-entries/v1/adm/timeEntries.
        return "content";
      }
    }

    return base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
  }

  /// <summary>
  /// Preparation of the actual request.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="objectDefinition">Definition of the object in Swagger.</param>
  /// <param name="swaggerRequest">Request used to call the API.</param>
  /// <param name="operation">Current operation to use.</param>
  /// <param name="queryObject">Query object summarizing the query settings.</param>
  /// <param name="parameters">Parameters to use.</param>
  /// <param name="partition">Partition id to use.</param>
  /// <param name="pagesRetrieved">Number of pages retrieved thus far.</param>
  /// <param name="additionalResultInformation">Additional information retrieved from an API call.</param>
  protected override void PrepareSwaggerRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, QueryObject queryObject, ParameterList parameters, string? partition, Int32 pagesRetrieved, AdditionalResultInformation? additionalResultInformation)
  {
    // pageSize is sent only when the operation declares it as a query parameter, so other
    // operations get no paging arguments.
    if (operation.Operation.Parameters.Any(i => i.Name == "pageSize" && i.Kind == OpenApiParameterKind.Query))
    {
      swaggerRequest.QueryString["pageSize"] = $"{maxRows}";

      // pageNumber is only added together with pageSize, and its value is the count of pages read
      // so far.
      if (operation.Operation.Parameters.Any(i => i.Name == "pageNumber" && i.Kind == OpenApiParameterKind.Query))
      {
        swaggerRequest.QueryString["pageNumber"] = $"{pagesRetrieved}";
      }
    }
  }

  /// <summary>
  /// The parameter names which do not need to be supplied, typically because defaults exist.
  /// </summary>
  protected override string[] SwaggerParametersIgnoreRequired
  {
    get
    {
      // These need no value from the caller. Authorization comes from the OAuth token, and
      // pageSize and pageNumber are filled in PrepareSwaggerRequest when the operation declares
      // them.
      return new[] { HeaderNames.Authorization, HeaderNames.Accept, "filter", "orderBy", "pageNumber", "pageSize" };
    }
  }

  private Int32 maxRows
  {
    get
    {
      // This value is sent as pageSize, so one request asks for up to 1000 rows.
      return 1000; // Default maximum number of rows.
    }
  }


  /// <summary>
  /// Determines whether there are more results and provides the next URL if that is the case.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">If part of query processing, the execution step.</param>
  /// <param name="objectDefinition">Object definition.</param>
  /// <param name="swaggerRequest">Request used to call the API.</param>
  /// <param name="operation">Current operation to use.</param>
  /// <param name="requestUrl">URL used for API call.</param>
  /// <param name="partitionCode">Partition the request data is from.</param>
  /// <param name="pageNumber">Number of the current page starting at 1.</param>
  /// <param name="rowsRetrieved">Number of rows retrieved thus far.</param>
  /// <param name="resultToken">Resulting JSON token.</param>
  /// <param name="headers">Headers from the call.</param>
  /// <param name="additionalResultInformation">Additional information retrieved from an API call.</param>
  protected override (bool hasMoreResults, string? forcedNextPageUrl) HasMoreResults(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, string requestUrl, string partitionCode, Int32 pageNumber, Int64 rowsRetrieved, JsonValueRef resultToken, Dictionary<string, string> headers, AdditionalResultInformation? additionalResultInformation)
  {
    // This never reports more pages and gives no next URL, so each query reads only the first
    // response, for example up to 1000 rows when pageSize is sent.
    var hasMore = false;

    return (hasMore, null);
  }
}

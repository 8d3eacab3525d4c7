/*
 * Connects to a REST API described by a Swagger document, building on the Swagger HTTP base
 * provider. A single provider attribute toggles a test environment, and
 * GetOAuthAuthenticationEndpoint reads that flag from the connection attributes to choose the
 * token and authorize hosts, with OAuth always in use. After open, user information is filled in
 * and partitions are fetched through the cached path, and the open fails if none come back. Table
 * names come from the operation name with a leading "Get" stripped. Row arrays are located through
 * _embedded or content properties, and every request carries a fixed page size while paging stops
 * after the first response.
 */
using System.Net.Mail;
using System.Text.Json;

namespace Draritix.Data.Providers.LeadDesk;

public class LeadDeskProvider : SwaggerHttpProvider
{
    /// <summary>
    /// Serves as the name, display name and main catalog, so these three stay identical.
    /// </summary>
    const string LEADDESK_PRODUCT = "LeadDesk";

    /// <summary>
    /// This key is shared by the provider attribute registration and by GetUseTestEnvironment's
    /// lookup in the connection attributes, so both must use the same spelling.
    /// </summary>
    const string ARGUMENT_KEY_USE_TEST_ENVIRONMENT = "use-test-environment";

    // Used in e-mails to serves as identification of the code which went wrong instead of unhelpful stack trace.
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

    /// <summary>
    /// Backing store for the test-environment attribute's getter and setter delegates. The OAuth
    /// endpoint choice reads the connection attributes instead of this field.
    /// </summary>
    private bool _useTestEnvironment;

    protected override string MainCatalog => LEADDESK_PRODUCT;

    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";
    public override int DiscoveryGroupSortingOrder => 3000;
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    public override int DiscoveryDatabaseSortingOrder => 3108;
    
    public LeadDeskProvider(GlobalState                owner,
                            ExecutionOptions           executionOptions,
                            SqlExecutionStep           sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
    { }

    

    /// <summary>
    /// Extends the base attribute list with one boolean attribute for the test environment and
    /// returns the combined list.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState      owner,
                                                                       ExecutionOptions executionOptions,
                                                                       SqlExecutionStep sqlExecutionStep)
    {
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The three delegates supply, in order, the default value, the current value and a setter,
        // all tied to _useTestEnvironment. Their parameters are unused.
        var argUseTestEnvironment = new ProviderAttribute<bool>(owner,
                                                                  executionOptions,
                                                                  sqlExecutionStep,
                                                                  typeof(LeadDeskProvider),
                                                                  ARGUMENT_KEY_USE_TEST_ENVIRONMENT,
                                                                  "{res:fenladex_use_test_environment}",
                                                                  "{res:fenladex_pae_use_test_environment}",
                                                                  null,
                                                                  delegate(GlobalState      i,
                                                                  ExecutionOptions j,
                                                                  SqlExecutionStep _sqlExecutionStep)
                                                                  {
                                                                      // The default is false, so without an explicit
                                                                      // setting the production hosts are used.
                                                                      return false;
                                                                  },
                                                                  delegate(GlobalState      i,
                                                                  ExecutionOptions j,
                                                                  SqlExecutionStep _sqlExecutionStep)
                                                                  {
                                                                      return _useTestEnvironment;
                                                                  },
                                                                  delegate(GlobalState      i,
                                                                  ExecutionOptions j,
                                                                  SqlExecutionStep _sqlExecutionStep,
                                                                  bool             v)
                                                                  {
                                                                      _useTestEnvironment = v;
                                                                  },
                                                                  false,
                                                                  true,
                                                                  true,
                                                                  true,
                                                                  ProviderAttributeValueDisplaySecurityLevel.Public,
                                                                  [],
                                                                  100,
                                                                  ProviderAttributeCategories.Advanced
        );
        // The attribute is appended after the base attributes have been collected.
        result.Add(owner, executionOptions, argUseTestEnvironment);

        return result;
    }

    public override string Name => LEADDESK_PRODUCT;
    public override string DisplayName => LEADDESK_PRODUCT;
    public override string ShortName => "leaddesk";
    public override string ShortNameResource => "ldk";
    public override string Abbreviation => "ldk";

    public override string Description => "{res:fenladex_leaddesk_provider_description_text}";
    
    #region Support information.
    public override string Documentation => null;
    public override string PlatformTechnicalDocumentationURL => "https://leaddesk.com/docs/leaddesk-api/";
    public override string PlatformTechnicalSupportEmailAddress => null;
    public override string PlatformTechnicalSupportUrl => null;
    public override string PlatformTechnicalSupportPhoneNumber => null;
    public override string PlatformTechnicalSupportDiscordCommunity => null;
    
    public override string PlatformFunctionalDocumentationURL => null;
    public override string PlatformFunctionalSupportEmailAddress => null;
    public override string PlatformFunctionalSupportUrl => null;
    public override string PlatformFunctionalSupportPhoneNumber => null;
    public override string PlatformFunctionalSupportDiscordCommunity => null;
    public override string PlatformMarketplaceUrl => null;
    public override string DocumentationURL => "https://leaddesk-apps.nl/";

    #endregion Support information.
    
    public override string DefaultUserLogonCode => null;
    public override string DefaultPassword => null;
    public override Editability UserLogonCodeMode => Editability.Hidden;

    public override Editability PasswordMode => Editability.Hidden;
    public override Guid DefaultConnectionId => new Guid("1D0F9B91-3B5D-4944-EFC8-8EF9D729CEDA");

    public override string UserLogOnCodeLabel => null;
    public override string PasswordLabel => null;
    public override string PasswordHint => null;
    public override string IconResourceName16 => "lead_desk_16.png";
    public override string IconResourceName32 => "lead_desk_32.png";
    public override string UserLogonCodeHint => null;

    public override string DownloadImplementationURL => null;

    /// <summary>
    /// Every object is reported as licensed, whatever the definition or query object.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        return true;
    }

    public override bool IsProductionUseAllowed => false;

    /// <summary>
    /// Whether data is public.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// LeadDesk is not offered as free product.
    /// </summary>
    public override bool IsCommunityEdition => false;

    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <summary>
    /// The API base URL is set before base.CheckUrls runs, so the base checks see this URL already
    /// in place.
    /// </summary>
    protected override void CheckUrls(GlobalState      owner, 
                                       ExecutionOptions executionOptions, 
                                       SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of LeadDesk provider.", "itgenldr002");
        
        SetApiBaseUrl(owner, executionOptions, "https://api.loket.nl/v2/");

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// The base open handling runs first. User information, language and partition selection are
    /// then set on top of it.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,String context)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Loket.nl REST provider.", "itgenldr003");

        string? userLogOnCode = GetUserLogOnCode(owner, executionOptions);

        // A null or empty logon code becomes "Unknown", so UserInformation always receives a
        // non-empty code and display name.
        if (String.IsNullOrEmpty(userLogOnCode))
        {
            userLogOnCode = "Unknown";
        }

        // The language is fixed to "en" both in the user information and as the user language
        // code.
        SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, userLogOnCode, userLogOnCode, "en"));
        SetUserLanguageCode(owner, executionOptions, "en");

        (var partitionsStatus, PartitionInfo? newPartitions) = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);

        // Both a non-success status and a null result abort the open with an exception.
        // logExceptionCaught is false, so this exception is not logged at the point it is thrown.
        if (!partitionsStatus.IsSuccessState() ||
            newPartitions is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenldr001", "Could not determine partitions on LeadDesk.", logExceptionCaught: false);
        }

        // On success, the default partitions of the fetched info become the selected partitions.
        SelectedPartitionCodes = newPartitions.DefaultPartitions;
    }

    public override bool SupportsPartitions => true;
    public override bool SupportsNoSelectedPartitions => true;
    public override bool SupportsMultipleSelectedPartitions => true;

    /// <summary>
    /// Whether the DataModel (all endpoints & columns) is static.
    /// </summary>
    public override bool IsDataModelStatic => true;

    /// <summary>
    /// Builds partition info without any remote call. When the provider is not opened, it returns
    /// an Error status with a null result instead of throwing.
    /// </summary>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
        ActionResultStatus resultStatus;
        PartitionInfo? result;

        // IsOpened is read once, so the branch taken and the result match a single observed state.
        bool isOpened = IsOpened;

        if (isOpened)
        {
            // Initial user partitions are cleared before being passed on, so the returned info
            // never carries earlier user partitions.
            UserInitialPartitions = null;

            // The collection is created here and no partitions are added to it in this method.
            var inferred = new PartitionCollection(1);

            result = new PartitionInfo(owner, executionOptions, Manager, this, inferred, UserInitialPartitions);

            resultStatus = ActionResultStatus.Success;
        }
        else
        {
            // This is logged at warning level. Callers such as OnAfterOpenInternal turn the Error
            // status into an exception.
            DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgenldr006", LoggingLevel.Warning);

            result       = null;
            resultStatus = ActionResultStatus.Error;
        }

        return (resultStatus, result);
    }

    /// <summary>
    /// Whether an OAuth token is to be used instead of basic authentication.
    /// </summary>
    public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database,
                                       DataContainer dataContainer)
    {
        // OAuth is chosen for every database and data container, so basic authentication is never
        // selected here.
        return true;
    }

    /// <summary>
    /// Assembles the OAuth endpoint: client credentials, redirect, grant flow, hosts picked by the
    /// test-environment flag, and scope "all".
    /// </summary>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl,
                                                                     ConnectionStringAttributes connectionAttributes)
    {
        // GetUseTestEnvironment returns null when the key is absent, and GetValueOrDefault turns
        // that null into false, so missing means production.
        bool useTestEnvironment = GetUseTestEnvironment(owner, executionOptions, connectionAttributes).GetValueOrDefault();

        var result = new OAuthAuthEndpoint();
        result.ClientId = "<client-id>";
        result.ClientSecret = "<client-secret>";
        result.RedirectUrl = "https://clientredirect.example";
        // The flow follows whether a client secret is set. With a secret it is the authorization
        // code grant, and without one it is the implicit grant.
        result.SetResponseType(owner,                                  
                               executionOptions,                                   
                               result.IsClientSecretSet ? OAuthTokenResponseType.AuthorizationCodeGrantFlow : OAuthTokenResponseType.ImplicitGrantFlow);

        // The token and authorize URLs switch together. For example, a true flag makes both point
        // at the test host, so the two never mix environments.
        var tokenUrl         = useTestEnvironment ? "https://oauth.loket-acc.nl/token" : "https://oauth.loket.nl/token";
        var authenticationUrl = useTestEnvironment ? "https://oauth.loket-acc.nl/authorize" : "https://oauth.loket.nl/authorize";

        result.TokenUrl = tokenUrl;
        result.SetAuthenticationUrl(owner,
                                    executionOptions,
                                    authenticationUrl);
        result.Scope = "all";
        // A null TOTP secret means no one-time code is attached to the endpoint.
        result.TotpSecret = null;
        
        return result;
    }

    /// <summary>
    /// Scans the listed keys in order and returns the first value found. It returns null when none
    /// is present, which keeps "not set" apart from an explicit false.
    /// </summary>
    private bool? GetUseTestEnvironment(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
        // There is currently one key, and the array lets more keys be checked in priority order.
        string[] connectionAttributeKeys = [ARGUMENT_KEY_USE_TEST_ENVIRONMENT];

        foreach (string key in connectionAttributeKeys)
        {
            bool value;

            // The first key that yields a boolean wins and stops the scan. The trace shows the
            // connection string without its values.
            if (connectionAttributes.TryGetValue(owner, executionOptions, key, out value))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Found use test environment attribute '{key}' with value '{value}' for Loket.nl with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenldr004");
                return value;
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override use test environment attribute for Loket.nl with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenldr005");
        return null;
    }

    /// <summary>
    /// A single Swagger source with a null first argument is returned, regardless of the connection
    /// attributes or includePostLogOnInformation.
    /// </summary>
    protected override SwaggerSources GetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes,
                                                                  bool includePostLogOnInformation)
    {
        return new SwaggerSources([
                                      new SwaggerSource(null, "https://api.cloud.leaddesk.com/stable/doc")
                                  ]);
    }

    /// <summary>
    /// No operation is treated as partition-specific.
    /// </summary>
    protected override bool IsPartitionSpecific(OpenApiOperationDescription operation)
    {
        return false;
    }

    /// <summary>
    /// Returns the schema, table name, a true flag and the unaltered API name. The name comes from
    /// the lookup, from apiName with a leading "Get" removed, or from apiName itself.
    /// </summary>
    protected override (string, string, bool, string) GetTableName(GlobalState              owner, 
                                                                         ExecutionOptions         executionOptions, 
                                                                         SwaggerSpecificationBase swaggerSpecification, 
                                                                         SwaggerOperationGroup    entity,
                                                                         string                   contentType, 
                                                                         string                   defaultSchemaName, 
                                                                         string                   path)
    {
        // The API name is normalized before any of the checks below.
        string apiName = Naming.DetermineApiName(owner, executionOptions, entity.SelectOperation, path, normalizeTableName: true, customName: null);
        // The fourth tuple element always carries the name as determined here, before the lookup
        // or the "Get" removal.
        string forceUppercase = apiName;

        // An entry in the lookup table takes precedence over the "Get" rule.
        if (TABLE_NAME_LOOKUP.TryGetValue(apiName, out var name))
        {
            return (defaultSchemaName, name, true, forceUppercase);
        }
        else if (apiName.StartsWith("Get"))
        {
            // For example, "GetAgents" becomes "Agents". The check is case-sensitive, so
            // "getAgents" keeps its full name.
            return (defaultSchemaName, apiName.Substring(3), true, forceUppercase);
        }
        else
        {
            return (defaultSchemaName, apiName, true, forceUppercase);
        }
    }

    private static readonly Dictionary<string, string> TABLE_NAME_LOOKUP = new();

    /// <summary>
    /// Only delegates to the base class, with no provider-specific metadata added.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
    }


    /// <summary>
    /// Picks the JSON path to the rows in a response. It checks the response schema before its item
    /// schema, and "_embedded" before "content".
    /// </summary>
    protected override string? GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification,
                                                 OpenApiOperationDescription selectOperation,
                                                 OpenApiResponse? successResponse, JsonSchema? responseSchema)
    {
        // Both property sets are computed null-safely, so a null schema or a missing item schema
        // leaves them null.
        var responseProperties = responseSchema?.GetActualPropertiesSafe();
        var itemProperties = responseSchema?.Item?.GetActualPropertiesSafe();

        if (responseSchema is not null)
        {
            // For example, a response with both "_embedded" and "content" properties yields
            // "_embedded[*]", because that check comes first.
            if (responseProperties is not null && responseProperties.TryGetValue("_embedded", out _))
            {
                return "_embedded[*]";
            }
            else if (itemProperties is not null && itemProperties.TryGetValue("_embedded", out _))
            {
                return "_embedded[*]";
            }
            else if (responseProperties is not null && responseProperties.TryGetValue("content", out _))
            {
                return "content";
            }
            else if (itemProperties is not null && itemProperties.TryGetValue("content", out _))
            {
                return "content";
            }
        }

        // If there is no schema or none of the four properties is found, the base path logic
        // applies.
        return base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
    }

    /// <summary>
    /// These parameters are exempt from required-parameter handling. The paging ones are filled in
    /// by PrepareSwaggerRequest when the operation declares them.
    /// </summary>
    protected override string[] SwaggerParametersIgnoreRequired
    {
        get
        {
            return [HeaderNames.Authorization, HeaderNames.Accept, "filter", "orderBy", "pageNumber", "pageSize"];
        }
    }

    /// <summary>
    /// A fixed 1000 rows is requested per page.
    /// </summary>
    private int PageSize => 1000;

    /// <summary>
    /// Adds paging to the query string, but only for operations that declare the matching query
    /// parameters.
    /// </summary>
    protected override void PrepareSwaggerRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition,
                                                  SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, QueryObject queryObject, ParameterList parameters,
                                                  string partition, int pagesRetrieved, AdditionalResultInformation additionalResultInformation)
    {
        // pageSize is set only when the operation declares it as a query parameter.
        if (operation.Operation.Parameters.Any(i => i.Name == "pageSize" && i.Kind == OpenApiParameterKind.Query))
        {
            swaggerRequest.QueryString.AddOrReplace(owner, executionOptions, "pageSize", PageSize.ToString());

            // pageNumber is nested inside that check, so it is sent only when pageSize is declared
            // as well.
            if (operation.Operation.Parameters.Any(i => i.Name == "pageNumber" && i.Kind == OpenApiParameterKind.Query))
            {
                // The count of pages already retrieved is sent as the page number. For example,
                // after 2 pages the request carries pageNumber=2.
                swaggerRequest.QueryString.AddOrReplace(owner, executionOptions, "pageNumber", pagesRetrieved.ToString());
            }
        }
    }

    /// <summary>
    /// Reports no further pages after any response, so each query issues a single request and
    /// returns at most one page.
    /// </summary>
    protected override (bool, string?) HasMoreResults(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition,
                                                                SwaggerRequest swaggerRequest, OpenApiOperationDescription operation,
                                                                string requestUrl, string? partitionCode, int pageNumber,
                                                                long rowsRetrieved, JsonValueRef resultToken,
                                                                Dictionary<string, string> headers, AdditionalResultInformation additionalResultInformation)
    {
        return (false, null);
    }
}

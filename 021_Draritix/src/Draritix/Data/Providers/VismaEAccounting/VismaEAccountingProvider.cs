namespace Draritix.Data.Providers.VismaEAccounting;

using System;
using System.Collections.Generic;
using System.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Draritix.Data.Providers.VismaEAccounting.CompanySettings;
using Draritix.Data.Providers.VismaEAccounting.Errors;
using Newtonsoft.Json;

using NSwag;
using NJsonSchema;
using SwaggerSources = Draritix.Data.Providers.Swagger.Http.SwaggerSources;
using SwaggerSource = Draritix.Data.Providers.Swagger.Http.SwaggerSource;

/// <summary>
/// Data provider for Visma e-accounting, see https://developer.visma.com/api/eaccounting/.
/// </summary>
public class VismaEAccountingProvider
    :
        SwaggerHttpProvider
{
    /// <summary>
    /// This key is shared by the provider attribute in GetProviderAttributes and by the
    /// connection-attribute lookup in GetUseTestEnvironment. Renaming it changes both the stored
    /// setting and what connection strings must supply.
    /// </summary>
    private const string DiscretionIdUseTestEnvironment = "use-test-environment";

    /// <summary>
    /// Creation date for this provider.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2019, 1, 16);

    /// <summary>
    /// Last full review date for this provider.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2019, 1, 16);

    /// <summary>
    /// Last driver review date for discretion level.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    /// <summary>
    /// Translener path to entity table definition.
    /// </summary>
    private static readonly Dictionary<string, string> TableOverrides =
        new Dictionary<string, string>
        {
            { "AccountsByStandardaccounts", "StandardAccounts" }, // Standard accounts of accounts.
            { "AllocationPeriodsByAllocationPeriodId", "AllocationPeriodById" },
        };

    /// <summary>
    /// Abstract in-memory database.
    /// </summary>
    protected override string MainCatalog => "VismaEAccounting";

    /// <summary>
    /// Discovery group identifier (string version).
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Visual Studio discover group name.
    /// </summary>
    public override string DiscoveryGroupName => "Visma";

    /// <summary>
    /// Visual Studio discover group sorting order.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 2000;

    /// <summary>
    /// Discovery group resource name for 16x16 icon.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "visma_16.png";

    /// <summary>
    /// Discovery group resource name for 32x32 icon.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "visma_32.png";

    /// <summary>
    /// Visual Studio discover database sorting order.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 0x044D;

    /// <summary>
    /// Length of default timeframe in which throttled queries are executed based on the rate limits.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs => 61000;

    /// <summary>
    /// Length of default timeframe in which throttled queries are executed based on the rate limits (as specified by supplier).
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 60000;

    /// <summary>
    /// Maximum number of slots to use when executing queries within the slot based throttling based on the rate limits (as specified by supplier).
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlots => 600;

    /// <summary>
    /// Location of the SWAGGER specification.
    /// </summary>
    /// <param name="owner">    The global state owner.                       </param>
    /// <param name="executionOptions">         Execution options.            </param>
    /// <param name="sqlExecutionStep">      Optional execution step in an SQL script.</param>
    /// <param name="connectionAttributes"> Attributes describing the data source.</param>
    /// <param name="includePostLogOnInformation">
    /// Whether to include swaggers which can only be retrieved after logon.
    /// </param>
    /// <returns>
    /// Material reference to the source.
    /// </returns>
    protected override SwaggerSources GetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes, Boolean includePostLogOnInformation)
    {
        // Only the production specification is listed, even when the sandbox is selected.
        // includePostLogOnInformation is not used, so the table model is the same before and after
        // sign-in.
        return new SwaggerSources(
            [new SwaggerSource(
                null,
                "https://eaccountingapi.vismaonline.com/swagger/docs/v2",
                null,
                null)]);
    }

    /// <summary>
    /// User permissions needed for oauth.
    /// </summary>
    private readonly string[] _scopes = new[] { "ea:api", "offline_access", "ea:sales", "ea:accounting", "ea:purchase" };

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">    The global state owner.                       </param>
    /// <param name="executionOptions">         Execution options.            </param>
    /// <param name="sqlExecutionStep">      Optional execution step in an SQL script.</param>
    public VismaEAccountingProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Provides the provider attributes.
    /// </summary>
    /// <param name="owner">    The global state owner.                       </param>
    /// <param name="executionOptions">         Execution options.            </param>
    /// <param name="sqlExecutionStep">      Optional execution step in an SQL script.</param>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // The base attributes are kept, and the sandbox switch is added alongside them.
        var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The sandbox switch defaults to false. Its getter and setter read and write
        // UseTestEnvironment, which CheckUrls uses to pick the API host.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<Boolean>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(VismaEAccountingProvider),
                DiscretionIdUseTestEnvironment,
                "{res:fenladex_use_test_environment}",
                "{res:fenladex_pae_use_test_environment}",
                null,
                (_, _, _) => false,
                (i, j, _sqlExecutionStep) => UseTestEnvironment,
                (i, j, _sqlExecutionStep, k) => UseTestEnvironment = k
            )
        );

        return result;
    }

    /// <summary>
    /// Whether to use the test environment.
    /// </summary>
    private Boolean UseTestEnvironment { get; set; } = false;

    /// <summary>
    /// All URLs to consider in connect sequence.
    /// </summary>
    /// <param name="owner">   The global state owner.         </param>
    /// <param name="executionOptions">        Execution options.          </param>
    /// <param name="sqlExecutionStep">     Optional execution step in SQL script.</param>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Visma eAccounting provider.", "itgenveg042");

        String apiBaseUrl;

        // The API host comes from the UseTestEnvironment property, while the OAuth endpoints come
        // from the connection attribute read in GetUseTestEnvironment. Both must select the same
        // environment for sign-in and data calls to reach the same system.
        if (UseTestEnvironment)
        {
            // Trailing slash kept. GetApiBaseUrlTrimSlash strips it where the container ID is
            // built.
            apiBaseUrl = "https://eaccountingapi-sandbox.test.vismaonline.com/";
        }
        else
        {
            apiBaseUrl = "https://eaccountingapi.vismaonline.com/";
        }

        // Set before base.CheckUrls so that call sees the host chosen here.
        SetApiBaseUrl(
            owner,
            executionOptions,
            apiBaseUrl);

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Whether to use the OAuthToken instead of a default API key.
    /// </summary>
    /// <param name="owner">   The global state owner.         </param>
    /// <param name="executionOptions">        Execution options.          </param>
    /// <param name="sqlExecutionStep">     Optional execution step in SQL script.</param>
    /// <param name="database">           Database to open with this.  </param>
    /// <param name="dataContainer">           Container to open with this. </param>
    /// <returns>
    /// Whether or not to use the OAuth token.
    /// </returns>
    public override Boolean UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SerializableDatabase database, DataContainer? dataContainer)
    {
        // Always OAuth, whatever the database or container. The logon code and password are not
        // editable, so there is no other credential.
        return true;
    }

    /// <summary>
    /// OAuth authentication endpoint.
    /// </summary>
    /// <param name="owner">   The global state owner.         </param>
    /// <param name="executionOptions">        Execution options.          </param>
    /// <param name="sqlExecutionStep">     Optional execution step in SQL script.</param>
    /// <param name="apiUrl">           URL of which to determine the endpoint.</param>
    /// <param name="connectionAttributes"> Attributes describing the data source.</param>
    /// <returns>
    /// OAuth endpoint.
    /// </returns>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, String apiUrl, ConnectionStringAttributes connectionAttributes)
    {
        // Null means the attribute is absent. Only an explicit true selects the sandbox below, so
        // a missing attribute and false both lead to the production identity server.
        Boolean? useTestEnvironment = this.GetUseTestEnvironment(owner, executionOptions, connectionAttributes);

        var result =
            new OAuthAuthEndpoint()
            {
                ClientId = "YOUR_CLIENT_ID",
                ClientSecret = "YOUR_CLIENT_SECRET",
                RedirectUrl = "https://oauth-redirect.example"
            };

        // With a client secret the authorization code grant is used; without one the implicit
        // grant is used.
        result.SetResponseType(
            owner,
            executionOptions,
            result.IsClientSecretSet
                ? OAuthTokenResponseType.AuthorizationCodeGrantFlow
                : OAuthTokenResponseType.ImplicitGrantFlow);

        // Compared with true because the value is nullable, so null takes the production branch.
        if (useTestEnvironment == true)
        {
            // The token and authorization URLs must come from the same identity server.
            result.TokenUrl = "https://identity-sandbox.test.vismaonline.com/connect/token";
            result.SetAuthenticationUrl(owner, executionOptions, "https://identity-sandbox.test.vismaonline.com/connect/authorize");
        }
        else
        {
            result.TokenUrl = "https://identity.vismaonline.com/connect/token";
            result.SetAuthenticationUrl(owner, executionOptions, "https://identity.vismaonline.com/connect/authorize");
        }

        // The field is always initialized with five scopes, so this holds here. They are joined by
        // spaces, as an OAuth scope parameter expects: "ea:api offline_access ea:sales
        // ea:accounting ea:purchase". offline_access asks for a refresh token.
        if (_scopes?.Any() == true)
        {
            result.Scope = StringifyFormat.JoinNull(" ", _scopes);
        }

        // This sign-in has no one-time-password step.
        result.TotpSecret = null;

        return result;
    }

    /// <summary>
    /// Retrieves the account from the connection attributes to determine whether to use the customer or the test environment.
    /// </summary>
    /// <param name="owner">   The global state owner.         </param>
    /// <param name="executionOptions">        Execution options.          </param>
    /// <param name="connectionAttributes"> Attributes describing the data source.</param>
    /// <returns>
    /// Whether to use the test environment.
    /// </returns>
    private Boolean? GetUseTestEnvironment(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
        // Keys are checked in order, and the first one present wins.
        string[] knownUseTestEnvironmentKeys =
        [
            DiscretionIdUseTestEnvironment
        ];

        foreach (var key in knownUseTestEnvironmentKeys)
        {
            if (connectionAttributes.TryGetValue(owner, executionOptions, key, out Boolean useTestEnvironment))
            {
                // The composed connection string leaves out values, so only key names and their
                // origin are traced.
                DraritixTrace.WriteLine(owner, executionOptions, $"Found use test environment attribute '{key}' with value '{useTestEnvironment}' for Visma eAccounting with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenveg043");

                return useTestEnvironment;
            }
        }

        // Null keeps "not configured" distinct from an explicit false.
        DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override use test environment attribute for Visma eAccounting with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenveg044");

        return null;
    }

    /// <summary>
    /// Company settings retrieved after logon.
    /// </summary>
    private global::Draritix.Data.Providers.VismaEAccounting.CompanySettings.CompanySettings CompanySettings { get; set; }

    /// <summary>
    /// The unique name of the plug-in.
    /// </summary>
    public override string Name => "VismaEAccounting";

    /// <summary>
    /// Display name of the provider.
    /// </summary>
    public override string DisplayName =>
        "Visma eAccounting";

    /// <summary>
    /// Short name of the provider.
    /// </summary>
    public override string ShortName =>
        "eaccounting";

    /// <summary>
    /// Short name of the provider for resources.
    /// </summary>
    public override string ShortNameResource =>
        "vea";

    /// <summary>
    /// Short name of the provider.
    /// </summary>
    public override string Abbreviation =>
        "vea";


    /// <summary>
    /// Description for general use.
    /// </summary>
    public override string Description =>
        "{res:fenladex_visma_eaccounting2_provider_description}";

    /// <summary>
    /// URL of supplier documentation on product.
    /// </summary>
    public override string Documentation =>
        null;

    /// <summary>
    /// URL of supplier marketing and/or help on product.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL =>
        "https://developer.vismaonline.com/v2.0/reference";

    /// <summary>
    /// Technical support email.
    /// </summary>
    public override string PlatformTechnicalSupportEmailAddress =>
        null;

    /// <summary>
    /// URL of technical support for product.
    /// </summary>
    public override string PlatformTechnicalSupportUrl =>
        null;

    /// <summary>
    /// Technical phone number for product.
    /// </summary>
    public override String PlatformTechnicalSupportPhoneNumber =>
        null;

    /// <summary>
    /// Discord community URL for support.
    /// </summary>
    public override string PlatformTechnicalSupportDiscordCommunity =>
        null;

    /// <summary>
    /// URL of supplier documentation on functional platform documentation.
    /// </summary>
    public override string PlatformFunctionalDocumentationURL =>
        null;

    /// <summary>
    /// Functional support email.
    /// </summary>
    public override string PlatformFunctionalSupportEmailAddress =>
        null;

    /// <summary>
    /// URL of functional support for product.
    /// </summary>
    public override string PlatformFunctionalSupportUrl =>
        null;

    /// <summary>
    /// Functional phone number for product.
    /// </summary>
    public override String PlatformFunctionalSupportPhoneNumber =>
        null;

    /// <summary>
    /// Discord community URL for functional support.
    /// </summary>
    public override string PlatformFunctionalSupportDiscordCommunity =>
        null;

    /// <summary>
    /// URL of supplier documentation on functional and technical documentation.
    /// </summary>
    public override string PlatformMarketplaceUrl =>
        "https://visma-partner.nl/?_mijn_visma_product=visma-eaccounting";

    /// <inheritdoc />
    public override string DocumentationURL =>
        null;

    /// <inheritdoc />
    public override string DefaultUserLogonCode =>
        null;

    /// <inheritdoc />
    public override string DefaultPassword =>
        null;

    /// <inheritdoc />
    public override Editability UserLogonCodeMode =>
        Editability.Never;

    /// <inheritdoc />
    public override Editability PasswordMode =>
        Editability.Never;

    /// <summary>
    /// Default connection identifier.
    /// </summary>
    public override Guid DefaultConnectionId =>
        new Guid("32551F7F-0F06-41DD-A372-4D7506D8E25D");

    /// <inheritdoc />
    public override string UserLogOnCodeLabel =>
        null;

    /// <inheritdoc />
    public override string PasswordLabel =>
        null;

    /// <inheritdoc />
    public override string PasswordHint =>
        null;

    /// <summary>
    /// Gets the name of the 16x16 icon resource.
    /// </summary>
    /// <value>
    /// The name of the icon resource.
    /// </value>
    public override String IconResourceName16 =>
        "visma_e_accounting_16.png";

    /// <summary>
    /// Gets the name of the 32x32 icon resource.
    /// </summary>
    /// <value>
    /// The name of the icon resource.
    /// </value>
    public override String IconResourceName32 =>
        "visma_e_accounting_32.png";

    /// <inheritdoc />
    public override String UserLogonCodeHint =>
        null;

    /// <summary>
    /// URL to download the implementation.
    /// </summary>
    public override string DownloadImplementationURL =>
        null;
    /// <inheritdoc />
    public override Boolean IsProductionUseAllowed =>
        true;

    /// <inheritdoc />
    public override Boolean IsPublicDataSource =>
        false;

    /// <summary>
    /// Returns the assessed discretion types, which is more precise than the one declared in the plug-in declarations.
    /// </summary>
    /// <returns>
    /// Material names and descriptions of discretion types.
    /// </returns>
    public override IReadOnlyDictionary<String, DiscretionType> AssessedDiscretionTypes =>
        DiscretionLookup.DiscretionTypes;

    /// <inheritdoc />
    public override Boolean IsCommunityEdition =>
        false;

    /// <inheritdoc />
    public override Boolean IsInfluencerMaximumNumberOfJoins =>
        true;

    /// <summary>
    /// Processes an error.
    /// </summary>
    /// <param name="owner">    The global state owner.                       </param>
    /// <param name="executionOptions">         Execution options.            </param>
    /// <param name="sqlExecutionStep">      Optional execution step in an SQL script.</param>
    /// <param name="htmlText">                 The text of an error.     </param>
    /// <param name="objectDefinition">     Object reference which was the request source.</param>
    /// <param name="queryObject">              The query object. </param>
    /// <param name="partitionCode">           The partition code.   </param>
    /// <param name="httpWebResponse">         The HTTP web response.    </param>
    /// <param name="parameters">              Table Function parameters. </param>
    /// <param name="url">                      The URL.                  </param>
    /// <param name="occurredUtc">              The date and time the error occurred in UTC.</param>
    /// <returns>
    ///     An OData errors and processing instructions.
    /// </returns>
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string htmlText, ObjectDefinition? objectDefinition, QueryObject queryObject, string? partitionCode, HttpWebResponsePayload? httpWebResponse, ParameterList? parameters, string url, DateTime occurredUtc)
    {
        //
        // We need to handle the JSON yet we do not know the format as no schema is provided. So we check whether it looks like JSON and otherwise ignore it.
        //
        if (DataUtility.IsTextPossiblyJson(htmlText))
        {
            // Resolved before parsing so the mapped error can name the object. It is null when no
            // object definition was given.
            String? objectRef = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            try
            {
                RootObject rootError;

                try
                {
                    // Text that only looks like JSON can still fail to deserialize. It can also
                    // deserialize to null, for example the literal null.
                    rootError = JsonConvert.DeserializeObject<RootObject>(htmlText, BasicJsonUtility.DefaultJsonSerializerSettings);
                }
                catch (Exception exception)
                {
                    // Before rethrowing, up to 4096 characters (1024 * 4) of the body are attached
                    // to the exception data. The rethrow then lands in the outer catch below.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-vismae-error-json", htmlText?.CutOutWithEllipsis(1024 * 4));

                    throw;
                }

                String oDataError_code;
                String description;

                // Covers both a null root object and JSON without an ErrorCode. Both get the
                // generic code and description.
                if (rootError?.ErrorCode == null)
                {
                    oDataError_code = "itgenveg004";
                    description = "Visma eAccounting provides no guidance on this error.";
                }
                else
                {
                    // Service codes are grouped by range, as the descriptions show: 2000 for
                    // validation, 3000s for missing referenced objects, 4000s for request,
                    // permission and business rules, 5000s for server-side failures and 6000s for
                    // filter and date format. Each known code maps to one fixed local code.
                    switch (rootError.ErrorCode.Value)
                    {
                        case 2000:
                            oDataError_code = "itgenveg005";
                            description = "This error is thrown when any data model validations are broken in the request. See the rules for each POST method on each property.";
                            break;
                        case 3000:
                            oDataError_code = "itgenveg006";
                            description = "This error is thrown when you refer to a specific object that does not exist, eg. customers, suppliers or articles in a request.";
                            break;
                        case 3001:
                            oDataError_code = "itgenveg007";
                            description = "This error is thrown when you refer to a specific fiscalyear that does not exist.";
                            break;
                        case 3002:
                            oDataError_code = "itgenveg008";
                            description = "This error is thrown when you refer to a specific account that does not exist.";
                            break;
                        case 3003:
                            oDataError_code = "itgenveg009";
                            description = "This error is thrown when you have insufficient permissions to bookeep an invoice when using supplier invoice approval flow.";
                            break;
                        case 4000:
                            oDataError_code = "itgenveg010";
                            description = "This error is thrown when you try to create a object that cannot exist as a duplicate.";
                            break;
                        case 4001:
                            oDataError_code = "itgenveg011";
                            description = "This error is thrown when you try to delete a object that cannot be deleted. For example, when a object has dependencies, it cannot be deleted.";
                            break;
                        case 4002:
                            oDataError_code = "itgenveg012";
                            description = "This error is thrown when you try to create or update a object that contains one or more invalid properties that prevents it from being created or updated.";
                            break;
                        case 4003:
                            oDataError_code = "itgenveg014";
                            description = "This error is thrown when you try to make requests towards a company that hasn't completed the startup guide in Visma eAccounting.";
                            break;
                        case 4004:
                            oDataError_code = "itgenveg015";
                            description = "This error is thrown when you try to make requests towards an inactive company.";
                            break;
                        case 4005:
                            oDataError_code = "itgenveg016";
                            description = "This error is thrown when you try to make unauthorized requests towards the API.";
                            break;
                        case 4006:
                            oDataError_code = "itgenveg017";
                            description = "This error is thrown when you try to make requests towards an endpoint which require scopes that you are not authorized with.";
                            break;
                        case 4007:
                            oDataError_code = "itgenveg018";
                            description = "This error is thrown when you try to make requests with an authorized user that does not have sufficient permissions for that specific endpoint.";
                            break;
                        case 4008:
                            oDataError_code = "itgenveg019";
                            description = "This error is thrown when you try to make a request towards an endpoint with ControlDigit validation and the value is invalid.";
                            break;
                        case 4009:
                            oDataError_code = "itgenveg020";
                            description = "This error is thrown when you try to make requests towards and endpoint that is not included in the authorized company's product variant.";
                            break;
                        case 4010:
                            oDataError_code = "itgenveg021";
                            description = "	This error is thrown when you try to more requests than allowed.";
                            break;
                        case 4011:
                            oDataError_code = "itgenveg022";
                            description = "This error is thrown when the authenticated user does not have access to eAccounting for this company. Give the user access to eAccounting or reauthenticate with a user that have access to eAccounting to solve the issue";
                            break;
                        case 4012:
                            oDataError_code = "itgenveg023";
                            description = "This error is thrown when the authenticated user does not have accepted the licence agreement for eAccounting for this company. The licence agreement can be accepted by logging in to eAccounting with the same user and company.";
                            break;
                        case 4013:
                            oDataError_code = "itgenveg024";
                            description = "This error is thrown when the process of bookkeeping the invoice is interrupted by validations like locked fiscal year or accounting period.";
                            break;
                        case 4014:
                            oDataError_code = "itgenveg025";
                            description = "This error is thrown when Norwegian companies lack YourReference when sending customer invoices with AutoInvoice.";
                            break;
                        case 4015:
                            oDataError_code = "itgenveg026";
                            description = "This error is thrown when sending customer invoices with AutoInvoice and the customer requires a reference code, which is missing.";
                            break;
                        case 4016:
                            oDataError_code = "itgenveg027";
                            description = "This error is thrown when a invalid invoice date is applied to a supplier invoice.";
                            break;
                        case 4017:
                            oDataError_code = "itgenveg028";
                            description = "This error is thrown when sending customer invoices with AutoInvoice and electronic address is missing on the customer.";
                            break;
                        case 4018:
                            oDataError_code = "itgenveg029";
                            description = "This error is thrown when you try to create a supplier invoices with a future date without having the \"pay manually\" setting active.";
                            break;
                        case 4019:
                            oDataError_code = "itgenveg030";
                            description = "This error is thrown when you are authenticated with a readonly user and trying to create/edit/delete an entity.";
                            break;
                        case 4020:
                            oDataError_code = "itgenveg031";
                            description = "This error is thrown when you are trying to create a fiscal year which overlaps another one.";
                            break;
                        case 4021:
                            oDataError_code = "itgenveg032";
                            description = "This error is thrown when you are trying to create a fiscal year with a number of months which exceeds the maximum allowed for the specific country.";
                            break;
                        case 4022:
                            oDataError_code = "itgenveg033";
                            description = "	This error is thrown when you are trying to create a fiscal year which doesn't end in the last day of a month.";
                            break;
                        case 4100:
                            oDataError_code = "itgenveg034";
                            description = "This error is thrown when a validation from an external service is thrown";
                            break;
                        case 5000:
                            oDataError_code = "itgenveg035";
                            description = "This error is thrown when you encounter a error that we have not handled on our side. This can occur if there is a bug in eAccounting. These errors should be reported to us at eaccountingapi@visma.com.";
                            break;
                        case 5001:
                            oDataError_code = "itgenveg036";
                            description = "This error is thrown when you make a request towards and endpoint with external service dependencies, and that dependency is not answering in time. This can occur if a service is down.";
                            break;
                        case 5002:
                            oDataError_code = "itgenveg037";
                            description = "This error is thrown when you encounter a error that we have not handled on our side. These errors should be reported to us at eaccountingapi@visma.com.";
                            break;
                        case 5003:
                            oDataError_code = "itgenveg038";
                            description = "This error is thrown when an article cannot be changed to non stock article because it has non zero stock balance.";
                            break;
                        case 5004:
                            oDataError_code = "itgenveg039";
                            description = "This error is thrown when a stock article cannot be changed to service type article because it has non zero stock balance.";
                            break;
                        case 6000:
                            oDataError_code = "itgenveg040";
                            description = "This error is thrown when you make a request with $filter parameters and the query is invalid.";
                            break;
                        case 6001:
                            oDataError_code = "itgenveg041";
                            description = "This error is thrown when you make a request with DateTime properties or filtering and the provided format is wrong.";
                            break;
                        default:
                            // Unknown service codes pass through as their number in text with no
                            // description. For example, 4023 becomes "4023". The developer message
                            // from the service is still carried.
                            oDataError_code = $"{rootError.ErrorCode.Value}";
                            description = null;
                            break;
                    }
                }

                // The service's developer message becomes the message and the local text becomes
                // the description. The service ErrorId is kept so the error can be matched to the
                // service's own record.
                var mapped =
                    new OData3Error(
                        owner,
                        executionOptions,
                        oDataError_code ?? "",
                        rootError?.DeveloperErrorMessage,
                        null,
                        description,
                        rootError?.ErrorId,
                        occurredUtc,
                        Name,
                        objectRef,
                        partitionCode);

                // The body in the trace is cut to 512 characters.
                DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Visma eAccounting error to {mapped.Label}, from {htmlText?.CutOutWithEllipsis(512)}", "itgenveg049");

                return new ODataErrorProcessingInstructions(mapped);
            }
            catch (Exception)
            {
                // Every failure in parsing or mapping ends here, including the rethrown
                // deserialization error. Execution then falls through to return null, so such a
                // body is treated as unmapped rather than raising a second error.
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore error parsing JSON.", "itgenveg045");

                // Ignore error parsing JSON.
            }
        }

        // Reached both for text that does not look like JSON and for JSON that could not be
        // mapped. The body is cut to 512 characters.
        DraritixTrace.WriteLine(owner, executionOptions, $"Could not map text to Visma eAccounting error: {htmlText?.CutOutWithEllipsis(512)}", "itgenveg050");

        // Null tells the caller that no service error was recognized in the body.
        return null;
    }

    /// <summary>
    /// Determines whether object usage is licensed.  This function will be called after product licensing
    /// has been validated.
    /// </summary>
    /// <remarks>
    ///	Parameters objectDefinition or queryObject must be null, but not both.
    /// </remarks>
    /// <param name="owner">   The global state owner.         </param>
    /// <param name="executionOptions">        Execution options.          </param>
    /// <param name="objectDefinition">    Object identifier.          </param>
    /// <param name="queryObject">             Query specific object.      </param>
    /// <returns>
    /// True if it succeeds, false if it fails.
    /// </returns>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        // Enterprise does not require object usage limitations checks, so all usage is allowed.

        return true;
    }

    /// <summary>
    /// This function will be called for specific requests after (re)connect/reopen. Can be used for post-login checks, information retrieval, etc.
    /// </summary> 
    /// <param name="owner">    The global state owner.                       </param>
    /// <param name="executionOptions">         Execution options.            </param>
    /// <param name="sqlExecutionStep">      Optional execution step in an SQL script.</param>
    /// <param name="context">               Execution context such as origin or trigger reason.
    /// 		<remarks> This might be empty if no context was given.</remarks></param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, String context)
    {
        // The base post-open steps run first, and then the company details are loaded on top of
        // them.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Visma eAccounting provider.", "itgenveg046");

        ParameterList? parameters = null;
        QueryObject? queryObject = null;

        // Caching is disabled so that each open reads the company settings afresh rather than
        // reusing an earlier response.
        var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

        // The path is relative to the API base set in CheckUrls. A null result is treated below as
        // a failed sign-in.
        var companySettings =
            this.GetAndDeserializeJson<global::Draritix.Data.Providers.VismaEAccounting.CompanySettings.CompanySettings>(
                owner,
                executionOptions,
                sqlExecutionStep,
                "v2/companysettings",
                null,
                queryObject,
                null,
                cacheSettings,
                true,
                false,
                parameters,
                out _,
                "CompanySettings");

        if (companySettings != null)
        {
            CompanySettings = companySettings;

            DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}', email {CompanySettings.Email}.", "itgenveg047");

            // The language is fixed to "en" before UserInformation is built, because the
            // constructor below reads it back through GetUserLanguageCode. Swapping these two
            // steps would build the user information with whatever language was set earlier.
            SetUserLanguageCode(
                owner,
                executionOptions,
                "en");

            // CorporateIdentityNumber fills both CompanyCoCNumber and CompanyId. Fields these
            // settings do not supply are set to null.
            SetUserInformation(
                owner,
                executionOptions,
                new UserInformation(owner, executionOptions, CompanySettings.Name, GetUserLogOnCode(owner, executionOptions), GetUserLanguageCode(owner, executionOptions))
                    {
                        CompanyEmailAddress = CompanySettings.Email,
                        CompanyAddressLine1 = CompanySettings.Address1,
                        CompanyAddressLine2 = CompanySettings.Address2,
                        CompanyAddressLine3 = null,
                        CompanyBic = null,
                        CompanyCity = CompanySettings.City,
                        CompanyCoCNumber = CompanySettings.CorporateIdentityNumber,
                        CompanyCountry = CompanySettings.CountryCode,
                        CompanyCurrencyCode = CompanySettings.CurrencyCode,
                        CompanyGlnNumber = CompanySettings.Gln,
                        CompanyIban = CompanySettings.Iban,
                        CompanyId = CompanySettings.CorporateIdentityNumber,
                        CompanyName = CompanySettings.Name,
                        CompanyPhone = CompanySettings.Phone,
                        CompanyPostalCode = CompanySettings.PostalCode,
                        CompanyState = null,
                        CompanyVatNumber = null,
                        CompanyWebSite = CompanySettings.Website
                    });

            // The stored value is read back so the check below works on what was actually set.
            var userInformation = GetUserInformation(owner, executionOptions);

            // The company ID is required because it forms the data container ID. A company without
            // a corporate identity number fails the open here.
            if (String.IsNullOrEmpty(userInformation?.CompanyId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenveg003", "Can not determine data container ID due to missing company ID.");
            }

            // Gives "<API base without trailing slash>/<CompanyId>". The same company therefore
            // gets a different container ID in the sandbox and in production. The lambda captures
            // userInformation as read above.
            SetDataContainerId(
                owner,
                executionOptions,
                () => GetApiBaseUrlTrimSlash(owner, executionOptions, null) + "/" + userInformation.CompanyId);

            DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.", "itgenveg048");
        }
        else
        {
            // Without company settings the open cannot continue. The failure is raised as an
            // authentication error so the connection does not open half-initialized.
            throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenveg002", null, null, null, null, null, null);
        }
    }

    /// <inheritdoc />
    protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, String dataObject, String requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject? queryObject, ParameterList? parameters, String? baseServiceUrl, out Dictionary<string, List<SimpleFilter>>? clientSideFilters, out string[] serviceUrls)
    {
        // Starts from the base URL. Placeholders are replaced further down.
        String serviceUrl = baseServiceUrl;

        // A null list counts as zero on both sides.
        int providedParameterCount = parameters?.Count ?? 0;

        int requiredParameterCount = objectDefinition.TableFunctionParameters?.Count ?? 0;

        // An exact count is required, so missing and extra parameters are both rejected before any
        // request. For example, a table function with one parameter called with none fails with 1
        // and 0 in the message.
        if (requiredParameterCount != providedParameterCount)
        {
            // Expected parameter names are listed only when the table takes parameters. A
            // zero-parameter table called with arguments gets no such hint.
            string? parameterIssue =
                requiredParameterCount == 0
                ? null
                : StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1"),
                    objectDefinition.TableFunctionParameters?.ToString(", ", null, "(no name)", "(no parameters)", false));

            string errorMessage =
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_veg001_user_message_par3"),
                    objectDefinition.TableName,
                    requiredParameterCount,
                    providedParameterCount);

            throw new ValidationException(
                owner,
                executionOptions,
                "itgenveg001",
                errorMessage,
                parameterIssue);
        }

        // Without any filter, clientSideFilters is null. With filters that are not all AND, it
        // stays an empty dictionary.
        if (queryObject != null &&
            queryObject.HasAnyFilter &&
            queryObject.FilterGroups != null)
        {
            // Dictionary which is part of the return value with to be executed filters.

            clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

            // Capacity is the filter count, and only pure AND filters are split per field.
            if (queryObject.AreAllFiltersAnd)
            {
                foreach (FilterGroup filterGroup in queryObject.FilterGroups)
                {
                    this.GetServerSideFiltersRecursive(
                        owner,
                        executionOptions,
                        filterGroup,
                        fields,
                        dataObject,
                        clientSideFilters);
                }
            }
            // Otherwise the <tt>Evaluate</tt> method must evaluate the filter without help of the API supplier.

        }
        else
        {
            clientSideFilters = null;
        }

        // Each "{Name}" placeholder in the path is replaced by the parameter value, with ordinal
        // case-sensitive matching. For example, "{id}" with value 7 gives ".../7". A null value
        // removes the placeholder. Parameters without a placeholder are ignored.
        if (parameters != null)
        {
            foreach (Parameter tableFunctionParameter in parameters)
            {
                // The doubled braces produce literal braces around the name, for example "{id}".
                var key = $"{{{tableFunctionParameter.Name}}}";

                if (serviceUrl.Contains(key))
                {
                    serviceUrl = serviceUrl.Replace(key, tableFunctionParameter.Value?.ToString());
                }
            }
        }

        // Always exactly one URL, since partitions are not supported.
        serviceUrls = new[] { serviceUrl };
    }

    /// <summary>
    /// Whether source supports partitions.
    /// </summary>
    public override bool SupportsPartitions =>
        false;

    /// <summary>
    /// Whether source supports no partition present in partition selection.
    /// </summary>
    public override bool SupportsNoSelectedPartitions =>
        false;

    /// <summary>
    /// Whether source supports multiple partitions present in partition selection.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions =>
        false;

    /// <summary>
    /// Whether the data model is static, used to determine whether to cache.
    /// </summary>
    public override bool IsDataModelStatic => true;

    /// <summary>
    /// All partitions for this data source.
    /// </summary>
    /// <param name="owner">    The global state owner.                       </param>
    /// <param name="executionOptions">         Execution options.            </param>
    /// <param name="sqlExecutionStep">      Optional execution step in an SQL script.</param>
    /// <param name="failWhenPartitionListNotAvailable">
    /// Whether the retrieval should fail if the list is not available.
    /// </param>
    /// <returns>
    ///     All partitions for this container.
    /// </returns>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, Boolean failWhenPartitionListNotAvailable)
    {
        // Always fails with empty partition info, matching SupportsPartitions being false.
        return (ActionResultStatus.Error, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
    }

    /// <inheritdoc />
    public override Int32? SupportedEdmVersion =>
        null;

    /// <inheritdoc />
    protected override Boolean IsPartitionSpecific(OpenApiOperationDescription operation)
    {
        // No operation is treated as partition specific.
        return false;
    }

    /// <inheritdoc />
    protected override (string schemaName, string packageName, bool isTable, string name) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, SwaggerOperationGroup entity, String contentType, String defaultSchemaName, String path)
    {
        // An empty name skips prefix stripping and is used as it is.
        String method = SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, entity.SelectOperation, path, false, null);

        if (!String.IsNullOrEmpty(method))
        {
            // "getV2By" must be tested before "getV2" because the latter is a prefix of the
            // former. In the other order a leading "By" would stay on the name. Only one prefix is
            // ever removed.
            if (method.StartsWith("getV2By"))
            {
                method = method.Substring("getV2By".Length);
            }
            else if (method.StartsWith("getV2"))
            {
                method = method.Substring("getV2".Length);
            }
        }

        // Kept so the name before any override is still returned, even when an override applies.
        String unchangedMethod = method;

        // Lookup is ordinal and case-sensitive on the stripped name. For example,
        // "getV2ByAllocationPeriodsByAllocationPeriodId" is stripped to
        // "AllocationPeriodsByAllocationPeriodId" and is then replaced by "AllocationPeriodById".
        if (TableOverrides.TryGetValue(method, out var potentialOverride))
        {
            method = potentialOverride;
        }

        // The tuple is returned by position. The first element is always "V2". The second is the
        // name after the TableOverrides lookup, and the last is the name after prefix stripping
        // but before any override.
        return ("V2", method, true, unchangedMethod);
    }

    /// <summary>
    /// Determines the actual start path, eg 'Data[*]'.
    /// Allows specific overriding per provider of the logic by specific entity and operation.
    /// </summary>
    /// <param name="owner">       The global state owner.             </param>
    /// <param name="executionOptions">            Execution options.              </param>
    /// <param name="swaggerSpecification"> The Swagger specification.     </param>
    /// <param name="selectOperation">       The selected operation.     </param>
    /// <param name="successResponse">       The successful response.    </param>
    /// <param name="responseSchema">        The response schema.        </param>
    /// <returns>
    /// Base JSON path.
    /// </returns>
    protected override String? GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, OpenApiOperationDescription selectOperation, OpenApiResponse successResponse, JsonSchema? responseSchema)
    {
        // Row data is read from "Data[*]" when a "Data" property exists. The resolved schema is
        // checked first, then the schema itself, each at top level and on the array item type.
        // Only when none of them has "Data" is the base rule used.
        if (responseSchema != null)
        {
            if (responseSchema.ActualSchema != null)
            {
                var responseSchemaProperties = responseSchema.ActualSchema.GetActualPropertiesSafe();
                var responseSchemaItemProperties = responseSchema.ActualSchema.Item?.GetActualPropertiesSafe();

                if (responseSchemaProperties?.ContainsKey("Data") == true)
                {
                    return "Data[*]";
                }
                else if (responseSchemaItemProperties?.ContainsKey("Data") == true)
                {
                    return "Data[*]";
                }

            }

            var responseSchemaProperties_ = responseSchema.GetActualPropertiesSafe();
            var responseSchemaItemProperties_ = responseSchema.Item?.GetActualPropertiesSafe();

            if (responseSchemaProperties_?.ContainsKey("Data") == true)
            {
                return "Data[*]";
            }
            else if (responseSchemaItemProperties_?.ContainsKey("Data") == true)
            {
                return "Data[*]";
            }
        }

        return base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
    }
}

/*
 * Connects the Swagger-based provider framework to the Visma eAccounting REST API. It names the
 * Swagger source, picks the production or sandbox hosts for API calls and OAuth, and turns the
 * specification's operations into tables under the "V2" schema. When a connection opens,
 * OnAfterOpenInternal reads v2/companysettings, fills the user information from it and builds the
 * data container ID from the API base URL and the company ID. The useTestEnvironment flag, set
 * through a provider attribute, chooses the API host in CheckUrls, while the OAuth endpoint reads
 * the same attribute name from the connection attributes. JSON error bodies are mapped from their
 * numeric ErrorCode to a label and an explanatory message, and table calls get their parameter
 * count checked and their {name} URL placeholders filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.VismaEAccounting.Errors;
using Newtonsoft.Json;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.VismaEAccounting
{
/// <summary>
/// Provider for Visma eAccounting, based on its Swagger specification.
/// </summary>
public class VismaEAccountingProvider : SwaggerProvider
{
    /// <summary>
    /// Value returned by MainCatalog; Name returns the same text as a separate literal.
    /// </summary>
    private const string CatalogName = "VismaEAccounting";

    /// <summary>
    /// Name of the connection attribute to select the test environment.
    /// </summary>
    private const string UseTestEnvironmentAttributeName = "use-test-environment";

    #region Provider properties

    /// <summary>
    /// Main catalog name the provider is serving.
    /// </summary>
    protected override string MainCatalog
    {
        get
        {
            return CatalogName;
        }
    }

    /// <summary>
    /// Discovery group ID for this provider.
    /// </summary>
    public override Guid DiscoveryGroupId
    {
        get
        {
            return SerializableDatabaseGroup.GroupVismaDefaultId;
        }
    }

    /// <summary>
    /// Discovery group name for this provider.
    /// </summary>
    public override string DiscoveryGroupName
    {
        get
        {
            return "Visma";
        }
    }

    /// <summary>
    /// Discovery group sorting order.
    /// </summary>
    public override int DiscoveryGroupSortingOrder
    {
        get
        {
            return 2000;
        }
    }

    /// <summary>
    /// Resource name for a provider group icon 16 * 16 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16
    {
        get
        {
            return "visma_16.png";
        }
    }

    /// <summary>
    /// Resource name for a provider group icon 32 * 32 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32
    {
        get
        {
            return "visma_32.png";
        }
    }

    /// <summary>
    /// Discovery database sorting order.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder
    {
        get
        {
            return 1101;
        }
    }

    /// <summary>
    /// Default time in ms to wait before resending a request from a slot.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs => 61000L;

    /// <summary>
    /// Maximum number of requests in a certain (rolling) time period.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlots => 600;

    /// <summary>
    /// The specification is always read from the production host, even when the sandbox is
    /// selected, so the generated table model does not depend on UseTestEnvironment. None of the
    /// method's parameters affect the result.
    /// </summary>
    protected override SwaggerSources GetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes, bool includePostLogOnInformation)
    {
        return new SwaggerSources(
            new SwaggerSource(null, "https://eaccountingapi.vismaonline.com/swagger/docs/v2"));
    }

    #endregion

    /// <summary>
    /// OAuth scopes requested.
    /// </summary>
    private readonly string[] scopes = 
    {
        "ea:api",
        "offline_access",
        "ea:sales",
        "ea:accounting",
        "ea:purchase"
    };

    /// <summary>
    /// Initializes the Visma eAccounting provider.
    /// </summary>
    /// <param name="owner">For which global state are we initializing.</param>
    /// <param name="executionOptions">What execution options have been specified.</param>
    /// <param name="sqlExecutionStep">What SQL execution step is being executed to create this connection.</param>
    public VismaEAccountingProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Provider attributes, including the choice for the test environment.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // The base attributes come first and the test-environment flag is appended to the same
        // collection, so callers see it next to the generic attributes.
        var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The attribute's setValue writes straight into this instance's useTestEnvironment field,
        // which CheckUrls later reads to choose the API host. getValue returns false and
        // serializedValue starts as an empty array; the attribute is grouped under Advanced and
        // shown in the overview, profile and database manager.
        result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep,
            owner: typeof(VismaEAccountingProvider),
            name: VismaEAccountingProvider.UseTestEnvironmentAttributeName,
            displayName: "{res:fenladex_use_test_environment}",
            description: "{res:fenladex_pae_use_test_environment}",
            pictureUrl: null,
            getValue: (_owner, _executionOptions, _sqlExecutionStep) => false,
            isEditable: (_owner, _executionOptions, _sqlExecutionStep) => UseTestEnvironment,
            setValue: (_owner, _executionOptions, _sqlExecutionStep, value) => this.UseTestEnvironment = value,
            showAfterUserNameLogin: false,
            showAtOverview: true,
            showAtProviderProfile: true,
            showInDatabaseManager: true,
            securityLevelToDisplayValue: ProviderAttributeValueDisplaySecurityLevel.AllUsersCanViewValueOnceSet,
            serializedValue: new string[0],
            providerAttributeCategory: ProviderAttributeCategories.Advanced));

        // The returned collection is the base collection with the flag added, not a copy.
        return result;
    }

    /// <summary>
    /// Whether to use the test environment.
    /// </summary>
    private bool useTestEnvironment;

    /// <summary>
    /// Wrapper over useTestEnvironment. It is written only through the provider attribute's
    /// setValue and read by CheckUrls and by the attribute's isEditable callback.
    /// </summary>
    private bool UseTestEnvironment
    {
        get { return useTestEnvironment; }
        set { useTestEnvironment = value; }
    }

    /// <summary>
    /// Runs the local URL choice before delegating, so whatever the base check does already sees
    /// the host selected here.
    /// </summary>
    protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Visma eAccounting provider.", "itgenveg042");

        // Both hosts end with a slash. GetApiBaseUrlTrimSlash is later used when composing the
        // data container ID, so sandbox and production connections to the same company get
        // different IDs.
        ApiBaseUrl = this.UseTestEnvironment
                     ? "https://eaccountingapi-sandbox.test.vismaonline.com/"
                     : "https://eaccountingapi.vismaonline.com/";

        // Delegation comes last so ApiBaseUrl is already set when the base logic runs.
        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    #region OAuth

    /// <summary>
    /// OAuth is used for every database and data container. This matches UserLogonCodeMode and
    /// PasswordMode being NotAllowed, since no user name or password is ever entered.
    /// </summary>
    public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
    {
        return true;
    }

    /// <summary>
    /// Describes how we can authenticate via OAuth 2.0 protcol.
    /// </summary>
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string apiUrl, ConnectionStringAttributes? connectionAttributes)
    {
        // The environment here comes from the connection attributes, not from the
        // useTestEnvironment field. A missing attribute falls back to false, which means the
        // production identity host.
        bool testEnvironment =
            this.GetUseTestEnvironmentOverride(owner, executionOptions, connectionAttributes)
            ??
            false;

        // Client credentials and the redirect URL are fixed values in the endpoint description;
        // only the flow, URLs and scope are filled in afterwards.
        OAuthAuthEndpoint result = new OAuthAuthEndpoint
        {
            ClientId = "YOUR_CLIENT_ID",
            ClientSecret =
                "YOUR_CLIENT_SECRET",
            RedirectUrl = "https://vismaeaccountingclientredirect.example",
        };

        // The grant type follows the credentials: when IsClientSecretSet reports true the
        // authorization code flow is used, otherwise the implicit grant flow.
        result.ResponseType = result.IsClientSecretSet ? OAuthTokenResponseType.AuthorizationCodeGrantFlow : OAuthTokenResponseType.ImplicitGrantFlow;
        // The token and authorization URLs share one identity host, sandbox or production, so both
        // steps of the flow always target the same environment.
        result.TokenUrl = testEnvironment ? "https://identity-sandbox.test.vismaonline.com/connect/token" : "https://identity.vismaonline.com/connect/token";
        result.AuthenticationUrl = testEnvironment ? "https://identity-sandbox.test.vismaonline.com/connect/authorize" : "https://identity.vismaonline.com/connect/authorize";

        // The guard leaves Scope unset for a null or empty array. With the five entries in scopes
        // the joined value is "ea:api offline_access ea:sales ea:accounting ea:purchase",
        // separated by single spaces.
        if (scopes?.Any() is true)
        {
            result.Scope = string.Join(" ", scopes);
        }

        // No TOTP secret is attached, so the endpoint carries no second-factor code.
        result.TotpSecret = null;

        return result;
    }

    /// <summary>
    /// Looks up the test-environment attribute by its name; the loop runs over a one-element array.
    /// The first name whose value TryGetValue can read as a bool wins and is returned; if none is
    /// found the method traces that and returns null, which the caller turns into false.
    /// </summary>
    private bool? GetUseTestEnvironmentOverride(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes attributes)
    {
        foreach (string attributeName in new[] {VismaEAccountingProvider.UseTestEnvironmentAttributeName})
        {
            bool testEnvironment;

            if (attributes.TryGetValue(owner, executionOptions, attributeName, out testEnvironment))
            {
                // The trace lists the attribute names with their origin but without their values.
                DraritixTrace.WriteLine(owner, executionOptions, $"Found use test environment attribute '{attributeName}' with value '{testEnvironment}' for Visma eAccounting with Oauth from the following attributes: {attributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenveg043");
                return testEnvironment;
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override use test environment attribute for Visma eAccounting with Oauth from the following attributes: {attributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgenveg044");
        return null;
    }

    #endregion

    /// <summary>
    /// Settings of the company.
    /// </summary>
    private CompanySettings.CompanySettings companySettings;

    /// <summary>
    /// Holds the company settings read in OnAfterOpenInternal. It is assigned only when that
    /// request returns a non-null object, so it keeps its previous value, initially null,
    /// otherwise.
    /// </summary>
    private CompanySettings.CompanySettings Settings
    {
        get { return companySettings; }
        set { companySettings = value; }
    }

    /// <summary>
    /// Besides identifying the provider, this name is passed to every OData3Error built in
    /// GetErrorFromResponseContent as the error's source.
    /// </summary>
    public override string Name
    {
        get { return "VismaEAccounting"; }
    }

    public override string DisplayName
    {
        get { return "Visma eAccounting"; }
    }

    public override string ShortName
    {
        get { return "eaccounting"; }
    }

    /// <summary>
    /// ShortNameResource and Abbreviation return the same short text.
    /// </summary>
    public override string ShortNameResource
    {
        get { return "vea"; }
    }

    public override string Abbreviation
    {
        get { return "vea"; }
    }

    public override string Description
    {
        get
        {
            // Uses the same "{res:...}" resource-key form as the attribute's display name and
            // description, so the text is resolved from translations.
            return "{res:fenladex_visma_eaccounting2_provider_description}";
        }
    }

    public override string Documentation
    {
        get
        {
            return null;
        }
    }

    public override string TechnicalDocumentationURL
    {
        get
        {
            return "https://developer.vismaonline.com/v2.0/reference";
        }
    }

    public override string DocumentationURL
    {
        get
        {
            return null;
        }
    }

    public override string DefaultUserLogonCode
    {
        get
        {
            return null;
        }
    }

    public override string DefaultPassword
    {
        get { return null; }
    }

    /// <summary>
    /// Neither a logon code nor a password can be edited, because authentication always goes
    /// through OAuth (see UseOAuthToken).
    /// </summary>
    public override Editability UserLogonCodeMode
    {
        get
        {
            return Editability.NotAllowed;
        }
    }

    public override Editability PasswordMode
    {
        get
        {
            return Editability.NotAllowed;
        }
    }

    public override Guid DefaultConnectionId
    {
        // Random generated.
        get { return new Guid("32551F7F-0F06-41DD-A372-4D7506D8E25D"); }
    }

    public override string UserLogOnCodeLabel
    {
        get
        {
            return null;
        }
    }

    public override string PasswordLabel
    {
        get
        {
            return null;
        }
    }

    public override string PasswordHint
    {
        get
        {
            return null;
        }
    }

    public override string IconResourceName16
    {
        get { return "visma_e_accounting_16.png"; }
    }

    public override string IconResourceName32
    {
        get { return "visma_e_accounting_32.png"; }
    }

    public override string UserLogonCodeHint
    {
        get
        {
            return null;
        }
    }

    public override string DownloadImplementationURL
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// The licensing and edition flags below are constants and do not depend on the connection.
    /// </summary>
    public override bool IsProductionUseAllowed
    {
        get { return true; }
    }

    public override bool IsPublicDataSource
    {
        get { return false; }
    }

    public override bool IsCommunityEdition
    {
        get { return true; }
    }

    public override bool IsInfluencerMaximumNumberOfJoins
    {
        get { return true; }
    }

    #region Errors

    /// <summary>
    /// Only text that looks like JSON is parsed, into Errors.RootObject. Its ErrorCode selects a
    /// label and a guidance message, and the result is wrapped in processing instructions. Non-JSON
    /// text, or any exception while parsing or building the error, ends in a trace and a null
    /// return, so no instructions come from this provider.
    /// </summary>
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string htmlText, ObjectDefinition? objectDefinition, QueryObject? queryObject, string? partitionCode, System.Net.HttpWebResponse httpWebResponse, ParameterList? parameters, string url, DateTime occurredUtc)
    {
        if (DataUtility.IsTextPossiblyJson(htmlText))
        {
            // The object name is worked out before parsing so it can be attached to the error; it
            // is null when no object definition is given.
            string objectNameFullQualified =
                objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            try
            {
                // Any exception thrown from here on, including during deserialization, is caught
                // below and leads to the null return.
                var root = JsonConvert.DeserializeObject<Errors.RootObject>(htmlText);

                string errorLabel;
                string message;

                // A body without an ErrorCode still yields an error, with the generic label
                // itgenveg004 and a message saying no guidance is available.
                if (root?.ErrorCode is null)
                {
                    errorLabel = $"itgenveg004";
                    message = "Visma eAccounting provides no guidance on this error.";
                }
                else
                {
                    // Codes fall into ranges: 2000 for model validation, 3000s for references to
                    // objects that do not exist, 4000s for request, permission and business-rule
                    // problems, 5000s for server-side failures and 6000s for invalid $filter or
                    // date formats.
                    switch (root.ErrorCode.Value)
                    {
                        case 2000:
                            errorLabel = $"itgenveg005";
                            message = "This error is thrown when any data model validations are broken in the request. See the rules for each POST method on each property.";
                            break;

                        case 3000:
                            errorLabel = $"itgenveg006";
                            message = "This error is thrown when you refer to a specific object that does not exist, eg. customers, suppliers or articles in a request.";
                            break;

                        case 3001:
                            errorLabel = $"itgenveg007";
                            message = "This error is thrown when you refer to a specific fiscalyear that does not exist.";
                            break;

                        case 3002:
                            errorLabel = $"itgenveg008";
                            message = "This error is thrown when you refer to a specific account that does not exist.";
                            break;

                        case 3003:
                            errorLabel = $"itgenveg009";
                            message = "This error is thrown when you have insufficient permissions to bookeep an invoice when using supplier invoice approval flow.";
                            break;

                        case 4000:
                            errorLabel = $"itgenveg010";
                            message = "This error is thrown when you try to create a object that cannot exist as a duplicate.";
                            break;

                        case 4001:
                            errorLabel = $"itgenveg011";
                            message = "This error is thrown when you try to delete a object that cannot be deleted. For example, when a object has dependencies, it cannot be deleted.";
                            break;

                        case 4002:
                            errorLabel = $"itgenveg012";
                            message = "This error is thrown when you try to create or update a object that contains one or more invalid properties that prevents it from being created or updated.";
                            break;

                        case 4003:
                            errorLabel = $"itgenveg014";
                            message = "This error is thrown when you try to make requests towards a company that hasn't completed the startup guide in Visma eAccounting.";
                            break;

                        case 4004:
                            errorLabel = $"itgenveg015";
                            message = "This error is thrown when you try to make requests towards an inactive company.";
                            break;

                        case 4005:
                            errorLabel = $"itgenveg016";
                            message = "This error is thrown when you try to make unauthorized requests towards the API.";
                            break;

                        case 4006:
                            errorLabel = $"itgenveg017";
                            message = "This error is thrown when you try to make requests towards an endpoint which require scopes that you are not authorized with.";
                            break;

                        case 4007:
                            errorLabel = $"itgenveg018";
                            message = "This error is thrown when you try to make requests with an authorized user that does not have sufficient permissions for that specific endpoint.";
                            break;

                        case 4008:
                            errorLabel = $"itgenveg019";
                            message = "This error is thrown when you try to make a request towards an endpoint with ControlDigit validation and the value is invalid.";
                            break;

                        case 4009:
                            errorLabel = $"itgenveg020";
                            message = "This error is thrown when you try to make requests towards and endpoint that is not included in the authorized company's product variant.";
                            break;

                        case 4010:
                            errorLabel = $"itgenveg021";
                            message = "\tThis error is thrown when you try to more requests than allowed.";
                            break;

                        case 4011:
                            errorLabel = $"itgenveg022";
                            message = "This error is thrown when the authenticated user does not have access to eAccounting for this company. Give the user access to eAccounting or reauthenticate with a user that have access to eAccounting to solve the issue";
                            break;

                        case 4012:
                            errorLabel = $"itgenveg023";
                            message = "This error is thrown when the authenticated user does not have accepted the licence agreement for eAccounting for this company. The licence agreement can be accepted by logging in to eAccounting with the same user and company.";
                            break;

                        case 4013:
                            errorLabel = $"itgenveg024";
                            message = "This error is thrown when the process of bookkeeping the invoice is interrupted by validations like locked fiscal year or accounting period.";
                            break;

                        case 4014:
                            errorLabel = $"itgenveg025";
                            message = "This error is thrown when Norwegian companies lack YourReference when sending customer invoices with AutoInvoice.";
                            break;

                        case 4015:
                            errorLabel = $"itgenveg026";
                            message = "This error is thrown when sending customer invoices with AutoInvoice and the customer requires a reference code, which is missing.";
                            break;

                        case 4016:
                            errorLabel = $"itgenveg027";
                            message = "This error is thrown when a invalid invoice date is applied to a supplier invoice.";
                            break;

                        case 4017:
                            errorLabel = $"itgenveg028";
                            message = "This error is thrown when sending customer invoices with AutoInvoice and electronic address is missing on the customer.";
                            break;

                        case 4018:
                            errorLabel = $"itgenveg029";
                            message = "This error is thrown when you try to create a supplier invoices with a future date without having the \"pay manually\" setting active.";
                            break;

                        case 4019:
                            errorLabel = $"itgenveg030";
                            message = "This error is thrown when you are authenticated with a readonly user and trying to create/edit/delete an entity.";
                            break;

                        case 4020:
                            errorLabel = $"itgenveg031";
                            message = "This error is thrown when you are trying to create a fiscal year which overlaps another one.";
                            break;

                        case 4021:
                            errorLabel = $"itgenveg032";
                            message = "This error is thrown when you are trying to create a fiscal year with a number of months which exceeds the maximum allowed for the specific country.";
                            break;

                        case 4022:
                            errorLabel = $"itgenveg033";
                            message = "\tThis error is thrown when you are trying to create a fiscal year which doesn't end in the last day of a month.";
                            break;

                        case 4100:
                            errorLabel = $"itgenveg034";
                            message = "This error is thrown when a validation from an external service is thrown";
                            break;

                        case 5000:
                            errorLabel = $"itgenveg035";
                            message = "This error is thrown when you encounter a error that we have not handled on our side. This can occur if there is a bug in eAccounting. These errors should be reported to us at eaccountingapi@visma.com.";
                            break;

                        case 5001:
                            errorLabel = $"itgenveg036";
                            message = "This error is thrown when you make a request towards and endpoint with external service dependencies, and that dependency is not answering in time. This can occur if a service is down.";
                            break;

                        case 5002:
                            errorLabel = $"itgenveg037";
                            message = "This error is thrown when you encounter a error that we have not handled on our side. These errors should be reported to us at eaccountingapi@visma.com.";
                            break;

                        case 5003:
                            errorLabel = $"itgenveg038";
                            message = "This error is thrown when an article cannot be changed to non stock article because it has non zero stock balance.";
                            break;

                        case 5004:
                            errorLabel = $"itgenveg039";
                            message = "This error is thrown when a stock article cannot be changed to service type article because it has non zero stock balance.";
                            break;

                        case 6000:
                            errorLabel = $"itgenveg040";
                            message = "This error is thrown when you make a request with $filter parameters and the query is invalid.";
                            break;

                        case 6001:
                            errorLabel = $"itgenveg041";
                            message = "This error is thrown when you make a request with DateTime properties or filtering and the provided format is wrong.";
                            break;

                        // Unknown codes keep the numeric code as their label and have no message;
                        // for example ErrorCode 4500 gives label "4500" and a null message.
                        default:
                            errorLabel = $"{root.ErrorCode.Value}";
                            message = null;
                            break;
                    }
                }

                // The error combines the chosen label (empty text if null), the developer message
                // and error ID from the body, the time it occurred, the provider Name, the
                // qualified object name and the partition code.
                var error = new OData3Error(owner,
                    executionOptions,
                    errorLabel ?? "",
                    root.DeveloperErrorMessage,
                    null,
                    message,
                    root.ErrorId,
                    occurredUtc,
                    Name,
                    objectNameFullQualified,
                    partitionCode);

                // The response body is shortened with CutOutWithEllipsis before it goes to the
                // trace.
                DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Visma eAccounting error to {error.Label}, from {htmlText?.CutOutWithEllipsis()}", "itgenveg049");

                return new ODataErrorProcessingInstructions(error);
            }
            catch (Exception)
            {
                // Ignore.
                DraritixTrace.WriteLine(owner, executionOptions, "Ignore error parsing JSON.", "itgenveg045");
            }
        }

        // Reached both for non-JSON bodies and after a parsing failure; the null return means this
        // provider produced no mapped error.
        DraritixTrace.WriteLine(owner, executionOptions,
            "Could not map text to Visma eAccounting error: " + htmlText?.CutOutWithEllipsis(), "itgenveg050");

        return null;
    }

    /// <summary>
    /// Every object counts as licensed; no check against the object definition or query is made.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject? queryObject)
    {
        return true;
    }


    /// <summary>
    /// The base open step runs first, then the company settings are fetched. A null result is
    /// treated as failed authentication, so a connection that cannot read its settings never
    /// finishes opening.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Visma eAccounting provider.", "itgenveg046");
        
        ParameterList? parameters = null;
        QueryObject? queryObject = null;

        // Starts from the predefined all-disabled cache settings, merged with the execution
        // options for the General cache type, so the settings request is not served from a general
        // cache entry.
        CacheSettings cacheSettings = PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions, CacheType.General);

        // Requests the relative path v2/companysettings with retryOnUnauthorized set and no
        // enclosure. No parameters or query object are passed, and the execution statistics are
        // discarded.
        var settings = GetAndDeserializeJson<CompanySettings.CompanySettings>(owner, executionOptions, sqlExecutionStep,
            $"v2/companysettings",
            null,
            queryObject,
            null,
            cacheSettings,
            retryOnUnauthorized: true,
            useEnclosure: false, 
            parameters, 
            out ExecutionStatistics _,
            "CompanySettings");

        // A null result raises the authentication exception itgenveg002 instead of leaving the
        // connection open without user information.
        if (settings is not null)
        {
            this.Settings = settings;

            DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}', email {Settings.Email}.", "itgenveg047");
            // The user language is fixed to English and is not taken from the company settings.
            this.UserLanguageCode = "en";
            // Company and contact fields are copied from the settings. BIC, VAT number and state
            // stay null because the settings object is not used for them, and the company phone
            // and website also fill the user's phone and website.
            this.SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, Settings.Name, GetUserLogOnCode(owner, executionOptions), UserLanguageCode)
                                              {
                                                EmailAddress = Settings.Email,
                                                CompanyId = Settings.CorporateIdentityNumber,
                                                CompanyName = Settings.Name,
                                                CompanyPhone = Settings.Phone,
                                                CompanyIban = Settings.Iban,
                                                CompanyBic = null, // No introspection.
                                                CompanyVatNumber = null, // No introspection.
                                                CompanyState = null, // No country specific information.
                                                CompanyCountry = Settings.CountryCode,
                                                CompanyPostalCode = Settings.PostalCode,
                                                CompanyWebSite = Settings.Website,
                                                MobileNumber = Settings.MobilePhone,
                                                PhoneNumber = Settings.Phone,
                                                WebSite = Settings.Website,
                                            });
            // The company ID is required because it is the second part of the data container ID;
            // without it opening fails with itgenveg003.
            if (string.IsNullOrEmpty(this.UserInformation?.CompanyId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenveg003",
                    "Can not determine data container ID due to missing company ID.");
            }

            // The ID is the trimmed API base URL plus "/" plus the company ID. For example,
            // production and company ID ABC123 give an ID ending in "vismaonline.com/ABC123",
            // while the sandbox host gives a different ID for the same company.
            this.SetDataContainerId(owner, executionOptions, () =>
                                                                 $"{this.GetApiBaseUrlTrimSlash(owner, executionOptions)}/{this.UserInformation.CompanyId}");
            DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{this.DataContainerId}'.", "itgenveg048");
        }
        else
        {
            throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenveg002", parameters);
        }
    }

    /// <summary>
    /// Before the connection is open every action goes to the base implementation. Afterwards only
    /// GetCurrentUserThumbnail is answered here, and all other actions are still delegated.
    /// </summary>
    public override (ActionResultStatus, ResultSet?) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? action, ParameterList? parameters, string? callSafeNameOverrule = null)
    {
        ActionResultStatus status;
        ResultSet? resultSet;

        if (!this.IsOpened)
        {
            (status, resultSet) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
        }
        else
        {
            if ("GetCurrentUserThumbnail" == action)
            {
                // Three columns at positions 0, 1 and 2, assigned through n++: MIME type, raw
                // bytes and picture URL.
                var columns = new DatabaseColumnDefinitionCollection(3);
                int n = 0;
                columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, n++, "mimeType", "string", "varchar2"));
                columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, n++, "bytes", "byte[]", "blob"));
                columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, n++, "pictureUrl", "string", "varchar2"));

                var rows = new List<ISparseArray>(1);
                ISparseArray row = new SparseArray(owner, executionOptions, 2);
                // The MIME type is fixed to image/png no matter what the picture URL points to.
                row.Add("image/png"); // https://www.iana.org/assignments/media-types/image/png
                // No image bytes are loaded; consumers get only the URL from UserInformation,
                // which may be null.
                row.Add(null);
                row.Add(UserInformation?.PictureUrl);
                rows.Add(row);
                resultSet = new ResultSet(owner, executionOptions, Manager, columns, rows);
                status = ActionResultStatus.Succeeded;
            }
            else
            {
                (status, resultSet) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
            }
        }

        return (status, resultSet);
    }

    /// <summary>
    /// The supplied parameters must match the table function's defined parameters in number,
    /// otherwise a ValidationException is thrown. Filters are then collected for client-side
    /// handling, and {name} placeholders in the base service URL are replaced by parameter values,
    /// giving exactly one service URL.
    /// </summary>
    protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject? queryObject, ParameterList? parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>>? clientSideFilters,
        out string[] serviceUrls)
    {
        string result = baseServiceUrl;

        // Null parameter lists count as zero on both sides. For example, a table function defining
        // one parameter called with none gives 1 versus 0 and throws itgenveg001.
        int suppliedParameterCount = parameters?.Count ?? 0;
        int definedParameterCount = objectDefinition.TableFunctionParameters?.Count ?? 0;
        if (definedParameterCount != suppliedParameterCount)
        {
            // The hint listing the expected parameters is added only when the table function
            // defines at least one; otherwise it is null.
            string? textSupply =
                definedParameterCount == 0
                    ? null
                    : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1").FormatSafe(objectDefinition.TableFunctionParameters.ToString(", "));

            string message = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_veg001_user_message_par3").FormatSafe(objectDefinition.TableName, definedParameterCount, suppliedParameterCount);

            throw new ValidationException(owner,
                executionOptions,
                "itgenveg001", message, textSupply);
        }

        // Filters are passed to GetServerSideFiltersRecursive only when every filter is
        // AND-combined. With OR filters the dictionary is created with capacity FilterCount but
        // stays empty, and without filters it is null.
        if (queryObject is not null && queryObject.HasAnyFilter)
        {
            clientSideFilters = new Dictionary<string,List<SimpleFilter>>(queryObject.FilterCount);

            if (queryObject.AreAllFiltersAnd)
            {
                foreach (var filterGroup in queryObject.FilterGroups)
                {
                    this.GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
                }
            }
        }
        else
        {
            clientSideFilters = null;
        }

        // Each parameter replaces its "{Name}" placeholder. For example, parameter Id with value
        // 42 turns ".../{Id}" into ".../42"; a null value makes string.Replace remove the
        // placeholder, and parameters without a placeholder are ignored.
        if (parameters is not null)
        {
            foreach (Parameter parameter in parameters)
            {
                string parameterPlaceholder = $"{{{parameter.Name}}}";

                if (result.Contains(parameterPlaceholder))
                {
                    result = result.Replace(parameterPlaceholder, parameter.Value?.ToString());
                }
            }
        }

        // Always a single URL; parameters never fan out into several requests.
        serviceUrls = new[] { result };
    }

    /// <summary>
    /// Partitions are not supported at all, which matches IsPartitionSpecific returning false and
    /// GetPartitionsUncached returning an empty partition description.
    /// </summary>
    public override bool SupportsPartitions
    {
        get { return false; }
    }

    public override bool SupportsNoSelectedPartitions
    {
        get { return false; }
    }

    public override bool SupportsMultipleSelectedPartitions
    {
        get { return false; }
    }

    /// <summary>
    /// The data model is treated as static; it comes from the fixed Swagger source and the fixed
    /// rules in GetTableName.
    /// </summary>
    public override bool IsDataModelStatic
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Always reports success, with a PartitionInfo built only from the owner, options, Manager and
    /// this provider, so no partition list is requested from the API.
    /// </summary>
    protected override (ActionResultStatus, PartitionInfo?) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
        return (ActionResultStatus.Succeeded,
                new PartitionInfo(owner,
                                  executionOptions,
                                  Manager,
                                  this)
               );
    }

    #endregion

    /// <summary>
    /// Supported EDM version; none.
    /// </summary>
    public override int? SupportedEdmVersion => null;

      /// <summary>
      /// Overrides for problematic OData names.
      /// </summary>
      private static readonly Dictionary<string, string> tableNameOverrides =
            new Dictionary<string, string>()
            {
                { "AccountsByStandardaccounts", "StandardAccounts" },
                // https://eaccountingapi.vismaonline.com/v2/api/allocationperiods/00000000-0000-0000-0000-000000000001
                { "AllocationPeriodsByAllocationPeriodId", "AllocationPeriodById" },
            };
      /// <summary>
      /// Determines whether an operation from a swagger specification is partition specific.
      /// </summary>
      /// <param name="operation">Operation to be examined which is represented as a OData object.</param>
      /// <returns>true if the operation is partitioned, false otherwise.</returns>
      protected override bool IsPartitionSpecific(OpenApiOperationDescription operation)
      {
          // No Swagger operation is partition specific, in line with SupportsPartitions being
          // false.
          return false;
      }

    /// <summary>
    /// Try to short the name of a class e.g. using abbreviations.
    /// </summary>
    /// <param name="owner">Global State.</param>
    /// <param name="executionOptions">What execution options have been specified.</param>
    /// <param name="entity">Entity to describe the service.</param>
    /// <param name="defaultSchemaName">Schema name when not part of entity.</param>
    protected override (string schemaName, string tableName, bool includeSchemaInObjectName, string cleanOperationGroupName) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerOperationGroup entity, string? contentType, string defaultSchemaName, string path)
    {
        // The raw name comes from the group's select operation and path, and is then stripped of
        // its prefix and checked against tableNameOverrides.
        var result = GetOperationGroupName(owner, executionOptions, entity.SelectOperation, path);

        if (!string.IsNullOrEmpty(result))
        {
            // "getV2By" is tested before "getV2" because the shorter text is a prefix of the
            // longer one. Otherwise "getV2ByX" would keep a leading "By".
            if (result.StartsWith("getV2By"))
            {
                result = result.Substring("getV2By".Length);
            }
            else if (result.StartsWith("getV2"))
            {
                // For example "getV2AccountsByStandardaccounts" becomes
                // "AccountsByStandardaccounts".
                result = result.Substring("getV2".Length);
            }
        }

        // The clean operation group name is captured before overrides, so it keeps the stripped
        // name even when the table name is replaced.
        string cleanOperationGroupName = result;

        // Names in tableNameOverrides are swapped for their replacement; for example
        // "AccountsByStandardaccounts" becomes the table name "StandardAccounts".
        if (tableNameOverrides.TryGetValue(result, out string alternative))
        {
            result = alternative;
        }

        // Every table goes into schema "V2", with the schema included in the object name.
        return ("V2", result, true, cleanOperationGroupName);
    }

    /// <summary>
    /// Responses whose rows sit in a "Data" property get the JSON path "Data[*]". The resolved
    /// ActualSchema is checked first and then the schema itself, each on its own properties and on
    /// its array item's properties; anything else falls back to the base path logic.
    /// </summary>
    protected override string? GetBasePath(GlobalState owner, ExecutionOptions executionOptions, OpenApiOperationDescription selectOperation, OpenApiResponse successResponse, JsonSchema responseSchema)
    {

        if (responseSchema is not null)
        {
            // ActualSchema follows a schema reference, so wrapper types defined elsewhere in the
            // specification are also recognized.
            if (responseSchema.ActualSchema is not null)
            {
                IReadOnlyDictionary<string, JsonSchemaProperty> properties
                    = responseSchema.ActualSchema.GetActualPropertiesSafe();
                IReadOnlyDictionary<string, JsonSchemaProperty> itemProperties
                    = responseSchema.ActualSchema.Item?.GetActualPropertiesSafe();

                if (properties?.ContainsKey("Data") ?? false)
                {
                    return "Data[*]";
                }

                // Covers array responses whose items, not the response itself, carry the "Data"
                // property.
                if (itemProperties?.ContainsKey("Data") ?? false)
                {
                    return "Data[*]";
                }
            }

            // Second pass on the unresolved schema, for a non-null responseSchema whose
            // ActualSchema check found nothing.
            IReadOnlyDictionary<string, JsonSchemaProperty> properties1
                = responseSchema.GetActualPropertiesSafe();
            IReadOnlyDictionary<string, JsonSchemaProperty> itemProperties1
                = responseSchema.Item?.GetActualPropertiesSafe();

            if (properties1?.ContainsKey("Data") ?? false)
            {
                return "Data[*]";
            }

            if (itemProperties1?.ContainsKey("Data") ?? false)
            {
                return "Data[*]";
            }
        }

        // Reached when no "Data" property is found or responseSchema is null.
        return base.GetBasePath(owner, executionOptions, selectOperation, successResponse, responseSchema);
    }
}
}

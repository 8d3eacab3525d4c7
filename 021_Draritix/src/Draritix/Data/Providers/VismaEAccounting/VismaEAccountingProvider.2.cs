/*
 * Exposes the Visma eAccounting REST API as queryable tables by extending the Swagger HTTP
 * provider. Each operation in the service's Swagger document becomes a table function in schema
 * "V2", named by GetTableName, and rows are read from "Data[*]" whenever GetBasePath finds that
 * property in the response schema. A boolean attribute, registered in GetProviderAttributes, sets
 * UseTestEnvironment, which CheckUrls uses to pick the sandbox or production API host.
 * GetOAuthAuthenticationEndpoint reads the same attribute key straight from the connection string
 * attributes to pick the identity endpoints. After open, OnAfterOpenInternal loads company
 * settings, stores user information and derives the data container ID from the base URL and
 * company number.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.VismaEAccounting;

/// <summary>
/// Provider for Visma eAccounting as a live structured query language endpoint.
/// </summary>
public class VismaEAccountingProvider : SwaggerHttpProvider
{
  /// <summary>
  /// Returned by both MainCatalog and Name, so changing this value renames the provider as well as
  /// its catalog.
  /// </summary>
  private const string MAIN_CATALOG = "VismaEAccounting";

  /// <summary>
  /// Renames tables after GetTableName strips the "getV2"/"getV2By" prefix; keys use the default
  /// ordinal, case-sensitive string comparison. For example, "getV2AccountsByStandardaccounts" is
  /// stripped to "AccountsByStandardaccounts" and then mapped to "StandardAccounts". Names without
  /// an entry keep their stripped form.
  /// </summary>
  private static readonly Dictionary<string, string> MAPPINGS =
    new()
    {
      { "AccountsByStandardaccounts", "StandardAccounts" },
      { "AllocationPeriodsByAllocationPeriodId", "AllocationPeriodById" }
    };

  /// <summary>
  /// Shared key for the provider attribute and for the connection attribute lookup in
  /// GetOverrideUseTestEnvironment, so both paths read the same setting name.
  /// </summary>
  private const string CONTEXTUAL_INFORMATION_USE_TEST_ENVIRONMENT = "use-test-environment";

  #region Hard coded metadata registration

  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2019, 1, 16);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2019, 1, 16);
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

  #endregion

  /// <summary>
  /// Retrieves the main catalog of this provider.
  /// </summary>
  protected override string MainCatalog
    => MAIN_CATALOG;

  /// <summary>
  /// See <see cref="IDataProvider.GetPartitionsUncached"/>.
  /// </summary>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
    => (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null));

  /// <summary>
  /// Retrieves the globally unique identifier of the discovery group to which this provider belongs.
  /// </summary>
  public override Guid DiscoveryGroupId
    => SerializableDatabaseGroup.GroupVismaDefaultId;

  /// <summary>
  /// Retrieves the display name of the discovery group to which this provider belongs.
  /// </summary>
  public override string DiscoveryGroupName
    => "Visma";

  /// <summary>
  /// Retrieves the sorting order of the discovery group to which this provider belongs.
  /// </summary>
  public override int DiscoveryGroupSortingOrder
    => 2000;

  /// <summary>
  /// Retrieves the name of the icon resource - 16 by 16 pixels - in the discovery group to which this provider belongs.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16
    => "visma_16.png";

  /// <summary>
  /// Retrieves the name of the icon resource - 32 by 32 pixels - in the discovery group to which this provider belongs.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32
    => "visma_32.png";

  /// <summary>
  /// See <see cref="IDataProvider.DiscoveryDatabaseSortingOrder"/>
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder
    => 1101;

  #region Slotbased rate limiting

  /// <inheritdoc />
  public override long
    DefaultSlotbasedRateLimitLengthMs
    => 61000L;

  /// <inheritdoc />
  public override long
    DefaultSlotbasedRateLimitLengthSpecificationMs
    => 60000L;

  /// <inheritdoc />
  public override int?
    DefaultSlotbasedRateLimitSlots
    => 600;

  #endregion Slotbased rate limiting

  /// <inheritdoc cref="IDataProvider.GetSwaggerSpecificationUrls"/>
  protected override SwaggerSources GetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes, bool includePostLogOnInformation)
    => new(
      [new SwaggerSource(null, "https://eaccountingapi.vismaonline.com/swagger/docs/v2", null, null)]);

  /// <summary>
  /// Joined in this order with single spaces into the OAuth Scope value by
  /// GetOAuthAuthenticationEndpoint; adding or removing an entry changes the scopes requested at
  /// authorization.
  /// </summary>
  private readonly string[] _oathAuthScopes = [
    "ea:api",
    "offline_access",

    "ea:sales",
    "ea:accounting",
    "ea:purchase"];

  /// <summary>
  /// Adds no state of its own: UseTestEnvironment starts false and CompanySettings stays null until
  /// OnAfterOpenInternal succeeds.
  /// </summary>
  public VismaEAccountingProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
    // No operation.
  }

  #region Properties

  /// <inheritdoc />
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Starts from the inherited attributes so base settings stay available, then appends the test
    // environment switch.
    var result
      = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The getter and setter delegates are bound to UseTestEnvironment on this instance, so setting
    // the attribute changes the host CheckUrls picks later. The first delegate returns false for
    // every input, and the default value passed is false.
    result.Add(
      owner,
      executionOptions,
      new ProviderAttribute<bool>(
        owner, executionOptions,
        sqlExecutionStep,
        typeof(VismaEAccountingProvider),
        CONTEXTUAL_INFORMATION_USE_TEST_ENVIRONMENT,
        "{res:fenladex_use_test_environment}",
        "{res:fenladex_pae_use_test_environment}",
        null,
        // Allow usage of test accounts.
        (i, j, _sqlExecutionStep) => false,
        (i, j, _sqlExecutionStep) => UseTestEnvironment,
        (i, j, _sqlExecutionStep, k) => UseTestEnvironment = k,
        false,
        true)
    );

    return result;
  }

  /// <summary>
  /// Instance state written only through the attribute setter above and read by CheckUrls; OAuth
  /// endpoint selection reads the connection attribute instead of this property.
  /// </summary>
  private bool UseTestEnvironment { get; set; }

  /// <inheritdoc cref="IDataProvider.CheckUrls"/>
  /// <remarks>
  /// See also: https://developer.vismaonline.com/v2.0/docs/getting-started#test-environment
  /// </remarks>
  protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Runs before the base URL checks so the chosen host is in place when base.CheckUrls executes.
    DraritixTrace.WriteLine(owner, executionOptions, $"Configure URLs of Visma eAccounting provider.");

    string url;

    // The default false selects the production API host; only an explicit true switches to the
    // sandbox host.
    if (UseTestEnvironment)
    {
      url = "https://eaccountingapi-sandbox.test.vismaonline.com/";
    }
    else
    {
      url = "https://eaccountingapi.vismaonline.com/";
    }

    // Must come before the base call below, so that the base checks run against the host chosen
    // here rather than against any earlier value.
    SetApiBaseUrl(owner, executionOptions, url);
   
    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <inheritdoc />
  public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database,
    DataContainer dataContainer)
  {
    // Returns true for every database and data container, consistent with UserLogonCodeMode and
    // PasswordMode being NotAvailable: sign-in happens only through OAuth.
    return true;
  }

  /// <inheritdoc />
  public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string apiUrl,
    ConnectionStringAttributes connectionAttributes)
  {
    // Client ID and secret from https://developer.vismaonline.com//docs/authorization-application 
    bool? useTestEnvironment
      = GetOverrideUseTestEnvironment(owner, executionOptions, connectionAttributes);

    // Collapses the three-state result: a missing attribute (null) and false both mean production,
    // and only true selects the sandbox identity endpoints.
    bool test = useTestEnvironment == true;

    OAuthAuthEndpoint result
      = new OAuthAuthEndpoint();

    result.ClientId = "YOUR_CLIENT_ID";
    result.ClientSecret = "YOUR_CLIENT_SECRET";
    result.RedirectUrl = "https://clientredirect.example";

    // The response type is decided by whether a client secret is set on the result, which was
    // assigned just above: no secret gives the implicit grant flow, a secret gives the
    // authorization code flow.
    result.SetResponseType
    (
      owner,
      executionOptions,
      (!result.IsClientSecretSet)
        ? OAuthTokenResponseType.ImplicitGrantFlow
        : OAuthTokenResponseType.AuthorizationCodeGrantFlow
    );

    string tokenUrl;
    string authenticationUrl;

    // Token and authorize URLs switch together, so the token is always requested from the same
    // identity host that handled authorization.
    if (test)
    {
      tokenUrl = "https://identity-sandbox.test.vismaonline.com/connect/token";
      authenticationUrl = "https://identity-sandbox.test.vismaonline.com/connect/authorize";
    }
    else
    {
      tokenUrl = "https://identity.vismaonline.com/connect/token";
      authenticationUrl = "https://identity.vismaonline.com/connect/authorize";
    }

    result.TokenUrl = tokenUrl;
    // Unlike TokenUrl, the authentication URL goes through a setter that also receives owner and
    // execution options.
    result.SetAuthenticationUrl(owner, executionOptions, authenticationUrl);

    // The null-conditional guard makes a null or empty scope array leave Scope unset; with the
    // five entries above the value is "ea:api offline_access ea:sales ea:accounting ea:purchase".
    if (_oathAuthScopes?.Any() == true)
    {
      result.Scope = StringifyFormat.JoinNull(" ", _oathAuthScopes);
    }

    // No time-based one-time password secret is supplied for this provider.
    result.TotpSecret = null;

    return result;
  }

  /// <summary>
  /// Looks for the test environment key in the connection string attributes and returns the first
  /// value found, or null when the key is absent. The caller treats null like false. Keys are tried
  /// in array order, so further keys could be added to the array, with earlier ones taking
  /// precedence.
  /// </summary>
  private bool? GetOverrideUseTestEnvironment(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ConnectionStringAttributes connectionAttributes)
  {
    foreach (var key in new[] {
               CONTEXTUAL_INFORMATION_USE_TEST_ENVIRONMENT
             })
    {
      // Returns immediately on the first key that yields a boolean, skipping the remaining keys
      // and the not-found trace.
      if (connectionAttributes.TryGetValue(owner, executionOptions, key, out bool useTestEnvironment))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Found use test environment attribute '{key}' with value '{useTestEnvironment}' for Visma eAccounting with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.");
        return useTestEnvironment;
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"Found NO override use test environment attribute for Visma eAccounting with Oauth from the following attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.");

    // Null means no override, as opposed to an explicit false; GetOAuthAuthenticationEndpoint maps
    // both to production.
    return null;
  }

  /// <summary>
  /// Holds the settings from the last successful OnAfterOpenInternal and stays null before that.
  /// The type is written in full because the property has the same name as its type.
  /// </summary>
  private Draritix.Data.Providers.VismaEAccounting.CompanySettings.CompanySettings CompanySettings { get; set; }

  /// <summary>
  /// See <see cref="IDataProvider.Name"/>.
  /// </summary>
  public override string Name
    => MAIN_CATALOG;

  /// <summary>
  /// See <see cref="IDataProvider.DisplayName"/>.
  /// </summary>
  public override string DisplayName
    => "Visma eAccounting";

  /// <summary>
  /// See <see cref="IDataProvider.ShortName"/>.
  /// </summary>
  public override string ShortName
    => "eaccounting";

  /// <summary>
  /// See <see cref="IDataProvider.ShortNameResource"/>.
  /// </summary>
  public override string ShortNameResource
    => "vea";

  /// <summary>
  /// See <see cref="IDataProvider.Abbreviation"/>.
  /// </summary>
  public override string Abbreviation
    => "vea";

  /// <summary>
  /// See <see cref="IDataProvider.Description"/>.
  /// </summary>
  public override string Description
    => "{res:fenladex_visma_eaccounting2_provider_description}";

  /// <summary>
  /// See <see cref="IDataProvider.Documentation"/>.
  /// </summary>
  public override string Documentation
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformTechnicalDocumentationURL"/>.
  /// </summary>
  public override string PlatformTechnicalDocumentationURL
    => "https://developer.vismaonline.com/v2.0/reference";

  /// <summary>
  /// See <see cref="IDataProvider.PlatformTechnicalSupportEmailAddress"/>.
  /// </summary>
  public override string PlatformTechnicalSupportEmailAddress
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformTechnicalSupportUrl"/>.
  /// </summary>
  public override string PlatformTechnicalSupportUrl
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformTechnicalSupportPhoneNumber"/>.
  /// </summary>
  public override string PlatformTechnicalSupportPhoneNumber
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformTechnicalSupportDiscordCommunity"/>.
  /// </summary>
  public override string PlatformTechnicalSupportDiscordCommunity
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformFunctionalDocumentationURL"/>.
  /// </summary>
  public override string PlatformFunctionalDocumentationURL
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformFunctionalSupportEmailAddress"/>.
  /// </summary>
  public override string PlatformFunctionalSupportEmailAddress
    => null;

  /// <summary>
  /// Retrieves the URL to the functional support location.
  /// </summary>
  public override string PlatformFunctionalSupportUrl
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformFunctionalSupportPhoneNumber"/>.
  /// </summary>
  public override string PlatformFunctionalSupportPhoneNumber
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformFunctionalSupportDiscordCommunity"/>.
  /// </summary>
  public override string PlatformFunctionalSupportDiscordCommunity
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PlatformMarketplaceUrl"/>.
  /// </summary>
  public override string PlatformMarketplaceUrl
    => "https://visma-partner.nl/?_mijn_visma_product=visma-eaccounting";

  /// <summary>
  /// See <see cref="IDataProvider.DocumentationURL"/>.
  /// </summary>
  public override string DocumentationURL
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.DefaultUserLogonCode"/>.
  /// </summary>
  public override string DefaultUserLogonCode
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.DefaultPassword"/>.
  /// </summary>
  public override string DefaultPassword
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.UserLogonCodeMode"/>.
  /// </summary>
  public override Editability UserLogonCodeMode
    => Editability.NotAvailable;

  /// <summary>
  /// See <see cref="IDataProvider.PasswordMode"/>.
  /// </summary>
  public override Editability PasswordMode
    => Editability.NotAvailable;

  /// <summary>
  /// See <see cref="IDataProvider.DefaultConnectionId"/>.
  /// </summary>
  public override Guid DefaultConnectionId
    => new("32551F7F-0F06-41DD-A372-4D7506D8E25D");

  /// <summary>
  /// See <see cref="IDataProvider.UserLogOnCodeLabel"/>.
  /// </summary>
  public override string UserLogOnCodeLabel
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PasswordLabel"/>.
  /// </summary>
  public override string PasswordLabel
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.PasswordHint"/>.
  /// </summary>
  public override string PasswordHint
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.IconResourceName16"/>.
  /// </summary>
  public override string IconResourceName16
    => "visma_e_accounting_16.png";

  /// <summary>
  /// See <see cref="IDataProvider.IconResourceName32"/>.
  /// </summary>
  public override string IconResourceName32
    => "visma_e_accounting_32.png";

  /// <summary>
  /// See <see cref="IDataProvider.UserLogonCodeHint"/>.
  /// </summary>
  public override string UserLogonCodeHint
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.DownloadImplementationURL"/>.
  /// </summary>
  public override string DownloadImplementationURL
    => null;

  /// <summary>
  /// See <see cref="IDataProvider.IsProductionUseAllowed"/>.
  /// </summary>
  public override bool
    IsProductionUseAllowed
    => true;

  /// <summary>
  /// See <see cref="IDataProvider.IsPublicDataSource"/>.
  /// </summary>
  public override bool
    IsPublicDataSource
    => false;

  /// <summary>
  /// See <see cref="IDataProvider.AssessedDiscretionTypes"/>.
  /// </summary>
  public override IReadOnlyDictionary<string, DiscretionType>
    AssessedDiscretionTypes
    => new Dictionary<string, DiscretionType>
    {
      // None.
    };

  /// <inheritdoc />
  public override bool
    IsCommunityEdition
    => false;

  /// <inheritdoc />
  public override bool
    IsInfluencerMaximumNumberOfJoins
    => true;

  #endregion

  /// <inheritdoc />
  protected override bool IsPartitionSpecific(OpenApiOperationDescription operation)
  {
    // Every operation is treated as having no partition parameter, matching SupportsPartitions
    // being false and GetPartitionsUncached reporting success without a partition list.
    return false; // Default assumes no partition parameters.
  }

  /// <inheritdoc />
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string htmlText,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    HttpWebResponsePayload httpWebResponse,
    ParameterList parameters,
    string url,
    DateTime occurredUtc)
  {
    // Only bodies that look like JSON are parsed; anything else skips straight to the trace at the
    // end and returns null, meaning no mapped error.
    if (htmlText.IsTextPossiblyJson())
    {
      // Resolved before parsing so the error can name the queried object; it is null when no
      // object definition was passed.
      var fullObjectName
        = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Any exception from deserializing or mapping is absorbed by the outer catch, and control
      // falls through to the null return.
      try
      {
        Errors.RootObject errorJson;

        try
        {
          errorJson
            = Newtonsoft.Json.JsonConvert.DeserializeObject<Errors.RootObject>(htmlText, BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception e)
        {
          // Attaches the response body, cut to 4096 characters, to the exception data before
          // rethrowing with the original stack; the outer catch below then absorbs the exception.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-vismae-error-json", htmlText?.CutOutWithEllipsis(4096));
          throw;
        }

        string label;
        string description;

        // Covers a JSON body that deserializes to null, such as the literal null, as well as an
        // error object without ErrorCode; both get the generic label itgenveg004.
        if (errorJson?.ErrorCode == null)
        {
          label = "itgenveg004";
          description = "Visma eAccounting provides no guidance on this error.";
        }
        else
        {
          // Maps each numeric ErrorCode to a fixed label and an explanatory description; for
          // example, code 4005 gives label itgenveg016 with the unauthorized-request text.
          switch (errorJson.ErrorCode.Value)
          {
            case 2000:
              label = "itgenveg005";
              description = "This error is thrown when any data model validations are broken in the request. See the rules for each POST method on each property.";
              break;

            case 3000:
              label = "itgenveg006";
              description = "This error is thrown when you refer to a specific object that does not exist, eg. customers, suppliers or articles in a request.";
              break;

            case 3001:
              label = "itgenveg007";
              description = "This error is thrown when you refer to a specific fiscalyear that does not exist.";
              break;

            case 3002:
              label = "itgenveg008";
              description = "This error is thrown when you refer to a specific account that does not exist.";
              break;

            case 3003:
              label = "itgenveg009";
              description = "This error is thrown when you have insufficient permissions to bookeep an invoice when using supplier invoice approval flow.";
              break;

            case 4000:
              label = "itgenveg010";
              description = "This error is thrown when you try to create a object that cannot exist as a duplicate.";
              break;

            case 4001:
              label = "itgenveg011";
              description = "This error is thrown when you try to delete a object that cannot be deleted. For example, when a object has dependencies, it cannot be deleted.";
              break;

            case 4002:
              label = "itgenveg012";
              description = "This error is thrown when you try to create or update a object that contains one or more " +
                            "invalid properties that prevents it from being created or updated.";
              break;

            case 4003:
              label = "itgenveg014";
              description = "This error is thrown when you try to make requests towards a company that " +
                            "hasn't completed the startup guide in Visma eAccounting.";
              break;

            case 4004:
              label = "itgenveg015";
              description = "This error is thrown when you try to make requests towards an inactive company.";
              break;

            case 4005:
              label = "itgenveg016";
              description = "This error is thrown when you try to make unauthorized requests towards the API.";
              break;

            case 4006:
              label = "itgenveg017";
              description = "This error is thrown when you try to make requests towards an " +
                            "endpoint which require scopes that you are not authorized with.";
              break;

            case 4007:
              label = "itgenveg018";
              description = "This error is thrown when you try to make requests with an authorized " +
                            "user that does not have sufficient permissions for that specific endpoint.";
              break;

            case 4008:
              label = "itgenveg019";
              description = "This error is thrown when you try to make a request towards an endpoint " +
                            "with ControlDigit validation and the value is invalid.";
              break;

            case 4009:
              label = "itgenveg020";
              description = "This error is thrown when you try to make requests towards and endpoint that " +
                            "is not included in the authorized company's product variant.";
              break;

            case 4010:
              label = "itgenveg021";
              description = "\tThis error is thrown when you try to " + "more requests than allowed.";
              break;

            case 4011:
              label = "itgenveg022";
              description = "This error is thrown when the authenticated user does not have access to " +
                            "eAccounting for this company. Give the user access to eAccounting or " +
                            "reauthenticate with a user that have access to eAccounting to solve the issue";
              break;

            case 4012:
              label = "itgenveg023";
              description = "This error is thrown when the authenticated user does not have accepted the licence agreement for " +
                            "eAccounting for this company. The licence agreement can be accepted by logging in to eAccounting with the same user and company.";
              break;

            case 4013:
              label = "itgenveg024";
              description = "This error is thrown when the process of bookkeeping the invoice is interrupted by validations like locked fiscal year or accounting period.";
              break;

            case 4014:
              label = "itgenveg025";
              description = "This error is thrown when Norwegian companies lack YourReference when " +
                            "sending customer invoices with AutoInvoice.";
              break;

            case 4015:
              label = "itgenveg026";
              description = "This error is thrown when sending customer invoices with AutoInvoice and the " +
                            "customer requires a reference code, which is missing.";
              break;

            case 4016:
              label = "itgenveg027";
              description = "This error is thrown when a invalid invoice date is applied to a supplier invoice.";
              break;

            case 4017:
              label = "itgenveg028";
              description = "This error is thrown when sending customer invoices with AutoInvoice and " +
                            "electronic address is missing on the customer.";
              break;

            case 4018:
              label = "itgenveg029";
              description = "This error is thrown when you try to create a supplier invoices with a " +
                            "future date without having the \"pay manually\" setting active.";
              break;

            case 4019:
              label = "itgenveg030";
              description = "This error is thrown when you are authenticated with a readonly user and trying to create/edit/delete an entity.";
              break;

            case 4020:
              label = "itgenveg031";
              description = "This error is thrown when you are trying to create a fiscal year which overlaps another one.";
              break;

            case 4021:
              label = "itgenveg032";
              description = "This error is thrown when you are trying to create a fiscal year with a number " +
                            "of months which exceeds the maximum allowed for the specific country.";
              break;

            case 4022:
              label = "itgenveg033";
              description = "\tThis error is thrown when you are trying to create " +
                            "a fiscal year which doesn't end in the last day of a month.";
              break;

            case 4100:
              label = "itgenveg034";
              description = "This error is thrown when a validation from an external service is thrown";
              break;

            case 5000:
              label = "itgenveg035";
              description = "This error is thrown when you encounter a error that we have not handled on our side. " +
                            "This can occur if there is a bug in eAccounting. " +
                            "These errors should be reported to us at eaccountingapi@visma.com.";
              break;

            case 5001:
              label = "itgenveg036";
              description = "This error is thrown when you make a request towards and endpoint with external service " +
                            "dependencies, and that dependency is not answering in time. This can occur if a service " +
                            "is down.";
              break;

            case 5002:
              label = "itgenveg037";
              description = "This error is thrown when you encounter a error that we have not handled on our side. These " +
                            "errors should be reported to us at eaccountingapi@visma.com.";
              break;

            case 5003:
              label = "itgenveg038";
              description = "This error is thrown when an article cannot be changed to non stock article because it " +
                            "has non zero stock balance.";
              break;

            case 5004:
              label = "itgenveg039";
              description = "This error is thrown when a stock article cannot be changed to service type article " +
                            "because it has non zero stock balance.";
              break;

            case 6000:
              label = "itgenveg040";
              description = "This error is thrown when you make a request with $filter parameters and the query is " +
                            "invalid.";
              break;

            case 6001:
              label = "itgenveg041";
              description = "This error is thrown when you make a request with DateTime properties or filtering and " +
                            "the provided format is wrong.";
              break;

            // Codes without a case keep their number as the label and get no description, so code
            // 4999 would produce label "4999".
            default:
              label = $"{errorJson.ErrorCode.Value}";
              description = null;
              break;
          }
        }

        // The developer message becomes the error message and ErrorId is kept as the error
        // identifier, together with the time it occurred, the provider name, the object name and
        // the partition code, so the caller receives one structured error.
        var error
          = new OData3Error(
            owner,
            executionOptions,
            label ?? "",
            errorJson?.DeveloperErrorMessage,
            null,
            description,
            errorJson?.ErrorId,
            occurredUtc,
            Name,
            fullObjectName,
            partitionCode);

        // Body is cut to 512 characters to keep the trace bounded.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Mapped Visma eAccounting error to {error.Label}, from {htmlText?.CutOutWithEllipsis(512)}");

        // Returned only when both parsing and mapping succeeded.
        return new ODataErrorProcessingInstructions(error);
      }
      catch (Exception)
      {
        // Swallows the exception, including the one rethrown above, so malformed JSON is reported
        // as unmapped rather than raised.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Ignore error parsing JSON.");
        // Funny, JSON not valid.
      }
    }

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Could not map text to Visma eAccounting error: {htmlText?.CutOutWithEllipsis(512)}");

    // Null tells the caller that no provider-specific error could be built from this body.
    return null;
  }

  /// <inheritdoc />
  public override bool IsObjectUseLicensed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition,
    QueryObject queryObject)
    => true;

  /// <inheritdoc cref="IDataProvider.OnAfterOpen"/>
  /// <remarks>
  /// "/v1/userinfo" not supported.
  /// </remarks>
  protected override void OnAfterOpenInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string context)
  {
    // Base open handling runs first; the company settings request below relies on the connection
    // it sets up.
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Retrieve post login info on Visma eAccounting provider.");

    ParameterList parameters = null;
    QueryObject queryObject = null;

    // CompanySettings caching not done as we're getting a new data model change for each connection string.
    var cacheSettings
      = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
        owner, executionOptions, CacheType.Undetermined, IsPublicDataSource);

    // Reads "v2/companysettings" relative to the API base URL and deserializes it into
    // CompanySettings, with every cache disabled as set up just above.
    var companySettings
      = GetAndDeserializeJson<Draritix.Data.Providers.VismaEAccounting.CompanySettings.CompanySettings>(owner,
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

    // A null result is treated as failed authentication and raises itgenveg002 in the else branch,
    // so the open does not complete without company settings.
    if (companySettings != null)
    {
      CompanySettings
        = companySettings;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"User: logon code '{GetUserLogOnCode(owner, executionOptions)}', email {CompanySettings.Email}.");

      // Fixed to "en" before building UserInformation, which reads the language back through
      // GetUserLanguageCode; swapping these steps would store the previous language.
      SetUserLanguageCode(owner, executionOptions, "en");

      SetUserInformation(
        owner,
        executionOptions,
        new UserInformation(
          owner,
          executionOptions,
          CompanySettings.Name,
          GetUserLogOnCode(owner, executionOptions),
          GetUserLanguageCode(owner, executionOptions)
        )
        {
          CompanyEmailAddress   = CompanySettings.Email,
          CompanyAddressLine1   = CompanySettings.Address1,
          CompanyAddressLine2   = CompanySettings.Address2,
          CompanyAddressLine3   = null,
          CompanyBic            = null,
          CompanyCity           = CompanySettings.City,
          CompanyCoCNumber      = CompanySettings.CorporateIdentityNumber,
          CompanyCountry        = CompanySettings.CountryCode,
          CompanyCurrencyCode   = CompanySettings.CurrencyCode,
          CompanyGlnNumber      = CompanySettings.Gln,
          CompanyIban           = CompanySettings.Iban,
          CompanyId             = CompanySettings.CorporateIdentityNumber,
          CompanyName           = CompanySettings.Name,
          CompanyPhone          = CompanySettings.Phone,
          CompanyPostalCode     = CompanySettings.PostalCode,
          CompanyState          = null,
          CompanyVatNumber      = null,
          CompanyWebSite        = CompanySettings.Website
        }
      );

      var userInformation
        = GetUserInformation(owner, executionOptions);

      // Reads back the stored information; a missing or empty company number stops the open with
      // itgenveg003 before any data container ID is set.
      if (String.IsNullOrEmpty(userInformation?.CompanyId))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenveg003", $"Can not determine data container ID due to missing company ID.");
      }

      // The ID is supplied as a delegate, so the base URL is read when the ID is evaluated. A base
      // URL ending in a slash is trimmed first; for a host followed by a slash and company number
      // 12345, the result is the host, a single slash and 12345.
      SetDataContainerId(
        owner,
        executionOptions,
        () =>  GetApiBaseUrlTrimSlash(
                 owner,
                 executionOptions) + "/" + userInformation.CompanyId);

      // Evaluates DataContainerId right away, which runs the delegate above once.
      DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.");
    }
    else
    {
      throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenveg002");
    }
  }

  /// <inheritdoc />
  protected override void GetServerSideFilters(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string dataObject,
    string requestedObject,
    OData.ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList parameters,
    string baseServiceUrl,
    out Dictionary<string, List<SimpleFilter>> clientSideFilters,
    out string[] serviceUrls)
  {
    // Starts from the operation's URL template; placeholders are filled in from the parameters
    // further down.
    string resultUrl
      = baseServiceUrl;

    // A null parameter list counts as zero, so it matches a function that declares no parameters.
    int parameterCount
      = parameters?.Count
        ?? 0;

    int expectedParameterCount
      = objectDefinition.TableFunctionParameters?.Count
        ?? 0;

    // The count must match exactly, so optional parameters are not accepted. For example, a
    // function declaring one parameter that is called with none raises itgenveg001, with the table
    // name, 1 and 0 formatted into the message.
    if (expectedParameterCount != parameterCount)
    {
      // The second message, listing the expected parameter names, is built only when the function
      // declares any.
      var expectedParameters
        = expectedParameterCount != 0
          ? objectDefinition.TableFunctionParameters
          : null;

      throw
        new ValidationException(
          owner,
          executionOptions,
          "itgenveg001",
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_veg001_user_message_par3"),
            objectDefinition.TableName,
            expectedParameterCount,
            parameterCount),
          // 'Object ""{0}"" requires {1} parameter(s) but {2} is/are supplied. You can pass parameters as aliases, e.g. 'select * from ""{0}""(par_business_unit => 1)''.'
          expectedParameters != null
            ? StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1"),
                expectedParameters.ToString(", ", null, "(no name)", "(no parameters)", false))
            : null
        );
    }

    // Filters are collected only when the query has filters and filter groups; otherwise the out
    // value is null.
    if (queryObject != null
        && queryObject.HasAnyFilter
        && queryObject.FilterGroups != null)
    {
      var filterGroups = queryObject.FilterGroups;

      // The dictionary is sized for the query's filter count, and all groups below add to this one
      // dictionary.
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      // Avoid popular filters with "OR" are not correctly processed in the backend server.
      if (queryObject.AreAllFiltersAnd)
      {
        // When any filter is combined with OR, no group is processed and the dictionary stays
        // empty rather than null.
        foreach (var filterGroup in filterGroups)
        {
          // Each top-level group is handled by the recursive helper, which receives the shared
          // dictionary and the field definitions for the data object.
          GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
        }
      }
    }
    else
    {
      clientSideFilters = null;
    }

    if (parameters != null)
    {
      foreach (var parameter in parameters)
      {
        // Placeholders use the parameter name in braces. For example, parameter accountNumber with
        // value 1930 turns "v2/accounts/{accountNumber}" into "v2/accounts/1930".
        string placeholderName
          = "{" + parameter.Name + "}";

        if (resultUrl.Contains(placeholderName))
        {
          // The value is inserted through ToString as it is; a null value removes the placeholder,
          // because String.Replace with a null replacement deletes every match. Parameters without
          // a matching placeholder leave the URL unchanged.
          resultUrl = resultUrl.Replace(placeholderName, parameter.Value?.ToString());
        }
      }
    }

    // Always exactly one request URL; this provider never splits a query across several URLs.
    serviceUrls = [resultUrl];
  }

  /// <inheritdoc />
  public override bool SupportsPartitions
    => false;

  /// <inheritdoc />
  public override bool SupportsNoSelectedPartitions
    => false;

  /// <inheritdoc />
  public override bool SupportsMultipleSelectedPartitions
    => false;

  /// <inheritdoc />
  public override bool IsDataModelStatic
    => true;

  /// <inheritdoc />
  public override int? SupportedEdmVersion
    => null;

  /// <inheritdoc />
  protected override (string DatabaseSchemaName, string TableName, bool IsTableFunction, string
    AuxiliaryInformation) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, SwaggerOperationGroup entity, string contentType, string defaultSchemaName, string path)
  {
    // Despite its name, columnNames holds the table name derived from the select operation's
    // operation name.
    var columnNames
      = SwaggerOperationNaming.GetOperationName(owner, executionOptions, entity.SelectOperation, path, false, null);

    // Individual entities have a "getV2By<Property>" name.

    if (!String.IsNullOrEmpty(columnNames))
    {
      // The longer "getV2By" prefix is tested first because "getV2" is also a prefix of it; in the
      // reverse order "By" would stay at the start of the name. Names with neither prefix are used
      // unchanged.
      if (columnNames.StartsWith("getV2By"))
      {
        columnNames = columnNames.Substring("getV2By".Length);
      }
      else if (columnNames.StartsWith("getV2"))
      {
        columnNames = columnNames.Substring("getV2".Length);
      }
    }

    // Keeps the name from before the MAPPINGS lookup; it is returned as the auxiliary information.
    string t
      = columnNames;

    // The null check is needed because Dictionary.TryGetValue throws ArgumentNullException for a
    // null key.
    if (columnNames != null && MAPPINGS.TryGetValue(columnNames, out var altColumnNames))
    {
      columnNames = altColumnNames;
    }

    // Every table is placed in schema "V2" and flagged as a table function, so each one can take
    // parameters that GetServerSideFilters then validates.
    return ("V2", columnNames, true, t);
  }

  /// <inheritdoc />
  protected override string GetBasePath(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SwaggerSpecificationBase swaggerSpecification,
    OpenApiOperationDescription selectOperation,
    OpenApiResponse successResponse,
    JsonSchema responseSchema)
  {
    // Without a response schema the base path is used directly.
    if (responseSchema != null)
    {
      // getV2/AccountsByAccountNumber does not contain 'Data' but monster; getV2/AccountsByTaxCode does 'Data'.

      var unwrappedProperties
        = responseSchema.ActualSchema?.GetActualPropertiesSafe();

      // Item is the element schema of an array response, so a collection whose elements carry Data
      // is detected as well.
      var unwrappedOneOfProperties
        = responseSchema.ActualSchema?.Item?.GetActualPropertiesSafe();

      // Checks run in order: resolved schema, its item, raw schema, raw item. The first one with a
      // "Data" property returns "Data[*]", which selects each element of that array as a row.
      if (unwrappedProperties?.ContainsKey("Data") == true)
      {
        return "Data[*]";
      }

      if (unwrappedOneOfProperties?.ContainsKey("Data") == true)
      {
        return "Data[*]";
      }

      // Repeats the check on the schema as given, not its resolved ActualSchema, so a "Data"
      // property declared there is still found.
      var problemSchemaProperties
        = responseSchema.GetActualPropertiesSafe();

      var problemOneOfSchemaProperties
        = responseSchema.Item?.GetActualPropertiesSafe();

      if (problemSchemaProperties?.ContainsKey("Data") == true)
      {
        return "Data[*]";
      }

      if (problemOneOfSchemaProperties?.ContainsKey("Data") == true)
      {
        return "Data[*]";
      }
    }

    // Reached only when no variant has a "Data" property, so the inherited rule chooses the row
    // path.
    return base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
  }
}

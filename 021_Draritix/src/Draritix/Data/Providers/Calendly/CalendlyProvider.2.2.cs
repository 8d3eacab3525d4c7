using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Calendly
{
  /// <summary>
  /// Provider for Calendly systems.
  /// </summary>
  public partial class CalendlyProvider
    : ODataWithOAuthProvider
  {
    /// <summary>
    /// Discovery Group identifier.
    /// </summary>
    public override Guid DiscoveryGroupId
    {
      get { return SerializableDatabaseGroup.GroupBusinessAppsDefaultId; }
    }

    /// <summary>
    /// Name of the group visible in Discovery.
    /// </summary>
    public override string DiscoveryGroupName
    {
      get { return "{res:fenladex_business_apps}"; }
    }

    /// <summary>
    /// Sorting order in Discovery.
    /// </summary>
    public override int DiscoveryGroupSortingOrder
    {
      get { return 3000; }
    }

    /// <summary>
    /// The name of the Icon resource for this provider at 16 x 16 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16
    {
      get { return "business_apps_16.png"; }
    }

    /// <summary>
    /// The name of the Icon resource for this provider at 32 x 32 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32
    {
      get { return "business_apps_32.png"; }
    }

    /// <summary>
    /// Sorting order in Discovery.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder
    {
      get { return 2220; }
    }

    /// <summary>
    /// Use the new JSON for <see href="https://github.com/json-path/JsonPath/issues/863">infinite recursion</see>.
    /// </summary>
    protected override bool UseNewJsonPathSyntax
    {
      get { return true; }
    }

    /// <summary>
    /// Pagesize for single read.
    /// </summary>
    public override int PageSize
    {
      // Maximum number of rows requested per page.
      get { return 100; }
    }

    /// <summary>
    /// Default time window range of requests. 
    /// </summary>
    public override long DefaultPartitionSlotbasedRateLimitLengthMs
    {
      // 60000 ms, so each rate-limit partition window is 60 seconds.
      get { return 60000L; }
    }

    /// <summary>
    /// Default base for limiting requests in a specific period.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs
    {
      // 60000 ms, so requests are counted per 60-second slot.
      get { return 60000L; }
    }

    /// <summary>
    /// Lock for routing form question answer choices by organization.
    /// </summary>
    private readonly object _lockRoutingFormQuestionAnswerChoicesByOrganizationId = new object();

    /// <summary>
    /// Lock for routing form question answer groups.
    /// </summary>
    private readonly object _lockRoutingFormQuestionAnswerGroups = new object();

    /// <summary>
    /// Constructor.
    /// </summary>
    public CalendlyProvider(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
    )
      : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Check the URLs of this provider.
    /// </summary>
    protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Calendly provider.", "itgencly001");

      // The address is chosen here, before the base check runs, so the base check sees the test or
      // live address that matches UseTestEnvironment.
      ApiBaseUrl =
        (UseTestEnvironment
          ? "https://stoplight.io/mocks/calendly/api-docs/395"
          : "https://api.calendly.com"
        );

      base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Obtain the connection property provider attributes.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
    )
    {  // Do not expand translations at parsing.
      ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
      
      result.Add(owner, executionOptions, new ProviderAttribute<bool>(
        owner
        , executionOptions
        , sqlExecutionStep
        , typeof(CalendlyProvider)
        , P
        , "{res:fenladex_use_test_environment}"
        , "{res:fenladex_pae_use_test_environment}"
        , null
        , (go, ei, st) =>
            {
              // A missing attribute, or one that cannot be read as bool, leaves value false, so
              // the option is off unless set to true.
              return go.ConnectionStringAttributes.TryGetValue<bool>(
                  go, ei
                  , P, out var value
                  )
                && value;
            }
        , F
        , c
        , false
        , true
        , true
        , true
        , ProviderAttributeValueDisplaySecurityLevel.Plain
        , new string[] { }
        , 100
        , ProviderAttributeCategories.Advanced
        , true
        , false
        , false
        )
      );

      result.Add(owner, executionOptions, new ProviderAttribute<bool>(
        owner
        , executionOptions
        , sqlExecutionStep
        , typeof(CalendlyProvider)
        , p
        , "{res:fenladex_provider_attribute_calendly_use_personal_access_token}"
        , "{res:fenladex_provider_attribute_calendly_use_personal_access_token_description}"
        , null
        , (go, ei, st) =>
            {
              // Same rule as above: off unless the attribute is present and true.
              return go.ConnectionStringAttributes.TryGetValue<bool>(
                  go, ei
                  , p, out var value
                  )
                && value;
            }
        , f
        , D
        , true
        , true
        , true
        , true
        , ProviderAttributeValueDisplaySecurityLevel.Plain
        , new string[] { }
        , 20
        , null
        , true
        , false
        , false
        )
      );

      return result;
    }

    /// <summary>
    /// Connection property use personal access token.
    /// </summary>
    private bool UsePersonalAccessToken
    {
      get { return oxq; }
      set { oxq = value; }
    }

    /// <summary>
    /// Interpret if a Personal Access Token should be used.
    /// </summary>
    private bool OnUsePersonalAccessToken(
      GlobalState owner
      , ExecutionOptions executionOptions
      , ConnectionStringAttributes connectionStringAttributes
    )
    {
      const string attributeName = "use-personal-access-token";

      // A present but empty value counts as an explicit reset and yields false, the same as an
      // absent attribute.
      if (connectionStringAttributes.TryGetValue<string>(owner, executionOptions, attributeName, out var value0))
      { // Found
        if (string.IsNullOrEmpty(value0))
        { // Empty.
          DraritixTrace.WriteLine(owner, executionOptions, $"Found reset {attributeName} attribute to empty value from the following attributes: {connectionStringAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgencly027", Name, this.DataContainerAlias, value0, loggingTags: LoggingTags.OAuthTags);

          return false;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Found {attributeName} attribute with value '{value0}' from the following attributes: {connectionStringAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgencly028", Name, this.DataContainerAlias, value0, loggingTags: LoggingTags.OAuthTags);

        // Only a conversion result of exactly true enables the token. A null conversion result or
        // false both give false.
        return DataUtility.ConvertToBoolean(owner, executionOptions, value0) == true;
      }
      else
      {  // Not Found
        DraritixTrace.WriteLine(owner, executionOptions, $"Found NO {attributeName} attribute from the following attributes: {connectionStringAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", "itgencly029", Name, this.DataContainerAlias, loggingTags: LoggingTags.OAuthTags);

        return false;
      }
    }

    /// <summary>
    /// Connection property test environment.
    /// </summary>
    private bool UseTestEnvironment
    {
      get { return oxr; }
      set { oxr = value; }
    }

    /// <summary>
    /// User details.
    /// </summary>
    private Data.Providers.Calendly.User.Resource User
    {
      get { return oxs; }
      set { oxs = value; }
    }

    /// <summary>
    /// SDK: SDK product name.
    /// </summary>
    public override string Name
    {
      get { return "Calendly"; }
    }

    /// <summary>
    /// SDK: SDK product name - same as name but non-programmatic.
    /// </summary>
    public override string DisplayName
    {
      get { return "Calendly"; }
    }

    /// <summary>
    /// Shortname of the provider.
    /// </summary>
    public override string ShortName
    {
      get { return "cly"; }
    }

    /// <summary>
    /// Provider abbreviation.
    /// </summary>
    public override string Abbreviation
    {
      get { return "cly"; }
    }

    /// <summary>
    /// Description of this data container. 
    /// </summary>
    public override string Description
    {
      get { return "{res:fenladex_calendly_provider_description_text}"; }
    }

    /// <summary>
    /// URL of the documentation for this product within Draritix Data Hub portfolio.
    /// </summary>
    public override string Documentation
    {
      get { return null; }
    }

    /// <summary>
    /// URL to vendor site center for developers.
    /// </summary>
    public override string TechnicalDocumentationURL
    {
      get { return "https://developer.calendly.com/api-docs"; }
    }

    /// <summary>
    /// SDK: the default user logon code.
    /// </summary>
    public override string DefaultUserLogonCode
    {
      get { return null; }
    }

    /// <summary>
    /// SDK: the default password.
    /// </summary>
    public override string DefaultPassword
    {
      get { return null; }
    }

    /// <summary>
    /// User logon code change mode.
    /// </summary>
    public override Editability UserLogonCodeMode
    {
      // Logon code is not entered by the user, and DefaultUserLogonCode and UserLogOnCodeLabel are
      // null to match.
      get { return Editability.Hidden; }
    }

    /// <summary>
    /// Password change mode.
    /// </summary>
    public override Editability PasswordMode
    {
      // The password field holds the personal access token (see PasswordLabel), so it must be
      // filled in.
      get { return Editability.Mandatory; }
    }

    public override Guid DefaultConnectionId
    {
      get { return new Guid("F343BEAA-94B4-4C4C-A772-CA246306CBE0"); }
    }

    public override string UserLogOnCodeLabel
    {
      get { return null; }
    }

    public override string PasswordLabel
    {
      get { return "{res:fenladex_calendly_personal_access_token}"; }
    }

    public override string PasswordHint
    {
      get { return "{res:fenladex_calendly_personal_access_token_hint}"; }
    }

    /// <summary>
    /// The name of the Icon resource for this provider at 16 x 16 pixels.
    /// </summary>
    public override string IconResourceName16
    {
      get { return "calendly_16.png"; }
    }

    /// <summary>
    /// The name of the Icon resource for this provider at 32 x 32 pixels.
    /// </summary>
    public override string IconResourceName32
    {
      get { return "calendly_32.png"; }
    }

    public override string UserLogonCodeHint
    {
      get { return null; }
    }

    public override string DocumentationURL
    {
      get { return null; }
    }

    public override string DownloadImplementationURL
    {
      get { return null; }
    }

    public override bool IsProductionUseAllowed
    {
      get { return true; }
    }

    public override bool IsPublicDataSource
    {
      get { return false; }
    }

    /// <summary>
    /// Check if this is provider is community edition.
    /// </summary>
    public override bool IsCommunityEdition
    {
      get { return true; }
    }

    /// <summary>
    /// Is the maximum in this edition limited to a number of combinable objects in queries?
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
      get { return true; }
    }

    /// <summary>
    /// Version of EDM OData to force.
    /// null for autonegotiation
    /// </summary>
    public override int? SupportedEdmVersion
    {
      get { return null; }
    }

    /// <summary>
    /// Check if the object with specified name can be used according to the agreement with the customer.
    /// </summary>
    /// <param name="objectDefinition">Metadata definition; it contains a connection property to identify the provider.</param>
    /// <param name="queryObject">Object which has been selected from.</param>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
      return true;
    }

    /// <summary>
    /// Methods to execute after opening.
    /// </summary>
    /// <param name="sqlExecutionStep">Step in executing.</param>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

      DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve post login info on Calendly provider.", "itgencly002");

      // Caching is disabled for the post-login lookups, so every open fetches the current user and
      // organization again.
      var cache = PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(executionOptions, CacheType.None);

      string api1 = "users/me";

      Data.Providers.Calendly.User.Root user;
      try
      {
        user = GetAndDeserializeJson<Data.Providers.Calendly.User.Root>(
          owner
          , executionOptions
          , sqlExecutionStep
          , api1
          , null
          , null //lowpaging,
          , null // readahead
          , cache
          , true // cache option: always update cache (for now).
          , false
          , null
          , out var executionStatistics1
          , "Settings"
        );
      }
      catch (Exception rootException)
      {
        // Any failure while reading the user is rethrown as a system exception, with the original
        // kept as the inner exception.
        throw new DraritixSystemException(owner, executionOptions, "itgencly004", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "The user data can not be retrieved."), innerException: rootException);
      }

      // When the response has no user resource, execution falls through to the authentication
      // error below instead of returning.
      if (user?.Resource != null)
      {
        User = user.Resource;

        // The language is fixed to "en" and is not taken from the user record.
        UserLanguageCode = "en";
        string userLogInCode = null;

        // A non-empty email is preferred as logon code and is also stored through
        // SetUserLogOnCode.
        if (!string.IsNullOrEmpty(user.Resource.Email))
        {
          userLogInCode = user.Resource.Email;
          SetUserLogOnCode(owner, executionOptions, userLogInCode);
        }
        else
        {
          // Without an email, the previously stored logon code is used, and "unknown" is used when
          // that is empty too. This value is passed to UserInformation but is not stored back.
          if (string.IsNullOrEmpty(userLogInCode))
          {
            userLogInCode = GetUserLogOnCode(owner, executionOptions);
          }

          if (string.IsNullOrEmpty(userLogInCode))
          { // Still no value.
            userLogInCode = "unknown";
          }
        }

        // The organization is requested with its full URI as the request path. When the user has
        // no current organization, the request is skipped and the company name stays null.
        string currentOrganizationURI = user.Resource?.CurrentOrganization;

        Data.Providers.Calendly.Organization.Root currentOrganization;
        if (!string.IsNullOrEmpty(currentOrganizationURI))
        {
          try
          {
            currentOrganization = GetAndDeserializeJson<Data.Providers.Calendly.Organization.Root>(
              owner
              , executionOptions
              , sqlExecutionStep
              , currentOrganizationURI
              , null
              , null //lowpaging,
              , null // readahead
              , cache
              , true // cache option: always update cache (for now).
              , false
              , null
              , out var executionStatistics2
              , "Organization"
            );
          }
          catch (Exception organizationException)
          {
            // An organization failure also aborts opening, with the original kept as the inner
            // exception.
            throw new DraritixSystemException(owner, executionOptions, "itgencly026", Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "The organization data can not be retrieved."), innerException: organizationException);
          }
        }
        else
        {
          currentOrganization = null;
        }

        SetUserInformation(
          owner
          , executionOptions
          , new UserInformation(
            owner
            , executionOptions
            , user.Resource?.Name
            , userLogInCode
            , UserLanguageCode
          )
          {
            CompanyName = currentOrganization?.Resource?.Name,
            EmailAddress = user.Resource?.Email,
            CompanyId = this.GetOrganizationIdentifierFromUri(owner, executionOptions, sqlExecutionStep, user.Resource?.CurrentOrganization),
            Id = this.GetIdentifierFromUri(owner, executionOptions, sqlExecutionStep, user.Resource?.Uri)
          }
        );

        string suffix = this.UseTestEnvironment ? "test" : "prod";

        // The ID is the user's full URI plus "@test" or "@prod", so the same account gets separate
        // IDs on the test and live services, for example "users/ABC@prod". A null URI concatenates
        // as empty and gives just "@prod".
        string dataContainerId = user.Resource?.Uri + "@" + suffix;

        SetDataContainerId(owner, executionOptions, () => dataContainerId);

        DraritixTrace.WriteLine(owner, executionOptions, $"Calendly data container ID is '{DataContainerId}'.", "itgencly005");

        // Returning here skips the authentication error, which is raised only when no user
        // resource was read.
        return;
      }

      // Reached only when the user response or its resource is null.
      CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgencly006");
    }

    /// <summary>
    /// Field callback: takes the "uri" property of the JSON value and keeps the segment after the
    /// last '/'. A missing property, a null value or a '/' only at index 0 gives null.
    /// </summary>
    private string GetUriIdentifier(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition od, JToken providedValue, string fieldName, AdditionalResultInformation resultInfo, NamedArray providedParameters, JsonDatabaseColumnDefinitionCollection providedFields, JsonDatabaseColumnDefinition propertyField)
    {
      string source = providedValue?["uri"]?.Value<string>();

      if ((!string.IsNullOrEmpty(source)))
      {
        int index = source.LastIndexOf('/');
        if (index > 0)
        {
          return source.Substring(index + 1);
        }
      }

      return null;
    }

    /// <summary>
    /// Field callback: reads "current_organization" and applies the organization slicing rule to
    /// it.
    /// </summary>
    private string GetCurrentOrganizationIdentifier(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition od, JToken providedValue, string fieldName, AdditionalResultInformation resultInfo, NamedArray providedParameters, JsonDatabaseColumnDefinitionCollection providedFields, JsonDatabaseColumnDefinition propertyField)
    {
      string current_organization_uri = providedValue?["current_organization"]?.Value<string>();

      return GetOrganizationIdentifierFromUri(owner, executionOptions, sqlExecutionStep, current_organization_uri);
    }

    /// <summary>
    /// Same slicing rule as GetIdentifierFromUri: "organizations/XYZ" gives "XYZ", and null, no
    /// '/', or a leading-only '/' gives null.
    /// </summary>
    private string GetOrganizationIdentifierFromUri(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string org_uri)
    {
      if ((!string.IsNullOrEmpty(org_uri)))
      {
        int index = org_uri.LastIndexOf('/');
        if (index > 0)
        {
          return org_uri.Substring(index + 1);
        }
      }

      return null;
    }

    /// <summary>
    /// Field callback: reads "uri" and applies GetIdentifierFromUri to it.
    /// </summary>
    private string GetUserIdentifier(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition od, JToken providedValue, string fieldName, AdditionalResultInformation resultInfo, NamedArray providedParameters, JsonDatabaseColumnDefinitionCollection providedFields, JsonDatabaseColumnDefinition propertyField)
    {
      string source = providedValue?["uri"]?.Value<string>();

      return GetIdentifierFromUri(owner, executionOptions, sqlExecutionStep, source);
    }

    /// <summary>
    /// Returns the text after the last '/', for example "users/ABC" gives "ABC". Null or empty
    /// input, input without '/', or a '/' only at position 0 ("/ABC") gives null. A trailing '/'
    /// ("users/") gives an empty string.
    /// </summary>
    private string GetIdentifierFromUri(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string source)
    {
      if ((!string.IsNullOrEmpty(source)))
      {
        int index = source.LastIndexOf('/');
        if (index > 0)
        {
          return source.Substring(index + 1);
        }
      }

      return null;
    }
  }
}

/*
 * Configures a JSON-over-HTTP data provider for the AFAS Online REST service and turns its error
 * responses into platform errors. GetProviderAttributes exposes the provider settings, such as
 * subscription number, environment type, caching and metadata retrieval options, and its getters
 * and setters write the private properties. CheckUrls later reads SubscriptionNumber and
 * EnvironmentType to build the API base URL, so those settings must be set before CheckUrls runs.
 * GetErrorFromResponseContent first handles 404 answers for file-type connectors, then tries two
 * JSON error layouts in turn, and returns null when none matches. Login and the license check
 * succeed unconditionally here, and the remaining members are fixed descriptive metadata.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Draritix.Basics;

using Draritix.Data.Providers.AfasOnline;
using Draritix.Data.Providers.AfasOnline.Errors;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.AfasOnline;

public partial class AfasOnlineProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  #region database group

  /// <summary>
  /// Discovery group identification.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  /// <summary>
  /// Discovery group name.
  /// </summary>
  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  /// <summary>
  /// Discovery group sorting order; unique for a group.
  /// </summary>
  public override int DiscoveryGroupSortingOrder => 3000;

  /// <summary>
  /// Discovery group icon in 16x16 pixels (without leading folder '/DatabaseIcons' or '/Icons'.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  /// <summary>
  /// Discovery group icon in 32x32 pixels (without leading folder '/DatabaseIcons' or '/Icons'.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Sorting order for discovered databases within the group.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 2510;

  /// <summary>
  /// Fixed at 50,000, above the PageSize of 10,000 returned further down; it is a plain public
  /// property, not an override.
  /// </summary>
  public int? PageSizeMaximum => 50_000;
  
  #endregion database group

  /// <summary>
  /// Initializes a new instance of the AfasOnlineProvider class.
  /// </summary>
  /// <param name="owner">Draritix Platform instance information.</param>
  /// <param name="executionOptions">Runtime parameters.</param>
  /// <param name="sqlExecutionStep">DRABEDEX execution step or null for base URL retrieval.</param>
  public AfasOnlineProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep) :
    base(
      owner,
      executionOptions,
      sqlExecutionStep)
  {
  }

  #region overrides
  /// <summary>
  /// Builds the API base URL from the subscription number and environment type, and stores it
  /// before the base checks run. The host starts with the subscription number, then a dot and an
  /// environment label, then the fixed domain, followed by the profitrestservices path. For
  /// subscription 12345 in the acceptance environment, the host begins with 12345 followed by the
  /// restaccept label. A null subscription number or an unrecognised environment type throws a
  /// ValidationException, so no base URL is stored in those cases.
  /// </summary>
  public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of AFAS Online provider.", "itgenaoe029");

    // Checked before anything is built, because the subscription number is the first host label
    // and the URL cannot be formed without it.
    if (SubscriptionNumber == null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe001",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_aoe001_msg"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_aoe001_hint"));
    }

    // The capacity of 128 is only an initial size; the builder grows if the URL is longer.
    StringBuilder url = new StringBuilder(128);

    url.Append("https://");
    url.Append(SubscriptionNumber);
    url.Append(".");

    // A missing or empty environment type is treated like production, so both of these branches
    // append the same rest label.
    if (string.IsNullOrEmpty(EnvironmentType))
    {
      url.Append("rest");
    }
    else if (EnvironmentType == ProductionEnvironmentType)
    {
      url.Append("rest");
    }
    else if (EnvironmentType == AcceptanceEnvironmentType)
    {
      url.Append("restaccept");
    }
    else if (EnvironmentType == TestEnvironmentType)
    {
      url.Append("resttest");
    }
    else if (EnvironmentType == CourseEnvironmentType)
    {
      url.Append("restcursus");
    }
    else
    {
      // Any other value stops here; the hint is formatted with the rejected value first, followed
      // by the four accepted ones.
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenaoe020",
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe020_user_message"),
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe020_hint_par5").FormatSafe(EnvironmentType, ProductionEnvironmentType, AcceptanceEnvironmentType, TestEnvironmentType, CourseEnvironmentType));
    }

    url.Append(".afas");
    url.Append(".online");
    url.Append("/profitrestservices");

    // The URL is stored before base.CheckUrls is called, so the base implementation runs with the
    // URL built here.
    SetApiBaseUrl(owner, executionOptions, url.ToString());

    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Extends the base attribute list with six provider settings. Each setting is bound by getter
  /// and setter lambdas to one of the private properties below, so reading or writing an attribute
  /// reads or writes provider state directly. The subscription and environment type settings have
  /// no default getter; the other four supply defaults of true, 3, 8 and true.
  /// </summary>
  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Starts from the base list; the six settings below are added to it, and the same list is
    // returned.
    var providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The subscription number is a nullable int that stays null until it is set, and CheckUrls
    // rejects a null value.
    providerAttributes.Add(
      owner,
      executionOptions,
      new ProviderAttribute<int?>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(AfasOnlineProvider),
        "subscription",
        "{res:fenladex_aoe_subscription_number}",
        "{res:fenladex_aoe_subscription_number_description}",
        null,
        defaultValueGetter: null,
        (owner, executionOptions, sqlExecutionStep) =>
        {
          return SubscriptionNumber;
        },
        (owner, executionOptions, sqlExecutionStep, subscriptionNumber) =>
        {
          SubscriptionNumber = subscriptionNumber;
        },
        false,
        true,
        true,
        true,
        default,
        null,
        1));

    // The environment type string; CheckUrls resolves null or empty to the production label and
    // fails on any value outside the four listed types.
    providerAttributes.Add(
      owner,
      executionOptions,
      new ProviderAttribute<string>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(AfasOnlineProvider),
        "environment-type",
        "{res:fenladex_aoe_environment_type}",
        "{res:fenladex_pae_environment_type}",
        null,
        defaultValueGetter: null,
        (owner, executionOptions, sqlExecutionStep) =>
        {
          return EnvironmentType;
        },
        (owner, executionOptions, sqlExecutionStep, value) =>
        {
          EnvironmentType = value;
        },
        false,
        true,
        true,
        true,
        default,
        null,
        1));

    // Key analysis-add-default-sort-get-connectors is bound to the ForceCacheBinaryConnectors
    // property, with true as its default.
    providerAttributes.Add(
      owner,
      executionOptions,
      new ProviderAttribute<bool>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(AfasOnlineProvider),
        "analysis-add-default-sort-get-connectors",
        "{res:fenladex_aoe_add_sort_get}",
        "{res:fenladex_pae_analysis_add_default_sort_get_connectors}",
        null,
        defaultValueGetter: (owner, executionOptions, _sqlExecutionStep) => true,
        (owner, executionOptions, sqlExecutionStep) =>
        {
          return ForceCacheBinaryConnectors;
        },
        (owner, executionOptions, sqlExecutionStep, value) =>
        {
          ForceCacheBinaryConnectors = value;
        },
        true,
        true,
        true,
        false,
        default,
        null,
        20));

    // This setting has no label, only a description; it is bound to MetadataRetrievalMaxTries with
    // a default of 3.
    providerAttributes.Add(
      owner,
      executionOptions,
      new ProviderAttribute<int>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(AfasOnlineProvider),
        "metadata-retrieval-max-tries",
        null,
        "{res:fenladex_pae_metadata_retrieval_max_analysis}",
        null,
        defaultValueGetter: (owner, executionOptions, _sqlExecutionStep) => 3,
        (owner, executionOptions, sqlExecutionStep) =>
        {
          return MetadataRetrievalMaxTries;
        },
        (owner, executionOptions, sqlExecutionStep, value) =>
        {
          MetadataRetrievalMaxTries = value;
        },
        true,
        true,
        true,
        false,
        default,
        null,
        30));

    // Bound to MetadataRetrievalParallelMax with a default of 8; unlike the other five settings,
    // its last argument is null instead of a number.
    providerAttributes.Add(
      owner,
      executionOptions,
      new ProviderAttribute<int>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(AfasOnlineProvider),
        "metadata-retrieval-parallel-max",
        null,
        "{res:fenladex_pae_metadata_retrieval_parallel_max}",
        null,
        defaultValueGetter: (owner, executionOptions, _sqlExecutionStep) => 8,
        (owner, executionOptions, sqlExecutionStep) =>
        {
          return MetadataRetrievalParallelMax;
        },
        (owner, executionOptions, sqlExecutionStep, value) =>
        {
          MetadataRetrievalParallelMax = value;
        },
        true,
        true,
        true,
        false,
        default,
        null,
        null));

    // Bound to ForceCacheBinaryConnectorsIndefinitely with a default of true. This is a different
    // property from the one behind the analysis key above, so the two can be set independently.
    providerAttributes.Add(
      owner,
      executionOptions,
      new ProviderAttribute<bool>(
        owner,
        executionOptions,
        sqlExecutionStep,
        typeof(AfasOnlineProvider),
        "force-cache-binary-connectors-indefinitely",
        "{res:fenladex_aoe_force_cache_binary_connectors_indefinitely}",
        "{res:fenladex_aoe_force_cache_binary_connectors_indefinitely_desc}",
        null,
        defaultValueGetter: (owner, executionOptions, _sqlExecutionStep) => true,
        (owner, executionOptions, sqlExecutionStep) =>
        {
          return ForceCacheBinaryConnectorsIndefinitely;
        },
        (owner, executionOptions, sqlExecutionStep, value) =>
        {
          ForceCacheBinaryConnectorsIndefinitely = value;
        },
        true,
        true,
        true,
        false,
        default,
        null,
        40));

    return providerAttributes;
  }
  #endregion overrides

  /// <summary>
  /// Private pass-through properties over the backing fields; the attribute lambdas above read and
  /// write through these properties.
  /// </summary>
  private int? SubscriptionNumber
  {
    get => subscriptionNumber;
    set => subscriptionNumber = value;
  }

  private string EnvironmentType
  {
    get => environmentType;
    set => environmentType = value;
  }

  private bool ForceCacheBinaryConnectors
  {
    get => forceCacheBinaryConnectors;
    set => forceCacheBinaryConnectors = value;
  }

  private int MetadataRetrievalMaxTries
  {
    get => metadataRetrievalMaxTries;
    set => metadataRetrievalMaxTries = value;
  }

  private int MetadataRetrievalParallelMax
  {
    get => metadataRetrievalParallelMax;
    set => metadataRetrievalParallelMax = value;
  }

  private bool ForceCacheBinaryConnectorsIndefinitely
  {
    get => forceCacheBinaryConnectorsIndefinitely;
    set => forceCacheBinaryConnectorsIndefinitely = value;
  }

  private string UserLogonCode
  {
    get => userLogonCode;
    set => userLogonCode = value;
  }

  private string Password
  {
    get => ajng;
    set => ajng = value;
  }

  #region metadata

  /// <summary>
  /// Name is also passed as the provider name into each OData3Error that
  /// GetErrorFromResponseContent builds.
  /// </summary>
  public override string Name => "AfasOnline";
  public override string DisplayName => "{res:fenladex_afas_profit}";
  public override string ShortName => "afasonline";
  public override string Abbreviation => "aon";
  public override string Description => "{res:fenladex_afasonline_provider_description_text}";
  /// <summary>
  /// Free text shown as documentation; it explains that the password field holds an API token tied
  /// to a user, a connector and an environment.
  /// </summary>
  public override string Documentation => "Alternative Name\nAFAS Online is also popular by the former name AFAS Profit. In most documentation, the term 'AFAS Profit' can be read as the new name 'AFAS Online'.\n\nAuthentication\nAuthentication can be done using using a token and subscription number. The token contains both user identification, connector identification as well as environment associated with the subscription.\nAn API token for cobination of user, connector and environment can be generated from the AFAS Online menu: 'Administration' > 'App Connector' > 'app name' > 'User Tokens', as described on https://static-kb.afas.nl/datafiles/help/2_9_7/SE/NL/index.htm#App_Cnr_Rest_Appcon.htm.";

  public override string PlatformTechnicalDocumentationURL => "https://static-kb.afas.nl/datafiles/help/2_9_7/SE/NL/index.htm#App_Conect.htm";
  public override string PlatformTechnicalSupportEmailAddress => null;
  public override string PlatformTechnicalSupportUrl => null;
  public override string PlatformTechnicalSupportPhoneNumber => null;
  public override string PlatformTechnicalSupportDiscordCommunity => null;

  public override string PlatformFunctionalDocumentationURL => null;
  public override string PlatformFunctionalSupportEmailAddress => null;
  public override string PlatformFunctionalSupportUrl => null;
  public override string PlatformFunctionalSupportPhoneNumber => null;
  public override string PlatformFunctionalSupportDiscordCommunity => null;

  public override string PlatformMarketplaceUrl => "https://partner.afas.nl/koppelingen";

  public override string DefaultUserLogonCode => null;
  public override string DefaultPassword => null;
  /// <summary>
  /// The logon code is hidden and the password is editable, so the token is typed into the password
  /// field, matching the token resources used for PasswordLabel and PasswordHint below.
  /// </summary>
  public override Editability UserLogonCodeMode => Editability.Hidden;
  public override Editability PasswordMode => Editability.Editable;
  /// <summary>
  /// A fixed value, so every instance of this provider reports the same default connection id.
  /// </summary>
  public override Guid DefaultConnectionId => new Guid("9CC7ED7D-6262-4DC6-B72D-FB58680ACF18");

  /// <summary>
  /// Label to show instead of the default user login code.
  /// </summary>
  [Obsolete("Remove when major Frends and Rollbase connector release is done (27.0.X).")]
  public override string UserLogOnCodeLabel => null;

  /// <summary>
  /// Label to show instead of the default password.
  /// <see cref="IConnectionDataProvider.PasswordMode"/>
  /// </summary>
  [Obsolete("Remove when major Frends and Rollbase connector release is done (27.0.X).")]
  public override string PasswordLabel => "{res:fenladex_aoe_token}";

  /// <summary>
  /// Hint to show instead of the default password.
  /// <see cref="IConnectionDataProvider.PasswordMode"/>
  /// </summary>
  [Obsolete("Remove when major Frends and Rollbase connector release is done (27.0.X).")]
  public override string PasswordHint => "{res:fenladex_aoe_token_hint}";

  /// <summary>
  /// Icon resource name for provider in 16x16 pixels.
  /// </summary>
  public override string IconResourceName16 => "afas_online_16.png";
  /// <summary>
  /// Icon resource name for provider in 32x32 pixels.
  /// </summary>
  public override string IconResourceName32 => "afas_online_32.png";
  public override string UserLogonCodeHint => null;
  public override string DocumentationURL => null;
  public override string DownloadImplementationURL => null;
  public override bool IsProductionUseAllowed => true;
  public override bool IsPublicDataSource => false;
  /// <summary>
  /// The global:: prefix makes the compiler resolve BusinessData from the root namespace instead of
  /// from the enclosing Draritix namespaces.
  /// </summary>
  public override IReadOnlyDictionary<string,DiscretionType> AssessedDiscretionTypes => global::BusinessData.DiscretionLookup.ColumnDiscretionTypes;

  #endregion metadata

  /// <summary>
  /// Is community edition not requiring the use of a (corporate) license?
  /// </summary>
  public override bool IsCommunityEdition => false;

  /// <summary>
  /// Are there limits on the maximum number of joins that can be validly executed?
  /// </summary>
  public override bool IsInfluencerMaximumNumberOfJoins => true;

  public override int? SupportedEdmVersion => null;

  /// <summary>
  /// The default page size of 10,000, one fifth of PageSizeMaximum above.
  /// </summary>
  public override int PageSize => 10_000;

  /// <summary>
  /// Maps an error response to platform error instructions in up to three attempts: a 404 on a
  /// file-type connector, then the JSON layout with an errors array, then the layout with an
  /// external message. The first attempt that matches returns its result. A body that is not JSON,
  /// or JSON that matches neither layout, is traced and yields null. JSON that fails to deserialize
  /// does not yield null; the exception propagates with the response text attached.
  /// </summary>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string responseText,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    HttpWebResponsePayload httpWebResponse,
    ParameterList parameters,
    string url,
    DateTime occurredUtc)
  {
    // A null response skips the status check and goes straight to text parsing; a 404 for any
    // other connector also falls through to the text parsing.
    if (httpWebResponse is not null)
    {
      if (httpWebResponse.StatusCode == HttpStatusCode.NotFound)
      {
        // AFAS serves the same not-found page when a file does not exist and when its
        // dossier item is excluded by the data filter CRM/Dossieritems. Say so, because
        // the raw body names neither the file nor the file connector switch.
        if (objectDefinition?.SchemaName is "SubjectConnector" or "FileConnector" or "ImageConnector")
        {
          // The pattern match already ensures objectDefinition is not null, so calling
          // GetFullQualifiedName directly here cannot hit a null object.
          return new ODataErrorProcessingInstructions(new OData3Error(
            owner,
            executionOptions,
            "itgenaoe072",
            "AFAS Profit can not find the file, or the user may not consult it.",
            null,
            "AFAS answers 'not found' both for a file that does not exist and for a file in a dossier item which the user group of the app connector may not consult. Have the rights on the data filter 'CRM / Dossieritems' checked in AFAS Profit, or skip such files with 'set ignore-http-404-errors@<alias> true'.",
            null,
            occurredUtc,
            Name,
            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            partitionCode));
        }
      }
    }

    // Text that is not JSON skips both parsers and ends at the final trace with a null result.
    if (DataUtility.IsTextPossiblyJson(responseText))
    {
      // Null when no object definition is supplied; the mapped errors then carry no schema name.
      string schemaFullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // GET connector errors of version 1 use old error standard including code.
      // https://static-kb.afas.nl/datafiles/help/1_4_29/NL/REST/Content/Foutcodes_FC/code-69965.htm
      {
        Message? message = null;

        try
        {
          // Deserialization exceptions are not swallowed; see the catch below.
          message = JsonConvert.DeserializeObject<Message>(
            responseText,
            BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception eSerialization)
        {
          // Up to 4096 characters of the response are added to the exception's Data under a fixed
          // key. The bare throw then rethrows with the original stack trace, so a malformed body
          // surfaces as that exception instead of as a null mapping.
          eSerialization.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-afas-error-json",
            responseText?.CutOutWithEllipsis(4096));
          throw;
        }

        {
          // Only a body with at least one entry in Errors uses this layout; otherwise the same
          // text is parsed again as Message2 below.
          if (message is not null && message.Errors is not null && message.Errors?.Count > 0)
          {
            StringBuilder messageAll = new StringBuilder(128);

            // The description comes first on its own line, and the error entries follow it.
            messageAll.Append(message.Description);
            messageAll.Append(System.Environment.NewLine);

            // The translated "all messages" prefix and its colon are added only for two or more
            // entries, so a single error reads as the description plus that one entry.
            if (message.Errors.Count > 1)
            {
              messageAll.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_all_messages"));
              messageAll.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
              messageAll.Append(" ");
            }

            // Entries are joined with a comma and a space. A missing_field entry gets a fixed
            // sentence that names the field. Any other entry is built from code, field and
            // message, and each non-empty prefix is followed by a colon. For example, Code "E1"
            // with an empty Field and Message "Bad value" gives "E1: Bad value".
            messageAll.Append(
              StringifyFormat.JoinNull(", ", 
                message.Errors?.Select(
                  i =>
                  {
                    if (i.Code == "missing_field")
                    {
                      return $"Missing required field '{i.Field}'. {i.Message}.";
                    }
                    else
                    {
                      StringBuilder messageSingle = new StringBuilder(128);
                      if (!string.IsNullOrEmpty(i.Code))
                      {
                        messageSingle.Append(i.Code);
                        messageSingle.Append(": ");
                      }

                      if (!string.IsNullOrEmpty(i.Field))
                      {
                        messageSingle.Append(i.Field);
                        messageSingle.Append(": ");
                      }

                      messageSingle.Append(i.Message);
                      return messageSingle.ToString();
                    }
                  })));

            // Only the first entry's code decides the mapping; the codes of later entries appear
            // in the text but are never examined.
            string? errorCode = message.Errors?.Select(
              i => i.Code).FirstOrDefault();

            // This one number becomes itgenaoe026. Every other code, including a null one, is
            // logged as a warning and kept as the raw error code.
            if (errorCode == "-2147180999")
            {
              // Obfuscated into 'not found or not authorized'.
              errorCode = "itgenaoe026";
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Unknown AFAS error code {errorCode}, from {responseText?.CutOutWithEllipsis(512)}", "itgenaoe055", LoggingLevel.Warning);
            }

            // Only the joined message text is passed; in this layout the description, resolution
            // and log reference arguments stay null.
            OData3Error connectorGetError = new OData3Error(owner, executionOptions, errorCode, messageAll.ToString(), null, null, null, occurredUtc, Name, schemaFullName, partitionCode);
            var result = new ODataErrorProcessingInstructions(connectorGetError);
            DraritixTrace.WriteLine(owner, executionOptions, $"Mapped AFAS error to {connectorGetError.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgenaoe037");
            return result;
          }
        }
      }

      // Reached only when the first layout had no error entries; the same text is deserialized a
      // second time into the other layout.
      Message2? message2 = null;

      try
      {
        message2 = JsonConvert.DeserializeObject<Message2>(
          responseText,
          BasicJsonUtility.DefaultJsonSerializerSettings);
      }
      catch (Exception eSerialization)
      {
        // Same enrichment and rethrow as for the first layout.
        eSerialization.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-afas-error-json",
          responseText?.CutOutWithEllipsis(4096));
        throw;
      }

      {
        // Generic error standard wrappped in external message as JSON.
        // E.g. AFAS_GET_CONNECTOR geeft:
        //
        // {
        //   "externalMessage":"General message: AFAS_GET_CONNECTOR: -2147180996: Invalid Index field",
        //   "responseStatus":{"errorCode":"UnknownError","message":"An unknown exception occurred. Log ref.: 189af053-3d0e-4e9a-a973-dfbfe2e5ff8c","stackTrace":"","errors":null
        // }
        //

        if (message2 is not null && !string.IsNullOrEmpty(message2.ExternalMessage))
        {
          // The error number is compared as text, so every mapping below matches against the
          // string form of ErrorNumber.
          string errorNumberValue = message2.ErrorNumber.ToString();
          string? errorMessageValue = message2.ExternalMessage;
          string resolutionValue = null;

          // Known numbers are replaced by platform codes, and only the first two also set a
          // resolution text. The number that became itgenaoe026 in the first layout becomes
          // itgenaoe027 here, so the resulting code shows which layout the error came from.
          if (errorNumberValue == "-2146233088")
          {
            errorNumberValue = "itgenaoe073";
            resolutionValue = "AFAS Profit raised an error of its own. When the text does not explain it, have the Profit log reference looked up in AFAS Profit.";
          }
          else if (errorNumberValue == "13")
          {
            errorNumberValue = "itgenaoe074";
            resolutionValue = "AFAS Profit could not convert a value. Check the values and filters on the columns of the connector.";
          }
          else if (errorNumberValue == "-2147200799")
          {
            errorNumberValue = "itgenaoe046";
          }
          else if (errorNumberValue == "-2147180999")
          {
            errorNumberValue = "itgenaoe027";
          }
          else if (errorNumberValue == "-2147180996")
          {
            // Within this number, the external message is compared by exact, case-sensitive text;
            // any difference in wording, spacing or language falls through to itgenaoe044 with a
            // warning.
            if (errorMessageValue == "General message: Invalid Index field")
            {
              errorNumberValue = "itgenaoe042";
            }
            else if (errorMessageValue == "General message: GetConnector niet ondersteund voor deze app of de gebruiker is niet geautoriseerd.")
            {
              errorNumberValue = "itgenaoe043";
            }
            else
            {
              errorNumberValue = "itgenaoe044";

              DraritixTrace.WriteLine(owner, executionOptions, $"Unknown AFAS error code {errorNumberValue}, from {responseText?.CutOutWithEllipsis(512)}", "itgenaoe057", LoggingLevel.Warning);
            }
          }
          else
          {
            // Unlisted numbers keep their raw text as the error code and are logged as warnings.
            DraritixTrace.WriteLine(owner, executionOptions, $"Unknown AFAS error code {errorNumberValue}, from {responseText?.CutOutWithEllipsis(512)}", "itgenaoe056", LoggingLevel.Warning);
          }

          // The external message becomes the error text, and the log reference from the body is
          // formatted into a translated sentence carried with the error.
          OData3Error connectorGetError = new OData3Error(
            owner,
            executionOptions,
            errorNumberValue,
            errorMessageValue,
            null,
            description: resolutionValue,
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_aoe_profit_log_ref_par1").FormatSafe(message2.ProfitLogReference),
            occurredUtc,
            Name,
            schemaFullName,
            partitionCode);

          var result = new ODataErrorProcessingInstructions(connectorGetError);

          DraritixTrace.WriteLine(owner, executionOptions, $"Mapped AFAS error to {connectorGetError.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgenaoe038");

          return result;
        }
      }
    }

    // Reached for text that is not JSON, for JSON that matches neither layout, or for an empty
    // external message; returning null leaves the caller without mapped instructions.
    DraritixTrace.WriteLine(owner, executionOptions, $"Could not map text to AFAS error: {responseText?.CutOutWithEllipsis(512)}", "itgenaoe039");

    return null;
  }

  /// <summary>
  /// Every object is reported as licensed, whatever its definition or query.
  /// </summary>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    return true;
  }

  /// <summary>
  /// Reports a successful login without sending a request or reading the credentials.
  /// </summary>
  protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
  {
    return true;
  }

}

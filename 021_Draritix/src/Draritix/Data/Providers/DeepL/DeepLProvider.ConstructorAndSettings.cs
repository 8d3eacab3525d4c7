using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Text.Json.Nodes;

using BusinessData;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using ExecutionStatistics = Draritix.Data.ExecutionStatistics;
using IDraritixHttpRequest = Draritix.Basics.IDraritixHttpRequest;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// Provider object to access DeepL data.
/// </summary>
public partial class DeepLProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : JsonProviderFromHttpBase(owner, executionOptions, sqlExecutionStep)
{
    private readonly object cacheLock = new object();

    /// <summary>
    /// Keys are compared ordinally, so they are case-sensitive.
    /// </summary>
    private readonly ConcurrentDictionary<string, (string, DateTime)> cachedValues = new ConcurrentDictionary<string, (string, DateTime)>(StringComparer.Ordinal);

    private readonly object sessionLock = new object();

    private readonly object domainsLock = new object();

    /// <summary>
    /// This default has to stay equal to the default of the "max-request-size-bytes" attribute
    /// (120000).
    /// </summary>
    private int maxRequestSizeBytes = 120000;

    #region Properties

    /// <summary>
    /// Identifier of the specific discovery group of this provider, or an empty GUID when no group is
    /// specified.
    /// </summary>
    public override
        Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Name of the specific discovery group of this provider, or null when no group is specified.
    /// </summary>
    public override
        string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Sorting order of the specific discovery group of this provider (where empty GUID is last,
    /// default is '3000', standards below '1000').
    /// </summary>
    public override
        int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Icon resource name (16x16) to indicate this database/provider in dictionaries (use '_32' for large
    /// icons at 32x32).
    /// </summary>
    public override
        string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <summary>
    /// Icon resource name (32x32) to indicate this database/provider in dictionaries (use '_16' for small
    /// icons at 16x16).
    /// </summary>
    public override
        string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// Default sort order when discovered.
    /// </summary>
    public override
        int DiscoveryDatabaseSortingOrder => 2211;

    /// <summary>
    /// When true, this provider uses the new, but not yet backwards compatible, JSON Path syntax.
    /// </summary>
    protected override bool
        UseNewJsonPathSyntax => true;

    /// <summary>
    /// Select the JSON implementation to use.
    /// </summary>
    public override
        bool UseSystemTextJson => true;

    /// <summary>
    /// Number of rows per page.
    /// </summary>
    public override
        int PageSize => 100;

    /// <summary>
    /// Name of the provider.
    /// </summary>
    /// <remarks>
    /// Has no spaces.
    /// </remarks>
    public override
        string
        Name { get { return "DeepL"; } }

    /// <summary>
    /// Short name of the provider.
    /// </summary>
    /// <remarks>
    /// Has no spaces.
    /// </remarks>
    public override
        string
        DisplayName { get { return "DeepL"; } }

    /// <summary>
    /// Short name of the provider.
    /// </summary>
    /// <remarks>
    /// Has no spaces.
    /// </remarks>
    public override
        string
        ShortName { get { return "dpl"; } }

    /// <summary>
    /// Abbreviation of the provider.
    /// </summary>
    public override string
        Abbreviation { get { return "dpl"; } }


    /// <summary>
    /// Description of the provider.
    /// </summary>
    public override
        string
        Description { get { return "{res:fenladex_dpl_provider_description}"; } }


    /// <summary>
    /// Gets the data provider's URL of its documentation.
    /// </summary>
    /// <returns>Url where the documentation is published.</returns>
    public override
        string
        Documentation { get { return "https://developers.deepl.com/docs"; } }


    /// <summary>
    /// Platform URL of its technical documentation.
    /// </summary>
    /// <returns>Url where the technical documentation is published.</returns>
    public override
        string
        PlatformTechnicalDocumentationURL { get { return "https://developers.deepl.com/api-reference/openapi.yaml"; } }


    /// <summary>
    /// Platform technical support email address in case of problems.
    /// </summary>
    /// <returns>Email address for users to request support for the platform.</returns>
    public override
        string
        PlatformTechnicalSupportEmailAddress { get { return null; } }


    /// <summary>
    /// Url where platform technical support can be requested in case of problems.
    /// </summary>
    /// <returns>Url where users can request support for the platform.</returns>
    public override
        string
        PlatformTechnicalSupportUrl { get { return "https://support.deepl.com"; } }


    /// <summary>
    /// Platform technical support phone number in case of problems.
    /// </summary>
    /// <returns>Phone number for users to request support for the platform.</returns>
    public override
        string
        PlatformTechnicalSupportPhoneNumber { get { return null; } }

    /// <summary>
    /// Platform technical support Discord community.
    /// </summary>
    /// <returns>URL to a Discord community on the platform in case of problems.</returns>
    public override
        string
        PlatformTechnicalSupportDiscordCommunity { get { return null; } }


    /// <summary>
    /// Platform URL of its functional documentation.
    /// </summary>
    /// <returns>Url where the functional documentation is published.</returns>
    public override
        string
        PlatformFunctionalDocumentationURL { get { return "https://developers.deepl.com/docs/getting-started/quickstart"; } }


    /// <summary>
    /// Platform functional support email address in case of problems.
    /// </summary>
    /// <returns>Email address for users to request support for the platform.</returns>
    public override
        string
        PlatformFunctionalSupportEmailAddress { get { return null; } }


    /// <summary>
    /// Url where platform functional support can be requested in case of problems.
    /// </summary>
    /// <returns>Url where users can request support for the platform.</returns>
    public override
        string
        PlatformFunctionalSupportUrl { get { return "https://support.deepl.com"; } }


    /// <summary>
    /// Platform functional support phone number in case of problems.
    /// </summary>
    /// <returns>Phone number for users to request support for the platform.</returns>
    public override
        string
        PlatformFunctionalSupportPhoneNumber { get { return null; } }

    /// <summary>
    /// Platform functional support Discord community.
    /// </summary>
    /// <returns>URL to a Discord community on the platform in case of problems.</returns>
    public override
        string
        PlatformFunctionalSupportDiscordCommunity { get { return null; } }

    /// <summary>
    /// Marketplace initiatives to obtain additional apps on the platform.
    /// </summary>
    /// <returns>URL to a marketplace to obtain additional apps on the platform.</returns>
    public override
        string
        PlatformMarketplaceUrl { get { return null; } }

    /// <summary>
    /// Default user logon code, only when not specified.
    /// </summary>
    /// <remarks>
    /// Prefer user creation codes when mandatory for continued use within the data fabric, e.g. for
    /// monitoring and auditing infrastructure.
    /// </remarks>
    public override string
        DefaultUserLogonCode { get { return null; } }

    /// <summary>
    /// Default password to use when it is not specified.
    /// </summary>
    /// <remarks>
    /// Prefer user creation codes when mandatory for continued use within the data fabric, e.g. for
    /// monitoring and auditing infrastructure.
    /// </remarks>
    public override string
        DefaultPassword { get { return null; } }

    /// <summary>
    /// Indicates the editability of the logon code.
    /// </summary>
    public override
        Editability
        UserLogonCodeMode { get { return Editability.Editable; } }

    /// <summary>
    /// Indicates the editability of the password.
    /// </summary>
    public override
        Editability
        PasswordMode { get { return Editability.Auto; } }

    /// <summary>
    /// Identifier to use for adding as connection.
    /// </summary>
    public override
        Guid DefaultConnectionId { get { return Guid.Parse("6E4B2C1A-9D7F-4E3B-A5C8-2F1D0B9E7A34"); } }

    /// <summary>
    /// Label of the logon code when known.
    /// </summary>
    /// <remarks>
    /// Prefer user creation codes when mandatory for continued use within the data fabric, e.g. for
    /// monitoring and auditing infrastructure.
    /// </remarks>
    public override
        string
        UserLogOnCodeLabel { get { return null; } }


    /// <summary>
    /// Label of the password when known.
    /// </summary>
    /// <remarks>
    /// Prefer user creation codes when mandatory for continued use within the data fabric, e.g. for
    /// monitoring and auditing infrastructure.
    /// </remarks>
    public override
        string PasswordLabel
    { get { return "{res:fenladex_dpl_api_key}"; } }


    /// <summary>
    /// Hint of the password when known.
    /// </summary>
    /// <remarks>
    /// Prefer user creation codes when mandatory for continued use within the data fabric, e.g. for
    /// monitoring and auditing infrastructure.
    /// </remarks>
    public override
        string
        PasswordHint { get { return "{res:fenladex_dpl_api_key_hint}"; } }

    /// <summary>
    /// Icon resource name (16x16) to indicate this provider in dictionaries (use '_32' for large icons at
    /// 32x32).
    /// </summary>
    public override
        string
        IconResourceName16 { get { return "deepl_16.png"; } }

    /// <summary>
    /// Icon resource name (32x32) to indicate this provider in dictionaries (use '_16' for small icons at
    /// 16x16).
    /// </summary>
    public override
        string
        IconResourceName32 { get { return "deepl_32.png"; } }

    /// <summary>
    /// Hint of the logon code when known.
    /// </summary>
    public override
        string
        UserLogonCodeHint { get { return null; } }

    /// <summary>
    /// Documentation URL.
    /// </summary>
    public override
        string DocumentationURL { get { return null; } }

    /// <summary>
    /// Implementation URL for downloading the software.
    /// </summary>
    public override
        string DownloadImplementationURL { get { return null; } }

    /// <summary>
    /// When true, indicates this data source is allowed to be used in production. Otherwise, a warning is
    /// given.
    ///
    /// Even when true is returned, agreements must be made with the backend data source to use the
    /// production environment of the backend.
    /// </summary>
    public override bool
        IsProductionUseAllowed { get { return true; } }

    /// <summary>
    /// Data within this data source is not meant to be used with an individual identifier.
    ///
    /// And thus never has an exception for publicly available data sources with personal data.
    /// </summary>
    public override bool
        IsPublicDataSource
    { get { return false; } }



    /// <summary>
    /// The discretion applicable to each platform service (like tags, attachments, journal, events).
    /// </summary>
    public override IReadOnlyDictionary<string, DiscretionType>
        AssessedDiscretionTypes =>
        DiscretionLookup.ColumnDiscretionTypes;

    /// <summary>
    /// When true, no license is required to use this community capable provider.
    /// </summary>
    public override
        bool IsCommunityEdition { get { return true; } }

    /// <summary>
    /// When true, the maximum number of joins of this provider is increased. This could lead to reaching
    /// platform maximum number of joins limitations.
    ///
    /// For example, when the feature set of the provider enables low-level functionality.
    /// </summary>
    public override bool
        IsInfluencerMaximumNumberOfJoins { get { return true; } }

    /// <summary>
    /// Supported version of the EDM.
    /// </summary>
    public override int?
        SupportedEdmVersion =>
        null;

    private string ExplicitApiKey
    {
        get { return afke; }
        set { afke = value; }
    }

    private string DefaultReportingTag
    {
        get { return requestTag; }
        set { requestTag = value; }
    }

    internal int MaxRequestSizeBytes
    {
        get { return maxRequestSizeBytes; }
        set { maxRequestSizeBytes = value; }
    }

    #endregion

    /// <summary>
    /// Whether the use of the object is licensed.
    /// </summary>
    public override bool
        IsObjectUseLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject)
    {
        // Every object may be used; no license check is made here.
        return true;
    }

    private static object
        StartVoiceTranslateJob(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            Dictionary<string, object> arguments,
            IDataProvider dataProvider,
            object tag)
    {
        // The data provider passed in must resolve to this provider type, because its request
        // helpers are used below.
        DeepLProvider deepLProvider = ToDeepLProvider(owner, executionOptions, dataProvider);

        // The file bytes are read before the job is created so their length can be declared in
        // "content_length", and the same bytes are uploaded afterwards.
        byte[] contents = GetRequiredBytes(owner, executionOptions, arguments, FileContentsField);
        // "targets" must be JSON text. It is parsed before any request, so malformed JSON throws
        // and no job is created.
        JsonNode targetsNode = JsonNode.Parse(GetRequiredArgument(owner, executionOptions, arguments, "targets"));

        var body = new JsonObject {
            ["source_file"] = new JsonObject {
                ["name"] = GetRequiredArgument(owner, executionOptions, arguments, "file_name"),
                ["content_type"] = GetRequiredArgument(owner, executionOptions, arguments, "content_type"),
                ["content_length"] = (long)contents.Length
            },
            ["targets"] = targetsNode
        };

        // "parameters" is added only when a source language is given; otherwise the key is absent
        // from the body rather than null.
        string sourceLanguage = GetOptionalArgument(owner, executionOptions, arguments, "source_language");
        if (sourceLanguage != null)
        {
            body["parameters"] = new JsonObject {
                ["source_language"] = sourceLanguage
            };
        }

        JsonNode responseNode = deepLProvider.SendJsonRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            "deepl_voice.start_translate_job",
            "POST",
            "/v1/jobs/voice/translate",
            body,
            null);

        string uploadUrl = JsonHelpers.GetPropertyText(responseNode, "upload_url");
        string signature = JsonHelpers.GetPropertyText(responseNode, "signature");

        // The upload happens only when the response has both an upload URL and a signature. If
        // either is missing, no bytes are sent, but the job id is still returned.
        if (uploadUrl != null && signature != null)
        {
            // The upload request carries the returned signature as its authorization, not the API
            // key.
            deepLProvider.UploadFileContents(
                owner,
                executionOptions,
                sqlExecutionStep,
                "deepl_voice.start_translate_job upload",
                uploadUrl,
                contents,
                "application/octet-stream",
                new Dictionary<string, string> {
                    ["Authorization"] = "DeepL-Signature " + signature
                });
        }

        // The job id from the creation response is the only value returned to the caller.
        return JsonHelpers.GetPropertyText(responseNode, "job_id");
    }

    private static IEnumerable<ISparseArray>
        CreateStreamSparseArrays(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SparseArrayPool sparseArrayPool,
            JsonNode session)
    {
        // The result is exactly one row of three values, in this order: streaming URL, token,
        // session id.
        return new[]
        {
            SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                3,
                sparseArrayPool,
                JsonHelpers.GetPropertyText(session, "streaming_url"),
                JsonHelpers.GetPropertyText(session, "token"),
                JsonHelpers.GetPropertyText(session, "session_id"))
        };
    }

    private static object
        CreateRealtimeSession(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            Dictionary<string, object> arguments,
            IDataProvider dataProvider,
            object tag)
    {
        // Requests go through the resolved provider instance, so they use its key, base URL and
        // default reporting tag.
        DeepLProvider deepLProvider = ToDeepLProvider(owner, executionOptions, dataProvider);

        // Only the source media content type is required; every other setting is optional.
        var body = new JsonObject {
            ["source_media_content_type"] = GetRequiredArgument(owner, executionOptions, arguments, "source_media_content_type")
        };

        foreach (string fieldName in new[]
        {
            "source_language",
            "source_language_mode",
            "message_format",
            "target_media_content_type",
            "target_media_voice",
            "spoken_terms_id",
            "glossary_id",
            "formality"
        })
        {
            // Optional settings are copied only when supplied, so an omitted setting is left out
            // of the JSON instead of being sent as null.
            string fieldValue = GetOptionalArgument(owner, executionOptions, arguments, fieldName);
            if (fieldValue != null)
            {
                body[fieldName] = fieldValue;
            }
        }

        foreach (string listName in new[]
        {
            "target_languages",
            "target_media_languages",
            "glossary_ids"
        })
        {
            string listValue = GetOptionalArgument(owner, executionOptions, arguments, listName);
            if (listValue != null)
            {
                var array = new JsonArray();
                // Lists are comma separated. Each entry is trimmed and empty entries are dropped.
                // For example, "de, fr,,en-GB " becomes ["de","fr","en-GB"]. A value such as ","
                // still sends an empty array, because the key is set whenever an argument is
                // given.
                foreach (string entry in listValue.Split(','))
                {
                    if (entry.Trim().Length > 0)
                    {
                        array.Add(entry.Trim());
                    }
                }

                body[listName] = array;
            }
        }

        // A blank tag falls back to the configured default in GetReportingTagHeaders.
        var reportingTag = GetOptionalArgument(owner, executionOptions, arguments, "reporting_tag");

        JsonNode sessionNode = deepLProvider.SendJsonRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            "deepl_voice.create_realtime_session",
            "POST",
            "/v3/voice/realtime",
            body,
            deepLProvider.GetReportingTagHeaders(reportingTag));

        // The session response is returned as the same single three-value row that a reconnect
        // returns.
        return CreateStreamSparseArrays(
            owner,
            executionOptions,
            sparseArrayPool,
            sessionNode);
    }

    private static object
        ReconnectRealtimeSession(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            Dictionary<string, object> arguments,
            IDataProvider dataProvider,
            object tag)
    {
        DeepLProvider deepLProvider = ToDeepLProvider(owner, executionOptions, dataProvider);
        string token = GetRequiredArgument(owner, executionOptions, arguments, "token");

        // The token goes into the query string escaped, and no body is sent. The call is marked as
        // data-changing and is not retried after an error. No reporting-tag header is added on
        // reconnect.
        JsonNode sessionNode = deepLProvider.SendJsonRequest(
            owner,
            executionOptions,
            sqlExecutionStep,
            "GET",
            "/v3/voice/realtime?token=" + EscapeId(token),
            null,
            true,
            false,
            deepLProvider.GetCacheSettings2(owner, executionOptions),
            null,
            null,
            null,
            null,
            true,
            @"deepl_voice.reconnect_realtime_session");

        // A reconnect yields the same row shape as a new session, so callers can treat both alike.
        return CreateStreamSparseArrays(
            owner,
            executionOptions,
            sparseArrayPool,
            sessionNode);
    }

    /// <summary>
    /// Returns the attributes of the data provider based on the specified parameters.
    /// </summary>
    /// <remarks>
    /// The provider attributes define various characteristics and capabilities
    /// of a data provider, such as connection settings, limitations, and supported protocols.
    ///
    /// The returned ProviderAttributes object can be used to manage data providers and determine
    /// their supported features and constraints.
    /// </remarks>
    /// <param name="owner">GlobalState necessary for caching with timeout.</param>
    /// <param name="executionOptions">Execution context.</param>
    /// <param name="sqlExecutionStep">The SQL execution step to perform. Contains optional data like the text being parsed and file name.</param>
    /// <returns>The attributes of the data provider.</returns>
    public override
        ProviderAttributes
        GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
    {
        var myAttributes =
            base.
                GetProviderAttributes(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

        myAttributes
            .Add(
                owner,
                executionOptions,
                new ProviderAttribute<string>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DeepLProvider),
                    "admin-api-key",
                    "{res:fenladex_dpl_attr_admin_api_key}",
                    "{res:fenladex_dpl_attr_admin_api_key_desc}",
                    null,
                    (_, _, _sqlExecutionStep) => null,
                    GetFirstSetting,
                    SetFirstSetting,
                    allowSetFromSetStatement: false,
                    allowSetFromConnectionString: true,
                    allowSetFromProviderFile: true,
                    allowSetFromLogOn: true,
                    valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Obfuscate,
                    displayOrder: ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 10,
                    category: ProviderAttributeCategories.Authentication
                )
            );

        // The reporting tag set here becomes the default used when a call passes no tag of its
        // own.
        myAttributes
            .Add(
                owner,
                executionOptions,
                new ProviderAttribute<string>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DeepLProvider),
                    "reporting-tag",
                    "{res:fenladex_dpl_attr_reporting_tag}",
                    "{res:fenladex_dpl_attr_reporting_tag_desc}",
                    null,
                    (_, _, _sqlExecutionStep) => null,
                    GetSecondSetting,
                    SetSecondSetting,
                    allowSetFromSetStatement: true,
                    allowSetFromConnectionString: true,
                    allowSetFromProviderFile: true,
                    allowSetFromLogOn: false,
                    valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                    displayOrder: ProviderAttributeCategories.Behaviour.DisplayOrderBandStart + 10,
                    category: ProviderAttributeCategories.Behaviour
                )
            );

        // The default of 0 is what is read when nothing is configured.
        myAttributes
            .Add(
                owner,
                executionOptions,
                new ProviderAttribute<long>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DeepLProvider),
                    "max-billed-characters",
                    "{res:fenladex_dpl_attr_max_billed_characters}",
                    "{res:fenladex_dpl_attr_max_billed_characters_desc}",
                    null,
                    (_, _, _sqlExecutionStep) => 0L,
                    GetFirstLongSetting,
                    SetFirstLongSetting,
                    allowSetFromSetStatement: true,
                    allowSetFromConnectionString: true,
                    allowSetFromProviderFile: true,
                    allowSetFromLogOn: false,
                    valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                    displayOrder: ProviderAttributeCategories.Behaviour.DisplayOrderBandStart + 20,
                    category: ProviderAttributeCategories.Behaviour
                )
            );

        // This attribute is read-only because it has no setter. It is reported for observability
        // and placed at +21 so it sorts directly after the maximum at +20.
        myAttributes
            .Add(
                owner,
                executionOptions,
                new ProviderAttribute<long>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DeepLProvider),
                    "billed-characters",
                    "{res:fenladex_dpl_attr_billed_characters}",
                    "{res:fenladex_dpl_attr_billed_characters_desc}",
                    null,
                    (_, _, _sqlExecutionStep) => 0L,
                    GetSecondLongSetting,
                    null,
                    allowSetFromSetStatement: false,
                    allowSetFromConnectionString: false,
                    allowSetFromProviderFile: false,
                    allowSetFromLogOn: false,
                    valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                    displayOrder: ProviderAttributeCategories.Behaviour.DisplayOrderBandStart + 21,
                    category: ProviderAttributeCategories.Behaviour
                )
            );

        // Its default of 120000 matches the initial value of the backing field.
        myAttributes
            .Add(
                owner,
                executionOptions,
                new ProviderAttribute<int>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(DeepLProvider),
                    "max-request-size-bytes",
                    "{res:fenladex_dpl_attr_max_request_size}",
                    "{res:fenladex_dpl_attr_max_request_size_desc}",
                    null,
                    (_, _, _sqlExecutionStep) => 120000,
                    GetCountSetting,
                    SetCountSetting,
                    allowSetFromSetStatement: true,
                    allowSetFromConnectionString: true,
                    allowSetFromProviderFile: true,
                    allowSetFromLogOn: false,
                    valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                    displayOrder: ProviderAttributeCategories.Performance.DisplayOrderBandStart + 10,
                    category: ProviderAttributeCategories.Performance
                )
            );

        return myAttributes;
    }

    /// <summary>
    /// Check if the URLs to be used are set.
    /// </summary>
    public override void
        CheckUrls(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Configure URLs of DeepL provider.",
            "itgendpl001",
            LoggingLevel.Debug);

        // Only an empty base URL is derived from the key; a base URL that is already set is kept
        // as is, whatever the key looks like.
        if (string.IsNullOrEmpty(ApiBaseUrl))
        {
            // A key whose trimmed value ends in ":fx" selects the free endpoint. The test is
            // ordinal and case-sensitive, so ":FX" does not count. A null password gives false and
            // so the paid endpoint. For example, "abc123:fx " selects api-free.deepl.com and
            // "abc123" selects api.deepl.com.
            var keyIsFreePlan =
                Password?.
                    Trim().
                    EndsWith(
                        ":fx",
                        StringComparison.Ordinal)
                ?? false;

            SetApiBaseUrl(
                owner,
                executionOptions,
                keyIsFreePlan
                    ? "https://api-free.deepl.com"
                    : "https://api.deepl.com");
        }

        // The base check runs after the URL is chosen, so it sees the derived base URL rather than
        // an empty one.
        base.
            CheckUrls(
                owner,
                executionOptions,
                sqlExecutionStep);
    }


    /// <summary>
    /// Logs in with the specified credentials.
    /// </summary>
    /// <remarks>
    /// Additionally, it also determines whether the data source is reachable.
    /// </remarks>
    /// <param name="owner">GlobalState necessary for caching with timeout.</param>
    /// <param name="executionOptions">Execution context.</param>
    /// <param name="sqlExecutionStep">The SQL execution step to perform. Contains optional data like the text being parsed and file name.</param>
    /// <param name="credentials">The credentials to use for logging in, or null to use the default.</param>
    /// <returns>True on a successful login, false otherwise.</returns>
    protected override bool
        Login(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Credentials? credentials)
    {
        var response =
            HttpWorker.
                GetInternal(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this,
                    "/v2/usage",
                    null,
                    "application/json",
                    null,
                    null,
                    "DEFAULT",
                    GetCacheSettings2(owner, executionOptions),
                    "usage",
                    true,
                    true,
                    null,
                    null,
                    null,
                    false,
                    out ExecutionStatistics? executionStatistics,
                    out ODataErrorProcessingInstructions httpErrorProcessingInstructions,
                    null,
                    true);

        // Only 403 Forbidden counts as a refused key. Missing statistics or any other status falls
        // through and counts as a successful login.
        if (executionStatistics is not null &&
            executionStatistics.ResponseStatusCode == HttpStatusCode.Forbidden)
        {
            // The response body is shortened to 512 characters so a large error page does not
            // flood the trace.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "DeepL refused the key: " + response?.CutOutWithEllipsis(512),
                "itgendpl026",
                LoggingLevel.Error);

            return false;
        }

        // The usage response is also parsed for its "end_time" value, so one call both checks the
        // key and records when usage was last refreshed.
        usageRefreshedAt = JsonHelpers.GetPropertyDate(JsonHelpers.ParseJson(response), "end_time");

        return true;
    }

    /// <summary>
    /// Things to do after completion opening the provider.
    /// </summary>
    protected override void
        OnAfterOpenInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string context)
    {
        // The base work runs first; the user language and identity are set after it.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post login info on DeepL provider.",
            "itgendpl002",
            LoggingLevel.Debug);

        // The user language is always "en"; nothing from the service is consulted here.
        SetUserLanguageCode(
            owner,
            executionOptions,
            "en");

        // Only a shortened checksum of the key is used as the identity, so the raw key does not
        // appear in the user information or the data container ID. If the checksum is null, both
        // become just "deepl/".
        var keyMd5Short = Encryption.DetermineChecksum(owner, executionOptions, Password)?.CutOutWithEllipsis(8);
        SetUserInformation(
            owner,
            executionOptions,
            new UserInformation(
                owner,
                executionOptions,
                null,
                "deepl/" + keyMd5Short,
                GetUserLanguageCode(owner, executionOptions)));
        
        // The container ID is built from the same key checksum as the user information, so the
        // same key always maps to the same container.
        SetDataContainerId(owner, executionOptions, () => "deepl/" + keyMd5Short);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"DeepL data container ID is '{DataContainerId}'.",
            "itgendpl003",
            LoggingLevel.Debug);
    }

    /// <summary>
    /// Adds the needed API key.
    /// </summary>
    protected override void
        AddAuthenticationToRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IDraritixHttpRequest request)
    {
        // The password is trimmed because it is the API key, so stray whitespace from data entry
        // does not end up in the header.
        request.Headers.Add("Authorization", $"DeepL-Auth-Key {Password?.Trim()}");
    }

    /// <summary>
    /// Resource key for message details (not summary) for authentication failures.
    /// </summary>
    /// <returns>Key to be looked up in provider language.</returns>
    protected override string
        GetInvalidPasswordMessage()
    {
        return "fenladex_dpl_incorrect_key";
    }

    /// <summary>
    /// Determine headers indicative for the remote invocation.
    /// </summary>
    /// <param name="owner">GlobalState necessary for caching with timeout.</param>
    /// <param name="executionOptions">Execution context.</param>
    /// <param name="httpHeaders">Headers for which to determine correlation identifiers.</param>
    /// <returns>Key(s) with value(s), separated by comma.</returns>
    public override string?
        GetRemoteCorrelationIds(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Dictionary<string, string>? httpHeaders)
    {
        return
            GetTraceIdFromHeaders(httpHeaders);
    }

    private static string? GetTraceIdFromHeaders(Dictionary<string, string>? httpHeaders)
    {
        if (httpHeaders == null)
        {
            return null;
        }

        foreach (var kvp in httpHeaders)
        {
            // Header names are matched case-insensitively whatever comparer the dictionary uses.
            // The first match wins.
            if (string.Equals(kvp.Key, "X-Trace-ID", System.StringComparison.OrdinalIgnoreCase))
            {
                return kvp.Value;
            }
        }

        return null;
    }

    internal
        CacheSettings
        GetCacheSettings2(
            GlobalState owner,
            ExecutionOptions executionOptions)
    {
        // These settings start from the predefined set with all user caching disabled. Both the
        // login usage check and the realtime reconnect use them.
        return
            PredefinedCacheSettings
                .AllUserDisabledSettings
                .ClonePredefinedAndMerge(
                    owner,
                    executionOptions,
                    CacheType.Temporary,
                    this.IsPublicDataSource);
    }

    internal
        CacheSettings
        GetCacheSettingsForRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DeepLOperation operation)
    {
        // The settings come from the execution options only; the operation argument is not
        // consulted.
        return
            HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
                owner,
                executionOptions,
                IsPublicDataSource);
    }

    internal
        Dictionary<string, string>
        GetAuthorizationHeaders()
    {
        // An explicit API key takes precedence over the password and is used untrimmed. Only the
        // password is trimmed.
        var apiKey = ExplicitApiKey ?? Password?.Trim();

        return
            new Dictionary<string, string> {
                { "Authorization", $"DeepL-Auth-Key {apiKey}" }
            };
    }

    internal
        Dictionary<string, string>?
        GetReportingTagHeaders(string reportingTag)
    {
        // A null or whitespace-only argument falls back to the default tag. A supplied tag is
        // trimmed, so " team-a " is sent as "team-a"; the default tag is used untrimmed.
        var candidateTag =
            string.IsNullOrWhiteSpace(reportingTag)
                ? DefaultReportingTag
                : reportingTag.Trim();

        // When neither an argument nor a default tag is set, null is returned and no reporting-tag
        // header is sent.
        if (string.IsNullOrEmpty(candidateTag))
        {
            return null;
        }

        return
            new Dictionary<string, string> {
                { "X-DeepL-Reporting-Tag", candidateTag }
            };
    }

    /// <summary>
    /// Sends one request and returns the raw response text. The statistics come back through the
    /// out parameter on both paths.
    /// </summary>
    internal
        string
        SendHttpRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string method,
            string url,
            byte[]? contents,
            string? contentType,
            bool useApiChangingData,
            bool retryAfterError,
            bool provideApiMaterializationAdvance,
            Dictionary<string, string> headers,
            CacheSettings cacheSettings,
            ObjectDefinition? objectDefinition,
            QueryObject queryObject,
            ParameterList parameterList,
            out ExecutionStatistics? executionStatistics,
            string? providerObjectName = null,
            string? application = null)
    {
      try
      {
        // The comparison is ordinal and case-sensitive. Only the exact text "GET" takes the GET
        // path; anything else, including "get", is sent through Post with the method passed on
        // unchanged.
        if (string.Equals(
            method,
            "GET",
            StringComparison.Ordinal))
        {
            var result = HttpWorker.GetInternal(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                url,
                headers,
                "application/json",
                objectDefinition,
                queryObject,
                "DEFAULT",
                cacheSettings,
                providerObjectName,
                retryAfterError,
                false,
                parameterList,
                null,
                null,
                true,
                out ExecutionStatistics? executionStatisticsTyped,
                out ODataErrorProcessingInstructions httpErrorProcessingInstructions,
                null,
                provideApiMaterializationAdvance);

            // Both branches must assign the out statistics before they return.
            executionStatistics = executionStatisticsTyped;

            return result;
        }
        else
        {
            // A data-changing request goes out as "WRITE" and any other as "READ". On the GET path
            // this flag is not used.
            var result =
                HttpWorker
                    .Post(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        this,
                        useApiChangingData ? "WRITE" : "READ",
                        url,
                        headers,
                        contents,
                        null,
                        cacheSettings,
                        objectDefinition,
                        queryObject,
                        retryAfterError,
                        parameterList,
                        out ExecutionStatistics? createStatistics,
                        out ODataErrorProcessingInstructions httpErrorProcessingInstructions,
                        "application/json",
                        contentType,
                        provideApiMaterializationAdvance,
                        false,
                        null,
                        method,
                        providerObjectName,
                        true,
                        null,
                        application);

            executionStatistics = createStatistics;

            return result;
        }
      }
      catch (DraritixHttpException exception) when (exception.ResponsePayload != null)
      {
        // An error answer of DeepL is raised with its message code and text (GetErrorFromResponseContent); one it
        // gives none for as it came.
        Exception refusal = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, exception.ResponsePayload.Payload, objectDefinition, queryObject, null, exception.ResponsePayload, parameterList, url, DateTime.UtcNow)?.GetException(owner, executionOptions, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) ?? providerObjectName);

        if (refusal == null)
        {
          throw;
        }

        throw refusal;
      }
    }

    /// <summary>
    /// Serializes the body, sends it and parses the response as JSON.
    /// </summary>
    internal
        JsonNode
        SendJsonRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string method,
            string url,
            JsonNode body,
            bool useApiChangingData,
            bool retryAfterError,
            CacheSettings cacheSettings,
            ObjectDefinition? objectDefinition,
            QueryObject? queryObject,
            ParameterList? parameterList,
            Dictionary<string, string>? headers = null,
            bool provideApiMaterializationAdvance = true,
            string? providerObjectName = null)
    {
        // A null body sends no content and no content type, which is how GET calls such as the
        // reconnect go out. Otherwise the body is sent as UTF-8 bytes to match the declared
        // charset.
        var contents = body == null ? null : JsonHelpers.ToUtf8Bytes(body);

        // The statistics from the call are discarded here; only the parsed response is returned.
        return JsonHelpers.ParseJson(
            SendHttpRequest(
                owner,
                executionOptions,
                sqlExecutionStep,
                method,
                url,
                contents,
                body == null ? null : "application/json; charset=utf-8",
                useApiChangingData,
                retryAfterError,
                provideApiMaterializationAdvance,
                headers,
                cacheSettings,
                objectDefinition,
                queryObject,
                parameterList,
                out var executionStatistics,
                providerObjectName,
                null));
    }
}

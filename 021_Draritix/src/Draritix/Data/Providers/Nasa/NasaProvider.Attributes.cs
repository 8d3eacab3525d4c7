/*
 * Connects the public NASA REST API to the JSON-over-HTTP provider pipeline, with fixed metadata,
 * no login or credentials, no partitions and an unencrypted HTTP disk cache. CheckUrls sets the
 * API base address before the base class checks its URLs, and OnAfterOpenInternal then fixes the
 * data container ID and an English, anonymous user. For each query, GetServerSideFilters rewrites
 * datetime parameters, fills {name} placeholders in the service URL from parameters, enforces the
 * table function's parameter count and gathers filters, producing one request URL.
 * ReadDataFromJsonToken turns each JSON response token into rows, and GetErrorFromResponseContent
 * maps JSON error bodies to OData3Error results. Update and delete URLs are built by appending the
 * single primary key filter value to the service URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.Nasa.Errors;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Nasa;

/// <summary>
/// NASA data API implementation.
/// </summary>
public partial class NasaProvider : JsonProviderFromHttpBase
{
    private static readonly DateTime DRIVER_CREATED_ON = new(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2017, 12, 27);

    /// <summary>
    /// Response header names read only by GetRemoteCorrelationIds to report request IDs.
    /// </summary>
    private const string UmbrellaRequestIdHeader = @"X-Api-Umbrella-Request-Id";
    private const string VcapRequestIdHeader = @"X-Vcap-Request-Id"; // As required by NASA support.

    #region JsonProviderFromHttpBase overrides

    #region Configuration

    /// <summary>
    /// One config instance per provider, returned by the HttpWorkerConfig override so every request
    /// of this provider shares it.
    /// </summary>
    private readonly Http.HttpWorkerConfig httpWorkerConfig = new NoEncryptionHttpWorkerConfig();

    /// <summary>
    /// Create a new NASA provider.
    /// </summary>
    public NasaProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <inheritdoc />
    protected override Http.HttpWorkerConfig HttpWorkerConfig => httpWorkerConfig;

    /// <inheritdoc />
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

    /// <inheritdoc />
    public override string DiscoveryGroupName => "{res:fenladex_public_data}";

    /// <inheritdoc />
    public override int DiscoveryGroupSortingOrder => 8000;

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName16 => @"open_data_16.png";

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName32 => @"open_data_32.png";

    /// <inheritdoc />
    public override int DiscoveryDatabaseSortingOrder => 2610;

    /// <inheritdoc />
    public override string Name => "Nasa";

    /// <inheritdoc />
    public override string DisplayName => "NASA";

    /// <inheritdoc />
    public override string ShortName => "nasa";

    /// <inheritdoc />
    public override string Abbreviation => "nsa";

    /// <inheritdoc />
    public override string Description => "{res:fenladex_nasa_provider_description}";

    /// <inheritdoc />
    public override string Documentation => null;

    /// <inheritdoc />
    public override string PlatformTechnicalDocumentationURL => @"https://api.nasa.gov/api.html#NeoWS";

    /// <inheritdoc />
    public override string PlatformTechnicalSupportEmailAddress => null;

    /// <inheritdoc />
    public override string PlatformTechnicalSupportUrl => null;

    /// <inheritdoc />
    public override string PlatformTechnicalSupportPhoneNumber => null;

    /// <inheritdoc />
    public override string PlatformTechnicalSupportDiscordCommunity => null;

    /// <inheritdoc />
    public override string PlatformFunctionalDocumentationURL => null;

    /// <inheritdoc />
    public override string PlatformFunctionalSupportEmailAddress => null;

    /// <inheritdoc />
    public override string PlatformFunctionalSupportUrl => null;

    /// <inheritdoc />
    public override string PlatformFunctionalSupportPhoneNumber => null;

    /// <inheritdoc />
    public override string PlatformFunctionalSupportDiscordCommunity => null;

    /// <inheritdoc />
    public override string PlatformMarketplaceUrl => null;

    /// <inheritdoc />
    public override string DocumentationURL => "https://api.nasa.gov/api.html#NeoWS";

    /// <inheritdoc />
    public override string DefaultUserLogonCode => null;

    /// <inheritdoc />
    public override string DefaultPassword => null;

    /// <inheritdoc />
    public override Editability UserLogonCodeMode => Editability.Hidden;

    /// <inheritdoc />
    public override Editability PasswordMode => Editability.Hidden;

    /// <inheritdoc />
    public override Guid DefaultConnectionId => Guid.Parse("1d13fecc-762b-45d3-a2f1-5443bbb860fe");

    /// <inheritdoc />
    public override string UserLogOnCodeLabel => null;

    /// <inheritdoc />
    public override string PasswordLabel => null; // No license keys needed.

    /// <inheritdoc />
    public override string PasswordHint => null;

    /// <inheritdoc />
    public override string IconResourceName16 => @"nasa_16.png";

    /// <inheritdoc />
    public override string IconResourceName32 => @"nasa_32.png";

    /// <inheritdoc />
    public override string UserLogonCodeHint => null; // No license keys needed.

    /// <inheritdoc />
    public override string DownloadImplementationURL => null; // No other interface included.

    #endregion

    #region Implementation

    private string pendingHeaderValue;

    private string StoredText
    {
        get => pendingHeaderValue;
        set => pendingHeaderValue = value;
    }

    /// <inheritdoc cref="IsObjectUseLicensed" />
    public override bool IsObjectUseLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject)
    {
        return true;
    }

    /// <inheritdoc />
    public override bool IsProductionUseAllowed => true;

    /// <inheritdoc />
    public override bool IsPublicDataSource => true;

    /// <inheritdoc />
    public override bool IsCommunityEdition => false;

    /// <inheritdoc />
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <inheritdoc />
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The base address must be set before base.CheckUrls runs, so that the base class works
        // with this address rather than an unset one.
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of NASA provider.", "itgennpr003");

        SetApiBaseUrl(owner, executionOptions, @"https://api.nasa.gov/");

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <inheritdoc />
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
        // Bodies that cannot be JSON skip parsing entirely and fall through to the logged null
        // result.
        if (DataUtility.IsTextPossiblyJson(responseText))
        {
            // The object definition is null during login, so the qualified name passed to the
            // error is then null too.
            var fullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep); // Undefined during login.

            Errors.Error error;
            try
            {
                error =
                    JsonConvert.DeserializeObject<Errors.Error>(
                        responseText,
                        BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception exc)
            {
                // The response, cut to at most 4096 characters, is attached to the exception data
                // before rethrowing, so a parse failure still shows which body caused it.
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-nasa-error-json", responseText?.CutOutWithEllipsis(4096));
                throw;
            }

            // Deserializing the JSON literal null yields a null object, which is treated like
            // unmappable text below.
            if (error != null)
            {
                // Only code and msg are carried over; the remaining OData error details are passed
                // as null.
                var errorResult = new OData3Error(
                    owner, executionOptions,
                    error.code,
                    error.msg,
                    null,
                    null,
                    null,
                    occurredUtc,
                    Name, fullQualifiedName, partitionCode);

                DraritixTrace.WriteLine(owner, executionOptions, "Mapped NASA error to " + errorResult.Label + ", from " + responseText?.CutOutWithEllipsis(512), "itgennpr006");

                // A mapped error is returned as processing instructions; any other case ends with
                // a null return after an error-level trace.
                return new ODataErrorProcessingInstructions(errorResult);
            }
        }

        // System error during login, etc.
        DraritixTrace.WriteLine(
            owner, executionOptions,
            "Could not map text to NASA error: " + responseText?.CutOutWithEllipsis(512), "itgennpr007", LoggingLevel.Error);

        return null;
    }

    /// <inheritdoc />
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true; // No login needed.

    /// <inheritdoc />
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
    }

    /// <inheritdoc />
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // The base open logic runs first; the container ID and user information set here come
        // after it.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on NASA provider.", "itgennpr004");

        // The data container ID is a constant because the provider has no tenants or partitions to
        // tell apart.
        SetDataContainerId(owner, executionOptions, () => @"nasa.gov");

        var languageCode = "en";
        var userIdentifier = (string)null;
        var userDescription = (string)null;
        // With no login there is no user to query, so the language is fixed to English and the
        // user identifier and description stay null.
        SetUserLanguageCode(owner, executionOptions, languageCode);
        SetUserInformation(
            owner,
            executionOptions,
            new UserInformation(owner, executionOptions, userIdentifier, userDescription, languageCode)
        );

        // No partitions.

        DraritixTrace.WriteLine(owner, executionOptions, "Data container ID is '" + DataContainerId + "'.", "itgennpr005");
    }

    /// <inheritdoc />
    protected override void GetServerSideFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string dataObject,
        string requestedObject,
        ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>> clientSideFilters,
        out string[] serviceUrls)
    {
        // Every parameter whose DotnetDataType is datetime is rewritten in place, so later
        // placeholder filling sees the normalized text.
        if (parameters is { Count: > 0 })
        {
            foreach (var parameter in parameters)
            {
                if (parameter.DotnetDataType == "datetime")
                {
                    // The value's text is parsed with DateTime.Parse under the current culture and
                    // rewritten as four-digit year, two-digit month and two-digit day joined by
                    // dashes; a null value throws itgennpr009 naming the parameter, and
                    // unparseable text throws from DateTime.Parse.
                    parameter.Value = DateTime.Parse(parameter.Value?.ToString() ?? throw new DraritixSystemException(owner, executionOptions, "itgennpr009", "Missing value of datetime parameter '" + parameter.Name + "'.")).ToString("yyyy-MM-dd");
                }
            }
        }

        var serverSideFilterUrl = baseServiceUrl;

        // Determine whether URL contains placeholders and replace parameters with placeholder.
        Regex placeholderPattern = new("{.*?}");
        var placeholderFilter = placeholderPattern.Matches(serverSideFilterUrl);

        if (placeholderFilter is { Count: > 0 })
        {
            foreach (Match item in placeholderFilter)
            {
                // Both braces become spaces that are then trimmed away, so the match
                // "{start_date}" yields the parameter name start_date.
                var key = item.ToString().Replace('{', ' ');
                key = key.Replace('}', ' ');
                key = key.TrimAllWhitespaces();

                // Placeholders with no parameter of that name are left in the URL unchanged.
                if (parameters?.Contains(key) == true)
                {
                    // With several parameters of the same name, the first one supplies the value.
                    var value =
                        parameters
                            .Where(i => i.Name == key)
                            .First()
                            .Value
                            ?.ToString();

                    // Every occurrence of the placeholder is replaced; a null value makes
                    // string.Replace delete the placeholder text.
                    serverSideFilterUrl = serverSideFilterUrl.Replace(item.ToString(), value);
                }
            }
        }

        // The separator depends on whether the base URL already has a query string, so that the
        // parameter appended later is added to it instead of starting a second one.
        if (baseServiceUrl.Contains("?"))
        {
            serverSideFilterUrl += "&";
        }
        else
        {
            serverSideFilterUrl += "?";
        }

        // The count check runs after the URL has been built, so a mismatch only surfaces here; for
        // example, a function declaring two parameters and called with one throws itgennpr002 with
        // needed 2 and supplied 1.
        var expectedParameterCount = parameters?.Count ?? 0;
        var neededParameterCount = objectDefinition.TableFunctionParameters?.Count ?? 0;

        if (neededParameterCount != expectedParameterCount)
        {
            throw
                new ValidationException(
                    owner, executionOptions,
                    "itgennpr002",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_npr002_user_message_par3")
                        .FormatSafe(
                            objectDefinition.TableName,
                            neededParameterCount,
                            expectedParameterCount),
                    neededParameterCount != 0
                        ? Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1").FormatSafe(objectDefinition.TableFunctionParameters?.ToString(", ", null, "(no name)", "(no parameters)", false))
                        : null);
        }

        // Without filters clientSideFilters is null; with filters it starts as an empty dictionary
        // sized by the filter count.
        if (queryObject is { FilterGroups: { } } && queryObject.HasAnyFilter)
        {
            clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

            // When filters are combined with anything other than AND, nothing is added and the
            // dictionary stays empty but not null.
            if (queryObject.AreAllFiltersAnd)
            {
                // Convenient since ServerSideFilterGroupHelper does not support all OData options.
                foreach (var filter in queryObject.FilterGroups)
                {
                    GetServerSideFiltersRecursive(owner, executionOptions, filter, fields, dataObject, clientSideFilters);
                }
            }
        }
        else
        {
            clientSideFilters = null;
        }

        serverSideFilterUrl += $"&api_key=YOUR_NASA_API_KEY";

        // The provider never splits a query over several requests, so exactly one URL is returned.
        serviceUrls = new[]
        {
            serverSideFilterUrl
        };
    }

    /// <inheritdoc />
    protected override (string serviceUrl, string primaryKeyValue) GetUpdateUrlFromFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string serviceBaseUrl)
    {
        // SingleOrDefault returns null for no filters, which is rejected below, and throws
        // InvalidOperationException for more than one, so only a query with one filter gets
        // through.
        var idFilter = queryObject.GetAllFilters().SingleOrDefault();
        // The one filter must be on the primary key field; a filter on any other column, or one
        // without a field, is rejected with itgennpr008.
        if (idFilter == null || idFilter.Field?.Name != objectDefinition.PrimaryKeyField)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgennpr008", "Only capable of filtering on a single ID filter.");
        }

        var filterValue = idFilter.Value;
        // The filter value goes into the URL as its plain text form, with no escaping.
        var idUrl = $"{filterValue}";

        // A slash is added only when missing, so "neo" and "neo/" with value 42 both give
        // "neo/42", returned with primary key value "42".
        if (!serviceBaseUrl.EndsWith("/"))
        {
            serviceBaseUrl += "/";
        }

        return (serviceBaseUrl + idUrl, idUrl);
    }

    /// <inheritdoc />
    protected override string GetDeleteUrlFromFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string serviceBaseUrl)
    {
        // Same single primary key filter rule as for updates, but failing with code itgennpr001.
        var idFilter = queryObject.GetAllFilters().SingleOrDefault();
        if (idFilter == null || idFilter.Field?.Name != objectDefinition.PrimaryKeyField)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgennpr001", "Only capable of filtering on a single ID filter.");
        }

        var filterValue = idFilter.Value;

        if (!serviceBaseUrl.EndsWith("/"))
        {
            serviceBaseUrl += "/";
        }

        // For a base of "neo" and value 42 this returns "neo/42"; only the URL is returned, with
        // no separate key.
        return $"{serviceBaseUrl}{filterValue}";
    }

    #endregion

    #endregion

    /// <inheritdoc />
    protected override (bool, string) ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        ExecutionStatistics executionStatistics,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref long rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string url,
        string partitionCode,
        HashSet<string> selectFields,
        string fullQualifiedNameOverrule,
        NamedArrayPool namedArrayPool)
    {
        // A null token adds no rows and leaves the counters as they are.
        if (token != null)
        {
            // An array is read as a batch of rows in one call; any other token goes through the
            // per-row path below.
            var array = token.IsArray ? token : null;
            if (array != null)
            {
                // The batch call receives the rows list and returns how many rows it read, which
                // feeds both the session IO count and rowsRetrieved.
                var batchOfRows = ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, array, fields, additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule, namedArrayPool);

                base.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, batchOfRows);

                rowsRetrieved += batchOfRows;

                // Both branches return false and null, so this provider never reports a further
                // page or follow-up URL.
                return (false, null);
            }

            // Each tuple pairs a row with extra data used to fill pseudo columns before the row is
            // added.
            foreach (var tuple in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
            {
                // Pseudo columns are filled before the row is added, so the list never holds a row
                // without them.
                FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, tuple.Item2, tuple.Item1, fields, additionalResultInformation, selectFields, fullQualifiedNameOverrule);

                rows.Add(tuple.Item1);
                // Each row is counted singly here, where the array branch counts the whole batch
                // at once.
                base.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                rowsRetrieved++;
            }
        }

        return (false, null);
    }

    /// <inheritdoc />
    public override bool SupportsPartitions => false;

    /// <inheritdoc />
    public override bool SupportsNoSelectedPartitions => false;

    /// <inheritdoc />
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <inheritdoc />
    public override bool IsDataModelStatic => true;

    /// <inheritdoc />
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
        // Partitions are not supported, so this reports success with no partition data, in line
        // with SupportsPartitions returning false.
        return
            (
                ActionResultStatus.Successful,
                new PartitionInfo(
                    owner, executionOptions,
                    Manager,
                    this,
                    null,
                    null)
            ); // Not supported.
    }

    /// <inheritdoc />
    public override int? SupportedEdmVersion => null; // No OData interface.

    /// <inheritdoc />
    public override string GetRemoteCorrelationIds(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, string> httpHeaders)
    {
        // For debugging purposes with HTTP exchange with NASA support.

        string correlationIdNasa = null;
        string correlationIdNginx = null;

        // A null header dictionary makes both lookups count as not found rather than throw.
        var foundNasaHeader = httpHeaders?.TryGetValue(UmbrellaRequestIdHeader, out correlationIdNasa) == true;
        var foundNginxHeader = httpHeaders?.TryGetValue(VcapRequestIdHeader, out correlationIdNginx) == true;

        // If for any reason the headers do not exist, don't throw.
        if (!foundNasaHeader && !foundNginxHeader)
        {
            // Null is returned only when neither header is present.
            return null;
        }

        // When only one header is present the missing ID concatenates as empty, for example "cap
        // request: , umbrella request: abc".
        return "cap request: " + correlationIdNginx + ", umbrella request: " + correlationIdNasa;
    }

    /// <summary>
    /// Turns off encryption of the HTTP disk cache for this provider; everything else comes from
    /// the base config.
    /// </summary>
    internal class NoEncryptionHttpWorkerConfig : Http.HttpWorkerConfig
    {
        public override bool EncryptHttpDiskCache => false;

    }
}

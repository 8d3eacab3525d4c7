/*
 * Connects the query engine to a public archive REST API that needs no login: fixed metadata
 * describes the connection, each request only gets a user-agent header, and opening the connection
 * sets a fixed data container ID and English as the user language. GetServerSideFilters turns a
 * query into one request URL. It registers every query filter for client-side evaluation, rejects
 * selected columns missing from the field definitions, and appends table-function parameters and a
 * page size. GetUrlForCount derives a one-row variant of that URL, and GetCountFromAnswer reads
 * number_found from its answer. ReadDataFromJsonToken turns each response into rows and never asks
 * for a next URL. Error bodies are mapped to OData errors, update and delete URLs are the service
 * URL plus the single primary-key filter value, and partitions are not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.OpenArch;

/// <summary>
/// Provider for the OpenArch REST data service API.
/// </summary>
public partial class OpenArchProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Created once per provider instance and returned by the HttpWorkerConfig override, so every
    /// request of this provider shares the same worker configuration object.
    /// </summary>
    private readonly HttpWorkerConfig defaultHttpWorkerConfig = new OpenArchHttpWorkerConfig();

    /// <inheritdoc />
    protected override HttpWorkerConfig HttpWorkerConfig => defaultHttpWorkerConfig;

    /// <inheritdoc />
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;

    /// <inheritdoc />
    public override string DiscoveryGroupName => "{res:fenladex_public_data}";

    /// <inheritdoc />
    public override Int32 DiscoveryGroupSortingOrder => 8000;

    /// <inheritdoc />
    public override String DiscoveryGroupIconResourceName16 => "open_data_16.png";

    /// <inheritdoc />
    public override String DiscoveryGroupIconResourceName32 => "open_data_32.png";

    /// <inheritdoc />
    public override Int32 DiscoveryDatabaseSortingOrder => 2420;


    /// <inheritdoc />
    public OpenArchProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
    ) : base(
        owner, executionOptions,
        sqlExecutionStep
    )
    {
        // Intentionally blank.
    }


    /// <summary>
    /// Use JSONPath syntax.
    /// </summary>
    protected override Boolean UseNewJsonPathSyntax => true;


    /// <inheritdoc />
    public override String Name => "OpenArch";


    /// <inheritdoc />
    public override String DisplayName => "OpenArch";


    /// <inheritdoc />
    public override String ShortName => "openarch";


    /// <inheritdoc />
    public override String Abbreviation => "oah";


    /// <inheritdoc />
    public override String Description => "{res:fenladex_openarch_provider_description}";


    /// <inheritdoc />
    public override String? Documentation => null;


    /// <inheritdoc />
    public override String PlatformTechnicalDocumentationURL
        => "https://www.openarchieven.nl/api/docs/";


    /// <inheritdoc />
    public override String? PlatformTechnicalSupportEmailAddress => null;


    /// <inheritdoc />
    public override String? PlatformTechnicalSupportUrl => null;


    /// <inheritdoc />
    public override String? PlatformTechnicalSupportPhoneNumber => null;


    /// <inheritdoc />
    public override String? PlatformTechnicalSupportDiscordCommunity => null;


    /// <inheritdoc />
    public override String? PlatformFunctionalDocumentationURL => null;


    /// <inheritdoc />
    public override String? PlatformFunctionalSupportEmailAddress => null;


    /// <inheritdoc />
    public override String? PlatformFunctionalSupportUrl => null;


    /// <inheritdoc />
    public override String? PlatformFunctionalSupportPhoneNumber => null;


    /// <inheritdoc />
    public override String? PlatformFunctionalSupportDiscordCommunity => null;


    /// <inheritdoc />
    public override String? PlatformMarketplaceUrl => null;

    /// <inheritdoc />
    public override String? DefaultUserLogonCode => null;


    /// <inheritdoc />
    public override String? DefaultPassword => null;


    /// <inheritdoc />
    public override Editability UserLogonCodeMode => Editability.Hidden;


    /// <inheritdoc />
    public override Editability PasswordMode => Editability.Hidden;


    /// <inheritdoc />
    public override Guid DefaultConnectionId => new("08753296-309C-4F9E-881E-CD60EDDE5921");


    /// <inheritdoc />
    public override String? UserLogOnCodeLabel => null;


    /// <inheritdoc />
    public override String? PasswordLabel => null;


    /// <inheritdoc />
    public override String? PasswordHint => null;


    /// <inheritdoc />
    public override String IconResourceName16 => "open_arch_16.png";


    /// <inheritdoc />
    public override String IconResourceName32 => "open_arch_32.png";


    /// <inheritdoc />
    public override String? UserLogonCodeHint => null;


    /// <inheritdoc />
    public override string? DocumentationURL => null;


    /// <inheritdoc />
    public override string? DownloadImplementationURL => null;


    /// <inheritdoc />
    public override Boolean IsObjectUseLicensed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject
    )
    {
        // Every object is reported as licensed whatever the arguments, so no license check limits
        // queries on this provider.
        return true;
    }


    /// <inheritdoc />
    public override bool IsProductionUseAllowed => false;


    /// <inheritdoc />
    public override bool IsPublicDataSource => true;


    /// <inheritdoc />
    public override bool IsCommunityEdition => false;


    /// <inheritdoc />
    public override bool IsInfluencerMaximumNumberOfJoins => true;


    /// <inheritdoc />
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Traced before the URL is set, so the log shows URL configuration starting even if a
        // later step throws.
        DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Configure URLs of OPENARCH provider.",
        "itgenoar004"
        );

        // The API base URL is stored before the base check runs, so that check works with the
        // value set here.
        SetApiBaseUrl(owner, executionOptions, ApiBaseUrl);

        // Base URL checks run last, after this provider's own base URL is in place.
        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Checks the HTTP response content whether it is an error message.
    /// </summary>
    /// <param name="owner">            The owner. </param>
    /// <param name="executionOptions"> The execution options. </param>
    /// <param name="sqlExecutionStep"> The SQL execution step. </param>
    /// <param name="responseText">     the string representation of the answer. </param>
    /// <param name="objectDefinition">Definition of the object.</param>
    /// <param name="queryObject">     The Draritix query object. </param>
    /// <param name="partitionCode"> The partition code. </param>
    /// <param name="httpWebResponse"> The HTTP web response. </param>
    /// <param name="parameters">      Table function parameter values. </param>
    /// <param name="url"> The url. </param>
    /// <param name="occurredUtc"> Date/time the error occurred in UTC. </param>
    /// <returns>
    ///     An error object when the answer from the data source appears to be an error message; null otherwise.
    /// </returns>
    public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string responseText,
    ObjectDefinition objectDefinition,
    QueryObject? queryObject,
    string? partitionCode,
    HttpWebResponsePayload? httpWebResponse,
    ParameterList? parameters,
    string url,
    DateTime occurredUtc
    )
    {
        // Text that cannot be JSON cannot be an error object of this API; it is traced, truncated
        // to 512 characters, and null tells the caller the text is not recognised as an error.
        if (!DataUtility.IsTextPossiblyJson(responseText))
        {
            DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Could not map text to OpenArch error: " + responseText?.CutOutWithEllipsis(512),
            "itgenoar011"
            );

            return null;
        }

        // Null-conditional because objectDefinition may be null at run time; the name only labels
        // the mapped error and may be null itself.
        var objectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        RootObject error;

        try
        {
            // The body is read as a RootObject, whose error_code and error_description supply the
            // name and message of the mapped error.
            error = JsonConvert.DeserializeObject<RootObject>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception e)
        {
            // Up to 4096 characters of the body are attached to the exception data before
            // rethrowing, so a parse failure carries the text that caused it; the bare throw keeps
            // the original stack trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-openarch-error-json", responseText?.CutOutWithEllipsis(4096));
            throw;
        }

        // Deserializing the JSON literal null gives a null object; it is handled like non-JSON
        // text: traced and reported as no error.
        if (error == null)
        {
            DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Could not map text to OpenArch error: " + responseText?.CutOutWithEllipsis(512),
            "itgenoar011"
            );

            return null;
        }

        var errorName = error.error_code;

        // The code value becomes the error name through ToString, the description becomes the
        // message, and the provider name, object name, partition code and time are added for
        // reporting.
        var mappedError = new OData3Error(
        owner,
        executionOptions,
        errorName.ToString(),
        error.error_description,
        null,
        null,
        null,
        occurredUtc,
        this.Name,
        objectName,
        partitionCode
        );

        DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Mapped OpenArch error to " + mappedError.Label + ", from " + responseText?.CutOutWithEllipsis(512),
        "itgenoar010"
        );

        // The mapped error is returned wrapped in processing instructions, so the caller receives
        // an error object instead of null.
        return new ODataErrorProcessingInstructions(mappedError);
    }

    /// <summary>
    ///     Login based on the connection options.
    /// </summary>
    /// <param name="owner">            The owner. </param>
    /// <param name="executionOptions"> The execution options. </param>
    /// <param name="sqlExecutionStep"> The SQL execution step. </param>
    /// <param name="credentials">      The credentials. </param>
    /// <returns>True when the login succeeded, false otherwise.</returns>
    protected override bool Login(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        Credentials credentials
    )
    {
        // No login step is done: the API is used without credentials, and both user logon code and
        // password are hidden, so success is reported at once.
        return true;
    }


    /// <summary>
    /// Adds authentication to the request.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="request">Request to authenticate.</param>
    protected override void AddAuthenticationToRequest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IDraritixHttpRequest request
    )
    {
        // The only per-request change is the user agent: the product user agent string followed by
        // a bracketed site reference. No credentials or tokens are added.
        request.UserAgent = HttpHelper.GetDraritixProductUserAgent(owner, executionOptions) + " (+https://www.draritix.com/)";
    }


    /// <inheritdoc />
    protected override void
        OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // Base handling runs first; the container ID, language and user information set below are
        // applied after it.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post login info on OPENARCH provider.",
            "itgenoar005"
        );

        // The data container ID is a constant supplied through a delegate, so every connection to
        // this provider reports the same container.
        SetDataContainerId(
            owner,
            executionOptions,
            () =>
                "openarch.nl"
        );

        // The language is fixed to English, and no first or last name is known, so the user
        // information below carries only the language code.
        var languageCode = "en";
        var columnFirstName = null as string;
        var columnLastName = null as string;

        SetUserLanguageCode(
            owner,
            executionOptions,
            languageCode
        );

        // The same language code is passed to SetUserLanguageCode and to UserInformation, so both
        // report English.
        SetUserInformation(
            owner,
            executionOptions,
            new UserInformation(
                owner,
                executionOptions,
                columnFirstName,
                columnLastName,
                languageCode
            )
        );

        // Traces the container ID as read back after setting it.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            @$"Data container ID is '{DataContainerId}'.",
            "itgenoar006"
        );
    }

    /// <summary>
    ///     Gets filter based on operators.
    /// </summary>
    /// <param name="filters">     The filters.</param>
    /// <param name="fields">      The fields.</param>
    /// <param name="clientsidefilters">     The list of operators that must be done client-side instead of server-side. </param>
    /// <returns>Filter.</returns>
    protected string GetFilterWithOperator(
        IEnumerable<SimpleFilter> filters,
        JsonDatabaseColumnDefinitionCollection fields,
        out List<SimpleFilter> clientsidefilters
        )
    {
       
        // Builds a query-string fragment from the filters. Each filter is matched by name against
        // the field definitions, and each match appends filter type, source path, operator text
        // and '&'. For example, a MoreThan filter with value 1800 on a text field whose SourcePath
        // is year gives "$where=year>'1800'&". An Equals filter with value Jan on path name gives
        // "name='Jan'&", because Equals leaves the filter type empty.
        List<SimpleFilter> operatorsclientside = new List<SimpleFilter>();
        StringBuilder sbFilters = new StringBuilder(256);
        foreach (var filter in filters)
        {
            // Capacity is a size estimate of 32 characters per field; the builder grows if needed.
            StringBuilder sbFilter = new StringBuilder(fields.Fields.Count * 32);
            // Reset for each filter; every mapped case except Equals sets it to "$where=".
            string filtertype  = "";
            foreach (var field in fields.Fields)
            {
                // Matching uses string ==, so field names must agree in case exactly.
                if (filter.Field?.Name == field.Name)
                {
                    // Cleared so a field matched earlier for the same filter leaves no text
                    // behind; each match appends its own fragment.
                    sbFilter.Clear();
                    StringBuilder sbOperatorfilter = new StringBuilder(128);
                    // Operator mapping runs only when the field's .NET type text is not "int32";
                    // for such fields no operator text is added.
                    if (field.DotnetDataType != "int32")
                    {
                    switch (filter.CompareOperator)
                    {
                       case CompareOperator.Between:
                            filtertype = "$where=";
                            // Both bounds are quoted; values 1800 and 1900 give " between '1800'
                            // and '1900'".
                            sbOperatorfilter.Append(string.Format(" between '{0}' and '{1}'", filter.Value , filter.Value2));
                            break;

                        case CompareOperator.Equals:
                            // Equals produces a plain name=value pair; the filter type stays empty
                            // unless an earlier matching field of this filter set it.
                            sbOperatorfilter.Append(string.Format("='{0}'", filter.Value));
                            break;

                        case CompareOperator.MoreThan:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format(">'{0}'", filter.Value));
                            break;

                        case CompareOperator.MoreThanOrEqual:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format(">='{0}'", filter.Value));
                            break;

                        case CompareOperator.In:
                            filtertype = "$where=";
                            // The whole value goes in as one quoted item, e.g. value a gives "
                            // in('a')".
                            sbOperatorfilter.Append(string.Format(" in('{0}')", filter.Value));
                            break;

                        case CompareOperator.LessThan:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format("<'{0}'", filter.Value));
                            break;

                        case CompareOperator.LessThanOrEqual:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format("<='{0}'", filter.Value));
                            break;

                        case CompareOperator.Like:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format(" like '{0}'", filter.Value));
                            break;

                        case CompareOperator.NotEqual:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format("!='{0}'", filter.Value));
                            break;

                        case CompareOperator.NotIn:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format(" not in ('{0}')", filter.Value));
                            break;

                        case CompareOperator.NotLike:
                            filtertype = "$where=";
                            sbOperatorfilter.Append(string.Format(" not like '{0}'", filter.Value));
                            break;

                        default:
                            // Operators with no mapping here are collected for client-side
                            // evaluation and reported through the out list.
                            operatorsclientside.Add(filter);
                            break;
                      }
                    }
                   sbFilter.Append(filtertype);
                   sbFilter.Append(field.SourcePath);
                   sbFilter.Append(sbOperatorfilter.ToString());
                   sbFilter.Append('&');
                   sbFilters.Append(sbFilter);

                }
            }
        }

        // The out list is never null: it is an empty list when no operator fell to the default
        // case, otherwise the collected filters.
        string returnString = sbFilters.ToString();
        clientsidefilters = new List<SimpleFilter>();
        if (operatorsclientside.Count > 0)
        {
            clientsidefilters = operatorsclientside;
        }
        return returnString;

    }

	

    /// <inheritdoc />
    protected override void GetServerSideFilters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        String dataObject,
        String requestedObject,
        ODataObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList? parameters,
        string baseServiceUrl,
        out Dictionary<string, List<SimpleFilter>> clientSideFilters,
        out string[] serviceUrls
    )
    {
        // Case-insensitive dictionary. Every query filter is registered here as client-side, so
        // filtering happens after the response arrives and no filter text enters the URL.
        clientSideFilters = new Dictionary<string, List<SimpleFilter>>(1, StringComparer.OrdinalIgnoreCase);

        if (queryObject != null)
        {
            // GetAllFilters is taken as the complete filter set of the query; each filter is
            // registered once.
            var cf = queryObject.GetAllFilters();
            foreach (var filter in cf)
            {
                RegisterClientSideFilter(
                    owner,
                    executionOptions,
                    clientSideFilters,
                    filter
                );
            }
        }


        List<DatabaseColumn>? fieldsSelected;

        // Three cases decide the columns to check. Explicitly selected columns are validated.
        // Otherwise nothing is checked, both when the object needs no field selection and when the
        // platform cannot restrict fields. Fields are never added to the URL in any case.
        if (queryObject?.SelectFields != null && queryObject.SelectFields.Count > 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"OData filter: validate {queryObject.SelectFields.Count:N0} selected fields, none added to URL for table '{requestedObject}'.",
                "itgenoar007",
                LoggingLevel.Debug,
                numberOfRows: queryObject.SelectFields.Count
            );

            fieldsSelected = queryObject.SelectFields;
        }
        else if (objectDefinition.FieldSelectionMethod == ODataFieldSelectionMethod.NotRequired)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                @$"OData filter: no fields to validate since presence is not required when all are selected for table '{requestedObject}'.",
                "itgenoar008",
                LoggingLevel.Debug
            );

            fieldsSelected = null;
        }
        else
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                @$"OData filter: no fields to validate since the platform cannot restrict fields for table '{requestedObject}'.",
                "itgenoar009",
                LoggingLevel.Debug
            );

            fieldsSelected = null;
        }

        if (fieldsSelected != null)
        {
            foreach (var field in fieldsSelected)
            {
                // Each selected column must exist in the field definitions by case-insensitive
                // name; the first missing one stops the query with a validation error.
                if (!fields.Fields.Any(i => String.Equals(i.Name, field.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    // Hint text is added to the error message only when GetHintsForColumn returns
                    // non-empty text.
                    var hintsForColumn = GetHintsForColumn(owner, executionOptions, fields,
                        field.Name);

                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenoar012",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_unknown_column_with_tip_par3"
                            ),
                            field.Name,
                            objectDefinition.GetFullQualifiedName(
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            ),
                            String.IsNullOrEmpty(hintsForColumn)
                                ? String.Empty
                                : " "
                                + StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_unknown_column_tip_par1"
                                    ),
                                    hintsForColumn
                                )
                        )
                    );
                }
            }
        }

        // Table-function parameter values are turned into query-string text for the URL.
        var tableParameters = GetParametersAsQueryString(
            owner,
            executionOptions,
            objectDefinition,
            parameters
        );

        if (!String.IsNullOrEmpty(tableParameters))
        {
            // A parameter string made only of parentheses, such as "()", carries no values and is
            // dropped.
            if (tableParameters.Count(i => i is '(' or ')') == tableParameters.Length)
            {
                tableParameters = null;
            }
        }

		StringBuilder urlBuilder = new StringBuilder(baseServiceUrl.Length + 200);

      

        urlBuilder.Append(baseServiceUrl);

        // Starts a query string only when the base URL has none yet.
        if (!baseServiceUrl.Contains('?'))
        {
            urlBuilder.Append('?');
        }

        if (!String.IsNullOrEmpty(tableParameters))
        {
            // Single quotes are removed before appending; name='Jan' becomes name=Jan.
            tableParameters = tableParameters.Replace("'", "");
            urlBuilder.Append(tableParameters);
            urlBuilder.Append('&');
        }

        // A page size is appended only when the parameters do not already set number_show and the
        // base URL contains one of NumberShowUrlMarkers.
        if ((tableParameters is null || !tableParameters.Contains("number_show=", StringComparison.Ordinal))
                && NumberShowUrlMarkers.Any(
                    i =>
                        baseServiceUrl.Contains(i, StringComparison.Ordinal)
                ))
        {
            // The query's row limit decides the page size; without a query it is null.
            long? rowsMaximum = queryObject?.MaximumNumberOfRows;

            urlBuilder.Append("number_show=");
            // Limits from 1 to 99 pass through; null, zero, negative and 100 or more all give 100.
            // A limit of 25 gives number_show=25, and 500 gives number_show=100.
            urlBuilder.Append(
                rowsMaximum != null && rowsMaximum is >= 1 and < 100
                    ? rowsMaximum
                    : 100
            );
        }

        // Remove possible trailing '&' and '?'.
        while (urlBuilder.Length > 0 && (urlBuilder[^1] is '&' or '?'))
        {
            // Trimming lets each step above end with '&' freely: base?a=1& becomes base?a=1, and
            // base? with nothing after it becomes base.
            urlBuilder.Length--;
        }
        
        var fullUrl = urlBuilder.ToString();
        // Exactly one URL is returned; this provider does not split a query over several requests.
        serviceUrls = new[] { fullUrl };
    }


    /// <summary>
    ///     From carries table function parameters?
    /// </summary>
    protected override Boolean CountRequestCarriesTableFunctionParameters => true;


    /// <inheritdoc />
    protected override String? GetUrlForCount(
        String baseUrl,
        String filterQueryParameter,
        String fullServiceUrl
    )
    {
        // Count URLs are built only for base URLs containing one of CountUrlMarkers.
        if (!OpenArchProvider.CountUrlMarkers.Any(
                i =>
                    baseUrl.Contains(i, StringComparison.Ordinal)
            ))
        {
            return null;
        }


        // Build a cheap count-only URL (number_show = 1), removing limiting and paging parameters.
        // Returns null when the URL contains paging or a non-default page size.
        StringBuilder countUrlBuilder = new StringBuilder(fullServiceUrl.Length + 16);

        // Starts from baseUrl, not from the full URL, and then copies the full URL's query
        // parameters one by one.
        countUrlBuilder.Append(baseUrl);

        countUrlBuilder.Append('?');

        int queryStartIndex = fullServiceUrl.IndexOf('?');

        if (queryStartIndex >= 0)
        {
            // Split on '&'; empty pieces from a trailing or doubled '&' are skipped below.
            string[] queryParameters = fullServiceUrl[(queryStartIndex + 1)..].Split('&');

            foreach (string queryParameter in queryParameters)
            {
                if (queryParameter.Length == 0)
                {
                    continue;
                }

                // Both prefixes are matched case-insensitively. number_show=100 alone is accepted,
                // because it is the value GetServerSideFilters adds when no row limit from 1 to 99
                // applies.
                if (queryParameter.StartsWith("start=", StringComparison.OrdinalIgnoreCase)
                    || (queryParameter.StartsWith("number_show=", StringComparison.OrdinalIgnoreCase)
                        && !queryParameter.Equals("number_show=100", StringComparison.OrdinalIgnoreCase)))
                {
                    return null;
                }

                // The accepted number_show=100 is left out so the count asks for one row:
                // base?q=smith&number_show=100 becomes base?q=smith&number_show=1.
                if (!queryParameter.StartsWith("number_show=", StringComparison.OrdinalIgnoreCase))
                {
                    countUrlBuilder.Append(queryParameter);
                    countUrlBuilder.Append('&');
                }
            }
        }

        // When the full URL has no '?', the result is simply baseUrl?number_show=1.
        countUrlBuilder.Append("number_show=1");

        return countUrlBuilder.ToString();
    }


    /// <inheritdoc />
    protected override long? GetCountFromAnswer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        String answer
    )
    {
        // Null or empty answers give no count.
        if (String.IsNullOrEmpty(answer))
        {
            return null;
        }

        try
        {
            var json = JObject.Parse(answer);

            // The total is read from response.number_found: {"response":{"number_found":1234}}
            // gives 1234, and a missing property at either level gives null.
            var total = json["response"]?["number_found"];

            // The raw value is converted to long by DataUtility.ConvertToLong, so numeric text or
            // a number both give a count.
            return total == null
                ? null
                : DataUtility.ConvertToLong(
                owner,
                executionOptions,
                total.ToObject<Object?>()
            );
        }
        catch (JsonException)
        {
            // Malformed JSON, or JSON whose root is not an object, makes JObject.Parse throw a
            // JsonException subclass; no count is reported then.
            return null;
        }
    }
	
	

    /// <summary>
    /// Configures the url for updating / merging using values from the query filter.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="queryObject">Query.</param>
    /// <param name="serviceBaseUrl">The service base URL.</param>
    /// <returns>URL and key to identify the record to modify.</returns>
    /// <exception cref="DraritixSystemException">No filter on primary key field supplied.</exception>
    protected override (string, string) GetUpdateUrlFromFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string serviceBaseUrl
        )
    {
        // SingleOrDefault gives null for no filters and throws InvalidOperationException for
        // several, so exactly one filter is accepted.
        SimpleFilter? idFilter = queryObject.GetAllFilters()
            .SingleOrDefault();

        // That single filter must be on the primary key field, compared by name with
        // case-sensitive equality.
        if (idFilter == null || idFilter.Field?.Name != objectDefinition.PrimaryKeyField)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoar002",
                "Only capable of filtering on a single ID filter."
            );
        }

        object? idForUpdate = idFilter.Value;
        // The ID's string form is used both as the URL tail and as the returned record key.
        var recordKey = $"{idForUpdate}";

        // A slash is added only when missing, so base/records and base/records/ both give
        // base/records/42 for ID 42.
        if (!serviceBaseUrl.EndsWith("/"))
        {
            serviceBaseUrl += "/";
        }

        // Returns the record URL and the key; for ID 42 that is (base/records/42, "42").
        return (serviceBaseUrl + recordKey, recordKey);
    }


    /// <summary>
    /// Configures the url for deleting using values from the query filter.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="queryObject">Query.</param>
    /// <param name="serviceBaseUrl">The service base URL.</param>
    /// <returns>URL for deletion.</returns>
    /// <exception cref="DraritixSystemException">No filter on primary key field supplied.</exception>
    protected override string GetDeleteUrlFromFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string serviceBaseUrl
        )
    {
        // Same single-filter rule as for updates: none gives null and several make SingleOrDefault
        // throw.
        SimpleFilter? idFilter = queryObject.GetAllFilters()
            .SingleOrDefault();

        // The filter must be on the primary key field.
        if (idFilter == null || idFilter.Field?.Name != objectDefinition.PrimaryKeyField)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoar003",
                "Only capable of filtering on a single ID filter."
            );
        }

        object? idForDelete = idFilter.Value;

        if (!serviceBaseUrl.EndsWith("/"))
        {
            serviceBaseUrl += "/";
        }

        // Only the URL is returned here, e.g. base/records/42 for ID 42.
        return $"{serviceBaseUrl}{idForDelete}";
    }


    /// <summary>
    /// Reads the data from json token.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="token">Token.</param>
    /// <param name="executionStatistics">Statistics of execution.</param>
    /// <param name="basePath">The base source path.</param>
    /// <param name="allFieldTypes">All field names and types.</param>
    /// <param name="rows">Result as a list of columns and the objects.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="fields">The fields.</param>
    /// <param name="queryObject">The query object. </param>
    /// <param name="parameters">      Table function parameter values. </param>
    /// <param name="rowsRetrieved">The rows retrieved.</param>
    /// <param name="additionalResultInformation">Information on the result.</param>
    /// <param name="url">The url being handled.</param>
    /// <param name="partitionCode">The partition.</param>
    /// <param name="selectFields">The columns to be retrieved.</param>
    /// <param name="fullQualifiedNameOverrule">The name to display when there are errors with parsing.</param>
    /// <param name="namedArrayPool">   The cursor pool of named arrays. </param>
    /// <returns>TRUE when there is a next url to be requested.</returns>
    protected override (Boolean, String) ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        ExecutionStatistics? executionStatistics,
        String basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition? objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList? parameters,
        ref Int64 rowsRetrieved,
        AdditionalResultInformation? additionalResultInformation,
        String url,
        String? partitionCode,
        HashSet<string>? selectFields,
        string? fullQualifiedNameOverrule,
        NamedArrayPool namedArrayPool
    )
    {
        try
        {
            if (token != null)
            {
                // An array token is handed whole to ExtractRowsFromJsonData; any other token is
                // expanded row by row below.
                var array = token.IsArray ? token : null;

                if (array != null)
                {
                    var rowsFetched = ExtractRowsFromJsonData(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        parameters,
                        rows,
                        basePath,
                        allFieldTypes,
                        array,
                        fields,
                        additionalResultInformation,
                        partitionCode,
                        selectFields,
                        url,
                        fullQualifiedNameOverrule,
                        namedArrayPool
                    );

                    // Statistics are raised once by the number of rows the array gave.
                    IncreaseLogicalSessionIORows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        executionStatistics,
                        rowsFetched
                    );

                    // rowsRetrieved is a ref counter, so it accumulates across calls for the same
                    // query.
                    rowsRetrieved += rowsFetched;
                }
                else
                {
                    // Each yielded item pairs a row (Item1) with a second value; pseudo-columns
                    // are filled before the row is added to rows.
                    foreach (var item in ExtractRowFromJsonData(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 objectDefinition,
                                 queryObject,
                                 parameters,
                                 basePath,
                                 allFieldTypes,
                                 token,
                                 partitionCode,
                                 url,
                                 fullQualifiedNameOverrule,
                                 namedArrayPool
                             ))
                    {
                        FillInPseudoColumnsDuringProcess(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            item.Item2,
                            item.Item1,
                            fields,
                            additionalResultInformation,
                            selectFields,
                            fullQualifiedNameOverrule
                        );

                        rows.Add(item.Item1);

                        // Statistics are raised one row at a time, so they stay current while rows
                        // are read.
                        IncreaseLogicalSessionIORows(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            executionStatistics,
                            1
                        );

                        rowsRetrieved++;
                    }
                }

                // Both branches report no next URL, so each request gives one response with no
                // paging follow-up.
                return (false, null)!;
            }
            else
            {
                // A null token adds no rows and leaves the counters unchanged.
                return (false, null!);
            }
        }
        catch (Exception e)
        {
            // The row count so far, the URL and the partition code are attached to the exception
            // data before rethrowing; the bare throw keeps the stack trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oa-read-json-rows-retrieved", rowsRetrieved);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oa-read-json-url", url);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oa-read-json-partition-code", partitionCode);

            throw;
        }
    }


    /// <inheritdoc />
    public override Boolean SupportsPartitions => false;


    /// <inheritdoc />
    public override Boolean SupportsNoSelectedPartitions => false;


    /// <inheritdoc />
    public override Boolean SupportsMultipleSelectedPartitions => false;


    /// <inheritdoc />
    public override Boolean IsDataModelStatic => true;


    /// <inheritdoc />
    public override (ActionResultStatus, PartitionInfo?) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        Boolean failWhenPartitionListNotAvailable
    )
    {
        // Partitions are not supported, so a successful result with a PartitionInfo passing null
        // for its last two arguments is returned without any request.
        return
        (
            ActionResultStatus.Successful,
            new PartitionInfo(
                owner,
                executionOptions,
                Manager,
                this,
                null,
                null
            )
        );
    }


    /// <inheritdoc />
    public override Int32? SupportedEdmVersion => null;
}

/*
 * Builds the Twinfield partition list from the company list and checks each company's licence, and
 * also supplies partition pseudo columns, sample queries and the OAuth settings used to sign in.
 * GetPartitionsUncached loads the companies once under syncRoot and turns each into a Partition.
 * It then records the default selection in UserInitialPartitions. GetOAuthAuthenticationEndpoint
 * fills the client ID, secret, redirect URL, grant type and scope from connection attributes, with
 * fallbacks, and GetAuthenticationUrl appends a fresh nonce to the URL the base class builds.
 * FetchTypedWithContentType and FetchTypedJson get JSON through GetPayloadDetail and retry with
 * growing waits when the payload fails to parse; they tag any exception with the URL and partition
 * details before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Companies;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Provider for Twinfield.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
    /// <summary>
    /// All partitions.
    /// </summary>
    /// <returns>All available partitions.</returns>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable
    )
    {
        // Every later step needs an open connection, so a closed provider returns Disconnected
        // with no partition info instead of throwing.
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Get partitions uncached not possible since provider not open.", "itgentfr213");

            return (ActionResultStatus.Disconnected, null);
        }

        // Double-checked lazy load: the outer test skips the lock once companies are known, and
        // the inner test under syncRoot stops two threads from both calling GetCompanies. If
        // GetCompanies yields null, the next call tries again.
        if (CompanyList is null)
        {
            lock (syncRoot)
            {
                if (CompanyList is null)
                {
                    CompanyList = GetCompanies(
                        owner,
                        executionOptions,
                        sqlExecutionStep);
                }
            }
        }

        // True only while the first company in sorted order is handled; it decides the default
        // selection when there is no stored selection.
        bool firstPartition                                   = true;

        if (CompanyList != null)
        {
            // Holds only licensed partitions; companies that fail the licence check below never
            // reach this collection.
            PartitionCollection result = new PartitionCollection(CompanyList.Count + 1);

            // Sorts a copy of the shared CompanyList by code with the default string comparer. This
            // makes "first partition" deterministic: with codes "B200" and "A100", A100 becomes
            // the first and, without a stored selection, the only default.
            List<Company> sortedCompanies;
            lock (syncRoot)
            {
                sortedCompanies = new List<Company>(CompanyList);
            }
            sortedCompanies.Sort((ca, cb) => Comparer<string>.Default.Compare(ca.Code, cb.Code));

            foreach (Company company in sortedCompanies)
            {
                // With a stored selection, a company is selected only if its code is listed: a
                // list of {"B200"} selects B200 alone and an empty list selects none. Without a
                // stored selection, only the first sorted company is selected.
                bool selectedByDefault = SelectedPartitionCodes == null ? firstPartition : SelectedPartitionCodes.Contains(company.Code);
                bool isFirstPartition  = firstPartition;

                if (firstPartition)
                {
                    // Select at least the first partition.

                    if (SelectedPartitionCodes == null)
                    {
                        selectedByDefault = true;
                    }

                    firstPartition = false;
                }

                // The code comes first in the label: code "A100" with name "Main" gives "A100 -
                // Main".
                string label = String.Format("{1} - {0}", company.Name, company.Code);

                // The trace runs before validation, so a company with an empty code or name is
                // still logged before its exception aborts the whole list.
                DraritixTrace.WriteLine(owner, executionOptions, "Register company '" + label + "' as a partition.", "itgentfr147");

                // One company without a code or name fails the entire call; no partial list is
                // returned.
                if (String.IsNullOrEmpty(company.Code))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentfr270", "Company code missing.");
                }
                if (String.IsNullOrEmpty(company.Name))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentfr271", "Company name missing.");
                }

                // Selected and selected-by-default take the same value, and write access is
                // allowed for every partition built here.
                Partition partition = new Partition(owner, 
                                                    executionOptions,
                                                    code: company.Code,
                                                    isSelectedByDefault: selectedByDefault,
                                                    isSelected: selectedByDefault,
                                                    forcedLabel: label,
                                                    rollup: "Cluster", // Only one logicalServerId at Twinfield.
                                                    name: company.Name,
                                                    shortName: company.Code,
                                                    companyCountry: company.Country,
                                                    description: company.Name,
                                                    allowWrite: true
                                                    );

                // Checks the licence for this partition against the current application and
                // DataContainerId; the cached flag is not used afterwards.
                bool isLicensedPartition = IsPartitionUseLicensed(
                                                                owner,
                                                                executionOptions,
                                                                Application.GetMyApp(owner, executionOptions),
                                                                DataContainerId,
                                                                partition,
                                                                out bool cached
                                                    );

                if (isLicensedPartition)
                {
                    result.Add(
                        owner,
                        executionOptions,
                        partition);
                }
                else
                {
                    // An unlicensed partition that would be selected stops the whole call. With no
                    // stored selection and the first sorted company unlicensed, the licence
                    // exception is thrown instead of skipping it. Unlicensed partitions that are
                    // not selected are only traced and left out.
                    if (selectedByDefault)
                    {
                        throw new DraritixLicenceException(owner, 
                                                            executionOptions,
                                                            "itgenlic262",
                                                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                                                    "fenladex_sql_lic262_user_message_par1"
                                                                    ),
                                                                partition.Label
                                                                ),
                                                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                                                    "fenladex_sql_lic262_hint"
                                                                    )
                                                            );
                    }

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Partition '" + partition.Label + "' excluded from list since not licensed.",
                        "itgentfr148"
                        );
                }
            }

            // Takes codes only from partitions kept in the result, so a stored code whose company
            // no longer exists or is unlicensed drops out. The same array feeds PartitionInfo and
            // UserInitialPartitions.
            string [] selectedPartitionCodes =
                result
                    .Where(ca => ca.IsSelectedByDefault)
                    .Select(ca => ca.Code)
                    .ToArray();

            PartitionInfo resultInfo =
                new PartitionInfo(owner, 
                                  executionOptions,
                                  Manager, 
                                  this,
                                  result,
                                  selectedPartitionCodes
                                  );

            // Records the computed default selection on the provider as the user's initial
            // partitions, overwriting any earlier value.
            UserInitialPartitions = selectedPartitionCodes;

            return (
                ActionResultStatus.Successful,
                resultInfo
                );
        }

        // Reached only when GetCompanies left CompanyList null; the call still reports success,
        // but with no partition info.
        return (
                ActionResultStatus.Successful,
                null
                );
    }

    /// <summary>
    /// Sets the selected partitions.
    /// </summary>
    /// <param name="owner">Resources owner identifier.</param>
    /// <param name="executionOptions">Execution options like row limitations.</param>
    /// <param name="sqlExecutionStep"> Current SQL execution step.</param>
    /// <param name="setPartitionMode">The mode to set the partitions.</param>
    /// <param name="partitions">List of partitions to select.</param>
    /// <returns>The result status of this action, typically <c>Succeded</c>.</returns>
    public override ActionResultStatus SetSelectedPartitions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SetPartitionMode setPartitionMode,
        string[] partitions
        )
    {
        // Adds nothing Twinfield-specific; the base class handles every SetPartitionMode.
        return base.SetSelectedPartitions(
            owner,
            executionOptions,
            sqlExecutionStep,
            setPartitionMode,
            partitions);
    }

    /// <summary>
    /// Gets the pseudo column definitions for this data provider.
    /// </summary>
    protected override XmlDatabaseColumnDefinitionCollection GetPseudoColumnDefinitions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        XmlObjectDefinition objectDefinition,
        ref int idCounter
        )
    {
        // Starts from the base pseudo columns; the Twinfield partition columns are appended to
        // that same collection.
        XmlDatabaseColumnDefinitionCollection result = base.GetPseudoColumnDefinitions(owner,
                                                                  executionOptions,
                                                                  objectDefinition,
                                                                  ref idCounter);

        // Only partition-specific objects get the extra columns; a null definition returns the
        // base set unchanged.
        if (objectDefinition != null && objectDefinition.IsPartitionSpecific)
        {
            // Each added column takes the current idCounter and then advances it, and because the
            // counter is passed by ref the caller sees the advance. Starting at 10, the code
            // column gets id 10, the name column 11, and the caller gets 12 back. Column values
            // come from the GetPartitionCodeValue delegate.
            AddToResult(
                owner,
                executionOptions,
                result,
                new XmlDatabaseColumnDefinition(
                owner,
                executionOptions,
                idCounter++,
                PartitionCodeColumnName,
                "string",
                "varchar2",
                null,
                XmlTypeCode.String,
                null,
                null,
                null,
                "{res:fenladex_company_id}",
                null,
                false,
                false,
                GetPartitionCodeValue,
                null,
                null,
                null
                )
        );
            // Same shape as the code column, but with the company name resource label and
            // GetPartitionNameValue as value source. Because it is added second, it takes the next
            // id.
            AddToResult(
                 owner,
                 executionOptions,
                result,
                new XmlDatabaseColumnDefinition(
                owner,
                executionOptions,
                idCounter++,
                PartitionNameColumnName,
                "string",
                "varchar2",
                null,
                XmlTypeCode.String,
                null,
                null,
                null,
                "{res:fenladex_company_name}",
                null,
                false,
                false,
                GetPartitionNameValue,
                null,
                null,
                null
                )
        );
        }

        return result;
    }

    /// <summary>
    /// Gets the sample SQL statements for this provider.
    /// </summary>
    /// <param name="owner">The resources owner to be used.</param>
    /// <param name="executionOptions">Execution information such as timeout.</param>
    /// <param name="sqlExecutionStep"> Current SQL execution step.</param>
    /// <param name="productBasedLimit">Maximum number of rows to return.</param>
    /// <returns>Definition of sample SQL statements.</returns>
    public override IEnumerable<String> GetSampleSqlStatements(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            long? productBasedLimit
            )
    {
        // As an iterator, this body runs only as the caller enumerates. The first sample reads
        // general ledger details from the provider's own schema and is limited by
        // productBasedLimit.
        yield return ConstructSampleSqlStatement(
            owner,
            executionOptions,
            sqlExecutionStep,
            MainCatalog,
            ProviderName,
            GeneralLedgerDetailsV3,
            null,
            productBasedLimit,
            "{res:fenladex_tfd_sample_query_general_ledger_details}",
            "https://documentation.example/2017R2/twinfield-data-model/webhelp/twinfield-connector-twinfield-generalledgerdetailsv3.html"
            );

        // The account mapping sample comes from the Views schema and always uses a limit of 100,
        // whatever productBasedLimit is.
        yield return ConstructSampleSqlStatement(
            owner,
            executionOptions,
            sqlExecutionStep,
            MainCatalog,
            "Views",
            "GeneralLedgerAccountMappingAccounts",
            null,
            100,
            "{res:fenladex_tfd_sample_query_account_mappings}",
            "https://documentation.example/2017R2/twinfield-data-model/webhelp/twinfield-connector-twinfield-generalledgeraccountmappingaccountsbyhierarchycode.html"
            );

        // Samples from object definitions follow the two fixed ones, so those two always come
        // first in the sequence.
        foreach (string sqlTemplateRecord in 
                GetSampleSqlStatementsFromObjectDefinitions(
                            owner, 
                            executionOptions,
                            sqlExecutionStep,
                            productBasedLimit
                            )
                )
        {
            yield return sqlTemplateRecord;
        }
    }

    /// <summary>
    /// The scopes that can be offered for authentication.
    /// </summary>
    protected override string[] AllScopes
    {
        get
        {
            // A new array is built on each read, so changing a returned array never affects later
            // reads. GetOAuthAuthenticationEndpoint joins these with spaces when ScopeOverride is
            // null.
            return new string[]
            {
                "openid",
                "twf.user",
                "twf.organisation",
                "twf.organisationUser",
                "offline_access"
            };
        }
    }

    /// <summary>
    /// Gets the endpoint for authentication using OAuth
    /// </summary>
    /// <param name="owner">The resources owner to be used.</param>
    /// <param name="executionOptions">Execution information such as timeout.</param>
    /// <param name="sqlExecutionStep"> Current SQL execution step.</param>
    /// <param name="apiUrl">URL to connect to.</param>
    /// <param name="connectionAttributes">Attributes to consider during authentication.</param>
    /// <returns>Metadata of the endpoint needed for OAuth.</returns>
    protected override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string apiUrl,
        ConnectionStringAttributes connectionAttributes
        )
    {
        // Manager must exist before an endpoint can be built; without it the call fails before any
        // field is filled.
        if (Manager is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenswr118",
                "The connection manager has not yet been initialized.",
                "Please initialize first and then get the OAuth authentication endpoint again.");
        }

        OAuthAuthEndpoint result = new ();

        // An empty client ID from the connection attributes falls back to SqlSourceName below.
        result.ClientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);

        if (String.IsNullOrEmpty(result.ClientId))
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"No client ID specified in connection attributes for data container alias '{DataContainerAlias}'. Fallback to standard client ID when available.","itgentfr149");
            result.ClientId = SqlSourceName;
        }

        // Only the presence of a secret is traced, never its value.
        string clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);

        if (String.IsNullOrEmpty(clientSecret))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No overridden client secret.","itgentfr150");
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.","itgentfr151");
        }

        // Stored as read, so it may be null or empty; that same emptiness picks the grant flow
        // further down.
        result.ClientSecret = clientSecret;

        // An empty redirect URL is replaced by a fixed fallback address.
        result.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);

        if (String.IsNullOrEmpty(result.RedirectUrl))
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No redirect URL specified in connection attributes. Fallback to standard redirect URL when available.", "itgentfr152");

            result.RedirectUrl = "https://clientredirect.example";
        }

        // The secret decides the flow: no secret gives the implicit grant with ID token, and a
        // non-empty secret gives the authorization code grant.
        OAuthTokenResponseType responseType = String.IsNullOrEmpty(clientSecret)
            ? OAuthTokenResponseType.ImplicitGrantFlowWithIdToken
            : OAuthTokenResponseType.AuthorizationCodeGrantFlow;

        result.SetResponseType(owner, executionOptions, responseType);

        // The token and authorize endpoints are fixed Twinfield login addresses; neither apiUrl
        // nor the connection attributes change them.
        result.TokenUrl = "https://login.twinfield.com/auth/authentication/connect/token";

        result.SetAuthenticationUrl(
            owner,
            executionOptions,
            "https://login.twinfield.com/auth/authentication/connect/authorize"
        );

        // No TOTP secret is used for this provider.
        result.TotpSecret = null;

        // ScopeOverride wins whenever it is non-null, even if empty. Otherwise the five scopes
        // from AllScopes are joined with single spaces.
        result.Scope = ScopeOverride ?? StringifyFormat.JoinNull(" ", AllScopes);

        return result;
    }

    /// <summary>
    /// Constructs the URL to get the authentication token which needs to be offered to the OAuth authorization endpoint.
    /// </summary>
    /// <param name="owner">The resources owner to be used.</param>
    /// <param name="executionOptions">Execution information such as timeout.</param>
    /// <param name="sqlExecutionStep"> Current SQL execution step.</param>
    /// <param name="connectionAttributes">Attributes to consider during authentication.</param>
    /// <param name="state">The state to check against during callback.</param>
    /// <param name="redirectUri">The URI to redirect to after authentication.</param>
    /// <param name="forceLogOff">Force a logoff.</param>
    /// <param name="oauthEndpoint">The authentication endpoint.</param>
    /// <returns>URL with anonymous token to be redirected to via a browser.</returns>
    protected override string GetAuthenticationUrl(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                ConnectionStringAttributes connectionAttributes,
                string state,
                string redirectUri,
                bool forceLogOff,
                out OAuthAuthEndpoint oauthEndpoint
                )
    {
        // A missing state is replaced by a new GUID, so the base URL always gets a state value.
        if (String.IsNullOrEmpty(state))
        {
            state = Guid.NewGuid().ToString();
        }

        string result = base.GetAuthenticationUrl(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            connectionAttributes,
                            state,
                            redirectUri,
                            forceLogOff,
                            out oauthEndpoint
                            );

        // An empty URL from the base class is treated as an error rather than returned, because
        // the nonce step below needs a URL to extend.
        if (String.IsNullOrEmpty(result))
        {
            throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgentfr270",
                                                   "Authentication URL missing.");
        }

        // Finds out whether the base URL already has a query string, so the nonce is joined with
        // the right separator. A URL ending in "?client_id=a" gets "&nonce=" plus the GUID; one
        // without "?" gets "?nonce=".
        bool hasOtherParameters = result.Contains('?');

        // A new GUID on every call, so each authentication URL carries a different nonce.
        string nonce = Guid.NewGuid()
                           .ToString();

        // The length sum only sets the builder's initial capacity; it grows if more room is
        // needed.
        StringBuilder sb = new (result.Length + 1 + 5 + 1 + nonce.Length);

        sb.Append(result);

        if (hasOtherParameters)
        {
            sb.Append('&');
        }
        else
        {
            sb.Append('?');
        }

        sb.Append("nonce=");
        sb.Append(nonce);

        return sb.ToString();
    }

    /// <summary>
    /// Plain wrapper around the pageSize field, with no checks on the value.
    /// </summary>
    private int PageSize
    {
        get
        {
            return pageSize;
        }
        set
        {
            pageSize = value;
        }
    }

    /// <summary>
    /// Offset has no storage of its own: reading or writing it reads or writes RequestCount, so
    /// setting Offset also changes RequestCount.
    /// </summary>
    private int Offset
    {
        get
        {
            return RequestCount;
        }
        set
        {
            RequestCount = value;
        }
    }

    /// <summary>
    /// Limit reads and writes ErrorCount directly; any assignment to Limit changes ErrorCount as
    /// well.
    /// </summary>
    private int Limit
    {
        get
        {
            return ErrorCount;
        }
        set
        {
            ErrorCount = value;
        }
    }

    /// <summary>
    /// RetryDelayFactor and WaitSeconds share one value; writing either changes both.
    /// </summary>
    private double RetryDelayFactor
    {
        get
        {
            return WaitSeconds;
        }
        set
        {
            WaitSeconds = value;
        }
    }

    /// <summary>
    /// Thin wrapper over FetchTypedJson that always requests "application/json" and reports the
    /// response content type. Errors are rethrown with the URL and partition context attached.
    /// </summary>
    private T FetchTypedWithContentType<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string relativeUrl,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        string partitionCodeOverride,
        CacheSettings cacheSettings,
        bool adjustLimit,
        bool addSelectStatementToUrl,
        ParameterList parameterList,
        ref long totalCharacterCount,
        out string documentContentType,
        out ExecutionStatistics executionStatistics,
        string callSafeNameOverrule = null
    )
    {
        T result;
        try
        {
            // Arguments follow FetchTypedJson's own order, where parameterList and
            // executionStatistics come right after relativeUrl.
            result = FetchTypedJson<T>(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                relativeUrl,
                                parameterList,
                                out executionStatistics,
                                objectDefinition,
                                queryObject,
                                partitionCodeOverride,
                                cacheSettings,
                                adjustLimit,
                                addSelectStatementToUrl,
                                ref totalCharacterCount,
                                "application/json",
                                callSafeNameOverrule);

            // Missing execution statistics give a null content type instead of an exception.
            documentContentType = executionStatistics?.ResponseContentType;
        }
        catch (Exception e)
        {
            // Adds the relative URL to the exception data before rethrowing; the bare throw keeps
            // the original stack trace.
            e.Data
                .AddOrKeepUntyped
                    (
                        owner,
                        executionOptions,
                        "draritix-twinfield-get-relative-url",
                        relativeUrl
                    );

            AddPartitionPropertiesToException(
                owner,
                executionOptions,
                sqlExecutionStep,
                e,
                partitionCodeOverride,
                objectDefinition,
                queryObject,
                parameterList
                );
            throw;
        }

        return result;
    }

    /// <summary>
    /// Gets a payload through GetPayloadDetail and deserializes it to T, repeating the whole fetch
    /// while the text fails to parse as JSON. A null payload returns default(T) without retrying,
    /// and any other failure is rethrown at once. Every exception leaving the method carries the
    /// relative URL and partition properties.
    /// </summary>
    private T FetchTypedJson<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string relativeUrl,
            ParameterList parameterList,
            out ExecutionStatistics executionStatistics,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCodeOverride,
            CacheSettings cacheSettings,
            bool adjustLimit,
            bool addSelectStatementToUrl,
            ref long totalCharacterCount,
            string mimeType = "application/json",
            string callSafeNameOverrule = null
            )
    {
        try
        {
            // The config is read once, so every retry in this call uses the same limits and wait
            // settings.
            HttpWorkerConfig currentHttpWorkerConfig = HttpWorkerConfig;

            // Abstraction away from underlying schema details or lack thereof.
            string objectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            string json = null;
            int    jsonCharactersReceived;

            T result = default;

            // Counts finished attempts and is compared before being incremented. With
            // invalidJsonOnGetMaxTries 3, parse failures at tries 0, 1 and 2 are retried and the
            // fourth is rethrown, giving up to four fetches in all.
            int tries = 0;

            bool done = false;

            // Base wait in milliseconds before the next retry; it grows after each retry.
            long sleep = currentHttpWorkerConfig.invalidJsonOnGetSleepInitialMs;

            do
            {
                // GetPayloadDetail's error processing instructions are discarded here.
                ODataErrorProcessingInstructions _;

                try
                {
                    json = GetPayloadDetail(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        relativeUrl,
                        mimeType,
                        objectDefinition,
                        queryObject,
                        partitionCodeOverride,
                        cacheSettings,
                        callSafeNameOverrule,
                        adjustLimit,
                        addSelectStatementToUrl,
                        parameterList,
                        out executionStatistics,
                        out _
                    );

                    // A null payload counts as zero characters.
                    jsonCharactersReceived = json?.Length ?? 0;

                    // Interlocked keeps the by-ref total correct if parallel fetches share it.
                    // Characters from payloads that later fail to parse are counted too, so
                    // retries raise the total.
                    Interlocked.Add(ref totalCharacterCount, jsonCharactersReceived);
                }
                catch (Exception)
                {
                    throw;
                }

                DateTime timeBeforeProcessing = DateTime.UtcNow;

                if (json != null)
                {
                    try
                    {
                        // Only a successful parse sets done; the loop then ends after this pass.
                        result = DeserializeResponse<T>(owner, 
                                                              executionOptions,
                                                              relativeUrl,
                                                              json
                                                              );

                        done = true;
                    }
                    catch (JsonReaderException e)
                    {
                        // Retry is allowed only while tries is below the configured maximum. Each
                        // retry calls GetPayloadDetail again rather than re-reading the same text.
                        if (tries < currentHttpWorkerConfig.invalidJsonOnGetMaxTries)
                        {
                            string retryMessage = $"Try again on receiving invalid JSON: try #{tries:N0}, maximum tries {currentHttpWorkerConfig.invalidJsonOnGetMaxTries:N0}.";

                            // This exception only reports the retry: it goes to
                            // HandleUnexpectedException with showErrorToUser false and is never
                            // thrown.
                            Exception sleepReason =
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgentfr060",
                                    retryMessage,
                                    null,
                                    null,
                                    tries.ToString(),
                                    e
                                );

                            // Initial wait without a letter of explanation.
                            Manager.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                sleepReason,
                                showErrorToUser: false
                            );

                            // The actual wait is the current delay times (1 + a variation factor
                            // from HttpWorker), which spreads retries apart. A 500 ms delay with a
                            // factor of 0.1 waits 550 ms.
                            ThreadUtility.Sleep(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                (int) (sleep * (1 + HttpWorker.NextTimeVariationOnExceptionFactor())),
                                "itgentfr217",
                                "rate limit twinfield api",
                                partitionCodeOverride,
                                objectName,
                                tries
                            );

                            // Grows the delay and caps it. With initial 500, multiplicator 2 and
                            // maximum 1500, the base waits run 500, 1000, 1500, 1500 ms.
                            sleep = (int) (sleep * currentHttpWorkerConfig.invalidJsonOnGetSleepMultiplicator);

                            if (sleep > currentHttpWorkerConfig.invalidJsonOnGetSleepMaxMs)
                            {
                                sleep = currentHttpWorkerConfig.invalidJsonOnGetSleepMaxMs;
                            }

                            done = false;
                        }
                        else
                        {
                            // Out of tries: the invalid JSON text is attached to the exception for
                            // diagnosis, then it is rethrown.
                            done = true;

                            e.Data
                                .AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-twinfield-get-json",
                                    json
                                );

                            throw;
                        }
                    }                    
                    catch (Exception e)
                    {
                        // Any other failure from DeserializeResponse is not retried; the payload
                        // is attached and the exception rethrown.
                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-twinfield-get-json",
                                json
                                );

                        done = true;

                        throw;
                    }

                        // Reached only after a successful parse, so the logged length belongs to
                        // the payload that produced the result.
                        DraritixTrace
                            .WriteLine(owner,
                                executionOptions,
                                $"Retrieved {jsonCharactersReceived:N0} characters of JSON-formatted data for type '{typeof(T).Name}'.",
                                "itgentfr061",
                                LoggingLevel.Debug,
                                length: jsonCharactersReceived,
                                path: relativeUrl,
                                callSafeName: callSafeNameOverrule,
                                partition:partitionCodeOverride
                            );
                }
                else
                {
                    // No payload means no result and no retry; the caller gets default(T), which
                    // is null for reference types.
                    result = default(T);

                    DraritixTrace
                        .WriteLine(owner,
                            executionOptions,
                            $"Retrieved no JSON-formatted data for type '{typeof(T).Name}'.",
                            "itgentfr062",
                            LoggingLevel.Debug,
                            parameter7: null,
                            sqlStatement: null,
                            duration: null,
                            length: null,
                            value: null,
                            url: relativeUrl,
                            callSafeName: callSafeNameOverrule,
                            partition:partitionCodeOverride
                        );

                    // If no data is returned, do not increase tries, return null and end loop.
                    done = true;
                }

                // Incremented after every pass, including the last, so it ends as the number of
                // fetches made.
                tries++;
            } while (!done);

            return result;
        }
        catch(Exception e)
        {
            // Adds context to every exception from the fetch, parse or sleep. When
            // FetchTypedWithContentType is the caller, it attaches the same details again.
            e.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-twinfield-get-relative-url",
                relativeUrl
                );
            AddPartitionPropertiesToException(
                owner,
                executionOptions,
                sqlExecutionStep,
                e,
                partitionCodeOverride,
                objectDefinition,
                queryObject,
                parameterList
                );
            throw;
        }
    }

    /// <summary>
    /// Gets the raw contents from the Twinfield endpoint for the given relative URL.
    /// </summary>
    /// <param name="owner">The resources owner to be used.</param>
    /// <param name="executionOptions">Execution information such as timeout.</param>
    /// <param name="sqlExecutionStep">Current SQL execution step.</param>
    /// <param name="relativeUrl">URL to connect to.</param>
    /// <param name="mimeType">The required document format.</param>
    /// <param name="objectDefinition">Optional reference to object definition.</param>
    /// <param name="queryObject"> Optional reference to SQL query object.</param>
    /// <param name="partitionCodeOverride">Partition where the retrieve is done.</param>
    /// <param name="customCacheSettings">Optional (and then overridden) settings for caching this information.</param>
    /// <param name="callSafeNameOverrule">Name to use for Call Safe Guaranteed Execution.</param>
    /// <param name="adjustLimit">If true, offered a limit which is non-empty will be utilized to specify a limit in the OData URL.</param>
    /// <param name="addSelectStatementToUrl">If true, the select statements are added to the URL to only retrieve pertinent columns.</param>
    /// <param name="parameterList">List of parameters to use during calls.</param>
    /// <returns>Raw contents of the call.</returns>
    private string FetchRawContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string relativeUrl,
            string mimeType,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCodeOverride,
            CacheSettings customCacheSettings,
            bool adjustLimit,
            bool addSelectStatementToUrl,
            ParameterList parameterList,
            out string documentContentType,
            string callSafeNameOverrule = null
            )
    {
        // Returns the payload text as received, with no parsing, retry or exception tagging. The
        // execution statistics serve only to report the content type, and the error processing
        // instructions are discarded.
        string result = GetPayloadDetail(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            relativeUrl,
                            mimeType,
                            objectDefinition,
                            queryObject,
                            partitionCodeOverride,
                            customCacheSettings,
                            callSafeNameOverrule,
                            adjustLimit,
                            addSelectStatementToUrl,
                            parameterList,
                            out var executionStatistics,
                            out _

                            );

        // Null statistics give a null content type, so callers must allow for that.
        documentContentType = executionStatistics?.ResponseContentType;

        return result;
    }
}

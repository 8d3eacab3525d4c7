using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.NmbrsRest;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Draritix.Data.Providers.NmbrsRest;

/// <summary>
/// https://developer.payroll.nmbrs.com/
/// </summary>
public partial class NmbrsRestProvider
    : JsonProviderFromHttpWithOAuthBase
    , IFileManagementProvider
{
    /// <summary>
    /// Client ID of the SQL OAuth application of Draritix.
    /// </summary>
    private const string DraritixSqlClientId = "<sql-partner-app-client-id>";

    /// <summary>
    /// Client ID of the cloud OAuth application of Draritix.
    /// </summary>
    private const string DraritixCloudClientId = "<cloud-partner-app-client-id>";

    /// <summary>
    /// Subscription key of the OAuth application of Draritix; not configured.
    /// </summary>
    private const string DraritixSubscriptionKey = null;

    /// <summary>
    /// Client secret of the OAuth application of Draritix; not configured.
    /// </summary>
    private const string DraritixClientSecret = null;

    /// <inheritdoc />
    public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The packages are built once and then reused, so later calls get the same set whatever
        // owner or options they pass. The outer check skips the lock once the set exists. The
        // inner check stops a second thread from building it again after waiting on the lock.
        if (predefinedPackages is null)
        {
            lock (metadataLock)
            {
                if (predefinedPackages is null)
                {
                    PredefinedPackages packagesBase = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                    // The write operations go into one package, "nmbrsrest", added on top of the
                    // packages of the base provider.
                    packagesBase.AddSafe(owner, executionOptions, "nmbrsrest", new PredefinedPackage(
                        owner,
                        executionOptions,
                        "nmbrsrest",
                        "The write operations of Nmbrs, one procedure each: also those which are no row of a table, such as registering a partial recovery, ending an employment or uploading a document.",
                        null,
                        CreatePackageFunctions(owner, executionOptions)));

                    predefinedPackages = packagesBase;
                }
            }
        }

        return predefinedPackages;
    }

    /// <summary>
    /// Builds the package procedures, one per write operation.
    /// </summary>
    /// <param name="owner">Owner environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    private static PredefinedPackageFunctions CreatePackageFunctions(GlobalState owner, ExecutionOptions executionOptions)
    {
        var functions = new PredefinedPackageFunctions();

        foreach (var packageOperation in Operations)
        {
            // The capacity is the number of fields, which may be more than the parameters added
            // once duplicate names are dropped.
            var parameters = new TableFunctionParameterList(packageOperation.Fields.Length);

            // A field name may occur more than once in an operation. Only its first occurrence
            // becomes a parameter, so that field's label, required flag and sample decide how it
            // is offered. Names are compared case-sensitively.
            foreach (var operationParameter in packageOperation.Fields.GroupBy(d => d.Name).Select(e => e.First()))
            {
                // Any label not listed, null included, becomes a string parameter. Both "date" and
                // "datetime" become a SQL date.
                var (clrType, sqlType) = operationParameter.Label switch
                {
                    "int32" => ("int32", "int32"),
                    "int64" => ("int64", "int64"),
                    "decimal" => ("decimal", "number"),
                    "boolean" => ("boolean", "boolean"),
                    "date" => ("datetime", "date"),
                    "datetime" => ("datetime", "date"),
                    "binary" => ("byte[]", "blob"),
                    _ => ("string", "varchar2")
                };

                // The company placeholder is never required: when it is left out, the only
                // selected company is used.
                parameters.Add(new TableFunctionParameter(
                    owner,
                    executionOptions,
                    operationParameter.Name,
                    clrType,
                    sqlType,
                    operationParameter.IsRequired && !operationParameter.IsCompanyPlaceholder,
                    null,
                    documentation: operationParameter.IsCompanyPlaceholder ? "The company; the only company selected when absent." : operationParameter.Sample));
            }

            // The operation itself is passed as the tag, and InvokeProcedure takes it back from
            // there. The description names the scope the call needs.
            functions.AddProcedure(
                owner,
                executionOptions,
                packageOperation.TargetName,
                packageOperation.Hint,
                $"{packageOperation.Placeholder} Needs the scope {packageOperation.Label}.",
                InvokeProcedure,
                parameters,
                packageOperation);
        }

        return functions;
    }

    /// <summary>
    /// Runs a package procedure by sending the write operation with the arguments given.
    /// </summary>
    /// <param name="owner">Owner environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL-execution-step.</param>
    /// <param name="sparseArrayPool">Sparse array pool for performing the numerous allocations in an efficient manner.</param>
    /// <param name="queryStatePerExecution">Execution-specific state.</param>
    /// <param name="arguments">Arguments from the call as exposed to the query.</param>
    /// <param name="provider">Provider.</param>
    /// <param name="tag">The operation belonging to the procedure.</param>
    private static void InvokeProcedure(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider provider, object tag)
    {
        // The procedure is static and registered once per package, so the connection and the
        // operation arrive as arguments and must be checked here.
        if (provider is not NmbrsRestProvider nmbrsRestProvider)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgennrs041", "A Nmbrs package procedure was called on something other than a Nmbrs connection.");
        }

        if (tag is not OperationDefinition packageOperation)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgennrs042", "A Nmbrs package procedure was registered without its operation.");
        }

        // The non-null arguments for the fields of the operation.
        var argumentValues = new Dictionary<string, object>(StringComparer.Ordinal);

        // Only arguments named after a field of the operation are passed on; other names are
        // dropped. A null argument is treated the same as a missing one. A null argument list
        // yields an empty set.
        foreach (var operationParameter in packageOperation.Fields)
        {
            if (arguments is not null && arguments.TryGetValue(operationParameter.Name, out var argumentValue) && argumentValue is not null)
            {
                argumentValues[operationParameter.Name] = argumentValue;
            }
        }

        // The last argument names the procedure as "nmbrsrest.<operation>".
        nmbrsRestProvider.BuildAndSendWrite(owner, executionOptions, sqlExecutionStep, packageOperation, argumentValues, null, $"nmbrsrest.{packageOperation.TargetName}");
    }

    /// <summary>
    /// Gets whether the error code of Nmbrs points to an invalid run, wage tax or combination with the company ID.
    /// </summary>
    /// <param name="responseCode">Code of the Nmbrs response.</param>
    private static bool IsInvalidRunError(string responseCode)
    {
        // This is true for "Invalid_Run", for "Invalid_WageTax", and for any code starting with
        // "Invalid_CombinationOfCompanyId", compared case-sensitively. A null code gives false.
        return responseCode is "Invalid_Run" or "Invalid_WageTax" || responseCode?.StartsWith("Invalid_CombinationOfCompanyId", StringComparison.Ordinal) == true;
    }

    /// <inheritdoc />
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <inheritdoc />
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <inheritdoc />
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <inheritdoc />
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <inheritdoc />
    public override int DiscoveryDatabaseSortingOrder => 3802;

    /// <inheritdoc />
    protected override bool UseNewJsonPathSyntax => true;

    /// <inheritdoc />
    public override bool UseSystemTextJson => true;

    /// <inheritdoc />
    public override int PageSize => 100;

    /// <summary>
    /// Maximum number of seconds to wait for a document.
    /// </summary>
    private int documentWaitMaxSeconds = 300;

    /// <summary>
    /// Cache of entity request specifications.
    /// </summary>
    private readonly Dictionary<string, EntityRequestSpec> schemaCache = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Lock for <see cref="schemaCache"/>.
    /// </summary>
    private readonly object schemaCacheLock = new();

    /// <summary>
    /// Backing field of <see cref="Debtors"/>.
    /// </summary>
    private IReadOnlyList<JsonObject> debtorList = Array.Empty<JsonObject>();

    /// <summary>
    /// Backing field of <see cref="Companies"/>.
    /// </summary>
    private IReadOnlyList<(string DebtorId, string DebtorName, JsonObject Company)> companyList = Array.Empty<(string DebtorId, string DebtorName, JsonObject Company)>();

    /// <summary>
    /// Container IDs by key.
    /// </summary>
    private readonly ConcurrentDictionary<(string, string), string> containerIdsByKey = new();

    /// <summary>
    /// Instantiate.
    /// </summary>
    /// <param name="owner">Owning environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    public NmbrsRestProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <inheritdoc />
    public override string Name => "NmbrsRest";

    /// <inheritdoc />
    public override string DisplayName => "Nmbrs (REST)";

    /// <inheritdoc />
    public override string ShortName => "nmbrsrest";

    /// <inheritdoc />
    public override string Abbreviation => "nrs";

    /// <inheritdoc />
    public override string Description => "{res:fenladex_nrs_provider_description}";

    /// <inheritdoc />
    public override string Documentation => "https://nmbrs.stoplight.io/docs/nmbrs-restapi/";

    /// <inheritdoc />
    public override string PlatformTechnicalDocumentationURL => "https://nmbrs.stoplight.io/docs/nmbrs-restapi/f0f5a1b041408-nmbrs-public-rest-api";
    
    /// <inheritdoc />
    public override string PlatformTechnicalSupportEmailAddress => null;

    /// <inheritdoc />
    public override string PlatformTechnicalSupportUrl => "https://developer.payroll.nmbrs.com/";

    /// <inheritdoc />
    public override string PlatformTechnicalSupportPhoneNumber => null;

    /// <inheritdoc />
    public override string PlatformTechnicalSupportDiscordCommunity => null;
    
    /// <inheritdoc />
    public override string PlatformFunctionalDocumentationURL => "https://support.nmbrs.com/";
    
    /// <inheritdoc />
    public override string PlatformFunctionalSupportEmailAddress => null;

    /// <inheritdoc />
    public override string PlatformFunctionalSupportUrl => "https://support.nmbrs.com/";

    /// <inheritdoc />
    public override string PlatformFunctionalSupportPhoneNumber => null;

    /// <inheritdoc />
    public override string PlatformFunctionalSupportDiscordCommunity => null;

    /// <inheritdoc />
    public override string PlatformMarketplaceUrl => "https://www.nmbrs.com/nl/koppelingen";

    /// <inheritdoc />
    public override string DefaultUserLogonCode => null;

    /// <inheritdoc />
    public override string DefaultPassword => null;

    /// <inheritdoc />
    public override Editability UserLogonCodeMode => Editability.Hidden;

    /// <inheritdoc />
    public override Editability PasswordMode => Editability.Hidden;

    /// <inheritdoc />
    public override Guid DefaultConnectionId => new("8E3B5D20-4C71-4A9F-B6E2-1D0F7A3C9B54");

    /// <inheritdoc />
    public override string UserLogOnCodeLabel => null;

    /// <inheritdoc />
    public override string PasswordLabel => null;

    /// <inheritdoc />
    public override string PasswordHint => null;

    /// <inheritdoc />
    public override string IconResourceName16 => "nmbrs_16.png";

    /// <inheritdoc />
    public override string IconResourceName32 => "nmbrs_32.png";

    /// <inheritdoc />
    public override string UserLogonCodeHint => null;

    /// <inheritdoc />
    public override string DocumentationURL => null;

    /// <inheritdoc />
    public override string DownloadImplementationURL => null;

    /// <inheritdoc />
    public override bool IsProductionUseAllowed => true;

    /// <inheritdoc />
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// None assessed: the table of the discretions of the Nmbrs REST columns (DiscretionTypes) is in no file.
    /// </summary>
    public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => null;

    /// <inheritdoc />
    public override bool IsCommunityEdition => true;

    /// <inheritdoc />
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <inheritdoc />
    public override int? SupportedEdmVersion => null;

    /// <inheritdoc />
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        return true;
    }

    /// <summary>
    /// Retrieves the translation of a key in the current language, with a default text.
    /// </summary>
    internal static string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string key, string defaultText) => TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, key, defaultText);

    /// <summary>
    /// The subscription key of the own application of Nmbrs, if provided.
    /// </summary>
    private string SubscriptionKey
    {
        get => subscriptionKey;
        set => subscriptionKey = value;
    }

    /// <inheritdoc />
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        var pa = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The subscription key has no default and is part of the connection string. Without it,
        // GetSubscriptionKey falls back to the rules below.
        pa.Add(
            owner,
            executionOptions,
            new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(NmbrsRestProvider),
                SubscriptionKeySettingName,
                "{res:fenladex_nrs_attr_api_subscription_key}",
                "{res:fenladex_nrs_attr_api_subscription_key_desc}",
                null,
                (_owner, _executionOptions, _sqlExecutionStep) => null,
                GetApiToken,
                SetApiToken,
                required: true,
                allowSetFromLogOn: true,
                allowSetFromConnectionString: true,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                displayOrder: ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 10,
                category: ProviderAttributeCategories.Authentication));

        // The default of 300 seconds matches the initial value of documentWaitMaxSeconds.
        pa.Add(
            owner,
            executionOptions,
            new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(NmbrsRestProvider),
                "document-wait-max-sec",
                "{res:fenladex_nrs_attr_document_wait_max_sec}",
                "{res:fenladex_nrs_attr_document_wait_max_sec_desc}",
                null,
                (_owner, _executionOptions, _sqlExecutionStep) => 300,
                GetMaxParallelRequests,
                SetMaxParallelRequests,
                required: true,
                allowSetFromLogOn: true,
                allowSetFromConnectionString: false,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Hide,
                displayOrder: ProviderAttributeCategories.Behaviour.DisplayOrderBandStart + 10,
                category: ProviderAttributeCategories.Behaviour));

        return pa;
    }

    /// <summary>
    /// Gets whether the own OAuth application is registered.
    /// </summary>
    private bool UsesOwnOAuthApp
    {
        get
        {
            // Without a client ID override, or with one of the two Draritix client IDs, the
            // Draritix application is in use.
            return !string.IsNullOrEmpty(ClientIdOverride) && !IsDraritixClientId(ClientIdOverride);
        }
    }

    /// <summary>
    /// Gets whether <paramref name="clientId"/> points to one of the OAuth applications of Draritix.
    /// </summary>
    private static bool IsDraritixClientId(string clientId)
    {
        return clientId is DraritixSqlClientId or DraritixCloudClientId;
    }

    /// <summary>
    /// Gets the subscription key to send with each request.
    /// </summary>
    /// <param name="owner">Owning environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    private string GetSubscriptionKey(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An explicit subscription key always wins, even with the Draritix application. An own
        // application without a key fails here with itgennrs006, before any fallback. The Draritix
        // key is used only when the constant is not empty.
        if (!string.IsNullOrEmpty(SubscriptionKey))
        {
            return SubscriptionKey;
        }

        if (UsesOwnOAuthApp)
        {
            throw new ValidationException(owner, executionOptions, "itgennrs006", GetTranslation(owner, executionOptions, "fenladex_nrs_own_app_needs_subscription_key", "A log-on with your own OAuth app of Nmbrs needs the subscription key of your own subscription on developer.payroll.nmbrs.com. Fill in api-subscription-key and log on again."));
        }

        if (string.IsNullOrEmpty(DraritixSubscriptionKey))
        {
            throw new ValidationException(owner, executionOptions, "itgennrs025", GetTranslation(owner, executionOptions, "fenladex_nrs_draritix_app_not_configured", "The OAuth app of Draritix for Nmbrs is not yet configured in this release. Log on with your own app (api-client-id, api-client-secret and api-subscription-key)."));
        }

        return DraritixSubscriptionKey;
    }

    /// <inheritdoc />
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Nmbrs REST provider.", "itgennrs001", LoggingLevel.Info);

        // The default base URL is set before the base check, so the base check sees it. An
        // explicit base URL is kept. (The base's URL: the constant ApiBaseUrl of this class hides it.)
        if (string.IsNullOrEmpty(base.ApiBaseUrl))
        {
            SetApiBaseUrl(owner, executionOptions, "https://api.nmbrsapp.com");
        }

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// The debtors of Nmbrs, belonging to the OAuth token.
    /// </summary>
    internal IReadOnlyList<JsonObject> Debtors
    {
        get => debtorList;
        private set => debtorList = value;
    }

    /// <summary>
    /// The companies of Nmbrs with the ID and name of their debtor.
    /// </summary>
    internal IReadOnlyList<(string DebtorId, string DebtorName, JsonObject Company)> Companies
    {
        get => companyList;
        private set => companyList = value;
    }

    /// <inheritdoc />
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // The base log-on runs first; the user, debtors and companies are read only after it.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve the user, debtors and companies after the log-on on Nmbrs.", "itgennrs002", LoggingLevel.Info);

        var debtorCompanies = new List<(string DebtorId, string DebtorName, JsonObject Company)>();
        JsonObject userInformation;
        List<JsonObject> debtors;

        // Any failure while reading becomes itgennrs003, with the original exception as the inner
        // one. Cancellation passes through unchanged.
        try
        {
            userInformation = GetJsonAnswer(owner, executionOptions, sqlExecutionStep, "/api/user/info", GetCacheSettings(owner, executionOptions), null, null, null, "DEFAULT", "user/info") as JsonObject;
            // All pages of debtors are read in full before any companies are read, so the count
            // check and the loop below use one complete list.
            debtors = EnumeratePages(owner, executionOptions, sqlExecutionStep, "/api/debtors", null, null, "DEFAULT", "debtors", null, null).ToList();

            foreach (var debtor in debtors)
            {
                var debtorId = JsonDateHelpers.GetPropertyText(debtor, "debtorId");

                // A debtor without a debtorId stays in Debtors. It adds no companies and no part
                // to the fingerprint.
                if (debtorId is not null)
                {
                    // The debtor ID is escaped, since it is placed in the path.
                    foreach (var company in EnumeratePages(owner, executionOptions, sqlExecutionStep, $"/api/debtors/{Uri.EscapeDataString(debtorId)}/companies", null, null, "DEFAULT", "debtors/companies", null, null))
                    {
                        debtorCompanies.Add((debtorId, JsonDateHelpers.GetPropertyText(debtor, "name"), company));
                    }
                }
            }
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgennrs003", GetTranslation(owner, executionOptions, "fenladex_nrs_debtors_not_retrieved", "The debtors and companies of Nmbrs could not be read after the log-on. Check the consent and the subscription key, and try again."), innerException: e);
        }

        // A log-on that sees no debtors is treated as an authentication failure. Debtors and
        // Companies keep their earlier values, because they are assigned only below.
        if (debtors.Count == 0)
        {
            throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgennrs004", null, null, null, null, null, null);
        }

        // These are replaced only after every read has succeeded and at least one debtor has been
        // found.
        Debtors = debtors;
        Companies = debtorCompanies;

        // userInformation is null when the answer is not a JSON object. Without a userId, the
        // identity uses "unknown".
        var userId = JsonDateHelpers.GetPropertyText(userInformation, "userId") ?? "unknown";
        // The IDs are sorted ordinally, so the page order does not change the fingerprint. For
        // example, debtors "b" and "a" give "a,b". Null IDs are left out.
        var debtorScopePart = string.Join(",", debtors.Select(d => JsonDateHelpers.GetPropertyText(d, "debtorId")).OfType<string>().OrderBy(v => v, StringComparer.Ordinal).ToArray());
        // SHA-256 gives 32 bytes, which is 64 hex characters; the first 16 are kept and
        // lowercased. The same user with a different set of debtors therefore gets a different
        // data container.
        var connectionFingerprint = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(debtorScopePart))).Replace("-", string.Empty)[..16].ToLowerInvariant();

        // Principal, company and language for the identity of the data container.
        SetUserLanguageCode(owner, executionOptions, "nl");
        var singleDebtorName = debtorCompanies.Count == 0 ? null : JsonDateHelpers.GetPropertyText(debtorCompanies[0].Item3, "name");
        // The language is read back after it has been set to "nl" above. The display name falls
        // back from name to email to userId. The principal uses the same string as the data
        // container ID. CompanyName is the name of the first debtor, else the name of the first
        // company. CompanyId is filled only when there is exactly one company.
        SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, JsonDateHelpers.GetPropertyText(userInformation, "name") ?? JsonDateHelpers.GetPropertyText(userInformation, "email") ?? userId, $"nmbrsrest/{userId}/{connectionFingerprint}", GetUserLanguageCode(owner, executionOptions))
        {
            CompanyName = JsonDateHelpers.GetPropertyText(debtors[0], "name") ?? singleDebtorName,
            CompanyId = debtorCompanies.Count == 1 ? JsonDateHelpers.GetPropertyText(debtorCompanies[0].Item3, "companyId") : null
        });

        // This must stay equal to the principal above; both are
        // "nmbrsrest/<userId>/<fingerprint>".
        SetDataContainerId(owner, executionOptions, () => $"nmbrsrest/{userId}/{connectionFingerprint}");

        DraritixTrace.WriteLine(owner, executionOptions, $"Nmbrs REST data container ID is '{DataContainerId}' with {debtors.Count:N0} debtors and {debtorCompanies.Count:N0} companies.", "itgennrs005", LoggingLevel.Info, quantity: debtorCompanies.Count);
    }

    /// <inheritdoc />
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
        // The base authentication is added first. GetSubscriptionKey throws when no key can be
        // found, so no request is sent without the header.
        base.AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);

        // The application subscription-key.
        request.Headers.Add(SubscriptionKeyHeader, GetSubscriptionKey(owner, executionOptions));
    }

    /// <inheritdoc />
    public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
    {
        return GetCorrelationId(httpHeaders);
    }

    /// <summary>
    /// Gets the correlation ID which Nmbrs provides in the response headers.
    /// </summary>
    /// <param name="httpHeaders">Headers from the response of the server.</param>
    private static string GetCorrelationId(Dictionary<string, string> httpHeaders)
    {
        // The correlation ID is preferred; the request ID is used only when it is absent.
        return GetHeaderValue(httpHeaders, CorrelationIdHeader)
               ?? GetHeaderValue(httpHeaders, RequestIdHeader);
    }

    /// <summary>
    /// Gets the value of a header, matching its name case-insensitively.
    /// </summary>
    /// <param name="httpHeaders">Headers from the response of the server.</param>
    /// <param name="headerName">Name of the header.</param>
    internal static string GetHeaderValue(Dictionary<string, string> httpHeaders, string headerName)
    {
        if (httpHeaders is null)
        {
            return null;
        }

        // The comparer of the dictionary is unknown, so the headers are searched
        // case-insensitively. When names differ only by case, the first one enumerated wins.
        foreach (var header in httpHeaders)
        {
            if (string.Equals(header.Key, headerName, StringComparison.OrdinalIgnoreCase))
            {
                return header.Value;
            }
        }

        return null;
    }

    /// <inheritdoc />
    public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
    {
        return true;
    }

    /// <inheritdoc />
    public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
    {
        var oAuthAttributes = new OAuthAuthEndpoint();

        var clientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
        // An empty client ID means the Draritix SQL application. The cloud client ID is not used
        // here.
        if (string.IsNullOrEmpty(clientId))
        {
            // The OAuth app of Draritix.
            if (string.IsNullOrEmpty(DraritixClientSecret))
            {
                throw new ValidationException(owner, executionOptions, "itgennrs025", GetTranslation(owner, executionOptions, "fenladex_nrs_draritix_app_not_configured", "The OAuth app of Draritix for Nmbrs is not yet configured in this release. Log on with your own app (api-client-id, api-client-secret and api-subscription-key)."));
            }

            oAuthAttributes.ClientId = DraritixSqlClientId;
            oAuthAttributes.ClientSecret = null;
        }
        else
        {
            oAuthAttributes.ClientId = clientId;
            oAuthAttributes.ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
        }

        // Each URL from the connection wins; otherwise the redirect base URL and the fixed Nmbrs
        // endpoints are used.
        oAuthAttributes.RedirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes).IfNullOrEmpty(ClientRedirectBaseUrl);
        oAuthAttributes.SetResponseType(owner, executionOptions, OAuthTokenResponseType.AuthorizationCodeGrantFlow);
        oAuthAttributes.TokenUrl = TokenUrlOverride.IfNullOrEmpty("https://identityservice.nmbrs.com/connect/token");
        oAuthAttributes.SetAuthenticationUrl(owner, executionOptions, "https://identityservice.nmbrs.com/connect/authorize");
        oAuthAttributes.TotpSecret = GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);

        // A scope override replaces the whole default list rather than adding to it.
        // offline_access is the OpenID Connect scope that asks for a refresh token.
        oAuthAttributes.Scope = GetScopeOverride(owner, executionOptions, connectionAttributes)
            .IfNullOrEmpty("offline_access employee.employment employee.employment.read employee.info employee.info.read employee.payment employee.payment.read company.info company.info.read company.payrollsettings.read employee.orgstructure employee.orgstructure.read employee.bankaccount employee.bankaccount.read user.info.read debtor.info.read employee.document.read company.document.read document.read employee.document company.leave.read employee.leave employee.leave.read company.payrollsettings employee.payrollsettings employee.payrollsettings.read");

        return oAuthAttributes;
    }

    /// <summary>
    /// Get the slotbased rate limiting for the API as of https://nmbrs.stoplight.io/docs/nmbrs-restapi/b0c9d6b68c932-rate-limit, per subscription-key.
    /// </summary>
    /// <param name="owner">Owning environment.</param>
    /// <param name="executionOptions">Execution options.</param>
    private SlotbasedRateLimit GetRateLimiter(GlobalState owner, ExecutionOptions executionOptions)
    {
        // With an own subscription key, that key gets its own limiter, created on first use. Slots
        // last 60,000 ms, which is one minute. The limit of 500 matches the description.
        if (!string.IsNullOrEmpty(SubscriptionKey))
        {
            return rateLimiter ??= new SlotbasedRateLimit(
                owner,
                executionOptions,
                SlotbasedRateLimitType.ProviderInstance,
                "nmbrsrest-own-key",
                60_000,
                60_000,
                480,
                500,
                "Nmbrs: 500 requests per minute per subscription key");
        }

        // Without an own key, all use goes through one limiter for the Draritix key. The check is
        // repeated inside the lock so that only one limiter is ever created.
        if (sharedRateLimiter is null)
        {
            lock (operationsLock)
            {
                sharedRateLimiter ??= new SlotbasedRateLimit(
                    owner,
                    executionOptions,
                    SlotbasedRateLimitType.ProviderInstance,
                    "nmbrsrest-draritix-key",
                    60_000,
                    60_000,
                    480,
                    500,
                    "Nmbrs: 500 requests per minute per subscription key, shared by every process on the key of Draritix");
            }
        }

        return sharedRateLimiter;
    }

    /// <inheritdoc />
    public override IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Only one limiter applies, chosen by whether a subscription key is set at the time of the
        // call.
        return new[] { GetRateLimiter(owner, executionOptions) };
    }
}

/*
 * Connects the provider to the Moneybird API and runs its write procedures. It chooses between a
 * personal bearer token and the OAuth authorization-code flow, and it paces requests through a
 * process-wide pair of slot limiters plus tick-based waits. After log-on it loads the
 * administrations of the account and derives the user and data-container identity from a hash of
 * their ids. Package procedures resolve an administration from the arguments, the selected
 * partitions or the single known administration. They then build the JSON body through the
 * Build*Body helpers and send it to a path under that administration.
 */
using Draritix.Basics;
using Draritix.Data;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Discretion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Moneybird
{
    public partial class MoneybirdProvider : Draritix.Data.Providers.OData.JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Thin wrapper so the rest of the class and its package procedures can translate a
        /// resource key, falling back to the given English text.
        /// </summary>
        internal static string Translate(GlobalState owner, ExecutionOptions executionOptions, string key, string defaultText)
        {
            return TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, key, defaultText);
        }
        /// <summary>
        /// Wraps the usePersonalToken field; AddAuthenticationToRequest reads it to decide between
        /// a bearer token and the base OAuth handling.
        /// </summary>
        private bool UseApiToken
        {
            get { return usePersonalToken; }
            set { usePersonalToken = value; }
        }

        /// <summary>
        /// With the personal token on, the stored Password is sent as a bearer token and the early
        /// return skips the base class entirely, so no OAuth token is added. Otherwise the base
        /// class adds its own authentication.
        /// </summary>
        protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
        {
            if (UseApiToken)
            {
                // Trim removes stray whitespace pasted with the token. A null Password gives the
                // header "Bearer " with nothing after it.
                request.Headers.Add(authorizationHeader, "Bearer " + Password?.Trim());
                return;
            }

            base.AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);
        }

        /// <summary>
        /// Returns a resource key in the same form as the keys passed to Translate, not finished
        /// text.
        /// </summary>
        protected override string GetInvalidPasswordMessage()
        {
            return "fenladex_mbd_incorrect_api_token";
        }

        /// <summary>
        /// The correlation id is the value of the request-id header of the response, or null when
        /// that header is absent.
        /// </summary>
        public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
        {
            return FindHeaderValue(httpHeaders, requestIdHeader);
        }

        /// <summary>
        /// Scans linearly with a case-insensitive compare, so the match does not depend on the
        /// comparer the caller built the dictionary with. The first matching key wins; a null
        /// dictionary or no match gives null.
        /// </summary>
        internal static string FindHeaderValue(Dictionary<string, string> httpHeaders, string headerName)
        {
            if (httpHeaders == null) { return null; }

            foreach (KeyValuePair<string, string> header in httpHeaders)
            {
                if (string.Equals(header.Key, headerName, StringComparison.OrdinalIgnoreCase))
                {
                    return header.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// OAuth is used exactly when the personal API token option is not switched on in the
        /// connection attributes; see IsPersonalApiTokenEnabled for how a missing or empty value
        /// counts.
        /// </summary>
        public override bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
        {
            ConnectionStringAttributes connectionAttributes = dataContainer.GetConnectionAttributes(owner, executionOptions, true, out bool _);
            return !IsPersonalApiTokenEnabled(owner, executionOptions, connectionAttributes);
        }

        /// <summary>
        /// Builds the authorization-code endpoint from the connection string. A client id is
        /// mandatory, because no built-in app registration is offered. The redirect URL and scope
        /// use their connection values when set, otherwise the clientRedirectUrl field and the
        /// default scope list.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
        {
            OAuthAuthEndpoint endpoint = new OAuthAuthEndpoint();
            string clientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
            // Without a client id the log-on cannot start, so the user is told to supply their own
            // app credentials or switch to the personal token.
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ValidationException(owner, executionOptions, "itgenmbd006", Translate(owner, executionOptions, "fenladex_mbd_draritix_app_not_registered", "The OAuth app of Draritix is not yet available for Moneybird. Log on with your own app (api-client-id and api-client-secret) or with a personal API token (use-personal-api-token=true)."), null, null, null);
            }

            endpoint.ClientId = clientId;
            endpoint.ClientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
            endpoint.RedirectUrl = Draritix.Basics.ExtensionMethods.IfNullOrEmpty(GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes), clientRedirectUrl);
            endpoint.SetResponseType(owner, executionOptions, OAuthTokenResponseType.AuthorizationCodeGrantFlow);
            endpoint.TokenUrl = "https://moneybird.com/oauth/token";
            endpoint.SetAuthenticationUrl(owner, executionOptions, "https://moneybird.com/oauth/authorize");
            endpoint.TotpSecret = GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);
            // Scopes are space-separated, as OAuth expects. A scope override in the connection
            // replaces the whole list; it does not add to it.
            endpoint.Scope = Draritix.Basics.ExtensionMethods.IfNullOrEmpty(GetScopeOverride(owner, executionOptions, connectionAttributes), "sales_invoices documents estimates bank time_entries settings");
            return endpoint;
        }

        /// <summary>
        /// Lazily creates the two process-wide limiters shared by every instance. The outer null
        /// check skips the lock once both exist, and each field is checked again under the lock so
        /// concurrent first callers create each limiter once. The 300000 ms window is the five
        /// minutes named in each label.
        /// </summary>
        private static (SlotbasedRateLimit, SlotbasedRateLimit) GetRateLimiters(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (primaryRateLimiter == null || secondaryRateLimiter == null)
            {
                lock (reviewLock)
                {
                    if (primaryRateLimiter == null)
                    {
                        primaryRateLimiter = new SlotbasedRateLimit(owner, executionOptions, SlotbasedRateLimitType.Platform, "moneybird-address", 300000d, 300000d, 145L, 150L, "Moneybird: 150 requests per 5 minutes per IP address");
                    }

                    if (secondaryRateLimiter == null)
                    {
                        secondaryRateLimiter = new SlotbasedRateLimit(owner, executionOptions, SlotbasedRateLimitType.Platform, "moneybird-address-reports", 300000d, 300000d, 48L, 50L, "Moneybird: 50 report requests per 5 minutes per IP address");
                    }
                }
            }

            return (primaryRateLimiter, secondaryRateLimiter);
        }

        /// <summary>
        /// Exposes both shared limiters to the base class, general limiter first and report limiter
        /// second.
        /// </summary>
        public override IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions)
        {
            (SlotbasedRateLimit Primary, SlotbasedRateLimit Reports) limiters = GetRateLimiters(owner, executionOptions);
            SlotbasedRateLimit generalLimiter = limiters.Primary;
            SlotbasedRateLimit reportLimiter = limiters.Reports;
            return new SlotbasedRateLimit[] { generalLimiter, reportLimiter };
        }

        /// <summary>
        /// Computes and performs the wait before each request and returns the total milliseconds
        /// spent waiting. First it honours a tick deadline, then it takes slots from the limiters.
        /// A report URL takes a slot from the report limiter and from the general one, so reports
        /// count against both budgets.
        /// </summary>
        protected override double DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition)
        {
            double delayMilliseconds = 0d;
            bool isReport = IsReportUrl(url);
            // The deadline is the later of lastRequestTicks and, for reports only,
            // nextAllowedTicks. Both are read with Interlocked so 64-bit values are not torn
            // across threads. Example: now is T and lastRequestTicks is T plus 30 seconds, so the
            // request waits 30000 ms before any limiter is consulted.
            long waitUntilTicks = Math.Max(Interlocked.Read(ref lastRequestTicks), isReport ? Interlocked.Read(ref nextAllowedTicks) : 0L);
            DateTime now = DateTime.UtcNow;
            SlotbasedRateLimit generalLimiter;
            SlotbasedRateLimit reportLimiter;
            if (waitUntilTicks > now.Ticks)
            {
                TimeSpan wait = new TimeSpan(waitUntilTicks - now.Ticks);
                DraritixTrace.WriteLine(owner, executionOptions, $"Moneybird said its window of requests is spent; waiting {wait.TotalSeconds:N0} seconds until it ends.", "itgenmbd018", LoggingLevel.Info, null, null, wait.TotalMilliseconds);
                // Waiting on the cancellation handle lets a cancel end the wait early; the next
                // line then throws instead of letting the request go ahead.
                executionOptions.CancellationToken.WaitHandle.WaitOne(wait);
                executionOptions.CancellationToken.ThrowIfCancellationRequested();
                delayMilliseconds += wait.TotalMilliseconds;
            }
            (SlotbasedRateLimit Primary, SlotbasedRateLimit Reports) limiters = GetRateLimiters(owner, executionOptions);
            generalLimiter = limiters.Primary;
            reportLimiter = limiters.Reports;
            if (isReport)
            {
                // Each limiter decides its own delay, and its slot is registered with a fresh
                // UtcNow taken after that delay. Registering the time from before the wait would
                // place the slot too early in the window.
                delayMilliseconds += reportLimiter.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, true, url);
                reportLimiter.RegisterSlotUse(owner, executionOptions, DateTime.UtcNow);
            }

            delayMilliseconds += generalLimiter.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, true, url);
            generalLimiter.RegisterSlotUse(owner, executionOptions, DateTime.UtcNow);
            return delayMilliseconds;
        }
        /// <summary>
        /// Fixed identity, support and discovery metadata for the provider catalogue. Values of the
        /// form {res:...} carry resource keys instead of literal text.
        /// </summary>
        public override string Name => "Moneybird";
        public override string DisplayName => "Moneybird";
        public override string ShortName => "moneybird";
        public override string Abbreviation => "mbd";
        public override string Description => "{res:fenladex_mbd_provider_description}";
        public override string Documentation => "https://developer.moneybird.com/";
        public override string PlatformTechnicalDocumentationURL => "https://raw.githubusercontent.com/moneybird/openapi/main/openapi.json";
        public override string PlatformTechnicalSupportEmailAddress => null;
        public override string PlatformTechnicalSupportUrl => "https://developer.moneybird.com/";
        public override string PlatformTechnicalSupportPhoneNumber => null;
        public override string PlatformTechnicalSupportDiscordCommunity => null;
        public override string PlatformFunctionalDocumentationURL => "https://help.moneybird.nl/";
        public override string PlatformFunctionalSupportEmailAddress => null;
        public override string PlatformFunctionalSupportUrl => "https://help.moneybird.nl/";
        public override string PlatformFunctionalSupportPhoneNumber => null;
        public override string PlatformFunctionalSupportDiscordCommunity => null;
        public override string PlatformMarketplaceUrl => "https://www.moneybird.nl/koppelingen/";
        public override string DefaultUserLogonCode => null;
        public override string DefaultPassword => null;
        /// <summary>
        /// The logon code is read-only with no label or hint, because only the password field,
        /// labelled as the API token, holds a credential.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.ReadOnly;
        public override Editability PasswordMode => Editability.Auto;
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";
        public override int DiscoveryGroupSortingOrder => 3000;
        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";
        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";
        public override int DiscoveryDatabaseSortingOrder => 3801;
        public override Guid DefaultConnectionId => new Guid("4D7A2C91-6B3E-4F58-A1D2-9E8C7B6A5F40");
        public override string UserLogOnCodeLabel => null;
        public override string PasswordLabel => "{res:fenladex_mbd_api_token}";
        public override string PasswordHint => "{res:fenladex_mbd_api_token_hint}";
        public override string IconResourceName16 => "moneybird_16.png";
        public override string IconResourceName32 => "moneybird_32.png";
        public override string UserLogonCodeHint => null;
        public override string DocumentationURL => null;
        public override string DownloadImplementationURL => null;
        public override bool IsProductionUseAllowed => true;
        public override bool IsPublicDataSource => false;
        public override bool IsCommunityEdition => true;
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => DiscretionTypeLookup.DiscretionTypesByName;
        
        public override int? SupportedEdmVersion => null;

        protected override bool UseNewJsonPathSyntax => true;

        public override bool UseSystemTextJson => true;

        /// <summary>
        /// Page size handed to the base paging logic as the number of rows asked for per request.
        /// </summary>
        public override int PageSize => 100;

        /// <summary>
        /// Every object of this provider counts as licensed, whatever object or query is passed.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            return true;
        }

        /// <summary>
        /// Adds the personal-token switch to the base attributes. It defaults to false, is read and
        /// written through ReadFlag and WriteFlag, and is placed ten positions into the
        /// Authentication category band.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            ProviderAttributes attributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
            attributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(MoneybirdProvider), usePersonalApiTokenOption, "{res:fenladex_mbd_attr_use_personal_api_token}", "{res:fenladex_mbd_attr_use_personal_api_token_desc}", (string)null, (GlobalState state, ExecutionOptions options, SqlExecutionStep _sqlExecutionStep) => false, new Func<GlobalState, ExecutionOptions, SqlExecutionStep, bool>(ReadFlag), new System.Action<GlobalState, ExecutionOptions, SqlExecutionStep, bool>(WriteFlag), true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, new string[0], new int?(ProviderAttributeCategories.Authentication.DisplayOrderBandStart + 10), ProviderAttributeCategories.Authentication));
            return attributes;
        }

        /// <summary>
        /// A missing or empty option means false. Any other value goes through the shared boolean
        /// conversion, and a null result from that conversion also counts as false.
        /// </summary>
        private static bool IsPersonalApiTokenEnabled(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
        {
            string value;
            if (connectionAttributes.TryGetValue(owner, executionOptions, usePersonalApiTokenOption, out value) && !string.IsNullOrEmpty(value))
            {
                return DataUtility.ConvertToBoolean(owner, executionOptions, value).GetValueOrDefault();
            }

            return false;
        }

        /// <summary>
        /// Sets the default API base only when none is configured, so an explicit base URL wins. It
        /// runs before the base check so that check sees a filled-in value.
        /// </summary>
        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Moneybird provider.", "itgenmbd001");
            if (string.IsNullOrEmpty(ApiBaseUrl))
            {
                SetApiBaseUrl(owner, executionOptions, "https://moneybird.com/api/v2");
            }
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        
        /// <summary>
        /// Administrations loaded by OnAfterOpenInternal. The field starts as an empty array, so
        /// Count and Any work before the connection is opened and simply find nothing.
        /// </summary>
        internal IReadOnlyList<JsonObject> Administrations
        {
            get { return administrations; }
            private set { administrations = value; }
        }
        private IReadOnlyList<JsonObject> administrations = Array.Empty<JsonObject>();

        /// <summary>
        /// Runs after the base open. It reads the administrations uncached, fails the log-on when
        /// there are none, and derives the user information and the data-container id from them.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);
            JsonNode response;
            DraritixTrace.WriteLine(owner, executionOptions, "Retrieve the administrations after the log-on on Moneybird.", "itgenmbd002");
            // Any failure of this first call, such as a bad token or missing scope, is wrapped in
            // a system exception. The original exception is kept as the inner one.
            try
            {
                response = SendJsonRequest(owner, executionOptions, sqlExecutionStep, "GET", "/administrations.json", (JsonNode)null, false, true, GetDisabledCacheSettings(owner, executionOptions), (ObjectDefinition)null, (QueryObject)null, (ParameterList)null, "DEFAULT", "administrations");
            }
            catch (Exception ex)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmbd003", TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_mbd_administrations_not_retrieved", "The administrations of Moneybird could not be read after the log-on. Check the token and its scopes, and try again."), null, null, null, ex);
            }
            // A response that is not a JSON array, or whose elements are not objects, gives an
            // empty list. That is then treated as a failed authentication.
            List<JsonObject> administrationList = (response is JsonArray array ? array.OfType<JsonObject>().ToList() : null) ?? new List<JsonObject>();
            if (administrationList.Count == 0)
            {
                throw CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenmbd004", null, null, null, null, null, null);
            }

            Administrations = administrationList;
            // Ids are sorted ordinally so the fingerprint does not depend on the order the API
            // returns them. Administrations without a text id are dropped. Example: ids "3" and
            // "20" sort to "20","3" (ordinal order), giving the input "20,3".
            string[] administrationIds = administrationList.Select((JsonObject administration) => JsonNodeHelpers.GetPropertyText(administration, "id")).OfType<string>().OrderBy((string id) => id, StringComparer.Ordinal).ToArray();
            string fingerprint;
            using (var sha = SHA256.Create())
            {
                // The SHA-256 digest is turned into hex without dashes, cut to 16 characters (8
                // bytes of the hash) and lowercased. This gives a short, stable id for the same
                // set of administrations.
                fingerprint = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join(",", administrationIds)))).Replace("-", string.Empty).Substring(0, 16).ToLowerInvariant();
            }
            // The language is fixed to Dutch here, not read from the account.
            SetUserLanguageCode(owner, executionOptions, "nl");
            // The name and company name come from the first administration. The company id is only
            // filled when there is exactly one administration, since with several no single id
            // fits.
            SetUserInformation(owner, executionOptions, new Draritix.Basics.UserInformation(owner, executionOptions, JsonNodeHelpers.GetPropertyText(administrationList[0], "name"), "moneybird/" + fingerprint, GetUserLanguageCode(owner, executionOptions))
            {
                CompanyName = JsonNodeHelpers.GetPropertyText(administrationList[0], "name"),
                CompanyId = ((administrationIds.Length == 1) ? administrationIds[0] : null)
            });
            // The data-container id matches the user logon code, so both change only when the set
            // of administration ids changes.
            SetDataContainerId(owner, executionOptions, () => "moneybird/" + fingerprint);
            DraritixTrace.WriteLine(owner, executionOptions, $"Moneybird data container ID is '{DataContainerId}' with {administrationList.Count:N0} administrations.", "itgenmbd005", LoggingLevel.Debug, null, null, null, administrationList.Count);
        }

        /// <summary>
        /// Picks the administration in this order: an explicit administration_id argument, then a
        /// single selected partition code, then, with no selection at all, the only administration
        /// of the connection. The result must be one of the loaded ids.
        /// </summary>
        private string ResolveAdministrationId(MoneybirdProvider.FunctionArguments arguments)
        {
            string administration = arguments.GetOptionalString("administration_id");
            if (administration == null)
            {
                string[] selected = SelectedPartitionCodes;
                // A selection of two or more codes leaves the value null, and so does an empty
                // administration list without a selection. Both lead to the required-parameter
                // error below.
                if (selected != null && selected.Length == 1) { administration = selected[0]; }
                else if (selected == null && Administrations.Count == 1) { administration = JsonNodeHelpers.GetPropertyText(Administrations[0], "id"); }
            }

            // This also catches an empty administration_id argument, which is not null and so
            // skipped the fallbacks above.
            if (string.IsNullOrEmpty(administration))
            {
                throw new ValidationException(arguments.State, arguments.Options, "itgenmbd045", StringifyFormat.FormatSafe(Translate(arguments.State, arguments.Options, "fenladex_mbd_pkg_administration_required_par1", "Name the administration in the parameter administration_id of {0}, or select one administration with use."), "moneybird." + arguments.ResourceName), null, null, null);
            }

            // Ids are compared ordinally and case-sensitively. The error lists every known id to
            // help the user pick a valid one.
            if (!Administrations.Any((JsonObject candidate) =>
                string.Equals(JsonNodeHelpers.GetPropertyText(candidate, "id"), administration, StringComparison.Ordinal)))
            {
                throw new ValidationException(arguments.State, arguments.Options, "itgenmbd054", StringifyFormat.FormatSafe(Translate(arguments.State, arguments.Options, "fenladex_mbd_pkg_administration_unknown_par2", "The administration '{0}' is not one of the administrations of this connection; use one of: {1}."), administration, string.Join(", ", Administrations.Select((JsonObject known) => JsonNodeHelpers.GetPropertyText(known, "id")))), null, null, null);
            }

            return administration;
        }

        /// <summary>
        /// Builds the depreciation body for one of four kinds. Only manual and arbitrary carry an
        /// amount and may carry externally_booked; for the other kinds, passing either one is
        /// rejected. Example: kind full_depreciation with amount 100 raises the not-applicable
        /// error for amount.
        /// </summary>
        private static JsonNode BuildDepreciationBody(MoneybirdProvider.FunctionArguments arguments)
        {
            string kind = arguments.GetRequiredChoice("kind", new string[] { "manual", "arbitrary", "divestment", "full_depreciation" });
            bool hasAmount = kind == "manual" || kind == "arbitrary";
            JsonObject body = new JsonObject
            {
                ["date"] = arguments.GetRequiredDate("date")
            };
            string amount = arguments.GetOptionalAmount("amount");
            bool? externallyBooked = arguments.GetOptionalBool("externally_booked");
            if (hasAmount)
            {
                // The optional read is done first so the not-applicable check below can see it.
                // When it is absent, the required reader is consulted for the same argument.
                body["amount"] = amount ?? arguments.GetRequiredAmount("amount");
                if (externallyBooked.HasValue)
                {
                    body["externally_booked"] = externallyBooked.Value;
                }
            }
            else
            {
                if (amount != null)
                {
                    throw arguments.CreateNotApplicableError("amount", kind);
                }

                if (externallyBooked.HasValue)
                {
                    throw arguments.CreateNotApplicableError("externally_booked", kind);
                }
            }

            // The description is optional only for divestment and required for the other three
            // kinds; it is written only when present.
            string description = ((kind == "divestment") ? arguments.GetOptionalString("description") : arguments.GetRequiredString("description"));
            if (description != null)
            {
                body["description"] = description;
            }

            return body;
        }
        /// <summary>
        /// Builds a journal-source body holding exactly one of detail_id or
        /// general_journal_document_entry_id. Giving both is rejected. Giving neither falls to the
        /// required read of the entry id.
        /// </summary>
        private static JsonNode BuildJournalSourceBody(MoneybirdProvider.FunctionArguments arguments)
        {
            string detailId = arguments.GetOptionalString("detail_id");
            string entryId = arguments.GetOptionalString("general_journal_document_entry_id");
            if (detailId != null && entryId != null)
            {
                throw arguments.CreateNotApplicableError("general_journal_document_entry_id", "a source with a detail_id");
            }

            if (detailId == null)
            {
                return new JsonObject
                {
                    ["general_journal_document_entry_id"] = arguments.GetRequiredString("general_journal_document_entry_id")
                };
            }

            return new JsonObject
            {
                ["detail_id"] = detailId
            };
        }
        /// <summary>
        /// Builds the export body with the year. The export choice is checked against three values
        /// and decides whether version is allowed; the body holds only year and, when given,
        /// version.
        /// </summary>
        private static JsonNode BuildExportBody(MoneybirdProvider.FunctionArguments arguments)
        {
            string export = arguments.GetRequiredChoice("export", new string[] { "auditfile", "brugstaat", "ledger_accounts" });
            JsonObject body = new JsonObject
            {
                ["year"] = arguments.GetYear("year")
            };
            string version = arguments.GetOptionalChoice("version", new string[] { "3.2", "4.0" });
            if (version != null)
            {
                // Version is accepted only for auditfile (choices 3.2 or 4.0); any other export
                // with a version is rejected.
                if (export != "auditfile")
                {
                    throw arguments.CreateNotApplicableError("version", export);
                }

                body["version"] = version;
            }

            return body;
        }

        public MoneybirdProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        private readonly Dictionary<string, TableDescriptor> definitionsByName = new Dictionary<string, TableDescriptor>(StringComparer.OrdinalIgnoreCase);
        private readonly object lockObject = new object();
        private readonly ConcurrentDictionary<string, byte> seenNames = new ConcurrentDictionary<string, byte>(StringComparer.Ordinal);
        private readonly ConcurrentDictionary<(string Title, string Selected), string> idCache = new ConcurrentDictionary<(string Title, string Selected), string>();

        /// <summary>
        /// Shared static entry point for package procedures. It checks that the provider is this
        /// type and that the tag carries the procedure definition, then resolves the
        /// administration. The path and body come from the definition's selectors, and the request
        /// is sent uncached.
        /// </summary>
        private static void ExecuteMoneybirdProcedure(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider provider, object tag)
        {
            if (!(provider is MoneybirdProvider moneybird))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmbd043", "A Moneybird package procedure was called on something other than a Moneybird connection.");
            }

            if (!(tag is MoneybirdProvider.ProcedureDefinition procedure))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmbd053", "A Moneybird package procedure was registered without its action.");
            }

            MoneybirdProvider.FunctionArguments functionArguments = new MoneybirdProvider.FunctionArguments(owner, executionOptions, arguments, procedure.Label);
            string administrationId = moneybird.ResolveAdministrationId(functionArguments);
            // The administration id is URL-escaped, then followed by the selector's path segment
            // and the .json suffix. Example: for administration 123 and a selector result of /x,
            // the path is /123/x.json.
            string path = "/" + Uri.EscapeDataString(administrationId) + procedure.ValueSelector(functionArguments) + ".json";
            // Procedures without a BodySelector send a null body.
            JsonNode body = procedure.BodySelector?.Invoke(functionArguments);
            DraritixTrace.WriteLine(owner, executionOptions, $"Run {"moneybird"}.{procedure.Label} as {procedure.Hint} {path} in administration '{administrationId}'.", "itgenmbd052");
            // Hint is passed where the open call passes "GET", so it acts as the HTTP method. The
            // administration id is the partition code, unlike the "DEFAULT" used during open, and
            // the response is not used.
            moneybird.SendJsonRequest(owner, executionOptions, sqlExecutionStep, procedure.Hint, path, body, true, false, moneybird.GetDisabledCacheSettings(owner, executionOptions), (ObjectDefinition)null, (QueryObject)null, (ParameterList)null, administrationId, "moneybird." + procedure.Label);
        }
    }
}

/*
 * Adapts a generic OData-style provider to the Freshdesk v2 REST API. CheckUrls turns the
 * configured company value into the API base URL, and the "company" provider attribute reads and
 * writes that same value. Each request carries a Basic authorization header built from the log-on
 * code or API key that Login stored earlier. Error responses are parsed from JSON, and the first
 * error code is mapped to an internal error code with translated extra text. Endpoint partitions
 * are created lazily, one lock per partition, and Discover offers a single API-key connection
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Draritix.Data.Providers.Freshdesk.Errors;

using Draritix.Basics;
using static Draritix.Basics.Helpers;

using Newtonsoft.Json;

using Draritix.Data.Providers.OData;
using Draritix.Data;
using System.Linq;

namespace Draritix.Data.Providers.Freshdesk
{
    /// <summary>
    /// Describes the Freshdesk provider.
    /// 
    /// V1 documentation: https://developer.freshdesk.com/api/
    /// V2 documentation: https://developers.freshdesk.com/api/
    /// </summary>
    public partial class FreshdeskProvider : ODataProvider
    {
        protected override bool UseNewJsonPathSyntax => true;

        private readonly object locker = new object();
        private readonly object lockerRateLimit = new object();
        private readonly object lockerEndPointTicketCreatePartition = new object();
        private readonly object lockerEndPointTicketUpdatePartition = new object();
        private readonly object lockerEndPointTicketListPartition = new object();
        private readonly object lockerEndPointContactListPartition = new object();

        private List<uh> rateLimitHistory = new List<uh>(120);

        /// <summary>
        /// The log on code the connection was opened with; null or empty when the password holds an API key.
        /// </summary>
        private string? logOnCode;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The provider owner.</param>
        /// <param name="executionOptions">The current execution options in use.</param>
        /// <param name="sqlExecutionStep">Execution step in case of SQL.</param>
        public FreshdeskProvider(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep
        )
        :
            base(owner, executionOptions, sqlExecutionStep)
        { }

        /// <summary>
        /// The service endpoint for ticket creation.
        /// </summary>
        protected Partition EndPointTicketCreatePartition
        {
            // Double-checked lazy creation. The cheap null test skips the lock once the partition
            // exists. The second test inside the lock stops two threads that both passed the first
            // test from each building a partition. Each endpoint has its own lock object, so
            // creating one partition never blocks the others.
            get
            {
                if (jrj == null)
                {
                    lock (lockerEndPointTicketCreatePartition)
                    {
                        // Re-checked under the lock because another thread may have assigned the
                        // field while this one was waiting.
                        if (jrj == null)
                        {
                            jrj = CreateEndPointPartition("EndPointTicketCreatePartition", "TicketCreate");
                        }
                    }
                }

                return jrj;
            }
        }

        /// <summary>
        /// The service endpoint for ticket update.
        /// </summary>
        protected Partition EndPointTicketUpdatePartition
        {
            // Same double-checked pattern as the ticket-create partition, guarded by its own lock.
            get
            {
                if (jrl == null)
                {
                    lock (lockerEndPointTicketUpdatePartition)
                    {
                        if (jrl == null)
                        {
                            jrl = CreateEndPointPartition("EndPointTicketUpdatePartition", "TicketUpdate");
                        }
                    }
                }

                return jrl;
            }
        }

        /// <summary>
        /// The service endpoint for ticket list.
        /// </summary>
        protected Partition EndPointTicketListPartition
        {
            // Same double-checked pattern, guarded by the ticket-list lock.
            get
            {
                if (jrn == null)
                {
                    lock (lockerEndPointTicketListPartition)
                    {
                        if (jrn == null)
                        {
                            jrn = CreateEndPointPartition("EndPointTicketListPartition", "TicketList");
                        }
                    }
                }

                return jrn;
            }
        }

        /// <summary>
        /// The service endpoint for contact list.
        /// </summary>
        protected Partition EndPointContactListPartition
        {
            // Same double-checked pattern, guarded by the contact-list lock.
            get
            {
                if (jrp == null)
                {
                    lock (lockerEndPointContactListPartition)
                    {
                        if (jrp == null)
                        {
                            jrp = CreateEndPointPartition("EndPointContactListPartition", "ContactList");
                        }
                    }
                }

                return jrp;
            }
        }

        /// <summary>
        /// Creates a partition for a service endpoint.
        /// </summary>
        private static Partition CreateEndPointPartition(string propertyName, string code)
        {
            // The owner comes from the property name, so each endpoint partition has its own
            // owner. No execution options are attached.
            var owner = GlobalState.ForProperty(propertyName);
            ExecutionOptions? executionOptions = null;

            // The single code, such as "TicketCreate", fills all four code and name slots of the
            // partition. The remaining arguments are fixed flags and empty optionals, identical
            // for every endpoint partition built here.
            return new Partition(
                owner,
                executionOptions,
                code,
                code,
                code,
                code,
                false,
                true,
                true,
                null, null, null, null, null,
                null, null, null, null, null,
                null, null, null, null, null,
                null,
                null, null, null,
                null,
                null,
                null, null,
                true,
                false,
                null,
                null, null,
                null,
                null, null, null, null, null,
                null, null, null, null, null,
                null, null, null,
                null
            );
        }

        /// <summary>
        /// Override this method to perform precalculations to the URLs.
        /// </summary>
        protected override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Configure URLs of Freshdesk provider.",
                "itgenfpr144"
            );

            // A company is required before any URL can be built. A null or empty value stops the
            // connection here with a validation error that tells the user where to supply it.
            if (string.IsNullOrEmpty(Domain))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenfpr005",
                    $"The company must be specified to allow determination of the Freshdesk URL.",
                    $"Add a value of the attribute 'company' to your connection string or specify a value in the login window."
                );
            }

            // Lowercased so that the value written back to Domain and placed in the URL is
            // lowercase, whichever form the user typed.
            var checkCompany = Domain!.ToLower();

            // Only a value that parses as an absolute URI is reduced to a company name. A bare
            // name such as "mycompany" fails to parse and is used unchanged.
            if (Uri.TryCreate(checkCompany, UriKind.Absolute, out var uri))
            {
                // The greedy second group captures everything in the host before ".freshdesk.com".
                // A host "mycompany.freshdesk.com" yields "mycompany", and "a.b.freshdesk.com"
                // yields "a.b".
                var match = System.Text.RegularExpressions.Regex.Match(
                    uri.Host,
                    @"(.*\/\/)?(.*)\.freshdesk\.com.*"
                );

                if (match.Success)
                {
                    checkCompany = match.Result("$2");
                }
                else
                {
                    // A URI whose host is not under freshdesk.com keeps its whole host as the
                    // company. That whole host then becomes the subdomain in the base URL below.
                    checkCompany = uri.Host;
                }
            }

            // UrlEncode escapes any character that is not URL-safe. A plain name such as
            // "mycompany" passes unchanged and gives the base URL ending in
            // ".freshdesk.com/api/v2".
            ApiBaseUrl = $"https://{WebUtility.UrlEncode(checkCompany)}.freshdesk.com/api/v2";

            // Writing back the short name makes a repeated call stable. "mycompany" is not an
            // absolute URI, so a second pass leaves it, and the URL, unchanged.
            Domain = checkCompany;

            // The base implementation runs last, so it sees ApiBaseUrl and Domain already set.
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Gets the provider attributes.
        /// </summary>
        /// <param name="owner">The provider owner.</param>
        /// <param name="executionOptions">The current execution options in use.</param>
        /// <param name="sqlExecutionStep">Execution step in case of SQL.</param>
        /// <returns>The provider attributes.</returns>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep
        )
        {
            // Base attributes are collected first, and the Freshdesk-specific "company" attribute
            // is appended to them.
            var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<string?>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(FreshdeskProvider),
                    "company",
                    "{res:fenladex_freshdesk_company}",
                    "{res:fenladex_freshdesk_company_description}",
                    null,
                    null,
                    delegate (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
                    {
                        // The getter and setter go straight to Domain. A company given in the
                        // connection string or the login window is therefore the same value that
                        // CheckUrls later validates and rewrites.
                        return Domain;
                    },
                    delegate (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string newValue)
                    {
                        Domain = newValue;
                    },
                    false,
                    true,
                    true,
                    true,
                    default(ProviderAttributeValueDisplaySecurityLevel),
                    null,
                    1,
                    null,
                    true,
                    false,
                    false
                )
            );

            return result;
        }

        /// <summary>
        /// Gets or sets the cached Helpdesk object of current account.
        /// </summary>
        private Helpdesk? Helpdesk { get => jrr; set => jrr = value; }

        /// <summary>
        /// Gets or sets the cached Account object of current account.
        /// </summary>
        private Draritix.Data.Providers.Freshdesk.Errors.Account? Account { get => jrs; set => jrs = value; }

        /// <summary>
        /// Holds the company exactly as supplied until CheckUrls replaces it with the extracted,
        /// lowercased name.
        /// </summary>
        private string? Domain { get => aN; set => aN = value; }

        /// <summary>
        /// Describes the Freshdesk provider.
        /// </summary>
        public override string Name => "Freshdesk";

        /// <summary>
        /// Describes the Freshdesk provider.
        /// </summary>
        public override string DisplayName => "Freshdesk";

        /// <summary>
        /// Describes the Freshdesk provider.
        /// </summary>
        public override string ShortName => "freshdesk";

        /// <summary>
        /// Describes the Freshdesk provider.
        /// </summary>
        public override string Abbreviation => "fdk";

        public override string Description => "{res:fenladex_freshdesk_provider_description_text}";

        /// <summary>
        /// User-facing help text. The rate figures it quotes are prose only. The one-minute slot
        /// length is set by the rate-limit properties further down.
        /// </summary>
        public override string Documentation =>
@"Authentication
Authentication can be done using one of the following two alternatives:
1. Using the user log on code, password and company also used on the Freshdesk website.
2. Using an API key and company.
Authentication using user log on code and password is recommended for general use. The company is the name before '.freshdesk.com' in the URL used to log on to Freshdesk in a browser.
The API key can be found in the 'Edit Profile' page in Freshdesk, as described on https://support.freshdesk.com/support/solutions/articles/225435-where-can-i-find-my-api-key.

API Version
The V2 API of Freshdesk is used. V1 APIs can be accessed using NativePlatformScalarRequests.

Usage Limits
Draritix SQL executes API calls to retrieve and upload data. The number of API calls allowed per hour depends on your Freshdesk plan, API version and whether you have chosen for rate limits per minute (most recent) or hour (older). The V1 API default usage limit is 1.000 calls per hour. On V2 the limit is 3.000 (blossom, garden) or 5.000 (estate, forest) calls per hour. The new V2 limits are 100 (blossom), 200 (garden), 400 (estate) or 700 (forest) calls per minute. Increased limits can be purchased. Draritix SQL ensures that within your session the number of calls allowed per hour is not exceeded.
To get an impression of how Draritix SQL translates into API calls, please query the data dictionary view 'sessionios', such as with 'select * from sessionios@datadictionary'.";

        /// <summary>
        /// Original documentation.
        /// </summary>
        public override string TechnicalDocumentationURL =>
            "https://developer.freshdesk.com/api/#quick-reference";

        /// <summary>
        /// Nice default user logon code, Null if none exists.
        /// </summary>
        public override string? DefaultUserLogonCode => null;

        /// <summary>
        /// Nice default password, Null if none exists.
        /// </summary>
        public override string? DefaultPassword => null;

        /// <summary>
        /// The way the user name should be entered.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.Optional;

        /// <summary>
        /// The way the password should be entered.
        /// </summary>
        public override Editability PasswordMode => Editability.Optional;

        /// <summary>
        /// The UUID for the default connection, derived from the provider name.
        /// </summary>
        public override Guid DefaultConnectionId => new Guid("abbade3c-5216-4f37-9800-2099b9f90c4d");

        /// <summary>
        /// The UUID for the API connection, derived from the provider name.
        /// </summary>
        public Guid ApiKeyConnectionId => new Guid("fc71becb-da6d-47cd-99eb-d33200c65637");

        /// <summary>
        /// Returns the label for the user log on code. Values must be valid codes.
        /// </summary>
        public override string? UserLogOnCodeLabel => null;

        /// <summary>
        /// Returns the label for the password. Values can be verbatim or codes, depending on translatable setting.
        /// </summary>
        public override string? PasswordLabel => null;

        /// <summary>
        /// Returns the hint for the password. Values can be verbatim or codes, depending on translatable setting.
        /// </summary>
        public override string? PasswordHint => null;

        /// <summary>
        /// The resource name for an icon of size 16.
        /// </summary>
        public override string IconResourceName16 => $"freshdesk_16.png";

        /// <summary>
        /// The resource name for an icon of size 32.
        /// </summary>
        public override string IconResourceName32 => $"freshdesk_32.png";

        public override string? UserLogonCodeHint => null;

        /// <summary>
        /// Not public documented.
        /// </summary>
        public override string? DocumentationURL => null;

        /// <summary>
        /// Not public documented.
        /// </summary>
        public override string? DownloadImplementationURL => null;

        public override bool IsProductionUseAllowed => true;

        public override bool IsPublicDataSource => false;

        public override bool IsCommunityEdition => false;

        /// <summary>
        /// Upon selecting new object, the number of joins may exceed maximum number of joins
        /// typically supported by databases. Well, although this is not an SQL database, the data
        /// dictionary may confuse.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// One hundred rows per page. Responses with an invalid page-size field are mapped further
        /// down to their own error code.
        /// </summary>
        public override int PageSize => 100;

        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// Length of a rate limit slot: one minute.
        /// https://developer.freshdesk.com/api/#rate-limit
        /// </summary>
        public override long DefaultPartitionSlotbasedRateLimitLengthMs => 60 * 1000;

        /// <summary>
        /// Length of a rate limit slot: one minute.
        /// https://developer.freshdesk.com/api/#rate-limit
        /// </summary>
        public override long DefaultSlotbasedRateLimitLengthMs => 60 * 1000;

        /// <summary>
        /// Get the most suitable error from the proposed error obtained from response text.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string responseText,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCode,
            HttpWebResponse httpWebResponse,
            ParameterList parameters,
            string url,
            DateTime occurredUtc
        )
        {
            GlobalState ownerForLambdaExpression = owner;
            ExecutionOptions executionOptionsForLambdaExpression = executionOptions;

            // Only text that looks like JSON is parsed. Anything else skips straight to the
            // unmapped-text trace at the end.
            if (DataUtility.IsTextPossiblyJson(responseText))
            {
                // The qualified object name is attached to the mapped error. It is null when no
                // object definition was given.
                var sqlObjectname = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // First attempt is the payload shape with a description and a list of errors. A
                // payload of the other shape leaves Errors null or empty and falls through to the
                // second attempt.
                var err2 = JsonConvert.DeserializeObject<Message>(responseText);
                if (err2 != null
                    && err2.Errors != null
                    && err2.Errors != null
                    && err2.Errors.Count > 0)
                {
                    var description = err2.Description;
                    string? field2 = null;

                    // Only the first error decides the error code. Every error still appears in
                    // the message text built below.
                    var firstError = err2.Errors.Select(p => p.ErrorCode).FirstOrDefault();
                    var firstErrorMessage = err2.Errors.Select(p => p.ErrorMessage).FirstOrDefault();

                    // Returns the internal code plus optional translated extra text. Both the
                    // description and the first error's message are passed, because some codes are
                    // refined by substrings of one and some by the other.
                    var result = Mapfirst_errorError(owner, executionOptions, firstError, description, firstErrorMessage);

                    var errorCode = result.Item1;
                    field2 = result.Item2;

                    // Message layout: description, a newline, the optional extra text and a
                    // newline, then, with more than one error, a translated "all messages" label
                    // and colon. Each error is then rendered and joined with ", ". Example:
                    // description "D" with errors missing_field on "query" and invalid_value on
                    // "x" with message "m". The code comes from missing_field, and the text ends
                    // with the translated query hint, then ", invalid_value: x: m".
                    var sb = new StringBuilder(128);
                    sb.Append(description);
                    sb.Append(Environment.NewLine);
                    
                    if (!string.IsNullOrEmpty(field2))
                    {
                        sb.Append(field2);
                        sb.Append(Environment.NewLine);
                    }
                    
                    // The label is added only when there are several errors. A single error
                    // follows the description without it.
                    if (err2.Errors.Count > 1)
                    {
                        sb.Append(Translations.GetTranslationOfKey(ownerForLambdaExpression, executionOptionsForLambdaExpression, "fenladex_sql_all_messages"));
                        sb.Append(Translations.GetTranslationOfKey(ownerForLambdaExpression, executionOptionsForLambdaExpression, "fenladex_colon_as_separator"));
                        sb.Append(" ");
                    }

                    // Each error is rendered by GetErrorMessageFromError, so missing_field entries
                    // get translated wording and all others get "code: field: message".
                    sb.Append(
                        StringifyFormat.JoinNull(", ", err2.Errors.Select(p => GetErrorMessageFromError(owner, executionOptions, p)))
                    );

                    var mappedError2 = new OData3Error(
                        owner,
                        executionOptions,
                        errorCode,
                        sb.ToString(),
                        null,
                        null,
                        null,
                        occurredUtc,
                        this.Name,
                        sqlObjectname,
                        partitionCode
                    );

                    // The trace carries the description, the mapped code and the first raw message
                    // as separate values. The response text is shortened to 512 characters for the
                    // log line.
                    DraritixTrace.WriteLine(
                        ownerForLambdaExpression,
                        executionOptionsForLambdaExpression,
                        $"Mapped Freshdesk error to {mappedError2.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                        "itgenfpr176",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        description,
                        errorCode,
                        firstErrorMessage
                    );

                    return
                        new ODataErrorProcessingInstructions(mappedError2);
                }

                // Second attempt is the flat shape with a single code and message, used when the
                // list-of-errors shape yielded no errors.
                var err = JsonConvert.DeserializeObject<MessageAlt>(responseText);

                if (err != null)
                {
                    // No separate first message exists in this shape, so refinements that test the
                    // first error's message cannot apply. Only those that test the description,
                    // here the message, can match.
                    var result = Mapfirst_errorError(owner, executionOptions, err.Code, err.Message, null);

                    var errorCode = result.Item1;
                    string? field = result.Item2;

                    // Layout is the message, then the extra text on a new line when there is any.
                    // No error list is involved.
                    var sb = new StringBuilder(128);
                    sb.Append(err.Message);
                    if (!string.IsNullOrEmpty(field))
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(field);
                    }

                    var mappedError = new OData3Error(
                        owner,
                        executionOptions,
                        errorCode,
                        sb.ToString(),
                        null,
                        null,
                        null,
                        occurredUtc,
                        this.Name,
                        sqlObjectname,
                        partitionCode
                    );

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Mapped Freshdesk error to {mappedError.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                        "itgenfpr212"
                    );

                    return
                        new ODataErrorProcessingInstructions(mappedError);
                }
            }

            // Reached for non-JSON text and for JSON that deserialized to null in both shapes.
            // Non-empty text is traced so it stays visible even though no mapping is produced.
            if (!string.IsNullOrEmpty(responseText))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Could not map text to Freshdesk error: {responseText?.CutOutWithEllipsis(512)}",
                    "itgenfpr178"
                );
            }

            // Null means no Freshdesk-specific mapping is offered for this response.
            return null;
        }

        /// <summary>
        /// https://developers.freshdesk.com/api/#_error_payload
        /// </summary>
        private (string, string?) Mapfirst_errorError(GlobalState owner, ExecutionOptions executionOptions, string? first_error, string? errorDescription, string? firstErrorMessage)
        {
            // Left unassigned here. Every switch branch assigns both variables before breaking,
            // which C# definite assignment requires for the return.
            string errorCode;
            string field;

            // A null code matches no case and lands in the default branch.
            switch (first_error)
            {
                case "invalid_field":
                    // Substring tests are case-sensitive. A null description makes the comparison
                    // false through the null-conditional operator, so the general code in the else
                    // branch is chosen.
                    if (errorDescription?.Contains("per_page: Unexpected/invalid field in request.") == true)
                    {
                        errorCode = "itgenfpr120";
                        field = null;
                    }
                    else
                    {
                        errorCode = "itgenfpr116";
                        field = null;
                    }

                    break;

                // Refined by the first error's message rather than the description. A message
                // mentioning the 300th-page limit gets its own code and extra text, a message
                // about the positive-integer limit of 10 gets another, and anything else gets the
                // general invalid-value code.
                case "invalid_value":
                    if (firstErrorMessage?.Contains("You cannot access tickets beyond the 300th page.") == true)
                    {
                        errorCode = "itgenfpr117";
                        // The translated text is formatted with aM as its single argument.
                        field = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr117_msg_par1").FormatSafe(aM);
                    }
                    else if (firstErrorMessage?.Contains("It should be a Positive Integer less than or equal to 10") == true)
                    {
                        errorCode = "itgenfpr125";
                        field = null;
                    }
                    else
                    {
                        errorCode = "itgenfpr121";
                        field = null;
                    }

                    break;

                // Refined by the description. Each known unsupported-plan feature (multi product,
                // surveys, custom objects) gets its own code and translated explanation, and any
                // other required feature gets a general code.
                case "require_feature":
                    if (errorDescription?.Contains($"The Multi Product feature(s) is/are not supported in your plan.") == true)
                    {
                        errorCode = "itgenfpr191";
                        field = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr191_msg");
                    }
                    else if (errorDescription?.Contains($"The Surveys feature(s) is/are not supported in your plan.") == true)
                    {
                        errorCode = "itgenfpr123";
                        field = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr123_msg");
                    }
                    else if (errorDescription?.Contains($"The Custom Objects V2 feature(s) is/are not supported in your plan.") == true)
                    {
                        errorCode = "itgenfpr214";
                        field = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr214_msg");
                    }
                    else
                    {
                        errorCode = "itgenfpr122";
                        field = null;
                    }

                    break;

                // The exact "not authorized" sentence adds a translated explanation. Other access
                // denials get a separate code without extra text.
                case "access_denied":
                    if (errorDescription?.Contains("You are not authorized to perform this action.") == true)
                    {
                        errorCode = "itgenfpr119";
                        field = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr119_msg");
                    }
                    else
                    {
                        errorCode = "itgenfpr124";
                        field = null;
                    }

                    break;

                // missing_field and datatype_mismatch map to the same internal code, itgenfpr153.
                case "missing_field":
                    errorCode = "itgenfpr153";
                    field = null;

                    break;

                case "datatype_mismatch":
                    errorCode = "itgenfpr153";
                    field = null;

                    break;

                case "duplicate_value":
                    errorCode = "itgenfpr192";
                    field = null;

                    break;

                case "invalid_json":
                    errorCode = "itgenfpr193";
                    field = null;

                    break;

                case "invalid_credentials":
                    errorCode = "itgenfpr194";
                    field = null;

                    break;

                case "account_suspended":
                    errorCode = "itgenfpr195";
                    field = null;

                    break;

                case "ssl_required":
                    errorCode = "itgenfpr196";
                    field = null;

                    break;

                case "readonly_field":
                    errorCode = "itgenfpr197";
                    field = null;

                    break;

                case "inconsistent_state":
                    errorCode = "itgenfpr198";
                    field = null;

                    break;

                case "max_agents_reached":
                    errorCode = "itgenfpr199";
                    field = null;

                    break;

                case "password_lockout":
                    errorCode = "itgenfpr200";
                    field = null;

                    break;

                case "password_expired":
                    errorCode = "itgenfpr201";
                    field = null;

                    break;

                case "no_content_required":
                    errorCode = "itgenfpr202";
                    field = null;

                    break;

                case "inaccessible_field":
                    errorCode = "itgenfpr203";
                    field = null;

                    break;

                case "incompatible_field":
                    errorCode = "itgenfpr204";
                    field = null;

                    break;

                case "summary_unavailable":
                    errorCode = "itgenfpr207";
                    field = null;

                    break;

                // Unknown codes are traced and passed through as the error code itself, so the
                // caller still sees the raw Freshdesk code. For a null code the result code is
                // null.
                default:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"None-specific Freshdesk first error code {first_error} left unchanged: {firstErrorMessage}.",
                        "itgenfpr184"
                    );

                    errorCode = first_error;
                    field = null;

                    break;
            }

            return (errorCode, field);
        }

        private string GetErrorMessageFromError(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.Providers.Freshdesk.Errors.Error err)
        {
            // Missing-field errors get translated wording instead of the raw "code: field:
            // message" form, because their text is shown to the user.
            if (err.ErrorCode == "missing_field")
            {
                // A missing "query" field gets a hint to specify that parameter, with only the
                // field name filled in. Other missing fields get a text with both the field name
                // and the server's message.
                if (err.FieldName == "query")
                {
                    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_specify_par_par1").FormatSafe(err.FieldName);
                }

                return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_req_field_no_value_par2").FormatSafe(err.FieldName, err.ErrorMessage);
            }

            // Builds "code: field: message", leaving out any empty part together with its
            // separator. Code "c", field "f", message "m" gives "c: f: m". An empty code gives "f:
            // m", and only a message gives "m".
            var errorTextBuilder = new StringBuilder(128);

            if (!string.IsNullOrEmpty(err.ErrorCode))
            {
                errorTextBuilder.Append(err.ErrorCode);
                errorTextBuilder.Append(": ");
            }

            if (!string.IsNullOrEmpty(err.FieldName))
            {
                errorTextBuilder.Append(err.FieldName);
                errorTextBuilder.Append(": ");
            }

            errorTextBuilder.Append(err.ErrorMessage);

            return errorTextBuilder.ToString();
        }

        /// <summary>
        /// Determines whether the use is of this object using this query is licensed.
        /// </summary>
        /// <param name="owner">The provider owner.</param>
        /// <param name="executionOptions">The current execution options in use.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="queryObject">The object query.</param>
        /// <returns>True</returns>
        public override bool IsObjectUseLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject
        )
        {
            // Every object and query is reported as licensed, whatever arguments are passed.
            return true;
        }

        /// <summary>
        /// Login of the database, if not done so yet.
        /// </summary>
        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
        {
            // Only remembers the log-on code, and no request is sent here. Null credentials or an
            // empty code leave logOnCode null or empty, which later switches authentication to
            // API-key mode.
            logOnCode = credentials?.UserLogOnCode;

            return true;
        }

        /// <summary>
        /// Adds authentication information to the request.
        /// </summary>
        protected override void AddAuthenticationToRequest(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            HttpWebRequest request
        )
        {
            // # Basic authentication
            // With a log on code, the log on code and password are sent as they are. Without one,
            // Password carries the API key, which is sent as the Basic user name. ":X" fills the
            // password half. Key "abc" gives "abc:X", which encodes to "Basic YWJjOlg=". A null
            // Password yields ":X".
            string login = string.IsNullOrEmpty(logOnCode) ? $"{this.Password}:X" : $"{logOnCode}:{this.Password}";
            // The UTF-8 bytes of the login pair are Base64-encoded, as the Basic scheme requires.
            string token = Draritix.Basics.Encryption.ToBase64String(Encoding.UTF8.GetBytes(login));
            // The header is added to every request passed through here, using the log-on code
            // captured by the most recent Login.
            request.Headers.Add(Microsoft.Net.Http.Headers.HeaderNames.Authorization, $"Basic {token}");
        }

        public override SerializableDatabaseGroup[]? Discover(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep
        )
        {
            // When the provider is not discoverable, null is returned and no group is offered.
            if (Discoverable)
            {
                var databases = new System.Collections.ObjectModel.ObservableCollection<SerializableDatabase>();

                // The single offered entry is the API-key variant, identified by
                // ApiKeyConnectionId. Its name is the display name followed by a translated "using
                // API key" note in parentheses. It holds one writable data container named after
                // the provider, with sorting order 10.
                var databaseUsingApiKey = new SerializableDatabase(
                    owner,
                    executionOptions,
                    ApiKeyConnectionId,
                    $"{DisplayName} ({Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_provider_using_api_key_lc")})", // Name.
                    Description,
                    null,
                    Editability.Writable,
                    null,
                    PasswordMode,
                    null,
                    DiscoveryDatabaseSortingOrder,
                    default(AuthenticationMode),
                    default(AuthenticationMode),
                    false,
                    false,
                    new List<DataContainer>()
                    {
                        new SerializableDataContainer(
                            owner,
                            executionOptions,
                            10, //sortingOrder
                            Name,
                            null,
                            true,
                            false,
                            null,
                            null,
                            Editability.Writable,
                            Editability.None,
                            null,
                            null,
                            "API Key",
                            null
                        )
                    },
                    null,
                    null,
                    UserLogOnCodeLabel,
                    PasswordLabel,
                    UserLogonCodeHint,
                    PasswordHint,
                    null,
                    null,
                    IconResourceName16,
                    false,
                    null,
                    null,
                    SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
                );

                databases.Add(databaseUsingApiKey);

                // The group wraps the one API-key entry and uses the provider's discovery id,
                // name, sorting order and icons.
                var databaseGroup = new SerializableDatabaseGroup(
                    owner,
                    executionOptions,
                    DiscoveryGroupId,
                    DiscoveryGroupName,
                    DiscoveryGroupSortingOrder,
                    null,
                    null,
                    Description,
                    DiscoveryGroupIconResourceName16,
                    DiscoveryGroupIconResourceName32,
                    databases
                );

                // Always a one-element array when discovery is enabled.
                return new[] { databaseGroup };
            }

            return null;
        }
    }
}

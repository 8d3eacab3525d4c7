/*
 * Carries one party database between a relational row and JSON: each column attribute maps a
 * property to a table column, and each property carries matching Newtonsoft and System.Text.Json
 * names so that both serializers read and write the same shape. Besides plain settings, the class
 * records the outcome of the last log-on attempt. CreateLogOnAttempt turns an exception, or null
 * for success, into a code and a message, and ApplyLogOnAttempt copies that result onto the three
 * last-log-on properties; RegisterLogOnAttempt runs the two in that order.
 * DecorateExceptionWithUserModel copies identifying values of the database into an exception's
 * Data so that a failure can be traced back to the database.
 */
using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Every serialized property below names its JSON key twice, once for Newtonsoft and once for
    /// System.Text.Json. A rename must change both attributes, or the two serializers stop
    /// agreeing. The column attribute is a third name that has to match the table.
    /// </summary>
    [JsonDocumentation (
        "A party database: its identity, caching and product access settings, startup SQL and last log-on outcome.",
        Title = "Party Database",
        AvailableSince = "20.0")]
    public class PartyDatabaseModel
    {
        /// <summary>
        /// Nullable, so a missing key or a null column reads as null rather than 0. The same holds
        /// for Uid, PartyId and PartyUid.
        /// </summary>
        [JsonDocumentation (
            "Identifier of this party database.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("id")]
        [JsonProperty ("Id")]
        [JsonPropertyName ("Id")]
        public long? Id { get; set; }

        [JsonDocumentation (
            "Unique identifier of this party database.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("uid")]
        [JsonProperty ("Uid")]
        [JsonPropertyName ("Uid")]
        public Guid? Uid { get; set; }

        [JsonDocumentation (
            "Identifier of the party (organisation) that owns this party database.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("pty_id")]
        [JsonProperty ("PartyId")]
        [JsonPropertyName ("PartyId")]
        public long? PartyId { get; set; }

        [JsonDocumentation (
            "Unique identifier of the party (organisation) that owns this party database.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "23.0")]
        [ObtaRelbaseColumnName ("pty_uid")]
        [JsonProperty ("PartyUid")]
        [JsonPropertyName ("PartyUid")]
        public Guid? PartyUid { get; set; }

        [JsonDocumentation (
            "Name of the party (organisation) that owns this party database.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("pty_name")]
        [JsonProperty ("PartyName")]
        [JsonPropertyName ("PartyName")]
        public string PartyName { get; set; }

        [JsonDocumentation (
            "Moment (UTC) the party (organisation) that owns this party database was created.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("pty_date_created")]
        [JsonProperty ("DatePartyCreatedUtc")]
        [JsonPropertyName ("DatePartyCreatedUtc")]
        public DateTime? DatePartyCreatedUtc { get; set; }

        [JsonDocumentation (
            "Name of this party database.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("name")]
        [JsonProperty ("Name")]
        [JsonPropertyName ("Name")]
        public string Name { get; set; }

        [JsonDocumentation (
            "Description of this party database.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("description")]
        [JsonProperty ("Description")]
        [JsonPropertyName ("Description")]
        public string Description { get; set; }

        /// <summary>
        /// The C# name differs from its JSON key "BridgeClientIpAddressList" and from its column.
        /// Code should refer to the property name, while clients use the key. The value is one
        /// plain string, and nothing in this class splits it on commas.
        /// </summary>
        [JsonDocumentation (
            "Comma-separated list of external client IP addresses allowed to connect through Draritix Bridge Online.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("bridge_client_ip_list")]
        [JsonProperty ("BridgeClientIpAddressList")]
        [JsonPropertyName ("BridgeClientIpAddressList")]
        public string ExternalClientIpAddressList { get; set; }

        /// <summary>
        /// The three start-up SQL strings are only stored here. Nothing in this class runs them or
        /// picks one over another.
        /// </summary>
        [JsonDocumentation (
            "SQL statement executed when this party database starts up.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName ("database_startup_sql")]
        [JsonProperty ("StartUpSql")]
        [JsonPropertyName ("StartUpSql")]
        public string StartUpSql { get; set; }

        [JsonDocumentation (
            "SQL statement executed when this party database starts up under a managed identity.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName ("managed_startup_sql")]
        [JsonProperty ("ManagedStartUpSql")]
        [JsonPropertyName ("ManagedStartUpSql")]
        public string ManagedStartUpSql { get; set; }

        [JsonDocumentation (
            "SQL statement executed when this party database starts up under an Draritix staff identity.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName ("staff_startup_sql")]
        [JsonProperty ("StaffStartUpSql")]
        [JsonPropertyName ("StaffStartUpSql")]
        public string StaffStartUpSql { get; set; }

        /// <summary>
        /// Not among the values that DecorateExceptionWithUserModel copies into exception data, so
        /// it does not reach ex.Data through that method.
        /// </summary>
        [JsonDocumentation (
            "Connection string to the Draritix Data Cache used by this party database.",
            Format = "password",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("data_cache_connection_string")]
        [JsonProperty ("DataCacheConnectionString")]
        [JsonPropertyName ("DataCacheConnectionString")]
        public string DataCacheConnectionString { get; set; }

        /// <summary>
        /// Non-nullable, so when a bool key is missing from the JSON it reads as false. The same
        /// holds for every bool setting in this class.
        /// </summary>
        [JsonDocumentation (
            "Whether a session on this party database pre-emptively fetches data it expects to be asked for next.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("preemptive_loading")]
        [JsonProperty ("PreemptiveLoading")]
        [JsonPropertyName ("PreemptiveLoading")]
        public bool PreemptiveLoading { get; set; }

        [JsonDocumentation (
            "Whether responses for this party database are cached on disk.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("use_http_disk_cache")]
        [JsonProperty ("UseHttpDiskCache")]
        [JsonPropertyName ("UseHttpDiskCache")]
        public bool UseHttpDiskCache { get; set; }

        [JsonDocumentation (
            "Whether Draritix Bridge Online serves this party database from its response cache only, without contacting the underlying data source.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("bol_response_cache_only")]
        [JsonProperty ("BridgeOnlineResponseCacheOnly")]
        [JsonPropertyName ("BridgeOnlineResponseCacheOnly")]
        public bool BridgeOnlineResponseCacheOnly { get; set; }

        [JsonDocumentation (
            "Whether Draritix Bridge Online requires that OData downloads for this party database omit null-valued properties.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("bol_require_omit_null_values")]
        [JsonProperty ("BridgeOnlineRequireOmitNullValues")]
        [JsonPropertyName ("BridgeOnlineRequireOmitNullValues")]
        public bool BridgeOnlineRequireOmitNullValues { get; set; }

        [JsonDocumentation (
            "Whether Draritix Bridge Online requires an HTTP Referer header on OData downloads for this party database.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("bol_require_referer_header")]
        [JsonProperty ("BridgeOnlineRequireRefererHeader")]
        [JsonPropertyName ("BridgeOnlineRequireRefererHeader")]
        public bool BridgeOnlineRequireRefererHeader { get; set; }

        [JsonDocumentation (
            "Moment (UTC) from which this party database runs in demo mode.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("date_demo_mode_start")]
        [JsonProperty ("DateDemoModeStartUtc")]
        [JsonPropertyName ("DateDemoModeStartUtc")]
        public DateTime? DateDemoModeStartUtc { get; set; }

        [JsonDocumentation (
            "Whether Draritix Bridge Online requires the user to bring their own Azure AD app registration for this party database.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("bol_require_byoa")]
        [JsonProperty ("BridgeOnlineRequireByoa")]
        [JsonPropertyName ("BridgeOnlineRequireByoa")]
        public bool BridgeOnlineRequireByoa { get; set; }

        [JsonDocumentation (
            "Whether this party database may be used through Draritix App Online.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("allow_use_aol")]
        [JsonProperty ("AllowUseAol")]
        [JsonPropertyName ("AllowUseAol")]
        public bool AllowUseAol { get; set; }

        [JsonDocumentation (
            "Whether this party database may be used by applications from the app store, as a database bound to an installation or as the app database of an application.",
            AvailableSince = "27.1")]
        [ObtaRelbaseColumnName ("allow_use_ast")]
        [JsonProperty ("AllowUseAst")]
        [JsonPropertyName ("AllowUseAst")]
        public bool AllowUseAst { get; set; }

        [JsonDocumentation (
            "Whether this party database may be used through Draritix Bridge Online.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("allow_use_bol")]
        [JsonProperty ("AllowUseBol")]
        [JsonPropertyName ("AllowUseBol")]
        public bool AllowUseBol { get; set; }

        [JsonDocumentation (
            "Whether this party database may be used through Draritix MCP Server.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("allow_use_mcp")]
        [JsonProperty ("AllowUseMcp")]
        [JsonPropertyName ("AllowUseMcp")]
        public bool AllowUseMcp { get; set; }

        [JsonDocumentation (
            "Whether this party database may be used through Draritix Credentials Server.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("allow_use_crd")]
        [JsonProperty ("AllowUseCrd")]
        [JsonPropertyName ("AllowUseCrd")]
        public bool AllowUseCrd { get; set; }

        [JsonDocumentation (
            "Whether this party database may be used through Draritix UniversalSQL Server.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("allow_use_uss")]
        [JsonProperty ("AllowUseUss")]
        [JsonPropertyName ("AllowUseUss")]
        public bool AllowUseUss { get; set; }

        /// <summary>
        /// Non-nullable int, so a missing key reads as 0. This value and
        /// BridgeOnlineResponseCacheMaxAgeSec are the only cache settings copied into exception
        /// data.
        /// </summary>
        [JsonDocumentation (
            "Maximum age in seconds of a response for this party database kept in the HTTP disk cache.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("http_disk_cache_max_age_sec")]
        [JsonProperty ("HttpDiskCacheMaxAgeSec")]
        [JsonPropertyName ("HttpDiskCacheMaxAgeSec")]
        public int HttpDiskCacheMaxAgeSec { get; set; }

        [JsonDocumentation (
            "Maximum age in seconds of a response for this party database kept in the Draritix Bridge Online response cache.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("bol_response_cache_max_age_sec")]
        [JsonProperty ("BridgeOnlineResponseCacheMaxAgeSec")]
        [JsonPropertyName ("BridgeOnlineResponseCacheMaxAgeSec")]
        public int BridgeOnlineResponseCacheMaxAgeSec { get; set; }

        [JsonDocumentation (
            "Whether text fields of this party database are anonymised.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("anonymize_strings")]
        [JsonProperty ("AnonymizeStrings")]
        [JsonPropertyName ("AnonymizeStrings")]
        public bool AnonymizeStrings { get; set; }

        [JsonDocumentation (
            "Whether personal data of this party database is anonymised.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("anonymize_personal_data")]
        [JsonProperty ("AnonymizePersonalData")]
        [JsonPropertyName ("AnonymizePersonalData")]
        public bool AnonymizePersonalData { get; set; }

        /// <summary>
        /// The C# name DatabaseUrlSegment differs from the JSON key "BridgeUrlSegment". It is the
        /// first value that DecorateExceptionWithUserModel attaches to an exception.
        /// </summary>
        [JsonDocumentation (
            "URL segment that globally and uniquely identifies this party database, as used in Draritix Bridge Online.",
            AvailableSince = "26.0")]
        [ObtaRelbaseColumnName ("bridge_url_segment")]
        [JsonProperty ("BridgeUrlSegment")]
        [JsonPropertyName ("BridgeUrlSegment")]
        public string DatabaseUrlSegment { get; set; }

        [JsonDocumentation (
            "Moment (UTC) of the last log-on attempt on this party database.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("date_last_logon_attempt")]
        [JsonProperty ("DateLastLogOnAttempt")]
        [JsonPropertyName ("DateLastLogOnAttempt")]
        public DateTime? DateLastLogOnAttempt { get; set; }

        /// <summary>
        /// Set together with LastExceptionMessage and DateLastLogOnAttempt only through
        /// ApplyLogOnAttempt in this class. A successful attempt writes null here and clears the
        /// error from an earlier failure.
        /// </summary>
        [JsonDocumentation (
            "Message code of the error from the last log-on attempt on this party database. Absent when the last attempt succeeded.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("last_exception_code")]
        [JsonProperty ("LastExceptionCode")]
        [JsonPropertyName ("LastExceptionCode")]
        public string LastExceptionCode { get; set; }

        [JsonDocumentation (
            "Message text of the error from the last log-on attempt on this party database. Absent when the last attempt succeeded.",
            AvailableSince = "22.0")]
        [ObtaRelbaseColumnName ("last_exception_message")]
        [JsonProperty ("LastExceptionMessage")]
        [JsonPropertyName ("LastExceptionMessage")]
        public string LastExceptionMessage { get; set; }

        [JsonDocumentation (
            "Number of partitions across all data containers of this party database.",
            AvailableSince = "24.0")]
        [ObtaRelbaseColumnName ("partition_count")]
        [JsonProperty ("PartitionCount")]
        [JsonPropertyName ("PartitionCount")]
        public int PartitionCount { get; set; }

        [JsonDocumentation (
            "Moment (UTC) this party database was created.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("date_created")]
        [JsonProperty ("DateCreatedUtc")]
        [JsonPropertyName ("DateCreatedUtc")]
        public DateTime? DateCreatedUtc { get; set; }

        [JsonDocumentation (
            "Moment (UTC) this party database was last modified.",
            AvailableSince = "20.0")]
        [ObtaRelbaseColumnName ("date_modified")]
        [JsonProperty ("DateModifiedUtc")]
        [JsonPropertyName ("DateModifiedUtc")]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Ignored by both serializers, so it never appears in JSON and cannot be set from it. It
        /// has no backing store and returns Name on every read; for example, a database named
        /// "Sales" has the label "Sales".
        /// </summary>
        [JsonDocumentation (
            "Display label for this party database, equal to its name. Not part of the JSON contract; kept for the application's own use.",
            AvailableSince = "20.0")]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Label
        {
            get { return Name; }
        }

        /// <summary>
        /// Adds nine entries to ex.Data, each under a key starting with
        /// "draritix-cloud-api-database-", and passes false as the last argument each time. Label
        /// and Name carry the same value under two keys. The entries cover the URL segment,
        /// identifiers, names and the two cache ages, and leave out SQL and connection settings. A
        /// null ex throws NullReferenceException on the first call.
        /// </summary>
        public void DecorateExceptionWithUserModel (GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-segment", DatabaseUrlSegment, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-label", Label, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-id", Id, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-uid", Uid, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-name", Name, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-party-id", PartyId, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-party-name", PartyName, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-http-cache-max-age-sec", HttpDiskCacheMaxAgeSec, false);
            ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-cloud-api-database-bol-cache-max-age-sec", BridgeOnlineResponseCacheMaxAgeSec, false);
        }

        /// <summary>
        /// Mutates this instance. The static CreateLogOnAttempt reads no instance state, so it
        /// builds the result first and ApplyLogOnAttempt then writes it onto this model.
        /// </summary>
        public void RegisterLogOnAttempt (GlobalState owner, ExecutionOptions executionOptions, DateTime logOnAttemptUtc, Exception ex)
        {
            ApplyLogOnAttempt (owner, executionOptions, CreateLogOnAttempt (owner, executionOptions, logOnAttemptUtc, ex));
        }

        /// <summary>
        /// Produces a code and a user-facing message, depending on which branch the exception falls
        /// into; the first matching type test wins. System exceptions and unknown exceptions show
        /// only a generic translated message with a short hash, while the full exception goes to
        /// the trace. Validation exceptions keep their own text.
        /// </summary>
        public static PartyDatabaseLogOnAttemptModel CreateLogOnAttempt (GlobalState owner, ExecutionOptions executionOptions, DateTime logOnAttemptUtc, Exception ex)
        {
            string exceptionCode;
            string exceptionMessage;

            // A null exception stands for a successful log-on, so both fields stay null and the
            // attempt is stored without an error.
            if (ex == null)
            {
                exceptionCode = null;
                exceptionMessage = null;
            }
            else if (ex is DraritixSystemException isex)
            {
                // The message code from the system exception is kept, but its text is not exposed.
                // The message becomes the generic internal-error text instead.
                exceptionCode = isex.MessageCode;

                string exType = ex.GetType ().Name;
                // The hash is built from the exception's type name only, not from its message or
                // stack. The first six characters of the checksum are kept, so Substring throws if
                // the checksum is shorter than six characters.
                string messageHash = Encryption.DetermineChecksum (owner, executionOptions, exType).Substring (0, 6);

                // The translated template has one placeholder, and FormatSafe fills it with the
                // six-character hash. A user can quote that hash, and support can find it in the
                // trace line written next.
                exceptionMessage = DefaultTranslations.fenladex_internal_error_occurred_dot_par1 (owner, executionOptions).FormatSafe (messageHash);

                // The full exception, ToString with its stack, goes to the trace at Error level
                // under "itgenpdl002", next to the hash that the user sees.
                DraritixTrace.WriteLine (owner, executionOptions, $"Handle Draritix system exception as message hash '{messageHash}': {ex}", "itgenpdl002", LoggingLevel.Error);
            }
            else if (ex is ValidationException vex)
            {
                // Validation failures are passed on unchanged. The code and the combined text of
                // all validation messages become the stored result, and no trace entry is written.
                exceptionCode = vex.MessageCode;
                exceptionMessage = vex.GetAllMessages (owner, executionOptions);
            }
            else
            {
                // Any other exception gets its code from GetMessageCode, which receives
                // "itgenpdl001" as an extra argument. The message is then hidden behind a hash in
                // the same way as for system exceptions.
                exceptionCode = ex.GetMessageCode (owner, executionOptions, "itgenpdl001");

                string exType = ex.GetType ().Name;
                string messageHash = Encryption.DetermineChecksum (owner, executionOptions, exType).Substring (0, 6);

                exceptionMessage = DefaultTranslations.fenladex_internal_error_occurred_dot_par1 (owner, executionOptions).FormatSafe (messageHash);

                // Logged at Warning rather than Error, and the trace line names the exception type
                // along with the hash and the full exception.
                DraritixTrace.WriteLine (owner, executionOptions, $"Handle exception of type '{exType}' as message hash '{messageHash}': {ex}", "itgenpdl003", LoggingLevel.Warning);
            }

            // The timestamp is copied as given. This method does not convert or check it as UTC.
            return new PartyDatabaseLogOnAttemptModel
            {
                LogOnAttemptUtc = logOnAttemptUtc,
                ExceptionCode = exceptionCode,
                ExceptionMessage = exceptionMessage
                };
        }

        /// <summary>
        /// Overwrites all three fields on every call, including with nulls, so the model always
        /// reflects only the latest attempt. A null logOnAttempt throws NullReferenceException.
        /// </summary>
        public void ApplyLogOnAttempt (GlobalState owner, ExecutionOptions executionOptions, PartyDatabaseLogOnAttemptModel logOnAttempt)
        {
            DateLastLogOnAttempt = logOnAttempt.LogOnAttemptUtc;
            LastExceptionCode = logOnAttempt.ExceptionCode;
            LastExceptionMessage = logOnAttempt.ExceptionMessage;
        }

        /// <summary>
        /// Has no setter, so it serializes the full name of this class while the value comes from
        /// the initializer and not from incoming JSON.
        /// </summary>
        [JsonDocumentation (
            "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseModel, which tells a reader what shape the JSON has.",
            Example = "Draritix.Cloud.Shared.Models.PartyDatabaseModel",
            AvailableSince = "24.0")]
        [JsonProperty ("MetadataType")]
        [JsonPropertyName ("MetadataType")]
        public string MetadataType { get; } = typeof (PartyDatabaseModel).FullName;
    }
}

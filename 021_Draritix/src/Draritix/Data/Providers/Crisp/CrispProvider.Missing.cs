using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Crisp
{
    /// <summary>
    /// The members of the Crisp provider that its files call or its base holds abstract and that no file declares,
    /// written from those callers. No file registers its tables or names the routes (service paths) of its tables:
    /// the routes are absent (null), so the field definers (DefineConversationFields, AddPeopleAndCompanyFields,
    /// AddConversationFields, AddPeopleTimestampFields) and the filter parameters have no table to fill, and the
    /// provider lists no tables.
    /// </summary>
    public partial class CrispProvider
    {
        // The routes of the tables, the keys of the filter mapping: in no file (absent).
        private const string ConversationsByWebsiteIdRoute = null;
        private const string ConversationParticipantsRoute = null;
        private const string ConversationMentionsRoute = null;
        private const string ConversationDeviceCapabilitiesRoute = null;
        private const string ConversationDeviceLocalesRoute = null;
        private const string ConversationSegmentsRoute = null;
        private const string ConversationVerificationsRoute = null;
        private const string PeopleProfilesRoute = null;
        private const string PeopleSocialMediaProfilesRoute = null;
        private const string PeopleLocalesRoute = null;
        private const string PeopleSegmentsRoute = null;
        private const string PeopleCompanyTagsRoute = null;
        private const string PeopleCompanyPhonesRoute = null;
        private const string PeopleCompanyEmailsRoute = null;

        // The placeholders and parameters of the routes, as the reading fills them in.
        private const string WebsiteIdPlaceholder = "{website_id}";
        private const string PageNumberPlaceholder = "{page_number}";
        private const string TimestampBeforeParameter = "timestamp_before";
        private const string EmailParameter = "email";

        // The columns: the JSON property with its path joined by underscores, as the columns with literal names are
        // named; the update time is the property the filter mapping names.
        private const string UpdatedAtField = "updated_at";
        private const string UpdatedAtFieldName = UpdatedAtField;
        private const string UpdatedAtColumnName = UpdatedAtField;
        private const string ConversationCreatedAtField = "conversation_created_at";
        private const string ConversationUpdatedAtField = "conversation_updated_at";
        private const string PersonCreatedAtField = "person_created_at";
        private const string PersonUpdatedAtField = "person_updated_at";
        private const string EmailColumnName = "email";
        private const string NicknameColumnName = "person_nickname";
        private const string AvatarColumnName = "person_avatar";
        private const string GenderColumnName = "person_gender";
        private const string PhoneColumnName = "person_phone";
        private const string AddressColumnName = "person_address";
        private const string DescriptionColumnName = "person_description";
        private const string WebsiteColumnName = "person_website";
        private const string TimezoneColumnName = "person_timezone";
        private const string EmploymentNameColumnName = "person_employment_name";
        private const string EmploymentDomainColumnName = "person_employment_domain";
        private const string EmploymentTitleColumnName = "person_employment_title";
        private const string EmploymentRoleColumnName = "person_employment_role";
        private const string EmploymentSeniorityColumnName = "person_employment_seniority";
        private const string CountryColumnName = "person_geolocation_country";
        private const string RegionColumnName = "person_geolocation_region";
        private const string CityColumnName = "person_geolocation_city";
        private const string CompanyNameColumnName = "company_name";
        private const string LegalNameColumnName = "company_legal_name";
        private const string DomainColumnName = "company_domain";
        private const string UrlColumnName = "company_url";
        private const string CompanyDescriptionColumnName = "company_description";
        private const string CompanyTimezoneColumnName = "company_timezone";

        // The lazily built code value tables and filter mapping, with their locks, and the pending
        // state of the paging.
        private PredefinedDomains codeValueTables;
        private readonly object codeValueTablesLock = new object();
        private SimpleFilterToTableFunctionParameterMapping filterMapping;
        private readonly object filterMappingLock = new object();
        private bool pendingState;

        /// <summary>
        /// The website of the connection, in the routes' placeholder.
        /// </summary>
        private string websiteId;

        public CrispProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// The name in KnownProviders.
        /// </summary>
        public override string Name => "Crisp";

        protected override string MainCatalog => "Crisp";

        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// Whether date filters become the date range parameters of the routes (ApplyDateFilters).
        /// </summary>
        private bool SupportsTimePeriodTableParameters => true;

        private string GetWebsiteId(GlobalState owner, ExecutionOptions executionOptions) => websiteId;

        private void SetWebsiteId(GlobalState owner, ExecutionOptions executionOptions, string value) => websiteId = value;

        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        public override int DiscoveryGroupSortingOrder => 3000;

        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        public override int DiscoveryDatabaseSortingOrder => 3130;

        /// <summary>
        /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
        /// with the licence message).
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

        /// <summary>
        /// No file holds a log-on to the service: there is none.
        /// </summary>
        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;
    }

    /// <summary>
    /// Reads a JSON value of any kind as its JSON text (the data of an event), and writes such a text back as JSON.
    /// </summary>
    public sealed class RawJsonStringConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(string);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            => reader.TokenType == JsonToken.Null ? null : JToken.Load(reader).ToString(Formatting.None);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is string text)
            {
                writer.WriteRawValue(text);
            }
            else
            {
                writer.WriteNull();
            }
        }
    }
}

namespace Draritix.Data.Providers.Crisp.PeopleProfile
{
    /// <summary>
    /// The person of a people profile; no file reads its members.
    /// </summary>
    public class Person
    {
    }

    /// <summary>
    /// Measurements of a company, as the profile's company columns read them (company.metrics.*).
    /// </summary>
    public class Metrics
    {
        public int? Employees { get; set; }

        public decimal? MarketCap { get; set; }

        public decimal? Raised { get; set; }

        public decimal? Arr { get; set; }

        /// <summary>
        /// True when at least one measurement holds a value.
        /// </summary>
        public bool IsAnySet() => Employees != null || MarketCap != null || Raised != null || Arr != null;
    }
}

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    /// <summary>
    /// The audit settings of a website; no file reads its members.
    /// </summary>
    public class Audit
    {
    }
}

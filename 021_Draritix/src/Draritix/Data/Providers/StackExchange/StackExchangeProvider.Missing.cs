using System;
using System.Globalization;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.StackExchange
{
    /// <summary>
    /// What the Stack Exchange provider needs to be created and no file of its family holds, written from its callers (the
    /// provider registration, which creates it with the context of the call), and what no file holds, declared absent: the
    /// Stack Exchange tables (the registration that would call AddShallowUserFields and AddSiteFields), the service URL and
    /// the OAuth end point. The provider lists only what its base registers and reads the API URL from its settings.
    /// </summary>
    public partial class StackExchangeProvider
    {
        /// <summary>
        /// Constructor, as the provider registration creates each provider.
        /// </summary>
        public StackExchangeProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// The name under which KnownProviders lists the provider and the registration registers it.
        /// </summary>
        public override string Name => "StackExchange";

        /// <summary>
        /// No file places Stack Exchange in a discovery group: it stands in the group of the databases that belong to no
        /// other.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_various}";

        public override int DiscoveryGroupSortingOrder => 7000;

        public override string DiscoveryGroupIconResourceName16 => "various_16.png";

        public override string DiscoveryGroupIconResourceName32 => "various_32.png";

        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// Stack Exchange speaks JSON, not OData.
        /// </summary>
        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// No file licenses the Stack Exchange objects one by one: every object may be used, as GenericProvider holds by
        /// default.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

        /// <summary>
        /// No file holds the Stack Exchange OAuth end point (client, authorization and token URLs): none, which the OAuth base
        /// takes as no OAuth flow to follow.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes) => null;

        /// <summary>
        /// The application key sent with each request (the key parameter): the constant the provider declares for it.
        /// </summary>
        private string ApiKey => ApiKeyConstant;

        /// <summary>
        /// The name of the URL parameter that selects the site of a partition is in no file: declared absent (empty). Only a
        /// partition-specific table reads it, and no file registers one.
        /// </summary>
        private const string PartitionUrlColumn = "";

        /// <summary>
        /// Adds a column in the form the user columns name its arguments: its documentation, its padding and the JSON path it
        /// is read from; every caller gives no default value.
        /// </summary>
        private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string description, object defaultValue, TextPadding? textPadding, string externalName)
            => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, minLengthPadding: textPadding, sourcePath: externalName, documentation: description);

        /// <summary>
        /// The name of a column of a nested object: the column prefix, if any, and the name joined by an underscore.
        /// </summary>
        private static string GetFieldName(string fieldPrefix, string name)
            => string.IsNullOrEmpty(fieldPrefix) ? name : fieldPrefix + "_" + name;

        /// <summary>
        /// The JSON path of a property of a nested object: the path of the object, if any, and the name joined by a dot.
        /// </summary>
        private static string GetPropertyName(GlobalState owner, ExecutionOptions executionOptions, string path, string name)
            => string.IsNullOrEmpty(path) ? name : path + "." + name;

        /// <summary>
        /// The name of a column of a nested object, as the site columns name it (GetFieldName).
        /// </summary>
        private static string GetColumnName(string fieldPrefix, string name)
            => GetFieldName(fieldPrefix, name);

        /// <summary>
        /// The JSON path of a property of a nested object, as the site columns name it (GetPropertyName).
        /// </summary>
        private static string GetPathCsv(GlobalState owner, ExecutionOptions executionOptions, string path, string name)
            => GetPropertyName(owner, executionOptions, path, name);

        /// <summary>
        /// The one value that the filter allows (its value when it asks for equality), as text; null when it allows more.
        /// </summary>
        private static string GetStringSinglePossibleValueOrDefault(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter)
            => filter.CompareOperator == CompareOperator.Equals ? DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value) : null;

        /// <summary>
        /// Appends a parameter to the query string of the URL, its value escaped; a null value is sent empty.
        /// </summary>
        private static void AddQueryStringParameter(StringBuilder uriBuilder, string name, object value)
        {
            uriBuilder.Append('&');
            uriBuilder.Append(name);
            uriBuilder.Append('=');
            uriBuilder.Append(Uri.EscapeDataString(Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty));
        }
    }

    /// <summary>
    /// The badge counts of a user or an associated account (badge_counts), as the badge columns read them (AddBadgeCountFields).
    /// </summary>
    public class BadgeCounts
    {
        [Newtonsoft.Json.JsonProperty("bronze")]
        [System.Text.Json.Serialization.JsonPropertyName("bronze")]
        public int bronze { get; set; }

        [Newtonsoft.Json.JsonProperty("silver")]
        [System.Text.Json.Serialization.JsonPropertyName("silver")]
        public int silver { get; set; }

        [Newtonsoft.Json.JsonProperty("gold")]
        [System.Text.Json.Serialization.JsonPropertyName("gold")]
        public int gold { get; set; }
    }
}

using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Draritix.Data.Common;
using Draritix.Data.Common.Exceptions;
using Draritix.Data.InterfacesPrivate.Draritix.Data;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// Database provider for DeepL.
/// </summary>
public partial class DeepLProvider : JsonProviderFromHttpBase
{
        /// <summary>
        /// Settings key for the ceiling on billed characters; DefaultMaxBilledCharacters is the
        /// value to use when it is not supplied.
        /// </summary>
        private const string MaxBilledCharactersKey = "max-billed-characters";

        private const string BilledCharactersKey = "billed-characters";

        /// <summary>
        /// Fallback ceiling of 50,000 billed characters.
        /// </summary>
        private const long DefaultMaxBilledCharacters = 50000L;

        /// <summary>
        /// Maximum billed characters.
        /// </summary>
        /// <remarks>
        /// Stored in-memory to enable accounting between session and queries.
        /// </remarks>
        private long billedCharacters = default;

        /// <summary>
        /// Used billed characters.
        /// </summary>
        private long usedBilledCharacters = default;

        /// <summary>
        /// Minimum cached entry time of seconds.
        /// </summary>
        private const int MinimumCacheSeconds = 10 * 60;

        # region Tables
        private const string ProviderName = "DeepL";

        private const string LanguagesSegment = "Languages";

        private const string AccountSegment = "Account";

        private const string TranslateSegment = "Translate";

        private const string WriteSegment = "Write";

        private const string DocumentsSegment = "Documents";

        private const string GlossariesSegment = "Glossaries";

        private const string StyleRulesSegment = "StyleRules";

        private const string TranslationMemoriesSegment = "TranslationMemories";

        private const string VoiceSegment = "Voice";

        private const string AdminSegment = "Admin";

        # endregion

        private PredefinedQueryDefinitions predefinedQueries;

        private PredefinedDomains predefinedDomains;

        /// <summary>
        /// Static, so one set of packages is shared by every provider instance, unlike the
        /// per-instance queries and domains.
        /// </summary>
        private static PredefinedPackages predefinedPackages;

        private const string ApiBaseUrl = "https://api.deepl.com";

        private const string FreeApiBaseUrl = "https://api-free.deepl.com";

        /// <summary>
        /// API keys ending in this suffix belong to the free plan, which is served from
        /// FreeApiBaseUrl rather than ApiBaseUrl.
        /// </summary>
        private const string FreeKeySuffix = ":fx";

        private const string AuthorizationHeader = "Authorization";

        private const string ReportingTagHeader = "X-DeepL-Reporting-Tag";

        private const string TraceIdHeader = "X-Trace-ID";

        /// <summary>
        /// The trailing space is part of the prefix, so the key can be appended directly to form
        /// the Authorization header value.
        /// </summary>
        private const string AuthKeyPrefix = "DeepL-Auth-Key ";

        private const string AdminApiKeyName = "admin-api-key";

        private const string ReportingTagName = "reporting-tag";

        /// <summary>
        /// Settings key that overrides DefaultMaxRequestSizeBytes.
        /// </summary>
        private const string MaxRequestSizeBytesKey = "max-request-size-bytes";

        /// <summary>
        /// Maximum request size for Translate; at December 3, 2025, it was 130kB / 131072.
        /// </summary>
        private const int DefaultMaxRequestSizeBytes = 120000;

        /// <summary>
        /// Known API key.
        /// </summary>
        private string apiKey;

        /// <summary>
        /// Known admin API key.
        /// </summary>
        private string requestTag;

        /// <summary>
        /// Expiry per <see cref="P:System.DateTime.UtcNow" />.
        /// </summary>
        private DateTime? usageRefreshedAt = default;

        /// <summary>
        /// Maximum number of one entity type per time.
        ///
        /// Documentation at December 15, 2025: https://developers.deepl.com/docs/best-practices/managing-glossaries says:
        ///  "Assumedly, backend performance is not impacted if you have less than 500 glossaries and terminology data
        ///  around 100MB or less." "
        ///
        /// Focus remains on keeping API calls small.
        ///  </summary>
        private const int PageSize = 500;

        /// <summary>
        /// Field name for raw document contents.
        /// </summary>
        private const string FileContentsField = "file_contents";

        /// <summary>
        /// Items sent per translation call; together with the request size limit this keeps each
        /// call small.
        /// </summary>
        private const int TranslationBatchSize = 100;

        private const int GlossaryBatchSize = 100;

        /// <summary>
        /// Translation memories use a smaller batch of 50, half the translation and glossary batch
        /// size.
        /// </summary>
        private const int MemoryBatchSize = 50;
}

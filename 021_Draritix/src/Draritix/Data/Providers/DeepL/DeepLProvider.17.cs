/*
 * Holds the fixed settings and per-instance state of a DeepL API provider that reads JSON over
 * HTTP. Constants name the tenant configuration keys for billed-character limits, the schema and
 * its sub-areas, the Pro and Free base addresses, the authentication and tracing headers, and the
 * page sizes for paged listings. Instance fields keep the base address, reporting tag,
 * billed-character counters and next rate-limit expiry. The prepared predefined packages are
 * static, so every instance shares them.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Net;

using Draritix.Producer.OData;
using Draritix.Producer.Http;
using Draritix.Producer.ExecutionPlan;
using Draritix.Host;

using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Draritix.Authentication.DeepL.Properties;
using Draritix.Model;
using Draritix.Persistence;
using Draritix.Producer;
using Draritix.Producer.Http.Authentication;
using Draritix.Producer.Http.Enumeration;
using Draritix.Producer.Http.Serialization;
using Draritix.Producer.Http.Serialization.Json;
using static System.Net.Mime.MediaTypeNames;


namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// Provider to read from DeepL API V2.
/// </summary>
[UsedImplicitly]
public partial class DeepLProvider : JsonProviderFromHttpBase
{
    #region Configurable settings for the user interface of the ADO.NET provider.

    private const string TenantConfigKeyMaxBilledCharacters = "max-billed-characters";
    private const string TenantConfigKeyBilledCharacters = "billed-characters";
    private const long ConfigKeyDefaultAssumedCharacterUsage = 50000;
    private long _maxBilledCharacters;
    private long _billedCharacters;

    #endregion

    /// <summary>
    /// Minimum interval in milliseconds between requests to the DeepL API.
    /// </summary>
    private const int RateLimitIntervalMs = 600;

    private const string FullSchemaName = "DeepL";
    private const string SchemaAbbreviationLanguages = "Languages";
    private const string SchemaAbbreviationAccount = "Account";
    private const string SchemaAbbreviationTranslate = "Translate";
    private const string SchemaAbbreviationWrite = "Write";
    private const string SchemaAbbreviationDocuments = "Documents";
    private const string SchemaAbbreviationGlossaries = "Glossaries";
    private const string SchemaAbbreviationStyleRules = "StyleRules";
    private const string SchemaAbbreviationTranslationMemories = "TranslationMemories";
    private const string SchemaAbbreviationVoice = "Voice";
    private const string SchemaAbbreviationAdmin = "Admin";

    /// <summary>
    /// The null-forgiving initializer leaves this field null despite its non-nullable type, so it
    /// must be assigned before any read.
    /// </summary>
    private PredefinedQueryDefinitions _predefinedQueryDefinitions = null!;
    private PredefinedDomains? _predefinedDomains;

    /// <summary>
    /// Because this field is static, one prepared copy is shared by all provider instances instead
    /// of one copy per instance.
    /// </summary>
    private static PredefinedPackages? _preparedPredefinedInformation;

    private const string apiBaseUriPro = "https://api.deepl.com";
    private const string apiBaseUriFree = "https://api-free.deepl.com";

    /// <summary>
    /// DeepL Free-plan API keys end with this suffix, which tells them apart from Pro keys.
    /// </summary>
    private const string apiKeySuffix = ":fx";

    private const string httpHeaderAuthorization = "Authorization";
    private const string httpHeaderReportingTag = "X-DeepL-Reporting-Tag";
    private const string httpHeaderTraceId = "X-Trace-ID";
    /// <summary>
    /// The trailing space lets a key be appended directly to form the Authorization header value,
    /// giving "DeepL-Auth-Key &lt;key&gt;".
    /// </summary>
    private const string decorationDeepLAuthKey = "DeepL-Auth-Key ";
    private const string jsonPropertyAdminApiKey = "admin-api-key";
    private const string jsonPropertyReportingTag = "reporting-tag";
    private const string configMaxRequestSizeBytes = "max-request-size-bytes";
    /// <summary>
    /// 128K is 131072 bytes, so this limit leaves 11072 bytes of headroom.
    /// </summary>
    private const int maxRequestSizeMaxBytes = 120000; // Should be 128K, take some space for the headers.

    private string? _apiBaseUri;
    private string _effectiveReportingTag = null!;
    private DateTime? _earliestRateLimitExpiry;

    private const int PageSizeGlossaries = 500;
    private const string attributeFileContents = "file_contents";
    private const int PageSizeStyleRules = 100;
    private const int PageSizeStyleRulesCustomInstructions = 100;

    private const int PageSizeTranslationMemories = 50;
}

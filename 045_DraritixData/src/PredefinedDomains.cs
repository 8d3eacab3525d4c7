using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// Predefined code/value domains exposed as lookup tables: the catalog they are
/// published under and the domains themselves, keyed by name.
/// </summary>
[JsonDocumentation(
    "Predefined code/value domains exposed as lookup tables: the catalog they " +
    "are published under and the domains themselves, keyed by name.",
    Title = "Predefined Domains",
    AvailableSince = "17.32")]
public class PredefinedDomains
{
    /// <summary>
    /// The catalog name predefined domains are published by when none is configured.
    /// </summary>
    public static string DefaultCatalogName => "CodeValues";

    /// <summary>
    /// Null or empty here reads back as DefaultCatalogName through CatalogName.
    /// </summary>
    private string? catalogName;

    /// <summary>
    /// Full name of the .NET type of this object,
    /// <see cref="PredefinedDomains"/>, which tells a reader what
    /// shape the JSON has.
    /// </summary>
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, " +
        "Draritix.Data.PredefinedDomains, " +
        "which tells a reader what shape the JSON has.",
        Example = "Draritix.Data.PredefinedDomains",
        AvailableSince = "24.0")]
    public string MetadataType { get; } =
        typeof(PredefinedDomains).FullName!;

    /// <summary>
    /// The domains, keyed by domain name; each domain is a set of code/value pairs.
    /// </summary>
    [JsonProperty("values")]
    [System.Text.Json.Serialization.JsonPropertyName("values")]
    [JsonDocumentation(
        "The domains, keyed by domain name; each domain is a set of " +
        "code/value pairs.",
        AvailableSince = "17.32")]
    public Dictionary<string, PredefinedDomainValues> Values { get; } =
        new Dictionary<string, PredefinedDomainValues>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Initializes an instance with the default (empty) domain set.
    /// </summary>
    public PredefinedDomains()
    {
        // Serializers use the default constructor.
        catalogName = DefaultCatalogName;
    }

    /// <summary>
    /// A null or empty catalog name is accepted and resolved to DefaultCatalogName when read.
    /// </summary>
    public PredefinedDomains(GlobalState owner, ExecutionOptions executionOptions, string? catalogName)
    {
        this.catalogName = catalogName;
    }

    /// <summary>
    /// Name of the catalog the predefined domains are published under. Empty or
    /// absent means <see cref="DefaultCatalogName"/>, 'CodeValues'.
    /// </summary>
    [JsonProperty("catalog")]
    [System.Text.Json.Serialization.JsonPropertyName("catalog")]
    [JsonDocumentation(
        "Name of the catalog the predefined domains are published under. Empty " +
        "or absent means 'CodeValues'.",
        Example = "CodeValues",
        AvailableSince = "17.32")]
    public string CatalogName
    {
        get
        {
            // The getter never returns null or empty, whatever was assigned.
            return this.catalogName.IfNullOrEmpty(DefaultCatalogName);
        }
        set
        {
            this.catalogName = value;
        }
    }

    /// <summary>
    /// Name of the schema the predefined domains are published under: always
    /// <see cref="Ordinal.SchemaNameCodeValues"/>, 'CodeValues'. Excluded from JSON: a
    /// fixed value, not configuration.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonDocumentation(
        "Name of the schema the predefined domains are published under: " +
        "always 'CodeValues'. Excluded from JSON: a fixed value, not configuration.",
        Example = "CodeValues",
        AvailableSince = "17.32")]
    public string SchemaName
    {
        get
        {
            return "CodeValues";
        }
    }

    /// <summary>
    /// Names of the domains. Excluded from JSON: derived from <see cref="Values"/>.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonDocumentation("Names of the domains. Excluded from JSON: derived " +
                       "from 'Values'.",
                       AvailableSince = "17.32")]
    public IEnumerable<string> Names
    {
        get
        {
            return Values.Keys;
        }
    }

    /// <summary>
    /// Domain value sets are shared with the source, not copied; a null source adds nothing.
    /// </summary>
    public void AddRange(GlobalState owner, ExecutionOptions executionOptions, PredefinedDomains? domains)
    {
        if (domains != null)
        {
            foreach (var domain in domains.Values)
            {
                this.Values.AddSafe(owner, executionOptions, domain.Key, domain.Value);
            }
        }
    }

    public void Add(GlobalState owner, ExecutionOptions executionOptions, string name, PredefinedDomainValues values)
    {
        this.Values.AddSafe(owner, executionOptions, name, values);
    }

    /// <summary>
    /// Lookup ignores case because Values uses an ordinal case-insensitive comparer.
    /// </summary>
    public bool TryGetValue(string name, [NotNullWhen(true)] out PredefinedDomainValues? predefinedDomainValues)
    {
        return Values.TryGetValue(name, out predefinedDomainValues);
    }

    public string GetTableLabelPlural(GlobalState owner, ExecutionOptions executionOptions, string domainName)
    {
        return $"Domain {domainName}";
    }

    public string GetTableDescription(GlobalState owner, ExecutionOptions executionOptions, string domainName)
    {
        return $"Lookup-table that translates code values of the domain '{domainName}' into descriptions.";
    }

    /// <summary>
    /// Uses the first pair the dictionary yields as the sample; an empty domain or empty first code
    /// gives null.
    /// </summary>
    public string? GetTableExample(GlobalState owner, ExecutionOptions executionOptions, string domainName)
    {
        if (Values.TryGetValue(domainName, out var dict))
        {
            // On an empty domain this yields the default pair, whose null key makes the method
            // return null.
            var kvp = dict.FirstOrDefault();

            return string.IsNullOrEmpty(kvp.Key)
                        ? null
                        : $"The code value '{kvp.Key}' means '{kvp.Value}'.";
        }

        return null;
    }

    public string GetTableName(GlobalState owner, ExecutionOptions executionOptions, string domainName)
    {
        return domainName;
    }

    /// <summary>
    /// Shared instance with the default catalog and no domains; its Values dictionary is mutable
    /// and shared by all users.
    /// </summary>
    public static readonly PredefinedDomains Default = new PredefinedDomains();
}

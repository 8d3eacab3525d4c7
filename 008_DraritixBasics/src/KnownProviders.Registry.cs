using System.Collections.Frozen;
using System.Reflection;

namespace Draritix.Basics;

public static partial class KnownProviders
{
    /// <summary>
    /// Name of the provider of the operating system.
    /// </summary>
    public const string Os = "Os";

    /// <summary>
    /// The properties per provider name; null until loaded.
    /// </summary>
    private static FrozenDictionary<string, Provider> _providersByName;

    private static IReadOnlyList<Provider> _providers;

    /// <summary>
    /// All provider names, separated by a comma.
    /// </summary>
    public static string AllProviderNameList => string.Join(", ", AllProviders.Distinct(StringComparer.Ordinal));

    /// <summary>
    /// The properties of all known providers, in the order of <see cref="AllProviders"/>.
    /// </summary>
    public static IReadOnlyList<Provider> GetProviderToPropertyMapping(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetProviderToPropertyMapping();
    }

    /// <summary>
    /// The properties of all known providers, in the order of <see cref="AllProviders"/>. Each
    /// provider is allowed by the licence module named after it, when the licence modules have one.
    /// </summary>
    public static IReadOnlyList<Provider> GetProviderToPropertyMapping()
    {
        IReadOnlyList<Provider> providers = Volatile.Read(ref _providers);

        if (providers == null)
        {
            HashSet<string> licenseModules = typeof(LicenseModules)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.IsLiteral && field.FieldType == typeof(string))
                .Select(field => (string)field.GetRawConstantValue())
                .ToHashSet(StringComparer.Ordinal);

            providers = AllProviders
                .Distinct(StringComparer.Ordinal)
                .Select(name => new Provider(name, name, licenseModules.Contains("Provider" + name) ? "Provider" + name : null, null))
                .ToList();

            Volatile.Write(ref _providers, providers);
        }

        return providers;
    }

    /// <summary>
    /// Builds the index of the properties by provider name, once.
    /// </summary>
    private static void EnsureProvidersLoaded(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_providersByName != null)
        {
            return;
        }

        lock (_providersLock)
        {
            _providersByName ??= GetProviderToPropertyMapping(owner, executionOptions).ToFrozenDictionary(provider => provider.ProviderName, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// Whether the name is that of a known provider.
    /// </summary>
    public static bool IsKnownProvider(GlobalState owner, ExecutionOptions executionOptions, string providerName)
    {
        return !string.IsNullOrEmpty(providerName) && FindPropertiesForProviderName(owner, executionOptions, providerName) != null;
    }

    /// <summary>
    /// Throws when the name is not that of a known provider.
    /// </summary>
    /// <param name="allowEmpty">Whether no name at all is accepted.</param>
    public static void CheckProviderNameValid(GlobalState owner, ExecutionOptions executionOptions, string providerName, bool allowEmpty)
    {
        if (string.IsNullOrEmpty(providerName) ? !allowEmpty : !IsKnownProvider(owner, executionOptions, providerName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenkpr001", $"The provider '{providerName}' is not known.", null, null, providerName);
        }
    }
}

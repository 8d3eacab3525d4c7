using Draritix.Basics.Properties;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// The keys of the agreements known to the program, read from the JSON list in the resource
/// KnownApplicationAgreementKeys. Without that list there are no keys: no key is ever made up.
/// </summary>
public static class ApplicationAgreementKeys
{
    /// <summary>
    /// The known keys for the application, edition and brand; empty when there are none.
    /// </summary>
    public static IEnumerable<ApplicationAgreementKey> GetAgreementKeys(GlobalState owner, ExecutionOptions executionOptions, Application application, LicenseEdition edition, KnownProductBrand brand)
    {
        string? json = Resources.KnownApplicationAgreementKeys;

        if (string.IsNullOrWhiteSpace(json))
        {
            return [];
        }

        return (JsonConvert.DeserializeObject<List<ApplicationAgreementKey>>(json) ?? [])
            .Where(key => key.KnownApplication == application.KnownApplication && key.Edition == edition && key.KnownProductBrand == brand)
            .ToList();
    }

    /// <summary>
    /// The first known key for the application, edition and brand; null when there is none.
    /// </summary>
    public static ApplicationAgreementKey? GetAgreementKey(GlobalState owner, ExecutionOptions executionOptions, Application application, LicenseEdition edition, KnownProductBrand brand)
    {
        return GetAgreementKeys(owner, executionOptions, application, edition, brand).FirstOrDefault();
    }
}

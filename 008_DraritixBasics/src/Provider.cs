namespace Draritix.Basics;

/// <summary>
/// Properties of a known provider (data source): its names, licence module and product phase.
/// </summary>
public sealed class Provider
{
    public Provider(string providerName, string commercialNameShort, string licenseModule, ProductPhase? productPhase)
    {
        ProviderName        = providerName;
        CommercialNameShort = commercialNameShort;
        LicenseModule       = licenseModule;
        ProductPhase        = productPhase;
    }

    /// <summary>
    /// Name of the provider, as in <see cref="KnownProviders.AllProviders"/>.
    /// </summary>
    public string ProviderName { get; }

    /// <summary>
    /// Short commercial name, used as label.
    /// </summary>
    public string CommercialNameShort { get; }

    /// <summary>
    /// Other short commercial names the provider is known by.
    /// </summary>
    public IReadOnlyCollection<string> CommercialNameShortAlternatives { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Name of the platform the provider connects to; null when the same as the short commercial
    /// name.
    /// </summary>
    public string PlatformName { get; init; }

    /// <summary>
    /// Code of the licence module that allows the use of the provider; null when none is known.
    /// </summary>
    public string LicenseModule { get; }

    /// <summary>
    /// Product phase; null when not known.
    /// </summary>
    public ProductPhase? ProductPhase { get; }

    /// <summary>
    /// Tag of the provider on the forums.
    /// </summary>
    public string ForumsTag { get; init; }

    /// <summary>
    /// Name of the property of the provider in the licence.
    /// </summary>
    public string VisionPropertyName { get; init; }

    public bool IsEssential { get; init; }

    public bool IsPlatform { get; init; }

    /// <summary>
    /// The provider offers files.
    /// </summary>
    public bool HasFiles { get; init; }

    public int? HandlingOrder { get; init; }

    public IReadOnlyCollection<string> Tags { get; init; } = Array.Empty<string>();

    public ProviderConnectivity Connectivity { get; init; }

    public bool ConnectsThroughCloud => (Connectivity & ProviderConnectivity.Cloud) != 0;

    public bool ConnectsLocally => (Connectivity & ProviderConnectivity.Local) != 0;

    /// <summary>
    /// The licence allows the use of the provider.
    /// </summary>
    public bool IsAllowed
    {
        get
        {
            GlobalState owner = GlobalState.ForProperty(nameof(IsAllowed));
            return LicenseUtility.IsProviderAllowed(owner, ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(owner), LicenseModule);
        }
    }

    public override string ToString() => ProviderName;
}

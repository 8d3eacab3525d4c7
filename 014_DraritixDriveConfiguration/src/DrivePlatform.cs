using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Drive.Configuration
{
  /// <summary>
  ///   One provider (platform) which Draritix Drive can load as files.
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     The providers are read from the known providers of Draritix Data (<see cref="KnownProviders"/>); only providers with files are included.
  ///   </para>
  ///   <para lang="nl">
  ///     De providers worden uit de bekende providers van Draritix Data (<see cref="KnownProviders"/>) gelezen; alleen providers met bestanden worden
  ///     opgenomen.
  ///   </para>
  /// </remarks>
  public sealed class DrivePlatform
  {
    /// <summary>
    /// Lookups ignore case, and null results are cached too, so an unknown or file-less provider is
    /// looked up only once.
    /// </summary>
    private static readonly ConcurrentDictionary<string, DrivePlatform?> ByProvider = new(StringComparer.OrdinalIgnoreCase);

    private readonly string
      _providerName;

    private readonly string
      _name;

    private readonly string?
      _iconUrl;

    private DrivePlatform(string providerName, string name, string? iconUrl)
    {
      _providerName = providerName;
      _name = name;
      _iconUrl = iconUrl;
    }

    /// <summary>
    ///   The provider name of Draritix Data; the key of the platform.
    /// </summary>
    public string ProviderName => _providerName;

    /// <summary>
    ///   The name of the platform, such as Microsoft Azure Cloud.
    /// </summary>
    public string Name => _name;

    /// <summary>
    ///   The icon of the license module of the platform, or <c>null</c>.
    /// </summary>
    public string? IconUrl => _iconUrl;

    /// <summary>
    ///   All providers which Draritix Drive can load as files, in the order of the name.
    /// </summary>
    public static IReadOnlyList<DrivePlatform> All => KnownProviders.GetProviderToPropertyMapping().Where(b => b.HasFiles)
                                                                .Select(b => ForProvider(b.ProviderName))
                                                                .OrderBy(b => b.Name, StringComparer.CurrentCultureIgnoreCase)
                                                                .ToList();

    /// <summary>
    ///   The platform of Draritix Drive with the given provider name, or <c>null</c> for an unknown provider.
    /// </summary>
    /// <param name="providerName">
    ///   The provider name of Draritix Data.
    /// </param>
    public static DrivePlatform? ForProvider(string providerName)
    {
      // Null and empty names return null without touching the cache.
      if (string.IsNullOrEmpty(providerName))
      {
        return null;
      }

      // GetOrAdd may run the factory more than once under concurrency, but only one result is kept
      // per name.
      return ByProvider.GetOrAdd(providerName, static name =>
      {
        var provider = KnownProviders.FindPropertiesForProviderCode(name);
        // Providers without files are not platforms of Draritix Drive, so they map to null.
        if (provider == null || !provider.HasFiles)
        {
          return null;
        }

        // The display name falls back from platform name to short commercial name to provider
        // name.
        return new DrivePlatform(
          provider.ProviderName
          , provider.PlatformName ?? provider.CommercialNameShort ?? provider.ProviderName
          , DriveRuntime.LicenseModuleIconUrl(
            provider.LicenseModule));
      });
    }
  }
}

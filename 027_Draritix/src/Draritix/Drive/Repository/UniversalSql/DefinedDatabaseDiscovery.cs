using Draritix.Producer;

namespace Draritix.Drive.Repository.UniversalSql;

/// <summary>
/// Discovers the databases of this computer, unattended, into the discovery settings file of the databases folder,
/// whose databases the drive offers as defined databases.
/// </summary>
public static class DefinedDatabaseDiscovery
{
    /// <summary>Runs the discovery to its end and saves what it found; true when it ran.</summary>
    public static bool Run()
    {
        var (context, options) = UniversalSqlRepo.Bootstrap();

        new AutoDiscoverViewModel(context, options, discoveryRequired: true, askedDiscovery: false)
            .RunDiscoveryAsync()
            .GetAwaiter()
            .GetResult();

        return true;
    }
}

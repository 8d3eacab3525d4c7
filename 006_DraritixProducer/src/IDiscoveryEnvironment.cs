using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Discovery environment
/// </summary>
public interface IDiscoveryEnvironment
{
    /// <summary>
    /// Returns if the current user has the required right for a certain<paramref name="functionCode"/>.
    /// </summary>
    bool IsUserPrivileged(GlobalState owner, ExecutionOptions executionOptions, string functionCode);

    /// <summary>
    /// Returns if the user is privileged to visit forums.
    /// </summary>
    bool IsUserPrivilegedVisitForums(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary> Discovers asynchronous. </summary>
    DiscoveryTask[] DiscoverAsync(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary> Gets the existing groups. </summary>
    SerializableDatabaseGroup[] GetExistingGroups(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary> Creates a settings file service. </summary>
    SettingsFileService CreateSettingsFileService(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Gets the discovery settings file name path.
    /// </summary>
    string GetDiscoverySettingsFileNamePath(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Memorize the discovery.
    /// </summary>
    void MemorizeDiscovery(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary> Opens the URL. </summary>
    void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url);

    /// <summary> Requests the online assistance. </summary>
    void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions);
}

using System.IO;

namespace Draritix.Basics;

/// <summary>
/// The folders and files under the configuration folder (<see cref="ConfigurationUtility.GetConfigurationFolder"/>)
/// that all Draritix products share.
/// </summary>
public static partial class FileBasicUtility
{
    /// <summary>
    /// The folder holding a folder per product.
    /// </summary>
    public static string GetProductsDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(ConfigurationUtility.GetConfigurationFolder(owner, executionOptions), "Products");
    }

    /// <summary>
    /// The folder of the sites.
    /// </summary>
    public static string GetSitesDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(ConfigurationUtility.GetConfigurationFolder(owner, executionOptions), "Sites");
    }

    /// <summary>
    /// The folder of the plug-ins.
    /// </summary>
    public static string GetPluginsDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(ConfigurationUtility.GetConfigurationFolder(owner, executionOptions), "Plugins");
    }

    /// <summary>
    /// The folder of the layouts the user saved.
    /// </summary>
    public static string GetUserLayoutDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(ConfigurationUtility.GetConfigurationFolder(owner, executionOptions), "Layouts");
    }

    /// <summary>
    /// The file of the user settings that hold for every product.
    /// </summary>
    public static string GetGlobalUserSettingsFile(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Path.Combine(ConfigurationUtility.GetConfigurationFolder(owner, executionOptions), "user.settings");
    }
}

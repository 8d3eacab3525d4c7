namespace Draritix.Data;

/// <summary>
/// Documentation of environment setting codes.
/// </summary>
public static class EnvironmentSettingCodes
{
    /// <summary>
    /// Minimum number of milliseconds that a table with control data, such as the application hosts, application user interface modules, application organizations, application sources, application source versions, languages, uri filters and certificate protocols load may take.
    /// </summary>
    public const string CONTROL_LOADING_DELAY_MS = "itgenctl001";

    /// <summary>
    /// Minimum number of milliseconds that a table with composition data, such as the composition infrastructures, compositions, composition environments and languages load may take.
    /// </summary>
    public const string COMPOSITION_LOADING_DELAY_MS = "itgencpn001";

    /// <summary>
    /// Maximum number of rows that will be retrieved in the execution of a join.
    /// </summary>
    public const string SQL_JOIN_SET_MAX_NUMBER_ROWS = "itgensql001";

    /// <summary>
    /// Maximum number of rows that will be retrieved in the construction of correlated rows
    /// in a join set.
    /// </summary>
    public const string SQL_CORRELATED_BUILD_MAX_NUMBER_ROWS = "itgensql002";
}

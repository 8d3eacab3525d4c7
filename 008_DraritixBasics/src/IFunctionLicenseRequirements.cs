namespace Draritix.Basics;

/// <summary>
/// Licence requirements of the functions of an application.
/// </summary>
public interface IFunctionLicenseRequirements
{
    /// <summary>
    /// Reloads the requirements, for instance after another licence has been validated.
    /// </summary>
    void ReinitializeRequirements(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Whether the function is licensed to the application, and whether its data may be changed.
    /// </summary>
    /// <param name="currentApplication">The application which uses the function.</param>
    /// <param name="functionCode">Code of the function, such as "fenladex_connection_pooling".</param>
    /// <param name="allowEdit">Whether changes through the function are licensed.</param>
    bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, Application currentApplication, string functionCode, out bool allowEdit);

    /// <summary>
    /// Whether the function is licensed to the application.
    /// </summary>
    /// <param name="currentApplication">The application which uses the function.</param>
    /// <param name="functionCode">Code of the function, such as "fenladex_connection_pooling".</param>
    bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, Application currentApplication, string functionCode);
}

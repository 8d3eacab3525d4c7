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
}

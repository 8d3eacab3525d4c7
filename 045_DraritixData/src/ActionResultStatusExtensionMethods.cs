using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Extensions of <see cref="ActionResultStatus"/>.
/// </summary>
public static class ActionResultStatusExtensionMethods
{
    /// <summary>
    /// Gets a boolean indicating success; excludes <see cref="ActionResultStatus.ContinuePolling"/>.
    ///
    /// </summary>
    /// <param name="status">Status to interpret.</param>
    /// <returns>True if successful; false otherwise.</returns>
    /// <remarks>
    /// </remarks>
    public static bool IsSuccessState(this ActionResultStatus status)
    {
        // Only Continue and Successful count as success. ContinuePolling and every other status
        // return false.
        return status == ActionResultStatus.Continue || status == ActionResultStatus.Successful;
    }
}

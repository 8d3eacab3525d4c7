namespace Draritix.Basics;

/// <summary>
/// Status of the build, such as a beta or trial build.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
public sealed class AssemblyBuildStatus : Attribute
{
    /// <summary>
    /// Status of the build, such as a beta or trial build.
    /// </summary>
    public string BuildStatus { get; private set; }

    /// <summary>
    /// Creates a new instance of the <see cref="AssemblyBuildStatus"/> type.
    /// </summary>
    /// <param name="buildStatus">Status of the build, such as a beta or trial build.</param>
    public AssemblyBuildStatus(string buildStatus)
    {
        BuildStatus = buildStatus;
    }
}

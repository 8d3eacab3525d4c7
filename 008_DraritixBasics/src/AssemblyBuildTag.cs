namespace Draritix.Basics;

/// <summary>
/// Tag of the build, such as the source revision it was built from.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
public sealed class AssemblyBuildTag : Attribute
{
    /// <summary>
    /// Tag of the build, such as the source revision it was built from.
    /// </summary>
    public string BuildTag { get; private set; }

    /// <summary>
    /// Creates a new instance of the <see cref="AssemblyBuildTag"/> type.
    /// </summary>
    /// <param name="buildTag">Tag of the build, such as the source revision it was built from.</param>
    public AssemblyBuildTag(string buildTag)
    {
        BuildTag = buildTag;
    }
}

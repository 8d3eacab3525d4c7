namespace Draritix.Basics;

/// <summary>
/// Host name of the only machine the build may run on.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
public sealed class AssemblyHostname : Attribute
{
    /// <summary>
    /// Host name of the only machine the build may run on.
    /// </summary>
    public string Hostname { get; private set; }

    /// <summary>
    /// Creates a new instance of the <see cref="AssemblyHostname"/> type.
    /// </summary>
    /// <param name="hostname">Host name of the only machine the build may run on.</param>
    public AssemblyHostname(string hostname)
    {
        Hostname = hostname;
    }
}

namespace Draritix.Basics;

/// <summary>
/// Helper that knows the installation identifier (DRARETRO) and where it was found; registered by
/// the program.
/// </summary>
public interface IDraretroHelper
{
    /// <summary>
    /// The installation identifier.
    /// </summary>
    string Draretro { get; }

    /// <summary>
    /// Where the installation identifier was found.
    /// </summary>
    DraretroSources DraretroSource { get; }
}

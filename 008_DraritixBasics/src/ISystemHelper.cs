namespace Draritix.Basics;

/// <summary>
/// Helper for the operating system and its user; registered by the program.
/// </summary>
public interface ISystemHelper
{
}

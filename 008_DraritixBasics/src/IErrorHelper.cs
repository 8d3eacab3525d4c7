namespace Draritix.Basics;

/// <summary>
/// Helper that reports errors on the platform the program runs on; registered by the program.
/// </summary>
public interface IErrorHelper
{
}

namespace Draritix.Basics;

/// <summary>
/// Marks a helper that the program registers for its services, such as an environment, state or
/// licence helper.
/// </summary>
public interface ISignedHelper
{
}

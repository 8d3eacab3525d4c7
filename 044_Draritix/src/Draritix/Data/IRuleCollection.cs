namespace Draritix.Data;

/// <summary>
/// The rules of a data model, which a data context is made with. The data models of the program give their own
/// collection (Rules); the data context only holds it.
/// </summary>
public interface IRuleCollection
{
}

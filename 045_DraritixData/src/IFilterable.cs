namespace Draritix.Data;

/// <summary>
/// An element of a filter on a query, such as a <see cref="SimpleFilter"/>.
/// </summary>
public interface IFilterable
{
}

/*
 * Requires each implementer to expose a read-only Provider string.
 */
namespace Draritix.Producer.Control
{
    public interface IUdfBase
    {
        string Provider { get; }
    }
}

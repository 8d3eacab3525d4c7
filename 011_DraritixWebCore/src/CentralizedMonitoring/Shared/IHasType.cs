/*
 * Requires each implementer to expose a read-only Type string.
 */
namespace Draritix.Web.Core.CentralizedMonitoring.Shared;

public interface IHasType
{
    string Type { get; }
}

/*
 * Severity of a dashboard message, from Information up to Error.
 */
namespace Draritix.Cloud.Shared.Models;

public enum DashboardMessageLevel
{
    Information,
    Warning,
    Error
}

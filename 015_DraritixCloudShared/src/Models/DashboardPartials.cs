/*
 * Dashboard partial names. Each value is Dashboard followed by the constant's own name; for
 * example, Chart holds DashboardChart.
 */
namespace Draritix.Cloud.Shared.Models;

public static class DashboardPartials
{
    public const string Chart = "DashboardChart";
    public const string Description = "DashboardDescription";
    public const string Figure = "DashboardFigure";
    public const string IconAndDescription = "DashboardIconAndDescription";
    public const string List = "DashboardList";
    public const string MonitoringStatistics = "DashboardMonitoringStatistics";
    public const string SetupDatabase = "DashboardSetupDatabase";
    public const string UsageStatistics = "DashboardUsageStatistics";
}

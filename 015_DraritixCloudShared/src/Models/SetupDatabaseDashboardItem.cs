/*
 * Builds the setup-database card. It forwards three counts with their URLs, an animation flag, the
 * steps and the button settings to a SetupDatabaseDashboardModel, unchanged and in the same order,
 * and the DashboardSetupDatabase partial renders that model.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class SetupDatabaseDashboardItem
  : DashboardItem<SetupDatabaseDashboardModel>
{
  public SetupDatabaseDashboardItem(
    GlobalState owner,
    ExecutionOptions executionOptions,
    long databaseCount,
    string? databasesUrl,

    long dataContainersToRepairCount,
    string? dataContainersToRepairUrl,

    long dataContainersRunOutCount,
    string? dataContainersRunOutUrl,

    string? name,
    string? cssClass,
    bool showAnimation,
    SetupDatabaseDashboardItemStep[] steps,
    string? buttonTitle,
    string? buttonUrl,
    string? buttonCssClassName,
    string? buttonTooltip
  )
  {
    Name        = name;
    CssClass    = cssClass;
    // Set to null rather than taken as a parameter: this card has no link of its own, and every
    // URL it uses is carried by the model.
    Url         = null;
    PartialName = "DashboardSetupDatabase";

    PartialModel = new SetupDatabaseDashboardModel(
      owner, executionOptions,
      databaseCount, databasesUrl,
      dataContainersToRepairCount, dataContainersToRepairUrl,
      dataContainersRunOutCount, dataContainersRunOutUrl,
      showAnimation,
      steps,
      buttonTitle, buttonUrl, buttonCssClassName, buttonTooltip);
  }

  public override string DashboardTypeCssClass
  {
    get
    {
      return "setup-database";
    }
  }
}

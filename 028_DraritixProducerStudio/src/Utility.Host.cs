using System.Runtime.InteropServices;

using Draritix.Basics;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Studio
{
  /// <summary>
  /// The members that 062's UtilityBase and 006's UtilityBaseCore leave to each host program, as the Studio gives them: it
  /// opens its own window and web addresses; the Query Tool, the Data Loader, the licence windows, the online assistance
  /// and the debug view are other programs' and are not available here.
  /// </summary>
  public partial class Utility
  {
    /// <summary>
    /// Opens another Studio window, as the start shows the first.
    /// </summary>
    public override void OpenStudio(GlobalState owner, ExecutionOptions executionOptions)
    {
      new StudioWindow(owner, executionOptions).Show();
    }

    public override void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions, bool newWindow = false) => NotAvailable(owner, executionOptions);

    public override void OpenDataLoader(GlobalState owner, ExecutionOptions executionOptions) => NotAvailable(owner, executionOptions);

    public override void ShowLicenseForm(GlobalState owner, ExecutionOptions executionOptions) => NotAvailable(owner, executionOptions);

    public override void ShowServerLicenseForm(GlobalState owner, ExecutionOptions executionOptions) => NotAvailable(owner, executionOptions);

    public override void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions, string subject = null, string message = null) => NotAvailable(owner, executionOptions);

    public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath) => NotAvailable(owner, executionOptions);

    /// <summary>
    /// The runtime's description of the operating system.
    /// </summary>
    public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions)
    {
      return RuntimeInformation.OSDescription;
    }

    /// <summary>
    /// Opens the web address in the browser.
    /// </summary>
    public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      WindowsUIHelper.OpenUrl(owner, executionOptions, url);
    }

    private static void NotAvailable(GlobalState owner, ExecutionOptions executionOptions)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty976", "Not available in the Studio.");
    }
  }
}

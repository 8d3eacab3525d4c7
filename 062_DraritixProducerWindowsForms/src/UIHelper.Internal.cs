using System.Threading;

namespace Draritix.Producer.Windows.Forms;

/// <summary>   User interface helper. </summary>
public static class UIHelper {
  /// <summary>   Gets or sets the thread of the UI.   </summary>
  public static Thread UIThread { get; set; }
}

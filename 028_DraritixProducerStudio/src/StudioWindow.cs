using System.Windows;
using System.Windows.Forms.Integration;

using Draritix.Basics;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Studio
{
  /// <summary>
  /// The Studio's main window, which the start shows after log-on (and the Excel add-in's Studio button opens): a WPF window
  /// that hosts 062's Windows Forms Studio, as 062's MainWindow does (that ribbon window is of another generation and stays
  /// out of the build).
  /// </summary>
  public class StudioWindow : Window
  {
    private readonly WindowsFormsHost studioFormsHost;

    public StudioWindow(GlobalState owner, ExecutionOptions executionOptions)
    {
      Title = ApplicationHelper.GetApplicationName(owner, executionOptions);

      Owner = owner?.WpfOwner as Window;

      studioFormsHost = new WindowsFormsHost { Child = new Windows.Forms.Studio() };

      Content = studioFormsHost;
    }

    /// <summary>
    /// The hosted Studio.
    /// </summary>
    public Windows.Forms.Studio StudioControl => (Windows.Forms.Studio)studioFormsHost.Child;
  }
}

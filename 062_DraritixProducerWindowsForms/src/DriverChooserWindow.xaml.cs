/*
 * Hosts the driver chooser dialog around a caller-supplied view model. The only logic of its own
 * lets a double-click on the list act like the choose command.
 */
using System.Windows;
using System.Windows.Input;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Interaction logic for DriverChooserWindow.xaml.
  /// </summary>
  public partial class DriverChooserWindow
    : ApplicationWindowBase<DriverChooserViewModel>
  {
    /// <summary>
    /// CTOR.
    /// </summary>
    public DriverChooserWindow(GlobalState owner, ExecutionOptions executionOptions, DriverChooserViewModel model)
      : base(owner, executionOptions, model)
    {
      if (model == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendle021", "Model missing.");
      }

      InitializeComponent();

      Name = "WPF_Driver_Chooser";
    }

    private void DriverList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Model?. guards a missing model. Testing CanExecute first means a double-click with no
      // selection, or with an unlicensed driver, does nothing.
      if (Model?.ChooseCommand.CanExecute(null) == true)
      {
        Model.ChooseCommand.Execute(null);
      }
    }
  }
}

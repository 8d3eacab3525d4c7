/*
 * Shows a DataSourceViewModel as the data context of a ribbon window; any close that is not
 * cancelled sets DialogResult to true and disposes the model.
 */
using System.ComponentModel;
using System.Windows;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interaction logic for DataSourceWindow.xaml
/// </summary>
public partial class DataSourceWindow : RibbonWindowBase<DataSourceViewModel>
{
  public DataSourceWindow(GlobalState owner, ExecutionOptions executionOptions, DataSourceViewModel model) : base(owner, executionOptions, model)
  {
    InitializeComponent();

    DataContext = Model;
  }

  protected override void OnClosing(CancelEventArgs e)
  {
    base.OnClosing(e);

    if (!e.Cancel)
    {
      DialogResult = true;

      // ReSharper disable once ConstantConditionalAccessQualifier
      Model?.Dispose();
    }
  }
}

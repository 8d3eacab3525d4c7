using System.Windows;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  ///   Interaction logic for DatabaseConfigurationWindow.xaml
  /// </summary>
  public partial class DatabaseConfigurationWindow :
    RibbonWindowBase<DatabaseConfigurationViewModel>
  {
    /// <summary>
    ///   Default constructor.
    /// </summary>
    /// <param name="owner">Owner of this interaction.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="model">View model instance.</param>
    public DatabaseConfigurationWindow(GlobalState owner, ExecutionOptions executionOptions, DatabaseConfigurationViewModel model)
      : base(owner, executionOptions, model)
    {
      // The components must be initialized before DataContext is set so that the XAML bindings
      // resolve against the model.
      InitializeComponent();

      DataContext = model;
    }
  }
}

/*
 * Hosts the delete-database dialog around a view model supplied by the caller. The constructor
 * rejects a null model, runs the access check for this form's function code before building the
 * controls, and names the window.
 */
using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Interaction logic for DeleteDatabaseWindow.xaml.
  /// </summary>
  public partial class DeleteDatabaseWindow
    : ApplicationWindowBase<DeleteDatabaseViewModel>
  {
    /// <summary>
    /// Function code passed to the access check in the constructor.
    /// </summary>
    private const string FormFunctionCode = "fenladex_discovery_delete_database";

    /// <summary>
    /// CTOR.
    /// </summary>
    public DeleteDatabaseWindow(GlobalState owner, ExecutionOptions executionOptions, DeleteDatabaseViewModel model)
      : base(owner, executionOptions, model)
    {
      if (model == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendbd004", "Model missing.");
      }

      UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, FormFunctionCode, false, null);

      InitializeComponent();

      Name = "WPF_Delete_Database";
    }
  }
}

using Draritix.Basics;
using Draritix.Producer.Data;
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The window hosting the add-database wizard, one page at a time.
    /// </summary>
    public partial class DatabaseWizardWindow : ApplicationWindowBase<DatabaseWizardViewModel>
    {
        private const string AddDatabaseFunctionName = "fenladex_discovery_add_database";

        public DatabaseWizardWindow(GlobalState owner, ExecutionOptions executionOptions, DatabaseWizardViewModel model)
            : base(owner, executionOptions, model)
        {
            if (model == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendbw002", "Model missing.");
            }

            // Only users allowed the add-database function may open the wizard.
            UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, AddDatabaseFunctionName);

            InitializeComponent();

            // A fixed Name identifies this window independently of its title, which changes with
            // the step.
            Name = "WPF_Database_Wizard";
        }

        // Re-evaluates the commands as the boxes are typed in, so Next follows what is in them.
        private void OnDatabaseNamePropertyChanged(object sender, TextChangedEventArgs e)
        {
            // All three boxes share this handler, so Next is re-evaluated whenever any of them
            // changes.
            Model?.RefreshCommands();
        }
    }
}

using System.Windows.Controls;
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for DatabaseTestWindow.xaml.
    /// </summary>
    public partial class
        DatabaseTestWindow
        :
            ApplicationWindowBase<DatabaseTestViewModel>
    {
        /// <summary>
        /// Initialises a new instance of the DatabaseTestWindow class.
        /// <param name="owner">              State of execution supporting external connections.</param>
        /// <param name="executionOptions">   Options of execution supporting external connections.</param>
        /// <param name="model">              The model, the cloud/database tests.</param>
        /// </summary>
        public DatabaseTestWindow(GlobalState owner, ExecutionOptions executionOptions, DatabaseTestViewModel model)
            : base(owner, executionOptions, model)
        {
            // The base constructor has already run at this point, so this check only stops the
            // window from being initialised without a model.
            if (model == null)
                throw new DraritixSystemException (owner, executionOptions, "itgendbt006", "Model missing.");

            InitializeComponent();

            // This is a fixed name for the window.
            Name = "WPF_Database_Test";
        }

        /// <summary>
        /// Handles the selection of a test row in the tree.
        /// </summary>
        void WpfTree_OnSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            if (Model != null)
            {
                // A selected item that is not a TestRowViewModel clears the selection.
                Model.SelectedRow =
                    e.NewValue as TestRowViewModel;
            }
        }
    }
}

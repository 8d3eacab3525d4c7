using System.Windows.Controls;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Border + constraint control.
    /// </summary>
    public partial class BorderAndConstraint : UserControl
    {
        public BorderAndConstraint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Model for the editor window.
        /// </summary>
        private BorderAndConstraintViewModel Model
        {
            // Reads back through DataContext, so this is null when DataContext holds anything
            // other than a BorderAndConstraintViewModel.
            get => DataContext as BorderAndConstraintViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Sets the data source to be used within the control.
        /// </summary>
        /// <param name="owner">Global state owning all objects.</param>
        /// <param name="executionOptions">Execution options used during conversion.</param>
        /// <param name="model">Data source.</param>
        public void SetDataSource(
            GlobalState owner,
            ExecutionOptions executionOptions,
            BorderAndConstraintViewModel model)
        {
            // Assigning the model replaces DataContext, so every binding in the control
            // re-evaluates against the new view model. The owner and options arguments are not
            // used here.
            Model = model;
        }
    }
}

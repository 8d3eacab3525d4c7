using System.Windows;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Window which lets the user pick the database a favourite is to point at.
    /// </summary>
    public partial class RepairFavoriteWindow : ApplicationWindowBase<RepairFavoriteViewModel>
    {
        /// <summary>
        /// Opens a dialog which lets the user pick the database a favourite is to point at.
        /// </summary>
        public RepairFavoriteWindow(GlobalState owner,
                                    ExecutionOptions executionOptions,
                                    RepairFavoriteViewModel model)
            : base(owner, executionOptions, model)
        {
            // Checked after the base constructor has already received the model, so a null model
            // fails here with this message instead of further on.
            if (model == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrfv004", "Model missing.");
            }

            // Builds the XAML content; it has to run before any named element of the window is
            // used.
            InitializeComponent();

            // Name needed for automated tests.
            Name = @"WPF_Repair_Favorite";
        }
    }
}

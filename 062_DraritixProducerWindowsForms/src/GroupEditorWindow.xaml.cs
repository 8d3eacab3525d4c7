/*
 * Hosts a GroupEditorViewModel in a WPF window: a null model raises a coded exception, access to
 * the database editor form function is checked, and only then is the XAML loaded and the window
 * named.
 */
namespace Draritix.Producer.Windows.Forms
{
    using System.Windows;
    using System.Windows.Controls;

    using Draritix.Basics;

    public partial class GroupEditorWindow : ApplicationWindowBase<GroupEditorViewModel>
    {
        private const string FunctionDatabaseEditor = "fenladex_discovery_edit_database";

        public GroupEditorWindow(GlobalState owner, ExecutionOptions executionOptions, GroupEditorViewModel model)
            : base(owner, executionOptions, model)
        {
            if (model is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgengre002",
                    "Model missing.");
            }

            // Runs before InitializeComponent, so a check that throws stops construction before
            // any controls are built.
            UtilityBase
                .Current
                .CheckFormFunctionAccess(
                    owner,
                    executionOptions,
                    FunctionDatabaseEditor,
                    false);

            InitializeComponent();

            Name = "WPF_Group_Editor";
        }

    }

}

// 062's base of the add-in's code editors (CodeEditorWithBuildingBlocksBase.cs, linked into this project: 062's project
// keeps it out, as nothing there creates it; the add-in's hook and trigger editors do) opens the Query Tool's WPF window
// on the editor's text. That window (062's QueryToolWindow.xaml.cs, on AvalonDock, Fluent.Ribbon and Nodify) is outside
// the build, so opening it is refused here, and the editor reports that as it does any failure of its Query Tool button.
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    internal class QueryToolWindow : System.Windows.Window
    {
        internal QueryToolWindow(GlobalState owner, ExecutionOptions executionOptions, QueryToolViewModel viewModel)
        {
            throw new ValidationException(owner, executionOptions, "itgenuty736", "The Query Tool's window is outside the build of the Excel add-in.");
        }
    }
}

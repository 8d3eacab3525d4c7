using System.Windows; // Window
using System.Windows.Controls; // Control
using System.Windows.Input; // InputElement

using Draritix.Basics;

using IgWin = Infragistics.Win;
using WinGrid = Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{


    /// <summary>
    /// Interaction logic for EditPluginWindow.xaml.
    /// </summary>
    public partial class EditPluginWindow : RibbonWindowBase<EditPluginViewModel>
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="owner">Owning window, may be <c>null</c>.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <param name="model">In the model specified data context.</param>
        public EditPluginWindow(GlobalState owner, ExecutionOptions executionOptions, EditPluginViewModel model)
           : base(
           owner
           , executionOptions
           , model
        )
        {
            // Loads and builds the element tree declared in EditPluginWindow.xaml; it must run
            // before any named element or binding is touched, so it comes ahead of setting the
            // data context.
            InitializeComponent();
            // Bindings in the XAML resolve against the supplied view model, so the window shows
            // and edits exactly the instance the caller passed in.
            DataContext = model;
        }
    }

}

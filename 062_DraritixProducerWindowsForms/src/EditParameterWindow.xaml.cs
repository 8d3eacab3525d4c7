/*
 * Hosts the parameter-editing view model in a ribbon window: the base receives the model, the XAML
 * is built, then the model becomes DataContext so bindings resolve.
 */
using System.Windows;

using Infragistics.Windows.DataPresenter;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    public partial class EditParameterWindow : RibbonWindowBase<EditParameterViewModel>
    {
        public EditParameterWindow(
              GlobalState           owner
            , ExecutionOptions      executionOptions
            , EditParameterViewModel model)
            : base(owner, executionOptions, model)
        {
            InitializeComponent();

            DataContext = model;
        }
    }
}

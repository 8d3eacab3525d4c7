/*
 * Hosts a ConnectionStringBuilderViewModel in a window: the constructor rejects a null model with
 * an error, then loads the markup and gives the window a fixed name.
 */
using System.Windows;
using System.Windows.Controls;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>
 /// Interaction logic for ConnectionStringBuilderWindow.xaml
 /// </summary>
 public partial class ConnectionStringBuilderWindow : ApplicationWindowBase<ConnectionStringBuilderViewModel>
 {
 public ConnectionStringBuilderWindow(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringBuilderViewModel model) : base(owner, executionOptions, model)
 {
 if (model is null)
 throw new DraritixSystemException(owner, executionOptions, "itgendle021", "Model missing.");

 InitializeComponent();
 // Set after InitializeComponent, so this name replaces any name the markup gives the window.
 Name = "WPF_Connection_String_Builder";
 }
 }
}

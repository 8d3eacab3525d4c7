/*
 * WPF user control with no logic of its own; its constructor only loads the control's XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
  public partial class DatabaseConnectionEditor : UserControl
  {
    public DatabaseConnectionEditor()
    {
      // Required to initialize variables
      InitializeComponent();
    }
  }
}

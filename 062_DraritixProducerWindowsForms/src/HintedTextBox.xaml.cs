/*
 * Extends the standard text box with a string Hint dependency property, registered without
 * metadata, so it defaults to null until set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
  public class HintedTextBox :
    TextBox
  {
    public HintedTextBox()
    {
    }
    public static readonly DependencyProperty HintProperty =
          DependencyProperty.Register("Hint", typeof(string), typeof(HintedTextBox));

    public string Hint
    {
      get { return (string)GetValue(HintProperty); }
      set { SetValue(HintProperty, value); }
    }
  }
}

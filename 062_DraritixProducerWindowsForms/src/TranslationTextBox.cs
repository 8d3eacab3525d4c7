using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The translation workbench's editor: a rich text box that shows a suggestion (the perfect match
  /// among the similar texts) in grey while it is empty.
  /// </summary>
  public class TranslationTextBox : RichTextBox
  {
    private const int WM_PAINT = 0x000F;

    private string suggestion;

    public string Suggestion
    {
      get => suggestion;
      set
      {
        suggestion = value;
        Invalidate();
      }
    }

    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);

      if (m.Msg == WM_PAINT && TextLength == 0 && !string.IsNullOrEmpty(suggestion))
      {
        using (Graphics graphics = CreateGraphics())
        {
          TextRenderer.DrawText(graphics, suggestion, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.WordBreak);
        }
      }
    }
  }
}

/*
 * Adds an Enabled switch to a grid button cell. While it is on, painting and clicks go straight to
 * the base button cell. While it is off, clicks are dropped and Paint draws its own disabled-style
 * button with grey text. Clone carries the flag to copies.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A button cell that can be disabled (DataGridViewDisableButtonColumn's cells): a disabled button is drawn greyed and
/// does not take clicks.
/// </summary>
public class DataGridViewDisableButtonCell : DataGridViewButtonCell
{
    public DataGridViewDisableButtonCell()
    {
        // Cells start enabled, so a cell acts as a plain button cell until a caller sets Enabled
        // to false.
        Enabled = true;
    }

    public bool Enabled { get; set; }

    public override object Clone()
    {
        var cell = (DataGridViewDisableButtonCell)base.Clone();
        cell.Enabled = Enabled;
        return cell;
    }

    protected override void OnClick(DataGridViewCellEventArgs e)
    {
        if (Enabled)
        {
            base.OnClick(e);
        }
    }

    protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
                                  object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
                                  DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
    {
        if (Enabled)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            return;
        }

        // Background and border are drawn only when paintParts asks for them, but the button and
        // its text below are drawn whatever the flags say.
        if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
        {
            using (var background = new SolidBrush(cellStyle.BackColor))
            {
                graphics.FillRectangle(background, cellBounds);
            }
        }

        if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
        {
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
        }

        // The button sits 2 pixels inside each edge, so a 100 by 22 cell gets a 96 by 18 button
        // starting at the cell's corner plus (2, 2).
        Rectangle button = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
        ButtonRenderer.DrawButton(graphics, button, PushButtonState.Disabled);

        // Text is drawn only when the formatted value is a string; any other value leaves the
        // greyed button blank.
        if (FormattedValue is string text)
        {
            TextRenderer.DrawText(graphics, text, DataGridView.Font, button, SystemColors.GrayText);
        }
    }
}

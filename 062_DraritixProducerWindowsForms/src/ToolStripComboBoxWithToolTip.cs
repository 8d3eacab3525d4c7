/*
 * A toolstrip combo box that draws its own items and shows a tooltip with an item's full text when
 * that text is wider than its space. The constructor switches the inner combo box to owner drawing
 * and wires its events. Hover covers the selected item while the list is closed, the draw handler
 * covers the highlighted item while it is open, and leaving or closing hides the one shared
 * tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Draritix.Producer.Windows.Forms
{
    [DefaultProperty("Items")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    [SupportedOSPlatform("windows10.0")]
    public class ToolStripComboBoxWithToolTip : ToolStripComboBox
    {
        private readonly ToolTip _toolTip = new ToolTip();

        public ToolStripComboBoxWithToolTip()
            : base()
        {
            // OwnerDrawFixed is what makes DrawItem fire; without it ComboBox_DrawItem never runs
            // and the open list shows no tooltip.
            ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            ComboBox.DrawItem += ComboBox_DrawItem;
            ComboBox.DropDownClosed += ComboBox_DropDownClosed;
            ComboBox.MouseHover += ComboBox_MouseHover;	
            ComboBox.MouseLeave += ComboBox_MouseLeave;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private void ComboBox_MouseLeave(object sender, EventArgs e)
        {
            _toolTip.Hide(ComboBox);
        }

        private void ComboBox_MouseHover(object sender, EventArgs e)
        {
            var text = ComboBox.GetItemText(ComboBox.SelectedItem);
            {
                if(!ComboBox.DroppedDown)
                {
                    // The text width is compared against the whole combo box width, and the
                    // tooltip is placed 20 by 30 pixels from the box's top-left corner.
                    var textSize = ImageUtility.GraphicsForMeasuring.MeasureString(text, Font);
                    if (textSize.Width > ComboBox.Width)
                    {
                        _toolTip.Show(text, ComboBox, 20, 30);
                    }
                    else
                    {
                        _toolTip.Hide(ComboBox);
                    }
                }
            }
        }
        protected void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw, so returning early avoids reading
            // Items at -1.
            if (e.Index == -1)
                return;

            var text = ComboBox.GetItemText(Items[e.Index]);

            e.DrawBackground();

            using (var br = new SolidBrush(e.ForeColor))
            { e.Graphics.DrawString(text, e.Font, br, e.Bounds); }

            if (ComboBox.DroppedDown)
            {
                // Only the highlighted item decides the tooltip, placed below and right of that
                // item's bounds.
                if (((e.State & DrawItemState.Selected) == DrawItemState.Selected))
                {
                    {
                        if (e.Graphics.MeasureString(text, Font).Width > e.Bounds.Width)
                        {
                            _toolTip.Show(text, ComboBox, e.Bounds.Left + 20, e.Bounds.Bottom + 30);
                        }
                        else
                        {
                            _toolTip.Hide(ComboBox);
                        }
                    }
                }
            }
            else 
            {
                _toolTip.Hide(ComboBox);
            }

            e.DrawFocusRectangle();
        }

        protected void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            _toolTip.Hide(ComboBox);
            base.OnDropDownClosed(e);
        }
    }
}

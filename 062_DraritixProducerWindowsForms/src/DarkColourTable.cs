/*
 * Supplies the dark theme's colours to a ToolStripProfessionalRenderer by overriding
 * ProfessionalColorTable members. Each member reads AppTheme when the renderer asks for it, so
 * what appears is whatever AppTheme returns at paint time. For every gradient overridden here,
 * begin, middle and end get one colour, which draws flat fills instead of shaded ones.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The colours of the tool strips and menus in the dark application theme (see <see cref="AppTheme"/>).
/// </summary>
public class DarkColourTable : ProfessionalColorTable
{
    public override Color ToolStripGradientBegin => AppTheme.ControlBackground;
    public override Color ToolStripGradientMiddle => AppTheme.ControlBackground;
    public override Color ToolStripGradientEnd => AppTheme.ControlBackground;
    public override Color ToolStripBorder => AppTheme.Border;
    public override Color ToolStripDropDownBackground => AppTheme.ControlBackground;
    /// <summary>
    /// Only the content panel takes WindowBackground, so the area behind docked strips can differ
    /// from the strips' own ControlBackground.
    /// </summary>
    public override Color ToolStripContentPanelGradientBegin => AppTheme.WindowBackground;
    public override Color ToolStripContentPanelGradientEnd => AppTheme.WindowBackground;
    public override Color ToolStripPanelGradientBegin => AppTheme.ControlBackground;
    public override Color ToolStripPanelGradientEnd => AppTheme.ControlBackground;
    public override Color MenuStripGradientBegin => AppTheme.ControlBackground;
    public override Color MenuStripGradientEnd => AppTheme.ControlBackground;
    public override Color MenuBorder => AppTheme.Border;
    /// <summary>
    /// A selected menu item gets an Accent border around a Highlight fill, while a pressed menu
    /// item keeps the plain ControlBackground.
    /// </summary>
    public override Color MenuItemBorder => AppTheme.Accent;
    public override Color MenuItemSelected => AppTheme.Highlight;
    public override Color MenuItemSelectedGradientBegin => AppTheme.Highlight;
    public override Color MenuItemSelectedGradientEnd => AppTheme.Highlight;
    public override Color MenuItemPressedGradientBegin => AppTheme.ControlBackground;
    public override Color MenuItemPressedGradientEnd => AppTheme.ControlBackground;
    public override Color ImageMarginGradientBegin => AppTheme.ControlBackground;
    public override Color ImageMarginGradientMiddle => AppTheme.ControlBackground;
    public override Color ImageMarginGradientEnd => AppTheme.ControlBackground;
    public override Color ButtonSelectedHighlight => AppTheme.Highlight;
    public override Color ButtonSelectedGradientBegin => AppTheme.Highlight;
    public override Color ButtonSelectedGradientMiddle => AppTheme.Highlight;
    public override Color ButtonSelectedGradientEnd => AppTheme.Highlight;
    public override Color ButtonSelectedBorder => AppTheme.Accent;
    /// <summary>
    /// Buttons use three fills: Highlight when selected, with an Accent border; solid Accent while
    /// pressed; and Highlight again when checked, so checked and selected buttons share a fill.
    /// </summary>
    public override Color ButtonPressedGradientBegin => AppTheme.Accent;
    public override Color ButtonPressedGradientMiddle => AppTheme.Accent;
    public override Color ButtonPressedGradientEnd => AppTheme.Accent;
    public override Color ButtonCheckedGradientBegin => AppTheme.Highlight;
    public override Color ButtonCheckedGradientMiddle => AppTheme.Highlight;
    public override Color ButtonCheckedGradientEnd => AppTheme.Highlight;
    /// <summary>
    /// A separator draws two lines: Border for the dark stroke and ControlBackground for the light
    /// one, so the light line blends into the strip behind it.
    /// </summary>
    public override Color SeparatorDark => AppTheme.Border;
    public override Color SeparatorLight => AppTheme.ControlBackground;
    public override Color StatusStripGradientBegin => AppTheme.ControlBackground;
    public override Color StatusStripGradientEnd => AppTheme.ControlBackground;
}

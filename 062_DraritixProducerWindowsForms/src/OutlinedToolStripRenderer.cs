using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A toolstrip renderer drawing a thin contour around buttons and dropdown buttons,
/// adopting the application theme in the dark theme.
/// </summary>
/// <remarks>
/// In the dark theme the dark colour table is used for menus and buttons and text is dimmed
/// when the item is disabled.
/// </remarks>
public class OutlinedToolStripRenderer : ToolStripProfessionalRenderer
{
  /// <summary>
  /// Gets the contour colour of enabled toolstrip buttons.
  /// </summary>
  private static readonly Color ToolStripButtonBorderColour = Color.FromArgb(104, 104, 104);

  /// <summary>
  /// Gets the contour colour of disabled toolstrip buttons.
  /// </summary>
  private static readonly Color ToolStripButtonDisableBorderColour = Color.FromArgb(72, 72, 72);

  /// <summary>
  /// Gets the left and right margin of buttons and dropdown buttons.
  /// </summary>
  private const int HorizontalMargin = 4;

  /// <summary>
  /// Initializes a new instance which in the dark theme adopts the application theme colours.
  /// </summary>
  public OutlinedToolStripRenderer() : base(AppTheme.IsDark ? new DarkColourTable() : new ProfessionalColorTable())
  {
    // no further initialization necessary
  }

  /// <inheritdoc />
  protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
  {
    if (AppTheme.IsDark)
    {
      e.TextColor = e.Item.Enabled ? AppTheme.ControlText : AppTheme.DimmedText;
    }

    base.OnRenderItemText(e);
  }

  /// <inheritdoc />
  protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
  {
    if (AppTheme.IsDark)
    {
      e.ArrowColor = AppTheme.ControlText;
    }

    base.OnRenderArrow(e);
  }

  /// <inheritdoc />
  protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
  {
    base.OnRenderButtonBackground(e);

    // Hot, pressed or checked buttons keep the highlight drawn by the base class and get no
    // contour.
    if (e.Item is not ToolStripButton button
        || button.Selected
        || button.Pressed
        || button.Checked)
    {
      return;
    }

    OutlinedToolStripRenderer.DrawContour(e, button.Enabled);
  }

  /// <inheritdoc />
  protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
  {
    // The base background is drawn first so that the contour ends up on top of it.
    base.OnRenderDropDownButtonBackground(e);

    if (e.Item.Selected
        || e.Item.Pressed)
    {
      return;
    }

    OutlinedToolStripRenderer.DrawContour(e, e.Item.Enabled);
  }

  /// <inheritdoc />
  protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
  {
    base.OnRenderToolStripBackground(e);

    foreach (ToolStripItem item in e.ToolStrip.Items)
    {
      // The margin is only set when it differs, because assigning a margin can cause a new layout
      // and so another repaint.
      if ((item is ToolStripButton or ToolStripDropDownButton)
          && item.Margin.Left != OutlinedToolStripRenderer.HorizontalMargin)
      {
        // Only the horizontal margins are set to 4; the top and bottom margins are kept.
        item.Margin = new Padding(OutlinedToolStripRenderer.HorizontalMargin,
          item.Margin.Top,
          OutlinedToolStripRenderer.HorizontalMargin,
          item.Margin.Bottom);
      }
    }
  }

  /// <summary>
  /// Draws a one-pixel contour around the bounds of a toolstrip item.
  /// </summary>
  /// <param name="e">
  /// render arguments of the item whose contour is drawn
  /// </param>
  /// <param name="enabled">
  /// <b>True</b> when the item is an enabled item, a disabled item when <b>False</b>
  /// </param>
  private static void DrawContour(ToolStripItemRenderEventArgs e, bool enabled)
  {
    try
    {
      // Width and height are reduced by one because DrawRectangle draws its right and bottom edges
      // one pixel outside the given size; for a 23 by 22 item the contour spans 0 to 22 and 0 to
      // 21.
      Rectangle rectangle = new(0, 0, e.Item.Width - 1, e.Item.Height - 1);

      using Pen pen = new(enabled
        ? OutlinedToolStripRenderer.ToolStripButtonBorderColour
        : OutlinedToolStripRenderer.ToolStripButtonDisableBorderColour);

      e.Graphics.DrawRectangle(pen, rectangle);
    }
    catch (Exception)
    {
      // drawing failures do not disturb the toolstrip: a button without contour still operates.
    }
  }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Underlines matched glossary terms in cells of an ultragrid.
/// See <see cref="GlossaryCatalogue.Match(GlobalState, ExecutionOptions, string)"/>.
/// </summary>
public class GlossaryHighlightDrawFilter : IUIElementDrawFilter
{
  private readonly GlobalState globalState;
  private readonly ExecutionOptions executionOptions;
  private readonly HashSet<string> columnKeys;

  // band keys of the columns with translated text
  private readonly HashSet<string> translatedColumnKeys;
  private readonly Font font;

  /// <summary>
  /// Initializes a new instance; 'columnKeys' and 'translatedColumnKeys' hold the band keys of the
  /// columns with raw and translated text respectively.
  /// </summary>
  public GlossaryHighlightDrawFilter(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IEnumerable<string> columnKeys,
    IEnumerable<string> translatedColumnKeys,
    Font font)
  {
    globalState = owner;
    this.executionOptions = executionOptions;
    this.columnKeys = new HashSet<string>(columnKeys, StringComparer.Ordinal);
    this.translatedColumnKeys = new HashSet<string>(translatedColumnKeys, StringComparer.Ordinal);
    this.font = font;
  }

  /// <summary>
  /// Gets and sets the glossary; nil or empty disables the underline.
  /// </summary>
  public GlossaryCatalogue Glossary { get; set; }

  /// <summary>
  /// See <see cref="IUIElementDrawFilter.GetPhasesToFilter"/>; only text in the configured cell
  /// columns is filtered, after the element has been drawn.
  /// </summary>
  public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
  {
    // Skipping every phase when there is no glossary keeps the grid from being filtered at all, so
    // an empty glossary costs nothing per element.
    if (Glossary == null
        || Glossary.Count == 0)
    {
      return DrawPhase.None;
    }

    // Only text elements that sit inside a cell of one of the configured columns are filtered;
    // every other element is drawn by the grid unchanged.
    if (!(drawParams.Element is TextUIElement)
        || this.GetColumnKey(drawParams.Element) == null)
    {
      return DrawPhase.None;
    }

    return DrawPhase.AfterDrawElement;
  }

  /// <summary>
  /// See <see cref="IUIElementDrawFilter.DrawElement"/>; underlines each matched term that still
  /// fits the cell.
  /// </summary>
  public bool DrawElement(
    DrawPhase drawPhase,
    ref UIElementDrawParams drawParams)
  {
    try
    {
      if (Glossary == null
          || !(drawParams.Element is TextUIElement element))
      {
        return false;
      }

      string text = element.Text;

      if (string.IsNullOrEmpty(text))
      {
        return false;
      }

      // Match is taken to return matches in ascending Start order, because the loop below stops at
      // the first term that overflows the cell.
      IReadOnlyList<GlossaryMatch> matches = Glossary.Match(globalState, executionOptions, text);

      if (matches.Count == 0)
      {
        return false;
      }

      Rectangle bounds = element.RectInsideBorders;
      Font font = this.font;

      using var pen = new Pen(GlossaryHighlightDrawFilter.UnderlineColour)
      {
        DashStyle = DashStyle.Dot
      };

      foreach (GlossaryMatch match in matches)
      {
        // The offset of a term is the measured width of the text before it; for example, a prefix
        // measuring 40 pixels in a cell whose inner left edge is at 10 places the line at x = 50.
        int left = TextRenderer.MeasureText(text.Substring(0, match.Start), font, GlossaryHighlightDrawFilter.MeasureSize, GlossaryHighlightDrawFilter.MeasureFlags)
          .Width;

        // The same flags as for the prefix must be used here, otherwise padding would be counted
        // twice and the underline would drift to the right.
        int width = TextRenderer.MeasureText(text.Substring(match.Start, match.Length), font, GlossaryHighlightDrawFilter.MeasureSize, GlossaryHighlightDrawFilter.MeasureFlags)
          .Width;

        int x = bounds.Left + left;

        // only where the whole term still fits; text clipped by the cell is not underlined
        if (x + width > bounds.Right)
        {
          // Later matches lie further to the right, so once one term fails to fit, none of the
          // following terms can fit either.
          break;
        }

        // The underline is placed 3 pixels above the inner bottom edge of the cell, whatever the
        // font height.
        int y = bounds.Bottom - GlossaryHighlightDrawFilter.UnderlineOffset;

        drawParams.Graphics.DrawLine(pen, x, y, x + width, y);
      }
    }
    catch (Exception)
    {
      // never disturb the grid's own painting.
    }

    // Returning false lets the grid finish its own drawing; the underline is only added on top.
    return false;
  }

  /// <summary>
  /// Returns the band key of the column holding the element's raw or translated text.
  /// </summary>
  private string GetColumnKey(UIElement uiElement)
  {
    for (UIElement current = uiElement;
         current != null;
         current = current.Parent)
    {
      // Walking up the parents covers text elements that are nested below the cell element.
      if (current.GetContext(typeof(UltraGridCell)) is not UltraGridCell cell)
      {
        continue;
      }

      string key = cell.Column.Key;

      if (!columnKeys.Contains(key)
          && !translatedColumnKeys.Contains(key))
      {
        // The first cell found decides the result; a cell outside the configured columns ends the
        // search rather than moving on to outer elements.
        return null;
      }

      return key;
    }

    return null;
  }

  /// <summary>
  /// Gets the colour the matched terms are underlined in.
  /// </summary>
  private static readonly Color UnderlineColour = Color.FromArgb(86, 156, 214);

  /// <summary>
  /// Gets the maximum size given when measuring text that must not wrap.
  /// </summary>
  private static readonly Size MeasureSize = new(int.MaxValue, int.MaxValue);

  /// <summary>
  /// Gets the TextRenderer flags used to measure the text.
  /// </summary>
  private const TextFormatFlags MeasureFlags = TextFormatFlags.SingleLine
                                               | TextFormatFlags.NoPrefix
                                               | TextFormatFlags.NoPadding;

  /// <summary>
  /// Gets the distance of the underline above the bottom of the cell.
  /// </summary>
  private const int UnderlineOffset = 3;
}

/*
 * Prints the text of a Scintilla editor one page at a time. OnBeginPrint resets the shared fields
 * (next start position, text length and page number). Each OnPrintPage call then picks the header
 * and footer, sets magnification and colour mode by direct messages, and shrinks the margin
 * rectangle by the header and footer. Next, FormatRange draws the next run of characters into the
 * printer device context. The position it returns starts the following page, and more pages are
 * requested while text remains.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

using Draritix.Basics;

using ScintillaNET;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Prints the text of a Scintilla editor, with an optional header and footer on every page.
  /// </summary>
  [TypeConverter (typeof (ExpandableObjectConverter))]
  public class PrintDocument : System.Drawing.Printing.PrintDocument
  {
    private const int SCI_SETPRINTMAGNIFICATION = 2146;
    private const int SCI_SETPRINTCOLOURMODE    = 2148;

    private Scintilla _scintilla;
    /// <summary>
    /// Character position where the next page starts. PrintText replaces it with the value
    /// FormatRange returns.
    /// </summary>
    private int _currentPosition;
    /// <summary>
    /// Captured once per print run. It ends every formatted range and is the stop test for
    /// HasMorePages.
    /// </summary>
    private int _textLength;
    /// <summary>
    /// One-based page number, passed to the header and footer drawing and raised after each page.
    /// </summary>
    private int _pageNumber;

    /// <summary>
    /// Creates a print document for the text of an editor.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="scintilla">Editor whose text is printed.</param>
    public PrintDocument (GlobalState owner, ExecutionOptions executionOptions, Scintilla scintilla)
    {
      _scintilla          = scintilla;
      DefaultPageSettings = new PageSettings (owner, executionOptions);
    }

    /// <summary>
    /// Whether any of the properties differs from its default.
    /// </summary>
    internal bool IsChanged ()
    {
      // Uses the same defaults as ShouldSerializeDocumentName and ShouldSerializeOriginAtMargins.
      return base.DocumentName != "document" || OriginAtMargins;
    }

    /// <inheritdoc/>
    protected override void OnBeginPrint (PrintEventArgs e)
    {
      base.OnBeginPrint (e);

      // The reset is needed because the fields outlive a run. Without it, printing after a preview
      // would start at the old end position and print nothing.
      _currentPosition = 0;
      _textLength      = _scintilla.TextLength;
      _pageNumber      = 1;
    }

    /// <inheritdoc/>
    protected override void OnEndPrint (PrintEventArgs e)
    {
      base.OnEndPrint (e);
    }

    /// <inheritdoc/>
    protected override void OnPrintPage (PrintPageEventArgs e)
    {
      base.OnPrintPage (e);

      // These are the fallback when the event's page settings are not this namespace's
      // PageSettings type.
      var lHeader    = ((PageSettings) DefaultPageSettings).Header;
      var lFooter    = ((PageSettings) DefaultPageSettings).Footer;
      var lBounds    = e.MarginBounds;
      var lIsPreview = PrintController.IsPreview;

      if (!lIsPreview)
      {
        // A printer's graphics origin sits at the printable area, while MarginBounds is measured
        // from the paper edge. Shifting by the hard margins lines the two up.
        e.Graphics.TranslateTransform (-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY);
      }

      if (e.PageSettings is PageSettings lPageSettings)
      {
        lHeader = lPageSettings.Header;
        lFooter = lPageSettings.Footer;

        SetPrintMagnification ((int) lPageSettings.FontMagnification);
        SetPrintColorMode ((int) lPageSettings.ColorMode);
      }

      // The header takes the top first, then the footer takes the bottom of what is left. For
      // example, top 100 and height 900 with a header of height 50 and margin 10 gives top 160 and
      // height 840. A footer of height 40 and margin 10 then leaves height 790.
      lBounds = DrawHeader (e.Graphics, lBounds, lHeader);
      lBounds = DrawFooter (e.Graphics, lBounds, lFooter);

      if (!lIsPreview)
      {
        // The world transform is not applied by the Page-to-Device conversion in PrintText, so the
        // text rectangle is shifted by hand.
        lBounds.Offset ((int) (-e.PageSettings.HardMarginX), (int) (-e.PageSettings.HardMarginY));
      }

      PrintText (e.Graphics, lBounds);

      _pageNumber++;

      // Stops once the next start position reaches the length captured at the start of the run.
      e.HasMorePages = _currentPosition < _textLength;
    }

    private void SetPrintMagnification (int magnification)
    {
      _scintilla.DirectMessage (SCI_SETPRINTMAGNIFICATION, new IntPtr (magnification), IntPtr.Zero);
    }

    private void SetPrintColorMode (int colorMode)
    {
      _scintilla.DirectMessage (SCI_SETPRINTCOLOURMODE, new IntPtr (colorMode), IntPtr.Zero);
    }

    private Rectangle DrawHeader (Graphics graphics, Rectangle bounds, PageInformation pageInformation)
    {
      if (pageInformation.Display)
      {
        var lHeaderBounds = new Rectangle (bounds.Left, bounds.Top, bounds.Width, pageInformation.Height);

        pageInformation.Draw (graphics, lHeaderBounds, DocumentName, _pageNumber);

        return new Rectangle (bounds.Left, bounds.Top + lHeaderBounds.Height + pageInformation.Margin, bounds.Width, bounds.Height - lHeaderBounds.Height - pageInformation.Margin);
      }

      return bounds;
    }

    private Rectangle DrawFooter (Graphics graphics, Rectangle bounds, PageInformation pageInformation)
    {
      if (pageInformation.Display)
      {
        var lHeight       = pageInformation.Height;
        var lFooterBounds = new Rectangle (bounds.Left, bounds.Bottom - lHeight, bounds.Width, lHeight);

        pageInformation.Draw (graphics, lFooterBounds, DocumentName, _pageNumber);

        return new Rectangle (bounds.Left, bounds.Top, bounds.Width, bounds.Height - lFooterBounds.Height - pageInformation.Margin);
      }

      return bounds;
    }

    private void PrintText (Graphics graphics, Rectangle bounds)
    {
      // Scintilla draws on the raw HDC, so both corners are converted from page coordinates to
      // device pixels.
      var lPoints = new Point[] { new Point (bounds.Left, bounds.Top), new Point (bounds.Right, bounds.Bottom) };

      graphics.TransformPoints (CoordinateSpace.Device, CoordinateSpace.Page, lPoints);

      // Rect takes right and bottom edges, not width and height.
      var lRectangle = new Rect (lPoints[0].X, lPoints[0].Y, lPoints[1].X, lPoints[1].Y);

      var lRangeToFormat = default (RangeToFormat);

      // The same HDC serves as both the drawing surface and the measuring target.
      lRangeToFormat.Hdc       = lRangeToFormat.HdcTarget     = graphics.GetHdc ();
      lRangeToFormat.Rectangle = lRangeToFormat.PageRectangle = lRectangle;
      lRangeToFormat.Range.Min = _currentPosition;
      lRangeToFormat.Range.Max = _textLength;

      try
      {
        // Passing true draws the range. The result is the position after the last character that
        // fit on the page.
        _currentPosition = FormatRange (true, ref lRangeToFormat);
      }
      finally
      {
        // GetHdc keeps the Graphics unusable until the handle is released, so the release runs
        // even when formatting throws.
        graphics.ReleaseHdc (lRangeToFormat.Hdc);
      }
    }

    private int FormatRange (bool draw, ref RangeToFormat rangeToFormat)
    {
      // Pins a boxed copy so its address stays fixed while Scintilla reads it. Because it is a
      // copy, the ref argument is not updated.
      var lHandle = GCHandle.Alloc (rangeToFormat, GCHandleType.Pinned);

      try
      {
        var lAddress = lHandle.AddrOfPinnedObject ();

        var lResult = _scintilla.DirectMessage (2151, new IntPtr (draw ? 1 : 0), lAddress);

        return lResult.ToInt32 ();
      }
      finally
      {
        if (lHandle.IsAllocated)
        {
          lHandle.Free ();
        }
      }
    }

    /// <summary>
    /// Name of the document, shown in the header and footer.
    /// </summary>
    public new string DocumentName
    {
      get
      {
        return base.DocumentName;
      }
      set
      {
        base.DocumentName = value;
      }
    }

    /// <summary>
    /// The designer and PropertyGrid find ShouldSerialize and Reset methods by name; "document" is
    /// the default they test against.
    /// </summary>
    private bool ShouldSerializeDocumentName ()
    {
      return DocumentName != "document";
    }

    private void ResetDocumentName ()
    {
      DocumentName = "document";
    }

    /// <summary>
    /// Whether the graphics origin is at the page margins.
    /// </summary>
    public new bool OriginAtMargins
    {
      get
      {
        return base.OriginAtMargins;
      }
      set
      {
        base.OriginAtMargins = value;
      }
    }

    private bool ShouldSerializeOriginAtMargins ()
    {
      return OriginAtMargins;
    }

    private void ResetOriginAtMargins ()
    {
      OriginAtMargins = false;
    }

    /// <summary>
    /// Passed as raw memory, so field order and types must match the layout Scintilla reads.
    /// </summary>
    private struct Rect
    {
      public int Left;
      public int Top;
      public int Right;
      public int Bottom;

      public Rect (int left, int top, int right, int bottom)
      {
        Left   = left;
        Top    = top;
        Right  = right;
        Bottom = bottom;
      }
    }

    private struct CharRange
    {
      public int Min;
      public int Max;
    }

    private struct RangeToFormat
    {
      public IntPtr Hdc;
      public IntPtr HdcTarget;
      public Rect Rectangle;
      public Rect PageRectangle;
      public CharRange Range;
    }
  }
}

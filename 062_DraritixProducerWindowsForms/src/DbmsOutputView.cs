/*
 * Shows the lines of an IDbmsOutputLines source in a read-only, owner-drawn control that only
 * materializes the lines it needs. A Windows Forms timer polls the source and compares its
 * Generation and Version with snapshots, which drops stale cache entries and repaints when the
 * view follows the end. Painting starts at an anchor made of a line index and a wrapped segment
 * index, wraps cached lines into segments, draws them with the selection highlight and records
 * each drawn segment. Those recorded segments then drive mouse hit testing, the accessibility
 * value and EnsureVisible, so they always describe the last paint. Scrolling moves the anchor by
 * segments, after which the following state is recomputed and the native scroll bars are updated
 * through SetScrollInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A code editor style read-only view on a line based source of console output like DBMS_OUTPUT: word wrapped,
/// with virtualized rendering (only on-screen lines are drawn), line selection (mouse, keyboard and wheel) and
/// SHIFT+MouseWheel horizontal scrolling.
/// </summary>
[SupportedOSPlatform("windows10.0")]
public sealed class DbmsOutputView
   : Control
{
   /// <summary>
   /// How often the view checks the source for appended lines.
   /// </summary>
   const int PollIntervalInMilliseconds = 250;

   /// <summary>
   /// The number of milliseconds passed to the source to catch up on each poll.
   /// </summary>
   const int CatchUpMilliseconds = 40;

   /// <summary>
   /// How often the view scrolls while the mouse is captured and outside of the view.
   /// </summary>
   const int AutoScrollIntervalInMilliseconds = 50;

   /// <summary>
   /// The wheel delta of one mouse wheel notch.
   /// </summary>
   const int WHEEL_DELTA = 120;

   /// <summary>
   /// Win32 message identifiers intercepted in WndProc for the native scroll bars and for
   /// horizontal wheel tilting.
   /// </summary>
   const int WM_HSCROLL = 0x114;
   const int WM_VSCROLL = 0x115;
   const int WM_MOUSEHWHEEL = 0x20E;

   /// <summary>
   /// Window style bits added in CreateParams so the native window is created with its own scroll
   /// bars.
   /// </summary>
   const int WS_VSCROLL = 0x200000;
   const int WS_HSCROLL = 0x100000;

   /// <summary>
   /// Scroll request codes taken from the low word of WParam of WM_VSCROLL and WM_HSCROLL in
   /// HandleScroll.
   /// </summary>
   const int SB_LINEUP = 0;
   const int SB_LINEDOWN = 1;
   const int SB_PAGEUP = 2;
   const int SB_PAGEDOWN = 3;
   const int SB_THUMBPOSITION = 4;
   const int SB_THUMBTRACK = 5;
   const int SB_TOP = 6;
   const int SB_BOTTOM = 7;
   /// <summary>
   /// Mask bits for Scrollinfo.fMask; SIF_DISABLENOSCROLL keeps a bar shown but disabled when the
   /// content fits, instead of hiding it.
   /// </summary>
   const int SIF_RANGE = 0x1;
   const int SIF_PAGE = 0x2;
   const int SIF_POS = 0x4;
   const int SIF_DISABLENOSCROLL = 0x8;
   const int SIF_TRACKPOS = 0x10;
   /// <summary>
   /// Bar selectors passed as nBar or wBar to SetScrollInfo, GetScrollInfo and ShowScrollBar.
   /// </summary>
   const int SBS_HORZ = 0x0;
   const int SBS_VERT = 0x1;

   /// <summary>
   /// The largest horizontal scroll distance and content width.
   /// </summary>
   const int MaximumScrollWidth = 0x3FFFFFFF;

   /// <summary>
   /// The maximum number of characters considered when computing the word wrapping and the rendering of a line;
   /// longer lines are shown truncated.
   /// </summary>
   const int MaximumWrappingLineLength = 10000;

   /// <summary>
   /// The maximum number of lines retrieved from the source in one go.
   /// </summary>
   const int RENDER_CHUNK = 4096;

   /// <summary>
   /// The maximum number of retained wrapping infos and rendering caches; when exceeded the far away ones are dropped.
   /// </summary>
   const int MAXIMUM_CACHED_LINES = 2048;

   /// <summary>
   /// The maximum length of the selected text copied to the clipboard or read for a search; longer selections
   /// (for example a Select All on a very large source) are refused instead of causing an OutOfMemoryException.
   /// </summary>
   public const int MAXIMUM_CLIPBOARD_LENGTH = 50000000;

   /// <summary>
   /// The margin in pixels left and right of the text.
   /// </summary>
   const int TextMargin = 3;

   /// <summary>
   /// The formatting used for measuring and drawing the text.
   /// </summary>
   const TextFormatFlags TEXT_FLAGS =
      TextFormatFlags.NoPrefix
      | TextFormatFlags.SingleLine
      | TextFormatFlags.NoPadding;

   /// <summary>
   /// Both are only used to report exceptions caught in the event handlers through
   /// ApplicationErrorHelper.
   /// </summary>
   private readonly GlobalState _globalState;
   private readonly ExecutionOptions _executionOptions;
   /// <summary>
   /// The poll timer runs from handle creation to handle destruction; the auto-scroll timer only
   /// runs while a mouse drag selection is outside the client area vertically.
   /// </summary>
   private readonly System.Windows.Forms.Timer _pollTimer;
   private readonly System.Windows.Forms.Timer _autoScrollTimer;

   /// <summary>
   /// Keyed by absolute source line index; holds the display text, the wrapping and the measured
   /// width. EnsureCacheCovers trims it near MAXIMUM_CACHED_LINES, and OnPollTick drops the entries
   /// from just before the previous end onwards.
   /// </summary>
   private readonly Dictionary<int, CachedLine> _cachedLines = new();

   /// <summary>
   /// The measured widths of single characters; measuring is slow relative to the rendering of a line, so caching
   /// makes wrapping a large source possible within reasonable time.
   /// </summary>
   private readonly Dictionary<char, float> _characterWidths = new();
   /// <summary>
   /// Rebuilt on every paint from top to bottom, one entry per segment drawn; between paints it
   /// still describes the previous paint.
   /// </summary>
   private readonly List<VisibleSegment> _visibleSegments = new();

   /// <summary>
   /// The generation, version and count are snapshots of the source, compared in OnPollTick to
   /// detect replaced or appended content.
   /// </summary>
   private IDbmsOutputLines? _source;
   private int _sourceGeneration;
   private long _sourceVersion = -1;
   private int _lastCount;
   /// <summary>
   /// While true, OnPaint and ScrollVisual recompute the anchor from the end of the source, so
   /// appended lines stay in view.
   /// </summary>
   private bool _following = true;

   /// <summary>
   /// Together with _firstSegment this is the anchor: the line and the wrapped segment of that line
   /// drawn at y = 0.
   /// </summary>
   private int _first;
   private int _firstSegment;
   /// <summary>
   /// Horizontal scroll position in pixels; stays 0 while wrapping, because DrawSegment and CaretAt
   /// ignore it then.
   /// </summary>
   private int _horizontalOffset;
   /// <summary>
   /// Widest line measured so far in pixels; widens ContentWidth beyond the estimate based on the
   /// source.
   /// </summary>
   private int _maximumLineWidth;
   /// <summary>
   /// Collects wheel deltas smaller than one notch across events, so high resolution wheels scroll
   /// once a full notch has accumulated.
   /// </summary>
   private int _wheelRemainder;
   private bool _wordWrap = true;

   /// <summary>
   /// Number of lines, not segments, at least partly drawn in the last paint; UpdateScrollBars uses
   /// it as the page size.
   /// </summary>
   private int _visibleLineCount;
   /// <summary>
   /// Last line drawn in the last paint, or -1 when nothing was drawn.
   /// </summary>
   private int _lastVisibleIndex = -1;

   /// <summary>
   /// Both start at 1 and MeasureFontCharacteristics keeps them at least 1, so the divisions by
   /// them elsewhere never divide by zero.
   /// </summary>
   private int _lineHeight = 1;
   private float _characterWidth = 1;
   /// <summary>
   /// _selectionStart is the fixed end set on mouse down and _selectionEnd the moving end, so they
   /// can be in either order; SelectionMin and SelectionMax sort them.
   /// </summary>
   private DbmsOutputCaret _selectionEnd;
   private DbmsOutputCaret _selectionStart;

   /// <summary>
   /// True from a left-button mouse down until mouse up; the drag location is kept for the
   /// auto-scroll timer, which has no mouse event of its own.
   /// </summary>
   private bool _selecting;
   private Point _selectionDragLocation;

   /// <summary>
   /// Initializes a new instance of the <see cref="DbmsOutputView"/> class.
   /// </summary>
   public DbmsOutputView()
   {
      _globalState = GlobalState.ForWinForms(this, nameof(DbmsOutputView));
      _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_globalState, null);

      // The control paints everything itself, double buffered; ResizeRedraw repaints on resize,
      // and Selectable with TabStop lets it take focus for keyboard scrolling and copying.
      SetStyle(
         ControlStyles.UserPaint
         | ControlStyles.AllPaintingInWmPaint
         | ControlStyles.OptimizedDoubleBuffer
         | ControlStyles.ResizeRedraw
         | ControlStyles.Selectable,
         true);
      TabStop = true;

      BackColor = AppTheme.WindowBackground;
      ForeColor = AppTheme.WindowText;
      Cursor = Cursors.IBeam;

      // Not started here; OnHandleCreated starts it, because UpdateScrollBars needs a window
      // handle.
      _pollTimer = new System.Windows.Forms.Timer();
      _pollTimer.Interval = PollIntervalInMilliseconds;
      _pollTimer.Tick += OnPollTick;

      _autoScrollTimer = new System.Windows.Forms.Timer();
      _autoScrollTimer.Interval = AutoScrollIntervalInMilliseconds;
      _autoScrollTimer.Tick += OnAutoScrollTick;

      // Measured before the first paint so that _lineHeight and _characterWidth match the current
      // font.
      MeasureFontCharacteristics();
      WindowsUIHelper.ApplyThemeToControlTree(this);
   }

   /// <summary>
   /// Occurs when the selection changed.
   /// </summary>
   public event EventHandler? SelectionChanged;

   /// <summary>
   /// Occurs when the clipboard should receive the selected text.
   /// </summary>
   public event EventHandler? CopyRequested;

   /// <summary>
   /// Gets or sets whether long lines are wrapped at word boundaries instead of scrolled sideways.
   /// </summary>
   [DefaultValue(true)]
   public bool WordWrap
   {
      get => _wordWrap;
      set
      {
         // Equal values return early, so the scroll position is only reset on a real change.
         if (_wordWrap == value)
         {
            return;
         }

         _wordWrap = value;
         // Segment indices mean something else under the other mode, so the horizontal offset and
         // the segment anchor restart at 0.
         _horizontalOffset = 0;
         _firstSegment = 0;
         if (IsHandleCreated)
         {
            // CreateParams is only read when the handle is created, so an existing window shows or
            // hides its horizontal bar explicitly.
            ShowScrollBar(Handle, SBS_HORZ, !value);
         }

         UpdateScrollBars();
         Invalidate();
      }
   }

   /// <summary>
   /// Gets whether a selection exists.
   /// </summary>
   public bool HasSelection
      => _selectionStart.CompareTo(_selectionEnd) != 0;

   /// <summary>
   /// Gets whether the view follows the end of the source.
   /// </summary>
   public bool IsFollowing
      => _following;

   /// <summary>
   /// Gets the source of the displayed lines.
   /// </summary>
   public IDbmsOutputLines? Source
      => _source;

   /// <summary>
   /// Sets the source of the lines to display.
   /// </summary>
   /// <param name="lines">The source or <c>null</c>.</param>
   /// <param name="follow">Whether to start following the source.</param>
   public void SetSource(IDbmsOutputLines? lines, bool follow)
   {
      // Clearing the content resets the anchor, the caches and the selection; the snapshots taken
      // afterwards make the next poll react only to later changes.
      _source = lines;
      ClearContent(follow);

      // A null source gives 0 for all three snapshots.
      _sourceGeneration = lines?.Generation ?? 0;
      _sourceVersion = lines?.Version ?? 0;
      _lastCount = lines?.Count ?? 0;

      UpdateScrollBars();
      Invalidate();
   }

   /// <summary>
   /// Selects the complete source.
   /// </summary>
   public void SelectAll()
   {
      // Selects from the start of the first line to the end of the last line; the length of the
      // last line is read through GetLines, and 0 is used when no line comes back.
      var count = _source?.Count ?? 0;
      if (count == 0)
      {
         return;
      }

      var lastLines = _source!.GetLines(count - 1, 1);
      SetSelection(new DbmsOutputCaret(0, 0), new DbmsOutputCaret(count - 1, (lastLines.Length > 0 ? lastLines[0].Length : 0)));
      Invalidate();
   }

   /// <summary>
   /// Clears the active selection.
   /// </summary>
   public void ClearSelection()
   {
      // Collapses the selection onto its moving end; SelectionChanged is only raised when
      // something was selected.
      SetSelection(_selectionEnd, _selectionEnd);
      Invalidate();
   }

   /// <summary>
   /// Gets the selected text, an empty text when nothing is selected or <c>null</c> when the selection is longer than
   /// <paramref name="maximumLength"/>.
   /// </summary>
   /// <param name="maximumLength">The maximum number of characters accepted.</param>
   public string? GetSelectedText(int maximumLength)
   {
      // Reads the source directly in chunks of RENDER_CHUNK lines and joins them with CRLF,
      // clipping the first and last line to the caret offsets. Example: a selection from (2,3) to
      // (4,5) over "abcdef", "ghi", "jklmnop" gives "def\r\nghi\r\njklmn".
      if (_source == null || !HasSelection)
      {
         return string.Empty;
      }

      var start = SelectionMin;
      var end = SelectionMax;
      var result = new StringBuilder();

      // The bound is checked after each appended line, so the builder can pass maximumLength by at
      // most one line before null is returned.
      for (var index = start.LineIndex; index <= end.LineIndex; index += RENDER_CHUNK)
      {
         var lines = _source.GetLines(index, Math.Min(RENDER_CHUNK, end.LineIndex - index + 1));
         for (var lineIndex = 0; lineIndex < lines.Length; lineIndex++)
         {
            var absoluteLineIndex = index + lineIndex;
            var line = lines[lineIndex];
            // Caret offsets are clamped to the length of the line read now, since a caret offset
            // can be larger than the line.
            var lineStart = absoluteLineIndex == start.LineIndex ? Math.Min(start.EndOffset, line.Length) : 0;
            var lineEnd = absoluteLineIndex == end.LineIndex ? Math.Min(end.EndOffset, line.Length) : line.Length;

            // A line break goes before every line except the first, so the text never ends with
            // one.
            if (absoluteLineIndex != start.LineIndex)
            {
               result.Append("\r\n");
            }

            result.Append(line, lineStart, Math.Max(0, lineEnd - lineStart));

            if (result.Length > maximumLength)
            {
               return null;
            }
         }

         // A chunk without lines means the source holds fewer lines than the selection covers, so
         // reading stops.
         if (lines.Length == 0)
         {
            break;
         }
      }

      return result.ToString();
   }

   /// <summary>
   /// Searches the source case insensitively relative to the current selection, and selects and reveals the match.
   /// </summary>
   /// <param name="text">The text to search for.</param>
   /// <param name="step">The direction and start strategy.</param>
   public bool Find(string text, SearchStep step)
   {
      // An empty source or an empty search text finds nothing and leaves the selection unchanged.
      var count = _source?.Count ?? 0;
      if (count == 0 || string.IsNullOrEmpty(text))
      {
         return false;
      }

      // First searches from the very beginning; all other steps start at the start of the
      // selection.
      var from = step == SearchStep.First
         ? new DbmsOutputCaret(0, 0)
         : SelectionMin;

      // The wait cursor is only shown when the source has more than one chunk, and the finally
      // block restores the previous cursor.
      var cursor = Cursor.Current;
      if (count > RENDER_CHUNK)
      {
         Cursor.Current = Cursors.WaitCursor;
      }

      try
      {
         // Next starts one character after the selection start, so the match that is selected now
         // is not found again. Example: a selection at (5,10) makes the search start at (5,11).
         // Steps other than Next and Previous search forward from the selection start itself.
         var match = step == SearchStep.Previous
            ? FindPrevious(text, from, count)
            : FindNext(text, step == SearchStep.Next ? new DbmsOutputCaret(from.LineIndex, from.EndOffset + 1) : from, count);

         if (match == null)
         {
            return false;
         }

         // The match is selected over the length of the search text on its line and then scrolled
         // into view.
         SetSelection(match.Value, new DbmsOutputCaret(match.Value.LineIndex, match.Value.EndOffset + text.Length));
         EnsureVisible(match.Value, text.Length);
         return true;
      }
      finally
      {
         Cursor.Current = cursor;
      }
   }

   /// <summary>
   /// Gets the text currently visible; used as accessibility value.
   /// </summary>
   public string GetVisibleText()
   {
      // Gives one entry per line even when the line is wrapped: further segments of the same line
      // are skipped, and lines no longer cached are left out.
      var result = new StringBuilder();
      var previousIndex = -1;

      foreach (var segment in _visibleSegments)
      {
         if (segment.LineIndex == previousIndex || !_cachedLines.TryGetValue(segment.LineIndex, out var cached))
         {
            continue;
         }

         if (result.Length > 0)
         {
            result.Append("\r\n");
         }

         // The original text is used, so control characters and characters past the display
         // truncation are included.
         result.Append(cached.OriginalText);
         previousIndex = segment.LineIndex;
      }

      return result.ToString();
   }

   /// <inheritdoc />
   protected override CreateParams CreateParams
   {
      get
      {
         var result = base.CreateParams;
         // A vertical bar always exists; a horizontal bar only exists when lines are not wrapped.
         result.Style |= WS_VSCROLL;
         if (!_wordWrap)
         {
            result.Style |= WS_HSCROLL;
         }

         return result;
      }
   }

   /// <inheritdoc />
   protected override AccessibleObject CreateAccessibilityInstance()
      => new DbmsOutputViewAccessibleObject(this);

   /// <inheritdoc />
   protected override void OnHandleCreated(EventArgs e)
   {
      base.OnHandleCreated(e);
      // Polling starts with the handle, and the scroll bars get their first range because
      // SetScrollInfo needed the handle.
      _pollTimer.Start();
      UpdateScrollBars();
   }

   /// <inheritdoc />
   protected override void OnHandleDestroyed(EventArgs e)
   {
      // Both timers stop with the handle; if the handle is created again, OnHandleCreated restarts
      // polling.
      _pollTimer.Stop();
      _autoScrollTimer.Stop();
      base.OnHandleDestroyed(e);
   }

   /// <inheritdoc />
   protected override void Dispose(bool disposing)
   {
      if (disposing)
      {
         _pollTimer.Dispose();
         _autoScrollTimer.Dispose();
      }

      base.Dispose(disposing);
   }

   /// <inheritdoc />
   protected override void OnFontChanged(EventArgs e)
   {
      base.OnFontChanged(e);

      // Line height, character widths, wrapping and measured widths all depend on the font, so
      // every cache built from them is discarded.
      MeasureFontCharacteristics();
      _cachedLines.Clear();
      _maximumLineWidth = 0;
      UpdateScrollBars();
      Invalidate();
   }

   /// <inheritdoc />
   protected override void OnClientSizeChanged(EventArgs e)
   {
      base.OnClientSizeChanged(e);
      // Only the scroll bars are updated here; wrapping follows lazily, because EnsureSegments
      // compares the cached width with TextWidth.
      UpdateScrollBars();
   }

   /// <inheritdoc />
   protected override void OnPaint(PaintEventArgs e)
   {
      var graphics = e.Graphics;
      // Returning early on an empty source still leaves a cleared background and no visible
      // segments, so CaretAt falls back to the default caret.
      graphics.Clear(AppTheme.WindowBackground);

      _visibleSegments.Clear();
      _visibleLineCount = 0;
      _lastVisibleIndex = -1;

      var lineCount = _source?.Count ?? 0;
      if (lineCount == 0)
      {
         return;
      }

      // While following, the anchor is recomputed on every paint so that the last segment of the
      // source ends at the bottom edge.
      if (_following)
      {
         (_first, _firstSegment) = ComputeFollowingAnchor();
      }

      // Clamping covers a source that shrank since the anchor was set.
      _first = Math.Max(0, Math.Min(_first, lineCount - 1));
      var clientHeight = ClientSize.Height;

      // Prefetches as many lines as fit unwrapped plus two in one GetLines call, for example 300 /
      // 15 + 2 = 22 lines; EnsureCached fetches any line still missing one by one.
      EnsureCacheCovers(_first, clientHeight / _lineHeight + 2);

      // A wider client area can reduce the segment count of the anchor line, so the segment anchor
      // is clamped again.
      _firstSegment = Math.Max(0, Math.Min(_firstSegment, SegmentsOf(_first) - 1));

      var selecting = HasSelection;
      var selectionMin = SelectionMin;
      var selectionMax = SelectionMax;
      // Starting above the top by the segments already scrolled past puts the anchor segment at y
      // = 0. Example: _firstSegment 2 and _lineHeight 15 give y = -30, and segments 0 and 1 are
      // skipped below.
      var y = -_firstSegment * _lineHeight;

      for (var index = _first; index < lineCount && y < clientHeight; index++)
      {
         var cached = EnsureCached(index);

         var segmentCount = SegmentsOf(index);
         for (var segmentIndex = 0; segmentIndex < segmentCount; segmentIndex++)
         {
            var segmentY = y + segmentIndex * _lineHeight;

            // Segments that end at or above the top edge are not drawn and not recorded.
            if (segmentY + _lineHeight <= 0)
            {
               continue;
            }

            // A segment that starts at the bottom edge or below ends this line; the outer loop
            // then stops because y reaches clientHeight.
            if (segmentY >= clientHeight)
            {
               break;
            }

            var segmentStart = SegmentStart(cached, segmentIndex);
            var segmentEnd = SegmentEnd(cached, segmentIndex);

            DrawSegment(graphics, cached, index, segmentStart, segmentEnd, segmentY, selecting, selectionMin, selectionMax);
            _visibleSegments.Add(new VisibleSegment(index, segmentStart, segmentEnd, segmentY));
         }

         // y moves by all segments of the line, drawn or not, so the next line starts at the right
         // height.
         y += segmentCount * _lineHeight;
         _visibleLineCount++;
         _lastVisibleIndex = index;
      }
   }

   /// <inheritdoc />
   protected override bool IsInputKey(Keys keyData)
   {
      var key = keyData & Keys.KeyCode;
      // Returning true makes these navigation keys reach OnKeyDown instead of being used by the
      // form to move focus.
      if (key is Keys.PageUp or Keys.PageDown or Keys.Down or Keys.Up or Keys.Home or Keys.End or Keys.Left or Keys.Right)
      {
         return true;
      }

      return base.IsInputKey(keyData);
   }

   /// <inheritdoc />
   protected override void OnKeyDown(KeyEventArgs e)
   {
      base.OnKeyDown(e);

      try
      {
         // A page is one row less than fits, so one row of the previous page stays visible; it is
         // at least 1.
         var pageLines = Math.Max(1, (ClientSize.Height / _lineHeight) - 1);

         switch (e.KeyCode)
         {
            // The arrow keys scroll the view; there is no caret that moves.
            case Keys.Up:
               ScrollVisual(-1);
               e.Handled = true;
               break;

            case Keys.Down:
               ScrollVisual(1);
               e.Handled = true;
               break;

            case Keys.PageUp:
               ScrollVisual(-pageLines);
               e.Handled = true;
               break;

            case Keys.PageDown:
               ScrollVisual(pageLines);
               e.Handled = true;
               break;

            case Keys.Home:
               if (e.Control)
               {
                  ScrollToLine(0);
               }
               else
               {
                  // Without Ctrl, Home and End scroll sideways, which ScrollHorizontal ignores
                  // while wrapping; End passes the largest width and relies on the clamp there.
                  ScrollHorizontal(-_horizontalOffset);
               }

               e.Handled = true;
               break;

            case Keys.End:
               if (e.Control)
               {
                  ScrollToBottom();
               }
               else
               {
                  ScrollHorizontal(MaximumScrollWidth);
               }

               e.Handled = true;
               break;

            case Keys.Left:
               // Left and Right scroll by four average character widths.
               ScrollHorizontal(-(int)(_characterWidth * 4));
               e.Handled = true;
               break;

            case Keys.Right:
               ScrollHorizontal((int)(_characterWidth * 4));
               e.Handled = true;
               break;

            case Keys.A:
               if (e.Control)
               {
                  SelectAll();
                  e.Handled = true;
               }

               break;

            // Copying raises CopyRequested; the control does not write the clipboard itself.
            case Keys.C:
            case Keys.Insert:
               if (e.Control)
               {
                  CopyRequested?.Invoke(this, EventArgs.Empty);
                  e.Handled = true;
               }

               break;
         }
      }
      catch (Exception exception)
      {
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   /// <inheritdoc />
   protected override void OnMouseWheel(MouseEventArgs e)
   {
      base.OnMouseWheel(e);

      try
      {
         // Shift scrolls horizontally only when lines are not wrapped; with wrapping, Shift with
         // the wheel scrolls vertically. Example: a delta of 120 and a character width of 8 give
         // -240 pixels, so wheel up scrolls to the left.
         if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && !_wordWrap)
         {
            ScrollHorizontal(-e.Delta * (int)Math.Max(1, _characterWidth) / 4);
         }
         else
         {
            // Integer division keeps the sign, so the remainder carries over in either direction.
            // Example: three events of 40 scroll one notch on the third; one event of 240 scrolls
            // two notches.
            _wheelRemainder += e.Delta;
            var notches = _wheelRemainder / WHEEL_DELTA;
            _wheelRemainder -= notches * WHEEL_DELTA;

            if (notches != 0)
            {
               var systemLines = SystemInformation.MouseWheelScrollLines;
               // A negative system setting is taken as one page per notch; otherwise at least one
               // line per notch.
               var linesPerNotch = systemLines < 0 ? Math.Max(1, (ClientSize.Height / _lineHeight) - 1) : Math.Max(1, systemLines);

               // A positive delta means wheel up, so it is negated to scroll towards the start.
               ScrollVisual(-notches * linesPerNotch);
            }
         }

         // Marking the event handled keeps parent containers from scrolling as well.
         if (e is HandledMouseEventArgs handled)
         {
            handled.Handled = true;
         }
      }
      catch (Exception exception)
      {
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   /// <inheritdoc />
   protected override void OnMouseDown(MouseEventArgs e)
   {
      base.OnMouseDown(e);

      try
      {
         // Taking focus on any button makes keyboard scrolling and Ctrl+C work after a click.
         Focus();

         if (e.Button != MouseButtons.Left)
         {
            return;
         }

         var position = CaretAt(e.Location);

         // A double click selects the word and does not start a drag.
         if (e.Clicks == 2)
         {
            SelectWord(position);
            Invalidate();
            return;
         }

         // Shift keeps the existing fixed end and moves only the other end to the click, which
         // extends the selection.
         if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
         {
            SetSelection(_selectionStart, position);
         }
         else
         {
            SetSelection(position, position);
         }

         _selecting = true;
         _selectionDragLocation = e.Location;
         // Capturing the mouse keeps mouse moves arriving when the pointer leaves the control,
         // which the auto-scroll needs.
         Capture = true;
         Invalidate();
      }
      catch (Exception exception)
      {
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   /// <inheritdoc />
   protected override void OnMouseMove(MouseEventArgs e)
   {
      base.OnMouseMove(e);

      try
      {
         if (!_selecting)
         {
            return;
         }

         _selectionDragLocation = e.Location;

         // Only leaving the top or bottom edge starts auto-scrolling; leaving sideways does not.
         if (e.Y < 0 || e.Y >= ClientSize.Height)
         {
            _autoScrollTimer.Start();
         }
         else
         {
            _autoScrollTimer.Stop();
         }

         // CaretAt maps positions outside the drawn rows to the first or last visible segment, so
         // the selection end stays on a real line.
         SetSelection(_selectionStart, CaretAt(e.Location));
         Invalidate();
      }
      catch (Exception exception)
      {
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   /// <inheritdoc />
   protected override void OnMouseUp(MouseEventArgs e)
   {
      base.OnMouseUp(e);

      // Any button release ends the drag and releases the capture.
      _selecting = false;
      _autoScrollTimer.Stop();
      Capture = false;
   }

   /// <inheritdoc />
   protected override void WndProc(ref Message m)
   {
      switch (m.Msg)
      {
         case WM_VSCROLL:
            // The scroll code is the low word of WParam; the cast through long keeps this working
            // for 64-bit pointers. The message does not reach base, and the thumb is positioned by
            // UpdateScrollBars.
            HandleScroll((int)(long)m.WParam & 0xFFFF, vertical: true);
            m.Result = IntPtr.Zero;
            break;

         case WM_HSCROLL:
            HandleScroll((int)(long)m.WParam & 0xFFFF, vertical: false);
            m.Result = IntPtr.Zero;
            break;

         case WM_MOUSEHWHEEL:
            if (!_wordWrap)
            {
               // The signed wheel delta is the high word of WParam; a positive tilt scrolls right.
               // The message counts as handled even while wrapping, when it does nothing.
               var delta = unchecked((short)(((long)m.WParam >> 16) & 0xFFFF));
               ScrollHorizontal(delta * (int)Math.Max(1, _characterWidth) / 4);
            }

            m.Result = IntPtr.Zero;
            break;

         default:
            base.WndProc(ref m);
            break;
      }
   }

   private void HandleScroll(int code, bool vertical)
   {
      try
      {
         if (vertical)
         {
            // Vertical scroll bar steps move by wrapped segments, just as keyboard scrolling does.
            var pageLines = Math.Max(1, (ClientSize.Height / _lineHeight) - 1);

            switch (code)
            {
               case SB_LINEUP:
                  ScrollVisual(-1);
                  break;

               case SB_LINEDOWN:
                  ScrollVisual(1);
                  break;

               case SB_PAGEUP:
                  ScrollVisual(-pageLines);
                  break;

               case SB_PAGEDOWN:
                  ScrollVisual(pageLines);
                  break;

               case SB_THUMBPOSITION:
               case SB_THUMBTRACK:
               {
                  // The track position is read with GetScrollInfo because WParam only holds 16
                  // bits of it; it is a line index, as the vertical range is counted in lines.
                  var info = new Scrollinfo { cbSize = Marshal.SizeOf(typeof(Scrollinfo)), fMask = SIF_TRACKPOS };
                  if (GetScrollInfo(Handle, SBS_VERT, ref info))
                  {
                     ScrollToLine(info.nTrackPos);
                  }

                  break;
               }

               case SB_TOP:
                  ScrollToLine(0);
                  break;

               case SB_BOTTOM:
                  ScrollToBottom();
                  break;
            }
         }
         else
         {
            // A horizontal step is four average character widths and at least one pixel; a page is
            // the client width minus one step, so one step stays visible, and at least one step.
            var step = (int)Math.Max(1, _characterWidth * 4);
            var page = Math.Max(step, ClientSize.Width - step);

            switch (code)
            {
               case SB_LINEUP:
                  ScrollHorizontal(-step);
                  break;

               case SB_LINEDOWN:
                  ScrollHorizontal(step);
                  break;

               case SB_PAGEUP:
                  ScrollHorizontal(-page);
                  break;

               case SB_PAGEDOWN:
                  ScrollHorizontal(page);
                  break;

               case SB_THUMBPOSITION:
               case SB_THUMBTRACK:
               {
                  var info = new Scrollinfo { cbSize = Marshal.SizeOf(typeof(Scrollinfo)), fMask = SIF_TRACKPOS };
                  if (GetScrollInfo(Handle, SBS_HORZ, ref info))
                  {
                     // ScrollHorizontal takes a relative distance, so the absolute thumb position
                     // is turned into a difference from the current offset.
                     ScrollHorizontal(info.nTrackPos - _horizontalOffset);
                  }

                  break;
               }

               case SB_TOP:
                  ScrollHorizontal(-_horizontalOffset);
                  break;

               case SB_BOTTOM:
                  ScrollHorizontal(MaximumScrollWidth);
                  break;
            }
         }
      }
      catch (Exception exception)
      {
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   private void OnPollTick(object? sender, EventArgs e)
   {
      try
      {
         if (_source == null)
         {
            return;
         }

         _source.CatchUp(CatchUpMilliseconds);

         // Generation and Version are read once, so the checks below use one consistent pair.
         var generation = _source.Generation;
         var version = _source.Version;

         // A different generation is treated as new content: caches, anchor and selection are
         // cleared and the view follows the end again.
         if (generation != _sourceGeneration)
         {
            _sourceGeneration = generation;
            ClearContent(followSource: true);
         }

         // An unchanged version means nothing to do, which keeps idle ticks cheap.
         if (version == _sourceVersion)
         {
            return;
         }

         var count = _source.Count;
         // Cache entries from two lines before the smaller of the old and new count onwards are
         // dropped, because the last lines may have changed. Example: 100 lines before and 130 now
         // drop index 98 and later; a shrink to 50 drops index 48 and later.
         InvalidateCachesFrom(Math.Max(0, Math.Min(_lastCount, count) - 2));

         // Computed from the old count before it is replaced: the last painted line was within the
         // final two lines of the previous content.
         var wasAtEnd = _lastVisibleIndex >= _lastCount - 2;

         _sourceVersion = version;
         _lastCount = count;

         UpdateScrollBars();

         // A view that neither follows nor shows the end keeps its picture; only the scroll bar
         // range changes.
         if (_following || wasAtEnd)
         {
            Invalidate();
         }
      }
      catch (Exception exception)
      {
         // The timer is stopped first so that a failing source does not report the same error on
         // every tick.
         _pollTimer.Stop();
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   private void OnAutoScrollTick(object? sender, EventArgs e)
   {
      try
      {
         // A tick after the drag ended stops the timer.
         if (!_selecting)
         {
            _autoScrollTimer.Stop();
            return;
         }

         if (_selectionDragLocation.Y < 0)
         {
            // Scrolls one segment, plus one for each full line height the pointer is beyond the
            // edge. Example: Y = -40 and a line height of 15 give -1 - 2 = -3; below, 20 pixels
            // past the bottom give 1 + 1 = 2.
            ScrollVisual(-1 - -_selectionDragLocation.Y / _lineHeight);
         }
         else if (_selectionDragLocation.Y >= ClientSize.Height)
         {
            ScrollVisual(1 + (_selectionDragLocation.Y - ClientSize.Height) / _lineHeight);
         }

         // Painting synchronously first refreshes the visible segments, so CaretAt maps the
         // pointer against the newly scrolled rows.
         Update();
         SetSelection(_selectionStart, CaretAt(_selectionDragLocation));
         Invalidate();
      }
      catch (Exception exception)
      {
         _autoScrollTimer.Stop();
         ApplicationErrorHelper.HandleUnexpectedException(_globalState, _executionOptions, null, exception);
      }
   }

   private DbmsOutputCaret SelectionMin
      => _selectionStart.CompareTo(_selectionEnd) <= 0 ? _selectionStart : _selectionEnd;

   private DbmsOutputCaret SelectionMax
      => _selectionStart.CompareTo(_selectionEnd) <= 0 ? _selectionEnd : _selectionStart;

   private void SetSelection(DbmsOutputCaret start, DbmsOutputCaret end)
   {
      // SelectionChanged is only raised when at least one end really moved.
      var changed = start.CompareTo(_selectionStart) != 0 || end.CompareTo(_selectionEnd) != 0;

      _selectionStart = start;
      _selectionEnd = end;

      if (changed)
      {
         SelectionChanged?.Invoke(this, EventArgs.Empty);
      }
   }

   private void ClearContent(bool followSource)
   {
      // Resets the anchor, caches, horizontal offset and selection; the selection reset can raise
      // SelectionChanged.
      _cachedLines.Clear();
      _visibleSegments.Clear();

      _first = 0;
      _firstSegment = 0;
      _horizontalOffset = 0;
      _maximumLineWidth = 0;
      _lastVisibleIndex = -1;
      _following = followSource;
      _selecting = false;

      SetSelection(default, default);
   }

   private void MeasureFontCharacteristics()
   {
      _characterWidths.Clear();

      // The line height is the larger of the font height and the measured height of "Ag", with a
      // floor of 1.
      _lineHeight = Math.Max(1, Math.Max(Font.Height, TextRenderer.MeasureText("Ag", Font, System.Drawing.Size.Empty, TEXT_FLAGS).Height));
      // The average width of the 62 letters and digits drives scroll steps, the content width
      // estimate and the line break highlight; wrapping uses CharacterWidth per character instead.
      _characterWidth = Math.Max(1, TextRenderer.MeasureText("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", Font, System.Drawing.Size.Empty, TEXT_FLAGS).Width / 62f);
   }

   /// <summary>
   /// Requests the cached rendering of the specified lines and keeps the cache around the region of interest.
   /// </summary>
   private void EnsureCacheCovers(int first, int count)
   {
      if (_source == null)
      {
         return;
      }

      // Finds the first and the last missing index in the range and fetches that whole span with
      // one GetLines call; lines already cached inside the span are read again but not replaced.
      // Example: first 10, count 5, with 11 and 13 cached, fetches 10 to 14 and stores 10, 12 and
      // 14.
      var end = Math.Min(first + count, _source.Count);
      var from = -1;
      var to = -1;

      for (var index = Math.Max(0, first); index < end; index++)
      {
         if (!_cachedLines.ContainsKey(index))
         {
            if (from < 0)
            {
               from = index;
            }

            to = index;
         }
      }

      if (from < 0)
      {
         return;
      }

      // Before adding, entries far from the requested range are dropped if the cache would grow
      // past its limit.
      if (_cachedLines.Count + (to - from + 1) > MAXIMUM_CACHED_LINES)
      {
         DropFarLines(first);
      }

      // GetLines can return fewer lines than requested; indices not returned stay uncached.
      var lines = _source.GetLines(from, to - from + 1);
      for (var offset = 0; offset < lines.Length; offset++)
      {
         if (!_cachedLines.ContainsKey(from + offset))
         {
            _cachedLines[from + offset] = CreateCachedLine(lines[offset]);
         }
      }
   }

   private CachedLine EnsureCached(int index)
   {
      // A missing line is fetched alone; if the source still returns nothing for it, a blank line
      // is used without being stored, so it is read again next time.
      if (!_cachedLines.TryGetValue(index, out var cached))
      {
         EnsureCacheCovers(index, 1);
         if (!_cachedLines.TryGetValue(index, out cached))
         {
            cached = CreateCachedLine(string.Empty);
         }
      }

      return cached;
   }

   private static CachedLine CreateCachedLine(string text)
   {
      // An embedded carriage return or line feed would be split into multiple wrapped lines, breaking the
      // index based navigation. Truncation before sanitizing avoids scanning megabyte lines completely.
      var prefix = Math.Min(text.Length, MaximumWrappingLineLength);
      // Lines over the length limit always take the copying path, which truncates them; Text keeps
      // only the first MaximumWrappingLineLength characters.
      var sanitizationNeeded = prefix < text.Length;

      for (var index = 0; index < prefix && !sanitizationNeeded; index++)
      {
         sanitizationNeeded = text[index] < ' ';
      }

      if (!sanitizationNeeded)
      {
         // Without control characters and within the limit, both texts are the same string and
         // nothing is copied.
         return new CachedLine(text, text);
      }

      var display = new char[prefix];
      for (var index = 0; index < prefix; index++)
      {
         var character = text[index];
         // Each control character, tab included, becomes exactly one space, so offsets in Text
         // match offsets in OriginalText within the shown prefix.
         display[index] = character < ' ' ? ' ' : character;
      }

      return new CachedLine(text, new string(display));
   }

   private void InvalidateCachesFrom(int index)
   {
      // Keys are collected first because a Dictionary cannot be changed while its keys are
      // enumerated; the list is only created when needed.
      var keysToRemove = (List<int>?)null;

      foreach (var key in _cachedLines.Keys)
      {
         if (key >= index)
         {
            (keysToRemove ??= new List<int>()).Add(key);
         }
      }

      if (keysToRemove != null)
      {
         foreach (var key in keysToRemove)
         {
            _cachedLines.Remove(key);
         }
      }
   }

   private void DropFarLines(int near)
   {
      var keysToRemove = new List<int>();
      foreach (var key in _cachedLines.Keys)
      {
         // Keeps only entries within a quarter of the limit, 512 lines, of the given index.
         // Example: near 1000 keeps 488 to 1512.
         if (Math.Abs(key - near) > MAXIMUM_CACHED_LINES / 4)
         {
            keysToRemove.Add(key);
         }
      }

      foreach (var key in keysToRemove)
      {
         _cachedLines.Remove(key);
      }
   }

   /// <summary>
   /// The wrap width is the client width minus both margins, but at least four average characters
   /// so that a very narrow view still wraps. Example: a client width of 20 and a character width
   /// of 7 give max(28, 14) = 28.
   /// </summary>
   private int TextWidth => Math.Max(Math.Max(1, (int)_characterWidth) * 4, ClientSize.Width - 2 * TextMargin);

   /// <summary>
   /// Without wrapping every line is exactly one segment and nothing is cached for it.
   /// </summary>
   private int SegmentsOf(int index)
   {
      if (!_wordWrap)
      {
         return 1;
      }

      var cached = EnsureCached(index);
      return EnsureSegments(cached).Length;
   }

   private int[] EnsureSegments(CachedLine cached)
   {
      var width = TextWidth;
      // Wrapping is recomputed lazily whenever the width changed since it was computed, which is
      // how resizing rewraps lines.
      if (cached.Segments == null || cached.WrappedWidth != width)
      {
         cached.Segments = ComputeSegments(cached.Text, width);
         cached.WrappedWidth = width;
      }

      return cached.Segments;
   }

   private int SegmentStart(CachedLine cached, int segment)
   {
      if (!_wordWrap)
      {
         return 0;
      }

      var segments = EnsureSegments(cached);
      // Segments holds start offsets; a segment ends where the next one starts, or at the end of
      // Text for the last one.
      return segments[segment];
   }

   private int SegmentEnd(CachedLine cached, int segment)
   {
      if (!_wordWrap)
      {
         return cached.Text.Length;
      }

      var segments = EnsureSegments(cached);
      return segment + 1 >= segments.Length ? cached.Text.Length : segments[segment + 1];
   }

   private int SegmentIndex(CachedLine cached, int offset)
   {
      if (!_wordWrap)
      {
         return 0;
      }

      var segments = EnsureSegments(cached);
      var result = 0;

      // Linear search for the last segment starting at or before the offset. Example: starts [0,
      // 40, 80] and offset 40 give 1.
      while (result + 1 < segments.Length && segments[result + 1] <= offset)
      {
         result++;
      }

      return result;
   }

   /// <summary>
   /// Determines the start offsets of the wrapped segments of a line; words are only broken when a word is
   /// wider than a segment, single space characters are excluded at the start of a segment continuation.
   /// </summary>
   private int[] ComputeSegments(string text, int width)
   {
      if (text.Length == 0)
      {
         // An empty line still has one segment starting at 0.
         return new int[1];
      }

      var starts = new List<int> { 0 };
      var start = 0;

      while (true)
      {
         // Each computed segment holds at least one character, so the loop always advances and
         // ends.
         var end = ComputeSegmentEnd(text, start, width);
         if (end >= text.Length)
         {
            break;
         }

         starts.Add(end);
         start = end;
      }

      return starts.ToArray();
   }

   /// <summary>
   /// Determines the exclusive end offset of the segment starting at the specified offset.
   /// </summary>
   private int ComputeSegmentEnd(string text, int start, int width)
   {
      var accumulated = 0f;
      var end = start;
      var lastSpace = -1;

      while (end < text.Length)
      {
         // A first estimate adds the cached widths of single characters; the first character is
         // always taken, even when it alone is too wide.
         var next = CharacterWidth(text[end]);
         if (accumulated + next > width && end > start)
         {
            break;
         }

         accumulated += next;

         if (text[end] == ' ')
         {
            // The offset after the last space is remembered, so a break there keeps the space at
            // the end of this segment.
            lastSpace = end + 1;
         }

         end++;
      }

      // Breaks after the last space when the line continues. Example: width 100, every character
      // 10 wide, "hello world again": the estimate stops at 10 characters and the break moves to
      // 6, so the segment is "hello " and the next starts at "world".
      if (end < text.Length && lastSpace > start)
      {
         end = lastSpace;
      }

      end = AvoidSplittingCombiningCharacters(text, start, end);

      // The estimate is checked with one real measurement of the whole segment, because the sum of
      // single character widths can differ from the width of the drawn text.
      if (end - start > 1 && MeasureText(text, start, end - start) > width)
      {
         // The estimated segment is too wide; search the longest prefix that fits.
         var minimum = start + 1;
         var maximum = end - 1;
         while (minimum < maximum)
         {
            // Rounding the middle up keeps the search moving when minimum and maximum are one
            // apart.
            var middle = (minimum + maximum + 1) / 2;
            if (MeasureText(text, start, middle - start) <= width)
            {
               minimum = middle;
            }
            else
            {
               maximum = middle - 1;
            }
         }

         // Looks back over the characters from start to minimum - 1; a space at the very start of
         // the segment does not count as a break.
         var spaceInSegment = text.LastIndexOf(' ', minimum - 1, minimum - start);
         end = AvoidSplittingCombiningCharacters(text, start, spaceInSegment > start ? spaceInSegment + 1 : minimum);
      }

      return end;
   }

   /// <summary>
   /// Moves the specified end offset back so that a combining character stays with its preceding base character,
   /// while keeping at least two characters in the segment.
   /// </summary>
   private static int AvoidSplittingCombiningCharacters(string text, int start, int end)
   {
      // Stops one character after start, so a segment never becomes empty. Example: an end on a
      // low surrogate moves back to its high surrogate, so the pair stays together in the next
      // segment.
      while (end < text.Length && end > start + 1 && IsCombiningCharacter(text[end]))
      {
         end--;
      }

      return end;
   }

   private static bool IsCombiningCharacter(char character)
   {
      // A low surrogate counts as combining, so a surrogate pair is never split when wrapping or
      // placing the caret.
      if (char.IsLowSurrogate(character))
      {
         return true;
      }

      var category = CharUnicodeInfo.GetUnicodeCategory(character);
      return category is UnicodeCategory.NonSpacingMark or UnicodeCategory.SpacingCombiningMark or UnicodeCategory.EnclosingMark;
   }

   private float CharacterWidth(char character)
   {
      if (!_characterWidths.TryGetValue(character, out var width))
      {
         // Combining characters do not advance the pen on all platforms and should not count as a character.
         var category = CharUnicodeInfo.GetUnicodeCategory(character);

         // A high surrogate is estimated as one line height wide and a low surrogate as zero, so a
         // pair is counted once; non-spacing and enclosing marks count as zero.
         if (char.IsSurrogate(character) || category is UnicodeCategory.NonSpacingMark or UnicodeCategory.EnclosingMark)
         {
            width = char.IsHighSurrogate(character) ? _lineHeight : 0;
         }
         else
         {
            // Measuring 16 copies and dividing keeps a fractional width that measuring one
            // character alone would round. The result is cached per character until the font
            // changes.
            width = TextRenderer.MeasureText(new string(character, 16), Font, System.Drawing.Size.Empty, TEXT_FLAGS).Width / 16f;
         }

         _characterWidths[character] = width;
      }

      return width;
   }

   private int MeasureText(string text, int start, int length)
   {
      // A length of 0 or less measures as 0 without calling TextRenderer.
      return length <= 0
         ? 0
         : TextRenderer.MeasureText(text.Substring(start, length), Font, System.Drawing.Size.Empty, TEXT_FLAGS).Width;
   }

   private void DrawSegment(Graphics graphics, CachedLine cached, int lineIndex, int start, int end, int y, bool selecting, DbmsOutputCaret selectionMin, DbmsOutputCaret selectionMax)
   {
      var text = cached.Text;
      // Without wrapping, text starts left of the margin by the horizontal offset; with wrapping,
      // the offset is ignored.
      var left = TextMargin - (_wordWrap ? 0 : _horizontalOffset);

      // The width of a line is measured on its first unwrapped draw; a new widest line widens the
      // horizontal scroll range at once.
      if (!_wordWrap && cached.DisplayWidth < 0)
      {
         cached.DisplayWidth = MeasureText(text, 0, text.Length);
         if (cached.DisplayWidth > _maximumLineWidth)
         {
            _maximumLineWidth = cached.DisplayWidth;
            UpdateHorizontalScrollRange();
         }
      }

      var selectionStart = -1;
      var selectionEnd = -1;

      if (selecting && lineIndex >= selectionMin.LineIndex && lineIndex <= selectionMax.LineIndex)
      {
         selectionStart = lineIndex == selectionMin.LineIndex ? Math.Max(start, Math.Min(selectionMin.EndOffset, end)) : start;
         selectionEnd = lineIndex == selectionMax.LineIndex ? Math.Min(end, Math.Max(selectionMax.EndOffset, start)) : end;
      }

      // Segments outside the selected lines are drawn in one run without highlight.
      if (selectionStart < 0 || selectionStart > selectionEnd)
      {
         DrawText(graphics, text, start, end - start, left, y, AppTheme.WindowText);
         return;
      }

      // Positions are measured from the start of the segment, so the highlighted run lines up with
      // the text drawn before it.
      var selectionStartX = left + MeasureText(text, start, selectionStart - start);
      var selectionEndX = selectionStartX + MeasureText(text, selectionStart, selectionEnd - selectionStart);

      // The end of a line also selects the line break, indicated by a small extra highlight.
      var lineBreakWidth = end == text.Length && lineIndex < selectionMax.LineIndex && selectionEnd == end
         ? Math.Max(2, (int)(_characterWidth / 2))
         : 0;

      using (var highlight = new SolidBrush(AppTheme.Highlight))
      {
         graphics.FillRectangle(highlight, selectionStartX, y, selectionEndX - selectionStartX + lineBreakWidth, _lineHeight);
      }

      // The segment is drawn in three runs, before, inside and after the selection, each starting
      // where the previous one ends.
      DrawText(graphics, text, start, selectionStart - start, left, y, AppTheme.WindowText);
      DrawText(graphics, text, selectionStart, selectionEnd - selectionStart, selectionStartX, y, AppTheme.HighlightText);
      DrawText(graphics, text, selectionEnd, end - selectionEnd, selectionEndX, y, AppTheme.WindowText);
   }

   private void DrawText(Graphics graphics, string text, int start, int length, int x, int y, Color color)
   {
      // Empty runs and runs starting right of the client area are skipped; runs starting left of
      // it are still drawn and clipped.
      if (length <= 0 || x >= ClientSize.Width)
      {
         return;
      }

      TextRenderer.DrawText(graphics, text.Substring(start, length), Font, new Point(x, y), color, TEXT_FLAGS);
   }

   private (int LineIndex, int SegmentIndex) ComputeFollowingAnchor()
   {
      var count = _source?.Count ?? 0;
      if (count == 0)
      {
         return (0, 0);
      }

      // Counts only full rows; prefetching that many lines from the end is enough, because each
      // line has at least one segment.
      var segmentsAvailable = Math.Max(1, ClientSize.Height / _lineHeight);
      EnsureCacheCovers(Math.Max(0, count - segmentsAvailable), segmentsAvailable);

      var remaining = segmentsAvailable;
      // Walks back from the last line until the rows are filled, so the last segment of the source
      // ends at the bottom. Example: 10 rows and last lines with 3, 4 and 5 segments give segment
      // 5 - 3 = 2 of the third line from the end. A source that does not fill the rows gives (0,
      // 0).
      for (var index = count - 1; index >= 0; index--)
      {
         var segments = SegmentsOf(index);
         if (segments >= remaining)
         {
            return (index, segments - remaining);
         }

         remaining -= segments;
      }

      return (0, 0);
   }

   private void ScrollVisual(int linesToScroll)
   {
      var count = _source?.Count ?? 0;
      if (count == 0 || linesToScroll == 0)
      {
         return;
      }

      // While following, the anchor is first taken from the end, so scrolling up starts from what
      // is shown.
      if (_following)
      {
         (_first, _firstSegment) = ComputeFollowingAnchor();
      }

      if (linesToScroll < 0)
      {
         // Prefetches the lines above in one call; it is sized for unwrapped lines, and SegmentsOf
         // loads any other line it needs.
         EnsureCacheCovers(Math.Max(0, _first + linesToScroll), -linesToScroll + 1);

         for (var step = 0; step < -linesToScroll; step++)
         {
            if (_firstSegment > 0)
            {
               _firstSegment--;
            }
            else if (_first > 0)
            {
               _first--;
               // Moving up into the previous line lands on its last segment.
               _firstSegment = SegmentsOf(_first) - 1;
            }
            else
            {
               break;
            }
         }
      }
      else
      {
         EnsureCacheCovers(_first, linesToScroll + 1);

         // Scrolling down can pass the bottom anchor; ValidateFollowing then switches to following
         // and the next paint moves the anchor back to the end.
         for (var step = 0; step < linesToScroll; step++)
         {
            var segments = SegmentsOf(_first);
            if (_firstSegment + 1 < segments)
            {
               _firstSegment++;
            }
            else if (_first + 1 < count)
            {
               _first++;
               _firstSegment = 0;
            }
            else
            {
               break;
            }
         }
      }

      ValidateFollowing();
   }

   private void ScrollToLine(int lineIndex)
   {
      var count = _source?.Count ?? 0;
      // With an empty source the clamp gives 0.
      _first = Math.Max(0, Math.Min(lineIndex, count - 1));
      _firstSegment = 0;
      // Following is cleared first; ValidateFollowing turns it back on if the target line is at or
      // below the bottom anchor.
      _following = false;

      ValidateFollowing();
   }

   private void ScrollToBottom()
   {
      // Only the flag is set; the next paint computes the anchor from the end.
      _following = true;
      UpdateScrollBars();
      Invalidate();
   }

   /// <summary>
   /// Re-establishes the following state when the anchor is the last line,
   /// for example after scrolling the view back to the end of the source.
   /// </summary>
   private void ValidateFollowing()
   {
      var (last, lastSegment) = ComputeFollowingAnchor();
      // Compares line index first and segment index second; an anchor at or past the bottom anchor
      // means following.
      _following = CompareCarets(_first, _firstSegment, last, lastSegment) >= 0;

      UpdateScrollBars();
      Invalidate();
   }

   private void ScrollHorizontal(int delta)
   {
      // Does nothing while wrapping, since wrapped lines never extend sideways.
      if (_wordWrap || delta == 0)
      {
         return;
      }

      // Do not scroll so far to the right that an almost empty line is shown.
      var maximum = Math.Max(0, ContentWidth - ClientSize.Width);
      // The sum is computed in long so that passing MaximumScrollWidth, as End does, cannot
      // overflow; the result is kept between 0 and the content width minus the client width.
      var offset = (int)Math.Max(0, Math.Min((long)_horizontalOffset + delta, maximum));
      if (offset != _horizontalOffset)
      {
         _horizontalOffset = offset;
         UpdateHorizontalScrollRange();
         Invalidate();
      }
   }

   private int ContentWidth
   {
      get
      {
         // Estimates the width from the source's MaximumLineLength, at most
         // MaximumWrappingLineLength, times the average character width, and takes the measured
         // widest line if that is wider. Example: 200 characters at width 7 give 1400 + 6 = 1406
         // pixels.
         var horizontalRange = (long)(Math.Min(_source?.MaximumLineLength ?? 0, MaximumWrappingLineLength) * _characterWidth);
         return (int)Math.Min(MaximumScrollWidth, Math.Max(horizontalRange, _maximumLineWidth) + 2 * TextMargin);
      }
   }

   private void UpdateScrollBars()
   {
      if (!IsHandleCreated)
      {
         return;
      }

      var total = _source?.Count ?? 0;
      // The page is the number of lines drawn last minus one, or the rows that fit before anything
      // was drawn, and at least 1.
      var pageSize = Math.Max(1, _visibleLineCount > 0 ? _visibleLineCount - 1 : ClientSize.Height / _lineHeight);

      // The vertical range is counted in source lines, not wrapped segments, so the thumb shows
      // the anchor line. Example: 1000 lines, page 20 and following put it at 980.
      var info = new Scrollinfo
      {
         cbSize = Marshal.SizeOf(typeof(Scrollinfo)),
         fMask = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_DISABLENOSCROLL,
         nMin = 0,
         nMax = Math.Max(0, total - 1),
         nPage = pageSize,
         nPos = _following ? Math.Max(0, total - pageSize) : _first,
      };

      SetScrollInfo(Handle, SBS_VERT, ref info, true);

      UpdateHorizontalScrollRange();
   }

   private void UpdateHorizontalScrollRange()
   {
      if (!IsHandleCreated || _wordWrap)
      {
         return;
      }

      // The horizontal range is in pixels, with the client width as the page.
      var info = new Scrollinfo
      {
         cbSize = Marshal.SizeOf(typeof(Scrollinfo)),
         fMask = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_DISABLENOSCROLL,
         nMin = 0,
         nMax = ContentWidth,
         nPage = Math.Max(1, ClientSize.Width),
         nPos = _horizontalOffset,
      };

      SetScrollInfo(Handle, SBS_HORZ, ref info, true);
   }

   private DbmsOutputCaret CaretAt(Point location)
   {
      // Before a paint, or with an empty source, the caret goes to the end of the last line, or to
      // the default caret when there are no lines.
      if (_visibleSegments.Count == 0)
      {
         var count = _source?.Count ?? 0;
         return count == 0 ? default : new DbmsOutputCaret(count - 1, EnsureCached(count - 1).Text.Length);
      }

      var segment = _visibleSegments[0];
      // A point above the first drawn row maps to that row; otherwise the first row whose bottom
      // is below the point, or the last row when the point is below all rows.
      if (location.Y >= segment.Y)
      {
         segment = _visibleSegments[_visibleSegments.Count - 1];
         foreach (var visible in _visibleSegments)
         {
            if (location.Y < visible.Y + _lineHeight)
            {
               segment = visible;
               break;
            }
         }
      }

      var cached = EnsureCached(segment.LineIndex);
      // The x position is turned into a distance from the start of the text, adding the horizontal
      // offset when not wrapping.
      var x = location.X - TextMargin + (_wordWrap ? 0 : _horizontalOffset);

      return new DbmsOutputCaret(segment.LineIndex, OffsetAt(cached.Text, segment.Start, segment.End, x));
   }

   private int OffsetAt(string text, int start, int end, int x)
   {
      // Points left of the text map to the segment start, and points beyond its measured width map
      // to its end.
      if (x <= 0 || end <= start)
      {
         return start;
      }

      if (x >= MeasureText(text, start, end - start))
      {
         return end;
      }

      var lower = start;
      var upper = end;

      while (lower < upper)
      {
         // Binary search for the longest prefix whose measured width is at most x.
         var middle = (lower + upper + 1) / 2;
         if (MeasureText(text, start, middle - start) <= x)
         {
            lower = middle;
         }
         else
         {
            upper = middle - 1;
         }
      }

      // Snap to the nearest character boundary and never place the caret inside a combining sequence.
      if (lower < end)
      {
         var width = MeasureText(text, start, lower - start);
         // Moves to the nearer boundary. Example: "abc" at 10 pixels per character and x = 17: the
         // prefix "a" fits, 17 - 10 = 7 is more than 20 - 17 = 3, so the caret goes after "b".
         if (x - width > MeasureText(text, start, lower + 1 - start) - x)
         {
            lower++;
         }
      }

      // A caret on a combining character moves forward past it, so it stays with its base
      // character.
      while (lower < end && IsCombiningCharacter(text[lower]))
      {
         lower++;
      }

      return lower;
   }

   private void SelectWord(DbmsOutputCaret caret)
   {
      var cached = EnsureCached(caret.LineIndex);
      // Returns offsets in original text coordinates, which match display offsets within the shown
      // prefix because sanitizing keeps every offset.
      var text = cached.OriginalText;

      var start = Math.Min(caret.EndOffset, text.Length);
      var end = start;

      // Letters, digits and underscores count as word characters; a caret between two other
      // characters gives an empty selection.
      while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_'))
      {
         start--;
      }

      while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_'))
      {
         end++;
      }

      SetSelection(new DbmsOutputCaret(caret.LineIndex, start), new DbmsOutputCaret(caret.LineIndex, end));
   }

   private void EnsureVisible(DbmsOutputCaret position, int length)
   {
      var cached = EnsureCached(position.LineIndex);
      var segmentIndex = SegmentIndex(cached, position.EndOffset);

      var visible = false;
      // Checks the last paint for a fully visible row showing the segment that holds the match
      // start.
      for (var offset = 0; offset < _visibleSegments.Count; offset++)
      {
         var segment = _visibleSegments[offset];
         if (segment.LineIndex == position.LineIndex
             && segment.Start == SegmentStart(cached, segmentIndex)
             && segment.Y >= 0
             && segment.Y + _lineHeight <= ClientSize.Height)
         {
            visible = true;
            break;
         }
      }

      if (!visible)
      {
         // Otherwise the match segment becomes the top anchor and the view then moves up a third
         // of a page for context. Example: 300 / 15 / 3 = 6 rows.
         _first = position.LineIndex;
         _firstSegment = segmentIndex;
         _following = false;

         ScrollVisual(-Math.Max(0, ClientSize.Height / _lineHeight / 3));
      }

      // Without wrapping, a match partly outside the visible width is scrolled so that its start
      // sits a quarter page from the left edge.
      if (!_wordWrap)
      {
         var start = MeasureText(cached.Text, 0, Math.Min(position.EndOffset, cached.Text.Length));
         var end = MeasureText(cached.Text, 0, Math.Min(position.EndOffset + length, cached.Text.Length));
         var pageWidth = ClientSize.Width - 2 * TextMargin;

         if (start < _horizontalOffset || end > _horizontalOffset + pageWidth)
         {
            ScrollHorizontal(Math.Max(0, start - pageWidth / 4) - _horizontalOffset);
         }
      }

      ValidateFollowing();
   }

   private DbmsOutputCaret? FindNext(string text, DbmsOutputCaret from, int count)
   {
      var index = Math.Max(0, Math.Min(from.LineIndex, count - 1));
      // The budget is one line more than the source, so the anchor line is searched again in full
      // after wrapping around, which finds matches before the anchor offset on that line.
      var segments = count + 1;

      // The line at the search anchor is only considered from the anchor onwards, and only on the first pass.
      var atFrom = true;

      while (segments > 0)
      {
         var lines = _source!.GetLines(index, Math.Min(RENDER_CHUNK, Math.Min(count - index, segments)));
         if (lines.Length == 0)
         {
            break;
         }

         for (var offset = 0; offset < lines.Length; offset++)
         {
            // The anchor offset is clamped to the line length, because Next passes one past the
            // selection start.
            var startIndex = atFrom && offset == 0 ? Math.Min(from.EndOffset, lines[offset].Length) : 0;

            // Matching is ordinal and ignores case.
            var hit = lines[offset].IndexOf(text, startIndex, StringComparison.OrdinalIgnoreCase);
            if (hit >= 0)
            {
               return new DbmsOutputCaret(index + offset, hit);
            }
         }

         atFrom = false;
         segments -= lines.Length;
         index = (index + lines.Length) % count;
      }

      return null;
   }

   private DbmsOutputCaret? FindPrevious(string text, DbmsOutputCaret from, int count)
   {
      var index = Math.Max(0, Math.Min(from.LineIndex, count - 1));
      // As in FindNext, one extra line of budget searches the anchor line once more in full after
      // wrapping around.
      var segments = count + 1;

      // The line at the search anchor is only considered up to the anchor, and only on the first pass.
      var atFrom = true;

      while (segments > 0)
      {
         // Reads a chunk ending at the current index and walks it backwards, so lines are searched
         // from the anchor towards the start of the source.
         var chunkStart = Math.Min(RENDER_CHUNK, Math.Min(index + 1, segments));
         var chunkFirst = index - chunkStart + 1;

         var lines = _source!.GetLines(chunkFirst, chunkStart);
         if (lines.Length == 0)
         {
            break;
         }

         for (var offset = lines.Length - 1; offset >= 0; offset--)
         {
            var line = lines[offset];
            int hit;

            if (atFrom && offset == lines.Length - 1)
            {
               // On the anchor line only matches starting before the anchor offset count. Example:
               // "abcabc" searched for "abc" from offset 3 gives limit 2, searches the first five
               // characters and finds 0, so the match at 3 is skipped.
               var limit = Math.Min(from.EndOffset - 1, line.Length - text.Length);
               hit = limit < 0 ? -1 : line.LastIndexOf(text, limit + text.Length - 1, limit + text.Length, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
               hit = line.LastIndexOf(text, StringComparison.OrdinalIgnoreCase);
            }

            if (hit >= 0)
            {
               return new DbmsOutputCaret(chunkFirst + offset, hit);
            }
         }

         atFrom = false;
         segments -= lines.Length;
         // After the first line of the source the search continues at the last line.
         index = chunkFirst > 0 ? chunkFirst - 1 : count - 1;
      }

      return null;
   }

   private static int CompareCarets(int firstLineIndex, int firstSegmentIndex, int secondLineIndex, int secondSegmentIndex)
   {
      if (firstLineIndex != secondLineIndex)
      {
         return firstLineIndex.CompareTo(secondLineIndex);
      }

      return firstSegmentIndex.CompareTo(secondSegmentIndex);
   }

   /// <summary>
   /// The new position returned by the system call is not used.
   /// </summary>
   [DllImport("user32.dll")]
   static extern int SetScrollInfo(IntPtr hWnd, int nBar, ref Scrollinfo scrollInfo, bool redraw);

   [DllImport("user32.dll")]
   static extern bool GetScrollInfo(IntPtr hWnd, int nBar, ref Scrollinfo scrollInfo);

   [DllImport("user32.dll")]
   static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool show);

   /// <summary>
   /// Sequential layout matches the Win32 SCROLLINFO structure field for field; cbSize must be set
   /// before each call.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   private struct Scrollinfo
   {
      public int cbSize;
      public int fMask;
      public int nMin;
      public int nMax;
      public int nPage;
      public int nPos;
      public int nTrackPos;
   }

   private sealed class CachedLine
   {
      public CachedLine(string originalText, string text)
      {
         // Text is the display copy of OriginalText, truncated and with control characters
         // replaced by spaces, with matching offsets over the shown prefix.
         OriginalText = originalText;
         Text = text;
      }

      public string OriginalText { get; }
      public string Text { get; }
      /// <summary>
      /// Segments holds the start offsets of the wrapped segments for WrappedWidth; -1 marks values
      /// not yet computed, and DisplayWidth is the pixel width of Text once it has been measured
      /// unwrapped.
      /// </summary>
      public int[]? Segments { get; set; }
      public int WrappedWidth { get; set; } = -1;
      public int DisplayWidth { get; set; } = -1;
   }

   private readonly struct VisibleSegment
   {
      public VisibleSegment(int lineIndex, int start, int end, int y)
      {
         LineIndex = lineIndex;
         Start = start;
         End = end;
         Y = y;
      }

      public int LineIndex { get; }

      /// <summary>
      /// The first character included in the segment.
      /// </summary>
      public int Start { get; }
      
      /// <summary>
      /// The first character not included in the segment.
      /// </summary>
      public int End { get; }

      /// <summary>
      /// Y is the top of the row in client pixels; it can be negative for a partly hidden first
      /// row, but always more than minus one line height.
      /// </summary>
      public int Y { get; }
   }

   private sealed class DbmsOutputViewAccessibleObject
      : ControlAccessibleObject
   {
      private readonly DbmsOutputView _owner;

      public DbmsOutputViewAccessibleObject(DbmsOutputView owner)
         : base(owner)
      {
         _owner = owner;
      }

      /// <summary>
      /// Exposed as a read-only document whose value is the text currently on screen.
      /// </summary>
      public override AccessibleRole Role
         => AccessibleRole.Document;

      public override AccessibleStates State
         => base.State | AccessibleStates.ReadOnly;

      public override string Value
      {
         get => _owner.GetVisibleText();
         // The setter ignores values because the content cannot be edited.
         set
         {
         }
      }

      public override string Description
      {
         get
         {
            var texts = DataContext.Current.Translations;
            var lineCount = _owner._source?.Count ?? 0;

            // The line count is formatted with group separators of the current culture into the
            // translated description text.
            return StringifyFormat.FormatSafe(texts.fenladex_querytool_dbms_line_count_par1, lineCount.ToString("N0"));
         }
      }
   }
}

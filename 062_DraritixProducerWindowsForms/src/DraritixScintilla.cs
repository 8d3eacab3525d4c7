using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using ScintillaNET;
using Color = System.Drawing.Color;

namespace Draritix.Producer.Windows.Forms
{
  public class DraritixScintilla : Scintilla
  {
    private const int normalMarkerNumber = 0;

    private const int SCI_SETELEMENTCOLOUR = 2753;

    private static readonly char[] WORD_SEPARATORS = new char[] { ' ', '\t', '\r', '\n' };

    public int NormalMarkerNumber { get { return normalMarkerNumber; } }

    /// <summary>
    /// Active keyword sets.
    /// </summary>
    private readonly Dictionary<int, string[]> activeKeywords = new Dictionary<int, string[]>(8);

    public DraritixScintilla()
      : base()
    {
      InitializeComponent();
      
      CharAdded += _textEditor_CharAdded;

      UseTabs = false;
      IndentWidth = 2;
      Indicators[0].Style = IndicatorStyle.RoundBox;
      Indicators[0].ForeColor = System.Drawing.Color.DarkBlue;
      Indicators[0].Under = true;
      Indicators[0].Alpha = 50;

      Margins[0].Width = 30;
      Margins[1].Width = 20;
      // A mask of 1 shows only marker 0 in margin 1, which is normalMarkerNumber.
      Margins[1].Mask = 1;
    }

    /// <summary>
    /// Configures folding margin to enable code folding.
    /// </summary>
    public void ConfigureFolding()
    {
      // Create a margin to display folding markers
      Margins[2].Width = 15;
      Margins[2].Type = MarginType.Symbol;
      Margins[2].Mask = Marker.MaskFolders;
      Margins[2].Sensitive = true;

      // Invert the folder markup to match Visual Studio
      for (var i = Marker.FolderEnd; i <= Marker.FolderOpen; i++)
      {
        Markers[i].SetForeColor(AppTheme.EditorMarginBackground);
        Markers[i].SetBackColor(AppTheme.EditorMarginText);
      }

      Markers[normalMarkerNumber].SetBackColor(AppTheme.EditorMarkerBackground);
      Markers[normalMarkerNumber].Symbol = MarkerSymbol.Arrow;

      // Activates the code folding.
      SetProperty("fold", "1");
      SetProperty("fold.compact", "1");

      // Configure folding markers
      Markers[(int)Marker.FolderEnd].Symbol = MarkerSymbol.BoxPlusConnected;
      Markers[(int)Marker.FolderOpen].Symbol = MarkerSymbol.BoxMinus;
      Markers[(int)Marker.Folder].Symbol = MarkerSymbol.BoxPlus;
      Markers[(int)Marker.FolderSub].Symbol = MarkerSymbol.VLine;
      Markers[(int)Marker.FolderTail].Symbol = MarkerSymbol.LCorner;
      Markers[(int)Marker.FolderMidTail].Symbol = MarkerSymbol.TCorner;
      Markers[(int)Marker.FolderOpenMid].Symbol = MarkerSymbol.BoxMinusConnected;

      // Show, Click and Change let Scintilla show fold points, toggle folds on margin clicks and
      // unfold on edits without extra event handling here.
      AutomaticFold = (AutomaticFold.Show | AutomaticFold.Click | AutomaticFold.Change);
    }

    /// <summary>
    /// Is called when a character is inserted.
    /// </summary>
    /// <param name="sender">The Scintilla control.</param>
    /// <param name="e">The event parameters.</param>
    private void _textEditor_CharAdded(object sender, CharAddedEventArgs e)
    {
    }

    /// <summary>
    /// Is called when the context menu must be shown.
    /// </summary>
    public event EventHandler ContextMenuRequested;

    /// <summary>
    /// Is called on mouse down.
    /// </summary>
    /// <param name="e">The event parameters.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // A right click with a ContextMenuRequested subscriber is consumed there and never reaches
      // Scintilla; with no subscriber it falls through to the base handling.
      if (e.Button == MouseButtons.Right)
      {
        if (ContextMenuRequested != null)
        {
          ContextMenuRequested(this, EventArgs.Empty);
          return;
        }

        base.OnMouseDown(e);

        return;
      }

      base.OnMouseDown(e);
    }

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      // If omitted, picks up the standard context menu which is not suitable to our need.
      // If provided and not enabled, nothing is shown for s right mouse button click.
      ContextMenuStrip = new ContextMenuStrip();
    }

    /// <summary>
    /// Exports the code to HTML.
    /// </summary>
    /// <returns>The HTML as string.</returns>
    public string ExportToHtml()
    {
      StringBuilder sb = new StringBuilder();

      using (StringWriter sw = new StringWriter(sb))
      {
        // The title "Untitled" is fixed and only the styles actually used are written.
        ExportToHtml(sw, "Untitled", false);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Exports the code to HTML.
    /// </summary>
    public void ExportToHtml(TextWriter writer, string title, bool allStyles)
    {
      int endPos = TextLength;
      // The array gets one slot beyond the style count, so index Styles.Count() is valid too.
      int lastStyleNumber = Styles.Count();
      bool[] hasStyle = new bool[lastStyleNumber + 1];

      // Determine which styles are actually used in the document
      if (allStyles)
      {
        for (int i = 0; i < hasStyle.Length; i++)
        {
          hasStyle[i] = true;
        }
      }
      else
      {
        for (int i = 0; i < endPos; i++)
        {
          // GetStyleAt indexes straight into hasStyle, which holds one slot more than
          // Styles.Count(); a style number above that count would throw.
          hasStyle[GetStyleAt(i)] = true;
        }
      }

      int currentTabWidth = IndentWidth;
      
      writer.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
      writer.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
      writer.WriteLine("<head id=\"Head\">");
      writer.WriteLine("<meta id=\"MetaAuthor\" name=\"AUTHOR\" content=\"Draritix Producer\" />");
      writer.WriteLine("<title>{0}</title>", title);
      writer.WriteLine(@"<meta content=""text/html; charset=UTF-8"" http-equiv=""Content-Type"" />");
      writer.WriteLine("<style type=\"text/css\">");
      writer.WriteLine();

      // Write the body style
      writer.WriteLine("body {");
      writer.WriteLine("background-color: {0};", ColorTranslator.ToHtml(Styles[0].BackColor));
      writer.WriteLine("}");
      writer.WriteLine();

      // Write the styles used
      for (int i = 0; i < hasStyle.Length; i++)
      {
        if (hasStyle[i])
        {
          var style = Styles[i];

          writer.WriteLine("span.s{0} {{", i);
          writer.WriteLine(@"font-family: """ + style.Font + @""";");
          writer.WriteLine("font-size: {0}pt;", style.Size);

          if (style.Italic)
          {
            writer.WriteLine("font-style: italic;");
          }

          if (style.Bold)
          {
            writer.WriteLine("font-weight: bold;");
          }

          if (!style.ForeColor.IsEmpty && style.ForeColor != Color.Transparent)
          {
            writer.WriteLine("color: {0};", ColorTranslator.ToHtml(style.ForeColor));
          }

          if (!style.BackColor.IsEmpty && style.BackColor != Color.Transparent)
          {
            writer.WriteLine("background-color: {0};", ColorTranslator.ToHtml(style.BackColor));
          }

          writer.WriteLine("}");
          writer.WriteLine();
        }
      }

      writer.WriteLine("</style>");
      writer.WriteLine("</head>");
      writer.WriteLine("<body id=\"Body\">");
      
      // Write the code
      writer.WriteLine("<div style=\"float: left; white-space: pre; line-height: {0}px;\">", Font.SizeInPoints);
      char lastCh = (char)0;
      int lastStyle = -1;

      for (int i = 0; i < endPos; i++)
      {
        var lastChTemp = lastCh;
        char ch = GetCharAt(i);
        lastCh = ch;
        int style = GetStyleAt(i);

        if (style != lastStyle)
        {
          if (lastStyle != -1)
          {
            writer.Write("</span>");
          }

          writer.Write("<span class=\"s{0}\">", style);
          lastStyle = style;
        }

        switch (ch)
        {
          // Null characters are skipped, but the span switch above has already run for them, so a
          // style change can still open an empty span.
          case (char)0:
            continue;

          case ' ':

            // A run of spaces writes each space after the first as written here, while the first
            // one stays a plain space; white-space: pre on the wrapping div keeps them all
            // visible.
            if (lastChTemp == ' ')
            {
              writer.Write(" ");
            }
            else
            {
              writer.Write(ch);
            }

            break;

          case '\t':

            for (int j = 0; j < currentTabWidth; j++)
            {
              writer.Write(" ");
            }

            break;

          case '\n':
          case '\r':

            // A CRLF pair is consumed as one line break, so Windows line endings produce a single
            // <br /> and not two.
            if (ch == '\r' && (i < endPos - 1) && GetCharAt(i + 1) == '\n')
            {
              i++;
            }

            if (lastStyle != -1)
            {
              writer.Write("</span>");
            }

            writer.WriteLine("<br />");
            // Resetting to -1 forces a fresh span to open after the break, so no span ever crosses
            // a <br />.
            lastStyle = -1;
            break;

          case '<':
            writer.Write("&lt;");
            break;

          case '>':
            writer.Write("&gt;");
            break;

          case '&':
            writer.Write("&amp;");
            break;

          default:
            writer.Write(ch);
            break;
        }
      }

      if (lastStyle != -1)
      {
        writer.Write("</span>");
      }

      writer.WriteLine("</div>");
      writer.WriteLine();
      writer.WriteLine("</body>");
      writer.WriteLine("</html>");
      // The writer passed in is closed here, so callers cannot write to it after the export.
      writer.Close();
    }

    /// <summary>
    /// Sets the specified element of the text editor to the requested color.
    /// </summary>
    /// <param name="element">The index of the element in Scintilla.</param>
    /// <param name="colour">The colour to use.</param>
    public void SetElementColour(int element, Color colour)
    {
      // Scintilla expects the colour as 0xAABBGGRR, so red sits in the low byte and blue in bits
      // 16-23. An alpha of 0 is sent as 255, so a colour with zero alpha still draws opaque; for
      // example, opaque red (255,0,0) becomes 0xFF0000FF.
      int colourNum = (colour.A != 0 ? colour.A : 255) << 24 | colour.B << 16 | colour.G << 8 |
        colour.R;

      DirectMessage(SCI_SETELEMENTCOLOUR, new IntPtr(element), new IntPtr(colourNum));
    }

    /// <summary>
    /// Returns all active autocomplete keywords in all sets in an SQL string sequence.
    /// </summary>
    public string SpaceSeparatedActiveKeywordsSorted { get; private set; }

    public bool ShouldSerializeSpaceSeparatedActiveKeywordsSorted()
    {
      return false;
    }

    /// <summary>
    /// Last time an autocomplete suggestion was rendered.
    /// </summary>
    public DateTime? StartLastAutoCompleteShowUtc { get; set; }

    public bool ShouldSerializeStartLastAutoCompleteShowUtc()
    {
      return false;
    }
    
    /// <summary>
    /// Last time an autocomplete suggestion start or when it was processes (if faster).
    /// </summary>
    public DateTime? EndLastAutoCompleteShowUtc { get; set; }

    public bool ShouldSerializeEndLastAutoCompleteShowUtc()
    {
      return false;
    }

    /// <summary>
    /// The duration of an appearance to spot which might be too slow.
    /// </summary>
    public int? DurationLastAutoCompleteShowMs { get; set; }
    
    public bool ShouldSerializeDurationLastAutoCompleteShowMs()
    {
      return false;
    }

    /// <summary>
    /// Assigns active keywords for a set, like 1 for schema's.
    ///
    /// SetActiveKeywords uses the Scintilla SetKeywords behaviour to store relevant bits for highlighting.
    /// We store ourselves as well to be able to provide keywords in other cases.
    /// </summary>
    /// <param name="keywordSet"></param>
    /// <param name="wordsString"></param>
    public void SetActiveKeywords(int keywordSet, string wordsString)
    {
      // Notes:
      // SQL is case insensitive so SELECT and select must both be styled.
      // We only need each keyword once.
      string[] words = wordsString
        .Split(WORD_SEPARATORS, StringSplitOptions.RemoveEmptyEntries)
        .Distinct(StringComparer.OrdinalIgnoreCase)
        .OrderBy(
          s => s,
          StringComparer.Ordinal
        )
        .ToArray();

      // Cache the active keywords for serialization later.
      activeKeywords[keywordSet] = words;
      
      // Keywords must be lower case.
      SetKeywords(keywordSet, string.Join(" ", words.Select(b => b.ToLowerInvariant())));

      // Cache for serialization.
      SpaceSeparatedActiveKeywordsSorted = string.Join(" ", 
        activeKeywords
        .Values
        .SelectMany(b => b)
        .Distinct(StringComparer.OrdinalIgnoreCase)
        .OrderBy(
          s => s,
          StringComparer.Ordinal
        ))
        ;

      // Prevent invalid timing analysis on the new set since it started earlier and will only be completed after this call finishes.
      StartLastAutoCompleteShowUtc = null;
      EndLastAutoCompleteShowUtc = null;
      DurationLastAutoCompleteShowMs = null;
    }

    internal void JumpToStart()
    {
      GotoPosition(0);
    }

    internal void JumpToEnd()
    {
      // Lines.Count is one past the last line index, so this relies on the Lines indexer accepting
      // it.
      Lines[Lines.Count].Goto();
    }
  }
}

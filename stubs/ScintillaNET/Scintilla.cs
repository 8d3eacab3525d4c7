// Stand-in for the ScintillaNET editor control (not served by any registry; the real one drives the native SciLexer,
// which is Windows only): a RichTextBox with the members that 062 and 063 call, written from their callers. Styles,
// markers, margins, indicators and keywords are kept as set; the text is plain (no lexer colours it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ScintillaNET
{
    public enum IndicatorStyle { Plain, Squiggle, TT, Diagonal, Strike, Hidden, Box, RoundBox, StraightBox, FullBox, Dash, Dots, SquiggleLow, DotBox }
    public enum MarginType { Symbol, Number, Text, RightText, BackColor, ForeColor }
    public enum MarkerSymbol { Circle, RoundRect, Arrow, SmallRect, ShortArrow, Empty, ArrowDown, Minus, Plus, VLine, LCorner, TCorner, BoxPlus, BoxPlusConnected, BoxMinus, BoxMinusConnected, LCornerCurve, TCornerCurve, CirclePlus, CirclePlusConnected, CircleMinus, CircleMinusConnected, Background }
    [Flags]
    public enum AutomaticFold { None = 0, Show = 1, Click = 2, Change = 4 }
    public enum Lexer { Container = 0, Null = 1, Sql = 7, Cpp = 3, Xml = 5 }
    public enum IndicatorDrawMode { Overlay, Under, To }
    public enum CharacterSet { Default, Ansi }

    public class Style
    {
        public const int Default = 32;
        public const int LineNumber = 33;
        public const int BraceLight = 34;
        public const int BraceBad = 35;
        public const int ControlChar = 36;
        public const int IndentGuide = 37;
        public const int CallTip = 38;
        public const int LastPredefined = 39;
        public const int Max = 255;

        public string Font { get; set; } = "Courier New";
        public float SizeF { get; set; } = 10;
        public float Size { get => SizeF; set => SizeF = value; }
        public CharacterSet CharacterSet { get; set; }
        public string FontName { get => Font; set => Font = value; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.White;
        public bool Visible { get; set; } = true;
    }

    public class StyleCollection : IEnumerable<Style>
    {
        private readonly Style[] styles = Enumerable.Range(0, Style.Max + 1).Select(_ => new Style()).ToArray();

        public Style this[int index] => styles[index];
        public int Count => styles.Length;
        public Style Default => styles[Style.Default];
        public Style LineNumber => styles[Style.LineNumber];
        public Style BraceLight => styles[Style.BraceLight];
        public Style BraceBad => styles[Style.BraceBad];
        public Style ControlChar => styles[Style.ControlChar];
        public Style IndentGuide => styles[Style.IndentGuide];
        public Style CallTip => styles[Style.CallTip];
        public Style LastPredefined => styles[Style.LastPredefined];
        public Style Max => styles[Style.Max];

        internal void ClearAll()
        {
            for (int i = 0; i < styles.Length; i++)
                if (i != Style.Default)
                    CopyDefault(styles[i]);
        }

        /// <summary>
        /// Copies only the font, size, bold, italic and colours, so Underline, Visible and
        /// CharacterSet keep their own values. Scintilla's StyleClearAll gives every style all of
        /// the default style's attributes.
        /// </summary>
        private void CopyDefault(Style style)
        {
            style.Font = Default.Font;
            style.SizeF = Default.SizeF;
            style.Bold = Default.Bold;
            style.Italic = Default.Italic;
            style.ForeColor = Default.ForeColor;
            style.BackColor = Default.BackColor;
        }

        public IEnumerator<Style> GetEnumerator() => ((IEnumerable<Style>)styles).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => styles.GetEnumerator();
    }

    public class Indicator
    {
        public IndicatorStyle Style { get; set; }
        public Color ForeColor { get; set; }
        public Color Color { get => ForeColor; set => ForeColor = value; }
        public IndicatorDrawMode DrawMode { get; set; }
        public bool Under { get; set; }
        public int Alpha { get; set; }
    }

    public class Margin
    {
        public int Width { get; set; }
        public MarginType Type { get; set; }
        public uint Mask { get; set; }
        public bool Sensitive { get; set; }
    }

    public class Marker
    {
        public const int FolderEnd = 25;
        public const int FolderOpenMid = 26;
        public const int FolderMidTail = 27;
        public const int FolderTail = 28;
        public const int FolderSub = 29;
        public const int Folder = 30;
        public const int FolderOpen = 31;
        public const uint MaskFolders = 0xFE000000;

        public MarkerSymbol Symbol { get; set; }
        public Color ForeColor { get; private set; }
        public Color BackColor { get; private set; }
        public void SetForeColor(Color color) => ForeColor = color;
        public void SetBackColor(Color color) => BackColor = color;
    }

    public class Collection<T> where T : new()
    {
        private readonly Dictionary<int, T> items = new Dictionary<int, T>();
        public T this[int index] => items.TryGetValue(index, out var item) ? item : items[index] = new T();
    }

    public class MarginCollection : Collection<Margin>
    {
        public Margin Margin0 => this[0];
    }

    /// <summary>A line of the text: its index, text, start position and length.</summary>
    public class Line
    {
        private readonly Scintilla owner;

        internal Line(Scintilla owner, int index) { this.owner = owner; Index = index; }

        public int Index { get; }
        public int Number => Index;
        public string Text => Index < owner.TextLines.Length ? owner.TextLines[Index] + (Index < owner.TextLines.Length - 1 ? "\n" : "") : "";
        public int Position => owner.GetFirstCharIndexFromLine(Math.Min(Index, Math.Max(0, owner.TextLines.Length - 1)));
        public int StartPosition => Position;
        public int EndPosition => Position + Text.Length;
        public int Length => Text.Length;

        /// <summary>Puts the caret at the start of the line (past the last line: at the end of the text).</summary>
        public void Goto() => owner.GotoPosition(Index >= owner.TextLines.Length ? owner.TextLength : Position);

        /// <summary>
        /// The marker number is ignored here and only the line's index is recorded. Deleting any
        /// marker therefore clears the line for all markers, whereas Scintilla keeps each marker of
        /// a line apart.
        /// </summary>
        public void MarkerAdd(int marker) => owner.MarkedLines.Add(Index);

        public void MarkerDelete(int marker) => owner.MarkedLines.Remove(Index);
    }

    public class LineCollection : IEnumerable<Line>
    {
        private readonly Scintilla owner;

        internal LineCollection(Scintilla owner) { this.owner = owner; }

        public int Count => Math.Max(1, owner.TextLines.Length);
        public Line this[int index] => new Line(owner, index);
        public Line Current => this[owner.GetLineFromCharIndex(owner.SelectionStart)];

        public Line FromPosition(int position) => this[owner.GetLineFromCharIndex(position)];

        public IEnumerator<Line> GetEnumerator() => Enumerable.Range(0, Count).Select(i => this[i]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Caret
    {
        private readonly Scintilla owner;

        internal Caret(Scintilla owner) { this.owner = owner; }

        public int Position { get => owner.SelectionStart; set => owner.GotoPosition(value); }
        public int LineNumber => owner.GetLineFromCharIndex(owner.SelectionStart);
        public int Anchor { get => owner.SelectionStart; set { } }
        public void Goto(int position) => owner.GotoPosition(position);
    }

    public class CharAddedEventArgs : EventArgs
    {
        public CharAddedEventArgs(int ch) { Char = ch; }
        public int Char { get; }
    }

    // The older editor API's settings (configuration, lexing, folding), kept as set: the text is plain here.
    public class ConfigurationManager
    {
        public bool IsUserEnabled { get; set; }
        public string CustomLocation { get; set; }
        public string Language { get; set; }
    }

    public class Lexing
    {
        public Lexer Lexer { get; set; }
        public string LexerName { get; set; }
        public string LineCommentPrefix { get; set; }
    }

    public class Folding
    {
        public bool IsEnabled { get; set; }
        public bool UseCompactFolding { get; set; }
    }

    /// <summary>A part of the editor's text, from Start up to End, whose indicator marks can be set and cleared.</summary>
    public class Range
    {
        private readonly Scintilla scintilla;

        public Range(Scintilla scintilla, int start, int end)
        {
            this.scintilla = scintilla;
            Start = start;
            End = end;
        }

        public int Start { get; }
        public int End { get; }
        public string Text => scintilla.Text.Substring(Start, End - Start);

        public void SetIndicator(int indicator)
        {
            scintilla.IndicatorCurrent = indicator;
            scintilla.IndicatorFillRange(Start, End - Start);
        }

        public void ClearIndicator(int indicator)
        {
            scintilla.IndicatorCurrent = indicator;
            scintilla.IndicatorClearRange(Start, End - Start);
        }
    }

    /// <summary>Finds the places of a text in the editor's text (ordinal, not overlapping).</summary>
    public class FindReplace
    {
        private readonly Scintilla scintilla;

        public FindReplace(Scintilla scintilla) { this.scintilla = scintilla; }

        public List<Range> FindAll(string text)
        {
            var ranges = new List<Range>();
            string content = scintilla.Text;
            if (string.IsNullOrEmpty(text))
                return ranges;
            for (int index = content.IndexOf(text, StringComparison.Ordinal); index >= 0; index = content.IndexOf(text, index + text.Length, StringComparison.Ordinal))
                ranges.Add(new Range(scintilla, index, index + text.Length));
            return ranges;
        }
    }

    public class Scintilla : RichTextBox
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly Dictionary<int, string> keywords = new Dictionary<int, string>();

        /// <summary>Whether the text can't be edited (the editor's older name for ReadOnly).</summary>
        public bool IsReadOnly { get => ReadOnly; set => ReadOnly = value; }

        public Scintilla()
        {
            Multiline = true;
            WordWrap = false;
            AcceptsTab = true;
            DetectUrls = false;
            Font = new Font(FontFamily.GenericMonospace, 10);
            Lines = new LineCollection(this);
            Caret = new Caret(this);
            // KeyPress comes before the character enters the text, and it also comes for keys such
            // as Backspace. Scintilla raises CharAdded only after a character has been added.
            KeyPress += (s, e) => CharAdded?.Invoke(this, new CharAddedEventArgs(e.KeyChar));
        }

        internal string[] TextLines => base.Lines;
        internal HashSet<int> MarkedLines { get; } = new HashSet<int>();

        public new LineCollection Lines { get; }
        public Caret Caret { get; }
        /// <summary>
        /// The styles are only stored, and nothing applies them to the control. Its font stays the
        /// monospace one set in the constructor, and its colours stay the control's own.
        /// </summary>
        public StyleCollection Styles { get; } = new StyleCollection();
        public Collection<Indicator> Indicators { get; } = new Collection<Indicator>();
        public MarginCollection Margins { get; } = new MarginCollection();
        public Collection<Marker> Markers { get; } = new Collection<Marker>();
        public AutomaticFold AutomaticFold { get; set; }
        public ConfigurationManager ConfigurationManager { get; } = new ConfigurationManager();
        public Lexing Lexing { get; } = new Lexing();
        public Folding Folding { get; } = new Folding();
        public FindReplace FindReplace => new FindReplace(this);

        /// <summary>Adds the text at the end and gives the range that it takes.</summary>
        public new Range AppendText(string text)
        {
            int start = TextLength;
            base.AppendText(text);
            return new Range(this, start, TextLength);
        }
        public Lexer Lexer { get; set; }
        public bool UseTabs { get; set; }
        public int IndentWidth { get; set; } = 4;
        public int TabWidth { get; set; } = 4;
        public int IndicatorCurrent { get; set; }
        public bool IsModified => Modified;
        public int TextLength => Text.Length;

        public int CurrentPosition
        {
            get => SelectionStart;
            set => GotoPosition(value);
        }

        public int CurrentPos
        {
            get => SelectionStart;
            set => GotoPosition(value);
        }

        public int AnchorPosition
        {
            get => SelectionStart + SelectionLength;
            set => SelectionLength = Math.Max(0, value - SelectionStart);
        }

        public int SelectionEnd => SelectionStart + SelectionLength;

        public event EventHandler<CharAddedEventArgs> CharAdded;

        public void SetProperty(string name, string value) => properties[name] = value;

        public string GetProperty(string name) => properties.TryGetValue(name, out var value) ? value : "";

        public void SetKeywords(int set, string words) => keywords[set] = words;

        /// <summary>The style of a character: there is no lexer here, so every character has the default style (0).</summary>
        public int GetStyleAt(int position) => 0;

        public char GetCharAt(int position) => position >= 0 && position < Text.Length ? Text[position] : (char)0;

        public void GotoPosition(int position)
        {
            SelectionStart = Math.Max(0, Math.Min(position, Text.Length));
            SelectionLength = 0;
            ScrollToCaret();
        }

        public Range InsertText(int position, string text)
        {
            if (position < 0)
                position = SelectionStart;
            Text = Text.Insert(Math.Min(position, Text.Length), text ?? "");
            // The caret goes to the end of the inserted text. Scintilla leaves the caret where it
            // is unless it lies after the insertion point, and then it shifts along with the text.
            SelectionStart = position + (text?.Length ?? 0);
            return new Range(this, Math.Min(position, TextLength), SelectionStart);
        }

        public void InsertText(string text) => InsertText(-1, text);

        public void DeleteRange(int position, int length) => Text = Text.Remove(position, Math.Min(length, Text.Length - position));

        public string GetTextRange(int position, int length) => Text.Substring(position, Math.Min(length, Text.Length - position));

        public void ClearAll() => Clear();

        /// <summary>
        /// This does nothing, so Styles.Default keeps whatever was set on it. Scintilla's
        /// StyleResetDefault puts the default style back to its initial settings.
        /// </summary>
        public void StyleResetDefault() { }

        public void StyleClearAll() => Styles.ClearAll();

        public void SetSelection(int caret, int anchor) => Select(Math.Min(caret, anchor), Math.Abs(caret - anchor));

        public void SetEmptySelection(int position) => GotoPosition(position);

        /// <summary>
        /// This and IndicatorClearRange below are empty, so no range is ever marked or cleared.
        /// Range.SetIndicator and ClearIndicator only change IndicatorCurrent, whereas Scintilla
        /// fills the range with the current indicator.
        /// </summary>
        public void IndicatorFillRange(int position, int length) { }

        public void IndicatorClearRange(int position, int length) { }

        public int PointXFromPosition(int position) => GetPositionFromCharIndex(position).X;

        public int PointYFromPosition(int position) => GetPositionFromCharIndex(position).Y;

        public int CharPositionFromPoint(int x, int y) => GetCharIndexFromPosition(new Point(x, y));

        /// <summary>A message for the native editor; there is none here, so it is answered with zero.</summary>
        public IntPtr DirectMessage(int message, IntPtr wParam, IntPtr lParam) => IntPtr.Zero;

        public IntPtr DirectMessage(int message) => IntPtr.Zero;

        public void EmptyUndoBuffer() => ClearUndo();

        public void SetSavePoint() => Modified = false;
    }
}

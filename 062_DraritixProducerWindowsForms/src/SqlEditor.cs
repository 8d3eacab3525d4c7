using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Editor of SQL source code for the Query Tool screens: the text editor with its File and Edit
/// menus (and their tool strip buttons) on the screen's menu strip, the file it reads and writes,
/// and whether the text changed since it was loaded or saved.
/// </summary>
public class SqlEditor : UserControl
{
  private readonly DraritixScintilla editor;
  private GlobalState owner;
  private ExecutionOptions executionOptions;
  private bool confirmChanges;
  private string title;

  /// <summary>
  /// Raised when the text of the editor changes.
  /// </summary>
  public event EventHandler ContentChanged;

  public SqlEditor()
  {
    editor = new DraritixScintilla { Dock = DockStyle.Fill };
    editor.TextChanged += Editor_TextChanged;
    Controls.Add(editor);

    FileMenu   = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_file);
    EditorMenu = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_edit_label);
  }

  /// <summary>
  /// The text editor.
  /// </summary>
  public DraritixScintilla Editor => editor;

  /// <summary>
  /// The editor that the full screen commands work on (the screen sets it to <see cref="Editor"/>).
  /// </summary>
  public DraritixScintilla FullEditor { get; set; }

  public ToolStripMenuItem FileMenu { get; }

  public ToolStripMenuItem EditorMenu { get; }

  /// <summary>
  /// The file the text is read from and saved to; without a directory it is not saved yet.
  /// </summary>
  public string FileName { get; set; }

  /// <summary>
  /// False while the screen loads its content, so that loading does not count as a change.
  /// </summary>
  public bool IsLoaded { get; set; }

  /// <summary>
  /// True when the text changed since it was loaded or saved.
  /// </summary>
  public bool TextModified { get; set; }

  /// <summary>
  /// The text as it was loaded or saved.
  /// </summary>
  public string OriginalText { get; set; }

  public override string Text
  {
    get => editor.Text;
    set => editor.Text = value ?? string.Empty;
  }

  /// <summary>
  /// The source code as the editor holds it.
  /// </summary>
  public string SourceCode => editor.Text;

  /// <summary>
  /// Loads the source of a database object by its name and type, as the describe view's sources (DescribeSources) ask
  /// when a row is first selected. How the source is read is in no file: the loading is declared absent.
  /// </summary>
  public void SetDataSource(string name, string type)
  {
    throw new NotSupportedException("The loading of a database object's source is not part of the source.");
  }

  /// <summary>
  /// Fills the editor with the text and puts its File and Edit menus on the screen's menu strip and
  /// their commands on its tool strip. Without <paramref name="hideSaveButton"/> the File menu saves;
  /// with <paramref name="confirmChanges"/> closing asks to save a changed text.
  /// </summary>
  public void SetDataSource(string text, bool hideSaveButton, bool confirmChanges, ToolStrip toolStrip, MenuStrip menuStrip, StatusStrip statusStrip, string title)
  {
    this.confirmChanges = confirmChanges;
    this.title          = title;

    IsLoaded = false;
    Text     = text;
    OriginalText = Text;
    TextModified = false;

    FileMenu.DropDownItems.Clear();
    FileMenu.DropDownItems.Add(DataContext.Current.Translations.fenladex_open, null, (sender, e) => OpenFile(owner, executionOptions, true));
    if (!hideSaveButton)
    {
      FileMenu.DropDownItems.Add(DataContext.Current.Translations.fenladex_save, null, (sender, e) => Save(owner, executionOptions, FileName));
      FileMenu.DropDownItems.Add(DataContext.Current.Translations.fenladex_save_as, null, (sender, e) => Save(owner, executionOptions, string.Empty));
    }
    FileMenu.DropDownItems.Add(DataContext.Current.Translations.fenladex_print, null, (sender, e) => Print(owner, executionOptions));
    FileMenu.DropDownItems.Add(new ToolStripSeparator());

    // The screens insert their own commands at fixed places of this menu (up to the 13th).
    EditorMenu.DropDownItems.Clear();
    EditorMenu.DropDownItems.AddRange(new ToolStripItem[]
    {
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_undo,        null, (sender, e) => Undo(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_redo,        null, (sender, e) => Redo(owner, executionOptions)),
      new ToolStripSeparator(),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_cut,         null, (sender, e) => Cut(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_copy,        null, (sender, e) => Copy(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_paste,       null, (sender, e) => Paste(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_select_all,  null, (sender, e) => SelectAll(owner, executionOptions)),
      new ToolStripSeparator(),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_find,        null, (sender, e) => Find(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_replace,     null, (sender, e) => Replace(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_goto_line,   null, (sender, e) => Goto(owner, executionOptions)),
      new ToolStripSeparator(),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_upper_case,  null, (sender, e) => UpperCase(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_lower_case,  null, (sender, e) => LowerCase(owner, executionOptions)),
      new ToolStripMenuItem(DataContext.Current.Translations.fenladex_initial_case, null, (sender, e) => InitialCase(owner, executionOptions)),
    });

    if (menuStrip != null)
    {
      menuStrip.Items.Insert(0, EditorMenu);
      menuStrip.Items.Insert(0, FileMenu);
    }

    if (toolStrip != null)
    {
      toolStrip.Items.Add(DataContext.Current.Translations.fenladex_open, null, (sender, e) => OpenFile(owner, executionOptions, true));
      if (!hideSaveButton)
      {
        toolStrip.Items.Add(DataContext.Current.Translations.fenladex_save, null, (sender, e) => Save(owner, executionOptions, FileName));
      }
    }

    IsLoaded = true;
  }

  /// <summary>
  /// As the other form, for the Query Tool's document (the screen keeps it): the owner and execution
  /// options serve the editor's commands.
  /// </summary>
  public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, QueryToolDocumentViewModel document, string content, bool hideSaveButton, bool confirmChanges, ToolStrip toolStrip, MenuStrip menuStrip, StatusStrip statusStrip, string title)
  {
    this.owner            = owner;
    this.executionOptions = executionOptions;

    SetDataSource(content, hideSaveButton, confirmChanges, toolStrip, menuStrip, statusStrip, title);
  }

  /// <summary>
  /// False when the user keeps the screen open to keep a changed text.
  /// </summary>
  public bool Close()
  {
    return !confirmChanges || AskIfUserWantsToSaveChanges(owner, executionOptions, true);
  }

  /// <summary>
  /// When the text changed, asks whether to save it first: true when the caller may go on (saved
  /// or not to be saved), false when the user cancels or the save fails.
  /// </summary>
  public bool AskIfUserWantsToSaveChanges(GlobalState owner, ExecutionOptions executionOptions, bool closing)
  {
    if (!TextModified)
    {
      return true;
    }

    QuestionResult? answer = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, DataContext.Current.Translations.fenladex_save_changes, null, null, MessageType.Question, QuestionResult.Yes, null);

    switch (answer)
    {
      case QuestionResult.Yes:
        return Save(owner, executionOptions, FileName);
      case QuestionResult.No:
        return true;
      default:
        return false;
    }
  }

  /// <summary>
  /// Reads the file into the editor; it becomes the file the text is saved to.
  /// </summary>
  public void LoadSourceFromDmsFile(GlobalState owner, ExecutionOptions executionOptions, string fileName)
  {
    IsLoaded     = false;
    Text         = File.ReadAllText(fileName);
    FileName     = fileName;
    OriginalText = Text;
    TextModified = false;
    IsLoaded     = true;
  }

  /// <summary>
  /// Lets the user choose a file and reads it, after asking to save a changed text when
  /// <paramref name="askToSaveChanges"/> is set.
  /// </summary>
  public void OpenFile(GlobalState owner, ExecutionOptions executionOptions, bool askToSaveChanges)
  {
    if (askToSaveChanges && !AskIfUserWantsToSaveChanges(owner, executionOptions, false))
    {
      return;
    }

    using (OpenFileDialog dialog = new OpenFileDialog { Filter = "SQL (*.sql)|*.sql|*.*|*.*" })
    {
      if (dialog.ShowDialog(this) == DialogResult.OK)
      {
        LoadSourceFromDmsFile(owner, executionOptions, dialog.FileName);
      }
    }
  }

  /// <summary>
  /// Writes the text to the file; without a file name, or one without a directory, the user chooses
  /// it. False when the user cancels.
  /// </summary>
  public bool Save(GlobalState owner, ExecutionOptions executionOptions, string fileName)
  {
    if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(Path.GetDirectoryName(fileName)))
    {
      using (SaveFileDialog dialog = new SaveFileDialog { Filter = "SQL (*.sql)|*.sql|*.*|*.*", FileName = Path.GetFileName(FileName ?? string.Empty) })
      {
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
          return false;
        }

        fileName = dialog.FileName;
      }
    }

    File.WriteAllText(fileName, Text);
    FileName     = fileName;
    OriginalText = Text;
    TextModified = false;

    return true;
  }

  public void Print(GlobalState owner, ExecutionOptions executionOptions)
  {
    using (PrintDialog dialog = new PrintDialog { Document = new System.Drawing.Printing.PrintDocument { DocumentName = title ?? FileName } })
    {
      if (dialog.ShowDialog(this) == DialogResult.OK)
      {
        string[] lines = Text.Replace("\r\n", "\n").Split('\n');
        int next = 0;
        dialog.Document.PrintPage += (sender, e) =>
        {
          float y = e.MarginBounds.Top;
          while (next < lines.Length && y + editor.Font.GetHeight(e.Graphics) <= e.MarginBounds.Bottom)
          {
            e.Graphics.DrawString(lines[next++], editor.Font, System.Drawing.Brushes.Black, e.MarginBounds.Left, y);
            y += editor.Font.GetHeight(e.Graphics);
          }
          e.HasMorePages = next < lines.Length;
        };
        dialog.Document.Print();
      }
    }
  }

  public void Undo(GlobalState owner, ExecutionOptions executionOptions) => editor.Undo();

  public void Redo(GlobalState owner, ExecutionOptions executionOptions) => editor.Redo();

  public void Cut(GlobalState owner, ExecutionOptions executionOptions) => editor.Cut();

  public void Copy(GlobalState owner, ExecutionOptions executionOptions) => editor.Copy();

  public void Paste(GlobalState owner, ExecutionOptions executionOptions) => editor.Paste();

  public void SelectAll(GlobalState owner, ExecutionOptions executionOptions) => editor.SelectAll();

  /// <summary>
  /// Asks for a text and selects its next occurrence after the caret (from the start when there is
  /// none after it), ignoring case.
  /// </summary>
  public void Find(GlobalState owner, ExecutionOptions executionOptions)
  {
    string text = editor.SelectedText;
    if (GenericUIHelper.AskQuestionString(owner, executionOptions, null, ref text, DataContext.Current.Translations.fenladex_find) && !string.IsNullOrEmpty(text))
    {
      int position = editor.Text.IndexOf(text, editor.SelectionStart + editor.SelectionLength, StringComparison.OrdinalIgnoreCase);
      if (position < 0)
      {
        position = editor.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase);
      }
      if (position >= 0)
      {
        editor.Select(position, text.Length);
      }
    }
  }

  /// <summary>
  /// Asks for a text and its replacement, and replaces every occurrence, ignoring case.
  /// </summary>
  public void Replace(GlobalState owner, ExecutionOptions executionOptions)
  {
    string text = editor.SelectedText;
    string replacement = string.Empty;
    if (GenericUIHelper.AskQuestionString(owner, executionOptions, null, ref text, DataContext.Current.Translations.fenladex_find) && !string.IsNullOrEmpty(text)
        && GenericUIHelper.AskQuestionString(owner, executionOptions, null, ref replacement, DataContext.Current.Translations.fenladex_replace))
    {
      Text = Regex.Replace(Text, Regex.Escape(text), replacement.Replace("$", "$$"), RegexOptions.IgnoreCase);
    }
  }

  /// <summary>
  /// Asks for a line number (1 is the first line) and moves the caret there.
  /// </summary>
  public void Goto(GlobalState owner, ExecutionOptions executionOptions)
  {
    string line = (editor.Lines.Current.Index + 1).ToString(CultureInfo.InvariantCulture);
    if (GenericUIHelper.AskQuestionString(owner, executionOptions, null, ref line, DataContext.Current.Translations.fenladex_goto_line)
        && int.TryParse(line, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
    {
      GoToLineInEditor(number - 1);
    }
  }

  public void UpperCase(GlobalState owner, ExecutionOptions executionOptions) => ReplaceSelection(editor.SelectedText.ToUpper(CultureInfo.CurrentCulture));

  public void LowerCase(GlobalState owner, ExecutionOptions executionOptions) => ReplaceSelection(editor.SelectedText.ToLower(CultureInfo.CurrentCulture));

  public void InitialCase(GlobalState owner, ExecutionOptions executionOptions) => ReplaceSelection(CultureInfo.CurrentCulture.TextInfo.ToTitleCase(editor.SelectedText.ToLower(CultureInfo.CurrentCulture)));

  /// <summary>
  /// Removes the spaces and tabs at the end of each line.
  /// </summary>
  public void RemoveTrailingSpaces(GlobalState owner, ExecutionOptions executionOptions)
  {
    Text = Regex.Replace(Text, @"[ \t]+(?=\r?$)", string.Empty, RegexOptions.Multiline);
  }

  public void EditorWrapCharMode(GlobalState owner, ExecutionOptions executionOptions) => editor.WordWrap = true;

  public void EditorWrapWordMode(GlobalState owner, ExecutionOptions executionOptions) => editor.WordWrap = true;

  public void EditorWrapNoneMode(GlobalState owner, ExecutionOptions executionOptions) => editor.WordWrap = false;

  /// <summary>
  /// Lets the user choose a SQL file and inserts its text at the caret.
  /// </summary>
  public void InsertFromSql(GlobalState owner, ExecutionOptions executionOptions)
  {
    using (OpenFileDialog dialog = new OpenFileDialog { Filter = "SQL (*.sql)|*.sql|*.*|*.*" })
    {
      if (dialog.ShowDialog(this) == DialogResult.OK)
      {
        InsertOrReplaceText(File.ReadAllText(dialog.FileName));
      }
    }
  }

  /// <summary>
  /// Colours the text by the lexer of that name (the SQL lexer, else none).
  /// </summary>
  public void SetLexerLanguage(GlobalState owner, ExecutionOptions executionOptions, string lexerName)
  {
    editor.Lexer = string.Equals(lexerName, "sql", StringComparison.OrdinalIgnoreCase) ? ScintillaNET.Lexer.Sql : ScintillaNET.Lexer.Null;
  }

  /// <summary>
  /// Describes the object whose name is selected, or under the caret, in the describe form.
  /// </summary>
  public void Describe(GlobalState owner, ExecutionOptions executionOptions) => DescribeObjectUnderCursor(owner, executionOptions);

  public void DescribeObjectUnderCursor(GlobalState owner, ExecutionOptions executionOptions)
  {
    string name = editor.SelectedText;
    if (string.IsNullOrWhiteSpace(name))
    {
      int position = editor.SelectionStart;
      int start = position;
      while (start > 0 && IsNameCharacter(editor.Text[start - 1]))
      {
        start--;
      }
      int end = position;
      while (end < editor.Text.Length && IsNameCharacter(editor.Text[end]))
      {
        end++;
      }
      name = editor.Text.Substring(start, end - start);
    }

    if (!string.IsNullOrWhiteSpace(name))
    {
      DescribeForm describeForm = new DescribeForm();
      describeForm.SetDataSource(FullEditor ?? editor, name.Trim(), true);
      describeForm.Show(this);
    }
  }

  /// <summary>
  /// Puts the text in place of the selection (at the caret when nothing is selected).
  /// </summary>
  public void InsertOrReplaceText(string text) => ReplaceSelection(text);

  public void GoToLineInEditor(int line)
  {
    editor.Lines[Math.Max(0, Math.Min(line, editor.Lines.Count - 1))].Goto();
    editor.ScrollToCaret();
  }

  private static bool IsNameCharacter(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$' || c == '#';

  private void ReplaceSelection(string text)
  {
    int start = editor.SelectionStart;
    editor.SelectedText = text;
    editor.Select(start, text.Length);
  }

  private void Editor_TextChanged(object sender, EventArgs e)
  {
    if (IsLoaded)
    {
      TextModified = editor.Text != OriginalText;
    }

    ContentChanged?.Invoke(this, EventArgs.Empty);
  }
}

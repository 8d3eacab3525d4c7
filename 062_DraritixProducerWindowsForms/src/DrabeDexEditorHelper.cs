/*
 * Contract for the SQL editor behind a query-tool document: reading and replacing its text,
 * finding the statement at the cursor, moving between lines, and running editing commands such as
 * undo, find, case changes and wrap modes. The command methods all take the owner and execution
 * options pair that the rest of the program passes around. The plain accessors take neither.
 * Initialize binds the helper to a document, and ContentChanged tells listeners that the text was
 * edited.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface DrabeDexEditorHelper
  {
    /// <summary>
    /// Whole editor text, readable and writable. Set it to replace everything at once rather than
    /// inserting at the cursor.
    /// </summary>
    string Content { get; set; }

    /// <summary>
    /// Read-only. For a caret-relative edit, use InsertOrReplaceText instead.
    /// </summary>
    string SelectedContent { get; }

    /// <summary>
    /// Yields one statement picked by cursor position, unlike Content, which holds the whole text,
    /// and SelectedContent, which holds only the selection.
    /// </summary>
    string GetSqlStatementAtCursor();

    void Print(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Undo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Redo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Cut(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Copy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Paste(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Find(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Replace(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void SelectAll(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void UpperCase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void LowerCase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void InitialCase(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void Goto(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void RemoveTrailingSpaces(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void EditorWrapCharMode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void EditorWrapWordMode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void EditorWrapNoneMode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void InsertFromSql(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    /// <summary>
    /// The lexer is chosen by name, so the string must match a name the implementation recognises.
    /// </summary>
    void SetLexerLanguage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string lexerName);

    void Describe(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    /// <summary>
    /// Takes plain text only, with no owner or options, so callers outside the command path can use
    /// it.
    /// </summary>
    void InsertOrReplaceText(string text);

    string GetEditorText();

    string GetEditorSelectedText();

    /// <summary>
    /// Takes a line number. How lines are numbered is left to the implementation.
    /// </summary>
    void EnsureLineVisibleInEditor(int lineThatShouldBeVisible);

    int GetEditorLineCount();

    void GoToLineInEditor(int statementLine);

    void Initialize(QueryToolDocumentViewModel document);

    /// <summary>
    /// A plain EventHandler carries no change details, so subscribers have to read Content again to
    /// see what changed.
    /// </summary>
    event System.EventHandler ContentChanged;
  }
}

/*
 * Formats query execution times for display, cuts the blank-line-delimited SQL block around the
 * editor caret out of the text, and handles the query tool's menu and list events. The named SQL
 * popup fills a list from the saved history, shows it under the caret, and writes the picked
 * entry's SQL back into the editor at the caret. Event handlers hand any exception to the shared
 * unexpected-exception handler, so errors are reported instead of escaping into the Windows Forms
 * message loop.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
  public partial class QueryTool : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Picks the coarsest format that fits the duration; for example, 90 seconds passes the minutes
    /// test and gives "01:30.00", and 2.5 ms gives "00.002". Several lower branches produce the
    /// same "ss.ff" output, so anything under 1 ms shows as "00.00".
    /// </summary>
    public static string FormatExecutionTime(TimeSpan executionTime)
    {
      if (executionTime.TotalHours >= 1)
      {
        return executionTime.ToString(@"hh\:mm\:ss\.ff");
      }

      if (executionTime.TotalMinutes >= 1)
      {
        return executionTime.ToString(@"mm\:ss\.ff");
      }

      if (executionTime.TotalSeconds >= 10)
      {
        return executionTime.ToString(@"ss\.ff");
      }

      if (executionTime.TotalSeconds >= 1)
      {
        return executionTime.ToString(@"ss\.ff");
      }

      if (executionTime.TotalMilliseconds >= 1)
      {
        return executionTime.ToString(@"ss\.fff");
      }

      if (executionTime.TotalMilliseconds >= 0.1)
      {
        return executionTime.ToString(@"ss\.ff");
      }

      return executionTime.ToString(@"ss\.ff");
    }

    /// <summary>
    /// Returns the paragraph of SQL around the caret, with comment lines removed, or null when the
    /// editor is empty.
    /// </summary>
    string ParseSqlStatementText()
    {
      string fullText = this.sqlEditor.Editor.Text;

      if (string.IsNullOrEmpty(fullText))
      {
        return null;
      }

      int cursorLine = this.sqlEditor.Editor.Caret.LineNumber;
      string cursorLineText = this.sqlEditor.Editor.Lines[cursorLine].Text;

      // A blank caret line moves the search one line up, so a caret left just below a statement
      // still selects that statement.
      if (string.IsNullOrWhiteSpace(cursorLineText))
      {
        cursorLine--;
      }

      // Begin defaults to the first line of the document when no blank line is found above the
      // caret.
      int begin = 0;

      // find the previous empty line
      for (int lineCounter = cursorLine - 1; lineCounter >= 0; lineCounter -= 1)
      {
        string currentLine = this.sqlEditor.Editor.Lines[lineCounter].Text;

        if (string.IsNullOrWhiteSpace(currentLine))
        {
          begin = lineCounter + 1;
          break;
        }
      }

      // find the next empty line
      int end = this.sqlEditor.Editor.Lines.Count - 1;
      for (int lineCounter = cursorLine + 1; lineCounter < this.sqlEditor.Editor.Lines.Count; lineCounter += 1)
      {
        string currentLine = this.sqlEditor.Editor.Lines[lineCounter].Text;

        if (string.IsNullOrWhiteSpace(currentLine))
        {
          end = lineCounter - 1;
          break;
        }
      }

      StringBuilder builder = new StringBuilder();
      bool inComment = false;

      for (int lineCounter = begin; lineCounter <= end; lineCounter += 1)
      {
        string currentLine = this.sqlEditor.Editor.Lines[lineCounter].Text;

        // Only CR, LF and tab are trimmed, so a comment marker that comes after leading spaces is
        // not seen and that line is kept.
        string tempLine = currentLine.Trim('\r', '\n', '\t');

        if (tempLine.StartsWith("/*") || inComment)
        {
          if (tempLine.EndsWith("*/"))
          {
            inComment = false;
          }
          else
          {
            inComment = true;
          }
        }
        else if (!tempLine.StartsWith("--") && !inComment)
        {
          builder.AppendLine(tempLine);
        }
      }

      string retval = builder.ToString();
      // Removes the line break that the final AppendLine added, so the statement ends on its last
      // character.
      retval = retval.TrimEnd('\r', '\n', '\t');
      return retval;
    }

    void CopyToolStripContextMenuItemState()
    {
      // Enables the context-menu Copy item only when the grid's key-action mappings allow Copy in
      // the grid's current state.
      this.copyToolStripContextMenuItem1.Enabled = this.CanPerformAction(UltraGridAction.Copy);
    }

    bool CanPerformAction(UltraGridAction action)
    {
      return this.ultraGrid1.KeyActionMappings.IsActionAllowed(action, (long)this.ultraGrid1.CurrentState);
    }

    private void QueryTool_HandleCreated(object sender, EventArgs e)
    {
      try
      {
        // Runs a refresh that was requested before the control had a window handle.
        if (this.needsRefetch)
        {
          this.ApplyRefresh();
        }
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        this.ParentForm.Close();
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void executeToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        this.FetchData();
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void recallNamedToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Becomes true once at least one named history entry is added. The popup is shown only in
        // that case.
        bool isNewItemList = false;
        this.SuspendLayout();

        this.namedSqlList.Items.Clear();

        // Removing the handlers before adding them again keeps repeated opens from stacking
        // duplicate subscriptions.
        this.namedSqlList.DoubleClick -= new EventHandler(this.namedSqlList_DoubleClick);
        this.namedSqlList.KeyDown -= new KeyEventHandler(this.namedSqlList_KeyDown);

        this.namedSqlList.Dock = DockStyle.None;
        this.namedSqlList.BorderStyle = BorderStyle.None;
        this.namedSqlList.HorizontalScrollbar = true;
        this.namedSqlList.Margin = Padding.Empty;

        this.namedSqlList.DoubleClick += new EventHandler(this.namedSqlList_DoubleClick);
        this.namedSqlList.KeyDown += new KeyEventHandler(this.namedSqlList_KeyDown);

        this.ResumeLayout(false);

        // Only history entries with a non-empty Name are offered. Unnamed entries are skipped.
        for (int namedSqlListCounter = 0; namedSqlListCounter < SqlHistoryStore.Current.Count; namedSqlListCounter++)
        {
          if (!string.IsNullOrEmpty(SqlHistoryStore.Current[namedSqlListCounter].Name))
          {
            isNewItemList = true;
            this.namedSqlList.Items.Add(SqlHistoryStore.Current[namedSqlListCounter]);
          }
        }

        this.namedSqlList.DisplayMember = "Name";
        this.namedSqlList.ValueMember = "SqlText";

        if (isNewItemList)
        {
          // The popup is emptied and given a new host around the list each time, so it holds
          // exactly one item.
          this.popup.Items.Clear();
          this.popup.Margin = Padding.Empty;
          this.popup.Padding = Padding.Empty;

          this.namedSqlList.SetBounds(0, 0, this.namedSqlList.Width, this.namedSqlList.Height - 0);

          this.host = new ToolStripControlHost(this.namedSqlList);
          this.host.Margin = Padding.Empty;
          this.host.Padding = Padding.Empty;

          this.popup.Items.Add(this.host);

          // Selects the first entry so that Enter works right away without first moving the
          // selection.
          this.namedSqlList.SetSelected(0, true);

          int position = this.sqlEditor.Editor.Caret.Position;
          int cursorX = this.sqlEditor.Editor.PointXFromPosition(position);
          int cursorY = this.sqlEditor.Editor.PointYFromPosition(position);

          // Places the popup at the caret's x position, one font height below the caret's top, so
          // it opens under the current line.
          popup.Show(
            this.sqlEditor,
            new Point(cursorX + 0, cursorY + this.sqlEditor.Editor.Font.Height));

          // SendWait blocks until the F4 keystroke has been processed, and Flush processes any
          // messages still pending.
          System.Windows.Forms.SendKeys.SendWait(@"{F4}");
          System.Windows.Forms.SendKeys.Flush();
        }
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void namedSqlList_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        // Only Enter inserts the selected entry. Every other key is left to the list's own
        // handling.
        switch (e.KeyCode)
        {
          case Keys.Enter:
            this.InsertNamedSql();
            break;

          default:
            break;
        }
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void namedSqlList_DoubleClick(object sender, EventArgs e)
    {
      this.InsertNamedSql();
    }

    /// <summary>
    /// Does nothing when no entry is selected. Otherwise it inserts that entry's SQL at the caret.
    /// </summary>
    private void InsertNamedSql()
    {
      if (this.namedSqlList.SelectedItem != null)
      {
        int position = this.sqlEditor.Editor.Caret.Position;
        // The appended CRLF ends the inserted SQL on its own line.
        string text = (this.namedSqlList.SelectedItem as SqlHistory).Sql + "\r\n";
        var range = this.sqlEditor.Editor.InsertText(position, text);
        // Moves the caret past the inserted text. For example, caret 10 with an 8-character
        // statement plus CRLF gives position 20.
        this.sqlEditor.Editor.CurrentPos = (position + text.Length);
        this.popup.Close();
      }
    }

    private void sqlAreaToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Builds a template of sample settings lines, a variable block and section banners, with a
      // line break between each part.
      DraritixScintilla scintilla = this.sqlEditor.Editor;
      string[] strings = new string[10];

      strings[0] = @"

-- -------------------------------------------------------
-- Type the SQL to execute top of the query window.
-- -------------------------------------------------------
";
      strings[1] = Environment.NewLine;
      strings[2] = @"--? sqlsetparam('distinct', '5')
--? sqlsetparam('statement_timeout', '3600')
--? sqlsetparam('max_in_operator_length', '100')";
      strings[3] = Environment.NewLine;
      strings[4] = @"-- --------------------------------------------------------------------------
-- Parameters and variables below.
-- --------------------------------------------------------------------------
";
      strings[5] = Environment.NewLine;
      strings[6] = @"declare @p_user_name  string;
declare @v_user_login string;

set @p_user_name = 'TESTUSER';

select  usename
into    @v_user_login
from    pg_user
where   user_name = @p_user_name;
";
      strings[7] = Environment.NewLine;
      strings[8] = @"-- --------------------------------------------------------------------------
-- SQL Statements below.
-- --------------------------------------------------------------------------";
      strings[9] = Environment.NewLine;

      // The template is appended to the end of the document, not inserted at the caret.
      var range = scintilla.AppendText(string.Concat(strings));
    }

    private void sessionsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Opens a modeless list window over the active sessions.
      var list = new ActiveSessionList();
      ListForm form = new ListForm(list);
      form.SetDataSource();
      form.Show();
    }

    private void dbSessionsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        SessionBrowserForm form = new SessionBrowserForm();
        // The session browser is given the full editor, not just the inner Scintilla control.
        form.SetDataSource(this.sqlEditor.FullEditor);
        form.Show();
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void viewsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Opens a modeless view window. Its data is set before it is shown.
        QueryToolViewForm form = new QueryToolViewForm();
        form.SetDataSource();
        form.Show();
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }
  }
}

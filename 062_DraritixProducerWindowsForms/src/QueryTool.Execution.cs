/*
 * Runs one SQL statement and shows its outcome in the query tool, and maps keyboard shortcuts to
 * running it. The statement comes from the editor, or, during an automatic refresh, from the
 * latest history entry when that entry is a SELECT. Colon placeholders trigger a bind-variable
 * dialog before anything reaches the database. The leading keyword then chooses the path:
 * data-changing statements report a row count, while SELECT rebuilds the grid columns from the
 * returned fields. Each run updates the status labels and, except for automatic refreshes, appends
 * to SqlHistoryStore.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public partial class QueryTool : UserControl
  {
    /// <summary>
    /// Shows the progress form only once the statement and any bind values are ready. Any failure
    /// closes that form and is passed to HandleUnexpectedException instead of propagating.
    /// </summary>
    private void WorkThread(ProgressExecutionForm progressExecutionForm)
    {
      try
      {
        bool     fetchData     = true;
        String   sqlStatement;
        // Starts empty and stays empty unless the bind dialog is confirmed, so a cancelled dialog
        // still lets the statement run without parameters.
        ParameterList parameterList = new ParameterList();
        if (!automaticRefreshed)
        {
          sqlStatement = ParseSqlStatementText();
        }
        else
        {
          // Automatic refresh re-runs history only when it holds more than one entry and the
          // newest starts with SELECT; otherwise the statement is empty and nothing runs.
          if (SqlHistoryStore.Current.Count > 1
              && SqlHistoryStore.Current[SqlHistoryStore.Current.Count - 1].Sql.StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
          {
            sqlStatement = SqlHistoryStore.Current[SqlHistoryStore.Current.Count - 1].Sql;
          }
          else
          {
            sqlStatement = "";
          }
        }

        if (sqlStatement.Contains(":"))
        {
          String  input    = sqlStatement;
          /*
            To find colons which are not variable ols and the dataBase edit colons are issue :: found.
            to avoid incorrect colons above regex patten is created tobe.
           */
          String  patten = @"(?<!:\w+):(?!:)(\w+|\b)";
          // For "WHERE id = :id" the match is ":id", with "id" as the captured group. A colon
          // directly followed by another colon is skipped, and so is a colon right after ":name"
          // text, as in the second colon of ":a:b".
          MatchCollection matches = Regex.Matches(input, patten);

          if (matches.Count > 0)
          {
            QueryToolEditVariables QTEV = new QueryToolEditVariables();
            // The dialog receives the matches so it can offer one entry per placeholder; only
            // DialogResult.OK replaces the empty parameter list.
            QTEV.SetDataSource(sqlStatement, this, matches);
            if (QTEV.ShowDialog() == DialogResult.OK)
            {
              parameterList = QTEV.BindVariables;
            }
          }
        }

        // Shown only after the bind dialog has closed.
        progressExecutionForm.Show(this);

        if (fetchData)
        {
          if (!String.IsNullOrEmpty(sqlStatement))
          {
            // Reset on every run and set true only in the SELECT branch, so any other statement
            // leaves it false.
            SQLSelect = false;
            ultraGrid1.BeginUpdate();
            ActionProceduresBase ha = (ActionProceduresBase)Draritix.Data.DataContextProvider.Current.DataContext.ActionProcedures;
            // Columns and rows are cleared before dispatch, so non-SELECT statements leave an
            // empty grid.
            columnDefinitions.Clear();
            ultraDataSource1.Band.Columns.Clear();
            ultraDataSource1.Rows.SetCount(0);

            if (sqlStatement.StartsWith("INSERT", StringComparison.InvariantCultureIgnoreCase))
            {
              // Only the database call falls between the two timestamps; label updates and history
              // writes are not timed.
              DateTime  execute_start = DateTime.Now;
              int       num_Remove    = ha.PassthroughSqlAction(sqlStatement, parameterList);               // dbms_Action
              DateTime  execute_end   = DateTime.Now;

              // The count is formatted with the en-us culture, so digits do not vary with the
              // user's locale.
              this.rowsAffectedToolStripStatusLabel.Text =    string.Format("{0} {1}", num_Remove.ToString(CultureInfo.GetCultureInfo("en-us")), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_rows_affected);

              TimeSpan  executionTime = execute_end - execute_start;

              this.executionTimeToolStripStatusLabel.Text = FormatExecutionTime(executionTime);

              SqlHistoryStore.Current.Add(executionTime.TotalMilliseconds, num_Remove, execute_start, sqlStatement, null);
            }
            else
            if (sqlStatement.StartsWith("UPDATE", StringComparison.InvariantCultureIgnoreCase))
            {
              DateTime  execute_start   = DateTime.Now;
              int       num_Remove1     = ha.PassthroughSqlAction(sqlStatement, parameterList);               // dbms_Action
              DateTime  execute_end     = DateTime.Now;

              this.rowsAffectedToolStripStatusLabel.Text =    string.Format("{0} {1}", num_Remove1.ToString(CultureInfo.GetCultureInfo("en-us")), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_rows_affected);

              TimeSpan  executionTime     = execute_end - execute_start;

              this.executionTimeToolStripStatusLabel.Text = FormatExecutionTime(executionTime);

              SqlHistoryStore.Current.Add(executionTime.TotalMilliseconds, num_Remove1, execute_start, sqlStatement, null);
            }
            else
            if (sqlStatement.StartsWith("DELETE", StringComparison.InvariantCultureIgnoreCase))
            {
              DateTime  execute_start   = DateTime.Now;
              int       num_Remove2     = ha.PassthroughSqlAction(sqlStatement, parameterList);               // dbms_Action
              DateTime  execute_end     = DateTime.Now;

              this.rowsAffectedToolStripStatusLabel.Text = string.Format("{0} {1}", num_Remove2.ToString(CultureInfo.GetCultureInfo("en-us")), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_rows_affected);

              TimeSpan  executionTime = execute_end - execute_start;

              this.executionTimeToolStripStatusLabel.Text = FormatExecutionTime(executionTime);

              SqlHistoryStore.Current.Add(executionTime.TotalMilliseconds, num_Remove2, execute_start, sqlStatement, null);
            }
            else
            if (sqlStatement.StartsWith("MERGE", StringComparison.InvariantCultureIgnoreCase) ||
                sqlStatement.StartsWith("UPSERT", StringComparison.InvariantCultureIgnoreCase))
            {
              DateTime  execute_start   = DateTime.Now;
              int       num_Remove3     = ha.PassthroughSqlAction(sqlStatement, parameterList);               // dbms_Action
              DateTime  execute_end     = DateTime.Now;

              this.rowsAffectedToolStripStatusLabel.Text = string.Format("{0} {1}", num_Remove3.ToString(CultureInfo.GetCultureInfo("en-us")), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_rows_affected);

              TimeSpan  executionTime = execute_end - execute_start;

              this.executionTimeToolStripStatusLabel.Text = FormatExecutionTime(executionTime);

              SqlHistoryStore.Current.Add(executionTime.TotalMilliseconds, num_Remove3, execute_start, sqlStatement, null);
            }
            else if (sqlStatement.StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase))
            {
              SQLSelect = true;

              // Each SELECT path that completes assigns both timestamps; the initial values only
              // matter if neither path reaches them.
              DateTime  execute_start           = DateTime.MinValue;
              DateTime  execute_end             = DateTime.MinValue;
              Boolean   isAutomaticHandledQuery = false;

              // The count-then-window path is tried only for providers named "Oracle" or
              // "Microsoft SQL Server"; every other provider goes straight to the plain fetch.
              if (DataContext.Current.ConnectionManager.ActiveConnectionProvider != null)
              {
                if (new string[] { "Oracle", "Microsoft SQL Server" }.Contains(DataContext.Current.ConnectionManager.ActiveConnectionProvider.Name))
                {
                  try
                  {
                    // Semicolons are removed because the statement is wrapped as a subquery. For
                    // "SELECT * FROM a;" the count query becomes "SELECT COUNT(*) cnt FROM (SELECT
                    // * FROM a) t".
                    queryTableText = sqlStatement.Replace(";", "");

                    String executeQuery = string.Format("SELECT COUNT(*) cnt FROM ({0}) t", queryTableText);

                    execute_start = DateTime.Now;
                    // The scalar is read as decimal and converted to int; a count beyond Int32
                    // throws OverflowException, which the catch below handles.
                    countRecords  = Convert.ToInt32(ha.PassthroughSqlActionScalar<decimal>(executeQuery, parameterList));

                    // SqlParameterFormat turns "from" and "to" into the active provider's
                    // placeholder syntax; their values are bound just below.
                    nameQueryExpression = string.Format("SELECT * FROM ({0}) t WHERE ROWNUM BETWEEN {1} AND {2}",
                                                        sqlStatement.Replace(";", ""),
                                                        string.Format(
                                                          Draritix.Producer.Data.DataContext.Current.
                                                            ConnectionManager.
                                                            ActiveConnectionProvider
                                                            .SqlParameterFormat, "from"),
                                                        string.Format(
                                                          Draritix.Producer.Data.DataContext.Current.
                                                            ConnectionManager.
                                                            ActiveConnectionProvider
                                                            .SqlParameterFormat, "to"));

                    parameterList.Add("from", 0);
                    // The window runs from 0 to MAX_STEP_COUNT, so fetchedRows can be smaller than
                    // countRecords, which holds the total from the count query.
                    parameterList.Add("to", MAX_STEP_COUNT);

                    ActionTable = ha.PassthroughSqlActionTable(nameQueryExpression, parameterList);

                    fetchedRows = ActionTable.Result.Count;
                    execute_end = DateTime.Now;

                    foreach (var field in ActionTable.Fields)
                    {
                      // A field named "rn" gets no grid column on this path.
                      if (!String.Equals(field.Name, "rn"))
                      {
                        Type t = DataUtility.GetType(field.DotnetDataType, false);

                        // Decimal fields become double grid columns.
                        if (t == typeof(decimal))
                          t = typeof(double);

                        var col = ultraDataSource1.Band.Columns.Add(field.Name, t);

                        // columnDefinitions maps each field name to its grid column index.
                        columnDefinitions.AddSafe(field.Name, col.Index);
                      }
                    }

                    isAutomaticHandledQuery = true;
                  }
                  catch (Exception ex)
                  {
                    // On any failure here isAutomaticHandledQuery stays false, so the statement is
                    // run again by the plain fetch below.
                    bool handled = UtilityBase.Current.HandleUnexpectedException(ex);
                  }
                }
              }

              // The plain fetch loads every row, so countRecords and fetchedRows end up equal.
              if (!isAutomaticHandledQuery)
              {
                queryTableText      = sqlStatement.Replace(";", "");
                nameQueryExpression = sqlStatement;

                execute_start = DateTime.Now;
                ActionTable = ha.PassthroughSqlActionTable(nameQueryExpression, parameterList);
                execute_end = DateTime.Now;

                if (ActionTable == null)
                {
                  // A null result gives zero rows and no columns.
                  fetchedRows = countRecords = 0;
                }
                else
                {
                  fetchedRows = countRecords = ActionTable.Result.Count;

                  String columnName = "";
                  int    count      = 0;

                  foreach (var field in ActionTable.Fields)
                  {
                    Type t = DataUtility.GetType(field.DotnetDataType, false);

                    if (t == typeof(decimal))
                      t = typeof(double);

                    // Empty field names get numbered names in field order: fields "", "id", ""
                    // become unnamed_1, id, unnamed_2, since count only advances on unnamed
                    // fields.
                    if (String.IsNullOrEmpty(field.Name))       // e.g. 'union' in MySql. 
                    {
                      count++;
                      columnName = "unnamed_" + count.ToString().Trim();
                    }
                    else
                    {
                      columnName = field.Name;
                    }

                    var col = ultraDataSource1.Band.Columns.Add(columnName, t);

                    columnDefinitions.AddSafe(columnName, col.Index);
                  }
                }
              }

              ultraDataSource1.Rows.SetCount(0);
              // The grid's row count is countRecords, which after a windowed fetch is the full
              // count, not the number of fetched rows.
              ultraDataSource1.Rows.SetCount(countRecords);

              rowsAffectedToolStripStatusLabel.Text = String.Format("{0} {1}", countRecords, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_rows_affected);

              TimeSpan executionTime = execute_end - execute_start;

              executionTimeToolStripStatusLabel.Text = FormatExecutionTime(executionTime);

              // An automatic refresh adds no history entry and clears the flag, so the next run
              // reads the editor again.
              if(!automaticRefreshed)
                SqlHistoryStore.Current.Add(executionTime.TotalMilliseconds, countRecords, execute_start, sqlStatement, null);
              else
              {
                automaticRefreshed = false;
              }

              // Binding happens after all columns are added, so the band's columns exist for the
              // date formatting loop that follows.
              ultraGrid1.DataBind();

              foreach (UltraGridColumn column in ultraGrid1.DisplayLayout.Bands[0].Columns)
              {
                if (column.DataType == typeof(DateTime))
                {
                  column.Style  = Infragistics.Win.UltraWinGrid.ColumnStyle.Date;
                  column.Format = "yyyy-MM-dd HH:mm:ss";
                }
              }

              ultraGrid1.DisplayLayout.PerformAutoResizeColumns(false /* refreshsReadRows */, PerformAutoSizeType.AllRowsInBand);
            }
            else
            {
              // Statements matching none of the known prefixes run as actions and report a row
              // count, just like INSERT.
              DateTime  execute_start = DateTime.Now;
              // Statements that match none of the prefixes above run with the bind parameters.
              int       num_Remove4   = ha.PassthroughSqlAction(sqlStatement, parameterList);         // dbms_Action
              DateTime  execute_end   = DateTime.Now;

              this.rowsAffectedToolStripStatusLabel.Text = string.Format("{0} {1}", num_Remove4.ToString(CultureInfo.GetCultureInfo("en-us")), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_rows_affected);

              TimeSpan executionTime = execute_end - execute_start;

              this.executionTimeToolStripStatusLabel.Text = FormatExecutionTime(executionTime);

              SqlHistoryStore.Current.Add(executionTime.TotalMilliseconds, num_Remove4, execute_start, sqlStatement, null);
            }

            // Pairs with BeginUpdate above; on an exception the catch block calls EndUpdate
            // instead.
            ultraGrid1.EndUpdate();
          }
          else
          {
            if (!automaticRefreshed)
            {
              // An empty statement is an error only when typed; an empty automatic refresh ends
              // silently.
              throw new Exception(DataContext.Current.Translations.fenladex_no_sql_query_supplied);
            }
          }

          // The layout is captured once, after the first run that reaches this point, and is kept
          // after that.
          if (defaultLayout == null)
          {
            defaultLayout = ultraGrid1.DisplayLayout.Clone(PropertyCategories.All);
          }
        }
      }
      catch (ThreadAbortException)
      {
      }
      catch (Exception ex)
      {
        // Cleanup errors are reported on their own, and the original exception is still reported
        // afterwards.
        try
        {
          progressExecutionForm.Close();
          ultraGrid1.EndUpdate();
        }
        catch (Exception ex2)
        {
          bool handled = UtilityBase.Current.HandleUnexpectedException(ex2);
        }

        bool  handled2 = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Returning true stops further key processing. When the user lacks the needed privilege, the
    /// key falls through to base.ProcessCmdKey.
    /// </summary>
    protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // F5
      if (keyData == Keys.F5)
      {
        // F5 and Ctrl+Shift+F need the same privilege and both call FetchData.
        if (UtilityBase.Current.IsUserPrivileged("editor_Execute"))
        {
          FetchData();

          // Indicate that keystoke has been handled not to propagate any further.
          return true;
        }
      }

      // Control+Shift+F
      // Not: Control+F, which is used by the editor or it is too drastic to remove that binding.
      if ((keyData & Keys.Control) == Keys.Control)
      if ((keyData & Keys.Shift) == Keys.Shift)
      if ((keyData & Keys.KeyCode) == Keys.F)
      {
        if (UtilityBase.Current.IsUserPrivileged("editor_Execute"))
        {
          FetchData();

          // Indicate that keystoke has been handled not to propagate any further.
          return true;
        }
      }

      // Control+F7
      if ((keyData & Keys.Control) == Keys.Control)
      if ((keyData & Keys.KeyCode) == Keys.F7)
      {
        // Ctrl+F7 needs its own privilege and opens the explain plan instead of running the
        // statement.
        if (UtilityBase.Current.IsUserPrivileged("editor_ExecuteWithExplainPlan"))
        {
          FetchDataExplainPlan();

          // Indicate that keystoke has been handled not to propagate any further.
          return true;
        }
      }

      // Control+A
      if ((keyData & Keys.Control) == Keys.Control)
      if ((keyData & Keys.KeyCode) == Keys.A)
      {
        // Ctrl+A is taken only while the output box has focus; elsewhere it goes to base
        // processing and keeps the editor's own binding.
        if (dbms_outputRichTextBox.Focused)
        {
          dbms_outputRichTextBox.SelectAll();

          // Indicate that keystoke has been handled not to propagate any further.
          return true;
        }
      }

      // Control+Tab.
      // Shift-Control+Tab.
      else if ((keyData & Keys.Control) == Keys.Control)
      if ((keyData & Keys.KeyCode) == Keys.Tab)
      {
        // The else binds to the Ctrl+A key check, so Ctrl+Tab is examined only when Control is
        // held and the key is not A.
        if (sqlEditor.Editor.Focused)
        {
          // Moves forward, or backward when Shift is held, and the key counts as handled whether
          // or not focus actually moved.
          bool focusMoved
            = this.SelectNextControl(
                  sqlEditor.Editor
                , (keyData & Keys.Shift) == Keys.Shift
                , true
                , true
                , true);

          return true;
        }
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Parses the editor text the same way a manual run does, but shows no bind-variable dialog and
    /// runs nothing through the grid.
    /// </summary>
    private void FetchDataExplainPlan()
    {
      var sqlStatement = ParseSqlStatementText();

      explainPlan.SetDataSource(sqlStatement);

      // Shift focus to info.
      tabControl2.SelectTab(explainPlanTabPage);
    }
  }
}

/*
 * A dialog in which the user gives a data type and a value to each bind variable found in a SQL
 * statement, and which then builds a parameter list from them. SetDataSource takes the regex
 * matches over the statement and keeps one entry per distinct matched name. Each entry starts with
 * the type and value remembered in Variables, or VARCHAR2 when there is none. Selecting an entry
 * loads its type and value into the editors and highlights its occurrences in the read-only
 * statement view. Edits go back into the entry when the editors lose focus or a navigation key is
 * pressed. OK writes the entries back into Variables and converts each value by its type into
 * BindVariables.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryToolEditVariables : Form
  {
    private const string COMMENT_PREFIX = "--";

    /// <summary>
    /// These seven type names are both the combo box items added in the constructor and the cases
    /// okButton_Click converts by; a type outside them adds no bind variable on OK.
    /// </summary>
    private const string CHAR = "CHAR";
    private const string CURSOR = "Cursor";
    private const string DATE = "DATE";
    private const string NCHAR = "NCHAR";
    private const string NUMBER = "NUMBER";
    private const string NVARCHAR2 = "NVARCHAR2";
    private const string VARCHAR2 = "VARCHAR2";

    /// <summary>
    /// Working copy with one entry per distinct variable, bound as the list box's data source, so a
    /// list box index is also an index into this list.
    /// </summary>
    private VariableTypeValueList editVariables;
    /// <summary>
    /// Variable whose occurrences currently carry the highlight, so HighlightVariable can clear
    /// them before marking the next one.
    /// </summary>
    private VariableTypeValue lastVariable;
    private QueryTool queryTool;
    private System.Text.RegularExpressions.MatchCollection matches;

    /// <summary>
    /// Built only by okButton_Click; it is not rebuilt when the dialog closes by Escape or Cancel.
    /// </summary>
    public Draritix.Data.ParameterList BindVariables;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Button deleteButton;
    private System.Windows.Forms.CheckBox showSQLCheckBox;
    private System.Windows.Forms.TextBox valueTextBox;
    private System.Windows.Forms.Label valueLabel;
    private System.Windows.Forms.Label dataTypeLabel;
    private System.Windows.Forms.ComboBox dataTypeComboBox;
    private System.Windows.Forms.ListBox parametersListBox;
    private ScintillaNET.Scintilla sqlStatementTextBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button nullableDateTimePickerButton;

    public QueryToolEditVariables()
    {
      InitializeComponent();

      // Sets up the statement view as a SQL editor, using the lexer configuration file named by
      // the application utility.
      sqlStatementTextBox.ConfigurationManager.IsUserEnabled = false;

      string lexerFileName =
        UtilityBase.Current.GetSqlLexerFileName();

      sqlStatementTextBox.ConfigurationManager.CustomLocation = lexerFileName;
      sqlStatementTextBox.ConfigurationManager.Language = "sql";
      sqlStatementTextBox.Lexing.Lexer = ScintillaNET.Lexer.Container;
      sqlStatementTextBox.Lexing.LexerName = "sql";
      sqlStatementTextBox.Lexing.LineCommentPrefix = "--";
      sqlStatementTextBox.Margins.Margin0.Width = 15;
      sqlStatementTextBox.IsReadOnly = false;
      sqlStatementTextBox.Folding.IsEnabled = false;
      sqlStatementTextBox.Folding.UseCompactFolding = false;

      this.Icon = UtilityBase.Current.ApplicationIcon;

      Text = string.Format(
        Properties.Resources.WindowNameFormat,
        UtilityBase.Current.ApplicationName,
        Producer.Data.DataContext.Current.Translations.fenladex_variables);

      dataTypeLabel.Text = Producer.Data.DataContext.Current.Translations.fenladex_data_type;
      valueLabel.Text = Producer.Data.DataContext.Current.Translations.fenladex_value;
      dataTypeLabel.Text = Producer.Data.DataContext.Current.Translations.fenladex_data_type;

      okButton.Text = Producer.Data.DataContext.Current.Translations.fenladex_ok_button;
      cancelButton.Text = Producer.Data.DataContext.Current.Translations.fenladex_cancel_button;

      parametersListBox.SelectedIndexChanged += parametersListBox_SelectedIndexChanged;
      dataTypeComboBox.SelectedIndexChanged += dataTypeComboBox_SelectedIndexChanged;

      // The returned indexes are not read again, and the selection below is found by text.
      int charIndex =
        dataTypeComboBox.Items.Add("CHAR");
      int cursorIndex =
        dataTypeComboBox.Items.Add("Cursor");
      int dateIndex =
        dataTypeComboBox.Items.Add("DATE");
      int ncharIndex =
        dataTypeComboBox.Items.Add("NCHAR");
      int numberIndex =
        dataTypeComboBox.Items.Add("NUMBER");
      int nvarcharIndex =
        dataTypeComboBox.Items.Add("NVARCHAR2");
      int varcharIndex =
        dataTypeComboBox.Items.Add("VARCHAR2");

      // Setting the selection raises dataTypeComboBox_SelectedIndexChanged, which enables the
      // value text box for VARCHAR2.
      dataTypeComboBox.SelectedIndex = dataTypeComboBox.FindStringExact("VARCHAR2");
    }

    private void dataTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // DATE values come only from the calendar button, so the text box is disabled. Cursor
        // takes no typed value, so both editors are off. Every other type is typed as text.
        switch (dataTypeComboBox.Text)
        {
          case "DATE":
            nullableDateTimePickerButton.Visible = true;
            nullableDateTimePickerButton.Enabled = true;
            valueTextBox.Enabled = false;
            break;
          case "Cursor":
            nullableDateTimePickerButton.Visible = false;
            nullableDateTimePickerButton.Enabled = false;
            valueTextBox.Enabled = false;
            break;
          default:
            nullableDateTimePickerButton.Visible = false;
            nullableDateTimePickerButton.Enabled = false;
            valueTextBox.Enabled = true;
            break;
        }
      }
      catch (Exception ex)
      {
        bool reRaiseException;

        reRaiseException =
          UtilityBase.Current.HandleUnexpectedException(
            ex,
            false,
            null,
            false,
            true
          );
      }
    }

    private void parametersListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // Choosing an item here raises dataTypeComboBox_SelectedIndexChanged, so the editors
        // switch to the stored type before its value is shown.
        VariableTypeValue param = (VariableTypeValue) parametersListBox.SelectedItem;

        if (param.Type != null)
        {
          dataTypeComboBox.SelectedIndex = dataTypeComboBox.FindStringExact(param.Type);
        }

        // Concatenating with an empty string turns a null value into an empty text box.
        valueTextBox.Text = "" + param.Value;

        HighlightVariable(param);

        // Set after highlighting, so the highlight call can still clear the previous variable's
        // marks.
        lastVariable = param;
      }
      catch (Exception ex)
      {
        bool reRaiseException;

        reRaiseException =
          UtilityBase.Current.HandleUnexpectedException(
            ex,
            false,
            null,
            false,
            true
          );
      }
    }

    public void QueryToolEditVariables_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        Close();
      }
      catch (Exception ex)
      {
        bool reRaiseException;

        reRaiseException =
          UtilityBase.Current.HandleUnexpectedException(
            ex,
            false,
            null,
            false,
            true
          );
      }
    }

    public void SetDataSource(string sqlStatement, QueryTool qt, System.Text.RegularExpressions.MatchCollection matches)
    {
      try
      {
        // Assigned first because VariablesShowSql and Variables read from the query tool whenever
        // it is set.
        queryTool = qt;

        if (showSQLCheckBox.Checked != VariablesShowSql)
        {
          // Event is triggered in case of difference.
          //
          showSQLCheckBox.Checked = VariablesShowSql;
        }
        else
        {
          // No CheckedChanged event fires when the value is unchanged, so the panel is collapsed
          // or shown directly.
          splitContainer1.Panel2Collapsed = showSQLCheckBox.Checked == false;
        }

        this.matches = matches;

        sqlStatementTextBox.IsReadOnly = false;
        sqlStatementTextBox.Text = sqlStatement;
        sqlStatementTextBox.IsReadOnly = true;

        Draritix.Data.ParameterList @params =
          new Draritix.Data.ParameterList();

        // Each parameter is keyed by its match index and holds the matched text. For example, ":x"
        // matched twice gives "0" and "1", both with value ":x", and these become one entry below.
        for (int t = 0; t < matches.Count; t++)
        {
          @params.Add(
            t.ToString(),
            sqlStatement.Substring(
              matches[t].Index,
              matches[t].Length)
            );
        }

        editVariables = new Draritix.Producer.Windows.Forms.VariableTypeValueList();

        foreach (Parameter @param in @params)
        {
          string var =
            "" + @param.Value;

          VariableTypeValue variableTypeValue =
            new VariableTypeValue(var);

          // Lookup is by exact name, so a variable remembered from an earlier run keeps its type
          // and value.
          foreach (VariableTypeValue vtv in Variables)
          {
            if (vtv.Variable == variableTypeValue.Variable)
            {
              variableTypeValue.Type = vtv.Type;
              variableTypeValue.Value = vtv.Value;
              break;
            }
          }

          if (variableTypeValue.Type == null)
          {
            variableTypeValue.Type = "VARCHAR2";
          }

          bool alreadyExists =
            false;

          // Drops repeated occurrences, so each variable is listed once in first-occurrence order.
          foreach (Draritix.Producer.Windows.Forms.VariableTypeValue modifiedVtv in editVariables)
          {
            if (modifiedVtv.Variable == variableTypeValue.Variable)
            {
              alreadyExists =
                true;
              break;
            }
          }

          // If the variable has not been added, then add it to the modify list.
          //
          if (!alreadyExists)
          {
            editVariables.Add(variableTypeValue);
          }
        }

        parametersListBox.DataSource = editVariables;
        parametersListBox.DisplayMember = "Variable";

        // The first entry becomes the one whose highlight is cleared on the next selection.
        lastVariable = editVariables[0];
      }
      catch (Exception ex)
      {
        bool reRaiseException;

        reRaiseException =
          UtilityBase.Current.HandleUnexpectedException(
            ex,
            false,
            null,
            false,
            true
          );
      }
    }

    private void HighlightVariable(VariableTypeValue var)
    {
      parametersListBox.SelectedItem = parametersListBox.FindStringExact(var.Variable);

      // Indicator 0 is drawn as a translucent dark blue round box around the matched text.
      sqlStatementTextBox.Indicators[0].Style =
        ScintillaNET.IndicatorStyle.RoundBox;

      sqlStatementTextBox.Indicators[0].Color = Color.DarkBlue;

      sqlStatementTextBox.Indicators[0].DrawMode =
        ScintillaNET.IndicatorDrawMode.To;

      sqlStatementTextBox.Indicators[0].Alpha = 50;

      // The view is made writable only while indicators change and is set back to read-only at the
      // end.
      sqlStatementTextBox.IsReadOnly = false;

      if (lastVariable != null)
      {
        foreach (ScintillaNET.Range range in
          sqlStatementTextBox.FindReplace.FindAll(
            lastVariable.Variable
          )
        )
        {
          range.ClearIndicator(0);
        }
      }

      foreach (ScintillaNET.Range range in
        sqlStatementTextBox.FindReplace.FindAll(
          var.Variable
        )
      )
      {
        range.SetIndicator(0);
      }

      sqlStatementTextBox.IsReadOnly = true;
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
      Keys key = keyData;
      switch (key)
      {
        // Closing here leaves Variables and BindVariables as they were.
        case Keys.Escape:
        {
          // We don't want to save anything in this case.
          //
          Close();
          return true;
        }
        default:
        {
          return base.ProcessDialogKey(keyData);
        }
      }
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      // Get in the new variables
      //
      BindVariables = new Draritix.Data.ParameterList();

      // Each edited entry either updates the matching entry of Variables in place or is appended
      // to it, so the choices carry over to the next time the dialog opens.
      foreach (Draritix.Producer.Windows.Forms.VariableTypeValue vtv1 in editVariables)
      {
        bool alreadyExists = false;
        foreach (VariableTypeValue vtv in Variables)
        {
          if (vtv.Variable == vtv1.Variable)
          {
            vtv.Type = vtv1.Type;
            vtv.Value = vtv1.Value;
            alreadyExists = true;
            break;
          }
        }

        // If the variable has not been added, then add it to the modify list.
        //
        if (!alreadyExists)
        {
          Variables.Add(vtv1);
        }

        alreadyExists = false;

        switch (vtv1.Type)
        {
          case NVARCHAR2:
            // Substring(1) drops the first character of the matched name, so with a one-character
            // prefix such as ":" the name ":id" is bound as "id".
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              Convert.ToString(vtv1.Value)
            );
              
            break;
          case NUMBER:
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              Lookups.NullableDecimalCast.ToNullableDecimal(vtv1.Value)
            );
              
            break;
          case DATE:
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              Convert.ToDateTime(vtv1.Value)
            );
              
            break;
          case CHAR:
            // CHAR and NCHAR values are trimmed; NVARCHAR2 and VARCHAR2 keep their spaces.
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              Convert.ToString(vtv1.Value).Trim()
            );
              
            break;
          case CURSOR:
            // A cursor value is passed on unconverted.
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              vtv1.Value
            );
              
            break;
          case NCHAR:
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              Convert.ToString(vtv1.Value).Trim()
            );
            break;
          case VARCHAR2:
            BindVariables.Add(
              vtv1.Variable.Substring(1),
              Convert.ToString(vtv1.Value)
            );
            break;
        }
      }

      // The result is set before Close so the caller sees OK.
      DialogResult = DialogResult.OK;
      Close();
    }

    private void showSQLCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // The SQL panel is collapsed whenever the box is unchecked, and the choice is stored where
      // VariablesShowSql keeps it.
      splitContainer1.Panel2Collapsed =
        showSQLCheckBox.Checked == false;

      VariablesShowSql =
        showSQLCheckBox.Checked;
    }

    private void valueTextBox_Leave(object sender, EventArgs e)
    {
      // Uses the list box index, which matches editVariables because that list is the data source.
      editVariables[parametersListBox.SelectedIndex].Value = valueTextBox.Text;
    }

    private void dataTypeComboBox_Leave(object sender, EventArgs e)
    {
      editVariables[parametersListBox.SelectedIndex].Type = dataTypeComboBox.Text;
    }

    private void nullableDateTimePickerButton_Click(object sender, EventArgs e)
    {
      InvCalendar calendar = new InvCalendar();

      if (calendar.ShowDialog() == DialogResult.OK)
      {
        // The text box is disabled for DATE, so it never loses focus and its Leave handler is
        // called directly to store the date.
        valueTextBox.Text = calendar.SelectedDateString;
        valueTextBox_Leave(valueTextBox, EventArgs.Empty);
      }
    }

    private void valueTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      // Every key saves the typed text before the selection moves, because the new selection
      // overwrites the text box. Enter only saves, so the value is stored before the key reaches
      // the form's accept button.
      switch (e.KeyCode)
      {
        case Keys.Enter:
          editVariables[parametersListBox.SelectedIndex].Value = valueTextBox.Text;

          break;
        case Keys.Down:
          editVariables[parametersListBox.SelectedIndex].Value = valueTextBox.Text;

          // Clamped to the last item. For example, with 3 items and index 2 the selection stays at
          // Min(2, 3) = 2.
          parametersListBox.SelectedIndex =
            Math.Min(
              parametersListBox.Items.Count - 1,
              parametersListBox.SelectedIndex + 1);

          break;
        case Keys.PageDown:
          editVariables[parametersListBox.SelectedIndex].Value = valueTextBox.Text;

          parametersListBox.SelectedIndex = parametersListBox.Items.Count - 1;

          break;
        case Keys.PageUp:
          editVariables[parametersListBox.SelectedIndex].Value = valueTextBox.Text;

          parametersListBox.SelectedIndex = 0;

          break;
        case Keys.Up:
          editVariables[parametersListBox.SelectedIndex].Value = valueTextBox.Text;

          // Clamped to the first item, so Up at index 0 stays at 0.
          parametersListBox.SelectedIndex =
            Math.Max(
              0,
              parametersListBox.SelectedIndex - 1);

          break;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.nullableDateTimePickerButton = new System.Windows.Forms.Button();
      this.deleteButton = new System.Windows.Forms.Button();
      this.showSQLCheckBox = new System.Windows.Forms.CheckBox();
      this.valueTextBox = new System.Windows.Forms.TextBox();
      this.valueLabel = new System.Windows.Forms.Label();
      this.dataTypeLabel = new System.Windows.Forms.Label();
      this.dataTypeComboBox = new System.Windows.Forms.ComboBox();
      this.parametersListBox = new System.Windows.Forms.ListBox();
      this.sqlStatementTextBox = new ScintillaNET.Scintilla();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.sqlStatementTextBox)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainer1.Location = new System.Drawing.Point(12, 12);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.nullableDateTimePickerButton);
      this.splitContainer1.Panel1.Controls.Add(this.deleteButton);
      this.splitContainer1.Panel1.Controls.Add(this.showSQLCheckBox);
      this.splitContainer1.Panel1.Controls.Add(this.valueTextBox);
      this.splitContainer1.Panel1.Controls.Add(this.valueLabel);
      this.splitContainer1.Panel1.Controls.Add(this.dataTypeLabel);
      this.splitContainer1.Panel1.Controls.Add(this.dataTypeComboBox);
      this.splitContainer1.Panel1.Controls.Add(this.parametersListBox);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.AutoScroll = true;
      this.splitContainer1.Panel2.Controls.Add(this.sqlStatementTextBox);
      this.splitContainer1.Panel2.Margin = new System.Windows.Forms.Padding(7, 7, 7, 7);
      this.splitContainer1.Size = new System.Drawing.Size(793, 444);
      this.splitContainer1.SplitterDistance = 160;
      this.splitContainer1.TabIndex = 8;
      // 
      // nullableDateTimePickerButton
      // 
      this.nullableDateTimePickerButton.Location = new System.Drawing.Point(236, 130);
      this.nullableDateTimePickerButton.Name = "nullableDateTimePickerButton";
      this.nullableDateTimePickerButton.Size = new System.Drawing.Size(31, 23);
      this.nullableDateTimePickerButton.TabIndex = 9;
      this.nullableDateTimePickerButton.Text = "...";
      this.nullableDateTimePickerButton.UseVisualStyleBackColor = true;
      this.nullableDateTimePickerButton.Click += new System.EventHandler(this.nullableDateTimePickerButton_Click);
      // 
      // deleteButton
      // 
      this.deleteButton.Enabled = false;
      this.deleteButton.Location = new System.Drawing.Point(85, 3);
      this.deleteButton.Name = "deleteButton";
      this.deleteButton.Size = new System.Drawing.Size(75, 23);
      this.deleteButton.TabIndex = 7;
      this.deleteButton.Text = "Delete";
      this.deleteButton.UseVisualStyleBackColor = true;
      this.deleteButton.Visible = false;
      // 
      // showSQLCheckBox
      // 
      this.showSQLCheckBox.AutoSize = true;
      this.showSQLCheckBox.Location = new System.Drawing.Point(12, 5);
      this.showSQLCheckBox.Name = "showSQLCheckBox";
      this.showSQLCheckBox.Size = new System.Drawing.Size(133, 17);
      this.showSQLCheckBox.TabIndex = 6;
      this.showSQLCheckBox.Text = "Show SQL statement";
      this.showSQLCheckBox.UseVisualStyleBackColor = true;
      this.showSQLCheckBox.CheckedChanged += new System.EventHandler(this.showSQLCheckBox_CheckedChanged);
      // 
      // valueTextBox
      // 
      this.valueTextBox.Location = new System.Drawing.Point(12, 132);
      this.valueTextBox.Name = "valueTextBox";
      this.valueTextBox.Size = new System.Drawing.Size(218, 20);
      this.valueTextBox.TabIndex = 4;
      this.valueTextBox.Leave += new System.EventHandler(this.valueTextBox_Leave);
      this.valueTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.valueTextBox_PreviewKeyDown);
      // 
      // valueLabel
      // 
      this.valueLabel.AutoSize = true;
      this.valueLabel.Location = new System.Drawing.Point(12, 116);
      this.valueLabel.Name = "valueLabel";
      this.valueLabel.Size = new System.Drawing.Size(34, 13);
      this.valueLabel.TabIndex = 3;
      this.valueLabel.Text = "Value";
      // 
      // dataTypeLabel
      // 
      this.dataTypeLabel.AutoSize = true;
      this.dataTypeLabel.Location = new System.Drawing.Point(12, 75);
      this.dataTypeLabel.Name = "dataTypeLabel";
      this.dataTypeLabel.Size = new System.Drawing.Size(56, 13);
      this.dataTypeLabel.TabIndex = 2;
      this.dataTypeLabel.Text = "Data type";
      // 
      // dataTypeComboBox
      // 
      this.dataTypeComboBox.FormattingEnabled = true;
      this.dataTypeComboBox.Location = new System.Drawing.Point(12, 91);
      this.dataTypeComboBox.Name = "dataTypeComboBox";
      this.dataTypeComboBox.Size = new System.Drawing.Size(218, 21);
      this.dataTypeComboBox.TabIndex = 1;
      this.dataTypeComboBox.Leave += new System.EventHandler(this.dataTypeComboBox_Leave);
      // 
      // parametersListBox
      // 
      this.parametersListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.parametersListBox.FormattingEnabled = true;
      this.parametersListBox.Location = new System.Drawing.Point(12, 31);
      this.parametersListBox.Name = "parametersListBox";
      this.parametersListBox.Size = new System.Drawing.Size(218, 43);
      this.parametersListBox.TabIndex = 0;
      // 
      // sqlStatementTextBox
      // 
      this.sqlStatementTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sqlStatementTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.sqlStatementTextBox.Location = new System.Drawing.Point(0, 0);
      this.sqlStatementTextBox.Name = "sqlStatementTextBox";
      this.sqlStatementTextBox.Size = new System.Drawing.Size(793, 280);
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.BraceBad.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.BraceBad.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.BraceLight.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.BraceLight.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.CallTip.FontName = "Segoe UI";
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.ControlChar.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.ControlChar.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.Default.BackColor = System.Drawing.SystemColors.Window;
      this.sqlStatementTextBox.Styles.Default.CharacterSet = ScintillaNET.CharacterSet.Ansi;
      this.sqlStatementTextBox.Styles.Default.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.Default.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.IndentGuide.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.IndentGuide.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.LastPredefined.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.LastPredefined.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.LineNumber.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.LineNumber.Size = 9.75F;
      // 
      // 
      // 
      this.sqlStatementTextBox.Styles.Max.FontName = "Microsoft Sans Serif";
      this.sqlStatementTextBox.Styles.Max.Size = 9.75F;
      this.sqlStatementTextBox.TabIndex = 0;
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.Location = new System.Drawing.Point(554, 468);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(120, 23);
      this.okButton.TabIndex = 9;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(680, 468);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(125, 23);
      this.cancelButton.TabIndex = 10;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // QueryToolEditVariables
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(815, 500);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.splitContainer1);
      this.Name = "QueryToolEditVariables";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "QueryToolEditVariables";
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.sqlStatementTextBox)).EndInit();
      this.ResumeLayout(false);

    }

    /// <summary>
    /// The dialog of the Query Tool's results pane, which hands the earlier choices of types and values to
    /// <see cref="SetDataSource(string, ParameterList, VariableTypeValueList)"/>.
    /// </summary>
    public QueryToolEditVariables(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      : this()
    {
      // Both are used only by the second SetDataSource, to ask the connection for its parameter
      // prefix and to look up parameter values.
      this.owner = owner;
      this.executionOptions = executionOptions;
    }

    private readonly Draritix.Basics.GlobalState owner;
    private readonly Draritix.Basics.ExecutionOptions executionOptions;
    /// <summary>
    /// Replaced by the list passed to the second SetDataSource; it is read only when no query tool
    /// is set.
    /// </summary>
    private VariableTypeValueList variables = new VariableTypeValueList();
    private bool variablesShowSql;

    /// <summary>
    /// The earlier choices of types and values: the Query Tool's, else those of the results pane.
    /// </summary>
    private VariableTypeValueList Variables => queryTool != null ? queryTool.variables : variables;

    /// <summary>
    /// Whether the statement is shown: the Query Tool's choice, else the dialog's own.
    /// </summary>
    private bool VariablesShowSql
    {
      get => queryTool != null ? queryTool.variablesShowSQL : variablesShowSql;
      set
      {
        if (queryTool != null)
        {
          queryTool.variablesShowSQL = value;
        }
        else
        {
          variablesShowSql = value;
        }
      }
    }

    /// <summary>
    /// Lists the bind variables of a statement of the results pane: each name of <paramref name="bindVariables"/> after the
    /// connection's parameter prefix in the statement. A variable without an earlier choice in <paramref name="variables"/>
    /// starts with its value in <paramref name="bindVariables"/>; the choices made on OK are written back to
    /// <paramref name="variables"/>.
    /// </summary>
    public void SetDataSource(string sqlStatement, ParameterList bindVariables, VariableTypeValueList variables)
    {
      // Without a query tool, Variables returns this field, so the choices made on OK are written
      // into the caller's list.
      this.variables = variables;

      string prefix = "" + DataContext.Current.GetConnectionManager(owner, executionOptions).GetSqlPrefixParameter(owner, executionOptions);
      var names = new System.Collections.Generic.List<string>();

      foreach (Parameter parameter in bindVariables)
      {
        // Names are escaped so that characters in them match literally in the pattern built below.
        names.Add(System.Text.RegularExpressions.Regex.Escape(parameter.Name));
      }

      // With prefix ":" and names id and name, the pattern is ":(id|name)\b". It matches ":id" but
      // not ":identity", and the match includes the prefix.
      SetDataSource(sqlStatement, null, System.Text.RegularExpressions.Regex.Matches(sqlStatement, System.Text.RegularExpressions.Regex.Escape(prefix) + "(" + string.Join("|", names) + ")\\b"));

      // editVariables is still null if the inner call failed before building it, so the loop then
      // runs over an empty list.
      foreach (VariableTypeValue variable in editVariables ?? new VariableTypeValueList())
      {
        // Only variables without an earlier choice take their starting value from bindVariables,
        // and the prefix is cut off to find them by name. An unknown name gives a null value.
        if (!variables.Exists(earlier => earlier.Variable == variable.Variable))
        {
          variable.Value = bindVariables.GetParameterOrDefault(owner, executionOptions, variable.Variable.Substring(prefix.Length))?.Value;
        }
      }
    }

  }
}

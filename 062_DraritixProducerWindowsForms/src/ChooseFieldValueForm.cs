/*
 * Lets the user pick one code from a list read through SQL from a database source, filtered by
 * what is typed in the search box. SetDataSource stores the list definition, reads column metadata
 * for the header texts, and puts the current value into the search box, which requests the first
 * fetch. Each text change goes through a 500 ms debounce worker. When typing has stopped, the
 * search worker marshals FinishFetchLists onto the UI thread and repeats it while
 * searchTextChangeDetected was raised during a pass. FinishFetchLists builds the filtered SQL,
 * loads the rows into keyValues bound to the grid, and reselects the earlier value; grid selection
 * or a double click sets SelectedValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Form for choosing a field value.
  /// </summary>
  public partial class ChooseFieldValueForm : AdvancedForm
  {
    /// <summary>
    /// Callback that gets the parameter list and the built SQL and returns the SQL to execute; when
    /// null the query runs as built.
    /// </summary>
    private Func<ParameterList, string, string> replaceParametersInQuery;
    /// <summary>
    /// Column expression of the code: always the first selected column, the key of each list entry
    /// and the last fallback for sorting.
    /// </summary>
    private string listCodeField;
    /// <summary>
    /// Column expression of the description; when empty or equal to the code field, only one column
    /// is queried and each entry's value is the code itself.
    /// </summary>
    private string listValueField;
    /// <summary>
    /// Placed after "from" exactly as given, in both the metadata query and the list query.
    /// </summary>
    private string listSource;
    /// <summary>
    /// Extra condition; when search keywords follow it is wrapped in parentheses so an "or" inside
    /// it cannot bind with the added "and" terms.
    /// </summary>
    private string listWhereClause;
    /// <summary>
    /// Used first in the order by clause, and only when the database supports ordering.
    /// </summary>
    private string listSortExpression;
    /// <summary>
    /// When above zero, no query runs until the search text has at least this many characters.
    /// </summary>
    private long   minNumberOfCharsBeforeFetch;
    /// <summary>
    /// Caller-supplied title parts; when empty, the title falls back to the translated labels of
    /// the value and code columns.
    /// </summary>
    private string fieldDescriptionParameter;
    private string fieldCodeParameter;
    /// <summary>
    /// Metadata of the selected columns, set in SetDataSource. The data type decides whether a
    /// conversion to character is wrapped around the column in the like filter, and the label sets
    /// the headers and the title.
    /// </summary>
    private DatabaseColumn codeDatabaseColumn;
    private DatabaseColumn valueDatabaseColumn;
    /// <summary>
    /// Rows of the last fetch keyed by code string; because the grid binds to it, each grid item is
    /// a KeyValuePair&lt;string, object&gt;, which the grid handlers test for.
    /// </summary>
    private IDictionary<string, object> keyValues;
    /// <summary>
    /// Debounce deadline in UTC: each change pushes it 0.5 s ahead, and the checker only starts a
    /// fetch once the current time has passed it.
    /// </summary>
    private DateTime nextRefreshDateTime;
    /// <summary>
    /// Sleeps 500 ms per run; its completion compares the time with nextRefreshDateTime and reruns
    /// itself until typing has stopped.
    /// </summary>
    private BackgroundWorker searchTextUnchangedPeriodChecker;
    /// <summary>
    /// Only marshals the fetch loop onto the UI thread; while it is busy, further requests just
    /// raise searchTextChangeDetected.
    /// </summary>
    private BackgroundWorker searchBackgroundWorker;
    /// <summary>
    /// Raised when a fetch is wanted but cannot start yet (no handle, or the search worker busy);
    /// HandleCreated and the fetch loop check it to run another fetch.
    /// </summary>
    private bool searchTextChangeDetected;
    /// <summary>
    /// Re-entrance guard, set while this code changes the search box text itself, so the nested
    /// TextChanged skips the styling pass.
    /// </summary>
    private bool postProcessTextChange;
    /// <summary>
    /// Translated placeholder shown in gray italic in an empty, unfocused search box; the fetch
    /// treats it as no search text.
    /// </summary>
    private string searchDescriptionInActiveLanguage;
    private string selectedValue;

    [System.Runtime.Versioning.SupportedOSPlatformAttribute("windows10.0")]
    public ChooseFieldValueForm(GlobalState parentOwner, ExecutionOptions executionOptions)
      : base(parentOwner, executionOptions)
    {
      InitializeComponent();

      // Starts empty; each fetch replaces it with a new dictionary.
      keyValues = new Dictionary<string, object>();
      Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

      Text = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_choose_a_value_form);

      okButton    .Text = DataContext.Current.Translations.fenladex_ok_button;
      cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;

      // Maps each mode to its translated label. With Key as ValueMember, SelectedValue is the
      // ChooseValueSearchMode itself, which FinishFetchLists and OnClosed cast back.
      Dictionary<ChooseValueSearchMode, string> searchModes = new Dictionary<ChooseValueSearchMode, string>(2);
      searchModes.AddSafe(owner, executionOptions, ChooseValueSearchMode.Contains, DataContext.Current.Translations.fenladex_contains_text);
      searchModes.AddSafe(owner, executionOptions, ChooseValueSearchMode.StartsWith, DataContext.Current.Translations.fenladex_starts_with);
      searchModeComboBox.DataSource    = new BindingSource(searchModes, String.Empty);
      searchModeComboBox.DisplayMember = "Value";
      searchModeComboBox.ValueMember   = "Key";
      // Restores the mode used last time; OnClosed writes it back.
      searchModeComboBox.SelectedValue = ProductInstallationUserSettings.GetCurrent(owner, executionOptions).LastUsedChooseFieldValueSearchMode;

      // Detection of search actions.
      //
      searchBackgroundWorker = new BackgroundWorker();
      // DoWork only invokes the fetch loop on the UI thread; the completion handler just traces.
      searchBackgroundWorker.DoWork             += SearchBackgroundWorker_DoWork;
      searchBackgroundWorker.RunWorkerCompleted += SearchBackgroundWorker_RunWorkerCompleted;

      // Detection of stop typing in search box / unchanged period.
      //
      searchTextUnchangedPeriodChecker = new BackgroundWorker();
      // DoWork sleeps on a pool thread. RunWorkerCompleted is raised on the thread that started
      // the worker, the UI thread here, and there it chooses between fetching and waiting again.
      searchTextUnchangedPeriodChecker.DoWork             += SearchTextUnchangedPeriodChecker_DoWork;
      searchTextUnchangedPeriodChecker.RunWorkerCompleted += SearchTextUnchangedPeriodChecker_RunWorkerCompleted;

      // Fetches requested before the window handle existed were only recorded; this handler runs
      // them once the handle exists.
      HandleCreated += ChooseFieldValueForm_HandleCreated;

      // Default headers; SetDataSource replaces them with translated column labels when metadata
      // is found.
      codeDataGridViewTextBoxColumn.HeaderText  = DataContext.Current.Translations.fenladex_code;
      valueDataGridViewTextBoxColumn.HeaderText = DataContext.Current.Translations.fenladex_description;

      searchDescriptionInActiveLanguage = DataContext.Current.Translations.fenladex_search;
    }

    protected override void OnClosed(EventArgs e)
    {
      // Persists the chosen mode so the next instance starts with it; the value is a
      // ChooseValueSearchMode key of the bound dictionary.
      ProductInstallationUserSettings.GetCurrent(owner, executionOptions).LastUsedChooseFieldValueSearchMode = (ChooseValueSearchMode) searchModeComboBox.SelectedValue;

      base.OnClosed(e);
    }

    private void ChooseFieldValueForm_HandleCreated(object sender, EventArgs e)
    {
      try
      {
        // Raised by MarkFormDirty, or by a fetch request that found no handle.
        if (searchTextChangeDetected)
        {
          // Initial filter set was not political.
          // 
          RefetchListitems();
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Sets the datasource for the selection.
    /// </summary>
    public void SetDataSource(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Func<ParameterList, string, string> replaceParametersInQuery,
      string                              fieldCode,
      string                              fieldDescription,
      string                              listCodeField,
      string                              listValueField,
      string                              listSource,
      string                              listWhereClause,
      string                              listSortExpression,
      long                                minNumberOfCharsBeforeFetch,
      string                              selectedValue
      )
    {
      // Parameter Validaties
      //
      if (String.IsNullOrEmpty(listCodeField))
      {
        // The code field is the first selected column and the list key, so nothing can be queried
        // without it.
        throw new ValidationException(
          owner,
          executionOptions,
          "itgencfv004",
          DataContext.Current.Translations.fenladex_select_clause_must_be_provided_query_metadata);
      }
      // The source is required as well. A missing value field alone is accepted when a code field is
      // given.
      if (String.IsNullOrEmpty(listSource))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgencfv005",
          DataContext.Current.Translations.fenladex_business_object_must_be_provided_query_metadata);
      }

      // Assignments
      //
      this.replaceParametersInQuery        = replaceParametersInQuery;
      // These fields are read later by MarkFormDirty and by every fetch.
      this.fieldCodeParameter              = fieldCode;
      this.fieldDescriptionParameter       = fieldDescription;
      this.listCodeField                   = listCodeField;
      this.listValueField                  = listValueField;
      this.listSource                      = listSource;
      this.listSortExpression              = listSortExpression;
      this.listWhereClause                 = listWhereClause;
      this.minNumberOfCharsBeforeFetch     = minNumberOfCharsBeforeFetch;
      // MarkFormDirty copies this value into the search box as the first filter, and the fetch
      // then reselects the row with this code.
      this.SelectedValue                   = selectedValue;

      string listQuery;

      // Same rule as in FinishFetchLists: a second column is selected only when the value field is
      // set and differs from the code field.
      if (!String.IsNullOrEmpty(listCodeField) &&
          !String.IsNullOrEmpty(listValueField) &&
          listCodeField != listValueField)
      {
        // "where 1=0" returns no rows, so this query only yields the definitions of the selected
        // columns.
        listQuery =
          "select " + listCodeField + ", " + listValueField +
          " from " + listSource +
          " where 1=0";
      }
      else
      {
        listQuery =
          "select " + listCodeField +
          " from " + listSource +
          " where 1=0";
      }

      // Column 0 is the code and column 1 the value when one was selected; a null metadata result
      // leaves both column fields as they were.
      DatabaseColumnDefinitionCollection databaseColumnDefinitions =
        DataContext.Current.GetConnectionManager(owner, executionOptions)
          .GetQueryMetadata(
            owner,
            executionOptions,
            sqlExecutionStep: null,
            baseObject: listSource,
            actionSql: listQuery,
            parameters: null,
            messageCode: null)?.Fields;

      if (databaseColumnDefinitions != null)
      {
        if (databaseColumnDefinitions.Count >= 1)
        {
          codeDatabaseColumn = databaseColumnDefinitions[0];
        }
        else
        {
          codeDatabaseColumn = null;
        }

        // With a single selected column, valueDatabaseColumn becomes null, so the title and the
        // filter fall back to the code column or to no label.
        if (databaseColumnDefinitions.Count >= 2)
        {
          valueDatabaseColumn = databaseColumnDefinitions[1];
        }
        else
        {
          valueDatabaseColumn = null;
        }
      }

      if (codeDatabaseColumn != null)
      {
        String labelSingularComposed = codeDatabaseColumn.LabelSingularComposed;
        // The translated singular label of the column replaces the default header set in the
        // constructor.
        codeDataGridViewTextBoxColumn.HeaderText = Helpers.Translations.GetTranslation(owner, executionOptions, labelSingularComposed);
      }

      if (valueDatabaseColumn != null)
      {
        String labelSingularComposed = valueDatabaseColumn.LabelSingularComposed;
        valueDataGridViewTextBoxColumn.HeaderText = Helpers.Translations.GetTranslation(owner, executionOptions, labelSingularComposed);
      }

      // Runs last because it reads the parameters and metadata stored above and sets off the first
      // fetch.
      MarkFormDirty();
    }

    /// <summary>
    /// Marks the form as 'dirty', requiring an update.
    /// </summary>
    private void MarkFormDirty()
    {
      string description;

      // Description part of the title: the caller's text first, else the trimmed translated label
      // of the value column, else nothing.
      if (!String.IsNullOrEmpty(fieldDescriptionParameter))
      {
        description = fieldDescriptionParameter;
      }
      else if (valueDatabaseColumn != null)
      {
        description =
          Helpers.Translations.GetTranslation(owner, executionOptions, valueDatabaseColumn.LabelSingularComposed)?.Trim();
      }
      else
      {
        description = null;
      }

      string fieldCode;

      // Code part of the title, chosen the same way from the caller's text or the code column
      // label.
      if (!String.IsNullOrEmpty(fieldCodeParameter))
      {
        fieldCode = fieldCodeParameter;
      }
      else if (codeDatabaseColumn != null)
      {
        fieldCode =
          Helpers.Translations.GetTranslation(owner, executionOptions, codeDatabaseColumn.LabelSingularComposed)?.Trim();
      }
      else
      {
        fieldCode = null;
      }

      // The description comes first and the code second, each appended with " - " as the separator
      // argument; with neither, the suffix is empty.
      StringBuilder windowTitleSuffix = new StringBuilder(16);

      if (!String.IsNullOrEmpty(description))
      {
        windowTitleSuffix.AppendSeparated(description, " - ");
      }

      if (!String.IsNullOrEmpty(fieldCode))
      {
        windowTitleSuffix.AppendSeparated(fieldCode, " - ");
      }

      Text = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_choose_a_value_form, windowTitleSuffix.ToString());

      // Setting the text raises TextChanged, which asks for a debounced fetch that starts only
      // once the handle exists; the flag set next lets HandleCreated fetch in that case.
      searchTextBox.Text = this.SelectedValue;
      searchTextChangeDetected = true;
    }

    /// <summary>
    /// Code of the chosen row. It is set by SetDataSource, grid selection or a double click, and
    /// read at the start of each fetch so that row can be reselected.
    /// </summary>
    public String SelectedValue
    {
      get
      {
        return selectedValue;
      }
      private set
      {
        selectedValue = value;
      }
    }

    /// <summary>
    /// Follows the WinForms ShouldSerialize pattern: returning false keeps the designer from
    /// writing SelectedValue into generated code.
    /// </summary>
    public bool ShouldSerializeSelectedValue()
    {
      return false;
    }

    private void dataGridView1_SelectionChanged(object sender, EventArgs e)
    {
      try
      {
        // The grid allows one full-row selection, so the first selected row is the only one.
        if (dataGridView1.SelectedRows.Count > 0)
        {
          object row = dataGridView1.SelectedRows[0].DataBoundItem;

          // Any other bound item leaves SelectedValue unchanged.
          if (row is KeyValuePair<string, object>)
          {
            KeyValuePair<string, object> keyValue = (KeyValuePair<string, object>)row;

            SelectedValue = keyValue.Key;
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // RowIndex is -1 for a double click on the column header, which is ignored.
        if (e.RowIndex >= 0)
        {
          object row = dataGridView1.Rows[e.RowIndex].DataBoundItem;

          if (row is KeyValuePair<string, object>)
          {
            KeyValuePair<string, object> keyValue = (KeyValuePair<string, object>)row;

            SelectedValue = keyValue.Key;

            // Gives the same result as the OK button, whose DialogResult is also OK.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void searchTextBox_TextChanged(object sender, EventArgs e)
    {
      try
      {
        // Styling runs first. If it puts the placeholder into an empty box, the nested TextChanged
        // returns early from styling, and this call then sees the placeholder below as well.
        ShowWhetherSearchTextIsFilled();

        // The placeholder is not a search, so it shows the magnifier; any other text, including
        // empty, shows the clear icon and schedules a debounced fetch.
        if (searchTextBox.Text != searchDescriptionInActiveLanguage)
        {
          searchMagnifierPictureBox.Image = Resources.x_18;

          PoliticallyRefetchListitems();
        }
        else
        {
          searchMagnifierPictureBox.Image = Resources.search_magnifier_18;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void ShowWhetherSearchTextIsFilled()
    {
      try
      {
        // Skips changes made by this code itself, and any change before the handle exists.
        if (postProcessTextChange || !IsHandleCreated)
        {
          return;
        }

        postProcessTextChange = true;

        // Empty and unfocused shows the placeholder style; anything else gets the theme text color
        // in regular style.
        if (String.IsNullOrEmpty(searchTextBox.Text) &&
            !searchTextBox.Focused)
        {
          searchTextBox.Text = searchDescriptionInActiveLanguage;
          searchTextBox.ForeColor = Color.DarkGray;
          searchTextBox.Font = new System.Drawing.Font(searchTextBox.Font, FontStyle.Italic);
        }
        else
        {
          searchTextBox.ForeColor = AppTheme.WindowText;
          searchTextBox.Font = new System.Drawing.Font(searchTextBox.Font, FontStyle.Regular);
        }

        postProcessTextChange = false;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }
    private void searchTextBox_Enter(object sender, EventArgs e)
    {
      try
      {
        // Only the placeholder is cleared on focus, and real search text stays. The guard skips
        // styling in the resulting TextChanged, but that handler still schedules a fetch for the
        // now empty text.
        if (searchTextBox.Text == searchDescriptionInActiveLanguage)
        {
          postProcessTextChange = true;

          searchTextBox.Text = String.Empty;
          searchTextBox.ForeColor = AppTheme.WindowText;
          searchTextBox.Font = new System.Drawing.Font(searchTextBox.Font, FontStyle.Regular);

          postProcessTextChange = false;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void searchTextBox_Leave(object sender, EventArgs e)
    {
      try
      {
        // When the box is left empty, the placeholder comes back; the TextChanged this raises sees
        // the placeholder and only switches to the magnifier icon.
        if (searchTextBox.Text == String.Empty)
        {
          postProcessTextChange = true;

          searchTextBox.Text = searchDescriptionInActiveLanguage;
          searchTextBox.ForeColor = Color.DarkGray;
          searchTextBox.Font = new System.Drawing.Font(searchTextBox.Font, FontStyle.Italic);

          postProcessTextChange = false;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Does an asynchronous fetch of the list items. 
    /// </summary>
    private void PoliticallyRefetchListitems()
    {
      try
      {
        // Each call pushes the deadline ahead. Keys at 0.0 s and 0.3 s give a deadline of 0.8 s:
        // the first 500 ms wait ends near 0.5 s and waits again, and the second ends near 1.0 s
        // and fetches.
        nextRefreshDateTime = DateTime.UtcNow.AddSeconds(0.5);

        // Only one wait runs at a time; a wait already running picks up the new deadline when it
        // completes.
        if (!searchTextUnchangedPeriodChecker.IsBusy &&
            IsHandleCreated)
        {
          searchTextUnchangedPeriodChecker.RunWorkerAsync();
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Already waiting. Just update timer",
            "itgencfv007",
            level: LoggingLevel.Debug);
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Does an asynchronous fetch of the list items. 
    /// </summary>
    private void RefetchListitems()
    {
      try
      {
        // When a fetch is running or there is no handle, the request is kept in the flag rather
        // than starting a second worker.
        if (!searchBackgroundWorker.IsBusy &&
            IsHandleCreated)
        {
          searchBackgroundWorker.RunWorkerAsync();
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Search action skipped!",
            "itgencfv008");

          // The running fetch loop checks this after its pass and fetches again; without a handle,
          // HandleCreated checks it instead.
          searchTextChangeDetected = true;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    void FinishFetchLists(ExecutionOptions executionOptions)
    {
      // The code is always the first selected column of the query.
      int codeFieldPosition = 0;

      string searchText = null;
      string sqlQuery   = null;

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Start fetch.", "itgencfv009");

        // Captured before the grid is rebound, so the row chosen before this fetch can be selected
        // again afterwards.
        string searchKey = SelectedValue;
        searchText = searchTextBox.Text;

        // For example, a minimum of 3 with the text "ab" ends the fetch without a query and leaves
        // the grid as it was.
        if (minNumberOfCharsBeforeFetch > 0)
        {
          if (String.IsNullOrEmpty(searchText) ||
              searchText.Length < minNumberOfCharsBeforeFetch)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"End fetch. Not enough characters. Currently: {searchText?.Length ?? 0:N0}, min. required: {minNumberOfCharsBeforeFetch:N0}.", "itgencfv010", quantity: searchText?.Length ?? 0);

            return;
          }
        }

        // Gebruik datasource (database)
        ParameterList parameters = null;
        // Stays 0 when only the code column is selected, so each entry's value is the code.
        int valueFieldPosition = 0;

        StringBuilder sb = new StringBuilder();

        sb.AppendFormat("select {0}", listCodeField);

        if (listCodeField != listValueField && !String.IsNullOrEmpty(listValueField))
        {
          sb.AppendFormat(", {0}", listValueField);
          valueFieldPosition = 1;
          // The code column is shown only when a separate description column exists; otherwise the
          // value column shows the code.
          codeDataGridViewTextBoxColumn.Visible = true;
        }
        else
        {
          codeDataGridViewTextBoxColumn.Visible = false;
        }

        String listSanitizedSource = listSource;

        // The line breaks separate the clauses, so no extra space is needed before "from".
        sb.AppendFormat("{0}from   {1}", Environment.NewLine, listSanitizedSource);

        String[] keyWords;
        ChooseValueSearchMode searchMode;

        // Empty text or the placeholder means no keyword filter. The mode is set only to give the
        // variable a value, and the keyword loop is skipped because parameters is null.
        if (String.IsNullOrEmpty(searchTextBox.Text) || searchTextBox.Text == searchDescriptionInActiveLanguage)
        {
          parameters  = null;
          keyWords    = null;
          searchMode  = ChooseValueSearchMode.Contains;
        }
        else
        {
          searchMode = (ChooseValueSearchMode)searchModeComboBox.SelectedValue;

          switch (searchMode)
          {
            case ChooseValueSearchMode.Contains:
              // Splits on spaces and every word must match: "ab cd" gives the keywords ab and cd,
              // each an and-ed condition. Text made only of spaces gives no words and no filter.
              keyWords = searchTextBox.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

              if (keyWords == null || keyWords.Length == 0)
              {
                parameters = null;
              }
              else
              {
                parameters  = new ParameterList(keyWords.Length);
              }
              break;
            case ChooseValueSearchMode.StartsWith:
              // Keeps the whole text, spaces included, as a single prefix.
              keyWords = new string[] { searchTextBox.Text };
              parameters = new ParameterList(keyWords.Length);
              break;
            default:
              throw new ValidationException(
                owner,
                executionOptions,
                "itgencfv003",
                DataContext.Current.Translations.fenladex_unkown_search_mode);
          }
        }

        bool wherePartAdded = false;

        // Same test as the column choice above: with a description column, each keyword may match
        // either column.
        bool advanced = listCodeField != listValueField && !String.IsNullOrEmpty(listValueField);

        bool eval = advanced;

        // A where clause made only of whitespace is ignored.
        if (!String.IsNullOrEmpty(listWhereClause) && !String.IsNullOrEmpty(listWhereClause.TrimAllWhitespaces()))
        {
          sb.Append(Environment.NewLine);

          sb.Append("where  ");

          if (parameters != null)
          {
            sb.Append("( ");
          }
          sb.Append(listWhereClause);
          if (parameters != null)
          {
            sb.Append(" )");
          }

          wherePartAdded = true;
        }

        ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

        if (parameters != null)
        {
          char?  sqlPrefixParameter                        = connectionManager.ActiveConnectionProvider?.SqlPrefixParameter;
          // Parameter reference in the SQL: the provider's prefix, f, and the keyword index,
          // matching the names f0, f1 and so on added below; a null prefix yields just "f".
          string likeSpec                                  = sqlPrefixParameter + "f";
          // When the provider can lower-case text, both column sides are wrapped in its format and
          // the keyword is lower-cased in code, so the match ignores case.
          bool   supportsForceLowercaseItForce             = connectionManager.Supports(owner, executionOptions, "ANSI_SQL_LOWER");
          var    needsEvaluationOfServerSideTextPresentation = supportsForceLowercaseItForce;

          // Identity format: without lower-case support, the column expression passes through
          // unchanged.
          string expressionForce = "{0}";

          if (needsEvaluationOfServerSideTextPresentation)
          {
            expressionForce = connectionManager.GetFormat(
              owner,
              executionOptions,
              "ANSI_SQL_LOWER");
          }

          int i = 0;

          foreach (string keyWord in keyWords)
          {
            string filterOperationConnector;

            // Without a where clause given, the first keyword condition opens one; every later
            // condition is joined with "and".
            if (!wherePartAdded)
            {
              filterOperationConnector = "where";
              wherePartAdded = true;
            }
            else
            {
              filterOperationConnector = "and";
            }

            sb.Append(Environment.NewLine);

            sb.Append(filterOperationConnector);

            sb.Append(" ");

            if (eval)
            {
              sb.Append("( ");
            }

            // Voorbewerking codeField

            String databaseTypeCodeField;

            if (codeDatabaseColumn != null)
            {
              databaseTypeCodeField = codeDatabaseColumn.DatabaseDataType;
            }
            else
            {
              databaseTypeCodeField = null;
            }

            // A column with no known type is checked under the name varchar2.
            if (String.IsNullOrEmpty(databaseTypeCodeField))
            {
              databaseTypeCodeField = "varchar2";
            }

            IConnectionDataProvider connectionDataProvider = connectionManager.ActiveConnectionProvider;
            bool requireDraritixSqlEngine = connectionManager.RequireDraritixSqlEngine;

            string codeFieldLeftExpression;

            // Non-text columns are converted to character first so that "like" can be applied to
            // them. The conversion comes from the Draritix engine or the provider, or is left out
            // when neither offers one.
            if (!DatabaseDataType.IsTextDataType(databaseTypeCodeField))
            {
              // When the engine is required, its to_char syntax converts the column.
              if (requireDraritixSqlEngine)
              {
                codeFieldLeftExpression = expressionForce.FormatSafe("to_char(" + listCodeField + ")");
              }
              else if (
                connectionDataProvider.Supports(
                  owner,
                  executionOptions,
                  sqlExecutionStep: null,
                  "ANSI_SQL_TO_CHARACTER")
                )
              {
                codeFieldLeftExpression = expressionForce.FormatSafe(
                  connectionDataProvider.GetFormat(
                    owner,
                    executionOptions,
                    sqlExecutionStep: null,
                    "ANSI_SQL_TO_CHARACTER",
                    listCodeField
                    ));
              }
              else
              {
                codeFieldLeftExpression = expressionForce.FormatSafe(listCodeField);
              }
            }
            else
            {
              codeFieldLeftExpression = expressionForce.FormatSafe(listCodeField);
            }

            // For the first keyword this appends the code condition with reference f0; inside the
            // parentheses, the value condition below reuses the same reference.
            sb.AppendFormat("{0} like {1}{2}", codeFieldLeftExpression, likeSpec, i);

            // Voorbewerking valueField

            if (eval)
            {
              // The description column follows the same conversion rules and is joined to the code
              // condition with "or".
              String databaseTypeValueField = valueDatabaseColumn != null ? valueDatabaseColumn.DatabaseDataType : null;

              if (String.IsNullOrEmpty(databaseTypeValueField))
              {
                databaseTypeValueField = "varchar2";
              }

              string valueFieldLeftExpression;

              if (!DatabaseDataType.IsTextDataType(databaseTypeValueField))
              {
                if (requireDraritixSqlEngine)
                {
                  valueFieldLeftExpression = expressionForce.FormatSafe("to_char(" + listValueField + ")");
                }
                else if (
                  connectionDataProvider.Supports(
                    owner,
                    executionOptions,
                    sqlExecutionStep: null,
                    "ANSI_SQL_TO_CHARACTER")
                  )
                {
                  valueFieldLeftExpression = expressionForce.FormatSafe(
                    connectionDataProvider.GetFormat(
                      owner,
                      executionOptions,
                      sqlExecutionStep: null,
                      "ANSI_SQL_TO_CHARACTER",
                      listValueField
                      ));
                }
                else
                {
                  valueFieldLeftExpression = expressionForce.FormatSafe(listValueField);
                }
              }
              else
              {
                valueFieldLeftExpression = expressionForce.FormatSafe(listValueField);
              }

              sb.Append(" ");
              sb.Append("or");
              sb.Append(" ");
              sb.AppendFormat("{0} like {1}{2}", valueFieldLeftExpression, likeSpec, i);
            }

            if (eval) sb.Append(" )");

            string keyWordAz;

            // For Contains the wildcard goes around the keyword, and for StartsWith after it, in
            // the provider's format when it offers one; in the fallback, ab becomes %ab% or ab%.
            switch (searchMode)
            {
              case ChooseValueSearchMode.Contains:
                if (connectionDataProvider.Supports(owner, executionOptions, sqlExecutionStep: null,
                    "ANSI_SQL_SURROUND_WITH_LIKE_WILDCARD"))
                {
                  keyWordAz = connectionDataProvider.GetFormat(
                    owner,
                    executionOptions,
                    sqlExecutionStep: null,
                    "ANSI_SQL_SURROUND_WITH_LIKE_WILDCARD",
                    keyWord);
                }
                else
                {
                  keyWordAz = "%" + keyWord + "%";
                }
                break;
              case ChooseValueSearchMode.StartsWith:
                if (connectionDataProvider.Supports(owner, executionOptions, sqlExecutionStep: null,
                    "ANSI_SQL_POSTFIX_WITH_LIKE_WILDCARD"))
                {
                  keyWordAz = connectionDataProvider.GetFormat(
                    owner,
                    executionOptions,
                    sqlExecutionStep: null,
                    "ANSI_SQL_POSTFIX_WITH_LIKE_WILDCARD",
                    keyWord);
                }
                else
                {
                  keyWordAz = keyWord + "%";
                }
                break;
              default:
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgencfm002",
                  $"Unknown search mode '{searchMode}'.");
            }

            // Toepassing van parameter ondersteunt geen lowercase conversie voor de andere kant.
            if (needsEvaluationOfServerSideTextPresentation)
            {
              keyWordAz = keyWordAz.ToLower();
            }

            // The name f plus the index matches the reference appended above; the keyword goes in
            // as a string parameter rather than as SQL text.
            parameters.Add(
              owner,
              executionOptions,
              String.Format("{0}{1}", "f", i),
              "string",
              keyWordAz);

            i++;
          }
        }

        // With no keywords, the executor gets an empty list rather than null.
        if (parameters == null)
        {
          parameters = new ParameterList();
        }

        // The sort is the given expression, else the description column, else the code column.
        // Databases without ordering get no order by, and the entries are sorted in memory below.
        if (connectionManager.SupportsOrdering)
        {
          sb.AppendFormat("{0}order{0}by     ", Environment.NewLine);

          bool orderByAdded = false;

          if (!String.IsNullOrEmpty(listSortExpression) && !String.IsNullOrEmpty(listSortExpression.TrimAllWhitespaces()))
          {
            sb.Append(listSortExpression);
            orderByAdded = true;
          }
          else if (listCodeField != listValueField && !String.IsNullOrEmpty(listValueField))
          {
            sb.Append(listValueField);
            orderByAdded = true;
          }

          if (!orderByAdded) sb.Append(listCodeField);
        }

        sqlQuery = sb.ToString();

        // Lets the caller rewrite the SQL using the parameter list before execution.
        if (replaceParametersInQuery != null)
        {
          sqlQuery = replaceParametersInQuery?.Invoke(parameters, sqlQuery);
        }

        ResultSet resultSet =
          DataContext.Current.ActionProcedures
            .PassthroughSqlActionTable(
              owner,
              executionOptions,
              sqlQuery,
              parameters);

        if (resultSet == null)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgencfv001",
            DataContext.Current.Translations.fenladex_could_not_get_result_of_query);
        }

        // With server ordering a plain Dictionary is used; otherwise SortedDictionary orders the
        // entries by code string.
        if (DataContext.Current.GetConnectionManager(owner, executionOptions).SupportsOrdering)
        {
          keyValues = new Dictionary<string, object>();
        }
        else
        {
          keyValues = new SortedDictionary<string, object>();
        }

        // Checks before any row is added. Codes are compared as strings, null or empty ones under
        // one translated placeholder, and at most 10 duplicated codes, sorted, are listed in the
        // error.
        var checkDuplicatesKeys =
          resultSet.Data
            .GroupBy(g => DataBasicUtility.ConvertToString(owner, executionOptions, g[codeFieldPosition]).IfNullOrEmpty(DataContext.Current.Translations.fenladex_ug_dbnull))
            .Where(r => r.Count() > 1)
            .OrderBy(aa => aa.Key)
            .Select(aa => aa.Key)
            .Take(10);

        // A duplicate aborts the fetch. keyValues is already the new, empty dictionary, while the
        // binding source still holds the previous one.
        if (checkDuplicatesKeys.Any())
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgencfv002",
            DataContext.Current.Translations.fenladex_cannot_add_duplicate_keys.FormatSafe(10, StringifyFormat.JoinNull(Environment.NewLine, checkDuplicatesKeys)));
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"There are no duplicates in value chooser with {resultSet.Data.Count:N0} values.", "itgencfv011", quantity: resultSet.Data.Count);

        long pos = 0;

        foreach (ISparseArray aa in resultSet.Data)
        { 
          // A null or empty code cannot be a key, so the fetch stops with a system error.
          string key = DataBasicUtility.ConvertToString(owner, executionOptions, aa[codeFieldPosition]);

          if (String.IsNullOrEmpty(key))
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgencfv017",
              "Missing key.");
          }

          try
          {
            // A failure here is wrapped with the key, the number of rows added so far and the code
            // column position, both in the message and in Data.
            keyValues.AddSafe(
              owner,
              executionOptions,
              key,
              aa[valueFieldPosition]);

            // Counts the rows added successfully, so on failure it equals the zero-based index of
            // the failing row.
            pos++;
          }
          catch (Exception ex)
          {
            var exOuter = new ValidationException(
              owner,
              executionOptions,
              "itgencfv006",
              DataContext.Current.Translations.fenladex_cfv006_user_message_par3.FormatSafe(key, pos, codeFieldPosition),
              innerException: ex);

            exOuter.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-choose-field-value-add-key", key);
            exOuter.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-choose-field-value-add-row", pos);
            exOuter.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-choose-field-value-add-code-column", codeFieldPosition);

            throw exOuter;
          }
        }

        // An empty dictionary is replaced by its type, so the grid keeps its columns but shows no
        // rows.
        if (keyValues.Count > 0)
        {
          keyValuePairBindingSource.DataSource = keyValues;
        }
        else
        {
          keyValuePairBindingSource.DataSource = keyValues.GetType();
        }

        // Probeer de eerder ingetypte ingave terug te schrijven, zodat deze geselecteerd wordt voor de
        // gebruiker.
        //
        if (searchKey != null)
        {
          // Rows are compared with the code by exact, case-sensitive string equality; the first
          // match is selected and scrolled into view.
          searchKey = Convert.ToString(searchKey);

          foreach (DataGridViewRow row in dataGridView1.Rows)
          {
            object item = row.DataBoundItem;

            if (item != null && item is KeyValuePair<string, object>)
            {
              KeyValuePair<string, object> pair = (KeyValuePair<string, object>)item;

              if (searchKey.Equals(pair.Key))
              {
                row.Selected = true;
                dataGridView1.FirstDisplayedScrollingRowIndex = row.Index;
                break;
              }
            }
          }
        }
        else if (keyValues.Count == 1)
        {
          // Without a previous value, a single result row is preselected; its SelectionChanged
          // sets SelectedValue, so OK returns it.
          dataGridView1.Rows[0].Selected = true;
          dataGridView1.FirstDisplayedScrollingRowIndex = 0;
        }
      }
      catch (Exception ex)
      {
        // Attaches the search text and the SQL to any exception that ends the fetch before
        // reporting it; the form stays open.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-choose-field-value-search-text", searchText);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-choose-field-value-sql-query", sqlQuery);

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void SearchBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, message: "Search worker completed.", "itgencfv012");
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void SearchBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        // The fetch touches controls, so it is invoked synchronously on the UI thread from this
        // pool thread, and the worker stays busy until it ends.
        if (IsHandleCreated)
        {
          Invoke(new MethodInvoker(KeepRefetchingUntilManualActionCompleted));
        }
        else
        {
          // Without a handle nothing can be invoked; the flag lets HandleCreated fetch later.
          searchTextChangeDetected = true;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void SearchTextUnchangedPeriodChecker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        // Runs on the UI thread after each 500 ms sleep.
        if (DateTime.UtcNow > nextRefreshDateTime)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Waiting done. Apply search filter.",
            "itgencfv014");
          
          RefetchListitems();
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message: "Waiting done. Keep waiting.",
            "itgencfv015");

          // Restarting from its own completion handler works because the worker is no longer busy
          // at this point.
          searchTextUnchangedPeriodChecker.RunWorkerAsync();
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void SearchTextUnchangedPeriodChecker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, message: "Start waiting to apply search.", "itgencfv016");

        // Blocks only the pool thread, so the UI stays responsive, and further typing can move the
        // deadline during the wait.
        Thread.Sleep(500);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void searchModeComboBox_SelectedValueChanged(object sender, EventArgs e)
    {
      try
      {
        // The placeholder counts as filled here; the fetch then treats it as no filter.
        if (!String.IsNullOrEmpty(searchTextBox.Text))
        {
          PoliticallyRefetchListitems();
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void searchMagnifierPictureBox_MouseHover(object sender, EventArgs e)
    {
      try
      {
        if (String.IsNullOrEmpty(searchTextBox.Text) == false &&
            searchTextBox.Text != searchDescriptionInActiveLanguage)
        {
          // The highlighted clear icon appears only when there is real search text; MouseLeave
          // restores the plain one.
          searchMagnifierPictureBox.Image = Resources.x_hover_18;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void searchMagnifierPictureBox_MouseLeave(object sender, EventArgs e)
    {
      try
      {
        if (String.IsNullOrEmpty(searchTextBox.Text) == false &&
            searchTextBox.Text != searchDescriptionInActiveLanguage)
        {
          searchMagnifierPictureBox.Image = Resources.x_18;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void searchMagnifierPictureBox_Click(object sender, EventArgs e)
    {
      try
      {
        // Starts the same debounced fetch as typing and leaves the text as it is.
        PoliticallyRefetchListitems();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    void KeepRefetchingUntilManualActionCompleted()
    {
      do
      {
        // Each pass clears the flag, fetches, and repeats while a request raised the flag during
        // that pass.
        searchTextChangeDetected = false;

        FinishFetchLists(executionOptions);

        if (searchTextChangeDetected)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Search results need refetch.", "itgencfv013");
        }

      } while (searchTextChangeDetected);
    }
  }
}

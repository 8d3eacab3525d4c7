/*
 * Shows a dialog that lets the user pick one value from a list read from the database, narrowed by
 * words typed into a filter box. The caller passes field, table and sort expressions to
 * SetDataSource; they are put into a SQL query as written, and loadValues binds the rows to the
 * grid as code/value pairs. Typing is debounced: each change pushes lastSearch one second ahead,
 * and a delay worker keeps sleeping until that moment has passed before it starts the load worker.
 * The load worker hands loadValues back to the UI thread through Invoke. The key of the chosen row
 * is kept in selectedValue and read through SelectedValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    public class ChooseFieldValueForm : Form
    {
        /// <summary>
        /// These expressions are inserted into the SQL text unchanged, so they must be column,
        /// table and sort expressions that the active database accepts.
        /// </summary>
        private String listCodeField = null;
        private String listValueField = null;
        private String listSource = null;
        private String fieldCode = null;
        private String fieldDescription = null;
        private String listSortExpression = null;

        /// <summary>
        /// Maps each row's code, as a string, to its value column. It is rebuilt on every load and
        /// bound to the grid, so each code can appear only once.
        /// </summary>
        private Dictionary<String, Object> listedItemContents;
        /// <summary>
        /// The earliest time a debounced reload may run, set one second after the latest filter
        /// change.
        /// </summary>
        private DateTime lastSearch;

        /// <summary>
        /// The load worker, whose DoWork marshals the whole load onto the UI thread and stays busy
        /// until it ends.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// The debounce worker, which only sleeps; its completion handler decides whether to reload
        /// or to sleep again.
        /// </summary>
        private BackgroundWorker backgroundWorkerDelay;

        /// <summary>
        /// Set when a load is wanted but the window handle does not exist yet, so the HandleCreated
        /// handler runs it; a load pass that finds it set again repeats.
        /// </summary>
        private Boolean isRefreshAfterCreate = false;

        /// <summary>
        /// Guards programmatic changes to the filter text, so the TextChanged they raise does not
        /// restyle the box while it is being changed.
        /// </summary>
        private Boolean isDisplaying = false;
        /// <summary>
        /// Starts as the caller's current value, then follows the grid selection; loadValues uses
        /// it to select the same row again after a reload.
        /// </summary>
        private String selectedValue = null;
        /// <summary>
        /// Placeholder text shown in gray italic when the box is empty and unfocused; text equal to
        /// it is treated as no filter at all.
        /// </summary>
        private String defaultFilter;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.PictureBox filterPicture;
        private System.Windows.Forms.TextBox filterText;
        private System.Windows.Forms.DataGridView listedItemContent;
        private System.Windows.Forms.BindingSource listedItemBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn keyDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn;

        public ChooseFieldValueForm()
        {
            // Designer controls must exist before the texts and workers below are attached to
            // them.
            InitializeComponent();

            listedItemContents = new Dictionary<string, object>();

            // The window title set here is replaced by SetDataSource once field details are known.
            this.Icon = Utility.Current.ApplicationIcon;

            this.Text =
                string.Format(
                    Lookups.Resources2.WindowNameFormat,
                    Utility.Current.ApplicationName,
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_choose_a_value_form
                    );
            this.buttonOk.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_ok_button;
            this.buttonCancel.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cancel_button;

            // The workers are created here and not in the designer code, and their events are
            // wired by hand.
            backgroundWorkerDelay = new System.ComponentModel.BackgroundWorker();

            backgroundWorkerDelay.DoWork += this.backgroundWorkerDelay_DoWork;
            backgroundWorkerDelay.RunWorkerCompleted += this.backgroundWorkerDelay_RunWorkerCompleted;

            backgroundWorker = new System.ComponentModel.BackgroundWorker();

            backgroundWorker.DoWork += this.backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += this.backgroundWorker_RunWorkerCompleted;

            // Loading is deferred until a handle exists, because the load worker needs Invoke,
            // which requires a window handle; SetDataSource sets the flag this checks.
            this.HandleCreated += (s1, e1) =>
                {
                    if (isRefreshAfterCreate)
                    {
                        backgroundWorkerRefresh_DoWork();
                    }
                };

            // The designer header texts are replaced by translated ones; both columns bind to the
            // Key and Value of the listed pairs.
            this.columnCode.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_code;
            this.columnDescription.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_description;

            // Filter text equal to this string counts as empty everywhere in the form.
            this.defaultFilter = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_search;
        }

        /// <summary>
        /// Stores the query settings and the current value, then updates the title and filter box;
        /// the list itself loads when the handle is created or through the filter-change path.
        /// </summary>
        public void SetDataSource(String fieldCode, String fieldDescription, String listCodeField, String listValueField, String listSource, String listSortExpression, String currentValue)
        {
            this.fieldCode = fieldCode;
            this.fieldDescription = fieldDescription;
            this.listCodeField = listCodeField;
            this.listValueField = listValueField;
            this.listSource = listSource;
            this.listSortExpression = listSortExpression;

            this.selectedValue = currentValue;

            SetDataSource();
        }

        /// <summary>
        /// Builds the title from whichever of the description and code are present, for example
        /// description "Country" and code "CNTRY" give "Country - CNTRY".
        /// </summary>
        private void SetDataSource()
        {
            if (!string.IsNullOrEmpty(this.fieldCode))
            {
                if (!string.IsNullOrEmpty(this.fieldDescription))
                {
                    this.Text =
                        Utility.Current.FormatWindowTitle(
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_choose_a_value_form,
                            String.Format("{0} - {1}",
                                fieldDescription,
                                fieldCode
                                )
                            );
                }
                else
                {
                    this.Text =
                        Utility.Current.FormatWindowTitle(
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_choose_a_value_form,
                            fieldCode
                            );
                }
            }
            else
            {
                // With no code, the description alone is used, and with neither a fixed text is
                // used.
                if (!string.IsNullOrEmpty(fieldDescription))
                {
                    this.Text =
                        Utility.Current.FormatWindowTitle(
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_choose_a_value_form,
                            fieldDescription
                            );
                }
                else if (!string.IsNullOrEmpty(fieldCode))
                {
                    this.Text =
                        Utility.Current.FormatWindowTitle(
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_choose_a_value_form,
                            fieldCode
                            );
                }
                else
                {
                    this.Text =
                        Utility.Current.FormatWindowTitle(
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_choose_a_value_form,
                            Lookups.StringHolder.Text
                            );
                }
            }

            // Putting the current value in the filter box makes the first load filtered by it.
            // Setting Text raises TextChanged, which runs FiltersChanged.
            this.filterText.Text = selectedValue;

            // Asks the HandleCreated handler to run the first load.
            this.isRefreshAfterCreate = true;
        }

        /// <summary>
        /// Holds the key of the last selected or double-clicked row, or the value given to
        /// SetDataSource if no row was ever chosen; it does not depend on the dialog result.
        /// </summary>
        public String SelectedValue
        {
            get { return selectedValue; }
        }

        private void listedItemContent_SelectionChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected and the first entry is that row.
            if (this.listedItemContent.SelectedRows.Count > 0)
            {
                DataGridViewRow selectedRow = this.listedItemContent.SelectedRows[0];

                Object row = selectedRow.DataBoundItem;
                if (row != null)
                {
                    // Avoid the empty line.
                    if (row as KeyValuePair<String, Object>? != null)
                    {
                        KeyValuePair<String, Object> s = (KeyValuePair<String, Object>)row;
                        selectedValue = s.Key;
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking a data row picks its key and closes with OK; a row index of -1 is the
        /// header row and is ignored.
        /// </summary>
        private void listedItemContent_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataGridViewRow selectedRow = this.listedItemContent.Rows[e.RowIndex];

                Object row = selectedRow.DataBoundItem;
                if (row != null)
                {
                    // Avoid the empty line.
                    if (row as KeyValuePair<string, object>? != null)
                    {
                        KeyValuePair<String, Object> s = (KeyValuePair<String, Object>)row;

                        selectedValue = s.Key;

                        this.DialogResult = DialogResult.OK;

                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// TextChanged handler: it restyles the box, then shows the clear icon and reloads for real
        /// filter text, or shows the magnifier when the placeholder is present.
        /// </summary>
        private void FiltersChanged(object sender, System.EventArgs e)
        {
            try
            {
                // This may itself swap an empty, unfocused box to the placeholder, so the check
                // below reads the text as it is afterwards.
                checkDefaultValues();

                if (filterText.Text != defaultFilter)
                {
                    filterPicture.Image = Lookups.Resources2.CloseIcon18;

                    refreshValues();
                }
                else
                {
                    filterPicture.Image = Lookups.Resources2.search_magnifier_18;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Keeps the placeholder consistent: an empty, unfocused box gets the gray italic
        /// placeholder, and any other state gets black regular text. It does nothing before the
        /// handle exists or while a programmatic change is under way.
        /// </summary>
        private void checkDefaultValues()
        {
            try
            {
                if (isDisplaying)
                    return;
                if (!this.IsHandleCreated)
                    return;

                isDisplaying = true;

                if (String.IsNullOrEmpty(filterText.Text))
                {
                    if (!filterText.Focused)
                    {
                        // Setting the text here raises TextChanged again; the isDisplaying flag
                        // makes that nested call skip the restyling.
                        filterText.Text = defaultFilter;
                        filterText.ForeColor = Color.DarkGray;
                        filterText.Font = new System.Drawing.Font(filterText.Font, FontStyle.Italic);
                    }
                    else
                    {
                        filterText.ForeColor = Color.Black;
                        filterText.Font = new System.Drawing.Font(filterText.Font, FontStyle.Regular);                    
                    }
                }
                else
                {
                    filterText.ForeColor = Color.Black;
                    filterText.Font = new System.Drawing.Font(filterText.Font, FontStyle.Regular);
                }

                isDisplaying = false;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Removes the placeholder when the box gets focus. The resulting TextChanged sees empty
        /// text, which differs from the placeholder, so it starts a reload with no filter.
        /// </summary>
        private void filterText_Enter(object sender, System.EventArgs e)
        {
            try
            {
                if (filterText.Text == defaultFilter)
                {
                    isDisplaying = true;
                    filterText.Text = String.Empty;
                    filterText.ForeColor = Color.Black;
                    filterText.Font = new System.Drawing.Font(filterText.Font, FontStyle.Regular);
                    isDisplaying = false;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Puts the placeholder back when the box is left empty; the TextChanged this raises sees
        /// the placeholder and does not reload.
        /// </summary>
        private void filterText_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (filterText.Text == string.Empty)
                {
                    isDisplaying = true;
                    filterText.Text = defaultFilter;
                    filterText.ForeColor = Color.DarkGray;
                    filterText.Font = new System.Drawing.Font(filterText.Font, FontStyle.Italic);
                    isDisplaying = false;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Debounces reloads. For example, a key typed at t=0 sets lastSearch to 1.0 s and starts
        /// the delay worker, which wakes at 1.0. A key at 0.5 moves lastSearch to 1.5, so the
        /// worker sleeps again until 2.0 and only then reloads.
        /// </summary>
        private void refreshValues()
        {
            try
            {
                this.lastSearch = System.DateTime.Now.AddSeconds(1.0);
                // While the delay worker is busy, only lastSearch moves, and the running worker
                // picks up the later time. Without a handle nothing is started, and only the trace
                // line below is written.
                if (!backgroundWorkerDelay.IsBusy)
                {
                    if (this.IsHandleCreated)
                    {
                        backgroundWorkerDelay.RunWorkerAsync();
                        return;
                    }
                }
                
                System.Diagnostics.Trace.WriteLine(string.Format("[{0}][refreshValues] started.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Starts the load worker from the UI thread. If it is already busy or there is no handle,
        /// it writes a trace line and clears the pending-after-create request.
        /// </summary>
        private void backgroundWorkerRefresh_DoWork()
        {
            try
            {
                if (!backgroundWorker.IsBusy)
                {
                    if (this.IsHandleCreated)
                    {
                        backgroundWorker.RunWorkerAsync();
                        return;
                    }
                }

                System.Diagnostics.Trace.WriteLine(string.Format("[{0}][backgroundWorkerRefresh_DoWork] Thread ending.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));

                isRefreshAfterCreate = false;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. The flag is cleared before each pass, so a request
        /// raised while loadValues runs causes one more pass.
        /// </summary>
        private void refreshValues2()
        {
            do
            {
                isRefreshAfterCreate = false;

                loadValues();

                if (isRefreshAfterCreate)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("[{0}][refreshValues2] refresh requested, repeating.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));
                }
            }
            while (isRefreshAfterCreate);
        }

        /// <summary>
        /// Builds and runs the query, then rebinds the grid. For code "code", value "name", source
        /// "items" and filter "Ab cd", the SQL is SELECT code, name FROM items WHERE 1 = 1 AND
        /// (LOWER(code) LIKE p1 OR LOWER(name) LIKE p1) AND (LOWER(code) LIKE p2 OR LOWER(name)
        /// LIKE p2) ORDER BY name. Here p1 and p2 are SqlParameterFormat filled with 1 and 2, with
        /// the values "%ab%" and "%cd%".
        /// </summary>
        private void loadValues()
        {
            try
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[{0}][loadValues] started.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));

                // The earlier selection is captured before rebinding, because selection events
                // raised while the grid refills overwrite selectedValue.
                String previousValue = selectedValue;

                StringBuilder sqlBasesSb = new StringBuilder();

                // The query we will run.
                sqlBasesSb.AppendFormat("SELECT {0}", listCodeField);

                // When only the code column is selected, indexValue stays 0, so each pair's value
                // is the code itself.
                int indexCode = 0;
                int indexValue = 0;

                // A single selected column needs no separate code column, since the description
                // column already shows it.
                if (listCodeField == listValueField)
                {
                    // Select one time.
                    this.columnCode.Visible = false;
                }
                else if (!string.IsNullOrEmpty(listValueField))
                {
                    sqlBasesSb.AppendFormat(", {0}", listValueField);

                    indexValue = 1;

                    this.columnCode.Visible = true;
                }
                else
                {
                    this.columnCode.Visible = false;
                }

                // The always-true condition lets every filter term be appended uniformly with AND.
                sqlBasesSb.AppendFormat(" FROM {0} WHERE 1 = 1", listSource);

                // Optionally filter based on expression typed by user.
                Draritix.Data.ParameterList pl = new Draritix.Data.ParameterList();

                if (!string.IsNullOrEmpty(filterText.Text))
                {
                    if (filterText.Text != defaultFilter)
                    {
                        // Both the terms and the columns are lowercased, so matching ignores case.
                        // Every term must match, and each term may match either the code or the
                        // value.
                        string filterTextToUse = filterText.Text.ToLower();

                        string[] terms = filterTextToUse.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        if (terms != null)
                        {
                            if (terms.Length > 0)
                            {
                                // Number the parameters starting with 1.
                                int parameterNumber = 1;

                                foreach (String d in terms)
                                {
                                    sqlBasesSb.AppendFormat(" AND (LOWER({0}) LIKE {1}", listCodeField, string.Format(Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat, null, parameterNumber));

                                    if (listCodeField == listValueField)
                                    {
                                        // Select one time.
                                    }
                                    else if (!string.IsNullOrEmpty(listValueField))
                                    {
                                        sqlBasesSb.AppendFormat(" OR LOWER({0}) LIKE {1}", listValueField, string.Format(Draritix.Producer.Data.DataContext.Current.ConnectionManager.ActiveConnectionProvider.SqlParameterFormat, null, parameterNumber));
                                    }

                                    sqlBasesSb.Append(")");

                                    // Each term becomes one numbered parameter wrapped in %
                                    // wildcards, which the code and value tests of that term
                                    // share.
                                    pl.Add(parameterNumber, string.Format("%{0}%", d));

                                    parameterNumber += 1;
                                }
                            }
                        }
                    }
                }

                // The caller's sort expression wins; otherwise rows sort by the value column when
                // there is a separate one, else by the code.
                sqlBasesSb.Append(" ORDER BY ");

                if (!string.IsNullOrEmpty(listSortExpression))
                {
                    sqlBasesSb.Append(listSortExpression);
                }
                else if (listCodeField != listValueField && !string.IsNullOrEmpty(listValueField))
                {
                    sqlBasesSb.Append(listValueField);
                }
                else
                {
                    sqlBasesSb.Append(listCodeField);
                }

                String sqlBaseValues = sqlBasesSb.ToString();

                // The rows come back as object arrays, with columns in select order, so indexCode
                // and indexValue address them.
                List<Object[]> baseValues =
                    (List<Object[]>)Draritix.Producer.Data.DataContext.Current.ActionProcedures.PassthroughSqlActionTable(sqlBaseValues, pl).Result;

                listedItemContents = new Dictionary<String, Object>();

                StringBuilder duplicates = new StringBuilder();

                // Any key whose Add fails, such as a repeated code, is collected. After the loop
                // one exception lists them all, so the grid keeps its previous rows.
                foreach (Object[] row in baseValues)
                {
                    string k = DataUtility.ConvertToString(row[indexCode]);

                    try
                    {
                        listedItemContents.Add(
                            k, row[indexValue]
                        );
                    }
                    catch (Exception)
                    {
                        duplicates.AppendLine(k);
                    }                    
                }
                
                if (duplicates.Length > 0)
                {
                    throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_add_duplicate_keys, duplicates.ToString()));
                }

                // Rebinding replaces every grid row with the new pairs.
                listedItemBindingSource.DataSource = listedItemContents;

                // Check whether the previously selected value is still listed.

                if (previousValue != null)
                {
                    previousValue = Convert.ToString(previousValue);

                    // If the previous selection is reachable, select it.
                    foreach (DataGridViewRow row in listedItemContent.Rows)
                    {
                        Object listedRow = row.DataBoundItem;

                        if (listedRow != null)
                        {
                            // Avoid the empty line.
                            if (listedRow as KeyValuePair<string, object>? != null)
                            {
                                KeyValuePair<String, Object> s = (KeyValuePair<String, Object>)listedRow;

                                if (previousValue.Equals(s.Key))
                                {
                                    row.Selected = true;
                                    listedItemContent.FirstDisplayedScrollingRowIndex = row.Index;
                                    break;
                                }
                            }
                        }
                    }
                }
                else  if (listedItemContents.Count == 1)
                {
                    listedItemContent.Rows[0].Selected = true;
                    listedItemContent.FirstDisplayedScrollingRowIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }
        
        /// <summary>
        /// Completion only traces; the real work already ran on the UI thread inside DoWork.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(System.Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[{0}][backgroundWorker_RunWorkerCompleted] ended.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }            
        }

        /// <summary>
        /// Runs on a pool thread. Invoke blocks it until refreshValues2 finishes on the UI thread,
        /// so the worker stays busy for the whole load and overlapping loads cannot start.
        /// </summary>
        private void backgroundWorker_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MethodInvoker mi;

            try
            {
                if (this.IsHandleCreated)
                {
                    mi = new MethodInvoker(refreshValues2);

                    Object t = this.Invoke(mi);

                    return;
                }

                // Window handle not yet created; wait for it to show and then do a refresh.
                this.isRefreshAfterCreate = true;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false);
            }
        }

        /// <summary>
        /// Runs on the thread that started the worker, normally the UI thread. It reloads once the
        /// quiet second has passed, otherwise it sleeps another second.
        /// </summary>
        private void backgroundWorkerDelay_RunWorkerCompleted(System.Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (System.DateTime.Now > lastSearch)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("[{0}][backgroundWorkerDelay_RunWorkerCompleted] ended, refreshing.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));

                    backgroundWorkerRefresh_DoWork();
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("[{0}][backgroundWorkerDelay_RunWorkerCompleted] ended, delaying.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));

                    backgroundWorkerDelay.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// The one-second sleep matches the second that refreshValues adds to lastSearch.
        /// </summary>
        private void backgroundWorkerDelay_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {                     
                System.Diagnostics.Trace.WriteLine(string.Format("[{0}][backgroundWorkerDelay_DoWork] started.", System.DateTime.Now.ToString("hh:mm:ss.fff"), ""));

                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// The clear icon acts only when real filter text is present. Emptying the text may swap in
        /// the placeholder if the box is unfocused, and then FiltersChanged does not reload, so the
        /// unfiltered reload is started here explicitly.
        /// </summary>
        private void filterPicture_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(filterText.Text) && filterText.Text != defaultFilter)
                {
                    filterText.Text = String.Empty;
                    refreshValues();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// On hover, the hover variant of the clear icon is shown, but only while a real filter is
        /// active.
        /// </summary>
        private void filterPicture_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(filterText.Text) && filterText.Text != defaultFilter)
                {
                    filterPicture.Image = Lookups.Resources2.x_hover_18;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Restores the normal clear icon when the pointer leaves, again only with an active
        /// filter.
        /// </summary>
        private void filterPicture_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(filterText.Text) && filterText.Text != defaultFilter)
                {
                    filterPicture.Image = Lookups.Resources2.CloseIcon18;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Disposes the designer container, which holds the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid does not generate columns and shows the code and description
        /// columns bound to Key and Value. OK and Cancel are the accept and cancel buttons, and the
        /// event handlers above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFieldValueForm));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.filterPicture = new System.Windows.Forms.PictureBox();
            this.filterText = new System.Windows.Forms.TextBox();
            this.listedItemContent = new System.Windows.Forms.DataGridView();
            this.listedItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.keyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.filterPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listedItemContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listedItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(316, 326);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(397, 326);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // filterPicture
            // 
            this.filterPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filterPicture.BackColor = System.Drawing.Color.White;
            this.filterPicture.Image = ((System.Drawing.Image)(resources.GetObject("filterPicture.Image")));
            this.filterPicture.Location = new System.Drawing.Point(452, 13);
            this.filterPicture.Name = "filterPicture";
            this.filterPicture.Size = new System.Drawing.Size(18, 18);
            this.filterPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.filterPicture.TabIndex = 1;
            this.filterPicture.TabStop = false;
            this.filterPicture.Click += new System.EventHandler(this.filterPicture_Click);
            this.filterPicture.MouseLeave += new System.EventHandler(this.filterPicture_MouseLeave);
            this.filterPicture.MouseHover += new System.EventHandler(this.filterPicture_MouseHover);
            // 
            // filterText
            // 
            this.filterText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.filterText.Location = new System.Drawing.Point(12, 12);
            this.filterText.Name = "filterText";
            this.filterText.Size = new System.Drawing.Size(460, 20);
            this.filterText.TabIndex = 0;
            this.filterText.TextChanged += new System.EventHandler(this.FiltersChanged);
            this.filterText.Enter += new System.EventHandler(this.filterText_Enter);
            this.filterText.Leave += new System.EventHandler(this.filterText_Leave);
            // 
            // listedItemContent
            // 
            this.listedItemContent.AllowUserToAddRows = false;
            this.listedItemContent.AllowUserToDeleteRows = false;
            this.listedItemContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listedItemContent.AutoGenerateColumns = false;
            this.listedItemContent.BackgroundColor = System.Drawing.Color.White;
            this.listedItemContent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.listedItemContent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnCode,
            this.columnDescription});
            this.listedItemContent.DataSource = this.listedItemBindingSource;
            this.listedItemContent.Location = new System.Drawing.Point(12, 38);
            this.listedItemContent.MultiSelect = false;
            this.listedItemContent.Name = "listedItemContent";
            this.listedItemContent.ReadOnly = true;
            this.listedItemContent.RowHeadersVisible = false;
            this.listedItemContent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.listedItemContent.Size = new System.Drawing.Size(460, 282);
            this.listedItemContent.TabIndex = 2;
            this.listedItemContent.SelectionChanged += new System.EventHandler(this.listedItemContent_SelectionChanged);
            this.listedItemContent.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listedItemContent_CellDoubleClick);
            // 
            // listedItemBindingSource
            // 
            this.listedItemBindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, object>);
            // 
            // keyDataGridViewTextBoxColumn
            // 
            this.keyDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.keyDataGridViewTextBoxColumn.DataPropertyName = "Key";
            this.keyDataGridViewTextBoxColumn.FillWeight = 30F;
            this.keyDataGridViewTextBoxColumn.HeaderText = "Key";
            this.keyDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.keyDataGridViewTextBoxColumn.Name = "keyDataGridViewTextBoxColumn";
            this.keyDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // valueDataGridViewTextBoxColumn
            // 
            this.valueDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.valueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            this.valueDataGridViewTextBoxColumn.HeaderText = "Value";
            this.valueDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.valueDataGridViewTextBoxColumn.Name = "valueDataGridViewTextBoxColumn";
            this.valueDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // columnCode
            // 
            this.columnCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnCode.DataPropertyName = "Key";
            this.columnCode.FillWeight = 30F;
            this.columnCode.HeaderText = "Key";
            this.columnCode.MinimumWidth = 50;
            this.columnCode.Name = "columnCode";
            this.columnCode.ReadOnly = true;
            // 
            // columnDescription
            // 
            this.columnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnDescription.DataPropertyName = "Value";
            this.columnDescription.HeaderText = "Value";
            this.columnDescription.MinimumWidth = 100;
            this.columnDescription.Name = "columnDescription";
            this.columnDescription.ReadOnly = true;
            // 
            // ChooseFieldValueForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.listedItemContent);
            this.Controls.Add(this.filterPicture);
            this.Controls.Add(this.filterText);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseFieldValueForm";
            this.Text = "ChooseFieldValueForm";
            ((System.ComponentModel.ISupportInitialize)(this.filterPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listedItemContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listedItemBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Shows the displayed parameters from a workbook's settings in an editable table and saves the
 * edited settings back when the dialog is accepted. SetDataSource stores the workbook, takes a
 * serialized copy of the settings and builds one row per parameter. Each text box carries its
 * parameter in Tag, so typing or picking a value from a list button writes into that parameter
 * object. On closing with OK, the copy is compared with the cached settings by serialized text. If
 * they differ, saveIfNecessary puts the copy into the model cache, saves the repository and reads
 * it back; a failed save keeps the form open.
 */
using Draritix.Producer.Windows.Forms;

using Draritix.Producer.Data;

using System;
using System.Windows.Forms;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using AboutDialogs;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Formulier voor wijzigen van invoerparameters.
    /// </summary>
    public partial class EditParametersForm : Form
    {

        #region Private fields

        /// <summary>
        /// Database instellingen.
        /// </summary>
        iea_database_v database;

        /// <summary>
        /// Werkboek.
        /// </summary>
        Workbook book;

        #endregion Private fields

        #region Public constructors

        /// <summary>
        /// Formulier voor wijzigen van invoerparameters.
        /// </summary>
        public EditParametersForm()
        {
            // Any exception during setup is passed to HandleUnexpectedException, so the form is
            // still created, possibly only partly set up.
            try
            {
                InitializeComponent();

                Icon = Utility.Current.ApplicationIcon;

                // The title combines the application name with the translated form name, using the
                // format from Resources2.
                Text = String.Format(Resources2.WindowNameFormat, Utility.Current.ApplicationName, DataContext.Current.Translations.fenladex_edit_parameters_form);

                this.okayButton.Text = DataContext.Current.Translations.fenladex_ok_button;
                this.cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;

            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        } // EditParametersForm(..)

        #endregion Public constructors

        #region Public methods

        /// <summary>
        /// Set data.
        /// </summary>
        public void SetDataSource(iea_database_v settings, Workbook document)
        {
            // This must be called before the form is shown, because fillPanel and the closing
            // handler both rely on book and database.
            try
            {
                book = document;
                // Edits go into this copy, so the caller's settings object stays unchanged until
                // saveIfNecessary stores the copy in the cache.
                database = getCopy(settings);
                fillPanel();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        } // SetDataSource(..)

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Geeft eerst diepe kopie van instellingen.
        /// </summary>
        private iea_database_v getCopy(iea_database_v a)
        {
            // The closing handler also compares settings by their Serialize output, so a copy made
            // this way matches its source until a value is edited.
            return iea_database_v.Deserialize(a.Serialize());
        } // getCopy(..)

        /// <summary>
        /// Vul paneel met melding of velden.
        /// </summary>
        private void fillPanel()
        {
            try
            {
                // Layout is suspended while many controls are added and is resumed in the finally
                // block, even if building the rows fails.
                SuspendLayout();

                // Clearing first means a repeated call rebuilds the panel instead of adding a
                // second table.
                panel.Controls.Clear();

                List<iea_parameters_v> parameters = Utility.Current.GetParameters(database);

                // Only parameters with the display flag set are shown. They are ordered by sorting
                // order, with null counted as 0, and then by description. For example, orders
                // null, 2 and 0 give the two zero-ranked rows first, sorted by description,
                // followed by the row with order 2.
                iea_parameters_v[] selectedParameters = parameters.Where(a => a.prr_display_flag).OrderBy(a => a.prr_sorting_order ?? 0).ThenBy(a => a.prr_description).ToArray();

                int tabIndex = 0;

                if (selectedParameters == null ||
                    selectedParameters.FirstOrDefault() == null)
                {
                    // When no parameter is flagged for display, a single message label takes the
                    // place of the table.
                    Label geen = new Label();

                    panel.Controls.Add(geen);

                    geen.Text = DataContext.Current.Translations.fenladex_there_are_no_parameters_to_edit;
                }
                else
                {
                    TableLayoutPanel table = new TableLayoutPanel();

                    panel.Controls.Add(table);

                    table.Dock = DockStyle.Fill;

                    // The four column widths add up to 100 percent. Column 3 holds the value box,
                    // and column 4 holds a list button or extra room for that box.
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23F));
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23F));
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27F));
                    table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27F));

                    // The header is row 0. Parameter rows therefore start at curRow 1.
                    int row = table.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    Label c1 = new Label();

                    table.Controls.Add(c1, 0, row);

                    c1.Text = DataContext.Current.Translations.fenladex_description;

                    c1.Font = new Font(c1.Font, FontStyle.Bold);

                    Label c2 = new Label();

                    table.Controls.Add(c2, 1, row);

                    c2.Text = DataContext.Current.Translations.fenladex_default_value;

                    c2.Font = new Font(c2.Font, FontStyle.Bold);

                    Label c4 = new Label();

                    table.Controls.Add(c4, 2, row);

                    c4.Text = DataContext.Current.Translations.fenladex_value;

                    c4.Font = new Font(c4.Font, FontStyle.Bold);

                    // The value header spans both value columns, matching rows whose text box
                    // covers columns 3 and 4.
                    table.SetColumnSpan(c4, 2);

                    int curRow = 1;

                    foreach (iea_parameters_v par in selectedParameters)
                    {
                        int r = table.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                        Label l1 = new Label();

                        table.Controls.Add(l1, 0, curRow);

                        l1.Margin = new Padding(15, 8, 15, 8);

                        l1.Text = par.prr_description;

                        Label l2 = new Label();

                        table.Controls.Add(l2, 1, curRow);

                        l2.Margin = new Padding(15, 8, 15, 8);

                        l2.Text = par.prr_default_value;

                        TextBox l = new TextBox();

                        table.Controls.Add(l, 2, curRow);

                        l.Anchor = AnchorStyles.Right |
                                   AnchorStyles.Left;

                        // The box shows the current value, or the default when the current value
                        // is null or empty.
                        l.Text = !String.IsNullOrEmpty(par.prr_current_value) ? par.prr_current_value : par.prr_default_value;

                        // Tab order follows the rows: each text box comes first, then its list
                        // button if it has one.
                        l.TabIndex = tabIndex++;

                        // Tag ties the box to its parameter, so itemChanged and fillList can find
                        // the parameter to update or look up.
                        l.Tag = par;

                        // The handler is attached after the initial Text is set, so filling the
                        // box does not write the default into prr_current_value. Only a real edit
                        // changes it.
                        l.TextChanged += itemChanged;

                        // Without a list source there is no button, so the text box widens to fill
                        // both value columns.
                        if (String.IsNullOrEmpty(par.prr_list_source))
                        {
                            table.SetColumnSpan(l, 2);
                        }
                        else
                        {
                            Button b = new Button();

                            table.Controls.Add(b, 3, curRow);

                            b.Margin = new Padding(15, 8, 15, 8);

                            b.Text = DataContext.Current.Translations.fenladex_list_button;

                            b.TabIndex = tabIndex++;

                            // The button keeps a reference to its text box, which fillList uses to
                            // reach both the current text and the parameter.
                            b.Tag = l;

                            b.Click += fillList;
                        }

                        curRow += 1;
                    } // foreach
                } // else
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
            finally
            {
                ResumeLayout();
                PerformLayout();
            }
        } // fillPanel(..)

        void fillList(object sender, EventArgs e)
        {
            try
            {
                Button b = sender as Button;

                if (b != null)
                {
                    TextBox t = b.Tag as TextBox;

                    if (t != null)
                    {
                        iea_parameters_v par = getParameter(t);

                        ChooseFieldValueForm f = new ChooseFieldValueForm();

                        // The chooser receives the parameter's list settings and the current text,
                        // which it can use as the starting selection.
                        f.SetDataSource(par.prr_code, par.prr_description, par.prr_list_code_field, par.prr_list_value_field, par.prr_list_source, par.prr_list_sort_expression, t.Text);

                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            // Setting Text raises TextChanged, so itemChanged stores the chosen
                            // value in the parameter.
                            t.Text = f.SelectedValue;
                        }
                    } // if
                } // if
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        } // fillList()

        void itemChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox t = sender as TextBox;

                if (t != null)
                {
                    iea_parameters_v par = getParameter(t);

                    if (par != null)
                    {
                        par.prr_current_value = t.Text;
                    }
                } // if
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        } // itemChanged()

        iea_parameters_v getParameter(TextBox t)
        {
            // Returns null when the box is null or its Tag is not a parameter, and callers check
            // for that.
            return t == null ? null : t.Tag as iea_parameters_v;
        } // getParameter()

        /// <summary>
        /// Direct beschikbaar...
        /// </summary>
        private void EditParameters_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Changes are saved only when the serialized copy differs from the cached settings and
            // the dialog result is OK. Any other result closes the form and discards the copy. If
            // an exception occurs, it is handled and the form still closes.
            try
            {
                // Validate runs validation on the focused control before the settings are
                // compared.
                bool b = Validate();

                ModelCache cache = Utility.Current.GetModelCache(book);

                iea_models_v model = Utility.Current.GetModel(database);

                // Wijzigingen te bewaren in nieuwe DataContext?
                if (!database.Serialize().Equals(cache.Settings.Serialize()))
                {
                    switch (DialogResult)
                    {
                        case DialogResult.OK:

                            // Zo ja, bewaar alles en ga direct door.
                            if (!saveIfNecessary())
                            {
                                // Cancelling the close keeps the dialog open when saving or
                                // reading back fails, so the edits are not lost.
                                e.Cancel = true;
                            } // if

                            break;
                        default:
                            // Niet bewaard dus...geen dekking...geen nieuwe cache.
                            break;
                    } // switch on dialog result.
                } // if

            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        } // EditParameters_FormClosing(..)

        private bool saveIfNecessary()
        {
            try
            {
                ModelCache cache = Utility.Current.GetModelCache(book);

                // Gebruik de nieuwe instellingen voor de cache om te kijken of er wijzigingen zijn...
                iea_database_v originalDatabase = cache.Settings;

                // The cache now holds the edited copy. This assignment stays in place even if the
                // save or reread that follows fails.
                cache.Settings = this.database;

                // The model is looked up from the edited settings so that its asked-for-parameters
                // flag is saved together with them.
                iea_models_v model = Utility.Current.GetModel(database);

                if (model != null)
                {
                    // Niet meer opnieuw vragen.
                    model.mdl_already_asked_for_parameters_flag = true;
                }

                // Bewaren fout als deze opzouten...dan is er 2* gevraagd en is de andere waarde weggegooid.
                Utility.Current.SaveWorkbookRepository(book);

                // Weer opnieuw laden voor de zekerheid.
                if (Utility.Current.ReadWorkbookRepository(book))
                {
                    // Nu weer opnieuw alles inlezen.
                    this.database = getCopy(cache.Settings);

                    // Only a successful reread returns true, after taking a fresh copy from
                    // cache.Settings. A failed reread or an exception returns false, which cancels
                    // the close.
                    return true;
                } // if
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }

            return false;
        } // saveIfNecessary()

        /// <summary>
        /// Processes dialog box keys.
        /// </summary>
        /// <param name="keyData">The key that was pressed.</param>
        /// <returns>true if the character was processed by the control; otherwise, false.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                // Escape closes the form through the normal closing handler. Other keys go to the
                // base class.
                switch (keyData)
                {
                    case Keys.Escape:

                        // Escape, sluit formulier
                        Close();

                        return true;
                } // switch

                return base.ProcessDialogKey(keyData);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }

            // False is returned when handling the key threw an exception, meaning the key is
            // treated as not processed.
            return false;
        }

        #endregion Private methods

    }
}

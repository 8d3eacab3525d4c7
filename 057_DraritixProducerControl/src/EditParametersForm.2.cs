/*
 * The dialog builds a grid of editable parameters from a deep copy of the workbook's database
 * settings and saves that copy back to the workbook when closed with OK. After construction,
 * SetDataSource must be called: it checks its arguments, stores the workbook, copies the settings
 * and calls RecreateContainer, which makes one row per displayed parameter. Each text box carries
 * its parameter object in Tag, so edit_TextChanged writes every edit into that object. A lookup
 * button carries its text box in Tag, so button_Click can open ChooseFieldValueForm and write the
 * chosen value back. On close, the workbook's model cache is reloaded; with OK, the copied
 * settings are put into the cache and saved, and a failed save keeps the dialog open.
 */
#region Using

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

#endregion Using

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Dialog to change parameter values.
    /// </summary>
    public class EditParametersForm : AdvancedForm
    {
        /// <summary>
        /// Independent copy of the caller's settings made in SetDataSource; it reaches the model
        /// cache only when OK triggers InternalBrowserSaveExecuted.
        /// </summary>
        private iea_database_v settings;
        /// <summary>
        /// Workbook whose model cache is reloaded on close and into which the settings are saved on
        /// OK.
        /// </summary>
        private Excel.Workbook document;
        /// <summary>
        /// Displayed parameters keyed by prr_code, rebuilt each time RecreateContainer runs.
        /// </summary>
        Dictionary<string, iea_parameters_v> parametersLookup;

        private IContainer components;
        private Button cancelButton;
        private Button okButton;
        private Panel panel;

        /// <summary>
        /// Initializer.
        /// </summary>
        public EditParametersForm(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
            try
            {
                // Must run before the caption assignments below, because okButton and cancelButton
                // are created here.
                InitializeComponent();

                Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

                Text =
                  StringifyFormat.FormatSafe(
                      Draritix.Producer.Control.Properties.Resources.WindowNameFormat
                    , ApplicationHelper.GetApplicationName(owner, executionOptions)
                    , DataContext.Current.Translations.fenladex_edit_parameters_form
                    );

                okButton.Text = DataContext.Current.Translations.fenladex_ok_button;
                cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;
            }
            catch (Exception ex)
            {
                // Errors are reported through the application handler instead of escaping, so the
                // form is still constructed even if the icon or captions could not be set.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Reads settings from database at initial form load.
        /// Only at a first load the content of this dialog is supposed to be recreated from the database.
        /// Later reloads from the database would undo local user changes which may not have been committed.
        /// </summary>
        /// <param name="document">The Excel workbook which contains the settings.</param>
        /// <param name="settings">The settings to change in this form.</param>
        public void SetDataSource(
            GlobalState      owner
          , ExecutionOptions executionOptions
          , iea_database_v settings
          , Excel.Workbook document
          )
        {
            try
            {
                // These throws land in the catch below, so a null argument is reported and leaves
                // document, settings and the rows unchanged.
                if (settings == null)
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf001", "Settings cannot be null.");

                if (document == null)
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf002", "Document cannot be null.");

                this.document = document;
                // Edits act on this copy, so Cancel leaves the caller's settings object untouched;
                // only an OK close hands the copy to the cache.
                this.settings = DeepCopy(owner, executionOptions, settings);

                RecreateContainer(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private iea_database_v DeepCopy(
              GlobalState      owner
            , ExecutionOptions executionOptions
            , iea_database_v   settings
            )
        {
            // The copy comes from a serialize and deserialize round trip, so it holds exactly what
            // Serialize writes out.
            return iea_database_v.Deserialize(settings.Serialize());
        }

        private void RecreateContainer(
              GlobalState      owner
            , ExecutionOptions executionOptions
            )
        {
            try
            {
                // Paired with ResumeLayout and PerformLayout in the finally block, so layout
                // resumes even when building the rows fails.
                SuspendLayout();
                panel.Controls.Clear();
                int rowHeight = 30;

                TableLayoutPanel table = new TableLayoutPanel();
                table.Dock = DockStyle.Fill;
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,  100.0F));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125.0F));
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125.0F));
                table.RowStyles.   Add(new RowStyle   (SizeType.Percent,  100.0F));
                table.RowStyles.   Add(new RowStyle   (SizeType.Absolute, rowHeight));

                // Keeps only parameters with prr_display_flag set, ordered by sorting order with a
                // missing order counted as 0, then by description. For example, orders 2, none and
                // 1 come out as none, 1, 2.
                iea_parameters_v[] parameterValues =
                  ModelRepository.GetParameters(owner, executionOptions, settings)
                    .Where(y => y.prr_display_flag)
                    .OrderBy(y => y.prr_sorting_order.GetValueOrDefault(0))
                    .ThenBy(by => by.prr_description)
                    .ToArray();

                parametersLookup = parameterValues.ToDictionarySafe(owner, executionOptions, ch => ch.prr_code, ch => ch);

                // One counter serves text boxes and lookup buttons, so tabbing goes through each
                // row's text box and then its button before moving to the next row.
                int counter = 1;
                System.Windows.Forms.Control firstControl = null;

                // ToArray never yields null, so in practice this branch is taken for an empty
                // result, which shows a single message label instead of a grid.
                if (parameterValues == null || parameterValues.Length == 0)
                {
                    Label noParameters = new Label();
                    panel.Controls.Add(noParameters);

                    noParameters.Text = DataContext.Current.Translations.fenladex_there_are_no_parameters_to_edit;
                }
                else
                {
                    // Grid layout: description 60%, default 20%, value 20%, plus a fixed 35-pixel
                    // column for the lookup button. Row 0 holds the bold headers.
                    TableLayoutPanel valueTable = new TableLayoutPanel();
                    panel.Controls.Add(valueTable);

                    valueTable.Dock = DockStyle.Fill;
                    valueTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,  60.0F));
                    valueTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,  20.0F));
                    valueTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,  20.0F));
                    valueTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 35F ));
                    valueTable.RowStyles.   Add(new RowStyle   (SizeType.AutoSize));

                    {
                        Label label = new Label();
                        valueTable.Controls.Add(label, 0, 0);
                        label.AutoSize = true;
                        label.Text     = DataContext.Current.Translations.fenladex_description;
                        label.Font     = new Font(label.Font, FontStyle.Bold);
                    }

                    {
                        Label label = new Label();
                        label.AutoSize = true;
                        valueTable.Controls.Add(label, 1, 0);
                        label.Text     = DataContext.Current.Translations.fenladex_default;
                        label.Font     = new Font(label.Font, FontStyle.Bold);
                    }

                    {
                        Label label = new Label();
                        label.AutoSize = true;
                        valueTable.Controls.Add(label, 2, 0);
                        label.Text     = DataContext.Current.Translations.fenladex_value;
                        label.Font     = new Font(label.Font, FontStyle.Bold);
                        // The value header spans the value and button columns so it sits above
                        // both.
                        valueTable.SetColumnSpan(label, 2);
                    }

                    // Data rows start at 1 because row 0 holds the headers.
                    int rowCounter = 1;

                    foreach (iea_parameters_v parameterValue in parameterValues)
                    {
                        valueTable.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                        {
                            Label label = new Label();
                            label.AutoSize = true;
                            valueTable.Controls.Add(label, 0, rowCounter);
                            label.Margin   = new Padding(4, 5, 4, 4);
                            label.Text     = parameterValue.prr_description;
                        }

                        {
                            Label label = new Label();
                            valueTable.Controls.Add(label, 1, rowCounter);
                            label.Margin   = new Padding(4, 5, 4, 4);
                            label.Text     = parameterValue.prr_default_value;
                        }

                        {
                            TextBox edit = new TextBox();
                            valueTable.Controls.Add(edit, 2, rowCounter);
                            edit.Anchor    = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            // Shows the current value, or the default when the current value is
                            // null or empty. For example, current "" and default "10" show "10".
                            edit.Text      = !string.IsNullOrEmpty(parameterValue.prr_current_value)
                                           ? parameterValue.prr_current_value
                                           : parameterValue.prr_default_value
                                           ;
                            edit.TabIndex  = counter++;
                            // Links the text box to its parameter; GetParameterValue reads it back
                            // in both event handlers.
                            edit.Tag       = parameterValue;
                            // Subscribing after Text is set means the initial fill does not run
                            // edit_TextChanged, so a shown default is not written into
                            // prr_current_value until the user edits it.
                            edit.TextChanged += edit_TextChanged;

                            // Remembers the first text box so it can receive focus once all rows
                            // exist.
                            if (firstControl == null)
                                firstControl = edit;

                            // Without a list source, the text box spans the button column;
                            // otherwise a lookup button fills column 3.
                            if (string.IsNullOrEmpty(parameterValue.prr_list_source))
                            {
                                // No lookup, reserve space for the button.
                                valueTable.SetColumnSpan(edit, 2);
                            }
                            else
                            {
                                Button button = new Button();
                                valueTable.Controls.Add(button, 3, rowCounter);
                                button.Margin = new Padding(4, 5, 4, 4);
                                button.Image = Draritix.Producer.Windows.Forms.Properties.Resources.zoom_16;
                                button.TabIndex = counter++;
                                // The button's Tag is its text box, so button_Click reaches the
                                // parameter through the text box's own Tag.
                                button.Tag = edit;
                                button.Click += button_Click;
                            }
                        }

                        rowCounter++;
                    }
                }

                // Focus is set only when at least one parameter row was built.
                firstControl?.Focus();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
            finally
            {
                ResumeLayout(false);
                PerformLayout();
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            try
            {
                // Each of these checks throws into the catch below, so a wrong sender or Tag is
                // reported rather than crashing the dialog.
                if (sender == null)
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf003", "Sender cannot be null.");
                if (!(sender is Button))
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf004", "Sender must be a 'Button'.");

                Button button = sender as Button;

                if (button.Tag == null)
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf005", "Tag cannot be null.");
                if (!(button.Tag is TextBox))
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf006", "Tag must be a 'TextBox'.");

                TextBox tb = button.Tag as TextBox;

                if (tb != null)
                {
                    iea_parameters_v parameterValue = GetParameterValue(tb);

                    using (ChooseFieldValueForm cfv = new ChooseFieldValueForm(owner, executionOptions))
                    {
                        // Passes ReplaceParametersInClause as a callback along with the
                        // parameter's list source, fields, where clause and sort expression, and
                        // the current text as the preselected value.
                        cfv.SetDataSource(
                          owner
                        , executionOptions
                        , ReplaceParametersInClause
                        , parameterValue.prr_code
                        , parameterValue.prr_description
                        , parameterValue.prr_list_code_field
                        , parameterValue.prr_list_value_field
                        , parameterValue.prr_list_source
                        , parameterValue.prr_list_where_clause
                        , parameterValue.prr_list_sort_expression
                        , 0
                        , tb.Text
                        );

                        if (cfv.ShowDialog(this) == DialogResult.OK)
                        {
                            // Setting Text raises TextChanged, so the chosen value also reaches
                            // prr_current_value through edit_TextChanged.
                            tb.Text = cfv.SelectedValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void edit_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender == null)
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf007", "Sender cannot be null.");
                if (!(sender is TextBox))
                    throw new DraritixSystemException(owner, executionOptions, "itgenepf008", "Sender must be a 'TextBox'.");

                TextBox tb = sender as TextBox;

                if (tb != null)
                {
                    iea_parameters_v parameterValue = GetParameterValue(tb);

                    if (parameterValue != null)
                    {
                        // Runs on every change, so the parameter always holds the box's latest
                        // text, including an empty string when the box is cleared.
                        parameterValue.prr_current_value = tb.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Throws instead of returning null when the Tag is missing or of another type, so callers'
        /// null checks do not catch a mismatch; their catch blocks report it.
        /// </summary>
        private iea_parameters_v GetParameterValue(TextBox sender)
        {
            if (sender == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenepf009", "Sender cannot be null.");
            if (sender.Tag == null)
                throw new DraritixSystemException(owner, executionOptions, "itgenepf010", "Tag cannot be null.");
            if (!(sender.Tag is iea_parameters_v))
                throw new DraritixSystemException(owner, executionOptions, "itgenepf011", "Tag must be an instance of 'iea_parameters_v'.");

            return sender.Tag as iea_parameters_v;
        }

        protected override void OnFormClosing(
            FormClosingEventArgs e
            )
        {
            try
            {
                // The base handler runs first, before the cache reload and the save decision.
                base.OnFormClosing(e);

                // Cause reload of complete cache of workbook to undo changes at detach/reinitialize.
                Utility.Current.GetModelCache(owner, executionOptions, document, null, true, true);

                // Marks the model looked up from the copied settings as already asked for
                // parameters. This happens for both OK and Cancel.
                iea_models_v refreshedSettings = ModelRepository.GetModel(owner, executionOptions, settings);
                refreshedSettings.mdl_already_asked_for_parameters_flag = true;

                // Only OK saves; Cancel and any other result close without saving.
                switch (DialogResult)
                {
                    case DialogResult.OK:
                        if (!InternalBrowserSaveExecuted(owner, executionOptions))
                        {
                            // A failed save cancels the close, so the user can retry or choose
                            // Cancel.
                            e.Cancel = true;
                        }

                        break;

                    case DialogResult.Cancel:
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception here leaves e.Cancel unset, so the form still closes.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private bool InternalBrowserSaveExecuted(
            GlobalState    owner
          , ExecutionOptions executionOptions
          )
        {
            try
            {
                // Forces a reload of the workbook's cache with the same arguments as on close,
                // then replaces its Settings with the edited copy.
                ModelCache modelCache = Utility.Current.GetModelCache(owner, executionOptions, document, null, true, true);
                iea_database_v databaseSettings = modelCache.Settings;

                // Store modified settings in cache.
                modelCache.Settings = settings;

                iea_models_v model = ModelRepository.GetModel(owner, executionOptions, settings);

                // The working context is disposed once the save finishes; true is returned only
                // when SaveWorkbookRepository did not throw.
                using (var workingContext = Draritix.Producer.Control.Utility.Current.CreateSystemWorkingContext(owner, executionOptions, modelCache.Workbook, null))
                {
                    // Save the settings of the model to the worksheet.
                    Utility.Current.SaveWorkbookRepository(owner, executionOptions, workingContext, document);

                    return true;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            // Reached only after a handled exception, which makes OnFormClosing cancel the close.
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components before the base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// okButton and cancelButton set DialogResult and are the Accept and Cancel buttons, so
        /// Enter and Escape close the form with the result that OnFormClosing checks.
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(496, 402);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(133, 28);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(355, 402);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(133, 28);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.Location = new System.Drawing.Point(16, 15);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(713, 380);
            this.panel.TabIndex = 2;
            // 
            // EditParametersForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(745, 446);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditParametersForm";
            this.Text = "EditParametersForm";
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        /// <summary>
        /// Replaces the named clause with the values from the parameter list.
        /// </summary>
        private string ReplaceParametersInClause(ParameterList parameterList, string clause)
        {
            // Callback for ChooseFieldValueForm. It resolves parameters against the copied
            // settings' parameters, and passes null when settings is null.
            return Utility.Current.ReplaceParametersInQuery(owner, executionOptions, null, parameterList, settings?.parameters, clause);
        }
    }
}

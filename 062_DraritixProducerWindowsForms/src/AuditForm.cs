/*
 * Fills a window with one record's audit data and keeps it from closing while changes are unsaved.
 * SetDataSource stores the entity, its factory, the screen function name and the privilege flags,
 * then calls Bind. Bind fills the designer's labels and check boxes from the factory's field
 * metadata, and GetValueText reads each field's value from the entity. The form also acts as an
 * IDocumentManager by handing out the tool strip container's panels and status strip. The Open
 * button looks up the deployed view that matches the factory's table name and opens it in a
 * ViewSummaryForm.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms
{
    public partial class AuditForm : System.Windows.Forms.Form, IDocumentManager
    {
        #region Private members

        /// <summary>
        /// The record whose values are shown and saved on close; while null, GetValueText returns
        /// empty text and closing never prompts.
        /// </summary>
        IEntity entity;
        /// <summary>
        /// Supplies the field metadata (table name, keys, audit and free fields) that Bind reads
        /// and the Open button uses for its view lookup.
        /// </summary>
        IFactory factory;

        string function;

        /// <summary>
        /// allowEdit alone drives the Allowed boxes for create, modify and delete; allowView drives
        /// only the view box.
        /// </summary>
        bool allowView;
        bool allowEdit;

        /// <summary>
        /// Each enable flag is ANDed with allowEdit to produce the matching Result box.
        /// </summary>
        bool enableAdd;
        bool enableEdit;
        bool enableDelete;

        #endregion Private members

        #region Constructors/Destructor

        public AuditForm()
        {
            // Must run first, because the lines below overwrite text on controls that
            // InitializeComponent creates.
            this.InitializeComponent();

            this.Icon = UtilityBase.Current.ApplicationIcon;
            // The title is the resource format string filled with the application name and the
            // translated form name, replacing the designer's "AuditForm".
            this.Text = string.Format(global::Draritix.Producer.Windows.Forms.Properties.Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_audit_form);

            this.fileToolStripMenuItem.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_file;
            this.exitToolStripMenuItem.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_exit;

            this.openViewButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_open;
        }

        #endregion Constructors/Destructor

        #region Public methods

        /// <summary>
        /// Bind runs only from here, so the labels keep their designer text until this is called;
        /// calling it again rebinds everything from the new arguments.
        /// </summary>
        public void SetDataSource(IEntity entity, IFactory factory, string function, bool allowView, bool allowEdit, bool enableAdd, bool enableEdit, bool enableDelete)
        {
            this.entity = entity;
            this.factory = factory;
            this.function = function;
            this.allowView = allowView;
            this.allowEdit = allowEdit;
            this.enableAdd = enableAdd;
            this.enableEdit = enableEdit;
            this.enableDelete = enableDelete;

            this.Bind();
        }

        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Ctrl+W closes the form, and returning true marks the key as handled so the base class
        /// never sees it; every other key goes to the base class.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                // Close form if Ctrl+W is pressed
                case Keys.Control | Keys.W:
                    {
                        this.Close();

                        return true;
                    }
            }
            return base.ProcessDialogKey(keyData);
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// A check box with a fixed 50-pixel width and a 2-pixel top and bottom margin, since
        /// AutoSize is off.
        /// </summary>
        private static AdvancedCheckBox CreateCheckBoxControl()
        {
            AdvancedCheckBox control = new AdvancedCheckBox();
            control.AutoSize = false;
            control.Margin = new Padding(0, 2, 0, 2);
            control.Location = new System.Drawing.Point(3, 3);
            control.UseVisualStyleBackColor = false;
            control.Width = 50;

            return control;
        }

        public static NullableDateTimePicker CreateTimeControl()
        {
            NullableDateTimePicker picker = new NullableDateTimePicker();
            picker.Width = 120;
            picker.Margin = new Padding(0, 2, 0, 2);
            picker.MinDate = DateTimePicker.MinDateTime;
            // Limits the picker to DateTimePicker.MinDateTime through 47 days and 59 seconds after
            // it; the picker starts unchecked because ShowCheckBox is on and Checked is false.
            picker.MaxDate = DateTimePicker.MinDateTime.AddDays(47).AddSeconds(59);
            picker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            picker.CustomFormat = "ddd dd/MM/yyyy HH:mm:ss";
            picker.ShowUpDown = false;
            picker.ShowCheckBox = true;
            picker.Checked = false;
            picker.ShowWeekNumbers = true;

            return picker;
        }

        /// <summary>
        /// Same setup as CreateDateControl but with hours and minutes in the format; neither sets a
        /// date range.
        /// </summary>
        public static NullableDateTimePicker CreateDateTimeControl()
        {
            NullableDateTimePicker picker = new NullableDateTimePicker();
            picker.Width = 90;
            picker.Margin = new Padding(0, 2, 0, 2);
            picker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            picker.CustomFormat = "ddd dd/MM/yyyy HH:mm";
            picker.ShowCheckBox = true;
            picker.ShowWeekNumbers = true;

            return picker;
        }

        public static NullableDateTimePicker CreateDateControl()
        {
            NullableDateTimePicker picker = new NullableDateTimePicker();
            picker.Width = 90;
            picker.Margin = new Padding(0, 2, 0, 2);
            picker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            picker.CustomFormat = "ddd dd/MM/yyyy";
            picker.ShowCheckBox = true;
            picker.ShowWeekNumbers = true;

            return picker;
        }

        #endregion Private methods

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception thrown while closing goes to the application's
                // unexpected-exception handler instead of escaping the menu click.
                this.Close();
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        #region IDocumentManager Members

        public ToolStripPanel BottomToolStripPanel
        {
            get { return this.toolStripContainer1.BottomToolStripPanel; }
        }

        /// <summary>
        /// The top panel is the default place for tool strips that callers add.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get { return this.toolStripContainer1.TopToolStripPanel; }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get { return this.toolStripContainer1.LeftToolStripPanel; }
        }

        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

        public void RefreshContent()
        {
            // Refreshing is not supported; the content changes only through SetDataSource.
            throw new NotSupportedException();
        }

        public ToolStripPanel RightToolStripPanel
        {
            get { return this.toolStripContainer1.RightToolStripPanel; }
        }

        public StatusStrip StatusStrip
        {
            get { return this.statusStrip1; }
        }

        public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel
        {
            // Returns null, so callers get no content panel from this form.
            get { return null; }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get { return this.toolStripContainer1.TopToolStripPanel; }
        }

        #endregion

        private void openViewButton_Click(object sender, EventArgs e)
        {
            try
            {
                var filter = new FilterObject();
                // Both conditions are ANDed: the view must be flagged as deployed and its name
                // must equal the factory's table name.
                filter.Add(FenladexViewsVFields.Current.apn_deployed_flag, CompareOperator.Equals, true, null, LogicalOperator.And, EquationOperation.None);
                // Bind enables this button only when the factory supplies fields, which is what
                // this line reads.
                filter.Add(FenladexViewsVFields.Current.viw_name, CompareOperator.Equals, factory.EntityFields.TableName, null, LogicalOperator.And, EquationOperation.None);

                FenladexViewsVEntity viewEntity = DataContext.Current.FenladexViewsVFactory.FetchSingle(filter);

                // If no matching view is found, the click does nothing.
                if (null != viewEntity)
                {
                    var detailForm = new ViewSummaryForm();
                    detailForm.SetDataSource(viewEntity, null);
                    // Show opens the view form without waiting for it, so this form stays usable.
                    detailForm.Show();
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        private void AuditForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A null or clean entity closes without a prompt.
                if (entity != null)
                {
                    if (entity.IsDirty)
                    {
                        // Button3 makes Cancel the default, so pressing Enter keeps the form open.
                        DialogResult result = System.Windows.Forms.MessageBox.Show(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_unsaved_changes, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_save_changes, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);

                        if (result == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                        else if (result == DialogResult.Yes)
                        {
                            entity.Save();

                            // If the record is still dirty after Save, the close is cancelled so
                            // the changes are not lost; answering No closes without saving.
                            if (entity.IsDirty)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }

                // The form is shown without a modal loop, so it is disposed after it closes; it is
                // not disposed here, while the close is still running.
            }
            catch (Exception exception)
            {
                // Any failure while checking or saving cancels the close, then reports the
                // exception.
                e.Cancel = true;
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Frees the designer's components container before the base class disposes the
                    // controls.
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// A formatter that shows a true boolean as a check mark and false as empty text.
        /// </summary>
        private class BooleanToCharFormat : IFormatProvider, ICustomFormatter
        {
            public object GetFormat(Type formatType)
            {
                // Returning itself only for ICustomFormatter is what makes string.Format send each
                // argument to Format below.
                if (formatType == typeof(ICustomFormatter))
                    return this;
                else
                    return null;

            }

            public string Format(string fmt, object arg, IFormatProvider formatProvider)
            {
                if (arg.GetType() == typeof(Boolean))
                {
                    try
                    {
                        return this.HandleBooleanFormat(fmt, arg);
                    }
                    catch (FormatException exception)
                    {
                        throw new FormatException(string.Format("The format '{0}' is invalid.", fmt), exception);
                    }
                }
                else
                {
                    // Any argument that is not a boolean gives empty text.
                    return "";
                }
            }

            /// <summary>
            /// The format string is not used; only the value decides the text.
            /// </summary>
            private string HandleBooleanFormat(string format, object arg)
            {
                if ((bool)arg)
                {
                    return "✔";
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Shows the record's audit: the screen function and the view, its keys and origin, who changed it when and in
        /// which module, the privileges (allowed by the user's rights, enabled by the view; the result is both), and the
        /// values of its free columns (a yes as a check mark).
        /// </summary>
        private void Bind()
        {
            // With no factory, fields is null, so every GetValueText call returns empty text and
            // the Open button is disabled.
            EntityFieldCollection fields = this.factory?.EntityFields;

            this.screenFunctionValueLabel.Text = this.function;
            this.viewNameValueLabel.Text = fields?.TableName;
            this.openViewButton.Enabled = fields != null;

            this.pkValueLabel.Text = this.GetValueText(fields?.PK);
            this.nkValueLabel.Text = this.GetValueText(fields?.NaturalKeyField);
            this.origSystemGroupLabel.Text = this.GetValueText(fields?.AuditOrigSystemGroup);
            this.origSystemReferenceLabel.Text = this.GetValueText(fields?.AuditOrigSystemReference);

            this.createdByLabel.Text = this.GetValueText(fields?.AuditCreatedBy);
            this.createdInLabel.Text = this.GetValueText(fields?.AuditCreatedIn);
            this.dateCreatedLabel.Text = this.GetValueText(fields?.AuditDateCreated);
            this.lastUpdatedByLabel.Text = this.GetValueText(fields?.AuditLastUpdatedBy);
            this.lastUpdatedInLabel.Text = this.GetValueText(fields?.AuditLastUpdatedIn);
            this.dateLastUpdatedLabel.Text = this.GetValueText(fields?.AuditDateLastUpdated);

            this.allowViewCheckBox.Checked = this.allowView;
            this.allowAddCheckBox.Checked = this.allowEdit;
            this.allowEditCheckBox.Checked = this.allowEdit;
            this.allowDeleteCheckBox.Checked = this.allowEdit;
            // Viewing is always enabled, so the view result equals allowView.
            this.enableViewCheckBox.Checked = true;
            this.enableAddCheckBox.Checked = this.enableAdd;
            this.enableEditCheckBox.Checked = this.enableEdit;
            this.enableDeleteCheckBox.Checked = this.enableDelete;
            this.resultViewCheckBox.Checked = this.allowView;
            // A result is checked only when both the privilege and the enable flag are set, e.g.
            // allowEdit true and enableAdd false leaves resultAdd unchecked.
            this.resultAddCheckBox.Checked = this.allowEdit && this.enableAdd;
            this.resultEditCheckBox.Checked = this.allowEdit && this.enableEdit;
            this.resultDeleteCheckBox.Checked = this.allowEdit && this.enableDelete;

            // The prefix is metadata text and is shown directly, not read from the entity.
            this.freeColumnPrefixValueLabel.Text = fields?.FreeColumnPrefix;
            this.freeColumnTypeValueLabel.Text = this.GetValueText(fields?.FreeColumnType);

            // Clearing the panel and resetting RowCount stops a second Bind from adding rows after
            // the old ones.
            this.freeColumnsTableLayoutPanel.Controls.Clear();
            this.freeColumnsTableLayoutPanel.RowCount = 0;

            if (fields?.FreeFields != null)
            {
                foreach (EntityField field in fields.FreeFields)
                {
                    // Post-increment gives the row its index and grows the table in one step, e.g.
                    // the first field goes in row 0 and leaves RowCount at 1.
                    int row = this.freeColumnsTableLayoutPanel.RowCount++;

                    // Column 0 holds the field name and column 1 holds the record's value for it.
                    this.freeColumnsTableLayoutPanel.Controls.Add(new AdvancedLabel { Text = field.FieldName, AutoSize = true }, 0, row);
                    this.freeColumnsTableLayoutPanel.Controls.Add(new AdvancedLabel { Text = this.GetValueText(field), AutoSize = true }, 1, row);
                }
            }
        }

        /// <summary>
        /// The record's value of the field as text: empty without the field or a value, a yes as a check mark.
        /// </summary>
        private string GetValueText(EntityField field)
        {
            if (field == null || this.entity == null)
            {
                return string.Empty;
            }

            object value = this.entity.GetField(field);

            // Booleans go through BooleanToCharFormat, so true gives "✔" and false gives empty
            // text; any other value uses Convert.ToString, which turns null into an empty string.
            return value is bool ? string.Format(new BooleanToCharFormat(), "{0}", value) : Convert.ToString(value);
        }
    }
}

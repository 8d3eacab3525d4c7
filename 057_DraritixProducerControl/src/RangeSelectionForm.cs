/*
 * A Windows Forms dialog that collects the options for writing a query result into an Excel range:
 * the target range label, the range name, whether to include headers and a pivot table, a row
 * limit, formatting, and whether to fill with values or an array formula. The constructor builds
 * the controls, fills in translated texts and sets defaults. Some event handlers update result
 * properties as the user edits (TargetRangeName, IncludePivotTable, MaximumRowsToRetrieve,
 * FillCellsUsingArrayFormula), while ok() copies the remaining options when OK is clicked and sets
 * DialogResult.OK. The caller reads the public getters afterwards. Each event handler reports
 * exceptions through ApplicationErrorHelper.HandleUnexpectedException instead of letting them
 * propagate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Result properties have private setters except TargetRangeName, so the caller can only read
    /// values that the form captured from its controls.
    /// </summary>
    public class RangeSelectionForm : AdvancedForm
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel layoutPanel;
        private AdvancedLabel descriptionLabel;
        private AdvancedCheckBox includeColumnHeadersCheckBox;
        private AdvancedButton cancelButton;
        private AdvancedButton okButton;
        private AdvancedCheckBox formatDataCheckBox;
        private AdvancedCheckBox errorExceedsExpectedColumnsCheckBox;
        private AdvancedTextBox rangeTextBox;
        private AdvancedCheckBox errorExceedsExpectedRowsCheckBox;
        private AdvancedLabel rangeNameLabel;
        private AdvancedTextBox rangeNameTextBox;
        private AdvancedCheckBox includePivotTableCheckBox;
        private AdvancedLabel maximumRowsLabel;
        private NullableNumericUpDown maximumRowsNumericUpDown;
        private RadioButton arrayFormulaRadioButton;
        private AdvancedLabel fillCellsLabel;
        private RadioButton valuesRadioButton;

        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Runs InitializeComponent first so that every control exists before its text or default
        /// value is assigned below.
        /// </summary>
        public RangeSelectionForm(GlobalState parentOwner, ExecutionOptions executionOptions, ExpressionObject expressionObject, string buildingBlockLabel, Microsoft.Office.Interop.Excel.Range targetRange, string targetRangeName)
            : base(parentOwner, executionOptions)
        {
            try
            {
                InitializeComponent();
                Icon = WindowsUIHelper.GetApplicationIcon(owner, executionOptions);
                Text = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_output_options);

                this.TargetRange = targetRange;
                this.TargetRangeName = targetRangeName;
                this.BuildingBlockLabel = buildingBlockLabel;
                this.ExpressionObject = expressionObject;

                rangeNameLabel.Text = DataContext.Current.Translations.fenladex_named_range_data;
                valuesRadioButton.Text = DataContext.Current.Translations.fenladex_values;
                arrayFormulaRadioButton.Text = DataContext.Current.Translations.fenladex_matrix_formula;

                // This must be set before the header checkbox is checked below: that change raises
                // includeColumnHeadersCheckBox_CheckedChanged, which reparses this label and grows
                // it by one row.
                rangeTextBox.Text = Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, targetRange, false);
                descriptionLabel.Text = DataContext.Current.Translations.fenladex_target_excel_range;
                includeColumnHeadersCheckBox.Text = DataContext.Current.Translations.fenladex_include_column_headers;
                formatDataCheckBox.Text = DataContext.Current.Translations.fenladex_automatically_format_data;
                okButton.Text = DataContext.Current.Translations.fenladex_ok_button;
                cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;
                rangeNameTextBox.Text = this.TargetRangeName;
                includePivotTableCheckBox.Text = DataContext.Current.Translations.fenladex_pivot_table;
                maximumRowsLabel.Text = DataContext.Current.Translations.fenladex_maximum_number_rows;

                // These override the designer's range of -1000000 to 1000000, so the spinner
                // cannot go below 1.
                maximumRowsNumericUpDown.Minimum = 1;
                maximumRowsNumericUpDown.Maximum = decimal.MaxValue;
                // Limits the typed range name to 255 characters.
                rangeNameTextBox.MaxLength = 255;

                fillCellsLabel.Text = DataContext.Current.Translations.fenladex_fill_cells_using;

                // Check by default.
                includeColumnHeadersCheckBox.Checked = true;
                formatDataCheckBox.Checked = true;
                errorExceedsExpectedRowsCheckBox.Checked = true;
                errorExceedsExpectedColumnsCheckBox.Checked = true;

                // Checking this raises valuesRadioButton_CheckedChanged, which disables the two
                // error checkboxes just checked above and sets FillCellsUsingArrayFormula to
                // false. They stay checked but inactive until the array formula option is chosen.
                valuesRadioButton.Checked = true;


                // Only a major OS version of exactly 6 widens the form by 50 pixels; other
                // versions keep the designer width.
                if (Environment.OSVersion.Version.Major == 6)
                {
                    Width += 50;
                }
            }
            catch (Exception e)
            {
                // A failure here is reported rather than rethrown, so the caller still receives a
                // form that may be only partly set up.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Holds the range passed to the constructor until ok() replaces it with the range parsed
        /// from rangeTextBox.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Range TargetRange
        {
            get
            {
                return targetRange;
            }

            private set
            {
                targetRange = value;
            }
        }

        private Microsoft.Office.Interop.Excel.Range targetRange;

        /// <summary>
        /// Passed in at construction and exposed read-only to the caller.
        /// </summary>
        public ExpressionObject ExpressionObject
        {
            get
            {
                return expressionObject;
            }

            private set
            {
                expressionObject = value;
            }
        }

        private ExpressionObject expressionObject;

        /// <summary>
        /// The unique string to identify the statement in the workbook.
        /// </summary>
        public string BuildingBlockLabel
        {
            get
            {
                return buildingBlockLabel;
            }

            private set
            {
                buildingBlockLabel = value;
            }
        }

        private string buildingBlockLabel;

        /// <summary>
        /// Kept in step with rangeNameTextBox by rangeNameTextBox_TextChanged, so it reflects the
        /// latest typed name even if the dialog is cancelled.
        /// </summary>
        public string TargetRangeName
        {
            get
            {
                return targetRangeName;
            }

            set
            {
                targetRangeName = value;
            }
        }

        private string targetRangeName;

        /// <summary>
        /// Written only by ok(), so it stays false unless OK succeeds.
        /// </summary>
        public bool IncludeColumnHeaders
        {
            get
            {
                return includeColumnHeaders;
            }

            private set
            {
                includeColumnHeaders = value;
            }
        }

        private bool includeColumnHeaders;

        /// <summary>
        /// Updated on every change of the pivot table checkbox, not on OK.
        /// </summary>
        public bool IncludePivotTable
        {
            get
            {
                return includePivotTable;
            }

            private set
            {
                includePivotTable = value;
            }
        }

        private bool includePivotTable;

        /// <summary>
        /// Written only by ok(), from a checkbox that is disabled while the values option is
        /// selected.
        /// </summary>
        public bool ErrorExceedsExpectedRows
        {
            get
            {
                return errorExceedsExpectedRows;
            }

            private set
            {
                errorExceedsExpectedRows = value;
            }
        }

        private bool errorExceedsExpectedRows;

        public bool ErrorExceedsExpectedColumns
        {
            get
            {
                return errorExceedsExpectedColumns;
            }

            private set
            {
                errorExceedsExpectedColumns = value;
            }
        }

        private bool errorExceedsExpectedColumns;

        public bool FormatData
        {
            get
            {
                return formatData;
            }

            private set
            {
                formatData = value;
            }
        }

        private bool formatData;

        /// <summary>
        /// Stays null until the spinner raises ValueChanged, so null means the user never changed
        /// the row limit.
        /// </summary>
        public long? MaximumRowsToRetrieve
        {
            get
            {
                return maximumRowsToRetrieve;
            }

            private set
            {
                maximumRowsToRetrieve = value;
            }
        }

        private long? maximumRowsToRetrieve;

        /// <summary>
        /// Set by the two radio button handlers; it is true only while the array formula option is
        /// selected.
        /// </summary>
        public bool FillCellsUsingArrayFormula
        {
            get
            {
                return fillCellsUsingArrayFormula;
            }

            private set
            {
                fillCellsUsingArrayFormula = value;
            }
        }

        private bool fillCellsUsingArrayFormula;

        /// <summary>
        /// The checkbox values are copied before the range text is parsed. If GetExcelRange throws,
        /// the catch reports the error and DialogResult is not set, so the dialog stays open.
        /// IncludeColumnHeaders and FormatData have already been overwritten by then.
        /// </summary>
        private void ok()
        {
            try
            {
                this.IncludeColumnHeaders = includeColumnHeadersCheckBox.Checked;
                this.FormatData = formatDataCheckBox.Checked;
                this.TargetRange = Utility.Current.GetExcelRange(owner, executionOptions, rangeTextBox.Text);
                this.ErrorExceedsExpectedRows = errorExceedsExpectedRowsCheckBox.Checked;
                this.ErrorExceedsExpectedColumns = errorExceedsExpectedColumnsCheckBox.Checked;
                // Setting DialogResult closes the form when it is shown with ShowDialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Keeps the range label in step with the header option by moving the bottom edge of the
        /// parsed cube. For example, a cube whose MaxPoint.Y is 10 becomes 11 when the box is
        /// checked, and returns to 10 when it is unchecked, so toggling is reversible.
        /// </summary>
        private void includeColumnHeadersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (includeColumnHeadersCheckBox.Checked)
                {
                    Microsoft.Office.Interop.Excel.Range range = Utility.Current.GetExcelRange(owner, executionOptions, rangeTextBox.Text);
                    // A null cube means the label could not be turned into a cube. Each branch
                    // then throws its own coded exception, which the catch below reports.
                    Cube rangeCube = Utility.Current.GetCubeFromExcelRange(owner, executionOptions, range);

                    if (rangeCube != null)
                    {
                        rangeCube.MaxPoint.Y += 1;
                        rangeTextBox.Text = Utility.Current.ConvertCubeToExcelRangeLabel(owner, executionOptions, rangeCube, true);
                    }
                    else
                    {
                        throw new DraritixSqlException(owner, executionOptions, "itgenrsm001", DataContext.Current.Translations.fenladex_rsm001_msg, DataContext.Current.Translations.fenladex_rsm001_hint);
                    }
                }
                else
                {
                    // This is the same parse as the checked branch, written inline, with the
                    // bottom edge moved up by one instead.
                    Cube rangeCube = Utility.Current.GetCubeFromExcelRange(owner, executionOptions, Utility.Current.GetExcelRange(owner, executionOptions, rangeTextBox.Text));
                    if (rangeCube != null)
                    {
                        rangeCube.MaxPoint.Y -= 1;
                        rangeTextBox.Text = Utility.Current.ConvertCubeToExcelRangeLabel(owner, executionOptions, rangeCube, true);
                    }
                    else
                    {
                        throw new DraritixSqlException(owner, executionOptions, "itgenrsm002", DataContext.Current.Translations.fenladex_rsm002_msg, DataContext.Current.Translations.fenladex_rsm002_hint);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                ok();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void rangeNameTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Reads the text from the sender and stores it in TargetRangeName, so the property
                // always matches the box.
                string newTargetRangeName = ((TextBox)sender).Text;
                rangeNameTextBox.Text = newTargetRangeName;
                this.TargetRangeName = newTargetRangeName;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void includePivotTableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                CheckBox checkBox = (CheckBox)sender;
                IncludePivotTable = checkBox.Checked;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// The decimal spinner value is converted through DataUtility.ConvertToInt32 and then
        /// widened into the nullable long property.
        /// </summary>
        private void maximumRowsNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                NullableNumericUpDown nud = (NullableNumericUpDown)sender;
                this.MaximumRowsToRetrieve = DataUtility.ConvertToInt32(owner, executionOptions, nud.Value);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Setting Handled to true swallows the keystroke, so digit keys and character code 8 are
        /// the only ones that reach the spinner.
        /// </summary>
        private void maximumRowsNumericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only allow numbers and backspace.
                if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged on every switch, one unchecking and one
        /// checking. Each handler acts only on the checked edge, so the pair never undo each other.
        /// </summary>
        private void valuesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton rb = (RadioButton)sender;

                if (rb.Checked)
                {
                    errorExceedsExpectedColumnsCheckBox.Enabled = false;
                    errorExceedsExpectedRowsCheckBox.Enabled = false;
                    FillCellsUsingArrayFormula = false;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Choosing array formula re-enables the two error checkboxes. Their checked state is kept
        /// from before, so the defaults set in the constructor apply.
        /// </summary>
        private void arrayFormulaRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton rb = (RadioButton)sender;

                if (rb.Checked)
                {
                    FillCellsUsingArrayFormula = true;
                    errorExceedsExpectedColumnsCheckBox.Enabled = true;
                    errorExceedsExpectedRowsCheckBox.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Sizes the two docked error checkboxes so that long texts wrap over several lines.
        /// maxWidth is the panel's client width minus its padding (3+3) and the checkbox margin
        /// (2+2); a 484-pixel panel gives 474. additionalSize is the checkbox's preferred size
        /// minus its single-line text size, which leaves the check glyph and inner spacing. The
        /// text is measured with word breaks at the width left over, and that extra height is added
        /// back.
        /// </summary>
        private void layoutPanel_Layout(object sender, LayoutEventArgs e)
        {
            try
            {
                foreach (var checkbox in new CheckBox[] {errorExceedsExpectedRowsCheckBox, errorExceedsExpectedColumnsCheckBox})
                {
                    var maxWidth = layoutPanel.ClientSize.Width - layoutPanel.Padding.Horizontal - checkbox.Margin.Horizontal;
                    var additionalSize = checkbox.GetPreferredSize(Size.Empty) - TextRenderer.MeasureText(checkbox.Text, checkbox.Font);
                    // Math.Max(1, ...) keeps the measuring width positive when the panel is
                    // narrower than the glyph.
                    var preferredHeight = TextRenderer.MeasureText(checkbox.Text, checkbox.Font, new Size(Math.Max(1, maxWidth - additionalSize.Width), int.MaxValue), TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak).Height + additionalSize.Height;

                    // The height is assigned only when it differs, so an already correct height
                    // causes no further resize.
                    if (checkbox.Height != preferredHeight)
                    {
                        checkbox.Height = preferredHeight;
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Disposes the designer component container when one exists, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column table (30% and 70%) with 13 rows. Row 10 is a fixed 23-pixel gap
        /// above the OK/Cancel row 11. The resource-style texts set here are overwritten in the
        /// constructor for every control except the two error checkboxes. The spinner's range set
        /// here is also replaced there. The spinner's ISupportInitialize BeginInit/EndInit bracket
        /// lets its properties be set in any order.
        /// </summary>
        private void InitializeComponent()
        {
            layoutPanel = new TableLayoutPanel();
            fillCellsLabel = new AdvancedLabel();
            valuesRadioButton = new RadioButton();
            arrayFormulaRadioButton = new RadioButton();
            rangeNameLabel = new AdvancedLabel();
            rangeNameTextBox = new AdvancedTextBox();
            includePivotTableCheckBox = new AdvancedCheckBox();
            includeColumnHeadersCheckBox = new AdvancedCheckBox();
            maximumRowsLabel = new AdvancedLabel();
            maximumRowsNumericUpDown = new NullableNumericUpDown();
            formatDataCheckBox = new AdvancedCheckBox();
            descriptionLabel = new AdvancedLabel();
            rangeTextBox = new AdvancedTextBox();
            errorExceedsExpectedRowsCheckBox = new AdvancedCheckBox();
            errorExceedsExpectedColumnsCheckBox = new AdvancedCheckBox();
            okButton = new AdvancedButton();
            cancelButton = new AdvancedButton();
            flowLayoutPanel1 = new FlowLayoutPanel();
            layoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)maximumRowsNumericUpDown).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // layoutPanel
            // 
            layoutPanel.AutoScroll = true;
            layoutPanel.AutoScrollMargin = new Size(50, 50);
            layoutPanel.AutoSize = true;
            layoutPanel.ColumnCount = 2;
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            layoutPanel.Controls.Add(fillCellsLabel, 0, 0);
            layoutPanel.Controls.Add(valuesRadioButton, 0, 1);
            layoutPanel.Controls.Add(arrayFormulaRadioButton, 1, 1);
            layoutPanel.Controls.Add(rangeNameLabel, 0, 2);
            layoutPanel.Controls.Add(rangeNameTextBox, 1, 2);
            layoutPanel.Controls.Add(includePivotTableCheckBox, 0, 3);
            layoutPanel.Controls.Add(includeColumnHeadersCheckBox, 0, 4);
            layoutPanel.Controls.Add(maximumRowsLabel, 0, 5);
            layoutPanel.Controls.Add(maximumRowsNumericUpDown, 1, 5);
            layoutPanel.Controls.Add(formatDataCheckBox, 0, 6);
            layoutPanel.Controls.Add(descriptionLabel, 0, 7);
            layoutPanel.Controls.Add(rangeTextBox, 1, 7);
            layoutPanel.Controls.Add(errorExceedsExpectedRowsCheckBox, 0, 8);
            layoutPanel.Controls.Add(errorExceedsExpectedColumnsCheckBox, 0, 9);
            layoutPanel.Controls.Add(flowLayoutPanel1, 0, 11);
            layoutPanel.Dock = DockStyle.Fill;
            layoutPanel.Location = new Point(0, 0);
            layoutPanel.Name = "layoutPanel";
            layoutPanel.Padding = new Padding(3);
            layoutPanel.RowCount = 13;
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.RowStyles.Add(new RowStyle());
            layoutPanel.Size = new Size(484, 337);
            layoutPanel.TabIndex = 0;
            layoutPanel.Layout += layoutPanel_Layout;
            // 
            // fillCellsLabel
            // 
            fillCellsLabel.Anchor = AnchorStyles.Left;
            fillCellsLabel.AutoSize = true;
            fillCellsLabel.Location = new Point(5, 5);
            fillCellsLabel.Margin = new Padding(2);
            fillCellsLabel.Name = "fillCellsLabel";
            fillCellsLabel.Size = new Size(97, 13);
            fillCellsLabel.TabIndex = 0;
            fillCellsLabel.Text = "{res:fenladex_fill_cells}";
            // 
            // valuesRadioButton
            // 
            valuesRadioButton.AutoSize = true;
            valuesRadioButton.Location = new Point(5, 22);
            valuesRadioButton.Margin = new Padding(2);
            valuesRadioButton.Name = "valuesRadioButton";
            valuesRadioButton.Size = new Size(110, 17);
            valuesRadioButton.TabIndex = 1;
            valuesRadioButton.Text = "{res:fenladex_values}";
            valuesRadioButton.UseVisualStyleBackColor = true;
            valuesRadioButton.CheckedChanged += valuesRadioButton_CheckedChanged;
            // 
            // arrayFormulaRadioButton
            // 
            arrayFormulaRadioButton.AutoSize = true;
            arrayFormulaRadioButton.Location = new Point(148, 22);
            arrayFormulaRadioButton.Margin = new Padding(2);
            arrayFormulaRadioButton.Name = "arrayFormulaRadioButton";
            arrayFormulaRadioButton.Size = new Size(146, 17);
            arrayFormulaRadioButton.TabIndex = 2;
            arrayFormulaRadioButton.Text = "{res:fenladex_matrix_formula}";
            arrayFormulaRadioButton.UseVisualStyleBackColor = true;
            arrayFormulaRadioButton.CheckedChanged += arrayFormulaRadioButton_CheckedChanged;
            // 
            // rangeNameLabel
            // 
            rangeNameLabel.AutoSize = true;
            rangeNameLabel.Location = new Point(5, 43);
            rangeNameLabel.Margin = new Padding(2);
            rangeNameLabel.Name = "rangeNameLabel";
            rangeNameLabel.Size = new Size(120, 13);
            rangeNameLabel.TabIndex = 3;
            rangeNameLabel.Text = "{res:fenladex_range_name}";
            // 
            // rangeNameTextBox
            // 
            rangeNameTextBox.Location = new Point(148, 43);
            rangeNameTextBox.Margin = new Padding(2);
            rangeNameTextBox.MinimumSize = new Size(282, 22);
            rangeNameTextBox.Name = "rangeNameTextBox";
            rangeNameTextBox.Size = new Size(282, 22);
            rangeNameTextBox.TabIndex = 4;
            rangeNameTextBox.TextChanged += rangeNameTextBox_TextChanged;
            // 
            // includePivotTableCheckBox
            // 
            includePivotTableCheckBox.AutoSize = true;
            layoutPanel.SetColumnSpan(includePivotTableCheckBox, 2);
            includePivotTableCheckBox.Location = new Point(5, 67);
            includePivotTableCheckBox.Margin = new Padding(2);
            includePivotTableCheckBox.Name = "includePivotTableCheckBox";
            includePivotTableCheckBox.Size = new Size(172, 17);
            includePivotTableCheckBox.TabIndex = 5;
            includePivotTableCheckBox.Text = "{res:fenladex_include_pivot_table}";
            includePivotTableCheckBox.UseVisualStyleBackColor = true;
            includePivotTableCheckBox.CheckedChanged += includePivotTableCheckBox_CheckedChanged;
            // 
            // includeColumnHeadersCheckBox
            // 
            includeColumnHeadersCheckBox.AutoSize = true;
            layoutPanel.SetColumnSpan(includeColumnHeadersCheckBox, 2);
            includeColumnHeadersCheckBox.Location = new Point(5, 88);
            includeColumnHeadersCheckBox.Margin = new Padding(2);
            includeColumnHeadersCheckBox.Name = "includeColumnHeadersCheckBox";
            includeColumnHeadersCheckBox.Size = new Size(198, 17);
            includeColumnHeadersCheckBox.TabIndex = 6;
            includeColumnHeadersCheckBox.Text = "{res:fenladex_include_column_headers}";
            includeColumnHeadersCheckBox.UseVisualStyleBackColor = true;
            includeColumnHeadersCheckBox.CheckedChanged += includeColumnHeadersCheckBox_CheckedChanged;
            // 
            // maximumRowsLabel
            // 
            maximumRowsLabel.Anchor = AnchorStyles.Left;
            maximumRowsLabel.AutoSize = true;
            maximumRowsLabel.Location = new Point(5, 109);
            maximumRowsLabel.Margin = new Padding(2);
            maximumRowsLabel.Name = "maximumRowsLabel";
            maximumRowsLabel.Size = new Size(138, 26);
            maximumRowsLabel.TabIndex = 7;
            maximumRowsLabel.Text = "{res:fenladex_maximum_number_rows}";
            // 
            // maximumRowsNumericUpDown
            // 
            maximumRowsNumericUpDown.DecimalPlaces = 0;
            maximumRowsNumericUpDown.Location = new Point(148, 109);
            maximumRowsNumericUpDown.Margin = new Padding(2);
            maximumRowsNumericUpDown.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            maximumRowsNumericUpDown.Minimum = new decimal(new int[] { 1000000, 0, 0, int.MinValue });
            maximumRowsNumericUpDown.Name = "maximumRowsNumericUpDown";
            maximumRowsNumericUpDown.Size = new Size(90, 20);
            maximumRowsNumericUpDown.TabIndex = 8;
            maximumRowsNumericUpDown.ToolTipText = "";
            maximumRowsNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            maximumRowsNumericUpDown.ValueChanged += maximumRowsNumericUpDown_ValueChanged;
            maximumRowsNumericUpDown.KeyPress += maximumRowsNumericUpDown_KeyPress;
            // 
            // formatDataCheckBox
            // 
            formatDataCheckBox.AutoSize = true;
            layoutPanel.SetColumnSpan(formatDataCheckBox, 2);
            formatDataCheckBox.Location = new Point(5, 139);
            formatDataCheckBox.Margin = new Padding(2);
            formatDataCheckBox.Name = "formatDataCheckBox";
            formatDataCheckBox.Size = new Size(203, 17);
            formatDataCheckBox.TabIndex = 9;
            formatDataCheckBox.Text = "{res:fenladex_automatically_format_data}";
            formatDataCheckBox.UseVisualStyleBackColor = true;
            // 
            // descriptionLabel
            // 
            descriptionLabel.AutoSize = true;
            descriptionLabel.Location = new Point(5, 160);
            descriptionLabel.Margin = new Padding(2);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new Size(138, 26);
            descriptionLabel.TabIndex = 11;
            descriptionLabel.Text = "{res:fenladex_range_selection_description}";
            // 
            // rangeTextBox
            // 
            rangeTextBox.Location = new Point(148, 160);
            rangeTextBox.Margin = new Padding(2);
            rangeTextBox.MinimumSize = new Size(114, 22);
            rangeTextBox.Name = "rangeTextBox";
            rangeTextBox.Size = new Size(114, 22);
            rangeTextBox.TabIndex = 10;
            // 
            // errorExceedsExpectedRowsCheckBox
            // 
            errorExceedsExpectedRowsCheckBox.CheckAlign = ContentAlignment.TopLeft;
            layoutPanel.SetColumnSpan(errorExceedsExpectedRowsCheckBox, 2);
            errorExceedsExpectedRowsCheckBox.Dock = DockStyle.Fill;
            errorExceedsExpectedRowsCheckBox.Location = new Point(5, 190);
            errorExceedsExpectedRowsCheckBox.Margin = new Padding(2);
            errorExceedsExpectedRowsCheckBox.Name = "errorExceedsExpectedRowsCheckBox";
            errorExceedsExpectedRowsCheckBox.Size = new Size(474, 17);
            errorExceedsExpectedRowsCheckBox.TabIndex = 2;
            errorExceedsExpectedRowsCheckBox.Text = "{res:fenladex_show_error_retrieved_data_more_rows}";
            errorExceedsExpectedRowsCheckBox.TextAlign = ContentAlignment.TopLeft;
            errorExceedsExpectedRowsCheckBox.UseVisualStyleBackColor = true;
            // 
            // errorExceedsExpectedColumnsCheckBox
            // 
            errorExceedsExpectedColumnsCheckBox.CheckAlign = ContentAlignment.TopLeft;
            layoutPanel.SetColumnSpan(errorExceedsExpectedColumnsCheckBox, 2);
            errorExceedsExpectedColumnsCheckBox.Dock = DockStyle.Fill;
            errorExceedsExpectedColumnsCheckBox.Location = new Point(5, 211);
            errorExceedsExpectedColumnsCheckBox.Margin = new Padding(2);
            errorExceedsExpectedColumnsCheckBox.Name = "errorExceedsExpectedColumnsCheckBox";
            errorExceedsExpectedColumnsCheckBox.Size = new Size(474, 17);
            errorExceedsExpectedColumnsCheckBox.TabIndex = 2;
            errorExceedsExpectedColumnsCheckBox.Text = "{res:fenladex_show_error_retrieved_data_more_columns}";
            errorExceedsExpectedColumnsCheckBox.TextAlign = ContentAlignment.TopLeft;
            errorExceedsExpectedColumnsCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom;
            okButton.AutoSize = true;
            okButton.Location = new Point(2, 2);
            okButton.Margin = new Padding(2);
            okButton.MinimumSize = new Size(120, 16);
            okButton.Name = "okButton";
            okButton.Size = new Size(120, 23);
            okButton.TabIndex = 12;
            okButton.Text = "{res:fenladex_ok}";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom;
            cancelButton.AutoSize = true;
            cancelButton.Location = new Point(126, 2);
            cancelButton.Margin = new Padding(2);
            cancelButton.MinimumSize = new Size(120, 16);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(120, 23);
            cancelButton.TabIndex = 13;
            cancelButton.Text = "{res:fenladex_cancel}";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += cancelButton_Click;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            layoutPanel.SetColumnSpan(flowLayoutPanel1, 2);
            flowLayoutPanel1.Controls.Add(okButton);
            flowLayoutPanel1.Controls.Add(cancelButton);
            flowLayoutPanel1.Location = new Point(118, 256);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(248, 27);
            flowLayoutPanel1.TabIndex = 14;
            // 
            // RangeSelectionForm
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(484, 337);
            Controls.Add(layoutPanel);
            Margin = new System.Windows.Forms.Padding(2);
            MinimizeBox = false;
            Name = "RangeSelectionForm";
            Text = "{res:fenladex_select_array_formula_range}";
            layoutPanel.ResumeLayout(false);
            layoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)maximumRowsNumericUpDown).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

    }
}

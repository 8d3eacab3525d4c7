/*
 * Provides a Windows Forms user control that exports the rows of an UltraGrid query result to a
 * file or to the clipboard, as an Excel workbook, a PDF or XPS document, semicolon-separated
 * quoted text, or INSERT statements. A host first calls SetDataSource, which stores the grid, the
 * SQL text, the chosen format name and the query tool's ActionTable, and enables or disables the
 * checkboxes to suit that format. The OK button then routes the export by output target and by
 * format. All file paths go through one shared save dialog, and its FileName is read again later
 * to open the written file. The two checkboxes are read during the export itself, including inside
 * Infragistics exporter events that drop header rows or add a worksheet holding the SQL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Infragistics.Documents.Excel;
using Infragistics.Documents.Reports.Report;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using Infragistics.Win.UltraWinGrid.ExcelExport;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The control closes its ParentForm on OK and on Cancel, so it has to be hosted inside a form.
    /// </summary>
    public class QueryExport : UserControl
    {
        /// <summary>
        /// Result set of the query tool. Only the INSERT export reads it, walking its Fields and
        /// Result rows instead of the grid.
        /// </summary>
        private Draritix.Data.ResultSet actionTable = null;
        /// <summary>
        /// Grid whose rows and first-band columns are exported. SetDataSource sets it, and it must
        /// be set before OK is clicked because okButton_Click reads its row count.
        /// </summary>
        private UltraGrid ultraGrid = null;
        /// <summary>
        /// SQL text that is written to the SQL worksheet, to the report section or ahead of the
        /// clipboard text when includeSqlCheckBox is checked.
        /// </summary>
        private String sqlStatement = null;
        /// <summary>
        /// Translated display name of the export format chosen by the host. Every export branch
        /// compares it with the five format strings declared below.
        /// </summary>
        private String fileFormat = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox includeSqlCheckBox;
        private System.Windows.Forms.CheckBox includeColumnHeaderCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox exportTypeComboBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.TextBox fileTextBox;
        private System.Windows.Forms.RadioButton clipboardRadioButton;
        private System.Windows.Forms.RadioButton fileRadioButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private Infragistics.Win.UltraWinGrid.DocumentExport.UltraGridDocumentExporter ultraGridDocumentExporter1;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter ultraGridExcelExporter1;
        private System.Windows.Forms.Label exportTypeLabel1;

        /// <summary>
        /// The format names are read from the current translations once, when the control is
        /// constructed. SetDataSource and the export paths compare the host's format string against
        /// these exact values with Equals, so the host must pass the same translated text.
        /// </summary>
        private string MsExcel = DataContext.Current.Translations.fenladex_microsoft_excel;
        private string AdobePdf = DataContext.Current.Translations.fenladex_adobe_pdf_document;
        private string MsXps = DataContext.Current.Translations.fenladex_microsoft_xps_document;
        private string Csv = DataContext.Current.Translations.fenladex_delimited_text;
        private string SqlInsert = DataContext.Current.Translations.fenladex_insert_statements;

        /// <summary>
        /// Creates the designer controls, replaces the designer's English captions with translated
        /// ones and fills the format list. InitializeComponent must run first because the lines
        /// that follow assign to the controls it creates.
        /// </summary>
        public QueryExport()
        {
            InitializeComponent();

            okButton.Text = DataContext.Current.Translations.fenladex_ok_button;
            cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;
            label1.Text = DataContext.Current.Translations.fenladex_export_format;
            groupBox1.Text = DataContext.Current.Translations.fenladex_output;
            fileRadioButton.Text = DataContext.Current.Translations.fenladex_uploadfile;
            clipboardRadioButton.Text = DataContext.Current.Translations.fenladex_clipboard;
            includeSqlCheckBox.Text = DataContext.Current.Translations.fenladex_include_sql_statement;
            includeColumnHeaderCheckBox.Text = DataContext.Current.Translations.fenladex_include_column_headers;

            // The combo box lists the five format names in the fixed order that
            // BindExportTypeComboBox builds.
            exportTypeComboBox.DataSource = BindExportTypeComboBox();
        }

        /// <summary>
        /// Must be called before the OK button is used. It stores the grid, the SQL and the format,
        /// copies the tool's ActionTable, and shows the format in a label in place of the combo
        /// box, which it disables and hides.
        /// </summary>
        public void SetDataSource(QueryTool qryTool, UltraGrid ultraGrid, String sqlStatement, String exportFormat)
        {
            try
            {
                this.ultraGrid = ultraGrid;
                this.sqlStatement = sqlStatement;
                this.fileFormat = exportFormat;

                actionTable = qryTool.ActionTable;

                // The label copies the combo box's text as it stands after this assignment, and
                // the combo box is then disabled and hidden, so the format cannot be changed
                // inside this control.
                exportTypeComboBox.Text = exportFormat;
                exportTypeLabel1.Text = exportTypeComboBox.Text;
                exportTypeComboBox.Enabled = false;
                exportTypeComboBox.Visible = false;

                // Disabling only stops the user from toggling the box. The export code reads
                // Checked whatever Enabled is.
                if (exportFormat.Equals(Csv) || exportFormat.Equals(SqlInsert))
                {
                    includeSqlCheckBox.Enabled = false;
                }

                // The INSERT export never reads includeColumnHeaderCheckBox, so the option is
                // disabled for that format.
                if (exportFormat.Equals(SqlInsert))
                {
                    includeColumnHeaderCheckBox.Enabled = false;
                }
            }
            catch (Exception)
            {
                // Exceptions are rethrown unchanged to the host. The event handlers, by contrast,
                // report theirs through HandleUnexpectedException.
                throw;
            }
        }

        /// <summary>
        /// Returns the five translated format names in display order: Excel, PDF, XPS, delimited
        /// text, INSERT statements.
        /// </summary>
        private List<String> BindExportTypeComboBox()
        {
            List<String> exportTypes = new List<string>();
            exportTypes.Add(MsExcel);
            exportTypes.Add(AdobePdf);
            exportTypes.Add(MsXps);
            exportTypes.Add(Csv);
            exportTypes.Add(SqlInsert);

            return exportTypes;
        }

        /// <summary>
        /// Exports to a file without the SQL statement by dispatching on the format string, then
        /// opens the written file with its associated program when the flag is still true. PDF and
        /// XPS are exported here directly through the document exporter. Excel, delimited text and
        /// INSERT are handed to helpers that show their own save dialog and return whether the file
        /// should be opened. Exceptions are reported, not propagated.
        /// </summary>
        private void PerformSimpleGridExportAction(String fileFormat)
        {
            try
            {
                // Starts as true, so Process.Start below runs unless a branch sets it to false.
                // Each matched branch assigns it from the dialog result or from the helper's
                // return value.
                bool doOpenAfterSave = true;
                if (fileFormat.Equals(AdobePdf))
                {
                    saveFileDialog1.DefaultExt = ".pdf";
                    saveFileDialog1.FileName = "Result.pdf";
                    saveFileDialog1.Filter = String.Format("{0} (*.pdf)|*.pdf", DataContext.Current.Translations.fenladex_adobe_pdf_document);
                    doOpenAfterSave = saveFileDialog1.ShowDialog() == DialogResult.OK;
                    if (doOpenAfterSave)
                    {
                        ultraGridDocumentExporter1.Export(ultraGrid, saveFileDialog1.FileName, GridExportFileFormat.PDF);
                    }
                }
                else if (fileFormat.Equals(MsXps))
                {
                    saveFileDialog1.DefaultExt = ".xps";
                    saveFileDialog1.FileName = "Result.xps";
                    saveFileDialog1.Filter = String.Format("{0} (*.xps)|*.xps", DataContext.Current.Translations.fenladex_microsoft_xps_document);
                    doOpenAfterSave = saveFileDialog1.ShowDialog() == DialogResult.OK;
                    if (doOpenAfterSave)
                    {
                        ultraGridDocumentExporter1.Export(ultraGrid, saveFileDialog1.FileName, GridExportFileFormat.XPS);
                    }
                }
                else if (fileFormat.Equals(MsExcel))
                {
                    doOpenAfterSave = PerformGridExcelExport(ultraGrid);
                }
                else if (fileFormat.Equals(Csv))
                {
                    doOpenAfterSave = PerformGridCsvExport(ultraGrid);
                }
                else if (fileFormat.Equals(SqlInsert))
                {
                    doOpenAfterSave = PerformGridInsertExport(ultraGrid);
                }

                if (doOpenAfterSave)
                {
                    // Uses saveFileDialog1.FileName as the path chosen by whichever branch ran,
                    // because every branch writes through this same dialog.
                    Process.Start(saveFileDialog1.FileName);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        /// <summary>
        /// Handles the Save to File choice. With the SQL option off it hands over to
        /// PerformSimpleGridExportAction. With it on, PDF and XPS are built as a report whose first
        /// section holds the SQL, and Excel relies on the ExportStarted handler to add the SQL
        /// sheet. The helpers' return values are discarded on this path, so only PDF and XPS are
        /// opened after saving, and that is done by Publish.
        /// </summary>
        private void PerformGridDocumentExportAction(UltraGrid ultraGrid)
        {
            // Does nothing when the file option is not selected. okButton_Click calls this method
            // only when it is selected.
            if (fileRadioButton.Checked)
            {
                if (includeSqlCheckBox.Checked)
                {
                    if (fileFormat.Equals(AdobePdf))
                    {
                        saveFileDialog1.DefaultExt = ".pdf";
                        saveFileDialog1.FileName = "Result.pdf";
                        saveFileDialog1.Filter = String.Format("{0} (*.pdf)|*.pdf", DataContext.Current.Translations.fenladex_adobe_pdf_document);
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            // The report is built only after the user confirms a path, so
                            // cancelling the dialog builds nothing.
                            Report report = CreateReportWithSqlQuery();
                            Publish(report, saveFileDialog1.FileName, Infragistics.Documents.Reports.Report.FileFormat.PDF);
                        }
                    }
                    else if (fileFormat.Equals(MsXps))
                    {
                        saveFileDialog1.DefaultExt = ".xps";
                        saveFileDialog1.FileName = "Result.xps";
                        saveFileDialog1.Filter = String.Format("{0} (*.xps)|*.xps", DataContext.Current.Translations.fenladex_microsoft_xps_document);
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            Report report = CreateReportWithSqlQuery();
                            Publish(report, saveFileDialog1.FileName, Infragistics.Documents.Reports.Report.FileFormat.XPS);
                        }
                    }
                    else if (fileFormat.Equals(MsExcel))
                    {
                        // The Excel exporter's ExportStarted handler reads includeSqlCheckBox and
                        // adds the SQL sheet, so this branch needs no extra step.
                        bool test = PerformGridExcelExport(ultraGrid);
                    }
                    else if (fileFormat.Equals(Csv))
                    {
                        bool test = PerformGridCsvExport(ultraGrid, false);
                    }
                    else if (fileFormat.Equals(SqlInsert))
                    {
                        bool test = PerformGridInsertExport(ultraGrid, false);
                    }
                }
                else
                {
                    // Passes the stored format, not the text of the hidden combo box.
                    PerformSimpleGridExportAction(this.fileFormat);
                }
            }
        }

        /// <summary>
        /// Builds an Infragistics report. When the SQL option is checked, a first section gets a
        /// centered 12-point Arial black caption from the translations and then the SQL text. The
        /// document exporter then appends the grid, and its HeaderRowExporting handler decides
        /// whether the header row is included.
        /// </summary>
        private Report CreateReportWithSqlQuery()
        {
            // Creates a report with a document exporter and a text component.
            Report report = new Report();
            Infragistics.Documents.Reports.Graphics.Font font = new Infragistics.Documents.Reports.Graphics.Font("Arial", 12);
            Infragistics.Documents.Reports.Report.Text.Style style = new Infragistics.Documents.Reports.Report.Text.Style(font, Infragistics.Documents.Reports.Graphics.Brushes.Black);
            TextAlignment alignment = new TextAlignment(Alignment.Center, Alignment.Center);

            if (includeSqlCheckBox.Checked)
            {
                Infragistics.Documents.Reports.Report.Section.ISection section = report.AddSection();
                Infragistics.Documents.Reports.Report.Text.IText text = section.AddText();
                text.Alignment = alignment;
                text.Style = style;

                text.AddContent(DataContext.Current.Translations.fenladex_sql_text);

                // A second text element in the same section holds the SQL. It follows the caption
                // and gets none of the caption's style or alignment.
                text = section.AddText();
                text.AddContent(sqlStatement);
            }

            // Adds section containing table (based on this.ultraGrid) to the report.            
            Infragistics.Documents.Reports.Report.Section.ISection resultSection = ultraGridDocumentExporter1.Export(this.ultraGrid, report);

            return report;
        }

        /// <summary>
        /// Writes the report in the given format and opens the result with the program registered
        /// for its extension. A failure in either step is reported through
        /// HandleUnexpectedException, not thrown.
        /// </summary>
        private void Publish(Report report, String fileName, Infragistics.Documents.Reports.Report.FileFormat fileFormat)
        {
            try
            {
                // Saves the generated report.
                report.Publish(fileName, fileFormat);
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        /// <summary>
        /// Asks for an .xlsx or .xls path, checks that the target can be written, warns when the
        /// grid exceeds the chosen format's row or column limit, and exports with truncation.
        /// Returns true only when the workbook was exported. Returns false when the dialog is
        /// cancelled, when the user answers No to the warning, or when the file cannot be written.
        /// The workbook version follows the file's extension, compared case-insensitively, and any
        /// extension other than .xlsx gets the older format.
        /// </summary>
        private bool PerformGridExcelExport(UltraGrid ultraGrid)
        {
            saveFileDialog1.DefaultExt = ".xlsx";
            saveFileDialog1.FileName = "Result.xlsx";
            // Filter entry 1 is .xlsx and entry 2 is .xls. The code ignores FilterIndex and
            // decides by the file name's extension instead.
            saveFileDialog1.Filter = string.Format("{0} (*.xlsx)|*.xlsx|{1} (*.xls)|*.xls",
                                                   new object[]
                                                           {
                                                               DataContext.Current.Translations.fenladex_excel_2007_and_later_workbook,
                                                               DataContext.Current.Translations.fenladex_excel_2000_2003_workbook
                                                           });
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Path.GetFullPath turns the dialog's name into an absolute path before the
                // existence, read-only and in-use checks.
                if (CanFileBeOverWritten(Path.GetFullPath(saveFileDialog1.FileName)))
                {
                    // Defaults to Yes, so the export proceeds without asking when no limit is
                    // exceeded.
                    DialogResult dlgResult = DialogResult.Yes;

                    if (saveFileDialog1.FileName.ToLower().EndsWith(".xlsx"))
                    {
                        // http://msdn.microsoft.com/en-us/library/office/aa538924.aspx

                        const int MAX_COLUMN_COUNT = 16384;
                        const int MAX_ROW_COUNT = 1048576;

                        string msgPart = "";

                        // Only the grid's top-level Rows.Count and the first band's column count
                        // are compared with the limits. For example, 1,048,577 rows with 10
                        // columns adds only the row message.
                        if (ultraGrid.Rows.Count > MAX_ROW_COUNT)
                        {
                            msgPart = string.Concat(msgPart, string.Format(DataContext.Current.Translations.fenladex_max_rows_export, MAX_ROW_COUNT.ToString()));
                        }

                        if (ultraGrid.DisplayLayout.Bands[0].Columns.Count > MAX_COLUMN_COUNT)
                        {
                            // A newline separates the row and column messages only when both
                            // apply.
                            if (msgPart != "")
                                msgPart = string.Concat(msgPart, "\n");

                            msgPart = string.Concat(msgPart, string.Format(DataContext.Current.Translations.fenladex_max_columns_export, MAX_COLUMN_COUNT.ToString()));
                        }

                        if (msgPart != "")
                        {
                            // The continue question is added after a blank line. The dialog
                            // defaults to No (Button2), so pressing Enter cancels the export.
                            msgPart = string.Concat(msgPart, "\n\n", DataContext.Current.Translations.fenladex_ola_continue_processing);

                            dlgResult = MessageBox.Show(msgPart, UtilityBase.Current.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        }

                        if (dlgResult == DialogResult.Yes)
                        {
                            // TruncateData makes the exporter drop data beyond the format's limits
                            // instead of failing, which the user has just agreed to.
                            ultraGridExcelExporter1.FileLimitBehaviour = FileLimitBehaviour.TruncateData;
                            Workbook wbk = ultraGridExcelExporter1.Export(ultraGrid, saveFileDialog1.FileName, WorkbookFormat.Excel2007);
                        }
                    }
                    else
                    {
                        // http://support.microsoft.com/kb/211945/en-us

                        const int MAX_COLUMN_COUNT = 255;
                        // The older binary format has smaller limits but goes through the same
                        // warning and truncation steps as the .xlsx branch.
                        const int MAX_ROW_COUNT = 65535;

                        string msgPart = "";

                        if (ultraGrid.Rows.Count > MAX_ROW_COUNT)
                        {
                            msgPart = string.Concat(msgPart, string.Format(DataContext.Current.Translations.fenladex_max_rows_export, MAX_ROW_COUNT.ToString()));
                        }

                        if (ultraGrid.DisplayLayout.Bands[0].Columns.Count > MAX_COLUMN_COUNT)
                        {
                            if (msgPart != "")
                                msgPart = string.Concat(msgPart, "\n");

                            msgPart = string.Concat(msgPart, string.Format(DataContext.Current.Translations.fenladex_max_columns_export, MAX_COLUMN_COUNT.ToString()));
                        }

                        if (msgPart != "")
                        {
                            msgPart = string.Concat(msgPart, "\n\n", DataContext.Current.Translations.fenladex_ola_continue_processing);

                            dlgResult = MessageBox.Show(msgPart, UtilityBase.Current.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        }

                        if (dlgResult == DialogResult.Yes)
                        {
                            ultraGridExcelExporter1.FileLimitBehaviour = FileLimitBehaviour.TruncateData;
                            Workbook wbk = ultraGridExcelExporter1.Export(ultraGrid, saveFileDialog1.FileName, WorkbookFormat.Excel97To2003);
                        }
                    }
                    // True only when the export ran, which lets the caller open the saved
                    // workbook.
                    return dlgResult == DialogResult.Yes;
                }

                // Reached when the target exists and is read-only, locked, or cannot be opened
                // exclusively. The method then falls through and returns false.
                MessageBox.Show(DataContext.Current.Translations.fenladex_cannot_write_to_file, UtilityBase.Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return false;
        }

        /// <summary>
        /// Writes the grid as text, one line per row, with every header and cell wrapped in double
        /// quotes and separated by semicolons. With clipBoardCopy false it asks for a .csv path.
        /// With true it writes to a new temporary file, puts that file's text on the clipboard as
        /// Unicode text and deletes the file. Returns true after a file export or after showing the
        /// cannot-write message, and false after a cancelled dialog or a clipboard copy.
        /// </summary>
        private bool PerformGridCsvExport(UltraGrid ultraGrid, bool clipBoardCopy = false)
        {
            // Starts as OK so the clipboard path, which shows no dialog, passes the check below.
            DialogResult dlgResult = DialogResult.OK;

            // Get a place to store data.
            if (!clipBoardCopy)
            {
                saveFileDialog1.DefaultExt = ".csv";
                saveFileDialog1.FileName = "Result.csv";
                saveFileDialog1.Filter = String.Format("{0} (*.csv)|*.csv", DataContext.Current.Translations.fenladex_delimited_text);

                dlgResult = saveFileDialog1.ShowDialog();
            }
            else
            {
                // GetTempFileName creates an empty file, so the overwrite check below finds an
                // existing file.
                saveFileDialog1.FileName = System.IO.Path.GetTempFileName();
            }

            if (dlgResult == DialogResult.OK)
            {
                if (CanFileBeOverWritten(Path.GetFullPath(saveFileDialog1.FileName)))
                {
                    FileStream fs = null;
                    StreamWriter sw = null;
                    StreamReader sr = null;

                    StringBuilder stringBuilder = new StringBuilder();
                    try
                    {
                        // FileMode.Create truncates an existing file, so a chosen file is replaced
                        // entirely.
                        fs = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.ReadWrite);
                        sw = new StreamWriter(fs);

                        // Write header.
                        if (includeColumnHeaderCheckBox.Checked)
                        {
                            foreach (UltraGridColumn column in this.ultraGrid.DisplayLayout.Bands[0].Columns)
                            {
                                // The header text is the column object's string form inserted
                                // through the format item. For columns A and B the builder holds
                                // "A";"B"; and the Remove below drops the last semicolon before
                                // the line break.
                                stringBuilder.AppendFormat("\"{0}\";", column);
                            }
                            stringBuilder.Remove(stringBuilder.Length - 1, 1);
                            stringBuilder.AppendLine();
                            sw.Write(stringBuilder);
                        }

                        // Write data
                        foreach (UltraGridRow row in this.ultraGrid.Rows)
                        {
                            // Clearing at the start of each row also discards the header text,
                            // which has already been written.
                            stringBuilder.Clear();
                            foreach (UltraGridCell cell in row.Cells)
                            {
                                stringBuilder.AppendFormat("\"{0}\";", cell.Text);
                            }
                            stringBuilder.Remove(stringBuilder.Length - 1, 1);
                            stringBuilder.AppendLine();
                            sw.Write(stringBuilder);
                        }

                        // The writer and stream are closed before the clipboard step, so the
                        // buffered text is flushed and the file can be reopened for reading.
                        sw.Close();
                        fs.Close();

                        if (clipBoardCopy)
                        {
                            fs = new FileStream(saveFileDialog1.FileName, FileMode.Open, FileAccess.Read);
                            sr = new StreamReader(fs);

                            // The whole file is read back as one string and placed on the
                            // clipboard before the temporary file is deleted.
                            Clipboard.SetData(DataFormats.UnicodeText, sr.ReadToEnd());

                            sr.Close();
                            fs.Close();
                            File.Delete(saveFileDialog1.FileName);
                        }
                    }
                    finally
                    {
                        // Streams already closed above are disposed again here. This block
                        // releases them when an exception stops the method before those Close
                        // calls.
                        if (fs != null)
                            fs.Dispose();

                        if (sw != null)
                            sw.Dispose();

                        if (sr != null)
                            sr.Dispose();
                    }
                    // A clipboard copy falls through to return false. The callers on the clipboard
                    // path ignore the result.
                    if (!clipBoardCopy)
                        return true;
                }
                else
                {
                    DialogResult mb = MessageBox.Show(DataContext.Current.Translations.fenladex_cannot_write_to_file, UtilityBase.Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes one INSERT statement per ActionTable row. It names every field except one called
        /// [*RID] and formats each value by the field's upper-cased InternalDataType. Like the
        /// delimited export, it targets a chosen .sql file or, for the clipboard, a temporary file
        /// that is read back and deleted, and its return values follow the same pattern. Columns
        /// and rows come from actionTable, which SetDataSource sets.
        /// </summary>
        private bool PerformGridInsertExport(UltraGrid ultraGrid, bool clipBoardCopy = false)
        {
            DialogResult dlgResult = DialogResult.OK;

            if (!clipBoardCopy)
            {
                saveFileDialog1.DefaultExt = ".sql";
                saveFileDialog1.FileName = "Result.sql";
                saveFileDialog1.Filter = String.Format("{0} (*.sql)|*.sql", DataContext.Current.Translations.fenladex_insert_statements);
                dlgResult = saveFileDialog1.ShowDialog();
            }
            else
            {
                saveFileDialog1.FileName = System.IO.Path.GetTempFileName();
            }

            if (dlgResult == DialogResult.OK)
            {
                if (CanFileBeOverWritten(Path.GetFullPath(saveFileDialog1.FileName)))
                {
                    FileStream fs = null;
                    StreamWriter sw = null;
                    StreamReader sr = null;
                    try
                    {
                        fs = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.ReadWrite);
                        sw = new StreamWriter(fs);

                        StringBuilder headerString = new StringBuilder();
                        StringBuilder dataString = new StringBuilder();
                        StringBuilder temp = new StringBuilder();
                        String postFixString = "";
                        // One type entry per field, indexed in field order, so value positions in
                        // each row line up with it.
                        string[] columnTypes = new string[actionTable.Fields.Count];

                        // The header uses the literal table name TABLE and is written before every
                        // row's values. For fields Id and Name it reads INSERT INTO TABLE (
                        // followed by [Id],[Name]) VALUES, with a line break after the opening
                        // parenthesis and another after VALUES.
                        headerString.AppendLine("INSERT INTO TABLE (");

                        int ctr = 0;
                        // Index of the first field written without a leading comma. It moves past
                        // a leading [*RID] field so the list does not start with a comma.
                        int firstColumn = 0;

                        foreach (Draritix.Data.FieldDefinition field in actionTable.Fields)
                        {
                            columnTypes[ctr] = field.InternalDataType.ToUpper();

                            if (field.Name.Equals("[*RID]"))
                            {
                                // The type slot holds the marker name instead of a data type, so
                                // the value switch below recognises the field and writes nothing
                                // for a non-null value in that position.
                                columnTypes[ctr] = field.Name;
                                if (ctr == firstColumn) firstColumn += 1;
                            }
                            else
                            {
                                if (ctr == firstColumn) postFixString = ""; else postFixString = ",";

                                // Line breaks inside field names are removed, and each name is
                                // wrapped in square brackets.
                                headerString.AppendFormat(string.Concat(postFixString, "[{0}]"), field.Name.Replace(Environment.NewLine, ""));
                            }
                            ctr += 1;
                        }
                        headerString.AppendLine(") VALUES");

                        foreach (ISparseArray row in actionTable.Result)
                        {
                            // The same header text is repeated for every row, which gives separate
                            // statements instead of one multi-row VALUES list.
                            sw.Write(headerString);

                            dataString.Clear();
                            dataString.AppendLine("(");

                            ctr = 0;

                            // Values are matched to columnTypes by position, so each row must list
                            // its values in field order.
                            foreach (object data in row)
                            {
                                // Example: with fields [*RID], Id and Name, a non-null RID value
                                // at position 0 adds nothing, Id at position 1 gets no comma, and
                                // Name gets a leading comma.
                                if (ctr == firstColumn) postFixString = ""; else postFixString = ",";

                                if (data == null)
                                {
                                    // A null becomes the bare keyword NULL, whatever the column
                                    // type.
                                    dataString.Append(String.Concat(postFixString, "NULL", Environment.NewLine));
                                }
                                else
                                {
                                    switch (columnTypes[ctr])
                                    {
                                        case "[*RID]":
                                            break;

                                        // Type names were upper-cased when columnTypes was filled,
                                        // so bigint and BIGINT both match here.
                                        case "BIGINT":
                                        case "BIT":
                                        case "DECIMAL":
                                        case "FLOAT":
                                        case "INT":
                                        case "INTEGER":
                                        case "MONEY":
                                        case "NUMBER":
                                        case "NUMERIC":
                                        case "REAL":
                                        case "SMALLINT":
                                        {
                                            // Numeric and bit values are written unquoted, using
                                            // their invariant-culture string form.
                                            dataString.AppendFormat(CultureInfo.InvariantCulture, String.Concat(postFixString, "{0}", Environment.NewLine), data);
                                        }
                                            break;

                                        // Convert.ToDateTime accepts a DateTime or a parsable
                                        // value, and the invariant-culture pattern makes the
                                        // literal independent of the machine's date settings.
                                        case "DATE":
                                        case "DATETIME":
                                        case "SMALLDATETIME":
                                        {
                                            // The date is written as year.month.day followed by
                                            // the time of day to milliseconds, and wrapped in
                                            // CONVERT with style 102.
                                            dataString.AppendFormat(String.Concat(postFixString, "CONVERT(DATETIME, '{0}', 102)", Environment.NewLine), Convert.ToDateTime(data).ToString("yyyy.MM.dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
                                        }
                                            break;

                                        // The value's string form loses its first two characters,
                                        // and at most the next 200 characters are written
                                        // unquoted. A 10-character string yields its 3rd through
                                        // 10th characters.
                                        case "BINARY":
                                        case "BLOB":
                                        case "IMAGE":
                                        case "LONG BINARY":
                                        case "VARBINARY":
                                        {
                                            // Get Hex Value
                                            temp.Append(Convert.ToString(data).Substring(2, Math.Min(200, Convert.ToString(data).Length - 2)));
                                            dataString.AppendFormat(String.Concat(postFixString, "{0}", Environment.NewLine), temp);
                                            // temp is shared across values, so it is cleared after
                                            // each use.
                                            temp.Clear();
                                        }
                                            break;

                                        // Every other type, including text and unrecognised types,
                                        // is written in single quotes with embedded quotes
                                        // doubled, so it's becomes 'it''s'.
                                        default:
                                        {
                                            dataString.AppendFormat(String.Concat(postFixString, "'{0}'", Environment.NewLine), Convert.ToString(data).Replace("'", "''"));
                                        }
                                            break;

                                    }
                                }
                                ctr += 1;
                            }
                            // Each statement ends with a closing parenthesis and a semicolon on
                            // their own line, after one line per value.
                            dataString.AppendLine(");");
                            sw.Write(dataString);
                        }
                        sw.Close();
                        fs.Close();

                        // The same read-back, copy and delete step as in the delimited-text
                        // clipboard path.
                        if (clipBoardCopy)
                        {
                            fs = new FileStream(saveFileDialog1.FileName, FileMode.Open, FileAccess.Read);
                            sr = new StreamReader(fs);

                            Clipboard.SetData(DataFormats.UnicodeText, sr.ReadToEnd());

                            sr.Close();
                            fs.Close();
                            File.Delete(saveFileDialog1.FileName);
                        }
                    }
                    finally
                    {
                        if (fs != null)
                            fs.Dispose();

                        if (sw != null)
                            sw.Dispose();

                        if (sr != null)
                            sr.Dispose();
                    }
                    if (!clipBoardCopy)
                        return true;
                }
                else
                {
                    DialogResult mb = MessageBox.Show(DataContext.Current.Translations.fenladex_cannot_write_to_file, UtilityBase.Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the file does not exist, or when it exists, is not read-only, and can
        /// be opened with FileShare.None and read. An IOException at any point gives false. Only
        /// IOException is caught, so other exceptions, such as denied access, reach the caller.
        /// </summary>
        private bool CanFileBeOverWritten(String file)
        {
            try
            {
                if (!File.Exists(file))
                {
                    return true; // File can be overwritten because it doesn't exist
                }

                if ((File.GetAttributes(file) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    // FileShare.None makes the open fail with an IOException while any other
                    // handle is open, and the outer catch turns that into false.
                    using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        try
                        {
                            // For an empty file ReadByte returns -1 without throwing, so an empty
                            // file that nothing else holds open also counts as writable.
                            int canBeRead = fs.ReadByte(); // throws an exception when the file is in use                            
                            return true; // Read successful file is NOT in use
                        }
                        catch (IOException)
                        {
                            return false; // file is in use
                        }
                        finally
                        {
                            fs.Close(); // file is released
                            fs.Dispose();
                        }
                    }
                }
                return false; // File can not be overwritten since it is readonly
            }
            catch (IOException)
            {
                return false; // File is in use
            }
        }

        /// <summary>
        /// Fills fileTextBox with the name picked in an open dialog filtered by the combo box's
        /// format. The box changes only when it is empty, and only the file name without its folder
        /// is kept. The designer creates this button and the text box disabled and hidden.
        /// </summary>
        private void browseButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Get a place to store data.
                if (exportTypeComboBox.Text.Equals(MsExcel))
                {
                    openFileDialog1.DefaultExt = ".xlsx";
                    openFileDialog1.Filter = string.Format("{0} (*.xlsx)|*.xlsx|{1} (*.xls)|*.xls",
                                                           new object[]
                                                               {
                                                                   DataContext.Current.Translations.fenladex_excel_2007_and_later_workbook,
                                                                   DataContext.Current.Translations.fenladex_excel_2000_2003_workbook
                                                               });
                }
                else if (exportTypeComboBox.Text.Equals(AdobePdf))
                {
                    openFileDialog1.DefaultExt = ".pdf";
                    openFileDialog1.Filter = String.Format("{0} (*.pdf)|*.pdf", DataContext.Current.Translations.fenladex_adobe_pdf_document);
                }
                else if (exportTypeComboBox.Text.Equals(MsXps))
                {
                    openFileDialog1.DefaultExt = ".xps";
                    openFileDialog1.Filter = String.Format("{0} (*.xps)|*.xps", DataContext.Current.Translations.fenladex_microsoft_xps_document);
                }
                else if (exportTypeComboBox.Text.Equals(Csv))
                {
                    openFileDialog1.DefaultExt = ".csv";
                    openFileDialog1.Filter = String.Format("{0} (*.csv)|*.csv", DataContext.Current.Translations.fenladex_delimited_text);
                }
                else if (exportTypeComboBox.Text.Equals(SqlInsert))
                {
                    openFileDialog1.DefaultExt = ".sql";
                    openFileDialog1.Filter = String.Format("{0} (*.sql)|*.sql", DataContext.Current.Translations.fenladex_insert_statements);
                }

                // Clears the designer's placeholder name so the dialog opens with no file
                // preselected.
                openFileDialog1.FileName = String.Empty;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if (String.IsNullOrEmpty(fileTextBox.Text))
                    {
                        fileTextBox.Text = Path.GetFileName(openFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        /// <summary>
        /// Runs the export for the selected output and then closes the parent form every time,
        /// whether the export succeeded, failed, or was skipped because the grid has no rows. On
        /// the clipboard path, INSERT and delimited text use their temporary-file writers, and the
        /// other formats use the grid's Copy action, with the SQL text added in front when that
        /// option is checked.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor; // Use hourglass mouse cursor

                // An empty grid exports nothing, and the finally block still closes the form.
                if (ultraGrid.Rows.Count > 0)
                {
                    if (fileRadioButton.Checked)
                    {
                        PerformGridDocumentExportAction(this.ultraGrid);
                    }
                    else if (clipboardRadioButton.Checked)
                    {
                        // Attaches ultraGrid_InitializeLayout, so that any later layout
                        // initialization of the grid applies the selection and copy settings
                        // chosen in this control.
                        ultraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(ultraGrid_InitializeLayout);

                        if (fileFormat.Equals(SqlInsert))
                        {
                            bool test = PerformGridInsertExport(ultraGrid, true);
                        }
                        else if (fileFormat.Equals(Csv))
                        {
                            bool test = PerformGridCsvExport(ultraGrid, true);
                        }
                        else
                        {
                            // The current multi-cell setting is saved and restored after the copy,
                            // so the grid's own setting is unchanged once the copy is done.
                            AllowMultiCellOperation allCellOp =
                                ultraGrid.DisplayLayout.Override.AllowMultiCellOperations;

                            if (!includeColumnHeaderCheckBox.Checked)
                            {
                                // With headers off, the setting is forced to Copy alone. With
                                // headers on, the grid's existing setting is used as it is.
                                ultraGrid.DisplayLayout.Override.AllowMultiCellOperations =
                                    AllowMultiCellOperation.Copy;
                            }

                            // PerformAction copies the grid's current selection to the clipboard.
                            bool test = ultraGrid.PerformAction(UltraGridAction.Copy);

                            ultraGrid.DisplayLayout.Override.AllowMultiCellOperations = allCellOp;

                            // The SQL, a blank line and the copied text are combined and written
                            // back as Unicode text, replacing the grid's clipboard contents.
                            if (includeSqlCheckBox.Checked)
                            {
                                StringBuilder str = new StringBuilder();
                                str.AppendLine(sqlStatement);
                                str.AppendLine();
                                str.Append(Clipboard.GetData(DataFormats.UnicodeText));
                                Clipboard.SetData(DataFormats.UnicodeText, str);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
            finally
            {
                // Closing in finally dismisses the dialog even after an error has been reported,
                // and the cursor is reset afterwards.
                this.ParentForm.Close();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Closes the hosting form without exporting.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.ParentForm.Close();
        }

        /// <summary>
        /// Cancels the column header row in PDF and XPS exports when the headers option is
        /// unchecked.
        /// </summary>
        private void ultraGridDocumentExporter1_HeaderRowExporting(object sender, Infragistics.Win.UltraWinGrid.DocumentExport.HeaderRowExportingEventArgs e)
        {
            if (!includeColumnHeaderCheckBox.Checked)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The same header rule for Excel exports.
        /// </summary>
        private void ultraGridExcelExporter1_HeaderRowExporting(object sender, Infragistics.Win.UltraWinGrid.ExcelExport.HeaderRowExportingEventArgs e)
        {
            if (!includeColumnHeaderCheckBox.Checked)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs when an Excel export starts. With the SQL option checked, it adds a worksheet named
        /// by the translated SQL caption to the workbook being built and puts the SQL text in it at
        /// the exporter's current row and column index.
        /// </summary>
        private void ultraGridExcelExporter1_BeginExport(object sender, Infragistics.Win.UltraWinGrid.ExcelExport.ExportStartedEventArgs e)
        {
            if (includeSqlCheckBox.Checked)
            {
                e.Workbook.Worksheets.Add(DataContext.Current.Translations.fenladex_sql_text);
                e.Workbook.Worksheets[DataContext.Current.Translations.fenladex_sql_text].Rows[e.CurrentRowIndex].Cells[e.CurrentColumnIndex].Value = sqlStatement;
            }
        }

        /// <summary>
        /// Passes each column's .NET format string to Excel unchanged, so exported cells use the
        /// same format string as the grid column.
        /// </summary>
        private void ultraGridExcelExporter1_InitializeColumn(Object sender, Infragistics.Win.UltraWinGrid.ExcelExport.InitializeColumnEventArgs e)
        {
            e.ExcelFormatStr = e.FrameworkFormatStr;
        }

        /// <summary>
        /// Sets extended row selection and cell-level click selection, and sets copy permission
        /// from the headers checkbox: Copy when it is checked, None when it is not.
        /// </summary>
        private void ultraGrid_InitializeLayout(Object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SelectTypeRow = SelectType.ExtendedAutoDrag;

            if (includeColumnHeaderCheckBox.Checked)
            {
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;
            }
            else
            {
                e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.None;
            }

            e.Layout.Override.CellClickAction = CellClickAction.CellSelect;
        }

        /// <summary>
        /// Typing a file name or picking one with Browse selects the Save to File option.
        /// </summary>
        private void fileTextBox_TextChanged(object sender, EventArgs e)
        {
            fileRadioButton.Checked = true;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // Disposes the designer's component container, which owns the two Infragistics
            // exporters created with it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.fileTextBox = new System.Windows.Forms.TextBox();
            this.clipboardRadioButton = new System.Windows.Forms.RadioButton();
            this.fileRadioButton = new System.Windows.Forms.RadioButton();
            this.includeSqlCheckBox = new System.Windows.Forms.CheckBox();
            this.includeColumnHeaderCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.exportTypeComboBox = new System.Windows.Forms.ComboBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.exportTypeLabel1 = new System.Windows.Forms.Label();
            this.ultraGridDocumentExporter1 = new Infragistics.Win.UltraWinGrid.DocumentExport.UltraGridDocumentExporter(this.components);
            this.ultraGridExcelExporter1 = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.browseButton);
            this.groupBox1.Controls.Add(this.fileTextBox);
            this.groupBox1.Controls.Add(this.clipboardRadioButton);
            this.groupBox1.Controls.Add(this.fileRadioButton);
            this.groupBox1.Location = new System.Drawing.Point(8, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(344, 88);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Output";
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Enabled = false;
            this.browseButton.Location = new System.Drawing.Point(256, 56);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 24);
            this.browseButton.TabIndex = 3;
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Visible = false;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // fileTextBox
            // 
            this.fileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileTextBox.Enabled = false;
            this.fileTextBox.Location = new System.Drawing.Point(24, 56);
            this.fileTextBox.Name = "fileTextBox";
            this.fileTextBox.Size = new System.Drawing.Size(224, 22);
            this.fileTextBox.TabIndex = 2;
            this.fileTextBox.Visible = false;
            this.fileTextBox.TextChanged += new System.EventHandler(this.fileTextBox_TextChanged);
            // 
            // clipboardRadioButton
            // 
            this.clipboardRadioButton.AutoSize = true;
            this.clipboardRadioButton.Location = new System.Drawing.Point(8, 16);
            this.clipboardRadioButton.Name = "clipboardRadioButton";
            this.clipboardRadioButton.Size = new System.Drawing.Size(204, 21);
            this.clipboardRadioButton.TabIndex = 0;
            this.clipboardRadioButton.TabStop = true;
            this.clipboardRadioButton.Text = "Copy To Clipboard";
            this.clipboardRadioButton.UseVisualStyleBackColor = true;
            // 
            // fileRadioButton
            // 
            this.fileRadioButton.AutoSize = true;
            this.fileRadioButton.Location = new System.Drawing.Point(8, 40);
            this.fileRadioButton.Name = "fileRadioButton";
            this.fileRadioButton.Size = new System.Drawing.Size(172, 21);
            this.fileRadioButton.TabIndex = 1;
            this.fileRadioButton.TabStop = true;
            this.fileRadioButton.Text = "Save to File";
            this.fileRadioButton.UseVisualStyleBackColor = true;
            // 
            // includeSqlCheckBox
            // 
            this.includeSqlCheckBox.AutoSize = true;
            this.includeSqlCheckBox.Location = new System.Drawing.Point(8, 128);
            this.includeSqlCheckBox.Name = "includeSqlCheckBox";
            this.includeSqlCheckBox.Size = new System.Drawing.Size(356, 21);
            this.includeSqlCheckBox.TabIndex = 3;
            this.includeSqlCheckBox.Text = "Include SQL statement that selected these rows";
            this.includeSqlCheckBox.UseVisualStyleBackColor = true;
            // 
            // includeColumnHeaderCheckBox
            // 
            this.includeColumnHeaderCheckBox.AutoSize = true;
            this.includeColumnHeaderCheckBox.Location = new System.Drawing.Point(256, 136);
            this.includeColumnHeaderCheckBox.Name = "includeColumnHeaderCheckBox";
            this.includeColumnHeaderCheckBox.Size = new System.Drawing.Size(144, 21);
            this.includeColumnHeaderCheckBox.TabIndex = 4;
            this.includeColumnHeaderCheckBox.Text = "Include headers";
            this.includeColumnHeaderCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(181, 170);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(84, 24);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(270, 170);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(84, 24);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "Export In The Following Format:";
            // 
            // exportTypeComboBox
            // 
            this.exportTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.exportTypeComboBox.FormattingEnabled = true;
            this.exportTypeComboBox.Location = new System.Drawing.Point(240, 8);
            this.exportTypeComboBox.Name = "exportTypeComboBox";
            this.exportTypeComboBox.Size = new System.Drawing.Size(112, 24);
            this.exportTypeComboBox.TabIndex = 8;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // exportTypeLabel1
            // 
            this.exportTypeLabel1.AutoSize = true;
            this.exportTypeLabel1.Location = new System.Drawing.Point(255, 10);
            this.exportTypeLabel1.Name = "exportTypeLabel1";
            this.exportTypeLabel1.Size = new System.Drawing.Size(110, 17);
            this.exportTypeLabel1.TabIndex = 9;
            this.exportTypeLabel1.Text = "exportTypeLabel1";
            // 
            // ultraGridDocumentExporter1
            // 
            this.ultraGridDocumentExporter1.HeaderRowExporting += new System.EventHandler<Infragistics.Win.UltraWinGrid.DocumentExport.HeaderRowExportingEventArgs>(this.ultraGridDocumentExporter1_HeaderRowExporting);
            // 
            // ultraGridExcelExporter1
            // 
            this.ultraGridExcelExporter1.ExportStarted += new Infragistics.Win.UltraWinGrid.ExcelExport.ExportStartedEventHandler(this.ultraGridExcelExporter1_BeginExport);
            this.ultraGridExcelExporter1.HeaderRowExporting += new Infragistics.Win.UltraWinGrid.ExcelExport.HeaderRowExportingEventHandler(this.ultraGridExcelExporter1_HeaderRowExporting);
            this.ultraGridExcelExporter1.InitializeColumn += new Infragistics.Win.UltraWinGrid.ExcelExport.InitializeColumnEventHandler(this.ultraGridExcelExporter1_InitializeColumn);
            // 
            // QueryExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exportTypeLabel1);
            this.Controls.Add(this.exportTypeComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.includeColumnHeaderCheckBox);
            this.Controls.Add(this.includeSqlCheckBox);
            this.Controls.Add(this.groupBox1);
            this.Name = "QueryExport";
            this.Size = new System.Drawing.Size(360, 200);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
	}
}

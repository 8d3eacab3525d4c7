// Stand-in for the Infragistics document and export libraries (not served by any registry), written from the callers in
// 062 and 063: the Excel workbook (saved through EPPlus), the grid's Excel exporter (the shown columns and rows, with
// the events the program handles), the Word writer (a plain .docx table) and the PDF/XPS report, whose renderer is not
// rebuilt: a report is published as the plain text of its sections and tables.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Keeps sheets of cells keyed by zero-based row and column, which Save writes one-based
    /// through EPPlus. The grid's Excel, Word and document exporters read the grid's shown columns
    /// and its filtered-in data rows, with group-by rows flattened away. From them they fill a
    /// workbook, a minimal .docx table or a report of tab-joined text lines. The report's Publish
    /// writes those lines to the file as plain text.
    /// </summary>
    public enum WorkbookFormat { Excel97To2003, Excel2007 }

    public class WorksheetCell
    {
        public object Value { get; set; }
    }

    public class WorksheetRow
    {
        private readonly Dictionary<int, WorksheetCell> cells = new Dictionary<int, WorksheetCell>();
        internal IReadOnlyDictionary<int, WorksheetCell> All => cells;
        public WorksheetCellCollection Cells => new WorksheetCellCollection(cells);
    }

    public class WorksheetCellCollection
    {
        private readonly Dictionary<int, WorksheetCell> cells;
        internal WorksheetCellCollection(Dictionary<int, WorksheetCell> cells) { this.cells = cells; }
        public WorksheetCell this[int index] => cells.TryGetValue(index, out var cell) ? cell : cells[index] = new WorksheetCell();
    }

    public class WorksheetRowCollection
    {
        internal readonly SortedDictionary<int, WorksheetRow> rows = new SortedDictionary<int, WorksheetRow>();
        public WorksheetRow this[int index] => rows.TryGetValue(index, out var row) ? row : rows[index] = new WorksheetRow();
    }

    public class Worksheet
    {
        internal Worksheet(string name) { Name = name; }
        public string Name { get; }
        public WorksheetRowCollection Rows { get; } = new WorksheetRowCollection();
    }

    public class WorksheetCollection : List<Worksheet>
    {
        public Worksheet Add(string name)
        {
            var sheet = new Worksheet(name);
            Add(sheet);
            return sheet;
        }

        public Worksheet this[string name] => Find(s => s.Name == name);
    }

    /// <summary>A workbook of sheets of cell values; saved as an Excel file through EPPlus.</summary>
    public class Workbook
    {
        public Workbook() : this(WorkbookFormat.Excel2007) { }
        public Workbook(WorkbookFormat format) { CurrentFormat = format; }

        public WorkbookFormat CurrentFormat { get; }
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        public void Save(string fileName)
        {
            using (var stream = File.Create(fileName))
                Save(stream);
        }

        public void Save(Stream stream)
        {
            // Writes an .xlsx package whatever CurrentFormat is, so Excel97To2003 also gives Open
            // XML in this stub, unlike Infragistics, which writes the binary .xls format for it.
            using (var package = new OfficeOpenXml.ExcelPackage())
            {
                foreach (var sheet in Worksheets)
                {
                    var target = package.Workbook.Worksheets.Add(sheet.Name);
                    foreach (var row in sheet.Rows.rows)
                        foreach (var cell in row.Value.All)
                            target.Cells[row.Key + 1, cell.Key + 1].Value = cell.Value.Value;
                }
                package.SaveAs(stream);
            }
        }
    }
}

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public class ExportStartedEventArgs : EventArgs
    {
        internal ExportStartedEventArgs(Workbook workbook) { Workbook = workbook; }
        public Workbook Workbook { get; }
        public int CurrentRowIndex { get; set; }
        public int CurrentColumnIndex { get; set; }
        public bool Cancel { get; set; }
    }

    public class HeaderRowExportingEventArgs : CancelEventArgs
    {
        internal HeaderRowExportingEventArgs(Worksheet sheet, int rowIndex) { CurrentWorksheet = sheet; CurrentRowIndex = rowIndex; }
        public Worksheet CurrentWorksheet { get; }
        public int CurrentRowIndex { get; }
    }

    public class InitializeColumnEventArgs : EventArgs
    {
        internal InitializeColumnEventArgs(UltraGridColumn column) { Column = column; FrameworkFormatStr = column.Format; }
        public UltraGridColumn Column { get; }
        public string ExcelFormatStr { get; set; }
        public string FrameworkFormatStr { get; }
    }

    public delegate void ExportStartedEventHandler(object sender, ExportStartedEventArgs e);
    public delegate void HeaderRowExportingEventHandler(object sender, HeaderRowExportingEventArgs e);
    public delegate void InitializeColumnEventHandler(object sender, InitializeColumnEventArgs e);

    /// <summary>Writes the grid's shown columns and data rows to a workbook: a header row, then a row of values per grid row.</summary>
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container?.Add(this); }

        public FileLimitBehaviour FileLimitBehaviour { get; set; }

        public event ExportStartedEventHandler ExportStarted;
        public event HeaderRowExportingEventHandler HeaderRowExporting;
        public event InitializeColumnEventHandler InitializeColumn;

        public Workbook Export(UltraGrid grid, string fileName) => Export(grid, fileName, WorkbookFormat.Excel2007);

        public Workbook Export(UltraGrid grid, string fileName, WorkbookFormat format)
        {
            var workbook = Export(grid, new Workbook(format));
            workbook.Save(fileName);
            return workbook;
        }

        public Workbook Export(UltraGrid grid, Workbook workbook)
        {
            var sheet = workbook.Worksheets.Count > 0 ? workbook.Worksheets[0] : workbook.Worksheets.Add(string.IsNullOrEmpty(grid.Text) ? "Sheet1" : grid.Text);
            var started = new ExportStartedEventArgs(workbook);
            ExportStarted?.Invoke(this, started);
            if (started.Cancel)
                return workbook;
            var columns = grid.ShownColumns;
            // An ExcelFormatStr that a handler sets is not applied to the cells in this stub,
            // unlike Infragistics, which uses it as the Excel number format of the column.
            foreach (var column in columns)
                InitializeColumn?.Invoke(this, new InitializeColumnEventArgs(column));
            // Writing starts at row 0 and column 0 whatever an ExportStarted handler set
            // CurrentRowIndex or CurrentColumnIndex to, unlike Infragistics, which begins at those
            // indexes.
            int rowIndex = 0;
            var header = new HeaderRowExportingEventArgs(sheet, rowIndex);
            HeaderRowExporting?.Invoke(this, header);
            if (!header.Cancel)
            {
                for (int c = 0; c < columns.Count; c++)
                    sheet.Rows[rowIndex].Cells[c].Value = columns[c].Header.Caption;
                rowIndex++;
            }
            // Group-by rows are skipped and their data rows written flat in this stub, unlike
            // Infragistics, which exports the group-by rows as rows of their own.
            foreach (var row in grid.Rows.GetFilteredInNonGroupByRows())
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    object value = row.Cells[columns[c]].Value;
                    sheet.Rows[rowIndex].Cells[c].Value = value == DBNull.Value ? null : value;
                }
                rowIndex++;
            }
            return workbook;
        }
    }
}

namespace Infragistics.Win.UltraWinGrid.WordWriter
{
    /// <summary>Writes the grid's shown columns and data rows as a table of a .docx document.</summary>
    public class UltraGridWordWriter : Component
    {
        public void Export(UltraGrid grid, string fileName)
        {
            var body = new StringBuilder("<w:tbl>");
            void Row(IEnumerable<string> cells)
            {
                body.Append("<w:tr>");
                foreach (var text in cells)
                    body.Append("<w:tc><w:p><w:r><w:t xml:space=\"preserve\">").Append(SecurityElement.Escape(text ?? "")).Append("</w:t></w:r></w:p></w:tc>");
                body.Append("</w:tr>");
            }
            Row(grid.ShownColumns.Select(c => c.Header.Caption));
            foreach (var row in grid.Rows.GetFilteredInNonGroupByRows())
                Row(grid.ShownColumns.Select(c => row.Cells[c].Text));
            body.Append("</w:tbl><w:p/>");
            using (var zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
            {
                void Entry(string name, string content)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                        writer.Write(content);
                }
                Entry("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Entry("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Entry("word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" + body + "</w:body></w:document>");
            }
        }
    }
}

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public enum GridExportFileFormat { PDF, XPS, CompressedXPS }

    public class HeaderRowExportingEventArgs : CancelEventArgs
    {
    }

    /// <summary>Puts the grid's shown columns and rows into a report as a table section.</summary>
    public class UltraGridDocumentExporter : Component
    {
        public UltraGridDocumentExporter() { }
        public UltraGridDocumentExporter(IContainer container) { container?.Add(this); }

        /// <summary>
        /// The paper orientation and size are kept but not used by this stub's export, unlike
        /// Infragistics, which lays out the pages with them.
        /// </summary>
        public PageOrientation TargetPaperOrientation { get; set; }
        public PageSize TargetPaperSize { get; set; }

        public event EventHandler<HeaderRowExportingEventArgs> HeaderRowExporting;

        public ISection Export(UltraGrid grid, Report report)
        {
            var section = report.AddSection();
            var header = new HeaderRowExportingEventArgs();
            HeaderRowExporting?.Invoke(this, header);
            if (!header.Cancel)
                section.AddText().AddContent(string.Join("\t", grid.ShownColumns.Select(c => c.Header.Caption)));
            foreach (var row in grid.Rows.GetFilteredInNonGroupByRows())
                section.AddText().AddContent(string.Join("\t", grid.ShownColumns.Select(c => row.Cells[c].Text)));
            return section;
        }

        public void Export(UltraGrid grid, string fileName, GridExportFileFormat format)
        {
            var report = new Report();
            Export(grid, report);
            report.Publish(fileName, format == GridExportFileFormat.PDF ? FileFormat.PDF : FileFormat.XPS);
        }
    }
}

namespace Infragistics.Documents.Reports.Graphics
{
    public class Font
    {
        public Font(string name, float size) { Name = name; Size = size; }
        public string Name { get; }
        public float Size { get; }
    }

    public class Brush { }

    public static class Brushes
    {
        public static Brush Black { get; } = new Brush();
    }
}

namespace Infragistics.Documents.Reports.Report.Text
{
    public class Style
    {
        public Style(Graphics.Font font, Graphics.Brush brush) { Font = font; Brush = brush; }
        public Graphics.Font Font { get; }
        public Graphics.Brush Brush { get; }
    }

    public interface IText
    {
        Style Style { get; set; }
        void AddContent(string text);
        TextAlignment Alignment { get; set; }
    }
}

namespace Infragistics.Documents.Reports.Report.Section
{
    public interface ISection
    {
        IText AddText();
    }
}

namespace Infragistics.Documents.Reports.Report
{
    public enum FileFormat { PDF, XPS }
    public enum PageOrientation { Portrait, Landscape }

    public class PageSize
    {
        public PageSize(float width, float height) { Width = width; Height = height; }
        public float Width { get; }
        public float Height { get; }
    }

    public static class PageSizes
    {
        public static PageSize A4 { get; } = new PageSize(595, 842);
        public static PageSize Letter { get; } = new PageSize(612, 792);
    }

    /// <summary>
    /// A report of sections of text. The PDF and XPS renderer is not rebuilt: Publish writes the plain text of the
    /// sections, one line for each text, to the file.
    /// </summary>
    public class Report
    {
        private readonly List<ReportSection> sections = new List<ReportSection>();

        public ISection AddSection()
        {
            var section = new ReportSection();
            sections.Add(section);
            return section;
        }

        public void Publish(string fileName, FileFormat format)
        {
            // Writes the texts as lines of plain text whatever the format, so the file is neither
            // PDF nor XPS, unlike Infragistics, which renders the report in the format given.
            File.WriteAllLines(fileName, sections.SelectMany(s => s.Texts).SelectMany(t => t.Content));
        }

        private class ReportSection : ISection
        {
            public List<ReportText> Texts { get; } = new List<ReportText>();

            public IText AddText()
            {
                var text = new ReportText();
                Texts.Add(text);
                return text;
            }
        }

        private class ReportText : IText
        {
            public List<string> Content { get; } = new List<string>();
            public Style Style { get; set; }
            public void AddContent(string text) => Content.Add(text);
            public TextAlignment Alignment { get; set; }
        }
    }

    public enum Alignment { Center }

    /// <summary>The horizontal and vertical alignment of a text; the plain text report does not apply it.</summary>
    public class TextAlignment
    {
        public TextAlignment(Alignment horizontal, Alignment vertical) { Horizontal = horizontal; Vertical = vertical; }
        public Alignment Horizontal { get; }
        public Alignment Vertical { get; }
    }
}

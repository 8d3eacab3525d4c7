// Stand-in for the Excel host's interop types (Microsoft.Office.Interop.Excel) that the Excel add-in (057) calls: plain
// objects holding a workbook in memory (sheets of cells with their values and formulas, names, tables), so that what the
// add-in writes can be read back. A small host program creates the Application and hands it to the add-in as Excel
// would. No formula is calculated and no window of Excel stands behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlR1C1 = -4150,
        xlA1 = 1
    }

    public enum XlProtectedViewCloseReason
    {
        xlProtectedViewCloseNormal = 0,
        xlProtectedViewCloseEdit = 1,
        xlProtectedViewCloseForced = 2
    }

    /// <summary>
    /// The host's application interface, which Application implements.
    /// </summary>
    public interface _Application
    {
        /// <summary>
        /// Runs a macro of an open workbook or add-in with up to thirty arguments.
        /// </summary>
        object Run(object Macro, object Arg1 = null, object Arg2 = null, object Arg3 = null, object Arg4 = null, object Arg5 = null, object Arg6 = null, object Arg7 = null, object Arg8 = null, object Arg9 = null, object Arg10 = null,
            object Arg11 = null, object Arg12 = null, object Arg13 = null, object Arg14 = null, object Arg15 = null, object Arg16 = null, object Arg17 = null, object Arg18 = null, object Arg19 = null, object Arg20 = null,
            object Arg21 = null, object Arg22 = null, object Arg23 = null, object Arg24 = null, object Arg25 = null, object Arg26 = null, object Arg27 = null, object Arg28 = null, object Arg29 = null, object Arg30 = null);
    }

    /// <summary>
    /// The running host: its open workbooks and what is active in them.
    /// </summary>
    public class Application : _Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; internal set; }

        public dynamic ActiveSheet => ActiveWorkbook?.ActiveSheet;

        public Range ActiveCell { get; set; }

        public object Selection { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        public bool ScreenUpdating { get; set; } = true;

        public bool EnableEvents { get; set; } = true;

        /// <summary>
        /// The range copied to the clipboard (Range.Copy without destination), for PasteSpecial.
        /// </summary>
        internal Range CutCopyRange { get; set; }
        /// <summary>
        /// The stand-in calculates no formula, so there is nothing to calculate again.
        /// </summary>
        public void Calculate()
        {
        }

        /// <summary>
        /// The stand-in calculates no formula, so no calculation is ever under way or pending.
        /// </summary>
        public XlCalculationState CalculationState => XlCalculationState.xlDone;

        /// <summary>
        /// The host's version and build as the add-in reads them, those of the Excel whose interop the add-in was built
        /// against; the stand-in's own name in its window's title.
        /// </summary>
        public string Version => "16.0";

        public int Build => 0;

        public string Caption { get; set; } = "Excel (stand-in)";

        public string OrganizationName => string.Empty;

        public XlCreator Creator => XlCreator.xlCreatorCode;

        public bool Visible { get; set; } = true;

        /// <summary>
        /// The stand-in is never busy with an edit or a dialog.
        /// </summary>
        public bool Ready => true;

        public bool AskToUpdateLinks { get; set; } = true;

        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;

        public void CalculateFullRebuild()
        {
        }

        /// <summary>
        /// The stand-in keeps no history of the user's actions, so there is nothing to undo.
        /// </summary>
        public void Undo()
        {
        }

        /// <summary>
        /// The cell whose formula is being calculated; the stand-in calculates none, so there is none.
        /// </summary>
        public object Caller => null;

        /// <summary>
        /// A reference to cells of the active sheet ("B2", "A1:C3") as a range; the stand-in calculates no formula, so
        /// anything else is refused.
        /// </summary>
        public dynamic Evaluate(object Name)
        {
            try
            {
                return Range[Name];
            }
            catch (Exception e) when (!(e is System.Runtime.InteropServices.COMException))
            {
                throw new System.Runtime.InteropServices.COMException("The stand-in of Excel calculates no formula: " + Name);
            }
        }

        /// <summary>
        /// The stand-in shows no window in protected view.
        /// </summary>
        public ProtectedViewWindow ActiveProtectedViewWindow => null;

        public ProtectedViewWindows ProtectedViewWindows { get; } = new ProtectedViewWindows();

        /// <summary>
        /// Whether the host takes the user's input; the stand-in has no user, so it only keeps the value.
        /// </summary>
        public bool Interactive { get; set; } = true;

        public Dialogs Dialogs { get; } = new Dialogs();

        public AutoCorrect AutoCorrect { get; } = new AutoCorrect();

        /// <summary>
        /// The add-ins known to the host (the XLAM files that the add-in installs); AddIns2 also lists the open ones,
        /// which in the stand-in are the same.
        /// </summary>
        public AddIns AddIns { get; } = new AddIns();

        public AddIns AddIns2 => AddIns;

        /// <summary>
        /// Application.Range[Cell1, Cell2]: a range of the active sheet.
        /// </summary>
        public WorksheetRanges Range => new WorksheetRanges((Worksheet)ActiveSheet);

        /// <summary>
        /// The cells of both ranges (of one sheet) as one range of several areas.
        /// </summary>
        public Range Union(Range Arg1, Range Arg2, params object[] others)
        {
            var areas = new[] { Arg1, Arg2 }.Concat(others.OfType<Range>()).SelectMany(range => range.Areas.Cast<Range>()).ToList();
            return Microsoft.Office.Interop.Excel.Range.OfAreas(areas);
        }

        /// <summary>
        /// The stand-in shows no file dialog: as if the user cancelled, it gives False.
        /// </summary>
        public object GetSaveAsFilename(object InitialFilename = null, object FileFilter = null, object FilterIndex = null, object Title = null, object ButtonText = null) => false;

        /// <summary>
        /// Runs a VBA macro of an open workbook or add-in; the stand-in runs no VBA (and the add-in's XLAM files are not part
        /// of the source), so the macro is not found, as Excel reports it.
        /// </summary>
        public object Run(object Macro, params object[] Args)
        {
            throw new System.Runtime.InteropServices.COMException("Cannot run the macro '" + Macro + "'. The macro may not be available in this workbook or all macros may be disabled.");
        }

        object _Application.Run(object Macro, object Arg1, object Arg2, object Arg3, object Arg4, object Arg5, object Arg6, object Arg7, object Arg8, object Arg9, object Arg10,
            object Arg11, object Arg12, object Arg13, object Arg14, object Arg15, object Arg16, object Arg17, object Arg18, object Arg19, object Arg20,
            object Arg21, object Arg22, object Arg23, object Arg24, object Arg25, object Arg26, object Arg27, object Arg28, object Arg29, object Arg30) => Run(Macro);

        /// <summary>
        /// The host's regional settings, which are the current culture's.
        /// </summary>
        public International International => new International();

        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;

        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;

        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;

        public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;

        public event AppEvents_SheetActivateEventHandler SheetActivate;

        public event AppEvents_SheetChangeEventHandler SheetChange;

        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        public event AppEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;

        /// <summary>
        /// What the host raises when the user acts on a workbook or sheet; the host program calls these.
        /// </summary>
        public void OnWorkbookActivate(Workbook workbook) => WorkbookActivate?.Invoke(workbook);

        public void OnWorkbookDeactivate(Workbook workbook) => WorkbookDeactivate?.Invoke(workbook);

        public bool OnWorkbookBeforeClose(Workbook workbook)
        {
            bool cancel = false;
            WorkbookBeforeClose?.Invoke(workbook, ref cancel);
            return !cancel;
        }

        public bool OnWorkbookBeforeSave(Workbook workbook, bool saveAsUI)
        {
            bool cancel = false;
            WorkbookBeforeSave?.Invoke(workbook, saveAsUI, ref cancel);
            return !cancel;
        }

        public void OnSheetActivate(Worksheet sheet) => SheetActivate?.Invoke(sheet);

        public void OnSheetChange(Worksheet sheet, Range target) => SheetChange?.Invoke(sheet, target);

        public void OnSheetSelectionChange(Worksheet sheet, Range target) => SheetSelectionChange?.Invoke(sheet, target);

        public bool OnSheetBeforeDoubleClick(Worksheet sheet, Range target)
        {
            bool cancel = false;
            SheetBeforeDoubleClick?.Invoke(sheet, target, ref cancel);
            return !cancel;
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly List<Workbook> _workbooks = new List<Workbook>();

        internal Workbooks(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        public int Count => _workbooks.Count;

        public Workbook this[object index] => index is string name ? _workbooks.First(w => w.Name == name) : _workbooks[Convert.ToInt32(index) - 1];

        /// <summary>
        /// A new workbook with one sheet, which becomes the active workbook.
        /// </summary>
        public Workbook Add(object Template = null)
        {
            var workbook = new Workbook(Application, "Book" + (_workbooks.Count + 1));
            _workbooks.Add(workbook);
            Application.ActiveWorkbook = workbook;
            return workbook;
        }

        /// <summary>
        /// Opens a workbook file as a new, active workbook with the file's name and folder; the stand-in reads
        /// nothing from the file, so it holds one empty sheet.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null)
        {
            var workbook = Add();
            workbook.Name = System.IO.Path.GetFileName(Filename);
            workbook.Path = System.IO.Path.GetDirectoryName(Filename) ?? string.Empty;
            return workbook;
        }

        public IEnumerator GetEnumerator() => _workbooks.GetEnumerator();

        internal void Remove(Workbook workbook)
        {
            _workbooks.Remove(workbook);
            if (Application.ActiveWorkbook == workbook)
            {
                Application.ActiveWorkbook = _workbooks.LastOrDefault();
            }
        }
    }

    /// <summary>
    /// The workbook's interface, through which callers reach its protection where Workbook's events hide it in Excel.
    /// </summary>
    public interface _Workbook
    {
        void Protect(object Password = null, object Structure = null, object Windows = null);

        void Unprotect(object Password = null);
    }

    public class Workbook : _Workbook
    {
        internal Workbook(Application application, string name)
        {
            Application = application;
            Name = name;
            Worksheets = new Sheets(this);
            Names = new Names(this);
            Worksheets.Add();
        }

        public Application Application { get; }

        public string Name { get; set; }

        public string FullName => string.IsNullOrEmpty(Path) ? Name : System.IO.Path.Combine(Path, Name);

        public Sheets Worksheets { get; }

        public Sheets Sheets => Worksheets;

        public Names Names { get; }

        public dynamic ActiveSheet { get; set; }

        public void Activate() => Application.ActiveWorkbook = this;

        public string FullNameURLEncoded => FullName;

        /// <summary>
        /// The folder the workbook was saved in; empty for a workbook that was never saved.
        /// </summary>
        public string Path { get; internal set; } = string.Empty;

        public bool ProtectStructure { get; private set; }

        public bool ProtectWindows { get; private set; }

        private string _password;

        public void Protect(object Password = null, object Structure = null, object Windows = null)
        {
            _password = Password as string;
            ProtectStructure = !(Structure is bool structure) || structure;
            ProtectWindows = Windows is bool windows && windows;
        }

        public void Unprotect(object Password = null)
        {
            if (!string.IsNullOrEmpty(_password) && !Equals(_password, Password))
            {
                throw new System.Runtime.InteropServices.COMException("The password you supplied is not correct.");
            }

            ProtectStructure = ProtectWindows = false;
        }

        /// <summary>
        /// Closes the workbook: it leaves the host's workbooks (nothing is written to a file).
        /// </summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            Application.Workbooks.Remove(this);
        }

        /// <summary>
        /// Whether the workbook was saved since its last change; the stand-in keeps the workbook in memory and writes no file.
        /// </summary>
        public bool Saved { get; set; }

        public void Save() => Saved = true;

        /// <summary>
        /// Saves under another full name: the workbook takes its folder and name (no file is written).
        /// </summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null,
            object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null,
            object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            var fullName = Convert.ToString(Filename);
            Path = System.IO.Path.GetDirectoryName(fullName) ?? string.Empty;
            Name = System.IO.Path.GetFileName(fullName);
            if (Password != null) HasPassword = Convert.ToString(Password).Length > 0;
            Saved = true;
        }

        /// <summary>
        /// The XML parts stored in the workbook (the add-in keeps its repository in one), found back by their id.
        /// </summary>
        public Microsoft.Office.Core.CustomXMLParts CustomXMLParts { get; } = new Microsoft.Office.Core.CustomXMLParts();

        /// <summary>
        /// The workbook's custom properties, by name (a Variant, as the host gives it).
        /// </summary>
        public dynamic CustomDocumentProperties { get; } = new Microsoft.Office.Core.DocumentProperties();

        public dynamic BuiltinDocumentProperties { get; } = new Microsoft.Office.Core.DocumentProperties();
        /// <summary>
        /// Whether the workbook has a password to open it (set by SaveAs with a password).
        /// </summary>
        public bool HasPassword { get; private set; }

        /// <summary>
        /// The stand-in opens no file, so no workbook is opened read-only.
        /// </summary>
        public bool ReadOnly => false;

        private static readonly Regex ExternalReference = new Regex(@"'?([^'\[=(,;+\-*/&<>]*)\[([^\]]+)\]");

        /// <summary>
        /// The other workbooks that the formulas of this one refer to ('folder\[Book.xlsx]Sheet'!A1), by full name; null
        /// when there are none, as the host gives Empty.
        /// </summary>
        public dynamic LinkSources(object Type = null)
        {
            var links = Worksheets.Cast<Worksheet>().SelectMany(sheet => sheet.Cells_.Values).Where(cell => cell.Formula != null)
                .SelectMany(cell => ExternalReference.Matches(cell.Formula).Cast<Match>())
                .Select(match => match.Groups[1].Value + match.Groups[2].Value).Distinct().ToArray();
            return links.Length == 0 ? null : (object[])links;
        }

        /// <summary>
        /// Points the formulas that refer to one workbook (its full name, as LinkSources gives it) at another.
        /// </summary>
        public void ChangeLink(string Name, string NewName, XlLinkType Type = XlLinkType.xlLinkTypeExcelLinks)
        {
            int cut = NewName.LastIndexOfAny(new[] { '\\', '/' }) + 1;
            foreach (var cell in Worksheets.Cast<Worksheet>().SelectMany(sheet => sheet.Cells_.Values).Where(cell => cell.Formula != null))
            {
                cell.Formula = ExternalReference.Replace(cell.Formula, match => match.Groups[1].Value + match.Groups[2].Value == Name
                    ? match.Value.Substring(0, match.Value.Length - match.Groups[1].Length - match.Groups[2].Length - 2)
                      + NewName.Substring(0, cut) + "[" + NewName.Substring(cut) + "]"
                    : match.Value);
            }
        }

        public string Author { get; set; } = string.Empty;

        public XlCreator Creator => XlCreator.xlCreatorCode;

        public string PasswordEncryptionProvider => null;

        public string PasswordEncryptionAlgorithm => null;

        public int AutoUpdateFrequency { get; set; }

        public Styles Styles { get; } = new Styles();

        /// <summary>
        /// Saves a copy under another name (no file is written; the workbook keeps its own name).
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
        }

        /// <summary>
        /// The workbook's VBA project; the stand-in runs no VBA, so it holds only the references added to it.
        /// </summary>
        public Microsoft.Vbe.Interop.VBProject VBProject { get; } = new Microsoft.Vbe.Interop.VBProject();

        /// <summary>
        /// The pivot table caches of the workbook; the stand-in makes no pivot table.
        /// </summary>
        public PivotCaches PivotCaches() => new PivotCaches();

        public IEnumerable PivotTables => new List<PivotTable>();
    }

    /// <summary>
    /// The sheets of a workbook, counted from 1.
    /// </summary>
    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        internal Sheets(Workbook workbook)
        {
            Parent = workbook;
        }

        public Workbook Parent { get; }

        public int Count => _sheets.Count;

        public dynamic this[object index] => index is string name ? _sheets.First(s => s.Name == name) : _sheets[Convert.ToInt32(index) - 1];

        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            var sheet = new Worksheet(Parent, "Sheet" + (_sheets.Count + 1));
            _sheets.Add(sheet);
            Parent.ActiveSheet = sheet;
            return sheet;
        }

        public IEnumerator GetEnumerator() => _sheets.GetEnumerator();

        internal int IndexOf(Worksheet sheet) => _sheets.IndexOf(sheet) + 1;

        internal void Remove(Worksheet sheet)
        {
            _sheets.Remove(sheet);
            if (Parent.ActiveSheet == sheet)
            {
                Parent.ActiveSheet = _sheets.FirstOrDefault();
            }
        }
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Column), Cell> Cells_ = new Dictionary<(int Row, int Column), Cell>();

        internal Worksheet(Workbook workbook, string name)
        {
            Parent = workbook;
            Name = name;
            ListObjects = new ListObjects(this);
        }

        public Workbook Parent { get; }

        public string Name { get; set; }

        public int Index => Parent.Worksheets.IndexOf(this);

        public Application Application => Parent.Application;

        /// <summary>
        /// All cells of the sheet; Cells[row, column] is one cell.
        /// </summary>
        public Range Cells => new Range(this, 1, 1, 1048576, 16384);

        public Range UsedRange
        {
            get
            {
                if (Cells_.Count == 0)
                {
                    return new Range(this, 1, 1, 1, 1);
                }

                int top = Cells_.Keys.Min(k => k.Row), left = Cells_.Keys.Min(k => k.Column);
                return new Range(this, top, left, Cells_.Keys.Max(k => k.Row) - top + 1, Cells_.Keys.Max(k => k.Column) - left + 1);
            }
        }

        public ListObjects ListObjects { get; }

        /// <summary>
        /// A range by its address ("B2", "A1:C3", "$A$1") or from one cell to another.
        /// </summary>
        public Range this[object Cell1, object Cell2 = null] => Range[Cell1, Cell2];

        public WorksheetRanges Range => new WorksheetRanges(this);

        public void Activate() => Parent.ActiveSheet = this;

        internal Cell CellAt(int row, int column, bool create)
        {
            if (!Cells_.TryGetValue((row, column), out var cell) && create)
            {
                cell = new Cell();
                Cells_[(row, column)] = cell;
            }

            return cell;
        }

        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;

        /// <summary>
        /// The names defined on this sheet alone.
        /// </summary>
        public Names Names => _names ?? (_names = new Names(Parent));

        private Names _names;

        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();

        public void Delete() => Parent.Worksheets.Remove(this);

        public bool ProtectContents { get; private set; }

        private string _password;

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null, object UserInterfaceOnly = null,
            object AllowFormattingCells = null, object AllowFormattingColumns = null, object AllowFormattingRows = null, object AllowInsertingColumns = null,
            object AllowInsertingRows = null, object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            _password = Password as string;
            ProtectContents = !(Contents is bool contents) || contents;
            ProtectDrawingObjects = !(DrawingObjects is bool drawingObjects) || drawingObjects;
            ProtectScenarios = !(Scenarios is bool scenarios) || scenarios;
            bool Allowed(object allow) => allow is bool allowed && allowed;
            Protection = new Protection
            {
                AllowFormattingCells = Allowed(AllowFormattingCells), AllowFormattingColumns = Allowed(AllowFormattingColumns),
                AllowFormattingRows = Allowed(AllowFormattingRows), AllowInsertingColumns = Allowed(AllowInsertingColumns),
                AllowInsertingRows = Allowed(AllowInsertingRows), AllowInsertingHyperlinks = Allowed(AllowInsertingHyperlinks),
                AllowDeletingColumns = Allowed(AllowDeletingColumns), AllowDeletingRows = Allowed(AllowDeletingRows),
                AllowSorting = Allowed(AllowSorting), AllowFiltering = Allowed(AllowFiltering), AllowUsingPivotTables = Allowed(AllowUsingPivotTables),
            };
        }

        public void Unprotect(object Password = null)
        {
            if (!string.IsNullOrEmpty(_password) && !Equals(_password, Password))
            {
                throw new System.Runtime.InteropServices.COMException("The password you supplied is not correct.");
            }

            ProtectContents = ProtectDrawingObjects = ProtectScenarios = false;
        }

        public bool ProtectDrawingObjects { get; private set; }

        public bool ProtectScenarios { get; private set; }

        /// <summary>
        /// What users may still do on the sheet while it is protected, as the last Protect gave it.
        /// </summary>
        public Protection Protection { get; private set; } = new Protection();

        /// <summary>
        /// The rows of the sheet: their count.
        /// </summary>
        public Counted Rows => new Counted(1048576);

        public Tab Tab { get; } = new Tab();

        /// <summary>
        /// The drawings and pivot tables of the sheet; the stand-in holds cells only.
        /// </summary>
        public IEnumerable Shapes => new List<Shape>();

        public IEnumerable PivotTables(object Index = null) => new List<PivotTable>();
    }

    /// <summary>
    /// Worksheet.Range[Cell1, Cell2].
    /// </summary>
    public struct WorksheetRanges
    {
        private readonly Worksheet _sheet;

        internal WorksheetRanges(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                Range first = Cell1 as Range ?? Range.Parse(_sheet, (string)Cell1);
                if (Cell2 == null || Cell2 == Type.Missing)
                {
                    return first;
                }

                Range last = Cell2 as Range ?? Range.Parse(_sheet, (string)Cell2);
                int top = Math.Min(first.Row, last.Row), left = Math.Min(first.Column, last.Column);
                int bottom = Math.Max(first.Row + first.Rows.Count, last.Row + last.Rows.Count) - 1;
                int right = Math.Max(first.Column + first.Columns.Count, last.Column + last.Columns.Count) - 1;
                return new Range(_sheet, top, left, bottom - top + 1, right - left + 1);
            }
        }
    }

    internal class Cell
    {
        public object Value;
        public string Formula;
        public Comment Comment;
        public bool Locked = true;
        public bool Bold;
        public object NumberFormat = "General";
        public object HorizontalAlignment;
        public object VerticalAlignment;
    }

    /// <summary>
    /// A block of cells of one sheet: Row and Column are its first cell, counted from 1.
    /// </summary>
    public class Range : IEnumerable
    {
        private readonly int _rows;
        private readonly int _columns;

        public Range(Worksheet worksheet, int row, int column, int rows, int columns)
        {
            Worksheet = worksheet;
            Row = row;
            Column = column;
            _rows = rows;
            _columns = columns;
        }

        public Worksheet Worksheet { get; }

        public Worksheet Parent => Worksheet;

        public Application Application => Worksheet.Application;

        public int Row { get; }

        public int Column { get; }

        public Counted Rows => new Counted(_rows, i => new Range(Worksheet, Row + i, Column, 1, _columns));

        public Counted Columns => new Counted(_columns, i => new Range(Worksheet, Row, Column + i, _rows, 1));

        public int Count => _rows * _columns;

        /// <summary>
        /// The cell at a row and column counted from this range's first cell, from 1.
        /// </summary>
        public Range this[object RowIndex, object ColumnIndex = null]
            => new Range(Worksheet, Row + Convert.ToInt32(RowIndex) - 1, Column + (ColumnIndex == null ? 0 : Convert.ToInt32(ColumnIndex) - 1), 1, 1);

        public Range Cells => this;

        /// <summary>
        /// The value of one cell, or a two-dimensional array counted from 1 for more cells. Setting a value sets every
        /// cell; setting an array sets each cell from its element and clears the formulas.
        /// </summary>
        public dynamic Value2
        {
            get
            {
                if (Count == 1)
                {
                    return Worksheet.CellAt(Row, Column, false)?.Value;
                }

                var values = (object[,])Array.CreateInstance(typeof(object), new[] { _rows, _columns }, new[] { 1, 1 });
                for (int r = 0; r < _rows; r++)
                {
                    for (int c = 0; c < _columns; c++)
                    {
                        values[r + 1, c + 1] = Worksheet.CellAt(Row + r, Column + c, false)?.Value;
                    }
                }

                return values;
            }
            set
            {
                var values = value as object[,];
                for (int r = 0; r < _rows; r++)
                {
                    for (int c = 0; c < _columns; c++)
                    {
                        var cell = Worksheet.CellAt(Row + r, Column + c, true);
                        cell.Formula = null;
                        cell.Value = values == null ? value : values[values.GetLowerBound(0) + r, values.GetLowerBound(1) + c];
                    }
                }
            }
        }

        public dynamic Value
        {
            get => Value2;
            set => Value2 = value;
        }

        /// <summary>
        /// The formula of the first cell, or its value as text where it holds none. A formula is kept as it is
        /// written; it is not calculated.
        /// </summary>
        public object Formula
        {
            get
            {
                var cell = Worksheet.CellAt(Row, Column, false);
                return cell?.Formula ?? Convert.ToString(cell?.Value) ?? string.Empty;
            }
            set
            {
                var text = Convert.ToString(value);
                foreach (Range cell in this)
                {
                    var target = Worksheet.CellAt(cell.Row, cell.Column, true);
                    target.Formula = text.StartsWith("=") ? text : null;
                    target.Value = text.StartsWith("=") ? null : value;
                }
            }
        }

        /// <summary>
        /// The range's array formula: the same formula in every cell of the range (nothing is calculated).
        /// </summary>
        public object FormulaArray
        {
            get => Formula;
            set => Formula = value;
        }

        public string Text => Convert.ToString(Value2 is object[,] ? null : Value2) ?? string.Empty;

        /// <summary>
        /// Address[RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo]; as a string, "$A$1" or "$A$1:$B$2".
        /// </summary>
        public RangeAddress Address => new RangeAddress(this);

        /// <summary>
        /// Offset[RowOffset, ColumnOffset]: a range of the same size moved by rows and columns.
        /// </summary>
        public RangeShift Offset => new RangeShift(this, false);

        /// <summary>
        /// Resize[RowSize, ColumnSize]: a range from the same first cell with another number of rows and columns.
        /// </summary>
        public RangeShift Resize => new RangeShift(this, true);

        internal Range Shift(object first, object second, bool resize)
        {
            int a = first == null || first == Type.Missing ? (resize ? _rows : 0) : Convert.ToInt32(first);
            int b = second == null || second == Type.Missing ? (resize ? _columns : 0) : Convert.ToInt32(second);
            return resize ? new Range(Worksheet, Row, Column, a, b) : new Range(Worksheet, Row + a, Column + b, _rows, _columns);
        }

        internal string GetAddress(bool rowAbsolute, bool columnAbsolute, bool external)
        {
            string Cell(int row, int column) => (columnAbsolute ? "$" : "") + ColumnName(column) + (rowAbsolute ? "$" : "") + row;
            var address = Cell(Row, Column) + (Count == 1 ? "" : ":" + Cell(Row + _rows - 1, Column + _columns - 1));
            return external ? $"[{Worksheet.Parent.Name}]{Worksheet.Name}!{address}" : address;
        }

        public void Clear()
        {
            foreach (Range cell in this)
            {
                Worksheet.Cells_.Remove((cell.Row, cell.Column));
            }
        }

        public IEnumerator GetEnumerator()
        {
            if (_areas != null)
            {
                return _areas.SelectMany(area => area.Cast<Range>()).GetEnumerator();
            }

            return Rectangle();
        }

        private IEnumerator Rectangle()
        {
            for (int r = 0; r < _rows; r++)
            {
                for (int c = 0; c < _columns; c++)
                {
                    yield return new Range(Worksheet, Row + r, Column + c, 1, 1);
                }
            }
        }

        internal static string ColumnName(int column)
        {
            var name = string.Empty;
            for (; column > 0; column = (column - 1) / 26)
            {
                name = (char)('A' + (column - 1) % 26) + name;
            }

            return name;
        }

        /// <summary>
        /// A range of a sheet from an A1 address such as "B2", "$A$1:$C$3".
        /// </summary>
        internal static Range Parse(Worksheet sheet, string address)
        {
            var match = Regex.Match(address.Replace("$", ""), @"^([A-Za-z]+)(\d+)(?::([A-Za-z]+)(\d+))?$");
            if (!match.Success)
            {
                throw new ArgumentException($"'{address}' is no A1 address.", nameof(address));
            }

            int ColumnNumber(string name) => name.ToUpperInvariant().Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
            int top = int.Parse(match.Groups[2].Value), left = ColumnNumber(match.Groups[1].Value);
            int bottom = match.Groups[4].Success ? int.Parse(match.Groups[4].Value) : top;
            int right = match.Groups[3].Success ? ColumnNumber(match.Groups[3].Value) : left;
            return new Range(sheet, top, left, bottom - top + 1, right - left + 1);
        }

        /// <summary>
        /// The comment of the first cell; null when it has none.
        /// </summary>
        public Comment Comment => Worksheet.CellAt(Row, Column, false)?.Comment;

        public Comment AddComment(object Text = null)
        {
            var cell = Worksheet.CellAt(Row, Column, true);
            if (cell.Comment != null)
            {
                throw new System.Runtime.InteropServices.COMException("The cell has a comment already.");
            }

            return cell.Comment = new Comment(this, Convert.ToString(Text) ?? string.Empty);
        }

        public void ClearComments()
        {
            foreach (Range cell in this)
            {
                var target = Worksheet.CellAt(cell.Row, cell.Column, false);
                if (target != null)
                {
                    target.Comment = null;
                }
            }
        }

        /// <summary>
        /// Clears the values and formulas; comments and formats stay.
        /// </summary>
        public void ClearContents()
        {
            foreach (Range cell in this)
            {
                var target = Worksheet.CellAt(cell.Row, cell.Column, false);
                if (target != null)
                {
                    target.Value = null;
                    target.Formula = null;
                }
            }
        }

        /// <summary>
        /// Whether the cells are locked when the sheet is protected: true or false, or null where they differ.
        /// </summary>
        public object Locked
        {
            get => Same(cell => cell?.Locked ?? true);
            set
            {
                foreach (Range cell in this)
                {
                    Worksheet.CellAt(cell.Row, cell.Column, true).Locked = Convert.ToBoolean(value);
                }
            }
        }

        public dynamic NumberFormat
        {
            get => Same(cell => cell?.NumberFormat ?? "General");
            set
            {
                foreach (Range cell in this)
                {
                    Worksheet.CellAt(cell.Row, cell.Column, true).NumberFormat = value;
                }
            }
        }

        /// <summary>
        /// The width of the range's first column, in characters (8.43 where it was never set).
        /// </summary>
        public double ColumnWidth
        {
            get => Worksheet.ColumnWidths.TryGetValue(Column, out var width) ? width : 8.43;
            set
            {
                for (int c = 0; c < _columns; c++)
                {
                    Worksheet.ColumnWidths[Column + c] = value;
                }
            }
        }

        /// <summary>
        /// Each column of the range as wide as the longest text of its cells on the sheet.
        /// </summary>
        public void AutoFit()
        {
            for (int c = 0; c < _columns; c++)
            {
                var texts = Worksheet.Cells_.Where(k => k.Key.Column == Column + c).Select(k => Convert.ToString(k.Value.Value ?? k.Value.Formula) ?? string.Empty);
                Worksheet.ColumnWidths[Column + c] = Math.Max(8.43, texts.DefaultIfEmpty(string.Empty).Max(t => t.Length) + 1);
            }
        }

        public string FormulaLocal => Convert.ToString(Formula);

        public Font Font => new Font(this);

        private object Same(Func<Cell, object> read)
        {
            var values = this.Cast<Range>().Select(cell => read(Worksheet.CellAt(cell.Row, cell.Column, false))).Distinct().Take(2).ToList();
            return values.Count == 1 ? values[0] : null;
        }

        public object HorizontalAlignment
        {
            get => Same(cell => cell?.HorizontalAlignment);
            set
            {
                foreach (Range cell in this)
                {
                    Worksheet.CellAt(cell.Row, cell.Column, true).HorizontalAlignment = value;
                }
            }
        }

        public object VerticalAlignment
        {
            get => Same(cell => cell?.VerticalAlignment);
            set
            {
                foreach (Range cell in this)
                {
                    Worksheet.CellAt(cell.Row, cell.Column, true).VerticalAlignment = value;
                }
            }
        }

        /// <summary>
        /// Number formats, bold and alignment back to their defaults; values, formulas and comments stay.
        /// </summary>
        public void ClearFormats()
        {
            foreach (Range cell in this)
            {
                var target = Worksheet.CellAt(cell.Row, cell.Column, false);
                if (target != null)
                {
                    target.NumberFormat = "General";
                    target.Bold = false;
                    target.HorizontalAlignment = target.VerticalAlignment = null;
                }
            }
        }

        /// <summary>
        /// Whether the cells hold formulas: true or false, or null where they differ.
        /// </summary>
        public bool? HasFormula => (bool?)Same(cell => cell?.Formula != null);

        /// <summary>
        /// The workbook's name that refers to this range; setting it defines the name.
        /// </summary>
        public object Name
        {
            get => Worksheet.Parent.Names.Cast<Name>().FirstOrDefault(n => n.RefersTo == $"={Worksheet.Name}!{GetAddress(true, true, false)}");
            set => Worksheet.Parent.Names.Add(value, this);
        }

        /// <summary>
        /// The whole columns of the range.
        /// </summary>
        public Range EntireColumn => new Range(Worksheet, 1, Column, 1048576, _columns);

        /// <summary>
        /// Copies the cells (values, formulas and formats) to a range (from its first cell) or to the same cells of another
        /// sheet; with no destination, to the host's clipboard for PasteSpecial.
        /// </summary>
        public void Copy(object Destination = null)
        {
            if (Destination == null || Destination == Type.Missing)
            {
                Application.CutCopyRange = this;
                return;
            }

            var target = Destination as Range ?? new Range((Worksheet)Destination, Row, Column, 1, 1);
            CopyTo(target, true);
        }

        /// <summary>
        /// Pastes the clipboard's cells here: all of them, or their values alone (formulas are not calculated, so a formula's
        /// value is what the cell holds).
        /// </summary>
        public void PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll, XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone, object SkipBlanks = null, object Transpose = null)
        {
            Application.CutCopyRange?.CopyTo(this, Paste != XlPasteType.xlPasteValues);
        }

        private void CopyTo(Range target, bool all)
        {
            var copies = new List<(int Row, int Column, Cell Cell)>();
            foreach (Range cell in this)
            {
                copies.Add((target.Row + cell.Row - Row, target.Column + cell.Column - Column, Worksheet.CellAt(cell.Row, cell.Column, false)));
            }

            foreach (var (row, column, source) in copies)
            {
                var cell = target.Worksheet.CellAt(row, column, true);
                cell.Value = source?.Value;
                if (all)
                {
                    cell.Formula = source?.Formula;
                    cell.NumberFormat = source?.NumberFormat ?? "General";
                    cell.Bold = source?.Bold ?? false;
                    cell.HorizontalAlignment = source?.HorizontalAlignment;
                    cell.VerticalAlignment = source?.VerticalAlignment;
                }
                else
                {
                    cell.Formula = null;
                }
            }
        }

        /// <summary>
        /// Deletes the cells: those below move up (xlShiftUp) or those to the right move left (xlShiftToLeft).
        /// </summary>
        public void Delete(object Shift = null)
        {
            bool up = !(Shift is XlDeleteShiftDirection direction) || direction == XlDeleteShiftDirection.xlShiftUp;
            Clear();
            var moved = Worksheet.Cells_.Where(k => up
                    ? k.Key.Row >= Row + _rows && k.Key.Column >= Column && k.Key.Column < Column + _columns
                    : k.Key.Column >= Column + _columns && k.Key.Row >= Row && k.Key.Row < Row + _rows)
                .ToList();
            foreach (var pair in moved)
            {
                Worksheet.Cells_.Remove(pair.Key);
            }

            foreach (var pair in moved)
            {
                Worksheet.Cells_[up ? (pair.Key.Row - _rows, pair.Key.Column) : (pair.Key.Row, pair.Key.Column - _columns)] = pair.Value;
            }
        }

        /// <summary>
        /// Inserts empty cells in the range's place: those there and below move down (xlShiftDown) or those there and to
        /// the right move right (xlShiftToRight).
        /// </summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            bool down = !(Shift is XlInsertShiftDirection direction) || direction == XlInsertShiftDirection.xlShiftDown;
            var moved = Worksheet.Cells_.Where(k => down
                    ? k.Key.Row >= Row && k.Key.Column >= Column && k.Key.Column < Column + _columns
                    : k.Key.Column >= Column && k.Key.Row >= Row && k.Key.Row < Row + _rows)
                .ToList();
            foreach (var pair in moved)
            {
                Worksheet.Cells_.Remove(pair.Key);
            }

            foreach (var pair in moved)
            {
                Worksheet.Cells_[down ? (pair.Key.Row + _rows, pair.Key.Column) : (pair.Key.Row, pair.Key.Column + _columns)] = pair.Value;
            }

            return true;
        }

        private List<Range> _areas;

        /// <summary>
        /// The blocks of cells the range is made of: itself, or each cell that SpecialCells found.
        /// </summary>
        public IEnumerable Areas => _areas ?? new List<Range> { this };

        /// <summary>
        /// The cells of the range that hold constants (of the kinds Value names: 1 numbers, 2 text, 4 logical values) or
        /// formulas; no cell carries data validation here. As the host does, it throws when no cell is found.
        /// </summary>
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            int kinds = Value == null || Value == System.Type.Missing ? 23 : Convert.ToInt32(Value);
            bool Kind(object value) => value is string ? (kinds & 2) != 0 : value is bool ? (kinds & 4) != 0 : (kinds & 1) != 0;
            var found = Worksheet.Cells_
                .Where(k => k.Key.Row >= Row && k.Key.Row < Row + _rows && k.Key.Column >= Column && k.Key.Column < Column + _columns)
                .Where(k => Type == XlCellType.xlCellTypeFormulas ? k.Value.Formula != null
                    : Type == XlCellType.xlCellTypeConstants && k.Value.Formula == null && k.Value.Value != null && Kind(k.Value.Value))
                .OrderBy(k => k.Key.Row).ThenBy(k => k.Key.Column)
                .Select(k => new Range(Worksheet, k.Key.Row, k.Key.Column, 1, 1))
                .ToList();
            if (found.Count == 0)
            {
                throw new System.Runtime.InteropServices.COMException("No cells were found.", -2146827284);
            }

            return new Range(Worksheet, found[0].Row, found[0].Column, 1, 1) { _areas = found };
        }
        /// <summary>
        /// The cell at the end of the region in a direction, as Ctrl+arrow goes: End[XlDirection.xlDown].
        /// </summary>
        public RangeEnd End => new RangeEnd(this);

        /// <summary>
        /// Selects the range on its sheet, which becomes the active one: the application's selection, its first cell the
        /// active cell.
        /// </summary>
        public void Select()
        {
            Worksheet.Activate();
            Application.Selection = this;
            Application.ActiveCell = new Range(Worksheet, Row, Column, 1, 1);
        }

        internal static Range OfAreas(List<Range> areas) => new Range(areas[0].Worksheet, areas[0].Row, areas[0].Column, 1, 1) { _areas = areas };

        /// <summary>
        /// The cells whose formulas refer to these cells; the stand-in calculates no formula, so it finds none and reports
        /// that as Excel does.
        /// </summary>
        public Range DirectDependents => throw new System.Runtime.InteropServices.COMException("No cells were found.");

        /// <summary>
        /// The array formula that holds this cell; the stand-in holds no array formulas, so the cell is in none.
        /// </summary>
        public Range CurrentArray => throw new System.Runtime.InteropServices.COMException("The cell is not part of an array formula.");

        public Validation Validation => new Validation();

        public FormatConditions FormatConditions => new FormatConditions();

        /// <summary>
        /// The error checks of the cell; the stand-in marks none of them.
        /// </summary>
        public Errors Errors => new Errors();
    }

    /// <summary>
    /// Rows or Columns of a range: their count, and each of them as a range.
    /// </summary>
    public struct Counted : IEnumerable
    {
        private readonly Func<int, Range> _item;

        internal Counted(int count, Func<int, Range> item = null)
        {
            Count = count;
            _item = item;
        }

        public int Count { get; }

        public IEnumerator GetEnumerator()
        {
            var item = _item;
            return (item == null ? Enumerable.Empty<Range>() : Enumerable.Range(0, Count).Select(item)).GetEnumerator();
        }
    }

    public struct RangeAddress
    {
        private readonly Range _range;

        internal RangeAddress(Range range)
        {
            _range = range;
        }

        public string this[object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null]
            => _range.GetAddress(!(RowAbsolute is bool row) || row, !(ColumnAbsolute is bool column) || column, External is bool external && external);

        public static implicit operator string(RangeAddress address) => address[null];

        public override string ToString() => this[null];
    }

    public struct RangeShift
    {
        private readonly Range _range;
        private readonly bool _resize;

        internal RangeShift(Range range, bool resize)
        {
            _range = range;
            _resize = resize;
        }

        public Range this[object First = null, object Second = null] => _range.Shift(First, Second, _resize);
    }

    /// <summary>
    /// The defined names of a workbook.
    /// </summary>
    public class Names : IEnumerable
    {
        private readonly List<Name> _names = new List<Name>();

        internal Names(Workbook workbook)
        {
            Parent = workbook;
        }

        public Workbook Parent { get; }

        public int Count => _names.Count;

        /// <summary>
        /// A name that refers to a range, given as a Range or as "=Sheet!$A$1:$B$2"; a name that is there already is
        /// pointed at it.
        /// </summary>
        public Name Add(object Name, object RefersTo, object Visible = null, object MacroType = null, object ShortcutKey = null, object Category = null,
            object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            _names.RemoveAll(n => n.Name == (string)Name);
            Name name = new DefinedName(this, (string)Name, RefersTo as Range ?? Resolve((string)RefersTo));
            _names.Add(name);
            return name;
        }

        /// <summary>
        /// The name with that text or position; as in the host, a name that is not there is a COM error.
        /// </summary>
        public Name Item(object Index) => (Index is string text ? _names.FirstOrDefault(n => n.Name == text) : _names.ElementAtOrDefault(Convert.ToInt32(Index) - 1))
            ?? throw new System.Runtime.InteropServices.COMException("The name '" + Index + "' is not defined.");

        public IEnumerator GetEnumerator() => _names.ToList().GetEnumerator();

        internal void Remove(Name name) => _names.Remove(name);

        internal Range Resolve(string refersTo)
        {
            var text = refersTo.TrimStart('=');
            var bang = text.LastIndexOf('!');
            var sheet = (Worksheet)Parent.Worksheets[text.Substring(0, bang).Trim('\'')];
            return Range.Parse(sheet, text.Substring(bang + 1));
        }
    }

    /// <summary>
    /// A defined name (an interface, as a member may not bear its class's name).
    /// </summary>
    public interface Name
    {
        string Name { get; set; }

        Range RefersToRange { get; }

        /// <summary>
        /// The reference as "=Sheet!$A$1"; set to a Range or such a text to point the name elsewhere.
        /// </summary>
        dynamic RefersTo { get; set; }

        string RefersToLocal { get; }

        string RefersToR1C1Local { get; }

        /// <summary>
        /// The name's comment, as the Name Manager shows it.
        /// </summary>
        string Comment { get; set; }

        void Delete();
    }

    internal class DefinedName : Name
    {
        private readonly Names _names;

        internal DefinedName(Names names, string name, Range refersToRange)
        {
            _names = names;
            Name = name;
            RefersToRange = refersToRange;
        }

        public string Name { get; set; }

        public Range RefersToRange { get; private set; }

        public dynamic RefersTo
        {
            get => $"={RefersToRange.Worksheet.Name}!{RefersToRange.GetAddress(true, true, false)}";
            set => RefersToRange = value as Range ?? _names.Resolve((string)value);
        }

        public string RefersToLocal => RefersTo;

        public string Comment { get; set; } = string.Empty;

        public string RefersToR1C1Local => $"={RefersToRange.Worksheet.Name}!R{RefersToRange.Row}C{RefersToRange.Column}";

        public void Delete() => _names.Remove(this);
    }

    /// <summary>
    /// The tables of a sheet.
    /// </summary>
    public class ListObjects : IEnumerable
    {
        private readonly List<ListObject> _tables = new List<ListObject>();

        internal ListObjects(Worksheet worksheet)
        {
            Parent = worksheet;
        }

        public Worksheet Parent { get; }

        public int Count => _tables.Count;

        public ListObject this[object index] => index is string name ? _tables.First(t => t.Name == name) : _tables[Convert.ToInt32(index) - 1];

        public ListObject Add(object SourceType = null, object Source = null, object LinkSource = null, object XlListObjectHasHeaders = null, object Destination = null)
        {
            var table = new ListObject(Parent, "Table" + (_tables.Count + 1), (Range)Source);
            _tables.Add(table);
            return table;
        }

        public IEnumerator GetEnumerator() => _tables.GetEnumerator();
        internal void Remove(ListObject table) => _tables.Remove(table);
    }

    public class ListObject
    {
        internal ListObject(Worksheet worksheet, string name, Range range)
        {
            Parent = worksheet;
            Name = name;
            Range = range;
        }

        public Worksheet Parent { get; }

        public string Name { get; set; }

        public Range Range { get; }
        /// <summary>
        /// Turns the table back into plain cells: the cells keep their values, the sheet no longer holds the table.
        /// </summary>
        public void Unlist() => Parent.ListObjects.Remove(this);


        /// <summary>
        /// The cells below the header row.
        /// </summary>
        public Range DataBodyRange => Range.Rows.Count > 1 ? new Range(Range.Worksheet, Range.Row + 1, Range.Column, Range.Rows.Count - 1, Range.Columns.Count) : null;

        /// <summary>
        /// The table's columns, named by their header cells.
        /// </summary>
        public IEnumerable ListColumns => Enumerable.Range(0, Range.Columns.Count)
            .Select(i => new ListColumn(Convert.ToString(new Range(Range.Worksheet, Range.Row, Range.Column + i, 1, 1).Value2),
                                        new Range(Range.Worksheet, Range.Row, Range.Column + i, Range.Rows.Count, 1))).ToList();

        /// <summary>
        /// The stand-in filters no table, so its filter shows all rows.
        /// </summary>
        public AutoFilter AutoFilter => null;
    }

    /// <summary>
    /// A column of a table: its header's name and its cells.
    /// </summary>
    public class ListColumn
    {
        internal ListColumn(string name, Range range)
        {
            Name = name;
            Range = range;
        }

        public string Name { get; set; }

        public Range Range { get; }


        public Range DataBodyRange => Range.Rows.Count > 1 ? new Range(Range.Worksheet, Range.Row + 1, Range.Column, Range.Rows.Count - 1, 1) : null;

        /// <summary>
        /// The stand-in's tables keep no data format for their columns.
        /// </summary>
        public ListDataFormat ListDataFormat { get; } = new ListDataFormat();
    }

    /// <summary>
    /// A pivot table of a sheet; the stand-in host makes none, so the add-in finds none.
    /// </summary>
    public class PivotTable
    {

        public string Name { get; set; }

        public object SourceData { get; set; }

        public DateTime RefreshDate { get; private set; }

        public bool RefreshTable()
        {
            RefreshDate = DateTime.Now;
            return true;
        }

        public IEnumerable PivotFields(object Index = null) => new List<PivotField>();
    }

    /// <summary>
    /// An add-in known to the host: an XLAM file, installed or not.
    /// </summary>
    public class AddIn
    {
        internal AddIn(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public string Name => System.IO.Path.GetFileName(FullName);

        public string Title => System.IO.Path.GetFileNameWithoutExtension(FullName);

        public string CLSID => null;

        /// <summary>
        /// The file's author and subject (its document properties); the stand-in reads no file, so they are empty.
        /// </summary>
        public string Author => string.Empty;

        public string Subject => string.Empty;

        /// <summary>
        /// Installing opens it; the stand-in opens no file and runs no VBA, so it holds the flag only.
        /// </summary>
        public bool Installed { get; set; }

        public bool IsOpen => Installed;
    }

    public class AddIns : IEnumerable
    {
        private readonly List<AddIn> _addIns = new List<AddIn>();

        public int Count => _addIns.Count;

        public AddIn Item(object Index) => Index is string name
            ? _addIns.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(a.Title, name, StringComparison.OrdinalIgnoreCase))
              ?? throw new System.Runtime.InteropServices.COMException("The add-in '" + name + "' is not known.")
            : _addIns[Convert.ToInt32(Index) - 1];

        /// <summary>
        /// Adds the add-in of a file that exists (not installed yet), or gives the one known already.
        /// </summary>
        public AddIn Add(string Filename, object CopyFile = null)
        {
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.Runtime.InteropServices.COMException("Add method of AddIns class failed: '" + Filename + "' could not be found.");
            }

            var addIn = _addIns.FirstOrDefault(a => string.Equals(a.FullName, Filename, StringComparison.OrdinalIgnoreCase));
            if (addIn == null)
            {
                addIn = new AddIn(Filename);
                _addIns.Add(addIn);
            }

            return addIn;
        }

        public IEnumerator GetEnumerator() => _addIns.GetEnumerator();
    }

    public class AutoCorrect
    {
        public bool AutoFillFormulasInLists { get; set; } = true;
    }

    public interface AutoFilter
    {
        void ShowAllData();
    }

    /// <summary>
    /// The host's built-in dialogs; the stand-in shows none, so each is as if the user cancelled it.
    /// </summary>
    public class Dialogs
    {
        public Dialog this[XlBuiltInDialog Index] => new Dialog();
    }

    public class Dialog
    {
        public bool Show(params object[] Args) => false;
    }

    public enum XlBuiltInDialog
    {
        xlDialogSaveAs = 5,
        xlDialogFunctionWizard = 450
    }

    public enum XlCreator
    {
        xlCreatorCode = 1480803660
    }

    public enum XlCalculation
    {
        xlCalculationAutomatic = -4105,
        xlCalculationManual = -4135,
        xlCalculationSemiautomatic = 2
    }

    public enum XlApplicationInternational
    {
        xlDecimalSeparator = 3,
        xlListSeparator = 5
    }

    /// <summary>
    /// The host's regional settings, which are the current culture's.
    /// </summary>
    public class International
    {
        public dynamic this[XlApplicationInternational Index] => Index == XlApplicationInternational.xlListSeparator
            ? System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator
            : System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
    }

    /// <summary>
    /// The workbook's cell styles; the stand-in keeps none, so merging another workbook's adds nothing.
    /// </summary>
    public class Styles
    {
        public object Merge(object Workbook) => null;
    }

    public class Validation
    {
        public void Delete()
        {
        }
    }

    public class FormatConditions
    {
        public void Delete()
        {
        }
    }

    public class Errors
    {
        public Error this[object Index] => new Error();
    }

    public class Error
    {
        public bool Ignore { get; set; }
    }

    public enum XlErrorChecks
    {
        xlInconsistentFormula = 4
    }

    /// <summary>
    /// The data format of a table's column: the stand-in keeps none, so no decimals, default or type.
    /// </summary>
    public class ListDataFormat
    {
        public int DecimalPlaces => 0;

        public object DefaultValue => null;

        public XlListDataType Type => XlListDataType.xlListDataTypeNone;
    }

    public enum XlListDataType
    {
        xlListDataTypeNone = 0,
        xlListDataTypeText = 1,
        xlListDataTypeMultiLineText = 2,
        xlListDataTypeNumber = 3,
        xlListDataTypeCurrency = 4,
        xlListDataTypeDateTime = 5,
        xlListDataTypeChoice = 6,
        xlListDataTypeChoiceMulti = 7,
        xlListDataTypeListLookup = 8,
        xlListDataTypeCheckbox = 9,
        xlListDataTypeHyperLink = 10,
        xlListDataTypeCounter = 11,
        xlListDataTypeMultiLineRichText = 12
    }

    public class Shape
    {
        public string Name { get; set; }

        /// <summary>
        /// A sheet of the stand-in holds no shapes, so there is none to delete.
        /// </summary>
        public void Delete()
        {
        }
    }

    public class PivotField
    {
        public XlPivotFieldOrientation Orientation { get; set; }
    }

    public enum XlPivotFieldOrientation
    {
        xlHidden = 0,
        xlRowField = 1,
        xlColumnField = 2,
        xlPageField = 3,
        xlDataField = 4
    }

    public enum XlPivotTableSourceType
    {
        xlDatabase = 1
    }

    /// <summary>
    /// A pivot table's cache; the stand-in makes the table without calculating it.
    /// </summary>
    public class PivotCache
    {
        internal object SourceData;

        public PivotTable CreatePivotTable(object TableDestination, object TableName = null, object ReadData = null, object DefaultVersion = null)
            => new PivotTable { Name = Convert.ToString(TableName), SourceData = SourceData };
    }

    public class PivotCaches
    {
        public PivotCache Add(XlPivotTableSourceType SourceType, object SourceData = null, object Version = null) => new PivotCache { SourceData = SourceData };
    }

    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);

    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);

    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);

    public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);

    public delegate void AppEvents_SheetActivateEventHandler(object Sh);

    public delegate void AppEvents_SheetChangeEventHandler(object Sh, Range Target);

    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);

    public delegate void AppEvents_SheetBeforeDoubleClickEventHandler(object Sh, Range Target, ref bool Cancel);

    /// <summary>
    /// A window of the host on a workbook; the add-in only receives it in events.
    /// </summary>
    public class Window
    {
    }

    /// <summary>
    /// A window of the host showing a workbook in protected view; the add-in only receives it in events.
    /// </summary>
    public class ProtectedViewWindow
    {
        public bool Visible { get; set; }
    }

    /// <summary>
    /// The host's windows in protected view: the stand-in shows none.
    /// </summary>
    public class ProtectedViewWindows
    {
        public int Count => 0;
    }

    /// <summary>
    /// A chart placed on a worksheet; the add-in only tells it apart from sheets.
    /// </summary>
    public class ChartObject
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// An Excel 5 dialog sheet; the add-in only tells it apart from worksheets.
    /// </summary>
    public class DialogSheet
    {
        public string Name { get; set; }

        public int Index { get; set; }
    }

    /// <summary>
    /// A chart sheet; the add-in only receives it in events.
    /// </summary>
    public class Chart
    {

        public string Name { get; set; }

        public int Index { get; set; }
    }

    public enum XlFileFormat
    {
        xlExcel12 = 50,
        xlOpenXMLWorkbook = 51,
        xlOpenXMLWorkbookMacroEnabled = 52,
    }

    public enum XlDeleteShiftDirection
    {
        xlShiftToLeft = -4159,
        xlShiftUp = -4162,
    }

    public enum XlInsertShiftDirection
    {
        xlShiftDown = -4121,
        xlShiftToRight = -4161,
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152,
    }

    public enum XlSheetVisibility
    {
        xlSheetVisible = -1,
        xlSheetHidden = 0,
        xlSheetVeryHidden = 2,
    }

    /// <summary>
    /// The comment (note) of a cell.
    /// </summary>
    public class Comment
    {
        private string _text;

        internal Comment(Range parent, string text)
        {
            Parent = parent;
            _text = text;
        }

        public Range Parent { get; }

        /// <summary>
        /// The comment's text; with Text given, it replaces the text from Start on (or is inserted there when Overwrite is false).
        /// </summary>
        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            if (Text is string text)
            {
                int start = Start == null || Start == Type.Missing ? 0 : Math.Min(Convert.ToInt32(Start) - 1, _text.Length);
                _text = Overwrite is bool overwrite && !overwrite ? _text.Insert(start, text) : _text.Substring(0, start) + text;
            }

            return _text;
        }

        public void Delete() => Parent.Worksheet.CellAt(Parent.Row, Parent.Column, false).Comment = null;
    }

    /// <summary>
    /// The font of a range: whether it is bold.
    /// </summary>
    public class Font
    {
        private readonly Range _range;

        internal Font(Range range)
        {
            _range = range;
        }

        public object Bold
        {
            get => _range.Worksheet.CellAt(_range.Row, _range.Column, false)?.Bold ?? false;
            set
            {
                foreach (Range cell in _range)
                {
                    _range.Worksheet.CellAt(cell.Row, cell.Column, true).Bold = Convert.ToBoolean(value);
                }
            }
        }
    }

    /// <summary>
    /// A sheet's tab: its colour.
    /// </summary>
    public class Tab
    {
        public object Color { get; set; }
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3,
    }

    public enum XlPasteType
    {
        xlPasteAll = -4104,
        xlPasteValues = -4163,
    }

    public enum XlPasteSpecialOperation
    {
        xlPasteSpecialOperationNone = -4142,
    }

    public enum XlVAlign
    {
        xlVAlignBottom = -4107,
        xlVAlignCenter = -4108,
        xlVAlignTop = -4160,
    }

    public enum XlSheetType
    {
        xlWorksheet = -4167,
    }

    public enum XlCellType
    {
        xlCellTypeConstants = 2,
        xlCellTypeFormulas = -4123,
        xlCellTypeAllValidation = -4174,
    }

    public enum XlSpecialCellsValue
    {
        xlNumbers = 1,
        xlTextValues = 2,
        xlLogical = 4,
        xlErrors = 16,
    }

    public class Protection
    {
        public bool AllowFormattingCells { get; internal set; }
        public bool AllowFormattingColumns { get; internal set; }
        public bool AllowFormattingRows { get; internal set; }
        public bool AllowInsertingColumns { get; internal set; }
        public bool AllowInsertingRows { get; internal set; }
        public bool AllowInsertingHyperlinks { get; internal set; }
        public bool AllowDeletingColumns { get; internal set; }
        public bool AllowDeletingRows { get; internal set; }
        public bool AllowSorting { get; internal set; }
        public bool AllowFiltering { get; internal set; }
        public bool AllowUsingPivotTables { get; internal set; }
    }

    public enum XlLink
    {
        xlExcelLinks = 1,
        xlOLELinks = 2,
        xlPublishers = 5,
        xlSubscribers = 6,
    }

    public enum XlLinkType
    {
        xlLinkTypeExcelLinks = 1,
        xlLinkTypeOLELinks = 2,
    }

    public enum XlDirection
    {
        xlDown = -4121,
        xlToLeft = -4159,
        xlToRight = -4161,
        xlUp = -4162,
    }

    /// <summary>
    /// Range.End: from a cell, the last filled cell before an empty one in a direction or, from the edge of a region, the
    /// next filled cell (the sheet's edge when there is none).
    /// </summary>
    public class RangeEnd
    {
        private readonly Range _range;

        internal RangeEnd(Range range)
        {
            _range = range;
        }

        public Range this[XlDirection Direction]
        {
            get
            {
                int rowStep = Direction == XlDirection.xlDown ? 1 : Direction == XlDirection.xlUp ? -1 : 0;
                int columnStep = Direction == XlDirection.xlToRight ? 1 : Direction == XlDirection.xlToLeft ? -1 : 0;
                int row = _range.Row, column = _range.Column;
                bool Filled(int r, int c) => _range.Worksheet.CellAt(r, c, false) is Cell cell && (cell.Value != null || cell.Formula != null);
                bool Inside(int r, int c) => r >= 1 && r <= 1048576 && c >= 1 && c <= 16384;
                bool inRegion = Filled(row, column) && Inside(row + rowStep, column + columnStep) && Filled(row + rowStep, column + columnStep);
                while (Inside(row + rowStep, column + columnStep) && Filled(row + rowStep, column + columnStep) == inRegion)
                {
                    row += rowStep;
                    column += columnStep;
                }

                if (!inRegion && Inside(row + rowStep, column + columnStep))
                {
                    row += rowStep;
                    column += columnStep;
                }

                return new Range(_range.Worksheet, row, column, 1, 1);
            }
        }
    }

    public enum XlCalculationState
    {
        xlDone = 0,
        xlCalculating = 1,
        xlPending = 2,
    }
}

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// The smart tags of an Excel add-in; the stand-in host recognizes none.
    /// </summary>
    public class SmartTagCollection : IDisposable
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    /// <summary>
    /// What Excel hands the add-in to create its ribbons, task panes and smart tags with.
    /// </summary>
    public class ApplicationFactory : Microsoft.Office.Tools.Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent)
            => new CustomTaskPaneCollection();

        public SmartTagCollection CreateSmartTagCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent)
            => new SmartTagCollection();
    }

    /// <summary>
    /// The part of Excel that loads an add-in (Excel itself can't be had here): with its Application (a workbook held in
    /// memory) it creates the add-in's start class with its factory and a service provider that serves the Application,
    /// starts it, takes its ribbons and loads them, as Excel does; Close stops the add-in as Excel does when it closes.
    /// </summary>
    public sealed class ExcelAddInHost : IServiceProvider
    {
        public Microsoft.Office.Interop.Excel.Application Application { get; } = new Microsoft.Office.Interop.Excel.Application();

        public ApplicationFactory Factory { get; } = new ApplicationFactory();

        public AddInBase AddIn { get; private set; }

        public Microsoft.Office.Tools.Ribbon.IRibbonExtension[] Ribbons { get; private set; } = new Microsoft.Office.Tools.Ribbon.IRibbonExtension[0];

        public object GetService(Type serviceType) => serviceType == typeof(Microsoft.Office.Interop.Excel.Application) ? Application : null;

        /// <summary>
        /// Creates the add-in of the type given (its constructor takes the factory and the service provider), starts it,
        /// and loads its ribbons. An add-in that fails to load is reported with its own error, as Excel reports it and goes
        /// on without it.
        /// </summary>
        public void Load(Type addInType)
        {
            try
            {
                AddIn = (AddInBase)Activator.CreateInstance(addInType, Factory, this);
                AddIn.Start();
                Ribbons = (Microsoft.Office.Tools.Ribbon.IRibbonExtension[])typeof(AddInBase)
                    .GetMethod("CreateRibbonObjects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(AddIn, null);
            }
            catch (Exception e)
            {
                while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }

                throw new InvalidOperationException("The add-in '" + addInType.FullName + "' could not be loaded: " + e.GetType().Name + ": " + e.Message, e);
            }

            foreach (Microsoft.Office.Tools.Ribbon.RibbonBase ribbon in Ribbons.OfType<Microsoft.Office.Tools.Ribbon.RibbonBase>())
            {
                ribbon.OnLoad();
            }
        }

        /// <summary>
        /// Stops the add-in, when one was loaded.
        /// </summary>
        public void Close()
        {
            AddIn?.Stop();
        }
    }
}

namespace Microsoft.Vbe.Interop
{
    /// <summary>
    /// A workbook's VBA project: the references to libraries that it holds.
    /// </summary>
    public class VBProject
    {
        public References References { get; } = new References();
    }

    public class References : System.Collections.Generic.List<string>
    {
        public void AddFromFile(string FileName) => Add(FileName);
    }
}

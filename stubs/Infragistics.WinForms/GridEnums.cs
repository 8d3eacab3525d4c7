// Stand-in for the Infragistics UltraWinGrid enums, event arguments and delegates (not served by any registry): those
// that 062 and 063 name, written from their callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew { Default, No, Yes, TabRepeat, FixedAddRowOnTop, FixedAddRowOnBottom, TemplateOnBottom, TemplateOnTop, TemplateOnTopWithTabRepeat, TemplateOnTopNewButton }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText, EnterEditModeIfAllowed }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum ViewStyle { Default, SingleBand, MultiBand }
    public enum ViewStyleBand { Default, Vertical, Horizontal, OutlookGroupBy }
    public enum AllowRowSummaries { Default, False, True, SingleSummary, BasedOnDataType, Numeric }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
    [Flags]
    public enum AllowMultiCellOperation { Default = 0, None = 1, Copy = 2, CopyWithHeaders = 4, Cut = 8, Delete = 16, Paste = 32, Undo = 64, Redo = 128, Fill = 256, SetCellValue = 512, RemoveRows = 1024, All = 2047 }
    public enum AllowColSizing { Default, None, Free, Synchronized }
    public enum RowSelectorHeaderStyle { Default, None, ExtendFirstColumn, SeparateElement, ColumnChooserButton }
    public enum ScrollStyle { Default, Deferred, Immediate }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum Nullable { Automatic, Null, EmptyString, Nothing, Disallow }
    public enum SortIndicator { Default, None, Ascending, Descending, Disabled }
    public enum TipStyle { Default, Show, Hide, ShowAlways }
    public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }
    public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand, AllRows, AllNodes }
    public enum ColumnStyle
    {
        Default, Edit, EditButton, CheckBox, TriStateCheckBox, DropDown, DropDownList, DropDownValidate, Button, DropDownCalendar,
        Date, DateTime, DateWithDropDownCalendar, Time, Double, Integer, WebButton, WebCheckBox
    }
    public enum UltraGridAction
    {
        AddNewRow, CancelRowEditMode, CommitRow, Copy, CopyWithHeaders, DeleteRows, EndEditMode, EnterEditMode, EnterEditModeWithText,
        ExitEditMode, FirstRowInGrid, LastRowInGrid, NextRowByBand, PrevRowByBand, NextRowInGridByPage, ToggleCellSel, ToggleRowGroupByBox, Undo
    }
    public enum FileLimitBehaviour { ThrowException, TruncateData }
    public enum DefaultableInteger { Default }
    public enum SpecialRowSeparator { None = 0, FilterRow = 1, TemplateAddRow = 2, FixedRows = 4, SummaryRow = 8, All = 15 }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
        public UltraGridRow Row { get; }
        public bool ReInitialize { get; }
    }

    public class InitializeTemplateAddRowEventArgs : EventArgs
    {
        public InitializeTemplateAddRowEventArgs(UltraGridRow row) { TemplateAddRow = row; }
        public UltraGridRow TemplateAddRow { get; }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
        public bool Cancel { get; set; }
    }

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public enum AfterSelectChangeType { Rows, Cells, Columns }

    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        public Type Type { get; }
    }

    public class BeforeSortChangeEventArgs : CancelEventArgs
    {
        public BeforeSortChangeEventArgs(UltraGridBand band, SortedColumnsCollection sortedColumns) { Band = band; SortedColumns = sortedColumns; }
        public UltraGridBand Band { get; }
        public SortedColumnsCollection SortedColumns { get; }
    }

    public class BandEventArgs : EventArgs
    {
        public BandEventArgs(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }
    }

    public class BeforeRowFilterDropDownEventArgs : EventArgs
    {
        public BeforeRowFilterDropDownEventArgs(UltraGridColumn column, ValueList valueList) { Column = column; ValueList = valueList; }
        public UltraGridColumn Column { get; }
        public ValueList ValueList { get; }
        public bool Handled { get; set; }
        public bool Cancel { get; set; }
    }

    public class BeforeRowFilterChangedEventArgs : CancelEventArgs
    {
        public BeforeRowFilterChangedEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
    }

    public class BeforeCustomRowFilterDialogEventArgs : CancelEventArgs
    {
        public BeforeCustomRowFilterDialogEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
        public Form CustomRowFiltersDialog { get; } = new Form();
    }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class CancelableRowEventArgs : CancelEventArgs
    {
        public CancelableRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg) { Rows = rows; DisplayPromptMsg = displayPromptMsg; }
        public UltraGridRow[] Rows { get; }
        public bool DisplayPromptMsg { get; set; }
    }

    public class ErrorEventArgs : CancelEventArgs
    {
        public ErrorEventArgs(string errorText, Exception exception) { ErrorText = errorText; Exception = exception; }
        public string ErrorText { get; set; }
        public Exception Exception { get; }
    }

    public class AfterUltraGridPerformActionEventArgs : EventArgs
    {
        public AfterUltraGridPerformActionEventArgs(UltraGridAction action) { UltraGridAction = action; }
        public UltraGridAction UltraGridAction { get; }
    }

    public class InitializeColumnEventArgs : EventArgs
    {
        public InitializeColumnEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
        public string ExcelFormatStr { get; set; }
        public string FrameworkFormatStr { get; set; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void InitializeTemplateAddRowEventHandler(object sender, InitializeTemplateAddRowEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void BeforeSortChangeEventHandler(object sender, BeforeSortChangeEventArgs e);
    public delegate void BandEventHandler(object sender, BandEventArgs e);
    public delegate void BeforeRowFilterDropDownEventHandler(object sender, BeforeRowFilterDropDownEventArgs e);
    public delegate void BeforeRowFilterChangedEventHandler(object sender, BeforeRowFilterChangedEventArgs e);
    public delegate void BeforeCustomRowFilterDialogEventHandler(object sender, BeforeCustomRowFilterDialogEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
    public delegate void CancelableRowEventHandler(object sender, CancelableRowEventArgs e);
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
    public delegate void AfterUltraGridPerformActionEventHandler(object sender, AfterUltraGridPerformActionEventArgs e);
    public delegate void InitializeColumnEventHandler(object sender, InitializeColumnEventArgs e);

    /// <summary>Gives the value that a row is grouped by, and tells whether a row belongs to a group.</summary>
    public interface IGroupByEvaluator
    {
        object GetGroupByValue(UltraGridGroupByRow groupbyRow, UltraGridRow row);
        bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row);
    }

    public enum RowSelectorNumberStyle { None, RowIndex, ListIndex, VisibleIndex }
}

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control;

/// <summary>
/// The blocks and cells around the cell whose column expressions are replaced, as the replacement of column expressions
/// (ColumnExpressionReplacer) asks for them: the block, row, column and sheet where the expression stands, the edges of a
/// block along the turning method, the column of a field, the sheets, and the Excel range of points on a sheet; with the
/// mode of the replacement and the parameters that an SQL replacement adds to. CompositionWorkSheetBlockRange is the one
/// over the workbook's model.
/// </summary>
internal interface IWorkSheetBlockRange
{
    ColumnExpressionMode ColumnExpressionMode { get; }

    ParameterList Parameters { get; }

    /// <summary>
    /// The row of the cell whose expression is replaced.
    /// </summary>
    long FirstColumn { get; }

    /// <summary>
    /// The column of the cell whose expression is replaced.
    /// </summary>
    long LastPage { get; }

    /// <summary>
    /// The sheet of the cell whose expression is replaced.
    /// </summary>
    long LastColumn { get; }

    /// <summary>
    /// The block of the cell whose expression is replaced.
    /// </summary>
    iea_blocks_v RootDataBlock { get; }

    long MinimumLogicalWorksheetNumber { get; }

    long MaximumLogicalWorksheetNumber { get; }

    iea_blocks_v GetBlock(string blockCode);

    long GetExcelWorksheetExcludeHidden(GlobalState owner, ExecutionOptions executionOptions, string worksheetPreferred);

    long GetPreferredFirstRowOfBlock(GlobalState owner, ExecutionOptions executionOptions, TurningMethod repositionData, iea_blocks_v block);

    long GetImprovedLastRowOfBlock(GlobalState owner, ExecutionOptions executionOptions, TurningMethod repositionData, iea_blocks_v block);

    long GetPreferredFirstColumnOfBlock(GlobalState owner, ExecutionOptions executionOptions, TurningMethod repositionData, iea_blocks_v block);

    long GetImprovedLastColumnOfBlock(GlobalState owner, ExecutionOptions executionOptions, TurningMethod repositionData, iea_blocks_v block);

    long GetFirstColumnOfField(GlobalState owner, ExecutionOptions executionOptions, TurningMethod repositionData, iea_blocks_v block, string fieldCode);

    string GetXyzRange(GlobalState owner, ExecutionOptions executionOptions, TurningMethod repositionData, iea_blocks_v blockNode, long level, XYZDimension left, XYZDimension? bottom);
}

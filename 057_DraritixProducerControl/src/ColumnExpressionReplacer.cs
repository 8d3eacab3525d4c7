using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control;

/// <summary>
/// The model that the column expressions' visitor (ColumnExpressionsVisitor) replaces the expressions of a text with: each
/// place it asks for (here, the first or last of a block, another block, field or sheet) is read from the blocks and cells
/// around the cell (IWorkSheetBlockRange), and each expression becomes the Excel range of its points, or in SQL mode a
/// parameter with the range's value.
/// </summary>
internal sealed class ColumnExpressionReplacer
{
    private readonly IWorkSheetBlockRange _range;

    internal ColumnExpressionReplacer(IWorkSheetBlockRange range)
    {
        _range = range;
    }

    /// <summary>
    /// The text with each of its column expressions replaced, as Utility.ReplaceColumnExpressions asks for a field's value.
    /// </summary>
    internal static string ReplaceColumnExpressions(IWorkSheetBlockRange range, string content)
    {
        return ColumnExpressionsVisitor.ResultString(new ColumnExpressionReplacer(range), content);
    }

    internal ColumnExpressionMode _eReplacementMode => _range.ColumnExpressionMode;

    internal ParameterList ListOfParametersToAdd => _range.Parameters;

    internal long GetHereRow() => _range.FirstColumn;

    internal long GetHereColumn() => _range.LastPage;

    internal long GetHereSheet() => _range.LastColumn;

    internal iea_blocks_v GetHereBlock() => _range.RootDataBlock;

    internal iea_blocks_v GetOtherModel(string blockCode) => _range.GetBlock(blockCode);

    internal long GetFirstSheet() => _range.MinimumLogicalWorksheetNumber;

    internal long GetLastSheet() => _range.MaximumLogicalWorksheetNumber;

    internal long GetOtherSheet(GlobalState owner, ExecutionOptions executionOptions, string name)
        => _range.GetExcelWorksheetExcludeHidden(owner, executionOptions, name);

    internal long GetFirstRow(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block)
        => _range.GetPreferredFirstRowOfBlock(owner, executionOptions, turningMethod, block);

    internal long GetLastRow(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block)
        => _range.GetImprovedLastRowOfBlock(owner, executionOptions, turningMethod, block);

    internal long GetFirstColumn(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block)
        => _range.GetPreferredFirstColumnOfBlock(owner, executionOptions, turningMethod, block);

    internal long GetLastColumn(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block)
        => _range.GetImprovedLastColumnOfBlock(owner, executionOptions, turningMethod, block);

    internal long GetOtherColumn(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block, string fieldCode)
        => _range.GetFirstColumnOfField(owner, executionOptions, turningMethod, block, fieldCode);

    internal string GetReplacementFormula(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block, long sheet, XYZDimension here, XYZDimension? there)
        => _range.GetXyzRange(owner, executionOptions, turningMethod, block, sheet, here, there);
}

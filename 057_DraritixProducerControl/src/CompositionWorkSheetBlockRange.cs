/*
 * Answers worksheet-layout questions for a composition expression from a workbook, block and field
 * metadata, and a block-code-to-Cube map, all captured at construction. Each block-position query
 * (first and last row, first and last column, column of a field) looks up the block's Cube through
 * getCube. It then hands the block and its Cube to Utility.Current. Fixed answers such as the
 * first column, the right column boundary and the root block come straight from the constructor
 * arguments. Cell addresses are built by converting coordinate pairs to Excel ranges.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Entity;
using Draritix.Producer.Control.Utilities;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control;

/// <summary>
/// Implementation of the IWorkSheetBlockRange interface.
/// </summary>
class CompositionWorkSheetBlockRange : IWorkSheetBlockRange
{
    private readonly ModelCache                                                                                        _modelCache;
    private readonly Microsoft.Office.Interop.Excel.Workbook                                                           _workBook;
    /// <summary>
    /// Keyed by block code. GetBlock reads it with the indexer, so an unknown code throws
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<string, iea_blocks_v>                                                                  _blockNodes;
    private readonly List<iea_fields_v>                                                                                _fieldNodes;
    private readonly iea_blocks_v                                                                                      _rootBlockNode;
    private readonly iea_fields_v                                                                                      _fieldNode;
    /// <summary>
    /// Supplies the Cube for each block code; a code absent here makes every block-position query
    /// for that block throw.
    /// </summary>
    private readonly Dictionary<string, Cube>                                                                          _blockCubeAtlasMap;

    private readonly long                                                                                              _fieldFirstRow;
    private readonly long                                                                                              _fieldFirstColumn;
    private readonly long                                                                                              _columnRightBoundary;
    private readonly ColumnExpressionMode                                                                              _columnExpressionMode;
    private readonly ParameterList                                                                                     _parameters;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    public CompositionWorkSheetBlockRange(ModelCache modelCache,
                                          Microsoft.Office.Interop.Excel.Workbook workbook,
                                          Dictionary<string, iea_blocks_v> blockNodes,
                                          List<iea_fields_v> fieldNodes,
                                          iea_blocks_v rootBlockNode,
                                          iea_fields_v fieldNode,
                                          Dictionary<string, Cube> blockCubeAtlasMap,
                                          long fieldFirstColumn,
                                          long fieldFirstRow,
                                          long columnRightBoundary,
                                          ColumnExpressionMode columnExpressionMode,
                                          ParameterList parameters)
    {
        // fieldFirstColumn comes before fieldFirstRow in the parameter list, the reverse of the
        // field order here, so callers must pass the column first.
        _modelCache         = modelCache;
        _workBook           = workbook;
        _blockNodes         = blockNodes;
        _fieldNodes         = fieldNodes;
        _rootBlockNode      = rootBlockNode;
        _fieldNode          = fieldNode;
        _blockCubeAtlasMap  = blockCubeAtlasMap;
        _fieldFirstRow      = fieldFirstRow;
        _fieldFirstColumn   = fieldFirstColumn;
        _columnRightBoundary = columnRightBoundary;
        _columnExpressionMode = columnExpressionMode;
        _parameters      = parameters;
    }

    public ColumnExpressionMode ColumnExpressionMode => _columnExpressionMode;
    public ParameterList        Parameters           => _parameters;


    /// <summary>
    /// Builds one address from the left corner, or a colon-joined range when bottom is given;
    /// corners converting to B2 and D7 give B2:D7. Left supplies the column and Top the row of each
    /// corner. A null conversion of the first corner becomes an empty string.
    /// </summary>
    string IWorkSheetBlockRange.GetXyzRange(GlobalState owner,
                                            ExecutionOptions executionOptions,
                                            TurningMethod repositionData,
                                            iea_blocks_v blockNode,
                                            long level,
                                            XYZDimension left,
                                            XYZDimension? bottom)
    {
        var expression = Utility.Current.ConvertXyzToExcelRange(
            owner,
            executionOptions,
            _modelCache,
            _workBook,
            left.Left, left.Top,
            level,
            false,
            false,
            0,
            null) ?? "";

        if (bottom is not null)
        {
            expression += ":" + Utility.Current.ConvertXyzToExcelRange(
                owner,
                executionOptions,
                _modelCache,
                _workBook,
                   bottom.Value.Left, bottom.Value.Top, level,
                false,
                false,
                0,
                null);
        }

        return expression;
    }



    /// <summary>
    /// Delegates to Utility.Current together with the captured workbook.
    /// </summary>
    long IWorkSheetBlockRange.GetExcelWorksheetExcludeHidden(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string worksheetPreferred)
    {
        return Utility.Current.GetExcelWorksheetExcludeHidden(owner, executionOptions, _workBook, worksheetPreferred);
    }

    /// <summary>
    /// Logical worksheet numbers start at 1.
    /// </summary>
    long IWorkSheetBlockRange.MinimumLogicalWorksheetNumber
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// System worksheets are subtracted from the count. For example, a workbook with 5 sheets and 2
    /// system worksheets allows numbers 1 to 3.
    /// </summary>
    long IWorkSheetBlockRange.MaximumLogicalWorksheetNumber
    {
        get
        {
            return _workBook.Sheets.Count - Utility.Current.NumberOfSystemWorksheets;
        }
    }

    /// <summary>
    /// Returns the boundary given at construction rather than a value read from the workbook.
    /// </summary>
    long IWorkSheetBlockRange.LastColumn
    {
        get
        {
            return _columnRightBoundary;
        }
    }

    iea_blocks_v IWorkSheetBlockRange.GetBlock(string blockCode)
    {
        return _blockNodes[blockCode];
    }

    iea_blocks_v IWorkSheetBlockRange.RootDataBlock
    {
        get
        {
            return _rootBlockNode;
        }
    }

    long IWorkSheetBlockRange.GetPreferredFirstRowOfBlock(GlobalState owner,
        ExecutionOptions executionOptions,
        TurningMethod repositionData,
        iea_blocks_v block)
    {
        return Utility.Current.GetFirstRowOfBlock(
            owner, executionOptions,
            repositionData,
            block,
            getCube(block));
    }

    long IWorkSheetBlockRange.GetImprovedLastRowOfBlock(GlobalState owner,
        ExecutionOptions executionOptions,
        TurningMethod repositionData,
        iea_blocks_v block)
    {
        return Utility.Current.GetLastRowOfBlock(owner, executionOptions, repositionData, block, getCube(block));
    }

    long IWorkSheetBlockRange.FirstColumn
    {
        get
        {
            return _fieldFirstColumn;
        }
    }

    long IWorkSheetBlockRange.GetPreferredFirstColumnOfBlock(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TurningMethod repositionData,
        iea_blocks_v block)
    {
        return Utility.Current.GetFirstColumnOfBlock(owner, executionOptions, repositionData, block, getCube(block));
    }

    long IWorkSheetBlockRange.GetImprovedLastColumnOfBlock(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TurningMethod repositionData,
        iea_blocks_v block)
    {
        return Utility.Current.GetLastColumnOfBlock(owner, executionOptions, repositionData, block, getCube(block));
    }

    long IWorkSheetBlockRange.LastPage
    {
        get
        {
            return _fieldFirstRow;
        }
    }

    /// <summary>
    /// Finds the field's column inside the block using the full field list and the block's Cube.
    /// </summary>
    long IWorkSheetBlockRange.GetFirstColumnOfField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TurningMethod repositionData,
        iea_blocks_v block,
        string fieldCode)
    {
        return Utility.Current.GetColumnOfBlock(
            owner, executionOptions,
            repositionData,
            block, _fieldNodes, fieldCode,
            getCube(block));
    }

    /// <summary>
    /// A null block yields a null Cube, which callers pass on to Utility.Current unchanged. A
    /// non-null block is resolved by its code.
    /// </summary>
    private Cube getCube(iea_blocks_v blockNode)
    {
        if (blockNode is not null)
        {
            return getCube(blockNode.blk_code);
        }

        return null;
    }
    
    /// <summary>
    /// A missing code raises a plain Exception instead of returning null. Its message is the
    /// translated template formatted with the block code.
    /// </summary>
    private Cube getCube(string blockCode)
    {
        if (!_blockCubeAtlasMap.TryGetValue(blockCode, out var cube))
        {
            throw new Exception(
                string.Format(
                    DataContext.Current.Translations.fenladex_cannot_determine_block_dimensions_in_expression,
                    blockCode));
        }

        return cube;
    }
}

/*
 * Works out where blocks sit on a three-dimensional grid of spreadsheet cells, and reads and
 * writes the per-row metadata kept in Excel cell comments. GetBlockFromExcelRange finds the block
 * that a range falls in. TryGetRowMetadata maps a cell inside that block to the cell holding its
 * row's metadata, reads that cell's comment, and passes the text to GetFormattedRowMetadataText.
 * That method splits the text into ID, transaction and pending-change lines and finds the field at
 * the cell's column position. FormatRowMetadataAsCommentText builds text in the same three-line
 * layout, and GetCubeAnchoredToBlock uses GetCornerPointFromCube to place a block relative to a
 * corner of another block's cube.
 */
namespace Draritix.Producer.Control
{
    using System.Collections.Concurrent;
    using System.Data.Common;
    using System.Linq;
    using System.Windows.Forms;

    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Data.Interfaces;
    using Draritix.Producer;
    using Draritix.Producer.Data.Builtin;
    using Draritix.Producer.Windows.Forms;

    using Infragistics.Win.UltraWinGrid;
    using Draritix.Data.Providers;
    using System;

    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Returns the per-axis difference desiredPoint minus currentPoint, so adding the result to
        /// currentPoint gives desiredPoint; for example current (3,5,0) and desired (7,2,0) give
        /// (4,-3,0).
        /// </summary>
        private Point3d GetOffset(GlobalState owner, ExecutionOptions executionOptions, Point3d currentPoint, Point3d desiredPoint)
        {
            if (currentPoint == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty125", "Current point cannot be null.");
            }

            if (desiredPoint == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty126", "Desired point cannot be null.");
            }

            return new Point3d(
                desiredPoint.X - currentPoint.X,
                desiredPoint.Y - currentPoint.Y,
                desiredPoint.Z - currentPoint.Z);
        }

        /// <summary>
        /// Computes the cube an anchored block takes up next to block. If the anchored block's
        /// stored position is known, that position is used; otherwise the cube starts at a corner
        /// of currentBlockCube, is moved by the anchor offset, and is given one row and one column
        /// plus the border widths of block.
        /// </summary>
        private Cube GetCubeAnchoredToBlock(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, Cube currentBlockCube, iea_blocks_v anchoredBlock)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty127", "Block cannot be null.");
            }

            if (currentBlockCube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty128", "Current block cube cannot be null.");
            }

            if (anchoredBlock == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty129", "Anchored block cannot be null.");
            }

            // Use the current position of the anchored block when known.
            if (anchoredBlock.blk_current_min_x != null)
            {
                // Only blk_current_min_x is tested to choose this branch; the six stored
                // coordinates are returned as they are, with no corner or offset applied.
                return new Cube(
                    (long) anchoredBlock.blk_current_min_x,
                    (long) anchoredBlock.blk_current_min_y,
                    (long) anchoredBlock.blk_current_min_z,
                    (long) anchoredBlock.blk_current_max_x,
                    (long) anchoredBlock.blk_current_max_y,
                    (long) anchoredBlock.blk_current_max_z,
                    anchoredBlock);
            }

            // Clone gives startPoint its own copy, so the Add below changes only startPoint and
            // never the corner point it was taken from.
            Point3d startPoint =
                this.GetCornerPointFromCube(owner, executionOptions, currentBlockCube, (iea_blocks_vBlk_anchor_to_corner) anchoredBlock.blk_anchor_to_corner)
                    .Clone();

            // Moves the corner by the anchor offset; for example corner (10,4,0) plus offset
            // (2,0,1) gives (12,4,1).
            startPoint.Add(anchoredBlock.blk_anchor_offset_x.Value, anchoredBlock.blk_anchor_offset_y.Value, anchoredBlock.blk_anchor_offset_z.Value);

            // Start with one cell in all directions.
            Cube anchoredBorders = new Cube(anchoredBlock);

            // Row repeat.
            long rowsToBeRepeated = 1;

            // Sizes the axis the rows run along. A value outside the three cases leaves that axis
            // as the Cube constructor set it, because this switch has no default.
            switch (anchoredBlock.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.Left__to__Right:

                    if (anchoredBlock.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                    {
                        anchoredBorders.MinPoint.X = startPoint.X;
                        // Covers the left border, one row and the right border, starting at the
                        // start point: start 10, left 1, right 2 gives 10..13, which is four
                        // cells.
                        anchoredBorders.MaxPoint.X = anchoredBorders.MinPoint.X + block.blk_border_width_left + rowsToBeRepeated - 1 + block.blk_border_width_right;
                    }
                    else
                    {
                        anchoredBorders.MaxPoint.X = startPoint.X;
                        // Mirrors the positive case, ending at the start point and growing toward
                        // lower coordinates: start 10, left 1, right 2 gives 7..10.
                        anchoredBorders.MinPoint.X = anchoredBorders.MaxPoint.X - block.blk_border_width_left - rowsToBeRepeated + 1 - block.blk_border_width_right;
                    }

                    break;
                case iea_blocks_vBlk_repeat_rows_along.Top__to__Bottom:

                    if (anchoredBlock.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                    {
                        anchoredBorders.MinPoint.Y = startPoint.Y;
                        anchoredBorders.MaxPoint.Y = anchoredBorders.MinPoint.Y + block.blk_border_width_top + rowsToBeRepeated - 1 + block.blk_border_width_bottom;
                    }
                    else
                    {
                        anchoredBorders.MaxPoint.Y = startPoint.Y;
                        anchoredBorders.MinPoint.Y = anchoredBorders.MaxPoint.Y - block.blk_border_width_top - rowsToBeRepeated + 1 - block.blk_border_width_bottom;
                    }

                    break;
                case iea_blocks_vBlk_repeat_rows_along.Front__to__Back:

                    if (anchoredBlock.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                    {
                        anchoredBorders.MinPoint.Z = startPoint.Z;
                        anchoredBorders.MaxPoint.Z = anchoredBorders.MinPoint.Z + block.blk_border_width_front + rowsToBeRepeated - 1 + block.blk_border_width_behind;
                    }
                    else
                    {
                        anchoredBorders.MaxPoint.Z = startPoint.Z;
                        anchoredBorders.MinPoint.Z = anchoredBorders.MaxPoint.Z - block.blk_border_width_front - rowsToBeRepeated + 1 - block.blk_border_width_behind;
                    }

                    break;
            }

            // Column repeat.
            long columnsToBeRepeated = 1;

            // Sizes the axis the columns run along with the same formulas, which use the border
            // widths of block. An unknown value throws here. If rows and columns share an axis,
            // this result replaces the one the row switch wrote.
            switch (anchoredBlock.blk_repeat_columns_along)
            {
                case iea_blocks_vBlk_repeat_columns_along.Left__to__Right:

                    if (anchoredBlock.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                    {
                        anchoredBorders.MinPoint.X = startPoint.X;
                        anchoredBorders.MaxPoint.X = anchoredBorders.MinPoint.X + block.blk_border_width_left + columnsToBeRepeated - 1 + block.blk_border_width_right;
                    }
                    else
                    {
                        anchoredBorders.MaxPoint.X = startPoint.X;
                        anchoredBorders.MinPoint.X = anchoredBorders.MaxPoint.X - block.blk_border_width_left - columnsToBeRepeated + 1 - block.blk_border_width_right;
                    }

                    break;
                case iea_blocks_vBlk_repeat_columns_along.Top__to__Bottom:

                    if (anchoredBlock.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                    {
                        anchoredBorders.MinPoint.Y = startPoint.Y;
                        anchoredBorders.MaxPoint.Y = anchoredBorders.MinPoint.Y + block.blk_border_width_top + columnsToBeRepeated - 1 + block.blk_border_width_bottom;
                    }
                    else
                    {
                        anchoredBorders.MaxPoint.Y = startPoint.Y;
                        anchoredBorders.MinPoint.Y = anchoredBorders.MaxPoint.Y - block.blk_border_width_top - columnsToBeRepeated + 1 - block.blk_border_width_bottom;
                    }

                    break;
                case iea_blocks_vBlk_repeat_columns_along.Front__to__Back:

                    if (anchoredBlock.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                    {
                        anchoredBorders.MinPoint.Z = startPoint.Z;
                        anchoredBorders.MaxPoint.Z = anchoredBorders.MinPoint.Z + block.blk_border_width_front + columnsToBeRepeated - 1 + block.blk_border_width_behind;
                    }
                    else
                    {
                        anchoredBorders.MaxPoint.Z = startPoint.Z;
                        anchoredBorders.MinPoint.Z = anchoredBorders.MaxPoint.Z - block.blk_border_width_front - columnsToBeRepeated + 1 - block.blk_border_width_behind;
                    }

                    break;
                default:

                    throw new DraritixSystemException(owner, executionOptions, "itgenuty130",
                        StringifyFormat.FormatSafe("Repeat columns along '{0}' is not a valid value.", block.blk_repeat_columns_along));
            }

            // The axis used by neither rows nor columns is reduced to the single start coordinate.
            // X is chosen first when it is unused, then Y, and Z only when both X and Y are used;
            // for example rows along Left__to__Right with columns along Top__to__Bottom reduce Z.
            if (anchoredBlock.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Left__to__Right &&
                anchoredBlock.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Left__to__Right)
            {
                // Used in the Y/Z, so fully anchored in X.
                // Set X to exactly one position.
                anchoredBorders.MaxPoint.X = anchoredBorders.MinPoint.X = startPoint.X;
            }
            else if (anchoredBlock.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Top__to__Bottom &&
                     anchoredBlock.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Top__to__Bottom)
            {
                anchoredBorders.MaxPoint.Y = anchoredBorders.MinPoint.Y = startPoint.Y;
            }
            else
            {
                anchoredBorders.MaxPoint.Z = anchoredBorders.MinPoint.Z = startPoint.Z;
            }

            return anchoredBorders;
        }

        /// <summary>
        /// Maps each of the eight anchor codes to one corner of the cube. The b-prefixed codes take
        /// MinPoint.Z and the f-prefixed codes take MaxPoint.Z; the codes containing 7654, 4567 or
        /// 6754 take MaxPoint.Y, and those containing 0123 or 3210 take MinPoint.Y.
        /// </summary>
        private Point3d GetCornerPointFromCube(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_vBlk_anchor_to_corner cornerCode)
        {
            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty131", "Cube cannot be null.");
            }

            // X comes from MinPoint for b7654, f4567, b0123 and f0123, and from MaxPoint for the
            // other four codes; for example b3210 on a cube (1,2,3)-(5,6,7) gives (5,2,3).
            switch (cornerCode)
            {
                case iea_blocks_vBlk_anchor_to_corner.b7654:

                    return new Point3d(cube.MinPoint.X, cube.MaxPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.f4567:

                    return new Point3d(cube.MinPoint.X, cube.MaxPoint.Y, cube.MaxPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.b6754:

                    return new Point3d(cube.MaxPoint.X, cube.MaxPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.f7654:

                    return new Point3d(cube.MaxPoint.X, cube.MaxPoint.Y, cube.MaxPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.b0123:

                    return new Point3d(cube.MinPoint.X, cube.MinPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.f0123:

                    return new Point3d(cube.MinPoint.X, cube.MinPoint.Y, cube.MaxPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.b3210:

                    return new Point3d(cube.MaxPoint.X, cube.MinPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.f3210:

                    return new Point3d(cube.MaxPoint.X, cube.MinPoint.Y, cube.MaxPoint.Z);

                default:

                    throw new DraritixSystemException(owner, executionOptions, "itgenuty132",
                        StringifyFormat.FormatSafe("Anchor to corner '{0}' is not a valid value.", cornerCode));
            }
        }

        /// <summary>
        /// Converts the range to a cube and returns the first repository block that intersects it,
        /// or null when none does; if blocks overlap, the order GetBlocks returns decides which one
        /// is found.
        /// </summary>
        public iea_blocks_v GetBlockFromExcelRange(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Microsoft.Office.Interop.Excel.Range range)
        {
            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty133", "Model cache cannot be null.");
            }

            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty134", "Range cannot be null.");
            }

            Cube cube = this.GetCubeFromExcelRange(owner, executionOptions, range);

            return
                ModelRepository
                    .GetBlocks(owner, executionOptions, modelCache.Settings)
                    .FirstOrDefault(b => this.Intersects(owner, executionOptions, b, cube));
        }

        /// <summary>
        /// Reads only the cell comment. Returns null when the cell has no comment, so callers treat
        /// a missing comment the same way as empty metadata.
        /// </summary>
        private string GetCommentOrFormula(Microsoft.Office.Interop.Excel.Range rangeCurrent)
        {
            if (rangeCurrent.Comment == null)
            {
                return null;
            }

            return rangeCurrent.Comment.Text();
        }

        /// <summary>
        /// Returns true with parsed metadata when range lies inside the inner border of block.
        /// Returns false with all outputs null when it lies outside, or when an exception is passed
        /// to the error handler.
        /// </summary>
        public bool TryGetRowMetadata(
            GlobalState                       owner
          , ExecutionOptions                  executionOptions
          , Microsoft.Office.Interop.Excel.Workbook workbook
          , ModelCache                        modelCache
          , iea_blocks_v                       block
          , Microsoft.Office.Interop.Excel.Range                    range
          , out string                        id
          , out string                        transactionLastUpdated
          , out decimal?                      pendingChangeId
          , out iea_fields_v @field
          , out string                        rowMetadataRangeString
          )
        {
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty135", "Workbook cannot be null.");
            }

            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty136", "Model cache cannot be null.");
            }

            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty137", "Block cannot be null.");
            }

            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty138", "Range cannot be null.");
            }

            // Argument checks above throw to the caller. Every exception from here on, including
            // the unknown-axis and null-range errors below, goes to ApplicationErrorHelper
            // instead.
            try
            {
                Point3d pointCurrent = this.GetPointFromExcelRange(owner, executionOptions, range);

                Cube outerBlockCube = this.GetOuterBorderFromBlock(owner, executionOptions, block);
                Cube innerBlockCube = this.GetInnerBorderFromBlock(owner, executionOptions, block);

                // Gives the starting point that the row and column switches below then adjust, one
                // axis each.
                Point3d rowMetadataPoint = this.Copy3d(owner, executionOptions, outerBlockCube, block, false);

                // Offset from that starting point to the current cell, used on the row axis to
                // carry the current cell's row position over to the metadata cell.
                Point3d offsetFromRowMetadataToCurrent = this.GetOffset(owner, executionOptions, rowMetadataPoint, pointCurrent);

                // Sets the row-axis coordinate of the metadata cell from the outer edge plus the
                // offset and the leading border; for example outer MinPoint.X 2, offset.X 5 and
                // left border 1 give X 8. The negative direction counts back from MaxPoint and
                // subtracts the trailing border.
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.Left__to__Right:

                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                        {
                            rowMetadataPoint.X = outerBlockCube.MinPoint.X + offsetFromRowMetadataToCurrent.X + block.blk_border_width_left;
                        }
                        else
                        {
                            rowMetadataPoint.X = outerBlockCube.MaxPoint.X + offsetFromRowMetadataToCurrent.X - block.blk_border_width_right;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_rows_along.Top__to__Bottom:

                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                        {
                            rowMetadataPoint.Y = outerBlockCube.MinPoint.Y + offsetFromRowMetadataToCurrent.Y + block.blk_border_width_top;
                        }
                        else
                        {
                            rowMetadataPoint.Y = outerBlockCube.MaxPoint.Y + offsetFromRowMetadataToCurrent.Y - block.blk_border_width_bottom;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_rows_along.Front__to__Back:

                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)
                        {
                            rowMetadataPoint.Z = outerBlockCube.MinPoint.Z + offsetFromRowMetadataToCurrent.Z + block.blk_border_width_front;
                        }
                        else
                        {
                            rowMetadataPoint.Z = outerBlockCube.MaxPoint.Z + offsetFromRowMetadataToCurrent.Z - block.blk_border_width_behind;
                        }

                        break;
                }

                // Each column-axis case below assigns this value and the default throws, so -1
                // never reaches the field lookup.
                long offsetToPrimaryKeyColumn = -1;

                // Moves the metadata cell to the first data position along the column axis and
                // numbers the current cell's column from 1 there. For example outer MinPoint.Y 3
                // with top border 2 gives Y 5, and a current Y of 7 gives offset 3.
                switch (block.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.Left__to__Right:

                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                        {
                            rowMetadataPoint.X = outerBlockCube.MinPoint.X + block.blk_border_width_left;
                            offsetToPrimaryKeyColumn = pointCurrent.X - rowMetadataPoint.X + 1;
                        }
                        else
                        {
                            rowMetadataPoint.X = outerBlockCube.MaxPoint.X - block.blk_border_width_right;
                            // In the negative direction the first column is at the high end, so
                            // numbering runs downward: metadata X 20 and current X 18 give offset
                            // 3.
                            offsetToPrimaryKeyColumn = rowMetadataPoint.X - pointCurrent.X + 1;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_columns_along.Top__to__Bottom:

                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                        {
                            rowMetadataPoint.Y = outerBlockCube.MinPoint.Y + block.blk_border_width_top;
                            offsetToPrimaryKeyColumn = pointCurrent.Y - rowMetadataPoint.Y + 1;
                        }
                        else
                        {
                            rowMetadataPoint.Y = outerBlockCube.MaxPoint.Y - block.blk_border_width_bottom;
                            offsetToPrimaryKeyColumn = rowMetadataPoint.Y - pointCurrent.Y + 1;
                        }

                        break;
                    case iea_blocks_vBlk_repeat_columns_along.Front__to__Back:

                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
                        {
                            rowMetadataPoint.Z = outerBlockCube.MinPoint.Z + block.blk_border_width_front;
                            offsetToPrimaryKeyColumn = pointCurrent.Z - rowMetadataPoint.Z + 1;
                        }
                        else
                        {
                            rowMetadataPoint.Z = outerBlockCube.MaxPoint.Z - block.blk_border_width_behind;
                            offsetToPrimaryKeyColumn = rowMetadataPoint.Z - pointCurrent.Z + 1;
                        }

                        break;

                    default:

                        throw new DraritixSystemException(owner, executionOptions, "itgenuty223",
                            StringifyFormat.FormatSafe("Repeat columns along '{0}' is not a valid value.", block.blk_repeat_columns_along));
                }

                // Only cells inside the inner cube, which excludes the borders, count as data
                // cells that have row metadata.
                if (this.IsCubeIntersectingWithPoint(owner, executionOptions, innerBlockCube, pointCurrent))
                {
                    // Converts the computed grid point back to an Excel address; the out string
                    // lets callers find the metadata cell again.
                    rowMetadataRangeString = this.ConvertPointToExcelRange(owner, executionOptions, modelCache, workbook, rowMetadataPoint, false);

                    var rowMetadataRange = this.GetExcelRange(owner, executionOptions, rowMetadataRangeString, null);

                    if (rowMetadataRange == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenuty224",
                            "Row metadata range is invalid, because it is null.");
                    }

                    string commentText = this.GetCommentOrFormula(rowMetadataRange);

                    // The 1-based column offset is passed as columnId, which is matched against
                    // fid_sorting_order to find the field.
                    this.GetFormattedRowMetadataText(owner, executionOptions, modelCache, block, offsetToPrimaryKeyColumn, commentText, out id, out transactionLastUpdated, out pendingChangeId, out field);

                    return true;
                }

                // Outside the inner cube every output is set to null before returning, as an out
                // parameter must be assigned.
                id                     = null;
                transactionLastUpdated = null;
                field                  = null;
                pendingChangeId        = null;
                rowMetadataRangeString = null;

                return false;
            }
            catch (Exception ex)
            {
                // If the handler returns, control falls through to the null outputs and false
                // below.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }

            id                     = null;
            transactionLastUpdated = null;
            field                  = null;
            pendingChangeId        = null;
            rowMetadataRangeString = null;

            return false;
        }

        /// <summary>
        /// Builds comment text as three lines in the order GetFormattedRowMetadataText reads them:
        /// primary key, transaction, pending change. Returns null when all three are null or empty,
        /// so no comment text is produced for an empty row.
        /// </summary>
        public string FormatRowMetadataAsCommentText(
            GlobalState      owner
          , ExecutionOptions executionOptions
          , string primaryKeyValue
          , string transactionLastUpdated
          , string pendingChangeId)
        {
            if (string.IsNullOrEmpty(primaryKeyValue) && string.IsNullOrEmpty(transactionLastUpdated) && string.IsNullOrEmpty(pendingChangeId))
            {
                return null;
            }

            // A null part becomes an empty line, because concatenation treats null as empty; for
            // example "42", null and "7" give "42", an empty line and "7".
            return
                primaryKeyValue +
                Environment.NewLine +
                transactionLastUpdated +
                Environment.NewLine +
                pendingChangeId;
        }

        /// <summary>
        /// Parses the comment lines into the ID, transaction and pending-change outputs, then finds
        /// the field of block whose fid_sorting_order equals columnId. The field lookup runs
        /// whether or not a comment was given.
        /// </summary>
        public void GetFormattedRowMetadataText(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_blocks_v block, long columnId, string commentText, out string id, out string transactionLastUpdated, out decimal? pendingChangeId, out iea_fields_v @field)
        {
            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty225", "Model cache cannot be null.");
            }

            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty226", "Block cannot be null.");
            }

            // Extract from comment.
            if (!string.IsNullOrEmpty(commentText))
            {
                // Splitting, because the last one may be empty.
                string[] lines = commentText.Split(StringifyFormat.NextLineOptions, StringSplitOptions.None);

                // Fewer than three lines cannot fill the three outputs, so the text is rejected.
                // Any line after the third is ignored.
                if (lines.Length < 3)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty227", 
                        "Excel comment of Draritix Control must consist of three lines or more to extract ID, " +
                        "translation last ID and pending change ID. Please synchronize the data or manually correct the comment.");
                }

                // The ID and transaction are nulled together only when both lines are empty.
                if (string.IsNullOrEmpty(lines[0]) && string.IsNullOrEmpty(lines[1]))
                {
                    id = null;
                    transactionLastUpdated = null;
                }
                else
                {
                    // When only the transaction line has text, the ID comes out as an empty string
                    // and not as null.
                    id = lines[0];
                    transactionLastUpdated = !string.IsNullOrEmpty(lines[1]) ? lines[1] : null;
                }
                
                if (!string.IsNullOrEmpty(lines[2]))
                {
                    // Convert.ToDecimal uses the current culture and throws when the third line is
                    // not a number.
                    pendingChangeId = Convert.ToDecimal(lines[2]);
                }
                else
                {
                    pendingChangeId = null;
                }
            }
            else
            {
                id = null;
                transactionLastUpdated = null;
                pendingChangeId = null;
            }

            // Matches on both the block ID and the column position, so a field is found only
            // within this block.
            var fields =
                ModelRepository
                    .GetFields(owner, executionOptions, modelCache.Settings)
                    .Where(i => i.blk_id == block.blk_id && i.fid_sorting_order == columnId);

            // Null when no field of this block sits at that column position; if several match, the
            // first in repository order wins.
            field = fields.FirstOrDefault();
        }
    }
}

/*
 * Maps Excel cells to blocks placed in a three-dimensional grid, where each block repeats rows
 * along one axis and columns along another. GetBlockCube works out a block's extent from its
 * stored current bounds, or else from an anchor corner that GetAnchorPoint picks on a parent cube.
 * GetBlockFromExcelRange finds the block under a range, and TryGetRowMetadata reads a row's id,
 * transaction and pending change id from the cell comment at the row's first column, with
 * GetFormattedCommentValues doing the parsing. RemoveRowFromBlock uses that metadata to record or
 * amend a pending deletion, then resizes the block while the workbook is unprotected and
 * Current.SystemCurrentlyWorking is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Helpers.Conversions;

using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// To provide utility methods.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Get the cube of a block based on its current dimensions or else on its anchoring information.
        /// </summary>
        /// <param name="currentBlock">
        /// The block whose border widths are used.
        /// </param>
        /// <param name="cube">
        /// The cube the block is anchored to.
        /// </param>
        /// <param name="block">
        /// The block whose position and repeat settings are used.
        /// </param>
        /// <returns>
        /// The cube of the block.
        /// </returns>
        private Cube GetBlockCube(iea_blocks_v currentBlock, Cube cube, iea_blocks_v block)
        {
            // Only blk_current_min_x is tested, but once it has a value all six stored bounds are
            // read with .Value and returned as they are, so the anchor and repeat settings below
            // are never consulted.
            if (block.blk_current_min_x.HasValue)
            {
                return new Cube(block.blk_current_min_x.Value, block.blk_current_min_y.Value, block.blk_current_min_z.Value, block.blk_current_max_x.Value, block.blk_current_max_y.Value, block.blk_current_max_z.Value);
            }

            // The anchor is a corner of the parent cube, chosen by blk_anchor_to_corner through
            // Current, so GetAnchorPoint's mapping of corner names to min or max coordinates
            // decides where the block starts.
            Point3d anchor = Current.GetAnchorPoint(cube, block.blk_anchor_to_corner.Value);
            Point3d blockStart = anchor.Clone();
            // blockStart is the anchor moved by the block's three anchor offsets, and it is the
            // fixed edge from which the switches below measure the block's length.
            blockStart.Add(block.blk_anchor_offset_x.Value,  block.blk_anchor_offset_y.Value, block.blk_anchor_offset_z.Value);

            // Only the coordinates assigned by the two switches and the flattening step below are
            // set here; any axis they leave alone keeps whatever Cube's parameterless constructor
            // gives it.
            Cube rtnValue = new Cube();

            // The row count comes from an integer constant rather than from the block, so every
            // block built this way has the same extent along its rows axis.
            int rowCount = IntegerConstants.GetInteger(37532);
            // On the rows axis, Out_of_screen makes blockStart the minimum and the block grow
            // upward by leading border + rowCount - constant + trailing border; any other
            // direction makes blockStart the maximum and subtracts the same length. For example,
            // with blockStart.X 10, left border 1 and right border 2, MaxPoint.X becomes 13 +
            // rowCount - the constant.
            switch (block.blk_repeat_rows_along)
            { 
                // The X axis takes its border widths from blk_border_width_left and
                // blk_border_width_right.
                case iea_blocks_vBlk_repeat_rows_along.X_axis:
                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                    {
                        rtnValue.MinPoint.X = blockStart.X;
                        rtnValue.MaxPoint.X = rtnValue.MinPoint.X + (currentBlock.blk_border_width_left) + rowCount - (IntegerConstants.GetInteger(37536)) + (currentBlock.blk_border_width_right);
                    }
                    else
                    {
                        // This mirrors the Out_of_screen case: the same total length is laid out
                        // downward from blockStart, so blockStart.X becomes MaxPoint.X.
                        rtnValue.MaxPoint.X = blockStart.X;
                        rtnValue.MinPoint.X = rtnValue.MaxPoint.X - (currentBlock.blk_border_width_left) - rowCount + (IntegerConstants.GetInteger(37540)) - (currentBlock.blk_border_width_right);
                    }
                    break;

                // The Y axis takes its border widths from top and bottom.
                case iea_blocks_vBlk_repeat_rows_along.Y_axis:
                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                    {
                        rtnValue.MinPoint.Y = blockStart.Y;
                        rtnValue.MaxPoint.Y = rtnValue.MinPoint.Y + (currentBlock.blk_border_width_top) + rowCount - (IntegerConstants.GetInteger(37544)) + (currentBlock.blk_border_width_bottom);
                    }
                    else
                    {
                        rtnValue.MaxPoint.Y = blockStart.Y;
                        rtnValue.MinPoint.Y = rtnValue.MaxPoint.Y - (currentBlock.blk_border_width_top) - rowCount + (IntegerConstants.GetInteger(37548)) - (currentBlock.blk_border_width_bottom);
                    }
                    break;

                // The Z axis takes its border widths from front and behind.
                case iea_blocks_vBlk_repeat_rows_along.Z_axis:
                    if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                    {
                        rtnValue.MinPoint.Z = blockStart.Z;
                        rtnValue.MaxPoint.Z = rtnValue.MinPoint.Z + (currentBlock.blk_border_width_front) + rowCount - (IntegerConstants.GetInteger(37552)) + (currentBlock.blk_border_width_behind);
                    }
                    else
                    {
                        rtnValue.MaxPoint.Z = blockStart.Z;
                        rtnValue.MinPoint.Z = rtnValue.MaxPoint.Z - (currentBlock.blk_border_width_front) - rowCount + (IntegerConstants.GetInteger(37556)) - (currentBlock.blk_border_width_behind);
                    }
                    break;
            }

            // The column axis follows the same scheme with its own count constant. Because this
            // switch runs second, a block whose rows and columns share an axis keeps only the
            // column result on that axis.
            int columnCount = IntegerConstants.GetInteger(37560);
            switch (block.blk_repeat_columns_along)
            {
                // For columns along X, the lengths again add the left and right border widths to
                // the column count.
                case iea_blocks_vBlk_repeat_columns_along.X_axis:
                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                    {
                        rtnValue.MinPoint.X = blockStart.X;
                        rtnValue.MaxPoint.X = rtnValue.MinPoint.X + (currentBlock.blk_border_width_left) + columnCount - (IntegerConstants.GetInteger(37564)) + (currentBlock.blk_border_width_right);
                    }
                    else
                    {
                        rtnValue.MaxPoint.X = blockStart.X;
                        rtnValue.MinPoint.X = rtnValue.MaxPoint.X - (currentBlock.blk_border_width_left) - columnCount + (IntegerConstants.GetInteger(37568)) - (currentBlock.blk_border_width_right);
                    }
                    break;

                // For columns along Y, the top and bottom border widths are used.
                case iea_blocks_vBlk_repeat_columns_along.Y_axis:
                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                    {
                        rtnValue.MinPoint.Y = blockStart.Y;
                        rtnValue.MaxPoint.Y = rtnValue.MinPoint.Y + (currentBlock.blk_border_width_top) + columnCount - (IntegerConstants.GetInteger(37572)) + (currentBlock.blk_border_width_bottom);
                    }
                    else
                    {
                        rtnValue.MaxPoint.Y = blockStart.Y;
                        rtnValue.MinPoint.Y = rtnValue.MaxPoint.Y - (currentBlock.blk_border_width_top) - columnCount  + (IntegerConstants.GetInteger(37576)) - (currentBlock.blk_border_width_bottom);
                    }
                    break;

                // For columns along Z, the front and behind border widths are used.
                case iea_blocks_vBlk_repeat_columns_along.Z_axis:
                    if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                    {
                        rtnValue.MinPoint.Z = blockStart.Z;
                        rtnValue.MaxPoint.Z = rtnValue.MinPoint.Z + (currentBlock.blk_border_width_front) + columnCount - (IntegerConstants.GetInteger(37580)) + (currentBlock.blk_border_width_behind);
                    }
                    else
                    {
                        rtnValue.MaxPoint.Z = blockStart.Z;
                        rtnValue.MinPoint.Z = rtnValue.MaxPoint.Z - (currentBlock.blk_border_width_front) - columnCount + (IntegerConstants.GetInteger(37584)) - (currentBlock.blk_border_width_behind);
                    }
                    break;
            }

            // When neither repeat axis is X, the block lies flat in X, and both X bounds collapse
            // onto blockStart.X to give a cube of zero thickness in that axis.
            if (block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.X_axis &&
                block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.X_axis)
            {
                rtnValue.MaxPoint.X = rtnValue.MinPoint.X = blockStart.X;
            }
            else if (
                (int)block.blk_repeat_columns_along != IntegerConstants.GetInteger(37588) &&
                (int)block.blk_repeat_rows_along != IntegerConstants.GetInteger(37592))
            {
                rtnValue.MaxPoint.Y = rtnValue.MinPoint.Y = blockStart.Y;
            }
            else
            {
                // When neither earlier branch applies, Z is the axis that collapses onto
                // blockStart.
                rtnValue.MaxPoint.Z = rtnValue.MinPoint.Z = blockStart.Z;
            }

            // The returned cube is newly built here, so changing it does not affect the block's
            // stored current bounds.
            return rtnValue;
        }
            
        /// <summary>
        /// Get the anchor from a cube based on the anchor information.
        /// </summary>
        /// <param name="cube">
        /// The cube.
        /// </param>
        /// <param name="blkAnchorToCorner">
        /// The blk anchor to corner.
        /// </param>
        /// <returns>
        /// The point from the cube.
        /// </returns>
        private Point3d GetAnchorPoint(Cube cube, iea_blocks_vBlk_anchor_to_corner blkAnchorToCorner)
        {
            // Names containing L take MinPoint.X and names containing R take MaxPoint.X. A leading
            // T takes MinPoint.Y and a leading B takes MaxPoint.Y, while Behind takes MinPoint.Z
            // and Front takes MaxPoint.Z. For example, a cube from (1,2,3) to (7,9,5) gives
            // T_R_Front = (7,2,5).
            switch (blkAnchorToCorner)
            {
                case iea_blocks_vBlk_anchor_to_corner.B_L_Behind:
                    return new Point3d(cube.MinPoint.X, cube.MaxPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.B_L_Front:
                    return new Point3d(cube.MinPoint.X, cube.MaxPoint.Y, cube.MaxPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.B_R_Behind:
                    return new Point3d(cube.MaxPoint.X, cube.MaxPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.B_R_Front:
                    return new Point3d(cube.MaxPoint.X, cube.MaxPoint.Y, cube.MaxPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.T_L_Behind:
                    return new Point3d(cube.MinPoint.X, cube.MinPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.T_L_Front:
                    return new Point3d(cube.MinPoint.X, cube.MinPoint.Y, cube.MaxPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.T_R_Behind:
                    return new Point3d(cube.MaxPoint.X, cube.MinPoint.Y, cube.MinPoint.Z);

                case iea_blocks_vBlk_anchor_to_corner.T_R_Front:
                    return new Point3d(cube.MaxPoint.X, cube.MinPoint.Y, cube.MaxPoint.Z);

                default:
                    // Any enum value not listed yields null instead of a point.
                    return null;
            }
        }

        /// <summary>
        /// Get the block from the excel range.
        /// </summary>
        /// <param name="modelCache">
        /// The model cache.
        /// </param>
        /// <param name="range">
        /// The range.
        /// </param>
        /// <returns>
        /// The block, or null if the range is not located in a known block.
        /// </returns>
        public iea_blocks_v GetBlockFromExcelRange(ModelCache modelCache, Range range)
        {
            // The range is converted into a cube so that it can be tested for overlap with each
            // block's geometry.
            Cube cube = Current.GetCubeFromExcelRange(range);
            // Blocks are checked in the order GetBlocks returns them, and the first one that
            // intersects wins, so a range that touches two blocks is assigned to the earlier one.
            foreach (iea_blocks_v block in Current.GetBlocks(modelCache.Settings))
            {
                if (Current.Intersects(block, cube))
                {
                    return block;
                }
            }

            // The result is null when no block overlaps the range, including when there are no
            // blocks at all.
            return null;
        }

        /// <summary>
        /// Attempt to get the id, transaction, pending change id, field and the range of the comment from a
        /// specific cell within a block.
        /// </summary>
        /// <param name="workbook">
        /// The workbook.
        /// </param>
        /// <param name="modelCache">
        /// The model cache.
        /// </param>
        /// <param name="block">
        /// The block.
        /// </param>
        /// <param name="range">
        /// The range.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="transactionLastUpdated">
        /// The transaction last updated.
        /// </param>
        /// <param name="pendingChangeId">
        /// The pending change id.
        /// </param>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <param name="commentRangeString">
        /// The comment range string.
        /// </param>
        /// <returns>
        /// True if successful, false if it failed.
        /// </returns>
        public bool TryGetRowMetadata(Workbook workbook, ModelCache modelCache, iea_blocks_v block, Range range, out string id, out decimal? transactionLastUpdated, out decimal? pendingChangeId, out iea_fields_v field, out string commentRangeString)
        {
            // Any exception inside this body, including a parse failure in
            // GetFormattedCommentValues, is caught below and turned into a false result with every
            // out value set to null.
            try
            {
                // All later arithmetic is done in the block's coordinate space, starting from this
                // point taken from the range.
                Point3d originalSelectedPoint = Current.GetPointFromExcelRange(range);
                // The outer border drives the position arithmetic, and the inner border at the
                // next line only decides whether the point counts as inside the block.
                Cube blockOriginalBorderCube = Current.GetOuterBorderFromBlock(block);
                Cube blockOriginalOutlineCube = Current.GetInnerBorderFromBlock(block);

                // The anchor starts at the outer border's origin and then has its row and column
                // coordinates overwritten by the two switches, ending on the selected row's
                // comment cell.
                Point3d blockBorderAnchor = GetBlockOrigin(blockOriginalBorderCube, block, true);
                Point3d relativeRepeatDifference = VectorBetween(blockBorderAnchor, originalSelectedPoint);

                // On the rows axis, the anchor moves to the selected row: border edge plus the
                // offset from the origin plus the leading border for Out_of_screen, or minus the
                // trailing border otherwise. For example, MinPoint.X 5, offset 3 and left border 1
                // give X = 9.
                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.X_axis:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                        {
                            blockBorderAnchor.X = blockOriginalBorderCube.MinPoint.X + relativeRepeatDifference.X + block.blk_border_width_left;
                        }
                        else
                        {
                            blockBorderAnchor.X = blockOriginalBorderCube.MaxPoint.X + relativeRepeatDifference.X - block.blk_border_width_right;
                        }
                        break;

                    case iea_blocks_vBlk_repeat_rows_along.Y_axis:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                        {
                            blockBorderAnchor.Y = blockOriginalBorderCube.MinPoint.Y + relativeRepeatDifference.Y + block.blk_border_width_top;
                        }
                        else
                        {
                            blockBorderAnchor.Y = blockOriginalBorderCube.MaxPoint.Y + relativeRepeatDifference.Y - block.blk_border_width_bottom;
                        }
                        break;

                    case iea_blocks_vBlk_repeat_rows_along.Z_axis:
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                        {
                            blockBorderAnchor.Z = blockOriginalBorderCube.MinPoint.Z + relativeRepeatDifference.Z + block.blk_border_width_front;
                        }
                        else
                        {
                            blockBorderAnchor.Z = blockOriginalBorderCube.MaxPoint.Z + relativeRepeatDifference.Z - block.blk_border_width_behind;
                        }
                        break;
                }

                // colId stays at this constant when the columns axis matches none of the cases
                // below.
                long colId = IntegerConstants.GetInteger(37600);
                // On the column axis, the anchor is placed on the first column just inside the
                // border, and colId becomes the distance from there to the selected point plus a
                // constant. For example, MinPoint.X 2 and left border 1 put the anchor at 3, and a
                // selected X of 7 gives colId = 4 + the constant.
                switch (block.blk_repeat_columns_along)
                {
                    case iea_blocks_vBlk_repeat_columns_along.X_axis:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                        {
                            blockBorderAnchor.X = blockOriginalBorderCube.MinPoint.X + block.blk_border_width_left;
                            colId = originalSelectedPoint.X - blockBorderAnchor.X + IntegerConstants.GetInteger(37604);
                        }
                        else
                        {
                            blockBorderAnchor.X = blockOriginalBorderCube.MaxPoint.X - block.blk_border_width_right;
                            colId = blockBorderAnchor.X - originalSelectedPoint.X + IntegerConstants.GetInteger(37608);
                        }
                        break;

                    case iea_blocks_vBlk_repeat_columns_along.Y_axis:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                        {
                            blockBorderAnchor.Y = blockOriginalBorderCube.MinPoint.Y + block.blk_border_width_top;
                            colId = originalSelectedPoint.Y - blockBorderAnchor.Y + IntegerConstants.GetInteger(37612);
                        }
                        else
                        {
                            blockBorderAnchor.Y = blockOriginalBorderCube.MaxPoint.Y - block.blk_border_width_bottom;
                            colId = blockBorderAnchor.Y - originalSelectedPoint.Y + IntegerConstants.GetInteger(37616);
                        }
                        break;

                    case iea_blocks_vBlk_repeat_columns_along.Z_axis:
                        if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                        {
                            blockBorderAnchor.Z = blockOriginalBorderCube.MinPoint.Z + block.blk_border_width_front;
                            colId = originalSelectedPoint.Z - blockBorderAnchor.Z + IntegerConstants.GetInteger(37620);
                        }
                        else
                        {
                            blockBorderAnchor.Z = blockOriginalBorderCube.MaxPoint.Z - block.blk_border_width_behind;
                            colId = blockBorderAnchor.Z - originalSelectedPoint.Z + IntegerConstants.GetInteger(37624);
                        }
                        break;
                }

                // Ensure that the selected point lies within the inner border of the block.
                if (Current.Intersects(blockOriginalOutlineCube, originalSelectedPoint))
                {
                    // The address is assigned before the comment is checked, so on the no-comment
                    // path callers still learn where the comment should be.
                    commentRangeString = Current.ConvertPointToExcelRange(modelCache, workbook, blockBorderAnchor, true);

                    Range commentCell = Current.GetExcelRange(commentRangeString, EmptyValues.DefaultFlags);

                    // A cell without a comment gives false, and in that case only
                    // commentRangeString is returned with a value.
                    if (commentCell.Comment == null)
                    {
                        id = null;
                        transactionLastUpdated = null;
                        field = null;
                        pendingChangeId = null;
                        return false;
                    }

                    // The whole comment text is handed over and split into its parts by
                    // GetFormattedCommentValues.
                    string allText = commentCell.Comment.Text();
                    // colId is passed as the column's sorting order, so the field returned belongs
                    // to the selected column, while id and both decimals come from the comment.
                    Current.GetFormattedCommentValues(modelCache, block, colId, allText, out id, out transactionLastUpdated, out pendingChangeId, out field);
                    return true;
                }

                // A point outside the inner border, for example on the block's border cells, gives
                // false with every out value null.
                id = null;
                transactionLastUpdated = null;
                field = null;
                pendingChangeId = null;
                commentRangeString = null;
                return false;
            }
            catch (Exception)
            {
                id = null;
                transactionLastUpdated = null;
                field = null;
                pendingChangeId = null;
                commentRangeString = null;
                return false;
            }
        }

        /// <summary>
        /// Format the id, transaction id, and pending change id into the comment's text.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="transactionLastUpdated">
        /// The transaction last updated.
        /// </param>
        /// <param name="pendingChangeId">
        /// The pending change id.
        /// </param>
        /// <returns>
        /// A formatted string representing the values.
        /// </returns>
        public string FormatCommentText(string id, string transactionLastUpdated, string pendingChangeId)
        {
            // The id, transaction and pending change id are passed to the template as arguments 0,
            // 1 and 2, in that order.
            return String.Format(StringConstants.GetString(60229), id , transactionLastUpdated, pendingChangeId);
        }

        /// <summary>
        /// Get the values stored in the comment of a row of a block, and the field of the column.
        /// </summary>
        /// <param name="modelCache">
        /// The model cache.
        /// </param>
        /// <param name="block">
        /// The block.
        /// </param>
        /// <param name="colId">
        /// The sorting order of the column.
        /// </param>
        /// <param name="commentText">
        /// The comment text.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="transactionLastUpdated">
        /// The transaction last updated.
        /// </param>
        /// <param name="pendingChangeId">
        /// The pending change id.
        /// </param>
        /// <param name="field">
        /// The field.
        /// </param>
        public void GetFormattedCommentValues(ModelCache modelCache, iea_blocks_v block, long colId, string commentText, out string id, out decimal? transactionLastUpdated, out decimal? pendingChangeId, out iea_fields_v field)
        {
            // The context ties the column lookup to this block and to colId, and it is used by the
            // query that selects the field at the end.
            FieldMatchContext fieldMatch = new FieldMatchContext();
            fieldMatch.Block = block;
            fieldMatch.SortingOrder = colId;

            // The separator array's size, the slot filled and the character used all come from
            // integer constants; any slot left unset holds '\0'.
            char[] separators = new char[IntegerConstants.GetInteger(37648)];
            separators[IntegerConstants.GetInteger(37652)] = (char)IntegerConstants.GetInteger(37656);
            // If the text splits into fewer parts than the highest index read below, indexing
            // throws IndexOutOfRangeException, which reaches the caller.
            string[] crossCommentSplit = commentText.Split(separators);
            // id and transactionLastUpdated are null only when both checked parts are empty.
            // Otherwise the transaction part must parse with Convert.ToDecimal, or a
            // FormatException is thrown.
            if (String.IsNullOrEmpty(crossCommentSplit[IntegerConstants.GetInteger(37660)]) && String.IsNullOrEmpty(crossCommentSplit[IntegerConstants.GetInteger(37664)]))
            {
                id = null;
                transactionLastUpdated = null;
            }
            else
            {
                id = crossCommentSplit[IntegerConstants.GetInteger(37668)];
                transactionLastUpdated = Convert.ToDecimal(crossCommentSplit[IntegerConstants.GetInteger(37672)]);
            }

            // The pending change id is handled separately from the id: an empty part gives null,
            // and any other text must be a valid decimal.
            if (!String.IsNullOrEmpty(crossCommentSplit[IntegerConstants.GetInteger(37676)]))
            {
                pendingChangeId = Convert.ToDecimal(crossCommentSplit[IntegerConstants.GetInteger(37680)]);
            }
            else
            {
                pendingChangeId = null;
            }
            List<iea_fields_v> fields = Current.GetFields(modelCache.Settings);
            IEnumerable<iea_fields_v> foundFields = from fld in fields where fieldMatch.HasSortingOrderInBlock(fld) select fld;
            // The first field whose sorting order in this block matches colId is returned, and
            // null is returned when none matches.
            field = foundFields.FirstOrDefault();
        }

        /// <summary>
        /// Remove the row that is specified as the start point from the block. Nothing is done while
        /// the model is in edit mode.
        /// </summary>
        /// <param name="workbook">
        /// The workbook.
        /// </param>
        /// <param name="block">
        /// The block containing the row.
        /// </param>
        /// <param name="desiredStartPoint">
        /// The desired starting point.
        /// </param>
        public void RemoveRowFromBlock(Workbook workbook, iea_blocks_v block, Point3d desiredStartPoint)
        {
            // Any exception from here on, including one raised by the protect and unprotect steps,
            // is swallowed by the catch at the end, so callers are never told that the removal
            // failed.
            try
            {
                // The edit-mode check reads this workbook's model cache, so a removal has no
                // effect while that model is being edited.
                ModelCache modelCache = Current.GetModelCache(workbook);

                // Only act when not in edit mode.
                if (!modelCache.EditMode)
                {
                    // The filter's Amount is not set here; it is filled through the out argument
                    // of TryGetRowMetadata and then used to find a matching pending change.
                    PendingChangeValueFilter pendingChangeFilter = new PendingChangeValueFilter();
                    // outerBorder is later passed to AdjustBlockDimensions next to the shrunk
                    // currentBlockCube, and that is why two cubes are kept.
                    Cube outerBorder = Current.GetOuterBorderFromBlock(block);
                    Cube currentBlockCube = outerBorder.Clone();
                    Cube innerBorder = Current.GetInnerBorderFromBlock(block);

                    // To remove, the point has to be within the inner block border to avoid simply deleting the entire sheet just by
                    // pointing at a sheet single content cell.
                    if (desiredStartPoint == null || !Current.Intersects(Current.GetInnerBorderFromBlock(block), desiredStartPoint))
                    {
                        // Returning here leaves the block and the pending changes untouched.
                        return;
                    }

                    // Shrink the block and narrow the inner border to the row of the start point.
                    switch (block.blk_repeat_rows_along)
                    {
                        // On the rows axis, Out_of_screen shrinks the block by moving its maximum
                        // down by a constant, and other directions raise its minimum. The inner
                        // border then collapses onto the start point's coordinate, so it spans one
                        // row across every column, for example X 4..10 with start X 7 becoming
                        // 7..7.
                        case iea_blocks_vBlk_repeat_rows_along.X_axis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                            {
                                currentBlockCube.MaxPoint.X = currentBlockCube.MaxPoint.X - IntegerConstants.GetInteger(37684);
                                innerBorder.MaxPoint.X = innerBorder.MinPoint.X = desiredStartPoint.X;
                            }
                            else
                            {
                                currentBlockCube.MinPoint.X = currentBlockCube.MinPoint.X + IntegerConstants.GetInteger(37688);
                                innerBorder.MaxPoint.X = innerBorder.MinPoint.X = desiredStartPoint.X;
                            }
                            break;

                        case iea_blocks_vBlk_repeat_rows_along.Y_axis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                            {
                                currentBlockCube.MaxPoint.Y = currentBlockCube.MaxPoint.Y - IntegerConstants.GetInteger(37692);
                                innerBorder.MaxPoint.Y = innerBorder.MinPoint.Y = desiredStartPoint.Y;
                            }
                            else
                            {
                                currentBlockCube.MinPoint.Y = currentBlockCube.MinPoint.Y + IntegerConstants.GetInteger(37696);
                                innerBorder.MaxPoint.Y = innerBorder.MinPoint.Y = desiredStartPoint.Y;
                            }
                            break;

                        case iea_blocks_vBlk_repeat_rows_along.Z_axis:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Out_of_screen)
                            {
                                currentBlockCube.MaxPoint.Z = currentBlockCube.MaxPoint.Z - IntegerConstants.GetInteger(37700);
                                innerBorder.MaxPoint.Z = innerBorder.MinPoint.Z = desiredStartPoint.Z;
                            }
                            else
                            {
                                currentBlockCube.MinPoint.Z = currentBlockCube.MinPoint.Z + IntegerConstants.GetInteger(37704);
                                innerBorder.MaxPoint.Z = innerBorder.MinPoint.Z = desiredStartPoint.Z;
                            }
                            break;
                    }

                    // Retrieve the range of the row to remove.
                    string commentRangeString = Current.ConvertCubeToExcelRange(modelCache, workbook, innerBorder, true);
                    // This range covers only the chosen row, and its point lets TryGetRowMetadata
                    // find the row's comment.
                    Range range = Current.GetExcelRange(commentRangeString, EmptyValues.DefaultFlags);
                    Point3d selectedPoint = new Point3d(innerBorder.MinPoint.X, innerBorder.MinPoint.Y, innerBorder.MinPoint.Z);
                    switch (block.blk_repeat_columns_along)
                    {
                        case iea_blocks_vBlk_repeat_columns_along.X_axis:
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                            {
                                selectedPoint.X = innerBorder.MinPoint.X;
                            }
                            else
                            {
                                selectedPoint.X = innerBorder.MaxPoint.X;
                            }
                            break;

                        case iea_blocks_vBlk_repeat_columns_along.Y_axis:
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                            {
                                selectedPoint.Y = innerBorder.MinPoint.Y;
                            }
                            else
                            {
                                selectedPoint.Y = innerBorder.MaxPoint.Y;
                            }
                            break;

                        case iea_blocks_vBlk_repeat_columns_along.Z_axis:
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Out_of_screen)
                            {
                                selectedPoint.Z = innerBorder.MinPoint.Z;
                            }
                            else
                            {
                                selectedPoint.Z = innerBorder.MaxPoint.Z;
                            }
                            break;
                    }

                    string id;
                    decimal? transactionLastUpdated;
                    iea_fields_v field;
                    string commentRange;

                    // The pending change id is written straight into pendingChangeFilter.Amount.
                    // When this returns false no pending change is touched, but the block is still
                    // resized below.
                    if (Current.TryGetRowMetadata(workbook, modelCache, block, range, out id, out transactionLastUpdated, out pendingChangeFilter.Amount, out field, out commentRange))
                    {
                        // The first pending change whose amount matches the comment's pending
                        // change id is taken; none matches when that id was null or unknown.
                        List<iea_pending_changes_v> pendingChanges = Current.GetPendingChanges(modelCache.Settings);
                        IEnumerable<iea_pending_changes_v> foundPendingChanges = from pc in pendingChanges where pendingChangeFilter.MatchesAmount(pc) select pc;
                        iea_pending_changes_v pendingChange = foundPendingChanges.FirstOrDefault();

                        // If there is no pending change yet, register a deletion.
                        if (pendingChange == null)
                        {
                            // A row with no pending change gets a new Delete entry carrying its
                            // id. Convert.ToInt64 rounds the decimal transaction to the nearest
                            // integer, with ties going to the even value, so 12.5 becomes 12. A
                            // null transaction throws here and the block is not resized.
                            pendingChange = Current.AddPendingChange(modelCache.Settings, block);
                            pendingChange.pce_action = iea_pending_changes_vPce_action.Delete;
                            pendingChange.pce_pk_value = id;
                            pendingChange.pce_transaction_last_updated = Convert.ToInt64(transactionLastUpdated.Value);
                        }
                        else
                        {
                            // An insert that was never saved is simply removed.
                            if (pendingChange.pce_action == iea_pending_changes_vPce_action.Insert && pendingChange.pce_pk_value == null)
                            {
                                // The row is never marked Delete here; the pending insert itself
                                // is deleted.
                                Current.DeletePendingChange(modelCache.Settings, pendingChanges, pendingChange);
                            }
                            else
                            {
                                // Turning an existing change into a Delete stamps the current
                                // user, host and local time.
                                pendingChange.pce_last_changed_by = Current.UserNameWithDomain;
                                pendingChange.pce_last_changed_on = Current.FullHostName;
                                pendingChange.pce_last_date_of_change = DateTime.Now;
                                pendingChange.pce_action = iea_pending_changes_vPce_action.Delete;

                                // Delete all changed fields of the pending change.
                                List<iea_changed_fields_v> changedFields = Current.GetChangedFields(modelCache.Settings);
                                // Only changed fields that belong to this pending change's pce_id
                                // are selected.
                                IEnumerable<iea_changed_fields_v> foundChangedFields = from cf in changedFields where cf.pce_id == pendingChange.pce_id select cf;
                                // The query is read into an array first because the loop passes
                                // changedFields to DeleteChangedField, so the lazy query no longer
                                // depends on that list while deletions happen.
                                iea_changed_fields_v[] fieldsToDelete = foundChangedFields.ToArray();
                                foreach (iea_changed_fields_v recordToDelete in fieldsToDelete)
                                {
                                    Current.DeleteChangedField(modelCache.Settings, changedFields, recordToDelete);
                                }
                            }
                        }
                    }

                    // An exception between here and the reset still protects the workbook again
                    // and clears SystemCurrentlyWorking before it reaches the catch below.
                    Current.SystemCurrentlyWorking = true;
                    try
                    {
                        Current.UnprotectWorkbook(workbook);
                        // Every block is passed together with the old outer border, the shrunk
                        // cube and the start point, so the resize can be worked out from both
                        // sizes of this block.
                        Current.AdjustBlockDimensions(modelCache, workbook, Current.GetBlocks(modelCache.Settings), block, outerBorder, currentBlockCube, desiredStartPoint);
                    }
                    finally
                    {
                        try
                        {
                            Current.ProtectWorkbook(workbook);
                        }
                        finally
                        {
                            Current.SystemCurrentlyWorking = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Might not exist anymore, considered risk.
            }
        }
    }
}

/*
 * Works out how blocks of cells repeat and where that repetition starts, using three-dimensional
 * cubes and points, and adds two Excel queries. DetermineRepeatRows derives a repeat axis and
 * direction from how a block's cube changed. GetRepeatedBlockPoint and GetBlockOrigin turn an axis
 * and direction into a start point on one face of a cube, optionally inset by the block's border
 * widths. The cube helpers compare extents, test containment and overlap with inclusive bounds,
 * translate cubes and compute offset vectors, so a cube can be moved by the vector between two
 * points. EvaluateFormula and HasContent query the workbook through Excel interop and trace how
 * long they took, and none of the methods keep state of their own.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using Draritix.Producer.Windows.Forms;
using System.Diagnostics;
using System.Windows.Forms;
namespace Draritix.Producer.Control
{
    public partial class Utility : UtilityBase
    {
        #region Internal Methods
        

        /// <summary>
        /// Chooses the repeat axis and direction by comparing a block's original cube with its
        /// resized one; the compiler ensures both out parameters are set on every path that
        /// returns, and an exception with a localized message is thrown when no axis shows a
        /// difference.
        /// </summary>
        private void DetermineRepeatRows(Cube originalArea, Cube newArea,
            out iea_blocks_vBlk_repeat_rows_along repeat_row_along,
            out iea_blocks_vBlk_repeat_rows_direction repeat_rows_direction)
        {
            bool XEqual = originalArea.Width == newArea.Width;
            bool YEqual = originalArea.Height == newArea.Height;
            bool ZEqual = originalArea.Depth == newArea.Depth;

            // When at least one dimension kept its size, the first changed size in the order
            // width, height, depth decides the axis, and its sign decides the direction. Example:
            // width 5 becoming 8 gives deltaWidth 3, so horizontal and Right; width unchanged and
            // height 6 becoming 4 gives deltaHeight -2, so vertical and Top.
            if (XEqual || YEqual || ZEqual)
            {
                long deltaWidth = newArea.Width - originalArea.Width;
                long deltaHeight = newArea.Height - originalArea.Height;
                long deltaDepth = newArea.Depth - originalArea.Depth;

                if (deltaWidth != 0)
                {
                    repeat_row_along = iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Hor;
                    if (deltaWidth > 0)
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Right;
                    }
                    else
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Left;
                    }
                }
                else if (deltaHeight != 0)
                {
                    repeat_row_along = iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Vert;
                    if (deltaHeight > 0)
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Bottom;
                    }
                    else
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Top;
                    }
                }
                else if (deltaDepth != 0)
                {
                    repeat_row_along = iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Dpth;
                    if (deltaDepth > 0)
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Behind;
                    }
                    else
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Front;
                    }
                }
                else
                {
                    // Reached when width, height and depth are all unchanged, which the outer
                    // condition lets through.
                    throw new Exception(UITexts.resourceManager.GetString("error_unapproved_block_dimension_change"));
                }
            }
            else
            {
                // When every dimension changed, the shift of the minimum corner decides instead,
                // computed as original minus new, so a positive value means the new cube starts at
                // a lower coordinate. Example: MinPoint.X 10 becoming 7 gives deltaMinX 3, so
                // horizontal and Right; X unchanged and MinPoint.Y 4 becoming 9 gives -5, so
                // vertical and Top.
                long deltaMinX = originalArea.MinPoint.X - newArea.MinPoint.X;
                long deltaMinY = originalArea.MinPoint.Y - newArea.MinPoint.Y;
                long deltaMinZ = originalArea.MinPoint.Z - newArea.MinPoint.Z;
                if (deltaMinX != 0)
                {
                    repeat_row_along = iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Hor;
                    if (deltaMinX > 0)
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Right;
                    }
                    else
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Left;
                    }
                }
                else if (deltaMinY != 0)
                {
                    repeat_row_along = iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Vert;
                    if (deltaMinY > 0)
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Bottom;
                    }
                    else
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Top;
                    }
                }
                else if (deltaMinZ != 0)
                {
                    repeat_row_along = iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Dpth;
                    if (deltaMinZ > 0)
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Behind;
                    }
                    else
                    {
                        repeat_rows_direction = iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Front;
                    }
                }
                else
                {
                    // Reached when all three dimensions changed but the minimum corner stayed
                    // where it was.
                    throw new Exception(UITexts.resourceManager.GetString("error_unapproved_block_dimension_change"));
                }
            }
        }

        /// <summary>
        /// Evaluate if a named range exists.
        /// </summary>
        /// <param name="aWorkbook">Workbook containing the named range.</param>
        /// <param name="aRangeName">Name of the named range.</param>
        /// <returns>true when it exists.</returns>
        private bool EvaluateFormula(Workbook aWorkbook, string aRangeName)
        {
            // Wall-clock time is taken around the Evaluate call and is used only for the trace
            // output below.
            DateTime beginMoment = DateTime.Now;

            // The name is inserted unquoted into ISREF, so the workbook evaluates it as a formula
            // reference; a name Totals becomes the text ISREF(Totals). The value Evaluate returns
            // is converted to bool on assignment.
            bool result = aWorkbook.Application.Evaluate(
                String.Format("ISREF({0})", aRangeName));

            TimeSpan duration = DateTime.Now - beginMoment;
            // The elapsed milliseconds are compared with a configured limit read through
            // ConfigurationProducer.GetLong.
            if (duration.TotalMilliseconds > ConfigurationProducer.GetLong(IVLB_ID.IVLB_00037))
            {
                Trace.WriteLine(String.Format("Evaluate takes {0} ms.", duration.TotalMilliseconds));
            }
            else
            {
                Trace.WriteLine(String.Format("Evaluate takes {0} ms.", duration.TotalMilliseconds));
            }

            return result;
        }

        /// <summary>
        /// Evaluate if a range contains non-trivial values.
        /// </summary>
        /// <param name="aSheetDesignRange">Range to inspect.</param>
        /// <returns>true when one of the cells contain something else than a null, empty string or null reference.</returns>
        private bool HasContent(Range aSheetDesignRange)
        {
            DateTime beginMoment = DateTime.Now;

            bool result = false;

            object[,] namesDesign;
            // Excel returns Value2 as a two-dimensional array with lower bounds of 1 for a
            // multi-cell range, but as a single value for one cell. The single value is therefore
            // wrapped so the loop below can index both cases the same way.
            if (aSheetDesignRange.Value2 is object[,])
            {
                namesDesign = aSheetDesignRange.Value2;
            }
            else
            {
                // Array.CreateInstance with lower bounds of 1 gives the index [1,1], matching
                // Excel's arrays; a plain new object[1,1] would start at index 0.
                namesDesign = (object[,])System.Array.CreateInstance(typeof(object), new int[] { 1, 1 }, new int[] { 1, 1 });
                namesDesign[1, 1] = aSheetDesignRange.Value2;
            }

            // The loop bounds come from the range's row and column counts, which match the array's
            // extents because both start at index 1.
            int rows = aSheetDesignRange.Rows.Count;
            int cols = aSheetDesignRange.Columns.Count;

            for (int rowIndex = 1; rowIndex <= rows; rowIndex += 1)
            {
                for (int colIndex = 1; colIndex <= cols; colIndex += 1)
                {
                    // A cell counts as empty when its value is null or its string form is empty.
                    // The first cell with any other value sets the result and both loops stop.
                    // Example: in a 2x3 range whose only value is 0 at [2,1], the method returns
                    // true, since 0 prints as "0".
                    object usabelItem = namesDesign[rowIndex, colIndex];

                    if (usabelItem == null && usabelItem == null)
                    {
                        continue;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(usabelItem.ToString()))
                        {
                            continue;
                        }
                    }

                    result = true;
                    break;
                }

                if (result)
                {
                    break;
                }
            }

            // The trace reports the range's cell count together with the outcome.
            if (result)
            {
                Trace.WriteLine(String.Format(
                    "Range with {0} cells contains something.", aSheetDesignRange.Cells.Count));
            }
            else
            {
                Trace.WriteLine(String.Format(
                    "Range with {0} cells does not contain anything.", aSheetDesignRange.Cells.Count));
            }
            
            // The timing works as in EvaluateFormula, but here it measures the whole scan,
            // including the Value2 read and the trace calls.
            TimeSpan duration = DateTime.Now - beginMoment;
            if (duration.TotalMilliseconds > ConfigurationProducer.GetLong(IVLB_ID.IVLB_00037))
            {
                Trace.WriteLine(String.Format("Evaluate takes {0} ms.", duration.TotalMilliseconds));
            }
            else
            {
                Trace.WriteLine(String.Format("Evaluate takes {0} ms.", duration.TotalMilliseconds));
            }

            return result;
        }
        #endregion Internal Methods

        #region Query helpers

        /// <summary>
        /// Provides whether a block contains all points.
        /// </summary>
        /// <param name="aBlock">The block</param>
        /// <param name="aPoint">The point</param>
        /// <returns>true when the point is within the blocks area.</returns>
        public Boolean Intersects(
            iea_blocks_v aBlock,
            Point3d aPoint)
        {
            // The point becomes a zero-size cube with both corners on it, and the test is handed
            // to Current's overload that takes a block and a cube.
            return Current.Intersects(aBlock, new Cube(aPoint,aPoint));
        }

        /// <summary>
        /// Provides whether a cube contains all points.
        /// </summary>
        /// <param name="aCube">The cube</param>
        /// <param name="aPoint">The point</param>
        /// <returns>true when the point is within the cube.</returns>
        public Boolean Intersects(
            Cube aCube,
            Point3d aPoint)
        {
            // Containment is inclusive on each axis, so a point on a face or edge counts as
            // inside. Example: cube (0,0,0)-(10,10,10) with point (10,5,0) gives true, while point
            // (11,5,0) gives false.
            return
                aPoint.X <= aCube.MaxPoint.X &&
                aCube.MinPoint.X <= aPoint.X &&
                aPoint.Y <= aCube.MaxPoint.Y &&
                aCube.MinPoint.Y <= aPoint.Y &&
                aPoint.Z <= aCube.MaxPoint.Z &&
                aCube.MinPoint.Z <= aPoint.Z;
        }

        /// <summary>
        /// Provides whether two cubes intersect.
        /// </summary>
        /// <param name="aCube1">Cube 1</param>
        /// <param name="aCube2">Cube 2</param>
        /// <returns>true when the cubes intersect.</returns>
        Boolean CubesOverlap(
            Cube aCube1,
            Cube aCube2)
        {
            // Two cubes overlap when their intervals overlap on each of the three axes. The bounds
            // are inclusive, so cubes that only touch count as overlapping. Example: X ranges 0..5
            // and 5..9 overlap, while 0..4 and 5..9 do not.
            return
                aCube1.MinPoint.X <= aCube2.MaxPoint.X &&
                aCube2.MinPoint.X <= aCube1.MaxPoint.X &&
                aCube1.MinPoint.Y <= aCube2.MaxPoint.Y &&
                aCube2.MinPoint.Y <= aCube1.MaxPoint.Y &&
                aCube1.MinPoint.Z <= aCube2.MaxPoint.Z &&
                aCube2.MinPoint.Z <= aCube1.MaxPoint.Z;
        }

        #endregion Query helpers

        #region Point helpers

        /// <summary>
        /// Weigh the distance between two points
        /// </summary>
        /// <param name="aPoint1">Point 1</param>
        /// <param name="aPoint2">Point 2</param>
        /// <returns>greater if way apart.</returns>
        private long SumOfDifferences(
            Point3d aPoint1,
            Point3d aPoint2)
        {
            // The result is the signed sum of the per-axis differences from point 1 to point 2, so
            // moves in opposite directions cancel. Example: (1,2,3) to (4,6,3) gives 3+4+0 = 7,
            // while (0,0,0) to (5,-5,0) gives 0.
            return aPoint2.X - aPoint1.X + aPoint2.Y - aPoint1.Y + aPoint2.Z - aPoint1.Z;
        }

        /// <summary>
        /// Provides the point in a cube where repetition starts, using specified repeats.
        /// </summary>
        /// <param name="aCube">The area to start.</param>
        /// <param name="aBlock">The block to inspect for border values.</param>
        /// <param name="aRepeatsAlong">The ordering to use.</param>
        /// <param name="aDirection">The positive or negative direction.</param>
        /// <param name="addWidthDepthFrame">true when the width and depth frame need to be used for determining the point, false when only space within the block is to be used.</param>
        /// <returns>A point.</returns>
        private Point3d GetRepeatedBlockPoint(
            Cube aCube,
            iea_blocks_v aBlock,
            iea_blocks_vBlk_repeat_rows_along aRepeatsAlong,
            iea_blocks_vBlk_repeat_rows_direction aDirection,
            bool addWidthDepthFrame)
        {
            // The axis picks the coordinate to move and the direction picks the face. Right,
            // Bottom and Behind use the maximum side minus the matching border width; any other
            // direction uses the minimum side plus the opposite border. The other two coordinates
            // stay at MinPoint, and when addWidthDepthFrame is true the border counts as 0, so the
            // point lies on the cube's face. Example: X from 0 to 20, right border 2, Right, false
            // gives X 18.
            switch (aRepeatsAlong)
            {
                case iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Hor:
                    switch (aDirection)
                    {
                        case iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Right:
                            return new Point3d(aCube.MaxPoint.X - (addWidthDepthFrame ? 0 : aBlock.blk_border_width_right), aCube.MinPoint.Y, aCube.MinPoint.Z);
                        default:
                            return new Point3d(aCube.MinPoint.X + (addWidthDepthFrame ? 0 : aBlock.blk_border_width_left), aCube.MinPoint.Y, aCube.MinPoint.Z);
                    }
                case iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Vert:
                    switch (aDirection)
                    {
                        case iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Bottom:
                            return new Point3d(aCube.MinPoint.X, aCube.MaxPoint.Y - (addWidthDepthFrame ? 0 : aBlock.blk_border_width_bottom), aCube.MinPoint.Z);
                        default:
                            return new Point3d(aCube.MinPoint.X, aCube.MinPoint.Y + (addWidthDepthFrame ? 0 : aBlock.blk_border_width_top), aCube.MinPoint.Z);
                    }
                case iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Dpth:
                    switch (aDirection)
                    {
                        case iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Behind:
                            return new Point3d(aCube.MinPoint.X, aCube.MinPoint.Y, aCube.MaxPoint.Z - (addWidthDepthFrame ? 0 : aBlock.blk_border_width_behind));
                        default:
                            return new Point3d(aCube.MinPoint.X, aCube.MinPoint.Y, aCube.MinPoint.Z + (addWidthDepthFrame ? 0 : aBlock.blk_border_width_front));
                    }
                default: // Ignore.
                    break;
            }
            // Reached only for an axis value not handled above, in which case callers receive
            // null.
            return null;
        }

        /// <summary>
        /// Provides the origin point of a block, using its repeats.
        /// </summary>
        /// <param name="aCube">The area to start.</param>
        /// <param name="aBlock">The block to inspect for border values.</param>
        /// <param name="aAddWidthDepthFrame">true when the width and depth frame also needs to be handled in positioning.</param>
        /// <returns>A point.</returns>
        private Point3d GetBlockOrigin(
            Cube aCube,
            iea_blocks_v aBlock,
            bool aAddWidthDepthFrame)
        {
            // Uses the same face selection as GetRepeatedBlockPoint, but reads the axis and
            // direction from the block's own settings, and the explicit case is reversed. Left,
            // Top and Front go to the minimum side plus border, and any other direction goes to
            // the maximum side minus border. So for a horizontal axis whose direction is neither
            // Left nor Right, this method returns the maximum X while GetRepeatedBlockPoint
            // returns the minimum X.
            switch (aBlock.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Hor:
                    switch (aBlock.blk_repeat_rows_direction)
                    {
                        case iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Left:
                            return new Point3d(aCube.MinPoint.X + (aAddWidthDepthFrame ? 0 : aBlock.blk_border_width_left), aCube.MinPoint.Y, aCube.MinPoint.Z);
                        default:
                            return new Point3d(aCube.MaxPoint.X - (aAddWidthDepthFrame ? 0 : aBlock.blk_border_width_right), aCube.MinPoint.Y, aCube.MinPoint.Z);
                    }
                case iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Vert:
                    switch (aBlock.blk_repeat_rows_direction)
                    {
                        case iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Top:
                            return new Point3d(aCube.MinPoint.X, aCube.MinPoint.Y + (aAddWidthDepthFrame ? 0 : aBlock.blk_border_width_top), aCube.MinPoint.Z);
                        default:
                            return new Point3d(aCube.MinPoint.X, aCube.MaxPoint.Y - (aAddWidthDepthFrame ? 0 : aBlock.blk_border_width_bottom), aCube.MinPoint.Z);
                    }
                case iea_blocks_vBlk_repeat_rows_along.iea_blocks_vBlk_repeat_rows_along_Dpth:
                    switch (aBlock.blk_repeat_rows_direction)
                    {
                        case iea_blocks_vBlk_repeat_rows_direction.iea_blocks_vBlk_repeat_rows_direction_Front:
                            return new Point3d(aCube.MinPoint.X, aCube.MinPoint.Y, aCube.MinPoint.Z + (aAddWidthDepthFrame ? 0 : aBlock.blk_border_width_front));
                        default:
                            return new Point3d(aCube.MinPoint.X, aCube.MinPoint.Y, aCube.MaxPoint.Z - (aAddWidthDepthFrame ? 0 : aBlock.blk_border_width_behind));
                    }
                default: // Ignore.
                    break;
            }

            // Returns null when the block's axis value matches none of the three axes.
            return null;
        }

        #endregion Point helpers

        #region Cube helpers

        /// <summary>
        /// Determine if a cube has equal dimensions as another cube.
        /// </summary>
        /// <param name="aOriginal">The cube of the original range.</param>
        /// <param name="anew">The cube of the new range.</param>
        /// <returns>true when both width, height and depth are equal.</returns>
        private Boolean HaveSameSize(
            Cube aOriginal,
            Cube anew)
        {
            // Extents are compared as MaxPoint minus MinPoint on each axis, so position does not
            // matter. Example: (0,0,0)-(4,2,1) and (10,10,10)-(14,12,11) both have extents 4, 2
            // and 1, so they compare equal.
            return
                (aOriginal.MaxPoint.X - aOriginal.MinPoint.X) == (anew.MaxPoint.X - anew.MinPoint.X) &&
                (aOriginal.MaxPoint.Y - aOriginal.MinPoint.Y) == (anew.MaxPoint.Y - anew.MinPoint.Y) &&
                (aOriginal.MaxPoint.Z - aOriginal.MinPoint.Z) == (anew.MaxPoint.Z - anew.MinPoint.Z);
        }

        /// <summary>
        /// Shifts the origin of a cube.
        /// </summary>
        /// <param name="aCube">The cube to shift.</param>
        /// <param name="aDirection">The direction</param>
        /// <returns>A new cube.</returns>
        private Cube OffsetCube(
            Cube aCube,
            Point3d aDirection)
        {
            // Both corners move by the same vector, so the result keeps the input's extents and
            // HaveSameSize with the input holds. Example: (0,0,0)-(4,2,1) offset by (10,0,-1)
            // gives (10,0,-1)-(14,2,0).
            return new Cube(
                new Point3d(
                    aCube.MinPoint.X + aDirection.X,
                    aCube.MinPoint.Y + aDirection.Y,
                    aCube.MinPoint.Z + aDirection.Z),
                new Point3d(
                    aCube.MaxPoint.X + aDirection.X,
                    aCube.MaxPoint.Y + aDirection.Y,
                    aCube.MaxPoint.Z + aDirection.Z)
                    );
        }

        /// <summary>
        /// Compute the difference between two points.
        /// </summary>
        /// <param name="aPoint1">Point 1</param>
        /// <param name="aPoint2">Point 2</param>
        /// <returns>Offset to arrive in Point 2..</returns>
        private Point3d VectorBetween(
            Point3d aPoint1,
            Point3d aPoint2)
        {
            // The result is point 2 minus point 1 on each axis, so adding it to point 1 gives
            // point 2, and passing it to OffsetCube moves a cube by that offset. Example: (1,2,3)
            // to (4,6,3) gives (3,4,0).
            return new Point3d(aPoint2.X - aPoint1.X, aPoint2.Y - aPoint1.Y, aPoint2.Z - aPoint1.Z);
        }
        #endregion Cube helpers
    }
}

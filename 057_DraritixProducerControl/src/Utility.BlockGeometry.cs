/*
 * Geometry helpers for blocks laid out on Excel worksheets, where each block is an axis-aligned
 * box described by a Cube with long MinPoint and MaxPoint corners. They choose the axis and
 * direction in which a block moves or resizes, test overlap between blocks, cubes and points,
 * compute move vectors and translated cubes, and find the anchor point at a block edge with its
 * borders taken off. Two overloads check whether an Excel range holds data, one through a COUNTA
 * formula and one by scanning cell values, and both log how long the check took. The methods share
 * no state beyond their arguments, and each one first rejects null inputs with a
 * DraritixSystemException carrying its own code.
 */
using System;

using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Office;

using Microsoft.Office.Interop.Excel;

using Draritix.Producer.Control.Integration;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Control utility functions.
    /// </summary>
    public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        /// <summary>
        /// Determines the move direction.
        /// </summary>
        private void GetMoveDataPointBlockDirection(GlobalState owner, ExecutionOptions executionOptions, Cube currentCube, Cube desiredCube, out iea_blocks_vBlk_repeat_rows_along repeatRowsAlong, out iea_blocks_vBlk_repeat_rows_direction repeatRowsDirection)
        {
            // Picks one axis and direction from two cubes; the out values are assigned on every
            // path that does not throw. A size change takes priority over a position change, and
            // within each case the axes are tried in the fixed order width, height, depth, so only
            // the first differing axis counts.
            if (currentCube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty100", "Current cube cannot be null.");
            }

            if (desiredCube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty101", "Desired cube cannot be null.");
            }

            if (currentCube.Width != desiredCube.Width ||
                currentCube.Height != desiredCube.Height ||
                currentCube.Depth != desiredCube.Depth)
            {
                // Resize case: the delta is desired minus current, so growth is positive. For
                // example, width 5 to width 8 gives dx = 3, which yields Width and MinusPlus;
                // width 8 to 5 gives dx = -3 and PlusMinus.
                long dx = desiredCube.Width - currentCube.Width;
                long dy = desiredCube.Height - currentCube.Height;
                long dz = desiredCube.Depth - currentCube.Depth;

                if (dx != 0)
                {
                    repeatRowsAlong = iea_blocks_vBlk_repeat_rows_along.Width;

                    // A strictly positive delta maps to MinusPlus and a negative one to PlusMinus;
                    // zero never reaches here because the enclosing test requires a non-zero
                    // delta.
                    if (dx > 0)
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.MinusPlus;
                    }
                    else
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.PlusMinus;
                    }
                }
                else
                if (dy != 0)
                {
                    repeatRowsAlong = iea_blocks_vBlk_repeat_rows_along.Height;

                    if (dy > 0)
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.MinusPlus;
                    }
                    else
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.PlusMinus;
                    }
                }
                else
                if (dz != 0)
                {
                    repeatRowsAlong = iea_blocks_vBlk_repeat_rows_along.Depth;

                    if (dz > 0)
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.MinusPlus;
                    }
                    else
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.PlusMinus;
                    }
                }
                else
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty011",
                        DataContext.Current.Translations.fenladex_control_indeterminate_move_direction);
                }
            }
            else
            {
                // Same-size case: only the position differs, and the delta here is current minus
                // desired, the reverse of the resize case. A block whose MinPoint.X moves from 10
                // to 7 gives dx = 3, which yields Width and MinusPlus; moving from 7 to 10 gives
                // PlusMinus.
                long dx = currentCube.MinPoint.X - desiredCube.MinPoint.X;
                long dy = currentCube.MinPoint.Y - desiredCube.MinPoint.Y;
                long dz = currentCube.MinPoint.Z - desiredCube.MinPoint.Z;

                if (dx != 0)
                {
                    repeatRowsAlong = iea_blocks_vBlk_repeat_rows_along.Width;

                    if (dx > 0)
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.MinusPlus;
                    }
                    else
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.PlusMinus;
                    }
                }
                else
                if (dy != 0)
                {
                    repeatRowsAlong = iea_blocks_vBlk_repeat_rows_along.Height;

                    if (dy > 0)
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.MinusPlus;
                    }
                    else
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.PlusMinus;
                    }
                }
                else
                if (dz != 0)
                {
                    repeatRowsAlong = iea_blocks_vBlk_repeat_rows_along.Depth;

                    if (dz > 0)
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.MinusPlus;
                    }
                    else
                    {
                        repeatRowsDirection = iea_blocks_vBlk_repeat_rows_direction.PlusMinus;
                    }
                }
                else
                {
                    // Both cubes match in size and MinPoint, so no direction can be derived; the
                    // user-facing message comes from the translations of the current DataContext.
                    throw new ValidationException(owner, executionOptions, "itgenuty012",
                        DataContext.Current.Translations.fenladex_control_indeterminate_move_direction);
                }
            }
        }

        /// <summary>
        /// Checks if the current range has values.
        /// </summary>
        private bool IsRangeWithValue(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, String range)
        {
            // Asks Excel itself to count the non-empty cells, which avoids copying cell values
            // into .NET; the range text is inserted as-is into the formula, so it must be an
            // address Excel can evaluate.
            if (workbook == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty102", "Workbook cannot be null.");
            }

            if (string.IsNullOrEmpty(range))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty103", "Range cannot be null or empty.");
            }

            DateTime start = DateTime.UtcNow;
            // Evaluate returns an untyped COM value; the dynamic cast lets the comparison with 0
            // bind at run time to whatever numeric type Excel returned. Any count above zero means
            // the range holds data.
            bool result = (dynamic)workbook.Application.Evaluate(StringifyFormat.FormatSafe("=COUNTA({0})", range)) > 0;

            var delta = (DateTime.UtcNow - start);

            // Calls slower than one second are logged as a warning and faster ones at debug level;
            // both entries carry the duration in milliseconds, truncated to int.
            if (delta.TotalMilliseconds > 1000)
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("POSSIBLE PROBLEM: Determining range contains data took {0:N0} ms.", delta.TotalMilliseconds), "itgenuct210"
                    , durationMs: (int) delta.TotalMilliseconds, loggingLevel:LoggingLevel.Warning);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Determining range contains data took {0:N0} ms.", delta.TotalMilliseconds), "itgenuct211"
                    , durationMs: (int) delta.TotalMilliseconds, loggingLevel:LoggingLevel.Debug);
            }

            return result;
        }

        /// <summary>
        /// Checks if the current range has values.
        /// </summary>
        private bool IsRangeWithValue(GlobalState owner, ExecutionOptions executionOptions, Range range)
        {
            // Reads the cell values through COM and scans them in .NET, returning true as soon as
            // one cell holds a value.
            if (range == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty104", "Range cannot be null.");
            }

            DateTime start = DateTime.UtcNow;
            bool result = false;

            // Value2 is a 1-based object[,] for a multi-cell range, but a single cell yields its
            // scalar value instead.
            dynamic rv = range.Value2;

            object[,] rangeData;
            if (rv is System.Object[,])
            {
                rangeData = (System.Object[,]) rv;
            }
            else
            {
                // Wraps a scalar in a 1x1 array whose lower bounds are 1, so the loop below can
                // use the same 1-based indices whatever the range shape.
                rangeData = (System.Object[,]) System.Array.CreateInstance(typeof(object), new int[] { 1, 1 }, new int[] { 1, 1 });
                rangeData[1, 1] = rv;
            }

            // Row and column counts come from the range, which keeps the indices within the bounds
            // of the Value2 array.
            long rows = range.Rows.Count;
            int columns = range.Columns.Count;
            for (long row = 1; row <= rows; row++)
            {
                for (int column = 1; column <= columns; column++)
                {
                    var cell = rangeData[row, column];
                    // A cell counts as filled whenever its value is non-null; the first such cell
                    // sets the result and stops the inner loop.
                    if (cell != null || (cell is System.String && !string.IsNullOrEmpty((string)cell)))
                    {
                        result = true;
                        break;
                    }
                }

                // Leaves the row loop as well once a value is found, so the scan stops at the
                // first filled cell in row-major order.
                if (result)
                {
                    break;
                }
            }

            if (result)
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Found boilerplate text."), "itgenuct212"
                    , loggingLevel: LoggingLevel.Debug);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Did not find boilerplate text."), "itgenuct213"
                    , loggingLevel: LoggingLevel.Debug);
            }

            // The measured time here also covers the debug log writes above, not just the scan.
            var delta = (DateTime.UtcNow - start);

            if (delta.TotalMilliseconds > 1000)
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("POSSIBLE PROBLEM: Determining range contains date took {0:N0} ms.", delta.TotalMilliseconds), "itgenuct214"
                    , durationMs: (int)delta.TotalMilliseconds, loggingLevel: LoggingLevel.Warning);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Determining range contains date took {0:N0} ms.", delta.TotalMilliseconds), "itgenuct215"
                    , durationMs: (int)delta.TotalMilliseconds, loggingLevel: LoggingLevel.Debug);
            }
            return result;
        }

        /// <summary>
        /// Does the cube and block overlap?
        /// </summary>
        public bool Intersects(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, Point3d point)
        {
            // Tests a single point against a block's current extent by turning the point into a
            // zero-size cube.
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty105", "Block cannot be null.");
            }

            if (point == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty106", "Point cannot be null.");
            }

            // A cube whose min and max corners are both the point, tied to the block, makes the
            // block-versus-cube overlap test do the work.
            return Intersects(owner, executionOptions, block, new Cube(point, point, block));
        }

        /// <summary>
        /// Does the cube and point overlap?
        /// </summary>
        public bool IsCubeIntersectingWithPoint(GlobalState owner, ExecutionOptions executionOptions, Cube cube, Point3d point)
        {
            // Inclusive bounds test on every axis, so a point on a face, edge or corner of the
            // cube counts as inside.
            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty107", "Cube cannot be null.");
            }

            if (point == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty108", "Point cannot be null.");
            }

            // For example, with cube X from 2 to 6, the X values 2 and 6 both pass, while 7 fails.
            return (point.X <= cube.MaxPoint.X && cube.MinPoint.X <= point.X) &&
                   (point.Y <= cube.MaxPoint.Y && cube.MinPoint.Y <= point.Y) &&
                   (point.Z <= cube.MaxPoint.Z && cube.MinPoint.Z <= point.Z);
        }

        /// <summary>
        /// Does the cube and block overlap?
        /// </summary>
        public bool Intersects(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, Cube cube)
        {
            // Compares the block's stored current bounds, not a Cube built from it, against the
            // cube.
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty109", "Block cannot be null.");
            }

            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty110", "Cube cannot be null.");
            }

            // Standard separating-axis test with inclusive bounds: the boxes overlap unless one
            // ends before the other begins on some axis. Block X 1..5 and cube X 5..9 overlap,
            // since 1 <= 9 and 5 <= 5; cube X 6..9 would not.
            return block.blk_current_min_x <= cube.MaxPoint.X && cube.MinPoint.X <= block.blk_current_max_x &&
                   block.blk_current_min_y <= cube.MaxPoint.Y && cube.MinPoint.Y <= block.blk_current_max_y &&
                   block.blk_current_min_z <= cube.MaxPoint.Z && cube.MinPoint.Z <= block.blk_current_max_z;
        }

        /// <summary>
        /// Does the cube and cube overlap?
        /// </summary>
        private bool Intersects(GlobalState owner, ExecutionOptions executionOptions, Cube cube1, Cube cube2)
        {
            // Same inclusive overlap rule as the block overload, applied to two cubes, so cubes
            // that only touch count as intersecting.
            if (cube1 == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty111", "Cube 1 cannot be null.");
            }

            if (cube2 == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty112", "Cube 2 cannot be null.");
            }

            return (cube1.MinPoint.X <= cube2.MaxPoint.X && cube2.MinPoint.X <= cube1.MaxPoint.X) &&
                   (cube1.MinPoint.Y <= cube2.MaxPoint.Y && cube2.MinPoint.Y <= cube1.MaxPoint.Y) &&
                   (cube1.MinPoint.Z <= cube2.MaxPoint.Z && cube2.MinPoint.Z <= cube1.MaxPoint.Z);
        }

        /// <summary>
        /// Gets the move vector.
        /// </summary>
        private Point3d GetMoveVector(GlobalState owner, ExecutionOptions executionOptions, Point3d currentPoint, Point3d desiredPoint)
        {
            // Returns the per-axis offset that carries the current point to the desired one, so
            // adding it back to the current point gives the desired point.
            if (currentPoint == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty113", "Current point cannot be null.");
            }

            if (desiredPoint == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty114", "Desired point cannot be null.");
            }

            // Each component is desired minus current: current (2,3,1) and desired (5,3,1) give
            // (3,0,0).
            return new Point3d(desiredPoint.X - currentPoint.X, desiredPoint.Y - currentPoint.Y,
                                    desiredPoint.Z - currentPoint.Z);
        }

        /// <summary>
        /// Gets the point nearest to the cube in the indicated direction.
        /// </summary>
        private Point3d GetPointNearestGrowDirection(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_v block
            , iea_blocks_vBlk_repeat_rows_along repeatRowsAlong, iea_blocks_vBlk_repeat_rows_direction repeatRowsDirection
            , bool borderless)
        {
            // Picks the anchor on the cube edge that faces the requested grow direction, moved
            // inward by that side's border unless borderless is set. The two coordinates off the
            // chosen axis always come from MinPoint.
            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty115", "Cube cannot be null.");
            }

            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty116", "Block cannot be null.");
            }

            try
            {
                Point3d result;

                switch (repeatRowsAlong)
                {
                    case iea_blocks_vBlk_repeat_rows_along.Width:
                        {
                            // MinusPlus anchors at the maximum X less the right border: X from 3
                            // to 10 with a right border of 1 gives X = 9. Any other direction
                            // anchors at the minimum X plus the left border.
                            if (repeatRowsDirection == iea_blocks_vBlk_repeat_rows_direction.MinusPlus)
                            {
                                result = new Point3d(
                                    cube.MaxPoint.X - (borderless ? 0 : block.blk_border_width_right),
                                    cube.MinPoint.Y,
                                    cube.MinPoint.Z);
                            }
                            else
                            {
                                result = new Point3d(
                                    cube.MinPoint.X + (borderless ? 0 : block.blk_border_width_left),
                                    cube.MinPoint.Y,
                                    cube.MinPoint.Z);
                            }

                            break;
                        }

                    case iea_blocks_vBlk_repeat_rows_along.Height:
                        {
                            // Height works the same way on Y: the bottom border is taken off the
                            // maximum edge, and the top border is added to the minimum edge.
                            if (repeatRowsDirection == iea_blocks_vBlk_repeat_rows_direction.MinusPlus)
                            {
                                result = new Point3d(
                                        cube.MinPoint.X,
                                        cube.MaxPoint.Y - (borderless ? 0 : block.blk_border_width_bottom),
                                        cube.MinPoint.Z);
                            }
                            else
                            {
                                result = new Point3d(
                                    cube.MinPoint.X,
                                    cube.MinPoint.Y + (borderless ? 0 : block.blk_border_width_top),
                                    cube.MinPoint.Z);
                            }

                            break;
                        }

                    case iea_blocks_vBlk_repeat_rows_along.Depth:
                        {
                            // Depth works the same way on Z, using the behind border on the
                            // maximum edge and the front border on the minimum edge.
                            if (repeatRowsDirection == iea_blocks_vBlk_repeat_rows_direction.MinusPlus)
                            {
                                result = new Point3d(
                                    cube.MinPoint.X,
                                    cube.MinPoint.Y,
                                    cube.MaxPoint.Z - (borderless ? 0 : block.blk_border_width_behind));
                            }
                            else
                            {
                                result = new Point3d(
                                    cube.MinPoint.X,
                                    cube.MinPoint.Y,
                                    cube.MinPoint.Z + (borderless ? 0 : block.blk_border_width_front));
                            }

                            break;
                        }

                    default:
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenuty117",
                                StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.",
                                    repeatRowsDirection));
                        }
                }

                // The anchor has to be a real worksheet position; the error message and its extra
                // text use the code of the block held by the cube.
                if (!result.IsExcelValidPosition())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty622",
                        StringifyFormat.FormatSafe("Point '{0}' on block '{1}' is an illegal Excel position.",
                            result.ToString(), cube.Block.blk_code) , "Please verify the current dimensions of the block to match the actual contents in the Excel worksheet."
                        , cube.Block.blk_code);
                }

                return result;
            }
            catch(Exception e)
            {
                // Adds the code of the block argument to the exception data and rethrows with the
                // original stack, so errors from the switch or the position check can be traced to
                // the block.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-point-nearest-grow-direction-block-code"
                    , block.blk_code);
                throw;
            }
        }

        /// <summary>
        /// Gets the point nearest to the cube in the indicated direction.
        /// </summary>
        private Point3d GetPointNearestLowerDirection(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_v block, bool borderLess)
        {
            // Mirror of GetPointNearestGrowDirection, except that the axis and direction come from
            // the block's own settings rather than from parameters. It returns the anchor on the
            // opposite edge.
            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty118", "Cube cannot be null.");
            }

            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty119", "Block cannot be null.");
            }

            switch (block.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.Width:
                    {
                        // MinusPlus here anchors at the minimum X plus the left border: X from 3
                        // to 10 with a left border of 2 gives X = 5. Otherwise it anchors at the
                        // maximum X less the right border.
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.MinusPlus)
                        {
                            return new Point3d(
                                cube.MinPoint.X + (borderLess ? 0 : block.blk_border_width_left),
                                cube.MinPoint.Y,
                                cube.MinPoint.Z);
                        }
                        else
                        {
                            return new Point3d(
                                cube.MaxPoint.X - (borderLess ? 0 : block.blk_border_width_right),
                                cube.MinPoint.Y,
                                cube.MinPoint.Z);
                        }
                    }

                case iea_blocks_vBlk_repeat_rows_along.Height:
                    {
                        // Height mirrors Width on Y, adding the top border for MinusPlus and
                        // taking off the bottom border otherwise.
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.MinusPlus)
                        {
                            return new Point3d(
                                    cube.MinPoint.X,
                                    cube.MinPoint.Y + (borderLess ? 0 : block.blk_border_width_top),
                                    cube.MinPoint.Z);
                        }
                        else
                        {
                            return new Point3d(
                                cube.MinPoint.X,
                                cube.MaxPoint.Y - (borderLess ? 0 : block.blk_border_width_bottom),
                                cube.MinPoint.Z);
                        }
                    }

                case iea_blocks_vBlk_repeat_rows_along.Depth:
                    {
                        // Depth mirrors Width on Z, adding the front border for MinusPlus and
                        // taking off the behind border otherwise.
                        if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.MinusPlus)
                        {
                            return new Point3d(
                                cube.MinPoint.X,
                                cube.MinPoint.Y,
                                cube.MinPoint.Z + (borderLess ? 0 : block.blk_border_width_front));
                        }
                        else
                        {
                            return new Point3d(
                                cube.MinPoint.X,
                                cube.MinPoint.Y,
                                cube.MaxPoint.Z - (borderLess ? 0 : block.blk_border_width_behind));
                        }
                    }
            }

            // Reached only when the block's repeat-rows-along value matches none of the three
            // axes.
            throw new DraritixSystemException(owner, executionOptions, "itgenuty120",
                StringifyFormat.FormatSafe("Repeat rows along '{0}' is not a valid value.",
                    block.blk_repeat_rows_direction));
        }

        /// <summary>
        /// Determines if the two cubes have the same size.
        /// </summary>
        private bool IsSameSize(GlobalState owner, ExecutionOptions executionOptions, Cube currentCube, Cube desiredCube)
        {
            // Compares the extents computed from the corners, max minus min on each axis, so the
            // two cubes may sit at different positions.
            if (currentCube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty121", "Current cube cannot be null.");
            }

            if (desiredCube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty122", "Desired cube cannot be null.");
            }

            // For example, X from 1 to 4 and X from 6 to 9 both span 3, so that axis matches; all
            // three axes must match.
            return (currentCube.MaxPoint.X - currentCube.MinPoint.X == desiredCube.MaxPoint.X - desiredCube.MinPoint.X &&
                        currentCube.MaxPoint.Y - currentCube.MinPoint.Y == desiredCube.MaxPoint.Y - desiredCube.MinPoint.Y &&
                        currentCube.MaxPoint.Z - currentCube.MinPoint.Z == desiredCube.MaxPoint.Z - desiredCube.MinPoint.Z);
        }

        /// <summary>
        /// Gets the translated cube.
        /// </summary>
        private Cube GetTranslatedCube(GlobalState owner, ExecutionOptions executionOptions, Cube cube, Point3d vector)
        {
            // Shifts both corners by the same vector, so the result keeps the size of the input
            // cube and stays tied to the same Block.
            if (cube == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty123", "Cube cannot be null.");
            }

            if (vector == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty124", "Point cannot be null.");
            }

            // With MinPoint (1,1,1), MaxPoint (4,2,1) and vector (3,0,0), the new cube runs from
            // (4,1,1) to (7,2,1).
            return new Cube(
                new Point3d(
                    cube.MinPoint.X + vector.X, 
                    cube.MinPoint.Y + vector.Y,
                    cube.MinPoint.Z + vector.Z),
                new Point3d(
                    cube.MaxPoint.X + vector.X, 
                    cube.MaxPoint.Y + vector.Y,
                    cube.MaxPoint.Z + vector.Z),
                cube.Block);
        }
    }
}

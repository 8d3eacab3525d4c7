using System;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility's members that its files call and that no file of the add-in declares, written from their callers.
    /// </summary>
    public partial class Utility
    {
        /// <summary>
        /// The axis along which a block changes size from its current to its desired cube, and whether it grows (behind)
        /// or shrinks; the first axis whose size differs counts (columns, then rows, then sheets). A block that keeps its
        /// size on every axis has no direction.
        /// </summary>
        private void DetermineRepeatDirection(GlobalState owner, ExecutionOptions executionOptions, Cube currentCube, Cube desiredCube,
            out iea_blocks_vBlk_repeat_rows_along along, out iea_blocks_vBlk_repeat_rows_direction direction)
        {
            long delta;
            if ((delta = desiredCube.Width - currentCube.Width) != 0)
            {
                along = iea_blocks_vBlk_repeat_rows_along.Columns;
            }
            else if ((delta = desiredCube.Height - currentCube.Height) != 0)
            {
                along = iea_blocks_vBlk_repeat_rows_along.Rows;
            }
            else if ((delta = desiredCube.Depth - currentCube.Depth) != 0)
            {
                along = iea_blocks_vBlk_repeat_rows_along.Tabs;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty731", StringifyFormat.FormatSafe("The block keeps its size {0}; no direction to shift the cells after it.", currentCube));
            }

            direction = delta > 0 ? iea_blocks_vBlk_repeat_rows_direction.Behind : iea_blocks_vBlk_repeat_rows_direction.Up;
        }

        /// <summary>
        /// Whether any cell of the range (given by its label) holds a value or a formula: text that shifting the cells
        /// would displace.
        /// </summary>
        private bool ContainsBoilerplateText(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, string rangeLabel)
        {
            foreach (Range cell in GetExcelRange(owner, executionOptions, rangeLabel))
            {
                if (cell.Value2 != null || !string.IsNullOrEmpty(Convert.ToString(cell.Formula)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The growth from one point to another: the second point less the first, axis by axis.
        /// </summary>
        private Point3d GetPointForGrowth(GlobalState owner, ExecutionOptions executionOptions, Point3d from, Point3d to)
        {
            return new Point3d(to.X - from.X, to.Y - from.Y, to.Z - from.Z);
        }

        /// <summary>
        /// The cube moved by a growth, corner by corner.
        /// </summary>
        private Cube GetCube(GlobalState owner, ExecutionOptions executionOptions, Cube cube, Point3d growth)
        {
            return new Cube(
                new Point3d(cube.MinPoint.X + growth.X, cube.MinPoint.Y + growth.Y, cube.MinPoint.Z + growth.Z),
                new Point3d(cube.MaxPoint.X + growth.X, cube.MaxPoint.Y + growth.Y, cube.MaxPoint.Z + growth.Z),
                cube.Block);
        }

        /// <summary>
        /// A copy of the corner of a block's cube where lines are added or removed along the block's repeat axis and
        /// direction: the block's own first corner, or the corner on the side it grows to (the last for a block that grows
        /// in increasing coordinates, the first for one that grows in decreasing ones).
        /// </summary>
        private Point3d Copy3d(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_v block, bool blockCorner)
        {
            return Copy3d(owner, executionOptions, cube, block, block.blk_repeat_rows_along, block.blk_repeat_rows_direction, blockCorner);
        }

        private Point3d Copy3d(GlobalState owner, ExecutionOptions executionOptions, Cube cube, iea_blocks_v block,
            iea_blocks_vBlk_repeat_rows_along along, iea_blocks_vBlk_repeat_rows_direction direction, bool blockCorner)
        {
            return blockCorner || direction == iea_blocks_vBlk_repeat_rows_direction.D ? cube.MinPoint.Clone() : cube.MaxPoint.Clone();
        }

        /// <summary>
        /// Whether a block only moves: its desired cube has the size of its current one at another place, so that the
        /// other blocks need not make room for it.
        /// </summary>
        private bool IgnoreOtherBlock(GlobalState owner, ExecutionOptions executionOptions, Cube currentCube, Cube desiredCube)
        {
            return currentCube.Width == desiredCube.Width && currentCube.Height == desiredCube.Height && currentCube.Depth == desiredCube.Depth
                   && !currentCube.MinPoint.Equals(desiredCube.MinPoint);
        }
    }
}

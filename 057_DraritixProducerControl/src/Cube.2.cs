using System.Linq;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Three dimensional cube having a width, height and a depth. Offers to create dimensions from it.
    /// </summary>
    public class Cube
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="block">Block optionally having information to be communicated..</param>
        public Cube(iea_blocks_v block = null)
        {
            // Both corners are default points, so this cube's validity and size depend entirely on
            // what Point3d's parameterless constructor yields.
            MinPoint = new Point3d();
            MaxPoint = new Point3d();
            Block    = block;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="minPoint">Min point in the lower left front corner (inclusive).</param>
        /// <param name="maxPoint">Max point in the upper right back corner (exclusive).</param>
        /// <param name="block">Block optionally having information to be communicated..</param>
        public Cube(Point3d minPoint, Point3d maxPoint, iea_blocks_v block = null)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
            Block    = block;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="minPointX">X coordinate of the min point in the lower left front corner (inclusive).</param>
        /// <param name="minPointY">Y coordinate of the min point in the lower left front corner (inclusive).</param>
        /// <param name="minPointZ">Z coordinate of the min point in the lower left front corner (inclusive).</param>
        /// <param name="maxPointX">X coordinate of the max point in the upper right back corner (exclusive).</param>
        /// <param name="maxPointY">Y coordinate of the max point in the upper right back corner (exclusive).</param>
        /// <param name="maxPointZ">Z coordinate of the max point in the upper right back corner (exclusive).</param>
        /// <param name="block">Block optionally having information to be communicated..</param>
        public Cube(
            long minPointX,
            long minPointY,
            long minPointZ,
            long maxPointX,
            long maxPointY,
            long maxPointZ,
            iea_blocks_v block = null)
        {
            MinPoint = new Point3d(minPointX, minPointY, minPointZ);
            MaxPoint = new Point3d(maxPointX, maxPointY, maxPointZ);
            Block    = block;
        }

        /// <summary>
        /// Min point in the lower left front corner (inclusive).
        /// </summary>
        public Point3d MinPoint { get; set; }

        /// <summary>
        /// Max point in the upper right back corner (exclusive).
        /// </summary>
        public Point3d MaxPoint { get; set; }

        /// <summary>
        /// Indicates this cube describes the blocks.
        /// </summary>
        public iea_blocks_v Block { get; set; }

        /// <summary>
        /// Width of the cube, minimum one.
        /// </summary>
        public long Width => MaxPoint.X - MinPoint.X + 1;

        /// <summary>
        /// Height of the cube, minimum one.
        /// </summary>
        public long Height => MaxPoint.Y - MinPoint.Y + 1;

        ///<summary>
        /// Depth of the cube, minimum one.
        /// </summary>
        public long Depth => MaxPoint.Z - MinPoint.Z + 1;

        /// <summary>
        /// Indicates zero dimension detected.
        /// </summary>
        public bool IsEmpty =>
            ((Height < 1) || (Width < 1) || (Depth < 1));

        /// <summary>
        /// Indicates the points in this cube are within the intended points.
        /// </summary>
        public bool IsExcelValidPosition(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Throws for a null corner or a min that passes max + 1 before the limit check, so a
            // malformed cube raises an exception rather than returning false.
            Verify(owner, executionOptions);

            // Both corners must lie within the spreadsheet limits that Point3d applies.
            return (MinPoint.IsExcelValidPosition() && MaxPoint.IsExcelValidPosition());
        }
        
        /// <summary>
        /// Creates a copy of this cube.
        /// </summary>
        public Cube Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A malformed cube throws here instead of being copied.
            Verify(owner, executionOptions);

            // The corners are cloned, so the copy's points can change without touching this cube.
            // Block is shared, not cloned.
            return new Cube(MinPoint == null ? null : MinPoint.Clone(), MaxPoint == null ? null : MaxPoint.Clone(), Block);
        }

        /// <summary>
        /// Raises an exception if the min and max point could not form a valid cube.
        /// </summary>
        private void Verify(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Uses the cube's current properties, since MinPoint and MaxPoint have public setters
            // and may change after construction.
            Verify(owner, executionOptions, MinPoint, MaxPoint, Block);
        }

        /// <summary>
        /// Raises an exception if the min and max point could not form a valid cube.
        /// </summary>
        private static void Verify(
            GlobalState owner, ExecutionOptions executionOptions,
            Point3d minPoint, Point3d maxPoint, iea_blocks_v block)
        {
            if (minPoint == null)
                throw new DraritixSystemException(owner, executionOptions, "itgencbe001", "Min point cannot be null.", null, null, block?.blk_code);

            if(maxPoint == null)
                throw new DraritixSystemException(owner, executionOptions, "itgencbe002", "Max point cannot be null.", null, null, block?.blk_code);

            // The + 1 lets min be one past max. Width then comes out as 0 and IsEmpty is true, so
            // an empty axis is allowed but a negative one is not. Example: min X 4, max X 3
            // passes; min X 5, max X 3 throws.
            if(minPoint.X > maxPoint.X + 1)
                throw new DraritixSystemException(owner, executionOptions, "itgencbe003", StringifyFormat.FormatSafe("Minimum X {0} may not exceed Max X {1}. Top-left point {2}, bottom-right point {3}.", minPoint.X, maxPoint.X,minPoint.ToString(), maxPoint.ToString()), null, null, block?.blk_code);

            if (minPoint.Y > maxPoint.Y + 1)
                throw new DraritixSystemException(owner, executionOptions, "itgencbe004", StringifyFormat.FormatSafe("Minimum Y {0} may not exceed Max Y {1}. Top-left point {2}, bottom-right point {3}.", minPoint.Y, maxPoint.Y, minPoint.ToString(), maxPoint.ToString()), null, null, block?.blk_code);

            if (minPoint.Z > maxPoint.Z + 1)
                throw new DraritixSystemException(owner, executionOptions, "itgencbe005", StringifyFormat.FormatSafe("Minimum Z {0} may not exceed Max Z {1} Top-left point {2}, bottom-right point {3}.", minPoint.Z, maxPoint.Z, minPoint.ToString(), maxPoint.ToString()), null, null, block?.blk_code);
        }

        /// <summary>
        /// Gets a cube version where all dimensions have at least one row, column and/or depth.
        /// </summary>
        public Cube GetCubeWithAllAxisAtLeastOne(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Width, Height and Depth add one to these differences, so a distance of 0 already
            // means one cell.
            var xDistance = MaxPoint.X - MinPoint.X;
            var yDistance = MaxPoint.Y - MinPoint.Y;
            var zDistance = MaxPoint.Z - MinPoint.Z;

            // Only when every axis spans more than one cell is a verified clone returned. The
            // other path builds the cube without calling Verify.
            if(xDistance > 0 && yDistance > 0 && zDistance > 0)
                return Clone(owner, executionOptions);


            // An axis with a positive distance keeps its min and max. Otherwise the max is set to
            // the min X, Y or Z, so that axis spans one cell. Example: min Y 7 and max Y 7 stay 7
            // and 7, giving a height of 1.
            return new Cube(
                MinPoint.X,
                MinPoint.Y,
                MinPoint.Z,
                (xDistance > 0 ? MaxPoint.X : MinPoint.X),
                (yDistance > 0 ? MaxPoint.Y : MinPoint.Y),
                (zDistance > 0 ? MaxPoint.Z : MinPoint.Z),
                Block
                );
        }

        /// <summary>
        /// Only the corners are compared, so two cubes with different Block values still count as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(!(obj is Cube))
                return false;

            var other = obj as Cube;

            // The static object.Equals treats two null corners as equal and otherwise defers to
            // Point3d's own Equals.
            return Equals(MinPoint, other.MinPoint) &&
                   Equals(MaxPoint, other.MaxPoint);
        }

        public override string ToString()
        {
            return StringifyFormat.FormatSafe("Min: {0}; Max: {1}", MinPoint.ToString(), MaxPoint.ToString());
        }

        public override int GetHashCode()
        {
            // This hashes the same two corners that Equals compares, keeping equal cubes in the
            // same hash bucket. Block is left out, as in Equals.
            return MinPoint.GetHashCode() ^ MaxPoint.GetHashCode();
        }

    }
}

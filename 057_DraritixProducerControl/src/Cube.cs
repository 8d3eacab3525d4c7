using System;

using System.Globalization;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// An area of cells using a minimum and maximum point.
    /// </summary>
    public class Cube : ICloneable
    {
        private Point3d _minPoint;
        private Point3d _maxPoint;

        public Cube()
        {
            MinPoint = new Point3d();
            MaxPoint = new Point3d();
        }

        public Cube(Point3d minPoint, Point3d maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public Cube(
            long minPointX, 
            long minPointY,
            long minPointZ,
            long maxPointX, 
            long maxPointY,
            long maxPointZ)
        {
            MinPoint = new Point3d(minPointX, minPointY,minPointZ);
            MaxPoint = new Point3d(maxPointX, maxPointY,maxPointZ);
        }

        public Point3d MinPoint
        {
            get { return _minPoint; }
            set { _minPoint = value; }
        }

        public Point3d MaxPoint
        {
            get { return _maxPoint; }
            set { _maxPoint = value; }
        }
        
        /// <summary>
        /// Gets the width, which is the maximum X point subtracted by the minimum X point.
        /// </summary>
        /// <value>The width.</value>
        public long Width
        {
            get
            {
                // Counts the distance between corners, not the cells covered: X from 2 to 5 gives
                // 3, not 4, and equal corners give 0. Height and Depth follow the same rule.
                return MaxPoint.X - MinPoint.X;
            }
        }

        /// <summary>
        /// Gets the height, which is the maximum Y point subtracted by the minimum Y point.
        /// </summary>
        /// <value>The height.</value>
        public long Height
        {
            get
            {
                return MaxPoint.Y - MinPoint.Y;
            }
        }

        /// <summary>
        /// Gets the depth, which is the maximum Z point subtracted by the minimum Z point.
        /// </summary>
        /// <value>The depth.</value>
        public long Depth
        {
            get
            {
                return MaxPoint.Z - MinPoint.Z;
            }
        }

        public bool IsExcelValidPosition()
        {
            CheckIfPointsAreValid();

            // Both corners must be within limits. The first failing corner returns false.
            if (!this.MinPoint.IsExcelValidPosition())
                return false;

            return this.MaxPoint.IsExcelValidPosition();
        }


        public Cube Clone()
        {
            CheckIfPointsAreValid();

            // A null MinPoint stays null in the copy, while a null MaxPoint becomes the point
            // (0,0,0).
            return new Cube(MinPoint==null?null:MinPoint.Clone(), MaxPoint==null?new Point3d(0,0,0):  MaxPoint.Clone());
        }

        private void CheckIfPointsAreValid()
        {
            CheckIfPointsAreValid(MinPoint, MaxPoint);
        }

        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        private static void CheckIfPointsAreValid(Point3d a, Point3d b)
        {
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        public override bool Equals(object obj)
        {
            var obj2 = obj as Cube;

            // A null or non-Cube argument is never equal. The static object.Equals treats two null
            // corners as equal.
            if (obj2 != null)
                return Equals(MinPoint, obj2.MinPoint) && Equals(MaxPoint, obj2.MaxPoint);
            return false;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Cube [MinPoint={0}, MaxPoint={1}]", MinPoint.ToString(),
                                 MaxPoint.ToString());
        }

        #endregion
        
        public override int GetHashCode()
        {
            // XOR gives the same hash if the two corners are swapped. Equal cubes share a hash
            // only if Point3d's hash agrees with its Equals.
            return MinPoint.GetHashCode() ^ MaxPoint.GetHashCode();
        }
    }
}

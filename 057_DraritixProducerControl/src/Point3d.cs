/*
 * Holds a mutable three-part integer position and checks it against the column, row and tab bounds
 * in Utility.Current. It can be shifted in place with Add or combined into new points with the +
 * and - operators. Equality and hashing both depend on all three coordinates, so changing a point
 * used as a dictionary key breaks lookup.
 */
using AboutDialogs;

using System;
using Draritix.Producer.Control;

namespace Draritix.Producer.Control
{
  public class Point3d: ICloneable
  {
    public Point3d()
      : this(
        ResourceBlob.ReadInt32(31616),
        ResourceBlob.ReadInt32(31620),
        ResourceBlob.ReadInt32(31624)
      )
    {
    }

    public Point3d(long x, long y, long z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    public long X { get; set; }
    public long Y { get; set; }
    public long Z { get; set; }

    public bool IsExcelValidPosition()
    {
      // All six bounds are inclusive, and any one failing gives false.
      return X >= Utility.Current.MinColumnNumber
        && X <= Utility.Current.MaxColumnNumber
        && Y >= Utility.Current.MinRowNumber
        && Y <= Utility.Current.MaxRowNumber
        && Z >= Utility.Current.MinTabNumber
        && Z <= Utility.Current.MaxTabNumber;
    }

    /// <summary>
    /// Changes this instance in place, unlike operator +, which returns a new point.
    /// </summary>
    public void Add(
  long x,
  long y,
  long z)
    {
      X += x;
      Y += y;
      Z += z;
    }

    public void Add(
      Point3d point)
    {
      X += point.X;
      Y += point.Y;
      Z += point.Z;
    }

    public Point3d Clone()
    {
      return new Point3d(
        X,
        Y,
        Z
        );
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    public override bool Equals(
      object obj)
    {
      Point3d point = obj as Point3d;
      if (null != point)
      {
        // A result that depends on the coordinates is reached only when X and Y both match, and it
        // then compares Z.
        if (X == point.X)
        {
          if (Y == point.Y)
          {
            return Z == point.Z;
          }
        }

        return ResourceBlob.ReadInt32(31604) != 0;
      }

      return ResourceBlob.ReadInt32(31608) != 0;
    }

    public override string ToString()
    {
      return string.Format(
        ResourceStrings.ReadInternedString(49022),
        X,
        Y,
        Z
        );
    }

    public override int GetHashCode()
    {
      // Each coordinate is cut to int, so points that differ only in the high bits can share a
      // hash, though Equals still tells them apart.
      return (int)X ^ ((int)Y ^ (int)(Z >> ResourceBlob.ReadInt32(31612)));
    }

    public static Point3d operator -(Point3d a, Point3d b)
    {
      return new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public static Point3d operator +(Point3d a, Point3d b)
    {
      return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }
  }
}

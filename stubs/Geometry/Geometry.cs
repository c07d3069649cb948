// Stand-in: the geometry types of the separate database/geometry library. Called members only,
// doing the real vector arithmetic.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>Equality tolerances: points within EqualPoint, vectors within EqualVector.</summary>
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint)
        {
            EqualVector = equalVector;
            EqualPoint = equalPoint;
        }

        public double EqualVector { get; }

        public double EqualPoint { get; }

        public static Tolerance Global => new Tolerance(1e-12, 1e-10);
    }

    public struct Point2d
    {
        public Point2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public double GetDistanceTo(Point2d point)
        {
            double dx = X - point.X, dy = Y - point.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public bool IsEqualTo(Point2d point, Tolerance tolerance) => GetDistanceTo(point) <= tolerance.EqualPoint;

        public override string ToString() => ToString(null);

        public string ToString(IFormatProvider provider) => string.Format(provider, "({0},{1})", X, Y);
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public bool IsEqualTo(Vector3d vector, Tolerance tolerance) => (this - vector).Length <= tolerance.EqualVector;

        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public override string ToString() => ToString(null);

        public string ToString(IFormatProvider provider) => string.Format(provider, "({0},{1},{2})", X, Y, Z);
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public static Point3d Origin => new Point3d(0, 0, 0);

        public double DistanceTo(Point3d point) => (this - point).Length;

        public bool IsEqualTo(Point3d point, Tolerance tolerance) => DistanceTo(point) <= tolerance.EqualPoint;

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);

        public override string ToString() => ToString(null);

        public string ToString(IFormatProvider provider) => string.Format(provider, "({0},{1},{2})", X, Y, Z);
    }

    /// <summary>A 4x4 transform in row-major order.</summary>
    public struct Matrix3d
    {
        private double[] m_entries;

        public Matrix3d(double[] entries)
        {
            m_entries = (double[])entries.Clone();
        }

        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

        /// <summary>
        /// A default Matrix3d has a null entry array and so reads as the identity here. The
        /// library's Matrix3d is a plain value of sixteen doubles whose default is all zeros.
        /// </summary>
        public double this[int row, int column] => (m_entries ?? Identity.m_entries)[row * 4 + column];

        public override string ToString() => ToString(null);

        public string ToString(IFormatProvider provider)
        {
            var rows = new List<string>();
            for (int r = 0; r < 4; r++)
            {
                rows.Add(string.Format(provider, "({0},{1},{2},{3})", this[r, 0], this[r, 1], this[r, 2], this[r, 3]));
            }
            return "(" + string.Join(",", rows) + ")";
        }
    }

    public class Point3dCollection : List<Point3d>
    {
        public Point3dCollection(Point3d[] points) : base(points)
        {
        }
    }

    /// <summary>A 3d curve; the layer only holds arrays of them.</summary>
    public abstract class Curve3d
    {
    }
}

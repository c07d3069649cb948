/*
 * Carries a page size and the two corners of its printable area as plain values, and compares them
 * with geometric tolerance rather than exact equality. Equals, IsEqualTo and both operators all
 * end in the same three-point tolerance test, which uses Tolerance.Global unless a tolerance is
 * passed in.
 */
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.PlottingServices
{
    public struct MediaBounds
    {
        private Point2d m_pageSize;
        private Point2d m_lowerLeftPrintableArea;
        private Point2d m_upperRightPrintableArea;

        public MediaBounds(Point2d pageSize, Point2d lowerLeftPrintableArea, Point2d upperRightPrintableArea)
        {
            m_pageSize = pageSize;
            m_lowerLeftPrintableArea = lowerLeftPrintableArea;
            m_upperRightPrintableArea = upperRightPrintableArea;
        }

        public Point2d PageSize
        {
            get { return m_pageSize; }
            set { m_pageSize = value; }
        }

        public Point2d LowerLeftPrintableArea
        {
            get { return m_lowerLeftPrintableArea; }
            set { m_lowerLeftPrintableArea = value; }
        }

        public Point2d UpperRightPrintableArea
        {
            get { return m_upperRightPrintableArea; }
            set { m_upperRightPrintableArea = value; }
        }

        public override string ToString()
        {
            return ToString(null);
        }

        public string ToString(IFormatProvider provider)
        {
            // A null provider makes string.Format use the current culture; the three points appear
            // in field order inside one pair of parentheses.
            return string.Format(provider, "({0},{1},{2})", m_pageSize,
                          m_lowerLeftPrintableArea, m_upperRightPrintableArea);
        }

        public override bool Equals(object obj)
        {
            // Compare the types
            if (!(obj is MediaBounds))
                return false;

            MediaBounds mb = (MediaBounds)obj;
            return (IsEqualTo(mb, Tolerance.Global));
        }

        public bool IsEqualTo(MediaBounds a)
        {
            return (IsEqualTo(a, Tolerance.Global));
        }

        public bool IsEqualTo(MediaBounds a, Tolerance tolerance)
        {
            // All three points must match within the tolerance; a single point outside it makes
            // the bounds unequal.
            if (m_pageSize.IsEqualTo(a.m_pageSize, tolerance) &&
                m_lowerLeftPrintableArea.IsEqualTo(a.m_lowerLeftPrintableArea, tolerance) &&
                m_upperRightPrintableArea.IsEqualTo(a.m_upperRightPrintableArea, tolerance))
                return true;
            else
                return false;
        }

        public static bool operator !=(MediaBounds a, MediaBounds b)
        {
            return !(a.IsEqualTo(b, Tolerance.Global));
        }

        public static bool operator ==(MediaBounds a, MediaBounds b)
        {
            // Because equality uses a tolerance, two bounds can compare equal even when their
            // coordinates differ slightly.
            return a.IsEqualTo(b, Tolerance.Global);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

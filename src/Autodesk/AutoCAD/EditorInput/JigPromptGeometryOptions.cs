/*
 * Adds a base point to the options used for angle, distance and point acquisition. JigPrompts
 * hands BasePoint to the host only while UseBasePoint is true and passes null otherwise.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public abstract class JigPromptGeometryOptions : JigPromptOptions
    {
        private Point3d m_basePoint;
        /// <summary>
        /// Defaults to false, so setting BasePoint alone changes nothing.
        /// </summary>
        private bool m_useBasePoint;

        protected internal JigPromptGeometryOptions()
        {
        }

        protected internal JigPromptGeometryOptions(string message) : base(message)
        {
        }

        protected internal JigPromptGeometryOptions(string messageAndKeywords, string globalKeywords)
            : base(messageAndKeywords, globalKeywords)
        {
        }

        public Point3d BasePoint
        {
            get { return m_basePoint; }
            set { m_basePoint = value; }
        }

        public bool UseBasePoint
        {
            get { return m_useBasePoint; }
            set { m_useBasePoint = value; }
        }
    }
}

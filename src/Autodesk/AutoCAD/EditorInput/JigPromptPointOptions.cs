using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Point prompt options; the default can be set but not read back.
    /// </summary>
    public sealed class JigPromptPointOptions : JigPromptGeometryOptions
    {
        public JigPromptPointOptions() { throw new NotImplementedException(); }

        public JigPromptPointOptions(string message) { throw new NotImplementedException(); }

        public JigPromptPointOptions(string messageAndKeywords, string globalKeywords) { throw new NotImplementedException(); }

        public Point3d DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

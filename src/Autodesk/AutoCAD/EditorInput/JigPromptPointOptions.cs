using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Point prompt options; the default can be set but not read back.
    /// </summary>
    public sealed class JigPromptPointOptions : JigPromptGeometryOptions
    {
        public Point3d DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

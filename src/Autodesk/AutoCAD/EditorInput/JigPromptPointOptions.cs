/*
 * Point options for a jig prompt. The write-only DefaultValue is stored in DefaultValueWorker,
 * which CalculateResult returns for an empty response when UseDefaultValue is set.
 */
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class JigPromptPointOptions : JigPromptGeometryOptions
    {
        public JigPromptPointOptions()
        {
        }

        public JigPromptPointOptions(string message) : base(message)
        {
        }

        public JigPromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
        {
        }

        public Point3d DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

using System;
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Angle prompt options; the default can be set but not read back.
    /// </summary>
    public sealed class JigPromptAngleOptions : JigPromptGeometryOptions
    {
        public JigPromptAngleOptions() { throw new NotImplementedException(); }

        public JigPromptAngleOptions(string message) { throw new NotImplementedException(); }

        public JigPromptAngleOptions(string messageAndKeywords, string globalKeywords) { throw new NotImplementedException(); }

        public double DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

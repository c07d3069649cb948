using System;
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Distance prompt options; the default can be set but not read back.
    /// </summary>
    public sealed class JigPromptDistanceOptions : JigPromptGeometryOptions
    {
        public JigPromptDistanceOptions() { throw new NotImplementedException(); }

        public JigPromptDistanceOptions(string message) { throw new NotImplementedException(); }

        public JigPromptDistanceOptions(string messageAndKeywords, string globalKeywords) { throw new NotImplementedException(); }

        public double DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

/*
 * Angle options for a jig prompt. The write-only DefaultValue goes into DefaultValueWorker, which
 * CalculateResult reports for an empty response when UseDefaultValue is set.
 */
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class JigPromptAngleOptions : JigPromptGeometryOptions
    {
        public JigPromptAngleOptions()
        {
        }

        public JigPromptAngleOptions(string message) : base(message)
        {
        }

        public JigPromptAngleOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
        {
        }

        public double DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

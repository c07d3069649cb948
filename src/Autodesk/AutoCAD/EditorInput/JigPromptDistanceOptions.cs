/*
 * Distance options for a jig prompt. The write-only DefaultValue is kept in DefaultValueWorker,
 * which CalculateResult returns for an empty response when UseDefaultValue is set.
 */
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class JigPromptDistanceOptions : JigPromptGeometryOptions
    {
        public JigPromptDistanceOptions()
        {
        }

        public JigPromptDistanceOptions(string message) : base(message)
        {
        }

        public JigPromptDistanceOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
        {
        }

        public double DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

/*
 * String options for a jig prompt. DefaultValue reads and writes DefaultValueWorker, casting it
 * back to string, and CalculateResult returns it for an empty response when UseDefaultValue is
 * set.
 */
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class JigPromptStringOptions : JigPromptOptions
    {
        public JigPromptStringOptions()
        {
        }

        public JigPromptStringOptions(string message) : base(message)
        {
        }

        public JigPromptStringOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords)
        {
        }

        public string DefaultValue
        {
            get { return (string)(DefaultValueWorker); }
            set { DefaultValueWorker = value; }
        }
    }
}

using System;
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// String prompt options; the default is returned when the user gives an empty reply.
    /// </summary>
    public sealed class JigPromptStringOptions : JigPromptOptions
    {
        public JigPromptStringOptions() { throw new NotImplementedException(); }

        public JigPromptStringOptions(string message) { throw new NotImplementedException(); }

        public JigPromptStringOptions(string messageAndKeywords, string globalKeywords) { throw new NotImplementedException(); }

        public string DefaultValue
        {
            get { return (string)(DefaultValueWorker); }
            set { DefaultValueWorker = value; }
        }
    }
}

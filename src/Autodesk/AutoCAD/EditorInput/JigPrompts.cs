using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed partial class JigPrompts
    {
        /// <summary>
        /// The jig whose sampler asks for input through this object.
        /// </summary>
        private Jig m_jig;
        /// <summary>
        /// Drag status of the latest acquisition, read back by the jig machinery.
        /// </summary>
        private AcEdJig.DragStatus m_dragStatus;
        /// <summary>
        /// Result of the latest acquisition.
        /// </summary>
        private PromptResult m_result;

        internal AcEdJig.DragStatus DragStatus
        {
            get { return m_dragStatus; }
        }
        internal PromptResult Result
        {
            get { return m_result; }
        }

        /// <summary>
        /// Created per jig, so the status and result describe that jig's most recent prompt only.
        /// </summary>
        internal JigPrompts(Jig jig)
        {
            m_jig = jig;
        }

        /// <summary>
        /// Each overload below builds fresh options and hands them to the options-taking overload,
        /// so no cursor, control flag or default carries over between calls.
        /// </summary>
        public PromptResult AcquireString(string messageAndKeywords,
                                          string globalKeywords)
        {
            return AcquireString(new JigPromptStringOptions(messageAndKeywords, globalKeywords));
        }

        public PromptResult AcquireString(string message)
        {
            return AcquireString(new JigPromptStringOptions(message));
        }

        /// <summary>
        /// With no message the prompt text is empty.
        /// </summary>
        public PromptResult AcquireString()
        {
            return AcquireString(new JigPromptStringOptions());
        }

        /// <summary>
        /// Angle prompts return a double result; the options overload decides how the drag is
        /// measured.
        /// </summary>
        public PromptDoubleResult AcquireAngle(string messageAndKeywords,
                                               string globalKeywords)
        {
            return AcquireAngle(new JigPromptAngleOptions(messageAndKeywords, globalKeywords));
        }

        public PromptDoubleResult AcquireAngle(string message)
        {
            return AcquireAngle(new JigPromptAngleOptions(message));
        }

        public PromptDoubleResult AcquireAngle()
        {
            return AcquireAngle(new JigPromptAngleOptions());
        }

        /// <summary>
        /// Distance prompts likewise return a double result.
        /// </summary>
        public PromptDoubleResult AcquireDistance(string messageAndKeywords,
                                                  string globalKeywords)
        {
            return AcquireDistance(new JigPromptDistanceOptions(messageAndKeywords, globalKeywords));
        }

        public PromptDoubleResult AcquireDistance(string message)
        {
            return AcquireDistance(new JigPromptDistanceOptions(message));
        }

        public PromptDoubleResult AcquireDistance()
        {
            return AcquireDistance(new JigPromptDistanceOptions());
        }

        /// <summary>
        /// Point prompts return a point result.
        /// </summary>
        public PromptPointResult AcquirePoint(string messageAndKeywords,
                                              string globalKeywords)
        {
            return AcquirePoint(new JigPromptPointOptions(messageAndKeywords, globalKeywords));
        }

        public PromptPointResult AcquirePoint(string message)
        {
            return AcquirePoint(new JigPromptPointOptions(message));
        }

        public PromptPointResult AcquirePoint()
        {
            return AcquirePoint(new JigPromptPointOptions());
        }
            public PromptResult AcquireString(JigPromptStringOptions options)
        {
            throw new System.NotImplementedException();
        }

        public PromptDoubleResult AcquireAngle(JigPromptAngleOptions options)
        {
            throw new System.NotImplementedException();
        }

        public PromptDoubleResult AcquireDistance(JigPromptDistanceOptions options)
        {
            throw new System.NotImplementedException();
        }

        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            throw new System.NotImplementedException();
        }
    }
}

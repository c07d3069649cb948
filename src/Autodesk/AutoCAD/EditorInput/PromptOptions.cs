using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// One keyword of a prompt: the global name the code sees, the local name the user types and
    /// the text shown for it.
    /// </summary>
    public sealed class Keyword
    {
        internal Keyword(string globalName, string localName, string displayName, bool visible, bool enabled)
        {
            GlobalName = globalName;
            LocalName = localName;
            DisplayName = displayName;
            Visible = visible;
            Enabled = enabled;
        }

        public string GlobalName { get; }

        public string LocalName { get; }

        public string DisplayName { get; }

        public bool Visible { get; }

        public bool Enabled { get; }
    }

    /// <summary>
    /// The keywords of a prompt. The host takes them as one string, the local names then "_" then
    /// the global names ("Yes No _ Yes No"), which is also the form the native constructor reads.
    /// </summary>
    public sealed class KeywordCollection : IEnumerable
    {
        private List<Keyword> m_keywords = new List<Keyword>();
        private string m_default;

        public KeywordCollection()
        {
        }

        internal unsafe KeywordCollection(char* pKeywords)
        {
            string[] words = new string(pKeywords).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int split = Array.IndexOf(words, "_");
            for (int i = 0; i < (split < 0 ? words.Length : split); i++)
            {
                string global = split >= 0 && split + 1 + i < words.Length ? words[split + 1 + i] : words[i];
                Add(global, words[i], words[i], true, true);
            }
        }

        public void Add(string globalName, string localName, string displayName, bool visible, bool enabled)
        {
            m_keywords.Add(new Keyword(globalName, localName, displayName, visible, enabled));
        }

        public int Count
        {
            get { return m_keywords.Count; }
        }

        public Keyword this[int index]
        {
            get { return m_keywords[index]; }
        }

        /// <summary>
        /// The global name of the keyword an empty answer chooses, or null for none.
        /// </summary>
        public string Default
        {
            get { return m_default; }
            set { m_default = value; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_keywords.GetEnumerator();
        }

        /// <summary>
        /// The enabled keywords in the host's form; null when there are none.
        /// </summary>
        internal string GetNativeString()
        {
            List<Keyword> enabled = m_keywords.FindAll(k => k.Enabled);
            if (enabled.Count == 0)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (Keyword k in enabled)
            {
                sb.Append(k.LocalName).Append(' ');
            }
            sb.Append('_');
            foreach (Keyword k in enabled)
            {
                sb.Append(' ').Append(k.GlobalName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The keyword list as shown in a prompt, "[Yes/No]", or an empty string.
        /// </summary>
        internal string GetDisplayString()
        {
            List<string> shown = new List<string>();
            foreach (Keyword k in m_keywords)
            {
                if (k.Visible && k.Enabled)
                {
                    shown.Add(k.DisplayName);
                }
            }
            return shown.Count == 0 ? "" : "[" + string.Join("/", shown) + "]";
        }
    }

    /// <summary>
    /// Splits a "message [Local1/Local2] &lt;Default&gt;" string into its prompt text, keywords
    /// and default keyword; the global names come in order from a space-separated list.
    /// </summary>
    internal sealed class PromptParser
    {
        private string m_prompt = "";
        private KeywordCollection m_keywords = new KeywordCollection();

        public string Prompt
        {
            get { return m_prompt; }
        }

        public KeywordCollection Keywords
        {
            get { return m_keywords; }
        }

        public void Parse(string messageAndKeywords, string globalKeywords)
        {
            string text = messageAndKeywords ?? "";
            string[] globals = (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int open = text.IndexOf('[');
            int close = open < 0 ? -1 : text.IndexOf(']', open);
            if (open < 0 || close < 0)
            {
                m_prompt = text;
                return;
            }
            string[] locals = text.Substring(open + 1, close - open - 1).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (globals.Length != 0 && globals.Length != locals.Length)
            {
                throw new ArgumentException("The global keywords do not match the local ones.");
            }
            for (int i = 0; i < locals.Length; i++)
            {
                string local = locals[i].Trim();
                m_keywords.Add(globals.Length == 0 ? local : globals[i], local, local, true, true);
            }
            string rest = text.Substring(close + 1);
            int lt = rest.IndexOf('<');
            int gt = lt < 0 ? -1 : rest.IndexOf('>', lt);
            if (lt >= 0 && gt > lt)
            {
                string defaultLocal = rest.Substring(lt + 1, gt - lt - 1).Trim();
                foreach (Keyword k in m_keywords)
                {
                    if (string.Equals(k.LocalName, defaultLocal, StringComparison.OrdinalIgnoreCase))
                    {
                        m_keywords.Default = k.GlobalName;
                    }
                }
            }
            m_prompt = text.Substring(0, open).TrimEnd();
        }
    }

    /// <summary>
    /// The part every prompt shares: the message, the keywords and an optional default value.
    /// </summary>
    public abstract class PromptOptions
    {
        private string m_message;
        private KeywordCollection m_keywords;
        private object m_defaultValue;
        private bool m_useDefaultValue;

        protected internal PromptOptions(string message)
        {
            m_message = message;
        }

        protected internal PromptOptions(string messageAndKeywords, string globalKeywords)
        {
            PromptParser parser = new PromptParser();
            parser.Parse(messageAndKeywords, globalKeywords);
            m_message = parser.Prompt;
            m_keywords = parser.Keywords;
        }

        public string Message
        {
            get { return m_message; }
        }

        public KeywordCollection Keywords
        {
            get
            {
                if (m_keywords == null)
                {
                    m_keywords = new KeywordCollection();
                }
                return m_keywords;
            }
        }

        /// <summary>
        /// Replaces the keywords with those of a native keyword string, as a prompt's reactor
        /// receives them.
        /// </summary>
        internal unsafe void SetKeywords(char* keywords)
        {
            m_keywords = keywords == null ? null : new KeywordCollection(keywords);
        }

        internal bool UseDefaultValue
        {
            get { return m_useDefaultValue; }
        }

        /// <summary>
        /// Setting a default also makes an empty answer return it.
        /// </summary>
        internal object DefaultValueWorker
        {
            get { return m_defaultValue; }
            set
            {
                m_defaultValue = value;
                m_useDefaultValue = true;
            }
        }

        internal bool HasDefaultKeyword
        {
            get { return m_keywords != null && m_keywords.Default != null; }
        }

        /// <summary>
        /// Drops trailing spaces and colons, so "Pick a point: " becomes "Pick a point".
        /// </summary>
        internal static string TrimTrailingCharacters(string message)
        {
            return message.TrimEnd(' ', ':');
        }

        /// <summary>
        /// The text the host shows: the message followed by the keyword list, if any.
        /// </summary>
        internal string GetPromptText()
        {
            string message = m_message ?? "";
            string keywords = m_keywords == null ? "" : m_keywords.GetDisplayString();
            if (keywords.Length == 0)
            {
                return message;
            }
            return TrimTrailingCharacters(message) + " " + keywords + ": ";
        }
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A corner is picked against the fixed opposite corner given here.
    /// </summary>
    public sealed class PromptCornerOptions : PromptPointOptions
    {
        private Point3d m_basePoint;

        public PromptCornerOptions(string message, Point3d basePoint) : base(message)
        {
            m_basePoint = basePoint;
        }

        public Point3d BasePoint
        {
            get { return m_basePoint; }
        }
    }

    public sealed class PromptIntegerOptions : PromptOptions
    {
        public PromptIntegerOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptDoubleOptions : PromptOptions
    {
        public PromptDoubleOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptDistanceOptions : PromptOptions
    {
        public PromptDistanceOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptAngleOptions : PromptOptions
    {
        public PromptAngleOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptEntityOptions : PromptOptions
    {
        public PromptEntityOptions(string message) : base(message)
        {
        }
    }

    public sealed class PromptNestedEntityOptions : PromptOptions
    {
        public PromptNestedEntityOptions(string message) : base(message)
        {
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Drags a selection set: the callback turns each point the user gives into the transform
    /// the set is shown with.
    /// </summary>
    public sealed class PromptDragOptions : PromptOptions
    {
        private SelectionSet m_selection;
        private DragCallback m_callback;

        public PromptDragOptions(SelectionSet selection, string message, DragCallback callback) : base(message)
        {
            m_selection = selection;
            m_callback = callback;
        }

        /// <summary>
        /// The callback of the drag running now, which the host's sampler calls.
        /// </summary>
        private static DragCallback s_callback;

        /// <summary>
        /// The host drags the set's native set and samples each point the user gives until the
        /// callback accepts one, which is the result.
        /// </summary>
        internal unsafe PromptResult DoIt()
        {
            AdsName ss = m_selection.GetAdsName();
            DragCallback outer = s_callback;
            s_callback = m_callback;
            try
            {
                AcGePoint3d point;
                int status = Module1.acedDragGen(&ss, GetPromptText(), &Sample, &point);
                return new PromptPointResult(status, new Point3d(point.x, point.y, point.z), null);
            }
            finally
            {
                s_callback = outer;
            }
        }

        /// <summary>
        /// Hands the point and the transform to the callback and writes back the transform it
        /// set; answers RTNORM for OK, RTNONE for no change and RTCAN for cancel.
        /// </summary>
        private static unsafe int Sample(AcGePoint3d* point, AcGeMatrix3d* transform)
        {
            double[] entries = new double[16];
            for (int i = 0; i < 16; i++)
            {
                entries[i] = transform->entry[i];
            }
            Matrix3d xform = new Matrix3d(entries);
            SamplerStatus status = s_callback(new Point3d(point->x, point->y, point->z), ref xform);
            for (int i = 0; i < 16; i++)
            {
                transform->entry[i] = xform[i / 4, i % 4];
            }
            return status == SamplerStatus.OK ? Autodesk.AutoCAD.Runtime.Interop.RTNORM : status == SamplerStatus.NoChange ? Autodesk.AutoCAD.Runtime.Interop.RTNONE : Autodesk.AutoCAD.Runtime.Interop.RTCAN;
        }
    }
}

/*
 * Holds one attribute as four independent strings, Ns, NsUrl, Name and Value, with no validation
 * on any setter. The four-argument constructor stores its arguments as given, and the
 * parameterless one clears all four to null through setNull.
 */
namespace Autodesk.AutoCAD.Publishing
{
    using Autodesk.AutoCAD.Runtime;

    public sealed class EPlotAttribute
    {
        private string m_ns;
        private string m_nsUrl;
        private string m_name;
        private string m_value;

        public EPlotAttribute(string ns, string nsUrl, string name, string value)
        {
            m_ns = ns;
            m_nsUrl = nsUrl;
            m_name = name;
            m_value = value;
        }

        public EPlotAttribute()
        {
            setNull();
        }

        public string Ns
        {
            get
            {
                return m_ns;
            }
            set
            {
                m_ns = value;
            }
        }

        public string NsUrl
        {
            get
            {
                return m_nsUrl;
            }
            set
            {
                m_nsUrl = value;
            }
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// Sets all four fields to null, the same state a freshly allocated instance already has.
        /// </summary>
        private void setNull()
        {
            m_ns = null;
            m_nsUrl = null;
            m_name = null;
            m_value = null;
        }
    }
}

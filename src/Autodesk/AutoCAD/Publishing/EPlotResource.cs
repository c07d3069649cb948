/*
 * Holds the Role, Mime and Path strings of one resource as a plain holder. Neither the
 * constructors nor any setter check the values, and the parameterless constructor leaves all three
 * null.
 */
namespace Autodesk.AutoCAD.Publishing
{
    using Autodesk.AutoCAD.Runtime;

    public sealed class EPlotResource
    {
        private string m_role;
        private string m_mime;
        private string m_path;

        /// <summary>
        /// Stores the three arguments as given, nulls included.
        /// </summary>
        public EPlotResource(string role, string mime, string path)
        {
            m_role = role;
            m_mime = mime;
            m_path = path;
        }

        public EPlotResource()
        {
            m_role = null;
            m_mime = null;
            m_path = null;
        }

        public string Role
        {
            get
            {
                return m_role;
            }
            set
            {
                m_role = value;
            }
        }

        public string Mime
        {
            get
            {
                return m_mime;
            }
            set
            {
                m_mime = value;
            }
        }

        public string Path
        {
            get
            {
                return m_path;
            }
            set
            {
                m_path = value;
            }
        }
    }
}

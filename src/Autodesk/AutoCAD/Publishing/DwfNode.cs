/*
 * Pairs a numeric node id with a name as a plain value holder; nothing checks or links the two.
 * The parameterless constructor leaves the id at 0 and the name null.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Publishing
{
    public sealed class DwfNode
    {
        private int m_nodeId;
        private string m_nodeName;

        public DwfNode(int nodeId, string nodeName)
        {
            m_nodeId = nodeId;
            m_nodeName = nodeName;
        }

        /// <summary>
        /// Explicitly sets the same values the fields would have by default.
        /// </summary>
        public DwfNode()
        {
            m_nodeId = 0;
            m_nodeName = null;
        }

        public int NodeId
        {
            get
            {
                return m_nodeId;
            }
            set
            {
                m_nodeId = value;
            }
        }

        public string NodeName
        {
            get
            {
                return m_nodeName;
            }
            set
            {
                m_nodeName = value;
            }
        }
    }
}

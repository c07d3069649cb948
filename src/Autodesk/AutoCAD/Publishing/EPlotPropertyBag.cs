/*
 * Groups properties under an id and namespace, together with a list of reference strings.
 * EPlotPropertyCollection keeps EPlotProperty items in an ArrayList with the same rules as the
 * attribute collection: it drops nulls and inserts on indexed set. Both bag constructors create
 * empty References and Properties collections, and the bag hands out those same instances.
 */
using System;
using System.Collections.Specialized;

namespace Autodesk.AutoCAD.Publishing
{
    using Autodesk.AutoCAD.Runtime;

    public sealed class EPlotPropertyCollection : System.Collections.ICollection
    {
        private System.Collections.ArrayList m_properties;

        /// <summary>
        /// The constructor is internal, so property collections are created inside the assembly, as
        /// EPlotPropertyBag does.
        /// </summary>
        internal EPlotPropertyCollection() { m_properties = new System.Collections.ArrayList(); }

        public bool IsSynchronized => false;

        public object SyncRoot => null;

        public int Count
        {
            get
            {
                int result = m_properties.Count;
                GC.KeepAlive(this);
                return result;
            }
        }

        public EPlotProperty this[int index]
        {
            get
            {
                EPlotProperty result = (EPlotProperty)m_properties[index];
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // Nulls are ignored. An index up to Count inserts and shifts later items right,
                // e.g. with Count 3, this[0] = p makes p first and Count 4; an index above Count
                // does nothing.
                if (null != value)
                {
                    if (index <= m_properties.Count)
                    {
                        m_properties.Insert(index, value);
                    }
                }
                GC.KeepAlive(this);
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Returns ArrayList's enumerator, which throws InvalidOperationException once the list
            // changes during enumeration.
            System.Collections.IEnumerator result = m_properties.GetEnumerator();
            GC.KeepAlive(this);
            return result;
        }

        public void CopyTo(Array array, int index)
        {
            int j;

            // Item j goes to slot index + j, so the target array needs room for Count items from
            // index onward.
            for (j = 0; j < Count; ++j)
            {
                array.SetValue(this[j], j + index);
            }
            GC.KeepAlive(this);
        }

        public void Add(EPlotProperty value)
        {
            if (null != value)
            {
                m_properties.Add(value);
            }
            GC.KeepAlive(this);
        }

        public void Clear()
        {
            m_properties.Clear();
            GC.KeepAlive(this);
        }
    }

    public sealed class EPlotPropertyBag
    {
        private string m_id;
        private string m_namespaceUrl;
        private string m_namespaceLocation;
        private StringCollection m_references;
        private EPlotPropertyCollection m_propertyCollection;

        public EPlotPropertyBag(string id, string namespaceUrl, string namespaceLocation)
        {
            m_id = id;
            m_namespaceUrl = namespaceUrl;
            m_namespaceLocation = namespaceLocation;
            m_references = new StringCollection();
            m_propertyCollection = new EPlotPropertyCollection();
        }

        public EPlotPropertyBag()
        {
            m_id = null;
            m_namespaceUrl = null;
            m_namespaceLocation = null;
            m_references = new StringCollection();
            m_propertyCollection = new EPlotPropertyCollection();
        }

        public string Id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        public string NamespaceUrl
        {
            get
            {
                return m_namespaceUrl;
            }
            set
            {
                m_namespaceUrl = value;
            }
        }

        public string NamespaceLocation
        {
            get
            {
                return m_namespaceLocation;
            }
            set
            {
                m_namespaceLocation = value;
            }
        }

        public StringCollection References
        {
            get
            {
                return m_references;
            }
            set
            {
                int j;

                // Copies the strings in order into the existing collection after clearing it, so
                // references obtained earlier from the getter stay valid and see the new contents.
                // A null value throws at value.Count after the old contents have already been
                // cleared.
                m_references.Clear();
                for (j = 0; j < value.Count; ++j)
                {
                    m_references.Add(value[j]);
                }
                GC.KeepAlive(this);
            }
        }

        public EPlotPropertyCollection Properties => m_propertyCollection;
    }
}

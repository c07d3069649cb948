/*
 * Keeps EPlotAttribute objects in an ArrayList behind an ICollection surface, and skips null items
 * on Add and on indexed set.
 */
using System;
using System.Collections;

namespace Autodesk.AutoCAD.Publishing
{
    using Autodesk.AutoCAD.Runtime;

    public sealed class EPlotAttributeCollection : ICollection
    {
        private ArrayList m_attributes;

        /// <summary>
        /// The constructor is internal, so collections are created inside the assembly, as
        /// EPlotProperty does for each property.
        /// </summary>
        internal EPlotAttributeCollection() { m_attributes = new ArrayList(); }

        public bool IsSynchronized => false;

        public object SyncRoot => null;

        public int Count
        {
            get
            {
                int result = m_attributes.Count;
                GC.KeepAlive(this);
                return result;
            }
        }

        public EPlotAttribute this[int index]
        {
            get
            {
                EPlotAttribute result = (EPlotAttribute)m_attributes[index];
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The setter inserts rather than overwrites: with two items, this[1] = x leaves x
                // at 1 and moves the old second item to 2. An index equal to Count appends, a
                // larger one is ignored, and a negative one makes Insert throw.
                if (null != value)
                {
                    if (index <= m_attributes.Count)
                    {
                        m_attributes.Insert(index, value);
                    }
                }
                GC.KeepAlive(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator result = m_attributes.GetEnumerator();
            GC.KeepAlive(this);
            return result;
        }

        public void CopyTo(Array array, int index)
        {
            int j;

            // Writes item j to slot index + j, e.g. index 3 with two items fills slots 3 and 4.
            for (j = 0; j < Count; ++j)
            {
                array.SetValue(this[j], j + index);
            }
            GC.KeepAlive(this);
        }

        public void Add(EPlotAttribute value)
        {
            if (null != value)
            {
                m_attributes.Add(value);
            }
            GC.KeepAlive(this);
        }

        public void Clear()
        {
            m_attributes.Clear();
            GC.KeepAlive(this);
        }
    }
}

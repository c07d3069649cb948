/*
 * Presents a native array of publish entries as an ICollection. Count reads the length straight
 * from the native memory layout, and enumeration hands out non-owning DsdEntry wrappers for
 * successive elements. CopyTo runs on that enumerator, so it sees entries in native array order.
 */
using System;
using System.Collections;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlDSDEntries")]
    public sealed partial class DsdEntryCollection : DisposableWrapper, ICollection
    {
        internal unsafe AcPlDSDEntries* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AcPlDSDEntries* impObj = (AcPlDSDEntries*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }

        internal DsdEntryCollection(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        object ICollection.SyncRoot => null;

        bool ICollection.IsSynchronized => false;

        public IEnumerator GetEnumerator()
        {
            // Returns a new enumerator on each call, so separate loops keep separate positions.
            return new DsdEntryCollectionEnumerator(this);
        }

        public void CopyTo(DsdEntry[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }
    
        /// <summary>
        /// The native array keeps its entries' address at 0 and its logical length as the int at
        /// 12.
        /// </summary>
        public unsafe int Count
        {
            get
            {
                int result = ((int*)GetImpObj())[3];
                GC.KeepAlive(this);
                return result;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Each entry goes to the next slot starting at index, e.g. index 2 with three entries
            // fills slots 2, 3 and 4. A too-short array makes SetValue throw after the earlier
            // slots are already written.
            foreach (object entry in this)
            {
                array.SetValue(entry, index++);
            }
        }
    }
}

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// Starts before the first entry; the entries it hands out point into the native array and do
    /// not own their entry.
    /// </summary>
    internal class DsdEntryCollectionEnumerator : IEnumerator
    {
        private DsdEntryCollection m_collection;
        /// <summary>
        /// Starts at -1 so that the first MoveNext lands on element 0.
        /// </summary>
        private int m_index = -1;

        internal DsdEntryCollectionEnumerator(DsdEntryCollection collection)
        {
            m_collection = collection;
        }

        public unsafe object Current
        {
            get
            {
                if (m_index < 0 || m_index >= m_collection.Count)
                {
                    throw new InvalidOperationException();
                }
                // The first pointer-sized field of the native collection holds the array's base.
                // Adding m_index steps by whole AcPlDSDEntry elements, and autoDelete false leaves
                // the element owned by the array.
                AcPlDSDEntry* entries = *(AcPlDSDEntry**)m_collection.GetImpObj();
                return new DsdEntry(new IntPtr(entries + m_index), false);
            }
        }

        public bool MoveNext()
        {
            // Count is re-read on every step; with Count 2 the calls return true, true, then
            // false.
            return ++m_index < m_collection.Count;
        }

        public void Reset()
        {
            m_index = -1;
        }
    }
}

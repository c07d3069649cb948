/*
 * Presents a native array of plot configuration records as an ICollection. The enumerator keeps an
 * index that starts at -1; MoveNext advances it and checks it against Count. Current wraps the
 * element at that index in a new PlotConfigInfo with autoDelete false, so the wrapper never
 * deletes the element.
 */
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections;

namespace Autodesk.AutoCAD.PlottingServices
{
    internal class PlotConfigInfoCollectionEnumerator : IEnumerator
    {
        private PlotConfigInfoCollection m_col;
        /// <summary>
        /// Holds -1 before the first MoveNext and Count or more once past the end; Current throws
        /// InvalidOperationException in both states.
        /// </summary>
        private int m_i;
        protected internal PlotConfigInfoCollectionEnumerator(PlotConfigInfoCollection collection)
        {
            m_col = collection;
            m_i = -1;
        }

        public virtual unsafe object Current
        {
            get
            {
                if (m_i >= 0 && m_i < m_col.Count)
                {
                    IntPtr objectItemPointer;
                    NativeConfigArray* pThis = m_col.GetImpObj();
                    // Elements lie 16 bytes apart, starting from the data pointer the array stores
                    // first; for example, index 2 lies 32 bytes past it.
                    objectItemPointer = new IntPtr((m_i * 16L) + *(long*)pThis);
                    PlotConfigInfo returnValue = new PlotConfigInfo(objectItemPointer, false);
                    GC.KeepAlive(this);
                    return returnValue;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public virtual bool MoveNext()
        {
            ++m_i;
            // m_i keeps growing past the end, so each further call returns false until Reset.
            bool rv = m_i < m_col.Count;
            GC.KeepAlive(this);
            return rv;
        }

        public virtual void Reset()
        {
            m_i = -1;
        }
    }

    [Wrapper("AcArray<AcPlPlotConfigInfo, AcArrayObjectCopyReallocator<AcPlPlotConfigInfo> >")]
    public sealed partial class PlotConfigInfoCollection : DisposableWrapper, ICollection
    {
        internal unsafe NativeConfigArray* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            GC.KeepAlive(this);
            return (NativeConfigArray*)pImpObj;
        }

        internal PlotConfigInfoCollection(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }

        public void CopyTo(PlotConfigInfo[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        object ICollection.SyncRoot
        {
            get
            {
                // No synchronization object is offered, and IsSynchronized is false.
                return null;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new PlotConfigInfoCollectionEnumerator(this);
        }
    
        /// <summary>
        /// The native array keeps its item pointer at 0 and its logical length as the int at 12.
        /// </summary>
        public unsafe int Count
        {
            get
            {
                int rv = ((int*)GetImpObj())[3];
                GC.KeepAlive(this);
                return rv;
            }
        }

        /// <summary>
        /// index is not checked up front; SetValue throws once index passes the end of array, after
        /// the earlier items have already been written.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            foreach (object item in this)
            {
                array.SetValue(item, index++);
            }
        }
    }
}

using System;
using System.Collections;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlDSDEntries")]
    public sealed partial class DsdEntryCollection : DisposableWrapper, ICollection
    {
        /// <summary>
        /// The pointer is read from UnmanagedObject, and KeepAlive holds this wrapper until then so
        /// the native object is not released mid-read.
        /// </summary>
        internal unsafe AdsFilterList* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AdsFilterList* impObj = (AdsFilterList*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }

        internal DsdEntryCollection(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        /// <summary>
        /// A null SyncRoot means callers cannot lock on this collection to synchronize access.
        /// </summary>
        object ICollection.SyncRoot => null;

        bool ICollection.IsSynchronized => false;

        public IEnumerator GetEnumerator()
        {
            // The enumerator is given this collection, so it reads the live native entries rather
            // than a snapshot.
            return new DsdEntryCollectionEnumerator(this);
        }

        /// <summary>
        /// This forwards to the explicit ICollection.CopyTo, giving callers a typed overload.
        /// </summary>
        public void CopyTo(DsdEntry[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }
    
        public int Count
        {
            get { throw new NotImplementedException(); }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }
    }
}

namespace Autodesk.AutoCAD.PlottingServices
{
    internal class DsdEntryCollectionEnumerator : IEnumerator
    {
        internal DsdEntryCollectionEnumerator(DsdEntryCollection collection)
        {
            throw new NotImplementedException();
        }

        public object Current
        {
            get { throw new NotImplementedException(); }
        }

        public bool MoveNext()
        {
            throw new NotImplementedException();
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }
    }
}

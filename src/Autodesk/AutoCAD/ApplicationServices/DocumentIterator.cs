/*
 * Partial IEnumerator wrapper over a native document iterator; GetImpObj yields the native
 * pointer, and Reset always throws NotSupportedException, so an enumeration cannot be restarted.
 */
using System;
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    [Wrapper("AcApDocumentIterator")]
    internal partial class DocumentIterator : DisposableWrapper, IEnumerator
    {
        private bool m_bBeforeFirst;

        internal unsafe AcApDocumentIterator* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            // Keeps this wrapper reachable until the pointer has been read.
            GC.KeepAlive(this);
            return (AcApDocumentIterator*)pImpObj;
        }

        public virtual void Reset()
        {
            throw new NotSupportedException();
        }
    }
}

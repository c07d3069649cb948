/*
 * Partial IEnumerator wrapper over a native recent-document iterator; Reset always throws
 * NotSupportedException, and the private GetImpObj gives other members of this class the native
 * pointer.
 */
using System;
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    [Wrapper("AcApRecentDocumentIterator")]
    internal partial class RecentDocumentIterator : DisposableWrapper, IEnumerator
    {
        private bool m_bBeforeFirst;

        public virtual void Reset()
        {
            throw new NotSupportedException();
        }

        private unsafe AcApRecentDocumentIterator* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            // Prevents collection of the wrapper before UnmanagedObject has been read.
            GC.KeepAlive(this);
            return (AcApRecentDocumentIterator*)pImpObj;
        }
    }
}

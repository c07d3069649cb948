/*
 * Disposable wrapper over a native xref file lock; on teardown it releases the file before
 * destroying the native object, and its ReleaseFile and ReloadFile methods forward fixed arguments
 * to fuller overloads.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    [Wrapper("AcEdXrefFileLock")]
    public sealed partial class XrefFileLock : DisposableWrapper
    {
        /// <summary>Return the impl object pointer.</summary>
        private unsafe AcEdXrefFileLock* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            GC.KeepAlive(this);
            return (AcEdXrefFileLock*)pImpObj;
        }

        protected sealed override unsafe void DeleteUnmanagedObject()
        {
            // Release the file first
            ReleaseFile();

            AcEdXrefFileLock* pThis = GetImpObj();
            // A null native pointer skips the teardown, but the file release above has already run
            // either way.
            if (pThis != null)
            {
                Module1.djx(pThis);
                Module1.delete(pThis, 72);
            }
            GC.KeepAlive(this);
        }

        public void ReleaseFile()
        {
            ReleaseFile(false, true);
        }

        public static void ReloadFile(ObjectIdCollection blocks)
        {
            // Both ReloadFile forms pass -1 as their final argument.
            ReloadFile(blocks, -1);
        }

        public void ReloadFile()
        {
            this.ReloadFile(-1);
        }
    }
}

/*
 * Application-side transaction manager wrapper, plus a transaction type that keeps its manager and
 * flushes that manager's graphics after each commit.
 */
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    [Runtime.Wrapper("AcTransactionManager")]
    public sealed partial class TransactionManager : DatabaseServices.TransactionManager
    {
        internal TransactionManager(IntPtr unmanagedObject, bool bAutoDelete)
            : base(unmanagedObject, bAutoDelete)
        {
        }

        internal unsafe AcTransactionManager* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            GC.KeepAlive(this);
            return (AcTransactionManager*)pImpObj;
        }

        /// <summary>
        /// Empty, so disposing this wrapper never deletes the native manager.
        /// </summary>
        protected sealed override void DeleteUnmanagedObject()
        {
        }
    }

    internal sealed class AppTransaction : DatabaseServices.Transaction
    {
        /// <summary>
        /// Set once by the constructor and returned by the TransactionManager property.
        /// </summary>
        private TransactionManager m_mgr;
        protected internal AppTransaction(IntPtr unmanagedPointer, bool autoDelete, TransactionManager mgr)
            : base(unmanagedPointer, autoDelete)
        {
            m_mgr = mgr;
        }

        public override DatabaseServices.TransactionManager TransactionManager
        {
            get
            {
                return m_mgr;
            }
        }

        public sealed override void Commit()
        {
            TransactionManager mgr = (TransactionManager)TransactionManager;
            base.Commit();
            // Runs only after base.Commit returns; if Commit throws, nothing is flushed.
            mgr.FlushGraphics();
            // Keeps the transaction reachable until both the commit and the flush are done.
            GC.KeepAlive(this);
        }
    }
}

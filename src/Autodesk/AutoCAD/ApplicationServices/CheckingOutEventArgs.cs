/*
 * Carries a long transaction and the object ids about to be checked out to handlers of the
 * checking-out notification, and collects a veto: the flag starts false, Veto sets it, and
 * IsVetoed reads it back internally.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class CheckingOutEventArgs : EventArgs
    {
        private ObjectIdCollection m_pObjectIdCollection;

        private LongTransaction m_pLongTransaction;

        private bool m_veto;

        public CheckingOutEventArgs(LongTransaction longTrans, ObjectIdCollection objCollection)
        {
            m_pObjectIdCollection = objCollection;
            m_pLongTransaction = longTrans;
            m_veto = false;
        }

        /// <summary>
        /// Nothing resets the flag, so one handler's veto stands even if later handlers run.
        /// </summary>
        public void Veto()
        {
            m_veto = true;
        }

        public LongTransaction Transaction
        {
            get
            {
                return m_pLongTransaction;
            }
        }

        public ObjectIdCollection CheckOutSet
        {
            get
            {
                return m_pObjectIdCollection;
            }
        }

        internal bool IsVetoed
        {
            // U1 marshals the flag to native callers as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_veto;
            }
        }
    }
}

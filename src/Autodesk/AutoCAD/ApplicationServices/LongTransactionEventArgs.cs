/*
 * Passes the long transaction to handlers of the CheckedOut, CheckingIn, CheckedIn and Aborted
 * events; unlike CheckingOutEventArgs it carries no object set and offers no veto.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class LongTransactionEventArgs : EventArgs
    {
        private LongTransaction m_pLongTransaction;

        public LongTransactionEventArgs(LongTransaction longTrans)
        {
            m_pLongTransaction = longTrans;
        }

        public LongTransaction Transaction
        {
            get
            {
                return m_pLongTransaction;
            }
        }
    }
}

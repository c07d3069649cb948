/*
 * Wraps a native recent-document object by keeping the pointer passed to its internal constructor;
 * the private GetImpObj hands that same pointer back unchanged, and the class never frees it.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class RecentDocument
    {
        private string m_sPath;
        private string m_sVersion;
        private ValueType m_lastOpenedTime;
        private string m_sLastSavedBy;
        private string m_sCurrentlyOpenBy;
        private System.Windows.Media.Imaging.BitmapSource m_preview;
        private unsafe AcApRecentDocument* m_pImpObj;

        internal unsafe RecentDocument(AcApRecentDocument* pImp)
        {
            m_pImpObj = pImp;
        }

        private unsafe AcApRecentDocument* GetImpObj()
        {
            return m_pImpObj;
        }
    }
}

/*
 * Wraps one RecentDocument for event handlers and exposes it read-only; the internal constructor
 * keeps creation inside this assembly.
 */
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class DocumentPinStateChangedEventArgs : EventArgs
    {
        private RecentDocument m_document;

        public RecentDocument RecentDocument
        {
            get
            {
                return m_document;
            }
        }

        internal DocumentPinStateChangedEventArgs(RecentDocument doc)
        {
            m_document = doc;
        }
    }
}

/*
 * Carries the Document that a document-collection event concerns. Only code in this assembly can
 * construct it, and the document cannot be changed afterward.
 */
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class DocumentCollectionEventArgs : EventArgs 
    {
        internal DocumentCollectionEventArgs(Document doc) 
        { 
            m_document = doc; 
        }

        public Document Document
        {
            get
            {
                return m_document;
            }
        }

        private Document m_document;
    }
}

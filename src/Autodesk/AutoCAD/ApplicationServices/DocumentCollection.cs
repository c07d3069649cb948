using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// The document manager: one wrapper per native document, the active document, and the
    /// notifications the host sends when a document is created or about to be destroyed.
    /// </summary>
    public sealed class DocumentCollection : IDisposable
    {
        private Dictionary<IntPtr, Document> m_documents;
        private unsafe DocumentCollectionSlot* m_reactor;

        /// <summary>
        /// The reactor block's slot holds this collection, so the host's document notifications
        /// reach it through GetDocumentCollection.
        /// </summary>
        internal unsafe DocumentCollection()
        {
            m_documents = new Dictionary<IntPtr, Document>();
            m_reactor = (DocumentCollectionSlot*)Module1.@new(8uL);
            *(long*)m_reactor = (long)GCHandle.ToIntPtr(GCHandle.Alloc(this));
            Module1.acDocManagerAddReactor(m_reactor);
        }

        public unsafe void Dispose()
        {
            if (m_reactor != null)
            {
                Module1.acDocManagerRemoveReactor(m_reactor);
                Module1.FreeDocumentCollectionHandle(m_reactor);
                Module1.delete(m_reactor, 8uL);
                m_reactor = null;
            }
        }

        internal unsafe Document LookupDocument(AcApDocument* doc)
        {
            m_documents.TryGetValue(new IntPtr(doc), out Document document);
            return document;
        }

        internal unsafe void AddDocument(AcApDocument* doc, Document document)
        {
            m_documents[new IntPtr(doc)] = document;
        }

        public unsafe Document MdiActiveDocument
        {
            get { return Document.Create(Module1.acDocManagerCurDocument()); }
        }

        public event DocumentCollectionEventHandler DocumentCreated;

        public event DocumentCollectionEventHandler DocumentToBeDestroyed;

        internal unsafe void OnDocumentCreated(AcApDocument* doc)
        {
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(Document.Create(doc)));
        }

        /// <summary>
        /// Handlers see the document before its wrapper is dropped from the map.
        /// </summary>
        internal unsafe void OnDocumentToBeDestroyed(AcApDocument* doc)
        {
            Document document = Document.Create(doc);
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(document));
            m_documents.Remove(new IntPtr(doc));
        }

        /// <summary>
        /// Queues the callback to run in the application context, when the host's command line is
        /// next idle.
        /// </summary>
        public unsafe void ExecuteInApplicationContext(ExecuteInApplicationContextCallback callback, object data)
        {
            GCHandle handle = GCHandle.Alloc(new MyCallbackData(callback, data));
            Module1.acedExecuteInApplicationContext(&Module1.myCallback, GCHandle.ToIntPtr(handle).ToPointer());
        }

        /// <summary>
        /// The asynchronous form: the result completes when the task the callback returns does.
        /// </summary>
        public unsafe ExecutionResult ExecuteInApplicationContext(Func<object, Task> callback, object data)
        {
            ExecutionResult result = new ExecutionResult();
            GCHandle handle = GCHandle.Alloc(new MyCallbackData(callback, data, result));
            Module1.acedExecuteInApplicationContext(&Module1.myCallback, GCHandle.ToIntPtr(handle).ToPointer());
            return result;
        }

        /// <summary>
        /// The outcome of an asynchronous callback run in the application context.
        /// </summary>
        public sealed class ExecutionResult
        {
            private Task m_task;

            internal ExecutionResult()
            {
            }

            public bool IsCompleted
            {
                get { return m_task != null; }
            }

            public Exception Exception
            {
                get { return m_task?.Exception?.InnerException; }
            }

            internal static void Continuation(Task task, object state)
            {
                ((ExecutionResult)state).m_task = task;
            }
        }
    }
}

/*
 * Gives each open document its own instance of a user type. PerDocumentCommandClass creates the
 * active document's instance lazily, on the first command run there, and invokes the command
 * method on it. PerDocumentUserClassHandler creates one eagerly for every document open at
 * construction and for each document created later. Both listen for DocumentToBeDestroyed to
 * dispose and drop that document's instance, and both unsubscribe from the document manager when
 * disposed with true.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

#nullable enable
namespace Autodesk.AutoCAD.Runtime
{
    internal class PerDocumentCommandClass : CommandClass
    {
        /// <summary>
        /// Maps each document to its instance; Invoke fills it and the destroy handler empties it.
        /// </summary>
        private Dictionary<Document, object> m_map;

        public PerDocumentCommandClass() : base()
        {
            m_map = new Dictionary<Document, object>();
            // If subscribing throws, the finally disposes the base before the exception leaves the
            // constructor, because the caller never receives the object to dispose.
            bool success = false;
            try
            {
                Application.DocumentManager.DocumentToBeDestroyed += OnDocumentToBeDestroyed;
                GC.KeepAlive(this);
                success = true;
            }
            finally
            {
                if (!success)
                    base.Dispose(true);
            }
        }

        private void OnDocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            // Instances that do not implement IDisposable are only removed from the map.
            if (m_map.TryGetValue(e.Document, out var obj))
            {
                if (obj is IDisposable disp)
                    disp.Dispose();
                m_map.Remove(e.Document);
            }
            GC.KeepAlive(this);
        }

        private void RemoveDocumentEvents()
        {
            Application.DocumentManager.DocumentToBeDestroyed -= OnDocumentToBeDestroyed;
            GC.KeepAlive(this);
        }

        public override void Invoke(MethodInfo mi, [MarshalAs(UnmanagedType.U1)] bool bLispFunction)
        {
            object? obj = null;
            var doc = Application.DocumentManager.MdiActiveDocument;
            // With no active document there is no instance to run on: the host reports the
            // command failed.
            if (doc == null)
            {
                throw new InvalidOperationException("No active document.");
            }
            // The same instance serves every later command in this document, so state left by one
            // command is seen by the next.
            if (!m_map.TryGetValue(doc, out obj))
            {
                obj = Factory.Create(mi.ReflectedType);
                m_map.Add(doc, obj);
            }
            InvokeWorkerWithExceptionFilter(mi, obj, bLispFunction);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Only the disposing path unsubscribes, and the finally still disposes the base if
            // unsubscribing throws.
            if (A_0)
            {
                try
                {
                    RemoveDocumentEvents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else { base.Dispose(false); }
        }
    }

#nullable restore
    internal partial class PerDocumentUserClassHandler : IDisposable
    {
        private Type m_customClassType;
        private Dictionary<Document, object> m_map;

        public unsafe PerDocumentUserClassHandler(Type customClassType)
        {
            m_customClassType = customClassType;
            m_map = new Dictionary<Document, object>();
            // Both subscriptions keep this object reachable from the document manager until
            // Dispose(true) removes them. The documents already open get their instance now.
            Application.DocumentManager.DocumentToBeDestroyed += OnDocumentToBeDestroyed;
            Application.DocumentManager.DocumentCreated += OnDocumentCreated;
            // Uses the native count and index to wrap every document already open, since
            // DocumentCreated only reports documents created later.
            for (int i = 0; i < Module1.acDocManagerDocumentCount(); i++)
            {
                AddDocument(Document.Create(Module1.acDocManagerDocumentAt(i)));
            }
            GC.KeepAlive(this);
        }

        private void OnDocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            if (m_map.TryGetValue(e.Document, out var obj))
            {
                if (obj is IDisposable disp)
                    disp.Dispose();
                m_map.Remove(e.Document);
            }
            GC.KeepAlive(this);
        }

        private void OnDocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            AddDocument(e.Document);
            GC.KeepAlive(this);
        }

        private void AddDocument(Document document)
        {
            // Dictionary.Add throws if the document already has an instance.
            m_map.Add(document, Factory.Create(m_customClassType));
        }

        private void RemoveDocumentEvents()
        {
            Application.DocumentManager.DocumentToBeDestroyed -= OnDocumentToBeDestroyed;
            Application.DocumentManager.DocumentCreated -= OnDocumentCreated;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Disposing only removes the two subscriptions and leaves the mapped instances as they
        /// are.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                RemoveDocumentEvents();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
#nullable restore

// Stand-in host: the notifications the host owes the reactors the layer registered. Each reactor
// kind has its list; on each event the host calls the project's callback for that kind, as a
// native vtable call would.
using System;

namespace HostStandIn
{
    public static unsafe partial class Host
    {
        internal const string DocumentManagerReactors = "DocumentManager";
        internal const string ApplicationReactors = "Application";

        private static void OnDocumentCreated(HostDocument document)
        {
            foreach (IntPtr reactor in Reactors(DocumentManagerReactors))
            {
                Module1.OnDocumentCreated((DocumentCollectionSlot*)reactor, (AcApDocument*)document.Pointer);
            }
        }

        private static void OnDocumentToBeDestroyed(HostDocument document)
        {
            foreach (IntPtr reactor in Reactors(DocumentManagerReactors))
            {
                Module1.OnDocumentToBeDestroyed((DocumentCollectionSlot*)reactor, (AcApDocument*)document.Pointer);
            }
        }

        /// <summary>After every command the application reactors hear which command ended.</summary>
        private static void OnCommandFinished(string globalName)
        {
            foreach (IntPtr reactor in Reactors(ApplicationReactors))
            {
                fixed (char* name = globalName)
                {
                    Module1.RemoveUnmanagedResources((CApplicationReactorImpl*)reactor, name);
                }
            }
        }

        // The editor reactor's notifications, written by the documents area.
        static partial void OnCommandWillStart(string globalName);
        static partial void OnCommandEnded(string globalName);
        static partial void OnCommandCancelled(string globalName);
        static partial void OnCommandFailed(string globalName);
        static partial void OnUnknownCommand(string name);
        static partial void OnLispWillStart(string firstLine);
        static partial void OnLispEnded();
        static partial void OnLispCancelled();

        // A regeneration of the drawing's views, written by the graphics area.
        static partial void OnRegen();
    }
}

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

        // A regeneration of the drawing's views, written by the graphics area.
        static partial void OnRegen();
    }
}

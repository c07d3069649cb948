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

        /// <summary>Sends one notification to every reactor of a kind.</summary>
        private static void Notify(string kind, Action<IntPtr> notify)
        {
            foreach (IntPtr reactor in Reactors(kind))
            {
                notify(reactor);
            }
        }

        private static void OnDocumentCreated(HostDocument document)
        {
            Notify(DocumentManagerReactors, r => Module1.OnDocumentCreated((DocumentCollectionSlot*)r, (AcApDocument*)document.Pointer));
        }

        private static void OnDocumentToBeDestroyed(HostDocument document)
        {
            Notify(DocumentManagerReactors, r => Module1.OnDocumentToBeDestroyed((DocumentCollectionSlot*)r, (AcApDocument*)document.Pointer));
        }

        /// <summary>After every command the application reactors hear which command ended.</summary>
        private static void OnCommandFinished(string globalName)
        {
            Notify(ApplicationReactors, r => Module1.RemoveUnmanagedResources((CApplicationReactorImpl*)r, Text(globalName)));
        }

        // A regeneration of the drawing's views, written by the graphics area.
        static partial void OnRegen();
    }
}

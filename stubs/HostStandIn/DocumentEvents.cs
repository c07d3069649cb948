// Stand-in host: the editor notifications the host sends about a document (commands, lisp,
// opening and closing a drawing, layout switches, view and implied-selection changes, modeless
// operations), the built-ins that cause the last ones, the modal and window-message built-ins,
// and the audit of a drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;

namespace HostStandIn
{
    public static unsafe partial class Host
    {
        internal const string EditorReactors = "Editor";

        private static readonly bool s_layoutBuiltIn = RegisterBuiltIn("LAYOUT", SwitchLayout);
        private static readonly bool s_panBuiltIn = RegisterBuiltIn("PAN", Pan);
        private static readonly bool s_selectAllBuiltIn = RegisterBuiltIn("AI_SELALL", SelectAll);
        private static readonly bool s_modelessBuiltIn = RegisterBuiltIn("MODELESS", RunModelessOperation);
        private static readonly bool s_aboutBuiltIn = RegisterBuiltIn("ABOUT", About);
        private static readonly bool s_messageBuiltIn = RegisterBuiltIn("MESSAGE", SendMessage);

        /// <summary>Tells every editor reactor about an event of the document, with a text (or null).</summary>
        private static void NotifyEditor(HostDocument document, string text, delegate*<CEditorReactorImpl*, AcApDocument*, char*, void> callback)
        {
            fixed (char* p = text)
            {
                foreach (IntPtr reactor in Reactors(EditorReactors))
                {
                    callback((CEditorReactorImpl*)reactor, (AcApDocument*)(document?.Pointer ?? IntPtr.Zero), p);
                }
            }
        }

        private static void NotifyEditor(HostDocument document, delegate*<CEditorReactorImpl*, AcApDocument*, void> callback)
        {
            foreach (IntPtr reactor in Reactors(EditorReactors))
            {
                callback((CEditorReactorImpl*)reactor, (AcApDocument*)(document?.Pointer ?? IntPtr.Zero));
            }
        }

        private static void OnCommandWillStart(string globalName) => NotifyEditor(s_active, globalName, &Module1.OnEditorCommandWillStart);

        private static void OnCommandEnded(string globalName) => NotifyEditor(s_active, globalName, &Module1.OnEditorCommandEnded);

        private static void OnCommandCancelled(string globalName) => NotifyEditor(s_active, globalName, &Module1.OnEditorCommandCancelled);

        private static void OnCommandFailed(string globalName) => NotifyEditor(s_active, globalName, &Module1.OnEditorCommandFailed);

        private static void OnUnknownCommand(string name) => NotifyEditor(s_active, name, &Module1.OnEditorUnknownCommand);

        private static void OnLispWillStart(string firstLine) => NotifyEditor(s_active, firstLine, &Module1.OnEditorLispWillStart);

        private static void OnLispEnded() => NotifyEditor(s_active, &Module1.OnEditorLispEnded);

        private static void OnLispCancelled() => NotifyEditor(s_active, &Module1.OnEditorLispCancelled);

        /// <summary>The document current when the open starts hears both open notifications.</summary>
        private static void OnBeginDwgOpen(string fileName) => NotifyEditor(s_active, fileName, &Module1.OnEditorBeginDwgOpen);

        private static void OnEndDwgOpen(string fileName) => NotifyEditor(s_active, fileName, &Module1.OnEditorEndDwgOpen);

        /// <summary>True when a reactor vetoed the close; every reactor hears the request.</summary>
        private static bool OnBeginDocumentClose(HostDocument document)
        {
            bool vetoed = false;
            foreach (IntPtr reactor in Reactors(EditorReactors))
            {
                vetoed |= Module1.OnEditorBeginDocumentClose((CEditorReactorImpl*)reactor, (AcApDocument*)document.Pointer);
            }
            return vetoed;
        }

        private static void OnCloseAborted(HostDocument document) => NotifyEditor(document, &Module1.OnEditorCloseAborted);

        private static void OnCloseWillStart(HostDocument document) => NotifyEditor(document, &Module1.OnEditorCloseWillStart);

        /// <summary>LAYOUT name: makes one of the drawing's layouts current.</summary>
        private static void SwitchLayout(string argument)
        {
            string name = argument ?? NextAnswer("Layout to make current: ");
            if (name == null || s_active == null)
            {
                return;
            }
            string layout = s_active.Database.Layouts.Find(l => string.Equals(l, name, StringComparison.OrdinalIgnoreCase));
            if (layout == null)
            {
                s_output.WriteLine("Layout \"" + name + "\" not found.");
                return;
            }
            NotifyEditor(s_active, layout, &Module1.OnEditorLayoutSwitching);
            s_active.CurrentLayout = layout;
            NotifyEditor(s_active, layout, &Module1.OnEditorLayoutSwitched);
        }

        /// <summary>
        /// PAN dx,dy[,dz]: moves the center of the model-space view (viewport 2 of the drawing's
        /// graphics); the view-modified bit (16) of DBMOD is set.
        /// </summary>
        private static void Pan(string argument)
        {
            string text = argument ?? NextAnswer("Displacement: ");
            if (text == null || s_active == null)
            {
                return;
            }
            Point3d? displacement = HostDocument.ParsePoint(text);
            if (displacement == null)
            {
                s_output.WriteLine("Invalid point.");
                return;
            }
            HostGraphics graphics = Graphics(s_active);
            if (graphics.Viewports.TryGetValue(2, out HostViewParameters view))
            {
                view.Center += displacement.Value - Point3d.Origin;
                graphics.Viewports[2] = view;
            }
            s_active.Dbmod |= 16;
            NotifyEditor(s_active, &Module1.OnEditorViewChanged);
        }

        /// <summary>AI_SELALL: every entity of the current layout becomes the implied selection.</summary>
        private static void SelectAll(string argument)
        {
            if (s_active == null)
            {
                return;
            }
            s_active.ImpliedSelection = s_active.Database.Entities.Where(e => e.Layout == s_active.CurrentLayout).Select(e => e.Id).ToList();
            s_output.WriteLine(s_active.ImpliedSelection.Count + " found");
            NotifyEditor(s_active, &Module1.OnEditorImpliedSelectionChanged);
        }

        /// <summary>MODELESS context: an operation from a modeless window (a palette) on the drawing.</summary>
        private static void RunModelessOperation(string argument)
        {
            string context = argument ?? NextAnswer("Context: ");
            if (context == null)
            {
                return;
            }
            NotifyEditor(s_active, context, &Module1.OnEditorModelessOperationWillStart);
            NotifyEditor(s_active, context, &Module1.OnEditorModelessOperationEnded);
        }

        /// <summary>ABOUT: the host's modal about box, between the enter- and leave-modal notifications.</summary>
        private static void About(string argument)
        {
            Module1.RaiseModalChanged(true);
            s_output.WriteLine("Host stand-in: a command-line host for the managed API layer.");
            Module1.RaiseModalChanged(false);
        }

        /// <summary>
        /// MESSAGE number: a window message reaches the host's message loop; the layer sees it first,
        /// and a message the layer handled is not dispatched.
        /// </summary>
        private static void SendMessage(string argument)
        {
            string text = argument ?? NextAnswer("Message: ");
            tagMSG msg = default;
            if (text == null)
            {
                return;
            }
            if (!uint.TryParse(text, out msg.message))
            {
                s_output.WriteLine("Invalid message.");
                return;
            }
            s_output.WriteLine(Module1.RaisePreTranslateMessage(&msg) ? "Message " + msg.message + " handled by the layer." : "Message " + msg.message + " dispatched.");
        }

        /// <summary>
        /// The host's audit: every entity's coordinates must be finite numbers; with fixErrors the
        /// bad entities are erased. With echo the host reports what it checked and found.
        /// </summary>
        internal static void Audit(HostDatabase database, bool fixErrors, bool echo)
        {
            bool Finite(double v) => !double.IsNaN(v) && !double.IsInfinity(v);
            List<HostEntity> bad = database.Entities.FindAll(e => e.Points.Any(p => !Finite(p.X) || !Finite(p.Y) || !Finite(p.Z)));
            if (echo)
            {
                s_output.WriteLine("Auditing entities: " + database.Entities.Count + " objects audited");
                foreach (HostEntity entity in bad)
                {
                    s_output.WriteLine(entity.Kind + " " + entity.Id.ToString("X") + ": invalid coordinate" + (fixErrors ? ", erased" : ""));
                }
                s_output.WriteLine("Total errors found " + bad.Count + " fixed " + (fixErrors ? bad.Count : 0));
            }
            if (fixErrors)
            {
                database.Entities.RemoveAll(bad.Contains);
            }
        }
    }
}

// Stand-in host: the drag loop of a jig. Each typed answer is a sample that the jig's sampler
// takes through the jig's acquisitions; a sample the sampler reports unchanged is followed by the
// next answer, a changed one is accepted: the jig updates and draws its preview and the drag ends.
// A keyword, an accepted empty answer or a cancel ends the drag too. Around the drag the host
// tells the active document's input context reactors. There is no view: the draw contexts it
// hands a jig draw nothing.
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

namespace HostStandIn
{
    /// <summary>What the jig of a drag asked the host for, and its last sample.</summary>
    public sealed class HostDrag
    {
        public string Prompt;
        public string Keywords;
        public int Cursor;
        public int Controls;
        public Point3d? BasePoint;
        public int Samples;
        internal AcEdPromptKind Kind;
        internal Point3d Point;
        internal double Number;
        internal string Text;
    }

    /// <summary>A draw context the host hands a draw jig.</summary>
    public sealed class HostDrawContext : INativeObject
    {
        public HostDrawContext(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    public static unsafe partial class Host
    {
        /// <summary>The user input control that lets an empty answer end a drag.</summary>
        private const int NullResponseAccepted = 2;

        /// <summary>The drag running, or the last one.</summary>
        public static HostDrag LastDrag { get; private set; }

        internal static AcEdJig.DragStatus Drag(IntPtr jig)
        {
            HostDrag drag = new HostDrag();
            LastDrag = drag;
            AcEdJig.DragStatus status;
            do
            {
                status = Module1.JigSampler((AcMgJig*)jig);
            }
            while (status == AcEdJig.DragStatus.kNoChange);
            if (status == AcEdJig.DragStatus.kNormal)
            {
                Module1.JigUpdate((AcMgJig*)jig);
                IntPtr world = Native.Alloc(new HostDrawContext("AcGiWorldDraw"));
                IntPtr viewport = Native.Alloc(new HostDrawContext("AcGiViewportDraw"));
                if (!Module1.JigWorldDraw((AcMgJig*)jig, (AcGiWorldDraw*)world))
                {
                    Module1.JigViewportDraw((AcMgJig*)jig, (AcGiViewportDraw*)viewport);
                }
                Native.Delete(world);
                Native.Delete(viewport);
            }
            NotifyDraggingEnded(drag, status);
            return status;
        }

        internal static AcEdJig.DragStatus AcquirePoint(Point3d? basePoint, out Point3d point)
        {
            Point3d parsed = default(Point3d);
            AcEdJig.DragStatus status = Acquire(AcEdPromptKind.kPoint, basePoint, prompt => GetPointAnswer(prompt, out parsed));
            point = LastDrag.Point = parsed;
            return status;
        }

        /// <summary>A distance or an angle: a number, or a point measured from the base point.</summary>
        internal static AcEdJig.DragStatus AcquireNumber(AcEdPromptKind kind, Point3d? basePoint, out double value)
        {
            double parsed = 0;
            AcEdJig.DragStatus status = Acquire(kind, basePoint, prompt => Ask(prompt, answer => ParseNumber(kind, basePoint, answer, out parsed)));
            value = LastDrag.Number = parsed;
            return status;
        }

        internal static AcEdJig.DragStatus AcquireString(out string text)
        {
            AcEdJig.DragStatus status = Acquire(AcEdPromptKind.kString, null, prompt => Ask(prompt, answer => true));
            text = LastDrag.Text = status == AcEdJig.DragStatus.kNormal ? s_lastInput : null;
            return status;
        }

        /// <summary>
        /// Takes one sample with the drag's prompt and keywords. The first sample of a drag starts
        /// it for the reactors. An empty answer is taken only when the jig accepts a null response;
        /// a keyword's status is its place in the list, from 1.
        /// </summary>
        private static AcEdJig.DragStatus Acquire(AcEdPromptKind kind, Point3d? basePoint, Func<string, int> ask)
        {
            HostDrag drag = LastDrag;
            drag.Kind = kind;
            drag.BasePoint = basePoint;
            if (drag.Samples++ == 0)
            {
                NotifyPrompt(&Module1.OnInputContextDragging, kind, drag.Prompt, drag.Keywords, basePoint);
            }
            while (true)
            {
                InitGet(drag.Keywords);
                switch (ask(drag.Prompt))
                {
                    case Interop.RTNORM:
                        return AcEdJig.DragStatus.kNormal;
                    case Interop.RTCAN:
                        return AcEdJig.DragStatus.kCancel;
                    case Interop.RTKWORD:
                        return (AcEdJig.DragStatus)(Array.IndexOf(KeywordNames(drag.Keywords).Global, s_lastInput) + 1);
                    default:
                        if ((drag.Controls & NullResponseAccepted) != 0)
                        {
                            return AcEdJig.DragStatus.kNull;
                        }
                        break;
                }
            }
        }

        /// <summary>The drag's status as the host's status code, with its last sample.</summary>
        private static void NotifyDraggingEnded(HostDrag drag, AcEdJig.DragStatus status)
        {
            if (s_active == null)
            {
                return;
            }
            int code = status == AcEdJig.DragStatus.kNormal ? Interop.RTNORM
                : status == AcEdJig.DragStatus.kCancel ? Interop.RTCAN
                : status == AcEdJig.DragStatus.kNull ? Interop.RTNONE
                : status > AcEdJig.DragStatus.kNormal ? Interop.RTKWORD : Interop.RTERROR;
            string text = code == Interop.RTKWORD ? s_lastInput : drag.Text;
            AcGePoint3d point = new AcGePoint3d { x = drag.Point.X, y = drag.Point.Y, z = drag.Point.Z };
            foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
            {
                fixed (char* result = text)
                {
                    Module1.OnInputContextDraggingEnded((AcMgInputContextReactor*)reactor, drag.Kind, code, &point, drag.Number, result);
                }
            }
        }
    }
}

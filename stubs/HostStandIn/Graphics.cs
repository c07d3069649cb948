// Stand-in host: the graphics system of each open drawing, with no rendering. A view holds the
// view parameters of a viewport (center and height), a model the transient drawing mode it was
// asked for, the kernel the count of its users. The host makes a viewport's view when it first
// draws the viewport (REGEN, a 2D view) or when a plug-in obtains one with a kernel (a 3D view),
// updates the views on each regen and destroys them when the graphics configuration changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsSystem;

namespace HostStandIn
{
    /// <summary>The view parameters of a viewport: what its view shows.</summary>
    public struct HostViewParameters
    {
        public Point3d Center;
        public double Height;
    }

    /// <summary>The graphics view of a viewport.</summary>
    public sealed class HostView : INativeObject
    {
        internal HostView(bool is3d, HostViewParameters parameters)
        {
            Is3d = is3d;
            Parameters = parameters;
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcGsView";

        public IntPtr Pointer { get; }

        public bool Is3d { get; }

        public HostViewParameters Parameters { get; set; }
    }

    /// <summary>The graphics model the host keeps for one transient drawing mode.</summary>
    public sealed class HostModel : INativeObject
    {
        internal HostModel(int mode, int subMode)
        {
            Mode = mode;
            SubMode = subMode;
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcGsModel";

        public IntPtr Pointer { get; }

        public int Mode { get; }

        public int SubMode { get; }
    }

    /// <summary>The host's graphics kernel and the count of those who acquired it.</summary>
    public sealed class HostGraphicsKernel : INativeObject
    {
        internal HostGraphicsKernel()
        {
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcGsGraphicsKernel";

        public IntPtr Pointer { get; }

        public int References { get; internal set; }
    }

    /// <summary>A drawing's graphics manager: its viewports, their views and its models.</summary>
    public sealed class HostGraphics : INativeObject
    {
        internal HostGraphics()
        {
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcGsManager";

        public IntPtr Pointer { get; }

        /// <summary>The viewports by number: 1 the paper-space view, 2 the model-space view.</summary>
        public Dictionary<int, HostViewParameters> Viewports { get; } = new Dictionary<int, HostViewParameters>
        {
            [1] = new HostViewParameters { Height = 10.0 },
            [2] = new HostViewParameters { Height = 10.0 },
        };

        public Dictionary<int, HostView> Views { get; } = new Dictionary<int, HostView>();

        internal List<HostModel> Models { get; } = new List<HostModel>();
    }

    public static unsafe partial class Host
    {
        private static readonly ConditionalWeakTable<HostDocument, HostGraphics> s_graphics = new ConditionalWeakTable<HostDocument, HostGraphics>();
        private static readonly bool s_regenBuiltIn = RegisterBuiltIn("REGEN", argument => Regen());
        private static readonly bool s_graphicsConfigBuiltIn = RegisterBuiltIn("GRAPHICSCONFIG", GraphicsConfig);

        public static HostGraphicsKernel GraphicsKernel { get; } = new HostGraphicsKernel();

        /// <summary>Whether the host handles its floating windows (a dialog turns it off while shown).</summary>
        public static bool FloatingWindowsHookEnabled { get; internal set; } = true;

        /// <summary>A drawing's graphics, made on first use.</summary>
        public static HostGraphics Graphics(HostDocument document)
        {
            return s_graphics.GetValue(document, d => new HostGraphics());
        }

        /// <summary>The reactor list of a graphics manager.</summary>
        internal static string GsReactors(IntPtr manager) => "Gs/" + (long)manager;

        /// <summary>The active drawing's graphics when it has the viewport; null otherwise.</summary>
        internal static HostGraphics GraphicsWithViewport(int viewportNumber)
        {
            HostGraphics graphics = s_active == null ? null : Graphics(s_active);
            return graphics != null && graphics.Viewports.ContainsKey(viewportNumber) ? graphics : null;
        }

        /// <summary>Draws the active drawing again: a viewport's view is made the first time, then updated.</summary>
        static partial void OnRegen()
        {
            if (s_active == null)
            {
                return;
            }
            HostGraphics graphics = Graphics(s_active);
            foreach (KeyValuePair<int, HostViewParameters> viewport in graphics.Viewports.ToList())
            {
                if (graphics.Views.TryGetValue(viewport.Key, out HostView view))
                {
                    UpdateView(graphics, view, viewport.Value, 0);
                }
                else
                {
                    MakeView(graphics, viewport.Key, false);
                }
            }
        }

        internal static HostView MakeView(HostGraphics graphics, int viewportNumber, bool is3d)
        {
            HostView view = new HostView(is3d, graphics.Viewports[viewportNumber]);
            graphics.Views[viewportNumber] = view;
            Notify(GsReactors(graphics.Pointer), r => Module1.OnGsViewWasCreated((CGsReactorImpl*)r, (AcGsView*)view.Pointer));
            return view;
        }

        /// <summary>The view takes the parameters between the to-be-updated and was-updated notifications.</summary>
        internal static void UpdateView(HostGraphics graphics, HostView view, HostViewParameters parameters, int flags)
        {
            Notify(GsReactors(graphics.Pointer), r => Module1.OnGsViewToBeUpdated((CGsReactorImpl*)r, (AcGsView*)view.Pointer, flags));
            view.Parameters = parameters;
            Notify(GsReactors(graphics.Pointer), r => Module1.OnGsViewWasUpdated((CGsReactorImpl*)r, (AcGsView*)view.Pointer, flags));
        }

        /// <summary>
        /// A change of the active drawing's graphics configuration: its views are destroyed, its
        /// graphics system (with its models) unloaded, and the modified configuration reported.
        /// </summary>
        private static void GraphicsConfig(string argument)
        {
            if (s_active == null)
            {
                return;
            }
            HostGraphics graphics = Graphics(s_active);
            string reactors = GsReactors(graphics.Pointer);
            foreach (HostView view in graphics.Views.Values.ToList())
            {
                Notify(reactors, r => Module1.OnGsViewToBeDestroyed((CGsReactorImpl*)r, (AcGsView*)view.Pointer));
                Native.Delete(view.Pointer);
            }
            graphics.Views.Clear();
            Notify(reactors, r => Module1.OnGsToBeUnloaded((CGsReactorImpl*)r));
            graphics.Models.ForEach(model => Native.Delete(model.Pointer));
            graphics.Models.Clear();
            Notify(reactors, r => Module1.OnGsConfigWasModified((CGsReactorImpl*)r));
        }
    }
}

// Stand-in host: the input-point manager. It keeps, per document, the point filters and monitors
// the layer registers. For each point a point prompt computes it builds the host's input point
// (the point, typed rather than digitized; the running object snaps of OSMODE and the custom snap
// modes that are on; no snap override, as none can be typed here; no draw context, as the command
// line has no viewport; a tooltip naming the entity under the point), lets each filter refuse the
// point (the prompt asks again), change it or show a tooltip, and shows what the monitors append
// to the tooltip.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace HostStandIn
{
    /// <summary>A string in native memory, for as long as the host object that holds it.</summary>
    public sealed unsafe class NativeText : IDisposable
    {
        private IntPtr m_chars = Marshal.StringToHGlobalUni("");

        public string Value
        {
            get => Marshal.PtrToStringUni(m_chars);
            set
            {
                Marshal.FreeHGlobal(m_chars);
                m_chars = Marshal.StringToHGlobalUni(value ?? "");
            }
        }

        internal char* Chars => (char*)m_chars;

        public void Dispose()
        {
            Marshal.FreeHGlobal(m_chars);
            m_chars = IntPtr.Zero;
        }
    }

    /// <summary>The host's input point, as filters and monitors see it.</summary>
    public sealed class HostInputPoint : IDisposable
    {
        internal HostInputPoint(HostDocument document, Point3d point)
        {
            Document = document;
            ComputedPoint = point;
            OsnapMask = Convert.ToInt32(Host.GetSystemVariable("OSMODE") ?? 0);
            CustomOsnapModes = Host.CustomModesArray(Host.CustomObjectSnapModes);
            CustomOsnapOverrides = Host.CustomModesArray(new string[0]);
            HostEntity picked = Host.FindEntityAt(point);
            ToolTip.Value = picked == null ? "" : picked.Kind + " on " + picked.Layer;
            Pointer = Native.Alloc(this);
        }

        public IntPtr Pointer { get; }

        public HostDocument Document { get; }

        public Point3d ComputedPoint { get; }

        public bool PointComputed => true;

        /// <summary>PointHistoryBits.NotDigitizer: the point was typed on the command line.</summary>
        public int History => 2;

        public int OsnapMask { get; }

        public int OsnapOverrides => 0;

        /// <summary>The host's native arrays of the custom snap modes' global names.</summary>
        public IntPtr CustomOsnapModes { get; }

        public IntPtr CustomOsnapOverrides { get; }

        public NativeText ToolTip { get; } = new NativeText();

        public void Dispose()
        {
            Host.FreeCustomModesArray(CustomOsnapModes);
            Host.FreeCustomModesArray(CustomOsnapOverrides);
            ToolTip.Dispose();
            Native.Delete(Pointer);
        }
    }

    /// <summary>What a point filter decided: ask again, another point, a tooltip, a snap glyph.</summary>
    public sealed class HostPointFilterResult : IDisposable
    {
        internal HostPointFilterResult(Point3d point)
        {
            NewPoint = point;
            Pointer = Native.Alloc(this);
        }

        public IntPtr Pointer { get; }

        public bool Retry { get; set; }

        public bool DisplayObjectSnapGlyph { get; set; }

        public Point3d NewPoint { get; set; }

        public NativeText ToolTip { get; } = new NativeText();

        public void Dispose()
        {
            ToolTip.Dispose();
            Native.Delete(Pointer);
        }
    }

    /// <summary>What a point monitor adds to the tooltip.</summary>
    public sealed class HostPointMonitorResult : IDisposable
    {
        internal HostPointMonitorResult()
        {
            Pointer = Native.Alloc(this);
        }

        public IntPtr Pointer { get; }

        public string AdditionalToolTip { get; set; } = "";

        public void Dispose()
        {
            Native.Delete(Pointer);
        }
    }

    public static unsafe partial class Host
    {
        /// <summary>The custom object snap modes that are on, by their global names.</summary>
        public static List<string> CustomObjectSnapModes { get; } = new List<string>();

        private static string PointFilters(IntPtr document) => "PointFilter/" + (long)document;

        private static string PointMonitors(IntPtr document) => "PointMonitor/" + (long)document;

        internal static void AddPointFilter(IntPtr document, IntPtr filter) => AddReactor(PointFilters(document), filter);

        internal static void RemovePointFilter(IntPtr document, IntPtr filter) => RemoveReactor(PointFilters(document), filter);

        internal static void AddPointMonitor(IntPtr document, IntPtr monitor) => AddReactor(PointMonitors(document), monitor);

        internal static void RemovePointMonitor(IntPtr document, IntPtr monitor) => RemoveReactor(PointMonitors(document), monitor);

        internal static IntPtr CustomModesArray(IEnumerable<string> names)
        {
            return Native.Alloc(new List<string>(names).ConvertAll(name => new NativeText { Value = name }));
        }

        internal static void FreeCustomModesArray(IntPtr array)
        {
            Native.Target<List<NativeText>>(array.ToPointer()).ForEach(name => name.Dispose());
            Native.Delete(array);
        }

        /// <summary>
        /// Runs the active document's point filters, then its monitors, over a point the prompt
        /// computed. False when a filter asks for the point again; otherwise the point is the one
        /// the filters left.
        /// </summary>
        internal static bool FilterInputPoint(ref Point3d point)
        {
            if (s_active == null)
            {
                return true;
            }
            foreach (IntPtr filter in Reactors(PointFilters(s_active.Pointer)))
            {
                using (HostInputPoint input = new HostInputPoint(s_active, point))
                using (HostPointFilterResult result = new HostPointFilterResult(point))
                {
                    Module1.ProcessInputPoint((AcMgPointFilter*)filter, (AcEdInputPoint*)input.Pointer, (AcEdInputPointFilterResult*)result.Pointer);
                    ShowToolTip(result.ToolTip.Value);
                    if (result.Retry)
                    {
                        return false;
                    }
                    point = result.NewPoint;
                }
            }
            foreach (IntPtr monitor in Reactors(PointMonitors(s_active.Pointer)))
            {
                using (HostInputPoint input = new HostInputPoint(s_active, point))
                using (HostPointMonitorResult result = new HostPointMonitorResult())
                {
                    Module1.MonitorInputPoint((AcMgPointMonitor*)monitor, (AcEdInputPoint*)input.Pointer, (AcEdInputPointMonitorResult*)result.Pointer);
                    ShowToolTip(result.AdditionalToolTip);
                }
            }
            return true;
        }

        private static void ShowToolTip(string text)
        {
            if (text.Length > 0)
            {
                s_output.WriteLine("Tooltip: " + text);
            }
        }
    }
}

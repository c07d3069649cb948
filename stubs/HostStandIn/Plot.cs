// Stand-in host: plotting. PLOT plots the active drawing's layouts, one page a layout, to the
// device or to a file: it tells the plot reactors the sequence a plot makes and reports each page
// with the counts of the layout's entities, without rendering. Between pages the input can cancel
// the plot, as the progress dialog's cancel button does. The page, plot info, progress and device
// configuration objects handed to the layer are plain records.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.PlottingServices;

namespace HostStandIn
{
    /// <summary>
    /// A page the host plots: one layout and the counts of what is on it. Rasters, OLE objects and
    /// gradient fills are counted by kind; the stand-in drawings hold points and lines only.
    /// </summary>
    public sealed class HostPlotPage : INativeObject
    {
        internal HostPlotPage(HostDatabase database, string layout)
        {
            Layout = layout;
            Entities = database.Entities.FindAll(e => e.Layout == layout);
        }

        public string ClassName => "AcPlPlotPageInfo";

        public string Layout { get; }

        public List<HostEntity> Entities { get; }

        public int EntityCount => Entities.Count;

        public int RasterCount => Entities.FindAll(e => e.Kind == "IMAGE").Count;

        public int OleObjectCount => Entities.FindAll(e => e.Kind == "OLE2FRAME").Count;

        public int GradientCount => Entities.FindAll(e => e.Kind == "GRADIENT").Count;

        /// <summary>The stand-in drawings have no viewports, so no page has a shaded one (0).</summary>
        public int ShadedViewportType => 0;
    }

    /// <summary>A host object the layer only hands on (plot info, progress, logger).</summary>
    public sealed class HostPlotRecord : INativeObject
    {
        public HostPlotRecord(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    /// <summary>A device configuration: the device's name, its configuration file and its kind.</summary>
    internal sealed class HostPlotDevice : INativeObject
    {
        public string ClassName => "AcPlPlotConfigInfo";

        public string DeviceName;
        public string FullPath;
        public DeviceType DeviceType = DeviceType.kUninitialized;
    }

    public static unsafe partial class Host
    {
        internal const string PlotReactors = "Plot";

        private static readonly bool s_plotBuiltIn = RegisterBuiltIn("PLOT", fileName => Plot(fileName, null));

        /// <summary>The ProcessPlotState the host is in: plotting in the foreground during a plot.</summary>
        internal static int PlotState { get; private set; } = (int)ProcessPlotState.NotPlotting;

        /// <summary>
        /// Plots the active drawing's layouts to the named file, or to the device for null. Once a
        /// page has begun, sheetBegun (publishing's hook) hears its number and page. Returns false
        /// when the input cancelled the plot.
        /// </summary>
        internal static bool Plot(string fileName, Action<int, HostPlotPage> sheetBegun)
        {
            if (s_active == null)
            {
                return false;
            }
            HostDatabase database = s_active.Database;
            IntPtr progress = Native.Alloc(new HostPlotRecord("AcPlPlotProgress"));
            IntPtr plotInfo = Native.Alloc(new HostPlotRecord("AcPlPlotInfo"));
            AcPlPlotProgress.PlotCancelStatus status = AcPlPlotProgress.PlotCancelStatus.kPlotContinue;
            PlotState = (int)ProcessPlotState.ForegroundPlotting;
            try
            {
                Notify(PlotReactors, r => Module1.RaiseBeginPlot(PlotReactor(r), (AcPlPlotProgress*)progress, AcPlPlotReactor.PlotType.kPlot));
                Notify(PlotReactors, r => Module1.RaiseBeginDocument(PlotReactor(r), (AcPlPlotInfo*)plotInfo, Text(s_active.FileName), 1, fileName != null, Text(fileName)));
                for (int i = 0; i < database.Layouts.Count && status == AcPlPlotProgress.PlotCancelStatus.kPlotContinue; i++)
                {
                    HostPlotPage page = new HostPlotPage(database, database.Layouts[i]);
                    IntPtr pageInfo = Native.Alloc(page);
                    Notify(PlotReactors, r => Module1.RaiseBeginPage(PlotReactor(r), (AcPlPlotPageInfo*)pageInfo, (AcPlPlotInfo*)plotInfo, i == database.Layouts.Count - 1));
                    sheetBegun?.Invoke(i, page);
                    AcPlPlotProgress.SheetCancelStatus sheetStatus = AcPlPlotProgress.SheetCancelStatus.kSheetContinue;
                    if (ReadLine("Plotting " + page.Layout + " (Enter to go on, *Cancel* to cancel the plot): ") == "*Cancel*")
                    {
                        Notify(PlotReactors, r => Module1.RaisePageCancelled(PlotReactor(r)));
                        sheetStatus = AcPlPlotProgress.SheetCancelStatus.kSheetCanceledByCancelAllButton;
                        status = AcPlPlotProgress.PlotCancelStatus.kPlotCanceledByCancelAllButton;
                    }
                    else
                    {
                        s_output.WriteLine("Plotted " + page.Layout + " to " + (fileName ?? "the device") + ": " + page.EntityCount + " entities.");
                    }
                    Notify(PlotReactors, r => Module1.RaiseEndPage(PlotReactor(r), sheetStatus));
                    Native.Delete(pageInfo);
                }
                if (status != AcPlPlotProgress.PlotCancelStatus.kPlotContinue)
                {
                    s_output.WriteLine("Plot cancelled.");
                    Notify(PlotReactors, r => Module1.RaisePlotCancelled(PlotReactor(r)));
                }
                Notify(PlotReactors, r => Module1.RaiseEndDocument(PlotReactor(r), status));
                Notify(PlotReactors, r => Module1.RaiseEndPlot(PlotReactor(r), status));
            }
            finally
            {
                PlotState = (int)ProcessPlotState.NotPlotting;
                Native.Delete(plotInfo);
                Native.Delete(progress);
            }
            return status == AcPlPlotProgress.PlotCancelStatus.kPlotContinue;
        }

        /// <summary>Tells each registered reactor of a kind, as the host's call through its vtable would.</summary>
        private static UnmanagedPlotReactor* PlotReactor(IntPtr reactor) => (UnmanagedPlotReactor*)reactor;


        /// <summary>Copies the public fields of a host record into another of its kind.</summary>
        internal static void CopyFields<T>(T target, T source)
        {
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                field.SetValue(target, field.GetValue(source));
            }
        }
    }
}

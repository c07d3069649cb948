// Stand-in: the host application's native API for plotting: plot state, device configurations and page information, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static int acplProcessPlotState()
    {
        return Host.PlotState;
    }

    internal static void acplAddPlotReactor(AcPlPlotReactor* reactor)
    {
        Host.AddReactor(Host.PlotReactors, (IntPtr)reactor);
    }

    internal static void acplRemovePlotReactor(AcPlPlotReactor* reactor)
    {
        Host.RemoveReactor(Host.PlotReactors, (IntPtr)reactor);
    }

    /// <summary>A new device configuration, set to no device yet.</summary>
    internal static AcPlPlotConfigInfo* acplPlotConfigInfoCreate()
    {
        return (AcPlPlotConfigInfo*)Native.Alloc(new HostPlotDevice(), 16uL);
    }

    internal static void dmi(AcPlPlotConfigInfo* target, AcPlPlotConfigInfo* source)
    {
        Host.CopyFields(Native.Target<HostPlotDevice>(target), Native.Target<HostPlotDevice>(source));
    }

    internal static void dmj(AcPlPlotConfigInfo* info, DeviceType type)
    {
        Native.Target<HostPlotDevice>(info).DeviceType = type;
    }

    internal static DeviceType dmk(AcPlPlotConfigInfo* info)
    {
        return Native.Target<HostPlotDevice>(info).DeviceType;
    }

    internal static char* dmm(AcPlPlotConfigInfo* info)
    {
        return Host.Text(Native.Target<HostPlotDevice>(info).DeviceName);
    }

    internal static char* dmo(AcPlPlotConfigInfo* info)
    {
        return Host.Text(Native.Target<HostPlotDevice>(info).FullPath);
    }

    internal static int dny(AcPlPlotPageInfo* info)
    {
        return Native.Target<HostPlotPage>(info).ShadedViewportType;
    }

    internal static int dnz(AcPlPlotPageInfo* info)
    {
        return Native.Target<HostPlotPage>(info).GradientCount;
    }

    internal static int doa(AcPlPlotPageInfo* info)
    {
        return Native.Target<HostPlotPage>(info).OleObjectCount;
    }

    internal static int dob(AcPlPlotPageInfo* info)
    {
        return Native.Target<HostPlotPage>(info).RasterCount;
    }

    internal static int dod(AcPlPlotPageInfo* info)
    {
        return Native.Target<HostPlotPage>(info).EntityCount;
    }

    /// <summary>The host's part of deleting a plot reactor: its memory goes back.</summary>
    internal static void DestroyNativePlotReactor(AcPlPlotReactor* reactor)
    {
        delete(reactor);
    }
}

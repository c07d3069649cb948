// Stand-in: the host application's native API for plotting: plot state, device configurations and page information, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static int acplProcessPlotState()
    {
        throw new NotImplementedException();
    }
    internal static void dmi(AcPlPlotConfigInfo* target, AcPlPlotConfigInfo* source)
    {
        throw new NotImplementedException();
    }
    internal static void dmj(AcPlPlotConfigInfo* info, DeviceType type)
    {
        throw new NotImplementedException();
    }
    internal static DeviceType dmk(AcPlPlotConfigInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static char* dmm(AcPlPlotConfigInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static char* dmo(AcPlPlotConfigInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static int dny(AcPlPlotPageInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static int dnz(AcPlPlotPageInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static int doa(AcPlPlotPageInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static int dob(AcPlPlotPageInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static int dod(AcPlPlotPageInfo* info)
    {
        throw new NotImplementedException();
    }
    internal static void DestroyNativePlotReactor(AcPlPlotReactor* reactor)
    {
        throw new NotImplementedException();
    }
}

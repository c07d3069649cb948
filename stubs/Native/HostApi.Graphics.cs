// Stand-in: the host application's native API for the graphics system and the floating-windows hook, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static bool acgsSetViewParameters(int viewportNumber, AcGsView* view, bool regenRequired, bool rescaleRequired, bool syncRequired)
    {
        throw new NotImplementedException();
    }
    internal static bool acgsGetViewParameters(int viewportNumber, AcGsView* view)
    {
        throw new NotImplementedException();
    }
    internal static AcGsView* acgsGetCurrentAcGsView(int viewportNumber)
    {
        throw new NotImplementedException();
    }
    internal static AcGsView* acgsGetCurrent3dAcGsView(int viewportNumber)
    {
        throw new NotImplementedException();
    }
    internal static AcGsView* acgsObtainAcGsView(int viewportNumber, AcGsKernelDescriptor* descriptor)
    {
        throw new NotImplementedException();
    }
    internal static AcGsModel* acgsGetGsModel(Autodesk.AutoCAD.GraphicsInterface.TransientDrawingMode mode, int subDrawingMode, int viewportNumber)
    {
        throw new NotImplementedException();
    }
    internal static AcGsGraphicsKernel* dph(AcGsKernelDescriptor* descriptor)
    {
        throw new NotImplementedException();
    }
    internal static void dpg(AcGsGraphicsKernel* kernel)
    {
        throw new NotImplementedException();
    }
    internal static void EnableFloatingWindowsHook(int enable)
    {
        throw new NotImplementedException();
    }
    /// <summary>The host's one long transaction manager.</summary>
    internal static AcApLongTransactionManager* acapLongTransactionManagerPtr()
    {
        return (AcApLongTransactionManager*)s_longTransactionManager;
    }

    private static readonly IntPtr s_longTransactionManager = Native.Alloc(new object());
}

// Stand-in: the host application's native API for the graphics system, the long transaction manager and the floating-windows
// hook, as the functions the layer calls through Module1. The graphics functions act on the active drawing (HostStandIn.Host).
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    /// <summary>
    /// The viewport takes the view's parameters and its view, if made, is updated with them. The
    /// stand-in draws nothing, so regen, rescale and sync ask for nothing more. False for no view
    /// or no such viewport.
    /// </summary>
    internal static bool acgsSetViewParameters(int viewportNumber, AcGsView* view, bool regenRequired, bool rescaleRequired, bool syncRequired)
    {
        HostGraphics graphics = Host.GraphicsWithViewport(viewportNumber);
        if (graphics == null || view == null)
        {
            return false;
        }
        HostViewParameters parameters = Native.Target<HostView>(view).Parameters;
        graphics.Viewports[viewportNumber] = parameters;
        if (graphics.Views.TryGetValue(viewportNumber, out HostView current))
        {
            Host.UpdateView(graphics, current, parameters, (int)Autodesk.AutoCAD.GraphicsSystem.ViewUpdateFlags.CameraChanged);
        }
        return true;
    }
    internal static bool acgsGetViewParameters(int viewportNumber, AcGsView* view)
    {
        HostGraphics graphics = Host.GraphicsWithViewport(viewportNumber);
        if (graphics == null || view == null)
        {
            return false;
        }
        Native.Target<HostView>(view).Parameters = graphics.Viewports[viewportNumber];
        return true;
    }
    internal static AcGsView* acgsGetCurrentAcGsView(int viewportNumber)
    {
        HostView view = null;
        Host.GraphicsWithViewport(viewportNumber)?.Views.TryGetValue(viewportNumber, out view);
        return view == null ? null : (AcGsView*)view.Pointer;
    }
    /// <summary>The viewport's view only when a kernel made it (a 3D view).</summary>
    internal static AcGsView* acgsGetCurrent3dAcGsView(int viewportNumber)
    {
        AcGsView* view = acgsGetCurrentAcGsView(viewportNumber);
        return view != null && Native.Target<HostView>(view).Is3d ? view : null;
    }
    /// <summary>The viewport's view, made as a 3D view with the described kernel when it has none.</summary>
    internal static AcGsView* acgsObtainAcGsView(int viewportNumber, AcGsKernelDescriptor* descriptor)
    {
        HostGraphics graphics = Host.GraphicsWithViewport(viewportNumber);
        if (graphics == null)
        {
            return null;
        }
        if (!graphics.Views.TryGetValue(viewportNumber, out HostView view))
        {
            view = Host.MakeView(graphics, viewportNumber, true);
        }
        return (AcGsView*)view.Pointer;
    }
    /// <summary>The active drawing's model for the drawing mode, made on first ask; null for no such viewport.</summary>
    internal static AcGsModel* acgsGetGsModel(Autodesk.AutoCAD.GraphicsInterface.TransientDrawingMode mode, int subDrawingMode, int viewportNumber)
    {
        HostGraphics graphics = Host.GraphicsWithViewport(viewportNumber);
        if (graphics == null)
        {
            return null;
        }
        HostModel model = graphics.Models.Find(m => m.Mode == (int)mode && m.SubMode == subDrawingMode);
        if (model == null)
        {
            model = new HostModel((int)mode, subDrawingMode);
            graphics.Models.Add(model);
        }
        return (AcGsModel*)model.Pointer;
    }
    /// <summary>Acquires the host's one graphics kernel, which every descriptor describes.</summary>
    internal static AcGsGraphicsKernel* dph(AcGsKernelDescriptor* descriptor)
    {
        Host.GraphicsKernel.References++;
        return (AcGsGraphicsKernel*)Host.GraphicsKernel.Pointer;
    }
    internal static void dpg(AcGsGraphicsKernel* kernel)
    {
        Native.Target<HostGraphicsKernel>(kernel).References--;
    }
    internal static AcGsManager* acgsGetGsManager(AcApDocument* document)
    {
        return (AcGsManager*)Host.Graphics(Native.Target<HostDocument>(document)).Pointer;
    }
    internal static void acgsAddGsReactor(AcGsManager* manager, Autodesk.AutoCAD.GraphicsSystem.CGsReactorImpl* reactor)
    {
        Host.AddReactor(Host.GsReactors((IntPtr)manager), (IntPtr)reactor);
    }
    internal static void acgsRemoveGsReactor(AcGsManager* manager, Autodesk.AutoCAD.GraphicsSystem.CGsReactorImpl* reactor)
    {
        Host.RemoveReactor(Host.GsReactors((IntPtr)manager), (IntPtr)reactor);
    }
    internal static void EnableFloatingWindowsHook(int enable)
    {
        Host.FloatingWindowsHookEnabled = enable != 0;
    }
    /// <summary>The host's one long transaction manager.</summary>
    internal static AcApLongTransactionManager* acapLongTransactionManagerPtr()
    {
        return (AcApLongTransactionManager*)Host.LongTransactionManager.Pointer;
    }
    internal static void acapAddLongTransactionReactor(Autodesk.AutoCAD.ApplicationServices.CLongTransactionReactorImpl* reactor)
    {
        Host.AddReactor(Host.LongTransactionReactors, (IntPtr)reactor);
    }
    internal static void acapRemoveLongTransactionReactor(Autodesk.AutoCAD.ApplicationServices.CLongTransactionReactorImpl* reactor)
    {
        Host.RemoveReactor(Host.LongTransactionReactors, (IntPtr)reactor);
    }
}

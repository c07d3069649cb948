/*
 * Wraps a native plot logger as a disposable object that code in this assembly builds around an
 * existing pointer. GetImpObj returns that pointer for native calls and keeps the wrapper
 * reachable while the pointer is read.
 */
using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    using Autodesk.AutoCAD.Runtime;

    [Wrapper("AcPlPlotLogger")]
    public sealed class PlotLogger : DisposableWrapper
    {
        internal unsafe AcPlPlotLogger* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AcPlPlotLogger* impObj = (AcPlPlotLogger*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }

        internal PlotLogger(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
    }
}

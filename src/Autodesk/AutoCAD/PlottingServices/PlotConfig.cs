/*
 * Wraps a native plot configuration object. Instances can be constructed only inside this assembly
 * through the internal constructor, and GetImpObj exposes the raw pointer to that code.
 */
using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    using Autodesk.AutoCAD.Runtime;

    [Wrapper("AcPlPlotConfig")]
    public sealed class PlotConfig : RXObject
    {
        internal unsafe AcPlPlotConfig* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AcPlPlotConfig* impObj = (AcPlPlotConfig*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }

        internal PlotConfig(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
    }
}

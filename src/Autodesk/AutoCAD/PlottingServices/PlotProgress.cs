/*
 * Wraps native plot progress objects; the dialog variant reinterprets the same pointer as its more
 * specific native type. Both share the empty deletion override, so disposing either wrapper
 * deletes nothing through that hook.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlPlotProgress")]
    public class PlotProgress : DisposableWrapper
    {
        internal unsafe AcPlPlotProgress* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AcPlPlotProgress* impObj = (AcPlPlotProgress*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }

        internal PlotProgress(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        protected override void DeleteUnmanagedObject()
        {
        }
    }

    [Wrapper("AcPlPlotProgressDialog")]
    public sealed class PlotProgressDialog : PlotProgress
    {
        internal unsafe new AcPlPlotProgressDialog* GetImpObj()
        {
            // Returns the same address as the base pointer; the cast relies on the wrapped object
            // really being a dialog.
            return (AcPlPlotProgressDialog*)base.GetImpObj();
        }

        internal PlotProgressDialog(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public void Destroy()
        {
            if (this != null)
            {
                ((IDisposable)this).Dispose();
            }
            GC.KeepAlive(this);
        }
    }
}

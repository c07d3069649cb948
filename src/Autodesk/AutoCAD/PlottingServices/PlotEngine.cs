/*
 * Disposable wrapper over a native plot engine: GetImpObj reads the native pointer while keeping
 * the wrapper alive, and Destroy is another way to dispose it through IDisposable.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlPlotEngine")]
    public sealed partial class PlotEngine : DisposableWrapper
    {
        internal unsafe AcPlPlotEngine* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            GC.KeepAlive(this);
            return (AcPlPlotEngine*)pImpObj;
        }

        internal PlotEngine(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }

        public void Destroy()
        {
            if ((object)this != null)
            {
                ((IDisposable)this).Dispose();
            }
            GC.KeepAlive(this);
        }
    }
}

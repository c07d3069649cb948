/*
 * Wraps a native end-of-preview record and exposes its status. The native block is owned through
 * DisposableWrapper and freed by DeleteUnmanagedObject.
 */
using System;
using Runtime = Autodesk.AutoCAD.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#nullable enable
namespace Autodesk.AutoCAD.PlottingServices
{
    // <summary>Exposes an EndPlotInfo object which is set from AcPlPreviewReactor::endPlot</summary>
    [Runtime.Wrapper(/*CPP:ACPL_PREVIEWENDPLOT*/"ACPL_PREVIEWENDPLOT")]
    public sealed class PreviewEndPlotInfo : Runtime.DisposableWrapper
    {
        internal unsafe ACPL_PREVIEWENDPLOT* GetImpObj()
        {
            var ret = UnmanagedObject;
            var ptr = ret.ToPointer();
            // Keeps the wrapper alive until the raw pointer has been read, so finalization cannot
            // free the native block partway through the call.
            GC.KeepAlive(this);
            return (ACPL_PREVIEWENDPLOT*)ptr;
        }

        internal PreviewEndPlotInfo(nint unmanagedPointer, [MarshalAs(UnmanagedType.U1)] bool autoDelete) :
            base(unmanagedPointer, autoDelete)
        {
        }

        public unsafe PreviewEndPlotStatus Status
        {
            get
            {
                // Status is the int stored at the start of the native block, cast to the enum on
                // every read.
                PreviewEndPlotStatus ret = (PreviewEndPlotStatus)(*(int*)GetImpObj());
                return ret;
            }
        }

        protected sealed override unsafe void DeleteUnmanagedObject()
        {
            // Frees the native block through the module's sized delete; the KeepAlive that follows
            // holds the wrapper until the call returns.
            Module1.delete(this.GetImpObj(), 4UL);
            GC.KeepAlive(this);
        }
    }
}
#nullable restore

/*
 * Read-only wrapper over native plot page statistics; every property passes the native pointer to
 * its own Module1 accessor and returns that int unchanged.
 */
using System;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlPlotPageInfo")]
    public sealed class PlotPageInfo : RXObject
    {
        internal unsafe AcPlPlotPageInfo* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            GC.KeepAlive(this);
            return (AcPlPlotPageInfo*)pImpObj;
        }

        /// <summary>
        /// Internal code supplies the native pointer and chooses through autoDelete whether this
        /// wrapper owns it.
        /// </summary>
        internal PlotPageInfo(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }

        public unsafe int EntityCount
        {
            get
            {
                // KeepAlive after the call holds the wrapper until the native read has finished;
                // the other counts follow the same pattern.
                int rv = Module1.dod(GetImpObj());
                GC.KeepAlive(this);
                return rv;
            }
        }
        public unsafe int RasterCount
        {
            get
            {
                int rv = Module1.dob(GetImpObj());
                GC.KeepAlive(this);
                return rv;
            }
        }
        public unsafe int OleObjectCount
        {
            get
            {
                int rv = Module1.doa(GetImpObj());
                GC.KeepAlive(this);
                return rv;
            }
        }
        public unsafe int GradientCount
        {
            get
            {
                int rv = Module1.dnz(GetImpObj());
                GC.KeepAlive(this);
                return rv;
            }
        }
        public unsafe int ShadedViewportType
        {
            get
            {
                // Returned as a plain int, not mapped to any enum.
                int rv = Module1.dny(GetImpObj());
                GC.KeepAlive(this);
                return rv;
            }
        }
    }
}

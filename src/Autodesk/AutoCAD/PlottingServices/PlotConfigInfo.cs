/*
 * Wrapper over a native plot configuration record. The getters read the path, device name and
 * device type through native accessors, DeviceType can also be set, and Clone builds a fresh owned
 * native object and copies this one into it.
 */
using System;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlPlotConfigInfo")]
    public sealed partial class PlotConfigInfo : RXObject
    {
        internal unsafe AcPlPlotConfigInfo* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            GC.KeepAlive(this);
            return (AcPlPlotConfigInfo*)pImpObj;
        }
        /// <summary>
        /// Creates a new native object and owns it, since autoDelete is true.
        /// </summary>
        private unsafe PlotConfigInfo()
            : base(new IntPtr(Module1.acplPlotConfigInfoCreate()), true)
        {
        }


        internal PlotConfigInfo(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }

        public unsafe string FullPath
        {
            get
            {
                // Copies the native characters into a new managed string, so the result does not
                // depend on the native buffer afterwards.
                string rv = new string(Module1.dmo(GetImpObj()));
                GC.KeepAlive(this);
                return rv;
            }
        }
        public unsafe string DeviceName
        {
            get
            {

                string rv = new string(Module1.dmm(GetImpObj()));
                GC.KeepAlive(this);
                return rv;
            }
        }
        public unsafe DeviceType DeviceType
        {
            get
            {

                DeviceType rv = (DeviceType)Module1.dmk(GetImpObj());
                GC.KeepAlive(this);
                return rv;
            }
            set
            {
                // Casts the managed enum to the native DeviceType in the global namespace.
                Module1.dmj(GetImpObj(), (global::DeviceType)value);
                GC.KeepAlive(this);
            }
        }

        public sealed override unsafe object Clone()
        {
            PlotConfigInfo pNewObj = new PlotConfigInfo();
            Module1.dmi(pNewObj.GetImpObj(), GetImpObj());
            GC.KeepAlive(this);
            return pNewObj;
        }
    }
}

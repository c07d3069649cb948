using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// The host's description of what is being plotted; plot events hand it on without owning it.
    /// </summary>
    [Wrapper("AcPlPlotInfo")]
    public sealed class PlotInfo : RXObject
    {
        internal PlotInfo(IntPtr unmanagedPointer, bool autoDelete)
            : base(unmanagedPointer, autoDelete)
        {
        }
    }
}

/*
 * Class that cannot be instantiated from outside: its only member is a private constructor.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlPlotConfigManager")]
    public sealed class PlotConfigManager
    {
        private PlotConfigManager()
        {
        }
    }
}

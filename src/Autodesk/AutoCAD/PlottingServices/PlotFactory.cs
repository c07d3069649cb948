/*
 * Exposes the host's current plot processing state as a managed enum; the class cannot be
 * instantiated.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Runtime = Autodesk.AutoCAD.Runtime;
using System.Runtime.CompilerServices;
#nullable enable
namespace Autodesk.AutoCAD.PlottingServices
{
    [Runtime.Wrapper(/*CPP:AcPlPlotFactory*/"AcPlPlotFactory")]
    public sealed class PlotFactory
    {
        #region Properties

        /// <summary>
        /// Calls the native query on each read and casts its integer result to ProcessPlotState, so
        /// nothing is cached.
        /// </summary>
        public static ProcessPlotState ProcessPlotState => (ProcessPlotState)Module1.acplProcessPlotState();

        #endregion

        #region Private Constructors

        private PlotFactory()
        {
        }

        #endregion
    }
}
#nullable restore

/*
 * Non-instantiable class: its only member is a private constructor.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPlHostAppServices")]
    public sealed class HostAppServices
    {
        private HostAppServices()
        {
        }
    }
}

/*
 * Holds a reference to the DsdData it was built from, which keeps that wrapper reachable.
 */
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.PlottingServices
{
    [Wrapper("AcPublish3DDwfOptions")]
    public class Dwf3dOptions
    {
        private DsdData m_dsdData;

        internal Dwf3dOptions(DsdData value)
        {
            m_dsdData = value;
        }
    }
}

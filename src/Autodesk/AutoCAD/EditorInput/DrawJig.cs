using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Jig that draws its own preview instead of showing an entity.
    /// </summary>
    public abstract class DrawJig : Jig
    {
        /// <summary>
        /// Draws the preview geometry for the current sample.
        /// </summary>
        protected internal abstract bool WorldDraw(WorldDraw draw);

        protected internal DrawJig()
        {
        }

        /// <summary>
        /// The native jig also serves as the drawable the host draws the preview with.
        /// </summary>
        private protected override unsafe AcMgJig* CreateImpJig()
        {
            return Module1.AllocJig(this, this);
        }

        /// <summary>
        /// Per-viewport drawing; empty unless overridden.
        /// </summary>
        protected internal virtual void ViewportDraw(ViewportDraw draw) { }
    }
}

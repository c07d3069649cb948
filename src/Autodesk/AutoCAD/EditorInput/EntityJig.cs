/*
 * Keeps the entity handed in at construction for subclasses to read and update. Its native jig,
 * unlike DrawJig's, is made with no separate drawable.
 */
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public abstract class EntityJig : Jig
    {
        private Entity m_entity;

        protected internal abstract bool Update();

        protected internal EntityJig(Entity entity)
        {
            m_entity = entity;
        }

        private protected override unsafe AcMgJig* CreateImpJig()
        {
            // A null second argument means no drawable object is given to the native jig.
            return Module1.AllocJig(this, null);
        }

        protected internal Entity Entity
        {
            get { return m_entity; }
        }
    }
}

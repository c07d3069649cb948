/*
 * Wraps the native manager's active support project in a managed object that only holds the raw
 * pointer. GetActiveProject asks the manager for that project and returns null when there is none.
 * Otherwise each call makes a new wrapper.
 */
using Autodesk.AutoCAD.SupportProject;

namespace Autodesk.AutoCAD.Internal
{
    [Runtime.Wrapper("AcApSupportProject")]
    public sealed class SupportProject
    {
        internal unsafe SupportProject(AcApSupportProject *pProject)
        {
            m_pProject = pProject;
        }

        unsafe AcApSupportProject* m_pProject;
    }

    [Runtime.Wrapper("AcApSupportProjectManager")]
    public sealed class SupportProjectManager
    {
        public static unsafe SupportProject GetActiveProject()
        {
            AcApSupportProject* pProject = Module1.getActiveSupportProject(Module1.getSupportProjectManager());
            if (pProject == null)
            {
                return null;
            }
            return new SupportProject(pProject);
        }
    }
}

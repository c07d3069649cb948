// Stand-in: the host application's native API for document events, audit and the support project, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static void acedAddEditorReactor(Autodesk.AutoCAD.ApplicationServices.CEditorReactorImpl* reactor)
    {
        throw new NotImplementedException();
    }
    internal static void acedRemoveEditorReactor(Autodesk.AutoCAD.ApplicationServices.CEditorReactorImpl* reactor)
    {
        throw new NotImplementedException();
    }
    internal static Acad.ErrorStatus acedAudit(AcDbDatabase* database, bool fixErrors, bool echo)
    {
        throw new NotImplementedException();
    }
    internal static Autodesk.AutoCAD.SupportProject.AcApSupportProjectManager* getSupportProjectManager()
    {
        throw new NotImplementedException();
    }
    internal static Autodesk.AutoCAD.SupportProject.AcApSupportProject* getActiveSupportProject(Autodesk.AutoCAD.SupportProject.AcApSupportProjectManager* manager)
    {
        throw new NotImplementedException();
    }
}

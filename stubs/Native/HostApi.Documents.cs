// Stand-in: the host application's native API for document events, audit and the support project, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static void acedAddEditorReactor(Autodesk.AutoCAD.ApplicationServices.CEditorReactorImpl* reactor)
    {
        Host.AddReactor(Host.EditorReactors, (IntPtr)reactor);
    }
    internal static void acedRemoveEditorReactor(Autodesk.AutoCAD.ApplicationServices.CEditorReactorImpl* reactor)
    {
        Host.RemoveReactor(Host.EditorReactors, (IntPtr)reactor);
    }
    internal static Acad.ErrorStatus acedAudit(AcDbDatabase* database, bool fixErrors, bool echo)
    {
        Host.Audit(Native.Target<HostDatabase>(database), fixErrors, echo);
        return Acad.ErrorStatus.eOk;
    }
    /// <summary>The host's one support project manager; its slot holds the active project's block.</summary>
    internal static Autodesk.AutoCAD.SupportProject.AcApSupportProjectManager* getSupportProjectManager()
    {
        return (Autodesk.AutoCAD.SupportProject.AcApSupportProjectManager*)s_supportProjectManager;
    }
    internal static Autodesk.AutoCAD.SupportProject.AcApSupportProject* getActiveSupportProject(Autodesk.AutoCAD.SupportProject.AcApSupportProjectManager* manager)
    {
        return (Autodesk.AutoCAD.SupportProject.AcApSupportProject*)(IntPtr)Native.Target(new IntPtr(manager));
    }

    private static readonly IntPtr s_supportProjectManager = Native.Alloc(Native.Alloc(new object()));
}

// Stand-in: the host application's native API for documents, commands, system variables, result
// buffers and alerts, as the functions the layer calls through Module1. Each does its work on the
// stand-in host (HostStandIn.Host).
using System;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static void acDocManagerAddReactor(DocumentCollectionSlot* reactor)
    {
        Host.AddReactor(Host.DocumentManagerReactors, (IntPtr)reactor);
    }

    internal static void acDocManagerRemoveReactor(DocumentCollectionSlot* reactor)
    {
        Host.RemoveReactor(Host.DocumentManagerReactors, (IntPtr)reactor);
    }

    internal static AcApDocument* acDocManagerCurDocument()
    {
        return Host.ActiveDocument == null ? null : (AcApDocument*)Host.ActiveDocument.Pointer;
    }

    internal static int acDocManagerDocumentCount()
    {
        return Host.Documents.Count;
    }

    internal static int acDocManagerLockMode(AcApDocument* doc, bool includeMyLocks)
    {
        return Native.Target<HostDocument>(doc).LockMode;
    }

    internal static void acedAddApplicationReactor(CApplicationReactorImpl* reactor)
    {
        Host.AddReactor(Host.ApplicationReactors, (IntPtr)reactor);
    }

    internal static void acedRemoveApplicationReactor(CApplicationReactorImpl* reactor)
    {
        Host.RemoveReactor(Host.ApplicationReactors, (IntPtr)reactor);
    }

    internal static void acedRegisterCommand(string group, string globalName, string localName, int flags, rennolix.CommandHandler handler)
    {
        Host.RegisterCommand(new HostCommand { GlobalName = globalName, LocalName = localName, Flags = flags, Handler = handler });
    }

    internal static void acedRemoveCommand(string globalName)
    {
        Host.RemoveCommand(globalName);
    }

    internal static void acedDefunEx(string globalName, string localName, rennolix.CommandHandler handler)
    {
        Host.DefineLispFunction(globalName, handler);
        if (localName != null && localName != globalName)
        {
            Host.DefineLispFunction(localName, handler);
        }
    }

    internal static void acedUndef(string name)
    {
        Host.UndefineLispFunction(name);
    }

    /// <summary>A system variable's value as a new one-node chain; RTERROR for an unknown name.</summary>
    internal static int acedGetVar(string name, resbuf** result)
    {
        object value = Host.GetSystemVariable(name);
        if (value == null)
        {
            *result = null;
            return Interop.RTERROR;
        }
        *result = (resbuf*)Marshaler.ObjectsToResbuf(new[] { value });
        return Interop.RTNORM;
    }

    /// <summary>Frees a chain: each node and the string it holds.</summary>
    internal static int acutRelRb(resbuf* chain)
    {
        while (chain != null)
        {
            resbuf* next = chain->rbnext;
            if (Marshaler.HasString(chain) && chain->rstring != null)
            {
                delete(chain->rstring);
            }
            delete(chain);
            chain = next;
        }
        return Interop.RTNORM;
    }

    internal static void acedAlert(string message)
    {
        Host.Alert(message);
    }

    /// <summary>The host's crash report: recorded here instead of ending the process.</summary>
    internal static void acedCrashReport(string report)
    {
        Host.AddCrashReport(report);
    }

    internal static void PushDbmod(AcApDocument* doc)
    {
        HostDocument document = Native.Target<HostDocument>(doc);
        document.DbmodStack.Push(document.Dbmod);
    }

    internal static void PopDbmod(AcApDocument* doc)
    {
        HostDocument document = Native.Target<HostDocument>(doc);
        if (document.DbmodStack.Count > 0)
        {
            document.Dbmod = document.DbmodStack.Pop();
        }
    }

    /// <summary>Opens a read-only document for writing; a document open for writing already fails.</summary>
    internal static Acad.ErrorStatus UpgradeDocOpen(AcApDocument* doc)
    {
        HostDocument document = Native.Target<HostDocument>(doc);
        if (!document.ReadOnly)
        {
            return Acad.ErrorStatus.eWasOpenForWrite;
        }
        document.ReadOnly = false;
        return Acad.ErrorStatus.eOk;
    }

    /// <summary>Makes the document read-only again; one that is read-only already fails.</summary>
    internal static Acad.ErrorStatus DowngradeDocOpen(AcApDocument* doc, bool promptForSave)
    {
        HostDocument document = Native.Target<HostDocument>(doc);
        if (document.ReadOnly)
        {
            return Acad.ErrorStatus.eNotOpenForWrite;
        }
        document.ReadOnly = true;
        return Acad.ErrorStatus.eOk;
    }

    internal static bool IsNamedDrawing(AcApDocument* doc)
    {
        return Native.Target<HostDocument>(doc).IsNamed;
    }
    /// <summary>Closes an object: its block is released.</summary>
    internal static void dey(AcDbObject* obj)
    {
        Native.Delete((IntPtr)obj);
    }

    /// <summary>Destructors of host objects the caller frees: the slot is released, the block kept.</summary>
    internal static void bke(AcDMMResourceInfo* info) => Release(info);

    internal static void bkk(AcDMMXMLAttribute* attribute) => Release(attribute);

    internal static void bkq(AcDMMEPlotProperty* property) => Release(property);

    internal static void btd(AcString* value) => Release(value);

    internal static void DestroySettingsContainer(Autodesk.AutoCAD.PAL.Settings.Container* container) => Release(container);

    internal static void DestroyEntity2d(AcGeEntity2d* entity) => Release(entity);

    /// <summary>Frees the result-buffer chain a converter holds.</summary>
    internal static void ddx(long chain)
    {
        acutRelRb((resbuf*)chain);
    }

    /// <summary>Queues a call for the host to make when its command line is next idle.</summary>
    internal static void acedExecuteInApplicationContext(delegate*<void*, void> callback, void* data)
    {
        Host.QueueApplicationContextCall(() => callback(data));
    }
}

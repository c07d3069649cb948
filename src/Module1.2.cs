/*
 * Connects native host callbacks and buffers to managed objects through small static helpers.
 * Several pointer types are used as slots whose first eight bytes hold a GCHandle value. An Alloc
 * method stores a handle with no target, Set methods assign a target, Get methods read it back,
 * and Free methods release the handle and zero the slot, so each slot must be allocated before it
 * is read or set. Reactor callbacks that take a reactor-impl pointer check an event bit with
 * ReactorWants, take the managed target from ReactorTarget and raise the matching event on it.
 * Other callbacks forward to Application or have empty bodies, and the string helpers size buffers
 * through AllocateBytes.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using NativeInterop;

internal static unsafe partial class Module1
{
    /// <summary>
    /// Binds to the C library's free through P/Invoke; managed callers use the name delete for both
    /// overloads.
    /// </summary>
    [DllImport("libc", EntryPoint = "free")]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [DllImport("libc", EntryPoint = "free")]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Returns false for every entity without reading the pointer, so callers that test this never
    /// exclude anything.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEntityExcluded(AcDbEntity* a)
    {
        return false;
    }

    internal static unsafe void ReleaseEntity(AcDbEntity* a)
    {
        // The entity pointer is only reinterpreted as an AcDbObject pointer before it is passed to
        // dey; no conversion or check happens here.
        dey((AcDbObject*)a);
    }

    internal static unsafe void ReleaseResultBuffer(Resbuf* a)
    {
        // The first eight bytes of the Resbuf hold the address of the native resbuf chain, so they
        // are read as a raw 64-bit value.
        ulong _Meta = (ulong)*(long*)a;
        // A zero address means there is no chain to release, and the method returns without
        // calling into the host.
        if (_Meta != 0)
        {
            // The status from acutRelRb is passed to Interop.CheckAds rather than ignored, so a
            // failed release surfaces to the managed caller.
            Autodesk.AutoCAD.Runtime.Interop.CheckAds(acutRelRb((resbuf*)_Meta));
        }
    }

    [SecuritySafeCritical]
    internal static unsafe SelectionTextInputEventHandler GetSelectionTextHandler(GCHandleSlot* a)
    {
        // The slot's first eight bytes are the IntPtr form of a GCHandle written by AllocGCHandle;
        // a zeroed slot makes GCHandle.FromIntPtr throw InvalidOperationException.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        // A handle that has no target yields null here, since casting null to a delegate type
        // succeeds.
        return (SelectionTextInputEventHandler)_Mycon.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe GCHandleSlot* SetSelectionTextHandler(GCHandleSlot* a, SelectionTextInputEventHandler t)
    {
        // Set only changes the target of the existing handle, so the value stored in the slot
        // stays the same and other readers of the slot see the new delegate.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        _Mycon.Target = t;
        // Returns the same slot pointer so the call can be chained, as AllocGCHandle does.
        return a;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeGCHandle(GCHandleSlot* a)
    {
        // Freeing is the last step for a slot; the same handle must not be freed twice, so the
        // slot is zeroed right after.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        // After Free the handle no longer keeps the delegate alive, and zeroing the slot marks it
        // empty for any later Get or Set.
        _Mycon.Free();
        ((long*)a)[0] = 0L;
    }

    /// <summary>
    /// Copies the eight-byte pointer stored at a into _Obj; the objects they point to are not
    /// touched.
    /// </summary>
    internal static unsafe void CopyPointerSlot(PointerSlot** _Obj, PointerSlot** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    internal static unsafe ulong GetMaxAllocationSize(AllocatorTraits* a)
    {
        // Returns a fixed limit and never reads the allocator pointer.
        return 384307168202282325u;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe GCHandleSlot* AllocGCHandle(GCHandleSlot* a)
    {
        // Alloc(null) creates a normal handle with no target yet; SetSelectionTextHandler fills
        // the target later, and the handle stays valid until FreeGCHandle.
        IntPtr _Pos = global::System.Runtime.InteropServices.GCHandle.ToIntPtr(global::System.Runtime.InteropServices.GCHandle.Alloc(null));
        ((long*)a)[0] = (long)_Pos.ToPointer();
        return a;
    }

    /// <summary>
    /// Chooses an allocator by size: a request of 0 gives null without allocating anything.
    /// </summary>
    internal static unsafe void* AllocateBytes(ulong _Bytes)
    {
        if (_Bytes == 0) {
            return null;
        }
        else {
            // Requests below 4096 bytes go to @new and larger ones to AllocateAlignedBytes; for
            // example 22 bytes takes @new, while exactly 4096 or 8192 takes the aligned path.
            return (_Bytes < 4096) ? @new(_Bytes) : AllocateAlignedBytes(_Bytes);
        }
    }

    /// <summary>
    /// Has an empty body, so neither pointer is released or changed.
    /// </summary>
    internal static unsafe void delete(void* p, Storage* loc)
    {
    }

    internal static void RaiseIdle()
    {
        // Forwards the host's idle notification to the managed Application with no arguments.
        Autodesk.AutoCAD.ApplicationServices.Core.Application.OnIdle();
    }

    internal static void RaiseModalChanged([MarshalAs(UnmanagedType.U1)] bool enterModal)
    {
        // Passes the host's flag straight through; the one-byte marshalling on the parameter
        // matches the native bool.
        Autodesk.AutoCAD.ApplicationServices.Core.Application.OnModal(enterModal);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RaisePreTranslateMessage(tagMSG* msg)
    {
        // The managed handler's answer goes back to the host as a one-byte bool, which decides
        // whether the message was handled.
        return Autodesk.AutoCAD.ApplicationServices.Core.Application.OnPreTranslateMessage(msg);
    }

    /// <summary>
    /// Neither the reactor pointer nor the command string is read; every call clears the embedded
    /// resources the same way.
    /// </summary>
    internal static unsafe void RemoveUnmanagedResources(CApplicationReactorImpl* a, char* cmdStr)
    {
        // remove all embedded unmanaged resources
        Autodesk.AutoCAD.ApplicationServices.Core.Application.UnmanagedResources.RemoveResources();
    }

    /// <summary>
    /// This handler and the database-event handlers after it on AcRxEventReactor have empty bodies,
    /// so these notifications reach no managed code.
    /// </summary>
    internal static unsafe void OnDatabaseAdded(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseRemoved(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseActivated(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseFileEvent(AcRxEventReactor* a, AcDbDatabase* A_0, char* A_1)
    {
    }

    internal static unsafe void OnDatabaseFileEventAfter(AcRxEventReactor* a, AcDbDatabase* A_0, char* A_1)
    {
    }

    internal static unsafe void OnDatabaseSaved(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseSaving(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseClosed(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseClosing(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseSaveComplete(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseRenamed(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseBeginClose(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseWblockedWithTransform(AcRxEventReactor* a, AcDbDatabase* A_0, AcGeMatrix3d* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseWblockedNamed(AcRxEventReactor* a, AcDbDatabase* A_0, char* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseDeepCloned(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseCopied(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseBeginSave(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseEndSave(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseInserted(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1)
    {
    }

    internal static unsafe void OnDatabaseInsertedAt(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnDatabaseInsertedPoint(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1, AcGePoint3d** A_2)
    {
    }

    internal static unsafe void OnDatabaseDeepCloneComplete(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseObjectsAppended(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseObjectsModified(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseIdMapping(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1)
    {
    }

    internal static unsafe void OnDatabaseIdMappingEnd(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1)
    {
    }

    internal static unsafe void OnIdMappingError(AcRxEventReactor* a, AcDbIdMapping* A_0, Acad.ErrorStatus* A_1)
    {
    }

    internal static unsafe void OnIdMappingBegin(AcRxEventReactor* a, AcDbIdMapping* A_0)
    {
    }

    internal static unsafe void OnIdMappingEnd(AcRxEventReactor* a, AcDbIdMapping* A_0)
    {
    }

    internal static unsafe void OnDatabaseUnloaded(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseUnloadNamed(AcRxEventReactor* a, AcDbDatabase* A_0, char* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseReplaced(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1)
    {
    }

    internal static unsafe void OnDatabaseLoaded(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseLoadedFinal(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnObjectIdChanged(AcRxEventReactor* a, AcDbObjectId A_0, AcDbObjectId A_1)
    {
    }

    internal static unsafe void OnObjectEventWithId(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbObjectId A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseNamedEventCopy(AcRxEventReactor* a, AcDbDatabase* A_0, char* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnDatabaseFlush(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseFlushEnd(AcRxEventReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnDatabaseIntObjectEvent(AcRxEventReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnDatabaseIntNameEvent(AcRxEventReactor* a, AcDbDatabase* A_0, int A_1, char* A_2)
    {
    }

    internal static unsafe void OnDatabaseIntNameEventAfter(AcRxEventReactor* a, AcDbDatabase* A_0, int A_1, char* A_2)
    {
    }

    internal static unsafe void OnDatabaseIntObjectEventAfter(AcRxEventReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnIntObjectNameEvent(AcRxEventReactor* a, int A_0, AcDbObjectId A_1, char* A_2)
    {
    }

    internal static unsafe void OnDatabaseIntObjectEventBefore(AcRxEventReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnDatabaseIntObjectEventDone(AcRxEventReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnDatabaseNameEvent(AcRxEventReactor* a, AcDbDatabase* A_0, char* A_1)
    {
    }

    /// <summary>
    /// The handlers taking AcEditorReactor have empty bodies; overloads with the same names that
    /// take CEditorReactorImpl further down are the ones that raise Document events.
    /// </summary>
    internal static unsafe void OnEditorDatabaseCreated(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseActivated(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseDeactivated(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorCommandWillStart(AcEditorReactor* a, AcDbDatabase* A_0, char* A_1)
    {
    }

    internal static unsafe void OnEditorCommandEnded(AcEditorReactor* a, AcDbDatabase* A_0, char* A_1)
    {
    }

    internal static unsafe void OnEditorCommandCancelled(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorCommandFailed(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorLispWillStart(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorLispEnded(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorLispCancelled(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorQuit(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorBeginQuit(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorWblockTransform(AcEditorReactor* a, AcDbDatabase* A_0, AcGeMatrix3d* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorWblockNamed(AcEditorReactor* a, AcDbDatabase* A_0, char* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorWblockDeepClone(AcEditorReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorDeepClone(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorDeepCloneEnd(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorCloneBegin(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorInserted(AcEditorReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1)
    {
    }

    internal static unsafe void OnEditorInsertedAt(AcEditorReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnEditorInsertedPoint(AcEditorReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1, AcGePoint3d** A_2)
    {
    }

    internal static unsafe void OnEditorInsertComplete(AcEditorReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorBeginInsert(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorEndInsert(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorIdMapping(AcEditorReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1)
    {
    }

    internal static unsafe void OnEditorIdMappingEnd(AcEditorReactor* a, AcDbDatabase* A_0, AcDbIdMapping* A_1)
    {
    }

    internal static unsafe void OnEditorIdMappingError(AcEditorReactor* a, AcDbIdMapping* A_0, Acad.ErrorStatus* A_1)
    {
    }

    internal static unsafe void OnEditorIdMappingBegin(AcEditorReactor* a, AcDbIdMapping* A_0)
    {
    }

    internal static unsafe void OnEditorIdMappingFinish(AcEditorReactor* a, AcDbIdMapping* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseSaved(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorSaveNamed(AcEditorReactor* a, AcDbDatabase* A_0, char* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorSaveAs(AcEditorReactor* a, AcDbDatabase* A_0, AcDbDatabase* A_1)
    {
    }

    internal static unsafe void OnEditorBeginSave(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorEndSave(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorObjectIdChanged(AcEditorReactor* a, AcDbObjectId A_0, AcDbObjectId A_1)
    {
    }

    internal static unsafe void OnEditorObjectEvent(AcEditorReactor* a, AcDbDatabase* A_0, AcDbObjectId A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorNamedCopy(AcEditorReactor* a, AcDbDatabase* A_0, char* A_1, AcDbDatabase* A_2)
    {
    }

    internal static unsafe void OnEditorDatabaseLoad(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseLoadEnd(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorIntObjectEvent(AcEditorReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnEditorIntNameEvent(AcEditorReactor* a, AcDbDatabase* A_0, int A_1, char* A_2)
    {
    }

    internal static unsafe void OnEditorIntNameEventAfter(AcEditorReactor* a, AcDbDatabase* A_0, int A_1, char* A_2)
    {
    }

    internal static unsafe void OnEditorIntObjectEventAfter(AcEditorReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnEditorIntObjectNameEvent(AcEditorReactor* a, int A_0, AcDbObjectId A_1, char* A_2)
    {
    }

    internal static unsafe void OnEditorIntObjectEventBefore(AcEditorReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    internal static unsafe void OnEditorIntObjectEventDone(AcEditorReactor* a, AcDbDatabase* A_0, int A_1, AcDbObjectId A_2)
    {
    }

    /// <summary>
    /// A document's editor reactor: the host sends every editor event to every registered reactor
    /// with the document the event is about, and the reactor forwards it to its own document
    /// only, and only while the event's bit is set.
    /// </summary>
    private static unsafe Document EditorReactorDocument(CEditorReactorImpl* a, AcApDocument* doc, long bit)
    {
        // When the reactor's mask lacks this event's bit the event is dropped before the target is
        // even looked up.
        if (!ReactorWants(a, bit))
        {
            return null;
        }
        // ReactorTarget must hold a Document here; any other target type makes this cast throw
        // InvalidCastException.
        Document document = (Document)ReactorTarget(a);
        // Matching the Document's native pointer against the event's document keeps one document's
        // reactor from raising events that belong to another.
        return document.UnmanagedObject == new IntPtr(doc) ? document : null;
    }

    /// <summary>
    /// Each Document event handled below uses its own bit, from 1 for UnknownCommand up to 262144
    /// for ModelessOperationEnded, one power of two per event.
    /// </summary>
    internal static unsafe void OnEditorUnknownCommand(CEditorReactorImpl* a, AcApDocument* doc, char* cmdStr)
    {
        // new string(char*) copies up to the native null terminator; a null cmdStr gives an empty
        // string.
        EditorReactorDocument(a, doc, 1)?.FireUnknownCommand(new UnknownCommandEventArgs(new string(cmdStr)));
    }

    internal static unsafe void OnEditorCommandWillStart(CEditorReactorImpl* a, AcApDocument* doc, char* cmdStr)
    {
        // Overloads OnEditorCommandWillStart by the reactor pointer type, so the host's
        // CEditorReactorImpl callback lands here and not in the empty AcEditorReactor version.
        EditorReactorDocument(a, doc, 2)?.FireCommandWillStart(new CommandEventArgs(new string(cmdStr)));
    }

    internal static unsafe void OnEditorCommandEnded(CEditorReactorImpl* a, AcApDocument* doc, char* cmdStr)
    {
        EditorReactorDocument(a, doc, 4)?.FireCommandEnded(new CommandEventArgs(new string(cmdStr)));
    }

    internal static unsafe void OnEditorCommandCancelled(CEditorReactorImpl* a, AcApDocument* doc, char* cmdStr)
    {
        EditorReactorDocument(a, doc, 8)?.FireCommandCancelled(new CommandEventArgs(new string(cmdStr)));
    }

    internal static unsafe void OnEditorCommandFailed(CEditorReactorImpl* a, AcApDocument* doc, char* cmdStr)
    {
        EditorReactorDocument(a, doc, 16)?.FireCommandFailed(new CommandEventArgs(new string(cmdStr)));
    }

    internal static unsafe void OnEditorLispWillStart(CEditorReactorImpl* a, AcApDocument* doc, char* firstLine)
    {
        // The LISP start event carries the first line of the expression, copied to a managed
        // string.
        EditorReactorDocument(a, doc, 32)?.FireLispWillStart(new LispWillStartEventArgs(new string(firstLine)));
    }

    internal static unsafe void OnEditorLispEnded(CEditorReactorImpl* a, AcApDocument* doc)
    {
        // LISP end and cancel carry no data, so EventArgs.Empty is passed instead of a new object.
        EditorReactorDocument(a, doc, 64)?.FireLispEnded(EventArgs.Empty);
    }

    internal static unsafe void OnEditorLispCancelled(CEditorReactorImpl* a, AcApDocument* doc)
    {
        EditorReactorDocument(a, doc, 128)?.FireLispCancelled(EventArgs.Empty);
    }

    /// <summary>
    /// Returns true when a handler vetoed the close; the host then aborts it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnEditorBeginDocumentClose(CEditorReactorImpl* a, AcApDocument* doc)
    {
        // A null result means either bit 256 is clear or the event concerns another document.
        Document document = EditorReactorDocument(a, doc, 256);
        if (document == null)
        {
            // Returning false in that case lets the close go on, since this reactor has nothing to
            // say about it.
            return false;
        }
        // The event object is created here so that handlers can set the veto on it and this method
        // can read the veto back after they run.
        DocumentBeginCloseEventArgs e = new DocumentBeginCloseEventArgs();
        document.FireBeginDocumentClose(e);
        // IsVetoed is read only after every handler has run, so a veto set by any handler is
        // reported.
        return e.IsVetoed;
    }

    internal static unsafe void OnEditorCloseAborted(CEditorReactorImpl* a, AcApDocument* doc)
    {
        EditorReactorDocument(a, doc, 512)?.FireCloseAborted(EventArgs.Empty);
    }

    internal static unsafe void OnEditorCloseWillStart(CEditorReactorImpl* a, AcApDocument* doc)
    {
        EditorReactorDocument(a, doc, 1024)?.FireCloseWillStart(EventArgs.Empty);
    }

    internal static unsafe void OnEditorImpliedSelectionChanged(CEditorReactorImpl* a, AcApDocument* doc)
    {
        EditorReactorDocument(a, doc, 2048)?.FireImpliedSelectionChanged(EventArgs.Empty);
    }

    internal static unsafe void OnEditorViewChanged(CEditorReactorImpl* a, AcApDocument* doc)
    {
        EditorReactorDocument(a, doc, 4096)?.FireViewChanged(EventArgs.Empty);
    }

    internal static unsafe void OnEditorBeginDwgOpen(CEditorReactorImpl* a, AcApDocument* doc, char* fileName)
    {
        // BeginDwgOpen and EndDwgOpen both use DrawingOpenEventArgs with the file name, on
        // different bits, 8192 and 16384.
        EditorReactorDocument(a, doc, 8192)?.FireBeginDwgOpen(new DrawingOpenEventArgs(new string(fileName)));
    }

    internal static unsafe void OnEditorEndDwgOpen(CEditorReactorImpl* a, AcApDocument* doc, char* fileName)
    {
        EditorReactorDocument(a, doc, 16384)?.FireEndDwgOpen(new DrawingOpenEventArgs(new string(fileName)));
    }

    internal static unsafe void OnEditorLayoutSwitched(CEditorReactorImpl* a, AcApDocument* doc, char* layoutName)
    {
        EditorReactorDocument(a, doc, 32768)?.FireLayoutSwitched(new LayoutSwitchedEventArgs(new string(layoutName)));
    }

    internal static unsafe void OnEditorLayoutSwitching(CEditorReactorImpl* a, AcApDocument* doc, char* newLayoutName)
    {
        // Switching carries the new layout's name, while LayoutSwitched above carries the name of
        // the layout now current.
        EditorReactorDocument(a, doc, 65536)?.FireLayoutSwitching(new LayoutSwitchingEventArgs(new string(newLayoutName)));
    }

    internal static unsafe void OnEditorModelessOperationWillStart(CEditorReactorImpl* a, AcApDocument* doc, char* context)
    {
        EditorReactorDocument(a, doc, 131072)?.FireModelessOperationWillStart(new ModelessOperationEventArgs(new string(context)));
    }

    internal static unsafe void OnEditorModelessOperationEnded(CEditorReactorImpl* a, AcApDocument* doc, char* context)
    {
        EditorReactorDocument(a, doc, 262144)?.FireModelessOperationEnded(new ModelessOperationEventArgs(new string(context)));
    }

    /// <summary>
    /// The xref and editor handlers on AcRxEventReactor or AcEditorReactor from here on have empty
    /// bodies as well.
    /// </summary>
    internal static unsafe void OnXrefSubCommand(AcRxEventReactor* a, AcDbDatabase* A_0, AcXrefSubCommand A_1, AdsNameList* A_2, char** A_3, char** A_4, bool* A_5)
    {
    }

    internal static unsafe void OnXrefSubCommandStart(AcRxEventReactor* a, AcDbDatabase* A_0, AcXrefSubCommand A_1, AdsNameList* A_2, char** A_3, char** A_4)
    {
    }

    internal static unsafe void OnXrefSubCommandEnd(AcRxEventReactor* a, AcDbDatabase* A_0, AcXrefSubCommand A_1, AdsNameList* A_2, char** A_3, char** A_4)
    {
    }

    internal static unsafe void OnEditorXrefObject(AcRxEventReactor* a, AcDbDatabase* A_0, AcDbObjectId A_1)
    {
    }

    internal static unsafe void OnEditorCommandArgs(AcEditorReactor* a, char* A_0, AdsDrawInfo* A_1)
    {
    }

    internal static unsafe void OnEditorCommandNameOnly(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorCommandLineClose(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorPromptChanged(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorStatusChanged(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorMessage(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorIdle(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorIdleEnd(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorSetting(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorSettingDb(AcEditorReactor* a, char* A_0, AcDbDatabase* A_1)
    {
    }

    internal static unsafe void OnEditorPathnameChanged(AcEditorReactor* a, AcDbDatabase* A_0, CAdUiPathname* A_1)
    {
    }

    internal static unsafe void OnEditorPathnameChanging(AcEditorReactor* a, AcDbDatabase* A_0, CAdUiPathname* A_1)
    {
    }

    internal static unsafe void OnEditorSettingInt(AcEditorReactor* a, char* A_0, int A_1)
    {
    }

    internal static unsafe void OnEditorSettingBool(AcEditorReactor* a, char* A_0, [MarshalAs(UnmanagedType.U1)] bool A_1)
    {
    }

    internal static unsafe void OnEditorCommandFinal(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorIntPair(AcEditorReactor* a, int A_0, int A_1)
    {
    }

    internal static unsafe void OnEditorIntBoolPair(AcEditorReactor* a, int A_0, [MarshalAs(UnmanagedType.U1)] bool A_1)
    {
    }

    internal static unsafe void OnEditorIntPairAfter(AcEditorReactor* a, int A_0, int A_1)
    {
    }

    internal static unsafe void OnEditorIntChanged(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorIntChangedAfter(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorIntCleared(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorIntCommitted(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorIntRange(AcEditorReactor* a, int A_0, int A_1)
    {
    }

    internal static unsafe void OnEditorIntRangeEnd(AcEditorReactor* a, int A_0, int A_1)
    {
    }

    internal static unsafe void OnEditorIntPromptStarted(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorIntPromptEnded(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorPromptCancelled(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorStringChanged(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorStringPair(AcEditorReactor* a, char* A_0, char* A_1)
    {
    }

    internal static unsafe void OnEditorLongValue(AcEditorReactor* a, long A_0)
    {
    }

    internal static unsafe void OnEditorProgressInfo(AcEditorReactor* a, AcDbDatabase* A_0, ProgressInfo* A_1)
    {
    }

    internal static unsafe void OnEditorLongBoolValue(AcEditorReactor* a, long A_0, [MarshalAs(UnmanagedType.U1)] bool A_1)
    {
    }

    internal static unsafe void OnEditorLongBoolValueAfter(AcEditorReactor* a, long A_0, [MarshalAs(UnmanagedType.U1)] bool A_1)
    {
    }

    internal static unsafe void OnEditorPointChanged(AcEditorReactor* a, AcGePoint3d* A_0)
    {
    }

    internal static unsafe void OnEditorPointChangedAfter(AcEditorReactor* a, AcGePoint3d* A_0)
    {
    }

    internal static unsafe void OnEditorIntFlagChanged(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorFlagChanged(AcEditorReactor* a, [MarshalAs(UnmanagedType.U1)] bool A_0)
    {
    }

    internal static unsafe void OnEditorIntFlagSet(AcEditorReactor* a, int A_0)
    {
    }

    internal static unsafe void OnEditorFlagSet(AcEditorReactor* a, [MarshalAs(UnmanagedType.U1)] bool A_0)
    {
    }

    internal static unsafe void OnEditorArgsChanged(AcEditorReactor* a, AdsNameList* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseAttached(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseDetached(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorDatabaseSwitched(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    internal static unsafe void OnEditorStarted(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorEnded(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorSuspended(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorResumed(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorTextInput(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorTextInputAfter(AcEditorReactor* a, char* A_0)
    {
    }

    internal static unsafe void OnEditorTextInputDone(AcEditorReactor* a, char* A_0)
    {
    }

    /// <summary>
    /// Reports eOk for every call without reading its arguments, so this path never reports an
    /// error.
    /// </summary>
    internal static unsafe Acad.ErrorStatus GetXrefSubCommandStatus(AcEditorReactor* a, AcXrefSubCommand A_0, AdsNameList* A_1, char** A_2, char** A_3)
    {
        return Acad.ErrorStatus.eOk;
    }

    internal static unsafe void OnEditorObjectSelected(AcEditorReactor* a, AcDbObjectId A_0)
    {
    }

    internal static unsafe void OnEditorSelectionCleared(AcEditorReactor* a)
    {
    }

    internal static unsafe void OnEditorSelectionChanged(AcEditorReactor* a, AcDbDatabase* A_0)
    {
    }

    /// <summary>
    /// Returns 0 without doing any work.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        return 0;
    }

    /// <summary>
    /// The argument is not read, and the value is one less than long.MaxValue.
    /// </summary>
    internal static unsafe ulong GetStringMaxSize(NativeBlock32* a)
    {
        // Maximum number of characters in a string.
        return 9223372036854775806;
    }

    internal static unsafe char* AllocateStringBuffer(StringAllocator* _Al, ulong* _Capacity)
    {
        // Capacity is raised by one while the buffer is sized, so the buffer holds one character
        // more than the caller's capacity.
        ++*_Capacity;
        ulong _Meta = (ulong)*_Capacity;
        // A count above long.MaxValue is rejected through ThrowLengthError before any memory is
        // requested.
        if (_Meta > 9223372036854775807)
        {
            ThrowLengthError();
        }

        // Each char takes two bytes; for a capacity of 10 the count becomes 11 and 22 bytes are
        // requested, which AllocateBytes gives to @new.
        char* a = (char*)AllocateBytes((ulong)(*_Capacity * 2));
        // The caller's capacity is restored, so in the example the caller still sees 10 while the
        // buffer has room for 11 chars.
        --*_Capacity;
        return a;
    }

    /// <summary>
    /// Copies the eight-byte char pointer value, not the characters it points to.
    /// </summary>
    internal static unsafe void CopyCharPointer(char** _Obj, char** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    /// <summary>
    /// The two destroy helpers here have empty bodies and release nothing.
    /// </summary>
    internal static unsafe void DestroyStringBuffer(StringBuffer._Bxty* a)
    {
    }

    internal static unsafe void DestroyStringHolder(StringHolder* a)
    {
    }

    internal static unsafe ulong GetNarrowStringMaxSize(NarrowStringLimits* a)
    {
        // Returns long.MaxValue whatever the argument, one more than the wide limit from
        // GetStringMaxSize.
        return 9223372036854775807;
    }

    internal static unsafe sbyte* AllocateNarrowBuffer(NarrowStringAllocator* _Al, ulong* _Capacity)
    {
        // Same extra-slot pattern as the wide version, but one byte per element: a capacity of 15
        // requests 16 bytes.
        ++*_Capacity;
        sbyte* a = (sbyte*)AllocateBytes((ulong)*_Capacity);
        // Restores the caller's capacity after the buffer is allocated.
        --*_Capacity;
        return a;
    }

    /// <summary>
    /// Copies the pointer value only; the narrow string data is shared, not duplicated.
    /// </summary>
    internal static unsafe void CopyNarrowPointer(sbyte** _Obj, sbyte** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    /// <summary>
    /// Both of these destroy helpers have empty bodies and free no memory.
    /// </summary>
    internal static unsafe void DestroyWideBuffer(WideBufferHolder._Bxty* a)
    {
    }

    internal static unsafe void DestroyStringBufferBase(StringBufferBase* a)
    {
    }

    /// <summary>
    /// The native side passes a GCHandle as the void* argument itself, so the pointer's value is
    /// the handle and nothing is read through it.
    /// </summary>
    internal static unsafe void myCallback(void* data)
    {
        // Taking the address of the parameter and reading it as a long yields the same 64-bit
        // value as the pointer.
        long* ppMineHandle = (long*)&data;

        IntPtr intPtr = new IntPtr((System.Int64)(*ppMineHandle));
        // The explicit conversion turns that IntPtr back into the GCHandle that was allocated for
        // this call.
        GCHandle gch = (GCHandle)intPtr;

        MyCallbackData mycbdata = gch.Target as MyCallbackData;
        // The handle is freed as soon as its target is in hand, so each handle serves one
        // callback; mycbdata keeps the object alive from here on.
        gch.Free();

        object callback = mycbdata.callback;
        // Two callback kinds are stored in the same field: an async Func returning a Task, or an
        // ExecuteInApplicationContextCallback.
        Func<object, System.Threading.Tasks.Task> myFunc = callback as Func<object, System.Threading.Tasks.Task>;
        if (myFunc != null)
        {
            System.Threading.Tasks.Task task = null;
            try
            {
                // The async callback starts with the user data; its Task reports completion
                // through the continuation below.
                task = myFunc(mycbdata.userData);
            }
            catch (System.Exception e)
            {
                // A synchronous throw is turned into a faulted Task, so the result object is
                // completed the same way as for an async failure.
                task = System.Threading.Tasks.Task.FromException(e);
            }
            DocumentCollection.ExecutionResult result = mycbdata.result;
            Action<System.Threading.Tasks.Task, object> continuation = new Action<System.Threading.Tasks.Task, object>(DocumentCollection.ExecutionResult.Continuation);
            // ExecuteSynchronously runs ExecutionResult.Continuation on the thread that completes
            // the task, with the result object passed as its state.
            task.ContinueWith(continuation, result, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
        }
        else
        {
            // Anything not matching the Func type is taken as ExecuteInApplicationContextCallback
            // and invoked at once with the user data; there is no Task in this path.
            ExecuteInApplicationContextCallback callback2 = callback as ExecuteInApplicationContextCallback;
            callback2(mycbdata.userData);
        }
    }

    internal static unsafe void ReleaseControlBlock(ControlBlock* a)
    {
        // The control block is released by reinterpreting it as a wide string base and resetting
        // that string.
        ResetWideString((WideStringBase*)a);
    }

    [SecuritySafeCritical]
    internal static unsafe DocumentCollection GetDocumentCollection(DocumentCollectionSlot* a)
    {
        // Reads the handle stored by whatever allocated this slot and returns its target as a
        // DocumentCollection; a zeroed slot makes FromIntPtr throw.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (DocumentCollection)_Mycon.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDocumentCollectionHandle(DocumentCollectionSlot* a)
    {
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        // Releases the collection's handle and zeroes the slot so it reads as empty afterward.
        _Mycon.Free();
        ((long*)a)[0] = 0;
    }

    internal static unsafe void ResetWideString(WideStringBase* a)
    {
        // The same address is passed as both the core and the view, so TidyStringCore works on one
        // object through two typed views.
        TidyStringCore((StringCore*)a, (StringView*)a);
    }

    [SecuritySafeCritical]
    internal static unsafe Document GetDocument(DocumentSlot* a)
    {
        // Resolves the Document held by this slot; GetActiveDocument below reads the slot in
        // exactly the same way.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (Document)_Mycon.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Document GetActiveDocument(DocumentSlot* a)
    {
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (Document)_Mycon.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe DocumentSlot* SetDocumentHandle(DocumentSlot* a, Document t)
    {
        // The Document replaces the handle's target in place, so the slot value written by
        // AllocDocumentHandle stays valid.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        _Mycon.Target = t;
        return a;
    }

    /// <summary>
    /// Stores the data pointer from GetStringViewData into the first eight bytes of the same
    /// object.
    /// </summary>
    internal static unsafe void AssignWideStringBase(WideStringBase* a)
    {
        *(long*)a = (long)GetStringViewData((StringView*)a);
    }

    /// <summary>
    /// This copy and CopyStringPointerSlotAlt below do the same thing: an eight-byte pointer copy
    /// from a to _Obj.
    /// </summary>
    internal static unsafe void CopyStringPointerSlot(StringPointerSlot** _Obj, StringPointerSlot** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    internal static unsafe ulong GetWideStringMaxSize(WideStringBase* a)
    {
        // Returns the same fixed limit as GetMaxAllocationSize and ignores the string pointer.
        return 384307168202282325;
    }

    internal static unsafe void CopyStringPointerSlotAlt(StringPointerSlot** _Obj, StringPointerSlot** a)
    {
        *(long*)_Obj = *(long*)a;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDocumentHandle(DocumentSlot* a)
    {
        // Frees the Document handle and zeroes the slot; the Document itself can then be collected
        // once nothing else references it.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        _Mycon.Free();
        ((long*)a)[0] = 0;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe DocumentSlot* AllocDocumentHandle(DocumentSlot* a)
    {
        // The explicit conversion from GCHandle to IntPtr gives the same value as
        // GCHandle.ToIntPtr, which AllocGCHandle uses.
        IntPtr _Pos = (IntPtr)global::System.Runtime.InteropServices.GCHandle.Alloc(null);
        ((long*)a)[0] = (long)_Pos.ToPointer();
        // The handle has no target until SetDocumentHandle assigns one, so GetDocument returns
        // null until then.
        return a;
    }

    /// <summary>
    /// Has an empty body; the slot-based OnDocumentCreated and OnDocumentToBeDestroyed below are
    /// the handlers that reach managed code.
    /// </summary>
    internal static unsafe void OnDocumentManagerEvent(AcApDocManagerReactor* a, AcApDocument* A_0)
    {
    }

    /// <summary>
    /// The document manager's reactor: its slot holds the DocumentCollection, which raises
    /// DocumentCreated and DocumentToBeDestroyed for the host's documents.
    /// </summary>
    internal static unsafe void OnDocumentCreated(DocumentCollectionSlot* a, AcApDocument* A_0)
    {
        // The native document pointer is handed over as is, and DocumentCollection maps it to its
        // managed Document.
        GetDocumentCollection(a).OnDocumentCreated(A_0);
    }

    internal static unsafe void OnDocumentToBeDestroyed(DocumentCollectionSlot* a, AcApDocument* A_0)
    {
        // Runs while the native document still exists, so the collection can still look it up by
        // this pointer.
        GetDocumentCollection(a).OnDocumentToBeDestroyed(A_0);
    }

    internal static ushort NormalizeWideChar(ushort _Meta)
    {
        // Maps 65535 to 0 and leaves every other value as it is; for example 65 stays 65.
        ushort a = _Meta == 65535 ? (ushort)0 : _Meta;
        return a;
    }

    internal static int NormalizeOpenMode(int _Mode)
    {
        // Bit 1 set starts the result at 0, and bit 1 clear starts it at 4.
        int a = ((_Mode & 1) != 0) ? 0 : 4;
        // Bit 2 clear adds 2: an input of 0 becomes 4 | 2 = 6, an input of 1 becomes 2, and an
        // input of 2 stays 4.
        if ((_Mode & 2) == 0)
        {
            a = a | 2;
        }

        // Bit 8 is copied unchanged into the result.
        if ((_Mode & 8) != 0)
        {
            a = a | 8;
        }

        // Bit 4 of the input becomes bit 16 of the result; for example 13 (1 + 4 + 8) gives 0 | 2
        // | 8 | 16 = 26.
        if ((_Mode & 4) != 0)
        {
            a = a | 16;
        }

        return a;
    }

    internal static unsafe char* MoveCharBuffer(char* _First1, char* _First2, ulong _Count)
    {
        // The count is in chars, so the byte count is doubled; memmove handles overlapping source
        // and destination ranges.
        memmove(_First1, _First2, (_Count * 2));
        return _First1;
    }

    [SecuritySafeCritical]
    internal static unsafe LongTransactionManager GetLongTransactionManager(LongTransactionSlot* a)
    {
        // This getter and GetLongTransactionManagerHandle below read the slot the same way and
        // return the same manager.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (LongTransactionManager)_Mycon.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe LongTransactionManager GetLongTransactionManagerHandle(LongTransactionSlot* a)
    {
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (LongTransactionManager)_Mycon.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeLongTransactionHandle(LongTransactionSlot* a)
    {
        // Frees the manager's handle and zeroes the slot so later reads see it as empty.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        _Mycon.Free();
        ((long*)a)[0] = 0;
    }

    /// <summary>
    /// These long-transaction handlers on AcApLongTransactionReactor have empty bodies; the
    /// CLongTransactionReactorImpl handlers below raise the manager's events.
    /// </summary>
    internal static unsafe void OnLongTransactionBegin(AcApLongTransactionReactor* a, AcDbLongTransaction* A_0)
    {
    }

    internal static unsafe void OnLongTransactionEnd(AcApLongTransactionReactor* a, AcDbLongTransaction* A_0)
    {
    }

    internal static unsafe void OnLongTransactionCheckout(AcApLongTransactionReactor* a, AcDbLongTransaction* A_0)
    {
    }

    internal static unsafe void OnLongTransactionCheckin(AcApLongTransactionReactor* a, AcDbLongTransaction* A_0)
    {
    }

    internal static unsafe void OnLongTransactionArgs(AcApLongTransactionReactor* a, AcDbLongTransaction* A_0, AdsNameList* A_1)
    {
    }

    /// <summary>
    /// The project's long-transaction reactor forwards each notification to the manager's events
    /// whose bits are set: checking out 1, checked out 2, checking in 4, checked in 8, aborted 16.
    /// The check-out goes ahead unless a CheckingOut handler vetoes it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnLongTransactionCheckingOut(CLongTransactionReactorImpl* reactor, AcDbLongTransaction* transaction, AcDbObjectId* ids, int count)
    {
        // With bit 1 clear no managed code runs, and the check-out is allowed.
        if (!ReactorWants(reactor, 1))
        {
            return true;
        }
        Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection checkOutSet = new Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection();
        // Copies count native ids into a managed collection; a count of 0 or less leaves the
        // collection empty.
        for (int i = 0; i < count; i++)
        {
            // Each id's m_id value is wrapped as an IntPtr to build the managed ObjectId.
            checkOutSet.Add(new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(ids[i].m_id)));
        }
        // The native transaction pointer is wrapped for the event without copying the transaction.
        CheckingOutEventArgs e = new CheckingOutEventArgs(new Autodesk.AutoCAD.DatabaseServices.LongTransaction(new IntPtr(transaction), false), checkOutSet);
        ((LongTransactionManager)ReactorTarget(reactor)).FireBeginCheckOut(e);
        // The host reads true as go ahead, so the veto flag is inverted.
        return !e.IsVetoed;
    }

    internal static unsafe void OnLongTransactionCheckedOut(CLongTransactionReactorImpl* reactor, AcDbLongTransaction* transaction)
    {
        // Raises EndCheckOut only when bit 2 is set; otherwise the call does nothing.
        if (ReactorWants(reactor, 2))
        {
            ((LongTransactionManager)ReactorTarget(reactor)).FireEndCheckOut(LongTransactionArgs(transaction));
        }
    }

    internal static unsafe void OnLongTransactionCheckingIn(CLongTransactionReactorImpl* reactor, AcDbLongTransaction* transaction)
    {
        // Bit 4 gates BeginCheckIn in the same way.
        if (ReactorWants(reactor, 4))
        {
            ((LongTransactionManager)ReactorTarget(reactor)).FireBeginCheckIn(LongTransactionArgs(transaction));
        }
    }

    internal static unsafe void OnLongTransactionCheckedIn(CLongTransactionReactorImpl* reactor, AcDbLongTransaction* transaction)
    {
        // Bit 8 gates EndCheckIn.
        if (ReactorWants(reactor, 8))
        {
            ((LongTransactionManager)ReactorTarget(reactor)).FireEndCheckIn(LongTransactionArgs(transaction));
        }
    }

    internal static unsafe void OnLongTransactionAborted(CLongTransactionReactorImpl* reactor, AcDbLongTransaction* transaction)
    {
        // Bit 16 gates the abort event.
        if (ReactorWants(reactor, 16))
        {
            ((LongTransactionManager)ReactorTarget(reactor)).FireAbortLongTransaction(LongTransactionArgs(transaction));
        }
    }

    private static unsafe LongTransactionEventArgs LongTransactionArgs(AcDbLongTransaction* transaction)
    {
        // Builds a new event argument each time, wrapping the native transaction pointer with the
        // same false flag used in the check-out path.
        return new LongTransactionEventArgs(new Autodesk.AutoCAD.DatabaseServices.LongTransaction(new IntPtr(transaction), false));
    }

    /// <summary>
    /// Has an empty body, so recent-document changes are not forwarded from here.
    /// </summary>
    internal static unsafe void OnRecentDocumentsChanged(AcApRecentDocumentReactor* a)
    {
    }

    internal static unsafe void ResetRecentDocumentsBase(NativeKeyBlock* a)
    {
        // The same address is passed as both the core and the list, as ResetWideString does for
        // strings.
        TidyRecentDocuments((RecentDocumentsCore*)a, (RecentDocumentsList*)a);
    }

    [SecuritySafeCritical]
    internal static unsafe RecentDocumentCollection GetRecentDocumentCollection(RecentCollectionSlot* a)
    {
        // Resolves the RecentDocumentCollection from its slot; a zeroed slot makes FromIntPtr
        // throw.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (RecentDocumentCollection)_Mycon.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeRecentCollectionHandle(RecentCollectionSlot* a)
    {
        // Frees the collection's handle and zeroes the slot.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        _Mycon.Free();
        ((long*)a)[0] = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe RecentDocument GetRecentDocument(NativeValue* a)
    {
        // NativeValue is read as a slot whose first eight bytes hold a RecentDocument handle.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        return (RecentDocument)_Mycon.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeRecentDocumentHandle(NativeValue* a)
    {
        // Frees the RecentDocument handle and zeroes the value so it reads as empty afterward.
        IntPtr _Pos = new IntPtr(((long*)a)[0]);
        global::System.Runtime.InteropServices.GCHandle _Mycon = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(_Pos);
        _Mycon.Free();
        ((long*)a)[0] = 0;
    }

    /// <summary>
    /// Writes the pointer from GetRecentDocumentsData into the first eight bytes of the same block.
    /// </summary>
    internal static unsafe void AssignRecentDocumentsBase(NativeKeyBlock* a)
    {
        *(long*)a = (long)GetRecentDocumentsData((RecentDocumentsList*)a);
    }
}

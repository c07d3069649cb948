// The project's own native-side objects. Each is a block from Module1.@new whose first 8 bytes
// hold a GCHandle slot to the managed object it serves; the host keeps their pointers in its
// reactor lists and calls the project's callbacks for them.

internal struct AcMgObjectFactoryBase { private long m_slot; }
internal struct CApplicationReactorImpl { private long m_slot; }

namespace Autodesk.AutoCAD.EditorInput
{
    internal struct AcMgInputContextReactor { private long m_slot; private long m_flags; }
    /// <summary>
    /// The native jig (16-byte block): the slot of the jig, then for a draw jig the slot of the
    /// drawable the host draws the preview with (zero for an entity jig).
    /// </summary>
    internal struct AcMgJig { internal JigHandle m_jig; internal DrawJigHandle m_drawable; }
    /// <summary>
    /// The point filter and monitor (40-byte blocks): the slot of the editor they serve, then the
    /// slot of the handler they call.
    /// </summary>
    internal struct AcMgPointFilter { internal EditorHandle m_editor; internal PointFilterHandle m_handler; }
    internal struct AcMgPointMonitor { internal EditorHandle m_editor; internal PointMonitorHandle m_handler; }
    /// <summary>
    /// A user interaction (48-byte block) serves no managed object: it holds the dialog it hid and
    /// whether that dialog was shown.
    /// </summary>
    internal unsafe struct AcMgUserInteraction { internal HWND__* m_window; internal bool m_wasVisible; }
    internal struct AcMgInputProcessorExtension { private long m_slot; }
    internal struct AcMgTransient { private long m_slot; }
    internal struct AcMgRolloverReactor { private long m_slot; }
    internal struct InputEventData { private long m_slot; }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    internal struct CEditorReactorImpl { private long m_slot; private long m_flags; }
    internal struct CLongTransactionReactorImpl { private long m_slot; private long m_flags; }
    internal struct CProfileMgrReactorImpl { private long m_slot; private long m_flags; }
}

namespace Autodesk.AutoCAD.GraphicsSystem
{
    internal struct CGsReactorImpl { private long m_slot; private long m_flags; }
}

namespace Autodesk.AutoCAD.Publishing
{
    internal struct MgPublishReactor { private long m_slot; private long m_flags; }
    internal struct MgPublishUIReactor { private long m_slot; private long m_flags; }
    internal struct MgDwfMetadataManagerReactor { private long m_slot; private long m_flags; }
}

namespace Autodesk.AutoCAD.PlottingServices
{
    internal struct UnmanagedPlotReactor { private long m_slot; }
}

/// <summary>
/// The project's reactor blocks share one layout: the GCHandle slot of the managed object they
/// serve at 0, and the set of event bits they forward at 8.
/// </summary>
internal partial class Module1
{
    internal static unsafe void* AllocReactor(object target)
    {
        long* block = (long*)@new(16uL);
        block[0] = (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(target));
        block[1] = 0L;
        return block;
    }

    internal static unsafe object ReactorTarget(void* reactor)
    {
        return System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(((long*)reactor)[0])).Target;
    }

    internal static unsafe ref long ReactorFlags(void* reactor)
    {
        return ref ((long*)reactor)[1];
    }

    /// <summary>
    /// A reactor forwards an event only while its bit is set.
    /// </summary>
    internal static unsafe bool ReactorWants(void* reactor, long bit)
    {
        return (((long*)reactor)[1] & bit) != 0;
    }

    /// <summary>
    /// Every event source keeps its reactor this way: the first event bit creates the reactor and
    /// registers it, the reactor forwards only the events whose bits are set, and clearing the
    /// last bit unregisters and frees it; clearing a bit that is not set leaves the others alone.
    /// Both return the reactor the source keeps (null once freed).
    /// </summary>
    internal static unsafe void* AddReactorBit(void* reactor, object target, long bit, System.Action<System.IntPtr> register)
    {
        if (reactor == null)
        {
            reactor = AllocReactor(target);
            register(new System.IntPtr(reactor));
        }
        ReactorFlags(reactor) |= bit;
        return reactor;
    }

    internal static unsafe void* ReleaseReactorBit(void* reactor, long bit, System.Action<System.IntPtr> unregister)
    {
        if (reactor == null)
        {
            return null;
        }
        ReactorFlags(reactor) &= ~bit;
        if (ReactorFlags(reactor) != 0)
        {
            return reactor;
        }
        unregister(new System.IntPtr(reactor));
        FreeReactor(reactor);
        return null;
    }

    internal static unsafe void FreeReactor(void* reactor)
    {
        System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(((long*)reactor)[0])).Free();
        delete(reactor, 16uL);
    }
}

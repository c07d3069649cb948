/*
 * Wraps host editor, cursor, point-input and window objects in managed classes that forward each
 * property and method to a native call through Module1. Most wrappers hold a raw pointer that
 * their constructor receives or creates, read and write through it, and call GC.KeepAlive(this)
 * after the native call so the wrapper cannot be finalized while that call runs. The point filter
 * and monitor event arguments build their InputPointContext and PointFilterResult lazily from the
 * pointers they were given, and dispose them along with themselves. That disposal only clears the
 * stored pointers. Window treats its unmanaged object as a window pointer, while WindowOnHandle
 * reaches a window pointer from a raw handle instead.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Interop;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class EditorVisualStyle
    {
        /// <summary>
        /// Both visual-style checks compare their native call's status against this one code; any
        /// other status reads as false.
        /// </summary>
        private const Acad.ErrorStatus VisualStyleTypeStatus = (Acad.ErrorStatus)20066;
        /// <summary>
        /// True only when the native query returns exactly VisualStyleTypeStatus; each read makes a
        /// fresh native call and nothing is cached.
        /// </summary>
        public static bool IsVS2dType { get { return Module1.ddr() == VisualStyleTypeStatus; } }
        public static bool IsVS3dType { get { return Module1.ddq() == VisualStyleTypeStatus; } }
        public static void setCvpVS2d()
        {
            Module1.ddp();
        }
    }
    public sealed class EditorUserInteraction : IDisposable
    {
        /// <summary>
        /// Native object created by the constructor and owned by this wrapper; it is set to null
        /// once released, so End and Dispose may each be called more than once.
        /// </summary>
        private unsafe AcMgUserInteraction* m_pUI;
        internal unsafe EditorUserInteraction(Editor editor, IntPtr hwnd)
        {
            // Allocates 48 bytes of native memory and hands them, with the window handle, to
            // StartUserInteraction, keeping the pointer it returns; ReleaseUserInteraction frees
            // with the same size, so the two numbers must change together.
            m_pUI = Module1.StartUserInteraction((AcMgUserInteraction*)Module1.@new(48uL), (HWND__*)hwnd.ToPointer());
        }
        /// <summary>
        /// Takes the handle from WindowInteropHelper, which gives IntPtr.Zero for a WPF window that
        /// has not yet created its native window.
        /// </summary>
        internal EditorUserInteraction(Editor editor, System.Windows.Window window)
            : this(editor, new WindowInteropHelper(window).Handle)
        {
        }
        /// <summary>
        /// Same as Dispose; the KeepAlive keeps the wrapper reachable until the release has
        /// finished.
        /// </summary>
        public void End()
        {
            Dispose();
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Calls bvd on the native object before deleting it, then clears the field; the null check
        /// turns any later call into a no-op.
        /// </summary>
        private unsafe void ReleaseUserInteraction()
        {
            AcMgUserInteraction* ptr = m_pUI;
            if (ptr != null)
            {
                Module1.bvd(ptr);
                Module1.delete(ptr, 48uL);
                m_pUI = null;
            }
        }
        /// <summary>
        /// Only the explicit path releases the native object; with false nothing is done.
        /// </summary>
        protected void Dispose(bool A_0) { if (!A_0) { return; } ReleaseUserInteraction(); }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    public class CursorBadgeUtilities
    {
        /// <summary>
        /// Passes the image's unmanaged pointer and the priority straight through and returns the
        /// host's flag unchanged.
        /// </summary>
        public unsafe bool AddSupplementalCursorImage(ImageBGRA32 cursorImage, int priority)
        {
            bool result;
            IntPtr unmanagedObject = cursorImage.UnmanagedObject;
            result = Module1.acedAddSupplementalCursorImage((AcGiImageBGRA32*)unmanagedObject.ToPointer(), priority);
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Only the image's unmanaged pointer reaches the host, so which image is removed is
        /// decided by that pointer rather than by the managed instance.
        /// </summary>
        public unsafe bool RemoveSupplementalCursorImage(ImageBGRA32 cursorImage)
        {
            bool result;
            IntPtr unmanagedObject = cursorImage.UnmanagedObject;
            result = Module1.acedRemoveSupplementalCursorImage((AcGiImageBGRA32*)unmanagedObject.ToPointer());
            GC.KeepAlive(this);
            return result;
        }
        public bool HasSupplementalCursorImage()
        {
            bool result;
            result = Module1.acedHasSupplementalCursorImage();
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Offsets pass straight through with no range check on the managed side.
        /// </summary>
        public void SetSupplementalCursorOffset(int x, int y)
        {
            Module1.acedSetSupplementalCursorOffset(x, y);
        }
    }
}
namespace Autodesk.AutoCAD.Runtime
{
    public class Factory
    {
        /// <summary>
        /// Prefers a public static method named Create whose return type is exactly the requested
        /// type, invoked with no arguments; otherwise Activator.CreateInstance is used, which needs
        /// a public parameterless constructor. For example, a Create declared to return a base
        /// class is ignored and the constructor runs instead.
        /// </summary>
        public static object Create(Type type)
        {
            // Looking up by name alone throws AmbiguousMatchException when several public static
            // Create overloads exist.
            MethodInfo method = type.GetMethod("Create", BindingFlags.Static | BindingFlags.Public);
            if ((object)method != null && method.ReturnType == type)
            {
                return method.Invoke(null, null);
            }
            return Activator.CreateInstance(type);
        }
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class PointFilterResult : IDisposable
    {
        /// <summary>
        /// Native result record supplied with the filter callback; not owned here, so ReleaseNative
        /// only forgets it.
        /// </summary>
        private unsafe AcEdInputPointFilterResult* m_pImp;
        private unsafe AcMgPointFilter* m_pFilter;
        private unsafe void ReleaseNative()
        {
            m_pImp = null;
        }
        internal unsafe PointFilterResult(AcEdInputPointFilterResult* @params, AcMgPointFilter* pFilter)
        {
            m_pImp = @params;
            m_pFilter = pFilter;
        }
        /// <summary>
        /// Each accessor goes to the native record directly and nothing is cached, so a value set
        /// here is what the next read returns from that record.
        /// </summary>
        public unsafe bool Retry
        {
            get {bool result;result = Module1.dgc(m_pImp);GC.KeepAlive(this);return result;}
            set {Module1.dgb(m_pImp, value);GC.KeepAlive(this);}
        }
        public unsafe bool DisplayObjectSnapGlyph
        {
            get {bool result;result = Module1.dfy(m_pImp);GC.KeepAlive(this);return result;}
            set {Module1.dfx(m_pImp, value);GC.KeepAlive(this);}
        }
        public unsafe string ToolTipText
        {
            // Copies the native characters into a new managed string on every read.
            get {string result;result = new String(Module1.dfw(m_pImp));GC.KeepAlive(this);return result;}
            // The string is pinned only for the duration of the call; a null string pins to a null
            // pointer.
            set {fixed (char* text = value) { Module1.FilterResultSetToolTip(m_pImp, text); }GC.KeepAlive(this);}
        }
        /// <summary>
        /// The point the prompt takes instead of the one the host computed.
        /// </summary>
        public unsafe Point3d NewPoint
        {
            // Copied component by component: a native (1, 2, 3) becomes Point3d(1, 2, 3), and the
            // setter does the reverse into a stack-allocated struct.
            get {AcGePoint3d point;Module1.FilterResultNewPoint(m_pImp, &point);GC.KeepAlive(this);return new Point3d(point.x, point.y, point.z);}
            set {AcGePoint3d point = new AcGePoint3d { x = value.X, y = value.Y, z = value.Z };Module1.FilterResultSetNewPoint(m_pImp, &point);GC.KeepAlive(this);}
        }
        protected void Dispose(bool A_0)
        {
            if (A_0)
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed partial class InputPointContext : IDisposable
    {
        /// <summary>
        /// Native input-point record from the host; borrowed, so ReleaseNative only clears it.
        /// </summary>
        private unsafe AcEdInputPoint* m_pImp;
        private Curve3d[] m_alignmentPaths;
        /// <summary>
        /// Cache for the custom snap modes, filled on the first request.
        /// </summary>
        private CustomObjectSnapMode[] m_customOsnapModes;
        private CustomObjectSnapMode[] m_customOsnapModeOverrides;
        private FullSubentityPath[] m_pickedEntities;
        private FullSubentityPath[] m_keyEntities;
        /// <summary>
        /// The first call reads the array from the native side and caches it; later calls return
        /// the same array instance without another native read, so changes one caller makes to it
        /// are seen by every other caller.
        /// </summary>
        public unsafe CustomObjectSnapMode[] GetCustomObjectSnapModes()
        {
            if (m_customOsnapModes == null) { m_customOsnapModes = GetCustomObjectSnapModes(Module1.dgm(m_pImp)); }
            GC.KeepAlive(this);
            return m_customOsnapModes;
        }
        private unsafe void ReleaseNative()
        {
            m_pImp = null;
        }
        /// <summary>
        /// Reads the host's array of custom snap modes by their global names.
        /// </summary>
        private unsafe CustomObjectSnapMode[] GetCustomObjectSnapModes(AdsDeviceContext* modes)
        {
            // Sized by the native count, so a count of zero gives an empty array and no name
            // lookups; with a count of 2, the names at index 0 and 1 are each wrapped in a new
            // CustomObjectSnapMode.
            CustomObjectSnapMode[] result = new CustomObjectSnapMode[Module1.CustomOsnapModeCount(modes)];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new CustomObjectSnapMode(new String(Module1.CustomOsnapModeGlobalName(modes, i)));
            }
            return result;
        }
        internal unsafe InputPointContext(AcEdInputPoint* @params)
        {
            m_pImp = @params;
        }
        public unsafe Autodesk.AutoCAD.ApplicationServices.Document Document
        {
            // Looks up the document from the native record on every read rather than storing it.
            get {Autodesk.AutoCAD.ApplicationServices.Document result;result = Autodesk.AutoCAD.ApplicationServices.Document.Create(Module1.InputPointDocument(m_pImp));GC.KeepAlive(this);return result;}
        }
        public unsafe ViewportDraw DrawContext
        {
            // The wrapper built by RXObject.Create is cast to ViewportDraw, which throws
            // InvalidCastException if it is of another type.
            get {IntPtr drawPtr;drawPtr = new IntPtr(Module1.dgv(m_pImp));ViewportDraw draw;draw = (ViewportDraw)RXObject.Create(drawPtr, false);GC.KeepAlive(this);return draw;}
        }
        public unsafe bool PointComputed
        {
            get {bool result;result = Module1.dgu(m_pImp);GC.KeepAlive(this);return result;}
        }
        public unsafe PointHistoryBits History
        {
            // The native int is cast straight to the flags enum, so bits with no named member are
            // kept rather than dropped.
            get {int result;result = Module1.dgt(m_pImp);GC.KeepAlive(this);return (PointHistoryBits)result;}
        }
        public unsafe ObjectSnapMasks ObjectSnapMask
        {
            // The raw native mask is cast unchanged, as for History.
            get {AcDb.OsnapMask mask;mask = Module1.dgn(m_pImp);GC.KeepAlive(this);return (ObjectSnapMasks)mask;}
        }
        public unsafe ObjectSnapMasks ObjectSnapOverrides
        {
            get {AcDb.OsnapMask mask;mask = Module1.dgl(m_pImp);GC.KeepAlive(this);return (ObjectSnapMasks)mask;}
        }
        public unsafe string ToolTipText
        {
            get {string result;result = new String(Module1.dgd(m_pImp));GC.KeepAlive(this);return result;}
        }
        /// <summary>
        /// Works like GetCustomObjectSnapModes but has its own cache and native source, so the two
        /// arrays are independent.
        /// </summary>
        public unsafe CustomObjectSnapMode[] GetCustomObjectSnapOverrides()
        {
            if (m_customOsnapModeOverrides == null) { m_customOsnapModeOverrides = GetCustomObjectSnapModes(Module1.dgk(m_pImp)); }
            GC.KeepAlive(this);
            return m_customOsnapModeOverrides;
        }
        protected void Dispose(bool A_0)
        {
            if (A_0)
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class PointFilterEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Starts true in the constructor and changes only when a handler sets CallNext.
        /// </summary>
        private bool m_callNext;
        private unsafe AcEdInputPointFilterResult* m_pResultParams;
        private unsafe AcEdInputPoint* m_pInputParams;
        private InputPointContext m_context;
        private PointFilterResult m_result;
        private unsafe AcMgPointFilter* m_pFilter;
        /// <summary>
        /// The context and result wrappers are not built here but on first access.
        /// </summary>
        internal unsafe PointFilterEventArgs(AcEdInputPoint* pInputParams, AcEdInputPointFilterResult* pResultParams, AcMgPointFilter* pFilter)
        {
            m_callNext = true;
            m_pResultParams = pResultParams;
            m_pInputParams = pInputParams;
            m_context = null;
            m_result = null;
            m_pFilter = pFilter;
        }
        /// <summary>
        /// Disposes any wrappers already handed out, so a handler that keeps Context or Result
        /// after disposal keeps wrappers whose pointers are cleared.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            m_pInputParams = null;
            m_pResultParams = null;
            InputPointContext context = m_context;
            if (context != null)
            {
                context.Dispose();
            }
            PointFilterResult result = m_result;
            if (result != null)
            {
                result.Dispose();
            }
            m_pFilter = null;
        }
        public unsafe InputPointContext Context
        {
            // Created lazily and then reused, so repeated reads return the same InputPointContext
            // and share its snap-mode caches.
            get {if (m_context == null) { m_context = new InputPointContext(m_pInputParams); }return m_context;}
        }
        public unsafe PointFilterResult Result
        {
            // Created lazily from the result and filter pointers given to the constructor, then
            // reused.
            get {if (m_result == null) { m_result = new PointFilterResult(m_pResultParams, m_pFilter); }return m_result;}
        }
        public bool CallNext
        {
            get { return m_callNext; }
            set { m_callNext = value; }
        }
        protected void Dispose(bool A_0)
        {
            if (A_0)
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class PointMonitorEventArgs : EventArgs, IDisposable
    {
        private unsafe AcEdInputPointMonitorResult* m_pResultParams;
        private unsafe AcEdInputPoint* m_pInputParams;
        private InputPointContext m_context;
        private unsafe AcMgPointMonitor* m_pMonitor;
        /// <summary>
        /// Unlike the filter arguments, there is no result wrapper; AppendToolTipText is the only
        /// write through the stored result pointer.
        /// </summary>
        internal unsafe PointMonitorEventArgs(AcEdInputPoint* pInputParams, AcEdInputPointMonitorResult* pResultParams, AcMgPointMonitor* pMonitor)
        {
            m_pResultParams = pResultParams;
            m_pInputParams = pInputParams;
            m_context = null;
            m_pMonitor = pMonitor;
        }
        private unsafe void ReleaseNative()
        {
            m_pInputParams = null;
            m_pResultParams = null;
            InputPointContext context = m_context;
            if (context != null)
            {
                context.Dispose();
            }
            m_pMonitor = null;
        }
        public unsafe InputPointContext Context
        {
            get {if (m_context == null) { m_context = new InputPointContext(m_pInputParams); }return m_context;}
        }
        /// <summary>
        /// Adds the text to the tooltip the host shows for the point.
        /// </summary>
        public unsafe void AppendToolTipText(string value)
        {
            // Pinned for this call only; a null string is passed as a null pointer.
            fixed (char* text = value) { Module1.MonitorResultAppendToolTip(m_pResultParams, text); }
            GC.KeepAlive(this);
        }
        protected void Dispose(bool A_0)
        {
            if (A_0)
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}
namespace Autodesk.AutoCAD.Internal
{
    public sealed partial class CoreLayerUtilities
    {
        /// <summary>
        /// The private constructor prevents instances, so the class is used only through its static
        /// members.
        /// </summary>
        private CoreLayerUtilities()
        {
        }
        public static void RegenLayers(ObjectId[] layers, int regenPending)
        {
            // Shorthand that passes 1 as regenFlags.
            RegenLayers(layers, regenPending, 1);
        }
        public static void RegenLayers(ObjectId[] layers, int regenPending, int regenFlags)
        {
            global::Module1.acedRegenLayers(layers, regenPending, regenFlags);
        }
        public static int RegenPending
        {
            get
            {
                // A fresh native read each time.
                return global::Module1.acedRegenPending();
            }
        }
    }
    /// <summary>
    /// Static passthroughs to acedGraphScr and acedTextScr with no managed state.
    /// </summary>
    public class CoreUtils
    {
        public static void GraphScr()
        {
            global::Module1.acedGraphScr();
        }
        public static void TextScr()
        {
            global::Module1.acedTextScr();
        }
    }
    public class CoreXRefUtils
    {
    }
}
namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Pairs a runtime class with an exact-match flag; both fields are public and can be changed
    /// after construction.
    /// </summary>
    internal class AllowedClass
    {
        public bool ExactMatch;
        public Autodesk.AutoCAD.Runtime.RXClass ClassToMatch;
        public AllowedClass(Autodesk.AutoCAD.Runtime.RXClass classToMatch, bool exactMatch)
        {
            ExactMatch = exactMatch;
            ClassToMatch = classToMatch;
        }
    }
}
namespace Autodesk.AutoCAD.Windows
{
    public partial class Window : Autodesk.AutoCAD.Runtime.DisposableWrapper, System.Windows.Interop.IWin32Window
    {
        public enum State
        {
            Normal = 0,
            Minimized = 1,
            Maximized = 2
        }

        protected unsafe Window(IntPtr ptr, bool autoDelete)
            : base(ptr, autoDelete)
        {
        }
        /// <summary>
        /// The base version treats the wrapped unmanaged object as the window pointer itself;
        /// WindowOnHandle overrides this because it stores a handle instead.
        /// </summary>
        internal unsafe virtual CWnd* GetWnd()
        {
            IntPtr wndPtr = GetWndPtr();
            void* wnd = wndPtr.ToPointer();
            GC.KeepAlive(this);
            return (CWnd*)wnd;
        }
        protected unsafe virtual IntPtr GetWndPtr()
        {
            return base.UnmanagedObject;
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public unsafe static Window FromHandle(IntPtr handle)
        {
            // Creates a new non-owning wrapper (autoDelete false) on each call.
            return new WindowOnHandle((HWND__*)handle.ToPointer());
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public unsafe virtual IntPtr UnmanagedWindow
        {
            get
            {
                IntPtr intPtr = new IntPtr((void*)GetWnd());
                IntPtr result = intPtr;
                GC.KeepAlive(this);
                return result;
            }
        }
        public unsafe virtual State WindowState
        {
            set
            {
                CWnd* wnd = GetWnd();
                // Maps the state to a code for one native call: Maximized passes 3, Minimized 6,
                // and Normal or any other value 1.
                if (value == State.Maximized)
                {
                    Module1.dfs(wnd, 3);
                }
                else if (value == State.Minimized)
                {
                    Module1.dfs(wnd, 6);
                }
                else
                {
                    Module1.dfs(wnd, 1);
                }
                GC.KeepAlive(this);
            }
        }
        public unsafe virtual bool Visible
        {
            set
            {
                CWnd* wnd = GetWnd();
                // true passes 5 and false passes 0, through the same call WindowState uses.
                if (value)
                {
                    Module1.dfs(wnd, 5);
                }
                else
                {
                    Module1.dfs(wnd, 0);
                }
                GC.KeepAlive(this);
            }
        }
        public unsafe virtual System.Windows.Point DeviceIndependentLocation
        {
            set
            {
                CWnd* wnd = GetWnd();
                // Converts device-independent coordinates to pixels first; only the position
                // arguments are filled, the size is passed as zero, and the final argument differs
                // from the one the size setter uses.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.POINT pOINT = Autodesk.AutoCAD.ApplicationServices.Core.Application.ConvertToPixelCoords(value);
                Module1.dfr(wnd, 0L, pOINT.x, pOINT.y, 0, 0, 21u);
                GC.KeepAlive(this);
            }
        }
        public unsafe virtual System.Windows.Size DeviceIndependentSize
        {
            set
            {
                CWnd* wnd = GetWnd();
                // The size goes through the point converter as the point (width, height), so it is
                // scaled the same way as a location; here the position is passed as zero.
                System.Windows.Size size = value;
                System.Windows.Point point = new System.Windows.Point(size.Width, size.Height);
                Autodesk.AutoCAD.ApplicationServices.Core.Application.POINT pOINT = Autodesk.AutoCAD.ApplicationServices.Core.Application.ConvertToPixelCoords(point);
                Module1.dfr(wnd, 0L, 0, 0, pOINT.x, pOINT.y, 22u);
                GC.KeepAlive(this);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Focus()
        {
            // Sets focus, then reports success by comparing the window that now has focus against
            // this one; false means focus ended up elsewhere.
            CWnd* wnd = GetWnd();
            Module1.dfq(wnd);
            bool result = Module1.dft(Module1.GetFocus()) == wnd;
            GC.KeepAlive(this);
            return result;
        }
        public unsafe static System.Windows.Vector GetDeviceIndependentScale(IntPtr hWnd)
        {
            // Starts at (1, 1), which is returned unchanged when no device context can be
            // obtained.
            System.Windows.Vector result = new System.Windows.Vector(1.0, 1.0);
            HWND__* ptr = (HWND__*)hWnd.ToPointer();
            HDC__* windowDC = Module1.GetWindowDC(ptr);
            if (windowDC != null)
            {
                // Each axis is the device's reading divided by 96, so a reading of 144 gives 1.5
                // and 96 gives 1.0; the DC is released only after both reads.
                result.X = (double)Module1.GetDeviceCaps(windowDC, 88) / 96.0;
                result.Y = (double)Module1.GetDeviceCaps(windowDC, 90) / 96.0;
                Module1.ReleaseDC(ptr, windowDC);
            }
            return result;
        }
        public unsafe void Close()
        {
            // Reaches the handle through GetSafeHwnd and destroys the native window; the managed
            // wrapper itself stays alive.
            Module1.DestroyWindow(Module1.GetSafeHwnd(GetWnd()));
            GC.KeepAlive(this);
        }

        unsafe IntPtr System.Windows.Interop.IWin32Window.Handle
        {
            get { IntPtr result = new IntPtr(Module1.GetSafeHwnd(GetWnd())); GC.KeepAlive(this); return result; }
        }

        /// <summary>
        /// Releasing the unmanaged object means destroying the window through Close.
        /// </summary>
        protected override void DeleteUnmanagedObject()
        {
            Close();
        }
    }
    internal class WindowOnHandle : Window
    {
        /// <summary>
        /// Finalization is suppressed at once; if that step throws, the finally block disposes the
        /// base before the exception leaves the constructor.
        /// </summary>
        public unsafe WindowOnHandle(HWND__* hWnd)
            : base((IntPtr)hWnd, autoDelete: false)
        {
            bool flag = false;
            try
            {
                GC.SuppressFinalize(this);
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }
        internal override unsafe CWnd* GetWnd()
        {
            IntPtr unmanagedObject = base.UnmanagedObject;
            // The stored object is a handle, not a window pointer, so it is mapped through dft on
            // every call, the same lookup Focus applies to the focused handle.
            CWnd* result = Module1.dft((HWND__*)unmanagedObject.ToPointer());
            GC.KeepAlive(this);
            return result;
        }
        private void ReleaseHandleWindow()
        {
        }
        /// <summary>
        /// With true, ReleaseHandleWindow runs and base disposal follows even if it throws; with
        /// false, only base disposal runs.
        /// </summary>
        protected override void Dispose(bool A_0)
        {
            if (A_0)
            {
                try
                {
                    ReleaseHandleWindow();
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }
    }
}
namespace Autodesk.AutoCAD.Runtime
{
    internal class TraceSettings
    {
        /// <summary>
        /// A public, non-readonly static field, so any code can reassign it.
        /// </summary>
        public static string TraceCategory = "acmgd.dll";
    }
}

// Stand-in: the host application's native API for input points, point filter results and windows, as the functions the layer
// calls through Module1. The input point, filter and monitor results are the host's objects for
// the point a prompt computed (stubs/HostStandIn/InputPoints.cs); a window's CWnd is its handle's
// block (stubs/HostStandIn/Windows.cs).
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    private static HostWindow WindowOf(void* wnd) => Host.FindWindow(new IntPtr(wnd));

    private static HostInputPoint Input(AcEdInputPoint* input) => Native.Target<HostInputPoint>(input);

    private static HostPointFilterResult Result(AcEdInputPointFilterResult* result) => Native.Target<HostPointFilterResult>(result);

    internal static void acedAddPointFilter(AcApDocument* document, Autodesk.AutoCAD.EditorInput.AcMgPointFilter* filter)
    {
        Host.AddPointFilter((IntPtr)document, (IntPtr)filter);
    }

    internal static void acedRemovePointFilter(AcApDocument* document, Autodesk.AutoCAD.EditorInput.AcMgPointFilter* filter)
    {
        Host.RemovePointFilter((IntPtr)document, (IntPtr)filter);
    }

    internal static void acedAddPointMonitor(AcApDocument* document, Autodesk.AutoCAD.EditorInput.AcMgPointMonitor* monitor)
    {
        Host.AddPointMonitor((IntPtr)document, (IntPtr)monitor);
    }

    internal static void acedRemovePointMonitor(AcApDocument* document, Autodesk.AutoCAD.EditorInput.AcMgPointMonitor* monitor)
    {
        Host.RemovePointMonitor((IntPtr)document, (IntPtr)monitor);
    }

    /// <summary>Gives the window the focus.</summary>
    internal static void dfq(CWnd* wnd)
    {
        if (WindowOf(wnd) != null)
        {
            Host.Focus = (IntPtr)wnd;
        }
    }

    /// <summary>Moves and sizes the window as the flags allow.</summary>
    internal static bool dfr(CWnd* wnd, long insertAfter, int x, int y, int cx, int cy, uint flags)
    {
        HostWindow window = WindowOf(wnd);
        window?.Place(x, y, cx, cy, flags);
        return window != null;
    }

    /// <summary>Shows the window as the command says; returns whether it was shown before.</summary>
    internal static bool dfs(CWnd* wnd, int showCommand)
    {
        return WindowOf(wnd)?.Show(showCommand) ?? false;
    }

    /// <summary>The window object of a handle; null for no live window.</summary>
    internal static CWnd* dft(HWND__* hwnd)
    {
        return WindowOf(hwnd) == null ? null : (CWnd*)hwnd;
    }

    internal static HWND__* GetSafeHwnd(CWnd* wnd)
    {
        return (HWND__*)wnd;
    }

    internal static bool DestroyWindow(HWND__* hwnd)
    {
        return Host.DestroyWindow((IntPtr)hwnd);
    }

    internal static HWND__* GetFocus()
    {
        return (HWND__*)Host.Focus;
    }

    /// <summary>A device context of the window, or of the display for no window.</summary>
    internal static HDC__* GetWindowDC(HWND__* hwnd)
    {
        return hwnd != null && WindowOf(hwnd) == null ? null : (HDC__*)Native.Alloc((IntPtr)hwnd);
    }

    /// <summary>The display's pixels to the inch across (88) and down (90); 0 for what it lacks.</summary>
    internal static int GetDeviceCaps(HDC__* dc, int index)
    {
        return index == 88 || index == 90 ? Host.DisplayDpi : 0;
    }

    internal static int ReleaseDC(HWND__* hwnd, HDC__* dc)
    {
        Native.Delete((IntPtr)dc);
        return 1;
    }

    internal static char* dfw(AcEdInputPointFilterResult* result)
    {
        return Result(result).ToolTip.Chars;
    }

    internal static void FilterResultSetToolTip(AcEdInputPointFilterResult* result, char* text)
    {
        Result(result).ToolTip.Value = new string(text);
    }

    internal static void FilterResultNewPoint(AcEdInputPointFilterResult* result, AcGePoint3d* point)
    {
        ToNative(Result(result).NewPoint, point);
    }

    internal static void FilterResultSetNewPoint(AcEdInputPointFilterResult* result, AcGePoint3d* point)
    {
        Result(result).NewPoint = FromNative(point).Value;
    }

    internal static void dfx(AcEdInputPointFilterResult* result, bool value)
    {
        Result(result).DisplayObjectSnapGlyph = value;
    }

    internal static bool dfy(AcEdInputPointFilterResult* result)
    {
        return Result(result).DisplayObjectSnapGlyph;
    }

    internal static void dgb(AcEdInputPointFilterResult* result, bool value)
    {
        Result(result).Retry = value;
    }

    internal static bool dgc(AcEdInputPointFilterResult* result)
    {
        return Result(result).Retry;
    }

    internal static void MonitorResultAppendToolTip(AcEdInputPointMonitorResult* result, char* text)
    {
        Native.Target<HostPointMonitorResult>(result).AdditionalToolTip += new string(text);
    }

    internal static AcApDocument* InputPointDocument(AcEdInputPoint* input)
    {
        return (AcApDocument*)Input(input).Document.Pointer;
    }

    internal static char* dgd(AcEdInputPoint* input)
    {
        return Input(input).ToolTip.Chars;
    }

    internal static AdsDeviceContext* dgk(AcEdInputPoint* input)
    {
        return (AdsDeviceContext*)Input(input).CustomOsnapOverrides;
    }

    internal static AcDb.OsnapMask dgl(AcEdInputPoint* input)
    {
        return (AcDb.OsnapMask)Input(input).OsnapOverrides;
    }

    internal static AdsDeviceContext* dgm(AcEdInputPoint* input)
    {
        return (AdsDeviceContext*)Input(input).CustomOsnapModes;
    }

    internal static AcDb.OsnapMask dgn(AcEdInputPoint* input)
    {
        return (AcDb.OsnapMask)Input(input).OsnapMask;
    }

    internal static int dgt(AcEdInputPoint* input)
    {
        return Input(input).History;
    }

    internal static bool dgu(AcEdInputPoint* input)
    {
        return Input(input).PointComputed;
    }

    /// <summary>The command line has no viewport to draw in.</summary>
    internal static AcGiViewportDraw* dgv(AcEdInputPoint* input)
    {
        return null;
    }

    internal static int CustomOsnapModeCount(AdsDeviceContext* modes)
    {
        return Native.Target<System.Collections.Generic.List<NativeText>>(modes).Count;
    }

    internal static char* CustomOsnapModeGlobalName(AdsDeviceContext* modes, int index)
    {
        return Native.Target<System.Collections.Generic.List<NativeText>>(modes)[index].Chars;
    }
}

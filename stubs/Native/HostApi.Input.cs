// Stand-in: the host application's native API for input points, point filter results and windows, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static void dfq(CWnd* wnd)
    {
        throw new NotImplementedException();
    }
    internal static bool dfr(CWnd* wnd, long insertAfter, int x, int y, int cx, int cy, uint flags)
    {
        throw new NotImplementedException();
    }
    internal static bool dfs(CWnd* wnd, int showCommand)
    {
        throw new NotImplementedException();
    }
    internal static CWnd* dft(HWND__* hwnd)
    {
        throw new NotImplementedException();
    }
    internal static HWND__* GetFocus()
    {
        throw new NotImplementedException();
    }
    internal static HDC__* GetWindowDC(HWND__* hwnd)
    {
        throw new NotImplementedException();
    }
    internal static int GetDeviceCaps(HDC__* dc, int index)
    {
        throw new NotImplementedException();
    }
    internal static int ReleaseDC(HWND__* hwnd, HDC__* dc)
    {
        throw new NotImplementedException();
    }
    internal static char* dfw(AcEdInputPointFilterResult* result)
    {
        throw new NotImplementedException();
    }
    internal static void dfx(AcEdInputPointFilterResult* result, bool value)
    {
        throw new NotImplementedException();
    }
    internal static bool dfy(AcEdInputPointFilterResult* result)
    {
        throw new NotImplementedException();
    }
    internal static void dgb(AcEdInputPointFilterResult* result, bool value)
    {
        throw new NotImplementedException();
    }
    internal static bool dgc(AcEdInputPointFilterResult* result)
    {
        throw new NotImplementedException();
    }
    internal static char* dgd(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static AdsDeviceContext* dgk(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static AcDb.OsnapMask dgl(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static AdsDeviceContext* dgm(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static AcDb.OsnapMask dgn(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static int dgt(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static bool dgu(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
    internal static AcGiViewportDraw* dgv(AcEdInputPoint* input)
    {
        throw new NotImplementedException();
    }
}

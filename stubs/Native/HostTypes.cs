// Stand-in: the host application's native types, as the managed layer sees them through pointers.
// Where the layer reads a layout (resbuf chains, ads names, points, matrices, object ids, window
// messages, the preview-end status) that layout is real; every other type is an opaque block
// whose first 8 bytes hold a GCHandle to the stand-in host's managed object (see HostStandIn.Native).
using System;
using System.Runtime.InteropServices;

namespace Acad
{
    /// <summary>
    /// Declares only four codes, where the host's error status enum names many more; any other code
    /// reaching the layer is a bare number with no name.
    /// </summary>
    internal enum ErrorStatus
    {
        eOk = 0,
        eNotApplicable = 2,
        eWasOpenForWrite = 6,
        eNotOpenForWrite = 7,
    }

    /// <summary>
    /// Names no members, unlike the host's prompt status enum, so every prompt result here is just
    /// its number.
    /// </summary>
    internal enum PromptStatus
    {
    }
}

namespace AcDb
{
    /// <summary>
    /// Empty here, while the host's enum names one bit for each object snap mode.
    /// </summary>
    internal enum OsnapMask
    {
    }

    /// <summary>
    /// Empty here; the host's enum names whether an entity is planar, linear or neither.
    /// </summary>
    internal enum Planarity
    {
    }
}

namespace ATL
{
    internal struct CCryptProv { private long m_hProv; }
    internal struct CCryptHash { private long m_hHash; }
    internal struct CCryptSHAHash { private long m_hHash; }
    internal struct CCryptKey { private long m_hKey; }
    internal struct CCryptImportKey { private long m_hKey; }
    internal struct CAtlFile { private long m_h; }
    internal struct CHandle { private long m_h; }
}

namespace CrtPlacement
{
    internal struct __clr_placement_new_t { }
}

/// <summary>A result-buffer node: next pointer at 0, type code at 8, value union at 16.</summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
internal unsafe struct resbuf
{
    [FieldOffset(0)] public resbuf* rbnext;
    [FieldOffset(8)] public short restype;
    [FieldOffset(16)] public double rreal;
    [FieldOffset(16)] public fixed double rpoint[3];
    [FieldOffset(16)] public short rint;
    [FieldOffset(16)] public int rlong;
    [FieldOffset(16)] public char* rstring;
    [FieldOffset(16)] public fixed long rlname[2];
}

/// <summary>An ads name: the host's two-word name of a selection set or an entity.</summary>
public struct AdsName
{
    public long name1;
    public long name2;
}

internal struct AcGePoint3d
{
    public double x;
    public double y;
    public double z;
}

internal unsafe struct AcGeMatrix3d
{
    public fixed double entry[16];
}

/// <summary>An object id is the 8-byte value of the drawing's id.</summary>
internal struct AcDbObjectId
{
    public long m_id;
}

/// <summary>The preview-end record: its first int is the status.</summary>
internal struct ACPL_PREVIEWENDPLOT
{
    public int nStatus;
}

public struct AcEdJig
{
    public enum DragStatus
    {
        kModeless = -17,
        kNoChange = -6,
        kCancel = -4,
        kNull = -1,
        kNormal = 0,
        kKW1 = 1,
        kKW2 = 2,
        kKW3 = 3,
        kKW4 = 4,
        kKW5 = 5,
        kKW6 = 6,
        kKW7 = 7,
        kKW8 = 8,
        kKW9 = 9,
    }
    private long m_handle;
}

internal struct AcPlPlotProgress
{
    /// <summary>
    /// Names only continuing and Cancel All; the host's enum has further cancel states.
    /// </summary>
    internal enum SheetCancelStatus
    {
        kSheetContinue = 0,
        kSheetCanceledByCancelAllButton = 2,
    }

    internal enum PlotCancelStatus
    {
        kPlotContinue = 0,
        kPlotCanceledByCancelAllButton = 2,
    }
    private long m_handle;
}

internal struct AcPlPlotReactor
{
    /// <summary>
    /// Only kPlot is named; the host's enum also names other kinds of plot, such as a preview.
    /// </summary>
    internal enum PlotType
    {
        kPlot = 0,
    }
    private long m_handle;
}

internal struct AcGiDrawable
{
    /// <summary>
    /// Only kGeometry is named, where the host's enum has many drawable kinds.
    /// </summary>
    internal enum DrawableType
    {
        kGeometry = 0,
    }
    private long m_handle;
}

/// <summary>The host's device kinds, valued as the managed PlottingServices.DeviceType.</summary>
internal enum DeviceType
{
    kUninitialized = -1,
}

/// <summary>
/// Empty here, while the host's enum names each xref subcommand, such as attach or bind.
/// </summary>
internal enum AcXrefSubCommand
{
}

// Opaque host objects: the first 8 bytes hold a GCHandle to the stand-in's managed object.
internal struct Ac3dDwfNavTreeNode { private long m_handle; }
internal struct AcApDocManagerReactor { private long m_handle; }
internal struct AcApDocument { private long m_handle; }
internal struct AcApLongTransactionManager { private long m_handle; }
internal struct AcApLongTransactionReactor { private long m_handle; }
internal struct AcApProfileManagerReactor { private long m_handle; }
internal struct AcApRecentDocument { private long m_handle; }
internal struct AcApRecentDocumentReactor { private long m_handle; }
internal struct AcCmColor { private long m_handle; }
internal struct AcDMMEPlotProperty { private long m_handle; }
internal struct AcDMMEntityReactorInfo { private long m_handle; }
internal struct AcDMMReactor { private long m_handle; }
internal struct AcDMMResourceInfo { private long m_handle; }
internal struct AcDMMSheetReactorInfo { private long m_handle; }
internal struct AcDMMXMLAttribute { private long m_handle; }
internal struct AcDbDatabase { private long m_handle; }
internal struct AcDbEntity { private long m_handle; }
internal struct AcDbObject { private long m_handle; }
internal struct AcDbExtents { private long m_handle; }
internal struct AcDbFullSubentPath { private long m_handle; }
internal struct AcDbIdMapping { private long m_handle; }
internal struct AcDbLongTransaction { private long m_handle; }
internal struct AcEdInputContextReactor { private long m_handle; }
internal struct AcEdInputPoint { private long m_handle; }
internal struct AcEdInputPointFilter { private long m_handle; }
internal struct AcEdInputPointFilterResult { private long m_handle; }
internal struct AcEdInputPointMonitor { private long m_handle; }
internal struct AcEdInputPointMonitorResult { private long m_handle; }
internal struct AcEdInputProcessorExtension { private long m_handle; }
internal struct AcEdSSGetFilter { private long m_handle; }
internal struct AcEdSelectionSetService { private long m_handle; }
public struct AcEdUIContext { private long m_handle; }
internal struct AcEditorReactor { private long m_handle; }
internal struct AcGeBoundBlock2d { private long m_handle; }
internal struct AcGeEntity2d { private long m_handle; }
internal struct AcGePlane { private long m_handle; }
internal struct AcGeVector3d { private long m_handle; }
internal struct AcGiViewportDraw { private long m_handle; }
internal struct AcGiWorldDraw { private long m_handle; }
internal struct AcGiImageBGRA32 { private long m_handle; }
internal struct AcGsGraphicsKernel { private long m_handle; }
internal struct AcGsKernelDescriptor { private long m_handle; }
internal struct AcGsManager { private long m_handle; }
internal struct AcGsModel { private long m_handle; }
internal struct AcGsReactor { private long m_handle; }
internal struct AcGsView { private long m_handle; }
internal struct AcPlPlotConfig { private long m_handle; }
internal partial struct AcPlDSDData { private long m_handle; }
internal partial struct AcPlDSDEntry { private long m_handle; }
internal struct AcPlDSDEntries { private long m_handle; }
internal struct AcPlPlotConfigInfo { private long m_handle; }
internal struct AcPlPlotEngine { private long m_handle; }
internal struct AcPlPlotInfo { private long m_handle; }
internal struct AcPlPlotLogger { private long m_handle; }
internal struct AcPlPlotPageInfo { private long m_handle; }
internal struct AcPlPlotProgressDialog { private long m_handle; }
internal struct AcPublishAggregationInfo { private long m_handle; }
internal struct AcPublishBeforeJobInfo { private long m_handle; }
internal struct AcPublishBeginJobInfo { private long m_handle; }
internal struct AcPublishReactor { private long m_handle; }
internal struct AcPublishReactorInfo { private long m_handle; }
internal struct AcPublishSheetInfo { private long m_handle; }
internal struct AcPublishUIReactor { private long m_handle; }
internal struct AcPublishUIReactorInfo { private long m_handle; }
internal struct AcRxEventReactor { private long m_handle; }
internal struct AcRxObject { private long m_handle; }
internal struct AcString { private long m_handle; }
internal struct AdsDeviceContext { private long m_handle; }
internal struct AdsDisplayData { private long m_handle; }
internal struct AdsDrawInfo { private long m_handle; }
internal struct AdsDynamicData { private long m_handle; }
internal struct AdsNameList { private long m_handle; }
internal struct AdsPointData { private long m_handle; }
internal struct CAdUiPathname { private long m_handle; }
internal struct CWnd { private long m_handle; }
internal struct HWND__ { private int unused; }
internal struct HDC__ { private int unused; }
internal struct HKEY__ { private int unused; }
internal struct HINSTANCE__ { private int unused; }
public struct IUnknown { private long m_vtable; }
/// <summary>A window message, in the system's layout (plug-ins read it).</summary>
public struct tagMSG { public IntPtr hwnd; public uint message; public IntPtr wParam; public IntPtr lParam; public uint time; public int ptX; public int ptY; }
internal struct SSet { private long m_name1; }
internal struct ProgressInfo { private long m_handle; }
internal struct RemoveSubentIndexList { private long m_handle; }
internal struct SubEntityPathList { private long m_handle; }
internal struct TransformResult { private long m_handle; }
internal struct PromptKeywordList { private long m_handle; }

/// <summary>The kinds of prompt the host tells an input context reactor about.</summary>
internal enum AcEdPromptKind
{
    kPoint,
    kCorner,
    kAngle,
    kDistance,
    kInteger,
    kReal,
    kKeyword,
    kString,
    kEntity,
    kNestedEntity,
}

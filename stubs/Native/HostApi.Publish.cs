// Stand-in: the host's sheet-set (DSD) API, in the form the layer calls it: static functions on
// the native structs, over the host's sheet-set records (HostStandIn.HostDsdData, HostDsdEntry).
using System.Collections.Generic;
using HostStandIn;

internal unsafe partial struct AcPlDSDEntry
{
    internal enum SheetType
    {
        kSingleDWF = 0,
        kMultiDWF = 1,
        kOriginalDevice = 2,
        kSingleDWFx = 3,
        kMultiDWFx = 4,
        kSinglePDF = 5,
        kMultiPDF = 6,
    }

    internal static char* acplDSDEntryDwgName(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).DwgName);
    }

    internal static char* acplDSDEntryLayout(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).Layout);
    }

    internal static char* acplDSDEntryTitle(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).Title);
    }

    internal static char* acplDSDEntryNps(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).Nps);
    }

    internal static char* acplDSDEntryNpsSourceDwg(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).NpsSourceDwg);
    }

    internal static char* acplDSDEntryOriginalSheetPath(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).OriginalSheetPath);
    }

    internal static char* acplDSDEntryTraceSession(AcPlDSDEntry* entry)
    {
        return Host.Text(Native.Target<HostDsdEntry>(entry).TraceSession);
    }

    internal static AcPlDSDEntry* acplDSDEntryCreate()
    {
        return (AcPlDSDEntry*)Native.Alloc(new HostDsdEntry());
    }

    internal static void acplDSDEntryCopy(AcPlDSDEntry* target, AcPlDSDEntry* source)
    {
        Host.CopyFields(Native.Target<HostDsdEntry>(target), Native.Target<HostDsdEntry>(source));
    }
}

internal unsafe partial struct AcPlDSDData
{
    internal static char* acplDSDDataProjectPath(AcPlDSDData* data)
    {
        return Host.Text(Data(data).ProjectPath);
    }

    internal static char* acplDSDDataDestinationName(AcPlDSDData* data)
    {
        return Host.Text(Data(data).DestinationName);
    }

    internal static char* acplDSDDataPassword(AcPlDSDData* data)
    {
        return Host.Text(Data(data).Password);
    }

    internal static char* acplDSDDataSheetSetName(AcPlDSDData* data)
    {
        return Host.Text(Data(data).SheetSetName);
    }

    internal static char* acplDSDDataSelectionSetName(AcPlDSDData* data)
    {
        return Host.Text(Data(data).SelectionSetName);
    }

    internal static char* acplDSDDataCategoryName(AcPlDSDData* data)
    {
        return Host.Text(Data(data).CategoryName);
    }

    internal static char* acplDSDDataLogFilePath(AcPlDSDData* data)
    {
        return Host.Text(Data(data).LogFilePath);
    }

    internal static uint acplDSDDataMajorVersion(AcPlDSDData* data)
    {
        return Data(data).MajorVersion;
    }

    internal static void acplDSDDataSetMajorVersion(AcPlDSDData* data, uint value)
    {
        Data(data).MajorVersion = value;
    }

    internal static uint acplDSDDataMinorVersion(AcPlDSDData* data)
    {
        return Data(data).MinorVersion;
    }

    internal static void acplDSDDataSetMinorVersion(AcPlDSDData* data, uint value)
    {
        Data(data).MinorVersion = value;
    }

    internal static uint acplDSDDataNoOfCopies(AcPlDSDData* data)
    {
        return Data(data).NoOfCopies;
    }

    internal static void acplDSDDataSetNoOfCopies(AcPlDSDData* data, uint value)
    {
        Data(data).NoOfCopies = value;
    }

    internal static bool acplDSDDataIsSheetSet(AcPlDSDData* data)
    {
        return Data(data).IsSheetSet;
    }

    internal static void acplDSDDataSetIsSheetSet(AcPlDSDData* data, bool value)
    {
        Data(data).IsSheetSet = value;
    }

    internal static bool acplDSDDataIsHomogeneous(AcPlDSDData* data)
    {
        return Data(data).IsHomogeneous;
    }

    internal static void acplDSDDataSetIsHomogeneous(AcPlDSDData* data, bool value)
    {
        Data(data).IsHomogeneous = value;
    }

    internal static bool acplDSDDataPlotStampOn(AcPlDSDData* data)
    {
        return Data(data).PlotStampOn;
    }

    internal static void acplDSDDataSetPlotStampOn(AcPlDSDData* data, bool value)
    {
        Data(data).PlotStampOn = value;
    }

    internal static bool acplDSDDataPromptForDwfName(AcPlDSDData* data)
    {
        return Data(data).PromptForDwfName;
    }

    internal static void acplDSDDataSetPromptForDwfName(AcPlDSDData* data, bool value)
    {
        Data(data).PromptForDwfName = value;
    }

    internal static bool acplDSDDataInitializeLayouts(AcPlDSDData* data)
    {
        return Data(data).InitializeLayouts;
    }

    internal static void acplDSDDataSetInitializeLayouts(AcPlDSDData* data, bool value)
    {
        Data(data).InitializeLayouts = value;
    }

    internal static AcPlDSDEntry.SheetType acplDSDDataSheetType(AcPlDSDData* data)
    {
        return Data(data).SheetType;
    }

    internal static void acplDSDDataSetSheetType(AcPlDSDData* data, AcPlDSDEntry.SheetType value)
    {
        Data(data).SheetType = value;
    }

    /// <summary>
    /// The data takes copies of the entries. The collection is an array: the entries' address at
    /// 0, their count as the int at 12, one entry after another.
    /// </summary>
    internal static void acplDSDDataSetDsdEntryCollection(AcPlDSDData* data, AcPlDSDEntries* entries)
    {
        AcPlDSDEntry* first = *(AcPlDSDEntry**)entries;
        List<HostDsdEntry> copies = new List<HostDsdEntry>();
        for (int i = 0; i < ((int*)entries)[3]; i++)
        {
            copies.Add(Native.Target<HostDsdEntry>(first + i).Copy());
        }
        Data(data).Entries = copies;
    }

    internal static AcPlDSDData* acplDSDDataCreate()
    {
        return (AcPlDSDData*)Native.Alloc(new HostDsdData());
    }

    /// <summary>The target gets the source's values and copies of its entries.</summary>
    internal static void acplDSDDataCopy(AcPlDSDData* target, AcPlDSDData* source)
    {
        Host.CopyFields(Data(target), Data(source));
        Data(target).Entries = Data(source).Entries.ConvertAll(entry => entry.Copy());
    }

    private static HostDsdData Data(AcPlDSDData* data)
    {
        return Native.Target<HostDsdData>(data);
    }
}

/// <summary>
/// The host's publish reactor lists, and what the infos of its publish notifications carry. The
/// stand-in hands one record of the job (HostStandIn.HostPublishInfo) as every notification's info.
/// </summary>
internal static unsafe partial class Module1
{
    internal static void acplAddPublishReactor(AcPublishReactor* reactor)
    {
        Host.AddReactor(Host.PublishReactors, (System.IntPtr)reactor);
    }

    internal static void acplRemovePublishReactor(AcPublishReactor* reactor)
    {
        Host.RemoveReactor(Host.PublishReactors, (System.IntPtr)reactor);
    }

    internal static void acplAddPublishUIReactor(AcPublishUIReactor* reactor)
    {
        Host.AddReactor(Host.PublishUIReactors, (System.IntPtr)reactor);
    }

    internal static void acplRemovePublishUIReactor(AcPublishUIReactor* reactor)
    {
        Host.RemoveReactor(Host.PublishUIReactors, (System.IntPtr)reactor);
    }

    internal static void acplAddDmmReactor(AcDMMReactor* reactor)
    {
        Host.AddReactor(Host.DmmReactors, (System.IntPtr)reactor);
    }

    internal static void acplRemoveDmmReactor(AcDMMReactor* reactor)
    {
        Host.RemoveReactor(Host.DmmReactors, (System.IntPtr)reactor);
    }

    private static HostPublishInfo Info(void* info) => Native.Target<HostPublishInfo>(info);

    internal static AcPlDSDData* acplPublishInfoDsdData(void* info) => (AcPlDSDData*)Info(info).Data;

    internal static AcPlDSDEntry* acplPublishInfoDsdEntry(void* info) => (AcPlDSDEntry*)Info(info).Entry;

    internal static AcPlPlotLogger* acplPublishInfoPlotLogger(void* info) => (AcPlPlotLogger*)Info(info).Logger;

    internal static bool acplPublishInfoInBackground(void* info) => Info(info).InBackground;

    /// <summary>The unique id of the sheet or entity being published.</summary>
    internal static char* acplPublishInfoUniqueId(void* info) => Host.Text(Info(info).UniqueId);

    internal static char* acplPublishInfoDwfFileName(void* info) => Host.Text(Info(info).DwfFileName);

    internal static char* acplPublishInfoDwfPassword(void* info) => Host.Text(Info(info).DwfPassword);

    internal static char* acplPublishInfoTemporaryDwfFileName(void* info) => Host.Text(Info(info).TemporaryDwfFileName);

    internal static bool acplPublishInfoIsMultiSheetDwf(void* info) => Info(info).IsMultiSheetDwf;

    /// <summary>The sheet's plot rotation, paper units and plot type, as the database's enums value them.</summary>
    internal static void acplPublishInfoPlotSettings(void* info, int* rotation, int* paperUnit, int* plotType)
    {
        HostPublishInfo record = Info(info);
        *rotation = record.Rotation;
        *paperUnit = record.PaperUnit;
        *plotType = record.PlotType;
    }

    internal static AcDbDatabase* acplPublishInfoDatabase(void* info) => (AcDbDatabase*)Info(info).Database;

    /// <summary>The stand-in drawing's layouts are not database objects: the id is null.</summary>
    internal static AcDbObjectId acplPublishInfoLayoutId(void* info) => default(AcDbObjectId);

    /// <summary>The entity being published, opened through the database library by its id.</summary>
    internal static Autodesk.AutoCAD.DatabaseServices.Entity acplPublishInfoEntity(void* info)
    {
        HostEntity entity = Info(info).Entity;
        // Only two kinds come out: a record of kind POINT becomes a DBPoint at its first point,
        // and every other kind becomes a Line from its first two points. Each call builds a new
        // entity, where the host hands over the entity being published itself.
        Autodesk.AutoCAD.DatabaseServices.Entity opened = entity.Kind == "POINT"
            ? new Autodesk.AutoCAD.DatabaseServices.DBPoint(entity.Points[0])
            : (Autodesk.AutoCAD.DatabaseServices.Entity)new Autodesk.AutoCAD.DatabaseServices.Line(entity.Points[0], entity.Points[1]);
        opened.ObjectId = new Autodesk.AutoCAD.DatabaseServices.ObjectId(new System.IntPtr(entity.Id));
        opened.Layer = entity.Layer;
        return opened;
    }

    /// <summary>The host asks about cancelling only after a sheet's entities: none is published cancelled.</summary>
    internal static bool acplPublishInfoIsCancelled(void* info) => false;

    /// <summary>No entity of a stand-in drawing lies in a block, so none takes a block's layer: null.</summary>
    internal static AcDbObjectId acplPublishInfoEffectiveBlockLayerId(void* info) => default(AcDbObjectId);
}

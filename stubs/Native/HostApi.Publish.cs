// Stand-in: the host's sheet-set (DSD) API, in the form the layer calls it: static functions on
// the native structs.
using System;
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
        throw new NotImplementedException();
    }

    internal static char* acplDSDEntryLayout(AcPlDSDEntry* entry)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDEntryTitle(AcPlDSDEntry* entry)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDEntryNps(AcPlDSDEntry* entry)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDEntryNpsSourceDwg(AcPlDSDEntry* entry)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDEntryOriginalSheetPath(AcPlDSDEntry* entry)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDEntryTraceSession(AcPlDSDEntry* entry)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDEntryCopy(AcPlDSDEntry* target, AcPlDSDEntry* source)
    {
        throw new NotImplementedException();
    }
}

internal unsafe partial struct AcPlDSDData
{
    internal static char* acplDSDDataProjectPath(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDDataDestinationName(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDDataPassword(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDDataSheetSetName(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDDataSelectionSetName(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDDataCategoryName(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static char* acplDSDDataLogFilePath(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static uint acplDSDDataMajorVersion(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetMajorVersion(AcPlDSDData* data, uint value)
    {
        throw new NotImplementedException();
    }

    internal static uint acplDSDDataMinorVersion(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetMinorVersion(AcPlDSDData* data, uint value)
    {
        throw new NotImplementedException();
    }

    internal static uint acplDSDDataNoOfCopies(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetNoOfCopies(AcPlDSDData* data, uint value)
    {
        throw new NotImplementedException();
    }

    internal static bool acplDSDDataIsSheetSet(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetIsSheetSet(AcPlDSDData* data, bool value)
    {
        throw new NotImplementedException();
    }

    internal static bool acplDSDDataIsHomogeneous(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetIsHomogeneous(AcPlDSDData* data, bool value)
    {
        throw new NotImplementedException();
    }

    internal static bool acplDSDDataPlotStampOn(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetPlotStampOn(AcPlDSDData* data, bool value)
    {
        throw new NotImplementedException();
    }

    internal static bool acplDSDDataPromptForDwfName(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetPromptForDwfName(AcPlDSDData* data, bool value)
    {
        throw new NotImplementedException();
    }

    internal static bool acplDSDDataInitializeLayouts(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetInitializeLayouts(AcPlDSDData* data, bool value)
    {
        throw new NotImplementedException();
    }

    internal static AcPlDSDEntry.SheetType acplDSDDataSheetType(AcPlDSDData* data)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetSheetType(AcPlDSDData* data, AcPlDSDEntry.SheetType value)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataSetDsdEntryCollection(AcPlDSDData* data, AdsFilterList* entries)
    {
        throw new NotImplementedException();
    }

    internal static void acplDSDDataCopy(AcPlDSDData* target, AcPlDSDData* source)
    {
        throw new NotImplementedException();
    }
}

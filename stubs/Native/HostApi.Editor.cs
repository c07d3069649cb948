// Stand-in: the host application's native API for the editor: commands run from the layer, command versions, screen and regen state, visual styles and cursor badges, as the functions the layer
// calls through Module1.
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static int acedCmdS(resbuf* args, bool forFutureUse, AcApDocument* document)
    {
        throw new NotImplementedException();
    }
    internal static bool acedCmdCWasCancelled()
    {
        throw new NotImplementedException();
    }
    internal static int acedGetCommandVersion()
    {
        throw new NotImplementedException();
    }
    internal static int acedInitCommandVersion(byte version)
    {
        throw new NotImplementedException();
    }
    internal static bool acedIsDocumentQuiescentForTransparentCommand(AcApDocument* document)
    {
        throw new NotImplementedException();
    }
    internal static int acedRegenPending()
    {
        throw new NotImplementedException();
    }
    internal static void acedGraphScr()
    {
        throw new NotImplementedException();
    }
    internal static void acedTextScr()
    {
        throw new NotImplementedException();
    }
    internal static int ads_regen()
    {
        throw new NotImplementedException();
    }
    internal static Acad.ErrorStatus applyCurDwgLayerTableChanges()
    {
        throw new NotImplementedException();
    }
    internal static Acad.ErrorStatus ddp()
    {
        throw new NotImplementedException();
    }
    internal static Acad.ErrorStatus ddq()
    {
        throw new NotImplementedException();
    }
    internal static Acad.ErrorStatus ddr()
    {
        throw new NotImplementedException();
    }
    internal static bool acedAddSupplementalCursorImage(AcGiImageBGRA32* image, int priority)
    {
        throw new NotImplementedException();
    }
    internal static bool acedRemoveSupplementalCursorImage(AcGiImageBGRA32* image)
    {
        throw new NotImplementedException();
    }
    internal static bool acedHasSupplementalCursorImage()
    {
        throw new NotImplementedException();
    }
    internal static void acedSetSupplementalCursorOffset(int x, int y)
    {
        throw new NotImplementedException();
    }
}

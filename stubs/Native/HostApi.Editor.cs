// Stand-in: the host application's native API for the editor — prompts, commands run from the
// layer, command versions, screen and regen state, visual styles and cursor badges — as the
// functions the layer calls through Module1. Each does its work on the stand-in host.
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;

internal static unsafe partial class Module1
{
    private static Point3d? FromNative(AcGePoint3d* point)
    {
        return point == null ? (Point3d?)null : new Point3d(point->x, point->y, point->z);
    }

    private static void ToNative(Point3d point, AcGePoint3d* result)
    {
        result->x = point.X;
        result->y = point.Y;
        result->z = point.Z;
    }

    private static void SetIdentity(AcGeMatrix3d* matrix)
    {
        for (int i = 0; i < 16; i++)
        {
            matrix->entry[i] = i % 5 == 0 ? 1.0 : 0.0;
        }
    }

    /// <summary>Sets the keywords ("local ... _ global ...") the next prompt accepts.</summary>
    internal static int acedInitGet(int flags, string keywords)
    {
        Host.InitGet(keywords);
        return Interop.RTNORM;
    }

    /// <summary>The keyword (or other text) the last prompt returned.</summary>
    internal static int acedGetInput(out string input)
    {
        input = Host.LastInput;
        return Interop.RTNORM;
    }

    internal static int acedGetPoint(AcGePoint3d* basePoint, string prompt, AcGePoint3d* result)
    {
        int status = Host.GetPoint(AcEdPromptKind.kPoint, FromNative(basePoint), prompt, out Point3d point);
        ToNative(point, result);
        return status;
    }

    internal static int acedGetCorner(AcGePoint3d* basePoint, string prompt, AcGePoint3d* result)
    {
        int status = Host.GetPoint(AcEdPromptKind.kCorner, FromNative(basePoint), prompt, out Point3d point);
        ToNative(point, result);
        return status;
    }

    internal static int acedGetInt(string prompt, int* result)
    {
        int status = Host.GetNumber(AcEdPromptKind.kInteger, null, prompt, out double value);
        *result = (int)value;
        return status;
    }

    internal static int acedGetReal(string prompt, double* result)
    {
        return Host.GetNumber(AcEdPromptKind.kReal, null, prompt, out *result);
    }

    internal static int acedGetDist(AcGePoint3d* basePoint, string prompt, double* result)
    {
        return Host.GetNumber(AcEdPromptKind.kDistance, FromNative(basePoint), prompt, out *result);
    }

    internal static int acedGetAngle(AcGePoint3d* basePoint, string prompt, double* result)
    {
        return Host.GetNumber(AcEdPromptKind.kAngle, FromNative(basePoint), prompt, out *result);
    }

    internal static int acedGetKword(string prompt, out string result)
    {
        return Host.GetText(AcEdPromptKind.kKeyword, prompt, out result);
    }

    internal static int acedGetString(string prompt, out string result)
    {
        return Host.GetText(AcEdPromptKind.kString, prompt, out result);
    }

    /// <summary>Picks an entity: its name is the drawing's id of the entity.</summary>
    internal static int acedEntSel(string prompt, AdsName* entity, AcGePoint3d* point)
    {
        int status = Host.GetEntity(AcEdPromptKind.kEntity, prompt, out long id, out Point3d picked);
        entity->name1 = id;
        entity->name2 = 0;
        ToNative(picked, point);
        return status;
    }

    /// <summary>
    /// Picks an entity that may be nested: the stand-in drawing has no containers, so the
    /// transform is the identity and the container chain is empty.
    /// </summary>
    internal static int acedNEntSelP(string prompt, AdsName* entity, AcGePoint3d* point, AcGeMatrix3d* transform, resbuf** containers)
    {
        int status = Host.GetEntity(AcEdPromptKind.kNestedEntity, prompt, out long id, out Point3d picked);
        entity->name1 = id;
        entity->name2 = 0;
        ToNative(picked, point);
        SetIdentity(transform);
        *containers = null;
        return status;
    }

    /// <summary>A file name, read on the command line (see Host.GetFileName).</summary>
    internal static int acedGetFileNavDialog(string prompt, string caption, string dialogName, string initialFile, string initialDirectory, string descriptions, string extensions, int flags, bool forSave, out string fileName)
    {
        return Host.GetFileName(prompt, caption, dialogName, initialFile, initialDirectory, descriptions, extensions, flags, forSave, out fileName);
    }

    internal static int acedCmdS(resbuf* args, bool forFutureUse, AcApDocument* document)
    {
        return Host.RunCommandWithArguments(Marshaler.ResbufToTypedValues((IntPtr)args));
    }

    /// <summary>
    /// Runs a command with arguments once the calling command returns, then calls the callback
    /// with its data; the callback's return is the host's status for it.
    /// </summary>
    internal static int acedCmdC(delegate*<void*, int> callback, void* data, resbuf* args)
    {
        Autodesk.AutoCAD.DatabaseServices.TypedValue[] values = Marshaler.ResbufToTypedValues((IntPtr)args);
        Host.DeferCommand(values, () => callback(data));
        return Interop.RTNORM;
    }

    internal static bool acedCmdCWasCancelled()
    {
        return Host.LastCallbackCommandCancelled;
    }

    internal static int acedGetCommandVersion()
    {
        return Host.CommandVersion;
    }

    internal static int acedInitCommandVersion(byte version)
    {
        Host.InitCommandVersion(version);
        return Interop.RTNORM;
    }

    internal static bool acedIsDocumentQuiescentForTransparentCommand(AcApDocument* document)
    {
        return Host.IsQuiescentForTransparentCommand;
    }

    internal static int acedRegenPending()
    {
        return Host.RegenPending;
    }

    internal static void acedRegenLayers(Autodesk.AutoCAD.DatabaseServices.ObjectId[] layers, int regenPending, int regenFlags)
    {
        Host.RegenLayers(Array.ConvertAll(layers, id => (long)id.OldIdPtr), regenPending);
    }

    internal static void acedGraphScr()
    {
        Host.ShowScreen("graphics");
    }

    internal static void acedTextScr()
    {
        Host.ShowScreen("text");
    }

    internal static int ads_regen()
    {
        Host.Regen();
        return Interop.RTNORM;
    }

    internal static Acad.ErrorStatus applyCurDwgLayerTableChanges()
    {
        Host.ApplyLayerTableChanges();
        return Acad.ErrorStatus.eOk;
    }

    /// <summary>The status both visual-style checks answer when the current style is of the asked kind.</summary>
    private const Acad.ErrorStatus VisualStyleTypeStatus = (Acad.ErrorStatus)20066;

    /// <summary>Makes the current viewport's visual style the 2D one.</summary>
    internal static Acad.ErrorStatus ddp()
    {
        Host.SetVisualStyle2d();
        return Acad.ErrorStatus.eOk;
    }

    /// <summary>Is the current visual style a 3D one?</summary>
    internal static Acad.ErrorStatus ddq()
    {
        return Host.IsVisualStyle2d ? Acad.ErrorStatus.eOk : VisualStyleTypeStatus;
    }

    /// <summary>Is the current visual style the 2D one?</summary>
    internal static Acad.ErrorStatus ddr()
    {
        return Host.IsVisualStyle2d ? VisualStyleTypeStatus : Acad.ErrorStatus.eOk;
    }

    internal static bool acedAddSupplementalCursorImage(AcGiImageBGRA32* image, int priority)
    {
        if (Host.CursorImages.ContainsKey((IntPtr)image))
        {
            return false;
        }
        Host.CursorImages.Add((IntPtr)image, priority);
        return true;
    }

    internal static bool acedRemoveSupplementalCursorImage(AcGiImageBGRA32* image)
    {
        return Host.CursorImages.Remove((IntPtr)image);
    }

    internal static bool acedHasSupplementalCursorImage()
    {
        return Host.CursorImages.Count > 0;
    }

    internal static void acedSetSupplementalCursorOffset(int x, int y)
    {
        Host.CursorOffset = (x, y);
    }

    internal static void acedAddInputContextReactor(AcApDocument* document, Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor)
    {
        Host.AddInputContextReactor((IntPtr)document, (IntPtr)reactor);
    }

    internal static void acedRemoveInputContextReactor(AcApDocument* document, Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor* reactor)
    {
        Host.RemoveInputContextReactor((IntPtr)document, (IntPtr)reactor);
    }
}

// Stand-in: the host application's native jig (AcEdJig) — the drag, the prompt settings a sample
// is taken with, and the acquisitions of points, distances, angles and strings — as the functions
// the layer calls through Module1. Each does its work on the stand-in host's drag.
using System;
using Autodesk.AutoCAD.Geometry;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static AcEdJig.DragStatus acedJigDrag(AcEdJig* jig)
    {
        return Host.Drag((IntPtr)jig);
    }

    internal static void acedJigSetDispPrompt(AcEdJig* jig, string prompt)
    {
        Host.LastDrag.Prompt = prompt;
    }

    /// <summary>The keywords ("local ... _ global ...") the samples accept.</summary>
    internal static void acedJigSetKeywordList(AcEdJig* jig, string keywords)
    {
        Host.LastDrag.Keywords = keywords;
    }

    internal static void acedJigSetSpecialCursorType(AcEdJig* jig, int cursor)
    {
        Host.LastDrag.Cursor = cursor;
    }

    internal static void acedJigSetUserInputControls(AcEdJig* jig, int controls)
    {
        Host.LastDrag.Controls = controls;
    }

    internal static AcEdJig.DragStatus acedJigAcquirePoint(AcEdJig* jig, AcGePoint3d* basePoint, AcGePoint3d* result)
    {
        AcEdJig.DragStatus status = Host.AcquirePoint(FromNative(basePoint), out Point3d point);
        ToNative(point, result);
        return status;
    }

    internal static AcEdJig.DragStatus acedJigAcquireDist(AcEdJig* jig, AcGePoint3d* basePoint, double* result)
    {
        return Host.AcquireNumber(AcEdPromptKind.kDistance, FromNative(basePoint), out *result);
    }

    internal static AcEdJig.DragStatus acedJigAcquireAngle(AcEdJig* jig, AcGePoint3d* basePoint, double* result)
    {
        return Host.AcquireNumber(AcEdPromptKind.kAngle, FromNative(basePoint), out *result);
    }

    internal static AcEdJig.DragStatus acedJigAcquireString(AcEdJig* jig, out string result)
    {
        return Host.AcquireString(out result);
    }
}

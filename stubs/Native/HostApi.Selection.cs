// Stand-in: the host application's native API for selection sets, as the functions the layer
// calls through Module1. Each does its work on the stand-in host (stubs/HostStandIn/Selection.cs).
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;

internal static unsafe partial class Module1
{
    internal static bool acedSSResourceTooLow()
    {
        return Host.SelectionSetsLow;
    }

    /// <summary>The host's own handling of a rollover a filter reactor hands on.</summary>
    internal static void ddo(AcEdSSGetFilter* filter)
    {
        Host.RolloverRequests++;
    }

    /// <summary>
    /// Selects objects. The mode says how: interactively ("" or control codes only; with ":$",
    /// pt1 holds the adding and removing prompts), "X" all, "W"/"C" the window between the points
    /// pt1 and pt2, "WP"/"CP"/"F" the point chain pt1. On RTNORM the new set's ads name comes back
    /// in a block on the host heap, which the caller frees.
    /// </summary>
    internal static int acedSSGet(string mode, void* pt1, void* pt2, resbuf* filter, SSet** result)
    {
        string kind = Host.SelectionKind(mode);
        Point3d[] points = kind == "W" || kind == "C" ? new[] { FromNative((AcGePoint3d*)pt1).Value, FromNative((AcGePoint3d*)pt2).Value }
            : kind.Length > 0 && kind != "X" ? Array.ConvertAll(Marshaler.ResbufToTypedValues((IntPtr)pt1), v => (Point3d)v.Value) : null;
        char** prompts = kind.Length == 0 && mode.Contains(":$") ? (char**)pt1 : null;
        string adding = prompts == null || prompts[0] == null ? null : new string(prompts[0]);
        string removing = prompts == null || prompts[1] == null ? null : new string(prompts[1]);
        int status = Host.Select(mode, points, adding, removing, Marshaler.ResbufToTypedValues((IntPtr)filter), out long name);
        if (status == Interop.RTNORM)
        {
            long* block = (long*)@new(16uL);
            block[0] = name;
            block[1] = 0L;
            *result = (SSet*)block;
        }
        return status;
    }

    internal static int acedSSFree(AdsName* ss)
    {
        return Host.FreeSelectionSet(ss->name1) ? Interop.RTNORM : Interop.RTERROR;
    }

    /// <summary>
    /// With no set, makes a new set (holding the entity, if one is given); otherwise adds the
    /// entity to the set. The result is the set's name.
    /// </summary>
    internal static int acedSSAdd(AdsName* entity, AdsName* ss, AdsName* result)
    {
        HostSelectionSet set = ss == null ? new HostSelectionSet(new HostSelected[0]) : Host.FindSelectionSet(ss->name1);
        HostEntity found = entity == null ? null : Host.ActiveDocument.Database.Find(entity->name1);
        if (set == null || (entity != null && found == null))
        {
            return Interop.RTERROR;
        }
        if (found != null)
        {
            set.Members.Add(new HostSelected { Entity = found, Method = 0, Points = new Point3d[0] });
        }
        long name = ss == null ? Host.StoreSelectionSet(set) : ss->name1;
        *result = new AdsName { name1 = name };
        return name == 0 ? Interop.RTERROR : Interop.RTNORM;
    }

    /// <summary>How each member of a set was selected (see Host.DescribeSelection).</summary>
    internal static int acedSSNameX(resbuf** result, AdsName* ss)
    {
        HostSelectionSet set = Host.FindSelectionSet(ss->name1);
        *result = set == null ? null : Host.DescribeSelection(set);
        return set == null ? Interop.RTERROR : Interop.RTNORM;
    }

    /// <summary>The same for a list the host lends the layer during a notification.</summary>
    internal static int acedSSNameX(resbuf** result, AdsNameList* list)
    {
        *result = Host.DescribeSelection(Native.Target<HostSelectionSet>(list));
        return Interop.RTNORM;
    }

    internal static int acedSSSetKwordCallbackPtr(delegate*<char*, resbuf*> callback)
    {
        Host.SelectionKeywordCallback = callback;
        return Interop.RTNORM;
    }

    internal static int acedSSSetOtherCallbackPtr(delegate*<char*, resbuf*> callback)
    {
        Host.SelectionOtherCallback = callback;
        return Interop.RTNORM;
    }

    /// <summary>
    /// Drags a set: the sampler gets each point the user gives, with the identity transform to
    /// set, until it accepts one (see Host.Drag); the point is the result.
    /// </summary>
    internal static int acedDragGen(AdsName* ss, string prompt, delegate*<AcGePoint3d*, AcGeMatrix3d*, int> sample, AcGePoint3d* result)
    {
        int status = Host.Drag(ss->name1, prompt, point =>
        {
            AcGePoint3d native;
            ToNative(point, &native);
            AcGeMatrix3d transform;
            SetIdentity(&transform);
            return sample(&native, &transform);
        }, out Point3d dragged);
        ToNative(dragged, result);
        return status;
    }
}

// Stand-in: the host application's native API for lisp functions (their arguments and results),
// the open documents in order and the script bridge, as the functions the layer calls through
// Module1. Each does its work on the stand-in host (HostStandIn.Host).
using System;
using HostStandIn;

internal static unsafe partial class Module1
{
    /// <summary>The open documents, in the order the host opened them.</summary>
    internal static AcApDocument* acDocManagerDocumentAt(int index)
    {
        return (AcApDocument*)Host.Documents[index].Pointer;
    }

    /// <summary>The arguments of the lisp function being called; the host owns the chain.</summary>
    internal static resbuf* acedGetArgs()
    {
        return (resbuf*)Host.LispArguments;
    }

    internal static void acedRetVoid()
    {
        Host.SetLispResult("");
    }

    internal static void acedRetNil()
    {
        Host.SetLispResult("nil");
    }

    internal static void acedRetT()
    {
        Host.SetLispResult("T");
    }

    /// <summary>Returns the one value the node holds.</summary>
    internal static void acedRetVal(resbuf* value)
    {
        Host.SetLispResult(Host.FormatLisp(Autodesk.AutoCAD.Runtime.Marshaler.ResbufToTypedValues((IntPtr)value)));
    }

    /// <summary>Returns the chain's values as a list.</summary>
    internal static void acedRetList(resbuf* chain)
    {
        Host.SetLispResult("(" + Host.FormatLisp(Autodesk.AutoCAD.Runtime.Marshaler.ResbufToTypedValues((IntPtr)chain)) + ")");
    }

    internal static void acedRegisterJavaScriptCallback(string entryPoint, JavascriptHandleRef* handler)
    {
        Host.RegisterScriptCallback(entryPoint, (IntPtr)handler);
    }
}

/*
 * Declares the callback signatures that connect the host to WinForms and WPF. They cover building
 * a context menu for a Type, enabling a form, filtering or preprocessing raw window messages, and
 * idle and load notifications.
 */
using Autodesk.AutoCAD.Internal;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public unsafe delegate AcEdUIContext* CreateContextMenuHandler(Type type);

    /// <summary>
    /// The return value and the enable flag both marshal as one-byte booleans.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool EnableWinFormHandler(object o, [MarshalAs(UnmanagedType.U1)] bool enable);
    
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool FilterMessageWinFormsHandler(tagMSG* msg);

    public delegate void OnIdleWinFormsHandler();

    public delegate void OnWinFormsLoadedHandler();

    public delegate void OnWpfLoadedHandler();

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe delegate bool PreProcessMessageWinFormsHandler(tagMSG* msg);
}

/*
 * Declares a handler over a ResultBuffer whose bool result is marshaled as one byte.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Runtime.InteropServices;
namespace rennolix;
[return: MarshalAs(UnmanagedType.U1)]
internal unsafe delegate bool LispHandlerBoolean(ResultBuffer args);

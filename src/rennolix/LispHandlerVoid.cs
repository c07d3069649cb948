/*
 * Declares a handler that reads a ResultBuffer argument list and returns nothing.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace rennolix;
internal unsafe delegate void LispHandlerVoid(ResultBuffer args);

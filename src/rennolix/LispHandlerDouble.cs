/*
 * Declares a handler that reads a ResultBuffer argument list and returns a double.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace rennolix;
internal unsafe delegate double LispHandlerDouble(ResultBuffer args);

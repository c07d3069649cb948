/*
 * Declares a handler that reads a ResultBuffer argument list and returns an int.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace rennolix;
internal unsafe delegate int LispHandlerInt32(ResultBuffer args);

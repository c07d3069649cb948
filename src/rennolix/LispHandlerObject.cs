/*
 * Declares a handler that reads a ResultBuffer argument list and returns any object.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace rennolix;
internal unsafe delegate object LispHandlerObject(ResultBuffer args);

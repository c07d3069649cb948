/*
 * Declares a handler that reads a ResultBuffer argument list and returns a TypedValue.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace rennolix;
internal unsafe delegate TypedValue LispHandlerTypedValue(ResultBuffer args);

/*
 * Declares a handler that reads a ResultBuffer argument list and returns an ObjectId.
 */
using Autodesk.AutoCAD.DatabaseServices;
namespace rennolix;
internal unsafe delegate ObjectId LispHandlerObjectId(ResultBuffer args);

/*
 * Declares a handler that reads a ResultBuffer argument list and returns a Point3d.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
namespace rennolix;
internal unsafe delegate Point3d LispHandlerPoint3d(ResultBuffer args);

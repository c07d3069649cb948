/*
 * Adds Audit to Database: it takes the database's native pointer and passes it, with both flags,
 * to acedAudit, then hands the returned status to Interop.Check.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class DatabaseExtension
    {
        public static unsafe void Audit(
            this Database db, bool bFixErrors, bool bCmdLnEcho)
        {
            AcDbDatabase* dbp = 
                (AcDbDatabase*)db.UnmanagedObject;

            Interop.Check(
                (int)Module1.acedAudit(dbp, bFixErrors, bCmdLnEcho)
            );
        }
    }
}

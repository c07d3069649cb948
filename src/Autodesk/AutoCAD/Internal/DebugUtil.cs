using System.Diagnostics;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// Checks that hold in debug builds only.
    /// </summary>
    internal static class DebugUtil
    {
        [Conditional("DEBUG")]
        public static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }
    }
}

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.SupportProject
{
    [StructLayout(LayoutKind.Sequential, Size = 280)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct SupportFolder
    {
        /// <summary>
        /// StructLayout Size pads the struct to 280 bytes; this long covers only its first 8.
        /// </summary>
        private long _native;
    }

    /// <summary>
    /// The native list of a project's support folders.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SupportFolderCollection
    {
        private long _native;
    }
}

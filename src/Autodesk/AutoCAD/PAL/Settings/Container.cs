/*
 * An opaque 8-byte native settings container whose only field is a raw long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.PAL.Settings
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct Container
    {
        private long _native;
    }
}

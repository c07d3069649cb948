/*
 * An opaque native value type that Size fixes at 312 bytes. Only the first 8 bytes have a field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.SupportProject
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 312)]
    [UnsafeValueType]
    internal struct AcApSupportProject
    {
        private long _native;
    }
}

/*
 * An opaque native value type that Size fixes at 232 bytes. Only the first 8 bytes have a field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.SupportProject
{
    [StructLayout(LayoutKind.Sequential, Size = 232)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct AcApSupportProjectManager
    {
        private long _native;
    };

}

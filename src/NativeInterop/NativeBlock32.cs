/*
 * Opaque 32-byte value type laid out for a native class; the long field gives it 8-byte alignment,
 * and CopyFrom passes both pointers to Module1.ejv unless target is null.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [UnsafeValueType]
    internal unsafe struct NativeBlock32
    {
        long alignment;

        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyFrom(NativeBlock32* target, NativeBlock32* source)
        {
            if (target != null)
            {
                Module1.ejv(target, source);
            }
        }
    }
}

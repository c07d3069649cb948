/*
 * Pads the struct to 80 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 80)]
internal unsafe struct _Mtx_internal_imp_t
{
    private readonly long eeg;
}

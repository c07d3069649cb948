/*
 * Pads the struct to 32 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal unsafe struct AcRxValue
{
    private readonly long dtb;
}

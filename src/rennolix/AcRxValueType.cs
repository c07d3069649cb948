/*
 * Pads the struct to 64 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal unsafe struct AcRxValueType
{
    private readonly long dta;
}

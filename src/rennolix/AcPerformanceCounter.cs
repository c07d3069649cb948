/*
 * Pads the struct to 40 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal unsafe struct AcPerformanceCounter
{
    private readonly long ebr;
}

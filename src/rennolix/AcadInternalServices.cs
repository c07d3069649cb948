/*
 * Pads the struct to 24 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal unsafe struct AcadInternalServices
{
    private readonly long ehi;
}

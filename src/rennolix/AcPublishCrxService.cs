/*
 * Pads the struct to 16 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct AcPublishCrxService
{
    private readonly long eid;
}

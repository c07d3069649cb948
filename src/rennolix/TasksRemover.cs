/*
 * Pads the struct to 96 bytes, declaring a single private long field.
 */
using System.Runtime.InteropServices;
namespace rennolix;
[StructLayout(LayoutKind.Sequential, Size = 96)]
internal unsafe struct TasksRemover
{
    private readonly long eej;
}

using System.Runtime.InteropServices;
namespace rennolix;
/// <summary>
/// The layout keeps this struct exactly 16 bytes, aligned to 8 by its field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct ExtractorReactorImpl
{
    private readonly long dry;
}

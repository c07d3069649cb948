/*
 * An opaque native value type that Size fixes at 192 bytes. Only the first 8 bytes have a field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Autodesk.AutoCAD.SupportProject
{
    [StructLayout(LayoutKind.Sequential, Size = 192)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct DcFolderMetaData 
    { 
        private long _native;
    };
}

/*
 * An opaque native value type that Size fixes at 16 bytes. Unlike its siblings, it is not marked
 * UnsafeValueType.
 */
using Autodesk.AutoCAD.PAL.Settings;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.SupportProject
{
    [StructLayout(LayoutKind.Sequential, Size=16)]
    [NativeCppClass]
    internal struct ProjectSettingContainerWrapper
    {
        private long _native;
    }
}

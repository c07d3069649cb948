/*
 * Declares four opaque 8-byte value types. Extractor and ExtractorReactor are marked as native C++
 * classes, and two public structs carry begin and end extraction notifications. Each type holds
 * one private long, so managed code can store and pass these values but cannot inspect them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Autodesk;
using Autodesk.AutoCAD;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

namespace AcDwgExtractor
{
    //
    // extractor declaration
    //
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct Extractor
    {
        private long _native;
    }

    //
    // extraction reactor declaration
    //
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ExtractorReactor
    {
        private long _native;
    }
}

namespace AcDwgExtractor
{
    /// <summary>
    /// The native arguments of an extraction's begin and end notifications.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct BeginExtractionEventArgs
    {
        private long _native;
    }

    /// <summary>
    /// This struct has the same 8-byte opaque layout as BeginExtractionEventArgs, and no member
    /// here exposes its field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct EndExtractionEventArgs
    {
        private long _native;
    }
}

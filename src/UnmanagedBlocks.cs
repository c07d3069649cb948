/*
 * Declares opaque value types that stand for native C++ objects by size alone. Each one reserves
 * the byte count given in its StructLayout Size, so managed code can hold or embed such an object
 * without seeing its fields. The blocks differ only in that size.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

/// <summary>
/// NativeCppClass marks the type as a native C++ class, and UnsafeValueType marks it as containing
/// a buffer that may be overrun.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 122), UnsafeValueType, NativeCppClass]
internal struct NativeBlock122
{
	/// <summary>
	/// The only declared field; the bytes past it up to Size are reserved for the native object,
	/// and the long also sets the block's alignment.
	/// </summary>
	long m_data;
}

[StructLayout(LayoutKind.Sequential, Size = 124), NativeCppClass, UnsafeValueType]
internal struct NativeBlock124
{
	long m_data;
}

/// <summary>
/// Small sizes such as 27 still cover the eight-byte field; a Size below the fields' total would
/// not shrink the struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 27), UnsafeValueType, NativeCppClass]
internal struct NativeBlock27
{
	long m_data;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 133), UnsafeValueType]
internal struct NativeBlock133
{
	long m_data;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 148), UnsafeValueType]
internal struct NativeBlock148
{
	long m_data;
}

[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 30), NativeCppClass]
internal struct NativeBlock30
{
	long m_data;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 166), UnsafeValueType]
internal struct NativeBlock166
{
	long m_data;
}

[StructLayout(LayoutKind.Sequential, Size = 33), NativeCppClass, UnsafeValueType]
internal struct NativeBlock33
{
	long m_data;
}

[StructLayout(LayoutKind.Sequential, Size = 34), UnsafeValueType, NativeCppClass]
internal struct NativeBlock34
{
	long m_data;
}

[StructLayout(LayoutKind.Sequential, Size = 35), NativeCppClass, UnsafeValueType]
internal struct NativeBlock35
{
	long m_data;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct NativeBlock36
{
	long m_data;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 37)]
internal struct NativeBlock37
{
	long m_data;
}

[StructLayout(LayoutKind.Sequential, Size = 38), UnsafeValueType, NativeCppClass]
internal struct NativeBlock38
{
	long m_data;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 39), UnsafeValueType]
internal struct NativeBlock39
{
	long m_data;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 41)]
internal struct NativeBlock41
{
	long m_data;
}

[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 42), NativeCppClass]
internal struct NativeBlock42
{
	long m_data;
}

[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 43), NativeCppClass]
internal struct NativeBlock43
{
	long m_data;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 47), UnsafeValueType]
internal struct NativeBlock47
{
	long m_data;
}

[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 54), NativeCppClass]
internal struct NativeBlock54
{
	long m_data;
}

[UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass]
internal struct NativeBlock64
{
	long m_data;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 70)]
internal struct NativeBlock70
{
	long m_data;
}

[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 88)]
internal struct NativeBlock88
{
	long m_data;
}

/// <summary>
/// As with every block here, the byte count must match the native object, since changing Size
/// changes the space reserved wherever the struct is embedded.
/// </summary>
[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 91)]
internal struct NativeBlock91
{
	long m_data;
}

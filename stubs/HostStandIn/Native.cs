// Stand-in host: the native blocks that stand for the host's objects. A block comes from the C
// runtime (Module1.@new) and its first 8 bytes hold a GCHandle to the managed object it stands for.
using System;
using System.Runtime.InteropServices;

namespace HostStandIn
{
    /// <summary>A host object that can say which native class it is.</summary>
    public interface INativeObject
    {
        string ClassName { get; }
    }

    public static unsafe class Native
    {
        /// <summary>A zeroed block of the given size whose slot holds the target.</summary>
        public static IntPtr Alloc(object target, ulong size = 8)
        {
            byte* block = (byte*)Module1.@new(size);
            for (ulong i = 0; i < size; i++)
            {
                block[i] = 0;
            }
            *(long*)block = (long)GCHandle.ToIntPtr(GCHandle.Alloc(target));
            return new IntPtr(block);
        }

        public static object Target(IntPtr block)
        {
            if (block == IntPtr.Zero)
            {
                return null;
            }
            long slot = *(long*)block;
            return slot == 0 ? null : GCHandle.FromIntPtr(new IntPtr(slot)).Target;
        }

        public static T Target<T>(void* block) where T : class
        {
            return Target(new IntPtr(block)) as T;
        }

        /// <summary>Frees the slot's handle and the block.</summary>
        public static void Delete(IntPtr block)
        {
            if (block == IntPtr.Zero)
            {
                return;
            }
            long slot = *(long*)block;
            if (slot != 0)
            {
                GCHandle.FromIntPtr(new IntPtr(slot)).Free();
                *(long*)block = 0;
            }
            Module1.delete(block.ToPointer());
        }
    }

    /// <summary>A 32-bit image the host was handed.</summary>
    public sealed class HostImage : INativeObject
    {
        public HostImage(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public string ClassName => "AcGiImageBGRA32";

        public int Width { get; }

        public int Height { get; }
    }

    /// <summary>Describes which graphics kernel a caller wants.</summary>
    public sealed class HostKernelDescriptor : INativeObject
    {
        public string ClassName => "AcGsKernelDescriptor";
    }
}

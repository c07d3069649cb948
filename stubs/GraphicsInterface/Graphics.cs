// Stand-in: the graphics types of the separate library (draw contexts, images, views, models,
// kernels). No rendering: a draw context, view or model wraps the host's graphics stand-in object.
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum TransientDrawingMode
    {
        Main = 3,
    }

    [Wrapper("AcGiWorldDraw")]
    public class WorldDraw : RXObject
    {
        protected internal WorldDraw(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
    }

    [Wrapper("AcGiViewportDraw")]
    public class ViewportDraw : RXObject
    {
        protected internal ViewportDraw(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
    }

    /// <summary>A 32-bit image held in native memory.</summary>
    public sealed class ImageBGRA32 : DisposableWrapper
    {
        public ImageBGRA32(int width, int height) : base(HostStandIn.Native.Alloc(new HostStandIn.HostImage(width, height)), true)
        {
        }
    }
}

namespace Autodesk.AutoCAD.GraphicsSystem
{
    public sealed class View : DisposableWrapper
    {
        private View(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public static View Create(IntPtr unmanagedPointer, bool autoDelete, bool fromHost)
        {
            return new View(unmanagedPointer, autoDelete);
        }
    }

    public sealed class Model : DisposableWrapper
    {
        private Model(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public static Model Create(IntPtr unmanagedPointer, bool autoDelete)
        {
            return new Model(unmanagedPointer, autoDelete);
        }
    }

    public sealed class KernelDescriptor : DisposableWrapper
    {
        public KernelDescriptor() : base(HostStandIn.Native.Alloc(new HostStandIn.HostKernelDescriptor()), true)
        {
        }
    }

    public sealed class GraphicsKernel : DisposableWrapper
    {
        public GraphicsKernel(IntPtr unmanagedPointer) : base(unmanagedPointer, false)
        {
        }
    }
}

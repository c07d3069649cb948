// Stand-in: the graphics types of the separate library (draw contexts, images, views, models,
// kernels). No rendering: a draw context, view or model wraps the host's graphics stand-in object.
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum TransientDrawingMode
    {
        DirectShortTerm = 0,
        DirectTopmost = 1,
        Highlight = 2,
        Main = 3,
        Sprite = 4,
        Contrast = 5,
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

        protected override void DeleteUnmanagedObject()
        {
            HostStandIn.Native.Delete(UnmanagedObject);
        }
    }
}

namespace Autodesk.AutoCAD.GraphicsSystem
{
    [Wrapper("AcGsView")]
    public sealed class View : DisposableWrapper
    {
        private View(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public static View Create(IntPtr unmanagedPointer, bool autoDelete, bool fromHost)
        {
            return new View(unmanagedPointer, autoDelete);
        }

        protected override void DeleteUnmanagedObject()
        {
            HostStandIn.Native.Delete(UnmanagedObject);
        }
    }

    [Wrapper("AcGsModel")]
    public sealed class Model : DisposableWrapper
    {
        private Model(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public static Model Create(IntPtr unmanagedPointer, bool autoDelete)
        {
            return new Model(unmanagedPointer, autoDelete);
        }

        protected override void DeleteUnmanagedObject()
        {
        }
    }

    [Wrapper("AcGsKernelDescriptor")]
    public sealed class KernelDescriptor : DisposableWrapper
    {
        public KernelDescriptor() : base(HostStandIn.Native.Alloc(new HostStandIn.HostKernelDescriptor()), true)
        {
        }

        protected override void DeleteUnmanagedObject()
        {
            HostStandIn.Native.Delete(UnmanagedObject);
        }
    }

    [Wrapper("AcGsGraphicsKernel")]
    public sealed class GraphicsKernel : DisposableWrapper
    {
        public GraphicsKernel(IntPtr unmanagedPointer) : base(unmanagedPointer, false)
        {
        }

        protected override void DeleteUnmanagedObject()
        {
        }
    }
}

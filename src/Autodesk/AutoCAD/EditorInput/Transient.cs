using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// A drawable that takes input while the host shows it.
    /// </summary>
    public abstract class Transient : RXObject
    {
        protected Transient()
        {
        }

        internal void OnDeviceInput(DeviceInputEventArgs e)
        {
            throw new NotImplementedException();
        }

        internal void OnPointInput(PointInputEventArgs e)
        {
            throw new NotImplementedException();
        }

        internal void OnCaptured(EventArgs e)
        {
            throw new NotImplementedException();
        }

        internal void OnCaptureReleased(EventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}

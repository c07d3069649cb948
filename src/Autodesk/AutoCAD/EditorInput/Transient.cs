/*
 * Lets a drawable shown by the host raise managed events. The host side calls the internal On*
 * methods, and each one invokes its event with this transient as the sender, doing nothing when no
 * handler is attached.
 */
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

        public event DeviceInputEventHandler DeviceInput;

        public event PointInputEventHandler PointInput;

        public event EventHandler Captured;

        public event EventHandler CaptureReleased;

        internal void OnDeviceInput(DeviceInputEventArgs e)
        {
            // The null-conditional call reads the delegate field once, so a handler removed
            // concurrently cannot cause a null dereference.
            DeviceInput?.Invoke(this, e);
        }

        internal void OnPointInput(PointInputEventArgs e)
        {
            PointInput?.Invoke(this, e);
        }

        internal void OnCaptured(EventArgs e)
        {
            Captured?.Invoke(this, e);
        }

        internal void OnCaptureReleased(EventArgs e)
        {
            CaptureReleased?.Invoke(this, e);
        }
    }
}

// Stand-in host: the windows (a plug-in's dialogs) and the display. Nothing is drawn: a window is a
// native block, serving as both its handle and its window object, that records whether it is
// shown, its show state, position and size, and whether it was destroyed; the host records which
// window has the focus. The display has 96 pixels to the inch.
using System;

namespace HostStandIn
{
    /// <summary>A window the host keeps the state of.</summary>
    public sealed class HostWindow
    {
        internal HostWindow()
        {
            Handle = Native.Alloc(this);
        }

        public IntPtr Handle { get; }

        public bool Visible { get; internal set; } = true;

        /// <summary>The show command of the last state change: 1 normal, 3 maximized, 6 minimized.</summary>
        public int ShowState { get; internal set; } = 1;

        public int X { get; internal set; }

        public int Y { get; internal set; }

        public int Width { get; internal set; }

        public int Height { get; internal set; }

        public bool Destroyed { get; internal set; }

        /// <summary>
        /// Shows or hides the window (show commands 0 hide, 1 normal, 3 maximize, 5 show, 6
        /// minimize); returns whether it was shown before.
        /// </summary>
        internal bool Show(int command)
        {
            bool wasVisible = Visible;
            Visible = command != 0;
            if (command == 1 || command == 3 || command == 6)
            {
                ShowState = command;
            }
            if (!Visible && Host.Focus == Handle)
            {
                Host.Focus = IntPtr.Zero;
            }
            return wasVisible;
        }

        /// <summary>Moves and sizes the window unless the flags say no move (2) or no size (1).</summary>
        internal void Place(int x, int y, int width, int height, uint flags)
        {
            if ((flags & 2u) == 0)
            {
                X = x;
                Y = y;
            }
            if ((flags & 1u) == 0)
            {
                Width = width;
                Height = height;
            }
        }
    }

    public static partial class Host
    {
        public const int DisplayDpi = 96;

        /// <summary>The window that has the focus, or zero.</summary>
        public static IntPtr Focus { get; internal set; }

        /// <summary>Creates a shown window, as a plug-in does for its dialog.</summary>
        public static HostWindow CreateWindow()
        {
            return new HostWindow();
        }

        /// <summary>The live window of a handle, or null.</summary>
        internal static HostWindow FindWindow(IntPtr handle)
        {
            HostWindow window = Native.Target(handle) as HostWindow;
            return window == null || window.Destroyed ? null : window;
        }

        /// <summary>A destroyed window keeps its block, so that a stale handle finds no window.</summary>
        internal static bool DestroyWindow(IntPtr handle)
        {
            HostWindow window = FindWindow(handle);
            if (window == null)
            {
                return false;
            }
            window.Show(0);
            window.Destroyed = true;
            return true;
        }
    }
}

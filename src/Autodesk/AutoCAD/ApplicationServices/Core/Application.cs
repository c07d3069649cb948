using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>
    /// The application as this layer serves it to plug-ins: the document manager, system
    /// variables, the application-wide objects and the idle, modal and message notifications.
    /// </summary>
    public sealed class Application
    {
        private static DocumentCollection s_documentManager;
        private static UnmanagedResources s_unmanagedResources;
        private static UserConfigurationManager s_userConfigurationManager;
        private static Autodesk.AutoCAD.Publishing.Publisher s_publisher;
        private static LongTransactionManager s_longTransactionManager;
        private static unsafe CApplicationReactorImpl* s_applicationReactor;

        private Application()
        {
        }

        /// <summary>
        /// Builds the application-wide objects and registers the reactor through which the host
        /// reports each command end (RemoveUnmanagedResources).
        /// </summary>
        internal static unsafe void Initialize()
        {
            s_unmanagedResources = new UnmanagedResources();
            s_documentManager = new DocumentCollection();
            s_userConfigurationManager = UserConfigurationManager.Create();
            s_publisher = new Autodesk.AutoCAD.Publishing.Publisher();
            s_longTransactionManager = LongTransactionManager.Create();
            s_applicationReactor = (CApplicationReactorImpl*)Module1.@new(8uL);
            *(long*)s_applicationReactor = 0L;
            Module1.acedAddApplicationReactor(s_applicationReactor);
        }

        /// <summary>
        /// Undoes Initialize: the reactor is unregistered, every tracked native resource freed and
        /// the document manager released.
        /// </summary>
        internal static unsafe void CleanUp()
        {
            if (s_applicationReactor != null)
            {
                Module1.acedRemoveApplicationReactor(s_applicationReactor);
                Module1.delete(s_applicationReactor, 8uL);
                s_applicationReactor = null;
            }
            s_unmanagedResources?.CleanUp();
            s_documentManager?.Dispose();
            s_documentManager = null;
            s_userConfigurationManager = null;
            s_publisher = null;
            s_longTransactionManager = null;
        }

        public static DocumentCollection DocumentManager
        {
            get { return s_documentManager; }
        }

        public static UnmanagedResources UnmanagedResources
        {
            get { return s_unmanagedResources; }
        }

        public static UserConfigurationManager UserConfigurationManager
        {
            get { return s_userConfigurationManager; }
        }

        public static Autodesk.AutoCAD.Publishing.Publisher Publisher
        {
            get { return s_publisher; }
        }

        public static LongTransactionManager LongTransactionManager
        {
            get { return s_longTransactionManager; }
        }

        /// <summary>
        /// Reads a system variable from the host; an unknown name throws.
        /// </summary>
        public static unsafe object GetSystemVariable(string name)
        {
            resbuf* value = null;
            Interop.CheckAds(Module1.acedGetVar(name, &value));
            try
            {
                return Marshaler.ResbufToTypedValues(new IntPtr(value))[0].Value;
            }
            finally
            {
                Module1.acutRelRb(value);
            }
        }

        public static event EventHandler Idle;

        public static event EventHandler EnterModal;

        public static event EventHandler LeaveModal;

        public static event PreTranslateMessageEventHandler PreTranslateMessage;

        internal static void OnIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
        }

        internal static void OnModal(bool enterModal)
        {
            EventHandler handler = enterModal ? EnterModal : LeaveModal;
            handler?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// The handlers' answer goes back to the host: true when one of them handled the message.
        /// </summary>
        internal static unsafe bool OnPreTranslateMessage(tagMSG* msg)
        {
            PreTranslateMessageEventHandler handler = PreTranslateMessage;
            if (handler == null)
            {
                return false;
            }
            PreTranslateMessageEventArgs e = new PreTranslateMessageEventArgs(new IntPtr(msg));
            handler(null, e);
            return e.Handled;
        }

        /// <summary>
        /// A screen position in pixels.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// Device-independent units (1/96 inch) become pixels at the screen's density.
        /// </summary>
        public static POINT ConvertToPixelCoords(System.Windows.Point point)
        {
            System.Windows.Vector scale = Autodesk.AutoCAD.Windows.Window.GetDeviceIndependentScale(IntPtr.Zero);
            POINT result;
            result.x = (int)Math.Round(point.X * scale.X);
            result.y = (int)Math.Round(point.Y * scale.Y);
            return result;
        }
    }
}

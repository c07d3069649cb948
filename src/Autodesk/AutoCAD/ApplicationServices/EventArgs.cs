/*
 * Defines the argument objects that the application and document notifications hand to their
 * handlers. Each class that carries data takes it through an internal constructor and exposes it
 * through getters only, so this layer builds the objects and handlers only read them.
 * DocumentBeginCloseEventArgs and PreTranslateMessageEventArgs are the exceptions: each has a flag
 * that handlers set and this layer reads back after raising the event, as
 * Application.OnPreTranslateMessage does with Handled. The classes from BeginCloseAllEventArgs on
 * carry no data.
 */
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Carries the global name of the command that starts, ends, is cancelled or fails.
    /// </summary>
    public sealed class CommandEventArgs : EventArgs
    {
        private string m_globalCommandName;

        /// <summary>
        /// The name is stored exactly as given, and a null passes through to GlobalCommandName
        /// unchanged.
        /// </summary>
        internal CommandEventArgs(string globalCommandName)
        {
            m_globalCommandName = globalCommandName;
        }

        public string GlobalCommandName
        {
            get { return m_globalCommandName; }
        }
    }

    /// <summary>
    /// Has the same shape as CommandEventArgs but is a separate type, so a handler for one kind of
    /// event cannot be given the other's arguments.
    /// </summary>
    public sealed class UnknownCommandEventArgs : EventArgs
    {
        private string m_globalCommandName;

        internal UnknownCommandEventArgs(string globalCommandName)
        {
            m_globalCommandName = globalCommandName;
        }

        public string GlobalCommandName
        {
            get { return m_globalCommandName; }
        }
    }

    /// <summary>
    /// Carries the first line of the lisp expression about to be evaluated.
    /// </summary>
    public sealed class LispWillStartEventArgs : EventArgs
    {
        private string m_firstLine;

        internal LispWillStartEventArgs(string firstLine)
        {
            m_firstLine = firstLine;
        }

        public string FirstLine
        {
            get { return m_firstLine; }
        }
    }

    public sealed class DrawingOpenEventArgs : EventArgs
    {
        private string m_fileName;

        internal DrawingOpenEventArgs(string fileName)
        {
            m_fileName = fileName;
        }

        public string FileName
        {
            get { return m_fileName; }
        }
    }

    /// <summary>
    /// A handler that calls Veto stops the close; the host then aborts it.
    /// </summary>
    public sealed class DocumentBeginCloseEventArgs : EventArgs
    {
        /// <summary>
        /// The flag starts false and only Veto can change it; nothing clears it, so one Veto from
        /// any handler decides the close.
        /// </summary>
        private bool m_veto;

        internal DocumentBeginCloseEventArgs()
        {
        }

        /// <summary>
        /// Calling Veto again, or from several handlers, leaves the same result as calling it once.
        /// </summary>
        public void Veto()
        {
            m_veto = true;
        }

        /// <summary>
        /// The getter is internal, so a plug-in can veto a close but cannot see whether another
        /// handler already did.
        /// </summary>
        internal bool IsVetoed
        {
            get { return m_veto; }
        }
    }

    public sealed class LayoutSwitchingEventArgs : EventArgs
    {
        private string m_newLayoutName;

        internal LayoutSwitchingEventArgs(string newLayoutName)
        {
            m_newLayoutName = newLayoutName;
        }

        public string NewLayoutName
        {
            get { return m_newLayoutName; }
        }
    }

    public sealed class LayoutSwitchedEventArgs : EventArgs
    {
        private string m_layoutName;

        internal LayoutSwitchedEventArgs(string layoutName)
        {
            m_layoutName = layoutName;
        }

        public string LayoutName
        {
            get { return m_layoutName; }
        }
    }

    public sealed class ModelessOperationEventArgs : EventArgs
    {
        private string m_context;

        internal ModelessOperationEventArgs(string context)
        {
            m_context = context;
        }

        public string Context
        {
            get { return m_context; }
        }
    }

    /// <summary>
    /// A handler sets Handled to tell the host the message needs no further processing.
    /// </summary>
    public sealed class PreTranslateMessageEventArgs : EventArgs
    {
        /// <summary>
        /// This holds the native message pointer that Application.OnPreTranslateMessage wraps,
        /// unchanged.
        /// </summary>
        private IntPtr m_message;
        private bool m_handled;

        internal PreTranslateMessageEventArgs(IntPtr message)
        {
            m_message = message;
        }

        public IntPtr Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// Every handler of a multicast event gets the same args object, so the value the last
        /// handler writes is what goes back to the host; a later handler can set Handled back to
        /// false.
        /// </summary>
        public bool Handled
        {
            get { return m_handled; }
            set { m_handled = value; }
        }
    }

    /// <summary>
    /// These data-free classes keep the implicit public constructor, so unlike the classes above,
    /// code outside this layer can create them.
    /// </summary>
    public sealed class BeginCloseAllEventArgs : EventArgs
    {
    }

    public sealed class BeginDoubleClickEventArgs : EventArgs
    {
    }

    public sealed class BeginQuitEventArgs : EventArgs
    {
    }

    public sealed class DocumentActivationChangedEventArgs : EventArgs
    {
    }

    public sealed class DocumentDestroyedEventArgs : EventArgs
    {
    }

    public sealed class DocumentLockModeChangeVetoedEventArgs : EventArgs
    {
    }

    public sealed class DocumentLockModeChangedEventArgs : EventArgs
    {
    }

    public sealed class DocumentLockModeWillChangeEventArgs : EventArgs
    {
    }

    public sealed class SystemVariableChangedEventArgs : EventArgs
    {
    }

    public sealed class SystemVariableChangingEventArgs : EventArgs
    {
    }

    public sealed class RecentDocumentCollection
    {
    }
}

/*
 * Defines the argument objects for editor prompt notifications, each a holder that takes its
 * payload through an internal constructor and exposes it read-only. One group carries a prompt's
 * options object or result object. Another describes a selection in progress, with both the whole
 * set and the set just added or removed. The last group describes input reaching a transient:
 * DeviceInputEventArgs and PointInputEventArgs add a Handled flag that handlers can write.
 * PointInputEventArgs also holds native pointers and builds its context object only when asked.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    // The Prompting* events carry the options of the prompt about to be shown, the Prompted*
    // events the result the user gave.
    public sealed class PromptPointOptionsEventArgs : EventArgs
    {
        private PromptPointOptions m_options;

        /// <summary>
        /// Options returns the instance passed in, not a copy. PromptOptions is a class, so a
        /// handler that edits its Keywords, for example by setting Default, changes that same
        /// instance.
        /// </summary>
        internal PromptPointOptionsEventArgs(PromptPointOptions options)
        {
            m_options = options;
        }

        /// <summary>
        /// PromptCornerOptions derives from PromptPointOptions, so a corner prompt's options can
        /// arrive here, and a handler can test for that type to read BasePoint.
        /// </summary>
        public PromptPointOptions Options
        {
            get { return m_options; }
        }
    }

    /// <summary>
    /// PromptAngleOptions and PromptDistanceOptions are separate sealed classes. Each has its own
    /// args type, and neither can travel in the other's.
    /// </summary>
    public sealed class PromptAngleOptionsEventArgs : EventArgs
    {
        private PromptAngleOptions m_options;

        internal PromptAngleOptionsEventArgs(PromptAngleOptions options)
        {
            m_options = options;
        }

        public PromptAngleOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptDistanceOptionsEventArgs : EventArgs
    {
        private PromptDistanceOptions m_options;

        internal PromptDistanceOptionsEventArgs(PromptDistanceOptions options)
        {
            m_options = options;
        }

        public PromptDistanceOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptDoubleOptionsEventArgs : EventArgs
    {
        private PromptDoubleOptions m_options;

        internal PromptDoubleOptionsEventArgs(PromptDoubleOptions options)
        {
            m_options = options;
        }

        public PromptDoubleOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptIntegerOptionsEventArgs : EventArgs
    {
        private PromptIntegerOptions m_options;

        internal PromptIntegerOptionsEventArgs(PromptIntegerOptions options)
        {
            m_options = options;
        }

        public PromptIntegerOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptKeywordOptionsEventArgs : EventArgs
    {
        private PromptKeywordOptions m_options;

        internal PromptKeywordOptionsEventArgs(PromptKeywordOptions options)
        {
            m_options = options;
        }

        public PromptKeywordOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptStringOptionsEventArgs : EventArgs
    {
        private PromptStringOptions m_options;

        internal PromptStringOptionsEventArgs(PromptStringOptions options)
        {
            m_options = options;
        }

        public PromptStringOptions Options
        {
            get { return m_options; }
        }
    }

    /// <summary>
    /// PromptNestedEntityOptions derives from PromptOptions, not from PromptEntityOptions.
    /// Nested-entity prompts therefore need this separate args type and never show up as
    /// PromptEntityOptionsEventArgs.
    /// </summary>
    public sealed class PromptEntityOptionsEventArgs : EventArgs
    {
        private PromptEntityOptions m_options;

        internal PromptEntityOptionsEventArgs(PromptEntityOptions options)
        {
            m_options = options;
        }

        public PromptEntityOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptNestedEntityOptionsEventArgs : EventArgs
    {
        private PromptNestedEntityOptions m_options;

        internal PromptNestedEntityOptionsEventArgs(PromptNestedEntityOptions options)
        {
            m_options = options;
        }

        public PromptNestedEntityOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptSelectionOptionsEventArgs : EventArgs
    {
        private PromptSelectionOptions m_options;

        internal PromptSelectionOptionsEventArgs(PromptSelectionOptions options)
        {
            m_options = options;
        }

        public PromptSelectionOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class PromptPointResultEventArgs : EventArgs
    {
        /// <summary>
        /// The result classes, like the options ones, keep the reference they are given and add
        /// nothing to it.
        /// </summary>
        private PromptPointResult m_result;

        internal PromptPointResultEventArgs(PromptPointResult result)
        {
            m_result = result;
        }

        public PromptPointResult Result
        {
            get { return m_result; }
        }
    }

    public sealed class PromptDoubleResultEventArgs : EventArgs
    {
        private PromptDoubleResult m_result;

        internal PromptDoubleResultEventArgs(PromptDoubleResult result)
        {
            m_result = result;
        }

        public PromptDoubleResult Result
        {
            get { return m_result; }
        }
    }

    public sealed class PromptIntegerResultEventArgs : EventArgs
    {
        private PromptIntegerResult m_result;

        internal PromptIntegerResultEventArgs(PromptIntegerResult result)
        {
            m_result = result;
        }

        public PromptIntegerResult Result
        {
            get { return m_result; }
        }
    }

    /// <summary>
    /// Unlike its neighbours, this class types Result as the base PromptResult rather than a
    /// string-specific result class.
    /// </summary>
    public sealed class PromptStringResultEventArgs : EventArgs
    {
        private PromptResult m_result;

        internal PromptStringResultEventArgs(PromptResult result)
        {
            m_result = result;
        }

        public PromptResult Result
        {
            get { return m_result; }
        }
    }

    public sealed class PromptEntityResultEventArgs : EventArgs
    {
        private PromptEntityResult m_result;

        internal PromptEntityResultEventArgs(PromptEntityResult result)
        {
            m_result = result;
        }

        public PromptEntityResult Result
        {
            get { return m_result; }
        }
    }

    public sealed class PromptNestedEntityResultEventArgs : EventArgs
    {
        private PromptNestedEntityResult m_result;

        internal PromptNestedEntityResultEventArgs(PromptNestedEntityResult result)
        {
            m_result = result;
        }

        public PromptNestedEntityResult Result
        {
            get { return m_result; }
        }
    }

    public sealed class PromptSelectionResultEventArgs : EventArgs
    {
        private PromptSelectionResult m_result;

        internal PromptSelectionResultEventArgs(PromptSelectionResult result)
        {
            m_result = result;
        }

        public PromptSelectionResult Result
        {
            get { return m_result; }
        }
    }

    /// <summary>
    /// Objects just added to the selection in progress.
    /// </summary>
    public sealed class SelectionAddedEventArgs : EventArgs
    {
        /// <summary>
        /// The field order is the opposite of the constructor's parameters; each field is assigned
        /// by name, so the order has no effect.
        /// </summary>
        private SelectionSet m_added;
        private SelectionSet m_selection;

        /// <summary>
        /// The full selection comes first and the newly added objects second, so a caller that
        /// swaps them still compiles but reports the wrong sets.
        /// </summary>
        internal SelectionAddedEventArgs(SelectionSet selection, SelectionSet added)
        {
            m_selection = selection;
            m_added = added;
        }

        public SelectionSet Selection
        {
            get { return m_selection; }
        }

        public SelectionSet AddedObjects
        {
            get { return m_added; }
        }
    }

    /// <summary>
    /// Objects just removed from the selection in progress.
    /// </summary>
    public sealed class SelectionRemovedEventArgs : EventArgs
    {
        private SelectionSet m_removed;
        private SelectionSet m_selection;

        /// <summary>
        /// The parameter order here is the same as in SelectionAddedEventArgs: the selection, then
        /// the removed objects.
        /// </summary>
        internal SelectionRemovedEventArgs(SelectionSet selection, SelectionSet removed)
        {
            m_selection = selection;
            m_removed = removed;
        }

        public SelectionSet Selection
        {
            get { return m_selection; }
        }

        public SelectionSet RemovedObjects
        {
            get { return m_removed; }
        }
    }

    /// <summary>
    /// The selection about to be returned by a selection prompt.
    /// </summary>
    public sealed class PromptForSelectionEndingEventArgs : EventArgs
    {
        private SelectionSet m_selection;

        internal PromptForSelectionEndingEventArgs(SelectionSet selection)
        {
            m_selection = selection;
        }

        public SelectionSet Selection
        {
            get { return m_selection; }
        }
    }

    /// <summary>
    /// The pick about to be returned by an entity prompt.
    /// </summary>
    public sealed class PromptForEntityEndingEventArgs : EventArgs
    {
        /// <summary>
        /// This carries the same result type as PromptEntityResultEventArgs, so a handler can tell
        /// the two only by which event raised them.
        /// </summary>
        private PromptEntityResult m_result;

        internal PromptForEntityEndingEventArgs(PromptEntityResult result)
        {
            m_result = result;
        }

        public PromptEntityResult Result
        {
            get { return m_result; }
        }
    }

    /// <summary>
    /// The entity under the cursor while the user hovers during a selection.
    /// </summary>
    public sealed class RolloverEventArgs : EventArgs
    {
        /// <summary>
        /// ObjectId is stored as given and returned without any lookup, so no database access
        /// happens here.
        /// </summary>
        private ObjectId m_highlighted;

        internal RolloverEventArgs(ObjectId highlighted)
        {
            m_highlighted = highlighted;
        }

        public ObjectId Highlighted
        {
            get { return m_highlighted; }
        }
    }

    public sealed class DraggingEventArgs : EventArgs
    {
        /// <summary>
        /// The options are typed as the base PromptOptions, so any prompt kind fits,
        /// PromptDragOptions included; a handler must test the runtime type to reach kind-specific
        /// members.
        /// </summary>
        private PromptOptions m_options;

        internal DraggingEventArgs(PromptOptions options)
        {
            m_options = options;
        }

        public PromptOptions Options
        {
            get { return m_options; }
        }
    }

    public sealed class DraggingEndedEventArgs : EventArgs
    {
        /// <summary>
        /// PromptDragOptions.DoIt returns a PromptPointResult through this base type, so a handler
        /// can cast Result to reach the dragged point.
        /// </summary>
        private PromptResult m_result;

        internal DraggingEndedEventArgs(PromptResult result)
        {
            m_result = result;
        }

        public PromptResult Result
        {
            get { return m_result; }
        }
    }

    /// <summary>
    /// A window message that reached a transient; a handler sets Handled when it consumed it.
    /// </summary>
    public sealed class DeviceInputEventArgs : EventArgs
    {
        private long m_gsMarker;
        private int m_message;
        /// <summary>
        /// WParam is unsigned and LParam signed, both 64 bits wide, matching the signedness of the
        /// Windows WPARAM and LPARAM message parameters.
        /// </summary>
        private ulong m_wParam;
        private long m_lParam;
        /// <summary>
        /// Handled starts false. Every handler of the event shares this object, so the last value
        /// written is the one read afterwards.
        /// </summary>
        private bool m_handled;

        internal DeviceInputEventArgs(long gsMarker, int message, ulong wParam, long lParam)
        {
            m_gsMarker = gsMarker;
            m_message = message;
            m_wParam = wParam;
            m_lParam = lParam;
        }

        public long GraphicsSystemMarker
        {
            get { return m_gsMarker; }
        }

        public int Message
        {
            get { return m_message; }
        }

        public ulong WParam
        {
            get { return m_wParam; }
        }

        public long LParam
        {
            get { return m_lParam; }
        }

        public bool Handled
        {
            get { return m_handled; }
            set { m_handled = value; }
        }
    }

    /// <summary>
    /// A point that reached a transient, with the filter result the handler may change.
    /// </summary>
    public sealed class PointInputEventArgs : EventArgs
    {
        private long m_gsMarker;
        /// <summary>
        /// Both native pointers are stored as given. Nothing in this class frees them or checks
        /// them for null before use.
        /// </summary>
        private unsafe AcEdInputPoint* m_pInput;
        private unsafe AcEdInputPointFilterResult* m_pResult;
        private InputPointContext m_context;
        private bool m_handled;

        internal unsafe PointInputEventArgs(long gsMarker, AcEdInputPoint* input, AcEdInputPointFilterResult* result)
        {
            m_gsMarker = gsMarker;
            m_pInput = input;
            m_pResult = result;
        }

        public long GraphicsSystemMarker
        {
            get { return m_gsMarker; }
        }

        public unsafe InputPointContext Context
        {
            get
            {
                // The context is built on the first read and cached. Later reads return the same
                // object, and if no handler reads Context, none is built.
                if (m_context == null)
                {
                    // The context wraps m_pInput, so it reads the native input point, not a copy
                    // taken when these args were made.
                    m_context = new InputPointContext(m_pInput);
                }
                return m_context;
            }
        }

        /// <summary>
        /// This is a plain field with no link to the native filter result; setting it changes only
        /// this object.
        /// </summary>
        public bool Handled
        {
            get { return m_handled; }
            set { m_handled = value; }
        }
    }
}

/*
 * Wraps the native graphics-system manager: it copies parameters between viewports and View
 * objects, looks up the current views and model for a viewport, acquires and releases graphics
 * kernels, and raises six events. All six events share one native reactor held in m_gsReactor,
 * with one bit per event. An add accessor asks for its bit when its handler list goes from null to
 * non-null, and a remove accessor gives the bit back when the list returns to null. The internal
 * Fire methods invoke a list with this manager as sender and a ViewEventArgs, ViewUpdateEventArgs
 * or plain EventArgs.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using System;

namespace Autodesk.AutoCAD.GraphicsSystem
{
    /// <summary>
    /// Event data carrying one View; the public parameterless constructor leaves View null, so
    /// handlers must allow for a null view.
    /// </summary>
    public sealed class ViewEventArgs : EventArgs
    {
        private View m_view;

        internal ViewEventArgs(View view)
        {
            m_view = view;
        }

        public ViewEventArgs()
        {
        }

        public View View
        {
            get
            {
                return m_view;
            }
        }
    }

    /// <summary>
    /// Like ViewEventArgs but also carries the update flags; the parameterless constructor leaves
    /// View null and the flags at their default zero value.
    /// </summary>
    public sealed class ViewUpdateEventArgs : EventArgs
    {
        private View m_view;
        private ViewUpdateFlags m_viewUpdateFlags;

        internal ViewUpdateEventArgs(View view, ViewUpdateFlags viewUpdateFlags)
        {
            m_view = view;
            m_viewUpdateFlags = viewUpdateFlags;
        }

        public ViewUpdateEventArgs()
        {
        }

        public View View
        {
            get
            {
                return m_view;
            }
        }

        public ViewUpdateFlags viewUpdateFlags
        {
            get
            {
                return m_viewUpdateFlags;
            }
        }
    }

    [Wrapper("AcGsManager")]
    public partial class Manager : DisposableWrapper
    {
        /// <summary>
        /// One handler list per event; a list is null while no handler is attached, and that null
        /// check decides when the matching reactor bit is requested or released.
        /// </summary>
        internal ViewWasCreatedEventHandler m_viewWasCreatedEvent;
        internal ViewToBeDestroyedEventHandler m_viewToBeDestroyedEvent;
        internal ViewToBeUpdatedEventHandler m_viewToBeUpdatedEvent;
        internal ViewWasUpdatedEventHandler m_viewWasUpdatedEvent;
        internal GsToBeUnloadedEventHandler m_gsToBeUnloadedEvent;
        internal ConfigWasModifiedEventHandler m_configWasModifiedEvent;
        /// <summary>
        /// Starts null and is reassigned from the result of AddReactorBit or ReleaseReactorBit
        /// whenever an event bit is requested or released.
        /// </summary>
        internal unsafe CGsReactorImpl* m_gsReactor;

        internal unsafe AcGsManager* GetImpObj()
        {
            void* pImpObj = (void*)UnmanagedObject;
            // Keeps the wrapper reachable until UnmanagedObject has been read.
            GC.KeepAlive(this);
            return (AcGsManager*)pImpObj;
        }

        /// <summary>
        /// Built with autoDelete false; together with the empty DeleteUnmanagedObject, this means
        /// disposing the wrapper never deletes the native manager.
        /// </summary>
        protected internal Manager(IntPtr unmanagedPointer)
            : base(unmanagedPointer, false)
        {
        }

        protected override void DeleteUnmanagedObject()
        {
        }

        /// <summary>
        /// A null view reaches acgsSetViewParameters as a null pointer rather than failing here;
        /// the bool result is turned into 1 or 0 for Interop.CheckBoolean.
        /// </summary>
        public unsafe void SetViewportFromView(int viewportNumber, View view, bool regenRequired, bool rescaleRequired, bool syncRequired)
        {
            // Casting to object makes this a plain reference null test that no == operator defined
            // on View can change.
            AcGsView* pAcGsView = ((object)view == null ? null : (AcGsView*)view.UnmanagedObject.ToPointer());
            Interop.CheckBoolean(Module1.acgsSetViewParameters(viewportNumber, pAcGsView, regenRequired, rescaleRequired, syncRequired) ? 1 : 0);
            GC.KeepAlive(this);
        }

        public void SetViewportFromView(int viewportNumber, View view)
        {
            // Overload that passes false for regen, rescale and sync.
            SetViewportFromView(viewportNumber, view, false, false, false);
        }

        /// <summary>
        /// Works in the opposite direction to SetViewportFromView: the viewport's parameters are
        /// fetched into the caller's view object, with the same null handling and result check.
        /// </summary>
        public unsafe void SetViewFromViewport(View view, int viewportNumber)
        {
            AcGsView* pAcGsView = ((object)view == null ? null : (AcGsView*)view.UnmanagedObject.ToPointer());
            Interop.CheckBoolean(Module1.acgsGetViewParameters(viewportNumber, pAcGsView) ? 1 : 0);
            GC.KeepAlive(this);
        }

        public unsafe View GetCurrentAcGsView(int viewportNumber)
        {
            // A null pointer from the native call means the viewport has no current view, and the
            // method returns null; otherwise a new View wrapper is made around the pointer.
            AcGsView* pView = Module1.acgsGetCurrentAcGsView(viewportNumber);
            View rv = null;
            if (pView != null)
            {
                IntPtr viewPtr = new IntPtr(pView);
                rv = View.Create(viewPtr, false, true);
            }
            GC.KeepAlive(this);
            return rv;
        }

        public unsafe View GetCurrent3dAcGsView(int viewportNumber)
        {
            // Same null-or-wrap handling as GetCurrentAcGsView, applied to the viewport's 3D view.
            AcGsView* pView = Module1.acgsGetCurrent3dAcGsView(viewportNumber);
            View rv = null;
            if (pView != null)
            {
                IntPtr viewPtr = new IntPtr(pView);
                rv = View.Create(viewPtr, false, true);
            }
            GC.KeepAlive(this);
            return rv;
        }

        public unsafe View ObtainAcGsView(int viewportNumber, KernelDescriptor createIfNone)
        {
            AcGsView* pView;
            AcGsKernelDescriptor* pMyCOClass;
            // createIfNone is read without a null check, so passing null throws
            // NullReferenceException before the native call.
            IntPtr opointertempDummy1002 = createIfNone.UnmanagedObject;
            pMyCOClass = (AcGsKernelDescriptor*)opointertempDummy1002.ToPointer();
            pView = Module1.acgsObtainAcGsView(viewportNumber, pMyCOClass);
            View rv = null;
            if (pView != null)
            {
                IntPtr viewPtr = new IntPtr(pView);
                rv = View.Create(viewPtr, false, true);
            }
            GC.KeepAlive(this);
            return rv;
        }

        public unsafe Model GetGsModel(TransientDrawingMode mode, int subDrawingMode, int viewportNumber)
        {
            // Returns null when the native call gives no model; otherwise wraps the pointer with
            // Model.Create.
            AcGsModel* pModel = Module1.acgsGetGsModel(mode, subDrawingMode, viewportNumber);
            Model rv = null;
            if (pModel != null)
            {
                IntPtr modelPtr = new IntPtr(pModel);
                rv = Model.Create(modelPtr, false);
            }
            GC.KeepAlive(this);
            return rv;
        }

        public static unsafe GraphicsKernel AcquireGraphicsKernel(KernelDescriptor desc)
        {
            // A null descriptor returns null without any native call; otherwise the pointer that
            // Module1.dph returns is wrapped in a new GraphicsKernel.
            if (desc != null)
            {
                AcGsKernelDescriptor* pMyCOClass;
                IntPtr opointertemp0 = desc.UnmanagedObject;
                pMyCOClass = (AcGsKernelDescriptor*)opointertemp0.ToPointer();
                IntPtr ptr = new IntPtr(Module1.dph(pMyCOClass));
                return new GraphicsKernel(ptr);
            }
            return null;
        }

        public static unsafe void ReleaseGraphicsKernel(GraphicsKernel kernel)
        {
            // A null kernel is ignored; otherwise its native pointer is passed to Module1.dpg.
            if (kernel != null)
            {
                AcGsGraphicsKernel* pMyCOClass;
                IntPtr opointertemp0 = kernel.UnmanagedObject;
                pMyCOClass = (AcGsGraphicsKernel*)opointertemp0.ToPointer();
                Module1.dpg(pMyCOClass);
            }
        }

        public event ViewWasCreatedEventHandler ViewWasCreated
        {
            add
            {
                // Bit 1 is requested only when the list is still empty, and before the handler is
                // combined in. For example, the first add sees null and calls reactorAddRef(1),
                // while a second add finds a non-null list and skips that call.
                if (m_viewWasCreatedEvent == null)
                {
                    reactorAddRef(1);
                }
                m_viewWasCreatedEvent = (ViewWasCreatedEventHandler)Delegate.Combine(m_viewWasCreatedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                // Removing a handler that was never added leaves the list null and clears the bit
                // again, which changes nothing.
                m_viewWasCreatedEvent = (ViewWasCreatedEventHandler)Delegate.Remove(m_viewWasCreatedEvent, value);
                if (m_viewWasCreatedEvent == null)
                {
                    reactorRelease(1);
                }
            }
        }

        public event ViewToBeDestroyedEventHandler ViewToBeDestroyed
        {
            add
            {
                if (m_viewToBeDestroyedEvent == null)
                {
                    reactorAddRef(2);
                }
                m_viewToBeDestroyedEvent = (ViewToBeDestroyedEventHandler)Delegate.Combine(m_viewToBeDestroyedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                // Delegate.Combine keeps duplicates, so a handler added twice must be removed
                // twice before the list becomes null and bit 2 is released.
                m_viewToBeDestroyedEvent = (ViewToBeDestroyedEventHandler)Delegate.Remove(m_viewToBeDestroyedEvent, value);
                if (m_viewToBeDestroyedEvent == null)
                {
                    reactorRelease(2);
                }
            }
        }

        public event ViewToBeUpdatedEventHandler ViewToBeUpdated
        {
            add
            {
                if (m_viewToBeUpdatedEvent == null)
                {
                    // The two update events use bits 16 and 32, while GsToBeUnloaded and
                    // ConfigWasModified use bits 4 and 8.
                    reactorAddRef(16);
                }
                m_viewToBeUpdatedEvent = (ViewToBeUpdatedEventHandler)Delegate.Combine(m_viewToBeUpdatedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                m_viewToBeUpdatedEvent = (ViewToBeUpdatedEventHandler)Delegate.Remove(m_viewToBeUpdatedEvent, value);
                if (m_viewToBeUpdatedEvent == null)
                {
                    reactorRelease(16);
                }
            }
        }

        public event ViewWasUpdatedEventHandler ViewWasUpdated
        {
            add
            {
                if (m_viewWasUpdatedEvent == null)
                {
                    reactorAddRef(32);
                }
                m_viewWasUpdatedEvent = (ViewWasUpdatedEventHandler)Delegate.Combine(m_viewWasUpdatedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                m_viewWasUpdatedEvent = (ViewWasUpdatedEventHandler)Delegate.Remove(m_viewWasUpdatedEvent, value);
                if (m_viewWasUpdatedEvent == null)
                {
                    reactorRelease(32);
                }
            }
        }

        public event GsToBeUnloadedEventHandler GsToBeUnloaded
        {
            add
            {
                if (m_gsToBeUnloadedEvent == null)
                {
                    reactorAddRef(4);
                }
                m_gsToBeUnloadedEvent = (GsToBeUnloadedEventHandler)Delegate.Combine(m_gsToBeUnloadedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                m_gsToBeUnloadedEvent = (GsToBeUnloadedEventHandler)Delegate.Remove(m_gsToBeUnloadedEvent, value);
                if (m_gsToBeUnloadedEvent == null)
                {
                    reactorRelease(4);
                }
            }
        }

        public event ConfigWasModifiedEventHandler ConfigWasModified
        {
            add
            {
                if (m_configWasModifiedEvent == null)
                {
                    reactorAddRef(8);
                }
                m_configWasModifiedEvent = (ConfigWasModifiedEventHandler)Delegate.Combine(m_configWasModifiedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                m_configWasModifiedEvent = (ConfigWasModifiedEventHandler)Delegate.Remove(m_configWasModifiedEvent, value);
                if (m_configWasModifiedEvent == null)
                {
                    reactorRelease(8);
                }
            }
        }

        /// <summary>
        /// The first event bit creates the graphics reactor and registers it with the native
        /// manager; the reactor forwards only the events whose bits are set, and clearing the last
        /// bit unregisters and frees it.
        /// </summary>
        internal unsafe void reactorAddRef(int bit)
        {
            // The field is passed in and then overwritten with AddReactorBit's result; the lambda,
            // when invoked, hands the reactor and this manager's native pointer from GetImpObj to
            // acgsAddGsReactor.
            m_gsReactor = (CGsReactorImpl*)Module1.AddReactorBit(m_gsReactor, this, bit, r => Module1.acgsAddGsReactor(GetImpObj(), (CGsReactorImpl*)r));
        }

        internal unsafe void reactorRelease(int bit)
        {
            // Mirrors reactorAddRef: the field takes ReleaseReactorBit's result, and the lambda
            // passes the reactor and this manager's native pointer to acgsRemoveGsReactor.
            m_gsReactor = (CGsReactorImpl*)Module1.ReleaseReactorBit(m_gsReactor, bit, r => Module1.acgsRemoveGsReactor(GetImpObj(), (CGsReactorImpl*)r));
        }

        internal void FireViewWasCreated(ViewEventArgs e)
        {
            // Raises the event with this manager as sender; when no handlers are attached the list
            // is null and nothing is called.
            if (m_viewWasCreatedEvent != null)
            {
                m_viewWasCreatedEvent(this, e);
            }
        }

        internal void FireViewToBeDestroyed(ViewEventArgs e)
        {
            if (m_viewToBeDestroyedEvent != null)
            {
                m_viewToBeDestroyedEvent(this, e);
            }
        }

        internal void FireViewToBeUpdated(ViewUpdateEventArgs e)
        {
            if (m_viewToBeUpdatedEvent != null)
            {
                m_viewToBeUpdatedEvent(this, e);
            }
        }

        internal void FireViewWasUpdated(ViewUpdateEventArgs e)
        {
            if (m_viewWasUpdatedEvent != null)
            {
                m_viewWasUpdatedEvent(this, e);
            }
        }

        internal void FireGsToBeUnloaded(EventArgs e)
        {
            // The unload and configuration events send a plain EventArgs, with no view.
            if (m_gsToBeUnloadedEvent != null)
            {
                m_gsToBeUnloadedEvent(this, e);
            }
        }

        internal void FireConfigWasModified(EventArgs e)
        {
            if (m_configWasModifiedEvent != null)
            {
                m_configWasModifiedEvent(this, e);
            }
        }
    }
}

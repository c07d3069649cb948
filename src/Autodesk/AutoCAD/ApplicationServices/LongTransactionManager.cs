/*
 * Exposes the host's long-transaction manager as a managed object with five events for check-out,
 * check-in and abort. Each event keeps its own multicast delegate; adding its first handler turns
 * on that event's reactor bit and removing its last turns it off, so the native reactor is only in
 * play while some event has listeners. The native side reports through the internal Fire methods,
 * which invoke the matching delegate with this object as sender. Instances come only from Create.
 */
using System;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    [Wrapper("AcApLongTransactionManager")]
    public sealed class LongTransactionManager : RXObject
    {
        /// <summary>
        /// Replaced by the return value of every reactorAddRef and reactorRelease call rather than
        /// changed in place.
        /// </summary>
        internal unsafe CLongTransactionReactorImpl* m_pLongTransReactor;

        /// <summary>
        /// Backing delegate for CheckingOut; null means no subscribers, and the accessors use that
        /// null state to decide when to touch the reactor bit. The four fields below do the same
        /// for their events.
        /// </summary>
        internal CheckingOutEventHandler m_pCheckingOutEvent;

        internal LongTransactionEventHandler m_pCheckedOutEvent;

        internal LongTransactionEventHandler m_pCheckingInEvent;

        internal LongTransactionEventHandler m_pCheckedInEvent;

        internal LongTransactionEventHandler m_pAbortedEvent;

        private LongTransactionManager(IntPtr unmanagedPointer)
            : base(unmanagedPointer, false)
        {
        }

        /// <summary>
        /// Wraps the host's long transaction manager.
        /// </summary>
        internal static unsafe LongTransactionManager Create()
        {
            return new LongTransactionManager(new IntPtr(Module1.acapLongTransactionManagerPtr()));
        }

        /// <summary>
        /// GC.KeepAlive keeps the wrapper from being collected, and its finalization from running,
        /// before the pointer has been read.
        /// </summary>
        internal unsafe AcApLongTransactionManager* GetImpObj()
        {
            IntPtr unmanagedObject = base.UnmanagedObject;
            void* result = unmanagedObject.ToPointer();
            GC.KeepAlive(this);
            return (AcApLongTransactionManager*)result;
        }

        public event CheckingOutEventHandler CheckingOut
        {
            add
            {
                // Only the null-to-nonnull transition adds the bit: with two handlers added,
                // reactorAddRef(1) runs once, not twice.
                if (m_pCheckingOutEvent == null)
                {
                    reactorAddRef(1);
                }
                m_pCheckingOutEvent = (CheckingOutEventHandler)Delegate.Combine(m_pCheckingOutEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                // Delegate.Remove returns null once the last handler is gone, and only then is bit
                // 1 released; removing one of two handlers leaves the bit set.
                Delegate val = Delegate.Remove(m_pCheckingOutEvent, value);
                m_pCheckingOutEvent = (CheckingOutEventHandler)val;
                if (val == null)
                {
                    reactorRelease(1);
                }
            }
        }

        /// <summary>
        /// The other four events repeat this pattern with bits 2, 4, 8 and 16; each is a distinct
        /// power of two, so bits of different events never overlap.
        /// </summary>
        public event LongTransactionEventHandler CheckedOut
        {
            add
            {
                if (m_pCheckedOutEvent == null)
                {
                    reactorAddRef(2);
                }
                m_pCheckedOutEvent = (LongTransactionEventHandler)Delegate.Combine(m_pCheckedOutEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                Delegate val = Delegate.Remove(m_pCheckedOutEvent, value);
                m_pCheckedOutEvent = (LongTransactionEventHandler)val;
                if (val == null)
                {
                    reactorRelease(2);
                }
            }
        }

        public event LongTransactionEventHandler CheckingIn
        {
            add
            {
                if (m_pCheckingInEvent == null)
                {
                    reactorAddRef(4);
                }
                m_pCheckingInEvent = (LongTransactionEventHandler)Delegate.Combine(m_pCheckingInEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                Delegate val = Delegate.Remove(m_pCheckingInEvent, value);
                m_pCheckingInEvent = (LongTransactionEventHandler)val;
                if (val == null)
                {
                    reactorRelease(4);
                }
            }
        }

        public event LongTransactionEventHandler CheckedIn
        {
            add
            {
                if (m_pCheckedInEvent == null)
                {
                    reactorAddRef(8);
                }
                m_pCheckedInEvent = (LongTransactionEventHandler)Delegate.Combine(m_pCheckedInEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                Delegate val = Delegate.Remove(m_pCheckedInEvent, value);
                m_pCheckedInEvent = (LongTransactionEventHandler)val;
                if (val == null)
                {
                    reactorRelease(8);
                }
            }
        }

        public event LongTransactionEventHandler Aborted
        {
            add
            {
                if (m_pAbortedEvent == null)
                {
                    reactorAddRef(16);
                }
                m_pAbortedEvent = (LongTransactionEventHandler)Delegate.Combine(m_pAbortedEvent, value);
                GC.KeepAlive(this);
            }
            remove
            {
                Delegate val = Delegate.Remove(m_pAbortedEvent, value);
                m_pAbortedEvent = (LongTransactionEventHandler)val;
                if (val == null)
                {
                    reactorRelease(16);
                }
            }
        }

        /// <summary>
        /// Empty, so disposing or finalizing this wrapper deletes nothing on the host side.
        /// </summary>
        protected sealed override void DeleteUnmanagedObject()
        {
        }

        /// <summary>
        /// The first event bit creates the long-transaction reactor and registers it with the
        /// host; the reactor forwards only the events whose bits are set, and clearing the last
        /// bit unregisters and frees it.
        /// </summary>
        internal unsafe void reactorAddRef(int bit)
        {
            // The lambda is the host registration call AddReactorBit runs for a newly created
            // reactor; storing the result keeps later adds and releases on the same reactor.
            m_pLongTransReactor = (CLongTransactionReactorImpl*)Module1.AddReactorBit(m_pLongTransReactor, this, bit, r => Module1.acapAddLongTransactionReactor((CLongTransactionReactorImpl*)r));
        }

        internal unsafe void reactorRelease(int bit)
        {
            // The lambda supplies the host unregistration call that ReleaseReactorBit can run, and
            // the returned pointer replaces the field.
            m_pLongTransReactor = (CLongTransactionReactorImpl*)Module1.ReleaseReactorBit(m_pLongTransReactor, bit, r => Module1.acapRemoveLongTransactionReactor((CLongTransactionReactorImpl*)r));
        }

        /// <summary>
        /// All handlers share one CheckingOutEventArgs, so after this returns the caller can read
        /// e.IsVetoed to learn whether any handler called Veto.
        /// </summary>
        internal void FireBeginCheckOut(CheckingOutEventArgs e)
        {
            if (m_pCheckingOutEvent != null)
            {
                m_pCheckingOutEvent((object)this, e);
            }
        }

        /// <summary>
        /// With no subscribers the call does nothing; otherwise every handler runs in the order it
        /// was added.
        /// </summary>
        internal void FireEndCheckOut(LongTransactionEventArgs e)
        {
            if (m_pCheckedOutEvent != null)
            {
                m_pCheckedOutEvent((object)this, e);
            }
        }

        internal void FireBeginCheckIn(LongTransactionEventArgs e)
        {
            if (m_pCheckingInEvent != null)
            {
                m_pCheckingInEvent((object)this, e);
            }
        }

        internal void FireEndCheckIn(LongTransactionEventArgs e)
        {
            if (m_pCheckedInEvent != null)
            {
                m_pCheckedInEvent((object)this, e);
            }
        }

        internal void FireAbortLongTransaction(LongTransactionEventArgs e)
        {
            if (m_pAbortedEvent != null)
            {
                m_pAbortedEvent((object)this, e);
            }
        }
    }
}

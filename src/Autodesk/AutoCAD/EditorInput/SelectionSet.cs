using System;
using System.Collections;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Represents an abstract set of selected objects
    /// </summary>

    abstract public partial class SelectionSet : ICollection, IDisposable
    {
        /// <summary>
        /// Returns an object id for each object in this selection set
        /// </summary>

        abstract public Autodesk.AutoCAD.DatabaseServices.ObjectId[] GetObjectIds();

        /// <summary>
        /// These members are required by ICollection
        /// </summary>

        #region ICollection Members

        void ICollection.CopyTo(System.Array array, int index)
        {
            int i;
            // Writes Count elements starting at index, so the array needs Count slots from there.
            // Otherwise SetValue throws.
            for (i = 0; i < Count; i++)
            {
                array.SetValue(this[i], i + index);
            }
        }

        public void CopyTo(SelectedObject[] array, int index)
        {
            int i;
            // Same layout as the ICollection copy: element i goes to slot index + i.
            for (i = 0; i < Count; i++)
            {
                SelectedObject o = (SelectedObject)this[i];
                array[i + index] = o;
            }
        }

        abstract public int Count { get; }

        abstract public IEnumerator GetEnumerator();

        virtual public bool IsSynchronized { get { return false; } }

        /// <summary>
        /// There is no sync object. Callers cannot lock on SyncRoot.
        /// </summary>
        virtual public object SyncRoot { get { return null; } }

        #endregion

        /// <summary>
        /// Returns a SelectedObject for the object in this seleciton set at the given subscript.
        /// </summary>

        abstract public SelectedObject this[int index] { get; }

        /// <summary>
        /// The ObjectARX level ads_name for this selection set.
        /// </summary>

        private AdsName m_adsName;
        internal AdsName GetAdsName()
        {
            // Fetches and caches a copy of the ads_name on first use and registers it with the
            // unmanaged resource tracker. Only name1 is tested, so a name with zero name1 is
            // fetched again on every call.
            if (m_adsName.name1 == 0)
            {
                AdsName ss = this.GetAdsNameCopy();
                m_adsName = ss;
                Application.UnmanagedResources.AddSelectionSet(this, m_adsName);
            }

            return m_adsName;
        }

        /// <summary>
        /// Returns whether our AdsName is empty
        /// </summary>

        internal virtual AdsName GetAdsNameCopy()
        {
            throw new NotImplementedException();
        }

        internal bool IsAdsNameEmpty()
        {
            // Empty means both halves are zero, which is the state doTheRelease leaves behind.
            return (m_adsName.name1 == 0 && m_adsName.name2 == 0);
        }

        protected SelectionSet(AdsName ss)
        {
            m_adsName = ss;
            // An empty name is not registered here. GetAdsName registers it later if a copy is
            // fetched.
            if (!IsAdsNameEmpty())
                Application.UnmanagedResources.AddSelectionSet(this, m_adsName);
        }

        unsafe private void doTheRelease()
        {
            // This must run before the reset below. Once the name is cleared, IsAdsNameEmpty
            // reports true and the registration could no longer be removed. After the reset, a
            // second Dispose does not unregister again.
            if (!IsAdsNameEmpty())
                Application.UnmanagedResources.RemoveSelectionSet(this);
            AdsName empty = new AdsName();
            empty.name1 = 0;
            empty.name2 = 0;
            m_adsName = empty;
        }

        static public SelectionSet FromObjectIds(Autodesk.AutoCAD.DatabaseServices.ObjectId[] ids)
        {
            // A null array yields null rather than a set. An empty array still yields a set.
            if (ids == null)
                return null;
            return new SelectionSetDelayMarshalled(ids);
        }

        public string ToString(IFormatProvider provider)
        {
            StringBuilder sb = new StringBuilder();
            // Elements are joined with no separator, so two objects print as "(" + first + second
            // + ")".
            sb.Append("(");
            for (int i = 0; i < Count; i++)
            {
                SelectedObject o = (SelectedObject)this[i];
                sb.Append(o.ToString(provider));
            }
            sb.Append(")");
            String s = sb.ToString();
            // Keeps this object reachable until the whole string has been built from its elements.
            GC.KeepAlive(this);
            return s;
        }

        public override string ToString()
        {
            return ToString((IFormatProvider)null);
        }

        #region IDisposable Members

        virtual protected void Dispose(bool A_0) 
        {
            // The native name is released only on the true path from Dispose(). With false,
            // nothing is released here.
            if (A_0)
                doTheRelease();
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Represents a selection set passed by a selection handler
    /// </summary>

    sealed internal partial class SelectionSetEventContextMarshalled : SelectionSet
    {
        unsafe private AcEdSelectionSetService* m_selSetService;
        private ObjectId[] m_ids;
        private bool m_bIsSubSelectionIndex;

        unsafe internal SelectionSetEventContextMarshalled(AcEdSelectionSetService* service, AdsNameList* selectionSet, bool isSubSelectionIndex)
            : base(new AdsName())
        {
            throw new NotImplementedException();
        }

        private void doTheRelease()
        {
        }

        /// <summary>
        /// Returns a count of how many objects are in this selection set.
        /// </summary>

        override public int Count
        {
            get
            {
                // The count always equals the length of the id array.
                return m_ids.Length;
            }
        }

        #region ICollection Members

        public override IEnumerator GetEnumerator()
        {
            return new SelectedObjectEnumerator(this);
        }

        public override ObjectId[] GetObjectIds()
        {
            return m_ids;
        }

        public override SelectedObject this[int index]
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        protected override void Dispose(bool A_0)
        {
            if (A_0)
                doTheRelease();
            base.Dispose(A_0);
        }
    }


    /// <summary>
    /// Represents a selection set returned by a complicated selection prompt method
    /// </summary>

    public sealed class PromptSelectionResult
    {
        private PromptStatus m_status;
        private SelectionSet m_value;

        private void CommonInit(int retcode)
        {
            // Any return code not listed below maps to Error.
            m_status = PromptStatus.Error;
            switch (retcode)
            {
                case Interop.RTCAN: m_status = PromptStatus.Cancel; break;
                case Interop.RTNORM: m_status = PromptStatus.OK; break;
                case Interop.RTNONE: m_status = PromptStatus.None; break;
                // This return code maps to Modeless.
                case 5027: m_status = PromptStatus.Modeless; break;
            }
        }

        unsafe internal PromptSelectionResult(int retcode, AdsNameList* ss)
        {
            CommonInit(retcode);
            // A set is created only on RTNORM. For every other status, Value stays null.
            if (retcode == Interop.RTNORM)
                m_value = new SelectionSetDelayMarshalled(ss);
        }

        unsafe internal PromptSelectionResult(int retcode, SSet* ss)
        {
            CommonInit(retcode);
            if (retcode == Interop.RTNORM)
            {
                // ss is freed on the next line, so the set must be built from it before that.
                m_value = new SelectionSetDelayMarshalled((long*)ss);
                Core.ObjectARXHeapManagedBlockHandle.FreeInboundMachineObject((void*)ss);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the status of this prompt selection result.
        /// </summary>

        public PromptStatus Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// Returns the value of this prompt selection result, which is of course a SelectionSet.
        /// </summary>

        public SelectionSet Value
        {
            get
            {
                return m_value;
            }
        }

        public string ToString(IFormatProvider provider)
        {
            object[] args = new object[2];
            args[0] = m_status;
            args[1] = m_value;
            // String.Format writes a null value as empty text, so a cancelled prompt prints as
            // "(Cancel,)".
            string ret = String.Format(provider, "({0},{1})", args);
            GC.KeepAlive(this);
            return ret;
        }

        public override sealed string ToString()
        {
            return ToString((IFormatProvider)null);
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// A selection set whose members are read from the host only when first asked for.
    /// </summary>
    sealed internal class SelectionSetDelayMarshalled : SelectionSet
    {
        internal SelectionSetDelayMarshalled(ObjectId[] ids)
            : base(new AdsName())
        {
            throw new NotImplementedException();
        }

        unsafe internal SelectionSetDelayMarshalled(AdsNameList* ss)
            : base(new AdsName())
        {
            throw new NotImplementedException();
        }

        unsafe internal SelectionSetDelayMarshalled(long* ss)
            : base(new AdsName())
        {
            throw new NotImplementedException();
        }

        public override int Count
        {
            get { throw new NotImplementedException(); }
        }

        public override IEnumerator GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public override ObjectId[] GetObjectIds()
        {
            throw new NotImplementedException();
        }

        public override SelectedObject this[int index]
        {
            get { throw new NotImplementedException(); }
        }
    }

    /// <summary>
    /// Frees a native selection set when disposed.
    /// </summary>
    internal sealed class DisposableSelectionSet : IDisposable
    {
        internal DisposableSelectionSet(AdsName ss)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}

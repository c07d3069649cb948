using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Geometry;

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
        /// Asks the host for a new native set holding this set's objects and returns its name;
        /// the caller owns the name.
        /// </summary>

        unsafe internal AdsName GetAdsNameCopy()
        {
            AdsName ss;
            Interop.CheckAds(Module1.acedSSAdd(null, null, &ss));
            foreach (ObjectId id in GetObjectIds())
            {
                AdsName entity = new AdsName();
                entity.name1 = (long)id.OldIdPtr;
                Interop.CheckAds(Module1.acedSSAdd(&entity, &ss, &ss));
            }
            GC.KeepAlive(this);
            return ss;
        }

        /// <summary>
        /// Reads the host's description of a set's members, one list a member: (method id marker
        /// (kind point direction)...), and frees it. The pick points tell where a pick, window,
        /// crossing or fence selected the member.
        /// </summary>

        unsafe internal static SelectedObject[] ReadMembers(resbuf* chain)
        {
            TypedValue[] values = Marshaler.ResbufToTypedValues(new IntPtr(chain));
            Module1.acutRelRb(chain);
            List<SelectedObject> members = new List<SelectedObject>();
            for (int i = 0; i < values.Length; i++)
            {
                SelectionMethod method = (SelectionMethod)(short)values[i + 1].Value;
                ObjectId id = (ObjectId)values[i + 2].Value;
                IntPtr marker = new IntPtr(Convert.ToInt64(values[i + 3].Value));
                List<PickPointDescriptor> points = new List<PickPointDescriptor>();
                for (i += 4; values[i].TypeCode == (short)LispDataType.ListBegin; i += 5)
                {
                    points.Add(new PickPointDescriptor((PickPointKind)(short)values[i + 1].Value, (Point3d)values[i + 2].Value, (Point3d)values[i + 3].Value - Point3d.Origin));
                }
                switch (method)
                {
                    case SelectionMethod.PickPoint:
                        members.Add(new PickPointSelectedObject(id, method, marker, points[0]));
                        break;
                    case SelectionMethod.Window:
                    case SelectionMethod.Crossing:
                        CrossingOrWindowSelectedObject area = new CrossingOrWindowSelectedObject(id, method, marker);
                        area.SetPickPoints(points.ToArray());
                        members.Add(area);
                        break;
                    case SelectionMethod.Fence:
                        members.Add(new FenceSelectedObject(id, method, marker, points.ToArray()));
                        break;
                    default:
                        members.Add(new SelectedObject(id, method, marker));
                        break;
                }
            }
            return members.ToArray();
        }

        /// <summary>
        /// Returns whether our AdsName is empty
        /// </summary>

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

        private SelectedObject[] m_objects;

        /// <summary>
        /// The members are read at once: the host's list lasts only as long as the event.
        /// </summary>
        unsafe internal SelectionSetEventContextMarshalled(AcEdSelectionSetService* service, AdsNameList* selectionSet, bool isSubSelectionIndex)
            : base(new AdsName())
        {
            m_selSetService = service;
            m_bIsSubSelectionIndex = isSubSelectionIndex;
            resbuf* chain;
            Interop.CheckAds(Module1.acedSSNameX(&chain, selectionSet));
            m_objects = ReadMembers(chain);
            m_ids = Array.ConvertAll(m_objects, o => o.ObjectId);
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
            get { return m_objects[index]; }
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
        private SelectedObject[] m_objects;

        /// <summary>
        /// A set of the given objects, each selected without graphics; the host gets a native
        /// set for it only if one is asked for (GetAdsName).
        /// </summary>
        internal SelectionSetDelayMarshalled(ObjectId[] ids)
            : base(new AdsName())
        {
            m_objects = Array.ConvertAll(ids, id => new SelectedObject(id, SelectionMethod.NonGraphical, IntPtr.Zero));
        }

        /// <summary>
        /// A list the host lends for the length of a call: its members are read at once.
        /// </summary>
        unsafe internal SelectionSetDelayMarshalled(AdsNameList* ss)
            : base(new AdsName())
        {
            resbuf* chain;
            Interop.CheckAds(Module1.acedSSNameX(&chain, ss));
            m_objects = ReadMembers(chain);
        }

        /// <summary>
        /// A native set by its ads name: this set owns the name, and its members are read from
        /// the host on first use.
        /// </summary>
        unsafe internal SelectionSetDelayMarshalled(long* ss)
            : base(*(AdsName*)ss)
        {
        }

        unsafe private SelectedObject[] Members()
        {
            if (m_objects == null)
            {
                AdsName ss = GetAdsName();
                resbuf* chain;
                Interop.CheckAds(Module1.acedSSNameX(&chain, &ss));
                m_objects = ReadMembers(chain);
            }
            return m_objects;
        }

        public override int Count
        {
            get { return Members().Length; }
        }

        public override IEnumerator GetEnumerator()
        {
            return new SelectedObjectEnumerator(this);
        }

        public override ObjectId[] GetObjectIds()
        {
            return Array.ConvertAll(Members(), o => o.ObjectId);
        }

        public override SelectedObject this[int index]
        {
            get { return Members()[index]; }
        }
    }

    /// <summary>
    /// Frees a native selection set when disposed.
    /// </summary>
    internal sealed class DisposableSelectionSet : IDisposable
    {
        private AdsName m_ss;

        internal DisposableSelectionSet(AdsName ss)
        {
            m_ss = ss;
        }

        /// <summary>
        /// The name is freed once; later calls do nothing.
        /// </summary>
        unsafe public void Dispose()
        {
            AdsName ss = m_ss;
            m_ss = new AdsName();
            if (ss.name1 != 0)
                Module1.acedSSFree(&ss);
        }
    }
}

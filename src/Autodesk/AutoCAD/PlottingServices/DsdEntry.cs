/*
 * Wraps a single native sheet entry of a publish job. Each text field is read through GetImpObj
 * and copied from the native characters into a new managed string, with GC.KeepAlive after each
 * native call so the wrapper cannot be collected while its pointer is in use. Copy creates a
 * separately owned native entry and copies this entry's state into it.
 */
using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    using Autodesk.AutoCAD.Runtime;

    [Wrapper("AcPlDSDEntry")]
    public sealed partial class DsdEntry : RXObject
    {
        internal unsafe AcPlDSDEntry* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AcPlDSDEntry* impObj = (AcPlDSDEntry*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }
        /// <summary>
        /// Creates and owns a new native entry; Copy uses it as its destination.
        /// </summary>
        private unsafe DsdEntry()
            : base(new IntPtr(AcPlDSDEntry.acplDSDEntryCreate()), true)
        {
        }


        /// <summary>
        /// DsdEntryCollectionEnumerator uses this with autoDelete false, because its entries point
        /// into the collection's native array and must not be deleted through this wrapper.
        /// </summary>
        internal DsdEntry(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public unsafe string DwgName
        {
            get
            {
                // The managed string is a copy, so later changes to the native entry do not show
                // up in it.
                string result = new string(AcPlDSDEntry.acplDSDEntryDwgName(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string Layout
        {
            get
            {
                string result = new string(AcPlDSDEntry.acplDSDEntryLayout(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string Title
        {
            get
            {
                string result = new string(AcPlDSDEntry.acplDSDEntryTitle(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string Nps
        {
            get
            {
                string result = new string(AcPlDSDEntry.acplDSDEntryNps(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string NpsSourceDwg
        {
            get
            {
                string result = new string(AcPlDSDEntry.acplDSDEntryNpsSourceDwg(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string OriginalSheetPath
        {
            get
            {
                string result = new string(AcPlDSDEntry.acplDSDEntryOriginalSheetPath(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string TraceSession
        {
            get
            {
                string result = new string(AcPlDSDEntry.acplDSDEntryTraceSession(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe DsdEntry Copy()
        {
            // The new wrapper owns a native entry of its own rather than a slot in a collection's
            // array.
            DsdEntry target = new DsdEntry();
            AcPlDSDEntry* obj = GetImpObj();
            AcPlDSDEntry.acplDSDEntryCopy(target.GetImpObj(), obj);
            GC.KeepAlive(this);
            return target;
        }
    }
}

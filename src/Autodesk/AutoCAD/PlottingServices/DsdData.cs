/*
 * Exposes a native publish-job description through managed properties: each accessor fetches the
 * raw native pointer with GetImpObj, calls the matching native function and converts the result.
 * Native character buffers are copied into managed strings, and unsigned counts and native enums
 * are cast to their managed forms. Every accessor ends with GC.KeepAlive(this), so the wrapper
 * stays reachable until the native call has returned. Entries reach the native object through
 * SetDsdEntryCollection, and Copy duplicates the native state into a newly created object that its
 * own wrapper owns.
 */
using System;

namespace Autodesk.AutoCAD.PlottingServices
{
    using Autodesk.AutoCAD.Runtime;

    [Wrapper("AcPlDSDData")]
    public sealed partial class DsdData : RXObject
    {
        /// <summary>
        /// Reads the wrapped address and reinterprets it as the native type. The KeepAlive keeps
        /// the wrapper reachable until the address has been read, and callers repeat it after using
        /// the pointer for the same reason.
        /// </summary>
        internal unsafe AcPlDSDData* GetImpObj()
        {
            IntPtr unmanagedPtr = UnmanagedObject;
            AcPlDSDData* impObj = (AcPlDSDData*)unmanagedPtr.ToPointer();
            GC.KeepAlive(this);
            return impObj;
        }
        /// <summary>
        /// Creates a fresh native object and passes autoDelete true, so this wrapper owns it; Copy
        /// uses this constructor to get its destination.
        /// </summary>
        private unsafe DsdData()
            : base(new IntPtr(AcPlDSDData.acplDSDDataCreate()), true)
        {
        }


        /// <summary>
        /// Wraps an existing native object and hands autoDelete to the base wrapper, which decides
        /// from it whether disposal deletes the native object.
        /// </summary>
        internal DsdData(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public unsafe string ProjectPath
        {
            get
            {
                // new string(char*) copies the null-terminated native text into a managed string,
                // so the result stays usable after the native buffer changes or goes away; the
                // other string properties work the same way.
                string result = new string(AcPlDSDData.acplDSDDataProjectPath(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string DestinationName
        {
            get
            {
                string result = new string(AcPlDSDData.acplDSDDataDestinationName(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe void SetDsdEntryCollection(DsdEntryCollection entries)
        {
            // The collection's native pointer is handed over. A null argument throws
            // NullReferenceException when GetImpObj is called on it, before any native call is
            // made.
            AcPlDSDData.acplDSDDataSetDsdEntryCollection(GetImpObj(), entries.GetImpObj());
            GC.KeepAlive(this);
        }

        public unsafe SheetType SheetType
        {
            get
            {
                // The native and managed SheetType enums are converted by numeric value in both
                // directions, so their member values must stay aligned.
                AcPlDSDEntry.SheetType result = AcPlDSDData.acplDSDDataSheetType(GetImpObj());
                GC.KeepAlive(this);
                return (SheetType)result;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetSheetType(GetImpObj(), (AcPlDSDEntry.SheetType)value);
                GC.KeepAlive(this);
            }
        }

        public unsafe string Password
        {
            get
            {
                string result = new string(AcPlDSDData.acplDSDDataPassword(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe int MajorVersion
        {
            get
            {
                // The native count is unsigned, and in the default unchecked context the cast maps
                // values above int.MaxValue to negatives, e.g. 4294967295 reads back as -1.
                uint result = AcPlDSDData.acplDSDDataMajorVersion(GetImpObj());
                GC.KeepAlive(this);
                return (int)result;
            }
            set
            {
                // A negative value wraps when cast to uint, so setting -1 stores 4294967295
                // natively.
                AcPlDSDData.acplDSDDataSetMajorVersion(GetImpObj(), (uint)value);
                GC.KeepAlive(this);
            }
        }

        public unsafe int MinorVersion
        {
            get
            {
                uint result = AcPlDSDData.acplDSDDataMinorVersion(GetImpObj());
                GC.KeepAlive(this);
                return (int)result;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetMinorVersion(GetImpObj(), (uint)value);
                GC.KeepAlive(this);
            }
        }

        public unsafe string SheetSetName
        {
            get
            {
                string result = new string(AcPlDSDData.acplDSDDataSheetSetName(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe int NoOfCopies
        {
            get
            {
                // Uses the same unsigned-to-int conversion as MajorVersion, so a copy count of 0
                // reads as 0 and only values above int.MaxValue turn negative.
                uint result = AcPlDSDData.acplDSDDataNoOfCopies(GetImpObj());
                GC.KeepAlive(this);
                return (int)result;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetNoOfCopies(GetImpObj(), (uint)value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool IsSheetSet
        {
            get
            {
                int result;
                // The 0/1 detour returns exactly the native flag; the same shape repeats in the
                // other boolean getters.
                if (!AcPlDSDData.acplDSDDataIsSheetSet(GetImpObj()))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return result != 0;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetIsSheetSet(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool IsHomogeneous
        {
            get
            {
                int result;
                if (!AcPlDSDData.acplDSDDataIsHomogeneous(GetImpObj()))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return result != 0;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetIsHomogeneous(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool PlotStampOn
        {
            get
            {
                int result;
                if (!AcPlDSDData.acplDSDDataPlotStampOn(GetImpObj()))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return result != 0;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetPlotStampOn(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool PromptForDwfName
        {
            get
            {
                int result;
                if (!AcPlDSDData.acplDSDDataPromptForDwfName(GetImpObj()))
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
                GC.KeepAlive(this);
                return result != 0;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetPromptForDwfName(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe string SelectionSetName
        {
            get
            {
                string result = new string(AcPlDSDData.acplDSDDataSelectionSetName(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string CategoryName
        {
            get
            {
                string result = new string(AcPlDSDData.acplDSDDataCategoryName(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe string LogFilePath
        {
            get
            {
                string result = new string(AcPlDSDData.acplDSDDataLogFilePath(GetImpObj()));
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Builds a new options object on every read, each holding this DsdData, so two reads
        /// return different instances.
        /// </summary>
        public Dwf3dOptions Dwf3dOptions => new Dwf3dOptions(this);

        public unsafe bool InitializeLayouts
        {
            get
            {
                bool result = AcPlDSDData.acplDSDDataInitializeLayouts(GetImpObj());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                AcPlDSDData.acplDSDDataSetInitializeLayouts(GetImpObj(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe DsdData Copy()
        {
            // Allocates an owned native object, then copies this object's native state into it;
            // the destination pointer is the first argument to the native copy.
            DsdData target = new DsdData();
            AcPlDSDData* obj = GetImpObj();
            AcPlDSDData.acplDSDDataCopy(target.GetImpObj(), obj);
            // Keeps the source wrapper reachable until the native copy has finished reading from
            // it.
            GC.KeepAlive(this);
            return target;
        }
    }
}

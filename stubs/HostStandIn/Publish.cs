// Stand-in host: publishing. PUBLISH publishes the active drawing's layouts as a sheet set to one
// multi-sheet DWF file: it builds the sheet-set (DSD) data, opens the publish options dialog (the
// publish UI reactors hear of it), then tells the publish and metadata reactors the notifications
// of a publish job around the plot of each sheet, and ends the job as completed or, when the input
// cancels the plot, as aborted. Nothing is written. The sheet-set data, its entries and the
// job's record are plain records.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.Publishing;

namespace HostStandIn
{
    /// <summary>A sheet of a sheet set: the drawing and layout it comes from.</summary>
    internal sealed class HostDsdEntry : INativeObject
    {
        public string ClassName => "AcPlDSDEntry";

        public string DwgName;
        public string Layout;
        public string Title;
        public string Nps;
        public string NpsSourceDwg;
        public string OriginalSheetPath;
        public string TraceSession;

        internal HostDsdEntry Copy() => (HostDsdEntry)MemberwiseClone();
    }

    /// <summary>A sheet set's data, as a DSD file holds it, and its sheets.</summary>
    internal sealed class HostDsdData : INativeObject
    {
        public string ClassName => "AcPlDSDData";

        public string ProjectPath;
        public string DestinationName;
        public string Password;
        public string SheetSetName;
        public string SelectionSetName;
        public string CategoryName;
        public string LogFilePath;
        public uint MajorVersion;
        public uint MinorVersion;
        public uint NoOfCopies;
        public bool IsSheetSet;
        public bool IsHomogeneous;
        public bool PlotStampOn;
        public bool PromptForDwfName;
        public bool InitializeLayouts;
        public AcPlDSDEntry.SheetType SheetType;

        public List<HostDsdEntry> Entries { get; set; } = new List<HostDsdEntry>();
    }

    /// <summary>The host's record of a publish job: where it is and what it publishes to.</summary>
    internal sealed class HostPublishInfo : INativeObject
    {
        public string ClassName => "AcPublishReactorInfo";

        public IntPtr Data;
        public IntPtr Entry;
        public IntPtr Logger;
        public IntPtr Database;
        public bool InBackground;
        public string UniqueId;
        public string DwfFileName;
        public string DwfPassword;
        public string TemporaryDwfFileName;
        public bool IsMultiSheetDwf;
        /// <summary>The sheet's plot settings: unrotated paper in millimetres, the plot type by layout.</summary>
        public int Rotation;
        public int PaperUnit;
        public int PlotType;
        public HostEntity Entity;
    }

    public static unsafe partial class Host
    {
        internal const string PublishReactors = "Publish";
        internal const string PublishUIReactors = "PublishUI";
        internal const string DmmReactors = "DwfMetadataManager";

        private static readonly bool s_publishBuiltIn = RegisterBuiltIn("PUBLISH", Publish);

        /// <summary>Publishes the active drawing to the named DWF file, or to one named after the drawing.</summary>
        private static void Publish(string fileName)
        {
            if (s_active == null)
            {
                return;
            }
            HostDsdData data = SheetSet(s_active, fileName ?? Path.ChangeExtension(s_active.FileName, ".dwf"));
            HostPublishInfo job = new HostPublishInfo
            {
                Data = Native.Alloc(data),
                Logger = Native.Alloc(new HostPlotRecord("AcPlPlotLogger")),
                Database = s_active.Database.Pointer,
                DwfFileName = data.DestinationName,
                DwfPassword = data.Password,
                TemporaryDwfFileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(data.DestinationName)),
                IsMultiSheetDwf = data.SheetType == AcPlDSDEntry.SheetType.kMultiDWF,
                PaperUnit = (int)Autodesk.AutoCAD.DatabaseServices.PlotPaperUnit.Millimeters,
            };
            IntPtr info = Native.Alloc(job);
            try
            {
                Notify(PublishUIReactors, r =>
                {
                    IUnknown* dialog = null;
                    Module1.OnPublishUIAttach((MgPublishUIReactor*)r, &dialog, (AcPublishUIReactorInfo*)info);
                });
                Notify(PublishReactors, r => Module1.OnPublishBeforeJob((MgPublishReactor*)r, (AcPublishBeforeJobInfo*)info));
                Notify(PublishReactors, r => Module1.OnPublishBeginJob((MgPublishReactor*)r, (AcPublishBeginJobInfo*)info));
                if (Plot(data.DestinationName, (i, page) => PublishSheet(job, info, data.Entries[i], page)))
                {
                    Notify(PublishReactors, r => Module1.OnPublishAggregation((MgPublishReactor*)r, (AcPublishAggregationInfo*)info));
                    // Completed, failed and cancelled are the end of a job that went through: about
                    // to end, about to move the file, ended.
                    Notify(PublishReactors, r => Module1.OnPublishJobCompleted((MgPublishReactor*)r, (AcPublishReactorInfo*)info));
                    Notify(PublishReactors, r => Module1.OnPublishJobFailed((MgPublishReactor*)r, (AcPublishReactorInfo*)info));
                    Notify(PublishReactors, r => Module1.OnPublishJobCancelled((MgPublishReactor*)r, (AcPublishReactorInfo*)info));
                    s_output.WriteLine("Published " + data.Entries.Count + " sheets to " + data.DestinationName + ".");
                }
                else
                {
                    Notify(PublishReactors, r => Module1.OnPublishJobAborted((MgPublishReactor*)r, (AcPublishReactorInfo*)info));
                }
            }
            finally
            {
                Native.Delete(info);
                Native.Delete(job.Logger);
                Native.Delete(job.Data);
            }
        }

        /// <summary>A sheet begins: the publish reactors hear of it, the metadata reactors of the sheet and its entities.</summary>
        private static void PublishSheet(HostPublishInfo job, IntPtr info, HostDsdEntry entry, HostPlotPage page)
        {
            job.Entry = Native.Alloc(entry);
            job.UniqueId = entry.Title;
            job.PlotType = (int)(page.Layout == "Model" ? Autodesk.AutoCAD.DatabaseServices.PlotType.Extents : Autodesk.AutoCAD.DatabaseServices.PlotType.Layout);
            Notify(PublishReactors, r => Module1.OnPublishSheet((MgPublishReactor*)r, (AcPublishSheetInfo*)info));
            Notify(DmmReactors, r => Module1.OnDmmSheetAdded((MgDwfMetadataManagerReactor*)r, (AcDMMSheetReactorInfo*)info));
            foreach (HostEntity entity in page.Entities)
            {
                job.Entity = entity;
                job.UniqueId = entity.Id.ToString("X");
                Notify(DmmReactors, r => Module1.OnDmmEntityAdded((MgDwfMetadataManagerReactor*)r, (AcDMMEntityReactorInfo*)info));
                Notify(DmmReactors, r => Module1.OnDmmEntityModified((MgDwfMetadataManagerReactor*)r, (AcDMMEntityReactorInfo*)info));
            }
            Notify(DmmReactors, r => Module1.OnDmmSheetModified((MgDwfMetadataManagerReactor*)r, (AcDMMSheetReactorInfo*)info));
            Native.Delete(job.Entry);
        }

        /// <summary>The sheet set of a drawing: one sheet a layout, published to one multi-sheet DWF.</summary>
        private static HostDsdData SheetSet(HostDocument document, string destination)
        {
            string name = Path.GetFileNameWithoutExtension(document.FileName);
            HostDsdData data = new HostDsdData
            {
                ProjectPath = Path.GetDirectoryName(document.FileName),
                DestinationName = destination,
                Password = "",
                SheetSetName = name,
                SelectionSetName = "",
                CategoryName = "",
                LogFilePath = "",
                MajorVersion = 1,
                MinorVersion = 1,
                NoOfCopies = 1,
                IsSheetSet = true,
                IsHomogeneous = true,
                SheetType = AcPlDSDEntry.SheetType.kMultiDWF,
            };
            foreach (string layout in document.Database.Layouts)
            {
                data.Entries.Add(new HostDsdEntry { DwgName = document.FileName, Layout = layout, Title = name + "-" + layout, Nps = "", NpsSourceDwg = "", OriginalSheetPath = document.FileName, TraceSession = "" });
            }
            return data;
        }
    }
}

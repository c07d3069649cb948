/*
 * Subscribes and unsubscribes one fixed set of handlers on the Publisher's events; each handler
 * logs the event with selected arguments. The AboutToBeginPublishing handler also records a
 * description of the job's DsdData and of a modified copy of it. The tests run PUBLISH scripts
 * through HostSession, replace the per-session sheet set name with "drawing", and compare the
 * logs. The Publish helper unwatches in a finally inside the session. Log, Data and Copy are
 * static, and Data must come from a publish in the same test before SheetSetName can read it.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Publishing;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.PublishCommands))]

namespace ManagedApi.Tests
{
    public class PublishCommands
    {
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// Set by OnBegin to the job's DsdData description. SheetSetName splits this string.
        /// </summary>
        public static string Data;
        /// <summary>
        /// The copy's description, then " / ", then the original's description read after the copy
        /// was changed. This lets the test check that editing the copy left the original alone.
        /// </summary>
        public static string Copy;

        [CommandMethod("TESTPUBWATCH")]
        public static void Watch() => Subscribe(true);

        [CommandMethod("TESTPUBUNWATCH")]
        public static void Unwatch() => Subscribe(false);

        private static void Subscribe(bool add)
        {
            Publisher p = Application.Publisher;
            // Without a publisher, Watch and Unwatch do nothing.
            if (p == null)
            {
                return;
            }
            if (add)
            {
                p.InitPublishOptionsDialog += OnOptions;
                p.AboutToBeginBackgroundPublishing += OnBackground;
                p.AboutToBeginPublishing += OnBegin;
                p.BeginPublishingSheet += OnSheet;
                p.BeginSheet += OnBeginSheet;
                p.BeginEntity += OnBeginEntity;
                p.EndEntity += OnEndEntity;
                p.EndSheet += OnEndSheet;
                p.BeginAggregation += OnAggregation;
                p.AboutToEndPublishing += OnAboutToEnd;
                p.AboutToMoveFile += OnMoveFile;
                p.EndPublish += OnEnd;
                p.CancelledOrFailedPublishing += OnCancelled;
                // Returns so that the add path does not fall through to the removals below.
                return;
            }
            p.InitPublishOptionsDialog -= OnOptions;
            p.AboutToBeginBackgroundPublishing -= OnBackground;
            p.AboutToBeginPublishing -= OnBegin;
            p.BeginPublishingSheet -= OnSheet;
            p.BeginSheet -= OnBeginSheet;
            p.BeginEntity -= OnBeginEntity;
            p.EndEntity -= OnEndEntity;
            p.EndSheet -= OnEndSheet;
            p.BeginAggregation -= OnAggregation;
            p.AboutToEndPublishing -= OnAboutToEnd;
            p.AboutToMoveFile -= OnMoveFile;
            p.EndPublish -= OnEnd;
            p.CancelledOrFailedPublishing -= OnCancelled;
        }

        /// <summary>
        /// Logs the sheet set name and the background flag. A normal run expects the drawing's name
        /// and False.
        /// </summary>
        private static void OnOptions(object sender, PublishUIEventArgs e) => Log.Add("Options " + e.DsdData.SheetSetName + " " + e.JobWillPublishInBackground);
        private static void OnBackground(object sender, AboutToBeginBackgroundPublishingEventArgs e) => Log.Add("Background " + e.JobWillPublishInBackground);
        private static void OnBegin(object sender, AboutToBeginPublishingEventArgs e)
        {
            Log.Add("Begin " + (e.PlotLogger != null));
            Data = Describe(e.DsdData);
            // The copy gets 3 copies, IsSheetSet false and SinglePdf. The test expects the
            // original still to read "1 True MultiDwf".
            DsdData copy = e.DsdData.Copy();
            copy.NoOfCopies = 3;
            copy.IsSheetSet = false;
            copy.SheetType = SheetType.SinglePdf;
            Copy = Describe(copy) + " / " + Describe(e.DsdData);
        }
        private static void OnSheet(object sender, BeginPublishingSheetEventArgs e)
        {
            DsdEntry entry = e.DsdEntry.Copy();
            // Logs the layout, the title, the drawing's file name, and whether UniqueId equals the
            // title. The expected entries show titles as "<sheet set>-<layout>" and a .txt drawing
            // file.
            Log.Add("Sheet " + entry.Layout + " " + entry.Title + " " + Path.GetFileName(entry.DwgName) + " " + (e.UniqueId == entry.Title));
        }
        private static void OnBeginSheet(object sender, PublishSheetEventArgs e) => Log.Add("BeginSheet " + e.PlotType + " " + e.PlotPaperUnit + " " + (e.Database != null));
        /// <summary>
        /// Logs the entity's type name and layer and the cancelled flag: DBPoint on "0" for Model
        /// and Line on "walls" for Layout1.
        /// </summary>
        private static void OnBeginEntity(object sender, PublishEntityEventArgs e) => Log.Add("BeginEntity " + e.Entity.GetType().Name + " " + e.Entity.Layer + " " + e.IsCancelled);
        private static void OnEndEntity(object sender, PublishEntityEventArgs e) => Log.Add("EndEntity " + e.Entity.GetType().Name);
        private static void OnEndSheet(object sender, PublishSheetEventArgs e) => Log.Add("EndSheet");
        private static void OnAggregation(object sender, BeginAggregationEventArgs e) => Log.Add("Aggregation " + e.DwfFileName + " " + (e.PlotLogger != null));
        private static void OnAboutToEnd(object sender, PublishEventArgs e) => Log.Add("AboutToEnd " + e.DwfFileName + " " + e.IsMultiSheetDwf);
        private static void OnMoveFile(object sender, PublishEventArgs e) => Log.Add("MoveFile " + Path.GetFileName(e.TemporaryDwfFileName));
        private static void OnEnd(object sender, PublishEventArgs e) => Log.Add("End");
        private static void OnCancelled(object sender, PublishEventArgs e) => Log.Add("CancelledOrFailed " + e.DwfFileName);

        /// <summary>
        /// Joins the fields with single spaces, for example "out.dwf &lt;name&gt; 1 True MultiDwf 1
        /// 1". SheetSetName then takes field 1, which works only while the destination contains no
        /// spaces.
        /// </summary>
        private static string Describe(DsdData d) => string.Join(" ", d.DestinationName, d.SheetSetName, d.NoOfCopies, d.IsSheetSet, d.SheetType, d.MajorVersion, d.MinorVersion);
    }

    public class PublishTests
    {
        private static string Publish(string script)
        {
            PublishCommands.Log.Clear();
            // Model holds a point on "0" and Layout1 holds a line on "walls", giving two sheets in
            // that order.
            using (var session = new HostSession(script, "POINT 0 1,2 Model\nLINE walls 0,0 5,5 Layout1\n"))
            {
                // Unwatch runs inside the using, before the session is disposed, even when Run
                // throws.
                try
                {
                    return session.Run();
                }
                finally
                {
                    PublishCommands.Unwatch();
                }
            }
        }

        [Fact]
        public void PublishRaisesTheJobsEventsInOrderWithOneSheetPairPerLayout()
        {
            string transcript = Publish("TESTPUBWATCH\nPUBLISH out.dwf\n\n\n");
            Assert.Equal(new[]
            {
                "Options drawing False",
                "Background False",
                "Begin True",
                "Sheet Model drawing-Model drawing.txt True",
                "BeginSheet Extents Millimeters True",
                "BeginEntity DBPoint 0 False",
                "EndEntity DBPoint",
                "EndSheet",
                "Sheet Layout1 drawing-Layout1 drawing.txt True",
                "BeginSheet Layout Millimeters True",
                "BeginEntity Line walls False",
                "EndEntity Line",
                "EndSheet",
                "Aggregation out.dwf True",
                "AboutToEnd out.dwf True",
                "MoveFile out.dwf",
                "End",
            }, PublishCommands.Log.ConvertAll(entry => entry.Replace(SheetSetName(), "drawing")));
            Assert.Contains("Published 2 sheets to out.dwf.", transcript);
        }

        [Fact]
        public void CancelFromTheInputEndsTheJobAsCancelled()
        {
            // Cancelling during the first sheet ends the log with that sheet's EndSheet, followed
            // by CancelledOrFailed with the target file, and Layout1's sheet never starts.
            Publish("TESTPUBWATCH\nPUBLISH out.dwf\n*Cancel*\n");
            Assert.Equal("EndSheet", PublishCommands.Log[PublishCommands.Log.Count - 2]);
            Assert.Equal("CancelledOrFailed out.dwf", PublishCommands.Log[PublishCommands.Log.Count - 1]);
            Assert.DoesNotContain(PublishCommands.Log, entry => entry.StartsWith("Sheet Layout1") || entry.StartsWith("End "));
        }

        [Fact]
        public void SheetSetDataReadsWhatTheHostPublishedAndACopyIsIndependent()
        {
            Publish("TESTPUBWATCH\nPUBLISH out.dwf\n\n\n");
            // The destination, the sheet set name, 1 copy, a sheet set, MultiDwf and version 1.1,
            // as the host published them.
            string data = "out.dwf " + SheetSetName() + " 1 True MultiDwf 1 1";
            Assert.Equal(data, PublishCommands.Data);
            Assert.Equal("out.dwf " + SheetSetName() + " 3 False SinglePdf 1 1 / " + data, PublishCommands.Copy);
        }

        [Fact]
        public void EventsStopAndReactorsGoAfterTheLastRemove()
        {
            using (var session = new HostSession("TESTPUBWATCH\nTESTPUBUNWATCH\nPUBLISH\n"))
            {
                // Cleared after the session is created and before Run. Watching and then
                // unwatching leaves no handlers, so PUBLISH logs nothing.
                PublishCommands.Log.Clear();
                session.Run();
                Assert.Empty(PublishCommands.Log);
                Assert.Empty(Host.Reactors("Publish"));
                Assert.Empty(Host.Reactors("PublishUI"));
                // All three reactor kinds are unregistered once the last handler is removed.
                Assert.Empty(Host.Reactors("DwfMetadataManager"));
            }
        }

        [Fact]
        public void PropertyCollectionsInsertAtAnIndexAndBagsCopyTheirReferences()
        {
            var bag = new EPlotPropertyBag("id", "url", "location");
            bag.Properties.Add(new EPlotProperty("b", "2"));
            // Assigning to index 0 inserts "a" before "b" rather than replacing it. The later
            // out-of-range and null assignments leave the first two entries as "a","b".
            bag.Properties[0] = new EPlotProperty("a", "1");
            bag.Properties[5] = new EPlotProperty("c", "3");
            bag.Properties[0] = null;
            Assert.Equal(new[] { "a", "b" }, new[] { bag.Properties[0].Name, bag.Properties[1].Name });
            var references = new StringCollection { "r1" };
            // The bag keeps its own copy of the references, so "r2", added afterwards to the
            // original collection, does not appear in it.
            bag.References = references;
            references.Add("r2");
            Assert.Single(bag.References);
        }

        /// <summary>The session's drawing file is named after a fresh id; its sheets are named after it.</summary>
        private static string SheetSetName() => PublishCommands.Data.Split(' ')[1];
    }
}

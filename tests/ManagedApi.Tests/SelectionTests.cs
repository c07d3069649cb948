using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.SelectionCommands))]

namespace ManagedApi.Tests
{
    public class SelectionCommands
    {
        /// <summary>
        /// Tests read this by position, so the order of Add calls inside each command is part of
        /// what they check.
        /// </summary>
        public static List<object> Results = new List<object>();
        public static List<string> Events = new List<string>();
        /// <summary>
        /// Configure is set by Run before each session; when it is null, Select keeps only its two
        /// prompt messages.
        /// </summary>
        public static Action<PromptSelectionOptions> Configure;
        public static SelectionFilter Filter;
        /// <summary>
        /// Holds one set past the end of TSKEEP so the test can check that it stays registered
        /// until it is disposed.
        /// </summary>
        public static SelectionSet Kept;

        private static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

        private static readonly Point3d Corner = new Point3d(3, 3, 0);
        private static readonly Point3dCollection Triangle = new Point3dCollection(new[] { Point3d.Origin, new Point3d(5, 0, 0), new Point3d(0, 3.5, 0) });
        private static readonly Point3dCollection Fence = new Point3dCollection(new[] { new Point3d(1.5, 0, 0), new Point3d(1.5, 3, 0) });

        /// <summary>
        /// The index follows the drawing's line order, so Entity(4) is P3, the point on the locked
        /// layer.
        /// </summary>
        public static ObjectId Entity(int index) => new ObjectId(new IntPtr(Host.ActiveDocument.Database.Entities[index].Id));

        /// <summary>
        /// On OK this returns the ids as long values from OldIdPtr, so they compare equal to the
        /// ids Run reads from the host. Any other outcome returns the bare status, such as
        /// PromptStatus.Error.
        /// </summary>
        private static object Outcome(PromptSelectionResult r) => r.Status == PromptStatus.OK ? (object)Array.ConvertAll(r.Value.GetObjectIds(), id => (long)id.OldIdPtr) : r.Status;

        [CommandMethod("TSSEL")]
        public static void Select()
        {
            var options = new PromptSelectionOptions { MessageForAdding = "Pick things", MessageForRemoval = "Drop things" };
            Configure?.Invoke(options);
            PromptSelectionResult result = Ed.GetSelection(options, Filter);
            Results.Add(Outcome(result));
            // When Value is null, null is added; the empty and cancelled cases expect exactly
            // that.
            Results.Add(result.Value?[0]);
        }

        [CommandMethod("TSBY")]
        public static void SelectBy()
        {
            // The six modes are listed in the same order as the expected array in
            // ProgrammaticSelectionsWindowExcludesWhatCrossesCrossingIncludesIt.
            foreach (PromptSelectionResult r in new[] { Ed.SelectAll(), Ed.SelectWindow(Point3d.Origin, Corner), Ed.SelectCrossingWindow(Point3d.Origin, Corner), Ed.SelectWindowPolygon(Triangle), Ed.SelectCrossingPolygon(Triangle), Ed.SelectFence(Fence) })
                Results.Add(Outcome(r));
        }

        [CommandMethod("TSFILTER")]
        public static void SelectFiltered()
        {
            foreach (PromptSelectionResult r in new[] { Ed.SelectAll(Filter), Ed.SelectWindow(Point3d.Origin, Corner, Filter), Ed.SelectCrossingWindow(Point3d.Origin, Corner, Filter), Ed.SelectWindowPolygon(Triangle, Filter), Ed.SelectCrossingPolygon(Triangle, Filter), Ed.SelectFence(Fence, Filter) })
                Results.Add(Outcome(r));
        }

        [CommandMethod("TSREAD")]
        public static void Read()
        {
            SelectionSet window = Ed.SelectWindow(Point3d.Origin, Corner).Value;
            // The array is one slot longer and copied at offset 1, so copy[1] must hold the first
            // member.
            var copy = new SelectedObject[window.Count + 1];
            window.CopyTo(copy, 1);
            int enumerated = 0;
            foreach (SelectedObject o in window)
                enumerated++;
            // Both casts throw if the set hands back a member of another kind.
            var first = (CrossingOrWindowSelectedObject)window[0];
            var fence = (FenceSelectedObject)Ed.SelectFence(Fence).Value[0];
            // The set is built from ids alone, with no pick geometry, and the test expects
            // NonGraphical for its members.
            SelectionSet fromIds = SelectionSet.FromObjectIds(window.GetObjectIds());
            // These are ten values at Results indexes 0 to 9, read by position in
            // ReadingASetGivesEachMemberHowItWasSelected.
            Results.AddRange(new object[] { window.Count, enumerated, copy[1].ObjectId == window.GetObjectIds()[0], first.SelectionMethod, first.GetPickPoints().Length, first.ToString(), window.ToString(),
                fence.GetIntersectionPoints()[0].PointOnLine, fromIds.Count, fromIds[0].SelectionMethod });
        }

        [CommandMethod("TSLISTEN")]
        public static void Listen()
        {
            // Nothing removes these handlers, so each run of TSLISTEN subscribes another copy.
            Ed.PromptingForSelection += (s, e) => Events.Add("prompting " + e.Options.AllowDuplicates);
            Ed.Rollover += (s, e) => Events.Add("rollover " + e.Highlighted);
            Ed.SelectionAdded += (s, e) => Events.Add("added " + e.AddedObjects.Count + "/" + e.Selection.Count);
            Ed.SelectionRemoved += (s, e) => Events.Add("removed " + e.RemovedObjects.Count + "/" + e.Selection.Count);
            Ed.PromptForSelectionEnding += (s, e) => Events.Add("ending " + e.Selection.Count);
            Ed.PromptedForSelection += (s, e) => Events.Add("prompted " + e.Result.Status + " " + e.Result.Value.Count);
            Ed.PromptForEntityEnding += (s, e) => Events.Add("entity " + e.Result.ObjectId);
        }

        [CommandMethod("TSENT")]
        public static void PickEntity()
        {
            // The result is discarded; the test sees this pick only through the
            // PromptForEntityEnding handler.
            Ed.GetEntity("Select object: ");
        }

        [CommandMethod("TSDRAG")]
        public static void Drag()
        {
            SelectionSet set = SelectionSet.FromObjectIds(new[] { Entity(0) });
            // The sampler logs each point and moves the entity by it. It rejects points with X
            // below 5, so in the test (1,1) gives NoChange and (6,1) is accepted.
            PromptPointResult moved = Ed.Drag(set, "Move to: ", (Point3d p, ref Matrix3d m) =>
            {
                Events.Add(p.ToString());
                m = Matrix3d.Displacement(p - Point3d.Origin);
                return p.X < 5 ? SamplerStatus.NoChange : SamplerStatus.OK;
            });
            // The second drag's sampler returns Cancel for every point, so its status is expected
            // to be Cancel.
            Results.AddRange(new object[] { moved.Status, moved.Value, Ed.Drag(set, "Again: ", (Point3d p, ref Matrix3d m) => SamplerStatus.Cancel).Status });
        }

        /// <summary>
        /// NoInlining keeps the SelectionSet inside this frame, so only its status reaches the
        /// caller and the set is left unreferenced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PromptStatus SelectAndDrop() => Ed.SelectAll().Status;

        [CommandMethod("TSKEEP")]
        public static void Keep()
        {
            Kept = Ed.SelectAll().Value;
            // A second set is created and dropped here, so the count read next is expected to be
            // 2.
            SelectAndDrop();
            Results.Add(Host.SelectionSetNames.Count);
            // Collecting here gives the dropped set its chance to be finalized while Kept is still
            // referenced.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [CommandMethod("TSMANY")]
        public static void Many()
        {
            // Twenty sets are created and dropped; the test lowers the host limit to 8, so these
            // calls only succeed if dropped sets are released.
            for (int i = 0; i < 20; i++)
                Results.Add(SelectAndDrop());
        }
    }

    public class SelectionTests
    {
        // Entities 0-5: P1, P2, L1 (inside the window 0,0-3,3), L2 (crossing it), P3 (locked layer), P4 (Layout1).
        private const string Drawing = "LAYER locked LOCKED\nPOINT 0 1,1 Model\nPOINT walls 2,2 Model\nLINE walls 0.5,0.5 2.5,0.5 Model\n" +
            "LINE 0 1,2.5 6,2.5 Model\nPOINT locked 8,8 Model\nPOINT 0 1,1 Layout1\n";

        private static List<object> Results => SelectionCommands.Results;

        /// <summary>
        /// Clearing and setting the shared statics first stops one test's data leaking into the
        /// next. The ids are read after the drawing loads and before any command runs, in drawing
        /// order.
        /// </summary>
        private static string Run(string script, out long[] ids, Action<PromptSelectionOptions> configure = null, SelectionFilter filter = null)
        {
            Results.Clear();
            SelectionCommands.Events.Clear();
            SelectionCommands.Configure = configure;
            SelectionCommands.Filter = filter;
            using (var session = new HostSession(script, Drawing))
            {
                ids = Host.ActiveDocument.Database.Entities.Select(e => e.Id).ToArray();
                return session.Run();
            }
        }

        /// <summary>
        /// Maps entity indexes to host ids, e.g. Pick(ids, 0, 2) gives P1 and L1.
        /// </summary>
        private static long[] Pick(long[] ids, params int[] indexes) => Array.ConvertAll(indexes, i => ids[i]);

        [Fact]
        public void InteractiveSelectionPicksWindowsAndRemoves()
        {
            // 1,1 picks P1. The window then finds P1, P2 and L1 (1 duplicate), R switches to
            // removal, 2,2 drops P2, and A returns to adding. The result is P1 and L1.
            string output = Run("TSSEL\n1,1\nW\n0,0\n3,3\nR\n2,2\nA\n\n", out long[] ids);
            Assert.Equal(Pick(ids, 0, 2), Results[0]);
            Assert.Equal(new Point3d(1, 1, 0), ((PickPointSelectedObject)Results[1]).PickPoint.PointOnLine);
            Assert.Contains("Pick things: W", output);
            Assert.Contains("3 found (1 duplicate)", output);
            Assert.Contains("Drop things: 2,2", output);
        }

        [Fact]
        public void ProgrammaticSelectionsWindowExcludesWhatCrossesCrossingIncludesIt()
        {
            Run("TSBY\n", out long[] ids);
            // For the triangle, x/5 + y/3.5 is at most 1 inside: P2 at (2,2) gives 0.97 and is in.
            // L2 ends at (6,2.5), so it only crosses. The fence at x=1.5 meets L1 at y 0.5 and L2
            // at y 2.5.
            Assert.Equal(new object[] { ids, Pick(ids, 0, 1, 2), Pick(ids, 0, 1, 2, 3), Pick(ids, 0, 1, 2), Pick(ids, 0, 1, 2, 3), Pick(ids, 2, 3) }, Results);
        }

        [Fact]
        public void FilterOnLayerOrKindExcludesTheOthers()
        {
            // Group code 8 filters on layer, leaving P2 and L1; the fence meets only L1.
            Run("TSFILTER\n", out long[] ids, filter: new SelectionFilter(new[] { new TypedValue(8, "walls") }));
            Assert.Equal(new object[] { Pick(ids, 1, 2), Pick(ids, 1, 2), Pick(ids, 1, 2), Pick(ids, 1, 2), Pick(ids, 1, 2), Pick(ids, 2) }, Results);
            // Group code 0 keeps points: SelectAll finds P1, P2, P3 and P4, and the fence meets
            // none, so it gives Error. In TSSEL the pick at 1.5,0.5 hits L1, which is filtered
            // out, and 1,1 keeps P1.
            Run("TSFILTER\nTSSEL\n1.5,0.5\n1,1\n\n", out ids, filter: new SelectionFilter(new[] { new TypedValue(0, "POINT") }));
            Assert.Equal(new object[] { Pick(ids, 0, 1, 4, 5), Pick(ids, 0, 1), Pick(ids, 0, 1), Pick(ids, 0, 1), Pick(ids, 0, 1), PromptStatus.Error, Pick(ids, 0) }, Results.Take(7));
        }

        [Fact]
        public void ReadingASetGivesEachMemberHowItWasSelected()
        {
            Run("TSREAD\n", out long[] ids);
            Assert.Equal(new object[] { 3, 3, true, SelectionMethod.Window, 4 }, Results.Take(5));
            Assert.Contains("Window", (string)Results[5]);
            Assert.Contains("InfiniteLine", (string)Results[5]);
            Assert.StartsWith("(((" + ids[0] + "),Window,0,)", (string)Results[6]);
            // The fence x=1.5 meets L1, which lies on y=0.5, at (1.5,0.5).
            Assert.Equal(new object[] { new Point3d(1.5, 0.5, 0), 3, SelectionMethod.NonGraphical }, Results.Skip(7));
        }

        [Fact]
        public void SelectionEventsFollowThePrompt()
        {
            Run("TSLISTEN\nTSSEL\n1,1\nW\n0,0\n3,3\nR\n2,2\n\nTSENT\n2,2\n", out long[] ids, o => o.AllowDuplicates = true);
            // With AllowDuplicates set, the window adds 3 to the already picked P1, giving 4.
            // Removing P2 leaves 3, and TSENT at 2,2 reports P2.
            Assert.Equal(new[] { "prompting True", "rollover (" + ids[0] + ")", "added 1/1", "added 3/4", "rollover (" + ids[1] + ")", "removed 1/3", "ending 3", "prompted OK 3", "entity (" + ids[1] + ")" }, SelectionCommands.Events);
        }

        [Fact]
        public void DragSamplesEachPointUntilOneIsAccepted()
        {
            Run("TSDRAG\n1,1\n6,1\n2,2\n", out _);
            Assert.Equal(new[] { "(1,1,0)", "(6,1,0)" }, SelectionCommands.Events);
            Assert.Equal(new object[] { PromptStatus.OK, new Point3d(6, 1, 0), PromptStatus.Cancel }, Results);
        }

        [Fact]
        public void KeywordAndUnknownInputReachTheOptionsHandlers()
        {
            // The inputs "ex" and "bo" reach the handler as the full keywords Extra and Bogus.
            // Extra adds entity 4, and "zzz" goes to UnknownInput.
            string output = Run("TSSEL\nex\nbo\nzzz\n\n", out long[] ids, o =>
            {
                o.SetKeywords("[Extra/Bogus]", "Extra Bogus");
                o.KeywordInput += (s, e) =>
                {
                    SelectionCommands.Events.Add(e.Input);
                    if (e.Input == "Extra")
                        e.AddObjects(new[] { SelectionCommands.Entity(4) });
                    else
                        e.SetErrorMessage("No bogus.");
                };
                o.UnknownInput += (s, e) => e.SetErrorMessage("Unknown " + e.Input);
            });
            Assert.Equal(new[] { "Extra", "Bogus" }, SelectionCommands.Events);
            Assert.Equal(Pick(ids, 4), Results[0]);
            Assert.Contains("No bogus.", output);
            Assert.Contains("Unknown zzz", output);
        }

        [Fact]
        public void EmptyOrCancelledSelectionsMapTheirStatus()
        {
            // An empty first answer ends with nothing selected and gives Error; "*Cancel*" gives
            // Cancel. Both add null as the first member.
            Run("TSSEL\n\nTSSEL\n*Cancel*\n", out _);
            Assert.Equal(new object[] { PromptStatus.Error, null, PromptStatus.Cancel, null }, Results);
            // No entity is a CIRCLE, so all six modes give Error.
            Run("TSFILTER\n", out _, filter: new SelectionFilter(new[] { new TypedValue(0, "CIRCLE") }));
            Assert.All(Results, r => Assert.Equal(PromptStatus.Error, r));
        }

        [Fact]
        public void OptionFlagsShapeTheSelection()
        {
            // SingleOnly ends after one pick, with no empty line needed.
            Run("TSSEL\n1,1\n", out long[] ids, o => o.SingleOnly = true);
            Assert.Equal(Pick(ids, 0), Results[0]);
            // 8,8 hits P3, which is rejected as being on a locked layer. ALL then drops P3 and P4,
            // which is on Layout1, leaving P1, P2, L1 and L2.
            string output = Run("TSSEL\n8,8\nALL\n\n", out ids, o => { o.RejectObjectsOnLockedLayers = true; o.RejectObjectsFromNonCurrentSpace = true; });
            Assert.Equal(Pick(ids, 0, 1, 2, 3), Results[0]);
            Assert.Contains("1 were on a locked layer.", output);
            Assert.Contains("1 were not in current space.", output);
            // The minimal list plus Fence rejects W and ALL, giving two error messages. The fence
            // then takes L1 and L2, one empty line ends the fence, and the next ends the
            // selection.
            output = Run("TSSEL\nW\nALL\nF\n1.5,0\n1.5,3\n\n\n", out ids, o => o.AddKeywordsToMinimalList(AddedKeywords.Fence));
            Assert.Equal(2, output.Split(new[] { "Invalid input or option keyword." }, StringSplitOptions.None).Length - 1);
            Assert.Equal(Pick(ids, 2, 3), Results[0]);
            output = Run("TSSEL\nALL\n1,1\n\n", out ids, o => o.RemoveKeywordsFromFullList(SubtractedKeywords.All));
            Assert.Contains("Invalid input or option keyword.", output);
            Assert.Equal(Pick(ids, 0), Results[0]);
        }

        [Fact]
        public void DroppedSetsAreFreedAtCommandEndOrWhenTheHostRunsLow()
        {
            Results.Clear();
            // The session is opened here rather than through Run so host set names can be checked
            // before it is disposed.
            using (var session = new HostSession("TSKEEP\n", Drawing))
            {
                session.Run();
                Assert.Equal(2, Results[0]);
                Assert.Single(Host.SelectionSetNames);
                SelectionCommands.Kept.Dispose();
                Assert.Empty(Host.SelectionSetNames);
            }
            // SelectionSetLimit is set back to 128 in finally, even if the run throws.
            Host.SelectionSetLimit = 8;
            try
            {
                Run("TSMANY\n", out _);
            }
            finally
            {
                Host.SelectionSetLimit = 128;
            }
            Assert.Equal(Enumerable.Repeat((object)PromptStatus.OK, 20), Results);
        }
    }
}

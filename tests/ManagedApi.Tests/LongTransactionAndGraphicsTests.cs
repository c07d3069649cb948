/*
 * Subscribes recorded handlers to the long-transaction manager's and the graphics manager's
 * events, and tests the event sequences that scripted HostSession runs produce. Each handler
 * appends a string to the shared static Events list. The long-transaction handlers also append
 * every entity's layout at that moment, so a test can see the checked-out objects move and then
 * return. The static fields pass state both ways between commands and tests: Veto goes from the
 * test to the handler, and CheckOutSet and Has3dView come back. Because Events is static and keeps
 * growing, each test clears it before running its script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.LongTransactionAndGraphicsCommands))]

namespace ManagedApi.Tests
{
    public class LongTransactionAndGraphicsCommands
    {
        /// <summary>
        /// Appended to by every handler in this class. It is never cleared here, so a test must
        /// clear it before running its script.
        /// </summary>
        public static readonly List<string> Events = new List<string>();
        /// <summary>
        /// Filled by the CheckingOut handler from each id's OldIdPtr. This happens before any veto,
        /// so the list is set even when the check-out is refused.
        /// </summary>
        public static List<long> CheckOutSet;
        /// <summary>
        /// Set by the test before TESTLTWATCH runs. When it is true, the CheckingOut handler
        /// vetoes, and the run then raises Aborted instead of CheckedOut.
        /// </summary>
        public static bool Veto;
        /// <summary>
        /// True when the 3D view that the graphics manager reports for viewport 2 is the same
        /// native object that ObtainAcGsView returned.
        /// </summary>
        public static bool Has3dView;

        /// <summary>
        /// Builds a leading space and then the layouts of all entities in database order,
        /// comma-joined. For the test drawing this gives " Layout1,Layout1,Layout1" before
        /// check-out and " Model,Layout1,Model" once the two walls lines are checked out.
        /// </summary>
        private static string Layouts() => " " + string.Join(",", Host.ActiveDocument.Database.Entities.Select(e => e.Layout));

        [CommandMethod("TESTLTWATCH")]
        public static void WatchLongTransactions()
        {
            LongTransactionManager manager = Application.LongTransactionManager;
            manager.CheckingOut += (s, e) =>
            {
                // Captured before the veto check, so the ids are recorded in both tests;
                // RunLongTransaction compares them with the walls entities either way.
                CheckOutSet = e.CheckOutSet.Select(id => (long)id.OldIdPtr).ToList();
                Events.Add("CheckingOut" + Layouts());
                if (Veto)
                {
                    e.Veto();
                }
            };
            manager.CheckedOut += (s, e) => Events.Add("CheckedOut" + Layouts());
            // Logs no layouts, so the expected entry is the bare "CheckingIn".
            manager.CheckingIn += (s, e) => Events.Add("CheckingIn");
            manager.CheckedIn += (s, e) => Events.Add("CheckedIn" + Layouts());
            manager.Aborted += (s, e) => Events.Add("Aborted" + Layouts());
        }

        /// <summary>Watches the drawing's views, obtains a 3D view of viewport 2 and shows viewport 1's parameters in it.</summary>
        [CommandMethod("TESTGSVIEW")]
        public static void WatchViews()
        {
            Manager gs = Application.DocumentManager.MdiActiveDocument.GraphicsManager;
            gs.ViewWasCreated += (s, e) => Events.Add("ViewWasCreated");
            gs.ViewToBeDestroyed += (s, e) => Events.Add("ViewToBeDestroyed");
            // Appends the update flags. The GS test expects "CameraChanged" for the first view
            // updated and "0" for the second.
            gs.ViewToBeUpdated += (s, e) => Events.Add("ViewToBeUpdated " + e.viewUpdateFlags);
            gs.ViewWasUpdated += (s, e) => Events.Add("ViewWasUpdated " + e.viewUpdateFlags);
            gs.GsToBeUnloaded += (s, e) => Events.Add("GsToBeUnloaded");
            gs.ConfigWasModified += (s, e) => Events.Add("ConfigWasModified");
            using (KernelDescriptor descriptor = new KernelDescriptor())
            {
                // Obtains a view for viewport 2. The descriptor lives only for this using block.
                View view = gs.ObtainAcGsView(2, descriptor);
                // Comparison is by UnmanagedObject, so identity is judged by the native view
                // rather than by the managed wrapper instance.
                Has3dView = gs.GetCurrent3dAcGsView(2).UnmanagedObject == view.UnmanagedObject;
                // Copies viewport 1's parameters into the view and then writes the view back to
                // viewport 2. This is how viewport 2 ends up with viewport 1's center, (5,5,0), in
                // the test.
                gs.SetViewFromViewport(view, 1);
                gs.SetViewportFromView(2, view);
            }
        }
    }

    public class LongTransactionAndGraphicsTests
    {
        /// <summary>
        /// Each line describes one entity as type, layer, coordinates and layout. The first and
        /// third are lines on "walls" and the point is on "0", so CHECKOUT walls takes two objects,
        /// matching "2 object(s) checked in.".
        /// </summary>
        private const string Drawing = "LINE walls 0,0 10,0 Layout1\nPOINT 0 1,2 Layout1\nLINE walls 0,5 10,5 Layout1\n";

        /// <summary>
        /// Clears the log and sets the veto flag before the script registers the handlers. It
        /// returns the static Events list itself, not a copy.
        /// </summary>
        private static List<string> RunLongTransaction(bool veto, out string transcript)
        {
            LongTransactionAndGraphicsCommands.Events.Clear();
            LongTransactionAndGraphicsCommands.Veto = veto;
            using (var session = new HostSession("TESTLTWATCH\nCHECKOUT walls\nCHECKIN\n", Drawing))
            {
                transcript = session.Run();
                // Runs inside the session, while the active database is still the scripted
                // drawing. The expected ids are those of the first and third entities, in order.
                Assert.Equal(Host.ActiveDocument.Database.Entities.Where(e => e.Layer == "walls").Select(e => e.Id), LongTransactionAndGraphicsCommands.CheckOutSet);
            }
            return LongTransactionAndGraphicsCommands.Events;
        }

        [Fact]
        public void CheckOutAndCheckInRaiseTheLongTransactionEvents()
        {
            List<string> events = RunLongTransaction(false, out string transcript);
            // During check-out the walls lines sit in Model, and check-in returns them to Layout1.
            Assert.Equal(new[] { "CheckingOut Layout1,Layout1,Layout1", "CheckedOut Model,Layout1,Model", "CheckingIn", "CheckedIn Layout1,Layout1,Layout1" }, events);
            Assert.Contains("2 object(s) checked in.", transcript);
        }

        [Fact]
        public void VetoedCheckOutLeavesTheObjectsAndIsAborted()
        {
            List<string> events = RunLongTransaction(true, out string transcript);
            // With the veto, neither CheckedOut nor any check-in event occurs, and every entity
            // stays in Layout1.
            Assert.Equal(new[] { "CheckingOut Layout1,Layout1,Layout1", "Aborted Layout1,Layout1,Layout1" }, events);
            Assert.Contains("Check-out vetoed.", transcript);
            // The CHECKIN in the script still runs, but it finds nothing checked out.
            Assert.Contains("No long transaction is active.", transcript);
        }

        [Fact]
        public void GraphicsManagerObtainsViewsAndHearsTheirEvents()
        {
            LongTransactionAndGraphicsCommands.Events.Clear();
            using (var session = new HostSession("TESTGSVIEW\nREGEN\nGRAPHICSCONFIG\n"))
            {
                HostGraphics graphics = Host.Graphics(Host.ActiveDocument);
                // Seeds viewport 1 before the run so that TESTGSVIEW has a center and height to
                // copy into viewport 2.
                graphics.Viewports[1] = new HostViewParameters { Center = new Point3d(5, 5, 0), Height = 20 };
                session.Run();
                Assert.Equal(new Point3d(5, 5, 0), graphics.Viewports[2].Center);
                // No views remain after the run, which matches the two ViewToBeDestroyed events
                // expected below.
                Assert.Empty(graphics.Views);
            }
            Assert.True(LongTransactionAndGraphicsCommands.Has3dView);
            Assert.Equal(new[]
            {
                "ViewWasCreated", "ViewToBeUpdated CameraChanged", "ViewWasUpdated CameraChanged",
                "ViewWasCreated", "ViewToBeUpdated 0", "ViewWasUpdated 0",
                "ViewToBeDestroyed", "ViewToBeDestroyed", "GsToBeUnloaded", "ConfigWasModified",
            }, LongTransactionAndGraphicsCommands.Events);
        }

        [Fact]
        public void ViewEventsStopAfterTheLastHandlerIsRemoved()
        {
            var seen = new List<string>();
            ViewWasUpdatedEventHandler first = (s, e) => seen.Add("first");
            ViewWasUpdatedEventHandler second = (s, e) => seen.Add("second");
            ViewToBeUpdatedEventHandler before = (s, e) => seen.Add("before");
            using (new HostSession())
            {
                Manager gs = Application.DocumentManager.MdiActiveDocument.GraphicsManager;
                // Removing viewport 1 leaves a single view, so each later REGEN raises at most one
                // update pair. The first REGEN runs before any handler is attached.
                Host.Graphics(Host.ActiveDocument).Viewports.Remove(1);
                Host.Execute("REGEN");
                gs.ViewWasUpdated += first;
                gs.ViewWasUpdated += second;
                gs.ViewToBeUpdated += before;
                // The handlers are called in the order added: this REGEN logs "before", "first",
                // "second". After first is removed the next REGEN logs "before", "second". After
                // second is removed it logs only "before", and the last REGEN logs nothing.
                Host.Execute("REGEN");
                gs.ViewWasUpdated -= first;
                Host.Execute("REGEN");
                gs.ViewWasUpdated -= second;
                // Removing second a second time must leave ViewToBeUpdated untouched, because
                // "before" is still expected on the next REGEN.
                gs.ViewWasUpdated -= second;
                Host.Execute("REGEN");
                gs.ViewToBeUpdated -= before;
                Host.Execute("REGEN");
            }
            Assert.Equal(new[] { "before", "first", "second", "before", "second", "before" }, seen);
        }

        [Fact]
        public void ObtainKeepsAnExisting2dViewAndUnknownViewportsFail()
        {
            using (new HostSession())
            {
                Manager gs = Application.DocumentManager.MdiActiveDocument.GraphicsManager;
                Host.Execute("REGEN");
                using (KernelDescriptor descriptor = new KernelDescriptor())
                {
                    // Once REGEN has made a 2D view for viewport 2, obtaining a view returns that
                    // same native view, and no 3D view exists.
                    View view = gs.ObtainAcGsView(2, descriptor);
                    Assert.Equal(gs.GetCurrentAcGsView(2).UnmanagedObject, view.UnmanagedObject);
                    Assert.Null(gs.GetCurrent3dAcGsView(2));
                    // Viewport 9 does not exist: obtaining a view for it gives null, and both
                    // setters below throw for the unknown viewport or the null view.
                    Assert.Null(gs.ObtainAcGsView(9, descriptor));
                    Assert.Throws<ErrorStatusException>(() => gs.SetViewFromViewport(view, 9));
                    Assert.Throws<ErrorStatusException>(() => gs.SetViewportFromView(2, null));
                }
                // Viewports 1 and 2 share one native main model, and an unknown viewport has none.
                Assert.Equal(gs.GetGsModel(TransientDrawingMode.Main, 0, 2).UnmanagedObject, gs.GetGsModel(TransientDrawingMode.Main, 0, 1).UnmanagedObject);
                Assert.Null(gs.GetGsModel(TransientDrawingMode.Main, 0, 9));
            }
        }

        [Fact]
        public void AnAcquiredKernelIsReleasedOnce()
        {
            // Reference count before the test. The two acquisitions add two references, the null
            // acquire and the null release change nothing, and each release removes one, so the
            // count goes from before to before+2, then before+1, then back to before.
            int before = Host.GraphicsKernel.References;
            using (KernelDescriptor descriptor = new KernelDescriptor())
            {
                GraphicsKernel first = Manager.AcquireGraphicsKernel(descriptor);
                GraphicsKernel second = Manager.AcquireGraphicsKernel(descriptor);
                Assert.Null(Manager.AcquireGraphicsKernel(null));
                Manager.ReleaseGraphicsKernel(first);
                Manager.ReleaseGraphicsKernel(null);
                Assert.Equal(before + 1, Host.GraphicsKernel.References);
                Manager.ReleaseGraphicsKernel(second);
            }
            Assert.Equal(before, Host.GraphicsKernel.References);
        }
    }
}

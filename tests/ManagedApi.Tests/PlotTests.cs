/*
 * Attaches and detaches recorded handlers on one shared PlotReactorManager, and tests the plot
 * event sequence that scripted PLOT runs produce. Each handler is a static method, so removing the
 * same method group detaches it. DropPage and DropRest between them remove every handler once, and
 * Unwatch runs both. The Plot helper calls Unwatch in a finally, so the next test starts with no
 * handlers on the shared manager. The static Log is cleared at the start of each run.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;

[assembly: CommandClass(typeof(ManagedApi.Tests.PlotCommands))]

namespace ManagedApi.Tests
{
    public class PlotCommands
    {
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// One manager for all commands. Handlers added to it outlive any single HostSession until
        /// they are removed.
        /// </summary>
        private static readonly PlotReactorManager s_manager = new PlotReactorManager();

        [CommandMethod("TESTPLOTWATCH")]
        public static void Watch()
        {
            s_manager.BeginPlot += OnBeginPlot;
            s_manager.BeginDocument += OnBeginDocument;
            s_manager.BeginPage += OnBeginPage;
            s_manager.EndPage += OnEndPage;
            s_manager.EndDocument += OnEndDocument;
            s_manager.EndPlot += OnEndPlot;
            s_manager.PlotCancelled += OnPlotCancelled;
            s_manager.PageCancelled += OnPageCancelled;
        }

        [CommandMethod("TESTPLOTDROPPAGE")]
        public static void DropPage()
        {
            s_manager.BeginPage -= OnBeginPage;
        }

        /// <summary>
        /// The handlers but BeginPage's: each remove counts, even of a handler not added, so
        /// BeginPage's is removed once, by DropPage.
        /// </summary>
        [CommandMethod("TESTPLOTDROPREST")]
        public static void DropRest()
        {
            s_manager.BeginPlot -= OnBeginPlot;
            s_manager.BeginDocument -= OnBeginDocument;
            s_manager.EndPage -= OnEndPage;
            s_manager.EndDocument -= OnEndDocument;
            s_manager.EndPlot -= OnEndPlot;
            s_manager.PlotCancelled -= OnPlotCancelled;
            s_manager.PageCancelled -= OnPageCancelled;
        }

        /// <summary>
        /// Removes every handler exactly once: BeginPage's through DropPage and the rest through
        /// DropRest. It is not a command; tests call it directly.
        /// </summary>
        public static void Unwatch()
        {
            DropPage();
            DropRest();
        }

        [CommandMethod("TESTPLOTSTATE")]
        public static void State()
        {
            // The tests expect NotPlotting outside a plot and ForegroundPlotting while a page is
            // being plotted.
            Log.Add("State " + PlotFactory.ProcessPlotState);
        }

        /// <summary>
        /// Logs the plot type, whether a progress object was supplied, and whether the manager
        /// itself is the sender. A normal run expects "Plot True True".
        /// </summary>
        private static void OnBeginPlot(object sender, BeginPlotEventArgs e) => Log.Add("BeginPlot " + e.PlotType + " " + (e.PlotProgress != null) + " " + (sender is PlotReactorManager));
        /// <summary>
        /// Logs only the document's extension, so the expected entry does not depend on the
        /// drawing's full name. The copy count, the to-file flag and the target file name follow
        /// it.
        /// </summary>
        private static void OnBeginDocument(object sender, BeginDocumentEventArgs e) => Log.Add("BeginDocument " + System.IO.Path.GetExtension(e.DocumentName) + " " + e.Copies + " " + e.PlotToFile + " " + e.FileName);
        private static void OnBeginPage(object sender, BeginPageEventArgs e)
        {
            PlotPageInfo page = e.PlotPageInfo;
            // Logs the page's object counts, whether this is the last page, and the plot state
            // read during the page. In the test drawing the Model page counts 2 entities and is
            // not last, and the Layout1 page counts 1 and is last.
            Log.Add("BeginPage " + page.EntityCount + " " + page.RasterCount + " " + page.OleObjectCount + " " + page.GradientCount + " " + page.ShadedViewportType + " " + e.LastPage + " " + PlotFactory.ProcessPlotState);
        }
        private static void OnEndPage(object sender, EndPageEventArgs e) => Log.Add("EndPage " + e.Status);
        private static void OnEndDocument(object sender, EndDocumentEventArgs e) => Log.Add("EndDocument " + e.Status);
        private static void OnEndPlot(object sender, EndPlotEventArgs e) => Log.Add("EndPlot " + e.Status);
        private static void OnPlotCancelled(object sender, EventArgs e) => Log.Add("PlotCancelled");
        private static void OnPageCancelled(object sender, EventArgs e) => Log.Add("PageCancelled");
    }

    public class PlotTests
    {
        /// <summary>
        /// Model holds a point and a line, and Layout1 holds one line on "walls", so each layout
        /// plots one page pair.
        /// </summary>
        private const string Drawing = "POINT 0 1,2 Model\nLINE 0 0,0 1,1 Model\nLINE walls 0,0 5,5 Layout1\n";

        /// <summary>
        /// Unwatch runs in finally, so the handlers are detached even when Run throws.
        /// </summary>
        private static string Plot(string script)
        {
            PlotCommands.Log.Clear();
            try
            {
                using (var session = new HostSession(script, Drawing))
                {
                    return session.Run();
                }
            }
            finally
            {
                PlotCommands.Unwatch();
            }
        }

        [Fact]
        public void PlotRaisesTheSequenceWithOnePagePairPerLayoutAndItsCounts()
        {
            // Giving out.plt after PLOT produces PlotToFile True with that name in BeginDocument.
            // The cancel test omits it and gets False with an empty name.
            string transcript = Plot("TESTPLOTWATCH\nPLOT out.plt\n\n\n");
            Assert.Equal(new[]
            {
                "BeginPlot Plot True True",
                "BeginDocument .txt 1 True out.plt",
                "BeginPage 2 0 0 0 0 False ForegroundPlotting",
                "EndPage Continue",
                "BeginPage 1 0 0 0 0 True ForegroundPlotting",
                "EndPage Continue",
                "EndDocument Continue",
                "EndPlot Continue",
            }, PlotCommands.Log);
            Assert.Contains("Plotted Layout1 to out.plt: 1 entities.", transcript);
        }

        [Fact]
        public void CancelFromTheInputEndsThePlotWithCancelStatuses()
        {
            // The cancel arrives during the first page. The expected order puts PageCancelled
            // before EndPage and PlotCancelled before EndDocument, every end status is
            // CanceledByCancelAllButton, and no second page begins.
            Plot("TESTPLOTWATCH\nPLOT\n*Cancel*\n");
            Assert.Equal(new[]
            {
                "BeginPlot Plot True True",
                "BeginDocument .txt 1 False ",
                "BeginPage 2 0 0 0 0 False ForegroundPlotting",
                "PageCancelled",
                "EndPage CanceledByCancelAllButton",
                "PlotCancelled",
                "EndDocument CanceledByCancelAllButton",
                "EndPlot CanceledByCancelAllButton",
            }, PlotCommands.Log);
        }

        [Fact]
        public void RemovedHandlerStopsAndTheLastRemoveUnregistersTheReactor()
        {
            PlotCommands.Log.Clear();
            using (var session = new HostSession("TESTPLOTWATCH\nTESTPLOTDROPPAGE\nPLOT\n\n\n", Drawing))
            {
                session.Run();
                Assert.DoesNotContain(PlotCommands.Log, entry => entry.StartsWith("BeginPage"));
                Assert.Contains("EndPlot Continue", PlotCommands.Log);
                // A plot reactor stays registered while any handler remains on the manager.
                Assert.Single(Host.Reactors("Plot"));
                Host.Execute("TESTPLOTDROPREST");
                // Once DropRest removes the last handler, the reactor is unregistered, and the
                // next PLOT adds nothing to the log.
                Assert.Empty(Host.Reactors("Plot"));
                int seen = PlotCommands.Log.Count;
                Host.Execute("PLOT");
                Assert.Equal(seen, PlotCommands.Log.Count);
            }
        }

        [Fact]
        public void PlotStateReadsPlottingOnlyDuringAPlot()
        {
            // Log[0] is the state before watching. Entries 1 to 3 are BeginPlot, BeginDocument and
            // the first BeginPage, whose last field is the state read mid-plot. The final entry is
            // the state read after the plot.
            Plot("TESTPLOTSTATE\nTESTPLOTWATCH\nPLOT\n\n\nTESTPLOTSTATE\n");
            Assert.Equal("State NotPlotting", PlotCommands.Log[0]);
            Assert.Contains("ForegroundPlotting", PlotCommands.Log[3]);
            Assert.Equal("State NotPlotting", PlotCommands.Log[PlotCommands.Log.Count - 1]);
        }

        [Fact]
        public void MediaBoundsAreEqualWithinTheTolerance()
        {
            var a = new MediaBounds(new Point2d(210, 297), new Point2d(5, 5), new Point2d(205, 292));
            // near differs by 1e-11 in one coordinate and far by 0.001. The default comparison
            // treats near as equal and far as different. A Tolerance whose point tolerance is 0.01
            // also treats far as equal.
            var near = new MediaBounds(new Point2d(210, 297 + 1e-11), new Point2d(5, 5), new Point2d(205, 292));
            var far = new MediaBounds(new Point2d(210, 297), new Point2d(5, 5), new Point2d(205, 292.001));
            Assert.True(a == near && a.Equals(near));
            Assert.True(a != far);
            Assert.True(a.IsEqualTo(far, new Tolerance(1e-12, 0.01)));
        }
    }
}

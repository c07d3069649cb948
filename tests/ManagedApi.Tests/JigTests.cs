/*
 * Tests jigs run through Editor.Drag in scripted sessions, where each script line answers one
 * sample. PointJig moves a DBPoint and counts its samples and updates; AcquireJig runs any
 * acquisition and records which draw callbacks ran. The JigCommands drive them: repeated point
 * drags, a distance drag, one drag per acquisition kind with the host's recorded drag settings,
 * and drags with and without Dragging events. JigTests.Run clears the results and returns the
 * transcript. Tests compare the results and counters and search the transcript for the echoed
 * prompts.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.JigCommands))]

namespace ManagedApi.Tests
{
    /// <summary>Moves a point it made: a sample equal to the last one is no change.</summary>
    public class PointJig : EntityJig
    {
        /// <summary>
        /// The last sampled value. It starts at the origin, so a first sample of 0,0 counts as no
        /// change.
        /// </summary>
        public Point3d Last;
        public int Samples, Updates;
        /// <summary>
        /// The bracketed keywords and the &lt;Exit&gt; default come from the message. The prompt
        /// reads "Place point [Undo/Exit]: " with two keywords, and with NullResponseAccepted an
        /// empty answer ends the drag with keyword Exit.
        /// </summary>
        public JigPromptPointOptions Options = new JigPromptPointOptions("Place point [Undo/Exit] <Exit>", "Undo Exit") { UserInputControls = UserInputControls.NullResponseAccepted };

        public PointJig(DBPoint point) : base(point)
        {
        }

        public Point3d Position => ((DBPoint)Entity).Position;

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            Samples++;
            PromptPointResult result = prompts.AcquirePoint(Options);
            // An OK sample equal to the last one returns NoChange, so Update is skipped and the
            // drag keeps sampling. In SameSampleIsNoChange, five samples (0,0; 5,5; 5,5; 8,8; u)
            // give two updates.
            if (result.Status == PromptStatus.OK && result.Value.Equals(Last))
            {
                return SamplerStatus.NoChange;
            }
            // Stored for any status, including keywords and cancel. The tests show Update isn't
            // called in those cases, so Position keeps the last OK point.
            Last = result.Value;
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            Updates++;
            ((DBPoint)Entity).Position = Last;
            return true;
        }
    }

    /// <summary>Draws its preview from whatever its acquisition gave.</summary>
    public class AcquireJig : DrawJig
    {
        private readonly Func<JigPrompts, PromptResult> m_acquire;
        public List<string> Draws = new List<string>();

        public AcquireJig(Func<JigPrompts, PromptResult> acquire)
        {
            m_acquire = acquire;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            // The acquisition's result is dropped here; the tests read it from the value Drag
            // returns instead.
            m_acquire(prompts);
            return SamplerStatus.OK;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            Draws.Add("world " + (draw.UnmanagedObject != IntPtr.Zero));
            // Returning false makes the drag call ViewportDraw as well; the test expects both
            // calls, each with a non-zero native pointer.
            return false;
        }

        protected override void ViewportDraw(ViewportDraw draw)
        {
            Draws.Add("viewport " + (draw.UnmanagedObject != IntPtr.Zero));
        }
    }

    public class JigCommands
    {
        public static List<string> Results = new List<string>();
        public static PointJig Jig;
        public static AcquireJig Drawn;

        private static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

        /// <summary>Drags a new point until a drag ends other than OK.</summary>
        [CommandMethod("TJIGPOINT")]
        public static void DragPoint()
        {
            Jig = new PointJig(new DBPoint(Point3d.Origin));
            PromptResult result;
            do
            {
                // Each drag ends on its first sample that returns OK, or on a keyword, cancel or
                // empty answer. The loop starts another drag only after OK.
                result = Ed.Drag(Jig);
                Results.Add(result.ToString());
            }
            while (result.Status == PromptStatus.OK);
        }

        [CommandMethod("TJIGDRAW")]
        public static void DragDistance()
        {
            JigPromptDistanceOptions options = new JigPromptDistanceOptions("Length: ") { BasePoint = new Point3d(1, 1, 0), UseBasePoint = true };
            Drawn = new AcquireJig(prompts => prompts.AcquireDistance(options));
            // With base point (1,1,0) in use, the answer 4,5 gives a distance of 5 (legs 3 and 4),
            // recorded as "OK 5".
            PromptDoubleResult result = (PromptDoubleResult)Ed.Drag(Drawn);
            Results.Add(result.Status + " " + result.Value);
        }

        [CommandMethod("TJIGACQUIRE")]
        public static void Acquire()
        {
            var acquisitions = new List<Func<JigPrompts, PromptResult>>
            {
                p => p.AcquirePoint(new JigPromptPointOptions("Corner: ") { Cursor = CursorType.RubberBand, UserInputControls = UserInputControls.Accept3dCoordinates, BasePoint = new Point3d(1, 1, 0), UseBasePoint = true }),
                p => p.AcquirePoint("Point [Undo/Back]", "Undo Back"),
                p => p.AcquireDistance(new JigPromptDistanceOptions("Length: ") { BasePoint = new Point3d(1, 1, 0) }),
                p => p.AcquireDistance(),
                p => p.AcquireAngle("Angle: "),
                p => p.AcquireAngle(new JigPromptAngleOptions("Turn: ") { BasePoint = new Point3d(1, 1, 0), UseBasePoint = true }),
                p => p.AcquireString(),
                p => p.AcquireString(new JigPromptStringOptions("Name: ") { DefaultValue = "none", UserInputControls = UserInputControls.NullResponseAccepted }),
                p => p.AcquireString("Style [Bold/Thin]", "Bold Thin"),
                p =>
                {
                    var options = new JigPromptPointOptions("Pick: ");
                    // Alpha is added with its last flag false, Beta and Gamma with true; the
                    // answer "gamma" yields keyword Gamma.
                    options.Keywords.Add("Alpha", "Alpha", "Alpha", true, false);
                    options.Keywords.Add("Beta", "Beta", "Beta", true, true);
                    options.Keywords.Add("Gamma", "Gamma", "Gamma", true, true);
                    return p.AcquirePoint(options);
                },
            };
            foreach (var acquire in acquisitions)
            {
                // Each acquisition gets a fresh jig. Host.LastDrag then describes the settings the
                // host received for that drag.
                PromptResult result = Ed.Drag(new AcquireJig(acquire));
                HostDrag drag = Host.LastDrag;
                // Double results add their value rounded to four places, so a right angle prints
                // as 1.5708. Cursor, input controls and base point follow as the host reports
                // them; an absent base point prints empty.
                Results.Add(result + (result is PromptDoubleResult number ? " " + Math.Round(number.Value, 4) : "")
                    + " " + drag.Cursor + " " + drag.Controls + " " + drag.BasePoint);
            }
        }

        public static List<string> Events = new List<string>();

        /// <summary>
        /// Logs the message and keyword count. The test expects "Place point [Undo/Exit]: 2" once
        /// per drag, even though the drag takes two samples.
        /// </summary>
        private static void Dragging(object sender, DraggingEventArgs e) => Events.Add("dragging " + e.Options.Message + e.Options.Keywords.Count);
        private static void Ended(object sender, DraggingEndedEventArgs e) => Events.Add("ended " + e.Result);

        [CommandMethod("TJIGEVENTS")]
        public static void DragWithEvents()
        {
            Ed.Dragging += Dragging;
            Ed.DraggingEnded += Ended;
            // In the first drag, 0,0 is no change and 5,5 ends it with OK. The second drag runs
            // after both removals and logs nothing.
            Ed.Drag(new PointJig(new DBPoint(Point3d.Origin)));
            Ed.Dragging -= Dragging;
            Ed.DraggingEnded -= Ended;
            Ed.Drag(new PointJig(new DBPoint(Point3d.Origin)));
        }
    }

    public class JigTests
    {
        private static string Run(string script)
        {
            JigCommands.Results.Clear();
            using (var session = new HostSession(script))
            {
                return session.Run();
            }
        }

        [Fact]
        public void EntityJigAndDrawJigRunOnTypedSamples()
        {
            string transcript = Run("TJIGPOINT\n5,5\nExit\nTJIGDRAW\n4,5\n");
            // TJIGPOINT drags once to 5,5, then Exit ends the loop with a keyword; TJIGDRAW
            // records the 5 measured from 4,5.
            Assert.Equal(new[] { "(OK,(5,5,0))", "(Keyword,Exit)", "OK 5" }, JigCommands.Results);
            Assert.Equal(new Point3d(5, 5, 0), JigCommands.Jig.Position);
            Assert.Equal(new[] { "world True", "viewport True" }, JigCommands.Drawn.Draws);
            // The echo shows the message without its <Exit> default.
            Assert.Contains("Place point [Undo/Exit]: 5,5", transcript);
            Assert.Contains("Length: 4,5", transcript);
        }

        [Fact]
        public void JigPromptsAcquireEachKindWithTheirOptions()
        {
            // The first answer is empty, and the corner prompt doesn't accept empty input, so 2,3
            // answers it. The Name prompt accepts an empty answer and returns its default, none.
            string transcript = Run("TJIGACQUIRE\n\n2,3\nb\n3,4\n3,4\n90\n1,2\nhello\n\nt\ngamma\n");
            // Without UseBasePoint, the Length prompt ignores its base point: 3,4 gives 5, the
            // distance from the origin, and no base point is reported. The Turn prompt measures
            // from (1,1) to (1,2), straight up, giving 1.5708.
            Assert.Equal(new[]
            {
                "(OK,(2,3,0)) 2 128 (1,1,0)",
                "(Keyword,Back) 0 0 ",
                "(OK,) 5 0 0 ",
                "(OK,) 5 0 0 ",
                "(OK,) 1.5708 0 0 ",
                "(OK,) 1.5708 0 0 (1,1,0)",
                "(OK,hello) 0 0 ",
                "(OK,none) 0 2 ",
                "(Keyword,Thin) 0 0 ",
                "(Keyword,Gamma) 0 0 ",
            }, JigCommands.Results);
            Assert.Contains("Point [Undo/Back]: b", transcript);
            Assert.Contains("Style [Bold/Thin]: t", transcript);
        }

        [Fact]
        public void DraggingEventsFireOnceAroundTheDragWhileSubscribed()
        {
            // Run doesn't clear Events, so this test clears it itself.
            JigCommands.Events.Clear();
            Run("TJIGEVENTS\n0,0\n5,5\n6,6\n");
            Assert.Equal(new[] { "dragging Place point [Undo/Exit]: 2", "ended (OK,(5,5,0))" }, JigCommands.Events);
        }

        [Fact]
        public void SameSampleIsNoChangeAndAKeywordEndsTheDrag()
        {
            Run("TJIGPOINT\n0,0\n5,5\n5,5\n8,8\nu\n");
            Assert.Equal(new[] { "(OK,(5,5,0))", "(OK,(8,8,0))", "(Keyword,Undo)" }, JigCommands.Results);
            Assert.Equal(5, JigCommands.Jig.Samples);
            Assert.Equal(2, JigCommands.Jig.Updates);
            Assert.Equal(new Point3d(8, 8, 0), JigCommands.Jig.Position);
        }

        [Fact]
        public void CancelAndAnEmptyAnswerEndTheDrag()
        {
            string transcript = Run("TJIGPOINT\n3,3\n*Cancel*\n");
            // Cancel reports a zero point and leaves the jig at its last OK position.
            Assert.Equal(new[] { "(OK,(3,3,0))", "(Cancel,(0,0,0))" }, JigCommands.Results);
            Assert.Equal(new Point3d(3, 3, 0), JigCommands.Jig.Position);
            Assert.Contains("*Cancel*", transcript);
            // A lone empty answer ends the first drag with Exit, before any Update has run.
            Run("TJIGPOINT\n\n");
            Assert.Equal(new[] { "(Keyword,Exit)" }, JigCommands.Results);
            Assert.Equal(0, JigCommands.Jig.Updates);
        }
    }
}

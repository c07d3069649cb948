/*
 * Commands that call Editor prompt and state members and append each result, in order, to the
 * static Results list. The tests run these commands through a scripted HostSession and read the
 * list by position. Each script line answers the next prompt in turn, so a script must match the
 * exact sequence of prompts its command issues, including any retries after invalid input. TLISTEN
 * and TUNLISTEN attach and detach point-prompt and quiescence handlers, which write to a separate
 * Events list. The Run helper clears Results and returns the live list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.PromptCommands))]

namespace ManagedApi.Tests
{
    public class PromptCommands
    {
        /// <summary>
        /// Tests read this list by index, so the number and order of the Add calls in each command
        /// form part of the expectations.
        /// </summary>
        public static List<object> Results = new List<object>();

        /// <summary>
        /// Fetched anew on each use from the current MDI document.
        /// </summary>
        private static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

        [CommandMethod("TPOINT")]
        public static void Points()
        {
            PromptPointOptions options = new PromptPointOptions("Pick a point: ");
            // "u" answers the prompt with status Keyword and StringResult "Undo". The keyword also
            // appears in the displayed message as "Pick a point [Undo]: ".
            options.Keywords.Add("Undo", "Undo", "Undo", true, true);
            PromptPointResult point = Ed.GetPoint(options);
            Results.Add(point);
            // Asked even when the point prompt returned a keyword; its base is then the unset
            // Value. In the keyword test, the empty line that follows answers this corner prompt
            // with None.
            Results.Add(Ed.GetCorner("Other corner: ", point.Value));
        }

        [CommandMethod("TNUMBERS")]
        public static void Numbers()
        {
            // Only the values are kept. A non-number is rejected with "Invalid input." and asked
            // again: "seven" is rejected, then 7, 2.5, "3,4" as a distance of 5.0 (3-4-5), and 90
            // degrees returned as π/2 radians.
            Results.Add(Ed.GetInteger("Count: ").Value);
            Results.Add(Ed.GetDouble("Scale: ").Value);
            Results.Add(Ed.GetDistance("Length: ").Value);
            Results.Add(Ed.GetAngle("Angle: ").Value);
        }

        [CommandMethod("TWORDS")]
        public static void Words()
        {
            // "n" selects "No".
            Results.Add(Ed.GetKeywords("Continue", "Yes", "No"));
            Results.Add(Ed.GetString("Name: "));
            PromptKeywordOptions shape = new PromptKeywordOptions("Shape");
            shape.Keywords.Add("Line", "Line", "Line", true, true);
            shape.Keywords.Add("Circle", "Circle", "Circle", true, true);
            // With "Line" as the default, an empty answer returns OK with "Line", which prints as
            // "(OK,Line)".
            shape.Keywords.Default = "Line";
            Results.Add(Ed.GetKeywords(shape));
        }

        [CommandMethod("TENTITY")]
        public static void Entities()
        {
            // In the test, a pick at (5,0.2), 0.2 off the line, still selects it. The nested
            // prompt at (20,20) hits nothing and returns Error.
            Results.Add(Ed.GetEntity("Select object: "));
            Results.Add(Ed.GetNestedEntity("Select nested object: "));
        }

        /// <summary>
        /// Set by the test before the run; both file prompts use it as their initial directory.
        /// </summary>
        public static string Directory;

        [CommandMethod("TFILES")]
        public static void Files()
        {
            PromptSaveFileOptions save = new PromptSaveFileOptions("Save drawing as: ");
            // The transcript shows this filter as "Files of type: Drawing dwg". The answer "plan"
            // comes back as plan.dwg inside the initial directory.
            save.Filter = "Drawing|*.dwg";
            save.InitialDirectory = Directory;
            save.DialogCaption = "Save Drawing";
            Results.Add(Ed.GetFileNameForSave(save));
            PromptOpenFileOptions open = new PromptOpenFileOptions("Open drawing: ");
            open.Filter = "Drawing|*.dwg";
            open.InitialDirectory = Directory;
            // The script first answers "no-such-file", which does not produce the second result.
            // The next answer, the existing file's name without extension, resolves to that file's
            // full path.
            open.PreferCommandLine = true;
            Results.Add(Ed.GetFileNameForOpen(open));
        }

        [CommandMethod("TINNER")]
        public static void Inner()
        {
            // Inside TCOMMAND this reads the version set by InitCommandVersion(2), and the test
            // expects 2.
            Results.Add(Ed.GetCommandVersion());
            Results.Add(Ed.GetPoint("Inner point: "));
        }

        [CommandMethod("TCOMMAND")]
        public static void RunCommand()
        {
            Ed.InitCommandVersion(2);
            // The Point3d is passed as TINNER's answer, so TINNER records (1,2,3). The built-in
            // LAYOUT then makes Layout1 current.
            Ed.Command("TINNER", new Point3d(1, 2, 3));
            Ed.Command("LAYOUT", "Layout1");
            Results.Add(Host.ActiveDocument.CurrentLayout);
        }

        [CommandMethod("TASYNC")]
        public static async void RunCommandAsync()
        {
            await Ed.CommandAsync("TINNER", "4,5");
            Results.Add("resumed");
            try
            {
                // "*Cancel*" cancels TINNER's point prompt, and the awaited call then throws
                // ErrorStatusException with UserBreak.
                await Ed.CommandAsync("TINNER", "*Cancel*");
            }
            catch (ErrorStatusException e)
            {
                Results.Add(e.ErrorStatus);
            }
        }

        [CommandMethod("TSTATE")]
        public static void State()
        {
            Editor ed = Ed;
            // The test expects, in order: not quiescent inside a command; a 3D style after
            // VSCURRENT Realistic; 2D after setCvpVS2d; a regen pending value of 1 after the layer
            // table changes and 0 after Regen; true for the first badge add and false for the same
            // image again; true for having a badge, then false after removal.
            Results.Add(ed.IsQuiescentForTransparentCommand);
            Results.Add(EditorVisualStyle.IsVS3dType);
            EditorVisualStyle.setCvpVS2d();
            Results.Add(EditorVisualStyle.IsVS2dType);
            ed.ApplyCurDwgLayerTableChanges();
            Results.Add(CoreLayerUtilities.RegenPending);
            ed.Regen();
            Results.Add(CoreLayerUtilities.RegenPending);
            // The test expects the host to record layer id 7 and a single regen, and expects
            // TextScr to switch the host screen to "text".
            CoreLayerUtilities.RegenLayers(new[] { new ObjectId(new IntPtr(7)) }, 1);
            CoreUtils.TextScr();
            CursorBadgeUtilities badges = new CursorBadgeUtilities();
            ImageBGRA32 image = new ImageBGRA32(16, 16);
            Results.Add(badges.AddSupplementalCursorImage(image, 1));
            Results.Add(badges.AddSupplementalCursorImage(image, 1));
            Results.Add(badges.HasSupplementalCursorImage());
            badges.RemoveSupplementalCursorImage(image);
            Results.Add(badges.HasSupplementalCursorImage());
        }

        /// <summary>
        /// Kept apart from Results and cleared by its own test.
        /// </summary>
        public static List<string> Events = new List<string>();

        private static void Prompting(object sender, PromptPointOptionsEventArgs e) => Events.Add("prompting " + e.Options.Message);
        private static void Prompted(object sender, PromptPointResultEventArgs e) => Events.Add("prompted " + e.Result.Value);
        private static void Idle(object sender, EventArgs e) => Events.Add("idle");
        private static void Busy(object sender, EventArgs e) => Events.Add("busy");

        [CommandMethod("TLISTEN")]
        public static void Listen()
        {
            // Expected order: idle after TLISTEN ends, busy when TPOINT starts, the point prompt
            // and its answer, idle after TPOINT, and busy as TUNLISTEN starts. The test expects
            // GetCorner not to raise the point events.
            Ed.PromptingForPoint += Prompting;
            Ed.PromptedForPoint += Prompted;
            Ed.EnteringQuiescentState += Idle;
            Ed.LeavingQuiescentState += Busy;
        }

        [CommandMethod("TUNLISTEN")]
        public static void Unlisten()
        {
            Ed.PromptingForPoint -= Prompting;
            Ed.PromptedForPoint -= Prompted;
            Ed.EnteringQuiescentState -= Idle;
            Ed.LeavingQuiescentState -= Busy;
        }
    }

    public class PromptTests
    {
        private static List<object> Run(string script, string drawing = null)
        {
            PromptCommands.Results.Clear();
            using (var session = new HostSession(script, drawing))
            {
                session.Run();
            }
            return PromptCommands.Results;
        }

        [Fact]
        public void PointAndCornerReturnTheTypedPoints()
        {
            List<object> results = Run("TPOINT\n1,2\n3,4,5\n");
            // Input without a Z coordinate gives Z = 0.
            Assert.Equal(new Point3d(1, 2, 0), ((PromptPointResult)results[0]).Value);
            Assert.Equal(PromptStatus.OK, ((PromptPointResult)results[1]).Status);
            Assert.Equal(new Point3d(3, 4, 5), ((PromptPointResult)results[1]).Value);
        }

        [Fact]
        public void PointPromptAnswersKeywordNoneAndCancel()
        {
            List<object> results = Run("TPOINT\nu\n\n");
            Assert.Equal(PromptStatus.Keyword, ((PromptPointResult)results[0]).Status);
            Assert.Equal("Undo", ((PromptPointResult)results[0]).StringResult);
            Assert.Equal(PromptStatus.None, ((PromptPointResult)results[1]).Status);
            results = Run("TPOINT\n*Cancel*\n");
            Assert.Equal(PromptStatus.Cancel, ((PromptPointResult)results[0]).Status);
        }

        [Fact]
        public void NumbersAreParsedAndANonNumberIsAskedAgain()
        {
            string output;
            PromptCommands.Results.Clear();
            using (var session = new HostSession("TNUMBERS\nseven\n7\n2.5\n3,4\n90\n"))
            {
                output = session.Run();
            }
            Assert.Contains("Invalid input.", output);
            Assert.Equal(new object[] { 7, 2.5, 5.0, Math.PI / 2 }, PromptCommands.Results);
        }

        [Fact]
        public void KeywordsStringsAndTheDefaultKeyword()
        {
            List<object> results = Run("TWORDS\nn\nhello world\n\n");
            Assert.Equal(PromptStatus.OK, ((PromptResult)results[0]).Status);
            Assert.Equal("No", ((PromptResult)results[0]).StringResult);
            Assert.Equal("hello world", ((PromptResult)results[1]).StringResult);
            Assert.Equal("(OK,Line)", results[2].ToString());
        }

        [Fact]
        public void EntityPromptsFindTheEntityAtThePoint()
        {
            PromptCommands.Results.Clear();
            long id;
            using (var session = new HostSession("TENTITY\n5,0.2\n20,20\n", "LINE 0 0,0 10,0 Model\n"))
            {
                // The id is read before Run, while the single line is entity 0.
                id = Host.ActiveDocument.Database.Entities[0].Id;
                session.Run();
            }
            var entity = (PromptEntityResult)PromptCommands.Results[0];
            Assert.Equal(PromptStatus.OK, entity.Status);
            Assert.Equal(id, (long)entity.ObjectId.OldIdPtr);
            Assert.Equal(new Point3d(5, 0.2, 0), entity.PickedPoint);
            Assert.Equal(PromptStatus.Error, ((PromptNestedEntityResult)PromptCommands.Results[1]).Status);
        }

        [Fact]
        public void FileNamesTakeTheFilterAndInitialDirectory()
        {
            // The file is created empty so that the open prompt finds it, and the finally block
            // deletes it even if the run fails.
            PromptCommands.Directory = Path.GetTempPath();
            string existing = Path.Combine(Path.GetTempPath(), "prompt-test-existing.dwg");
            File.WriteAllText(existing, "");
            string output;
            try
            {
                PromptCommands.Results.Clear();
                using (var session = new HostSession("TFILES\nplan\nno-such-file\nprompt-test-existing\n"))
                {
                    output = session.Run();
                }
            }
            finally
            {
                File.Delete(existing);
            }
            Assert.Contains("[Save Drawing] (Save_Drawing) Files of type: Drawing dwg", output);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "plan.dwg"), ((PromptFileNameResult)PromptCommands.Results[0]).StringResult);
            Assert.Equal(existing, ((PromptFileNameResult)PromptCommands.Results[1]).StringResult);
        }

        [Fact]
        public void CommandRunsAnotherCommandOrABuiltInWithItsArguments()
        {
            List<object> results = Run("TCOMMAND\n", "POINT 0 1,1 Layout1\n");
            Assert.Equal(2, results[0]);
            Assert.Equal(new Point3d(1, 2, 3), ((PromptPointResult)results[1]).Value);
            Assert.Equal("Layout1", results[2]);
        }

        [Fact]
        public void AwaitedCommandResumesAndReportsCancel()
        {
            List<object> results = Run("TASYNC\n");
            Assert.Equal(new Point3d(4, 5, 0), ((PromptPointResult)results[1]).Value);
            Assert.Equal("resumed", results[2]);
            Assert.Equal(PromptStatus.Cancel, ((PromptPointResult)results[4]).Status);
            Assert.Equal(ErrorStatus.UserBreak, results[5]);
        }

        [Fact]
        public void EditorStateReachesTheHost()
        {
            List<object> results = Run("VSCURRENT Realistic\nTSTATE\n");
            Assert.Equal(new object[] { false, true, true, 1, 0, true, false, true, false }, results);
            Assert.Equal(1, Host.RegenCount);
            Assert.Equal(new long[] { 7 }, Host.RegeneratedLayers);
            Assert.Equal("text", Host.Screen);
        }

        [Fact]
        public void PromptEventsFireInOrderUntilTheLastHandlerIsRemoved()
        {
            PromptCommands.Events.Clear();
            Run("TLISTEN\nTPOINT\n1,1\n2,2\nTUNLISTEN\nTPOINT\n3,3\n4,4\n");
            // Nothing is logged after TUNLISTEN detaches the handlers, even though a second TPOINT
            // runs.
            Assert.Equal(new[] { "idle", "busy", "prompting Pick a point [Undo]: ", "prompted (1,1,0)", "idle", "busy" }, PromptCommands.Events);
        }
    }
}

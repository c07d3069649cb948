/*
 * Runs scripted host sessions against the document layer and checks what the plug-in observes.
 * DocumentCommands holds the command methods that a script calls by name. They subscribe handlers
 * or read state, and append to two static lists: Log for event text and Seen for objects and
 * values. Each DocumentTests test builds a HostSession from a script and optional drawing text,
 * runs it, then compares those lists, the host's state or the transcript with the expected order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.DocumentCommands))]

namespace ManagedApi.Tests
{
    public class DocumentCommands
    {
        /// <summary>
        /// Handlers append in the order they fire, so comparing the whole list pins down both which
        /// events fired and their order.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// Holds objects rather than text, so tests can check reference identity with Assert.Same
        /// and read typed values back.
        /// </summary>
        public static readonly List<object> Seen = new List<object>();

        /// <summary>
        /// Read afresh on each use, so after NEW in a script it yields the newly active document.
        /// </summary>
        private static Document Active => Application.DocumentManager.MdiActiveDocument;

        /// <summary>
        /// Logs the runtime type name of the arguments, so any event passing plain EventArgs logs
        /// "EventArgs". Events sharing this handler can't be told apart in the log.
        /// </summary>
        public static void Record(object sender, EventArgs e) => Log.Add(e.GetType().Name);

        public static void Modal(object sender, EventArgs e) => Log.Add("Modal");

        /// <summary>
        /// Named handlers, unlike lambdas, can be removed by the TESTREMOVE commands; the prefix
        /// shows which one fired.
        /// </summary>
        private static void LogEnded1(object sender, CommandEventArgs e) => Log.Add("1:" + e.GlobalCommandName);

        private static void LogEnded2(object sender, CommandEventArgs e) => Log.Add("2:" + e.GlobalCommandName);

        [CommandMethod("TESTSHARE")]
        public static void TestShare()
        {
            // Stores the count before the adds. The first run writes 0, the second writes 2 on the
            // same document, and after NEW the third writes 4 on the new one. The test reads 2
            // only if both runs share one UserData.
            Active.UserData["key"] = Seen.Count;
            Seen.Add(Active);
            Seen.Add(Active.Editor);
        }

        [CommandMethod("TESTSTATE")]
        public static void TestState()
        {
            // Saves the change counter before PAN changes it. TESTPOP later reads 16 before
            // PopDbmod and 0 after, as the test expects.
            Active.PushDbmod();
            Seen.Add(Active.IsNamedDrawing);
            Seen.Add(Active.LockMode());
            // Downgrading and then upgrading succeeds. The second upgrade on the already upgraded
            // document surfaces as ErrorStatusException with WasOpenForWrite, which the test
            // expects.
            Active.DowngradeDocOpen(false);
            Active.UpgradeDocOpen();
            try
            {
                Active.UpgradeDocOpen();
            }
            catch (ErrorStatusException e)
            {
                Seen.Add(e.ErrorStatus);
            }
        }

        [CommandMethod("TESTPOP")]
        public static void TestPop()
        {
            // Read straight from the host rather than through the wrapper, so the test sees the
            // host's own counter.
            Seen.Add(Host.ActiveDocument.Dbmod);
            Active.PopDbmod();
            Seen.Add(Host.ActiveDocument.Dbmod);
        }

        [CommandMethod("TESTSUBSCRIBE")]
        public static void TestSubscribe()
        {
            Document d = Active;
            // Lambdas can't be unsubscribed, so these handlers stay on d for the rest of the
            // session. Because they are added inside the command, its start goes unreported but
            // its end is logged, hence the expected log opens with "Ended TESTSUBSCRIBE".
            d.CommandWillStart += (s, e) => Log.Add("WillStart " + e.GlobalCommandName);
            d.CommandEnded += (s, e) => Log.Add("Ended " + e.GlobalCommandName);
            d.CommandFailed += (s, e) => Log.Add("Failed " + e.GlobalCommandName);
            d.CommandCancelled += (s, e) => Log.Add("Cancelled " + e.GlobalCommandName);
            d.LispWillStart += (s, e) => Log.Add("Lisp " + e.FirstLine);
            d.LispEnded += (s, e) => Log.Add("LispEnded");
            d.LispCancelled += (s, e) => Log.Add("LispCancelled");
            d.UnknownCommand += (s, e) => Log.Add("Unknown " + e.GlobalCommandName);
            d.LayoutSwitching += (s, e) => Log.Add("Switching " + e.NewLayoutName);
            d.LayoutSwitched += (s, e) => Log.Add("Switched " + e.LayoutName);
            d.ViewChanged += Record;
            // Counts the host's implied selection at firing time. After the switch to Layout1,
            // AI_SELALL gives "Implied 2", matching the two entities the drawing places on
            // Layout1.
            d.ImpliedSelectionChanged += (s, e) => Log.Add("Implied " + Host.ActiveDocument.ImpliedSelection.Count);
            d.ModelessOperationWillStart += (s, e) => Log.Add("ModelessStart " + e.Context);
            d.ModelessOperationEnded += (s, e) => Log.Add("ModelessEnd " + e.Context);
            // Only the file name is logged, because the full path is a random temporary path.
            d.BeginDwgOpen += (s, e) => Log.Add("BeginOpen " + Path.GetFileName(e.FileName));
            d.EndDwgOpen += (s, e) => Log.Add("EndOpen " + Path.GetFileName(e.FileName));
            // Logs whether the sender is the same wrapper the handler was added to; the test
            // expects True.
            d.BeginDocumentClose += (s, e) => Log.Add("BeginClose " + (s == d));
            d.CloseWillStart += (s, e) => Log.Add("CloseWillStart");
        }

        [CommandMethod("TESTADD2")]
        public static void TestAdd2()
        {
            // Both handlers are added while TESTADD2 runs, and its own end already reaches both,
            // in subscription order.
            Active.CommandEnded += LogEnded1;
            Active.CommandEnded += LogEnded2;
        }

        [CommandMethod("TESTREMOVE1")]
        public static void TestRemove1()
        {
            Active.CommandEnded -= LogEnded1;
            // The second removal of LogEnded1, and the removal of Record, which was never added in
            // that session, find nothing. The test checks that LogEnded2 still reports
            // TESTREMOVE1.
            Active.CommandEnded -= LogEnded1;
            Active.ViewChanged -= Record;
        }

        [CommandMethod("TESTREMOVE2")]
        public static void TestRemove2()
        {
            // Removes the last handler. The test then expects no log line for TESTREMOVE2 or the
            // later TESTRUN, and no Editor reactors left in the host.
            Active.CommandEnded -= LogEnded2;
        }

        [CommandMethod("TESTVETO")]
        public static void TestVeto()
        {
            // Vetoing cancels the close. The test expects only CloseAborted's "EventArgs", no
            // "CloseWillStart", and one document still open.
            Active.BeginDocumentClose += (s, e) => e.Veto();
            Active.CloseAborted += Record;
            Active.CloseWillStart += (s, e) => Log.Add("CloseWillStart");
        }

        [CommandMethod("TESTDOCMANAGER")]
        public static void TestDocManager()
        {
            // Both handlers store the document. After NEW and CLOSE the test gets the same wrapper
            // twice, distinct from the first document, which becomes active again.
            Application.DocumentManager.DocumentCreated += (s, e) => Seen.Add(e.Document);
            Application.DocumentManager.DocumentToBeDestroyed += (s, e) => Seen.Add(e.Document);
        }

        [CommandMethod("TESTQUEUE")]
        public static void TestQueue()
        {
            // Queued rather than run inline. The log shows Host.CurrentCommand was null when it
            // ran, and the two later TESTRUN commands don't repeat it.
            Application.DocumentManager.ExecuteInApplicationContext(data => Log.Add(data + " in " + (Host.CurrentCommand ?? "application")), "callback");
            // The cast selects the overload that returns an ExecutionResult. The lambda throws at
            // once, and the test expects a completed result whose exception carries the data
            // string.
            Seen.Add(Application.DocumentManager.ExecuteInApplicationContext((Func<object, Task>)(data => throw new InvalidOperationException((string)data)), "async"));
        }

        [CommandMethod("TESTAPPEVENTS")]
        public static void TestAppEvents()
        {
            Application.Idle += Record;
            Application.EnterModal += Modal;
            Application.LeaveModal += Record;
            Application.PreTranslateMessage += Translate;
        }

        /// <summary>
        /// Reads a 32-bit value 8 bytes into the unmanaged message and marks it handled when it
        /// equals 0x100. The script's MESSAGE 256 matches and is reported handled; MESSAGE 512 is
        /// dispatched.
        /// </summary>
        public static void Translate(object sender, PreTranslateMessageEventArgs e) => e.Handled = Marshal.ReadInt32(e.Message, 8) == 0x100;

        [CommandMethod("TESTAUDIT")]
        public static void TestAudit() => HostApplicationServices.WorkingDatabase.Audit(false, true);

        [CommandMethod("TESTAUDITFIX")]
        public static void TestAuditFix()
        {
            // With fix true the NaN point is erased, leaving only the line. The two values added
            // after it let the test check that a project is returned and that Instance yields the
            // same object each time.
            HostApplicationServices.WorkingDatabase.Audit(true, true);
            Seen.Add(SupportProjectManager.GetActiveProject());
            Seen.Add(AcWebServices.Instance);
        }
    }

    public class DocumentTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the static lists are emptied before each
        /// one.
        /// </summary>
        public DocumentTests()
        {
            DocumentCommands.Log.Clear();
            DocumentCommands.Seen.Clear();
        }

        private static List<string> Log => DocumentCommands.Log;

        private static List<object> Seen => DocumentCommands.Seen;

        [Fact]
        public void EveryLookupOfADocumentGetsTheSameWrapperWithItsUserDataAndEditor()
        {
            // Seen ends as document, editor, document, editor for the first document, then the new
            // document and its editor.
            using (var session = new HostSession("TESTSHARE\nTESTSHARE\nNEW\nTESTSHARE\n"))
            {
                session.Run();
                Assert.Same(Seen[0], Seen[2]);
                Assert.Same(Seen[1], Seen[3]);
                Assert.Equal(2, ((Document)Seen[0]).UserData["key"]);
                Assert.NotSame(Seen[0], Seen[4]);
                // Creating from the host's pointer must return the cached wrapper, not a new one.
                Assert.Same(Seen[4], Document.Create(Host.ActiveDocument.Pointer));
            }
        }

        [Fact]
        public void DocumentStateGoesToTheHostAndAFailingStatusThrows()
        {
            // The drawing file makes IsNamedDrawing true, and PAN changes the view and so the
            // change counter.
            using (var session = new HostSession("TESTSTATE\nPAN 1,0\nTESTPOP\n", "POINT 0 1,2 Model\n"))
            {
                session.Run();
            }
            Assert.Equal(new object[] { true, DocumentLockMode.NotLocked, ErrorStatus.WasOpenForWrite, 16, 0 }, Seen);
        }

        [Fact]
        public void DocumentEventsFollowTheHostsCommandsAndBuiltIns()
        {
            // A second drawing for the script to OPEN, so the open events carry a known file name.
            string other = Path.GetTempFileName();
            File.WriteAllText(other, "POINT 0 0,0 Model\n");
            string drawing = "POINT 0 1,2 Model\nLINE 0 0,0 1,1 Layout1\nPOINT 0 3,3 Layout1\n";
            // NOSUCH is an unknown command and (nosuch) an unknown Lisp call; they give
            // UnknownCommand and LispCancelled. After OPEN, the second TESTRUN and one of the two
            // CLOSEs add nothing to the log.
            using (var session = new HostSession("TESTSUBSCRIBE\nTESTRUN\nTESTTHROW\nTINNER\n*Cancel*\n(testt)\n(nosuch)\nNOSUCH\nLAYOUT layout1\nPAN 1,1\nAI_SELALL\nMODELESS palette\nOPEN " + other + "\nTESTRUN\nCLOSE\nCLOSE\n", drawing))
            {
                session.Run();
            }
            File.Delete(other);
            string name = Path.GetFileName(other);
            Assert.Equal(new[]
            {
                "Ended TESTSUBSCRIBE", "WillStart TESTRUN", "Ended TESTRUN", "WillStart TESTTHROW", "Failed TESTTHROW",
                "WillStart TINNER", "Cancelled TINNER", "Lisp (testt)", "LispEnded", "Lisp (nosuch)", "LispCancelled",
                "Unknown NOSUCH", "Switching Layout1", "Switched Layout1", "EventArgs", "Implied 2",
                "ModelessStart palette", "ModelessEnd palette", "BeginOpen " + name, "EndOpen " + name,
                "BeginClose True", "CloseWillStart",
            }, Log);
        }

        [Fact]
        public void EventsFireOnlyWhileSubscribedAndStrayRemovesReleaseNothing()
        {
            using (var session = new HostSession("TESTADD2\nTESTRUN\nTESTREMOVE1\nTESTRUN\nTESTREMOVE2\nTESTRUN\n"))
            {
                session.Run();
                // Checked inside the session while the host still exists: once both handlers are
                // removed, no Editor reactors remain.
                Assert.Empty(Host.Reactors("Editor"));
            }
            // LogEnded1 is already gone when TESTREMOVE1 ends, so only "2:TESTREMOVE1" appears,
            // and nothing follows TESTREMOVE2.
            Assert.Equal(new[] { "1:TESTADD2", "2:TESTADD2", "1:TESTRUN", "2:TESTRUN", "2:TESTREMOVE1", "2:TESTRUN" }, Log);
        }

        [Fact]
        public void AVetoedCloseIsAborted()
        {
            using (var session = new HostSession("TESTVETO\nCLOSE\n"))
            {
                session.Run();
                Assert.Single(Host.Documents);
                Assert.Equal(new[] { "EventArgs" }, Log);
            }
        }

        [Fact]
        public void DocumentManagerHearsDocumentsCreatedAndDestroyed()
        {
            using (var session = new HostSession("TESTDOCMANAGER\nNEW\nCLOSE\n"))
            {
                // Captured before the run, so the test can check that this document becomes active
                // again once the new one closes.
                Document first = Application.DocumentManager.MdiActiveDocument;
                session.Run();
                Assert.Equal(2, Seen.Count);
                Assert.Same(Seen[0], Seen[1]);
                Assert.NotSame(first, Seen[0]);
                Assert.Same(first, Application.DocumentManager.MdiActiveDocument);
            }
        }

        [Fact]
        public void ApplicationContextCallbacksRunOnceWhenIdle()
        {
            using (var session = new HostSession("TESTQUEUE\nTESTRUN\nTESTRUN\n"))
            {
                session.Run();
            }
            Assert.Equal(new[] { "callback in application" }, Log);
            // Although the callback threw, the call returned a result that holds the exception
            // rather than propagating it.
            var result = (DocumentCollection.ExecutionResult)Seen[0];
            Assert.True(result.IsCompleted);
            Assert.Equal("async", result.Exception.Message);
        }

        [Fact]
        public void IdleModalAndMessageNotificationsReachTheApplicationsHandlers()
        {
            string output;
            using (var session = new HostSession("TESTAPPEVENTS\nABOUT\nMESSAGE 256\nMESSAGE 512\n"))
            {
                try
                {
                    output = session.Run();
                }
                finally
                {
                    // Application events are static, so all four handlers are removed even if Run
                    // throws; otherwise they would keep logging into later tests.
                    Application.Idle -= DocumentCommands.Record;
                    Application.EnterModal -= DocumentCommands.Modal;
                    Application.LeaveModal -= DocumentCommands.Record;
                    Application.PreTranslateMessage -= DocumentCommands.Translate;
                }
            }
            Assert.Contains("Message 256 handled by the layer.", output);
            Assert.Contains("Message 512 dispatched.", output);
            // The single "Modal" comes from EnterModal. Idle and LeaveModal both use Record, so
            // the remaining entries can't be told apart.
            Assert.Equal(new[] { "EventArgs", "Modal", "EventArgs", "EventArgs", "EventArgs", "EventArgs" }, Log);
        }

        [Fact]
        public void AuditReportsAndFixesBadEntities()
        {
            string output;
            // The point with a NaN coordinate is the one bad entity; the line is valid.
            using (var session = new HostSession("TESTAUDIT\nTESTAUDITFIX\n", "POINT 0 NaN,0 Model\nLINE 0 0,0 1,1 Model\n"))
            {
                output = session.Run();
                Assert.Single(Host.ActiveDocument.Database.Entities);
            }
            Assert.Contains("Total errors found 1 fixed 0", output);
            Assert.Contains("invalid coordinate, erased", output);
            Assert.Contains("Total errors found 1 fixed 1", output);
            Assert.NotNull(Seen[0]);
            Assert.Same(AcWebServices.Instance, Seen[1]);
        }
    }
}

using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: CommandClass(typeof(ManagedApi.Tests.StartCommands))]

namespace ManagedApi.Tests
{
    public class StartCommands
    {
        public static int Runs;
        public static string Drawing;

        [CommandMethod("TESTRUN")]
        public static void TestRun()
        {
            Runs++;
            // A session loaded with drawing text is expected to report "named".
            Drawing = Application.DocumentManager.MdiActiveDocument.IsNamedDrawing ? "named" : "unnamed";
        }

        [CommandMethod("TESTTHROW")]
        public static void TestThrow()
        {
            throw new InvalidOperationException("boom");
        }

        [CommandMethod("TESTHIDDEN")]
        [EnvVarExistsCondition("MANAGEDAPI_TESTS_NO_SUCH_VARIABLE", null)]
        public static void TestHidden()
        {
        }
    }

    /// <summary>Not named by [CommandClass], so its command must not be registered.</summary>
    public class UnlistedCommands
    {
        [CommandMethod("TESTUNLISTED")]
        public static void TestUnlisted()
        {
        }
    }

    public class StartAndCommandTests
    {
        [Fact]
        public void StartInitializesTheLayerAndStopTerminatesIt()
        {
            using (new HostSession())
            {
                Document document = Application.DocumentManager.MdiActiveDocument;
                Assert.NotNull(document);
                // The host's document pointer must map back to the same wrapper instance, not a
                // new one.
                Assert.Same(document, Document.Create(Host.ActiveDocument.Pointer));
            }
            // After the session is disposed, the document manager is null and no commands remain.
            Assert.Null(Application.DocumentManager);
            Assert.Empty(Host.Commands);
        }

        [Fact]
        public void NetloadedCommandRunsWhenTyped()
        {
            StartCommands.Runs = 0;
            using (var session = new HostSession("TESTRUN\n", "POINT 0 1,2 Model\n"))
            {
                session.Run();
            }
            Assert.Equal(1, StartCommands.Runs);
            Assert.Equal("named", StartCommands.Drawing);
        }

        [Fact]
        public void OnlyCommandClassTypesAndHoldingConditionsAreRegistered()
        {
            using (new HostSession())
            {
                Assert.True(Host.Commands.ContainsKey("TESTRUN"));
                Assert.False(Host.Commands.ContainsKey("TESTUNLISTED"));
                Assert.False(Host.Commands.ContainsKey("TESTHIDDEN"));
            }
        }

        [Fact]
        public void ThrowingCommandIsReportedAndTheNextStillRuns()
        {
            StartCommands.Runs = 0;
            string output;
            // The failure is reported, the next command still runs, and an unknown name gets its
            // own message.
            using (var session = new HostSession("TESTTHROW\nTESTRUN\nNOSUCHCOMMAND\n"))
            {
                output = session.Run();
            }
            Assert.Contains("boom", output);
            Assert.Contains("Command TESTTHROW failed", output);
            Assert.Equal(1, StartCommands.Runs);
            Assert.Contains("Unknown command \"NOSUCHCOMMAND\".", output);
        }
    }
}

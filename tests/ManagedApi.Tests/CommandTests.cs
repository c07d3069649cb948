/*
 * Integration tests for how the managed layer hosts commands, lisp functions, per-document classes
 * and script callbacks. The assembly attributes below register the test classes with the library.
 * Each test first resets the static fields it will read, then creates a HostSession with a
 * scripted input, runs it and checks the printed output or those fields. The static fields are
 * shared by every test, so a test that reads one without resetting it would see counts left by
 * earlier tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;

[assembly: CommandClass(typeof(ManagedApi.Tests.LispCommands))]
[assembly: CommandClass(typeof(ManagedApi.Tests.PerDocumentCommands))]
[assembly: CommandClass(typeof(ManagedApi.Tests.ContextCommands))]
[assembly: PerDocumentClass(typeof(ManagedApi.Tests.PerDocumentData))]
[assembly: JSInteropApplication(typeof(ManagedApi.Tests.ScriptCallbacks))]

namespace ManagedApi.Tests
{
    public class LispCommands
    {
        /// <summary>
        /// Holds the atoms of the most recent TESTARGS call, so a later call overwrites them. Tests
        /// read it after the session has ended.
        /// </summary>
        public static TypedValue[] Arguments;
        /// <summary>
        /// Counts the calls to Long. The return-type test expects it to stay at 0, which shows the
        /// function is rejected without being invoked.
        /// </summary>
        public static int LongRuns;

        /// <summary>
        /// Sends back a buffer built from the same atoms it received, so the host prints the
        /// arguments as one lisp list.
        /// </summary>
        [LispFunction("TESTARGS")]
        public static ResultBuffer EchoArguments(ResultBuffer args)
        {
            Arguments = args.AsArray();
            return new ResultBuffer(Arguments);
        }

        [LispFunction("TESTNIL")]
        public static object Nil(ResultBuffer args) => null;

        [LispFunction("TESTT")]
        public static bool True(ResultBuffer args) => true;

        [LispFunction("TESTINT")]
        public static int Integer(ResultBuffer args) => 42;

        [LispFunction("TESTREAL")]
        public static double Real(ResultBuffer args) => 2.5;

        [LispFunction("TESTSTR")]
        public static string Text(ResultBuffer args) => "abc";

        /// <summary>
        /// Takes no ResultBuffer parameter, yet it is still callable as a lisp function. Its
        /// one-atom buffer prints as the list ("noarg").
        /// </summary>
        [LispFunction("TESTNOARG")]
        public static ResultBuffer NoArgument() => new ResultBuffer(new TypedValue((int)LispDataType.Text, "noarg"));

        [LispFunction("TESTPT")]
        public static Point3d Point(ResultBuffer args) => new Point3d(1, 2, 3);

        /// <summary>
        /// The long return type is reported as "System.Int64, which cannot be returned to lisp",
        /// and the call never happens.
        /// </summary>
        [LispFunction("TESTLONG")]
        public static long Long(ResultBuffer args)
        {
            LongRuns++;
            return 1;
        }

        /// <summary>
        /// The test relies on this environment variable being unset. That makes the condition
        /// false, so TESTLISPHIDDEN is never defined.
        /// </summary>
        [LispFunction("TESTLISPHIDDEN")]
        [EnvVarExistsCondition("MANAGEDAPI_TESTS_NO_SUCH_VARIABLE", null)]
        public static int Hidden(ResultBuffer args) => 0;
    }

    /// <summary>An instance command class: one instance per document.</summary>
    public class PerDocumentCommands : IDisposable
    {
        /// <summary>
        /// Records the instance that served each TESTPERDOC run, so tests can compare instances by
        /// reference.
        /// </summary>
        public static List<PerDocumentCommands> Runs = new List<PerDocumentCommands>();
        /// <summary>
        /// Counts Dispose calls. The host is expected to make one call when it closes the document
        /// that owns the instance.
        /// </summary>
        public static int Disposed;

        [CommandMethod("TESTPERDOC")]
        public void Run()
        {
            Runs.Add(this);
        }

        public void Dispose()
        {
            Disposed++;
        }
    }

    /// <summary>
    /// Counts constructions and disposals. The host is expected to keep one instance for each open
    /// document.
    /// </summary>
    public class PerDocumentData : IDisposable
    {
        public static int Made;
        public static int Disposed;

        public PerDocumentData()
        {
            Made++;
        }

        public void Dispose()
        {
            Disposed++;
        }
    }

    /// <summary>
    /// Its EntryPoint names the callback that a JSCALL line selects. Here that name is TESTECHO.
    /// </summary>
    public sealed class ScriptCallableAttribute : Attribute, IJavaScriptCallableInternal
    {
        public ScriptCallableAttribute(string entryPoint)
        {
            EntryPoint = entryPoint;
        }

        public string EntryPoint { get; }
    }

    public class ScriptCallbacks
    {
        /// <summary>
        /// Receives the JSON text that follows the entry-point name and returns it with "echo " in
        /// front. The host prints the result.
        /// </summary>
        [ScriptCallable("TESTECHO")]
        public static object Echo(string json) => "echo " + json;
    }

    public class ContextCommands
    {
        /// <summary>
        /// Records how far the TESTAWAIT command got, in order.
        /// </summary>
        public static List<string> Steps = new List<string>();

        /// <summary>
        /// The SEHException is expected to go to the host's crash reports rather than to the
        /// exception dialog.
        /// </summary>
        [CommandMethod("TESTNATIVE")]
        public static void ThrowNative()
        {
            throw new SEHException("native");
        }

        /// <summary>
        /// Because the method is async void, the command's call returns at the first await. The
        /// remaining steps run later, as continuations.
        /// </summary>
        [CommandMethod("TESTAWAIT")]
        public static async void Await()
        {
            Steps.Add("in " + Host.CurrentCommand);
            await Task.Yield();
            // After the yield the command is expected to be over, so CurrentCommand is null and
            // prints as "idle". True records that the continuation runs under the library's
            // SynchronizationContext.
            Steps.Add("resumed " + (Host.CurrentCommand ?? "idle") + " " + (System.Threading.SynchronizationContext.Current is Autodesk.AutoCAD.Runtime.SynchronizationContext));
            await Task.Yield();
            Steps.Add("resumed again");
        }
    }

    public class CommandTests
    {
        [Fact]
        public void LispFunctionGetsTheTypedAtomsInOrderAndTheHostPrintsItsResult()
        {
            string output;
            using (var session = new HostSession("(testargs 1 -2.5 \"a b\" '(1 2 3) '(4 5))\n"))
            {
                output = session.Run();
            }
            // Assert.Equal compares these boxed values with Equals. So the integer atom must
            // arrive as an Int32 and -2.5 as a double. The quoted three-element list must arrive
            // as a Point3d and the two-element list as a Point2d.
            Assert.Equal(new object[] { 1, -2.5, "a b", new Point3d(1, 2, 3), new Point2d(4, 5) }, Array.ConvertAll(LispCommands.Arguments, v => v.Value));
            // Each type code pairs by position with the atom in the line above, in script order.
            Assert.Equal(new short[] { 5010, 5001, 5005, 5009, 5002 }, Array.ConvertAll(LispCommands.Arguments, v => v.TypeCode));
            // The echoed list is printed with the point coordinates as reals (1.0 2.0 3.0), even
            // though the script typed them as integers.
            Assert.Contains("(1 -2.5 \"a b\" (1.0 2.0 3.0) (4.0 5.0))" + Environment.NewLine, output);
        }

        [Fact]
        public void EachMarshalledResultReachesTheHostAndAnotherReturnTypeIsReported()
        {
            // Reset before the session so that the later check for 0 counts only this run.
            LispCommands.LongRuns = 0;
            string output;
            // (nosuch 1) calls an undefined function. In (testint 1 x), the x is the argument the
            // host rejects as bad.
            using (var session = new HostSession("(testnil)\n(testt)\n(testint)\n(testreal)\n(teststr)\n(testnoarg)\n(testpt)\n(testlong)\n(nosuch 1)\n(testint 1 x)\n"))
            {
                output = session.Run();
            }
            string n = Environment.NewLine;
            // The results are printed in order, each followed by the next "Command: " prompt. Null
            // becomes nil, true becomes T, and the string is quoted. A ResultBuffer or a point is
            // printed as a list.
            Assert.Contains("(testnil)" + n + "nil" + n + "Command: (testt)" + n + "T" + n + "Command: (testint)" + n + "42" + n
                + "Command: (testreal)" + n + "2.5" + n + "Command: (teststr)" + n + "\"abc\"" + n + "Command: (testnoarg)" + n + "(\"noarg\")" + n + "Command: (testpt)" + n + "(1.0 2.0 3.0)" + n, output);
            Assert.Contains("; error: Lisp function Long returns System.Int64, which cannot be returned to lisp.", output);
            Assert.Equal(0, LispCommands.LongRuns);
            Assert.Contains("; error: no function definition: NOSUCH", output);
            Assert.Contains("; error: bad argument: x", output);
        }

        [Fact]
        public void ALispFunctionWhoseConditionIsFalseIsNotDefined()
        {
            using (new HostSession())
            {
                Assert.True(Host.IsLispFunctionDefined("TESTINT"));
                Assert.False(Host.IsLispFunctionDefined("TESTLISPHIDDEN"));
            }
        }

        [Fact]
        public void PerDocumentCommandClassKeepsOneInstancePerDocumentAndDisposesItWithTheDocument()
        {
            PerDocumentCommands.Runs.Clear();
            PerDocumentCommands.Disposed = 0;
            string output;
            // Trace: two runs in the first document share one instance, and NEW plus a run adds a
            // second. The two CLOSEs dispose both, and the next run fails with no document open. A
            // final NEW plus a run adds a third, which the end of the session disposes. That gives
            // 4 runs and 3 disposals.
            using (var session = new HostSession("TESTPERDOC\nTESTPERDOC\nNEW\nTESTPERDOC\nCLOSE\nCLOSE\nTESTPERDOC\nNEW\nTESTPERDOC\n"))
            {
                output = session.Run();
            }
            List<PerDocumentCommands> runs = PerDocumentCommands.Runs;
            Assert.Equal(4, runs.Count);
            Assert.Same(runs[0], runs[1]);
            Assert.NotSame(runs[0], runs[2]);
            Assert.NotSame(runs[0], runs[3]);
            Assert.Equal(3, PerDocumentCommands.Disposed);
            // The failed run adds nothing to Runs, which is why the count is 4 and not 5.
            Assert.Contains("Command TESTPERDOC failed: No active document.", output);
        }

        [Fact]
        public void PerDocumentClassGetsOneInstancePerOpenDocumentIncludingThoseOpenAlready()
        {
            PerDocumentData.Made = 0;
            PerDocumentData.Disposed = 0;
            // The document already open when the session starts gets an instance, so Made is 1
            // before Run. Two NEWs raise it to 3, and CLOSE disposes one.
            using (var session = new HostSession("NEW\nNEW\nCLOSE\n"))
            {
                Assert.Equal(1, PerDocumentData.Made);
                session.Run();
                Assert.Equal(3, PerDocumentData.Made);
                Assert.Equal(1, PerDocumentData.Disposed);
            }
            // Ending the session disposes the two instances still open, which brings Disposed from
            // 1 to 3.
            Assert.Equal(3, PerDocumentData.Disposed);
        }

        [Fact]
        public void ScriptCallbackIsCalledWithTheJsonAndItsResultPrinted()
        {
            string output;
            using (var session = new HostSession("JSCALL TESTECHO {\"a\": 1}\n"))
            {
                output = session.Run();
            }
            Assert.Contains("echo {\"a\": 1}" + Environment.NewLine, output);
        }

        [Fact]
        public void NewDocumentGetsTheLispFunctionsAgainWithoutDuplicates()
        {
            StartCommands.Runs = 0;
            string output;
            using (var session = new HostSession("NEW\n(testint)\nTESTRUN\n"))
            {
                // Measured after the session has started but before NEW. Equal counts afterwards
                // show that the new document adds no duplicate command entries.
                int commands = Host.Commands.Count;
                output = session.Run();
                Assert.Equal(commands, Host.Commands.Count);
                Assert.Equal(2, Host.Documents.Count);
            }
            Assert.Contains("(testint)" + Environment.NewLine + "42", output);
            // TESTRUN appears once in the script and must run exactly once, even though two
            // documents are open.
            Assert.Equal(1, StartCommands.Runs);
        }

        [Fact]
        public void ManagedExceptionShowsTheDialogAndANativeOneTakesTheCrashReport()
        {
            using (var session = new HostSession("TESTTHROW\n"))
            {
                string output = session.Run();
                // A managed exception is shown in the "** type: message **" form and produces no
                // crash report.
                Assert.Contains("** System.InvalidOperationException: boom **", output);
                Assert.Empty(Host.CrashReports);
                // Executed directly on the host rather than through the script. Exactly one crash
                // report must follow, and the failure is still written to the session output.
                Host.Execute("TESTNATIVE");
                Assert.Single(Host.CrashReports);
                Assert.Contains("SEHException", Host.CrashReports[0]);
                Assert.Contains("Command TESTNATIVE failed", session.Output);
            }
        }

        [Fact]
        public void AwaitInACommandResumesInTheApplicationContext()
        {
            ContextCommands.Steps.Clear();
            using (var session = new HostSession("TESTAWAIT\n"))
            {
                session.Run();
            }
            // The first step runs inside TESTAWAIT. Both later steps run after the command has
            // ended.
            Assert.Equal(new[] { "in TESTAWAIT", "resumed idle True", "resumed again" }, ContextCommands.Steps);
        }

        [Fact]
        public void ModuleExitWorkIsRegisteredAtStartAndEachHandlerRunsOnce()
        {
            Type type = typeof(Host).Assembly.GetType("ModuleLoading.ModuleUninitializer");
            // Reads the static stack of exit handlers by reflection, since the field is not
            // public.
            Stack uninitializer = (Stack)type.GetField("_ModuleUninitializer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            int registered = uninitializer.Count;
            using (new HostSession())
            {
            }
            // Starting a session pushes one handler, and ending the session does not pop it.
            Assert.Equal(registered + 1, uninitializer.Count);
            int runs = 0;
            uninitializer.Push(new EventHandler((sender, e) => runs++));
            MethodInfo unload = type.GetMethod("SingletonDomainUnload", BindingFlags.NonPublic | BindingFlags.Instance);
            // Called twice on the same stack. The pushed counter ends at 1, so a second unload
            // does not run the handlers again.
            unload.Invoke(uninitializer, new object[] { null, EventArgs.Empty });
            unload.Invoke(uninitializer, new object[] { null, EventArgs.Empty });
            Assert.Equal(1, runs);
        }
    }
}

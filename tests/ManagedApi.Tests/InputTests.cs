using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.InputCommands))]

namespace ManagedApi.Tests
{
    public class InputCommands
    {
        public static List<object> Results = new List<object>();
        public static List<object> Seen = new List<object>();
        private static int s_snapCalls;

        private static Editor Ed => Application.DocumentManager.MdiActiveDocument.Editor;

        private static void Describe(object sender, PointFilterEventArgs e)
        {
            InputPointContext c = e.Context;
            string modes = string.Join(",", Array.ConvertAll(c.GetCustomObjectSnapModes(), m => m.GlobalModeString));
            Seen.AddRange(new object[] { sender == Ed, c.Document == Ed.Document, c.PointComputed, c.History, c.ObjectSnapMask, c.ObjectSnapOverrides, modes, c.GetCustomObjectSnapOverrides().Length, c.DrawContext == null });
            e.Result.ToolTipText = "filtered " + c.ToolTipText;
        }

        private static void RetryThenSnap(object sender, PointFilterEventArgs e)
        {
            if (++s_snapCalls == 1)
            {
                e.Result.Retry = true;
            }
            else
            {
                e.Result.NewPoint = new Point3d(9, 9, 0);
            }
        }

        [CommandMethod("TFILTER")]
        public static void FilterOn() => Ed.PointFilter += Describe;

        [CommandMethod("TUNFILTER")]
        public static void FilterOff() => Ed.PointFilter -= Describe;

        [CommandMethod("TMONITOR")]
        public static void MonitorOn() => Ed.PointMonitor += (sender, e) => e.AppendToolTipText("seen " + e.Context.ToolTipText);

        [CommandMethod("TGETPOINT")]
        public static void GetPoint() => Results.Add(Ed.GetPoint("Point: ").Value);

        [CommandMethod("TSNAP")]
        public static void Snap()
        {
            s_snapCalls = 0;
            Ed.PointFilter += RetryThenSnap;
            GetPoint();
            Ed.PointFilter -= RetryThenSnap;
        }

        [CommandMethod("TDIALOG")]
        public static void Dialog()
        {
            HostWindow window = Host.CreateWindow();
            EditorUserInteraction first = Ed.StartUserInteraction(window.Handle);
            Results.Add(window.Visible);
            GetPoint();
            first.End();
            Results.Add(window.Visible);
            EditorUserInteraction second = Ed.StartUserInteraction(window.Handle);
            first.Dispose();
            Results.Add(window.Visible);
            second.End();
            Results.Add(window.Visible);
        }
    }

    public class TestTransient : Transient
    {
    }

    public class InputTests
    {
        private const string Drawing = "LINE walls 0,0 10,0 Model\n";

        private static string Run(string script, Action started = null)
        {
            InputCommands.Results.Clear();
            InputCommands.Seen.Clear();
            using (var session = new HostSession(script, Drawing))
            {
                started?.Invoke();
                return session.Run().Replace("\r", "");
            }
        }

        [Fact]
        public void FilterTooltipShows()
        {
            string output = Run("TFILTER\nTGETPOINT\n5,0.2\n");
            Assert.Contains("Point: 5,0.2\nTooltip: filtered LINE on walls\n", output);
            Assert.Equal(new Point3d(5, 0.2, 0), InputCommands.Results[0]);
        }

        [Fact]
        public void MonitorAppendsToTheTooltip()
        {
            string output = Run("TMONITOR\nTGETPOINT\n5,0.2\n");
            Assert.Contains("Tooltip: seen LINE on walls", output);
        }

        [Fact]
        public void ContextReadsTheHostsInputPoint()
        {
            Host.CustomObjectSnapModes.Add("_CENTROID");
            try
            {
                Run("TFILTER\nTGETPOINT\n1,1\n", () => Host.SetSystemVariable("OSMODE", 3));
            }
            finally
            {
                Host.CustomObjectSnapModes.Clear();
            }
            Assert.Equal(new object[] { true, true, true, PointHistoryBits.NotDigitizer, ObjectSnapMasks.End | ObjectSnapMasks.Middle, (ObjectSnapMasks)0, "_CENTROID", 0, true }, InputCommands.Seen);
        }

        [Fact]
        public void FilterRetryAsksAgainAndItsNewPointIsReturned()
        {
            string output = Run("TSNAP\n1,1\n2,2\n");
            Assert.Contains("Point: 1,1\n", output);
            Assert.Contains("Point: 2,2\n", output);
            Assert.Equal(new object[] { new Point3d(9, 9, 0) }, InputCommands.Results);
        }

        [Fact]
        public void RemovingTheFilterStopsTheCalls()
        {
            string output = Run("TFILTER\nTGETPOINT\n1,1\nTUNFILTER\nTGETPOINT\n2,2\n");
            Assert.Equal(2, output.Split(new[] { "Tooltip: filtered" }, StringSplitOptions.None).Length);
            Assert.Equal(new Point3d(2, 2, 0), InputCommands.Results[1]);
        }

        [Fact]
        public void UserInteractionHidesTheDialogAndRestoresItOnce()
        {
            Run("TDIALOG\n3,4\n");
            Assert.Equal(new object[] { false, new Point3d(3, 4, 0), true, false, true }, InputCommands.Results);
        }

        [Fact]
        public void HandledDeviceInputIsReportedAsHandled()
        {
            var transient = new TestTransient();
            transient.DeviceInput += (sender, e) => e.Handled = e.Message == 0x201 && sender == transient;
            MethodInfo raise = typeof(Editor).Assembly.GetType("Module1").GetMethod("RaiseDeviceInput", BindingFlags.Static | BindingFlags.NonPublic);
            IntPtr drawable = Native.Alloc(transient);
            try
            {
                object Raise(uint message) => raise.Invoke(null, new object[] { IntPtr.Zero, drawable, 0L, message, 0UL, 0L });
                Assert.Equal(true, Raise(0x201));
                Assert.Equal(false, Raise(0x200));
            }
            finally
            {
                Native.Delete(drawable);
            }
        }
    }
}

// Stand-in host: the editor state the layer reads and changes: commands run from the layer (with
// their arguments as prompt answers), command versions, regeneration, the screen shown, the
// current visual style and the cursor badges. Nothing is drawn; the host keeps the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace HostStandIn
{
    public static unsafe partial class Host
    {
        private static readonly Queue<Action> s_deferredCommands = new Queue<Action>();
        private static bool s_lastCallbackCommandCancelled;
        private static int s_nextCommandVersion = 1;
        private static int s_commandVersion = 1;
        private static int s_currentCommandFlags;

        public static int RegenCount { get; private set; }

        public static int RegenPending { get; private set; }

        /// <summary>The ids of the layers the last layer regeneration covered.</summary>
        public static IReadOnlyList<long> RegeneratedLayers { get; private set; } = new long[0];

        /// <summary>"graphics" or "text": the screen the host shows.</summary>
        public static string Screen { get; private set; } = "graphics";

        public static string VisualStyle { get; private set; } = "2dWireframe";

        public static bool IsVisualStyle2d => VisualStyle == "2dWireframe";

        /// <summary>The supplemental cursor images by their native pointer, with their priority.</summary>
        public static Dictionary<IntPtr, int> CursorImages { get; } = new Dictionary<IntPtr, int>();

        public static (int X, int Y) CursorOffset { get; set; }

        private static readonly bool s_visualStyleBuiltIn = RegisterBuiltIn("VSCURRENT", argument =>
        {
            string style = argument ?? NextAnswer("Enter an option [2dwireframe/Wireframe/Hidden/Realistic/Conceptual]: ");
            if (!string.IsNullOrEmpty(style))
            {
                VisualStyle = style.Equals("2dwireframe", StringComparison.OrdinalIgnoreCase) ? "2dWireframe" : style;
            }
        });

        /// <summary>Command arguments as the answers their prompts would read.</summary>
        private static List<string> Answers(TypedValue[] values, int start)
        {
            var answers = new List<string>();
            for (int i = start; i < values.Length; i++)
            {
                object value = values[i].Value;
                switch (value)
                {
                    case null: answers.Add(""); break;
                    case Point3d p: answers.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.X, p.Y, p.Z)); break;
                    case Point2d p: answers.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1}", p.X, p.Y)); break;
                    case ObjectId id: answers.Add(((long)id.OldIdPtr).ToString(CultureInfo.InvariantCulture)); break;
                    default: answers.Add(Convert.ToString(value, CultureInfo.InvariantCulture)); break;
                }
            }
            return answers;
        }

        /// <summary>
        /// Runs a command with arguments: the first is the command name, the others answer its
        /// prompts in order (a pause token leaves one to the user).
        /// </summary>
        internal static int RunCommandWithArguments(TypedValue[] values)
        {
            if (values.Length == 0 || !(values[0].Value is string name))
            {
                return Interop.RTERROR;
            }
            QueueAnswers(Answers(values, 1));
            try
            {
                return Execute(name);
            }
            finally
            {
                ClearAnswers();
            }
        }

        /// <summary>
        /// A command run from the layer with a callback: it runs once the calling command's handler
        /// has returned, and then the callback is called.
        /// </summary>
        internal static void DeferCommand(TypedValue[] values, Func<int> callback)
        {
            s_deferredCommands.Enqueue(() =>
            {
                s_lastCallbackCommandCancelled = RunCommandWithArguments(values) == Interop.RTCAN;
                callback();
            });
        }

        private static void RunDeferredCommands()
        {
            while (s_deferredCommands.Count > 0)
            {
                s_deferredCommands.Dequeue()();
            }
        }

        internal static bool LastCallbackCommandCancelled => s_lastCallbackCommandCancelled;

        internal static void InitCommandVersion(int version)
        {
            s_nextCommandVersion = version;
        }

        internal static int CommandVersion => s_commandVersion;

        /// <summary>No command runs, or the one running is transparent.</summary>
        internal static bool IsQuiescentForTransparentCommand => s_currentCommand == null || (s_currentCommandFlags & 1) != 0;

        internal static void Regen()
        {
            RegenCount++;
            RegenPending = 0;
            s_output.WriteLine("Regenerating model.");
            OnRegen();
        }

        internal static void RegenLayers(long[] layers, int regenPending)
        {
            RegeneratedLayers = layers;
            RegenPending = regenPending;
        }

        /// <summary>Layer changes take effect; the drawing then needs a regeneration.</summary>
        internal static void ApplyLayerTableChanges()
        {
            RegenPending = 1;
        }

        internal static void ShowScreen(string screen)
        {
            Screen = screen;
        }

        internal static void SetVisualStyle2d()
        {
            VisualStyle = "2dWireframe";
        }
    }
}

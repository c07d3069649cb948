// Stand-in host: a plain command-line stand-in for the CAD application that loads this layer. It
// keeps the open documents and their drawings, the command table and each document's lisp
// function table the layer registers, the system variables, the reactor lists, and reads its
// command-line input from a TextReader and writes to a TextWriter. It is not a rebuild of the
// host application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;

namespace HostStandIn
{
    /// <summary>A command the layer registered.</summary>
    public sealed class HostCommand
    {
        public string GlobalName;
        public string LocalName;
        public int Flags;
        internal rennolix.CommandHandler Handler;
    }

    public static partial class Host
    {
        private static TextReader s_input;
        private static TextWriter s_output;
        private static Autodesk.AutoCAD.Internal.ExtensionApplication s_layer;
        private static readonly List<HostDocument> s_documents = new List<HostDocument>();
        private static HostDocument s_active;
        private static readonly Dictionary<string, HostCommand> s_commands = new Dictionary<string, HostCommand>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, object> s_systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, List<IntPtr>> s_reactors = new Dictionary<string, List<IntPtr>>();
        private static readonly List<string> s_crashReports = new List<string>();
        private static string s_currentCommand;
        private static bool s_commandCancelled;
        private static bool s_quit;
        private static readonly Queue<Action> s_applicationContextCalls = new Queue<Action>();

        public static IReadOnlyList<HostDocument> Documents => s_documents;

        public static HostDocument ActiveDocument => s_active;

        public static IReadOnlyDictionary<string, HostCommand> Commands => s_commands;

        /// <summary>Crash reports the host would have sent before ending the process.</summary>
        public static IReadOnlyList<string> CrashReports => s_crashReports;

        /// <summary>The registry root the host keeps the user's settings under.</summary>
        public static string UserRegistryProductRootKey { get; set; } = @"Software\HostStandIn\R1";

        /// <summary>
        /// Starts the host on the given input and output, loads this layer and opens the drawing
        /// (or a new one). Any state of an earlier start is dropped.
        /// </summary>
        public static void Start(TextReader input, TextWriter output, string drawingFile = null)
        {
            s_input = input;
            s_output = output;
            s_documents.Clear();
            s_active = null;
            s_commands.Clear();
            s_reactors.Clear();
            s_crashReports.Clear();
            s_systemVariables.Clear();
            s_systemVariables["CPROFILE"] = "Default";
            s_quit = false;
            s_applicationContextCalls.Clear();
            s_scriptCallbacks.Clear();
            s_deferredCommands.Clear();
            s_pendingAnswers.Clear();
            s_selectionSets.Clear();
            s_keywords = null;
            s_nextCommandVersion = 1;
            s_commandVersion = 1;
            RegenCount = 0;
            RegenPending = 0;
            Screen = "graphics";
            VisualStyle = "2dWireframe";
            CursorImages.Clear();
            CustomObjectSnapModes.Clear();
            s_layer = new Autodesk.AutoCAD.Internal.ExtensionApplication();
            s_layer.Initialize();
            Open(drawingFile);
        }

        /// <summary>Closes the documents (one whose close is vetoed stays open) and unloads the layer.</summary>
        public static void Stop()
        {
            for (int i = s_documents.Count - 1; i >= 0; i--)
            {
                Close(s_documents[i]);
            }
            s_layer?.Terminate();
            s_layer = null;
        }

        /// <summary>Runs typed command lines until the input ends or QUIT is typed.</summary>
        public static void Run()
        {
            while (!s_quit)
            {
                RunApplicationContextCalls();
                Module1.RaiseIdle();
                string line = s_input.ReadLine();
                if (line == null)
                {
                    break;
                }
                s_output.WriteLine("Command: " + line);
                Execute(line);
            }
        }

        /// <summary>
        /// Runs one command line: a lisp expression, a built-in or a registered command. Returns
        /// the host's status: RTNORM, RTCAN for a cancelled command, RTERROR for a failed or
        /// unknown one.
        /// </summary>
        public static int Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                return Interop.RTNONE;
            }
            if (line.StartsWith("(", StringComparison.Ordinal))
            {
                EvaluateLisp(line);
                return Interop.RTNORM;
            }
            int space = line.IndexOf(' ');
            string name = (space < 0 ? line : line.Substring(0, space)).TrimStart('_', '.');
            string argument = space < 0 ? null : line.Substring(space + 1).Trim();
            if (RunBuiltIn(name, argument))
            {
                return Interop.RTNORM;
            }
            if (s_commands.TryGetValue(name, out HostCommand command))
            {
                return RunCommand(command.GlobalName, command.Handler, command.Flags);
            }
            s_output.WriteLine("Unknown command \"" + name.ToUpperInvariant() + "\".");
            OnUnknownCommand(name);
            return Interop.RTERROR;
        }

        /// <summary>
        /// Runs a command's handler between its start and end notifications. A cancelled prompt
        /// makes it a cancelled command, and an exception out of the handler a failed one; the
        /// host goes on either way.
        /// </summary>
        internal static int RunCommand(string globalName, rennolix.CommandHandler handler, int flags)
        {
            string outer = s_currentCommand;
            bool outerCancelled = s_commandCancelled;
            int outerFlags = s_currentCommandFlags;
            int outerVersion = s_commandVersion;
            s_currentCommand = globalName;
            s_commandCancelled = false;
            s_currentCommandFlags = flags;
            s_commandVersion = s_nextCommandVersion;
            s_nextCommandVersion = 1;
            if (outer == null)
            {
                NotifyQuiescentState(false);
            }
            OnCommandWillStart(globalName);
            int status = Interop.RTNORM;
            try
            {
                handler();
                RunDeferredCommands();
                if (s_commandCancelled)
                {
                    status = Interop.RTCAN;
                    OnCommandCancelled(globalName);
                }
                else
                {
                    OnCommandEnded(globalName);
                }
            }
            catch (Exception e)
            {
                status = Interop.RTERROR;
                s_output.WriteLine("Command " + globalName + " failed: " + e.Message);
                OnCommandFailed(globalName);
            }
            finally
            {
                s_currentCommand = outer;
                s_commandCancelled = outerCancelled;
                s_currentCommandFlags = outerFlags;
                s_commandVersion = outerVersion;
                OnCommandFinished(globalName);
                if (outer == null)
                {
                    NotifyQuiescentState(true);
                }
            }
            return status;
        }

        public static string CurrentCommand => s_currentCommand;

        internal static void QueueApplicationContextCall(Action call)
        {
            s_applicationContextCalls.Enqueue(call);
        }

        /// <summary>Runs the calls queued for the application context, each once, in order.</summary>
        private static void RunApplicationContextCalls()
        {
            while (s_applicationContextCalls.Count > 0)
            {
                s_applicationContextCalls.Dequeue()();
            }
        }

        private static readonly bool s_quitBuiltIn = RegisterBuiltIn("QUIT", argument => s_quit = true);
        private static readonly bool s_netloadBuiltIn = RegisterBuiltIn("NETLOAD", NetLoad);
        private static readonly bool s_openBuiltIn = RegisterBuiltIn("OPEN", OpenFile);
        private static readonly bool s_newBuiltIn = RegisterBuiltIn("NEW", argument => Open(null));
        private static readonly bool s_closeBuiltIn = RegisterBuiltIn("CLOSE", argument =>
        {
            if (s_active != null)
            {
                Close(s_active);
            }
        });

        /// <summary>The host's own commands: those a job needs the host to perform.</summary>
        private static bool RunBuiltIn(string name, string argument)
        {
            if (!s_builtIns.TryGetValue(name, out Action<string> builtIn))
            {
                return false;
            }
            builtIn(argument);
            return true;
        }

        private static Dictionary<string, Action<string>> s_builtIns;

        /// <summary>
        /// A built-in command, taking the rest of its command line (or null). Each area registers
        /// its built-ins from a static field initializer in its own file.
        /// </summary>
        private static bool RegisterBuiltIn(string name, Action<string> builtIn)
        {
            if (s_builtIns == null)
            {
                s_builtIns = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);
            }
            s_builtIns[name] = builtIn;
            return true;
        }

        /// <summary>NETLOAD path: loads a plug-in through the layer's extension loader.</summary>
        private static void NetLoad(string argument)
        {
            string path = argument ?? NextAnswer("Assembly file name: ");
            if (path == null)
            {
                return;
            }
            try
            {
                Autodesk.AutoCAD.ApplicationServices.ExtensionLoader.Load(path.Trim('"'));
            }
            catch (Exception e)
            {
                s_output.WriteLine("Cannot load assembly. Error details: " + e.Message);
            }
        }

        /// <summary>OPEN path: a drawing that cannot be read is reported and the session goes on.</summary>
        private static void OpenFile(string argument)
        {
            string drawing = argument ?? NextAnswer("File to open: ");
            if (drawing == null)
            {
                return;
            }
            try
            {
                Open(drawing.Trim('"'));
            }
            catch (Exception e) when (e is IOException || e is FormatException)
            {
                s_output.WriteLine("Cannot open drawing. Error details: " + e.Message);
            }
        }

        /// <summary>
        /// Opens a drawing file (between the begin and end open notifications), or a new drawing
        /// for null, and makes it current. The layer then registers its commands and lisp functions
        /// again, so they reach the new document's lisp.
        /// </summary>
        public static HostDocument Open(string drawingFile)
        {
            HostDocument document;
            if (drawingFile == null)
            {
                document = HostDocument.New(s_documents.Count + 1);
            }
            else
            {
                OnBeginDwgOpen(drawingFile);
                document = HostDocument.Load(drawingFile);
                OnEndDwgOpen(drawingFile);
            }
            s_documents.Add(document);
            s_active = document;
            OnDocumentCreated(document);
            Autodesk.AutoCAD.ApplicationServices.ExtensionLoader.ReregCmd();
            return document;
        }

        /// <summary>
        /// Closes a document unless a reactor vetoes the close, which is then aborted; otherwise the
        /// reactors hear that the close starts and that the document is about to be destroyed.
        /// </summary>
        public static void Close(HostDocument document)
        {
            if (OnBeginDocumentClose(document))
            {
                OnCloseAborted(document);
                return;
            }
            OnCloseWillStart(document);
            OnDocumentToBeDestroyed(document);
            s_documents.Remove(document);
            if (s_active == document)
            {
                s_active = s_documents.LastOrDefault();
            }
            document.Release();
        }

        internal static IntPtr WorkingDatabasePointer => s_active == null ? IntPtr.Zero : s_active.Database.Pointer;

        /// <summary>
        /// Shows a prompt and reads the answer line; null at the end of input. The answer is echoed
        /// after the prompt, as a terminal would show it.
        /// </summary>
        public static string ReadLine(string prompt)
        {
            s_output.Write(prompt);
            string answer = s_input.ReadLine();
            s_output.WriteLine(answer ?? "");
            return answer;
        }

        /// <summary>Marks the running command as cancelled (a prompt was cancelled).</summary>
        internal static void NoteCancel()
        {
            s_commandCancelled = true;
        }

        public static void SetSystemVariable(string name, object value)
        {
            s_systemVariables[name] = value;
        }

        public static object GetSystemVariable(string name)
        {
            return s_systemVariables.TryGetValue(name, out object value) ? value : null;
        }

        internal static void RegisterCommand(HostCommand command)
        {
            s_commands[command.GlobalName] = command;
            if (command.LocalName != null && command.LocalName != command.GlobalName)
            {
                s_commands[command.LocalName] = command;
            }
        }

        internal static void RemoveCommand(string globalName)
        {
            foreach (string key in s_commands.Where(c => string.Equals(c.Value.GlobalName, globalName, StringComparison.OrdinalIgnoreCase)).Select(c => c.Key).ToList())
            {
                s_commands.Remove(key);
            }
        }

        /// <summary>Lisp functions are defined in the current document's lisp; none without one.</summary>
        internal static void DefineLispFunction(string name, rennolix.CommandHandler handler)
        {
            if (s_active != null)
            {
                s_active.LispFunctions[name] = handler;
            }
        }

        internal static void UndefineLispFunction(string name)
        {
            foreach (HostDocument document in s_documents)
            {
                document.LispFunctions.Remove(name);
            }
        }

        public static bool IsLispFunctionDefined(string name) => s_active != null && s_active.LispFunctions.ContainsKey(name);

        internal static void AddCrashReport(string report)
        {
            s_crashReports.Add(report);
            s_output.WriteLine("Crash report: " + report);
        }

        internal static void Alert(string message)
        {
            s_output.WriteLine("** " + message + " **");
        }

        // Reactor lists, one per kind of reactor the layer registers.
        internal static void AddReactor(string kind, IntPtr reactor)
        {
            if (!s_reactors.TryGetValue(kind, out List<IntPtr> list))
            {
                s_reactors[kind] = list = new List<IntPtr>();
            }
            if (!list.Contains(reactor))
            {
                list.Add(reactor);
            }
        }

        internal static void RemoveReactor(string kind, IntPtr reactor)
        {
            if (s_reactors.TryGetValue(kind, out List<IntPtr> list))
            {
                list.Remove(reactor);
            }
        }

        private static readonly Dictionary<string, IntPtr> s_texts = new Dictionary<string, IntPtr>();

        /// <summary>
        /// A native copy of a text, kept while the host runs as the host's own strings are kept
        /// while their objects live; null for null.
        /// </summary>
        internal static unsafe char* Text(string value)
        {
            if (value == null)
            {
                return null;
            }
            if (!s_texts.TryGetValue(value, out IntPtr text))
            {
                s_texts[value] = text = Marshal.StringToHGlobalUni(value);
            }
            return (char*)text;
        }

        /// <summary>A copy of the registered reactors of a kind, safe against changes while notifying.</summary>
        public static IntPtr[] Reactors(string kind)
        {
            return s_reactors.TryGetValue(kind, out List<IntPtr> list) ? list.ToArray() : new IntPtr[0];
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Geometry;
using System.Runtime.CompilerServices;

namespace Autodesk.AutoCAD.EditorInput {
    /// <summary>
    /// Provides methods to prompt the user for input, create and manipulate
    /// selection sets, display messages in the command-prompt area, etc.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Is an .NET wrapper for the native AcEditor.
    /// </para>
    /// </remarks>
    [Wrapper("AcEditor")]
    public sealed partial class Editor : MarshalByRefObject {
        private Document m_doc;
        /// <summary>
        /// This is created on the first PointFilter subscription and kept for the lifetime of the
        /// editor.
        /// </summary>
        unsafe private AcMgPointFilter* m_pointFilter;
        unsafe private AcMgPointMonitor* m_pointMonitor;
        /// <summary>
        /// A null value here means no input-context reactor has been created yet.
        /// </summary>
        unsafe private AcMgInputContextReactor* m_contextReactor;
        /// <summary>
        /// This string is passed as a command argument to pause for user input.
        /// </summary>
        public const string PauseToken = "\\";

        // Stash the events so we can fire them.
        private PromptEntityResultEventHandler m_pPromptedForEntityEvent;
        private PromptNestedEntityResultEventHandler m_pPromptedForNestedEntityEvent;
        private PromptStringResultEventHandler m_pPromptedForStringEvent;
        private PromptDoubleResultEventHandler m_pPromptedForDoubleEvent;
        private EventHandler m_pLeavingQuiescentStateEvent;
        private PromptKeywordOptionsEventHandler m_pPromptingForKeywordEvent;
        private PromptPointOptionsEventHandler m_pPromptingForPointEvent;
        private PromptPointResultEventHandler m_pPromptedForCornerEvent;
        private PromptIntegerOptionsEventHandler m_pPromptingForIntegerEvent;
        private PromptDoubleResultEventHandler m_pPromptedForAngleEvent;
        private PromptPointResultEventHandler m_pPromptedForPointEvent;
        private PromptIntegerResultEventHandler m_pPromptedForIntegerEvent;
        private PromptAngleOptionsEventHandler m_pPromptingForAngleEvent;
        private PromptNestedEntityOptionsEventHandler m_pPromptingForNestedEntityEvent;
        private EventHandler m_pEnteringQuiescentStateEvent;
        private PromptPointOptionsEventHandler m_pPromptingForCornerEvent;
        private PromptDistanceOptionsEventHandler m_pPromptingForDistanceEvent;
        private PromptDoubleResultEventHandler m_pPromptedForDistanceEvent;
        private PromptStringOptionsEventHandler m_pPromptingForStringEvent;
        private PromptEntityOptionsEventHandler m_pPromptingForEntityEvent;
        private PromptStringResultEventHandler m_pPromptedForKeywordEvent;
        private PromptDoubleOptionsEventHandler m_pPromptingForDoubleEvent;
        private PromptSelectionOptionsEventHandler m_pPromptingForSelectionEvent;
        private SelectionAddedEventHandler m_pSelectionAddedEvent;
        private PromptSelectionResultEventHandler m_pPromptedForSelectionEvent;
        private PromptForSelectionEndingEventHandler m_pPromptForSelectionEndingEvent;
        private PromptForEntityEndingEventHandler m_pPromptForEntityEndingEvent;
        private SelectionRemovedEventHandler m_pSelectionRemovedEvent;
        private RolloverEventHandler m_pRolloverEvent;
        private DraggingEventHandler m_pDraggingEvent;
        private DraggingEndedEventHandler m_pDraggingEndedEvent;

        /// <summary>
        /// The native point filter and input-context reactor start out null. They are created only
        /// when handlers are first attached.
        /// </summary>
        unsafe internal Editor(Document doc) {
            this.m_doc = doc;
            this.m_pointFilter = null;
            this.m_contextReactor = null;
        }

        /// <summary>
        /// Gets the document associated to the editor instance.
        /// </summary>
        public Document Document {
            get {
                return m_doc;
            }
        }

        /// <summary>
        /// Gets a value that indicates if the document associated with this instance is
        /// quiescent for performing a transparent command. This is a command within
        /// a command, such as issued with C'TRANS';'ZOOM;' at the keyboard.
        /// </summary>
        /// <returns>true if the document is currenty in a quiescent state
        /// 
        /// false if the document is NOT currently in a quiescent state
        /// </returns>
        unsafe public bool IsQuiescentForTransparentCommand {
            // The native side returns a one-byte boolean, so the return value is marshaled as U1.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // The check is made against the native document object behind m_doc.
                bool result = Module1.acedIsDocumentQuiescentForTransparentCommand(m_doc.GetImpObj());
                // GC.KeepAlive keeps this wrapper from being collected while the native call is
                // still using data it refers to. The same pattern follows most native calls in
                // this class.
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Launches the specified selection set option processing mode.
        /// </summary>
        /// <param name="options">An object specifying the selection mode and various
        /// other selection-related options.</param>
        /// <returns>
        /// PromptSelectionResult object that contains the result of the user input,
        /// including the PromptStatus and the SelectionSet of selected objects.</returns>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options) {
            // A null filter means no filter is applied, so every object the user picks can be
            // selected.
            return GetSelection(options, null);
        }

        /// <summary>
        /// The options of the selection prompt running now, whose KeywordInput and UnknownInput
        /// the host's callbacks raise.
        /// </summary>
        private static PromptSelectionOptions s_selectionOptions;

        /// <summary>
        /// Runs the host's interactive selection with the options' messages (":$"), flags,
        /// keyword edits and keywords. Text the host does not take itself comes back through the
        /// keyword and other-input callbacks.
        /// </summary>
        public unsafe PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter) {
            PromptSelectionOptions outer = s_selectionOptions;
            s_selectionOptions = options;
            try {
                Module1.acedSSSetKwordCallbackPtr(&OnSelectionKeyword);
                Module1.acedSSSetOtherCallbackPtr(&OnSelectionUnknownInput);
                Module1.acedInitGet(0, options.Keywords.GetNativeString());
                fixed (char* adding = PromptSelectionOptions.NormalizeMessage(options.MessageForAdding), removal = PromptSelectionOptions.NormalizeMessage(options.MessageForRemoval)) {
                    char** prompts = stackalloc char*[2];
                    prompts[0] = adding;
                    prompts[1] = removal;
                    return Select(":$" + options.GetControls(), prompts, null, filter);
                }
            } finally {
                s_selectionOptions = outer;
            }
        }

        private static unsafe resbuf* OnSelectionKeyword(char* input) {
            return s_selectionOptions.RaiseTextInput(true, input);
        }

        private static unsafe resbuf* OnSelectionUnknownInput(char* input) {
            return s_selectionOptions.RaiseTextInput(false, input);
        }

        public PromptSelectionResult GetSelection(SelectionFilter filter) {
            return GetSelection(new PromptSelectionOptions(), filter);
        }

        /// <summary>
        /// One call of the host's selection: the mode, its points (or prompts) and the filter as
        /// a result-buffer chain; the host hands back the new set's name in a block on its heap.
        /// </summary>
        private unsafe PromptSelectionResult Select(string mode, void* pt1, void* pt2, SelectionFilter filter) {
            resbuf* chain = filter == null ? null : (resbuf*)Marshaler.TypedValuesToResbuf(filter.GetFilter());
            try {
                SSet* ss = null;
                PromptSelectionResult result = new PromptSelectionResult(Module1.acedSSGet(mode, pt1, pt2, chain, &ss), ss);
                GC.KeepAlive(this);
                return result;
            } finally {
                if(chain != null)
                    Module1.acutRelRb(chain);
            }
        }

        /// <summary>
        /// A polygon or fence goes to the host as a chain of its points.
        /// </summary>
        private unsafe PromptSelectionResult Select(string mode, Point3dCollection points, SelectionFilter filter) {
            resbuf* chain = (resbuf*)Marshaler.TypedValuesToResbuf(points.ConvertAll(p => new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.LispDataType.Point3d, p)).ToArray());
            try {
                return Select(mode, chain, null, filter);
            } finally {
                if(chain != null)
                    Module1.acutRelRb(chain);
            }
        }

        private unsafe PromptSelectionResult Select(string mode, Point3d pt1, Point3d pt2, SelectionFilter filter) {
            AcGePoint3d first = new AcGePoint3d { x = pt1.X, y = pt1.Y, z = pt1.Z };
            AcGePoint3d second = new AcGePoint3d { x = pt2.X, y = pt2.Y, z = pt2.Z };
            return Select(mode, &first, &second, filter);
        }

        /// <summary>
        /// Launches the user selection processon for the current drawing view.
        /// Effectively the same as typing "SELECT" at the command line.
        /// </summary>
        public PromptSelectionResult GetSelection() {
            // The cast to SelectionFilter chooses the overload that takes a filter instead of the
            // one that takes options.
            return GetSelection((SelectionFilter)null);
        }

        /// <summary>
        /// Selects all the objects in the current drawing.
        /// </summary>
        /// <returns></returns>
        public PromptSelectionResult SelectAll() {
            return SelectAll(null);
        }

        /// <summary>
        /// Selects every object of the drawing that passes the filter.
        /// </summary>
        public unsafe PromptSelectionResult SelectAll(SelectionFilter filter) {
            return Select("X", null, null, filter);
        }

        /// <summary>
        /// Selects the objects inside or crossing the window; forcing sub-entity selection adds
        /// the ":V" control.
        /// </summary>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter, bool forceSubEntitySelection) {
            return Select(forceSubEntitySelection ? "C:V" : "C", pt1, pt2, filter);
        }

        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter) {
            return Select("CP", polygon, filter);
        }

        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter) {
            return Select("F", fence, filter);
        }

        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) {
            return Select("W", pt1, pt2, filter);
        }

        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon, SelectionFilter filter) {
            return Select("WP", polygon, filter);
        }

        /// <summary>
        /// Selects objects within a window that are completely within the window boundaries
        /// or cross its boundaries.
        /// </summary>
        /// <param name="pt1">The first corner point of the selection window.</param>
        /// <param name="pt2">The opposite corner point of the selection window.</param>
        /// <param name="filter">The specified filter.</param>
        /// <returns></returns>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) {
            // The trailing false is passed to the full overload. Every crossing-window overload
            // without that parameter passes false.
            return SelectCrossingWindow(pt1, pt2, filter, false);
        }

        /// <summary>
        /// Selects objects within a window that are completely within the window boundaries
        /// or cross its boundaries.
        /// </summary>
        /// <param name="pt1">The first corner point of the selection window.</param>
        /// <param name="pt2">The opposite corner point of the selection window.</param>
        /// <returns></returns>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) {
            // This passes no filter and the same default false flag as the three-argument
            // overload.
            return SelectCrossingWindow(pt1, pt2, null, false);
        }

        /// <summary>
        /// Selects objects within a polygon that are completely within the polygon boundaries
        /// or cross its boundaries.
        /// </summary>
        /// <param name="polygon">The points that form the vertices of the selection polygon.</param>
        /// <returns></returns>
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon) {
            return SelectCrossingPolygon(polygon, null);
        }

        /// <summary>
        /// Selects objects within a fence defined by the specified points.
        /// </summary>
        /// <param name="fence">The points that define the fence.</param>
        /// <returns></returns>
        public PromptSelectionResult SelectFence(Point3dCollection fence) {
            return SelectFence(fence, null);
        }

        /// <summary>
        /// Selects objects within a rectangular window that are completely within its boundaries.
        /// </summary>
        /// <param name="pt1">The first corner point of the selection window.</param>
        /// <param name="pt2">The opposite corner point of the selection window.</param>
        /// <returns></returns>
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2) {
            return SelectWindow(pt1, pt2, null);
        }

        /// <summary>
        /// Selects objects within a polygon that are completely within its boundaries.
        /// </summary>
        /// <param name="polygon">The points that define the polygon.</param>
        /// <returns></returns>
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon) {
            return SelectWindowPolygon(polygon, null);
        }

        /// <summary>
        /// Sets the version of command methods called
        /// when a command is extended to external commands using cpp functions
        /// accessed directly or via a .Net wrapper.
        /// </summary>
        /// <param name="nVersion">The command version to set.</param>
        public int InitCommandVersion(int nVersion) {
            // The version is cast to a byte before it is passed on. Values outside 0 to 255 keep
            // only their low 8 bits, so 257 arrives as 1.
            int result = Module1.acedInitCommandVersion((byte)nVersion);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns the version of command methods to
        /// use when a command is extended to external commands using cpp functions
        /// accessed directly or via a .Net wrapper.
        /// </summary>
        /// <returns>The command version to be used.</returns>
        public int GetCommandVersion() {
            int result = Module1.acedGetCommandVersion();
            GC.KeepAlive(this);
            return result;

        }
        /// <summary>
        /// Invokes an AutoCAD command.
        /// Same as typing them at the command line in the current drawing view.
        /// </summary>
        /// <param name="parameter">An array of command arguments. Each element in the array must
        /// be one of the following types: string (_T), short, int, long, double, or null</param>
        unsafe public void Command(params object[] parameter) {
            // This is declared outside the try so the finally block can free the buffer. If
            // marshaling throws before the buffer is assigned, it stays null and nothing is
            // released.
            resbuf* commandReadBuffer = null;
            try {
                // The arguments are turned into a native result-buffer chain. The element types
                // the marshaler accepts are the ones listed in the summary.
                IntPtr ptr = Marshaler.ObjectsToResbuf(parameter);
                commandReadBuffer = (resbuf*)ptr.ToPointer();
                // CheckAds turns a failing return code into an exception. The finally block still
                // frees the buffer when that happens.
                Interop.CheckAds(Module1.acedCmdS(commandReadBuffer, false, null));
            }
            finally {
                // The chain is released on every exit path, whether the command succeeded or
                // failed, so the native buffer does not leak.
                if (commandReadBuffer != null) {
                    Module1.acutRelRb(commandReadBuffer);
                }
            }
            // This keeps the editor reachable until the native command call has returned.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs the host's prompt for the kind of options given and returns the matching result
        /// type. The options' keywords are offered to the prompt; a keyword answer carries the
        /// keyword's global name, and an empty answer chooses the default keyword, if any (as typed, on a keyword prompt).
        /// </summary>
        unsafe internal PromptResult DoPrompt(PromptOptions options) {
            string message = options.GetPromptText();
            Module1.acedInitGet(0, options.Keywords.GetNativeString());
            PromptResult result;
            int status;
            AcGePoint3d point;
            double value;
            switch(options) {
                case PromptCornerOptions corner:
                    AcGePoint3d basePoint = new AcGePoint3d { x = corner.BasePoint.X, y = corner.BasePoint.Y, z = corner.BasePoint.Z };
                    status = Module1.acedGetCorner(&basePoint, message, &point);
                    result = new PromptPointResult(status, new Point3d(point.x, point.y, point.z), null);
                    break;
                case PromptPointOptions _:
                    status = Module1.acedGetPoint(null, message, &point);
                    result = new PromptPointResult(status, new Point3d(point.x, point.y, point.z), null);
                    break;
                case PromptIntegerOptions _:
                    int integer;
                    status = Module1.acedGetInt(message, &integer);
                    result = new PromptIntegerResult(status, integer, null);
                    break;
                case PromptDoubleOptions _:
                    status = Module1.acedGetReal(message, &value);
                    result = new PromptDoubleResult(status, value, null);
                    break;
                case PromptDistanceOptions _:
                    status = Module1.acedGetDist(null, message, &value);
                    result = new PromptDoubleResult(status, value, null);
                    break;
                case PromptAngleOptions _:
                    status = Module1.acedGetAngle(null, message, &value);
                    result = new PromptDoubleResult(status, value, null);
                    break;
                case PromptKeywordOptions _:
                    status = Module1.acedGetKword(message, out string keyword);
                    result = new PromptResult(status, keyword);
                    break;
                case PromptStringOptions _:
                    status = Module1.acedGetString(message, out string text);
                    result = new PromptResult(status, text);
                    break;
                case PromptEntityOptions _:
                    AdsName entity;
                    status = Module1.acedEntSel(message, &entity, &point);
                    result = new PromptEntityResult(status, new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(entity.name1)), new Point3d(point.x, point.y, point.z), null);
                    break;
                case PromptNestedEntityOptions _:
                    AdsName nested;
                    AcGeMatrix3d transform;
                    resbuf* containers;
                    status = Module1.acedNEntSelP(message, &nested, &point, &transform, &containers);
                    double[] entries = new double[16];
                    for(int i = 0; i < 16; i++)
                        entries[i] = transform.entry[i];
                    Autodesk.AutoCAD.DatabaseServices.TypedValue[] chain = Marshaler.ResbufToTypedValues(new IntPtr(containers));
                    Module1.acutRelRb(containers);
                    result = new PromptNestedEntityResult(status, new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(nested.name1)), new Point3d(point.x, point.y, point.z), new Matrix3d(entries), Array.ConvertAll(chain, v => (Autodesk.AutoCAD.DatabaseServices.ObjectId)v.Value), null);
                    break;
                default:
                    throw new ArgumentException("Unsupported prompt options " + options.GetType().Name, "options");
            }
            if(status == Interop.RTKWORD) {
                Module1.acedGetInput(out string keyword);
                result.SetStringResult(keyword);
            } else if(status == Interop.RTNONE && options.HasDefaultKeyword) {
                result.SetStatus(options is PromptKeywordOptions ? PromptStatus.OK : PromptStatus.Keyword);
                result.SetStringResult(options.Keywords.Default);
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The awaitable form of Command: the host runs the command once the calling command
        /// returns, and then resumes the awaiting code through Module1.acedCmdCallback.
        /// </summary>
        /// <param name="parameter">The command name and its arguments, as for Command.</param>
        unsafe public CommandResult CommandAsync(params object[] parameter) {
            resbuf* commandReadBuffer = null;
            try {
                IntPtr ptr = Marshaler.ObjectsToResbuf(parameter);
                commandReadBuffer = (resbuf*)ptr.ToPointer();
                CommandResult result = new CommandResult();
                // The handle is freed by acedCmdCallback when the host calls back.
                void* data = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(result)).ToPointer();
                Interop.CheckAds(Module1.acedCmdC(&Module1.acedCmdCallback, data, commandReadBuffer));
                GC.KeepAlive(this);
                return result;
            }
            finally {
                if (commandReadBuffer != null) {
                    Module1.acutRelRb(commandReadBuffer);
                }
            }
        }

        /// <summary>
        /// Initiates an integer prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptIntegerResult GetInteger(PromptIntegerOptions options) {
            // DoPrompt returns the base PromptResult type. The cast relies on DoPrompt producing
            // the matching result type for each kind of options.
            return (PromptIntegerResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates an integer prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptIntegerResult GetInteger(string message) {
            return GetInteger(new PromptIntegerOptions(message));
        }

        /// <summary>
        /// Initiates a double prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptDoubleResult GetDouble(PromptDoubleOptions options) {
            return (PromptDoubleResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates a double prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptDoubleResult GetDouble(string message) {
            return GetDouble(new PromptDoubleOptions(message));
        }

        /// <summary>
        /// Initiates a distance value prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptDoubleResult GetDistance(PromptDistanceOptions options) {
            return (PromptDoubleResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates a distance value prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptDoubleResult GetDistance(string message) {
            return GetDistance(new PromptDistanceOptions(message));
        }

        /// <summary>
        /// Initiates an angle prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptDoubleResult GetAngle(PromptAngleOptions options) {
            return (PromptDoubleResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates an angle prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptDoubleResult GetAngle(string message) {
            return GetAngle(new PromptAngleOptions(message));
        }

        /// <summary>
        /// Initiates a point prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptPointResult GetPoint(PromptPointOptions options) {
            return (PromptPointResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates a point prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptPointResult GetPoint(string message) {
            return GetPoint(new PromptPointOptions(message));
        }

        /// <summary>
        /// Initiates a rectangular area selection with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptPointResult GetCorner(PromptCornerOptions options) {
            return (PromptPointResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates a rectangular area selection with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="basePoint">The opposite corner of the rectangular area.</param>
        public PromptPointResult GetCorner(string message, Point3d basePoint) {
            return GetCorner(new PromptCornerOptions(message, basePoint));
        }

        /// <summary>
        /// Initiates a keyword prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptResult GetKeywords(PromptKeywordOptions options) {
            // Keyword and string prompts return the base result type, so no cast is needed here.
            return DoPrompt(options);
        }

        /// <summary>
        /// Initiates a keyword prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="globalKeywords">Keywords which are globally allowed and no local.</param>
        public PromptResult GetKeywords(string message, params string[] globalKeywords) {
            // Every string becomes one keyword, and the same text is used for its global, local
            // and display names. Both trailing flags are set to true.
            PromptKeywordOptions options = new PromptKeywordOptions(message);
            int index = 0;
            // If the array is empty, no keywords are added and the prompt is shown with the
            // message alone. A null array would throw when its Length is read.
            if (index < globalKeywords.Length) {
                do {
                    options.Keywords.Add(globalKeywords[index], globalKeywords[index], globalKeywords[index], true, true);
                    index += 1;
                }
                while (index < globalKeywords.Length);
            }
            GC.KeepAlive(this);
            // The options are built first and then passed to the options-based overload, so both
            // overloads share one prompt path.
            return GetKeywords(options);
        }

        /// <summary>
        /// Initiates a string prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptResult GetString(PromptStringOptions options) {
            return DoPrompt(options);
        }

        /// <summary>
        /// Initiates a string prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptResult GetString(string message) {
            return GetString(new PromptStringOptions(message));
        }

        /// <summary>
        /// Initiates an entity prompt operation with the user.
        /// </summary>
        /// <param name="options">An object that defines the prompt behavior and options.</param>
        public PromptEntityResult GetEntity(PromptEntityOptions options) {
            return (PromptEntityResult)DoPrompt(options);
        }

        /// <summary>
        /// Initiates an entity prompt operation with the user.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptEntityResult GetEntity(string message) {
            return GetEntity(new PromptEntityOptions(message));
        }

        /// <summary>
        /// Allows an entity nested in one or more container entities
        /// to be specified through a sequential selection process.
        /// </summary>
        /// <param name="options">An object that specifies the prompt behavior and options.</param>
        public PromptNestedEntityResult GetNestedEntity(PromptNestedEntityOptions options) {
            return (PromptNestedEntityResult)DoPrompt(options);
        }

        /// <summary>
        /// Allows an entity nested in one or more container entities
        /// to be specified through a sequential selection process.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptNestedEntityResult GetNestedEntity(string message) {
            return GetNestedEntity(new PromptNestedEntityOptions(message));
        }

        /// <summary>
        /// Prompts for a file name with the Open File Dialog box.
        /// </summary>
        /// <param name="options">An object that contains the specified options.</param>
        public PromptFileNameResult GetFileNameForOpen(PromptOpenFileOptions options) {
            // File dialogs are run by the options object itself, not by DoPrompt as the other
            // prompts are.
            PromptFileNameResult result = options.DoIt();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Prompts for a file name with the Open File Dialog box.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptFileNameResult GetFileNameForOpen(string message) {
            return GetFileNameForOpen(new PromptOpenFileOptions(message));
        }

        /// <summary>
        /// Prompts for a file name with the Save File Dialog box.
        /// </summary>
        /// <param name="options">An object that contains the specified options.</param>
        public PromptFileNameResult GetFileNameForSave(PromptSaveFileOptions options) {
            PromptFileNameResult result = options.DoIt();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Prompts for a file name with the Save File Dialog box.
        /// </summary>
        /// <param name="message">The message to display to the user.</param>
        public PromptFileNameResult GetFileNameForSave(string message) {
            return GetFileNameForSave(new PromptSaveFileOptions(message));
        }

        /// <summary>
        /// Initiates a drag prompt operation with the user.
        /// </summary>
        /// <param name="options">The type of prompting behavior and options.</param>
        public PromptPointResult Drag(PromptDragOptions options) {
            // Dragging also runs through the options object. Its result is cast to a point result.
            PromptPointResult result = (PromptPointResult)options.DoIt();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Initiates a drag prompt operation with the user.
        /// </summary>
        /// <param name="selection">The Selectionset to apply the callback function to.</param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="callback">The callback function to apply.</param>
        public PromptPointResult Drag(SelectionSet selection, string message, DragCallback callback) {
            return Drag(new PromptDragOptions(selection, message, callback));
        }

        /// <summary>
        /// Drags a jig: the host samples the user's input through the jig's sampler and shows
        /// each changed sample, until one is accepted, a keyword is given or the drag is cancelled.
        /// </summary>
        /// <param name="jig">The entity jig or draw jig to drag.</param>
        /// <returns>The result of the jig's last prompt.</returns>
        public PromptResult Drag(Jig jig) {
            PromptResult result = jig.DoIt();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Initializes an instance of the EditorUserInteraction class
        /// and invokes a wait cursor.
        /// </summary>
        /// <param name="hwnd">The handle to the main window.</param>
        /// <returns></returns>
        public EditorUserInteraction StartUserInteraction(IntPtr hwnd) {
            // Creating the interaction object is what starts the user interaction. The caller
            // keeps the object that is returned.
            return new EditorUserInteraction(this, hwnd);
        }

        /// <summary>
        /// Initializes an instance of the EditorUserInteraction class
        /// and invokes a wait cursor.
        /// </summary>
        /// <param name="window">The handle to the main window.</param>
        /// <returns></returns>
        public EditorUserInteraction StartUserInteraction(Window window) {
            return new EditorUserInteraction(this, window);
        }

        /// <summary>
        /// Regenerates the current drawing view. This method refreshes all information,
        /// including creating new viewport objects and extents, and recalculates all
        /// grid points, snap points, and zooms and pans transparently. This method is
        /// equivalent to the REGEN command.
        /// </summary>
        public void Regen() {
            // This redraw runs immediately. Unlike Command, it does not go through the command
            // processor.
            Module1.ads_regen();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Applies pending layer table changes to the current drawing.
        /// </summary>
        public void ApplyCurDwgLayerTableChanges() {
            // Check turns a failing status from the native call into an exception.
            Interop.Check((int)Module1.applyCurDwgLayerTableChanges());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Occurs when custom code is required to process or alter point input.
        /// </summary>
        public unsafe event PointFilterEventHandler PointFilter {
            add {
                if(m_pointFilter == null) {
                    // The native point filter is allocated once, on the first subscription. Later
                    // subscriptions reuse the same object through m_pointFilter.
                    AcMgPointFilter* pFilter = (AcMgPointFilter*)Module1.@new(40uL);
                    bool threw = false;
                    AcMgPointFilter* pointFilter;
                    try {
                        if(pFilter != null) {
                            // The native object is constructed with a reference back to this
                            // editor, so it can raise the managed event on this instance.
                            pointFilter = Module1.brm(pFilter, this);
                            threw = true;
                        } else {
                            pointFilter = null;
                            threw = true;
                        }
                    } finally {
                        if(!threw)
                            Module1.delete(pFilter, 40);
                    }
                    // The field is set only after construction has finished, so a null field still
                    // means that no native filter exists yet.
                    m_pointFilter = pointFilter;
                }

                // The handler is passed to the native filter object, not combined into a managed
                // delegate field as the prompt events are.
                Module1.brq(m_pointFilter, value);
                GC.KeepAlive(this);
            }
            remove {
                // Removing a handler passes null to the native filter, whichever handler was
                // given.
                Module1.brq(m_pointFilter, (PointFilterEventHandler) null);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Occurs when custom code is required to monitor point input as it occurs.
        /// </summary>
        public unsafe event PointMonitorEventHandler PointMonitor {
            add {
                if(m_pointMonitor == null) {
                    // The point monitor follows the same lazy, create-once pattern as the point
                    // filter. It is allocated on the first subscription and reused afterwards.
                    AcMgPointMonitor* pMonitor = (AcMgPointMonitor*)Module1.@new(40uL);
                    bool threw = false;
                    AcMgPointMonitor* pointMonitor;
                    try {
                        if(pMonitor != null) {
                            pointMonitor = Module1.bsk(pMonitor, this);
                            threw = true;
                        } else {
                            pointMonitor = null;
                            threw = true;
                        }
                    } finally {
                        if(!threw)
                            Module1.delete(pMonitor, 40);
                    }
                    // The field is set only after the native monitor has been constructed.
                    m_pointMonitor = pointMonitor;
                }

                // The handler is handed to the native monitor object.
                Module1.bso(m_pointMonitor, value);
                GC.KeepAlive(this);
            }
            remove {
                // Removing a handler passes null to the native monitor, whichever handler was
                // given.
                Module1.bso(m_pointMonitor, (PointMonitorEventHandler) null);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Occurs when a Point prompt operation begins.
        /// </summary>
        public event PromptPointOptionsEventHandler PromptingForPoint {
            add {
                // Each prompt event uses its own single-bit flag value with addInputContextEvent
                // and removeInputContextEvent. Flags for two events must never be the same, or
                // removing one event would switch off notification for the other.
                if(m_pPromptingForPointEvent == null) {
                    // Native input-context notification for this event is turned on only when the
                    // first handler arrives. Later subscribers are simply combined into the
                    // delegate.
                    addInputContextEvent(1);
                }
                m_pPromptingForPointEvent = (PromptPointOptionsEventHandler)Delegate.Combine(m_pPromptingForPointEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForPointEvent = (PromptPointOptionsEventHandler)Delegate.Remove(m_pPromptingForPointEvent, value);
                // Notification is turned off only when the last handler has been removed and the
                // combined delegate has become null.
                if(m_pPromptingForPointEvent == null) {
                    removeInputContextEvent(1);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has provided Point input.
        /// </summary>
        public event PromptPointResultEventHandler PromptedForPoint {
            add {
                if(m_pPromptedForPointEvent == null) {
                    addInputContextEvent(2);
                }
                m_pPromptedForPointEvent = (PromptPointResultEventHandler)Delegate.Combine(m_pPromptedForPointEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForPointEvent = (PromptPointResultEventHandler)Delegate.Remove(m_pPromptedForPointEvent, value);
                if(m_pPromptedForPointEvent == null) {
                    removeInputContextEvent(2);
                }
            }
        }

        /// <summary>
        /// Occurs when an angle prompt operation begins.
        /// </summary>
        public event PromptAngleOptionsEventHandler PromptingForAngle {
            add {
                if(m_pPromptingForAngleEvent == null) {
                    addInputContextEvent(4);
                }
                m_pPromptingForAngleEvent = (PromptAngleOptionsEventHandler)Delegate.Combine(m_pPromptingForAngleEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForAngleEvent = (PromptAngleOptionsEventHandler)Delegate.Remove(m_pPromptingForAngleEvent, value);
                if(m_pPromptingForAngleEvent == null) {
                    removeInputContextEvent(4);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has provided angle input.
        /// </summary>
        public event PromptDoubleResultEventHandler PromptedForAngle {
            add {
                if(m_pPromptedForAngleEvent == null) {
                    addInputContextEvent(8);
                }
                m_pPromptedForAngleEvent = (PromptDoubleResultEventHandler)Delegate.Combine(m_pPromptedForAngleEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForAngleEvent = (PromptDoubleResultEventHandler)Delegate.Remove(m_pPromptedForAngleEvent, value);
                if(m_pPromptedForAngleEvent == null) {
                    removeInputContextEvent(8);
                }
            }
        }

        /// <summary>
        /// Occurs when a distance value prompt operation begins.
        /// </summary>
        public event PromptDistanceOptionsEventHandler PromptingForDistance {
            add {
                if(m_pPromptingForDistanceEvent == null) {
                    addInputContextEvent(16);
                }
                m_pPromptingForDistanceEvent = (PromptDistanceOptionsEventHandler)Delegate.Combine(m_pPromptingForDistanceEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForDistanceEvent = (PromptDistanceOptionsEventHandler)Delegate.Remove(m_pPromptingForDistanceEvent, value);
                if(m_pPromptingForDistanceEvent == null) {
                    removeInputContextEvent(16);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has provided distance value input.
        /// </summary>
        public event PromptDoubleResultEventHandler PromptedForDistance {
            add {
                if(m_pPromptedForDistanceEvent == null) {
                    addInputContextEvent(32);
                }
                m_pPromptedForDistanceEvent = (PromptDoubleResultEventHandler)Delegate.Combine(m_pPromptedForDistanceEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForDistanceEvent = (PromptDoubleResultEventHandler)Delegate.Remove(m_pPromptedForDistanceEvent, value);
                if(m_pPromptedForDistanceEvent == null) {
                    removeInputContextEvent(32);
                }
            }
        }

        /// <summary>
        /// Occurs when a rectangular area prompt operation begins.
        /// </summary>
        public event PromptPointOptionsEventHandler PromptingForCorner {
            add {
                if(m_pPromptingForCornerEvent == null) {
                    addInputContextEvent(256);
                }
                m_pPromptingForCornerEvent = (PromptPointOptionsEventHandler)Delegate.Combine(m_pPromptingForCornerEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForCornerEvent = (PromptPointOptionsEventHandler)Delegate.Remove(m_pPromptingForCornerEvent, value);
                if(m_pPromptingForCornerEvent == null) {
                    removeInputContextEvent(256);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has provided rectangular area input.
        /// </summary>
        public event PromptPointResultEventHandler PromptedForCorner {
            add {
                if(m_pPromptedForCornerEvent == null) {
                    addInputContextEvent(512);
                }
                m_pPromptedForCornerEvent = (PromptPointResultEventHandler)Delegate.Combine(m_pPromptedForCornerEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForCornerEvent = (PromptPointResultEventHandler)Delegate.Remove(m_pPromptedForCornerEvent, value);
                if(m_pPromptedForCornerEvent == null) {
                    removeInputContextEvent(512);
                }
            }
        }

        /// <summary>
        /// Occurs when a string prompt operation begins.
        /// </summary>
        public event PromptStringOptionsEventHandler PromptingForString {
            add {
                if(m_pPromptingForStringEvent == null) {
                    addInputContextEvent(4096);
                }
                m_pPromptingForStringEvent = (PromptStringOptionsEventHandler)Delegate.Combine(m_pPromptingForStringEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForStringEvent = (PromptStringOptionsEventHandler)Delegate.Remove(m_pPromptingForStringEvent, value);
                if(m_pPromptingForStringEvent == null) {
                    removeInputContextEvent(4096);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has provided string input.
        /// </summary>
        public event PromptStringResultEventHandler PromptedForString {
            add {
                if(m_pPromptedForStringEvent == null) {
                    addInputContextEvent(8192);
                }
                m_pPromptedForStringEvent = (PromptStringResultEventHandler)Delegate.Combine(m_pPromptedForStringEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForStringEvent = (PromptStringResultEventHandler)Delegate.Remove(m_pPromptedForStringEvent, value);
                if(m_pPromptedForStringEvent == null) {
                    removeInputContextEvent(8192);
                }
            }
        }

        /// <summary>
        /// Occurs when a keyword prompt operation begins.
        /// </summary>
        public event PromptKeywordOptionsEventHandler PromptingForKeyword {
            add {
                if(m_pPromptingForKeywordEvent == null) {
                    addInputContextEvent(16384);
                }
                m_pPromptingForKeywordEvent = (PromptKeywordOptionsEventHandler)Delegate.Combine(m_pPromptingForKeywordEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForKeywordEvent = (PromptKeywordOptionsEventHandler)Delegate.Remove(m_pPromptingForKeywordEvent, value);
                if(m_pPromptingForKeywordEvent == null) {
                    removeInputContextEvent(16384);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has provided keyword input.
        /// </summary>
        public event PromptStringResultEventHandler PromptedForKeyword {
            add {
                if(m_pPromptedForKeywordEvent == null) {
                    addInputContextEvent(32768);
                }
                m_pPromptedForKeywordEvent = (PromptStringResultEventHandler)Delegate.Combine(m_pPromptedForKeywordEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForKeywordEvent = (PromptStringResultEventHandler)Delegate.Remove(m_pPromptedForKeywordEvent, value);
                if(m_pPromptedForKeywordEvent == null) {
                    removeInputContextEvent(32768);
                }
            }
        }

        /// <summary>
        /// Occurs when an integer prompt operation begins.
        /// </summary>
        public event PromptIntegerOptionsEventHandler PromptingForInteger {
            add {
                if(m_pPromptingForIntegerEvent == null) {
                    addInputContextEvent(65536);
                }
                m_pPromptingForIntegerEvent = (PromptIntegerOptionsEventHandler)Delegate.Combine(m_pPromptingForIntegerEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForIntegerEvent = (PromptIntegerOptionsEventHandler)Delegate.Remove(m_pPromptingForIntegerEvent, value);
                if(m_pPromptingForIntegerEvent == null) {
                    removeInputContextEvent(65536);
                }
            }
        }

        /// <summary>
        /// Occurs when an integer has been selected.
        /// </summary>
        public event PromptIntegerResultEventHandler PromptedForInteger {
            add {
                if(m_pPromptedForIntegerEvent == null) {
                    addInputContextEvent(131072);
                }
                m_pPromptedForIntegerEvent = (PromptIntegerResultEventHandler)Delegate.Combine(m_pPromptedForIntegerEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForIntegerEvent = (PromptIntegerResultEventHandler)Delegate.Remove(m_pPromptedForIntegerEvent, value);
                if(m_pPromptedForIntegerEvent == null) {
                    removeInputContextEvent(131072);
                }
            }
        }

        /// <summary>
        /// Occurs when a double prompt operation begins.
        /// </summary>
        public event PromptDoubleOptionsEventHandler PromptingForDouble {
            add {
                if(m_pPromptingForDoubleEvent == null) {
                    addInputContextEvent(1048576);
                }
                m_pPromptingForDoubleEvent = (PromptDoubleOptionsEventHandler)Delegate.Combine(m_pPromptingForDoubleEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForDoubleEvent = (PromptDoubleOptionsEventHandler)Delegate.Remove(m_pPromptingForDoubleEvent, value);
                if(m_pPromptingForDoubleEvent == null) {
                    removeInputContextEvent(1048576);
                }
            }
        }

        /// <summary>
        /// Occurs when a double has been selected.
        /// </summary>
        public event PromptDoubleResultEventHandler PromptedForDouble {
            add {
                if(m_pPromptedForDoubleEvent == null) {
                    addInputContextEvent(2097152);
                }
                m_pPromptedForDoubleEvent = (PromptDoubleResultEventHandler)Delegate.Combine((Delegate)m_pPromptedForDoubleEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForDoubleEvent = (PromptDoubleResultEventHandler)Delegate.Remove((Delegate)m_pPromptedForDoubleEvent, value);
                if(m_pPromptedForDoubleEvent == null) {
                    removeInputContextEvent(2097152);
                }
            }
        }

        /// <summary>
        /// Occurs when an entity prompt operation begins.
        /// </summary>
        public event PromptEntityOptionsEventHandler PromptingForEntity {
            add {
                if(m_pPromptingForEntityEvent == null) {
                    addInputContextEvent(4194304);
                }
                m_pPromptingForEntityEvent = (PromptEntityOptionsEventHandler)Delegate.Combine(m_pPromptingForEntityEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForEntityEvent = (PromptEntityOptionsEventHandler)Delegate.Remove(m_pPromptingForEntityEvent, value);
                if(m_pPromptingForEntityEvent == null) {
                    removeInputContextEvent(4194304);
                }
            }
        }

        /// <summary>
        /// Occurs when an entity has been selected.
        /// </summary>
        public event PromptEntityResultEventHandler PromptedForEntity {
            add {
                if(m_pPromptedForEntityEvent == null) {
                    addInputContextEvent(8388608);
                }
                m_pPromptedForEntityEvent = (PromptEntityResultEventHandler)Delegate.Combine(m_pPromptedForEntityEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForEntityEvent = (PromptEntityResultEventHandler)Delegate.Remove(m_pPromptedForEntityEvent, value);
                if(m_pPromptedForEntityEvent == null) {
                    removeInputContextEvent(8388608);
                }
            }
        }

        /// <summary>
        /// Occurs when a nested entity prompt operation begins.
        /// </summary>
        public event PromptNestedEntityOptionsEventHandler PromptingForNestedEntity {
            add {
                if(m_pPromptingForNestedEntityEvent == null) {
                    addInputContextEvent(16777216);
                }
                m_pPromptingForNestedEntityEvent = (PromptNestedEntityOptionsEventHandler)Delegate.Combine(m_pPromptingForNestedEntityEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForNestedEntityEvent = (PromptNestedEntityOptionsEventHandler)Delegate.Remove(m_pPromptingForNestedEntityEvent, value);
                if(m_pPromptingForNestedEntityEvent == null) {
                    removeInputContextEvent(16777216);
                }
            }
        }

        /// <summary>
        /// Occurs when a nested entity has been selected.
        /// </summary>
        public event PromptNestedEntityResultEventHandler PromptedForNestedEntity {
            add {
                if(m_pPromptedForNestedEntityEvent == null) {
                    addInputContextEvent(33554432);
                }
                m_pPromptedForNestedEntityEvent = (PromptNestedEntityResultEventHandler)Delegate.Combine(m_pPromptedForNestedEntityEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForNestedEntityEvent = (PromptNestedEntityResultEventHandler)Delegate.Remove(m_pPromptedForNestedEntityEvent, value);
                if(m_pPromptedForNestedEntityEvent == null) {
                    removeInputContextEvent(33554432);
                }
            }
        }

        /// <summary>
        /// Occurs when the drawing is entering a Quiescent state.
        /// </summary>
        public event EventHandler EnteringQuiescentState {
            add {
                if(m_pEnteringQuiescentStateEvent == null) {
                    // The quiescent-state and selection-related events use flag values above bit
                    // 30. Some of them are larger than a 32-bit signed integer can hold, so these
                    // flags need a 64-bit range.
                    addInputContextEvent(1073741824);
                }
                m_pEnteringQuiescentStateEvent = (EventHandler)Delegate.Combine(m_pEnteringQuiescentStateEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                // Unlike the other events, removing a handler here does nothing when no handler is
                // attached. Delegate.Remove and the flag removal are skipped in that case.
                if(m_pEnteringQuiescentStateEvent != null) {
                    m_pEnteringQuiescentStateEvent = (EventHandler)Delegate.Remove(m_pEnteringQuiescentStateEvent, value);
                    if(m_pEnteringQuiescentStateEvent == null) {
                        removeInputContextEvent(1073741824);
                    }
                } else
                    GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Occurs when the drawing is leaving a Quiescent state.
        /// </summary>
        public event EventHandler LeavingQuiescentState {
            add {
                if(m_pLeavingQuiescentStateEvent == null) {
                    addInputContextEvent(2147483648);
                }
                m_pLeavingQuiescentStateEvent = (EventHandler)Delegate.Combine(m_pLeavingQuiescentStateEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pLeavingQuiescentStateEvent = (EventHandler)Delegate.Remove(m_pLeavingQuiescentStateEvent, value);
                if(m_pLeavingQuiescentStateEvent == null) {
                    removeInputContextEvent(2147483648);
                }
            }
        }

        /// <summary>
        /// Occurs when a selection prompt operation begins.
        /// </summary>
        public event PromptSelectionOptionsEventHandler PromptingForSelection {
            add {
                if(m_pPromptingForSelectionEvent == null) {
                    addInputContextEvent(67108864);
                }
                m_pPromptingForSelectionEvent = (PromptSelectionOptionsEventHandler)Delegate.Combine(m_pPromptingForSelectionEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptingForSelectionEvent = (PromptSelectionOptionsEventHandler)Delegate.Remove(m_pPromptingForSelectionEvent, value);
                if(m_pPromptingForSelectionEvent == null) {
                    removeInputContextEvent(67108864);
                }
            }
        }

        /// <summary>
        /// Occurs when an object is added to the selection set.
        /// </summary>
        public event SelectionAddedEventHandler SelectionAdded {
            add {
                if(m_pSelectionAddedEvent == null) {
                    // This flag is 2 to the power 32, which is beyond the 32-bit range. It only
                    // works if the flag parameter is 64 bits wide.
                    addInputContextEvent(4294967296);
                }
                m_pSelectionAddedEvent = (SelectionAddedEventHandler)Delegate.Combine(m_pSelectionAddedEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pSelectionAddedEvent = (SelectionAddedEventHandler)Delegate.Remove(m_pSelectionAddedEvent, value);
                if(m_pSelectionAddedEvent == null) {
                    removeInputContextEvent(4294967296);
                }
            }
        }

        /// <summary>
        /// Occurs when a custom cursor is displayed or the rollover highlight of an
        /// entity within a drawing is changed.
        /// </summary>
        public event RolloverEventHandler Rollover {
            add {
                if(m_pRolloverEvent == null) {
                    // This flag is 2 to the power 38.
                    addInputContextEvent(274877906944);
                }
                m_pRolloverEvent = (RolloverEventHandler)Delegate.Combine(m_pRolloverEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pRolloverEvent = (RolloverEventHandler)Delegate.Remove(m_pRolloverEvent, value);
                if(m_pRolloverEvent == null) {
                    removeInputContextEvent(274877906944);
                }
            }
        }

        /// <summary>
        /// Occurs when an object has been removed from the selection set.
        /// </summary>
        public event SelectionRemovedEventHandler SelectionRemoved {
            add {
                if(m_pSelectionRemovedEvent == null) {
                    // This flag is 2 to the power 33, next to the selection-added flag.
                    addInputContextEvent(8589934592);
                }
                m_pSelectionRemovedEvent = (SelectionRemovedEventHandler)Delegate.Combine(m_pSelectionRemovedEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pSelectionRemovedEvent = (SelectionRemovedEventHandler)Delegate.Remove(m_pSelectionRemovedEvent, value);
                if(m_pSelectionRemovedEvent == null) {
                    removeInputContextEvent(8589934592);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has completed specification of objects for a object selection set.
        /// </summary>
        public event PromptForSelectionEndingEventHandler PromptForSelectionEnding {
            add {
                if(m_pPromptForSelectionEndingEvent == null) {
                    // This flag is 2 to the power 36.
                    addInputContextEvent(68719476736);
                }
                m_pPromptForSelectionEndingEvent = (PromptForSelectionEndingEventHandler)Delegate.Combine(m_pPromptForSelectionEndingEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptForSelectionEndingEvent = (PromptForSelectionEndingEventHandler)Delegate.Remove(m_pPromptForSelectionEndingEvent, value);
                if(m_pPromptForSelectionEndingEvent == null) {
                    removeInputContextEvent(68719476736);
                }
            }
        }

        /// <summary>
        /// Occurs when a selection has been made in a prompt operation.
        /// </summary>
        public event PromptSelectionResultEventHandler PromptedForSelection {
            add {
                if(m_pPromptedForSelectionEvent == null) {
                    addInputContextEvent(134217728);
                }
                m_pPromptedForSelectionEvent = (PromptSelectionResultEventHandler)Delegate.Combine(m_pPromptedForSelectionEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptedForSelectionEvent = (PromptSelectionResultEventHandler)Delegate.Remove(m_pPromptedForSelectionEvent, value);
                if(m_pPromptedForSelectionEvent == null) {
                    removeInputContextEvent(134217728);
                }
            }
        }

        /// <summary>
        /// Occurs when the user has completed specification of an object for a selection for an entity prompt.
        /// </summary>
        public event PromptForEntityEndingEventHandler PromptForEntityEnding {
            add {
                if(m_pPromptForEntityEndingEvent == null) {
                    // This flag is 2 to the power 37.
                    addInputContextEvent(137438953472);
                }
                m_pPromptForEntityEndingEvent = (PromptForEntityEndingEventHandler)Delegate.Combine(m_pPromptForEntityEndingEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pPromptForEntityEndingEvent = (PromptForEntityEndingEventHandler)Delegate.Remove(m_pPromptForEntityEndingEvent, value);
                if(m_pPromptForEntityEndingEvent == null) {
                    removeInputContextEvent(137438953472);
                }
            }
        }

        /// <summary>
        /// Occurs when the mouse is dragged.
        /// </summary>
        public event DraggingEventHandler Dragging {
            add {
                if(m_pDraggingEvent == null) {
                    addInputContextEvent(268435456);
                }
                m_pDraggingEvent = (DraggingEventHandler)Delegate.Combine(m_pDraggingEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pDraggingEvent = (DraggingEventHandler)Delegate.Remove(m_pDraggingEvent, value);
                if(m_pDraggingEvent == null) {
                    removeInputContextEvent(268435456);
                }
            }
        }

        /// <summary>
        /// Occurs when the drag prompt operation has ended
        /// </summary>
        public event DraggingEndedEventHandler DraggingEnded {
            add {
                if(m_pDraggingEndedEvent == null) {
                    addInputContextEvent(536870912);
                }
                m_pDraggingEndedEvent = (DraggingEndedEventHandler)Delegate.Combine(m_pDraggingEndedEvent, value);
                GC.KeepAlive(this);
            }
            remove {
                m_pDraggingEndedEvent = (DraggingEndedEventHandler)Delegate.Remove(m_pDraggingEndedEvent, value);
                if(m_pDraggingEndedEvent == null) {
                    removeInputContextEvent(536870912);
                }
            }
        }

        /// <summary>
        /// The first flag creates this document's input context reactor and registers it with the
        /// host; the reactor forwards only the events whose flags are set, and clearing the last
        /// flag unregisters and frees it.
        /// </summary>
        unsafe private void addInputContextEvent(long flag) {
            m_contextReactor = (AcMgInputContextReactor*)Module1.AddReactorBit(m_contextReactor, this, flag, r => Module1.acedAddInputContextReactor(m_doc.GetImpObj(), (AcMgInputContextReactor*)r));
        }

        unsafe private void removeInputContextEvent(long flag) {
            m_contextReactor = (AcMgInputContextReactor*)Module1.ReleaseReactorBit(m_contextReactor, flag, r => Module1.acedRemoveInputContextReactor(m_doc.GetImpObj(), (AcMgInputContextReactor*)r));
        }

        /// <summary>
        /// The Fire methods are internal entry points used to raise the managed events. Each passes
        /// this editor as the sender.
        /// </summary>
        internal void FirePromptedForEntity(PromptEntityResultEventArgs e) {
            // Each Fire method calls its stored delegate only when at least one handler is
            // attached. With no subscribers, nothing runs.
            if(m_pPromptedForEntityEvent != null)
                m_pPromptedForEntityEvent(this, e);
        }

        internal void FirePromptedForNestedEntity(PromptNestedEntityResultEventArgs e) {
            if(m_pPromptedForNestedEntityEvent != null)
                m_pPromptedForNestedEntityEvent(this, e);
        }

        internal void FirePromptedForString(PromptStringResultEventArgs e) {
            if(m_pPromptedForStringEvent != null)
                m_pPromptedForStringEvent(this, e);
        }

        internal void FirePromptedForDouble(PromptDoubleResultEventArgs e) {
            if(m_pPromptedForDoubleEvent != null)
                m_pPromptedForDoubleEvent(this, e);
        }

        internal void FireLeavingQuiescentState(EventArgs e) {
            if(m_pLeavingQuiescentStateEvent != null)
                m_pLeavingQuiescentStateEvent(this, e);
        }

        internal void FirePromptingForKeyword(PromptKeywordOptionsEventArgs e) {
            if(m_pPromptingForKeywordEvent != null)
                m_pPromptingForKeywordEvent(this, e);
        }

        internal void FirePromptingForPoint(PromptPointOptionsEventArgs e) {
            if(m_pPromptingForPointEvent != null)
                m_pPromptingForPointEvent(this, e);
        }

        internal void FirePromptedForCorner(PromptPointResultEventArgs e) {
            if(m_pPromptedForCornerEvent != null)
                m_pPromptedForCornerEvent(this, e);
        }

        internal void FirePromptingForInteger(PromptIntegerOptionsEventArgs e) {
            if(m_pPromptingForIntegerEvent != null)
                m_pPromptingForIntegerEvent(this, e);
        }

        internal void FirePromptedForAngle(PromptDoubleResultEventArgs e) {
            if(m_pPromptedForAngleEvent != null)
                m_pPromptedForAngleEvent(this, e);
        }

        internal void FirePromptedForPoint(PromptPointResultEventArgs e) {
            if(m_pPromptedForPointEvent != null)
                m_pPromptedForPointEvent(this, e);
        }

        internal void FirePromptedForInteger(PromptIntegerResultEventArgs e) {
            if(m_pPromptedForIntegerEvent != null)
                m_pPromptedForIntegerEvent(this, e);
        }

        internal void FirePromptingForAngle(PromptAngleOptionsEventArgs e) {
            if(m_pPromptingForAngleEvent != null)
                m_pPromptingForAngleEvent(this, e);
        }

        internal void FirePromptingForNestedEntity(PromptNestedEntityOptionsEventArgs e) {
            if(m_pPromptingForNestedEntityEvent != null)
                m_pPromptingForNestedEntityEvent(this, e);
        }

        internal void FireEnteringQuiescentState(EventArgs e) {
            // This is raised only while EnteringQuiescentState has subscribers. It is also the
            // event whose remove accessor tolerates having no handlers.
            if(m_pEnteringQuiescentStateEvent != null)
                m_pEnteringQuiescentStateEvent(this, e);
        }

        internal void FirePromptingForCorner(PromptPointOptionsEventArgs e) {
            if(m_pPromptingForCornerEvent != null)
                m_pPromptingForCornerEvent(this, e);
        }

        internal void FirePromptingForDistance(PromptDistanceOptionsEventArgs e) {
            if(m_pPromptingForDistanceEvent != null)
                m_pPromptingForDistanceEvent(this, e);
        }

        internal void FirePromptedForDistance(PromptDoubleResultEventArgs e) {
            if(m_pPromptedForDistanceEvent != null)
                m_pPromptedForDistanceEvent(this, e);
        }

        internal void FirePromptingForString(PromptStringOptionsEventArgs e) {
            if(m_pPromptingForStringEvent != null)
                m_pPromptingForStringEvent(this, e);
        }

        internal void FirePromptingForEntity(PromptEntityOptionsEventArgs e) {
            if(m_pPromptingForEntityEvent != null)
                m_pPromptingForEntityEvent(this, e);
        }

        internal void FirePromptedForKeyword(PromptStringResultEventArgs e) {
            if(m_pPromptedForKeywordEvent != null)
                m_pPromptedForKeywordEvent(this, e);
        }

        internal void FirePromptingForDouble(PromptDoubleOptionsEventArgs e) {
            if(m_pPromptingForDoubleEvent != null)
                m_pPromptingForDoubleEvent(this, e);
        }

        internal void FirePromptingForSelection(PromptSelectionOptionsEventArgs e) {
            if(m_pPromptingForSelectionEvent != null)
                m_pPromptingForSelectionEvent(this, e);
        }

        internal void FirePromptedForSelection(PromptSelectionResultEventArgs e) {
            if(m_pPromptedForSelectionEvent != null)
                m_pPromptedForSelectionEvent(this, e);
        }

        internal void FirePromptForSelectionEnding(PromptForSelectionEndingEventArgs e) {
            if(m_pPromptForSelectionEndingEvent != null)
                m_pPromptForSelectionEndingEvent(this, e);
        }

        internal void FirePromptForEntityEnding(PromptForEntityEndingEventArgs e) {
            if(m_pPromptForEntityEndingEvent != null)
                m_pPromptForEntityEndingEvent(this, e);
        }

        internal void FireSelectionAdded(SelectionAddedEventArgs e) {
            if(m_pSelectionAddedEvent != null)
                m_pSelectionAddedEvent(this, e);
        }

        internal void FireSelectionRemoved(SelectionRemovedEventArgs e) {
            if(m_pSelectionRemovedEvent != null)
                m_pSelectionRemovedEvent(this, e);
        }

        internal void FireRollover(RolloverEventArgs e) {
            if(m_pRolloverEvent != null)
                m_pRolloverEvent(this, e);
        }

        internal void FireDragging(DraggingEventArgs e) {
            if(m_pDraggingEvent != null)
                m_pDraggingEvent(this, e);
        }

        internal void FireDraggingEnded(DraggingEndedEventArgs e) {
            if(m_pDraggingEndedEvent != null)
                m_pDraggingEndedEvent(this, e);
        }

        /// <summary>
        /// Enables asynchronous use of the command method when await-ed.
        /// </summary>
        public sealed class CommandResult : INotifyCompletion {
            /// <summary>
            /// This is the continuation that Callback runs. It stays null until the
            /// compiler-generated await code calls OnCompleted.
            /// </summary>
            private Action m_continuation;
            /// <summary>
            /// This starts false and only Callback sets it to true. Awaiting before the command
            /// finishes therefore always suspends.
            /// </summary>
            private bool m_completed;

            /// <summary>
            /// Runs once the awaited command has finished. It marks the awaiter completed before
            /// running the continuation, so that code resumed by the continuation already sees
            /// IsCompleted as true. Any exception from the continuation is caught and reported here
            /// rather than thrown back into the caller. Each path returns its own status code.
            /// </summary>
            internal int Callback() {
                try {
                    this.m_completed = true;
                    // This calls whatever OnCompleted stored. The awaiter has to be awaited, and
                    // OnCompleted has to have been called, before this runs.
                    this.m_continuation();
                    return 5100;
                } catch(System.Exception ex) {
                    UnhandledExceptionFilter.CerOrShowExceptionDialog(ex);
                    return -5002;
                }
            }

            internal CommandResult() {
                m_completed = false;
            }

            /// <summary>
            /// Returns the awaiter relevant for asynchronous tasks.
            /// </summary>
            /// <returns>An awaiter object that provides access to the continuation.</returns>
            public CommandResult GetAwaiter() {
                // The awaitable returns itself as its awaiter, so the completion state and the
                // continuation live on this one object.
                return this;
            }
            /// <summary>
            /// Set's the continuation action of the awaiter.
            /// </summary>
            /// <param name="continuation">The continuation action.</param>
            public void OnCompleted(Action continuation) {
                // Only one continuation is kept. A second call replaces the first, so each
                // CommandResult instance supports a single await.
                this.m_continuation = continuation;
            }
            /// <summary>
            /// The await pattern reads this first. If it is true, the continuation is skipped and
            /// GetResult is called straight away.
            /// </summary>
            public bool IsCompleted {
                [return: MarshalAs(UnmanagedType.U1)]
                get {
                    return m_completed;
                }
            }

            /// <summary>
            /// This is invoked "automagically" by the compiler when a command
            /// invocation is awaited. The name "GetResult" is misleading here.
            /// </summary>
            unsafe public void GetResult() {
                // GetResult reports the outcome by throwing, not by returning a value. If the
                // command was cancelled, the await ends with an exception for that error status.
                // Otherwise it returns normally and the awaiting code carries on.
                if(Module1.acedCmdCWasCancelled()) {
                    Interop.ThrowExceptionForErrorStatus(180);
                }
                GC.KeepAlive(this);
            }
        }
    }
}

// Stand-in host: the host's object selection and its selection sets. An interactive selection
// reads typed lines: a point picks the nearest object within the pick tolerance (every one with
// ":E"), W and C take two corners, WP, CP and F take points until an empty line, ALL takes every
// object, R and A switch to removing and back to adding, a keyword of the prompt goes to the
// layer's keyword callback and other text to its other-input callback; an empty line ends. The
// control string's ":S" ends after the first selection that found something, ":D" allows
// duplicates, ":L" rejects objects on locked layers, ":C" objects outside the current layout, and
// "+x"/"-x" codes edit the list of selection modes offered. A programmatic selection takes the mode
// "X" (all), "W"/"C" (two corners) or "WP"/"CP"/"F" (a point list). Picks, windows and fences see
// the current layout's POINT and LINE entities; a filter keeps the entities whose kind (group 0)
// and layer (group 8) are among its comma-separated names. Selection sets are kept by ads name
// until freed; the host reports its resources low when a quarter of its sets or fewer are left.
// The codes for sub-entities, paper-space viewports, optional details and single picks in space
// have nothing to act on in a flat stand-in drawing and are passed over.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Reactor = Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor;

namespace HostStandIn
{
    /// <summary>
    /// A member of a selection: the entity, how it was selected (a SelectionMethod value) and
    /// where: the pick point, the window's corners or the fence's crossings.
    /// </summary>
    internal sealed class HostSelected
    {
        public HostEntity Entity;
        public int Method;
        public Point3d[] Points;
    }

    /// <summary>A selection set; lent to the layer as an AdsNameList.</summary>
    internal sealed class HostSelectionSet : INativeObject
    {
        public HostSelectionSet(IEnumerable<HostSelected> members)
        {
            Members = new List<HostSelected>(members);
        }

        public string ClassName => "AdsNameList";

        public List<HostSelected> Members { get; }
    }

    public static unsafe partial class Host
    {
        private static readonly Dictionary<long, HostSelectionSet> s_selectionSets = new Dictionary<long, HostSelectionSet>();
        private static long s_nextSelectionSetName = 1;

        /// <summary>What each "+x"/"-x" control code adds to or removes from the selection modes.</summary>
        private static readonly Dictionary<char, string[]> s_modeCodes = new Dictionary<char, string[]>
        {
            ['W'] = new[] { "W", "WP" },
            ['C'] = new[] { "C", "CP" },
            ['B'] = new[] { "W", "C", "WP", "CP" },
            ['F'] = new[] { "F" },
            ['A'] = new[] { "ALL" },
            ['D'] = new[] { "R", "A" },
        };

        /// <summary>The layer's callbacks for a keyword and for other text typed at a selection.</summary>
        internal static delegate*<char*, resbuf*> SelectionKeywordCallback;
        internal static delegate*<char*, resbuf*> SelectionOtherCallback;

        /// <summary>How many selection sets the host can keep at once.</summary>
        public static int SelectionSetLimit { get; set; } = 128;

        /// <summary>The names (name1) of the selection sets the host keeps.</summary>
        public static IReadOnlyCollection<long> SelectionSetNames => s_selectionSets.Keys;

        internal static bool SelectionSetsLow => SelectionSetLimit - s_selectionSets.Count <= SelectionSetLimit / 4;

        /// <summary>
        /// How often a filter reactor handed a rollover to the host's own handling; the stand-in
        /// has no cursor to highlight under, so it only counts them.
        /// </summary>
        public static int RolloverRequests { get; internal set; }

        /// <summary>Keeps a set under a new name; 0 when the host has no set left.</summary>
        internal static long StoreSelectionSet(HostSelectionSet set)
        {
            if (s_selectionSets.Count >= SelectionSetLimit)
            {
                s_output.WriteLine("No more selection sets.");
                return 0;
            }
            s_selectionSets[s_nextSelectionSetName] = set;
            return s_nextSelectionSetName++;
        }

        internal static HostSelectionSet FindSelectionSet(long name) => s_selectionSets.TryGetValue(name, out HostSelectionSet set) ? set : null;

        internal static bool FreeSelectionSet(long name) => s_selectionSets.Remove(name);

        /// <summary>The selection kind of a mode: "" for an interactive one, else "X", "W", "C", "WP", "CP" or "F".</summary>
        internal static string SelectionKind(string mode)
        {
            string kind = mode.TrimStart('_');
            int colon = kind.IndexOf(':');
            return (colon < 0 ? kind : kind.Substring(0, colon)).ToUpperInvariant();
        }

        /// <summary>
        /// Runs a selection; on RTNORM the selected objects are kept as a new set under the
        /// returned name. Selecting nothing is an error (RTERROR).
        /// </summary>
        internal static int Select(string mode, Point3d[] points, string adding, string removing, TypedValue[] filter, out long name)
        {
            name = 0;
            string kind = SelectionKind(mode);
            HostSelectionSet set = new HostSelectionSet(new HostSelected[0]);
            int status = Interop.RTNORM;
            if (kind.Length == 0)
            {
                status = SelectInteractively(mode, adding ?? "Select objects: ", removing ?? "Remove objects: ", filter, set);
            }
            else
            {
                set.Members.AddRange(kind == "X" ? All(filter) : ByShape(kind, Shape(kind, points), filter));
            }
            if (status == Interop.RTNORM && set.Members.Count == 0)
            {
                status = Interop.RTERROR;
            }
            if (status == Interop.RTNORM)
            {
                name = StoreSelectionSet(set);
                status = name == 0 ? Interop.RTERROR : status;
            }
            if (kind.Length == 0)
            {
                NotifySelection((reactor, all, part) => Module1.OnInputContextSelectionResult((Reactor*)reactor, status, (AdsNameList*)all), set);
            }
            return status;
        }

        private static int SelectInteractively(string controls, string adding, string removing, TypedValue[] filter, HostSelectionSet set)
        {
            string keywords = s_keywords;
            s_keywords = null;
            fixed (char* message = adding, words = keywords, codes = controls)
            {
                foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
                {
                    Module1.OnInputContextSelectionPrompt((Reactor*)reactor, message, words, codes);
                }
            }
            List<string> modes = SelectionModes(controls);
            (string[] local, string[] global) = KeywordNames(keywords);
            string offered = string.Join(" ", modes.Concat(local).Concat(new[] { "_" }).Concat(modes).Concat(global));
            bool removingMode = false;
            while (true)
            {
                List<HostSelected> found = null;
                s_keywords = offered;
                int status = Ask(removingMode ? removing : adding, answer =>
                {
                    Point3d? point = HostDocument.ParsePoint(answer);
                    found = point.HasValue ? Pick(point.Value, filter, controls.Contains(":E")) : TextInput(SelectionOtherCallback, answer);
                    return found != null;
                });
                if (status == Interop.RTKWORD && (s_lastInput == "R" || s_lastInput == "A"))
                {
                    removingMode = s_lastInput == "R";
                }
                else if (status == Interop.RTKWORD && modes.Contains(s_lastInput))
                {
                    string mode = s_lastInput;
                    Point3d[] shape = null;
                    status = mode == "ALL" ? Interop.RTNORM : AskShape(mode, out shape);
                    if (status == Interop.RTCAN)
                    {
                        return status;
                    }
                    found = mode == "ALL" ? All(filter) : ByShape(mode, shape, filter);
                }
                else if (status == Interop.RTKWORD)
                {
                    found = TextInput(SelectionKeywordCallback, s_lastInput);
                }
                else if (status == Interop.RTCAN)
                {
                    return status;
                }
                else if (status == Interop.RTNONE)
                {
                    break;
                }
                if (found != null && found.Count > 0)
                {
                    if (removingMode)
                    {
                        Remove(set, found);
                    }
                    else
                    {
                        Add(set, found, controls);
                    }
                    if (controls.Contains(":S") && set.Members.Count > 0)
                    {
                        break;
                    }
                }
            }
            NotifySelection((reactor, all, part) => Module1.OnInputContextSelectionEnding((Reactor*)reactor, null, (AdsNameList*)all), set);
            return Interop.RTNORM;
        }

        /// <summary>The selection modes offered: all of them, or none when a code adds to the minimal list; then each code's edit.</summary>
        private static List<string> SelectionModes(string controls)
        {
            List<string> modes = controls.Contains("+") ? new List<string>() : new List<string> { "W", "C", "F", "WP", "CP", "ALL", "R", "A" };
            for (int i = 0; i + 1 < controls.Length; i++)
            {
                // "-B" removes box and auto, which the stand-in does not offer.
                if ((controls[i] == '+' || (controls[i] == '-' && controls[i + 1] != 'B')) && s_modeCodes.TryGetValue(controls[i + 1], out string[] named))
                {
                    if (controls[i] == '+')
                    {
                        modes.AddRange(named);
                    }
                    else
                    {
                        modes.RemoveAll(named.Contains);
                    }
                }
            }
            return modes.Distinct().ToList();
        }

        /// <summary>Reads two corners (W, C) or points until an empty line (WP, CP, F).</summary>
        private static int AskShape(string mode, out Point3d[] shape)
        {
            bool rectangle = mode == "W" || mode == "C";
            List<Point3d> points = new List<Point3d>();
            int status;
            while ((status = GetPointAnswer(points.Count > 0 ? (rectangle ? "Other corner: " : "Next point: ") : rectangle ? "First corner: " : "First point: ", out Point3d point)) == Interop.RTNORM)
            {
                points.Add(point);
                if (rectangle && points.Count == 2)
                {
                    break;
                }
            }
            shape = Shape(mode, points.ToArray());
            return status == Interop.RTCAN ? status : Interop.RTNORM;
        }

        /// <summary>A window's two corners become its four; a polygon or fence stays as given.</summary>
        private static Point3d[] Shape(string kind, Point3d[] points)
        {
            if ((kind == "W" || kind == "C") && points.Length == 2)
            {
                Point3d a = points[0], b = points[1];
                return new[] { a, new Point3d(b.X, a.Y, a.Z), b, new Point3d(a.X, b.Y, a.Z) };
            }
            return points;
        }

        /// <summary>The entities that pass the filter; picks, windows and fences see only the current layout's.</summary>
        private static IEnumerable<HostEntity> Candidates(TypedValue[] filter, bool currentLayout)
        {
            bool Named(string name, TypedValue value) => ((string)value.Value).Split(',').Any(n => string.Equals(n.Trim(), name, StringComparison.OrdinalIgnoreCase));
            return s_active.Database.Entities.Where(e => (!currentLayout || e.Layout == s_active.CurrentLayout)
                && filter.All(v => v.TypeCode == 0 ? Named(e.Kind, v) : v.TypeCode == 8 && Named(e.Layer, v)));
        }

        private static List<HostSelected> All(TypedValue[] filter)
        {
            return Candidates(filter, false).Select(e => new HostSelected { Entity = e, Method = 0, Points = new Point3d[0] }).ToList();
        }

        /// <summary>
        /// Window (W, WP): entities wholly inside; crossing (C, CP): inside or crossing an edge;
        /// fence (F): crossing the fence's lines, with the crossings as the member's points.
        /// </summary>
        private static List<HostSelected> ByShape(string kind, Point3d[] shape, TypedValue[] filter)
        {
            bool fence = kind == "F", window = kind[0] == 'W';
            List<HostSelected> found = new List<HostSelected>();
            foreach (HostEntity entity in Candidates(filter, true))
            {
                List<Point3d> crossings = Crossings(entity, shape, !fence);
                bool inside = !fence && entity.Points.All(p => Inside(p, shape));
                if (fence ? crossings.Count > 0 : inside || (!window && crossings.Count > 0))
                {
                    found.Add(new HostSelected { Entity = entity, Method = fence ? 4 : window ? 2 : 3, Points = fence ? crossings.ToArray() : shape });
                }
            }
            return found;
        }

        /// <summary>Is the point inside the polygon (in plan)?</summary>
        private static bool Inside(Point3d p, Point3d[] polygon)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                Point3d a = polygon[i], b = polygon[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>Where the entity meets the edges of the shape (closed for a polygon), in plan.</summary>
        private static List<Point3d> Crossings(HostEntity entity, Point3d[] shape, bool closed)
        {
            List<Point3d> found = new List<Point3d>();
            Point3d p = entity.Points[0], q = entity.Points[entity.Points.Length - 1];
            for (int i = 0; i < (closed ? shape.Length : shape.Length - 1); i++)
            {
                Point3d a = shape[i], b = shape[(i + 1) % shape.Length];
                double d = (q.X - p.X) * (b.Y - a.Y) - (q.Y - p.Y) * (b.X - a.X);
                if (entity.Points.Length == 1 || d == 0)
                {
                    if (DistanceToSegment(p, a, b) < 1e-9)
                    {
                        found.Add(p);
                    }
                    continue;
                }
                double t = ((a.X - p.X) * (b.Y - a.Y) - (a.Y - p.Y) * (b.X - a.X)) / d;
                double u = ((a.X - p.X) * (q.Y - p.Y) - (a.Y - p.Y) * (q.X - p.X)) / d;
                if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                {
                    found.Add(new Point3d(p.X + (q.X - p.X) * t, p.Y + (q.Y - p.Y) * t, p.Z + (q.Z - p.Z) * t));
                }
            }
            return found;
        }

        /// <summary>The current layout's entities that pass the filter within the pick tolerance of the point, nearest first.</summary>
        private static List<HostEntity> EntitiesAt(Point3d point, TypedValue[] filter)
        {
            double Distance(HostEntity e) => DistanceToSegment(point, e.Points[0], e.Points[e.Points.Length - 1]);
            return Candidates(filter, true).Where(e => Distance(e) <= PickTolerance).OrderBy(Distance).ToList();
        }

        /// <summary>The nearest entity within the pick tolerance, or every one with "everything"; the nearest is rolled over first.</summary>
        private static List<HostSelected> Pick(Point3d point, TypedValue[] filter, bool everything)
        {
            List<HostEntity> near = EntitiesAt(point, filter);
            if (near.Count > 0)
            {
                AdsName name = new AdsName { name1 = near[0].Id };
                foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
                {
                    Module1.OnInputContextRollover((Reactor*)reactor, &name);
                }
            }
            return near.Take(everything ? near.Count : 1).Select(e => new HostSelected { Entity = e, Method = 1, Points = new[] { point } }).ToList();
        }

        /// <summary>
        /// Hands typed text to one of the layer's callbacks: a string it returns is shown, the
        /// objects it returns are selected without graphics; null when it returned nothing.
        /// </summary>
        private static List<HostSelected> TextInput(delegate*<char*, resbuf*> callback, string text)
        {
            resbuf* chain = null;
            if (callback != null)
            {
                fixed (char* input = text)
                {
                    chain = callback(input);
                }
            }
            if (chain == null)
            {
                return null;
            }
            TypedValue[] values = Marshaler.ResbufToTypedValues((IntPtr)chain);
            Module1.acutRelRb(chain);
            foreach (TypedValue message in values.Where(v => v.TypeCode == (short)LispDataType.Text))
            {
                s_output.WriteLine(message.Value);
            }
            return values.Where(v => v.TypeCode == (short)LispDataType.ObjectId)
                .Select(v => s_active.Database.Find((long)((ObjectId)v.Value).OldIdPtr)).Where(e => e != null)
                .Select(e => new HostSelected { Entity = e, Method = 0, Points = new Point3d[0] }).ToList();
        }

        private static void Add(HostSelectionSet set, List<HostSelected> found, string controls)
        {
            int count = found.Count;
            int locked = found.RemoveAll(f => controls.Contains(":L") && s_active.Database.LockedLayers.Contains(f.Entity.Layer));
            int elsewhere = found.RemoveAll(f => controls.Contains(":C") && f.Entity.Layout != s_active.CurrentLayout);
            int duplicates = found.RemoveAll(f => !controls.Contains(":D") && set.Members.Any(m => m.Entity == f.Entity));
            s_output.WriteLine(count + " found" + (duplicates > 0 ? " (" + duplicates + " duplicate)" : ""));
            if (locked > 0)
            {
                s_output.WriteLine(locked + " were on a locked layer.");
            }
            if (elsewhere > 0)
            {
                s_output.WriteLine(elsewhere + " were not in current space.");
            }
            set.Members.AddRange(found);
            NotifyChange(set, found, false);
        }

        private static void Remove(HostSelectionSet set, List<HostSelected> found)
        {
            List<HostSelected> removed = set.Members.Where(m => found.Any(f => f.Entity == m.Entity)).ToList();
            set.Members.RemoveAll(removed.Contains);
            s_output.WriteLine(found.Count + " found, " + removed.Count + " removed");
            NotifyChange(set, removed, true);
        }

        private static void NotifyChange(HostSelectionSet set, List<HostSelected> changed, bool removed)
        {
            if (changed.Count > 0)
            {
                NotifySelection((reactor, all, part) => Module1.OnInputContextSelectionChanged((Reactor*)reactor, null, (AdsNameList*)all, (AdsNameList*)part, removed), set, new HostSelectionSet(changed));
            }
        }

        /// <summary>Lends the sets to the active document's input context reactors for one notification.</summary>
        private static void NotifySelection(Action<IntPtr, IntPtr, IntPtr> notify, HostSelectionSet set, HostSelectionSet part = null)
        {
            IntPtr all = Native.Alloc(set), changed = part == null ? IntPtr.Zero : Native.Alloc(part);
            try
            {
                foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
                {
                    notify(reactor, all, changed);
                }
            }
            finally
            {
                Native.Delete(all);
                Native.Delete(changed);
            }
        }

        /// <summary>
        /// The members as the layer reads them, one list each: (method id marker (kind point
        /// direction)...); the points are picks along the plan view's direction.
        /// </summary>
        internal static resbuf* DescribeSelection(HostSelectionSet set)
        {
            List<TypedValue> values = new List<TypedValue>();
            foreach (HostSelected member in set.Members)
            {
                values.Add(new TypedValue((int)LispDataType.ListBegin));
                values.Add(new TypedValue((int)LispDataType.Int16, (short)member.Method));
                values.Add(new TypedValue((int)LispDataType.ObjectId, new ObjectId(new IntPtr(member.Entity.Id))));
                values.Add(new TypedValue((int)LispDataType.Int16, (short)0));
                foreach (Point3d point in member.Points)
                {
                    values.Add(new TypedValue((int)LispDataType.ListBegin));
                    values.Add(new TypedValue((int)LispDataType.Int16, (short)0));
                    values.Add(new TypedValue((int)LispDataType.Point3d, point));
                    values.Add(new TypedValue((int)LispDataType.Point3d, new Point3d(0, 0, 1)));
                    values.Add(new TypedValue((int)LispDataType.ListEnd));
                }
                values.Add(new TypedValue((int)LispDataType.ListEnd));
            }
            return (resbuf*)Marshaler.TypedValuesToResbuf(values.ToArray());
        }

        /// <summary>
        /// Drags a selection set: each typed point goes to the sampler until it accepts one
        /// (RTNORM) or cancels (RTCAN); RTNONE asks again.
        /// </summary>
        internal static int Drag(long name, string prompt, Func<Point3d, int> sample, out Point3d point)
        {
            point = default(Point3d);
            if (FindSelectionSet(name) == null)
            {
                return Interop.RTERROR;
            }
            while (true)
            {
                int status = GetPointAnswer(prompt, out point);
                if (status != Interop.RTNORM || (status = sample(point)) != Interop.RTNONE)
                {
                    return status;
                }
            }
        }
    }
}

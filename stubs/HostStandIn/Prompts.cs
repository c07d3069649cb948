// Stand-in host: the command-line prompts. Each reads one typed line: an empty line answers
// None, "*Cancel*" (or the end of input) cancels, a keyword of the prompt's list answers that
// keyword, and anything else is parsed for the prompt's kind (points "x,y[,z]", numbers, strings);
// an answer that does not parse is asked again. Around each prompt the host tells the active
// document's input context reactors, and it tells them when the command line goes busy or idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace HostStandIn
{
    public static unsafe partial class Host
    {
        /// <summary>A command argument that leaves the answer to the user.</summary>
        private const string PauseToken = "\\";

        /// <summary>The distance within which a pick finds an entity.</summary>
        public const double PickTolerance = 0.5;

        private static readonly Queue<string> s_pendingAnswers = new Queue<string>();
        private static string s_keywords;
        private static string s_lastInput;

        private static string InputContextReactors(IntPtr document) => "InputContext/" + (long)document;

        /// <summary>The keywords ("local ... _ global ...") the next prompt accepts.</summary>
        internal static void InitGet(string keywords)
        {
            s_keywords = keywords;
        }

        /// <summary>The keyword or string the last prompt returned.</summary>
        internal static string LastInput => s_lastInput;

        /// <summary>Answers queued for the prompts of a command run from the layer.</summary>
        internal static void QueueAnswers(IEnumerable<string> answers)
        {
            foreach (string answer in answers)
            {
                s_pendingAnswers.Enqueue(answer);
            }
        }

        internal static void ClearAnswers()
        {
            s_pendingAnswers.Clear();
        }

        private static string NextAnswer(string prompt)
        {
            if (s_pendingAnswers.Count > 0)
            {
                string answer = s_pendingAnswers.Dequeue();
                if (answer != PauseToken)
                {
                    s_output.WriteLine(prompt + answer);
                    return answer;
                }
            }
            return ReadLine(prompt);
        }

        /// <summary>
        /// Reads answers until one is accepted; returns the host's status code for it.
        /// </summary>
        internal static int Ask(string prompt, Func<string, bool> accept)
        {
            string keywords = s_keywords;
            s_keywords = null;
            while (true)
            {
                string answer = NextAnswer(prompt)?.Trim();
                if (answer == null || answer == "*Cancel*")
                {
                    s_output.WriteLine("*Cancel*");
                    NoteCancel();
                    return Interop.RTCAN;
                }
                if (answer.Length == 0)
                {
                    return Interop.RTNONE;
                }
                string keyword = MatchKeyword(keywords, answer);
                if (keyword != null)
                {
                    s_lastInput = keyword;
                    return Interop.RTKWORD;
                }
                if (accept(answer))
                {
                    s_lastInput = answer;
                    return Interop.RTNORM;
                }
                s_output.WriteLine(keywords == null ? "Invalid input." : "Invalid input or option keyword.");
            }
        }

        /// <summary>
        /// The global name of the keyword the answer names: its local or global name, or a prefix
        /// of exactly one local name, in any case; null for none.
        /// </summary>
        private static string MatchKeyword(string keywords, string answer)
        {
            (string[] local, string[] global) = KeywordNames(keywords);
            string prefixMatch = null;
            int prefixes = 0;
            for (int i = 0; i < local.Length; i++)
            {
                string name = i < global.Length ? global[i] : local[i];
                if (string.Equals(local[i], answer, StringComparison.OrdinalIgnoreCase) || string.Equals(name, answer, StringComparison.OrdinalIgnoreCase))
                {
                    return name;
                }
                if (local[i].StartsWith(answer, StringComparison.OrdinalIgnoreCase))
                {
                    prefixMatch = name;
                    prefixes++;
                }
            }
            return prefixes == 1 ? prefixMatch : null;
        }

        /// <summary>
        /// The local and the global names of a keyword list ("local ... _ global ..."); without
        /// "_" the global names are the local ones.
        /// </summary>
        private static (string[] Local, string[] Global) KeywordNames(string keywords)
        {
            string[] words = (keywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int split = Array.IndexOf(words, "_");
            return split < 0 ? (words, words) : (words.Take(split).ToArray(), words.Skip(split + 1).ToArray());
        }

        /// <summary>Asks for a point; a corner prompt shows the fixed corner it is measured from.</summary>
        internal static int GetPoint(AcEdPromptKind kind, Point3d? basePoint, string prompt, out Point3d point)
        {
            NotifyPromptBegin(kind, prompt, basePoint);
            int status = GetPointAnswer(prompt, out point, true);
            NotifyPromptEnd(kind, status, point, 0, 0);
            return status;
        }

        /// <summary>
        /// Asks for a number; a distance or angle prompt also takes a point, measured from the base
        /// point (or the origin). Angles are typed in degrees and returned in radians.
        /// </summary>
        internal static int GetNumber(AcEdPromptKind kind, Point3d? basePoint, string prompt, out double value)
        {
            NotifyPromptBegin(kind, prompt, basePoint);
            double parsed = 0;
            int status = Ask(prompt, answer => ParseNumber(kind, basePoint, answer, out parsed));
            value = parsed;
            NotifyPromptEnd(kind, status, default(Point3d), value, 0);
            return status;
        }

        internal static bool TryParseNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static bool ParseNumber(AcEdPromptKind kind, Point3d? basePoint, string answer, out double value)
        {
            value = 0;
            if (kind == AcEdPromptKind.kInteger)
            {
                bool isInteger = int.TryParse(answer, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i);
                value = i;
                return isInteger;
            }
            if (TryParseNumber(answer, out double number))
            {
                value = kind == AcEdPromptKind.kAngle ? number * Math.PI / 180.0 : number;
                return true;
            }
            Point3d? p = kind == AcEdPromptKind.kReal ? null : HostDocument.ParsePoint(answer);
            if (p.HasValue)
            {
                Vector3d v = p.Value - (basePoint ?? Point3d.Origin);
                value = kind == AcEdPromptKind.kAngle ? Math.Atan2(v.Y, v.X) : v.Length;
            }
            return p.HasValue;
        }

        /// <summary>Asks for a keyword (nothing else is accepted) or a string (anything is).</summary>
        internal static int GetText(AcEdPromptKind kind, string prompt, out string text)
        {
            NotifyPromptBegin(kind, prompt, null);
            int status = Ask(prompt, answer => kind == AcEdPromptKind.kString);
            if (kind == AcEdPromptKind.kKeyword && status == Interop.RTKWORD)
            {
                status = Interop.RTNORM;
            }
            text = status == Interop.RTNORM ? s_lastInput : null;
            NotifyPromptEnd(kind, status, default(Point3d), 0, 0, text);
            return status;
        }

        /// <summary>
        /// Asks for a point and finds the entity nearest to it within the pick tolerance; picking
        /// empty space reports that no object was found.
        /// </summary>
        internal static int GetEntity(AcEdPromptKind kind, string prompt, out long entity, out Point3d point)
        {
            NotifyPromptBegin(kind, prompt, null);
            int status = GetPointAnswer(prompt, out point);
            entity = 0;
            if (status == Interop.RTNORM)
            {
                HostEntity found = FindEntityAt(point);
                if (found == null)
                {
                    s_output.WriteLine("No object found.");
                    status = Interop.RTERROR;
                }
                else
                {
                    entity = found.Id;
                }
            }
            NotifyPromptEnd(kind, status, point, 0, entity);
            return status;
        }

        /// <summary>Reads a point; a filtered one goes through the point filters and monitors.</summary>
        private static int GetPointAnswer(string prompt, out Point3d point, bool filtered = false)
        {
            Point3d parsed = default(Point3d);
            int status = Ask(prompt, answer =>
            {
                Point3d? p = HostDocument.ParsePoint(answer);
                parsed = p ?? parsed;
                return p.HasValue && (!filtered || FilterInputPoint(ref parsed));
            });
            point = parsed;
            return status;
        }

        /// <summary>
        /// A file name, read on the command line: the stand-in host has no dialog. Unless the
        /// caller prefers the command line (flag bit 19) the dialog's caption, name and filter are
        /// shown first. An empty answer takes the initial file; a name without an extension takes
        /// the first of the filter's; a relative name is taken from the initial directory; a URL is
        /// refused when flag bit 10 says so; a file to open must exist.
        /// </summary>
        internal static int GetFileName(string prompt, string caption, string dialogName, string initialFile, string initialDirectory, string descriptions, string extensions, int flags, bool forSave, out string fileName)
        {
            if ((flags & (1 << 19)) == 0)
            {
                s_output.WriteLine("[" + caption + "] (" + dialogName + ") Files of type: " + descriptions + " " + (extensions ?? "*"));
            }
            string chosen = null;
            int status = Ask(prompt ?? caption ?? "File name: ", answer =>
            {
                if (answer.Contains("://") && (flags & (1 << 10)) != 0)
                {
                    return false;
                }
                string name = answer.Trim('"');
                string[] filter = (extensions ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (filter.Length > 0 && filter[0] != "*" && !System.IO.Path.HasExtension(name))
                {
                    name += "." + filter[0];
                }
                if (!name.Contains("://") && initialDirectory != null && !System.IO.Path.IsPathRooted(name))
                {
                    name = System.IO.Path.Combine(initialDirectory, name);
                }
                chosen = name;
                return forSave || name.Contains("://") || System.IO.File.Exists(name);
            });
            if (status == Interop.RTNONE && initialFile != null)
            {
                chosen = initialDirectory == null ? initialFile : System.IO.Path.Combine(initialDirectory, initialFile);
                status = Interop.RTNORM;
            }
            fileName = status == Interop.RTNORM ? chosen : null;
            return status;
        }

        /// <summary>The current layout's entity nearest the point, within the pick tolerance.</summary>
        public static HostEntity FindEntityAt(Point3d point) => EntitiesAt(point, new TypedValue[0]).FirstOrDefault();

        internal static double DistanceToSegment(Point3d p, Point3d a, Point3d b)
        {
            Vector3d ab = b - a;
            double lengthSquared = ab.X * ab.X + ab.Y * ab.Y + ab.Z * ab.Z;
            Vector3d ap = p - a;
            double t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, (ap.X * ab.X + ap.Y * ab.Y + ap.Z * ab.Z) / lengthSquared));
            return p.DistanceTo(a + new Vector3d(ab.X * t, ab.Y * t, ab.Z * t));
        }

        private static void NotifyPromptBegin(AcEdPromptKind kind, string prompt, Point3d? basePoint)
        {
            NotifyPrompt(&Module1.OnInputContextPromptBegin, kind, prompt, s_keywords, basePoint);
        }

        /// <summary>
        /// Hands the active document's input context reactors a prompt (or the first prompt of a
        /// drag) about to take input: its kind, message, keywords and base point.
        /// </summary>
        private static void NotifyPrompt(delegate*<Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor*, AcEdPromptKind, char*, char*, AcGePoint3d*, void> notify, AcEdPromptKind kind, string prompt, string keywords, Point3d? basePoint)
        {
            if (s_active == null)
            {
                return;
            }
            AcGePoint3d native = basePoint.HasValue ? new AcGePoint3d { x = basePoint.Value.X, y = basePoint.Value.Y, z = basePoint.Value.Z } : default(AcGePoint3d);
            foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
            {
                fixed (char* message = prompt, words = keywords)
                {
                    notify((Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor*)reactor, kind, message, words, basePoint.HasValue ? &native : null);
                }
            }
        }

        private static void NotifyPromptEnd(AcEdPromptKind kind, int status, Point3d point, double number, long entity, string text = null)
        {
            if (s_active == null)
            {
                return;
            }
            string keyword = status == Interop.RTKWORD ? s_lastInput : text;
            AcGePoint3d native = new AcGePoint3d { x = point.X, y = point.Y, z = point.Z };
            AdsName name = new AdsName { name1 = entity };
            foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
            {
                fixed (char* result = keyword)
                {
                    Module1.OnInputContextPromptEnd((Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor*)reactor, kind, status, &native, number, &name, result);
                }
            }
        }

        /// <summary>The command line goes busy when a command starts and idle when it ends.</summary>
        private static void NotifyQuiescentState(bool entering)
        {
            if (s_active == null)
            {
                return;
            }
            foreach (IntPtr reactor in Reactors(InputContextReactors(s_active.Pointer)))
            {
                Module1.OnInputContextQuiescentState((Autodesk.AutoCAD.EditorInput.AcMgInputContextReactor*)reactor, entering);
            }
        }

        internal static void AddInputContextReactor(IntPtr document, IntPtr reactor)
        {
            AddReactor(InputContextReactors(document), reactor);
        }

        internal static void RemoveInputContextReactor(IntPtr document, IntPtr reactor)
        {
            RemoveReactor(InputContextReactors(document), reactor);
        }
    }
}

// Stand-in host: evaluation of a lisp expression typed at the command line. Only a call of a
// registered function is evaluated, "(name arg ...)", whose arguments are atoms: integers, reals,
// "strings" and points written '(x y [z]). The host passes them as a result-buffer chain, calls
// the function and prints what it returned.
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
        private static IntPtr s_lispArguments;
        private static string s_lispResult;

        internal static IntPtr LispArguments => s_lispArguments;

        internal static void SetLispResult(string result)
        {
            s_lispResult = result;
        }

        /// <summary>
        /// Calls the function and prints its result (nil when it returned none). An unknown
        /// function, a malformed expression or a failing function cancels the evaluation.
        /// </summary>
        private static void EvaluateLisp(string line)
        {
            OnLispWillStart(line);
            try
            {
                List<TypedValue> atoms = ParseLisp(line, out string name);
                if (s_active == null || !s_active.LispFunctions.TryGetValue(name, out rennolix.CommandHandler function))
                {
                    throw new InvalidOperationException("no function definition: " + name.ToUpperInvariant());
                }
                s_lispArguments = Marshaler.TypedValuesToResbuf(atoms.ToArray());
                s_lispResult = "nil";
                try
                {
                    function();
                }
                finally
                {
                    Module1.acutRelRb((resbuf*)s_lispArguments);
                    s_lispArguments = IntPtr.Zero;
                }
            }
            catch (Exception e)
            {
                s_output.WriteLine("; error: " + e.Message);
                OnLispCancelled();
                return;
            }
            s_output.WriteLine(s_lispResult);
            OnLispEnded();
        }

        private static List<TypedValue> ParseLisp(string line, out string name)
        {
            if (!line.EndsWith(")", StringComparison.Ordinal))
            {
                throw new FormatException("malformed list");
            }
            string body = line.Substring(1, line.Length - 2);
            List<TypedValue> atoms = new List<TypedValue>();
            name = null;
            int i = 0;
            while (true)
            {
                while (i < body.Length && char.IsWhiteSpace(body[i]))
                {
                    i++;
                }
                if (i == body.Length)
                {
                    break;
                }
                int end;
                if (name != null && body[i] == '"')
                {
                    // A string ends at the next double quote, and backslash escapes are not read.
                    // AutoLISP differs: there, \" puts a quote inside a string.
                    end = body.IndexOf('"', i + 1);
                    if (end < 0)
                    {
                        throw new FormatException("malformed string");
                    }
                    atoms.Add(new TypedValue((int)LispDataType.Text, body.Substring(i + 1, end - i - 1)));
                    end++;
                }
                else if (name != null && string.CompareOrdinal(body, i, "'(", 0, 2) == 0)
                {
                    end = body.IndexOf(')', i);
                    if (end < 0)
                    {
                        throw new FormatException("malformed list");
                    }
                    // A quoted list ends at its first closing parenthesis, and it must hold two or
                    // three numbers to become a point. AutoLISP itself reads nested and longer
                    // lists. This stub rejects them: a fourth number gives "bad point", and a
                    // nested list gives "bad argument".
                    double[] c = body.Substring(i + 2, end - i - 2).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(ParseReal).ToArray();
                    if (c.Length == 2)
                    {
                        atoms.Add(new TypedValue((int)LispDataType.Point2d, new Point2d(c[0], c[1])));
                    }
                    else if (c.Length == 3)
                    {
                        atoms.Add(new TypedValue((int)LispDataType.Point3d, new Point3d(c[0], c[1], c[2])));
                    }
                    else
                    {
                        throw new FormatException("bad point: " + body.Substring(i, end - i + 1));
                    }
                    end++;
                }
                else
                {
                    end = i;
                    while (end < body.Length && !char.IsWhiteSpace(body[end]))
                    {
                        end++;
                    }
                    string atom = body.Substring(i, end - i);
                    if (name == null)
                    {
                        name = atom;
                    }
                    else if (int.TryParse(atom, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int integer))
                    {
                        atoms.Add(new TypedValue((int)LispDataType.Int32, integer));
                    }
                    else
                    {
                        atoms.Add(new TypedValue((int)LispDataType.Double, ParseReal(atom)));
                    }
                }
                i = end;
            }
            if (name == null)
            {
                throw new FormatException("malformed list");
            }
            return atoms;
        }

        private static double ParseReal(string atom)
        {
            if (!TryParseNumber(atom, out double real))
            {
                throw new FormatException("bad argument: " + atom);
            }
            return real;
        }

        /// <summary>Lisp's printed form of values, separated by spaces; list marks become parentheses.</summary>
        internal static string FormatLisp(TypedValue[] values)
        {
            string text = "";
            foreach (TypedValue value in values)
            {
                string item;
                switch ((LispDataType)value.TypeCode)
                {
                    case LispDataType.Nil: item = "nil"; break;
                    case LispDataType.T_atom: item = "T"; break;
                    case LispDataType.ListBegin: item = "("; break;
                    case LispDataType.ListEnd: item = ")"; break;
                    case LispDataType.Text: item = "\"" + value.Value + "\""; break;
                    case LispDataType.Double:
                    case LispDataType.Angle:
                    case LispDataType.Orientation: item = Real((double)value.Value); break;
                    case LispDataType.Point2d: Point2d p2 = (Point2d)value.Value; item = "(" + Real(p2.X) + " " + Real(p2.Y) + ")"; break;
                    case LispDataType.Point3d: Point3d p3 = (Point3d)value.Value; item = "(" + Real(p3.X) + " " + Real(p3.Y) + " " + Real(p3.Z) + ")"; break;
                    case LispDataType.ObjectId: item = "<Entity name: " + ((ObjectId)value.Value).OldIdPtr.ToString("x") + ">"; break;
                    default: item = Convert.ToString(value.Value, CultureInfo.InvariantCulture); break;
                }
                text += text.Length == 0 || text.EndsWith("(", StringComparison.Ordinal) || item == ")" ? item : " " + item;
            }
            return text;
        }

        private static string Real(double value) => value.ToString("0.0#####", CultureInfo.InvariantCulture);
    }
}

// Stand-in: the library's marshaler between managed values and native result-buffer chains. The
// chains use the real resbuf layout; nodes and strings are allocated with the C runtime and freed
// by the host's acutRelRb.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
    public static class Marshaler
    {
        private enum Kind { None, Real, Point, Short, Long, String, Name }

        /// <summary>How a node of the given type code stores its value (lisp codes and DXF groups).</summary>
        private static Kind KindOf(int code)
        {
            switch (code)
            {
                case (int)LispDataType.Double:
                case (int)LispDataType.Angle:
                case (int)LispDataType.Orientation:
                    return Kind.Real;
                case (int)LispDataType.Point2d:
                case (int)LispDataType.Point3d:
                    return Kind.Point;
                case (int)LispDataType.Int16:
                    return Kind.Short;
                case (int)LispDataType.Int32:
                    return Kind.Long;
                case (int)LispDataType.Text:
                    return Kind.String;
                case (int)LispDataType.ObjectId:
                case (int)LispDataType.SelectionSet:
                case -1:
                    return Kind.Name;
            }
            if (code >= 5000)
            {
                return Kind.None;
            }
            if ((code >= 0 && code <= 9) || code == -4 || (code >= 100 && code <= 109) || (code >= 1000 && code <= 1009)) return Kind.String;
            if ((code >= 10 && code <= 39) || (code >= 1010 && code <= 1039)) return Kind.Point;
            if ((code >= 40 && code <= 59) || (code >= 1040 && code <= 1059)) return Kind.Real;
            if ((code >= 60 && code <= 79) || code == 1070) return Kind.Short;
            if ((code >= 90 && code <= 99) || code == 1071) return Kind.Long;
            if (code >= 330 && code <= 369) return Kind.Name;
            return Kind.None;
        }

        public static IntPtr TypedValuesToResbuf(TypedValue[] values)
        {
            if (values == null || values.Length == 0)
            {
                return IntPtr.Zero;
            }
            return Chain(values);
        }

        /// <summary>
        /// Turns command arguments into a chain: strings, shorts, ints, longs, doubles, points and
        /// ids; null becomes an empty answer (RTNONE).
        /// </summary>
        public static IntPtr ObjectsToResbuf(object[] values)
        {
            if (values == null || values.Length == 0)
            {
                return IntPtr.Zero;
            }
            var typed = new List<TypedValue>();
            foreach (object value in values)
            {
                switch (value)
                {
                    case null: typed.Add(new TypedValue((int)LispDataType.None)); break;
                    case string s: typed.Add(new TypedValue((int)LispDataType.Text, s)); break;
                    case short s: typed.Add(new TypedValue((int)LispDataType.Int16, s)); break;
                    case int i: typed.Add(new TypedValue((int)LispDataType.Int32, i)); break;
                    case long l: typed.Add(new TypedValue((int)LispDataType.Int32, (int)l)); break;
                    case double d: typed.Add(new TypedValue((int)LispDataType.Double, d)); break;
                    case Point3d p: typed.Add(new TypedValue((int)LispDataType.Point3d, p)); break;
                    case Point2d p: typed.Add(new TypedValue((int)LispDataType.Point2d, p)); break;
                    case ObjectId id: typed.Add(new TypedValue((int)LispDataType.ObjectId, id)); break;
                    case TypedValue tv: typed.Add(tv); break;
                    default: throw new ArgumentException("Unsupported command argument type " + value.GetType());
                }
            }
            return Chain(typed.ToArray());
        }

        private static unsafe IntPtr Chain(TypedValue[] values)
        {
            resbuf* head = null;
            resbuf* tail = null;
            foreach (TypedValue value in values)
            {
                resbuf* node = (resbuf*)Module1.@new((ulong)sizeof(resbuf));
                *node = default(resbuf);
                node->restype = value.TypeCode;
                Store(node, value);
                if (head == null) head = node; else tail->rbnext = node;
                tail = node;
            }
            return new IntPtr(head);
        }

        private static unsafe void Store(resbuf* node, TypedValue value)
        {
            switch (KindOf(value.TypeCode))
            {
                case Kind.Real:
                    node->rreal = Convert.ToDouble(value.Value);
                    break;
                case Kind.Short:
                    node->rint = Convert.ToInt16(value.Value);
                    break;
                case Kind.Long:
                    node->rlong = Convert.ToInt32(value.Value);
                    break;
                case Kind.String:
                    node->rstring = NewString(value.Value as string);
                    break;
                case Kind.Point:
                    Point3d p = value.Value is Point2d p2 ? new Point3d(p2.X, p2.Y, 0) : (Point3d)value.Value;
                    node->rpoint[0] = p.X;
                    node->rpoint[1] = p.Y;
                    node->rpoint[2] = p.Z;
                    break;
                case Kind.Name:
                    node->rlname[0] = value.Value is ObjectId id ? (long)id.OldIdPtr : Convert.ToInt64(value.Value);
                    node->rlname[1] = 0;
                    break;
            }
        }

        private static unsafe char* NewString(string s)
        {
            if (s == null)
            {
                return null;
            }
            char* buffer = (char*)Module1.@new((ulong)(s.Length + 1) * 2);
            for (int i = 0; i < s.Length; i++)
            {
                buffer[i] = s[i];
            }
            buffer[s.Length] = '\0';
            return buffer;
        }

        internal static unsafe bool HasString(resbuf* node) => KindOf(node->restype) == Kind.String;

        public static unsafe TypedValue[] ResbufToTypedValues(IntPtr chain)
        {
            var values = new List<TypedValue>();
            for (resbuf* node = (resbuf*)chain; node != null; node = node->rbnext)
            {
                object value = null;
                switch (KindOf(node->restype))
                {
                    case Kind.Real: value = node->rreal; break;
                    case Kind.Short: value = node->rint; break;
                    case Kind.Long: value = node->rlong; break;
                    case Kind.String: value = node->rstring == null ? null : new string(node->rstring); break;
                    case Kind.Point:
                        value = node->restype == (int)LispDataType.Point2d
                            ? (object)new Point2d(node->rpoint[0], node->rpoint[1])
                            : new Point3d(node->rpoint[0], node->rpoint[1], node->rpoint[2]);
                        break;
                    case Kind.Name:
                        value = node->restype == (int)LispDataType.SelectionSet ? (object)node->rlname[0] : new ObjectId(new IntPtr(node->rlname[0]));
                        break;
                }
                values.Add(new TypedValue(node->restype, value));
            }
            return values.ToArray();
        }
    }
}

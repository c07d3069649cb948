// Stand-in: the database types of the separate database/geometry library (ids, typed values,
// result buffers, entities, the drawing database). Called members only; the result-buffer chains
// are the real native layout (resbuf) and ids are the stand-in drawing's ids.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The type codes of a result buffer that carries lisp data.</summary>
    public enum LispDataType
    {
        None = 5000,
        Double = 5001,
        Point2d = 5002,
        Int16 = 5003,
        Angle = 5004,
        Text = 5005,
        ObjectId = 5006,
        SelectionSet = 5007,
        Orientation = 5008,
        Point3d = 5009,
        Int32 = 5010,
        ListBegin = 5016,
        ListEnd = 5017,
        Nil = 5019,
        T_atom = 5021,
    }

    /// <summary>The id of an object of a drawing: the drawing's own 8-byte id value.</summary>
    public struct ObjectId : IEquatable<ObjectId>
    {
        private readonly long m_id;

        public ObjectId(IntPtr id)
        {
            m_id = (long)id;
        }

        public IntPtr OldIdPtr => new IntPtr(m_id);

        public bool Equals(ObjectId other) => m_id == other.m_id;

        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);

        public override int GetHashCode() => m_id.GetHashCode();

        public static bool operator ==(ObjectId a, ObjectId b) => a.m_id == b.m_id;

        public static bool operator !=(ObjectId a, ObjectId b) => a.m_id != b.m_id;

        public override string ToString() => "(" + m_id + ")";
    }

    public sealed class ObjectIdCollection : List<ObjectId>
    {
    }

    /// <summary>One value of a result buffer with its type code.</summary>
    public struct TypedValue
    {
        public TypedValue(int typeCode)
        {
            TypeCode = (short)typeCode;
            Value = null;
        }

        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }

        public short TypeCode { get; }

        public object Value { get; }
    }

    /// <summary>A chain of result-buffer nodes in native memory.</summary>
    public sealed class ResultBuffer : DisposableWrapper
    {
        public ResultBuffer(params TypedValue[] values) : base(Marshaler.TypedValuesToResbuf(values), true)
        {
        }

        private ResultBuffer(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        public static ResultBuffer Create(IntPtr unmanagedPointer, bool autoDelete)
        {
            return new ResultBuffer(unmanagedPointer, autoDelete);
        }

        public TypedValue[] AsArray()
        {
            return Marshaler.ResbufToTypedValues(UnmanagedObject);
        }

        protected override unsafe void DeleteUnmanagedObject()
        {
            Module1.acutRelRb((resbuf*)UnmanagedObject);
        }
    }

    /// <summary>An object of a drawing, or one a plug-in made that is not yet in one.</summary>
    public abstract class Entity
    {
        public ObjectId ObjectId { get; internal set; }

        public string Layer { get; set; } = "0";
    }

    public sealed class DBPoint : Entity
    {
        public DBPoint(Point3d position)
        {
            Position = position;
        }

        public Point3d Position { get; set; }
    }

    public sealed class Line : Entity
    {
        public Line(Point3d startPoint, Point3d endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point3d StartPoint { get; set; }

        public Point3d EndPoint { get; set; }
    }

    /// <summary>The drawing database of a document.</summary>
    [Wrapper("AcDbDatabase")]
    public sealed class Database : RXObject
    {
        internal Database(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
    }

    public sealed class HostApplicationServices
    {
        private static readonly HostApplicationServices s_current = new HostApplicationServices();

        private HostApplicationServices()
        {
        }

        public static HostApplicationServices Current => s_current;

        /// <summary>The user registry root the host keeps its settings under.</summary>
        public string UserRegistryProductRootKey => HostStandIn.Host.UserRegistryProductRootKey;

        /// <summary>The database of the active document, or null when none is open.</summary>
        public static Database WorkingDatabase
        {
            get
            {
                IntPtr db = HostStandIn.Host.WorkingDatabasePointer;
                return db == IntPtr.Zero ? null : new Database(db, false);
            }
        }
    }

    /// <summary>The path to a subentity through its containers; the layer only holds it.</summary>
    public struct FullSubentityPath
    {
    }

    [Wrapper("AcDbLongTransaction")]
    public sealed class LongTransaction : RXObject
    {
        internal LongTransaction(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }
    }

    /// <summary>A custom object snap mode that a plug-in registered.</summary>
    public sealed class CustomObjectSnapMode
    {
        public CustomObjectSnapMode(string globalModeString)
        {
            GlobalModeString = globalModeString;
        }

        public string GlobalModeString { get; }
    }

    /// <summary>The dynamic dimensions a jig offers; the layer hands them on unread.</summary>
    public sealed class DynamicDimensionDataCollection : List<object>
    {
    }

    /// <summary>A change of a jig's dynamic dimension (the stand-in host has none).</summary>
    public sealed class DynamicDimensionChangedEventArgs : EventArgs
    {
    }

    public enum PlotType
    {
        Extents = 1,
        Layout = 5,
    }

    public enum PlotRotation
    {
        Degrees000 = 0,
    }

    public enum PlotPaperUnit
    {
        Millimeters = 1,
    }
}

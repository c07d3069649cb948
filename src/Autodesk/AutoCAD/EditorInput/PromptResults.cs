/*
 * Holds what a prompt returns: a status mapped from the host's integer return code, an optional
 * string, and in the subclasses a typed value such as a point, a double, an integer, a picked
 * entity or a file name. The base constructor maps the code through StatusFromReturnCode. The
 * parameterless constructors start at Error, and their values are filled in later through
 * SetStatus, SetStringResult and the virtual SetValue, where each overriding subclass casts or
 * converts the object to its own value type. ToString prints the status with the string or, for a
 * point result, with the point.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// The outcome of a prompt: its status and, for keywords and strings, the text.
    /// </summary>
    public class PromptResult
    {
        private PromptStatus m_status;
        private string m_stringResult;

        internal PromptResult()
        {
            // Starting at Error means a result that is never filled in through the setters cannot
            // read as OK.
            m_status = PromptStatus.Error;
        }

        /// <summary>
        /// Maps the host's return code onto the status; any code not listed is Error.
        /// </summary>
        internal PromptResult(int returnCode, string stringResult)
        {
            m_status = StatusFromReturnCode(returnCode);
            m_stringResult = stringResult;
        }

        internal static PromptStatus StatusFromReturnCode(int returnCode)
        {
            // Only the five listed codes give a status other than Error; any other code, including
            // an unknown one, falls to the default branch.
            switch (returnCode)
            {
                case Interop.RTNORM: return PromptStatus.OK;
                case Interop.RTNONE: return PromptStatus.None;
                case Interop.RTCAN: return PromptStatus.Cancel;
                case Interop.RTKWORD: return PromptStatus.Keyword;
                case Interop.RTMODELESS: return PromptStatus.Modeless;
                default: return PromptStatus.Error;
            }
        }

        public PromptStatus Status
        {
            get { return m_status; }
        }

        public string StringResult
        {
            get { return m_stringResult; }
        }

        internal void SetStatus(PromptStatus status)
        {
            m_status = status;
        }

        internal void SetStringResult(string value)
        {
            m_stringResult = value;
        }

        /// <summary>
        /// A string prompt's value is its string result; results that carry another value take it
        /// here instead.
        /// </summary>
        internal virtual void SetValue(object value)
        {
            // A null value passes the cast and clears the string; any other non-string object
            // throws InvalidCastException.
            m_stringResult = (string)value;
        }

        public override string ToString()
        {
            return string.Format("({0},{1})", m_status, m_stringResult);
        }
    }

    public sealed class PromptPointResult : PromptResult
    {
        private Point3d m_value;

        internal PromptPointResult()
        {
        }

        internal PromptPointResult(int returnCode, Point3d value, string stringResult) : base(returnCode, stringResult)
        {
            m_value = value;
        }

        public Point3d Value
        {
            get { return m_value; }
        }

        internal override void SetValue(object value)
        {
            // This unboxing cast needs a boxed Point3d: null throws NullReferenceException and any
            // other type throws InvalidCastException.
            m_value = (Point3d)value;
        }

        public override string ToString()
        {
            // A keyword answer carries its text in StringResult, so the point is printed only when
            // the status is not Keyword.
            return string.Format("({0},{1})", Status, Status == PromptStatus.Keyword ? StringResult : m_value.ToString());
        }
    }

    public sealed class PromptDoubleResult : PromptResult
    {
        private double m_value;

        internal PromptDoubleResult()
        {
        }

        internal PromptDoubleResult(int returnCode, double value, string stringResult) : base(returnCode, stringResult)
        {
            m_value = value;
        }

        public double Value
        {
            get { return m_value; }
        }

        internal override void SetValue(object value)
        {
            m_value = Convert.ToDouble(value);
        }
    }

    public sealed class PromptIntegerResult : PromptResult
    {
        private int m_value;

        internal PromptIntegerResult(int returnCode, int value, string stringResult) : base(returnCode, stringResult)
        {
            m_value = value;
        }

        public int Value
        {
            get { return m_value; }
        }
    }

    public class PromptEntityResult : PromptResult
    {
        private ObjectId m_objectId;
        private Point3d m_pickedPoint;

        internal PromptEntityResult(int returnCode, ObjectId objectId, Point3d pickedPoint, string stringResult) : base(returnCode, stringResult)
        {
            m_objectId = objectId;
            m_pickedPoint = pickedPoint;
        }

        public ObjectId ObjectId
        {
            get { return m_objectId; }
        }

        public Point3d PickedPoint
        {
            get { return m_pickedPoint; }
        }
    }

    /// <summary>
    /// A nested pick also reports the transform from the entity to the world and the containers
    /// it was found in, innermost first.
    /// </summary>
    public sealed class PromptNestedEntityResult : PromptEntityResult
    {
        private Matrix3d m_transform;
        private ObjectId[] m_containers;

        /// <summary>
        /// The containers array is stored as given, without a copy.
        /// </summary>
        internal PromptNestedEntityResult(int returnCode, ObjectId objectId, Point3d pickedPoint, Matrix3d transform, ObjectId[] containers, string stringResult)
            : base(returnCode, objectId, pickedPoint, stringResult)
        {
            m_transform = transform;
            m_containers = containers;
        }

        public Matrix3d Transform
        {
            get { return m_transform; }
        }

        public ObjectId[] GetContainers()
        {
            // Returns the stored array itself, so a caller that changes its elements changes what
            // later calls return.
            return m_containers;
        }
    }

    /// <summary>
    /// The chosen file name is the string result.
    /// </summary>
    public sealed class PromptFileNameResult : PromptResult
    {
        /// <summary>
        /// The file name is passed on as the base string result, so StringResult is the only place
        /// it is held.
        /// </summary>
        internal PromptFileNameResult(int returnCode, string fileName) : base(returnCode, fileName)
        {
        }
    }
}

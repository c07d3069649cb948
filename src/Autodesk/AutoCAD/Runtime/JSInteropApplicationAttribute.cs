using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Names an assembly's application type whose methods are offered to scripts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class JSInteropApplicationAttribute : Attribute
    {
        private Type m_type;

        public JSInteropApplicationAttribute(Type type)
        {
            m_type = type;
        }

        public Type Type
        {
            get { return m_type; }
        }
    }
}

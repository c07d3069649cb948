/*
 * Two ICondition attributes for methods, each answered by Evaluate as true or false. One checks
 * whether a file exists, and the other checks whether an environment variable exists or equals a
 * given value.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed partial class FileExistsConditionAttribute : Attribute, ICondition
    {
        public FileExistsConditionAttribute(string fileName)
        {
            m_fileName = fileName;
        }
        private string m_fileName;
    }

    public sealed partial class FileExistsConditionAttribute
    {
        /// <summary>
        /// Holds when the named file exists; a relative name is taken from the current directory.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Evaluate()
        {
            // File.Exists returns false, rather than throwing, for a null, empty or inaccessible
            // path.
            bool result = System.IO.File.Exists(m_fileName);
            System.GC.KeepAlive(this);
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class EnvVarExistsConditionAttribute : Attribute, ICondition
    {
        public EnvVarExistsConditionAttribute(string varName, string varValue)
        {
            m_varName = varName;
            m_varValue = varValue;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Evaluate()
        {
            string val = System.Environment.GetEnvironmentVariable(m_varName);

            // No value is supplied, we just want to check for existence.
            if (m_varValue == null)
            {
                bool function_retval = val != null;
                System.GC.KeepAlive(this);
                return function_retval;
            }
            else if (val != null)
            {
                // Compared under the current culture, ignoring case, so an expected "ON" matches
                // an actual "on". If a value was supplied but the variable is unset, the result is
                // false.
                bool function_retval2 = String.Compare(val, m_varValue, StringComparison.CurrentCultureIgnoreCase) == 0;
                System.GC.KeepAlive(this);
                return function_retval2;
            }
            System.GC.KeepAlive(this);
            return false;
        }

        private string m_varName;
        private string m_varValue;
    }
}

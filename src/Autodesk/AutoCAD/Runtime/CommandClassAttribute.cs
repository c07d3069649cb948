using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Attribute used to designate a public class as containing AutoCAD commands (eg. it has methods with [CommandMethod()] attributes)
    /// This information is used at load time for expediency.  Without it AutoCAD will have to add reflection metadata for the 
    /// entire assembly when the new metadata is created in AppDomain.ExecuteAssambly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class CommandClassAttribute : Attribute
    {
        /// <summary>
        /// Stored as a Type, so the class named here must be resolvable when the assembly
        /// attributes are read.
        /// </summary>
        public CommandClassAttribute(System.Type name)
        {
            type_ = name;
        }

        /// <summary>
        /// The complete assembly qualified type name.  This can be derived from most types by calling MyType.AssemblyQualifiedName.
        /// </summary>
        public System.Type Type
        {
            get
            {
                return type_;
            }
        }

        System.Type type_;
    }
}

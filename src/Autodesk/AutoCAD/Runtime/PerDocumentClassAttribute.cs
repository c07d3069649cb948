using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Attribute used to designate an assembly as containing classes whose static members
    /// should get initialized/terminated for each document.
    /// This information is used at load time for expediency.  Without it AutoCAD will have to add reflection metadata for the 
    /// entire assembly when the new metadata is created in AppDomain.ExecuteAssambly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class PerDocumentClassAttribute : Attribute
    {
        /// <summary>
        /// Static members of this type are initialized and terminated once per document rather than
        /// once per process.
        /// </summary>
        public PerDocumentClassAttribute(System.Type name)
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

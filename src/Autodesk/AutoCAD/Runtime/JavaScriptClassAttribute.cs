using System;
    
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Attribute used to designate a public class as containing JavaScript commands.
    /// This information is used at load time for expediency.  Without it AutoCAD will have to add reflection metadata for the 
    /// entire assembly when the new metadata is created in AppDomain.ExecuteAssambly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class JavaScriptClassAttribute : Attribute
    {
        /// <summary>
        /// The type passed here is the class whose methods carry JavaScriptCallback attributes.
        /// </summary>
        public JavaScriptClassAttribute(System.Type name)
        {
            type_ = name;
        }

        /// <summary>
        /// Class with JavaScript methods
        /// </summary>
        public System.Type Type { get { return type_; } }

        System.Type type_;
    }
}

using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// An attribute which is used to represent AutoCAD Configuration Section Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ConfigurationSectionNameAttribute : Attribute
    {
        /// <summary>
        /// Overrides the dialog's type name as the registry key segment in OpenDialogSection.
        /// </summary>
        public ConfigurationSectionNameAttribute(string name)
        {
            m_name = name;
        }

        public string Name { get { return m_name; } }

        string m_name;
    }
}

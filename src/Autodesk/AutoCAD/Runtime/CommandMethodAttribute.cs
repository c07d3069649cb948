/*
 * Marks a method as a command entry point and stores the metadata read through
 * ICommandLineCallable. That metadata is the group name, global name, localized name id, flags,
 * context-menu extension type, help file and help topic. The seven constructors take progressively
 * more values, and each one assigns all seven fields, setting those not passed to null. Several
 * instances may decorate one method, and the attribute is not inherited.
 */
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// An attribute which is used to represent managed callbacks from AutoCAD to be called on commands.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class CommandMethodAttribute : Attribute, ICommandLineCallable
    {
        /// <summary>
        /// Only the one-argument form picks a default, setting flags to CommandFlags.Modal. Every
        /// other constructor takes flags explicitly.
        /// </summary>
        public CommandMethodAttribute(string globalName)
        {
            m_groupName = null;
            m_globalName = globalName;
            m_localizedNameId = null;
            m_flags = CommandFlags.Modal;
            m_contextMenuExtensionType = null;
            m_helpFileName = null;
            m_helpTopic = null;
        }
        public CommandMethodAttribute(string globalName, CommandFlags flags)
        {
            m_groupName = null;
            m_globalName = globalName;
            m_localizedNameId = null;
            m_flags = flags;
            m_contextMenuExtensionType = null;
            m_helpFileName = null;
            m_helpTopic = null;
        }
        /// <summary>
        /// Adds a group name, while the localized name id and both help fields stay null.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags)
        {
            m_groupName = groupName;
            m_globalName = globalName;
            m_localizedNameId = null;
            m_flags = flags;
            m_contextMenuExtensionType = null;
            m_helpFileName = null;
            m_helpTopic = null;
        }
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
        {
            m_groupName = groupName;
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
            m_flags = flags;
            m_contextMenuExtensionType = null;
            m_helpFileName = null;
            m_helpTopic = null;
        }
        /// <summary>
        /// Sets a context-menu extension type but no help, so the help file and topic stay null.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, System.Type contextMenuExtensionType)
        {
            m_groupName = groupName;
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
            m_flags = flags;
            m_contextMenuExtensionType = contextMenuExtensionType;
            m_helpFileName = null;
            m_helpTopic = null;
        }
        /// <summary>
        /// Sets a help topic without a help file: HelpFileName stays null while HelpTopic is set.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, string helpTopic)
        {
            m_groupName = groupName;
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
            m_flags = flags;
            m_contextMenuExtensionType = null;
            m_helpFileName = null;
            m_helpTopic = helpTopic;
        }
        /// <summary>
        /// The only constructor that sets both a help file name and a context-menu type together
        /// with a topic.
        /// </summary>
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags, System.Type contextMenuExtensionType, string helpFileName, string helpTopic)
        {
            m_groupName = groupName;
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
            m_flags = flags;
            m_contextMenuExtensionType = contextMenuExtensionType;
            m_helpFileName = helpFileName;
            m_helpTopic = helpTopic;
        }

        public string GlobalName
        {
            get
            {
                return m_globalName;
            }
        }

        public string LocalizedNameId
        {
            get
            {
                return m_localizedNameId;
            }
        }

        public string GroupName
        {
            get
            {
                return m_groupName;
            }
        }

        public CommandFlags Flags
        {
            get
            {
                return m_flags;
            }
        }

        public System.Type ContextMenuExtensionType
        {
            get
            {
                return m_contextMenuExtensionType;
            }
        }

        public string HelpFileName
        {
            get
            {
                return m_helpFileName;
            }
        }

        public string HelpTopic
        {
            get
            {
                return m_helpTopic;
            }
        }

        /// <summary>
        /// The fields are assigned only in the constructors and exposed through get-only
        /// properties, so an applied attribute's values never change.
        /// </summary>
        string m_groupName;
        string m_globalName;
        string m_localizedNameId;
        CommandFlags m_flags;

        System.Type m_contextMenuExtensionType;

        string m_helpFileName;
        string m_helpTopic;
    }
}

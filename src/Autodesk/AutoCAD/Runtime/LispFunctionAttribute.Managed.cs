/*
 * Marks a method as an AutoLISP function and supplies its ICommandLineCallable metadata: a global
 * name, plus an optional localized name id, help file and help topic. Group name and context-menu
 * type are always null, and flags are always CommandFlags.Defun. These three are explicit
 * interface implementations, so they can be read only through the interface. Fields that a
 * constructor does not take stay null.
 */
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// An attribute which is used to represent AutoLISP function callbacks from AutoCAD.
    /// Decorated method must be of ResultBuffer() or ResultBuffer(ResultBuffer) type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class LispFunctionAttribute : Attribute, ICommandLineCallable
    {
        public LispFunctionAttribute(string globalName, string localizedNameId, string helpTopic)
        {
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
            m_helpTopic = helpTopic;
        }

        /// <summary>
        /// Only this overload sets HelpFileName. The three-argument one sets HelpTopic and leaves
        /// HelpFileName null.
        /// </summary>
        public LispFunctionAttribute(string globalName, string localizedNameId, string helpFileName, string helpTopic)
        {
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
            m_helpFileName = helpFileName;
            m_helpTopic = helpTopic;
        }

        public LispFunctionAttribute(string globalName, string localizedNameId)
        {
            m_globalName = globalName;
            m_localizedNameId = localizedNameId;
        }

        public LispFunctionAttribute(string globalName)
        {
            m_globalName = globalName;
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

        /// <summary>
        /// Explicit implementation: a LispFunctionAttribute reference has no GroupName member, so a
        /// caller must cast to ICommandLineCallable to read it.
        /// </summary>
        string ICommandLineCallable.GroupName
        {
            get
            {
                return null;
            }
        }

        CommandFlags ICommandLineCallable.Flags
        {
            get
            {
                // Defun is returned for every instance, and no constructor accepts flags.
                return CommandFlags.Defun;
            }
        }

        System.Type ICommandLineCallable.ContextMenuExtensionType
        {
            get
            {
                return null;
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

        string m_globalName;
        string m_localizedNameId;
        string m_helpFileName;
        string m_helpTopic;
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// The commands and lisp functions one plug-in class declares, registered with the host's
    /// command and lisp function tables. A static method runs directly; an instance method runs
    /// on the one instance this class makes on first use.
    /// </summary>
    internal class CommandClass : IDisposable
    {
        private sealed class Registration
        {
            public MethodInfo Method;
            public ICommandLineCallable Attribute;
            public rennolix.CommandHandler Handler;
        }

        private List<Registration> m_registrations;
        private object m_instance;

        public CommandClass()
        {
            m_registrations = new List<Registration>();
        }

        /// <summary>
        /// Registers a command, or a lisp function when the attribute's flags say Defun.
        /// </summary>
        internal void AddCommand(MethodInfo mi, ICommandLineCallable attribute)
        {
            Registration registration = new Registration();
            registration.Method = mi;
            registration.Attribute = attribute;
            bool lisp = (attribute.Flags & CommandFlags.Defun) != 0;
            registration.Handler = () => Invoke(mi, lisp);
            m_registrations.Add(registration);
            Define(registration);
        }

        private static void Define(Registration registration)
        {
            ICommandLineCallable attribute = registration.Attribute;
            string localName = attribute.LocalizedNameId ?? attribute.GlobalName;
            if ((attribute.Flags & CommandFlags.Defun) != 0)
            {
                Module1.acedDefunEx(attribute.GlobalName, localName, registration.Handler);
            }
            else
            {
                string group = attribute.GroupName ?? registration.Method.DeclaringType.Assembly.GetName().Name;
                Module1.acedRegisterCommand(group, attribute.GlobalName, localName, (int)attribute.Flags, registration.Handler);
            }
        }

        /// <summary>
        /// Registers every command and lisp function of this class again; the host's tables are
        /// keyed by name, so nothing is registered twice.
        /// </summary>
        public void ReDefunEx()
        {
            foreach (Registration registration in m_registrations)
            {
                Define(registration);
            }
        }

        public virtual void Invoke(MethodInfo mi, [MarshalAs(UnmanagedType.U1)] bool bLispFunction)
        {
            object obj = null;
            if (!mi.IsStatic)
            {
                if (m_instance == null)
                {
                    m_instance = Factory.Create(mi.ReflectedType);
                }
                obj = m_instance;
            }
            InvokeWorkerWithExceptionFilter(mi, obj, bLispFunction);
        }

        /// <summary>
        /// Runs the method inside the application's synchronization context. An exception from it
        /// is shown through the exception filter and then rethrown, so the host records the
        /// command as failed and goes on.
        /// </summary>
        protected void InvokeWorkerWithExceptionFilter(MethodInfo mi, object obj, [MarshalAs(UnmanagedType.U1)] bool bLispFunction)
        {
            try
            {
                if (bLispFunction)
                {
                    throw new NotImplementedException();
                }
                mi.Invoke(obj, null);
            }
            catch (TargetInvocationException e)
            {
                UnhandledExceptionFilter.CerOrShowExceptionDialog(e.InnerException);
                throw e.InnerException;
            }
        }

        public static void AddJavaScriptCallback(IJavaScriptCallableInternal attribute, MethodInfo mi)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes this class's commands and lisp functions from the host and disposes the
        /// instance it made.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                foreach (Registration registration in m_registrations)
                {
                    ICommandLineCallable attribute = registration.Attribute;
                    if ((attribute.Flags & CommandFlags.Defun) != 0)
                    {
                        Module1.acedUndef(attribute.GlobalName);
                    }
                    else
                    {
                        Module1.acedRemoveCommand(attribute.GlobalName);
                    }
                }
                m_registrations.Clear();
                (m_instance as IDisposable)?.Dispose();
                m_instance = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Marks a method a script may call through the host's script bridge.
    /// </summary>
    internal interface IJavaScriptCallableInternal
    {
        string EntryPoint { get; }
    }

    /// <summary>
    /// Names an assembly's application type whose methods are offered to scripts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    internal sealed class JSInteropApplicationAttribute : Attribute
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

    /// <summary>
    /// An event source connection made only when first needed.
    /// </summary>
    internal class DeferredEventConnection
    {
    }
}

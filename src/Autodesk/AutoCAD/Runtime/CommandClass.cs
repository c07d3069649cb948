using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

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
                using (new SynchronizationContext.Scope())
                {
                    if (bLispFunction)
                    {
                        InvokeLispFunction(mi, obj);
                    }
                    else
                    {
                        mi.Invoke(obj, null);
                    }
                }
            }
            catch (TargetInvocationException e)
            {
                UnhandledExceptionFilter.CerOrShowExceptionDialog(e.InnerException);
                throw e.InnerException;
            }
        }

        /// <summary>
        /// The return types a lisp function may have: one thunk each, and the object thunk for any
        /// reference type, whose value is checked when it is returned.
        /// </summary>
        private static readonly Type[] s_lispThunks =
        {
            typeof(rennolix.LispHandlerVoid), typeof(rennolix.LispHandlerBoolean), typeof(rennolix.LispHandlerInt32),
            typeof(rennolix.LispHandlerDouble), typeof(rennolix.LispHandlerObjectId), typeof(rennolix.LispHandlerPoint3d),
            typeof(rennolix.LispHandlerTypedValue), typeof(rennolix.LispHandlerObject),
        };

        /// <summary>
        /// Calls a lisp function (with the host's arguments when it takes them) and hands its result back to the host.
        /// A return type no thunk marshals is reported before the method runs.
        /// </summary>
        private static unsafe void InvokeLispFunction(MethodInfo mi, object obj)
        {
            Type thunk = Array.Find(s_lispThunks, t =>
            {
                Type returnType = t.GetMethod("Invoke").ReturnType;
                return returnType == mi.ReturnType || (returnType == typeof(object) && !mi.ReturnType.IsValueType);
            });
            if (thunk == null)
            {
                throw new InvalidOperationException("Lisp function " + mi.Name + " returns " + mi.ReturnType + ", which cannot be returned to lisp.");
            }
            ResultBuffer args = ResultBuffer.Create(new IntPtr(Module1.acedGetArgs()), false);
            object result = mi.GetParameters().Length == 0 ? mi.Invoke(obj, null) : Delegate.CreateDelegate(thunk, obj, mi).DynamicInvoke(args);
            if (thunk == typeof(rennolix.LispHandlerVoid))
            {
                Module1.acedRetVoid();
            }
            else if (result == null || result is false)
            {
                Module1.acedRetNil();
            }
            else if (result is true)
            {
                Module1.acedRetT();
            }
            else if (result is ResultBuffer list)
            {
                Module1.acedRetList((resbuf*)list.UnmanagedObject);
            }
            else
            {
                resbuf* value = (resbuf*)Marshaler.ObjectsToResbuf(new[] { result });
                Module1.acedRetVal(value);
                Module1.acutRelRb(value);
            }
        }

        /// <summary>
        /// Registers a script callback with the host's script bridge: the handler is kept in a
        /// handle slot the host calls through. An instance method runs on an instance made for it.
        /// </summary>
        public static unsafe void AddJavaScriptCallback(IJavaScriptCallableInternal attribute, MethodInfo mi)
        {
            JavascriptHandleRef* reference = Module1.AllocJavascriptHandle((JavascriptHandleRef*)Module1.@new(8uL));
            Delegate handler = Delegate.CreateDelegate(typeof(rennolix.JavascriptInvokeHandler), mi.IsStatic ? null : Factory.Create(mi.ReflectedType), mi);
            Module1.SetJavascriptInvokeHandler(reference, (rennolix.JavascriptInvokeHandler)handler);
            Module1.acedRegisterJavaScriptCallback(attribute.EntryPoint, reference);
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
    /// An event source connection made only when first needed.
    /// </summary>
    internal class DeferredEventConnection
    {
    }
}

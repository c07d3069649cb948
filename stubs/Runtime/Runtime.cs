// Stand-in: the Runtime base types of the separate database/geometry library (wrappers, status
// checks, the extension loader). Called members only; they do the real work over the stand-in host.
using System;
using System.Reflection;

namespace Autodesk.AutoCAD.Runtime
{
    public enum ErrorStatus
    {
        NotApplicable = 2,
        InvalidInput = 3,
        WasOpenForWrite = 6,
        NotOpenForWrite = 7,
        UserBreak = 180,
        AdsError = 5001,
    }

    /// <summary>The exception a failing host status becomes.</summary>
    public class ErrorStatusException : System.Exception
    {
        public ErrorStatusException(ErrorStatus errorStatus) : base(errorStatus.ToString())
        {
            ErrorStatus = errorStatus;
        }

        public ErrorStatus ErrorStatus { get; }
    }

    /// <summary>Names the native class a managed wrapper stands for.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
    public sealed class WrapperAttribute : Attribute
    {
        public WrapperAttribute(string wrappedClass)
        {
            WrappedClass = wrappedClass;
        }

        public string WrappedClass { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>Owns (or borrows) one native object through its pointer.</summary>
    public abstract class DisposableWrapper : MarshalByRefObject, IDisposable
    {
        private IntPtr m_unmanagedObject;
        private bool m_autoDelete;

        protected DisposableWrapper()
        {
        }

        protected DisposableWrapper(IntPtr unmanagedPointer, bool autoDelete)
        {
            m_unmanagedObject = unmanagedPointer;
            m_autoDelete = autoDelete;
        }

        public IntPtr UnmanagedObject => m_unmanagedObject;

        /// <summary>
        /// Frees the native block of a wrapper made to delete it; wrappers whose objects need
        /// another release override this.
        /// </summary>
        protected virtual void DeleteUnmanagedObject()
        {
            HostStandIn.Native.Delete(m_unmanagedObject);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_autoDelete && m_unmanagedObject != IntPtr.Zero)
            {
                DeleteUnmanagedObject();
            }
            m_unmanagedObject = IntPtr.Zero;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Wraps a native object that knows its own runtime class.</summary>
    public abstract class RXObject : DisposableWrapper
    {
        protected RXObject()
        {
        }

        protected internal RXObject(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
        {
        }

        /// <summary>
        /// A copy of the native object: wrappers whose host objects can be copied override this.
        /// </summary>
        public virtual object Clone()
        {
            throw new ErrorStatusException(ErrorStatus.NotApplicable);
        }

        /// <summary>
        /// Returns the managed object for a native pointer: the wrapper a block's slot already
        /// serves, or a new wrapper of the type whose [Wrapper] names the native object's class.
        /// </summary>
        public static RXObject Create(IntPtr unmanagedPointer, bool autoDelete)
        {
            if (unmanagedPointer == IntPtr.Zero)
            {
                return null;
            }
            object target = HostStandIn.Native.Target(unmanagedPointer);
            if (target is RXObject existing)
            {
                return existing;
            }
            string className = (target as HostStandIn.INativeObject)?.ClassName;
            Type type = className == null ? null : FindWrapperType(className);
            if (type == null)
            {
                throw new ErrorStatusException(ErrorStatus.NotApplicable);
            }
            return (RXObject)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { unmanagedPointer, autoDelete }, null);
        }

        private static Type FindWrapperType(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type type in types)
                {
                    if (type != null && !type.IsAbstract && typeof(RXObject).IsAssignableFrom(type)
                        && type.GetCustomAttribute<WrapperAttribute>()?.WrappedClass == className)
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>A native runtime class; the layer only holds it.</summary>
    public sealed class RXClass
    {
    }

    /// <summary>Host status codes and the checks that turn failures into exceptions.</summary>
    public static class Interop
    {
        public const int RTNONE = 5000;
        public const int RTMODELESS = 5027;
        public const int RTNORM = 5100;
        public const int RTERROR = -5001;
        public const int RTCAN = -5002;
        public const int RTKWORD = -5005;

        public static void Check(int errorStatus)
        {
            if (errorStatus != 0)
            {
                ThrowExceptionForErrorStatus(errorStatus);
            }
        }

        public static void CheckAds(int returnCode)
        {
            if (returnCode != RTNORM)
            {
                throw new ErrorStatusException(ErrorStatus.AdsError);
            }
        }

        public static void CheckBoolean(int value)
        {
            if (value == 0)
            {
                throw new ErrorStatusException(ErrorStatus.InvalidInput);
            }
        }

        public static void ThrowExceptionForErrorStatus(int errorStatus)
        {
            throw new ErrorStatusException((ErrorStatus)errorStatus);
        }
    }

    public sealed class DeferredAssemblyLoadEventArgs : EventArgs
    {
        internal DeferredAssemblyLoadEventArgs(Assembly assembly)
        {
            Assembly = assembly;
        }

        public Assembly Assembly { get; }
    }

    public delegate void DeferredAssemblyLoadEventHandler(object sender, DeferredAssemblyLoadEventArgs e);

    /// <summary>The outside assembly loader: loads a plug-in and tells its listeners.</summary>
    public static class ExtensionLoader
    {
        public static event DeferredAssemblyLoadEventHandler AssemblyLoaded;

        /// <summary>
        /// Loads the plug-in (an assembly already loaded under the same name is not loaded again)
        /// and raises the deferred load event for it.
        /// </summary>
        public static Assembly Load(string fileName)
        {
            string fullName = AssemblyName.GetAssemblyName(fileName).FullName;
            Assembly assembly = Array.Find(AppDomain.CurrentDomain.GetAssemblies(), a => a.FullName == fullName) ?? Assembly.LoadFrom(fileName);
            AssemblyLoaded?.Invoke(null, new DeferredAssemblyLoadEventArgs(assembly));
            return assembly;
        }
    }
}

namespace Autodesk.AutoCAD.Core
{
    /// <summary>Blocks the host allocated on its heap and handed to the managed side.</summary>
    internal static unsafe class ObjectARXHeapManagedBlockHandle
    {
        public static void FreeInboundMachineObject(void* block)
        {
            Module1.acHeapFree(0L, block);
        }
    }
}

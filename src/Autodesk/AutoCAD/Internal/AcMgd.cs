using System.Security.Permissions;
using System;
using System.Reflection;
using System.Security;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Runtime;
using System.Collections.Generic;
using Microsoft.Win32;
namespace Autodesk.AutoCAD.Internal
{
	/// <summary>
	/// Forwards the host's load and unload calls to the native module, so native setup and teardown
	/// follow the extension's lifetime.
	/// </summary>
	public class ExtensionApplication : IExtensionApplication
	{
		public virtual void Initialize()
		{
			Module1.ManagedInit();
		}

		public virtual void Terminate()
		{
			Module1.ManagedTerm();
		}
	}
}
namespace Autodesk.AutoCAD.ApplicationServices
{
	internal class AutoCADApplicationHolder : IDisposable
	{
		private List<CommandClass> m_commandClasses;
		private List<PerDocumentUserClassHandler> m_PerDocUserClasses;

		/// <summary>
		/// Both lists are made by the constructor; null entries in either are skipped.
		/// </summary>
		private void DisposeClasses()
		{
			foreach (CommandClass cc in m_commandClasses)
			{
				cc?.Dispose();
			}
			if (m_PerDocUserClasses != null)
			{
				foreach (PerDocumentUserClassHandler docuser in m_PerDocUserClasses)
				{
					docuser?.Dispose();
				}
			}

			// Keeps this holder reachable until the disposal loops finish, so a finalizer cannot
			// run against it mid-call.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Re-registers every command class of this extension with the host; a null entry would
		/// throw here.
		/// </summary>
		public void ReregCmd()
		{
			foreach (CommandClass commandClass in m_commandClasses)
			{
				commandClass.ReDefunEx();
			}
			GC.KeepAlive(this);
		}

		public AutoCADApplicationHolder()
		{
			m_commandClasses = new List<CommandClass>();
			m_PerDocUserClasses = new List<PerDocumentUserClassHandler>();
		}

		public void AddCommandClass(CommandClass commandClass)
		{
			m_commandClasses.Add(commandClass);
		}

		public void AddPerDocumentUserClass(PerDocumentUserClassHandler handler)
		{
			m_PerDocUserClasses.Add(handler);
		}

		/// <summary>
		/// Managed lists are touched only on explicit disposal, never from a finalizer path.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeClasses();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	internal sealed partial class ExtensionLoader
	{
		/// <summary>
		/// One holder per loaded assembly; the static map lives for the whole process.
		/// </summary>
		private static Dictionary<Assembly, AutoCADApplicationHolder> m_extensions = new Dictionary<Assembly, AutoCADApplicationHolder>();

		/// <summary>
		/// The plug-ins' own applications, in the order they were initialized.
		/// </summary>
		private static List<IExtensionApplication> m_applications = new List<IExtensionApplication>();

		private ExtensionLoader()
		{
		}

		public static void OnExtensionLoad(object sender, DeferredAssemblyLoadEventArgs e)
		{
			ProcessAssembly(e);
		}

		public static Assembly Load(string fileName)
		{
			return Autodesk.AutoCAD.Runtime.ExtensionLoader.Load(fileName);
		}

		/// <summary>
		/// Makes the holder of a newly loaded plug-in: its own application is created and
		/// initialized, then one command class per class that declares commands or lisp functions
		/// is registered. When the assembly names its command classes with [CommandClass], only
		/// those are searched. Each [PerDocumentClass] gets its per-document handler, and the
		/// script callbacks are registered last. This layer's own assembly is not a plug-in and is
		/// skipped, as is an assembly already processed.
		/// </summary>
		private static void ProcessAssembly(DeferredAssemblyLoadEventArgs e)
		{
			Assembly assembly = e.Assembly;
			if (assembly == typeof(ExtensionLoader).Assembly || m_extensions.ContainsKey(assembly))
			{
				return;
			}
			AutoCADApplicationHolder holder = new AutoCADApplicationHolder();
			m_extensions.Add(assembly, holder);
			Type[] types = assembly.GetTypes();
			foreach (Type type in types)
			{
				if (type.IsClass && !type.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(type))
				{
					IExtensionApplication application = (IExtensionApplication)Activator.CreateInstance(type);
					m_applications.Add(application);
					application.Initialize();
				}
			}
			object[] commandClassAttributes = assembly.GetCustomAttributes(typeof(CommandClassAttribute), false);
			if (commandClassAttributes.Length > 0)
			{
				types = Array.ConvertAll(commandClassAttributes, a => ((CommandClassAttribute)a).Type);
			}
			foreach (Type type in types)
			{
				CommandClass commandClass = null;
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (!ConditionsHold(method))
					{
						continue;
					}
					foreach (ICommandLineCallable callable in method.GetCustomAttributes(typeof(ICommandLineCallable), false))
					{
						if (commandClass == null)
						{
							commandClass = IsPerDocument(type) ? new PerDocumentCommandClass() : new CommandClass();
							holder.AddCommandClass(commandClass);
						}
						commandClass.AddCommand(method, callable);
					}
				}
			}
			foreach (PerDocumentClassAttribute perDocumentClass in assembly.GetCustomAttributes(typeof(PerDocumentClassAttribute), false))
			{
				holder.AddPerDocumentUserClass(new PerDocumentUserClassHandler(perDocumentClass.Type));
			}
			registerInternalJsCallable(assembly);
		}

		/// <summary>
		/// A method whose condition attributes do not all evaluate true is left out.
		/// </summary>
		private static bool ConditionsHold(MethodInfo method)
		{
			foreach (ICondition condition in method.GetCustomAttributes(typeof(ICondition), false))
			{
				if (!condition.Evaluate())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A class whose instance commands are not all session commands gets one instance per
		/// document.
		/// </summary>
		private static bool IsPerDocument(Type type)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				foreach (ICommandLineCallable callable in method.GetCustomAttributes(typeof(ICommandLineCallable), false))
				{
					if ((callable.Flags & CommandFlags.Session) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Disposes every holder and terminates the plug-ins' applications, last loaded first. Both
		/// lists are emptied before anything is terminated, so a Terminate that reaches this again
		/// finds nothing left.
		/// </summary>
		public static void Terminate()
		{
			List<AutoCADApplicationHolder> holders = new List<AutoCADApplicationHolder>(m_extensions.Values);
			List<IExtensionApplication> applications = new List<IExtensionApplication>(m_applications);
			m_extensions.Clear();
			m_applications.Clear();
			foreach (AutoCADApplicationHolder holder in holders)
			{
				holder.Dispose();
			}
			applications.Reverse();
			foreach (IExtensionApplication application in applications)
			{
				application.Terminate();
			}
		}

		public static void ReregCmd()
		{
			foreach (AutoCADApplicationHolder v in m_extensions.Values)
			{
				v.ReregCmd();
			}
		}

		/// <summary>
		/// Registers every public method carrying the internal script-callable attribute, for each
		/// application type the assembly declares; a method with several such attributes is
		/// registered once per attribute.
		/// </summary>
		private static void registerInternalJsCallable(Assembly assembly)
		{
			object[] customAttributes = assembly.GetCustomAttributes(typeof(JSInteropApplicationAttribute), inherit: true);
			for (int i = 0; i < customAttributes.Length; i++)
			{
				JSInteropApplicationAttribute jSInteropApplicationAttribute = (JSInteropApplicationAttribute)customAttributes[i];
				// A null entry ends the whole scan rather than skipping to the next attribute.
				if (jSInteropApplicationAttribute == null)
				{
					break;
				}
				MethodInfo[] methods = jSInteropApplicationAttribute.Type.GetMethods();
				for (int j = 0; j < methods.Length; j++)
				{
					MethodInfo methodInfo = methods[j];
					object[] customAttributes2 = methodInfo.GetCustomAttributes(typeof(IJavaScriptCallableInternal), inherit: false);
					for (int k = 0; k < customAttributes2.Length; k++)
					{
						CommandClass.AddJavaScriptCallback((IJavaScriptCallableInternal)customAttributes2[k], methodInfo);
					}
				}
			}
		}
	}
}

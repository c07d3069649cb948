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
			NativeModule.ManagedInit();
		}

		public virtual void Terminate()
		{
			NativeModule.ManagedTerm();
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
		/// Command classes are assumed non-null as a list, while the per-document list may be null;
		/// null entries in either are skipped.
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

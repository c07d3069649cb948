/*
 * Routes unhandled exceptions either to a dialog handler supplied by the host or to the host's
 * crash report. IsManagedException and IsManagedFunction sort an exception by where it was thrown.
 * CerAndExitIfNeeded sends native-origin and null exceptions to acedCrashReport, and when no
 * handler is set it sends every exception there, before the dialog handler is called.
 */
#nullable disable










using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Autodesk.AutoCAD.Runtime
{
  public static partial class UnhandledExceptionFilter
  {
    /// <summary>
    /// Set through SetShowExceptionDialogHandler. While it is null, every exception takes the
    /// crash-report path.
    /// </summary>
    static ShowExceptionDialogHandler m_pShowExceptionDialog;

    [return: MarshalAs(UnmanagedType.U1)]
    static bool IsManagedFunction(MethodImplAttributes attrs, Type reflectedType)
    {
      // Internal calls or unmanaged implementations count as managed only when they live in
      // the runtime's core library (mscorlib.dll here); any other module counts as native.
      if ((attrs & (MethodImplAttributes.InternalCall | MethodImplAttributes.Unmanaged)) != (MethodImplAttributes)0)
      {
        if ((reflectedType != null) && (reflectedType.Module != null) &&
          (reflectedType.Module.Name != null))
        {
          // Case-insensitive, culture-invariant match against the module that defines
          // System.Object.
          if (String.Compare(reflectedType.Module.Name, typeof(object).Module.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            return true;
        }
        return false;
      }
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    static bool IsManagedException(Exception e)
    {
      // SEH and access violation exceptions count as native without looking at where they were
      // thrown.
      if (e is System.Runtime.InteropServices.SEHException)
        return false;
      if (e is AccessViolationException)
        return false;


      MethodBase targetSite = e.TargetSite;
      // With no target site there is nothing to inspect, and the exception counts as managed.
      if (targetSite != null)
      {
        // A P/Invoke target means the exception came from native code. Otherwise methods and
        // constructors are judged by their implementation flags; for example, an InternalCall
        // method on a type outside the core library counts as native.
        if ((targetSite.Attributes & MethodAttributes.PinvokeImpl) != 0)
          return false;
        else
        {
          MethodInfo methodInfo = targetSite as MethodInfo;
          if (methodInfo != null)
          {
            Type reflectedType = methodInfo.ReflectedType;
            MethodImplAttributes implementationFlags = methodInfo.GetMethodImplementationFlags();
            if (!IsManagedFunction(implementationFlags, reflectedType))
              return false;
          }
          else
          {
            ConstructorInfo constructorInfo = targetSite as ConstructorInfo;
            if (constructorInfo != null)
            {
              Type type = constructorInfo.ReflectedType;
              MethodImplAttributes aMethodImplAttributes = constructorInfo.GetMethodImplementationFlags();
              if (!IsManagedFunction(aMethodImplAttributes, type))
                return false;
            }
          }
        }
      }

      return true;
    }

    internal static void SetShowExceptionDialogHandler([In] ShowExceptionDialogHandler handler)
    {
      m_pShowExceptionDialog = handler;
    }

    internal static void UnhandledExceptionEventHandler(object sender, System.UnhandledExceptionEventArgs e)
    {
      // ExceptionObject need not be an Exception. Any other object becomes null here and is
      // reported through the crash path.
      CerOrShowExceptionDialog(e.ExceptionObject as Exception);
    }

    /// <summary>
    /// An exception of native origin takes the host's crash-report path, as does any exception
    /// when exitIfNeeded is set (no dialog handler to show it); on that path the host reports and
    /// ends the process.
    /// </summary>
    static void CerAndExitIfNeeded(Exception e, [MarshalAs(UnmanagedType.U1)] bool exitIfNeeded)
    {
      if (e == null || !IsManagedException(e) || exitIfNeeded)
      {
        Module1.acedCrashReport(e == null ? "" : e.ToString());
      }
    }

    public static void CerOrShowExceptionDialog(Exception e)
    {
      CerAndExitIfNeeded(e, m_pShowExceptionDialog == null);
      m_pShowExceptionDialog(e);
    }
  }
}

// Stand-in: the host application's native API for the user registry and the profile manager, as
// the functions the layer calls through Module1. The registry is the one Mono provides
// (Microsoft.Win32.Registry, kept per user): a key handle (HKEY__*) is a block holding its
// RegistryKey, a predefined handle (HKEY_CURRENT_USER, ...) names a hive, and each function
// returns a Win32 status.
using System;
using HostStandIn;
using Microsoft.Win32;

internal static unsafe partial class Module1
{
    private const int ERROR_FILE_NOT_FOUND = 2;

    /// <summary>Predefined handles are the sign-extended hive numbers, below any block's address.</summary>
    private static RegistryKey RegistryKeyOf(HKEY__* key)
    {
        return (long)key < 0 ? RegistryKey.OpenBaseKey((RegistryHive)(long)key, RegistryView.Default) : Native.Target<RegistryKey>(key);
    }

    private static int KeyHandle(RegistryKey opened, HKEY__** result)
    {
        *result = opened == null ? null : (HKEY__*)Native.Alloc(opened);
        return opened == null ? ERROR_FILE_NOT_FOUND : 0;
    }

    internal static int acRegCreateKey(HKEY__* parent, string subKey, HKEY__** result)
    {
        return KeyHandle(RegistryKeyOf(parent).CreateSubKey(subKey), result);
    }

    internal static int acRegOpenKey(HKEY__* parent, string subKey, bool writable, HKEY__** result)
    {
        return KeyHandle(RegistryKeyOf(parent).OpenSubKey(subKey, writable), result);
    }

    internal static int acRegCloseKey(HKEY__* key)
    {
        Native.Target<RegistryKey>(key).Close();
        Native.Delete((IntPtr)key);
        return 0;
    }

    /// <summary>The registry reports a missing key or value with an ArgumentException.</summary>
    private static int DeleteStatus(Action delete)
    {
        try
        {
            delete();
            return 0;
        }
        catch (ArgumentException)
        {
            return ERROR_FILE_NOT_FOUND;
        }
    }

    internal static int acRegDeleteTree(HKEY__* key, string subKey)
    {
        RegistryKey parent = Native.Target<RegistryKey>(key);
        return DeleteStatus(() => parent.DeleteSubKeyTree(subKey));
    }

    internal static int acRegQueryValue(HKEY__* key, string name, out object value)
    {
        value = Native.Target<RegistryKey>(key).GetValue(name);
        return value == null ? ERROR_FILE_NOT_FOUND : 0;
    }

    internal static int acRegSetValue(HKEY__* key, string name, object value)
    {
        Native.Target<RegistryKey>(key).SetValue(name, value);
        return 0;
    }

    internal static int acRegDeleteValue(HKEY__* key, string name)
    {
        RegistryKey opened = Native.Target<RegistryKey>(key);
        return DeleteStatus(() => opened.DeleteValue(name));
    }

    internal static void acProfileManagerAddReactor(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor)
    {
        Host.AddReactor(Host.ProfileManagerReactors, (IntPtr)reactor);
    }

    internal static void acProfileManagerRemoveReactor(Autodesk.AutoCAD.ApplicationServices.CProfileMgrReactorImpl* reactor)
    {
        Host.RemoveReactor(Host.ProfileManagerReactors, (IntPtr)reactor);
    }
}

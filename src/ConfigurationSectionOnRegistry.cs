using Autodesk.AutoCAD.ApplicationServices;
using System;
using System.Runtime.InteropServices;

internal sealed partial class ConfigurationSectionOnRegistry : IConfigurationSection
{
    private unsafe HKEY__* m_hKey;
    private bool m_readOnly;
    /// <summary>
    /// Guard for mutating members; read-only sections reject writes with InvalidOperationException.
    /// </summary>
    private void throwIfReadOnly()
    {
        if (this.m_readOnly)
        {
            throw new InvalidOperationException("The object is read-only.");
        }
    }

    public unsafe ConfigurationSectionOnRegistry(HKEY__* hKey, bool readOnly)
    {
        m_hKey = hKey;
        m_readOnly = readOnly;
    }

    public bool IsReadOnly
    {
        get
        {
            return this.m_readOnly;
        }
    }

    /// <summary>
    /// Closing twice is harmless because the handle is cleared after a successful close; on a
    /// failed close the handle is kept and the status acRegCloseKey returned is thrown.
    /// </summary>
    public unsafe void Close()
    {
        HKEY__* phKey = m_hKey;
        if (phKey != null)
        {
            throwIfFailed(Module1.acRegCloseKey(phKey));
            m_hKey = null;
        }
    }

    /// <summary>
    /// A nonzero Win32 status becomes the exception of its HRESULT (FACILITY_WIN32).
    /// </summary>
    private static void throwIfFailed(int status)
    {
        if (status != 0)
        {
            Marshal.ThrowExceptionForHR((status & 0xFFFF) | unchecked((int)0x80070000));
        }
    }

    /// <summary>
    /// Both paths close the key, so the handle is released whether or not disposal is explicit.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            Close();
            return;
        }
        Close();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Opens the key under the hive (a predefined key handle such as HKEY_CURRENT_USER); a
    /// writable section creates it when it is missing.
    /// </summary>
    public unsafe ConfigurationSectionOnRegistry(long hive, string key, bool readOnly)
    {
        HKEY__* hKey;
        throwIfFailed(readOnly ? Module1.acRegOpenKey((HKEY__*)hive, key, false, &hKey) : Module1.acRegCreateKey((HKEY__*)hive, key, &hKey));
        m_hKey = hKey;
        m_readOnly = readOnly;
    }

    public unsafe IConfigurationSection CreateSubsection(string name)
    {
        throwIfReadOnly();
        HKEY__* hKey;
        throwIfFailed(Module1.acRegCreateKey(m_hKey, name, &hKey));
        GC.KeepAlive(this);
        return new ConfigurationSectionOnRegistry(hKey, false);
    }

    /// <summary>
    /// The subsection has this section's access; a missing one throws.
    /// </summary>
    public unsafe IConfigurationSection OpenSubsection(string name)
    {
        HKEY__* hKey;
        throwIfFailed(Module1.acRegOpenKey(m_hKey, name, !m_readOnly, &hKey));
        GC.KeepAlive(this);
        return new ConfigurationSectionOnRegistry(hKey, m_readOnly);
    }

    public unsafe bool ContainsSubsection(string name)
    {
        HKEY__* hKey;
        bool contains = Module1.acRegOpenKey(m_hKey, name, false, &hKey) == 0;
        if (contains)
        {
            throwIfFailed(Module1.acRegCloseKey(hKey));
        }
        GC.KeepAlive(this);
        return contains;
    }

    /// <summary>
    /// Deletes the subsection with everything under it.
    /// </summary>
    public unsafe void DeleteSubsection(string name)
    {
        throwIfReadOnly();
        throwIfFailed(Module1.acRegDeleteTree(m_hKey, name));
        GC.KeepAlive(this);
    }

    public unsafe object ReadProperty(string name, object defaultValue)
    {
        object value;
        bool found = Module1.acRegQueryValue(m_hKey, name, out value) == 0;
        GC.KeepAlive(this);
        return found ? value : defaultValue;
    }

    public unsafe void WriteProperty(string name, object value)
    {
        throwIfReadOnly();
        throwIfFailed(Module1.acRegSetValue(m_hKey, name, value));
        GC.KeepAlive(this);
    }

    /// <summary>
    /// A stored value is never null, so null read back means the property is absent.
    /// </summary>
    public bool Contains(string name)
    {
        return ReadProperty(name, null) != null;
    }

    public unsafe void Delete(string name)
    {
        throwIfReadOnly();
        throwIfFailed(Module1.acRegDeleteValue(m_hKey, name));
        GC.KeepAlive(this);
    }
}

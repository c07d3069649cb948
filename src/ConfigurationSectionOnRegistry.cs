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
    /// failed close the handle is kept and an exception is thrown.
    /// </summary>
    public unsafe void Close()
    {
        HKEY__* phKey = m_hKey;
        if (phKey != null)
        {
            if (Module1.acRegCloseKey(phKey) != 0)
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
            m_hKey = null;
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

    public unsafe ConfigurationSectionOnRegistry(long hive, string key, bool readOnly)
    {
        throw new NotImplementedException();
    }

    public IConfigurationSection CreateSubsection(string name)
    {
        throw new NotImplementedException();
    }

    public IConfigurationSection OpenSubsection(string name)
    {
        throw new NotImplementedException();
    }

    public bool ContainsSubsection(string name)
    {
        throw new NotImplementedException();
    }

    public void DeleteSubsection(string name)
    {
        throw new NotImplementedException();
    }

    public object ReadProperty(string name, object defaultValue)
    {
        throw new NotImplementedException();
    }

    public void WriteProperty(string name, object value)
    {
        throw new NotImplementedException();
    }

    public bool Contains(string name)
    {
        throw new NotImplementedException();
    }

    public void Delete(string name)
    {
        throw new NotImplementedException();
    }
}

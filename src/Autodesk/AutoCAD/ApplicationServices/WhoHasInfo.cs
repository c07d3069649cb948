#nullable disable





using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// Information about who has a specific file open.
  /// </summary>
  public struct WhoHasInfo
  {
    /// <summary>
    /// The fields are internal and filled in by this assembly; a default instance reports unlocked,
    /// with null names and time.
    /// </summary>
    internal System.Boolean m_isFileLocked;
    internal string m_userName;
    internal string m_computerName;
    /// <summary>
    /// The open time is kept as a string exactly as supplied, without any parsing.
    /// </summary>
    internal string m_openTime;

    /// <summary>
    /// Bool value that reports whether the specified file was locked for the requested access mode.
    /// </summary>
    public bool IsFileLocked { get { return m_isFileLocked; } }

    /// <summary>
    /// User who opened this file.
    /// </summary>
    public string UserName { get { return m_userName; } }

    /// <summary>
    /// Computer name on which the file has been opened.
    /// </summary>
    public string ComputerName { get { return m_computerName; } }

    /// <summary>
    /// Time for when the file was open for the given lock.
    /// </summary>
    public string OpenTime { get { return m_openTime; } }
  }
}

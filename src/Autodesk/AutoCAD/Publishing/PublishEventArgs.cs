#nullable disable
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Publishing
{
  /// <summary>
  /// Event arguments for the AboutToEndPublishing, AboutToMoveFile, EndPublish, CancelledOrFailedPublishing events. 
  /// </summary>
  public class PublishEventArgs : System.EventArgs
  {
    private string m_dwfpassword;
    private string m_dwffilename;
    private System.Boolean m_ismultisheetdwf;
    private string m_temporarydwffilename;
    
    /// <summary>
    /// The flag is marshalled as a one-byte value, so any nonzero native byte reads as true.
    /// </summary>
    internal PublishEventArgs(string dwfpassword, string dwffilename, [MarshalAs(UnmanagedType.U1)]bool ismultisheetdwf, string temporarydwffilename)
    {
      m_dwfpassword = dwfpassword;
      m_dwffilename = dwffilename;
      m_ismultisheetdwf = ismultisheetdwf;
      m_temporarydwffilename = temporarydwffilename;
    }

    /// <summary>
    /// Leaves every field at its default: null strings and a false multi-sheet flag.
    /// </summary>
    internal PublishEventArgs()
    {
    }

    /// <summary>
    /// Dwf file name.
    /// </summary>
    public string DwfFileName
    {
      get { return m_dwffilename; }
    }

    /// <summary>
    ///  Temporary Dwf file name.
    /// </summary>
    public string TemporaryDwfFileName
    {
      get { return m_temporarydwffilename; }
    }


    /// <summary>
    /// Dwf file's password.
    /// </summary>
    public string DwfPassword
    {
      get { return m_dwfpassword; }
    }

    /// <summary>
    /// Multisheet Dwf file flag.
    /// </summary>
    public bool IsMultiSheetDwf
    {
      get { return m_ismultisheetdwf; }
    }
  }
}

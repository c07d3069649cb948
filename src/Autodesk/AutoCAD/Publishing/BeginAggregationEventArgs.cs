/*
 * Carries the DWF file name, password and plot logger for one aggregation step, plus a raw pointer
 * to the native aggregation info it was built from. Only the internal constructors set anything,
 * and every property returns the value captured there.
 */
#nullable disable
using System;

namespace Autodesk.AutoCAD.Publishing
{
  /// <summary>
  /// Event arguments for the BeginAggregation event. 
  /// </summary>
  public class BeginAggregationEventArgs : System.EventArgs
  {
    private string m_dwfpassword;
    private string m_dwffilename;
    private Autodesk.AutoCAD.PlottingServices.PlotLogger m_plotlogger;
    /// <summary>
    /// Native aggregation info as an untyped pointer. The parameterless constructor leaves it
    /// IntPtr.Zero.
    /// </summary>
    private IntPtr m_pPublishAggregationInfo;

    internal BeginAggregationEventArgs(IntPtr publishAggregationInfo, string dwfpassword, string dwffilename, Autodesk.AutoCAD.PlottingServices.PlotLogger plotlogger)
    {
      m_dwfpassword = dwfpassword;
      m_dwffilename = dwffilename;
      m_plotlogger = plotlogger;
      m_pPublishAggregationInfo = publishAggregationInfo;
    }

    internal BeginAggregationEventArgs()
    {
    }

    /// <summary>
    /// Plot logger.
    /// </summary>
    public Autodesk.AutoCAD.PlottingServices.PlotLogger PlotLogger
    {
      get { return m_plotlogger; }
    }

    /// <summary>
    /// Dwf file name.
    /// </summary>
    public string DwfFileName
    {
      get { return m_dwffilename; }
    }

    /// <summary>
    /// Dwf file's password.
    /// </summary>
    public string DwfPassword
    {
      get { return m_dwfpassword; }
    }

    #region DBX backpointer
    /// <summary>
    /// Reinterprets the stored pointer as the native type, and KeepAlive holds this wrapper
    /// reachable until the cast is done. Nothing here frees the native object.
    /// </summary>
    unsafe private AcPublishAggregationInfo* GetImpObj()
    {
      AcPublishAggregationInfo* pImp = (AcPublishAggregationInfo*)m_pPublishAggregationInfo.ToPointer();
      GC.KeepAlive(this);
      return pImp;
    }
    #endregion
  }
}

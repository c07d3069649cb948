/*
 * Read-only bundle handed to BeginSheet and EndSheet handlers: the sheet's database, layout id,
 * plot type, rotation, paper unit and logger, plus a pointer to the native sheet reactor info. The
 * internal constructor copies each of these values in. The parameterless one leaves them at their
 * defaults: null references, default enums and ObjectId, and IntPtr.Zero.
 */
#nullable disable







using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Publishing
{
  /// <summary>
  /// Event arguments for the BeginSheet and EndSheet events. 
  /// </summary>
  public class PublishSheetEventArgs : System.EventArgs
  {
    private PlotRotation m_plotrotation;
    private PlotPaperUnit m_plotpaperunit;
    private Autodesk.AutoCAD.PlottingServices.PlotLogger m_plotlogger;
    private PlotType m_plottype;
    private Database m_database;
    private ObjectId m_plotlayoutid;

    
    private Autodesk.AutoCAD.PlottingServices.DsdData m_dsddata;


    /// <summary>
    /// Untyped native sheet reactor info pointer, read back only through GetImpObj.
    /// </summary>
    private IntPtr m_pDMMSheetReactorInfo;

    internal PublishSheetEventArgs(IntPtr dmmSheetReactorInfo, PlotRotation plotrotation, PlotPaperUnit plotpaperunit, Autodesk.AutoCAD.PlottingServices.PlotLogger plotlogger, PlotType plottype, Database database, ObjectId plotlayoutid)
    {
      m_plotrotation = plotrotation;
      m_plotpaperunit = plotpaperunit;
      m_plotlogger = plotlogger;
      m_plottype = plottype;
      m_database = database;
      m_plotlayoutid = plotlayoutid;
      m_pDMMSheetReactorInfo = dmmSheetReactorInfo;
    }

    internal PublishSheetEventArgs()
    {
    }

    /// <summary>
    /// Plot logger for sheet errors.
    /// </summary>
    public Autodesk.AutoCAD.PlottingServices.PlotLogger PlotLogger
    {
      get { return m_plotlogger; }
    }

    /// <summary>
    /// Database
    /// </summary>
    public Database Database
    {
      // The database passed in at construction, or null after the parameterless constructor.
      get { return m_database; }
    }

    /// <summary>
    /// Plot layout id.
    /// </summary>
    public ObjectId PlotLayoutId
    {
      get
      {
        return m_plotlayoutid;
      }
    }

    /// <summary>
    /// Plot type
    /// </summary>
    public PlotType PlotType
    {
      get { return m_plottype; }
    }

    public PlotRotation PlotRotation
    {
      get { return m_plotrotation; }
    }

    public PlotPaperUnit PlotPaperUnit
    {
      get 
      { 
        return m_plotpaperunit; 
      }
    }

    #region DBX backpointer
    /// <summary>
    /// Reinterprets the stored pointer as the native sheet reactor info. KeepAlive ensures this
    /// object is not collected before the cast finishes, and the native object is not freed here.
    /// </summary>
    unsafe private AcDMMSheetReactorInfo* GetImpObj()
    {
      AcDMMSheetReactorInfo* pImp = (AcDMMSheetReactorInfo*)m_pDMMSheetReactorInfo.ToPointer();
      GC.KeepAlive(this);
      return pImp;
    }
    #endregion
  }
}

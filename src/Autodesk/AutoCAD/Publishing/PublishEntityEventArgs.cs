/*
 * Snapshot passed to the BeginEntity and EndEntity handlers: the entity being published, its
 * unique id, the effective block layer id, the cancel flag and the plot logger, together with a
 * pointer to the native entity reactor info it came from. The internal constructor copies all
 * values in and they are exposed read-only, so a handler cannot change the cancel flag or any
 * other field through this object.
 */
#nullable disable











using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Publishing
{
  /// <summary>
  /// Event arguments for the BeginEntity and EndEntity events. 
  /// </summary>
  public class PublishEntityEventArgs : System.EventArgs
  {
    private Autodesk.AutoCAD.DatabaseServices.Entity m_entity;
 
    private Autodesk.AutoCAD.PlottingServices.PlotLogger m_plotlogger;
    /// <summary>
    /// Captured once at construction, so IsCancelled reports this value rather than a live state.
    /// </summary>
    private System.Boolean m_iscancelled;
    private string m_uniqueentityid;
    private Autodesk.AutoCAD.DatabaseServices.ObjectId m_effectiveblocklayerid;

    /// <summary>
    /// Raw native reactor info, IntPtr.Zero when the parameterless constructor is used.
    /// </summary>
    private IntPtr m_pDMMEntityReactorInfo;

    /// <summary>
    /// The bool is marshalled as a one-byte value (UnmanagedType.U1) so that callers on the native
    /// side can pass it.
    /// </summary>
    internal PublishEntityEventArgs(IntPtr dmmEntityReactorInfo, Entity entity, Autodesk.AutoCAD.PlottingServices.PlotLogger plotlogger, [MarshalAs(UnmanagedType.U1)]bool iscancelled, string uniqueentityid, ObjectId effectiveblocklayerid)
    {
      m_entity = entity;
      m_plotlogger = plotlogger;
      m_iscancelled = iscancelled;
      m_uniqueentityid = uniqueentityid;
      m_effectiveblocklayerid = effectiveblocklayerid;
      m_pDMMEntityReactorInfo = dmmEntityReactorInfo;
    }

    internal PublishEntityEventArgs()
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
    /// Entity plotting cancelled status.
    /// </summary>
    public bool IsCancelled
    {
      get { return m_iscancelled; }
    }

    /// <summary>
    /// Unique id of entity.
    /// </summary>
    public string UniqueEntityId
    {
      get { return m_uniqueentityid; }
    }

    /// <summary>
    /// Entity.
    /// </summary>
    public Autodesk.AutoCAD.DatabaseServices.Entity Entity
    {
      get { return m_entity; }
    }


    /// <summary>
    /// Effective Block Layer Id.
    /// </summary>
    public Autodesk.AutoCAD.DatabaseServices.ObjectId EffectiveBlockLayerId
    {
      get 
      {
        return m_effectiveblocklayerid; 
      }
    }

    #region DBX backpointer
    /// <summary>
    /// Casts the stored pointer to the native reactor info type, with KeepAlive keeping this
    /// wrapper reachable through the cast.
    /// </summary>
    unsafe private AcDMMEntityReactorInfo* GetImpObj()
    {
      AcDMMEntityReactorInfo* pImp = (AcDMMEntityReactorInfo*)m_pDMMEntityReactorInfo.ToPointer();
      GC.KeepAlive(this);
      return pImp;
    }
    #endregion
  }
}

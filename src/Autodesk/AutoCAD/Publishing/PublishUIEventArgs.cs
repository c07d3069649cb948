/*
 * Arguments for the InitPublishOptionsDialog handlers: the DSD data, whether the job runs in the
 * background, a raw double pointer to a COM IUnknown and a pointer to the native UI reactor info,
 * all fixed at construction.
 */
#nullable disable
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Publishing
{
  /// <summary>
  /// Event arguments for the InitPublishOptionsDialog event. 
  /// </summary>
  public class PublishUIEventArgs : System.EventArgs
  {
    private Autodesk.AutoCAD.PlottingServices.DsdData m_dsddata;
    private System.Boolean m_jobwillpublishinbackground;
    /// <summary>
    /// Pointer to an IUnknown pointer, stored and returned as is. No AddRef or Release happens in
    /// this class.
    /// </summary>
    unsafe private IUnknown** m_pUnk;

    private IntPtr m_pPublishUIReactorInfo;

    unsafe internal PublishUIEventArgs(IUnknown** pUnk, Autodesk.AutoCAD.PlottingServices.DsdData dsddata, IntPtr publishUIReactorInfo, [MarshalAs(UnmanagedType.U1)]bool jobwillpublishinbackground)
    {
      m_dsddata = dsddata;
      m_jobwillpublishinbackground = jobwillpublishinbackground;
      m_pUnk = pUnk;
      m_pPublishUIReactorInfo = publishUIReactorInfo;
    }

    internal PublishUIEventArgs()
    {
    }

    /// <summary>
    /// Exposes the raw pointer to callers in unsafe code, who can read or write the IUnknown slot
    /// through it directly.
    /// </summary>
    unsafe public IUnknown** IUnknown
    {
      get { return m_pUnk; }
    }

    /// <summary>
    /// Dsd data.
    /// </summary>
    public Autodesk.AutoCAD.PlottingServices.DsdData DsdData
    {
      get { return m_dsddata; }
    }

    /// <summary>
    /// Job will be published in a background.
    /// </summary>
    public bool JobWillPublishInBackground
    {
      get { return m_jobwillpublishinbackground; }
    }

    #region DBX backpointer
    unsafe private AcPublishUIReactorInfo* GetImpObj()
    {
      AcPublishUIReactorInfo* pImp = (AcPublishUIReactorInfo*)m_pPublishUIReactorInfo.ToPointer();
      GC.KeepAlive(this);
      return pImp;
    }
    #endregion
  }
}

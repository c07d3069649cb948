using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
  /// <summary>
  /// Event arguments for the BeginExtraction event.
  /// </summary>
  public sealed class BeginExtractionEventArgs : EventArgs
  {
    /// <summary>
    /// The native arguments are held as a raw pointer, not copied, so they must outlive this
    /// wrapper.
    /// </summary>
    unsafe private AcDwgExtractor.BeginExtractionEventArgs *m_args;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="args">Event arguments to wrap</param>
    unsafe public BeginExtractionEventArgs(AcDwgExtractor.BeginExtractionEventArgs *args)
    {
      // The pointer is stored without checking it for null.
      m_args = args;
    }
  }

  /// <summary>
  /// Event arguments for the EndExtraction event.
  /// </summary>
  public sealed class EndExtractionEventArgs : EventArgs
  {
    unsafe private AcDwgExtractor.EndExtractionEventArgs *m_args;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="args">Event arguments to wrap</param>
    unsafe public EndExtractionEventArgs(AcDwgExtractor.EndExtractionEventArgs *args)
    {
      // Same as the begin wrapper: only the raw pointer is stored, and the caller keeps ownership
      // of the native data.
      m_args = args;
    }
  }
}

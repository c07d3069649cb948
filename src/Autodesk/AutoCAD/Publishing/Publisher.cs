/*
 * Bridges the host's native publish notifications to .NET events. Three native reactors back the
 * events: a publish reactor for eight events, a publish UI reactor for InitPublishOptionsDialog,
 * and a DWF metadata manager reactor for the four sheet and entity events. Each event owns one bit
 * within its reactor. The add accessor requests that bit when the first handler arrives, and the
 * remove accessor releases it once the list is empty again, so bits move in step with the handler
 * lists. The Fire methods raise each stored delegate with this Publisher as sender.
 */
#nullable disable




using System;






using System.Windows;


namespace Autodesk.AutoCAD.Publishing
{
  /// <summary>
  /// Publish events handler
  /// </summary>
  public sealed partial class Publisher : System.MarshalByRefObject
  {
    /// <summary>
    /// Current publish reactor pointer, null until a first bit is requested. It is replaced by
    /// whatever AddReactorBit or ReleaseReactorBit returns.
    /// </summary>
    unsafe private MgPublishReactor* m_publishReactor;
    /// <summary>
    /// Publish UI reactor, which backs only InitPublishOptionsDialog through bit 1.
    /// </summary>
    unsafe private MgPublishUIReactor* m_publishUIReactor;
    /// <summary>
    /// DWF metadata manager reactor, backing BeginSheet (1), BeginEntity (2), EndEntity (4) and
    /// EndSheet (8).
    /// </summary>
    unsafe private MgDwfMetadataManagerReactor* m_dwfMetadataManagerReactor;

    /// <summary>
    /// Handler lists, one per event. Null means no handlers, and it is the cue to request or
    /// release that event's reactor bit.
    /// </summary>
    private AboutToBeginBackgroundPublishingEventHandler m_pAboutToBeginBackgroundPublishingEvent;
    private AboutToBeginPublishingEventHandler m_pAboutToBeginPublishingEvent;
    private BeginPublishingSheetEventHandler m_pBeginPublishingSheetEvent;
    private BeginAggregationEventHandler m_pBeginAggregationEvent;
    private AboutToEndPublishingEventHandler m_pAboutToEndPublishingEvent;
    private AboutToMoveFileEventHandler m_pAboutToMoveFileEvent;
    private EndPublishEventHandler m_pEndPublishEvent;
    private CancelledOrFailedPublishingEventHandler m_pCancelledOrFailedPublishingEvent;
    private InitPublishOptionsDialogEventHandler m_pInitPublishOptionsDialogEvent;
    private BeginSheetEventHandler m_pBeginSheetEvent;
    private BeginEntityEventHandler m_pBeginEntityEvent;
    private EndEntityEventHandler m_pEndEntityEvent;
    private EndSheetEventHandler m_pEndSheetEvent;

    /// <summary>
    /// Starts with all three reactors null, so the first add accessor for any event finds no
    /// reactor yet.
    /// </summary>
    unsafe internal Publisher()
    {
      m_publishReactor = (MgPublishReactor*)0;
      m_publishUIReactor = (MgPublishUIReactor*)0;
      m_dwfMetadataManagerReactor = (MgDwfMetadataManagerReactor*)0;
    }

    /// <summary>
    /// Requests a publish-reactor bit. Module1.AddReactorBit is given the current reactor, this
    /// Publisher and a callback that attaches a reactor to the host's publish notifications, and
    /// the pointer it returns is stored back.
    /// </summary>
    unsafe internal void addPublishEvent(int bit)
    {
      m_publishReactor = (MgPublishReactor*)Module1.AddReactorBit(m_publishReactor, this, bit, r => Module1.acplAddPublishReactor((AcPublishReactor*)r));
    }

    /// <summary>
    /// Releases a bit. The callback detaches the reactor from the host, and the returned pointer
    /// replaces the stored one, whatever it is.
    /// </summary>
    unsafe internal void removePublishEvent(int bit)
    {
      m_publishReactor = (MgPublishReactor*)Module1.ReleaseReactorBit(m_publishReactor, bit, r => Module1.acplRemovePublishReactor((AcPublishReactor*)r));
    }

    /// <summary>
    /// Same pattern for the UI reactor, using the host's publish UI add call.
    /// </summary>
    unsafe internal void addPublishUIEvent(int bit)
    {
      m_publishUIReactor = (MgPublishUIReactor*)Module1.AddReactorBit(m_publishUIReactor, this, bit, r => Module1.acplAddPublishUIReactor((AcPublishUIReactor*)r));
    }

    /// <summary>
    /// Mirror of addPublishUIEvent, using the host's publish UI remove call.
    /// </summary>
    unsafe internal void removePublishUIEvent(int bit)
    {
      m_publishUIReactor = (MgPublishUIReactor*)Module1.ReleaseReactorBit(m_publishUIReactor, bit, r => Module1.acplRemovePublishUIReactor((AcPublishUIReactor*)r));
    }

    /// <summary>
    /// Same pattern for the DWF metadata manager reactor, which is registered as a DMM reactor.
    /// </summary>
    unsafe internal void addDwfMetadataManagerReactorEvent(int bit)
    {
      m_dwfMetadataManagerReactor = (MgDwfMetadataManagerReactor*)Module1.AddReactorBit(m_dwfMetadataManagerReactor, this, bit, r => Module1.acplAddDmmReactor((AcDMMReactor*)r));
    }

    /// <summary>
    /// Mirror of addDwfMetadataManagerReactorEvent, using the DMM remove call.
    /// </summary>
    unsafe internal void removeDwfMetadataManagerReactorEvent(int bit)
    {
      m_dwfMetadataManagerReactor = (MgDwfMetadataManagerReactor*)Module1.ReleaseReactorBit(m_dwfMetadataManagerReactor, bit, r => Module1.acplRemoveDmmReactor((AcDMMReactor*)r));
    }

    #region Events

    #region AboutToBeginBackgroundPublishing event
    /// <summary>
    /// AboutToBeginBackgroundPublishing event.
    /// </summary>
    public event AboutToBeginBackgroundPublishingEventHandler AboutToBeginBackgroundPublishing
    {
      add
      {
        // The bit is requested only when the list is empty before this add, so a second handler
        // reuses bit 1 of the publish reactor. With one handler A, adding B leaves the reactor
        // untouched and yields the list A,B.
        if (m_pAboutToBeginBackgroundPublishingEvent == null)
        {
          addPublishEvent(1);
        }
        m_pAboutToBeginBackgroundPublishingEvent = (AboutToBeginBackgroundPublishingEventHandler)(Delegate.Combine(m_pAboutToBeginBackgroundPublishingEvent, value));
        // Keeps this Publisher reachable until the handler is stored, because the reactor call
        // above was handed a reference to it.
        GC.KeepAlive(this);
      }
      remove
      {
        // Delegate.Remove takes out the last occurrence of value. The result is null only when no
        // handler remains, which is the moment bit 1 is released. Removing A from A,B leaves B and
        // keeps the bit.
        Delegate temp = Delegate.Remove(m_pAboutToBeginBackgroundPublishingEvent, value);
        m_pAboutToBeginBackgroundPublishingEvent = (AboutToBeginBackgroundPublishingEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(1);
        }
      }
    }
    #endregion

    #region AboutToBeginPublishing event
    /// <summary>
    /// AboutToPublish event.
    /// </summary>
    public event AboutToBeginPublishingEventHandler AboutToBeginPublishing
    {
      add
      {
        // AboutToBeginPublishing uses bit 2 of the publish reactor, requested on the first handler
        // only.
        if (m_pAboutToBeginPublishingEvent == null)
        {
          addPublishEvent(2);
        }
        m_pAboutToBeginPublishingEvent = (AboutToBeginPublishingEventHandler)(Delegate.Combine(m_pAboutToBeginPublishingEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pAboutToBeginPublishingEvent, value);
        m_pAboutToBeginPublishingEvent = (AboutToBeginPublishingEventHandler)(temp);
        // The bit is released when the list empties, mirroring the add.
        if (temp == null)
        {
          removePublishEvent(2);
        }
      }
    }
    #endregion

    #region BeginPublishingSheet event
    /// <summary>
    /// BeginPublishingSheet event.
    /// </summary>
    public event BeginPublishingSheetEventHandler BeginPublishingSheet
    {
      add
      {
        // BeginPublishingSheet uses bit 4 of the publish reactor.
        if (m_pBeginPublishingSheetEvent == null)
        {
          addPublishEvent(4);
        }
        m_pBeginPublishingSheetEvent = (BeginPublishingSheetEventHandler)(Delegate.Combine(m_pBeginPublishingSheetEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pBeginPublishingSheetEvent, value);
        m_pBeginPublishingSheetEvent = (BeginPublishingSheetEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(4);
        }
      }
    }
    #endregion

    #region BeginAggregation event
    /// <summary>
    /// BeginAggregation event.
    /// </summary>
    public event BeginAggregationEventHandler BeginAggregation
    {
      add
      {
        // Bit 8 of the publish reactor. FireBeginAggregation passes BeginAggregationEventArgs to
        // these handlers.
        if (m_pBeginAggregationEvent == null)
        {
          addPublishEvent(8);
        }
        m_pBeginAggregationEvent = (BeginAggregationEventHandler)(Delegate.Combine(m_pBeginAggregationEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pBeginAggregationEvent, value);
        m_pBeginAggregationEvent = (BeginAggregationEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(8);
        }
      }
    }
    #endregion

    #region AboutToEndPublishing event
    /// <summary>
    /// AboutToEndPublishing event.
    /// </summary> 
    public event AboutToEndPublishingEventHandler AboutToEndPublishing
    {
      add
      {
        // Bit 16. The publish-reactor bits are powers of two from 1 through 128, one per event, so
        // they never overlap.
        if (m_pAboutToEndPublishingEvent == null)
        {
          addPublishEvent(16);
        }
        m_pAboutToEndPublishingEvent = (AboutToEndPublishingEventHandler)(Delegate.Combine(m_pAboutToEndPublishingEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pAboutToEndPublishingEvent, value);
        m_pAboutToEndPublishingEvent = (AboutToEndPublishingEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(16);
        }
      }
    }
    #endregion

    #region AboutToMoveFile event
    /// <summary>
    /// AboutToMoveFile event.
    /// </summary>
    public event AboutToMoveFileEventHandler AboutToMoveFile
    {
      add
      {
        // Bit 32 of the publish reactor.
        if (m_pAboutToMoveFileEvent == null)
        {
          addPublishEvent(32);
        }
        m_pAboutToMoveFileEvent = (AboutToMoveFileEventHandler)(Delegate.Combine(m_pAboutToMoveFileEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pAboutToMoveFileEvent, value);
        m_pAboutToMoveFileEvent = (AboutToMoveFileEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(32);
        }
      }
    }
    #endregion

    #region EndPublish event
    /// <summary>
    /// EndPublish event.
    /// </summary>
    public event EndPublishEventHandler EndPublish
    {
      add
      {
        // Bit 64 of the publish reactor.
        if (m_pEndPublishEvent == null)
        {
          addPublishEvent(64);
        }
        m_pEndPublishEvent = (EndPublishEventHandler)(Delegate.Combine(m_pEndPublishEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pEndPublishEvent, value);
        m_pEndPublishEvent = (EndPublishEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(64);
        }
      }
    }
    #endregion

    #region CancelledOrFailedPublishing event
    /// <summary>
    /// CancelledOrFailedPublishing event.
    /// </summary>
    public event CancelledOrFailedPublishingEventHandler CancelledOrFailedPublishing
    {
      add
      {
        // Bit 128, the last of the eight publish-reactor bits.
        if (m_pCancelledOrFailedPublishingEvent == null)
        {
          addPublishEvent(128);
        }
        m_pCancelledOrFailedPublishingEvent = (CancelledOrFailedPublishingEventHandler)(Delegate.Combine(m_pCancelledOrFailedPublishingEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pCancelledOrFailedPublishingEvent, value);
        m_pCancelledOrFailedPublishingEvent = (CancelledOrFailedPublishingEventHandler)(temp);
        if (temp == null)
        {
          removePublishEvent(128);
        }
      }
    }
    #endregion

    #region InitPublishOptionsDialog event
    /// <summary>
    /// InitPublishOptionsDialog event.
    /// </summary>
    public event InitPublishOptionsDialogEventHandler InitPublishOptionsDialog
    {
      add
      {
        // Bit 1 of the separate publish UI reactor. It is passed a different reactor, so it is
        // counted apart from bit 1 of the publish reactor.
        if (m_pInitPublishOptionsDialogEvent == null)
        {
          addPublishUIEvent(1);
        }
        m_pInitPublishOptionsDialogEvent = (InitPublishOptionsDialogEventHandler)(Delegate.Combine(m_pInitPublishOptionsDialogEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pInitPublishOptionsDialogEvent, value);
        m_pInitPublishOptionsDialogEvent = (InitPublishOptionsDialogEventHandler)(temp);
        if (temp == null)
        {
          removePublishUIEvent(1);
        }
      }
    }
    #endregion

    #region BeginSheet event
    /// <summary>
    /// BeginSheet event.
    /// </summary>
    public event BeginSheetEventHandler BeginSheet
    {
      add
      {
        // Bit 1 of the DWF metadata manager reactor.
        if (m_pBeginSheetEvent == null)
        {
          addDwfMetadataManagerReactorEvent(1);
        }
        m_pBeginSheetEvent = (BeginSheetEventHandler)(Delegate.Combine(m_pBeginSheetEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pBeginSheetEvent, value);
        m_pBeginSheetEvent = (BeginSheetEventHandler)(temp);
        if (temp == null)
        {
          removeDwfMetadataManagerReactorEvent(1);
        }
      }
    }
    #endregion

    #region BeginEntity event
    /// <summary>
    /// BeginEntity event.
    /// </summary>
    public event BeginEntityEventHandler BeginEntity
    {
      add
      {
        // Bit 2 of the metadata manager reactor.
        if (m_pBeginEntityEvent == null)
        {
          addDwfMetadataManagerReactorEvent(2);
        }
        m_pBeginEntityEvent = (BeginEntityEventHandler)(Delegate.Combine(m_pBeginEntityEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pBeginEntityEvent, value);
        m_pBeginEntityEvent = (BeginEntityEventHandler)(temp);
        if (temp == null)
        {
          removeDwfMetadataManagerReactorEvent(2);
        }
      }
    }
    #endregion

    #region EndEntity event
    /// <summary>
    /// EndEntity event.
    /// </summary>
    public event EndEntityEventHandler EndEntity
    {
      add
      {
        // Bit 4 of the metadata manager reactor.
        if (m_pEndEntityEvent == null)
        {
          addDwfMetadataManagerReactorEvent(4);
        }
        m_pEndEntityEvent = (EndEntityEventHandler)(Delegate.Combine(m_pEndEntityEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pEndEntityEvent, value);
        m_pEndEntityEvent = (EndEntityEventHandler)(temp);
        if (temp == null)
        {
          removeDwfMetadataManagerReactorEvent(4);
        }
      }
    }
    #endregion

    #region EndSheet event
    /// <summary>
    /// EndSheet event.
    /// </summary>
    public event EndSheetEventHandler EndSheet
    {
      add
      {
        // Bit 8, the highest of the metadata manager reactor's four bits.
        if (m_pEndSheetEvent == null)
        {
          addDwfMetadataManagerReactorEvent(8);
        }
        m_pEndSheetEvent = (EndSheetEventHandler)(Delegate.Combine(m_pEndSheetEvent, value));
        GC.KeepAlive(this);
      }
      remove
      {
        Delegate temp = Delegate.Remove(m_pEndSheetEvent, value);
        m_pEndSheetEvent = (EndSheetEventHandler)(temp);
        if (temp == null)
        {
          removeDwfMetadataManagerReactorEvent(8);
        }
      }
    }
    #endregion

    #endregion
 
    #region publish events fire methods
    /// <summary>
    /// FireAboutToBeginBackgroundPublishing() method.
    /// </summary>
    /// <param name="e">AboutToBeginBackgroundPublishingEventArgs</param>
    public void FireAboutToBeginBackgroundPublishing(AboutToBeginBackgroundPublishingEventArgs e)
    {
      // Raises the event only when handlers exist. Handlers run synchronously in the order they
      // were added, with this Publisher as sender. An exception from one handler stops the rest
      // and reaches the caller.
      if (m_pAboutToBeginBackgroundPublishingEvent != null)
      {
        m_pAboutToBeginBackgroundPublishingEvent(this, e);
      }
    }

    /// <summary>
    /// FireAboutToBeginPublishing() method.
    /// </summary>
    /// <param name="e">AboutToBeginPublishingEventArgs</param>
    public void FireAboutToBeginPublishing(AboutToBeginPublishingEventArgs e)
    {
      // Same null check and synchronous invocation as the other Fire methods.
      if (m_pAboutToBeginPublishingEvent != null)
      {
        m_pAboutToBeginPublishingEvent(this, e);
      }
    }

    /// <summary>
    /// FireBeginPublishingSheet() method.
    /// </summary>
    /// <param name="e">BeginPublishingSheetEventArgs</param>
    public void FireBeginPublishingSheet(BeginPublishingSheetEventArgs e)
    {
      // Raises BeginPublishingSheet for the handlers attached under bit 4.
      if (m_pBeginPublishingSheetEvent != null)
      {
        m_pBeginPublishingSheetEvent(this, e);
      }
    }

    /// <summary>
    /// FireBeginAggregation() method.
    /// </summary>
    /// <param name="e">BeginAggregationEventArgs</param>
    public void FireBeginAggregation(BeginAggregationEventArgs e)
    {
      // Handlers receive the aggregation arguments unchanged.
      if (m_pBeginAggregationEvent != null)
      {
        m_pBeginAggregationEvent(this, e);
      }
    }

    /// <summary>
    /// FireAboutToEndPublishing() method
    /// </summary>
    /// <param name="e">PublishEventArgs</param>
    public void FireAboutToEndPublishing(PublishEventArgs e)
    {
      // AboutToEndPublishing, AboutToMoveFile, EndPublish and CancelledOrFailedPublishing all take
      // PublishEventArgs, and only the handler list chosen differs.
      if (m_pAboutToEndPublishingEvent != null)
      {
        m_pAboutToEndPublishingEvent(this, e);
      }
    }

    /// <summary>
    /// FireAboutToMoveFile() method
    /// </summary>
    /// <param name="e">PublishEventArgs</param>
    public void FireAboutToMoveFile(PublishEventArgs e)
    {
      // Does nothing when no AboutToMoveFile handler is attached.
      if (m_pAboutToMoveFileEvent != null)
      {
        m_pAboutToMoveFileEvent(this, e);

      }
    }


    /// <summary>
    /// FireEndPublish() method.
    /// </summary>
    /// <param name="e">PublishEventArgs</param>
    public void FireEndPublish(PublishEventArgs e)
    {
      // Does nothing when no EndPublish handler is attached.
      if (m_pEndPublishEvent != null)
      {
        m_pEndPublishEvent(this, e);
      }
    }

    /// <summary>
    /// FireCancelledOrFailedPublishing() method
    /// </summary>
    /// <param name="e">PublishEventArgs</param>
    public void FireCancelledOrFailedPublishing(PublishEventArgs e)
    {
      // Does nothing when no CancelledOrFailedPublishing handler is attached.
      if (m_pCancelledOrFailedPublishingEvent != null)
      {
        m_pCancelledOrFailedPublishingEvent(this, e);
      }
    }

    /// <summary>
    /// FireInitPublishOptionsDialog() method
    /// </summary>
    /// <param name="e">PublishUIEventArgs</param>
    public void FireInitPublishOptionsDialog(PublishUIEventArgs e)
    {
      // Handlers receive the PublishUIEventArgs together with its raw IUnknown pointer.
      if (m_pInitPublishOptionsDialogEvent != null)
      {
        m_pInitPublishOptionsDialogEvent(this, e);
      }
    }

    /// <summary>
    /// FireBeginSheet() method.
    /// </summary>
    /// <param name="e">PublishSheetEventArgs</param>
    public void FireBeginSheet(PublishSheetEventArgs e)
    {
      // BeginSheet and EndSheet share PublishSheetEventArgs.
      if (m_pBeginSheetEvent != null)
      {
        m_pBeginSheetEvent(this, e);
      }
    }

    /// <summary>
    /// FireBeginEntity() method.
    /// </summary>
    /// <param name="e">PublishEntityEventArgs</param>
    public void FireBeginEntity(PublishEntityEventArgs e)
    {
      // BeginEntity and EndEntity share PublishEntityEventArgs.
      if (m_pBeginEntityEvent != null)
      {
        m_pBeginEntityEvent(this, e);
      }
    }

    /// <summary>
    /// FireEndEntity() method.
    /// </summary>
    /// <param name="e">PublishEntityEventArgs</param>
    public void FireEndEntity(PublishEntityEventArgs e)
    {
      // Raises EndEntity for the handlers attached under metadata bit 4.
      if (m_pEndEntityEvent != null)
      {
        m_pEndEntityEvent(this, e);
      }
    }

    /// <summary>
    /// FireEndSheet() method.
    /// </summary>
    /// <param name="e">PublishSheetEventArgs</param>
    public void FireEndSheet(PublishSheetEventArgs e)
    {
      // Raises EndSheet for the handlers attached under metadata bit 8.
      if (m_pEndSheetEvent != null)
      {
        m_pEndSheetEvent(this, e);
      }
    }

    #endregion

  }
}

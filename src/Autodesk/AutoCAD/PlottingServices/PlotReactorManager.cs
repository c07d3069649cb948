/*
 * Carries plot progress notifications to managed code. A set of EventArgs types holds the data for
 * each stage, and PlotReactorManager keeps static multicast delegates for eight plot events.
 * Subscribing to any event through any instance raises one shared static count. The first
 * subscription allocates a native reactor and registers it with the host, and the last removal
 * unregisters and deletes it. The raise_ methods invoke the stored delegates. Because every field
 * is static, handlers added through one manager also fire when any other manager raises the event.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Runtime = Autodesk.AutoCAD.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#nullable enable
namespace Autodesk.AutoCAD.PlottingServices
{
    // Pass argument for Plot-begin events
    public class BeginPlotEventArgs : EventArgs
    {
        private PlotProgress m_pProgress;
        private PlotType m_plotType;

        /// <summary>
        /// Private, so an instance can only be built with its values; the public constructor
        /// assigns the fields once and the accessors only read them.
        /// </summary>
        private BeginPlotEventArgs()
        { }

        // Constructor
        public BeginPlotEventArgs(PlotProgress progress, PlotType plotType)
        {
            m_pProgress = progress; m_plotType = plotType;
        }

        /// <summary>
        /// Returns the same progress object that was passed to the constructor, not a copy.
        /// </summary>
        public PlotProgress PlotProgress => m_pProgress;

        public PlotType PlotType => m_plotType;
    }

    // <summary>Pass argument for BeginDocument events.</summary>
    public class BeginDocumentEventArgs : EventArgs
    {
        /// <summary>
        /// Any of the reference fields may be null, and the accessors pass null straight through.
        /// </summary>
        private PlotInfo? m_pPlotInfo;
        private string? m_pDocName;
        private int m_nCopies;
        private bool m_bPlotToFile;
        private string? m_pFileName;

        private BeginDocumentEventArgs()
        { }

        // Constructor
        public BeginDocumentEventArgs(PlotInfo? plotInfo, string? documentName,
                            int copies, [MarshalAs(UnmanagedType.U1)] bool plotToFile, string? fileName)
        {
            m_pPlotInfo = plotInfo; m_pDocName = documentName;
            m_nCopies = copies; m_bPlotToFile = plotToFile;
            m_pFileName = fileName;
        }

        // Accessors
        public PlotInfo? PlotInfo => m_pPlotInfo;

        public string? DocumentName => m_pDocName;

        public int Copies => m_nCopies;

        public bool PlotToFile
        {
            // U1 marshals the flag as a single byte when it crosses to native code, matching the
            // constructor parameter.
            [return: MarshalAs(UnmanagedType.U1)]
            get => m_bPlotToFile;
        }

        public string? FileName => m_pFileName;
    }

    // <summary>Pass argument for BeginPage events.</summary>
    public class BeginPageEventArgs : EventArgs
    {
        private PlotInfo? m_pPlotInfo;
        private PlotPageInfo? m_pPlotPageInfo;
        private bool m_bLastPage;

        private BeginPageEventArgs()
        { }

        // Constructor
        public BeginPageEventArgs(PlotPageInfo? plotPageInfo, PlotInfo? plotInfo, [MarshalAs(UnmanagedType.U1)] bool lastPage)
        {
            // The constructor takes the page info before the plot info, while the fields and
            // accessors list plot info first; argument order matters at call sites.
            m_pPlotInfo = plotInfo; m_pPlotPageInfo = plotPageInfo; m_bLastPage = lastPage;
        }

        // Accessors
        public PlotInfo? PlotInfo => m_pPlotInfo;

        public PlotPageInfo? PlotPageInfo => m_pPlotPageInfo;

        public bool LastPage
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => m_bLastPage;
        }
    }


    // <summary>Pass argument for EndPage events.</summary>
    public class EndPageEventArgs : EventArgs
    {
        /// <summary>
        /// Pages report a SheetCancelStatus, whereas EndDocument and EndPlot both carry a
        /// PlotCancelStatus.
        /// </summary>
        private SheetCancelStatus m_status;

        private EndPageEventArgs()
        { }

        // Constructor
        public EndPageEventArgs(SheetCancelStatus status)
        {
            m_status = status;
        }

        // Accessors
        public SheetCancelStatus Status => m_status;
    }

    // <summary>Pass argument for EndDocument events.</summary>
    public class EndDocumentEventArgs : EventArgs
    {
        private PlotCancelStatus m_status;

        private EndDocumentEventArgs()
        { }

        // Constructor
        public EndDocumentEventArgs(PlotCancelStatus status)
        {
            m_status = status;
        }

        // Accessors
        public PlotCancelStatus Status => m_status;
    }

    // <summary>Pass argument for EndPlot events.</summary>
    public class EndPlotEventArgs : EventArgs
    {
        private PlotCancelStatus m_status;

        private EndPlotEventArgs()
        { }

        // Constructor
        public EndPlotEventArgs(PlotCancelStatus status)
        {
            m_status = status;
        }

        // Accessors
        public PlotCancelStatus Status => m_status;
    }

    // This class is a managed wrapper around an AcPlPlotReactorMgr instance.  It handles the
    // capture and routing of plot event notifications.
    [Runtime.Wrapper(/*CPP:AcPlPlotReactorMgr*/"AcPlPlotReactorMgr")]
    public sealed partial class PlotReactorManager
    {
        /// <summary>
        /// All delegate fields are static and shared by every manager instance; a null field means
        /// that event has no subscriber.
        /// </summary>
        private static BeginPlotEventHandler? m_beginPlot = null;
        private static BeginDocumentEventHandler? m_beginDocument = null;
        private static BeginPageEventHandler? m_beginPage = null;
        private static EndPageEventHandler? m_endPage = null;
        private static EndDocumentEventHandler? m_endDocument = null;
        private static EndPlotEventHandler? m_endPlot = null;
        private static PlotCancelledEventHandler? m_plotCancelled = null;
        private static PageCancelledEventHandler? m_pageCancelled = null;
        /// <summary>
        /// Counts subscriptions across all eight events combined, not per event, and decides when
        /// the native reactor exists. Example: adding a BeginPlot handler and then an EndPage
        /// handler takes it from 0 to 1, which creates the reactor, then from 1 to 2. Removing both
        /// takes it from 2 to 1, then from 1 to 0, which deletes the reactor.
        /// </summary>
        private static int m_nHandlers = 0;
        /// <summary>
        /// The native reactor the host notifies; it exists while the count is above zero.
        /// </summary>
        private static unsafe UnmanagedPlotReactor* m_pReactor = null;

        /// <summary>
        /// The first handler creates the native reactor and registers it with the host.
        /// </summary>
        private static unsafe void IncrementHandlerCount()
        {
            // Post-increment tests the old value, so only the step from 0 to 1 allocates and
            // registers.
            if (m_nHandlers++ == 0)
            {
                // The new block has its first eight bytes cleared before it is handed to the host.
                m_pReactor = (UnmanagedPlotReactor*)Module1.@new(8uL);
                *(long*)m_pReactor = 0L;
                Module1.acplAddPlotReactor((AcPlPlotReactor*)m_pReactor);
            }
        }

        /// <summary>
        /// After the last handler the reactor is unregistered and deleted.
        /// </summary>
        private static unsafe void DecrementHandlerCount()
        {
            // Pre-decrement tests the new value, so only the step from 1 to 0 tears down.
            if (--m_nHandlers == 0)
            {
                // Unregistering comes before deleting, so the host is never left holding a pointer
                // to freed memory.
                Module1.acplRemovePlotReactor((AcPlPlotReactor*)m_pReactor);
                Module1.DeletePlotReactor(m_pReactor);
                // Reset so the field never points at deleted memory and the next first
                // subscription starts from null.
                m_pReactor = null;
            }
        }

        #region Public Constructors/Destructors
        // Constructor
        public PlotReactorManager()
        { }
        #endregion

        #region Delegation Functions

        public event BeginPlotEventHandler BeginPlot
        {
            add
            {
                // The count is raised before the handler is stored, so the reactor is registered
                // before the handler can be called.
                IncrementHandlerCount();
                m_beginPlot = (BeginPlotEventHandler?)Delegate.Combine(m_beginPlot, value);
            }
            remove
            {
                // Remove reverses add: the handler is dropped first, and then the count may reach
                // zero and tear down the reactor.
                m_beginPlot = (BeginPlotEventHandler?)Delegate.Remove(m_beginPlot, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_BeginPlot(object sender, BeginPlotEventArgs arguments)
        {
            // The field can be null here even while the reactor is alive, because handlers on
            // other events can keep the count above zero.
            if (m_beginPlot != null)
            {
                // The sender parameter is not forwarded; handlers always receive this manager
                // instance as the sender.
                m_beginPlot(this, arguments);
            }
        }

        public event BeginDocumentEventHandler BeginDocument
        {
            add
            {
                IncrementHandlerCount();
                m_beginDocument = (BeginDocumentEventHandler?)Delegate.Combine(m_beginDocument, value);
            }
            remove
            {
                m_beginDocument = (BeginDocumentEventHandler?)Delegate.Remove(m_beginDocument, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_BeginDocument(object sender, BeginDocumentEventArgs arguments)
        {
            if (m_beginDocument != null)
            {
                m_beginDocument(this, arguments);
            }
        }

        public event BeginPageEventHandler BeginPage
        {
            add
            {
                IncrementHandlerCount();
                m_beginPage = (BeginPageEventHandler?)Delegate.Combine(m_beginPage, value);
            }
            remove
            {
                m_beginPage = (BeginPageEventHandler?)Delegate.Remove(m_beginPage, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_BeginPage(object sender, BeginPageEventArgs arguments)
        {
            if (m_beginPage != null)
            {
                m_beginPage(this, arguments);
            }
        }

        /// <summary>
        /// EndPlot, EndDocument and EndPage follow the same add and remove pattern as BeginPlot,
        /// each with its own static delegate but the shared count.
        /// </summary>
        public event EndPlotEventHandler EndPlot
        {
            add
            {
                IncrementHandlerCount();
                m_endPlot = (EndPlotEventHandler?)Delegate.Combine(m_endPlot, value);
            }
            remove
            {
                m_endPlot = (EndPlotEventHandler?)Delegate.Remove(m_endPlot, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_EndPlot(object sender, EndPlotEventArgs arguments)
        {
            if (m_endPlot != null)
            {
                m_endPlot(this, arguments);
            }
        }

        public event EndDocumentEventHandler EndDocument
        {
            add
            {
                IncrementHandlerCount();
                m_endDocument = (EndDocumentEventHandler?)Delegate.Combine(m_endDocument, value);
            }
            remove
            {
                m_endDocument = (EndDocumentEventHandler?)Delegate.Remove(m_endDocument, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_EndDocument(object sender, EndDocumentEventArgs arguments)
        {
            if (m_endDocument != null)
            {
                m_endDocument(this, arguments);
            }
        }

        public event EndPageEventHandler EndPage
        {
            add
            {
                IncrementHandlerCount();
                m_endPage = (EndPageEventHandler?)Delegate.Combine(m_endPage, value);
            }
            remove
            {
                m_endPage = (EndPageEventHandler?)Delegate.Remove(m_endPage, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_EndPage(object sender, EndPageEventArgs arguments)
        {
            if (m_endPage != null)
            {
                m_endPage(this, arguments);
            }
        }

        public event PlotCancelledEventHandler PlotCancelled
        {
            add
            {
                IncrementHandlerCount();
                m_plotCancelled = (PlotCancelledEventHandler?)Delegate.Combine(m_plotCancelled, value);
            }
            remove
            {
                m_plotCancelled = (PlotCancelledEventHandler?)Delegate.Remove(m_plotCancelled, value);
                DecrementHandlerCount();
            }
        }

        /// <summary>
        /// PlotCancelled and PageCancelled pass plain EventArgs because no stage data goes with
        /// them.
        /// </summary>
        [SpecialName]
        protected internal void raise_PlotCancelled(object sender, EventArgs arguments)
        {
            if (m_plotCancelled != null)
            {
                m_plotCancelled(this, arguments);
            }
        }

        public event PageCancelledEventHandler PageCancelled
        {
            add
            {
                IncrementHandlerCount();
                m_pageCancelled = (PageCancelledEventHandler?)Delegate.Combine(m_pageCancelled, value);
            }
            remove
            {
                m_pageCancelled = (PageCancelledEventHandler?)Delegate.Remove(m_pageCancelled, value);
                DecrementHandlerCount();
            }
        }

        [SpecialName]
        protected internal void raise_PageCancelled(object sender, EventArgs arguments)
        {
            if (m_pageCancelled != null)
            {
                m_pageCancelled(this, arguments);
            }
        }
        #endregion
    }
}
#nullable restore

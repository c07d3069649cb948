/*
 * Defines the argument objects passed with publishing events: one before a background job begins,
 * one as a job begins, and one for each sheet. Each stores what its internal constructor receives
 * and exposes it read-only. The two job-level classes also keep a raw native job-info pointer,
 * which a private GetImpObj reinterprets. The parameterless constructors leave every field at its
 * default: null, false or IntPtr.Zero.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.PlottingServices;

namespace Autodesk.AutoCAD.Publishing
{
    public class AboutToBeginBackgroundPublishingEventArgs : EventArgs
    {
        DsdData m_dsddata;
        bool m_jobwillpublishinbackground;
        /// <summary>
        /// Stored as received; nothing in this class owns or frees the memory it points to.
        /// </summary>
        IntPtr m_pPublishBeforeJobInfo;

        internal AboutToBeginBackgroundPublishingEventArgs(DsdData dsddata, IntPtr publishBeforeJobInfo, bool jobwillpublishinbackground)
        {
            m_dsddata = dsddata;
            m_jobwillpublishinbackground = jobwillpublishinbackground;
            m_pPublishBeforeJobInfo = publishBeforeJobInfo;
        }

        internal AboutToBeginBackgroundPublishingEventArgs() { }

        public DsdData DsdData
        {
            get { return m_dsddata; }
        }

        public bool JobWillPublishInBackground
        {
            get { return m_jobwillpublishinbackground; }
        }

        /// <summary>
        /// Reinterprets the stored address without checks; after the parameterless constructor the
        /// address is IntPtr.Zero and yields a null pointer.
        /// </summary>
        private unsafe AcPublishBeforeJobInfo* GetImpObj()
        {
            IntPtr lDSDDataPointer = m_pPublishBeforeJobInfo;
            AcPublishBeforeJobInfo* lImpObj = (AcPublishBeforeJobInfo*)lDSDDataPointer.ToPointer();

            GC.KeepAlive(this);
            return lImpObj;
        }
    }

    public class AboutToBeginPublishingEventArgs : EventArgs
    {
        DsdData m_dsddata;
        PlotLogger m_plotlogger;
        bool m_jobwillpublishinbackground;
        IntPtr m_pPublishBeginJobInfo;

        internal AboutToBeginPublishingEventArgs(DsdData dsddata, IntPtr publishBeginJobInfo, PlotLogger plotlogger, bool jobwillpublishinbackground)
        {
            m_dsddata = dsddata;
            m_plotlogger = plotlogger;
            m_jobwillpublishinbackground = jobwillpublishinbackground;
            m_pPublishBeginJobInfo = publishBeginJobInfo;
        }

        internal AboutToBeginPublishingEventArgs() { }

        public DsdData DsdData
        {
            get { return m_dsddata; }
        }

        public bool JobWillPublishInBackground
        {
            get { return m_jobwillpublishinbackground; }
        }

        public PlotLogger PlotLogger
        {
            get { return m_plotlogger; }
        }

        /// <summary>
        /// Applies the same reinterpretation as in AboutToBeginBackgroundPublishingEventArgs to the
        /// begin-job pointer.
        /// </summary>
        private unsafe AcPublishBeginJobInfo* GetImpObj()
        {
            IntPtr lDSDDataPointer = m_pPublishBeginJobInfo;
            AcPublishBeginJobInfo* lImpObj = (AcPublishBeginJobInfo*)lDSDDataPointer.ToPointer();

            GC.KeepAlive(this);
            return lImpObj;
        }
    }

    public class BeginPublishingSheetEventArgs : EventArgs
    {
        PlotLogger m_plotlogger;
        DsdEntry m_dsdentry;
        String m_uniqueid;

        /// <summary>
        /// Keeps the entry and logger as given, so handlers see the same wrapper objects the caller
        /// passed in.
        /// </summary>
        internal BeginPublishingSheetEventArgs(PlotLogger plotlogger, DsdEntry dsdentry, String uniqueid)
        {
            m_plotlogger = plotlogger;
            m_dsdentry = dsdentry;
            m_uniqueid = uniqueid;
        }

        internal BeginPublishingSheetEventArgs() { }

        public DsdEntry DsdEntry
        {
            get { return m_dsdentry; }
        }

        public String UniqueId
        {
            get { return m_uniqueid; }
        }

        public PlotLogger PlotLogger
        {
            get { return m_plotlogger; }
        }
    }
}

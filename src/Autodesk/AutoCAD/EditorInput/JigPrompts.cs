/*
 * Gives a jig's sampler its ways to read input while dragging. Each acquisition hands the options
 * to the host's jig, takes a string, angle, distance or point sample, and turns the drag status
 * into a typed result. The latest status and result are kept, so when the drag ends the jig
 * reports the result of the last acquisition. Acquisitions need the jig's native object, which
 * exists only while the jig's drag runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed partial class JigPrompts
    {
        /// <summary>
        /// The owning jig. Its native object is fetched on each acquisition, not cached, because a
        /// new one is made for each drag.
        /// </summary>
        private Jig m_jig;
        /// <summary>
        /// Status of the latest acquisition, after Acquired has renumbered any keyword choice.
        /// </summary>
        private AcEdJig.DragStatus m_dragStatus;
        /// <summary>
        /// Result of the latest acquisition; null until the first one.
        /// </summary>
        private PromptResult m_result;

        internal AcEdJig.DragStatus DragStatus
        {
            get { return m_dragStatus; }
        }
        internal PromptResult Result
        {
            get { return m_result; }
        }

        internal JigPrompts(Jig jig)
        {
            m_jig = jig;
        }

        /// <summary>
        /// Each convenience overload builds fresh options from the message and keywords and calls
        /// the overload that takes options.
        /// </summary>
        public PromptResult AcquireString(string messageAndKeywords,
                                          string globalKeywords)
        {
            return AcquireString(new JigPromptStringOptions(messageAndKeywords, globalKeywords));
        }

        public PromptResult AcquireString(string message)
        {
            return AcquireString(new JigPromptStringOptions(message));
        }

        public PromptResult AcquireString()
        {
            return AcquireString(new JigPromptStringOptions());
        }

        public PromptDoubleResult AcquireAngle(string messageAndKeywords,
                                               string globalKeywords)
        {
            return AcquireAngle(new JigPromptAngleOptions(messageAndKeywords, globalKeywords));
        }

        public PromptDoubleResult AcquireAngle(string message)
        {
            return AcquireAngle(new JigPromptAngleOptions(message));
        }

        public PromptDoubleResult AcquireAngle()
        {
            return AcquireAngle(new JigPromptAngleOptions());
        }

        public PromptDoubleResult AcquireDistance(string messageAndKeywords,
                                                  string globalKeywords)
        {
            return AcquireDistance(new JigPromptDistanceOptions(messageAndKeywords, globalKeywords));
        }

        public PromptDoubleResult AcquireDistance(string message)
        {
            return AcquireDistance(new JigPromptDistanceOptions(message));
        }

        public PromptDoubleResult AcquireDistance()
        {
            return AcquireDistance(new JigPromptDistanceOptions());
        }

        public PromptPointResult AcquirePoint(string messageAndKeywords,
                                              string globalKeywords)
        {
            return AcquirePoint(new JigPromptPointOptions(messageAndKeywords, globalKeywords));
        }

        public PromptPointResult AcquirePoint(string message)
        {
            return AcquirePoint(new JigPromptPointOptions(message));
        }

        public PromptPointResult AcquirePoint()
        {
            return AcquirePoint(new JigPromptPointOptions());
        }

        /// <summary>
        /// The options-taking overloads hand the options to the host's jig, take one sample of the
        /// kind asked for (measured from BasePoint only when UseBasePoint is set) and map the drag
        /// status onto the result; the sample's value is kept only for a normal sample.
        /// </summary>
        public unsafe PromptResult AcquireString(JigPromptStringOptions options)
        {
            AcEdJig* jig = m_jig.GetImpObj();
            ProcessJigPrompt(jig, options);
            m_dragStatus = Module1.acedJigAcquireString(jig, out string text);
            return Acquired(options, new PromptResult(), text);
        }

        public unsafe PromptDoubleResult AcquireAngle(JigPromptAngleOptions options)
        {
            return AcquireNumber(options, &Module1.acedJigAcquireAngle);
        }

        public unsafe PromptDoubleResult AcquireDistance(JigPromptDistanceOptions options)
        {
            return AcquireNumber(options, &Module1.acedJigAcquireDist);
        }

        /// <summary>
        /// Angles and distances share this path. They differ only in the host function passed as a
        /// function pointer, which writes the sample into value.
        /// </summary>
        private unsafe PromptDoubleResult AcquireNumber(JigPromptGeometryOptions options, delegate*<AcEdJig*, AcGePoint3d*, double*, AcEdJig.DragStatus> acquire)
        {
            AcEdJig* jig = m_jig.GetImpObj();
            ProcessJigPrompt(jig, options);
            // Converted even when unused, so the pointer below can point at a local.
            AcGePoint3d basePoint = ToNative(options.BasePoint);
            double value;
            m_dragStatus = acquire(jig, options.UseBasePoint ? &basePoint : null, &value);
            return Acquired(options, new PromptDoubleResult(), value);
        }

        public unsafe PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            AcEdJig* jig = m_jig.GetImpObj();
            ProcessJigPrompt(jig, options);
            AcGePoint3d basePoint = ToNative(options.BasePoint);
            AcGePoint3d point;
            m_dragStatus = Module1.acedJigAcquirePoint(jig, options.UseBasePoint ? &basePoint : null, &point);
            return Acquired(options, new PromptPointResult(), new Point3d(point.x, point.y, point.z));
        }

        /// <summary>
        /// The options travel to the host's jig through a wrapper holding a handle to them for the
        /// length of the call.
        /// </summary>
        private static unsafe void ProcessJigPrompt(AcEdJig* jig, JigPromptOptions options)
        {
            // A normal handle keeps options reachable without pinning it. The native wrapper
            // carries the handle as an integer.
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(options);
            try
            {
                JigPromptWrapper wrapper;
                wrapper.m_jig = jig;
                wrapper.m_options = (long)System.Runtime.InteropServices.GCHandle.ToIntPtr(handle);
                Module1.ProcessJigPrompt(&wrapper);
            }
            finally
            {
                // Freed in finally so a throwing host call cannot leak the handle. The handle is
                // invalid once this call returns.
                handle.Free();
            }
        }

        private static AcGePoint3d ToNative(Point3d point)
        {
            return new AcGePoint3d { x = point.X, y = point.Y, z = point.Z };
        }

        /// <summary>
        /// Stores the sample only for a normal status, because other statuses carry no usable
        /// value. Keyword statuses are first turned into positions in the full keyword list, and
        /// then CalculateResult maps them.
        /// </summary>
        private T Acquired<T>(JigPromptOptions options, T result, object value) where T : PromptResult
        {
            if (m_dragStatus == AcEdJig.DragStatus.kNormal)
            {
                result.SetValue(value);
            }
            else if (m_dragStatus > AcEdJig.DragStatus.kNormal)
            {
                // The host numbers the enabled keywords it was handed; CalculateResult numbers them all.
                List<Keyword> keywords = options.Keywords.Cast<Keyword>().ToList();
                // For example, with keywords A, B (disabled) and C, a host status of 2 picks C
                // from the enabled list [A, C]. C sits at index 2 in the full list, so the status
                // becomes 3.
                m_dragStatus = (AcEdJig.DragStatus)(keywords.IndexOf(keywords.FindAll(k => k.Enabled)[(int)m_dragStatus - 1]) + 1);
            }
            options.CalculateResult(m_dragStatus, result);
            // Kept so Jig.DoIt can return it as the drag's result.
            m_result = result;
            GC.KeepAlive(this);
            return result;
        }
    }
}

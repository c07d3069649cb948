/*
 * Base for every jig prompt's options. It holds a cursor shape and input-control flags beside the
 * message and keywords from PromptOptions, and it turns a drag status from the host into a prompt
 * result. Each constructor, and CommonInit, sets the cursor to a crosshair and clears the input
 * controls.
 */
using Autodesk.AutoCAD.Internal;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AutoCAD.EditorInput
{
    public abstract class JigPromptOptions : PromptOptions
    {
        private CursorType m_cursorType;
        private UserInputControls m_uic;

        protected internal JigPromptOptions(string messageAndKeywords, string globalKeywords)
            : base(messageAndKeywords, globalKeywords)
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = default(UserInputControls);
        }

        protected internal JigPromptOptions(string message)
            : base(message)
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = default(UserInputControls);
        }

        protected internal JigPromptOptions() : base("")
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = default(UserInputControls);
        }

        /// <summary>
        /// Repeats the constructors' reset so the cursor and input controls can be returned to
        /// their defaults later.
        /// </summary>
        protected internal void CommonInit()
        {
            m_cursorType = CursorType.Crosshair;
            m_uic = default(UserInputControls);
        }

        protected internal void CalculateResult(AcEdJig.DragStatus status, PromptResult result)
        {
            // Statuses above kNormal are keyword choices numbered from one. For example, a status
            // whose integer value is 3 selects Keywords[2], and the result carries that keyword's
            // global name.
            if (status > AcEdJig.DragStatus.kNormal)
            {
                result.SetStatus(PromptStatus.Keyword);
                int iIndex = (int)status - 1;
                // An index beyond the keyword list would fail here, or when indexing just below.
                DebugUtil.Assert(Keywords.Count > iIndex);
                KeywordCollection keywords = Keywords;
                result.SetStringResult(keywords[iIndex].GlobalName);
            }
            else if (status == AcEdJig.DragStatus.kModeless)
            {
                result.SetStatus(PromptStatus.Modeless);
            }
            else if (status == AcEdJig.DragStatus.kCancel)
            {
                result.SetStatus(PromptStatus.Cancel);
            }
            else if (status == AcEdJig.DragStatus.kNull)
            {
                // An empty response is resolved in this order: the default value, then the default
                // keyword, and otherwise None.
                if (UseDefaultValue)
                {
                    result.SetStatus(PromptStatus.OK);
                    result.SetValue(DefaultValueWorker);
                }
                else if (HasDefaultKeyword)
                {
                    result.SetStatus(PromptStatus.Keyword);
                    result.SetStringResult(Keywords.Default);
                }
                else
                {
                    result.SetStatus(PromptStatus.None);
                }
            }
            else if (status == AcEdJig.DragStatus.kNormal)
            {
                result.SetStatus(PromptStatus.OK);
            }
            else
            {
                result.SetStatus(PromptStatus.Other);
            }
            // Keeps this options object from being collected before this point.
            GC.KeepAlive(this);
        }


        public CursorType Cursor
        {
            get { return m_cursorType; }
            set { m_cursorType = value; }
        }

        public UserInputControls UserInputControls
        {
            get { return m_uic; }
            set { m_uic = value; }
        }
    }
}

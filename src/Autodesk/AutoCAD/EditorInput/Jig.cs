using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Managed wrapper over the native jig object.
    /// </summary>
    [Wrapper("AcEdJig")]
    public abstract unsafe class Jig
    {
        /// <summary>
        /// Native implementation pointer; created for a drag and freed when it ends, null between.
        /// </summary>
        private AcEdJig* m_pImp;
        private JigPrompts m_prompt;

        /// <summary>
        /// Called during dragging to read input through the prompts and report whether the preview
        /// needs redrawing.
        /// </summary>
        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);

        /// <summary>
        /// Each subclass supplies the native jig it wraps.
        /// </summary>
        private protected abstract AcMgJig* CreateImpJig();

        internal AcEdJig* GetImpObj()
        {
            return m_pImp;
        }

        /// <summary>
        /// Runs the host's drag on a native jig made for it. The result is that of the last
        /// acquisition, cancelled when the sampler cancelled the drag.
        /// </summary>
        internal PromptResult DoIt()
        {
            m_pImp = (AcEdJig*)CreateImpJig();
            try
            {
                AcEdJig.DragStatus status = Module1.acedJigDrag(m_pImp);
                PromptResult result = Prompts.Result;
                if (status == AcEdJig.DragStatus.kCancel)
                {
                    result.SetStatus(PromptStatus.Cancel);
                }
                return result;
            }
            finally
            {
                Module1.FreeJig((AcMgJig*)m_pImp);
                m_pImp = null;
            }
        }

        /// <summary>
        /// Created on first use and then reused, so every sample shares one prompts object.
        /// </summary>
        internal JigPrompts Prompts
        {
            get
            {
                if (m_prompt == null)
                {
                    m_prompt = new JigPrompts(this);
                }
                return m_prompt;
            }
        }

        private protected Jig()
        {
            m_pImp = null;
            m_prompt = null;
        }

        /// <summary>
        /// Returns no dynamic dimensions unless overridden.
        /// </summary>
        protected internal virtual DynamicDimensionDataCollection GetDynamicDimensionData(double dimScale)
        {
            return null;
        }

        /// <summary>
        /// Does nothing unless overridden; a subclass reacts here to edited dimension values.
        /// </summary>
        protected internal virtual void OnDimensionValueChanged(DynamicDimensionChangedEventArgs e)
        {
        }
    }
}

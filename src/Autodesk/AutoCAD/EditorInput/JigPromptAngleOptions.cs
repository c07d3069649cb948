namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Angle prompt options; the default can be set but not read back.
    /// </summary>
    public sealed class JigPromptAngleOptions : JigPromptGeometryOptions
    {
        public double DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

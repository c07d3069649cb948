namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Distance prompt options; the default can be set but not read back.
    /// </summary>
    public sealed class JigPromptDistanceOptions : JigPromptGeometryOptions
    {
        public double DefaultValue
        {
            set { DefaultValueWorker = value; }
        }
    }
}

using Autodesk.AutoCAD.GraphicsSystem;

namespace Autodesk.AutoCAD.GraphicsSystem
{
    /// <summary>
    /// Represents the ConfigWasModified callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void ConfigWasModifiedEventHandler(object sender, 
		System.EventArgs e);
		
    
    /// <summary>
    /// Represents the GsToBeUnloaded callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void GsToBeUnloadedEventHandler(object sender, 
		System.EventArgs e);
		
    
    /// <summary>
    /// Line types (these corrospond to HPLPAT values) that may be assigned
    /// to subentity traits.
    /// </summary>
    public enum LinePattern
    {
        /// <summary>
        /// Solid through SparseDot run 0 to 16 without gaps.
        /// </summary>
        Solid = 0,
        Dashed = 1,
        Dotted = 2,
        DashDot = 3,
        ShortDash = 4,
        MediumDash = 5,
        LongDash = 6,
        DoubleShortDash = 7,
        DoubleMediumDash = 8,
        DoubleLongDash = 9,
        MediumLongDash = 10,
        MediumDashShortDashShortDash = 11,
        LongDashShortDash = 12,
        LongDashDotDot = 13,
        LongDashDot = 14,
        MediumDashDotShortDashDot = 15,
        SparseDot = 16,

        /// <summary>
        /// DefaultLinePattern aliases Dotted (2), not Solid (0), so ToString on 2 may return either
        /// name, while default(LinePattern) is Solid.
        /// </summary>
        DefaultLinePattern = 2
    }

    /// <summary>
    /// Represents the ViewToBeDestroyed callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void ViewToBeDestroyedEventHandler(object sender, 
		ViewEventArgs e);
		
    
    /// <summary>
    /// Takes ViewUpdateEventArgs like ViewWasUpdatedEventHandler, unlike the create and destroy
    /// handlers, which take ViewEventArgs.
    /// </summary>
    public delegate void ViewToBeUpdatedEventHandler(object sender, 
		ViewUpdateEventArgs e);
        
    /// <summary>
    /// The flags describing why AutoCAD is updating the <see cref="View"/>. 
    /// </summary>
    [System.Flags(), Autodesk.AutoCAD.Runtime.WrapperAttribute("AcGsReactor::ViewUpdateFlags")]
    public enum ViewUpdateFlags
    {
        /// <summary>
        /// CameraChanged is the only flag, so 0 has no name and means no listed reason is set.
        /// </summary>
        CameraChanged = 1  
    }

    /// <summary>
    /// Represents the ViewWasCreated callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void ViewWasCreatedEventHandler(object sender, ViewEventArgs e);
		
    
    public delegate void ViewWasUpdatedEventHandler(object sender, 
		ViewUpdateEventArgs e);
		
}

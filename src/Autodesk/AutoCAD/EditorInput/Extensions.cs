using Autodesk.AutoCAD.EditorInput;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Represents keywords that should be considered valid in selection in addition
    /// to the selection option keywords.
    /// </summary>
    public enum AddedKeywords
    {
		/// <summary>
		/// Add the "LAst", "ALL" and "PRevious" keywords.
		/// </summary>
        LastAllPrevious = 0x1,

		/// <summary>
		/// Add the "PIckImplied" keyword.
		/// </summary>
        PickImplied = 0x2,
        
		/// <summary>
		/// Add the "ALL" keyword.
		/// </summary>
		All = 0x4,
        
		/// <summary>
		/// Add the "WIndow", "CRossing", "BOx", "WPolygon" and "CPolygon"
		/// keywords.
		/// </summary>
		WindowCrossingBoxWPolygonCPolygon = 0x8,
        
		/// <summary>
		/// Add the "MUltiple" keyword.
		/// </summary>
		Multiple = 0x10,
        
		/// <summary>
		/// Add the "CP" keyword as an alias for "CPolygon".
		/// </summary>
		CrossingCPolygon = 0x20,

        
        /// <summary>
        /// Fence has the bit 0x40, the same as SubtractedKeywords.Fence. Most same-named members
        /// share a bit across the two enums, but this enum has no [Flags], so OR-ed values print as
        /// numbers.
        /// </summary>
        Fence = 0x40,

		/// <summary>
		/// Add the "LAst" keyword.
		/// </summary>
		Last = 0x80,
        
		/// <summary>
		/// Add the "PRevious" keyword.
		/// </summary>
		Previous = 0x100,
        
		/// <summary>
		/// Add the "WP" as an alias for "WPolygon".
		/// </summary>
		WindowWPolygon = 0x200,
        
		/// <summary>
		/// Add the "Group" keyword.
		/// </summary>
		Group = 0x400,

    }

    /// <summary>
    /// Represents the types of cursors.
    /// </summary>
    public enum CursorType
    {
        /// <summary>
        /// NoSpecialCursor is -1, so default(CursorType) is Crosshair (0), not "no special cursor";
        /// set -1 explicitly when no special cursor is wanted.
        /// </summary>
        NoSpecialCursor = -1,

        Crosshair = 0,
        RectangularCursor = 1,
        RubberBand = 2,
        NotRotated = 3,
        TargetBox = 4,
        RotatedCrosshair = 5,
        CrosshairNoRotate = 6,
        Invisible = 7,
        EntitySelect = 8,
        Parallelogram = 9,
        EntitySelectNoPerspective = 10,
        /// <summary>
        /// Apart from -1, the values run 0 to 11 without gaps, so a range check of -1 plus 0..11
        /// covers every member.
        /// </summary>
        PickfirstOrGrips = 11
    }

    /// <summary>
    /// The event callback for <xref href="Autodesk.AutoCAD.EditorInput.Editor.DeviceInput" />.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void DeviceInputEventHandler(
							   object sender, DeviceInputEventArgs e);
	
    /// <summary>
    /// The callback for dynamic dragging operations.
    /// </summary>
    /// <param name="current">The current point.</param>
    /// <param name="xform">The transformation.</param>
    public delegate SamplerStatus DragCallback(Point3d current, [In][Out] ref Matrix3d xform);


    /// <summary>
    /// Represents the types of cursors available during dynamic drags.
    /// </summary>
    public enum DragCursor
    { 
        /// <summary>
        /// Indicates to use the current type (the default).
        /// </summary>
        Normal=0,

        /// <summary>
        /// Specifies no cursor.
        /// </summary>
        None=1, 
        
        /// <summary>
        /// Indicates the selection (pick box) cursor. 
        /// </summary>
        Selection=2
    };

    /// <summary>
    /// Represents the callback when dragging ends.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void DraggingEndedEventHandler(object sender, DraggingEndedEventArgs e);
	
    /// <summary>
    /// Represents the callback when dragging.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void DraggingEventHandler(object sender, DraggingEventArgs e);

	/// <summary>
	/// The point filter event handler.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The <see cref="PointFilterEventArgs"/>.</param>
	public delegate void PointFilterEventHandler(object sender, PointFilterEventArgs e);


            
	/// <summary>
	/// The flags specifying object snap overrides.
	/// </summary>
  	[Flags]
    public enum ObjectSnapMasks
    {
        /// <summary>
        /// Abbreviated ENDpoint.
        /// </summary>
        End=1,
        /// <summary>
        /// Abbreviated MIDpoint.
        /// </summary>
        Middle=2,
        /// <summary>
        /// Abbreviated CENter.
        /// </summary>
        Center=4,
        /// <summary>
        /// Abbreviated NODe.
        /// </summary>
        Node=8,
        /// <summary>
        /// Abbreviated QUAdrant.
        /// </summary>
        Quadrant=16,
        /// <summary>
        /// Abbreviated INTersection.
        /// </summary>
        Intersection=32,
        /// <summary>
        /// Abbreviated INSertion.
        /// </summary>
        Insertion=64,
        /// <summary>
        /// Abbreviated PERpendicular.
        /// </summary>
        Perpendicular=128,
        /// <summary>
        /// Abbreviated TANgent.
        /// </summary>
        Tangent=256,
        /// <summary>
        /// Abbreviated NEArest.
        /// </summary>
        Near=512,
        /// <summary>
        /// Abbreviated QUIck.
        /// </summary>
        Quick=1024,
        /// <summary>
        /// Abbreviated APParent.
        /// </summary>
        ApparentIntersection=2048,
        /// <summary>
        /// Immediate - ApparentIntersection ('apparent intersection')
        /// 'Immediate' is available for AutoLISP osnap handling, but not as
        /// an AutoCAD 'keyword'. It is expected to be used as a source of greater
        /// search accuracy for apparent intersections. Unpredictable results may occur if
        /// used in conjunction with other OSnap filters. 
        /// </summary>
        Immediate=65536,
        /// <summary>
        /// AllowTangent through NoneOverride are bits 17 to 21, above Immediate (bit 16); bits 12
        /// to 15 have no member, so the masks are not contiguous.
        /// </summary>
        AllowTangent=131072,
        DisablePerpendicular=262144,
        /// <summary>
        /// The enum is [Flags], so nothing in the type stops RelativeCartesian and RelativePolar
        /// from being set together.
        /// </summary>
        RelativeCartesian=524288,
        RelativePolar=1048576,
        /// <summary>
        /// Abbreviated NON.
        /// </summary>
        NoneOverride=2097152,
    }

	/// <summary>
	/// The kind of pick point.
	/// </summary>
	public enum PickPointKind
    {
        // infinite
        /// <summary>
        /// An infinite line.
        /// </summary>
        InfiniteLine,
        // semi-infinite
        /// <summary>
        /// A ray.
        /// </summary>
        Ray,
        // finite           
        /// <summary>
        /// A line segment.
        /// </summary>
        LineSegment
    }

	#region comments
	/// <summary>
	/// These bits provide more detailed information on how the
	/// current point_data_ struct was generated.
	/// </summary>
	#endregion
	[Flags]
	public enum PointHistoryBits
	{
		/// <summary>
		/// If set, the point was generated by a tablet.
		/// </summary>
		Tablet					= 1,

		/// <summary>
		/// If set, this value was not generated by a digitizer, but 
		/// rather was generated by a command line input which had
		/// been traditionally processed as point.
		/// </summary>
		NotDigitizer				= 1 << 1,

		/// <summary>
		/// LastPoint is 1 &lt;&lt; 2 = 0x4.
		/// </summary>
		LastPoint				= 1 << 2,

		/// <summary>
		/// The point is from a grip selection.
		/// </summary>
		Gripped					= 1 << 3,

		/// <summary>
		/// The point is snapped to grid.
		/// </summary>
		CartSnapped				= 1 << 4,

		/// <summary>
		/// Ortho is 1 &lt;&lt; 5 = 0x20. The single-bit members stop at 1 &lt;&lt; 12 (0x1000) and
		/// skip 1 &lt;&lt; 9. Bits 13 to 15 then form the pick field under PickMask, and
		/// independent flags resume at 0x10000.
		/// </summary>
		Ortho					= 1 << 5,

		/// <summary>
		/// This is usually a temporary bit which sets to an osnap
		/// point which is still at an advantage. This one is set only
		/// when the head of the temporary queue is affected by the sequence
		/// of intersection finding and object osnapping criteria.
		/// </summary>
		CyclingPoint				= 1 << 6,

		/// <summary>
		/// The point is osnapped.
		/// </summary>
		ObjectSnapped				= 1 << 7,

		/// <summary>
		/// The point was influenced by a polar angle.
		/// </summary>
		PolarAngle				= 1 << 8,

		/// <summary>
		/// This is set for situation where a specific
		/// pick is being used to select another coordinate
		/// based off an entity, one example being the
		/// view twist command.
		/// </summary>
		Aligned					= 1 << 10,

		/// <summary>
		/// This bit is turned on prior to the first call
		/// the user programs filter_func_ and is turned
		/// off at the last call of that filter. While
		/// this bit is on, the user should not expect to
		/// see AutoCAD perform any graphical or screen updates.
		/// </summary>
		AppFiltered				= 1 << 11,

		/// <summary>
		/// If set, the point was "picked" but not a select pick.
		/// </summary>
		ForcedPick				= 1 << 12, 

		/// <summary>
		/// A mask for the type of pick that was done.
		/// </summary>
		PickMask				= 0xE000,

		/// <summary>
		/// The point was not a pick.
		/// </summary>
		DidNotPick				= 0,

		/// <summary>
		/// The pick kind is a field under PickMask (0xE000), so test it with (bits &amp; PickMask)
		/// == UsedPickBox. HasFlag(DidNotPick) is always true because DidNotPick is 0, and a value
		/// with both UsedPickBox and PickAborted set equals neither once masked.
		/// </summary>
		UsedPickBox			= 0x2000,

		/// <summary>
		/// The point was a pick on an object snap.
		/// </summary>
		UsedObjectSnapBox	= 0x4000,

		/// <summary>
		/// The command was aborted while the point was set.
		/// </summary>
		PickAborted			= 0x8000,

		/// <summary>
		/// XPending is 1 &lt;&lt; 16, the first bit above the pick field, so it never overlaps
		/// PickMask.
		/// </summary>
		XPending				= 0x10000,

		YPending				= 0x20000,

		ZPending				= 0x40000,

		/// <summary>
		/// HasFlag(CoordinatePending) is true only when all three pending bits are set (0x70000);
		/// (bits &amp; CoordinatePending) != 0 is true when any one of them is.
		/// </summary>
		CoordinatePending	= XPending | YPending | ZPending, // 0x70000

		/// <summary>
		/// This bit should how a keyboard entry was done for the
		/// point.
		/// </summary>
		FromKeyboard			= 0x80000,

		/// <summary>
		/// If this bit is set, then the point is not to be considered
		/// as a commandline input used for interactribe selection.
		/// The motivations are that the user or program is allowed
		/// to set arbitrary points that do not involve interactive
		/// digitization. If the point data is fed into the ed_ptinput
		/// function, this bit must be set before invoking the function.
		/// If the field is not correctly set then the command line point
		/// value will be eliminated as a potential PickFirst selection
		/// point (i.e. pickfirst_.(it can influence the CUI strings @C and @P) only, not filters).
		/// </summary>
		NotInteractive		= 0x100000
     };

    /// <summary>
    /// The event callback for <see cref="PointInputEventArgs"/>.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void PointInputEventHandler(object sender, PointInputEventArgs e);   
    /// <summary>
    /// The event callback for <see cref="PointMonitorEventArgs"/>.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void PointMonitorEventHandler(
					object sender, PointMonitorEventArgs e);

    #region Estd_prp_ angle options event

	/// <summary>
	/// The <see cref="PromptAngleOptions"/> callback.
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The arguments.</param>
	public delegate void PromptAngleOptionsEventHandler (
						   object sender, 
						   PromptAngleOptionsEventArgs e);
    #endregion
    #region Edist_prp_ distance options event
	/// <summary>
	/// The <see cref="PromptDistanceOptions"/> callback.
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The arguments.</param>
	public delegate void PromptDistanceOptionsEventHandler (
						   object sender, 
						   PromptDistanceOptionsEventArgs e);
    #endregion
    #region Estd_prp_ double options event

	/// <summary>
	/// The <see cref="PromptDoubleOptions"/> callback.
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The arguments.</param>
	public delegate void PromptDoubleOptionsEventHandler(
						   object sender, 
						   PromptDoubleOptionsEventArgs e);
    #endregion
    #region Estd_prp_ double results event

	/// <summary>
	/// The double results prompt callback.
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The arguments.</param>
	public delegate void PromptDoubleResultEventHandler(
						   object sender, 
						   PromptDoubleResultEventArgs e);
    #endregion

	/// <summary>
	/// Represents status values returned by prompt calls.
	/// </summary>
	public enum PromptStatus {
		/// <summary>
		/// The state of the Ctrl-C keystoke.
		/// </summary>
		Cancel	= -5002,
		/// <summary>
		/// No prompt made. 
		/// </summary>
		None	= 5000,
		/// <summary>
		/// The prompt failed.
		/// </summary>
		Error	= -5001,
		/// <summary>
		/// The user hit ESC and selected a keyword.
		/// </summary>
		Keyword	= -5005,
		/// <summary>
		/// The prompt succeed.
		/// </summary>
		OK=		5100,
		/// <summary>
		/// Returned if <see cref="SelectionOptions.IsSimulated"/>is true.
		/// </summary>
		Modeless = 5027,
		/// <summary>
		/// Modal selection other.
		/// </summary>
		Other	= 5028,
	}
    #region Entity options event queries

	/// <summary>
	/// The event for <see cref="PromptEntityOptions"/>
	/// </summary>
	/// <param name="sender">The sender</param>
	/// <param name="e">The PromptEntityOptionsEventArgs</param>
	public delegate void PromptEntityOptionsEventHandler(
						   object sender, 
						   PromptEntityOptionsEventArgs e);
    #endregion
    #region Estd_prp_ entity results event
	/// <summary>
	/// The event signature for <see cref="PromptEntityResult"/>
	/// </summary>
	/// <param name="sender">The sender</param>
	/// <param name="e">The PromptEntityResultEventArgs</param>
	public delegate void PromptEntityResultEventHandler(
						   object sender, 
						   PromptEntityResultEventArgs e);
    #endregion
    /// <summary>
    /// Represents the callback when entity selection ending.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void PromptForEntityEndingEventHandler(
							   object sender, 
							   PromptForEntityEndingEventArgs e);
    #region Selection ending event
	/// <summary>
	/// The PromptSelectionResult supplies the SelectionSet
	/// </summary>
	public delegate void PromptForSelectionEndingEventHandler(
		object sender, 
		PromptForSelectionEndingEventArgs e);
    #endregion
    #region Eint_ integer options event
	/// <summary>
	/// The callback for <see cref="PromptIntegerOptions"/>.
	/// </summary>
	/// <param name="sender">The sender object.</param>
	/// <param name="e">The state of the prompt.</param>
	public delegate void PromptIntegerOptionsEventHandler(
						   object sender, 
						   PromptIntegerOptionsEventArgs e);
    #endregion
    #region Eint_ integer results event
	/// <summary>
	/// The callback for <see cref="PromptIntegerResult"/>.
	/// </summary>
	/// <param name="sender">The sender object.</param>
	/// <param name="e">The results of the prompt.</param>
	public delegate void PromptIntegerResultEventHandler(
						   object sender, 
						   PromptIntegerResultEventArgs e);
    #endregion
    #region keyword options event

	/// <summary>
	/// The event callback for <see cref="PromptKeywordOptions"/>
	/// </summary>
	/// <param name="sender">The sender</param>
	/// <param name="e">The PromptKeywordOptionsEventArgs</param>
	public delegate void PromptKeywordOptionsEventHandler(
						   object sender, 
						   PromptKeywordOptionsEventArgs e);
    #endregion
    #region Nested options event queries
	/// <summary>
	/// The event 
	/// </summary>
	public delegate void PromptNestedEntityOptionsEventHandler(
							   object sender, 
							   PromptNestedEntityOptionsEventArgs e);
    #endregion
    #region  enst_prp_ nested entity results event
	/// <summary>
	/// The event
	/// </summary>
	public delegate void PromptNestedEntityResultEventHandler(
							   object sender, 
							   PromptNestedEntityResultEventArgs e);
    #endregion
    #region estd_rp_ point options event

	/// <summary>
	/// The <see cref="PromptPointOptions"/> prompt callback.
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The <see cref="PromptPointOptionsEventArgs"/>.</param>
	public delegate void PromptPointOptionsEventHandler(
						   object sender, 
						   PromptPointOptionsEventArgs e);
    #endregion
    #region estd_rp_ point results event
	/// <summary>
	/// The prompt callback for <see cref="PromptPointResult"/>
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The <see cref="PromptPointResultEventArgs"/>.</param>
	public delegate void PromptPointResultEventHandler(
						   object sender, 
						   PromptPointResultEventArgs e);
    #endregion

	#region Estd_prp_ sel_opts_ event
	/// <summary>
	/// The prompt callback for <see cref="PromptSelectionOptions"/>
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The <see cref="PromptSelectionOptionsEventArgs"/>.</param>
	public delegate void PromptSelectionOptionsEventHandler(
		object sender, 
		PromptSelectionOptionsEventArgs e);
	#endregion

	#region estd_rp_ sel_res_ event
	/// <summary>
	/// The prompt callback for <see cref="PromptSelectionResult"/>
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The <see cref="PromptSelectionResultEventArgs"/></param>
    public delegate void PromptSelectionResultEventHandler(
		object sender, 
		PromptSelectionResultEventArgs e);
	#endregion
    
    #region ead_prp_ string options
	/// <summary>
	/// The prompt callback for <see cref="PromptStringOptions"/>
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The <see cref="PromptStringOptionsEventArgs"/></param>
	public delegate void PromptStringOptionsEventHandler(
						   object sender, 
						   PromptStringOptionsEventArgs e);
    #endregion
    #region estd_rp_ string results event
	/// <summary>
	/// The prompt callback for <see cref="PromptStringResult"/>
	/// </summary>
	/// <param name="sender">The calling object.</param>
	/// <param name="e">The <see cref="PromptStringResultEventArgs"/></param>
	public delegate void PromptStringResultEventHandler(
						   object sender, 
						   PromptStringResultEventArgs e);
    #endregion

    /// <summary>
    /// Represents the rollover callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void RolloverEventHandler(
                           object sender,
                           RolloverEventArgs e);

    /// <summary>
    /// Represents the result of a sampler call.
    /// </summary>
    public enum SamplerStatus
	{
        /// <summary>
        /// Transformation continues with new view matrix.
        /// </summary>
        OK=0,

        /// <summary>
        /// Returned if the mouse has not moved since the last call to the sampler
        /// function and there has not been a keyword input.
        /// </summary>
        NoChange=1,

        /// <summary>
        /// Indicates that the dragging operation is aborted.
        /// </summary>
        Cancel=2
    };


    /// <summary>
    /// Represents the event signature callback for SelectionAdded.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void SelectionAddedEventHandler(
							   object sender, 
							   SelectionAddedEventArgs e);
    
	/// <summary>
	/// This is a [Flags] set in which every member except Normal is one bit, from 0x1 to 0x200.
	/// </summary>
	[Flags]
    public enum SelectionFlags
    {
        /// <summary>
        /// Normal is 0, the empty set; HasFlag(Normal) is always true, so test for it by comparing
        /// the whole value with 0.
        /// </summary>
        Normal=0,
        PickPoints=1,
        Duplicates=2,
        NestedEntities=4,
        SubEntities=8,
        SinglePick=16,
        PickfirstSet=32,
        PreviousSet=64,
        SubSelection=128,
        Undo=256,
        /// <summary>
        /// FailedPickAuto is the highest bit, so all flags OR-ed give 1 + 2 + ... + 512 = 0x3FF.
        /// </summary>
        FailedPickAuto=512
    };
    
    /// <summary>
    /// Identifies the method used to select the entity or selection set.
    /// </summary>
    public enum SelectionMethod
    {
		/// <summary>
		/// The selection is unavailable.
		/// </summary>
		Unavailable = -1,
		/// <summary>
        /// No selection.
        /// </summary>
        NonGraphical=0,
		/// <summary>
		/// A point was selected wth the picker.
		/// </summary>
        PickPoint=1,
		/// <summary>
		/// A window was used to select.
		/// </summary>
        Window=2,
		/// <summary>
		/// A cossing region was used to select.
		/// </summary>
        Crossing=3,

		/// <summary>
		/// A fence was drawn to select.
		/// </summary>
		Fence	 = 4,
        
		/// <summary>
		/// The selection is a subentity.
		/// </summary>
		SubEntity=5
    };

    /// <summary>
    /// The <see cref="Editor"/>'s selection modes.
    /// </summary>
    public enum SelectionMode
    {
		/// <summary>
		/// To be used with a lower right to upper left selection.
		/// </summary>
		Window=1, 
		/// <summary>
		/// To be used with a upper right to lower left selection.
		/// </summary>
        Crossing=2,
		/// <summary>
		/// Not supported.
		/// </summary>
        Box=3,
		/// <summary>
		/// Selects the last entity created.
		/// </summary>
        Last=4, 
		/// <summary>
		/// Returns the entity or pick point for the topmost entity visibly under the cursor.
		/// </summary>
        Entity=5, 
		/// <summary>
		/// To be used to select all the entities currently on the space of the selection set.
		/// </summary>
        All=6, 
		/// <summary>
		/// Pick a selection fence. Requires that you have specified the fence points.
		/// </summary>
        FencePolyline=7, 
		/// <summary>
		/// To be used to crop a selection reagion.
		/// </summary>
        CrossingPolygon=8, 
		/// <summary>
		/// To be used to crop a selection reagion.
		/// </summary>
        WindowPolygon=9, 
        /// <summary>
        /// The values run 1 to 15 with no zero member, so default(SelectionMode) is 0 and matches
        /// no named mode.
        /// </summary>
        Pick=10, 
        Every=11, 
        Extents=12, 
        Group=13, 
        Previous=14, 
        Multiple=15
    };
    
    /// <summary>
    /// The event signature callback for EntityRemoved.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void SelectionRemovedEventHandler(
							   object sender, 
							   SelectionRemovedEventArgs e);
    
    /// <summary>
    /// The event signature callback for SelectionTextInput.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void SelectionTextInputEventHandler(
							   object sender, 
							   SelectionTextInputEventArgs e);

    #region Ersr_epn_ keywords enum
	/// <summary>
	/// Represents keyword that should be considered invalid in selection.
	/// </summary>
    public enum SubtractedKeywords
    {
		/// <summary>
		/// Not marked [Flags], although each value is one bit, so OR-ed combinations print as
		/// numbers. The bits line up with AddedKeywords for most names, but 0x1 and 0x8 name
		/// different keyword sets in the two enums.
		/// </summary>
		LastAllGroupPrevious = 0x1,
		PickImplied = 0x2,
		All = 0x4,
		BoxAuto = 0x8,
		Multiple = 0x10,
		CrossingCPolygon = 0x20,
		Fence = 0x40,
		Last = 0x80,
		Previous = 0x100,
		WindowWPolygon = 0x200,
		Group = 0x400,
		/// <summary>
		/// AddRemove (0x800) has no counterpart in AddedKeywords, whose highest bit is Group
		/// (0x400).
		/// </summary>
		AddRemove = 0x800
    }
    #endregion


    /// <summary>
    /// Represents user input controls that can be applied to certain prompts.
    /// </summary>
    [Flags]
    public enum UserInputControls {
        /// <summary>
        /// The input is governed by the state of Ortho mode.
        /// </summary>
        GovernedByOrthoMode = 0x1,
        /// <summary>
        /// A null entry is accepted in response to the prompt.
        /// </summary>
        NullResponseAccepted = 0x2,
        /// <summary>
        /// If the prompt was terminated with Ctrl-C, then do not print "*Cancel*"
        /// </summary>
        DoNotEchoCancelForCtrlC = 0x4,
        /// <summary>
        /// Do not update the "current point" of the Editor.
        /// </summary>
        DoNotUpdateLastPoint = 0x8,
        /// <summary>
        /// Do not may on GETPOINT against the world-volume and
        /// clipping volumes.
        /// </summary>
        NoDwgLimitsChecking = 0x10,
        /// <summary>
        /// Do not accept zero as a valid response.
        /// </summary>
        NoZeroResponseAccepted = 0x20,
        /// <summary>
        /// Do not accept a negative number as a valid response.
        /// </summary>
        NoNegativeResponseAccepted = 0x40,
        /// <summary>
        /// Accept 3d point input.
        /// </summary>
        Accept3dCoordinates = 0x80,
        /// <summary>
        /// Accept a mouse-up event as valid input.
        /// </summary>
        AcceptMouseUpAsPoint = 0x100,
        /// <summary>
        /// A blank response to the prompt is acceptedas valid input.
        /// </summary>
        AnyBlankTerminatesInput = 0x200,
        /// <summary>
        /// A blank response to the prompt terminates input.
        /// </summary>
        InitialBlankTerminatesInput = 0x400,
        /// <summary>
        /// Any input string is accepted and buffered as input.
        /// </summary>
        AcceptOtherInputString = 0x800,
        /// <summary>
        /// Derive point-acceptable information.
        /// </summary>
        GovernedByUCSDetect = 0x1000,
        /// <summary>
        /// Prevent orthogonal selection in the Z direction depending on
        /// the UCSFOLLOW system variable's runtime setting.
        /// </summary>
        NoZDirectionOrtho = 0x2000,

        /// <summary>
        /// Use the BasePoint elevation in addition to the OSMODE to
        /// detect the point.
        /// </summary>
        UseBasePointElevation = 0x8000
    }
}

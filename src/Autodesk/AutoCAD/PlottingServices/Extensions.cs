using System;
using System.Linq;

namespace Autodesk.AutoCAD.PlottingServices
{
    /// <summary>
    /// Provides a set of enumerated values representing the possible return values of
    /// the Application.Status property.
    /// </summary>
    public enum AppPlotStatus
    {
        /// <summary>
        /// Returned from Application.Status when DWF has been plotted, but
        /// is not complete yet.
        /// </summary>
        DwfFilePlotted  = -3,

        /// <summary>
        /// Returned from Application.Status while an application is plotting.
        /// </summary>
        PlottingMessage = -2,

        /// <summary>
        /// Returned from Application.Status before any plotting is performed.
        /// </summary>
        NoPlotYet       = -1,

        /// <summary>
        /// Specifies that a call to Application.PlotDocument() is starting.
        /// </summary>
        PlotStart       = 0,

        /// <summary>
        /// Specifies that a call to Application.PlotDocument() completed and the plot
        /// log should be viewed.
        /// </summary>
        ViewPlotLog     = 1,

        /// <summary>
        /// Specifies that a call to Application.PlotDocument() completed successfully.
        /// </summary>
        PlotSuccessful  = 2,

        /// <summary>
        /// Specifies that a call to Application.PlotDocument() completed, but there
        /// were errors.
        /// </summary>
        PlotHadErrors   = 3,

        /// <summary>
        /// Specifies that a call to Application.PlotDocument() completed, but there
        /// was a system error.
        /// </summary>
        PlotHadSystemError      = 4       
    }

    /// <summary>
    /// Represents the BeginDocument callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void BeginDocumentEventHandler (
		object sender,
		BeginDocumentEventArgs e
	);

    /// <summary>
    /// Represents the BeginPage callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void BeginPageEventHandler (
		object sender, 
		BeginPageEventArgs e
	);

    /// <summary>
    /// Represents the BeginPlot callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void BeginPlotEventHandler (
		object sender,
		BeginPlotEventArgs e
	);

    /// <summary>
    /// Returns information about which device configurations are possible
    /// to create. You cannot do "MustCreatePC3" and "MustBePMP" for the same
    /// paper size.
    /// 
    /// Sure there are extra constants for for grins, but these values are 
    /// critical for decent dialog design when modelessly obtaining new paper 
    /// sizes:
    /// 
    /// MustCreatePC3 + MustBePMP - Create the custom size in both PC3 and PMP.
    /// 
    /// RotationRequired - Rotate Width and Height to get custom size.
    /// 
    /// Possible - Create the PC3 and PMP files. Custom size is created ready to
    /// use.
    /// </summary>
    [Flags]
    public enum CustomSizeResults
    {
        /// <summary>
        /// Possible is 0, the empty set, so HasFlag(Possible) is always true; check for it by
        /// comparing the whole value with 0.
        /// </summary>
        Possible = 0,
        MustCreatePC3 = 0x01,
        RotationRequired = 0x02,
        PC3DirReadOnly = 0x04,
        PmpDirReadOnly = 0x08,
        PmpDirMissing = 0x10,
        UnknownErrPmpDir = 0x20,
        PC3FileReadOnly = 0x40,
        SizeTooBig = 0x80,
        Exception = 0x100,
        UnknownErrPC3File = 0x200,
        UnknownErrPmpFile = 0x400,
        PmpFileReadOnly = 0x800,
        WidthAndHeightMustBePositive = 0x1000,
        DeviceLoadFailed = 0x2000
    }

    /// <summary>
    /// Provides a set of enumerated values representing the possible 
    /// values of the Device.Type property.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// SystemPrinter, PC3File and OneOffConfig take 0, 1 and 2 implicitly, so
        /// default(DeviceType) is SystemPrinter, not Uninitialized (-1).
        /// </summary>
        SystemPrinter,
        PC3File,
        OneOffConfig,
        Uninitialized = -1
    }

    /// <summary>
    /// Represents the EndDocument callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void EndDocumentEventHandler (
		object sender, 
		EndDocumentEventArgs e
	);

    /// <summary>
    /// Represents the EndPage callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void EndPageEventHandler (
		object sender, 
		EndPageEventArgs e
	);

    /// <summary>
    /// Represents the EndPlot callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param> 
	public delegate void EndPlotEventHandler (
		object sender,
		EndPlotEventArgs e
	);

    /// <summary>
    /// This may fail for numerous reasons: Cannot write to settings->Families key
    /// in the Registry, etc. Always check the value. This is not used to suggest
    /// that the font matching remains in effect, the next time the device is used.
    /// Datasource_Fonts_EnabledDisabled and Datasource_Fonts_Enabled are returned,
    /// only if the font matching feature is enabled.
    /// </summary>
    public enum MatchingPolicy
    {
        /// <summary>
        /// The values start at 1, so default(MatchingPolicy) is 0 and matches no member.
        /// </summary>
        MatchDisabled = 1,
        MatchEnabled = 2,
        MatchEnabledCustom = 3,
        MatchEnabledTemporaryCustom = 4
    }

    /// <summary>
    /// Provides a set of enumerated values representing the possible return values of
    /// the PlotSettingsValidator.SetPlotDeviceType property.
    /// </summary>
    [Flags]
    public enum MergeStatus
    {
        /// <summary>
        /// NoChanges is 0, the empty set; every other member is one bit, 0x01 through 0x800000,
        /// giving 24 contiguous bits.
        /// </summary>
        NoChanges = 0,
        PlotConfigurationName = 0x01,
        PlotPaperMargins = 0x02,
        PlotPaperSize = 0x04,
        CanonicalMediaName = 0x08,
        PlotOrigin = 0x10,
        PlotPaperUnits = 0x20,
        PlotViewportBorders = 0x40,
        PlotPlotStyles = 0x80,
        ShowPlotStyles = 0x100,
        PlotRotation = 0x200,
        PlotCentered = 0x400,
        PlotHidden = 0x800,
        ShadePlot = 0x1000,
        ShadePlotResLevel = 0x2000,
        ShadePlotCustomDpi = 0x4000,
        PlotType = 0x8000,
        PlotWindowArea = 0x10000,
        PlotViewName = 0x20000,
        Scale = 0x40000,
        CurrentStyleSheet = 0x80000, 
        ScaleLineWeights = 0x100000,
        PrintLineWeights = 0x200000,
        DrawViewportsFirst = 0x400000,
        /// <summary>
        /// PlotTransparency is bit 23, so all members OR-ed give 0xFFFFFF.
        /// </summary>
        PlotTransparency = 0x800000,
    }

    /// <summary>
    /// Represents the PageCancelled callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void PageCancelledEventHandler (
		object sender, 
		System.EventArgs e
	);

    /// <summary>
    /// Provides a set of enumerated values representing the reason for cancelling
    /// the plot called. Return value of PlotProgressDialog.CancelJobButtonMessage() 
    /// and PlotProgressDialog.CancelJobButtonMessage()/ PlotProgressDialog member.
    /// </summary>
    public enum PlotCancelStatus
    {
        /// <summary>
        /// CanceledByCaller is 1 here but 3 in SheetCancelStatus, so convert between the two enums
        /// by name, never by cast.
        /// </summary>
        Continue = 0,
        CanceledByCaller,
        CanceledByCancelAllButton
    }

    /// <summary>
    /// Represents the PlotCancelled callback.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	public delegate void PlotCancelledEventHandler (
		object sender, 
		System.EventArgs e
	);

    /// <summary>
    /// Indices into the plot messages array.
    /// </summary>
    public enum PlotMessageIndex
    {
        DialogTitle,
        SheetName,
        SheetNameToolTip,
        Status,
        SheetProgressCaption,
        SheetSetProgressCaption,
        MessageCanceling,
        MessageCancelingCurrent,
        CancelSheetButtonMessage,
        CancelJobButtonMessage,
        /// <summary>
        /// The members run 0 to 9 without gaps, so MessageCount is 10, the length of the messages
        /// array.
        /// </summary>
        MessageCount        // Must be last (used for upper array bounds).
    }

    /// <summary>
    /// Provides information about supporting PlotToFile for plot. Exposes properties
    /// that help determine if PlotToFile for plot is supported by the plot device
    /// and enables the PlotToFile commands for plot.
    /// </summary>
    public enum PlotToFileCapability
    {
        NoPlotToFile = 0,
        PlotToFileAllowed,
        MustPlotToFile
    }

    /// <summary>
    /// Represents the different plot types
    /// </summary>
    public enum PlotType
    {
        /// <summary>
        /// Plot is 0, so an unset PlotType reads as a plain plot.
        /// </summary>
        Plot = 0,
        Preview,
        BackgroundPackaging,
        BackgroundPlot
    }

    /// <summary>
    /// Represents the end status of a Preview plot.
    /// </summary>
    public enum PreviewEndPlotStatus
    {
        /// <summary>
        /// The values are implicit, from Normal 0 to Previous 4, so inserting a member renumbers
        /// every member after it.
        /// </summary>
        Normal,         // No action (close the preview only)
        Plot,           // Plot requested
        Cancel,         // Plot cancelled
        Next,           // Plot next sheet
        Previous        // Plot previous sheet
    }

    /// <summary>
    /// Specifies the possible action to take when exiting
    /// the preview engine. It's used only on preview.
    /// </summary>
    [Flags]
    public enum PreviewEngineFlags
    {
        /// <summary>
        /// These bits do not match PreviewEndPlotStatus: NextSheet is 2 here, where Cancel is 2 and
        /// Next is 3, so never cast between the two.
        /// </summary>
        Plot = 1,           // Request for a plot from the PREVIEW
        NextSheet = 2,      // Request to PREVIEW next sheet
        PreviousSheet = 4   // Request to PREVIEW previous sheet
    }

    /// <summary>
    /// Represents the current state of a background/foreground plot.
    /// </summary>
    public enum ProcessPlotState
    {
        /// <summary>
        /// NotPlotting is 0, so it is the default state.
        /// </summary>
        NotPlotting,

        /// <summary>
        /// This indicates
        /// that the plot is occuring inside the application's UI.
        /// </summary>
        ForegroundPlotting,

        /// <summary>
        /// This indicates that the plot is happening from an independent process
        /// from the application's UI.
        /// </summary>
        BackgroundPlotting
    }

    /// <summary>
    /// Flag values for code to make the refreshing easy.
    /// </summary>
    public enum RefreshCode
    {
        /// <summary>
        /// Not marked [Flags]: RefreshDevicesList | RefreshStyleList gives 3, which is
        /// RefreshSystemDevicesList, so codes cannot be combined into one request.
        /// </summary>
        All = 0,
        RefreshDevicesList = 1,
        RefreshStyleList = 2,
        RefreshSystemDevicesList = 3,
        RefreshPC3DevicesList = 4
    }

    /// <summary>
    /// Sheet cancel reason code.
    /// </summary>
    public enum SheetCancelStatus
    {
        /// <summary>
        /// CanceledByCancelAllButton is 2 in both cancel enums, but CanceledByCaller is 3 here and
        /// 1 in PlotCancelStatus.
        /// </summary>
        Continue = 0,
        CanceledByCancelButton,
        CanceledByCancelAllButton,
        CanceledByCaller
    }

    /// <summary>
    /// The values are implicit: SingleDwf 0, MultiDwf 1, OriginalDevice 2, then SingleDwfx 3 to
    /// MultiPdf 6. Single and multi do not follow parity, so test by name.
    /// </summary>
    public enum SheetType
    {
        SingleDwf = 0,
        MultiDwf,
        OriginalDevice,
        SingleDwfx,
        MultiDwfx,
        SinglePdf,
        MultiPdf
    }

    /// <summary>
    /// Provides a set of enumerated values used to create, replace or query a single
    /// standard configuration from the HostApplicationService.Extension property.
    /// </summary>
    public enum StdConfiguration
    {
        /// <summary>
        /// Only the first two values are explicit; the rest count on from Dwf6ePlot at 2 to
        /// PublishToWebDWFx at 9.
        /// </summary>
        NoneDevice = 0,
        DefaultWindowsSysPrinter = 1,
        Dwf6ePlot,
        DwfEplotOptForPlotting,
        DwfEplotOptForViewing,
        PublishToWebDwf,
        PublishToWebJpg,
        PublishToWebPng,
        DWFxePlot,
        PublishToWebDWFx
    }
}
